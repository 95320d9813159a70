namespace PDT.BL.Common.Classes
{
    /// <summary>
    /// The system settings that the reports read.
    /// </summary>
    public enum SettingSubject
    {
        ReportWeeklyStartTime,
        StartTimeOfDay,
        ReportDayOfWeekStart,
        START_DAY_OF_WEEK,
        EARLIEST_START_TIME_OF_WEEK,
        MPvalueReportChangeOrientation,
        RSCustomerLogoUri
    }
}
