-- SQL Server stand-in: the body of the stored procedure spGetDTTypeGroups, run on SQLite.
SELECT DTTypeGroup_Id, DTTypeGroupName, IsDefault, LocalizationKey, LossType FROM DTTypeGroup ORDER BY DTTypeGroup_Id;
