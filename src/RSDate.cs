/*
 * Holds a report period type and an integer Value, and turns them into concrete FromDate and
 * ToDate bounds measured against the local clock. The constructor records the start time of day or
 * week, the thread's UI culture and the system start date. The fluent setters return the same
 * instance, so they can be chained before InitializeTimeRange. InitializeTimeRange dispatches on
 * Type and then on Value: negative values select current or last periods, and positive values
 * encode a year, month, week or day. FormatedTimeRange caches its text on first read, so read it
 * only after initialization.
 */
using System;
using System.Globalization;
using System.Threading;
using PDT.BL.Common.Extensions;

namespace RSBL
{
    public class RSDate
    {
        #region Constants

        /// <summary>
        /// Separates a plain week number from a Value encoded as yyyyww: 123405 is above 53, so it
        /// is split into week 5 of year 1234.
        /// </summary>
        public static int MAX_WEEK_NUMBER = 53;

        // According to http://en.wikipedia.org/wiki/ISO_8601#Week_dates, the first (ISO) week of the year is Monday-Monday containing the 4th of January.
        // => regardless of beginning (FirstDay) of week date 4 January allways is in 1. week of the new year
        public static int GUARANTEED_FIRST_DAY_OF_YEAR = 4;
        /// <summary>
        /// Day count used for week offsets, wrap-around of weekday differences, and week lengths.
        /// </summary>
        public static int WEEK_SIZE = 7;
        /// <summary>
        /// Evaluated once when the type is first used. Each instance copies it into
        /// systemStartDate, which serves as the lower bound for All and for open-start user
        /// selections.
        /// </summary>
        public static DateTime SystemStartDate = RSBL.GetSystemStartDate();
        #endregion

        #region Fields

        private ReportPeriod.TimePeriodType type;

        private DateTime fromDate;

        private DateTime toDate;

        private DateTime systemStartDate;

        private int year;

        private int month;

        private int week;

        private bool isCurrent;

        private bool isLast;

        /// <summary>
        /// Time of day at which a day period begins. It is read only by the three day initializers;
        /// the week paths use StartTimeOfWeek instead.
        /// </summary>
        private TimeSpan startTime;

        /// <summary>
        /// Cache for FormatedTimeRange. A null or empty value means the text is rebuilt on the next
        /// read.
        /// </summary>
        private string formatedTimeRange;

        private CultureInfo culture;

        /// <summary>
        /// Chooses where FirstDayOfWeek comes from: SystemSetting reads user settings, and any
        /// other value reads the current culture.
        /// </summary>
        private StartOfWeekOrDaySourceType firstDayOfWeekSource;

        private StartOfWeekOrDaySourceType startTimeOfDaySource;

        /// <summary>
        /// Use property
        /// </summary>
        private DayOfWeek firstDayOfWeek;
        #endregion

        #region Properties

        /// <summary>
        /// Meaning depends on Type. Negative values are CommonIntervals, or EnabledUserDates for
        /// UserSelection. Positive values are a year, a month (1 to 12 or yyyymm), a week (1 to 53
        /// or yyyyww), or a day of year.
        /// </summary>
        public int Value { get; set; }

        public int Week
        {
            get { return week; }
            set { week = value; }
        }

        public int Month
        {
            get { return month; }
            set { month = value; }
        }

        public int Year
        {
            get { return year; }
            set { year = value; }
        }

        public DateTime FromDate
        {
            get { return fromDate; }
            set { fromDate = value; }
        }

        public DateTime ToDate
        {
            get { return toDate; }
            set { toDate = value; }
        }

        public bool IsCurrent
        {
            get { return isCurrent; }
            set { isCurrent = value; }
        }

        public bool IsLast
        {
            get { return isLast; }
            set { isLast = value; }
        }

        public ReportPeriod.TimePeriodType Type
        {
            get { return type; }
            set { type = value; }
        }

        public StartOfWeekOrDaySourceType FirstDayOfWeekSource
        {
            get { return firstDayOfWeekSource; }
            set { firstDayOfWeekSource = value; }
        }

