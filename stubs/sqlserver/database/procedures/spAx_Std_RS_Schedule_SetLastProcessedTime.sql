UPDATE Schedule SET LastProcessedTime = @LastProcessedTime WHERE ScheduleId = @ScheduleId;
