namespace PrintingPreferences.Pages
{
    /// <summary>
    /// Class <c>ConfigurationTestCard</c>.
    /// Default structure of the test card and configuration card 
    /// </summary>
    public struct ConfigurationTestCard
    {
        //Printer information that will be displayed in the configuration card
        public string Model;
        public string SerialNo;
        public string FirmwareVersion;
        public string PHSerialNo;
        public string PHResistance;
        public string NetworkOptions;
        public string IPAddress;
        public string DHCP;
        public string MagEncoder;
        public string SmartCardOptions;
        public string RibbonDetect;
        public string CardCount;
        public string WIPAddress;
        public string WDHCP;
        public string WSSID;
        public string WSecurity;
        public string WChannel;
        /// <summary>
        /// This is passed as the final bool argument of PrintConfigurationCard. The string fields
        /// above map in order to its Model through WChannel parameters.
        /// </summary>
        public bool bWirelessAvailable;
    }//End of the struct ConfigurationTestCard
}//End of the namespace
