-- SQL Server stand-in: the body of the stored procedure spAx_Std_GetReportDTTypesByPP, run on SQLite.
SELECT DISTINCT t.DTType_Id AS ID, t.DTTypeName AS "Desc" FROM DowntimeType t JOIN ProdPlaceDTType p ON p.DTType_Id = t.DTType_Id
WHERE p.ProdPlace_Id IN (SELECT value FROM Split(@PpSel, ',')) ORDER BY t.DTType_Id;
