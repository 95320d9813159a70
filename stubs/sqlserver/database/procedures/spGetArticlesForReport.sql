-- SQL Server stand-in: the body of the stored procedure spGetArticlesForReport, run on SQLite.
-- The articles of the orders that spGetOrdersForReport selects.
SELECT DISTINCT ProductNo, ProductName FROM OrderMachine
WHERE (@DepartmentId IS NULL OR Department_Id IN (SELECT value FROM Split(@DepartmentId, ',')))
  AND (@OsId IS NULL OR OperatorStation_Id IN (SELECT value FROM Split(@OsId, ',')))
  AND (@PPId IS NULL OR ProdPlace_Id IN (SELECT value FROM Split(@PPId, ',')))
  AND (@BeginDate IS NULL OR EndTime IS NULL OR EndTime >= @BeginDate)
  AND (@EndDate IS NULL OR StartTime <= @EndDate)
ORDER BY ProductNo;
