using System;
using System.Data;

namespace PDT.BL.Common.Extensions
{
    /// <summary>
    /// Typed reads of a DataRow column that fall back to a given value.
    /// </summary>
    public static class DataRowExtensions
    {
        /// <summary>
        /// A missing column or a null value gives the fallback. An enum is made from its number, a
        /// Nullable&lt;T&gt; through its underlying type, anything else through Convert.ChangeType.
        /// </summary>
        public static T CastAs<T>(this DataRow row, string column, T fallback = default(T))
        {
            if (!row.Table.Columns.Contains(column) || row.IsNull(column))
                return fallback;

            object value = row[column];
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
                return (T)Enum.ToObject(type, Convert.ChangeType(value, Enum.GetUnderlyingType(type)));
            return (T)Convert.ChangeType(value, type);
        }
    }
}
