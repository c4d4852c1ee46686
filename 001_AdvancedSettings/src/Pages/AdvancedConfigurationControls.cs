namespace AdvancedSettings.Pages
{
    /// <summary>
    /// struct to hold advanced configuration data
    /// </summary>
    public struct AdvancedConfigurationControls
    {
        public int SelectField;
        public string SetNewValue;
        public bool DecrementSync;
        public bool SyncPowerUp;
        /// <summary>
        /// Webserver flags also exist in StWiredNetwork; the two structs are not linked.
        /// </summary>
        public bool HttpWebserver;
        public bool HttpsWebserver;
    }
}
