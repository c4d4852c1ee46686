using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using XMLParser;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;
using System.Text;
using System.Windows.Interop;
using PrintingPreferences.Communication;

namespace PrintingPreferences.Pages
{
    public partial class Setup : Page
    {
        /// <summary>
        /// Dialog control IDs; IDOK and IDAPPLY are passed to GetDlgItem together with the hosting
        /// preferences dialog's handle to find that dialog's OK and Apply buttons.
        /// </summary>
        const int IDOK = 1;		/* buttons */
        const int IDCANCEL = 2;
        const int IDAPPLY = 12321;
        /// <summary>
        /// Sending BM_CLICK to a button makes it act as if the user had clicked it; btnApply_Click
        /// sends it to the host dialog's Apply button after enabling that button.
        /// </summary>
        const int BM_CLICK = 0xF5;

        /// <summary>The window is being destroyed.</summary>
        const int WM_DESTROY = 0x0002;
        /// <summary>The window's nonclient area is being destroyed.
        /// The WM_NCDESTROY message is sent after the WM_DESTROY message. 
        /// It indicates that the nonclient area is being destroyed. 
        /// The HWND handle is still valid.</summary>
        const int WM_NCDESTROY = 0x0082;
        /// <summary>Begins the range of user messages.</summary>
        const int WM_USER = 0x400;


        /// <summary>
        /// SendMessage delivers a message synchronously and returns only after the target window
        /// has handled it, so the host dialog's Apply has finished before btnApply_Click goes on to
        /// its next step.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, uint msg, int wParam, IntPtr lParam);

        /// <summary>
        /// PostMessage only queues the message for the target window and returns at once, without
        /// waiting for it to be handled.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int PostMessage(IntPtr hWnd, uint msg, int wParam, IntPtr lParam);

        /// <summary>
        /// Returns the handle of a dialog's child control from its control ID, or a null handle
        /// when the dialog has no such control.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetDlgItem(IntPtr hWnd, int childID);

        /// <summary>
        /// Brings a top-level window to the foreground; btnApply_Click uses it so that focus
        /// returns to the preferences main window after its message box and the host dialog's
        /// Apply.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Enables or disables input to a window; the host dialog's Apply button is enabled this
        /// way so that the simulated click that follows takes effect.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool EnableWindow(IntPtr hWnd, bool bEnable);



        /// <summary>
        /// SERIAL NUMBERS
        /// 000YYWWUUUUU
        /// YY = Year
        /// WW = Week
        /// UUUUU = Unit Number within the week
        /// </summary>
        private string[] szPrefixes = { "000", "06A", "06C", "06J",
			"10A", "10C", "10J", "12A","12C", "12J","Z9J","C1J","C3J" };

        /// <summary>
        /// Field widths of a 32-bit packed serial number, listed from the lowest bits upward: Unit
        /// 13, Week 6, Year 6 and Prefix 7, which add up to 32. The attribute only records these
        /// widths; SerialNumberToString extracts each field with its own shift and mask, and those
        /// must stay in line with the widths given here.
        /// </summary>
        public struct ZXPSerialNumber
        {
            [BitfieldLength(13)]
            public UInt32 Unit;
            [BitfieldLength(6)]
            public UInt32 Week;
            [BitfieldLength(6)]
            public UInt32 Year;
            [BitfieldLength(7)]
            public UInt32 Prefix;
        };

        /// <summary>
        /// Marks a ZXPSerialNumber field with its width in bits. It may appear once per field, and
        /// it holds only the number passed to its constructor.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
        sealed class BitfieldLengthAttribute : Attribute
        {
            uint length;
            public BitfieldLengthAttribute(uint length)
            {
                this.length = length;
            }

            public uint Length
            {
                get { return length; }
            }
        }

        // global variables ...

        public Print_Type m_nFrontColor;
        /// <summary>
        /// Front and back Print_Type of the selected ribbon combination, paired with m_nFrontColor
        /// above. The ribbon list builders and cmbCombination_SelectionChanged write both fields;
        /// Get_SetupPageValues copies them into the devmode, and btnPrintFrontOnBack_Click reads
        /// them to move the colors between sides.
        /// </summary>
        public Print_Type m_nBackColor;
        /// <summary>
        /// Mono color number from SaveRibbonCombinations: 0 by default, 1 to 7 for the colored
        /// monochrome ribbons, or the combination index for KDYN and black wax.
        /// </summary>
        public int nMonoColor;
        /// <summary>
        /// Sides the page is set to print. LoadRotateOptions uses it to decide which rotation items
        /// to offer, and the ribbon list builders use it to choose between single-side and duplex
        /// combinations.
        /// </summary>
        public PrintSide m_PrintSide;
        public DestinationTypeEnum m_Destination;
        /// <summary>
        /// Card source as a zero-based combo index, equal to dmDefaultSource minus 256.
        /// btnApply_Click compares it with the current selection to decide whether to send a feeder
        /// mode to the printer, and updates it only after that send succeeds.
        /// </summary>
        public int m_Source;
        /// <summary>
        /// Raw dmOrientation taken from the devmode; a value of 1 selects combo index 0, and any
        /// other value selects index 1.
        /// </summary>
        public int m_Orientation;
        public int m_nCopies;
        public RotationEnum m_FrontRotation;
        public RotationEnum m_BackRotation;
        /// <summary>
        /// Working devmode. Fill_SetupPage replaces it with the main window's m_Devmode, the click
        /// handlers update its front-on-back flag and its colors, and btnApply_Click fills it from
        /// the controls before copying chosen fields into the main window's devmode.
        /// </summary>
        private TelvoTixDevMode pDevmode;
        /// <summary>
        /// Filled by GetConfigurationTestCardDetails and passed field by field to the configuration
        /// card print call.
        /// </summary>
        private ConfigurationTestCard mTestCard;
        /// <summary>
        /// Snapshot of the control values taken by GetPageValues; UpdateApplyBtnStatus compares the
        /// live controls against it to decide whether Apply is enabled.
        /// </summary>
        private SetupPageControls PageControl;
        /// <summary>
        /// Handles of the host dialog's OK and Apply buttons, looked up again on each
        /// Fill_SetupPage. btnApply_Click enables and clicks the Apply handle when no feeder-mode
        /// change was sent.
        /// </summary>
        IntPtr ptrOK;
        IntPtr ptrApply;
/// <summary>
/// Whether the printer reports a magnetic encoder; on a duplex printer the print-front-on-back
/// option is enabled only when this is true.
/// </summary>
public bool m_bMagEncoderAvail;

/// <summary>
/// Order matters here: the page is filled from the devmode first, GetPageValues then takes the
/// baseline from the filled controls, and only after that is Apply disabled, because handlers that
/// run while filling can enable it. Taking the baseline any earlier would make the loaded values
/// count as unsaved changes.
/// </summary>
public Setup()
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Constructor - Enter");
            InitializeComponent();

