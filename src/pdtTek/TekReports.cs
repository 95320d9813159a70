namespace pdtTek
{
    /// <summary>
    /// Report texts, with the language the reports are shown in.
    /// </summary>
    public static class TekReports
    {
        public static string Locale { get; set; }

        public static string GetString(string culture, string key)
        {
            return TekText.Lookup(TekText.reports, culture, key);
        }
    }
}
