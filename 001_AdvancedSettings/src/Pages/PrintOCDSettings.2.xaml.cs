/*
 * Shows and edits a printer's operator control panel options: error recovery, kiosk power mode,
 * error message suppression, reprint of the last job, panel language, ribbon sync and decrement at
 * power-up, and the encoder option. Fill_ControlPanelSettings loads values from the printer, the
 * driver's devmode and its capabilities XML into the controls. GetPageValues then stores that
 * state as a baseline. Every control event calls UpdateApplyBtnStatus, which enables Apply only
 * while some control differs from the baseline. Apply writes the controls back to the printer and
 * devmode, saves the devmode XML and takes a new baseline.
 */
using XMLParser;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Text;

using AdvancedSettings.Communication;

namespace AdvancedSettings.Pages {
    /// <summary>
    /// Interaction logic for PrintOCDSettings.xaml
    /// </summary>
    public partial class PrintOCDSettings : Page {
        /// <summary>
        /// Baseline of the last loaded or applied control state. UpdateApplyBtnStatus compares the
        /// live controls against it.
        /// </summary>
        PrinterSettingsControls PageControls;
        /// <summary>
        /// Stays false until Fill_ControlPanelSettings has finished. This stops the Checked and
        /// SelectionChanged events raised while the controls are being filled from enabling Apply.
        /// </summary>
        bool bValueFilled = false;
        
        public PrintOCDSettings() {
            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - Constructor - Enter");
            InitializeComponent();
            // At this point the controls still hold their XAML defaults. Fill_ControlPanelSettings
            // replaces this baseline once real values are loaded.
            GetPageValues();
            btnApply.IsEnabled = false;
            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - Constructor - Exit");
        }

        /// <summary>
        /// Copies the current control state into PageControls. Checkboxes are compared with "==
        /// true", so an indeterminate (null) state counts as false.
        /// </summary>
        public void GetPageValues()
        {
            PageControls.ErrorRecovery = ((bool)(chkErrorRecovery.IsChecked == true)) ? true : false;
            PageControls.KioskPowerMode = ((bool)(chkKioskMode.IsChecked == true)) ? true : false;
            PageControls.SuppressErrorMessage = ((bool)(chkSuppressError.IsChecked == true)) ? true : false;
            PageControls.ReprintLastJob = ((bool)(chkReprintLastJob.IsChecked == true)) ? true : false;
            PageControls.Language = cmbLanguage.SelectedIndex;
            PageControls.RibbonSyncPowerUp = ((bool)(chkRibbonSyncOnPowerUp.IsChecked == true)) ? true : false;
            PageControls.DecrementSyncPowerUp = ((bool)(chkRibbonDecrementOnInit.IsChecked == true)) ? true : false;

            // Encodes the encoder option as 0 when its panel is disabled (the printer reported
            // none), 1 when checked and 2 when unchecked. Save_ControlPanelSettings sends the same
            // values.
            if (stkEOE.IsEnabled)
                PageControls.nEncoder = ((bool)(chkEOE.IsChecked == true)) ? 1 : 2;
            else
                PageControls.nEncoder = 0;
        }

        /// <summary>
        /// Sets Apply to enabled if any control differs from the PageControls baseline, and to
        /// disabled otherwise. Unchecking a box back to its loaded value therefore disables Apply
        /// again.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            int EOE;
            bool bEnable = false;

            if (bValueFilled == false)
                return;

            if (PageControls.ErrorRecovery != ((bool)(chkErrorRecovery.IsChecked == true) ? true : false))
                bEnable = true;

            if (PageControls.KioskPowerMode != ((bool)(chkKioskMode.IsChecked == true) ? true : false))
                bEnable = true;

            if (PageControls.SuppressErrorMessage != ((bool)(chkSuppressError.IsChecked == true) ? true : false))
                bEnable = true;

            if (PageControls.ReprintLastJob != ((bool)(chkReprintLastJob.IsChecked == true) ? true : false))
                bEnable = true;

