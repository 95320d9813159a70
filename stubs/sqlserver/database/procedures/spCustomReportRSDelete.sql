-- SQL Server stand-in: the body of the stored procedure spCustomReportRSDelete, run on SQLite.
DELETE FROM ScheduleInterval WHERE ScheduleId IN (SELECT ScheduleId FROM Schedule WHERE CustomReportId = @CRId);
DELETE FROM Schedule WHERE CustomReportId = @CRId;
