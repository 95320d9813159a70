using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xunit;
using Lib = RSBL.RSBL;

namespace RSBL.Tests
{
    [Collection("database")]
    public class LookupTests
    {
        /// <summary>
        /// Boxes each row's value for one column into a list in table row order, so results can be
        /// compared with object arrays, where 78 stays an int and "Stopp" a string.
        /// </summary>
        private static List<object> Column(DataTable table, string column)
        {
            return table.AsEnumerable().Select(r => r[column]).ToList();
        }

        [Fact]
        public void SourceTreesAndLookupLists()
        {
            // Builds the chain site 71 → department 72 → station 73 → place 74, plus a station 79
            // with no department. Group 75 holds type 76 (not a category) and type 77 (a
            // category), and only 76 is linked to place 74. Swedish names are given for 76 and 75.
            // Order 78 runs in January on 73/74, and order 79 starts in March on station 79 with
            // no place and no end.
            StandIn.Sql(@"INSERT INTO Site VALUES (71, 'North', 'Europe/Stockholm'); INSERT INTO Department VALUES (72, 'Assembly', 71);
                INSERT INTO OperatorStation VALUES (73, 'Station', 72), (79, 'Elsewhere', NULL); INSERT OR REPLACE INTO ProdPlace VALUES (74, 'Line', 73);
                INSERT INTO DTTypeGroup (DTTypeGroup_Id, DTTypeGroupName) VALUES (75, 'Speed');
                INSERT INTO DowntimeType (DTType_Id, DTTypeName, DTTypeGroup_Id, IsCategory) VALUES (76, 'Jam', 75, 0), (77, 'Mechanical', 75, 1);
                INSERT INTO ProdPlaceDTType VALUES (74, 76);
                INSERT INTO EntityLocalization VALUES (1, 76, 'sv-SE', 'Stopp'), (2, 75, 'sv-SE', 'Fart');
                INSERT INTO Orders VALUES (78, 'O-78', 'A78', 'Bolt', 73, 74, '2026-01-01 00:00:00.000', '2026-01-02 00:00:00.000'),
                    (79, 'O-79', 'A79', 'Nut', 79, NULL, '2026-03-01 00:00:00.000', NULL);
                INSERT INTO OM_Task VALUES (80, 'Clean', 73, '2026-01-01 10:00:00.000');
                INSERT INTO Printer (Name) VALUES ('Office')");
            ReportSetupTests.Define(4001, "OEE");

            // The report overload takes the language as an argument. Table 5 must hold only type
            // 76's Swedish name, table 3 the group's Swedish name, and table 2 only place 74.
            DataSet byReport = Lib.GetSourceNodes(4001, "sv-SE", "72", "74");
            Assert.Equal(new object[] { "Stopp" }, Column(byReport.Tables[5], "Desc").ToArray());
            Assert.Contains("Fart", Column(byReport.Tables[3], "Desc"));
            Assert.Equal(new object[] { "Line" }, Column(byReport.Tables[2], "Desc").ToArray());
            // The overload without a language argument is expected to localize by the thread's UI
            // culture. The culture is switched to sv-SE and restored in finally, so a failed
            // assertion cannot leave it changed for later tests.
            CultureInfo ui = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("sv-SE");
                DataSet nodes = Lib.GetSourceNodes("71", "72", "74");
                // In this overload table 9 carries the localized DTTypeName, while table 5's Desc
                // keeps the base name "Jam" and table 3's group name is localized.
                Assert.Equal(new object[] { "Stopp" }, Column(nodes.Tables[9], "DTTypeName").ToArray());
                Assert.Equal("Jam", nodes.Tables[5].AsEnumerable().Single(r => (int)r["ID"] == 76)["Desc"]);
                Assert.Equal("Fart", nodes.Tables[3].AsEnumerable().Single(r => (int)r["ID"] == 75)["DTTypeGroupName"]);
                Assert.Equal(new object[] { "Stopp" }, Column(Lib.GetSourceDTTypeNodes("74"), "DTTypeName").ToArray());
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = ui;
            }
            // Single() requires exactly one row: category 77 is left out, and only 76 is linked to
            // place 74. Both its type and group names come back in Swedish.
            DataRow type = Lib.GetDttypesWithoutCategories("sv-SE", prodPlaceId: 74).Rows.Cast<DataRow>().Single();
            Assert.Equal(("Stopp", "Fart"), ((string)type["DTTypeName"], (string)type["DTTypeGroupName"]));
            Assert.Single(Lib.GetDttypesWithoutCategories("sv-SE", departmentId: 72).Rows);

            // Department 72 reaches order 78 through station 73, while order 79's station 79 has
            // no department and so drops out.
            Assert.Equal(new object[] { 78 }, Column(Lib.GetOrdersForReport("72"), "Order_ID").ToArray());
            // A February-to-April window matches order 79, which starts 2026-03-01, but not order
            // 78, which starts and ends in January.
            Assert.Equal(new object[] { 79 }, Column(Lib.GetOrdersForReport(begindate: new DateTime(2026, 2, 1), endDate: new DateTime(2026, 4, 1)), "Order_ID").ToArray());
            Assert.Equal(new object[] { "A78" }, Column(Lib.GetArticlesForReport(ProdPlaceId: "74"), "ProductNo").ToArray());
            // "80" in the id list matches no order, so only 79 comes back.
            Assert.Equal(new object[] { 79 }, Column(Lib.GetOrdersForReportCustom(Order_Id: "79,80"), "Order_ID").ToArray());
            Assert.Equal(new object[] { 80 }, Column(Lib.GetTasksForReport(OperatorStationId: "73"), "Task_Id").ToArray());
            // Of orders 78 and 79, only 78 carries article A78.
            Assert.Equal(new object[] { 78 }, Column(Lib.CheckOrdersArticles("78,79", "A78"), "Order_ID").ToArray());
            Assert.Equal(new object[] { "A78", "A79" }, Column(Lib.GetArticlesByOrderIds("78,79"), "ProductNo").ToArray());
            Assert.Equal("O-79", Lib.GetSelectedOrdersById("sv-SE", "79").Rows[0]["Order_No"]);
            // Contains rather than Equal, because the printer and report lists may hold rows
            // seeded elsewhere.
            Assert.Contains("Office", Column(Lib.GetPrinters(), "Name"));
            Assert.Contains(4001, Column(Lib.GetListOfReports(), "RepId"));
            Assert.Equal(2, Lib.GetReportTypesDataSet().Tables.Count);

            Assert.Equal("71", Lib.GetSitesForSelectedTimezone("Europe/Stockholm"));
            // Site 70 has no departments, so "71,70" resolves only to department 72.
            Assert.Equal("72", Lib.GetDepartmentsForSelectedTimezone("71,70"));
            Assert.Equal("74", Lib.GetPPsForSelectedTimezone("72"));
            // With no Company row the name falls back to "Default". After one row is inserted,
            // that row's name is returned.
            Assert.Equal("Default", Lib.GetCompanyName());
            StandIn.Sql("INSERT INTO Company (Name) VALUES ('Acme')");
            Assert.Equal("Acme", Lib.GetCompanyName());
        }

