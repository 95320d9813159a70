using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;
using Lib = RSBL.RSBL;

namespace RSBL.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so these writes do not interleave
    /// with those of the other classes in "database".
    /// </summary>
    [Collection("database")]
    public class CustomReportTests
    {
        /// <summary>
        /// Saves a report with fixed settings for the given user and returns the id written back
        /// through the ref argument. The save must succeed, or the test fails here.
        /// </summary>
        public static int Save(int userId, string name, int repId = 4001, string selection = "( ProdPlace.ProdPlace_Id=1 )", RSDate period = null)
        {
            var info = new ReportInfo
            {
                CustomReportName = name,
                User_Id = userId,
                CreatedByUser_Id = userId,
                ReportId = repId,
                SelString = selection,
                StrSelected = "Production places:Press;",
                AccessLevel = 0,
                SelectedPeriodName = "Week",
                SelectedSpeedUnitName = "Min",
                Notes = "notes",
                TimeZoneId = "UTC",
                ReportOrientation = 1,
                UseCustomOrder = true,
                DateTimeSelection = period,
            };
            info.Departments.AddRange(new[] { 3, 4 });
            int id = 0;
            Assert.True(Lib.SaveCustomReport(info, ref id));
            return id;
        }

        [Fact]
        public void SaveListReadUpdateAndDelete()
        {
            int id = Save(501, "Weekly OEE");
            // The weekday list "1,5" and the 07:30 start come back below as IntervalValues {1, 5}
            // and StartTime 730, that is hours × 100 + minutes.
            Assert.True(Lib.AddScheduledReport(id, Lib.IntervalType.Weekly, Lib.IntervalType.WeekDay, "1,5", new DateTime(2026, 1, 1, 7, 30, 0),
                Lib.Destination.Email, "a@b.c", "OEE", "", true, false, "UTC", new DateTime(2026, 1, 1), "sv-SE", "en-US"));

            // Single requires user 501 to own exactly this one report, so no other test may save
            // reports for 501.
            Report listed = Assert.Single(Lib.GetUserCustomReportsEx(501, "99"));
            Assert.Equal(id, listed.CustomReport_Id);
            Assert.Equal("Weekly OEE", listed.CustomReportName);
            Assert.Equal("3,4", listed.Departments);
            Assert.Equal((int)PDT.BL.Common.Classes.ReportPeriodDivision.Week, listed.PeriodDivision);
            // The speed unit name "Min" is read back as 1, and ReportOrientation 1 and
            // UseCustomOrder true come back as the two true flags.
            Assert.Equal(1, listed.SpeedUnit);
            Assert.True(listed.Orientation && listed.SortOrder);
            ReportRule rule = Assert.Single(listed.Rules);
            Assert.Equal(new List<int> { 1, 5 }, rule.IntervalValues.OrderBy(v => v).ToList());
            Assert.Equal(730, rule.StartTime);
            Assert.Equal("Email", rule.DestinationType);

            Assert.Equal("Weekly OEE", Assert.Single(Lib.GetUserCustomReportByIdEx(0, id)).CustomReportName);
            Assert.Equal("( ProdPlace.ProdPlace_Id=1 )", Lib.GetCustomReport(id).Rows[0]["SelectionListSQL"]);
            Assert.Contains(Lib.GetUserCustomReports(501).AsEnumerable(), r => (int)r["CustomReport_Id"] == id);

            var info = new ReportInfo { CustomReportId = id, CustomReportName = "Renamed", User_Id = 501, ReportId = 4001, SelString = "", Notes = "", TimeZoneId = "UTC" };
            int unchanged = -7;
            // With true as the third argument and an existing CustomReportId, the report is
            // updated in place. The ref id keeps its -7, so an update writes no id back.
            Assert.True(Lib.SaveCustomReport(info, ref unchanged, true));
            Assert.Equal(-7, unchanged);
            Assert.Equal("Renamed", Lib.GetCustomReport(id).Rows[0]["CustomReportName"]);

            Lib.UpdateReportCustomFields(id, new Dictionary<ReportCustParams, string> { { ReportCustParams.ShowGains, "true" }, { ReportCustParams.ShowLosses, "false" } });
            // The second call names only ShowGains, yet the earlier ShowLosses is gone afterwards,
            // so each update replaces the report's whole field set.
            Lib.UpdateReportCustomFields(id, new Dictionary<ReportCustParams, string> { { ReportCustParams.ShowGains, "false" } });
            int other = Save(502, "Other");
            Lib.UpdateReportCustomFields(other, new Dictionary<ReportCustParams, string> { { ReportCustParams.ShowLosses, "true" } });
            DataTable fields = Lib.GetReportCustomFields(id);
            Assert.Equal("ShowGains=false", string.Join(";", fields.AsEnumerable().Select(r => r["ParamName"] + "=" + r["ParamValue"])));
            // The other report's ShowLosses row is kept apart from this one's, giving one row for
            // each report.
            Assert.Equal(2, Lib.GetReportsCustomFields(new List<int> { id, other }).Rows.Count);

            Assert.True(Lib.SetNotes("run notes", 77));
            Assert.Equal("run notes", StandIn.Query("SELECT Notes FROM ReportNotes WHERE Client_Id = 77").Rows[0][0]);

            Lib.DeleteCustomReportRS(id);
            // Deleting the schedule leaves the report in place with an empty rule list.
            // DeleteCustomReport then removes the report itself.
            Assert.Empty(Assert.Single(Lib.GetUserCustomReportByIdEx(0, id)).Rules);
            Lib.DeleteCustomReport(id);
            Assert.Empty(Lib.GetUserCustomReportByIdEx(0, id));
            Assert.Equal(0, Lib.GetCustomReport(id).Rows.Count);
        }
    }
}
