/*
 * Holds wireless settings: radio flag, SSID, password, band and channel choices, plus the same IP,
 * DNS, DHCP and SNMP fields the wired settings use.
 */
namespace AdvancedSettings.Pages
{
    /// <summary>
    /// struct to hold wireless settings data
    /// </summary>
    public struct WirelessSettingsControls
    {
        public bool WirelessRadio;
        public string SSID;
        public int WirelessBand;
        public string SSIDPassword;
        public int Channels;
        /// <summary>
        /// The addressing fields below are kept separate from the wired ones, so each interface has
        /// its own values.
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
