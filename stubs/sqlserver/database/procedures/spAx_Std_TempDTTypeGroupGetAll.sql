-- SQL Server stand-in: the body of the stored procedure spAx_Std_TempDTTypeGroupGetAll, run on SQLite.
-- Every downtime type with its group and the temporary group that the report run gave it.
SELECT t.DTType_Id AS Dttype_Id, t.DTTypeName, t.DttypeShortName, t.DTTypeGroup_Id AS DTTypeGroup_id, g.DTTypeGroupName AS DttypeGroup,
    tg.TempDTTypeGroup_Id, tgn.DTTypeGroupName AS TempDttypeGroup
FROM DowntimeType t
LEFT JOIN DTTypeGroup g ON g.DTTypeGroup_Id = t.DTTypeGroup_Id
LEFT JOIN TempDTTypeGroup tg ON tg.DTType_Id = t.DTType_Id AND tg.Client_Id = @Client_id
LEFT JOIN DTTypeGroup tgn ON tgn.DTTypeGroup_Id = tg.TempDTTypeGroup_Id
WHERE t.IsCategory = 0
ORDER BY t.DTType_Id;
