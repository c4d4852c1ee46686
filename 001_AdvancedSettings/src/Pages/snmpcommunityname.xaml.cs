/*
 * Collects the SNMP get and set community names, each typed twice into masked boxes, plus a trap
 * community name in a plain text box, and saves them through the main window's interface object.
 * The passphrase handed to the constructor is first sent to JaguarInvoke.SetPasskey as both the
 * old and the new key. Only a result of 1 lets the names be sent. With an empty passphrase no call
 * is made at all, yet the window still closes and ApplySettings runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AdvancedSettings.Communication;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for snmpcommunityname.xaml
    /// </summary>
    public partial class SNMPCommunityName : Window
    {
        /// <summary>
        /// Kept from construction. Its length decides whether Apply contacts the printer at all.
        /// </summary>
        private string strPassphrase;
        public SNMPCommunityName(string _passkey)
        {
            InitializeComponent();
            strPassphrase = _passkey;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Validation stops at the first failing check, shows its message and returns with the
            // window still open. Get names are checked first, then set names, and the trap name
            // last.
            if (PwdGetCommunityName.Password.Length <= 0)
            {
                MessageBox.Show("Get Community Name should not be Empty. Please enter a valid community name.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (PwdConfirmGetCommunityName.Password.Length <= 0)
            {
                MessageBox.Show("Confirm Get Community Name should not be empty. Please enter a valid community name.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The two get-name entries must compare equal; being non-empty is not enough.
            if (PwdConfirmGetCommunityName.Password.CompareTo(PwdGetCommunityName.Password) != 0)
            {
                MessageBox.Show("Get Community Name is mismatched. Please enter a valid community name and try again", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (PwdSetCommunityName.Password.Length <= 0)
            {
                MessageBox.Show("Set Community Name should not be Empty. Please enter a valid community name.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (PwdConfirmSetCommunityName.Password.Length <= 0)
            {
                MessageBox.Show("Confirm Set Community Name should not be Empty. Please enter a valid community name.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (PwdConfirmSetCommunityName.Password.CompareTo(PwdSetCommunityName.Password) != 0)
            {
                MessageBox.Show("Set Community Name is mismatched. Please enter a valid community name and try again", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The trap name is entered only once, so the only check is that it is not empty.
            if (TxtTrpCommunityName.Text.Length <= 0)
            {
                MessageBox.Show("Trap Community Name should not be Empty. Please enter a valid community name.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Example: an empty passphrase skips both SetPasskey and the save, so nothing is
            // stored and no message appears before the window closes.
            if (strPassphrase.Length > 0)
            {
                // The same phrase is passed as both the previous and the new key. A return of 1 is
                // the only value treated as success.
                if (JaguarInvoke.SetPasskey((Application.Current as App).PrinterName, strPassphrase, strPassphrase) == 1)
                {
                    // The values are read straight from the boxes, which the checks above have
                    // shown to be non-empty and matching.
                    XMLParser.stSNMPCommunityName objSnmpName = new XMLParser.stSNMPCommunityName();
                    objSnmpName.getCommunityName = PwdGetCommunityName.Password;
                    objSnmpName.setCommunityName = PwdSetCommunityName.Password;
                    objSnmpName.trapCommunityName = TxtTrpCommunityName.Text;

                    // Success is reported only when ChangeSNMPCommunityName returns true. Any
                    // other outcome shows the failure message.
                    if ((Application.Current.MainWindow as MainWindow).oInterface.ChangeSNMPCommunityName(objSnmpName) == true)
                    {
                        MessageBox.Show("SNMP Community name have been saved successfully.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show("Failed to save SNMP Community name.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            // This line is reached after a successful save, a failed save, a rejected passphrase
            // or a skipped save. So the window closes and ApplySettings runs in every case that
            // passed validation.
            this.Close();
            (Application.Current as App).ApplySettings();
        }

        private void PwdGetCommunityName_PasswordChanged(object sender, RoutedEventArgs e)
        {

        }

        private void PwdConfirmGetCommunityName_PasswordChanged(object sender, RoutedEventArgs e)
        {

        }

        private void PwdSetCommunityName_PasswordChanged(object sender, RoutedEventArgs e)
        {

        }

        private void PwdConfirmSetCommunityName_PasswordChanged(object sender, RoutedEventArgs e)
        {

        }

        private void TxtTrpCommunityName_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