            // Gives pDevmode a value before any handler can run; Fill_SetupPage replaces it with
            // the main window's devmode.
            pDevmode = new TelvoTixDevMode();
            // Setting a selection here can raise the SelectionChanged handlers, which redraw the
            // preview and recheck Apply before the page has been filled.
            cmbOrientation.SelectedIndex = 0; // ie initialization!
            cmbRotate.SelectedIndex = 0;  // ie initialization!
            nMonoColor = 0;               // ie initialization!
            m_bMagEncoderAvail = false;   // ie initialization!
            Fill_SetupPage();
            GetPageValues();
            btnApply.IsEnabled = false;
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Constructor - Exit");
        }

        
/// <summary>
/// Records the current control values as the baseline for UpdateApplyBtnStatus. It is called after
/// the page is filled and after a successful Apply, so Apply stays disabled until the user changes
/// a control again. A checkbox whose IsChecked is null counts as unchecked, and the copies slider
/// is truncated to an int.
/// </summary>
public void GetPageValues()
        {
            PageControl.Orientation = cmbOrientation.SelectedIndex;
            PageControl.PrintonBothSide = (btnPrintOnBoth.IsChecked == true) ? true : false;
            PageControl.Rotate180 = cmbRotate.SelectedIndex;
            PageControl.Copies = (int)sldCopies.Value;
            PageControl.PrintandEncodeSameSide = (btnPrintFrontOnBack.IsChecked == true) ? true : false;
            PageControl.CardSource = cmbCardSource.SelectedIndex;
            PageControl.CardDestination = cmbCardDestination.SelectedIndex;
            PageControl.RibbonCombination = cmbCombination.SelectedIndex;
        }

/// <summary>
/// Enables Apply when any control differs from the snapshot taken by GetPageValues, and disables it
/// again once they all match, so undoing an edit greys the button. Each control is tested for null
/// so the method can run from handlers raised before every named control exists. Example: with a
/// snapshot of 1 copy, moving the slider to 3 enables Apply, and moving it back to 1 with nothing
/// else changed disables it.
/// </summary>
public void UpdateApplyBtnStatus()
        {
            bool bStatus = false;

            if (PageControl.Orientation != cmbOrientation.SelectedIndex)
            {
                bStatus = true;
            }
            if (btnPrintOnBoth != null)
            {
                // The conditional applies to the result of the whole comparison, so the test is
                // simply whether the stored flag differs from the checkbox state.
                if (PageControl.PrintonBothSide != (btnPrintOnBoth.IsChecked == true) ? true : false)
                {
                    bStatus = true;
                }
            }
            if (cmbRotate != null)
            {
                if (PageControl.Rotate180 != cmbRotate.SelectedIndex)
                {
                    bStatus = true;
                }
            }

            if (sldCopies != null)
            {
                // The slider value is truncated to an int before the comparison, the same way
                // GetPageValues stored it, so a value of 2.7 compares as 2.
                if (PageControl.Copies != (int)sldCopies.Value)
                {
                    bStatus = true;
                }
            }

            if (btnPrintFrontOnBack != null)
            {
                if (PageControl.PrintandEncodeSameSide != (btnPrintFrontOnBack.IsChecked == true) ? true : false)
                {
                    bStatus = true;
                }
            }
            if (cmbCardSource != null)
            {
                if (PageControl.CardSource != cmbCardSource.SelectedIndex)
                {
                    bStatus = true;
                }
            }
            if (cmbCardDestination != null)
            {
                if (PageControl.CardDestination != cmbCardDestination.SelectedIndex)
                {
                    bStatus = true;
                }
            }
            if (cmbCombination != null)
            {
                if (PageControl.RibbonCombination != cmbCombination.SelectedIndex)
                {
                    bStatus = true;
                }
            }
            if (btnApply != null)
            {
                btnApply.IsEnabled = (bStatus == true) ? true : false;
            }
        }


/// <summary>
/// Loads everything the page shows from the main window's devmode and from printer queries. It can
/// run more than once: the constructor calls it, and the advanced settings links call it again to
/// reload the page. It does not retake the Apply baseline; the constructor does that afterwards.
/// </summary>
public void Fill_SetupPage()
        {
            // A single 70240-character buffer is reused for both printer queries, and its capacity
            // is passed as the largest length a query may write.
            StringBuilder szXmlData = new StringBuilder(70240);
            String szXml = "";
            String szReturnXml = "";
            PrinterIDInfo sPrinterInfo = new PrinterIDInfo();
            SetPrinterID setPrinterID = new SetPrinterID();
            int nStatus = 0;
            int nRemaining = 0;

            // Looks up the host dialog's OK and Apply buttons; the handles stay in fields for
            // btnApply_Click.
            ptrOK = GetDlgItem(((App)System.Windows.Application.Current).PreferenceWindowHandle, IDOK);
            ptrApply = GetDlgItem(((App)System.Windows.Application.Current).PreferenceWindowHandle, IDAPPLY);
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Fill_SetupPage - Enter");

               // If the printer isn't duplex, disable the print on back/both side
            if (((MainWindow)System.Windows.Application.Current.MainWindow).printSide != PrinterSides.kPS_Duplex)
            {
                    // On a printer that cannot print both sides, neither the both-sides option nor
                    // front-on-back can be chosen. On a duplex printer only the both-sides box is
                    // enabled here, and front-on-back is decided further down.
                    btnPrintOnBoth.IsEnabled = false;
                    btnPrintFrontOnBack.IsEnabled = false;
            }
            else
            {
                    btnPrintOnBoth.IsEnabled = true;
                }


            // Takes the main window's devmode as the working devmode and copies its fields into
            // members, which the later steps read.
            pDevmode = ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode;
            m_PrintSide = pDevmode.printSide;
            m_nFrontColor = pDevmode.frontColor;
            m_nBackColor = pDevmode.backColor;
            m_Destination = pDevmode.destination;
            // The devmode stores the source with 256 added, so subtracting 256 gives the combo
            // index; for example 257 becomes 1. Get_SetupPageValues adds the 256 back when saving.
            m_Source = (int)pDevmode.dm.dmDefaultSource - 256;
            m_Orientation = (int)pDevmode.dm.dmOrientation;
            m_nCopies = (int)pDevmode.dm.dmCopies;
            m_FrontRotation = pDevmode.frontRotation;
            m_BackRotation = pDevmode.backRotation;
            // Queried once per fill; btnPrintOnBoth_Click reuses the stored result instead of
            // asking again.
            m_bMagEncoderAvail = ((MainWindow)System.Windows.Application.Current.MainWindow).IsMagEncoderAvail();

            // A duplex devmode checks both-sides and disables front-on-back, since the page never
            // combines the two. Otherwise front-on-back is enabled only on a duplex printer that
            // has a magnetic encoder; on a printer without duplex it stays disabled from the step
            // above.
            if (m_PrintSide == PrintSide.kPS_Duplex)
            {
                btnPrintOnBoth.IsChecked = true;
                btnPrintFrontOnBack.IsEnabled = false;
            }
            else
            {
                btnPrintOnBoth.IsChecked = false;

                if (((MainWindow)System.Windows.Application.Current.MainWindow).printSide == PrinterSides.kPS_Duplex)
                {
                    if (m_bMagEncoderAvail)
                    {
                        btnPrintFrontOnBack.IsEnabled = true;
                    }
                    else
                    {
                        btnPrintFrontOnBack.IsEnabled = false;
                    }
                }


            }

            // Ribbons in this list hide the images-remaining panel, and every other ribbon shows
            // it. That visibility later decides whether the ribbon status is queried at all.
            MediaType media_type = (MediaType)pDevmode.dm.dmMediaType;

            if ((media_type == MediaType.MT_WAX_BLACK)
                || (media_type == MediaType.MT_K)
                || (media_type == MediaType.MT_MONO_MAXXUM_K)
                || (media_type == MediaType.MT_MONO_MAXXUM_BLUE)
                || (media_type == MediaType.MT_MONO_KDYN)
                || (media_type == MediaType.MT_MONO_MAXXUM_GOLD)
                || (media_type == MediaType.MT_MONO_MAXXUM_GRAY)
                || (media_type == MediaType.MT_MONO_MAXXUM_GREEN)
                || (media_type == MediaType.MT_MONO_MAXXUM_RED)
                || (media_type == MediaType.MT_MONO_MAXXUM_SILVER)
                || (media_type == MediaType.MT_MONO_MAXXUM_WHITE)
                || (media_type == MediaType.MT_OVERLAY_HOLOGRAM))
            {
                PanelImagesRemaining.Visibility = Visibility.Hidden;
            }
            else
            {
                PanelImagesRemaining.Visibility = Visibility.Visible;
            }

            // A dmOrientation of 1 maps to combo index 0 and any other value to index 1;
            // Get_SetupPageValues writes index plus one, so index 1 is saved as 2.
            if (m_Orientation == 1)
                cmbOrientation.SelectedIndex = 0;
            else
                cmbOrientation.SelectedIndex = 1;

            if (pDevmode.printFrontOnBackSide == true)
                btnPrintFrontOnBack.IsChecked = true;
            else
                btnPrintFrontOnBack.IsChecked = false;

            // Rebuilds the rotation list for m_PrintSide and resets it to None before the stored
            // rotation is selected below.
            LoadRotateOptions();

            // Picks the rotation index from the stored rotations, and the first match wins. A
            // one-sided front job with the front at 180 selects 1, which is Front in the simplex
            // list; a back-only job with the back at 180 also selects 1, which is Back in that
            // list. For duplex, 0/0 gives None, 180/180 gives Both, 180/0 gives Front and 0/180
            // gives Back. If nothing matches, the None set by LoadRotateOptions stays.
            if ((m_FrontRotation == RotationEnum.ROTATION_180 && m_PrintSide == PrintSide.kPS_Simplex))
            { cmbRotate.SelectedIndex = 1; }
            else if ((m_BackRotation == RotationEnum.ROTATION_180 && m_PrintSide == PrintSide.kPS_SimplexBack))
            { cmbRotate.SelectedIndex = 1; }
            else if ((m_FrontRotation == RotationEnum.ROTATION_0 && m_BackRotation == RotationEnum.ROTATION_0))
            { cmbRotate.SelectedIndex = 0; }
            else if ((m_FrontRotation == RotationEnum.ROTATION_180 && m_BackRotation == RotationEnum.ROTATION_180))
            { cmbRotate.SelectedIndex= 3; }
            else if ((m_FrontRotation == RotationEnum.ROTATION_180 && m_BackRotation == RotationEnum.ROTATION_0))
            { cmbRotate.SelectedIndex= 1; }
            else if ((m_FrontRotation == RotationEnum.ROTATION_0 && m_BackRotation == RotationEnum.ROTATION_180))
            { cmbRotate.SelectedIndex= 2; }

            // Selects the card source directly by the index derived from dmDefaultSource.
            cmbCardSource.SelectedIndex = m_Source;

            // The destination items are rebuilt on every fill because Reject tray is added only
            // for some models. Without it, Leave in printer moves to index 1, which is why
            // destinations are selected and saved by their text, not by their index.
            cmbCardDestination.Items.Clear();

            cmbCardDestination.Items.Add("Output hopper");
            // Queries the printer ID into the shared buffer. Reject tray is offered only when a
            // model string was parsed and it does not contain the model name tested below, so a
            // printer whose model is unknown gets no Reject tray.
            JaguarInvoke.GetXML(((App)System.Windows.Application.Current).PrinterName, "Get Printer ID", szXmlData, (uint)szXmlData.Capacity);
            {
                szXml = szXmlData.ToString();
                setPrinterID.GetPrinterIDInformation(szXml, ref sPrinterInfo);
                {
                    if ( (sPrinterInfo.model != null) && (sPrinterInfo.model.Contains("ZC100") == false) )
                    { 
                      cmbCardDestination.Items.Add("Reject tray");
                     }
                }
            }

            cmbCardDestination.Items.Add("Leave in printer");
            // Selects the destination by its text; for any other enum value the current selection
            // is left as it is.
            switch (m_Destination)
            {
                case DestinationTypeEnum.DT_OUTPUT_HOPPER:
                    cmbCardDestination.SelectedValue = "Output hopper";
                    break;
                case DestinationTypeEnum.DT_REJECT_HOPPER:
                    cmbCardDestination.SelectedValue = "Reject tray";
                    break;
                case DestinationTypeEnum.DT_LEAVE_IN_PRINTER:
                    cmbCardDestination.SelectedValue = "Leave in printer";
                    break;
                default:
                    break;
            }

            sldCopies.Value = m_nCopies;

            // Get the ribbon detected.
            controlRibbon.RibbonValue = MediaTypeToString((MediaType)pDevmode.dm.dmMediaType);
            // When the front-on-back flag is set, the list is built by the front-on-back form,
            // which receives the devmode colors in swapped order. Either builder sets
            // m_nFrontColor and m_nBackColor to the pair that matches the item it selects.
            if (pDevmode.printFrontOnBackSide == false)
            {
                InitRibbonCombination((MediaType)pDevmode.dm.dmMediaType, m_PrintSide, m_nFrontColor, m_nBackColor);
            }
            else
            {
                /* Because the front and back are inversed while printing on back */
                InitRibbonCombinationFrontOnBack((MediaType)pDevmode.dm.dmMediaType, m_PrintSide, m_nBackColor, m_nFrontColor);
            }

            // The status is queried only while the panel is shown. ParseRibbonStatus puts the
            // total into nStatus and the remaining count into nRemaining; for example 250 and 180
            // fill the bar to 180 of 250 and show 180 out of 250. szXml is reused as one of the
            // parse outputs.
            if (PanelImagesRemaining.Visibility == Visibility.Visible)
            {
                // The status reply overwrites the buffer that held the printer ID reply earlier.
                JaguarInvoke.GetXMLWithType(((App)System.Windows.Application.Current).PrinterName, "Get Status", 6, szXmlData, (uint)szXmlData.Capacity, "Get Status");
                szReturnXml = szXmlData.ToString();
                JaguarInvoke.OutputDebugString(szReturnXml);
                MediaCapabilitiesXMLParser.ParseRibbonStatus(szReturnXml, ref nStatus, ref nRemaining, ref szXml);
                pbarImageRemaining.Minimum = 0;
                pbarImageRemaining.Maximum = (double)nStatus;
                pbarImageRemaining.Value = nRemaining;
                pbarImageRemaining.Foreground = new SolidColorBrush(Color.FromRgb(0x00, 0x82, 0x00));
                txtImageRemaining.Text = nRemaining.ToString() + " out of " + nStatus.ToString();
            }
            // Redraws the preview only once every control it reads has been set.
            RotateImage();

            //Launch the Thread status. A finished thread cannot be started again, so a stopped one
            // is replaced by a new one first.
            if (((MainWindow)System.Windows.Application.Current.MainWindow).ThStatus.ThreadState == System.Threading.ThreadState.Stopped)
                ((MainWindow)System.Windows.Application.Current.MainWindow).ThStatus = new System.Threading.Thread(new System.Threading.ThreadStart(((MainWindow)System.Windows.Application.Current.MainWindow).UpdateStatus));
            // Starts the status thread only if it has not run yet, so filling the page again does
            // not start it a second time.
            if (((MainWindow)System.Windows.Application.Current.MainWindow).ThStatus.ThreadState == System.Threading.ThreadState.Unstarted)
            {
                ((MainWindow)System.Windows.Application.Current.MainWindow).ThStatus.Start();
            }

            // If print driver security is set to allow sub settings to be visible
            if ((((MainWindow)System.Windows.Application.Current.MainWindow).nSecurity & 0x1) == 0x1)
            {
                // Both the 0x1 and the 0x4 bits of nSecurity must be set for the two advanced
                // settings links to be enabled. Enabled links get the blue link color and disabled
                // ones are shown in gray.
                if ((((MainWindow)System.Windows.Application.Current.MainWindow).nSecurity & 0x4) == 0x4)
                {
                    hprAdvancedSettings1.IsEnabled = true;
                    hprAdvancedSettings1.Foreground = new SolidColorBrush(Color.FromRgb(0, 124, 176));
                    hprAdvancedSettings2.IsEnabled = true;
                    hprAdvancedSettings2.Foreground = new SolidColorBrush(Color.FromRgb(0, 124, 176));
                }
                else
                {
                    hprAdvancedSettings1.IsEnabled = false;
                    hprAdvancedSettings1.Foreground = System.Windows.Media.Brushes.Gray;
                    hprAdvancedSettings2.IsEnabled = false;
                    hprAdvancedSettings2.Foreground = System.Windows.Media.Brushes.Gray;
                }
            }
            else
            {
                hprAdvancedSettings1.IsEnabled = false;
                hprAdvancedSettings1.Foreground = System.Windows.Media.Brushes.Gray;
                hprAdvancedSettings2.IsEnabled = false;
                hprAdvancedSettings2.Foreground = System.Windows.Media.Brushes.Gray;
            }

            // The print quality link depends only on the 0x80 bit, separately from the bits tested
            // above.
            if ((((MainWindow)System.Windows.Application.Current.MainWindow).nSecurity & 0x80) == 0x80)
            {
                hprPrintQuality.IsEnabled = true;
                hprPrintQuality.Foreground = new SolidColorBrush(Color.FromRgb(0, 124, 176));

            }
            else
            {
                hprPrintQuality.IsEnabled = false;
                hprPrintQuality.Foreground = System.Windows.Media.Brushes.Gray;
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Fill_SetupPage - Exit");
        }
/// <summary>
/// Refreshes the images-remaining bar and its text from the main window's nInitialSize and
/// nPanelRemaining. BeginInvoke queues the work on the application dispatcher and returns at once,
/// so this method can be called from a thread other than the UI thread; the panel check is made
/// when the queued work runs.
/// </summary>
public void UpdateInformationDetails()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Does nothing while the panel is hidden, which Fill_SetupPage decides from the
                // ribbon type.
                if (PanelImagesRemaining.Visibility == Visibility.Visible)
                {
                    JaguarInvoke.OutputDebugString("PrintingPreferences - UpdateInformationDetails- enter");
                    pbarImageRemaining.Minimum = 0;
                    pbarImageRemaining.Maximum = (double)((MainWindow)System.Windows.Application.Current.MainWindow).nInitialSize;
                    JaguarInvoke.OutputDebugString(((MainWindow)System.Windows.Application.Current.MainWindow).nInitialSize.ToString());
                    pbarImageRemaining.Value = (double)((MainWindow)System.Windows.Application.Current.MainWindow).nPanelRemaining;
                    pbarImageRemaining.Foreground = new SolidColorBrush(Color.FromRgb(0x00, 0x82, 0x00));
                    JaguarInvoke.OutputDebugString(((MainWindow)System.Windows.Application.Current.MainWindow).nPanelRemaining.ToString());
                    txtImageRemaining.Text = ((MainWindow)System.Windows.Application.Current.MainWindow).nPanelRemaining.ToString() + " out of " + ((MainWindow)System.Windows.Application.Current.MainWindow).nInitialSize.ToString();
                    JaguarInvoke.OutputDebugString("PrintingPreferences - UpdateInformationDetails - exit");
                }
            }));
        }

/// <summary>
/// Rebuilds the rotation choices for m_PrintSide: duplex gets None, Front, Back and Both, simplex
/// gets None and Front, and back-only gets None and Back, while any other side keeps the current
/// items. The selection is always reset to None, so callers that want to keep a rotation must
/// select it again afterwards, as Fill_SetupPage does. Get_SetupPageValues and RotateImage match
/// these item texts literally.
/// </summary>
public void LoadRotateOptions()
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - LoadRotateOptions - Enter");
                // If the printer isn't setup for duplex printing, the user won't have any
                // options regarding printing the back of the card.
            if (m_PrintSide == PrintSide.kPS_Duplex )
            {
                cmbRotate.Items.Clear();
                cmbRotate.Items.Add("None");               // 0
                cmbRotate.Items.Add("Front");              // see Get_SetupPageValues Rotate case strings!
                cmbRotate.Items.Add("Back");
                cmbRotate.Items.Add("Both");               // 3
            }
            else if (m_PrintSide == PrintSide.kPS_Simplex)
            {
                cmbRotate.Items.Clear();
                cmbRotate.Items.Add("None");
                cmbRotate.Items.Add("Front");
            }
            else if (m_PrintSide == PrintSide.kPS_SimplexBack)
            {
                cmbRotate.Items.Clear();
                cmbRotate.Items.Add("None");
                cmbRotate.Items.Add("Back");
            }

            cmbRotate.SelectedIndex = 0;
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - LoadRotateOptions - Exit");
        }