            if (PageControls.Language != cmbLanguage.SelectedIndex)
                bEnable = true;

            if (PageControls.RibbonSyncPowerUp != ((bool)(chkRibbonSyncOnPowerUp.IsChecked == true) ? true : false))
                bEnable = true;

            if (PageControls.DecrementSyncPowerUp != ((bool)(chkRibbonDecrementOnInit.IsChecked == true) ? true : false))
                bEnable = true;


            // The encoder value is compared only while its panel is enabled, using the same 1/2
            // mapping as GetPageValues.
            if (stkEOE.IsEnabled)
            {
                EOE = 0;
                if ((bool)(chkEOE.IsChecked == true))
                    EOE = 1;
                else
                    EOE = 2;
                if (PageControls.nEncoder != EOE)
                    bEnable = true;
            }

            btnApply.IsEnabled = bEnable;
        }


        /// <summary>
        /// Loads settings from the printer into the controls, then takes the baseline. The baseline
        /// must come after every control is set, including the language list, or the loaded values
        /// themselves would count as changes.
        /// </summary>
        public void Fill_ControlPanelSettings()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - Fill_ControlPanelSettings - Enter");
            string LanguageSet = "";
            int OCPLangNO = 0;
            string strModel = "";

            bool bKioskPowerMode = false;
            bool bDecrementSyncPowerUp = false;
            bool bRibbonSyncPowerUp = false;
            int inEOE = 0;
            bool bErrorRecovery = false;

            ((MainWindow)Application.Current.MainWindow).oInterface.GetOCPSettings(ref LanguageSet,
                                                                                   ref OCPLangNO,
                                                                                   ref bKioskPowerMode,
                                                                                   ref bRibbonSyncPowerUp,
                                                                                   ref bDecrementSyncPowerUp,
                                                                                   ref inEOE,
                                                                                   ref bErrorRecovery);
            // Only the raw encoder value from the printer is logged, which shows which branch
            // below is taken.
            JaguarInvoke.OutputDebugString(inEOE.ToString());
            chkErrorRecovery.IsChecked = bErrorRecovery;
            chkKioskMode.IsChecked = bKioskPowerMode;
            chkRibbonSyncOnPowerUp.IsChecked = bRibbonSyncPowerUp;

            // Monochrome ribbons force both ribbon options on and lock both panels. Otherwise,
            // ribbon sync at power-up forces decrement on and locks it, which is the same rule
            // chkRibbonSyncOnPowerUp_Checked applies. The device's decrement value is used only
            // when sync is off.
            if (isMonochrome())
            {
                chkRibbonSyncOnPowerUp.IsChecked = true;
                stRibbonSync.IsEnabled = false;
                chkRibbonDecrementOnInit.IsChecked = true;
                stRibbonDecrement.IsEnabled = false;
            }
            else if (bRibbonSyncPowerUp == true)
            {
                chkRibbonDecrementOnInit.IsChecked = true;
                stRibbonDecrement.IsEnabled = false;
            }
            else
            {
                chkRibbonDecrementOnInit.IsChecked = bDecrementSyncPowerUp;
                stRibbonDecrement.IsEnabled = true;
            }

            // Any positive value enables the encoder panel, but only 1 checks the box. For
            // example, 2 leaves it unchecked, and 0 or a negative value disables the panel.
            if (inEOE > 0)
            {
                stkEOE.IsEnabled = true;

                if (inEOE == 1)
                    chkEOE.IsChecked = true;
                else
                    chkEOE.IsChecked = false;
            }
            else
            {
                stkEOE.IsEnabled = false;
            }

            bool SuppressError = false;

            // Error suppression is read per printer name through its own call and is not part of
            // the OCP settings.
            JaguarInvoke.GetSuppressErrorMsg(((App)Application.Current).PrinterName, ref SuppressError);

            chkSuppressError.IsChecked = SuppressError;

