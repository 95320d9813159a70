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

-- Saved custom reports (spSaveCustomReport and the readers of Report.FromDataRow and CreateReportInfo).
CREATE TABLE CustomReport (CustomReport_Id INTEGER PRIMARY KEY, CustomReportName NVARCHAR, RepId INT,
    SelectionList NVARCHAR, SelectionListSQL NVARCHAR, AccessLevel BIT, FromDate DATETIME, ToDate DATETIME,
    PeriodType INT, PeriodValue INT, PeriodDivision INT, SpeedUnit INT, Created DATETIME, Updated DATETIME,
    Notes NVARCHAR, Orientation BIT, Pdf INT, SortOrder BIT, OrderIdSelection NVARCHAR, ArticleIdSelection NVARCHAR,
    TaskIdSelection NVARCHAR, User_Id INT, CreatedByUser_Id INT, UserGroups NVARCHAR, Departments NVARCHAR,
    IsTempDttypeGroup BIT NOT NULL DEFAULT 0, FirstDayOfWeekSource SMALLINT NOT NULL DEFAULT 0,
    StartTimeOfDaySource SMALLINT NOT NULL DEFAULT 0, TimeZoneId NVARCHAR);

-- A custom report's custom fields: ParamName is a ReportCustParams name.
CREATE TABLE ReportCustomField (CustomRepId INT, ParamName NVARCHAR, ParamValue NVARCHAR);

-- Report notes per report run (spSetNotes).
CREATE TABLE ReportNotes (Client_Id INT PRIMARY KEY, Notes NVARCHAR);

-- Delivery schedules of custom reports, with one interval row per interval value (a weekday or a day of
-- the month). IntervalTypeId and IntervalSubtypeId are RSBL.IntervalType numbers.
CREATE TABLE Schedule (ScheduleId INTEGER PRIMARY KEY, CustomReportId INT, IntervalTypeId INT, IntervalSubtypeId INT,
    StartTime INT, DestinationTypeId INT, DestinationAdress NVARCHAR, Subject NVARCHAR, Extra NVARCHAR, Active BIT,
    UseCustomSchedule BIT, Culture NVARCHAR, Language NVARCHAR, TimeZoneId NVARCHAR, LastProcessedTime DATETIME);
CREATE TABLE ScheduleInterval (IntervalId INTEGER PRIMARY KEY, ScheduleId INT, IntervalValue INT);

-- A schedule as ReportRule.FromDataRow reads it.
CREATE VIEW ScheduleRule AS
SELECT s.ScheduleId, s.StartTime, s.Active, s.CustomReportId, s.Culture, s.Language, s.LastProcessedTime,
    s.UseCustomSchedule, s.DestinationTypeId,
    CASE s.DestinationTypeId WHEN 1 THEN 'Email' WHEN 2 THEN 'File' WHEN 3 THEN 'Printer' WHEN 4 THEN 'Dialogue' END AS DestinationTypeName,
    s.Subject, s.IntervalTypeId, s.IntervalSubtypeId,
    COALESCE((SELECT group_concat(i.IntervalValue) FROM ScheduleInterval i WHERE i.ScheduleId = s.ScheduleId), '') AS IntervalValues,
    s.DestinationAdress, s.Extra, s.TimeZoneId
FROM Schedule s;

-- Report definitions: names, templates, time-selection and source settings.
CREATE TABLE ReportDefinition (RepId INT PRIMARY KEY, ReportName NVARCHAR, TemplateName NVARCHAR, IniFile NVARCHAR,
    RptName NVARCHAR, AlternateRptName NVARCHAR, AlternativeOrientation BIT, EnabledCustomColor BIT NOT NULL DEFAULT 0,
    HasTimeRange BIT NOT NULL DEFAULT 1, MinPeriodLength BIGINT, MaxPeriodLength BIGINT,
    HasTimePeriodDivision BIT NOT NULL DEFAULT 0, HasTimeSpeedUnit BIT NOT NULL DEFAULT 0, AllowedTimePeriods NVARCHAR,
    HasProdPlaces BIT, HasOperatorStations BIT, HasDepartments BIT, HasSites BIT, HasTeams BIT, HasSignatures BIT,
    HasDowntimeTypeGroups BIT, HasDowntimeCategories BIT, HasDowntimeTypes BIT, HasOrders BIT, HasArticles BIT,
    HasTeamsByPeriod BIT, HasShiftsByPeriod BIT, HasTasks BIT);

