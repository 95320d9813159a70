INSERT INTO ReportCustomField (CustomRepId, ParamName, ParamValue) VALUES (@CustomRepId, @Key, @Value);
