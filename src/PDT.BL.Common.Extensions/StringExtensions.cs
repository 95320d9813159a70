using System;

namespace PDT.BL.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The enum member of that name, else the fallback.
        /// </summary>
        public static T ToEnum<T>(this string value, T fallback) where T : struct
        {
            return value != null && Enum.IsDefined(typeof(T), value) ? (T)Enum.Parse(typeof(T), value) : fallback;
        }
    }
}
