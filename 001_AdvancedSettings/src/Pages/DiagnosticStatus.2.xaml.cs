/*
 * Runs one printer diagnostic step in a dialog and shows its progress until the printer reports
 * that the step has ended. The DiagnoticsData given to the constructor picks the workflow.
 * Window_Loaded either shows a prompt and waits for OK (transport and calibration), or starts
 * polling at once; panel advance and rotate send their printer command before polling. btnOK_Click
 * sends the transport or calibration command after the user confirms. RefreshThread polls printer
 * status once a second on the UI thread, and a finishing status there writes the result message,
 * enables Close and ends the loop.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using AdvancedSettings.Communication;
using XMLParser;
using AdvancedSettings.Properties;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for DiagnosticStatus.xaml
    /// </summary>
    public partial class DiagnosticStatus : Window
    {
        /// <summary>
        /// Drives every branch in this window: Type selects the workflow, nTransport indexes both
        /// the transport and rotate steps, Panel names the ribbon panel, and From and To build the
        /// cam message.
        /// </summary>
        public DiagnoticsData m_Data;
        /// <summary>
        /// Polling thread running RefreshThread. It is created in Window_Loaded for workflows that
        /// start at once, or in btnOK_Click for transport and calibration after the user confirms.
        /// btnCancel_Click and Window_Closing read it to decide whether to abort.
        /// </summary>
        private Thread threadWatch;
        public bool bLidSensorOff;
        /// <summary>
        /// Stores the data before InitializeComponent, because the Loaded handler that reads it
        /// runs only after the window has been built.
        /// </summary>
        public DiagnosticStatus(DiagnoticsData data)
        {
            m_Data = data;
            InitializeComponent();
        }

        /// <summary>
        /// Second step of the transport and calibration workflows; Window_Loaded has already shown
        /// the prompt and enabled OK. Other types never reach a branch here, because their OK
        /// button is hidden or left disabled.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (m_Data.Type == DiagnosticType.Transport)
            {
                // Replaces the prompt with the in-progress text for the chosen step (indices 0 to
                // 11). An index outside that range keeps the prompt text but still sends the
                // command below.
                switch (m_Data.nTransport)
                {
                    case 0:
                        lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANSPORT1");
                        break;
                    case 1:
                        lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANSPORT2"); 
                        break;
                    case 2:
                        lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANSPORT3"); 
                        break;
                    case 3:
                        lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANSPORT4"); 
                        break;
                    case 4:
                        lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANSPORT5"); 
                        break;
                    case 5:
                        lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANSPORT6"); 
                        break;
                    case 6:
                        lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANSPORT7"); 
                        break;
                    case 7:
                        lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANSPORT8");
                        break;
                    case 8:
                        lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANSPORT9");
                        break;
                    case 9:
                        lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANSPORT10");
                        break;
                    case 10:
                        lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANSPORT11");
                        break;
                    case 11:
                        lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANSPORT12");
                        break;
                }
                // The printer receives the same index that chose the message, so index 3 shows
                // IDS_DIG_TRANSPORT4 and sends transport command 3.
                JaguarInvoke.SendTransportCommand(((App)Application.Current).PrinterName, m_Data.nTransport);
                // Both buttons are disabled while the transport runs. RefreshThread re-enables
                // Cancel, relabelled Close, once a finishing status arrives.
                btnOK.IsEnabled = false;
                btnCancel.IsEnabled = false;
                threadWatch = new Thread(new ThreadStart(RefreshThread));
                
                threadWatch.Start();
                // The bar starts at 40, and each poll in RefreshThread adds to it.
                pbStatus.Value = 40;
            }
            else if (m_Data.Type == DiagnosticType.Calibration)
            {
                // The capacity passed to the constructor and the size given to GetXMLWithType are
                // the same number, 70240, so the call is told exactly how much room the builder
                // has. Keep the two values equal.
                StringBuilder sb = new StringBuilder(70240);
                String xmlString = "";
                int nRCLTR, nRCLTV;
                string szMediaType;
                // The ref arguments must be definitely assigned before the call. If the parser
                // leaves them untouched, the zeros let the calibration go ahead.
                nRCLTR = 0;
                nRCLTV = 0;
                szMediaType = "";
                JaguarInvoke.GetXMLWithType(((App)Application.Current).PrinterName, "Get Status", 6, sb, 70240, "Get Status");
                xmlString = sb.ToString();
                JaguarInvoke.OutputDebugString(xmlString);
                MediaCapabilitiesXMLParser.ParseRibbonStatus(xmlString, ref nRCLTR, ref nRCLTV, ref szMediaType);
                // If either parsed count is positive, the click does nothing. The prompt from
                // Window_Loaded stays on screen and OK stays enabled, so the user can act on it
                // and press OK again.
                if (nRCLTR > 0 || nRCLTV > 0)
                {
                    return;
                }
                lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_CAL_RUN");

                // Starts the calibration itself. The numeric arguments are passed as they stand
                // and are not interpreted in this window.
                JaguarInvoke.Calibrate(((App)Application.Current).PrinterName, 2, 0, 0, 0);

                // Unlike the transport path, Cancel stays enabled during calibration, so the user
                // can still abort the polling and close the window.
                btnOK.IsEnabled = false;
                threadWatch = new Thread(new ThreadStart(RefreshThread));
                
                threadWatch.Start();
                pbStatus.Value = 40;
            }
               
        }

        /// <summary>
        /// Close raises Closing, so Window_Closing also checks the thread.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // ThreadState is exactly Running only while the thread is executing. During its
            // one-second sleep it is WaitSleepJoin, so this test often fails, and the IsAlive
            // check in Window_Closing, reached through Close, does the abort instead.
            if (threadWatch != null && threadWatch.ThreadState == System.Threading.ThreadState.Running)
                threadWatch.Abort();
            this.Close();
        }

        /// <summary>
        /// Shows the first message for the workflow and decides whether to wait for OK or to begin
        /// at once. OK starts disabled and is enabled only by the branches that wait for the user.
        /// Those branches return early, so no polling thread is started until btnOK_Click.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = false;
            switch(m_Data.Type)
            {
                case DiagnosticType.Transport:
                    // Indices 0 and 1 each have their own prompt, 2 to 5 share one, 6, 7 and 9
                    // share another, and 8, 10 and 11 each have their own. Every listed index
                    // enables OK and returns.
                    switch (m_Data.nTransport)
                    {
                        case 0:
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANS_ST1");
                            btnOK.IsEnabled = true;
                            return;
                        case 1:
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANS_ST2"); 
                            btnOK.IsEnabled = true;
                            return;
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANS_ST3"); 
                            btnOK.IsEnabled = true;
                            return;
                        case 6:
                        case 7:
                        case 9:
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANS_ST4"); 
                            btnOK.IsEnabled = true;
                            return;
                        case 8:
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANS_ST5"); 
                            btnOK.IsEnabled = true;
                            return;
                        case 10:
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANS_ST6"); 
                            btnOK.IsEnabled = true;
                            return;
                        case 11:
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_TRANS_ST7"); 
                            btnOK.IsEnabled = true;
                            return;
                    }
                    // Reached only when nTransport is outside 0 to 11. No prompt is set, OK stays
                    // disabled, and the code below starts polling without any transport command
                    // having been sent.
                    break;
                case DiagnosticType.Panel:
                    // Each known panel name shows its prompt and advances the ribbon by an index
                    // that follows the list order, from yellow as 0 to laminate as 9, with "x" as
                    // 10. An unknown name sends nothing but still hides OK and starts polling.
                    switch (m_Data.Panel)
                    {
                        case "yellow":
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_PANEL_YELLOW");
                            JaguarInvoke.AdvanceMedia(((App)Application.Current).PrinterName, 0);
                            break;
                        case "magenta":
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_PANEL_MAGENTA");
                            JaguarInvoke.AdvanceMedia(((App)Application.Current).PrinterName, 1);
                            break;
                        case "cyan":
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_PANEL_CYAN");
                            JaguarInvoke.AdvanceMedia(((App)Application.Current).PrinterName, 2);
                            break;
                        case "black":
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_PANEL_BLACK");
                            JaguarInvoke.AdvanceMedia(((App)Application.Current).PrinterName, 3);
                            break;
                        case "overlay":
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_PANEL_OVERLAY");
                            JaguarInvoke.AdvanceMedia(((App)Application.Current).PrinterName, 4);
                            break;
                        case "uv":
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_PANEL_UV");
                            JaguarInvoke.AdvanceMedia(((App)Application.Current).PrinterName, 5);
                            break;
                        case "helper":
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_PANEL_HELPER");
                            JaguarInvoke.AdvanceMedia(((App)Application.Current).PrinterName, 6);
                            break;
                        case "silver":
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_PANEL_SILVER");
                            JaguarInvoke.AdvanceMedia(((App)Application.Current).PrinterName, 7);
                            break;
                        case "pearlescent":
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_PANEL_PEARLSCENT");
                            JaguarInvoke.AdvanceMedia(((App)Application.Current).PrinterName, 8);
                            break;
                        case "laminate":
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_PANEL_LAMINATE");
                            JaguarInvoke.AdvanceMedia(((App)Application.Current).PrinterName, 9);
                            break;
                        case "x":
                            // For "x", the message depends on the main window's ribbon
                            // combination: pearlescent if it contains "P", otherwise silver if it
                            // contains "S". If it contains neither, the label keeps whatever text
                            // it already had, but media is still advanced with index 10.
                            if(((MainWindow)Application.Current.MainWindow).RibbonCombination.Contains("P"))
                                lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_PANEL_PEARLSCENT");
                            else if(((MainWindow)Application.Current.MainWindow).RibbonCombination.Contains("S"))
                                lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_PANEL_SILVER");
                            JaguarInvoke.AdvanceMedia(((App)Application.Current).PrinterName, 10);
                            break;
                    }
                    // Panel advance needs no confirmation, so OK is hidden. Cancel stays disabled
                    // until RefreshThread sees a finishing status and enables it as Close.
                    btnOK.Visibility = Visibility.Hidden;
                    btnCancel.IsEnabled = false;
                    break;
                case DiagnosticType.Calibration:
                    // Only the prompt is shown here. The ribbon check and the calibrate command
                    // wait for OK in btnOK_Click.
                    lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_CAL_REMOVERIBBON");
                    btnOK.IsEnabled = true;
                    btnCancel.Content = Properties.Resources.ResourceManager.GetString("IDS_CANCEL");
                    return;
                case DiagnosticType.Cam:
                    // Cam builds its message from From and To but sends no printer command here.
                    // OK stays disabled and Cancel stays enabled while polling runs.
                    lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_MOVECAM") + m_Data.From + " " + Properties.Resources.ResourceManager.GetString("IDS_TO") + " " + m_Data.To;
                    break;
                case DiagnosticType.Rotate:
                    btnOK.Visibility = Visibility.Hidden;
                    // Rotate steps 0 to 4 have their own messages. The rotate command below is
                    // sent with nTransport even when it falls outside that range.
                    switch (m_Data.nTransport)
                    {
                        case 0:
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_ROTATE_1");
                            break;
                        case 1:
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_ROTATE_2");
                            break;
                        case 2:
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_ROTATE_3");
                            break;
                        case 3:
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_ROTATE_4");
                            break;
                        case 4:
                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_ROTATE_5");
                            break;
                    }
                    JaguarInvoke.SendRotateCommand(((App)Application.Current).PrinterName, m_Data.nTransport);
                    break;
            }
            
            // Reached by panel, cam and rotate, and by transport with an index outside 0 to 11.
            // In-range transport and calibration have already returned.
            threadWatch = new Thread(new ThreadStart(RefreshThread));
            
            threadWatch.Start();
            pbStatus.Value = 40;
        }

        /// <summary>
        /// Worker loop that waits a second and then queues one status poll on the UI thread. The
        /// poll itself, the printer call and all control updates run in the dispatcher callback,
        /// because the controls belong to the UI thread. bExit is captured by that callback, so a
        /// finishing poll sets it on the UI thread, and the loop stops when it next checks the flag
        /// after its sleep.
        /// </summary>
        private void RefreshThread()
        {
            bool bExit = false;
            while (!bExit)
            {
                // The sleep comes first, so the first status read happens about one second after
                // the thread starts, and later reads come about one second apart.
                Thread.Sleep(1000);
                // BeginInvoke queues the callback and returns without waiting, so the loop goes
                // back to sleeping while the poll runs on the UI thread.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    int nStatus = 0;
                    int dwJobStatus = 0;
                    JaguarInvoke.ZMWGetPrinterStatus(((App)Application.Current).PrinterName, ref nStatus, ref dwJobStatus);
                    // Status 2, 4, 35 or any value above 38 ends the step. For example, 36 or 38
                    // only update the tag and the bar, while 39 runs the completion branch.
                    if (nStatus == 2 || nStatus == 4 || nStatus == 35 || nStatus > 38)
                    {
                            // On completion, Cancel is enabled again and relabelled Close for
                            // every type, including cam, which has no case of its own below and
                            // keeps its move message.
                            btnCancel.IsEnabled = true;
                            btnCancel.Content = Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
                            bExit = true;
                            // Marks completion on the bar. The increment at the end of this
                            // callback still runs afterwards.
                            pbStatus.Value = 100;
                            switch (m_Data.Type)
                            {
                                case DiagnosticType.Panel:
                                    // The success message joins three resource strings with
                                    // spaces: the ribbon-advanced text, the panel name, and the
                                    // success text. A panel name not listed leaves the loading
                                    // message in place.
                                    switch (m_Data.Panel)
                                    {
                                        case "yellow":
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_RIBBONADV") + " " +
            Properties.Resources.ResourceManager.GetString("IDS_PL_YELLOW") + " " +  Properties.Resources.ResourceManager.GetString("IDS_PANELSUCCESS");                            
                                            break;
                                        case "magenta":
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_RIBBONADV") + " " +
                                                                          Properties.Resources.ResourceManager.GetString("IDS_PL_MAGENTA") + " " +  Properties.Resources.ResourceManager.GetString("IDS_PANELSUCCESS");
                                            break;
                                        case "cyan":
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_RIBBONADV") + " " +
            Properties.Resources.ResourceManager.GetString("IDS_PL_CYAN") + " " +  Properties.Resources.ResourceManager.GetString("IDS_PANELSUCCESS");
                                            break;
                                        case "black":
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_RIBBONADV") + " " +
                                                                          Properties.Resources.ResourceManager.GetString("IDS_PL_BLACK") + " " +  Properties.Resources.ResourceManager.GetString("IDS_PANELSUCCESS");
                                            break;
                                        case "overlay":
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_RIBBONADV") + " " +
                                                                          Properties.Resources.ResourceManager.GetString("IDS_PL_OVERLAY") + " " +  Properties.Resources.ResourceManager.GetString("IDS_PANELSUCCESS");
                                            break;
                                        case "uv":
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_RIBBONADV") + " " +
                                                                          Properties.Resources.ResourceManager.GetString("IDS_PANEL_UV") + " " +  Properties.Resources.ResourceManager.GetString("IDS_PANELSUCCESS");
                                            break;
                                        case "helper":
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_RIBBONADV") + " " +
                                                                          Properties.Resources.ResourceManager.GetString("IDS_PL_HELPER") + " " +  Properties.Resources.ResourceManager.GetString("IDS_PANELSUCCESS");
                                            break;
                                        case "silver":
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_RIBBONADV") + " " +
                                                                         Properties.Resources.ResourceManager.GetString("IDS_PL_SILVER") + " " +  Properties.Resources.ResourceManager.GetString("IDS_PANELSUCCESS");
                                            break;
                                        case "pearlescent":
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_RIBBONADV") + " " +
                                                                         Properties.Resources.ResourceManager.GetString("IDS_PL_PEARLESCENT") + " " +  Properties.Resources.ResourceManager.GetString("IDS_PANELSUCCESS");
                                            break;
                                        case "laminate":
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_RIBBONADV") + " " +
                                                                          Properties.Resources.ResourceManager.GetString("IDS_PL_LAMINATE") + " " +  Properties.Resources.ResourceManager.GetString("IDS_PANELSUCCESS");
                                            break;
                                        case "x":
                                            // Chooses the panel name with the same
                                            // ribbon-combination test as Window_Loaded. With
                                            // neither "P" nor "S", the label keeps its earlier
                                            // text.
                                            if(((MainWindow)Application.Current.MainWindow).RibbonCombination.Contains("P"))
                                                lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_RIBBONADV") + " " +
                                                                          Properties.Resources.ResourceManager.GetString("IDS_PL_PEARLESCENT") + " " + Properties.Resources.ResourceManager.GetString("IDS_PANELSUCCESS");
                                            else if(((MainWindow)Application.Current.MainWindow).RibbonCombination.Contains("S"))
                                                lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_RIBBONADV") + " " +
                                                                          Properties.Resources.ResourceManager.GetString("IDS_PL_SILVER") + " " +  Properties.Resources.ResourceManager.GetString("IDS_PANELSUCCESS");
                                            break;
                                    }
                                    break;
                                case DiagnosticType.Transport:
                                    // Success texts follow the transport index in the same way as
                                    // the prompts in btnOK_Click, from IDS_DIG_T21 for 0 to
                                    // IDS_DIG_T212 for 11.
                                    switch (m_Data.nTransport)
                                    {
                                        case 0:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_T21");
                                            break;
                                        case 1:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_T22"); 
                                            break;
                                        case 2:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_T23"); 
                                            break;
                                        case 3:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_T24"); 
                                            break;
                                        case 4:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_T25"); 
                                            break;
                                        case 5:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_T26"); 
                                            break;
                                        case 6:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_T27"); 
                                            break;
                                        case 7:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_T28");
                                            break;
                                        case 8:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_T29");
                                            break;
                                        case 9:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_T210");
                                            break;
                                        case 10:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_T211");
                                            break;
                                        case 11:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_DIG_T212");
                                            break;
                                    }
                                    btnCancel.Content = Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
                                    bExit = true;
                                    break;
                                case DiagnosticType.Calibration:
                                    lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_CAL_SUCCESS");
                                    btnCancel.Content = Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
                                    Thread.Sleep(1000);
                                    bExit = true;
                                    break;
                                case DiagnosticType.Rotate:
                                    // Rotate success texts follow the same 0 to 4 index used when
                                    // the rotate command was sent.
                                    switch (m_Data.nTransport)
                                    {
                                        case 0:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_ROTATE_21");
                                            break;
                                        case 1:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_ROTATE_22");
                                            break;
                                        case 2:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_ROTATE_23");
                                            break;
                                        case 3:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_ROTATE_24");
                                            break;
                                        case 4:
                                            lblMessage.Text = Properties.Resources.ResourceManager.GetString("IDS_ROTATE_25");
                                            break;
                                    }
                                    btnCancel.Content = Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
                                    bExit = true;
                                    break;
                            }
                        
                    }

                    bool p = false;
                    // Runs on every poll, whether or not the step has finished, so the bar's Tag
                    // always holds the latest printer status text.
                    pbStatus.Tag = PrinterInterface.PrinterstatusToString(nStatus, dwJobStatus, ref p);
                    // Starting from 40, each unfinished poll adds 2. After 10 polls the bar reads
                    // 60, and it keeps climbing until a finishing status sets it to 100.
                    pbStatus.Value += 2;
                }));
            }
            
        }

        /// <summary>
        /// Covers closing by the title bar as well as by Cancel. The thread is aborted whenever
        /// it is still alive, including while it sleeps between polls.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (threadWatch != null && threadWatch.IsAlive)
                threadWatch.Abort();
        }
    }
}
