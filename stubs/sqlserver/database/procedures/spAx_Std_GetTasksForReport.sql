-- SQL Server stand-in: the body of the stored procedure spAx_Std_GetTasksForReport, run on SQLite.
-- Tasks of the stations given, or of the stations of the departments or places given, started in the time given.
SELECT t.Task_Id, t.Name, t.OperatorStation_Id, t.StartTime FROM OM_Task t LEFT JOIN OperatorStation s ON s.OperatorStation_Id = t.OperatorStation_Id
WHERE (@DepartmentId IS NULL OR s.Department_Id IN (SELECT value FROM Split(@DepartmentId, ',')))
  AND (@OsId IS NULL OR t.OperatorStation_Id IN (SELECT value FROM Split(@OsId, ',')))
  AND (@PPId IS NULL OR t.OperatorStation_Id IN (SELECT OperatorStation_Id FROM ProdPlace WHERE ProdPlace_Id IN (SELECT value FROM Split(@PPId, ','))))
  AND (@BeginDate IS NULL OR t.StartTime >= @BeginDate)
  AND (@EndDate IS NULL OR t.StartTime <= @EndDate)
ORDER BY t.Task_Id;
