/*
 * Runs a WPF page that writes and reads magnetic-stripe track data for the selected printer.
 * Fill_EncodeReadData loads the current mag settings from the main window's m_Devmode, enables the
 * page only when encoding is on, sets per-track length limits and stores PrinterName, which the
 * read path uses later. The track check boxes enable their text boxes, while the PreviewTextInput
 * and Pasting handlers filter characters by encoding type and track data format. Encode and Read
 * each send a request through JaguarInvoke.SendMagData, then poll printer status on a
 * BackgroundWorker with the page disabled, and re-enable it when the worker completes; Read also
 * copies the track text filled in by ZMWGetEIN into the boxes.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using AdvancedSettings.Communication;
using AdvancedSettings.Logger;
using AdvancedSettings.Properties;
using XMLParser;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for EncodeReadData.xaml
    /// </summary>
    public partial class EncodeReadData : Page
    {
        #region Declaration
        /// <summary>
        /// Bit mask of the tracks to read, rebuilt by btnRead_Click on each click: 0x01 for track
        /// 1, 0x02 for track 2, 0x04 for track 3. For example, tracks 1 and 3 checked give 0x05.
        /// The background read passes it to ZMWGetEIN.
        /// </summary>
        int nTrack;
        /// <summary>
        /// Receive buffers handed to ZMWGetEIN on the worker thread and read back in
        /// RunWorkerCompleted on the UI thread. They are fields, so the same three builders, with
        /// an initial capacity of 5000 characters, are reused by every read.
        /// </summary>
        System.Text.StringBuilder strTrack1 = new System.Text.StringBuilder(5000),
                            strTrack2 = new System.Text.StringBuilder(5000),
                            strTrack3 = new System.Text.StringBuilder(5000);
        /// <summary>
        /// Set only by Fill_EncodeReadData from App.PrinterName. The read worker and both failure
        /// messages use this field, while the encode path reads App.PrinterName directly, so
        /// Fill_EncodeReadData must run before a read.
        /// </summary>
        public string PrinterName;
        #endregion Declaration
        #region constructor

        /// <summary>
        /// Builds the controls declared in the page markup.
        /// </summary>
        public EncodeReadData()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - Constructor - Enter");
            InitializeComponent();
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - Constructor - Exit");
            // Set after InitializeComponent, because grpEncodeReadData exists only once the markup
            // has loaded; bindings inside the group then resolve against this page.
            this.grpEncodeReadData.DataContext = this;
        }

        #endregion constructor
        #region methods
        /// <summary>
        /// Loads the page from the main window's m_Devmode.magData. It records the printer name,
        /// shows coercivity, encode type and the hex flag, then sets MaxLength on each track box
        /// and clears all three boxes. When encoding is disabled it returns early, so the limits
        /// and the text are left as they were.
        /// </summary>
        public void Fill_EncodeReadData()
        {
            PrinterName = (Application.Current as App).PrinterName;
            // The printer name is stored before this check, so PrinterName is set even when the
            // page ends up disabled.
            if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeEnabled == false)
            {
                grpEncodeReadData.IsEnabled = false;
                return;
            }
            grpEncodeReadData.IsEnabled = true;
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - Fill_EncodeReadData - Enter");
            // Any coercivity other than HiCo is shown as the low-coercivity string.
            if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeCoercivity == MagCoercivityEnum.HiCo)
            {
                TxtCoercivity.Text = AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_COER_HIGH");
            }
            else
            {
                TxtCoercivity.Text = AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_COER_LOW");
            }
            TxtEncodeType.Text = ((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType.ToString();
            // The hex indicator and all later format checks look only at trackAttributes1, so the
            // track 1 format also governs tracks 2 and 3 throughout this page.
            TxtHex.Text = ((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.JIS_II ? AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ON") : AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_OFF");
            // Encode types not listed here leave the MaxLength values from a previous fill
            // unchanged.
            switch (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType)
            {
                // In ISO format the limits are 76, 37 and 104 characters for tracks 1 to 3.
                case MagEncodingTypeEnum.Tracks1_2_3:
                case MagEncodingTypeEnum.Tracks2_3_3DES:
                case MagEncodingTypeEnum.Tracks2_3_AES:
                    if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.ISO)
                    {
                        txtTrack1.MaxLength = 76;
                        txtTrack2.MaxLength = 37;
                        txtTrack3.MaxLength = 104;
                    }
                    else
                    {
                        // Any non-ISO format doubles each ISO limit: 76 becomes 152, 37 becomes 74
                        // and 104 becomes 208.
                        txtTrack1.MaxLength = 152;
                        txtTrack2.MaxLength = 74;
                        txtTrack3.MaxLength = 208;
                    }
                    break;
                // Same limits for tracks 1 and 2 as above, but track 3 is capped at 79 in ISO
                // format, or 158 in any other format.
                case MagEncodingTypeEnum.Tracks1_2_Only:
                    if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.ISO)
                    {
                        txtTrack1.MaxLength = 76;
                        txtTrack2.MaxLength = 37;
                        txtTrack3.MaxLength = 79;
                    }
                    else
                    {
                        txtTrack1.MaxLength = 152;
                        txtTrack2.MaxLength = 74;
                        txtTrack3.MaxLength = 158;
                    }
                    break;
            }
            // Clearing after the limits are set keeps old text from a previous fill from outliving
            // a MaxLength change.
            txtTrack1.Text = "";
            txtTrack2.Text = "";
            txtTrack3.Text = "";

            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - Fill_EncodeReadData - Exit");
        }
        #endregion methods
        #region Event Handler
        /// <summary>
        /// Unchecking a track both disables and empties its box. Encode and Read rely on the check
        /// box rather than the text to decide which tracks to include.
        /// </summary>
        private void chkTrack1_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - chkTrack1_Click - Enter");
            if (chkTrack1.IsChecked == true)
            {
                txtTrack1.IsEnabled = true;
            }
            else
            {
                txtTrack1.IsEnabled = false;
                txtTrack1.Text = "";
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - chkTrack1_Click - Exit");
        }

        private void chkTrack2_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - chkTrack2_Click - Enter");
            if (chkTrack2.IsChecked == true)
            {
                txtTrack2.IsEnabled = true;
            }
            else
            {
                txtTrack2.IsEnabled = false;
                txtTrack2.Text = "";
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - chkTrack2_Click - Exit");
        }

        private void chkTrack3_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - chkTrack3_Click - Enter");
            if (chkTrack3.IsChecked == true)
            {
                txtTrack3.IsEnabled = true;
            }
            else
            {
                txtTrack3.IsEnabled = false;
                txtTrack3.Text = "";
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - chkTrack3_Click - Exit");
        }

        /// <summary>
        /// Validates the check boxes and texts, builds one "~n=" command string per checked track
        /// and sends it with mode 0 to SendMagData on the UI thread. A BackgroundWorker then polls
        /// printer status until the job reaches a final code, and the page stays disabled until the
        /// worker completes. Each validation failure shows a message and returns before anything is
        /// sent.
        /// </summary>
        private void btnEncode_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Enter");
            // A checked track with an empty box is reported per track, in the order track 1, 2, 3,
            // so only the first failing track produces a message.
            if (chkTrack1.IsChecked == true && txtTrack1.Text.Length == 0)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit");
                MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_TRACK1_NO_VALID_DATA"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (chkTrack2.IsChecked == true && txtTrack2.Text.Length == 0)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit-1");
                MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_TRACK2_NO_VALID_DATA"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (chkTrack3.IsChecked == true && txtTrack3.Text.Length == 0)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit-2");
                MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_TRACK3_NO_VALID_DATA"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // Rejects the click when no box holds any text, whatever the check boxes show.
            if(txtTrack1.Text.Length == 0 && txtTrack2.Text.Length == 0 && txtTrack3.Text.Length == 0)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit-3");
                MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_NO_MAGENC_DATA"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // When all three tracks are checked, the data is accepted as long as any box has text.
            // Otherwise the click is rejected only if no track at all is checked.
            if (chkTrack1.IsChecked == true && chkTrack2.IsChecked == true && chkTrack3.IsChecked == true)
            {
                if (txtTrack1.Text.Length == 0 && txtTrack2.Text.Length == 0 && txtTrack3.Text.Length == 0)
                {
                    JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit-4");
                    MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_NO_MAGENC_DATA"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            }
            else
            {
                if (chkTrack1.IsChecked == false && chkTrack2.IsChecked == false && chkTrack3.IsChecked == false)
                {
                    JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit-5");
                    MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_NO_MAGENC_DATA"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            }
            // The group is disabled before the send and is re-enabled only in RunWorkerCompleted,
            // so a second encode or read cannot start while this one is polling.
            grpEncodeReadData.IsEnabled = false;
            String MAIN_TRACK1, MAIN_TRACK2, MAIN_TRACK3;
            // Each checked track becomes its number's prefix plus its text, for example track 2
            // checked with "1234" gives "~2=1234". An unchecked track becomes an empty string
            // rather than a bare prefix.
            MAIN_TRACK1 = "~1=";
            MAIN_TRACK2 = "~2=";
            MAIN_TRACK3 = "~3=";
            if (chkTrack1.IsChecked == true)
                MAIN_TRACK1 += txtTrack1.Text;
            else
                MAIN_TRACK1 = "";
            if (chkTrack2.IsChecked == true)
                MAIN_TRACK2 += txtTrack2.Text;
            else
                MAIN_TRACK2 = "";
            if (chkTrack3.IsChecked == true)
                MAIN_TRACK3 += txtTrack3.Text;
            else
                MAIN_TRACK3 = "";
            // The configuration path combines the ALLUSERSPROFILE folder, a fixed "ZC Printer
            // Drivers\Config" subfolder and a file named from the printer's full name, serial
            // number and IP address joined by underscores, ending in ".xml".
            string APT_PATH = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\ZC Printer Drivers" + "\\" + "Config" + "\\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";
            // Mode 0 is passed here and mode 1 in btnRead_Click; this is the only difference in
            // how the two paths call SendMagData.
            JaguarInvoke.SendMagData((Application.Current as App).PrinterName, MAIN_TRACK1, MAIN_TRACK2, MAIN_TRACK3, 0, APT_PATH);
            // Only the status polling runs on the worker; the send itself has already returned on
            // the UI thread.
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += (s, e1) =>
            {
                try
                {
                    string strPrinterStatus = string.Empty;
                    ZMGeneralStatus zmGeneralStatus = new ZMGeneralStatus();
                    // The main window arrives as the worker argument from RunWorkerAsync, so the
                    // worker reaches oInterface through that reference rather than through
                    // Application.Current.MainWindow.
                    MainWindow frmMSMCFrm = (MainWindow)e1.Argument;
                    int dwJobstatus = 0;
                    // The worker waits 2 seconds before the first status query, then queries once
                    // per second.
                    System.Threading.Thread.Sleep(2000);
                    do
                    {
                        dwJobstatus = 0;
                        JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - Inside loop");
                        dwJobstatus = frmMSMCFrm.oInterface.GetPrinterStatus(ref strPrinterStatus, ref zmGeneralStatus);
                        JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - dwJobstatus" + dwJobstatus.ToString());
                        System.Threading.Thread.Sleep(1000);
                    }
                    // The loop ends only when GetPrinterStatus returns 2, 35, 7 or 4001, or when a
                    // call throws. Any other code keeps it polling.
                    while (dwJobstatus != 2
                            && dwJobstatus != 35
                            && dwJobstatus != 7
                            && dwJobstatus != 4001);
                    JaguarInvoke.OutputDebugString(strPrinterStatus);
                }
                catch (Exception)
                {
                    MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_DATA_READ_FAILED"), PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - btnRead_Click  Failed - Exit");
                }
            };
            // A BackgroundWorker started from the UI thread raises this event back on the UI
            // thread, so touching the group here is allowed. It runs whether the work succeeded or
            // threw.
            backgroundWorker.RunWorkerCompleted += (s, e2) =>
            {
                //Enable controls
                grpEncodeReadData.IsEnabled = true;
            };
            // Passing the main window as the argument gives the worker the reference it casts in
            // DoWork.
            backgroundWorker.RunWorkerAsync(Application.Current.MainWindow);
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit");
        }

        /// <summary>
        /// Clears the boxes, builds the nTrack mask from the check boxes and disables the group. A
        /// worker then sends a mode 1 request with empty track strings, polls status the same way
        /// as encode, and calls ZMWGetEIN to fill the three builders. The completed handler copies
        /// them into the boxes and re-enables the group. Unlike encode, no check-box validation is
        /// done, so a read with no track checked passes a mask of 0.
        /// </summary>
        private void btnRead_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - btnRead - btnRead_Click");
            txtTrack1.Text = "";
            txtTrack2.Text = "";
            txtTrack3.Text = "";
            // The mask is rebuilt from zero on every click, so tracks checked in an earlier read
            // do not carry over.
            nTrack = 0;
            if (chkTrack1.IsChecked == true)
            {
                nTrack |= 0x01;
            }

            if (chkTrack2.IsChecked == true)
            {
                nTrack |= 0x02;
            }

            if (chkTrack3.IsChecked == true)
            {
                nTrack |= 0x04;
            }

            // Disabled here and re-enabled in RunWorkerCompleted, so the check boxes cannot change
            // while the worker uses nTrack.
            grpEncodeReadData.IsEnabled = false;

            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += (s, e1) =>
            {
                try
                {
                    int dwJobstatus = 0;
                    string strPrinterStatus = string.Empty;
                    ZMGeneralStatus zmGeneralStatus = new ZMGeneralStatus();
                    MainWindow frmMSMCFrm = (MainWindow)e1.Argument;
                    // The same configuration path as the encode path, built here on the worker
                    // thread.
                    string APT_PATH = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\ZC Printer Drivers" + "\\" + "Config" + "\\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";
                    // Uses the PrinterName field set by Fill_EncodeReadData, and mode 1 with no
                    // track text.
                    JaguarInvoke.SendMagData(PrinterName, "", "", "", 1, APT_PATH);
                    System.Threading.Thread.Sleep(2000);
                    do
                    {
                        dwJobstatus = 0;
                        JaguarInvoke.OutputDebugString("AdvancedSettings - btnRead - Inside loop");
                        dwJobstatus = frmMSMCFrm.oInterface.GetPrinterStatus(ref strPrinterStatus, ref zmGeneralStatus);
                        JaguarInvoke.OutputDebugString("AdvancedSettings - btnRead - dwJobstatus" + dwJobstatus.ToString());
                        System.Threading.Thread.Sleep(1000);
                    }
                    while (dwJobstatus != 2
                            && dwJobstatus != 35
                            && dwJobstatus != 7
                            && dwJobstatus != 4001);
                    JaguarInvoke.OutputDebugString(strPrinterStatus);


                    // Runs only after the polling loop exits on one of the four final codes; if
                    // anything above throws, the catch skips this call and the builders keep their
                    // earlier contents.
                    JaguarInvoke.ZMWGetEIN(PrinterName, nTrack, strTrack1, strTrack2, strTrack3);
                }
                catch (Exception)
                {
                    MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_DATA_READ_FAILED"), PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - btnRead_Click  Failed - Exit");
                }
            };
            // Copies whatever the builders hold into the boxes, including after a failure in
            // DoWork.
            backgroundWorker.RunWorkerCompleted += (s, e2) =>
            {
                //Reading the track data
                txtTrack1.Text = strTrack1.ToString();
                txtTrack2.Text = strTrack2.ToString();
                txtTrack3.Text = strTrack3.ToString();
                //Enable controls
                grpEncodeReadData.IsEnabled = true;
            };
            // The page's own click sender and event args are not used by the worker; only the main
            // window is passed along.
            backgroundWorker.RunWorkerAsync(Application.Current.MainWindow);
        }

        /// <summary>
        /// Filters typed track 1 characters. Setting Handled to true drops the character, and false
        /// lets it through. With 3DES or AES encoding every character is accepted. Only the first
        /// character of the composed text is tested.
        /// </summary>
        private void txtTrack1_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack1_PreviewTextInput - Enter");
            // Encrypted encode types bypass all filtering, so any character can be typed in this
            // mode.
            if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks2_3_3DES ||
                ((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks2_3_AES)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack1_PreviewTextInput - Exit");
                e.Handled = false;
                return;
            }
            // An empty composition has nothing to test, so the method returns here with Handled
            // left unchanged, which lets the input through.
            if (e.Text.Length == 0) return;
            char[] obj = e.Text.ToCharArray();
            // ISO format uses a character set; any other format accepts only what ValidateHex
            // passes.
            if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.ISO)
            {
                // Accepts backspace, 0x40 to 0x5D (@, A to Z, [, \ and ]), digits, 0x20 to 0x2E
                // and 0x3A to 0x40. For example 'Q' (0x51) passes here, while 'a' (0x61) goes on
                // to the switch.
                if (obj[0] == 0x08 //Backspace
                    || (obj[0] >= 0x40 && obj[0] < 0x5E) //Upper cases and Numbers
                    || (obj[0] >= 0x30 && obj[0] < 0x3A)
                    || (obj[0] >= 0x20 && obj[0] < 0x2F)
                    || (obj[0] > 0x39 && obj[0] < 0x41))
                {
                    e.Handled = false;
                }
                else
                {
                    // Characters outside the ranges above still pass if listed here, such as '/'
                    // (0x2F), '^' (0x5E) or '_' (0x5F); anything else, including every lowercase
                    // letter, is rejected.
                    switch (((int)obj[0]))
                    {
                        case 0x19:
                        case 0x20: // (space) 
                        case 0x21: // !
                        case 0x22: // ""
                        case 0x24: // $
                        case 0x26: // &
                        case 0x27: // '
                        case 0x28: // (
                        case 0x29: // )
                        case 0x2A: // * 
                        case 0x2C: // ,
                        case 0x2D: // -
                        case 0x2E: // .
                        case 0x2F: // /
                        case (0x3A): // :
                        case 0x3B: // ;
                        case 0x3C: // <
                        case 0x3E: // >
                        case 0x40: // @
                        case 0x5B: // [
                        case 0x5C: // \ 
                        case 0x5D: // ]
                        case 0x5E: // ^
                        case 0x5F: // _
                            {
                                e.Handled = false;
                                break;
                            }
                        default:
                            {
                                e.Handled = true;
                                break;
                            }
                    }
                }
            }
            else if (ValidateHex(obj))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack1_PreviewTextInput - Exit-1");
        }

        /// <summary>
        /// Filters typed track 2 characters. Encrypted encode types accept everything. In ISO
        /// format only digits and 0x3A to 0x3F except '=' are allowed; other formats use
        /// ValidateHex.
        /// </summary>
        private void txtTrack2_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack2_PreviewTextInput - Enter");
            if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks2_3_3DES ||
                ((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks2_3_AES)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack2_PreviewTextInput - Exit");
                e.Handled = false;
                return;
            }
            if (e.Text.Length == 0) return;
            char[] obj = e.Text.ToCharArray();
            // Like track 1, this checks the track 1 data format, not a separate track 2 setting.
            if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.ISO)
            {
                // Backspace and '=' (0x3D) are rejected outright, even though '=' lies inside the
                // 0x3A to 0x3F range accepted below.
                if (obj[0] != 0x08 //Backspace
                    && obj[0] != 0x3D)
                {
                    // Char.IsNumber is true for Unicode numeric characters as well as '0' to '9',
                    // so non-ASCII digits also pass.
                    bool fIsValidCharacter = Char.IsNumber(obj[0]);
                    // Adds ':', ';', '<', '>' and '?' to the accepted set. For example ';' (0x3B)
                    // passes and 'A' (0x41) is rejected.
                    if (obj[0] > 0x39 && obj[0] < 0x40)
                    {
                        fIsValidCharacter = true;
                    }
                    e.Handled = !fIsValidCharacter;
                }
                else
                {
                    e.Handled = true;
                }
            }
            else
            {
                if (ValidateHex(obj))
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack2_PreviewTextInput - Exit");
        }

        /// <summary>
        /// Filters typed track 3 characters. Encrypted encode types accept everything. In ISO
        /// format the accepted set depends on whether the encode type is Tracks1_2_Only; other
        /// formats use ValidateHex.
        /// </summary>
        private void txtTrack3_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack3_PreviewTextInput - Enter");
            if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks2_3_3DES ||
                ((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks2_3_AES)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack3_PreviewTextInput - Exit");
                e.Handled = false;
                return;
            }
            if (e.Text.Length == 0) return;
            char[] obj = e.Text.ToCharArray();
            // Again the track 1 data format decides the branch for this track.
            if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.ISO)
            {
                // With Tracks1_2_Only, this box takes the wider letter-and-digit set; for other
                // encode types it takes only digits and punctuation.
                if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks1_2_Only)
                {
                    // Accepts backspace, 'A' to 'Z' (0x41 to 0x5A), digits and 0x3A to 0x3F. '@'
                    // (0x40) is excluded because the letter test starts above 0x40.
                    if (obj[0] == 0x08 //Backspace
                    || (obj[0] > 0x40 && obj[0] < 0x5B) //characters
                    || (obj[0] >= 0x30 && obj[0] < 0x3A)//Numbers
                    || (obj[0] > 0x39 && obj[0] < 0x40))//special characters
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        // Adds space, '$', '(', ')', '-', '.', '/' and '^' to the accepted set;
                        // any other character, including lowercase letters, is rejected.
                        switch (((int)obj[0]))
                        {
                            case 0x20:
                            case 0x24:
                            case 0x28:
                            case 0x29:
                            case 0x2D:
                            case 0x2E:
                            case 0x2F:
                            case 0x5E:
                                e.Handled = false;
                                break;
                            default:
                                e.Handled = true;
                                break;
                        }
                    }
                }
                else
                {
                    // Accepts digits, '=', backspace and 0x3A to 0x3F, so for example "1=2" can be
                    // typed but 'A' cannot.
                    if ((obj[0] >= 0x30 && obj[0] < 0x3A) || ((obj[0] == 0x3D)) || (obj[0] == 0x08) || ((obj[0] > 0x39 && obj[0] < 0x40)))
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
            }
            else
            {
                // Only the first character is tested, so hex digits must be typed one at a time to
                // be filtered.
                if (ValidateHex(obj))
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack3_PreviewTextInput - Exit");
        }

        /// <summary>
        /// Checks only the first element of the array, which the callers guarantee is non-empty. It
        /// returns true for any character Char.IsNumber accepts and for uppercase 'A' to 'F';
        /// lowercase 'a' to 'f' are rejected.
        /// </summary>
        private bool ValidateHex(char[] ch)
        {
            // Char.IsNumber also accepts Unicode numerics beyond '0' to '9'.
            if (Char.IsNumber(ch[0]) == true)
                return true;
            if ((ch[0] >= 'A' && ch[0] <= 'F'))
                return true;
            return false;
        }

        /// <summary>
        /// Checks pasted text for track 3 character by character and stops at the first invalid
        /// one. The paste itself is not cancelled; instead a message and a clearing of the box are
        /// queued on the dispatcher. With 3DES or AES encoding everything is allowed. The rule set
        /// is chosen by encode type alone; the data format is not consulted here.
        /// </summary>
        private void txtTrack3_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack3_Pasting - Enter");
            // Your operation getting clipboard data
            if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks2_3_3DES ||
                ((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks2_3_AES)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack3_Pasting - Exit");
                e.Handled = false;
                return;
            }
            // Assumes the pasted data has a text form, since ToString is called on the GetData
            // result directly.
            string clpbrdstring = e.DataObject.GetData(System.Windows.DataFormats.Text).ToString();
            char[] obj = clpbrdstring.ToCharArray();
            bool fIsValidCharacter = false;
            // fIsValidCharacter is overwritten for each character, so the result reflects the
            // character just tested, and the loop breaks on the first failure.
            for (int i = 0; i < clpbrdstring.Length; i++)
            {
                // Same sets as typed input in ISO format: with Tracks1_2_Only, letters, digits,
                // 0x3A to 0x3F and the switch's punctuation; otherwise digits, '=', backspace and
                // 0x3A to 0x3F.
                if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks1_2_Only)
                {
                    if (obj[i] == 0x08 //Backspace
                    || (obj[i] > 0x40 && obj[i] < 0x5B) //characters
                    || (obj[i] >= 0x30 && obj[i] < 0x3A)//Numbers
                    || (obj[i] > 0x39 && obj[i] < 0x40))//special characters
                    {
                        fIsValidCharacter = true;
                    }
                    else
                    {
                        switch (((int)obj[i]))
                        {
                            case 0x20:
                            case 0x24:
                            case 0x28:
                            case 0x29:
                            case 0x2D:
                            case 0x2E:
                            case 0x2F:
                            case 0x5E:
                                fIsValidCharacter = true;
                                break;
                            default:
                                fIsValidCharacter = false;
                                break;
                        }
                    }
                }
                else
                {
                    // For example pasting "12=34" passes every character, while "12A" fails at
                    // 'A'.
                    if ((obj[i] >= 0x30 && obj[i] < 0x3A) || ((obj[i] == 0x3D)) || (obj[i] == 0x08) || ((obj[i] > 0x39 && obj[i] < 0x40)))
                    {
                        fIsValidCharacter = true;
                    }
                    else
                    {
                        fIsValidCharacter = false;
                    }
                }
                // Only one message is queued per paste because the loop breaks right after
                // queuing.
                if (fIsValidCharacter == false)
                {
                    System.Windows.Threading.Dispatcher dispatcher = Application.Current.Dispatcher;
                    // BeginInvoke queues the action instead of running it now, so it runs after
                    // this handler returns and the paste has been applied, and clearing the box
                    // then removes the pasted text along with anything typed before it.
                    dispatcher.BeginInvoke((Action)(() =>
                    {
                        JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack3_Pasting - Exit");
                        MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_DATA"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        txtTrack3.Text = "";
                    }));
                    break;
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack3_Pasting - Exit");
        }

        /// <summary>
        /// Checks pasted text for track 1 character by character and queues a message and a
        /// clearing of the box on the first invalid character. With 3DES or AES encoding everything
        /// is allowed. This handler applies one rule set, whatever the data format.
        /// </summary>
        private void txtTrack1_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack1_Pasting - Enter");
            // Your operation getting clipboard data
            if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks2_3_3DES ||
                ((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks2_3_AES)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack1_Pasting - Exit");
                e.Handled = false;
                return;
            }
            bool fIsValidCharacter = false;
            // Assumes the pasted data has a text form, since ToString is called on the GetData
            // result directly.
            string clpbrdstring = e.DataObject.GetData(System.Windows.DataFormats.Text).ToString();
            for (int i = 0; i < clpbrdstring.Length; i++)
            {
                char[] obj = clpbrdstring.ToCharArray();
                // Accepts backspace, 0x41 to 0x5D, digits, 0x20 to 0x2E and 0x3A to 0x40.
                // Lowercase 0x61 to 0x7A is rejected in the next branch before the switch is
                // reached.
                if (obj[i] == 0x08 //Backspace
                    || (obj[i] > 0x40 && obj[i] < 0x5E) //characters
                     || (obj[i] >= 0x30 && obj[i] < 0x3A)
                     || (obj[i] >= 0x20 && obj[i] < 0x2F)
                     || (obj[i] > 0x39 && obj[i] < 0x41))
                {
                    fIsValidCharacter = true;
                }
                else if (((int)obj[i]) >= 0x61 && ((int)obj[i]) <= 0x7A)
                {
                    fIsValidCharacter = false;
                }
                else
                {
                    // Remaining characters pass only if listed here: space, '$', '(', ')', '-',
                    // '.', '/' or '^'. For example '/' passes and '_' (0x5F) fails.
                    switch (((int)obj[i]))
                    {
                        case 0x20:
                        case 0x24:
                        case 0x28:
                        case 0x29:
                        case 0x2D:
                        case 0x2E:
                        case 0x2F:
                        case 0x5E:
                            fIsValidCharacter = true;
                            break;
                        default:
                            fIsValidCharacter = false;
                            break;
                    }
                }

                // Only one message is queued per paste because the loop breaks right after
                // queuing.
                if (fIsValidCharacter == false)
                {
                    System.Windows.Threading.Dispatcher dispatcher = Application.Current.Dispatcher;
                    dispatcher.BeginInvoke((Action)(() =>
                    {
                        JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack1_Pasting - Exit");
                        MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_DATA"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        txtTrack1.Text = "";
                    }));
                    break;
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack1_Pasting - Exit");
        }

        /// <summary>
        /// Checks pasted text for track 2 and queues a message and a clearing of the box on the
        /// first invalid character. Encrypted encode types skip the check. The accepted set is
        /// digits plus 0x3A to 0x3F, whatever the data format.
        /// </summary>
        private void txtTrack2_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack2_Pasting - Enter");
            // Your operation getting clipboard data
            if (((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks2_3_3DES ||
                ((Application.Current.MainWindow) as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Tracks2_3_AES)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack2_Pasting - Exit");
                e.Handled = false;
                return;
            }
            string clpbrdstring = e.DataObject.GetData(System.Windows.DataFormats.Text).ToString();
            char[] obj = clpbrdstring.ToCharArray();
            // The result is recomputed for each character, and the loop breaks on the first
            // failure.
            for (int i = 0; i < clpbrdstring.Length; i++)
            {
                bool fIsValidCharacter = Char.IsNumber(obj[i]);
                // This range includes '=' (0x3D), so "123=456" passes every character.
                if (obj[i] > 0x39 && obj[i] < 0x40)
                {
                    fIsValidCharacter = true;
                }
                // The message and clearing are queued rather than run here, so they apply after
                // the paste has gone into the box.
                if (fIsValidCharacter == false)
                {
                    System.Windows.Threading.Dispatcher dispatcher = Application.Current.Dispatcher;
                    dispatcher.BeginInvoke((Action)(() =>
                    {
                        MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_DATA"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        txtTrack2.Text = "";
                    }));
                    break;
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack2_Pasting - Exit");
        }

        #endregion Event Handler

    }
}
