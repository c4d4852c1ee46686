/*
 * Shows a read-only summary page for the current printer: its live status (text, icon and color),
 * its model, the media type and ribbon combination, and a front / back enabled-or-N/A text for
 * black extraction, the black panel and the specialty panels. Fill_Information fills the page once
 * from the main window's device mode and flags, then starts a five-second timer whose every tick
 * calls GetPrinterDetails again; StopUpdate halts it. When a printer IP address is set, a
 * background ping records reachability in a shared volatile flag that the next refresh reads, and
 * a failed ping shows the printer offline without querying the driver. Otherwise the status,
 * warning details and model come from driver calls that fill an XML buffer, and
 * PrinterstatusToString turns the main and sub codes into display text and a 0/1/2 severity.
 */
using ImageQuality.Class;
using ImageQuality.Communication;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ImageQuality.Controls;
using ImageQuality.Properties;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using XMLParser;


namespace ImageQuality.Pages
{ 
    public partial class Information
    {
        /// <summary>
        /// Front and back K-panel settings; ShowBlackExtraction assigns them from the device mode's
        /// frontK and backK and reads their enableExtraction flags.
        /// </summary>
        public KPanel pKPanelSettingsF;
        public KPanel pKPanelSettingsB;
        /// <summary>
        /// First front and back overlays, assigned from the device mode by ShowOverlayPanelInfo;
        /// their PrintOverlayPanel flags choose the enable or disable text.
        /// </summary>
        public ZMOverlay pOverlayF1;
        public ZMOverlay pOverlayB1;
        public ZMOverlay pOverlayF2;
        public ZMOverlay pOverlayB2;
        public MonoOptions pBlackOptimizeSettingsF;
        public MonoOptions pBlackOptimizeSettingsB;
        /// <summary>
        /// Front and back silver dye settings, assigned by ShowSilverDyePanelInfo; their Enable
        /// flags choose the text.
        /// </summary>
        public SilverDye pSilverDyeF;
        public SilverDye pSilverDyeB;
        /// <summary>
        /// Front and back pearlescent settings, assigned by ShowPearlescentPanelInfo; their Enable
        /// flags choose the text.
        /// </summary>
        public Pearlscent pPearlscentF;
        public Pearlscent pPearlscentB;
        /// <summary>
        /// First front and back laminate settings, assigned by ShowLaminatePanelInfo; their Enable
        /// flags choose the text.
        /// </summary>
        public LaminatePanel pLaminateF1;
        public LaminatePanel pLaminateB1;
        public LaminatePanel pLaminateF2;
        public LaminatePanel pLaminateB2;
       
        /// <summary>
        /// Refresh timer: the constructor creates it with a 5000 ms interval, Fill_Information
        /// starts it and StopUpdate stops it. Because it is a Windows Forms timer, Tick is raised
        /// on the thread that created it, so the handler can set WPF controls directly.
        /// </summary>
        public System.Windows.Forms.Timer tInformation;

        /// <summary>
        /// Result of the latest finished ping. A thread-pool worker writes it and the UI thread
        /// reads it, hence volatile. It starts false, so the printer counts as reachable until a
        /// ping has actually failed.
        /// </summary>
        private volatile bool bLastPingFailed = false;
        /// <summary>
        /// 0 while no ping is running and 1 while one is. It is only changed through Interlocked,
        /// so at most one ping is queued at a time even when ticks come faster than pings finish.
        /// </summary>
        private int iPingInProgress = 0;


        /// <summary>
        /// The status icons are built once per page and reused on every refresh. Their relative
        /// URIs resolve against the application's resources.
        /// </summary>
        System.Windows.Media.Imaging.BitmapImage ReadyBmp =
                 new BitmapImage(new Uri(@"/Images/Ready.png", UriKind.Relative));
        System.Windows.Media.Imaging.BitmapImage ErrorBmp =
                 new BitmapImage(new Uri(@"/Images/warn.png", UriKind.Relative));
        System.Windows.Media.Imaging.BitmapImage WarnBmp =
                 new BitmapImage(new Uri(@"/Images/warning.png", UriKind.Relative));

