-- SQL Server stand-in: the body of the stored procedure spGetOrdersForReport, run on SQLite.
-- Orders of the departments, stations and places given, running in the time given.
SELECT Order_ID, Order_No, ProductNo, ProductName FROM OrderMachine
WHERE (@DepartmentId IS NULL OR Department_Id IN (SELECT value FROM Split(@DepartmentId, ',')))
  AND (@OsId IS NULL OR OperatorStation_Id IN (SELECT value FROM Split(@OsId, ',')))
  AND (@PPId IS NULL OR ProdPlace_Id IN (SELECT value FROM Split(@PPId, ',')))
  AND (@BeginDate IS NULL OR EndTime IS NULL OR EndTime >= @BeginDate)
  AND (@EndDate IS NULL OR StartTime <= @EndDate)
ORDER BY Order_ID;
