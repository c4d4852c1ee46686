/*
 * A dialog for typing or generating a host authentication key and sending it to the printer,
 * together with the passphrase passed to the constructor. Each text change copies the key into
 * strKey; at 32 or more characters it enables Apply and shows a strength rating. Apply checks the
 * length and that every character is a hex digit before the native call, then closes the dialog
 * and calls App.ApplySettings whether or not the call succeeded.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using AdvancedSettings.Communication;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for HostAuthentication.xaml
    /// </summary>
    public partial class HostAuthentication : Window
    {
        /// <summary>
        /// Mirrors TxtKey.Text. It is updated on each text change, including when auto-generate
        /// sets the text.
        /// </summary>
        string strKey;
        string strPassphrase;

        public HostAuthentication(string _passkey)
        {
            InitializeComponent();

            strKey = "";
            // Kept only to be passed along with the key when it is set.
            this.strPassphrase = _passkey;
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

        public bool OnlyHexInString(string test)
        {
            // Matches only when the whole string is one or more hex digits: "a1F0" passes, while
            // "a1 F0" and "" fail.
            return Regex.IsMatch(test, @"\A\b[0-9a-fA-F]+\b\Z");
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // The length and hex checks are separate, so any key of 32 or more characters is
            // accepted as long as every character is a hex digit.
            if (strKey.Length < 32)
            {
                MessageBox.Show("Please enter a valid host authentication key.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }
            if(!OnlyHexInString(strKey))
            {
                MessageBox.Show("Please enter a valid host authentication key.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }

            // A return value of 1 counts as success; any other value shows the failure message.
            if (JaguarInvoke.SetHostAuthenticationKey((Application.Current as App).PrinterName, strPassphrase, strKey) == 1)
            {
                MessageBox.Show("Host authentication key has been saved successfully.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("Failed to save host authentication key.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
            }


            // The dialog closes, and settings are applied, after both outcomes.
            this.Close();

            (Application.Current as App).ApplySettings();
        }

        private void TxtKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            strKey = TxtKey.Text;
            // Apply and the strength display turn on at 32 characters, the same minimum that
            // btnApply_Click enforces.
            if (strKey.Length > 31)
            {
                btnApply.IsEnabled = true;
                lblStrength.Visibility = Visibility.Visible;
                lblStrength.Content = (Application.Current.MainWindow as MainWindow).GetStrength(strKey, pbrStrength);
            }
            else
            {
                btnApply.IsEnabled = false;
                lblStrength.Visibility = Visibility.Hidden;
            }
        }

        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnAutoGenerate_Click(object sender, RoutedEventArgs e)
        {
            // Generate a random 32 digit hex key.
            byte[] keyBytes = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(keyBytes);
            }
            string strID;
            strID = BitConverter.ToString(keyBytes).ToLowerInvariant();
            strID = strID.Replace("-", "");
            TxtKey.Text = strID;
  
        }      

    }
}
