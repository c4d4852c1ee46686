namespace AdvancedSettings.Communication
{
    /// <summary>
    /// BlueTooth structure stores data for the control
    /// </summary>
    public struct StBluetooth
    {
        /// <summary>
        /// Assigning this struct copies every field; unset strings are null, not empty.
        /// </summary>
        public bool bBluetoothRadio;
        public bool bDiscoverable;
        public string strVersion;
        public string strMAC;
        public string strSecurityMode;
        public string strPIN;
    }
}
