/*
 * Lets the user type or generate a hexadecimal data encryption key and saves it to the printer
 * under the passphrase passed to the constructor. Each edit copies the text into strKey. At 32
 * characters Apply is enabled and a strength rating from MainWindow is shown. Apply checks the
 * length again and that the key is hex only, then calls JaguarInvoke.SetEncryptionKey and reports
 * the result. It then closes and calls App.ApplySettings whether or not the save succeeded.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

using AdvancedSettings.Communication;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for DataEncryption.xaml
    /// </summary>
    public partial class DataEncryption : Window
    {
        /// <summary>
        /// Current key text, copied from TxtKey on each change.
        /// </summary>
        public string strKey;
        private string strPassphrase;
        public DataEncryption(string _passkey)
        {
            InitializeComponent();
            strKey = "";
            strPassphrase = _passkey;
            lblStrength.Visibility = Visibility.Hidden;
            btnApply.IsEnabled = false;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public bool OnlyHexInString(string test)
        {
            // Matches only when the whole string is hex digits: "0F3a" passes, while "0F3g" and
            // the empty string fail.
            return Regex.IsMatch(test, @"\A\b[0-9a-fA-F]+\b\Z");
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Repeats the 32-character minimum from TxtKey_TextChanged. Keys longer than 32
            // characters are still accepted.
            if (strKey.Length < 32)
            {
                MessageBox.Show("Please enter a valid data encryption key.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (OnlyHexInString(strKey) == false)
            {
                MessageBox.Show("Please enter a valid data encryption key.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // A return value of 1 counts as success, and any other value as failure.
            if (JaguarInvoke.SetEncryptionKey((Application.Current as App).PrinterName, strPassphrase, this.strKey) == 1)
            {
                MessageBox.Show("Data encryption key has been saved successfully.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("Failed to save data encryption key.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            Close();
            (Application.Current as App).ApplySettings();
        }

        private void TxtKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            strKey = TxtKey.Text;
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

        private void titlebar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnAutoGenerate_Click(object sender, RoutedEventArgs e)
        {
            // 16 bytes give 32 hex characters, exactly the minimum key length.
            byte[] keyBytes = new byte[16];
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(keyBytes);
            }
            // BitConverter yields pairs such as "3F-A0-…", which is 47 characters for 16 bytes.
            // Removing the hyphens leaves 32 uppercase hex digits.
            string strg = BitConverter.ToString(keyBytes);
            strg = strg.Replace("-", "");
            // Setting the text fires TxtKey_TextChanged, which enables Apply and shows the
            // strength.
            TxtKey.Text = strg;
        }
    }
}
