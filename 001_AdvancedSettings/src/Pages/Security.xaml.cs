/*
 * Shows a printer's security state and lets the user change it. The state covers passphrase, data
 * encryption, host authentication and SNMP, plus one driver setting, erase job data, which is
 * stored in the main window's devmode. Fill_Security reads the printer's security flags and
 * wired-network details, sets each control's checked and enabled state from them, and then takes a
 * snapshot of the erase checkbox. Passphrase-gated changes open a dialog, call a JaguarInvoke
 * routine that counts 1 as success, and then call Fill_Security again. Only the erase flag waits
 * for Apply, which is enabled while the checkbox differs from the snapshot.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using AdvancedSettings.Communication;
using XMLParser;

namespace AdvancedSettings.Pages
{
	/// <summary>
	/// Interaction logic for Security.xaml
	/// </summary>
	public partial class Security : Page, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// Filled by GetSecurityValues through ref; the checkbox handlers read its PassPhrase,
		/// HostAuth and DataEnc flags, so they see the values from the last Fill_Security or
		/// btnPassPhrase_Click.
		/// </summary>
		StSecurity oSecurity;
		/// <summary>
		/// Snapshot of the erase checkbox taken at construction, at each Fill_Security and after
		/// Apply; UpdateApplyBtnStatus compares the live checkbox against it.
		/// </summary>
		SecuritySettingsControls PageControls;
		/// <summary>
		/// Stays false until Fill_Security finishes, so checkbox events raised while the page is
		/// being filled cannot enable Apply.
		/// </summary>
		bool bValueFilled = false;
        /// <summary>
        /// Filled by getWiredNetworkDetails in Fill_Security; its bSNMP flag sets chkSNMP.
        /// </summary>
        AdvancedSettings.Communication.StWiredNetwork argWirednetwork;

		public Security()
		{
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - Constructor - Enter");
			InitializeComponent();
			// This snapshot holds the checkbox's XAML state; Fill_Security is not called here and
			// must run before the page shows printer values.
			GetPageValues();
			this.btnApply.IsEnabled = false;
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - Constructor - Exit");
		}

        public void GetPageValues()
        {
            PageControls.EraseJobData = this.chkEraseJobData.IsChecked == true;
        }

        public void UpdateApplyBtnStatus()
        {
            // Example: snapshot false, user ticks the box, Apply enables; unticking it again
            // disables Apply.
            bool bEnable = false;
            if (!bValueFilled)
                return;

            if (PageControls.EraseJobData != (this.chkEraseJobData.IsChecked == true))
                bEnable = true;

            this.btnApply.IsEnabled = bEnable;
        }

		private void btnSetPassPhrase_Click(object sender, RoutedEventArgs e)
		{
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnSetPassPhrase_Click - Enter");
            // Opens the dialog with the current passphrase flag and does not refresh the page
            // afterwards.
            PassPhrase dlg = new PassPhrase(oSecurity.PassPhrase);
            dlg.Owner = Application.Current.MainWindow;
			dlg.ShowDialog();
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnSetPassPhrase_Click - Exit");
		}

        private void chkEraseJobData_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

		private void chkPrintSoftKey_Click(object sender, RoutedEventArgs e)
		{
		}

		private void chkAutEnc_Click(object sender, RoutedEventArgs e)
		{
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkAutEnc_Click - Enter");
			// Ticking only enables the button; host authentication is set up through
			// btnHostAuthentication_Click.
			if (this.chkAutEnc.IsChecked == true)
			{
				this.btnHostAuthentication.IsEnabled = true;
			}
			else
			{
				// Turning host authentication off needs the passphrase and sends an empty new key;
				// an empty entry or a result other than 1 ticks the box again.
				if (oSecurity.HostAuth == true)
				{
					ConfirmPassPhrase dlg = new ConfirmPassPhrase();
					dlg.Owner = Application.Current.MainWindow;
					dlg.ShowDialog();
					if(dlg.strPassPhrase.Length > 0)
					{
                        // The printer name identifies the device for the JaguarInvoke call.
                        if(JaguarInvoke.SetHostAuthenticationKey((Application.Current as App).PrinterName, dlg.strPassPhrase, "") == 1)
						{
							this.btnHostAuthentication.IsEnabled = false;
							Fill_Security();
						}
						else
						{
                            MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
							this.btnHostAuthentication.IsEnabled = true;
							this.chkAutEnc.IsChecked = true;
						}
					}
					else
					{
                        MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
						this.btnHostAuthentication.IsEnabled = true;
						this.chkAutEnc.IsChecked = true;
					}
				}
				else
					this.btnHostAuthentication.IsEnabled = false;
			}
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkAutEnc_Click - Exit");
		}

		private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
		{
            // Setting IsChecked in code raises Checked or Unchecked but not Click, so
            // chkEraseJobData_Click does not run for this change.
            this.chkEraseJobData.IsChecked = false;
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
            // NotifyChanges may apply pending changes first; the window closes either way.
            NotifyChanges();
			(Application.Current.MainWindow as MainWindow).Close();
		}

		private void btnApply_Click(object sender, RoutedEventArgs e)
		{
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnApply_Click - Enter");
			// The checkbox is copied into m_Devmode first so that the XML written next includes
			// it.
			Save_Security();
			DevModeParser parser = new DevModeParser();
			string dslname = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\ZC Printer Drivers\Config\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";
			if (parser.SaveDevmodeXML(dslname, ref (Application.Current.MainWindow as MainWindow).m_Devmode) == true)
            {
                MessageBox.Show("Security settings have been saved successfully", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
			else
            {
                MessageBox.Show("Failed to save security settings", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnApply_Click - Exit");
			(Application.Current as App).ApplySettings();
            // Retaking the snapshot makes the saved value the new baseline, so Apply stays off
            // until the box changes again.
            GetPageValues();
            this.btnApply.IsEnabled = false;
		}

		public void Fill_Security()
		{
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - Fill_Security - Enter");
            // The erase flag comes from the devmode, not from the printer's security values.
            this.chkEraseJobData.IsChecked = (Application.Current.MainWindow as MainWindow).m_Devmode.eraseCardImmediately;

			// Security flags come from a new PrinterInterface, while network details come from the
			// main window's shared oInterface.
			PrinterInterface oInterface = new PrinterInterface((Application.Current as App).PrinterName);
            oInterface.GetSecurityValues(ref oSecurity);
			(Application.Current.MainWindow as MainWindow).oInterface.getWiredNetworkDetails(ref argWirednetwork);
			// With a passphrase set, the dependent checkboxes and buttons are enabled and mirror
			// the printer's flags; this branch does not set btnPassPhrase.IsEnabled.
			if (oSecurity.PassPhrase == true)
			{
				this.btnPassPhrase.Content = "Change Passphrase";
				this.chkPassKey.IsChecked = true;
				this.chkAutEnc.IsEnabled = true;
				this.chkEncryption.IsEnabled = true;
				if (oSecurity.DataEnc == true)
				{
					this.chkEncryption.IsChecked = true;
					this.btnDataEncryption.IsEnabled = true;
				}
				else
				{
					this.chkEncryption.IsChecked = false;
					this.btnDataEncryption.IsEnabled = false;
				}
				if (oSecurity.HostAuth == true)
				{
					this.chkAutEnc.IsChecked = true;
					this.btnHostAuthentication.IsEnabled = true;
				}
				else
				{
					this.chkAutEnc.IsChecked = false;
					this.btnHostAuthentication.IsEnabled = false;
				}
                this.chkSNMP.IsEnabled = true;
                this.stSNMP.IsEnabled = true;
                this.chkSNMP.IsChecked = argWirednetwork.bSNMP;
                this.btnSetSNMPCommunityName.IsEnabled = true;
			}
			else
			{
				// Without a passphrase, every dependent option is unticked and disabled; the SNMP
				// box still shows bSNMP but cannot be changed.
				this.btnPassPhrase.Content = "Set Passphrase";
				this.chkPassKey.IsChecked = false;
                this.chkSNMP.IsChecked = argWirednetwork.bSNMP;
                this.chkSNMP.IsEnabled = false;
                this.stSNMP.IsEnabled = false;
                this.chkAutEnc.IsChecked = false;
				this.chkAutEnc.IsEnabled = false;
				this.chkEncryption.IsChecked = false;
				this.chkEncryption.IsEnabled = false;
				this.btnPassPhrase.IsEnabled = false;
				this.btnDataEncryption.IsEnabled = false;
				this.btnHostAuthentication.IsEnabled = false;
                this.btnSetSNMPCommunityName.IsEnabled = false;
			}
            // The snapshot is taken before bValueFilled is set, so it matches the values just
            // loaded.
            GetPageValues();
            bValueFilled = true;
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - Fill_Security - Exit");
		}

		public void Save_Security()
		{
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - Save_Security - Enter");
            (Application.Current.MainWindow as MainWindow).m_Devmode.eraseCardImmediately = (this.chkEraseJobData.IsChecked == true);
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - Save_Security - Exit");
		}

		private void btnPassPhrase_Click(object sender, RoutedEventArgs e)
		{
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnPassPhrase_Click - Enter");
			PrinterInterface oInterface= new PrinterInterface((Application.Current as App).PrinterName);
            // Security values are read again so the choice of dialog matches the printer's current
            // state rather than the last fill.
            oInterface.GetSecurityValues(ref oSecurity);
			if (oSecurity.PassPhrase == true)
			{
				PassPhrase dlg = new PassPhrase(oSecurity.PassPhrase);
				dlg.Owner = Application.Current.MainWindow;
				dlg.ShowDialog();
				Fill_Security();
			}
			else
			{
				// With no passphrase yet, the set dialog opens instead of the change dialog; both
				// paths refresh the page afterwards.
				SetPassPhrase dlg = new SetPassPhrase();
				dlg.Owner = Application.Current.MainWindow;
				dlg.ShowDialog();
				Fill_Security();
			}
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnPassPhrase_Click - Exit");
		}

		private void btnHostAuthentication_Click(object sender, RoutedEventArgs e)
		{
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnHostAuthentication_Click - Enter");
			ConfirmPassPhrase dlg = new ConfirmPassPhrase();
			dlg.Owner = Application.Current.MainWindow;
			dlg.ShowDialog();
			// An empty entry skips the device call; Fill_Security still runs below.
			if (dlg.strPassPhrase.Length > 0)
			{
                // Passing the entered passphrase as both old and new value acts as a check: a
                // result of 1 means it was accepted, and the configuration dialog then opens with
                // it.
                if(JaguarInvoke.SetPasskey((Application.Current as App).PrinterName, dlg.strPassPhrase, dlg.strPassPhrase) == 1)
				{
                    HostAuthentication dlgHA = new HostAuthentication(dlg.strPassPhrase);
                    dlgHA.Owner = Application.Current.MainWindow;
					dlgHA.ShowDialog();
				}
				else
				{
                    MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
			// The page is refreshed after every outcome so the controls reflect what the dialog
			// changed.
			Fill_Security();
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnHostAuthentication_Click - Exit");
		}

		private void btnDataEncryption_Click(object sender, RoutedEventArgs e)
		{
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnDataEncryption_Click - Enter");
			ConfirmPassPhrase dlg = new ConfirmPassPhrase();
			dlg.Owner = Application.Current.MainWindow;
			dlg.ShowDialog();
			if (dlg.strPassPhrase.Length > 0)
			{
                // Same passphrase check as for host authentication before the encryption dialog
                // opens.
                if(JaguarInvoke.SetPasskey((Application.Current as App).PrinterName, dlg.strPassPhrase, dlg.strPassPhrase) == 1)
				{
                    DataEncryption dlgDE = new DataEncryption(dlg.strPassPhrase);
                    dlgDE.Owner = Application.Current.MainWindow;
					dlgDE.ShowDialog();
				}
				else
				{
                    MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
			Fill_Security();
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - btnDataEncryption_Click - Exit");
		}

		private void chkPassKey_Click(object sender, RoutedEventArgs e)
		{
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkPassKey_Click - Enter");
			if (this.chkPassKey.IsChecked == true)
			{
				this.btnPassPhrase.IsEnabled = true;
			}
			else
			{
				// Turning the passphrase off clears the encryption key, then the host
				// authentication key, then the passkey, each with an empty new value. Each call
				// runs only after the previous one returned 1, and any failure ticks the box
				// again.
				if (oSecurity.PassPhrase == true)
				{
					turnOffPasskey dlg = new turnOffPasskey();
					dlg.Owner = Application.Current.MainWindow;
					dlg.ShowDialog();
					if (dlg.strPassPhrase.Length > 0)
					{
                        if (JaguarInvoke.SetEncryptionKey((Application.Current as App).PrinterName, dlg.strPassPhrase, "") == 1)
						{
                            if (JaguarInvoke.SetHostAuthenticationKey((Application.Current as App).PrinterName, dlg.strPassPhrase, "") == 1)
								{
                                if (JaguarInvoke.SetPasskey((Application.Current as App).PrinterName, dlg.strPassPhrase, "") == 1)
								{
									this.btnPassPhrase.IsEnabled = false;
									Fill_Security();
								}
								else
								{
                                    MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
									this.btnPassPhrase.IsEnabled = true;
									this.chkPassKey.IsChecked = true;
								}
							}
							else
							{
                                MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
								this.btnPassPhrase.IsEnabled = true;
								this.chkPassKey.IsChecked = true;
							}
						}
						else
						{
                            MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
							this.btnPassPhrase.IsEnabled = true;
							this.chkPassKey.IsChecked = true;
						}
					}
					else
					{
						this.btnPassPhrase.IsEnabled = true;
						this.chkPassKey.IsChecked = true;
					}
				}
				else
					this.btnPassPhrase.IsEnabled = false;
			}
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkPassKey_Click - Exit");
		}

		private void chkEncryption_Click(object sender, RoutedEventArgs e)
		{
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkEncryption_Click - Enter");
			if (this.chkEncryption.IsChecked == true)
			{
				this.btnDataEncryption.IsEnabled = true;
			}
			else
			{
				// Same pattern as host authentication: turning encryption off needs the passphrase
				// and clears the key; a failure or empty entry ticks the box again.
				if (oSecurity.DataEnc == true)
				{
					ConfirmPassPhrase dlg = new ConfirmPassPhrase();
					dlg.Owner = Application.Current.MainWindow;
					dlg.ShowDialog();
					if (dlg.strPassPhrase.Length > 0)
					{
                        if (JaguarInvoke.SetEncryptionKey((Application.Current as App).PrinterName, dlg.strPassPhrase, "") == 1)
						{
							this.btnDataEncryption.IsEnabled = false;
							Fill_Security();
						}
						else
						{
                            MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
							this.btnDataEncryption.IsEnabled = true;
							this.chkEncryption.IsChecked = true;
						}
					}
					else
					{
                        MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
						this.btnDataEncryption.IsEnabled = true;
						this.chkEncryption.IsChecked = true;
					}
				}
				else
					this.btnDataEncryption.IsEnabled = false;
			}
			JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkEncryption_Click - Exit");
		}

        /// <summary>
        /// Returns true on every path, so callers cannot tell whether the user applied or discarded
        /// the change.
        /// </summary>
        public bool NotifyChanges()
        {
			bool rv = true;
            if (this.btnApply.IsEnabled)
            {
				if (MessageBox.Show("Do you want to apply the changes?", (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
				{
					// Reuses the Apply handler with null event arguments, which that handler does
					// not read.
					btnApply_Click(this, null);
					return rv;
				}
				else
				{
					// Declining only disables Apply; the checkbox keeps the unsaved value.
					this.btnApply.IsEnabled = false;
				}
            }
			return rv;
        }

        private void chkEraseJobData_Checked(object sender, RoutedEventArgs e)
        {
            // Programmatic changes to IsChecked raise Checked, so this keeps Apply in step when
            // the box is ticked by code.
            UpdateApplyBtnStatus();
        }

        private void chkSNMP_Click(object sender, RoutedEventArgs e)
        {
            // WPF toggles IsChecked before Click fires, so chkSNMP already holds the state the
            // user asked for.
            bool bApply = true;
            ConfirmPassPhrase dlg = new ConfirmPassPhrase();
            dlg.Owner = Application.Current.MainWindow;
            dlg.ShowDialog();
            if (dlg.strPassPhrase.Length > 0)
            {
                if (JaguarInvoke.SetPasskey((Application.Current as App).PrinterName, dlg.strPassPhrase, dlg.strPassPhrase) == 1)
                {
                    // The requested SNMP state is sent only after the passphrase check returns 1.
                    if ((Application.Current.MainWindow as MainWindow).oInterface.setSNMPSecurity(chkSNMP.IsChecked == true))
                    {
                        MessageBox.Show("SNMP have been saved successfully.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                        bApply = true;
                    }
                    else
                    {
                        MessageBox.Show("Failed to save SNMP.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                        bApply = false;
                    }
                }
                else
                {
                    MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    bApply = false;
                }
            }
            else
            {
                bApply = false;
            }
            // Any failure, including an empty entry, reverses the toggle; for example a box that
            // went from unticked to ticked goes back to unticked. Setting IsChecked here raises no
            // Click, so the handler does not run again.
            if (bApply == false)
            {
                if(chkSNMP.IsChecked == true)
                    chkSNMP.IsChecked = false;
                else
                    chkSNMP.IsChecked = true;
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - Security - chkSNMP_Click - Exit");
        }

        private void btnSetSNMPCommunityName_Click(object sender, RoutedEventArgs e)
        {
            ConfirmPassPhrase dlg = new ConfirmPassPhrase();
            dlg.Owner = Application.Current.MainWindow;
            dlg.ShowDialog();
            if (dlg.strPassPhrase.Length > 0)
            {
                // Same passphrase check before the community-name dialog opens with the verified
                // passphrase.
                if (JaguarInvoke.SetPasskey((Application.Current as App).PrinterName, dlg.strPassPhrase, dlg.strPassPhrase) == 1)
                {
                    SNMPCommunityName dlgSNMP = new SNMPCommunityName(dlg.strPassPhrase);
                    dlgSNMP.Owner = Application.Current.MainWindow;
                    dlgSNMP.ShowDialog();
                }
                else
                {
                    MessageBox.Show("Please enter a valid passphrase and try again.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            // Refreshed after every outcome, as in the other passphrase-gated buttons.
            Fill_Security();
        }
    }
}
