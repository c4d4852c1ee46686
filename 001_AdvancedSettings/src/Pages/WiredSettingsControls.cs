namespace AdvancedSettings.Pages
{
    /// <summary>
    /// struct to hold wired settings data
    /// </summary>
    public struct WiredSettingsControls
    {
        /// <summary>
        /// UseDHCP doesn't clear the static address strings; both sets travel together.
        /// </summary>
        public bool UseDHCP;
        public bool UseSNMP;
        public string IPv4Address;
        public string SubnetAddress;
        public string Gateway;
        public string strPrinterDNSName;
        public string strDNSServerIPAddress;
    }
}
