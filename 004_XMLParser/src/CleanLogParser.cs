using System;
using System.IO;
using System.Xml;

namespace XMLParser
{
    /// <summary>
    /// Class for parsing cleaning log XML 
    /// </summary>
    public class CleanLogParser
    {
        /// <summary>
        /// Parses the cleaning log to get the number of prints since last cleaning
        /// </summary>
        /// <param name="strXML">XML Document string</param>
        /// <param name="nCount">To hold the print count.</param>
        /// <returns> nothing </returns>
        public void ParseCleanLog(string strXML, ref int nCount)
        {
            // An empty string returns at once with nCount unchanged. A null string throws here,
            // because Length is read before any check.
            if (strXML.Length == 0)
            {
                return;
            }
            // XmlReader.Create with default settings prohibits DTDs. A reply that contains one
            // fails in Load and takes the silent return below.
            XmlReader range = XmlReader.Create(new StringReader(strXML));
            XmlDocument m_xmlResponse = new XmlDocument();
            try
            {
                m_xmlResponse.Load(range);
            }
            catch (Exception)
            {
                // A load failure returns without touching nCount, just as an empty string or a
                // reply with no type-0 entry does. The caller cannot tell these cases apart, so it
                // should set nCount to a sentinel before the call.
                return;
            }
            // The path is absolute, so the root element must be get_log_cleaning_history. Any
            // other root yields an empty list and leaves nCount unchanged.
            XmlNodeList nodeList = m_xmlResponse.DocumentElement.SelectNodes("/get_log_cleaning_history/cleaning");
            if (nodeList != null)
            {
                for (int i = 0; i < nodeList.Count; i++)
                {
                    var node = nodeList[i].SelectSingleNode("type");
                    if (node != null)
                    {
                        // Every matching entry overwrites nCount, so the result is the cards value
                        // of the last type-0 entry in document order. Each such entry must carry a
                        // numeric cards element in the range -32768 to 32767. Otherwise Parse
                        // throws out of this method, because it is outside any try block.
                        if (short.Parse(node.InnerText) == 0) //cleaned type is principal (thermal head)
                        {
                            node = null;
                            node = nodeList[i].SelectSingleNode("cards");
                            nCount = short.Parse(node.InnerText);
                        }
                        node = null;
                    }
                }
                // Clearing these locals has no effect on the result; nCount already holds the last
                // matching value.
                nodeList = null;
            }
            m_xmlResponse = null;
            range.Close();
        }

        /// <summary>
        /// Converts a string to a cleanstatus enum.
        /// </summary>
        /// <returns> clean status enum </returns>
        /// <param name="strStatus"> String status converted </param>
        public CleanStatus StringToCleanStatus(string strStatus)
        {
            // CompareTo uses the current culture and is case-sensitive, so only exact lower-case
            // status words are matched.
            if (strStatus.CompareTo("prepare_cleaning") == 0)
            {
                return CleanStatus.prepare_cleaning;
            }
            else if (strStatus.CompareTo("cleaning") == 0)
            {
                return CleanStatus.cleaning;
            }
            else if (strStatus.CompareTo("cleaning_aborted") == 0)
            {
                return CleanStatus.cleaning_aborted;
            }
            else if (strStatus.CompareTo("cleaning_aborted_early") == 0)
            {
                return CleanStatus.cleaning_aborted_early;
            }
            else if (strStatus.CompareTo("cleaning_not_in_progress") == 0)
            {
                return CleanStatus.cleaning_not_in_progress;
            }
            else if (strStatus.CompareTo("insert_cleaning_card") == 0)
            {
                return CleanStatus.insert_cleaning_card;
            }
            else if (strStatus.CompareTo("prepare_cleaning") == 0)
            {
                return CleanStatus.prepare_cleaning;
            }
            else if (strStatus.CompareTo("reload_ribbon_and_cards") == 0)
            {
                return CleanStatus.reload_ribbon_and_cards;
            }
            else if (strStatus.CompareTo("remove_cards") == 0)
            {
                return CleanStatus.remove_cards;
            }
            else if (strStatus.CompareTo("remove_ribbon") == 0)
            {
                return CleanStatus.remove_ribbon;
            }
            else if (strStatus.CompareTo("remove_ribbon_and_cards") == 0)
            {
                return CleanStatus.remove_ribbon_and_cards;
            }
            else
            {
                // assume cleaning if the string does not match any of the ones above
                return CleanStatus.cleaning;
            }
        }
        /// <summary>
        /// Parses the clean status XML string
        /// </summary>
        /// <returns> nothing </returns>
        /// <param name="strXML"> clean status XML string </param>
        /// <param name="Status"> Clean status enum </param>
        public void ParseCleanStatus(string strXML, ref CleanStatus Status)
        {
            if (strXML.Length == 0)
            {
                return;
            }
            // Same load pattern as ParseCleanLog, with the same empty, null and bad-XML behaviour.
            XmlReader range = XmlReader.Create(new StringReader(strXML));
            XmlDocument m_xmlResponse = new XmlDocument();
            try
            {
                m_xmlResponse.Load(range);
            }
            catch (Exception)
            {
                // Unparsable XML returns with Status unchanged, and no failure is reported.
                return;
            }
            // When the node is not found, Status keeps the value the caller passed in.
            XmlNode node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_cleaning_status /cleaning_status");
            if (node != null)
            {
                // Text that StringToCleanStatus does not recognise comes back as cleaning. An
                // unknown printer reply therefore looks like a cleaning in progress.
                Status = StringToCleanStatus(node.InnerText);
                node = null;
            }
            m_xmlResponse = null;
            range.Close();
        }