        [Fact]
        public void OsListWidensAnEmptyMatchToAllStations()
        {
            // Stations 171 and 172 belong to department 170, and place 173 sits on station 172.
            StandIn.Sql("INSERT OR REPLACE INTO OperatorStation VALUES (171, 'A', 170), (172, 'B', 170); INSERT OR REPLACE INTO ProdPlace VALUES (173, 'P', 172)");

            List<int> all = Lib.GetAllOsIds();
            Assert.Contains(171, all);
            // The arguments are place, station and department lists. Place 173 maps to its station
            // 172.
            Assert.Equal(new List<int> { 172 }, Lib.GetOsList("173", "", ""));
            // Station 171 together with department 170 yields both of that department's stations,
            // 171 and 172.
            Assert.Equal(new List<int> { 171, 172 }, Lib.GetOsList("", "171", "170"));
            // Unknown place 999 matches no station, so the result widens to every station id.
            Assert.Equal(all, Lib.GetOsList("999", "", ""));
            // With the fourth argument false, the same empty match stays empty instead of
            // widening.
            Assert.Empty(Lib.GetOsList("999", "", "", false));

            // Counts earlier calls first, so the check below holds whatever other tests already
            // recorded for this procedure.
            int before = StandIn.Calls("spAX_Cust_GALVATEC_GetPDTScrappedSummary").Count;
            Lib.CreatePdtScrappedGALVATEC(0, 174, DateTime.Today, DateTime.Today, ppSelection: "173");
            Assert.Equal(before + 1, StandIn.Calls("spAX_Cust_GALVATEC_GetPDTScrappedSummary").Count);
            // Numeric parameters come back from the call record as long, hence 174L. The Total
            // procedure is also called with the same client.
            Assert.Equal(174L, StandIn.LastCall("spAX_Cust_GALVATEC_GetPDTScrappedSummaryTotal")["@Client_id"]);
        }

