-- SQL Server stand-in: the body of the stored procedure spAx_Std_GetReportNodesByReportId, run on SQLite.
-- Departments, operator stations, production places, downtime-type groups, downtime categories, downtime types
-- and teams; stations and places only of the departments in @DepIds and the places in @PpIds when given.
SELECT Department_Id, Name AS "Desc" FROM Department WHERE @DepIds IS NULL OR Department_Id IN (SELECT value FROM Split(@DepIds, ',')) ORDER BY Department_Id;
SELECT OperatorStation_Id, Name AS "Desc", Department_Id FROM OperatorStation
WHERE @DepIds IS NULL OR Department_Id IN (SELECT value FROM Split(@DepIds, ',')) ORDER BY OperatorStation_Id;
SELECT p.ProdPlace_Id, p.Name AS "Desc", p.OperatorStation_Id FROM ProdPlace p JOIN OperatorStation o ON o.OperatorStation_Id = p.OperatorStation_Id
WHERE (@DepIds IS NULL OR o.Department_Id IN (SELECT value FROM Split(@DepIds, ',')))
  AND (@PpIds IS NULL OR p.ProdPlace_Id IN (SELECT value FROM Split(@PpIds, ','))) ORDER BY p.ProdPlace_Id;
SELECT DTTypeGroup_Id, DTTypeGroupName AS "Desc" FROM DTTypeGroup ORDER BY DTTypeGroup_Id;
SELECT DTType_Id, DTTypeName AS "Desc", DTTypeGroup_Id FROM DowntimeType WHERE IsCategory = 1 ORDER BY DTType_Id;
SELECT DTType_Id, DTTypeName AS "Desc", DTTypeGroup_Id FROM DowntimeType WHERE IsCategory = 0 ORDER BY DTType_Id;
SELECT Team_Id, Name AS "Desc" FROM Team ORDER BY Team_Id;
