-- @CustomRepId is one id or a comma-separated list of ids.
SELECT CustomRepId, ParamName, ParamValue FROM ReportCustomField
WHERE CustomRepId IN (SELECT value FROM Split(@CustomRepId, ',')) ORDER BY CustomRepId, ParamName;