/// <summary>
/// Writes the page's controls into the given devmode and always returns true. Where list positions
/// vary, values are mapped by item text, so index 1 of the rotation list means Front or Back
/// depending on which list LoadRotateOptions built.
/// </summary>
public bool Get_SetupPageValues(ref TelvoTixDevMode devmode)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Get_SetupPageValues - Enter");

            // Saves the combo index plus one: index 0 becomes 1 and index 1 becomes 2, the reverse
            // of the mapping in Fill_SetupPage.
            devmode.dm.dmOrientation = (short)(cmbOrientation.SelectedIndex + 1);

            // With no rotation selected the value is null, no case matches, and the devmode
            // rotations are left unchanged.
            string szRotate = (string)(cmbRotate.SelectedValue);
            switch(szRotate)
            {
                case "None":         // 0                                                                         
                    {
                        devmode.frontRotation = RotationEnum.ROTATION_0;
                        devmode.backRotation = RotationEnum.ROTATION_0;
                    }
                    break;
                case "Front":        // 1
                    {
                        devmode.frontRotation = RotationEnum.ROTATION_180;
                        devmode.backRotation = RotationEnum.ROTATION_0;
                    }
                    break;
                case "Back":         // 2
                    {
                        devmode.frontRotation = RotationEnum.ROTATION_0;
                        devmode.backRotation = RotationEnum.ROTATION_180;
                    }
                    break;
                case "Both":         // 3
                    {
                        devmode.frontRotation = RotationEnum.ROTATION_180;
                        devmode.backRotation = RotationEnum.ROTATION_180;
                    }
                    break;
            }

            // The side is decided from the devmode's existing front-on-back flag, which the click
            // handlers keep current, before that flag is rewritten from the checkbox further down.
            if (btnPrintOnBoth.IsChecked == true)
            {
                devmode.printSide = PrintSide.kPS_Duplex;
            }
            else if ( devmode.printFrontOnBackSide == true)
            {
                devmode.printSide = PrintSide.kPS_SimplexBack;
            }
            else
            {
                devmode.printSide = PrintSide.kPS_Simplex;
            }

            // Adds the 256 back to the index; for example index 1 becomes 257.
            devmode.dm.dmDefaultSource = (short)(cmbCardSource.SelectedIndex + 256);

            // Matched by text because the destination list may lack Reject tray; a null or
            // unmatched value leaves the destination unchanged.
            string szCardSource = (string)(cmbCardDestination.SelectedValue);
            switch (szCardSource)
            {
                case "Output hopper":                        // 0
                    {
                            devmode.destination = DestinationTypeEnum.DT_OUTPUT_HOPPER;
                    }
                    break;
                case "Reject tray":                    // 1
                    {
                            devmode.destination = DestinationTypeEnum.DT_REJECT_HOPPER;
                    }
                    break;
                case "Leave in printer":                        // 2
                    {
                            devmode.destination = DestinationTypeEnum.DT_LEAVE_IN_PRINTER;
                    }
                    break;
            }
            
            // The slider value is truncated to a short, so 2.9 is saved as 2.
            devmode.dm.dmCopies = (short)sldCopies.Value;
            sldCopies.Value = sldCopies.Value;

            if (btnPrintFrontOnBack.IsChecked == true)
            {
                devmode.printFrontOnBackSide = true;
            }
            else
            {
                devmode.printFrontOnBackSide = false;
            }

            // The colors come from the fields kept in step with the ribbon combination list, not
            // from the list itself.
            devmode.frontColor = m_nFrontColor;
            devmode.backColor  = m_nBackColor;
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Get_SetupPageValues - Exit");
            return true;
        }

