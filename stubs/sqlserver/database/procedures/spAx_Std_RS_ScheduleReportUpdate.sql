-- SQL Server stand-in: the body of the stored procedure spAx_Std_RS_ScheduleReportUpdate, run on SQLite.
UPDATE Schedule SET CustomReportId = @CustomReportId, IntervalTypeId = @IntervalType, IntervalSubtypeId = @IntervalSubType,
    StartTime = @StartTime, DestinationTypeId = @DestinationType, DestinationAdress = @Address, Subject = @Subject,
    Extra = @Extra, Active = @Status, UseCustomSchedule = @UseCustomSchedule, Culture = COALESCE(@Culture, Culture),
    Language = COALESCE(@Language, Language), TimeZoneId = @TimeZoneId, LastProcessedTime = @LastProcessedTime
WHERE ScheduleId = @ScheduleId;
DELETE FROM ScheduleInterval WHERE ScheduleId = @ScheduleId;
INSERT INTO ScheduleInterval (ScheduleId, IntervalValue) SELECT @ScheduleId, value FROM Split(@IntervalValue, ',');
