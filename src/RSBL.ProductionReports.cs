/*
 * Turns report filter inputs into SQL parameter lists and runs one stored procedure per report,
 * mostly through ExecuteNonQuery. Those methods read no rows back and return true, so any failure
 * from the database reaches the caller as an exception. The exceptions are the three downtime and
 * amount methods, which catch errors and return false. Some methods pass an optional filter only
 * when it is non-empty, while others always send every filter, including empty strings. A few
 * follow the procedure with LocalizeReportData or AppySorting for the same client, so those calls
 * always run after the procedure has finished. GetLabelData_TB and
 * GetGoalAvailabilityForPPFromPDTStat return data instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
namespace RSBL
{
    public partial class RSBL
    
    {

         

        /// <summary>
        /// Always sends the time window and client, and adds each of the four optional selections
        /// only when it is non-empty, so the procedure uses its own defaults for missing filters.
        /// The Length checks mean a null selection throws NullReferenceException instead of being
        /// skipped.
        /// </summary>
        public static bool CreatePdtScrappedRework(int reportId, int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string ppSelection = "", string osSelection = "", string productNo="",string orderSel="")
        {
            List<SqlParameter> paras = new List<SqlParameter>();

            paras.Add(new SqlParameter("@starttime", startDate));
            paras.Add(new SqlParameter("@endTime", endDate));
            paras.Add(new SqlParameter("@Client_id", clientId));

            if (dpSelection.Length > 0)
            {
                paras.Add(new SqlParameter("@Dep_Selection", dpSelection));
            }
            if (ppSelection.Length > 0)
            {
                paras.Add(new SqlParameter("@PP_Selection", ppSelection));
            }
            if (osSelection.Length > 0)
            {
                paras.Add(new SqlParameter("@OS_Selection", osSelection));
            }
            if (productNo.Length>0) 
            {
                paras.Add(new SqlParameter("@Product_No",productNo));
            }
            // clientId is passed twice: once as the @Client_id procedure parameter and once as the
            // ExecuteNonQuery argument.
            ExecuteNonQuery("[dbo].[spGetPDTAdjustListSummary]", paras, CommandType.StoredProcedure, clientId);

            // The result is constant, so a caller can detect a failure only through an exception
            // thrown by ExecuteNonQuery.
            return true;
        }

        /// <summary>
        /// Builds a report for exactly one production place, so ppSelection must hold a single
        /// integer.
        /// </summary>
        public static bool CreatePDTProdReport(int clientId, DateTime startDate, DateTime endDate, string ppSelection)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@Client_Id", clientId));
            // int.Parse throws when the value is not one integer: "12" becomes 12, but "12,13" or
            // "" raises FormatException and null raises ArgumentNullException, before any database
            // call is made.
            paras.Add(new SqlParameter("@PP_Id", int.Parse(ppSelection)));
            paras.Add(new SqlParameter("@FromTime", startDate));
            paras.Add(new SqlParameter("@ToTime", endDate));

            ExecuteNonQuery("[dbo].[spAx_Cust_Leaf_PDTProdReportGet]", paras, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Has no date range; the procedure gets the client, an optional place selection and the
        /// ordering flag.
        /// </summary>
        public static bool CreateStdPdtDType(int reportId, int clientId, string language, string ppSelection = "", bool userProdPlaceOrder = false)
        {
            List<SqlParameter> paras = new List<SqlParameter>();

            paras.Add(new SqlParameter("@Client_Id", clientId));
            // Uses IsNullOrEmpty, so unlike the Length checks elsewhere, a null ppSelection is
            // skipped here instead of throwing.
            if (!string.IsNullOrEmpty(ppSelection))
            {
                paras.Add(new SqlParameter("@ProdPlaceSel", ppSelection));
            }
            // The flag is always sent, so false is passed explicitly rather than left to a
            // procedure default.
            paras.Add(new SqlParameter("@UseProdPlaceOrder", userProdPlaceOrder));

            ExecuteNonQuery("[dbo].[spGetPDTDType]", paras, CommandType.StoredProcedure, clientId);

            // Localization runs only after the procedure call returns without throwing.
            LocalizeReportData(reportId, clientId, language);
            return true;
        }


        /// <summary>
        /// Each optional selection is added only when non-empty, so a null argument throws on its
        /// Length check. The steps then run in a fixed order: procedure, localization and, for two
        /// report ids, sorting.
        /// </summary>
        public static bool CreateStdPdtReport(int reportId, int clientId, DateTime startDate, DateTime endDate, string language, string ppSelection = "", string dttypeGroupSelection = "", string orderNoSelection = "", string dttypeSelection = "", string teamSelection = "", bool dtoWithNote = false, string ProductNoSelection = "")
        {
            List<SqlParameter> paras = new List<SqlParameter>();

            paras.Add(new SqlParameter("@fromDate", startDate));
            paras.Add(new SqlParameter("@endDate", endDate));
            paras.Add(new SqlParameter("@Client_id", clientId));
            if (ppSelection.Length > 0)
            {
                paras.Add(new SqlParameter("@ProdPlaceSel", ppSelection));
            }
            if (dttypeGroupSelection.Length > 0)
            {
                paras.Add(new SqlParameter("@DttypeGroupSel", dttypeGroupSelection));
            }
            if (dttypeSelection.Length > 0)
            {
                paras.Add(new SqlParameter("@DttypeSel", dttypeSelection));
            }
            if (orderNoSelection.Length > 0)
            {
                paras.Add(new SqlParameter("@OrderNoSel", orderNoSelection));
            }
            if (ProductNoSelection.Length > 0)
            {
                paras.Add(new SqlParameter("@ProductNoSel ", ProductNoSelection));
            }

            if (teamSelection.Length > 0)
            {
                paras.Add(new SqlParameter("@TeamSel", teamSelection));
            }
            // Only report 4064 gets @ShowOrder. The type is given as SqlDbType.Bit and the value
            // is set separately because passing a literal 0 straight to the SqlParameter
            // constructor would bind to its SqlDbType overload instead of a value.
            if (reportId == 4064)
            {
                paras.Add(new SqlParameter("@ShowOrder", SqlDbType.Bit) { Value = 0 });
            }
            // @DtoWithNote is always sent, whatever its value.
            paras.Add(new SqlParameter("@DtoWithNote", dtoWithNote));
            ExecuteNonQuery("[dbo].[spGetPDTType]", paras, CommandType.StoredProcedure, clientId);
            LocalizeReportData(reportId, clientId, language);
            
            // Sorting applies only to reports 4002 and 4003 and runs last, after the procedure and
            // localization have both completed.
            if (reportId == 4002 || reportId == 4003)
            {
                AppySorting(clientId, reportId);
            }
            return true;
        }

        /// <summary>
        /// Unlike the methods above, every filter is always sent here, even when it is an empty
        /// string, so the procedure must handle empty selections itself.
        /// </summary>
        public static bool CreatePeriodicReportSummed(int repId, int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string ppSelection = "", string selPeriod = "DAY", int selection = 0, int Last6Month = 0, int? FirstDayOfWeek = null)
        {
            var paras = new List<SqlParameter>{
                new SqlParameter("@Client_id", clientId),               
                new SqlParameter("@fromTime", startDate),            
                new SqlParameter("@toTime", endDate),   
                new SqlParameter("@PeriodType", selPeriod),   
                new SqlParameter("@DP_sel", dpSelection),       
                new SqlParameter("@PP_sel", ppSelection),                 
                new SqlParameter("@Selection", selection),                
                new SqlParameter("@last6month", Last6Month),
                new SqlParameter("@FirstDayOfWeek", (FirstDayOfWeek != null)?FirstDayOfWeek:Convert.DBNull)
            };
            // Only report 4135 adds @UseMaxCycleTime; every other report id leaves it to the
            // procedure default.
            if (repId == 4135)
            {
               paras.Add(new SqlParameter("@UseMaxCycleTime", true));
            }
            ExecuteNonQuery("dbo.spAx_Std_GetPeriodicOeeReportSummed", paras, CommandType.StoredProcedure, clientId);
   
            return true;
        }
        public static bool CreatePeriodicReportSummedOEELosses(int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string ppSelection = "", string selPeriod = "DAY", int? FirstDayOfWeek = null)
        {
            var paras = new List<SqlParameter>
            {
                new SqlParameter("@Client_id", clientId),
                new SqlParameter("@fromTime", startDate),
                new SqlParameter("@toTime", endDate),
                new SqlParameter("@PeriodType", selPeriod),
                new SqlParameter("@DP_sel", dpSelection),
                new SqlParameter("@PP_sel", ppSelection),
                new SqlParameter("@FirstDayOfWeek", (FirstDayOfWeek != null)?FirstDayOfWeek:Convert.DBNull)
            };

            ExecuteNonQuery("dbo.spAx_Cust_DRAVEVIO_GetPeriodicOeeReportSummed", paras, CommandType.StoredProcedure, clientId);
            return true;
        }
        public static bool CreatePeriodicReportSummedBritevik(int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string ppSelection = "", string selPeriod = "DAY", int selection = 0, int? FirstDayOfWeek = null)
        {
            var paras = new List<SqlParameter>
            {
                new SqlParameter("@Client_id", clientId),
                new SqlParameter("@fromTime", startDate),
                new SqlParameter("@toTime", endDate),
                new SqlParameter("@PeriodType", selPeriod),
                new SqlParameter("@DP_sel", dpSelection),
                new SqlParameter("@PP_sel", ppSelection),
                new SqlParameter("@Selection", selection),
                new SqlParameter("@ShowRiggTime", true),
                new SqlParameter("@FirstDayOfWeek", (FirstDayOfWeek != null)?FirstDayOfWeek:Convert.DBNull)
            };

            ExecuteNonQuery("dbo.spAx_Std_GetPeriodicOeeReportSummed", paras, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Returns the label data as a DataSet instead of running a non-query. The order id is
        /// always sent, and the batch id only when it is positive, so 0 or a negative id falls back
        /// to the procedure default.
        /// </summary>
        public static DataSet GetLabelData_TB(int Order_ID, int OrderBatch_Id = 0)
        {
            var paras = new List<SqlParameter> { new SqlParameter("@Order_Id", Order_ID) };
            if (OrderBatch_Id > 0)
                paras.Add(new SqlParameter("@OrderBatch_Id", OrderBatch_Id));
            return GetDataSet("[dbo].[spAx_Cust_Jaldator_GetLabelData]", paras, CommandType.StoredProcedure, true, 0);
        }

        /// <summary>
        /// Wraps both the procedure and localization in one try block. If the procedure throws,
        /// localization is skipped; an exception from either call makes the method return false
        /// instead of propagating.
        /// </summary>
        public static bool CreateDowntimeReport(int reportId, int clientId, DateTime startDate, DateTime endDate, string language, string ppSelection, string err = null)
        {
            var paras = new List<SqlParameter>
            {
                new SqlParameter("@Client_id", clientId),               
                new SqlParameter("@FromDate", startDate),            
                new SqlParameter("@EndDate", endDate),  
                new SqlParameter("@ProdPlaceSel", ppSelection)  
            };

            try
            {
                ExecuteNonQuery("dbo.spAX_Std_GetPDTStatDowntimes", paras, CommandType.StoredProcedure, clientId);
                LocalizeReportData(reportId, clientId, language);
            }
            catch (Exception e)
            {
                // err is an ordinary by-value parameter, so the message assigned here stays local
                // to the method.
                err = e.Message;
                return false;
            }

            return true;
        }

        public static bool CreateAmountReport(int reportId, int clientId, DateTime startDate, DateTime endDate, string language, string ppSelection, string err = null)
        {
            var paras = new List<SqlParameter>
            {
                new SqlParameter("@Client_id", clientId),               
                new SqlParameter("@FromDate", startDate),            
                new SqlParameter("@ToDate", endDate),  
                new SqlParameter("@ProdPlaceSel", ppSelection)  
            };

            try
            {
                ExecuteNonQuery("dbo.spAX_Std_GetPDTProdAmountSummary", paras, CommandType.StoredProcedure, clientId);
                LocalizeReportData(reportId, clientId, language);
            }
            catch (Exception e)
            {
                err = e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same as CreateAmountReport, but the results are grouped by team, there is no err
        /// parameter and the exception is discarded.
        /// </summary>
        public static bool CreateAmountReportTeam(int reportId, int clientId, DateTime startDate, DateTime endDate, string language, string ppSelection)
        {
            var paras = new List<SqlParameter>
            {
                new SqlParameter("@Client_id", clientId),               
                new SqlParameter("@FromDate", startDate),            
                new SqlParameter("@ToDate", endDate),  
                new SqlParameter("@ProdPlaceSel", ppSelection)  
            };

            try
            {
                ExecuteNonQuery("dbo.spAX_Std_GetPDTProdAmountSummaryByTeams", paras, CommandType.StoredProcedure, clientId);
                LocalizeReportData(reportId, clientId, language);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static bool CreateWeeklyPpaReport(int report_id, int clientId, DateTime startDate, DateTime endDate, string ppSelection = "", int weeklySummed = 0, int? FirstDayOfWeek = null)
        {
            // Only the time of day of the configured week start is used, and it is split into
            // hours and minutes: a start of 06:30 sends 6 and 30, and any seconds are dropped.
            TimeSpan startTime = GetStartTimeOfWeekFromSettings().TimeOfDay;
            var paras = new List<SqlParameter>();

            paras.Add(new SqlParameter("@Now", DateTime.Now));
            paras.Add(new SqlParameter("@Client_Id", clientId));
            paras.Add(new SqlParameter("@FromDate", startDate));
            paras.Add(new SqlParameter("@ToDate", endDate));
            paras.Add(new SqlParameter("@ProdPlaceSel", ppSelection));
            paras.Add(new SqlParameter("@WeeklySummed", weeklySummed));
            paras.Add(new SqlParameter("@FirstDayOfWeek", (FirstDayOfWeek != null)?FirstDayOfWeek:Convert.DBNull));
            paras.Add(new SqlParameter("@startTimeHours", startTime.Hours));
            paras.Add(new SqlParameter("@startTimeMinutes", startTime.Minutes));

            // Reports 4015, 4016 and 4088 set @useTempDttypeGroups to 1; other report ids do not
            // send it.
            if (report_id == 4015 || report_id == 4016 ||report_id == 4088 )
            {
                paras.Add(new SqlParameter("@useTempDttypeGroups", 1));
            }

            ExecuteNonQuery("[dbo].[spAX_Std_fn_GetPDTWeeklyRep]", paras, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Both possible procedures receive the same five parameters, and an empty place or article
        /// filter is still sent as an empty string.
        /// </summary>
        public static bool CreateOEEReport(int reportId, int clientId, DateTime startDate, DateTime endDate, string ppSelection = "", string productNoSelection = "")
        {
            var paras = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@ProdPlaceSel", ppSelection),
                new SqlParameter("@ArticleNo", productNoSelection)
            };

            // Report 4073 uses the team variant of the procedure; every other report id uses the
            // plain one.
            string command = reportId == 4073 ? "[dbo].[spAX_Std_GetOEE4OrdersTeams]" : "[dbo].[spAX_Std_GetOEE4Orders]";

            ExecuteNonQuery(command, paras, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// A single call with every filter always sent. reportId does not affect which parameters
        /// or procedure are used.
        /// </summary>
        public static bool CreateSELBETIXCycleReport(int reportId, int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string ppSelection = "")
        {
            List<SqlParameter> paras = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@ProdPlaceSel", ppSelection),
                new SqlParameter("@DepartmentSel", dpSelection)
            };

            ExecuteNonQuery("dbo.spAx_Cust_SELBETIX_GetCycleReport", paras, CommandType.StoredProcedure, clientId);

            return true;
        }

        /// <summary>
        /// Like the cycle report, but it also sends the current local time and the downtime group
        /// and type filters, each always included even when empty.
        /// </summary>
        public static bool CreateSELBETIXWeeksReport(int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string ppSelection = "", string dtgSelection = "", string dttypeSelection = "")
        {
            List<SqlParameter> paras = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@Now", DateTime.Now),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),
                new SqlParameter("@ProdPlaceSel", ppSelection),
                new SqlParameter("@DepartmentSel", dpSelection),
                new SqlParameter("@DTGroupSel", dtgSelection),
                new SqlParameter("@DTTypeSel", dttypeSelection)
            };

            ExecuteNonQuery("dbo.spAx_Cust_SELBETIX_GetWeeksReport", paras, CommandType.StoredProcedure, clientId);

            return true;
        }

        /// <summary>
        /// Sends the place and department selections as table-valued parameters instead of
        /// delimited strings, building each table with CreateDataTable.
        /// </summary>
        public static bool CreateSELBETIXCycleReportForTransportAndProcess(int reportId, int clientId, DateTime startDate, DateTime endDate, List<string> ppSelection = null, List<string> dpSelection = null)
        {
            // A null or empty list becomes a table with no rows. The filter is then sent as an
            // empty table rather than as NULL.
            DataTable ppTable = CreateDataTable(ppSelection);
            DataTable dpTable = CreateDataTable(dpSelection);

            var paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@Client_Id", clientId));
            paras.Add(new SqlParameter("@fromTime", startDate));
            paras.Add(new SqlParameter("@toTime", endDate));

            var prodPlaceSel = new SqlParameter("@ProdPlaceSel", ppTable);
            // Structured marks the value as a table-valued parameter. TypeName names the server
            // table type whose single column the one-column DataTable must line up with.
            prodPlaceSel.SqlDbType = SqlDbType.Structured;
            prodPlaceSel.TypeName = "utAX_Cust_ReportFilterProdPlaceId";

            var depSel = new SqlParameter("@DepartmentSel", dpTable);
            depSel.SqlDbType = SqlDbType.Structured;
            depSel.TypeName = "utAX_Cust_ReportFilterDepartmentId";

            paras.Add(prodPlaceSel);
            paras.Add(depSel);

            ExecuteNonQuery("dbo.spAx_Cust_SELBETIX_GetCycleReportForProcessAndTransport", paras, CommandType.StoredProcedure, clientId);
            return true;
        }

        /// <summary>
        /// Builds a one-column DataTable with one row per string, in list order, keeping
        /// duplicates. The column gets the default name and string type that
        /// DataColumnCollection.Add() supplies.
        /// </summary>
        private static DataTable CreateDataTable(List<string> listOfSelections)
        {
            DataTable resultTable = new DataTable();
            resultTable.Columns.Add();

            // A null list and an empty list both give a table with its single column and zero
            // rows.
            if (listOfSelections != null && listOfSelections.Any())
            {

                foreach (string selection in listOfSelections)
                {
                    resultTable.Rows.Add(selection);
                }
            }

            return resultTable;
        }

        /// <summary>
        /// Like CreatePDTProdReport, ppSelection must parse as one integer, or int.Parse throws
        /// before any database call is made.
        /// </summary>
        public static bool CreatePDTSpeedReportDravevio(int clientId, DateTime startDate, DateTime endDate, string ppSelection, string SpeedUnit)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@Client_Id", clientId));
            paras.Add(new SqlParameter("@PPID", int.Parse(ppSelection)));
            paras.Add(new SqlParameter("@BegTime", startDate));
            paras.Add(new SqlParameter("@EndTime", endDate));
            paras.Add(new SqlParameter("@SpeedUnit", SpeedUnit));

            ExecuteNonQuery("[dbo].[spAx_Cust_Dravevio_PdtSpeedGet]", paras, CommandType.StoredProcedure, clientId);
            return true;
        }
        /// <summary>
        /// Takes either a production place or an order, never both. The place wins whenever it
        /// parses as an integer; otherwise the order id is tried.
        /// </summary>
        public static bool CreatePDTSpeedReport(int clientId, DateTime startDate, DateTime endDate, string ppSelection, string Order_Id, string SpeedUnit)
        {
            var paras = new List<SqlParameter>();
            int result;
            // ppSelection "5" with Order_Id "57" sends only @PPID 5. ppSelection "abc" with
            // Order_Id "57" sends @OrderId 57. If neither parses, the method returns false without
            // touching the database.
            if (!string.IsNullOrEmpty(ppSelection) && int.TryParse(ppSelection, out result))
            {
                paras.Add(new SqlParameter("@PPID", result));
            }
            else if (!string.IsNullOrEmpty(Order_Id) && int.TryParse(Order_Id, out result))
            {
                paras.Add(new SqlParameter("@OrderId", result));
            }
            else
            {
                return false;
            }
            // The shared parameters are added only after one of the two ids has been chosen, so
            // the early false return builds nothing more.
            paras.Add(new SqlParameter("@Client_Id", clientId));
            paras.Add(new SqlParameter("@BegTime", startDate));
            paras.Add(new SqlParameter("@EndTime", endDate));
            paras.Add(new SqlParameter("@SpeedUnit", SpeedUnit));

            ExecuteNonQuery("[dbo].[spAx_Std_PdtSpeedGet]", paras, CommandType.StoredProcedure, clientId);
            return true;
        }
        /// <summary>
        /// All filters are passed as given; a null orders or products value gives a SqlParameter
        /// with a null Value, which ADO.NET does not send.
        /// </summary>
        public static bool CreateCycleDataReport(int clientId, DateTime startDate, DateTime endDate, string ppSelection, string orders, string products)
        {
            var paras = new List<SqlParameter>();

            // The client is named @ClientId here, without the underscore the other procedures use.
            paras.Add(new SqlParameter("@ClientId", clientId));
            paras.Add(new SqlParameter("@ProdPlaceSel", ppSelection));
            paras.Add(new SqlParameter("@FromDate", startDate));
            paras.Add(new SqlParameter("@ToDate", endDate));
            paras.Add(new SqlParameter("@OrderIdSel", orders));
            paras.Add(new SqlParameter("@ProductNoSel", products));


            ExecuteNonQuery("[dbo].[spAx_Cust_Mivetra_GetCycleData]", paras, CommandType.StoredProcedure, clientId);

            return true;
        }
        public static bool CreatePeriodicReportSummedMellalia(int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string ppSelection = "", string selPeriod = "DAY", int selection = 0, int? FirstDayOfWeek = null)
        {
            var paras = new List<SqlParameter>{
                new SqlParameter("@Client_id", clientId),               
                new SqlParameter("@fromTime", startDate),            
                new SqlParameter("@toTime", endDate),   
                new SqlParameter("@PeriodType", selPeriod),   
                new SqlParameter("@DP_sel", dpSelection),       
                new SqlParameter("@PP_sel", ppSelection),
                new SqlParameter("@Selection", selection),
                new SqlParameter("@FirstDayOfWeek", (FirstDayOfWeek != null)?FirstDayOfWeek:Convert.DBNull)
            };

            ExecuteNonQuery("dbo.spAx_Cust_Mellalia_GetPeriodicOEEReportonDP", paras, CommandType.StoredProcedure, clientId);

            return true;
        }


        /// <summary>
        /// Takes one production place id as an int, so no string parsing happens here.
        /// </summary>
        public static bool CreateCollisionProtectionReport(int clientId, DateTime startDate, DateTime endDate, int pp_id)
        {
            var paras = new List<SqlParameter>
            {
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromTime", startDate),
                     new SqlParameter("@ToTime", endDate),
                new SqlParameter("@PP_ID", pp_id)
            };

            ExecuteNonQuery("dbo.spAx_Cust_GetCollisionProtection", paras, CommandType.StoredProcedure, clientId);
            return true;
        }


        /// <summary>
        /// Runs the weekly procedure for a single reference date rather than a range. A second step
        /// then either sorts or localizes the result, never both.
        /// </summary>
        public static bool CreateWeeklyDttypeReport(int reportId, int clientId, DateTime currentDate, string language, string dpSelection = "", string ppSelection = "", string uncodedText = "")
        {
            var paras = new List<SqlParameter>{
                new SqlParameter("@Client_id", clientId),               
                new SqlParameter("@currentDate", currentDate),               
                new SqlParameter("@DP_Sel", dpSelection),       
                new SqlParameter("@PP_sel", ppSelection)                 
            };

            ExecuteNonQuery("dbo.spAx_Std_DTTypeWeeklyGet", paras, CommandType.StoredProcedure, clientId);

            // Report 4045 runs the sorting procedure and passes uncodedText to it; every other
            // report id is localized with the given language instead.
            if (reportId == 4045)
            {
              var sortingParas = new List<SqlParameter>{
                new SqlParameter("@Client_id", clientId),
                new SqlParameter("@UncodedDtoString", uncodedText)
                };

                ExecuteNonQuery("[dbo].[spAx_Std_ApplySortingOnPDTDttypeGrousByPeriods]", sortingParas, CommandType.StoredProcedure, clientId);
            }
            else
            {
                LocalizeReportData(reportId, clientId, language);
            }
            return true;
        }

        /// <summary>
        /// Returns the availability rows for the client directly as a DataTable.
        /// </summary>
        public static DataTable GetGoalAvailabilityForPPFromPDTStat(int clientId)
        {
           var paras = new List<SqlParameter>{
                new SqlParameter("@Client_id", clientId)
            };

            return GetDataTable("dbo.spAx_Std_GetAvailabilityForReportStat", paras, CommandType.StoredProcedure, clientId);
        }

        /// <summary>
        /// Sends the order state, order number and product number filters unconditionally, so empty
        /// strings reach the procedure as empty values.
        /// </summary>
        public static bool CreateTestproductionReport(int clientId, DateTime startDate, DateTime endDate, string osSelection = "", string orderNoSelection = "", string productNoSelection = "")
        {

            var paras = new List<SqlParameter>
            {                
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@fromDate", startDate),
                new SqlParameter("@toDate", endDate),          
                new SqlParameter("@OSSel", osSelection),
                new SqlParameter("@OrderNoSel", orderNoSelection),
                new SqlParameter("@ProductNoSel", productNoSelection)   
            };

            ExecuteNonQuery("dbo.spAX_Cust_Attends_GetPDTTakTestOrders", paras, CommandType.StoredProcedure, clientId);
            return true;
        }
            
        /// <summary>
        /// Sends the current local time with the range and the department and order state filters;
        /// reportId does not change what is sent.
        /// </summary>
        public static bool CreatePDTOeeReportLeaf(int reportId, int clientId, DateTime startDate, DateTime endDate, string dpSelection = "", string osSelection = "")
        {

            var paras = new List<SqlParameter>
            {                
                new SqlParameter("@Now", DateTime.Now),
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),          
                new SqlParameter("@DepartmentSel", dpSelection),
                new SqlParameter("@OsSel", osSelection),
            };

              ExecuteNonQuery("[dbo].[spAx_Cust_GetPDTOeeReportLeaf]", paras, CommandType.StoredProcedure, clientId);
                
            return true;
        }
        /// <summary>
        /// Same shape as CreatePDTOeeReportLeaf, with the department filter replaced by a product
        /// number filter and a different procedure.
        /// </summary>
        public static bool CreateCustPolarGetArticles(int reportId, int clientId, DateTime startDate, DateTime endDate, string osSelection = "" , string productNoSelection= "")
        {

            var paras = new List<SqlParameter>
            {                
                new SqlParameter("@Now", DateTime.Now),
                new SqlParameter("@Client_Id", clientId),
                new SqlParameter("@FromDate", startDate),
                new SqlParameter("@ToDate", endDate),          
                new SqlParameter("@OsSel", osSelection),
                new SqlParameter("@ProductNoSel", productNoSelection),
            };

            ExecuteNonQuery("[dbo].[spAX_Cust_Polar_RSGetArticles]", paras, CommandType.StoredProcedure, clientId);

            return true;
        }
    }
}
