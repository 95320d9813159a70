-- SQL Server stand-in: the body of the stored procedure spAx_Std_GetReportNodes, run on SQLite.
-- ID and Desc of: sites, departments, operator stations, downtime-type groups, downtime categories, downtime types,
-- production places, teams, tasks, and the downtime types of the production places; filtered by @SiteIds, @DepIds
-- and @PpIds when given.
SELECT Id AS ID, Name AS "Desc" FROM Site WHERE @SiteIds IS NULL OR Id IN (SELECT value FROM Split(@SiteIds, ',')) ORDER BY Id;
SELECT Department_Id AS ID, Name AS "Desc", Site_Id FROM Department
WHERE (@SiteIds IS NULL OR Site_Id IN (SELECT value FROM Split(@SiteIds, ',')))
  AND (@DepIds IS NULL OR Department_Id IN (SELECT value FROM Split(@DepIds, ','))) ORDER BY Department_Id;
SELECT OperatorStation_Id AS ID, Name AS "Desc", Department_Id FROM OperatorStation
WHERE @DepIds IS NULL OR Department_Id IN (SELECT value FROM Split(@DepIds, ',')) ORDER BY OperatorStation_Id;
SELECT DTTypeGroup_Id AS ID, DTTypeGroupName AS "Desc" FROM DTTypeGroup ORDER BY DTTypeGroup_Id;
SELECT DTType_Id AS ID, DTTypeName AS "Desc" FROM DowntimeType WHERE IsCategory = 1 ORDER BY DTType_Id;
SELECT DTType_Id AS ID, DTTypeName AS "Desc" FROM DowntimeType WHERE IsCategory = 0 ORDER BY DTType_Id;
SELECT ProdPlace_Id AS ID, Name AS "Desc", OperatorStation_Id FROM ProdPlace WHERE @PpIds IS NULL OR ProdPlace_Id IN (SELECT value FROM Split(@PpIds, ',')) ORDER BY ProdPlace_Id;
SELECT Team_Id AS ID, Name AS "Desc" FROM Team ORDER BY Team_Id;
SELECT Task_Id AS ID, Name AS "Desc" FROM OM_Task ORDER BY Task_Id;
SELECT DISTINCT t.DTType_Id AS ID, t.DTTypeName AS "Desc" FROM DowntimeType t JOIN ProdPlaceDTType p ON p.DTType_Id = t.DTType_Id
WHERE @PpIds IS NULL OR p.ProdPlace_Id IN (SELECT value FROM Split(@PpIds, ',')) ORDER BY t.DTType_Id;
