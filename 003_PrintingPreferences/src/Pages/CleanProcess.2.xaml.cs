/*
 * Runs the printer cleaning dialog. Window_Loaded reads the printer's general status and, when
 * cleaning is allowed, sends the clean command and starts threadWatch on RefreshThread. That
 * worker wakes every second and queues a status poll onto the UI dispatcher. There the reply is
 * parsed into oStatus and turned into heading and body text, and final states set bExit, which
 * ends the worker loop. btnCancel_Click reads the same oStatus to choose between closing at once
 * and sending an abort, then polls once itself.
 */
namespace PrintingPreferences.Pages
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Threading;
    using PrintingPreferences.Communication;
    using XMLParser;
    using System.Text;
    using PrintingPreferences.Properties;

    public partial class CleanProcess : Window
    {
        public int nStep;

        /// <summary>
        /// <Thread to refresh printer status.>
        /// </summary>
        private Thread threadWatch;

        /// <summary>
        /// The latest clean status parsed from the printer. Both the cancel handler and the queued
        /// refresh actions write it through a ref parse, and both run on the UI thread.
        /// </summary>
        private XMLParser.CleanStatus oStatus;
        /// <summary>
        /// The stop flag for RefreshThread's loop. It is set on the UI thread when a final status
        /// is shown or the window closes, and the worker reads it between sleeps.
        /// </summary>
        private bool bExit;
        /// <summary>
        /// Set only by Window_Loaded when the printer is not ready. No thread was started in that
        /// case, so cancel just closes.
        /// </summary>
        private bool bHasError;
        public CleanProcess()
        {
            InitializeComponent();

        }
        /// <summary>
        /// Works in three steps: a not-ready dialog closes, a clean that has already ended stops
        /// the worker and closes, and otherwise an abort is sent and the result shown.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (bHasError)
            {
                this.Close();
                return;
            }
            // Checking the status before sending the abort command
            if (oStatus == XMLParser.CleanStatus.cleaning_aborted_early ||
                oStatus == XMLParser.CleanStatus.cleaning_aborted ||
                oStatus == XMLParser.CleanStatus.reload_ribbon_and_cards ||
                oStatus == XMLParser.CleanStatus.cleaning_not_in_progress)
            {
                // Window_Loaded creates threadWatch on every path that leaves bHasError false, so
                // it is set here. bExit alone ends the loop after its current sleep, and the abort
                // is tried only when the worker is in the Running state.
                bExit = true;
                if (threadWatch.ThreadState == System.Threading.ThreadState.Running)
                    threadWatch.Abort();
                this.Close();
                return;
            }
            // The capacity 7024 is also passed as the buffer size to the native call, so the two
            // numbers must stay equal.
            StringBuilder szXML = new StringBuilder(7024);
            String strXML = "";
            // Sends the abort request, with argument 1. Window_Loaded starts cleaning with 0.
            JaguarInvoke.CleanPrinter((Application.Current as App).PrinterName, 1);
            // Blocks the UI thread for one second before reading the status the abort produced.
            System.Threading.Thread.Sleep(1000);
            JaguarInvoke.GetXMLWithType((Application.Current as App).PrinterName, "Get Status", 17, szXML, 7024, "Get Status");
            strXML = szXML.ToString();
            JaguarInvoke.OutputDebugString(strXML);
            CleanLogParser parser = new CleanLogParser();
            // The parse writes straight into the oStatus field, so RefreshThread's next poll and
            // the next click both see this value.
            parser.ParseCleanStatus(strXML, ref oStatus);
            JaguarInvoke.OutputDebugString(oStatus.ToString());

            // Any other status leaves the screen as it is, and the still-running RefreshThread
            // keeps polling and can show the cancelled state later.
            if (oStatus == CleanStatus.cleaning_aborted_early)
            {
                // Abort command is carried out
                TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_CANCELED");
                lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_RELOADRIBBONCARD");
                bExit = true;
                this.btnCancel.Content = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLOSE");

            }
            else if (oStatus == CleanStatus.cleaning_aborted)
            {
                TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_CANCELED");
                lblText.Text = "";
                bExit = true;
                this.btnCancel.Content = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
            }
        }
        /// <summary>
        /// <To get the general status from the printer.>
        /// </summary>
        public bool GetPrinterStatus(ref XMLParser.ZMGeneralStatus generalStatus)
        {
            // Reads the general status XML into a 70240-character buffer and parses it into the
            // caller's struct. The same size is passed to GetXML.
            StringBuilder szStatus = new StringBuilder(70240);
            String Xml = "";
            XMLParser.GeneralStatusParser parser = new XMLParser.GeneralStatusParser();
            try
            {
                JaguarInvoke.GetXML((Application.Current as App).PrinterName, "GetStatusGeneral", szStatus, 70240);
                Xml = szStatus.ToString();
                parser.ParseXML(Xml, ref generalStatus);
            }
            catch (System.Exception)
            {
                // Any failure in the read or the parse is reported as offline with a false return,
                // so callers never see an exception.
                generalStatus.status = XMLParser.ZMPrinterStatus.PRINTER_STATE_OFFLINE;
                return false;
            }
            return true;
        }
        /// <summary>
        /// The worker loop. It never touches controls itself; every poll and screen update runs
        /// inside a dispatcher action on the UI thread.
        /// </summary>
        private void RefreshThread()
        {
            // The buffer, the string and bCleanStarted are captured by every queued action. The
            // actions all run on the dispatcher thread, so they never run at the same time.
            StringBuilder szXML = new StringBuilder(7024);
            String strXML = "";
            bool bCleanStarted = false;
            while (!bExit)
            {
                // The loop queues without waiting, so it never blocks on the UI. A bExit set by a
                // queued action is seen at the next loop check.
                Thread.Sleep(1000);
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    //To get the clean job status from probe.
                    JaguarInvoke.GetXMLWithType((Application.Current as App).PrinterName, "Get Status", 17, szXML, 7024, "Get Status");
                    strXML = szXML.ToString();
                    JaguarInvoke.OutputDebugString(strXML);
                    CleanLogParser parser = new CleanLogParser();
                    parser.ParseCleanStatus(strXML, ref oStatus);
                    JaguarInvoke.OutputDebugString(oStatus.ToString());
                    // Get the clean job status, and update the screen accordingly.
                    switch (oStatus)
                    {
                        case CleanStatus.cleaning:
                            TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING") + ".";
                            lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PROGRESS");
                            // bCleanStarted is declared outside the loop, so once cleaning is seen
                            // it stays true for every later poll.
                            bCleanStarted = true;
                            break;
                        case CleanStatus.prepare_cleaning:
                            TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPAREWITDOT");
                            lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPAREWITDOT");
                            break;
                        case CleanStatus.cleaning_not_in_progress:
                            // "Not in progress" before any "cleaning" status means the printer has
                            // not started yet. It shows not ready and keeps polling.
                            if (!bCleanStarted)
                            {
                                TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPAREWITDOT");
                                lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_NOTREADY");
                                break;
                            }
                            // After cleaning was seen, "not in progress" is checked against the
                            // general status. A non-zero error is shown as a failed clean, and an
                            // error of 0 changes nothing and keeps polling.
                            ZMGeneralStatus eStatus = new ZMGeneralStatus();
                            GetPrinterStatus(ref eStatus);
                            if (eStatus.error > 0)
                            {
                                TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_FAILED");
                                lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_CARDJAM");
                                btnCancel.Content = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
                                btnCancel.IsEnabled = true;
                                bExit = true;
                            }
                            break;
                        // This case and the two other final states, cleaning_aborted and
                        // reload_ribbon_and_cards, set bExit and turn the button into Close.
                        case CleanStatus.cleaning_aborted_early:
                            TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_CANCELED");
                            lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_RELOAD_RIBBONCARD");
                            bExit = true;
                            btnCancel.Content = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
                            break;
                        case CleanStatus.cleaning_aborted:
                            TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_CANCELED");
                            lblText.Text = "";
                            bExit = true;
                            btnCancel.Content = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
                            break;
                        // This case and prepare_cleaning, cleaning and the three remove cases are
                        // intermediate. They update the text and keep polling, and any status not
                        // listed leaves the screen unchanged.
                        case CleanStatus.insert_cleaning_card:
                            TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_READY");
                            lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_INSERTCARD");
                            break;
                        case CleanStatus.reload_ribbon_and_cards:
                            TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_COMPLETED");
                            lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_RELOADRIBBONCARD");
                            bExit = true;
                            btnCancel.Content = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
                            break;
                        case CleanStatus.remove_cards:
                            TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPARE");
                            lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_REMOVECARDS");
                            break;
                        // To display the remove ribbon alert.
                        case CleanStatus.remove_ribbon:
                            TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPARE");
                            lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_REMOVE_RIBBON");
                            break;
                        // To display the remove ribbon and card alert.
                        case CleanStatus.remove_ribbon_and_cards:
                            TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPARE");
                            lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_REMOVE_RIBBONCARD");
                            break;
                    }
                }));
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ZMGeneralStatus eStatus = new ZMGeneralStatus();
            bool bStatusRead = GetPrinterStatus(ref eStatus);
            // Error 0 and the three listed codes allow cleaning. Any other code, or a status that
            // could not be read, shows the not-ready message and turns the button into OK. No
            // clean is sent and no thread is started.
            if (!bStatusRead || (eStatus.error != 4001 &&
                eStatus.error != 5001 && eStatus.error != 7048 && eStatus.error != 0))
            {
                TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPAREWITDOT");
                lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PRINTERNOTREADY");
                bHasError = true;
                this.btnCancel.Content = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_OK");
                return;
            }
            // Argument 0 starts the clean. btnCancel_Click uses 1 to abort it.
            JaguarInvoke.CleanPrinter((Application.Current as App).PrinterName, 0);
            lblText.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPAREWITDOT");
            TxtHeading.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPARE");
            threadWatch = new Thread(new ThreadStart(this.RefreshThread));
            // The handler is attached before Start so that closing the window any way ends the
            // worker loop. A new Thread is a foreground thread by default, and a loop that never
            // ends would keep the process alive.
            Closed += (s, args) => bExit = true;
            threadWatch.Start();
        }
    }
}
