/*
 * Drives the report-data builders and checks, through StandIn's call records, which stored
 * procedures they call and with which parameters. Parameters are read back either as a
 * name-to-value dictionary from LastCall or as JSON-like text from Calls and the ProcedureCall
 * table. Info builds a ReportInfo with every source enabled and a fixed user-selected week.
 * Localize registers which PDT_Stat columns a report translates, so later checks can read the
 * rewritten rows back. Each test uses its own client ids, so records from different tests can be
 * told apart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PDT.Data;
using Xunit;
using Lib = RSBL.RSBL;

namespace RSBL.Tests
{
    [Collection("database")]
    public class ReportDataTests
    {
        /// <summary>
        /// A seven-day window from 06:00 to 05:59:59. The start is sent to procedures as
        /// "2026-11-02 06:00:00.000".
        /// </summary>
        private static readonly DateTime From = new DateTime(2026, 11, 2, 6, 0, 0), To = new DateTime(2026, 11, 9, 5, 59, 59);

        private static ReportInfo Info(int reportId, int clientId, string selection)
        {
            // Enabling every source means any entity named in the selection string can be turned
            // into a procedure parameter.
            var all = new RS_Template
            {
                HasProdPlaces = true, HasOperatorStations = true, HasDepartments = true, HasSites = true, HasTeams = true,
                HasDowntimeTypeGroups = true, HasDowntimeTypes = true, HasOrders = true, HasArticles = true, HasTasks = true,
            };
            return new ReportInfo
            {
                ReportId = reportId,
                ClientId = clientId,
                Language = "sv-SE",
                SelString = selection,
                SourceNodes = ReportSources.GetDxSources(all),
                DateTimeSelection = new RSDate(ReportPeriod.TimePeriodType.UserSelection, (int)RSDate.EnabledUserDates.All, From, To).InitializeTimeRange(),
            };
        }

        private static void Localize(int reportId, int typeId, string idField, string nameField)
        {
            // "Table" is quoted because TABLE is an SQL keyword. TypeId ties the id/name column
            // pair to entries in EntityLocalization.
            StandIn.Sql("INSERT INTO ReportLocalization (ReportId, \"Table\", TypeId, IdField, NameField) VALUES (@p0, 'PDT_Stat', @p1, @p2, @p3)", reportId, typeId, idField, nameField);
        }

        [Fact]
        public void MachineReportCallsLocalizesAndSorts()
        {
            Localize(4001, 1, "DTType_Id", "DTTypeName");
            StandIn.Sql("INSERT INTO EntityLocalization (TypeId, Entity_Id, Language, Name) VALUES (1, 605, 'sv-SE', 'Maskinstopp')");
            // Client 602's rows belong to another run and must keep their English name after
            // client 601's report is localized.
            StandIn.Sql("INSERT INTO PDT_Stat (Client_Id, DTType_Id, DTTypeName) VALUES (601, 605, 'Machine stop'), (601, 606, 'Other'), (602, 605, 'Machine stop')");

            // The selection lists departments 3 and 4, team 2 and site 1. It is expected to split
            // into comma lists per entity: "3,4" for departments, "2" for teams and "" for places.
            Assert.True(Lib.CreatePdtMachineReport(Info(4001, 601, "( Department.Department_Id=3 OR Department.Department_Id=4 ) AND ( Team.Team_Id=2 ) AND ( Site.Id=1 )")));

            var call = StandIn.LastCall("spGetPDTStatSummary");
            Assert.Equal(601L, call["@Client_Id"]);
            Assert.Equal("2026-11-02 06:00:00.000", call["@FromDate"]);
            Assert.Equal("3,4", call["@DepartmentSel"]);
            Assert.Equal("", call["@ProdPlaceSel"]);
            Assert.Equal("2", call["@TeamSel"]);
            Assert.Equal(0L, call["@allDto"]);
            // Report 4001 sends @allDto = 0 and leaves out the temporary downtime-group flag
            // altogether.
            Assert.False(call.ContainsKey("@useTempDttypeGroups"));
            // Only type 605 has a Swedish entry, so type 606 keeps "Other".
            Assert.Equal(new[] { "Maskinstopp", "Other" }, StandIn.Query("SELECT DTTypeName FROM PDT_Stat WHERE Client_Id = 601 ORDER BY DTType_Id").AsEnumerable().Select(r => r[0]));
            Assert.Equal("Machine stop", StandIn.Query("SELECT DTTypeName FROM PDT_Stat WHERE Client_Id = 602").Rows[0][0]);
            Assert.Equal(new Dictionary<string, object> { { "@Client_id", 601L } }, StandIn.LastCall("spApplySortingOnPDTStatByPP"));
        }

        [Fact]
        public void ReportIdChoosesProcedureParametersAndSorting()
        {
            // Each report id below selects a different summary or sorting procedure, or a
            // different parameter set. Report 4043 uses the Total summary without @allDto and the
            // summed sorting.
            Lib.CreatePdtMachineReport(4043, 611, From, To, "en-US");
            Assert.False(StandIn.LastCall("spGetPDTStatSummaryTotal").ContainsKey("@allDto"));
            Assert.Equal(611L, StandIn.LastCall("spApplySortingOnPDTStatByPPSummed")["@Client_id"]);

            Lib.CreatePdtMachineReport(4110, 612, From, To, "en-US");
            var call = StandIn.LastCall("spGetPDTStatSummary");
            // Report 4110 turns on distinct rows and temporary downtime groups, and passes
            // category path type 2.
            Assert.Equal((1L, 1L, 2L), ((long)call["@isDistinct"], (long)call["@useTempDttypeGroups"], (long)call["@includeCategoryPathType"]));
            Assert.Equal(612L, StandIn.LastCall("spApplySortingOnPDTStatByPPWithSimilarDtoName")["@Client_id"]);

            Lib.CreatePdtMachineReport(4027, 613, From, To, "en-US");
            // Report 4027 sorts with the top 10 colours and then adds empty availability rows for
            // the same client.
            Assert.Equal(10L, StandIn.LastCall("spApplySortingOnPDTStatByPPWithoutProductionTopN")["@topNcolors"]);
            Assert.Equal(613L, StandIn.LastCall("spAx_Std_AddEmptyAvailabilityRows")["@Client_Id"]);

            Lib.CreatePdtMachineReport(4120, 614, From, To, "en-US");
            Assert.Equal(614L, StandIn.LastCall("spAx_Cust_Elmelix_GetPDTStatSummaryWithArticleSummary")["@Client_Id"]);

            Lib.CreatePdtMachineReport(4014, 615, From, To, "en-US");
            Assert.Equal(615L, StandIn.LastCall("spGetPDTStatSummary")["@Client_Id"]);
            // Report 4014 runs the summary but must record no by-place sorting call that mentions
            // client 615.
            Assert.DoesNotContain(StandIn.Calls("spApplySortingOnPDTStatByPP"), c => c.Contains("615"));

            // The method names AppySorting and AppySortingByDttypeGroups are used as the library
            // spells them.
            Lib.AppySorting(616, 4002);
            Assert.Equal(616L, StandIn.LastCall("spAx_Std_ApplySortingOnPDTDttypes")["@Client_id"]);
            Lib.AppySortingByDttypeGroups(617, true, "Uncoded");
            Assert.Equal("Uncoded", StandIn.LastCall("spAx_Std_ApplySortingOnPDTStatByDttypeGroups")["@uncodedDtoString"]);
        }

        [Fact]
        public void TakAndScrapBuildersLeaveOutEmptySelections()
        {
            Lib.CreateStdPdtTAKReport(Info(4007, 621, ""));
            // An empty selection sends only the time window, the client and the summed flag, with
            // no selection parameters at all.
            Assert.Equal(new[] { "@starttime", "@endTime", "@Client_id", "@summed" }, StandIn.LastCall("spGetPDTTakSummary").Keys);

            // Report 4042 also fetches order info and passes the station and order ids parsed from
            // the selection.
            Lib.CreateStdPdtTAKReport(Info(4042, 622, "( OperatorStation.OperatorStation_Id=9 ) AND ( Orders.Order_ID=8 )"));
            var orders = StandIn.LastCall("spAX_Std_GetOrdersInfo");
            Assert.Equal(("9", "8"), ((string)orders["@OS_Selection"], (string)orders["@Order_Selection"]));

            // The team in the selection is not among the checked parameters; only the station and
            // order ids are compared.
            Lib.CreatePdtTAK_OrderInfoGroupedByArticles_Report(Info(4001, 623, "( OperatorStation.OperatorStation_Id=9 ) AND ( Orders.Order_ID=8 ) AND ( Team.Team_Id=7 )"));
            var grouped = StandIn.LastCall("spAx_Std_GetOrderInfoGroupedByArticles");
            Assert.Equal(("9", "8"), ((string)grouped["@OS_Selection"], (string)grouped["@Order_Selection"]));

            Lib.CreatePdtScrapped(4124, 624, From, To, productNo: "A1");
            // Report 4124 sends the article number as @Product_No and omits the other selection
            // parameters.
            Assert.Equal(new[] { "@starttime", "@endTime", "@Client_id", "@Product_No" }, StandIn.LastCall("spGetPDTScrappedSummaryRenmelin").Keys);
            Lib.CreatePdtScrappedRework(0, 625, From, To, "1");
            Assert.Equal("1", StandIn.LastCall("spGetPDTAdjustListSummary")["@Dep_Selection"]);
        }

        [Fact]
        public void SpeedReportSendsOneFilter()
        {
            // A single place id is sent as @PPID and the order filter is omitted.
            Assert.True(Lib.CreatePDTSpeedReport(631, From, To, "12", "34", "Min"));
            var byPlace = StandIn.LastCall("spAx_Std_PdtSpeedGet");
            Assert.Equal(12L, byPlace["@PPID"]);
            Assert.False(byPlace.ContainsKey("@OrderId"));

            // "1,2" is more than one place, so the order id 34 is sent as @OrderId instead of a
            // place filter.
            Assert.True(Lib.CreatePDTSpeedReport(632, From, To, "1,2", "34", "Min"));
            var byOrder = StandIn.LastCall("spAx_Std_PdtSpeedGet");
            Assert.Equal(34L, byOrder["@OrderId"]);
            Assert.False(byOrder.ContainsKey("@PPID"));

            int calls = StandIn.Calls("spAx_Std_PdtSpeedGet").Count;
            // With no place and a non-numeric order there is nothing to filter on. The builder
            // returns false, and the unchanged count shows no procedure was called.
            Assert.False(Lib.CreatePDTSpeedReport(633, From, To, "", "x", "Min"));
            Assert.Equal(calls, StandIn.Calls("spAx_Std_PdtSpeedGet").Count);
        }

        [Fact]
        public void TryCatchBuildersReturnFalseOnFailingCall()
        {
            // Report 4999's localization points at a table that does not exist, so its
            // localization step fails. The try/catch builders then turn that failure into false.
            StandIn.Sql("INSERT INTO ReportLocalization (ReportId, \"Table\", TypeId, IdField, NameField) VALUES (4999, 'NoSuchTable', 1, 'Id', 'Name')");

            Assert.False(Lib.CreateDowntimeReport(4999, 641, From, To, "en-US", "1"));
            Assert.False(Lib.CreateAmountReport(4999, 641, From, To, "en-US", "1"));
            Assert.False(Lib.CreateAmountReportTeam(4999, 641, From, To, "en-US", "1"));
            // Report 4998 has no localization entry, so the same builder succeeds.
            Assert.True(Lib.CreateAmountReportTeam(4998, 641, From, To, "en-US", "1"));
        }

        [Fact]
        public void CustomerBuildersWithSeveralCalls()
        {
            Lib.CreateDTOAlarmReportSELBETIX(651, From, To, "1,2,3");
            // Department list "1,2,3" leads to one call per department. The first three recorded
            // calls carry "3", "2" and "1", and @Deps is read out of each call's JSON text.
            Assert.Equal(new[] { "3", "2", "1" }, StandIn.Calls("spAX_Cust_SELBETIX_CreateStatisticsByTopTenDTTypesAndOEE").Take(3)
                .Select(c => c.Split("\"@Deps\":\"")[1].Split('"')[0]));

            Lib.CreateAtriaMultiDataReport(Info(4001, 652, ""));
            string[] atria = { "spAx_Cust_Atria_CountSkippedQualityControls", "spAx_Cust_Atria_PrepareBratafenHourlyEfficiency", "spAx_Cust_Atria_Get5LongestDowntimesForProdPlace",
                "spAx_Cust_Atria_CalculateStartAndFinishTimeOfProduction", "spAX_Cust_Atria_CalculateArticlesGiveaways", "spAX_Cust_Atria_CountReworkAndOtherScraps", "spAX_Cust_Atria_GetDTOList" };
            // The comma after 652 keeps the LIKE from matching longer client ids such as 6520.
            DataTable calls = StandIn.Query("SELECT Name, Parameters FROM ProcedureCall WHERE Parameters LIKE '%\"@Client_Id\":652,%' ORDER BY Id");
            Assert.Equal(atria, calls.AsEnumerable().Select(r => (string)r["Name"]));
            // A single distinct parameter text means all seven Atria procedures receive identical
            // arguments.
            Assert.Single(calls.AsEnumerable().Select(r => (string)r["Parameters"]).Distinct());
            // An empty selection reaches the procedure as a null @ProdPlaces, not an empty string.
            Assert.Null(StandIn.LastCall("spAX_Cust_Atria_GetDTOList")["@ProdPlaces"]);

            Lib.CreateSELBETIXCycleReportForTransportAndProcess(0, 653, From, To, new List<string> { "1", "2" });
            var tables = StandIn.LastCall("spAx_Cust_SELBETIX_GetCycleReportForProcessAndTransport");
            // List parameters are sent as JSON rows of one column: places "1" and "2" become
            // [["1"],["2"]], and an empty department list becomes [].
            Assert.Equal("[[\"1\"],[\"2\"]]", tables["@ProdPlaceSel"]);
            Assert.Equal("[]", tables["@DepartmentSel"]);
        }

        [Fact]
        public void LocalizationOfDefaultGroupsAndUncoded()
        {
            // Group 661 is the default group and carries the localization key "cTasks". Group 662
            // is a user group that only has a German name.
            StandIn.Sql("INSERT OR REPLACE INTO DTTypeGroup (DTTypeGroup_Id, DTTypeGroupName, IsDefault, LocalizationKey, LossType) VALUES (661, 'Default', 1, 'cTasks', 1), (662, 'Own', 0, NULL, 3)");
            StandIn.Sql("INSERT INTO EntityLocalization (TypeId, Entity_Id, Language, Name) VALUES (2, 662, 'de-DE', 'Eigene')");
            Localize(4661, 2, "DTTypeGroup_Id", "DTTypeGroupName");
            Localize(4661, 3, "DTType_Id", "DTTypeName");
            // Five rows cover type 0 "uncoded", type -1 "Other", type 663 with a leading space,
            // and two rows of type 664 named "Setup" and "uncoded".
            StandIn.Sql(@"INSERT INTO PDT_Stat (Client_Id, DTTypeGroup_Id, DTTypeGroupName, DTType_Id, DTTypeName) VALUES
                (660, 661, 'Default', 0, 'uncoded'), (660, 662, 'Own', -1, 'Other'), (660, 661, 'Default', 663, ' Produktionstid'),
                (660, 661, 'Default', 664, 'Setup'), (660, 661, 'Default', 664, 'uncoded')");

            Lib.LocalizeReportData(4661, 660, "de-DE");

            DataTable rows = StandIn.Query("SELECT DTTypeGroupName, DTTypeName FROM PDT_Stat WHERE Client_Id = 660 ORDER BY rowid");
            // The default group reads "Tasks" and the own group "Eigene". Type 0's "uncoded"
            // becomes "Uncoded", and the second type-664 row ends up as "Setup" like the first.
            // "Other" and the leading space of " Produktionstid" are left unchanged.
            Assert.Equal(new[] { "Tasks|Uncoded", "Eigene|Other", "Tasks| Produktionstid", "Tasks|Setup", "Tasks|Setup" }, rows.AsEnumerable().Select(r => r[0] + "|" + r[1]));

            Lib.LocalizeDttypeGroupsOnPdtStat(660, "A¿B");
            // From the string "A¿B" the procedure receives "¿" as @delimiter.
            Assert.Equal("¿", StandIn.LastCall("spAx_Std_LocalizeDtypeGroupInReportOnPdtStat")["@delimiter"]);
        }
    }
}
