/*
 * Tests Frequency.GetLatestTriggerUpToGivenTime and AutoRule in memory, without the database. The
 * tests cover weekly and monthly trigger times, range checks on day numbers, the whole-second
 * comparison with the last processed time, and the destination and culture checks in the AutoRule
 * constructor. Rule wraps a given frequency and last processed time in an AutoRule with fixed
 * other arguments.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace RSBL.Tests
{
    public class ScheduleTriggerTests
    {
        private static AutoRule Rule(Frequency frequency, DateTime lastProcessed, DestinationType type = DestinationType.Email, params string[] addresses)
        {
            // An empty address list is replaced by one address so that email rules pass the
            // constructor check. "EN-us" and "sv-se" are passed to show how they are normalized.
            return new AutoRule(1, 2, frequency, true, new ReportDestination(type, new List<string>(addresses.Length == 0 ? new[] { "a@b.c" } : addresses)),
                false, "s", "", "EN-us", "sv-se", lastProcessed, "UTC");
        }

        [Fact]
        public void WeeklyTriggerIsTheLatestMatchingDay()
        {
            // Day 3 is Wednesday; 2026-12-13 is a Sunday.
            var weekly = new Frequency(1, RepeatInterval.Weekly, DaySequence.Week, 3, 830);
            // 830 means 08:30. From a Sunday noon, the latest Wednesday 08:30 is four days back.
            Assert.Equal(new DateTime(2026, 12, 9, 8, 30, 0), weekly.GetLatestTriggerUpToGivenTime(new DateTime(2026, 12, 13, 12, 0, 0)));
            // One minute before Wednesday's trigger, the result falls back to the previous
            // Wednesday.
            Assert.Equal(new DateTime(2026, 12, 2, 8, 30, 0), weekly.GetLatestTriggerUpToGivenTime(new DateTime(2026, 12, 9, 8, 29, 0)));
            // Sunday is day 7.
            var sunday = new Frequency(1, RepeatInterval.Weekly, DaySequence.Week, 7, 0);
            // Day 0 means a midnight trigger, and a trigger earlier on the same day counts.
            Assert.Equal(new DateTime(2026, 12, 13), sunday.GetLatestTriggerUpToGivenTime(new DateTime(2026, 12, 13, 12, 0, 0)));
        }

        [Fact]
        public void MonthlyDayPastMonthEndFiresOnLastDay()
        {
            var monthly = new Frequency(1, RepeatInterval.Monthly, DaySequence.Month, 31, 2359);
            // Day 31 in a 30-day month fires on its last day, day 30.
            Assert.Equal(new DateTime(2026, 4, 30, 23, 59, 0), monthly.GetLatestTriggerUpToGivenTime(new DateTime(2026, 5, 15)));
            // At noon on day 31 of month 3, that month's 23:59 trigger has not yet come, so the
            // result is the end of month 2, day 28.
            Assert.Equal(new DateTime(2026, 2, 28, 23, 59, 0), monthly.GetLatestTriggerUpToGivenTime(new DateTime(2026, 3, 31, 12, 0, 0)));
            // Month days above 31 and week days above 7 are rejected when the Frequency is built.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Frequency(1, RepeatInterval.Monthly, DaySequence.Month, 32, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => new Frequency(1, RepeatInterval.Weekly, DaySequence.Week, 8, 0));
        }

        [Fact]
        public void LastProcessedIsCutToWholeSeconds()
        {
            var weekly = new Frequency(1, RepeatInterval.Weekly, DaySequence.Week, 3, 800);
            var now = new DateTime(2026, 12, 9, 9, 0, 0);

            // A last processed time of 08:00:00.400 cuts to 08:00:00, which is not before the
            // 08:00 trigger, so nothing is due. A time of 07:59:59.900 cuts to 07:59:59, so the
            // trigger is returned.
            Assert.Null(Rule(weekly, new DateTime(2026, 12, 9, 8, 0, 0).AddMilliseconds(400)).GetLatestTriggerUpToNow(now));
            Assert.Equal(new DateTime(2026, 12, 9, 8, 0, 0), Rule(weekly, new DateTime(2026, 12, 9, 7, 59, 59, 900)).GetLatestTriggerUpToNow(now));
        }

        [Fact]
        public void ConstructorChecksAddressesAndCulture()
        {
            var weekly = new Frequency(1, RepeatInterval.Weekly, DaySequence.Week, 3, 800);

            // The culture argument comes back with its region in upper case, and the language
            // argument comes back as "en-US".
            Assert.Equal("sv-SE", Rule(weekly, DateTime.MinValue).Culture);
            Assert.Equal("en-US", Rule(weekly, DateTime.MinValue).Language);
            // Dialogue and File destinations with no addresses throw ArgumentException, but a
            // Printer destination with an empty list is accepted.
            Assert.Throws<ArgumentException>(() => new AutoRule(1, 2, weekly, true, new ReportDestination(DestinationType.Dialogue, new List<string>()), false, "", "", "en-US", "en-US", DateTime.MinValue, ""));
            Assert.Throws<ArgumentException>(() => new AutoRule(1, 2, weekly, true, new ReportDestination(DestinationType.File, new List<string>()), false, "", "", "en-US", "en-US", DateTime.MinValue, ""));
            Assert.NotNull(new AutoRule(1, 2, weekly, true, new ReportDestination(DestinationType.Printer, new List<string>()), false, "", "", "en-US", "en-US", DateTime.MinValue, ""));
        }
    }
}
