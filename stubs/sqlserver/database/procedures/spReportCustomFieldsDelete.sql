-- SQL Server stand-in: the body of the stored procedure spReportCustomFieldsDelete, run on SQLite.
DELETE FROM ReportCustomField WHERE CustomRepId = @CustomRepId;
