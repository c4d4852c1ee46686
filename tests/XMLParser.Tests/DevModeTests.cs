/*
 * Round-trip tests for DevModeParser, which fill a TelvoTixDevMode, write it to a temporary XML
 * file with SaveDevmodeXML, read the text back and parse it with ParseDevmodeXML into a fresh
 * object, then compare fields. Each test instance owns one file and switches the thread culture to
 * invariant, and Dispose undoes both. Other tests parse a hand-written document to pin how text
 * values map to fields and which inputs make parsing return false. The last test checks that each
 * enum-to-string helper is undone by its string-to-enum partner.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;
using XMLParser;

namespace XMLParser.Tests
{
    // The devmode file through which PrintingPreferences hands its settings to AdvancedSettings and
    // ImageQuality and reads them back.
    public class DevModeTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own uniquely
        /// named temp file and parallel tests never share one; Dispose deletes it.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        /// <summary>
        /// Captured at field initialisation, before the constructor replaces it, so Dispose can put
        /// the runner's culture back.
        /// </summary>
        readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        public DevModeTests()
        {
            // Invariant culture makes culture-sensitive number formatting and parsing the same on
            // every machine, so values such as 0.5 are written and read back identically.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            File.Delete(file);
        }

        /// <summary>
        /// Parses into a brand-new devmode rather than the one that was saved, so every asserted
        /// value must have come through the file; the assert fails the test if parsing reports
        /// failure.
        /// </summary>
        TelvoTixDevMode SaveAndReload(TelvoTixDevMode devmode)
        {
            DevModeParser parser = new DevModeParser();
            parser.SaveDevmodeXML(file, ref devmode);
            string xml = File.ReadAllText(file);
            TelvoTixDevMode reread = new TelvoTixDevMode();
            Assert.True(parser.ParseDevmodeXML(ref xml, ref reread));
            return reread;
        }

        [Fact]
        public void SaveThenParse_KeepsTheSettings()
        {
            TelvoTixDevMode devmode = new TelvoTixDevMode();
            devmode.dm.dmPaperLength = 540;
            devmode.dm.dmPaperWidth = 856;
            devmode.frontRotation = RotationEnum.Rotate_180;
            // A combination of three flags; the later equality check compares the whole flag
            // value, so a lost or extra bit fails it.
            devmode.frontColor = Print_Type.PRINT_TYPE_COLOR | Print_Type.PRINT_TYPE_MONO_K | Print_Type.PRINT_TYPE_OVERLAY;
            devmode.destination = DestinationTypeEnum.Hold;
            devmode.magData.trackAttributes1.charSize = "7";
            devmode.magData.trackAttributes1.trackDataFormat = MagDataFormatEnum.Hex;
            devmode.frontHalfPanel.HalfPanel_Offset = HalfPanelOffset.RIGHT_HALF;
            // The fractional 0.5 checks that a non-integer coordinate survives writing and
            // reading.
            devmode.frontOverlay1.Area = new RECTF { left = 0.5f, top = 1, right = 2, bottom = 3 };
            devmode.frontK.nearBlackLevel.rgbGreen = 128;
            devmode.frontK.nearBlackLevel.rgbBlue = 99;

            TelvoTixDevMode reread = SaveAndReload(devmode);

            Assert.Equal(540, reread.dm.dmPaperLength);
            Assert.Equal(856, reread.dm.dmPaperWidth);
            Assert.Equal(RotationEnum.Rotate_180, reread.frontRotation);
            Assert.Equal(devmode.frontColor, reread.frontColor);
            Assert.Equal(DestinationTypeEnum.Hold, reread.destination);
            Assert.Equal("7", reread.magData.trackAttributes1.charSize);
            Assert.Equal(MagDataFormatEnum.Hex, reread.magData.trackAttributes1.trackDataFormat);
            Assert.Equal(HalfPanelOffset.RIGHT_HALF, reread.frontHalfPanel.HalfPanel_Offset);
            Assert.Equal(0.5f, reread.frontOverlay1.Area.left);
            Assert.Equal(128, reread.frontK.nearBlackLevel.rgbGreen);
            Assert.Equal(99, reread.frontK.nearBlackLevel.rgbBlue);
        }

        /// <summary>
        /// Runs once per listed mode, and each run sets both the front and back kMode to that
        /// value.
        /// </summary>
        [Theory]
        [InlineData(KPanelOptimizationEnum.Text)]
        [InlineData(KPanelOptimizationEnum.Barcode)]
        public void KMode_SurvivesSaveAndReload(KPanelOptimizationEnum mode)
        {
            TelvoTixDevMode devmode = new TelvoTixDevMode();
            devmode.frontMono.kMode = mode;
            devmode.backMono.kMode = mode;
            TelvoTixDevMode reread = SaveAndReload(devmode);
            Assert.Equal(mode, reread.frontMono.kMode);
            Assert.Equal(mode, reread.backMono.kMode);
        }

        /// <summary>
        /// Even a devmode left at its defaults produces the Alignment and SilverDye elements, so
        /// saving writes every section and not only those that were changed.
        /// </summary>
        [Fact]
        public void SaveOfANewDevmode_WritesTheWholeFile()
        {
            TelvoTixDevMode devmode = new TelvoTixDevMode();
            new DevModeParser().SaveDevmodeXML(file, ref devmode);
            string xml = File.ReadAllText(file);
            Assert.Contains("<Alignment>", xml);
            Assert.Contains("<SilverDye>", xml);
        }

        [Fact]
        public void ParseHandWrittenFile_AndItsErrorPaths()
        {
            // Values are written in forms other than the saver's own output: lowercase words,
            // "yes" for rotation, and a brace-wrapped triple for intensity.
            string xml =
                "<TelvoTixPrinterSettings><dmOrientation>portrait</dmOrientation><dmMediaType>ymcko</dmMediaType>" +
                "<FrontColor>YMCKO</FrontColor><FrontRotation>yes</FrontRotation><MagData><TrackAttributes><Track_1>" +
                "<SentinelStart>%</SentinelStart></Track_1></TrackAttributes></MagData>" +
                "<KPanel><front><AreaCount>1</AreaCount><Areas><Area_0><Left>0.5</Left></Area_0></Areas><Intensity>{05,10,99}</Intensity></front></KPanel>" +
                "</TelvoTixPrinterSettings>";
            DevModeParser parser = new DevModeParser();
            TelvoTixDevMode devmode = new TelvoTixDevMode();

            Assert.True(parser.ParseDevmodeXML(ref xml, ref devmode));
            // The text "portrait" is stored as orientation 1.
            Assert.Equal(1, devmode.dm.dmOrientation);
            Assert.Equal((int)MediaType.DMMEDIA_YMCKO, devmode.dm.dmMediaType);
            Assert.Equal(Print_Type.PRINT_TYPE_COLOR | Print_Type.PRINT_TYPE_MONO_K | Print_Type.PRINT_TYPE_OVERLAY, devmode.frontColor);
            // "yes" in FrontRotation is read as Rotate_180.
            Assert.Equal(RotationEnum.Rotate_180, devmode.frontRotation);
            Assert.Equal(0.5f, devmode.frontK.Area[0].left);
            // The triple {05,10,99} fills the near-black colour, and its second value, 10, lands
            // in rgbGreen.
            Assert.Equal(10, devmode.frontK.nearBlackLevel.rgbGreen);

            // The same document with a two-character start sentinel instead of one makes parsing
            // return false.
            string badSentinel = xml.Replace("<SentinelStart>%</SentinelStart>", "<SentinelStart>%%</SentinelStart>");
            Assert.False(parser.ParseDevmodeXML(ref badSentinel, ref devmode));
            string empty = "";
            // An empty string is also rejected with false rather than an exception.
            Assert.False(parser.ParseDevmodeXML(ref empty, ref devmode));
        }

        [Fact]
        public void PrintType_BitsWithoutAPanelLetterAreLost()
        {
            // NOPANEL is set alongside MONO_K, but only MONO_K comes back after the round trip, so
            // a flag with no panel letter of its own is not carried by the file.
            TelvoTixDevMode devmode = new TelvoTixDevMode();
            devmode.frontColor = Print_Type.PRINT_TYPE_MONO_K | Print_Type.PRINT_TYPE_NOPANEL;
            Assert.Equal(Print_Type.PRINT_TYPE_MONO_K, SaveAndReload(devmode).frontColor);
        }

        [Fact]
        public void StringHelpers_RoundTrip()
        {
            DevModeParser parser = new DevModeParser();
            // Each loop walks every member of an enum and requires the string form to map back to
            // the same member.
            foreach (MediaType media in Enum.GetValues(typeof(MediaType)))
                Assert.Equal(media, parser.StringToMediaType(parser.MediaTypeToString(media)));
            foreach (HalfPanelOffset offset in Enum.GetValues(typeof(HalfPanelOffset)))
                Assert.Equal(offset, parser.StringToHalfPanelOffset(parser.HalfPanelOffsetToString(offset)));
            foreach (MonoConvTypeEnum conversion in Enum.GetValues(typeof(MonoConvTypeEnum)))
                Assert.Equal(conversion, parser.StringToMonoChromeConv(parser.MonoChromeConvToString(conversion)));
            foreach (SharpnessLevelEnum level in Enum.GetValues(typeof(SharpnessLevelEnum)))
                Assert.Equal(level, parser.StringToSharpeningFilter(parser.SharpeningFilterToString(level)));
            // The lookup ignores case for "barcode", and the text "TEXT" is pinned to map to
            // Mixed.
            Assert.Equal(KPanelOptimizationEnum.Barcode, parser.StringToKModeT("barcode"));
            Assert.Equal(KPanelOptimizationEnum.Mixed, parser.StringToKModeT("TEXT"));
        }
    }
}
