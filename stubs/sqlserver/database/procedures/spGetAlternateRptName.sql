-- SQL Server stand-in: the body of the stored procedure spGetAlternateRptName, run on SQLite.
SELECT AlternateRptName FROM ReportDefinition WHERE RepId = @RepId;
