-- SQL Server stand-in: the body of the stored procedure spAX_Std_GetCommonTeamList, run on SQLite.
-- The team intervals of the selected machines (every machine when nothing is selected): @Type -2 the one going on
-- at @now, -1 the latest one ended by @now, otherwise those overlapping @FromDate..@ToDate.
WITH Machine AS (
    SELECT t.* FROM TeamInterval t
    WHERE (@OS IS NULL OR t.OS_Id IN (SELECT value FROM Split(@OS, ',')))
      AND (@PP IS NULL OR t.OS_Id IN (SELECT OperatorStation_Id FROM ProdPlace WHERE ProdPlace_Id IN (SELECT value FROM Split(@PP, ','))))
      AND (@Dep IS NULL OR t.OS_Id IN (SELECT OperatorStation_Id FROM OperatorStation WHERE Department_Id IN (SELECT value FROM Split(@Dep, ','))))
      AND (@Site IS NULL OR t.OS_Id IN (SELECT o.OperatorStation_Id FROM OperatorStation o JOIN Department d ON d.Department_Id = o.Department_Id
                                       WHERE d.Site_Id IN (SELECT value FROM Split(@Site, ',')))))
SELECT Team_Id, OS_Id, StartTime, EndTime FROM Machine
WHERE (@Type = -2 AND StartTime <= @now AND EndTime > @now)
   OR (@Type = -1 AND EndTime = (SELECT MAX(EndTime) FROM Machine WHERE EndTime <= @now))
   OR (@Type >= 0 AND EndTime > @FromDate AND StartTime < @ToDate)
ORDER BY StartTime;
