/*
 * Shows a printer's security settings page: an erase-job-data option that is stored in the shared
 * devmode, and pass phrase, data encryption and host authentication keys that are read from and
 * written to the device. Fill_Security loads both kinds of value into the controls and takes a
 * snapshot of them, and the checkbox handlers compare the controls against that snapshot to decide
 * whether Apply is enabled. Apply writes the devmode back to a per-printer XML file and takes a
 * new snapshot. Key changes bypass Apply: each handler checks the entered pass phrase with a
 * JaguarInvoke call that returns 1 on success, then calls Fill_Security so the controls match the
 * device again.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using XMLParser;
using AdvancedSettings.Communication;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for Security.xaml
    /// </summary>
    public partial class Security : System.Windows.Controls.Page
    {
        /// <summary>
        /// Takes a snapshot and disables Apply, but the security values are not loaded here. Until
        /// Fill_Security sets bValueFilled, UpdateApplyBtnStatus returns early and Apply stays
        /// disabled.
        /// </summary>
        public Security()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - Constructor - Enter");
            InitializeComponent();

            GetPageValues();
            btnApply.IsEnabled = false;
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - Constructor - Exit");
        }

        /// <summary>
        /// Security flags from the most recent GetSecurityValues call, made in Fill_Security or
        /// btnPassPhrase_Click. The checkbox handlers read these cached flags to decide whether
        /// turning an option off needs the pass phrase.
        /// </summary>
        StSecurity oSecurity = new StSecurity();
        /// <summary>
        /// Control values as they were at the last load or apply, used as the baseline that tells
        /// whether there are unsaved changes.
        /// </summary>
        private SecuritySettingsControls PageControls;
        /// <summary>
        /// Set only at the end of Fill_Security, so the Apply button is never enabled before the
        /// page holds real values.
        /// </summary>
        private bool bValueFilled = false;

        /// <summary>
        /// Records the current checkbox state as the unchanged baseline. It is called after loading
        /// and after applying, so it must always follow any code that sets chkEraseJobData.
        /// </summary>
        public void GetPageValues()
        {
            PageControls.EraseJobData = (chkEraseJobData.IsChecked == true);
        }

        /// <summary>
        /// Enables Apply only if the checkbox differs from the snapshot. For example, with a
        /// baseline of false, checking the box enables Apply, and unchecking it again disables
        /// Apply because the values match once more.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            bool bEnabled = false;

            if (bValueFilled == false)
                return;

            if (PageControls.EraseJobData != (chkEraseJobData.IsChecked == true))
                bEnabled = true;

            btnApply.IsEnabled = bEnabled;
        }

        private void btnSetPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnSetPassPhrase_Click - Enter");
            // Passes the cached PassPhrase flag from the last load; the page is not refreshed
            // after the dialog closes.
            PassPhrase dlgPassPhrase = new PassPhrase(oSecurity.PassPhrase);
            dlgPassPhrase.Owner = Application.Current.MainWindow;
            dlgPassPhrase.ShowDialog();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnSetPassPhrase_Click - Exit");
        }

        private void chkEraseJobData_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkPrintSoftKey_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Checking the box only enables the host authentication button, and the key is set later
        /// through that button. Unchecking it clears an existing key on the device once the pass
        /// phrase is entered.
        /// </summary>
        private void chkAutEnc_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkAutEnc_Click - Enter");
            if (chkAutEnc.IsChecked == true)
            {
                btnHostAuthentication.IsEnabled = true;
            }
            else
            {
                // Without a previous key there is nothing to clear on the device, so the else
                // branch only disables the button.
                if (oSecurity.HostAuth == true) // If Network Connector key i set previously, then prompt to enter the passphrase.
                {
                    ConfirmPassPhrase dlgConfPassPhrase = new ConfirmPassPhrase();
                    dlgConfPassPhrase.Owner = Application.Current.MainWindow;
                    dlgConfPassPhrase.ShowDialog();
                    // An empty string counts as a cancel or missing input and is reported the same
                    // way as a wrong pass phrase.
                    if (dlgConfPassPhrase.strPassPhrase.Length > 0)
                    {
                        // An empty string is passed as the new key to clear it; a return of 1
                        // means the device accepted the pass phrase.
                        if (JaguarInvoke.SetHostAuthenticationKey((Application.Current as App).PrinterName, dlgConfPassPhrase.strPassPhrase, "") == 1)
                        {
                            btnHostAuthentication.IsEnabled = false;
                            Fill_Security(); //Refresh Dialog box items.
                        }
                        else
                        {
                            MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                            btnHostAuthentication.IsEnabled = true;
                            // Re-checks the box so the control still matches the key that remains
                            // on the device.
                            chkAutEnc.IsChecked = true;
                        }
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        btnHostAuthentication.IsEnabled = true;
                        chkAutEnc.IsChecked = true;
                    }
                }
                else
                {
                    btnHostAuthentication.IsEnabled = false;
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkAutEnc_Click - Exit");
        }

        /// <summary>
        /// Resets only the erase-job-data option and leaves every key on the device unchanged.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            chkEraseJobData.IsChecked = false;           
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Gives the user a chance to apply pending changes before the main window closes.
            NotifyChanges();

            (Application.Current.MainWindow as MainWindow).Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnApply_Click - Enter");
            // Save_Security must run first, because the XML write below serializes m_Devmode,
            // which it has just updated.
            Save_Security();

            XMLParser.DevModeParser xmlDM = new XMLParser.DevModeParser();
            string strConfigFile = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + 
                                   "\\CYBEREL Printer Drivers\\Config\\" + 
                                   (Application.Current as App).PrinterFullname + 
                                   "_" +
                                   (Application.Current as App).PrinterSerialNo +
                                   "_" +
                                   (Application.Current as App).PrinterIPAddress +                                    
                                   ".xml";
            // The devmode is passed by ref. The result only decides which message box appears.
            if (xmlDM.SaveDevmodeXML(strConfigFile, ref (Application.Current.MainWindow as MainWindow).m_Devmode) == true)
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_SECURITY_SETTINGS_SAVE_SUCCESS"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_SECURITY_SETTINGS_SAVE_FAILED"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnApply_Click - Exit");
            (Application.Current as App).ApplySettings();

            // Takes a new baseline so that the values just applied no longer count as changes,
            // then disables Apply.
            GetPageValues();
            btnApply.IsEnabled = false;
        }

        /// <summary>
        /// Loads the devmode option and the device security state into the controls. The key
        /// controls can be used only when a pass phrase exists, and each action button follows its
        /// checkbox. It ends by taking the snapshot and setting bValueFilled, which switches on
        /// Apply tracking.
        /// </summary>
        public void Fill_Security()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - Fill_Security - Enter");

            // Get device specific setting values and assign into UI controls.
            chkEraseJobData.IsChecked = (Application.Current.MainWindow as MainWindow).m_Devmode.eraseCardImmediately;

            PrinterInterface PrinterInterfaceObj = new PrinterInterface((Application.Current as App).PrinterName);
            // Refreshes the cached flags that later checkbox handlers rely on.
            PrinterInterfaceObj.GetSecurityValues( ref oSecurity );
            if( oSecurity.PassPhrase == true ) //Pass Phrase has been set previously.
            {
                btnPassPhrase.Content = Properties.Resources.ResourceManager.GetString("IDS_CHANGE_PASSPHRASE");
                chkPassKey.IsChecked = true;
                chkAutEnc.IsEnabled = true;
                chkEncryption.IsEnabled = true;

                if (oSecurity.DataEnc == true) //Pass Phrase is previously set and data encryption was already checked
                {
                    chkEncryption.IsChecked = true;
                    btnDataEncryption.IsEnabled = true;
                }
                else //Pass Phrase is set but data encryption is not checked
                {
                    chkEncryption.IsChecked = false;
                    btnDataEncryption.IsEnabled = false;
                }

                if (oSecurity.HostAuth == true) //Pass Phrase and Network encryption checked before
                {
                    chkAutEnc.IsChecked = true;
                    btnHostAuthentication.IsEnabled = true;
                }
                else
                {
                    chkAutEnc.IsChecked = false;
                    btnHostAuthentication.IsEnabled = false;
                }
            }
            else
            {
                btnPassPhrase.Content = Properties.Resources.ResourceManager.GetString("IDS_SECURITY_SET_PASS_PHRASE");
                chkPassKey.IsChecked = false;
                chkAutEnc.IsChecked = false;
                chkAutEnc.IsEnabled = false;
                chkEncryption.IsChecked = false;
                chkEncryption.IsEnabled = false;
                // With no pass phrase, btnPassPhrase also stays disabled until chkPassKey is
                // checked, which enables it in chkPassKey_Click.
                btnPassPhrase.IsEnabled = false;
                btnDataEncryption.IsEnabled = false;
                btnHostAuthentication.IsEnabled = false;
            }            

            // Takes the baseline after every control is set, so a fresh load never shows pending
            // changes.
            GetPageValues();
            bValueFilled = true;

            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - Fill_Security - Exit");
        }

        /// <summary>
        /// Copies only the erase-job-data choice into the shared devmode. Key settings are written
        /// to the device directly by their own handlers, not here.
        /// </summary>
        public void Save_Security()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - Save_Security - Enter");

            // Get device specific setting values from UI controls and save into telvotixDevmode structure.
            (Application.Current.MainWindow as MainWindow).m_Devmode.eraseCardImmediately = (chkEraseJobData.IsChecked == true);

            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - Save_Security - Exit");
        }

        private void btnPassPhrase_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnPassPhrase_Click - Enter");

            PrinterInterface PrinterInterfaceObj = new PrinterInterface((Application.Current as App).PrinterName);
            // Reads the device state again instead of trusting the cache, so the right dialog
            // opens even if a key was changed since the last load.
            PrinterInterfaceObj.GetSecurityValues(ref oSecurity);
            // If a pass phrase already exists, the change dialog opens; otherwise the first-time
            // set dialog opens. Fill_Security runs after either one closes.
            if( oSecurity.PassPhrase == true ) 
            {
                PassPhrase dlgPassPhrase = new PassPhrase(oSecurity.PassPhrase);
                dlgPassPhrase.Owner = Application.Current.MainWindow;
                dlgPassPhrase.ShowDialog();
                Fill_Security(); //Refresh Dialog box items.
            }
            else
            {
                SetPassPhrase dlgSetPassPhrase = new SetPassPhrase();                
                dlgSetPassPhrase.Owner = Application.Current.MainWindow;
                dlgSetPassPhrase.ShowDialog();
                Fill_Security(); //Refresh Dialog box items.
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnPassPhrase_Click - Exit");
        }

        private void btnHostAuthentication_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnHostAuthentication_Click - Enter");
            // Asks for the pass phrase before the host authentication dialog opens; an empty entry
            // skips straight to the refresh at the end.
            ConfirmPassPhrase dlgConfPassPhrase = new ConfirmPassPhrase();
            dlgConfPassPhrase.Owner = Application.Current.MainWindow;
            dlgConfPassPhrase.ShowDialog();
            if (dlgConfPassPhrase.strPassPhrase.Length > 0)
            {
                // The entered phrase is passed as both the old and the new value, and only a
                // return of 1 lets the dialog open with it.
                if (JaguarInvoke.SetPasskey((Application.Current as App).PrinterName, dlgConfPassPhrase.strPassPhrase, dlgConfPassPhrase.strPassPhrase) == 1)
                {
                    // The confirmed phrase is handed to the dialog, which uses it to set the key.
                    HostAuthentication dlgHostAuth = new HostAuthentication(dlgConfPassPhrase.strPassPhrase);
                    dlgHostAuth.Owner = Application.Current.MainWindow;
                    dlgHostAuth.ShowDialog();
                }
                else
                {
                    MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            // Runs on every path, including cancel and failure, so the controls always reflect the
            // device afterwards.
            Fill_Security(); //Refresh Dialog box items.
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnHostAuthentication_Click - Exit");
        }

        /// <summary>
        /// Works like btnHostAuthentication_Click but opens the data encryption dialog after the
        /// pass phrase is accepted.
        /// </summary>
        private void btnDataEncryption_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnDataEncryption_Click - Enter");
            ConfirmPassPhrase dlgConfPassPhrase = new ConfirmPassPhrase();
            dlgConfPassPhrase.Owner = Application.Current.MainWindow;
            dlgConfPassPhrase.ShowDialog();
            if (dlgConfPassPhrase.strPassPhrase.Length > 0)
            {
                if (JaguarInvoke.SetPasskey((Application.Current as App).PrinterName, dlgConfPassPhrase.strPassPhrase, dlgConfPassPhrase.strPassPhrase) == 1)
                {
                    DataEncryption dlgDataEncrypt = new DataEncryption(dlgConfPassPhrase.strPassPhrase);
                    dlgDataEncrypt.Owner = Application.Current.MainWindow;
                    dlgDataEncrypt.ShowDialog();
                }
                else
                {
                    MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            Fill_Security(); //Refresh Dialog box items.
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnDataEncryption_Click - Exit");
        }

        /// <summary>
        /// Checking only enables btnPassPhrase. Unchecking with an existing pass phrase removes all
        /// three keys from the device in a chain, and any failure puts the box back to checked.
        /// </summary>
        private void chkPassKey_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkPassKey_Click - Enter");
            if (chkPassKey.IsChecked == true)
            {
                btnPassPhrase.IsEnabled = true;                
            }
            else
            {
                if (oSecurity.PassPhrase == true) // If passphrase is set previously, then prompt to enter the passphrase.
                {
                    turnOffPasskey dlgConfPassPhrase = new turnOffPasskey();
                    dlgConfPassPhrase.Owner = Application.Current.MainWindow;
                    dlgConfPassPhrase.ShowDialog();
                    // An empty entry quietly restores the checked state with no message, unlike
                    // the other checkbox handlers, which show the invalid pass phrase message.
                    if (dlgConfPassPhrase.strPassPhrase.Length > 0)
                    {
                        // First clear device side encryption key and then clear the Network Connector key and then clear the Pass Phrase key
                        if (JaguarInvoke.SetEncryptionKey((Application.Current as App).PrinterName, dlgConfPassPhrase.strPassPhrase, "") == 1)
                        {
                            if (JaguarInvoke.SetHostAuthenticationKey((Application.Current as App).PrinterName, dlgConfPassPhrase.strPassPhrase, "") == 1)
                            {
                                // The pass phrase itself is cleared last, after the keys that
                                // depend on it. If a later step fails, keys cleared by earlier
                                // calls remain cleared, though the box is checked again.
                                if (JaguarInvoke.SetPasskey((Application.Current as App).PrinterName, dlgConfPassPhrase.strPassPhrase, "") == 1)
                                {
                                    btnPassPhrase.IsEnabled = false;
                                    // The refresh reads the new state, with no pass phrase, and
                                    // disables all dependent controls.
                                    Fill_Security(); //Refresh Dialog box items.
                                }
                                else
                                {
                                    MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                                    btnPassPhrase.IsEnabled = true;
                                    chkPassKey.IsChecked = true;
                                }
                            }
                            else
                            {
                                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                                btnPassPhrase.IsEnabled = true;
                                chkPassKey.IsChecked = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                            btnPassPhrase.IsEnabled = true;
                            chkPassKey.IsChecked = true;
                        }
                    }
                    else
                    {
                        btnPassPhrase.IsEnabled = true;
                        chkPassKey.IsChecked = true;
                    }
                }
                else
                {
                    btnPassPhrase.IsEnabled = false;
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkPassKey_Click - Exit");
        }

        /// <summary>
        /// Mirrors chkAutEnc_Click, but for the data encryption key, which is cleared with
        /// SetEncryptionKey.
        /// </summary>
        private void chkEncryption_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkEncryption_Click - Enter");
            if (chkEncryption.IsChecked == true)
            {
                btnDataEncryption.IsEnabled = true;
            }
            else
            {
                // Uses the cached DataEnc flag from the last load to decide whether the device key
                // must be cleared.
                if (oSecurity.DataEnc == true) // If Data Encryption key i set previously, then prompt to enter the passphrase.
                {
                    ConfirmPassPhrase dlgConfPassPhrase = new ConfirmPassPhrase();
                    dlgConfPassPhrase.Owner = Application.Current.MainWindow;
                    dlgConfPassPhrase.ShowDialog();
                    if (dlgConfPassPhrase.strPassPhrase.Length > 0)
                    {
                        if (JaguarInvoke.SetEncryptionKey((Application.Current as App).PrinterName, dlgConfPassPhrase.strPassPhrase, "") == 1)
                        {
                            btnDataEncryption.IsEnabled = false;
                            Fill_Security(); //Refresh Dialog box items.
                        }
                        else
                        {
                            MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                            btnDataEncryption.IsEnabled = true;
                            // Restoring the check keeps the control consistent with the key that
                            // is still set on the device.
                            chkEncryption.IsChecked = true;
                        }
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        btnDataEncryption.IsEnabled = true;
                        chkEncryption.IsChecked = true;
                    }
                }
                else
                {
                    btnDataEncryption.IsEnabled = false;
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkEncryption_Click - Exit");
        }

        /// <summary>
        /// An enabled Apply button is the only sign of unsaved changes. OK applies them through
        /// btnApply_Click with null event arguments, and Cancel just disables Apply without
        /// reverting the checkbox. It returns true on every path.
        /// </summary>
        public bool NotifyChanges()
        {
            bool ValidityCheck = true;
            if (btnApply.IsEnabled == true)
            {
                if (MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                {
                    btnApply_Click(this, null);
                }
                else
                {
                    btnApply.IsEnabled = false;
                }
            }
            return ValidityCheck;
        }

        /// <summary>
        /// The Checked event also fires when code sets the box to true, as Fill_Security does, so
        /// the Apply state is recomputed there as well. It is ignored until bValueFilled is set.
        /// </summary>
        private void chkEraseJobData_Checked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
    }
}
