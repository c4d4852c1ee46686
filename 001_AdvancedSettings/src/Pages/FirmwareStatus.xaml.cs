/*
 * Shows the progress of a firmware upgrade by polling the printer status once a second on a worker
 * thread and running each poll on the UI dispatcher. The constructor starts that thread. Each poll
 * either advances the progress bar and updates the message, or, on an ending status, sets the
 * final message, fills the bar, enables Cancel and sets bExit. Setting bExit stops the loop and
 * lets the close button work. Only the success status also backs up the printer NVM.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Threading;
using AdvancedSettings.Communication;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for FirmwareStatus.xaml
    /// </summary>
    public partial class FirmwareStatus : Window
    {
        /// <summary>
        /// Set only inside the dispatcher callback when an ending status arrives; the polling loop
        /// and CloseButton_Click both read it, so the title-bar close does nothing until the
        /// upgrade has ended.
        /// </summary>
        private bool bExit;

        public FirmwareStatus()
        {
            InitializeComponent();
            // Cancel stays disabled while the upgrade runs; each ending branch of the poll enables
            // it again.
            btnCancel.IsEnabled = false;
            lblMessage.Text = "Upgrading firmware. Do not turn power off.";
            

            Thread thread = new Thread(RefreshThread);
            thread.Start();
        }

        // Code for refresh thread
        void RefreshThread()
        {
            // Dispatcher.Invoke blocks until the callback finishes, so a bExit set during a poll
            // is seen by this check right after that poll, and no further poll is made.
            while (!this.bExit)
            {
                Thread.Sleep(1000);
                int nStatus = 0;
                int dwJobStatus = 0;

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Both status values are filled in by ref from the printer query, which runs
                    // here on the UI thread.
                    JaguarInvoke.ZMWGetPrinterStatus((Application.Current as App).PrinterName, ref nStatus, ref dwJobStatus);
                    if (nStatus == 36)
                    {
                        lblMessage.Text = "Upgrading firmware. Do not turn power off.";
                        // Status 36 advances the bar one unit per poll; the catch-all branch below
                        // advances it two.
                        pbStatus.Value += 1;
                    }
                    else if (nStatus == 2 ||
                             nStatus == 4 ||
                             nStatus == 35 ||
                             nStatus > 38)
                    {
                        JaguarInvoke.OutputDebugString(nStatus.ToString());
                        lblMessage.Text = "Firmware upgrade completed successfully.";
                        // The backup runs only in this branch, before the loop is told to stop.
                        JaguarInvoke.BackupPrinterNVM((Application.Current as App).PrinterName);
                        bExit = true;
                        btnCancel.IsEnabled = true;
                        pbStatus.Value = 100;
                    }
                    else if (nStatus == 7)
                    {
                        lblMessage.Text = "Firmware upgrade Failed.";
                        bExit = true;
                        pbStatus.Value = 100;
                        btnCancel.IsEnabled = true;
                    }
                    else if (nStatus == 3)
                    {
                        lblMessage.Text = "Program region integrity error.";
                        bExit = true;
                        pbStatus.Value = 100;
                        btnCancel.IsEnabled = true;
                    }
                    else if (nStatus == 5)
                    {
                        lblMessage.Text = "Invalid firmware.";
                        bExit = true;
                        pbStatus.Value = 100;
                        btnCancel.IsEnabled = true;
                    }
                    else
                    {
                        // Any status not matched above is treated as still in progress. Its text
                        // comes from PrinterstatusToString, an empty string keeps the previous
                        // message, and "Initializing" gets "..." appended.
                        bool bWarning = false;
                        string sMsg = PrinterInterface.PrinterstatusToString(nStatus, dwJobStatus, ref bWarning);
                        if(sMsg.Length > 0)
                        {
                            if(sMsg.CompareTo("Initializing") == 0)
                            {
                                sMsg += "...";
                            }
                            lblMessage.Text = sMsg;
                        }
                        pbStatus.Value += 2;
                    }

                }));
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing is ignored while the upgrade is still being polled.
            if (this.bExit)
            {
                this.Close();
            }
        }

        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
