/*
 * Backs a WPF page for editing printer settings: the print head serial number, the print head
 * resistance and four smartcard encoder offsets, plus a ribbon or card calibration command.
 * Fill_Commands reads the printer ID and configuration XML through JaguarInvoke, parses them into
 * oConfig, fills the text boxes and snapshots them into PageControls. After a successful fill,
 * each text change compares the boxes with that snapshot to enable or disable Apply. Apply checks
 * each value against the bounds read with the configuration, writes it into oConfig, sends the
 * config XML and then the serial number, and re-snapshots on success.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using AdvancedSettings.Communication;
using XMLParser;
using AdvancedSettings;
using System.Text;


namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for Commands.xaml
    /// </summary>
    public partial class Commands : Page
    {
        #region Public Summary
        /// <summary>
        /// Snapshot of the text box values as last read or applied; UpdateApplyBtnStatus compares
        /// the live boxes against it to detect unsaved edits.
        /// </summary>
        public CommandControls PageControls;
        #endregion

        /// <summary>
        /// Set only at the end of a successful Fill_Commands; until then UpdateApplyBtnStatus
        /// returns early, so Apply stays disabled.
        /// </summary>
        private bool bValueFilled;
        /// <summary>
        /// Parsed printer configuration; Fill_Commands fills it by ref and btnApply_Click edits its
        /// val fields before serializing it back, so Apply depends on a prior successful fill.
        /// </summary>
        private ZMConfiguration oConfig;
        /// <summary>
        /// Bounds copied from the configuration's printHeadResistance entry and used by
        /// btnApply_Click to range-check the resistance box.
        /// </summary>
        public int nMinResistance;
        public int nMaxResistance;

        #region Constructor
       

        /// <summary>
        /// Only sets up initial UI state; reading from the printer happens in Fill_Commands, which
        /// the constructor does not call.
        /// </summary>
        public Commands()
        {
            InitializeComponent();

            //BtnApply is made as disabled in the begining
            btnApply.IsEnabled = false;

            //Add entries to combo box
            cmbCalibration.Items.Add("Ribbon");
            // SelectedItem is passed as the calibration command string, so these entries are the
            // exact strings btnCalibrate_Click sends.
            cmbCalibration.Items.Add("Card");
            cmbCalibration.SelectedIndex = 0;
            

            // Takes the first snapshot of the still-empty boxes; bValueFilled is false here, so
            // the TextChanged events raised during setup do not affect Apply.
            GetPageValues();


            
        }
        #endregion
        #region Get Detail From printer

        /// <summary>
        /// Reads the print head serial and the configuration, fills the boxes, then re-snapshots
        /// and marks the page filled; if any step throws, an error box is shown and the method
        /// returns before the snapshot and flag.
        /// </summary>
        public void Fill_Commands()
        {
            // One buffer is reused for both GetXML calls; its capacity, 70240, is also passed as
            // the size the call may write.
            StringBuilder xmlreq = new StringBuilder("", 70240); //Maximum size is 70240

            string sxmlreq = "";
            string error = "";

            PrinterIDInfo pID = new PrinterIDInfo();
            SetPrinterID setPrinter = new SetPrinterID();

            ConfigXMLParser configXMLParser = new ConfigXMLParser();

            // If any step here throws, an error is shown and the page is not marked as filled,
            // so Apply stays disabled.
            try
            {
                //For updating Print Head Serial Number
                JaguarInvoke.GetXML((App.Current as App).PrinterName, "Get Printer ID", xmlreq, 70240); //Getting printer id
                sxmlreq = xmlreq.ToString();

                // An empty reply leaves the serial box blank instead of trying to parse it.
                if (sxmlreq.Length > 0)
                {
                    setPrinter.GetPrinterIDInformation(sxmlreq, ref pID); //parsing the xml result
                    txtSerialNo.Text = pID.printHeadSerial; //setting printhead serial number in the text box
                }
                else
                {
                    txtSerialNo.Text = "";
                }

                //Getting config file
                JaguarInvoke.GetXML((App.Current as App).PrinterName, "Get Config", xmlreq, 70240);//Getting the config file
                sxmlreq = xmlreq.ToString(); //Settingup the config file in a string format            
                // Parses the "Get Config" reply into oConfig; the lines below read values and
                // min/max bounds from it.
                configXMLParser.ParseConfiguration(ref oConfig, ref sxmlreq, ref error); //Parsing the result to fill the present settings in the printer

                //Fill the values from PrinterInfo
                txtResistance.Text = oConfig.imagingParam.printHeadResistance.val.ToString();
                nMaxResistance = oConfig.imagingParam.printHeadResistance.max;
                nMinResistance = oConfig.imagingParam.printHeadResistance.min;

                txtContact.Text = oConfig.mechAdjustments.contact_x_offset.val.ToString();
                txtHF.Text = oConfig.mechAdjustments.hf_x_offset.val.ToString();
                txtLF.Text = oConfig.mechAdjustments.lf_x_offset.val.ToString();
                txtUHF.Text = oConfig.mechAdjustments.uhf_x_offset.val.ToString();

            }
            catch (Exception)
            {
                MessageBox.Show("Failed to read settings from printer.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // The snapshot is taken after all boxes are filled, so the printer's current values
            // count as the unchanged state.
            GetPageValues();
            bValueFilled = true;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Runs a modal diagnostic dialog with the chosen calibration string ("Ribbon" or "Card")
        /// for the current printer; it uses neither oConfig nor Apply.
        /// </summary>
        private void btnCalibrate_Click(object sender, RoutedEventArgs e)
        {
            DiagnoticsData data = new DiagnoticsData();
            data.Type = DiagnosticType.Calibration;
            data.Printername = (App.Current as App).PrinterName;
            data.Command = cmbCalibration.SelectedItem as string;
            DiagnosticStatus dlg = new DiagnosticStatus(data);
            dlg.Owner = App.Current.MainWindow;
            dlg.ShowDialog();
        }
        /// <summary>
        /// Copies every box and the combo index into PageControls, setting the baseline that
        /// UpdateApplyBtnStatus compares against.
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
        /// Enables Apply when any of the six text boxes differs from its snapshot and disables it
        /// when all match, so undoing an edit by hand disables it again. CommandCalib is not
        /// compared, so changing the combo alone does not enable Apply.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            bool bStatus = false;
            if (!bValueFilled)
                return;

            if (PageControls.PrintHeadSerial != txtSerialNo.Text)
            {
                bStatus = true;
            }
            if (PageControls.PrintHeadResistance != txtResistance.Text)
            {
                bStatus = true;
            }
            if (PageControls.SMContact != txtContact.Text)
            {
                bStatus = true;
            }
            if (PageControls.LFContactless != txtLF.Text)
            {
                bStatus = true;
            }
            if (PageControls.UHFContactless != txtUHF.Text)
            {
                bStatus = true;
            }
            if (PageControls.HFContactless != txtHF.Text)
            {
                bStatus = true;
            }
            btnApply.IsEnabled = bStatus;

        }

        /// <summary>
        /// Re-evaluates Apply, which depends only on the text boxes (see UpdateApplyBtnStatus).
        /// </summary>
        private void cmbCalibration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void txtContact_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void txtHF_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Checks the fields in a fixed order (resistance, contact, LF, HF, UHF) and stops at the
        /// first bad one. Fields checked before a failure have already been written into oConfig
        /// and stay there.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            string result = "";
            string error = "";

            if (txtResistance.Text.Length == 0)
            {
                MessageBox.Show("Please enter a valid value to printhead resistance.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            int resist = 0;
            // TryParse leaves resist at 0 for non-numeric text, so such text passes if 0 lies
            // within the min/max range.
            int.TryParse(txtResistance.Text, out resist);
            // Both bounds are inclusive: with min 10 and max 20, both 10 and 20 pass and 21 is
            // rejected.
            if (resist < nMinResistance || resist > nMaxResistance)
            {
                MessageBox.Show(string.Format("Please enter printhead resistance value between {0} to {1}", nMinResistance, nMaxResistance), (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            oConfig.imagingParam.printHeadResistance.val = resist;

            try
            {
                resist =0;
                if (txtContact.Text.Length == 0)
                {
                    MessageBox.Show("Please enter a valid smartcard contact value.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                try
                {
                    // The offsets use int.Parse in their own try blocks, so non-numeric or
                    // overflowing text gets the field's "valid value" message instead of being
                    // read as 0.
                    resist =  int.Parse(txtContact.Text);
                }
                catch(Exception)
                {
                    MessageBox.Show("Please enter a valid smartcard contact value.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // Bounds come from the contact_x_offset entry parsed in Fill_Commands; each offset
                // below is checked against its own entry.
                if (resist < oConfig.mechAdjustments.contact_x_offset.min || resist > oConfig.mechAdjustments.contact_x_offset.max)
                {
                    MessageBox.Show(string.Format("Please enter smartcard contact value between {0} to {1}", oConfig.mechAdjustments.contact_x_offset.min, oConfig.mechAdjustments.contact_x_offset.max), (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                oConfig.mechAdjustments.contact_x_offset.val = resist;

                resist = 0;
                if (txtLF.Text.Length == 0)
                {
                    MessageBox.Show("Please enter a valid smartcard lf contactless value.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                try
                {
                    resist = int.Parse(txtLF.Text);
                }
                catch (Exception)
                {
                    MessageBox.Show("Please enter a valid smartcard lf contactless value.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                if (resist < oConfig.mechAdjustments.lf_x_offset.min || resist > oConfig.mechAdjustments.lf_x_offset.max)
                {
                    MessageBox.Show(string.Format("Please enter smartcard lf contactless value between {0} to {1}", oConfig.mechAdjustments.lf_x_offset.min, oConfig.mechAdjustments.lf_x_offset.max), (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                oConfig.mechAdjustments.lf_x_offset.val = resist;

                if (txtHF.Text.Length == 0)
                {
                    MessageBox.Show("Please enter a valid smartcard hf contactless value.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                resist = 0;

                try
                {
                    resist = int.Parse(txtHF.Text);
                }
                catch (Exception)
                {
                    MessageBox.Show("Please enter a valid smartcard hf contactless value.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (resist < oConfig.mechAdjustments.hf_x_offset.min || resist > oConfig.mechAdjustments.hf_x_offset.max)
                {
                    MessageBox.Show(string.Format("Please enter smartcard hf contactless value between {0} to {1}", oConfig.mechAdjustments.hf_x_offset.min, oConfig.mechAdjustments.hf_x_offset.max), (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                oConfig.mechAdjustments.hf_x_offset.val = resist;

                resist = 0;


                if (txtUHF.Text.Length == 0)
                {
                    MessageBox.Show("Please enter a valid smartcard uhf contactless value.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                try
                {
                    resist = int.Parse(txtUHF.Text);
                }
                catch (Exception)
                {
                    MessageBox.Show("Please enter a valid smartcard uhf contactless value.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (resist < oConfig.mechAdjustments.uhf_x_offset.min || resist > oConfig.mechAdjustments.uhf_x_offset.max)
                {
                    MessageBox.Show(string.Format("Please enter smartcard uhf contactless value between {0} to {1}", oConfig.mechAdjustments.uhf_x_offset.min, oConfig.mechAdjustments.uhf_x_offset.max), (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                oConfig.mechAdjustments.uhf_x_offset.val = resist;

            }
            catch (Exception) { }


            ConfigXMLWriter configXMLWriter = new ConfigXMLWriter(false);
            // Builds the "Set Config" XML for only the mechanical adjustment and imaging parameter
            // sections of oConfig.
            configXMLWriter.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SC_mechanical_adjustment | ConfigXMLWriter.ConfigType.SC_imaging_parameters, ref result, ref error);

            // Sends the composed XML to the debugger output.
            JaguarInvoke.OutputDebugString(result);

            //Apply settings on the printer
            if (JaguarInvoke.SetXML((App.Current as App).PrinterName, "Set Config", result, result.Length) == 0)
            {
                MessageBox.Show("Failed to save settings to printer.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            else
            {
                // Two alphanumerics, a hyphen, then alphanumerics; with the length check below
                // that means a form like "AB-12345" (2 + 1 + 5 = 8 characters).
                Regex r = new Regex("^[a-zA-Z0-9][a-zA-Z0-9][-][a-zA-Z0-9]*$");
                // This check runs after the configuration has already been sent, so a bad serial
                // rejects only the serial, and the early return leaves Apply enabled.
                if (txtSerialNo.Text.Length == 8 && r.IsMatch(txtSerialNo.Text))
                {
                    if (JaguarInvoke.ZMWSetPrinterID((App.Current as App).PrinterName, 3, txtSerialNo.Text) == 1)
                    {
                        MessageBox.Show("Printer settings have been saved successfully.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show("Failed to set new value to printer", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
                else
                {
                    MessageBox.Show("Invalid print head serial number.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            }
            ((App)App.Current).ApplySettings();
            GetPageValues();
            btnApply.IsEnabled = false;

        }

        /// <summary>
        /// Resets only the four offset boxes to "0"; their TextChanged handlers re-evaluate Apply,
        /// and nothing is sent until Apply, where the range checks run.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            txtContact.Text = "0";
            txtLF.Text = "0";
            txtHF.Text = "0";
            txtUHF.Text = "0";
        }

        /// <summary>
        /// Offers to apply pending edits, then closes the main window whatever the user answers.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.NotifyChanges();
            (App.Current.MainWindow as MainWindow).Close();
        }

        private void txtSerialNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void txtResistance_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void txtLF_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void txtUHF_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// Prompts only when Apply is enabled. OK runs the full Apply handler with null event args,
        /// which it does not read; Cancel disables Apply and leaves the edited text in the boxes.
        /// It returns true on every path.
        /// </summary>
        public bool NotifyChanges()
        {
            bool bRetValue = true;
            if (btnApply.IsEnabled)
            {
                if (MessageBox.Show("Do you want to apply the changes?", (App.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                {
                    this.btnApply_Click(this, null);
                    return bRetValue;
                }
                btnApply.IsEnabled = false;
            }
            return bRetValue;
        }
        #endregion

        
    }
}