        [Fact]
        public void ChartColoursPerClient()
        {
            // Maps each colour procedure name to the library call that should reach it, all for
            // client 81.
            var calls = new Dictionary<string, Func<DataTable>>
            {
                { "spGetColorMacroForPP", () => Lib.GetColorMacroForPP("pdt_stat", 81, "", "", "", "", "", 2) },
                { "spAx_Std_GetColorMacroByDttypeGroups", () => Lib.GetColorMacroByDttypeGroups(81, "", true) },
                { "spAx_Std_GetColorMacroFor_pdt_stat_pareto", () => Lib.GetColorMacroFor_pdt_stat_pareto(81, "", "", "") },
                { "spAx_Std_GetColorMacroFor_pdt_periodicontype", () => Lib.GetColorMacroFor_pdt_periodicontype(81) },
                { "spAX_Std_GetColorMacroDTTypeGrouped", () => Lib.GetColorMacroDTtypeGrouped(81, "", "", "", "") },
                { "spAX_Std_GetColorMacroDTTypeGroupedBySortingWithOthers", () => Lib.GetColorMacroDTtypeGroupedBySortingWithOthers(81) },
                { "spAx_Std_GetColorMacroSummedSwe", () => Lib.GetColorMacroSummedSwe(81, "", "", "") },
                { "spGetColorMacroPDT", () => Lib.GetColorMacroPDT(81) },
                { "spAx_Std_ColorMacroGetSwe", () => Lib.GetColorMacroSwe(81, "", "", "") },
                { "spAx_Std_ColorMacroGeForPDTStatOverview", () => Lib.GetColorMacroForPDTStatOverview(81, "", "", "", -1, "1=1") },
                { "spAX_Std_GetColorMacroProdPlaces", () => Lib.GetColorMacroProdPlaces(81) },
                { "spAX_Std_GetColorMacroTeam", () => Lib.GetColorMacroTeam(81) },
                { "spAX_Cust_GetColorMacroForOEEAndAvailabilitySELBETIX", () => Lib.GetColorMacroForOEEAndAvailabilitySELBETIX(81) },
                { "spAx_Std_ColorMacroGetForPPBillableDto", () => Lib.GetColorMacroForPPBillable(81, "", "", "") },
                { "spAx_Cust_Mogul_GetMelrariaReportColors", () => Lib.GetMogulMelrariaRapportColors(81) },
            };
            // Seeds three rows for client 81 and one for client 82 under each procedure name. The
            // first row's colour is set to the procedure name itself, so the first returned colour
            // shows which procedure answered.
            foreach (string macro in calls.Keys)
                StandIn.Sql("INSERT INTO ColorMacro VALUES (81, @p0, 1, 'First', @p0), (81, @p0, 2, 'Second', '#2'), (81, @p0, 3, 'Third', '#3'), (82, @p0, 1, 'Other', '#9')", macro);
            // The production colour row has a NULL client and is looked up by its index alone.
            StandIn.Sql("INSERT INTO ColorMacro VALUES (NULL, 'fn_GetProductionColorMacro', 2, 'Production', '#00FF00')");

            foreach (var call in calls)
            {
                DataTable colours = call.Value();
                // The first row must be client 81's index-1 row under this procedure's name, and
                // client 82's row must be excluded.
                Assert.Equal(call.Key, colours.Rows[0]["Color"]);
                // spGetColorMacroForPP is expected to return two of the three seeded rows; every
                // other procedure returns all three.
                Assert.Equal(call.Key == "spGetColorMacroForPP" ? 2 : 3, colours.Rows.Count);
            }
            Assert.Equal("#00FF00", Lib.GetProductionColorMacro(2));
            // No production colour exists at index 5, so null comes back instead of an empty
            // string.
            Assert.Null(Lib.GetProductionColorMacro(5));
        }
    }
}
