/*
 * Collects a new passphrase twice, with each field switchable between a masked PasswordBox and a
 * plain TextBox, and sends it to the printer through JaguarInvoke.SetPasskey. The two public
 * strings are the shared state. Every box writes into them, and the show/hide check boxes copy
 * them back into whichever box becomes visible. While the new phrase has fewer than 20 characters,
 * Apply stays disabled and the strength label stays hidden. From 20 characters on,
 * MainWindow.GetStrength rates the phrase and paints the bar.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AdvancedSettings.Communication;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for SetPassPhrase.xaml
    /// </summary>
    public partial class SetPassPhrase : Window
    {
        /// <summary>
        /// Holds the new passphrase whichever box is visible, so switching between masked and plain
        /// entry loses nothing.
        /// </summary>
        public string strCurrentPassword;
        public string strConfirmPassword;
        /// <summary>
        /// Starts in the same state the change handlers keep for fewer than 20 characters: masked
        /// boxes showing, Apply disabled and the strength label hidden.
        /// </summary>
        public SetPassPhrase()
        {
            InitializeComponent();
            PwdCurrent.Visibility = System.Windows.Visibility.Visible;
            PwdConfirm.Visibility = System.Windows.Visibility.Visible;
            TxtConfirm.Visibility = System.Windows.Visibility.Collapsed;
            TxtCurrent.Visibility = System.Windows.Visibility.Collapsed;
            strCurrentPassword = "";
            strConfirmPassword = "";
            btnApply.IsEnabled = false;
            lblStrength.Visibility = System.Windows.Visibility.Hidden;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in order, and the first failure shows its message and returns, leaving
            // the window open. A confirm phrase under 20 characters is caught only here, because
            // its change handlers do not gate Apply.
            if (strCurrentPassword.Length < 20)
            {
                MessageBox.Show("Please enter a valid new passphrase.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (strConfirmPassword.Length < 20)
            {
                MessageBox.Show("Please enter a valid confirm passphrase.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // CompareTo returns 0 only when the two strings compare equal, so any other result
            // counts as a mismatch.
            if (strConfirmPassword.CompareTo(strCurrentPassword) != 0)
            {
                MessageBox.Show("Passphrase mismatched. Please enter a valid passphrase and try again", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // An empty string is passed as the previous key. A return of exactly 1 is treated as
            // success, and any other value as failure.
            if (JaguarInvoke.SetPasskey((Application.Current as App).PrinterName, "", strCurrentPassword) == 1)
            {
                MessageBox.Show("New passphrase has been created successfully.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("Failed to create  passphrase.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            (Application.Current as App).ApplySettings();
            // ApplySettings has already run above, whether SetPasskey succeeded or failed, so the
            // window closes in both cases.
            this.Close();
        }

        private void PwdCurrent_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Example: at 19 characters Apply is disabled, the bar background is reset to white
            // and the hidden label is set to Weak. At 20, Apply is enabled and GetStrength fills
            // in the label and the bar.
            if (PwdCurrent.Password.Length < 20)
            {
                btnApply.IsEnabled = false;
                lblStrength.Visibility = System.Windows.Visibility.Hidden;
                pbrStrength.Background = Brushes.White;
            }
            else
            {
                btnApply.IsEnabled = true;
                lblStrength.Visibility = System.Windows.Visibility.Visible;
            }
            // Stored on every change, short input included, so Apply's own length check sees the
            // latest text.
            strCurrentPassword = PwdCurrent.Password;
            
            if(PwdCurrent.Password.Length >= 20)
                lblStrength.Content = (Application.Current.MainWindow as MainWindow).GetStrength(strCurrentPassword,pbrStrength);
            else
                lblStrength.Content = "Weak";
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Repeats the masked handler for the plain-text box, so both views apply the same
        /// 20-character rule.
        /// </summary>
        private void TxtCurrent_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TxtCurrent.Text.Length < 20)
            {
                btnApply.IsEnabled = false;
                lblStrength.Visibility = System.Windows.Visibility.Hidden;
                pbrStrength.Background = Brushes.White;
            }
            else
            {
                btnApply.IsEnabled = true;
                lblStrength.Visibility = System.Windows.Visibility.Visible;
            }
            strCurrentPassword = TxtCurrent.Text;
            if (TxtCurrent.Text.Length >= 20)
                lblStrength.Content = (Application.Current.MainWindow as MainWindow).GetStrength(strCurrentPassword, pbrStrength);
            else
                lblStrength.Content = "Weak";
        }

        private void chkCurrentPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            if (chkCurrentPassPhrase.IsChecked == true)
            {
                TxtCurrent.Visibility = System.Windows.Visibility.Visible;
                PwdCurrent.Visibility = System.Windows.Visibility.Collapsed;

                // Assigning the stored phrase raises this box's change handler, which stores the
                // same value again and refreshes Apply and the strength display.
                TxtCurrent.Text = strCurrentPassword;
            }
            else
            {
                TxtCurrent.Visibility = System.Windows.Visibility.Collapsed;
                PwdCurrent.Visibility = System.Windows.Visibility.Visible;
                PwdCurrent.Password = strCurrentPassword;
            }
        }

        /// <summary>
        /// The confirm field only records its text; nothing here rates it or enables Apply.
        /// </summary>
        private void TxtConfirm_TextChanged(object sender, TextChangedEventArgs e)
        {
            strConfirmPassword = TxtConfirm.Text;
        }

        private void PwdConfirm_PasswordChanged(object sender, RoutedEventArgs e)
        {
            strConfirmPassword = PwdConfirm.Password;
        }

        private void chkConfirmPassPhrase_Click(object sender, RoutedEventArgs e)
        {
             if (chkConfirmPassPhrase.IsChecked == true)
            {
                TxtConfirm.Visibility = System.Windows.Visibility.Visible;
                PwdConfirm.Visibility = System.Windows.Visibility.Collapsed;

                TxtConfirm.Text = strConfirmPassword;
            }
            else
            {
                TxtConfirm.Visibility = System.Windows.Visibility.Collapsed;
                PwdConfirm.Visibility = System.Windows.Visibility.Visible;
                PwdConfirm.Password = strConfirmPassword;
            }
        }

        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