-- Report values by section and name (spGetReportValue).
CREATE TABLE ReportValue (RepId INT, Section NVARCHAR, ParamName NVARCHAR, Value NVARCHAR);

-- Production structure: sites, departments, operator stations, production places.
CREATE TABLE Site (Id INTEGER PRIMARY KEY, Name NVARCHAR, TimeZoneId NVARCHAR);
CREATE TABLE Department (Department_Id INTEGER PRIMARY KEY, Name NVARCHAR, Site_Id INT);
CREATE TABLE OperatorStation (OperatorStation_Id INTEGER PRIMARY KEY, Name NVARCHAR, Department_Id INT);
CREATE TABLE ProdPlace (ProdPlace_Id INTEGER PRIMARY KEY, Name NVARCHAR, OperatorStation_Id INT);

-- Downtime-type groups and downtime types; a type with IsCategory set is a downtime category.
CREATE TABLE DTTypeGroup (DTTypeGroup_Id INTEGER PRIMARY KEY, DTTypeGroupName NVARCHAR, IsDefault BIT NOT NULL DEFAULT 0,
    LocalizationKey NVARCHAR, LossType INT);
CREATE TABLE DowntimeType (DTType_Id INTEGER PRIMARY KEY, DTTypeName NVARCHAR, DttypeShortName NVARCHAR, DTTypeGroup_Id INT,
    IsCategory BIT NOT NULL DEFAULT 0);

-- Teams, and the intervals in which a team worked at an operator station.
CREATE TABLE Team (Team_Id INTEGER PRIMARY KEY, Name NVARCHAR);
CREATE TABLE TeamInterval (Team_Id INT, OS_Id INT, StartTime DATETIME, EndTime DATETIME);

-- Orders, the articles (ProductNo) they make, and tasks.
CREATE TABLE Orders (Order_ID INTEGER PRIMARY KEY, Order_No NVARCHAR, ProductNo NVARCHAR, ProductName NVARCHAR,
    OperatorStation_Id INT, ProdPlace_Id INT, StartTime DATETIME, EndTime DATETIME);
CREATE TABLE OM_Task (Task_Id INTEGER PRIMARY KEY, Name NVARCHAR, OperatorStation_Id INT, StartTime DATETIME);

-- A report run's temporary downtime-type groups, and the ones kept as a custom report's favourite.
CREATE TABLE TempDTTypeGroup (Client_Id INT, DTType_Id INT, TempDTTypeGroup_Id INT);
CREATE TABLE FavoriteDTTypeGroup (CustomReport_Id INT, DTType_Id INT, TempDTTypeGroup_Id INT);

-- Which names of a report's data are localized: the report table, its id and name columns, and the
-- LocalizationEntityType.TypesEnum number of the entity.
CREATE TABLE ReportLocalization (ReportId INT, "Table" NVARCHAR, TypeId INT, IdField NVARCHAR, NameField NVARCHAR);

-- The downtime types that can be registered at a production place.
CREATE TABLE ProdPlaceDTType (ProdPlace_Id INT, DTType_Id INT);

-- Printers, the company, and the chart colours of each colour call (Macro) per report run.
CREATE TABLE Printer (Printer_Id INTEGER PRIMARY KEY, Name NVARCHAR);
CREATE TABLE Company (Name NVARCHAR);
CREATE TABLE ColorMacro (Client_Id INT, Macro NVARCHAR, SeriesIndex INT, Name NVARCHAR, Color NVARCHAR);

-- Which user groups the AD groups map to.
CREATE TABLE ADGroupMapping (UserGroup_Id INT, ADGroupGUID NVARCHAR, ADGroupName NVARCHAR);

-- Order batches and the verification of an order's lots.
CREATE TABLE OrderBatch (OrderBatch_Id INTEGER PRIMARY KEY, Order_ID INT, Amount FLOAT, LotNo NVARCHAR);
CREATE TABLE OrderLot (Order_ID INT, LotNumber NVARCHAR, Verified BIT, VerifiedBy NVARCHAR, Remark NVARCHAR,
    PRIMARY KEY (Order_ID, LotNumber));

-- Orders with the department of their operator station.
CREATE VIEW OrderMachine AS
SELECT o.*, s.Department_Id FROM Orders o LEFT JOIN OperatorStation s ON s.OperatorStation_Id = o.OperatorStation_Id;
