-- SQL Server stand-in: the body of the stored procedure spAx_Std_RS_ScheduleReportAdd, run on SQLite.
-- @IntervalValue is a comma-separated list: one interval row a value.
INSERT INTO Schedule (CustomReportId, IntervalTypeId, IntervalSubtypeId, StartTime, DestinationTypeId, DestinationAdress,
    Subject, Extra, Active, UseCustomSchedule, Culture, Language, TimeZoneId, LastProcessedTime)
VALUES (@CustomReportId, @IntervalType, @IntervalSubType, @StartTime, @DestinationType, @Address, @Subject, @Extra,
    @Status, @UseCustomSchedule, @Culture, COALESCE(@Language, 'en-US'), @TimeZoneId, @LastProcessedTime);
INSERT INTO ScheduleInterval (ScheduleId, IntervalValue)
SELECT (SELECT MAX(ScheduleId) FROM Schedule), value FROM Split(@IntervalValue, ',');
