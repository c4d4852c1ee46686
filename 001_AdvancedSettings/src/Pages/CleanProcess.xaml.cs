/*
 * Runs a printer-cleaning dialog. On load it reads the printer's general status and, if that read
 * works and the error code is zero or one of three allowed codes, starts cleaning and launches a
 * background thread. Once a second that thread queues a status poll onto the UI dispatcher, and
 * each poll parses a clean status into oStatus and updates the heading and text. The poll loop on
 * the worker thread and the dispatched callbacks share bExit, oStatus and the shared buffer, and
 * the loop ends once a finished, stopped, not-started or jammed state, the Cancel button or
 * closing sets bExit. The Cancel button either closes the window or asks the printer to stop and
 * then reports the result.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using XMLParser;
using AdvancedSettings.Communication;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for CleanProcess.xaml
    /// </summary>
    public partial class CleanProcess : Window
    {
        public int nStep;
        private Thread threadWatch;
        private Thread threadStatus;
        /// <summary>
        /// Most recent parsed clean status, written both by the poll callbacks and by the Cancel
        /// handler, and read by Cancel to decide whether to close.
        /// </summary>
        private CleanStatus oStatus;
        /// <summary>
        /// Stop flag for the poll loop, which checks it only between one-second sleeps.
        /// </summary>
        private bool bExit;
        /// <summary>
        /// Set only when Window_Loaded refuses to start cleaning; in that case threadWatch is never
        /// created.
        /// </summary>
        private bool bHasError;
        public CleanProcess()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Ends the poll loop after its current sleep even if the window is closed with the
            // title bar.
            bExit = true;
            base.OnClosed(e);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Comes first because with bHasError set threadWatch is null, so the checks below
            // would fail on it.
            if (bHasError)
            {
                Close();
                return;
            }
            // In these states there is no cleaning to stop, so the dialog simply closes.
            if (oStatus == CleanStatus.PROCESS_STOPPED || oStatus == CleanStatus.NOT_STARTED || oStatus == CleanStatus.FINISHED || oStatus == CleanStatus.ERROR)
            {
                bExit = true;
                if (threadWatch.ThreadState == ThreadState.Running)
                {
                    threadWatch.Abort();
                }
                Close();
                return;
            }
            StringBuilder szXML = new StringBuilder(7024);
            string strXML = "";
            // Passes 1 where Window_Loaded passes 0 to start; the status is re-read one second
            // later.
            JaguarInvoke.CleanPrinter(((App)Application.Current).PrinterName, 1);
            Thread.Sleep(1000);
            JaguarInvoke.GetXMLWithType(((App)Application.Current).PrinterName, "Get Status", 17, szXML, 7024, "Get Status");
            strXML = szXML.ToString();
            JaguarInvoke.OutputDebugString(strXML);
            CleanLogParser oParser = new CleanLogParser();
            oParser.ParseCleanStatus(strXML, out oStatus);
            JaguarInvoke.OutputDebugString(oStatus.ToString());
            // Only these two outcomes are handled here; for any other status the text stays and
            // the poll thread keeps reporting.
            switch (oStatus)
            {
                case CleanStatus.NOT_STARTED:
                    TxtHeading.Text = "Cleaning cancelled";
                    lblText.Text = "";
                    // Setting bExit stops polling but keeps the window open; a second click then
                    // finds NOT_STARTED or PROCESS_STOPPED and closes.
                    bExit = true;
                    break;
                case CleanStatus.PROCESS_STOPPED:
                    TxtHeading.Text = "Cleaning cancelled";
                    lblText.Text = "Reload ribbon and cards.";
                    bExit = true;
                    break;
            }
        }

        /// <summary>
        /// Fills generalStatus from the printer's general-status XML and returns true; if the
        /// native call or parsing throws, it marks the status OffLine and returns false.
        /// </summary>
        public bool GetPrinterStatus(ref ZMGeneralStatus generalStatus)
        {
            // The capacity passed to GetXML matches this buffer size.
            StringBuilder szXML = new StringBuilder(70240);
            string status = "";
            GeneralStatusParser m_objStatus = new GeneralStatusParser();
            try
            {
                JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "GetStatusGeneral", szXML, 70240);

                status = szXML.ToString();
                m_objStatus.ParseXML(status, out generalStatus);
            }
            catch (Exception)
            {
                generalStatus.status = ZMPrinterStatus.OffLine;
                return false;
            }
            return true;
        }
        private void RefreshThread()
        {
            StringBuilder szXML = new StringBuilder(7024);
            string strXML = "";
            // Captured by the queued callbacks and kept across iterations, so an ERROR is read as
            // a jam only after CLEANING has been seen.
            bool bCleanStarted = false;
            while (!bExit)
            {
                Thread.Sleep(1000);
                // BeginInvoke does not wait, so the native calls and parsing run on the UI thread
                // and share szXML; a callback queued just before bExit is set can still run.
                App.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    JaguarInvoke.GetXMLWithType(((App)Application.Current).PrinterName, "Get Status", 17, szXML, 7024, "Get Status");
                    strXML = szXML.ToString();
                    JaguarInvoke.OutputDebugString(strXML);
                    CleanLogParser oParser = new CleanLogParser();
                    oParser.ParseCleanStatus(strXML, out oStatus);
                    JaguarInvoke.OutputDebugString(oStatus.ToString());
                    switch (oStatus)
                    {
                        case CleanStatus.CLEANING:
                            TxtHeading.Text = "Cleaning.";
                            lblText.Text = "Cleaning is in process.";
                            bCleanStarted = true;
                            break;
                        case CleanStatus.IDLE:
                            TxtHeading.Text = "Preparing to clean.";
                            lblText.Text = "Preparing to clean.";
                            break;
                        // Before cleaning has started, an error means the printer is not ready
                        // yet, and polling continues until it clears.
                        case CleanStatus.ERROR:
                            if (!bCleanStarted)
                            {
                                TxtHeading.Text = "Preparing to clean.";
                                lblText.Text = "The printer is not ready for cleaning.  The cleaning process will start automatically after all errors have been resolved.";
                            }
                            else
                            {
                                ZMGeneralStatus generalStatus = new ZMGeneralStatus();
                                // The return value is ignored; after a failed read the error code
                                // is whatever the new status object holds.
                                GetPrinterStatus(ref generalStatus);
                                // A positive general error after cleaning began is treated as a
                                // jammed card and ends polling; with zero the text is left as is
                                // and polling goes on.
                                if (generalStatus.error > 0)
                                {
                                    TxtHeading.Text = "Cleaning failed.";
                                    lblText.Text = "The cleaning card is jammed in the printer.  Open the print cover, clear the jam using the yellow wheel, and close the print cover.  The cleaning card will be ejected.  Initiate cleaning again with a new cleaning card.";
                                    btnCancel.Content = "Close";
                                    // Lets the user dismiss the dialog; Cancel then closes because
                                    // oStatus is ERROR.
                                    btnCancel.IsEnabled = true;
                                    bExit = true;
                                }
                            }
                            break;
                        case CleanStatus.PROCESS_STOPPED:
                            TxtHeading.Text = "Cleaning cancelled";
                            lblText.Text = "Reload ribbon and cards.";
                            // Stopped, not-started and finished states end polling and relabel the
                            // button, and a click on it then takes the closing branch in
                            // btnCancel_Click.
                            bExit = true;
                            btnCancel.Content = "Close";
                            break;
                        case CleanStatus.NOT_STARTED:
                            TxtHeading.Text = "Cleaning cancelled";
                            lblText.Text = "";
                            bExit = true;
                            btnCancel.Content = "Close";
                            break;
                        // This state and the REMOVE_* states only change the instructions; polling
                        // continues.
                        case CleanStatus.PAIRING_READY:
                            TxtHeading.Text = "Ready to clean";
                            lblText.Text = "Insert cleaning card in manual feed slot";
                            break;
                        case CleanStatus.FINISHED:
                            TxtHeading.Text = "Cleaning completed";
                            lblText.Text = "Reload ribbon and cards.";
                            bExit = true;
                            btnCancel.Content = "Close";
                            break;
                        case CleanStatus.REMOVE_CARDS:
                            TxtHeading.Text = "Preparing to clean";
                            lblText.Text = "Remove cards.";
                            break;
                        case CleanStatus.REMOVE_RIBBON:
                            TxtHeading.Text = "Preparing to clean";
                            lblText.Text = "Remove ribbon.";
                            break;
                        case CleanStatus.REMOVE_RIBBON_CARDS:
                            TxtHeading.Text = "Preparing to clean";
                            lblText.Text = "Remove ribbon and cards.";
                            break;

                    }
                }));

            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ZMGeneralStatus generalStatus = new ZMGeneralStatus();
            bool bStatusRead = GetPrinterStatus(ref generalStatus);
            // Only these codes and zero let cleaning start; any other error, or a status that
            // could not be read, leaves the dialog showing an OK button, and no poll thread is
            // created.
            if (!bStatusRead ||
                (generalStatus.error != 4001 &&
                generalStatus.error != 5001 &&
                generalStatus.error != 7048 &&
                generalStatus.error != 0))
            {
                TxtHeading.Text = "Preparing to clean.";
                lblText.Text = "The printer is not ready for cleaning.  Initiate cleaning again after all errors have been resolved.";
                bHasError = true;
                btnCancel.Content = "OK";
            }
            else
            {
                // Starts cleaning before the poll thread exists, so the first poll, about one
                // second later, already sees the printer's response.
                JaguarInvoke.CleanPrinter(((App)Application.Current).PrinterName, 0);
                lblText.Text = "Preparing to clean.";
                TxtHeading.Text = "Preparing to clean";
                threadWatch = new Thread(new ThreadStart(RefreshThread));
                // A background thread does not keep the process alive if the loop is still
                // sleeping when the app exits.
                threadWatch.IsBackground = true;
                threadWatch.Start();
            }

        }
    }
}
