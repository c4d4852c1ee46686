/*
 * Tests for the parsers that turn the driver's status, capability and identity XML answers into
 * structs, enums and strings. Each test feeds a small literal document, usually through a ref
 * argument that the parser fills, and asserts the fields that come out. Several also pin what bad
 * input does, and this differs by parser: a false return, an exception, an unchanged value, an
 * empty string or an error message.
 */
using System;
using Xunit;
using XMLParser;

namespace XMLParser.Tests
{
    // Parsers of the status and identity answers the driver returns (GetXML / GetXMLWithType).
    public class StatusParserTests
    {
        [Fact]
        public void GeneralStatus_ReadsFields()
        {
            ZMGeneralStatus status = new ZMGeneralStatus();
            // The alarms value is hexadecimal text, so "0x00FF" becomes 255, and the printer and
            // laminator states arrive as words that map to enum members.
            bool ok = new GeneralStatusParser().ParseXML(
                "<get_general_status><param_chg_counter>1</param_chg_counter><printer_state>printing</printer_state>" +
                "<alarms>0x00FF</alarms><error>3</error><num_jobs_total>5</num_jobs_total>" +
                "<laminator_state>ready</laminator_state></get_general_status>", ref status);

            Assert.True(ok);
            Assert.Equal(ZMPrinterStatus.PRINTER_STATE_PRINTING, status.status);
            Assert.Equal(255, status.Alarm);
            Assert.Equal(3, status.error);
            Assert.Equal(5, status.jobsTotal);
            Assert.Equal(LAM_STATE.LAM_STATE_READY, status.LaminatorStatus);
        }

        [Fact]
        public void GeneralStatus_PausedAndPausingStayApart()
        {
            GeneralStatusParser parser = new GeneralStatusParser();
            // The two words share a prefix but must map to different states.
            Assert.Equal(ZMPrinterStatus.PRINTER_STATE_PAUSED, parser.printerStateToInt("paused"));
            Assert.Equal(ZMPrinterStatus.PRINTER_STATE_PAUSING, parser.printerStateToInt("pausing"));
        }

        [Fact]
        public void GeneralStatus_BadNumber_ReturnsFalseKeepingEarlierFields()
        {
            ZMGeneralStatus status = new ZMGeneralStatus();
            // printer_state comes before the non-numeric error value, so the parser has already
            // stored idle when it meets "x"; it then returns false without clearing that field.
            bool ok = new GeneralStatusParser().ParseXML(
                "<get_general_status><printer_state>idle</printer_state><error>x</error></get_general_status>", ref status);

            Assert.False(ok);
            Assert.Equal(ZMPrinterStatus.PRINTER_STATE_IDLE, status.status);
        }

        [Fact]
        public void WirelessStatus_ReadsAndThrowsOnBadNumber()
        {
            WirelessStatus status = new WirelessStatus();
            GeneralStatusParser parser = new GeneralStatusParser();
            // The rssi of -40 shows that negative signal strengths are accepted.
            Assert.True(parser.ParseWirelessStatusXML(
                "<get_wireless_status><ssid>net</ssid><channel>6</channel><rssi>-40</rssi><security>wpa2</security></get_wireless_status>", ref status));
            Assert.Equal("net", status.SSID);
            Assert.Equal(6, status.Channel);
            Assert.Equal(-40, status.RSSI);

            // Unlike ParseXML, this parser lets the FormatException for a non-numeric channel
            // escape instead of returning false.
            Assert.Throws<FormatException>(() => parser.ParseWirelessStatusXML(
                "<get_wireless_status><channel>x</channel></get_wireless_status>", ref status));
        }

        [Fact]
        public void WirelessCertificate_MatchesKnownFileNames()
        {
            ZMWirelessCertifcate certificate = new ZMWirelessCertifcate();
            // Entries are matched by exact file name to the three certificate fields; the "other"
            // entry fills none of the asserted fields.
            Assert.True(new GeneralStatusParser().ParseWirelessCertificate(
                "<list><file><name>CACERTSV.NRD</name></file><file><name>PRIVKEY.NRD</name></file><file><name>CERTCLN.NRD</name></file>" +
                "<file><name>other</name></file></list>",
                ref certificate));
            Assert.Equal("CACERTSV.NRD", certificate.ServerCertFileName);
            Assert.Equal("PRIVKEY.NRD", certificate.PrivateKeyFileName);
            Assert.Equal("CERTCLN.NRD", certificate.ClientCertFileName);
        }

        [Fact]
        public void CleanStatus_ReadsText_UnknownIsCleaning_BadXmlKeepsValue()
        {
            // The starting value is remove_cards, so the test can tell whether each call changed
            // it.
            CleanLogParser parser = new CleanLogParser();
            CleanStatus status = CleanStatus.remove_cards;
            parser.ParseCleanStatus("<get_cleaning_status><cleaning_status>insert_cleaning_card</cleaning_status></get_cleaning_status>", ref status);
            Assert.Equal(CleanStatus.insert_cleaning_card, status);

            // Any status text the parser does not recognise is read as cleaning.
            parser.ParseCleanStatus("<get_cleaning_status><cleaning_status>something</cleaning_status></get_cleaning_status>", ref status);
            Assert.Equal(CleanStatus.cleaning, status);

            status = CleanStatus.remove_cards;
            // Truncated XML leaves the caller's value untouched instead of throwing.
            parser.ParseCleanStatus("<get_cleaning_status>", ref status);
            Assert.Equal(CleanStatus.remove_cards, status);
        }

