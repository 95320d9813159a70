/*
 * Runs report-building stored procedures for a client and localizes the text left in their report
 * tables. Each report method turns its arguments or the report's selections into SQL parameters,
 * calls ExecuteNonQuery with the client id and returns true once that call returns. For
 * localization, LocalizeReportData reads which table columns need translating, collects translated
 * text per entity id and then writes it back with SetLocalizationDataInreport. GetXml turns any
 * sequence into an XML value for SQL, and the last methods pass directory group data to and from
 * the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using PDT.BL.Common.Classes;
using PDT.BL.Common.Extensions;
using PDT.BL.Common.DB;
using PDT.Data;
using PDT.Data.Managers;
using pdtTek;
using System.Threading;

namespace RSBL
{
    public partial class RSBL
    {
        public static readonly AxLog Log = AxLog.Logger("RSLog", true);
        private static readonly object requestLock = new object();

        /// <summary>
        /// Describes one translatable column of a report table: the table, its id and name columns,
        /// and the entity type used to look up translations. NewValues holds the id-to-text pairs
        /// that LocalizeReportData fills and SetLocalizationDataInreport writes back.
        /// </summary>
        public class ReportEntityLocalization
        {
            private String m_TableName;
            private LocalizationEntityType.TypesEnum m_LocaleType;
            private String m_IdField;
            private String m_NameField;
            private IDictionary<Int32, String> m_NewValues;

            public String TableName { get => m_TableName; set => m_TableName = value; }
            public LocalizationEntityType.TypesEnum LocaleType { get => m_LocaleType; set => m_LocaleType = value; }
            public String IdField { get => m_IdField; set => m_IdField = value; }
            public String NameField { get => m_NameField; set => m_NameField = value; }
            public IDictionary<Int32, String> NewValues { get => m_NewValues; set => m_NewValues = value; }

            /// <summary>
            /// NewValues always starts as an empty dictionary, so callers can add to it without a
            /// null check.
            /// </summary>
            public ReportEntityLocalization(String tbl, LocalizationEntityType.TypesEnum type, String idFld, String nameFld)
            {
                TableName = tbl;
                NewValues = new Dictionary<int, string>();
                IdField = idFld;
                NameField = nameFld;
                LocaleType = type;
            }
        }

        /// <summary>
        /// Passes every argument straight through, including the detail flag and the cycle-time
        /// unit, and leaves the result in the database for the report to read.
        /// </summary>
        public static bool CreatePelroTraCycleTimeAnalysis(Int32 clientId, DateTime fromDate, DateTime toDate, String oSsel, String articleSel, bool showDetailed, int unit)
        {
            var myParams = new List<SqlParameter> {
                new SqlParameter("@clientId", clientId),
                new SqlParameter("@StartDate", fromDate),
                new SqlParameter("@EndDate", toDate),
                new SqlParameter("@OS_Sel", oSsel),
                new SqlParameter("@Article", articleSel),
                new SqlParameter("@CycleTimeUnits", unit),
                new SqlParameter("@ShowDetailed", showDetailed)
            };

            ExecuteNonQuery("[dbo].[spAx_Cust_PelroTra_GetCycletimeAnalysisReport]", myParams, CommandType.StoredProcedure, clientId);
            return true;
        }

        public static bool CreateCustVelmetixProductionProtocol(Int32 clientId, DateTime fromDate, DateTime toDate, Int32 prodPlaceId, Int32 teamId)
        {
            var myParams = new List<SqlParameter> {
                new SqlParameter("@clientId", clientId),
                new SqlParameter("@starttime", fromDate),
                new SqlParameter("@endTime", toDate),
                new SqlParameter("@ProdPlace_Id", prodPlaceId),
                new SqlParameter("@TeamId", teamId)
            };

            ExecuteNonQuery("[dbo].[spAX_Cust_Velmetix_GetProductionProtocol]", myParams, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Writes the sequence as a list element holding one item element per entry. Objects with
        /// public properties get one child per property, named after it. Values without properties
        /// get a single value child. For example, the integers 3 and 5 become list/item/value
        /// elements holding "3" and "5".
        /// </summary>
        public static SqlXml GetXml(System.Collections.IEnumerable list)
        {
            var stream = new MemoryStream();
            using (var xw = XmlWriter.Create(stream))
            {
                xw.WriteStartElement("list");

                foreach (var item in list)
                {
                    var type = item.GetType();
                    var properties = type.GetProperties();

                    if (properties.Length > 0)
                    {
                        xw.WriteStartElement("item");
                        foreach (var p in properties)
                        {
                            xw.WriteStartElement(p.Name);
                            // A null property value is written as an empty element rather than
                            // being left out, so every item has the same set of children.
                            var val = p.GetValue(item, null);
                            xw.WriteString(val == null ? string.Empty : val.ToString());
                            xw.WriteEndElement();
                        }
                        xw.WriteEndElement();
                    }
                    else
                    {
                        xw.WriteStartElement("item");
                        xw.WriteElementString("value", item.ToString());
                        xw.WriteEndElement();
                    }
                }

                // The writer is disposed when the using block ends, which flushes everything into
                // the stream before it is rewound.
                xw.WriteEndElement();
            }

            // Rewinds the stream so SqlXml reads the document from its start rather than from the
            // end the writer left it at.
            stream.Position = 0;
            return new SqlXml(stream);
        }

        public static bool CreateBratafenGiveawayReport(ReportInfo repInfo)
        {
            // Selections are keyed as "Entity.Field". A key that is missing becomes an empty
            // string, not null, so the procedure always gets a value.
            var selections = GetAllReportSelections(repInfo);
            string val;
            var depStr = selections.TryGetValue("Department.Department_Id", out val) ? val : "";
            var operatorStationStr = selections.TryGetValue("OperatorStation.OperatorStation_Id", out val) ? val : "";

            var myParams = new List<SqlParameter>();

            myParams.Add(new SqlParameter("@clientId", repInfo.ClientId));
            myParams.Add(new SqlParameter("@fromDate", repInfo.DateTimeSelection.FromDate));
            myParams.Add(new SqlParameter("@toDate", repInfo.DateTimeSelection.ToDate));
            myParams.Add(new SqlParameter("@departmentStr", depStr));
            myParams.Add(new SqlParameter("@operatorStationStr", operatorStationStr));
            myParams.Add(new SqlParameter("@useCustomSortOrder", repInfo.UseCustomOrder));

            ExecuteNonQuery("[dbo].[spAX_Cust_Atria_GetGiveaways]", myParams, CommandType.StoredProcedure, repInfo.ClientId);

            return true;
        }

        public static bool CreateBratafenChangeOverReport(ReportInfo repInfo)
        {
            var selections = RSBL.GetAllReportSelections(repInfo);
            string val;
            var depStr = selections.TryGetValue("Department.Department_Id", out val) ? val : "";
            var ppStr = selections.TryGetValue("ProdPlace.ProdPlace_Id", out val) ? val : "";
            var dtTypeStr = selections.TryGetValue("DowntimeType.DTType_Id", out val) ? val : "";

            bool showGains = false, showLosses = false;

            // If a flag is missing from the text or cannot be parsed, TryParse leaves it false, so
            // that loss or gain section is turned off.
            Boolean.TryParse(repInfo.CustomParams[ReportCustParams.ShowLosses], out showLosses);
            Boolean.TryParse(repInfo.CustomParams[ReportCustParams.ShowGains], out showGains);

            var myParams = new List<SqlParameter> {
                new SqlParameter("@Client_Id", repInfo.ClientId),
                new SqlParameter("@FromDate", repInfo.DateTimeSelection.FromDate),
                new SqlParameter("@ToDate", repInfo.DateTimeSelection.ToDate),
                new SqlParameter("@DepartmentSel", depStr),
                new SqlParameter("@ProdPlaceSel", ppStr),
                new SqlParameter("@DttypeSel", dtTypeStr),
                new SqlParameter("@showLosses", showLosses),
                new SqlParameter("@showGains", showGains),
            };

            ExecuteNonQuery("[dbo].[spAX_Cust_Brinetec_ChangeOvers]", myParams, CommandType.StoredProcedure, repInfo.ClientId);

            return true;
        }

        public static bool CreateBratafenQualityChecksSkippedReport(ReportInfo repInfo)
        {
            var selections = GetAllReportSelections(repInfo);
            string val;
            var siteStr = selections.TryGetValue("Site.Id", out val) ? val : "";
            var depStr = selections.TryGetValue("Department.Department_Id", out val) ? val : "";
            var operatorStationStr = selections.TryGetValue("OperatorStation.OperatorStation_Id", out val) ? val : "";

            var myParams = new List<SqlParameter>();

            myParams.Add(new SqlParameter("@clientId", repInfo.ClientId));
            myParams.Add(new SqlParameter("@fromDate", repInfo.DateTimeSelection.FromDate));
            myParams.Add(new SqlParameter("@toDate", repInfo.DateTimeSelection.ToDate));
            myParams.Add(new SqlParameter("@siteStr", siteStr));
            myParams.Add(new SqlParameter("@departmentStr", depStr));
            myParams.Add(new SqlParameter("@operatorStationStr", operatorStationStr));
            myParams.Add(new SqlParameter("@useCustomSortOrder", repInfo.UseCustomOrder));

            ExecuteNonQuery("[dbo].[spAX_Cust_Atria_GetQualityChecksSkipped]", myParams, CommandType.StoredProcedure, repInfo.ClientId);

            return true;
        }
        /// <summary>
        /// Returns the production-place selection string, or an empty string when the report has no
        /// such selection.
        /// </summary>
        private static string getPPList(ReportInfo repInfo)
        {
            var selections = GetAllReportSelections(repInfo);
            string val = String.Empty;
            if (selections.TryGetValue("ProdPlace.ProdPlace_Id", out val))
            {
                return val;
            }
            return String.Empty;
        }
        public static bool CreateAtriaMultiDataReport(ReportInfo repInfo)
        {
            String val = getPPList(repInfo);
            // An empty selection is sent as SQL NULL rather than as an empty string.
            Object ppStr = (!String.IsNullOrEmpty(val)) ? val : DBNull.Value;
            // Taken once before the loop so every procedure in the batch gets the same @Now value.
            var timeStamp = DateTime.Now;

            String[] spList = { "spAx_Cust_Atria_CountSkippedQualityControls", "spAx_Cust_Atria_PrepareBratafenHourlyEfficiency", "spAx_Cust_Atria_Get5LongestDowntimesForProdPlace", "spAx_Cust_Atria_CalculateStartAndFinishTimeOfProduction", "spAX_Cust_Atria_CalculateArticlesGiveaways", "spAX_Cust_Atria_CountReworkAndOtherScraps", "spAX_Cust_Atria_GetDTOList" };

            // The procedures run one after another in array order, each with the same client,
            // places and time window. An exception from one stops the ones after it.
            foreach (var sp in spList)
            {
                // A new parameter list is built for each call, so no SqlParameter object is shared
                // between executions.
                var myParams = new List<SqlParameter> {
                    new SqlParameter("@Client_Id", repInfo.ClientId),
                    new SqlParameter("@ProdPlaces", ppStr),
                    new SqlParameter("@StartTime", repInfo.DateTimeSelection.FromDate),
                    new SqlParameter("@EndTime", repInfo.DateTimeSelection.ToDate),
                    new SqlParameter("@Now", timeStamp),
                };
                ExecuteNonQuery(String.Format("[dbo].[{0}]", sp), myParams, CommandType.StoredProcedure, repInfo.ClientId);
            }

            return true;
        }

        public static bool CreateBratafenLoggDataReportJaldator(Int32 clientId, DateTime startDate, DateTime endDate, String osSelection = "", String orderSelection = "", String teamSelection = "")
        {
            var myParams = new List<SqlParameter> {
                new SqlParameter("@BegDate", startDate),
                new SqlParameter("@EndDate", endDate),
                new SqlParameter("@Client_id", clientId)
            };
            // Optional filters are added only when they are non-empty. An empty string leaves the
            // parameter out entirely instead of sending an empty value.
            if (osSelection.Length > 0)
            {
                myParams.Add(new SqlParameter("@Os_IDs", osSelection));
            }
            if (orderSelection.Length > 0)
            {
                myParams.Add(new SqlParameter("@Order_IDs", orderSelection));
            }
            if (teamSelection.Length > 0)
            {
                myParams.Add(new SqlParameter("@Team_IDs", teamSelection));
            }
            ExecuteNonQuery("[dbo].[spAx_Std_CreateLoggDataReportJaldator]", myParams, CommandType.StoredProcedure, clientId);
            return true;
        }

        public static bool CreateAtlasOrderSummaryReport(
            Int32 clientId,
            DateTime startDate,
            DateTime endDate,
            String osSelection = "",
            String productNo = "")
        {
            var myParams = new List<SqlParameter> {
                new SqlParameter("@starttime", startDate),
                new SqlParameter("@endTime", endDate),
                new SqlParameter("@Client_id", clientId),
            };

            if (osSelection.Length > 0)
            {
                myParams.Add(new SqlParameter("@OS_Selection", osSelection));
            }

            if (productNo.Length > 0)
            {
                myParams.Add(new SqlParameter("@Product_No", productNo));
            }

            ExecuteNonQuery("[dbo].[spAX_Cust_Atlas_GetOrdersInfo]", myParams, CommandType.StoredProcedure, clientId);

            return true;
        }

        /// <summary>
        /// For each entity the report declares, reads the distinct id and name pairs from its
        /// table, works out the translated text for each id and writes the whole set back in one
        /// batch per entity.
        /// </summary>
        public static void LocalizeReportData(int reportId, int clientId, string language)
        {
            List<ReportEntityLocalization> entities = GetReportLocalizationByRepId(reportId, clientId);

            LocalizationEntityManager mgr = new LocalizationEntityManager();

            foreach (ReportEntityLocalization entity in entities)
            {
                // Stays an empty table for every entity type except downtime type groups, which
                // makes the group lookup further down do nothing for them.
                DataTable dtDTTypeGroup = new DataTable();

                if (entity.LocaleType == LocalizationEntityType.TypesEnum.DowntimeTypeGroupKey)
                    dtDTTypeGroup = RSBL.GetDTTypeGroups();

                foreach (DataRow row in GetLocalizationDataFromReport(entity.TableName, entity.NameField, entity.IdField, clientId).Rows)
                {
                    // The id column is read through its string form, so a value that is not
                    // numeric throws here.
                    Int32 entityId = Convert.ToInt32(row[entity.IdField].ToString());
                    String entityData = row[entity.NameField].ToString();

                    // An id already present is skipped. The "uncoded" check runs before the id
                    // check, so this row is translated and added even when its id is below 1.
                    if (entity.NewValues.ContainsKey(entityId))
                        continue;
                    if (entityData.ToLower() == "uncoded" && entity.LocaleType == LocalizationEntityType.TypesEnum.ChangeOvertimeDTTypeKey)
                        entityData = TekReports.GetString(Thread.CurrentThread.CurrentUICulture.Name, "cUncoded");
                    else if (entityId < 1)
                        continue;

                    if (dtDTTypeGroup != null && dtDTTypeGroup.Rows.Count > 0)
                    {
                        // Finds the group row for this id. When it is marked IsDefault, the report
                        // text is replaced by the text for its LocalizationKey, in the requested
                        // language or, if none was given, the current UI culture.
                        dtDTTypeGroup.DefaultView.RowFilter = "DTTypeGroup_Id=" + entityId.ToString();
                        if (dtDTTypeGroup.DefaultView.Count > 0)
                            if (!Convert.IsDBNull(dtDTTypeGroup.DefaultView[0]["IsDefault"]) && Convert.ToBoolean(dtDTTypeGroup.DefaultView[0]["IsDefault"]))
                                entityData = TekText.GetString((String.IsNullOrEmpty(language) ? Thread.CurrentThread.CurrentUICulture.Name : language), dtDTTypeGroup.DefaultView[0]["LocalizationKey"].ToString());
                    }

                    // The entity manager gets the type, id, language and the current text, and its
                    // answer is what gets stored for writing back.
                    entity.NewValues.Add(entityId, mgr.GetEntityLocalization(entity.LocaleType, entityId, language, entityData));
                }

                SetLocalizationDataInreport(entity, clientId);
            }
        }
        public static void SetLocalizationDataInreport(ReportEntityLocalization entity, int clientId)
        {
            var myParams = new List<SqlParameter>();
            StringBuilder sb = new StringBuilder();

            int i = 0;
            foreach (KeyValuePair<Int32, String> entry in entity.NewValues)
            {
                var paramName = "@param" + i.ToString();
                myParams.Add(new SqlParameter(paramName, entry.Value));

                // Only the new text is passed as a parameter. The table, columns, id and client id
                // are written into the SQL text itself. A row whose current name is exactly '
                // Produktionstid', with its leading space, is never overwritten.
                sb.AppendLine(String.Format(
                    "UPDATE {0} SET {1} = {2} WHERE {3} = {4} AND Client_Id = {5} AND {1} <> ' Produktionstid'",
                    entity.TableName, entity.NameField, paramName, entity.IdField, entry.Key, clientId));

                i++;
            }

            // With no collected values nothing is sent to the database.
            if (sb.Length > 0)
                ExecuteNonQuery(sb.ToString(), myParams, CommandType.Text, clientId);
        }

        /// <summary>
        /// Returns each distinct name and id pair for the client, leaving out rows where either
        /// column is null. The table and column names are joined into the SQL text, and only the
        /// client id is a parameter.
        /// </summary>
        public static DataTable GetLocalizationDataFromReport(String tmpTable, String field, String id, Int32 ClientId)
        {
            var commandText =
                "SELECT DISTINCT " + field + ", " + id + " " +
                "FROM " + tmpTable + " " +
                "WHERE Client_Id = @Client_Id and NOT " + field + " IS NULL and " +
                "NOT " + id + " IS NULL"
                ;

            var myParams = new List<SqlParameter> {
                new SqlParameter("@Client_Id", ClientId)
            };

            return GetDataTable(commandText, myParams, CommandType.Text, 0);
        }

        /// <summary>
        /// Turns each row of the procedure's result into an entity with an empty NewValues. A null
        /// result gives an empty list, so LocalizeReportData then does nothing.
        /// </summary>
        public static List<ReportEntityLocalization> GetReportLocalizationByRepId(int repId, Int32 clientId)
        {
            List<ReportEntityLocalization> result = new List<ReportEntityLocalization>();
            var myParams = new List<SqlParameter> {
                new SqlParameter("@ReportId", repId)
            };

            DataTable tbl = GetDataTable("dbo.spAx_Std_ReportLocalizationGetByRepId", myParams, CommandType.StoredProcedure, clientId);

            if (tbl != null)
            {
                foreach (DataRow r in tbl.Rows)
                {
                    ReportEntityLocalization entity = new ReportEntityLocalization(
                    r.CastAs<String>("Table"), r.CastAs<LocalizationEntityType.TypesEnum>("TypeId"), r.CastAs<String>("IdField"), r.CastAs<String>("NameField"));

                    result.Add(entity);
                }
            }

            return result;
        }

        public enum Destination
        {
            Email = 1,
            File = 2,
            Printer = 3
        }

        public enum IntervalType
        {
            Weekly = 1,
            Monthly = 2,
            Quarterly = 3,
            /// <summary>
            /// The day-based values start at 101 and so stay apart from the period values 1 to 3.
            /// </summary>
            WeekDay = 101,
            MonthDay = 102
        }

        /// <summary>
        /// The values 0 and 1 are used as positions of tables inside a data set.
        /// </summary>
        public enum ReportTypesDataSetTables
        {
            ReportTypesTable = 0,
            ReportParamsTable = 1,
        }

        /// <summary>
        /// The whole DataTable is sent as a single parameter value, so its columns must match what
        /// the procedure expects. The client id passed is 0.
        /// </summary>
        public static int UpdateADGroupsInDB(DataTable ADGroupsTable)
        {
            var myParams = new List<SqlParameter>
            {
                new SqlParameter("@Details", ADGroupsTable)
            };

            return (int) ExecuteNonQuery("dbo.spAX_Std_UpdateADGroups", myParams, CommandType.StoredProcedure, 0);
        }

        public static DataTable GetUserGroupsForADGroups(List<string> GroupGUIDs)
        {
            // The GUIDs are joined with semicolons, so ["a", "b"] becomes "a;b" and an empty list
            // becomes an empty string, not NULL.
            var myParams = new List<SqlParameter>
            {
                new SqlParameter("@GUIDs", String.Join(";", GroupGUIDs))
            };

            return GetDataTable("dbo.spAX_Std_getUserGroupsForADGroups", myParams,CommandType.StoredProcedure, 0);            
        }

        /// <summary>
        /// Calls the same procedure as GetUserGroupsForADGroups but sends NULL in place of a GUID
        /// list, which is the only difference between the two.
        /// </summary>
        public static DataTable GetUserGroupsToADGroupsMapping()
        {
            var myParams = new List<SqlParameter>
            {
                new SqlParameter("@GUIDs", DBNull.Value)
            };

            return GetDataTable("dbo.spAX_Std_getUserGroupsForADGroups", myParams, CommandType.StoredProcedure, 0);
        }
    }
}
