/// <summary>
/// WirelessCountryCode.xaml.cs
/// </summary>
///
using System;
using AdvancedSettings.Communication;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XMLParser;

namespace AdvancedSettings.Pages
{
    /// <summary>
    ///  Summary description for WirelessCountryCode.
    ///  
    ///  This class provides the direct implementation for the modification of Country code for Wireless network.
    /// </summary>
    public partial class WirelessCountryCode : Window
    {
        GeneralCapabilitiesXMLParser oCapParser = new GeneralCapabilitiesXMLParser();
        StWirelessNetwork owirelessNw = new StWirelessNetwork();
        public WirelessCountryCode(StWirelessNetwork oWirelessNetwork)
        {
            owirelessNw = oWirelessNetwork;
            InitializeComponent();
            StringBuilder responseQuery = new StringBuilder(65000);
            string Buffer = "";
            JaguarInvoke.GetXML((System.Windows.Application.Current as App).PrinterName, "Get Media", responseQuery, 65000);
            Buffer = responseQuery.ToString();
            string selectedCountryCode = "";
            string[] enabledCountryCodeStrings = null;
            oCapParser.ParseCountryCode(Buffer,ref enabledCountryCodeStrings,ref selectedCountryCode);
            // The array starts as null, so this loop depends on ParseCountryCode assigning it
            // through the ref argument.
            for (int i = 0; i < enabledCountryCodeStrings.Length; i++)
            {
                this.cmbCountryCode.Items.Add(enabledCountryCodeStrings[i]); 
            }
            if (this.cmbCountryCode.Items.Count > 0)
            {
                // This triggers SelectionChanged, which sets the initial state of the Select
                // button.
                this.cmbCountryCode.SelectedIndex = 0; 
            }
        }

        /// <summary>
        /// Handler for SelectionChanged event 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// handler for country code selection change of combo Box control
        private void cmbCountryCode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Select is enabled for any valid entry, including index 0 which the constructor
            // selects; an index of -1 disables it.
            if (this.cmbCountryCode.SelectedIndex < 0)
            {
                this.btnSelect.IsEnabled = false;
                return;
            }
            this.btnSelect.IsEnabled = true;
        }

        /// <summary>
        /// Cancel button panel event hander
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// Click event handler for country code exit button
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Select button event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        // Handler for  select button button request
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            PrinterInterface PrinterInterface = new PrinterInterface((System.Windows.Application.Current as App).PrinterName);
            // An index of -1 means nothing is selected, so the printer is not written.
            if (this.cmbCountryCode.SelectedIndex >= 0)
            {
                string Selstr = (string)this.cmbCountryCode.SelectedValue;
                // The code is stored lowercased using the current culture, and the success message
                // below shows this lowercased form.
                owirelessNw.strCountryCode = CultureInfo.CurrentCulture.TextInfo.ToLower(Selstr);
            }
            else
            {
                return;
            }

            if (PrinterInterface.setWirelessNetworkDetails(owirelessNw))
            {
                // The resource text receives the stored code as its format argument.
                string Entry = string.Format(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_WIRELESSCOUNTRYCODE_SET"), owirelessNw.strCountryCode);
                MessageBox.Show(Entry, (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_WIRELESSCOUNTRYCODE_SET_FAIL"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                this.DialogResult = false;
            }
        }

        /// <summary>
        /// handler for mouse left event of Country code title bar 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {            
            // The window has no system title bar, so this border is the only way to move it.
            // DragMove needs the left button held down, which this event guarantees.
            this.DragMove();
        }

        /// <summary>
        /// Close button clicek event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// Click to close the page
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
