/*
 * Checks how RSDate.InitializeTimeRange turns a period type and a value into a FromDate/ToDate
 * range, using the week start, day start and installation date seeded by StandIn. Each test builds
 * periods through the two Period helpers and compares their bounds, flags and day counts. For
 * explicit values the results are fixed. For Current and Last they are checked relative to
 * DateTime.Now. The "database" collection makes these tests share the seeded settings and run one
 * after another.
 */
using System;
using Xunit;
using Lib = RSBL.RSBL;
using TimePeriodType = RSBL.ReportPeriod.TimePeriodType;

namespace RSBL.Tests
{
    /// <summary>Settings from the stand-in: weeks start on Monday at 06:00, days at 22:00.</summary>
    [Collection("database")]
    public class ReportingPeriodTests
    {
        /// <summary>
        /// Every test reads its bounds from the object that InitializeTimeRange returns. The from
        /// date also supplies the year when a plain month number or week number is given.
        /// </summary>
        private static RSDate Period(TimePeriodType type, int value, DateTime from, DateTime to)
        {
            return new RSDate(type, value, from, to).InitializeTimeRange();
        }

        /// <summary>
        /// The CommonIntervals member is passed as its int value, so Current and Last take the same
        /// constructor path as numeric values. DateTime.Now fills both dates.
        /// </summary>
        private static RSDate Period(TimePeriodType type, RSDate.CommonIntervals value)
        {
            return Period(type, (int)value, DateTime.Now, DateTime.Now);
        }

        [Fact]
        public void SettingsGiveWeekAndDayStart()
        {
            // GetStartTimeOfWeek comes from ReportWeeklyStartTime and GetStartTimeOfDay from
            // StartTimeOfDay, both seeded as "HH:mm" text.
            Assert.Equal(TimeSpan.FromHours(6), Lib.GetStartTimeOfWeek());
            Assert.Equal(TimeSpan.FromHours(22), Lib.GetStartTimeOfDay());
            // This settings call returns a DateTime, so only its time of day is compared.
            Assert.Equal(TimeSpan.FromHours(6), Lib.GetStartTimeOfWeekFromSettings().TimeOfDay);
            Assert.Equal(DayOfWeek.Monday, Lib.GetReportDayOfWeekStartFromSettings());
            Assert.Equal(DayOfWeek.Monday, Lib.GetFirstDayOfWeek(StartOfWeekOrDaySourceType.SystemSetting));
            // With the culture source, the first day of the week is whatever
            // RSDate.FirstDayOfWeekRegional holds, not the Monday setting.
            Assert.Equal(RSDate.FirstDayOfWeekRegional, Lib.GetFirstDayOfWeek(StartOfWeekOrDaySourceType.LoggedInCultureOrAutoruleCulture));
            Assert.Equal(StandIn.InstallationDate, Lib.GetSystemStartDate());
            // Weeks of GetWeekStart begin on Tuesday at 05:30.
            Assert.Equal(new DateTime(2026, 12, 8, 5, 30, 0), Lib.GetWeekStart(new DateTime(2026, 12, 10, 12, 0, 0)));
            // A time half an hour before the Tuesday 05:30 boundary still belongs to the previous
            // week, so the result is exactly seven days earlier.
            Assert.Equal(new DateTime(2026, 12, 1, 5, 30, 0), Lib.GetWeekStart(new DateTime(2026, 12, 8, 5, 0, 0)));
        }

        [Fact]
        public void UserSelectionBounds()
        {
            // Both bounds sit at midnight, so any change to them below comes from the selection
            // flag.
            DateTime from = new DateTime(2024, 5, 1), to = new DateTime(2024, 6, 1);

            // With All, both user bounds are kept as given.
            RSDate all = Period(TimePeriodType.UserSelection, (int)RSDate.EnabledUserDates.All, from, to);
            Assert.Equal((from, to), (all.FromDate, all.ToDate));
            Assert.True(all.IsAll() && !all.IsStartDate() && !all.IsEndDate());
            RSDate start = Period(TimePeriodType.UserSelection, (int)RSDate.EnabledUserDates.StartDate, from, to);
            Assert.Equal(from, start.FromDate);
            // StartDate keeps the from bound but replaces the end with the current time, hence the
            // one-minute tolerance.
            Assert.True(start.IsStartDate() && (DateTime.Now - start.ToDate).TotalMinutes < 1);
            RSDate end = Period(TimePeriodType.UserSelection, (int)RSDate.EnabledUserDates.EndDate, from, to);
            // EndDate keeps the to bound but starts at the installation date, which
            // GetSystemStartDate reads.
            Assert.Equal((StandIn.InstallationDate, to), (end.FromDate, end.ToDate));
            // A value of 0 sets no flag, and like the All type it starts from the installation
            // date.
            Assert.Equal(StandIn.InstallationDate, Period(TimePeriodType.UserSelection, 0, from, to).FromDate);
            Assert.Equal(StandIn.InstallationDate, Period(TimePeriodType.All, 0, from, to).FromDate);
            // IsAll applies only to user selections; on a Year period it throws ArgumentException.
            Assert.Throws<ArgumentException>(() => Period(TimePeriodType.Year, 2024, from, to).IsAll());
        }

