SELECT HasProdPlaces, HasOperatorStations, HasDepartments, HasSites, HasTeams, HasSignatures, HasDowntimeTypeGroups,
    HasDowntimeCategories, HasDowntimeTypes, HasOrders, HasArticles, HasTeamsByPeriod, HasShiftsByPeriod, HasTimeSpeedUnit, HasTasks
FROM ReportDefinition WHERE RepId = @Report_Id;
