/*
 * Wraps stored-procedure and scalar-function calls made through the class's ExecuteNonQuery,
 * ExecuteScalar and GetDataTable helpers, and adds string helpers that build and parse report
 * selection strings. The temporary group methods insert, update, delete and copy type-to-group
 * assignments per client, and GetTempGroups reads them back localized. The selection builders make
 * "name=value OR name=value" parts, which ConcatinateSqlSelection wraps as "( ... )" and joins
 * with " AND ". The parsers split a whole selection on SEL_STRING_AND, drop the leading "( " and
 * the trailing ")", and keep what follows each '='. The report-value readers turn a null or DBNull
 * result into an empty string, and GetWeekStart derives a week's start from two settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.VisualBasic;
using PDT.BL.Common.Classes;
using PDT.BL.Common.Extensions;
using PDT.Data;
using PDT.Data.Managers;
using PDTBL3;

namespace RSBL
{
    public partial class RSBL
    {
        /// <summary>
        /// Each filter is added only when it differs from its default (-1 for the client, 0 for the
        /// ids). A call that keeps every default sends no parameters at all, so what gets deleted
        /// is left to the procedure's own defaults. The helper's return value is cast to int and
        /// returned.
        /// </summary>
        public static int DeleteTempDTTypeGroup(int CLIENT_ID = -1, int dttype_id = 0, int tempDttypeGroup_id = 0)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>();
            if (dttype_id != 0)
                paramCollection.Add(new SqlParameter("@Dttype_id", dttype_id));
            if (tempDttypeGroup_id != 0)
                paramCollection.Add(new SqlParameter("@TempDttypeGroup_id", tempDttypeGroup_id));
            if (CLIENT_ID != -1)
                paramCollection.Add(new SqlParameter("@Client_id", CLIENT_ID));

            return (int)ExecuteNonQuery("dbo.spAx_Std_TempDTTypeGroupDelete", paramCollection, CommandType.StoredProcedure);
        }

        public static DataTable GetTempGroups(string language, int Client_Id = -1, bool addNew = false)
        {
            // The client id is always sent, even when it is the default -1, which differs from the
            // delete method.
            List<SqlParameter> paramCollection = new List<SqlParameter> {new SqlParameter("Client_id", Client_Id)};
            var dt = GetDataTable("dbo.spAx_Std_TempDTTypeGroupGetAll", paramCollection, CommandType.StoredProcedure);

            // The placeholder row has Dttype_Id -1 and TempDTTypeGroup_Id 0. It is added before
            // localization, so it passes through the same three passes as the real rows.
            if (addNew)
            {
                var row = dt.NewRow();
                row["Dttype_Id"] = -1;
                row["DTTypeName"] = "cNew";
                row["DttypeShortName"] = "";
                row["DttypeGroup"] = "";
                row["TempDttypeGroup"] = "";
                row["TempDTTypeGroup_Id"] = 0;
                dt.Rows.Add(row);
            }
            // Localization runs innermost first: type names keyed by DTType_Id, then a pass keyed
            // by DTTypeGroup_id, then a pass keyed by TempDTTypeGroup_Id. Each pass receives the
            // table returned by the one before it.
            return LocalizationEntityManager.LocalizeDTTypeGroups(
                LocalizationEntityManager.LocalizeDTTypeGroups(
                    LocalizationEntityManager.LocalizeDTTypes(dt, language, "DTType_Id", "DTTypeName"), "DTTypeGroup_id",
                    "DttypeGroup", "DTTypeGroupName"), "TempDTTypeGroup_Id", "TempDttypeGroup", "DTTypeGroupName");
        }

        public static int InsertTemporaryDTTypeGroup(int client_id, int dttype_id, int tempDttypeGroup_id)
        {
            // Unlike the delete, all three parameters are always sent, including zero ids.
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@Dttype_id", dttype_id),
                new SqlParameter("@TempDttypeGroup_id", tempDttypeGroup_id),
                new SqlParameter("@Client_id", client_id)
            };
            return (int)ExecuteNonQuery("dbo.spAx_Std_TempDTTypeGroupInsert", paramCollection, CommandType.StoredProcedure);
        }

        public static int UpdateTemporaryDTTypeGroup(int CLIENT_ID, int dttype_id, int tempDttypeGroup_id)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@Dttype_id", dttype_id),
                new SqlParameter("@TempDttypeGroup_id", tempDttypeGroup_id),
                new SqlParameter("@Client_id", CLIENT_ID)
            };

            return (int)ExecuteNonQuery("dbo.spAx_Std_TempDTTypeGroupUpdate", paramCollection, CommandType.StoredProcedure);
        }

        public static int UpdateTemporaryDTType(int CLIENT_ID, int dttype_id, int tempDttypeGroup_id, int dttype_id_old, int tempDttypeGroup_id_old)
        {
            // The previous type and group ids are sent next to the new ones, with the client, in a
            // single call.
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@Dttype_id", dttype_id),
                new SqlParameter("@Dttype_id_old", dttype_id_old),
                new SqlParameter("@TempDttypeGroup_id_old", tempDttypeGroup_id_old),
                new SqlParameter("@TempDttypeGroup_id", tempDttypeGroup_id),
                new SqlParameter("@Client_id", CLIENT_ID)
            };

            return (int)ExecuteNonQuery("dbo.spAx_Std_TempDTTypeUpdate", paramCollection, CommandType.StoredProcedure);
        }

        public static int CopyTempDttypeGroupFromFavorite(int customReport_id, int client_id)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@CustomReport_Id", customReport_id),
                new SqlParameter("@Client_id", client_id)
            };
            // Unlike the copy to favorite, this reads a scalar. The procedure must return an int:
            // a null result or a value of another type makes the unboxing cast throw.
            return (int)ExecuteScalar("dbo.spAx_Std_TempDTTypeGroupCopyFromFavorite", paramCollection, CommandType.StoredProcedure);
        }

        public static int CopyTempDttypeGroupToFavorite(int customReport_id, int client_id)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@CustomReport_Id", customReport_id), new SqlParameter("@Client_id", client_id)
            };

            return (int)ExecuteNonQuery("dbo.spAx_Std_TempDTTypeGroupCopyToFavorite", paramCollection, CommandType.StoredProcedure);
        }

        public static void PrepareTempDTTypes_Cust_Fenrevan_PECalculation(int report_id, int client_id, string language)
        {
            // GetReportValue returns "" when the value is missing, and int.Parse then throws a
            // FormatException. A report without this setting therefore stops here, before any
            // insert runs.
            int peDttypeGroup = int.Parse(GetReportValue(report_id, "PEDttypeGroup"));
            // The empty operator station and the zero ids keep those filters out of the call, so
            // only the group read from the report narrows the type list.
            var dttypes = GetDttypesWithoutCategories(language, "", 0, 0, 0, peDttypeGroup).Select().ToList();
            var dttypeGroups = GetDTTypeGroups();
            // The row filter is set on the table's DefaultView, and the first row in that view's
            // order supplies the group id. If no row matches, indexing [0] throws and nothing is
            // inserted.
            dttypeGroups.DefaultView.RowFilter = "LossType = 3";
            var someGroupWithPerformanceLosstype = int.Parse(dttypeGroups.DefaultView[0]["DTTypeGroup_Id"].ToString());
            // Each type is inserted with its own call, one per row of the filtered type list, and
            // all of them go to the same group for the given client.
            dttypes.ForEach(
                type =>
                    InsertTemporaryDTTypeGroup(client_id, type.CastAs("DTType_Id", 0),
                        someGroupWithPerformanceLosstype));
        }

        public static string GetParameterListFromSQLCondition(string ORCondition)
        {
            List<string> orParameters = new List<string>();
            // A null or empty condition returns "" before any split, so callers never get an
            // exception for missing input.
            if (String.IsNullOrEmpty(ORCondition))
            {
                return "";
            }
            // The split is on " OR ", as the selection builders join values, so a value such as
            // 'MOTOR' stays whole. Each part must contain '=', otherwise indexing [1] throws. For
            // example, "Site.Id=1 OR Site.Id=2" gives "1,2".
            string[] orParts = ORCondition.Split(new string[] {" OR "}, StringSplitOptions.None);
            foreach (var orPart in orParts)
            {
                // Only spaces are trimmed. Split('=')[1] keeps the text between the first and the
                // second '=', so any quotes stay: "Orders.ProductNo='A1'" gives "'A1'".
                string trimmed = orPart.Trim(' ');
                orParameters.Add(trimmed.Split('=')[1]);
            }
            return string.Join(",", orParameters);
        }

        public static string GetSourceFromSelection(string source, string SelString, bool isCommaSeparated = false)
        {
            string foundValue = "";
            // SelString must not be null, because Length is read before any check.
            if (SelString.Length > 0)
            {
                string[] splitedBySelString = GetSplittedByFieldsSelection(SelString);
                foreach (string s in splitedBySelString)
                {
                    // The field name is the text before the first '=' with its first two
                    // characters removed, which are the "( " added by ConcatinateSqlSelection. For
                    // example, "( Site.Id=1 OR Site.Id=2 )" gives "Site.Id".
                    string sourceType = s.Trim().Split('=')[0].Substring(2).Trim();
                    string ids = s.Trim();
                    // The first and last characters, which are the parentheses, are cut off with
                    // trims in between. The same segment becomes "Site.Id=1 OR Site.Id=2", or
                    // "1,2" when isCommaSeparated is set.
                    ids = ids.Substring(1).Trim();
                    ids = ids.Substring(0, ids.Length - 1).Trim();
                    // The conversion runs before the match test, so every segment up to the match
                    // is converted, and each of those parts must contain '='.
                    if (isCommaSeparated)
                    {
                        ids = GetParameterListFromSQLCondition(ids);
                    }
                    // Contains is a substring test, so the first segment whose field name includes
                    // source wins, even if it is only a partial name. When nothing matches, "" is
                    // returned.
                    if (sourceType.Contains(source))
                    {
                        return ids;
                    }
                }
            }
            return foundValue;
        }

        public static Dictionary<string, string> GetAllReportSelections(ReportInfo RepInfo)
        {
            Dictionary<string, string> selections = new Dictionary<string, string>();
            // A null or empty selection string gives an empty dictionary, so callers can enumerate
            // the result without a null check.
            if (String.IsNullOrEmpty(RepInfo.SelString))
            {
                return selections;
            }
            string[] splitedBySelString = RepInfo.GetSplittedByFieldsSelection();
            foreach (string oneCondition in splitedBySelString)
            {
                // The field name and the value list are cut out in the same way as in
                // GetSourceFromSelection: the leading "( " and the outer parentheses are dropped.
                var nodeType = oneCondition.Trim(' ').Split('=')[0];
                nodeType = nodeType.Substring(2).Trim(' ');
                var ids = oneCondition.Trim(' ');
                ids = ids.Substring(1).Trim(' ');
                ids = ids.Substring(0, ids.Length - 1).Trim(' ');
                bool isAddable = false;
                // A field is kept only when the report's SourceNodes flag for it is set. Detailed
                // and Unit are always kept, and unknown field names are dropped.
                switch (nodeType)
                {
                    case "Site.Id":
                        isAddable = RepInfo.SourceNodes.HasSites;
                        break;
                    case "Department.Department_Id":
                        isAddable = RepInfo.SourceNodes.HasDepartments;
                        break;
                    case "OperatorStation.OperatorStation_Id":
                        isAddable = RepInfo.SourceNodes.HasOperatorStations;
                        break;
                    case "ProdPlace.ProdPlace_Id":
                        isAddable = RepInfo.SourceNodes.HasProdPlace;
                        break;
                    case "Orders.Order_ID":
                        isAddable = RepInfo.SourceNodes.HasOrders;
                        break;
                    case "Orders.ProductNo":
                        isAddable = RepInfo.SourceNodes.HasArticles;
                        break;
                    case "Team.Team_Id":
                        isAddable = RepInfo.SourceNodes.HasTeams;
                        break;
                    case "LogbookNote.Id":
                        isAddable = RepInfo.SourceNodes.HasSignature;
                        break;
                    case "DTTypeGroup.DTTypeGroup_Id":
                        isAddable = RepInfo.SourceNodes.HasDowntimeTypeGroups;
                        break;
                    case "DowntimeType.DTType_Id":
                        // Downtime type ids are kept when the report has either type categories or
                        // types as a source.
                        isAddable = RepInfo.SourceNodes.HasDowntimeTypeCategories || RepInfo.SourceNodes.HasDowntimeTypes;
                        break;
                    case "OM_Task.Task_Id":
                        isAddable = RepInfo.SourceNodes.HasTasks;
                        break;
                    case "Detailed":
                        isAddable = true;
                        break;
                    case "Unit":
                        isAddable = true;
                        break;
                    default:
                        break;
                }
                if (isAddable)
                {
                    // Dictionary.Add throws an ArgumentException if the same field name appears in
                    // two segments. Each stored value is a comma list such as "1,2".
                    selections.Add(nodeType, GetParameterListFromSQLCondition(ids));        
                }
                }
           return selections;
        }

        public static List<SelectedSourceItem> GetSelectedSourceItemsFromDataTable(DataTable dt)
        {
            // A null or empty table gives an empty list. Otherwise rows come from
            // DefaultView.ToTable(), so the view's current filter and sort decide which rows are
            // mapped and in what order.
            return dt == null || dt.Rows.Count == 0
                ? new List<SelectedSourceItem>()
                : (from DataRow row in dt.DefaultView.ToTable().Select()
                    select new SelectedSourceItem
                    {
                        Id = row.CastAs("ID", 0),
                        Name = row.CastAs("Desc", (string) null)
                    })
                    .ToList();
        }

        public static string[] GetSplittedByFieldsSelection(string selection)
        {
            // StringSplitOptions.None keeps empty entries, so parsers may see blank segments. They
            // are rejected by their own checks, such as the length test in GetIdsListFromSQL.
            return selection.Split(new[] {SEL_STRING_AND}, StringSplitOptions.None);
        }

        public static List<int> GetIdsListFromSQL(string selection, string entityName)
        {
            if (selection == null || selection.Length == 0)
                return new List<int>();
            // The first segment that contains entityName anywhere in its text is taken, which is a
            // substring match rather than an exact field match.
            string entity =
                GetSplittedByFieldsSelection(selection).FirstOrDefault(
                    s => s.Contains(entityName));
            // A missing segment or one shorter than three characters after trimming gives an empty
            // list, with no parse attempted.
            if (entity == null || entity.Trim().Length < 3)
                return new List<int>();
            // Spaces and parentheses are stripped from both ends of the segment, leaving
            // "Site.Id=1 OR Site.Id=2".
            entity = entity.Trim(" ()".ToCharArray());
            // The split is on "OR" without spaces and is case-sensitive, so field names must not
            // contain "OR". Each value after '=' goes through Convert.ToInt32, and text that is
            // not numeric throws a FormatException. The example gives [1, 2].
            return
                entity.Split(new[] {"OR"}, StringSplitOptions.None)
                    .Select(s => Convert.ToInt32(s.Trim().Split('=')[1]))
                    .ToList();
        }

        public static List<string> GetProductNumsListFromSQL(string selection, string entityName)
        {
            // A null selection, or one without the entity name, gives an empty list. Only the
            // entity's own segment is read, without its parentheses.
            if (selection == null || !selection.Contains(entityName))
                return new List<string>();
                // Values keep their quotes, so "( Orders.ProductNo='A' OR Orders.ProductNo='B' )"
                // gives "'A'" and "'B'". The check above ensures that First finds a segment in the
                // usual case.
                return
                GetSplittedByFieldsSelection(selection).First(s => s.Contains(entityName)).Trim(" ()".ToCharArray())
                    .Split(new[] {" OR "}, StringSplitOptions.None)
                    .Select(s => s.Trim().Split('=')[1])
                    .ToList();
        }

        public static string GetSqlSelectionForObjectNode(List<SelectedSourceItem> nodeCollection, string nodeName)
        {
            string selection = string.Empty;
            if (nodeCollection != null)
            {
                foreach (SelectedSourceItem item in nodeCollection)
                {
                    // A null or empty collection gives "". Ids 1 and 2 with node name "Site.Id"
                    // give "Site.Id=1 OR Site.Id=2", the form the parsers above expect.
                    selection += (!String.IsNullOrEmpty(selection) ? " OR " : "") + nodeName + "=" + item.Id;
                }
            }
            return selection;
        }

        public static string GetSqlSelectionForSimpleNode(List<string> nodeCollection, string nodeName, bool isString)
        {
            string selection = string.Empty;
            if (nodeCollection != null)
            {
                foreach (var item in nodeCollection)
                {
                    // With isString set, each value is quoted and its single quotes are doubled,
                    // so O'Neil becomes 'O''Neil', and a null item becomes ''. Without it, the
                    // item is inserted as is, so a null item leaves "name=" with nothing after it.
                    selection += (!String.IsNullOrEmpty(selection) ? " OR " : "") + nodeName + "=" +
                                 (isString ? "'" + (item ?? string.Empty).Replace("'", "''") + "'" : item);
                }
            }

            return selection;
        }

        public static string GetSqlSelectionForCustomBooleanNode(string booleanStrValue, string nodeName)
        {
            // Convert.ToBoolean accepts "true" or "false" in any case and throws a FormatException
            // on other text. The value is written back as True or False, so "true" gives
            // "Detailed=True".
            return (!String.IsNullOrEmpty(booleanStrValue))
                ? nodeName + "=" + System.Convert.ToBoolean(booleanStrValue)
                : string.Empty;
        }

        public static string GetSqlSelectionForCustomStringNode(string nodeValue, string nodename)
        {
            // The value is inserted without quotes or escaping, exactly as passed.
            return (!String.IsNullOrEmpty(nodeValue)) ? nodename + "=" + nodeValue : string.Empty;
        }

        public static string ConcatinateSqlSelection(string selection, string nodeSelection)
        {
            // An empty node selection leaves the selection unchanged. Otherwise "" plus
            // "Site.Id=1" gives "( Site.Id=1 )", and adding "Unit=5" gives "( Site.Id=1 ) AND (
            // Unit=5 )". The "( " prefix is what the parsers cut with Substring(2).
            if (!String.IsNullOrEmpty(nodeSelection))
            {
                nodeSelection = "( " + nodeSelection + " )";
                selection += (!String.IsNullOrEmpty(selection) ? " AND " : "") + nodeSelection;
            }

            return selection;
        }

        public static string GetStrSelectionForObjectNode(List<SelectedSourceItem> nodeCollection, string nodeName)
        {
            string selection = string.Empty;
            if (nodeCollection != null)
            {
                int index = 0;
                foreach (SelectedSourceItem item in nodeCollection)
                {
                    // At most three names are shown. A fourth item appends ",..." and stops the
                    // loop, so A, B, C, D under "Sites" give "Sites:A, B, C,...;".
                    if (index < 3)
                    {
                        selection += (!String.IsNullOrEmpty(selection) ? ", " : "") + item.Name;
                    }
                    else
                    {
                        selection += ",...";
                        break;
                    }
                    index++;
                }
                // The "name:" prefix and the ";" suffix are added only when at least one item was
                // read, so an empty or null list gives "".
                if (index > 0)
                {
                    selection = nodeName + ":" + selection + ";";
                }
            }
            return selection;
        }

        public static string GetStrSelectionForSimpleNode(List<string> nodeCollection, string nodeName)
        {
            string selection = string.Empty;
            if (nodeCollection != null)
            {
                int index = 0;
                foreach (var item in nodeCollection)
                {
                    // The same three-item limit and ",..." marker apply as for object nodes, with
                    // the strings used directly as display text.
                    if (index < 3)
                    {
                        selection += (!String.IsNullOrEmpty(selection) ? ", " : "") + item;
                    }
                    else
                    {
                        selection += ",...";
                        break;
                    }
                    index++;
                }
                if (index > 0)
                {
                    selection = nodeName + ":" + selection + ";";
                }
            }
            return selection;
        }

        public static DateTime GetWeekStart(DateTime dateInWeek)
        {
            var settings = PDTBL3.SettingsManager.GetSettingsManager();
            int startDayOfWeek;
            // Setting values are mapped to 1 for Monday through 7 for Sunday. Any other value,
            // including cMonday or an unknown one, falls to 1.
            switch (settings[PDT.BL.Common.Classes.SettingSubject.START_DAY_OF_WEEK].StringValue)
            {
                case "cTuesday":
                    startDayOfWeek = 2;
                    break;
                case "cWednesday":
                    startDayOfWeek = 3;
                    break;
                case "cThursday":
                    startDayOfWeek = 4;
                    break;
                case "cFriday":
                    startDayOfWeek = 5;
                    break;
                case "cSaturday":
                    startDayOfWeek = 6;
                    break;
                case "cSunday":
                    startDayOfWeek = 7;
                    break;
                default:
                    startDayOfWeek = 1;
                    break;
            }
            var startTime = settings[PDT.BL.Common.Classes.SettingSubject.EARLIEST_START_TIME_OF_WEEK].TimeValue;
            // DayOfWeek runs from Sunday = 0 to Saturday = 6, and adding 7 lets Sunday as day 7
            // line up. C# % keeps the sign, so the offset is between -6 and 0. A Wednesday with a
            // Monday start gives -(7+3-1)%7 = -2, which is the Monday before. A Sunday with a
            // Sunday start gives 0, the same day.
            var startOfWeek = dateInWeek.Date.AddDays((-(7 + (int) dateInWeek.Date.DayOfWeek - startDayOfWeek))%7);

            // Only the hour and the minute of the earliest start time are added, and its seconds
            // are ignored.
            startOfWeek = startOfWeek.AddHours(startTime.Hour);
            startOfWeek = startOfWeek.AddMinutes(startTime.Minute);
            // If the date falls on the start day but before the start time, the start of the
            // previous week is used. For example, Monday 05:00 with a 06:00 start gives the Monday
            // one week earlier, at 06:00.
            if (startOfWeek > dateInWeek)
            {
                startOfWeek = startOfWeek.AddDays(-7);
            }
            return startOfWeek;
        }

        public static DataTable GetDttypesWithoutCategories(string language, string LoggedinOS = "", int OperatorStationId = 0,
            int prodPlaceId = 0, int departmentId = 0, int DTTypeGroup_id = 0)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>();
            // Each filter is sent only when set, meaning a non-empty string or an id above zero.
            // With no filters, the procedure receives no parameters.
            if (!String.IsNullOrEmpty(LoggedinOS))
                paramCollection.Add(new SqlParameter("LoggedinOS", LoggedinOS));
            if (OperatorStationId > 0)
                paramCollection.Add(new SqlParameter("OperatorStation_Id", OperatorStationId));
            if (departmentId > 0)
                paramCollection.Add(new SqlParameter("DepartmentId", departmentId));
            if (prodPlaceId > 0)
                paramCollection.Add(new SqlParameter("ProdPlaceId", prodPlaceId));
            if (DTTypeGroup_id > 0)
                paramCollection.Add(new SqlParameter("DTTypeGroup_id", DTTypeGroup_id));
            return
                LocalizationEntityManager.LocalizeDTTypeGroups(
                    LocalizationEntityManager.LocalizeDTTypes(
                        GetDataTable("dbo.spAx_Std_DttypesGetAllWithoutCategories", paramCollection,
                            CommandType.StoredProcedure), language, "DTType_Id", "DTTypeName"), language,
                    "DTTypeGroup_Id", "DTTypeGroupName");
        }

        public static DataTable GetSelectedOrdersById(string language, string strOrderIds)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>();
            // The ids are passed as one string parameter, and the result goes through the same
            // type and group localization as GetDttypesWithoutCategories.
            paramCollection.Add(new SqlParameter("strOrderIds", strOrderIds));
            return
                LocalizationEntityManager.LocalizeDTTypeGroups(
                    LocalizationEntityManager.LocalizeDTTypes(
                        GetDataTable("dbo.spAx_Std_GetOrderNumberById", paramCollection, CommandType.StoredProcedure),
                        language, "DTType_Id", "DTTypeName"), language, "DTTypeGroup_Id", "DTTypeGroupName");
        }

        public static DataTable GetPrinters()
        {
            // The cast picks the GetDataTable overload that takes key-value pairs. A bare null
            // could match more than one overload.
            return GetDataTable("dbo.spAx_Std_GetPrinters", (List<KeyValuePair<string, object>>) null, CommandType.StoredProcedure);
        }

        public static DataTable GetOrdersForReportCustom(string DepartmentId = "",
            string OperatorStationId = "", string ProdPlaceId = "",
            DateTime? begindate = null, DateTime? endDate = null, string Order_Id = "")
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>();

            // Each string filter is added only when non-empty, and each date only when it has a
            // value. Station and place ids are passed as strings.
            if (!String.IsNullOrEmpty(Order_Id))
                paramCollection.Add(new SqlParameter("@OrderIdSel", Order_Id));

            if (!String.IsNullOrEmpty(DepartmentId))
                paramCollection.Add(new SqlParameter("DepartmentId", DepartmentId));

            if (!String.IsNullOrEmpty(OperatorStationId))
                paramCollection.Add(new SqlParameter("OsId", OperatorStationId));

            if (!String.IsNullOrEmpty(ProdPlaceId))
                paramCollection.Add(new SqlParameter("PPId", ProdPlaceId));

            if (begindate != null)
                paramCollection.Add(new SqlParameter("BeginDate", begindate));

            if (endDate != null)
                paramCollection.Add(new SqlParameter("EndDate", endDate));

            return GetDataTable("[dbo].[spAx_Cust_GetOrdersForReport]",
                paramCollection, CommandType.StoredProcedure);
        }

        public static void SetOrdersVerifiedByLotNumber(int Order_id, string LotNumber, bool verified, string remark,
            string verifiedBy)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>();
            paramCollection.Add(new SqlParameter("Order_id", Order_id));
            paramCollection.Add(new SqlParameter("LotNumber", LotNumber));
            // Verified is typed explicitly as Bit, so the bool is sent as a SQL bit.
            SqlParameter param = new SqlParameter("Verified", SqlDbType.Bit);
            param.Value = verified;
            paramCollection.Add(param);
            param = new SqlParameter("VerifiedBy", verifiedBy);
            // The verifier is sent only when verified is true, and as SQL NULL otherwise. If
            // verified is true but verifiedBy is null, the value stays a CLR null, which SqlClient
            // treats as not supplied rather than as NULL.
            if (verified)
            {
                param.Value = verifiedBy;
            }
            else
            {
                param.Value = DBNull.Value;
            }
            paramCollection.Add(param);
            // An empty or null remark is sent as SQL NULL, never as an empty string.
            if (String.IsNullOrEmpty(remark))
            {
                paramCollection.Add(new SqlParameter("Remark", DBNull.Value));
            }
            else
            {
                paramCollection.Add(new SqlParameter("Remark", remark));
            }
            ExecuteNonQuery("[dbo].[spAx_Cust_SetOrdersVerifiedByLotNumber]", paramCollection,
                CommandType.StoredProcedure);
        }

        public static DataTable GetReportSourcesSettingsByReportId(int Report_Id)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@Report_Id", Report_Id)
            };
            return GetDataTable("dbo.spAx_Std_GetReportSourcesSettingsByReportId", paramCollection,
                CommandType.StoredProcedure);
        }

        public static DataTable GetReportTimeSelectionSettings(int report_id)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@Report_Id", report_id)
            };
            return GetDataTable("dbo.spAx_Std_GetReportTimeSelectionSettingsByReportId", paramCollection,
                CommandType.StoredProcedure);
        }

        public static string GetReportValue(int ReportId, string Key, string Section = "rsApp")
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@RepId", ReportId),
                new SqlParameter("@Section", Section),
                new SqlParameter("@ParamName", Key)
            };
            // A DBNull or null result gives "", so a missing setting looks like an empty one to
            // callers.
            object value = ExecuteScalar("[dbo].[spGetReportValue]", paramCollection, CommandType.StoredProcedure);
            if ((!Information.IsDBNull(value)) && (value != null))
            {
                return value.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns alternative orientation type: -1 - error, 0 - False, 1 - True.
        /// </summary>
        public static int GetAlternativeOrientationType(int ReportId)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter> {new SqlParameter("@RepId", ReportId)};
            // The scalar function is run through a text query. DBNull gives -1, and any other
            // value becomes 0 or 1 through Convert.ToBoolean. A null result passes the DBNull
            // test, and Convert.ToBoolean(null) returns false, so it gives 0.
            object boolValue = ExecuteScalar(
                "SELECT [dbo].[fnAx_Std_GetAlternativeOrientationType](@RepId)", paramCollection, CommandType.Text);
            return (!Information.IsDBNull(boolValue)) ? Convert.ToInt32(Convert.ToBoolean(boolValue)) : -1;
        }

        public static string GetRptName(int ReportId)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@RepId", ReportId)
            };
            // The name is returned as text, and a null or DBNull result gives "".
            object value = ExecuteScalar("[dbo].[spGetRptName]", paramCollection, CommandType.StoredProcedure);
            if ((!Information.IsDBNull(value)) && (value != null))
            {
                return value.ToString();
            }
            return string.Empty;
        }

        public static string GetAlternateRptName(int ReportId)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@RepId", ReportId)
            };
            // The alternate name follows the same null and DBNull rule as GetRptName.
            object value = ExecuteScalar("[dbo].[spGetAlternateRptName]", paramCollection, CommandType.StoredProcedure);
            if ((!Information.IsDBNull(value)) && (value != null))
            {
                return value.ToString();
            }
            return string.Empty;
        }

        public static bool CreatePdtOeePPReportData(int clientId, string fromDate, string toDate, string ppSel,
            string dpSel)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@clientId", clientId),
                new SqlParameter("@fromDate", fromDate),
                new SqlParameter("@toDate", toDate),
                new SqlParameter("@ppSel", ppSel),
                new SqlParameter("@dpSel", dpSel)
            };
            // The dates go to the procedure as strings. The client id is also passed to
            // ExecuteNonQuery itself, and the method returns true whenever that call returns
            // without throwing.
            ExecuteNonQuery("[dbo].[spAX_Cust_GetOEEPPForReport]", paramCollection, CommandType.StoredProcedure, clientId);
            return true;
        }

        public static bool CreatePdtStatDTCategoriesReportData(int clientId, string fromDate, string toDate, string ppSel,
            string dpSel, int dttype)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@clientId", clientId),
                new SqlParameter("@fromDate", fromDate),
                new SqlParameter("@toDate", toDate),
                new SqlParameter("@ppSel", ppSel),
                new SqlParameter("@dpSel", dpSel),
                new SqlParameter("@dttype", dttype)
            };
            // The type id is the only extra parameter compared with the method above. It returns
            // true whenever the call finishes without throwing.
            ExecuteNonQuery("[dbo].[spAX_Cust_GetDTCategoriesForReport]", paramCollection, CommandType.StoredProcedure,
                clientId);
            return true;
        }

        public static bool CreatePdtStatParetoOnCategoriesBritevikReportData(int clientId, string fromDate, string toDate,
            string osSel)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@clientId", clientId),
                new SqlParameter("@fromDate", fromDate),
                new SqlParameter("@toDate", toDate),
                new SqlParameter("@osSel", osSel)
            };
            // Only the station selection narrows the data. It returns true whenever the call
            // finishes without throwing.
            ExecuteNonQuery("[dbo].[spAX_Cust_GetPdtStatParetoOnCategoriesBritevikForReport]", paramCollection,
                CommandType.StoredProcedure, clientId);
            return true;
        }

        public static bool CreatePdtTakParetoOnCategoriesBritevikReportData(int clientId, string fromDate, string toDate,
            string osSel)
        {
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@clientId", clientId),
                new SqlParameter("@fromDate", fromDate),
                new SqlParameter("@toDate", toDate),
                new SqlParameter("@osSel", osSel)
            };
            // The parameters are the same as in the method above, with only the procedure
            // different.
            ExecuteNonQuery("[dbo].[spAX_Cust_GetPdtTakParetoOnCategoriesBritevikForReport]", paramCollection,
                CommandType.StoredProcedure, clientId);
            return true;
        }

        public static bool CreateGalmevoPeriodicReport(
            int clientId, DateTime fromDate, DateTime toDate, string period, string oSSel, int? firstDayOfWeek = null)
        {
            // A missing first day of week is sent as Convert.DBNull, so the procedure receives SQL
            // NULL. The dates go as DateTime values, not strings.
            List<SqlParameter> paramCollection = new List<SqlParameter>
            {
                new SqlParameter("@clientId", clientId),
                new SqlParameter("@fromTime", fromDate),
                new SqlParameter("@toTime", toDate),
                new SqlParameter("@OS_Sel", oSSel),
                new SqlParameter("@PeriodType", period),
                new SqlParameter("@FirstDayOfWeek", firstDayOfWeek ?? Convert.DBNull)
            };
            ExecuteNonQuery("[dbo].[spAx_Cust_Galmevo_GetPeriodicOeeReport]", paramCollection,
                CommandType.StoredProcedure, clientId);
            return true;
        }
    }
}
