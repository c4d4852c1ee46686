/*
 * A WPF dialog collects the current, new and confirmation passphrases for the application's
 * printer. Each passphrase has a TextBox and a PasswordBox, and a checkbox switches between
 * visible and masked entry. The change handlers copy whichever control is in use into three string
 * fields, and both the Apply handler and the checkbox toggles read those fields. The
 * new-passphrase handlers enable Apply and show a strength rating once the text reaches 20
 * characters. Apply checks all three lengths and that the new and confirm values match, then
 * passes the printer name and both passphrases to JaguarInvoke.SetPasskey.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Resources;
using System.Resources;

using AdvancedSettings.Communication;
namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for PassPhrase.xaml
    /// </summary>
    public partial class PassPhrase : Window
    {
        public Boolean m_bEnablePassphrase;
        /// <summary>
        /// These three fields hold the latest text from the TextBox or PasswordBox of each pair,
        /// since both controls write to the same field; switching between visible and masked entry
        /// therefore keeps the value.
        /// </summary>
        public String strCurrentPassPhrase;
        public String strNewPassPhrase;
        public String strConfirmPassPhrase;

        public PassPhrase(Boolean bEnablePassphrase)
        {
            m_bEnablePassphrase = bEnablePassphrase;
            InitializeComponent();

            // Starting as empty strings lets Apply read Length before anything is typed; an
            // untouched field has length 0 and fails the 20-character check.
            strCurrentPassPhrase = "";
            strNewPassPhrase = "";
            strConfirmPassPhrase = "";
            // Apply stays disabled until the new passphrase reaches 20 characters in one of the
            // new-passphrase handlers.
            btnApply.IsEnabled = false;
            lblStrength.Visibility = Visibility.Hidden;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in a fixed order: current, new, then confirm, each needing at least
            // 20 characters. Only the first failure is shown. For example, a 19-character current
            // passphrase stops here even if the other two are valid.
            if (strCurrentPassPhrase.Length < 20)
            {
                MessageBox.Show("Please enter a valid current passphrase.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (strNewPassPhrase.Length < 20)
            {
                MessageBox.Show("Please enter a valid new passphrase.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (strConfirmPassPhrase.Length < 20)
            {
                MessageBox.Show("Please enter a valid confirm passphrase.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Any nonzero CompareTo result counts as a mismatch, so the two entries must compare
            // as equal.
            if (strNewPassPhrase.CompareTo(strConfirmPassPhrase) != 0)
            {
                MessageBox.Show("Passphrase mismatched. Please enter a valid pass-phrase and try again", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // A return value of exactly 1 counts as success and closes the dialog. Any other value
            // shows the failure box and leaves the dialog open for a retry. The App's
            // ApplySettings runs after both outcomes.
            if (JaguarInvoke.SetPasskey((Application.Current as App).PrinterName, strCurrentPassPhrase, strNewPassPhrase) == 1)
            {
                MessageBox.Show("New passphrase has been changed successfully.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                Close();
            }
            else
            {
                MessageBox.Show("Failed to save  passphrase.",
                    (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);

            }


            ((App)(Application.Current)).ApplySettings();
        }

        private void TxtCurrent_TextChanged(object sender, TextChangedEventArgs e)
        {
            strCurrentPassPhrase = TxtCurrent.Text;
        }

        /// <summary>
        /// Masked entry writes the same field as TxtCurrent, so whichever control was edited last
        /// supplies the value.
        /// </summary>
        private void PwdCurrent_PasswordChanged(object sender, RoutedEventArgs e)
        {
            strCurrentPassPhrase = PwdCurrent.Password;
        }

        private void TxtConfirm_TextChanged(object sender, TextChangedEventArgs e)
        {
            strConfirmPassPhrase = TxtConfirm.Text;
        }

        private void PwdConfirm_PasswordChanged(object sender, RoutedEventArgs e)
        {
            strConfirmPassPhrase = PwdConfirm.Password;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void TxtNew_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The Apply button and strength label follow the length. At 19 characters both are
            // off; at 20 Apply is enabled and the label is shown.
            if (TxtNew.Text.Length < 20)
            {
                btnApply.IsEnabled = false;
                lblStrength.Visibility = Visibility.Hidden;
            }
            else
            {
                btnApply.IsEnabled = true;
                lblStrength.Visibility = Visibility.Visible;
            }

            strNewPassPhrase = TxtNew.Text;
            if (TxtNew.Text.Length >= 20)
            {
                // GetStrength on the main window receives the progress bar and returns the label's
                // content. This assumes Application.Current.MainWindow is a MainWindow.
                lblStrength.Content = (Application.Current.MainWindow as MainWindow).GetStrength(strNewPassPhrase, pbrStrength);
            }
               
        }

        private void PwdNew_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // This handler repeats the TxtNew logic for masked entry and gates on PwdNew.Password
            // instead.
            if (PwdNew.Password.Length < 20)
            {
                btnApply.IsEnabled = false;
                lblStrength.Visibility = Visibility.Hidden;
            }
            else
            {
                btnApply.IsEnabled = true;
                lblStrength.Visibility = Visibility.Visible;
            }

            strNewPassPhrase = PwdNew.Password;
            if (PwdNew.Password.Length >= 20)
            {
                lblStrength.Content = (Application.Current.MainWindow as MainWindow).GetStrength(strNewPassPhrase, pbrStrength);
            }
        }

        private void chkNewPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            // When the checkbox shows plain text, the stored value is copied into the TextBox;
            // when it hides it, the value goes into the PasswordBox. Either assignment raises that
            // control's change handler, which writes the same value back and re-runs the
            // 20-character gating.
            if (chkNewPassPhrase.IsChecked == true)
            {
                TxtNew.Visibility = Visibility.Visible;
                PwdNew.Visibility = Visibility.Collapsed;

                TxtNew.Text = strNewPassPhrase;
            }
            else
            {
                TxtNew.Visibility = Visibility.Collapsed;
                PwdNew.Visibility = Visibility.Visible;

                PwdNew.Password = strNewPassPhrase;
            }
        }

        private void chkConfirmPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            // This toggle works the same way as the new-passphrase toggle, using the stored
            // confirm value.
            if (chkConfirmPassPhrase.IsChecked == true)
            {
                TxtConfirm.Visibility = Visibility.Visible;
                PwdConfirm.Visibility = Visibility.Collapsed;

                TxtConfirm.Text = strConfirmPassPhrase;
            }
            else
            {
                TxtConfirm.Visibility = Visibility.Collapsed;
                PwdConfirm.Visibility = Visibility.Visible;

                PwdConfirm.Password = strConfirmPassPhrase;
            }
        }

        private void chkCurrentPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            // This toggle works the same way as the new-passphrase toggle, using the stored
            // current value.
            if (chkCurrentPassPhrase.IsChecked == true)
            {
                TxtCurrent.Visibility = Visibility.Visible;
                PwdCurrent.Visibility = Visibility.Collapsed;

                TxtCurrent.Text = strCurrentPassPhrase;
            }
            else
            {
                TxtCurrent.Visibility = Visibility.Collapsed;
                PwdCurrent.Visibility = Visibility.Visible;

                PwdCurrent.Password = strCurrentPassPhrase;
            }
        }

        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void chkCurrentPassPhrase_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
