/*
 * Drives a two-step secure request for the current printer, sends back its parsed configuration
 * and backs up its NVM. Fill_Diagnostics puts the two request choices into cmbField and parses the
 * printer's configuration XML into oConfig, which Apply later serializes and sends with SetXML.
 * Save Request maps the selected index through strActions to an action name and writes a request
 * file. On success it enables Load Response, which reads a response file, checks that its root is
 * an action element with text, and forwards the whole file to the printer.
 */
namespace AdvancedSettings.Pages
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using AdvancedSettings.Communication;
    using XMLParser;
    using System.Text;
    using System.IO;
    using Microsoft.Win32;
    using System.Xml;

    /// <summary>
    /// Interaction logic for DiagnosticsPage.xaml
    /// </summary>
    public partial class DiagnosticsPage : Page
    {
        public const String ZMJ_SECURE_REQNRES_CANPASS_MB = "Reset Printer Passkey";
        public const String ZMJ_SECURE_REQNRES_RESET_OEM_MB = "Reset OEM Code";

        /// <summary>
        /// Indexed by cmbField.SelectedIndex, so the order must match the items Fill_Diagnostics
        /// adds: index 0 passkey, index 1 OEM.
        /// </summary>
        public string[] strActions = { "cancel_printer_passkey", "set_adapt_oem" };
        public int nAction = 0;
        AdvancedConfigurationControls PageControls;
        /// <summary>
        /// Holds its default until Fill_Diagnostics parses the printer configuration into it;
        /// btnApply_Click serializes this same object.
        /// </summary>
        ZMConfiguration oConfig = default(ZMConfiguration);
        bool bValueFilled = false;

        public DiagnosticsPage()
        {            
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - constructor - Enter");

            InitializeComponent();
            nAction = 0;
            // Runs before Fill_Diagnostics fills cmbField, so the stored selection is -1, the WPF
            // index for an empty ComboBox.
            GetPageValues();
            btnApply.IsEnabled = false;
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - constructor - Exit");
        }

        public void GetPageValues()
        {
            PageControls.SelectField = cmbField.SelectedIndex;            
        }

        public void UpdateApplyBtnStatus()
        {
        }

        public void Fill_Diagnostics()
        {
            // The buffer capacity and the length passed to GetXML are both 70240, so they must
            // change together.
            StringBuilder pXMLString = new StringBuilder(70240);
            string strXML = "", sIPAddress="";
            ConfigXMLParser oParser = new ConfigXMLParser();

            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - Fill_Diagnostics - Enter");
            // Clearing first keeps repeated calls from duplicating the items, and selecting index
            // 0 gives the request handlers a valid strActions index.
            cmbField.Items.Clear();
            cmbField.Items.Add(AdvancedSettings.Properties.Resources.IDS_SEC_PASSKEY);
            cmbField.Items.Add(AdvancedSettings.Properties.Resources.IDS_SEC_OEM);
            cmbField.SelectedIndex = 0;
            JaguarInvoke.GetXML((Application.Current as App).PrinterName, "Get Config", pXMLString, 70240);
            strXML = pXMLString.ToString();
            // Fills oConfig from the returned XML; the parser also writes sIPAddress.
            oParser.ParseConfiguration(ref oConfig, ref strXML, ref sIPAddress);

            GetPageValues();
            bValueFilled = true;
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - Fill_Diagnostics - Exit");
        }

        private void btnSaveRequest_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - btnSaveRequest_Click - Enter");

            String strXML;
            strXML = (string)cmbField.SelectedItem;
            // The request carries the action name chosen by index: selecting the OEM item gives
            // "set_adapt_oem".
            strXML = strActions[cmbField.SelectedIndex];
            
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = ".xml"; // Default file extension
            dlg.Filter = "XML Files (*.xml)|*.xml"; // Filter files by extension
            // Starts in a folder under the all-users profile directory, the same one Load Response
            // opens.
            dlg.InitialDirectory = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + (@"\ZC Printer Drivers\Config\");
            bool? result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // A return of 1 means the request file was written, and only then is Load Response
                // enabled, so a response can follow.
                if (JaguarInvoke.SaveSecureXML((Application.Current as App).PrinterName, strXML, dlg.FileName) == 1)
                {
                    MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_SECURE_ACTION_XML_SAVE_SUCCESS, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                    btnLoadResponse.IsEnabled = true;
                }
                else
                    MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_SECURE_ACTION_XML_SAVE_FAILED, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - btnSaveRequest_Click - Exit");
        }

        public string GetActionNameFromXML(string strXML)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - GetActionNameFromXML - Enter");
            String strAction = "";
            // Empty input, such as after a cancelled open dialog, and XML that fails to load both
            // return "", which the caller reports as invalid.
            if (strXML.Length == 0)
                return "";

            XmlReader reader = XmlReader.Create(new StringReader(strXML));

            XmlDocument m_xmld = new XmlDocument();
            /*begining parsing the xml*/ 
            try
            {
               m_xmld.Load(reader); 
            }
            catch (Exception) 
            {
                return "";
            }
            
            // The absolute path /action matches only a root element named action. For
            // <action>set_adapt_oem</action> the first child is a text node, and its value is
            // returned; if there is no action root or its first child is an element, the result
            // stays "".
            XmlNode node = m_xmld.DocumentElement.SelectSingleNode("/action");

            if (node != null && node.FirstChild != null && node.FirstChild.Value != null)
            {
                strAction = node.FirstChild.Value;
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - GetActionNameFromXML - Exit");
            return strAction;
        }

        private void btnLoadResponse_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - btnLoadResponse_Click - Enter");
            string xmlresponse = "";
            this.nAction = 0;
            // Configure open file dialog box
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".xml"; // Default file extension
            dlg.Filter = "XML Files (*.xml)|*.xml"; // Filter files by extension
            dlg.InitialDirectory = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + (@"\ZC Printer Drivers\Config\");
            bool? result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                // Reads the whole file as text, and this same string is both checked and sent.
                StreamReader reader = new StreamReader(dlg.FileName);
                xmlresponse = reader.ReadToEnd();
                reader.Close();
            }
            string strXML = GetActionNameFromXML(xmlresponse);

            // Also reached when the dialog is cancelled, because xmlresponse is still empty.
            if (strXML.Length == 0)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - btnLoadResponse_Click - Exit -1");
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_XML_INVALID, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            strXML = strActions[(int)cmbField.SelectedIndex];
        
            // Disabled before sending, and only a successful Save Request enables it again.
            btnLoadResponse.IsEnabled = false;
            // Sends the full file contents with its character length; only a result of 1 shows a
            // message.
            if (JaguarInvoke.ZMWSendResponse((Application.Current as App).PrinterName, xmlresponse, xmlresponse.Length, 1) == 1)
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_RESPONSE_SENT_PRINTER_SUCCESS, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                JaguarInvoke.OutputDebugString("AdvancedSettings - DiagnosticsPage - btnLoadResponse_Click - Exit -3");
            }
        }

        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {           
            // Restoring defaults only selects the first action again.
            cmbField.SelectedIndex = 0;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {            
            (Application.Current.MainWindow as MainWindow).Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            String strRender = "", strIP="";
            ConfigXMLWriter oWriter = new ConfigXMLWriter(false);
            // Serializes oConfig as config type eCTD into strRender; the writer also fills strIP.
            oWriter.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.eCTD, ref strRender, ref strIP);
            
            JaguarInvoke.OutputDebugString(strRender);
            // A return of 0 is failure and any other value is success; in both cases the settings
            // are applied, the page values are read again and Apply is disabled.
            if (JaguarInvoke.SetXML((Application.Current as App).PrinterName, "Set Config", strRender, (UInt32)strRender.Length) == 0)
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED , (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG__RIBBON_SYNC_SETTINGS_SUCCESS  , (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            (Application.Current as App).ApplySettings();
            GetPageValues();
            btnApply.IsEnabled = false;
        }

        private void cmbField_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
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
            // Only a return of 1 counts as a successful NVM backup.
            if( JaguarInvoke.BackupPrinterNVM((Application.Current as App).PrinterName) == 1)
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_DIAGNOSTICSPAGE_NVMSETTINGS, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_DIAGNOSTICSPAGE_NVMSETTINGS_FAIL, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
