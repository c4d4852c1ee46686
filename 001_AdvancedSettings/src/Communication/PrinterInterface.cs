/*
 * Wraps one printer, named at construction, behind methods that read and change its settings
 * through JaguarInvoke calls. Readers fetch an XML reply by request name ("Get Printer ID", "Get
 * Config", "Get Caps", or a typed "Get Status"), hand it to a parser that fills a configuration or
 * status structure, and copy the wanted fields into the caller's ref structure. Setters fetch and
 * parse the current configuration, overwrite only the fields the caller supplies, have
 * ConfigXMLWriter compose the chosen parts, and send the result as "Set Config"; several then wait
 * five seconds and reset the printer. Each method builds its own buffers and parsers. The only
 * state carried between calls is the printer name and the prefix table, though a few calls use the
 * application's printer name instead. Several methods swallow exceptions and return true, so their
 * result does not show whether the printer took the change.
 */
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using XMLParser;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedSettings.Communication
{
    public class PrinterInterface
    {
        /// <summary>
        /// Lookup table for the 7-bit prefix field of a packed serial number. SerialNumberToString
        /// indexes it directly, and any prefix of 11 or more (the field can reach 127) falls back
        /// to "000".
        /// </summary>
        private string[] szPrefixes = new string[] { "000", "06A", "06C", "06J", "10A", "10C", "10J", "12A", "12C", "12J", "Z9J" };
        /// <summary>
        /// Stores only the printer name. Every method that uses PrinterName sends its requests to
        /// that printer, so an instance stays bound to one printer for its lifetime.
        /// </summary>
        public PrinterInterface(string _printername)
        {
            PrinterName = _printername;
        }

        string PrinterName;

        /// <summary>
        /// Unpacks a 32-bit serial into four bit fields laid out as in ZXPSerialNumber. It formats
        /// them as the table prefix, a two-digit year, a two-digit week and a five-digit unit.
        /// Example: 75030570 is (2&lt;&lt;25)|(15&lt;&lt;19)|(7&lt;&lt;13)|42, which gives prefix
        /// 2, year 15, week 7 and unit 42, and the text "06C150700042". The ref string is
        /// overwritten, not appended to.
        /// </summary>
        public void SerialNumberToString(int SerialNumber, ref String wszSerialNumber)
        {
            ZXPSerialNumber serialNumber = new ZXPSerialNumber();

            // The masks keep each field within its width even for negative input, where the
            // arithmetic shift copies the sign bit down: prefix 0..127, year and week 0..63, unit
            // 0..8191.
            serialNumber.Prefix = (uint)(SerialNumber >> 25 & 0x7f);
            serialNumber.Year = (uint)(SerialNumber >> (19) & 0x3f);
            serialNumber.Week = (uint)(SerialNumber >> (13) & 0x3f);
            serialNumber.Unit = (uint)(SerialNumber & 0x1fff);

            // Prefix is unsigned, so only the upper bound needs checking before the array index.
            wszSerialNumber = (serialNumber.Prefix < szPrefixes.Length) ? szPrefixes[serialNumber.Prefix] : "000";
            // Year and week are at most 63, so "00" and "D2" always give two digits. Unit is at
            // most 8191, so D5 always gives five. The whole text is therefore 3 + 2 + 2 + 5 = 12
            // characters.
            wszSerialNumber += serialNumber.Year.ToString("00") + serialNumber.Week.ToString("D2") + serialNumber.Unit.ToString("D5");
        }
        /// <summary>
        /// Fills printerModel from the model field of the printer ID reply. An empty reply or any
        /// exception gives the fixed driver label instead. The result is true in every case, so a
        /// caller can't tell the fallback from a real model by the return value.
        /// </summary>
        public bool GetPrinterModel(ref string printerModel)
        {
            // 70240 is both the builder's starting capacity and the size passed to GetXML; every
            // fetch in this class uses the same pair.
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";

            PrinterIDInfo _printerID = new PrinterIDInfo();
            SetPrinterID _printerid = new SetPrinterID();

            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Printer ID", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();

                if (strXmlBuffer.Length > 0)
                {
                    // The parser only runs when the reply has text; an empty reply skips it and
                    // takes the fallback label below.
                    _printerid.GetPrinterIDInformation(strXmlBuffer, ref _printerID);
                    printerModel = _printerID.model;
                }
                else
                {
                    printerModel = "ZC Printer Drivers";
                }
            }
            catch (System.Exception ex)
            {
                printerModel = "ZC Printer Drivers";
            }
            return true;
        }
        /// <summary>
        /// Builds the summary for one printer: live status, model, serial, firmware, ribbon counts,
        /// cards printed, sides, encoders and network. It reads the status first, then fetches
        /// printer ID, config, caps and a typed status, in that order, and each parsed structure
        /// feeds the argInformation fields below. The return value is the raw code from
        /// ZMWGetPrinterStatus, which stays 0 when that call doesn't return 1. An exception stops
        /// the filling where it occurs, shows its message, and still returns the code; fields
        /// already set keep their new values.
        /// </summary>
        public int GetInformationDetails(ref StInformation argInformation, ref ZMGeneralStatus oGeneralStatus)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string printerModel = "";

            PrinterIDInfo _printerID = new PrinterIDInfo();
            ZMConfiguration _config = new ZMConfiguration();
            ZMCaps _caps = new ZMCaps();

            SetPrinterID _printerid = new SetPrinterID();
            ConfigXMLParser _configParser = new ConfigXMLParser();
            GeneralCapabilitiesXMLParser _generalCapabilitiesXMLParser = new GeneralCapabilitiesXMLParser();

            int nStatus = 0;
            int nWarning = 0;
            bool blError = false;
            
            try
            {
                // A return of 1 means status and warning codes were read. Only then are they
                // turned into text, and PrinterstatusToString sets the error flag.
                if (JaguarInvoke.ZMWGetPrinterStatus(PrinterName, ref nStatus, ref nWarning) == 1)
                {
                    argInformation.PrinterStatus = PrinterstatusToString(nStatus, nWarning, ref blError);
                    oGeneralStatus.error = (blError)? 1:0;
                    oGeneralStatus.warning = nWarning;
                }
                else
                {
                    // When status can't be read, the printer is shown as offline and flagged as an
                    // error, while the warning field is left as the caller passed it.
                    oGeneralStatus.error = 1;
                    argInformation.PrinterStatus = "Offline";
                }

                JaguarInvoke.GetXML(PrinterName, "Get Printer ID", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _printerid.GetPrinterIDInformation(strXmlBuffer, ref _printerID);

                JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                // printerModel is passed by ref to both parsers. It starts empty here, and
                // whatever the config parser puts into it is handed on to the caps parser.
                _configParser.ParseConfiguration(ref _config, ref strXmlBuffer, ref printerModel);

                JaguarInvoke.GetXML(PrinterName, "Get Caps", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _generalCapabilitiesXMLParser.ParseCapabilities(strXmlBuffer, ref _caps, ref printerModel);

                argInformation.PrinterName = _printerID.model;

                int nSerialNo = 0;

                // Serial and firmware are only filled when the ID reply carried a serial;
                // otherwise argInformation keeps the values the caller passed in.
                if ((_printerID.serialNumber != null) && (_printerID.serialNumber.Length > 0))
                {
                    // The serial arrives as the decimal text of the packed integer. Text that
                    // isn't a valid Int32 throws here and ends the method through the catch below,
                    // so the rest of the summary stays unfilled.
                    nSerialNo = Int32.Parse(_printerID.serialNumber);

                    SerialNumberToString(nSerialNo, ref argInformation.SerialNo);

                    argInformation.FirmwareVersion = _printerID.fwVersion;
                }


                sbXmlBuffer.Clear();


                // The reply to this typed request is read only for ribbon counts and part number.
                // This call addresses the printer named by the application object, not this
                // instance's PrinterName field.
                JaguarInvoke.GetXMLWithType(((App)Application.Current).PrinterName, "Get Status", 6, sbXmlBuffer, 70240, "Get Status");
                strXmlBuffer = sbXmlBuffer.ToString();

                // The total, remaining count and part number come back through ref fields of
                // argInformation, filled by a static parser method.
                MediaCapabilitiesXMLParser.ParseRibbonStatus(strXmlBuffer, ref argInformation.TotalRibbonCount, ref argInformation.nImagesRemaining, ref argInformation.ZebraPartNo);

                // Shown as remaining then total; for example, 150 remaining on a 200-image ribbon
                // gives "150 Out of 200".
                argInformation.ImagesRemaining = argInformation.nImagesRemaining.ToString() + " Out of " + argInformation.TotalRibbonCount.ToString();

                argInformation.TotalImagesPrinted = _config.numCardsPrinted;

                // check for dual side printing

                if (_caps.printerSide == PrinterSides.Double)
                {
                    argInformation.DualSide = true;
                } // dual side printing
                else
                {
                    argInformation.DualSide = false;
                } // dual side printing

                // Cleared first because the second encoder's text is appended with +=. Starting
                // from empty keeps the caller's earlier value out of the result.
                argInformation.ContactlessSmartcard = string.Empty;

                // An encoder counts as present when its code is above Contactless_None. UHF, HF
                // and Prox are uppercased, so HF's "hf" shows as "HF" and Prox's "lf" as "LF";
                // other types keep ContactlessToString's casing.
                if (_config.internalEncoder.contactlessEncoder > (int)ContactlessEncoders.Contactless_None)
                { // internal contactless encoder available
                    if ((_config.internalEncoder.contactlessEncoder == (int)ContactlessEncoders.Contactless_UHF) ||
                        (_config.internalEncoder.contactlessEncoder == (int)ContactlessEncoders.Contactless_HF) ||
                        (_config.internalEncoder.contactlessEncoder == (int)ContactlessEncoders.Contactless_Prox))
                        argInformation.ContactlessSmartcard = ContactlessToString(_config.internalEncoder.contactlessEncoder).ToUpper();
                    else
                        argInformation.ContactlessSmartcard = ContactlessToString(_config.internalEncoder.contactlessEncoder);
                } // internal contactless encoder available

                // The second encoder is appended, with a comma only when the first one is also
                // present. Example: a Mifare first encoder and an HF second give "Mifare,HF". Only
                // a Prox second gives "LF" with no leading comma.
                if (_config.internalEncoder.contactlessEncoder1 > (int)ContactlessEncoders.Contactless_None)
                { // internal contactless encoder available
                    if (_config.internalEncoder.contactlessEncoder > (int)ContactlessEncoders.Contactless_None)
                        argInformation.ContactlessSmartcard += (",");
                    if ((_config.internalEncoder.contactlessEncoder1 == (int)ContactlessEncoders.Contactless_UHF) ||
                        (_config.internalEncoder.contactlessEncoder1 == (int)ContactlessEncoders.Contactless_HF) ||
                        (_config.internalEncoder.contactlessEncoder1 == (int)ContactlessEncoders.Contactless_Prox))
                        argInformation.ContactlessSmartcard += ContactlessToString(_config.internalEncoder.contactlessEncoder1).ToUpper();
                    else
                        argInformation.ContactlessSmartcard += ContactlessToString(_config.internalEncoder.contactlessEncoder1);
                } // internal contactless encoder available

                // With neither encoder present the string is still empty, and it is shown as "No".
                if (argInformation.ContactlessSmartcard.Length == 0)
                {
                    argInformation.ContactlessSmartcard = "No";
                }


                // A contact station takes precedence over an internal contact encoder. Both report
                // through the same field, with different text.
                if (_config.ContactStation) // is there a contact station
                {
                    argInformation.ContactSmartcard = "Contact Station";
                }
                else if (_config.internalEncoder.contactEncode)
                {
                    argInformation.ContactSmartcard = "Yes";
                } // is there a contact station
                else
                {
                    argInformation.ContactSmartcard = "No";
                }
                // Check for the Mag encoders 
                if (_caps.magEncoderType == MagEncoderType.None)
                {
                    argInformation.MagneticEncoder = false;
                }
                else
                {
                    argInformation.MagneticEncoder = true;
                }

                // is there a wired network
                if (_caps.WiredAvailable)
                {
                    argInformation.Network = "Wired";
                } // is there a wired network

                // The network text builds on whatever argInformation.Network held on entry.
                // "Wired" is set when a wired port is available, and a non-empty SSID adds
                // "Wireless", joined with a slash if text is already there. Example: a wired port
                // plus an SSID gives "Wired/Wireless"; neither gives "None" through the checks
                // below.
                if ((_config.wireless.ssid != null) && (_config.wireless.ssid.Length > 0))
                {
                    if ((argInformation.Network != null) && (argInformation.Network.Length > 0))
                        argInformation.Network += "/Wireless";
                    else
                        argInformation.Network = "Wireless";
                }

                // Empty and null are tested separately so that both end as "None". The null test
                // comes first in the condition because Length on a null string would throw.
                if ((argInformation.Network != null) && (argInformation.Network.Length == 0))
                {
                    argInformation.Network = "None";
                }

                if (argInformation.Network == null)
                    argInformation.Network = "None";
                //Get IP address also

                if ((_config.network.ipv4Address != null) && (_config.network.ipv4Address.Length > 0))
                {
                    argInformation.strWiredIP = _config.network.ipv4Address;
                }
                else
                {
                    argInformation.strWiredIP = "0.0.0.0";
                }

            }
            catch (Exception e)
            {
                // The exception's message goes to the user as-is, and the method then returns
                // whatever status code was read.
                System.Windows.MessageBox.Show(e.Message);
            }
            return nStatus;
        }
        /// <summary>
        /// Maps an encoder code to display text; Contactless_None and any code not listed fall to
        /// "No". HF and Prox give lowercase "hf" and "lf", which GetInformationDetails uppercases.
        /// </summary>
        private string ContactlessToString(int Contactless)
        {
            switch (Contactless)
            {
                case (int)ContactlessEncoders.Contactless_Mifare: return "Mifare";
                case (int)ContactlessEncoders.Contactless_Felica: return "Felica";
                case (int)ContactlessEncoders.Contactless_UHF: return "UHF";
                case (int)ContactlessEncoders.Contactless_HF: return "hf";
                case (int)ContactlessEncoders.Contactless_Prox: return "lf";
                case (int)ContactlessEncoders.Contactless_Other: return "Other";
                case (int)ContactlessEncoders.Contactless_None:
                default: return "No";
            }
        }
        /// <summary>
        /// Reads the firmware version from the printer ID reply. As in GetInformationDetails, the
        /// version is copied only when the reply carried a serial, so otherwise strFWVersion keeps
        /// its incoming value. Exceptions show a message box, and the result is always true.
        /// </summary>
        public bool GetFirmwareDetail(ref string strFWVersion)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";

            PrinterIDInfo _printerID = new PrinterIDInfo();
            SetPrinterID _printerid = new SetPrinterID();

            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Printer ID", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _printerid.GetPrinterIDInformation(strXmlBuffer, ref _printerID);

                if ((_printerID.serialNumber != null) && (_printerID.serialNumber.Length > 0))
                {
                    strFWVersion = _printerID.fwVersion;
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
            }
            return true;
        }

        /// <summary>
        /// Copies the wired settings, including DNS names and web server flags, from the parsed
        /// config into the caller's structure. Exceptions are swallowed and the result is true
        /// regardless. After a failure, argWiredNetwork can hold a mix of new values and the values
        /// the caller passed in.
        /// </summary>
        public bool getWiredNetworkDetails(ref StWiredNetwork argWiredNetwork)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string _printermodel = "";

            ZMConfiguration _config = new ZMConfiguration();
            ConfigXMLParser _configParser = new ConfigXMLParser();

            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();

                // The parser takes the XML by ref and also reports the model through
                // _printermodel, which nothing here reads afterwards.
                _configParser.ParseConfiguration(ref _config, ref strXmlBuffer, ref _printermodel);
                argWiredNetwork.bDHCP = _config.network.dhcpEnabled;
                argWiredNetwork.bSNMP = _config.network.snmpEnabled;
                argWiredNetwork.strIPAddress = _config.network.ipv4Address;
                argWiredNetwork.strSubnetMask = _config.network.netMask;
                argWiredNetwork.strGateway = _config.network.gateway;
                argWiredNetwork.strMACAddress = _config.macAddress;

                argWiredNetwork.strPrinterDNSName = _config.network.PrinterDNSName;
                argWiredNetwork.strDNSServerIPAddress = _config.network.DNSServerName;
                argWiredNetwork.bHttpWebserver = _config.network.httpEnabled;
                argWiredNetwork.bHttpsWebserver = _config.network.httpsEnabled;

            }
            catch (Exception e)
            {
            }
            return true;
        }
        /// <summary>
        /// Read-modify-write: the current config is fetched so that fields not taken from
        /// argWirelessNetwork keep their printer values. SC_ethernet selects which part the writer
        /// composes. A SetXML result of 0 returns false with no reset, and exceptions are swallowed
        /// and give true.
        /// </summary>
        public bool setWiredNetworkDetails(StWiredNetwork argWiredNetwork)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string _printermodel = "";

            ZMConfiguration _config = new ZMConfiguration();
            ConfigXMLParser _configParser = new ConfigXMLParser();

            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _configParser.ParseConfiguration(ref _config, ref strXmlBuffer, ref _printermodel);

                // Every field that getWiredNetworkDetails reads is written back here. A structure
                // filled there and then edited round-trips; one built from scratch would send
                // whatever its fields hold in place of the printer's values.
                _config.network.dhcpEnabled = argWiredNetwork.bDHCP;
                _config.network.snmpEnabled = argWiredNetwork.bSNMP;
                _config.network.ipv4Address = argWiredNetwork.strIPAddress;
                _config.network.netMask = argWiredNetwork.strSubnetMask;
                _config.network.gateway = argWiredNetwork.strGateway;
                _config.macAddress = argWiredNetwork.strMACAddress;
                _config.network.DNSServerName = argWiredNetwork.strDNSServerIPAddress;
                _config.network.PrinterDNSName = argWiredNetwork.strPrinterDNSName;
                _config.network.httpEnabled = argWiredNetwork.bHttpWebserver;
                _config.network.httpsEnabled = argWiredNetwork.bHttpsWebserver;

                ConfigXMLWriter oConfigurationWriter = new ConfigXMLWriter(false);

                // The writer composes into strXmlBuffer, reusing the variable that held the
                // fetched XML, and receives the model string produced by parsing.
                oConfigurationWriter.ComposeSetConfigXML(_config, ConfigXMLWriter.ConfigType.SC_ethernet, ref strXmlBuffer, ref _printermodel);

                // SetXML is given the composed string's length; a return of 0 stops here, before
                // the wait and the reset.
                if (JaguarInvoke.SetXML(PrinterName, "Set Config", strXmlBuffer, strXmlBuffer.Length) == 0)
                    return false;

                // The reset comes only after a nonzero SetXML result and the five-second sleep,
                // which blocks the calling thread. Each method here that resets passes the same
                // flag value.
                JaguarInvoke.OutputDebugString("5 seconds delay");
                System.Threading.Thread.Sleep(5000);
                JaguarInvoke.ZMWResetPrinter(PrinterName, 0x00000004);
            }
            catch (Exception e)
            {
            }
            return true;
        }

        /// <summary>
        /// Replaces the get, set and trap community names and sends them together with the ethernet
        /// part. It follows the same sequence as setWiredNetworkDetails: a SetXML result of 0
        /// returns false with no reset, otherwise it waits five seconds and resets. Exceptions are
        /// swallowed and give true.
        /// </summary>
        public bool ChangeSNMPCommunityName(stSNMPCommunityName snmpCommunityName)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string _printermodel = "";

            ZMConfiguration _config = new ZMConfiguration();
            ConfigXMLParser _configParser = new ConfigXMLParser();

            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _configParser.ParseConfiguration(ref _config, ref strXmlBuffer, ref _printermodel);

                _config.snmpCommunityName.getCommunityName = snmpCommunityName.getCommunityName;
                _config.snmpCommunityName.setCommunityName = snmpCommunityName.setCommunityName;
                _config.snmpCommunityName.trapCommunityName = snmpCommunityName.trapCommunityName;

                ConfigXMLWriter oConfigurationWriter = new ConfigXMLWriter(false);

                // The ConfigType values are combined with |, so one Set Config document carries
                // both the ethernet part and the community-name part.
                oConfigurationWriter.ComposeSetConfigXML(_config, ConfigXMLWriter.ConfigType.SC_ethernet | ConfigXMLWriter.ConfigType.SC_SNMP_CommunityName, ref strXmlBuffer, ref _printermodel);

                if (JaguarInvoke.SetXML(PrinterName, "Set Config", strXmlBuffer, strXmlBuffer.Length) == 0)
                    return false;

                JaguarInvoke.OutputDebugString("5 seconds delay");
                System.Threading.Thread.Sleep(5000);
                JaguarInvoke.ZMWResetPrinter(PrinterName, 0x00000004);
            }
            catch (Exception e)
            {
            }
            return true;
        }

        /// <summary>
        /// Uses the same sequence again for the SNMP flag only, composed with SC_SNMP_Security.
        /// </summary>
        public bool setSNMPSecurity(bool bSNMP)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string _printermodel = "";

            ZMConfiguration _config = new ZMConfiguration();
            ConfigXMLParser _configParser = new ConfigXMLParser();

            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _configParser.ParseConfiguration(ref _config, ref strXmlBuffer, ref _printermodel);

                // This is the config-level bSNMPEnabled flag, separate from network.snmpEnabled
                // that the wired and wireless setters write. Every other field goes back with the
                // values just read.
                _config.bSNMPEnabled = bSNMP;

                ConfigXMLWriter oConfigurationWriter = new ConfigXMLWriter(false);

                oConfigurationWriter.ComposeSetConfigXML(_config, ConfigXMLWriter.ConfigType.SC_ethernet | ConfigXMLWriter.ConfigType.SC_SNMP_Security, ref strXmlBuffer, ref _printermodel);

                if (JaguarInvoke.SetXML(PrinterName, "Set Config", strXmlBuffer, strXmlBuffer.Length) == 0)
                    return false;

                JaguarInvoke.OutputDebugString("5 seconds delay");
                System.Threading.Thread.Sleep(5000);
                JaguarInvoke.ZMWResetPrinter(PrinterName, 0x00000004);
            }
            catch (Exception e)
            {
            }
            return true;
        }
        /// <summary>
        /// Fills the caller's wireless structure from the parsed config. The SNMP flag comes from
        /// the wired network section and the MAC address from the wireless BSSID field. The
        /// security enum becomes text through WirelessSecurityEnumToString, and the channel becomes
        /// its decimal text. The wireless key and EAP credentials are not read back. Exceptions are
        /// swallowed and the result is true.
        /// </summary>
        public bool getWirelessNetworkDetails(ref StWirelessNetwork argWirelessNetwork)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string _printermodel = "";

            ZMConfiguration _config = new ZMConfiguration();
            ConfigXMLParser _configParser = new ConfigXMLParser();

            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _configParser.ParseConfiguration(ref _config, ref strXmlBuffer, ref _printermodel);

                argWirelessNetwork.bWirelessRadio = _config.wireless.radioEnabled;
                argWirelessNetwork.bDHCP = _config.wireless.dhcpEnabled;
                argWirelessNetwork.bSNMP = _config.network.snmpEnabled;
                argWirelessNetwork.strIPAddress = _config.wireless.ipAddress;
                argWirelessNetwork.strSubnetMask = _config.wireless.netMask;
                argWirelessNetwork.strGateway = _config.wireless.gateway;
                argWirelessNetwork.strMACAddress = _config.wireless.bssid;
                argWirelessNetwork.strSecurity = WirelessSecurityEnumToString(_config.wireless.wirelessSecurity);
                argWirelessNetwork.strSSID = _config.wireless.ssid;
                argWirelessNetwork.strChannel = _config.wireless.channel.ToString();
                argWirelessNetwork.strWirelessBand = _config.wireless.wirelessBandPreference;
                argWirelessNetwork.strCountryCode = _config.wireless.countryCode;

                // Null DNS names become empty strings, so these two fields never receive null;
                // other strings are copied as the parser left them.
                if (_config.network.PrinterDNSName != null)
                {
                    argWirelessNetwork.strPrinterDNSName = _config.network.PrinterDNSName;
                }
                else
                {
                    argWirelessNetwork.strPrinterDNSName = "";
                }

                if (_config.network.DNSServerName != null)
                {
                    argWirelessNetwork.strDNSServerIPAddress = _config.network.DNSServerName;
                }
                else
                {
                    argWirelessNetwork.strDNSServerIPAddress = "";
                }
            }
            catch (Exception e)
            {
            }
            return true;
        }
        /// <summary>
        /// This produces the labels that StringToWirelessSecurityEnum reads back.
        /// </summary>
        public string WirelessSecurityEnumToString(WirelessSecurityTypeEnum security)
        {
            // Any value not listed, including one outside the enum's named members, falls through
            // to "None", the same text as Open.
            switch (security)
            {
                case WirelessSecurityTypeEnum.Open: return "None";
                case WirelessSecurityTypeEnum.WEP40: return "WEP40";
                case WirelessSecurityTypeEnum.WEP104: return "WEP104";
                case WirelessSecurityTypeEnum.WPA: return "WPA-PSK";
                case WirelessSecurityTypeEnum.WPA2: return "WPA2-PSK";
                case WirelessSecurityTypeEnum.EAP: return "WPA-EAP";
            }
            return "None";
        }
        /// <summary>
        /// Inverse of WirelessSecurityEnumToString: the six labels map back to their enum values by
        /// exact, case-sensitive match. Null, an empty string or any other text matches no case and
        /// gives Open. Example: "WPA2-PSK" gives WPA2, while "wpa2-psk" gives Open.
        /// </summary>
        public WirelessSecurityTypeEnum StringToWirelessSecurityEnum(string security)
        {
            switch (security)
            {
                case "None": return WirelessSecurityTypeEnum.Open;
                case "WEP40": return WirelessSecurityTypeEnum.WEP40;
                case "WEP104": return WirelessSecurityTypeEnum.WEP104;
                case "WPA-PSK": return WirelessSecurityTypeEnum.WPA;
                case "WPA2-PSK": return WirelessSecurityTypeEnum.WPA2;
                case "WPA-EAP": return WirelessSecurityTypeEnum.EAP;
            }
            return WirelessSecurityTypeEnum.Open;
        }
        /// <summary>
        /// Writes the wireless settings, plus the DNS names and SNMP flag held in the network
        /// section, then sends Set Config, waits five seconds and resets. Unlike the wired setter,
        /// it ignores the SetXML result, so the wait and reset always follow the send. Only an
        /// exception returns false.
        /// </summary>
        public bool setWirelessNetworkDetails(StWirelessNetwork argWirelessNetwork)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string _printermodel = "";

            ZMConfiguration _config = new ZMConfiguration();
            ConfigXMLParser _configParser = new ConfigXMLParser();
            ConfigXMLWriter oConfigurationWriter = new ConfigXMLWriter(false);
            
            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _configParser.ParseConfiguration(ref _config, ref strXmlBuffer, ref _printermodel);

                _config.wireless.radioEnabled = argWirelessNetwork.bWirelessRadio;
                _config.wireless.dhcpEnabled = argWirelessNetwork.bDHCP;

                _config.network.PrinterDNSName = argWirelessNetwork.strPrinterDNSName;
                _config.network.DNSServerName = argWirelessNetwork.strDNSServerIPAddress;
                _config.network.snmpEnabled = argWirelessNetwork.bSNMP;

                _config.wireless.ipAddress = argWirelessNetwork.strIPAddress;
                _config.wireless.netMask = argWirelessNetwork.strSubnetMask;
                _config.wireless.gateway = argWirelessNetwork.strGateway;
                _config.wireless.bssid = argWirelessNetwork.strMACAddress;
                // strPassword carries the wireless key and strEAPPassword the EAP password; the
                // two go into different config fields.
                _config.wireless.wirelessKey = argWirelessNetwork.strPassword;
                _config.wireless.ssid = argWirelessNetwork.strSSID;
                _config.wireless.wirelessSecurity = StringToWirelessSecurityEnum(argWirelessNetwork.strSecurity);

                _config.wireless.wirelessBandPreference = argWirelessNetwork.strWirelessBand;
                _config.wireless.strUsername = argWirelessNetwork.strUsername;
                _config.wireless.strPassword = argWirelessNetwork.strEAPPassword;
                _config.wireless.strEAP = argWirelessNetwork.strEAP;
                _config.wireless.strAut = argWirelessNetwork.strAut;
                _config.wireless.strAnonymous = argWirelessNetwork.strAnonymous;
                _config.wireless.strPrivateKeyPassword = argWirelessNetwork.strPrivateKeyPassword;
                // A new country code is written only when both values are non-null and CompareTo,
                // a culture-sensitive comparison, finds them different; otherwise the field is set
                // to an empty string. Example: printer "US" and caller "CA" give "CA"; caller
                // "US", or either side null, gives "".
                if ((_config.wireless.countryCode != null && argWirelessNetwork.strCountryCode != null)                                                                                       
                  && (_config.wireless.countryCode.CompareTo(argWirelessNetwork.strCountryCode) != 0))
                    _config.wireless.countryCode = argWirelessNetwork.strCountryCode;
                else
                    _config.wireless.countryCode = "";

                // Only the wireless part is requested from the writer, so the other sections'
                // edits to _config above are sent only if the writer includes them in that part.
                oConfigurationWriter.ComposeSetConfigXML(_config, ConfigXMLWriter.ConfigType.SC_wireless, ref strXmlBuffer, ref _printermodel);

                JaguarInvoke.SetXML(PrinterName, "Set Config", strXmlBuffer, strXmlBuffer.Length);


                JaguarInvoke.OutputDebugString("5 seconds delay");
                System.Threading.Thread.Sleep(5000);

                JaguarInvoke.ZMWResetPrinter(PrinterName, 0x00000004);
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sends a fixed Set Config document that sets SSID and security to "none" with an empty
        /// key, without reading the current config first. The SetXML result is ignored, the printer
        /// isn't reset, and the method returns true.
        /// </summary>
        public bool DisconnectAccessPoint()
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";

            strXmlBuffer = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>";
            strXmlBuffer += "<configuration>";
            strXmlBuffer += "<wireless>";
            strXmlBuffer += "<ssid>none</ssid>";
            strXmlBuffer += "<security>none</security>";
            strXmlBuffer += "<key></key>";
            strXmlBuffer += "</wireless>";
            strXmlBuffer += "</configuration>";

            JaguarInvoke.SetXML(PrinterName, "Set Config", strXmlBuffer, strXmlBuffer.Length);

            return true;
        }
        /// <summary>
        /// Puts oConfig's wireless section in place of the printer's, composes only the wireless
        /// part, sends it, then resets at once with no wait. The SetXML result is ignored; true
        /// means only that no exception was thrown.
        /// </summary>
        public bool SetAccessPointXML(ZMConfiguration oConfig)
        {

            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string _printermodel = "";

            ZMConfiguration _config = new ZMConfiguration();
            ConfigXMLParser _configParser = new ConfigXMLParser();

            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _configParser.ParseConfiguration(ref _config, ref strXmlBuffer, ref _printermodel);
                // The fetched XML is dropped so the writer starts from an empty string.
                strXmlBuffer = "";

                // All other sections keep the values just parsed from the printer; only wireless
                // comes from oConfig.
                _config.wireless = oConfig.wireless;
                _config.wireless.radioEnabled = oConfig.wireless.radioEnabled;

                ConfigXMLWriter oConfigurationWriter = new ConfigXMLWriter(false);

                oConfigurationWriter.ComposeSetConfigXML(_config, ConfigXMLWriter.ConfigType.SC_wireless, ref strXmlBuffer, ref _printermodel);

                JaguarInvoke.OutputDebugString("Access point configuration composed");

                JaguarInvoke.SetXML(PrinterName, "Set Config", strXmlBuffer, strXmlBuffer.Length);
                JaguarInvoke.ZMWResetPrinter(PrinterName, 0x00000004);

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true without reading the printer or touching argBluetooth.
        /// </summary>
        public bool GetBluetoothDetails(ref StBluetooth argBluetooth)
        {
            return true;
        }
        /// <summary>
        /// Requests typed status 7, writes the raw reply to the debug output, and has SensorStates
        /// parse it into argSensors. Exceptions are swallowed and the result is true. After a
        /// failed read, argSensors is as the caller passed it or partly filled.
        /// </summary>
        public bool GetSensorDetails(ref SensorValue argSensors)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";

            try
            {

                JaguarInvoke.GetXMLWithType(PrinterName, "Get Status", 7, sbXmlBuffer, 70240, "Get Status");
                strXmlBuffer = sbXmlBuffer.ToString();
                JaguarInvoke.OutputDebugString(strXmlBuffer);
                SensorStates oSensorstate = new SensorStates();
                oSensorstate.ParseSensorXML(strXmlBuffer, ref argSensors);
            }
            catch (Exception e)
            {
            }
            return true;
        }
        /// <summary>
        /// Error control reads as true only when the control value is ErrorControl.Med. Any other
        /// control value gives false.
        /// </summary>
        public bool GetOCPSettings(ref string strlanguage, ref int nContrast, ref bool bKioskMode, ref bool bRibbonSyncPowerUp, ref bool bDecrementSyncPowerUp, ref int nEncoder, ref bool bErrorControl)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string _printermodel = "";

            ZMConfiguration _config = new ZMConfiguration();
            ConfigXMLParser _configParser = new ConfigXMLParser();

            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _configParser.ParseConfiguration(ref _config, ref strXmlBuffer, ref _printermodel);

                // Reads the language name, LCD contrast, kiosk mode, the two power-up sync flags
                // and the encoder channel. nEncoder receives commsChannel, the value
                // SetOCPSettings tests to decide whether to include the internal-encoder part.
                // Exceptions are swallowed, leaving any ref value not yet reached as it was, and
                // true is returned.
                strlanguage = _config.ocpLanguage.name;
                nContrast = _config.lcdContrast.val;

                bKioskMode = _config.KioskMode;
                bRibbonSyncPowerUp = _config.bRibbonSyncEnable;
                bDecrementSyncPowerUp = _config.bDecrementSyncEnable;

                nEncoder = _config.internalEncoder.commsChannel;
                bErrorControl = (ErrorControl.Med == _config.controlValue) ? true : false;
            }
            catch (Exception e)
            {
            }
            return true;
        }
        /// <summary>
        /// Writes the OCP language name and index, error control, kiosk mode, sync flags and
        /// encoder channel into the fetched config, then sends one Set Config. Error control
        /// becomes ErrorControl.Med for true and ErrorControl.None for false, the two cases
        /// GetOCPSettings tells apart. No reset follows and the SetXML result is ignored; only an
        /// exception returns false.
        /// </summary>
        public bool SetOCPSettings(string strlanguage, int nIndex, bool bKioskMode,
                                  bool bRibbonSyncPowerUp, bool bDecrementSyncPowerUp, int nEncoder , bool bErrorControl)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string _printermodel = "";

            ZMConfiguration _config = new ZMConfiguration();
            ConfigXMLParser _configParser = new ConfigXMLParser();
            ConfigXMLWriter _oConfigurationWriter = new ConfigXMLWriter(false);

            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _configParser.ParseConfiguration(ref _config, ref strXmlBuffer, ref _printermodel);

                _config.ocpLanguage.name = strlanguage;
                _config.ocpLanguage.type = nIndex;
                if (bErrorControl == true)
                {
                    _config.controlValue = ErrorControl.Med;
                }
                else
                {
                    _config.controlValue = ErrorControl.None;
                }

                _config.KioskMode = bKioskMode;
                _config.bRibbonSyncEnable = bRibbonSyncPowerUp;
                _config.bDecrementSyncEnable = bDecrementSyncPowerUp;

                _config.internalEncoder.commsChannel = nEncoder;

                // A positive channel adds SC_internal_encoder to the requested parts; zero or a
                // negative value leaves it out. Example: nEncoder 1 asks for language, error
                // control and encoder, while nEncoder 0 asks for the first two only.
                if (nEncoder > 0)
                { // External Encoder selected
                    _oConfigurationWriter.ComposeSetConfigXML(_config, ConfigXMLWriter.ConfigType.SC_OCP_language | ConfigXMLWriter.ConfigType.SC_error_control | ConfigXMLWriter.ConfigType.SC_internal_encoder, ref strXmlBuffer, ref _printermodel);
                }
                else
                {
                    _oConfigurationWriter.ComposeSetConfigXML(_config, ConfigXMLWriter.ConfigType.SC_OCP_language | ConfigXMLWriter.ConfigType.SC_error_control, ref strXmlBuffer, ref _printermodel);
                }


                // The composed XML goes to the debug output before it is sent.
                JaguarInvoke.OutputDebugString("Set configuration");
                JaguarInvoke.OutputDebugString(strXmlBuffer);

                JaguarInvoke.SetXML(PrinterName, "Set Config", strXmlBuffer, strXmlBuffer.Length);
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Fetches printer ID, config and caps XML and writes them to strFilename in the order
        /// config, caps, printer ID. A printer_serialno element holding the application's serial
        /// number follows them. The pieces are joined with nothing between them, and
        /// RestorePrinterSettings depends on this order to split them again. With no try block,
        /// file and interop exceptions reach the caller; otherwise the result is true.
        /// </summary>
        public bool SavePrinterSettings(string strFilename)
        {

            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strConfigXmlBuffer = "";
            string strCapXmlBuffer = "";
            string strPIDXmlBuffer = "";

            JaguarInvoke.GetXML(PrinterName, "Get Printer ID", sbXmlBuffer, 70240);
            strPIDXmlBuffer = sbXmlBuffer.ToString();

            JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
            strConfigXmlBuffer = sbXmlBuffer.ToString();

            JaguarInvoke.GetXML(PrinterName, "Get Caps", sbXmlBuffer, 70240);
            strCapXmlBuffer = sbXmlBuffer.ToString();


            // StreamWriter with only a path creates or overwrites the file and writes UTF-8
            // without a byte order mark.
            StreamWriter sfile = new StreamWriter(strFilename);
            sfile.Write(strConfigXmlBuffer);
            sfile.Write(strCapXmlBuffer);
            sfile.Write(strPIDXmlBuffer);
            //write serial number
            sfile.Write("<printer_serialno>");
            sfile.Write(((App)Application.Current).PrinterSerialNo);
            sfile.Write("</printer_serialno>");
            sfile.Close();



            return true;
        }
        /// <summary>
        /// Splits a file written by SavePrinterSettings by searching for tags, then sends each
        /// piece with its matching Set request. Config runs from the start through
        /// "&lt;/configuration&gt;" (16 characters), and caps from "&lt;capabilities&gt;" through
        /// "&lt;/capabilities&gt;" (15). Printer ID runs from the end of caps through
        /// "&lt;/printer_id&gt;" (13), and the trailing serial element is not sent. The result is
        /// true when config or printer ID was sent; sending caps alone leaves it false.
        /// </summary>
        public bool RestorePrinterSettings(string strFilename)
        {
            bool bStatus = false;
            string filePath = strFilename;
            string strConfigXmlBuffer = "";
            string strCapXmlBuffer = "";
            string strPIDXmlBuffer = "";
            string strXmlFileData = "";
            StreamReader sfile = new StreamReader(filePath);
            strXmlFileData = sfile.ReadToEnd();
            sfile.Close();
            int nConfigStart = strXmlFileData.IndexOf("<capabilities>");
            // Config is sent only when "<capabilities>" is found after position 0, because that
            // index is also where the caps piece begins.
            if (nConfigStart > 0)
            {
                int nConfigEnd = strXmlFileData.IndexOf("</configuration>");
                if (nConfigEnd > 0)
                {
                    nConfigEnd = nConfigEnd + 16;
                    // Example: "</configuration>" at 484 gives an end of 500, and Substring(0,
                    // 500) takes characters 0 to 499, including any XML declaration ahead of the
                    // configuration element.
                    strConfigXmlBuffer = strXmlFileData.Substring(0, nConfigEnd);
                    JaguarInvoke.SetXML(PrinterName, "Set Config", strConfigXmlBuffer, strConfigXmlBuffer.Length);
                    bStatus = true;
                }
            }
            int nCapsEnd = strXmlFileData.IndexOf("</capabilities>");
            if (nCapsEnd > 0)
            {
                nCapsEnd = nCapsEnd + 15;
                // Example: "<capabilities>" at 500 and "</capabilities>" at 900 give an end of 915
                // and Substring(500, 415), so the piece ends just after the closing tag.
                strCapXmlBuffer = strXmlFileData.Substring(nConfigStart, nCapsEnd - nConfigStart);
                JaguarInvoke.SetXML(PrinterName, "Set Capabilities", strCapXmlBuffer, strCapXmlBuffer.Length);
            }
            if (nCapsEnd > 0)
            {
                // The printer ID search runs only once the caps end is known, since that piece
                // starts at the caps end. Example: "</printer_id>" at 1000 gives 1013 and
                // Substring(915, 98).
                int nPrinterIDEnd = strXmlFileData.IndexOf("</printer_id>");
                if (nPrinterIDEnd > 0)
                {
                    nPrinterIDEnd = nPrinterIDEnd + 13;
                    strPIDXmlBuffer = strXmlFileData.Substring(nCapsEnd, nPrinterIDEnd - nCapsEnd);
                    JaguarInvoke.SetXML(PrinterName, "Set Printer ID", strPIDXmlBuffer, strPIDXmlBuffer.Length);
                    bStatus = true;
                }
            }
            return bStatus;
        }
       
        /// <summary>
        /// Returns true whether the typed status request succeeds or throws.
        /// </summary>
        public bool GetMediaStatus(int nPanelRemaining, int nPanelCount)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";

            try
            {
                JaguarInvoke.GetXMLWithType(PrinterName, "Get Status", 6, sbXmlBuffer, 70240, "Get Status");
                strXmlBuffer = sbXmlBuffer.ToString();

            }
            catch (Exception e)
            {
            }
            return true;
        }
        /// <summary>
        /// Fetches the "GetStatusGeneral" reply and parses it into generalStatus. An exception
        /// marks the status as PRINTER_STATE_OFFLINE and returns false; other fields keep whatever
        /// the parser had already set.
        /// </summary>
        public bool GetPrinterStatus(ref ZMGeneralStatus generalStatus)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            GeneralStatusParser _generalstatus = new GeneralStatusParser();
            try
            {
                JaguarInvoke.GetXML(PrinterName, "GetStatusGeneral", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _generalstatus.ParseXML(strXmlBuffer, ref generalStatus);
            }
            catch (Exception e)
            {
                generalStatus.status = ZMPrinterStatus.PRINTER_STATE_OFFLINE;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Codes above 38 are reported as errors straight from JaguarError, without going through
        /// the status enum. When a warning is set, IDLE, STANDBY and CARD_READY show the
        /// warning text instead of their own name. bError is set only for codes above 38, for
        /// OFFLINE, for TEMP_OUT_OF_RANGE and for codes the switch does not list.
        /// </summary>
        public static string PrinterstatusToString(int nErrorCode, int Warning, ref bool bError)
        {
            string error = "";
            JaguarInvoke.OutputDebugString("PrintingPreferences - Mainwindow - PrinterstatusToString - Enter");
            // Example: code 40 skips the switch and returns JaguarError's text with bError true. A
            // code of 38 or less that matches no case reaches default, which also asks JaguarError
            // for that code's text.
            if (nErrorCode > 38)
            {
                bError = true;
                error = JaguarError.GetErrorString(nErrorCode);
                return error;
            }
            // bError is cleared here, so a true left in the caller's variable by an earlier call
            // doesn't carry over.
            bError = false;
            switch ((ZMPrinterStatus)nErrorCode)
            {
                case ZMPrinterStatus.PRINTER_STATE_INITIALIZING:
                    {
                        return "Initializing";
                    }
                case ZMPrinterStatus.PRINTER_STATE_IDLE:
                    {
                        // A nonzero warning replaces "Ready" with JaguarError's text for that
                        // warning, while bError stays false. A caller that needs to tell a warning
                        // from normal text must check the warning code itself.
                        if (Warning != 0)
                        {
                            error = JaguarError.GetErrorString(Warning);
                            return error;
                        }
                        else
                            return "Ready";
                    }
                case ZMPrinterStatus.PRINTER_STATE_HEATING:
                    {
                        return "Printer heating";
                    }
                case ZMPrinterStatus.PRINTER_STATE_STANDBY:
                    {
                        if (Warning != 0)
                        {
                            error = JaguarError.GetErrorString(Warning);
                            return error;
                        }
                        else
                            return "Standby";
                    }
                case ZMPrinterStatus.PRINTER_STATE_PRINTING:
                    {
                        return "Printing";
                    }
    
                case ZMPrinterStatus.PRINTER_STATE_OFFLINE:
                    {
                        bError = true;
                        return "Offline";
                    }
                case ZMPrinterStatus.PRINTER_STATE_CANCELING:
                    {
                        return "Canceling";
                    }
                case ZMPrinterStatus.PRINTER_STATE_TEMP_OUT_OF_RANGE:
                    {
                        bError = true;
                        return "Temperature out of range";
                    }
                case ZMPrinterStatus.PRINTER_STATE_MAG_OPS:
                    {
                        return "Mag operation";
                    }
                case ZMPrinterStatus.PRINTER_STATE_CONTACT_OPS:
                    {
                        return "Contact operation";
                    }
                case ZMPrinterStatus.PRINTER_STATE_CONTACTLESS_OPS:
                    {
                        return "Contactless operation";
                    }
                case ZMPrinterStatus.PRINTER_STATE_DIAGNOSTIC_MODE:
                    {
                        return "Diagnostic progress";
                    }
                case ZMPrinterStatus.PRINTER_STATE_INSERT_CARD:
                    {
                        return "Insert card";
                    }
                case ZMPrinterStatus.PRINTER_STATE_PAUSING:
                    {
                        return "Pausing";
                    }
                case ZMPrinterStatus.PRINTER_STATE_PAUSED:
                    {
                        return "Paused";
                    }
                case ZMPrinterStatus.PRINTER_STATE_ALARM_HANDLING:
                    {
                        // Alarm handling returns generic error text but leaves bError false,
                        // unlike OFFLINE and TEMP_OUT_OF_RANGE.
                        return "Printer error";
                    }
                case ZMPrinterStatus.PRINTER_STATE_CARD_READY:
                    {
                        if (Warning != 0)
                        {
                            error = JaguarError.GetErrorString(Warning);
                            return error;
                        }
                        else
                            return "Card ready";
                    }
                case ZMPrinterStatus.PRINTER_STATE_CLEANING:
                    {
                        return "Cleaning";
                    }
                case ZMPrinterStatus.PRINTER_STATE_UPGRADING_FIRMWARE:
                    {
                        return "Firmware upgrading";
                    }
                default:
                    {
                        bError = true;
                        error = JaguarError.GetErrorString(nErrorCode);
                        return error;

                    }
            }
        }
        /// <summary>
        /// Applies the caller's wireless values to the printer's current config, composes the
        /// wireless part, and saves it to a file the user picks instead of sending it. The written
        /// file is then passed to ZMWEncryptFile with the same key phrase that RestoreWirelessXML
        /// uses, so the two methods must change together. Errors while writing are shown in a
        /// message box. Any earlier exception, such as a bad channel number, is swallowed, and the
        /// result is true in every case.
        /// </summary>
        public bool SaveWirelessXML(StWirelessNetwork argWirelessNetwork)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string _printermodel = "";

            ZMConfiguration _config = new ZMConfiguration();
            ConfigXMLParser _configParser = new ConfigXMLParser();
            ConfigXMLWriter _ConfigurationWriter = new ConfigXMLWriter(false);
            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();
                _configParser.ParseConfiguration(ref _config, ref strXmlBuffer, ref _printermodel);

                _config.wireless.radioEnabled = argWirelessNetwork.bWirelessRadio;
                _config.wireless.dhcpEnabled = argWirelessNetwork.bDHCP;
                // SNMP goes into the wireless section's own flag here, the one RestoreWirelessXML
                // reads back, not network.snmpEnabled.
                _config.wireless.snmpEnabled = argWirelessNetwork.bSNMP;
                _config.wireless.ipAddress = argWirelessNetwork.strIPAddress;
                _config.wireless.netMask = argWirelessNetwork.strSubnetMask;
                _config.wireless.gateway = argWirelessNetwork.strGateway;
                _config.wireless.bssid = argWirelessNetwork.strMACAddress;
                _config.wireless.wirelessKey = argWirelessNetwork.strPassword;
                _config.wireless.wirelessSecurity = StringToWirelessSecurityEnum(argWirelessNetwork.strSecurity);
                _config.wireless.ssid = argWirelessNetwork.strSSID;
                // Int32.Parse throws on empty or non-numeric channel text; the outer catch then
                // ends the method with no dialog shown.
                _config.wireless.channel = Int32.Parse(argWirelessNetwork.strChannel);
                _config.wireless.wirelessBandPreference = argWirelessNetwork.strWirelessBand;
                _config.wireless.strUsername = argWirelessNetwork.strUsername;
                _config.wireless.strPassword = argWirelessNetwork.strEAPPassword;
                _config.wireless.strEAP = argWirelessNetwork.strEAP;
                _config.wireless.strAut = argWirelessNetwork.strAut;
                _config.wireless.strAnonymous = argWirelessNetwork.strAnonymous;
                // Any stored country code is set to an empty string before composing, so every
                // saved file carries an empty code.
                if (_config.wireless.countryCode != null && _config.wireless.countryCode.Length > 0)
                    _config.wireless.countryCode = "";

                _ConfigurationWriter.ComposeSetConfigXML(_config, ConfigXMLWriter.ConfigType.SC_wireless, ref strXmlBuffer, ref _printermodel);

                JaguarInvoke.OutputDebugString("Access point configuration composed");

                SaveFileDialog saveFileDXml = new SaveFileDialog();

                saveFileDXml.Title = "Enter a filename to save access point settings";

                saveFileDXml.Filter = "Printer configuration files (*.xml)|*.xml|All files (*.*)|*.*";
                // The dialog opens in a folder under the all-users profile directory, read from
                // the ALLUSERSPROFILE environment variable.
                saveFileDXml.InitialDirectory = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\";

                // The file is written only when the user confirms and the composed XML isn't
                // empty; ShowDialog returns bool?, hence the comparison with true.
                if (saveFileDXml.ShowDialog() == true && (strXmlBuffer.Length > 0))
                {
                    try
                    {
                        StreamWriter sfile = new StreamWriter(saveFileDXml.FileName);
                        sfile.Write(strXmlBuffer);
                        sfile.Close();
                        // The writer is closed before ZMWEncryptFile receives the file's path.
                        JaguarInvoke.ZMWEncryptFile("<ENCRYPTION_KEY_PHRASE>", saveFileDXml.FileName);
                        System.Windows.MessageBox.Show("Access point information has been saved successfully", ((App)Application.Current).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    }
                    catch (Exception e)
                    {
                        System.Windows.MessageBox.Show(e.Message, ((App)Application.Current).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    }
                }
            }
            catch (Exception e)
            {
            }
            return true;
        }
        /// <summary>
        /// Lets the user pick a saved file, passes it to ZMWDecryptFile, reads it, then passes it
        /// to ZMWEncryptFile with the same phrase before parsing the text. Values are copied into
        /// argWirelessNetwork only when the parsed SSID is non-empty; that path shows a success box
        /// and returns true. An empty SSID or a parse exception shows a failure box and returns
        /// false, and cancelling returns false. The decrypt, read and encrypt steps sit outside the
        /// try, so their exceptions reach the caller.
        /// </summary>
        public bool RestoreWirelessXML(ref StWirelessNetwork argWirelessNetwork)
        {


            OpenFileDialog openFileDXml = new OpenFileDialog();

            openFileDXml.Title = "Select a filename to restore access point settings";

            openFileDXml.Filter = "Printer configuration files (*.xml)|*.xml|All files (*.*)|*.*";
            openFileDXml.InitialDirectory = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\";

            string strXmlBuffer = "";
            string _printermodel = "";

            ZMConfiguration _config = new ZMConfiguration();
            ConfigXMLParser _configParser = new ConfigXMLParser();

            if (openFileDXml.ShowDialog() == true && (openFileDXml.FileName.Length > 0))
            {
                string strKeyPhrase = "<ENCRYPTION_KEY_PHRASE>";
                JaguarInvoke.ZMWDecryptFile(strKeyPhrase, openFileDXml.FileName);
                StreamReader sfile = new StreamReader(openFileDXml.FileName);
                strXmlBuffer = sfile.ReadToEnd();
                sfile.Close();
                JaguarInvoke.ZMWEncryptFile(strKeyPhrase, openFileDXml.FileName);

                JaguarInvoke.OutputDebugString("Access point configuration loaded");
                try
                {
                    _configParser.ParseConfiguration(ref _config, ref strXmlBuffer, ref _printermodel);

                    // A non-empty SSID is the test for a usable file. Fields not copied below,
                    // such as country code and private key password, keep the caller's values.
                    if ((_config.wireless.ssid != null) && (_config.wireless.ssid.Length > 0))
                    {
                        argWirelessNetwork.bWirelessRadio = _config.wireless.radioEnabled;
                        argWirelessNetwork.bDHCP = _config.wireless.dhcpEnabled;
                        argWirelessNetwork.bSNMP = _config.wireless.snmpEnabled;
                        argWirelessNetwork.strIPAddress = _config.wireless.ipAddress;
                        argWirelessNetwork.strSubnetMask = _config.wireless.netMask;
                        argWirelessNetwork.strGateway = _config.wireless.gateway;
                        argWirelessNetwork.strMACAddress = _config.wireless.bssid;
                        argWirelessNetwork.strSSID = _config.wireless.ssid;
                        argWirelessNetwork.strWirelessBand = _config.wireless.wirelessBandPreference;
                        argWirelessNetwork.strChannel = _config.wireless.channel.ToString();
                        argWirelessNetwork.strPassword = _config.wireless.wirelessKey;
                        argWirelessNetwork.strSecurity = WirelessSecurityEnumToString(_config.wireless.wirelessSecurity);
                        argWirelessNetwork.strUsername = _config.wireless.strUsername;
                        argWirelessNetwork.strEAPPassword = _config.wireless.strPassword;
                        argWirelessNetwork.strEAP = _config.wireless.strEAP;
                        argWirelessNetwork.strAut = _config.wireless.strAut;
                        argWirelessNetwork.strAnonymous = _config.wireless.strAnonymous;
                        System.Windows.MessageBox.Show("Access point information has been loaded successfully.", ((App)Application.Current).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                        return true;

                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Failed to load access point information", ((App)Application.Current).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                        return false;
                    }
                }
                catch (Exception e)
                {
                    System.Windows.MessageBox.Show("Failed to load access point information", ((App)Application.Current).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Starts a wireless scan, waits two seconds, then requests typed status 14 and parses the
        /// access point list from the reply. Parsing runs twice: first with pAP null, then again
        /// after pAP is given an array sized from the nAccessPoint value the first pass left. An
        /// empty reply returns false with argAp unchanged. All three printer calls use the
        /// application's printer name instead of PrinterName.
        /// </summary>
        public bool ScanAccessPoint(ref WirelessAccessPoint argAp)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string _printermodel = "";

            JaguarInvoke.SetWirelessRadioScan(((App)Application.Current).PrinterName, true);
            // The sleep blocks the calling thread, and the scan result is fetched only after it.
            System.Threading.Thread.Sleep(2000);
            JaguarInvoke.GetXMLWithType(((App)Application.Current).PrinterName, "Get Status", 14, sbXmlBuffer, 70240, "Get Status");
            strXmlBuffer = sbXmlBuffer.ToString();


            ConfigXMLParser _configParser = new ConfigXMLParser();
            if (strXmlBuffer.Length > 0)
            {
                argAp.pAP = null;
                _configParser.ParseWirelessAP(ref argAp, ref strXmlBuffer, ref _printermodel);
                argAp.pAP = new WAccessPoint[argAp.nAccessPoint];
                _configParser.ParseWirelessAP(ref argAp, ref strXmlBuffer, ref _printermodel);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Passes the three security fields by ref to GetSecurityStatus and returns true whatever
        /// that call does.
        /// </summary>
        public bool GetSecurityValues(ref StSecurity argSecurity)
        {
            JaguarInvoke.GetSecurityStatus(PrinterName, ref argSecurity.PassPhrase, ref argSecurity.DataEnc, ref argSecurity.HostAuth);
            return true;
        }
        /// <summary>
        /// Reads status through ZMWGetPrinterStatus for the application's printer and converts it
        /// to text only when that call returns 1; otherwise strStatus keeps its incoming value.
        /// oGeneralStatus is never written. Returns the raw status code, which is 0 when the read
        /// failed.
        /// </summary>
        public int GetPrinterStatus(ref string strStatus, ref ZMGeneralStatus oGeneralStatus)
        {
            JaguarInvoke.OutputDebugString("Before Get XML");
            int nStatus = 0;
            int nWarning = 0;
            bool blError = false;

            if (JaguarInvoke.ZMWGetPrinterStatus(((App)Application.Current).PrinterName, ref nStatus, ref nWarning) == 1)
            {
                JaguarInvoke.OutputDebugString("Inside parser");
                strStatus = PrinterstatusToString(nStatus, nWarning, ref blError);
            }
            JaguarInvoke.OutputDebugString("Exit status");
            return nStatus;
        }

        #region #Network country code channel list
        /// <summary>
        /// Reads a comma-separated channel list from the config XML and replaces argChannelList
        /// with its pieces. Example: "1,6,11" gives three entries, while an empty list gives one
        /// empty entry, because Split on "" returns a single empty string. Exceptions are
        /// swallowed, leaving the caller's list unchanged, and true is returned.
        /// </summary>
        public bool getWirelessChannelList(ref List<string> argChannelList)
        {
            StringBuilder sbXmlBuffer = new StringBuilder(70240);
            string strXmlBuffer = "";
            string _printermodel = "";

            
            ConfigXMLParser _configParser = new ConfigXMLParser();

            try
            {
                JaguarInvoke.GetXML(PrinterName, "Get Config", sbXmlBuffer, 70240);
                strXmlBuffer = sbXmlBuffer.ToString();

                string channelList = string.Empty;
                _configParser.ParseWirelessChannaelList(ref channelList, ref strXmlBuffer, ref _printermodel);
                string[] allChannel = channelList.Split(',');
                argChannelList = allChannel.ToList();
            }
            catch (Exception e)
            {
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Marks a field with its bit width; it applies to fields only, at most once per field.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
        private sealed class BitfieldLengthAttribute : Attribute
        {
            private uint length;

            public BitfieldLengthAttribute(uint length)
            {
                this.length = length;
            }

            public uint Length
            {
                get { return length; }
            }
        }

        /// <summary>
        /// Layout of the packed serial from least to most significant bit: Unit 13 bits, Week 6,
        /// Year 6, Prefix 7, for 32 in total. These widths match the shifts and masks in
        /// SerialNumberToString. Each field is a full uint holding the value after unpacking.
        /// </summary>
        public struct ZXPSerialNumber
        {
            [BitfieldLength(13)]
            public uint Unit;
            [BitfieldLength(6)]
            public uint Week;
            [BitfieldLength(6)]
            public uint Year;
            [BitfieldLength(7)]
            public uint Prefix;
        }
    }
}
