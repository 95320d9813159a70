-- SQL Server stand-in: the body of the stored procedure spAx_Std_TempDTTypeGroupUpdate, run on SQLite.
UPDATE TempDTTypeGroup SET TempDTTypeGroup_Id = @TempDttypeGroup_id WHERE Client_Id = @Client_id AND DTType_Id = @Dttype_id;
