-- SQL Server stand-in: the body of the stored procedure spAx_Std_TempDTTypeGroupUpdateClientId, run on SQLite.
UPDATE TempDTTypeGroup SET Client_Id = @NewClient_id WHERE Client_Id = @OldClient_id;
