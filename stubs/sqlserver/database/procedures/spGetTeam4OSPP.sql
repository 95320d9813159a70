-- SQL Server stand-in: the body of the stored procedure spGetTeam4OSPP, run on SQLite.
-- The teams that worked at the stations of @OS, or of the places of @PP, within @FromDate..@ToDate.
SELECT DISTINCT tm.Team_Id, tm.Name FROM TeamInterval t JOIN Team tm ON tm.Team_Id = t.Team_Id
WHERE (@OS IS NULL OR t.OS_Id IN (SELECT value FROM Split(@OS, ',')))
  AND (@PP IS NULL OR t.OS_Id IN (SELECT OperatorStation_Id FROM ProdPlace WHERE ProdPlace_Id IN (SELECT value FROM Split(@PP, ','))))
  AND t.EndTime > @FromDate AND t.StartTime < @ToDate
ORDER BY tm.Team_Id;
