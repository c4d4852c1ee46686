/********************************************************************************
 *
 * File:        ConfigXMLParser.cs
 * Description: This class maintains the functionality for a configuration XML
 *              parser for the card printer software.
 *              It is primarily responsible for retrieving the printer configuration
 *              from an XML formatted string.
 *
 ********************************************************************************/

using System;

using System.IO;

using System.Xml;

namespace XMLParser
{
    public class ConfigXMLParser
    {
        ///////////////////////////////////////////////////////////////////
        // Local Functions
        ///////////////////////////////////////////////////////////////////
        #region Local_Functions
        static public WirelessSecurityTypeEnum StringToWirelessSecurity(String security)
        {
            // Lower-cases the name and maps it to a security enum. Several spellings of the
            // combined WPA/WPA2 mode all give WPA2. "open" and any unlisted text, including an
            // empty string, end at the shared return below and give Open. Example: "WPA2-PSK"
            // becomes "wpa2-psk" and returns WPA2. "wpa-psk" with a hyphen is not listed here, so
            // it returns Open. Only "wpa psk" with a space gives WPA. A null argument throws at
            // ToLower.
            switch (security.ToLower())
            {
                // "open" breaks out to the return after the switch instead of returning here, so
                // it gives the same Open result as an unknown name.
                case "open":
                    break;
                case "wep40":
                    return WirelessSecurityTypeEnum.WEP40;
                case "wep104":
                    return WirelessSecurityTypeEnum.WEP104;
                case "wpa_wpa2":
                case "wpa-wpa2":
                case "wpa2_wpa":
                case "wpa2-wpa":
                case "wpa2-psk":
                case "wpa2_psk":
                case "wpa2":
                    return WirelessSecurityTypeEnum.WPA2;
                case "wpa":
                case "wpa psk":
                    return WirelessSecurityTypeEnum.WPA;
                case "wpa eap":
                    return WirelessSecurityTypeEnum.EAP;
            } //end switch
            return WirelessSecurityTypeEnum.Open;
        } //end function

        /// <summary>
        /// Does the same matching as StringToWirelessSecurity, but returns a canonical lower-case
        /// string instead of an enum value. ParseWirelessAP uses it to store the access point's
        /// security text. This table accepts a few more spellings: a bare "wep" becomes "wep104",
        /// "wpa-psk" becomes "wpa-psk", and "wpa_eap" becomes "wpa eap". Example: "WPA2_PSK" is
        /// lower-cased to "wpa2_psk" and returns "wpa2-psk". Any unlisted text, and "open" itself,
        /// return "open".
        /// </summary>
        static public String StringToWirelessSecurityString(String security)
        {
            switch (security.ToLower())
            {
                case "open":
                    break;
                case "wep40":
                    return "wep40";
                case "wep104":
                case "wep":
                    return "wep104";
                case "wpa_wpa2":
                case "wpa-wpa2":
                case "wpa2_wpa":
                case "wpa2-wpa":
                case "wpa2-psk":
                case "wpa2_psk":
                case "wpa2":
                    return "wpa2-psk";
                case "wpa":
                case "wpa-psk":
                    return "wpa-psk";
                case "wpa eap":
                case "wpa_eap":
                    return "wpa eap";
            } //end switch
            return "open";
        } //end function

        /// <summary>
        /// Lower-cases the cipher name and maps it to the crypto enum. Only rc4, tkip and ccmp are
        /// recognised. Every other text, including an empty string, gives NoCrypto. Example: "TKIP"
        /// returns TKIP, while "aes" returns NoCrypto.
        /// </summary>
        static public WirelessCryptoTypeEnum StringToWirelessCrypto(String crypto)
        {
            switch (crypto.ToLower())
            {
                case "rc4":
                    return WirelessCryptoTypeEnum.RC4;
                case "tkip":
                    return WirelessCryptoTypeEnum.TKIP;
                case "ccmp":
                    return WirelessCryptoTypeEnum.CCMP;
                default:
                    return WirelessCryptoTypeEnum.NoCrypto;
            } //end switch
        } //end function

        /// <summary>
        /// Returns the lower-case canonical text for the same three ciphers, or "none" for anything
        /// else. Example: "CCMP" returns "ccmp". ParseWirelessAP stores this text as the access
        /// point's encryption, so downstream code only ever sees one of these four strings.
        /// </summary>
        static public String StringToWirelessCryptoString(String crypto)
        {
            switch (crypto.ToLower())
            {
                case "rc4":
                    return "rc4";
                case "tkip":
                    return "tkip";
                case "ccmp":
                    return "ccmp";
                default:
                    return "none";
            } //end switch
        } //end function

        /// <summary>
        /// Only "full", in any case, selects full speed. Every other value gives high speed,
        /// including "high", an empty string and a misspelling.
        /// </summary>
        private USBSpeed StringToUsbSpeed(String speed)
        {
            switch (speed.ToLower())
            {
                case "full":
                    return USBSpeed.USBSpeedFull;
                default:
                    return USBSpeed.USBSpeedHigh;
            } //end switch
        } //end function

        /// <summary>
        /// Writes the result through the ref parameter instead of returning it, and every input
        /// assigns a value. "none" gives None, "high" gives High, and any other text, empty
        /// included, gives Med. A present error_control element with unexpected text therefore
        /// replaces an earlier setting with Med.
        /// </summary>
        private void StringToErrorControl(String errorControlText,
                                          ref ErrorControl errorControlValue)
        {
            switch (errorControlText.ToLower())
            {
                case "none":
                    errorControlValue = ErrorControl.None;
                    break;
                case "high":
                    errorControlValue = ErrorControl.High;
                    break;
                default:
                    errorControlValue = ErrorControl.Med;
                    break;
            } //end switch
        } //end function

        /// <summary>
        /// Unlike StringToErrorControl, this switch has no default branch, so unrecognised text
        /// leaves feederValue exactly as it was. Matching is done on the lower-cased text, so
        /// "Hopper" selects Hopper. Both "alreadyinprinter" and "inprinter" select
        /// alreadyinprinter.
        /// </summary>
        private void StringToFeederMode(String feederMode,
                                          ref eFeedMode feederValue)
        {
            switch (feederMode.ToLower())
            {
                case "hopper":
                    feederValue = eFeedMode.Hopper;
                    break;
                case "manual":
                    feederValue = eFeedMode.manual;
                    break;
                case "auto":
                    feederValue = eFeedMode.auto;
                    break;
                case "alreadyinprinter":
                case "inprinter":
                    feederValue = eFeedMode.alreadyinprinter;
                    break;
            }
        } //end function

        /// <summary>
        /// Returns a plain integer code instead of an enum. "usb" and "usb_2_0" give 2,
        /// "ethernet_10_100_1g" gives 1, and every other text gives 0. Matching is on the
        /// lower-cased text, so "USB" also gives 2.
        /// </summary>
        private int StringToCommChannel(String strComm)
        {
            switch (strComm.ToLower())
            {
                case "usb":
                case "usb_2_0":
                    return (2);
                case "ethernet_10_100_1g":
                    return (1);
                default:
                    return (0);
            } //end switch
        } //end function
        /// <summary>
        /// Unlike the other converters, this one compares the text exactly as given, without
        /// lower-casing. "mifare" returns 1 but "Mifare" returns 0. The six listed names give codes
        /// 1 to 6 in the order shown, and anything else gives 0. GetInternalEncoderInfo treats 0 as
        /// an empty slot, so an unknown name never fills a slot.
        /// </summary>
        public static int StringToContactless(String strContactless)
        {
            switch (strContactless)
            {
                case "mifare":
                    return (1);
                case "felica":
                    return (2);
                case "uhf":
                    return (3);
                case "hf":
                    return (4);
                case "lf":
                    return (5);
                case "other":
                    return (6);
                default:
                    return 0;
            } //end switch
        } //end function

        /// <summary>
        /// Lower-cases the ribbon description and looks it up in this fixed table. Names with
        /// spaces or a slash must match exactly after lower-casing. For example "1/4 YMCKO" gives
        /// RIBBON_NAME_YMCKO14, but "1/4ymcko" without the space gives RIBBON_NAME_UNKNOWN. "black"
        /// and "black mono" both give the black ribbon. Any text not in the table returns
        /// RIBBON_NAME_UNKNOWN instead of throwing.
        /// </summary>
        private RibbonName StringToRibbonName(String ribbon)
        {
            switch (ribbon.ToLower())
            {
                case "ymck":
                    return RibbonName.RIBBON_NAME_YMCK;
                case "ymckk":
                    return RibbonName.RIBBON_NAME_YMCKK;
                case "ymcuvk":
                    return RibbonName.RIBBON_NAME_YMCUVK;
                case "black mono":
                case "black":
                    return RibbonName.RIBBON_NAME_BLACK;
                case "white":
                    return RibbonName.RIBBON_NAME_WHITE;
                case "red":
                    return RibbonName.RIBBON_NAME_RED;
                case "blue":
                    return RibbonName.RIBBON_NAME_BLUE;
                case "gold":
                    return RibbonName.RIBBON_NAME_GOLD;
                case "silver":
                    return RibbonName.RIBBON_NAME_SILVER;
                case "ymcki":
                    return RibbonName.RIBBON_NAME_YMCKI;
                case "ymckh":
                    return RibbonName.RIBBON_NAME_YMCKH;
                case "ymc":
                    return RibbonName.RIBBON_NAME_YMC;
                case "ymckki":
                    return RibbonName.RIBBON_NAME_YMCKKI;
                case "ymcuvkh":
                    return RibbonName.RIBBON_NAME_YMCUVKH;
                case "ymcko":
                    return RibbonName.RIBBON_NAME_YMCKO;
                case "ymckok":
                    return RibbonName.RIBBON_NAME_YMCKOK;
                case "1/2 ymcko":
                    return RibbonName.RIBBON_NAME_YMCKO12;
                case "1/3 ymcko":
                    return RibbonName.RIBBON_NAME_YMCKO13;
                case "1/4 ymcko":
                    return RibbonName.RIBBON_NAME_YMCKO14;
                case "1/8 ymcko":
                    return RibbonName.RIBBON_NAME_YMCKO18;
                case "kdo":
                    return RibbonName.RIBBON_NAME_KDO;
                case "kro":
                    return RibbonName.RIBBON_NAME_KRO;
                case "scratch-off":
                    return RibbonName.RIBBON_NAME_SCRATCH_OFF;


                case "ucymck":
                    return RibbonName.RIBBON_NAME_UCYMCK;
                case "black wax":
                    return RibbonName.RIBBON_NAME_BLACK_WAX;
                case "overlay":
                    return RibbonName.RIBBON_NAME_OVERLAY;
                case "hologram":
                    return RibbonName.RIBBON_NAME_HOLOGRAM;
                case "wrkr":
                    return RibbonName.RIBBON_NAME_WRKR;

                default:
                    return RibbonName.RIBBON_NAME_UNKNOWN;
            } //end switch
        } //end function


