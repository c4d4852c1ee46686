/*
 * Collects a data encryption key and sends it to the current printer, together with the passkey
 * given to the constructor. Typing copies TxtKey into strKey, and from 32 characters on this
 * enables Apply and shows a strength rating. Auto-generate fills TxtKey, so the same handler runs.
 * Apply checks the key again before calling SetEncryptionKey, then closes the dialog and applies
 * the app settings.
 */
namespace AdvancedSettings.Pages
{
    using System;
    using System.Windows;

    /// <summary>
    /// Interaction logic for DataEncryption.xaml
    /// </summary>
    public partial class DataEncryption : Window
    {
        /// <summary>
        /// Starts empty, so Apply rejects the key until text is typed or generated.
        /// </summary>
        public string strKey;
        string strPassphrase;

        public DataEncryption(string _passkey)
        {
            this.InitializeComponent();
            this.strKey = "";
            this.strPassphrase = _passkey;
            this.lblStrength.Visibility = System.Windows.Visibility.Hidden;
            btnApply.IsEnabled = false;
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
            // The whole string must be one run of hex digits: "0a1B" passes, while "12 34" and ""
            // fail; \Z also allows one trailing newline.
            return System.Text.RegularExpressions.Regex.IsMatch(test, @"\A\b[0-9a-fA-F]+\b\Z");
        }
        
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Apply is only enabled from 32 characters, but length and content are checked again
            // here; either failure shows the same message and leaves the dialog open.
            if (strKey.Length < 32)
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_ENTER_DATA_ENC_KEY, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (OnlyHexInString(strKey) == false)
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_ENTER_DATA_ENC_KEY, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Only a return of 1 counts as saved; either way the dialog closes and the settings
            // are applied.
            if (AdvancedSettings.Communication.JaguarInvoke.SetEncryptionKey((Application.Current as App).PrinterName, strPassphrase, strKey) == 1)
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_DATA_ENC_KEY_SAVE_SUCCESS, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            else
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_DATA_ENC_KEY_SAVE_FAILED, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            this.Close();
            (Application.Current as App).ApplySettings();
        }

        private void TxtKey_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            strKey = TxtKey.Text;
            // More than 31 means 32 or more, the same bound Apply checks; GetStrength also
            // receives the progress bar.
            if (strKey.Length > 31)
            {
                btnApply.IsEnabled = true;
                lblStrength.Visibility = System.Windows.Visibility.Visible;
                lblStrength.Content = (Application.Current.MainWindow as MainWindow).GetStrength(strKey, pbrStrength);
            }
            else
            {
                btnApply.IsEnabled = false;
                lblStrength.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void titlebar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnAutoGenerate_Click(object sender, RoutedEventArgs e)
        {
            Guid newIUD = new Guid();
            newIUD = Guid.NewGuid();
            string strVal = newIUD.ToString();
            // A GUID string is 36 characters with four hyphens; dropping them leaves exactly 32
            // lowercase hex digits, which passes both Apply checks.
            strVal = strVal.Replace("-","");
            TxtKey.Text = strVal;
        }
    }
}
