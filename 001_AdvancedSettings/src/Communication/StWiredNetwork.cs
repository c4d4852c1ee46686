/*
 * Holds wired network state as a value-type struct: SNMP, DHCP and web server flags, plus address
 * and DNS fields as strings.
 */
namespace AdvancedSettings.Communication
{
    /// <summary>
    /// WiredNetwork structure stores data for the control
    /// </summary>
    public struct StWiredNetwork
    {
        public bool bSNMP;
        public bool bDHCP;
        public string strIPAddress;
        public string strSubnetMask;
        public string strGateway;
        public string strMACAddress;
        public string strPrinterDNSName;
        public string strDNSServerIPAddress;
        /// <summary>
        /// HTTP and HTTPS have separate flags.
        /// </summary>
        public bool bHttpWebserver;	
        public bool bHttpsWebserver;
    }
}
