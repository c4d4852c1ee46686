// ***************************************************************
//  Setup.xaml.cs
// ***************************************************************
using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Threading;
using PrintingPreferences.Communication;
using XMLParser;

namespace PrintingPreferences.Pages
{
    /// <summary>
    /// Interaction logic for Setup.xaml
    /// </summary>
    public partial class Setup : Page
    {
        /// <summary>
        /// Control IDs and window messages for driving the hosting dialog through user32. IDOK and
        /// IDAPPLY are passed to GetDlgItem against the window whose handle
        /// App.PreferenceWindowHandle holds. BM_CLICK presses the button found that way. WM_USER is
        /// the base of the message range that btnApply_Click uses for the extra message it sends
        /// after that press.
        /// </summary>
        const int IDOK = 1;
        const int IDCANCEL = 2;
        const int IDAPPLY = 12321;
        const int BM_CLICK = 0xF5;
        const int WM_DESTROY = 0x0002;
        const int WM_NCDESTROY = 0x0082;
        const int WM_USER = 0x0400;

        /// <summary>
        /// SendMessage blocks until the target window procedure has handled the message. In
        /// btnApply_Click this means the host dialog has finished with the simulated Apply click
        /// before the page retakes its Apply snapshot. PostMessage, declared next, would only queue
        /// a message and return at once.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, uint msg, int wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int PostMessage(IntPtr hWnd, uint msg, int wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetDlgItem(IntPtr hWnd, int childID);

        /// <summary>
        /// btnApply_Click calls SetForegroundWindow twice. It first brings the host dialog forward
        /// before pressing its Apply button, then returns focus to this application's main window
        /// once the press has been handled.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// btnApply_Click enables the host's Apply button before sending BM_CLICK, so the simulated
        /// click is acted on even when that button was disabled.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        /// <summary>
        /// Working front and back colour codes. InitRibbonCombination,
        /// InitRibbonCombinationFrontOnBack and SaveRibbonCombinations overwrite them whenever the
        /// combination list is rebuilt or changed, and Get_SetupPageValues copies them into the
        /// devmode. They always name physical faces. For example, choosing 'YMCO Back / K Front' in
        /// front-on-back mode leaves m_nBackColor at PRINT_TYPE_YMCO and m_nFrontColor at
        /// PRINT_TYPE_MONO_K.
        /// </summary>
        public Print_Type m_nFrontColor;             // Current Front Selected Color.
        public Print_Type m_nBackColor;              // Current Back Selected Color.
        /// <summary>
        /// Receives the MonoColor output of SaveRibbonCombinations through
        /// cmbCombination_SelectionChanged. It is 0 unless the ribbon is one of the monochrome
        /// kinds with its own code, for example 2 for DMMEDIA_MONORED.
        /// </summary>
        public int nMonoColor;
        /// <summary>
        /// Side choice held by the page. It is Both when the both-sides box is checked. Otherwise
        /// it is Back when the front image is printed on the back, and Front in every other case.
        /// It decides which entries LoadRotateOptions offers and which branch the two
        /// ribbon-combination builders take.
        /// </summary>
        public PrintSide m_PrintSide;
        /// <summary>
        /// Destination as read from the devmode by Fill_SetupPage. It is used only to select the
        /// matching localized entry in the destination combo.
        /// </summary>
        public DestinationTypeEnum m_Destination;
        /// <summary>
        /// Card source as a zero-based combo index, that is, devmode dmDefaultSource minus 256;
        /// Get_SetupPageValues adds the 256 back. btnApply_Click compares this field with the combo
        /// to decide whether the printer's feeder mode must be set. It updates the field only after
        /// the printer accepts the change.
        /// </summary>
        public int m_Source;
        /// <summary>
        /// Raw devmode orientation. A value of 1 selects combo index 0 and any other value selects
        /// index 1. Get_SetupPageValues writes index + 1 back, so index 0 is stored as 1 and index
        /// 1 as 2, which are the Windows DEVMODE codes for portrait and landscape.
        /// </summary>
        public int m_Orientation;
        /// <summary>
        /// Devmode copy count, shown on the slider in Fill_SetupPage. The slider coerces the value
        /// into its own minimum and maximum.
        /// </summary>
        public int m_nCopies;
        /// <summary>
        /// Devmode the page edits. The constructor creates one, but Fill_SetupPage replaces it with
        /// the main window's m_Devmode. The side-option click handlers change its
        /// printFrontOnBackSide flag and colours as the user clicks. btnApply_Click fills it
        /// through Get_SetupPageValues before copying selected fields to the main window's devmode.
        /// </summary>
        private TelvoTixDevMode pDevmode;
        /// <summary>
        /// Front and back rotation from the devmode. Fill_SetupPage combines this pair with
        /// m_PrintSide to pick the rotate-combo entry.
        /// </summary>
        public RotationEnum m_FrontRotation;
        public RotationEnum m_BackRotation;
        /// <summary>
        /// Values for the configuration card. GetConfigurationTestCardDetails fills it, and
        /// MnuPrintConfigCard_Click passes it field by field to PrintConfigurationCard.
        /// </summary>
        ConfigurationTestCard mTestCard;
        /// <summary>
        /// Snapshot of the eight control values that decide whether Apply is enabled. GetPageValues
        /// writes it and UpdateApplyBtnStatus compares the live controls against it, so it must be
        /// retaken after every successful apply.
        /// </summary>
        private SetupPageControls PageControl;

        /// <summary>
        /// Handles of the host dialog's OK and Apply buttons, fetched again every time
        /// Fill_SetupPage runs. The branch of btnApply_Click that sends no feeder change enables
        /// and clicks ptrApply.
        /// </summary>
        private IntPtr ptrOK;
        private IntPtr ptrApply;
        /// <summary>
        /// Set from MainWindow.IsMagEncoderAvail in Fill_SetupPage. On a double-sided printer, the
        /// front-on-back box is enabled only while this is true and both-sides is unchecked.
        /// </summary>
        public bool m_bMagEncoderAvail;

        /// <summary>
        /// Parts of a packed 32-bit serial number. Bits 0-12 hold Unit, bits 13-18 Week, bits 19-24
        /// Year and bits 25-31 Prefix; the attribute widths sum to 13 + 6 + 6 + 7 = 32.
        /// SerialNumberToString uses its own shifts and masks, so keep them in step with these
        /// widths.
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

        /// <summary>
        /// Records a bit width on a field of ZXPSerialNumber. AllowMultiple is false, so each field
        /// carries at most one width.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
        sealed class BitfieldLengthAttribute : Attribute
        {
            uint length;
            public BitfieldLengthAttribute(uint length)
            {
                this.length = length;
            }
            public uint Length { get { return length; } }
        }

        /// <summary>
        /// Prefix strings indexed by the 7-bit Prefix field of a serial number. The table has 13
        /// entries, indexes 0 to 12. SerialNumberToString returns the literal "000" for a prefix of
        /// 13 or more, so entries added here widen the range that is accepted.
        /// </summary>
        string[] szPrefixes = { "000", "06A", "06C", "06J", "10A", "10C", "10J", "12A", "12C", "12J", "Z9J", "C1J", "C3J" };

        /// <summary>
        /// InitializeComponent must run first because every later step touches named controls.
        /// Fill_SetupPage then loads the controls from the main window's devmode, and GetPageValues
        /// records that state. Apply is then disabled: whatever the change handlers did while
        /// Fill_SetupPage was setting controls, every control now matches the snapshot, so no
        /// change is pending.
        /// </summary>
        public Setup()
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Constructor - Enter");
            InitializeComponent();
            pDevmode = new TelvoTixDevMode();
            // Starting indexes give both combos a selection before Fill_SetupPage runs.
            // Fill_SetupPage then overrides the orientation and rebuilds the rotate list before
            // choosing the real entry.
            cmbOrientation.SelectedIndex = 0;
            cmbRotate.SelectedIndex = 0;
            nMonoColor = 0;
            m_bMagEncoderAvail = false;
            Fill_SetupPage();
            GetPageValues();
            btnApply.IsEnabled = false;
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Constructor - Exit");
        }

        /// <summary>
        /// Copies the eight control values into PageControl. Checkboxes are recorded through ==
        /// true, so an indeterminate box counts as unchecked, which is the same test
        /// UpdateApplyBtnStatus applies. Called from the constructor and after each successful
        /// apply; until the next call, any difference from this record counts as a pending change.
        /// </summary>
        public void GetPageValues()
        {
            PageControl.Orientation = cmbOrientation.SelectedIndex;
            PageControl.PrintonBothSide = btnPrintOnBoth.IsChecked == true ? true : false;
            PageControl.Rotate180 = cmbRotate.SelectedIndex;
            PageControl.Copies = (int)sldCopies.Value;
            PageControl.PrintandEncodeSameSide = btnPrintFrontOnBack.IsChecked == true ? true : false;
            PageControl.CardSource = cmbCardSource.SelectedIndex;
            PageControl.CardDestination = cmbCardDestination.SelectedIndex;
            PageControl.RibbonCombination = cmbCombination.SelectedIndex;
        }

        /// <summary>
        /// Enables Apply when any of the eight recorded values differs from its live control, and
        /// disables it once all match again. Example: with 1 copy recorded, moving the slider to 3
        /// enables Apply, and moving it back to 1 disables it if nothing else differs. The null
        /// checks let change handlers call this while the page is still loading, when later
        /// controls may not be assigned yet.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            bool ApplyStatus = false;
            if (PageControl.Orientation != cmbOrientation.SelectedIndex)
            {
                ApplyStatus = true;
            }

            if (btnPrintOnBoth != null)
            {
                if( PageControl.PrintonBothSide != (btnPrintOnBoth.IsChecked == true ? true : false)) { ApplyStatus = true; }
            }

            if (cmbRotate != null)
            {
                if (PageControl.Rotate180 != cmbRotate.SelectedIndex) { ApplyStatus = true; }
            }

            if (sldCopies != null)
            {
                if (PageControl.Copies != (int)sldCopies.Value) { ApplyStatus = true; }
            }

            if (btnPrintFrontOnBack != null)
            {
                if (PageControl.PrintandEncodeSameSide != (btnPrintFrontOnBack.IsChecked == true ? true : false)) { ApplyStatus = true; }
            }

            if (cmbCardSource != null)
            {
                if (PageControl.CardSource != cmbCardSource.SelectedIndex) { ApplyStatus = true; }
            }

            if (cmbCardDestination != null)
            {
                if (PageControl.CardDestination != cmbCardDestination.SelectedIndex) { ApplyStatus = true; }
            }

            if (cmbCombination != null)
            {
                if (PageControl.RibbonCombination != cmbCombination.SelectedIndex) { ApplyStatus = true; }
            }

