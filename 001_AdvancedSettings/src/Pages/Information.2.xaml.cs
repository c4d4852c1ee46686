/*
 * Shows the printer's model, status, interface, firmware, ribbon, encoder and image counts on a
 * page, and keeps the status and images-remaining display current while it is shown.
 * Fill_Information does a full read through the main window's oInterface.GetInformationDetails and
 * the devmode, then starts a 5-second Windows Forms timer whose ticks run
 * UpdateInformationDetails; StopUpdate halts it. For a printer with an IP address, each tick
 * queues a background ping and uses the last finished result to decide whether to show offline
 * without querying. The friendly name can be edited and saved into a devmode XML file, and
 * NotifyChanges offers to save a pending edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AdvancedSettings.Communication;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Globalization;
using XMLParser;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for Information.xaml
    /// </summary>
    public partial class Information : Page
    {
        /// <summary>
        /// Last loaded or saved friendly name; TxtFriendlyName_TextChanged compares the box against
        /// it to decide whether the save button is enabled.
        /// </summary>
        public string FriendlyName = "";

        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so the handler can update controls
        /// directly. It is started by Fill_Information and stopped by StopUpdate.
        /// </summary>
        public System.Windows.Forms.Timer tInformation;

        /// <summary>
        /// Written by the thread-pool ping and read by the timer tick, hence volatile. It starts
        /// false, so the printer is treated as reachable until a ping has actually failed.
        /// </summary>
        private volatile bool bLastPingFailed = false;
        /// <summary>
        /// 0 when no ping is running and 1 while one is queued or running; it is switched with
        /// Interlocked so a tick never starts a second overlapping ping.
        /// </summary>
        private int iPingInProgress = 0;

        public Information()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Information - Constructor - Enter");

            InitializeComponent();

            tInformation = new System.Windows.Forms.Timer();
            // 5000 ms between refreshes; a ping can take up to its 2000 ms timeout on a pool
            // thread without holding up the UI.
            tInformation.Interval = 5000; 
            tInformation.Tick += new System.EventHandler(UpdateInformationDetails);
            btnFriendlyname.IsEnabled = false;
            // The baseline for detecting edits is whatever the XAML put in the box;
            // Fill_Information replaces it after loading the real name.
            FriendlyName = TxtFriendlyName.Text;

            JaguarInvoke.OutputDebugString("AdvancedSettings - Information - Constructor - Exit");
        }

        /// <summary>
        /// Sends one ICMP echo with a 2000 ms timeout and returns true only on Success. Null or
        /// empty input returns false at once. If the text does not parse, TryParse sets ip to null
        /// and the send fails; the catch turns that into false, as it does any other exception.
        /// </summary>
        public bool LocalPing(string strIPAddress)
        {
            System.Net.NetworkInformation.Ping sender = new System.Net.NetworkInformation.Ping();
            System.Net.IPAddress ip = System.Net.IPAddress.Loopback;

            try
            {
                if (strIPAddress != null && strIPAddress.Length > 0)
                {
                    System.Net.IPAddress.TryParse(strIPAddress, out ip);
                }
                else
                {
                    return false;
                }
                System.Net.NetworkInformation.PingReply reply = sender.Send(ip, 2000);
                if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on each timer tick and refreshes the status and images remaining. If the printer
        /// address parses as an IP and did not answer the latest background ping, the page shows
        /// offline with the error icon and skips the printer query. An empty or non-IP address is
        /// queried without pinging.
        /// </summary>
        public void UpdateInformationDetails(object sender, EventArgs e)
        {
            StInformation sInformation = new StInformation();
            ZMGeneralStatus generalStatus = new ZMGeneralStatus();
            bool bPingStatus = false;
            if (((App)Application.Current).PrinterIPAddress != null && ((App)Application.Current).PrinterIPAddress.Length > 0)
            {
                System.Net.IPAddress ip;
                if (System.Net.IPAddress.TryParse(((App)Application.Current).PrinterIPAddress, out ip))
                {
                    // Claims the in-progress flag only if it was 0, and the pool thread clears it
                    // after storing the result. The check below reads the outcome of an earlier
                    // ping, not this one, so a change in reachability shows up on a later tick.
                    if (System.Threading.Interlocked.CompareExchange(ref iPingInProgress, 1, 0) == 0)
                    {
                        // The address is copied first so the background ping uses the value read
                        // on this tick.
                        string strPingAddress = ((App)Application.Current).PrinterIPAddress;
                        System.Threading.ThreadPool.QueueUserWorkItem(delegate
                        {
                            bLastPingFailed = !LocalPing(strPingAddress);
                            System.Threading.Interlocked.Exchange(ref iPingInProgress, 0);
                        });
                    }
                    if (bLastPingFailed)
                    {
                        sInformation.PrinterStatus = AdvancedSettings.Properties.Resources.IDS_STATUS_OFFLINE;
                        // bPingStatus true means the ping failed. The status reads offline, error
                        // is forced to 1 so the red icon is shown, and the printer query below is
                        // skipped.
                        bPingStatus = true;
                        generalStatus.error = 1;
                    }
                    else
                        bPingStatus = false;
                }
            }
            else
                bPingStatus = false;
            int iRet = 0;
            if (bPingStatus == false)
            {
                // Fills sInformation and generalStatus; iRet is kept because it also decides below
                // whether the images-remaining bar is refreshed.
                iRet = ((MainWindow)System.Windows.Application.Current.MainWindow).oInterface.GetInformationDetails(ref sInformation, ref generalStatus);
                    
            }
            
            // When the query was skipped, PrinterStatus holds the offline text set above.
            TxtStatus.Text = sInformation.PrinterStatus;

            // Error takes priority over warning: any non-zero error shows red, otherwise a warning
            // shows orange and no warning shows green.
            if (generalStatus.error == 0)
            {
                if (generalStatus.warning == 0)
                {
                    imgStatus.Source = ((MainWindow)System.Windows.Application.Current.MainWindow).ReadyBmp;
                    TxtStatus.Foreground = Brushes.Green;
                }
                else
                {
                    imgStatus.Source = ((MainWindow)System.Windows.Application.Current.MainWindow).WarnBmp;
                    TxtStatus.Foreground = Brushes.Orange;
                    // For the ribbon-change warning the status text is used as a format string, so
                    // a {0} in it is replaced by nImagesRemaining.
                    if (generalStatus.warning == (int)ZMPrinterWarning.WarningRibbonChange)
                        TxtStatus.Text = string.Format(sInformation.PrinterStatus, sInformation.nImagesRemaining);
                }
            }
            else
            {
                imgStatus.Source = ((MainWindow)System.Windows.Application.Current.MainWindow).ErrorBmp;
                TxtStatus.Foreground = Brushes.Red;
            }
            MediaType media = (MediaType)((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.dm.dmMediaType;
            // Images remaining is hidden for these five media types and shown for any other.
            if ((media == MediaType.DMMEDIA_YMCK) || 
                (media == MediaType.DMMEDIA_YMCKO) || 
                (media == MediaType.DMMEDIA_YMCKH) || 
                (media == MediaType.DMMEDIA_YMCKK) || 
                (media == MediaType.DMMEDIA_YMCKI))
            {
                PanelImagesRemaining.Visibility = Visibility.Hidden;
            }
            else
                PanelImagesRemaining.Visibility = Visibility.Visible;
            
            // The bar and text are left as they were when the printer showed offline, when iRet is
            // any of the listed codes, or when the panel is hidden.
            if ((bPingStatus == false) && (iRet != 5) && (iRet != 7) && (iRet != 10) && (iRet != 11) && (iRet != 12) && (PanelImagesRemaining.Visibility.ToString() == "Visible"))
            {
                pbarImagesRemaining.Minimum = 0;
                // The scale runs from 0 to TotalRibbonCount, so 100 remaining of 250 fills the bar
                // to 40%.
                pbarImagesRemaining.Maximum = sInformation.TotalRibbonCount;
                pbarImagesRemaining.Value = sInformation.nImagesRemaining;
                pbarImagesRemaining.Foreground = new SolidColorBrush(Color.FromRgb(0, 130, 0));
                // Under the ar-SA UI culture the text is laid out right to left and aligned left.
                if (CultureInfo.CurrentUICulture.ToString() == "ar-SA")
                {

                    TxtImagesRemaining.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                    TxtImagesRemaining.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                }
                TxtImagesRemaining.Text = sInformation.ImagesRemaining;
            }
        }

        public void Fill_Information()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Information - Fill_Information - Enter");

            // Unlike the timer tick, this always queries the printer without pinging first, and it
            // does not look at the return value.
            StInformation sInformation = new StInformation();
            ZMGeneralStatus generalStatus = new ZMGeneralStatus();
            ((MainWindow)System.Windows.Application.Current.MainWindow).oInterface.GetInformationDetails(ref sInformation, ref generalStatus);
            if (((App)Application.Current).PrinterIPAddress != null && ((App)Application.Current).PrinterIPAddress.Length > 0)
            {
                int iRet = JaguarInvoke.IsNetworkPrinter_ForShare(((App)Application.Current).PrinterName);
                if (sInformation.strWiredIP != null && ((App)Application.Current).PrinterIPAddress.CompareTo(sInformation.strWiredIP) == 0 && iRet ==1)
                    sInformation.Interface = AdvancedSettings.Properties.Resources.IDS_INT_NK;
                else
                {
                    System.Net.IPAddress ip;
                    if (!System.Net.IPAddress.TryParse(((App)Application.Current).PrinterIPAddress, out ip))
                    {
                        
                        sInformation.Interface = AdvancedSettings.Properties.Resources.IDS_INT_USB;
                    }
                    else
                        sInformation.Interface = AdvancedSettings.Properties.Resources.IDS_NK_WIRELESS;
                }
                   
            }
            else
                sInformation.Interface = AdvancedSettings.Properties.Resources.IDS_INT_USB;
            
            // The version shown is this assembly's own version number.
            TxtDriverVersion.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            TxtModel.Text = sInformation.PrinterName;
            TxtStatus.Text = sInformation.PrinterStatus;

            if (generalStatus.error == 0)
            {
                if (generalStatus.warning == 0)
                {
                    imgStatus.Source = ((MainWindow)System.Windows.Application.Current.MainWindow).ReadyBmp;
                    TxtStatus.Foreground = Brushes.Green;
                }
                else
                {
                    imgStatus.Source = ((MainWindow)System.Windows.Application.Current.MainWindow).WarnBmp;
                    TxtStatus.Foreground = Brushes.Orange;
                    if (generalStatus.warning == (int)ZMPrinterWarning.WarningRibbonChange)
                        TxtStatus.Text = string.Format(sInformation.PrinterStatus, sInformation.nImagesRemaining);
                }
            }
            else
            {
                imgStatus.Source = ((MainWindow)System.Windows.Application.Current.MainWindow).ErrorBmp;
                TxtStatus.Foreground = Brushes.Red;
            }
            // This value is overwritten further down by the devmode friendly name, which is what
            // the page ends up showing.
            TxtFriendlyName.Text = sInformation.FriendlyName;
            TxtSerialNo.Text = ((App)System.Windows.Application.Current).PrinterSerialNo;
            TxtFirmwareVersion.Text = sInformation.FirmwareVersion;
            TxtInterface.Text = sInformation.Interface;
            TxtNetwork.Text = sInformation.Network;
            TxtZebraPartNo.Text = sInformation.ZebraPartNo;
            // Same media-type rule as in UpdateInformationDetails: these five types hide the
            // images-remaining panel.
            MediaType media = (MediaType)((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.dm.dmMediaType;
            if ((media == MediaType.DMMEDIA_YMCK) || 
                (media == MediaType.DMMEDIA_YMCKO) || 
                (media == MediaType.DMMEDIA_YMCKH) || 
                (media == MediaType.DMMEDIA_YMCKK) || 
                (media == MediaType.DMMEDIA_YMCKI))
            {
                PanelImagesRemaining.Visibility = Visibility.Hidden;
            }
            else
                PanelImagesRemaining.Visibility = Visibility.Visible;
            if (PanelImagesRemaining.Visibility.ToString() == "Visible")
            {
                pbarImagesRemaining.Minimum = 0;
                // The scale runs from 0 to TotalRibbonCount, with the bar value set to the images
                // still remaining.
                pbarImagesRemaining.Maximum = sInformation.TotalRibbonCount;
                pbarImagesRemaining.Value = sInformation.nImagesRemaining;
                pbarImagesRemaining.Foreground = new SolidColorBrush(Color.FromRgb(0, 130, 0));
                if (CultureInfo.CurrentUICulture.ToString() == "ar-SA")
                {

                    TxtImagesRemaining.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                    TxtImagesRemaining.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                }
                TxtImagesRemaining.Text = sInformation.ImagesRemaining;
            }
            TxtTotalImagesPrinted.Text = sInformation.TotalImagesPrinted.ToString();

            // Fill device mode information
            TxtFriendlyName.Text = ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.FriendlyName;
            // The ribbon control gets the devmode media type as text, the same media type that
            // decided the panel visibility above.
            ControlRibbon.RibbonValue = ((MainWindow)System.Windows.Application.Current.MainWindow).MediaTypeToString((MediaType)((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.dm.dmMediaType);
            TxtRibbonCombination.Text = ((MainWindow)System.Windows.Application.Current.MainWindow).RibbonCombination;
            TxtContactlessSmartCard.Text = sInformation.ContactlessSmartcard;
            TxtContactSmartcard.Text = sInformation.ContactSmartcard;
            TxtMagneticEncoder.Text = sInformation.MagneticEncoder == true?AdvancedSettings.Properties.Resources.IDS_STR_YES : AdvancedSettings.Properties.Resources.IDS_STR_NO;
            TxtDualSided.Text = sInformation.DualSide == true?AdvancedSettings.Properties.Resources.IDS_STR_YES : AdvancedSettings.Properties.Resources.IDS_STR_NO;
            
            // Setting TxtFriendlyName above raises TextChanged, which may enable the save button
            // against the old baseline. Disabling the button and only then taking the new baseline
            // makes the page start with no pending edit.
            btnFriendlyname.IsEnabled = false;
            FriendlyName = TxtFriendlyName.Text;

            // Periodic refresh starts only after this first full read.
            tInformation.Start();

            JaguarInvoke.OutputDebugString("AdvancedSettings - Information - Fill_Information - Exit");

        }

        public void StopUpdate()
        {
            // Ticks continue until this is called; a later Fill_Information starts them again.
            tInformation.Stop();
        }

        private void btnFriendlyname_Click(object sender, RoutedEventArgs e)
        {
            // The text box value is written into the main window's devmode before saving, so both
            // the XML file and ApplySettings use the new name.
            JaguarInvoke.OutputDebugString("AdvancedSettings - Information - btnFriendlyname_Click - Enter");

            ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.FriendlyName = TxtFriendlyName.Text;
            XMLParser.DevModeParser ObjDevModeManager = new XMLParser.DevModeParser();
            string strPath = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
            strPath += CommonFunc.GetSettingsPath();
            strPath += ((App)System.Windows.Application.Current).PrinterFullname;
            strPath += "_";
            strPath += ((App)System.Windows.Application.Current).PrinterSerialNo;
            strPath += "_";
            strPath += ((App)System.Windows.Application.Current).PrinterIPAddress;
            strPath += ".xml";
            // Settings are reapplied only when the XML save returns true.
            if (ObjDevModeManager.SaveDevmodeXML(strPath, ref ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode) == true)
            {
                ((App)Application.Current).ApplySettings();
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_FRIENDLY_NAME_SAVE_SUCCESS, ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_FRIENDLY_NAME_SAVE_FAILED, ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
            // The button and baseline are reset whether or not the save worked, so the same text
            // is not offered for saving again until it changes.
            btnFriendlyname.IsEnabled = false;
            FriendlyName = TxtFriendlyName.Text;

            JaguarInvoke.OutputDebugString("AdvancedSettings - Information - btnFriendlyname_Click - Exit");

        }

        private void Ribbon_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void TxtFriendlyName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The handler can fire while the XAML is loading, before btnFriendlyname is assigned,
            // and does nothing in that case.
            if (btnFriendlyname != null)
            {
                // Typing the baseline text back disables the button again.
                if (TxtFriendlyName.Text != FriendlyName)
                {
                    btnFriendlyname.IsEnabled = true;
                }
                else
                {

                    btnFriendlyname.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Gives a pending friendly-name edit a chance to be saved. With the button enabled, OK
        /// saves through btnFriendlyname_Click, passing null event args, which it does not read.
        /// Cancel only disables the button and leaves the edited text in the box. bSuccess is never
        /// changed, so the result is always true.
        /// </summary>
        public bool NotifyChanges()
        {
            
            bool bSuccess = true;
            if (btnFriendlyname.IsEnabled)
            {
                if (MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_APPLY_CHANGES_ASK, ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                {
                    btnFriendlyname_Click(this, null);
                }
                else
                    btnFriendlyname.IsEnabled = false;
            }
            return bSuccess;
        }
             
        /// <summary>
        /// Field attribute that stores one bit length, readable through Length, and allows at most
        /// one use per field.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field,
        AllowMultiple = false)]
        sealed class BitfieldLengthAttribute : System.Attribute
        {
            uint length;

            public BitfieldLengthAttribute(uint length)
            {
                this.length = length;
            }

            public uint Length { get { return length; } }
        }
    }
}
