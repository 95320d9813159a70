-- SQL Server stand-in: the body of the stored procedure spGetReportCustomFieldsById, run on SQLite.
-- @CustomRepId is one id or a comma-separated list of ids.
SELECT CustomRepId, ParamName, ParamValue FROM ReportCustomField
WHERE CustomRepId IN (SELECT value FROM Split(@CustomRepId, ',')) ORDER BY CustomRepId, ParamName;
