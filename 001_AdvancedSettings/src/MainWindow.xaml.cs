/*
 * Runs the advanced settings window for one printer. The constructor reads a per-printer XML file
 * into m_Devmode, works out a ribbon combination label and four OptimizationSide values from the
 * media type, print side and side colours, and creates every settings page once. ShowPage then
 * swaps those same page instances into RightFrame by entry name. m_strPrevPage records the last
 * entry chosen, so the close button can ask that page about unsaved changes before closing, and
 * Window_Closing writes manually added wireless networks to an encrypted file. Other helpers fetch
 * printer XML through JaguarInvoke.GetXML and parse it, and GetStrength rates a password for a
 * progress bar.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using XMLParser;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Controls.Primitives;
using AdvancedSettings.Communication;
using AdvancedSettings.Controls;
using AdvancedSettings.Pages;


namespace AdvancedSettings
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Member Declaration

        /// <summary>
        /// Settings parsed from the per-printer XML file in the constructor. Its media type, print
        /// side, printFrontOnBackSide flag and front and back colours choose the ribbon
        /// combination. When the file does not exist it keeps the values of a freshly constructed
        /// TelvoTixDevMode.
        /// </summary>
        public TelvoTixDevMode m_Devmode;
        /// <summary>
        /// Name of the entry last passed to ShowPage, or the App.NavigateMenu value copied in the
        /// constructor. CloseButton_Click passes it to ShowMessage_NotifyForPropertyChanges so that
        /// page can block the close. The initial empty string matches no case there, so closing
        /// proceeds.
        /// </summary>
        public string m_strPrevPage = "";
        /// <summary>
        /// Each page below is created once in the constructor and reused on every navigation.
        /// Whatever a page holds therefore stays for the life of the window rather than being
        /// rebuilt per visit.
        /// </summary>
        public Security oSecurity;
        public Sensors oSensors;
        public HelpAndSupport oHelpAndSupport;
        public AdvancedSetting oAdvancedSettings;
        public Wireless oWireless;
        EncodeReadData oEncodeReadData;
        UpdateFirmware oUpdateFirmware;
        JobLogging oJobLogging;
        PrintOCDSettings oPrintOCDSettings;
        Information oPage1;
        Wired oPage2;
        Bluetooth oBluetooth;
        public DiagnosticsPage oDiag;
        public CommandsAndCalibration oCalibration;
        public Commands oCmd;
        /// <summary>
        /// Created in the constructor for App.PrinterName. It is null only while construction has
        /// not reached that line.
        /// </summary>
        public PrinterInterface oInterface = null;
        /// <summary>
        /// Status bitmaps built from relative URIs under the application's Images folder. They are
        /// public, so code holding this window can reuse the same instances instead of loading the
        /// images again.
        /// </summary>
        public BitmapImage ReadyBmp = new BitmapImage(new Uri("/Images/Ready.png", UriKind.Relative));
        public BitmapImage ErrorBmp = new BitmapImage(new Uri("/Images/warn.png", UriKind.Relative));
        public BitmapImage WarnBmp = new BitmapImage(new Uri("/Images/warning.png", UriKind.Relative));

        /// <summary>
        /// Per-category character counts filled by GetStrength. Every character adds one to Length
        /// and one to exactly one of the other four counters, so the four category counts always
        /// add up to Length.
        /// </summary>
        private struct StrengthMeter
        {
            /// <summary>
            /// Counted character by character rather than copied from the string's length, although
            /// the two are equal once the loop ends.
            /// </summary>
            public int Length;
            public int CapitalLetters;
            public int SmallLetters;
            public int Numeric;
            public int SpecialChars;
        };

        /// <summary>
        /// RibbonCombination and these four sides are set together by InitRibbonCombination or
        /// InitRibbonCombinationFrontOnBack from the constructor. If the config file is missing
        /// neither method runs, RibbonCombination stays null and the four sides keep their enum
        /// defaults.
        /// </summary>
        public OptimizationSide ColorOptimization;
        public OptimizationSide BlackExtraction;
        public OptimizationSide KOptimization;
        public OptimizationSide OverlayPanel;
        public String RibbonCombination;
        public String PrinterModel;
        /// <summary>
        /// Becomes true after the first successful advanced password dialog. From then on
        /// SHowAdvancedPassword returns true without asking again, for as long as this window
        /// exists.
        /// </summary>
        private bool m_bAdvancedPassword = false;

        /// <summary>
        /// Capability flags overwritten by GetMagWifiBluetooth from the printer's capability XML
        /// when the window loads. Before that they hold their initial values: false, or the default
        /// for m_bEthernetEnabled.
        /// </summary>
        public bool m_bWireless = false;
        public bool m_bEthernetEnabled;
        public bool m_bBluetooth = false;
        public bool m_bMagEncodingAvail = false;
        /// <summary>
        /// Filled by GetHelpLink during construction. It stays empty when the printer reply is
        /// empty, the model is null, or the model contains none of the substrings tested there.
        /// </summary>
        public string m_HelpFileLink = string.Empty; 
        #endregion Member Declaration
        #region Intialization

        /// <summary>
        /// Default constructor: reads the printer configuration, determines the ribbon combination and creates the pages.
        /// </summary>
        public MainWindow()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - Constructor - Enter");
            InitializeComponent();
            // Limits the window to the maximized size of the primary screen, with the height kept
            // 10 units below it.
            this.MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight - 10;
            this.MaxWidth = SystemParameters.MaximizedPrimaryScreenWidth;
            // Must be created before ParseDevmodeXML, which fills this existing instance through
            // its ref parameter.
            m_Devmode = new TelvoTixDevMode();
            DevModeParser oParser = new DevModeParser();
            // Printer access object keyed by the short printer name. The config path below uses
            // the full name instead.
            oInterface = new PrinterInterface((Application.Current as App).PrinterName);

            // Builds the path from %ALLUSERSPROFILE%, a fixed driver config folder, and then full
            // name, serial number and IP address joined by underscores, giving
            // "<fullname>_<serial>_<ip>.xml". If any of those three App values differs from when
            // the file was written, a different file is looked for and the ribbon setup is
            // skipped.
            String strPrinterConfigFile = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" +
                (Application.Current as App).PrinterFullname + "_" +
                (Application.Current as App).PrinterSerialNo + "_" +
                (Application.Current as App).PrinterIPAddress + ".xml";
              JaguarInvoke.OutputDebugString(strPrinterConfigFile);
            
            // The ribbon setup only runs when the file is there. Otherwise the window still opens,
            // with no ribbon combination computed.
            if (File.Exists(strPrinterConfigFile) == true)
            {
                // The whole file is read into one string before parsing, because the parser takes
                // the XML text itself rather than a path or stream.
                StreamReader strm_rdr = new StreamReader(strPrinterConfigFile);
                String strXML = strm_rdr.ReadToEnd();
                strm_rdr.Close();
                // The XML string and m_Devmode are both passed by ref. The parser writes the
                // parsed values straight into m_Devmode.
                oParser.ParseDevmodeXML(ref strXML, ref m_Devmode);

                // printFrontOnBackSide picks the mirrored table. That table names the back side
                // first in its labels and swaps the two colour values before testing them.
                if (!m_Devmode.printFrontOnBackSide)
                {
                    InitRibbonCombination((MediaType)m_Devmode.dm.dmMediaType, m_Devmode.printSide);
                }
                else
                {
                    // Colours are passed in this call in back, front order, and the method swaps
                    // them again internally. The normal call above passes no colours and reads
                    // them from the devmode itself.
                    InitRibbonCombinationFrontOnBack((MediaType)m_Devmode.dm.dmMediaType, m_Devmode.printSide, m_Devmode.backColor, m_Devmode.frontColor);
                }
            }

            // Runs a "Get Printer ID" request to the printer during construction, so the help link
            // is known before any page is created or shown.
            GetHelpLink();

            // All fifteen pages are constructed here regardless of which entry the window opens
            // on. ShowPage and Window_Loaded only navigate to these instances and never create new
            // ones.
            oSecurity = new Security();
            oHelpAndSupport = new HelpAndSupport();
            oSensors = new Sensors();
            oAdvancedSettings = new AdvancedSetting();
            oWireless = new Wireless();
            oEncodeReadData = new EncodeReadData();
            oUpdateFirmware = new UpdateFirmware();
            oJobLogging = new JobLogging();
            oPrintOCDSettings = new PrintOCDSettings();
            oPage1 = new Information();
            oPage2 = new Wired();
            oBluetooth = new Bluetooth();
            oDiag = new DiagnosticsPage();
            oCalibration = new CommandsAndCalibration();
            oCmd = new Commands();

            // Hides the frame's navigation chrome, so moving between pages happens only through
            // ShowPage and Window_Loaded.
            RightFrame.NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden;
            this.TxtTitle.Text = (Application.Current as App).PrinterName + " - Advanced Settings";

            // Seeding m_strPrevPage with the requested start entry means closing without choosing
            // anything else still asks that entry's page about changes.
            if ((Application.Current as App).NavigateMenu != null)
            {
                m_strPrevPage = (Application.Current as App).NavigateMenu;
            }

            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - Constructor - Exit");
        }

        #endregion Initialization

        #region Ribbon Combination

        /// <summary>
        /// Convert MediaType enum to String
        /// </summary>
        /// <param name="mediaType"></param>
        /// <returns>Return String</returns>
        public string MediaTypeToString(XMLParser.MediaType mediaType)
        {
            // Turns each media enum value into a lowercase display name by a flat switch with no
            // other state. Several names differ from their enum identifiers: DMMEDIA_YMCOVIKO
            // gives "ymcpko" and DMMEDIA_SRDYMCKO gives "sdymcko". Any value without a case reads
            // the same as DMMEDIA_MONOCHROME.
            JaguarInvoke.OutputDebugString("AdvancedSettings - Information - MediaTypeToString - Enter");
            switch (mediaType)
            {
                case MediaType.DMMEDIA_YMCKK:
                    return "ymckk";
                case MediaType.DMMEDIA_YMCK:
                    return "ymck";
                case MediaType.DMMEDIA_YMC:
                    return "ymc";
                case MediaType.DMMEDIA_YMCKO:
                    return "ymcko";
                case MediaType.DMMEDIA_YMCKOK:
                    return "ymckok";
                case MediaType.DMMEDIA_YMCUVK:
                    return "ymcuvk";
                case MediaType.DMMEDIA_YMCKI:
                    return "ymcki";
                case MediaType.DMMEDIA_YMCKKI:
                    return "ymckki";
                case MediaType.DMMEDIA_YMCKH:
                    return "ymckh";
                case MediaType.DMMEDIA_K:
                    return "k";
                case MediaType.DMMEDIA_MONOBLACK:
                    return "monochrome black";
                case MediaType.DMMEDIA_MONOWHITE:
                    return "monochrome white";
                case MediaType.DMMEDIA_MONORED:
                    return "monochrome red";
                case MediaType.DMMEDIA_MONOGREEN:
                    return "monochrome green";
                case MediaType.DMMEDIA_MONOBLUE:
                    return "monochrome blue";
                case MediaType.DMMEDIA_MONOGOLD:
                    return "monochrome gold";
                case MediaType.DMMEDIA_MONOSILVER:
                    return "monochrome silver";
                case MediaType.DMMEDIA_MONOGRAY:
                    return "monochrome gray";
                case MediaType.DMMEDIA_MONOCHROME:
                    return "monochrome";
                // The only result here that starts with a capital letter. Callers comparing these
                // strings must match that case.
                case MediaType.DMMEDIA_SCRATCH_OFF:
                    return "Scratch-off";
                case MediaType.DMMEDIA_WRKR:
                    return "wrkr";
                case MediaType.DMMEDIA_UCYMCK:
                    return "ucymck";
                case MediaType.DMMEDIA_BLACK_WAX:
                    return "black wax";
                case MediaType.DMMEDIA_OVERLAY:
                    return "overlay";
                // The half-panel ribbons are shown with a "1/2 " prefix in front of the panel
                // letters.
                case MediaType.DMMEDIA_HALF_YMCKO:
                    return "1/2 ymcko";
                case MediaType.DMMEDIA_HOLOGRAM:
                    return "hologram";
                case MediaType.DMMEDIA_HALF_YMCKOKO:
                    return "1/2 ymckoko";
                case MediaType.DMMEDIA_YMCKOO:
                    return "ymckoo";
                case MediaType.DMMEDIA_YMCOVIKO:
                    return "ymcpko";
                case MediaType.DMMEDIA_SRDYMCKO:
                    return "sdymcko";
                case MediaType.DMMEDIA_YMCKLL:
                    return "ymckll";
                case MediaType.DMMEDIA_WROKRO:
                    return "wrokro";
                case MediaType.DMMEDIA_SROKRO:
                    return "srokro";
                case MediaType.DMMEDIA_GROKRO:
                    return "grokro";
                case MediaType.DMMEDIA_KDO:
                    return "kdo";
                case MediaType.DMMEDIA_KRO:
                    return "kro";
                // Unlisted values, for example DMMEDIA_YMCUVK or DMMEDIA_YMCKH which are handled
                // above, never reach here. Only values with no case at all fall through to
                // "monochrome".
                default:
                    return "monochrome";
            }
        }

        /// <summary>
        /// InitRibbonCombination for 2Side printing depending on MediaType
        /// </summary>
        /// <param name="MediaType"></param>
        /// <param name="nSide"></param>
        private void InitRibbonCombination(MediaType MediaType, PrintSide nSide)
        {
            // Sets RibbonCombination and the four OptimizationSide fields for normal front-side
            // printing. The inputs are the media type, the print side and, only in two-sided
            // colour branches, the front and back colour types. Every path through every case
            // assigns all five fields, so the result never depends on values left by an earlier
            // call. DMMEDIA_UCYMCK has no case here and is handled by the default YMCK rules.
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - InitRibbonCombination - Enter");
            // Both colours are read through Application.Current.MainWindow cast to MainWindow, not
            // passed in. They are the devmode's own front and back values, unswapped.
            Print_Type frontColor = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.frontColor;
            Print_Type backColor = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.backColor;

            // A side value other than PrintSide.Both is treated as one-sided. Some cases test "!="
            // and others "==", but each splits into the same two groups. In the one-sided group
            // frontColor and backColor are not read.
            switch (MediaType)
            {
                // YMCOVIKO: one side puts every optimisation on Front. Two sides compare both
                // colours as raw integers against 267, and only a match on both sides sets all
                // four to Both. Otherwise colour and overlay stay on Front, K moves to Back and
                // black extraction turns off. For example front 267 with back 1 gives "YMCPO Front
                // / K Back".
                case MediaType.DMMEDIA_YMCOVIKO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCPKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        if ((int)frontColor == 267 && (int)backColor == 267)
                        {
                            RibbonCombination = "YMCPKO Front / YMCPKO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "YMCPO Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Front;
                        }
                    }
                    break;
                // Same shape as the YMCOVIKO case, but the two-sided match tests the
                // PRINT_TYPE_SDYMCKO enum member on both sides instead of a raw number. Any
                // mismatch gives "SDYMCO Front / K Back".
                case MediaType.DMMEDIA_SRDYMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "SDYMCKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        if (frontColor == Print_Type.PRINT_TYPE_SDYMCKO && backColor == Print_Type.PRINT_TYPE_SDYMCKO)
                        {
                            RibbonCombination = "SDYMCKO Front / SDYMCKO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "SDYMCO Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Front;
                        }
                    }
                    break;
                // YMCKLL never uses the overlay panel: OverlayPanel is None on all three paths. A
                // two-sided match needs both colours to equal the raw value 1539, and any other
                // pair gives "YMCLL Front / K Back" with black extraction off.
                case MediaType.DMMEDIA_YMCKLL:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCKLL Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        if ((int)frontColor == 1539 && (int)backColor == 1539)
                        {
                            RibbonCombination = "YMCKLL Front / YMCKLL Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else
                        {
                            RibbonCombination = "YMCLL Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.None;
                        }
                    }
                    break;
                // YMC ignores the colour types entirely. One side sets colour optimisation to
                // Front and two sides set it to Both, while K, black extraction and overlay are
                // None on both paths.
                case MediaType.DMMEDIA_YMC:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMC Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "YMC Front / YMC Back";
                        ColorOptimization = OptimizationSide.Both;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // One-sided YMCKO puts colour, black extraction and overlay on Front and leaves K
                // optimisation None. The two-sided branch below decides only from the front
                // colour.
                case MediaType.DMMEDIA_YMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        // With YMCKO media, only a PRINT_TYPE_YMCKO front colour gives the YMCKO pair.
                        // Every other front colour ends in "YMCO Front / K Back" with the same
                        // four sides.
                        if (frontColor == Print_Type.PRINT_TYPE_YMCKO) //YMCKO combination
                        {
                            // Both branches under this test assign identical values. Once the
                            // front is PRINT_TYPE_YMCKO, the back colour cannot change the result.
                            if (backColor == Print_Type.PRINT_TYPE_YMCKO) //YMCKO / YMCKO combination
                            {
                                RibbonCombination = "YMCKO Front / YMCKO Back";
                                ColorOptimization = OptimizationSide.Both;
                                KOptimization = OptimizationSide.None;
                                BlackExtraction = OptimizationSide.Both;
                                OverlayPanel = OptimizationSide.Both;
                            }
                            else
                            {
                                RibbonCombination = "YMCKO Front / YMCKO Back";
                                ColorOptimization = OptimizationSide.Both;
                                KOptimization = OptimizationSide.None;
                                BlackExtraction = OptimizationSide.Both;
                                OverlayPanel = OptimizationSide.Both;
                            }
                        }
                        else if(frontColor == Print_Type.PRINT_TYPE_YMCO && (int)backColor == 1) //YMCO combination and K combination
                        {
                            RibbonCombination = "YMCO Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Front;
                        }
                        else
                        {
                            RibbonCombination = "YMCO Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Front;
                        }
                    }
                    break;
                // HALF_YMCKO never looks at the colours. Two sides always give the YMCKO pair with
                // colour, black extraction and overlay on Both, and K optimisation None.
                case MediaType.DMMEDIA_HALF_YMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        RibbonCombination = "YMCKO Front / YMCKO Back";
                        ColorOptimization = OptimizationSide.Both;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Both;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                // Two-sided YMCKK branches on the front colour first. Front PRINT_TYPE_YMCK with
                // back PRINT_TYPE_YMCK gives the full pair. Front YMCK with any other back gives K
                // on the back. Any other front is treated as "K Front / YMCK Back" whatever the
                // back holds, so colour and black extraction move to Back.
                case MediaType.DMMEDIA_YMCKK:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCK Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Both;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        // Example: front PRINT_TYPE_YMCK and back of any other type leads to "YMCK
                        // Front / K Back", with colour and black extraction on Front and K
                        // optimisation on Back.
                        if(frontColor == Print_Type.PRINT_TYPE_YMCK)
                        {
                            if(backColor == Print_Type.PRINT_TYPE_YMCK) //YMCK / YMCK combination
                            {
                                RibbonCombination = "YMCK Front / YMCK Back";
                                ColorOptimization = OptimizationSide.Both;
                                KOptimization = OptimizationSide.None;
                                BlackExtraction = OptimizationSide.Both;
                                OverlayPanel = OptimizationSide.None;
                            }
                            else //YMCK / K combination
                            {
                                RibbonCombination = "YMCK Front / K Back";
                                ColorOptimization = OptimizationSide.Front;
                                KOptimization = OptimizationSide.Back;
                                BlackExtraction = OptimizationSide.Front;
                                OverlayPanel = OptimizationSide.None;
                            }
                        }
                        else//K/YMCK
                        {
                            RibbonCombination = "K Front / YMCK Back";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.None;
                        }
                    }
                    break;
                // One-sided YMCKOK behaves like one-sided YMCKO: colour, black extraction and
                // overlay on Front, K optimisation None.
                case MediaType.DMMEDIA_YMCKOK:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        // Both sides must be PRINT_TYPE_YMCKO for the YMCKO pair. Any other pairing
                        // gives YMCKO front / K back with black extraction turned off.
                        if (frontColor == Print_Type.PRINT_TYPE_YMCKO && backColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            // In this matched pair, colour and black extraction stay on Front
                            // while K optimisation and overlay are set to Back. Other media set
                            // all four to Both for a matched pair.
                            RibbonCombination = "YMCKO Front / YMCKO Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.Front;
                            OverlayPanel = OptimizationSide.Back;
                        }
                        else
                        {
                            RibbonCombination = "YMCKO Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Front;
                        }
                    }
                    break;
                // HALF_YMCKOKO: a PRINT_TYPE_YMCKO match on both sides gives Both for colour,
                // black extraction and overlay. Any other pair gives "YMCKO Front / KO Back",
                // where overlay remains Both, black extraction stays on Front and K optimisation
                // moves to Back.
                case MediaType.DMMEDIA_HALF_YMCKOKO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        if(frontColor == Print_Type.PRINT_TYPE_YMCKO && backColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            RibbonCombination = "YMCKO Front / YMCKO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.None;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "YMCKO Front / KO Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.Front;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        
                    }
                    break;
                // YMCKOO has three two-sided outcomes tested in order. Both colours equal to raw
                // 139 gives the full pair. Front 138 with back 1 gives "YMCOO Front / K Back" with
                // black extraction off. Everything else gives "YMCO Front / KO Back" with colour,
                // black extraction and overlay on Both. For example front 139 with back 1 fails
                // the first two tests and takes the last branch.
                case MediaType.DMMEDIA_YMCKOO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCKOO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        // Both integer comparisons must hold. A single side at 139 is not enough
                        // to select the full YMCKOO pair.
                        if ((int)frontColor == 139 && (int)backColor == 139)
                        {
                            RibbonCombination = "YMCKOO Front / YMCKOO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.None;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else if ((int)frontColor == 138 && (int)backColor == 1)
                        {
                            RibbonCombination = "YMCOO Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Front;
                        }
                        else
                        {
                            RibbonCombination = "YMCO Front / KO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.None;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                    }
                    break;
                /* WrO */
                case MediaType.DMMEDIA_WROKRO:
                    // WrO, SrO and GrO follow one pattern: colour, K and black extraction are
                    // always None, and only OverlayPanel varies, Both for two sides and Front for
                    // one.
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "WrO Front / KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "WrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    break;
                /* SrO */
                case MediaType.DMMEDIA_SROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "SrO Front / KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "SrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    break;
                /* GrO */
                case MediaType.DMMEDIA_GROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "GrO Front / KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "GrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    break;
                // K, black wax and mono black share one case: only K optimisation is set, Both
                // when two-sided and Front otherwise. The other monochrome colours and scratch-off
                // produce exactly the same five values.
                case MediaType.DMMEDIA_K:
                case MediaType.DMMEDIA_BLACK_WAX:
                case MediaType.DMMEDIA_MONOBLACK:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "K Front / K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                /* KdO */
                case MediaType.DMMEDIA_KDO:
                    // KdO and KrO test nSide with "!=" unlike the WrO group, but the outcome
                    // splits the same way: overlay Front for one side and Both for two, everything
                    // else None.
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "KdO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        RibbonCombination = "KdO Front / KdO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                /* KrO */
                case MediaType.DMMEDIA_KRO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        RibbonCombination = "KrO Front / KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                case MediaType.DMMEDIA_MONOWHITE:
                case MediaType.DMMEDIA_MONORED:
                case MediaType.DMMEDIA_MONOGREEN:
                case MediaType.DMMEDIA_MONOBLUE:
                case MediaType.DMMEDIA_MONOGOLD:
                case MediaType.DMMEDIA_MONOSILVER:
                case MediaType.DMMEDIA_MONOGRAY:
                case MediaType.DMMEDIA_MONOCHROME:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "K Front / K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // Overlay and hologram ribbons only affect the overlay panel: Both for two sides,
                // Front for one, and the other three sides always None.
                case MediaType.DMMEDIA_OVERLAY:
                case MediaType.DMMEDIA_HOLOGRAM:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "O Front / O Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "O Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    break;
                // WRKR sets all four sides to None on both paths, so only the label changes with
                // nSide.
                case MediaType.DMMEDIA_WRKR:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "Wr Front / Kr Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "Wr Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // Scratch-off media is labelled and optimised exactly like K ribbon: K
                // optimisation Both or Front, nothing else.
                case MediaType.DMMEDIA_SCRATCH_OFF:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "K Front / K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // Media types without a case, such as DMMEDIA_YMCK, DMMEDIA_UCYMCK, DMMEDIA_YMCUVK
                // or DMMEDIA_YMCKH, get YMCK rules. Two sides need PRINT_TYPE_YMCK on both sides
                // for the full pair, and any other pairing gives "YMC Front / K Back" with black
                // extraction off.
                default:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCK Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        if (frontColor == Print_Type.PRINT_TYPE_YMCK && backColor == Print_Type.PRINT_TYPE_YMCK)
                        {
                            RibbonCombination = "YMCK Front / YMCK Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.None;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else
                        {
                            RibbonCombination = "YMC Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.None;
                        }
                    }
                    break;
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - InitRibbonCombination - Exit");
        }

        /// <summary>
        /// InitRibbonCombination for 2side printing depending on MediaType
        /// </summary>
        /// <param name="mediaType"></param>
        /// <param name="nSide"></param>
        /// <param name="FrontColor"></param>
        /// <param name="BackColor"></param>
        private void InitRibbonCombinationFrontOnBack(MediaType mediaType, PrintSide nSide, Print_Type FrontColor, Print_Type BackColor)
        {
            // Mirror of InitRibbonCombination used when the devmode asks for the front to be
            // printed on the back side. Labels name the Back side first, and Front and Back
            // optimisation sides are exchanged in most branches. Unlike the normal table, the
            // colours arrive as parameters and are swapped into the locals below. DMMEDIA_UCYMCK
            // has its own case here. DMMEDIA_K ignores nSide, and the mono and black-wax group
            // varies black extraction rather than K optimisation.
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - InitRibbonCombinationFrontOnBack - Enter");
            // The locals are crossed. frontColor receives the caller's BackColor and backColor
            // receives FrontColor, so every test below reads the card as flipped. The constructor
            // already passes devmode backColor as the third argument, so here frontColor ends up
            // holding the devmode front colour and backColor the devmode back colour.
            Print_Type frontColor = BackColor;
            Print_Type backColor = FrontColor;

            switch (mediaType)
            {
                // YMCOVIKO mirrored: one side sets all four to Back. A raw 267 on both sides gives
                // Both for everything. Any other pair keeps colour and overlay on Back with K
                // optimisation on Front and black extraction off.
                case MediaType.DMMEDIA_YMCOVIKO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCPKO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        if ((int)frontColor == 267 && (int)backColor == 267)
                        {
                            RibbonCombination = "YMCPKO Back / YMCPKO Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "YMCPO Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Back;
                        }
                    }
                    break;
                // SRDYMCKO mirrored uses the same PRINT_TYPE_SDYMCKO match on both locals as the
                // normal table. A match gives Both for all four, and the one-sided path puts all
                // four on Back.
                case MediaType.DMMEDIA_SRDYMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "SDYMCKO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        if (frontColor == Print_Type.PRINT_TYPE_SDYMCKO && backColor == Print_Type.PRINT_TYPE_SDYMCKO)
                        {
                            RibbonCombination = "SDYMCKO Back / SDYMCKO Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "SDYMCO Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Front;
                        }
                    }
                    break;
                // YMCKLL mirrored: overlay stays None on every path, as in the normal table. A raw
                // 1539 match on both sides sets the other three to Both, and a mismatch puts
                // colour on Back and K on Front.
                case MediaType.DMMEDIA_YMCKLL:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCKLL Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        if ((int)frontColor == 1539 && (int)backColor == 1539)
                        {
                            RibbonCombination = "YMCKLL Back / YMCKLL Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else
                        {
                            RibbonCombination = "YMCLL Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.None;
                        }
                    }
                    break;
                // YMC mirrored ignores the colours. Only colour optimisation varies, Back for one
                // side and Both for two.
                case MediaType.DMMEDIA_YMC:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMC Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "YMC Back / YMC Front";
                        ColorOptimization = OptimizationSide.Both;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                case MediaType.DMMEDIA_YMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCKO Back";
                    }
                    else
                    {
                        // Two-sided YMCKO tests the local backColor first. Only when both locals
                        // are PRINT_TYPE_YMCKO is the full pair chosen; every other pairing is
                        // labelled "YMCO Back / K Front" with K optimisation on Front and overlay
                        // on Back.
                        if (backColor == Print_Type.PRINT_TYPE_YMCKO) //YMCKO combination
                        {
                            if (frontColor == Print_Type.PRINT_TYPE_YMCKO) //YMCKO / YMCKO combination
                            {
                                RibbonCombination = "YMCKO Back / YMCKO Front";
                                ColorOptimization = OptimizationSide.Both;
                                KOptimization = OptimizationSide.None;
                                BlackExtraction = OptimizationSide.Both;
                                OverlayPanel = OptimizationSide.Both;
                            }
                            else
                            {
                                RibbonCombination = "YMCO Back / K Front";
                                ColorOptimization = OptimizationSide.Back;
                                KOptimization = OptimizationSide.Front;
                                BlackExtraction = OptimizationSide.None;
                                OverlayPanel = OptimizationSide.Back;
                            }
                        }
                        else if (backColor == Print_Type.PRINT_TYPE_YMCO && (int)frontColor == 1) //YMCO/K combination
                        {
                            RibbonCombination = "YMCO Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Back;
                        }
                        else
                        {
                            RibbonCombination = "YMCO Back / K Front";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Back;
                        }
                    }
                    break;
                // Two-sided HALF_YMCKO mirrored ignores the colours and always sets colour, black
                // extraction and overlay to Both, with K optimisation None.
                case MediaType.DMMEDIA_HALF_YMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCKO Back";
                    }
                    else
                    {
                        RibbonCombination = "YMCKO Back / YMCKO Front";
                        ColorOptimization = OptimizationSide.Both;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Both;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                // YMCKK mirrored branches on the local frontColor. A PRINT_TYPE_YMCK match on both
                // locals gives the full pair. Local frontColor YMCK with any other local backColor
                // gives "K Back / YMCK Front". Any other local frontColor gives "YMCK Back / K
                // Front", with colour and black extraction on Back and K optimisation on Front.
                case MediaType.DMMEDIA_YMCKK:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCK Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        if (frontColor == Print_Type.PRINT_TYPE_YMCK)
                        {
                            if (backColor == Print_Type.PRINT_TYPE_YMCK) //YMCK / YMCK combination
                            {
                                RibbonCombination = "YMCK Back / YMCK Front";
                                ColorOptimization = OptimizationSide.Both;
                                KOptimization = OptimizationSide.None;
                                BlackExtraction = OptimizationSide.Both;
                                OverlayPanel = OptimizationSide.None;
                            }
                            else //YMCK / K combination
                            {
                                RibbonCombination = "K Back / YMCK Front";
                                ColorOptimization = OptimizationSide.Front;
                                KOptimization = OptimizationSide.Back;
                                BlackExtraction = OptimizationSide.Front;
                                OverlayPanel = OptimizationSide.None;
                            }
                        }
                        else //K/YMCK
                        {
                            RibbonCombination = "YMCK Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.None;
                        }
                    }
                    break;
                // YMCKOK mirrored: the matched YMCKO pair sets colour, K optimisation and overlay
                // to Both and black extraction to None. A mismatch gives "YMCKO Back / K Front"
                // with K optimisation on Front and the rest on Back.
                case MediaType.DMMEDIA_YMCKOK:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCKO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        if (frontColor == Print_Type.PRINT_TYPE_YMCKO && backColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            RibbonCombination = "YMCKO Back / YMCKO Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "YMCKO Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.Back;
                        }
                    }
                    break;
                // UcYMCK appears only in this table. Two-sided, a raw local frontColor of 2 is
                // checked first and gives "UcYMC Back / K Front". A PRINT_TYPE_YMCK match on both
                // sides gives the UcYMCK pair with colour and black extraction on Both. Every
                // other pairing produces the same values as the raw-2 branch, so only the matched
                // pair differs. One side puts colour and black extraction on Back.
                case MediaType.DMMEDIA_UCYMCK:
                    if (nSide == PrintSide.Both)
                    {
                        if ((int)frontColor == 2)
                        {
                            RibbonCombination = "UcYMC Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else if (backColor == Print_Type.PRINT_TYPE_YMCK && frontColor == Print_Type.PRINT_TYPE_YMCK)
                        {
                            RibbonCombination = "UcYMCK Back / UcYMCK Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.None;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else
                        {
                            RibbonCombination = "UcYMC Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.None;
                        }
                    }
                    else
                    {
                        RibbonCombination = "UcYMCK Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // Plain K ribbon here has no nSide test. Both one- and two-sided printing give "K
                // Back" with K optimisation on Back.
                case MediaType.DMMEDIA_K:
                    RibbonCombination = "K Back";
                    ColorOptimization = OptimizationSide.None;
                    KOptimization = OptimizationSide.Back;
                    BlackExtraction = OptimizationSide.None;
                    OverlayPanel = OptimizationSide.None;
                    break;
                /* KdO */
                case MediaType.DMMEDIA_KDO:
                    // KdO mirrored: one side sets both K optimisation and overlay to Back, while
                    // two sides set only overlay to Both. KrO below sets only overlay on either
                    // path.
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "KdO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        RibbonCombination = "KdO Back / KdO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                /* KrO */
                case MediaType.DMMEDIA_KRO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        RibbonCombination = "KrO Back / KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                // Every monochrome colour and black wax share this case. Black extraction is the
                // side that varies (Both for two sides, Back for one), and K optimisation stays
                // None on both paths.
                case MediaType.DMMEDIA_MONOBLACK:
                case MediaType.DMMEDIA_MONOWHITE:
                case MediaType.DMMEDIA_MONORED:
                case MediaType.DMMEDIA_MONOGREEN:
                case MediaType.DMMEDIA_MONOBLUE:
                case MediaType.DMMEDIA_MONOGOLD:
                case MediaType.DMMEDIA_MONOSILVER:
                case MediaType.DMMEDIA_MONOGRAY:
                case MediaType.DMMEDIA_MONOCHROME:
                case MediaType.DMMEDIA_BLACK_WAX:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "K Back / K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Both;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // Overlay and hologram mirrored: only the overlay panel is set, Both for two sides
                // and Back for one.
                case MediaType.DMMEDIA_OVERLAY:
                case MediaType.DMMEDIA_HOLOGRAM:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "O Back / O Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "O Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    break;
                // WRKR mirrored: all four sides None; the label alone reflects nSide.
                case MediaType.DMMEDIA_WRKR:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "Wr Back / Kr Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "Wr Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // Scratch-off mirrored keeps the K optimisation pattern of the normal table, Both
                // for two sides and Back for one.
                case MediaType.DMMEDIA_SCRATCH_OFF:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "K Back / K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // HALF_YMCKOKO mirrored: a PRINT_TYPE_YMCKO match on both locals gives colour and
                // black extraction on Both with overlay None. Any other pair gives "YMCKO Back / K
                // Front" with overlay on Both. One side puts colour, black extraction and overlay
                // on Back.
                case MediaType.DMMEDIA_HALF_YMCKOKO:
                    if (nSide == PrintSide.Both)
                    {
                        if (frontColor == Print_Type.PRINT_TYPE_YMCKO && backColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            RibbonCombination = "YMCKO Back / YMCKO Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.None;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else
                        {
                            RibbonCombination = "YMCKO Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.Both;
                        }
                    }
                    else
                    {
                        RibbonCombination = "YMCKO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    break;
                // YMCKOO mirrored checks, in order: raw 139 on both locals, then local backColor
                // 138 with local frontColor 1, then everything else. Example: locals backColor 138
                // and frontColor 1 give "YMCOO Back / K Front" with colour, black extraction and
                // overlay on Back and K optimisation on Front.
                case MediaType.DMMEDIA_YMCKOO:
                    if (nSide == PrintSide.Both)
                    {
                        if ((int)frontColor == 139 && (int)backColor == 139)
                        {
                            RibbonCombination = "YMCKOO Back / YMCKOO Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else if ((int)backColor == 138 && (int)frontColor == 1)
                        {
                            RibbonCombination = "YMCOO Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.Back;
                        }
                        else
                        {
                            RibbonCombination = "YMCO Back / KO Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.Front;
                            OverlayPanel = OptimizationSide.Front;
                        }
                    }
                    else
                    {
                        RibbonCombination = "YMCKOO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    break;
                /* WrO */
                case MediaType.DMMEDIA_WROKRO:
                    // WrO, SrO and GrO mirrored set only the overlay panel: Both for two sides,
                    // Back for one.
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "WrO Back / KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "WrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    break;
                /* SrO */
                case MediaType.DMMEDIA_SROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "SrO Back / KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "SrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    break;
                /* GrO */
                case MediaType.DMMEDIA_GROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "GrO Back / KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "GrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    break;

                    
                // Media without a case here, such as DMMEDIA_YMCK, DMMEDIA_YMCKH or
                // DMMEDIA_YMCUVK, use YMCK rules. The raw-2 branch and the final else assign
                // identical values, so any pair other than PRINT_TYPE_YMCK on both sides gives
                // "YMCK Back / K Front".
                default:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCK Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        if (backColor == Print_Type.PRINT_TYPE_YMCK && frontColor == Print_Type.PRINT_TYPE_YMCK)
                        {
                            RibbonCombination = "YMCK Back / YMCK Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.None;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else if ((int)frontColor == 2)
                        {
                            RibbonCombination = "YMCK Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else
                        {
                            RibbonCombination = "YMCK Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.None;
                        }
                    }
                    break;
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - InitRibbonCombinationFrontOnBack - Exit");
        }

        #endregion Ribbon Combination

        #region Methods

        /// <summary>
        /// Navigates RightFrame to the page instance registered for strSelection and, for most
        /// entries, calls that page's Fill method right after navigating. "Bluetooth" is navigated
        /// without a fill. "Diagnostics" and "Config Request" first show a warning and then need
        /// the advanced password; a refusal leaves the frame on its current page. Unknown names
        /// fall through the switch and change nothing on screen.
        /// </summary>
        public void ShowPage(String strSelection)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - ShowPage - Enter");
            switch (strSelection)
            {
                case "Sensors":
                    RightFrame.NavigationService.Navigate(oSensors);
                    // Fill is called on the same reused instance after Navigate, every time the
                    // entry is chosen, not only on the first visit.
                    oSensors.Fill_SensorValues();
                    break;
                case "Help & Support":
                    RightFrame.NavigationService.Navigate(oHelpAndSupport);
                    oHelpAndSupport.Fill_helpAndSupport();
                    break;
                case "Security":
                    RightFrame.NavigationService.Navigate(oSecurity);
                    oSecurity.Fill_Security();
                    break;
                case "Settings":
                    RightFrame.NavigationService.Navigate(oAdvancedSettings);
                    oAdvancedSettings.Fill_AdvancedSettings();
                    break;
                case "Wireless":
                    RightFrame.NavigationService.Navigate(oWireless);
                    oWireless.Fill_WirelessNetwork();
                    break;
                case "Encode/Read Data":
                    RightFrame.NavigationService.Navigate(oEncodeReadData);
                    oEncodeReadData.Fill_EncodeReadData();
                    break;
                case "Firmware and Settings":
                    RightFrame.NavigationService.Navigate(oUpdateFirmware);
                    oUpdateFirmware.Fill_UpdateFirmware();
                    break;
                case "Job Log":
                    RightFrame.NavigationService.Navigate(oJobLogging);
                    oJobLogging.Fill_JobLog();
                    break;
                case "Printer Settings":
                    RightFrame.NavigationService.Navigate(oPrintOCDSettings);
                    oPrintOCDSettings.Fill_ControlPanelSettings();
                    break;
                case "Information":
                    RightFrame.NavigationService.Navigate(oPage1);
                    oPage1.Fill_Information();
                    break;
                case "Wired Network":
                    RightFrame.NavigationService.Navigate(oPage2);
                    oPage2.Fill_WiredNetwork();
                    break;
                case "Bluetooth":
                    RightFrame.NavigationService.Navigate(oBluetooth);
                    break;
                // The "Calibration" entry opens the Commands page held in oCmd, not oCalibration.
                case "Calibration":
                {
                    RightFrame.NavigationService.Navigate(oCmd);
                    oCmd.Fill_Commands();
                    break;
                }
                // "Diagnostics" opens oCalibration, the CommandsAndCalibration page, and no Fill
                // call follows the navigation.
                case "Diagnostics":
                    MessageBox.Show("The Advanced Settings function is for advanced users only with training in the proper use of advanced printer diagnostics utilities and " +
                        "commands. Improper use of these commands may result in permanent damage to your printer and void your Orvan printer warranty. " +
                        "Please refer to your Quick Start Guide or contact your reseller or Orvan Customer Care for support.",
                                (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                    // After the first successful password this returns true at once, so the
                    // warning box is still shown each time but the dialog is not.
                    if (SHowAdvancedPassword() == true)
                        RightFrame.NavigationService.Navigate(oCalibration);
                    break;

                // "Config Request" opens the DiagnosticsPage instance and fills it only when the
                // password check passes.
                case "Config Request":
                    MessageBox.Show("The Advanced Settings function is for advanced users only with training in the proper use of advanced printer diagnostics utilities and " +
                        "commands. Improper use of these commands may result in permanent damage to your printer and void your Orvan printer warranty. " +
                        "Please refer to your Quick Start Guide or contact your reseller or Orvan Customer Care for support.",
                                 (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                    if (SHowAdvancedPassword() == true)
                    {
                        RightFrame.NavigationService.Navigate(oDiag);
                        oDiag.Fill_Diagnostics();
                    }
                    break;
            }

            // Recorded for every call, including unknown names and refused passwords.
            // CloseButton_Click later asks the page for this entry about changes even if it was
            // never actually shown.
            m_strPrevPage = strSelection;
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - ShowPage - Exit");

        }

        /// <summary>
        /// Shows the AdvancedPassword dialog modally, owned by the application's main window, and
        /// caches success in m_bAdvancedPassword. DialogResult is a nullable bool, so both false
        /// and null (closed without a result) count as refusal and leave the cache unset.
        /// </summary>
        private bool SHowAdvancedPassword()
        {
            if (m_bAdvancedPassword == true)
                return true;

            AdvancedPassword oPage = new AdvancedPassword();
            oPage.Owner = Application.Current.MainWindow;
            oPage.ShowDialog();

            // Only an explicit true sets the flag. Cancelling leaves the next protected entry
            // asking again.
            if (oPage.DialogResult == true)
            {
                m_bAdvancedPassword = true;
                return true;
            }

            return false;
        }

        #endregion Methods

        #region Event

        /// <summary>
        /// Occurs when there is a MouseDown event in mainwindow.
        /// So this event allows the mainwindow to drag.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - Window_MouseDown - Enter");
            // Lets the window be moved by pressing anywhere that raises MouseDown on it.
            DragMove();
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - Window_MouseDown - Exit");
        }

        /// <summary>
        /// Occurs when user clicks on minimize button.
        /// So this event allows the mainwindow to minimize.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - btnMinimize_Click - Enter");
            // Only minimizes. Restoring is left to the operating system's taskbar handling.
            WindowState = WindowState.Minimized;
            this.Show();

            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - btnMinimize_Click - Exit");
        }

        /// <summary>
        /// Occurs when user clicks on maximize button.
        /// So this event allows the mainwindow to maximize.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMaximize_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - btnMaximize_Click - Enter");
            // Toggles between Maximized and Normal. A window in any other state, such as
            // Minimized, goes to Maximized.
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
            }
            else
            {
                WindowState = WindowState.Maximized;
            }
            this.Show();
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - btnMaximize_Click - Exit");
        }

        /// <summary>
        /// Occurs when user clicks on close button.
        /// So this event allows the mainwindow to close.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - CloseButton_Click - Enter");
            // The close is abandoned when the last chosen entry's page returns false from
            // NotifyChanges. Entries with no check, or with a check whose result is ignored, let
            // the close go ahead.
            if (ShowMessage_NotifyForPropertyChanges(m_strPrevPage) == false)
                return;    

            (Application.Current as App).SetFocusToPrintingPreferenceWindow();
            // Close raises Window_Closing, which saves any manually added SSIDs after this point.
            this.Close();
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - CloseButton_Click - Exit");
        }

        /// <summary>
        /// Asks the printer for its "Get Caps" XML and parses it into a ZMCaps. It then overwrites
        /// four capability flags: magnetic encoding, wireless, Bluetooth and wired. An empty reply
        /// passes an empty string to the parser, and the flags then take whatever the freshly
        /// constructed ZMCaps holds.
        /// </summary>
        public void GetMagWifiBluetooth()
        {
            StringBuilder buffer = new StringBuilder(76000);
            string strXMLCaps = "";
            string strOut = "";
            ZMCaps ctx = new ZMCaps();
            GeneralCapabilitiesXMLParser oParser = new GeneralCapabilitiesXMLParser();

            // The same 76000 is used as the StringBuilder capacity and as the size argument given
            // to GetXML.
            JaguarInvoke.GetXML((Application.Current as App).PrinterName, "Get Caps", buffer, 76000);

            // strXMLCaps stays "" when the printer returned nothing, so the parser always receives
            // a non-null string.
            if (buffer.Length > 0)
                strXMLCaps = buffer.ToString();

            JaguarInvoke.OutputDebugString(buffer.ToString());
            // strOut collects the parser's messages; it is only written to the debug output below,
            // never shown to the user.
            oParser.ParseCapabilities(strXMLCaps, ref ctx, ref strOut);

            if (strOut.Length > 0)
            {
                JaguarInvoke.OutputDebugString(strOut);
            }
            // Any encoder type other than MagEncoderType.None counts as magnetic encoding being
            // available.
            if (ctx.magEncoderType == MagEncoderType.None)
                m_bMagEncodingAvail = false;
            else
                m_bMagEncodingAvail = true;

            // These three flags are copied straight from the parsed capabilities with no further
            // checks.
            m_bWireless = ctx.WirelessAvailable;
            m_bBluetooth = ctx.Bluetooth;
            m_bEthernetEnabled = ctx.WiredAvailable;
        }

        /// <summary>
        /// Reports wireless support from the "Get Printer ID" reply rather than from the capability
        /// XML used by GetMagWifiBluetooth. It returns false at once when the reply is empty, and
        /// true only when parsing leaves WirelessMAC non-null. Any non-null value counts, including
        /// an empty string.
        /// </summary>
        public bool IsWirelessAvail()
        {
            StringBuilder buffer = new StringBuilder(76000);
            string strXMLPrinterID = "";
            PrinterIDInfo PrinterID;
            PrinterID = new PrinterIDInfo();
            SetPrinterID oSetPrinterID = new SetPrinterID();

            JaguarInvoke.GetXML((Application.Current as App).PrinterName, "Get Printer ID", buffer, 76000);

            if (buffer.Length > 0)
            {
                strXMLPrinterID = buffer.ToString();
                JaguarInvoke.OutputDebugString(buffer.ToString());
            }
            else
            {
                // Returning before parsing avoids calling GetPrinterIDInformation on an empty
                // reply.
                return false;
            }
            oSetPrinterID.GetPrinterIDInformation(strXMLPrinterID, ref PrinterID);

            // Only the presence of the MAC string is tested, not its content.
            if (PrinterID.WirelessMAC != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fetches the "Get Printer ID" XML and sets m_HelpFileLink from the parsed model string.
        /// Unlike IsWirelessAvail, an empty reply is still parsed. The model tests run in a fixed
        /// order and the first substring match wins, so a model containing two of the tested
        /// substrings gets the link of the earlier test.
        /// </summary>
        public void GetHelpLink()
        {
            string strInfo = "";
            StringBuilder strInfoStr = new StringBuilder(70240);
            PrinterIDInfo PrinterID;
            PrinterID = new PrinterIDInfo();
            SetPrinterID oSetPrinterID = new SetPrinterID();

            // Buffer size 70240 here differs from the 76000 used by the other two queries, but the
            // capacity and size argument still match.
            JaguarInvoke.GetXML((Application.Current as App).PrinterName, "Get Printer ID", strInfoStr, 70240);
            strInfo = strInfoStr.ToString();
            oSetPrinterID.GetPrinterIDInformation(strInfo, ref PrinterID);

            // A null model skips every branch and leaves m_HelpFileLink unchanged, which is empty
            // when called from the constructor.
            if (PrinterID.model != null && PrinterID.model.Contains("ZC300"))
            {
                m_HelpFileLink = "www.orvan.example/zc300-info";
            }
            else if (PrinterID.model != null && PrinterID.model.Contains("ZC100"))
            {
                m_HelpFileLink = "www.orvan.example/zc100-info";
            }
            else if (PrinterID.model != null && PrinterID.model.Contains("ZC150"))
            {
                m_HelpFileLink = "www.orvan.example/zc150-info";
            }
            else if (PrinterID.model != null && PrinterID.model.Contains("ZC350"))
            {
                m_HelpFileLink = "www.orvan.example/zc350-info";
            }
        }

        /// <summary>
        /// Occurs when there is an LoadEvent for "mainwindow".
        /// So this event allows the "mainwindow" to load.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once the window has loaded. It refreshes the capability flags, fills the left
            // tree, and opens a start page when App.NavigateMenu names one of three entries. Only
            // Help & Support is filled here; the other two pages are navigated to without a Fill
            // call.
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - Window_Loaded - Enter");
            /* To check for Magnetic Encoding support availability */
            GetMagWifiBluetooth();
            // The capability flags are set on the line before, so they already hold printer values
            // when the tree is populated.
            LeftTree.SetItemSource();

            // Only "Information", "Printer Settings" and "Help & Support" open a page here, and
            // only Help & Support is filled here. The tree selects the "Printer Settings" node, or
            // the magnetic-encoding "Settings" node when NavigateMenu names it, and the selection
            // opens and fills that page. Any other value leaves the frame empty until the tree is
            // used.
            if ((Application.Current as App).NavigateMenu.CompareTo("Information") == 0)
            {
                // The navigation UI is hidden again after each start-page navigation, matching the
                // constructor's setting.
                this.RightFrame.NavigationService.Navigate(oPage1);
                RightFrame.NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden;
            }
            else if ((Application.Current as App).NavigateMenu.CompareTo("Printer Settings") == 0)
            {
                RightFrame.NavigationService.Navigate(oPrintOCDSettings);
                RightFrame.NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden;
            }
            else if ((Application.Current as App).NavigateMenu.CompareTo("Help & Support") == 0)
            {
                this.RightFrame.NavigationService.Navigate(oHelpAndSupport);
                RightFrame.NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden;
                oHelpAndSupport.Fill_helpAndSupport();
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - Window_Loaded - Exit");

        }

        /// <summary>
        /// Mouse Left Button Down Event for "titlebar"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - titlebar_MouseLeftButtonDown - Enter");
            DragMove();
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - titlebar_MouseLeftButtonDown - Exit");
        }

        /// <summary>
        /// Rates a password by its length and by how many character categories it uses, sets
        /// pbCtrl.Background to a matching brush and returns the label. Under 8 characters is
        /// always "Very weak". Lengths 8 to 13 use the lower label scale and 14 or more the higher
        /// one. A null Password throws at Password.Length, and an empty one gives "Very weak".
        /// </summary>
        public String GetStrength(String Password, ProgressBar pbCtrl)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - GetStrength - Enter");

            // A new struct each call, so all counters start at zero.
            StrengthMeter stMeter = new StrengthMeter();

            string strStrength = "";
            // Each character lands in exactly one category: letters split into upper and other,
            // then numbers, and everything else counts as special, including spaces.
            for (int i = 0; i < Password.Length; i++)
            {
                // Letters that are not upper case, such as lower-case or title-case letters, are
                // all counted as small letters.
                if (Char.IsLetter(Password[i]))
                {
                    if (Char.IsUpper(Password[i]))
                    {
                        stMeter.CapitalLetters++;
                    }
                    else
                    {
                        stMeter.SmallLetters++;
                    }
                }
                else if (Char.IsNumber(Password[i]))
                {
                    stMeter.Numeric++;
                }
                else
                {
                    stMeter.SpecialChars++;
                }
                stMeter.Length++;
            }

            // Example: "abc12" has length 5 and is "Very weak" with a LightGray background,
            // whatever characters it contains.
            if (stMeter.Length < 8)
            {
                strStrength = "Very weak";
                pbCtrl.Background = Brushes.LightGray;
            }
            else if (stMeter.Length > 7 && stMeter.Length < 14)
            {
                strStrength = "Weak";
                // Score: one point each for any capital, any small letter and any number; one for
                // exactly one special character and two for more. Example: "Passw0rd!" (9
                // characters) has 1 capital, 6 small letters, 1 number and 1 special, giving 4, so
                // the result is "Strong" with LightGreen.
                int nCount = 0;
                if (stMeter.CapitalLetters > 0)
                    nCount += 1;
                if (stMeter.SmallLetters > 0)
                    nCount += 1;
                if (stMeter.Numeric > 0)
                    nCount += 1;
                // Special characters are the only category that can add two points, which is why
                // the score tops out at 5 rather than 4.
                if (stMeter.SpecialChars == 1)
                    nCount += 1;
                else if (stMeter.SpecialChars > 1)
                    nCount += 2;

                // The score is at least 1 here because every character falls into some category,
                // so the default case is not reached for these lengths.
                switch (nCount)
                {
                    case 1:
                        strStrength = "Weak";
                        pbCtrl.Background = Brushes.Gray;
                        break;
                    case 2:
                        strStrength = "Better";
                        pbCtrl.Background = Brushes.LightBlue;
                        break;
                    case 3:
                        strStrength = "Medium";
                        pbCtrl.Background = Brushes.Blue;
                        break;
                    case 4:
                    case 5:
                        strStrength = "Strong";
                        pbCtrl.Background = Brushes.LightGreen;
                        break;
                    default:
                        break;
                }
            }
            else if (stMeter.Length > 13)
            {
                // Same score, but each score maps one label higher than for shorter passwords.
                // Example: "Passw0rd!Passw" (14 characters) also scores 4 and gives "Very strong"
                // with Green.
                strStrength = "Better";
                int nCount = 0;
                if (stMeter.CapitalLetters > 0)
                    nCount += 1;
                if (stMeter.SmallLetters > 0)
                    nCount += 1;
                if (stMeter.Numeric > 0)
                    nCount += 1;
                if (stMeter.SpecialChars == 1)
                    nCount += 1;
                else if (stMeter.SpecialChars > 1)
                    nCount += 2;

                // A 14-character all-lowercase password scores 1 and gets "Better", the same label
                // a shorter password needs a score of 2 to reach.
                switch (nCount)
                {
                    case 1:
                        strStrength = "Better";
                        pbCtrl.Background = Brushes.LightBlue;
                        break;
                    case 2:
                        strStrength = "Medium";
                        pbCtrl.Background = Brushes.Blue;
                        break;
                    case 3:
                        strStrength = "Strong";
                        pbCtrl.Background = Brushes.LightGreen;
                        break;
                    case 4:
                    case 5:
                        strStrength = "Very strong";
                        pbCtrl.Background = Brushes.Green;
                        break;
                    default:
                        break;
                }
            }

            JaguarInvoke.OutputDebugString("AdvancedSettings - MainWindow - GetStrength - Exit");
            return strStrength;
        }

        /// <summary>
        /// Runs on every close of the window, including closes that do not go through
        /// CloseButton_Click. Each manually added network is written out as seven lines and the
        /// file is then encrypted.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With no manual entries the existing ap.config is left exactly as it was.
            if (oWireless.ManualSSID.Count > 0) // manuallly added SSID
            {
                // Unlike the per-printer XML read in the constructor, this name contains no
                // printer name, serial or IP, so every printer's window uses the same file.
                string strConfigFile = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\ap.config";

                if (File.Exists(strConfigFile) == true)
                    File.Delete(strConfigFile);
                    // The old file is deleted first, so the writer starts from an empty file
                    // holding only the current entries.
                    StreamWriter oStreamReader = new StreamWriter(strConfigFile);

                // Each entry becomes seven lines in a fixed order: SSID, security, key, EAP, auth,
                // username, password. Anything reading the file must use the same order and count.
                // Entries appear in the collection's enumeration order.
                for (int i = 0; i < oWireless.ManualSSID.Count; i++)
                {
                    oStreamReader.WriteLine(oWireless.ManualSSID.ElementAt(i).Value.strSSID);
                    oStreamReader.WriteLine(oWireless.ManualSSID.ElementAt(i).Value.strSecurity);
                    oStreamReader.WriteLine(oWireless.ManualSSID.ElementAt(i).Value.strKey);
                    oStreamReader.WriteLine(oWireless.ManualSSID.ElementAt(i).Value.strEAP);
                    oStreamReader.WriteLine(oWireless.ManualSSID.ElementAt(i).Value.strAuth);
                    oStreamReader.WriteLine(oWireless.ManualSSID.ElementAt(i).Value.strUsername);
                    oStreamReader.WriteLine(oWireless.ManualSSID.ElementAt(i).Value.strPassword);
                }
                oStreamReader.Close();
                // The writer is closed before encryption so every line has been flushed to the
                // file that ZMWEncryptFile receives.
                JaguarInvoke.ZMWEncryptFile("<file-encryption-key>", strConfigFile);
            }
        }

        #endregion Event
        #region properties

        /// <summary>
        /// Asks the page for strPrevPage whether leaving is allowed. The result defaults to true
        /// and is replaced only by pages whose NotifyChanges result is used. Sensors and
        /// Information are only stopped, and Config Request calls NotifyChanges but ignores the
        /// result. Unknown names return true with no side effects.
        /// </summary>
        public bool ShowMessage_NotifyForPropertyChanges(String strPrevPage)
        {
            bool bReturn = true;
            // Matches the same entry strings as ShowPage; a name handled there but missing here,
            // such as "Encode/Read Data", passes straight through as true.
            switch (strPrevPage)
            {
                case "Help & Support":
                        bReturn = oHelpAndSupport.NotifyChanges();
                        break;
                case "Security":
                        bReturn = oSecurity.NotifyChanges();
                        break;
                case "Settings":
                        bReturn = oAdvancedSettings.NotifyChanges();
                        break;
                case "Wireless":
                        bReturn = oWireless.NotifyChanges();
                        // The wireless timer is stopped even when NotifyChanges returns false and
                        // the caller then cancels the close.
                        oWireless.StopTimer();
                        break;
                case "Job Log":
                        bReturn = oJobLogging.NotifyChanges();
                        break;
                case "Printer Settings":
                        bReturn = oPrintOCDSettings.NotifyChanges();
                        break;
                case "Wired Network":
                        bReturn = oPage2.NotifyChanges();
                        break;
                case "Bluetooth":
                        bReturn = oBluetooth.NotifyChanges();
                        break;
                case "Calibration":
                        bReturn = oCmd.NotifyChanges();
                        break;
                case "Sensors":
                        // Sensors and Information never block; their timers or updates are simply
                        // halted before leaving.
                        oSensors.StopTimer();
                        break;
                case "Information":
                        oPage1.StopUpdate();
                        break;
                case "Config Request":
                        // The return value is discarded, so this page cannot stop the window from
                        // closing.
                        oDiag.NotifyChanges();
                        break;
            }

            return bReturn;
        }

        /// <summary>
        /// Returns true and shows an error box when strCurSSID is already a key in
        /// oWireless.ManualSSID. Otherwise it returns false without any message.
        /// </summary>
        public bool IsExistSSID(String strCurSSID)
        {
            bool bExist = false;
            // Lookup uses the collection's own key comparison, so whether differently cased SSIDs
            // count as duplicates depends on how ManualSSID was created.
            if (oWireless.ManualSSID.ContainsKey(strCurSSID))
            {
                MessageBox.Show("SSID is already available in the list.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return true;
            }

            return bExist;
        }

        #endregion Properties
    }
}
