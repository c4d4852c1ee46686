/*
 * Lets the user change a printer passphrase from a dialog window. Each of the three passphrase
 * fields has a plain text box and a masked password box, and their change handlers copy what the
 * user types into three string fields that the rest of the window reads. Clicking a checkbox swaps
 * which control of the pair is shown and copies the stored string into it, so typed text survives
 * the switch. The new-passphrase handlers enable Apply and show a strength rating once 20
 * characters are reached. Apply checks lengths and equality, then calls SetPasskey with the
 * printer name taken from the application object.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml.Serialization;
using AdvancedSettings.Common;
using AdvancedSettings.Communication;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for PassPhrase.xaml
    /// </summary>
    public partial class PassPhrase : Window
    {
        /// <summary>
        /// Stored from the constructor argument; nothing else in this class reads it.
        /// </summary>
        public bool m_bEnablePassphrase;
        /// <summary>
        /// Each holds the latest text from whichever control of its pair was edited last. They
        /// start empty, so the Length checks in Apply never see null.
        /// </summary>
        public String strCurrentPassPhrase;
        public String strNewPassPhrase;
        public String strConfirmPassPhrase;

        /// <summary>
        /// Apply starts disabled and the strength label hidden, which matches an empty new
        /// passphrase. InitializeComponent must run before these controls are touched.
        /// </summary>
        public PassPhrase(bool bEnablePassphrase)
        {
            this.m_bEnablePassphrase = bEnablePassphrase;
            InitializeComponent();
            strCurrentPassPhrase = "";
            strNewPassPhrase = "";
            strConfirmPassPhrase = "";
            btnApply.IsEnabled = false;
            lblStrength.Visibility = Visibility.Hidden;

        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The checks run in order and stop at the first failure: current, new and confirm must
        /// each be at least 20 characters, then new must equal confirm. For example, a 19-character
        /// current passphrase shows the current-passphrase error even if the other two are valid.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (strCurrentPassPhrase.Length < 20)
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_CURRENT_PASSPHRASE"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (strNewPassPhrase.Length < 20 )
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_NEW_PASSPHRASE"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (strConfirmPassPhrase.Length < 20)
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_CONFIRM_PASSPHRASE"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // CompareTo returns 0 only when the strings compare equal under the current culture.
            if (strNewPassPhrase.CompareTo(strConfirmPassPhrase) != 0)
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_MISMATCHED_PASSPHRASE"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // A return value of 1 counts as success. Any other value shows the save-failed message
            // and leaves the window open for another try.
            if (JaguarInvoke.SetPasskey(((App)Application.Current).PrinterName, strCurrentPassPhrase, strNewPassPhrase) == 1)
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_NEW_PASSPHRASE_CHANGE_SUCCESS"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                this.Close();
            }
            else
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_MSG_PASSPHRASE_SAVE_FAILED"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            ((App)Application.Current).ApplySettings();
        }
       
        /// <summary>
        /// Each of these handlers updates only the field for its own control. The hidden control of
        /// the pair is refreshed only when its checkbox is clicked.
        /// </summary>
        private void TxtCurrent_TextChanged(object sender, TextChangedEventArgs e)
        {
            strCurrentPassPhrase = TxtCurrent.Text;
        }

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
            DragMove();
        }
        
        /// <summary>
        /// The 20-character threshold matches the Apply check. Below it, Apply is disabled and the
        /// strength label hidden. At 20 or more, Apply is enabled and the main window's GetStrength
        /// fills the label and the progress bar. The main window must be a MainWindow, or the cast
        /// throws.
        /// </summary>
        private void TxtNew_TextChanged(object sender, TextChangedEventArgs e)
        {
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
            // Stored before the strength call, so the rating uses the current text.
            strNewPassPhrase = TxtNew.Text;
            if (TxtNew.Text.Length >= 20)
            {
                lblStrength.Content = ((MainWindow)Application.Current.MainWindow).GetStrength(strNewPassPhrase, pbrStrength);
            }
        }

        /// <summary>
        /// Same rules as the text-box handler, applied to the masked box.
        /// </summary>
        private void PwdNew_PasswordChanged(object sender, RoutedEventArgs e)
        {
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
                lblStrength.Content = ((MainWindow)Application.Current.MainWindow).GetStrength(strNewPassPhrase, pbrStrength);
            }
        }

        /// <summary>
        /// Checked shows the plain text box; unchecked shows the password box. Assigning the stored
        /// string to the newly visible control can raise its change handler, which writes the same
        /// value back and re-evaluates the Apply button.
        /// </summary>
        private void chkNewPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and the first test alone already rules out both null
            // and false.
            if (chkNewPassPhrase.IsChecked == true && chkNewPassPhrase.IsChecked != null)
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

        /// <summary>
        /// Same switching as for the new passphrase, applied to the confirm pair; no strength
        /// rating is involved here.
        /// </summary>
        private void chkConfirmPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            if (chkConfirmPassPhrase.IsChecked == true && chkConfirmPassPhrase.IsChecked != null)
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

        /// <summary>
        /// Same switching, applied to the current passphrase pair.
        /// </summary>
        private void chkCurrentPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            if (chkCurrentPassPhrase.IsChecked == true && chkCurrentPassPhrase.IsChecked != null)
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

        /// <summary>
        /// Lets the window be dragged by its title bar, while Window_MouseDown does the same for
        /// the whole window.
        /// </summary>
        private void titlebar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Does nothing; the click handler above does the switching for this checkbox.
        /// </summary>
        private void chkCurrentPassPhrase_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