        public StartOfWeekOrDaySourceType StartTimeOfDaySource
        {
            get { return startTimeOfDaySource; }
            set { startTimeOfDaySource = value; }
        }

        public DayOfWeek FirstDayOfWeek
        {
            get
            {
                // Recomputed on every read, so a change of source or settings takes effect at
                // once; the field only keeps the last result. The regional branch uses
                // CurrentCulture, not the Culture property.
                firstDayOfWeek = firstDayOfWeekSource == StartOfWeekOrDaySourceType.SystemSetting ? FirstDayOfWeekUser : FirstDayOfWeekRegional;
                return firstDayOfWeek;
            }
        }

        public DateTime StartTimeOfWeek
        {
            // Re-read from settings on each access. Callers use only its hour, minute and second.
            get { return RSBL.GetStartTimeOfWeekFromSettings(); }
        }

        #region Static (Common) Members

        public static DayOfWeek FirstDayOfWeekUser
        {
            get { return RSBL.GetReportDayOfWeekStartFromSettings(); }
        }

        public static DayOfWeek FirstDayOfWeekRegional
        {
            get { return CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek; }
        }
        #endregion

        /// <summary>
        /// DayOfWeek numbers Sunday as 0; here Sunday becomes 7, and Monday to Saturday stay 1 to
        /// 6.
        /// </summary>
        public int FirstDayOfWeekSQLFormat => FirstDayOfWeek == 0 ? 7 : (int)FirstDayOfWeek;

        public string FormatedTimeRange
        {
            get
            {
                // Uses the short date pattern plus the long time pattern of Culture; for en-US
                // this gives text such as 3/4/2001 1:05:09 PM for each end.
                var dateFormat = Culture.DateTimeFormat.ShortDatePattern + " " + Culture.DateTimeFormat.LongTimePattern;
                // Once the text is built, later changes to the dates or Culture are not reflected
                // until the property is set to null or empty.
                if (string.IsNullOrEmpty(formatedTimeRange))
                {
                    formatedTimeRange = fromDate.ToString(dateFormat, Culture)
                                                + " - " + toDate.ToString(dateFormat, Culture);
                }
                return formatedTimeRange;
            }
            set { formatedTimeRange = value; }
        }

        public CultureInfo Culture
        {
            get { return culture; }
            set { culture = value; }
        }

        public bool ShiftsNotAvailable { get; set; }
        #endregion

        #region Constructors

        public RSDate(ReportPeriod.TimePeriodType type, int value, DateTime fromDate, DateTime toDate)
        {
            // Day periods use the start time of day, and every other type uses the start time of
            // week, although only the day initializers read startTime.
            startTime = type == ReportPeriod.TimePeriodType.Day
                                ? RSBL.GetStartTimeOfDay()
                                : RSBL.GetStartTimeOfWeek();
            systemStartDate = SystemStartDate;
            this.type = type;
            Value = value;
            isCurrent = false;
            isLast = false;
            culture = Thread.CurrentThread.CurrentUICulture;
            firstDayOfWeekSource = StartOfWeekOrDaySourceType.SystemSetting;
            startTimeOfDaySource = StartOfWeekOrDaySourceType.SystemSetting;
            this.fromDate = fromDate;
            this.toDate = toDate;
        }
        #endregion

        #region Setters

        public RSDate SetCulture(string cultureName)
        {
            // A null or empty name keeps the constructor's UI culture. A name that is not a known
            // culture makes the CultureInfo constructor throw.
            if (!string.IsNullOrEmpty(cultureName))
            {
                var currentCulture = new CultureInfo(cultureName);
                if (currentCulture != CultureInfo.InvariantCulture)
                {
                    culture = currentCulture;
                }
            }

            return this;
        }

        public RSDate SetFirstDayOfWeekSource(StartOfWeekOrDaySourceType source)
        {
            firstDayOfWeekSource = source;

            return this;
        }

        public RSDate SetStartTimeOfDaySource(StartOfWeekOrDaySourceType source)
        {
            startTimeOfDaySource = source;

            return this;
        }

