-- SQL Server stand-in: the body of the stored procedure spAx_Std_RS_ScheduleReportGetById, run on SQLite.
SELECT r.*, c.CustomReportName FROM ScheduleRule r LEFT JOIN CustomReport c ON c.CustomReport_Id = r.CustomReportId
WHERE r.ScheduleId = @ScheduleId;
