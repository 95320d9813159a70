/*
 * Builds stored-procedure calls for machine, production-time, SWE, attendance, availability, TAK,
 * adjustment and scrap reports, and reads colour-macro and operator-station lookup tables. Methods
 * that take a ReportInfo pull the user's filters from the GetAllReportSelections dictionary, using
 * an empty string for any missing key, and pass them to an overload that takes plain arguments.
 * That overload fills a SqlParameter list, adds or changes parameters and the procedure name
 * depending on the report id, and runs the call with ExecuteNonQuery. Most report builders then
 * call LocalizeReportData and AppySorting with the same client and report ids. No C# data passes
 * between these steps: they are linked only through those ids. The lookup methods instead return a
 * DataTable, or a list of int ids read from its Id column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PDT.Data;
using System.Linq;

namespace RSBL
{
    public partial class RSBL
    {
        /// <summary>
        /// Reads the colour-macro table for the SWE views; topN and exceptions have defaults here
        /// but not in the overview variant, so callers of this method may leave them out.
        /// </summary>
        public static DataTable GetColorMacroSwe(int client_id, string uncodedDtoString, string speedLossString, string qualityLossString, int topN = -1, string exceptions = "1=1")
        {
            // Only this lookup sends @strTempTable, fixed to the text pdt_stat; the other
            // colour-macro calls leave it out.
            List<SqlParameter> parameters = new List<SqlParameter>()
            {                
                new SqlParameter("@strTempTable", "pdt_stat"),
                new SqlParameter("@client_id", client_id),
                new SqlParameter("@uncodedDtoString", uncodedDtoString),
                new SqlParameter("@speedLossString", speedLossString),
                new SqlParameter("@qualityLossString", qualityLossString),
                new SqlParameter("@topN", topN),
                new SqlParameter("@exceptions", exceptions),
            };

            return GetDataTable("[dbo].[spAx_Std_ColorMacroGetSwe]", parameters, CommandType.StoredProcedure, 0);
        }

        public static DataTable GetColorMacroForPDTStatOverview(int ClientId, string sUncodedDTO, string sSpeedLoss, string sQualityLoss, int topN, string exceptions)
        {
            List<SqlParameter> parameters = new List<SqlParameter>()
            {                
                new SqlParameter("@client_id", ClientId),
                new SqlParameter("@uncodedDtoString", sUncodedDTO),
                new SqlParameter("@speedLossString", sSpeedLoss),
                new SqlParameter("@qualityLossString", sQualityLoss),
                new SqlParameter("@topN", topN),
                new SqlParameter("@exceptions", exceptions),
            };

            return GetDataTable("[dbo].[spAx_Std_ColorMacroGeForPDTStatOverview]", parameters, CommandType.StoredProcedure, 0);
        }
        /// <summary>
        /// Lookups by client only; unlike the calls above, these pass client_id rather than 0 as
        /// the last GetDataTable argument.
        /// </summary>
        public static DataTable GetColorMacroProdPlaces(int client_id)
        {
            List<SqlParameter> parameters = new List<SqlParameter>()
            {                
                new SqlParameter("@client_id", client_id),
            };

            return GetDataTable("dbo.spAX_Std_GetColorMacroProdPlaces", parameters, CommandType.StoredProcedure, client_id);
        }

        public static DataTable GetColorMacroTeam(int client_id)
        {
            List<SqlParameter> parameters = new List<SqlParameter>()
            {                
                new SqlParameter("@client_id", client_id),
            };

            return GetDataTable("dbo.spAX_Std_GetColorMacroTeam", parameters, CommandType.StoredProcedure, client_id);
        }
        
        /// <summary>
        /// Single-parameter colour-macro lookup that also passes the client id as the last
        /// GetDataTable argument.
        /// </summary>
        public static DataTable GetColorMacroForOEEAndAvailabilitySELBETIX(int ClientId)
        {
            List<SqlParameter> parameters = new List<SqlParameter>()
            {
                new SqlParameter("@client_id", ClientId),
            };

            return GetDataTable("dbo.spAX_Cust_GetColorMacroForOEEAndAvailabilitySELBETIX", parameters, CommandType.StoredProcedure, ClientId);
        }

        public static DataTable GetColorMacroForPPBillable(int ClientId, string sProduction, string sBillable, string sOther)
        {
            // With CommandType.StoredProcedure, SqlClient binds parameters by name, so listing
            // @productionString last, out of argument order, changes nothing.
            List<SqlParameter> parameters = new List<SqlParameter>()
            {
                new SqlParameter("@client_id", ClientId),
                new SqlParameter("@billableString", sBillable),
                new SqlParameter("@otherString", sOther),
                new SqlParameter("@productionString", sProduction),
            };

            return GetDataTable("[dbo].[spAx_Std_ColorMacroGetForPPBillableDto]", parameters, CommandType.StoredProcedure, 0);
        }


        #region MACHINE_PDTSTAT
        
        /// <summary>
        /// Unpacks the report's selections and forwards them; each filter whose key is missing from
        /// the dictionary becomes an empty string, so the typed overload always gets non-null text.
        /// </summary>
        public static bool CreatePdtMachineReport(ReportInfo repInfo, bool AllDto = false)
        {
            Dictionary<string, string> selDicParams = GetAllReportSelections(repInfo);
            // One out variable is reused for every TryGetValue; each ternary reads it right after
            // its own lookup, so values never leak between filters.
            string selDicValue = "";
            return CreatePdtMachineReport(repInfo.ReportId, repInfo.ClientId, repInfo.DateTimeSelection.FromDate, repInfo.DateTimeSelection.ToDate,
                                         repInfo.Language,
                                         selDicParams.TryGetValue("Department.Department_Id", out selDicValue) ? selDicValue : "",
                                         selDicParams.TryGetValue("ProdPlace.ProdPlace_Id", out selDicValue) ? selDicValue : "",
                                        selDicParams.TryGetValue("Orders.Order_ID", out selDicValue) ? selDicValue : "",
                                         selDicParams.TryGetValue("Orders.ProductNo", out selDicValue) ? selDicValue : "",
                                         selDicParams.TryGetValue("Team.Team_Id", out selDicValue) ? selDicValue : "",
                                         AllDto);
        }

        /// <summary>
        /// Runs the production-time summary procedure chosen by report id, then localizes and (for
        /// most ids) sorts its output. It returns true on every path that finishes; the value
        /// carries no status from the procedure.
        /// </summary>
        public static bool CreatePdtMachineReport(int reportId, int clientId, DateTime startDate, DateTime endDate, string language, string dpSelection = "", string ppSelection = "", string orderIdSelection = "", string productNoSelection = "", string TeamSelection = "", bool AllDto = false)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Sends the application server's local clock, not the database server's.
            parameters.Add(new SqlParameter("@Now", DateTime.Now));
            parameters.Add(new SqlParameter("@Client_Id", clientId));
            parameters.Add(new SqlParameter("@FromDate", startDate));
            parameters.Add(new SqlParameter("@ToDate", endDate));
            parameters.Add(new SqlParameter("@DepartmentSel", dpSelection));
            parameters.Add(new SqlParameter("@ProdPlaceSel", ppSelection));
            parameters.Add(new SqlParameter("@OrderIdSel", orderIdSelection));
            parameters.Add(new SqlParameter("@ProductNoSel", productNoSelection));
            parameters.Add(new SqlParameter("@TeamSel", TeamSelection));
            // 4043 is also the id routed to spGetPDTStatSummaryTotal below, so that procedure is
            // called without @allDto.
            if (reportId != 4043)
                parameters.Add(new SqlParameter("@allDto", AllDto));
            if (reportId == 4021)
                parameters.Add(new SqlParameter("@withoutProduct", true));
            // The id lists overlap on purpose of the shown checks: 4013, 4110, 4123, 4132 and 4136
            // get both @isDistinct here and @useTempDttypeGroups below.
            if (reportId == 4013 ||
                reportId == 4110 ||
                reportId == 4123 ||
                reportId == 4132 ||
                reportId == 4136)
                parameters.Add(new SqlParameter("@isDistinct", true));
            if (reportId == 4067)
                parameters.Add(new SqlParameter("@withZeroLosstype", true));
            // Example: 4110 ends up with @allDto, @isDistinct, @useTempDttypeGroups and
            // @includeCategoryPathType 2, then runs spGetPDTStatSummary; 4043 gets only
            // @useTempDttypeGroups beyond the base filters and runs the Total procedure.
            if (reportId == 4012 || reportId == 4042 || reportId == 4013 || reportId == 4043 || reportId == 4011 || reportId == 4063 || reportId == 4110 || reportId == 4111 || reportId == 4123 || reportId == 4132 || reportId == 4136)
            {
                parameters.Add(new SqlParameter("@useTempDttypeGroups", true));
            }
            // 4110 and 4111 are different ids, so at most one @includeCategoryPathType is ever
            // added; each id gets its own value.
            if (reportId == 4111)
            {
                parameters.Add(new SqlParameter("@includeCategoryPathType", 1));
            }
            if (reportId == 4110)
            {
                parameters.Add(new SqlParameter("@includeCategoryPathType", 2)); 
            }
            if (reportId == 4136)
                parameters.Add(new SqlParameter("@useMaxGoalCycleTime", true));

            // Only ids 4043 and 4120 pick another procedure; every other id, including all those
            // that got extra flags above, goes to spGetPDTStatSummary.
            if (reportId == 4043)
                ExecuteNonQuery("[spGetPDTStatSummaryTotal]", parameters, CommandType.StoredProcedure, clientId);            
            else if (reportId == 4120)
                ExecuteNonQuery("[spAx_Cust_Elmelix_GetPDTStatSummaryWithArticleSummary]", parameters, CommandType.StoredProcedure, clientId);  
            else
                ExecuteNonQuery("[dbo].[spGetPDTStatSummary]", parameters, CommandType.StoredProcedure, clientId);

            // Localization must follow the procedure call, since it works on what that call
            // produced for this client and report.
            LocalizeReportData(reportId, clientId, language);
            // Report 4014 is localized but left unsorted; every other id is sorted after
            // localization.
            if (reportId != 4014)
                AppySorting(clientId, reportId);
            if (reportId == 4027)  // Availability down below 100%
            {
                List<SqlParameter> parameters2 = new List<SqlParameter>()
                {                
                    new SqlParameter("@Client_Id", clientId),
                };
                
                // Runs after localization and sorting, so rows this procedure adds are not passed
                // through AppySorting in this call.
                ExecuteNonQuery("[dbo].[spAx_Std_AddEmptyAvailabilityRows]", parameters2, CommandType.StoredProcedure, clientId);                
            }

            return true;
        }

        public static bool CreatePdtMachineReport_Fenrevan(int reportId, int clientId, DateTime startDate, DateTime endDate, string language, string dpSelection, string ppSelection, string orderIdSelection, string productNoSelection, string teamSelection)
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@DepartmentSel", dpSelection),
                new SqlParameter("@ProdPlaceSel", ppSelection),
                new SqlParameter("@OrderIdSel", orderIdSelection),
                new SqlParameter("@ProductNoSel", productNoSelection),
                new SqlParameter("@TeamSel", teamSelection)
            };

            // The report id is not sent to the procedure; it is used only by the localization and
            // sorting steps that follow.
            ExecuteNonQuery("[dbo].[spAx_Cust_Fenrevan_GetPDTStatSummary]", parameters, CommandType.StoredProcedure, clientId);

            // The Fenrevan variant always sorts, with no 4014 exception.
            LocalizeReportData(reportId, clientId, language);
            AppySorting(clientId, reportId);

            return true;
        }


        /// <summary>
        /// Fills waste data through one procedure call with no localization or sorting; the two
        /// bool flags are sent as they are, and the method returns true whenever the call does not
        /// throw.
        /// </summary>
        public static bool FillPdtTak_Cust_Fenrevan_WasteData(int clientId, DateTime startDate, DateTime endDate, string dpSelection, string ppSelection, string orderIdSelection, string productNoSelection, string teamSelection, bool groupByDepartments, bool doCopyFromPdtOeeTable)
        {
            List<SqlParameter> parameters = new List<SqlParameter>
                                            {
                                                new SqlParameter("@Client_Id", clientId),
                                                new SqlParameter("@FromDate", startDate),
                                                new SqlParameter("@ToDate", endDate),
                                                new SqlParameter("@DepartmentSel", dpSelection),
                                                new SqlParameter("@ProdPlaceSel", ppSelection),
                                                new SqlParameter("@OrderIdSel", orderIdSelection),
                                                new SqlParameter("@ProductNoSel", productNoSelection),
                                                new SqlParameter("@groupByDepartments", groupByDepartments),
                                                new SqlParameter("@TeamSel", teamSelection),
                                                new SqlParameter("@doCopyFromPdtOeeTable", doCopyFromPdtOeeTable)
                                            };

            ExecuteNonQuery("[dbo].[spAx_Cust_Fenrevan_GetPDTTakWasteData]", parameters, CommandType.StoredProcedure, clientId);

            return true;
        }


        /// <summary>
        /// The null is cast so the compiler can pick the GetDataTable overload taking a key/value
        /// list; a bare null would be ambiguous against the SqlParameter-list overload.
        /// </summary>
        public static DataTable GetDTTypeGroups()
        {
            return GetDataTable("spGetDTTypeGroups", (List<KeyValuePair<string, object>>)null, CommandType.StoredProcedure, 0);
        }
        
        #endregion

        #region MACHINE_SWE

        /// <summary>
        /// Maps the report's selections onto the SWE builder, always passing false for AllDto and
        /// leaving product number out.
        /// </summary>
        public static bool CreatePdtMachineSWE(ReportInfo repInfo)
        {
            Dictionary<string, string> selDicParams = GetAllReportSelections(repInfo);
            string selDicValue = "";
            // Arguments are positional: team goes before order here, matching the overload's order
            // of teamSel then orderSel; swapping them would still compile since both are strings.
            return CreatePdtMachineSWE(repInfo.ReportId, repInfo.ClientId, repInfo.DateTimeSelection.FromDate, repInfo.DateTimeSelection.ToDate,
                                        repInfo.Language,
                                        selDicParams.TryGetValue("Department.Department_Id", out selDicValue) ? selDicValue : "",
                                        selDicParams.TryGetValue("ProdPlace.ProdPlace_Id", out selDicValue) ? selDicValue : "",
                                        false,
                                        selDicParams.TryGetValue("Team.Team_Id", out selDicValue) ? selDicValue : "",
                                        selDicParams.TryGetValue("Orders.Order_ID", out selDicValue) ? selDicValue : "");

        }

        public static bool CreatePdtMachineSWE(int reportId, int clientId, DateTime startDate, DateTime endDate, string language, string dpSelection = "", string ppSelection = "", bool AllDto = false, string teamSel = "", string orderSel = "")
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@DepartmentSel", dpSelection),
                new SqlParameter("@ProdPlaceSel", ppSelection), 
                new SqlParameter("@TeamSel", teamSel),
                new SqlParameter("@OrderSel", orderSel)
            };

            // Same post-processing as CreatePdtMachineReport: localize, then sort unless the id is
            // 4014.
            ExecuteNonQuery("[dbo].[spGetPdtMachineSwe]", parameters, CommandType.StoredProcedure, clientId);

            LocalizeReportData(reportId, clientId, language);
            if (reportId != 4014)
                AppySorting(clientId, reportId);

            return true;
        }

        /// <summary>
        /// Unlike CreatePdtMachineReport_Fenrevan, this takes team before order and product; all
        /// five filters are strings, so a caller mixing up the two signatures gets no compile
        /// error. Sorting is unconditional here.
        /// </summary>
        public static bool CreatePdtMachineSWE_Fenrevan(int reportId, int clientId, DateTime startDate, DateTime endDate, 
            string language, string dpSelection, string ppSelection, string teamSel, string orderIdSelection, string productNoSelection)
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@DepartmentSel", dpSelection),
                new SqlParameter("@ProdPlaceSel", ppSelection), 
                new SqlParameter("@TeamSel", teamSel),
                new SqlParameter("@OrderIdSel", orderIdSelection),
                new SqlParameter("@ProductNoSel", productNoSelection)
            };

            ExecuteNonQuery("dbo.spAx_Cust_Fenrevan_GetPdtMachineSwe", parameters, CommandType.StoredProcedure, clientId);

            LocalizeReportData(reportId, clientId, language);
            AppySorting(clientId, reportId);

            return true;

          
        }

        #endregion

        #region MACHINE_OVERVIEW

        /// <summary>
        /// SWE summary limited to department and production-place filters; post-processing follows
        /// the same 4014 rule as the other builders.
        /// </summary>
        public static bool CreatePdtStatSweSum(int reportId, int clientId, DateTime startDate, DateTime endDate, string language, string dpSelection = "", string ppSelection = "")
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@Client_id", clientId));
            parameters.Add(new SqlParameter("@FromDate", startDate));
            parameters.Add(new SqlParameter("@ToDate", endDate));
            parameters.Add(new SqlParameter("@DepartmentSel", dpSelection));
            parameters.Add(new SqlParameter("@ProdPlaceSel", ppSelection));

            ExecuteNonQuery("[dbo].[spGetPDTStatSweSum]", parameters, CommandType.StoredProcedure, clientId);

            LocalizeReportData(reportId, clientId, language);
            if (reportId != 4014)
                AppySorting(clientId, reportId);

            return true;
        }

        /// <summary>
        /// Pareto builder whose procedure uses its own parameter names; it localizes and always
        /// sorts, with no 4014 exception.
        /// </summary>
        public static bool CreatePdtStatParetoOnCategories(int reportId, int clientId, DateTime startDate, DateTime endDate, string language, string dpSelection = "", string ppSelection = "")
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Names here differ from the summary procedures (@FromTime/@ToTime, @DP_Sel, @PP_sel),
            // so lines cannot be copied between builders unchanged.
            parameters.Add(new SqlParameter("@Client_Id", clientId));
            parameters.Add(new SqlParameter("@FromTime", startDate));
            parameters.Add(new SqlParameter("@ToTime", endDate));
            parameters.Add(new SqlParameter("@DP_Sel", dpSelection));
            parameters.Add(new SqlParameter("@PP_sel", ppSelection));

            ExecuteNonQuery("[dbo].[spGetPdtStatParetoOnCategories]", parameters, CommandType.StoredProcedure, clientId);

            LocalizeReportData(reportId, clientId, language);
            AppySorting(clientId, reportId);

            return true;
        }

        #endregion

        #region MACHINE_ATTENDS

        /// <summary>
        /// Attendance builder: no language argument and no localization step, only sorting after
        /// the procedure runs.
        /// </summary>
        public static bool CreatePdtMachineAttends(int reportId, int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string ppSelection = "", bool AllDto = false, string ExcludeRejects = "")
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@Client_Id", clientId));
            parameters.Add(new SqlParameter("@FromDate", startDate));
            parameters.Add(new SqlParameter("@ToDate", endDate));
            parameters.Add(new SqlParameter("@DepartmentSel", dpSelection));
            parameters.Add(new SqlParameter("@ProdPlaceSel", ppSelection));
            parameters.Add(new SqlParameter("@allDto", AllDto));
            // ExcludeRejects is sent only for 4059, the id that also switches to the team
            // procedure below; for any other id the argument is ignored.
            if (reportId == 4059)
                parameters.Add(new SqlParameter("@ExcludeRejects", ExcludeRejects));

            // Example: 4059 runs the team attendance procedure with seven parameters; any other id
            // runs the plain one with six.
            ExecuteNonQuery(reportId == 4059 ? "[dbo].[spGetPDTStatSummary_Team_Attends]" : "[dbo].[spGetPDTStatSummary_Attends]", parameters, CommandType.StoredProcedure, clientId);

            AppySorting(clientId, reportId);

            return true;
        }
        #endregion
        #region MACHINE_AVAILABILITY
        /// <summary>
        /// Fills availability data for production places with one procedure call; it takes no
        /// report id or language, so nothing is localized or sorted here.
        /// </summary>
        public static bool CreatePdtMachineAvailability(int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string ppSelection = "")
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@Now", DateTime.Now),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@DepartmentSel", dpSelection),
                new SqlParameter("@ProdPlaceSel", ppSelection)
            };

            ExecuteNonQuery("dbo.[spAx_Std_AvailabilityGetForPP]", parameters, CommandType.StoredProcedure, clientId);

            return true;
        }

        #endregion

        #region TAK

        /// <summary>
        /// Builds the grouped-by-articles order info straight from ReportInfo, with no localization
        /// or sorting.
        /// </summary>
        public static bool CreatePdtTAK_OrderInfoGroupedByArticles_Report(ReportInfo reportInfo)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@starttime", reportInfo.DateTimeSelection.FromDate));
            parameters.Add(new SqlParameter("@endTime", reportInfo.DateTimeSelection.ToDate));
            parameters.Add(new SqlParameter("@Client_id", reportInfo.ClientId));

            Dictionary<string, string> selDicParams = GetAllReportSelections(reportInfo);
            string selDicValue = "";
            string dpSelection = selDicParams.TryGetValue("Department.Department_Id", out selDicValue) ? selDicValue : "";
            string ppSelection = selDicParams.TryGetValue("ProdPlace.ProdPlace_Id", out selDicValue) ? selDicValue : "";
            string osSelection = selDicParams.TryGetValue("OperatorStation.OperatorStation_Id", out selDicValue) ? selDicValue : "";
            string productNo = selDicParams.TryGetValue("Orders.ProductNo", out selDicValue) ? selDicValue : "";
            string orderSel = selDicParams.TryGetValue("Orders.Order_ID", out selDicValue) ? selDicValue : "";

            // Each filter is added only when non-empty, so an empty selection leaves that
            // parameter out of the call rather than sending an empty string.
            if (dpSelection.Length > 0)
                parameters.Add(new SqlParameter("@Dep_Selection", dpSelection));

            if (ppSelection.Length > 0)
                parameters.Add(new SqlParameter("@PP_Selection", ppSelection));

            if (osSelection.Length > 0)
                parameters.Add(new SqlParameter("@OS_Selection", osSelection));
            if (productNo.Length > 0)
                parameters.Add(new SqlParameter("@Product_No", productNo));

            if (orderSel.Length > 0)
                parameters.Add(new SqlParameter("@Order_Selection", orderSel));
            ExecuteNonQuery("[dbo].[spAx_Std_GetOrderInfoGroupedByArticles]", parameters, CommandType.StoredProcedure, reportInfo.ClientId);
            return true;
        }
        /// <summary>
        /// Reads five filters, including the operator station, and passes them to the typed TAK
        /// builder in its positional order.
        /// </summary>
        public static bool CreateStdPdtTAKReport(ReportInfo reportInfo)
        {



            Dictionary<string, string> selDicParams = GetAllReportSelections(reportInfo);
            string selDicValue = string.Empty;
            string dpSelection = selDicParams.TryGetValue("Department.Department_Id", out selDicValue) ? selDicValue : string.Empty;
            string ppSelection = selDicParams.TryGetValue("ProdPlace.ProdPlace_Id", out selDicValue) ? selDicValue : string.Empty;
            // The TAK reports read their operator-station filter from the OperatorStation key and
            // their order filter from the order key.
            string osSelection = selDicParams.TryGetValue("OperatorStation.OperatorStation_Id", out selDicValue) ? selDicValue : string.Empty;
            string productNo = selDicParams.TryGetValue("Orders.ProductNo", out selDicValue) ? selDicValue : string.Empty;
            string orderSel = selDicParams.TryGetValue("Orders.Order_ID", out selDicValue) ? selDicValue : string.Empty;

            return CreateStdPdtTAKReport(reportInfo.ReportId, reportInfo.ClientId, reportInfo.DateTimeSelection.FromDate, reportInfo.DateTimeSelection.ToDate, reportInfo.Language, dpSelection,
                                         ppSelection, osSelection, productNo, orderSel);
        }
        /// <summary>
        /// Calls on this overload must pass empty strings, not null, for unused filters, since each
        /// one's Length is read.
        /// </summary>
        public static bool CreateStdPdtTAKReport(int reportId, int clientId, DateTime startDate, DateTime endDate, string language, string dpSelection = "", string ppSelection = "", string osSelection = "", string productNo = "", string orderSel = "")
        {

            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@starttime", startDate));
            parameters.Add(new SqlParameter("@endTime", endDate));
            parameters.Add(new SqlParameter("@Client_id", clientId));
            // Same omit-when-empty rule as the grouped-by-articles builder: e.g. dpSelection ""
            // sends no @Dep_Selection, while "3,5" sends it unchanged.
            if (dpSelection.Length > 0)
                parameters.Add(new SqlParameter("@Dep_Selection", dpSelection));

            if (ppSelection.Length > 0)
                parameters.Add(new SqlParameter("@PP_Selection", ppSelection));

            if (osSelection.Length > 0)
                parameters.Add(new SqlParameter("@OS_Selection", osSelection));
            if (productNo.Length > 0)
                parameters.Add(new SqlParameter("@Product_No", productNo));

            if (orderSel.Length > 0)
                parameters.Add(new SqlParameter("@Order_Selection", orderSel));
            // 4012 is in both this list and the branch below, so it gets @summed and still goes to
            // the orders-info procedure.
            if (reportId == 4007 || reportId == 4012 || reportId == 4067)
                parameters.Add(new SqlParameter("@summed", 1));
            if (reportId == 4070)
                parameters.Add(new SqlParameter("@getKG", 1));
            // Only 4042 and 4012 are localized; the summary path runs without localization, and
            // neither path sorts.
            if (reportId == 4042 || reportId == 4012)
            {
                ExecuteNonQuery("[dbo].[spAX_Std_GetOrdersInfo]", parameters, CommandType.StoredProcedure, clientId);
                LocalizeReportData(reportId, clientId, language);
            }
            else
                ExecuteNonQuery("[dbo].[spGetPDTTakSummary]", parameters, CommandType.StoredProcedure, clientId);
            return true;
        }
        #endregion TAK

        #region ADJUSTMENT

        /// <summary>
        /// Adjustment builder; it omits empty filters, and the report id is not sent or used for
        /// routing.
        /// </summary>
        public static bool CreatePdtAdjustmentReport(int reportId, int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string ppSelection = "", string productNo = "")
        {

            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@FromTime", startDate));
            parameters.Add(new SqlParameter("@ToTime", endDate));
            parameters.Add(new SqlParameter("@Client_id", clientId));
            // This procedure expects @Dp_Selection and @ProductNoSel, unlike the @Dep_Selection
            // and @Product_No names the TAK procedures take.
            if (dpSelection.Length > 0)
                parameters.Add(new SqlParameter("@Dp_Selection", dpSelection));

            if (ppSelection.Length > 0)
                parameters.Add(new SqlParameter("@PP_Selection", ppSelection));

            if (productNo.Length > 0)
                parameters.Add(new SqlParameter("@ProductNoSel", productNo));

            ExecuteNonQuery("[dbo].[spAX_Std_GetAjustSummary]", parameters, CommandType.StoredProcedure, clientId);

            return true;
        }

        #endregion ADJUSTMENT

        #region SCRAPPED

        public static bool CreatePdtScrapped(int reportId, int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string ppSelection = "", string osSelection = "", string productNo = "", string orderSel = "")
        {

            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@starttime", startDate));
            parameters.Add(new SqlParameter("@endTime", endDate));
            parameters.Add(new SqlParameter("@Client_id", clientId));

            if (dpSelection.Length > 0)
                parameters.Add(new SqlParameter("@Dep_Selection", dpSelection));

            if (ppSelection.Length > 0)
                parameters.Add(new SqlParameter("@PP_Selection", ppSelection));

            if (osSelection.Length > 0)
                parameters.Add(new SqlParameter("@OS_Selection", osSelection));
            if (productNo.Length > 0)
                parameters.Add(new SqlParameter("@Product_No", productNo));

            if (orderSel.Length > 0)
                parameters.Add(new SqlParameter("@Order_Id", orderSel));
            // The default procedure serves every id not matched in the switch; 4124, 4125 and 4126
            // each get their own variant procedure with the same parameters.
            string procedureName = "[dbo].[spGetPDTScrappedSummary]";
            switch (reportId)
            {
                case 4124:
                    procedureName = "dbo.spGetPDTScrappedSummaryRenmelin";
                    break;
                case 4125:
                    procedureName = "dbo.spGetPDTScrappedSummaryRenmelinM";
                    break;
                case 4126:
                    procedureName = "dbo.spGetPDTScrappedSummaryRenmelinArticle";
                    break;
            }
            ExecuteNonQuery(procedureName, parameters, CommandType.StoredProcedure , clientId);

            return true;
        }

        #endregion SCRAPPED

        #region GALVATEC

        /// <summary>
        /// Returns every operator-station id from the Id column; the cast to int throws if any
        /// value is DBNull or not an int.
        /// </summary>
        public static List<int> GetAllOsIds()
        {
            return GetDataTable("spAX_Std_GetAllOsIds", new List<SqlParameter>(), CommandType.StoredProcedure, 0).AsEnumerable().Select(r => (int)r["Id"]).ToList() ;
        }

        /// <summary>
        /// Resolves production-place, station and department lists to station ids through one
        /// procedure.
        /// </summary>
        public static List<int> GetOsList(string ppList, string osList, string depList, bool EmptyMeansAll = true)
        {
            List<SqlParameter> parameters = new List<SqlParameter>()
            {                
                new SqlParameter("@PP_List", ppList),
                new SqlParameter("@OS_List", osList),
                new SqlParameter("@Dep_List", depList),
            };

            List<int> retVal = GetDataTable("spAX_Std_GetOsList", parameters, CommandType.StoredProcedure, 0).AsEnumerable().Select(r => (int)r["Id"]).ToList();

            // With EmptyMeansAll (true by default), a filter that matches nothing widens to all
            // stations; if GetAllOsIds is also empty, the list stays empty.
            if (EmptyMeansAll && retVal.Count == 0)
                retVal.AddRange(GetAllOsIds());

            return retVal;
        }
        /// <summary>
        /// Runs the scrap procedure once per resolved station, then the totals procedure once for
        /// the client.
        /// </summary>
        public static bool CreatePdtScrappedGALVATEC(int reportId, int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string ppSelection = "", string osSelection = "", string productNo = "", string orderSel = "")
        {
            // GetOsList is called with its default, so a selection matching no station still loops
            // over every station id.
            foreach (int OS_Id in GetOsList(ppSelection, osSelection, dpSelection))
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@starttime", startDate));
                parameters.Add(new SqlParameter("@endTime", endDate));
                parameters.Add(new SqlParameter("@Client_id", clientId));
                // Only the station id and optional product number narrow each call; the department
                // and place filters act solely through the station list.
                parameters.Add(new SqlParameter("@OS_Id", OS_Id));

                if (productNo.Length > 0)
                    parameters.Add(new SqlParameter("@Product_No", productNo));

                ExecuteNonQuery("[dbo].[spAX_Cust_GALVATEC_GetPDTScrappedSummary]", parameters, CommandType.StoredProcedure, clientId);
            }
            // Sätt och hämta totals 
            List<SqlParameter> parametersTotal = new List<SqlParameter>();
            parametersTotal.Add(new SqlParameter("@Client_id", clientId));

            // Runs after the loop, even when no station was found and the loop did nothing; it
            // gets only the client id.
            ExecuteNonQuery("[dbo].[spAX_Cust_GALVATEC_GetPDTScrappedSummaryTotal]", parametersTotal, CommandType.StoredProcedure, clientId);


            // Returns true whenever all calls complete; no count of processed stations is passed
            // back.
            return true;
        }  

        #endregion GALVATEC
    }
}
