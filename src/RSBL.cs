/*
 * Wraps reporting stored procedures and SQL functions in static calls. Each method builds a list
 * of SqlParameter values (one uses name/value pairs) and passes it to the class's GetDataSet,
 * GetDataTable, ExecuteNonQuery or ExecuteScalar helpers. Custom reports and their rules are read
 * as two result tables and joined in memory into Report objects. Writes go through save, delete
 * and custom-field procedures; UpdateReportCustomFields needs its delete to run before its
 * inserts. Node datasets are localized in place by fixed table position, and week and day start
 * values are read from SettingsManager settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Serialization;
using PDT.Data.Managers;
using PDT.BL.Common.Extensions;
using PDTBL3;
using PDT.BL.Common.DB;
using PDT.BL.Common.Classes;
using Microsoft.VisualBasic;

namespace RSBL
{
   public partial class RSBL
    {
        #region SmartCase Functions
        
        /// <summary>
        /// get user reports with report rules information
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="departments"></param>
        /// <returns></returns>
        public static List<Report> GetUserCustomReportsEx(int UserId, string departments)
        {
            //build parameters
            List<SqlParameter> p = new List<SqlParameter>()
            { 
                new SqlParameter("@UserId", UserId),
                new SqlParameter("@departments", departments)
            };
            //build dataset with Database
            DataSet ds = GetDataSet("[dbo].[spAx_Std_CustomReportSelectForUser]", p, CommandType.StoredProcedure);
            //get datatables from dataset
            var dt = ds.Tables[0];
            // The procedure must return at least two tables, the reports first and their rules
            // second; a missing table makes the indexer throw before any mapping happens.
            var drt = ds.Tables[1];
            // No ToList here, so repRules is a deferred query. Each report's Where re-enumerates
            // every rule row and calls ReportRule.FromDataRow again. With 10 reports and 50 rule
            // rows that is 500 conversions, and each report gets its own rule objects. A report
            // whose CustomReport_Id is missing or unconvertible matches on 0.
            var repRules = drt.Select().Select(r => ReportRule.FromDataRow(r));
            //transform datatables into report objects
            return dt.Select().Select(r => Report.FromDataRow(r, repRules.Where(rl => rl.CustomReportId == r.CastAs<int>("CustomReport_Id", 0)).ToList())).ToList();
        }

        /// <summary>
        /// get a custom report
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="reportId"></param>
        /// <returns></returns>
        public static List<Report> GetUserCustomReportByIdEx(int UserId, int reportId)
        {
            //build parameters
            List<SqlParameter> p = new List<SqlParameter>()
            { 
                new SqlParameter("@UserId", UserId),
                new SqlParameter("@reportId", reportId)
            };

            //build dataset with Database
            DataSet ds = GetDataSet("[dbo].[spAx_Std_CustomReportSelectForUser]", p, CommandType.StoredProcedure);
            //get datatables from dataset
            var dt = ds.Tables[0];
            // Same procedure as GetUserCustomReportsEx, but it is sent @reportId in place of
            // @departments, so the procedure decides which reports come back in the first table.
            var drt = ds.Tables[1];
            // ToList builds the rule objects once, so the Where for every report filters the same
            // in-memory list instead of re-reading the rule table.
            var repRules = drt.Select().Select(r => ReportRule.FromDataRow(r)).ToList();
            
            //transform datatables into report objects
            return dt.Select().Select(r => Report.FromDataRow(r, repRules.Where(rl => rl.CustomReportId == r.CastAs<int>("CustomReport_Id", 0))?.ToList())).ToList();
        }

        /// <summary>
        /// Function for removing a custom report
        /// </summary>
        /// <param name="Id"></param>
        public static void DeleteCustomReport(int Id)
        {
            // Each delete method sends one id parameter and discards the helper's return value, so
            // a failure surfaces only as an exception from the helper.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@CRId", Id),
            };
            ExecuteNonQuery("[dbo].[spCustomReportDelete]", p, CommandType.StoredProcedure, 0);
        }


        /// <summary>
        /// Function for deleting report rules by a custom report id
        /// </summary>
        /// <param name="Id"></param>
        public static void DeleteCustomReportRS(int Id)
        {
            // Takes the same custom report id as DeleteCustomReport, but the procedure receives it
            // under the name @CRId for the rule set only.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@CRId", Id),
            };
            ExecuteNonQuery("[dbo].[spCustomReportRSDelete]", p, CommandType.StoredProcedure, 0);
        }

        /// <summary>
        /// delete report custom fields
        /// </summary>
        /// <param name="Id"></param>
        public static void DeleteReportCustomFields(int Id)
        {
            // UpdateReportCustomFields calls this first so the following inserts replace the
            // stored set rather than add to it.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@CustomRepId", Id),
            };
            ExecuteNonQuery("[dbo].[spReportCustomFieldsDelete]", p, CommandType.StoredProcedure, 0);
        }


        /// <summary>
        /// Function for updating report custom fields 
        /// </summary>
        /// <param name="customRepId">custom report id</param>
        /// <param name="customParams">custom parameters</param>
        public static void UpdateReportCustomFields(int customRepId, Dictionary<ReportCustParams, string> customParams)
        {
            //first remove previous assignments
            DeleteReportCustomFields(customRepId);

            // Each pair becomes one row, with the enum key stored by its member name through
            // ToString, not its numeric value. An empty dictionary leaves the report with no
            // custom fields. A null dictionary throws only after the old rows are already deleted.
            // Each insert is a separate call with no shared transaction, so a failing insert
            // leaves the earlier rows written and the old ones gone.
            foreach (var kvp in customParams)
            {
                //insert new assignments
                List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@CustomRepId", customRepId),
                new SqlParameter("@Key", kvp.Key.ToString()),
                new SqlParameter("@Value", kvp.Value),
            };
                ExecuteNonQuery("[dbo].[spReportCustomFieldsInsert]", p, CommandType.StoredProcedure, 0);
            }

        }
        #endregion

        /// <summary>
        /// Get source nodes for availabe nodes in production
        /// </summary>
        /// <param name="repId">Report id</param>
        /// <param name="language">Language</param>
        /// <returns></returns>
        public static DataSet GetSourceNodes(int repId, string language, string depIds = "", string ppIds = "")
        {
            // @Report_Id is always sent. The department and production-point filters are added
            // only when non-empty, so an omitted filter falls back to whatever the procedure does
            // without that parameter.
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@Report_Id", repId));
            if (!string.IsNullOrEmpty(depIds)) p.Add(new SqlParameter("@DepIds", depIds));
            if (!string.IsNullOrEmpty(ppIds)) p.Add(new SqlParameter("@PpIds", ppIds));
            var result = GetDataSet("dbo.spAx_Std_GetReportNodesByReportId", p, CommandType.StoredProcedure);

            //Localize DT types according to the language
            LocalizationEntityManager.LocalizeDTTypes(result.Tables[4], language, "DTType_Id", "Desc");
            // Tables are addressed by position: 4 and 5 hold DT types and 3 holds DT type groups.
            // If the procedure changes its result order, the wrong tables are localized or the
            // index throws.
            LocalizationEntityManager.LocalizeDTTypes(result.Tables[5], language, "DTType_Id", "Desc");
            LocalizationEntityManager.LocalizeDTTypeGroups(result.Tables[3], language, "DTTypeGroup_Id", "Desc");
            return result;
        }
        /// <summary>
        /// Get source nodes for availabe nodes in production
        /// </summary>
        /// <returns></returns>
        public static DataSet GetSourceNodes(string siteIds = "", string depIds = "", string ppIds = "")
        {
            // This overload has no report id or language. Every filter is optional, and calling it
            // with all defaults sends no parameters.
            List<SqlParameter> p = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(siteIds)) p.Add(new SqlParameter("@SiteIds", siteIds));
            if (!string.IsNullOrEmpty(depIds)) p.Add(new SqlParameter("@DepIds", depIds));
            if (!string.IsNullOrEmpty(ppIds)) p.Add(new SqlParameter("@PpIds", ppIds));
            var result = GetDataSet("dbo.spAx_Std_GetReportNodes", p, CommandType.StoredProcedure);
            // This LocalizeDTTypes overload takes an id column, a description column and a name
            // column instead of a language.
            LocalizationEntityManager.LocalizeDTTypes(result.Tables[4], "ID", "Desc", "DTTypeName"); // change expected column names
            LocalizationEntityManager.LocalizeDTTypes(result.Tables[5], "ID", "Desc", "DTTypeName"); // change expected column names
            LocalizationEntityManager.LocalizeDTTypeGroups(result.Tables[3], "ID", "Desc", "DTTypeGroupName");
            // Table 9 is also localized, so the procedure's result must contain at least ten
            // tables.
            LocalizationEntityManager.LocalizeDTTypes(result.Tables[9], "ID", "Desc", "DTTypeName"); // change expected column names
            return result;
        }

        /// <summary>
        /// Get all the names available for a given SelectionId.
        /// This replaces all these different disparate function calls like
        /// GetSiteNames, GetOSNames etc.
        /// This will provide less rework later, when the underlying selection names
        /// get more changes.
        /// </summary>
        /// <returns></returns>
        public static DataSet GetReportSourceNames(string siteIds = "", string depIds = "", string osIds = "", string ppIds = "", string dttypeGroupIds = "", string dttypeIds = "", string teamIds = "", string orderIds = "", string taskIds = "")
        {
            // Every filter is optional, and null or empty strings are left out rather than sent as
            // empty values. One procedure returns all selection names at once.
            List<SqlParameter> p = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(siteIds)) p.Add(new SqlParameter("@SiteIds", siteIds));
            if (!string.IsNullOrEmpty(depIds)) p.Add(new SqlParameter("@DepIds", depIds));
            if (!string.IsNullOrEmpty(osIds)) p.Add(new SqlParameter("@OsIds", osIds));
            if (!string.IsNullOrEmpty(ppIds)) p.Add(new SqlParameter("@PpIds", ppIds));
            if (!string.IsNullOrEmpty(dttypeGroupIds)) p.Add(new SqlParameter("@DTTypeGroupIds", dttypeGroupIds));
            if (!string.IsNullOrEmpty(dttypeIds)) p.Add(new SqlParameter("@DTTypeIds", dttypeIds));
            if (!string.IsNullOrEmpty(teamIds)) p.Add(new SqlParameter("@TeamIds", teamIds));
            if (!string.IsNullOrEmpty(orderIds)) p.Add(new SqlParameter("@OrderIds", orderIds));
            if (!string.IsNullOrEmpty(taskIds)) p.Add(new SqlParameter("@TaskIds", taskIds));
            var result = GetDataSet("dbo.spAx_Std_GetReportSelectionNames", p, CommandType.StoredProcedure);

            // Unlike GetSourceNodes, the names are returned without any localization pass.
            return result;
        }
        /// <summary>
        /// Get dttypes for ppIds
        /// </summary>
        /// <param name="ppIds"></param>
        /// <returns></returns>
        public static DataTable GetSourceDTTypeNodes(string ppIds = "")
        {
            // This method uses the name/value-pair overload of GetDataTable instead of
            // SqlParameter. @PpSel is always sent, even as an empty string, unlike the methods
            // above that omit empty filters.
            List<KeyValuePair<string, object>> p = new List<KeyValuePair<string, object>>();
            p.Add(new KeyValuePair<string, object>("@PpSel", ppIds));
            var result = GetDataTable("dbo.spAx_Std_GetReportDTTypesByPP", p, CommandType.StoredProcedure);

            //Apply language
            LocalizationEntityManager.LocalizeDTTypes(result, "ID", "Desc", "DTTypeName");
            // The DT type names in the returned table have already been localized in place by the
            // call above.
            return result;
        }

        /// <summary>
        /// Returns the installation begin time, or today's date at midnight when no row is found.
        /// </summary>
        public static DateTime GetSystemStartDate()
        {
            // The null is cast so the compiler can choose between the GetDataTable overloads; the
            // procedure takes no parameters.
            DataTable result = GetDataTable("[dbo].[spAx_Std_InstallationDateGet]", (List<KeyValuePair<string, object>>)null, CommandType.StoredProcedure);
            if (result == null || result.Rows.Count == 0) return DateTime.Today;
            // The cast throws if the first row's BeginTime is DBNull.
            return (DateTime)result.Rows[0]["BeginTime"];
        }


        /// <summary>
        /// Get the start time of the week as set.
        /// </summary>
        /// <returns></returns>
        public static TimeSpan GetStartTimeOfWeek()
        {
            // Only the time-of-day part of the setting is used.
            DateTime time = SettingsManager.GetSettingsManager()[SettingSubject.ReportWeeklyStartTime].TimeValue;
            // Seconds and smaller units are dropped. A stored 06:30:45 becomes 6 hours plus 30
            // minutes, which is 06:30:00.
            return TimeSpan.FromHours(time.Hour).Add(TimeSpan.FromMinutes(time.Minute));
        }
        /// <summary>
        /// Function to return the StartTimeOfDay setting for SC reports.
        /// The value returned is just the TimeSpan of the period of time before midnight when the day str before midnight.
        /// </summary>
        /// <returns></returns>
        public static TimeSpan GetStartTimeOfDay()
        {
            // Reads a different setting than GetStartTimeOfWeek but trims it the same way.
            DateTime time = SettingsManager.GetSettingsManager()[SettingSubject.StartTimeOfDay].TimeValue;
            // For example, 22:15:59 yields a TimeSpan of 22:15:00. Nothing here subtracts the
            // value from midnight.
            return TimeSpan.FromHours(time.Hour).Add(TimeSpan.FromMinutes(time.Minute));
        }


        /// <summary>
        /// Get day of first day of week as set by user in settings.
        /// set to regional setting or to settings.
        /// 
        /// </summary>
        /// <param name="firstDayOfWeekSource">
        /// Settings - get first day of week according to value set in Setting.
        /// otherwise - get first day of week according to Server regional settings.
        /// </param>
        /// <returns></returns>
        public static DayOfWeek GetFirstDayOfWeek(StartOfWeekOrDaySourceType firstDayOfWeekSource)
        {
            // Only SystemSetting reads the user-configured day; every other enum value, including
            // any added later, falls back to the regional day.
            switch (firstDayOfWeekSource)
            {
                case StartOfWeekOrDaySourceType.SystemSetting: return RSDate.FirstDayOfWeekUser;
                default: return RSDate.FirstDayOfWeekRegional;
            }
        }

        /// <summary>
        /// Get the start time of the week as set by user in settings
        /// </summary>
        /// <returns></returns>
        public static DateTime GetStartTimeOfWeekFromSettings()
        {
            // Unlike GetStartTimeOfWeek, this returns the whole DateTime, seconds and date part
            // included.
            return SettingsManager.GetSettingsManager()[SettingSubject.ReportWeeklyStartTime].TimeValue;
        }

        /// <summary>
        /// Get the day of week start of Monthly, Weekly and Daily reports from settings.
        /// </summary>
        /// <returns></returns>
        public static DayOfWeek GetReportDayOfWeekStartFromSettings()
        {
            // The setting is a string matched exactly and case-sensitively against names with a
            // leading "c". "cSunday", a null value and any unknown string all fall through to
            // Sunday.
            switch (SettingsManager.GetSettingsManager()[SettingSubject.ReportDayOfWeekStart].StringValue)
            {
                case "cMonday": return DayOfWeek.Monday;
                case "cTuesday": return DayOfWeek.Tuesday;
                case "cWednesday": return DayOfWeek.Wednesday;
                case "cThursday": return DayOfWeek.Thursday;
                case "cFriday": return DayOfWeek.Friday;
                case "cSaturday": return DayOfWeek.Saturday;
                default: return DayOfWeek.Sunday;
            }
        }

        public static bool SaveCustomReport(ReportInfo rptInfo, ref int NewCustomReport_Id, bool update = false)
        {
            List<SqlParameter> p = new List<SqlParameter>();

            p.Add(new SqlParameter("@CustomReport_Id", rptInfo.CustomReportId));
            p.Add(new SqlParameter("@CustomReportName", rptInfo.CustomReportName));
            p.Add(new SqlParameter("@User_Id", rptInfo.User_Id));
            p.Add(new SqlParameter("@CreatedByUser_Id", rptInfo.CreatedByUser_Id));
            p.Add(new SqlParameter("@RepId", rptInfo.ReportId));
            p.Add(new SqlParameter("@SelectionList", rptInfo.StrSelected));
            p.Add(new SqlParameter("@SelectionListSql", rptInfo.SelString));
            // A null AccessLevel is sent as DBNull. A SqlParameter whose Value is null is treated
            // as not supplied rather than as SQL NULL.
            p.Add(new SqlParameter("@AccessLevel", (object)rptInfo.AccessLevel ?? Convert.DBNull));
            // The application server's local clock, not the database clock, stamps the save.
            p.Add(new SqlParameter("@Now", DateTime.Now));
            p.Add(new SqlParameter("@Output", rptInfo.Output));

            // Maps the period name text to the ReportPeriodDivision value as an int; any unlisted
            // name, including null, stores None.
            switch (rptInfo.SelectedPeriodName)
            {
                case "Year":
                    p.Add(new SqlParameter("@PeriodDivision", (int)ReportPeriodDivision.Year));
                    break;
                case "Month":
                    p.Add(new SqlParameter("@PeriodDivision", (int)ReportPeriodDivision.Month));
                    break;
                case "Week":
                    p.Add(new SqlParameter("@PeriodDivision", (int)ReportPeriodDivision.Week));
                    break;
                case "Day":
                    p.Add(new SqlParameter("@PeriodDivision", (int)ReportPeriodDivision.Day));
                    break;
                default:
                    // The type is given explicitly and Value is set afterwards, so that a constant
                    // zero cannot bind to the SqlParameter(string, SqlDbType) constructor instead
                    // of being a value.
                    p.Add(new SqlParameter("@PeriodDivision", SqlDbType.Int) { Value = (int)ReportPeriodDivision.None });
                    break;
            }

            // Only the exact text "Min" selects minutes; everything else, including null, stores
            // Hour.
            switch (rptInfo.SelectedSpeedUnitName)
            {
                case "Min":
                    p.Add(new SqlParameter("@SpeedUnit", (int)ReportSpeedUnit.Minute));
                    break;
                default:
                    // Written the same explicit way as the None case above, for the same
                    // constructor-overload reason.
                    p.Add(new SqlParameter("@SpeedUnit", SqlDbType.Int) { Value = (int)ReportSpeedUnit.Hour });
                    break;
            }

            // StartTime becomes NULL when there is no selection, or when the type is negative and
            // FromDate was never set. With a type of 0 or more, FromDate is sent even if it is the
            // default minimum DateTime.
            if (rptInfo.DateTimeSelection == null || (rptInfo.DateTimeSelection.Type < 0 && rptInfo.DateTimeSelection.FromDate == default(DateTime)))
            {
                p.Add(new SqlParameter("@StartTime", DBNull.Value));
            }
            else
                p.Add(new SqlParameter("@StartTime", rptInfo.DateTimeSelection.FromDate));

            // The same rule as for @StartTime, applied to ToDate.
            if (rptInfo.DateTimeSelection == null || (rptInfo.DateTimeSelection.Type < 0 && rptInfo.DateTimeSelection.ToDate == default(DateTime)))
            {
                p.Add(new SqlParameter("@EndTime", DBNull.Value));
            }
            else
                p.Add(new SqlParameter("@EndTime", rptInfo.DateTimeSelection.ToDate));

            // The cast to object gives both branches of the conditional a common type.
            p.Add(new SqlParameter("@PeriodType", rptInfo.DateTimeSelection == null ? DBNull.Value : (object)rptInfo.DateTimeSelection.Type));
            // With no selection, the two source parameters below are not added at all, so the
            // procedure must supply its own values for them.
            if (rptInfo.DateTimeSelection == null)
                p.Add(new SqlParameter("@PeriodValue", DBNull.Value));
            else
            {
                p.Add(new SqlParameter("@FirstDayOfWeekSource", (int)rptInfo.DateTimeSelection.FirstDayOfWeekSource));
                p.Add(new SqlParameter("@StartTimeOfDaySource", (int)rptInfo.DateTimeSelection.StartTimeOfDaySource));

                // Month and week periods with a positive value are packed together with the year.
                // Other types, and a value of 0 or less, take the plain branch.
                if ((rptInfo.DateTimeSelection.Type == ReportPeriod.TimePeriodType.Month ||
                   rptInfo.DateTimeSelection.Type == ReportPeriod.TimePeriodType.Week) && rptInfo.DateTimeSelection.Value > 0)
                {
                    // Packed as year times 100 plus the last two digits of Value. Year 2020 with
                    // Value 7 gives 202007, and Value 1207 also gives 202007 because only Value %
                    // 100 is kept.
                    p.Add(new SqlParameter("@PeriodValue", 100 * rptInfo.DateTimeSelection.Year + rptInfo.DateTimeSelection.Value % 100));
                }
                else
                {
                    // A value of 0 is stored as NULL; any other value, negative ones included, is
                    // sent unchanged.
                    p.Add(new SqlParameter("@PeriodValue", rptInfo.DateTimeSelection.Value == 0 ? DBNull.Value : (object)rptInfo.DateTimeSelection.Value));
                }
            }

            // Empty and null selection strings are both stored as NULL rather than as empty text.
            p.Add(new SqlParameter("@OrderIdSelection", !string.IsNullOrEmpty(rptInfo.OrderIdSelection) ? (object)rptInfo.OrderIdSelection : DBNull.Value));
            p.Add(new SqlParameter("@ArticleIdSelection", !string.IsNullOrEmpty(rptInfo.ArticleIdSelection) ? (object)rptInfo.ArticleIdSelection : DBNull.Value));
            p.Add(new SqlParameter("@TaskIdSelection", !string.IsNullOrEmpty(rptInfo.TaskIdSelection) ? (object)rptInfo.TaskIdSelection : DBNull.Value));
            p.Add(new SqlParameter("@Orientation", rptInfo.ReportOrientation));
            p.Add(new SqlParameter("@SortOrder", rptInfo.UseCustomOrder));
            p.Add(new SqlParameter("@Notes", rptInfo.Notes));
            p.Add(new SqlParameter("@update", update));
            // Departments and user groups are sent as XML only when their lists are non-empty, so
            // an empty list omits the parameter. A null list throws here.
            if (rptInfo.Departments.Count > 0)
                p.Add(new SqlParameter("@departments", GetXml(rptInfo.Departments)));
            if (rptInfo.Usergroups.Count > 0)
                p.Add(new SqlParameter("@userGroups", GetXml(rptInfo.Usergroups)));
            p.Add(new SqlParameter("@TimeZoneId", rptInfo.TimeZoneId));
            // Output parameter through which the procedure returns the id of a newly inserted
            // report.
            SqlParameter returnParameter = new SqlParameter("@NewCustomReport_id", SqlDbType.Int);
            returnParameter.Direction = ParameterDirection.Output;
            p.Add(returnParameter);
            // The helper's result is kept as object and cast below, which assumes it returns a
            // boxed int.
            object result = ExecuteNonQuery("[dbo].[spSaveCustomReport]", p, CommandType.StoredProcedure, 0);
            if (!update)
            {
                // The cast throws if the procedure leaves the output NULL on an insert.
                NewCustomReport_Id = (int)returnParameter.Value;
            }
            // Any non-negative result counts as success. A negative result returns false rather
            // than throwing.
            return (int)result >= 0;
        }
        public static bool SetNotes(string Notes, int ClientId)
        {
            // Follows the same pattern as SaveCustomReport: a procedure call whose non-negative
            // result means success.
            string sSql = "[dbo].[spSetNotes]";
            List<SqlParameter> p = new List<SqlParameter>() {
                    new SqlParameter("@ClientId", ClientId),
                    new SqlParameter("@Notes", Notes)
            };
            object result = ExecuteNonQuery(sSql, p, CommandType.StoredProcedure, 0);
            return ((int)result >= 0);
        }


        public static string GetCompanyName()
        {
            // The procedure name is run as a text batch. T-SQL executes a procedure named as the
            // first statement of a batch, and no parameters are passed.
            object result = ExecuteScalar("[dbo].[spGetCompanyName]", null, CommandType.Text, 0);
            // A DBNull result makes the method return the fixed text "Default".
            if (!Information.IsDBNull(result))
                return result.ToString();
            else
                return "Default";

        }

        /// <summary>
        /// Will get articles accrding to input Order Ids param
        /// </summary>
        /// <param name="OrderIds"></param>
        /// <returns></returns>
        public static DataTable GetArticlesByOrderIds(string OrderIds)
        {
            // The id list is passed through as one string, and the procedure is responsible for
            // splitting it.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@OrderIds", OrderIds),
            };
            return GetDataTable("dbo.spAX_Std_GetArticlesByOrderIds", p, CommandType.StoredProcedure);
        }


        /// <summary>
        /// fill data into new table pdt_rs_pp_data, parameters for order's filter
        /// </summary>
        /// <param name="Client_Id">client</param>
        /// <param name="ppSelection">ppIds,ppIds2....list</param>
        /// <param name="dpSelection">dpIds,dpIds2....list</param>
        public static void FillPPsDataInDB(int Client_Id, string ppSelection, string dpSelection = "", bool IsCustomSortOrderUsed = true, string SortCultureShortName = "en-us")
        {
            // An empty dpSelection is sent as an empty string, not NULL. The sort culture defaults
            // to "en-us" and custom sort order defaults to true.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@Client_id", Client_Id),
                new SqlParameter("@PP_Ids", ppSelection),
                new SqlParameter("@DP_Ids", dpSelection),
                new SqlParameter("@IsCustomSortOrderUsed", IsCustomSortOrderUsed),
                new SqlParameter("@SortCultureShortName", SortCultureShortName),
            };
            // The method returns nothing, so callers learn of a failure only through an exception
            // from the helper.
            ExecuteNonQuery("dbo.spAx_Std_Fill_RS_PP_DATA", p, CommandType.StoredProcedure, 0);

        }

        /// <summary>
        /// get compund ProductionColorMacro
        /// </summary>
        /// <param name="seriesIndex"></param>
        /// <returns></returns>
        public static string GetProductionColorMacro(int seriesIndex =0)
        {
            // The scalar function is called through a parameterized SELECT text, so seriesIndex is
            // bound as a parameter and not concatenated into the SQL.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@seriesIndex", seriesIndex),
            };
            // A NULL result from the function (DBNull) gives a null string rather than throwing.
            return ExecuteScalar("SELECT [dbo].[fn_GetProductionColorMacro] (@seriesIndex)", p, CommandType.Text, 0) as string;

        }
        /// <summary>
        /// get ColorMacroForPP
        /// </summary>
        /// <param name="tempTable"></param>
        /// <param name="client_id"></param>
        /// <param name="orderBY"></param>
        /// <param name="orderByField"></param>
        /// <param name="uncodedDtoString"></param>
        /// <param name="speedLossString"></param>
        /// <param name="qualityLossString"></param>
        /// <param name="topN"></param>
        /// <param name="exceptions"></param>
        /// <param name="groupedByDTGroup"></param>
        /// <param name="othersString"></param>
        /// <returns></returns>
        public static System.Data.DataTable GetColorMacroForPP(string tempTable, int client_id,
                string orderBY, string orderByField, string uncodedDtoString, string speedLossString,
                string qualityLossString,
                int topN = -1, string exceptions = "1=1", bool groupedByDTGroup = false, string othersString = "")
        {
            // The temp table name, order-by text and the exceptions condition (default "1=1") are
            // passed to the procedure as plain string parameters.
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@strTempTable", tempTable));
            p.Add(new SqlParameter("@client_id", client_id));
            p.Add(new SqlParameter("@orderBy", orderBY));
            p.Add(new SqlParameter("@orderByField", orderByField));
            p.Add(new SqlParameter("@uncodedDtoString", uncodedDtoString));
            p.Add(new SqlParameter("@speedLossString", speedLossString));
            p.Add(new SqlParameter("@qualityLossString", qualityLossString));
            p.Add(new SqlParameter("@topN", topN));
            p.Add(new SqlParameter("@exceptions", exceptions));
            p.Add(new SqlParameter("@othersString", othersString));
            // @groupedByDTGroup is added only when true; false omits the parameter and leaves it
            // to the procedure's own handling.
            if (groupedByDTGroup) p.Add(new SqlParameter("@groupedByDTGroup", groupedByDTGroup));


            return GetDataTable("[dbo].[spGetColorMacroForPP]", p, CommandType.StoredProcedure);
        }
        /// <summary>
        /// Get color macro for scdetails-dttype-groups
        /// </summary>
        /// <param name="client_id"></param>
        /// <param name="uncodedDtoString"></param>
        /// <param name="summedByPP"></param>
        /// <returns></returns>
        public static System.Data.DataTable GetColorMacroByDttypeGroups(int client_id,
                string uncodedDtoString, bool summedByPP)
        {
            // All three parameters are always sent. summedByPP is passed as a bit-valued bool.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@client_id", client_id),
                new SqlParameter("@uncodedDtoString",uncodedDtoString),
                new SqlParameter("@summedByPP", summedByPP)
            };

            return GetDataTable("[dbo].[spAx_Std_GetColorMacroByDttypeGroups]", p, CommandType.StoredProcedure);

        }
        /// <summary>
        /// Get ColorMacro For pdt_stat_pareto , for scdetails-dttypes 
        /// </summary>
        /// <param name="client_id"></param>
        /// <param name="uncodedDtoString"></param>
        /// <param name="speedLossString"></param>
        /// <param name="qualityLossString"></param>
        /// <param name="othersString"></param>
        /// <param name="topN"></param>
        /// <returns></returns>
        public static System.Data.DataTable GetColorMacroFor_pdt_stat_pareto(int client_id,
                string uncodedDtoString, string speedLossString, string qualityLossString, string othersString = "", int topN = -1)
        {
            // topN defaults to -1 and othersString to an empty string, and both are always sent.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@client_id", client_id),
                new SqlParameter("@uncodedDtoString",uncodedDtoString),
                new SqlParameter("@speedLossString", speedLossString),
                new SqlParameter("@qualityLossString",qualityLossString),
                new SqlParameter("@topN",topN),
                new SqlParameter("@othersString",othersString),
            };

            return GetDataTable("[dbo].[spAx_Std_GetColorMacroFor_pdt_stat_pareto]", p, CommandType.StoredProcedure);
        }
        /// <summary>
        /// Get ColorMacro for scdetails-dttypes
        /// </summary>
        /// <param name="client_id"></param>
        /// <returns></returns>
        public static System.Data.DataTable GetColorMacroFor_pdt_periodicontype(int client_id)
        {
            // The only input is the client id.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@client_id", client_id),
            };

            return GetDataTable("[dbo].[spAx_Std_GetColorMacroFor_pdt_periodicontype]", p, CommandType.StoredProcedure);
        }
        /// <summary>
        /// Get ColorMacro DTtype Grouped
        /// </summary>
        /// <param name="client_id"></param>
        /// <param name="orderBY"></param>
        /// <param name="uncodedDtoString"></param>
        /// <param name="speedLossString"></param>
        /// <param name="qualityLossString"></param>
        /// <param name="topN"></param>
        /// <param name="exceptions"></param>
        /// <returns></returns>
        public static System.Data.DataTable GetColorMacroDTtypeGrouped(int client_id,
                string orderBY, string uncodedDtoString, string speedLossString,
                string qualityLossString,
                int topN = -1, string exceptions = "1=1")
        {
            // The temp table is fixed to "pdt_stat" here, while GetColorMacroForPP lets the caller
            // name it.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@strTempTable","pdt_stat"),
                new SqlParameter("@client_id", client_id),
                new SqlParameter("@orderBy", orderBY),
                new SqlParameter("@uncodedDtoString", uncodedDtoString),
                new SqlParameter("@speedLossString", speedLossString),
                new SqlParameter("@qualityLossString", qualityLossString),
                new SqlParameter("@topN", topN),
                new SqlParameter("@exceptions", exceptions),
            };

            return GetDataTable("[dbo].[spAX_Std_GetColorMacroDTTypeGrouped]", p, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Get ColorMacro Grouped By sorting
        /// </summary>
        /// <param name="client_id"></param>
        /// <param name="topN"></param>
        /// <returns></returns>
        public static System.Data.DataTable GetColorMacroDTtypeGroupedBySortingWithOthers(int client_id, int topN = -1)
        {

            // Takes just the client and topN; no order-by or loss strings are passed.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@client_id", client_id),
                new SqlParameter("@topN", topN),
            };

            return GetDataTable("[dbo].[spAX_Std_GetColorMacroDTTypeGroupedBySortingWithOthers]", p, CommandType.StoredProcedure);

        }
        /// <summary>
        /// Get ColorMacro for summedSwe , for scdetails-dttypes
        /// </summary>
        /// <param name="client_id"></param>
        /// <param name="uncodedDtoString"></param>
        /// <param name="speedLossString"></param>
        /// <param name="qualityLossString"></param>
        /// <param name="topN"></param>
        /// <param name="exceptions"></param>
        /// <returns></returns>
        public static System.Data.DataTable GetColorMacroSummedSwe(int client_id, 
            string uncodedDtoString, string speedLossString,
            string qualityLossString,
            int topN = -1, string exceptions = "1=1")
        {
            // Like GetColorMacroDTtypeGrouped, this fixes @strTempTable to "pdt_stat", but it
            // sends no order-by parameter.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@strTempTable","pdt_stat"),
                new SqlParameter("@client_id", client_id),
                new SqlParameter("@uncodedDtoString", uncodedDtoString),
                new SqlParameter("@speedLossString", speedLossString),
                new SqlParameter("@qualityLossString", qualityLossString),
                new SqlParameter("@topN", topN),
                new SqlParameter("@exceptions", exceptions),
            };

            return GetDataTable("[dbo].[spAx_Std_GetColorMacroSummedSwe]", p, CommandType.StoredProcedure);

        }

        /// <summary>
        /// Get ColorMacro for pdt
        /// </summary>
        /// <param name="client_id"></param>
        /// <returns></returns>
        public static System.Data.DataTable GetColorMacroPDT(int client_id)
        {
            // Takes only the client id, and the rows come back as the procedure returns them.
            List<SqlParameter> p = new List<SqlParameter>() {
                new SqlParameter("@client_id", client_id),
            };

            return GetDataTable("[dbo].[spGetColorMacroPDT]", p, CommandType.StoredProcedure);
        }
    }
}
