namespace AdvancedSettings.Communication
{
    /// <summary>
    /// WirelessSecurity structure stores data for the control
    /// </summary>
    public struct stWirelessSecurity
    {
        /// <summary>
        /// SSID
        /// </summary>
        public string strSSID;

        /// <summary>
        /// WPA/WPA2-PSK
        /// Shared String
        /// Enterprise
        /// </summary>
        public string strSecurity;

        /// <summary>
        /// AES
        /// TKIP
        /// Autoselect
        /// </summary>
        public string strKey;

        /// <summary>
        /// EAP Types
        /// Enterprise only
        /// </summary>
        public string strEAP;

        /// <summary>
        /// Authentication Protocol
        /// Enterprise only
        /// </summary>
        public string strAuth;

        /// <summary>
        /// Username
        /// Enterprise only
        /// </summary>
        public string strUsername;

        /// <summary>
        /// Password
        /// Enterprise only
        /// </summary>
        public string strPassword;

        /// <summary>
        /// Private key Password
        /// Enterprise only
        /// </summary>
        public string strPrivateKeyPassword;

        /// <summary>
        /// Anonymous
        /// Enterprise only
        /// </summary>
        public string strAnonymous;
    }
}
