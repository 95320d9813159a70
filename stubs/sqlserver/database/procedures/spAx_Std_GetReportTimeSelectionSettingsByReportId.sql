SELECT HasTimeRange, MinPeriodLength, MaxPeriodLength, HasTimePeriodDivision, HasTimeSpeedUnit, AllowedTimePeriods
FROM ReportDefinition WHERE RepId = @Report_Id;
