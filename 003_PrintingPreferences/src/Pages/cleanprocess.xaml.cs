/*
 * Runs a printer cleaning cycle and reports its progress in the window's heading and text. On load
 * it reads the printer's general status, and only if that read succeeds with an accepted error
 * code does it start cleaning and launch a watcher thread. The watcher queues a clean-status poll
 * onto the UI dispatcher once a second and maps each parsed status to a message. Terminal statuses
 * set bExit, which stops the loop. The Cancel button closes at once after a load error or a
 * terminal status; otherwise it calls CleanPrinter with 1, waits a second and reads the status
 * once. The oStatus and bExit fields are shared by the button handler, the queued polls and the
 * watcher loop.
 */
using System;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using PrintingPreferences;
using XMLParser;
using PrintingPreferences.Communication;
using System.Runtime.Remoting.Contexts;

namespace PrintingPreferences.Pages
{
    /// <summary>
    /// Interaction logic for CleanProcess.xaml
    /// </summary>
    public partial class CleanProcess : Window
    {
        public int nStep;
        /// <summary>
        /// Created and started only by Window_Loaded, and stays null when the load check fails;
        /// btnCancel_Click reaches it only after the bHasError check.
        /// </summary>
        private Thread threadWatch;

        /// <summary>
        /// The last clean status parsed from the printer, written by the Cancel handler and by
        /// every queued poll; btnCancel_Click decides whether to close or cancel from its current
        /// value.
        /// </summary>
        private XMLParser.CleanStatus oStatus;
        /// <summary>
        /// The exit flag for the RefreshThread loop, set by terminal statuses, by the cancel
        /// outcomes and when the window closes.
        /// </summary>
        private bool bExit;
        /// <summary>
        /// Set only when Window_Loaded finds the printer not ready, so that the button then just
        /// closes the window.
        /// </summary>
        private bool bHasError;

        public CleanProcess()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (bHasError)
            {
                Close();
                return;

            }
            // These statuses already end the cycle, so the button closes without sending another
            // cancel request.
            if (oStatus == CleanStatus.CLEAN_STATUS_CANCEL_REMOVE_CARDS ||
                    oStatus == CleanStatus.CLEAN_STATUS_CANCELED ||
                      oStatus == CleanStatus.CLEAN_STATUS_REMOVE_CARDS ||
                        oStatus == CleanStatus.CLEAN_STATUS_ERROR_WITH_CARD)
            {
                bExit = true;
                // Abort is tried only while the thread reports Running; a thread inside its
                // one-second Sleep reports WaitSleepJoin, and then the loop ends on its own once
                // it sees bExit.
                if (threadWatch.ThreadState == ThreadState.Running)
                    threadWatch.Abort();
                Close();
                return;

            }
            StringBuilder szXML = new StringBuilder(((Int32)XMLParser.Caps.MAX_XML_SIZE));
            String strXML = "";


