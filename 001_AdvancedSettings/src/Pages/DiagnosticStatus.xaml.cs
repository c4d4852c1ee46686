/*
 * Runs one printer diagnostic chosen by the DiagnoticsData passed in: a card transport move, a
 * ribbon panel advance, a flipper rotation, a sensor calibration or a cam move. Window_Loaded
 * either shows a prompt and waits for OK (transport and calibration), or sends the command at once
 * and starts the watcher (panel, rotate, cam). btnOK_Click sends the deferred command and starts
 * the same watcher. RefreshThread wakes once a second and queues a status check onto the UI
 * dispatcher, which updates the progress bar and, on certain status codes, writes the completion
 * text and stops the loop. Cancel or closing the window aborts the watcher thread.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using AdvancedSettings.Communication;
using System.Globalization;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for DiagnosticStatus.xaml
    /// </summary>
    public partial class DiagnosticStatus : Window
    {
        /// <summary>
        /// Decides which command Window_Loaded and btnOK_Click send and which completion text
        /// RefreshThread writes; the nTransport codes 0–11 are mapped separately in all three
        /// places, so adding a code means editing each switch.
        /// </summary>
        public DiagnoticsData m_Data;
        /// <summary>
        /// The one status-polling thread. For the handled cases it is started either in
        /// Window_Loaded or in btnOK_Click, never both, because the transport and calibration
        /// branches of Window_Loaded return before the thread is started.
        /// </summary>
        System.Threading.Thread threadWatch = null;
        public bool bLidSensorOff = false;
        public DiagnosticStatus(DiagnoticsData data)
        {
            // Stored before InitializeComponent; no device call happens until Window_Loaded runs.
            m_Data = data;
            InitializeComponent();
        }

        /// <summary>
        /// Sends the command that Window_Loaded deferred until the user confirmed, shows an
        /// in-progress message, then starts the watcher with the progress bar at 40.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (m_Data.Type == DiagnosticType.Transport)
            {
                switch (m_Data.nTransport)
                {
                    case 0:
                        lblMessage.Text = "Performing feeder to card sync..";
                        break;
                    case 1:
                        lblMessage.Text = "Performing card sync to options..";
                        break;
                    case 2:
                        lblMessage.Text = "Performing engine to flipper hold..";
                        break;
                    case 3:
                        lblMessage.Text = "Performing engine to flipper flip..";
                        break;
                    case 4:
                        lblMessage.Text = "Performing engine to flipper eject..";
                        break;
                    case 5:
                        lblMessage.Text = "Performing engine to flipper reject..";
                        break;
                    case 6:
                        lblMessage.Text = "Performing flipper to reject..";
                        break;
                    case 7:
                        lblMessage.Text = "Performing flipper to engine..";
                        break;
                    case 8:
                        lblMessage.Text = "Performing options to card sync..";
                        break;
                    case 9:
                        lblMessage.Text = "Performing engine to exit..";
                        break;
                    case 10:
                        lblMessage.Text = "Performing move card mils..";
                        break;
                    case 11:
                        lblMessage.Text = "Performing move card millimeter..";
                        break;

                }

                // Both buttons are disabled after sending, so the move can be neither repeated nor
                // cancelled until the watcher re-enables Cancel as "Close".
                JaguarInvoke.SendTransportCommand((App.Current as App).PrinterName, m_Data.nTransport);
                btnOK.IsEnabled = false;
                btnCancel.IsEnabled = false;
                threadWatch = new Thread(new ThreadStart(RefreshThread));
                threadWatch.IsBackground = true;
                threadWatch.Start();
                // Starting value for the progress bar; each watcher tick adds 2, so ten ticks
                // without completion reach 60.
                pbStatus.Value = 40;
            }
            else if (m_Data.Type == DiagnosticType.Calibration)
            {
                if (m_Data.Command == "Ribbon")
                {
                    // The capacity given here is passed again as the buffer size argument, so the
                    // two numbers have to stay equal.
                    StringBuilder str = new StringBuilder(70240);
                    int lid = 0, front_door = 0;
                    string warning = "";
                    JaguarInvoke.GetXMLWithType((App.Current as App).PrinterName, "Get Status", 6, str, 70240, "Get Status"); 
                    string status = str.ToString();
                    JaguarInvoke.OutputDebugString(status);
                    XMLParser.MediaCapabilitiesXMLParser.ParseRibbonStatus(status, ref lid, ref front_door, ref warning);
                    // If the parsed status reports the lid or front door as nonzero, the handler
                    // returns without calibrating or starting the watcher; OK stays enabled and
                    // the prompt is unchanged, so the user can close the lid and click OK again.
                    if (lid > 0 || front_door > 0)
                    {
                        return;
                    }
                    lblMessage.Text = "Running ribbon sensor calibration...";
                    JaguarInvoke.Calibrate((App.Current as App).PrinterName, 2, 0, 0, 0);
                }
                else if (m_Data.Command == "Card")
                {
                    lblMessage.Text = "Running Card sensor calibration...";
                    JaguarInvoke.Calibrate((App.Current as App).PrinterName, 5, 0, 0, 0);
                }
                // Only OK is disabled here; unlike a transport move, Cancel stays usable while
                // calibration runs.
                btnOK.IsEnabled = false;

                // Reached even when Command is neither "Ribbon" nor "Card", in which case the
                // watcher runs although no calibration was sent.
                threadWatch = new Thread(new ThreadStart(RefreshThread));
                threadWatch.IsBackground = true;
                threadWatch.Start();
                pbStatus.Value = 40;
            }
        }

        /// <summary>
        /// Aborts the watcher only when its state is exactly Running, then closes the window.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (threadWatch != null && threadWatch.ThreadState == ThreadState.Running)
            {
                threadWatch.Abort();
            }
            Close();
        }

        /// <summary>
        /// Transport and calibration only show a prompt and enable OK, returning before the watcher
        /// starts; panel and rotate send their command right away, and every path that falls out of
        /// the outer switch starts the watcher.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // OK starts disabled; only the prompt branches enable it again.
            btnOK.IsEnabled = false;

            switch (m_Data.Type)
            {
                case DiagnosticType.Transport:
                    switch (m_Data.nTransport)
                    {
                        case 0:
                            lblMessage.Text = "Place cards in the card feed and then click OK.";
                            btnOK.IsEnabled = true;
                            return;
                        case 1:
                            lblMessage.Text = "Ensure that the card is in the card sync and then click OK.";
                            btnOK.IsEnabled = true;
                            return;
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            lblMessage.Text = "Ensure that the card is in the engine and then click OK.";
                            btnOK.IsEnabled = true;
                            return;
                        case 6:
                        case 7:
                        case 9:
                            lblMessage.Text = "Ensure that the card is in the flipper and then click OK.";
                            btnOK.IsEnabled = true;
                            return;
                        case 8:

                            lblMessage.Text = "Ensure that the card is in the options and then click OK.";
                            btnOK.IsEnabled = true;
                            return;
                        case 10:
                            lblMessage.Text = "Ensure that the card is in the position and then click OK.";
                            btnOK.IsEnabled = true;
                            return;
                        case 11:
                            lblMessage.Text = "Ensure that the card is in the position and then click OK.";
                            btnOK.IsEnabled = true;
                            return;
                    }
                    // An nTransport outside 0–11 lands here with OK still disabled, so the watcher
                    // starts without any command having been sent.
                    break;
                // The panel name selects the AdvanceMedia index: "yellow" is 0 and so on up to
                // "laminate" at 9, with "x" at 10.
                case DiagnosticType.Panel:
                    switch (m_Data.Panel)
                    {
                        case "yellow":
                            lblMessage.Text = "Performing ribbon advance to Yellow panel...";
                            JaguarInvoke.AdvanceMedia((App.Current as App).PrinterName, 0);
                            break;
                        case "magenta":
                            lblMessage.Text = "Performing ribbon advance to Magenta panel...";
                            JaguarInvoke.AdvanceMedia((App.Current as App).PrinterName, 1);
                            break;
                        case "cyan":
                            lblMessage.Text = "Performing ribbon advance to Cyan panel...";
                            JaguarInvoke.AdvanceMedia((App.Current as App).PrinterName, 2);
                            break;
                        case "black":
                            lblMessage.Text = "Performing ribbon advance to Black panel...";
                            JaguarInvoke.AdvanceMedia((App.Current as App).PrinterName, 3);
                            break;
                        case "overlay":
                            lblMessage.Text = "Performing ribbon advance to Overlay panel...";
                            JaguarInvoke.AdvanceMedia((App.Current as App).PrinterName, 4);
                            break;
                        case "uv":
                            lblMessage.Text = "Performing ribbon advance to Uv panel...";
                            JaguarInvoke.AdvanceMedia((App.Current as App).PrinterName, 5);
                            break;
                        case "helper":
                            lblMessage.Text = "Performing ribbon advance to Receiver panel...";
                            JaguarInvoke.AdvanceMedia((App.Current as App).PrinterName, 6);
                            break;
                        case "silver":
                            lblMessage.Text = "Performing ribbon advance to Silver panel...";
                            JaguarInvoke.AdvanceMedia((App.Current as App).PrinterName, 7);
                            break;
                        case "pearlescent":
                            lblMessage.Text = "Performing ribbon advance to Pearlescent panel...";
                            JaguarInvoke.AdvanceMedia((App.Current as App).PrinterName, 8);
                            break;
                        case "laminate":
                            lblMessage.Text = "Performing ribbon advance to Laminate panel...";
                            JaguarInvoke.AdvanceMedia((App.Current as App).PrinterName, 9);
                            break;
                        // The message depends on the main window's RibbonCombination, with "P"
                        // checked before "S"; if it contains neither, the label keeps its earlier
                        // text while index 10 is still sent.
                        case "x":
                            {                                
                                if((Application.Current.MainWindow as MainWindow).RibbonCombination.Contains("P"))
                                {
                                    lblMessage.Text = "Performing ribbon advance to Pearlescent panel...";
                                }
                                else if ((Application.Current.MainWindow as MainWindow).RibbonCombination.Contains("S"))
                                {
                                    lblMessage.Text = "Performing ribbon advance to Silver panel...";
                                }
                                JaguarInvoke.AdvanceMedia((App.Current as App).PrinterName, 10);
                            }
                            break;
                    }

                    // Panel advances need no confirmation, so OK is hidden and Cancel disabled
                    // until the watcher re-enables Cancel as "Close".
                    btnOK.Visibility = System.Windows.Visibility.Hidden;
                    btnCancel.IsEnabled = false;
                    break;
                // No command is sent for a cam move, and RefreshThread has no completion text for
                // this type; the watcher only updates the button and progress bar when a terminal
                // status arrives.
                case DiagnosticType.Cam:
                    lblMessage.Text = "Move cam" + m_Data.From + " to " + m_Data.To;
                    break;
                case DiagnosticType.Calibration:
                    if (m_Data.Command == "Ribbon")
                    {
                        lblMessage.Text = "Open the lid, remove the ribbon, and close the lid then click OK.";
                    }
                    else if (m_Data.Command == "Card")
                    {
                        lblMessage.Text = "Click OK to perform card calibration.";
                    }
                    btnOK.IsEnabled = true;
                    // Calibration returns before the watcher starts; btnOK_Click starts it after
                    // the user confirms.
                    btnCancel.Content = "Cancel";
                    return;
                // The rotation is sent at once with nTransport as the rotation code (0–4 have
                // messages), and OK is hidden because there is nothing to confirm.
                case DiagnosticType.Rotate:
                    {
                        btnOK.Visibility = System.Windows.Visibility.Hidden;
                        switch (m_Data.nTransport)
                        {
                            case 0:
                                lblMessage.Text = "Rotate flipper to feeder...";
                                break;
                            case 1:
                                lblMessage.Text = "Rotate flipper to 180 degree...";
                                break;
                            case 2:
                                lblMessage.Text = "Rotate flipper to reject...";
                                break;
                            case 3:
                                lblMessage.Text = "Rotate flipper init...";
                                break;
                            case 4:
                                lblMessage.Text = "Rotate flipper to home...";
                                break;
                        }
                        JaguarInvoke.SendRotateCommand((App.Current as App).PrinterName, m_Data.nTransport);
                    }
                    break;
            }

            // Reached by panel, cam and rotate, and by transport codes that no case matched.
            threadWatch = new Thread(new ThreadStart(RefreshThread));
            threadWatch.IsBackground = true;
            threadWatch.Start();
            pbStatus.Value = 40;
        }

        /// <summary>
        /// Polls until a terminal status is seen. The worker thread only sleeps and queues work;
        /// the status call and every UI update run on the dispatcher. bExit, iStatus and iJobStatus
        /// are captured by the lambda, so the dispatcher writes bExit and the loop reads it.
        /// </summary>
        private void RefreshThread()
        {
            bool bExit = false;
            while (!bExit)
            {
                // One-second poll interval; it also bounds how soon the loop notices bExit.
                Thread.Sleep(1000);                
                int iStatus = 0;
                int iJobStatus = 0;
                // BeginInvoke returns at once, so the loop can sleep and queue another tick before
                // the queued one has run; ticks keep being queued until a dispatched one sets
                // bExit.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    JaguarInvoke.ZMWGetPrinterStatus((App.Current as App).PrinterName, ref iStatus, ref iJobStatus);
                    // These status values end the watch: for example 2, 35 or 39 stop it, while 3,
                    // 36 or 38 keep it polling.
                    if (iStatus == 2 || iStatus == 4 || iStatus == 35 || iStatus > 38)
                    {
                        btnCancel.IsEnabled = true;
                        btnCancel.Content = "Close";
                        bExit = true;
                        // Set to 100 here, but the increment at the end of the same callback still
                        // runs after it.
                        pbStatus.Value = 100;
                        
                        switch (m_Data.Type)
                        {
                            case DiagnosticType.Panel:
                                // The lower-cased panel name is title-cased for display, so
                                // "pearlescent" shows as "Pearlescent panel" and "helper" as
                                // "Helper panel".
                                lblMessage.Text = "Ribbon advance to " + CultureInfo.CurrentCulture.TextInfo.ToTitleCase(m_Data.Panel.ToLower()) + " panel has been completed successfully.";                                    
                                break;
                            case DiagnosticType.Transport:
                                switch (m_Data.nTransport)
                                {
                                    case 0:
                                        lblMessage.Text = "Transfer from feeder to card sync has been completed successfully.";
                                        break;
                                    case 1:
                                        lblMessage.Text = "Transfer from card sync to options has been completed successfully.";
                                        break;
                                    case 2:
                                        lblMessage.Text = "Transfer from engine to flipper hold has been completed successfully.";
                                        break;
                                    case 3:
                                        lblMessage.Text = "Transfer from engine to flipper flip has been completed successfully.";
                                        break;
                                    case 4:
                                        lblMessage.Text = "Transfer from engine to flipper eject has been completed successfully.";
                                        break;
                                    case 5:
                                        lblMessage.Text = "Transfer from engine to flipper reject has been completed successfully.";
                                        break;
                                    case 6:
                                        lblMessage.Text = "Transfer from flipper to reject has been completed successfully.";
                                        break;
                                    case 7:
                                        lblMessage.Text = "Transfer from flipper to engine has been completed successfully.";
                                        break;
                                    case 8:
                                        lblMessage.Text = "Transfer from options to card sync has been completed successfully.";
                                        break;
                                    case 9:
                                        lblMessage.Text = "Transfer from engine to exit has been completed successfully.";
                                        break;
                                    case 10:
                                        lblMessage.Text = "Transfer move card mils has been completed successfully.";
                                        break;
                                    case 11:
                                        lblMessage.Text = "Transfer move card millimeter has been completed successfully.";
                                        break;
                                }

                                btnCancel.Content = "Close";
                                bExit = true;
                                break;
                            case DiagnosticType.Calibration:
                                if (m_Data.Command == "Ribbon")
                                {
                                    lblMessage.Text = "Ribbon sensor calibration completed successfully. Open the lid, reinsert your ribbon cartridge, and close the lid.";
                                }
                                else if (m_Data.Command == "Card")
                                {
                                    lblMessage.Text = "Card sensor calibration completed successfully.";
                                }
                                btnCancel.Content = "Close";
                                // This sleep runs on the UI thread inside the dispatched callback,
                                // so the window stops responding for that second before the flag
                                // is set.
                                Thread.Sleep(1000);
                                bExit = true;
                                break;
                            case DiagnosticType.Rotate:
                                switch (m_Data.nTransport)
                                {
                                    case 0:
                                        lblMessage.Text = "Rotate flipper to feeder has been completed successfully.";
                                        break;
                                    case 1:
                                        lblMessage.Text = "Rotate flipper to 180 degree has been completed successfully.";
                                        break;
                                    case 2:
                                        lblMessage.Text = "Rotate flipper to reject has been completed successfully.";
                                        break;
                                    case 3:
                                        lblMessage.Text = "Rotate flipper init has been completed successfully.";
                                        break;
                                    case 4:
                                        lblMessage.Text = "Rotate flipper to home has been completed successfully.";
                                        break;
                                }
                                
                                btnCancel.Content = "Close";
                                bExit = true;
                                break;
                        }
                    }

                    bool bErrorFlag = false;
                    // The status text is stored in the progress bar's Tag on every tick, including
                    // the final one; bErrorFlag is filled by the call but not read.
                    pbStatus.Tag = PrinterInterface.PrinterstatusToString(iStatus, iJobStatus, ref bErrorFlag);
                    // Runs on every tick, whether or not the status was terminal.
                    pbStatus.Value += 2;
                }), null);
            }
        }

        /// <summary>
        /// Aborts the watcher if it is still alive, whatever its state, so a closed window leaves
        /// no polling thread behind.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (threadWatch != null && threadWatch.IsAlive)
            {
                threadWatch.Abort();
            }
        }
    }
}
