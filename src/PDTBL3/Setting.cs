using System;
using System.Globalization;

namespace PDTBL3
{
    /// <summary>
    /// One system setting's stored text, read as text, time of day or boolean.
    /// </summary>
    public class Setting
    {
        public Setting(string value)
        {
            StringValue = value ?? string.Empty;
        }

        public string StringValue { get; private set; }

        /// <summary>
        /// Today at the stored "HH:mm"; an empty or unreadable value gives midnight.
        /// </summary>
        public DateTime TimeValue
        {
            get
            {
                DateTime time;
                return DateTime.Today.Add(DateTime.TryParseExact(StringValue, new[] { "H:mm", "HH:mm", "H:mm:ss", "HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                    ? time.TimeOfDay : TimeSpan.Zero);
            }
        }

        /// <summary>
        /// "true" (any case) or "1" give true; anything else false.
        /// </summary>
        public bool BooleanValue
        {
            get { return StringValue.Trim() == "1" || string.Equals(StringValue.Trim(), "true", StringComparison.OrdinalIgnoreCase); }
        }
    }
}
