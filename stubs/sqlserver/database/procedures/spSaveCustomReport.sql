-- SQL Server stand-in: the body of the stored procedure spSaveCustomReport, run on SQLite.
-- Departments and user groups arrive as <list><item><value>N</value></item>...</list> and are kept as "N,M".
INSERT INTO CustomReport (CustomReportName, User_Id, CreatedByUser_Id, RepId, SelectionList, SelectionListSQL, AccessLevel,
    Created, Updated, Pdf, PeriodDivision, SpeedUnit, FromDate, ToDate, PeriodType, PeriodValue, FirstDayOfWeekSource,
    StartTimeOfDaySource, OrderIdSelection, ArticleIdSelection, TaskIdSelection, Orientation, SortOrder, Notes,
    Departments, UserGroups, TimeZoneId)
SELECT @CustomReportName, @User_Id, @CreatedByUser_Id, @RepId, @SelectionList, @SelectionListSql, @AccessLevel,
    @Now, @Now, @Output, @PeriodDivision, @SpeedUnit, @StartTime, @EndTime, @PeriodType, @PeriodValue,
    COALESCE(@FirstDayOfWeekSource, 0), COALESCE(@StartTimeOfDaySource, 0), @OrderIdSelection, @ArticleIdSelection,
    @TaskIdSelection, @Orientation, @SortOrder, @Notes,
    rtrim(replace(replace(replace(replace(@departments, '<list>', ''), '</list>', ''), '<item><value>', ''), '</value></item>', ','), ','),
    rtrim(replace(replace(replace(replace(@userGroups, '<list>', ''), '</list>', ''), '<item><value>', ''), '</value></item>', ','), ','),
    @TimeZoneId
WHERE NOT @update;

UPDATE CustomReport SET CustomReportName = @CustomReportName, User_Id = @User_Id, RepId = @RepId,
    SelectionList = @SelectionList, SelectionListSQL = @SelectionListSql, AccessLevel = @AccessLevel, Updated = @Now,
    Pdf = @Output, PeriodDivision = @PeriodDivision, SpeedUnit = @SpeedUnit, FromDate = @StartTime, ToDate = @EndTime,
    PeriodType = @PeriodType, PeriodValue = @PeriodValue, FirstDayOfWeekSource = COALESCE(@FirstDayOfWeekSource, 0),
    StartTimeOfDaySource = COALESCE(@StartTimeOfDaySource, 0), OrderIdSelection = @OrderIdSelection,
    ArticleIdSelection = @ArticleIdSelection, TaskIdSelection = @TaskIdSelection, Orientation = @Orientation,
    SortOrder = @SortOrder, Notes = @Notes,
    Departments = rtrim(replace(replace(replace(replace(@departments, '<list>', ''), '</list>', ''), '<item><value>', ''), '</value></item>', ','), ','),
    UserGroups = rtrim(replace(replace(replace(replace(@userGroups, '<list>', ''), '</list>', ''), '<item><value>', ''), '</value></item>', ','), ','),
    TimeZoneId = @TimeZoneId
WHERE @update AND CustomReport_Id = @CustomReport_Id;

SELECT CASE WHEN @update THEN @CustomReport_Id ELSE last_insert_rowid() END AS NewCustomReport_id;
