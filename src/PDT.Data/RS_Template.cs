/*
 * Carries a report template's options as plain settable properties, with no checks or logic of its
 * own.
 */
namespace PDT.Data
{
    /// <summary>
    /// A report template's source and time-selection options.
    /// </summary>
    public class RS_Template
    {
        /// <summary>
        /// The source flags are nullable, so each can be left unset (null) as well as false; the
        /// time flags below are plain bool and start false, and MinPeriodLength, MaxPeriodLength
        /// and AllowedTimePeriods start null.
        /// </summary>
        public bool? HasProdPlaces { get; set; }
        public bool? HasOperatorStations { get; set; }
        public bool? HasDepartments { get; set; }
        public bool? HasSites { get; set; }
        public bool? HasTeams { get; set; }
        public bool? HasSignatures { get; set; }
        public bool? HasDowntimeTypeGroups { get; set; }
        public bool? HasDowntimeCategories { get; set; }
        public bool? HasDowntimeTypes { get; set; }
        public bool? HasOrders { get; set; }
        public bool? HasArticles { get; set; }
        public bool? HasTeamsByPeriod { get; set; }
        public bool? HasShiftsByPeriod { get; set; }
        public bool? HasTasks { get; set; }
        public bool HasTimeSpeedUnit { get; set; }
        public bool HasTimeRange { get; set; }
        public bool HasTimePeriodDivision { get; set; }
        public long? MinPeriodLength { get; set; }
        public long? MaxPeriodLength { get; set; }
        public string AllowedTimePeriods { get; set; }
    }
}
