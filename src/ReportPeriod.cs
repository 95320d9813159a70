/*
 * Describes which time-period choices a report offers: whether a time range is shown, which period
 * types are allowed, optional length bounds, and whether period division and a time unit apply.
 * Settings come from a row (fetched by report id or passed in), from an RS_Template, or from
 * defaults that allow every type. The allowed types arrive as a semicolon-separated string, which
 * GetAllowedTimePeriodsFromStr turns into enum values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PDT.Data;

namespace RSBL
{
    public class ReportPeriod
    {
        /// <summary>
        /// Members take the default values 0 to 6, and stored strings may use these numbers, so
        /// reordering or inserting members changes what saved lists mean.
        /// </summary>
        public enum TimePeriodType
        {
            UserSelection,
            Year,
            Month,
            Week,
            Day,
            All,
            Shift
        }

        bool _showTimePeriod;
        public bool ShowTimePeriod { get { return _showTimePeriod; } }

        List<TimePeriodType> _allowedPeriodTypes;
        public List<TimePeriodType> AllowedPeriodTypes { get { return _allowedPeriodTypes; } }

        long? _minPeriodLength;
        public long? MinPeriodLength { get { return _minPeriodLength; } }

        long? _maxPeriodLength;
        public long? MaxPeriodLength { get { return _maxPeriodLength; } }

        bool _hasPeriodDivision;
        public bool HasPeriodDivision { get { return _hasPeriodDivision; } }

        bool _hasTimeUnit;
        public bool HasTimeUnit { get { return _hasTimeUnit; } }


        /// <summary>
        /// When the query returns no rows nothing is set: ShowTimePeriod stays false and
        /// AllowedPeriodTypes stays null.
        /// </summary>
        public ReportPeriod(int report_id)
        {
            DataTable reportTbl = RSBL.GetReportTimeSelectionSettings(report_id);
            if (reportTbl.Rows.Count > 0)
            {
                SetReportPeriod(reportTbl.Rows[0]);
            }

        }

        public ReportPeriod(DataRow row)
        {
            SetReportPeriod(row);
        }

        public void SetReportPeriod(DataRow row)
        {
            if (row == null)
            {
                throw new ArgumentNullException("Can't fill report periods data");
            }

            // Convert.ToBoolean throws on DBNull, so these three flag columns must hold values;
            // only the length and AllowedTimePeriods columns are null-checked.
            _showTimePeriod = Convert.ToBoolean(row["HasTimeRange"]);
            // The unboxing cast to long? only works when the column holds a 64-bit integer; any
            // other numeric type throws InvalidCastException.
            _minPeriodLength = row.IsNull("MinPeriodLength") ? null : (long?)row["MinPeriodLength"];
            _maxPeriodLength = row.IsNull("MaxPeriodLength") ? null : (long?)row["MaxPeriodLength"];
            _hasPeriodDivision = Convert.ToBoolean(row["HasTimePeriodDivision"]);
            _hasTimeUnit = Convert.ToBoolean(row["HasTimeSpeedUnit"]);
            _allowedPeriodTypes = GetAllowedTimePeriodsFromStr(row.IsNull("AllowedTimePeriods") ? string.Empty : (string)row["AllowedTimePeriods"]);
        }

        /// <summary>
        /// Accepts names or numbers, so "Month;Week" and "2;3" both give [Month, Week]. A null or
        /// empty string gives an empty list. An entry Enum.Parse rejects, such as the empty piece
        /// after a trailing semicolon, aborts the whole call with ArgumentException.
        /// </summary>
        public List<TimePeriodType> GetAllowedTimePeriodsFromStr(string periodsStr)
        {
            List<TimePeriodType> allowedPeriodTypes = new List<TimePeriodType>();

            if (string.IsNullOrEmpty(periodsStr))
            {
                return allowedPeriodTypes;
            }

            var periodsStrs = periodsStr.Split(";".ToCharArray());
            foreach (var strValue in periodsStrs)
            {
                try
                {
                    TimePeriodType foundMember = (TimePeriodType)Enum.Parse(typeof(TimePeriodType), strValue);
                    // A number outside the enum, such as 9, parses without error, so this check
                    // drops it silently: "2;9" gives [Month].
                    if (Enum.IsDefined(typeof(TimePeriodType), foundMember))
                    {
                        allowedPeriodTypes.Add(foundMember);
                    }
                }
                catch (ArgumentException e)
                {
                    throw new ArgumentException(string.Format("'{0}' is not a member of the TimePeriodType enumeration.", strValue), e);
                }
            }

            return allowedPeriodTypes;
        }

        /// <summary>
        /// Used by GetDxPeriods(): the range is shown and all seven types are allowed, with no
        /// length bounds.
        /// </summary>
        ReportPeriod()
        {
            _showTimePeriod = true;
            _allowedPeriodTypes = GetAllowedTimePeriodsFromStr("0;1;2;3;4;5;6");
        }

        ReportPeriod(RS_Template template)
        {
            _showTimePeriod = template.HasTimeRange;
            _minPeriodLength = template.MinPeriodLength;
            _maxPeriodLength = template.MaxPeriodLength;
            _hasPeriodDivision = template.HasTimePeriodDivision;
            _hasTimeUnit = template.HasTimeSpeedUnit;
            _allowedPeriodTypes = GetAllowedTimePeriodsFromStr(template.AllowedTimePeriods);
        }

        public static ReportPeriod GetDxPeriods()
        {
            return new ReportPeriod();
        }

        public static ReportPeriod GetDxPeriods(RS_Template template)
        {
            return new ReportPeriod(template);
        }
    }
}