            // This runs while cleaning is still active. The argument 1 here differs from the 0
            // that Window_Loaded passes, and the one-second pause comes before the status read.
            JaguarInvoke.CleanPrinter(((App)Application.Current).PrinterName, 1);
            Thread.Sleep(1000);
            int hr = JaguarInvoke.GetXMLWithType(((App)Application.Current).PrinterName, "Get Status", 17, szXML, (int)XMLParser.Caps.MAX_XML_SIZE, "Get Status");
            strXML = szXML.ToString();
            JaguarInvoke.OutputDebugString(strXML);
            XMLParser.CleanLogParser parser = new CleanLogParser();
            // This overwrites the oStatus field, which the watcher's next poll will overwrite
            // again.
            parser.ParseCleanStatus(strXML, ref oStatus);
            JaguarInvoke.OutputDebugString(oStatus.ToString());
            // Only the two cancel outcomes change the display here. Any other status leaves bExit
            // false, so the watcher keeps polling and updating the text.
            switch (oStatus)
            {

                case CleanStatus.CLEAN_STATUS_CANCELED:
                    {
                        TxtHeading.Text = "Cleaning cancelled";
                        lblText.Text = "";
                        bExit = true;
                    }

                    break;
                case CleanStatus.CLEAN_STATUS_CANCEL_REMOVE_CARDS:
                    {
                        TxtHeading.Text = "Cleaning Cancelled";
                        lblText.Text = "Reload ribbon and cards.";
                        bExit = true;
                    }
                    break;
            }

        }
        /// <summary>
        /// Fills the caller's general-status struct from the printer's status XML and returns true.
        /// It returns false, with status set to PS_ERRORALERT, only when the read or the parse
        /// throws; the return value of GetXML is not examined.
        /// </summary>
        public bool GetPrinterStatus(ref ZMGeneralStatus generalStatus)
        {
            // This local text buffer hides the oStatus field inside this method; its capacity is
            // ten times MAX_XML_SIZE.
            StringBuilder oStatus = new StringBuilder(((Int32)Caps.MAX_XML_SIZE * 10));
            String strXML = "";
            GeneralStatusParser parser = new XMLParser.GeneralStatusParser();

            try
            {
                int hr = JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "GetStatusGeneral", oStatus, ((Int32)Caps.MAX_XML_SIZE) * 10);

                strXML = oStatus.ToString();


                parser.ParseXML(strXML, ref generalStatus);
            }
            catch (System.Exception)
            {
                // The struct is passed by ref, so the caller sees PS_ERRORALERT along with any
                // fields the parser set before the exception.
                generalStatus.status = ZMPrinterStatus.PS_ERRORALERT;
                return false;
            }
            return true;
        }

        private void RefreshThread()
        {

            
            // One buffer and one string are reused by every queued poll.
            StringBuilder szXML = new StringBuilder(((Int32)XMLParser.Caps.MAX_XML_SIZE));
            String strXML = "";
            
            // Captured by the polls so that an ERROR_WITH_CARD seen before cleaning began, meaning
            // the printer is not ready, is told apart from one seen afterwards, which triggers the
            // jam check.
            bool bCleanStarted = false;

            // BeginInvoke returns without waiting, so each poll runs on the UI thread, where the
            // text controls can be set, while this thread goes back to sleep.
            while (!bExit)
            {


                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {

                    int hr = JaguarInvoke.GetXMLWithType(((App)Application.Current).PrinterName, "Get Status", 17, szXML, (int)XMLParser.Caps.MAX_XML_SIZE, "Get Status");
                    strXML = szXML.ToString();
                    JaguarInvoke.OutputDebugString(strXML);
                    XMLParser.CleanLogParser parser = new CleanLogParser();
                    parser.ParseCleanStatus(strXML, ref oStatus);
                    JaguarInvoke.OutputDebugString(oStatus.ToString());
                    switch (oStatus)
                    {
                        // This is the first status that shows cleaning under way, and it arms the
                        // jam handling in the ERROR_WITH_CARD case.
                        case CleanStatus.CLEAN_STATUS_PRINTING_WITH_CARD:
                            {
                                TxtHeading.Text = "Cleaning.";
                                lblText.Text = "Cleaning is in process.";
                                bCleanStarted = true;
                            }
                            break;

                        case CleanStatus.CLEAN_STATUS_PREPARING:
                            {
                                TxtHeading.Text = "Preparing to clean.";
                                lblText.Text = "Preparing to clean.";
                            }
                            break;

                        case CleanStatus.CLEAN_STATUS_ERROR_WITH_CARD:
                            {
                                // This return ends only this callback, so polling continues. While
                                // oStatus holds this status, btnCancel_Click treats it as terminal
                                // and closes the window without cancelling.
                                if (!bCleanStarted)
                                {
                                    TxtHeading.Text = "Preparing to clean.";
                                    lblText.Text = "The printer is not ready for cleaning.  The cleaning process will start automatically after all errors have been resolved.";
                                    return;
                                }
                                ZMGeneralStatus myStatus = new ZMGeneralStatus();
                                GetPrinterStatus(ref myStatus);
                                // Once cleaning has begun, a positive error code ends the cycle
                                // with the jam message; otherwise this poll ends with no change
                                // and polling goes on.
                                if (myStatus.error > 0)
                                {
                                    TxtHeading.Text = "Cleaning failed.";
                                    lblText.Text = "The cleaning card is jammed in the printer.  Open the print cover, clear the jam using the yellow wheel, and close the print cover.  The cleaning card will be ejected.  Initiate cleaning again with a new cleaning card.";
                                    btnCancel.Content = "Close";
                                    btnCancel.IsEnabled = true;
                                    bExit = true;
                                    return;
                                }


                            }


                            break;
                        // Terminal outcome: bExit stops the loop, and the button is relabelled
                        // Close, whose handler then just closes because this status is in its
                        // terminal list.
                        case CleanStatus.CLEAN_STATUS_CANCEL_REMOVE_CARDS:
                            {
                                TxtHeading.Text = "Cleaning cancelled";
                                lblText.Text = "Reload ribbon and cards.";
                                bExit = true;
                                btnCancel.Content = "Close";
                            }
                            break;
                        case CleanStatus.CLEAN_STATUS_CANCELED:
                            {
                                TxtHeading.Text = "Cleaning cancelled";
                                lblText.Text = "";
                                bExit = true;
                                btnCancel.Content = "Close";
                            }
                            break;

                        // Non-terminal statuses only update the message; the loop keeps polling.
                        case CleanStatus.CLEAN_STATUS_READY_WITH_CARD:
                            {
                                TxtHeading.Text = "Ready to clean";
                                lblText.Text = "Insert cleaning card in manual feed slot";

                            }
                            break;
                        case CleanStatus.CLEAN_STATUS_REMOVE_CARDS:
                            {
                                TxtHeading.Text = "Cleaning completed";
                                lblText.Text = "Reload ribbon and cards.";
                                bExit = true;
                                btnCancel.Content = "Close";
                            }
                            break;
                        // The three NEED_REMOVE cases keep the "Preparing" heading and say what
                        // must be removed before cleaning proceeds.
                        case CleanStatus.CLEAN_STATUS_NEED_REMOVE_CARDS:
                            {
                                TxtHeading.Text = "Preparing to clean";
                                lblText.Text = "Remove cards.";
                            }
                            break;

                        case CleanStatus.CLEAN_STATUS_NEED_REMOVE_RIBBON:
                            {
                                TxtHeading.Text = "Preparing to clean";
                                lblText.Text = "Remove ribbon.";
                            }
                            break;
                        case CleanStatus.CLEAN_STATUS_NEED_REMOVE_BOTH:
                            {
                                TxtHeading.Text = "Preparing to clean";
                                lblText.Text = "Remove ribbon and cards.";
                            }
                            break;


                    }
                }));

            }

        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ZMGeneralStatus myStatus = new ZMGeneralStatus();
            bool bStatusRead = GetPrinterStatus(ref myStatus);

            // Only these error codes, or no error, allow cleaning. Any other code, or a status
            // that could not be read, shows a message and leaves the watcher unstarted.
            if (!bStatusRead || (myStatus.error != 4001 && myStatus.error != 5001 && myStatus.error != 7048 && myStatus.error != 0))
            {
                TxtHeading.Text = "Preparing to clean.";
                lblText.Text = "The printer is not ready for cleaning.  Initiate cleaning again after all errors have been resolved.";
                bHasError = true;
                // With bHasError set, this OK button only closes the window.
                btnCancel.Content = "OK";
                return;
            }
            // Cleaning is started with argument 0 and the watcher is launched only after the
            // status check passes.
            JaguarInvoke.CleanPrinter(((App)Application.Current).PrinterName, 0);

            lblText.Text = "Preparing to clean.";
            TxtHeading.Text = "Preparing to clean";
            // A new Thread is a foreground thread by default, so it must leave its loop for the
            // process to exit; the Closed handler below ensures that happens.
            threadWatch = new System.Threading.Thread(new ThreadStart(RefreshThread));
            // Closing the window by any route sets bExit, so the loop ends after its current
            // one-second sleep.
            Closed += (s, args) => bExit = true;
            threadWatch.Start();

        }




    }
}
