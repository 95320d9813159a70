-- SQL Server stand-in: the body of the stored procedure spAx_Cust_Jaldator_GetLabelData, run on SQLite.
-- The order, then its batches (only @OrderBatch_Id when given).
SELECT Order_ID, Order_No, ProductNo, ProductName FROM Orders WHERE Order_ID = @Order_Id;
SELECT OrderBatch_Id, Order_ID, Amount, LotNo FROM OrderBatch
WHERE Order_ID = @Order_Id AND (@OrderBatch_Id IS NULL OR OrderBatch_Id = @OrderBatch_Id) ORDER BY OrderBatch_Id;
