-- SQL Server stand-in: the body of the stored procedure spGetRptName, run on SQLite.
SELECT RptName FROM ReportDefinition WHERE RepId = @RepId;
