namespace AdvancedSettings.Pages
{
    using AdvancedSettings.Communication;
    using AdvancedSettings.Properties;
    using System.Collections.Concurrent;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using XMLParser;


    /** @class turnOffPasskey
      * @brief Dialog Box to confirm passkey removal
      */
    public partial class turnOffPasskey : System.Windows.Window
    {
        public string strPassPhrase;
        /// <summary>
        /// Constructor
        /// </summary>
        public turnOffPasskey()
        {
            // Starts empty so Turn Off with no input fails the length check.
            strPassPhrase = "";
            InitializeComponent();
        }

        /// <summary>
        /// Checkbox click event handler
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">Route event argument</param>
        private void chkCurrentPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            if (chkCurrentPassPhrase.IsChecked == true)
            {
                // The text is copied in before the box is shown so it opens with the current
                // value. This raises TextChanged, which stores the same string.
                TxtPassPhrase.Text = strPassPhrase;
                TxtPassPhrase.Visibility=Visibility.Visible;
                PwdPassPhrase.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Setting Password raises PasswordChanged, which stores the same string again.
                PwdPassPhrase.Password = strPassPhrase;
                TxtPassPhrase.Visibility = Visibility.Collapsed;
                PwdPassPhrase.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Passphrase textchange event handler
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">Text changed event argument</param>
        private void TxtPassPhrase_TextChanged(object sender, TextChangedEventArgs e)
        {
            strPassPhrase = TxtPassPhrase.Text;
        }

        /// <summary>
        /// Password changed event handler
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">Route event argument</param>
        private void PwdPassPhrase_PasswordChanged(object sender, RoutedEventArgs e)
        {
            strPassPhrase = PwdPassPhrase.Password;
        }

        /// <summary>
        /// Click event handler
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">Route event argument</param>
        private void btnTurnOff_Click(object sender, RoutedEventArgs e)
        {
            // Same 20-character minimum as when the passphrase is set. Only the length is checked
            // here. The text stays in strPassPhrase after the dialog closes.
            if(strPassPhrase.Length < 20)
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            this.Close();
        }

        /// <summary>
        /// Event handler for dialog box cancel button
        /// </summary>
        /// <param name="sender">event sender </param>
        /// <param name="e">Route Event argument </param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The title-bar close button also routes here, so both ways of backing out leave
            // strPassPhrase empty.
            strPassPhrase = "";
            this.Close();
        }

        /// <summary>
        /// Event Handler for Title-bar mouse movement events
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
