SELECT RptName FROM ReportDefinition WHERE RepId = @RepId;
