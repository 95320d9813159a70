SELECT RepId, ReportName, TemplateName FROM ReportDefinition ORDER BY RepId;
