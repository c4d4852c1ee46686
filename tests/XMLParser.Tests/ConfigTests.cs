/*
 * Tests a parser that turns "Get Config" XML into a ZMConfiguration, and a writer that composes
 * "Set Config" XML from one. Most tests parse the shared Config sample, change one value, and call
 * SendAndReRead. That helper writes only the chosen section and parses the result again, so a
 * value passes only if it survives both directions. Other tests check how the parser reports
 * section errors, the two-call wireless access point API, culture-independent numbers, and the
 * nesting of the written XML.
 */
using System;
using System.Globalization;
using System.Xml;
using Xunit;
using XMLParser;

namespace XMLParser.Tests
{
    // "Get Config" answers read by ConfigXMLParser and "Set Config" requests written by
    // ConfigXMLWriter, as the pages read, edit and send them back.
    public class ConfigTests
    {
        /// <summary>
        /// The sample answer has two cards: type 0 first and type 1 second. The tests expect them
        /// in custom1 and custom2 in that order.
        /// </summary>
        const string Config =
            "<configuration><ethernet><dhcp>enabled</dhcp><ip_address>1.2.3.4</ip_address></ethernet>" +
            "<imaging_parameters><printhead_resistance min=\"1\" max=\"9\">5</printhead_resistance>" +
            "<user_power_adjustments><yellow min=\"0\" max=\"10\">3</yellow><x-resin min=\"0\" max=\"100\">10</x-resin></user_power_adjustments></imaging_parameters>" +
            "<mech_adjustments><card_smart_card_x_offset min=\"0\" max=\"10\">1</card_smart_card_x_offset></mech_adjustments>" +
            "<cleaning_thresholds><x_direction_card_path min=\"0\" max=\"9000\">5000</x_direction_card_path></cleaning_thresholds>" +
            "<cleaning><cleaning_deadline_is_soft>enabled</cleaning_deadline_is_soft></cleaning>" +
            "<cards><card><information><type>0</type></information></card><card><information><type>1</type></information></card></cards>" +
            "<feeder_mode>auto</feeder_mode></configuration>";

        /// <summary>
        /// Starts with an empty error, so a non-empty error after the call means the parser
        /// reported a problem. Each call builds a fresh ZMConfiguration, so nothing carries over
        /// between parses.
        /// </summary>
        static ZMConfiguration Parse(string xml, out string error)
        {
            ZMConfiguration config = new ZMConfiguration();
            error = "";
            // The ref on xml refers to this method's own parameter, so the caller's string is
            // never replaced.
            new ConfigXMLParser().ParseConfiguration(ref config, ref xml, ref error);
            return config;
        }

        /// <summary>
        /// Fails the test at once if the writer reports an error. Otherwise it checks the composed
        /// text only by parsing it again.
        /// </summary>
        static ZMConfiguration SendAndReRead(ZMConfiguration config, ConfigXMLWriter.ConfigType which)
        {
            string xml = "", error = "";
            new ConfigXMLWriter(false).ComposeSetConfigXML(config, which, ref xml, ref error);
            Assert.Equal("", error);
            return Parse(xml, out error);
        }

        [Fact]
        public void ParseConfiguration_ReadsNetworkPowerMechCleaning()
        {
            ZMConfiguration config = Parse(Config, out string error);

            Assert.Equal("", error);
            // The text "enabled" in the dhcp element is read as true.
            Assert.True(config.network.dhcpEnabled);
            Assert.Equal("1.2.3.4", config.network.ipv4Address);
            Assert.Equal(5, config.imagingParam.printHeadResistance.val);
            Assert.Equal(3, config.imagingParam.userPowerAdjustments.yellow.val);
            Assert.Equal(10, config.imagingParam.userPowerAdjustments.xresin.val);
            // The sample's card_smart_card_x_offset value of 1 is expected in contact_x_offset.
            Assert.Equal(1, config.mechAdjustments.contact_x_offset.val);
            Assert.Equal(5000, config.cleaningThresholds.xDirectionCardPath.val);
            // The flag sits under the cleaning element but is expected on cleaningThresholds.
            Assert.True(config.cleaningThresholds.CleaningDeadlineisSoft);
            Assert.Equal(eFeedMode.auto, config.FeederMode);
            Assert.Equal(0, config.custom1.type);
            Assert.Equal(1, config.custom2.type);
        }

