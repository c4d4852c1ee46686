namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Structure to store Mag track information
    /// </summary>
    public struct MagTrackData
    {
        public int Type;
        public int BitDensity;
        /// <summary>
        /// Sentinels and offset are strings; numeric settings are ints with no range check.
        /// </summary>
        public string StartSentinal;
        public int CharSize;
        public string StartSentinalOffset;
        public int LRCParity;
        public string EndSentinal;
    }
}
