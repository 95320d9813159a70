-- SQL Server stand-in: the body of the stored procedure spReportCustomFieldsInsert, run on SQLite.
INSERT INTO ReportCustomField (CustomRepId, ParamName, ParamValue) VALUES (@CustomRepId, @Key, @Value);
