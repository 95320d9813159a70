-- SQL Server stand-in: the body of the stored procedure spAx_Std_GetReportSelectionNames, run on SQLite.
-- Ten result sets of ID and Desc: sites, departments, operator stations, production places, downtime-type groups,
-- downtime categories, downtime types, teams, orders, tasks.
SELECT Id AS ID, Name AS "Desc" FROM Site WHERE Id IN (SELECT value FROM Split(@SiteIds, ',')) ORDER BY Id;
SELECT Department_Id AS ID, Name AS "Desc" FROM Department WHERE Department_Id IN (SELECT value FROM Split(@DepIds, ',')) ORDER BY Department_Id;
SELECT OperatorStation_Id AS ID, Name AS "Desc" FROM OperatorStation WHERE OperatorStation_Id IN (SELECT value FROM Split(@OsIds, ',')) ORDER BY OperatorStation_Id;
SELECT ProdPlace_Id AS ID, Name AS "Desc" FROM ProdPlace WHERE ProdPlace_Id IN (SELECT value FROM Split(@PpIds, ',')) ORDER BY ProdPlace_Id;
SELECT DTTypeGroup_Id AS ID, COALESCE(LocalizationKey, DTTypeGroupName) AS "Desc" FROM DTTypeGroup WHERE DTTypeGroup_Id IN (SELECT value FROM Split(@DTTypeGroupIds, ',')) ORDER BY DTTypeGroup_Id;
SELECT DTType_Id AS ID, DTTypeName AS "Desc" FROM DowntimeType WHERE IsCategory = 1 AND DTType_Id IN (SELECT value FROM Split(@DTTypeIds, ',')) ORDER BY DTType_Id;
SELECT DTType_Id AS ID, DTTypeName AS "Desc" FROM DowntimeType WHERE IsCategory = 0 AND DTType_Id IN (SELECT value FROM Split(@DTTypeIds, ',')) ORDER BY DTType_Id;
SELECT Team_Id AS ID, Name AS "Desc" FROM Team WHERE Team_Id IN (SELECT value FROM Split(@TeamIds, ',')) ORDER BY Team_Id;
SELECT Order_ID AS ID, Order_No AS "Desc" FROM Orders WHERE Order_ID IN (SELECT value FROM Split(@OrderIds, ',')) ORDER BY Order_ID;
SELECT Task_Id AS ID, Name AS "Desc" FROM OM_Task WHERE Task_Id IN (SELECT value FROM Split(@TaskIds, ',')) ORDER BY Task_Id;
