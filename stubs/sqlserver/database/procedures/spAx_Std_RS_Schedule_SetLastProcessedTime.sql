-- SQL Server stand-in: the body of the stored procedure spAx_Std_RS_Schedule_SetLastProcessedTime, run on SQLite.
UPDATE Schedule SET LastProcessedTime = @LastProcessedTime WHERE ScheduleId = @ScheduleId;
