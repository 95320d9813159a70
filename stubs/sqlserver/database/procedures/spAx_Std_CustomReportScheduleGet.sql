-- SQL Server stand-in: the body of the stored procedure spAx_Std_CustomReportScheduleGet, run on SQLite.
-- 0 gives the schedules of every report.
SELECT * FROM ScheduleRule WHERE @CustomReportId = 0 OR CustomReportId = @CustomReportId ORDER BY ScheduleId;