        /// <summary>
        /// Only sets up the timer; no status is read until Fill_Information runs.
        /// </summary>
        public Information()
        {
            App.OutputDebugString("ImageQuality - Information - Constructor -Enter");
            InitializeComponent();

            tInformation = new System.Windows.Forms.Timer();
            tInformation.Interval = 5000;
            tInformation.Tick += new EventHandler(UpdateInformationDetails);
            App.OutputDebugString("ImageQuality - Information - Constructor -Exit");
        }

        /// <summary>
        /// Tick handler for tInformation; each tick re-runs the full status and model query.
        /// </summary>
        public void UpdateInformationDetails(object sender, EventArgs e)
        {
            GetPrinterDetails();
        }
        /// <summary>
        /// Halts periodic refresh; the next Fill_Information call starts it again.
        /// </summary>
        public void StopUpdate()
        {
            tInformation.Stop();
        }

        /// <summary>
        /// Returns true only when an echo request to the address answers with Success within 2000
        /// ms. Null or empty input returns false without sending, and any exception from the send
        /// also gives false. The call blocks for up to the timeout, which is why GetPrinterDetails
        /// runs it on a thread-pool thread.
        /// </summary>
        public bool LocalPing(string strIPAddress)
        {
            Ping pingSender = new Ping();
            // Loopback is only the starting value. TryParse overwrites it, and on text that does
            // not parse it sets null, so Send throws and the catch returns false.
            IPAddress address = IPAddress.Loopback;

            try
            {
                if (strIPAddress != null && strIPAddress.Length > 0)
                {
                    bool isSuccess = IPAddress.TryParse(strIPAddress, out address);
                }
                else
                {
                    return false;
                }

                // The 2000 ms timeout is below the 5000 ms refresh interval, so a ping normally
                // ends before the next tick.
                PingReply reply = pingSender.Send(address, 2000);

                if (reply.Status == IPStatus.Success)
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

       // 0:Ready, 1: Error, 2:Warning 
        public void GetPrinterDetails()
        {
            // Refreshes TxtStatus, imgStatus and TxtModel. ZMWGetPrinterStatus fills the main and
            // sub codes, and bIsError is the severity returned through PrinterstatusToString,
            // which picks the icon and color below.
            int nMainErrorCode = 0;
            int nSubErrorCode = 0;
            int bIsError = 0;

            // A single 10240-character buffer serves every XML call in this method, and the same
            // number is passed to each call as the size. Its text is copied out with ToString
            // right after each call.
            System.Text.StringBuilder pszXML = new System.Text.StringBuilder(10240);
            string XMLData = "";

            PrinterIDInfo pPrinterIDInfo = new PrinterIDInfo();
            SetPrinterID objSetPrinterID = new SetPrinterID();

            // IsIPAddress is true only when a parsable IP is configured and the latest background
            // ping failed. With no IP, or an IP that does not parse, the printer is still queried
            // by name through the driver.
            bool IsIPAddress = false;
            if ((Application.Current as App).PrinterIPAddress != null && (Application.Current as App).PrinterIPAddress.Length > 0)
            {
                System.Net.IPAddress address;
                if (System.Net.IPAddress.TryParse((Application.Current as App).PrinterIPAddress, out address))
                {
                    // Starts a ping only when none is running. CompareExchange sets the flag from
                    // 0 to 1 and returns the old 0; if a ping is still in flight it returns 1, and
                    // this tick just uses the last stored result.
                    if (System.Threading.Interlocked.CompareExchange(ref iPingInProgress, 1, 0) == 0)
                    {
                        // Copied into a local so the worker pings the address as it stood when the
                        // work was queued.
                        string strPingAddress = (Application.Current as App).PrinterIPAddress;
                        System.Threading.ThreadPool.QueueUserWorkItem(delegate
                        {
                            // The worker only writes the flag and then clears iPingInProgress. It
                            // never touches controls, so nothing has to be sent back to the UI
                            // thread.
                            bLastPingFailed = !LocalPing(strPingAddress);
                            System.Threading.Interlocked.Exchange(ref iPingInProgress, 0);
                        });
                    }
                    // This usually reads a ping from an earlier tick, because the one just queued
                    // has normally not finished. Example: the printer goes unreachable, tick 1
                    // queues a failing ping but still reads false and queries the driver, and tick
                    // 2 reads true and shows offline.
                    if (bLastPingFailed)
                    {
                        //Show Printer offline
                        TxtStatus.Text = global::ImageQuality.Properties.Resources.IDS_STATUS_OFFLINE;
                        // Offline path: the driver is skipped, and the final else branch sets the
                        // error icon and red color.
                        IsIPAddress = true;
                        bIsError = 1;
                    }
                    else
                    {
                        IsIPAddress = false;
                    }
                }

            }
            else
            {
                IsIPAddress = false;
            }

            // Driver path, taken when no IP is set, when the IP does not parse, or when the last
            // ping succeeded.
            if (IsIPAddress == false)
            {
                // Any exception from the driver calls or the XML parsing is swallowed. The
                // controls keep whatever was set before the failure until the next tick.
                try
                {
                    // Fills pszXML with the general status XML, which is copied into XMLData
                    // before the status call.
                    Communication.JaguarInvoke.GetXML((Application.Current as App).PrinterName, "GetStatusGeneral", pszXML, 10240);
                    XMLData = pszXML.ToString();
                    // A return of 1 means the main and sub codes were read. Any other value is
                    // shown as offline with the error icon.
                    if (Communication.JaguarInvoke.ZMWGetPrinterStatus((Application.Current as App).PrinterName, ref nMainErrorCode, ref nSubErrorCode) == 1)
                    {
                        // Severity 0 gives the ready icon in green and 1 the error icon in red.
                        // Any other value (2 for a warning) gives the warning icon in orange.
                        TxtStatus.Text = PrinterstatusToString(nMainErrorCode, nSubErrorCode, ref bIsError);

                        if (bIsError == 0)
                        {
                            imgStatus.Source = ReadyBmp;
                            TxtStatus.Foreground = System.Windows.Media.Brushes.Green;
                        }
                        else if (bIsError == 1)
                        {
                            imgStatus.Source = ErrorBmp;
                            TxtStatus.Foreground = System.Windows.Media.Brushes.Red;
                        }
                        else
                        {
                            int nIPosition = 0, nICount = 0;
                            string szRibPanel = "";
                            imgStatus.Source = WarnBmp;
                            TxtStatus.Foreground = System.Windows.Media.Brushes.Orange;
                            // Warning case: re-reads the status with request type 6 into the same
                            // buffer, logs the XML, and parses the ribbon position, count and
                            // panel from it.
                            Communication.JaguarInvoke.GetXMLWithType((Application.Current as App).PrinterName, "Get Status", 6, pszXML, 10240, "Get Status");
                            XMLData = pszXML.ToString();
                            Communication.JaguarInvoke.OutputDebugString(XMLData);
                            MediaCapabilitiesXMLParser.ParseRibbonStatus(XMLData, ref nIPosition, ref nICount, ref szRibPanel);
                            // For sub code 5009, the warning text is used as a format string and
                            // the ribbon count fills its {0}. Example: a text holding {0} with a
                            // count of 150 shows 150 in that place, and a text with no placeholder
                            // is left unchanged.
                            if (bIsError == 2 && nSubErrorCode == 5009)
                            {
                                TxtStatus.Text = string.Format(TxtStatus.Text, nICount);
                            }
                        }
                    }
                    else
                    {
                        TxtStatus.Text = global::ImageQuality.Properties.Resources.IDS_STATUS_OFFLINE;
                        imgStatus.Source = ErrorBmp;
                        TxtStatus.Foreground = System.Windows.Media.Brushes.Red;
                        Communication.JaguarInvoke.OutputDebugString("Invalid XMl received - GetGeneralStatus");
                    }

                    // The model is read on each refresh, whatever the status outcome, from the Get
                    // Printer ID XML. An empty reply clears the model text.
                    Communication.JaguarInvoke.GetXML((Application.Current as App).PrinterName, "Get Printer ID", pszXML, 10240);
                    XMLData = pszXML.ToString();
                    if (XMLData.Length > 0)
                    {
                        // Parses the XML into pPrinterIDInfo, which is passed by ref; only its
                        // model field is shown.
                        objSetPrinterID.GetPrinterIDInformation(XMLData, ref pPrinterIDInfo);
                        TxtModel.Text = pPrinterIDInfo.model;
                    }
                    else
                    {
                        TxtModel.Text = "";
                        Communication.JaguarInvoke.OutputDebugString("Invalid XMl received");
                    }
                }
                catch (Exception)
                {                    
                }
            }
            else
            {
                // Reached when the last ping failed. This gives the same offline text, error icon
                // and red color as a failed status read.
                TxtStatus.Text = global::ImageQuality.Properties.Resources.IDS_STATUS_OFFLINE;
                imgStatus.Source = ErrorBmp;
                TxtStatus.Foreground = System.Windows.Media.Brushes.Red;
            }
        }

        /// <summary>
        /// Fills the whole page once and then starts periodic refresh. The status is read first,
        /// then the device-mode fields, then the per-side texts. The timer starts last, so ticks
        /// only follow a finished fill.
        /// </summary>
        public void Fill_Information()
        {
            App.OutputDebugString("ImageQuality - Information - Fill_Information -Enter");
            GetPrinterDetails();
            
            // DevModeParser turns the device mode's media type field, cast to MediaType, into the
            // text shown by the ribbon control.
            DevModeParser devParser = new DevModeParser();
            ControlRibbon.RibbonValue = devParser.MediaTypeToString((MediaType)(Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmMediaType);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;
            // The ribbon combination text is taken as is from the main window.
            TxtRibbonCombination.Text = (Application.Current.MainWindow as MainWindow).RibbonCombination;
            ShowBlackExtraction();
            ShowSpecialityPanel();
            ShowBlackPanel();
            App.OutputDebugString("ImageQuality - Information - Fill_Information -Exit");

            tInformation.Start();

        }
        /// <summary>
        /// Writes the front / back black extraction text. BlackExtraction selects which sides
        /// apply; for each applying side its enableExtraction flag picks the enable or disable
        /// text, and a side that does not apply shows N/A. Example: side_f with front extraction
        /// off gives the disable-front text, then " / ", then the N/A-back text.
        /// </summary>
        private void ShowBlackExtraction()
        {
            pKPanelSettingsF = new KPanel();
            pKPanelSettingsB = new KPanel();

            // Read from the main window's current device mode on each call, so the text reflects
            // that state at fill time.
            pKPanelSettingsF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontK;
            pKPanelSettingsB = (Application.Current.MainWindow as MainWindow).m_Devmode.backK;

            var strFront = String.Empty;
            var strBack = String.Empty;


            // Only the exact culture name ar-SA switches this text block to right-to-left with
            // left alignment.
            if (CultureInfo.CurrentUICulture.ToString() == "ar-SA")
            {
                TxtBlackExtractionEnabled.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                TxtBlackExtractionEnabled.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }

            // A value outside the four listed cases matches no case and leaves the previous text
            // in place.
            switch ((Application.Current.MainWindow as MainWindow).BlackExtraction)
            {
                case OptimizationSide.side_none:

                    TxtBlackExtractionEnabled.Text = ImageQuality.Properties.Resources.IDS_NA_FRONT + " / " + ImageQuality.Properties.Resources.IDS_NA_BACK;
                    return;

                case OptimizationSide.side_f:
                    if (pKPanelSettingsF.enableExtraction == true)
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_ENABLEFRONT;
                    }
                    else
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_DISABLEFRONT;
                    }
                    TxtBlackExtractionEnabled.Text = strFront + " / " + ImageQuality.Properties.Resources.IDS_NA_BACK;
                    return;
                case OptimizationSide.side_b:
                    if (pKPanelSettingsB.enableExtraction == true)
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_ENABLEBACK;
                    }
                    else
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_DISABLEBACK;
                    }
                    TxtBlackExtractionEnabled.Text = ImageQuality.Properties.Resources.IDS_NA_FRONT + " / " + strBack;
                    return;
                case OptimizationSide.side_both:
                    if (pKPanelSettingsF.enableExtraction == true)
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_ENABLEFRONT;
                    }
                    else
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_DISABLEFRONT;
                    }
                    if (pKPanelSettingsB.enableExtraction == true)
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_ENABLEBACK;
                    }
                    else
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_DISABLEBACK;
                    }
                    TxtBlackExtractionEnabled.Text = strFront + " / " + strBack;
                    return;
            }
        }

        /// <summary>
        /// Two display slots are shared: overlay and laminate both write slot 1, and silver and
        /// pearlescent both write slot 2. When both checks in a pair are true, the later one
        /// overwrites the label and text, so laminate replaces overlay and pearlescent replaces
        /// silver. Slots are only made visible here, never hidden.
        /// </summary>
        private void ShowSpecialityPanel()
        {
            if ((Application.Current.MainWindow as MainWindow).isOverlay() == true)
            {
                stackSpeciality1.Visibility = Visibility.Visible;
                lblSpeciality1.Text = ImageQuality.Properties.Resources.IDS_INFORMATION_OVERLAYPANEL;
                ShowOverlayPanelInfo();
            }
            if ((Application.Current.MainWindow as MainWindow).isSilver() == true)
            {
                stackSpeciality2.Visibility = Visibility.Visible;
                lblSpeciality2.Text = ImageQuality.Properties.Resources.IDS_SILVERPANEL;
                ShowSilverDyePanelInfo();
            }
            if ((Application.Current.MainWindow as MainWindow).isPearlescent() == true)
            {
                stackSpeciality2.Visibility = Visibility.Visible;
                lblSpeciality2.Text = ImageQuality.Properties.Resources.IDS_PEARLSCENTPANEL;
                ShowPearlescentPanelInfo();
            }
            if ((Application.Current.MainWindow as MainWindow).isLPanel() == true)
            {
                stackSpeciality1.Visibility = Visibility.Visible;
                lblSpeciality1.Text = ImageQuality.Properties.Resources.IDS_LAMINATEPANEL;
                ShowLaminatePanelInfo();
            }
        }

        /// <summary>
        /// Uses the same front / back scheme as ShowBlackExtraction, driven by OverlayPanel and the
        /// first overlays' PrintOverlayPanel flags, and writes to slot 1.
        /// </summary>
        private void ShowOverlayPanelInfo()
        {
            pOverlayF1 = new ZMOverlay();
            pOverlayB1 = new ZMOverlay();

            pOverlayF1 = (Application.Current.MainWindow as MainWindow).m_Devmode.frontOverlay1;
            pOverlayB1 = (Application.Current.MainWindow as MainWindow).m_Devmode.backOverlay1;
            var strFront = String.Empty;
            var strBack = String.Empty;


            // The same ar-SA right-to-left layout rule applies to slot 1's text.
            if (CultureInfo.CurrentUICulture.ToString() == "ar-SA")
            {
                TxtSpeciality1.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                TxtSpeciality1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }

            // A value outside the four cases leaves slot 1's text unchanged.
            switch ((Application.Current.MainWindow as MainWindow).OverlayPanel)
            {
                case OptimizationSide.side_none:

                    TxtSpeciality1.Text = ImageQuality.Properties.Resources.IDS_NA_FRONT + " / " + ImageQuality.Properties.Resources.IDS_NA_BACK;
                    return;

                case OptimizationSide.side_f:

                    if (pOverlayF1.PrintOverlayPanel == true)
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_ENABLEFRONT;
                    }
                    else
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_DISABLEFRONT;
                    }
                    TxtSpeciality1.Text = strFront + " / " + ImageQuality.Properties.Resources.IDS_NA_BACK;
                    return;
                case OptimizationSide.side_b:
                    if (pOverlayB1.PrintOverlayPanel == true)
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_ENABLEBACK;
                    }
                    else
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_DISABLEBACK;
                    }
                    TxtSpeciality1.Text = ImageQuality.Properties.Resources.IDS_NA_FRONT + " / " + strBack;
                    return;
                case OptimizationSide.side_both:
                    if (pOverlayF1.PrintOverlayPanel == true)
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_ENABLEFRONT;
                    }
                    else
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_DISABLEFRONT;
                    }
                    if (pOverlayB1.PrintOverlayPanel == true)
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_ENABLEBACK;
                    }
                    else
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_DISABLEBACK;
                    }
                    TxtSpeciality1.Text = strFront + " / " + strBack;
                    return;
            }
        }

        /// <summary>
        /// Uses the same front / back scheme, driven by SilverPanel and the silver dye Enable
        /// flags, and writes to slot 2.
        /// </summary>
        private void ShowSilverDyePanelInfo()
        {
            pSilverDyeF = new SilverDye();
            pSilverDyeB = new SilverDye();

            pSilverDyeF = (Application.Current.MainWindow as MainWindow).m_Devmode.FrontSilverDye;
            pSilverDyeB = (Application.Current.MainWindow as MainWindow).m_Devmode.BackSilverDye;

            var strFront = String.Empty;
            var strBack = String.Empty;


            if (CultureInfo.CurrentUICulture.ToString() == "ar-SA")
            {
                TxtSpeciality2.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                TxtSpeciality2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }

            // A value outside the four cases leaves slot 2's text unchanged.
            switch ((Application.Current.MainWindow as MainWindow).SilverPanel)
            {
                case OptimizationSide.side_none:

                    TxtSpeciality2.Text = ImageQuality.Properties.Resources.IDS_NA_FRONT + " / " + ImageQuality.Properties.Resources.IDS_NA_BACK;
                    return;

                case OptimizationSide.side_f:

                    if (pSilverDyeF.Enable == true)
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_ENABLEFRONT;
                    }
                    else
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_DISABLEFRONT;
                    }
                    TxtSpeciality2.Text = strFront + " / " + ImageQuality.Properties.Resources.IDS_NA_BACK;
                    return;
                case OptimizationSide.side_b:
                    if (pSilverDyeB.Enable == true)
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_ENABLEBACK;
                    }
                    else
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_DISABLEBACK;
                    }
                    TxtSpeciality2.Text = ImageQuality.Properties.Resources.IDS_NA_FRONT + " / " + strBack;
                    return;
                case OptimizationSide.side_both:
                    if (pSilverDyeF.Enable == true)
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_ENABLEFRONT;
                    }
                    else
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_DISABLEFRONT;
                    }
                    if (pSilverDyeB.Enable == true)
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_ENABLEBACK;
                    }
                    else
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_DISABLEBACK;
                    }
                    TxtSpeciality2.Text = strFront + " / " + strBack;
                    return;
            }
        }

        /// <summary>
        /// Uses the same front / back scheme, driven by PearlescentPanel and the pearlescent Enable
        /// flags. It also writes slot 2, after the silver text when both apply.
        /// </summary>
        private void ShowPearlescentPanelInfo()
        {
            pPearlscentF = new Pearlscent();
            pPearlscentB = new Pearlscent();

            pPearlscentF = (Application.Current.MainWindow as MainWindow).m_Devmode.FrontPearlscent;
            pPearlscentB = (Application.Current.MainWindow as MainWindow).m_Devmode.BackPearlscent;

            var strFront = String.Empty;
            var strBack = String.Empty;


            if (CultureInfo.CurrentUICulture.ToString() == "ar-SA")
            {
                TxtSpeciality2.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                TxtSpeciality2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }

            // A value outside the four cases leaves slot 2's text unchanged.
            switch ((Application.Current.MainWindow as MainWindow).PearlescentPanel)
            {
                case OptimizationSide.side_none:

                    TxtSpeciality2.Text = ImageQuality.Properties.Resources.IDS_NA_FRONT + " / " + ImageQuality.Properties.Resources.IDS_NA_BACK;
                    return;

                case OptimizationSide.side_f:

                    if (pPearlscentF.Enable == true)
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_ENABLEFRONT;
                    }
                    else
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_DISABLEFRONT;
                    }
                    TxtSpeciality2.Text = strFront + " / " + ImageQuality.Properties.Resources.IDS_NA_BACK;
                    return;
                case OptimizationSide.side_b:
                    if (pPearlscentB.Enable == true)
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_ENABLEBACK;
                    }
                    else
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_DISABLEBACK;
                    }
                    TxtSpeciality2.Text = ImageQuality.Properties.Resources.IDS_NA_FRONT + " / " + strBack;
                    return;
                case OptimizationSide.side_both:
                    if (pPearlscentF.Enable == true)
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_ENABLEFRONT;
                    }
                    else
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_DISABLEFRONT;
                    }
                    if (pPearlscentB.Enable == true)
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_ENABLEBACK;
                    }
                    else
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_DISABLEBACK;
                    }
                    TxtSpeciality2.Text = strFront + " / " + strBack;
                    return;
            }
        }

        /// <summary>
        /// Uses the same front / back scheme, driven by LPanel and the first laminate pair's Enable
        /// flags. It writes slot 1, after the overlay text when both apply.
        /// </summary>
        private void ShowLaminatePanelInfo()
        {
            pLaminateF1 = new LaminatePanel();
            pLaminateB1 = new LaminatePanel();

            MediaColor FColor = MediaColor.color_monochrome;
            MediaColor BColor = MediaColor.color_monochrome;
            FColor = (Application.Current.MainWindow as MainWindow).m_Devmode.frontColor;
            BColor = (Application.Current.MainWindow as MainWindow).m_Devmode.backColor;
            pLaminateF1 = (Application.Current.MainWindow as MainWindow).m_Devmode.FrontLaminate1;
            pLaminateB1 = (Application.Current.MainWindow as MainWindow).m_Devmode.BackLaminate1;

            var strFront = String.Empty;
            var strBack = String.Empty;


            if (CultureInfo.CurrentUICulture.ToString() == "ar-SA")
            {
                TxtSpeciality1.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                TxtSpeciality1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }

            // A value outside the four cases leaves slot 1's text unchanged.
            switch ((Application.Current.MainWindow as MainWindow).LPanel)
            {
                case OptimizationSide.side_none:
                    TxtSpeciality1.Text = ImageQuality.Properties.Resources.IDS_NA_FRONT + " / " + ImageQuality.Properties.Resources.IDS_NA_BACK;
                    return;

                case OptimizationSide.side_f:

                    if (pLaminateF1.Enable == true)
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_ENABLEFRONT;
                    }
                    else
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_DISABLEFRONT;
                    }
                    TxtSpeciality1.Text = strFront + " / " + ImageQuality.Properties.Resources.IDS_NA_BACK;
                    return;
                case OptimizationSide.side_b:
                    if (pLaminateB1.Enable == true)
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_ENABLEBACK;
                    }
                    else
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_DISABLEBACK;
                    }
                    TxtSpeciality1.Text = ImageQuality.Properties.Resources.IDS_NA_FRONT + " / " + strBack;
                    return;
                case OptimizationSide.side_both:
                    if (pLaminateF1.Enable == true)
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_ENABLEFRONT;
                    }
                    else
                    {
                        strFront = ImageQuality.Properties.Resources.IDS_DISABLEFRONT;
                    }
                    if (pLaminateB1.Enable == true)
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_ENABLEBACK;
                    }
                    else
                    {
                        strBack = ImageQuality.Properties.Resources.IDS_DISABLEBACK;
                    }
                    TxtSpeciality1.Text = strFront + " / " + strBack;
                    return;
            }
        }

        /// <summary>
        /// Unlike the other side texts, no per-side flag is checked here. A side selected by
        /// KOptimization always shows the enable text and an unselected side shows N/A. Example:
        /// side_b gives the N/A-front text, then " / ", then the enable-back text.
        /// </summary>
        private void ShowBlackPanel()
        {
            var strFront = String.Empty;
            var strBack = String.Empty;

            if (CultureInfo.CurrentUICulture.ToString() == "ar-SA")
            {
                TxtBlackPanel.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                TxtBlackPanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }

            // A value outside the four cases leaves TxtBlackPanel unchanged.
            switch ((Application.Current.MainWindow as MainWindow).KOptimization)
            {
                case OptimizationSide.side_none:

                    TxtBlackPanel.Text = ImageQuality.Properties.Resources.IDS_NA_FRONT + " / " + ImageQuality.Properties.Resources.IDS_NA_BACK;
                    return;

                case OptimizationSide.side_f:
                    strFront = ImageQuality.Properties.Resources.IDS_ENABLEFRONT;
                    TxtBlackPanel.Text = strFront + " / " + ImageQuality.Properties.Resources.IDS_NA_BACK;
                    return;

                case OptimizationSide.side_b:
                    strBack = ImageQuality.Properties.Resources.IDS_ENABLEBACK;
                    TxtBlackPanel.Text = ImageQuality.Properties.Resources.IDS_NA_FRONT + " / " + strBack;
                    return;

                case OptimizationSide.side_both:
                    strFront = ImageQuality.Properties.Resources.IDS_ENABLEFRONT;
                    strBack = ImageQuality.Properties.Resources.IDS_ENABLEBACK;
                    TxtBlackPanel.Text = strFront + " / " + strBack;
                    return;
            }
        }

        /// <summary>
        /// Maps a main status code and a sub code to display text and returns the severity through
        /// bError. Main codes above 38 count as errors with text from JaguarError. Codes up to 38
        /// go through the switch, and a value the switch does not list also ends as an error with
        /// JaguarError text.
        /// </summary>
        public static string PrinterstatusToString(int nErrorCode, int Warning, ref int bError)
        {
            Communication.JaguarInvoke.OutputDebugString("PrintingPreferences - Mainwindow - PrinterstatusToString - Enter");
            // 0-No error; 1-Error; 2-Warning 
            string szErrorCode = "";
            // Example: main code 39 gives severity 1 and the JaguarError text for 39 without
            // reaching the switch.
            if (nErrorCode > 38)
            {
                bError = 1;
                szErrorCode = Communication.JaguarError.GetErrorString(nErrorCode);
                return szErrorCode;
            }

            // Default severity for the listed states; individual cases raise it where needed.
            bError = 0;
            switch ((ZMPrinterStatus)nErrorCode)
            {
                case ZMPrinterStatus.ZM_STATUS_INIT:
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_INIT;
                case ZMPrinterStatus.ZM_STATUS_READY:
                    // READY, STANDBY and CARD_READY are the only states that look at the sub code.
                    // A sub code of 0 gives the plain state text; any other value makes it a
                    // warning (2) whose text is the sub code's JaguarError string.
                    if (Warning == 0)
                        return global::ImageQuality.Properties.Resources.IDS_STATUS_READY;
                    bError = 2;
                    szErrorCode = Communication.JaguarError.GetErrorString(Warning);
                    return szErrorCode;
                case ZMPrinterStatus.ZM_STATUS_HEATING:
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_HEATING;
                case ZMPrinterStatus.ZM_STATUS_STANDBY:
                    if (Warning == 0)
                        return global::ImageQuality.Properties.Resources.IDS_STATUS_STANDBY;
                    bError = 2;
                    szErrorCode = Communication.JaguarError.GetErrorString(Warning);
                    return szErrorCode;
                case ZMPrinterStatus.ZM_STATUS_PRINTING:
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_PRINTING; ;
                case ZMPrinterStatus.ZM_STATUS_OFFLINE:
                    // Within the switch, only OFFLINE, TEMPOUT and PRINTER_ERROR set bError to 1.
                    // Every other listed state leaves it at 0.
                    bError = 1;
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_OFFLINE;
                case ZMPrinterStatus.ZM_STATUS_CANCELED:
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_CANCELING;
                case ZMPrinterStatus.ZM_STATUS_TEMPOUT:
                    bError = 1;
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_TEMPOUT;
                case ZMPrinterStatus.ZM_STATUS_MAGOP:
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_MAGOP;
                case ZMPrinterStatus.ZM_STATUS_CONTACTOP:
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_CONTACTOP;
                case ZMPrinterStatus.ZM_STATUS_CONTACTLESSOP:
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_CONTACTLESSOP;
                case ZMPrinterStatus.ZM_STATUS_INITIALIZING:
                    return global::ImageQuality.Properties.Resources.IDS_DIAGNOSTICS;
                case ZMPrinterStatus.ZM_STATUS_WAIT_CARD_REQ:
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_INSERTCARD;
                case ZMPrinterStatus.ZM_STATUS_PAUSING:
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_PAUSING;
                case ZMPrinterStatus.ZM_STATUS_PAUSED:
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_PAUSED;
                case ZMPrinterStatus.ZM_STATUS_PRINTER_ERROR:
                    bError = 1;
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_PRINTERERROR;
                case ZMPrinterStatus.ZM_STATUS_CARD_READY:
                    if (Warning == 0)
                        return global::ImageQuality.Properties.Resources.IDS_STATUS_CARDREADY;
                    bError = 2;
                    szErrorCode = Communication.JaguarError.GetErrorString(Warning);
                    return szErrorCode;
                case ZMPrinterStatus.ZM_STATUS_CLEANING:
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_CLEANING;
                case ZMPrinterStatus.ZM_STATUS_FIRMWARE_UPGRADE:
                    return global::ImageQuality.Properties.Resources.IDS_STATUS_FIRMWARE_UPGRADE;

            }
            // Reached by codes of 38 or below, negative ones included, that no case names. They
            // count as errors, and the text comes from the main code.
            bError = 1;
            return Communication.JaguarError.GetErrorString(nErrorCode);
        }


    }
}