        /// <summary>
        /// Maps the lower-cased coercivity text to a byte: "low" gives 1, "high" gives 2, and
        /// anything else, empty included, gives 0. ReadCardInfo stores the result on the custom
        /// card.
        /// </summary>
        private byte StringToCoercivity(String strCoercivity)
        {
            switch (strCoercivity.ToLower())
            {
                case "low":
                    return 1;
                case "high":
                    return 2;
                default:
                    return 0;
            } //end switch
        } //end function

        /// <summary>
        /// Fills a MinMaxVal from one element: its text is the current value, and its "min" and
        /// "max" attributes hold the bounds. If the slot is null it is created first, so callers
        /// may pass an unset field. Example: &lt;yellow min="-10" max="10"&gt;3&lt;/yellow&gt;
        /// gives val 3, min -10 and max 10. Int32.Parse uses the current culture and throws on
        /// empty or non-integer text. This method catches nothing, so any exception reaches the
        /// calling reader's catch.
        /// </summary>
        private void GetMinMaxValue(XmlNode xmlNode, ref MinMaxVal minMaxVal)
        {
            if (minMaxVal == null)
                minMaxVal = new MinMaxVal();

            // The value is parsed before the bounds. If an attribute then fails, the object keeps
            // the new val together with its old min and max.
            minMaxVal.val = Int32.Parse(xmlNode.InnerText);

            // A missing "min" attribute makes the indexer return null, and the .Value access then
            // throws. The same holds for "max" below. Both attributes are therefore required on
            // every element read this way.
            String strHolder = xmlNode.Attributes["min"].Value;
            minMaxVal.min = Int32.Parse(strHolder);

            strHolder = xmlNode.Attributes["max"].Value;
            minMaxVal.max = Int32.Parse(strHolder);
        }

        /// <summary>
        /// The float counterpart of GetMinMaxValue. It reads the same layout of text plus min and
        /// max attributes, but it does not create the slot when it is unset. Example: &lt;y
        /// min="-0.5" max="0.5"&gt;0.25&lt;/y&gt; gives val 0.25 and bounds -0.5 and 0.5. As in the
        /// integer version, val is written before the attributes are read, and a missing attribute
        /// throws to the caller.
        /// </summary>
        private void GetMinMaxValueFloat(XmlNode xmlNode, ref MinMaxValFloat minMaxVal)
        {
            // The printer writes a dot before the decimals whatever the machine's culture.
            minMaxVal.val = float.Parse(xmlNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);

            String strHolder = xmlNode.Attributes["min"].Value;
            minMaxVal.min = float.Parse(strHolder, System.Globalization.CultureInfo.InvariantCulture);

            strHolder = xmlNode.Attributes["max"].Value;
            minMaxVal.max = float.Parse(strHolder, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Copies the optional children of the ethernet element into the wired settings. Each flag
        /// is true only when its text is exactly "enabled": the comparison is case-sensitive, so
        /// "Enabled" or "yes" gives false. Address, mask, gateway and DNS texts are copied verbatim
        /// without any format check. An exception's text replaces errorText, and the children after
        /// the failing one are not read.
        /// </summary>
        private void GetWiredParams(XmlNode wiredNode,
                                    ref WiredParams wiredParams,
                                    ref String errorText)
        {
            try
            {
                XmlNode pNode = null;

                // snmp, dhcp, ipv4_address, netmask, gateway

                // SNMP
                pNode = wiredNode.SelectSingleNode("snmp");
                // An absent child leaves the existing field untouched. Every reader below follows
                // this pattern, so a document with only some elements updates only those fields.
                if (pNode != null)
                {
                    wiredParams.snmpEnabled = (pNode.InnerText.Equals("enabled") ? true : false);
                    pNode = null;
                }

                // DHCP
                pNode = wiredNode.SelectSingleNode("dhcp");
                if (pNode != null)
                {
                    wiredParams.dhcpEnabled = (pNode.InnerText.Equals("enabled") ? true : false);
                    pNode = null;
                }

                // Ipv4 Address
                pNode = wiredNode.SelectSingleNode("ip_address");
                if (pNode != null)
                {
                    wiredParams.ipv4Address = pNode.InnerText;
                    pNode = null;
                }

                // Net Mask
                pNode = wiredNode.SelectSingleNode("subnet_mask");
                if (pNode != null)
                {
                    wiredParams.netMask = pNode.InnerText;
                    pNode = null;
                }

                // Default Gateway
                pNode = wiredNode.SelectSingleNode("gateway");
                if (pNode != null)
                {
                    wiredParams.gateway = pNode.InnerText;
                    pNode = null;
                }
                /* Also dnsServer */
                // Default DNS Name
                pNode = wiredNode.SelectSingleNode("dns_name");
                if (pNode != null)
                {
                    wiredParams.PrinterDNSName = pNode.InnerText;
                    pNode = null;
                }

                // Default DNS Server
                pNode = wiredNode.SelectSingleNode("dns_server");
                if (pNode != null)
                {
                    wiredParams.DNSServerName = pNode.InnerText;
                    pNode = null;
                }

                // HTTP Enabled
                pNode = wiredNode.SelectSingleNode("http_enable");
                if (pNode != null)
                {
                    wiredParams.httpEnabled = (pNode.InnerText.Equals("enabled") ? true : false);
                    pNode = null;
                }

                // HTTPS Enabled
                pNode = wiredNode.SelectSingleNode("https_enable");
                if (pNode != null)
                {
                    wiredParams.httpsEnabled = (pNode.InnerText.Equals("enabled") ? true : false);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Reads the children of the wireless element, using the same absent-means-unchanged
        /// pattern as GetWiredParams. The security and crypto texts go through
        /// StringToWirelessSecurity and StringToWirelessCrypto, so unknown names become Open and
        /// NoCrypto. The channel is the only value parsed as a number here. A non-integer channel
        /// throws, and the catch then records the error. In that case key, band preference, the EAP
        /// fields and the country code are not read in this call.
        /// </summary>
        private void GetWirelessParams(XmlNode wirelessNode,
                                      ref WirelessParams wirelessParams,
                                      ref String errorText)
        {
            try
            {
                XmlNode pNode = null;

                // snmp, dhcp, ipv4_address, netmask, gateway

                // SNMP
                pNode = wirelessNode.SelectSingleNode("snmp");
                if (pNode != null)
                {
                    wirelessParams.snmpEnabled = (pNode.InnerText.Equals("enabled") ? true : false);
                    pNode = null;
                }

                // DHCP
                pNode = wirelessNode.SelectSingleNode("dhcp");
                if (pNode != null)
                {
                    wirelessParams.dhcpEnabled = (pNode.InnerText.Equals("enabled") ? true : false);
                    pNode = null;
                }

                // Ipv4 Address
                pNode = wirelessNode.SelectSingleNode("ip_address");
                if (pNode != null)
                {
                    wirelessParams.ipAddress = pNode.InnerText;
                    pNode = null;
                }

                // Net Mask
                pNode = wirelessNode.SelectSingleNode("subnet_mask");
                if (pNode != null)
                {
                    wirelessParams.netMask = pNode.InnerText;
                    pNode = null;
                }

                // Default Gateway
                pNode = wirelessNode.SelectSingleNode("gateway");
                if (pNode != null)
                {
                    wirelessParams.gateway = pNode.InnerText;
                    pNode = null;
                }

                // Radio
                pNode = wirelessNode.SelectSingleNode("radio");
                if (pNode != null)
                {
                    wirelessParams.radioEnabled = (pNode.InnerText.Equals("enabled") ? true : false);
                    pNode = null;
                }

                // Security
                pNode = wirelessNode.SelectSingleNode("security");
                if (pNode != null)
                {
                    // The element text is converted to an enum here. ParseWirelessAP instead keeps
                    // the normalised string for the same kind of value.
                    wirelessParams.wirelessSecurity = StringToWirelessSecurity(pNode.InnerText);
                    pNode = null;
                }

                // Encryption
                pNode = wirelessNode.SelectSingleNode("crypto");
                if (pNode != null)
                {
                    wirelessParams.wirelessCrypto = StringToWirelessCrypto(pNode.InnerText);
                    pNode = null;
                }

                // SSID
                pNode = wirelessNode.SelectSingleNode("ssid");
                if (pNode != null)
                {
                    wirelessParams.ssid = pNode.InnerText;
                    pNode = null;
                }

                // BSSID
                pNode = wirelessNode.SelectSingleNode("bssid");
                if (pNode != null)
                {
                    wirelessParams.bssid = pNode.InnerText;
                    pNode = null;
                }

                // mac_address
                pNode = wirelessNode.SelectSingleNode("mac_address");
                if (pNode != null)
                {
                    wirelessParams.bssid = pNode.InnerText;
                    pNode = null;
                }

                // Channel
                pNode = wirelessNode.SelectSingleNode("channel");
                if (pNode != null)
                {
                    // Int32.Parse in the current culture: "11" gives 11, while an empty element
                    // throws and ends this reader early.
                    wirelessParams.channel = int.Parse(pNode.InnerText);
                    pNode = null;
                }

                // Wireless Security Key
                pNode = wirelessNode.SelectSingleNode("key");
                if (pNode != null)
                {
                    wirelessParams.wirelessKey = pNode.InnerText;
                    pNode = null;
                }

                // Wireless Field "Band preference"
                pNode = wirelessNode.SelectSingleNode("band_preference");
                if (pNode != null)
                {
                    wirelessParams.wirelessBandPreference = pNode.InnerText;
                    pNode = null;
                }

                // Wireless Field "EAP type"
                pNode = wirelessNode.SelectSingleNode("eap/method");
                if (pNode != null)
                {
                    wirelessParams.strEAP = pNode.InnerText;
                    pNode = null;
                }

                // Wireless Field "Authentication"
                pNode = wirelessNode.SelectSingleNode("eap/ttls_tunnel");
                if (pNode != null)
                {
                    wirelessParams.strAut = pNode.InnerText;
                    pNode = null;
                }

                // Wireless Field "Anonymous Identity"
                pNode = wirelessNode.SelectSingleNode("eap/anonymous_identity");
                if (pNode != null)
                {
                    wirelessParams.strAnonymous = pNode.InnerText;
                    pNode = null;
                }

                // Wireless Field "Private Key Password"
                pNode = wirelessNode.SelectSingleNode("eap/private_key_password");
                if (pNode != null)
                {
                    wirelessParams.strPrivateKeyPassword = pNode.InnerText;
                    pNode = null;
                }

                // Wireless Field "User Name"
                pNode = wirelessNode.SelectSingleNode("eap/username");
                if (pNode != null)
                {
                    wirelessParams.strUsername = pNode.InnerText;
                    pNode = null;
                }

                // Wireless Field "Password"
                pNode = wirelessNode.SelectSingleNode("eap/password");
                if (pNode != null)
                {
                    wirelessParams.strPassword = pNode.InnerText;
                    pNode = null;
                }

                // Wireless Field "Country Code"
                pNode = wirelessNode.SelectSingleNode("country_code");
                if (pNode != null)
                {
                    wirelessParams.countryCode = pNode.InnerText;
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Reads the read and write timeouts in that order. A fresh MinMaxVal replaces any existing
        /// object before it is filled, so after a successful parse the fields never share objects
        /// from an earlier call. If the read element throws, for example because an attribute is
        /// missing, the write element is skipped and errorText holds the exception.
        /// </summary>
        private void GetUSBTimeouts(XmlNode usbTimeoutNode,
                                    ref USBTimeout usbTimeouts,
                                    ref String errorText)
        {
            try
            {
                XmlNode pNode = null;

                // Read
                pNode = usbTimeoutNode.SelectSingleNode("read");
                if (pNode != null)
                {
                    // Replacing the object here means a failure inside GetMinMaxValue leaves a
                    // partly filled new object, not the old values.
                    usbTimeouts.read = new MinMaxVal();
                    GetMinMaxValue(pNode, ref usbTimeouts.read);
                    pNode = null;
                }

                // Write
                pNode = usbTimeoutNode.SelectSingleNode("write");
                if (pNode != null)
                {
                    usbTimeouts.write = new MinMaxVal();
                    GetMinMaxValue(pNode, ref usbTimeouts.write);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Public, and takes any node with type and name children. The type must be an integer,
        /// because Int32.Parse throws on other text. A failure there skips reading the name, and
        /// the exception text goes to errorText.
        /// </summary>
        public void ReadLangaugeSettings(XmlNode xmlNode,
                                         ref OCPLanguage language,
                                         ref String errorText)
        {
            try
            {
                XmlNode pNode = null;

                // Language Type
                pNode = xmlNode.SelectSingleNode("type");
                if (pNode != null)
                {
                    language.type = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }

                // Language Name
                pNode = xmlNode.SelectSingleNode("name");
                if (pNode != null)
                {
                    language.name = pNode.InnerText;
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Writes the two usage counters directly onto the top-level configuration. The line count
        /// is only read after the card count has parsed, because a bad card count throws into the
        /// catch first.
        /// </summary>
        private void ReadCardCounts(XmlNode xmlNode,
                                    ref ZMConfiguration printerConfig,
                                    ref String errorText)
        {
            try
            {
                XmlNode pNode = null;

                // Cards Printed
                pNode = xmlNode.SelectSingleNode("num_cards_printed");
                if (pNode != null)
                {
                    printerConfig.numCardsPrinted = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }

                // Lines Printed
                pNode = xmlNode.SelectSingleNode("num_lines_printed");
                if (pNode != null)
                {
                    printerConfig.numLinesPrinted = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Reads twelve colour or panel channels, each as an integer value with min and max bounds,
        /// into the given power-adjustment object. Order matters: the first element that fails
        /// stops all later ones, including the whiteMonoResin link at the end.
        /// ReadImagingParameters calls this once for the manufacturer block and once for the user
        /// block.
        /// </summary>
        private void GetPowerAdjustments(XmlNode xmlNode,
                                         ref PowerAdjustments powerAdjustments,
                                         ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // Yellow
                pNode = xmlNode.SelectSingleNode("yellow");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref powerAdjustments.yellow);
                    pNode = null;
                }

                // Magenta
                pNode = xmlNode.SelectSingleNode("magenta");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref powerAdjustments.magenta);
                    pNode = null;
                }

                // Cyan
                pNode = xmlNode.SelectSingleNode("cyan");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref powerAdjustments.cyan);
                    pNode = null;
                }

                // K-Resin Front
                pNode = xmlNode.SelectSingleNode("k-resin_front");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref powerAdjustments.kResinFront);
                    pNode = null;
                }

                // X Resin
                pNode = xmlNode.SelectSingleNode("x-resin");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref powerAdjustments.xresin);
                    pNode = null;
                }

                // K-Resin Back
                pNode = xmlNode.SelectSingleNode("k-resin_back");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref powerAdjustments.kResinBack);
                    pNode = null;
                }

                // K-Dye
                pNode = xmlNode.SelectSingleNode("k-dye");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref powerAdjustments.kDye);
                    pNode = null;
                }

                // Overlay
                pNode = xmlNode.SelectSingleNode("overlay");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref powerAdjustments.overlay);
                    pNode = null;
                }

                // UV Front
                pNode = xmlNode.SelectSingleNode("uv_front");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref powerAdjustments.uvFront);
                    pNode = null;
                }

