-- SQL Server stand-in: the body of the stored procedure spGetReportValue, run on SQLite.
SELECT Value FROM ReportValue WHERE RepId = @RepId AND Section = @Section AND ParamName = @ParamName;
