/*
 * Names a report period's division; None is 0, the default.
 */
namespace PDT.BL.Common.Classes
{
    public enum ReportPeriodDivision
    {
        None = 0,
        Year = 1,
        Month = 2,
        Week = 3,
        Day = 4
    }
}
