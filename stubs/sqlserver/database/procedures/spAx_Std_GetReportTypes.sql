-- SQL Server stand-in: the body of the stored procedure spAx_Std_GetReportTypes, run on SQLite.
-- The report types, then their parameters.
SELECT RepId, ReportName, TemplateName, IniFile FROM ReportDefinition ORDER BY RepId;
SELECT RepId, Section, ParamName, Value FROM ReportValue ORDER BY RepId, Section, ParamName;
