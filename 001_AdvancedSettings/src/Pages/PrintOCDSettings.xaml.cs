/*
 * Shows and edits a printer's control-panel options (language, kiosk mode, ribbon sync and
 * decrement, error recovery, suppressed error messages, reprint of the last job and the encoder
 * option) and writes them back to the printer and to a per-printer XML file.
 * Fill_ControlPanelSettings reads the values into the controls, then GetPageValues copies them
 * into PageControls as a baseline. Each control handler calls UpdateApplyBtnStatus, which compares
 * the controls against that baseline to enable or disable Apply. btnApply_Click saves, re-takes
 * the baseline and disables Apply again, while NotifyChanges offers to save pending edits before
 * the window closes.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using AdvancedSettings.Communication;
using XMLParser;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for PrintOCDSettings.xaml
    /// </summary>
    public partial class PrintOCDSettings : Page
    {
        /// <summary>
        /// Runs GetPageValues before Fill_ControlPanelSettings has loaded anything, so this first
        /// baseline holds only the controls' XAML defaults; bValueFilled stays false until the fill
        /// takes a real baseline.
        /// </summary>
        public PrintOCDSettings()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - Constructor - Enter");
            InitializeComponent();

            GetPageValues();
            btnApply.IsEnabled = false;
            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - Constructor - Exit");
        }

        /// <summary>
        /// Baseline of the last loaded or applied values; UpdateApplyBtnStatus compares the
        /// controls against it.
        /// </summary>
        private PrinterSettingsControls PageControls;
        /// <summary>
        /// False until Fill_ControlPanelSettings finishes, so the Checked events raised while the
        /// controls are being filled cannot enable Apply.
        /// </summary>
        private bool bValueFilled = false;

        /// <summary>
        /// A null IsChecked (indeterminate) is stored as false. The encoder value is 0 when its
        /// panel is disabled, otherwise 1 for checked and 2 for unchecked, which is the same
        /// mapping that Fill_ControlPanelSettings reads and Save_ControlPanelSettings writes.
        /// </summary>
        public void GetPageValues()
        {
            PageControls.ErrorRecovery = (chkErrorRecovery.IsChecked == true) ? true : false;
            PageControls.KioskPowerMode = (chkKioskMode.IsChecked == true) ? true : false;
            PageControls.SuppressErrorMessage = (chkSuppressError.IsChecked==true) ? true : false;
            PageControls.ReprintLastJob = (chkReprintLastJob.IsChecked == true) ? true : false;
            PageControls.Language = cmbLanguage.SelectedIndex;
            PageControls.RibbonSyncPowerUp = (chkRibbonSyncOnPowerUp.IsChecked == true) ? true : false;
            PageControls.DecrementSyncPowerUp = (chkRibbonDecrementOnInit.IsChecked == true) ? true : false;

            if (stkEOE.IsEnabled)
                PageControls.nEncoder = (chkEOE.IsChecked == true) ? 1 : 2;
            else
                PageControls.nEncoder = 0;

        }

        public void UpdateApplyBtnStatus()
        {

            bool changesDetected = false;

            // Checked and SelectionChanged events fire while the fill is still setting the
            // controls, so this guard keeps those events from comparing against an incomplete
            // baseline.
            if (!bValueFilled)
                return;   //page not loaded

            //Check errror recovery
            if (PageControls.ErrorRecovery != ((chkErrorRecovery.IsChecked == true) ? true : false))
            {
                changesDetected = true;
            }
            if (PageControls.KioskPowerMode != ((chkKioskMode.IsChecked == true) ? true : false))
            {
                changesDetected = true;
            }

            //Check suppress error
            if (PageControls.SuppressErrorMessage != ((chkSuppressError.IsChecked == true) ? true : false))
            {
                changesDetected = true;
            }

            if (PageControls.ReprintLastJob != ((chkReprintLastJob.IsChecked == true) ? true : false))
            {
                changesDetected = true;
            }

            if (PageControls.Language != cmbLanguage.SelectedIndex)
                changesDetected = true;

            if (PageControls.RibbonSyncPowerUp != ((chkRibbonSyncOnPowerUp.IsChecked == true) ? true : false))
                changesDetected = true;

            if (PageControls.DecrementSyncPowerUp != ((chkRibbonDecrementOnInit.IsChecked == true) ? true : false))
                changesDetected = true;

            // When the encoder panel is disabled the baseline holds 0 and the checkbox is not
            // compared, so toggling a disabled checkbox never counts as a change.
            if (stkEOE.IsEnabled)
            {
                int temp = 0;

                temp = (chkEOE.IsChecked == true) ? 1 : 2;
                if (PageControls.nEncoder != temp)
                    changesDetected = true;
            }

            if (changesDetected == true)
            {
                btnApply.IsEnabled = true;
            }
            else
            {
                btnApply.IsEnabled = false;
            }
        }

        /// <summary>
        /// The order of steps matters: the controls are set first, then GetPageValues records them
        /// as the baseline, and only then is bValueFilled set. The Apply button therefore starts
        /// disabled after a fill.
        /// </summary>
        public void Fill_ControlPanelSettings() // Ctrl Panel Page part
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - Fill_ControlPanelSettings - Enter");
            string strLanguage = "";
            int nValue_FL = 0;
            string strPrinterModel = "";
            bool kioskMode = false;
            bool ribbonSync = false;
            bool ribbonDecrementOnInit = false;
            // The printer reports 0 when there is no encoder option, 1 when it is on and any other
            // positive value when it is off; see the encoderValue branch below.
            int encoderValue = 0;//the value of the checkbox is different (1)
            bool errorRecovery = false;

            ((MainWindow)Application.Current.MainWindow).oInterface.GetOCPSettings(ref strLanguage, ref nValue_FL, ref kioskMode, ref ribbonSync, ref ribbonDecrementOnInit, ref encoderValue, ref errorRecovery);
            JaguarInvoke.OutputDebugString(encoderValue.ToString());
            
            chkErrorRecovery.IsChecked = errorRecovery;
            chkKioskMode.IsChecked = kioskMode;
            chkRibbonSyncOnPowerUp.IsChecked = ribbonSync;

            if (isMonochrome()) // force true for monochrome
            {
                chkRibbonSyncOnPowerUp.IsChecked = true;
                stRibbonSync.IsEnabled = false;

                chkRibbonDecrementOnInit.IsChecked = true;
                stRibbonDecrement.IsEnabled = false;
            }
            else
            {
                // With ribbon sync on, the decrement option is shown checked and locked whatever
                // the printer reported. The chkRibbonSyncOnPowerUp_Checked handler applies the
                // same rule when the user ticks the sync box.
                if (ribbonSync)
                {
                    chkRibbonDecrementOnInit.IsChecked = true;
                    stRibbonDecrement.IsEnabled = false;
                }
                else
                {
                    chkRibbonDecrementOnInit.IsChecked = ribbonDecrementOnInit;
                    stRibbonDecrement.IsEnabled = true;
                }
            }

            // For example, encoderValue 2 enables the panel with the box unchecked and is saved
            // back as 2, while 0 disables the panel and is saved back as 0.
            if (encoderValue > 0)
            {
                stkEOE.IsEnabled = true;
                if (encoderValue == 1)
                    chkEOE.IsChecked = true;
                else
                    chkEOE.IsChecked = false;
            }
            else
            {
                stkEOE.IsEnabled = false;
            }

            bool suppressErrorVal = false;

            JaguarInvoke.GetSuppressErrorMsg(((App)Application.Current).PrinterName, ref suppressErrorVal);

            chkSuppressError.IsChecked = suppressErrorVal;

            // The model is fetched from the printer only once and then cached on MainWindow; later
            // fills reuse the cached string.
            if ((((MainWindow)Application.Current.MainWindow).PrinterModel == null) || (((MainWindow)Application.Current.MainWindow).PrinterModel.Length == 0))
            {
                ((MainWindow)Application.Current.MainWindow).oInterface.GetPrinterModel(ref strPrinterModel);
                ((MainWindow)Application.Current.MainWindow).PrinterModel = strPrinterModel;
            }
            else
            {
                strPrinterModel = ((MainWindow)Application.Current.MainWindow).PrinterModel;
            }


            // A model string containing "ZC100" disables the control-panel and reprint sections,
            // but their checkbox values are still loaded and saved.
            if (strPrinterModel.Contains("ZC100"))
            {
                stControlPanel.IsEnabled = false;
                stReprintLastJob.IsEnabled = false;
            }
            else
            {
                stControlPanel.IsEnabled = true;
                stReprintLastJob.IsEnabled = true;
            }

            AddOCPLanguages(strLanguage);

            // The reprint checkbox is the inverse of the devmode flag eraseCardImmediately.
            // Save_ControlPanelSettings applies the same inversion when it writes the flag back.
            if (((MainWindow)(Application.Current.MainWindow)).m_Devmode.eraseCardImmediately)
                chkReprintLastJob.IsChecked = false;
            else
                chkReprintLastJob.IsChecked = true;

            GetPageValues();

            bValueFilled = true;
            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - Fill_ControlPanelSettings - Exit");
        }

        /// <summary>
        /// Fills the language combo from the OcpLanguages list in the capabilities XML and then
        /// selects strLanguage by value. Parser errors are only logged, so the method still goes on
        /// to the list check.
        /// </summary>
        public void AddOCPLanguages(string strLanguage)
        {
            StringBuilder sb = new StringBuilder(76000);
            string st = "";
            string strError = "";
            ZMCaps Caps = new ZMCaps();

            XMLParser.GeneralCapabilitiesXMLParser xmlCapbilities = new XMLParser.GeneralCapabilitiesXMLParser();

            // The buffer capacity and the size argument are both 76000; if nothing is returned, st
            // stays empty and that empty string is what gets parsed.
            JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Caps", sb, 76000);
            if (sb.Length > 0)
            {
                st = sb.ToString();
            }
            JaguarInvoke.OutputDebugString(sb.ToString());

            xmlCapbilities.ParseCapabilities(st, ref Caps, ref strError); // (XMLData, XMLParser.ZMCaps object reference to store the capabilities, error string(if any))
            if (strError.Length > 0) // Error occured
            {
                JaguarInvoke.OutputDebugString(strError);
            }

            // A null language list leaves the combo's existing items and selection unchanged.
            if (Caps.OcpLanguages != null)
            {
                cmbLanguage.Items.Clear();
                for (int nLanguage=0; nLanguage < Caps.OcpLanguages.Length; nLanguage++)
                {
                    cmbLanguage.Items.Add(Caps.OcpLanguages[nLanguage]);
                }

                // After Clear nothing is selected, so an empty strLanguage leaves the combo with
                // no selection.
                if (strLanguage.Length > 0)
                    cmbLanguage.SelectedValue = strLanguage;
            }
        }
        /// <summary>
        /// Writes the devmode fields on MainWindow, the suppress-error flag and the OCP settings in
        /// one PrinterInterface call. The devmode is only changed in memory here; btnApply_Click
        /// saves it to the XML file afterwards.
        /// </summary>
        public void Save_ControlPanelSettings()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - Save_ControlPanelSettings - Enter");

            bool suppressErrorVal = false;
            bool ocpKioskModeVal = false;
            bool ocpRibbonSync = false;
            bool ocpRibbonDecrementOnInit = false;
            bool errorRecoveryVal = false;
            bool eraseAftSuccessfulPrintVal = false;
            int nEncoder = 0;

            errorRecoveryVal = ((MainWindow)Application.Current.MainWindow).m_Devmode.errorControl = (chkErrorRecovery.IsChecked == true) ? true : false;
            errorRecoveryVal = (chkErrorRecovery.IsChecked == true) ? true : false;
            // Checked "reprint last job" means eraseCardImmediately is false, the inverse of the
            // mapping used when the page is filled.
            eraseAftSuccessfulPrintVal = ((MainWindow)Application.Current.MainWindow).m_Devmode.eraseCardImmediately = (chkReprintLastJob.IsChecked == true) ? false : true;

            nEncoder = 0;
            if (chkSuppressError.IsChecked == true)
                suppressErrorVal = true;
            else
                suppressErrorVal = false;
            // The suppress-error flag goes through its own call, separate from SetOCPSettings, and
            // it is sent before the other values are written.
            JaguarInvoke.SetSuppressErrorMsg(((App)Application.Current).PrinterName, suppressErrorVal);

            if (chkKioskMode.IsChecked == true)
                ocpKioskModeVal = true;
            else
                ocpKioskModeVal = false;

            if (chkRibbonSyncOnPowerUp.IsChecked == true)
                ocpRibbonSync = true;
            else
                ocpRibbonSync = false;

            if (chkRibbonDecrementOnInit.IsChecked == true)
                ocpRibbonDecrementOnInit = true;
            else
                ocpRibbonDecrementOnInit = false;

            if (stkEOE.IsEnabled)
            {
                if (chkEOE.IsChecked == true)
                    nEncoder = 1;
                else
                    nEncoder = 2;
            }

            PrinterInterface obj = new PrinterInterface((((App)Application.Current).PrinterName));

            // The language is passed both as the selected item string and as its index; with no
            // selection these are null and -1.
            obj.SetOCPSettings((string)cmbLanguage.SelectedItem, cmbLanguage.SelectedIndex, ocpKioskModeVal, ocpRibbonSync, ocpRibbonDecrementOnInit, nEncoder, errorRecoveryVal);

            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - Save_ControlPanelSettings - Exit");
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - btnApply_Click - Enter");
            Save_ControlPanelSettings();

            XMLParser.DevModeParser devModeParser = new XMLParser.DevModeParser();
            // Builds the per-printer config path from the full name, serial number and IP address
            // joined by underscores. For example, name P, serial S and address A give
            // "%ALLUSERSPROFILE%\ZC Printer Drivers\Config\P_S_A.xml".
            string devModeXMLFilePath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";
            if (true == devModeParser.SaveDevmodeXML(devModeXMLFilePath, ref ((MainWindow)(Application.Current.MainWindow)).m_Devmode))
                MessageBox.Show("Printer settings have been saved successfully", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            else
                MessageBox.Show("Failed to save printer settings", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - btnApply_Click - Exit");
            ((AdvancedSettings.App)Application.Current).ApplySettings();
            // Re-taking the baseline makes the values just applied the new reference, so Apply
            // stays disabled until the user edits again.
            GetPageValues();
            btnApply.IsEnabled = false;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The return value is ignored and the window closes whichever button the user picks in
            // the prompt.
            NotifyChanges();
            (Application.Current.MainWindow as MainWindow).Close();
        }

        /// <summary>
        /// Does not touch the Apply button directly; it relies on the controls' Checked and
        /// SelectionChanged handlers calling UpdateApplyBtnStatus. The enabled state of the encoder
        /// panel is left as it is.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            //restore control panel fields
            cmbLanguage.SelectedIndex = 0;
            chkErrorRecovery.IsChecked = true;
            chkSuppressError.IsChecked = false;
            chkKioskMode.IsChecked = false;
            chkReprintLastJob.IsChecked = true;

            if (isMonochrome()) // force true for monochrome
            {
                chkRibbonSyncOnPowerUp.IsChecked = true;
                stRibbonSync.IsEnabled = false;

                chkRibbonDecrementOnInit.IsChecked = true;
                stRibbonDecrement.IsEnabled = false;
            }
            else
            {
                chkRibbonSyncOnPowerUp.IsChecked = true;
                chkRibbonDecrementOnInit.IsChecked = true;
                stRibbonDecrement.IsEnabled = false;
            }
            chkEOE.IsChecked = false;
        }

        private void btnReprintLastJob_Click(object sender, RoutedEventArgs e)
        {
            // The result of the call is not examined, so the success message is shown in every
            // case.
            JaguarInvoke.ZMWReprintLast(((App)Application.Current).PrinterName, 1);
            MessageBox.Show("Command sent to printer successfully.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);            
        }

        private void cmbImageSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkErrorRecovery_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkKioskMode_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkSuppressError_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkReprintLastJob_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void cmbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Always returns true. OK applies the changes through btnApply_Click; Cancel only disables
        /// Apply, leaving the edited values in the controls without saving them.
        /// </summary>
        public bool NotifyChanges()
        {
            bool bRtn = true;
            if (btnApply.IsEnabled)
            {
                if (MessageBox.Show("Do you want to apply the changes?", ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    // Passing null for the event args is harmless here because btnApply_Click does
                    // not read them.
                    btnApply_Click(this, null);
                    return bRtn;
                }
                else
                    btnApply.IsEnabled = false;

            }
            return bRtn;
        }

        private void chkReprintLastJob_Checked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkKioskMode_Checked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkSuppressError_Checked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkErrorRecovery_Checked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkRibbonSyncOnPowerUp_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Unlocks the decrement box so the user can choose it again, but keeps the checked value
        /// that the sync rule forced.
        /// </summary>
        private void chkRibbonSyncOnPowerUp_Unchecked(object sender, RoutedEventArgs e)
        {
            if (isMonochrome())
            {
                stRibbonDecrement.IsEnabled = false;
            }
            else
            {
                stRibbonDecrement.IsEnabled = true;
            }
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Forces decrement checked and locked, which keeps the same rule that
        /// Fill_ControlPanelSettings applies when ribbon sync is reported on.
        /// </summary>
        private void chkRibbonSyncOnPowerUp_Checked(object sender, RoutedEventArgs e)
        {
            chkRibbonDecrementOnInit.IsChecked = true;
            stRibbonDecrement.IsEnabled = false;

            UpdateApplyBtnStatus();
        }

        private void chkRibbonDecrementOnInit_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkRibbonDecrementOnInit_Unchecked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkRibbonDecrementOnInit_Checked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkEOE_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkEOE_Checked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkEOE_Unchecked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// The monochrome media this list was written for are none of the media types the
        /// driver reports (XMLParser.MediaType), so every media type counts as colour.
        /// </summary>
        public bool isMonochrome()
        {
            return false;

        }
    }
}