        /// <summary>
        /// Must be called before InitializeTimeRange to affect All or user selections.
        /// </summary>
        public RSDate SetSystemStartDate(DateTime startDate)
        {
            systemStartDate = startDate;

            return this;
        }

        /// <summary>
        /// Replaces the value chosen in the constructor; only Day periods use it.
        /// </summary>
        public RSDate SetStartTime(TimeSpan startTime)
        {
            this.startTime = startTime;

            return this;
        }
        #endregion

        #region Date/Time/Shift Interval Initialization

        public RSDate InitializeTimeRange()
        {
            // Types not listed here leave the dates passed to the constructor as they are.
            switch (type)
            {
                case ReportPeriod.TimePeriodType.UserSelection:
                    InitializeUserSelection();
                    break;
                case ReportPeriod.TimePeriodType.Year:
                    InitializeYear();
                    break;
                case ReportPeriod.TimePeriodType.Month:
                    InitializeMonth();
                    break;
                case ReportPeriod.TimePeriodType.Week:
                    InitializeWeek();
                    break;
                case ReportPeriod.TimePeriodType.Day:
                    InitializeDay();
                    break;
                case ReportPeriod.TimePeriodType.All:
                    InitializeAll();
                    break;
                case ReportPeriod.TimePeriodType.Shift:
                    InitializeShift();
                    break;
            }
            return this;
        }

        /// <summary>
        /// Value says which ends the user supplied. StartDate makes the end now, EndDate makes the
        /// start the system start date, All keeps both given dates, and any other value replaces
        /// both ends.
        /// </summary>
        private void InitializeUserSelection()
        {
            switch ((EnabledUserDates)Value)
            {
                case EnabledUserDates.StartDate:
                    toDate = DateTime.Now;
                    break;
                case EnabledUserDates.EndDate:
                    fromDate = systemStartDate;
                    break;
                case EnabledUserDates.All:
                    break;
                default:
                    fromDate = systemStartDate;
                    toDate = DateTime.Now;
                    break;
            }
        }

        public enum EnabledUserDates
        {
            All = -1,
            StartDate = -2,
            EndDate = -3
        }

        private void InitializeYear()
        {
            switch ((CommonIntervals)Value)
            {
                case CommonIntervals.Current:
                    InitializeCurrentYear();
                    break;
                case CommonIntervals.Last:
                    InitializeLastYear();
                    break;
                default:
                    InitializeOtherYear();
                    break;
            }
        }

        private void InitializeOtherYear()
        {
            // Value is the year itself. The current year ends at now; any other year ends at
            // 23:59:59 on 31 December.
            year = Value;
            fromDate = new DateTime(year, 1, 1, 0, 0, 0);
            if (year == DateTime.Now.Year)
            {
                toDate = DateTime.Now;
            }
            else
            {
                toDate = fromDate.AddYears(1).AddSeconds(-1);
            }
        }

        private void InitializeCurrentYear()
        {
            year = DateTime.Now.Year;
            fromDate = new DateTime(year, 1, 1, 0, 0, 0);
            toDate = DateTime.Now;
        }

        private void InitializeLastYear()
        {
            // The whole previous calendar year, from midnight on 1 January to the last second of
            // 31 December.
            year = DateTime.Now.Year - 1;
            fromDate = new DateTime(year, 1, 1, 0, 0, 0);
            toDate = fromDate.AddYears(1).AddSeconds(-1);
        }

        private void InitializeMonth()
        {
            switch ((CommonIntervals)Value)
            {
                case CommonIntervals.Current:
                    InitializeCurrentMonth();
                    break;
                case CommonIntervals.Last:
                    InitializeLastMonth();
                    break;
                default:
                    // Values above 12 are read as yyyymm, so 123404 gives month 4 and year 1234.
                    // Smaller values are a month of the year of the passed fromDate. A decoded
                    // month outside 1 to 12 makes the DateTime constructor throw.
                    if (Value > 12)
                    {
                        month = Value % 100;
                        year = (Value - month) / 100;
                    }
                    else
                    {
                        month = Value;
                        year = fromDate.Year;
                    }

                    InitializeOtherMonth();
                    break;
            }
        }

