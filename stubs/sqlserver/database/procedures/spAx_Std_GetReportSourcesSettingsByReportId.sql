-- SQL Server stand-in: the body of the stored procedure spAx_Std_GetReportSourcesSettingsByReportId, run on SQLite.
SELECT HasProdPlaces, HasOperatorStations, HasDepartments, HasSites, HasTeams, HasSignatures, HasDowntimeTypeGroups,
    HasDowntimeCategories, HasDowntimeTypes, HasOrders, HasArticles, HasTeamsByPeriod, HasShiftsByPeriod, HasTimeSpeedUnit, HasTasks
FROM ReportDefinition WHERE RepId = @Report_Id;
