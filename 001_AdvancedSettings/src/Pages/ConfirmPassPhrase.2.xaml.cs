/*
 * Runs a dialog that collects a passphrase of at least 20 characters. The user can show it in a
 * TextBox or hide it in a PasswordBox. Both edit handlers copy the text into strPassword, and the
 * checkbox moves that text between the two controls. After closing, the caller reads
 * strPassPhrase, which is set only by a successful OK click.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AdvancedSettings.Pages
{
    public partial class ConfirmPassPhrase : Window
    {
        /// <summary>
        /// Stays empty if the dialog is closed with the close button.
        /// </summary>
        public string strPassPhrase;
        public string strPassword;

        public ConfirmPassPhrase()
        {
            strPassPhrase = "";
            strPassword = "";
            InitializeComponent();
            btnOK.IsEnabled = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The OK button is only enabled at 20 or more characters. The empty check guards the
            // stored value itself.
            strPassPhrase = strPassword;
            if(strPassPhrase.Length == 0)
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            this.Close();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Copies strPassword into whichever control becomes visible, so the text survives the
        /// toggle, and puts the caret at the end.
        /// </summary>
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
                PwdPassPhrase.Password = strPassword;
                
                // Calls PasswordBox's non-public Select with start equal to the length and a
                // length of 0, which places the caret after the last character.
                PwdPassPhrase.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(PwdPassPhrase,
                    new object[] { PwdPassPhrase.Password.Length, 0 }
                );

                PwdPassPhrase.Focus();
            }
        }

        private void PwdPassPhrase_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Enables OK only at 20 characters or more: 19 keeps it disabled and 20 enables it.
            if (PwdPassPhrase.Password.Length < 20)
                btnOK.IsEnabled = false;
            else
                btnOK.IsEnabled = true;

            strPassword = PwdPassPhrase.Password;
        }

        private void TxtData_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TxtData.Text.Length < 20)
                btnOK.IsEnabled = false;
            else
                btnOK.IsEnabled = true;

            strPassword = TxtData.Text;
        }

    }
}
