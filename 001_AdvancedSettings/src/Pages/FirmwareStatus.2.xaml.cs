/*
 * Shows a firmware-upgrade progress window that checks the printer status once a second on a
 * background thread and shows it as a message and a progress bar. The constructor disables the
 * cancel button and starts the poll thread. Each poll runs on the UI thread through the
 * dispatcher, so the status call and every control update happen there. A final status sets bExit,
 * which ends the loop and enables the cancel button again; until then the window can be dragged
 * but not closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AdvancedSettings.Communication;


namespace AdvancedSettings.Pages
{
    public partial class FirmwareStatus : Window
    {
        /// <summary>
        /// Set only on the UI thread, when a final success or failure status is handled. The poll
        /// loop stops as soon as that status has been handled.
        /// </summary>
        bool bExit = false;

        public FirmwareStatus()
        {
            InitializeComponent();
            btnCancel.IsEnabled = false;
            lblMessage.Text = AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_FIRMWARESTATUS_UPGRADEFW_POEROFF");
            // The thread starts before the window is shown, and its first status read comes only
            // after the one-second sleep.
            System.Threading.Thread _wthread = new System.Threading.Thread(new System.Threading.ThreadStart(RefreshThread));
            _wthread.Start();
        }
        private void RefreshThread()
        {

            while (bExit == false)
            {
                System.Threading.Thread.Sleep(1000);
                int nStatus = 0;
                int dwJobStatus = 0;

                // Invoke blocks the worker until the delegate has finished on the UI thread. The
                // captured nStatus and dwJobStatus are written there, and a bExit set inside is
                // seen at the very next loop check, so no poll runs after a final status.
                this.Dispatcher.Invoke((Action)(() =>
                {

                    JaguarInvoke.ZMWGetPrinterStatus((App.Current as App).PrinterName, ref nStatus, ref dwJobStatus);
                    // Status 36 keeps the power-off message and adds one to the bar each second,
                    // while statuses that reach the else branch add two.
                    if (nStatus == 36)
                    {
                        lblMessage.Text = AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_FIRMWARESTATUS_UPGRADEFW_POEROFF");
                        pbStatus.Value += 1;
                    }
                    else if (nStatus == 2 ||
                        nStatus == 4 ||
                        nStatus == 35 || (nStatus > 38))
                    {
                        JaguarInvoke.OutputDebugString(nStatus.ToString());
                        bExit = true;
                        lblMessage.Text = AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_FIRMWARESTATUS_UPGRADEFW_SUCCESS");
                        // The NVM backup runs only on the success path and on the UI thread, so
                        // the window does not respond until it returns.
                        JaguarInvoke.BackupPrinterNVM((App.Current as App).PrinterName);
                        btnCancel.IsEnabled = true;
                        pbStatus.Value = 100;
                    }
                    else if (nStatus == 7)
                    {
                        bExit = true;
                        lblMessage.Text = AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_FIRMWARESTATUS_UPGRADEFW_FAIL");
                        pbStatus.Value = 100;
                        btnCancel.IsEnabled = true;
                    }
                    else
                    {
                        bool bIsError = false;
                        string sStatusLabel = PrinterInterface.PrinterstatusToString(nStatus, dwJobStatus, ref bIsError);
                        if (sStatusLabel.Length > 0)
                        {
                            // Only the label that equals the IDS_STATUS_INIT text gets "..."
                            // added; every other non-empty label is shown as returned.
                            if (sStatusLabel.CompareTo(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STATUS_INIT")) == 0)
                            {
                                sStatusLabel += "...";
                            }

                            lblMessage.Text = sStatusLabel;
                        }
                        pbStatus.Value += 2;
                    }
                }), null);
            }
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        private void CloseButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The title-bar close does nothing while polling, so the window stays open until a
            // final status sets bExit.
            if (bExit == true)
            {
                this.Close();
            }
        }

        private void titlebar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
