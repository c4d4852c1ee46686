/*
 * Turns a printer configuration object into an XML string with a configuration root element,
 * writing only the sections chosen by a bit-flag mask. ComposeSetConfigXML is the public entry
 * point: it creates one XmlWriter over a UTF-8-declaring string writer and passes that writer by
 * reference to private helpers for the wireless, power, mechanical, card, transfer and laminator
 * sections. Small mapping helpers turn enums and integer codes into the lowercase tokens the XML
 * uses. Two min/max helpers write the recurring element shape, with min and max attributes and the
 * value as text. The isPhoenixPrinter flag is fixed at construction and adds or drops a few
 * elements in the power adjustment and cleaning threshold sections. Errors go back through a ref
 * string that holds the exception text, not by throwing.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace XMLParser
{
    public class ConfigXMLWriter
    {
        /// <summary>
        /// Read while writing: when true, the inhibit, helper and transfer_rollers elements are
        /// left out, and the printhead_lapping, ph_lapping and pre_warning cleaning elements are
        /// added to the first cleaning_thresholds block.
        /// </summary>
        private bool isPhoenixPrinter;

        // Constructor
        public ConfigXMLWriter(bool _isPhoenixPrinter)
        {
            // The flag cannot change after construction, so writing for the other printer family
            // needs a new instance.
            isPhoenixPrinter = _isPhoenixPrinter;
        }

        /// <summary>
        /// Maps the security enum to the token for the wireless security element. Any member
        /// without a case falls through to "none". WPA and EAP both start with "wpa", followed by a
        /// space and psk or eap.
        /// </summary>
        private string WirelessSecurityToString(WirelessSecurityTypeEnum security)
        {
            switch (security)
            {
                case WirelessSecurityTypeEnum.WEP40:
                    return "wep40";
                case WirelessSecurityTypeEnum.WEP104:
                    return "wep104";
                case WirelessSecurityTypeEnum.WPA:
                    return "wpa psk";
                case WirelessSecurityTypeEnum.WPA2:
                    return "wpa2";
                case WirelessSecurityTypeEnum.EAP:
                    return "wpa eap";
                default:
                    break;
            }
            return "none";
        }

        /// <summary>
        /// Maps the crypto enum to the uppercase token for the crypto element. Any member without a
        /// case falls through to "none".
        /// </summary>
        private string WirelessCryptoToString(WirelessCryptoTypeEnum crypto)
        {
            switch (crypto)
            {
                case WirelessCryptoTypeEnum.RC4:
                    return "RC4";
                case WirelessCryptoTypeEnum.CCMP:
                    return "CCMP";
                case WirelessCryptoTypeEnum.TKIP:
                    return "TKIP";
                default:
                    break;
            }
            return "none";
        }

        /// <summary>
        /// An unmatched value maps to "med", the same token as ErrorControl.Med, so a value outside
        /// the three cases is written as the middle level rather than as none.
        /// </summary>
        private string ErrorControlToString(ErrorControl control)
        {
            switch (control)
            {
                case ErrorControl.High:
                    return "high";
                case ErrorControl.Med:
                    return "med";
                case ErrorControl.None:
                    return "none";
            }
            return "med";
        }

        /// <summary>
        /// The alreadyinprinter member is written as the shorter token "inprinter". Any value
        /// without its own case is written as "hopper", the same as eFeedMode.Hopper.
        /// </summary>
        private string FeederModeToString(eFeedMode mode)
        {
            switch (mode)
            {
                case eFeedMode.auto:
                    return "auto";
                case eFeedMode.Hopper:
                    return "hopper";
                case eFeedMode.manual:
                    return "manual";
                case eFeedMode.alreadyinprinter:
                    return "inprinter";
                default:
                    return "hopper";
            }
        }

        /// <summary>
        /// Takes the raw byte code: 1 gives "low", 2 gives "high", and 0 or any other value gives
        /// an empty string. WriteCardInfo then writes an empty string as a coercivity element with
        /// no text, so coercivity 7 looks the same as 0.
        /// </summary>
        private string CoercivityToString(byte Coercivity)
        {
            switch (Coercivity)
            {
                case (byte)1:
                    return "low";
                case (byte)2:
                    return "high";
                case (byte)0:
                    return "";
            }
            return "";
        }

        /// <summary>
        /// Three named widths map to their own names, and any other value is written as "full".
        /// </summary>
        private string LaminateWidthToString(LaminateWidth lamWidth)
        {
            switch (lamWidth)
            {
                case LaminateWidth.mag:
                    return "mag";
                case LaminateWidth.full:
                    return "full";
                case LaminateWidth.signature:
                    return "signature";
            }
            return "full";
        }

        /// <summary>
        /// Both noreg and any unmatched value are written as "none", so the two cannot be told
        /// apart in the output.
        /// </summary>
        private string LaminateRegistrationToString(LaminateRegistration lamRegistration)
        {
            switch (lamRegistration)
            {
                case LaminateRegistration.hologram:
                    return "hologram";
                case LaminateRegistration.contact:
                    return "contact";
                case LaminateRegistration.noreg:
                    return "none";
            }
            return "none";
        }

        /// <summary>
        /// Integer code for the encoder's channel: 1 gives the ethernet token, 2 gives the USB
        /// token, and 0, negatives or 3 and above give "none".
        /// </summary>
        private string CommChannelToString(int CommChannel)
        {
            switch(CommChannel)
            {
                case 1:
                    return "ethernet_10_100_1G";
                case 2:
                    return "usb_2_0";
                default:
                    return "none";
                
            }
        }

        /// <summary>
        /// Integer code for the contactless encoder: 1 through 6 map to their tokens, for example 3
        /// gives "uhf". Zero, negatives and 7 or above give "none".
        /// </summary>
        private string ContactlessEncoderToString(int Contactless)
        {
            switch (Contactless)
            {
                case 1:
                    return "mifare";
                case 2:
                    return "felica";
                case 3:
                    return "uhf";
                case 4:
                    return "hf";
                case 5:
                    return "lf";
                case 6:
                    return "other";
                default:
                    return "none";
            }
        }

        /// <summary>
        /// Writes &lt;element min=".." max=".."&gt;val&lt;/element&gt; using ToString with no
        /// culture argument. A null range writes nothing, so the element is absent rather than
        /// empty, and callers can pass optional ranges straight through.
        /// </summary>
        private void WriteMinMaxValue(ref XmlWriter xmlWriter, string element, MinMaxVal minMaxValue)
        {
            if (minMaxValue != null)
            {
                xmlWriter.WriteStartElement(element);
                xmlWriter.WriteAttributeString("min", minMaxValue.min.ToString());
                xmlWriter.WriteAttributeString("max", minMaxValue.max.ToString());
                xmlWriter.WriteString(minMaxValue.val.ToString());
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Float counterpart of WriteMinMaxValue that formats min, max and val with the invariant
        /// culture, so the decimal separator is always a period; 1.5 stays "1.5" even under a
        /// culture that uses a comma. Unlike WriteMinMaxValue it has no null test, so every range
        /// passed here has to be present.
        /// </summary>
        private void WriteMinMaxValueFloat(ref XmlWriter xmlWriter, string element, MinMaxValFloat minMaxValue)
        {
            xmlWriter.WriteStartElement(element);
            xmlWriter.WriteAttributeString("min", minMaxValue.min.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlWriter.WriteAttributeString("max", minMaxValue.max.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlWriter.WriteString(minMaxValue.val.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlWriter.WriteEndElement();
        }


        // Write wireless data to xml file.
        private void WriteWirelessInfoToXML(ref XmlWriter xmlWriter, ref WirelessParams wirelessParams, ref string errorText)
        {
            // Writes the wireless element in one of two shapes. A non-empty country code writes
            // only country_code, closes the element and returns. Otherwise radio is written, and
            // the remaining settings follow only while the radio is enabled. Any exception is
            // stored in errorText and not rethrown, so the caller carries on after this call
            // returns.
            try
            {
                xmlWriter.WriteStartElement("wireless");
                // For example a code of "US" writes
                // <wireless><country_code>US</country_code></wireless> and nothing more. A null or
                // "" code falls through to the full settings, so the country_code written at the
                // end of that branch is always empty.
                if ((wirelessParams.countryCode != null)&&(wirelessParams.countryCode.Length>0))
                {
                    xmlWriter.WriteElementString("country_code", wirelessParams.countryCode);
                    // The wireless element has to be closed before the early return, because the
                    // caller does not close it.
                    xmlWriter.WriteEndElement();
                    return;
                }
                xmlWriter.WriteElementString("radio", wirelessParams.radioEnabled ? "enabled" : "disabled");
                if (wirelessParams.radioEnabled)
                {
                    xmlWriter.WriteElementString("dhcp", wirelessParams.dhcpEnabled ? "enabled" : "disabled");
                    // Static addressing is written only when DHCP is off; with DHCP on, no
                    // ip_address, subnet_mask or gateway element appears at all.
                    if (!wirelessParams.dhcpEnabled)
                    {
                        xmlWriter.WriteElementString("ip_address", wirelessParams.ipAddress);
                        xmlWriter.WriteElementString("subnet_mask", wirelessParams.netMask);
                        xmlWriter.WriteElementString("gateway", wirelessParams.gateway);
                    }
                    xmlWriter.WriteElementString("security", WirelessSecurityToString(wirelessParams.wirelessSecurity));
                    xmlWriter.WriteElementString("crypto", WirelessCryptoToString(wirelessParams.wirelessCrypto));
                    xmlWriter.WriteElementString("ssid", wirelessParams.ssid);
                    xmlWriter.WriteElementString("key", wirelessParams.wirelessKey);
                    // The eap block holds the method and the optional credentials and exists only
                    // for the EAP security type. For the other types, the key element above is the
                    // only secret written.
                    if (wirelessParams.wirelessSecurity == WirelessSecurityTypeEnum.EAP)
                    {
                        xmlWriter.WriteStartElement("eap");
                        xmlWriter.WriteElementString("method", wirelessParams.strEAP);
                        // The tunnel element is written only when the method is exactly "ttls",
                        // case-sensitive; a null method writes no tunnel.
                        if (wirelessParams.strEAP == "ttls")
                        {
                            xmlWriter.WriteElementString("ttls_tunnel", wirelessParams.strAut);
                        }
                        // Each optional credential is tested against null only. An empty string
                        // still produces an element with no text, while null leaves the element
                        // out.
                        if (wirelessParams.strAnonymous != null)
                        {
                            xmlWriter.WriteElementString("anonymous_identity", wirelessParams.strAnonymous);
                        }
                        if (wirelessParams.strPrivateKeyPassword != null)
                        {
                            xmlWriter.WriteElementString("private_key_password", wirelessParams.strPrivateKeyPassword);
                        }
                        if (wirelessParams.strUsername != null)
                        {
                            xmlWriter.WriteElementString("username", wirelessParams.strUsername);
                        }
                        if (wirelessParams.strPassword != null)
                        {
                            xmlWriter.WriteElementString("password", wirelessParams.strPassword);
                        }
                        xmlWriter.WriteEndElement();
                    }

                    xmlWriter.WriteElementString("band_preference", wirelessParams.wirelessBandPreference);
                    xmlWriter.WriteElementString("country_code", wirelessParams.countryCode);
                }
                xmlWriter.WriteEndElement();
            }
            catch (Exception ex)
            {
                // errorText is replaced with the full exception text, including its stack trace,
                // and the method returns without rethrowing.
                errorText = ex.ToString();
                return;
            }
        }

        // Write power adjustments data to xml file.
        private void WritePowerAdjustmentsToXML(ref XmlWriter xmlWriter,
            ref PowerAdjustments powerAdjustments, ref string errorText)
        {
            // Writes user_power_adjustments with one min/max child per ribbon panel, and each
            // child is left out when its range is null. ComposeSetConfigXML calls this inside the
            // imaging_parameters element it opens and closes around the call.
            try
            {
                xmlWriter.WriteStartElement("user_power_adjustments");
                WriteMinMaxValue(ref xmlWriter, "yellow", powerAdjustments.yellow);
                WriteMinMaxValue(ref xmlWriter, "magenta", powerAdjustments.magenta);
                WriteMinMaxValue(ref xmlWriter, "cyan", powerAdjustments.cyan);
                WriteMinMaxValue(ref xmlWriter, "k-resin_front", powerAdjustments.kResinFront);
                WriteMinMaxValue(ref xmlWriter, "k-resin_back", powerAdjustments.kResinBack);
                WriteMinMaxValue(ref xmlWriter, "k-dye", powerAdjustments.kDye);
                WriteMinMaxValue(ref xmlWriter, "x-resin", powerAdjustments.xresin);
                WriteMinMaxValue(ref xmlWriter, "overlay", powerAdjustments.overlay);
                WriteMinMaxValue(ref xmlWriter, "uv_front", powerAdjustments.uvFront);
                WriteMinMaxValue(ref xmlWriter, "uv_back", powerAdjustments.uvBack);
                // Phoenix printers get no inhibit or helper elements, even when those ranges are
                // set.
                if (!isPhoenixPrinter)
                {
                    WriteMinMaxValue(ref xmlWriter, "inhibit", powerAdjustments.inhibit);
                    WriteMinMaxValue(ref xmlWriter, "helper", powerAdjustments.helper);
                }
                WriteMinMaxValue(ref xmlWriter, "unichroma", powerAdjustments.unicroma);
                WriteMinMaxValue(ref xmlWriter, "overlay", powerAdjustments.overlay);

                xmlWriter.WriteEndElement();
            }
            catch (Exception ex)
            {
                // On failure the exception text goes to errorText and is not rethrown, and
                // ComposeSetConfigXML goes on to close imaging_parameters.
                errorText = ex.ToString();
                return;
            }
        }

        // Write mech adjustments data to xml file.
        private void WriteMechAdjustments(ref XmlWriter xmlWriter, MechanicalAdjustments mechanicalAdjustments)
        {
            // Writes the children of mech_adjustments; the caller opens and closes that parent.
            // The integer offsets use WriteMinMaxValue and are skipped when null. The speed
            // adjustments and both colour-specific groups use the float writer, so they all have
            // to be non-null. The two colour-specific groups reuse the child names y, m, c,
            // k_color, k_mono, o, uv and monox, so only the parent element tells a speed value
            // from an x offset.
            WriteMinMaxValue(ref xmlWriter, "card_center_x_offset", mechanicalAdjustments.cardCenterXOffset);
            WriteMinMaxValue(ref xmlWriter, "card_mag_x_offset", mechanicalAdjustments.cardMagXOffset);
            WriteMinMaxValue(ref xmlWriter, "card_center_y_offset", mechanicalAdjustments.cardCenterYOffset);
            // card_smart_card_x_offset is written once, from contact_x_offset, the field the
            // pages edit (the parser reads smartCardXOffset from the same element).
            WriteMinMaxValue(ref xmlWriter, "card_smart_card_x_offset", mechanicalAdjustments.contact_x_offset);
            WriteMinMaxValue(ref xmlWriter, "card_smart_card_lf_x_offset", mechanicalAdjustments.lf_x_offset);
            WriteMinMaxValue(ref xmlWriter, "card_smart_card_uhf_x_offset", mechanicalAdjustments.uhf_x_offset);
            WriteMinMaxValue(ref xmlWriter, "card_smart_card_hf_x_offset", mechanicalAdjustments.hf_x_offset);
            WriteMinMaxValue(ref xmlWriter, "flipper_sensor_offset", mechanicalAdjustments.flipperSensorOffset);
            // The user speed element is filled from the half-panel field, so the element name and
            // field name do not match; keep this pairing when editing.
            WriteMinMaxValueFloat(ref xmlWriter, "print_speed_adjust", mechanicalAdjustments.printSpeedAdjust);
            WriteMinMaxValueFloat(ref xmlWriter, "print_speed_adjust_user", mechanicalAdjustments.printSpeedAdjustHalfPanel);
            WriteMinMaxValueFloat(ref xmlWriter, "mag_encode_speed_adjust", mechanicalAdjustments.magEncodeSpeedAdjust);
            xmlWriter.WriteStartElement("color_specific_speed_adjust");
            WriteMinMaxValueFloat(ref xmlWriter, "y", mechanicalAdjustments.colorSpecSpeedAdj.y);
            WriteMinMaxValueFloat(ref xmlWriter, "m", mechanicalAdjustments.colorSpecSpeedAdj.m);
            WriteMinMaxValueFloat(ref xmlWriter, "c", mechanicalAdjustments.colorSpecSpeedAdj.c);
            WriteMinMaxValueFloat(ref xmlWriter, "k_color", mechanicalAdjustments.colorSpecSpeedAdj.kColor);
            WriteMinMaxValueFloat(ref xmlWriter, "k_mono", mechanicalAdjustments.colorSpecSpeedAdj.kMono);
            WriteMinMaxValueFloat(ref xmlWriter, "o", mechanicalAdjustments.colorSpecSpeedAdj.o);
            WriteMinMaxValueFloat(ref xmlWriter, "uv", mechanicalAdjustments.colorSpecSpeedAdj.uv);
            WriteMinMaxValueFloat(ref xmlWriter, "monox", mechanicalAdjustments.colorSpecSpeedAdj.monox);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("color_specific_x_offset");
            WriteMinMaxValueFloat(ref xmlWriter, "y", mechanicalAdjustments.colorSpecXOffsetAdj.y);
            WriteMinMaxValueFloat(ref xmlWriter, "m", mechanicalAdjustments.colorSpecXOffsetAdj.m);
            WriteMinMaxValueFloat(ref xmlWriter, "c", mechanicalAdjustments.colorSpecXOffsetAdj.c);
            WriteMinMaxValueFloat(ref xmlWriter, "k_color", mechanicalAdjustments.colorSpecXOffsetAdj.kColor);
            WriteMinMaxValueFloat(ref xmlWriter, "k_mono", mechanicalAdjustments.colorSpecXOffsetAdj.kMono);
            WriteMinMaxValueFloat(ref xmlWriter, "o", mechanicalAdjustments.colorSpecXOffsetAdj.o);
            WriteMinMaxValueFloat(ref xmlWriter, "uv", mechanicalAdjustments.colorSpecXOffsetAdj.uv);
            WriteMinMaxValueFloat(ref xmlWriter, "monox", mechanicalAdjustments.colorSpecXOffsetAdj.monox);
            xmlWriter.WriteEndElement();
        }

        // Write custom card info to xml file.
        private void WriteCardInfo(ref XmlWriter xmlWriter, CustomCardInfo customCardInfo)
        {
            // Writes one complete card element: an information block, transfer temperatures,
            // transfer speeds and laminator adjustments, each closed before the next opens, then
            // the closing card tag. Booleans become yes/no, thickness uses the invariant culture,
            // and coercivity goes through CoercivityToString. Integer ranges inside transferTemp
            // and lamAdjustments are skipped when null, but every float range has to be present.
            xmlWriter.WriteStartElement("card");
            xmlWriter.WriteStartElement("information");
            xmlWriter.WriteElementString("type", customCardInfo.type.ToString());
            xmlWriter.WriteElementString("description", customCardInfo.description);
            xmlWriter.WriteElementString("thickness", customCardInfo.thickness.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlWriter.WriteElementString("mag_stripe", customCardInfo.magStripe ? "yes" : "no");
            xmlWriter.WriteElementString("coercivity", CoercivityToString(customCardInfo.coercivity));
            xmlWriter.WriteElementString("contact_encode", customCardInfo.contactEncode ? "yes" : "no");
            xmlWriter.WriteElementString("contactless_encode", customCardInfo.contactlessEncode ? "yes" : "no");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("transfer_temps");
            WriteMinMaxValue(ref xmlWriter, "top_single", customCardInfo.transferTemp.topSingle);
            WriteMinMaxValue(ref xmlWriter, "bot_single", customCardInfo.transferTemp.bottomSingle);
            WriteMinMaxValue(ref xmlWriter, "top_double", customCardInfo.transferTemp.topDouble);
            WriteMinMaxValue(ref xmlWriter, "bot_double", customCardInfo.transferTemp.bottomDouble);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("transfer_speeds");
            WriteMinMaxValueFloat(ref xmlWriter, "input_single", customCardInfo.transferSpeed.inputSingle);
            WriteMinMaxValueFloat(ref xmlWriter, "output_single", customCardInfo.transferSpeed.outputSingle);
            WriteMinMaxValueFloat(ref xmlWriter, "input_double", customCardInfo.transferSpeed.inputDouble);
            WriteMinMaxValueFloat(ref xmlWriter, "output_double", customCardInfo.transferSpeed.outputDouble);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("laminator_adjustments");
            WriteMinMaxValue(ref xmlWriter, "top_temp_adjust", customCardInfo.lamAdjustments.topTempAdjust);
            WriteMinMaxValue(ref xmlWriter, "bot_temp_adjust", customCardInfo.lamAdjustments.bottomTempAdjust);
            WriteMinMaxValueFloat(ref xmlWriter, "speed_adjust", customCardInfo.lamAdjustments.speedAdjust);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }

        // Write transfer settings to xml file.
        private void WriteTransferSettings(ref XmlWriter xmlWriter, ImageTransferInfo imageTransfer)
        {
            // Writes transfer_temps and transfer_speeds inside the transfer_settings element the
            // caller opens. The four base temperatures come from the nested temp member. The
            // per-mode offsets, calibration and tilt values come straight from transferTemp, so
            // top_single is followed later by its top_single_offset. The element names match the
            // card-level blocks in WriteCardInfo, with the extra offset, calibration and tilt
            // ranges added.
            xmlWriter.WriteStartElement("transfer_temps");
            WriteMinMaxValue(ref xmlWriter, "top_single", imageTransfer.transferTemp.temp.topSingle);
            WriteMinMaxValue(ref xmlWriter, "bot_single", imageTransfer.transferTemp.temp.bottomSingle);
            WriteMinMaxValue(ref xmlWriter, "top_double", imageTransfer.transferTemp.temp.topDouble);
            WriteMinMaxValue(ref xmlWriter, "bot_double", imageTransfer.transferTemp.temp.bottomDouble);
            WriteMinMaxValue(ref xmlWriter, "top_single_offset", imageTransfer.transferTemp.topSingleOffset);
            WriteMinMaxValue(ref xmlWriter, "bot_single_offset", imageTransfer.transferTemp.bottomSingleOffset);
            WriteMinMaxValue(ref xmlWriter, "top_double_offset", imageTransfer.transferTemp.topDoubleOffset);
            WriteMinMaxValue(ref xmlWriter, "bot_double_offset", imageTransfer.transferTemp.bottomDoubleOffset);
            WriteMinMaxValue(ref xmlWriter, "top_temp_cal", imageTransfer.transferTemp.topTempCal);
            WriteMinMaxValue(ref xmlWriter, "bot_temp_cal", imageTransfer.transferTemp.bottomTempCal);
            WriteMinMaxValue(ref xmlWriter, "top_temp_tilt", imageTransfer.transferTemp.topTempTilt);
            WriteMinMaxValue(ref xmlWriter, "bot_temp_tilt", imageTransfer.transferTemp.bottomTempTilt);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("transfer_speeds");
            WriteMinMaxValueFloat(ref xmlWriter, "input_single", imageTransfer.transferSpeed.inputSingle);
            WriteMinMaxValueFloat(ref xmlWriter, "output_single", imageTransfer.transferSpeed.outputSingle);
            WriteMinMaxValueFloat(ref xmlWriter, "input_double", imageTransfer.transferSpeed.inputDouble);
            WriteMinMaxValueFloat(ref xmlWriter, "output_double", imageTransfer.transferSpeed.outputDouble);
            xmlWriter.WriteEndElement();
        }

        // Write laminator data to xml file.
        private void WriteLaminatorInfo(ref XmlWriter xmlWriter, LaminationInfo lamination)
        {
            // Writes laminate_common, top_laminate and bottom_laminate inside the lamination
            // element the caller opens. Each side wraps its values in a laminate_control element.
            // The child names carry a top_ or bot_ prefix even though they already sit inside
            // top_laminate or bottom_laminate. Every value here uses the integer min/max writer,
            // so a null range leaves out only that child.
            xmlWriter.WriteStartElement("laminate_common");
            WriteMinMaxValue(ref xmlWriter, "patch_length_adj", lamination.common.patchLengthAdj);
            WriteMinMaxValue(ref xmlWriter, "coarse_x_offset", lamination.common.coarseXOffset);
            WriteMinMaxValue(ref xmlWriter, "speed_adjust", lamination.common.speedAdjust);
            WriteMinMaxValue(ref xmlWriter, "passthru_speed_adj", lamination.common.passthruSpeedAdj);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("top_laminate");
            xmlWriter.WriteStartElement("laminate_control");
            WriteMinMaxValue(ref xmlWriter, "top_x_adj_fine_offset", lamination.topLaminate.laminateControl.xAdjFineOffset);
            WriteMinMaxValue(ref xmlWriter, "top_temp_adjust", lamination.topLaminate.laminateControl.tempAdjust);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("bottom_laminate");
            xmlWriter.WriteStartElement("laminate_control");
            WriteMinMaxValue(ref xmlWriter, "bot_x_adj_fine_offset", lamination.botLaminate.laminateControl.xAdjFineOffset);
            WriteMinMaxValue(ref xmlWriter, "bot_temp_adjust", lamination.botLaminate.laminateControl.tempAdjust);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        // Write all config info to xml file.
        public void ComposeSetConfigXML(ZMConfiguration printerConfig, ConfigType whichConfig,
            ref string outputXML, ref string errorText)
        {
            // Builds the whole document in memory and returns it through outputXML. Each
            // ConfigType bit in whichConfig is tested on its own with a bitwise AND, and sections
            // come out in the fixed order of the blocks below, not in flag order. For example, 17
            // (SC_physical_address | SC_error_control) gives a configuration root with only
            // physical_address and error_control, and a mask of 0 gives an empty configuration
            // element.
            try
            {
                // With the UTF-8 writer, XmlWriter.Create puts encoding="utf-8" in the XML
                // declaration; a plain StringWriter would report UTF-16. The result is still an
                // ordinary .NET string.
                TextWriter textWriter = new Utf8StringWriter();
                XmlWriter xmlWriter = XmlWriter.Create(textWriter);
                xmlWriter.WriteStartDocument();

                // START OF CONFIGURATION.
                xmlWriter.WriteStartElement("configuration");

                if ((whichConfig & ConfigType.SC_physical_address) != 0)
                {
                    xmlWriter.WriteElementString("physical_address", printerConfig.macAddress);
                }

                // Exactly one of three ethernet shapes is written. SC_SNMP_CommunityName takes
                // precedence and writes the three community names. Otherwise SC_SNMP_Security
                // writes only the SNMP switch, and if neither is set the full wired network block
                // is written. The two SNMP flags act only when SC_ethernet is also set; for
                // example 2 | 16777216 writes just an ethernet element holding snmp.
                if ((whichConfig & ConfigType.SC_ethernet) != 0)
                {
                    xmlWriter.WriteStartElement("ethernet");
                    if((whichConfig & ConfigType.SC_SNMP_CommunityName) != 0)
                    {
                        xmlWriter.WriteElementString("snmp_get_community_name", printerConfig.snmpCommunityName.getCommunityName);
                        xmlWriter.WriteElementString("snmp_set_community_name", printerConfig.snmpCommunityName.setCommunityName);
                        xmlWriter.WriteElementString("snmp_trap_community_name", printerConfig.snmpCommunityName.trapCommunityName);
                    }
                    else if ((whichConfig & ConfigType.SC_SNMP_Security) != 0)
                    {
                        // This shape reads bSNMPEnabled on the configuration itself, while the
                        // full block below reads network.snmpEnabled; they are separate fields.
                        xmlWriter.WriteElementString("snmp", printerConfig.bSNMPEnabled ? "enabled" : "disabled");
                    }
                    else
                    {
                        xmlWriter.WriteElementString("snmp", printerConfig.network.snmpEnabled ? "enabled" : "disabled");
                        xmlWriter.WriteElementString("dhcp", printerConfig.network.dhcpEnabled ? "enabled" : "disabled");
                        xmlWriter.WriteElementString("ip_address", printerConfig.network.ipv4Address);
                        xmlWriter.WriteElementString("subnet_mask", printerConfig.network.netMask);
                        xmlWriter.WriteElementString("gateway", printerConfig.network.gateway);
                        xmlWriter.WriteElementString("dns_name", printerConfig.network.PrinterDNSName);
                        xmlWriter.WriteElementString("dns_server", printerConfig.network.DNSServerName);
                        xmlWriter.WriteElementString("http_enable", printerConfig.network.httpEnabled ? "enabled" : "disabled");
                        xmlWriter.WriteElementString("https_enable", printerConfig.network.httpsEnabled ? "enabled" : "disabled");
                    }
                    xmlWriter.WriteEndElement();
                }

                // The wireless element is followed here by its own ethernet element with SNMP and
                // DNS values. A mask that also has SC_ethernet therefore yields two ethernet
                // elements, the wired one first.
                if ((whichConfig & ConfigType.SC_wireless) != 0)
                {
                    // Wireless failures are reported only through errorText, so returning from
                    // this call does not mean the element was written.
                    WriteWirelessInfoToXML(ref xmlWriter, ref printerConfig.wireless, ref errorText);
                    // Add DNS name to regular wired config.
                    xmlWriter.WriteStartElement("ethernet");
                    xmlWriter.WriteElementString("snmp", printerConfig.network.snmpEnabled ? "enabled" : "disabled");
                    xmlWriter.WriteElementString("dns_name", printerConfig.network.PrinterDNSName);
                    xmlWriter.WriteElementString("dns_server", printerConfig.network.DNSServerName);
                    xmlWriter.WriteEndElement();
                }

                // Besides ocp_language itself, this flag writes three top-level switches: ribbon
                // sync and decrement on sync as yes/no, and kiosk mode as enabled/disabled.
                if ((whichConfig & ConfigType.SC_OCP_language) != 0)
                {
                    xmlWriter.WriteStartElement("ocp_language");
                    xmlWriter.WriteElementString("type", printerConfig.ocpLanguage.type.ToString());
                    xmlWriter.WriteElementString("name", printerConfig.ocpLanguage.name);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteElementString("ribbon_sync_enable", printerConfig.bRibbonSyncEnable ? "yes" : "no");
                    xmlWriter.WriteElementString("decrement_on_sync_enable", printerConfig.bDecrementSyncEnable ? "yes" : "no");
                    xmlWriter.WriteElementString("kiosk_mode", printerConfig.KioskMode ? "enabled" : "disabled");
                }

                if ((whichConfig & ConfigType.SC_error_control) != 0)
                {
                    xmlWriter.WriteElementString("error_control", ErrorControlToString(printerConfig.controlValue));
                }

                if ((whichConfig & ConfigType.SC_feeder_mode) != 0)
                {
                    xmlWriter.WriteElementString("feeder_mode", FeederModeToString(printerConfig.FeederMode));
                }

                if ((whichConfig & ConfigType.SC_usage_counters) != 0)
                {
                    xmlWriter.WriteStartElement("usage_counters");
                    xmlWriter.WriteElementString("num_cards_printed", printerConfig.numCardsPrinted.ToString());
                    xmlWriter.WriteElementString("num_lines_printed", printerConfig.numLinesPrinted.ToString());
                    xmlWriter.WriteEndElement();
                }

                if ((whichConfig & ConfigType.SC_standby_timeout) != 0)
                {
                    xmlWriter.WriteElementString("standby_timeout", printerConfig.standbyTimeout.ToString());
                    // ribbon_sync_enable is also written under SC_OCP_language, so a mask with
                    // both flags yields the element twice with the same value.
                    xmlWriter.WriteElementString("ribbon_sync_enable", printerConfig.bRibbonSyncEnable ? "yes" : "no");
                }

                if ((whichConfig & ConfigType.SC_imaging_parameters) != 0)
                {
                    // printhead_resistance is written inline in the same min/max attribute shape
                    // as WriteMinMaxValue, but without its null test. The user_power_adjustments
                    // child follows inside the same imaging_parameters parent.
                    xmlWriter.WriteStartElement("imaging_parameters");
                    xmlWriter.WriteStartElement("printhead_resistance");
                    xmlWriter.WriteAttributeString("min", printerConfig.imagingParam.printHeadResistance.min.ToString());
                    xmlWriter.WriteAttributeString("max", printerConfig.imagingParam.printHeadResistance.max.ToString());
                    xmlWriter.WriteString(printerConfig.imagingParam.printHeadResistance.val.ToString());
                    xmlWriter.WriteEndElement();
                    WritePowerAdjustmentsToXML(ref xmlWriter, ref printerConfig.imagingParam.userPowerAdjustments, ref errorText);
                    xmlWriter.WriteEndElement();
                }

                if ((whichConfig & ConfigType.SC_tricolor_settings) != 0)
                {
                    // The RGB components are written as plain text through ToString, with no range
                    // attributes.
                    xmlWriter.WriteStartElement("tricolor_settings");
                    xmlWriter.WriteElementString("red", printerConfig.triColorSettings.rgbRed.ToString());
                    xmlWriter.WriteElementString("green", printerConfig.triColorSettings.rgbGreen.ToString());
                    xmlWriter.WriteElementString("blue", printerConfig.triColorSettings.rgbBlue.ToString());
                    xmlWriter.WriteEndElement();
                }

                if ((whichConfig & ConfigType.SC_ribbon_sensor_offset) != 0)
                {
                    WriteMinMaxValue(ref xmlWriter, "ribbon_sensor_offset", printerConfig.ribbonSensorOffset);
                }

                if ((whichConfig & ConfigType.SC_bemf_potentiometer) != 0)
                {
                    xmlWriter.WriteElementString("bemf_potentiometer", printerConfig.bemfPotentioMeter.ToString());
                }

                if ((whichConfig & ConfigType.SC_mechanical_adjustment) != 0)
                {
                    xmlWriter.WriteStartElement("mech_adjustments");
                    WriteMechAdjustments(ref xmlWriter, printerConfig.mechAdjustments);
                    xmlWriter.WriteEndElement();
                }

                // Custom card info.
                if ((whichConfig & ConfigType.SC_card) != 0)
                {
                    // Only non-null custom card slots produce a card element, so cards holds zero,
                    // one or two children. With both slots null, an empty cards element is still
                    // written.
                    xmlWriter.WriteStartElement("cards");
                    if (printerConfig.custom1 != null)
                    {
                        WriteCardInfo(ref xmlWriter, printerConfig.custom1);
                    }
                    if (printerConfig.custom2 != null)
                    {
                        WriteCardInfo(ref xmlWriter, printerConfig.custom2);
                    }
                    xmlWriter.WriteEndElement();
                }

                if ((whichConfig & ConfigType.SC_transfer_settings) != 0)
                {
                    xmlWriter.WriteStartElement("transfer_settings");
                    WriteTransferSettings(ref xmlWriter, printerConfig.imageTransfer);
                    xmlWriter.WriteEndElement();
                }

                if ((whichConfig & ConfigType.SC_lcd_contrast) != 0)
                {
                    WriteMinMaxValue(ref xmlWriter, "lcd_contrast", printerConfig.lcdContrast);
                }

                if ((whichConfig & ConfigType.SC_cleaning_thresholds) != 0)
                {
                    // The first block depends on the printer family: transfer_rollers appears only
                    // for non-Phoenix printers, and the lapping and pre_warning elements only for
                    // Phoenix. After it closes, a cleaning element with the soft-deadline switch
                    // and a second cleaning_thresholds element with the alcohol card and
                    // pre_warning ranges follow as siblings.
                    xmlWriter.WriteStartElement("cleaning_thresholds");
                    WriteMinMaxValue(ref xmlWriter, "x_direction_card_path", printerConfig.cleaningThresholds.xDirectionCardPath);
                    WriteMinMaxValue(ref xmlWriter, "y_direction_card_path", printerConfig.cleaningThresholds.yDirectionCardPath);
                    if (!isPhoenixPrinter)
                    {
                        WriteMinMaxValue(ref xmlWriter, "transfer_rollers", printerConfig.cleaningThresholds.transferRollers);
                    }
                    WriteMinMaxValue(ref xmlWriter, "lam_x_direction_card_path", printerConfig.cleaningThresholds.laminatorXDirectionCardPath);
                    WriteMinMaxValue(ref xmlWriter, "lam_heated_rollers", printerConfig.cleaningThresholds.laminatorHeatedRollers);
                    // Is Phoenix printer?
                    if (isPhoenixPrinter)
                    {
                        xmlWriter.WriteElementString("printhead_lapping",
                            printerConfig.cleaningThresholds.printheadLapping ? "enabled" : "disabled");
                        WriteMinMaxValue(ref xmlWriter, "ph_lapping", printerConfig.cleaningThresholds.phLapping);
                        WriteMinMaxValue(ref xmlWriter, "pre_warning", printerConfig.cleaningThresholds.preWarning);
                    }
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("cleaning");
                    xmlWriter.WriteElementString("cleaning_deadline_is_soft",
                        printerConfig.cleaningThresholds.CleaningDeadlineisSoft ? "enabled" : "disabled");
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("cleaning_thresholds");
                    WriteMinMaxValue(ref xmlWriter, "alcohol_card_cleaning", printerConfig.cleaningThresholds.AlcoholCard);
                    WriteMinMaxValue(ref xmlWriter, "pre_warning", printerConfig.cleaningThresholds.preWarning);
                    xmlWriter.WriteEndElement();
                }


                if ((whichConfig & ConfigType.SC_lamination) != 0)
                {
                    xmlWriter.WriteStartElement("lamination");
                    WriteLaminatorInfo(ref xmlWriter, printerConfig.lamination);
                    xmlWriter.WriteEndElement();
                }

                if ((whichConfig & ConfigType.SC_internal_encoder) != 0)
                {
                    xmlWriter.WriteStartElement("internal_encoder");
                    // Both the channel and the contactless encoder are integer codes turned into
                    // tokens by their helpers; commsChannel 2 gives usb_2_0 and contactlessEncoder
                    // 1 gives mifare.
                    xmlWriter.WriteElementString("comms_channel", CommChannelToString(printerConfig.internalEncoder.commsChannel));
                    xmlWriter.WriteElementString("contact_encoding", printerConfig.internalEncoder.contactEncode ? "yes" : "no");
                    xmlWriter.WriteElementString("contactless_encoder", ContactlessEncoderToString(printerConfig.internalEncoder.contactlessEncoder));
                    xmlWriter.WriteEndElement();
                }

                if ((whichConfig & ConfigType.SC_lut) != 0)
                {
                    // The two calibration tables always carry the fixed types 1 and 2, taken from
                    // lut1 and lut2.
                    xmlWriter.WriteStartElement("cal_luts");
                    xmlWriter.WriteStartElement("cal_lut");
                    xmlWriter.WriteElementString("type", "1");
                    xmlWriter.WriteElementString("default_name", printerConfig.lut1.defaultName);
                    xmlWriter.WriteElementString("current_name", printerConfig.lut1.currentName);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("cal_lut");
                    xmlWriter.WriteElementString("type", "2");
                    xmlWriter.WriteElementString("default_name", printerConfig.lut2.defaultName);
                    xmlWriter.WriteElementString("current_name", printerConfig.lut2.currentName);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                    // active_lut is written after cal_luts closes, so it sits beside it under
                    // configuration rather than inside it.
                    WriteMinMaxValue(ref xmlWriter, "active_lut", printerConfig.ActiveLUT);
                }

                if ((whichConfig & ConfigType.SC_mag_sentinels) != 0)
                {
                    // Each track's correction range is skipped when null, so this parent can be
                    // empty.
                    xmlWriter.WriteStartElement("mag_start_sentinel_corrections");
                    WriteMinMaxValue(ref xmlWriter, "track1", printerConfig.track1Sentinel);
                    WriteMinMaxValue(ref xmlWriter, "track2", printerConfig.track2Sentinel);
                    WriteMinMaxValue(ref xmlWriter, "track3", printerConfig.track3Sentinel);
                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement();	// END OF CONFIGURATION

                xmlWriter.WriteEndDocument();
                // Flush pushes buffered output into the string writer; reading textWriter before
                // this point could miss the end of the document.
                xmlWriter.Flush();

                // outputXML is assigned only here, after a complete write. On any exception it
                // keeps whatever value it had on entry.
                outputXML = textWriter.ToString();
            }
            catch (Exception ex)
            {
                // errorText receives the full exception text, including the stack trace, and
                // outputXML is left as it came in.
                errorText = ex.ToString();
                return;
            }
            return;
        }

        public class Utf8StringWriter : StringWriter
        {
            /// <summary>
            /// Only the reported encoding changes; the text is still held in the StringWriter's
            /// in-memory buffer.
            /// </summary>
            public override Encoding Encoding { get { return Encoding.UTF8; } }
        }

        /// <summary>
        /// Each member is a distinct power of two, so members can be OR-ed into one whichConfig
        /// mask and tested bit by bit; SC_ethernet | SC_wireless is 6. A new member needs the next
        /// power of two not yet taken, because reusing a bit would switch two sections on together.
        /// </summary>
        public enum ConfigType
        {
            SC_physical_address = 1,
            SC_ethernet = 2,
            SC_wireless = 4,
            SC_OCP_language = 8,
            SC_error_control = 16,
            SC_usage_counters = 32,
            SC_standby_timeout = 64,
            SC_imaging_parameters = 128,
            SC_tricolor_settings = 256,
            SC_ribbon_motor_parameters = 512,
            SC_ribbon_sensor_offset = 1024,
            SC_bemf_potentiometer = 2048,
            SC_mechanical_adjustment = 4096,
            SC_media_info = 8192,
            SC_card = 16384,
            SC_transfer_settings = 32768,
            SC_lcd_contrast = 65536,
            SC_cleaning_thresholds = 131072,
            SC_lamination = 262144,
            SC_internal_encoder = 524288,
            SC_lut = 1048576,
            SC_mag_sentinels = 2097152,
            SC_feeder_mode = 4194304,
            SC_SNMP_CommunityName = 8388608,
            SC_SNMP_Security = 16777216,
        }
    }
}
