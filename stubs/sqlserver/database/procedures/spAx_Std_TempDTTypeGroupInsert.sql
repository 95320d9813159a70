-- SQL Server stand-in: the body of the stored procedure spAx_Std_TempDTTypeGroupInsert, run on SQLite.
INSERT INTO TempDTTypeGroup (Client_Id, DTType_Id, TempDTTypeGroup_Id) VALUES (@Client_id, @Dttype_id, @TempDttypeGroup_id);
