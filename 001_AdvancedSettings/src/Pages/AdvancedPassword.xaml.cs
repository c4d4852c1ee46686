/*
 * A modal password prompt: clicking OK stores the typed text and compares it with a fixed string.
 * A match closes the dialog with a true result, and anything else shows an error and leaves the
 * window open.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for AdvancedPassword.xaml
    /// </summary>
    public partial class AdvancedPassword : Window
    {
        /// <summary>
        /// Set on every OK click, even when the check fails.
        /// </summary>
        public string strPassword = "";

        public AdvancedPassword()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            strPassword = PwdPassword.Password;

            // Empty input gets the same error without comparing.
            if (strPassword.Length > 0)
           {
              if (strPassword.CompareTo("<ADVANCED_SETTINGS_PASSWORD>") == 0)
              {
                   // Setting DialogResult closes the window and returns true from ShowDialog.
                   this.DialogResult = true;
              }
              else
              {
                 string strError = "Please enter a valid password."; 
              
                 // The error caption is the App's PrinterName.
                 MessageBox.Show(strError, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);   
               }
            }
            else
            {
                string strError = "Please enter a valid password.";
                
                MessageBox.Show(strError, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);   
            }
            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Lets the user type without first clicking the box.
            PwdPassword.Focus();
            
        }
    }
}