        /// <summary>
        /// Parses clean log count XML string
        /// </summary>
        /// <returns> nothing </returns>
        /// <param name="strXML"> clean log count XML </param>
        /// <param name="nCount"> cards until next cleaning </param>
        public void ParseCardCount(string strXML, ref int nCount)
        {
            if (strXML.Length == 0)
            {
                return;
            }
            // Same load pattern: an empty string or bad XML returns with nCount unchanged.
            XmlReader range = XmlReader.Create(new StringReader(strXML));
            XmlDocument m_xmlResponse = new XmlDocument();
            try
            {
                m_xmlResponse.Load(range);
            }
            catch (Exception)
            {
                return;
            }
            // The path is absolute, so a reply with a different root leaves nCount unchanged.
            XmlNode node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_count/total_cards_until_next_cleaning");
            if (node != null)
            {
                // The count must fit in a short. Parse throws on larger values or on non-numeric
                // text, and that exception reaches the caller.
                nCount = short.Parse(node.InnerText);
                node = null;
            }
            m_xmlResponse = null;
            range.Close();
        }
    }

    /// <summary>
    /// This class holds no state. Each call parses its own XML string, so one instance can be
    /// reused across calls.
    /// </summary>
    public class GeneralStatusParser
    {

        public GeneralStatusParser()
            : base()
        {
        }

        /// <summary>
        /// Parses the direct-I/O printer state XML string to the printer state enum.
        /// </summary> 
        /// <returns> printer state enum from the printer state string passed in </returns> 
        /// <param name="wszState"> printer state string</param>
        public ZMPrinterStatus printerStateToInt(string wszState)
        {
            if (wszState.CompareTo("initializing") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_INITIALIZING;
            }
            else if (wszState.CompareTo("idle") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_IDLE;
            }
            else if (wszState.CompareTo("xfer_rollers_heating") == 0 || wszState.CompareTo("printing_heating") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_HEATING;
            }
            else if (wszState.CompareTo("standby") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_STANDBY;
            }
            else if (wszState.CompareTo("printing") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_PRINTING;
            }
            else if (wszState.CompareTo("alarm_handling") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_ALARM_HANDLING;
            }
            else if (wszState.CompareTo("offline") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_OFFLINE;
            }
            else if (wszState.CompareTo("canceling") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_CANCELING;
            }
            else if (wszState.CompareTo("temp_out_of_range") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_TEMP_OUT_OF_RANGE;
            }
            else if (wszState.CompareTo("mag_ops") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_MAG_OPS;
            }
            else if (wszState.CompareTo("contact_ops") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_CONTACT_OPS;
            }
            else if (wszState.CompareTo("contactless_ops") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_CONTACTLESS_OPS;
            }
            else if (wszState.CompareTo("config_data") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_CONFIG_DATA;
            }
            else if (wszState.CompareTo("job_data") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_JOB_DATA;
            }
            else if (wszState.CompareTo("diagnostic_mode") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_DIAGNOSTIC_MODE;
            }
            else if (wszState.CompareTo("xfer_rollers_cooling") == 0 || wszState.CompareTo("printing_cooling") == 0 || wszState.CompareTo("laminating_cooling") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_TRANSFER_ROLLERS_COOLING;
            }
            else if (wszState.CompareTo("insert_card") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_INSERT_CARD;
            }
            else if (wszState.CompareTo("laminating") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_LAMINATING;
            }
            else if (wszState.CompareTo("laminating_heating") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_LAMINATING_HEATING;
            }
            else if (wszState.CompareTo("pausing") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_PAUSING;
            }
            else if (wszState.CompareTo("paused") == 0)
            {
                return ZMPrinterStatus.PRINTER_STATE_PAUSED;
            }
            else
            {
                // Any unmatched or differently cased string, including an empty one, becomes
                // UNKNOWN instead of throwing.
                return ZMPrinterStatus.PRINTER_STATE_UNKNOWN;
            }
        }

