/*
 * Runs a WPF page that writes typed magnetic-stripe track data to the printer or reads tracks back
 * from it, based on the main window's devmode magnetic settings. Fill_EncodeReadData prepares the
 * page: it copies the printer name from App, enables or disables the group, shows coercivity, type
 * and hex mode, and sets per-track length limits. Key and paste handlers limit each track's
 * characters by data format and encoding type. Encode and Read disable the group, call SendMagData
 * and poll GetPrinterStatus on a BackgroundWorker, re-enabling the group on completion; Read also
 * calls ZMWGetEIN and copies the three shared StringBuilders into the text boxes.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XMLParser;
using static AdvancedSettings.Communication.JaguarInvoke;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for EncodeReadData.xaml
    /// </summary>
    public partial class EncodeReadData : Page
    {
        /// <summary>
        /// Bitmask of checked tracks built by btnRead_Click and passed to ZMWGetEIN: track 1 adds
        /// 1, track 2 adds 2, track 3 adds 4.
        /// </summary>
        int nTrack;
        /// <summary>
        /// The three builders start with capacity 5000 and are passed to ZMWGetEIN on the worker
        /// thread. They are read only in RunWorkerCompleted, after the worker has finished.
        /// </summary>
        StringBuilder strTrack1 = new StringBuilder(5000);
        StringBuilder strTrack2 = new StringBuilder(5000);
        StringBuilder strTrack3 = new StringBuilder(5000);
        /// <summary>
        /// Null until Fill_EncodeReadData runs. Read passes it to SendMagData and ZMWGetEIN, and
        /// the worker's error box uses it as its title.
        /// </summary>
        public string PrinterName;

        public EncodeReadData()
        {
            OutputDebugString("AdvancedSettings - EncodeReadData - Constructor - Enter");
            this.InitializeComponent();
            OutputDebugString("AdvancedSettings - EncodeReadData - Constructor - Exit");
            // Set after InitializeComponent because grpEncodeReadData exists only once the XAML
            // has loaded; bindings inside the group then resolve against this page.
            grpEncodeReadData.DataContext = this;
        }

        /// <summary>
        /// Fills the page from the main window's m_Devmode.magData. When encoding is disabled it
        /// only disables the group and returns, leaving the text boxes and limits as they were.
        /// </summary>
        public void Fill_EncodeReadData()
        {
            PrinterName = (Application.Current as App).PrinterName;
            if (!(Application.Current.MainWindow as MainWindow).m_Devmode.magData.magEncodeEnabled)
            {
                grpEncodeReadData.IsEnabled = false;
                return;
            }
            else
            {
                grpEncodeReadData.IsEnabled = true;
            }
            OutputDebugString("AdvancedSettings - EncodeReadData - Fill_EncodeReadData - Enter");
            {
                // Any coercivity other than HighCo is shown as "Low".
                if ((Application.Current.MainWindow as MainWindow).m_Devmode.magData.magEncodeCoercivity == MagCoercivityEnum.HighCo)  
                {
                    TxtCoercivity.Text = "High";
                }
                else
                {
                    TxtCoercivity.Text = "Low";
                } 

                TxtEncodeType.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.magEncodeType.ToString();
                // Hex mode and the length limits below use trackAttributes1's format for all three
                // tracks.
                TxtHex.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.Hex ? "On" : "Off";

                // The limits depend on encoding type and format. For example, ISO in ASCII gives
                // 76, 37 and 79 characters for tracks 1, 2 and 3.
                switch ((Application.Current.MainWindow as MainWindow).m_Devmode.magData.magEncodeType)
                {
                    case MagEncodingTypeEnum.AAMVA:
                        if ((Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.Ascii)
                        {
                            txtTrack1.MaxLength = 76;
                            txtTrack2.MaxLength = 37;
                            txtTrack3.MaxLength = 104;
                        }
                        else
                        {
                            // Each hex limit is exactly double its ASCII counterpart (76 → 152, 37
                            // → 74, 104 → 208), giving two hex digits per character.
                            txtTrack1.MaxLength = 152;
                            txtTrack2.MaxLength = 74;
                            txtTrack3.MaxLength = 208;
                        }
                        break;
                    case MagEncodingTypeEnum.ISO:
                        if ((Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.Ascii)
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
                    // Any other encoding type keeps whatever MaxLength values the boxes already
                    // have.
                    default:
                        break;
                }

                // Clearing on every fill means data typed earlier never carries over after the
                // settings change.
                txtTrack1.Text = "";
                txtTrack2.Text = "";
                txtTrack3.Text = "";

            }
            OutputDebugString("AdvancedSettings - EncodeReadData - Fill_EncodeReadData - Exit");
        }
        /// <summary>
        /// Unchecking a track disables its box and erases its text, so an unchecked track never
        /// keeps data that Encode could pick up.
        /// </summary>
        private void chkTrack1_Click(object sender, RoutedEventArgs e)
        {
            OutputDebugString("AdvancedSettings - EncodeReadData - chkTrack1_Click - Enter");

            if (chkTrack1.IsChecked == true)
            {
                txtTrack1.IsEnabled = true;
            }
            else
            {
                txtTrack1.IsEnabled = false;
                txtTrack1.Text = "";
            }
            OutputDebugString("AdvancedSettings - EncodeReadData - chkTrack1_Click - Exit");

        }

        private void chkTrack2_Click(object sender, RoutedEventArgs e)
        {
            OutputDebugString("AdvancedSettings - EncodeReadData - chkTrack2_Click - Enter");

            if (chkTrack2.IsChecked == true)
            {
                txtTrack2.IsEnabled = true;
            }
            else
            {
                txtTrack2.IsEnabled = false;
                txtTrack2.Text = "";
            }
            OutputDebugString("AdvancedSettings - EncodeReadData - chkTrack2_Click - Exit");

        }

        private void chkTrack3_Click(object sender, RoutedEventArgs e)
        {
            OutputDebugString("AdvancedSettings - EncodeReadData - chkTrack3_Click - Enter");

            if (chkTrack3.IsChecked == true)
            {
                txtTrack3.IsEnabled = true;
            }
            else
            {
                txtTrack3.IsEnabled = false;
                txtTrack3.Text = "";
            }
            OutputDebugString("AdvancedSettings - EncodeReadData - chkTrack3_Click - Exit");

        }

        /// <summary>
        /// Validates the track boxes, builds the "~n=" strings, sends them synchronously on the UI
        /// thread, then waits for the printer on a background worker.
        /// </summary>
        private void btnEncode_Click(object sender, RoutedEventArgs e)
        {
            OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Enter");
            // Checked tracks are tested one at a time first, so a checked but empty track 1 is
            // reported before anything else. Each failure shows an error box and returns before
            // the group is disabled.
            if(chkTrack1.IsChecked==true && txtTrack1.Text.Length == 0)
            {
                OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit");
                MessageBox.Show("Track 1 has no valid data.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error); return;
            }
            if (chkTrack2.IsChecked == true && txtTrack2.Text.Length == 0)
            {
                OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit-1");
                MessageBox.Show("Track 2 has no valid data.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error); return;
            }
            if (chkTrack3.IsChecked == true && txtTrack3.Text.Length == 0)
            {
                OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit-2");
                MessageBox.Show("Track 3 has no valid data.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error); return;
            }
            // Reached only when every checked track has text. The message then fires when all
            // boxes are empty, or, in the last branch, when no track is checked at all.
            if (txtTrack1.Text.Length == 0 && txtTrack2.Text.Length == 0 && txtTrack3.Text.Length == 0)
            {
                OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit-3");
                MessageBox.Show("There is no magnetic data to be encoded. Please enter some data to  "
                    + "encode.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error); return;
            }
            else if(chkTrack1.IsChecked==true && chkTrack2.IsChecked==true && chkTrack3.IsChecked==true)
            {
                if( txtTrack1.Text.Length ==0 && txtTrack2.Text.Length == 0 && txtTrack3.Text.Length == 0)
                {
                    OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit-4");
                    MessageBox.Show("There is no magnetic data to be encoded. Please enter some data to  "
                    + "encode.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error); return;
                }
            }
            else if (chkTrack1.IsChecked == false && chkTrack2.IsChecked == false && chkTrack3.IsChecked == false)
            {
                OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit-5");
                MessageBox.Show("There is no magnetic data to be encoded. Please enter some data to  "
                    + "encode.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error); return;
            }

            // The group stays disabled until the worker's RunWorkerCompleted re-enables it, which
            // blocks a second Encode or Read meanwhile.
            grpEncodeReadData.IsEnabled = false;
            string strTrackData1="";
            string strTrackData2="";
            string strTrackData3="";

            if (chkTrack1.IsChecked == true)
            {
                // Each checked track gets a prefix with its number: track 1 with text "ABC"
                // becomes "~1=ABC". Unchecked tracks stay empty strings.
                strTrackData1 = "~1=" + txtTrack1.Text;
            }
            else
            {
                strTrackData1 = "";
            }
            if (chkTrack2.IsChecked == true)
            {
                strTrackData2 = "~2=" + txtTrack2.Text;
            }
            else
            {
                strTrackData2 = "";
            }
            if (chkTrack3.IsChecked == true)
            {
                strTrackData3 = "~3=" + txtTrack3.Text;
            }
            else
            {
                strTrackData3 = "";
            }
            // Builds the config path from ALLUSERSPROFILE, the "ZC Printer Drivers\Config" folder
            // and the printer's full name, serial number and IP address joined by underscores,
            // with ".xml" appended.
            string FileDir = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE")
         + "\\ZC Printer Drivers\\Config\\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";
            // Encode passes 0 as the fifth argument, where Read passes 1. This call runs before
            // the worker starts, so the UI thread waits for it.
            SendMagData((Application.Current as App).PrinterName, strTrackData1, strTrackData2, strTrackData3, 0,FileDir);

            // The worker only waits for the printer. It reads nothing back, and its completion
            // handler just re-enables the group.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e1) =>
            {
                try
                {
                    string strOutput = "";
                    ZMGeneralStatus status = new ZMGeneralStatus();
                    MainWindow main = (MainWindow)e1.Argument;
                    int dwJobstatus=0;
                    // After a fixed 2-second delay, GetPrinterStatus is polled once a second until
                    // it returns 2, 35, 7 or 4001. The loop has no iteration limit: it ends only
                    // on one of those values or on an exception.
                    Thread.Sleep(2000);
                    do
                    {
                        dwJobstatus = 0;
                        OutputDebugString("AdvancedSettings - EncodeReadData - Inside loop");
                        dwJobstatus = main.oInterface.GetPrinterStatus(ref strOutput, ref status);
                        OutputDebugString("AdvancedSettings - EncodeReadData - dwJobstatus" + dwJobstatus);
                        Thread.Sleep(1000);
                    } while (dwJobstatus != 2 && dwJobstatus != 35
                    && dwJobstatus != 7 && dwJobstatus != 4001);
                    OutputDebugString(strOutput);
                }
                catch (Exception)
                {
                    MessageBox.Show("Failed to read data.", this.PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    OutputDebugString("AdvancedSettings - EncodeReadData - btnRead_Click  Failed - Exit");
                }
                
            };
            // RunWorkerCompleted runs on the UI thread that started the worker, so it can touch
            // the controls directly.
            worker.RunWorkerCompleted += (s, e2) =>
            {
                grpEncodeReadData.IsEnabled = true;
            };
            // The main window is passed as the worker argument, and DoWork takes it from
            // e1.Argument to reach oInterface.
            worker.RunWorkerAsync(Application.Current.MainWindow);
            OutputDebugString("AdvancedSettings - EncodeReadData - btnEncode_Click - Exit");
        }

        /// <summary>
        /// Clears the boxes, records the checked tracks in nTrack, and does the whole read on a
        /// worker. The results appear only in RunWorkerCompleted.
        /// </summary>
        private void btnRead_Click(object sender, RoutedEventArgs e)
        {
            OutputDebugString("AdvancedSettings - btnRead - btnRead_Click");
            txtTrack1.Text = "";
            txtTrack2.Text = "";
            txtTrack3.Text = "";
            // nTrack is rebuilt from zero each time. For example, tracks 1 and 3 checked gives 1 |
            // 4 = 5, and no tracks checked gives 0.
            this.nTrack = 0;
            if (chkTrack1.IsChecked == true)
            {
                this.nTrack |= 1;
            }
            if (chkTrack2.IsChecked == true)
            {
                this.nTrack |= 2;
            }
            if (chkTrack3.IsChecked == true)
            {
                this.nTrack |= 4;
            }
            grpEncodeReadData.IsEnabled = false;
           
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e1) =>
            {
                try
                {
                    int dwJobstatus=0;
                    string strOutput = "";
                    ZMGeneralStatus status = new ZMGeneralStatus();
                    MainWindow main = (MainWindow)e1.Argument;
                    // Sets magReadEnabled on the shared devmode before the request is sent, and it
                    // stays set after the read finishes.
                    main.m_Devmode.magData.magReadEnabled = true;
                    string FileDir = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE")
                 + "\\ZC Printer Drivers\\Config\\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";
                    // Read mode sends empty track strings with 1 as the fifth argument, then
                    // follows the same 2-second delay and one-second polling as Encode.
                    SendMagData(this.PrinterName, "", "", "", 1,FileDir);
                    Thread.Sleep(2000);
                    do
                    {
                        dwJobstatus = 0;
                        OutputDebugString("AdvancedSettings - btnRead - Inside loop");
                        dwJobstatus = main.oInterface.GetPrinterStatus(ref strOutput, ref status);
                        OutputDebugString("AdvancedSettings - btnRead - dwJobstatus" + dwJobstatus);
                        Thread.Sleep(1000);
                    } while (dwJobstatus != 2 && dwJobstatus != 35
                    && dwJobstatus != 7 && dwJobstatus != 4001);

                     OutputDebugString(strOutput);
            
                    // Called only after polling ends without an exception. An exception lands in
                    // the catch and skips this call, leaving the builders as they were.
                    ZMWGetEIN(this.PrinterName, this.nTrack, this.strTrack1, this.strTrack2, this.strTrack3);
                }
                catch (Exception)
                {
                    MessageBox.Show("Failed to read data.", this.PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    OutputDebugString("AdvancedSettings - EncodeReadData - btnRead_Click  Failed - Exit");
                }
           
            };
            // Copies the builders into the boxes, whether or not the read succeeded, and then
            // re-enables the group.
            worker.RunWorkerCompleted += (s, e2) =>
            {
                txtTrack1.Text = this.strTrack1.ToString();
                txtTrack2.Text = this.strTrack2.ToString();
                txtTrack3.Text = this.strTrack3.ToString();
                grpEncodeReadData.IsEnabled = true;
            };
            worker.RunWorkerAsync(Application.Current.MainWindow);
            
        }

        /// <summary>
        /// Setting e.Handled to true drops the typed character, and false lets it through. Only the
        /// first character of the composed text is checked, and empty text returns with nothing
        /// blocked.
        /// </summary>
        private void txtTrack1_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack1_PreviewTextInput - Enter");
            if (string.IsNullOrEmpty(e.Text))
                return;
            Char[] c = e.Text.ToCharArray();
            if((Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.Ascii)
            {
                // The ranges cover code 8, '!' to '.', '0' to '9', ':' to '@' and 'A' to ']'. With
                // the switch below, typing accepts code 8, code 25 and every code from 32 (space)
                // to 95 ('_'), so lower-case letters are blocked.
                if(c[0]==8 || (c[0]>'@' && c[0] < '^')||(c[0]>'/' && c[0]<':') || (c[0] > ' ' && c[0] < '/') || (c[0] > '9' && c[0] < 'A'))
                {
                    e.Handled = false;
                }
                else
                {
                    switch ((int)c[0])
                    {
                        case 25:
                        case 32:
                        case 33:
                        case 34:
                        case 36:
                        case 38:
                        case 39:
                        case 40:
                        case 41:
                        case 42:
                        case 44:
                        case 45:
                        case 46:
                        case 47:
                        case 58:
                        case 59:
                        case 60:
                        case 62:
                        case 64:
                        case 91:
                        case 92:
                        case 93:
                        case 94:
                        case 95:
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
                // In hex mode every track uses ValidateHex, so only digits and upper-case A–F get
                // through.
                if (ValidateHex(c))
                    e.Handled = false;
                else
                    e.Handled = true;

            }
        
            OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack1_PreviewTextInput - Exit-1");
        }

        /// <summary>
        /// In ASCII mode track 2 takes digits plus ':', ';', '&lt;', '&gt;' and '?'.
        /// </summary>
        private void txtTrack2_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack2_PreviewTextInput - Enter");
            if (string.IsNullOrEmpty(e.Text))
                return;
            Char[] c = e.Text.ToCharArray();
            if ((Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.Ascii)
            {
                // Code 8 and '=' are rejected outright here, although '=' lies inside the ':'–'?'
                // range accepted below.
                if (c[0] != 8 && c[0] != (char)61)
                {
                    bool bNum = Char.IsNumber(c[0]);

                    // Extends Char.IsNumber with codes 58 to 63 (':' to '?'), since those are not
                    // digits.
                    if (c[0] > '9' && c[0] < '@')
                    {
                        bNum = true;
                    }
                    e.Handled =!bNum;
                }
                else
                {
                    e.Handled = true;
                }
    
            }
            else
            {
                if (ValidateHex(c))
                    e.Handled = false;
                else
                    e.Handled = true;

            }
            OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack2_PreviewTextInput - Exit");
        }

        /// <summary>
        /// Track 3's ASCII rules depend on encoding type, and hex mode uses ValidateHex as the
        /// other tracks do.
        /// </summary>
        private void txtTrack3_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack3_PreviewTextInput - Enter");
            if (string.IsNullOrEmpty(e.Text))
                return;
            Char[] c = e.Text.ToCharArray();
            if ((Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.Ascii)
            {
                if ((Application.Current.MainWindow as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.ISO)
                {
                    // ISO accepts code 8, digits, ':' to '?' and 'A' to 'Z'. The switch adds
                    // space, '$', '(', ')', '-', '.', '/' and '^', and everything else, '@'
                    // included, is blocked.
                    if (c[0] == 8 || (c[0] > '@' && c[0] < '[') || (c[0] > '/' && c[0] < ':') || (c[0] > '9' && c[0] < '@'))
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        switch ((int)c[0])
                        {
                            case 32:
                            case 36:
                            case 40:
                            case 41:
                            case 45:
                            case 46:
                            case 47:
                            case 94:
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
                    // Every non-ISO type accepts only digits, code 8 and ':' to '?', a range that
                    // already includes '=' (61).
                    if (c[0] > '/' && c[0] < ':' || c[0]== (char)61 ||  c[0]==8 || (c[0]>'9' && c[0]<'@'))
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
                if (ValidateHex(c))
                    e.Handled = false;
                else
                    e.Handled = true;

            }
            OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack3_PreviewTextInput - Exit");
        }

        /// <summary>
        /// Checks only the first character: true for anything Char.IsNumber accepts or for
        /// upper-case 'A' to 'F'. Lower-case 'a' to 'f' returns false.
        /// </summary>
        private bool ValidateHex(Char[] ch)
        {
           if(Char.IsNumber(ch[0]))
            {
                return true;
            }
            if ((ch[0] >= 'A') && (ch[0] <= 'F') )
                return true;

            return false;
        }

        /// <summary>
        /// Checks each pasted character against the track 3 ASCII rules for the current encoding
        /// type and stops at the first one that fails. The paste itself is not cancelled.
        /// </summary>
        private void txtTrack3_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack3_Pasting - Enter");
            string strText = e.DataObject.GetData(DataFormats.Text).ToString();
            
            Char[] ch = strText.ToCharArray();
            bool bRes = false;
            for (int i=0;i<strText.Length;i++)
            {
                if ((Application.Current.MainWindow as MainWindow).m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.ISO)
                {
                    // Same ISO set as typing: a match sets bRes and continues, and a character
                    // matching neither this test nor the switch falls through to the failure check
                    // with bRes false.
                    if (ch[i] == 8 || (ch[i] > '@' && ch[i] < '[') || (ch[i] > '/' && ch[i] < ':') || (ch[i] > '9' && ch[i] < '@'))
                    {
                        bRes = true;
                        continue;
                    }
                    switch ((int)ch[i])
                    {
                        case 32:
                        case 36:
                        case 40:
                        case 41:
                        case 45:
                        case 46:
                        case 47:
                        case 94:
                            bRes = true;
                           continue;
                        default:
                            bRes = false;
                            break;
                    }
                }
                else
                {
                    if (ch[i] > '/' && ch[i] < ':' || ch[i] == (char)61 || ch[i] == 8 || (ch[i] > '9' && ch[i] < '@'))
                    {
                        bRes = true;
                    }
                    else
                    {
                        bRes = false;
                    }
                }
                if (!bRes)
                {
                    // Queued on the dispatcher, so the message and the clearing run after this
                    // handler returns and the paste has been applied; the pasted text therefore
                    // ends up cleared.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>{
                        OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack3_Pasting - Exit");
                        MessageBox.Show("Please enter a valid data.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                        txtTrack3.Text = "";
                    }));
                    break;
                }
               
            }
            OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack3_Pasting - Exit");
        }

        /// <summary>
        /// Applies roughly the track 1 typing rules to every pasted character and, at the first
        /// failure, queues an error and clears the box.
        /// </summary>
        private void txtTrack1_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack1_Pasting - Enter");
            bool isText = false;
            string strText = e.DataObject.GetData(DataFormats.Text).ToString();
          
            for (int i=0;i<strText.Length; i++)
            {
                Char[] ch = strText.ToCharArray();
                // Same ranges as typing, code 8 and 33 through 93, marked valid.
                if (ch[i] == 8 || (ch[i] > '@' && ch[i] < '^') || (ch[i] > '/' && ch[i] < ':') || (ch[i] > ' ' && ch[i] < '/') || (ch[i] > '9' && ch[i] < 'A'))
                {
                    isText = true;
                }
                else if (ch[i] >= 'a' && ch[i] <= 'z')
                {
                    // Lower-case letters are named explicitly as invalid before the switch.
                    isText = false;
                }
                else
                {
                    switch ((int)ch[i])
                    {
                        case 32:
                        case 36:
                        case 40:
                        case 41:
                        case 45:
                        case 46:
                        case 47:
                        case 94:
                            isText = true;
                            // continue skips the failure check for these codes. Pasting thus
                            // accepts code 8 and codes 32 through 94 ('^'); code 25 and '_' (95)
                            // fail here even though typing accepts them.
                            continue;
                        default:
                            isText = false;
                            break;
                    }
                }
                if (!isText)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack1_Pasting - Exit");
                        MessageBox.Show("Please enter a valid data.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                        txtTrack1.Text = "";
                    }));
                    break;
                }
            }
            OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack1_Pasting - Exit");
        }

        /// <summary>
        /// Each pasted character must be a Char.IsNumber digit or in ':' to '?'. Unlike typing,
        /// this accepts '='. The first failure queues an error and clears the box.
        /// </summary>
        private void txtTrack2_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack2_Pasting - Enter");

            string strText = e.DataObject.GetData(DataFormats.Text).ToString();
            Char[] ch = strText.ToCharArray();
            for (int i = 0; i < strText.Length; i++)
            {

                bool isNumeric = Char.IsNumber(ch[i]);

                // Codes 58 to 63 are allowed here just as in track 2 typing.
                if (ch[i] > '9' && ch[i] < '@')
                {
                    isNumeric = true;
                }

                
                if (!isNumeric)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MessageBox.Show("Please enter a valid data.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                        txtTrack2.Text = "";
                    }));
                    break;
                }
            }
            OutputDebugString("AdvancedSettings - EncodeReadData - txtTrack2_Pasting - Exit");
        }
    }
}
