/*
 * Builds report run set-ups from saved custom reports and checks what ReportInfo derives from the
 * definition: file names, period, selection text, client id, temporary downtime groups and logo.
 * Define and Create are shared with other test classes. Define rewrites a report definition row,
 * and Create wraps ReportInfo.CreateReportInfo. Saved reports come from CustomReportTests.Save, so
 * a test's order is always: define, seed, save, then create.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Lib = RSBL.RSBL;
using TimePeriodType = RSBL.ReportPeriod.TimePeriodType;

namespace RSBL.Tests
{
    [Collection("database")]
    public class ReportSetupTests
    {
        /// <summary>A report definition with every source and period type offered.</summary>
        public static void Define(int repId, string template, int? alternativeOrientation = 0)
        {
            // Deleting first lets any test redefine the same report id, such as 4001, without a
            // duplicate-key failure.
            StandIn.Sql("DELETE FROM ReportDefinition WHERE RepId = @p0", repId);
            // File names are derived from the template name with SQLite || concatenation, so "OEE"
            // gives OEE.ini, OEE.rpt and OEE_landscape.rpt. The maximum length 4000000000 exceeds
            // the int range and reads back as a long. The seven period numbers 0 to 6 give the
            // seven allowed types. A null orientation is stored as NULL.
            StandIn.Sql(@"INSERT INTO ReportDefinition (RepId, ReportName, TemplateName, IniFile, RptName, AlternateRptName, AlternativeOrientation,
                EnabledCustomColor, HasTimeRange, MinPeriodLength, MaxPeriodLength, HasTimePeriodDivision, AllowedTimePeriods, HasProdPlaces, HasDepartments, HasArticles, HasTeams)
                VALUES (@p0, 'rpt' || @p0, @p1, @p1 || '.ini', @p1 || '.rpt', @p1 || '_landscape.rpt', @p2, 1, 1, 1, 4000000000, 1, '0;1;2;3;4;5;6', 1, 1, 1, 1)", repId, template, alternativeOrientation);
        }

        /// <summary>The report run set-up, with the thread's cultures put back afterwards.</summary>
        public static ReportInfo Create(int customReportId, bool useCustomSchedule = false)
        {
            // Both cultures are restored in finally, even when CreateReportInfo throws.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                return ReportInfo.CreateReportInfo(customReportId, "en-US", "en-US", useCustomSchedule);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void RunSetUpFromSavedReport()
        {
            Define(4001, "OEE");
            // The department and place names are seeded so the readable selection text can show
            // "Pressing" and "Press".
            StandIn.Sql("INSERT OR REPLACE INTO Department (Department_Id, Name) VALUES (3, 'Pressing'); INSERT OR REPLACE INTO ProdPlace (ProdPlace_Id, Name, OperatorStation_Id) VALUES (1, 'Press', 10)");
            // A month period is encoded as year*100+month, so 202403 stands for March 2024.
            var march = new RSDate(TimePeriodType.Month, 202403, DateTime.Today, DateTime.Today).InitializeTimeRange();
            int id = CustomReportTests.Save(541, "Setup", 4001, "( Department.Department_Id=3 ) AND ( ProdPlace.ProdPlace_Id=1 ) AND ( Orders.ProductNo='A1' ) AND ( DTO.Note=True )", march);
            Lib.UpdateReportCustomFields(id, new System.Collections.Generic.Dictionary<ReportCustParams, string> { { ReportCustParams.ShowGains, "true" } });
            // The rsApp value TempDttypeGroup = 1 makes the set-up copy the saved report's
            // favourite groups into TempDTTypeGroup for the new client, which gives the two rows
            // counted further down.
            StandIn.Sql("DELETE FROM ReportValue WHERE RepId = 4001; INSERT INTO ReportValue (RepId, Section, ParamName, Value) VALUES (4001, 'rsApp', 'TempDttypeGroup', '1')");
            StandIn.Sql("INSERT INTO FavoriteDTTypeGroup (CustomReport_Id, DTType_Id, TempDTTypeGroup_Id) VALUES (@p0, 5, 50), (@p0, 6, 50)", id);
            string logo = Path.Combine(AppContext.BaseDirectory, "rsbl-logo.png");
            File.WriteAllText(logo, "logo");
            // Each new set-up is expected to take the next client id after the current one.
            int clientBefore = Lib.GetCurrentClientId();

            ReportInfo info = Create(id);

            Assert.Equal(clientBefore + 1, info.ClientId);
            Assert.Equal("OEE", info.ReportName);
            Assert.Equal("OEE.ini", info.ReportIniShortName);
            string templates = Path.Combine(AppContext.BaseDirectory, "Templates");
            Assert.Equal(Path.Combine(templates, "OEE.rpt"), info.ReportTemplateFullName);
            Assert.Equal(Path.Combine(templates, "OEE_landscape.rpt"), info.SelectedTemplateFullName);
            Assert.Equal(templates, info.TemplateFolderFullName);
            Assert.Equal("Week", info.SelectedPeriodName);
            Assert.Equal("Min", info.SelectedSpeedUnitName);
            Assert.True(info.EnabledCustomColors && info.UseCustomOrder && info.HasDtoWithNote);
            Assert.Equal(4000000000L, info.TimeLimits.MaxPeriodLength);
            Assert.Equal(new DateTime(2024, 3, 1), info.DateTimeSelection.FromDate);
            // March 2024 spans from 1 March 00:00 to 31 March 23:59:59.
            Assert.Equal(new DateTime(2024, 3, 31, 23, 59, 59), info.DateTimeSelection.ToDate);
            Assert.Equal("true", info.CustomParams[ReportCustParams.ShowGains]);
            Assert.True(info.SourceNodes.HasDepartments && info.SourceNodes.HasOperatorStations && info.SourceNodes.HasProdPlace);
            Assert.False(info.SourceNodes.HasSites);
            // The DTO.Note condition does not appear in the text, but it sets HasDtoWithNote. The
            // article number is shown in quotes.
            Assert.Equal("Department:Pressing;Production places:Press;Article no:'A1';", info.StrSelected);
            Assert.Equal(2, StandIn.Query("SELECT * FROM TempDTTypeGroup WHERE Client_Id = @p0", info.ClientId).Rows.Count);
            Assert.Equal(logo, info.CustomerLogoFile);
        }

        [Fact]
        public void CustomScheduleOfReport4091()
        {
            Define(4091, "Schedule");
            // DayOfWeek counts Sunday as 0, which is mapped to 7, so Monday to Sunday become 1 to
            // 7 to match the schedule section name.
            int today = (int)DateTime.Today.DayOfWeek == 0 ? 7 : (int)DateTime.Today.DayOfWeek;
            // Today's schedule runs from 06:30 to 18:15, stored as hhmm strings.
            StandIn.Sql(@"DELETE FROM ReportValue WHERE RepId = 4091; INSERT INTO ReportValue (RepId, Section, ParamName, Value) VALUES
                (4091, @p0, 'StartDay', @p1), (4091, @p0, 'StartTime', '0630'), (4091, @p0, 'EndDay', @p1), (4091, @p0, 'EndTime', '1815')", "schedule" + today, today.ToString());
            var year = new RSDate(TimePeriodType.Year, 2023, DateTime.Today, DateTime.Today).InitializeTimeRange();
            int id = CustomReportTests.Save(542, "Custom schedule", 4091, "( ProdPlace.ProdPlace_Id=1 )", year);

            // Without the custom-schedule flag, the saved year 2023 is used unchanged.
            Assert.Equal(new DateTime(2023, 1, 1), Create(id).DateTimeSelection.FromDate);
            RSDate custom = Create(id, true).DateTimeSelection;
            // With the flag, 0630 becomes 6.5 hours and 1815 becomes 18.25 hours after today's
            // midnight, and the period type turns into a user selection.
            Assert.Equal(DateTime.Today.AddHours(6.5), custom.FromDate);
            Assert.Equal(DateTime.Today.AddHours(18.25), custom.ToDate);
            Assert.Equal(TimePeriodType.UserSelection, custom.Type);
        }

        [Fact]
        public void ShiftPeriodTakesTheTeamInterval()
        {
            Define(4002, "Shift");
            StandIn.Sql("INSERT OR REPLACE INTO ProdPlace (ProdPlace_Id, Name, OperatorStation_Id) VALUES (11, 'Lathe', 110), (12, 'Mill', 120)");
            // The current time truncated to the whole hour, so team interval bounds compare
            // exactly.
            DateTime hour = DateTime.Today.AddHours(DateTime.Now.Hour);
            // Station 110, under the lathe, has three intervals: -20 to -12 h, -12 to -4 h, and a
            // current one from -4 to +4 h.
            StandIn.Sql("INSERT INTO TeamInterval (Team_Id, OS_Id, StartTime, EndTime) VALUES (1, 110, @p0, @p1), (2, 110, @p1, @p2), (3, 110, @p2, @p3)",
                hour.AddHours(-20), hour.AddHours(-12), hour.AddHours(-4), hour.AddHours(4));
            var shift = new RSDate(TimePeriodType.Shift, (int)RSDate.CommonIntervals.Last, hour, hour).InitializeTimeRange();
            int lathe = CustomReportTests.Save(543, "Last shift", 4002, "( ProdPlace.ProdPlace_Id=11 )", shift);
            int mill = CustomReportTests.Save(543, "No shift", 4002, "( ProdPlace.ProdPlace_Id=12 )", shift);

            RSDate last = Create(lathe).DateTimeSelection;
            // The last completed interval, from -12 to -4 hours, is chosen as the last shift, and
            // the running one is skipped.
            Assert.Equal(hour.AddHours(-12), last.FromDate);
            Assert.Equal(hour.AddHours(-4), last.ToDate);
            Assert.True(last.IsLast);
            Assert.False(last.ShiftsNotAvailable);

            RSDate none = Create(mill).DateTimeSelection;
            // The mill's station 120 has no intervals, so shifts are flagged unavailable and the
            // range collapses to a single instant.
            Assert.True(none.ShiftsNotAvailable);
            Assert.Equal(none.FromDate, none.ToDate);
        }

        [Fact]
        public void OptionsAndMetadataByReportId()
        {
            Define(4001, "OEE");
            Define(4003, "Meta", 1);
            Define(4004, "Portrait", null);
            // The same key is stored in two sections. Lookups default to the rsApp section.
            StandIn.Sql("DELETE FROM ReportValue WHERE RepId = 4003; INSERT INTO ReportValue (RepId, Section, ParamName, Value) VALUES (4003, 'rsApp', 'Key', 'v1'), (4003, 'other', 'Key', 'v2')");

            var period = new ReportPeriod(4003);
            Assert.True(period.ShowTimePeriod && period.HasPeriodDivision);
            Assert.False(period.HasTimeUnit);
            Assert.Equal(1L, period.MinPeriodLength);
            Assert.Equal(7, period.AllowedPeriodTypes.Count);
            // An unknown report id leaves the allowed period types null rather than empty.
            Assert.Null(new ReportPeriod(9999).AllowedPeriodTypes);
            var sources = new ReportSources(4003);
            Assert.True(sources.HasProdPlace && sources.HasDepartments && sources.HasArticles && sources.HasTeams);
            Assert.False(sources.HasSites || sources.HasOnlyDepartmentFromMachines);
            Assert.False(new ReportSources(9999).HasProdPlace);

            Assert.Equal("v1", Lib.GetReportValue(4003, "Key"));
            Assert.Equal("v2", Lib.GetReportValue(4003, "Key", "other"));
            Assert.Equal("", Lib.GetReportValue(4003, "Missing"));
            Assert.Equal("Meta.rpt", Lib.GetRptName(4003));
            Assert.Equal("Meta_landscape.rpt", Lib.GetAlternateRptName(4003));
            Assert.Equal("", Lib.GetRptName(9999));
            Assert.Equal(1, Lib.GetAlternativeOrientationType(4003));
            Assert.Equal(0, Lib.GetAlternativeOrientationType(4001));
            // A NULL orientation and an unknown report both give -1.
            Assert.Equal(-1, Lib.GetAlternativeOrientationType(4004));
            Assert.Equal(-1, Lib.GetAlternativeOrientationType(9999));

            var info = new ReportInfo { ReportId = 4003, ReportOrientation = 0 };
            // With orientation 0 and false, the landscape alternative is selected. Passing true
            // flips the orientation to 1 and selects the main template.
            info.FillReportTemplateFileNames("/t", false);
            Assert.Equal("/t/Meta_landscape.rpt", info.SelectedTemplateFullName);
            info.FillReportTemplateFileNames("/t", true);
            Assert.Equal(1, info.ReportOrientation);
            Assert.Equal("/t/Meta.rpt", info.SelectedTemplateFullName);
            Assert.Equal("Month", ReportInfo.GetPeriodDivisionName(2));
            // Division number 2 is Month, and 0 gives an empty name.
            Assert.Equal("", ReportInfo.GetPeriodDivisionName(0));
        }
    }
}
