-- SQL Server stand-in: the body of the stored procedure ClearReportTempData, run on SQLite.
-- Empties the tables that hold report runs' working rows by client id.
DELETE FROM PDT_Stat;
DELETE FROM RS_Data_Prodplace;
DELETE FROM TempDTTypeGroup;