            // The model string is cached on MainWindow and fetched from the printer only when the
            // cache is null or empty.
            if (((MainWindow)System.Windows.Application.Current.MainWindow).PrinterModel == null || ((MainWindow)System.Windows.Application.Current.MainWindow).PrinterModel.Length == 0)
            {
                ((MainWindow)Application.Current.MainWindow).oInterface.GetPrinterModel(ref strModel);
                ((MainWindow)Application.Current.MainWindow).PrinterModel = strModel;
            }
            else
            {
                strModel = ((MainWindow)Application.Current.MainWindow).PrinterModel;
            }


            // Any model string containing "ZC100" disables the control panel and reprint-last-job
            // sections.
            if (strModel.Contains("ZC100"))
            {
                stControlPanel.IsEnabled = false;
                stReprintLastJob.IsEnabled = false;
            }
            else
            {
                stControlPanel.IsEnabled = true;
                stReprintLastJob.IsEnabled = true;
            }

            AddOCPLanguages(LanguageSet);
            // Reprint last job

            bool erasecardimmediately = ((MainWindow)Application.Current.MainWindow).m_Devmode.eraseCardImmediately;

            // The reprint checkbox is the inverse of the devmode's eraseCardImmediately flag.
            // Save_ControlPanelSettings writes it back inverted the same way.
            if (erasecardimmediately)
            {
                chkReprintLastJob.IsChecked = false;
            }
            else
            {
                chkReprintLastJob.IsChecked = true;
            }

