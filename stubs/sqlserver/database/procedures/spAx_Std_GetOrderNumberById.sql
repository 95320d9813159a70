-- SQL Server stand-in: the body of the stored procedure spAx_Std_GetOrderNumberById, run on SQLite.
SELECT Order_ID, Order_No, ProductNo FROM Orders WHERE Order_ID IN (SELECT value FROM Split(@strOrderIds, ',')) ORDER BY Order_ID;