            // While the page is still loading and Apply is not yet assigned, the result is
            // computed but not shown; the constructor sets Apply's final state itself.
            if (btnApply != null)
            {
                btnApply.IsEnabled = ApplyStatus == true ? true : false;
            }
        }
        /// <summary>
        /// Loads every control from the main window's devmode and from live printer data. Order
        /// matters: the side and front-on-back flag are read before the rotate list and ribbon
        /// combination are built, and the destination list is built before a destination is
        /// selected. The ribbon type decides the images-remaining panel's visibility, and that in
        /// turn decides whether the printer status is queried. The advanced-settings links rerun
        /// it, but it never retakes the PageControl snapshot.
        /// </summary>
        public void Fill_SetupPage()
        {
            // One buffer serves both XML queries in this method. Its capacity, 70240, is also
            // passed to each call as the buffer size, so the two numbers must stay equal.
            StringBuilder buffXml = new StringBuilder(70240);
            String sStr;
            String sMessage = String.Empty;
            int nRemain = 0;
            int nAmount = 0;
            PrinterIDInfo printerInfo = new PrinterIDInfo();
            SetPrinterID printerID = new SetPrinterID();

            // The host dialog's buttons are looked up by control ID inside the window whose handle
            // App keeps. btnApply_Click reads these fields later.
            ptrOK = GetDlgItem(((App)Application.Current).PreferenceWindowHandle, IDOK);
            ptrApply = GetDlgItem(((App)Application.Current).PreferenceWindowHandle, IDAPPLY); ;

            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Fill_SetupPage - Enter");

            // A printer that is not double-sided has both side checkboxes disabled here, and the
            // branches below never enable front-on-back on such a printer. On a double-sided
            // printer only both-sides is enabled at this point; front-on-back is decided below
            // from the stored side and encoder.
            if (((MainWindow)Application.Current.MainWindow).printSide != PrinterSides.Double)
            {
                btnPrintOnBoth.IsEnabled = false;
                btnPrintFrontOnBack.IsEnabled = false;
            }
            else
            {
                btnPrintOnBoth.IsEnabled = true;
            }

            // From here on the page works on the main window's m_Devmode. The page fields below
            // are read from it once per call, so edits made to it elsewhere show up only after
            // another Fill_SetupPage.
            pDevmode = ((MainWindow)Application.Current.MainWindow).m_Devmode;
            m_PrintSide = pDevmode.printSide;
            m_nFrontColor = pDevmode.frontColor;
            m_nBackColor = pDevmode.backColor;
            m_Destination = pDevmode.destination;
            // Card sources are stored from 256 upward, the first user-defined bin value in the
            // Windows DEVMODE convention, so 256 becomes index 0. Example: dmDefaultSource 257
            // selects combo index 1, which Get_SetupPageValues writes back as 257.
            m_Source = (int)pDevmode.dm.dmDefaultSource - 256;
            m_Orientation = (int)pDevmode.dm.dmOrientation;
            m_nCopies = (int)pDevmode.dm.dmCopies;
            m_FrontRotation = pDevmode.frontRotation;
            m_BackRotation = pDevmode.backRotation;

            // Read before the side branches below because it decides whether the front-on-back box
            // may be enabled.
            m_bMagEncoderAvail = ((MainWindow)Application.Current.MainWindow).IsMagEncoderAvail();

            // A Both side checks the both-sides box and disables front-on-back, since this page
            // treats the two options as exclusive. Front and Back leave the box unchecked; on a
            // double-sided printer, front-on-back is then offered only when a magnetic encoder is
            // present.
            if (m_PrintSide == PrintSide.Both)
            {
                btnPrintOnBoth.IsChecked = true;
                btnPrintFrontOnBack.IsEnabled = false;
            }
            else if (m_PrintSide == PrintSide.Front)
            {
                btnPrintOnBoth.IsChecked = false;

                if (((MainWindow)Application.Current.MainWindow).printSide == PrinterSides.Double)
                {
                    if (m_bMagEncoderAvail == true)
                    {
                        btnPrintFrontOnBack.IsEnabled = true;
                    }
                    else
                    {
                        btnPrintFrontOnBack.IsEnabled = false;
                    }
                }
            }
            else
            {
                btnPrintOnBoth.IsChecked = false;

                if (((MainWindow)Application.Current.MainWindow).printSide == PrinterSides.Double)
                {
                    if (m_bMagEncoderAvail == true)
                    {
                        btnPrintFrontOnBack.IsEnabled = true;
                    }
                    else
                    {
                        btnPrintFrontOnBack.IsEnabled = false;
                    }
                }
            }

            // The panel showing images remaining is hidden for the single-colour, wax and hologram
            // ribbons listed here and shown for every other type. The ribbon status query further
            // down runs only while the panel is visible, and UpdateInformationDetails also does
            // nothing while it is hidden.
            MediaType mediaType = (MediaType)pDevmode.dm.dmMediaType;

            if ((mediaType == XMLParser.MediaType.DMMEDIA_BLACK_WAX) ||
                 (mediaType == XMLParser.MediaType.DMMEDIA_K) ||
                 (mediaType == XMLParser.MediaType.DMMEDIA_MONOBLACK) ||
                 (mediaType == XMLParser.MediaType.DMMEDIA_MONOWHITE) ||
                 (mediaType == XMLParser.MediaType.DMMEDIA_MONORED) ||
                 (mediaType == XMLParser.MediaType.DMMEDIA_MONOGREEN) ||
                 (mediaType == XMLParser.MediaType.DMMEDIA_MONOBLUE) ||
                 (mediaType == XMLParser.MediaType.DMMEDIA_MONOGOLD) ||
                 (mediaType == XMLParser.MediaType.DMMEDIA_MONOSILVER) ||
                 (mediaType == XMLParser.MediaType.DMMEDIA_MONOGRAY) ||
                 (mediaType == XMLParser.MediaType.DMMEDIA_MONOCHROME) ||
                 (mediaType == XMLParser.MediaType.DMMEDIA_HOLOGRAM))
            {
                PanelImagesRemaining.Visibility = Visibility.Hidden;
            }
            else
            {
                PanelImagesRemaining.Visibility = Visibility.Visible;
            }

            // A devmode orientation of 1 maps to index 0 and every other value to index 1. An
            // unexpected value therefore shows as index 1 and is saved back as 2 on the next
            // apply.
            if (m_Orientation == 1)
            {
                cmbOrientation.SelectedIndex = 0;
            }
            else
            {
                cmbOrientation.SelectedIndex = 1;
            }

            // The box state is set before the rotate preview is drawn further down, because
            // RotateImage reads this checkbox to decide which picture goes in which slot.
            if (pDevmode.printFrontOnBackSide == true)
            {
                btnPrintFrontOnBack.IsChecked = true;
            }
            else
            {
                btnPrintFrontOnBack.IsChecked = false;
            }

            // Load Rotate Option
            LoadRotateOptions();
            // Check for 180 Degree
            if ((m_FrontRotation == RotationEnum.Rotate_180) && (m_PrintSide == PrintSide.Front))
            {
                // The side-specific tests run first. A front-only job with its front turned 180
                // degrees, or a back-only job with its back turned, selects index 1, which is the
                // second entry of the two-entry list. Only after that are the four both-sides
                // pairs matched to indexes 0 to 3, in the order LoadRotateOptions adds them: none,
                // front, back, both.
                cmbRotate.SelectedIndex = 1;
            }
            else if ((m_BackRotation == RotationEnum.Rotate_180) && (m_PrintSide == PrintSide.Back))
            {
                cmbRotate.SelectedIndex = 1;
            }
            else if ((m_FrontRotation == RotationEnum.Rotate_0) && (m_BackRotation == RotationEnum.Rotate_0))
            {
                cmbRotate.SelectedIndex = 0;
            }
            else if ((m_FrontRotation == RotationEnum.Rotate_180) && (m_BackRotation == RotationEnum.Rotate_180))
            {
                cmbRotate.SelectedIndex = 3;
            }
            else if ((m_FrontRotation == RotationEnum.Rotate_180) && (m_BackRotation == RotationEnum.Rotate_0))
            {
                cmbRotate.SelectedIndex = 1;
            }
            else if ((m_FrontRotation == RotationEnum.Rotate_0) && (m_BackRotation == RotationEnum.Rotate_180))
            {
                cmbRotate.SelectedIndex = 2;
            }

            // Select Card Source
            cmbCardSource.SelectedIndex = (int)m_Source;

            // Load Card Destination Options
            cmbCardDestination.Items.Clear();
            // The list is rebuilt from localized strings each time, and the positions shift. The
            // leave-in-printer entry is index 2 when the reject entry is present and index 1 when
            // it is not. For that reason the destination is selected and read back by its text,
            // never by index; only the hopper entry is fixed at index 0.
            cmbCardDestination.Items.Add((string)Properties.Resources.ResourceManager.GetString("IDS_DEST_HOPPER"));

            // Display Reject bin option unless the printer is a ZC100
            JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Printer ID", buffXml, 70240);
            // The printer ID reply decides whether the reject entry is listed. It is added only
            // when a model string is present and does not contain the excluded model name, so a
            // reply with no model also leaves it out.
            sStr = buffXml.ToString();
            printerID.GetPrinterIDInformation(sStr, ref printerInfo);
            if (printerInfo.model != null && !printerInfo.model.Contains("ZC100"))
            {
                cmbCardDestination.Items.Add((string)Properties.Resources.ResourceManager.GetString("IDS_DEST_REJECT"));
            }

            cmbCardDestination.Items.Add((string)Properties.Resources.ResourceManager.GetString("IDS_DEST_LEAVEINPRINTER"));

            // Select Card Destination
            switch (m_Destination)
            {
                case DestinationTypeEnum.Eject:
                    // With plain strings as items, setting SelectedValue selects the item equal to
                    // that string. If the destination is Reject but the reject entry was not
                    // added, no item matches.
                    cmbCardDestination.SelectedValue = (string)Properties.Resources.ResourceManager.GetString("IDS_DEST_HOPPER"); 
                    break;
                case DestinationTypeEnum.Reject:
                    cmbCardDestination.SelectedValue = (string)Properties.Resources.ResourceManager.GetString("IDS_DEST_REJECT"); 
                    break;
                case DestinationTypeEnum.Hold:
                    cmbCardDestination.SelectedValue = (string)Properties.Resources.ResourceManager.GetString("IDS_DEST_LEAVEINPRINTER"); 
                    break;
                default:
                    break;
            }

            // Handle Copies
            sldCopies.Value = m_nCopies;

            // The ribbon control receives the lower-case name from MediaTypeToString. The
            // configuration card uses the same function, upper-cased, so a change to a name shows
            // in both places.
            controlRibbon.RibbonValue = MediaTypeToString((MediaType)pDevmode.dm.dmMediaType);

            if (pDevmode.printFrontOnBackSide == false)
            {
                // In front-on-back mode the colours are passed swapped, back first. The
                // front-on-back builder lists the back as the first side and expects the back
                // colour in its FrontColor parameter.
                InitRibbonCombination((XMLParser.MediaType)pDevmode.dm.dmMediaType, m_PrintSide, m_nFrontColor, m_nBackColor);
            }
            else
            {
                InitRibbonCombinationFrontOnBack((XMLParser.MediaType)pDevmode.dm.dmMediaType, m_PrintSide, m_nBackColor, m_nFrontColor);
            }

            // Get Status returns the ribbon's total and remaining panel counts. Example: a total
            // of 200 with 150 remaining sets the bar to 150 of 200 and the text to '150', the
            // localized out-of word, then '200'. For the right-to-left ar-SA culture, the text
            // also flows right to left and is aligned left.
            if(PanelImagesRemaining.Visibility == Visibility.Visible)
            {
                // Send Get Status XML Command
                JaguarInvoke.GetXMLWithType(((App)Application.Current).PrinterName, "Get Status", 6, buffXml, 70240, "Get Status");
                sStr = buffXml.ToString();

                JaguarInvoke.OutputDebugString(sStr);
                MediaCapabilitiesXMLParser.ParseRibbonStatus(sStr, ref nAmount, ref nRemain, ref sMessage);
                pbarImageRemaining.Minimum = 0;
                pbarImageRemaining.Maximum = (int)nAmount;
                pbarImageRemaining.Value = (int)nRemain;
                // The bar colour is a fixed green here and in UpdateInformationDetails, so change
                // both together.
                pbarImageRemaining.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0x82, 0));
                if (((App)Application.Current).strCurrentUICulture == "ar-SA")
                {
                    txtImageRemaining.FlowDirection = FlowDirection.RightToLeft;
                    txtImageRemaining.HorizontalAlignment = HorizontalAlignment.Left;
                }
                // The counts are shown as whole numbers joined by single spaces around the
                // localized out-of word.
                txtImageRemaining.Text = ((int)nRemain).ToString() + " " + (string)Properties.Resources.ResourceManager.GetString("IDS_STR_OUTOF") + " " + ((int)nAmount).ToString();
            }

            // Rotate Image
            RotateImage();

            // Start the status thread if it is not running. A finished thread cannot be started
            // again, so a stopped one is replaced by a new one first.
            if (((MainWindow)Application.Current.MainWindow).ThStatus.ThreadState == ThreadState.Stopped)
                ((MainWindow)Application.Current.MainWindow).ThStatus = new Thread(new ThreadStart(((MainWindow)Application.Current.MainWindow).UpdateStatus));
            if (((MainWindow)Application.Current.MainWindow).ThStatus.ThreadState == ThreadState.Stopped ||
                 ((MainWindow)Application.Current.MainWindow).ThStatus.ThreadState == ThreadState.Unstarted)
                ((MainWindow)Application.Current.MainWindow).ThStatus.Start();

            // Enable/Disable Advanced Settings
            if ((((MainWindow)Application.Current.MainWindow).nSecurity & 1) == 1)
            {
                // nSecurity is tested bit by bit. The two advanced-settings links are enabled and
                // drawn in link colour only when both the bit with value 1 and the bit with value
                // 4 are set; otherwise they are disabled and grey. Example: nSecurity 5 enables
                // them, while 4 alone does not.
                if ((((MainWindow)Application.Current.MainWindow).nSecurity & 0x0000000004) == 0x0000000004)
                {
                    hprAdvancedSettings1.IsEnabled = true;
                    hprAdvancedSettings1.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0x7c, 0xb0));

                    hprAdvancedSettings2.IsEnabled = true;
                    hprAdvancedSettings2.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0x7c, 0xb0));
                }
                else
                {
                    hprAdvancedSettings1.IsEnabled = false;
                    hprAdvancedSettings1.Foreground = Brushes.Gray;
                    hprAdvancedSettings2.IsEnabled = false;
                    hprAdvancedSettings2.Foreground = Brushes.Gray;
                }
            }
            else
            {
                // Without the bit of value 1, the links stay disabled whatever the bit of value 4
                // says.
                hprAdvancedSettings1.IsEnabled = false;
                hprAdvancedSettings1.Foreground = Brushes.Gray;
                hprAdvancedSettings2.IsEnabled = false;
                hprAdvancedSettings2.Foreground = Brushes.Gray;
            }

            // Enable/Disable Print Quality
            if ((((MainWindow)Application.Current.MainWindow).nSecurity & 128) == 128)
            {
                // The print-quality link depends only on the bit of value 128, independent of the
                // bits tested above. For example, nSecurity 128 enables it while leaving the
                // advanced-settings links disabled.
                hprPrintQuality.IsEnabled = true;
                hprPrintQuality.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0x7c, 0xb0));
            }
            else
            {
                hprPrintQuality.IsEnabled = false;
                hprPrintQuality.Foreground = Brushes.Gray;
            }

            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Fill_SetupPage - Exit");
        }
        /// <summary>
        /// Refreshes the images-remaining bar and text from the main window's nInitialSize and
        /// nPanelRemaining. The work is queued with BeginInvoke on the application dispatcher, so
        /// it runs on the UI thread whichever thread calls this method, and the method returns
        /// before the update has happened. Nothing changes while the panel is hidden, that is, for
        /// the ribbon types for which Fill_SetupPage hides it.
        /// </summary>
        public void UpdateInformationDetails()
        {
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (PanelImagesRemaining.Visibility == Visibility.Visible)
                {
                    JaguarInvoke.OutputDebugString("PrintingPreferences - UpdateInformationDetails- enter");
                    pbarImageRemaining.Minimum = 0;
                    pbarImageRemaining.Maximum = (int)((MainWindow)Application.Current.MainWindow).nInitialSize;
                    JaguarInvoke.OutputDebugString(((MainWindow)Application.Current.MainWindow).nInitialSize.ToString());
                    pbarImageRemaining.Value = (int)((MainWindow)Application.Current.MainWindow).nPanelRemaining;
                    pbarImageRemaining.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0x82, 0));
                    JaguarInvoke.OutputDebugString(((MainWindow)Application.Current.MainWindow).nPanelRemaining.ToString());
                    if (((App)Application.Current).strCurrentUICulture == "ar-SA")
                    {
                        txtImageRemaining.FlowDirection = FlowDirection.RightToLeft;
                        txtImageRemaining.HorizontalAlignment = HorizontalAlignment.Left;
                    }
                    txtImageRemaining.Text = ((MainWindow)Application.Current.MainWindow).nPanelRemaining.ToString() + " " + (string)Properties.Resources.ResourceManager.GetString("IDS_STR_OUTOF") + " " + ((MainWindow)Application.Current.MainWindow).nInitialSize.ToString();
                    JaguarInvoke.OutputDebugString("PrintingPreferences - UpdateInformationDetails - exit");
                }
            }));
        }

        /// <summary>
        /// Rebuilds the rotate list for m_PrintSide. Both sides get four entries: none, front, back
        /// and both. A single side gets two: none plus that side. Get_SetupPageValues and
        /// RotateImage compare the selected text with the same localized strings, so the text, not
        /// the position, carries the meaning.
        /// </summary>
        public void LoadRotateOptions()
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - LoadRotateOptions - Enter");

            if (m_PrintSide == PrintSide.Both)
            {
                cmbRotate.Items.Clear();
                cmbRotate.Items.Add((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_NONE"));
                cmbRotate.Items.Add((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_FRONT"));
                cmbRotate.Items.Add((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_BACK"));
                cmbRotate.Items.Add((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_BOTH"));
            }
            else if (m_PrintSide == PrintSide.Front)
            {
                cmbRotate.Items.Clear();
                cmbRotate.Items.Add((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_NONE"));
                cmbRotate.Items.Add((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_FRONT"));
            }
            else if (m_PrintSide == PrintSide.Back)
            {
                cmbRotate.Items.Clear();
                cmbRotate.Items.Add((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_NONE"));
                cmbRotate.Items.Add((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_BACK"));
            }
            // The selection always ends at index 0, meaning no rotation. Callers that rebuild the
            // list lose the earlier choice unless they set it again afterwards, as Fill_SetupPage
            // does.
            cmbRotate.SelectedIndex = 0;

            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - LoadRotateOptions - Exit");
        }

        /// <summary>
        /// Writes the page's choices into the devmode passed by reference and always returns true.
        /// A field whose combo has no selection, which can be the rotation or the destination,
        /// keeps the value the devmode already had.
        /// </summary>
        public bool Get_SetupPageValues(ref TelvoTixDevMode devmode)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Get_SetupPageValues - Enter");
            string rotate;
            String destination;
            // Orientation
            devmode.dm.dmOrientation = (short)(cmbOrientation.SelectedIndex + 1);

            // Rotate Options
            rotate = (string)cmbRotate.SelectedValue;
            // Rotation is decoded by comparing the selected text with each localized label. For
            // front/back, none gives 0/0, front gives 180/0, back gives 0/180 and both gives
            // 180/180. Example: a back-only job with 'back' selected stores front 0 and back 180.
            if (rotate != null)
            {
                if (((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_NONE")).CompareTo(rotate) == 0)
                {
                    devmode.frontRotation = RotationEnum.Rotate_0;
                    devmode.backRotation = RotationEnum.Rotate_0;
                }
                else if (((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_FRONT")).CompareTo(rotate) == 0)
                {
                    devmode.frontRotation = RotationEnum.Rotate_180;
                    devmode.backRotation = RotationEnum.Rotate_0;
                }
                else if (((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_BACK")).CompareTo(rotate) == 0)
                {
                    devmode.frontRotation = RotationEnum.Rotate_0;
                    devmode.backRotation = RotationEnum.Rotate_180;
                }
                else if (((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_BOTH")).CompareTo(rotate) == 0)
                {
                    devmode.frontRotation = RotationEnum.Rotate_180;
                    devmode.backRotation = RotationEnum.Rotate_180;
                }
            }

            //Print on both sides
            if (btnPrintOnBoth.IsChecked == true)
            {
                devmode.printSide = PrintSide.Both;
            }
            else
            {
                // printSide reads devmode.printFrontOnBackSide as it stands on entry, before the
                // checkbox value is written to it further down. When pDevmode is passed, that flag
                // already matches the checkbox, because btnPrintFrontOnBack_Click sets it on every
                // click.
                if(devmode.printFrontOnBackSide == true)
                {
                    devmode.printSide = PrintSide.Back;
                }
                else
                {
                    devmode.printSide = PrintSide.Front;
                }
            }

            // Card Source
            devmode.dm.dmDefaultSource = (short)(cmbCardSource.SelectedIndex + 256);

            // Card Destination
            destination = (string)cmbCardDestination.SelectedValue;

            // Each localized label maps back to its destination. Because the comparison is by
            // text, it gives the right result whether or not the reject entry was listed.
            if (destination != null)
            {
                if (destination.CompareTo(((string)Properties.Resources.ResourceManager.GetString("IDS_DEST_HOPPER"))) == 0)
                {
                    devmode.destination = DestinationTypeEnum.Eject;
                }
                else if (destination.CompareTo((string)Properties.Resources.ResourceManager.GetString("IDS_DEST_REJECT")) == 0)
                {
                    devmode.destination = DestinationTypeEnum.Reject;
                }
                else if (destination.CompareTo((string)Properties.Resources.ResourceManager.GetString("IDS_DEST_LEAVEINPRINTER")) == 0)
                {
                    devmode.destination = DestinationTypeEnum.Hold;
                }
            }
            
            // No of Copies
            devmode.dm.dmCopies = (short)sldCopies.Value;

            // Encode and print front on back side
            if (btnPrintFrontOnBack.IsChecked == true)
            {
                // The front-on-back flag is written only here, after printSide was derived from
                // its earlier value.
                devmode.printFrontOnBackSide = true;
            }
            else
            {
                devmode.printFrontOnBackSide = false;
            }
            // The colours come from the working fields that the combination routines keep current,
            // not from the combination list itself. The copy count is cast from the slider's
            // double, which drops any fraction.
            devmode.frontColor = m_nFrontColor;
            devmode.backColor = m_nBackColor;

            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Get_SetupPageValues - Exit");
            return true;
        }

        /// <summary>
        /// Resets the controls to defaults without saving anything: landscape index 1 (stored as
        /// orientation 2), no rotation, one copy, card source index 1 (stored as 257) and
        /// destination index 0, which is always the hopper entry. The colours become colour front
        /// with K back. The devmode changes only when Apply runs Get_SetupPageValues. Always
        /// returns true.
        /// </summary>
        public bool RestoreDefaultvalues()
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - RestoreDefaultvalues - Enter");

            cmbOrientation.SelectedIndex = 1;

            // The default side follows the printer's capability, not the devmode: both sides only
            // on a double-sided printer.
            if (((MainWindow)Application.Current.MainWindow).printSide == PrinterSides.Double)
            {
                btnPrintOnBoth.IsChecked = true;
                btnPrintOnBoth.IsEnabled = true;
                m_PrintSide = PrintSide.Both;
            }
            else
            {
                btnPrintOnBoth.IsChecked = false;
                btnPrintOnBoth.IsEnabled = false;
                m_PrintSide = PrintSide.Front;
            }
            btnPrintFrontOnBack.IsEnabled = false;
            btnPrintFrontOnBack.IsChecked = false;
            // Front-on-back is switched off in the devmode as well as on the box, so the rebuild
            // below and the next Get_SetupPageValues see a normal front-first layout.
            pDevmode.printFrontOnBackSide = false;

            // Select default rotate option
            cmbRotate.SelectedIndex = 0;

            // Select default copies
            sldCopies.Value = 1;

            // Select Card Source
            cmbCardSource.SelectedIndex = 1;

            // Select Card Destination
            cmbCardDestination.SelectedIndex = 0;

            m_nFrontColor = Print_Type.PRINT_TYPE_COLOR;
            m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;

            // InitRibbonCombination picks its entry from the default colours just set. On both
            // sides, media handled by its default branch lands on 'YMC Front / K Back', while
            // YMCKO media lands on 'YMCO Front / K Back'.
            InitRibbonCombination((XMLParser.MediaType)pDevmode.dm.dmMediaType, m_PrintSide, m_nFrontColor, m_nBackColor);

            // LoadRotateOptions runs after m_PrintSide is set above, so the rotate list matches
            // the new side. It also returns the rotate selection to none.
            LoadRotateOptions();
            RotateImage();

            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - RestoreDefaultvalues - Exit");
            return true;
        }

        /// <summary>
        /// Opens the button's own context menu directly below it on an ordinary click, so the
        /// test-card choices appear without a right click.
        /// </summary>
        private void btnPrinttestCard_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrinttestCard_Click - Enter");
            ((Button)sender).ContextMenu.IsEnabled = true;
            ((Button)sender).ContextMenu.PlacementTarget = (Button)sender;
            ((Button)sender).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            ((Button)sender).ContextMenu.IsOpen = true;
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrinttestCard_Click - Exit");
        }

        /// <summary>
        /// Opens the advanced printer settings, then reruns Fill_SetupPage once that call returns.
        /// The controls then show what the main window's devmode and the printer report at that
        /// point.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Hyperlink_Click - Enter");
            // Open Advanced Settings
            ((MainWindow)Application.Current.MainWindow).LaunchAdvancedSettings((string)Properties.Resources.ResourceManager.GetString("IDS_STR_PRINTERSETTINGS"));
            //Refresh The Setup Page based on Advanced Settings Page.
            Fill_SetupPage();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Hyperlink_Click - Exit");
        }

        /// <summary>
        /// Same steps as Hyperlink_Click for the second advanced-settings link. Fill_SetupPage
        /// enables or disables both links together.
        /// </summary>
        private void hprAdvancedSettings2_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - hprAdvancedSettings2_Click - Enter");
            ((MainWindow)Application.Current.MainWindow).LaunchAdvancedSettings((string)Properties.Resources.ResourceManager.GetString("IDS_STR_PRINTERSETTINGS"));
            Fill_SetupPage();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - hprAdvancedSettings2_Click - Exit");
        }

        /// <summary>
        /// Reports whether the devmode's ribbon is one of the sixteen colour types listed. Every
        /// other type, including the monochrome, overlay and two-panel kinds, gives false. It reads
        /// pDevmode, so it reflects the media type in the devmode, not anything chosen on this
        /// page.
        /// </summary>
        public bool isColor()
        {
            MediaType mediaType = (MediaType)pDevmode.dm.dmMediaType;

            if ((mediaType == XMLParser.MediaType.DMMEDIA_YMCK) || (mediaType == XMLParser.MediaType.DMMEDIA_YMCKH) || (mediaType == XMLParser.MediaType.DMMEDIA_YMC) || (mediaType == XMLParser.MediaType.DMMEDIA_UCYMCK) || 
                (mediaType == XMLParser.MediaType.DMMEDIA_YMCKO) || (mediaType == XMLParser.MediaType.DMMEDIA_YMCKOK) || (mediaType == XMLParser.MediaType.DMMEDIA_YMCKI ) || (mediaType == XMLParser.MediaType.DMMEDIA_YMCKKI) ||
                (mediaType == XMLParser.MediaType.DMMEDIA_YMCOVIKO) || (mediaType == XMLParser.MediaType.DMMEDIA_SRDYMCKO) || (mediaType == XMLParser.MediaType.DMMEDIA_YMCKLL) || (mediaType == XMLParser.MediaType.DMMEDIA_YMCKK) ||
                (mediaType == XMLParser.MediaType.DMMEDIA_HALF_YMCKO) || (mediaType == XMLParser.MediaType.DMMEDIA_YMCUVK) || (mediaType == XMLParser.MediaType.DMMEDIA_HALF_YMCKOKO) || (mediaType == XMLParser.MediaType.DMMEDIA_YMCKOO))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Example of the choice below: an applied front of PRINT_TYPE_MONO_K with a back of
        /// PRINT_TYPE_YMCK still opens the black-extraction page, because the back side qualifies.
        /// </summary>
        private void hprPrintQuality_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - hprPrintQuality_Click - Enter");
            // Print_Type is tested as a bit mask, so a side qualifies when every bit of PRINT_TYPE_YMCK
            // is set in its value, extra bits or not. The test reads the main window's devmode, so
            // it reflects the last Apply, not unapplied changes on this page.
            if(((((MainWindow)Application.Current.MainWindow).m_Devmode.frontColor & (Print_Type.PRINT_TYPE_YMCK)) == (Print_Type.PRINT_TYPE_YMCK)) ||
               ((((MainWindow)Application.Current.MainWindow).m_Devmode.backColor & (Print_Type.PRINT_TYPE_YMCK)) == (Print_Type.PRINT_TYPE_YMCK)))
            {
                ((MainWindow)Application.Current.MainWindow).LaunchImageQuality((string)Properties.Resources.ResourceManager.GetString("IDS_STR_BLACKEXTRACTION"));
            }
            else
            {
                ((MainWindow)Application.Current.MainWindow).LaunchImageQuality((string)Properties.Resources.ResourceManager.GetString("IDS_STR_INFORMATION"));
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - hprPrintQuality_Click - Exit");
        }

        /// <summary>
        /// Redraws the card preview from the orientation, rotate choice and both side checkboxes.
        /// Orientation index 1 uses the landscape image pair and index 0 the portrait pair. The
        /// other pair is not touched here; cmbOrientation_SelectionChanged hides it. Each rotation
        /// turns about the centre of its image, so a 180-degree turn flips the picture in place
        /// instead of swinging it around a corner.
        /// </summary>
        public void RotateImage()
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - RotateImage - Enter");
            string rotate;
            if (cmbOrientation.SelectedIndex == 1)
            {
                ImgFront.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                ImgBack.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                rotate = (string)cmbRotate.SelectedValue;
                // With no rotate selection the transforms are left as they were. The four labels
                // give front/back turns of 0/0, 180/0, 0/180 and 180/180, the same mapping
                // Get_SetupPageValues stores.
                if (rotate != null)
                {
                    if (((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_NONE")).CompareTo(rotate) == 0)
                    {
                        System.Windows.Media.RotateTransform rt = new System.Windows.Media.RotateTransform(0);
                        ImgFront.RenderTransform = rt;
                        ImgBack.RenderTransform = rt;
                    }
                    else if (((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_FRONT")).CompareTo(rotate) == 0)
                    {
                        System.Windows.Media.RotateTransform rt = new System.Windows.Media.RotateTransform(0);
                        ImgBack.RenderTransform = rt;

                        System.Windows.Media.RotateTransform rt2 = new System.Windows.Media.RotateTransform(180);
                        ImgFront.RenderTransform = rt2;
                    }
                    else if (((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_BACK")).CompareTo(rotate) == 0)
                    {
                        System.Windows.Media.RotateTransform rt = new System.Windows.Media.RotateTransform(0);
                        ImgFront.RenderTransform = rt;

                        System.Windows.Media.RotateTransform rt2 = new System.Windows.Media.RotateTransform(180);
                        ImgBack.RenderTransform = rt2;
                    }
                    else if (((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_BOTH")).CompareTo(rotate) == 0)
                    {
                        System.Windows.Media.RotateTransform rt = new System.Windows.Media.RotateTransform(180);
                        ImgFront.RenderTransform = rt;
                        ImgBack.RenderTransform = rt;
                    }
                }

                // With one side printed, front-on-back shows the front artwork in the back slot
                // and hides the front slot. With both sides printed, front-on-back swaps the
                // pictures, so the back slot shows the front artwork and the front slot shows the
                // back artwork. An indeterminate both-sides box fails the == false test and is
                // drawn as both sides.
                if (btnPrintOnBoth.IsChecked == false)
                {
                    if (btnPrintFrontOnBack.IsChecked == true)
                    {
                        ImgBack.Visibility = Visibility.Visible;
                        ImgBack.Source = new BitmapImage(new System.Uri("/Images/Front.png", System.UriKind.Relative));
                        ImgFront.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        ImgFront.Visibility = Visibility.Visible;
                        ImgFront.Source = new BitmapImage(new System.Uri("/Images/Front.png", System.UriKind.Relative));
                        ImgBack.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    if (btnPrintFrontOnBack.IsChecked == true)
                    {
                        ImgBack.Visibility = Visibility.Visible;
                        ImgBack.Source = new BitmapImage(new System.Uri("/Images/Front.png", System.UriKind.Relative));
                        ImgFront.Visibility = Visibility.Visible;
                        ImgFront.Source = new BitmapImage(new System.Uri("/Images/Back.png", System.UriKind.Relative));
                    }
                    else
                    {
                        ImgFront.Visibility = Visibility.Visible;
                        ImgFront.Source = new BitmapImage(new System.Uri("/Images/Front.png", System.UriKind.Relative));
                        ImgBack.Visibility = Visibility.Visible;
                        ImgBack.Source = new BitmapImage(new System.Uri("/Images/Back.png", System.UriKind.Relative));
                    }
                }
            }
            else
            {
                // Portrait branch: the same rotation and slot rules as the landscape branch,
                // applied to the portrait images and their portrait artwork.
                ImgFrontPortrait.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                ImgBackPortrait.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);

                rotate = (string)cmbRotate.SelectedValue;
                if (rotate != null)
                {
                    if (((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_NONE")).CompareTo(rotate) == 0)
                    {
                        System.Windows.Media.RotateTransform rt = new System.Windows.Media.RotateTransform(0);
                        ImgFrontPortrait.RenderTransform = rt;
                        ImgBackPortrait.RenderTransform = rt;
                    }
                    else if (((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_FRONT")).CompareTo(rotate) == 0)
                    {
                        System.Windows.Media.RotateTransform rt = new System.Windows.Media.RotateTransform(0);
                        ImgBackPortrait.RenderTransform = rt;

                        System.Windows.Media.RotateTransform rt2 = new System.Windows.Media.RotateTransform(180);
                        ImgFrontPortrait.RenderTransform = rt2;
                    }
                    else if (((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_BACK")).CompareTo(rotate) == 0)
                    {
                        System.Windows.Media.RotateTransform rt = new System.Windows.Media.RotateTransform(0);
                        ImgFrontPortrait.RenderTransform = rt;

                        System.Windows.Media.RotateTransform rt2 = new System.Windows.Media.RotateTransform(180);
                        ImgBackPortrait.RenderTransform = rt2;
                    }
                    else if (((string)Properties.Resources.ResourceManager.GetString("IDS_SIDE_BOTH")).CompareTo(rotate) == 0)
                    {
                        System.Windows.Media.RotateTransform rt = new System.Windows.Media.RotateTransform(180);
                        ImgFrontPortrait.RenderTransform = rt;
                        ImgBackPortrait.RenderTransform = rt;
                    }
                }

                if (btnPrintOnBoth.IsChecked == false)
                {
                    if (btnPrintFrontOnBack.IsChecked == true)
                    {
                        ImgBackPortrait.Visibility = Visibility.Visible;
                        ImgBackPortrait.Source = new BitmapImage(new System.Uri("/Images/Front_Portrait.png", System.UriKind.Relative));
                        ImgFrontPortrait.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        ImgFrontPortrait.Visibility = Visibility.Visible;
                        ImgFrontPortrait.Source = new BitmapImage(new System.Uri("/Images/Front_Portrait.png", System.UriKind.Relative));
                        ImgBackPortrait.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    if (btnPrintFrontOnBack.IsChecked == true)
                    {
                        ImgBackPortrait.Visibility = Visibility.Visible;
                        ImgBackPortrait.Source = new BitmapImage(new System.Uri("/Images/Front_Portrait.png", System.UriKind.Relative));
                        ImgFrontPortrait.Visibility = Visibility.Visible;
                        ImgFrontPortrait.Source = new BitmapImage(new System.Uri("/Images/Back_Portrait.png", System.UriKind.Relative));
                    }
                    else
                    {
                        ImgFrontPortrait.Visibility = Visibility.Visible;
                        ImgFrontPortrait.Source = new BitmapImage(new System.Uri("/Images/Front_Portrait.png", System.UriKind.Relative));
                        ImgBackPortrait.Visibility = Visibility.Visible;
                        ImgBackPortrait.Source = new BitmapImage(new System.Uri("/Images/Back_Portrait.png", System.UriKind.Relative));
                    }
                }
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - RotateImage - Exit");
        }

        /// <summary>
        /// Index 0 shows the portrait pair and index 1 the landscape pair; any other index leaves
        /// visibility unchanged. RotateImage then fills the pair now visible, and the new
        /// orientation is checked against the Apply snapshot.
        /// </summary>
        private void cmbOrientation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - cmbOrientation_SelectionChanged - Enter");
            switch (cmbOrientation.SelectedIndex)
            {
                case 0:
                    ImgFrontPortrait.Visibility = Visibility.Visible;
                    ImgFront.Visibility = Visibility.Hidden;

                    ImgBackPortrait.Visibility = Visibility.Visible;
                    ImgBack.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    ImgFrontPortrait.Visibility = Visibility.Hidden;
                    ImgFront.Visibility = Visibility.Visible;

                    ImgBackPortrait.Visibility = Visibility.Hidden;
                    ImgBack.Visibility = Visibility.Visible;
                    break;
            }
            RotateImage();
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - cmbOrientation_SelectionChanged - Exit");
        }

        /// <summary>
        /// A rotate change only redraws the preview and rechecks Apply. The devmode is written on
        /// Apply by Get_SetupPageValues.
        /// </summary>
        private void cmbRotate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - cmbRotate_SelectionChanged - Enter");
            RotateImage();
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - cmbRotate_SelectionChanged - Exit");
        }

        /// <summary>
        /// Refreshes only the preview and the Apply state. The side bookkeeping for the both-sides
        /// box is done in btnPrintOnBoth_Click.
        /// </summary>
        private void btnPrintOnBoth_Checked(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrintOnBoth_Checked - Enter");
            RotateImage();
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrintOnBoth_Checked - Exit");
        }

        /// <summary>
        /// Updates the side state after the both-sides box is clicked. Either way the colours are
        /// reset to colour front with K back before the list is rebuilt, so the earlier combination
        /// is not kept. Example: YMCKO media switched to both sides lands on 'YMCO Front / K Back',
        /// and switched back to one side lands on 'YMCKO Front'.
        /// </summary>
        private void btnPrintOnBoth_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrintOnBoth_Click - Enter");
            if (btnPrintOnBoth.IsChecked == true)
            {
                // Checking both sides clears front-on-back on the devmode as well as on the box,
                // so the rebuild below and Get_SetupPageValues see a front-first layout.
                m_PrintSide = PrintSide.Both;
                btnPrintFrontOnBack.IsChecked = false;
                btnPrintFrontOnBack.IsEnabled = false;
                pDevmode.printFrontOnBackSide = false;
            }
            else
            {
                // Unchecking restores Front or Back from the devmode flag. On a double-sided
                // printer it offers front-on-back again only when a magnetic encoder is present.
                if (pDevmode.printFrontOnBackSide == true)
                {
                    m_PrintSide = PrintSide.Back;
                }
                else
                {
                    m_PrintSide = PrintSide.Front;
                }

                if (((MainWindow)Application.Current.MainWindow).printSide == PrinterSides.Double)
                {
                    if (m_bMagEncoderAvail == true)
                    {
                        btnPrintFrontOnBack.IsEnabled = true;
                    }
                    else
                    {
                        btnPrintFrontOnBack.IsEnabled = false;
                    }
                }
            }
            // The reset colours are written into the devmode, and the builders below read them
            // from there, passing them back first in front-on-back mode.
            pDevmode.frontColor = Print_Type.PRINT_TYPE_COLOR;
            pDevmode.backColor = Print_Type.PRINT_TYPE_MONO_K;
            if (pDevmode.printFrontOnBackSide == false)
            {
                InitRibbonCombination((XMLParser.MediaType)pDevmode.dm.dmMediaType, m_PrintSide, pDevmode.frontColor, pDevmode.backColor);
            }
            else
            {
                InitRibbonCombinationFrontOnBack((XMLParser.MediaType)pDevmode.dm.dmMediaType, m_PrintSide, pDevmode.backColor, pDevmode.frontColor);
            }
            // The rotate list follows the new side. RotateImage runs after the rebuild so the
            // preview uses the rotation that was reset to none.
            LoadRotateOptions();
            RotateImage();
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrintOnBoth_Click - Exit");
        }

        /// <summary>
        /// Lower-case ribbon name for the ribbon control; the configuration card prints it
        /// upper-cased. DMMEDIA_MONOBLACK and unlisted media give "monochrome".
        /// </summary>
        private string MediaTypeToString(MediaType mediaType)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - MediaTypeToString - Enter");
            switch (mediaType)
            {
                case XMLParser.MediaType.DMMEDIA_YMCKK:
                    return "ymckk";
                case XMLParser.MediaType.DMMEDIA_YMCK:
                    return "ymck";
                case XMLParser.MediaType.DMMEDIA_YMC:
                    return "ymc";
                case XMLParser.MediaType.DMMEDIA_YMCKO:
                    return "ymcko";
                case XMLParser.MediaType.DMMEDIA_YMCKOK:
                    return "ymckok";
                case XMLParser.MediaType.DMMEDIA_YMCUVK:
                    return "ymcuvk";
                case XMLParser.MediaType.DMMEDIA_YMCKI:
                    return "ymcki";
                case XMLParser.MediaType.DMMEDIA_YMCKKI:
                    return "ymckki";
                case XMLParser.MediaType.DMMEDIA_YMCKH:
                    return "ymckh";
                case XMLParser.MediaType.DMMEDIA_K:
                    return "k";
                case XMLParser.MediaType.DMMEDIA_MONOBLACK:
                    return "monochrome";
                case XMLParser.MediaType.DMMEDIA_MONOWHITE:
                    return "monochrome white";
                case XMLParser.MediaType.DMMEDIA_MONORED:
                    return "monochrome red";
                case XMLParser.MediaType.DMMEDIA_MONOGREEN:
                    return "monochrome green";
                case XMLParser.MediaType.DMMEDIA_MONOBLUE:
                    return "monochrome blue";
                case XMLParser.MediaType.DMMEDIA_MONOGOLD:
                    return "monochrome gold";
                case XMLParser.MediaType.DMMEDIA_MONOSILVER:
                    return "monochrome silver";
                case XMLParser.MediaType.DMMEDIA_MONOGRAY:
                    return "monochrome gray";
                case XMLParser.MediaType.DMMEDIA_MONOCHROME:
                    return "monochrome";
                // 'Scratch-off' is the only mixed-case result. The configuration card upper-cases
                // it like every other name, but the ribbon control shows it as written.
                case XMLParser.MediaType.DMMEDIA_SCRATCH_OFF:
                    return "Scratch-off";
                case XMLParser.MediaType.DMMEDIA_WRKR:
                    return "wrkr";
                case XMLParser.MediaType.DMMEDIA_UCYMCK:
                    return "ucymck";
                case XMLParser.MediaType.DMMEDIA_BLACK_WAX:
                    return "black wax";
                case XMLParser.MediaType.DMMEDIA_OVERLAY:
                    return "overlay";
                case XMLParser.MediaType.DMMEDIA_HALF_YMCKO:
                    return "1/2 ymcko";
                case XMLParser.MediaType.DMMEDIA_HOLOGRAM:
                    return "hologram";
                case XMLParser.MediaType.DMMEDIA_HALF_YMCKOKO:
                    return "1/2 ymckoko";
                case XMLParser.MediaType.DMMEDIA_YMCKOO:
                    return "ymckoo";
                case XMLParser.MediaType.DMMEDIA_YMCOVIKO:
                    return "ymcpko";
                case XMLParser.MediaType.DMMEDIA_SRDYMCKO:
                    return "sdymcko";
                case XMLParser.MediaType.DMMEDIA_YMCKLL:
                    return "ymckll";
                case XMLParser.MediaType.DMMEDIA_WROKRO:
                    return "wrokro";
                case XMLParser.MediaType.DMMEDIA_SROKRO:
                    return "srokro";
                case XMLParser.MediaType.DMMEDIA_GROKRO:
                    return "grokro";
                case XMLParser.MediaType.DMMEDIA_KDO:
                    return "kdo";
                case XMLParser.MediaType.DMMEDIA_KRO:
                    return "kro";
                default:
                    return "monochrome";
            }
        }

        /// <summary>
        /// Rebuilds the combination list for a ribbon type and side, selects the entry that matches
        /// the colours passed in, and writes the resulting pair into m_nFrontColor and
        /// m_nBackColor. The entry order differs by media type, and SaveRibbonCombinations turns an
        /// index back into colours, so adding or reordering an entry here needs the same change
        /// there. One side always gets a single front-only entry with the back set to
        /// PRINT_TYPE_NONE.
        /// </summary>
        private void InitRibbonCombination(MediaType MediaType, PrintSide nSide, Print_Type nFrontColor, Print_Type nBackColor)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - InitRibbonCombination - Enter");
            // Clearing the items also drops the selection; cmbCombination_SelectionChanged's index
            // test ignores that empty state.
            cmbCombination.Items.Clear();

            switch (MediaType)
            {
                case XMLParser.MediaType.DMMEDIA_YMCOVIKO:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCPKO Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCPKO;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCPO Front / K Back");
                        cmbCombination.Items.Add("YMCPKO Front / YMCPKO Back");

                        // Here the same-on-both entry comes second. Only YMCPKO on both faces
                        // selects index 1; any other pair selects 'YMCPO Front / K Back' at index
                        // 0.
                        if ((nFrontColor == XMLParser.Print_Type.PRINT_TYPE_YMCPKO) && (nBackColor == Print_Type.PRINT_TYPE_YMCPKO))
                        {
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCPKO;
                            m_nBackColor = m_nFrontColor;
                            cmbCombination.SelectedIndex = 1;
                        }
                        else
                        {
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCPO;
                            m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                            cmbCombination.SelectedIndex = 0;
                        }
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_SRDYMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("SDYMCKO Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_SDYMCKO;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("SDYMCKO Front / SDYMCKO Back");
                        cmbCombination.Items.Add("SDYMCO Front / K Back");

                        // Unlike the case above, the same-on-both entry comes first. Any pair
                        // other than SDYMCKO on both faces falls to index 1, with an SDYMCO front
                        // and a K back.
                        if ((nFrontColor == XMLParser.Print_Type.PRINT_TYPE_SDYMCKO) && (nBackColor == Print_Type.PRINT_TYPE_SDYMCKO))
                        {
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_SDYMCKO;
                            m_nBackColor = Print_Type.PRINT_TYPE_SDYMCKO;
                            cmbCombination.SelectedIndex = 0;
                        }
                        else
                        {
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_SDYMCO;
                            m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                            cmbCombination.SelectedIndex = 1;
                        }
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_YMCKLL:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCKLL Front");
                        m_nFrontColor = (Print_Type.PRINT_TYPE_YMCKLL);
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKLL Front / YMCKLL Back");
                        cmbCombination.Items.Add("YMCLL Front / K Back");
                        
                        // Same pattern as SDYMCKO: YMCKLL on both faces selects index 0, and
                        // anything else selects index 1 with a YMCLL front and a K back.
                        if ((nFrontColor == Print_Type.PRINT_TYPE_YMCKLL) && (nBackColor == Print_Type.PRINT_TYPE_YMCKLL))
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = (Print_Type.PRINT_TYPE_YMCKLL);
                            m_nBackColor = m_nFrontColor;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = (Print_Type.PRINT_TYPE_YMCLL);
                            m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                    }
                    break;

                case XMLParser.MediaType.DMMEDIA_YMC:
                    // YMC has one entry per side count, and no selection is set in this case. Both
                    // sides store PRINT_TYPE_COLOR on each face.
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMC Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMC Front / YMC Back");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                        m_nBackColor = Print_Type.PRINT_TYPE_COLOR;
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_YMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCKO Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Front / YMCKO Back");
                        cmbCombination.Items.Add("YMCO Front / K Back");

                        // Any front other than PRINT_TYPE_YMCKO selects "YMCO Front / K Back". The back
                        // colour does not change which entry is picked, only which branch sets the
                        // same pair.
                        if (nFrontColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            if (nBackColor == Print_Type.PRINT_TYPE_YMCKO)
                            {
                                cmbCombination.SelectedIndex = 0;
                                m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                                m_nBackColor = m_nFrontColor;
                            }
                            else
                            {
                                cmbCombination.SelectedIndex = 0;
                               m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                               m_nBackColor = m_nFrontColor;
                            }
                        }
                        else if (nFrontColor == Print_Type.PRINT_TYPE_YMCO)
                        {
                            if (nBackColor == Print_Type.PRINT_TYPE_MONO_K)
                            {
                                cmbCombination.SelectedIndex = 1;
                                m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCO;
                                m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                            }
                            else
                            {
                                cmbCombination.SelectedIndex = 1;
                                m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCO;
                                m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                            }
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCO;
                            m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                    }
                    break;

                // Half-panel YMCKO offers one entry per side count, YMCKO on each printed face,
                // whatever colours were passed in.
                case XMLParser.MediaType.DMMEDIA_HALF_YMCKO:      
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCKO Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Front / YMCKO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                        m_nBackColor = m_nFrontColor;
                    }
                    break;

                case XMLParser.MediaType.DMMEDIA_YMCKK:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCK Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                        cmbCombination.SelectedIndex = 0;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCK Front / YMCK Back");
                        cmbCombination.Items.Add("YMCK Front / K Back");
                        cmbCombination.Items.Add("K Front / YMCK Back");

                        // Three pairings. Front YMCK with back YMCK gives index 0, front YMCK with
                        // any other back gives index 1, and any other front gives index 2, 'K
                        // Front / YMCK Back'. Example: front PRINT_TYPE_MONO_K with back
                        // PRINT_TYPE_YMCK selects index 2.
                        if (nFrontColor == XMLParser.Print_Type.PRINT_TYPE_YMCK)
                        {
                            if (nBackColor == Print_Type.PRINT_TYPE_YMCK)
                            {
                                cmbCombination.SelectedIndex = 0;
                                m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                                m_nBackColor = m_nFrontColor;
                            }
                            else
                            {
                                cmbCombination.SelectedIndex = 1;
                                m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                                m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                            }
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 2;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                            m_nBackColor = Print_Type.PRINT_TYPE_YMCK;
                        }
                    }
                    break;

                case XMLParser.MediaType.DMMEDIA_YMCKOK:
                    // Only YMCKO on both faces selects index 0; every other pair becomes YMCKO
                    // front with K back at index 1.
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCKO Front / YMCKO Back");
                        cmbCombination.Items.Add("YMCKO Front / K Back");
                        if (nFrontColor == Print_Type.PRINT_TYPE_YMCKO &&
                            nBackColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                            m_nBackColor = m_nFrontColor;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                            m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_HALF_YMCKOKO:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCKO Front / KO Back");
                        cmbCombination.Items.Add("YMCKO Front / YMCKO Back");
                        // Index 1 is chosen only for YMCKO on both faces. Any other pair gives
                        // index 0, a YMCKO front with a KO back.
                        if (nFrontColor == Print_Type.PRINT_TYPE_YMCKO &&
                            nBackColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                            m_nBackColor = m_nFrontColor;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                            m_nBackColor = Print_Type.PRINT_TYPE_KO;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_YMCKOO:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCO Front / KO Back");
                        cmbCombination.Items.Add("YMCOO Front / K Back");
                        cmbCombination.Items.Add("YMCKOO Front / YMCKOO Back");
                        // Three entries, tested in order. YMCKOO on both faces gives index 2, a
                        // YMCOO front with a K back gives index 1, and any other pair gives index
                        // 0, a YMCO front with a KO back.
                        if (nFrontColor == Print_Type.PRINT_TYPE_YMCKOO &&
                            nBackColor == Print_Type.PRINT_TYPE_YMCKOO)
                        {
                            cmbCombination.SelectedIndex = 2;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKOO;
                            m_nBackColor = m_nFrontColor;
                        }
                        else if (nFrontColor == Print_Type.PRINT_TYPE_YMCOO &&
                                nBackColor == Print_Type.PRINT_TYPE_MONO_K)
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCOO;
                            m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCO;
                            m_nBackColor = Print_Type.PRINT_TYPE_KO;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKOO Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKOO;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    break;
                // The three two-panel ribbons store KO on each printed face whatever the label
                // says. Only the labels tell them apart, and SaveRibbonCombinations handles them
                // as one case.
                case XMLParser.MediaType.DMMEDIA_WROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("WrO Front / KrO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                    }
                    else
                    {
                        cmbCombination.Items.Add("WrO Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.PRINT_TYPE_KO;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_SROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("SrO Front / KrO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                    }
                    else
                    {
                        cmbCombination.Items.Add("SrO Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_GROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("GrO Front / KrO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                    }
                    else
                    {
                        cmbCombination.Items.Add("GrO Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    break;

                // Wax, black and K ribbons offer one entry per side count, K on each printed face.
                case XMLParser.MediaType.DMMEDIA_BLACK_WAX:
                case XMLParser.MediaType.DMMEDIA_MONOBLACK:
                case XMLParser.MediaType.DMMEDIA_K:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("K Front / K Back");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        cmbCombination.Items.Add("K Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                case XMLParser.MediaType.DMMEDIA_KDO:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("KdO Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_KDO;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("KdO Front / KdO Back");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_KDO;
                        m_nBackColor = m_nFrontColor;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                // KRO stores PRINT_TYPE_KO on each printed face, the same code
                // SaveRibbonCombinations writes for it.
                case XMLParser.MediaType.DMMEDIA_KRO:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("KrO Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("KrO Front / KrO Back");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        m_nBackColor = m_nFrontColor;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                // All coloured monochrome ribbons store K here. The ribbon's own colour travels
                // separately as the MonoColor code set in SaveRibbonCombinations.
                case XMLParser.MediaType.DMMEDIA_MONOWHITE:
                case XMLParser.MediaType.DMMEDIA_MONORED:
                case XMLParser.MediaType.DMMEDIA_MONOGREEN:
                case XMLParser.MediaType.DMMEDIA_MONOBLUE:
                case XMLParser.MediaType.DMMEDIA_MONOGOLD:
                case XMLParser.MediaType.DMMEDIA_MONOSILVER:
                case XMLParser.MediaType.DMMEDIA_MONOGRAY:
                case XMLParser.MediaType.DMMEDIA_MONOCHROME:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("K Front / K Back");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        cmbCombination.Items.Add("K Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;
                // Hologram and overlay ribbons both use the overlay print type on each printed
                // face.
                case XMLParser.MediaType.DMMEDIA_HOLOGRAM:
                case XMLParser.MediaType.DMMEDIA_OVERLAY:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("O Front / O Back");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_OVERLAY;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_OVERLAY;
                    }
                    else
                    {
                        cmbCombination.Items.Add("O Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_OVERLAY;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;
                case XMLParser.MediaType.DMMEDIA_WRKR:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("Wr Front / Kr Back");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        cmbCombination.Items.Add("Wr Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                // Scratch-off ribbons are stored as K on each printed face.
                case XMLParser.MediaType.DMMEDIA_SCRATCH_OFF:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("K Front / K Back");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        cmbCombination.Items.Add("K Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                // Every media type without its own case lands here, for example DMMEDIA_YMCK and
                // DMMEDIA_UCYMCK. One side gives a YMCK front only. On both sides, a front of
                // PRINT_TYPE_COLOR selects index 0, YMCK on both faces selects index 1, and any
                // other pair falls back to index 0 with colour front and K back.
                default:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCK Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                        m_nBackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMC Front / K Back");
                        cmbCombination.Items.Add("YMCK Front / YMCK Back");

                        if (nFrontColor == Print_Type.PRINT_TYPE_COLOR)
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                            m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                        else if (nFrontColor == Print_Type.PRINT_TYPE_YMCK && nBackColor == Print_Type.PRINT_TYPE_YMCK)
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                            m_nBackColor = Print_Type.PRINT_TYPE_YMCK;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                            m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                    }
                    break;
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - InitRibbonCombination - Exit");
        }

        /// <summary>
        /// Front-on-back counterpart of InitRibbonCombination. The labels name the back first, and
        /// a one-sided job prints on the back, so the front is PRINT_TYPE_NONE in every one-sided
        /// branch. Callers pass the devmode's back colour as FrontColor and its front colour as
        /// BackColor, so tests on tFrontColor look at the back face. The results still land in
        /// m_nFrontColor and m_nBackColor by physical face.
        /// </summary>
        private void InitRibbonCombinationFrontOnBack(MediaType mediaType, PrintSide nSide, Print_Type FrontColor, Print_Type BackColor)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - InitRibbonCombinationFrontOnBack - Enter");
            Print_Type tBackColor = BackColor;
            Print_Type tFrontColor = FrontColor;
            cmbCombination.Items.Clear();

            switch (mediaType)
            {
                // The labels and tests mirror the front-first YMCPKO case with the back named
                // first. Only YMCPKO on both faces selects index 1.
                case XMLParser.MediaType.DMMEDIA_YMCOVIKO:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCPKO Back");
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCPKO;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCPO Back / K Front");
                        cmbCombination.Items.Add("YMCPKO Back / YMCPKO Front");

                        if ((tFrontColor == Print_Type.PRINT_TYPE_YMCPKO) && (tBackColor == Print_Type.PRINT_TYPE_YMCPKO))
                        {
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCPKO;
                            m_nFrontColor = m_nBackColor;
                            cmbCombination.SelectedIndex = 1;
                        }
                        else
                        {
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCPO;
                            m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                            cmbCombination.SelectedIndex = 0;
                        }
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_SRDYMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("SDYMCKO Back");
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_SDYMCKO;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("SDYMCKO Back / SDYMCKO Front");
                        cmbCombination.Items.Add("SDYMCO Back / K Front");

                        if ((tFrontColor == Print_Type.PRINT_TYPE_SDYMCKO) && (tBackColor == Print_Type.PRINT_TYPE_SDYMCKO))
                        {
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_SDYMCKO;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_SDYMCKO;
                            cmbCombination.SelectedIndex = 0;
                        }
                        else
                        {
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_SDYMCO;
                            m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                            cmbCombination.SelectedIndex = 1;
                        }
                    }
                    break;
                // In the same-on-both branch m_nFrontColor is assigned first, unlike its
                // neighbours. Either way the result is YMCKLL on both faces.
                case XMLParser.MediaType.DMMEDIA_YMCKLL:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCKLL Back");
                        m_nBackColor = (Print_Type.PRINT_TYPE_YMCKLL);
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKLL Back / YMCKLL Front");
                        cmbCombination.Items.Add("YMCLL Back / K Front");

                        if ((tFrontColor == Print_Type.PRINT_TYPE_YMCKLL) && (tBackColor == Print_Type.PRINT_TYPE_YMCKLL))
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = (Print_Type.PRINT_TYPE_YMCKLL);
                            m_nBackColor = m_nFrontColor;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = Print_Type.PRINT_TYPE_YMCLL;
                            m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                    }
                    break;

                case XMLParser.MediaType.DMMEDIA_YMC:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMC Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMC Back / YMC Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                        cmbCombination.SelectedIndex = 0;
                    }
                    break;

                // Same outcome rules as the front-first YMCKO case. Only a tFrontColor, here the
                // back colour, of YMCKO picks index 0, and every other input ends at index 1 with
                // a YMCO back and a K front.
                case XMLParser.MediaType.DMMEDIA_YMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCKO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Back / YMCKO Front");
                        cmbCombination.Items.Add("YMCO Back / K Front");

                        if (tFrontColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            if (tBackColor == Print_Type.PRINT_TYPE_YMCKO)
                            {
                                cmbCombination.SelectedIndex = 0;
                                m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                                m_nFrontColor = m_nBackColor;
                            }
                            else
                            {
                                cmbCombination.SelectedIndex = 0;
                                m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                                m_nFrontColor = m_nBackColor;
                            }
                        }
                        else if (tFrontColor == Print_Type.PRINT_TYPE_YMCO)
                        {
                            if (tBackColor == Print_Type.PRINT_TYPE_MONO_K)
                            {
                                cmbCombination.SelectedIndex = 1;
                                m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCO;
                                m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                            }
                            else
                            {
                                cmbCombination.SelectedIndex = 1;
                                m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCO;
                                m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                            }
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCO;
                            m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                    }
                    break;

                case XMLParser.MediaType.DMMEDIA_HALF_YMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCKO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Back / YMCKO Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                        m_nFrontColor = m_nBackColor;
                    }
                    break;

                case XMLParser.MediaType.DMMEDIA_YMCKK:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCK Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCK Back / YMCK Front");
                        cmbCombination.Items.Add("YMCK Back / K Front");
                        cmbCombination.Items.Add("K Back / YMCK Front");

                        // The tests start from tBackColor, which holds the front face's colour.
                        // Example: back YMCK and front K arrive as FrontColor YMCK and BackColor
                        // K. tBackColor is then K, so index 1, 'YMCK Back / K Front', is chosen
                        // with m_nBackColor YMCK and m_nFrontColor K.
                        if (tBackColor == Print_Type.PRINT_TYPE_YMCK)
                        {
                            if (tFrontColor == Print_Type.PRINT_TYPE_YMCK)
                            {
                                cmbCombination.SelectedIndex = 0;
                                m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                                m_nFrontColor = m_nBackColor;
                            }
                            else
                            {
                                cmbCombination.SelectedIndex = 2;
                                m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                                m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                            }
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                        }
                    }
                    break;

                case XMLParser.MediaType.DMMEDIA_YMCKOK:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCKO Back / YMCKO Front");
                        cmbCombination.Items.Add("YMCKO Back / K Front");
                        if (tFrontColor == Print_Type.PRINT_TYPE_YMCKO &&
                            tBackColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                            m_nFrontColor = m_nBackColor;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                            m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                    }
                    break;
                // UCYMCK has its own case here, while InitRibbonCombination handles it in its
                // default branch. Both builders offer a colour/K pairing at index 0 and YMCK on
                // both faces at index 1, the indexes SaveRibbonCombinations expects.
                case XMLParser.MediaType.DMMEDIA_UCYMCK:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("UcYMC Back / K Front");
                        cmbCombination.Items.Add("UcYMCK Back / UcYMCK Front");
                        if (tBackColor == Print_Type.PRINT_TYPE_COLOR)
                        {
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                            m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                            cmbCombination.SelectedIndex = 0;
                        }
                        else if (tBackColor == XMLParser.Print_Type.PRINT_TYPE_YMCK && tFrontColor == XMLParser.Print_Type.PRINT_TYPE_YMCK)
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                            m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                            m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("UcYMCK Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                    }
                    break;

                // K media lists only 'K Back' whatever nSide is, with the front set to
                // PRINT_TYPE_NONE.
                case XMLParser.MediaType.DMMEDIA_K:
                    cmbCombination.Items.Add("K Back");
                    cmbCombination.SelectedIndex = 0;
                    m_nBackColor = Print_Type.PRINT_TYPE_MONO_K;
                    m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                    break;

                case XMLParser.MediaType.DMMEDIA_KDO:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("KdO Back");
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KDO;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("KdO Back / KdO Front");
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KDO;
                        m_nFrontColor = m_nBackColor;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                case XMLParser.MediaType.DMMEDIA_KRO:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("KrO Back");
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("KrO Back / KrO Front");
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        m_nFrontColor = m_nBackColor;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;
                // Here MONOBLACK and BLACK_WAX share the coloured monochrome case, and DMMEDIA_K
                // has its own case above.
                case XMLParser.MediaType.DMMEDIA_MONOBLACK:
                case XMLParser.MediaType.DMMEDIA_MONOWHITE:
                case XMLParser.MediaType.DMMEDIA_MONORED:
                case XMLParser.MediaType.DMMEDIA_MONOGREEN:
                case XMLParser.MediaType.DMMEDIA_MONOBLUE:
                case XMLParser.MediaType.DMMEDIA_MONOGOLD:
                case XMLParser.MediaType.DMMEDIA_MONOSILVER:
                case XMLParser.MediaType.DMMEDIA_MONOGRAY:
                case XMLParser.MediaType.DMMEDIA_MONOCHROME:
                case XMLParser.MediaType.DMMEDIA_BLACK_WAX:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("K Back / K Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        cmbCombination.Items.Add("K Back");
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;
                case XMLParser.MediaType.DMMEDIA_HOLOGRAM:
                case XMLParser.MediaType.DMMEDIA_OVERLAY:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("O Back / O Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_OVERLAY;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_OVERLAY;
                    }
                    else
                    {
                        cmbCombination.Items.Add("O Back");
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_OVERLAY;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;
                case XMLParser.MediaType.DMMEDIA_WRKR:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("Wr Back / Kr Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        cmbCombination.Items.Add("Wr Back");
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                case XMLParser.MediaType.DMMEDIA_SCRATCH_OFF:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("K Back / K Front");
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        cmbCombination.Items.Add("K Back");
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;
                // Index 1 is chosen only for YMCKO on both faces. Any other pair gives index 0, a
                // YMCKO back with a KO front.
                case XMLParser.MediaType.DMMEDIA_HALF_YMCKOKO:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCKO Back / KO Front");
                        cmbCombination.Items.Add("YMCKO Back / YMCKO Front");
                        if (tFrontColor == Print_Type.PRINT_TYPE_YMCKO &&
                            tBackColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                            m_nFrontColor = m_nBackColor;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                            m_nFrontColor = Print_Type.PRINT_TYPE_KO;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_YMCKOO:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCO Back / KO Front");
                        cmbCombination.Items.Add("YMCOO Back / K Front");
                        cmbCombination.Items.Add("YMCKOO Back / YMCKOO Front");
                        if (tFrontColor == Print_Type.PRINT_TYPE_YMCKOO &&
                            tBackColor == Print_Type.PRINT_TYPE_YMCKOO)
                        {
                            cmbCombination.SelectedIndex = 2;
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKOO;
                            m_nFrontColor = m_nBackColor;
                        }
                        else if (tFrontColor == Print_Type.PRINT_TYPE_YMCOO &&
                            tBackColor == Print_Type.PRINT_TYPE_MONO_K)
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCOO;
                            m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCO;
                            m_nFrontColor = Print_Type.PRINT_TYPE_KO;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKOO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKOO;
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_WROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("WrO Back / KrO Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                    }
                    else
                    {
                        cmbCombination.Items.Add("WrO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_SROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("SrO Back / KrO Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                    }
                    else
                    {
                        cmbCombination.Items.Add("SrO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_GROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        cmbCombination.Items.Add("GrO Back / KrO Front");
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        m_nFrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                    }
                    else
                    {
                        cmbCombination.Items.Add("GrO Back");
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;
                // One side gives a YMCK back only. On both sides, a back colour of
                // PRINT_TYPE_COLOR selects index 0, colour back with K front; YMCK on both faces
                // selects index 1; anything else falls back to index 0.
                default:
                    if (nSide != PrintSide.Both)
                    {
                        cmbCombination.Items.Add("YMCK Back");
                        m_nFrontColor = Print_Type.PRINT_TYPE_NONE;
                        m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCK Back / K Front");
                        cmbCombination.Items.Add("YMCK Back / YMCK Front");

                        if (tBackColor == Print_Type.PRINT_TYPE_COLOR)
                        {
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                            m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                            cmbCombination.SelectedIndex = 0;
                        }
                        else if (tBackColor == Print_Type.PRINT_TYPE_YMCK && tFrontColor == Print_Type.PRINT_TYPE_YMCK)
                        {
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                            m_nFrontColor = Print_Type.PRINT_TYPE_YMCK;
                            cmbCombination.SelectedIndex = 1;
                        }
                        else
                        {
                            m_nBackColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                            m_nFrontColor = Print_Type.PRINT_TYPE_MONO_K;
                            cmbCombination.SelectedIndex = 0;
                        }
                    }
                    break;
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - InitRibbonCombinationFrontOnBack - Exit");
        }

        /// <summary>
        /// Maps the selected combination index to front and back colour codes for the ribbon, the
        /// inverse of InitRibbonCombination. The side count comes from the both-sides checkbox, not
        /// m_PrintSide. On one side the index is ignored and the back is PRINT_TYPE_NONE. MonoColor is
        /// reset to 0, and only the monochrome cases set another code. For unlisted media, and for
        /// an index with no case, FrontColor and BackColor keep the values the caller passed in.
        /// Always returns true.
        /// </summary>
        public bool SaveRibbonCombinations(MediaType mediaType, ref Print_Type FrontColor, ref Print_Type BackColor, ref int MonoColor)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - SaveRibbonCombinations - Enter");
            int nIndex = 0;
            PrinterSides nSide;

            if (btnPrintOnBoth.IsChecked == true)
            {
                nSide = PrinterSides.Double;
            }
            else
            {
                nSide = PrinterSides.Single;
            }
            nIndex = cmbCombination.SelectedIndex;

            MonoColor = 0;

            switch (mediaType)
            {
                // In front-on-back mode, cmbCombination_SelectionChanged passes m_nBackColor as
                // FrontColor, so the pair chosen here is written back face first. Example: YMCKK
                // index 2 on both sides gives FrontColor K and BackColor YMCK, which in that mode
                // means back K and front YMCK, matching 'K Back / YMCK Front'.
                case XMLParser.MediaType.DMMEDIA_YMCOVIKO:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCPKO;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else if (nIndex == 1)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCPKO;
                        BackColor = FrontColor;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCPO;
                        BackColor = Print_Type.PRINT_TYPE_MONO_K;
                    }
                    break;

                case XMLParser.MediaType.DMMEDIA_SRDYMCKO:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_SDYMCKO;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        if (nIndex == 0)
                        {
                            FrontColor = XMLParser.Print_Type.PRINT_TYPE_SDYMCKO;
                            BackColor = XMLParser.Print_Type.PRINT_TYPE_SDYMCKO;

                        }
                        else
                        {
                            FrontColor = XMLParser.Print_Type.PRINT_TYPE_SDYMCO;
                            BackColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                    }
                    break;

                // An index other than 0 or 1 leaves both colours as the caller passed them.
                case XMLParser.MediaType.DMMEDIA_YMCKLL:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = Print_Type.PRINT_TYPE_YMCKLL;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        switch (nIndex)
                        {
                            case 0:
                                FrontColor = Print_Type.PRINT_TYPE_YMCKLL;
                                BackColor = Print_Type.PRINT_TYPE_YMCKLL;
                                break;
                            case 1:
                                FrontColor = Print_Type.PRINT_TYPE_YMCLL;
                                BackColor = Print_Type.PRINT_TYPE_MONO_K;
                                break;

                            default:
                                break;
                        }
                    }
                    break;

                // YMC ignores the index because each side count has a single entry.
                case XMLParser.MediaType.DMMEDIA_YMC:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                        BackColor = Print_Type.PRINT_TYPE_COLOR;
                    }
                    break;

                // Index 0 is the 'YMC Front / K Back' entry from InitRibbonCombination's default
                // branch, so it saves PRINT_TYPE_COLOR on the front rather than YMCK.
                case XMLParser.MediaType.DMMEDIA_YMCK:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else if (nIndex == 0)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                        BackColor = Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                    }
                    break;

                // Same mapping as YMCK; both builders list the colour/K pairing at index 0 for
                // this ribbon.
                case XMLParser.MediaType.DMMEDIA_UCYMCK:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else if (nIndex == 0)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_COLOR;
                        BackColor = Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                    }
                    break;

                // Indexes 0 and 1 match the two both-sides entries InitRibbonCombination lists for
                // YMCKO: YMCKO on both faces, then YMCO front with K back.
                case XMLParser.MediaType.DMMEDIA_YMCKO:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;                      
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        switch (nIndex)
                        {   
                            case 0:
                                FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                                BackColor = Print_Type.PRINT_TYPE_YMCKO;
                                break;
                            case 1:
                                FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCO;
                                BackColor = Print_Type.PRINT_TYPE_MONO_K;
                                break;
                            case 2:
                                FrontColor = Print_Type.PRINT_TYPE_COLOR;
                                BackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                                break;

                            default:
                                break;
                        }
                    }
                    break;
                    
                case XMLParser.MediaType.DMMEDIA_HALF_YMCKO:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                        BackColor = Print_Type.PRINT_TYPE_YMCKO;
                    }
                    break;

                // Indexes 0 to 2 match the three both-sides entries in InitRibbonCombination:
                // YMCK/YMCK, YMCK/K and K/YMCK.
                case XMLParser.MediaType.DMMEDIA_YMCKK:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        switch (nIndex)
                        {
                            case 0:
                                FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                                BackColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                                break;
                            case 1:
                                FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                                BackColor = Print_Type.PRINT_TYPE_MONO_K;                                
                                break;
                            case 2:
                                FrontColor = Print_Type.PRINT_TYPE_MONO_K;
                                BackColor = XMLParser.Print_Type.PRINT_TYPE_YMCK;
                                break;

                            default:
                                break;
                        }
                    }
                    break;

                case XMLParser.MediaType.DMMEDIA_YMCKOK:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        if (nIndex == 0)
                        {
                            FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                            BackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                        }
                        else
                        {
                            FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                            BackColor = Print_Type.PRINT_TYPE_MONO_K;
                        }
                    }
                    break;
                // Every index except 1 saves a YMCKO front with a KO back, matching index 0 of the
                // list; index 1 saves YMCKO on both faces.
                case XMLParser.MediaType.DMMEDIA_HALF_YMCKOKO:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        if (nIndex != 1)
                        {
                            FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                            BackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        }
                        else
                        {
                            FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKO;
                            BackColor = FrontColor;
                        }
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_YMCKOO:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKOO;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        // default is written first, but C# matches switch cases by value, not by
                        // order, so only indexes other than 1 and 2 reach it. Index 0 is the 'YMCO
                        // Front / KO Back' entry.
                        switch (nIndex)
                        {
                            default:
                                FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCO;
                                BackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                                break;
                            case 1:
                                FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCOO;
                                BackColor = Print_Type.PRINT_TYPE_MONO_K;
                                break;
                            case 2:
                                FrontColor = XMLParser.Print_Type.PRINT_TYPE_YMCKOO;
                                BackColor = XMLParser.Print_Type.PRINT_TYPE_YMCKOO;
                                break;
                        }
                    }
                    break;
                // The three two-panel ribbons save the same KO codes that the builders assign
                // them.
                case XMLParser.MediaType.DMMEDIA_WROKRO:
                case XMLParser.MediaType.DMMEDIA_SROKRO:
                case XMLParser.MediaType.DMMEDIA_GROKRO:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                    }
                    break;
                // K media saves K on the back too when both sides are printed.
                case XMLParser.MediaType.DMMEDIA_K:
                    FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    BackColor = (nSide == PrinterSides.Double) ? XMLParser.Print_Type.PRINT_TYPE_MONO_K : Print_Type.PRINT_TYPE_NONE;
                    break;

                case XMLParser.MediaType.DMMEDIA_KDO:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_KDO;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_KDO;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_KDO;
                    }
                    break;
                // KRO saves KO, the same code both builders assign to it.
                case XMLParser.MediaType.DMMEDIA_KRO:
                    if (nSide != PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_KO;
                    }
                    break;
                // Each coloured monochrome ribbon saves K on the printed faces, except gray, which
                // uses PRINT_TYPE_GRAY. Each also gets a fixed MonoColor code: black 0, white 1,
                // red 2, green 3, blue 4, gold 5, silver 6 and gray 7.
                case XMLParser.MediaType.DMMEDIA_MONOBLACK:
                    if (nSide == PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = Print_Type.PRINT_TYPE_MONO_K;
                        MonoColor = 0;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    MonoColor = 0;
                    break;
                case XMLParser.MediaType.DMMEDIA_MONOWHITE:
                    if (nSide == PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    MonoColor = 1;
                    break;
                case XMLParser.MediaType.DMMEDIA_MONORED:
                    if (nSide == PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    MonoColor = 2;
                    break;
                case XMLParser.MediaType.DMMEDIA_MONOGREEN:
                    if (nSide == PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    MonoColor = 3;
                    break;
                case XMLParser.MediaType.DMMEDIA_MONOBLUE:
                    if (nSide == PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    MonoColor = 4;
                    break;
                case XMLParser.MediaType.DMMEDIA_MONOGOLD:
                    if (nSide == PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    MonoColor = 5;
                    break;
                case XMLParser.MediaType.DMMEDIA_MONOSILVER:
                    if (nSide == PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
					MonoColor = 6;
                    break;
                // Gray is the only monochrome ribbon saved with PRINT_TYPE_GRAY instead of K.
                case XMLParser.MediaType.DMMEDIA_MONOGRAY:
                    if (nSide == PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_GRAY;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_GRAY;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_GRAY;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    MonoColor = 7;
                    break;
                // Plain monochrome and black wax take MonoColor from the combination index. Their
                // lists hold one entry, so the code is 0 whenever an entry is selected.
                case XMLParser.MediaType.DMMEDIA_MONOCHROME:
                case XMLParser.MediaType.DMMEDIA_BLACK_WAX:
                    if (nSide == PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    MonoColor = nIndex;
                    break;

                case XMLParser.MediaType.DMMEDIA_SCRATCH_OFF:
                    if (nSide == PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    break;

                case XMLParser.MediaType.DMMEDIA_WRKR:
                    if (nSide == PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_MONO_K;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    break;
                case XMLParser.MediaType.DMMEDIA_OVERLAY:
                case XMLParser.MediaType.DMMEDIA_HOLOGRAM:
                    if (nSide == PrinterSides.Double)
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_OVERLAY;
                        BackColor = XMLParser.Print_Type.PRINT_TYPE_OVERLAY;
                    }
                    else
                    {
                        FrontColor = XMLParser.Print_Type.PRINT_TYPE_OVERLAY;
                        BackColor = Print_Type.PRINT_TYPE_NONE;
                    }
                    break;
                default:
                    break;
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - SaveRibbonCombinations - Exit");
            return true;
        }

        /// <summary>
        /// Writes the given devmode to a per-printer XML file in a fixed folder under
        /// ALLUSERSPROFILE. The file is named from the printer's full name, serial number and IP
        /// address, joined by underscores. MnuPrintGraphicsCard_Click and MnuPrintConfigCard_Click
        /// build the same path, so all three must change together.
        /// </summary>
        public bool SavePrintPreference(TelvoTixDevMode devmode)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - SavePrintPreference - Enter");
            DevModeParser devmodeParser = new DevModeParser();
            String strPrivateDevmode = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";
            
            // The result of SaveDevmodeXML alone decides the return value: false when it reports
            // failure, otherwise true.
            if (devmodeParser.SaveDevmodeXML(strPrivateDevmode, ref devmode) == false)
            {
                JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - SavePrintPreference - Exit");
                return false;
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - SavePrintPreference - Exit");
            return true;
        }

        /// <summary>
        /// Turns a new combination choice into the working colours. The index test skips the moment
        /// when a list has been cleared and nothing is selected yet. In front-on-back mode the refs
        /// are swapped, so the first colour of the pair lands in the back field. Apply is rechecked
        /// either way.
        /// </summary>
        private void cmbCombination_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - cmbCombination_SelectionChanged - Enter");
            if (cmbCombination.SelectedIndex >= 0)
            {
                if (pDevmode.printFrontOnBackSide == false)
                {
                    SaveRibbonCombinations((XMLParser.MediaType)pDevmode.dm.dmMediaType, ref m_nFrontColor, ref m_nBackColor, ref nMonoColor);
                }
                else
                {
                    SaveRibbonCombinations((XMLParser.MediaType)pDevmode.dm.dmMediaType, ref m_nBackColor, ref m_nFrontColor, ref nMonoColor);
                }
            }
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - cmbCombination_SelectionChanged - Exit");
        }

        /// <summary>
        /// Closes the main window directly; changes not yet applied on this page are not saved
        /// first.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnClose_Click - Enter");
            ((MainWindow)Application.Current.MainWindow).Close();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnClose_Click - Exit");
        }

        /// <summary>
        /// Applies the page. Get_SetupPageValues fills pDevmode, the fields copied below go into
        /// the main window's devmode, and that devmode is saved to the XML file. The printer is
        /// contacted only after a successful save. A success ends with the success message, a click
        /// on the host dialog's Apply button, a fresh snapshot and a disabled Apply; a failure
        /// shows the failure message and leaves the snapshot as it was.
        /// </summary>
        public void btnApply_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnApply_Click - Enter");
            // Only the fields copied below move into the main window's devmode; anything else it
            // holds, such as dmMediaType, keeps its value.
            Get_SetupPageValues(ref pDevmode);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.printSide = pDevmode.printSide;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontColor = pDevmode.frontColor;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backColor = pDevmode.backColor;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.destination = pDevmode.destination;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.dm.dmDefaultSource = pDevmode.dm.dmDefaultSource;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.dm.dmOrientation = pDevmode.dm.dmOrientation;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.dm.dmCopies = pDevmode.dm.dmCopies;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontRotation = pDevmode.frontRotation;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backRotation = pDevmode.backRotation;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.printFrontOnBackSide = pDevmode.printFrontOnBackSide;
            if (SavePrintPreference(((MainWindow)Application.Current.MainWindow).m_Devmode) == true)
            {
                // m_Source still holds the source loaded by Fill_SetupPage or the last source the
                // printer accepted, so this detects a change since then. Index 3 is saved in the
                // devmode file but never sent as a feeder mode. Example: going from index 1 to 0
                // sends feeder mode 0, while going to 3 goes straight to the success path.
                if ((m_Source != cmbCardSource.SelectedIndex) && (cmbCardSource.SelectedIndex != 3))
                {
                    JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnApply_Click - Card source changed");
                    String buffXml = "";
                    String error = "";
                    ZMConfiguration printerConfig = new ZMConfiguration();
                    // The feeder mode is the combo index cast to eFeedMode, so the order of the
                    // combo's items must follow that enum's values.
                    printerConfig.FeederMode = (eFeedMode)cmbCardSource.SelectedIndex;
                    //Send Set Configuration XML Command
                    ConfigXMLWriter configWriter = new ConfigXMLWriter(false);
                    configWriter.ComposeSetConfigXML(printerConfig, ConfigXMLWriter.ConfigType.SC_feeder_mode, ref buffXml, ref error);

                    JaguarInvoke.OutputDebugString(buffXml);
                    // A return of 1 from SetXML counts as success. m_Source is updated only then,
                    // so a refused change is sent again on the next Apply with the same choice.
                    if (JaguarInvoke.SetXML(((App)Application.Current).PrinterName, "Set Config", buffXml, buffXml.Length) == 1)
                    {
                        // Save the current card source
                        m_Source = cmbCardSource.SelectedIndex;
                        JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnApply_Click - Exit");
                        IntPtr ptrOK = GetDlgItem(((App)Application.Current).PreferenceWindowHandle, IDOK);
                        IntPtr ptrApply = GetDlgItem(((App)Application.Current).PreferenceWindowHandle, IDAPPLY);
                        MessageBox.Show((string)Properties.Resources.ResourceManager.GetString("IDS_MSG_SETTINGS_SAVE_SUCCESS"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                        // The host dialog is brought forward and its Apply button enabled before
                        // BM_CLICK, so the dialog runs its own apply. SendMessage waits for each
                        // message to be handled, so the WM_USER + 1000 message reaches the host
                        // after that click, and the snapshot below is taken only after both are
                        // done.
                        SetForegroundWindow(((App)Application.Current).PreferenceWindowHandle);

                        EnableWindow(ptrApply, true);
                        SendMessage(ptrApply, BM_CLICK, 0, IntPtr.Zero);
                        SendMessage(((App)Application.Current).PreferenceWindowHandle, WM_USER + 1000, 0, IntPtr.Zero);

                        // The controls now match what was saved, so the snapshot is retaken and
                        // Apply disabled. The main window is then brought back in front of the
                        // host dialog.
                        GetPageValues();
                        btnApply.IsEnabled = false;
                        SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(((App)Application.Current).MainWindow).Handle);
                    
                    }
                    else
                    {
                        MessageBox.Show((string)Properties.Resources.ResourceManager.GetString("IDS_MSG_SETTINGS_SAVE_FAILED"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    // Same sequence when no feeder change has to be sent, using the Apply handle
                    // that Fill_SetupPage stored.
                    MessageBox.Show((string)Properties.Resources.ResourceManager.GetString("IDS_MSG_SETTINGS_SAVE_SUCCESS"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    
                    SetForegroundWindow(((App)Application.Current).PreferenceWindowHandle);

                    EnableWindow(ptrApply, true);
                    SendMessage(ptrApply, BM_CLICK, 0, IntPtr.Zero);
                    SendMessage(((App)Application.Current).PreferenceWindowHandle, WM_USER + 1000, 0, IntPtr.Zero);

                    GetPageValues();
                    btnApply.IsEnabled = false;
                    SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(((App)Application.Current).MainWindow).Handle);
                
                }
            }
            else
            {
                // The devmode file could not be written, so the printer is not contacted and the
                // snapshot and Apply state stay as they were.
                MessageBox.Show((string)Properties.Resources.ResourceManager.GetString("IDS_MSG_SETTINGS_SAVE_FAILED"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Restoring defaults changes only the controls; the devmode and the file change when Apply
        /// runs.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnRestoreDefaults_Click - Enter");
            RestoreDefaultvalues();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnRestoreDefaults_Click - Exit");
        }

        /// <summary>
        /// Toggles printing the front image on the back. The devmode flag follows the box, the side
        /// becomes Both, Back or Front, the colours move across faces, and then the rotate list,
        /// the combination list and the preview are rebuilt in that order before Apply is
        /// rechecked.
        /// </summary>
        private void btnPrintFrontOnBack_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrintFrontOnBack_Click - Enter");
            if (btnPrintFrontOnBack.IsChecked == true)
            {
                pDevmode.printFrontOnBackSide = true;
            }
            else
            {
                pDevmode.printFrontOnBackSide = false;
            }
            // A checked both-sides box keeps the side at Both even when front-on-back is checked.
            if (btnPrintOnBoth.IsChecked == true)
            {
                m_PrintSide = PrintSide.Both;
            }
            else
            {
                if (pDevmode.printFrontOnBackSide == true)
                {
                    m_PrintSide = PrintSide.Back;
                }
                else
                {
                    m_PrintSide = PrintSide.Front;
                }
            }
            // The chosen colours move to the opposite side, since the same image now prints there.
            // Example: front PRINT_TYPE_YMCKO with back PRINT_TYPE_NONE becomes front
            // PRINT_TYPE_NONE with back PRINT_TYPE_YMCKO, which the rebuild below picks up as the
            // back-only entry.
            pDevmode.frontColor = m_nBackColor; ;
            pDevmode.backColor = m_nFrontColor;
            LoadRotateOptions();

            if (pDevmode.printFrontOnBackSide == false)
            {
                InitRibbonCombination((XMLParser.MediaType)pDevmode.dm.dmMediaType, m_PrintSide, pDevmode.frontColor, pDevmode.backColor);
            }
            else
            {
                InitRibbonCombinationFrontOnBack((XMLParser.MediaType)pDevmode.dm.dmMediaType, m_PrintSide, pDevmode.backColor, pDevmode.frontColor);
            }
            RotateImage();
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrintFrontOnBack_Click - Exit");
        }
        /// <summary>
        /// Sends a test card using this printer's saved devmode file, so changes not yet applied on
        /// this page are not in it. The printer must report idle or printing first. Any other
        /// state, including the offline state GetPrinterStatus sets when its query throws, shows an
        /// error and sends nothing. A return of 1 from PrintTestCard counts as success.
        /// </summary>
        private void MnuPrintGraphicsCard_Click(object sender, RoutedEventArgs e)
        {
            int nRet = 0;
            string sFilePath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";

            ZMGeneralStatus generalStatus = new ZMGeneralStatus();
            GetPrinterStatus(ref generalStatus);

            // Only the idle and printing states let a test card be sent.
            if( (generalStatus.status != ZMPrinterStatus.PRINTER_STATE_IDLE) && (generalStatus.status != ZMPrinterStatus.PRINTER_STATE_PRINTING))
            {
                MessageBox.Show((string)Properties.Resources.ResourceManager.GetString("IDS_ERROR1"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);                
                return;
            }

            nRet = JaguarInvoke.PrintTestCard(((App)Application.Current).PrinterName , sFilePath);
            if (nRet == 1)
                MessageBox.Show((string)Properties.Resources.ResourceManager.GetString("IDS_MSG_SENT_TESTCARD_SUCCESS"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            else
                MessageBox.Show((string)Properties.Resources.ResourceManager.GetString("IDS_MSG_SENT_TESTCARD_FAILED"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Unpacks a 32-bit serial into prefix, year, week and unit, and formats them as prefix
        /// text, two-digit year, two-digit week and five-digit unit. Example: (1 &lt;&lt; 25) | (20
        /// &lt;&lt; 19) | (5 &lt;&lt; 13) | 123 = 44081275 gives the prefix table's index-1 entry
        /// followed by '20', '05' and '00123'.
        /// </summary>
        public void SerialNumberToString(int SerialNumber, ref String wszSerialNumber)
        {
            ZXPSerialNumber tagSerial = new ZXPSerialNumber();

            // The shift is arithmetic on a signed int, but the 0x7F mask keeps seven bits. A
            // negative input therefore gives a prefix from 64 to 127, which is past the table and
            // yields "000".
            tagSerial.Prefix = (uint)((SerialNumber >> 25) & 0x7F);
            tagSerial.Year = (uint)(SerialNumber >> 19) & 0x3F;
            tagSerial.Week = (uint)(SerialNumber >> 13) & 0x3F;
            tagSerial.Unit = (uint)(SerialNumber & 0x1FFF);

            wszSerialNumber = tagSerial.Prefix < szPrefixes.Length ? szPrefixes[tagSerial.Prefix]: "000";
            wszSerialNumber += tagSerial.Year.ToString("00");
            wszSerialNumber += tagSerial.Week.ToString("D2");
            wszSerialNumber += tagSerial.Unit.ToString("D5");
        }

        /// <summary>
        /// Maps the wireless security type to the text printed on the configuration card. Any type
        /// without its own case prints 'None'.
        /// </summary>
        public String WirelessSecurityEnumToString(WirelessSecurityTypeEnum security)
        {
            switch (security)
            {
                case WirelessSecurityTypeEnum.WEP40:
                    return "WEP40";
                case WirelessSecurityTypeEnum.WEP104:
                    return "WEP104";
                case WirelessSecurityTypeEnum.WPA:
                    return "WPA-PSK";
                case WirelessSecurityTypeEnum.WPA2:
                    return "WPA2-PSK";
                case WirelessSecurityTypeEnum.EAP:
                    return "WPA-EAP";
                default:
                    return "None";
            }
        }
        private void GetConfigurationTestCardDetails()
        {
            StringBuilder buffXml = new StringBuilder(70240);
            String sStr;
            String sError = "";
            PrinterIDInfo printerInfo = new PrinterIDInfo();

            ZMConfiguration printerConfig = new ZMConfiguration();
            ZMCaps mcaps = new ZMCaps();

            SetPrinterID printerID = new SetPrinterID();
            ConfigXMLParser printerConfigParser = new ConfigXMLParser();
            GeneralCapabilitiesXMLParser generalCapsParser = new GeneralCapabilitiesXMLParser();

            #region Printer_ID
            try
            {
                //Send Get Printer ID XML Command
                JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Printer ID", buffXml, 70240);
                sStr = buffXml.ToString();
                printerID.GetPrinterIDInformation(sStr, ref printerInfo);

                //Send Get Configuration XML Command
                JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Config", buffXml, 70240);
                sStr = buffXml.ToString();
                printerConfigParser.ParseConfiguration(ref printerConfig, ref sStr, ref sError);

                //Send Get Capabilities XML Command
                JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Caps", buffXml, 70240);
                sStr = buffXml.ToString();
                generalCapsParser.ParseCapabilities(sStr, ref mcaps, ref sError);

                if (printerInfo.model != null)
                {
                    mTestCard.Model = printerInfo.model;
                }

                if (printerInfo.serialNumber != null)
                {
                    // Int32.Parse throws on text that is not a whole number, which ends the
                    // filling through the catch below.
                    int tmpSn = Int32.Parse(printerInfo.serialNumber);
                    SerialNumberToString(tmpSn, ref mTestCard.SerialNo);
                }
                else
                    mTestCard.SerialNo = "";

                if (printerInfo.fwVersion != null)
                {
                    mTestCard.FirmwareVersion = printerInfo.fwVersion;
                }
                else
                    mTestCard.FirmwareVersion = "";

                if (printerInfo.printHeadSerial != null)
                {
                    mTestCard.PHSerialNo = printerInfo.printHeadSerial;
                }
                else
                    mTestCard.PHSerialNo = "";

                if (printerConfig.imagingParam.printHeadResistance != null)
                {
                    mTestCard.PHResistance = printerConfig.imagingParam.printHeadResistance.val.ToString();
                }
                else
                    mTestCard.PHResistance = "";

                // The network text is 'Wired', 'Wired/Wireless' or 'Wireless', depending on the
                // two capability flags. The slash is added only when some text is already present.
                if (mcaps.WiredAvailable == true)
                {
                    mTestCard.NetworkOptions = "Wired";
                }

                if (mcaps.WirelessAvailable == true)
                {
                    if ((mTestCard.NetworkOptions != null) && (mTestCard.NetworkOptions.Length > 0))
                    {
                        mTestCard.NetworkOptions += "/" + "Wireless";
                    }
                    else
                        mTestCard.NetworkOptions += "Wireless";
                }

                mTestCard.IPAddress = printerConfig.network.ipv4Address;

                if (mTestCard.IPAddress == null)
                {
                    mTestCard.IPAddress = "0.0.0.0";
                }

                mTestCard.DHCP = (printerConfig.network.dhcpEnabled) ? "Enabled" : "Disabled";
                mTestCard.SmartCardOptions = "";
                // Contact text comes first, either 'Contact Station' or 'Contact'. Then come up to
                // two contactless names for codes 1 to 5 from the two encoder fields, each
                // preceded by a comma when text already exists. Example: a contact station with
                // codes 4 and 5 gives 'Contact Station,HF,LF', and code 4 alone with no contact
                // gives 'HF'.
                if (printerConfig.ContactStation == true)
                {
                    mTestCard.SmartCardOptions = "Contact Station";
                }
                else if (printerConfig.internalEncoder.contactEncode == true)
                {
                    mTestCard.SmartCardOptions = "Contact";
                }

                if ((printerConfig.internalEncoder.contactlessEncoder > 0) && (mTestCard.SmartCardOptions != null) && (mTestCard.SmartCardOptions.Length > 0))
                {
                    mTestCard.SmartCardOptions += ",";
                }

                switch (printerConfig.internalEncoder.contactlessEncoder)
                {
                    case 1:
                        mTestCard.SmartCardOptions += "Mifare";
                        break;
                    case 2:
                        mTestCard.SmartCardOptions += "Felica";
                        break;
                    case 3:
                        mTestCard.SmartCardOptions += "UHF";
                        break;
                    case 4:
                        mTestCard.SmartCardOptions += "HF";
                        break;
                    case 5:
                        mTestCard.SmartCardOptions += "LF";
                        break;
                    default:
                        break;
                }

                if ((printerConfig.internalEncoder.contactlessEncoder1 > 0) && (mTestCard.SmartCardOptions != null) && (mTestCard.SmartCardOptions.Length > 0))
                {
                    mTestCard.SmartCardOptions += ",";
                }

                switch (printerConfig.internalEncoder.contactlessEncoder1)
                {
                    case 1:
                        mTestCard.SmartCardOptions += "Mifare";
                        break;
                    case 2:
                        mTestCard.SmartCardOptions += "Felica";
                        break;
                    case 3:
                        mTestCard.SmartCardOptions += "UHF";
                        break;
                    case 4:
                        mTestCard.SmartCardOptions += "HF";
                        break;
                    case 5:
                        mTestCard.SmartCardOptions += "LF";
                        break;
                    default:
                        break;
                }

                if (mTestCard.SmartCardOptions.Length == 0)
                {
                    mTestCard.SmartCardOptions = "None";
                }

                // Every listed encoder type other than None prints 'Yes'.
                switch (mcaps.magEncoderType)
                {
                    case XMLParser.MagEncoderType.ISO:
                        mTestCard.MagEncoder = "Yes";
                        break;

                    case XMLParser.MagEncoderType.AAMVA:
                        mTestCard.MagEncoder = "Yes";
                        break;

                    case XMLParser.MagEncoderType.JIS:
                        mTestCard.MagEncoder = "Yes";
                        break;

                    case XMLParser.MagEncoderType.Custom:
                        mTestCard.MagEncoder = "Yes";
                        break;

                    case XMLParser.MagEncoderType.None:
                        mTestCard.MagEncoder = "No";
                        break;
                }

                // The ribbon name is the devmode's media type, upper-cased. For example,
                // DMMEDIA_HALF_YMCKO prints as '1/2 YMCKO'.
                mTestCard.RibbonDetect = MediaTypeToString((XMLParser.MediaType)((MainWindow)Application.Current.MainWindow).m_Devmode.dm.dmMediaType).ToUpper();
                
                mTestCard.CardCount = printerConfig.numCardsPrinted.ToString();

                mTestCard.bWirelessAvailable = mcaps.WirelessAvailable;

                // Without wireless, every wireless field is blank, and bWirelessAvailable passes
                // false to the card printer.
                if(mcaps.WirelessAvailable == true)
                {
                     mTestCard.WChannel = printerConfig.wireless.channel.ToString();
                     mTestCard.WDHCP = (printerConfig.wireless.dhcpEnabled) ? "Enabled" : "Disabled";
                     mTestCard.WSSID = printerConfig.wireless.ssid;
                     mTestCard.WSecurity = WirelessSecurityEnumToString(printerConfig.wireless.wirelessSecurity);
                     mTestCard.WIPAddress = printerConfig.wireless.ipAddress;
                }
                else
                {
                     mTestCard.WChannel = "";
                     mTestCard.WDHCP = "";
                     mTestCard.WSSID = "";
                     mTestCard.WSecurity = "";
                     mTestCard.WIPAddress = "";
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
            #endregion
        }
        /// <summary>
        /// Collects the card details first, then checks that the printer is idle or printing, then
        /// sends the details with the saved devmode file path. The detail queries run even when the
        /// status check then refuses the print. A return of 1 from PrintConfigurationCard counts as
        /// success.
        /// </summary>
        private void MnuPrintConfigCard_Click(object sender, RoutedEventArgs e)
        {
            int nRet = 0;
            GetConfigurationTestCardDetails();

            string sFilePath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";

            ZMGeneralStatus generalStatus = new ZMGeneralStatus();
            GetPrinterStatus(ref generalStatus);

            if ((generalStatus.status != ZMPrinterStatus.PRINTER_STATE_IDLE) && (generalStatus.status != ZMPrinterStatus.PRINTER_STATE_PRINTING))
            {
                MessageBox.Show((string)Properties.Resources.ResourceManager.GetString("IDS_ERROR1"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            nRet = JaguarInvoke.PrintConfigurationCard(((App)Application.Current).PrinterName, sFilePath, mTestCard.Model, mTestCard.SerialNo, mTestCard.FirmwareVersion,
                                                                                mTestCard.PHSerialNo, mTestCard.PHResistance, mTestCard.NetworkOptions, mTestCard.IPAddress,
                                                                                mTestCard.DHCP, mTestCard.MagEncoder, mTestCard.SmartCardOptions,
                                                                                mTestCard.RibbonDetect, mTestCard.CardCount, mTestCard.WIPAddress, mTestCard.WDHCP, mTestCard.WSSID, mTestCard.WSecurity, mTestCard.WChannel, mTestCard.bWirelessAvailable);
            if (nRet == 1)
                MessageBox.Show((string)Properties.Resources.ResourceManager.GetString("IDS_MSG_SENT__CONFIGURATION_TESTCARD_SUCCESS"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            else
                MessageBox.Show((string)Properties.Resources.ResourceManager.GetString("IDS_MSG_SENT__CONFIGURATION_TESTCARD_FAILED"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Source, destination and copies changes only recheck the Apply state; their values reach
        /// the devmode through Get_SetupPageValues on Apply.
        /// </summary>
        private void cmbCardSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void cmbCardDestination_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void sldCopies_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Releases mouse capture from btnMenu once the pointer leaves its bounds. The top limit is
        /// raised by the test-card button's Height, so moving from btnMenu up into a strip that
        /// tall keeps the capture. Example: with a Height of 30 and btnMenu 100 wide and 40 high,
        /// capture holds for x from 0 to 100 and y from -30 to 40. The single | evaluates every
        /// test but gives the same result as ||.
        /// </summary>
        private void btnMenu_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            double xPos, yPos;

            System.Windows.Point point = e.GetPosition((IInputElement)btnMenu);
            xPos = point.X;
            yPos = e.GetPosition((IInputElement)btnMenu).Y;

            if ((xPos < 0) | (yPos < -btnPrinttestCard.Height) | (xPos > btnMenu.ActualWidth) | (yPos > btnMenu.ActualHeight))
            {
                btnMenu.ReleaseMouseCapture();
            }
        }
        /// <summary>
        /// Queries the general status XML, parses it into generalStatus and returns true.
        /// </summary>
        public bool GetPrinterStatus(ref ZMGeneralStatus generalStatus)
        {
            StringBuilder buffXml = new StringBuilder(70240);
            String sXML = "";
            GeneralStatusParser parserStatus = new GeneralStatusParser();

            try
            {
                //Send Get Status Command
                JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "GetStatusGeneral", buffXml, 70240);
                sXML = buffXml.ToString();

                parserStatus.ParseXML(sXML, ref generalStatus);
            }
            catch (Exception)
            {
                // If the query or the parse throws, the status is forced to offline and false is
                // returned, so callers that read only generalStatus.status still refuse to print.
                generalStatus.status = ZMPrinterStatus.PRINTER_STATE_OFFLINE;
                return false;
            }
            return true;
        }
    }
}
