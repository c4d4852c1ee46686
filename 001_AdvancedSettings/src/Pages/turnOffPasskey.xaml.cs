/*
 * Asks for the current passphrase, masked or shown in plain text, and keeps it in a public string.
 * Turn Off closes the window only once the string holds at least 20 characters. Cancel empties it
 * before closing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for turnOffPasskey.xaml
    /// </summary>
    public partial class turnOffPasskey : Window
    {
        /// <summary>
        /// Both boxes write here, and the check box copies it into whichever box it reveals.
        /// </summary>
        public string strPassPhrase;
        public turnOffPasskey()
        {
            // Set before InitializeComponent, so the field is never null when Turn Off measures
            // its length.
            strPassPhrase = "";
            InitializeComponent();
        }

        private void chkCurrentPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            if (chkCurrentPassPhrase.IsChecked == true)
            {
                TxtPassPhrase.Text = strPassPhrase;
                TxtPassPhrase.Visibility = System.Windows.Visibility.Visible;
                PwdPassPhrase.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                PwdPassPhrase.Password = strPassPhrase;
                TxtPassPhrase.Visibility = System.Windows.Visibility.Collapsed;
                PwdPassPhrase.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void TxtPassPhrase_TextChanged(object sender, TextChangedEventArgs e)
        {
            strPassPhrase = TxtPassPhrase.Text;
        }

        private void PwdPassPhrase_PasswordChanged(object sender, RoutedEventArgs e)
        {
            strPassPhrase = PwdPassPhrase.Password;
        }

        private void btnTurnOff_Click(object sender, RoutedEventArgs e)
        {
            // Example: with 19 characters the error shows and the window stays open. With 20 or
            // more the window closes and the phrase stays in the field.
            if (strPassPhrase.Length < 20)
            {
                MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
           
            // Cleared so that a cancelled dialog leaves no phrase behind in the public field.
            strPassPhrase = "";
            this.Close();
        }

        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
