namespace pdtTek
{
    /// <summary>
    /// The language names are shown in.
    /// </summary>
    public static class TekNames
    {
        public static string Locale { get; set; }
    }
}
