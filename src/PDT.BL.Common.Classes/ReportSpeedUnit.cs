/*
 * Unit for report speeds; Hour is 0, so it is the default.
 */
namespace PDT.BL.Common.Classes
{
    public enum ReportSpeedUnit
    {
        Hour = 0,
        Minute = 1
    }
}
