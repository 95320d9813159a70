-- SQL Server stand-in: the body of the stored procedure spAx_Std_RS_ScheduleActiveGet, run on SQLite.
-- One row per interval value of every active schedule.
SELECT s.ScheduleId, s.CustomReportId, s.Active, s.UseCustomSchedule, s.Language, s.Culture, s.Subject, s.Extra,
    i.IntervalValue, i.IntervalId, s.IntervalTypeId, s.IntervalSubtypeId, s.StartTime, s.DestinationTypeId,
    s.DestinationAdress, s.LastProcessedTime, s.TimeZoneId
FROM Schedule s JOIN ScheduleInterval i ON i.ScheduleId = s.ScheduleId
WHERE s.Active = 1 ORDER BY s.ScheduleId, i.IntervalId;
