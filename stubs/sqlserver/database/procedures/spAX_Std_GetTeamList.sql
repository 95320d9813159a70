-- SQL Server stand-in: the body of the stored procedure spAX_Std_GetTeamList, run on SQLite.
-- The team intervals at the stations of @OS, or of the places of @PP, within @FromDate..@ToDate.
SELECT t.OS_Id, t.Team_Id, t.StartTime, t.EndTime FROM TeamInterval t
WHERE (@OS IS NULL OR t.OS_Id IN (SELECT value FROM Split(@OS, ',')))
  AND (@PP IS NULL OR t.OS_Id IN (SELECT OperatorStation_Id FROM ProdPlace WHERE ProdPlace_Id IN (SELECT value FROM Split(@PP, ','))))
  AND t.EndTime > @FromDate AND t.StartTime < @ToDate;
