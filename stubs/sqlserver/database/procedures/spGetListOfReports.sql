-- SQL Server stand-in: the body of the stored procedure spGetListOfReports, run on SQLite.
SELECT RepId, ReportName, TemplateName FROM ReportDefinition ORDER BY RepId;
