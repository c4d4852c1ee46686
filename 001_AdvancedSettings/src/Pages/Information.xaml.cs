/*
 * Shows printer details on a page and refreshes its status every five seconds. Fill_Information
 * reads the details once from the main window's interface, sets the interface label and every text
 * field, and then starts the timer. On each tick, UpdateInformationDetails pings the printer's IP
 * address on a pool thread. It uses the previous ping's result to decide between marking the
 * printer offline and querying fresh details. The tick handler and the background ping share
 * bLastPingFailed and iPingInProgress. StopUpdate halts the ticks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using AdvancedSettings.Communication;
using XMLParser;
using System.Timers;
using System.Threading;
using AdvancedSettings;
using AdvancedSettings.Helpers;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Reflection;
using System.Diagnostics.Eventing.Reader;


namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for Information.xaml
    /// </summary>
    public partial class Information : System.Windows.Controls.Page
    {
        public string FriendlyName = "";
        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that created it, so
        /// UpdateInformationDetails can set controls directly.
        /// </summary>
        public System.Windows.Forms.Timer tInformation;

        /// <summary>
        /// Written by the pool thread and read by the tick handler, hence volatile. It holds the
        /// outcome of the most recent finished ping and starts false, so the first tick queries the
        /// interface.
        /// </summary>
        private volatile bool bLastPingFailed = false;
        /// <summary>
        /// 0 means idle and 1 means a ping is running. It is changed only through Interlocked, so
        /// at most one ping is outstanding at a time.
        /// </summary>
        private int iPingInProgress = 0;

        /// <summary>
        /// Only creates and configures the timer; it does not run until Fill_Information calls
        /// Start.
        /// </summary>
        public Information()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Information - Constructor - Enter");
            InitializeComponent();

            tInformation = new System.Windows.Forms.Timer();
            tInformation.Interval = 5000;
            tInformation.Tick += UpdateInformationDetails;
            JaguarInvoke.OutputDebugString("AdvancedSettings - Information - Constructor - Exit");
        }
        /// <summary>
        /// Returns true only when the echo reply status is Success. A null or empty address, a send
        /// failure or any exception all yield false.
        /// </summary>
        public bool LocalPing(String strIPAddress)
        {
            Ping PingClient = new Ping();
            // This initial value is replaced by TryParse. On a parse failure TryParse sets src to
            // null, Send then throws, and the catch returns false.
            IPAddress src = IPAddress.Loopback;
            try
            {
                if (strIPAddress != null && strIPAddress.Length != 0)
                    IPAddress.TryParse(strIPAddress, out src);
                else
                    return false;

                // Blocks for up to 2000 ms, which is why the tick handler runs it on a pool thread
                // rather than the UI thread.
                PingReply pingStatus = PingClient.Send(src, 2000);
                if (pingStatus.Status == IPStatus.Success)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Timer tick handler. Marks the printer offline when its address parses as an IP and did
        /// not answer the latest background ping. Otherwise it reads fresh details from the
        /// interface. It then redraws the status and the remaining-images bar.
        /// </summary>
        public void UpdateInformationDetails(object sender, EventArgs e)
        {
            StInformation st_Information = new StInformation();

            ZMGeneralStatus st_ZMGeneralStatus = new ZMGeneralStatus();

            bool bOffline = false;
            System.Net.IPAddress ipaddr;

            // With no address configured, no ping is made, bOffline stays false and the interface
            // is queried.
            if ((System.Windows.Application.Current as App).PrinterIPAddress != null && (System.Windows.Application.Current as App).PrinterIPAddress.Length != 0)
            {
                // An address that does not parse as an IP is never pinged and is treated as
                // online.
                if (System.Net.IPAddress.TryParse((System.Windows.Application.Current as App).PrinterIPAddress, out ipaddr))
                {
                    // CompareExchange sets the flag from 0 to 1 and returns the old value, so a
                    // new ping starts only when none is running. Otherwise this tick reuses the
                    // stored result.
                    if (System.Threading.Interlocked.CompareExchange(ref iPingInProgress, 1, 0) == 0)
                    {
                        // Copied into a local so the delegate pings the address read on this tick.
                        string strPingAddress = (System.Windows.Application.Current as App).PrinterIPAddress;
                        System.Threading.ThreadPool.QueueUserWorkItem(delegate
                        {
                            bLastPingFailed = !LocalPing(strPingAddress);
                            // Cleared only after the result is stored, so the next tick can start
                            // another ping.
                            System.Threading.Interlocked.Exchange(ref iPingInProgress, 0);
                        });
                    }
                    // Reads the previous ping's result, so detection lags one tick. For example,
                    // if the printer drops before tick N, the ping queued at N fails and tick N+1
                    // shows Offline about 5 s later.
                    if (bLastPingFailed)
                    {
                        st_Information.PrinterStatus = "Offline";
                        bOffline = true;
                        // Setting error to 1 makes the colour choice below pick ErrorBmp and red.
                        st_ZMGeneralStatus.error = 1;
                    }
                    else
                        bOffline = false;
                }
            }
            else
                bOffline = false;

            int retVal = 0;
            // Skipped when offline, leaving retVal at 0.
            if (!bOffline)
                retVal = (System.Windows.Application.Current.MainWindow as MainWindow).oInterface.GetInformationDetails(ref st_Information, ref st_ZMGeneralStatus);

            TxtStatus.Text = st_Information.PrinterStatus;

            // Error outranks warning: green is shown only when both are zero.
            if (st_ZMGeneralStatus.error == 0)
            {
                if (st_ZMGeneralStatus.warning == 0)
                {
                    imgStatus.Source = (System.Windows.Application.Current.MainWindow as MainWindow).ReadyBmp;
                    TxtStatus.Foreground = System.Windows.Media.Brushes.Green;
                }
                else
                {
                    imgStatus.Source = (System.Windows.Application.Current.MainWindow as MainWindow).WarnBmp;
                    TxtStatus.Foreground = System.Windows.Media.Brushes.Orange;
                }
            }
            else
            {
                imgStatus.Source = (System.Windows.Application.Current.MainWindow as MainWindow).ErrorBmp;
                TxtStatus.Foreground = System.Windows.Media.Brushes.Red;
            }

            MediaType oMediaType;
            oMediaType = (MediaType)(System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmMediaType;
            // These twelve media types hide the images-remaining panel and all others show it.
            // Fill_Information tests the same list, so the panel's visibility matches between the
            // first fill and later ticks.
            if (oMediaType == MediaType.OverlaySlotTagsCardPrintingKit || oMediaType == MediaType.IdCardOverlaySlotTagsCardPrintingKit
            || oMediaType == MediaType.OverlaySlotTagsCardPrintingKit150 || oMediaType == MediaType.OverlaySlotTagsCardPrintingKit150Persente
            || oMediaType == MediaType.MonoFull500CardPrintingKit || oMediaType == MediaType.MonoFullCardPrintingKit890
            || oMediaType == MediaType.MonoFullCardPrintingKit900 || oMediaType == MediaType.MonoFull500CardPrintingKit150
            || oMediaType == MediaType.MonoFullCardPrintingKit890150 || oMediaType == MediaType.MonoFullCardPrintingKit900150
            || oMediaType == MediaType.DyeSubMonochromeTransfer || oMediaType == MediaType.DyeSubMonochromeTransfer150)
                PanelImagesRemaining.Visibility = Visibility.Hidden;
            else
                PanelImagesRemaining.Visibility = Visibility.Visible;

            // The bar changes only when online, with a visible panel and a return value other than
            // 5, 7, 10, 11 or 12. Otherwise it keeps its previous values.
            if (bOffline == false && retVal != 5 && retVal != 7 && retVal != 10 && retVal != 11 && retVal != 12 && PanelImagesRemaining.Visibility == Visibility.Visible)
            {
                pbarImagesRemaining.Minimum = 0;
                // The bar is scaled to the ribbon total; for example, a total of 1000 with 250
                // remaining fills a quarter.
                pbarImagesRemaining.Maximum = (double)st_Information.TotalRibbonCount;
                pbarImagesRemaining.Value = (double)st_Information.nImagesRemaining;
                pbarImagesRemaining.Foreground = new SolidColorBrush(Color.FromRgb(0, 130, 0));
                TxtImagesRemaining.Text = st_Information.ImagesRemaining;
            }
        }
        /// <summary>
        /// Does a one-time fill without pinging, so it always calls the interface and ignores that
        /// call's return value. It ends by starting the periodic refresh.
        /// </summary>
        public void Fill_Information()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Information - Fill_Information - Enter");

            StInformation st_Information = new StInformation();

            ZMGeneralStatus st_ZMGeneralStatus = new ZMGeneralStatus();

            (App.Current.MainWindow as MainWindow).oInterface.GetInformationDetails(ref st_Information, ref st_ZMGeneralStatus);

            if ((System.Windows.Application.Current as App).PrinterIPAddress != null && (System.Windows.Application.Current as App).PrinterIPAddress.Length != 0)
            {
                int isShare = JaguarInvoke.IsNetworkPrinter_ForShare((System.Windows.Application.Current as App).PrinterName);
                // The label is Ethernet only when the app's address equals the wired IP reported
                // by the printer and IsNetworkPrinter_ForShare returns 1. Otherwise it is Wireless
                // for any parseable IP and USB for anything else, including an empty address.
                if (st_Information.strWiredIP != null && (System.Windows.Application.Current as App).PrinterIPAddress.CompareTo(st_Information.strWiredIP) == 0 && isShare == 1)
                    st_Information.Interface = "Ethernet";
                else
                {
                    IPAddress ipAddress;
                    if (!System.Net.IPAddress.TryParse((System.Windows.Application.Current as App).PrinterIPAddress, out ipAddress))
                        st_Information.Interface = "USB";
                    else
                        st_Information.Interface = "Wireless";
                }
            }
            else
                st_Information.Interface = "USB";

            // Shows the version of the running assembly, not a value from the printer.
            TxtDriverVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            TxtModel.Text = st_Information.PrinterName;
            TxtStatus.Text = st_Information.PrinterStatus;
            if (st_ZMGeneralStatus.error == 0)
            {
                if (st_ZMGeneralStatus.warning == 0)
                {
                    imgStatus.Source = (System.Windows.Application.Current.MainWindow as MainWindow).ReadyBmp;
                    TxtStatus.Foreground = System.Windows.Media.Brushes.Green;
                }
                else
                {
                    imgStatus.Source = (System.Windows.Application.Current.MainWindow as MainWindow).WarnBmp;
                    TxtStatus.Foreground = System.Windows.Media.Brushes.Orange;
                }
            }
            else
            {
                imgStatus.Source = (System.Windows.Application.Current.MainWindow as MainWindow).ErrorBmp;
                TxtStatus.Foreground = System.Windows.Media.Brushes.Red;
            }
            // The serial number comes from the App object, not from the interface result.
            TxtSerialNo.Text = (System.Windows.Application.Current as App).PrinterSerialNo;
            TxtFirmwareVersion.Text = st_Information.FirmwareVersion;
            TxtInterface.Text = st_Information.Interface;
            TxtNetwork.Text = st_Information.Network;
            TxtZebraPartNo.Text = st_Information.ZebraPartNo;

            MediaType oMediaType;
            oMediaType = (MediaType)(System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmMediaType;
            if (oMediaType == MediaType.OverlaySlotTagsCardPrintingKit || oMediaType == MediaType.IdCardOverlaySlotTagsCardPrintingKit
            || oMediaType == MediaType.OverlaySlotTagsCardPrintingKit150 || oMediaType == MediaType.OverlaySlotTagsCardPrintingKit150Persente
            || oMediaType == MediaType.MonoFull500CardPrintingKit || oMediaType == MediaType.MonoFullCardPrintingKit890
            || oMediaType == MediaType.MonoFullCardPrintingKit900 || oMediaType == MediaType.MonoFull500CardPrintingKit150
            || oMediaType == MediaType.MonoFullCardPrintingKit890150 || oMediaType == MediaType.MonoFullCardPrintingKit900150
            || oMediaType == MediaType.DyeSubMonochromeTransfer || oMediaType == MediaType.DyeSubMonochromeTransfer150)
                PanelImagesRemaining.Visibility = Visibility.Hidden;
            else
                PanelImagesRemaining.Visibility = Visibility.Visible;

            // Unlike the tick handler, the return code is not checked here, so the bar is filled
            // whenever the panel is visible.
            if (PanelImagesRemaining.Visibility == Visibility.Visible)
            {
                pbarImagesRemaining.Minimum = 0;
                pbarImagesRemaining.Maximum = (double)st_Information.TotalRibbonCount;
                pbarImagesRemaining.Value = (double)st_Information.nImagesRemaining;
                pbarImagesRemaining.Foreground = new SolidColorBrush(Color.FromRgb(0, 130, 0));
                TxtImagesRemaining.Text = st_Information.ImagesRemaining;
            }

            TxtTotalImagesPrinted.Text = st_Information.TotalImagesPrinted.ToString();

            // The ribbon control shows the devmode media type converted to text by the main
            // window.
            ControlRibbon.RibbonValue = (System.Windows.Application.Current.MainWindow as MainWindow).MediaTypeToString((MediaType)(System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmMediaType);
            TxtRibbonCombination.Text = (System.Windows.Application.Current.MainWindow as MainWindow).RibbonCombination;
            TxtContactlessSmartCard.Text = st_Information.ContactlessSmartcard;
            TxtContactSmartcard.Text = st_Information.ContactSmartcard;
            // Boolean capabilities are shown as Yes or No.
            TxtMagneticEncoder.Text = st_Information.MagneticEncoder ? "Yes" : "No";
            TxtDualSided.Text = st_Information.DualSide ? "Yes" : "No";

            // The first tick fires 5 s after this call.
            tInformation.Start();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Information - Fill_Information - Exit");
        }
        /// <summary>
        /// Stops future ticks only; a ping already queued still runs and updates bLastPingFailed.
        /// </summary>
        public void StopUpdate()
        {
            tInformation.Stop();
        }
        private void Ribbon_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// An attribute that may be placed once on a field to record a bit length, which is
        /// readable through Length.
        /// </summary>
        [
           System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = false)
        ]
        private sealed class BitfieldLengthAttribute : System.Attribute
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
