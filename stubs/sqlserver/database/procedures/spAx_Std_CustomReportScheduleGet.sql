-- 0 gives the schedules of every report.
SELECT * FROM ScheduleRule WHERE @CustomReportId = 0 OR CustomReportId = @CustomReportId ORDER BY ScheduleId;
