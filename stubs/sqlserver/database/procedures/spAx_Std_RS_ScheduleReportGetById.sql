SELECT r.*, c.CustomReportName FROM ScheduleRule r LEFT JOIN CustomReport c ON c.CustomReport_Id = r.CustomReportId
WHERE r.ScheduleId = @ScheduleId;
