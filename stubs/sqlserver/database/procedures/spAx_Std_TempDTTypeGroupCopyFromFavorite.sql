-- SQL Server stand-in: the body of the stored procedure spAx_Std_TempDTTypeGroupCopyFromFavorite, run on SQLite.
-- The report's favourite groups become the report run's temporary groups; gives how many were copied.
DELETE FROM TempDTTypeGroup WHERE Client_Id = @Client_id;
INSERT INTO TempDTTypeGroup (Client_Id, DTType_Id, TempDTTypeGroup_Id)
SELECT @Client_id, DTType_Id, TempDTTypeGroup_Id FROM FavoriteDTTypeGroup WHERE CustomReport_Id = @CustomReport_Id;
SELECT changes() AS Copied;
