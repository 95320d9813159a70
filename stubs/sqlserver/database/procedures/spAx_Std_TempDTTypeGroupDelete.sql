-- Each filter that is left out matches every row.
DELETE FROM TempDTTypeGroup
WHERE (@Client_id IS NULL OR Client_Id = @Client_id)
  AND (@Dttype_id IS NULL OR DTType_Id = @Dttype_id)
  AND (@TempDttypeGroup_id IS NULL OR TempDTTypeGroup_Id = @TempDttypeGroup_id);