/// <summary>
/// Puts the page controls back to fixed defaults without saving: orientation index 1, both sides on
/// a duplex printer and front only otherwise, front-on-back off, no rotation, one copy, source
/// index 1 and the first destination. The default colors, YMC front and K back, go to
/// InitRibbonCombination, which selects the item that matches them or its fallback item. Apply must
/// still be pressed to keep the result.
/// </summary>
public bool RestoreDefaultvalues()
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - RestoreDefaultvalues - Enter");
            cmbOrientation.SelectedIndex = 1;   // ie default
            // The both-sides default follows what the printer can do, and m_PrintSide is set to
            // match so that the ribbon and rotation lists below are built for that side.
            if (((MainWindow)System.Windows.Application.Current.MainWindow).printSide == PrinterSides.kPS_Duplex)
            {
                btnPrintOnBoth.IsChecked = true;
                btnPrintOnBoth.IsEnabled = true;
                m_PrintSide = PrintSide.kPS_Duplex;
            }
            else
            {
                btnPrintOnBoth.IsChecked = false;
                btnPrintOnBoth.IsEnabled = false;
                m_PrintSide = PrintSide.kPS_Simplex;
            }

            btnPrintFrontOnBack.IsEnabled = false;
            btnPrintFrontOnBack.IsChecked = false;
            // The working devmode's flag is cleared as well, because the ribbon code and
            // Get_SetupPageValues read the flag rather than the checkbox.
            pDevmode.printFrontOnBackSide = false;

            cmbRotate.SelectedIndex = 0;   // ie default
            sldCopies.Value = 1;                 // ie default
            cmbCardSource.SelectedIndex = 1;     // ie default

            cmbCardDestination.SelectedIndex = 0;     // ie default


            m_nFrontColor = Print_Type.kPT_YMC;
            m_nBackColor = Print_Type.kPT_K_c;

            // Example: for a YMCKO ribbon on a duplex printer, the front color YMC matches neither
            // YMCKO nor YMCO, so the fallback item YMCO Front / K Back at index 1 is selected.
            InitRibbonCombination((MediaType)pDevmode.dm.dmMediaType, m_PrintSide, m_nFrontColor, m_nBackColor);

            // Runs after m_PrintSide has changed so the rotation items fit the new side; this
            // resets the rotation to None once more.
            LoadRotateOptions();
            RotateImage();

            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - RestoreDefaultvalues - Exit");
            return true;
        }


        /// <summary>
        /// Opens the button's context menu directly below the button on a normal left click.
        /// </summary>
        private void btnPrinttestCard_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrinttestCard_Click - Enter");
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = (sender as Button);
            (sender as Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            (sender as Button).ContextMenu.IsOpen = true;
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrinttestCard_Click - Exit");
        }

        /// <summary>
        /// Opens the advanced printer settings through the main window, then fills the page again
        /// from the main window's devmode so that values changed there show up here.
        /// </summary>
        private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Hyperlink_Click - Enter");
            ((MainWindow)System.Windows.Application.Current.MainWindow).LaunchAdvancedSettings("Printer Settings");
            Fill_SetupPage();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - Hyperlink_Click - Exit");
        }

        /// <summary>
        /// Same steps as Hyperlink_Click, for the second advanced settings link.
        /// </summary>
        private void hprAdvancedSettings2_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - hprAdvancedSettings2_Click - Enter");
            ((MainWindow)System.Windows.Application.Current.MainWindow).LaunchAdvancedSettings("Printer Settings");
            Fill_SetupPage();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - hprAdvancedSettings2_Click - Exit");
        }

        /// <summary>
        /// True only for the color ribbon types listed; every other media type, including all the
        /// monochrome and overlay types, gives false.
        /// </summary>
        public bool isColor()
        {
            MediaType media_type = (MediaType)pDevmode.dm.dmMediaType;

            if ((media_type == MediaType.MT_YMCK)
                || (media_type == MediaType.MT_YMC)
                || (media_type == MediaType.MT_YMCKK)
                || (media_type == MediaType.MT_YMCUCK)
                || (media_type == MediaType.MT_YMCKO)
                || (media_type == MediaType.MT_YMCKOK)
                || (media_type == MediaType.MT_YMCUVK)
                || (media_type == MediaType.MT_YMCKI)
                || (media_type == MediaType.MT_YMCKKI)
                || (media_type == MediaType.MT_YMCKH)
                || (media_type == MediaType.MT_1SH_YMCKO)
                || (media_type == MediaType.MT_1SH_YMCKOKHO)
                || (media_type == MediaType.MT_YMCKOO)
                || (media_type == MediaType.MT_YMCPKO)
                || (media_type == MediaType.MT_SDYMCKO)
                || (media_type == MediaType.MT_YMCKLL)
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Chooses which image quality page to open from the main window's devmode colors: if
        /// either the front or the back color has both low bits set, the Black Extraction page
        /// opens, and otherwise the Information page. Example: a value of 7 gives 7 &amp; 3 = 3 and
        /// selects Black Extraction, while 5 gives 1 and selects Information.
        /// </summary>
        private void hprPrintQuality_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - hprPrintQuality_Click - Enter");

            if ((((int)((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.frontColor & 0x3) == 0x3) ||
                (((int)((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.backColor & 0x3) == 0x3))
            {
                ((MainWindow)System.Windows.Application.Current.MainWindow).LaunchImageQuality("Black Extraction");
            }
            else
            {
                ((MainWindow)System.Windows.Application.Current.MainWindow).LaunchImageQuality("Information");
            }

            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - hprPrintQuality_Click - Exit");
        }

        /// <summary>
        /// Updates the preview for the current orientation, rotation and side options. Orientation
        /// index 1 works on the landscape images ImgFront and ImgBack, and any other index works on
        /// the portrait pair. Each image then rotates about its center, and its visibility and
        /// artwork follow the side options: with front-on-back the front artwork moves to the back
        /// image, and with both sides also on, the back artwork moves to the front image.
        /// </summary>
        public void RotateImage()
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - RotateImage - Enter");
            if (cmbOrientation.SelectedIndex == 1)
            {
                // An origin of 0.5, 0.5 is the center of the element, so the 180 degree turns
                // below spin each image in place.
                ImgFront.RenderTransformOrigin = new Point(0.5, 0.5);
                ImgBack.RenderTransformOrigin = new Point(0.5, 0.5);

                // A null or unmatched rotation leaves the existing transforms in place.
                string szRotate = (string)cmbRotate.SelectedValue;
            switch(szRotate)
                {
                    case "None":         // 0                                                                         
                        {
                            RotateTransform rt_front = new RotateTransform(0);
                            ImgFront.RenderTransform = rt_front;
                            RotateTransform rt_back = new RotateTransform(0);
                            ImgBack.RenderTransform = rt_back;
                        }
                        break;
                    case "Front":        // 1
                        {
                            RotateTransform rt_back = new RotateTransform(0);
                            ImgBack.RenderTransform = rt_back;
                            rt_back = new RotateTransform(180);
                            ImgFront.RenderTransform = rt_back;
                        }
                        break;
                    case "Back":         // 2
                        {
                            RotateTransform rt_front = new RotateTransform(0);
                            ImgFront.RenderTransform = rt_front;
                            rt_front = new RotateTransform(180);
                            ImgBack.RenderTransform = rt_front;
                        }
                        break;
                    case "Both":         // 3
                        {
                            // One transform instance is shared by both images, and both turn by
                            // the same 180 degrees.
                            RotateTransform rt = new RotateTransform(180);
                            ImgFront.RenderTransform = rt;
                            ImgBack.RenderTransform = rt;
                        }
                        break;
                }

                //Draw the image in landscape
                if (btnPrintOnBoth.IsChecked == false)
                {
                    // Only one side is printed: with front-on-back the front artwork is shown in
                    // the back image and the front image is hidden; otherwise the front image
                    // alone is shown.
                    if (btnPrintFrontOnBack.IsChecked == true)
                    {
                        ImgBack.Visibility = Visibility.Visible;
                        ImgBack.Source = new BitmapImage(new Uri(@"/Images/Front.png", UriKind.Relative));
                        ImgFront.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        ImgFront.Visibility = Visibility.Visible;
                        ImgFront.Source = new BitmapImage(new Uri(@"/Images/Front.png", UriKind.Relative));
                        ImgBack.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // Both sides are printed: with front-on-back the two artworks trade places,
                    // with the front artwork in the back image and the back artwork in the front
                    // image.
                    if (btnPrintFrontOnBack.IsChecked == true)
                    {
                        ImgBack.Visibility = Visibility.Visible;
                        ImgBack.Source = new BitmapImage(new Uri(@"/Images/Front.png", UriKind.Relative));
                        ImgFront.Visibility = Visibility.Visible;
                        ImgFront.Source = new BitmapImage(new Uri(@"/Images/Back.png", UriKind.Relative));
                    }
                    else
                    {
                        ImgFront.Visibility = Visibility.Visible;
                        ImgFront.Source = new BitmapImage(new Uri(@"/Images/Front.png", UriKind.Relative));
                        ImgBack.Visibility = Visibility.Visible;
                        ImgBack.Source = new BitmapImage(new Uri(@"/Images/Back.png", UriKind.Relative));

                    }

                }

            }
            else
            {
                // Same steps as the landscape branch, applied to the portrait images and the
                // portrait artwork.
                ImgFrontPortrait.RenderTransformOrigin = new Point(0.5, 0.5);
                ImgBackPortrait.RenderTransformOrigin = new Point(0.5, 0.5);

                string szRotate = (string)cmbRotate.SelectedValue;
            switch(szRotate)
                {
                    case "None":         // 0                                                                         
                        {
                            RotateTransform rt_front = new RotateTransform(0);
                            ImgFrontPortrait.RenderTransform = rt_front;
                            RotateTransform rt_back = new RotateTransform(0);
                            ImgBackPortrait.RenderTransform = rt_back;
                        }
                        break;
                    case "Front":        // 1
                        {
                            RotateTransform rt_back = new RotateTransform(0);
                            ImgBackPortrait.RenderTransform = rt_back;
                            rt_back = new RotateTransform(180);
                            ImgFrontPortrait.RenderTransform = rt_back;
                        }
                        break;
                    case "Back":         // 2
                        {
                            RotateTransform rt_front = new RotateTransform(0);
                            ImgFrontPortrait.RenderTransform = rt_front;
                            rt_front = new RotateTransform(180);
                            ImgBackPortrait.RenderTransform = rt_front;
                        }
                        break;
                    case "Both":         // 3
                        {
                            RotateTransform rt = new RotateTransform(180);
                            ImgFrontPortrait.RenderTransform = rt;
                            ImgBackPortrait.RenderTransform = rt;
                        }
                        break;
                }

                
                // Same visibility rules as in the landscape branch.
                if (btnPrintOnBoth.IsChecked == false)
                {
                    //Draw the image in portrait
                    if (btnPrintFrontOnBack.IsChecked == true)
                    {
                        ImgBackPortrait.Visibility = Visibility.Visible;
                        ImgBackPortrait.Source = new BitmapImage(new Uri(@"/Images/Front_Portrait.png", UriKind.Relative));
                        ImgFrontPortrait.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        ImgFrontPortrait.Visibility = Visibility.Visible;
                        ImgFrontPortrait.Source = new BitmapImage(new Uri(@"/Images/Front_Portrait.png", UriKind.Relative));
                        ImgBackPortrait.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    if (btnPrintFrontOnBack.IsChecked == true)
                    {
                        ImgBackPortrait.Visibility = Visibility.Visible;
                        ImgBackPortrait.Source = new BitmapImage(new Uri(@"/Images/Front_Portrait.png", UriKind.Relative));
                        ImgFrontPortrait.Visibility = Visibility.Visible;
                        ImgFrontPortrait.Source = new BitmapImage(new Uri(@"/Images/Back_Portrait.png", UriKind.Relative));
                    }
                    else
                    {
                        ImgFrontPortrait.Visibility = Visibility.Visible;
                        ImgFrontPortrait.Source = new BitmapImage(new Uri(@"/Images/Front_Portrait.png", UriKind.Relative));
                        ImgBackPortrait.Visibility = Visibility.Visible;
                        ImgBackPortrait.Source = new BitmapImage(new Uri(@"/Images/Back_Portrait.png", UriKind.Relative));
                    }

                }

            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - RotateImage - Exit");
        }

        /// <summary>
        /// Index 0 shows the portrait images and index 1 the landscape ones. RotateImage then hides
        /// whichever side is not printed and applies the rotation, and Apply is checked again
        /// against the snapshot.
        /// </summary>
        private void cmbOrientation_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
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
        /// Redraws the preview for the new rotation and checks Apply again.
        /// </summary>
        private void cmbRotate_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - cmbRotate_SelectionChanged - Enter");
            RotateImage();
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - cmbRotate_SelectionChanged - Exit");
        }

        /// <summary>
        /// Runs whenever the both-sides box becomes checked, including when code checks it, so the
        /// preview and the Apply state also follow changes made by code.
        /// </summary>
        private void btnPrintOnBoth_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrintOnBoth_Checked - Enter");
            RotateImage();
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrintOnBoth_Checked - Exit");
        }

        /// <summary>
        /// Handles a user click on the both-sides box and keeps the side, the front-on-back option
        /// and the ribbon list consistent. Turning both sides on clears and disables front-on-back.
        /// Turning it off picks back-only or front-only from the working devmode's flag and enables
        /// front-on-back again when the printer is duplex and has a magnetic encoder.
        /// </summary>
        private void btnPrintOnBoth_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrintOnBoth_Click - Enter");
            if (btnPrintOnBoth.IsChecked == true)
            {
                m_PrintSide = PrintSide.kPS_Duplex;
                btnPrintFrontOnBack.IsChecked = false;
                btnPrintFrontOnBack.IsEnabled = false;
                pDevmode.printFrontOnBackSide = false;
            }
            else
            {
                if (pDevmode.printFrontOnBackSide == true)
                    m_PrintSide = PrintSide.kPS_SimplexBack;
                else
                {
                    m_PrintSide = PrintSide.kPS_Simplex;
                }

                if (((MainWindow)System.Windows.Application.Current.MainWindow).printSide == PrinterSides.kPS_Duplex)
                {
                    if (m_bMagEncoderAvail)
                    {
                        btnPrintFrontOnBack.IsEnabled = true;
                    }
                    else
                    {
                        btnPrintFrontOnBack.IsEnabled = false;
                    }
                }
            }

        // The working devmode's colors are reset to YMC front and K back before the list is
        // rebuilt, so the new list selects the item that matches these defaults, or its fallback,
        // rather than the earlier choice. Example: a duplex YMCK ribbon falls to the default case,
        // where YMC with K selects YMC Front / K Back at index 0.
        pDevmode.frontColor = Print_Type.kPT_YMC;
            pDevmode.backColor = Print_Type.kPT_K_c;

            // As in Fill_SetupPage, the front-on-back form receives the colors in swapped order.
            if ( pDevmode.printFrontOnBackSide == false )
                InitRibbonCombination((MediaType)pDevmode.dm.dmMediaType, m_PrintSide, pDevmode.frontColor, pDevmode.backColor);
            else
                InitRibbonCombinationFrontOnBack((MediaType)pDevmode.dm.dmMediaType, m_PrintSide, pDevmode.backColor, pDevmode.frontColor);

            // The rotation list is rebuilt for the new side and reset to None, and then the
            // preview and the Apply state are refreshed.
            LoadRotateOptions();
            RotateImage();
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrintOnBoth_Click - Exit");
        }
        /// <summary>
        /// Gives the ribbon name shown for a media type; uppercased, the same text goes on the
        /// configuration card. KDYN and the K monochrome type both show monochrome, and so does any
        /// type not listed.
        /// </summary>
        private String MediaTypeToString(MediaType mediaType)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - MediaTypeToString - Enter");
            switch (mediaType)
            {
                case MediaType.MT_YMCKK:
                    return "ymckk";
                case MediaType.MT_YMCK:
                    return "ymck";
                case MediaType.MT_YMC:
                    return "ymc";
                case MediaType.MT_YMCKO:
                    return "ymcko";
                case MediaType.MT_YMCKOK:
                    return "ymckok";
                case MediaType.MT_YMCUVK:
                    return "ymcuvk";
                case MediaType.MT_YMCKI:
                    return "ymcki";
                case MediaType.MT_YMCKKI:
                    return "ymckki";
                case MediaType.MT_YMCKH:
                    return "ymckh";
                case MediaType.MT_K:
                    return "k";
                case MediaType.MT_MONO_MAXXUM_K:
                    return "monochrome";
                case MediaType.MT_MONO_MAXXUM_WHITE:
                    return "monochrome white";
                case MediaType.MT_MONO_MAXXUM_RED:
                    return "monochrome red";
                case MediaType.MT_MONO_MAXXUM_GREEN:
                    return "monochrome green";
                case MediaType.MT_MONO_MAXXUM_BLUE:
                    return "monochrome blue";
                case MediaType.MT_MONO_MAXXUM_GOLD:
                    return "monochrome gold";
                case MediaType.MT_MONO_MAXXUM_SILVER:
                    return "monochrome silver";
                case MediaType.MT_MONO_MAXXUM_GRAY:
                    return "monochrome gray";
                case MediaType.MT_MONO_KDYN:
                    return "monochrome";
                case MediaType.MT_MONO:
                    return "Scratch-off";
                case MediaType.MT_SCRATCH_OFF_VK_YMCK:
                    return "wrkr";
                case MediaType.MT_YMCUCK:
                    return "ucymck";
                case MediaType.MT_WAX_BLACK:
                    return "black wax";
                case MediaType.MT_OVERLAY:
                    return "overlay";
                case MediaType.MT_1SH_YMCKO:
                    return "1/2 ymcko";
                case MediaType.MT_OVERLAY_HOLOGRAM:
                    return "hologram";
                case MediaType.MT_1SH_YMCKOKHO:
                    return "1/2 ymckoko";
                case MediaType.MT_YMCKOO:
                    return "ymckoo";
                case MediaType.MT_YMCPKO:
                    return "ymcpko";
                case MediaType.MT_SDYMCKO:
                    return "sdymcko";
                case MediaType.MT_YMCKLL:
                    return "ymckll";
                case MediaType.MT_WRKRO:
                    return "wrokro";
                case MediaType.MT_SRKRO:
                    return "srokro";
                case MediaType.MT_GRKRO:
                    return "grokro";
                case MediaType.MT_KDO:
                    return "kdo";
                case MediaType.MT_KRO:
                    return "kro";
                default:
                    return "monochrome";
            }
        }
/// <summary>
/// Rebuilds the ribbon combination list for a media type and side, and stores in m_nFrontColor and
/// m_nBackColor the color pair of the selected item. Any side other than duplex gets a single Front
/// item, with the back set to none. For duplex, the incoming nFrontColor and nBackColor decide
/// which item is selected, and pairs that match no item fall to a fixed item. The item order for
/// each type must match the indices SaveRibbonCombinations maps back to colors; for YMCPKO, for
/// example, index 1 means YMCPK on both sides in both methods.
/// </summary>
private void InitRibbonCombination(MediaType MediaType, PrintSide nSide, Print_Type nFrontColor, Print_Type nBackColor)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - InitRibbonCombination - Enter");
            // Clearing leaves the selection at -1, a value cmbCombination_SelectionChanged skips.
            cmbCombination.Items.Clear();
            switch (MediaType)
            {
                case MediaType.MT_YMCPKO:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCPKO Front");
                        m_nFrontColor = Print_Type.kPT_YMCPK;
                        m_nBackColor = Print_Type.kPT_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCPO Front / K Back");
                        cmbCombination.Items.Add("YMCPKO Front / YMCPKO Back");
                        // Only a YMCPK pair on both sides selects index 1; anything else, such as
                        // the YMC and K defaults, selects index 0 with YMCPKO front and K back.
                        if (nFrontColor == Print_Type.kPT_YMCPK &&
                                   nBackColor == Print_Type.kPT_YMCPK)
                        {
                            m_nFrontColor = Print_Type.kPT_YMCPK;
                            m_nBackColor = m_nFrontColor;
                            cmbCombination.SelectedIndex = 1;
                        }
                        else
                        {
                            m_nFrontColor = Print_Type.kPT_YMCPKO_c;
                            m_nBackColor = Print_Type.kPT_K_c;
                            cmbCombination.SelectedIndex = 0;
                        }
                    }
                    break;
                case MediaType.MT_SDYMCKO:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("SDYMCKO Front");
                        m_nFrontColor = Print_Type.kPT_SDYMC;
                        m_nBackColor = Print_Type.kPT_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("SDYMCKO Front / SDYMCKO Back");
                        cmbCombination.Items.Add("SDYMCO Front / K Back");
                        // For SDYMCKO the same-on-both item comes first at index 0, and the
                        // fallback is index 1 with SDYMCO front and K back; SaveRibbonCombinations
                        // uses the same positions.
                        if ((nFrontColor == Print_Type.kPT_SDYMC) &&
                                (nBackColor == Print_Type.kPT_SDYMC))
                        {
                            m_nFrontColor = Print_Type.kPT_SDYMC;
                            m_nBackColor = Print_Type.kPT_SDYMC;
                            cmbCombination.SelectedIndex = 0;
                        }
                        else
                        {
                            m_nFrontColor = Print_Type.kPT_SDYMCO;
                            m_nBackColor = Print_Type.kPT_K_c;
                            cmbCombination.SelectedIndex = 1;
                        }
                    }
                    break;
                case MediaType.MT_YMCKLL:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCKLL Front");
                        m_nFrontColor = Print_Type.kPT_YMCMKLL;
                        m_nBackColor = Print_Type.kPT_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKLL Front / YMCKLL Back");
                        cmbCombination.Items.Add("YMCLL Front / K Back");
                        // YMCKLL follows the SDYMCKO pattern: a YMCMKLL pair selects index 0, and
                        // anything else selects index 1 with YMCMLL front and K back.
                        if ((nFrontColor == Print_Type.kPT_YMCMKLL) &&
                                (nBackColor == Print_Type.kPT_YMCMKLL))
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = Print_Type.kPT_YMCMKLL;
                            m_nBackColor = m_nFrontColor;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = Print_Type.kPT_YMCMLL;
                            m_nBackColor = Print_Type.kPT_K_c;
                        }
                    }
                    break;
                case MediaType.MT_YMC:
                    // YMC has a single item for each side setting, with the same color on both
                    // faces when duplex.
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMC Front");
                        m_nFrontColor = Print_Type.kPT_YMC;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMC Front / YMC Back");
                        m_nFrontColor = Print_Type.kPT_YMC;
                        m_nBackColor = Print_Type.kPT_YMC;
                    }
                    break;
                case MediaType.MT_YMCKO:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCKO Front");
                        m_nFrontColor = Print_Type.kPT_YMCKO_c;
                        m_nBackColor = Print_Type.kPT_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Front / YMCKO Back");
                        cmbCombination.Items.Add("YMCO Front / K Back");
                        // A YMCKO front selects index 0 with YMCKO on both sides, whatever the
                        // back was. Every other pair, whether or not it is YMCO with K, selects
                        // index 1 with YMCO front and K back.
                        if (nFrontColor == Print_Type.kPT_YMCKO_c)
                        {
                            if (nBackColor == Print_Type.kPT_YMCKO_c)
                            {
                               cmbCombination.SelectedIndex = 0;
                               m_nFrontColor = Print_Type.kPT_YMCKO_c;
                               m_nBackColor = m_nFrontColor;
                            }
                            else
                            {
                               cmbCombination.SelectedIndex = 0;
                               m_nFrontColor = Print_Type.kPT_YMCKO_c;
                               m_nBackColor = m_nFrontColor;
                            }
                        }  
                        else if ((nFrontColor == Print_Type.kPT_YMCO) &&
                                (nBackColor == Print_Type.kPT_K_c))
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = Print_Type.kPT_YMCO;
                            m_nBackColor = Print_Type.kPT_K_c;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = Print_Type.kPT_YMCO;
                            m_nBackColor = Print_Type.kPT_K_c;
                        }
                    }
                    break;
                case MediaType.MT_1SH_YMCKO:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCKO Front");
                        m_nFrontColor = Print_Type.kPT_YMCKO_c;
                        m_nBackColor = Print_Type.kPT_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Front / YMCKO Back");
                        cmbCombination.SelectedIndex = 0; 
                        m_nFrontColor = Print_Type.kPT_YMCKO_c;
                        m_nBackColor = m_nFrontColor;
                    }
                    break;
                // YMCKK offers three duplex items. A YMCK front with a YMCK back selects 0, a YMCK
                // front with any other back selects 1 with a K back, and any other front selects 2
                // with K front and YMCK back.
                case MediaType.MT_YMCKK:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCK Front");
                        m_nFrontColor = Print_Type.kPT_YMCK_c;
                        cmbCombination.SelectedIndex = 0;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCK Front / YMCK Back");
                        cmbCombination.Items.Add("YMCK Front / K Back");
                        cmbCombination.Items.Add("K Front / YMCK Back");
                        if (nFrontColor == Print_Type.kPT_YMCK_c)
                        {
                            if (nBackColor == Print_Type.kPT_YMCK_c)
                            {
                                cmbCombination.SelectedIndex = 0;
                                m_nFrontColor = Print_Type.kPT_YMCK_c;
                                m_nBackColor = m_nFrontColor;
                            }
                            else
                            {
                                cmbCombination.SelectedIndex = 1;
                                m_nFrontColor = Print_Type.kPT_YMCK_c;
                                m_nBackColor = Print_Type.kPT_K_c;
                            }
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 2;
                            m_nFrontColor = Print_Type.kPT_K_c;
                            m_nBackColor = Print_Type.kPT_YMCK_c;
                        }
                    }
                    break;
                case MediaType.MT_YMCKOK:
                    // YMCKOK: a YMCKO pair on both sides selects index 0, and anything else
                    // selects index 1 with YMCKO front and K back.
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCKO Front / YMCKO Back");
                        cmbCombination.Items.Add("YMCKO Front / K Back");

                        if (nFrontColor == Print_Type.kPT_YMCKO_c &&
                            nBackColor == Print_Type.kPT_YMCKO_c)
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = Print_Type.kPT_YMCKO_c;
                            m_nBackColor = m_nFrontColor;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = Print_Type.kPT_YMCKO_c;
                            m_nBackColor = Print_Type.kPT_K_c;
                        }

                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Front");
                        m_nFrontColor = Print_Type.kPT_YMCKO_c;
                        m_nBackColor = Print_Type.kPT_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    break;

                case MediaType.MT_1SH_YMCKOKHO:       //one shot YMCKOK
                    // Here the mixed item comes first: a YMCKO pair selects index 1, and anything
                    // else selects index 0 with YMCKO front and the YMCKO_m back.
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCKO Front / KO Back");
                        cmbCombination.Items.Add("YMCKO Front / YMCKO Back");

                        if (nFrontColor == Print_Type.kPT_YMCKO_c &&
                            nBackColor == Print_Type.kPT_YMCKO_c)
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = Print_Type.kPT_YMCKO_c;
                            m_nBackColor = m_nFrontColor;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = Print_Type.kPT_YMCKO_c;
                            m_nBackColor = Print_Type.kPT_YMCKO_m;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Front");
                        m_nFrontColor = Print_Type.kPT_YMCKO_c;
                        m_nBackColor = Print_Type.kPT_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    break;

                case MediaType.MT_YMCKOO:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCO Front / KO Back");
                        cmbCombination.Items.Add("YMCOO Front / K Back");
                        cmbCombination.Items.Add("YMCKOO Front / YMCKOO Back");

                        // Three duplex items: a YMCOO pair selects 2, a YMCKOO front with a K back
                        // selects 1, and any other pair selects 0 with YMCO front and YMCKO_m
                        // back.
                        if (nFrontColor == Print_Type.kPT_YMCOO &&
                            nBackColor == Print_Type.kPT_YMCOO)
                        {
                            cmbCombination.SelectedIndex = 2;
                            m_nFrontColor = Print_Type.kPT_YMCOO;
                            m_nBackColor = m_nFrontColor;
                        }
                        else if (nFrontColor == Print_Type.kPT_YMCKOO &&
                                 nBackColor == Print_Type.kPT_K_c)
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = Print_Type.kPT_YMCKOO;
                            m_nBackColor = Print_Type.kPT_K_c;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = Print_Type.kPT_YMCO;
                            m_nBackColor = Print_Type.kPT_YMCKO_m;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKOO Front");
                        m_nFrontColor = Print_Type.kPT_YMCOO;
                        m_nBackColor = Print_Type.kPT_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    break;

                case MediaType.MT_WRKRO: // 293
                    // WRKRO stores WRKR on both sides when duplex, while its one-sided setting
                    // stores WRKRO on the front; SRKRO and GRKRO below store WRKR in both cases.
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("WrO Front / KrO Back");

                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_WRKR;
                        m_nBackColor = Print_Type.kPT_WRKR;
                    }
                    else
                    {
                        cmbCombination.Items.Add("WrO Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_WRKRO;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    break;

                case MediaType.MT_SRKRO:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("SrO Front / KrO Back");

                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_WRKR;
                        m_nBackColor = Print_Type.kPT_WRKR;
                    }
                    else
                    {
                        cmbCombination.Items.Add("SrO Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_WRKR;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    break;

                case MediaType.MT_GRKRO:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("GrO Front / KrO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_WRKR;
                        m_nBackColor = Print_Type.kPT_WRKR;
                    }
                    else
                    {
                        cmbCombination.Items.Add("GrO Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_WRKR;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    break;


                // The black ribbons share one list: K on both sides for duplex, K on the front
                // only otherwise, and always index 0.
                case MediaType.MT_K:
                case MediaType.MT_MONO_MAXXUM_K:
                case MediaType.MT_WAX_BLACK:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("K Front / K Back");
                        m_nFrontColor = Print_Type.kPT_K_c;
                        m_nBackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        cmbCombination.Items.Add("K Front");
                        m_nFrontColor = Print_Type.kPT_K_c;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                case MediaType.MT_KDO:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("KdO Front");
                        m_nFrontColor = Print_Type.kPT_KDO;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("KdO Front / KdO Back");
                        m_nFrontColor = Print_Type.kPT_KDO;
                        m_nBackColor = Print_Type.kPT_KDO;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                case MediaType.MT_KRO:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("KrO Front");
                        m_nFrontColor = Print_Type.kPT_KRO;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("KrO Front / KrO Back");
                        m_nFrontColor = Print_Type.kPT_KRO;
                        m_nBackColor = Print_Type.kPT_KRO;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                // All colored monochrome ribbons and KDYN use plain K here; their mono color
                // numbers come from SaveRibbonCombinations.
                case MediaType.MT_MONO_MAXXUM_WHITE:
                case MediaType.MT_MONO_MAXXUM_RED:
                case MediaType.MT_MONO_MAXXUM_GREEN:
                case MediaType.MT_MONO_MAXXUM_BLUE:
                case MediaType.MT_MONO_MAXXUM_GOLD:
                case MediaType.MT_MONO_MAXXUM_SILVER:
                case MediaType.MT_MONO_MAXXUM_GRAY:
                case MediaType.MT_MONO_KDYN:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("K Front / K Back");
                        m_nFrontColor = Print_Type.kPT_K_c;
                        m_nBackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        cmbCombination.Items.Add("K Front");
                        m_nFrontColor = Print_Type.kPT_K_c;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                // Overlay and hologram ribbons store the overlay type on each printed side.
                case MediaType.MT_OVERLAY:
                case MediaType.MT_OVERLAY_HOLOGRAM:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("O Front / O Back");
                        m_nFrontColor = Print_Type.kPT_O_c;
                        m_nBackColor = Print_Type.kPT_O_c;
                    }
                    else
                    {
                        cmbCombination.Items.Add("O Front");
                        m_nFrontColor = Print_Type.kPT_O_c;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                case MediaType.MT_SCRATCH_OFF_VK_YMCK:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("Wr Front / Kr Back");
                        m_nFrontColor = Print_Type.kPT_K_c;
                        m_nBackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        cmbCombination.Items.Add("Wr Front");
                        m_nFrontColor = Print_Type.kPT_K_c;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                case MediaType.MT_MONO:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("K Front / K Back");
                        m_nFrontColor = Print_Type.kPT_K_c;
                        m_nBackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        cmbCombination.Items.Add("K Front");
                        m_nFrontColor = Print_Type.kPT_K_c;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                // Types without a case here, including YMCK and YMCUCK, get the YMCK list. Only a
                // YMCK pair on both sides selects index 1; anything else selects index 0 with YMC
                // front and K back, which SaveRibbonCombinations reproduces for the YMCK type.
                default:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCK Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_YMCK_c;
                        m_nBackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMC Front / K Back");
                        cmbCombination.Items.Add("YMCK Front / YMCK Back");
                        if ((nFrontColor == Print_Type.kPT_YMCK_c) &&
                                 (nBackColor == Print_Type.kPT_YMCK_c))
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = Print_Type.kPT_YMCK_c;
                            m_nBackColor = Print_Type.kPT_YMCK_c;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = Print_Type.kPT_YMC;
                            m_nBackColor = Print_Type.kPT_K_c;
                        }
                    }
                    break;

            };
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - InitRibbonCombination - Exit");
        }
/// <summary>
/// Front-on-back twin of InitRibbonCombination: the item texts name the back first, and the side
/// roles are swapped, so a one-sided job stores the ribbon type in m_nBackColor and none in
/// m_nFrontColor. Callers pass the devmode's back color as FrontColor and its front color as
/// BackColor. Unlike InitRibbonCombination it has a case for YMCUCK, and it always gives K a single
/// back item whatever the side.
/// </summary>
private void InitRibbonCombinationFrontOnBack(MediaType mediaType, PrintSide nSide, Print_Type FrontColor, Print_Type BackColor)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - InitRibbonCombinationFrontOnBack - Enter");
                // inverse purpose color value!
            Print_Type SaveBackColor = BackColor;
            // Copies of the parameters used by most comparisons below; the parameters themselves
            // are read again only in the YMCUCK and default cases.
            Print_Type SaveFrontColor = FrontColor;
            cmbCombination.Items.Clear();

        switch (mediaType)
            {
                case MediaType.MT_YMCPKO:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCPKO Back");
                        m_nBackColor = Print_Type.kPT_YMCPK;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCPO Back / K Front");
                        cmbCombination.Items.Add("YMCPKO Back / YMCPKO Front");
                        // A YMCPK pair selects index 1; anything else selects index 0 with YMCPKO
                        // on the back and K on the front.
                        if (SaveFrontColor == Print_Type.kPT_YMCPK &&
                                   SaveBackColor == Print_Type.kPT_YMCPK)
                        {
                            m_nBackColor = Print_Type.kPT_YMCPK;
                            m_nFrontColor = m_nBackColor;
                            cmbCombination.SelectedIndex = 1;
                        }
                        else
                        {
                            m_nBackColor = Print_Type.kPT_YMCPKO_c;
                            m_nFrontColor = Print_Type.kPT_K_c;
                            cmbCombination.SelectedIndex = 0;
                        }
                    }
                    break;
                case MediaType.MT_SDYMCKO:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("SDYMCKO Back");
                        m_nBackColor = Print_Type.kPT_SDYMC;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("SDYMCKO Back / SDYMCKO Front");
                        cmbCombination.Items.Add("SDYMCO Back / K Front");
                        if ((SaveFrontColor == Print_Type.kPT_SDYMC) &&
                                (SaveBackColor == Print_Type.kPT_SDYMC))
                        {
                            m_nBackColor = Print_Type.kPT_SDYMC;
                            m_nFrontColor = Print_Type.kPT_SDYMC;
                            cmbCombination.SelectedIndex = 0;
                        }
                        else
                        {
                            m_nBackColor = Print_Type.kPT_SDYMCO;
                            m_nFrontColor = Print_Type.kPT_K_c;
                            cmbCombination.SelectedIndex = 1;
                        }
                    }
                    break;
                case MediaType.MT_YMCKLL:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCKLL Back");
                        m_nBackColor = Print_Type.kPT_YMCMKLL;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKLL Back / YMCKLL Front");
                        cmbCombination.Items.Add("YMCLL Back / K Front");
                        if ((SaveFrontColor == Print_Type.kPT_YMCMKLL) &&
                                (SaveBackColor == Print_Type.kPT_YMCMKLL))
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nFrontColor = Print_Type.kPT_YMCMKLL;
                            m_nBackColor = m_nFrontColor;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = Print_Type.kPT_YMCMLL;
                            m_nFrontColor = Print_Type.kPT_K_c;
                        }
                    }
                    break;

                case MediaType.MT_YMC:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMC Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nBackColor = Print_Type.kPT_YMC;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMC Back / YMC Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nBackColor = Print_Type.kPT_YMC;
                        m_nFrontColor = Print_Type.kPT_YMC;
                        cmbCombination.SelectedIndex = 0;
                    }
                    break;

                case MediaType.MT_YMCKO:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCKO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_YMCKO_c;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Back / YMCKO Front");
                        cmbCombination.Items.Add("YMCO Back / K Front");
                        // As in the front form, a YMCKO FrontColor selects index 0 whatever
                        // BackColor is, and every other pair selects index 1 with YMCO on the back
                        // and K on the front.
                        if (SaveFrontColor == Print_Type.kPT_YMCKO_c)
                        {
                            if (SaveBackColor == Print_Type.kPT_YMCKO_c)
                            {
                                cmbCombination.SelectedIndex = 0;
                                m_nBackColor = Print_Type.kPT_YMCKO_c;
                                m_nFrontColor = m_nBackColor;
                            }
                            else
                            {
                                cmbCombination.SelectedIndex = 0;
                                m_nBackColor = Print_Type.kPT_YMCKO_c;
                                m_nFrontColor = m_nBackColor;
                            }
                        }
                        else if (SaveFrontColor == Print_Type.kPT_YMCO &&
                                 SaveBackColor == Print_Type.kPT_K_c)
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = Print_Type.kPT_YMCO;
                            m_nFrontColor = Print_Type.kPT_K_c;
                        }
                        else 
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = Print_Type.kPT_YMCO;
                            m_nFrontColor = Print_Type.kPT_K_c;
                        }
                    }
                    break;

                case MediaType.MT_1SH_YMCKO:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCKO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_YMCKO_c;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Back / YMCKO Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nBackColor = Print_Type.kPT_YMCKO_c;
                        m_nFrontColor = m_nBackColor;
                    }
                    break;

                case MediaType.MT_YMCKK:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCK Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_YMCK_c;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCK Back / YMCK Front");
                        cmbCombination.Items.Add("YMCK Back / K Front");
                        cmbCombination.Items.Add("K Back / YMCK Front");
                        // The back is tested first. A YMCK BackColor with a YMCK FrontColor
                        // selects 0; a YMCK BackColor with any other FrontColor selects 2 with
                        // YMCK front and K back; any other BackColor selects 1 with K front and
                        // YMCK back. SaveRibbonCombinations, called with the fields swapped, gives
                        // the same pairs for indices 1 and 2.
                        if (SaveBackColor == Print_Type.kPT_YMCK_c)
                        {
                            if (SaveFrontColor == Print_Type.kPT_YMCK_c)
                            {
                                cmbCombination.SelectedIndex = 0;
                                m_nBackColor = Print_Type.kPT_YMCK_c;
                                m_nFrontColor = m_nBackColor;
                            }
                            else
                            {
                                cmbCombination.SelectedIndex = 2;
                                m_nFrontColor = Print_Type.kPT_YMCK_c;
                                m_nBackColor = Print_Type.kPT_K_c;
                            }
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nFrontColor = Print_Type.kPT_K_c;
                            m_nBackColor = Print_Type.kPT_YMCK_c;
                        }
                    }
                    break;

                case MediaType.MT_YMCKOK:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCKO Back / YMCKO Front");
                        cmbCombination.Items.Add("YMCKO Back / K Front");
                        if (SaveFrontColor == Print_Type.kPT_YMCKO_c &&
                            SaveBackColor == Print_Type.kPT_YMCKO_c)
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nBackColor = Print_Type.kPT_YMCKO_c;
                            m_nFrontColor = m_nBackColor;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = Print_Type.kPT_YMCKO_c;
                            m_nFrontColor = Print_Type.kPT_K_c;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_YMCKO_c;
                    }
                    break;

                // YMCUCK duplex: a YMC BackColor selects index 0 with UCYMC on the back and K on
                // the front, a UCYMCK pair selects 1, and anything else also selects 0.
                case MediaType.MT_YMCUCK:
                    if( nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("UcYMC Back / K Front");
                        cmbCombination.Items.Add("UcYMCK Back / UcYMCK Front");
                        if (BackColor == Print_Type.kPT_YMC)
                        {
                            m_nBackColor = Print_Type.kPT_UCYMC;
                            m_nFrontColor = Print_Type.kPT_K_c;
                            cmbCombination.SelectedIndex = 0;
                        }
                        else if (BackColor == Print_Type.kPT_UCYMCK &&
                                 FrontColor == Print_Type.kPT_UCYMCK)
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = Print_Type.kPT_UCYMCK;
                            m_nFrontColor = Print_Type.kPT_UCYMCK;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nBackColor = Print_Type.kPT_UCYMC;
                            m_nFrontColor = Print_Type.kPT_K_c;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("UcYMCK Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_UCYMCK;
                    }
                    break;

                // K always gets one back-only item, with the front set to none, whatever the side.
                case MediaType.MT_K:
                    cmbCombination.Items.Add("K Back");
                    cmbCombination.SelectedIndex = 0;
                    m_nBackColor = Print_Type.kPT_K_c;
                    m_nFrontColor = Print_Type.kPT_NONE;
                    break;

                case MediaType.MT_KDO:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("KdO Back");
                        m_nBackColor = Print_Type.kPT_KDO;
                        m_nFrontColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("KdO Back / KdO Front");
                        m_nBackColor = Print_Type.kPT_KDO;
                        m_nFrontColor = Print_Type.kPT_KDO;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                case MediaType.MT_KRO:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("KrO Back");
                        m_nBackColor = Print_Type.kPT_KRO;
                        m_nFrontColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        cmbCombination.Items.Add("KrO Back / KrO Front");
                        m_nBackColor = Print_Type.kPT_KRO;
                        m_nFrontColor = Print_Type.kPT_KRO;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                case MediaType.MT_MONO_KDYN:
                case MediaType.MT_MONO_MAXXUM_WHITE:
                case MediaType.MT_MONO_MAXXUM_RED:
                case MediaType.MT_MONO_MAXXUM_GREEN:
                case MediaType.MT_MONO_MAXXUM_BLUE:
                case MediaType.MT_MONO_MAXXUM_GOLD:
                case MediaType.MT_MONO_MAXXUM_SILVER:
                case MediaType.MT_MONO_MAXXUM_GRAY:
                case MediaType.MT_MONO_MAXXUM_K:
                case MediaType.MT_WAX_BLACK:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("K Back / K Front");
                        m_nFrontColor = Print_Type.kPT_K_c;
                        m_nBackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        cmbCombination.Items.Add("K Back");
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_K_c;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                case MediaType.MT_OVERLAY:
                case MediaType.MT_OVERLAY_HOLOGRAM:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("O Back / O Front");
                        m_nFrontColor = Print_Type.kPT_O_c;
                        m_nBackColor = Print_Type.kPT_O_c;
                    }
                    else
                    {
                        cmbCombination.Items.Add("O Back");
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_O_c;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                case MediaType.MT_SCRATCH_OFF_VK_YMCK:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("Wr Back / Kr Front");
                        m_nFrontColor = Print_Type.kPT_K_c;
                        m_nBackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        cmbCombination.Items.Add("Wr Back");
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_K_c;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                case MediaType.MT_MONO:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("K Back / K Front");
                        m_nFrontColor = Print_Type.kPT_K_c;
                        m_nBackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        cmbCombination.Items.Add("K Back");
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_K_c;
                    }
                    cmbCombination.SelectedIndex = 0;
                    break;

                // A YMCKO pair selects index 1; anything else selects index 0 with YMCKO on the
                // back and YMCKO_m on the front.
                case MediaType.MT_1SH_YMCKOKHO:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCKO Back / KO Front");
                        cmbCombination.Items.Add("YMCKO Back / YMCKO Front");
                        if (SaveFrontColor == Print_Type.kPT_YMCKO_c &&
                                 SaveBackColor == Print_Type.kPT_YMCKO_c)
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = Print_Type.kPT_YMCKO_c;
                            m_nFrontColor = m_nBackColor;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nBackColor = Print_Type.kPT_YMCKO_c;
                            m_nFrontColor = Print_Type.kPT_YMCKO_m;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_YMCKO_c;
                    }
                    break;

                case MediaType.MT_YMCKOO:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCO Back / KO Front");
                        cmbCombination.Items.Add("YMCOO Back / K Front");
                        cmbCombination.Items.Add("YMCKOO Back / YMCKOO Front");

                        if (SaveFrontColor == Print_Type.kPT_YMCOO &&
                            SaveBackColor == Print_Type.kPT_YMCOO)
                        {
                            cmbCombination.SelectedIndex = 2;
                            m_nBackColor = Print_Type.kPT_YMCOO;
                            m_nFrontColor = m_nBackColor;
                        }
                        else if (SaveFrontColor == Print_Type.kPT_YMCKOO &&
                                 SaveBackColor == Print_Type.kPT_K_c)
                        {
                            cmbCombination.SelectedIndex = 1;
                            m_nBackColor = Print_Type.kPT_YMCKOO;
                            m_nFrontColor = Print_Type.kPT_K_c;
                        }
                        else
                        {
                            cmbCombination.SelectedIndex = 0;
                            m_nBackColor = Print_Type.kPT_YMCO;
                            m_nFrontColor = Print_Type.kPT_YMCKO_m;
                        }
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCKOO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_YMCOO;
                    }
                    break;

                case MediaType.MT_WRKRO:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("WrO Back / KrO Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nBackColor = Print_Type.kPT_WRKR;
                        m_nFrontColor = m_nBackColor;
                    }
                    else
                    {
                        cmbCombination.Items.Add("WrO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_WRKR;
                    }                      
                    break;

                case MediaType.MT_SRKRO:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("SrO Back / KrO Front");
                        cmbCombination.SelectedIndex = 0;
                        m_nBackColor = Print_Type.kPT_WRKR;
                        m_nFrontColor = m_nBackColor;
                    }
                    else
                    {
                        cmbCombination.Items.Add("SrO Back");
                        cmbCombination.SelectedIndex = 0;
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_WRKR;
                    }
                    break;

                case MediaType.MT_GRKRO:
                    if (nSide == PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("GrO Back / KrO Front");
                        m_nBackColor = Print_Type.kPT_WRKR;
                        m_nFrontColor = m_nBackColor;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("GrO Back");
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_WRKR;
                        cmbCombination.SelectedIndex = 0;
                    }
                    break;

                // Types without a case here get the YMCK list. A YMC BackColor selects index 0
                // with YMC on the back and K on the front, a YMCK pair selects 1, and anything
                // else falls back to index 0.
                default:
                    if (nSide != PrintSide.kPS_Duplex)
                    {
                        cmbCombination.Items.Add("YMCK Back");
                        m_nFrontColor = Print_Type.kPT_NONE;
                        m_nBackColor = Print_Type.kPT_YMCK_c;
                        cmbCombination.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbCombination.Items.Add("YMCK Back / K Front");
                        cmbCombination.Items.Add("YMCK Back / YMCK Front");
                        if (BackColor == Print_Type.kPT_YMC)
                        {
                            m_nBackColor = Print_Type.kPT_YMC;
                            m_nFrontColor = Print_Type.kPT_K_c;
                            cmbCombination.SelectedIndex = 0;
                        }
                        else if (BackColor == Print_Type.kPT_YMCK_c &&
                                 FrontColor == Print_Type.kPT_YMCK_c)
                        {
                            m_nBackColor = Print_Type.kPT_YMCK_c;
                            m_nFrontColor = Print_Type.kPT_YMCK_c;
                            cmbCombination.SelectedIndex = 1;
                        }
                        else
                        {
                            m_nBackColor = Print_Type.kPT_YMC;
                            m_nFrontColor = Print_Type.kPT_K_c;
                            cmbCombination.SelectedIndex = 0;
                        }
                    }
                    break;
            };
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - InitRibbonCombinationFrontOnBack - Exit");
        }
