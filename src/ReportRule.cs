/*
 * Holds one delivery schedule for a report and builds it from a database row in FromDataRow. That
 * method reads each column through CastAs with a fallback, casts the two integer ids to the
 * Destination and IntervalType enums, and splits the IntervalValues text into integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using PDT.BL.Common.Extensions;
using static RSBL.RSBL;

namespace RSBL
{
    public class ReportRule
    {
        public int ScheduleId { get; set; }
        public int StartTime { get; set; }
        public bool Active { get; set; }
        public int CustomReportId { get; set; }

        public int DestinationId { get; set; }
        /// <summary>
        /// Filled from the DestinationTypeName column, while DestinationTypeId holds the numeric
        /// type as an enum.
        /// </summary>
        public string DestinationType { get; set; }

        public string Culture { get; set; }
        public string Language { get; set; }
        public DateTime LastProcessedTime { get; set; }
        public bool UseCustomSchedule { get; set; }
        /// <summary>
        /// The int is cast to the enum unchecked, so a fallback of 0 or a number with no named
        /// member is stored as is; the same holds for IntervalTypeId.
        /// </summary>
        public Destination DestinationTypeId { get; set; }
        public string Subject { get; set; }
        public IntervalType IntervalTypeId { get; set; }

        public List<int> IntervalValues { get; set; }
        public string DestinationAdress { get; set; }
        public string Extra { get; set; }
        /// <summary>
        /// Filled from the TimeZoneId column.
        /// </summary>
        public string TimeZone { get; set; }

        /// <summary>
        /// Every value is copied out of the row at call time, and the returned object keeps no
        /// reference to the DataRow.
        /// </summary>
        public static ReportRule FromDataRow(DataRow r)
        {
            // IntervalValues expects a comma-separated integer list such as "1, 3,5", giving [1,
            // 3, 5]. Blank entries are skipped, and int.Parse trims spaces around each number. A
            // non-numeric entry throws FormatException. A missing or NULL value gives an empty list.
            return new ReportRule
            {
                ScheduleId = r.CastAs("ScheduleId", 0),
                StartTime = r.CastAs("StartTime", 0),
                Active = r.CastAs("Active", false),
                CustomReportId = r.CastAs("CustomReportId", 0),
                DestinationId = r.CastAs("DestinationId", 0),
                Culture = r.CastAs<string>("Culture", null),
                Language = r.CastAs<string>("Language", null),
                LastProcessedTime = r.CastAs<DateTime>("LastProcessedTime", default (DateTime)),
                UseCustomSchedule = r.CastAs("UseCustomSchedule", false),
                DestinationTypeId = (Destination)r.CastAs<int>("DestinationTypeId", 0),
                DestinationType = r.CastAs<string>("DestinationTypeName", null),
                Subject = r.CastAs<string>("Subject", null),
                IntervalTypeId = (IntervalType)r.CastAs<int>("IntervalTypeId", 0),
                IntervalValues = r.CastAs<string>("IntervalValues", "")
                            .Split(",")
                            .Where(iv => !String.IsNullOrWhiteSpace(iv))
                            .Select(int.Parse).ToList(),
                DestinationAdress = r.CastAs<string>("DestinationAdress", null),
                Extra = r.CastAs<string>("Extra", null),
                TimeZone = r.CastAs<string>("TimeZoneId", null)
            };
        }
    }
}
