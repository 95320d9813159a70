INSERT INTO TempDTTypeGroup (Client_Id, DTType_Id, TempDTTypeGroup_Id) VALUES (@Client_id, @Dttype_id, @TempDttypeGroup_id);