/// <summary>
/// Maps the current combination index back to a front and back Print_Type and a mono color number,
/// and always returns true. Duplex is read from the both-sides checkbox; any other state is treated
/// as one-sided with the back set to none. cmbCombination_SelectionChanged calls it with the fields
/// in normal order, or swapped when printing front on back, so for a back-only job the ribbon type
/// lands in m_nBackColor. Types without a case leave both colors as they were.
/// </summary>
public bool SaveRibbonCombinations(MediaType mediaType, ref Print_Type FrontColor,
            ref Print_Type BackColor, ref int MonoColor)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - SaveRibbonCombinations - Enter");
            int SelectedIndex = 0;
            PrinterSides nSide;
            // Front-on-back counts as one-sided here, so with the swapped fields its back result,
            // none, goes into the front field.
            if (btnPrintOnBoth.IsChecked == true)
            {
                nSide = PrinterSides.kPS_Duplex;
            }
            else
            {
                nSide = PrinterSides.kPS_Simplex;
            }

            SelectedIndex = cmbCombination.SelectedIndex;
            // Reset first so that only the mono color cases below give a non-zero value.
            MonoColor = 0;

            switch (mediaType)
            {
                case MediaType.MT_YMCPKO:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_YMCPK;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else if (SelectedIndex == 1)
                    {
                        FrontColor = Print_Type.kPT_YMCPK;
                        BackColor = FrontColor;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_YMCPKO_c;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    break;
                case MediaType.MT_SDYMCKO:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_SDYMC;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else if (SelectedIndex == 0)
                    {
                        FrontColor = Print_Type.kPT_SDYMC;
                        BackColor = Print_Type.kPT_SDYMC;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_SDYMCO;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    break;
                case MediaType.MT_YMCKLL:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_YMCMKLL;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        // Indices other than 0 and 1 leave the colors unchanged.
                        switch (SelectedIndex)
                        {
                            case 0:
                                FrontColor = Print_Type.kPT_YMCMKLL;
                                BackColor = Print_Type.kPT_YMCMKLL;
                                break;
                            case 1:
                                FrontColor = Print_Type.kPT_YMCMLL;
                                BackColor = Print_Type.kPT_K_c;
                                break;
                        }
                    }
                    break;
                case MediaType.MT_YMC:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_YMC;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_YMC;
                        BackColor = Print_Type.kPT_YMC;
                    }
                    break;

                // YMCK has no case in InitRibbonCombination; its default list puts YMC with K at
                // index 0 and YMCK on both sides at index 1, and this case follows the same
                // positions.
                case MediaType.MT_YMCK:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_YMCK_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else if (SelectedIndex == 0)
                    {
                        FrontColor = Print_Type.kPT_YMC;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_YMCK_c;
                        BackColor = Print_Type.kPT_YMCK_c;
                    }
                    break;
                 case MediaType.MT_YMCUCK:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_UCYMCK;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else if (SelectedIndex == 0)
                    {
                        FrontColor = Print_Type.kPT_UCYMC;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_UCYMCK;
                        BackColor = Print_Type.kPT_UCYMCK;
                    }
                    break;

                case MediaType.MT_YMCKO:

                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_YMCKO_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        switch (SelectedIndex)
                        {
                            case 0:
                                FrontColor = Print_Type.kPT_YMCKO_c;
                                BackColor = Print_Type.kPT_YMCKO_c;
                                break;
                            case 1:
                                FrontColor = Print_Type.kPT_YMCO;
                                BackColor = Print_Type.kPT_K_c;
                                break;
                            case 2:
                                FrontColor = Print_Type.kPT_YMC;
                                BackColor = Print_Type.kPT_YMCKO_m;
                                break;
                        }
                    }
                    break;

                case MediaType.MT_1SH_YMCKO:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_YMCKO_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_YMCKO_c;
                        BackColor = Print_Type.kPT_YMCKO_c;
                    }
                    break;

                case MediaType.MT_YMCKK:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_YMCK_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        switch (SelectedIndex)
                        {
                            case 0:
                                FrontColor = Print_Type.kPT_YMCK_c;
                                BackColor = Print_Type.kPT_YMCK_c;
                                break;
                            case 1:
                                FrontColor = Print_Type.kPT_YMCK_c;
                                BackColor = Print_Type.kPT_K_c;
                                break;
                            case 2:
                                FrontColor = Print_Type.kPT_K_c;
                                BackColor = Print_Type.kPT_YMCK_c;
                                break;
                        }
                    }
                    break;

                case MediaType.MT_YMCKOK:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_YMCKO_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else if (SelectedIndex == 0)
                    {
                        FrontColor = Print_Type.kPT_YMCKO_c;
                        BackColor = Print_Type.kPT_YMCKO_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_YMCKO_c;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    break;

                case MediaType.MT_1SH_YMCKOKHO:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_YMCKO_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else if (SelectedIndex == 1)
                    {
                        FrontColor = Print_Type.kPT_YMCKO_c;
                        BackColor = FrontColor;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_YMCKO_c;
                        BackColor = Print_Type.kPT_YMCKO_m;
                    }
                    break;

                case MediaType.MT_YMCKOO:
                   if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_YMCOO;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        // Index 0, and any index other than 1 or 2, gives YMCO front with a
                        // YMCKO_m back, the same fallback InitRibbonCombination picks.
                        switch (SelectedIndex)
                        {
                            case 1:
                                FrontColor = Print_Type.kPT_YMCKOO;
                                BackColor = Print_Type.kPT_K_c;
                                break;
                            case 2:
                                FrontColor = Print_Type.kPT_YMCOO;
                                BackColor = Print_Type.kPT_YMCOO;
                                break;
                            default:
                                FrontColor = Print_Type.kPT_YMCO;
                                BackColor = Print_Type.kPT_YMCKO_m;
                                break;
                        }
                    }
                    break;

                // These three types share WRKR colors on each printed side.
                case MediaType.MT_WRKRO:
                case MediaType.MT_SRKRO:
                case MediaType.MT_GRKRO:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_WRKR;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_WRKR;
                        BackColor = Print_Type.kPT_WRKR;
                    }
                    break;
                // K needs no list lookup: the back is K only when duplex.
                case MediaType.MT_K:
                    FrontColor = Print_Type.kPT_K_c;
                    BackColor = (nSide == PrinterSides.kPS_Duplex) ? Print_Type.kPT_K_c : Print_Type.kPT_NONE;
                    break;

                case MediaType.MT_KDO:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_KDO;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_KDO;
                        BackColor = Print_Type.kPT_KDO;
                    }
                    break;

                case MediaType.MT_KRO:
                    if (nSide != PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_KRO;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_KRO;
                        BackColor = Print_Type.kPT_KRO;
                    }
                    break;

                // The colored monochrome types all print K, or K2 for gray, and are told apart by
                // MonoColor: 0 for K, then 1 white, 2 red, 3 green, 4 blue, 5 gold, 6 silver and 7
                // gray.
                case MediaType.MT_MONO_MAXXUM_K:
                    if (nSide == PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_K_c;
                        MonoColor = 0;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    MonoColor = 0;
                    break;

                case MediaType.MT_MONO_MAXXUM_WHITE:
                    if (nSide == PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    MonoColor = 1;
                    break;
                case MediaType.MT_MONO_MAXXUM_RED:
                    if (nSide == PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    MonoColor = 2;
                    break;
                case MediaType.MT_MONO_MAXXUM_GREEN:
                    if (nSide == PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    MonoColor = 3;
                    break;
                case MediaType.MT_MONO_MAXXUM_BLUE:
                    if (nSide == PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    MonoColor = 4;
                    break;

                case MediaType.MT_MONO_MAXXUM_GOLD:
                    if (nSide == PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    MonoColor = 5;
                    break;
                case MediaType.MT_MONO_MAXXUM_SILVER:
                    if (nSide == PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    MonoColor = 6;
                    break;
                case MediaType.MT_MONO_MAXXUM_GRAY:
                    if (nSide == PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_K2_c;
                        BackColor = Print_Type.kPT_K2_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_K2_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    MonoColor = 7;
                    break;

                // KDYN and black wax take MonoColor from the combination index, which is 0 because
                // their lists hold one item.
                case MediaType.MT_MONO_KDYN:
                case MediaType.MT_WAX_BLACK:
                    if (nSide == PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    MonoColor = SelectedIndex;
                    break;

                case MediaType.MT_MONO:
                    if (nSide == PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    break;

                case MediaType.MT_SCRATCH_OFF_VK_YMCK:
                    if (nSide == PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_K_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_K_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    break;

                case MediaType.MT_OVERLAY:
                case MediaType.MT_OVERLAY_HOLOGRAM:
                    if (nSide == PrinterSides.kPS_Duplex)
                    {
                        FrontColor = Print_Type.kPT_O_c;
                        BackColor = Print_Type.kPT_O_c;
                    }
                    else
                    {
                        FrontColor = Print_Type.kPT_O_c;
                        BackColor = Print_Type.kPT_NONE;
                    }
                    break;


                default:
                    break;
            };
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - SaveRibbonCombinations - Exit");
            return true;
        }

/// <summary>
/// Writes the devmode to a per-printer XML file under the all-users profile folder, named from the
/// printer's full name, serial number and IP address, and returns the success that SaveDevmodeXML
/// reports. The test card menu handlers build the same path to print from this file, so the path
/// must be built the same way in all of them.
/// </summary>
public bool SavePrintPreference(TelvoTixDevMode devmode)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - SavePrintPreference - Enter");
            DevModeParser devmodeParser = new DevModeParser();

            //
            //Save the print preferences into a file.
            //
            string szDevmodePath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" 
                + ((App)System.Windows.Application.Current).PrinterFullname + "_" + ((App)System.Windows.Application.Current).PrinterSerialNo +
                "_" + ((App)System.Windows.Application.Current).PrinterIPAddress + ".xml";

            if (devmodeParser.SaveDevmodeXML(szDevmodePath, ref devmode) == false)

            {
                JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - SavePrintPreference - Exit");
                return false;
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - SavePrintPreference - Exit");
            return true;
        }

private void GetConfigurationTestCardDetails()
        {
            StringBuilder szXmlData = new StringBuilder(70240);
            String szXml = "", szReturnXml = "";
            PrinterIDInfo sPrinterInfo = new PrinterIDInfo();
            ZMConfiguration config = new ZMConfiguration();
            ZMCaps capabilities = new ZMCaps();
            SetPrinterID setPrinterIDObj = new SetPrinterID();
            ConfigXMLParser configObj = new ConfigXMLParser();
            GeneralCapabilitiesXMLParser genCapObj = new GeneralCapabilitiesXMLParser();
            try
            {
                {
                    // The buffer is reused, and each query overwrites it before ToString reads it.
                    JaguarInvoke.GetXML(((App)System.Windows.Application.Current).PrinterName, "Get Printer ID", szXmlData, (uint)szXmlData.Capacity);
                    szXml = szXmlData.ToString();
                    setPrinterIDObj.GetPrinterIDInformation(szXml, ref sPrinterInfo);
                }
                {
                    JaguarInvoke.GetXML(((App)System.Windows.Application.Current).PrinterName, "Get Config", szXmlData, (uint)szXmlData.Capacity);
                    szXml = szXmlData.ToString();
                    configObj.ParseConfiguration(ref config, ref szXml, ref szReturnXml);
                }

                {
                    JaguarInvoke.GetXML(((App)System.Windows.Application.Current).PrinterName, "Get Caps", szXmlData, (uint)szXmlData.Capacity);
                    szXml = szXmlData.ToString();
                    genCapObj.ParseCapabilities(szXml, ref capabilities, ref szReturnXml);
                }


                //
                //  PrinterID Test card content

                if (sPrinterInfo.model != null)
                {
                    // A null model leaves the earlier model text in place, unlike the fields
                    // below, which are set to empty text.
                    mTestCard.Model = sPrinterInfo.model;
                }

                if (sPrinterInfo.serialNumber != null)
                {
                    // The serial number text is parsed as an int and decoded into prefix, year,
                    // week and unit text by SerialNumberToString.
                    SerialNumberToString(int.Parse(sPrinterInfo.serialNumber), ref mTestCard.SerialNo );
                    
                }
                else
                {
                    mTestCard.SerialNo = "";
                }

                if (sPrinterInfo.fwVersion != null)
                {
                    mTestCard.FirmwareVersion = sPrinterInfo.fwVersion;
                }
                else
                {
                    mTestCard.FirmwareVersion = "";
                }

                if (sPrinterInfo.printHeadSerial != null)
                {
                    mTestCard.PHSerialNo = sPrinterInfo.printHeadSerial;
                }
                else
                {
                    mTestCard.PHSerialNo= "";
                }

                if (config.imagingParam.printHeadResistance != null)
                {
                    mTestCard.PHResistance = config.imagingParam.printHeadResistance.val.ToString();
                }
                else
                {
                    mTestCard.PHResistance = "";
                }

                // Network options are built up from an empty string: wired gives Wired, wireless
                // appends /Wireless after it or gives Wireless on its own, and neither gives None.
                mTestCard.NetworkOptions = "";
                
                    // Wired/ None /Wireless Network
                if ((capabilities.WiredAvailable) == true)
                {
                    mTestCard.NetworkOptions = "Wired";

                }

                if ((capabilities.WirelessAvailable) == true)
                {
                    if (mTestCard.NetworkOptions != null && mTestCard.NetworkOptions.Length > 0)
                    {
                        mTestCard.NetworkOptions += "/Wireless";
                    }
                    else
                    {
                        mTestCard.NetworkOptions += "Wireless";
                    }
                }

                if (mTestCard.NetworkOptions.Length == 0)
                {
                    mTestCard.NetworkOptions = "None";
                }

                // A missing IPv4 address is shown as 0.0.0.0.
                mTestCard.IPAddress = config.network.ipv4Address;

                if (mTestCard.IPAddress == null)
                {
                    mTestCard.IPAddress = "0.0.0.0";
                }

                // Shows Enabled or Disabled from the wired network's DHCP flag.
                mTestCard.DHCP = (config.network.dhcpEnabled) ? "Enabled" : "Disabled";

                //
                // Contact and Contactless options
                //
                mTestCard.SmartCardOptions= "";
               
                // Smart card options: a contact station takes precedence over a contact encoder,
                // and then each of the two contactless encoder codes appends its name, with commas
                // between. Example: a contact encoder, a first code of 1 and a second code of 4
                // give Contact,Mifare,HF, while nothing at all gives None.
                if (config.ContactStation)
                {
                    mTestCard.SmartCardOptions = "Contact Station";
                }
                else if (config.internalEncoder.contactEncode)
                {
                    mTestCard.SmartCardOptions = "Contact";
                }

                // A comma is added only when the code is positive and some text is already
                // present.
                if ( (int)(config.internalEncoder.contactlessEncoder) > 0 &&
                     mTestCard.SmartCardOptions != null && mTestCard.SmartCardOptions.Length > 0)
                {
                    mTestCard.SmartCardOptions += ",";
                }

                switch(config.internalEncoder.contactlessEncoder)
                {
                    case 1:  //CONTACTLESS_ENCODE_MIFARE 
                         mTestCard.SmartCardOptions += "Mifare";
                        break;
                    case 2: //CONTACTLESS_ENCODE_FELICA
                         mTestCard.SmartCardOptions += "Felica";
                         break;
                    case 3: //CONTACTLESS_ENCODE_UHF
                           mTestCard.SmartCardOptions += "UHF";
                           break;
                    case 4: //CONTACTLESS_ENCODE_HF
                            mTestCard.SmartCardOptions += "HF";
                            break;
                    case 5: //CONTACTLESS_ENCODE_LF
                            mTestCard.SmartCardOptions += "LF";
                            break;

                }

                if ((int)(config.internalEncoder.contactlessEncoder1) > 0 &&
                    mTestCard.SmartCardOptions != null && mTestCard.SmartCardOptions.Length > 0)
                {
                    mTestCard.SmartCardOptions += ",";
                }

                switch (config.internalEncoder.contactlessEncoder1)
                {
                    case 1:  //CONTACTLESS_ENCODE_MIFARE 
                        mTestCard.SmartCardOptions += "Mifare";
                        break;
                    case 2: //CONTACTLESS_ENCODE_FELICA
                        mTestCard.SmartCardOptions += "Felica";
                        break;
                    case 3: //CONTACTLESS_ENCODE_UHF
                        mTestCard.SmartCardOptions += "UHF";
                        break;
                    case 4: //CONTACTLESS_ENCODE_HF
                        mTestCard.SmartCardOptions += "HF";
                        break;
                    case 5: //CONTACTLESS_ENCODE_LF
                        mTestCard.SmartCardOptions += "LF";
                        break;

                }

                if(mTestCard.SmartCardOptions.Length == 0)
                {
                    mTestCard.SmartCardOptions = "None";
                }

                //
                // Magnetic encoder config
                //
                switch(capabilities.magEncoderType)
                {
                    // The listed magnetic types give Yes and None gives No; any other value leaves
                    // the earlier text.
                    case MagEncoderType.MagneticDualTrack:
                    case MagEncoderType.MagneticTripleTrack:
                    case MagEncoderType.MagneticJIS2Track:
                    case MagEncoderType.MagneticFXH942bitsper:
                        mTestCard.MagEncoder = "Yes";
                        break;
                    case MagEncoderType.None:
                        mTestCard.MagEncoder = "No";
                        break;
                }

                //
                // Ribbon Detect
                mTestCard.RibbonDetect = MediaTypeToString((MediaType)((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.dm.dmMediaType).ToUpper();
           
                //
                // Card Count
                mTestCard.CardCount = config.numCardsPrinted.ToString();

                // The wireless details are filled only when wireless is available; otherwise they
                // are set to empty text so the card shows blanks.
                mTestCard.bWirelessAvailable = capabilities.WirelessAvailable;

                if ((capabilities.WirelessAvailable) == true)
                {
                    mTestCard.WChannel = config.wireless.channel.ToString();
                    mTestCard.WDHCP = (config.wireless.dhcpEnabled) ? "Enabled" : "Disabled";
                    mTestCard.WSSID = config.wireless.ssid;
                    mTestCard.WSecurity = WirelessSecurityEnumToString(config.wireless.wirelessSecurity);
                    mTestCard.WIPAddress = config.wireless.ipAddress;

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
            catch(Exception ex)
            {
                // Errors from any query or parse end up here, and the card fields set so far are
                // kept.
                MessageBox.Show(ex.Message);
            }
        }



/// <summary>
/// Decodes the packed serial number into its fixed text form: prefix text, two-digit year,
/// two-digit week and five-digit unit. The shifts and masks follow the ZXPSerialNumber widths: unit
/// in bits 0 to 12, week in 13 to 18, year in 19 to 24 and prefix in 25 to 31. Example: (3 &lt;&lt;
/// 25) | (14 &lt;&lt; 19) | (22 &lt;&lt; 13) | 45 gives prefix 3, year 14, week 22 and unit 45, so
/// the text is 06J142200045.
/// </summary>
public void SerialNumberToString(int SerialNumber, ref string wszSerialNumber)
        {
            ZXPSerialNumber zxpSerialNumber;

            // The mask keeps 7 bits, so even a negative int, whose top bit is set, gives a prefix
            // from 0 to 127.
            zxpSerialNumber.Prefix = (UInt32)((SerialNumber >> 25) & 0x7F);
            zxpSerialNumber.Year = (UInt32)((SerialNumber >> 19) & 0x3F);
            zxpSerialNumber.Week = (UInt32)((SerialNumber >> 13) & 0x3F);
            zxpSerialNumber.Unit = (UInt32)((SerialNumber) & 0x1FFF);

            // Prefix codes at or beyond the 13 entries of szPrefixes fall back to the text 000.
            wszSerialNumber = (zxpSerialNumber.Prefix < (UInt32)szPrefixes.Length) ? szPrefixes[zxpSerialNumber.Prefix] : "000";
            // Year and week are padded to two digits and the unit to five; the largest unit, 8191,
            // fits in five digits.
            wszSerialNumber += zxpSerialNumber.Year.ToString("00");
            wszSerialNumber += zxpSerialNumber.Week.ToString("D2");
            wszSerialNumber += zxpSerialNumber.Unit.ToString("D5");
        }
/// <summary>
/// Any security value not listed is shown as None.
/// </summary>
public string WirelessSecurityEnumToString(WirelessSecurityTypeEnum security)
        {
            switch (security)
            {
                case WirelessSecurityTypeEnum.WIRELESS_SECURITY_WEP40: 
                    return "WEP40";
                case WirelessSecurityTypeEnum.WIRELESS_SECURITY_WEP104:
                    return "WEP104";
                case WirelessSecurityTypeEnum.WIRELESS_SECURITY_WPA_PSK:
                    return "WPA-PSK";
                case WirelessSecurityTypeEnum.WIRELESS_SECURITY_WPA2_PSK:
                    return "WPA2-PSK";
                case WirelessSecurityTypeEnum.WIRELESS_SECURITY_WPA_EAP:
                    return "WPA-EAP";
                default:
                    return "None";
            }
        }
/// <summary>
/// Only resets the controls; nothing is saved until Apply is pressed.
/// </summary>
private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnRestoreDefaults_Click - Enter");
            RestoreDefaultvalues();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnRestoreDefaults_Click - Exit");
        }

/// <summary>
/// Handles a click on the front-on-back box: stores the flag on the working devmode, recomputes
/// m_PrintSide, and rebuilds the rotation and ribbon lists for the new side. Example: a one-sided
/// YMCKO job has a YMCKO front and no back; after the box is checked, the back-only list is built,
/// m_nBackColor becomes YMCKO and m_nFrontColor becomes none.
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

            // Both-sides takes priority over front-on-back; otherwise the flag picks back-only or
            // front-only.
            if (btnPrintOnBoth.IsChecked == true)
                m_PrintSide = PrintSide.kPS_Duplex;
            else if (pDevmode.printFrontOnBackSide == true)
                m_PrintSide = PrintSide.kPS_SimplexBack;
            else
            {
                m_PrintSide = PrintSide.kPS_Simplex;
               
            }

            // The devmode colors are set from the opposite fields, and the calls below swap them
            // once more, so InitRibbonCombinationFrontOnBack receives the old m_nFrontColor as
            // FrontColor. Unchecking works the other way: InitRibbonCombination receives the old
            // back color as the front color, so YMCKO on the back returns to the front.
            pDevmode.frontColor = m_nBackColor;
            pDevmode.backColor = m_nFrontColor;


            // LoadRotateOptions resets the rotation to None, so a rotation chosen before toggling
            // is dropped.
            LoadRotateOptions();
            if (pDevmode.printFrontOnBackSide == false)
            {
                InitRibbonCombination((MediaType)pDevmode.dm.dmMediaType, m_PrintSide, pDevmode.frontColor, pDevmode.backColor);
            } 
            else
            {
                InitRibbonCombinationFrontOnBack((MediaType)pDevmode.dm.dmMediaType, m_PrintSide, pDevmode.backColor, pDevmode.frontColor);
            }

            RotateImage();
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnPrintFrontOnBack_Click - Exit");
        }

        /// <summary>
        /// Sends a graphics test card using the saved preferences file, found by the same path
        /// SavePrintPreference writes. A return value of 1 counts as success, and anything else as
        /// failure.
        /// </summary>
        private void MnuPrintGraphicsCard_Click(object sender, RoutedEventArgs e)
        {
            string szDevmodePath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\"
                + ((App)System.Windows.Application.Current).PrinterFullname + "_" + ((App)System.Windows.Application.Current).PrinterSerialNo +
                "_" + ((App)System.Windows.Application.Current).PrinterIPAddress + ".xml";


            if (JaguarInvoke.PrintTestCard(((App)System.Windows.Application.Current).PrinterName, szDevmodePath) == 1)
            {
                System.Windows.MessageBox.Show("Test card sent to printer successfully.", ((App)System.Windows.Application.Current).PrinterName,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
            else
            {
                System.Windows.MessageBox.Show("Failed to print test card.", ((App)System.Windows.Application.Current).PrinterName,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }

        }
        /// <summary>
        /// Gathers the configuration card fields first, then prints with the saved preferences file
        /// and those fields; a return value of 1 counts as success.
        /// </summary>
        private void MnuPrintConfigCard_Click(object sender, RoutedEventArgs e)
        {
            GetConfigurationTestCardDetails();

            string szDevmodePath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\"
                + ((App)System.Windows.Application.Current).PrinterFullname+ "_" + ((App)System.Windows.Application.Current).PrinterSerialNo +
                "_" + ((App)System.Windows.Application.Current).PrinterIPAddress + ".xml";

            if (JaguarInvoke.PrintConfigurationCard(((App)System.Windows.Application.Current).PrinterName, szDevmodePath,
                mTestCard.Model, mTestCard.SerialNo, mTestCard.FirmwareVersion, mTestCard.PHSerialNo, mTestCard.PHResistance, 
                mTestCard.NetworkOptions, mTestCard.IPAddress, mTestCard.DHCP, mTestCard.MagEncoder, mTestCard.SmartCardOptions,
                mTestCard.RibbonDetect, mTestCard.CardCount, mTestCard.WIPAddress, mTestCard.WDHCP, mTestCard.WSSID,
                mTestCard.WSecurity, mTestCard.WChannel, mTestCard.bWirelessAvailable) == 1)
            {
                System.Windows.MessageBox.Show("Configuration test card sent to printer successfully.", ((App)System.Windows.Application.Current).PrinterName,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
            else
            {
                System.Windows.MessageBox.Show("Failed to print configuration test card.", ((App)System.Windows.Application.Current).PrinterName,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Source, destination and copies changes only recheck Apply; their values are read from
        /// the controls when Apply is pressed.
        /// </summary>
        private void cmbCardSource_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void cmbCardDestination_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void sldCopies_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
             UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Releases the mouse capture held by btnMenu once the pointer leaves its area. The area
        /// reaches upward by the test card button's height, so with a height of 30 the pointer may
        /// go up to 30 units above btnMenu before the capture is released; the left, right and
        /// bottom limits are btnMenu's own edges.
        /// </summary>
        private void btnMenu_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            //Check if mouse cursor has moved outside the ContextMenu 
            double posX = e.GetPosition(btnMenu).X;
            double posY = e.GetPosition(btnMenu).Y;
            if (posX < 0 || (posY < -1 * btnPrinttestCard.Height) || posX > btnMenu.ActualWidth || posY > btnMenu.ActualHeight)
            {
                btnMenu.ReleaseMouseCapture();
            }
        }
/// <summary>
/// Maps the new combination index to colors. When the front is printed on the back, the fields are
/// passed swapped so that the front-side result lands in m_nBackColor. An index of -1, left by
/// clearing the list, is skipped so the colors are not overwritten while a list is being rebuilt.
/// </summary>
private void cmbCombination_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - cmbCombination_SelectionChanged - Enter");
            if (cmbCombination.SelectedIndex >= 0)
            {
                if (pDevmode.printFrontOnBackSide == false)
                    SaveRibbonCombinations((MediaType)pDevmode.dm.dmMediaType, ref m_nFrontColor, ref m_nBackColor, ref nMonoColor); 
                else
                    SaveRibbonCombinations((MediaType)pDevmode.dm.dmMediaType, ref m_nBackColor, ref m_nFrontColor, ref nMonoColor);
            }
           
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - cmbCombination_SelectionChanged - Exit");
        }

        /// <summary>
        /// Closes the main window without saving, so any changes not yet applied are lost.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnClose_Click - Enter");
            ((MainWindow)System.Windows.Application.Current.MainWindow).Close();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnClose_Click - Exit");
        }
/// <summary>
/// Applies the page: reads the controls into the working devmode, copies the relevant fields into
/// the main window's devmode, and saves that devmode to the per-printer file. If the save works, a
/// changed card source is also sent to the printer as a feeder mode; after success, the host
/// dialog's Apply button is enabled and clicked, a custom message is sent to the host window, the
/// Apply baseline is taken again and focus returns to the main window. A failed save or feeder
/// update shows an error and does not retake the baseline.
/// </summary>
public void btnApply_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnApply_Click - Enter");
            // update source
            Get_SetupPageValues(ref pDevmode);
            ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.printSide = pDevmode.printSide;
            ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.frontColor = pDevmode.frontColor;
            ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.backColor = pDevmode.backColor;
            ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.destination = pDevmode.destination;
            ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.dm.dmDefaultSource = pDevmode.dm.dmDefaultSource;
            ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.dm.dmOrientation = pDevmode.dm.dmOrientation;
            ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.dm.dmCopies = pDevmode.dm.dmCopies;
            ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.frontRotation = pDevmode.frontRotation;
            ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.backRotation = pDevmode.backRotation;
            ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.printFrontOnBackSide = pDevmode.printFrontOnBackSide;

            //Save in the ProgramData location
            if (SavePrintPreference(((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode))
            {
                // The feeder mode is sent only when the source differs from the last applied one
                // and the index is not 3. The combo index is cast directly to eFeedMode, so the
                // item order has to follow that enum; for example, with m_Source at 1 and
                // selection 0, feed mode 0 is sent.
                if ( m_Source != cmbCardSource.SelectedIndex && cmbCardSource.SelectedIndex != 3)
                {
                    JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnApply_Click - Card source changed");
                    string xmlIN = "";
                    string xmlOUT = "";
                    ZMConfiguration config;
                    config = new ZMConfiguration();
                    config.FeederMode = (eFeedMode) cmbCardSource.SelectedIndex;
                    ConfigXMLWriter conifg = new ConfigXMLWriter(false);
                    // ComposeSetConfigXML returns the request text in xmlIN, which is logged and
                    // then sent, with its length given as the size.
                    conifg.ComposeSetConfigXML(config, ConfigXMLWriter.ConfigType.CONFIG_TYPE_JAGUAR_FEED_MODE, ref xmlIN, ref xmlOUT);
                    JaguarInvoke.OutputDebugString(xmlIN);
                    // A SetXML result of 1 counts as success, and only then is m_Source updated,
                    // so a failed send is tried again on the next Apply.
                    if (JaguarInvoke.SetXML(((App)System.Windows.Application.Current).PrinterName, "Set Config", xmlIN, (uint)xmlIN.Length) == 1)
                    {
            //Save it in local variable
                        m_Source = cmbCardSource.SelectedIndex;
                        JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - btnApply_Click - Exit");

                        // These locals hide the fields of the same name and fetch the handles
                        // again.
                        IntPtr ptrOK = GetDlgItem(((App)System.Windows.Application.Current).PreferenceWindowHandle, IDOK);
                        IntPtr ptrApply = GetDlgItem(((App)System.Windows.Application.Current).PreferenceWindowHandle, IDAPPLY);

                        MessageBox.Show("Settings have been saved successfully", ((App)System.Windows.Application.Current).PrinterName,
                       MessageBoxButton.OK, MessageBoxImage.Information);

                        // The host's Apply button is enabled before the simulated click, and
                        // SendMessage waits for each message to be handled before the page takes
                        // its baseline again.
                        EnableWindow(ptrApply, true);
                        SendMessage(ptrApply, BM_CLICK, 0, IntPtr.Zero);
                        SendMessage(((App)System.Windows.Application.Current).PreferenceWindowHandle, WM_USER + 1000, 0, IntPtr.Zero);

                        // Takes the baseline again so Apply stays disabled until the next change.
                        GetPageValues();
                        btnApply.IsEnabled = false;

                        SetForegroundWindow(new WindowInteropHelper(((App)System.Windows.Application.Current).MainWindow).Handle);
                    }
                    else
                    {
                        // The devmode file was already saved at this point; only the feeder mode
                        // change failed, and the baseline is not taken again.
                        MessageBox.Show("Failed to save settings", ((App)System.Windows.Application.Current).PrinterName,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {

                    // No feeder change is needed: same completion steps, using the handles stored
                    // by Fill_SetupPage.
                    MessageBox.Show("Settings have been saved successfully", ((App)System.Windows.Application.Current).PrinterName,
                    MessageBoxButton.OK, MessageBoxImage.Information);

                   EnableWindow(ptrApply, true);
                   SendMessage(ptrApply, BM_CLICK, 0, IntPtr.Zero);
                    SendMessage(((App)System.Windows.Application.Current).PreferenceWindowHandle, WM_USER + 1000, 0, IntPtr.Zero);

                    GetPageValues();
                    btnApply.IsEnabled = false;
                    SetForegroundWindow(new WindowInteropHelper(((App)System.Windows.Application.Current).MainWindow).Handle);
                }
            }
            else
            {
                // The devmode could not be written, so nothing is sent to the printer or to the
                // host dialog, although the main window's devmode already holds the new values.
                MessageBox.Show("Failed to save settings", ((App)System.Windows.Application.Current).PrinterName,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


    }
}
