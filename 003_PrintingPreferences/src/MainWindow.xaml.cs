/*
 * Runs the printer preferences window. At construction it reads a security bitmask and the saved
 * device-mode XML, and queries the printer's capabilities; those results then decide which buttons
 * and tabs are enabled. A status thread posts a pass to the UI dispatcher every five seconds. Each
 * pass calls Fill_SetupStatus, which pings the printer's IP on the thread pool and reads its state
 * through the native status call; PrinterstatusToString turns that state into a message and a
 * severity that set the header icon, color and text. Advanced and image-quality settings run as
 * separate processes: while one runs, this window is hidden and polling is stopped, and afterwards
 * the device mode is reloaded and polling restarts. On closing, the hosting preferences dialog is
 * driven by clicking its OK or Cancel button through Win32 messages.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Net;
using PrintingPreferences.Pages;
using PrintingPreferences.Communication;
using XMLParser;

namespace PrintingPreferences
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Native Methods
        /// <summary>
        /// ShowWindow commands: the window is hidden while a settings process runs and shown again
        /// when it exits.
        /// </summary>
        private const int SW_HIDE = 0;
        private const int SW_SHOW = 5;

        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_APPWINDOW = 0x00040000;

        /// <summary>
        /// Control ids passed to GetDlgItem on the hosting preference window in Window_Closing.
        /// Sending BM_CLICK to the returned handle makes that button act as if the user clicked it.
        /// </summary>
        private const int IDOK = 1;
        private const int IDCANCEL = 2;
        private const int IDAPPLY = 3021;
        private const int BM_CLICK = 0x00F5;

        private const int WM_DESTROY = 2;
        private const int WM_NCDESTROY = 0x0082;
        private const int WM_USER = 0x0400;
        private const int WM_PAINT = 0x000F;

        private const int WM_CLOSE = 0x0010;
        private const int SWP_NOMOVE = 0x2;
        private const int SWP_NOSIZE = 0x1;
        private const int SWP_SHOWWINDOW = 0x0040;//window is visible 
        private const int SWP_NOACTIVATE = 0x0010;
        /// <summary>
        /// The message WndProc watches for the About entry that Window_Loaded adds to the system
        /// menu.
        /// </summary>
        public const Int32 WM_SYSCOMMAND = 274;

        /// <summary>
        /// MF_BYPOSITION makes InsertMenu treat its position argument as a zero-based index instead
        /// of a command id; MF_SEPARATOR and MF_STRING choose between a divider and a text item.
        /// </summary>
        public const Int32 MF_SEPARATOR = 0x00000800;
        public const Int32 MF_BYPOSITION = 0x00000400;
        public const Int32 MF_STRING = 0x00000000;
        #endregion

        /// <summary>
        /// SendMessage waits until the target window has processed the message, while PostMessage
        /// queues it and returns at once; Window_Closing uses the first for OK and the second for
        /// Cancel.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, uint msg, Int32 wParam, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int PostMessage(IntPtr hWnd, uint msg, Int32 wParam, IntPtr lParam);
        /// <summary>
        /// Returns the handle of a dialog's child control by its id, or zero when no such control
        /// exists.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetDlgItem(IntPtr hWnd, int childID);
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern bool EnableWindow(IntPtr hWnd, bool bEnable);
       
        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr window, int index, int value);
        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr window, int index);
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);
        /// <summary>
        /// With bRevert false this returns the window's own copy of the system menu, which
        /// InsertMenu can then edit.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool InsertMenu(IntPtr hMenu, Int32 wPosition, Int32 wFlags, Int32 wIDNewItem, string lpNewItem);

        // Images from resource
        BitmapImage ReadyBmp = new BitmapImage(new Uri("/Images/Ready_1.png", UriKind.Relative));
        /// <summary>
        /// Header images; UpdateStatus chooses one from the severity that Fill_SetupStatus sets.
        /// </summary>
        BitmapImage ErrorBmp = new BitmapImage(new Uri("/Images/Error_1.png", UriKind.Relative));
        BitmapImage WarnBmp = new BitmapImage(new Uri("/Images/Warning.png", UriKind.Relative));

        // Colors of Status bar
        Brush ErrorBrush = new SolidColorBrush(Color.FromRgb(241, 35, 41));  //#FFF12329
        /// <summary>
        /// Paired with the images: green for ready, amber for a warning, red for an error.
        /// </summary>
        Brush WarnBrush = new SolidColorBrush(Color.FromRgb(255, 180, 0));   //#FFFFB400
        Brush ReadyBrush = new SolidColorBrush(Color.FromRgb(0, 183, 0));	 //#FF00B700

        /// <summary>
        /// Pages are created the first time their tab is selected and then reused, so each keeps
        /// its state across tab switches. oSetup is also used by the status pass, by both launch
        /// methods and by Window_Closing.
        /// </summary>
        private Pages.Setup oSetup;
        private Pages.Encoding oEncoding;
        private Pages.HelpSupport oHelpSupport;
        
        /// <summary>
        /// Filled in place by GetDevmodeFromXML. It is passed to the Encoding page and saved
        /// through the Setup page before a settings process starts.
        /// </summary>
        public TelvoTixDevMode m_Devmode;
        /// <summary>
        /// Bit 0 allows advanced settings and bit 7 allows print quality. The default 0xff has both
        /// bits set, so both stay enabled when the XML carries no security value.
        /// </summary>
        public int nSecurity = 0xff;
        public PrinterSides printSide;
        /// <summary>
        /// Index of the last tab whose page was shown, used to move the selection back after tab 4
        /// launches advanced settings.
        /// </summary>
        int nSelTab;

        /// <summary>
        /// Runs UpdateStatus. DontQuitThread is that loop's condition: it is cleared before the
        /// thread is stopped and set again before a new thread starts.
        /// </summary>
        public Thread ThStatus;
        public bool DontQuitThread;
        /// <summary>
        /// Set by Fill_SetupStatus from the last ping result; while it is true, the status pass
        /// skips the ribbon query.
        /// </summary>
        public bool bOffline;
        /// <summary>
        /// Written on a thread-pool thread and read on the UI thread, hence volatile.
        /// iPingInProgress is 1 while a ping is queued or running; it is changed only through
        /// Interlocked, so at most one ping is outstanding.
        /// </summary>
        private volatile bool bLastPingFailed = false;
        private int iPingInProgress = 0;
        public AboutWindow oAbout;
        /// <summary>
        /// Ribbon figures filled by ParseRibbonStatus on each status pass; nPanelRemaining is also
        /// put into warning text.
        /// </summary>
        public int nInitialSize;
        public int nPanelRemaining;
        /// <summary>
        /// Chosen by GetHelpLink from the printer model; it stays empty when no model code matches.
        /// </summary>
        public string m_HelpFileLink = string.Empty;

        #region Initialise

        /// <summary>
        /// Settings and capabilities are loaded before InitializeComponent, so nSecurity, m_Devmode
        /// and printSide are ready when the controls are built. The window is shown before its
        /// title, button states and help link are set.
        /// </summary>
        public MainWindow()
        {

            JaguarInvoke.OutputDebugString("PrintingPreferences - MainWindow Constructor- Enter");
            nSelTab = 0;
            m_Devmode = new TelvoTixDevMode();
            XmlFields oField = new XmlFields();
            // Parse the file to get Printer Security
            DevModeParser.ParseXML(ref oField);

            if (oField.SecurityValue != null)
            {
                // The value is read as decimal text. For example "128" is 0x80: bit 7 is set and
                // bit 0 is not, so print quality is enabled and advanced settings are disabled.
                // Non-numeric text throws FormatException out of the constructor.
                nSecurity = Int32.Parse(oField.SecurityValue);
            }

            GetDevmodeFromXML();

            GetPrinterSide(ref printSide);

            InitializeComponent();
            // Keeps the window within the primary screen's maximized size, less 15 units of
            // height.
            MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight - 15;
            MaxWidth = SystemParameters.MaximizedPrimaryScreenWidth ;
            JaguarInvoke.OutputDebugString("PrintingPreferences - MainWindow Constructor- Exit333");

            // The thread object is created with UpdateStatus as its body.
            ThStatus = new Thread(new ThreadStart(this.UpdateStatus));

            JaguarInvoke.OutputDebugString("PrintingPreferences - MainWindow Constructor- Exit2");

            DontQuitThread = true;

            JaguarInvoke.OutputDebugString("PrintingPreferences - MainWindow Constructor- Exit2");

            this.Show();
            JaguarInvoke.OutputDebugString("PrintingPreferences - MainWindow Constructor- Exit2");
                   
            JaguarInvoke.OutputDebugString("PrintingPreferences - MainWindow Constructor- Exit2");

            // Title text is the printer name followed by the localized title resource.
            TxtTitle.Text = (System.Windows.Application.Current as App).PrinterName + " " + Properties.Resources.IDS_PREF_TITLE;


            #region "nSecurity value"
            // Bit 0 enables the advanced settings, bit 7 the print quality settings
            if ((((System.Windows.Application.Current.MainWindow) as MainWindow).nSecurity & 1) == 1)
            {
                btnAdvanced.IsEnabled = true;
            }
            else
            {
                btnAdvanced.IsEnabled = false;
            }
            // For example 0xff & 0x80 is 0x80, which enables the button, while 0x7f & 0x80 is 0,
            // which disables it.
            if ((((System.Windows.Application.Current.MainWindow) as MainWindow).nSecurity & 0x80) == 0x80)
            {
                btnPrintQuality.IsEnabled = true;
            }
            else
            {
                btnPrintQuality.IsEnabled = false;
            }
            #endregion "nSecurity value"
            GetHelpLink();
        }

        /// <summary>
        /// Asks the driver for printer ID XML, parses out the model, and picks the help link for
        /// the first model code the model string contains. The codes are tested in a fixed order,
        /// so a model string holding two codes gets the earlier one. A null or unmatched model
        /// leaves m_HelpFileLink unchanged.
        /// </summary>
        public void GetHelpLink()
        {
            String strXML = "";
            // Capacity is 1024*35*2+32 = 71712 characters; the same figure is passed to GetXML as
            // the buffer size.
            StringBuilder szXMLData = new StringBuilder(1024 * 35 * 2 + 32);
            PrinterIDInfo oPrinterIDInfo = new PrinterIDInfo();
            SetPrinterID oSetPrinterID = new SetPrinterID();
            JaguarInvoke.GetXML((System.Windows.Application.Current as App).PrinterName, "Get Printer ID", szXMLData, 1024 * 35 * 2 + 32);
            strXML = szXMLData.ToString();
            oSetPrinterID.GetPrinterIDInformation(strXML, ref oPrinterIDInfo);
            if (oPrinterIDInfo.model != null && oPrinterIDInfo.model.Contains("ZC300"))
                m_HelpFileLink = "www.printer-support.example/zc300-info";
            else if (oPrinterIDInfo.model != null && oPrinterIDInfo.model.Contains("ZC100"))
                m_HelpFileLink = "www.printer-support.example/zc100-info";
            else if (oPrinterIDInfo.model != null && oPrinterIDInfo.model.Contains("ZC150"))
                m_HelpFileLink = "www.printer-support.example/zc150-info";
            else if (oPrinterIDInfo.model != null && oPrinterIDInfo.model.Contains("ZC350"))
                m_HelpFileLink = "www.printer-support.example/zc350-info";
        }
        /// <summary>
        /// Indicates if the mag encoder is avaialble
        /// </summary>
        /// <returns></returns>
        public Boolean IsMagEncoderAvail()
        {
            // Fetches the capabilities XML and answers false only when the parsed encoder type is
            // None. If GetXML returns nothing, an empty string is parsed, and the result then
            // depends on what ZMCaps holds after that parse.
            StringBuilder szXMLTicketData = new StringBuilder(1024 * 35 * 2 + 32);
            String strTValue = "";
            String strOError = "";

            ZMCaps zmCaps = new ZMCaps();
            GeneralCapabilitiesXMLParser oGenCapsXMLParser = new GeneralCapabilitiesXMLParser();

            // Get Device Capabilities
            JaguarInvoke.GetXML((System.Windows.Application.Current as App).PrinterName, "Get Caps", szXMLTicketData, 1024 * 35 * 2 + 32);

            // The buffer is copied only when it holds data; otherwise strTValue stays empty.
            if (szXMLTicketData.Length > 0)
            {
                strTValue = szXMLTicketData.ToString();
               
            }
            JaguarInvoke.OutputDebugString(szXMLTicketData.ToString());
            oGenCapsXMLParser.ParseCapabilities(strTValue, ref zmCaps, ref strOError);
            // Parse errors are only logged; the answer still comes from zmCaps.
            if (strOError.Length != 0)
            {
                JaguarInvoke.OutputDebugString(strOError);
            }
            
            if (zmCaps.magEncoderType == MagEncoderType.None)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Gets the sides the printer can print on
        /// </summary>
        /// <returns></returns>
        public void GetPrinterSide(ref PrinterSides printSide)
        {
            // Makes the same capabilities query as IsMagEncoderAvail but does not check the parse
            // error text. The parameter shares its name with the field; the constructor passes the
            // field itself by ref, so the field is what gets written.
            StringBuilder szXMLTicketData = new StringBuilder(1024 * 35 * 2 + 32);
            String strTValue = "";
            String strOError = "";

            GeneralCapabilitiesXMLParser oGenCapsXMLParser = new GeneralCapabilitiesXMLParser();
            ZMCaps zmCaps = new ZMCaps();
            // Get Hardware Capabilities
            JaguarInvoke.GetXML((System.Windows.Application.Current as App).PrinterName, "Get Caps", szXMLTicketData, 1024 * 35 * 2 + 32);

            strTValue = szXMLTicketData.ToString();
            oGenCapsXMLParser.ParseCapabilities(strTValue, ref zmCaps, ref strOError);
            printSide = zmCaps.printerSide;
        }

        /// <summary>
        /// Get the Devmode from XML 
        /// </summary>
        public void GetDevmodeFromXML()
        {
            // Loads the per-printer settings into m_Devmode; it runs at construction and again
            // after each settings process exits.
            JaguarInvoke.OutputDebugString("PrintingPreferences - GetDevmodeFromXML - Enter");
            DevModeParser oDevModeParser = new DevModeParser();
            String strFile;
            strFile = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (System.Windows.Application.Current as App).PrinterFullname + "_" + (System.Windows.Application.Current as App).PrinterSerialNo + "_" + (System.Windows.Application.Current as App).PrinterIPAddress + ".xml";
            JaguarInvoke.OutputDebugString(strFile);
            // If the file is missing, the path is shown in a message box and m_Devmode keeps its
            // current contents: a fresh object at construction, or the earlier values after a
            // settings process.
            if (File.Exists(strFile))
            {

                // The whole file is read into a string before parsing; ParseDevmodeXML fills
                // m_Devmode in place through ref.
                StreamReader oFile = new StreamReader(strFile);
                string szDevmode = oFile.ReadToEnd();
                oFile.Close();
                oDevModeParser.ParseDevmodeXML(ref szDevmode, ref m_Devmode);

            }
            else
                MessageBox.Show(strFile);      // For error

            JaguarInvoke.OutputDebugString("PrintingPreferences - GetDevmodeFromXML - Exit");
        }


        /// <summary>
        /// Each loop turn posts one status pass and then sleeps five seconds. The flag is checked
        /// only once per turn, so clearing it ends the loop within about five seconds unless the
        /// thread is aborted. Passes are posted with BeginInvoke and not awaited, so one may still
        /// run after the loop has ended.
        /// </summary>
        public void UpdateStatus()
        {
            int nStatus = 0;
            string FriendlyName = "";
            String strXML = "";
            // Status XML buffer; the same 70240 is passed to GetXMLWithType as its size.
            StringBuilder szXML = new StringBuilder(70240);
            string PartNo = "";
            int bError = 0;

            while (DontQuitThread)  // Keep this thread alive during handling dialog
            {
                bError = 0;
                FriendlyName = "";
                // The poll runs on this background thread, but every pass is posted to the UI
                // dispatcher, so Fill_SetupStatus runs on the UI thread; its ping runs on the thread
                // pool, and a pass reads the result of the latest ping. bError and FriendlyName are
                // shared with the posted lambda and reset before each post.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {

                    nStatus = (System.Windows.Application.Current.MainWindow as MainWindow).Fill_SetupStatus(ref bError, ref FriendlyName);

                    // Severity 0 shows ready and 1 shows error; any other value, 2 for a warning,
                    // shows the warning look.
                    if (bError == 0)
                    {
                        imgStatus.Source = ReadyBmp;
                        SetupHeader.Background = ReadyBrush;
                        SetupStatus.Text = FriendlyName;
                    }
                    else if (bError == 1)
                    {
                        imgStatus.Source = ErrorBmp;
                        SetupHeader.Background = ErrorBrush;
                        SetupStatus.Text = FriendlyName;
                    }
                    else
                    {
                        imgStatus.Source = WarnBmp;
                        SetupHeader.Background = WarnBrush;
                        SetupStatus.Text = FriendlyName;
                    }

                    // The ribbon is queried only while online and when the returned status is none
                    // of the listed values. A failed ping makes Fill_SetupStatus return 1 instead
                    // of an error code, but bOffline is then true, so this block is skipped
                    // anyway.
                    if (!bOffline && nStatus != 5 && nStatus != 7 && nStatus != 10 && nStatus != 11 && nStatus != 12)
                    {
                        JaguarInvoke.GetXMLWithType((System.Windows.Application.Current as App).PrinterName, "Get Status", 6, szXML, 70240, "Get Status");
                        strXML = szXML.ToString();
                        JaguarInvoke.OutputDebugString(strXML);
                        XMLParser.MediaCapabilitiesXMLParser.ParseRibbonStatus(strXML, ref nInitialSize, ref nPanelRemaining, ref PartNo);
                        // For a warning, the header text is used as a format string with the
                        // remaining panel count as its argument. For example "Status: {0} panels
                        // left" with 40 becomes "Status: 40 panels left".
                        if (bError == 2)//EB-131
                            SetupStatus.Text = string.Format(FriendlyName, nPanelRemaining);
                        // Called after each ribbon parse, whatever the severity.
                        oSetup.UpdateInformationDetails();
                    }
                }));
               
               

                // The five-second sleep sets the polling interval and keeps passes from piling up
                // on the dispatcher.
                Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// Static hook that handles only WM_SYSCOMMAND with command 0xC, the id Window_Loaded gives
        /// the About entry. It opens AboutWindow modally, owned by the main window, and marks the
        /// message handled. Every other message leaves handled false, so WPF processes it normally;
        /// the return value is always zero.
        /// </summary>
        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam,
                                      IntPtr lParam, ref bool handled)
        {
            // Show the About window when its system menu entry is chosen
            if (msg == WM_SYSCOMMAND)
            {
               Int32 wparam = (Int32)wParam;
                if (wparam == 0xC)
                {
                    var wnd = new AboutWindow();
                    wnd.Owner = System.Windows.Application.Current.MainWindow;
                    wnd.ShowDialog();
                    handled = true;
                }

            }
            return IntPtr.Zero;
        }
        #endregion
        /// <summary>
        /// Each read wraps this window in a new WindowInteropHelper; the result is zero until the
        /// window's native handle exists.
        /// </summary>
        public IntPtr Handle
        {
            get { return new System.Windows.Interop.WindowInteropHelper(this).Handle; }
        }

        #region EVENT HANDLER
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Window_Loaded - Enter");

            // Inserts a separator at index 5 and an "About..." item with id 0xC at index 6 of this
            // window's system menu.
            IntPtr hMenu = GetSystemMenu(this.Handle, false /* Revert */ );
            
            // insert a separator into it
            InsertMenu(hMenu, 5, MF_SEPARATOR | MF_BYPOSITION, 0, string.Empty);

            // insert the our custom menu with command Id 12
            InsertMenu(hMenu, 6, MF_BYPOSITION | MF_STRING, 0xC, "About...");

            //hook in wndproc
            var source = System.Windows.Interop.HwndSource.FromHwnd((this.Handle));
            // Without this hook WndProc would never see the About command, and choosing the entry
            // would do nothing.
            source.AddHook(WndProc);
            // Check the printer whether magencoder available or not
            if (IsMagEncoderAvail())
            {
                TabEncoding.IsEnabled = true;
            }
            else
            {
                TabEncoding.IsEnabled = false;
            }
            // The frame's own navigation bar is hidden, so only the tabs move between pages.
            FrameMain.NavigationUIVisibility=System.Windows.Navigation.NavigationUIVisibility.Hidden;
            // Selecting first tab
            FrameMain.Navigate(oSetup);
            JaguarInvoke.OutputDebugString("PrintingPreferences - Window_Loaded - Exit");
        }

        #region Launch AdvancedSettings and QualitySettings window

        /// <summary>
        /// Stops the status thread, saves the current preferences through the Setup page, and
        /// starts the external program with printer and window details. It hides this window and
        /// blocks until the process exits, then shows the window, reloads the device mode and
        /// starts a new status thread. It runs on the caller's thread, the UI thread when called
        /// from a handler, so posted status passes and input wait until it returns.
        /// </summary>
        public void LaunchAdvancedSettings(string strMenu)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - LaunchAdvancedSettings - Enter");
            DontQuitThread = false;
            // The one-second pause gives the loop a chance to see the cleared flag before Abort is
            // called.
            System.Threading.Thread.Sleep(1000);
            if (ThStatus != null)
                ThStatus.Abort();
            // Waits in one-second steps until the thread reports Stopped or Aborted, so it has
            // ended before the process starts.
            while (ThStatus.ThreadState != System.Threading.ThreadState.Stopped && ThStatus.ThreadState != System.Threading.ThreadState.Aborted)
            {
                System.Threading.Thread.Sleep(1000);
            }
            ThStatus = null;
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = "AdvancedSettings.exe";
            // Arguments in order: quoted printer name, serial number, IP address, quoted menu
            // name, the PrintingPreferenceWindow value, and this window's handle in decimal. For
            // example printer "P1" with menu "Information" gives  "P1" <serial> <ip> "Information"
            // <value> <handle>.
            string sArg = " \"" + (System.Windows.Application.Current as App).PrinterName + "\" " + (System.Windows.Application.Current as App).PrinterSerialNo + " " + (System.Windows.Application.Current as App).PrinterIPAddress + " \"" + strMenu + "\" " + (System.Windows.Application.Current as App).PrintingPreferenceWindow + " " + Handle.ToString();
            JaguarInvoke.OutputDebugString(sArg);
            proc.StartInfo.Arguments = sArg;
            // Preferences are saved before Start, so m_Devmode's current values are written before
            // the other program runs.
            oSetup.SavePrintPreference(m_Devmode);
            proc.Start();
            JaguarInvoke.OutputDebugString("PrintingPreferences - ShowWindow - Before");
            // The window is hidden only after the process has started.
            ShowWindow(Handle, SW_HIDE);
            JaguarInvoke.OutputDebugString("PrintingPreferences - ShowWindow - After");
            // Checks once a second instead of calling WaitForExit; the calling thread is blocked
            // the whole time.
            while (!proc.HasExited)
            {
                Thread.Sleep(1000);
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - WaitForExit - After");
            ShowWindow(Handle, SW_SHOW);
            // Reloading after exit makes m_Devmode match the config file as it stands once the
            // settings program has closed.
            GetDevmodeFromXML();
            DontQuitThread = true;
            // A new Thread is created because a thread that has ended cannot be started again.
            ThStatus = new Thread(new ThreadStart(this.UpdateStatus));
            ThStatus.Start();
            JaguarInvoke.OutputDebugString("PrintingPreferences - LaunchAdvancedSettings - Exit");
        }

        /// <summary>
        /// Launch Image Quality Window
        /// </summary>
        public void LaunchImageQuality(string strMenu)
        {
            // Same sequence as LaunchAdvancedSettings, but it starts ImageQuality.exe and its
            // argument string has two spaces after the quoted menu name.
            JaguarInvoke.OutputDebugString("PrintingPreferences - LaunchImageQuality - Enter");
            DontQuitThread = false;
            System.Threading.Thread.Sleep(1000);
            if (ThStatus != null)
                ThStatus.Abort();
            while (ThStatus.ThreadState != System.Threading.ThreadState.Stopped && ThStatus.ThreadState != System.Threading.ThreadState.Aborted)
            {
                System.Threading.Thread.Sleep(1000);
            }
            ThStatus = null;

            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = "ImageQuality.exe";
            string sArg = " \"" + (System.Windows.Application.Current as App).PrinterName + "\" " + (System.Windows.Application.Current as App).PrinterSerialNo + " " + (System.Windows.Application.Current as App).PrinterIPAddress + " \"" + strMenu + "\"  " + (System.Windows.Application.Current as App).PrintingPreferenceWindow + " " + Handle.ToString();
            JaguarInvoke.OutputDebugString(sArg);
            proc.StartInfo.Arguments = sArg;
            oSetup.SavePrintPreference(m_Devmode);
            proc.Start();
            ShowWindow(Handle, SW_HIDE);
            while (!proc.HasExited)
            {
                Thread.Sleep(1000);
            }
            ShowWindow(Handle, SW_SHOW);
            GetDevmodeFromXML();
            DontQuitThread = true;
            ThStatus = new Thread(new ThreadStart(this.UpdateStatus));
            ThStatus.Start();
            JaguarInvoke.OutputDebugString("PrintingPreferences - LaunchImageQuality - Exit");
        }
        #endregion
        /// <summary>
        /// Maps a printer state and a warning code to display text and sets bError to 0 for normal
        /// states, 1 for errors and 2 for warnings. Idle, Standby and Card Ready become warnings
        /// when Warning is nonzero, with text looked up from the warning code. For example Idle
        /// with Warning 0 gives the Ready resource and bError 0.
        /// </summary>
        public static string PrinterstatusToString(int nErrorCode, int Warning, ref int bError)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Mainwindow - PrinterstatusToString - Enter");
            string szErrorString = "";
            // Codes above 38 bypass the switch and are treated as errors; for example 39 sets
            // bError to 1 and takes its text from GetErrorString.
            if (nErrorCode > 38)
            {
                bError = 1;
                szErrorString = JaguarError.GetErrorString(nErrorCode);
                return szErrorString;
            }

            switch ((int)nErrorCode)
            {
                case (int)ZMPrinterStatus.PRINTER_STATE_INITIALIZING:
                    {
                        bError = 0;
                        return Properties.Resources.IDS_STATUS_INIT;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_IDLE:
                    {
                        if (Warning == 0)
                        {
                            bError = 0;
                            return Properties.Resources.IDS_STATUS_READY;
                        }
                        else
                        {
                            bError = 2;//EB-131
                            szErrorString = JaguarError.GetErrorString(Warning);
                            return szErrorString;
                        }
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_HEATING:
                    {
                        bError = 0;
                        return Properties.Resources.IDS_STATUS_HEATING;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_STANDBY:
                    {
                        if (Warning == 0)
                        {
                            bError = 0;
                            return Properties.Resources.IDS_STATUS_STANDBY;
                        }
                        else
                        {
                            bError = 2;//EB-131
                            szErrorString = JaguarError.GetErrorString(Warning);

                            return szErrorString;
                        }
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_PRINTING:
                    {
                        bError = 0;
                        return Properties.Resources.IDS_STATUS_PRINTING;
                    }
                // Offline, temperature out of range and alarm handling are the listed states that
                // count as errors.
                case (int)ZMPrinterStatus.PRINTER_STATE_OFFLINE:
                    {
                        bError = 1;
                        return Properties.Resources.IDS_STATUS_OFFLINE;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_CANCELING:
                    {
                        bError = 0;

                        return Properties.Resources.IDS_STATUS_CANCELING;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_TEMP_OUT_OF_RANGE:
                    {
                        bError = 1;

                        return Properties.Resources.IDS_STATUS_TEMPOUT;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_MAG_OPS:
                    {
                        bError = 0;
                        return Properties.Resources.IDS_STATUS_MAGOP;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_CONTACT_OPS:
                    {
                        bError = 0;
                        return Properties.Resources.IDS_STATUS_CONTACTOP;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_CONTACTLESS_OPS:
                    {
                        bError = 0;
                        return Properties.Resources.IDS_STATUS_CONTACTLESSOP;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_DIAGNOSTIC_MODE:
                    {
                        bError = 0;
                        return Properties.Resources.IDS_DIAGNOSTICS;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_INSERT_CARD:
                    {
                        bError = 0;
                        return Properties.Resources.IDS_STATUS_INSERTCARD;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_PAUSING:
                    {
                        bError = 0;
                        return Properties.Resources.IDS_STATUS_PAUSING;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_PAUSED:
                    {
                        bError = 0;
                        return Properties.Resources.IDS_STATUS_PAUSED;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_ALARM_HANDLING:
                    {
                        bError = 1;
                        return Properties.Resources.IDS_STATUS_PRINTERERROR;
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_CARD_READY:
                    {
                        if (Warning == 0)
                        {
                            bError = 0;
                            return Properties.Resources.IDS_STATUS_CARDREADY;
                        }
                        else
                        {
                            bError = 2;//EB-131
                            szErrorString = JaguarError.GetErrorString(Warning);
                            return szErrorString;
                        }
                    }
                case (int)ZMPrinterStatus.PRINTER_STATE_CLEANING:
                    {
                        bError = 0;
                        return Properties.Resources.IDS_STATUS_CLEANING;
                    }
	           case (int)ZMPrinterStatus.PRINTER_STATE_UPGRADING_FIRMWARE:
                    {
                       bError = 0;
                        return Properties.Resources.IDS_STATUS_FIRMWARE_UPGRADE;
                    }
                // Any code of 38 or below that matches no case, negatives included, is an error
                // with text looked up from the code itself.
                default:
                    bError = 1;
                    return (JaguarError.GetErrorString(nErrorCode));
            }
        }

       /// <summary>
       /// Sends one ICMP echo with a 2000 ms timeout and returns true only on Success. Null or
       /// empty text returns false without sending, and any exception from Send also gives false.
       /// The call blocks, which is why Fill_SetupStatus runs it on the thread pool.
       /// </summary>
       public Boolean LocalPing(string strIPAddress)
        {
            Ping Pingsender = new Ping();
            // Loopback is only the starting value. If the text does not parse, TryParse sets
            // PingIPAddress to null, Send throws, and the catch leads to false.
            IPAddress PingIPAddress = IPAddress.Loopback;
            try
            {
                if (strIPAddress != null && strIPAddress.Length > 0)
                    IPAddress.TryParse(strIPAddress, out PingIPAddress);
                else
                    return false;
                PingReply reply = Pingsender.Send(PingIPAddress, 2000);
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
            }
            catch(Exception)
            {}
            return false;
        }
   
        /// <summary>
        /// Fills bError and FriendlyName for the header and returns the printer's error code, or 1
        /// when the last ping failed. A parseable printer IP triggers a background ping, and the
        /// result of the last finished ping decides whether the printer is reported offline.
        /// Otherwise the native status call is made and its state is turned into text by
        /// PrinterstatusToString.
        /// </summary>
        public Int32 Fill_SetupStatus(ref int bError, ref string FriendlyName)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Mainwindow - Fill_SetupStatus - Enter");
            int nError=0;
            int nWarning=0;
            FriendlyName = "";
            string szErrorString;
            if (m_Devmode.FriendlyName != null && m_Devmode.FriendlyName.Length > 0)
                FriendlyName = m_Devmode.FriendlyName;
            else
                FriendlyName = (System.Windows.Application.Current as App).PrinterFullname;
            if ((System.Windows.Application.Current as App).PrinterIPAddress != null && (System.Windows.Application.Current as App).PrinterIPAddress.Length != 0)
            {
                IPAddress pingaddress;
                if (IPAddress.TryParse((System.Windows.Application.Current as App).PrinterIPAddress, out pingaddress))
                {
                    // CompareExchange sets the flag to 1 only if it was 0 and returns the old
                    // value, so a new ping is queued only when none is pending; the worker sets
                    // the flag back to 0 after storing its result.
                    if (System.Threading.Interlocked.CompareExchange(ref iPingInProgress, 1, 0) == 0)
                    {
                        // The address is copied to a local so the worker pings the value read on
                        // this pass.
                        string strPingAddress = (System.Windows.Application.Current as App).PrinterIPAddress;
                        System.Threading.ThreadPool.QueueUserWorkItem(delegate
                        {
                            bLastPingFailed = !LocalPing(strPingAddress);
                            System.Threading.Interlocked.Exchange(ref iPingInProgress, 0);
                        });
                    }
                    // Reads the last finished ping, not the one just queued. bLastPingFailed
                    // starts false, so the first pass goes on to the status call, and a change in
                    // reachability shows up one or more passes later.
                    if (bLastPingFailed)
                    {
                        bError = 1;
                        FriendlyName = Properties.Resources.IDS_STATUS_BAR + " " + Properties.Resources.IDS_STATUS_OFFLINE;
                        bOffline = true;
                        return bError;
                    }
                    bOffline = false;
                }
            }
            else
            {
                // Without an IP address no ping is made and the printer counts as online. An IP
                // that does not parse leaves bOffline as it was.
                bOffline = false;
            }

            // Only the success value counts as a reading; any other return shows the printer as
            // offline with severity 1.
            if (JaguarInvoke.ZMWGetPrinterStatus((System.Windows.Application.Current as App).PrinterName, ref nError, ref nWarning) == (int)ZMWError.ZMW_TRUE) 
            {
                JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - ZMWGetPrinterStatus - After");
                szErrorString = PrinterstatusToString(nError, nWarning, ref bError);


                JaguarInvoke.OutputDebugString("PrintingPreferences - Setup - After PrinterstatusToString");
                JaguarInvoke.OutputDebugString(szErrorString);

                FriendlyName = Properties.Resources.IDS_STATUS_BAR + " " + szErrorString;
                // For example error 600 gives "<status bar text> <message> 600", while 512 or
                // below adds no number.
                if (nError > 512)	//EB-144
                {
                    FriendlyName = FriendlyName + " " + (nError).ToString();
                }
               }
            else
            {
                bError = 1;
                FriendlyName = Properties.Resources.IDS_STATUS_BAR + " " + Properties.Resources.IDS_STATUS_OFFLINE;
                JaguarInvoke.OutputDebugString("PrintingPreferences - Mainwindow - Fill_SetupStatus - Printer offline");
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - Mainwindow - Fill_SetupStatus - Exit");
            // In the failure branch this is whatever the native call left in nError, 0 if it did
            // not change it.
            return nError;
        }

        /// <summary>
        /// Tab 0 shows Setup, tab 1 shows Encoding refilled from m_Devmode, and tab 2 shows Help,
        /// filled after navigation. Tab 4 launches advanced settings when bit 0 allows it, then
        /// returns to the last page tab. Any other index does nothing.
        /// </summary>
        private void TabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            JaguarInvoke.OutputDebugString("PrintingPreferences - TabMain_SelectionChanged - Enter");

            switch (TabMain.SelectedIndex)
            {
                case 0:
                    {
                        if (oSetup == null)
                        {
                           
                            oSetup = new PrintingPreferences.Pages.Setup();
                        }
                       
                        FrameMain.Navigate(oSetup);
                        nSelTab = TabMain.SelectedIndex;
                    }
                    break;
                case 1:
                    {
                        if (oEncoding == null)
                        {                          
                            oEncoding = new PrintingPreferences.Pages.Encoding();
                        }
                        // The page is refilled on every visit, since m_Devmode may have been
                        // reloaded after a settings process.
                        oEncoding.Fill_EncodingPage(m_Devmode );
                     
                        FrameMain.Navigate(oEncoding);
                        nSelTab = TabMain.SelectedIndex;
                    }
                    break;
                case 2:
                    {
                        if (oHelpSupport == null)
                        {                            
                            oHelpSupport = new PrintingPreferences.Pages.HelpSupport();
                        }
                        
                        FrameMain.Navigate(oHelpSupport);
                        oHelpSupport.Fill_helpAndSupport();
                        nSelTab = TabMain.SelectedIndex;

                    }
                    break;
                case 4:
                    {
                        if ((nSecurity & 1) == 1)
                            LaunchAdvancedSettings("Information");
                       
                        // Setting SelectedIndex to a different value raises SelectionChanged
                        // again, which navigates back to that tab's page and records it; the next
                        // line then stores the same index.
                        TabMain.SelectedIndex = nSelTab;
                        nSelTab = TabMain.SelectedIndex;
                    }
                    break;
                default:
                    break;
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - TabMain_SelectionChanged - Exit");
        }

        #region Minimize/Maximize/Close buttons events
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - CloseButton_Click - Enter");
            this.Close();
            JaguarInvoke.OutputDebugString("PrintingPreferences - CloseButton_Click - Exit");
        }

        private void titlebar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - titlebar_MouseDown - Enter");
            this.DragMove();
            JaguarInvoke.OutputDebugString("PrintingPreferences - titlebar_MouseDown - Exit");
        }

        /// <summary>
        /// Toggles between maximized and normal; any other state, such as minimized, goes to
        /// maximized.
        /// </summary>
        private void btnMaximize_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - btnMaximize - Enter");
            if (this.WindowState == WindowState.Maximized)
            {
                this.WindowState = System.Windows.WindowState.Normal;
            }
            else
            {
                this.WindowState = System.Windows.WindowState.Maximized;
            }
            //Updating the application, very important if any of the dialogs are opende by any user action
            this.Show();
            JaguarInvoke.OutputDebugString("PrintingPreferences - btnMaximize - Exit");
        }

        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - btnMinimize - Enter");
            this.WindowState = System.Windows.WindowState.Minimized;
            //Updating the application, very important if any of the dialogs are opende by any user action
            this.Show();
            JaguarInvoke.OutputDebugString("PrintingPreferences - btnMinimize - Exit");
           
        }

        #endregion

        private void btnPrintQuality_Click(object sender, RoutedEventArgs e)
        {

            JaguarInvoke.OutputDebugString("PrintingPreferences - btnPrintQuality_click - Enter");
            LaunchImageQuality(Properties.Resources.IDS_STR_INFORMATION);
            JaguarInvoke.OutputDebugString("PrintingPreferences - btnPrintQuality_click - Exit");
        }

        private void btnAdvanced_Click(object sender, RoutedEventArgs e)
        {
            // Bit 0 is checked again here as well as through the button's enabled state.
            if ((((System.Windows.Application.Current.MainWindow) as MainWindow).nSecurity & 1) == 1)
            {
                JaguarInvoke.OutputDebugString("PrintingPreferences - btnAdvanced_click - Enter");
                LaunchAdvancedSettings("Information");
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - btnAdvanced_click - Exit");
        }

        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - titlebar_MouseLeftButtonDown - Enter");
            this.DragMove();
            JaguarInvoke.OutputDebugString("PrintingPreferences - titlebar_MouseLeftButtonDown - Exit");

        }



        /// <summary>
        /// Stops polling, then settles the hosting dialog. If the Setup page still has Apply
        /// enabled, the user is asked: OK applies the changes and clicks the host's OK button,
        /// while Cancel disables Apply and clicks the host's Cancel. With nothing pending, the
        /// host's Cancel is clicked. This window's own close is never cancelled here.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DontQuitThread = false;
            (System.Windows.Application.Current.MainWindow as MainWindow).ThStatus.Abort();
            if (oSetup != null && oSetup.btnApply.IsEnabled == true)
            {
                MessageBoxResult dlgRet =  System.Windows.MessageBox.Show(Properties.Resources.IDS_MSG_APPLY_CHANGES_ASK, (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                if (dlgRet == System.Windows.MessageBoxResult.OK)
                {
                    // Apply runs before OK is clicked on the host.
                    oSetup.btnApply_Click(this, null);
                    IntPtr btnOk = GetDlgItem((System.Windows.Application.Current as App).PreferenceWindowHandle, IDOK);
                    IntPtr btnApply = GetDlgItem((System.Windows.Application.Current as App).PreferenceWindowHandle, IDAPPLY);
                    // The host dialog is brought to the foreground before its button is clicked.
                    SetForegroundWindow((System.Windows.Application.Current as App).PreferenceWindowHandle);
                    // SendMessage waits until the host has processed the OK click, whereas both
                    // Cancel paths use PostMessage and return at once.
                    SendMessage(btnOk, BM_CLICK, 0, IntPtr.Zero);
                }
                else
                {
                    oSetup.btnApply.IsEnabled = false;
                    JaguarInvoke.OutputDebugString("PrintingPreferences - Window_Closing - Enter");
                    IntPtr btnCancel = GetDlgItem((System.Windows.Application.Current as App).PreferenceWindowHandle, IDCANCEL);
                    SetForegroundWindow((System.Windows.Application.Current as App).PreferenceWindowHandle);
                    PostMessage(btnCancel, BM_CLICK, 0, IntPtr.Zero);
                }
            }
            else
            {
                JaguarInvoke.OutputDebugString("PrintingPreferences - Window_Closing - Enter");
                IntPtr btnCancel = GetDlgItem((System.Windows.Application.Current as App).PreferenceWindowHandle, IDCANCEL);
                SetForegroundWindow((System.Windows.Application.Current as App).PreferenceWindowHandle);
                PostMessage(btnCancel, BM_CLICK, 0, IntPtr.Zero); 

            }

            JaguarInvoke.OutputDebugString("PrintingPreferences - Window_Closing - Exit");

        }
        #endregion
    }
}
