-- SQL Server stand-in: the body of the stored procedure spAx_Std_TempDTTypeUpdate, run on SQLite.
UPDATE TempDTTypeGroup SET DTType_Id = @Dttype_id, TempDTTypeGroup_Id = @TempDttypeGroup_id
WHERE Client_Id = @Client_id AND DTType_Id = @Dttype_id_old AND TempDTTypeGroup_Id = @TempDttypeGroup_id_old;
