-- SQL Server stand-in: the body of the stored procedure spSetNotes, run on SQLite.
INSERT OR REPLACE INTO ReportNotes (Client_Id, Notes) VALUES (@ClientId, @Notes);
