-- SQL Server stand-in: the body of the stored procedure spAx_Std_GetReportTimeSelectionSettingsByReportId, run on SQLite.
SELECT HasTimeRange, MinPeriodLength, MaxPeriodLength, HasTimePeriodDivision, HasTimeSpeedUnit, AllowedTimePeriods
FROM ReportDefinition WHERE RepId = @Report_Id;