        private void InitializeOtherMonth()
        {
            fromDate = new DateTime(year, month, 1);
            // The last second of the month, clamped to now while the month is still running.
            toDate = fromDate.AddMonths(1).AddSeconds(-1);
            if (toDate > DateTime.Now)
            {
                toDate = DateTime.Now;
            }
        }

        private void InitializeCurrentMonth()
        {
            isCurrent = true;
            fromDate = DateTime.Now.Date.StartOfMonth();
            toDate = DateTime.Now;
        }

        private void InitializeLastMonth()
        {
            isLast = true;
            // AddMonths clamps the day (31 becomes 30 or the month's last day), and StartOfMonth
            // then moves to the month's first day. The end is one second before the next month
            // begins.
            fromDate = DateTime.Now.Date.AddMonths(-1).StartOfMonth();
            toDate = fromDate.AddMonths(1).AddSeconds(-1);
        }
        #region Weeks
        private void InitializeWeek()
        {
            switch ((CommonIntervals)Value)
            {
                case CommonIntervals.Current:
                    InitializeCurrentWeek();
                    break;
                case CommonIntervals.Last:
                    InitializeLastWeek();
                    break;
                default:
                    // A range that crosses a year boundary gives week 1 to the later year and any
                    // other week to the earlier year; a Value above 53 carries its own year.
                    year = fromDate.Year;
                    week = Value;

                    if (Value > MAX_WEEK_NUMBER)
                    {
                        week = Value % 100;
                        year = (Value - week) / 100;
                    }
                    else if (fromDate.Year != toDate.Year)
                    {
                        year = Value == 1 ? toDate.Year : fromDate.Year;
                    }
                    InitializeOtherWeek();
                    break;
            }
        }

        private void InitializeOtherWeek()
        {
            // The 4th of January lies in week 1 whatever the first weekday is, so it anchors the
            // week count.
            DateTime firstDayOfYear = new DateTime(year, 1, GUARANTEED_FIRST_DAY_OF_YEAR);

            // difference is how many days the anchor lies after the start of its week. With the
            // 4th on a Thursday (4) and a Monday (1) start, the difference is 3, so week 1 starts
            // on 1 January. With the 4th on a Sunday (0), -1 wraps to 6 and week 1 starts on 29
            // December of the previous year.
            int difference = (int)firstDayOfYear.DayOfWeek - (int)FirstDayOfWeek;
            if (difference < 0)
                difference += WEEK_SIZE;

            // Week n starts (n-1) weeks after week 1's start. The time of day comes from
            // StartTimeOfWeek, and the week ends one second before seven days later, clamped to
            // now.
            DateTime firstWeekDay = firstDayOfYear.AddDays((week - 1) * WEEK_SIZE - difference).Date;
            fromDate = new DateTime(firstWeekDay.Year, firstWeekDay.Month, firstWeekDay.Day,
                                    StartTimeOfWeek.Hour, StartTimeOfWeek.Minute, StartTimeOfWeek.Second);
            toDate = fromDate.AddDays(WEEK_SIZE).AddSeconds(-1);

            if (toDate > DateTime.Now)
            {
                toDate = DateTime.Now;
            }
        }

        private void InitializeCurrentWeek()
        {
            DateTime fromDateLocal = DateTime.Now;
            // Days since the configured first weekday. A negative result wraps by 7: with a Monday
            // start on a Sunday, -1 becomes 6.
            int difference = (int)fromDateLocal.DayOfWeek - (int)FirstDayOfWeek;
            // On the first weekday itself, a time not after the week start time still belongs to
            // the previous week, so 7 days are added. At exactly the start time, the previous week
            // is used.
            var isFirstDayOfWeek = difference == 0 && fromDateLocal.TimeOfDay <= new DateTime(fromDateLocal.Year, fromDateLocal.Month, fromDateLocal.Day, StartTimeOfWeek.Hour, StartTimeOfWeek.Minute, StartTimeOfWeek.Second).TimeOfDay;
            if (difference < 0 || isFirstDayOfWeek)
            {
                difference += WEEK_SIZE;
            }

            isCurrent = true;
            toDate = fromDateLocal;
            // Goes back to the week's first day and sets the week start time on it; the range runs
            // up to now.
            var fromDateLocalDateOnly = fromDateLocal.AddDays(-1 * difference).Date;
            fromDate = new DateTime(fromDateLocalDateOnly.Year, fromDateLocalDateOnly.Month, fromDateLocalDateOnly.Day,
                                    StartTimeOfWeek.Hour, StartTimeOfWeek.Minute, StartTimeOfWeek.Second);
        }

