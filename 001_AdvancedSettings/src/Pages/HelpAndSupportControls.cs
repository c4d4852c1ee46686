namespace AdvancedSettings.Pages
{
    /// <summary>
    /// struct to hold help and support data
    /// </summary>
    public struct HelpAndSupportControls
    {
        public int CleanPrinterErrMode;
        /// <summary>
        /// Interval and count are strings, so whoever parses them does any numeric validation.
        /// </summary>
        public string CleaningInterval;
        public bool PreCleanWarning;
        public string PreCleanCount;
    }
}