                // UV Back
                pNode = xmlNode.SelectSingleNode("uv_back");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref powerAdjustments.uvBack);
                    pNode = null;
                }
                // Helper
                pNode = xmlNode.SelectSingleNode("helper");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref powerAdjustments.helper);
                    pNode = null;
                }

                // Inhibit
                pNode = xmlNode.SelectSingleNode("inhibit");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref powerAdjustments.inhibit);
                    pNode = null;
                }

                // White Mono Resin is the x-resin setting: both names share the one object, so
                // an edit through either is written back as x-resin.
                pNode = xmlNode.SelectSingleNode("x-resin");
                // The link is made only after x-resin has been read. When xresin started null,
                // GetMinMaxValue has by now created it through the ref, so whiteMonoResin receives
                // that object and not null.
                if (pNode != null)
                {
                    powerAdjustments.whiteMonoResin = powerAdjustments.xresin;
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Reads the printhead resistance, then the manufacturer and user power adjustments. Both
        /// power blocks go through GetPowerAdjustments into separate objects. That method catches
        /// its own exceptions, so a bad manufacturer block does not stop the user block from being
        /// read. If both fail, the user block's error text is the one left in errorText.
        /// </summary>
        private void ReadImagingParameters(XmlNode xmlNode,
                                           ref ImagingParams ImagingParam,
                                           ref String errorText)
        {
            try
            {
                XmlNode pNode = null;

                // Printhead Resistance
                pNode = xmlNode.SelectSingleNode("printhead_resistance");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref ImagingParam.printHeadResistance);
                    pNode = null;
                }

                // MFG Power Adjustments
                pNode = xmlNode.SelectSingleNode("mfg_power_adjustments");
                if (pNode != null)
                {
                    GetPowerAdjustments(pNode,
                                        ref ImagingParam.mfgPowerAdjustments,
                                        ref errorText);
                    pNode = null;
                }

                // User Power Adjustments
                pNode = xmlNode.SelectSingleNode("user_power_adjustments");
                if (pNode != null)
                {
                    GetPowerAdjustments(pNode,
                                        ref ImagingParam.userPowerAdjustments,
                                        ref errorText);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Each colour component must be a whole number. Text such as "12.5" makes Int32.Parse
        /// throw, and the components after it keep their old values.
        /// </summary>
        private void ReadTriColorSettings(XmlNode xmlNode,
                                          ref RGBINT triColor,
                                          ref String errorText)
        {
            try
            {
                XmlNode pNode = null;

                // Red
                pNode = xmlNode.SelectSingleNode("red");
                if (pNode != null)
                {
                    triColor.rgbRed = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }

                // Green
                pNode = xmlNode.SelectSingleNode("green");
                if (pNode != null)
                {
                    triColor.rgbGreen = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }

                // Blue
                pNode = xmlNode.SelectSingleNode("blue");
                if (pNode != null)
                {
                    triColor.rgbBlue = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Looks only inside a takeup_motor child. If that child is absent, nothing is read and no
        /// error is recorded. The seven coefficients S0 through Ma are float values with min and
        /// max bounds, parsed with the invariant culture. VtoI is read differently, as a bare
        /// value.
        /// </summary>
        private void ReadRibbonMotorParams(XmlNode xmlNode,
                                           ref RibbonMotorParams motorParams,
                                           ref String errorText)
        {
            try
            {
                XmlNode pNode = null;
                XmlNode aNode = xmlNode.SelectSingleNode("takeup_motor");
                if (aNode != null)
                {
                    // S0
                    pNode = aNode.SelectSingleNode("S0");
                    if (pNode != null)
                    {
                        GetMinMaxValueFloat(pNode, ref motorParams.s0);
                        pNode = null;
                    }

                    // K0
                    pNode = aNode.SelectSingleNode("K0");
                    if (pNode != null)
                    {
                        GetMinMaxValueFloat(pNode, ref motorParams.k0);
                        pNode = null;
                    }
                    // Kb
                    pNode = aNode.SelectSingleNode("Kb");
                    if (pNode != null)
                    {
                        GetMinMaxValueFloat(pNode, ref motorParams.kb);
                        pNode = null;
                    }
                    // Ka
                    pNode = aNode.SelectSingleNode("Ka");
                    if (pNode != null)
                    {
                        GetMinMaxValueFloat(pNode, ref motorParams.ka);
                        pNode = null;
                    }
                    // M0
                    pNode = aNode.SelectSingleNode("M0");
                    if (pNode != null)
                    {
                        GetMinMaxValueFloat(pNode, ref motorParams.m0);
                        pNode = null;
                    }
                    // Mb
                    pNode = aNode.SelectSingleNode("Mb");
                    if (pNode != null)
                    {
                        GetMinMaxValueFloat(pNode, ref motorParams.mb);
                        pNode = null;
                    }
                    // Ma
                    pNode = aNode.SelectSingleNode("Ma");
                    if (pNode != null)
                    {
                        GetMinMaxValueFloat(pNode, ref motorParams.ma);
                        pNode = null;
                    }
                    // VtoI
                    pNode = aNode.SelectSingleNode("VtoI");
                    if (pNode != null)
                    {
                        // Only the element text is parsed here. Any min or max attributes on VtoI
                        // are not read, so vtoI's bounds keep whatever they held before. Example:
                        // "0.75" gives 0.75 whatever the machine's culture.
                        motorParams.vtoI.val = float.Parse(pNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        pNode = null;
                    }
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Reads eight float entries (y, m, c, k_color, k_mono, o, uv, monox) with their bounds.
        /// ReadMechAdjustments uses it for both the colour-specific speed block and the
        /// colour-specific x-offset block, because the two blocks share these child names. Errors
        /// are caught here, so a failure in one block does not stop the caller.
        /// </summary>
        private void GetColorSpecificSpeedAdjust(XmlNode xmlNode,
                                                 ref ColorSpecificSpeedAdjust speedAdjust,
                                                 ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // Yellow
                pNode = xmlNode.SelectSingleNode("y");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref speedAdjust.y);
                    pNode = null;
                }

                // Magenta
                pNode = xmlNode.SelectSingleNode("m");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref speedAdjust.m);
                    pNode = null;
                }

                // Cyan
                pNode = xmlNode.SelectSingleNode("c");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref speedAdjust.c);
                    pNode = null;
                }

                // K Color
                pNode = xmlNode.SelectSingleNode("k_color");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref speedAdjust.kColor);
                    pNode = null;
                }

                // K Mono
                pNode = xmlNode.SelectSingleNode("k_mono");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref speedAdjust.kMono);
                    pNode = null;
                }

                // Overlay
                pNode = xmlNode.SelectSingleNode("o");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref speedAdjust.o);
                    pNode = null;
                }

                // UV
                pNode = xmlNode.SelectSingleNode("uv");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref speedAdjust.uv);
                    pNode = null;
                }

                // MonoX
                pNode = xmlNode.SelectSingleNode("monox");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref speedAdjust.monox);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Reads the mechanical adjustments: offsets as integer min/max values and speed
        /// adjustments as floats. The nested colour-specific blocks are handed to
        /// GetColorSpecificSpeedAdjust, which catches its own errors. A failure on any element read
        /// directly here skips every later element, including the contactless offsets at the end.
        /// </summary>
        private void ReadMechAdjustments(XmlNode xmlNode,
                                         ref MechanicalAdjustments mechAdjustments,
                                         ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // Card Path ( X Direction ) X Offset
                pNode = xmlNode.SelectSingleNode("film_print_x_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.filmPrintXOffset);
                    pNode = null;
                }

                // Card Path ( Y Direction ) Y Offset
                pNode = xmlNode.SelectSingleNode("film_print_y_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.filmPrintYOffset);
                    pNode = null;
                }

                // Transfer Rollers ( Y Direction ) Y Offset
                pNode = xmlNode.SelectSingleNode("film_transfer_start_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.filmTransferStartOffset);
                    pNode = null;
                }

                // Film_End_roll_Transfer_offset
                pNode = xmlNode.SelectSingleNode("film_end_roll_transfer_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.filmEndRollTransferOffset);
                    pNode = null;
                }
                // An integer value with bounds, like the neighbouring film offsets. It is read
                // only after the end-roll offset has parsed.
                pNode = xmlNode.SelectSingleNode("film_extra_transfer_takeup_move");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.filmExtraTransferTakeupMove);
                    pNode = null;
                }

                // Card Center X Offset
                pNode = xmlNode.SelectSingleNode("card_center_x_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.cardCenterXOffset);
                    pNode = null;
                }

                // Card Magnetic X Offset
                pNode = xmlNode.SelectSingleNode("card_mag_x_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.cardMagXOffset);
                    pNode = null;
                }

                // SmartCard X Offset
                pNode = xmlNode.SelectSingleNode("card_smart_card_x_offset");
                if (pNode != null)
                {
                    // The same card_smart_card_x_offset element is read again further down into
                    // contact_x_offset, so both fields receive the same numbers.
                    GetMinMaxValue(pNode, ref mechAdjustments.smartCardXOffset);
                    pNode = null;
                }

                // Card Center Y Offset
                pNode = xmlNode.SelectSingleNode("card_center_y_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.cardCenterYOffset);
                    pNode = null;
                }

                // Transfer start Y Offset
                pNode = xmlNode.SelectSingleNode("card_transfer_start_y_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.transferStartYOffset);
                    pNode = null;
                }

                // Transfer end Y Offset
                pNode = xmlNode.SelectSingleNode("card_transfer_end_y_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.transferEndYOffset);
                    pNode = null;
                }

                // Transfer roll Y Offset
                pNode = xmlNode.SelectSingleNode("card_transfer_roll_y_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.transferRollYOffset);
                    pNode = null;
                }

                // Flipper Sensor Offset
                pNode = xmlNode.SelectSingleNode("flipper_sensor_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.flipperSensorOffset);
                    pNode = null;
                }

                // Print Speed Adjust
                pNode = xmlNode.SelectSingleNode("print_speed_adjust");
                if (pNode != null)
                {
                    // Speed adjustments are floats, unlike the offsets above, and are parsed with
                    // the invariant culture through GetMinMaxValueFloat.
                    GetMinMaxValueFloat(pNode, ref mechAdjustments.printSpeedAdjust);
                    pNode = null;
                }

                // Print Speed Half Panel Adjust
                pNode = xmlNode.SelectSingleNode("print_speed_adjust_user");
                // The element named print_speed_adjust_user fills the half-panel speed field.
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref mechAdjustments.printSpeedAdjustHalfPanel);
                    pNode = null;
                }

                // Magnetic Encode Speed Adjust
                pNode = xmlNode.SelectSingleNode("mag_encode_speed_adjust");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref mechAdjustments.magEncodeSpeedAdjust);
                    pNode = null;
                }

                // Color Specific Speed Adjust
                pNode = xmlNode.SelectSingleNode("color_specific_speed_adjust");
                if (pNode != null)
                {
                    GetColorSpecificSpeedAdjust(pNode,
                                                ref mechAdjustments.colorSpecSpeedAdj,
                                                ref errorText);
                    pNode = null;
                }

                // Color Specific X Offset Adjust
                pNode = xmlNode.SelectSingleNode("color_specific_x_offset");
                if (pNode != null)
                {
                    // These values go through the speed-adjust reader, so the colour-specific x
                    // offsets are parsed as floats, while the other offsets in this method are
                    // integers.
                    GetColorSpecificSpeedAdjust(pNode,
                                                ref mechAdjustments.colorSpecXOffsetAdj,
                                                ref errorText);
                    pNode = null;
                }

                // contact x offset
                pNode = xmlNode.SelectSingleNode("card_smart_card_x_offset");
                if (pNode != null)
                {
                    // This is the same element already read into smartCardXOffset above. The
                    // second read gives contact_x_offset an identical value and bounds.
                    GetMinMaxValue(pNode, ref mechAdjustments.contact_x_offset);
                    pNode = null;
                }

                // contactless lf x offset
                pNode = xmlNode.SelectSingleNode("card_smart_card_lf_x_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.lf_x_offset);
                    pNode = null;
                }

                // contactless uhf x offset
                pNode = xmlNode.SelectSingleNode("card_smart_card_uhf_x_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.uhf_x_offset);
                    pNode = null;
                }

                // contactless hf x offset
                pNode = xmlNode.SelectSingleNode("card_smart_card_hf_x_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref mechAdjustments.hf_x_offset);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Shared by the ribbon and film sections, which use the same child layout. The type,
        /// initial size and remaining panel count must be integers. The description goes through
        /// StringToRibbonName, so an unlisted name becomes RIBBON_NAME_UNKNOWN instead of failing.
        /// The country text is copied verbatim.
        /// </summary>
        private void GetRibbonInfo(XmlNode xmlNode,
                                   ref RibbonInfo ribbonInfo,
                                   ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // Type
                pNode = xmlNode.SelectSingleNode("type");
                if (pNode != null)
                {
                    ribbonInfo.ribbonType = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }

                // Description
                pNode = xmlNode.SelectSingleNode("description");
                if (pNode != null)
                {
                    ribbonInfo.ribbonName = StringToRibbonName(pNode.InnerText);
                    pNode = null;
                }

                // OEM Country
                pNode = xmlNode.SelectSingleNode("oem_country");
                if (pNode != null)
                {
                    ribbonInfo.oemCountry = pNode.InnerText;
                    pNode = null;
                }

                // Initial Size
                pNode = xmlNode.SelectSingleNode("initial_size");
                if (pNode != null)
                {
                    ribbonInfo.initialSize = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }

                // Panels remaining
                pNode = xmlNode.SelectSingleNode("panels_remaining");
                if (pNode != null)
                {
                    ribbonInfo.panelsRemaining = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Reads the ribbon and film sections into their own fields, using the single GetRibbonInfo
        /// reader. Each call catches its own errors, so a bad ribbon section still lets the film
        /// section be read.
        /// </summary>
        private void ReadMediaInfo(XmlNode xmlNode,
                                   ref ZMConfiguration printerConfig,
                                   ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // Ribbon Parameter Settings
                pNode = xmlNode.SelectSingleNode("ribbon");
                if (pNode != null)
                {
                    GetRibbonInfo(pNode, ref printerConfig.ribbon, ref errorText);
                    pNode = null;
                }

                // Film Parameter Settings
                pNode = xmlNode.SelectSingleNode("film");
                if (pNode != null)
                {
                    GetRibbonInfo(pNode, ref printerConfig.film, ref errorText);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Builds a new CustomCardInfo from the card's information child and then stores it by its
        /// type. The flags are true only for the exact text "yes". Coercivity goes through
        /// StringToCoercivity, and thickness is parsed as a float. Because a fresh object replaces
        /// the slot, fields absent from the XML take a new CustomCardInfo's defaults, not the
        /// values held before.
        /// </summary>
        private void ReadCardInfo(XmlNode xmlNode,
                                  ref ZMConfiguration printerConfig,
                                  ref String errorText)
        {
            try
            {
                CustomCardInfo cardInfo = new CustomCardInfo();
                // The information child is required. Without it, pInfoNode is null and the first
                // SelectSingleNode call below throws. The catch then records the error, and
                // neither custom slot is changed.
                XmlNode pInfoNode = xmlNode.SelectSingleNode("information");
                XmlNode pNode = null;

                // Type ( Access card, Image card, etc. )
                pNode = pInfoNode.SelectSingleNode("type");
                if (pNode != null)
                {
                    cardInfo.type = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }

                // Description
                pNode = pInfoNode.SelectSingleNode("description");
                if (pNode != null)
                {
                    cardInfo.description = pNode.InnerText;
                    pNode = null;
                }

                // Thickness
                pNode = pInfoNode.SelectSingleNode("thickness");
                if (pNode != null)
                {
                    // Card thickness is a float, parsed with the invariant culture's decimal point.
                    cardInfo.thickness = float.Parse(pNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    pNode = null;
                }

                // Magnetic Stripe Present
                pNode = pInfoNode.SelectSingleNode("mag_stripe");
                if (pNode != null)
                {
                    cardInfo.magStripe = pNode.InnerText.Equals("yes") ? true : false;
                    pNode = null;
                }

                // Contact Smart Card Present
                pNode = pInfoNode.SelectSingleNode("contact_encode");
                if (pNode != null)
                {
                    cardInfo.contactEncode = pNode.InnerText.Equals("yes") ? true : false;
                    pNode = null;
                }

                // Contactless Smart Card Present
                pNode = pInfoNode.SelectSingleNode("non_contact_encode");
                if (pNode != null)
                {
                    cardInfo.contactlessEncode = pNode.InnerText.Equals("yes") ? true : false;
                    pNode = null;
                }

                // Coercivity
                pNode = pInfoNode.SelectSingleNode("coercivity");
                if (pNode != null)
                {
                    cardInfo.coercivity = StringToCoercivity(pNode.InnerText);
                    pNode = null;
                }

                // Card Target Location for the custom card
                if (cardInfo.type == 0) // Custom1
                    printerConfig.custom1 = cardInfo;
                // The two type checks are independent. Type 0 fills custom1, type 1 fills custom2,
                // and any other type is parsed but never stored.
                if (cardInfo.type == 1) // Custom2
                    printerConfig.custom2 = cardInfo;
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// "card" selects the first card child and "card[2]" the second, since XPath positions
        /// start at 1. A third card is not read. The slot is chosen by each card's own type, not by
        /// its position. Two cards that both have type 1 both write custom2, and the second one
        /// wins.
        /// </summary>
        private void ReadCardsInfo(XmlNode xmlNode,
                                   ref ZMConfiguration printerConfig,
                                   ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // Custom 1 Parameter Settings
                pNode = xmlNode.SelectSingleNode("card");
                if (pNode != null)
                {
                    ReadCardInfo(pNode, ref printerConfig, ref errorText);
                    pNode = null;
                }

                // Custom 2 Parameter Settings
                pNode = xmlNode.SelectSingleNode("card[2]");
                if (pNode != null)
                {
                    ReadCardInfo(pNode, ref printerConfig, ref errorText);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }
        /// <summary>
        /// The four base temperatures go into the nested temp object, while the offsets,
        /// calibrations and tilts sit directly on transferTemp. Every entry is an integer value
        /// with min and max attributes. A failure stops all later entries in this list.
        /// </summary>
        private void ReadTransferTemps(XmlNode xmlNode,
                                       ref ImageTransferTempInfo transferTemp,
                                       ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // Top Single
                pNode = xmlNode.SelectSingleNode("top_single");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref transferTemp.temp.topSingle);
                    pNode = null;
                }

                // Top Double
                pNode = xmlNode.SelectSingleNode("top_double");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref transferTemp.temp.topDouble);
                    pNode = null;
                }

                // Bottom Single
                pNode = xmlNode.SelectSingleNode("bot_single");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref transferTemp.temp.bottomSingle);
                    pNode = null;
                }

                // Bottom Double
                pNode = xmlNode.SelectSingleNode("bot_double");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref transferTemp.temp.bottomDouble);
                    pNode = null;
                }

                // Top Single Offset
                pNode = xmlNode.SelectSingleNode("top_single_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref transferTemp.topSingleOffset);
                    pNode = null;
                }

                // Bottom Single Offset
                pNode = xmlNode.SelectSingleNode("bot_single_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref transferTemp.bottomSingleOffset);
                    pNode = null;
                }

                // Top Double Offset
                pNode = xmlNode.SelectSingleNode("top_double_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref transferTemp.topDoubleOffset);
                    pNode = null;
                }

                // Bottom Double Offset
                pNode = xmlNode.SelectSingleNode("bot_double_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref transferTemp.bottomDoubleOffset);
                    pNode = null;
                }

                // Top Temp Calibration
                pNode = xmlNode.SelectSingleNode("top_temp_cal");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref transferTemp.topTempCal);
                    pNode = null;
                }

                // Bottom Temp Calibration
                pNode = xmlNode.SelectSingleNode("bot_temp_cal");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref transferTemp.bottomTempCal);
                    pNode = null;
                }

                // Top Temp Tilt
                pNode = xmlNode.SelectSingleNode("top_temp_tilt");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref transferTemp.topTempTilt);
                    pNode = null;
                }

                // Bottom Temp Tilt
                pNode = xmlNode.SelectSingleNode("bot_temp_tilt");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref transferTemp.bottomTempTilt);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Reads four float speeds with bounds: input and output, each for single and double
        /// transfers. They are parsed with the invariant culture.
        /// </summary>
        private void ReadTransferSpeeds(XmlNode xmlNode,
                                        ref TransferSpeedInfo transferSpeed,
                                        ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // Input Speed Single
                pNode = xmlNode.SelectSingleNode("input_single");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref transferSpeed.inputSingle);
                    pNode = null;
                }

                // Input Speed Double
                pNode = xmlNode.SelectSingleNode("input_double");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref transferSpeed.inputDouble);
                    pNode = null;
                }

                // Output Speed Single
                pNode = xmlNode.SelectSingleNode("output_single");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref transferSpeed.outputSingle);
                    pNode = null;
                }

                // Output Speed Double
                pNode = xmlNode.SelectSingleNode("output_double");
                if (pNode != null)
                {
                    GetMinMaxValueFloat(pNode, ref transferSpeed.outputDouble);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Reads the transfer side, then hands the temperature and speed blocks to their own
        /// readers. Each of those readers catches its own errors.
        /// </summary>
        private void ReadTransferSettings(XmlNode xmlNode,
                                          ref ImageTransferInfo transferInfo,
                                          ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // Transfer Type
                pNode = xmlNode.SelectSingleNode("transfer_type");
                if (pNode != null)
                {
                    // Only the exact text "single" gives 1. Every other text gives 2, including
                    // "Single" and an empty element. The integer is then cast to PrinterSides.
                    transferInfo.side = (PrinterSides)
                        (pNode.InnerText.Equals("single") ? 1 : 2);
                    pNode = null;
                }

                // Transfer Temperatures
                pNode = xmlNode.SelectSingleNode("transfer_temps");
                if (pNode != null)
                {
                    ReadTransferTemps(pNode,
                                      ref transferInfo.transferTemp,
                                      ref errorText);
                    pNode = null;
                }

                // Transfer Speeds
                pNode = xmlNode.SelectSingleNode("transfer_speeds");
                if (pNode != null)
                {
                    ReadTransferSpeeds(pNode,
                                       ref transferInfo.transferSpeed,
                                       ref errorText);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Public. Reads the integer cleaning counters with their bounds, plus one flag:
        /// printhead_lapping is true only for exactly "enabled". ParseConfiguration calls it for
        /// the first cleaning_thresholds element. GetJaguarCleaningThresholds later writes into the
        /// same object, and its pre_warning value replaces the one read here whenever it finds that
        /// element.
        /// </summary>
        public void GetCleaningThresholds(XmlNode xmlNode,
                                          ref CleaningThreshold cleaningThreshold,
                                          ref String errorText)
        {
            try
            {
                XmlNode pNode;

                //X Direction Card Path
                pNode = xmlNode.SelectSingleNode("x_direction_card_path");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref cleaningThreshold.xDirectionCardPath);
                }

                //Y Direction Card Path
                pNode = xmlNode.SelectSingleNode("y_direction_card_path");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref cleaningThreshold.yDirectionCardPath);
                }
                //Transfer Rollers
                pNode = xmlNode.SelectSingleNode("transfer_rollers");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref cleaningThreshold.transferRollers);
                }

                //printhead_lapping
                pNode = xmlNode.SelectSingleNode("printhead_lapping");
                if (pNode != null)
                {
                    cleaningThreshold.printheadLapping = pNode.InnerText.Equals("enabled") ? true : false;
                }

                // ph_lapping
                pNode = xmlNode.SelectSingleNode("ph_lapping");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref cleaningThreshold.phLapping);
                }

                // pre_warning
                pNode = xmlNode.SelectSingleNode("pre_warning");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref cleaningThreshold.preWarning);
                }

                //lminator X Direction Card Path
                pNode = xmlNode.SelectSingleNode("lam_x_direction_card_path");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref cleaningThreshold.laminatorXDirectionCardPath);
                }

                //laminator Heated Roller cleanings
                pNode = xmlNode.SelectSingleNode("lam_heated_rollers");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref cleaningThreshold.laminatorHeatedRollers);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Writes into the same CleaningThreshold object as GetCleaningThresholds but reads only
        /// three elements: the soft-deadline flag, the alcohol card counter and pre_warning.
        /// ParseConfiguration calls it for both a cleaning element and the last cleaning_thresholds
        /// element, so it can run twice in one parse. The later call's values stand.
        /// </summary>
        public void GetJaguarCleaningThresholds(XmlNode xmlNode,
                                          ref CleaningThreshold cleaningThreshold,
                                          ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // cleaning_deadline_is_soft
                pNode = xmlNode.SelectSingleNode("cleaning_deadline_is_soft");
                if (pNode != null)
                {
                    // CompareTo returns 0 only for a culture-equal, case-sensitive match.
                    // "enabled" therefore sets true, and any other text, including empty, sets
                    // false. A present element always overwrites the flag.
                    if (pNode.InnerText.CompareTo("enabled") == 0)
                    {
                        cleaningThreshold.CleaningDeadlineisSoft = true;
                    }
                    else
                    {
                        cleaningThreshold.CleaningDeadlineisSoft = false;
                    }
                }

                //Alcohol Card
                 pNode = xmlNode.SelectSingleNode("alcohol_card_cleaning");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref cleaningThreshold.AlcoholCard);
                }
                 // pre_warning
                pNode = xmlNode.SelectSingleNode("pre_warning");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref cleaningThreshold.preWarning);
                }

            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }
        /// <summary>
        /// Reads the comm channel code, the contact flag and up to two contactless encoder types.
        /// The contact flag is true only for exactly "yes". The channel goes through
        /// StringToCommChannel, so unknown text becomes 0.
        /// </summary>
        public void GetInternalEncoderInfo(XmlNode xmlNode,
                                           ref InternalEncoderInfo InternalEncoder,
                                           ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // comms
                pNode = xmlNode.SelectSingleNode("comms_channel");
                if (pNode != null)
                {
                    InternalEncoder.commsChannel = StringToCommChannel(pNode.InnerText);
                }

                // contact_encoding 
                pNode = xmlNode.SelectSingleNode("contact_encoding");
                if (pNode != null)
                {
                    InternalEncoder.contactEncode = pNode.InnerText.Equals("yes") ? true : false;
                }

                XmlNodeList cnodeList;
                cnodeList = xmlNode.SelectNodes("contactless_encoder");

                // Each contactless_encoder element is mapped with StringToContactless. The first
                // code goes into contactlessEncoder while that slot is still 0, and later ones go
                // into contactlessEncoder1. Example: "mifare" then "hf" gives 1 and 4. An unknown
                // first name maps to 0 and leaves the first slot empty, so the next element fills
                // it instead. A third element overwrites contactlessEncoder1. If
                // contactlessEncoder is already non-zero from an earlier parse, every element here
                // goes to contactlessEncoder1.
                for (int i = 0; i < cnodeList.Count; i++)
                {
                    pNode = cnodeList[i];

                    if (pNode != null)
                    {
                        if (InternalEncoder.contactlessEncoder == 0)
                        {
                            InternalEncoder.contactlessEncoder = StringToContactless(pNode.InnerText);
                        }
                        else
                        {
                            InternalEncoder.contactlessEncoder1 = StringToContactless(pNode.InnerText);
                        }
                    }
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Public. Reads the three track start-sentinel corrections directly onto the top-level
        /// configuration, each as an integer value with bounds. A failure on track 1 stops tracks 2
        /// and 3 from being read.
        /// </summary>
        public void GetMagSentinelOffsets(XmlNode xmlNode,
                                    ref ZMConfiguration printerConfig,
                                    ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // Track 1 correction
                pNode = xmlNode.SelectSingleNode("track1");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref printerConfig.track1Sentinel);
                    pNode = null;
                }

                // Track 2 Correction
                pNode = xmlNode.SelectSingleNode("track2");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref printerConfig.track2Sentinel);
                    pNode = null;
                }

                // Track 3 Correction
                pNode = xmlNode.SelectSingleNode("track3");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref printerConfig.track3Sentinel);
                    pNode = null;
                }
            }
            catch (Exception e)
            {
                errorText = e.ToString();
            }
        }

        /// <summary>
        /// Builds a new LUT from one cal_lut element and stores it by type. The type is parsed into
        /// the local eType and is not kept on the LUT itself. Type 1 replaces lut1 and type 2
        /// replaces lut2. Any other type, including an element with no type child where eType stays
        /// 0, means the parsed LUT is discarded. A non-integer type throws before either slot
        /// changes.
        /// </summary>
        private void GetLUT(XmlNode xmlNode,
                      ref ZMConfiguration printerConfig,
                       ref String errorText)
        {
            try
            {
                LUT lut;
                lut = new LUT();
                int eType = 0;

                XmlNode pNode;

                // LUT Type
                pNode = xmlNode.SelectSingleNode("type");
                if (pNode != null)
                {
                    eType = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }

                // Default Name
                pNode = xmlNode.SelectSingleNode("default_name");
                if (pNode != null)
                {
                    lut.defaultName = pNode.InnerText;
                    pNode = null;
                }

                // Current Name
                pNode = xmlNode.SelectSingleNode("current_name");
                if (pNode != null)
                {
                    lut.currentName = pNode.InnerText;
                    pNode = null;
                }

                // The checks are independent, and each replaces the whole LUT object. Names absent
                // from the XML therefore take a new LUT's defaults.
                if (eType == 1)
                {
                    printerConfig.lut1 = lut;
                }
                if (eType == 2)
                {
                    printerConfig.lut2 = lut;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }
        /// <summary>
        /// Only the first two cal_lut children are read. Each is routed by its own type, not by its
        /// position. Example: if the first element has type 2 and the second type 1, the first
        /// fills lut2 and the second fills lut1. The active LUT is then read as an integer value
        /// with bounds.
        /// </summary>
        private void GetLUTs(XmlNode xmlNode,
                             ref ZMConfiguration printerConfig,
                             ref String errorText)
        {
            try
            {
                XmlNodeList nCalLutNodeList;
                nCalLutNodeList = xmlNode.SelectNodes("cal_lut");
                // The Count guards mean that zero or one cal_lut element simply skips the calls
                // that have no element.
                if (nCalLutNodeList != null && nCalLutNodeList.Count > 0)
                {
                    GetLUT(nCalLutNodeList[0], ref printerConfig, ref errorText);
                }
                if (nCalLutNodeList != null && nCalLutNodeList.Count > 1)
                {
                    GetLUT(nCalLutNodeList[1], ref printerConfig, ref errorText);
                }
                nCalLutNodeList = null;

                XmlNode pNode;

                // Active LUT File
                pNode = xmlNode.SelectSingleNode("active_lut");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref printerConfig.ActiveLUT);
                    pNode = null;
                }
            }       // try
            catch (Exception e)
            {
                errorText = e.ToString();
            }       // catch
        }

        #region Lamination
        /// <summary>
        /// Reads the four laminator settings shared by both sides, each as an integer value with
        /// min and max attributes. A failure skips the settings after it.
        /// </summary>
        private void GetLaminatorCommonInfo(XmlNode xmlNode,
                                           ref LaminateCommon laminateCommon,
                                           ref String errorText)
        {
            try
            {
                XmlNode pNode = null;

                // Patch Length Adj
                pNode = xmlNode.SelectSingleNode("patch_length_adj");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref laminateCommon.patchLengthAdj);
                    pNode = null;
                }

                // Coarse X Offset
                pNode = xmlNode.SelectSingleNode("coarse_x_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref laminateCommon.coarseXOffset);
                    pNode = null;
                }

                // Speed Adjust
                pNode = xmlNode.SelectSingleNode("speed_adjust");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref laminateCommon.speedAdjust);
                    pNode = null;
                }

                // Passthru Speed Adust
                pNode = xmlNode.SelectSingleNode("passthru_speed_adj");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref laminateCommon.passthruSpeedAdj);
                    pNode = null;
                }

            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
            return;
        }

        /// <summary>
        /// Lower-cases the text. "none" and any unlisted text both give noreg, so only "hologram"
        /// and "contact" select another registration.
        /// </summary>
        private LaminateRegistration StringToRegistration(String registration)
        {
            switch (registration.ToLower())
            {
                case "none":
                    return LaminateRegistration.noreg;
                case "hologram":
                    return LaminateRegistration.hologram;
                case "contact":
                    return LaminateRegistration.contact;
                default:
                    return LaminateRegistration.noreg;
            } //end switch
        } //end function


        /// <summary>
        /// Lower-cases the text. Only "mag" and "signature" are named; "full", an empty string and
        /// anything else all give full.
        /// </summary>
        private LaminateWidth StringToLamWidth(String lamWidth)
        {
            switch (lamWidth.ToLower())
            {
                case "mag":
                    return LaminateWidth.mag;
                case "signature":
                    return LaminateWidth.signature;
                default:
                    return LaminateWidth.full;
            } //end switch
        } //end function


        /// <summary>
        /// Reads the description of an installed laminate. The type and both sizes must be
        /// integers. Width and registration go through StringToLamWidth and StringToRegistration,
        /// so unknown texts fall back to full and noreg. The country text is copied verbatim.
        /// </summary>
        private void GetLaminateInstalled(XmlNode xmlNode,
                                           ref LaminateInstalled laminateInstalled,
                                           ref String errorText)
        {
            try
            {
                XmlNode pNode = null;

                // Type
                pNode = xmlNode.SelectSingleNode("type");
                if (pNode != null)
                {
                    laminateInstalled.type = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }

                // Description
                pNode = xmlNode.SelectSingleNode("description");
                if (pNode != null)
                {
                    laminateInstalled.description = pNode.InnerText;
                    pNode = null;
                }

                // Thickness
                pNode = xmlNode.SelectSingleNode("thickness");
                if (pNode != null)
                {
                    // An empty thickness element gives 0 instead of reaching Int32.Parse.
                    // Whitespace-only text is not empty, so it still goes to Int32.Parse, which
                    // throws into the catch.
                    if (pNode.InnerText.Length > 0)
                    {
                        laminateInstalled.thickness = Int32.Parse(pNode.InnerText);
                    }
                    else
                    {
                        laminateInstalled.thickness = 0;
                    }
                    pNode = null;
                }

                // Width
                pNode = xmlNode.SelectSingleNode("width");
                if (pNode != null)
                {
                    laminateInstalled.width = StringToLamWidth(pNode.InnerText);
                    pNode = null;
                }
                // Registration
                pNode = xmlNode.SelectSingleNode("registration");
                if (pNode != null)
                {
                    laminateInstalled.registration = StringToRegistration(pNode.InnerText);
                    pNode = null;
                }
                // OEM Country
                pNode = xmlNode.SelectSingleNode("oem_country");
                if (pNode != null)
                {
                    laminateInstalled.oemCountry = pNode.InnerText;
                    pNode = null;
                }

                // Initial Size
                pNode = xmlNode.SelectSingleNode("initial_size");
                if (pNode != null)
                {
                    laminateInstalled.initialSize = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }

                // Panels remaining
                pNode = xmlNode.SelectSingleNode("panels_remaining");
                if (pNode != null)
                {
                    laminateInstalled.panelsRemaining = Int32.Parse(pNode.InnerText);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// isTop selects the element prefix, so one LaminateControl layout serves both sides.
        /// Example: isTop false reads bot_x_adj_fine_offset and bot_temp_adjust. Both values are
        /// integers with bounds.
        /// </summary>
        private void GetLaminateControl(bool isTop, XmlNode xmlNode,
                                         ref LaminateControl laminateControl,
                                         ref String errorText)
        {
            try
            {
                XmlNode pNode = null;

                // X Adj_fine_offset
                pNode = xmlNode.SelectSingleNode(isTop ? "top_x_adj_fine_offset" :
                    "bot_x_adj_fine_offset");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref laminateControl.xAdjFineOffset);
                    pNode = null;
                }

                // Temp Adjust
                pNode = xmlNode.SelectSingleNode(isTop ? "top_temp_adjust" :
                    "bot_temp_adjust");
                if (pNode != null)
                {
                    GetMinMaxValue(pNode, ref laminateControl.tempAdjust);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Reads the installed-laminate block, which has the same element names on both sides. It
        /// then passes isTop on to GetLaminateControl, which needs the side to choose its prefixed
        /// element names.
        /// </summary>
        private void GetLaminateMediaInfo(bool isTop, XmlNode xmlNode,
                                          ref Laminate laminate,
                                          ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // Laminate Installed
                pNode = xmlNode.SelectSingleNode("laminate_installed");
                if (pNode != null)
                {
                    GetLaminateInstalled(pNode,
                                             ref laminate.laminateInstalled,
                                              ref errorText);
                    pNode = null;
                }

                // Laminate Control
                pNode = xmlNode.SelectSingleNode("laminate_control");
                if (pNode != null)
                {
                    GetLaminateControl(isTop, pNode,
                                        ref laminate.laminateControl,
                                        ref errorText);
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }

        /// <summary>
        /// Reads the common laminator settings, then each side that is present. A side's present
        /// flag is set to true whenever its element exists, even if an error was recorded while
        /// reading it. An absent side's present flag is not reset to false here, so it keeps its
        /// earlier value.
        /// </summary>
        private void GetLaminatorInfo(XmlNode xmlNode,
                                           ref LaminationInfo lamination,
                                           ref String errorText)
        {
            try
            {
                XmlNode pNode;

                // Laminate Common
                pNode = xmlNode.SelectSingleNode("laminate_common");
                if (pNode != null)
                {
                    GetLaminatorCommonInfo(pNode,
                                            ref lamination.common,
                                             ref errorText);
                    pNode = null;
                }

                // Top Laminate
                pNode = xmlNode.SelectSingleNode("top_laminate");
                if (pNode != null)
                {
                    GetLaminateMediaInfo(true, pNode,
                                               ref lamination.topLaminate,
                                               ref errorText);
                    lamination.topLaminate.present = true;
                    pNode = null;
                }

                // Bottom Laminate
                pNode = xmlNode.SelectSingleNode("bottom_laminate");
                if (pNode != null)
                {
                    GetLaminateMediaInfo(false, pNode,
                                              ref lamination.botLaminate,
                                              ref errorText);
                    lamination.botLaminate.present = true;
                    pNode = null;
                }
            } //end try
            catch (Exception e)
            {
                errorText = e.ToString();
            } //end catch
        }
        #endregion Lamination
        #endregion Local_Functions

        /// <summary>
        /// The main entry point. It loads the configuration XML and hands each known section under
        /// the configuration root to its reader, in the fixed order below. Every path is absolute,
        /// so the root element must be named configuration or nothing is found. Sections absent
        /// from the document leave their fields unchanged, so a partial document updates only what
        /// it contains. Most failures are caught inside the readers and reported through errorText.
        /// </summary>
        public void ParseConfiguration(ref ZMConfiguration printerConfig,
                                       ref String configXML,
                                       ref String errorText)
        {
            // An empty string returns at once, with printerConfig and errorText unchanged. A null
            // string throws here.
            if (configXML.Length == 0)
                return;

            // The reader wraps the string. It is closed at the end of the normal path once every
            // section has been read.
            XmlReader reader = XmlReader.Create(new StringReader(configXML));
            // Initialize the XML document for the parser.
            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                // Attempt to load the document.
                xmlDoc.Load(reader);
            }
            catch // Invalid XML
            {
                // Malformed XML ends the call here. printerConfig and errorText are left
                // unchanged.
                return;
            }

            // Local function variables.
            XmlNode pNode = null;

            // Device address
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/physical_address");
            if (pNode != null)
            {
                // The physical address text is copied verbatim, with no format check.
                printerConfig.macAddress = pNode.InnerText;
                pNode = null;
            }

            // Ethernet Node
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/ethernet");
            if (pNode != null)
            {
                GetWiredParams(pNode, ref printerConfig.network, ref errorText);
                pNode = null;
            }

            // Wireless Node
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/wireless");
            if (pNode != null)
            {
                GetWirelessParams(pNode, ref printerConfig.wireless, ref errorText);
                pNode = null;
            }

            // USB Timeouts
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/usb_timeout");
            if (pNode != null)
            {
                GetUSBTimeouts(pNode, ref printerConfig.usbTimeout, ref errorText);
                pNode = null;
            }

            // USB Speed
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/usb_speed");
            if (pNode != null)
            {
                // Any present usb_speed element overwrites the setting; only "full" selects full
                // speed.
                printerConfig.usbSpeed = StringToUsbSpeed(pNode.InnerText);
                pNode = null;
            }

            // OCP Language
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/ocp_language");
            if (pNode != null)
            {
                ReadLangaugeSettings(pNode, ref printerConfig.ocpLanguage, ref errorText);
                pNode = null;
            }

            // Error Control
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/error_control");
            if (pNode != null)
            {
                // Any present error_control element overwrites the setting, and unknown text gives
                // Med.
                StringToErrorControl(pNode.InnerText, ref printerConfig.controlValue);
                pNode = null;
            }

            // Feeder Mode
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/feeder_mode");
            if (pNode != null)
            {
                // Unknown feeder text leaves FeederMode as it was, because that converter has no
                // default branch.
                StringToFeederMode(pNode.InnerText, ref printerConfig.FeederMode);
                pNode = null;
            }

            // Kiosk Mode
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/kiosk_mode");
            if (pNode != null)
            {
                // Only the exact text "enabled" turns kiosk mode on. Any other text turns it off.
                if (pNode.InnerText.CompareTo("enabled") == 0)
                {
                    printerConfig.KioskMode = true;
                }
                else
                {
                    printerConfig.KioskMode = false;
                }
                pNode = null;
            }

            // Usage Counter
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/usage_counters");
            if (pNode != null)
            {
                ReadCardCounts(pNode, ref printerConfig, ref errorText);
                pNode = null;
            }

            // Standby Timeout
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/standby_timeout");
            if (pNode != null)
            {
                // This parse is not inside any try. Non-integer text throws out of
                // ParseConfiguration to the caller, after the earlier sections have already been
                // applied and before the later ones are read.
                printerConfig.standbyTimeout = Int32.Parse(pNode.InnerText);
                pNode = null;
            }

            //Imaging Parameters
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/imaging_parameters");
            if (pNode != null)
            {
                ReadImagingParameters(pNode, ref printerConfig.imagingParam, ref errorText);
            }

            // Tricolor Settings
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/tricolor_settings");
            if (pNode != null)
            {
                ReadTriColorSettings(pNode, ref printerConfig.triColorSettings, ref errorText);
            }

            // Ribbon motor parameters
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/ribbon_motor_parameters");
            if (pNode != null)
            {
                ReadRibbonMotorParams(pNode, ref printerConfig.takeupMotor, ref errorText);
            }

            // Ribbon Sensor Offset
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/ribbon_sensor_offset");
            if (pNode != null)
            {
                // A new object is created before filling, so any earlier ribbonSensorOffset object
                // is replaced, not updated.
                printerConfig.ribbonSensorOffset = new MinMaxVal();
                GetMinMaxValue(pNode, ref printerConfig.ribbonSensorOffset);
            }

            //ribbon_sync_enable
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/ribbon_sync_enable");
            if (pNode != null)
            {
                // These two sync flags test for "yes", unlike kiosk mode, which tests for
                // "enabled". Any other text sets them to false.
                if (pNode.InnerText.CompareTo("yes") == 0)
                {
                    printerConfig.bRibbonSyncEnable = true;
                }
                else
                {
                    printerConfig.bRibbonSyncEnable = false;
                }
            }//ribbon_sync_enable

            //decrement_on_sync_enable
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/decrement_on_sync_enable");
            if (pNode != null)
            {
                if (pNode.InnerText.CompareTo("yes") == 0)
                {
                    printerConfig.bDecrementSyncEnable = true;
                }
                else
                {
                    printerConfig.bDecrementSyncEnable = false;
                }
            }//decrement_on_sync_enable

            //bemf_potentiometer
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/bemf_potentiometer");
            if (pNode != null)
            {
                // As with standby_timeout, a non-integer value here throws straight out of
                // ParseConfiguration, because no catch surrounds it.
                printerConfig.bemfPotentioMeter = Int32.Parse(pNode.InnerText);
            }//bemf_potentiometer

            // Mechanical Adjustments
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/mech_adjustments");
            if (pNode != null)
            {
                ReadMechAdjustments(pNode, ref printerConfig.mechAdjustments, ref errorText);
            }

            // Media Information ( Film/Ribbon )
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/media_info");
            if (pNode != null)
            {
                ReadMediaInfo(pNode, ref printerConfig, ref errorText);
            }

            // Card Information ( Custom 1 / Custom 2 )
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/cards");
            if (pNode != null)
            {
                ReadCardsInfo(pNode, ref printerConfig, ref errorText);
            }

            // Transfer Settings
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/transfer_settings");
            if (pNode != null)
            {
                ReadTransferSettings(pNode, ref printerConfig.imageTransfer, ref errorText);
            }

            // lcd contrast
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/lcd_contrast");
            if (pNode != null)
            {
                // A fresh object replaces lcdContrast each time the element is present, then it is
                // filled from the element's text and attributes.
                printerConfig.lcdContrast = new MinMaxVal();
                GetMinMaxValue(pNode, ref printerConfig.lcdContrast);
            }

            // contact_station
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/contact_station");
            if (pNode != null)
            {
                // Only the exact text "yes" marks the contact station as present. Any other text
                // clears it.
                if (pNode.InnerText.CompareTo("yes") == 0)
                {
                    printerConfig.ContactStation = true;
                }
                else
                {
                    printerConfig.ContactStation = false;
                }
            }

            // Cleaning Thresholds
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/cleaning_thresholds");
            if (pNode != null)
            {
                // The three cleaning reads must keep this order: general thresholds first, then
                // the cleaning element, then the last cleaning_thresholds element. All three write
                // the same object, and pre_warning ends with the value from the last read that
                // finds it.
                GetCleaningThresholds(pNode, ref printerConfig.cleaningThresholds, ref errorText);
            }

            // Jaguar Cleaning Thresholds
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/cleaning");
            if (pNode != null)
            {
                GetJaguarCleaningThresholds(pNode, ref printerConfig.cleaningThresholds, ref errorText);
            }

            // Jaguar2 Cleaning Thresholds
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/cleaning_thresholds[last()]");
            // [last()] picks the final cleaning_thresholds child. With only one such element, this
            // is the same element read at the general thresholds step, now read again for its
            // soft-deadline, alcohol card and pre_warning entries. With several, the first feeds
            // GetCleaningThresholds and the last feeds this call.
            if (pNode != null)
            {
                GetJaguarCleaningThresholds(pNode, ref printerConfig.cleaningThresholds, ref errorText);
            }

            // Internal Encoder Information
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/internal_encoder");
            if (pNode != null)
            {
                GetInternalEncoderInfo(pNode, ref printerConfig.internalEncoder, ref errorText);
            }

            // Track 1,2,3 Start Sentinel Corrections Information
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/mag_start_sentinel_corrections");
            if (pNode != null)
            {
                GetMagSentinelOffsets(pNode, ref printerConfig, ref errorText);
            }

            // LUTs
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/cal_luts");
            if (pNode != null)
            {
                // Up to two calibration LUTs are read from cal_luts, plus the active LUT value and
                // bounds.
                GetLUTs(pNode, ref printerConfig, ref errorText);
            }

            #region Lamination
            // Lamination Information
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/lamination");
            if (pNode != null)
            {
                // Lamination is read last. Its reader fills the common settings and sets each
                // side's present flag when that side's element exists.
                GetLaminatorInfo(pNode, ref printerConfig.lamination, ref errorText);
            }
            #endregion

            // done with xmldoc and reader
            xmlDoc = null;
            reader.Close();
        }
        /// <summary>
        /// Parses an access point list whose root is AccessPoints and whose children are
        /// AccessPoint elements. The total count always goes into nAccessPoint, but only as many
        /// entries as the caller's array holds are filled. Numbers are read with TryParse and flags
        /// by text comparison, so bad values become 0 or false instead of throwing. errorText is
        /// never written, and empty or malformed XML returns without touching pAP.
        /// </summary>
        public void ParseWirelessAP(ref WirelessAccessPoint pAP, ref String strXML, ref String errorText)
        {
            if (strXML.Length == 0)
                return;

            XmlReader reader = XmlReader.Create(new StringReader(strXML));
            // Initialize the XML document for the parser.
            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                // Attempt to load the document.
                xmlDoc.Load(reader);
            }
            catch // Invalid XML
            {
                return;
            }

            // Local function variables.
            XmlNode pNode = null;

            XmlNodeList nodeList;
            nodeList = xmlDoc.DocumentElement.SelectNodes("/AccessPoints/AccessPoint");

            // The count is recorded before the array check. A caller passing a null array still
            // learns how many access points exist. Example: 7 AccessPoint elements and a null
            // array give nAccessPoint 7, and nothing is filled.
            pAP.nAccessPoint = nodeList.Count;
            if (pAP.pAP == null)
            {
                // no access point array to fill
                xmlDoc = null;
                reader.Close();
                return;
            }

            // Example: 5 access points and an array of length 3 give nAccessPoint 5, fill entries
            // 0 to 2, and drop the last two.
            int nFill = Math.Min(pAP.nAccessPoint, pAP.pAP.Length);
            for (int i = 0; i < nFill; ++i)
            {
                XmlNode tmpNode = (XmlNode)nodeList.Item(i);
                pNode = tmpNode.SelectSingleNode("SSID");
                if (pNode != null)
                {
                    pAP.pAP[i].SSID = pNode.InnerText;
                }
                pNode = tmpNode.SelectSingleNode("BSSID");
                if (pNode != null)
                {
                    pAP.pAP[i].BSSID = pNode.InnerText;
                }
                pNode = tmpNode.SelectSingleNode("Selected");
                if (pNode != null)
                {
                    // Any text other than exactly "no" counts as selected, including "No", "yes"
                    // and an empty element.
                    pAP.pAP[i].bSelected = (pNode.InnerText == "no") ? (false) : (true);
                }
                pNode = tmpNode.SelectSingleNode("Channel");
                if (pNode != null)
                {
                    int nChannel = 0;
                    // TryParse sets nChannel to 0 when the text is not an integer, so an
                    // unreadable channel is stored as 0. The loop therefore keeps going even
                    // though it has no try block.
                    int.TryParse(pNode.InnerText, out nChannel);
                    pAP.pAP[i].nChannel = nChannel;
                }
                pNode = tmpNode.SelectSingleNode("Privacy");
                if (pNode != null)
                {
                    int iPrivacy = 0;
                    int.TryParse(pNode.InnerText, out iPrivacy);
                    // Privacy is true only when the text parses to exactly 1. "2", "yes" and
                    // unparsable text all give false.
                    pAP.pAP[i].bPrivacy = (iPrivacy == 1) ? (true) : (false);
                }
                pNode = tmpNode.SelectSingleNode("SignalStrength");
                if (pNode != null)
                {
                    int nSignalStrength = 0;
                    int.TryParse(pNode.InnerText, out nSignalStrength);
                    // Unreadable signal strength is stored as 0, for the same TryParse reason as
                    // the channel.
                    pAP.pAP[i].nSignalStrength = nSignalStrength;
                }
                pNode = tmpNode.SelectSingleNode("Infrastructure");
                if (pNode != null)
                {
                    // Same rule as Selected: only exactly "no" gives false.
                    pAP.pAP[i].bInfrastructure = (pNode.InnerText == "no") ? (false) : (true);
                }
                pNode = tmpNode.SelectSingleNode("Security");
                if (pNode != null)
                {
                    // The security text is stored in normalised form. For example "WPA2_PSK"
                    // becomes "wpa2-psk", and unknown names become "open".
                    pAP.pAP[i].uSecurity = ConfigXMLParser.StringToWirelessSecurityString(pNode.InnerText);
                }
                pNode = tmpNode.SelectSingleNode("Encryption");
                if (pNode != null)
                {
                    // The encryption text is normalised to "rc4", "tkip", "ccmp" or "none".
                    pAP.pAP[i].uEncryption = ConfigXMLParser.StringToWirelessCryptoString(pNode.InnerText);
                }
                pNode = tmpNode.SelectSingleNode("MaxDataRate");
                if (pNode != null)
                {
                    int nMaxDataRate = 0;
                    int.TryParse(pNode.InnerText, out nMaxDataRate);
                    // A non-integer max data rate is stored as 0.
                    pAP.pAP[i].nMaxDataRate = nMaxDataRate;
                }
            }
            // done with xmldoc and reader
            xmlDoc = null;
            reader.Close();
        }
        /// <summary>
        /// Copies the text of configuration/wireless/permitted_channel_list into lstChannal exactly
        /// as written, without splitting it into channels. lstChannal is left unchanged when the
        /// input is empty, the XML is malformed or the element is absent. errorText is never
        /// written here.
        /// </summary>
        public void ParseWirelessChannaelList(ref string lstChannal,
                                          ref String configXML,
                                       ref String errorText)
        {
            if (configXML.Length == 0)
                return;

            XmlReader reader = XmlReader.Create(new StringReader(configXML));
            // Initialize the XML document for the parser.
            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                // Attempt to load the document.
                xmlDoc.Load(reader);
            }
            catch // Invalid XML
            {
                return;
            }

            // Local function variables.
            XmlNode pNode = null;



            // Permitted channel list
            pNode = xmlDoc.DocumentElement.SelectSingleNode("/configuration/wireless/permitted_channel_list");
            if (pNode != null)
            {
                lstChannal = pNode.InnerText;
                pNode = null;
            }


            // done with xmldoc and reader
            xmlDoc = null;
            reader.Close();
        }


    } //end class ConfigXMLParser

} //end namespace XMLParser
