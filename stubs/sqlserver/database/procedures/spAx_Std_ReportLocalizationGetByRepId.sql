-- SQL Server stand-in: the body of the stored procedure spAx_Std_ReportLocalizationGetByRepId, run on SQLite.
SELECT "Table", TypeId, IdField, NameField FROM ReportLocalization WHERE ReportId = @ReportId;
