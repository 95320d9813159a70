-- SQL Server stand-in: the body of the stored procedure spAx_Std_RS_ScheduleReportsGet, run on SQLite.
-- The schedules of the user's reports; all of them without @User_id.
SELECT r.*, c.CustomReportName FROM ScheduleRule r JOIN CustomReport c ON c.CustomReport_Id = r.CustomReportId
WHERE @User_id IS NULL OR c.User_Id = @User_id ORDER BY r.ScheduleId;
