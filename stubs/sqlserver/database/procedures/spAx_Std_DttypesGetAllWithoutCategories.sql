-- SQL Server stand-in: the body of the stored procedure spAx_Std_DttypesGetAllWithoutCategories, run on SQLite.
-- Downtime types (no categories) with their group, of a group, a production place, or the places of a station or
-- a department when given.
SELECT t.DTType_Id, t.DTTypeName, t.DttypeShortName, t.DTTypeGroup_Id, g.DTTypeGroupName
FROM DowntimeType t LEFT JOIN DTTypeGroup g ON g.DTTypeGroup_Id = t.DTTypeGroup_Id
WHERE t.IsCategory = 0
  AND (@DTTypeGroup_id IS NULL OR t.DTTypeGroup_Id = @DTTypeGroup_id)
  AND (@ProdPlaceId IS NULL OR t.DTType_Id IN (SELECT DTType_Id FROM ProdPlaceDTType WHERE ProdPlace_Id = @ProdPlaceId))
  AND (@OperatorStation_Id IS NULL OR t.DTType_Id IN (SELECT x.DTType_Id FROM ProdPlaceDTType x JOIN ProdPlace p ON p.ProdPlace_Id = x.ProdPlace_Id
                                                      WHERE p.OperatorStation_Id = @OperatorStation_Id))
  AND (@DepartmentId IS NULL OR t.DTType_Id IN (SELECT x.DTType_Id FROM ProdPlaceDTType x JOIN ProdPlace p ON p.ProdPlace_Id = x.ProdPlace_Id
                                                JOIN OperatorStation o ON o.OperatorStation_Id = p.OperatorStation_Id WHERE o.Department_Id = @DepartmentId))
ORDER BY t.DTType_Id;
