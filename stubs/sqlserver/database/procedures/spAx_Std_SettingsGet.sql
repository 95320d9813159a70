-- SQL Server stand-in: the body of the stored procedure spAx_Std_SettingsGet, run on SQLite.
SELECT Subject, Value FROM Settings;
