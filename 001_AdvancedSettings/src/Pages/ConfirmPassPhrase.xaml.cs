/*
 * Collects a passphrase of at least 20 characters in a dialog that shows it either masked or as
 * plain text. Both input boxes copy their value into strPassword as the user types. The checkbox
 * swaps which box is visible and copies the current value across, so nothing is lost.
 * strPassPhrase is set only when OK accepts a value, so closing the dialog any other way leaves it
 * "".
 */
using System.Windows;
using System.Windows.Controls;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for ConfirmPassPhrase.xaml
    /// </summary>
    public partial class ConfirmPassPhrase : Window
    {
        /// <summary>
        /// Result of the dialog. It stays empty unless btnOK_Click succeeds.
        /// </summary>
        public string strPassPhrase;
        /// <summary>
        /// Live text of whichever input box is visible.
        /// </summary>
        public string strPassword;
        public ConfirmPassPhrase()
        {
            strPassPhrase = "";
            strPassword = "";
            InitializeComponent();
            // OK starts disabled because both boxes are empty. The change handlers enable it once
            // there are 20 characters.
            btnOK.IsEnabled = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            strPassPhrase = strPassword;
            if (strPassPhrase.Length == 0)
            {
                MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            Close();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void titlebar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void chkPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            if (chkPassPhrase.IsChecked == true)
            {
                TxtData.Visibility = Visibility.Visible;
                PwdPassPhrase.Visibility = Visibility.Collapsed;

                TxtData.Text = strPassword;
                TxtData.CaretIndex = TxtData.Text.Length;
                TxtData.Focus();
            }
            else
            {
                TxtData.Visibility = Visibility.Collapsed;
                PwdPassPhrase.Visibility = Visibility.Visible;

                PwdPassPhrase.Password = this.strPassword;
                // PasswordBox has no public caret property, so its non-public Select(start,
                // length) is called through reflection to put the caret after the last character,
                // e.g. Select(24, 0) for a 24-character value.
                PwdPassPhrase.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(PwdPassPhrase, new object[] { PwdPassPhrase.Password.Length, 0 });
                PwdPassPhrase.Focus();
            }
        }

        private void PwdPassPhrase_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // For example, 19 characters keeps OK disabled and 20 enables it.
            if (PwdPassPhrase.Password.Length < 20)
            {
                btnOK.IsEnabled = false;
            }
            else
            {
                btnOK.IsEnabled = true;
            }
            strPassword = PwdPassPhrase.Password;
        }

        private void TxtData_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TxtData.Text.Length < 20)
            {
                btnOK.IsEnabled = false;
            }
            else
            {
                btnOK.IsEnabled = true;
            }
            strPassword = TxtData.Text;
        }
    }
}
