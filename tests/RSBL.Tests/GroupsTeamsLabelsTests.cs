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
    public class GroupsTeamsLabelsTests
    {
        [Fact]
        public void TemporaryDowntimeTypeGroups()
        {
            // Type 91 has only a de-DE name and groups 92 and 93 only en-US names, so each kind of
            // lookup can be told apart in the results.
            StandIn.Sql(@"INSERT INTO DTTypeGroup (DTTypeGroup_Id, DTTypeGroupName) VALUES (92, 'Regular'), (93, 'Temporary');
                INSERT INTO DowntimeType (DTType_Id, DTTypeName, DttypeShortName, DTTypeGroup_Id) VALUES (91, 'Jam', 'J', 92), (94, 'Wait', 'W', 92);
                INSERT INTO EntityLocalization VALUES (1, 91, 'de-DE', 'Stau'), (2, 92, 'en-US', 'Regular (en)'), (2, 93, 'en-US', 'Temporary (en)')");

            // Client 900 moves type 91 from its regular group 92 into temporary group 93.
            Lib.InsertTemporaryDTTypeGroup(900, 91, 93);
            // Group names are translated into the current UI language.
            CultureInfo ui = Thread.CurrentThread.CurrentUICulture;
            // The previous UI culture is restored in finally, so a failing call cannot leave en-US
            // set on this thread for later tests.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            DataTable groups;
            try
            {
                // Type names follow the de-DE argument (91 becomes "Stau"), while group names
                // follow the en-US UI culture. Type 94, which was not moved, stays in "Regular
                // (en)".
                groups = Lib.GetTempGroups("de-DE", 900, true);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = ui;
            }
            DataRow jam = groups.AsEnumerable().Single(r => (int)r["Dttype_Id"] == 91);
            DataRow wait = groups.AsEnumerable().Single(r => (int)r["Dttype_Id"] == 94);
            // After the real types, the last row is a placeholder with id -1, name "cNew", group 0
            // and a null group name.
            DataRow added = groups.Rows[groups.Rows.Count - 1];
            Assert.Equal(("Stau", 93, "Temporary (en)"), ((string)jam["DTTypeName"], (int)jam["TempDTTypeGroup_Id"], (string)jam["DTTypeGroupName"]));
            Assert.Equal(("Wait", "Regular (en)"), ((string)wait["DTTypeName"], (string)wait["DTTypeGroupName"]));
            Assert.Equal((-1, "cNew", 0, DBNull.Value), ((int)added["Dttype_Id"], (string)added["DTTypeName"], (int)added["TempDTTypeGroup_Id"], added["DTTypeGroupName"]));

            Lib.UpdateTemporaryDTTypeGroup(900, 91, 92);
            Lib.UpdateTemporaryDTType(900, 94, 93, 91, 92);
            // After moving 91 back to 92 and 94 into 93, only type 94 in group 93 remains for
            // client 900. In SQLite, || joins the two ids as text.
            Assert.Equal("94:93", string.Join(",", StandIn.Query("SELECT DTType_Id || ':' || TempDTTypeGroup_Id FROM TempDTTypeGroup WHERE Client_Id = 900").AsEnumerable().Select(r => r[0])));
            Lib.CopyTempDttypeGroupToFavorite(9001, 900);
            Lib.UpdateClientIdForTempDttypeGroup(900, 901);
            // The favorite 9001 holds client 900's single row, so copying it to client 902 returns
            // 1.
            Assert.Equal(1, Lib.CopyTempDttypeGroupFromFavorite(9001, 902));
            // Client 900's rows were moved to 901 above, so deleting 901 leaves neither client
            // with rows.
            Lib.DeleteTempDTTypeGroup(901);
            Assert.Empty(StandIn.Query("SELECT * FROM TempDTTypeGroup WHERE Client_Id IN (900, 901)").Rows);
            // Deleting by the temporary group id 93 removes client 902's copied row.
            Lib.DeleteTempDTTypeGroup(tempDttypeGroup_id: 93);
            Assert.Empty(StandIn.Query("SELECT * FROM TempDTTypeGroup WHERE Client_Id = 902").Rows);
        }

        [Fact]
        public void PerformanceLossGroupGetsEveryTypeOfThePeGroup()
        {
            // The ReportValue row for RepId 4100 is deleted before it is inserted, so a rerun does
            // not add a second entry naming 95 as the PE group. Type 953 sits in group 92, outside
            // that group.
            StandIn.Sql(@"INSERT INTO DTTypeGroup (DTTypeGroup_Id, DTTypeGroupName, LossType) VALUES (95, 'PE', 1), (96, 'Speed loss', 3);
                INSERT INTO DowntimeType (DTType_Id, DTTypeName, DTTypeGroup_Id) VALUES (951, 'Slow', 95), (952, 'Small stop', 95), (953, 'Other', 92);
                DELETE FROM ReportValue WHERE RepId = 4100; INSERT INTO ReportValue VALUES (4100, 'rsApp', 'PEDttypeGroup', '95')");
            // The expected target is the lowest group id with LossType 3. It is read from the
            // database because other tests may add such groups.
            object firstPerformanceGroup = StandIn.Query("SELECT MIN(DTTypeGroup_Id) FROM DTTypeGroup WHERE LossType = 3").Rows[0][0];

            Lib.PrepareTempDTTypes_Cust_Fenrevan_PECalculation(4100, 950, "en-US");

            DataTable temp = StandIn.Query("SELECT DTType_Id, TempDTTypeGroup_Id FROM TempDTTypeGroup WHERE Client_Id = 950 ORDER BY DTType_Id");
            // Only 951 and 952, the types of group 95, get temporary rows, and all of them point
            // at that first performance loss group.
            Assert.Equal(new object[] { 951, 952 }, temp.AsEnumerable().Select(r => r[0]).ToArray());
            Assert.All(temp.AsEnumerable(), r => Assert.Equal(firstPerformanceGroup, r[1]));
        }

        [Fact]
        public void TeamIntervalsMergeUnderFourHours()
        {
            DateTime d = new DateTime(2026, 6, 1);
            // In hours from d, the parameters are p0–p1 6–14, p2–p3 15–22, p4–p5 26–30 and p6–p7
            // 30–38. Station 1401 gets team 1 three times and team 2 once. Station 1402 gets team
            // 1 for 6–14 and team 2 for 15–22.
            StandIn.Sql(@"INSERT INTO TeamInterval VALUES (1, 1401, @p0, @p1), (1, 1401, @p2, @p3), (1, 1401, @p4, @p5), (2, 1401, @p6, @p7),
                (1, 1402, @p0, @p1), (2, 1402, @p2, @p3); INSERT INTO Team VALUES (1, 'A'), (2, 'B')",
                d.AddHours(6), d.AddHours(14), d.AddHours(15), d.AddHours(22), d.AddHours(26), d.AddHours(30), d.AddHours(30), d.AddHours(38));

            List<DataRow> byStation = Lib.GetTeamIntervalsForOSPP("1401,1402", "", d, d.AddDays(2));
            // For station 1401, team 1's 6–14 and 15–22 merge into 6–22 because the gap is 1 hour.
            // Its 26–30 stays apart because the gap from 22 is a full 4 hours.
            Assert.Equal(new[] { "1401:1 6-22", "1401:1 26-30", "1401:2 30-38", "1402:1 6-14", "1402:2 15-22" },
                byStation.Select(r => string.Format("{0}:{1} {2}-{3}", r["OS_Id"], r["Team_Id"], ((DateTime)r["StartTime"] - d).TotalHours, ((DateTime)r["EndTime"] - d).TotalHours)));

            List<DataRow> common = Lib.GetCommonTeamIntervalsForMachines("", "", "1401,1402", "", d, d.AddDays(2));
            // Sorted by start only, the two stations' 06-14 rows and the next 15-22 row of team 1 merge.
            Assert.Equal(new[] { "1 6-22", "2 15-22", "1 26-30", "2 30-38" },
                common.Select(r => string.Format("{0} {1}-{2}", r["Team_Id"], ((DateTime)r["StartTime"] - d).TotalHours, ((DateTime)r["EndTime"] - d).TotalHours)));
            // Over the first day, station 1402 has team 1 and then team 2.
            Assert.Equal(new object[] { 1, 2 }, Lib.GetTeamForOSPP("1402", "", d, d.AddDays(1)).AsEnumerable().Select(r => r["Team_Id"]).ToArray());
        }

        [Fact]
        public void AdGroupMapping()
        {
            var details = new DataTable();
            details.Columns.Add("UserGroup_Id", typeof(int));
            details.Columns.Add("ADGroupGUID", typeof(string));
            details.Columns.Add("ADGroupName", typeof(string));
            details.Rows.Add(1, "g1", "Operators");
            details.Rows.Add(2, "g2", "Leads");
            details.Rows.Add(2, "g3", "Managers");

            // The three rows map user group 1 to g1 and user group 2 to both g2 and g3.
            Lib.UpdateADGroupsInDB(details);

            // Only the requested GUIDs that are mapped come back, here g1 and g3 in that order.
            Assert.Equal(new object[] { "g1", "g3" }, Lib.GetUserGroupsForADGroups(new List<string> { "g1", "g3" }).AsEnumerable().Select(r => r["ADGroupGUID"]).ToArray());
            Assert.Equal(3, Lib.GetUserGroupsToADGroupsMapping().Rows.Count);
            // g2 and g3 both lead to user group 2, so the distinct ids collapse to that single
            // value.
            Assert.Equal(2, Lib.GetUserGroupsForADGroups(new List<string> { "g2", "g3" }).AsEnumerable().Select(r => r["UserGroup_Id"]).Distinct().Single());
        }

        [Fact]
        public void LabelsAndLotVerification()
        {
            // Order 161 gets two batches, 1611 with lot L1 and 1612 with lot L2.
            StandIn.Sql("INSERT INTO Orders (Order_ID, Order_No, ProductNo) VALUES (161, 'O-161', 'A161'); INSERT INTO OrderBatch VALUES (1611, 161, 5.5, 'L1'), (1612, 161, 2, 'L2')");

            // Table 0 holds the order and table 1 its batches. Passing a batch id, as below,
            // narrows table 1 to that batch.
            DataSet label = Lib.GetLabelData_TB(161);
            Assert.Equal("O-161", label.Tables[0].Rows[0]["Order_No"]);
            Assert.Equal(2, label.Tables[1].Rows.Count);
            Assert.Equal(1612, Assert.Single(Lib.GetLabelData_TB(161, 1612).Tables[1].Rows.Cast<DataRow>())["OrderBatch_Id"]);

            Lib.SetOrdersVerifiedByLotNumber(161, "L1", false, "", "bob");
            // Marking the lot unverified with an empty remark stores Verified false and leaves
            // VerifiedBy and Remark null.
            Assert.Equal(new object[] { false, DBNull.Value, DBNull.Value }, StandIn.Query("SELECT Verified, VerifiedBy, Remark FROM OrderLot WHERE Order_ID = 161").Rows[0].ItemArray);
            Lib.SetOrdersVerifiedByLotNumber(161, "L1", true, "checked", "bob");
            // Verifying the same lot again updates that same OrderLot row rather than adding one,
            // since Rows[0] now shows the new values.
            Assert.Equal(new object[] { true, "bob", "checked" }, StandIn.Query("SELECT Verified, VerifiedBy, Remark FROM OrderLot WHERE Order_ID = 161").Rows[0].ItemArray);

            var info = new LabelInfo { ReportType = "Roll", Length = 3 };
            string text = info.ToString();
            // ToString writes one "[Name] = 'value'" line per property, starting with ReportType.
            // Properties that were not set, such as ProductNo, appear as empty strings.
            Assert.StartsWith("[ReportType] = 'Roll'\n[ProductNo] = ''\n", text);
            Assert.Contains("[Length] = '3'", text);
            // 5001 gives true and 5000 gives false, so the check tells these two neighbouring
            // report ids apart.
            Assert.True(new ReportInfo { ReportId = 5001 }.IsJaldatorLabel());
            Assert.False(new ReportInfo { ReportId = 5000 }.IsJaldatorLabel());
        }
    }
}