        [Fact]
        public void YearsAndMonths()
        {
            RSDate year = Period(TimePeriodType.Year, 2023, DateTime.Now, DateTime.Now);
            // A year runs from its first midnight to one second before the next year starts.
            Assert.Equal((new DateTime(2023, 1, 1), new DateTime(2023, 12, 31, 23, 59, 59)), (year.FromDate, year.ToDate));
            Assert.Equal(new DateTime(DateTime.Now.Year, 1, 1), Period(TimePeriodType.Year, RSDate.CommonIntervals.Current).FromDate);
            Assert.Equal(new DateTime(DateTime.Now.Year - 1, 12, 31, 23, 59, 59), Period(TimePeriodType.Year, RSDate.CommonIntervals.Last).ToDate);

            // Six-digit month values pack year and month as yyyyMM. 202402 gives year 2024, month
            // 2, ending on day 29 because 2024 is a leap year.
            RSDate packed = Period(TimePeriodType.Month, 202402, DateTime.Now, DateTime.Now);
            Assert.Equal((new DateTime(2024, 2, 1), new DateTime(2024, 2, 29, 23, 59, 59)), (packed.FromDate, packed.ToDate));
            // A plain month number takes its year from the from date: 3 with a from date in 2023
            // gives month 3 of 2023.
            Assert.Equal(new DateTime(2023, 3, 1), Period(TimePeriodType.Month, 3, new DateTime(2023, 7, 1), DateTime.Now).FromDate);
            RSDate current = Period(TimePeriodType.Month, RSDate.CommonIntervals.Current);
            Assert.True(current.IsCurrent);
            Assert.Equal(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), current.FromDate);
            RSDate last = Period(TimePeriodType.Month, RSDate.CommonIntervals.Last);
            Assert.True(last.IsLast);
            // Last month ends one second before the current month starts, so the two ranges meet
            // without gap or overlap.
            Assert.Equal(current.FromDate.AddSeconds(-1), last.ToDate);
        }

        [Fact]
        public void WeeksStartOnTheSetDayAndTime()
        {
            // Week values also pack the year as yyyyWW. Week 10 of 2024 starts on a Monday at
            // 06:00 and ends one second before the next Monday at 06:00.
            RSDate week = Period(TimePeriodType.Week, 202410, DateTime.Now, DateTime.Now);
            Assert.Equal((new DateTime(2024, 3, 4, 6, 0, 0), new DateTime(2024, 3, 11, 5, 59, 59)), (week.FromDate, week.ToDate));
            // A plain week number in a range over New Year: week 1 belongs to the later year.
            Assert.Equal(new DateTime(2024, 1, 1, 6, 0, 0), Period(TimePeriodType.Week, 1, new DateTime(2023, 12, 30), new DateTime(2024, 1, 2)).FromDate);

            RSDate current = Period(TimePeriodType.Week, RSDate.CommonIntervals.Current);
            Assert.True(current.IsCurrent);
            Assert.Equal(DayOfWeek.Monday, current.FromDate.DayOfWeek);
            Assert.Equal(TimeSpan.FromHours(6), current.FromDate.TimeOfDay);
            // The current week started at most seven days ago, on Monday at 06:00, not at
            // midnight.
            Assert.InRange((DateTime.Now - current.FromDate).TotalDays, 0, 7);
            RSDate last = Period(TimePeriodType.Week, RSDate.CommonIntervals.Last);
            Assert.True(last.IsLast);
            // Last week covers exactly the seven days before the current week's start.
            Assert.Equal((current.FromDate.AddDays(-7), current.FromDate.AddSeconds(-1)), (last.FromDate, last.ToDate));
            // That seven-day span counts as 7 days.
            Assert.Equal(7, last.GetNumberOfDaysInTimeRange());
        }

        [Fact]
        public void DaysStartAtTheSetTime()
        {
            DateTime day = new DateTime(2024, 3, 5);
            // A day value is the day of the year, and the from date gives the year. Because days
            // start at 22:00, the range begins at 22:00 on the previous calendar day.
            RSDate other = Period(TimePeriodType.Day, day.DayOfYear, day, day);
            Assert.Equal((new DateTime(2024, 3, 4, 22, 0, 0), new DateTime(2024, 3, 5, 21, 59, 59)), (other.FromDate, other.ToDate));
            // The sv-SE culture formats each bound as yyyy-MM-dd HH:mm:ss, and the two bounds are
            // joined by " - ".
            Assert.Equal("2024-03-04 22:00:00 - 2024-03-05 21:59:59", other.SetCulture("sv-SE").FormatedTimeRange);
            Assert.Equal(1, other.GetNumberOfDaysInTimeRange());

            RSDate current = Period(TimePeriodType.Day, RSDate.CommonIntervals.Current);
            Assert.True(current.IsCurrent);
            Assert.Equal(TimeSpan.FromHours(22), current.FromDate.TimeOfDay);
            // The current day began within the last 24 hours, at 22:00.
            Assert.InRange((DateTime.Now - current.FromDate).TotalHours, 0, 24);
            RSDate last = Period(TimePeriodType.Day, RSDate.CommonIntervals.Last);
            Assert.True(last.IsLast);
            // The last day starts exactly one day before the current one.
            Assert.Equal(current.FromDate.AddDays(-1), last.FromDate);
        }

        [Fact]
        public void ShiftsAndDayCounts()
        {
            // For shifts only the Current and Last flags are checked, and a Current shift is not
            // flagged Last.
            Assert.True(Period(TimePeriodType.Shift, RSDate.CommonIntervals.Last).IsLast);
            Assert.True(Period(TimePeriodType.Shift, RSDate.CommonIntervals.Current).IsCurrent);
            Assert.False(Period(TimePeriodType.Shift, RSDate.CommonIntervals.Current).IsLast);

            // March 2024 widened to whole days that start at 22:00: 29 Feb 22:00 to 1 Apr 21:59:59, 32 days.
            Assert.Equal(32, Period(TimePeriodType.Month, 202403, DateTime.Now, DateTime.Now).GetNumberOfDaysInTimeRange());
        }
    }
}
