using System;

namespace PDT.BL.Common.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The first day of the date's month at 00:00.
        /// </summary>
        public static DateTime StartOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }
    }
}
