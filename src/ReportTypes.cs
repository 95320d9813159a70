using System;
using System.Data.SqlClient;

namespace RSBL
{
    /// <summary>
    /// define destination type for export to printer or e-mail or file.
    /// </summary>
    public enum DestinationType
    {
        /// <summary>
        /// Current export region is exported to email
        /// </summary>
        Email = 1,

        /// <summary>
        /// Current export region is exported to file
        /// </summary>
        File = 2,

        /// <summary>
        /// Current export region is exported to printer
        /// </summary>
        Printer = 3,

        /// <summary>
        /// Current export region is shown in a dialogue
        /// </summary>
        Dialogue = 4
    }

    /// <summary>
    /// Report options for including gains or losses; None means neither is shown.
    /// </summary>
    public enum ReportCustParams
    {
        None = 0,
        ShowGains = 1,
        ShowLosses = 2
    }

    public enum OutputType
    {
        CRV = 0,
        PDF = 1
    }

    public enum ReportProgress
    {
        NotStarted = 0,
        Started = 1,
        Done = 2
    }

    /// <summary>
    /// SystemSetting reads the report settings. Any other value makes RSDate use the current
    /// culture's first day of the week.
    /// </summary>
    public enum StartOfWeekOrDaySourceType
    {
        SystemSetting = 0,
        LoggedInCultureOrAutoruleCulture = 1,
    }

    public enum RepeatInterval
    {
        Weekly = 1,
        Monthly = 2
    } 

    public struct ScrapInfo
    {
        public double Amount;
        public string Type;
        public string CodeERP;
        public bool IsPrimeType;
        public DateTime Time;
        public int SolvilioUniqueId;
        public int PUTimeScrappedId;
    }

    public enum DaySequence
    {
        /// <summary>
        /// The values start at 101 and 102, so they do not overlap day numbers.
        /// </summary>
        Week = 101,
        Month = 102
    }
}
