-- SQL Server stand-in: the body of the stored procedure spAx_Std_InstallationDateGet, run on SQLite.
SELECT BeginTime FROM Installation ORDER BY BeginTime LIMIT 1;
