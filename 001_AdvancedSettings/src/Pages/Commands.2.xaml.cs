/*
 * Reads the print-head serial number, print-head resistance and four smart-card encoder offsets
 * from the printer through JaguarInvoke XML calls and shows them in text boxes. Edits are tracked
 * against a snapshot kept in PageControls, and the Apply button is enabled only while some value
 * differs from it. Fill_Commands loads the printer configuration into m_mbaconfig and sets
 * bValueFilled. btnApply_Click then checks each value against the min and max from that same
 * configuration, writes the changed object back with "Set Config", and finally writes the serial
 * number. Until Fill_Commands has run, edits never enable Apply and the resistance bounds are both
 * 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AdvancedSettings.Pages;
using System.Text;
using AdvancedSettings.Communication;
using System.Text.RegularExpressions;
using System.Globalization;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for Commands.xaml
    /// </summary>
    public partial class Commands : Page
    {
        /// <summary>
        /// Holds the text of each box and the calibration index as last recorded by GetPageValues;
        /// UpdateApplyBtnStatus compares the live controls against it.
        /// </summary>
        public CommandControls PageControls;
        /// <summary>
        /// Stays false until Fill_Commands finishes, so TextChanged events raised while the boxes
        /// are being filled cannot enable Apply.
        /// </summary>
        private Boolean bValueFilled;
        /// <summary>
        /// Inclusive resistance bounds taken from the printer configuration. Both default to 0, so
        /// before Fill_Commands runs Apply accepts only a resistance of 0.
        /// </summary>
        public int nMinResistance, nMaxResistance;

        public Commands()
        {
            InitializeComponent();
            // Only UpdateApplyBtnStatus enables Apply again, and only after some control differs
            // from the snapshot.
            btnApply.IsEnabled = false;
            // The combo gets a single entry, so index 0 is the only selection and the snapshot
            // records 0.
            cmbCalibration.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_STR_RIBBON"));
            cmbCalibration.SelectedIndex = 0;
            // Records the initial control values as the baseline before any printer data has been
            // loaded.
            GetPageValues();
        }

        /// <summary>
        /// Fill Command Page with Diagnostic data
        /// </summary>
        public void Fill_Commands()
        {
            // Capacity of 1024 * 68 = 69632 characters; the same number is passed to GetXML as the
            // buffer size.
            StringBuilder xmlBuffer = new StringBuilder(1024 * 68);
            string strXmlDoc = string.Empty, strWarning = string.Empty;
            XMLParser.PrinterIDInfo PrinterIDInfo = new XMLParser.PrinterIDInfo();
            XMLParser.SetPrinterID SetPrinterIDInfo = new XMLParser.SetPrinterID();

            XMLParser.ConfigXMLParser m_config = new XMLParser.ConfigXMLParser();

            // Any exception while fetching or parsing is swallowed. Boxes set before the failure
            // keep their new text, and the rest keep their earlier text.
            try
            {
                //Get PrintHead Serial Number
                JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Printer ID", xmlBuffer, 1024 * 68);
                // An empty reply leaves the serial box blank instead of parsing nothing.
                strXmlDoc = xmlBuffer.ToString();
                if (strXmlDoc.Length > 0)
                {
                    SetPrinterIDInfo.GetPrinterIDInformation(strXmlDoc, ref PrinterIDInfo);
                    txtSerialNo.Text = PrinterIDInfo.printHeadSerial.ToString();
                }
                else
                    txtSerialNo.Text = "";

                //Get Printhead resistance & other details
                JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Config", xmlBuffer, 1024 * 68);
                strXmlDoc = xmlBuffer.ToString();
                // Fills m_mbaconfig. btnApply_Click later edits this same object and sends it
                // back, so the values it holds come from this read.
                m_config.ParseConfiguration(ref m_mbaconfig, ref strXmlDoc, ref strWarning);

                txtResistance.Text = m_mbaconfig.imagingParam.printHeadResistance.val.ToString();
                // The bounds are kept in fields because the resistance check in btnApply_Click
                // reads them, not m_mbaconfig.
                nMaxResistance = m_mbaconfig.imagingParam.printHeadResistance.max;
                nMinResistance = m_mbaconfig.imagingParam.printHeadResistance.min;

                txtContact.Text = m_mbaconfig.mechAdjustments.contact_x_offset.val.ToString();
                txtHF.Text = m_mbaconfig.mechAdjustments.hf_x_offset.val.ToString();
                txtLF.Text = m_mbaconfig.mechAdjustments.lf_x_offset.val.ToString();
                txtUHF.Text = m_mbaconfig.mechAdjustments.uhf_x_offset.val.ToString();
            }
            catch (Exception)
            {
            }
            // The snapshot is taken after filling, so the loaded values count as unchanged.
            GetPageValues();
            // Set after the snapshot, so the text changes made above could not enable Apply.
            bValueFilled = true;
        }
        /// <summary>
        /// With only AllowLeadingSign, the text must be an optional sign followed by digits. For
        /// example, "-12" parses, but " 12" and "1,200" fail.
        /// </summary>
        private System.Globalization.NumberStyles styleInt = NumberStyles.AllowLeadingSign;
        private System.Globalization.NumberStyles styleFloat = NumberStyles.AllowDecimalPoint;
        /// <summary>
        /// A fixed culture makes the accepted sign characters the same whatever locale the user
        /// runs.
        /// </summary>
        private CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");
        /// <summary>
        /// Field initializers run before the constructor, so this object exists before
        /// Fill_Commands parses into it.
        /// </summary>
        private XMLParser.ZMConfiguration m_mbaconfig = new XMLParser.ZMConfiguration();
        //Command Calibration
        private void btnCalibrate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The calibration work is handed to the DiagnosticStatus dialog, which is given only
            // the type and the printer name.
            DiagnoticsData data = new DiagnoticsData();
            data.Type = DiagnosticType.Calibration;
            data.Printername = ((App)Application.Current).PrinterName;
            DiagnosticStatus Status = new DiagnosticStatus(data);
            Status.Owner = App.Current.MainWindow;
            // ShowDialog blocks this handler until the dialog closes. Because the owner is the
            // main window, the dialog stays above it.
            Status.ShowDialog();
        }
        /// <summary>
        /// Records the current control values as the baseline; it is called after filling and after
        /// a successful Apply.
        /// </summary>
        public void GetPageValues()
        {
            PageControls.PrintHeadSerial = txtSerialNo.Text;
            PageControls.PrintHeadResistance = txtResistance.Text;
            PageControls.SMContact = txtContact.Text;
            PageControls.LFContactless = txtLF.Text;
            PageControls.UHFContactless = txtUHF.Text;
            PageControls.HFContactless = txtHF.Text;
            PageControls.CommandCalib = cmbCalibration.SelectedIndex;
        }
        /// <summary>
        /// Enables Apply when any of the seven values differs from the snapshot, and disables it
        /// otherwise. Strings are compared exactly, so changing "5" to "05" counts as a change,
        /// while typing the original text back disables Apply again.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            Boolean bValueChanged = false;
            if (!bValueFilled)
                return;
            if (PageControls.PrintHeadSerial != txtSerialNo.Text)
                bValueChanged = true;
            if (PageControls.PrintHeadResistance != txtResistance.Text)
                bValueChanged = true;
            if (PageControls.SMContact != txtContact.Text)
                bValueChanged = true;
            if (PageControls.LFContactless != txtLF.Text)
                bValueChanged = true;
            if (PageControls.UHFContactless != txtUHF.Text)
                bValueChanged = true;
            if (PageControls.HFContactless != txtHF.Text)
                bValueChanged = true;
            if (PageControls.CommandCalib != cmbCalibration.SelectedIndex)
                bValueChanged = true;

            if (bValueChanged == true)
                btnApply.IsEnabled = true;
            else
                btnApply.IsEnabled = false;
        }

        /// <summary>
        /// Each change handler below only re-runs the comparison in UpdateApplyBtnStatus.
        /// </summary>
        private void cmbCalibration_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void txtContact_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void txtHF_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// Checks run in a fixed order: resistance, contact, LF, HF, UHF. The first failure shows a
        /// message and returns before anything is sent. Values that passed earlier have already
        /// been stored in m_mbaconfig.
        /// </summary>
        private void btnApply_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string xmlSend = "", strWarning = "";
            int enVal;

            //validate printheadresistance
            if (txtResistance.Text.Length == 0)
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PRINTHEAD_RESISTANCE"), ((App)Application.Current).PrinterName);
                return;
            }
            enVal = 0;
            // The return value is not checked here. Text that fails to parse, such as "abc",
            // reaches the range check as 0 and passes only when the bounds include 0.
            int.TryParse(txtResistance.Text, styleInt, culture, out enVal);

            // The bounds are inclusive. With min 10 and max 20, both 10 and 20 pass, while 21
            // shows the range message with 10 and 20 filled in.
            if (enVal < nMinResistance || enVal > nMaxResistance)
            {
                string strResistance = string.Format(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_PRINTHEAD_RESISTANCE_VALUES"), nMinResistance, nMaxResistance);
                System.Windows.MessageBox.Show(strResistance, ((App)Application.Current).PrinterName);
                return;
            }
            // Stored only after passing the range check; it is not sent until the "Set Config"
            // call below.
            m_mbaconfig.imagingParam.printHeadResistance.val = enVal;

            //validate SM-contactless                
            try
            {
                // Any exception escaping this outer try is caught by the empty catch below, and
                // execution continues on to saving.
                enVal = 0;
                if (txtContact.Text.Length == 0)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_CONTACT_SMARTCARD"), ((App)Application.Current).PrinterName);
                    return;
                }
                try
                {
                    // Same style and culture as the resistance parse. An empty string is rejected
                    // earlier, so a false result here means characters other than a sign and
                    // digits.
                    bool success = int.TryParse(txtContact.Text, styleInt, culture, out enVal);
                    if (!success)
                    {
                        System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_CONTACT_SMARTCARD"), ((App)Application.Current).PrinterName);
                        return;
                    }
                } 
                catch(Exception)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_CONTACT_SMARTCARD"), ((App)Application.Current).PrinterName);
                    return;
                }
                // Bounds come from the configuration read in Fill_Commands and are inclusive at
                // both ends.
                if (enVal < m_mbaconfig.mechAdjustments.contact_x_offset.min || enVal > m_mbaconfig.mechAdjustments.contact_x_offset.max)
                {
                    strWarning = string.Format(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_CONTACT_SMARTCARD_VALUES"), m_mbaconfig.mechAdjustments.contact_x_offset.min, m_mbaconfig.mechAdjustments.contact_x_offset.max);
                    System.Windows.MessageBox.Show(strWarning, ((App)Application.Current).PrinterName);
                    return;
                }
                // The contact offset is written into m_mbaconfig before the LF offset is checked.
                m_mbaconfig.mechAdjustments.contact_x_offset.val = enVal;

                //validate LF-contactless
                enVal = 0;
                if (txtLF.Text.Length == 0)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_LF_CONTACTLESS_SMARTCARD_VALUES"), ((App)Application.Current).PrinterName);
                    return;
                }
                try
                {
                    bool success = int.TryParse(txtLF.Text, styleInt, culture, out enVal);
                    if (!success)
                    {
                        System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_LF_CONTACTLESS_SMARTCARD_VALUES"), ((App)Application.Current).PrinterName);
                        return;
                    }
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_LF_CONTACTLESS_SMARTCARD_VALUES"), ((App)Application.Current).PrinterName);
                    return;
                }
                // Same inclusive check as the contact offset, using the LF bounds.
                if (enVal < m_mbaconfig.mechAdjustments.lf_x_offset.min || enVal > m_mbaconfig.mechAdjustments.lf_x_offset.max)
                {
                    strWarning = string.Format(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_LF_CONTACTLESS_SMARTCARD_VALUES"), m_mbaconfig.mechAdjustments.lf_x_offset.min, m_mbaconfig.mechAdjustments.lf_x_offset.max);
                    System.Windows.MessageBox.Show(strWarning, ((App)Application.Current).PrinterName);
                    return;
                }
                m_mbaconfig.mechAdjustments.lf_x_offset.val = enVal;

                //validate HF-contactless
                if (txtHF.Text.Length == 0)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_HF_CONTACTLESS_SMARTCARD_VALUES"), ((App)Application.Current).PrinterName);
                    return;
                }
                enVal = 0;
                try
                {
                    bool success = int.TryParse(txtHF.Text, styleInt, culture, out enVal);
                    if (!success)
                    {
                        System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_HF_CONTACTLESS_SMARTCARD_VALUES"), ((App)Application.Current).PrinterName);
                        return;
                    }
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_HF_CONTACTLESS_SMARTCARD_VALUES"), ((App)Application.Current).PrinterName);
                    return;
                }
                // Same inclusive check, using the HF bounds.
                if (enVal < m_mbaconfig.mechAdjustments.hf_x_offset.min || enVal > m_mbaconfig.mechAdjustments.hf_x_offset.max)
                {
                    strWarning = string.Format(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_HF_CONTACTLESS_SMARTCARD_VALUES"), m_mbaconfig.mechAdjustments.hf_x_offset.min, m_mbaconfig.mechAdjustments.hf_x_offset.max);
                    System.Windows.MessageBox.Show(strWarning, ((App)Application.Current).PrinterName);
                    return;
                }
                m_mbaconfig.mechAdjustments.hf_x_offset.val = enVal;

                //validate UHF-contactless
                enVal = 0;
                if (txtUHF.Text.Length == 0)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_UHF_CONTACTLESS_SMARTCARD_VALUES"), ((App)Application.Current).PrinterName);
                    return;
                }
                try
                {
                    bool success = int.TryParse(txtUHF.Text, styleInt, culture, out enVal);
                    if (!success)
                    {
                        System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_UHF_CONTACTLESS_SMARTCARD_VALUES"), ((App)Application.Current).PrinterName);
                        return;
                    }
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_UHF_CONTACTLESS_SMARTCARD_VALUES"), ((App)Application.Current).PrinterName);
                    return;
                }
                // Same inclusive check, using the UHF bounds; after it passes, all five values are
                // in m_mbaconfig.
                if (enVal < m_mbaconfig.mechAdjustments.uhf_x_offset.min || enVal > m_mbaconfig.mechAdjustments.uhf_x_offset.max)
                {
                    strWarning = string.Format(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_UHF_CONTACTLESS_SMARTCARD_VALUES"), m_mbaconfig.mechAdjustments.uhf_x_offset.min, m_mbaconfig.mechAdjustments.uhf_x_offset.max);
                    System.Windows.MessageBox.Show(strWarning, ((App)Application.Current).PrinterName);
                    return;
                }
                m_mbaconfig.mechAdjustments.uhf_x_offset.val = enVal;
            }
            catch (Exception)
            {
            }

            //Save all the Printhead Alignment parameters   
            XMLParser.ConfigXMLWriter Xmlwriter = new XMLParser.ConfigXMLWriter(false);
            // Builds the outgoing XML from m_mbaconfig with the PrintHeadAlignment configuration
            // type.
            Xmlwriter.ComposeSetConfigXML(m_mbaconfig, XMLParser.ConfigXMLWriter.ConfigType.PrintHeadAlignment, ref xmlSend, ref strWarning);
            // Sends the composed XML to the debug output before it goes to the printer.
            JaguarInvoke.OutputDebugString(xmlSend);
            // A return of 0 counts as failure. The handler stops before the serial number is
            // written and leaves Apply enabled.
            if (JaguarInvoke.SetXML(((App)Application.Current).PrinterName, "Set Config", xmlSend, xmlSend.Length) == 0)
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), ((App)Application.Current).PrinterName);
                return;
            }
            // Matches two letters or digits, a hyphen, then any run of letters or digits. Together
            // with the length-8 test, it accepts forms such as "AB-12345".
            Regex pattern = new Regex("^[a-zA-Z0-9][a-zA-Z0-9][-][a-zA-Z0-9]*$");
            // This check runs after the configuration has already been saved. An invalid serial
            // shows a message and skips ApplySettings and the new snapshot, so Apply stays
            // enabled.
            if (txtSerialNo.Text.Length == 8 && pattern.IsMatch(txtSerialNo.Text))
            {
                // A return of 1 counts as success; any other value shows the save-failed message
                // and returns.
                if (JaguarInvoke.ZMWSetPrinterID(((App)Application.Current).PrinterName, 3, txtSerialNo.Text) == 1)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"), ((App)Application.Current).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }
                else
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_NEW_VALUE_SAVE_FAILED"), ((App)Application.Current).PrinterName);
                    return;
                }
            }
            else
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_RINTERHEAD_SERIAL_NUMBER_INVALID"), ((App)Application.Current).PrinterName);
                return;
            }
            ((App)Application.Current).ApplySettings();
            // The new snapshot makes the saved values the baseline, so the next edit is compared
            // against them.
            GetPageValues();
            btnApply.IsEnabled = false;
        }

        /// <summary>
        /// Changes only the four offset boxes, not the printer. Each assignment raises TextChanged,
        /// so Apply becomes enabled if any box held something other than "0". Serial and resistance
        /// are left alone.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            txtContact.Text = "0";
            txtLF.Text = "0";
            txtHF.Text = "0";
            txtUHF.Text = "0";
        }
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Gives the user a chance to apply pending edits. The main window is closed afterwards
            // whatever was chosen.
            NotifyChanges();
            ((MainWindow)System.Windows.Application.Current.MainWindow).Close();
        }
        private void txtSerialNo_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
        private void txtResistance_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
        private void txtLF_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
        private void txtUHF_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// Asks user to apply changes if the Apply button is enabled
        /// </summary>
        public Boolean NotifyChanges()
        {
            // Set to true and never changed, so callers always continue, whether changes were
            // applied or discarded.
            Boolean bCanContinue = true;
            // An enabled Apply button is the only sign of unsaved edits that this method uses.
            if (btnApply.IsEnabled)
            {
                if (System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), ((App)Application.Current).PrinterName, System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Warning) == System.Windows.MessageBoxResult.OK)
                {
                    // btnApply_Click does not read its event arguments, so null is passed. If
                    // validation fails there, the message shows and the edits stay unsaved.
                    btnApply_Click(this, null);
                }
                else
                {
                    // Discarding only disables Apply. The edited text stays in the boxes and the
                    // snapshot is not refreshed, so the next edit re-enables Apply.
                    btnApply.IsEnabled = false;
                }
            }
            return bCanContinue;
        }
    }
}
