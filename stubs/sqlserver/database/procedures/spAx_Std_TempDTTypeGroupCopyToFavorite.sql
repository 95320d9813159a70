-- SQL Server stand-in: the body of the stored procedure spAx_Std_TempDTTypeGroupCopyToFavorite, run on SQLite.
DELETE FROM FavoriteDTTypeGroup WHERE CustomReport_Id = @CustomReport_Id;
INSERT INTO FavoriteDTTypeGroup (CustomReport_Id, DTType_Id, TempDTTypeGroup_Id)
SELECT @CustomReport_Id, DTType_Id, TempDTTypeGroup_Id FROM TempDTTypeGroup WHERE Client_Id = @Client_id;
