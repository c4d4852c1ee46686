/*
 * Wraps one named card printer behind methods that read and change its status, identity,
 * configuration, capabilities and network settings through JaguarInvoke calls and XMLParser types.
 * Most readers fetch an XML document with GetXML or GetXMLWithType into a StringBuilder, parse it
 * into an XMLParser structure and copy selected fields into a ref argument. Most writers first
 * fetch and parse the current configuration, overwrite only the fields they change, compose one
 * configuration section with ConfigXMLWriter and send it with SetXML. The only instance state is
 * the printer name from the constructor and a prefix table, though several methods use the
 * application's PrinterName instead. The save and restore pairs depend on order:
 * SavePrinterSettings writes configuration, capabilities and printer ID in that sequence for
 * RestorePrinterSettings to cut apart by tag, and SaveWirelessXML encrypts a file that
 * RestoreWirelessXML decrypts with the same key string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using XMLParser;
using Microsoft.Win32;
using System.IO;
using System.Resources;
using System.Threading;

namespace AdvancedSettings.Communication
{
    /// <summary>
    /// Many public methods here return true on every path, so their bool result does not tell
    /// whether the printer call or the parse worked; the filled ref arguments are the only output
    /// in those cases.
    /// </summary>
    public class PrinterInterface
    {
        /// <summary>
        /// Marks a field of ZXPSerialNumber with its width in bits; it may only be placed on fields
        /// and only once per field.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
        sealed class BitfieldLengthAttribute : Attribute
        {
            uint length;
            public BitfieldLengthAttribute(uint length)
            {
                this.length = length;
            }

            public uint Length { get { return (length); } }
        }

        #region COMPILED_CODE

        /// <summary>
        /// Printer name passed to most JaguarInvoke calls as this.PrinterName; it is set once in
        /// the constructor and no method here reassigns it.
        /// </summary>
        private string PrinterName;
        /// <summary>
        /// Text for the first three characters of a formatted serial number, indexed by the 7-bit
        /// prefix field; it has 11 entries (indices 0 to 10), and SerialNumberToString falls back
        /// to entry 0 for any prefix of 11 or more.
        /// </summary>
        private string[] szPrefixes = {  "000", "06A", "06C", "06J", "10A", "10C", "10J", "12A", "12C", "12J", "Z9J" };

        /// <summary>
        /// Holds the four fields unpacked from a 32-bit serial number; the attribute widths 13 + 6
        /// + 6 + 7 add up to 32 and match the shifts and masks in SerialNumberToString, with Unit
        /// in the lowest bits and Prefix in the highest.
        /// </summary>
        public struct ZXPSerialNumber
        {
            [BitfieldLengthAttribute(13)]
            public uint Unit;

            [BitfieldLengthAttribute(6)]
            public uint Week;

            [BitfieldLengthAttribute(6)]
            public uint Year;

            [BitfieldLengthAttribute(7)]
            public uint Prefix;
        }

        /*******************************************************
        * Constructor
        *------------------------------------------------------*/
        public PrinterInterface(String _printername)
        {
            // Only stores the name; nothing is sent to the printer until a method is called.
            PrinterName = _printername;
        }


        /*******************************************************
        * SerialNumberToString
        *------------------------------------------------------*/
        public void SerialNumberToString(int SerialNumber, ref string wszSerialNumber)
        {
            // Unpacks the packed serial number and builds prefix text, a two-digit year, a
            // two-digit week and a five-digit unit; the result replaces whatever wszSerialNumber
            // held before.
            ZXPSerialNumber sNumber = new ZXPSerialNumber();

            // Each field is shifted down and masked: bits 25 to 31 give the prefix, 19 to 24 the
            // year, 13 to 18 the week and 0 to 12 the unit. Masking after the shift keeps every
            // field in its range even when SerialNumber is negative and the shift copies the sign
            // bit.
            sNumber.Prefix = (uint)(SerialNumber >> 25) & 0x7F;
            sNumber.Year = (uint)(SerialNumber >> 19) & 0x3F;
            sNumber.Week = (uint)(SerialNumber >> 13) & 0x3F;
            sNumber.Unit = (uint)(SerialNumber >> 0) & 0x1FFF;

            // Example: 146416850 is (4 << 25) + (23 << 19) + (17 << 13) + 1234, giving prefix 4,
            // year 23, week 17 and unit 1234, which formats as 10A231701234. A prefix such as 100
            // would use entry 0 instead.
            wszSerialNumber = szPrefixes[sNumber.Prefix < 11 ? sNumber.Prefix : 0];
            // Year and week are at most 63 with six bits each, so the two-digit formats pad small
            // values such as 5 to 05 and never produce more than two digits.
            wszSerialNumber += sNumber.Year.ToString("00");
            wszSerialNumber += sNumber.Week.ToString("D2");
            // The 13-bit unit is at most 8191, so D5 only pads with leading zeros and never yields
            // more than five digits.
            wszSerialNumber += sNumber.Unit.ToString("D5");
        }

        /*******************************************************
        * GetPrinterModel
        *------------------------------------------------------*/
        public bool GetPrinterModel(ref string printerModel)
        {
            // The capacity given to the builder is passed to GetXML alongside it as the size
            // argument.
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";

            XMLParser.PrinterIDInfo pIDInfo = new XMLParser.PrinterIDInfo();
            XMLParser.SetPrinterID printerIDSet = new XMLParser.SetPrinterID();

            try
            {
                // Get the printer ID information.
                JaguarInvoke.GetXML(this.PrinterName, "Get Printer ID", sb, 70240);
                strXML = sb.ToString();

                // With an empty reply nothing is parsed and the fixed fallback text becomes the
                // model.
                if (strXML.Length > 0)
                {
                    // Map the XML values into the structure information.
                    printerIDSet.GetPrinterIDInformation(strXML, ref pIDInfo);

                    // Store the printer name.
                    printerModel = pIDInfo.model;
                }
                else
                {
                    printerModel = "ZC Printer Drivers";
                }
            }
            catch (Exception e)
            {
                // Any exception from the call or the parse yields the same fallback text, so
                // printerModel is assigned on every path.
                printerModel = "ZC Printer Drivers";
            }

            // Returns true on every path; the model text is the only result.
            return true;
        }

        /*******************************************************
        * GetInformationDetails
        *------------------------------------------------------*/
        public int GetInformationDetails(ref StInformation argInformation, ref XMLParser.ZMGeneralStatus oGeneralStatus)
        {
            // Fills argInformation from a status query followed by printer ID, configuration,
            // capabilities and media status requests, in that order. The returned int is
            // printerStatus, which stays 0 unless ZMWGetPrinterStatus returns 1 and sets it.
            StringBuilder sb = new StringBuilder(70240);
            string strMsg = "";
            string strXML = "";
            XMLParser.PrinterIDInfo pIDInfo = new XMLParser.PrinterIDInfo();
            XMLParser.ConfigXMLParser configXML = new XMLParser.ConfigXMLParser();
            XMLParser.GeneralCapabilitiesXMLParser caps = new XMLParser.GeneralCapabilitiesXMLParser();
            XMLParser.ZMConfiguration sConfig = new XMLParser.ZMConfiguration();
            XMLParser.ZMCaps pCaps = new XMLParser.ZMCaps();
            XMLParser.SetPrinterID printerIDSet = new XMLParser.SetPrinterID();
            bool bError = false;
            int printerStatus = 0;
            int nWarning = 0;
            try
            {
                // Get the printer status.
                if (JaguarInvoke.ZMWGetPrinterStatus(PrinterName, ref printerStatus, ref nWarning) == 1)
                {
                    // The status code and warning become display text; bError comes back true for
                    // the codes PrinterstatusToString treats as errors, and the warning value is
                    // copied through unchanged.
                    argInformation.PrinterStatus = PrinterstatusToString(printerStatus, nWarning, ref bError);
                    oGeneralStatus.error = bError ? 1 : 0;
                    oGeneralStatus.warning = nWarning;
                }
                else
                {
                    // When the status call does not return 1 the printer is shown as offline and
                    // flagged as an error; the warning field is left as it was.
                    oGeneralStatus.error = 1;
                    argInformation.PrinterStatus = Properties.Resources.ResourceManager.GetString("IDS_STATUS_OFFLINE");
                }

                // Get the printer ID information.
                JaguarInvoke.GetXML(this.PrinterName, "Get Printer ID", sb, 70240);
                // The parsed printer ID supplies the model stored as PrinterName and, further
                // down, the serial number and firmware version.
                strXML = sb.ToString();

                // Map the XML values into the structure information.
                printerIDSet.GetPrinterIDInformation(strXML, ref pIDInfo);

                // Get the printer configuration.
                JaguarInvoke.GetXML(this.PrinterName, "Get Config", sb, 70240);
                // The parsed configuration supplies the cards-printed count, encoder settings,
                // wireless SSID and wired IPv4 address used below.
                strXML = sb.ToString();

                // Map the XML values into the structure information.
                configXML.ParseConfiguration(ref sConfig, ref strXML, ref strMsg);

                // Get the printer capabilities.
                JaguarInvoke.GetXML(this.PrinterName, "Get Caps", sb, 70240);
                // The parsed capabilities supply the side count, magnetic encoder type and wired
                // availability used below.
                strXML = sb.ToString();

                // Map the XML values into the structure information.
                caps.ParseCapabilities(strXML, ref pCaps, ref strMsg);

                // Store the printer name.
                argInformation.PrinterName = pIDInfo.model;

                /* If the serial number is not null, convert the serial number string to an integer
                and then call a function to convert the integer into a serial number that is easier
                to understand.*/
                Int32 nSerialNo = 0;

                // Serial number and firmware version are filled only when the ID reply carried a
                // serial number; otherwise both fields keep their previous values.
                if (pIDInfo.serialNumber != null && pIDInfo.serialNumber.Length > 0)
                {
                    // int.Parse throws on non-numeric text; the outer catch then shows the message
                    // and every field after this point stays unfilled.
                    nSerialNo = int.Parse(pIDInfo.serialNumber);
                    SerialNumberToString(nSerialNo, ref argInformation.SerialNo);
                    argInformation.FirmwareVersion = pIDInfo.fwVersion;
                }

                // Get the number of images left in the roll and the total number of images on the roll
                sb.Clear();
                // Status type 6 is requested for the application's current printer name rather
                // than this.PrinterName; the builder was cleared just before so only this reply is
                // read.
                JaguarInvoke.GetXMLWithType(((App)System.Windows.Application.Current).PrinterName, "Get Status", 6, sb, 70240, "Get Status");
                strXML = sb.ToString();

                // Total ribbon count, images remaining and the part number field are written
                // directly into argInformation through ref.
                XMLParser.MediaCapabilitiesXMLParser.ParseRibbonStatus(strXML,
                    ref argInformation.TotalRibbonCount, ref argInformation.nImagesRemaining, ref argInformation.ZebraPartNo);

                // Example: nImagesRemaining 150 and TotalRibbonCount 250 produce 150, a space, the
                // IDS_STR_OUTOF text, a space and 250.
                argInformation.ImagesRemaining = argInformation.nImagesRemaining.ToString() + " " +
                                Properties.Resources.ResourceManager.GetString("IDS_STR_OUTOF") + " " +
                                argInformation.TotalRibbonCount;

                // Store the total images printed.
                argInformation.TotalImagesPrinted = sConfig.numCardsPrinted;

                // Store whether or not the printer supports dual sided printing.
                argInformation.DualSide = (pCaps.printerSide == PrinterSides.SIDES_2) ? true : false;

                // Store whether or not a Contactless Smartcard is used.
                argInformation.ContactlessSmartcard = "";

                // The contactless text starts empty and collects one name per encoder above zero;
                // ContactlessToString maps codes 1 to 5 to names and anything else to No, which
                // ToUpper turns into NO.
                if (sConfig.internalEncoder.contactlessEncoder > 0)
                    argInformation.ContactlessSmartcard = ContactlessToString(sConfig.internalEncoder.contactlessEncoder).ToUpper();

                if (sConfig.internalEncoder.contactlessEncoder1 > 0)
                {
                    // A comma is added only when the first encoder already contributed a name.
                    // Example: encoders 1 and 3 give MIFARE,UHF; only the second encoder set to 4
                    // gives HF.
                    if (sConfig.internalEncoder.contactlessEncoder > 0)
                        argInformation.ContactlessSmartcard = argInformation.ContactlessSmartcard + ",";

                    argInformation.ContactlessSmartcard = argInformation.ContactlessSmartcard + ContactlessToString(sConfig.internalEncoder.contactlessEncoder1).ToUpper();
                }
                // With neither encoder above zero the localized IDS_STR_NO text is shown instead
                // of an empty string.
                if(argInformation.ContactlessSmartcard.Length == 0)
                    argInformation.ContactlessSmartcard = Properties.Resources.ResourceManager.GetString("IDS_STR_NO");

                // Store whether or not Contact Smartcard is used.
                if (sConfig.ContactStation)
                {
                    // A contact station takes priority over the internal contact encoder flag when
                    // choosing the displayed text; with neither set the text is IDS_STR_NO.
                    argInformation.ContactSmartcard = Properties.Resources.ResourceManager.GetString("IDS_SC_CONTACTSTATION");
                }
                else if (sConfig.internalEncoder.contactEncode)
                {
                    argInformation.ContactSmartcard = Properties.Resources.ResourceManager.GetString("IDS_STR_YES");
                }
                else
                {
                    argInformation.ContactSmartcard = Properties.Resources.ResourceManager.GetString("IDS_STR_NO");
                }

                // Store whether or not Magnetic is used.
                argInformation.MagneticEncoder = (pCaps.magEncoderType == MagEncoderType.MAG_TYPE_OFF) ? false : true;

                // Store the network name.
                if (pCaps.WiredAvailable == true)
                    argInformation.Network = Properties.Resources.ResourceManager.GetString("IDS_NK_WIRED");

                // Wireless counts as present when the configuration has a non-empty SSID. Its text
                // is appended after a slash to any text already in Network, such as the wired text
                // set just above; otherwise it becomes the whole value.
                if (sConfig.wireless.ssid != null && sConfig.wireless.ssid.Length > 0)
                {
                    if (argInformation.Network != null && argInformation.Network.Length > 0)
                        argInformation.Network = argInformation.Network + "/" + Properties.Resources.ResourceManager.GetString("IDS_NK_WIRELESS");
                    else
                        argInformation.Network = Properties.Resources.ResourceManager.GetString("IDS_NK_WIRELESS");
                }

                // Store the IP Address.
                if (sConfig.network.ipv4Address != null && sConfig.network.ipv4Address.Length > 0)
                    argInformation.strWiredIP = sConfig.network.ipv4Address;
                else
                    argInformation.strWiredIP = "0.0.0.0";
            }
            catch (Exception e)
            {
                // An exception stops filling at the failing step and shows its message; fields set
                // before that point keep their new values and printerStatus is still returned.
                MessageBox.Show(e.Message);
            }

            return printerStatus;
        }

        /*******************************************************
        * ContactlessToString
        *------------------------------------------------------*/
        private string ContactlessToString(int Contactless)
        {
            // Maps the encoder code from the configuration to a display name; only 1 to 5 are
            // known, and any other value, including 0, returns No.
            switch (Contactless)
            {
                case 1:
                    return "Mifare";
                case 2:
                    return "Felica";
                case 3:
                    return "UHF";
                case 4:
                    return "hf";
                case 5:
                    return "lf";
                default:
                    return "No";
            }
        }

        /*******************************************************
        * GetFirmwareDetail
        *------------------------------------------------------*/
        public bool GetFirmwareDetail(ref string strFWVersion)
        {
            // Copies the firmware version only when the ID reply has a serial number, matching the
            // condition in GetInformationDetails; otherwise strFWVersion is left unchanged. Errors
            // are shown in a message box and true is still returned.
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";

            XMLParser.PrinterIDInfo pIDInfo = new XMLParser.PrinterIDInfo();
            XMLParser.SetPrinterID printerIDSet = new XMLParser.SetPrinterID();

            try
            {
                // Get the printer ID information.
                JaguarInvoke.GetXML(this.PrinterName, "Get Printer ID", sb, 70240);
                strXML = sb.ToString();

                // Map the XML values into the structure information.
                printerIDSet.GetPrinterIDInformation(strXML, ref pIDInfo);

                if (pIDInfo.serialNumber != null && pIDInfo.serialNumber.Length > 0)
                {
                    strFWVersion = pIDInfo.fwVersion;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return true;
        }

        /*******************************************************
        * getWiredNetworkDetails
        *------------------------------------------------------*/
        public bool getWiredNetworkDetails(ref StWiredNetwork argWiredNetwork)
        {
            // Copies the wired settings from the parsed configuration into argWiredNetwork; the
            // MAC address comes from the top level of the configuration rather than its network
            // section. Any exception is swallowed, leaving whatever fields were already copied,
            // and true is returned.
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";
            string strMsg = "";
            XMLParser.ZMConfiguration sConfig = new XMLParser.ZMConfiguration();
            XMLParser.ConfigXMLParser configXML = new XMLParser.ConfigXMLParser();

            try
            {
                // Get the printer configuration.
                JaguarInvoke.GetXML(this.PrinterName, "Get Config", sb, 70240);
                strXML = sb.ToString();

                // Map the XML values into the structure information.
                configXML.ParseConfiguration(ref sConfig, ref strXML, ref strMsg);

                argWiredNetwork.bDHCP = sConfig.network.dhcpEnabled;
                argWiredNetwork.bSNMP = sConfig.network.snmpEnabled;
                argWiredNetwork.strIPAddress = sConfig.network.ipv4Address;
                argWiredNetwork.strSubnetMask = sConfig.network.netMask;
                argWiredNetwork.strGateway = sConfig.network.gateway;
                argWiredNetwork.strMACAddress = sConfig.macAddress;
            }
            catch (Exception ex)
            {
            }

            return true;
        }

        /*******************************************************
        * setWiredNetworkDetails
        *------------------------------------------------------*/
        public bool setWiredNetworkDetails(StWiredNetwork argWiredNetwork)
        {
            // Reads the current configuration first so the composed NETWORK section starts from
            // the printer's present values, then overwrites the six wired fields with the caller's
            // and sends the result.
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";
            string strMsg = "";
            XMLParser.ZMConfiguration sConfig = new XMLParser.ZMConfiguration();
            XMLParser.ConfigXMLParser configXML = new XMLParser.ConfigXMLParser();

            try
            {
                // Get the printer configuration.
                JaguarInvoke.GetXML(this.PrinterName, "Get Config", sb, 70240);
                strXML = sb.ToString();

                // Map the XML values into the structure information.
                configXML.ParseConfiguration(ref sConfig, ref strXML, ref strMsg);

                sConfig.network.dhcpEnabled = argWiredNetwork.bDHCP;
                sConfig.network.snmpEnabled = argWiredNetwork.bSNMP;
                sConfig.network.ipv4Address = argWiredNetwork.strIPAddress;
                sConfig.network.netMask = argWiredNetwork.strSubnetMask;
                sConfig.network.gateway = argWiredNetwork.strGateway;
                sConfig.macAddress = argWiredNetwork.strMACAddress;

                // Every ConfigXMLWriter in this class is created with the same false argument.
                XMLParser.ConfigXMLWriter configXMLWriter = new XMLParser.ConfigXMLWriter(false);

                // Only the NETWORK part of sConfig is composed; the output lands in strXML by ref
                // and is what SetXML sends.
                configXMLWriter.ComposeSetConfigXML(sConfig, XMLParser.ConfigXMLWriter.ConfigType.NETWORK, ref strXML, ref strMsg);

                // A SetXML result of 0 is the only case reported as false; an exception during the
                // fetch, parse, compose or send is swallowed and the method returns true.
                if (JaguarInvoke.SetXML(this.PrinterName, "Set Config", strXML, strXML.Length) == 0)
                {
                    return false;
                }
            }
            catch(Exception e)
            {
            }

            return true;
        }

        /*******************************************************
        * getWirelessNetworkDetails
        *------------------------------------------------------*/
        public bool getWirelessNetworkDetails(ref XMLParser.StWirelessNetwork argWirelessNetwork)
        {
            // Copies the wireless settings from the parsed configuration into the caller's
            // structure; the BSSID goes into strMACAddress, the numeric channel becomes text and
            // the security enum becomes one of the strings StringToWirelessSecurityEnum accepts.
            // Exceptions are swallowed and true is always returned.
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";
            string strMsg = "";
            XMLParser.ZMConfiguration sConfig = new XMLParser.ZMConfiguration();
            XMLParser.ConfigXMLParser configXML = new XMLParser.ConfigXMLParser();

            try
            {
                // Get the printer configuration.
                JaguarInvoke.GetXML(this.PrinterName, "Get Config", sb, 70240);
                strXML = sb.ToString();

                // Map the XML values into the structure information.
                configXML.ParseConfiguration(ref sConfig, ref strXML, ref strMsg);

                argWirelessNetwork.bWirelessRadio = sConfig.wireless.radioEnabled;
                argWirelessNetwork.bDHCP = sConfig.wireless.dhcpEnabled;
                argWirelessNetwork.bSNMP = sConfig.wireless.snmpEnabled;
                argWirelessNetwork.strIPAddress = sConfig.wireless.ipAddress;
                argWirelessNetwork.strSubnetMask = sConfig.wireless.netMask;
                argWirelessNetwork.strGateway = sConfig.wireless.gateway;
                argWirelessNetwork.strMACAddress = sConfig.wireless.bssid;
                argWirelessNetwork.strSecurity = WirelessSecurityEnumToString(sConfig.wireless.wirelessSecurity);
                argWirelessNetwork.strSSID = sConfig.wireless.ssid;
                argWirelessNetwork.strChannel = sConfig.wireless.channel.ToString();
                argWirelessNetwork.strWirelessBand = sConfig.wireless.wirelessBandPreference;
                argWirelessNetwork.strCountryCode = sConfig.wireless.countryCode;
            }
            catch (Exception ex)
            {
            }

            return true;
        }

        /// <summary>
        /// Turns a security enum into display text; WPA and WPA2 become WPA-PSK and WPA2-PSK, and
        /// any value not listed falls back to None. StringToWirelessSecurityEnum is its inverse for
        /// these six strings, so each listed value survives a round trip from enum to text and
        /// back.
        /// </summary>
        public string WirelessSecurityEnumToString(XMLParser.WirelessSecurityTypeEnum security)
        {
            switch (security)
            {
                case WirelessSecurityTypeEnum.NONE:
                    return ("None");

                case WirelessSecurityTypeEnum.WEP40:
                    return ("WEP40");

                case WirelessSecurityTypeEnum.WEP104:
                    return ("WEP104");

                case WirelessSecurityTypeEnum.WPA:
                    return ("WPA-PSK");

                case WirelessSecurityTypeEnum.WPA2:
                    return ("WPA2-PSK");

                case WirelessSecurityTypeEnum.WPA_EAP:
                    return ("WPA-EAP");
                default:
                    return ("None");
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so wpa2-psk maps to NONE while WPA2-PSK maps to
        /// WPA2; a null string also reaches the default.
        /// </summary>
        public XMLParser.WirelessSecurityTypeEnum StringToWirelessSecurityEnum(string security)
        {
            // Only these six strings are recognized. Any other string maps to NONE.
            switch (security)
            {
                case "None":
                    return XMLParser.WirelessSecurityTypeEnum.NONE;

                case "WEP40":
                    return XMLParser.WirelessSecurityTypeEnum.WEP40;

                case "WEP104":
                    return XMLParser.WirelessSecurityTypeEnum.WEP104;

                case "WPA-PSK":
                    return XMLParser.WirelessSecurityTypeEnum.WPA;

                case "WPA2-PSK":
                    return XMLParser.WirelessSecurityTypeEnum.WPA2;

                case "WPA-EAP":
                    return XMLParser.WirelessSecurityTypeEnum.WPA_EAP;

                default:
                    return XMLParser.WirelessSecurityTypeEnum.NONE;
            }
        }

        /*******************************************************
        * setWirelessNetworkDetails
        *------------------------------------------------------*/
        public bool setWirelessNetworkDetails(XMLParser.StWirelessNetwork argWirelessNetwork)
        {
            // Uses the same read, overwrite and compose pattern as the wired setter but for the
            // wireless section, including the key, the EAP credentials and the security type
            // converted back from its display string.
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";
            string strMsg = "";
            XMLParser.ZMConfiguration sConfig = new XMLParser.ZMConfiguration();
            XMLParser.ConfigXMLParser configXML = new XMLParser.ConfigXMLParser();
            XMLParser.ConfigXMLWriter configXMLWriter = new XMLParser.ConfigXMLWriter(false);

            try
            {
                // Get the printer configuration.
                JaguarInvoke.GetXML(this.PrinterName, "Get Config", sb, 70240);
                strXML = sb.ToString();

                // Map the XML values into the structure information.
                configXML.ParseConfiguration(ref sConfig, ref strXML, ref strMsg);
                sConfig.wireless.radioEnabled = argWirelessNetwork.bWirelessRadio;
                sConfig.wireless.dhcpEnabled = argWirelessNetwork.bDHCP;
                sConfig.wireless.snmpEnabled = argWirelessNetwork.bSNMP;
                sConfig.wireless.ipAddress = argWirelessNetwork.strIPAddress;
                sConfig.wireless.netMask = argWirelessNetwork.strSubnetMask;
                sConfig.wireless.gateway = argWirelessNetwork.strGateway;
                sConfig.wireless.bssid = argWirelessNetwork.strMACAddress;
                sConfig.wireless.wirelessKey = argWirelessNetwork.strPassword;
                sConfig.wireless.ssid = argWirelessNetwork.strSSID;
                sConfig.wireless.wirelessSecurity = StringToWirelessSecurityEnum(argWirelessNetwork.strSecurity);
                sConfig.wireless.wirelessBandPreference = argWirelessNetwork.strWirelessBand;
                sConfig.wireless.strUsername = argWirelessNetwork.strUsername;
                sConfig.wireless.strPassword = argWirelessNetwork.strEAPPassword;
                sConfig.wireless.strEAP = argWirelessNetwork.strEAP;
                sConfig.wireless.strAut = argWirelessNetwork.strAut;
                sConfig.wireless.strAnonymous = argWirelessNetwork.strAnonymous;
                sConfig.wireless.strPrivateKeyPassword = argWirelessNetwork.strPrivateKeyPassword;

                // The country code is sent only when both values are non-null and differ; every
                // other case sets it to empty. Example: printer US and caller CA keeps CA; printer
                // US and caller US clears it to empty.
                if (sConfig.wireless.countryCode != null && argWirelessNetwork.strCountryCode != null
                    && sConfig.wireless.countryCode.CompareTo(argWirelessNetwork.strCountryCode) != 0)
                {
                    sConfig.wireless.countryCode = argWirelessNetwork.strCountryCode;
                }
                else
                    sConfig.wireless.countryCode = "";

                // set new configuration
                configXMLWriter.ComposeSetConfigXML(sConfig,
                        XMLParser.ConfigXMLWriter.ConfigType.WIRELESS, ref strXML, ref strMsg);
                    // Only an exception makes this method return false; the SetXML result does not
                    // change the return value.
                    JaguarInvoke.SetXML(this.PrinterName, "Set Config", strXML, strXML.Length);

                // restart printer to make it take affect
                JaguarInvoke.OutputDebugString("5 seconds delay");
                // Thread.Sleep blocks the calling thread for the full 5 seconds between sending
                // the configuration and requesting the reset.
                System.Threading.Thread.Sleep(5000);
                JaguarInvoke.ZMWResetPrinter(PrinterName, 4);                
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }

        /*******************************************************
        * DisconnectAccessPoint
        *------------------------------------------------------*/
        public bool DisconnectAccessPoint()
        {
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";

            // A fixed fragment sets the wireless SSID and security to none with an empty key; the
            // current configuration is not read first, and true is returned whatever SetXML
            // reports.
            strXML = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                    "<configuration>" +
                    "<wireless>" +
                    "<ssid>none</ssid>" +
                    "<security>none</security>" +
                    "<key></key>" +
                    "</wireless>" +
                    "</configuration>";
            
            JaguarInvoke.SetXML(this.PrinterName, "Set Config", strXML, strXML.Length);

            return true;
        }

        /// <summary>
        /// Replaces the whole wireless section of the printer's current configuration with the one
        /// from oConfig, sends it and resets the printer. Unlike setWirelessNetworkDetails there is
        /// no pause before the reset; true is returned after the reset call and false if any step
        /// throws.
        /// </summary>
        public bool SetAccessPointXML(ZMConfiguration oConfig)
        {
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";
            string strMsg = "";
            ZMConfiguration sConfig = new ZMConfiguration();
            ConfigXMLParser configXML = new ConfigXMLParser();
            ConfigXMLWriter configXMLWriter = new ConfigXMLWriter(false);

            try
            {
                // Get the printer configuration.
                JaguarInvoke.GetXML(this.PrinterName, "Get Config", sb, 70240);
                strXML = sb.ToString();

                // Map the XML values into the structure information.
                configXML.ParseConfiguration(ref sConfig, ref strXML, ref strMsg);
                // Once parsed, the fetched configuration text is no longer needed, so strXML is
                // emptied before it is handed to the writer by ref.
                strXML = "";
                sConfig.wireless = oConfig.wireless;
                sConfig.wireless.radioEnabled = oConfig.wireless.radioEnabled;
                // set new configuration
                configXMLWriter.ComposeSetConfigXML(sConfig,
                        ConfigXMLWriter.ConfigType.WIRELESS, ref strXML, ref strMsg);

                JaguarInvoke.OutputDebugString(strXML);
                JaguarInvoke.SetXML(this.PrinterName, "Set Config", strXML, strXML.Length);
                
                // restart printer to make it take affect
                JaguarInvoke.ZMWResetPrinter(PrinterName, 4);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /*******************************************************
        * GetBluetoothDetails
        *------------------------------------------------------*/
        public bool GetBluetoothDetails(ref StBluetooth argBluetooth)
        {
            return true;
        }

        /*******************************************************
        * GetSensorDetails
        *------------------------------------------------------*/
        public bool GetSensorDetails(ref XMLParser.SensorValue argSensors)
        {
            // Requests status type 7, writes the raw reply to debug output and lets SensorStates
            // fill argSensors; any exception is swallowed and true is returned.
            string strXML = "";
            try
            {
                StringBuilder sb = new StringBuilder(70240);
                JaguarInvoke.GetXMLWithType(PrinterName, "Get Status", 7, sb, 70240, "Get Status");
                strXML = sb.ToString();

                JaguarInvoke.OutputDebugString(strXML);
                XMLParser.SensorStates objSensorStates = new XMLParser.SensorStates();
                objSensorStates.ParseSensorXML(strXML, ref argSensors);
            }
            catch (Exception ex)
            {
            }

            return true;
        }

        /*******************************************************
        * GetOCPSettings
        *------------------------------------------------------*/
        public bool GetOCPSettings(ref string strlanguage, ref int nContrast,
            ref bool bKioskMode, ref bool bRibbonSyncPowerUp, ref bool bDecrementSyncPowerUp,
            ref int nEncoder, ref bool bErrorControl)
        {
            // Reads the configuration and hands back the panel language name, LCD contrast, kiosk
            // mode, the two power-up sync flags, the encoder comms channel and an error-control
            // flag. Outputs not yet set when an exception occurs keep their previous values, and
            // true is returned in every case.
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";
            string strMsg = "";
            XMLParser.ZMConfiguration sConfig = new XMLParser.ZMConfiguration();
            XMLParser.ConfigXMLParser configXML = new XMLParser.ConfigXMLParser();

            try
            {
                // Get the printer configuration.
                JaguarInvoke.GetXML(this.PrinterName, "Get Config", sb, 70240);
                strXML = sb.ToString();

                // Map the XML values into the structure information.
                configXML.ParseConfiguration(ref sConfig, ref strXML, ref strMsg);

                strlanguage = sConfig.ocpLanguage.name;
                nContrast = sConfig.lcdContrast.val;
                bKioskMode = sConfig.KioskMode;
                bRibbonSyncPowerUp = sConfig.bRibbonSyncEnable;
                bDecrementSyncPowerUp = sConfig.bDecrementSyncEnable;
                nEncoder = sConfig.internalEncoder.commsChannel;
                // bErrorControl is true only for IDLE; SetOCPSettings writes IDLE for true and
                // ABORT for false, so any other stored value reads as false here and becomes ABORT
                // if written back.
                bErrorControl = (sConfig.controlValue == XMLParser.ErrorControl.IDLE) ? true : false;
            }
            catch (Exception ex)
            {
            }

            return true;
        }

        /*******************************************************
        * SetOCPSettings
        *------------------------------------------------------*/
        public bool SetOCPSettings(string strlanguage, int nIndex,
            bool bKioskMode, bool bRibbonSyncPowerUp, bool bDecrementSyncPowerUp,
            int nEncoder, bool bErrorControl)
        {
            // Writes the values GetOCPSettings reads, plus the language type index nIndex, into
            // the current configuration and sends the composed sections.
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";
            string strMsg = "";
            XMLParser.ZMConfiguration sConfig = new XMLParser.ZMConfiguration();
            XMLParser.ConfigXMLParser configXML = new XMLParser.ConfigXMLParser();
            XMLParser.ConfigXMLWriter configXMLWriter = new XMLParser.ConfigXMLWriter(false);

            try
            {
                // Get the printer configuration.
                JaguarInvoke.GetXML(this.PrinterName, "Get Config", sb, 70240);
                strXML = sb.ToString();

                // Map the XML values into the structure information.
                configXML.ParseConfiguration(ref sConfig, ref strXML, ref strMsg);

                sConfig.ocpLanguage.name = strlanguage;
                sConfig.ocpLanguage.type = nIndex;
                if (bErrorControl)
                    sConfig.controlValue = XMLParser.ErrorControl.IDLE;
                else
                    sConfig.controlValue = XMLParser.ErrorControl.ABORT;

                sConfig.KioskMode = bKioskMode;
                sConfig.bRibbonSyncEnable = bRibbonSyncPowerUp;
                sConfig.bDecrementSyncEnable = bDecrementSyncPowerUp;

                sConfig.internalEncoder.commsChannel = nEncoder;

                // An encoder channel above zero adds the EXTERNAL_ENCODER section to MEDIA and
                // OCP; with 0 or less only MEDIA and OCP are composed. The section types are
                // combined with a bitwise or.
                if (nEncoder > 0)
                    configXMLWriter.ComposeSetConfigXML(sConfig,
                        ConfigXMLWriter.ConfigType.MEDIA | ConfigXMLWriter.ConfigType.OCP | ConfigXMLWriter.ConfigType.EXTERNAL_ENCODER,
                        ref strXML, ref strMsg);
                else
                    configXMLWriter.ComposeSetConfigXML(sConfig,
                        ConfigXMLWriter.ConfigType.MEDIA | ConfigXMLWriter.ConfigType.OCP,
                        ref strXML, ref strMsg);

                JaguarInvoke.OutputDebugString("Set configuration");
                JaguarInvoke.OutputDebugString(strXML);

                // Only an exception makes the method return false; the SetXML result does not
                // change the return value.
                JaguarInvoke.SetXML(this.PrinterName, "Set Config", strXML, strXML.Length);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /*******************************************************
        * SavePrinterSettings
        *------------------------------------------------------*/
        public bool SavePrinterSettings(string strFilename)
        {
            // Fetches printer ID, configuration and capabilities, then writes them to the file in
            // the order configuration, capabilities, printer ID, followed by a printer_serialno
            // element holding the application's serial number. RestorePrinterSettings depends on
            // this order when it cuts the file apart. There is no try block, so call or file
            // errors reach the caller.
            StringBuilder sb = new StringBuilder(70240);
            string strConXML = "";
            string strCapXML = "";
            string strPrintXML = "";

            JaguarInvoke.GetXML(this.PrinterName, "Get Printer ID", sb, 70240);
            strPrintXML = sb.ToString();

            JaguarInvoke.GetXML(this.PrinterName, "Get Config", sb, 70240);
            strConXML = sb.ToString();

            JaguarInvoke.GetXML(this.PrinterName, "Get Caps", sb, 70240);
            strCapXML = sb.ToString();

            // This StreamWriter constructor creates the file or overwrites an existing one.
            StreamWriter writetext = new StreamWriter(strFilename);
            writetext.Write(strConXML);
            writetext.Write(strCapXML);
            writetext.Write(strPrintXML);

            writetext.Write("<printer_serialno>");
            writetext.Write(((App)System.Windows.Application.Current).PrinterSerialNo);
            writetext.Write("</printer_serialno>");
            writetext.Close();

            return true;
        }

        /*******************************************************
        * RestorePrinterSettings
        *------------------------------------------------------*/
        public bool RestorePrinterSettings(string strFilename)
        {
            // Returns true if the configuration part or the printer ID part was sent; sending only
            // the capabilities part leaves it false.
            bool bRetVal = false;
            string strXML = "";
            string strSendXML = "";
            string strCapXML = "";
            string strPrintXML = "";

            StreamReader fReader = new System.IO.StreamReader(strFilename);
            strXML = fReader.ReadToEnd();
            fReader.Close();

            // The configuration part is sent only when a capabilities tag is found after the first
            // character; a position of 0 or -1 skips it.
            int nCapabilityPos = strXML.IndexOf("<capabilities>");
            int nEnd;
            if (nCapabilityPos > 0)
            {
                nEnd = strXML.IndexOf("</configuration>");

                if (nEnd > 0)
                {
                    // Adds 16, the length of </configuration>, so the substring ends just after
                    // the closing tag. Example: a tag starting at index 1000 gives nEnd 1016, and
                    // characters 0 to 1015 are sent as the configuration.
                    nEnd += 16;
                    strSendXML = strXML.Substring(0, nEnd);

                    JaguarInvoke.SetXML(this.PrinterName, "Set Config", strSendXML, strSendXML.Length);
                    bRetVal = true;
                }
            }
            // Check whether capability is written or not
            int nCapabilityEnds = strXML.IndexOf("</capabilities>");
            if (nCapabilityEnds > 0)
            {
                // Adds 15, the length of </capabilities>; the capabilities part runs from its
                // opening tag to just after this closing tag. Example: opening tag at 1016 and
                // closing tag at 3000 give nCapabilityEnds 3015 and a 1999-character substring.
                nCapabilityEnds += 15;
                strCapXML = strXML.Substring(nCapabilityPos, nCapabilityEnds - nCapabilityPos);
                JaguarInvoke.SetXML(this.PrinterName, "Set Capabilities", strCapXML, strCapXML.Length);
            }

            if (nCapabilityEnds > 0)
            {
                // The printer ID part runs from the first character after </capabilities> to just
                // after </printer_id>, whose length 13 is added. Example: capabilities ending at
                // 3015 and the tag at 4000 give nEnds 4013 and a 998-character part; the trailing
                // printer_serialno element is never sent.
                int nEnds = strXML.IndexOf("</printer_id>");

                if (nEnds > 0)
                {
                    nEnds += 13;
                    strPrintXML = strXML.Substring(nCapabilityEnds, nEnds - nCapabilityEnds);
                    JaguarInvoke.SetXML(this.PrinterName, "Set Printer ID", strPrintXML, strPrintXML.Length);
                    bRetVal = true;
                }
            }

            return bRetVal;
        }

        /*******************************************************
        * GetMediaStatus
        *------------------------------------------------------*/
        public bool GetMediaStatus(int nPanelRemaining, int nPanelCount)
        {
            StringBuilder sb = new StringBuilder(70240);
            
            try
            {
                JaguarInvoke.GetXMLWithType(PrinterName, "Get Status", 6, sb, 70240, "Get Status");
                string strXML = sb.ToString();
            }
            catch (Exception ex)
            {
            }

            return true;
        }

        /*******************************************************
        * GetPrinterStatus
        *------------------------------------------------------*/
        public bool GetPrinterStatus(ref XMLParser.ZMGeneralStatus generalStatus)
        {
            // Requests the GetStatusGeneral document and parses it into generalStatus. On any
            // exception the status is set to OFFLINE and false is returned; otherwise true,
            // whatever the parse found.
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";

            XMLParser.GeneralStatusParser statusXML = new XMLParser.GeneralStatusParser();
            try
            {
                JaguarInvoke.GetXML(PrinterName, "GetStatusGeneral", sb, 70240);
                strXML = sb.ToString();                

                statusXML.ParseXML(strXML, ref generalStatus);
            }
            catch (Exception ex)
            {
                generalStatus.status = ZMPrinterStatus.OFFLINE;
                return false;
            }

            return true;
        }

        /*******************************************************
        * PrinterstatusToString
        *------------------------------------------------------*/
        public static string PrinterstatusToString(int nErrorCode, int Warning, ref bool bError)
        {
            // Codes above 38 skip the enum switch and use JaguarError text with bError true. Codes
            // up to 38 are cast to ZMPrinterStatus; listed statuses return resource text with
            // bError false, except OFFLINE and ERROR_TEMPERATURE, which set it. Any code with no
            // case falls to the default, which also sets bError and uses JaguarError text.
            JaguarInvoke.OutputDebugString("PrintingPreferences - Mainwindow - PrinterstatusToString - Enter");

            if (nErrorCode > 38)
            {
                bError = true;
                return JaguarError.GetErrorString(nErrorCode);
            }
            else bError = false;
            switch ((ZMPrinterStatus)nErrorCode)
            {
                case ZMPrinterStatus.INITIALIZING:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_INIT");
                case ZMPrinterStatus.IDLE:
                    // IDLE, STANDBY and STAND_BY_STANDING_BY show the warning's error text instead
                    // of their normal text whenever Warning is non-zero, while bError stays false.
                    // Example: IDLE with Warning 0 gives the IDS_STATUS_READY text; IDLE with a
                    // non-zero warning gives JaguarError.GetErrorString of that warning.
                    return (Warning == 0) ? Properties.Resources.ResourceManager.GetString("IDS_STATUS_READY") : JaguarError.GetErrorString(Warning);
                case ZMPrinterStatus.HEATING:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_HEATING");
                case ZMPrinterStatus.STANDBY:
                    return (Warning == 0) ? Properties.Resources.ResourceManager.GetString("IDS_STATUS_STANDBY") : JaguarError.GetErrorString(Warning);
                case ZMPrinterStatus.CARD_PRINT:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_PRINTING");
                case ZMPrinterStatus.OFFLINE:
                    bError = true;
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_OFFLINE");
                case ZMPrinterStatus.CANCELING:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_CANCELING");                    
                case ZMPrinterStatus.ERROR_TEMPERATURE:
                    bError = true;
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_TEMPOUT");
                // The magnetic, contact and contactless failures, calibration required and empty
                // input all return their resource text but leave bError false.
                case ZMPrinterStatus.ERROR_MAG_FAIL:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_MAGOP");
                case ZMPrinterStatus.ERROR_CONTACT_FAIL:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_CONTACTOP");
                case ZMPrinterStatus.ERROR_CONTACTLESS_FAIL:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_CONTACTLESSOP");
                case ZMPrinterStatus.ERROR_CALIBRATION_REQ:
                    return Properties.Resources.ResourceManager.GetString("IDS_DIAGNOSTICS");
                case ZMPrinterStatus.ERROR_INPUT_EMPTY:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_INSERTCARD");
                case ZMPrinterStatus.PAUSING:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_PAUSING");
                case ZMPrinterStatus.PAUSED:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_PAUSED");
                case ZMPrinterStatus.OTHER:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_PRINTERERROR");
                case ZMPrinterStatus.STAND_BY_STANDING_BY:
                    return (Warning == 0) ? Properties.Resources.ResourceManager.GetString("IDS_STATUS_CARDREADY") : JaguarError.GetErrorString(Warning);
                case ZMPrinterStatus.CLEANING:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_CLEANING");
                case ZMPrinterStatus.FIRMWARE_UPGRADE:
                    return Properties.Resources.ResourceManager.GetString("IDS_STATUS_FIRMWARE_UPGRADE");
                default:
                    bError = true;
                    return JaguarError.GetErrorString(nErrorCode);
            }
        }

        /*******************************************************
        * SaveWirelessXML
        *------------------------------------------------------*/
        public bool SaveWirelessXML(XMLParser.StWirelessNetwork argWirelessNetwork)
        {
            // Builds a wireless configuration from the printer's current settings overlaid with
            // the caller's values, asks the user for a file, writes the composed XML there and
            // encrypts it. Nothing is sent to the printer.
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";
            string strMsg = "";
            XMLParser.ZMConfiguration sConfig = new XMLParser.ZMConfiguration();
            XMLParser.ConfigXMLParser configXML = new XMLParser.ConfigXMLParser();
            XMLParser.ConfigXMLWriter configXMLWriter = new XMLParser.ConfigXMLWriter(false);

            try
            {
                // Get the printer configuration.
                JaguarInvoke.GetXML(this.PrinterName, "Get Config", sb, 70240);
                strXML = sb.ToString();

                // Map the XML values into the structure information.
                configXML.ParseConfiguration(ref sConfig, ref strXML, ref strMsg);

                sConfig.wireless.radioEnabled = argWirelessNetwork.bWirelessRadio;
                sConfig.wireless.dhcpEnabled = argWirelessNetwork.bDHCP;
                sConfig.wireless.snmpEnabled = argWirelessNetwork.bSNMP;
                sConfig.wireless.ipAddress = argWirelessNetwork.strIPAddress;
                sConfig.wireless.netMask = argWirelessNetwork.strSubnetMask;
                sConfig.wireless.gateway = argWirelessNetwork.strGateway;
                sConfig.wireless.bssid = argWirelessNetwork.strMACAddress;
                sConfig.wireless.wirelessKey = argWirelessNetwork.strPassword;
                sConfig.wireless.wirelessSecurity = StringToWirelessSecurityEnum(argWirelessNetwork.strSecurity);
                sConfig.wireless.ssid = argWirelessNetwork.strSSID;
                // int.Parse throws on an empty or non-numeric channel; the outer catch swallows
                // it, so no dialog appears and true is still returned.
                sConfig.wireless.channel = int.Parse(argWirelessNetwork.strChannel);
                sConfig.wireless.wirelessBandPreference = argWirelessNetwork.strWirelessBand;
                sConfig.wireless.strUsername = argWirelessNetwork.strUsername;
                sConfig.wireless.strPassword = argWirelessNetwork.strEAPPassword;
                sConfig.wireless.strEAP = argWirelessNetwork.strEAP;
                sConfig.wireless.strAut = argWirelessNetwork.strAut;
                sConfig.wireless.strAnonymous = argWirelessNetwork.strAnonymous;
                // A non-empty country code is cleared before composing, so the saved file carries
                // an empty code; a null code stays null.
                if (sConfig.wireless.countryCode != null)
                {
                    if (sConfig.wireless.countryCode.Length > 0)
                        sConfig.wireless.countryCode = "";
                }

                // set new configuration
                configXMLWriter.ComposeSetConfigXML(sConfig,
                    XMLParser.ConfigXMLWriter.ConfigType.WIRELESS, ref strXML, ref strMsg);

                JaguarInvoke.OutputDebugString("Save wireless configuration");

                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

                dlg.Title = "Enter a filename to save access point settings";
                dlg.Filter = "Printer configuration files (*.xml)|*.xml|All files (*.*)|*.*";
                // The dialog starts in a Config folder under the all-users profile directory.
                dlg.InitialDirectory = ((string)Environment.GetEnvironmentVariable("ALLUSERSPROFILE")) + "\\ZC Printer Drivers\\Config\\";

                // Show save file dialog box
                Nullable<bool> result = dlg.ShowDialog();

                // Process save file dialog box results
                if (result == true && strXML.Length > 0)
                {
                    // Writing, encryption and the success message share this inner try, so a
                    // failure in any of them shows its message in an error box and does not reach
                    // the outer catch.
                    try
                    {
                        // Write the data entered into a file.
                        StreamWriter writetext = new StreamWriter(dlg.FileName);
                        writetext.Write(strXML);
                        writetext.Close();

                        // set encrypt/decrypt key
                        string strKey = "<FILE_ENCRYPTION_KEY>";
                        // The file is encrypted after the writer is closed, with the same key
                        // string RestoreWirelessXML uses to decrypt it.
                        JaguarInvoke.ZMWEncryptFile(strKey, dlg.FileName);

                        MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_ACCESS_POINT_INFO_SAVE_SUCCESS"),
                            ((App)System.Windows.Application.Current).PrinterName,
                                MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    catch (Exception ex)
                    {
                        /* Display saving error information */
                        MessageBox.Show(ex.Message, ((App)System.Windows.Application.Current).PrinterName,
                                MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
            }

            // True is returned even when the user cancels or the composed XML is empty.
            return true;
        }

        /*******************************************************
        * RestoreWirelessXML
        *------------------------------------------------------*/
        public bool RestoreWirelessXML(ref XMLParser.StWirelessNetwork argWirelessNetwork)
        {
            // Lets the user pick a saved file, reads its wireless settings and copies them into
            // argWirelessNetwork; nothing is sent to the printer. Returns false on cancel, on a
            // file whose parsed SSID is empty, or on a parse exception, each failure except cancel
            // with an error box.
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Title = AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_SELECT_RESTORE_FILE");
            dlg.Filter = "Printer configuration files (*.xml)|*.xml|All files (*.*)|*.*";
            dlg.InitialDirectory = ((string)Environment.GetEnvironmentVariable("ALLUSERSPROFILE")) + "\\ZC Printer Drivers\\Config\\";

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true && dlg.FileName.Length > 0)
            {
                string strKey;
                StreamReader fReader;
                StringBuilder sb = new StringBuilder(70240);
                string strXML = "";
                string strMsg = "";
                ZMConfiguration sConfig = new ZMConfiguration();
                ConfigXMLParser configXML = new ConfigXMLParser();

                // decrypt with key
                strKey = "<FILE_ENCRYPTION_KEY>";
                // Decryption, reading and encryption run in that order with the key
                // SaveWirelessXML used; these steps are outside the try, so an error here reaches
                // the caller.
                JaguarInvoke.ZMWDecryptFile(strKey, dlg.FileName);

                fReader = new System.IO.StreamReader(dlg.FileName);
                strXML = fReader.ReadToEnd();
                fReader.Close();

                JaguarInvoke.ZMWEncryptFile(strKey, dlg.FileName);

                JaguarInvoke.OutputDebugString(strXML);

                try
                {
                    configXML.ParseConfiguration(ref sConfig, ref strXML, ref strMsg);

                    // A non-empty SSID is the test for a usable file; a file without one is
                    // treated as a failed load and argWirelessNetwork is left untouched.
                    if (sConfig.wireless.ssid != null && sConfig.wireless.ssid.Length > 0)
                    {
                        argWirelessNetwork.bWirelessRadio = sConfig.wireless.radioEnabled;
                        argWirelessNetwork.bDHCP = sConfig.wireless.dhcpEnabled;
                        argWirelessNetwork.bSNMP = sConfig.wireless.snmpEnabled;
                        argWirelessNetwork.strIPAddress = sConfig.wireless.ipAddress;
                        argWirelessNetwork.strSubnetMask = sConfig.wireless.netMask;
                        argWirelessNetwork.strGateway = sConfig.wireless.gateway;
                        argWirelessNetwork.strMACAddress = sConfig.wireless.bssid;
                        argWirelessNetwork.strSSID = sConfig.wireless.ssid;
                        argWirelessNetwork.strWirelessBand = sConfig.wireless.wirelessBandPreference;
                        argWirelessNetwork.strChannel = sConfig.wireless.channel.ToString();
                        argWirelessNetwork.strPassword = sConfig.wireless.wirelessKey;
                        argWirelessNetwork.strSecurity = WirelessSecurityEnumToString(sConfig.wireless.wirelessSecurity);
                        argWirelessNetwork.strUsername = sConfig.wireless.strUsername;
                        argWirelessNetwork.strEAPPassword = sConfig.wireless.strPassword;
                        argWirelessNetwork.strEAP = sConfig.wireless.strEAP;
                        argWirelessNetwork.strAut = sConfig.wireless.strAut;
                        argWirelessNetwork.strAnonymous = sConfig.wireless.strAnonymous;
                        
                        MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_ACCESSPOINT_INFO_LOAD_SUCCESS")
                            , ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_ACCESSPOINT_INFO_LOAD_FAILED")
                            , ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);

                        return false;
                    }
                }
                catch (Exception ex)
                {
                   MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_ACCESSPOINT_INFO_LOAD_FAILED")
                        , ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);

                    return false;
                }


            }
            else
            {
                // Cancel the restore function.
                return false;
            }

            return true;
        }

        /*******************************************************
        * ScanAccessPoint
        *------------------------------------------------------*/
        public bool ScanAccessPoint(ref XMLParser.WirelessAccessPoint argAp)
        {
            // Turns on the radio scan, waits 2 seconds on the calling thread, then requests status
            // type 14 for the application's current printer and parses the access point list from
            // it.
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";
            string strMsg = "";

            JaguarInvoke.SetWirelessRadioScan(((App)System.Windows.Application.Current).PrinterName, true);

            // Get SSID, Channel, BSSID
            System.Threading.Thread.Sleep(2000);
            JaguarInvoke.GetXMLWithType(((App)System.Windows.Application.Current).PrinterName, "Get Status", 14, sb, 70240, "Get Status");
            strXML = sb.ToString();

            XMLParser.ConfigXMLParser configXML = new XMLParser.ConfigXMLParser();

            if (strXML.Length > 0)
            {
                // Parsing runs twice: the first pass with pAP null, then an array sized from
                // nAccessPoint is given to the second pass to fill. Example: nAccessPoint 3 after
                // the first pass gives a 3-element array for the second.
                argAp.pAP = null;
                configXML.ParseWirelessAP(ref argAp, ref strXML, ref strMsg);

                argAp.pAP = new XMLParser.WAccessPoint[argAp.nAccessPoint];

                configXML.ParseWirelessAP(ref argAp, ref strXML, ref strMsg);

                return true;
            }

            // An empty reply returns false without parsing, leaving argAp unchanged.
            return false;
        }

        /*******************************************************
        * GetSecurityValues
        *------------------------------------------------------*/
        public bool GetSecurityValues(ref StSecurity argSecurity)
        {
            // The three security fields are filled in place through ref; true is returned whatever
            // the call reports.
            JaguarInvoke.GetSecurityStatus(PrinterName, ref argSecurity.PassPhrase, ref argSecurity.DataEnc, ref argSecurity.HostAuth);
            return true;
        }

        /*******************************************************
        * GetPrinterStatus
        *------------------------------------------------------*/
        public int GetPrinterStatus(ref string strStatus, ref XMLParser.ZMGeneralStatus oGeneralStatus)
        {
            // Queries the application's current printer, not this.PrinterName, and returns
            // printerStatus, which starts at 0. strStatus is set only when ZMWGetPrinterStatus
            // returns 1 and otherwise keeps its value; oGeneralStatus is not written and the error
            // flag is discarded.
            JaguarInvoke.OutputDebugString("Before Get XML");

            int printerStatus = 0;
            int nWarning = 0;

            if (JaguarInvoke.ZMWGetPrinterStatus(((App)System.Windows.Application.Current).PrinterName, ref printerStatus, ref nWarning) == 1)
            {
                bool bErr = false;
                JaguarInvoke.OutputDebugString("Inside parser");

                strStatus = PrinterstatusToString(printerStatus, nWarning, ref bErr);
            }

            JaguarInvoke.OutputDebugString("Exit status");
            return printerStatus;
        }

        /*******************************************************
        * getWirelessChannelList
        *------------------------------------------------------*/
        public bool getWirelessChannelList(ref List<string> argChannelList)
        {
            // Reads the configuration, lets the parser produce a comma-separated channel list and
            // splits it; for example 1,6,11 gives three entries, and an empty string gives one
            // empty entry. Exceptions are swallowed, leaving the list as passed in, and true is
            // returned.
            StringBuilder sb = new StringBuilder(70240);
            string strXML = "";
            string strMsg = "";

            XMLParser.ConfigXMLParser configXML = new XMLParser.ConfigXMLParser();

            try
            {
                // Get the printer configuration.
                JaguarInvoke.GetXML(this.PrinterName, "Get Config", sb, 70240);
                strXML = sb.ToString();

                string channelList = string.Empty;
                configXML.ParseWirelessChannaelList(ref channelList, ref strXML, ref strMsg);
                argChannelList = channelList.Split(',').ToList();

            }
            catch (Exception ex)
            {
            }

            return true;
        }
#endregion
    }
}
