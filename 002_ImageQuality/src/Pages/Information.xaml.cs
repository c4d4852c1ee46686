/*
 * Shows a read-only summary page for the current printer: a live status line with a coloured icon,
 * the printer model, the media type, the ribbon combination, and whether black extraction, black
 * panel and specialty panels are on for each card side. Fill_Information fills every field once
 * from the main window's devmode and settings, then starts a five-second timer. Each timer tick
 * refreshes only the status and model, through GetPrinterDetails. When a printer IP address is
 * set, a thread-pool ping checks whether the printer can be reached; it writes a shared flag that
 * a later call reads, and an interlocked counter keeps only one ping running at a time.
 * PrinterstatusToString turns driver status codes into text and a severity of 0, 1 or 2, which
 * picks the green, red or orange display.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using XMLParser;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows;
using ImageQuality.Communication;
using AdvancedSettings.Communication;

namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for Information.xaml
    /// </summary>
    public partial class Information : Page
    {
        /// <summary>
        /// The panel fields are public and are assigned by the Show*Info methods from the main
        /// window's devmode each time Fill_Information runs, so they reflect the devmode as of the
        /// last fill.
        /// </summary>
        public KPanel pKPanelSettingsF;
        public KPanel pKPanelSettingsB;
        public ZMOverlay pOverlayF1;
        public ZMOverlay pOverlayB1;
        public ZMOverlay pOverlayF2;
        public ZMOverlay pOverlayB2;
        public MonoOptions pBlackOptimizeSettingsF;
        public MonoOptions pBlackOptimizeSettingsB;
        public SilverDye pSilverDyeF;
        public SilverDye pSilverDyeB;
        public Pearlscent pPearlscentF;
        public Pearlscent pPearlscentB;
        public LaminatePanel pLaminateF1;
        public LaminatePanel pLaminateB1;
        public LaminatePanel pLaminateF2;
        public LaminatePanel pLaminateB2;
        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that created it, here the page's UI
        /// thread, so UpdateInformationDetails may touch the page's controls directly.
        /// </summary>
        public System.Windows.Forms.Timer tInformation;

        /// <summary>
        /// Written by the thread-pool ping and read on the UI thread in GetPrinterDetails; volatile
        /// makes the UI thread see the latest written result rather than a cached one. It starts
        /// false, so the first refresh treats the printer as reachable before any ping has
        /// finished.
        /// </summary>
        private volatile bool bLastPingFailed = false;
        /// <summary>
        /// Acts as a 0/1 gate: 1 means a ping is queued or running. It is only changed through
        /// Interlocked calls, so a second timer tick cannot start an overlapping ping.
        /// </summary>
        private int iPingInProgress = 0;
        
        //Bitmaps for Status
        private readonly BitmapImage ReadyBmp = new BitmapImage(new Uri("/Images/Ready.png", UriKind.Relative));
        /// <summary>
        /// ErrorBmp is shown whenever the status is treated as an error or offline (severity 1),
        /// and WarnBmp when PrinterstatusToString reports a warning (severity 2).
        /// </summary>
        private readonly BitmapImage ErrorBmp = new BitmapImage(new Uri("/Images/warn.png", UriKind.Relative));
        private readonly BitmapImage WarnBmp = new BitmapImage(new Uri("/Images/warning.png", UriKind.Relative));

        /// <summary>
        /// Only builds the timer here and does not start it; Fill_Information starts it after the
        /// first full fill, and StopUpdate stops it.
        /// </summary>
        public Information()
        {
            App.OutputDebugString("ImageQuality - Information - Constructor -Enter");
            InitializeComponent();
            tInformation = new System.Windows.Forms.Timer();
            // Interval is in milliseconds, so the status and model refresh every 5 seconds while
            // the timer runs.
            tInformation.Interval = 5000;
            tInformation.Tick += new EventHandler(UpdateInformationDetails);
            App.OutputDebugString("ImageQuality - Information - Constructor -Exit");
        }

        /// <summary>
        /// Timer tick handler; it refreshes only the status and model, not the panel summaries,
        /// which change only when Fill_Information runs again.
        /// </summary>
        public void UpdateInformationDetails(object sender, EventArgs e)
        {
            GetPrinterDetails();
        }
        /// <summary>
        /// Stops the periodic refresh. Fill_Information restarts it, so the two calls can alternate
        /// as the page is left and shown again.
        /// </summary>
        public void StopUpdate()
        {
            tInformation.Stop();
        }
        /// <summary>
        /// Returns true only when an ICMP echo to the given address succeeds within 2000 ms. Every
        /// failure, including an empty string, a null string or an exception thrown by Ping.Send,
        /// returns false.
        /// </summary>
        public bool LocalPing(String strIPAddress)
        {
            Ping pingSender = new Ping();
            IPAddress address = IPAddress.Loopback;
            try
            {
                // A null or empty string returns false at once. GetPrinterDetails only calls this
                // after IPAddress.TryParse has already succeeded on the same string, so that parse
                // is expected to succeed here too.
                if (strIPAddress != null && strIPAddress.Length > 0)
                {
                    IPAddress.TryParse(strIPAddress, out address);
                }
                else
                {
                    return false;
                }
                // Blocks the calling thread for up to the 2000 ms timeout, which is why
                // GetPrinterDetails runs it on the thread pool and not on the UI thread.
                PingReply reply = pingSender.Send(address, 2000);

                if (reply.Status == IPStatus.Success)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                // Any exception from the ping, such as a network or permission error, is treated
                // the same as an unreachable printer.
                return false;
            }

        }
        /// <summary>
        /// Refreshes the status text, icon, colour and model. First it decides whether the printer
        /// is offline from the most recent ping result. If it is not offline, it asks the driver
        /// for the status and the printer ID by printer name. A printer with no IP address, or with
        /// an address that does not parse, skips the ping check and always goes straight to the
        /// driver queries.
        /// </summary>
        public void GetPrinterDetails()
        {
            int nErrorCode = 0;
            int nWarning = 0;
            int berror = 0;
            // The first driver query writes into this 10240-character buffer; the printer ID query
            // later uses a larger buffer of its own.
            StringBuilder outbuf = new StringBuilder(10240);
            String strOutput = "";

            PrinterIDInfo info = new PrinterIDInfo();
            SetPrinterID id = new SetPrinterID();

            // Starts as online, so the driver is queried unless a ping has actually reported
            // failure.
            bool isPlainPrinterOffline = false;
            if (((App)(Application.Current)).PrinterIPAddress != null && ((App)(Application.Current)).PrinterIPAddress.Length > 0)
            {
                System.Net.IPAddress ipAddress;
                if (System.Net.IPAddress.TryParse(((App)(Application.Current)).PrinterIPAddress, out ipAddress))
                {
                    // Queues a new ping only if none is running, so slow replies cannot pile up on
                    // a 5-second timer. For example, an unreachable printer ties up one pool
                    // thread for about 2 seconds per tick.
                    if (System.Threading.Interlocked.CompareExchange(ref iPingInProgress, 1, 0) == 0)
                    {
                        // The address is copied into a local before queueing, so the background
                        // delegate pings the value read on this thread and does not read App state
                        // itself.
                        string strPingAddress = ((App)(Application.Current)).PrinterIPAddress;
                        System.Threading.ThreadPool.QueueUserWorkItem(delegate
                        {
                            // The ping result lands only after this method has returned. A tick
                            // therefore acts on the previous ping's result: if the printer goes
                            // down just before the tick at 10 s, it shows Offline from the tick at
                            // 15 s at the earliest.
                            bLastPingFailed = !LocalPing(strPingAddress);
                            // Clears the gate only after the flag is written, so the next tick
                            // that sees the gate at 0 also sees this ping's result.
                            System.Threading.Interlocked.Exchange(ref iPingInProgress, 0);
                        });
                    }
                    // Reads the result of the last finished ping, not the one just queued.
                    if (!bLastPingFailed)
                    {
                        isPlainPrinterOffline = false;
                    }
                    else
                    {
                        // printer offline Do not update information
                        TxtStatus.Text = "Offline";
                        // Marks the printer offline so the driver queries below are skipped and
                        // the red Offline display is applied in the final else branch.
                        isPlainPrinterOffline = true;
                        berror = 1;
                    }
                }
            }
            else
            {
                // Without an IP address there is nothing to ping, so the driver status call alone
                // decides the display.
                isPlainPrinterOffline = false;
            }
            if (!isPlainPrinterOffline)
            {
                // Any exception from the driver calls or the ID parsing is swallowed, and the
                // status and model controls keep whatever they last showed.
                try
                {
                    JaguarInvoke.GetXML(((App)(Application.Current)).PrinterName, "GetStatusGeneral", outbuf, 10240);
                    strOutput = outbuf.ToString();
                    // A return value of 1 is treated as a valid status reply, with nErrorCode and
                    // nWarning filled in. Any other value shows Offline in red.
                    int nErrStatus = JaguarInvoke.ZMWGetPrinterStatus(((App)(Application.Current)).PrinterName, ref nErrorCode, ref nWarning);
                    if (nErrStatus == 1)
                    {
                        // PrinterstatusToString sets berror on every path, so the branches below
                        // always reflect this reply: 0 gives green with the Ready image, 1 gives
                        // red with the error image, and anything else (2 for warnings) gives
                        // orange.
                        TxtStatus.Text = PrinterstatusToString(nErrorCode, nWarning, ref berror);
                        if (berror == 0)
                        {
                            imgStatus.Source = ReadyBmp;
                            TxtStatus.Foreground = System.Windows.Media.Brushes.Green;
                        }
                        else if (berror == 1)
                        {
                            imgStatus.Source = ErrorBmp;
                            TxtStatus.Foreground = System.Windows.Media.Brushes.Red;
                        }
                        else
                        {
                            imgStatus.Source = WarnBmp;
                            TxtStatus.Foreground = System.Windows.Media.Brushes.Orange;
                        }
                    }
                    else
                    {
                        TxtStatus.Text = "Offline";
                        imgStatus.Source = ErrorBmp;
                        TxtStatus.Foreground = System.Windows.Media.Brushes.Red;
                        JaguarInvoke.OutputDebugString("Invalid XMl received - GetGeneralStatus");
                    }

                    // The printer ID reply gets a new, larger buffer of 70240 characters; the same
                    // size is passed to GetXML as the limit.
                    outbuf = new StringBuilder(70240);
                    JaguarInvoke.GetXML(((App)(Application.Current)).PrinterName, "Get Printer ID", outbuf, 70240);
                    strOutput = outbuf.ToString();
                    // An empty reply clears the model text instead of leaving an older model
                    // showing.
                    if (strOutput.Length > 0)
                    {
                        // SetPrinterID parses the reply and fills info by reference; only the
                        // model field is shown on this page.
                        id.GetPrinterIDInformation(strOutput, ref info);
                        TxtModel.Text = info.model;
                    }
                    else
                    {
                        TxtModel.Text = "";
                        JaguarInvoke.OutputDebugString("Invalid XMl received");
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Reached only when the last ping failed. The status text was already set to
                // Offline above; this branch also applies the red colour and error icon.
                TxtStatus.Text = "Offline";
                imgStatus.Source = ErrorBmp;
                TxtStatus.Foreground = System.Windows.Media.Brushes.Red;
            }
        }
        /// <summary>
        /// Full page fill. It refreshes status and model first, then media type and ribbon
        /// combination, then the three panel summaries, and starts the periodic refresh last, so no
        /// tick runs before the page is filled.
        /// </summary>
        public void Fill_Information()
        {
            App.OutputDebugString("ImageQuality - Information - Fill_Information -Enter");
            GetPrinterDetails();
            DevModeParser parser = new DevModeParser();
            // The devmode stores the media type as a raw number; it is cast to MediaType and
            // turned into display text by DevModeParser before being given to the ribbon control.
            ControlRibbon.RibbonValue = parser.MediaTypeToString((MediaType)((MainWindow)(Application.Current.MainWindow)).m_Devmode.dm.dmMediaType);
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.IsEnabled = true;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewBack.IsEnabled = true;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;
            // Both card view controls on the main window are re-enabled here, including their
            // browse combo controls, whenever this page is filled.
            TxtRibbonCombination.Text = ((MainWindow)(Application.Current.MainWindow)).RibbonCombination;

            ShowBlackExtraction();

            ShowSpecialityPanel();

            ShowBlackPanel();

            App.OutputDebugString("ImageQuality - Information - Fill_Information -Exit");
            tInformation.Start();
        }
        /// <summary>
        /// Shows black extraction per side. BlackExtraction decides which sides apply, and each
        /// applicable side's enableExtraction flag picks Enabled or Disabled. For example, Front
        /// with the front flag false shows "Disabled(Front) / Not Applicable(Back)".
        /// </summary>
        private void ShowBlackExtraction()
        {
            pKPanelSettingsF = new KPanel();
            pKPanelSettingsB = new KPanel();

            // These assignments replace the objects created just above with the devmode's front
            // and back K panel settings; only the devmode values are read below.
            pKPanelSettingsF = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.frontK;
            pKPanelSettingsB = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.backK;

            string strBlackExtractionFrontPanelState = string.Empty;
            string strBlackExtractionBackPanelState = string.Empty;

            // A BlackExtraction value outside the four cases matches nothing, so the text keeps
            // its previous content.
            switch (((MainWindow)(Application.Current.MainWindow)).BlackExtraction)
            {
                case OptimizationSide.None:
                    TxtBlackExtractionEnabled.Text = "Not Applicable(Front) / Not Applicable(Back)";
                    break;
                case OptimizationSide.Front:
                    if (pKPanelSettingsF.enableExtraction == true)
                        strBlackExtractionFrontPanelState = "Enabled(Front)";
                    else
                        strBlackExtractionFrontPanelState = "Disabled(Front)";

                    TxtBlackExtractionEnabled.Text = strBlackExtractionFrontPanelState +" / Not Applicable(Back)";
                    break;
                case OptimizationSide.Back:
                    if (pKPanelSettingsB.enableExtraction == true)
                        strBlackExtractionBackPanelState = "Enabled(Back)";
                    else
                        strBlackExtractionBackPanelState = "Disabled(Back)";

                    TxtBlackExtractionEnabled.Text = "Not Applicable(Front) / " + strBlackExtractionBackPanelState;
                    break;
                case OptimizationSide.Both:
                    if (pKPanelSettingsF.enableExtraction == true)
                        strBlackExtractionFrontPanelState = "Enabled(Front)";
                    else
                        strBlackExtractionFrontPanelState = "Disabled(Front)";

                    if (pKPanelSettingsB.enableExtraction == true)
                        strBlackExtractionBackPanelState = "Enabled(Back)";
                    else
                        strBlackExtractionBackPanelState = "Disabled(Back)";

                    TxtBlackExtractionEnabled.Text = strBlackExtractionFrontPanelState + " / " + strBlackExtractionBackPanelState;
                    break;
            }
        }


        /// <summary>
        /// Row 1 is shared by the overlay and laminate panels, and row 2 by the silver dye and
        /// pearlescent panels. If both checks for a row are true, the later one (laminate, or
        /// pearlescent) sets the label and text last and wins. This method only ever makes rows
        /// visible, so a row shown by an earlier fill stays visible.
        /// </summary>
        private void ShowSpecialityPanel()
        {
            if (((MainWindow)(Application.Current.MainWindow)).isOverlay() == true)
            {
                stackSpeciality1.Visibility = Visibility.Visible;
                lblSpeciality1.Text = "Overlay/Specialty Panel:";
                ShowOverlayPanelInfo();
            }
            if (((MainWindow)(Application.Current.MainWindow)).isSilver() == true)
            {
                stackSpeciality2.Visibility = Visibility.Visible;
                lblSpeciality2.Text = "SilverDye Panel:";
                ShowSilverDyePanelInfo();
            }
            if (((MainWindow)(Application.Current.MainWindow)).isPearlescent() == true)
            {
                stackSpeciality2.Visibility = Visibility.Visible;
                lblSpeciality2.Text = "Pearlescent Panel:";
                ShowPearlescentPanelInfo();
            }
            if (((MainWindow)(Application.Current.MainWindow)).isLPanel() == true)
            {
                stackSpeciality1.Visibility = Visibility.Visible;
                lblSpeciality1.Text = "Laminate Panel:";
                ShowLaminatePanelInfo();
            }
            
        }

        /// <summary>
        /// Same pattern as black extraction: OverlayPanel chooses the applicable sides and each
        /// side's PrintOverlayPanel flag chooses Enabled or Disabled. Only the first overlay of
        /// each side is read.
        /// </summary>
        private void ShowOverlayPanelInfo()
        {
            pOverlayF1 = new ZMOverlay();
            pOverlayB1 = new ZMOverlay();

            pOverlayF1 = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.frontOverlay1;
            pOverlayB1 = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.backOverlay1;
           
            string strOverlayFrontPanelState = string.Empty;
            string strOverlayBackPanelState = string.Empty;

            // For Both, each side is judged on its own; for example, front on and back off gives
            // "Enabled(Front) / Disabled(Back)".
            switch (((MainWindow)(Application.Current.MainWindow)).OverlayPanel)
            {
                case OptimizationSide.None:
                    TxtSpeciality1.Text = "Not Applicable(Front) / Not Applicable(Back)";
                    break;
                case OptimizationSide.Front:
                    if (pOverlayF1.PrintOverlayPanel == true)
                        strOverlayFrontPanelState = "Enabled(Front)";
                    else
                        strOverlayFrontPanelState = "Disabled(Front)";

                    TxtSpeciality1.Text = strOverlayFrontPanelState + " / Not Applicable(Back)";
                    break;
                case OptimizationSide.Back:
                    if (pOverlayB1.PrintOverlayPanel == true)
                        strOverlayBackPanelState = "Enabled(Back)";
                    else
                        strOverlayBackPanelState = "Disabled(Back)";

                    TxtSpeciality1.Text = "Not Applicable(Front) / " + strOverlayBackPanelState;
                    break;
                case OptimizationSide.Both:
                    if (pOverlayF1.PrintOverlayPanel == true)
                        strOverlayFrontPanelState = "Enabled(Front)";
                    else
                        strOverlayFrontPanelState = "Disabled(Front)";

                    if (pOverlayB1.PrintOverlayPanel == true)
                        strOverlayBackPanelState = "Enabled(Back)";
                    else
                        strOverlayBackPanelState = "Disabled(Back)";

                    TxtSpeciality1.Text = strOverlayFrontPanelState + " / " + strOverlayBackPanelState;
                    break;
            }                        
        }

        /// <summary>
        /// SilverPanel chooses the applicable sides and each side's Enable flag gives the state;
        /// the result is written to the second specialty row.
        /// </summary>
        private void ShowSilverDyePanelInfo()
        {
            pSilverDyeF = new SilverDye();
            pSilverDyeB = new SilverDye();

            pSilverDyeF = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.FrontSilverDye;
            pSilverDyeB = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.BackSilverDye;

            string strSilverpanelFrontState = string.Empty;
            string strSilverpanelBackState = string.Empty;
            // A side outside the chosen setting is always reported as Not Applicable, whatever its
            // Enable flag holds.
            switch (((MainWindow)(Application.Current.MainWindow)).SilverPanel)
            {
                case OptimizationSide.None:
                    TxtSpeciality2.Text = "Not Applicable(Front) / Not Applicable(Back)";
                    break;
                case OptimizationSide.Front:
                    if (pSilverDyeF.Enable == true)
                        strSilverpanelFrontState = "Enabled(Front)";
                    else
                        strSilverpanelFrontState = "Disabled(Front)";

                    TxtSpeciality2.Text = strSilverpanelFrontState + " / Not Applicable(Back)";
                    break;
                case OptimizationSide.Back:
                    if (pSilverDyeB.Enable == true)
                        strSilverpanelBackState = "Enabled(Back)";
                    else
                        strSilverpanelBackState = "Disabled(Back)";

                    TxtSpeciality2.Text = "Not Applicable(Front) / " + strSilverpanelBackState;
                    break;
                case OptimizationSide.Both:
                   if (pSilverDyeF.Enable == true)
                        strSilverpanelFrontState = "Enabled(Front)";
                    else
                        strSilverpanelFrontState = "Disabled(Front)";

                    if (pSilverDyeB.Enable == true)
                        strSilverpanelBackState  = "Enabled(Back)";
                    else
                        strSilverpanelBackState = "Disabled(Back)";

                    TxtSpeciality2.Text = strSilverpanelFrontState + " / " + strSilverpanelBackState;
                    break;
            }  
        }
        
        /// <summary>
        /// Writes to the same second row as the silver dye summary, using PearlescentPanel for the
        /// sides and each side's Enable flag for the state.
        /// </summary>
        private void ShowPearlescentPanelInfo()
        {
            pPearlscentF = new Pearlscent();
            pPearlscentB = new Pearlscent();

            pPearlscentF = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.FrontPearlscent;
            pPearlscentB = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.BackPearlscent;

            string strPearlscentFrontState = string.Empty;
            string strPearlscentBackState = string.Empty;
            // When both silver and pearlescent apply, this runs after the silver summary and its
            // text replaces it.
            switch (((MainWindow)(Application.Current.MainWindow)).PearlescentPanel)
            {
                case OptimizationSide.None:
                    TxtSpeciality2.Text = "Not Applicable(Front) / Not Applicable(Back)";
                    break;
                case OptimizationSide.Front:
                    if (pPearlscentF.Enable == true)
                        strPearlscentFrontState = "Enabled(Front)";
                    else
                        strPearlscentFrontState = "Disabled(Front)";

                    TxtSpeciality2.Text = strPearlscentFrontState + " / Not Applicable(Back)";
                    break;
                case OptimizationSide.Back:
                    if (pPearlscentB.Enable == true)
                        strPearlscentBackState = "Enabled(Back)";
                    else
                        strPearlscentBackState = "Disabled(Back)";

                    TxtSpeciality2.Text = "Not Applicable(Front) / " + strPearlscentBackState;
                    break;
                case OptimizationSide.Both:
                    if (pPearlscentF.Enable == true)
                        strPearlscentFrontState = "Enabled(Front)";
                    else
                        strPearlscentFrontState = "Disabled(Front)";

                    if (pPearlscentB.Enable == true)
                        strPearlscentBackState = "Enabled(Back)";
                    else
                        strPearlscentBackState = "Disabled(Back)";

                    TxtSpeciality2.Text = strPearlscentFrontState + " / " + strPearlscentBackState;
                    break;
            }  

        }
        
        /// <summary>
        /// Writes to the first specialty row using LPanel for the sides and the first laminate
        /// entry of each side. It runs after the overlay summary, so its text replaces the overlay
        /// text when both apply.
        /// </summary>
        private void ShowLaminatePanelInfo()
        {
            pLaminateF1 = new LaminatePanel();
            pLaminateB1 = new LaminatePanel();
            
            pLaminateF1 = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.FrontLaminate1;
            pLaminateB1 = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.BackLaminate1;

            string strLaminatepanelFrontState = string.Empty;
            string strLaminatepanelBackState = string.Empty;
            switch (((MainWindow)(Application.Current.MainWindow)).LPanel)
            {
                case OptimizationSide.None:
                    TxtSpeciality1.Text = "Not Applicable(Front) / Not Applicable(Back)";
                    break;
                case OptimizationSide.Front:
                    if (pLaminateF1.Enable == true)
                        strLaminatepanelFrontState = "Enabled(Front)";
                    else
                        strLaminatepanelFrontState = "Disabled(Front)";

                    TxtSpeciality1.Text = strLaminatepanelFrontState + " / Not Applicable(Back)";
                    break;
                case OptimizationSide.Back:
                    if (pLaminateB1.Enable == true)
                        strLaminatepanelBackState = "Enabled(Back)";
                    else
                        strLaminatepanelBackState = "Disabled(Back)";

                    TxtSpeciality1.Text = "Not Applicable(Front) / " + strLaminatepanelBackState;
                    break;
                case OptimizationSide.Both:
                    if (pLaminateF1.Enable == true)
                        strLaminatepanelFrontState = "Enabled(Front)";
                    else
                        strLaminatepanelFrontState = "Disabled(Front)";

                    if (pLaminateB1.Enable == true)
                        strLaminatepanelBackState = "Enabled(Back)";
                    else
                        strLaminatepanelBackState = "Disabled(Back)";

                    TxtSpeciality1.Text = strLaminatepanelFrontState + " / " + strLaminatepanelBackState;
                    break;
            }
        }

        /// <summary>
        /// Unlike the other summaries, there is no per-side flag to check: every side included by
        /// KOptimization is reported as Enabled. For example, Back gives "Not Applicable(Front) /
        /// Enabled(Back)".
        /// </summary>
        private void ShowBlackPanel()
        {
            string strBlackPanelFrontState = string.Empty;
            string strBlackPanelBackState = string.Empty;
            switch (((MainWindow)(Application.Current.MainWindow)).KOptimization)
            {
                case OptimizationSide.None:
                    TxtBlackPanel.Text = "Not Applicable(Front) / Not Applicable(Back)";
                    break;
                case OptimizationSide.Front:
                    strBlackPanelFrontState = "Enabled(Front)";

                    TxtBlackPanel.Text = strBlackPanelFrontState + " / Not Applicable(Back)";
                    break;
                case OptimizationSide.Back:
                    strBlackPanelBackState = "Enabled(Back)";

                    TxtBlackPanel.Text = "Not Applicable(Front) / " + strBlackPanelBackState;
                    break;
                case OptimizationSide.Both:
                    strBlackPanelFrontState = "Enabled(Front)";
                    strBlackPanelBackState = "Enabled(Back)";

                    TxtBlackPanel.Text = strBlackPanelFrontState + " / " + strBlackPanelBackState;
                    break;
            }

        }
        
        /// <summary>
        /// Maps a driver status code and warning code to display text and a severity in bError: 0
        /// for normal, 2 for a warning, 1 for an error. Every path assigns bError, so the caller's
        /// earlier value never survives the call.
        /// </summary>
        public static string PrinterstatusToString(int nErrorCode, int Warning, ref int bError)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Mainwindow - PrinterstatusToString - Enter");
            string strStatusName = "";
            // Codes above 38 skip the state table entirely and are shown as errors, with text from
            // JaguarError. For example, 39 gives bError 1 and its error string.
            if (nErrorCode > 38)
            {
                bError = 1;
                strStatusName = JaguarError.GetErrorString(nErrorCode);
                return strStatusName;
            }
            // Sets severity 0 before the switch, so only the cases that change it report a warning
            // or an error.
            bError = 0;
            switch (nErrorCode)
            {
                case (int)ZMPrinterStatus.PRINTER_STATE_INITIALIZING:
                    return "Initializing";
                case (int)ZMPrinterStatus.PRINTER_STATE_IDLE:
                    {
                        // Idle, standby and card-ready are the states where a nonzero warning code
                        // replaces the state name: the warning's text from JaguarError is shown
                        // with severity 2, and the display turns orange.
                        if (Warning == 0)
                            return "Ready";
                        else
                        {
                            bError = 2;
                            strStatusName = JaguarError.GetErrorString(Warning);
                            return strStatusName;

                        }

                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_HEATING:
                    return "Printer heating";
                case (int)ZMPrinterStatus.PRINTER_STATE_STANDBY:
                    {
                        if (Warning == 0)
                            return "Standby";
                        else
                        {
                            bError = 2;
                            strStatusName = JaguarError.GetErrorString(Warning);
                            return strStatusName;
                        }

                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_PRINTING:
                    return "Printing";
                // OFFLINE and TEMP_OUT_OF_RANGE are the only listed states that set bError to 1, so
                // they show red.
                case (int)ZMPrinterStatus.PRINTER_STATE_OFFLINE:
                    bError = 1;
                    return "Offline";
                case (int)ZMPrinterStatus.PRINTER_STATE_CANCELING:
                    return "Canceling";
                case (int)ZMPrinterStatus.PRINTER_STATE_TEMP_OUT_OF_RANGE:
                    bError = 1;
                    return "Temperature out of range";
                case (int)ZMPrinterStatus.PRINTER_STATE_MAG_OPS:
                    return "Mag operation";
                case (int)ZMPrinterStatus.PRINTER_STATE_CONTACT_OPS:
                    return "Contact operation";
                case (int)ZMPrinterStatus.PRINTER_STATE_CONTACTLESS_OPS:
                    return "Contactless operation";
                case (int)ZMPrinterStatus.PRINTER_STATE_DIAGNOSTIC_MODE:
                    return "Diagnostic progress";
                case (int)ZMPrinterStatus.PRINTER_STATE_INSERT_CARD:
                    return "Insert card";
                case (int)ZMPrinterStatus.PRINTER_STATE_PAUSING:
                    return "Pausing";
                case (int)ZMPrinterStatus.PRINTER_STATE_PAUSED:
                    return "Paused";
                case (int)ZMPrinterStatus.PRINTER_STATE_ALARM_HANDLING:
                    // The alarm-handling state returns generic text and keeps severity 0, so it
                    // shows in green like other normal states.
                    return "Printer error";
                case (int)ZMPrinterStatus.PRINTER_STATE_CARD_READY:
                    {
                        if (Warning == 0)
                            return "Card ready";
                        else
                        {
                            bError = 2;
                            strStatusName = JaguarError.GetErrorString(Warning);
                            return strStatusName;

                        }

                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_CLEANING:
                    return "Cleaning";
                case (int)ZMPrinterStatus.PRINTER_STATE_UPGRADING_FIRMWARE:
                    return "Firmware upgrading";
                // A code of 38 or less that is not a listed state is treated as an error and shown
                // with JaguarError's text for that code.
                default:
                    bError = 1;
                    return JaguarError.GetErrorString(nErrorCode);
            }
        }

    }
}
