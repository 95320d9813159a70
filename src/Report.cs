/*
 * Holds the settings of one saved report and builds them from a database row through FromDataRow.
 * That method reads each column through CastAs with a fallback value and converts two
 * small-integer columns to StartOfWeekOrDaySourceType. It also attaches a list of ReportRule
 * objects supplied by the caller, so the report row and its rules are fetched separately and
 * joined here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PDT.BL.Common.Extensions;

namespace RSBL
{
    public class Report
    {
        public int CustomReport_Id { get; set; }
        public string CustomReportName { get; set; }
        public int RepId { get; set; }
        public string SelectionListSQL { get; set; }
        public bool AccessLevel { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        /// <summary>
        /// FromDataRow passes UserSelection, the first member (0) of ReportPeriod.TimePeriodType,
        /// as the fallback.
        /// </summary>
        public ReportPeriod.TimePeriodType PeriodType { get; set; }
        public int PeriodValue { get; set; }
        public int PeriodDivision { get; set; }
        public DateTime Created { get; set; }
        public DateTime Updated { get; set; }
        public int SpeedUnit { get; set; }
        public string Notes { get; set; }
        public bool Orientation { get; set; }
        public int Pdf { get; set; }
        public bool SortOrder { get; set; }
        public string OrderIdSelection { get; set; }
        public string ArticleIdSelection { get; set; }
        public string TaskIdSelection { get; set; }
        public int User_Id { get; set; }
        public int CreatedByUser_Id { get; set; }
        public string CreatedBy { get; set; }
        public string UserGroups { get; set; }
        public string Departments { get; set; }
        public bool IsTempDttypeGroup { get; set; }
        public StartOfWeekOrDaySourceType FirstDayOfWeekSource { get; set; }
        public StartOfWeekOrDaySourceType StartTimeOfDaySource { get; set; }

        /// <summary>
        /// FromDataRow never leaves this null: a null rules argument becomes a new empty list.
        /// </summary>
        public List<ReportRule> Rules { get; set; }

        /// <summary>
        /// Filled from the TimeZoneId column, not from a column named ReportTimeZoneId.
        /// </summary>
        public string ReportTimeZoneId { get; set; }

        /// <summary>
        /// The rules list is stored as given, neither copied nor filtered by CustomReport_Id, so
        /// the caller decides which rules belong, and later changes to that list show up in Rules.
        /// </summary>
        public static Report FromDataRow(DataRow r, List<ReportRule> rules = null)
        {
            // AccessLevel is read as a nullable bool, and a null result turns into false. The two
            // source-type columns are read as Int16 and then cast to the enum; a C# enum cast does
            // not check the value, so a number with no named member is kept as is. Dates fall back
            // to default(DateTime) and ToDate to null.
            return new Report
            {
                CustomReport_Id = r.CastAs("CustomReport_Id", 0),
                CustomReportName = r.CastAs<string>("CustomReportName", null),
                RepId = r.CastAs("RepId", 0),
                SelectionListSQL = r.CastAs<string>("SelectionListSQL", null),
                AccessLevel = r.CastAs<bool?>("AccessLevel", false) ?? false,
                FromDate = r.CastAs("FromDate", default(DateTime)),
                ToDate = r.CastAs<DateTime?>("ToDate", null),
                PeriodType = r.CastAs("PeriodType", ReportPeriod.TimePeriodType.UserSelection),
                PeriodValue = r.CastAs("PeriodValue", 0),
                PeriodDivision = r.CastAs("PeriodDivision", 0),
                Created = r.CastAs("Created", default(DateTime)),
                Updated = r.CastAs("Updated", default(DateTime)),
                SpeedUnit = r.CastAs("SpeedUnit", 0),
                Notes = r.CastAs<string>("Notes", null),
                Orientation = r.CastAs("Orientation", false),
                Pdf = r.CastAs("Pdf", 0),
                SortOrder = r.CastAs("SortOrder", false),
                OrderIdSelection = r.CastAs<string>("OrderIdSelection", null),
                ArticleIdSelection = r.CastAs<string>("ArticleIdSelection", null),
                TaskIdSelection = r.CastAs<string>("TaskIdSelection", null),
                User_Id = r.CastAs("User_Id", 0),
                CreatedByUser_Id = r.CastAs("CreatedByUser_Id", 0),
                CreatedBy = r.CastAs<string>("CreatedBy", null),
                UserGroups = r.CastAs<string>("UserGroups", null),
                Departments = r.CastAs<string>("Departments", null),
                IsTempDttypeGroup = r.CastAs("IsTempDttypeGroup", false),
                FirstDayOfWeekSource = (StartOfWeekOrDaySourceType)r.CastAs<Int16>("FirstDayOfWeekSource", 0),
                StartTimeOfDaySource = (StartOfWeekOrDaySourceType)r.CastAs<Int16>("StartTimeOfDaySource", 0),
                ReportTimeZoneId = r.CastAs<string>("TimeZoneId", null),
                Rules = rules ?? new List<ReportRule>(),
            };
        }
    }
}
