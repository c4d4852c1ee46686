/*
 * Holds a wireless network's settings as a value type of flags and strings, with no behaviour of
 * its own.
 */
using System;
using System.Collections.Generic;

namespace AdvancedSettings.Communication
{
	public struct StWirelessNetwork
	{
		public bool bWirelessRadio;
		/// <summary>
		/// Copying this struct copies only the list reference, so all copies share one list; it
		/// starts null.
		/// </summary>
		public List<String> ListSSID;
        public string strPassword;
        public string strSSID;
        public string strChannel;
        public string strWirelessBand;
        public bool bSNMP;
        public bool bDHCP;
        public string strIPAddress;
        public string strSubnetMask;
        public string strGateway;
        public string strMACAddress;
	}
}
