-- SQL Server stand-in: the body of the stored procedure spClearReportNotes, run on SQLite.
-- Empties the report runs' notes.
DELETE FROM ReportNotes;
