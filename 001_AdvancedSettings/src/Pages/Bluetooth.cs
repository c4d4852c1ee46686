/*
 * Shows a printer's Bluetooth settings and tracks whether the user has edited them. Fill loads
 * values into the controls and snapshots them into PageControls through GetPageValues. Every edit
 * handler calls UpdateApplyBtnStatus, which compares the live controls and strPassPIN with that
 * snapshot to enable or disable Apply. Applying re-snapshots the controls, so the current values
 * become the new baseline.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Security.Permissions;
using System.Security.Principal;
using AdvancedSettings.courier;
using AdvancedSettings.Communication;
using AdvancedSettings.Pages;

using AdvancedSettings.Properties;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for Bluetooth.xaml
    /// </summary>
    public partial class Bluetooth : Page
    {
       
        /// <summary>
        /// Current PIN, kept in step with whichever of the masked or plain PIN box is edited; the
        /// snapshot and the comparison both use it.
        /// </summary>
        public string strPassPIN;
        private BlueToothControls PageControls;
        /// <summary>
        /// Stays false until Fill has run, so change events raised while the constructor sets up
        /// the controls cannot enable Apply.
        /// </summary>
        private bool bValueFilled = false;

        public Bluetooth()
        {
            InitializeComponent();

            PrinterInterface newTempDrvBT = new PrinterInterface("Zebra ZC 350 Network Card Printer");
            StBluetooth newTempBt = new StBluetooth();

            newTempDrvBT.GetBluetoothDetails(ref newTempBt);

            strPassPIN = "";
            // Selecting index 0 raises SelectionChanged, whose handler returns early because
            // bValueFilled is still false.
            cmbSecurityMode.SelectedIndex = 0;
            GetPageValues();

            btnApply.IsEnabled = false;
        }

        public void GetPageValues()
        {
            PageControls.BlueToothOnOff = btnRadio.IsChecked == true;
            PageControls.MiminumSecurityMode = cmbSecurityMode.SelectedIndex;
            PageControls.AuthenticationPIN = strPassPIN;
        }

        public void UpdateApplyBtnStatus()
        {
            bool bNeedApply = false;
            // Before Fill the snapshot holds only defaults, so no comparison is made.
            if (!bValueFilled)
                return;

            if (PageControls.BlueToothOnOff != (btnRadio.IsChecked == true))
                bNeedApply = true;
            if (PageControls.MiminumSecurityMode != cmbSecurityMode.SelectedIndex)
                bNeedApply = true;
           
            // strPassPIN follows whichever PIN box is shown.
            if (PageControls.AuthenticationPIN != strPassPIN)
                bNeedApply = true;
           
            
            // Any one differing value enables Apply; switching the radio on and back off, with
            // nothing else changed, makes all three match again and disables it.
            btnApply.IsEnabled = bNeedApply;
        }

        public void Fill(StBluetooth argBluetooth)
        {
            TxtVersion.Text = argBluetooth.strVersion;
            TxtMAC.Text = argBluetooth.strMAC;
            btnRadio.IsChecked = argBluetooth.bDiscoverable;
            cmbSecurityMode.SelectedItem = argBluetooth.strSecurityMode;
            // The snapshot is taken after the controls are set, so the loaded values count as
            // unchanged.
            GetPageValues();
            bValueFilled = true;
        }
    
        private void chkShowPassword_Click(object sender, RoutedEventArgs e)
        {
            // Shows either the plain TextBox or the masked PasswordBox and copies strPassPIN into
            // the one made visible; that assignment raises its change handler, which stores the
            // same PIN back.
            if (chkShowPassword.IsChecked == true && chkShowPassword.IsChecked != null)
            {
                PwdPIN.Visibility = Visibility.Collapsed;
                TxtPIN.Visibility = Visibility.Visible;
                TxtPIN.Text = strPassPIN;
            }
            else
            {
                PwdPIN.Visibility = Visibility.Visible;
                TxtPIN.Visibility = Visibility.Collapsed;
                PwdPIN.Password = strPassPIN;
            }
        }

        private void PwdPIN_PasswordChanged(object sender, RoutedEventArgs e)
        {
            strPassPIN = PwdPIN.Password;
            UpdateApplyBtnStatus();
        }

        private void TxtPIN_TextChanged(object sender, TextChangedEventArgs e)
        {
            strPassPIN = TxtPIN.Text;
            UpdateApplyBtnStatus();
        }


        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            GetPageValues();
            btnApply.IsEnabled = false;
        }

        private void btnRadio_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void cmbSecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        public bool NotifyChanges()
        {
            bool bRetVal = true;
            // Prompts only when Apply is enabled: OK records the edits through btnApply_Click,
            // Cancel leaves them on screen but disables Apply. The method returns true on every
            // path.
            switch (btnApply.IsEnabled)
            {
                case true:
                    if (MessageBoxResult.OK == MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation))
                        btnApply_Click(this, null);
                    else
                        btnApply.IsEnabled = false;
                    break;
            }
            return bRetVal;
        }
    }
}