            GetPageValues();
            bValueFilled = true;

            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - Fill_ControlPanelSettings - Exit");
        }


        /// <summary>
        /// Fills the language combo box from the printer's capabilities XML and selects strLanguage
        /// when it is non-empty. If the parsed caps contain no OcpLanguages array, the combo box is
        /// left exactly as it was.
        /// </summary>
        public void AddOCPLanguages(string strLanguage)
        {
            // The capacity matches the 76000 length passed to GetXML. An empty buffer leaves
            // strCaps as "", and that is still handed to the parser.
            StringBuilder sbCaps = new StringBuilder(76000);
            string strCaps = "";
            string strError = "";

            ZMCaps caps = new ZMCaps();
            XMLParser.GeneralCapabilitiesXMLParser strongTypingParser = new XMLParser.GeneralCapabilitiesXMLParser();			
			JaguarInvoke.GetXML(((App)Application.Current).PrinterName,"Get Caps", sbCaps, 76000);
            if (sbCaps.Length > 0)
                strCaps = sbCaps.ToString();
            JaguarInvoke.OutputDebugString(sbCaps.ToString());
            strongTypingParser.ParseCapabilities(strCaps, ref caps, ref strError);

            // Parse errors are only logged, and the method still goes on with whatever the parser
            // put into caps.
            if (strError.Length != 0)
                JaguarInvoke.OutputDebugString(strError);

            if (caps.OcpLanguages != null)
            {
                // The list is cleared before adding, so calling this again does not duplicate
                // entries.
                cmbLanguage.Items.Clear();
                for (int i = 0; i < caps.OcpLanguages.Length; i++)
                {
                   cmbLanguage.Items.Add(caps.OcpLanguages[i]);
                }

                // This selects by value. If strLanguage is not among the items, the selection
                // stays as it was, and after Clear that means no selection.
                if (strLanguage.Length > 0)
                    cmbLanguage.SelectedValue = strLanguage;
            }
        }

        /// <summary>
        /// Writes the controls out in three places: the MainWindow devmode, the per-printer
        /// suppress-error setting and the printer's OCP settings. It does not save the devmode XML;
        /// btnApply_Click does that afterwards.
        /// </summary>
        public void Save_ControlPanelSettings()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - Save_ControlPanelSettings - Enter");

            // The ref local aliases MainWindow's m_Devmode field, so the assignments below change
            // the shared devmode itself and not a copy.
            ref TelvoTixDevMode localDevmode = ref ((MainWindow)Application.Current.MainWindow).m_Devmode;

            localDevmode.errorControl = ((bool)(chkErrorRecovery.IsChecked == true)) ? true : false;
            bool isErrorRecoveryChecked = ((bool)(chkErrorRecovery.IsChecked == true)) ? true : false;
            // Inverted: a checked reprint box means the card is not erased immediately.
            localDevmode.eraseCardImmediately = ((bool)(chkReprintLastJob.IsChecked == true)) ? false : true;

            bool suppressError = false;
            
            // Suppress error message
            if ((bool)(chkSuppressError.IsChecked == true))
                suppressError = true;
            else
                suppressError = false;

            JaguarInvoke.SetSuppressErrorMsg(((App)Application.Current).PrinterName, suppressError);

            bool kioskPowerMode = false;
            bool decrementSyncPowerUp = false;
            bool ribbonSyncPowerUp = false;
            int nEncoder = 0;


            // Kiosk Power Mode
            if ((bool)(chkKioskMode.IsChecked == true))
                kioskPowerMode = true;
            else
                kioskPowerMode = false;

            // nStateForPowerUp
            if ((bool)(chkRibbonSyncOnPowerUp.IsChecked == true))
                ribbonSyncPowerUp = true;
            else
                ribbonSyncPowerUp = false;

            // nDecrimenfOnInit
            if ((bool)(chkRibbonDecrementOnInit.IsChecked == true))
                decrementSyncPowerUp = true;
            else
                decrementSyncPowerUp = false;

            // nEncoder stays 0 when the encoder panel is disabled, matching what GetPageValues
            // records.
            if (stkEOE.IsEnabled)
            {
                if ((bool)(chkEOE.IsChecked == true))
                    nEncoder = 1;
                else
                    nEncoder = 2;
            }

            // A new PrinterInterface is built from the printer name for this call instead of using
            // MainWindow's oInterface, which Fill_ControlPanelSettings reads from.
            PrinterInterface oInterface = new PrinterInterface(((App)Application.Current).PrinterName);
            // If no language is selected, SelectedItem is null and SelectedIndex is -1, and both
            // are passed on as they are.
            oInterface.SetOCPSettings((string)cmbLanguage.SelectedItem, cmbLanguage.SelectedIndex,
                                       kioskPowerMode, ribbonSyncPowerUp, decrementSyncPowerUp,
                                       nEncoder, isErrorRecoveryChecked);

            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - Save_ControlPanelSettings - Exit");
        }

        /// <summary>
        /// Order matters here: the devmode must be updated by Save_ControlPanelSettings before it
        /// is written to the XML file.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - btnApply_Click - Enter");

            Save_ControlPanelSettings();

            XMLParser.DevModeParser DM = new XMLParser.DevModeParser();
            // The path is built from ALLUSERSPROFILE plus a fixed Config folder, with the file
            // named from the printer's full name, serial number and IP address joined by
            // underscores.
            string SettingsPath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\ZC Printer Drivers\Config\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";

            // The result only chooses which message box is shown. ApplySettings, the new baseline
            // and the disabling of Apply below run whether or not the save worked.
            if (DM.SaveDevmodeXML(SettingsPath, ref ((MainWindow)App.Current.MainWindow).m_Devmode))
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_PRINTER_SETT_SAVE_FAILED, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            JaguarInvoke.OutputDebugString("AdvancedSettings - PrintOCDSettings - btnApply_Click - Exit");

            ((App)Application.Current).ApplySettings();
            // The applied state becomes the new baseline, so Apply stays off until the next edit.
            GetPageValues();
            btnApply.IsEnabled = false;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // NotifyChanges may prompt and apply pending edits before the window closes. Its
            // return value is not checked, so the window always closes.
            NotifyChanges();
            ((MainWindow)App.Current.MainWindow).Close();
        }

        /// <summary>
        /// Sets the default values on the controls only. Nothing is saved until Apply. The
        /// resulting Checked and SelectionChanged events re-evaluate the Apply button against the
        /// baseline.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            cmbLanguage.SelectedIndex = 0;
            chkErrorRecovery.IsChecked = true;
            chkSuppressError.IsChecked = false;
            chkKioskMode.IsChecked = false;
            chkReprintLastJob.IsChecked = true;

            // Both branches turn ribbon sync and decrement on and lock the decrement panel. Only
            // the monochrome branch also locks the sync panel.
            if (isMonochrome())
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

            // This default matters only while the encoder panel is enabled. In that case an
            // unchecked box is saved as 2.
            chkEOE.IsChecked = false;
        }

        private void btnReprintLastJob_Click(object sender, RoutedEventArgs e)
        {
            // Sends the reprint command straight to the printer by name, separately from the Apply
            // path. The confirmation below is shown after the call returns.
            JaguarInvoke.ZMWReprintLast(((App)Application.Current).PrinterName, 1);

            MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_COMMAND_SENT_SUCCESS, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Calls the same Apply-state check as the other handlers. Several controls have both Click
        /// and Checked handlers, and running the check twice does no harm because it only
        /// recomputes the button state.
        /// </summary>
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
        /// Asks the user only when Apply is enabled, meaning there are unapplied edits. OK applies
        /// them through btnApply_Click with null event args. Cancel drops them by disabling Apply,
        /// but the controls keep their edited values. The method always returns true.
        /// </summary>
        public bool NotifyChanges()
        {
            bool bRet = true;

            if (btnApply.IsEnabled)
            {               
                if (MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_APPLY_CHANGES_ASK,((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    btnApply_Click(this, null);
                }
                else
                {
                    btnApply.IsEnabled = false;
                }
            }

            return bRet;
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
        /// Unchecking ribbon sync unlocks the decrement option again, except on monochrome ribbons,
        /// where it stays locked as Fill_ControlPanelSettings set it.
        /// </summary>
        private void chkRibbonSyncOnPowerUp_Unchecked(object sender, RoutedEventArgs e)
        {
            if (isMonochrome())            
                stRibbonDecrement.IsEnabled = false;
            else            
                stRibbonDecrement.IsEnabled = true;

            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Sync on power-up forces decrement on and locks it, the same rule
        /// Fill_ControlPanelSettings and btnRestoreDefaults_Click apply.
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
        /// Reads the ribbon type from the devmode's dmMediaType and returns true only for the
        /// listed single-colour ribbon types. Any other value, including one outside the enum,
        /// gives false.
        /// </summary>
        public bool isMonochrome()
        {
            MediaType ribTyp = (MediaType)((MainWindow)Application.Current.MainWindow).m_Devmode.dm.dmMediaType;
            if (ribTyp == MediaType.dmRIBBON_BLACK ||
                ribTyp == MediaType.dmRIBBON_BLACKP ||
                ribTyp == MediaType.dmRIBBON_SILVER ||
                ribTyp == MediaType.dmRIBBON_PINK ||
                ribTyp == MediaType.dmRIBBON_K_MONO ||
                ribTyp == MediaType.dmRIBBON_K_MONOGF ||
                ribTyp == MediaType.dmRIBBON_K_MONOLAM ||
                ribTyp == MediaType.dmRIBBON_K_MONOLAMGF ||
                ribTyp == MediaType.dmRIBBON_K_RESIN ||
                ribTyp == MediaType.dmRIBBON_K_RESINGF ||
                ribTyp == MediaType.dmRIBBON_K_RESINLAM ||
                ribTyp == MediaType.dmRIBBON_K_RESINLAMGF ||
                ribTyp == MediaType.dmRIBBON_K_USERINPUT ||
                ribTyp == MediaType.dmRIBBON_RIBBON_K_GOLD ||
                ribTyp == MediaType.dmRIBBON_K_USERINPUTP ||
                ribTyp == MediaType.dmRIBBON_K_USERINPUTLAM ||
                ribTyp == MediaType.dmRIBBON_K_USERINPUTGF ||
                 ribTyp == MediaType.dmRIBBON_K_USERINPUTLAMGF ||
                ribTyp == MediaType.dmRIBBON_KK)
                return true;
            else
                return false;
        }
    }
}
