UPDATE TempDTTypeGroup SET Client_Id = @NewClient_id WHERE Client_Id = @OldClient_id;
