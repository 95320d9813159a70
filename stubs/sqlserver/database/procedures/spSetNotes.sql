INSERT OR REPLACE INTO ReportNotes (Client_Id, Notes) VALUES (@ClientId, @Notes);
