DELETE FROM ScheduleInterval WHERE ScheduleId IN (SELECT ScheduleId FROM Schedule WHERE CustomReportId = @CRId);
DELETE FROM Schedule WHERE CustomReportId = @CRId;
