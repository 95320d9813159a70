SELECT AlternateRptName FROM ReportDefinition WHERE RepId = @RepId;
