DELETE FROM RS_ClientId;
INSERT INTO RS_ClientId (Client_Id) VALUES (@Client_id);
