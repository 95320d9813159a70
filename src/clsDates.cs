/*
 * Holds begin and end dates as strings, with flags for each.
 */
using System.Data.SqlClient;

namespace RSBL
{
    public struct clsDates
    {
        public bool hasBeg;
        public bool hasEnd;
        public string begDate;
        public string EndDate;
    }
}
