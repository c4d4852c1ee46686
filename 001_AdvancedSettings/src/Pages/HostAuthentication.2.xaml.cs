/*
 * Collects a host authentication key from the user and checks that it is at least 32 hexadecimal
 * characters. It then sends the key, with the passphrase given at construction, to
 * JaguarInvoke.SetHostAuthenticationKey for the current printer. Typing in TxtKey keeps strKey in
 * step and toggles the Apply button and the strength label. The auto-generate button fills TxtKey,
 * which drives the same path. After any save attempt the window closes and the app reapplies its
 * settings.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AdvancedSettings.Communication;
using System.Text.RegularExpressions;
using System.Windows.Media.Effects;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for HostAuthentication.xaml
    /// </summary>
    public partial class HostAuthentication : Window
    {
        /// <summary>
        /// strKey mirrors TxtKey on every edit; strPassphrase is kept unchanged and is only sent
        /// along with the key.
        /// </summary>
        string strKey, strPassphrase;
        public HostAuthentication(string _passkey)
        {
            InitializeComponent();
            strKey = "";
            strPassphrase = _passkey;
            // Apply and the strength label stay off until the key reaches 32 characters in
            // TxtKey_TextChanged.
            btnApply.IsEnabled = false;
            lblStrength.Visibility = Visibility.Hidden;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public  bool OnlyHexInString(string test)
        {
            // Matches only when the whole string is one or more hex digits of either case, e.g.
            // "0aF9" passes while "0aG9" and "" fail.
            return System.Text.RegularExpressions.Regex.IsMatch(test, @"\A\b[0-9a-fA-F]+\b\Z");
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Apply is only enabled from 32 characters, but the length is checked again here and
            // the hex check follows, since an enabled button says nothing about which characters
            // were typed.
            if (strKey.Length < 32 )
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_ENTER_VALID_HOST_AUTHEN_KEY, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }
            if (OnlyHexInString(strKey) == false) 
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_ENTER_VALID_HOST_AUTHEN_KEY, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }
            // A return of 1 counts as saved and any other value shows the failure message; the
            // window closes and settings are reapplied either way.
            if (JaguarInvoke.SetHostAuthenticationKey(((App)Application.Current).PrinterName, strPassphrase, strKey) == 1)
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_HOST_AUTH_KEY_SAVE_SUCCESS, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            else
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_HOST_AUTH_KEY_SAVE_FAILED, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
            this.Close();
            ((App)Application.Current).ApplySettings();
        }
        
        private void TxtKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            strKey = TxtKey.Text;
            // Above 31 characters means 32 or more, the same bound btnApply_Click enforces.
            if (strKey.Length > 31)
            {
                btnApply.IsEnabled = true;
                lblStrength.Visibility = Visibility.Visible;
                // The strength text comes from the main window's GetStrength, which is also handed
                // the progress bar pbrStrength.
                lblStrength.Content = ((MainWindow)Application.Current.MainWindow).GetStrength(strKey, pbrStrength);
            }
            else
            {
                btnApply.IsEnabled = false;
                lblStrength.Visibility = Visibility.Hidden;
            }
        }

        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnAutoGenerate_Click(object sender, RoutedEventArgs e)
        {
            // 16 random bytes from the cryptographic generator become 32 hex characters, exactly
            // the minimum key length. BitConverter writes them as uppercase pairs joined by
            // dashes, such as "3F-A0-...", so removing the dashes leaves a plain hex string that
            // OnlyHexInString accepts.
            byte[] keyBytes = new byte[16];
            using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(keyBytes);
            }
            string strGuid = BitConverter.ToString(keyBytes);
            strGuid = strGuid.Replace("-", "");
            // Setting the text raises TxtKey_TextChanged, which copies it to strKey, enables Apply
            // and shows the strength.
            TxtKey.Text = strGuid;
         }
    }
}