        /// <summary>
        /// Parses the direct-I/O laminator state XML string to the laminator state enum.
        /// </summary> 
        /// <returns> laminator state enum from the laminator state string passed in </returns> 
        /// <param name="wszLamState"> Laminator state string</param>
        public LAM_STATE lamStateToInt(string wszLamState)
        {
            if (wszLamState.CompareTo("uninitialized") == 0)
            {
                return LAM_STATE.LAM_STATE_UNINITIALIZED;
            }
            else if (wszLamState.CompareTo("initializing") == 0)
            {
                return LAM_STATE.LAM_STATE_INITIALIZING;
            }
            else if (wszLamState.CompareTo("ready") == 0)
            {
                return LAM_STATE.LAM_STATE_READY;
            }
            else if (wszLamState.CompareTo("standby") == 0)
            {
                return LAM_STATE.LAM_STATE_STANDBY;
            }
            else if (wszLamState.CompareTo("laminating") == 0)
            {
                return LAM_STATE.LAM_STATE_LAMINATING;
            }
            else if (wszLamState.CompareTo("not_ready") == 0)
            {
                return LAM_STATE.LAM_STATE_NOT_READY;
            }
            else if (wszLamState.CompareTo("not_used") == 0)
            {
                return LAM_STATE.LAM_STATE_NOT_USED;
            }
            else if (wszLamState.CompareTo("init_error") == 0)
            {
                return LAM_STATE.LAM_STATE_INIT_ERROR;
            }
            else if (wszLamState.CompareTo("comm_error") == 0)
            {
                return LAM_STATE.LAM_STATE_COMM_ERROR;
            }
            else if (wszLamState.CompareTo("fault_error") == 0)
            {
                return LAM_STATE.LAM_STATE_FAULT_ERROR;
            }
            else if (wszLamState.CompareTo("door_open") == 0)
            {
                return LAM_STATE.LAM_STATE_DOOR_OPEN;
            }
            else
            {
                // Unmatched laminator text becomes UNKNOWN, and no exception is raised.
                return LAM_STATE.LAM_STATE_UNKNOWN;
            }
        }
        /// <summary>
        /// Parses the direct-I/O printer status XML string to the printer status object.
        /// </summary> 
        /// <returns> true if parsing was successful, false if there was an 
        /// exception thrown </returns> 
        /// <param name="strXML"> printer general status XML string</param>
        /// <param name="argStatus"> general status object that holds printer status</param>
        public bool ParseXML(string strXML, ref ZMGeneralStatus argStatus)
        {
            // An empty string gives false before anything is read. A null string throws instead.
            if (strXML.Length == 0)
            {
                return false;
            }
            XmlReader range = XmlReader.Create(new StringReader(strXML));
            XmlDocument m_xmlResponse = new XmlDocument();
            try
            {
                m_xmlResponse.Load(range);
            }
            catch (Exception)
            {
                return false;
            }
            // Fields are written to argStatus one at a time in this order. If a later int.Parse
            // throws, the method returns false, but every field set before it has already been
            // overwritten. A false result therefore does not mean argStatus is unchanged.
            try
            {
                //General status
                XmlNode node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_general_status/param_chg_counter");
                // Each element is optional. A missing one leaves the matching field of argStatus
                // untouched, so values from an earlier call can remain.
                if (node != null)
                {
                    argStatus.CfgChange = int.Parse(node.InnerText);
                    node = null;
                }

                node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_general_status/printer_state");
                if (node != null)
                {
                    // The state string is mapped with printerStateToInt, which never throws on
                    // unknown text.
                    argStatus.status = printerStateToInt(node.InnerText);
                    node = null;
                }

                node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_general_status/alarms");
                if (node != null)
                {
                    int length = node.InnerText.Length;
                    if (length > 0)
                    {
                        try
                        {
                            // The alarms text is read as hexadecimal after dropping its first two
                            // characters, so "0x00FF" gives 255. A one-character value makes
                            // Substring throw, and text that is not hex makes Parse throw. Both
                            // are swallowed here, so Alarm keeps whatever value it had before, and
                            // parsing goes on with the next field.
                            argStatus.Alarm = int.Parse(node.InnerText.Substring(2, length - 2), System.Globalization.NumberStyles.HexNumber);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    node = null;
                }

                node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_general_status/error");
                if (node != null)
                {
                    // error, warning and the job counters must be decimal integers in int range.
                    // Any other text ends the parse with false.
                    argStatus.error = int.Parse(node.InnerText);
                    node = null;
                }
                node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_general_status/warning");
                if (node != null)
                {
                    argStatus.warning = int.Parse(node.InnerText);
                    node = null;
                }
                node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_general_status/num_jobs_receiving_or_pending");
                if (node != null)
                {
                    argStatus.jobsPending = int.Parse(node.InnerText);
                    node = null;
                }
                node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_general_status/num_jobs_done_ok");
                if (node != null)
                {
                    argStatus.jobsComplete = int.Parse(node.InnerText);
                    node = null;
                }
                node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_general_status/num_jobs_done_error");
                if (node != null)
                {
                    argStatus.jobsErrors = int.Parse(node.InnerText);
                    node = null;
                }

                node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_general_status/num_jobs_total");
                if (node != null)
                {
                    argStatus.jobsTotal = int.Parse(node.InnerText);
                    node = null;
                }

                node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_general_status/action_id_next");
                if (node != null)
                {
                    argStatus.nextActionID = int.Parse(node.InnerText);
                    node = null;
                }

                node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_general_status/laminator_state");
                if (node != null)
                {
                    // The laminator state is optional. Printers without a laminator simply leave
                    // LaminatorStatus as it was.
                    argStatus.LaminatorStatus = lamStateToInt(node.InnerText);
                    node = null;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the wireless status XML string.
        /// </summary>
        /// <returns> true if the XML could be loaded, otherwise false </returns>
        /// <param name="strXML"> wireless status XML string </param>
        /// <param name="Status">wireless status object to hold the values parsed from the XML string</param>
        public bool ParseWirelessStatusXML(string strXML, ref WirelessStatus Status)
        {
            if (strXML.Length == 0)
            {
                return false;
            }
            // An empty string or XML that will not load gives false, and Status is not touched.
            XmlReader range = XmlReader.Create(new StringReader(strXML));
            XmlDocument m_xmlResponse = new XmlDocument();
            try
            {
                m_xmlResponse.Load(range);
            }
            catch (Exception)
            {
                return false;
            }

            // Each wireless field is written only when its element is present. Absent elements
            // leave the field of Status as the caller set it.
            XmlNode node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_wireless_status/state");
            if (node != null)
            {
                Status.State = node.InnerText;
                node = null;
            }

            node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_wireless_status/ssid");
            if (node != null)
            {
                Status.SSID = node.InnerText;
                node = null;
            }


            // The channel is taken as a plain decimal number.
            node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_wireless_status/channel");
            if (node != null)
            {
                // int.Parse is outside any try block in this method. Non-numeric channel, signal
                // or rate text throws to the caller instead of giving false.
                Status.Channel = int.Parse(node.InnerText);
                node = null;
            }

            node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_wireless_status/rssi");
            if (node != null)
            {
                Status.RSSI = int.Parse(node.InnerText);
                node = null;
            }

            node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_wireless_status/snr");
            if (node != null)
            {
                Status.SNR = int.Parse(node.InnerText);
                node = null;
            }
            node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_wireless_status/rssi");
            if (node != null)
            {
                Status.RSSI = int.Parse(node.InnerText);
                node = null;
            }
            node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_wireless_status/nf");
            if (node != null)
            {
                Status.NF = int.Parse(node.InnerText);
                node = null;
            }
            node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_wireless_status/security");
            if (node != null)
            {
                Status.Security = node.InnerText;
                node = null;
            }

            node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_wireless_status/crypto");
            if (node != null)
            {
                Status.Crypto = node.InnerText;
                node = null;
            }

            // The rate is taken as a decimal integer, with no unit conversion.
            node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_wireless_status/rate");
            if (node != null)
            {
                Status.Rate = int.Parse(node.InnerText);
                node = null;
            }

            node = m_xmlResponse.DocumentElement.SelectSingleNode("/get_wireless_status/bssid");
            if (node != null)
            {
                Status.strBSSID = node.InnerText;
                node = null;
            }
            // true only means the XML loaded. It does not mean any wireless field was found.
            return true;
        }
        /// <summary>
        /// Parses the wireless certificate list XML string.
        /// </summary>
        /// <returns> true if the XML could be loaded, otherwise false </returns>
        /// <param name="strXML"> wireless certificate list XML string </param>
        /// <param name="WirelessCertificate"> certificate object to hold parsed values </param>
        public bool ParseWirelessCertificate(string strXML, ref ZMWirelessCertifcate WirelessCertificate)
        {


            if (strXML.Length == 0)
            {
                return false;
            }
            // An empty string or bad XML gives false before any certificate field is changed.
            XmlReader range = XmlReader.Create(new StringReader(strXML));
            XmlDocument m_xmlResponse = new XmlDocument();
            try
            {
                m_xmlResponse.Load(range);
            }
            catch (Exception)
            {
                return false;
            }

            // GetElementsByTagName matches name elements at any depth, not only direct children of
            // the root.
            XmlNodeList nodeList = m_xmlResponse.GetElementsByTagName("name");
            for (int i = 0; i < nodeList.Count; i++)
            {
                // Only these exact, case-sensitive file names are recognised. Any other name is
                // ignored, and fields with no match keep their previous values.
                if (nodeList[i].InnerXml.CompareTo("CACERTSV.NRD") == 0)
                {
                    // The stored value is the matched literal itself, so a filled field only
                    // records that the file was listed.
                    WirelessCertificate.ServerCertFileName = nodeList[i].InnerXml;
                }
                else if (nodeList[i].InnerXml.CompareTo("CERTCLN.NRD") == 0)
                {
                    WirelessCertificate.ClientCertFileName = nodeList[i].InnerXml;
                }
                else if (nodeList[i].InnerXml.CompareTo("PRIVKEY.NRD") == 0)
                {
                    WirelessCertificate.PrivateKeyFileName = nodeList[i].InnerXml;
                }
                else if (nodeList[i].InnerXml.CompareTo("ZEBRA.PAC") == 0)
                {
                    WirelessCertificate.PACFileName = nodeList[i].InnerXml;
                }
            }
            return true;
        }

    }

    /// <summary>
    /// Holds a setting with its limits. Nothing here enforces min &lt;= val &lt;= max; callers must
    /// check that themselves.
    /// </summary>
    public class MinMaxVal
    {
        /// <summary>
        /// The minimum allowed value.
        /// </summary>
        public int min;
        /// <summary>
        /// The maximum allowed value.
        /// </summary>
        public int max;
        /// <summary>
        /// The currently configured value.
        /// </summary>
        public int val;

        public MinMaxVal()
            : base()
        {
        }

    }



    /// <summary>
    /// Structure for Custom card information
    /// </summary>
    public class CustomCardInfo
    {
        /// <summary>
        /// Card type.
        /// </summary>
        public int type;
        /// <summary>
        /// Custom card part number.
        /// </summary>
        public string partNumber;
        /// <summary>
        /// Custom card description.
        /// </summary>
        public string description;
        /// <summary>
        /// Card thickness.
        /// </summary>
        public float thickness;
        /// <summary>
        /// Coercivity for magnetic encode.
        /// </summary>
        public byte coercivity;
        /// <summary>
        /// 'Magstripe' flag.
        /// </summary>
        public bool magStripe;
        /// <summary>
        /// 'Contact encode' flag.
        /// </summary>
        public bool contactEncode;
        /// <summary>
        /// 'Contactless encode' flag.
        /// </summary>
        public bool contactlessEncode;
        /// <summary>
        /// Custom card transfer temperature setting.
        /// </summary>
        public TransferTempInfo transferTemp;
        /// <summary>
        /// Custom card transfer speed setting.
        /// </summary>
        public TransferSpeedInfo transferSpeed;
        /// <summary>
        /// Custom card cal table.
        /// </summary>
        public int calTable;

        /// <summary>
        /// Lamination adjustments for the custom card; the field is null until a caller assigns it.
        /// </summary>
        public LaminationAdjustmentsNew lamAdjustments;

        /// <summary>
        /// Printer default specified string to show in gui
        /// </summary> 
        public string displayedString;

        /// <summary>
        /// The constructor sets nothing. Strings and lamAdjustments start as null, and numbers and
        /// flags start at zero or false.
        /// </summary>
        public CustomCardInfo()
            : base()
        {
        }
    }

    /// <summary>
    /// Structure to carry wireless scan results.
    /// </summary>
    public struct WAccessPoint
    {
        /// <summary>
        /// SSID of access point.
        /// </summary>
        private string b;

        /// <summary>
        /// BSSID of the access point, kept as text.
        /// </summary>
        public string BSSID;
        /// <summary>
        /// Marks the entry the user picked from a scan list.
        /// </summary>
        public bool bSelected;
        public int nChannel;
        public bool bPrivacy;
        /// <summary>
        /// Signal strength as an integer; the scale is set by whatever filled the struct.
        /// </summary>
        public int nSignalStrength;
        public bool bInfrastructure;
        /// <summary>
        /// Security and encryption are kept as raw text, not as enums.
        /// </summary>
        public string uSecurity;
        public string uEncryption;
        /// <summary>
        /// Maximum data rate of the access point.
        /// </summary>
        public int nMaxDataRate;
        /// <summary>
        /// 'Enable SSID' flag.
        /// </summary>
        public bool EnableSSID;
        /// <summary>
        /// 'Enable BSSID' flag.
        /// </summary>
        public bool EnableBSSID;

        /// <summary>
        /// SSID of AP.
        /// </summary>
        public string SSID { get { return this.b; } set { this.b = value; } }

    }

    /// <summary>
    /// ID information structure.
    /// </summary>
    public struct PrinterIDInfo
    {
        /// <summary>
        /// Printer vendor.
        /// </summary>
        public string vendor;
        /// <summary>
        /// Printer model.
        /// </summary>
        public string model;
        /// <summary>
        /// Printer serial number.
        /// </summary>
        public string serialNumber;
        /// <summary>
        /// Printer MAC address.
        /// </summary>
        public string mac;
        /// <summary>
        /// Printer head serial number.
        /// </summary>
        public string printHeadSerial;
        /// <summary>
        /// Printer OEM code.
        /// </summary>
        public string oemCode;
        /// <summary>
        /// Printer firmware version.
        /// </summary>
        public string fwVersion;
        /// <summary>
        /// Printer media version.
        /// </summary>
        public string mediaVersion;
        /// <summary>
        /// Printer heater version.
        /// </summary>
        public string heaterVersion;
        /// <summary>
        /// Printer TelvoTix version.
        /// </summary>
        public string telvoTixVersion;
        /// <summary>
        /// Printer laminator serial number.
        /// </summary>
        public string lamSerialNo;
        /// <summary>
        /// Printer laminator firmware version.
        /// </summary>
        public string lamFwVersion;
        /// <summary>
        /// Printer laminator MAB version.
        /// </summary>
        public string lamMabVersion;
        /// <summary>
        /// MAC address of the wireless interface, kept apart from the wired mac field.
        /// </summary>
        public string WirelessMAC;

        /// <summary>
        /// A default PrinterIDInfo has every string null. After this call every field is an empty
        /// string, so callers can read Length or concatenate without null checks. WAccessPoint is a
        /// value type, so assignment copies it, and changing a copy does not change the entry in a
        /// list or array.
        /// </summary>
        public void Initialize()
        {
            this.fwVersion = "";
            this.heaterVersion = "";
            this.mac = "";
            this.mediaVersion = "";
            this.model = "";
            this.oemCode = "";
            this.printHeadSerial = "";
            this.serialNumber = "";
            this.vendor = "";
            this.telvoTixVersion = "";
            this.lamSerialNo = "";
            this.lamFwVersion = "";
            this.lamMabVersion = "";
            // Any string field added to this struct must also be reset here, or it will stay null
            // after Initialize.
            this.WirelessMAC = "";
        }
    }
}
