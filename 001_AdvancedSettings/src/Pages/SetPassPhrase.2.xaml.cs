namespace AdvancedSettings.Pages
{
    using AdvancedSettings.Communication;
    using AdvancedSettings.Properties;
    using System;
    using System.Collections.Concurrent;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Input;
    using System.Windows.Forms;
    using System.Windows.Media;

    /** @class SetPassPhrase
      * @brief UI logic to set device certificate passphrase
      */
    public partial class SetPassPhrase : System.Windows.Window
    {
        /// <summary>
        /// These hold the text of whichever box is visible. The PasswordBox and TextBox of a field
        /// share one string, so showing or hiding the text never loses input.
        /// </summary>
        public string strCurrentPassword;
        public string strConfirmPassword;

        /// <summary>
        /// Constructor
        /// </summary>
        public SetPassPhrase()
        {
            InitializeComponent();


            // The masked boxes start visible to match the unchecked show-text checkboxes.
            PwdCurrent.Visibility = Visibility.Visible;
            PwdConfirm.Visibility = Visibility.Visible;
            TxtConfirm.Visibility = Visibility.Collapsed;
            TxtCurrent.Visibility = Visibility.Collapsed;

            strCurrentPassword = "";
            strConfirmPassword = "";
            // Apply stays disabled until the new passphrase reaches 20 characters. The confirm
            // field does not affect it.
            btnApply.IsEnabled = false;
            lblStrength.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Click event handler for the cancel button
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Click event handler for the button apply
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // The checks run again here because the button state follows only the first field. The
            // order is: length of the new value, length of the confirm value, then equality.
            if (strCurrentPassword.Length < 20)
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_NEW_PASSPHRASE"), ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (strConfirmPassword.Length < 20)
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_CONFIRM_PASSPHRASE"), ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (strConfirmPassword.CompareTo(strCurrentPassword)!= 0)
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_MISMATCHED_PASSPHRASE"), ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // A return of 1 is success. Any other value shows the save-failed message.
            if (JaguarInvoke.SetPasskey(((App)System.Windows.Application.Current).PrinterName, "", strCurrentPassword) == 1)
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_NEW_PASSPHRASE_CHANGE_SUCCESS"), ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PASSPHRASE_SAVE_FAILED"), ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            ((App)System.Windows.Application.Current).ApplySettings();
            Close();
        }

        /// <summary>
        /// Event handler for Passphrase text change
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        private void PwdCurrent_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (PwdCurrent.Password.Length < 20)
            {
                btnApply.IsEnabled = false;
                lblStrength.Visibility = Visibility.Hidden;
                // GetStrength is handed pbrStrength and is not called below 20 characters, so the
                // bar's background is reset here.
                pbrStrength.Background = Brushes.White;
            }
            else
            {
                btnApply.IsEnabled = true;
                lblStrength.Visibility = Visibility.Visible;
            }

            // This is stored before GetStrength runs so the meter rates the new text.
            strCurrentPassword = PwdCurrent.Password;

            if (PwdCurrent.Password.Length < 20)
            {
                // The label is hidden below 20 characters, so this text is not shown.
                lblStrength.Content = "Weak";
            }
            else
            {
                lblStrength.Content = ((MainWindow)System.Windows.Application.Current.MainWindow).GetStrength(strCurrentPassword, pbrStrength);
            }
        }

        /// <summary>
        /// Event handler for Close Button
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Event handler for passphrase text change
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">TextChanged Event Args</param>
        private void TxtCurrent_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same 20-character rule as PwdCurrent_PasswordChanged, for when the text is shown in
            // clear.
            if (TxtCurrent.Text.Length < 20)
            {
                btnApply.IsEnabled = false;
                lblStrength.Visibility = Visibility.Hidden;
                pbrStrength.Background = Brushes.White;
            }
            else
            {
                btnApply.IsEnabled = true;
                lblStrength.Visibility = Visibility.Visible;
            }

            strCurrentPassword = TxtCurrent.Text;

            if(TxtCurrent.Text.Length < 20)
            {
                lblStrength.Content = "Weak";
            }
            else
            {
                lblStrength.Content = ((MainWindow)System.Windows.Application.Current.MainWindow).GetStrength(strCurrentPassword, pbrStrength);
            }
        }
        
        /// <summary>
        /// Event Handler for Current Passphrase Checkbox
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        private void chkCurrentPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            if (chkCurrentPassPhrase.IsChecked == true)
            {
                TxtCurrent.Visibility = Visibility.Visible;
                PwdCurrent.Visibility = Visibility.Collapsed;
                // Setting Text raises TextChanged, which stores the same string again and
                // recomputes the Apply state and strength.
                TxtCurrent.Text = strCurrentPassword;
            }
            else
            {
                TxtCurrent.Visibility = Visibility.Collapsed;
                PwdCurrent.Visibility = Visibility.Visible;
                // Setting Password raises PasswordChanged, so the Apply state and meter are
                // refreshed from the masked box.
                PwdCurrent.Password = strCurrentPassword;
            }
        }

        /// <summary>
        /// Event Handler for Confirm Passphrase text change
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        private void TxtConfirm_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The confirm field only records its text. Length and match are checked when Apply is
            // clicked.
            strConfirmPassword = TxtConfirm.Text;
        }

        /// <summary>
        /// Event Handler for Confirm Passphrase password change
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        private void PwdConfirm_PasswordChanged(object sender, RoutedEventArgs e)
        {
            strConfirmPassword = PwdConfirm.Password;
        }

        /// <summary>
        /// Event Handler for Confirm Passphrase Checkbox
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        private void chkConfirmPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            if (chkConfirmPassPhrase.IsChecked == true)
            {
                TxtConfirm.Visibility = Visibility.Visible;
                PwdConfirm.Visibility = Visibility.Collapsed;
                TxtConfirm.Text = strConfirmPassword;
            }
            else
            {
                TxtConfirm.Visibility = Visibility.Collapsed;
                PwdConfirm.Visibility = Visibility.Visible;
                PwdConfirm.Password = strConfirmPassword;
            }
        }

        /// <summary>
        /// Event Handler for Title-bar mouse movement events
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // WindowStyle is None, so there is no system title bar. DragMove must be called while
            // the left button is down, which is true inside this handler.
            this.DragMove();
        }
    }
}
