/*
 * Runs SQL Server stored procedures and text queries for report generation and returns their
 * results as tables, data sets, scalars, lists or comma-joined strings. All helpers here run
 * through GetDataTable, GetDataSet, ExecuteNonQuery or ExecuteScalar. Each of these opens an
 * ImprovedSqlConnection on the lazily loaded ConnectionString, uses TimeOut as the command
 * timeout, and logs runs and SQL errors by client id. The specific helpers build SqlParameter
 * lists, pick a procedure or SQL text, and then reshape the rows, for example by merging team
 * intervals or joining ids. GetClientId hands out a new report client id under a process-wide
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PDT.BL.Common.DB;
using PDT.BL.Common.Classes;

namespace RSBL
{
    public partial class RSBL
    {

        /// <summary>
        /// Loaded from ConnectionStringManager on first read and cached in _connectionString. An
        /// empty result is not cached, so the manager is asked again on the next read.
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                if (string.IsNullOrEmpty(_connectionString))
                {
                    _connectionString = new ConnectionStringManager().ConnectionString;
                }
                return _connectionString;
            }
        }
        /// <summary>
        /// Command timeout in seconds used by the commands here, taken from the connection string's
        /// Connect Timeout entry. Because 0 means "not yet read", a connection string without that
        /// entry is parsed again on every read. Commands then get a timeout of 0, which SqlCommand
        /// treats as no limit.
        /// </summary>
        public static int TimeOut
        {
            get
            {
                if (_timeOut == 0)
                {
                    _timeOut = GetTimeOut();
                }
                return _timeOut;
            }
        }


        // Const
        public const string SEL_STRING_AND = "AND";

        // Static vars
        private static string _connectionString;
        private static int _timeOut;

        /// <summary>
        /// Splits the connection string on ';' and returns the number after '=' in the first part
        /// that starts, ignoring case, with "Connect Timeout". Example: "Server=s;Connect
        /// Timeout=30" yields 30. The prefix must sit at the very start of the part, so " Connect
        /// Timeout=30" with a leading space, or the "Connection Timeout" spelling, is not matched.
        /// A matching part without exactly one '=' is skipped, and 0 is returned when nothing
        /// matches.
        /// </summary>
        private static int GetTimeOut()
        {
            string[] connectionParts = ConnectionString.Split(';');

            string toTag = "Connect Timeout";
            foreach (string connectionPart in connectionParts)
            {
                if (connectionPart.ToUpper().StartsWith(toTag.ToUpper()))
                {
                    string[] keyvaluepair = connectionPart.Split('=');
                    if (keyvaluepair.Length == 2)
                    {
                        // int.Parse throws FormatException for a non-numeric value, including the
                        // empty value in "Connect Timeout=".
                        return int.Parse(keyvaluepair[1]);
                    }
                }
            }
            return 0;
        }


        #region Generel sql methods
        /// <summary>
        /// Returns a datatable for an sql-procedure with a list of parameters
        /// </summary>
        /// <param name="procedureName">name of sql-procedure to run</param>
        /// <param name="parameters">A dictionary where the key is a string - parameter name and the value is an object - parameter value. NULL if there are no parameters</param>
        /// <param name="client_id">Client ID is used from RS App to log information by Report client id.</param>
        /// <returns>Datatable</returns>
        public static DataTable GetDataTable(string procedureName, List<KeyValuePair<string, object>> parameters = null, CommandType ScriptType = CommandType.StoredProcedure, int client_id = 0)
        {
            // Null and empty lists both become an empty SqlParameter list. Each pair becomes
            // SqlParameter(name, value), so the SQL type is inferred from the value's runtime
            // type. The call then goes to the SqlParameter overload, which does the execution and
            // logging.
            var convertedParameters = (parameters?.Count ?? 0) > 0 ? parameters.Select(par => new SqlParameter(par.Key, par.Value)).ToList() : new List<SqlParameter>();
            return GetDataTable(procedureName, convertedParameters, ScriptType, client_id);

        }

        /// <summary>
        /// Returns a datatable for an sql-procedure with a list of parameters
        /// </summary>
        /// <param name="procedureName">name of sql-procedure to run</param>
        /// <param name="parameters">A dictionary where the key is a string - parameter name and the value is an object - parameter value. NULL if there are no parameters</param>
        /// <param name="client_id">Client ID is used from RS App to log information by Report client id.</param>
        /// <returns>Datatable</returns>
        public static DataTable GetDataTable(string procedureName, List<SqlParameter> parameters, CommandType ScriptType = CommandType.StoredProcedure, int client_id = 0)
        {
            DataTable dt = new DataTable();
            var sda = new SqlDataAdapter();
            // The connection is disposed when this block ends, including when the SqlException
            // below is rethrown.
            using (ImprovedSqlConnection sql = new ImprovedSqlConnection(ConnectionString))
            {
                try
                {
                    // The procedure name doubles as the command text. With CommandType.Text,
                    // callers pass a whole SQL statement here, as the *ForSelectedTimezone and
                    // GetLists helpers do.
                    sda.SelectCommand = new SqlCommand
                    {
                        CommandType = ScriptType,
                        CommandText = procedureName,
                        Connection = sql,
                        CommandTimeout = TimeOut,
                    };

                    //if it has been sent any custom parameters then we go through them and add them
                    if (parameters != null)
                        sda.SelectCommand.Parameters.AddRange(parameters.ToArray());


                    sda.Fill(dt);
                }
                catch (System.Threading.ThreadAbortException e)
                {
                    // A thread abort is logged by client id only; unlike a SqlException, the
                    // procedure and its parameters are not logged for it.
                    LogReportException(e, client_id);
                }
                catch (SqlException sqlex)
                {
                    // SQL errors are logged twice, first the exception and then the procedure with
                    // its parameters under the "Exception in GetData" tag. The bare throw then
                    // rethrows with the original stack trace.
                    LogReportException(sqlex, client_id);
                    LogReportSQL(procedureName, parameters, client_id, "Exception in GetData");
                    throw;
                }
            }

            // Logs the run with the "GetData" tag after the using block has disposed the
            // connection.
            LogReportSQL(procedureName, parameters, client_id, "GetData");
            return dt;
        }


        /// <summary>
        /// Fills a DataSet with one DataTable per result set the command returns. With useTimeout
        /// false the command timeout is 0, which means no limit. Any exception from Fill is logged
        /// by client id and not rethrown, and the run is never passed to LogReportSQL. Callers
        /// therefore receive the DataSet in whatever state Fill left it, possibly with no tables.
        /// </summary>
        public static DataSet GetDataSet(string procedureName, List<SqlParameter> parameters = null, CommandType scriptType = CommandType.StoredProcedure, bool useTimeout = true, int client_id = 0)
        {
            DataSet ds = new DataSet();
            using (ImprovedSqlConnection sql = new ImprovedSqlConnection(ConnectionString))
            {
                using (SqlDataAdapter sda = new SqlDataAdapter())
                {
                    sda.SelectCommand = new SqlCommand
                    {
                        CommandType = scriptType,
                        CommandText = procedureName,
                        Connection = sql,
                        CommandTimeout = useTimeout ? TimeOut : 0,
                    };

                    //if it has been sent any custom parameters then we go through them and add them
                    if (parameters != null)
                        sda.SelectCommand.Parameters.AddRange(parameters.ToArray());
                    // Only Fill is inside the try. An error while building the command or adding
                    // parameters propagates to the caller.
                    try
                    {
                        sda.Fill(ds);
                    }
                    catch (Exception ex)
                    {
                        LogReportException(ex, client_id);
                    }
                }
            }
            return ds;
        }



        /// <summary>
        /// Execute an SQL that is not a query
        /// </summary>
        /// <param name="procedureName">name of sql-procedure to run</param>
        /// <param name="parameters">A dictionary where the key is a string - parameter name and the value is an object - parameter value. null if there are no parameters</param>
        /// <param name="client_id">Client ID is used from RS App to log information by Report client id.</param>
        public static object ExecuteNonQuery(string procedureName, List<SqlParameter> parameters = null, CommandType ScriptType = CommandType.StoredProcedure, int client_id = 0)
        {
            using (ImprovedSqlConnection sql = new ImprovedSqlConnection(ConnectionString))
            {
                // This return-value parameter is added to the command after the caller's
                // parameters and receives the integer a stored procedure hands back with RETURN.
                // Its Value is what this method returns. The caller's own list never contains it.
                var parReturn = new SqlParameter
                {
                    ParameterName = "@ReturnValue",
                    Direction = ParameterDirection.ReturnValue
                };
                try
                {
                    var cmd = new SqlCommand
                    {
                        CommandText = procedureName,
                        CommandType = ScriptType,
                        CommandTimeout = TimeOut,
                        Connection = sql,
                    };

                    //if it has been sent any custom parameters then we go through them and add them
                    if (parameters != null)
                        cmd.Parameters.AddRange(parameters.ToArray());

                    cmd.Parameters.Add(parReturn);
                    // The caller's SqlParameter objects are the ones added to the command, so any
                    // Output parameters in the caller's list hold their values after this returns.
                    cmd.ExecuteNonQuery();

                }
                catch (System.Threading.ThreadAbortException e)
                {
                    LogReportException(e, client_id);
                }
                catch (SqlException sqlex)
                {
                    LogReportException(sqlex, client_id);
                    // Same logging and rethrow pattern as GetDataTable, tagged "Exception in
                    // NonQuery".
                    LogReportSQL(procedureName, parameters, client_id, "Exception in NonQuery");
                    throw;
                }

                // Logging and reading the return value happen inside the using block, before the
                // connection is disposed.
                LogReportSQL(procedureName, parameters, client_id, "NonQuery");
                return parReturn.Value;
            }
        }


        /// <summary>
        /// Execute an SQL that is a query
        /// </summary>
        /// <param name="procedureName">name of sql-procedure to run</param>
        /// <param name="parameters">A dictionary where the key is a string - parameter name and the value is an object - parameter value. null if there are no parameters</param>
        /// <param name="client_id">Client ID is used from RS App to log information by Report client id.</param>
        public static object ExecuteScalar(string procedureName, List<SqlParameter> parameters = null, CommandType ScriptType = CommandType.Text, int client_id = 0)
        {
            // Unlike the other executors, this one defaults to CommandType.Text, so callers pass a
            // SELECT statement directly.
            object scalar = null;
            using (ImprovedSqlConnection sql = new ImprovedSqlConnection(ConnectionString))
            {
                try
                {
                    var cmd = new SqlCommand
                    {
                        CommandText = procedureName,
                        CommandType = ScriptType,
                        CommandTimeout = TimeOut,
                        Connection = sql,
                    };

                    //if it has been sent any custom parameters then we go through them and add them
                    if (parameters != null)
                        cmd.Parameters.AddRange(parameters.ToArray());
                    // The result is null when the query returns no rows and DBNull.Value when the
                    // first cell is SQL NULL. Callers that cast it to int, as GetClientId does,
                    // throw in either case.
                    scalar = cmd.ExecuteScalar();
                }
                catch (System.Threading.ThreadAbortException e)
                {
                    LogReportException(e, client_id);
                }
                catch (SqlException sqlex)
                {
                    LogReportException(sqlex, client_id);
                    LogReportSQL(procedureName, parameters, client_id, "Exception in Scalar");
                    throw;
                }
            }
            // Logged with the "Scalar" tag after the connection is disposed.
            LogReportSQL(procedureName, parameters, client_id, "Scalar");
            return scalar;
        }


        public static void LocalizeDttypeGroupsOnPdtStat(int client_id, string localization)
        {
            // The localization text and the '¿' delimiter character are sent as separate
            // parameters. The call goes through ExecuteNonQuery, so the run is logged under
            // client_id.
            var parameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_id", client_id),
                new SqlParameter("@strings", localization),
                new SqlParameter("@delimiter", '¿')
            };

            ExecuteNonQuery("dbo.spAx_Std_LocalizeDtypeGroupInReportOnPdtStat", parameters, CommandType.StoredProcedure, client_id);
        }

        /// <summary>
        /// Applys sorting on PDT_Stat table
        /// </summary>
        public static void AppySorting(int client_id, int reportId)
        {
            string sortingProcedureToRun;

            // Maps a report id to its sorting procedure; ids not listed fall back to
            // spApplySortingOnPDTStatByPP. Several ids share a procedure: 4027 and 4085 share one,
            // 4002 and 4003 share one, and six ids use the SimilarDtoName variant.
            switch (reportId)
            {
                case 4021:
                    sortingProcedureToRun = "[dbo].[spApplySortingOnPDTStatByArticle]";
                    break;
                case 4043:
                    sortingProcedureToRun = "[dbo].[spApplySortingOnPDTStatByPPSummed]";
                    break;
                case 4042:
                    sortingProcedureToRun = "[dbo].[spApplySortingOnPDTStatByPPSummedSwe]";
                    break;
                case 4027:
                case 4085:
                    sortingProcedureToRun = "[dbo].[spApplySortingOnPDTStatByPPWithoutProductionTopN]";
                    break;
                case 4046:
                    sortingProcedureToRun = "[dbo].[spAx_Std_ApplySortingOnPDTStatWithoutProductionTopN]";
                    break;
                case 4013:
                case 4063:
                case 4084:
                case 4090:
                case 4091:
                case 4110:
                    sortingProcedureToRun = "[dbo].[spApplySortingOnPDTStatByPPWithSimilarDtoName]";
                    break;
                case 4012:
                    sortingProcedureToRun = "[dbo].[spApplySortingOnPDTStatSweByPP]";
                    break;
                case 4009:
                    sortingProcedureToRun = "[dbo].[spAx_Std_ApplySortingOnPDTStatOverview]";
                    break;
                case 4034:
                    sortingProcedureToRun = "[dbo].[spAx_Std_ApplySortingOnPDTStatOverviewCategories]";
                    break;
                case 4002:
                case 4003:
                    sortingProcedureToRun = "[dbo].[spAx_Std_ApplySortingOnPDTDttypes]";
                    break;
                default:
                    sortingProcedureToRun = "[dbo].[spApplySortingOnPDTStatByPP]";
                    break;
            }

            var parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@Client_id", client_id));
            // A second switch adds @topNcolors = 10 only for 4012, 4042, 4027, 4085 and 4046.
            // Example: 4085 runs spApplySortingOnPDTStatByPPWithoutProductionTopN with @Client_id
            // and @topNcolors, while 4021 runs the ByArticle procedure with @Client_id alone. A
            // new id that needs the top-N limit must be added to both switches.
            switch (reportId)
            {
                case 4012:
                case 4042:
                case 4027:
                case 4085:
                case 4046:
                    parameters.Add(new SqlParameter("@topNcolors", 10));
                    break;
            }

            // The procedure's return value from ExecuteNonQuery is discarded; SQL errors still
            // propagate to the caller.
            ExecuteNonQuery(sortingProcedureToRun, parameters, CommandType.StoredProcedure, client_id);
        }

        public static void AppySortingByDttypeGroups(int client_id, bool summedByPP, string uncodedStr)
        {
            // summedByPP is a bool, so the parameter is sent as a bit.
            var parameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_id", client_id),
                new SqlParameter("@summedByPP", summedByPP),
                new SqlParameter("@uncodedDtoString", uncodedStr)
            };

            ExecuteNonQuery("dbo.spAx_Std_ApplySortingOnPDTStatByDttypeGroups", parameters, CommandType.StoredProcedure, client_id);
        }
        #endregion Generel sql methods

        public static DataTable GetTeamForOSPP(string os_id, string pp_id, DateTime fromDate, DateTime toDate)
        {
            // The OS and PP filters are sent only when non-empty, so the procedure receives no
            // value for a missing one; the date range is always sent. The rows are returned
            // unchanged, unlike in GetTeamIntervalsForOSPP below.
            var parameters = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(os_id))
                parameters.Add(new SqlParameter("@OS", os_id));
            if (!string.IsNullOrEmpty(pp_id))
                parameters.Add(new SqlParameter("@PP", pp_id));
            parameters.Add(new SqlParameter("@FromDate", fromDate));
            parameters.Add(new SqlParameter("@ToDate", toDate));
            return RSBL.GetDataTable("[dbo].[spGetTeam4OSPP]", parameters);
        }
        public static List<DataRow> GetTeamIntervalsForOSPP(string os_id, string pp_id, DateTime fromDate, DateTime toDate)
        {
            var parameters = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(os_id))
                parameters.Add(new SqlParameter("@OS", os_id));
            if (!string.IsNullOrEmpty(pp_id))
                parameters.Add(new SqlParameter("@PP", pp_id));
            parameters.Add(new SqlParameter("@FromDate", fromDate));
            parameters.Add(new SqlParameter("@ToDate", toDate));
            // Rows are ordered by OS_Id and then StartTime, so the intervals of one station sit
            // next to each other in time order. The merge loop below relies on that order.
            var res = GetDataTable("[dbo].[spAX_Std_GetTeamList]", parameters).Rows.Cast<DataRow>().OrderBy(r => r["OS_Id"]).ThenBy(r => r["StartTime"]).ToList();
            // Merges neighbouring rows in place. When two adjacent rows have the same OS_Id and
            // Team_Id, and the next one starts less than 4 hours after the current one ends, the
            // current row takes the next row's EndTime and the next row is removed. d is not
            // advanced after a merge, so the widened row is compared with its new neighbour.
            // Example for one station and team: 08:00–10:00, 11:00–14:00 and 19:00–20:00 give
            // 08:00–14:00 and 19:00–20:00, because the 1 hour gap merges and the 5 hour gap does
            // not.
            int d = 0;
            while (d < res.Count() - 1)
            {
                // The casts require OS_Id and Team_Id to be non-null ints and StartTime and
                // EndTime to be non-null DateTimes; a DBNull value throws InvalidCastException.
                var otherStation = (int)res[d]["OS_Id"] != (int)res[d + 1]["OS_Id"];
                var otherTeam = (int)res[d]["Team_Id"] != (int)res[d + 1]["Team_Id"];
                // Overlapping rows give a negative gap, which is below 4 and so also merges.
                var longGap = ((DateTime)res[d + 1]["StartTime"]).Subtract((DateTime)res[d]["EndTime"]).TotalHours >= 4;
                if (otherStation || otherTeam || longGap)
                {
                    d++;
                    continue;
                }
                else
                {
                    // This writes through to the DataRow, so the row in the underlying DataTable
                    // changes too, not just the list.
                    res[d]["EndTime"] = res[d + 1]["EndTime"];
                    res.RemoveAt(d + 1);
                }
            }
            return res;
        }

        public static List<DataRow> GetCommonTeamIntervalsForMachines(string siteIds, string depIds, string osIds, string ppIds, DateTime fromDate, DateTime toDate, int type = 0)
        {
            // Site and department lists are added as optional filters. The current local time is
            // sent as @now, and type is passed through as @Type.
            var parameters = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(siteIds))
                parameters.Add(new SqlParameter("@Site", siteIds));
            if (!string.IsNullOrEmpty(depIds))
                parameters.Add(new SqlParameter("@Dep", depIds));
            if (!string.IsNullOrEmpty(osIds))
                parameters.Add(new SqlParameter("@OS", osIds));
            if (!string.IsNullOrEmpty(ppIds))
                parameters.Add(new SqlParameter("@PP", ppIds));
            parameters.Add(new SqlParameter("@FromDate", fromDate));
            parameters.Add(new SqlParameter("@ToDate", toDate));
            parameters.Add(new SqlParameter("@now", DateTime.Now));
            parameters.Add(new SqlParameter("@Type", type));

            // Rows are sorted by StartTime alone and merged without a station check. Adjacent
            // intervals of the same team therefore join across machines, under the same
            // under-4-hours rule as GetTeamIntervalsForOSPP.
            var res = GetDataTable("[dbo].[spAX_Std_GetCommonTeamList]", parameters).Rows.Cast<DataRow>().OrderBy(r => r["StartTime"]).ToList();
            int d = 0;
            while (d < res.Count() - 1)
            {
                var longGap = ((DateTime)res[d + 1]["StartTime"]).Subtract((DateTime)res[d]["EndTime"]).TotalHours >= 4;
                var otherTeam = (int)res[d]["Team_Id"] != (int)res[d + 1]["Team_Id"];
                if (otherTeam || longGap)
                {
                    d++;
                    continue;
                }

                else
                {
                    res[d]["EndTime"] = res[d + 1]["EndTime"];
                    res.RemoveAt(d + 1);
                }
            }
            return res;
        }

        public static DataTable GetCustomReport(int repId)
        {
            var parameters = new List<SqlParameter>()
            {
                new SqlParameter("@RepId", repId)
            };
            return RSBL.GetDataTable("[dbo].[spGetCustomReportById]", parameters);
        }
        public static DataTable GetReportCustomFields(int repId)
        {
            var parameters = new List<SqlParameter>()
            {
                new SqlParameter("@CustomRepId", repId)
            };
            return RSBL.GetDataTable("[dbo].[spGetReportCustomFieldsById]", parameters);
        }

        public static DataTable GetReportsCustomFields(List<int> repId)
        {
            var parameters = new List<SqlParameter>()
            {
                new SqlParameter("@CustomRepId", string.Join(",", repId))
            };
            return RSBL.GetDataTable("[dbo].[spGetReportCustomFieldsById]", parameters);

        }

        /// <summary>
        /// A single lock object for the whole process, guarding the read-and-increment in
        /// GetClientId. It does not coordinate with other processes using the same database.
        /// </summary>
        private static readonly object clientIdLock = new object();

        /// <summary>
        /// This reads the current stored client id, stores that value plus one, and returns the new
        /// value. The read and the update are two separate calls, made under one lock so that runs
        /// started at once in this process each get their own id. A negative stored value is
        /// treated as a failure.
        /// </summary>
        public static int GetClientId()
        {
            lock (clientIdLock)
            {
                // The cast unboxes the scalar, so a NULL or missing result throws before the sign
                // check is reached.
                int storedClientId = (int)ExecuteScalar("SELECT [dbo].[fn_GetRSClientId] ()", null, CommandType.Text);
                if (storedClientId < 0)
                    throw new Exception("Could not get a client Id for report generation!");
                else
                {
                    // Example: a stored 41 is written back as 42, and 42 is returned.
                    int clientId = storedClientId + 1;
                    var parameters = new List<SqlParameter>()
                    {
                        new SqlParameter("@Client_id", clientId)
                    };
                    ExecuteNonQuery("[dbo].[spUpdateRSClientId]", parameters);
                    return clientId;
                }
            }
        }
        /// <summary>
        /// Reads the same stored value GetClientId starts from, without adding one or taking the
        /// lock, and applies the same negative check.
        /// </summary>
        public static int GetCurrentClientId()
        {
            int clientId = (int)ExecuteScalar("SELECT [dbo].[fn_GetRSClientId] ()", null, CommandType.Text);
            if (clientId < 0)
                throw new Exception("Could not get a client Id for report generation!");
            else
            {
                return clientId;
            }
        }

        public static void ClearReportTempData()
        {
            // Runs with no parameters, so the run is logged under client id 0.
            RSBL.ExecuteNonQuery("[dbo].[ClearReportTempData]");
        }

        public static DataTable GetArticlesForReport(string DepartmentId = "", string OperatorStationId = "", string ProdPlaceId = "", DateTime? begindate = null, DateTime? endDate = null)
        {
            // Each filter is sent only when set. Empty strings and null dates are left out rather
            // than sent as NULL. The orders and tasks getters below use the same filter set
            // against their own procedures.
            var parameters = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(DepartmentId))
                parameters.Add(new SqlParameter("DepartmentId", DepartmentId));
            if (!string.IsNullOrEmpty(OperatorStationId))
                parameters.Add(new SqlParameter("OsId", OperatorStationId));
            if (!string.IsNullOrEmpty(ProdPlaceId))
                parameters.Add(new SqlParameter("PPId", ProdPlaceId));
            if (begindate.HasValue)
                parameters.Add(new SqlParameter("BeginDate", begindate));
            if (endDate.HasValue)
                parameters.Add(new SqlParameter("EndDate", endDate));

            return RSBL.GetDataTable("[dbo].[spGetArticlesForReport]", parameters);
        }

        public static DataTable GetOrdersForReport(string DepartmentId = "", string OperatorStationId = "", string ProdPlaceId = "", DateTime? begindate = null, DateTime? endDate = null)
        {
            var parameters = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(DepartmentId))
                parameters.Add(new SqlParameter("DepartmentId", DepartmentId));
            if (!string.IsNullOrEmpty(OperatorStationId))
                parameters.Add(new SqlParameter("OsId", OperatorStationId));
            if (!string.IsNullOrEmpty(ProdPlaceId))
                parameters.Add(new SqlParameter("PPId", ProdPlaceId));
            if (begindate.HasValue)
                parameters.Add(new SqlParameter("BeginDate", begindate));
            if (endDate.HasValue)
                parameters.Add(new SqlParameter("EndDate", endDate));

            return RSBL.GetDataTable("[dbo].[spGetOrdersForReport]", parameters);
        }

        public static DataTable GetTasksForReport(string DepartmentId = "", string OperatorStationId = "", string ProdPlaceId = "", DateTime? begindate = null, DateTime? endDate = null)
        {
            var parameters = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(DepartmentId))
                parameters.Add(new SqlParameter("DepartmentId", DepartmentId));
            if (!string.IsNullOrEmpty(OperatorStationId))
                parameters.Add(new SqlParameter("OsId", OperatorStationId));
            if (!string.IsNullOrEmpty(ProdPlaceId))
                parameters.Add(new SqlParameter("PPId", ProdPlaceId));
            if (begindate.HasValue)
                parameters.Add(new SqlParameter("BeginDate", begindate));
            if (endDate.HasValue)
                parameters.Add(new SqlParameter("EndDate", endDate));

            return RSBL.GetDataTable("[dbo].[spAx_Std_GetTasksForReport]", parameters);
        }


        public static DataTable CheckOrdersArticles(string OrdersSelection = "", string ArticleSelection = "")
        {
            // Either selection string is sent only when non-empty; with both empty, the procedure
            // runs with no parameters.
            var parameters = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(OrdersSelection))
                parameters.Add(new SqlParameter("@OrdersSelection", OrdersSelection));
            if (!string.IsNullOrEmpty(ArticleSelection))
                parameters.Add(new SqlParameter("@ArticleSelection", ArticleSelection));

            return RSBL.GetDataTable("dbo.spAx_Std_CheckOrderArticle", parameters);
        }

        public static DataTable GetListOfReports()
        {
            return RSBL.GetDataTable("dbo.spGetListOfReports");
        }

        public static DataSet GetReportTypesDataSet()
        {
            // Goes through GetDataSet, so each result set the procedure returns becomes its own
            // table, and errors are logged rather than thrown.
            return RSBL.GetDataSet("dbo.spAx_Std_GetReportTypes");
        }

        public static string GetPPsForSelectedTimezone(string departmentId)
        {
            // Passes @Department_ID and ',' to dbo.Split, whose rows feed the IN. The outer query
            // then selects the production places of the stations in those departments. The ids are
            // joined with commas; for example, rows 5 and 9 give "5,9", and no rows give an empty
            // string.
            string sql = "select ProdPlace_Id from ProdPlace where OperatorStation_Id in (select OperatorStation_Id from OperatorStation where Department_Id in (select * from dbo.Split(@Department_ID,',')))";
            string ppList = "";
            var parameters = new List<SqlParameter>()
            {
                new SqlParameter("@Department_ID", departmentId)
            };
            var dt = RSBL.GetDataTable(sql, parameters, CommandType.Text);
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (ppList.Length > 0)
                        ppList += "," + dr["ProdPlace_Id"]?.ToString();
                    else
                        ppList = dr["ProdPlace_Id"].ToString();
                }
            }
            return ppList;
        }
        /// <summary>
        /// Same pattern one level up: site ids go in and their department ids come out as one
        /// comma-joined string, the form GetPPsForSelectedTimezone takes.
        /// </summary>
        public static string GetDepartmentsForSelectedTimezone(string siteId)
        {
            string sql = "select Department_Id from Department WHERE Site_Id in (select * from dbo.Split(@Site_ID,',' ))";
            string departmentList = "";
            var parameters = new List<SqlParameter>()
            {
                new SqlParameter("@Site_ID", siteId)
            };
            var dt = RSBL.GetDataTable(sql, parameters, CommandType.Text);
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (departmentList.Length > 0)
                        departmentList += "," + dr["Department_Id"]?.ToString();
                    else
                        departmentList = dr["Department_Id"].ToString();
                }
            }
            return departmentList;
        }
        public static string GetSitesForSelectedTimezone(string timezoneId)
        {
            // @TimeZoneID is a single parameter value inside IN, so only sites whose TimeZoneId
            // equals the whole string match; nothing is split here.
            string sql = "select Id from Site WHERE TimeZoneId in (@TimeZoneID)";
            string siteList = "";
            var parameters = new List<SqlParameter>()
            {
                new SqlParameter("@TimeZoneID", timezoneId)
            };
            var dt = RSBL.GetDataTable(sql, parameters, CommandType.Text);
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (siteList.Length > 0)
                        siteList += "," + dr["Id"]?.ToString();
                    else
                        siteList = dr["Id"].ToString();
                }
            }
            return siteList;
        }

        /// <summary>
        /// Brackets each dot-separated part for use as a SQL identifier. Outer brackets are
        /// trimmed, any ']' left inside is doubled, and the part is wrapped again. Example:
        /// "dbo.RS_Data" and "[dbo].[RS_Data]" both give "[dbo].[RS_Data]"; null gives "[]".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return string.Join(".", (name ?? "").Split('.').Select(part => "[" + part.Trim('[', ']').Replace("]", "]]") + "]"));
        }

        public static string GetListsStr(string tmpTable, string field, int ClientId)
        {
            // Only the table and column names are concatenated into the text, and both pass
            // through QuoteIdentifier; the client id goes in as a parameter. The distinct,
            // non-null values are joined with commas, so values A and B give "A,B". The column is
            // read back from each row by field exactly as passed.
            string sql = "SELECT DISTINCT " + QuoteIdentifier(tmpTable) + "." + QuoteIdentifier(field) + " FROM " + QuoteIdentifier(tmpTable) + " WHERE Client_Id = @Client_Id and NOT " + QuoteIdentifier(field) + " IS NULL ";
            string valueList = "";
            var parameters = new List<SqlParameter>()
            {
                new SqlParameter("@Client_Id", ClientId)
            };
            var dt = RSBL.GetDataTable(sql, parameters, CommandType.Text);
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (valueList.Length > 0)
                        valueList += "," + dr[field]?.ToString();
                    else
                        valueList = dr[field].ToString();
                }
            }
            return valueList;
        }
        public static List<string> GetLists(string tmpTable, string field, int ClientId)
        {
            // Same query as GetListsStr, but the values are returned as a list. DISTINCT without
            // ORDER BY gives no guaranteed order.
            string sql = "SELECT DISTINCT " + QuoteIdentifier(tmpTable) + "." + QuoteIdentifier(field) + " FROM " + QuoteIdentifier(tmpTable) + " WHERE Client_Id = @Client_Id and NOT " + QuoteIdentifier(field) + " IS NULL ";
            var parameters = new List<SqlParameter>()
            {
                new SqlParameter("@Client_Id", ClientId)
            };
            var values = new List<string>();
            var dt = RSBL.GetDataTable(sql, parameters, CommandType.Text);
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    values.Add(dr[field].ToString());
                }
            }
            return values;
        }
        public static List<string> GetSortedPPLists(int ClientId)
        {
            // Groups rows by ProdPlaceDes and orders the groups by their highest Sorting value, so
            // a description that occurs with several Sorting values is placed by the largest one.
            string sql = "SELECT ProdPlaceDes FROM dbo.RS_Data_Prodplace WHERE Client_Id = @Client_Id GROUP BY ProdPlaceDes ORDER BY MAX(Sorting)";
            var parameters = new List<SqlParameter>()
            {
                new SqlParameter("@Client_Id", ClientId)
            };
            var ppList = new List<string>();
            var dt = RSBL.GetDataTable(sql, parameters, CommandType.Text);
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    ppList.Add(dr["ProdPlaceDes"].ToString());
                }
            }
            return ppList;
        }
        public static void CleareReportNotes()
        {
            ExecuteNonQuery("[dbo].[spClearReportNotes]");
        }

        /// <summary>
        /// The false argument makes each use of this method a compiler warning rather than an
        /// error.
        /// </summary>
        [Obsolete("Old report page", false)]
        public static DataTable GetUserCustomReports(int UserId)
        {
            var parameters = new List<SqlParameter>()
            {
                new SqlParameter("@UserId", UserId)
            };
            return RSBL.GetDataTable("[dbo].[spCustomReportSelectForUser]", parameters);
        }
    }
}
