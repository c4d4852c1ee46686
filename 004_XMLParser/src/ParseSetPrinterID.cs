/*
 * Converts printer identity data between a PrinterIDInfo value and printer_id XML.
 * ComposePrinterXML writes each identity field as a child element through a writer that declares
 * UTF-8. GetPrinterIDInformation reads the same element names, plus wireless_physical_address,
 * back into a PrinterIDInfo passed by reference. GetPrinterProfileVersion reads the three
 * profile_version parts and formats them as a dotted string. Both readers load the text into an
 * XmlDocument and return false only for empty input or XML that fails to load.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace XMLParser {
    /// <summary>
    /// XmlWriter reads this Encoding property when it writes the declaration, so the output states
    /// encoding="utf-8" while the text itself is still a .NET string.
    /// </summary>
    public class Utf8StringWriter : System.IO.StringWriter {
        public override System.Text.Encoding Encoding {
            get { return System.Text.Encoding.UTF8; }
        }
    }

    public class SetPrinterID {
        public bool ComposePrinterXML(PrinterIDInfo printerInfo, out string outputXML, out string errorText) {
            // returnCode is never changed, so the method returns true in every case. A failure
            // shows only as a non-empty errorText, with outputXML left as an empty string.
            bool returnCode = true;
            errorText = "";
            outputXML = "";
            try {

                System.IO.TextWriter stringWriter = new Utf8StringWriter();

                //Setup Xml Writer to write XML.
                System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(stringWriter);

                writer.WriteStartDocument();
                writer.WriteStartElement("printer_id");
                // Elements are written in this order; the reader below looks each one up by path,
                // so the order does not matter to it.
                writer.WriteElementString("vendor", printerInfo.vendor);
                writer.WriteElementString("printer_model", printerInfo.model);
                writer.WriteElementString("printer_serial", printerInfo.serialNumber);
                writer.WriteElementString("physical_address", printerInfo.mac);
                writer.WriteElementString("printhead_serial", printerInfo.printHeadSerial);
                writer.WriteElementString("oem_country", printerInfo.oemCode);
                writer.WriteElementString("firmware_version", printerInfo.fwVersion);
                writer.WriteElementString("hcb_fw_version", printerInfo.heaterVersion);
                writer.WriteElementString("mab_fw_version", printerInfo.mediaVersion);
                writer.WriteElementString("laminator_fw_version", printerInfo.lamFwVersion);
                writer.WriteElementString("lam_mab_fw_version", printerInfo.lamMabVersion);
                writer.WriteElementString("telvotix_version", printerInfo.telvoTixVersion);
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                // Calling ToString after Flush yields the whole document, declaration included.
                outputXML = stringWriter.ToString();

            }
            catch (Exception e) {
                errorText = e.ToString();
            }

            return returnCode;
        }

        public bool GetPrinterIDInformation(string strXML, ref PrinterIDInfo printerInfo) {
            // false means empty input or XML that failed to load. true means only that the XML
            // loaded, even if no element below matched.
            if (strXML.Length == 0) {
                return false;
            }

            XmlReader xml = XmlReader.Create(new StringReader(strXML));

            //Create a new empty XmlDocument
            XmlDocument doc = new XmlDocument();
            try {
                doc.Load(xml);
            }
            catch (Exception) {
                // Returns false before any field of printerInfo is touched.
                return false;
            }

            XmlNode printerIDInformation;

            // Each element that is found overwrites its field, while absent elements leave the
            // caller's existing values, so a partial document updates only part of printerInfo.
            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/vendor");
            if (printerIDInformation != null) {
                printerInfo.vendor = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/printer_model");
            if (printerIDInformation != null) {
                printerInfo.model = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/printer_serial");
            if (printerIDInformation != null) {
                printerInfo.serialNumber = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/physical_address");
            if (printerIDInformation != null) {
                printerInfo.mac = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/printhead_serial");
            if (printerIDInformation != null) {
                printerInfo.printHeadSerial = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/oem_country");
            if (printerIDInformation != null) {
                printerInfo.oemCode = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/firmware_version");
            if (printerIDInformation != null) {
                printerInfo.fwVersion = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            // heaterVersion comes from hcb_fw_version and mediaVersion from mab_fw_version.
            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/hcb_fw_version");
            if (printerIDInformation != null) {
                printerInfo.heaterVersion = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/mab_fw_version");
            if (printerIDInformation != null) {
                printerInfo.mediaVersion = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/laminator_fw_version");
            if (printerIDInformation != null) {
                printerInfo.lamFwVersion = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/lam_mab_fw_version");
            if (printerIDInformation != null) {
                printerInfo.lamMabVersion = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/telvotix_version");
            if (printerIDInformation != null) {
                printerInfo.telvoTixVersion = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            // ComposePrinterXML writes no wireless_physical_address element, so WirelessMAC does
            // not carry through a compose-then-read pass of these two methods.
            printerIDInformation = doc.DocumentElement.SelectSingleNode("/printer_id/wireless_physical_address");
            if (printerIDInformation != null) {
                printerInfo.WirelessMAC = printerIDInformation.InnerText;
                printerIDInformation = null;
            }

            return true;
        }

        public bool GetPrinterProfileVersion(string strXML, ref string ProfileVersion) {
            if (strXML.Length == 0) {
                return false;
            }

            XmlReader xml = XmlReader.Create(new StringReader(strXML));

            //Create a new empty XmlDocument
            XmlDocument doc = new XmlDocument();
            try {
                doc.Load(xml);
            }
            catch (Exception) {
                return false;
            }

            // Parts that are missing stay 0, so a printer_id with no profile_version still returns
            // true with "00.00.00".
            int major = 0, proto = 0, custom = 0;
            XmlNode profileVersionInformation;
            profileVersionInformation = doc.DocumentElement.SelectSingleNode("/printer_id/profile_version/major");
            if (profileVersionInformation != null) {
                // Int32.Parse is not inside a try block, so non-numeric text throws to the caller.
                major = Int32.Parse(profileVersionInformation.InnerText);
                profileVersionInformation = null;
            }

            profileVersionInformation = doc.DocumentElement.SelectSingleNode("/printer_id/profile_version/proto");
            if (profileVersionInformation != null) {
                proto = Int32.Parse(profileVersionInformation.InnerText);
                profileVersionInformation = null;
            }

            profileVersionInformation = doc.DocumentElement.SelectSingleNode("/printer_id/profile_version/custom");
            if (profileVersionInformation != null) {
                custom = Int32.Parse(profileVersionInformation.InnerText);
                profileVersionInformation = null;
            }

            // Each part is padded to at least two digits: major 1, proto 2 and custom 15 give
            // "01.02.15", while a value of 123 is written in full as "123".
            ProfileVersion = String.Format("{0:00}.{1:00}.{2:00}", major, proto, custom);

            return true;
        }
    }
}
