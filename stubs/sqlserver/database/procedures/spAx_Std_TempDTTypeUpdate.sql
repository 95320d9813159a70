UPDATE TempDTTypeGroup SET DTType_Id = @Dttype_id, TempDTTypeGroup_Id = @TempDttypeGroup_id
WHERE Client_Id = @Client_id AND DTType_Id = @Dttype_id_old AND TempDTTypeGroup_Id = @TempDttypeGroup_id_old;
