-- SQL Server stand-in: the body of the stored procedure spUpdateRSClientId, run on SQLite.
DELETE FROM RS_ClientId;
INSERT INTO RS_ClientId (Client_Id) VALUES (@Client_id);
