/*
 * Reads printer capability XML and country-list XML into values the caller supplies.
 * ParseCapabilities loads the text into an XmlDocument, looks up each known element by absolute
 * path under the capabilities root, and writes what it finds into the ZMCaps passed by reference.
 * Elements that are absent leave the matching field as it was. Language and port lists are handled
 * by GetOCPLanguages and GetDevicePorts, encoder text by StringToEncoderType, and internal encoder
 * details by ConfigXMLParser. ParseCountryCode loads and queries the wireless country list in the
 * same way.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Globalization;

namespace XMLParser {
    public class GeneralCapabilitiesXMLParser {
        /// <summary>
        /// The match is case-insensitive because of ToLower, so "AAMVA" gives AAMVA. Both "jis" and
        /// "jis-ii" give JIS, and any other text, such as "track3", gives None.
        /// </summary>
        MagEncoderType StringToEncoderType(string magEncoderType) {

            switch (magEncoderType.ToLower()) {
                case ("iso"):
                    return MagEncoderType.ISO;
                case ("aamva"):
                    return MagEncoderType.AAMVA;
                case ("custom"):
                    return MagEncoderType.Custom;
                case ("binary"):
                    return MagEncoderType.Binary;
                case ("jis"):
                    return MagEncoderType.JIS;
                case ("jis-ii"):
                    return MagEncoderType.JIS;
            }

            return MagEncoderType.None;
        }

        public void ParseCapabilities(string capabilitiesXML, ref ZMCaps printerCapabilities, ref string errorText) {
            // Empty input returns at once, and so does XML that fails to load; in both cases
            // printerCapabilities and errorText are left untouched.
            if (capabilitiesXML.Length == 0) {
                return;
            }

            XmlReader xml = XmlReader.Create(new StringReader(capabilitiesXML));

            //Create a new empty XmlDocument
            XmlDocument doc = new XmlDocument();
            try {
                doc.Load(xml);
            }
            catch (Exception) {
                return;
            }

            XmlNode capabilities;

            // The paths are absolute, so a document whose root is not capabilities matches nothing
            // and leaves every field unchanged.
            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/ocp_languages");
            if (capabilities != null) {
                GetOCPLanguages(capabilities, ref printerCapabilities, ref errorText);
                capabilities = null;
            }
            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/device_ports");
            if (capabilities != null) {
                GetDevicePorts(capabilities, ref printerCapabilities, ref errorText);
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/memory/ram");
            if (capabilities != null) {
                // int.Parse here, and long.Parse and int.Parse below, are not inside a try block,
                // so non-numeric text throws out of ParseCapabilities to the caller.
                printerCapabilities.ramTotal = int.Parse(capabilities.InnerText);
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/memory/flash");
            if (capabilities != null) {
                printerCapabilities.flashTotal = long.Parse(capabilities.InnerText);
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/print_system");
            if (capabilities != null) {
                // The match is exact and case-sensitive: "direct" gives 0, and any other text,
                // including "Direct", gives 1.
                printerCapabilities.printerType = (capabilities.InnerText.Equals("direct") == true) ? 0 : 1;
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/print_type");
            if (capabilities != null) {
                // Only "2_side" maps to 2; every other value becomes 1 before the cast to
                // PrinterSides.
                printerCapabilities.printerSide = (PrinterSides)((capabilities.InnerText.Equals("2_side") == true) ? 2 : 1);
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/image/logical_page/length");
            if (capabilities != null) {
                printerCapabilities.logicalPageLength = int.Parse(capabilities.InnerText);
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/image/logical_page/width");
            if (capabilities != null) {
                printerCapabilities.logicalPageWidth = int.Parse(capabilities.InnerText);
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/image/physical_page/length");
            if (capabilities != null) {
                printerCapabilities.physicalPageLength = int.Parse(capabilities.InnerText);
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/image/physical_page/width");
            if (capabilities != null) {
                printerCapabilities.physicalPageWidth = int.Parse(capabilities.InnerText);
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/mag_encoder");
            if (capabilities != null) {
                printerCapabilities.magEncoderType = StringToEncoderType(capabilities.InnerText);
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/mag_stripe");
            if (capabilities != null) {
                // Only the exact text "front" gives stripe location 0; any other text gives 1.
                printerCapabilities.magStripeLocation = (StripeLocation)((capabilities.InnerText.Equals("front") == true) ? 0 : 1);
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/internal_encoder");
            if (capabilities != null) {
                ConfigXMLParser configXmlParser = new ConfigXMLParser();
                // The node and the internalEncoder member are both passed by reference, so that
                // parser fills the nested value in place and may also write errorText.
                configXmlParser.GetInternalEncoderInfo(capabilities, ref printerCapabilities.internalEncoder, ref errorText);
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/barcodes/barcode");
            // The presence of a single barcode element is enough, and its content is not read. The
            // flag is only ever set to true here and never cleared.
            if (capabilities != null) {
                printerCapabilities.barcode = true;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/laminator");
            if (capabilities != null) {
                // True only for the exact text "present".
                printerCapabilities.laminatorPresent = (capabilities.InnerText.Equals("present") == true) ? true : false;
                capabilities = null;
            }

            capabilities = doc.DocumentElement.SelectSingleNode("/capabilities/laminator_type");
            if (capabilities != null) {
                // Uses the same "2_side" rule as print_type: 2 for that text, 1 otherwise.
                printerCapabilities.lamType = (PrinterSides)((capabilities.InnerText.Equals("2_side") == true) ? 2 : 1);
                capabilities = null;
            }


            doc = null;

            xml.Close();
        }

        public void GetOCPLanguages(XmlNode xmlNode, ref ZMCaps printerCapabilities, ref string errorText) {
            // The array has one slot for every child node of ocp_languages, but only
            // ocp_language/name matches are copied in, filling from the front. For example, three
            // children of which two hold a name give a three-slot array whose last entry stays
            // null.
            printerCapabilities.OcpLanguages = new String[xmlNode.ChildNodes.Count];

            try {
                XmlNodeList theList = xmlNode.SelectNodes("ocp_language/name");

                for (int i = 0; i < xmlNode.ChildNodes.Count; i++) {
                    // XmlNodeList returns null for an index past its end, and this check depends
                    // on that when the child count exceeds the number of matches.
                    if (theList[i] != null) {
                        printerCapabilities.OcpLanguages[i] = theList[i].InnerText;
                    }
                }
            }
            catch (Exception e) {
                // An exception leaves the array partly filled and puts the exception text in
                // errorText.
                errorText = e.ToString();
            }
        }

        public void GetDevicePorts(XmlNode xmlNode, ref ZMCaps printerCapabilities, ref string errorText) {
            try {
                XmlNodeList theList = xmlNode.SelectNodes("device_port/type");

                for (int i = 0; i < xmlNode.ChildNodes.Count; i++) {
                    if (theList[i] != null) {
                        // The substring tests run in this order, so a type containing both "wifi"
                        // and "bluetooth" sets only WirelessAvailable. The flags are only set and
                        // never cleared, so earlier true values survive.
                        if (theList[i].InnerText.Contains("wifi")) {
                            printerCapabilities.WirelessAvailable = true;
                        }
                        else if (theList[i].InnerText.Contains("bluetooth")) {
                            printerCapabilities.Bluetooth = true;
                        }
                        else if (theList[i].InnerText.Contains("ethernet")) {
                            printerCapabilities.WiredAvailable = true;
                        }
                    }
                }
            }
            catch (Exception e) {
                errorText = e.ToString();
            }
        }

        /// <summary>
        /// On empty or unparsable input countryCodeList is left as passed in; a missing
        /// supported_countries element is reported through errorText.
        /// </summary>
        public void ParseCountryCode(string CountrycodeXML, ref string[] countryCodeList, ref string errorText) {

            if (CountrycodeXML.Length == 0) {
                return;
            }

            XmlReader xml = XmlReader.Create(new StringReader(CountrycodeXML));

            XmlDocument doc = new XmlDocument();
            try {
                doc.Load(xml);
            }
            catch (Exception) {
                return;
            }

            // Unlike the lookups in ParseCapabilities, a missing element here is reported through
            // errorText rather than passed over silently.
            XmlNode countryNode = doc.DocumentElement.SelectSingleNode("/wireless/supported_countries");
            if (countryNode == null) {
                errorText = "supported_countries element not found";
                xml.Close();
                return;
            }
            XmlNodeList theList = countryNode.SelectNodes("country");

            // The caller's list is replaced only after the element is found. Its size counts all
            // children, so entries with no country match stay null.
            countryCodeList = new String[countryNode.ChildNodes.Count];

            for (int i = 0; i < countryNode.ChildNodes.Count; i++) {
                if (theList[i] != null) {
                   
                    // ToTitleCase uses the current culture and leaves all-uppercase words alone,
                    // so "united states" becomes "United States" while "USA" stays "USA".
                    countryCodeList[i] = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(theList[i].InnerText);
                  
                }
            }

            doc = null;
            xml.Close();

        }
    }
}
