SELECT "Table", TypeId, IdField, NameField FROM ReportLocalization WHERE ReportId = @ReportId;