        private void InitializeLastWeek()
        {
            isLast = true;
            DateTime fromDateLocal = DateTime.Now;
            int difference = (int)fromDateLocal.DayOfWeek - (int)FirstDayOfWeek;
            var isFirstDayOfWeek = difference == 0 && fromDateLocal.TimeOfDay <= new DateTime(fromDateLocal.Year, fromDateLocal.Month, fromDateLocal.Day, StartTimeOfWeek.Hour, StartTimeOfWeek.Minute, StartTimeOfWeek.Second).TimeOfDay;
            if (difference < 0 || isFirstDayOfWeek)
            {
                difference += WEEK_SIZE;
            }

            // Uses the same week-start calculation as the current week, then goes one more week
            // back, so the range is the full week ending one second before the current week
            // starts.
            var fromDateTemp = fromDateLocal.AddDays(-1 * difference - WEEK_SIZE).Date;
            fromDate = new DateTime(fromDateTemp.Year, fromDateTemp.Month, fromDateTemp.Day,
                                    StartTimeOfWeek.Hour, StartTimeOfWeek.Minute, StartTimeOfWeek.Second);
            toDate = fromDate.AddDays(WEEK_SIZE).AddSeconds(-1);
        }
        #endregion
        #region Days

        private void InitializeDay()
        {
            switch ((CommonIntervals)Value)
            {
                case CommonIntervals.Current:
                    InitializeCurrentDay();
                    break;
                case CommonIntervals.Last:
                    InitializeLastDay();
                    break;
                default:
                    InitializeOtherDay();
                    break;
            }
        }

        private void InitializeOtherDay()
        {
            // Value only picks which passed date is used: fromDate's date when Value equals its
            // day of year, otherwise ToDate's date.
            fromDate = Value == fromDate.DayOfYear ? fromDate.Date : ToDate.Date;
            if (startTime.TotalSeconds != 0)
            {
                //if start time is in the PM(12-24), move one day before
                if (startTime.Hours > 12)
                {
                    // With a start time after 12:59, the day begins the evening before: a 22:00
                    // start for day D runs from D-1 22:00 to D 21:59:59. Because this checks whole
                    // hours, a 12:30 start stays on the same day.
                    fromDate = fromDate.AddDays(-1);
                }

                fromDate = fromDate.Add(startTime);
            }
            toDate = fromDate.AddDays(1).AddSeconds(-1);

            if (toDate > DateTime.Now)
            {
                toDate = DateTime.Now;
            }
        }

        /// <summary>
        /// The current day starts at today's start time. If that moment is still ahead, the running
        /// day began yesterday: with a 06:00 start and 03:00 now, the range is yesterday 06:00 to
        /// now. A zero start time means midnight.
        /// </summary>
        private void InitializeCurrentDay()
        {
            isCurrent = true;
            fromDate = DateTime.Now.Date;
            toDate = DateTime.Now;
            if (startTime.TotalSeconds != 0)
            {
                fromDate = fromDate.Add(startTime);
                if (fromDate >= DateTime.Now)
                {
                    fromDate = fromDate.AddDays(-1);
                }
            }
        }

        private void InitializeLastDay()
        {
            // Finds the start of the running day as InitializeCurrentDay does, then steps back one
            // day. With a 06:00 start and 03:00 now, this gives the day before yesterday 06:00 to
            // yesterday 05:59:59.
            isLast = true;
            fromDate = DateTime.Now.Date;
            if (startTime.TotalSeconds != 0)
            {
                fromDate = fromDate.Add(startTime);
                if (fromDate >= DateTime.Now)
                {
                    fromDate = fromDate.AddDays(-1);
                }
            }
            fromDate = fromDate.AddDays(-1);
            toDate = fromDate.AddDays(1).AddSeconds(-1);

            if (toDate > DateTime.Now)
            {
                fromDate = fromDate.AddDays(-1);
                toDate = fromDate.AddDays(1).AddSeconds(-1);
            }
        }
        #endregion

