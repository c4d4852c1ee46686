/*
 * Shows and changes the printer's HTTP and HTTPS web server switches. It also saves a
 * secure-action request to an XML file, sends a response file back to the printer and backs up
 * NVM. Fill_Diagnostics reads the printer's configuration into oConfig, sets the checkboxes,
 * snapshots them into PageControls and then sets bValueFilled. From then on, checkbox events call
 * UpdateApplyBtnStatus, which enables Apply only while a checkbox differs from the snapshot.
 * btnApply_Click copies the checkboxes into oConfig, sends it as a Set Config XML and
 * re-snapshots, so Fill_Diagnostics must have run first.
 */
using AdvancedSettings;
using AdvancedSettings.Communication;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Microsoft.Win32;
using System.Xml;
using XMLParser;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for DiagnosticsPage.xaml
    /// </summary>
    public partial class DiagnosticsPage : Page
    {
        /// <summary>
        /// These labels are added to cmbField in this order, and each combo index selects the same
        /// index in strActions; for example, index 2, "Reset Web Server password", maps to
        /// "web_password_reset".
        /// </summary>
        public const string ZMJ_SECURE_REQNRES_CANPASS_MB = "Reset Printer Passkey";
        public const string ZMJ_SECURE_REQNRES_RESET_OEM_MB = "Reset OEM Code";
        public const string ZMJ_SECURE_REQNRES_RESET_WEBSERVERPASSWORD_MB = "Reset Web Server password";

        /// <summary>
        /// Indexed by cmbField.SelectedIndex in both the save and load handlers, so its order must
        /// match the labels above.
        /// </summary>
        public string[] strActions = { "cancel_printer_passkey", "set_adapt_oem", "web_password_reset" };
        public int nAction = 0;

        /// <summary>
        /// Filled by ParseConfiguration in Fill_Diagnostics and reused by btnApply_Click, so
        /// settings this page does not touch are written back as they were read.
        /// </summary>
        XMLParser.ZMConfiguration oConfig;
        /// <summary>
        /// Snapshot of the checkbox states last read or applied; UpdateApplyBtnStatus compares the
        /// live checkboxes against it.
        /// </summary>
        AdvancedConfigurationControls PageControls;

        /// <summary>
        /// Stays false until Fill_Diagnostics finishes, so the Checked events raised while the
        /// checkboxes are set from the printer cannot enable Apply.
        /// </summary>
        bool bValueFilled;

        public DiagnosticsPage()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - constructor - Enter");
            InitializeComponent();
            nAction = 0;
            // At this point the snapshot holds only the XAML defaults; Fill_Diagnostics replaces
            // it with the printer's values.
            GetPageValues();
            btnApply.IsEnabled = false;
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - constructor - Exit");
        }

        public void GetPageValues()
        {
            PageControls.SelectField = this.cmbField.SelectedIndex;
            // IsChecked is a nullable bool, so comparing with true turns an indeterminate (null)
            // state into false.
            PageControls.HttpWebserver = (chkWebserverHTTP.IsChecked == true);
            PageControls.HttpsWebserver = (chkWebserverHTTPS.IsChecked == true);
        }

        public void UpdateApplyBtnStatus()
        {
            bool bApply = false;

            if (!bValueFilled) return;

            // Either checkbox differing from the snapshot enables Apply; toggling both back to
            // their read values disables it again. SelectField is stored in the snapshot but not
            // compared here.
            if (PageControls.HttpWebserver != (chkWebserverHTTP.IsChecked == true)) bApply = true;
            if (PageControls.HttpsWebserver != (chkWebserverHTTPS.IsChecked == true)) bApply = true;

            btnApply.IsEnabled = bApply;
        }

        public void Fill_Diagnostics()
        {
            // The same capacity, 70240, is passed to GetXML as the buffer size.
            StringBuilder sbOut = new StringBuilder(70240);
            string outputStr = "";
            string fileStr = "";
            ConfigXMLParser oParser = new ConfigXMLParser();

            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - Fill_Diagnostics - Enter");
            cmbField.Items.Clear();

            cmbField.Items.Add(ZMJ_SECURE_REQNRES_CANPASS_MB);
            cmbField.Items.Add(ZMJ_SECURE_REQNRES_RESET_OEM_MB);
            cmbField.Items.Add(ZMJ_SECURE_REQNRES_RESET_WEBSERVERPASSWORD_MB);
            cmbField.SelectedIndex = 0;

            JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Config", sbOut, 70240);

            outputStr = sbOut.ToString();
            // ParseConfiguration fills oConfig from the XML text returned by the printer; fileStr
            // is passed empty.
            oParser.ParseConfiguration(ref oConfig, ref outputStr, ref fileStr);

            if (oConfig.network.httpEnabled == true)
            {
                chkWebserverHTTP.IsChecked = true;
            }
            else
            {
                chkWebserverHTTP.IsChecked = false;
            }
            
            if (oConfig.network.httpsEnabled == true)
            {
                chkWebserverHTTPS.IsChecked = true;
            }
            else
            {
                chkWebserverHTTPS.IsChecked = false;
            }
            
            // The snapshot is taken only after both checkboxes reflect the printer, so the first
            // comparison starts from the printer's values.
            GetPageValues();
            bValueFilled = true;
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - Fill_Diagnostics - Exit");
        }

        private void btnSaveRequest_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - btnSaveRequest_Click - Enter");
            string strAction = (string)cmbField.SelectedItem;
            // Replaces the display label with the action name at the same index, which is what
            // SaveSecureXML receives.
            strAction = strActions[this.cmbField.SelectedIndex];

            SaveFileDialog sDialog = new SaveFileDialog();
            sDialog.DefaultExt = ".xml";
            sDialog.Filter = "XML Files (*.xml)|*.xml";
            sDialog.InitialDirectory = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\";
            
            bool? result = sDialog.ShowDialog();
            if (result == true)
            {
                // A return of 1 counts as success and enables loading a response; any other value
                // only shows the error.
                if (JaguarInvoke.SaveSecureXML(((App)Application.Current).PrinterName, strAction, sDialog.FileName) == 1)
                {
                    MessageBox.Show("Secure action xml saved successfully", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                    btnLoadResponse.IsEnabled = true;
                }
                else
                {
                    MessageBox.Show("Failed to save secure action xml", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - btnSaveRequest_Click - Exit");
        }

        /// <summary>
        /// Returns the text of the first child of a root element named "action"; for example,
        /// "&lt;action&gt;set_adapt_oem&lt;/action&gt;" gives "set_adapt_oem". It returns "" for
        /// empty input, unparseable XML, another root name, or an action whose first child has no
        /// text value, such as a nested element.
        /// </summary>
        public string GetActionNameFromXML(string strXML)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - GetActionNameFromXML - Enter");
            string strAct = "";
            if (strXML.Length == 0) return ("");
	        XmlReader reader = XmlReader.Create(new System.IO.StringReader(strXML));
            XmlDocument xmlXMLDoc = new XmlDocument();
            try
            {
                // A parse failure is reported to callers as an empty action name instead of an
                // exception.
                xmlXMLDoc.Load(reader);
            }
            catch (Exception)
            {
                return ("");
            }
            XmlNode root = xmlXMLDoc.DocumentElement.SelectSingleNode("/action");
            if (root != null && root.FirstChild != null && root.FirstChild.Value != null)
            {
                strAct = root.FirstChild.Value;
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - GetActionNameFromXML - Exit");

            return strAct;
        }

        private void btnLoadResponse_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - btnLoadResponse_Click - Enter");
            string strXML = "";
            nAction = 0;
            
            OpenFileDialog oDialog = new OpenFileDialog();
            oDialog.DefaultExt = ".xml";
            oDialog.Filter = "XML Files (*.xml)|*.xml";
            oDialog.InitialDirectory = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\";
            
            bool? result = oDialog.ShowDialog();
            if (result == true)
            {
                StreamReader objReader = new StreamReader(oDialog.FileName);
                strXML = objReader.ReadToEnd();
                objReader.Close();
            }
            
            // If the dialog was cancelled, strXML is still "", so this path shows "Invalid XML".
            // Only a non-empty action name is required; it is not matched against the combo
            // selection.
            if (GetActionNameFromXML(strXML).Length == 0)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - btnLoadResponse_Click - Exit -1");
                MessageBox.Show("Invalid XML", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            string strAction = strActions[this.cmbField.SelectedIndex];

            // Disabled before the send and regardless of its outcome, so another request has to be
            // saved before another response can be loaded.
            btnLoadResponse.IsEnabled = false;

            // Sends the whole file text and its length; only a return of 1 gets a message, any
            // other result ends silently.
            if (JaguarInvoke.ZMWSendResponse(((App)Application.Current).PrinterName, strXML, strXML.Length, 1) == 1)
            {
                MessageBox.Show("Response sent to printer successfully", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - btnLoadResponse_Click - Exit -3");
            }
        }

        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            // Resets only the action selection; the web server checkboxes and Apply state are left
            // unchanged.
            cmbField.SelectedIndex = 0;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            string xmlOut = "";
            string fileStr = "";
            
            // Writes both checkbox states into the configuration read by Fill_Diagnostics before
            // composing the Set Config XML.
            if (chkWebserverHTTP.IsChecked == true)
            {
                oConfig.network.httpEnabled = true;
            }
            else
            {
                oConfig.network.httpEnabled = false;
            }

            if (chkWebserverHTTPS.IsChecked == true)
            {
                oConfig.network.httpsEnabled = true;
            }
            else
            {
                oConfig.network.httpsEnabled = false;
            }
            
            ConfigXMLWriter oWriter = new ConfigXMLWriter(false);
            // Composes the ethernet section from the whole oConfig, so the other network values
            // come from the last read.
            oWriter.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SC_ethernet, ref xmlOut, ref fileStr);
            JaguarInvoke.OutputDebugString(xmlOut);
            // A return of 0 from SetXML means the printer did not accept the configuration.
            if (JaguarInvoke.SetXML(((App)Application.Current).PrinterName, "Set Config", xmlOut, xmlOut.Length) == 0)
            {
                MessageBox.Show("Failed to save settings to printer.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                MessageBox.Show("Webserver settings have been saved successfully.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            
            ((App)Application.Current).ApplySettings();

            // Re-snapshots and disables Apply whether or not SetXML succeeded, so a failed save no
            // longer counts as a pending change.
            GetPageValues();
            btnApply.IsEnabled = false;
        }

        private void cmbField_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo and text changes re-run the check, but it compares only the two web server
            // checkboxes.
            UpdateApplyBtnStatus();
        }

        private void txtNewValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkDecrement_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkPowerUp_Checked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void btnBackupNVM_Click(object sender, RoutedEventArgs e)
        {
            // A return of 1 from BackupPrinterNVM means the backup succeeded; any other value
            // shows the failure message.
            if (JaguarInvoke.BackupPrinterNVM(((App)Application.Current).PrinterName) == 1)
            {
                MessageBox.Show("NVM settings have been saved successfully.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else
            {
                MessageBox.Show("Failed to save NVM settings.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Click does nothing; state changes are handled through the Checked handler below.
        /// </summary>
        private void chkWebserverHTTP_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void chkWebserverHTTP_Checked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkWebserverHTTPS_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void chkWebserverHTTPS_Checked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Returns true on every path. When Apply is enabled, it asks whether to apply. Cancel just
        /// disables Apply and leaves the checkboxes as they are, while OK applies the changes to
        /// the printer.
        /// </summary>
        public bool NotifyChanges()
        {
            bool result = true;
            
            if(btnApply.IsEnabled == true)
            {
                bool? res = (MessageBox.Show("Do you want to apply the changes?", ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK);
                if(res != true)
                {
                    btnApply.IsEnabled = false;
                    return result;
                }
                else
                {                
                    // btnApply_Click reads neither sender nor its event arguments, so null is
                    // passed for the latter.
                    btnApply_Click(this, null);
                }
            }
            return result;
        }
    }
}
