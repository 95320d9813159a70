-- SQL Server stand-in: the body of the stored procedure spGetCustomReportById, run on SQLite.
-- StartTimeOfWeek is the weekly start setting as "H:mm".
SELECT c.*, r.ReportName, r.TemplateName, r.IniFile, r.EnabledCustomColor,
    COALESCE((SELECT Value FROM Settings WHERE Subject = 'ReportWeeklyStartTime'), '0:00') AS StartTimeOfWeek
FROM CustomReport c LEFT JOIN ReportDefinition r ON r.RepId = c.RepId
WHERE c.CustomReport_Id = @RepId;
