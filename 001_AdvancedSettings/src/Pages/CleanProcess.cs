/*
 * Runs a printer cleaning cycle in a dialog and reports its progress. Window_Loaded checks the
 * general status through GetPrinterStatus and, if the error code allows it, sends the start
 * command and launches RefreshThread. That background loop, once a second, dispatches a status
 * query to the UI thread, parses it into oStatus and updates the heading, text and button. The
 * loop, btnCancel_Click and OnClosed share bExit and oStatus: closing or a terminal status sets
 * bExit to end polling. Depending on oStatus, the button either closes the dialog or sends the
 * stop command and reads the status once more.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;

using AdvancedSettings.Pages;
using AdvancedSettings.Communication;
using AdvancedSettings.Properties;

using XMLParser;
using System.Windows.Threading;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for CleanProcess.xaml
    /// </summary>
    public partial class CleanProcess : Window
    {
        public int nStep;
        /// <summary>
        /// Polling thread started by Window_Loaded; it is not created when the start check fails.
        /// </summary>
        private Thread threadWatch;
        private Thread threadStatus;
        /// <summary>
        /// Last parsed cleaning status, written by the dispatched polling delegate and by
        /// btnCancel_Click, both on the UI thread; btnCancel_Click reads it to choose between
        /// closing and stopping.
        /// </summary>
        private CleanStatus oStatus;
        /// <summary>
        /// Polling stop flag, set on close, on terminal statuses and after a confirmed abort;
        /// RefreshThread reads it only at the top of each pass.
        /// </summary>
        private bool bExit;
        /// <summary>
        /// Set when the start check fails, so the button only closes the dialog and no stop command
        /// is sent.
        /// </summary>
        private bool bHasError;

        public CleanProcess()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Ends the polling loop at its next check, within about one second of closing.
            bExit = true;
            base.OnClosed(e);
        }

        private void RefreshThread()
        {
            // Reused across passes; 7024 is given both as the capacity and as the size argument of
            // the query.
            StringBuilder szXML = new StringBuilder(7024);
            string strXML = "";
            // Set once a cleaning status has been seen; it decides whether cleaning_not_in_progress
            // means the printer was not ready yet or the cycle failed after starting.
            bool bCleanStarted = false;

            while (!bExit)
            {
                // The pause comes before each query, so the first status is read about one second
                // after the start command.
                Thread.Sleep(1000);

                // The query, the parse and all control updates run on the UI thread through the
                // dispatcher, since WPF controls can only be touched there; a slow query therefore
                // holds up the window while it runs.
                Application.Current.Dispatcher.BeginInvoke((Action)delegate
                {
                    // Asks the printer for its cleaning status as XML, written into szXML.
                    JaguarInvoke.GetXMLWithType((Application.Current as App).PrinterName,
                        "Get Status",
                        17,
                        szXML,
                        7024,
                        "Get Status");

                    strXML = szXML.ToString();

                    JaguarInvoke.OutputDebugString(strXML);

                    XMLParser.CleanLogParser parser = new XMLParser.CleanLogParser();
                    // Turns the XML into a CleanStatus value stored in oStatus, which
                    // btnCancel_Click also reads.
                    parser.ParseCleanStatus(strXML, ref oStatus);
                JaguarInvoke.OutputDebugString(oStatus.ToString());

                // cleaning_aborted_early, cleaning_aborted, reload_ribbon_and_cards and
                // cleaning_not_in_progress with a printer error set bExit and relabel the button;
                // every other status keeps polling.
                switch (oStatus)
                {
                    case CleanStatus.cleaning:
                        {
                            TxtHeading.Text = string.Concat(Properties.Resources.ResourceManager.GetString("IDS_CLEANING"), ".");
                            lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PROGRESS");

                            bCleanStarted = true;
                        }
                        break;
                    case CleanStatus.prepare_cleaning:
                        {
                            TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPAREWITDOT");
                            lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPAREWITDOT");
                        }
                        break;
                    case CleanStatus.cleaning_not_in_progress:
                        if (!bCleanStarted)
                        {
                            TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPAREWITDOT");
                            lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_NOTREADY");
                        }
                        else
                        {
                            // Once cleaning has started, the general status is read to tell
                            // whether the printer reports an error.
                            ZMGeneralStatus generalStatus = new ZMGeneralStatus();

                            GetPrinterStatus(ref generalStatus);
                            // A cleaning_not_in_progress with no printer error keeps polling and
                            // leaves the text unchanged.
                            if (generalStatus.error > 0)
                            {
                                TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_FAILED");
                                lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_CARDJAM");
                                btnCancel.Content = Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
                                btnCancel.IsEnabled = true;
                                bExit = true;
                            }
                        }
                        break;
                    case CleanStatus.cleaning_aborted_early:
                        TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_CANCELED");
                        lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_RELOAD_RIBBONCARD");
                        bExit = true;
                        btnCancel.Content = Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
                        break;
                    case CleanStatus.cleaning_aborted:
                        TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_CANCELED");
                        lblText.Text = "";
                        bExit = true;
                        btnCancel.Content = Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
                        break;
                    case CleanStatus.insert_cleaning_card:
                        TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_READY");
                        lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_INSERTCARD");
                        break;
                    case CleanStatus.reload_ribbon_and_cards:
                        TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_COMPLETED");
                        lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_RELOADRIBBONCARD");
                        bExit = true;
                        btnCancel.Content = Properties.Resources.ResourceManager.GetString("IDS_CLOSE");
                        break;
                    case CleanStatus.remove_cards:
                        TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPARE");
                        lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_REMOVECARDS");
                        break;
                    case CleanStatus.remove_ribbon:
                        TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPARE");
                        lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_REMOVE_RIBBON");
                        break;
                    case CleanStatus.remove_ribbon_and_cards:
                        TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPARE");
                        lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_REMOVE_RIBBONCARD");
                        break;
                }
                });
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ZMGeneralStatus generalStatus = new ZMGeneralStatus();

            bool bStatusRead = GetPrinterStatus(ref generalStatus);
            // Cleaning starts only with no error (0) or one of these three codes; any other code,
            // or a status that could not be read, leaves the not-ready message, and the button
            // then just closes the dialog.
            if (!bStatusRead
                || (generalStatus.error != 4001
                && generalStatus.error != 5001
                && generalStatus.error != 7048
                && generalStatus.error != 0))
            {
                TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPAREWITDOT");
                lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PRINTERNOTREADY");
                // bHasError makes btnCancel_Click close the dialog without sending a stop, and no
                // polling thread is started.
                bHasError = true;
                btnCancel.Content = Properties.Resources.ResourceManager.GetString("IDS_OK");
                return;
            }
            // Mode 0 begins the cycle here; btnCancel_Click sends mode 1 to stop it.
            JaguarInvoke.CleanPrinter((Application.Current as App).PrinterName, 0);

            lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPAREWITDOT");
            TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_PREPARE");
            threadWatch = new Thread(this.RefreshThread);
            // A background thread, so an open polling loop does not keep the application running
            // after its foreground threads end.
            threadWatch.IsBackground = true;
            threadWatch.Start();
        }

        /// <summary>
        /// Fills generalStatus from the printer's general status XML and returns true; if the query
        /// or the parse throws, it marks the state unknown and returns false. Window_Loaded checks
        /// the result, while RefreshThread reads only the error field.
        /// </summary>
        public bool GetPrinterStatus(ref ZMGeneralStatus generalStatus)
        {
            // 70240 is given both as the capacity and as the size argument of the query.
            StringBuilder szXml = new StringBuilder(70240);
            string strStatus = ""; 
            XMLParser.GeneralStatusParser parser = new XMLParser.GeneralStatusParser();
            try
            {
                // get (default) query string setup and query printer
                JaguarInvoke.GetXML((Application.Current as App).PrinterName, "GetStatusGeneral", szXml, 70240);
                strStatus = szXml.ToString();

                parser.ParseXML(strStatus, ref generalStatus);
            }
            catch (Exception)
            {
                generalStatus.status = XMLParser.ZMPrinterStatus.PRINTER_STATE_UNKNOWN;
                return false;
            }
            return true;

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder szXML = new StringBuilder(7024);
            string strXML = "";

            // After a failed start check there is no polling thread and no cleaning in progress,
            // so the button only closes.
            if (bHasError)
            {
                this.Close();
                return;
            }

            // In these statuses the button closes the dialog instead of sending a stop;
            // cleaning_not_in_progress counts here even when the polling loop kept going.
            switch (oStatus)
            {
                case CleanStatus.cleaning_aborted_early:
                case CleanStatus.cleaning_aborted:
                case CleanStatus.reload_ribbon_and_cards:
                case CleanStatus.cleaning_not_in_progress:
                    // Makes the polling loop stop at its next check before the window closes.
                    bExit = true;
                    if (threadWatch.ThreadState == ThreadState.Running)
                        threadWatch.Abort();
                    Close();
                    return;
            }

            //else issue the advanced command to stop the operation
            JaguarInvoke.CleanPrinter((Application.Current as App).PrinterName, 1);

            // Gives the printer time to act on the stop command before its status is read again.
            Thread.Sleep(1000);
            JaguarInvoke.GetXMLWithType((Application.Current as App).PrinterName,
                "Get Status",
                17,
                szXML,
                7024,
                "Get Status");
            strXML = szXML.ToString();
            JaguarInvoke.OutputDebugString(strXML);

            XMLParser.CleanLogParser parser = new XMLParser.CleanLogParser();
            // The same query and parse as one polling pass, run once here so the text reflects the
            // stop right away.
            parser.ParseCleanStatus(strXML, ref oStatus);
            JaguarInvoke.OutputDebugString(oStatus.ToString());

            // Any other status leaves the dialog open and polling continues; a later click after
            // cleaning_aborted_early or cleaning_aborted closes it.
            switch (oStatus)
            {
                case CleanStatus.cleaning_aborted_early:
                    TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_CANCELED");
                    lblText.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_RELOADRIBBONCARD");
                    bExit = true;
                    break;
                case CleanStatus.cleaning_aborted:
                    TxtHeading.Text = Properties.Resources.ResourceManager.GetString("IDS_CLEANING_CANCELED");
                    lblText.Text = "";
                    bExit = true;
                    break;
            }
        }

    }
}