        private void InitializeAll()
        {
            // Uses the instance's systemStartDate, so any SetSystemStartDate value applies.
            fromDate = systemStartDate;
            toDate = DateTime.Now;
        }

        public bool IsAll()
        {
            // Value -1 and -2 also mean Last and Current for other types, so the raw comparison is
            // only valid for UserSelection; other types throw ArgumentException. The same guard
            // applies to IsEndDate and IsStartDate.
            if (Type != ReportPeriod.TimePeriodType.UserSelection)
            {
                throw new ArgumentException(string.Format("Trying to check interval borders existance for non-user selection ({0})", Type));
            }
            else
            {
                return Value == (int)EnabledUserDates.All;
            }
        }

        public bool IsEndDate()
        {
            if (Type != ReportPeriod.TimePeriodType.UserSelection)
            {
                throw new ArgumentException(string.Format("Trying to check interval end date existance for non-user selection ({0})", Type));
            }
            else
            {
                return Value == (int)EnabledUserDates.EndDate;
            }
        }

        public bool IsStartDate()
        {
            if (Type != ReportPeriod.TimePeriodType.UserSelection)
            {
                throw new ArgumentException(string.Format("Trying to check interval start date existance for non-user selection ({0})", Type));
            }
            else
            {
                return Value == (int)EnabledUserDates.StartDate;
            }
        }

        private void InitializeShift()
        {
            switch (Value)
            {
                // Last sets isLast and Current sets isCurrent, as for the other period types.
                // Dates are left unchanged.
                case (int)CommonIntervals.Last:
                    isLast = true;
                    break;

                case (int)CommonIntervals.Current:
                    isCurrent = true;
                    break;
            }
        }

        /// <summary>
        /// Returns number of days span in the time range 
        /// </summary>
        public int GetNumberOfDaysInTimeRange()
        {
            // Day and Week return fixed counts even when the range was clamped to now.
            if (Type == ReportPeriod.TimePeriodType.Day)
            {
                return 1;
            }
            if (Type == ReportPeriod.TimePeriodType.Week)
            {
                return WEEK_SIZE;
            }

            // A helper Day period whose Value is FromDate's day of year, so InitializeOtherDay
            // picks FromDate's date. The helper gets its own start time of day from the
            // constructor, not this instance's startTime. If its window starts after FromDate, the
            // previous day is used.
            RSDate fromDateRange = new RSDate(ReportPeriod.TimePeriodType.Day, this.FromDate.DayOfYear, this.FromDate, this.FromDate);
            fromDateRange.InitializeTimeRange();
            DateTime timeFrom = fromDateRange.FromDate > this.FromDate ? fromDateRange.FromDate.AddDays(-1) : fromDateRange.FromDate;

            // The same applies to the end. For a 00:00 day start, Monday 00:00 to Wednesday
            // 23:59:59 gives Thursday 00:00 minus Monday 00:00, which is 3 days. Days truncates,
            // so a partial day is dropped.
            RSDate toDateRange = new RSDate(ReportPeriod.TimePeriodType.Day, this.ToDate.DayOfYear, this.ToDate, this.ToDate);
            toDateRange.InitializeTimeRange();
            DateTime timeTo = toDateRange.ToDate < this.ToDate ? toDateRange.ToDate.AddDays(1) : toDateRange.ToDate;

            // The end is the last second of its day, so one second is added to count that day.
            return (timeTo.AddSeconds(1) - timeFrom).Days;
        }

        /// <summary>
        /// Negative so they cannot collide with positive years, months, weeks or days. They share
        /// -1 and -2 with EnabledUserDates, and Type decides which meaning applies.
        /// </summary>
        public enum CommonIntervals
        {
            Last = -1,
            Current = -2
        }
        #endregion
    }
}
