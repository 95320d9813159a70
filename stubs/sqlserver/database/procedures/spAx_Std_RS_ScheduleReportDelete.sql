DELETE FROM ScheduleInterval WHERE ScheduleId = @ScheduleId;
DELETE FROM Schedule WHERE ScheduleId = @ScheduleId;
