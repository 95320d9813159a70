-- SQL Server stand-in: the body of the stored procedure spAx_Std_RS_ScheduleReportDelete, run on SQLite.
DELETE FROM ScheduleInterval WHERE ScheduleId = @ScheduleId;
DELETE FROM Schedule WHERE ScheduleId = @ScheduleId;
