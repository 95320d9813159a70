SELECT AlternativeOrientation FROM ReportDefinition WHERE RepId = @p1
