-- SQL Server stand-in: the body of the stored procedure spAx_Std_TempDTTypeGroupDelete, run on SQLite.
-- Each filter that is left out matches every row.
DELETE FROM TempDTTypeGroup
WHERE (@Client_id IS NULL OR Client_Id = @Client_id)
  AND (@Dttype_id IS NULL OR DTType_Id = @Dttype_id)
  AND (@TempDttypeGroup_id IS NULL OR TempDTTypeGroup_Id = @TempDttypeGroup_id);