        [Fact]
        public void ParseConfiguration_SectionErrorIsReported_LaterSectionsStillRead_UnguardedThrows()
        {
            // printhead_resistance lacks its min attribute. That sets the error, yet the later
            // feeder_mode is still read, and lowercase "hopper" maps to eFeedMode.Hopper.
            ZMConfiguration config = Parse(
                "<configuration><imaging_parameters><printhead_resistance max=\"9\">5</printhead_resistance></imaging_parameters>" +
                "<feeder_mode>hopper</feeder_mode></configuration>", out string error);
            Assert.NotEqual("", error);
            Assert.Equal(eFeedMode.Hopper, config.FeederMode);

            // A non-numeric standby_timeout is not turned into an error string. The
            // FormatException escapes from ParseConfiguration.
            Assert.Throws<FormatException>(() => Parse("<configuration><standby_timeout>x</standby_timeout></configuration>", out error));
        }

        [Fact]
        public void WirelessAccessPoints_CountFirstThenFill()
        {
            // The first call, made before pAP is set, only counts AccessPoint elements, giving 2
            // because the empty element is counted too. The caller then allocates pAP and calls
            // again to fill it.
            ConfigXMLParser parser = new ConfigXMLParser();
            string xml = "<AccessPoints><AccessPoint><SSID>net</SSID><Channel>6</Channel><Security>wpa2</Security></AccessPoint><AccessPoint/></AccessPoints>";
            string error = "";
            WirelessAccessPoint ap = new WirelessAccessPoint();
            parser.ParseWirelessAP(ref ap, ref xml, ref error);
            Assert.Equal(2, ap.nAccessPoint);

            ap.pAP = new WAccessPoint[1];
            parser.ParseWirelessAP(ref ap, ref xml, ref error);
            Assert.Equal("net", ap.pAP[0].SSID);
            Assert.Equal(6, ap.pAP[0].nChannel);
            // The security text "wpa2" comes back as "wpa2-psk".
            Assert.Equal("wpa2-psk", ap.pAP[0].uSecurity);
        }

        [Fact]
        public void WirelessChannelList_ReadsRawText()
        {
            string list = "", error = "";
            string xml = "<configuration><wireless><permitted_channel_list>1,6,11</permitted_channel_list></wireless></configuration>";
            new ConfigXMLParser().ParseWirelessChannaelList(ref list, ref xml, ref error);
            // The channel list is returned as its raw text, not split into numbers.
            Assert.Equal("1,6,11", list);
        }

        [Fact]
        public void RibbonName_IsMatchedWhateverItsCase()
        {
            ZMConfiguration config = Parse(
                "<configuration><media_info><ribbon><description>Overlay</description></ribbon></media_info></configuration>", out string error);
            // The description "Overlay" differs in case from the enum name but still matches
            // RIBBON_NAME_OVERLAY.
            Assert.Equal(RibbonName.RIBBON_NAME_OVERLAY, config.ribbon.ribbonName);
        }

        [Fact]
        public void ComposeSetConfig_Ethernet_WritesUtf8ShapeAndSnmpFlagsNeedEthernet()
        {
            ZMConfiguration config = Parse(Config, out string error);
            string xml = "";
            ConfigXMLWriter writer = new ConfigXMLWriter(false);
            // The ethernet section is written with a utf-8 declaration, and snmp is its first
            // child element.
            writer.ComposeSetConfigXML(config, ConfigXMLWriter.ConfigType.SC_ethernet, ref xml, ref error);
            Assert.Contains("encoding=\"utf-8\"", xml);
            Assert.Contains("<configuration><ethernet><snmp>", xml);
            Assert.Contains("<ip_address>1.2.3.4</ip_address>", xml);

            // The same xml variable is overwritten here. Composing the SNMP community type from
            // this config yields output that ends in an empty configuration element.
            writer.ComposeSetConfigXML(config, ConfigXMLWriter.ConfigType.SC_SNMP_CommunityName, ref xml, ref error);
            Assert.EndsWith("<configuration />", xml);
        }

        [Fact]
        public void ComposeSetConfig_ImagingWithoutResistance_LeavesOutputAndSetsError()
        {
            // xml is preset so the test can tell whether the writer replaced the output when it
            // failed. A new ZMConfiguration has no printhead resistance.
            string xml = "unchanged", error = "";
            new ConfigXMLWriter(false).ComposeSetConfigXML(new ZMConfiguration(), ConfigXMLWriter.ConfigType.SC_imaging_parameters, ref xml, ref error);
            Assert.Equal("unchanged", xml);
            Assert.NotEqual("", error);
        }

        [Fact]
        public void RoundTrip_FeederModeAlreadyInPrinter()
        {
            ZMConfiguration config = Parse(Config, out string error);
            // alreadyinprinter is not in the sample. It must be written and then read back as the
            // same enum value.
            config.FeederMode = eFeedMode.alreadyinprinter;
            Assert.Equal(eFeedMode.alreadyinprinter, SendAndReRead(config, ConfigXMLWriter.ConfigType.SC_feeder_mode).FeederMode);
        }

