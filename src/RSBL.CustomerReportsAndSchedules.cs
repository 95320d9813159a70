using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using PDT.BL.Common.Extensions;
using PDT.BL.Common.Classes;

namespace RSBL
{
    public partial class RSBL
    {
        #region Get Statistics procedures

        #region Statistics specific querys
        /// <summary>
        /// Will create a Polaroverview
        /// </summary>
        /// <param name="reportId">The currently created reportid</param>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="dtgLocalization">The localization for the DTT-Group names.</param>
        /// <returns></returns>
        public static bool CreateCustPolarGetOverview(int reportId, int clientId, DateTime startDate, DateTime endDate, string dtgLocalization = "")
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@Now", DateTime.Now),
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate)
            };
            ExecuteNonQuery("[dbo].[spAX_Cust_Polar_RSOverview]", lstCustParameters, CommandType.StoredProcedure, clientId);
            // Localization runs after the procedure so it can act on the statistics the procedure
            // has just written.
            LocalizeDttypeGroupsOnPdtStat(clientId, dtgLocalization);
            return true;
        }

        /// <summary>
        /// Will create statistics for Calnetro Riktar-overview.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="osSelection"></param>
        /// <param name="productNo"></param>
        /// <param name="orderSel"></param>
        /// <returns></returns>
        public static bool CreateCustCalnetroOverviewRiktar(int clientId, DateTime startDate, DateTime endDate,
            string osSelection = "", string productNo = "", string orderSel = "")
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@OS_Selection", osSelection)
            };
            // Product and order filters are added only when non-empty so the procedure sees them
            // as unset; a null string here throws on Length.
            if (productNo.Length > 0)
            {
                lstCustParameters.Add(new SqlParameter("@Product_No", productNo));
            }
            if (orderSel.Length > 0)
            {
                lstCustParameters.Add(new SqlParameter("@Order_Selection", orderSel));
            }
            ExecuteNonQuery("[dbo].[spAx_Cust_Calnetro_GetOrderSummaryRiktar]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Will create the statistics based on the get-report Montering.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="osSelection"></param>
        /// <param name="productNo"></param>
        /// <param name="orderSel"></param>
        /// <returns></returns>
        public static bool CreateCustCalnetroOverviewMontering(int clientId, DateTime startDate, DateTime endDate,
            string osSelection = "", string productNo = "", string orderSel = "")
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@OS_Selection", osSelection)
            };
            // Same rule as the Riktar variant: empty filters are left out, and null throws on
            // Length.
            if (productNo.Length > 0)
            {
                lstCustParameters.Add(new SqlParameter("@Product_No", productNo));
            }
            if (orderSel.Length > 0)
            {
                lstCustParameters.Add(new SqlParameter("@Order_Selection", orderSel));
            }
            ExecuteNonQuery("[dbo].[spAx_Cust_Calnetro_GetOrderSummaryMontering]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Will create a statistic of a team grouped by work week.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="OSSel"></param>
        /// <param name="TeamId"></param>
        /// <returns></returns>
        public static bool CreateManHourWeeklyOnTeam_Fendatia(int clientId, DateTime startDate, DateTime endDate, string OSSel, int TeamId)
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@OS_sel", OSSel),
                new SqlParameter("@Team_Id", TeamId)
            };
            ExecuteNonQuery("[dbo].[spAx_Cust_Fendatia_GetManHoursWeeklyForTeam]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Will create a statistic of scarapped pieces in a certain order.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="OS_Id"></param>
        /// <returns></returns>
        public static bool CreatePdtScrappedCascades(int clientId, DateTime startDate, DateTime endDate, int OS_Id)
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@OS_Id", OS_Id),
            };
            ExecuteNonQuery("[dbo].[spAx_Cust_Cascades_GetScrappedByOrder]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Will create a statistic of scarapped pieces in a certain order.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="osSel"></param>
        /// <returns></returns>
        public static bool CreatePdtScrappedDallevo(int clientId, DateTime startDate, DateTime endDate, string osSel)
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@OsSel", osSel)
            };
            ExecuteNonQuery("[dbo].[spAx_Cust_Dallevo_GetScrappedByOrder]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Will create a Daily DTO report for morning team leads.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="deps">The department to group on.</param>
        /// <returns></returns>
        public static bool CreateDTOMorningTeamLeadReportSELBETIX(int clientId, DateTime startDate, DateTime endDate, string deps)
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@Deps", deps)
            };
            ExecuteNonQuery("[dbo].[spAX_Cust_SELBETIX_CreateDTOStatisticsDailyTrendForTeamLead]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Will create a DTO Alarm overview report for morning team leads.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="deps">The department to group on.</param>
        /// <returns></returns>
        public static bool CreateDTOAlarmReportSELBETIX(int clientId, DateTime startDate, DateTime endDate, string deps)
        {
            // The department list is split on commas with no trimming, so "1, 2" passes " 2" with
            // a leading space; an empty string yields one empty entry and still runs the procedure
            // once.
            var depList = deps.Split(',').ToList<string>();

            List<SqlParameter> lstCustParameters;
            foreach (var dep in depList)
            {
                Log.Info($"Adding department {dep}. (ClientId = {clientId}, Time range ({startDate} - {endDate})");
                // A new list is built on every pass because a SqlParameter can belong to only one
                // parameter collection at a time, so reusing the same objects across calls would
                // fail.
                lstCustParameters = new List<SqlParameter>();
                lstCustParameters.Add(new SqlParameter("@Client_Id", clientId));
                lstCustParameters.Add(new SqlParameter("@FromDate", startDate));
                lstCustParameters.Add(new SqlParameter("@ToDate", endDate));
                lstCustParameters.Add(new SqlParameter("@Deps", dep));

                // The procedure runs once per department, each call with its own fresh parameter
                // list; a failure partway leaves the earlier departments already written.
                ExecuteNonQuery("[dbo].[spAX_Cust_SELBETIX_CreateStatisticsByTopTenDTTypesAndOEE]", lstCustParameters, CommandType.StoredProcedure, clientId);
            }

            return true;
        }

        /// <summary>
        /// Will create a DTO Alarm Sum overview report for morning team leads.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="deps">The department to group on.</param>
        /// <returns></returns>
        public static bool CreateDTOAlarmSumReportSELBETIX(int clientId, DateTime startDate, DateTime endDate, string deps)
        {
            var lstCustParameters = new List<SqlParameter>();
            lstCustParameters.Add(new SqlParameter("@Client_Id", clientId));
            lstCustParameters.Add(new SqlParameter("@FromDate", startDate));
            lstCustParameters.Add(new SqlParameter("@ToDate", endDate));
            lstCustParameters.Add(new SqlParameter("@Deps", deps));
            ExecuteNonQuery("[dbo].[spAX_Cust_SELBETIX_CreateStatisticsByDTTypesAndAmounts]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Will create a Daily DTO report for morning team leads.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="deps">The department to group on.</param>
        /// <returns></returns>
        public static bool CreateDTOMorningMechanicsReportSELBETIX(int clientId, DateTime startDate, DateTime endDate, string deps)
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@Deps", deps)
            };
            ExecuteNonQuery("[dbo].[spAX_Cust_SELBETIX_CreateDTOStatisticsDailyTrend]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Creates a daily report for logbook Notes for all selected prodplaces
        /// </summary>
        /// <param name="clientId">Id of the client in the database</param>
        /// <param name="startDate">Start of the period</param>
        /// <param name="endDate">End of the period</param>
        /// <param name="ProdPlaceSel">comma spearated list of prodplace Ids</param>
        /// <param name="Departments">comma spearated list of department Ids</param>
        /// <param name="Teams">comma spearated list of team Ids</param>
        /// <param name="Signature">the signatur that should be displayed on the report</param>
        /// <param name="noteWithoutPP">if logbook notes without a prodplace-id should be included</param>
        /// <returns></returns>
        public static bool CreateLogBookReport(int clientId, DateTime startDate, DateTime endDate, string ProdPlaceSel, string Departments, string Teams, 
            string Signature,int noteWithoutPP)
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@ProdPlaceSel", ProdPlaceSel),
                new SqlParameter("@DepartmentSel", Departments),
                new SqlParameter("@TeamSel", Teams),
                new SqlParameter("@Signature", Signature),
                new SqlParameter("@ShowNotConnectedPP", noteWithoutPP)
            };
            ExecuteNonQuery("[dbo].[spAX_Std_GetLogBookNotesReport]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Will create an OM quality report.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="OrderIdSel">The selected order ids.</param>
        /// <param name="LotNoSel">The selected lot numbers.</param>
        /// <returns></returns>
        public static bool CreateOMReport_Fendatia(int clientId, DateTime startDate, DateTime endDate, string OrderIdSel,
            string LotNoSel)
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@OrderIdSel", OrderIdSel),
                new SqlParameter("@LotNoSel", LotNoSel)
            };
            ExecuteNonQuery("[dbo].[spAX_Std_GetOMQualityReport_Fendatia]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Will create a weekly goal value over specific prodplaces for DRAVEVIO according to AVA5053310
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="ppIds">comma sep list of prodplace ids. </param>
        /// <param name="weekNum">Theweeknumber to calculate the average from.</param>
        /// <returns></returns>
        public static bool CreateDRAVEVIOGoalWeekValues(int clientId, string ppIds, string weekNum)
        {
            List<SqlParameter> lstCustParameters= new List<SqlParameter>();
            lstCustParameters.Add(new SqlParameter("@Client_Id", clientId));
            lstCustParameters.Add(new SqlParameter("@ProdPlaceSel", ppIds));
            lstCustParameters.Add(new SqlParameter("@WeekNum", weekNum));
            ExecuteNonQuery("[dbo].[spAX_Cust_DRAVEVIO_GetGoalWeekValues]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Used to create a factory report for a certain or no department and then draw a day-graph over the whole factory from that data.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="Os_id">Operatorstation is</param>
        /// <returns></returns>
        public static bool PelroTra_CreateFactoryReport(int reportId, int clientId, DateTime startDate, DateTime endDate,
             int  Os_id, string localizationDttypeGroups = "")
        {
            List<SqlParameter> lstCustParameters = new List<SqlParameter>();
            lstCustParameters.Add(new SqlParameter("@Client_Id", clientId));
            lstCustParameters.Add(new SqlParameter("@FromDate", startDate));
            lstCustParameters.Add(new SqlParameter("@ToDate", endDate));
            lstCustParameters.Add(new SqlParameter("@Now", DateTime.Now));
            lstCustParameters.Add(new SqlParameter("@OperatorStation_id", Os_id));
            ExecuteNonQuery("[dbo].[spAx_Cust_PelroTra_GetFactoryReport]", lstCustParameters, CommandType.StoredProcedure, clientId);
            // Order matters: the factory data is written first, then group names are localized,
            // then sorting is applied for this report.
            LocalizeDttypeGroupsOnPdtStat(clientId, localizationDttypeGroups);
            AppySorting(clientId, reportId);
            return true;
        }

        /// <summary>
        /// Used to create a the weekly production report over the whole factory.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="osList">Comma separated list of OSs included</param>
        /// <returns></returns>
        public static bool PelroTra_CreateWeeklyReport(int clientId, DateTime startDate, DateTime endDate, string osList, string localizationDttypeGroups = "")
        {
            List<SqlParameter> lstCustParameters = new List<SqlParameter>();
            lstCustParameters.Add(new SqlParameter("@Client_Id", clientId));
            lstCustParameters.Add(new SqlParameter("@FromDate", startDate));
            lstCustParameters.Add(new SqlParameter("@ToDate", endDate));
            lstCustParameters.Add(new SqlParameter("@Now", DateTime.Now));
            lstCustParameters.Add(new SqlParameter("@OsList", osList));
            ExecuteNonQuery("[dbo].[spAx_Cust_PelroTra_GetWeeklyReport]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Used to create a factory report for a certain or no department and then draw a day-graph over the whole factory from that data.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="osList">Comma separated list of OSs included</param>
        /// <returns></returns>
        public static bool PelroTra_CreateShiftReport(int clientId, DateTime startDate, DateTime endDate, string osList, string localizationDttypeGroups = "")
        {
            List<SqlParameter> lstCustParameters = new List<SqlParameter>();
            lstCustParameters.Add(new SqlParameter("@Client_Id", clientId));
            lstCustParameters.Add(new SqlParameter("@FromDate", startDate));
            lstCustParameters.Add(new SqlParameter("@ToDate", endDate));
            lstCustParameters.Add(new SqlParameter("@Now", DateTime.Now));
            lstCustParameters.Add(new SqlParameter("@OsList", osList));
            ExecuteNonQuery("[dbo].[spAx_Cust_PelroTra_GetShiftReport]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }
        /// <summary>
        /// Creates the raw data for a SELBETIX alarm log report.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="DepartmentId"> comma sep list of departments </param>
        /// <param name="ProdPlaceId"> comma sep list of prodplaces </param>
        /// <returns></returns>
        public static bool CreateSELBETIXAlarmLogReport(int clientId, DateTime startDate, DateTime endDate, string DepartmentId = "",
            string ProdPlaceId = "")
        {
            var lstCustParameters = new List<SqlParameter>();
            lstCustParameters.Add(new SqlParameter("@Client_Id", clientId));
            lstCustParameters.Add(new SqlParameter("@FromDate", startDate));
            lstCustParameters.Add(new SqlParameter("@ToDate", endDate));
            lstCustParameters.Add(new SqlParameter("@Deps", DepartmentId));
            lstCustParameters.Add(new SqlParameter("@PPs", ProdPlaceId));
            ExecuteNonQuery("[dbo].[spAX_Cust_SELBETIX_CreateAlarmLogReport]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        public static bool CreateSELBETIXAlarmLogReport2(int clientId, DateTime startDate, DateTime endDate, string DepartmentId = "",
    string ProdPlaceId = "")
        {
            var lstCustParameters = new List<SqlParameter>();
            lstCustParameters.Add(new SqlParameter("@Client_Id", clientId));
            lstCustParameters.Add(new SqlParameter("@FromDate", startDate));
            lstCustParameters.Add(new SqlParameter("@ToDate", endDate));
            lstCustParameters.Add(new SqlParameter("@Deps", DepartmentId));
            lstCustParameters.Add(new SqlParameter("@PPs", ProdPlaceId));
            ExecuteNonQuery("[dbo].[spAX_Cust_SELBETIX_CreateAlarmLogReport2]", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Creates data for namplate capacity
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="startDate">The Time when a period starts</param>
        /// <param name="endDate">The time when a period end</param>
        /// <param name="selection"></param>
        public static bool GetGalmevoNamePlateCapacity(int clientId, DateTime startDate, DateTime endDate,Dictionary<string,string> selection)
        {
            List<SqlParameter> lstCustParameters = new List<SqlParameter>();
            lstCustParameters.Add(new SqlParameter("@Client_Id", clientId));
            lstCustParameters.Add(new SqlParameter("@FromTime", startDate));
            lstCustParameters.Add(new SqlParameter("@ToTime", endDate));
            // Each filter is sent only if its selection key is present; the keys must match these
            // table.column names exactly or the filter is silently ignored.
            if (selection.ContainsKey("Department.Department_Id"))
            {
                lstCustParameters.Add(new SqlParameter("@Department_Ids", selection["Department.Department_Id"]));
            }
            if (selection.ContainsKey("ProdPlace.ProdPlace_Id"))
            {
                lstCustParameters.Add(new SqlParameter("@Prodplace_Ids", selection["ProdPlace.ProdPlace_Id"]));
            }
            if (selection.ContainsKey("Orders.Order_ID"))
            {
                lstCustParameters.Add(new SqlParameter("@Order_Ids", selection["Orders.Order_ID"]));
            }
            if (selection.ContainsKey("Orders.ProductNo"))
            {
                lstCustParameters.Add(new SqlParameter("@ProductNums", selection["Orders.ProductNo"]));
            }



            ExecuteNonQuery("dbo.spAx_Cust_Galmevo_NamePlateCapacity", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        public static bool CreateMogulMelrariaRapport(int reportId, int clientId, List<string> listOfProdPlaces, string monthName)
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@ListOfProdPlaces", string.Join(",", listOfProdPlaces.ToArray())),
                new SqlParameter("@monthName", monthName),
            };
            ExecuteNonQuery("dbo.spAx_Cust_Mogul_GetMelrariaReport", lstCustParameters, CommandType.StoredProcedure, clientId);
            return true;
        }

        public static DataTable GetMogulMelrariaRapportColors(int clientId)
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
            };


            return GetDataTable("dbo.spAx_Cust_Mogul_GetMelrariaReportColors", lstCustParameters, CommandType.StoredProcedure, clientId);
        }




        #endregion

        /// <summary>
        /// Will get the rules that should start
        /// </summary>
        /// <returns></returns>
        public static List<AutoRule> GetActiveAutoRules()
        {
            // Called with client 0 and no parameters, so it reads schedules across all clients.
            var resultTable = GetDataTable("[dbo].spAx_Std_RS_ScheduleActiveGet", (List<KeyValuePair<string, object>>)null, CommandType.StoredProcedure, 0);

            List<AutoRule> result = new List<AutoRule>();
            foreach (DataRow dr in resultTable.Rows)
            {
                // Each row is read inside its own try, so a row with a null in a non-nullable
                // column or an unconvertible value is logged and skipped while the remaining
                // schedules still load.
                try
                {
                    int ScheduleId = dr.Field<int>("ScheduleId");
                    int CustomReportId = dr.Field<int>("CustomReportId");
                    bool Active = dr.Field<bool>("Active");
                    bool UseCustomSchedule = dr.Field<bool>("UseCustomSchedule");
                    string language = dr.Field<string>("Language");
                    string culture = dr.Field<string>("Culture");
                    // A schedule with no stored culture falls back to the culture of the thread
                    // doing the read, so the same row can resolve differently on different
                    // machines.
                    if (string.IsNullOrEmpty(culture))
                    {
                        culture = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
                    }

                    string Subject = dr.Field<string>("Subject");
                    string Extra = dr.Field<string>("Extra");

                    int IntervalValue = dr.Field<int>("IntervalValue");
                    int IntervalId = dr.Field<int>("IntervalId");
                    // These columns are read straight into enums; a value with no matching member
                    // still converts and is kept as a raw number.
                    RepeatInterval IntervalTypeId = dr.Field<RepeatInterval>("IntervalTypeId");
                    DaySequence IntervalSubTypeId = dr.Field<DaySequence>("IntervalSubtypeId");
                    int StartTime = dr.Field<int>("StartTime");
                    Frequency freq = new Frequency(IntervalId, IntervalTypeId, IntervalSubTypeId, IntervalValue, StartTime);

                    DestinationType destinationType = dr.Field<DestinationType>("DestinationTypeId");
                    string DestinationAdress = dr.Field<string>("DestinationAdress");
                    List<string> addressList = new List<string>();
                    // Addresses are separated by semicolons; a blank or whitespace-only value
                    // gives an empty list instead of a single empty address. Entries are not
                    // trimmed.
                    if (!string.IsNullOrWhiteSpace(DestinationAdress))
                    {
                        addressList = new List<string>(DestinationAdress.Split(';'));
                    }
                    ReportDestination dest = new ReportDestination(destinationType, addressList);

                    // Read as a non-nullable DateTime, so a null LastProcessedTime throws and the
                    // whole row is skipped by the catch below.
                    DateTime lastProcessedTime = dr.Field<DateTime>("LastProcessedTime");
                    string timeZoneId = dr.Field<string>("TimeZoneId");

                    AutoRule rule = new AutoRule(ScheduleId, CustomReportId, freq, Active, dest, UseCustomSchedule, Subject, Extra, language, culture, lastProcessedTime, timeZoneId);

                    result.Add(rule);

                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                }
            }

            return result;
        }

        public static void SetAutoRuleLastProcessedTime(int scheduleId, DateTime time)
        {
            List<SqlParameter> plist = new List<SqlParameter>();
            plist.Add(new SqlParameter("@ScheduleId", scheduleId));
            plist.Add(new SqlParameter("@LastProcessedTime", time));
            ExecuteNonQuery("dbo.spAx_Std_RS_Schedule_SetLastProcessedTime", plist, CommandType.StoredProcedure, 0);
        }

        /// <summary>
        /// Will get a list of reports to show to the user.
        /// </summary>
        /// <returns></returns>
        public static DataTable GetScheduledActiveReports(string user_id)
        {
            var lstCustParameters = new List<SqlParameter>();
            // An empty or null user id leaves @User_id out entirely, so the procedure runs with
            // its default for that parameter.
            if (!string.IsNullOrEmpty(user_id))
            {
                lstCustParameters.Add(new SqlParameter("@User_id", user_id));
            }
            return GetDataTable("[dbo].spAx_Std_RS_ScheduleReportsGet", lstCustParameters, CommandType.StoredProcedure, 0);
        }

        public static DataTable GetScheduledReportById(int scheduleId)
        {
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@ScheduleId", scheduleId)
            };
            return GetDataTable("[dbo].spAx_Std_RS_ScheduleReportGetById", lstCustParameters, CommandType.StoredProcedure, 0);
        }

        /// <summary>
        /// Will get a list of all reports to show to the user.
        /// </summary>
        /// <returns></returns>
        public static List<ReportRule> GetCustomReportSchedule(int? CustomReportId = null)
        {
            // A null id is sent as 0, which the procedure receives in place of a missing filter.
            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@CustomReportId", CustomReportId ?? 0)
            };
            // Every returned row is mapped through ReportRule.FromDataRow; unlike the active-rule
            // reader there is no per-row catch, so one bad row makes the whole call throw.
            return GetDataTable("[dbo].spAx_Std_CustomReportScheduleGet", lstCustParameters, CommandType.StoredProcedure, 0).Select().Select(r => ReportRule.FromDataRow(r)).ToList();
        }

        public static bool AddScheduledReport(int CustomReportId, IntervalType interval, IntervalType IntervalSubType, string intervalValue, DateTime starttime, Destination destinationType, string address, string subject, string extra, bool status, bool useCustomSchedule,
            string timezoneId, DateTime lastProcessedTime, string Culture = "", string Language = "")
        {
            var lstCustParameters = new List<SqlParameter>();

            lstCustParameters.Add(new SqlParameter("@CustomReportId", CustomReportId));
            lstCustParameters.Add(new SqlParameter("@IntervalType", interval));
            lstCustParameters.Add(new SqlParameter("@IntervalValue", intervalValue));
            lstCustParameters.Add(new SqlParameter("@IntervalSubType", IntervalSubType));
            // The start time is stored as an hhmm integer and seconds are dropped; for example
            // 07:05 becomes 7 * 100 + 5 = 705 and 23:59 becomes 2359.
            int startTimeNumber = starttime.Hour * 100 + starttime.Minute;
            lstCustParameters.Add(new SqlParameter("@StartTime", startTimeNumber)); //Timeformat as numeric

            lstCustParameters.Add(new SqlParameter("@DestinationType", destinationType));
            lstCustParameters.Add(new SqlParameter("@Address", address));
            lstCustParameters.Add(new SqlParameter("@Subject", subject));
            lstCustParameters.Add(new SqlParameter("@Extra", extra));
            lstCustParameters.Add(new SqlParameter("@Status", status));
            lstCustParameters.Add(new SqlParameter("@UseCustomSchedule", useCustomSchedule));
            // Culture and Language are sent only when non-empty, so the procedure's own defaults
            // apply otherwise.
            if (!string.IsNullOrEmpty(Culture))
            {
                lstCustParameters.Add(new SqlParameter("@Culture", Culture));
            }
            if (!string.IsNullOrEmpty(Language))
            {
                lstCustParameters.Add(new SqlParameter("@Language", Language));
            }

            lstCustParameters.Add(new SqlParameter("@TimeZoneId", timezoneId));
            lstCustParameters.Add(new SqlParameter("@LastProcessedTime", lastProcessedTime));

            // Success is reported only when ExecuteNonQuery returns exactly 0, so the result
            // depends on what that call returns for this procedure rather than on a row count
            // above zero.
            return (int)ExecuteNonQuery("[dbo].spAx_Std_RS_ScheduleReportAdd", lstCustParameters, CommandType.StoredProcedure, 0) == 0;
        }

        public static bool UpdateScheduledReport(int ScheduleId, int CustomReportId, IntervalType interval, IntervalType IntervalSubType, string intervalValue, DateTime starttime, Destination destinationType, string address, string subject, string extra, bool status, bool useCustomSchedule,
            string timezoneId, DateTime lastProcessedTime, string Culture = "", string Language = "")
        {
            var lstCustParameters = new List<SqlParameter>();
            lstCustParameters.Add(new SqlParameter("@ScheduleId", ScheduleId));
            lstCustParameters.Add(new SqlParameter("@CustomReportId", CustomReportId));
            lstCustParameters.Add(new SqlParameter("@IntervalType", interval));
            lstCustParameters.Add(new SqlParameter("@IntervalValue", intervalValue));
            lstCustParameters.Add(new SqlParameter("@IntervalSubType", IntervalSubType));
            // Same hhmm packing as when adding a schedule: 14:30 becomes 1430, with seconds
            // ignored.
            int startTimeNumber = starttime.Hour * 100 + starttime.Minute;
            lstCustParameters.Add(new SqlParameter("@StartTime", startTimeNumber)); //Timeformat as numeric

            lstCustParameters.Add(new SqlParameter("@DestinationType", destinationType));
            lstCustParameters.Add(new SqlParameter("@Address", address));
            lstCustParameters.Add(new SqlParameter("@Subject", subject));
            lstCustParameters.Add(new SqlParameter("@Extra", extra));
            lstCustParameters.Add(new SqlParameter("@Status", status));
            lstCustParameters.Add(new SqlParameter("@UseCustomSchedule", useCustomSchedule));
            // Empty Culture or Language is omitted so the stored values or procedure defaults are
            // left to the procedure.
            if (!string.IsNullOrEmpty(Culture))
            {
                lstCustParameters.Add(new SqlParameter("@Culture", Culture));
            }
            if (!string.IsNullOrEmpty(Language))
            {
                lstCustParameters.Add(new SqlParameter("@Language", Language));
            }
            lstCustParameters.Add(new SqlParameter("@TimeZoneId", timezoneId));
            lstCustParameters.Add(new SqlParameter("@LastProcessedTime", lastProcessedTime));

            // As with adding, true means ExecuteNonQuery returned 0; any other value is reported
            // as failure.
            return (int)ExecuteNonQuery("[dbo].spAx_Std_RS_ScheduleReportUpdate", lstCustParameters, CommandType.StoredProcedure, 0) == 0;
        }

        public static void RemoveScheduledReport(int scheduleId)
        {

            var lstCustParameters = new List<SqlParameter>
            {
                new SqlParameter("@ScheduleId", scheduleId)
            };
            ExecuteNonQuery("[dbo].spAx_Std_RS_ScheduleReportDelete", lstCustParameters, CommandType.StoredProcedure, 0);
        }

        public static void LogReportSQL(string spName, List<SqlParameter> parameters, int ClientId,string strGetData)
        {
            string parametersString = "";
            if (parameters != null)
            {
                foreach (SqlParameter param in parameters)
                {
                    // Values are formatted with their default string form; a null value prints as
                    // empty.
                    parametersString += $"{param.ParameterName} = {param.Value}, ";
                }
                // TrimEnd removes any trailing commas and spaces as characters, not just the final
                // ", " separator, so a last value ending in a comma or space is shortened too.
                parametersString = parametersString.TrimEnd(", ".ToCharArray());
            }
                Log.InfoFormat("{0}: ({1}) {2} {3}", ClientId, strGetData, spName, parametersString);
        }

        public static void LogDebug(string message)
        {
            Log.Debug(message);
        }

        public static void LogReportException(Exception ex,int ClientId)
        {
                Log.ErrorFormat("{0}: {1}", ClientId, ex.Message);
        }


        /// <summary>
        /// Updates the client id for temporary DTT Groups that was created at backup extraction.
        /// </summary>
        /// <param name="oldClient_id"></param>
        /// <param name="newClient_id"></param>
        /// <returns></returns>
        public static int UpdateClientIdForTempDttypeGroup(int oldClient_id, int newClient_id)
        {
            var lstCustParameters = new List<SqlParameter>()
            {
                new SqlParameter("@OldClient_id", oldClient_id ),
                new SqlParameter("@NewClient_id", newClient_id),
            };

            // Returns whatever ExecuteNonQuery yields for this procedure, cast to int.
            return (int)ExecuteNonQuery("dbo.spAx_Std_TempDTTypeGroupUpdateClientId", lstCustParameters, CommandType.StoredProcedure, 0);
        }


        #endregion

    }

}