        [Fact]
        public void CardCount_ReadsAndOverflows()
        {
            CleanLogParser parser = new CleanLogParser();
            int count = 0;
            parser.ParseCardCount("<get_count><total_cards_until_next_cleaning>250</total_cards_until_next_cleaning></get_count>", ref count);
            Assert.Equal(250, count);
            // A count of 99999 raises OverflowException rather than being stored in count.
            Assert.Throws<OverflowException>(() => parser.ParseCardCount(
                "<get_count><total_cards_until_next_cleaning>99999</total_cards_until_next_cleaning></get_count>", ref count));
        }

        [Fact]
        public void RibbonStatus_ReadsCountsPartAndPanels()
        {
            int initial = 0, remaining = 0;
            string part = "";
            // The static call fills the three counters and the part number through ref and returns
            // the panel sequence as one string: Y, M, C, K, O join and lowercase to "ymcko".
            string panels = MediaCapabilitiesXMLParser.ParseRibbonStatus(
                "<get_media_status><ribbon><initial_size>500</initial_size><panels_remaining>120</panels_remaining>" +
                "<zebra_part_number>800300</zebra_part_number><sequence><panel>Y</panel><panel>M</panel><panel>C</panel>" +
                "<panel>K</panel><panel>O</panel></sequence></ribbon></get_media_status>", ref initial, ref remaining, ref part);

            Assert.Equal("ymcko", panels);
            Assert.Equal(500, initial);
            Assert.Equal(120, remaining);
            Assert.Equal("800300", part);
            // Malformed XML yields an empty panel string.
            Assert.Equal("", MediaCapabilitiesXMLParser.ParseRibbonStatus("<bad", ref initial, ref remaining, ref part));
        }

        [Fact]
        public void Sensors_ReadYesFlagsAndText()
        {
            SensorValue value = new SensorValue();
            // "yes" sets the flags, out_of_cards giving CardPresent and door_open giving
            // PrintCover, while feeder_mode is copied as text into ManualFeed.
            new SensorStates().ParseSensorXML(
                "<get_sensor_status><sensor_states><out_of_cards>yes</out_of_cards><door_open>yes</door_open>" +
                "<feeder_mode>hopper</feeder_mode></sensor_states></get_sensor_status>", ref value);

            Assert.True(value.CardPresent);
            Assert.True(value.PrintCover);
            Assert.Equal("hopper", value.ManualFeed);
        }

        [Fact]
        public void PrinterId_ReadsFieldsAndProfileVersion()
        {
            SetPrinterID parser = new SetPrinterID();
            PrinterIDInfo info = new PrinterIDInfo();
            Assert.True(parser.GetPrinterIDInformation(
                "<printer_id><printer_serial>S1</printer_serial><printhead_serial>PH</printhead_serial>" +
                "<firmware_version>V1</firmware_version><wireless_physical_address>AA</wireless_physical_address>" +
                "<hcb_fw_version>H1</hcb_fw_version><mab_fw_version>M1</mab_fw_version></printer_id>", ref info));
            Assert.Equal("S1", info.serialNumber);
            Assert.Equal("PH", info.printHeadSerial);
            Assert.Equal("V1", info.fwVersion);
            Assert.Equal("AA", info.WirelessMAC);
            Assert.Equal("H1", info.heaterVersion);
            Assert.Equal("M1", info.mediaVersion);
            // An empty answer returns false.
            Assert.False(parser.GetPrinterIDInformation("", ref info));

            string version = "";
            // The three profile numbers are each padded to two digits and joined with dots: 1, 2
            // and 15 give "01.02.15".
            Assert.True(parser.GetPrinterProfileVersion(
                "<printer_id><profile_version><major>1</major><proto>2</proto><custom>15</custom></profile_version></printer_id>", ref version));
            Assert.Equal("01.02.15", version);
        }

        [Fact]
        public void Capabilities_ReadSidesEncoderPortsLanguages()
        {
            ZMCaps caps = new ZMCaps();
            string error = "";
            // "2_side" maps to Double, "jis-ii" to JIS, a device port of type wifi sets
            // WirelessAvailable, "present" sets laminatorPresent, and language names are collected
            // in document order.
            new GeneralCapabilitiesXMLParser().ParseCapabilities(
                "<capabilities><ocp_languages><ocp_language><name>English</name></ocp_language></ocp_languages>" +
                "<device_ports><device_port><type>wifi</type></device_port></device_ports><print_type>2_side</print_type>" +
                "<mag_encoder>jis-ii</mag_encoder><laminator>present</laminator></capabilities>", ref caps, ref error);

            Assert.Equal(PrinterSides.Double, caps.printerSide);
            Assert.Equal(MagEncoderType.JIS, caps.magEncoderType);
            Assert.True(caps.WirelessAvailable);
            Assert.True(caps.laminatorPresent);
            Assert.Equal("English", caps.OcpLanguages[0]);
        }

        [Fact]
        public void CountryCode_TitleCases_MissingListReported()
        {
            GeneralCapabilitiesXMLParser parser = new GeneralCapabilitiesXMLParser();
            string[] list = null;
            string error = "";
            // Each word of a country name is capitalised, so "united states" becomes "United
            // States".
            parser.ParseCountryCode("<wireless><supported_countries><country>united states</country></supported_countries></wireless>", ref list, ref error);
            Assert.Equal(new[] { "United States" }, list);

            // Without a supported_countries element, the parser reports that through the error
            // string rather than by throwing.
            parser.ParseCountryCode("<wireless/>", ref list, ref error);
            Assert.Equal("supported_countries element not found", error);
        }
    }
}
