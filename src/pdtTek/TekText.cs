/*
 * Picks a culture from the language, or the thread's UI culture when the language is null or
 * empty, and looks the key up in one of two resource sets; GetString, GetReportsString and
 * TekReports.GetString all go through Lookup.
 */
using System.Globalization;
using System.Resources;
using System.Threading;

namespace pdtTek
{
    /// <summary>
    /// The library's texts (TekText.resx) and report texts (TekReports.resx) by language; a key
    /// without a text gives "?[[key]]?".
    /// </summary>
    public static class TekText
    {
        private static readonly ResourceManager texts = new ResourceManager("pdtTek.TekText", typeof(TekText).Assembly);
        internal static readonly ResourceManager reports = new ResourceManager("pdtTek.TekReports", typeof(TekText).Assembly);

        public static string GetString(string language, string key)
        {
            return Lookup(texts, language, key);
        }

        public static string GetReportsString(string language, string key)
        {
            return Lookup(reports, language, key);
        }

        internal static string Lookup(ResourceManager resources, string language, string key)
        {
            // An unknown culture name makes GetCultureInfo throw CultureNotFoundException.
            CultureInfo culture = string.IsNullOrEmpty(language) ? Thread.CurrentThread.CurrentUICulture : CultureInfo.GetCultureInfo(language);
            // A null key skips the lookup, and since Format prints null as empty, the result is
            // ?[[]]?.
            return (key == null ? null : resources.GetString(key, culture)) ?? string.Format("?[[{0}]]?", key);
        }
    }
}
