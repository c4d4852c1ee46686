/*
 * A WPF page that shows Bluetooth settings and enables its Apply button only while the user's
 * edits differ from a stored snapshot. GetPageValues copies the radio state, the security-mode
 * index and the PIN into PageControls as that snapshot. Each control's change handler calls
 * UpdateApplyBtnStatus, which compares the live controls against the snapshot. Apply takes a new
 * snapshot and disables the button. NotifyChanges lets a caller prompt the user about pending
 * edits before leaving the page.
 */
using System.Windows;
using System.Windows.Controls;
using AdvancedSettings.Communication;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for Bluetooth.xaml
    /// </summary>
    public partial class Bluetooth : Page
    {
        /// <summary>
        /// Holds the PIN shared by the password box and the plain text box, so switching between
        /// them keeps the same value.
        /// </summary>
        public string strPassPIN;
        private BlueToothControls PageControls;
        /// <summary>
        /// Stays false until Fill runs, and UpdateApplyBtnStatus returns early while it is false,
        /// so change events raised during loading cannot enable Apply.
        /// </summary>
        private bool bValueFilled;
        public Bluetooth()
        {
            InitializeComponent();
            PrinterInterface cpiPrinterInstance = new PrinterInterface("Zebra ZC 350 Network Card Printer");
            StBluetooth stTempBluetooth = new StBluetooth();
            cpiPrinterInstance.GetBluetoothDetails(ref stTempBluetooth);
            strPassPIN = "";
            // Index 0 is set before the first snapshot, so the first item becomes the baseline
            // security mode.
            cmbSecurityMode.SelectedIndex = 0;
            GetPageValues();
            btnApply.IsEnabled = false;
        }

        /// <summary>
        /// Takes the baseline that later edits are compared to; it is called at construction, at
        /// the end of Fill and on Apply.
        /// </summary>
        public void GetPageValues()
        {
            PageControls.BlueToothOnOff = btnRadio.IsChecked == true ? true : false;
            PageControls.MiminumSecurityMode = cmbSecurityMode.SelectedIndex;
            PageControls.AuthenticationPIN = strPassPIN;
        }

        public void UpdateApplyBtnStatus()
        {
            bool bStatus = false;
            if (!bValueFilled)
                return;

            // Any one of the three values differing enables Apply; toggling the radio on and then
            // off again restores equality and disables it.
            if (PageControls.BlueToothOnOff != (btnRadio.IsChecked == true ? true : false))
                bStatus = true;
            if (PageControls.MiminumSecurityMode != cmbSecurityMode.SelectedIndex)
                bStatus = true;
            if (PageControls.AuthenticationPIN != strPassPIN)
                bStatus = true;

            btnApply.IsEnabled = bStatus ? true : false;
        }
        public void Fill(StBluetooth argBluetooth)
        {
            TxtVersion.Text = argBluetooth.strVersion;
            TxtMAC.Text = argBluetooth.strMAC;
            btnRadio.IsChecked = argBluetooth.bDiscoverable;
            // The security mode is selected by item value, so strSecurityMode must equal one of
            // the combo box items to be shown.
            cmbSecurityMode.SelectedItem = argBluetooth.strSecurityMode;
            // The snapshot is taken before bValueFilled is set, so the freshly filled values count
            // as unchanged.
            GetPageValues();
            bValueFilled = true;
        }

        private void chkShowPassword_Click(object sender, RoutedEventArgs e)
        {
            // Setting the newly visible box raises its changed handler, which writes the same PIN
            // back into strPassPIN.
            if (chkShowPassword.IsChecked == true)
            {
                PwdPIN.Visibility = Visibility.Hidden;
                TxtPIN.Visibility = Visibility.Visible;
                TxtPIN.Text = strPassPIN;
            }
            else
            {

                PwdPIN.Visibility = Visibility.Visible;
                TxtPIN.Visibility = Visibility.Hidden;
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

            bool bValueToBeReturned = true;
            // An enabled Apply means there are pending edits. OK applies them, and Cancel only
            // disables the button, leaving the controls as edited. The method returns true in both
            // cases.
            if (btnApply.IsEnabled)
            {
                if (MessageBox.Show("Do you want to apply the changes?", ((App)Application.Current).PrinterName,
                  MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                {
                    btnApply_Click(this, null);
                }
                else
                    btnApply.IsEnabled = false;
            }
            return bValueToBeReturned;
        }
    }
}
