/*
 * Checks how report options are derived without a saved report: allowed periods parsed from a
 * string, sources taken from selection names, and both sources and periods built from an
 * RS_Template. Period strings mix names and numbers separated by semicolons.
 */
using System;
using System.Collections.Generic;
using Xunit;
using TimePeriodType = RSBL.ReportPeriod.TimePeriodType;

namespace RSBL.Tests
{
    public class ReportOptionsRulesTests
    {
        [Fact]
        public void AllowedPeriodsParseNamesAndNumbers()
        {
            var period = ReportPeriod.GetDxPeriods();

            // With no template, all seven period types are allowed.
            Assert.Equal(7, period.AllowedPeriodTypes.Count);
            Assert.Equal(new List<TimePeriodType> { TimePeriodType.Week, TimePeriodType.Year, TimePeriodType.Week },
                period.GetAllowedTimePeriodsFromStr("Week;1;3;9"));
            Assert.Empty(period.GetAllowedTimePeriodsFromStr(""));
            // An unknown name or an empty token between semicolons throws ArgumentException. An
            // entirely empty string gives an empty list instead.
            Assert.Throws<ArgumentException>(() => period.GetAllowedTimePeriodsFromStr("Week;Fortnight"));
            Assert.Throws<ArgumentException>(() => period.GetAllowedTimePeriodsFromStr("1;;2"));
        }

        [Fact]
        public void SourcesFromSelectionNamesCascade()
        {
            // Selecting sites cascades down to departments, stations and places, but not to teams.
            var fromSites = new ReportSources(SelectionStringTests.SelectionNames(0));
            Assert.True(fromSites.HasSites && fromSites.HasDepartments && fromSites.HasOperatorStations && fromSites.HasProdPlace);
            Assert.False(fromSites.HasTeams);

            // Starting from stations there are no departments, but places, teams and tasks are all
            // enabled.
            var fromStations = new ReportSources(SelectionStringTests.SelectionNames(2, 7, 9));
            Assert.False(fromStations.HasDepartments);
            Assert.True(fromStations.HasOperatorStations && fromStations.HasProdPlace && fromStations.HasTeams && fromStations.HasTasks);
            Assert.False(fromStations.HasOnlyOperatorStationFromMachines);
        }

        [Fact]
        public void SourcesAndPeriodsFromTemplate()
        {
            var template = new PDT.Data.RS_Template { HasDepartments = true, HasTimeSpeedUnit = true, HasTimeRange = true, MaxPeriodLength = 31, AllowedTimePeriods = "Day" };

            var sources = ReportSources.GetDxSources(template);
            var period = ReportPeriod.GetDxPeriods(template);

            // A template with departments as its only entity sets HasOnlyDepartmentFromMachines.
            Assert.True(sources.HasOnlyDepartmentFromMachines && sources.HasTimeSpeedUnit);
            Assert.True(period.ShowTimePeriod);
            Assert.Equal(31L, period.MaxPeriodLength);
            // HasTimeRange shows the period choice, MaxPeriodLength 31 comes back as a long, and
            // the unset minimum stays null.
            Assert.Null(period.MinPeriodLength);
            Assert.Equal(new List<TimePeriodType> { TimePeriodType.Day }, period.AllowedPeriodTypes);
        }
    }
}
