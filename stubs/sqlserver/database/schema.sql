-- A stand-in for SQL Server: the tables that the library's calls read and change. Column types follow
-- the casts of the library's readers; DATETIME values are 'yyyy-MM-dd HH:mm:ss.fff' text.

-- Every stored procedure call that reaches the stand-in.
CREATE TABLE ProcedureCall (Id INTEGER PRIMARY KEY, Name NVARCHAR, Parameters NVARCHAR, Time DATETIME);

-- The client id of the latest report run (fn_GetRSClientId, spUpdateRSClientId).
CREATE TABLE RS_ClientId (Client_Id INT);

-- The system's settings (SettingsManager: spAx_Std_SettingsGet); Subject is a SettingSubject name.
CREATE TABLE Settings (Subject NVARCHAR PRIMARY KEY, Value NVARCHAR);

-- Entity names per language (LocalizationEntityManager: spAx_Std_EntityLocalizationGet); TypeId is a
-- LocalizationEntityType.TypesEnum number.
CREATE TABLE EntityLocalization (TypeId INT, Entity_Id INT, Language NVARCHAR, Name NVARCHAR);

-- Production places of a report run, in their sort order (GetSortedPPLists).
CREATE TABLE RS_Data_Prodplace (Client_Id INT, ProdPlace_Id INT, ProdPlaceDes NVARCHAR, Sorting INT);

-- The statistics of a report run that the statistics procedures fill, keyed by client id.
CREATE TABLE PDT_Stat (Client_Id INT, ProdPlace_Id INT, ProdPlaceDes NVARCHAR, DTType_Id INT, DTTypeName NVARCHAR,
    DTTypeGroup_Id INT, DTTypeGroupName NVARCHAR, Availability FLOAT, GoalAvailability FLOAT, Sorting INT);

-- When the system was installed: the earliest report start (spAx_Std_InstallationDateGet).
CREATE TABLE Installation (BeginTime DATETIME);
