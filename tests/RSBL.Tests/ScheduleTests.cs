/*
 * Runs the schedule calls of RSBL against the database. A custom report is saved through
 * CustomReportTests.Save, and schedules are added, read back as ReportRule objects, updated and
 * removed. Active schedules are then turned into AutoRule objects whose due trigger times are
 * checked. LatestScheduleId finds a just-added schedule by taking the report's largest ScheduleId,
 * so it depends on ids growing with each insert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;
using Lib = RSBL.RSBL;

namespace RSBL.Tests
{
    [Collection("database")]
    public class ScheduleTests
    {
        /// <summary>
        /// Max throws when the report has no schedule, so this is called only right after an add.
        /// </summary>
        private static int LatestScheduleId(int customReportId)
        {
            return Lib.GetCustomReportSchedule(customReportId).Max(r => r.ScheduleId);
        }

        [Fact]
        public void AddUpdateListAndRemoveSchedule()
        {
            int report = CustomReportTests.Save(521, "Scheduled");
            // Interval values go in as comma-separated text, and the schedule's time is taken from
            // the DateTime argument.
            Assert.True(Lib.AddScheduledReport(report, Lib.IntervalType.Monthly, Lib.IntervalType.MonthDay, "1,15,31", new DateTime(2026, 1, 1, 23, 59, 0),
                Lib.Destination.File, @"/reports", "Monthly", "x", true, true, "UTC", new DateTime(2026, 1, 1)));
            int schedule = LatestScheduleId(report);

            ReportRule added = Assert.Single(Lib.GetCustomReportSchedule(report));
            // The stored values are sorted before comparison because their order is not part of
            // what is checked.
            Assert.Equal(new List<int> { 1, 15, 31 }, added.IntervalValues.OrderBy(v => v).ToList());
            // StartTime holds the time of day as HHmm: 23:59 gives 2359, and 06:05 in the update
            // gives 605.
            Assert.Equal(2359, added.StartTime);
            Assert.Equal(Lib.Destination.File, added.DestinationTypeId);
            Assert.Equal(Lib.IntervalType.Monthly, added.IntervalTypeId);
            Assert.True(added.Active && added.UseCustomSchedule);
            // This add passed no language, and the rule reports en-US.
            Assert.Equal("en-US", added.Language);

            // The update replaces every field of the schedule, including the interval values,
            // destination and active flag. Its last argument comes back as Culture.
            Assert.True(Lib.UpdateScheduledReport(schedule, report, Lib.IntervalType.Weekly, Lib.IntervalType.WeekDay, "2", new DateTime(2026, 1, 1, 6, 5, 0),
                Lib.Destination.Email, "x@y.z", "Weekly", "", false, false, "UTC", new DateTime(2026, 2, 1), "de-DE"));

            ReportRule updated = Assert.Single(Lib.GetCustomReportSchedule(report));
            Assert.Equal(new List<int> { 2 }, updated.IntervalValues);
            Assert.Equal(605, updated.StartTime);
            Assert.Equal("de-DE", updated.Culture);
            Assert.False(updated.Active);
            Assert.Contains(Lib.GetCustomReportSchedule(), r => r.ScheduleId == schedule);
            // The filter text matches the value the report was saved with; a neighbouring value
            // does not return this schedule.
            Assert.Contains(Lib.GetScheduledActiveReports("521").AsEnumerable(), r => (int)r["ScheduleId"] == schedule);
            Assert.DoesNotContain(Lib.GetScheduledActiveReports("522").AsEnumerable(), r => (int)r["ScheduleId"] == schedule);
            Assert.Equal("Scheduled", Lib.GetScheduledReportById(schedule).Rows[0]["CustomReportName"]);

            Lib.RemoveScheduledReport(schedule);
            Assert.Empty(Lib.GetCustomReportSchedule(report));
            // A row with no columns yields an empty IntervalValues list rather than an exception.
            Assert.Empty(ReportRule.FromDataRow(new DataTable().NewRow()).IntervalValues);
        }

        [Fact]
        public void DueRulesFromActiveSchedules()
        {
            // The log length is taken first so that LogSince reads only entries this test causes.
            long log = StandIn.LogLength();
            int report = CustomReportTests.Save(531, "Due");
            // Wednesdays and Sundays at 08:00, last run a week before 2026-12-13.
            Lib.AddScheduledReport(report, Lib.IntervalType.Weekly, Lib.IntervalType.WeekDay, "3,7", new DateTime(2026, 1, 1, 8, 0, 0),
                Lib.Destination.Email, "a@b.c;d@e.f", "Due", "", true, false, "UTC", new DateTime(2026, 12, 6, 8, 0, 0), "sv-se", "en-us");
            int schedule = LatestScheduleId(report);
            // The culture "xx" is not a valid culture name, which sets up the rejection checked at
            // the end.
            Lib.AddScheduledReport(report, Lib.IntervalType.Monthly, Lib.IntervalType.MonthDay, "31", new DateTime(2026, 1, 1, 8, 0, 0),
                Lib.Destination.Email, "a@b.c", "Bad culture", "", true, false, "UTC", new DateTime(2026, 1, 1), "xx", "en-US");
            int badCulture = LatestScheduleId(report);

            // The weekly schedule with values "3,7" gives one AutoRule per day value, both with
            // the same ScheduleId. The bad-culture schedule gives none.
            List<AutoRule> rules = Lib.GetActiveAutoRules().Where(r => r.CustomReportId == report).ToList();

            Assert.Equal(2, rules.Count);
            Assert.All(rules, r => Assert.Equal(schedule, r.ScheduleId));
            // The culture "sv-se" comes back with its region in upper case.
            Assert.Equal("sv-SE", rules[0].Culture);
            // The semicolon-separated destination text is split into separate addresses.
            Assert.Equal(new List<string> { "a@b.c", "d@e.f" }, rules[0].Destination.AddressList);
            Assert.StartsWith(string.Format("Automatic rule [ScheduleId={0} CustomReportId={1}", schedule, report), rules[0].ToString());
            var now = new DateTime(2026, 12, 13, 12, 0, 0);
            // At Sunday noon, the Wednesday rule last fired four days earlier at 08:00, and the
            // Sunday rule fired at 08:00 that same day. Both are later than the recorded last run
            // a week before, so both are due.
            Assert.Equal(new DateTime(2026, 12, 9, 8, 0, 0), rules[0].GetLatestTriggerUpToNow(now));
            Assert.Equal(new DateTime(2026, 12, 13, 8, 0, 0), rules[1].GetLatestTriggerUpToNow(now));

            // The milliseconds are cut, so the last processed time equals the Sunday 08:00 trigger
            // and neither rule has anything due.
            Lib.SetAutoRuleLastProcessedTime(schedule, new DateTime(2026, 12, 13, 8, 0, 0, 300));
            Assert.All(Lib.GetActiveAutoRules().Where(r => r.CustomReportId == report), r => Assert.Null(r.GetLatestTriggerUpToNow(now)));
            Assert.DoesNotContain(Lib.GetActiveAutoRules(), r => r.ScheduleId == badCulture);
            // The schedule with the invalid culture is left out, and an IndexOutOfRangeException
            // is written to the log.
            Assert.Contains("IndexOutOfRangeException", StandIn.LogSince(log));
        }
    }
}