        [Fact]
        public void RoundTrip_WhiteMonoResinEditGoesOutAsXResin()
        {
            ZMConfiguration config = Parse(Config, out string error);
            // Only whiteMonoResin is edited. After the write and re-read, the value 42 appears in
            // both xresin and whiteMonoResin, matching the x-resin element in the sample.
            config.imagingParam.userPowerAdjustments.whiteMonoResin.val = 42;
            ZMConfiguration reread = SendAndReRead(config, ConfigXMLWriter.ConfigType.SC_imaging_parameters);
            Assert.Equal(42, reread.imagingParam.userPowerAdjustments.xresin.val);
            Assert.Equal(42, reread.imagingParam.userPowerAdjustments.whiteMonoResin.val);
        }

        [Fact]
        public void RoundTrip_ContactOffsetEditSurvives()
        {
            ZMConfiguration config = Parse(Config, out string error);
            // The whole MinMaxVal is replaced, with val 7 inside the 0 to 10 range.
            config.mechAdjustments.contact_x_offset = new MinMaxVal { min = 0, max = 10, val = 7 };
            ZMConfiguration reread = SendAndReRead(config, ConfigXMLWriter.ConfigType.SC_mechanical_adjustment);
            Assert.Equal(7, reread.mechAdjustments.contact_x_offset.val);
        }

        [Fact]
        public void RoundTrip_SpeedAdjustKeepsItsDecimalsWhereTheCultureUsesACommaForThem()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            // With "," as the decimal separator and "." as the group separator, a
            // culture-sensitive float parse would read "1.5" as 15. So reading 1.5 and 0.5
            // correctly shows that numbers are parsed and written independently of the current
            // culture.
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            try
            {
                ZMConfiguration config = Parse(Config.Replace("</mech_adjustments>",
                    "<print_speed_adjust min=\"0.5\" max=\"2\">1.5</print_speed_adjust></mech_adjustments>"), out string error);
                Assert.Equal(1.5f, config.mechAdjustments.printSpeedAdjust.val);
                ZMConfiguration reread = SendAndReRead(config, ConfigXMLWriter.ConfigType.SC_mechanical_adjustment);
                Assert.Equal(0.5f, reread.mechAdjustments.printSpeedAdjust.min);
                Assert.Equal(1.5f, reread.mechAdjustments.printSpeedAdjust.val);
            }
            finally
            {
                // Restored in finally so that later tests on this thread see the original culture
                // even if an assert fails.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RoundTrip_AlcoholCardAndPreWarningSurviveCleaningThresholds()
        {
            ZMConfiguration config = Parse(Config, out string error);
            // Neither threshold is in the sample. Both must survive the round trip while the
            // existing x-direction value of 5000 is kept.
            config.cleaningThresholds.AlcoholCard = new MinMaxVal { min = 0, max = 100, val = 40 };
            config.cleaningThresholds.preWarning = new MinMaxVal { min = 0, max = 100, val = 20 };
            ZMConfiguration reread = SendAndReRead(config, ConfigXMLWriter.ConfigType.SC_cleaning_thresholds);
            Assert.Equal(40, reread.cleaningThresholds.AlcoholCard.val);
            Assert.Equal(20, reread.cleaningThresholds.preWarning.val);
            Assert.Equal(5000, reread.cleaningThresholds.xDirectionCardPath.val);
        }

        [Fact]
        public void ComposeSetConfig_EapWithoutMethod_ClosesWirelessBeforeEthernet()
        {
            ZMConfiguration config = new ZMConfiguration();
            config.wireless.radioEnabled = true;
            config.wireless.dhcpEnabled = true;
            // EAP is chosen without setting any EAP method. The writer must still produce an
            // eap/method element and report no error.
            config.wireless.wirelessSecurity = WirelessSecurityTypeEnum.EAP;
            string xml = "", error = "";
            new ConfigXMLWriter(false).ComposeSetConfigXML(config, ConfigXMLWriter.ConfigType.SC_wireless, ref xml, ref error);

            Assert.Equal("", error);
            XmlDocument doc = new XmlDocument();
            // LoadXml throws on mismatched tags. So the two path lookups only run, and pass, when
            // wireless is closed before ethernet and both sit under configuration.
            doc.LoadXml(xml);
            Assert.NotNull(doc.SelectSingleNode("/configuration/wireless/eap/method"));
            Assert.NotNull(doc.SelectSingleNode("/configuration/ethernet/dns_name"));
        }
    }
}
