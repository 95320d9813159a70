-- SQL Server stand-in: the body of the stored procedure spAX_Std_GetArticlesByOrderIds, run on SQLite.
SELECT DISTINCT ProductNo, ProductName FROM Orders WHERE Order_ID IN (SELECT value FROM Split(@OrderIds, ',')) ORDER BY ProductNo;
