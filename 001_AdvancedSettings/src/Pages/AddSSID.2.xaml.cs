/*
 * Runs a dialog that edits one wireless network entry for a printer: SSID, security mode, WPA key,
 * EAP method, inner authentication, identities, passwords, and the certificate files stored on the
 * device. The constructor fills the controls from the passed settings and lists the printer's
 * \WLAN folder to show which certificate slots hold a file. It then snapshots the control values,
 * and only after that does it arm the change check. The key, password and anonymous-identity
 * handlers write into oWirelessSecurity as the user types, and the change handlers call
 * UpdateApplyBtnStatus, which enables btnSelect whenever any control differs from the snapshot.
 * btnSelect_Click validates lengths, copies the remaining values into oWirelessSecurity and sets
 * bEnableApply, while the cancel and close buttons blank the result instead.
 */
namespace AdvancedSettings.Pages
{
	using System;
	using System.Text;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using Microsoft.Win32;
	using XMLParser;
	
	/// <summary>
	/// Interaction logic for AddSSID.xaml
	/// </summary>
	public partial class AddSSID : Window
	{
		/// <summary>
		/// Snapshot of the editable controls, taken by GetPageValues. The integer fields hold
		/// combo-box indexes, not the strings that oWirelessSecurity stores.
		/// </summary>
		public struct WirelessNetworkControls
		{
			public String strSSID;
			public int nSecurity;
			public String strKey;
			public int nEAP;
			public int nAuth;
			public String strUsername;
			public String strPassword;
			public String strPrivateKeyPassword;
			public String strAnonymous;
		};

		// Avoid synchronously check with the previous window - Save the present window values 
		public bool bEnableApply;
		/// <summary>
		/// The values UpdateApplyBtnStatus compares against. Its strings stay null until
		/// GetPageValues first runs, which is why that method is guarded by bValueFilled.
		/// </summary>
		private WirelessNetworkControls PageControls;
		
		/// <summary>
		/// Copies the current control values into PageControls. The key and password fields are
		/// read from the plain TextBoxes only, so the snapshot matches the masked boxes only while
		/// both hold the same text. The constructor arranges this by filling each pair with the
		/// same value.
		/// </summary>
		public void GetPageValues()
		{
			//Get SSID string
			PageControls.strSSID = this.TxtSSID.Text;
			//Get Security string
			PageControls.nSecurity = this.cmbSecurity.SelectedIndex;
			//Get Key
			PageControls.strKey = this.TxtWPA.Text;
			//Get EAP method
			PageControls.nEAP = this.cmbEAP.SelectedIndex;
            //Get Authentication
            PageControls.nAuth = this.cmbAuth.SelectedIndex;
			//Get Username and password
			PageControls.strUsername = this.TxtUsername.Text;
			PageControls.strPassword = this.TxtPassword.Text;
			PageControls.strPrivateKeyPassword = this.TxtPrivateKeyPassword.Text;
			//Get Anonymous name
			PageControls.strAnonymous = this.TxtAnonymous.Text;
		}

		/// <summary>
		/// Enables btnSelect when any control differs from the PageControls snapshot and disables
		/// it when all match. For the key and the two passwords it compares whichever box the
		/// matching check box makes visible. For example, with chkPassword unchecked, text typed in
		/// PwdPassword is compared against PageControls.strPassword.
		/// </summary>
		public void UpdateApplyBtnStatus()
		{
			bool bChanged = false;

			// Change handlers can fire while the constructor is still setting SelectedIndex and
			// Text. Before GetPageValues runs, the snapshot strings are null and CompareTo on them
			// would throw, so this method does nothing until the constructor sets bValueFilled.
			if(this.bValueFilled == false)
			{
				return;
			}

			// Each test below only ever sets bChanged to true, so the result is an OR over all
			// fields and the order of the tests does not matter.
			if(this.PageControls.strSSID.CompareTo(this.TxtSSID.Text) != 0)
			{
				bChanged = true;
			}
			if(this.PageControls.nSecurity != this.cmbSecurity.SelectedIndex)
			{
				bChanged = true;
			}
			if(true == this.chkKeyPassword.IsChecked)
			{
				if(this.PageControls.strKey.CompareTo(this.TxtWPA.Text) != 0)
				{
					bChanged = true;
				}
			}
			else if(this.PageControls.strKey.CompareTo(this.PwdWPA.Password) != 0)
			{
				bChanged = true;
			}
			if(this.PageControls.nEAP != this.cmbEAP.SelectedIndex)
			{
				bChanged = true;
			}
            if (this.PageControls.nAuth != this.cmbAuth.SelectedIndex)
            {
                bChanged = true;
            }
            if (this.PageControls.strUsername.CompareTo(this.TxtUsername.Text) != 0)
            {
                bChanged = true;
            }
			if(true == this.chkPassword.IsChecked)
			{
				if(this.PageControls.strPassword.CompareTo(this.TxtPassword.Text) != 0)
				{
					bChanged = true;
				}
			}
			else if(this.PageControls.strPassword.CompareTo(this.PwdPassword.Password) != 0)
			{
				bChanged = true;
			}
			if(true == this.chkPrivateKeyPassword.IsChecked)
			{
				if(this.PageControls.strPrivateKeyPassword.CompareTo(this.TxtPrivateKeyPassword.Text) != 0)
				{
					bChanged = true;
				}
			}
			else if(this.PageControls.strPrivateKeyPassword.CompareTo(this.PwdPrivateKeyPassword.Password) != 0)
			{
				bChanged = true;
			}
			if(this.PageControls.strAnonymous.CompareTo(this.TxtAnonymous.Text) != 0)
			{
				bChanged = true;
			}

			// After an unchanged load this leaves btnSelect disabled, so the user must alter at
			// least one field before the dialog can be confirmed.
			this.btnSelect.IsEnabled = bChanged;
		}

		/// <summary>
		/// Set once, at the end of the constructor, and never cleared.
		/// </summary>
		private bool bValueFilled = false;

		/// <summary>
		/// True when editing an existing entry. When false, btnSelect_Click refuses to close while
		/// MainWindow reports that the SSID already exists.
		/// </summary>
		private bool m_bEdit;

        /// <summary>
        /// Working result of the dialog. The key, password, private-key password and
        /// anonymous-identity handlers write into it as the user types, btnSelect_Click completes
        /// it, and the cancel and close buttons blank it.
        /// </summary>
        public Communication.stWirelessSecurity oWirelessSecurity = new Communication.stWirelessSecurity();
		/// <summary>
		/// Reference values for UpdateBtnControls, assigned from the same constructor argument as
		/// oWirelessSecurity.
		/// </summary>
		public Communication.stWirelessSecurity oWirelessSecurityTemp = new Communication.stWirelessSecurity();

		/// <summary>
		/// Turns the \WLAN listing returned by the printer into the certificate file names shown in
		/// the four slots.
		/// </summary>
		XMLParser.GeneralStatusParser oParser = new XMLParser.GeneralStatusParser();

		/// <summary>
		/// Receives the loaded key in the constructor, but only when that key is at least 8
		/// characters long.
		/// </summary>
		public String strPassword = "";

		/// <summary>
		/// The SSID the window was opened with; it stays empty when none was passed.
		/// </summary>
		public String strCurSelectedSSID = "";

		/// <summary>
		/// Device path used to upload and delete the server certificate. The client certificate,
		/// private key and PAC slots below use their own fixed paths in the same way.
		/// </summary>
		public String strDefaultServerCerName = @"\WLAN\CACERTSV.NRD";

		public String strDefaultClientCerName = @"\WLAN\CERTCLN.NRD";

		public String strDefaultPrivateKeyCerName = @"\WLAN\PRIVKEY.NRD";

		public String strDefaultPACName = @"\WLAN\ZEBRA.PAC";

        /// <summary>
        /// Order matters here. Combo items must exist before indexes are set, and the EAP index is
        /// chosen before the passwords are filled. The snapshot is taken last, after the device
        /// listing, so a freshly loaded dialog starts with btnSelect disabled.
        /// </summary>
        public AddSSID(Communication.stWirelessSecurity oSec,bool bEDit)
        {
            this.m_bEdit = bEDit;
			oWirelessSecurity = oSec;
			oWirelessSecurityTemp = oSec;
			InitializeComponent();
			// Item order fixes the index meaning used throughout: 0 none, 1 WPA-PSK, 2 WPA-EAP.
			// btnSelect_Click stores the item text itself as strSecurity, so index 0 yields the
			// localized resource string.
			this.cmbSecurity.Items.Add(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_NK_NONE"));
			this.cmbSecurity.Items.Add("WPA-PSK");
			this.cmbSecurity.Items.Add("WPA-EAP");

			// EAP indexes 0 to 3 are TLS, TTLS, PEAP and FAST. UpdateControls, btnSelect_Click and
			// the loading switch below all rely on this order.
			this.cmbEAP.Items.Add("TLS");
			this.cmbEAP.Items.Add("TTLS");
			this.cmbEAP.Items.Add("PEAP");
			this.cmbEAP.Items.Add("FAST");
			this.cmbEAP.SelectedIndex = 0;

			// Inner authentication indexes 0 to 3 are PAP, CHAP, MSCHAP and MSCHAPv2. Only the
			// TTLS path reads or writes them.
			this.cmbAuth.Items.Add("PAP");
			this.cmbAuth.Items.Add("CHAP");
			this.cmbAuth.Items.Add("MSCHAP");
			this.cmbAuth.Items.Add("MSCHAPv2");
			this.cmbAuth.SelectedIndex = 0;

			this.cmbSecurity.SelectedIndex = 0;
            
			// A null or empty SSID leaves both the box and strCurSelectedSSID empty.
			if(oWirelessSecurity.strSSID != null && oWirelessSecurity.strSSID.Length > 0)
			{
				this.TxtSSID.Text = oWirelessSecurity.strSSID;
				this.strCurSelectedSSID = oWirelessSecurity.strSSID;
			}

			// Several spellings are accepted for each mode. Any other value leaves index 0
			// selected, so an unknown mode loads as none.
			if(oWirelessSecurity.strSecurity != null && oWirelessSecurity.strSecurity.Length > 0)
			{
				switch(oWirelessSecurity.strSecurity)
				{
					case "none":
					case "None":
						this.cmbSecurity.SelectedIndex = 0;
						break;
					case "wpa psk":
					case "WPA PSK":
					case "WPA-PSK":
						this.cmbSecurity.SelectedIndex = 1;
						break;
					case "wpa eap":
					case "WPA EAP":
					case "WPA-EAP":
						this.cmbSecurity.SelectedIndex = 2;
						break;
				}
			}	
			// Keys shorter than 8 characters are not loaded and both key boxes stay empty; for
			// example, a stored 6-character key shows as blank.
			if(oWirelessSecurity.strKey != null && oWirelessSecurity.strKey.Length >= 8)
			{
				this.TxtWPA.Text = oWirelessSecurity.strKey;
				this.PwdWPA.Password =  oWirelessSecurity.strKey;
				this.strPassword = oWirelessSecurity.strKey;
			}

			// The method is lowercased before matching, so "TTLS" and "ttls" both select index 1,
			// and an unknown method keeps TLS. The identity and password fields below are loaded
			// only when some method is present.
			if(oWirelessSecurity.strEAP != null && oWirelessSecurity.strEAP.Length > 0)
			{
				switch(oWirelessSecurity.strEAP.ToLower())
				{					
					case "tls":
						this.cmbEAP.SelectedIndex = 0;
						break;
					case "ttls":
						this.cmbEAP.SelectedIndex = 1;						
						// The inner authentication is read only for TTLS; for the other methods
						// cmbAuth stays at PAP.
						if(oWirelessSecurity.strAuth != null && oWirelessSecurity.strAuth.Length > 0)
						{
							switch(oWirelessSecurity.strAuth.ToLower())
							{
								case "pap":
									this.cmbAuth.SelectedIndex = 0;
									break;
								case "chap":
									this.cmbAuth.SelectedIndex = 1;
									break;
								case "mschap":
									this.cmbAuth.SelectedIndex = 2;
									break;
								case "mschapv2":
									this.cmbAuth.SelectedIndex = 3;
									break;
							}
						}
						break;
					case "peap":
						this.cmbEAP.SelectedIndex = 2;
						break;
					case "fast":
						this.cmbEAP.SelectedIndex = 3;
						break;
				}
				// Each null check leaves its box empty when the stored field is missing.
				if(oWirelessSecurity.strUsername != null)
				{
					this.TxtUsername.Text = oWirelessSecurity.strUsername;
				}

				if(oWirelessSecurity.strAnonymous != null)
				{
					this.TxtAnonymous.Text = oWirelessSecurity.strAnonymous;
				}

				// Filled after cmbEAP is set, because if the selection change raises
				// cmbEAP_SelectionChanged, it blanks the password boxes for any method other than
				// TLS. Loading the password first would lose it.
				if(oWirelessSecurity.strPassword != null)
				{
					this.PwdPassword.Password = oWirelessSecurity.strPassword;
					this.TxtPassword.Text = oWirelessSecurity.strPassword;
				}

				if(oWirelessSecurity.strPrivateKeyPassword != null)
				{
					this.PwdPrivateKeyPassword.Password = oWirelessSecurity.strPrivateKeyPassword;
					this.TxtPrivateKeyPassword.Text = oWirelessSecurity.strPrivateKeyPassword;
				}
				
			}
			// Reads the printer's certificate folder so the slot boxes and Add/Remove buttons
			// reflect the device before the snapshot is taken.
			GetWirelessEAPInfo();
			GetPageValues();
			// From here on, every edit is compared against the snapshot just taken.
			this.bValueFilled = true;
			UpdateApplyBtnStatus();
        }		

		/// <summary>
		/// Blanks the result fields before closing, so a caller reading oWirelessSecurity sees
		/// empty values rather than partly edited ones. strAnonymous is not blanked here, while
		/// CloseButton_Click also blanks it.
		/// </summary>
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			oWirelessSecurity.strKey = "";
			oWirelessSecurity.strEAP = "";
			oWirelessSecurity.strAuth = "";
			oWirelessSecurity.strUsername = "";
			oWirelessSecurity.strPassword = "";
			oWirelessSecurity.strSSID = "";
			oWirelessSecurity.strSecurity = "";
			oWirelessSecurity.strPrivateKeyPassword = "";
			Close();
		}

		/// <summary>
		/// Confirms the dialog. A failed length check returns without closing, and so does an SSID
		/// that already exists in add mode, letting the user correct the entry. Otherwise
		/// oWirelessSecurity holds the confirmed values when the window closes.
		/// </summary>
		private void btnSelect_Click(object sender, RoutedEventArgs e)
		{
			oWirelessSecurity.strSSID = this.TxtSSID.Text;
			// Stores the displayed item text, for example "WPA-PSK", not the index.
			oWirelessSecurity.strSecurity = (string)this.cmbSecurity.SelectedItem;

			if(this.cmbSecurity.SelectedIndex == 0)
			{//None
				// With no security selected, the key is dropped from both the result and the
				// boxes.
				oWirelessSecurity.strKey = "";
				this.PwdWPA.Password = "";
				this.TxtWPA.Text = "";
			}
			else if (cmbSecurity.SelectedIndex == 1)
			{//WPA-PSK
				// A key of 1 to 7 characters is rejected and cleared, while an empty key passes.
				// strKey is checked rather than the boxes because the key change handlers keep it
				// in step with whichever box was last edited.
				if(oWirelessSecurity.strKey != null && oWirelessSecurity.strKey.Length < 8 && oWirelessSecurity.strKey.Length > 0)
				{
					oWirelessSecurity.strKey = "";
					this.PwdWPA.Password = "";
					this.TxtWPA.Text = "";
					MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_SECURITYPASS_VALIDATION"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
			}
			else
			{//WPA-EAP
				//Save WPA-EAP Method Info
				oWirelessSecurity.strAnonymous = this.TxtAnonymous.Text;
				// The identities are copied without any length check.
				oWirelessSecurity.strUsername = this.TxtUsername.Text;
								
				// The same 1-to-7 rule applies to the EAP password and, below, to the private-key
				// password, and both show the same message text. An empty value is accepted.
				if(oWirelessSecurity.strPassword != null && oWirelessSecurity.strPassword.Length < 8 && oWirelessSecurity.strPassword.Length > 0)
				{
					MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_EAPPRIVATEKEYPASS_VALIDATION"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
					oWirelessSecurity.strPassword = "";
					this.PwdPassword.Password = "";
					this.TxtPassword.Text = "";
					return;
				}

				if(oWirelessSecurity.strPrivateKeyPassword != null && oWirelessSecurity.strPrivateKeyPassword.Length < 8 && oWirelessSecurity.strPrivateKeyPassword.Length > 0)
				{
					MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_EAPPRIVATEKEYPASS_VALIDATION"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
					oWirelessSecurity.strPrivateKeyPassword = "";
					this.PwdPrivateKeyPassword.Password = "";
					this.TxtPrivateKeyPassword.Text = "";
					return;
				}				

				// Converts the EAP index to the lowercase method name, which the constructor's
				// loading switch accepts when the entry is opened again.
				switch(this.cmbEAP.SelectedIndex)
				{
					case 0://TLS
						oWirelessSecurity.strEAP = "tls";
						break;
					case 1://TTLS
						oWirelessSecurity.strEAP = "ttls";
						break;
					case 2://PEAP
						oWirelessSecurity.strEAP = "peap";
						break;
					case 3://FAST
						oWirelessSecurity.strEAP = "fast";
						break;
				}
				// Only TTLS carries an inner authentication; every other method stores an empty
				// strAuth.
				if(this.cmbEAP.SelectedIndex == 1)
				{//TTLS
					switch(this.cmbAuth.SelectedIndex)
					{
						case 0://PAP
							oWirelessSecurity.strAuth = "pap";
							break;
						case 1://CHAP
							oWirelessSecurity.strAuth = "chap";
							break;
						case 2://MSCHAP
							oWirelessSecurity.strAuth = "mschap";
							break;
						case 3://MSCHAPv2
							oWirelessSecurity.strAuth = "mschapv2";
							break;
					}
				}
				else
				{
					oWirelessSecurity.strAuth = "";
				}
			}
			// bEnableApply is computed before the duplicate check, so it is set even when the
			// window stays open.
			UpdateBtnControls();
            if (!m_bEdit)
            {
                // In add mode, a name already in MainWindow's list keeps the dialog open. Edit
                // mode skips this check, so an entry can be saved under its own name.
                if (((MainWindow)App.Current.MainWindow).IsExistSSID(this.TxtSSID.Text) == true)
                {
                    return;
                }
            }
			Close();
		}

		private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Moves the window while the left button is held on the title bar element.
			DragMove();
		}

		/// <summary>
		/// Same as cancel, but also blanks strAnonymous.
		/// </summary>
		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			oWirelessSecurity.strKey = "";
			oWirelessSecurity.strEAP = "";
			oWirelessSecurity.strAuth = "";
			oWirelessSecurity.strUsername = "";
			oWirelessSecurity.strPassword = "";
			oWirelessSecurity.strSSID = "";
			oWirelessSecurity.strSecurity = "";
			oWirelessSecurity.strPrivateKeyPassword = "";
			oWirelessSecurity.strAnonymous = "";
			Close();
		}

		/// <summary>
		/// Enables only the panels that apply to the chosen mode. None disables everything and
		/// WPA-PSK enables just the key panel. WPA-EAP enables the method panel and leaves the rest
		/// to UpdateControls, based on the current EAP method.
		/// </summary>
		private void cmbSecurity_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			switch(cmbSecurity.SelectedIndex)
			{
				case 0:
					this.stEAPMethod.IsEnabled = false;
					this.stAuthentication.IsEnabled = false;
					this.stAnonymousIdentity.IsEnabled = false;
					this.stPassword.IsEnabled = false;
					this.stUserName.IsEnabled = false;
					this.stServer.IsEnabled = false;
					this.stClient.IsEnabled = false;
					this.stClientPrivate.IsEnabled = false;
					this.stPAC.IsEnabled = false;
					this.stWPA.IsEnabled = false;
					this.stPrivateKeyPassword.IsEnabled = false;
					UpdateApplyBtnStatus();
					break;
				case 1:
					this.stEAPMethod.IsEnabled = false;
					this.stAuthentication.IsEnabled = false;
					this.stAnonymousIdentity.IsEnabled = false;
					this.stPassword.IsEnabled = false;
					this.stUserName.IsEnabled = false;
					this.stServer.IsEnabled = false;
					this.stClient.IsEnabled = false;
					this.stClientPrivate.IsEnabled = false;
					this.stPrivateKeyPassword.IsEnabled = false;
					this.stPAC.IsEnabled = false;
					this.stWPA.IsEnabled = true;
					UpdateApplyBtnStatus();
					break;
				case 2:
					this.stWPA.IsEnabled = false;
					this.stEAPMethod.IsEnabled = true;
					// UpdateControls disables this panel again unless the method is TLS.
					this.stPrivateKeyPassword.IsEnabled = true;
					UpdateControls();					
					break;
			}
		}

		/// <summary>
		/// Disables the EAP sub-panels, leaving only the user name on, then enables the ones the
		/// selected method uses. For example, PEAP enables anonymous identity, user name, password
		/// and the server certificate slot. It ends by refreshing btnSelect.
		/// </summary>
		private void UpdateControls()
		{
			this.stAuthentication.IsEnabled = false;			
			this.stAnonymousIdentity.IsEnabled = false;
			this.stPassword.IsEnabled = false;	
			this.stUserName.IsEnabled = true;
			this.stServer.IsEnabled = false;
			this.stClient.IsEnabled = false;
			this.stClientPrivate.IsEnabled = false;
			this.stPAC.IsEnabled = false;
			this.stPrivateKeyPassword.IsEnabled = false;
			
			switch(this.cmbEAP.SelectedIndex)
			{
				case 0://TLS
					this.stPassword.IsEnabled = true;	
					this.stUserName.IsEnabled = true;
					this.stServer.IsEnabled = true;
					this.stClient.IsEnabled = true;
					this.stClientPrivate.IsEnabled = true;
					this.stPrivateKeyPassword.IsEnabled = true;
					break;
				case 1://TTLS
					this.stAuthentication.IsEnabled = true;						
					this.stUserName.IsEnabled = true;
					this.stPassword.IsEnabled = true;
					this.stServer.IsEnabled = true;
					this.stAnonymousIdentity.IsEnabled = true;
					break;
				case 2://PEAP
					this.stAnonymousIdentity.IsEnabled = true;
					this.stUserName.IsEnabled = true;
					this.stPassword.IsEnabled = true;
					this.stServer.IsEnabled = true;					
					break;
				case 3://FAST
					this.stPassword.IsEnabled = true;
					this.stAnonymousIdentity.IsEnabled = true;
					this.stPAC.IsEnabled = true;
					break;
			}
			
			// Only the filled case is set here; an empty slot keeps the Add/Remove state last set
			// by GetWirelessEAPInfo. The PAC slot buttons are set only in GetWirelessEAPInfo.
			if(this.TxtServer.Text.CompareTo("") != 0)
			{
				this.btnAddSC.IsEnabled = false;
				this.btnRemoveSC.IsEnabled = true;
			}

			if(this.TxtClient.Text.CompareTo("") != 0)
			{
				this.btnAddCC.IsEnabled = false;
				this.btnRemoveCC.IsEnabled = true;
			}

			if(this.TxtClientPrivate.Text.CompareTo("") != 0)
			{
				this.btnAddCPK.IsEnabled = false;
				this.btnRemoveCPK.IsEnabled = true;
			}

			UpdateApplyBtnStatus();
		}

		//Event handler for EAP Combobox change
		private void cmbEAP_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UpdateControls();
			// Any method other than TLS clears both password boxes, and through the password
			// change handlers this also empties oWirelessSecurity.strPassword.
			if(this.cmbEAP.SelectedIndex > 0)
			{
				this.PwdPassword.Password = "";
				this.TxtPassword.Text = "";
			}
		}

		/// <summary>
		/// Switches the key between masked and plain display. The box about to appear is first
		/// loaded from oWirelessSecurity.strKey, so either view shows the latest key whichever one
		/// was edited.
		/// </summary>
		private void chkKeyPassword_Click(object sender, RoutedEventArgs e)
		{
			if(false == this.chkKeyPassword.IsChecked)
			{
				this.PwdWPA.Password = this.oWirelessSecurity.strKey;

				this.PwdWPA.Visibility = Visibility.Visible;
				this.TxtWPA.Visibility = Visibility.Hidden;
			}
			else
			{
				this.TxtWPA.Text = this.oWirelessSecurity.strKey;
 
                this.PwdWPA.Visibility = Visibility.Hidden;
                this.TxtWPA.Visibility = Visibility.Visible;
			}
			UpdateApplyBtnStatus();

		}

		/// <summary>
		/// Keeps strKey in step with the masked box. The plain-box handler below does the same, so
		/// strKey holds the last edit made in either box.
		/// </summary>
		private void PwdWPA_PasswordChanged(object sender, RoutedEventArgs e)
		{
			this.oWirelessSecurity.strKey = this.PwdWPA.Password;
			UpdateApplyBtnStatus();
		}

		private void TxtWPA_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.oWirelessSecurity.strKey = this.TxtWPA.Text;
			UpdateApplyBtnStatus();

		}

		/// <summary>
		/// Uploads a chosen file to the printer as the server certificate at
		/// strDefaultServerCerName. A cancelled dialog does nothing, and a zero return from
		/// ZMWUploadProfile is treated as failure. On success the folder is listed again, so the
		/// slot shows the file and Add becomes disabled.
		/// </summary>
		private void btnAddSC_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog openFileDlg = new OpenFileDialog();
			openFileDlg.Title = AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_SELECT_CERTFILE");
			openFileDlg.Filter = "Certificate files (*.pem)|*.pem|Certificate files (*.der)|*.der|All files (*.*)|*.*";
			// ShowDialog returns a nullable bool, and comparing it with true treats both false and
			// null as no file chosen.
			Nullable<bool> result = openFileDlg.ShowDialog();
			if(result == true)
			{
				if(0 == Communication.JaguarInvoke.ZMWUploadProfile((Application.Current as App).PrinterName, strDefaultServerCerName, openFileDlg.FileName))
				{
					MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_UPDATE_SERVERCERT_FAIL"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				GetWirelessEAPInfo();
				MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_UPDATE_SERVERCERT"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		/// <summary>
		/// Same upload flow for the client certificate, stored at strDefaultClientCerName.
		/// </summary>
		private void btnAddCC_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog openFileDlg = new OpenFileDialog();
			openFileDlg.Title = "Select a certificate file";
			openFileDlg.Filter = "Certificate files (*.pem)|*.pem|Certificate files (*.der)|*.der|All files (*.*)|*.*";
			Nullable<bool> result = openFileDlg.ShowDialog();
			if(result == true)
			{
				if(0 == Communication.JaguarInvoke.ZMWUploadProfile((System.Windows.Application.Current as App).PrinterName, strDefaultClientCerName, openFileDlg.FileName))
				{
					MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_UPDATE_CLIENTCERT_FAIL"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				GetWirelessEAPInfo();
				MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_UPDATE_CLIENTCERT"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		/// <summary>
		/// Same upload flow for the client private key, stored at strDefaultPrivateKeyCerName.
		/// </summary>
		private void btnAddCPK_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog openFileDlg = new OpenFileDialog();
			openFileDlg.Title = "Select a certificate file";
			openFileDlg.Filter = "Certificate files (*.pem)|*.pem|Certificate files (*.der)|*.der|All files (*.*)|*.*";
			Nullable<bool> result = openFileDlg.ShowDialog();
			if(result == true)
			{
				if(0 == Communication.JaguarInvoke.ZMWUploadProfile((System.Windows.Application.Current as App).PrinterName, strDefaultPrivateKeyCerName, openFileDlg.FileName))
				{
					MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_UPDATE_CLIENTPRIVATEKEYCERT_FAIL"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				GetWirelessEAPInfo();
				MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_UPDATE_CLIENTPRIVATEKEYCERT"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		/// <summary>
		/// Same upload flow for the PAC file, stored at strDefaultPACName, using the same
		/// certificate file filters.
		/// </summary>
		private void btnAddPAC_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog openFileDlg = new OpenFileDialog();
			openFileDlg.Title = "Select a certificate file";
			openFileDlg.Filter = "Certificate files (*.pem)|*.pem|Certificate files (*.der)|*.der|All files (*.*)|*.*";
			Nullable<bool> result = openFileDlg.ShowDialog();
			if(result == true)
			{
				if(0 == Communication.JaguarInvoke.ZMWUploadProfile((System.Windows.Application.Current as App).PrinterName, strDefaultPACName, openFileDlg.FileName))
				{
					MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_UPDATE_PAC_FAIL"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				GetWirelessEAPInfo();
				MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_UPDATE_PAC"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		/// <summary>
		/// Resets the controls to an empty entry with no security. Files on the printer and the
		/// show-password check boxes are left as they are. The panel states set at the end come
		/// after the security and EAP change handlers run, so they are the ones that stay.
		/// </summary>
		private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
		{
			this.TxtSSID.Text = "";
			this.cmbSecurity.SelectedIndex = 0;
			this.TxtWPA.Text = "";
			this.PwdWPA.Password = "";
			this.cmbEAP.SelectedIndex = 0;
			this.cmbAuth.SelectedIndex = 0;
			this.TxtAnonymous.Text = "";
			this.TxtUsername.Text = "";
			this.PwdPassword.Password = "";
			this.PwdPrivateKeyPassword.Password = "";
			this.TxtPassword.Text = "";
			this.TxtPrivateKeyPassword.Text = "";
			this.stServer.IsEnabled = false;
			this.stClient.IsEnabled = false;
			this.stClientPrivate.IsEnabled = false;
			this.stPAC.IsEnabled = false;
			this.stUserName.IsEnabled = false;
			this.stPassword.IsEnabled = false;
			this.stPrivateKeyPassword.IsEnabled = false;
		}

		/// <summary>
		/// The plain and masked password boxes both write to strPassword, so it holds the last edit
		/// made in either.
		/// </summary>
		private void TxtPassword_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.oWirelessSecurity.strPassword = this.TxtPassword.Text;
			UpdateApplyBtnStatus();
		}

		private void PwdPassword_PasswordChanged(object sender, RoutedEventArgs e)
		{
			this.oWirelessSecurity.strPassword = this.PwdPassword.Password;
			UpdateApplyBtnStatus();
		}

		/// <summary>
		/// Same show/hide swap as chkKeyPassword_Click, applied to the EAP password.
		/// </summary>
		private void chkPassword_Click(object sender, RoutedEventArgs e)
		{
			if(true == this.chkPassword.IsChecked)
			{
				this.TxtPassword.Text = this.oWirelessSecurity.strPassword;
				this.TxtPassword.Visibility = Visibility.Visible;
				this.PwdPassword.Visibility = Visibility.Hidden;
			}
			else
			{
				this.PwdPassword.Password = this.oWirelessSecurity.strPassword;
				this.TxtPassword.Visibility = Visibility.Hidden;
				this.PwdPassword.Visibility = Visibility.Visible;
			}
			UpdateApplyBtnStatus();

		}

		/// <summary>
		/// Sets bEnableApply when a confirmed value differs from oWirelessSecurityTemp; it only
		/// ever sets the flag to true and never clears it. A null reference field skips its test,
		/// and the EAP-only fields are compared only when WPA-EAP is selected.
		/// </summary>
		private void UpdateBtnControls()
		{
			if(this.chkKeyPassword.IsChecked == true)
			{
				if(this.oWirelessSecurityTemp.strKey != null && oWirelessSecurityTemp.strKey.CompareTo(this.TxtWPA.Text) != 0)
				{
					this.bEnableApply = true; 
				}
			}
			else
			{
				if(this.oWirelessSecurityTemp.strKey != null && oWirelessSecurityTemp.strKey.CompareTo(this.PwdWPA.Password) != 0)
				{					
					this.bEnableApply = true; 
				}
			}

			// Compared against the displayed item text, which is the same text btnSelect_Click
			// stores.
			if(this.oWirelessSecurityTemp.strSecurity != null && oWirelessSecurityTemp.strSecurity.CompareTo((string)this.cmbSecurity.SelectedItem) != 0)
			{
				this.bEnableApply = true; 
			}
			
			if(this.oWirelessSecurityTemp.strSSID != null && oWirelessSecurityTemp.strSSID.CompareTo(this.TxtSSID.Text) != 0)
			{					
				this.bEnableApply = true; 
			}

			if(this.cmbSecurity.SelectedIndex == 2)
			{
				if(this.oWirelessSecurityTemp.strUsername != null && oWirelessSecurityTemp.strUsername.CompareTo(this.TxtUsername.Text) != 0)
				{					
					this.bEnableApply = true; 
				}


				if(this.chkPassword.IsChecked == true)
				{
					if(this.oWirelessSecurityTemp.strPassword != null && oWirelessSecurityTemp.strPassword.CompareTo(this.TxtPassword.Text) != 0)
					{
						this.bEnableApply = true; 
					}
				}
				else
				{
					if(this.oWirelessSecurityTemp.strPassword != null && oWirelessSecurityTemp.strPassword.CompareTo(this.PwdPassword.Password) != 0)
					{					
						this.bEnableApply = true; 
					}
				}
				
				// The EAP and authentication tests compare against the displayed item text of
				// their combo boxes.
				if(this.oWirelessSecurityTemp.strEAP != null && oWirelessSecurityTemp.strEAP.CompareTo((string)this.cmbEAP.SelectedItem) != 0)
				{					
					this.bEnableApply = true; 
				}

				
				if(this.oWirelessSecurityTemp.strAuth != null && oWirelessSecurityTemp.strAuth.CompareTo((string)this.cmbAuth.SelectedItem) != 0)
				{						
					this.bEnableApply = true; 
				}
			}
		}

		//Get device's certificate info
		private void GetWirelessEAPInfo()
		{
			// Lists the printer's \WLAN folder into a 72000-character buffer, whose size is also
			// passed to ZMWGetDirList, then sets each of the four slots from the parsed names.
			// Each slot ends either filled, with Add disabled and Remove enabled, or empty with
			// the reverse. A filled slot must therefore be removed before another file can be
			// added.
			StringBuilder sOut = new StringBuilder(72000);
			Communication.JaguarInvoke.ZMWGetDirList((Application.Current as App).PrinterName, "\\WLAN", sOut, 72000);
			String StrWirelessEAPInfo = sOut.ToString();
			// With an empty listing the file boxes are cleared and every slot is put in the
			// Add state.
			if(StrWirelessEAPInfo.Length == 0)
			{
				this.TxtServer.Text = "";
				this.TxtClient.Text = "";
				this.TxtClientPrivate.Text = "";
				this.TxtPAC.Text = "";
				this.btnAddSC.IsEnabled = true;
				this.btnRemoveSC.IsEnabled = false;
				this.btnAddCC.IsEnabled = true;
				this.btnRemoveCC.IsEnabled = false;
				this.btnAddCPK.IsEnabled = true;
				this.btnRemoveCPK.IsEnabled = false;
				this.btnAddPAC.IsEnabled = true;
				this.btnRemovePAC.IsEnabled = false;
				return;
			}
			ZMWirelessCertifcate oCertifcate = new ZMWirelessCertifcate();
			// The parser fills oCertifcate with the file names it finds, and any name it leaves
			// null is shown as an empty box.
			oParser.ParseWirelessCertificate(StrWirelessEAPInfo, ref oCertifcate);

			//Update Server certificate
			if(oCertifcate.ServerCertFileName != null)
			{
				this.TxtServer.Text = oCertifcate.ServerCertFileName;
			}
			else
			{
				this.TxtServer.Text = "";
			}

			//Update client certificate
			if(oCertifcate.ClientCertFileName != null)
			{
				this.TxtClient.Text = oCertifcate.ClientCertFileName;
			}
			else
			{
				this.TxtClient.Text = "";
			}

			//Update Client Private key
			if(oCertifcate.PrivateKeyFileName != null)
			{
				this.TxtClientPrivate.Text = oCertifcate.PrivateKeyFileName;
			}
			else
			{
				this.TxtClientPrivate.Text = "";
			}

			//Update PAC Info
			if(oCertifcate.PACFileName != null)
			{
				this.TxtPAC.Text = oCertifcate.PACFileName;
			}
			else
			{
				this.TxtPAC.Text = "";
			}


			// Unlike UpdateControls, both outcomes are set here for every slot, so this call fully
			// resets the Add/Remove buttons.
			if(this.TxtServer.Text.CompareTo("") != 0)
			{
				this.btnAddSC.IsEnabled = false;
				this.btnRemoveSC.IsEnabled = true;
			}
			else
			{
				this.btnAddSC.IsEnabled = true;
				this.btnRemoveSC.IsEnabled = false;
			}

			if(this.TxtClient.Text.CompareTo("") != 0)
			{
				this.btnAddCC.IsEnabled = false;
				this.btnRemoveCC.IsEnabled = true;
			}
			else
			{
				this.btnAddCC.IsEnabled = true;
				this.btnRemoveCC.IsEnabled = false;
			}

			if(this.TxtClientPrivate.Text.CompareTo("") != 0)
			{
				this.btnAddCPK.IsEnabled = false;
				this.btnRemoveCPK.IsEnabled = true;
			}
			else
			{
				this.btnAddCPK.IsEnabled = true;
				this.btnRemoveCPK.IsEnabled = false;
			}

			if(this.TxtPAC.Text.CompareTo("") != 0)
			{
				this.btnAddPAC.IsEnabled = false;
				this.btnRemovePAC.IsEnabled = true;
			}
			else
			{
				this.btnAddPAC.IsEnabled = true;
				this.btnRemovePAC.IsEnabled = false;
			}
		}

		/// <summary>
		/// Deletes the server certificate from the printer after an OK/Cancel warning, and Cancel
		/// does nothing. A zero return from ZMWDeleteCertificate is treated as failure. On success
		/// the folder is listed again, so the slot empties and Add is enabled again.
		/// </summary>
		private void btnRemoveSC_Click(object sender, RoutedEventArgs e)
		{
			if(System.Windows.MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_SERVERCERT_MSG"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
			{
				if(0 == Communication.JaguarInvoke.ZMWDeleteCertificate((System.Windows.Application.Current as App).PrinterName, strDefaultServerCerName))
				{
					MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_SERVERCERT_DELETE_FAIL"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				GetWirelessEAPInfo();
				MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_SERVERCERT_DELETE"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		/// <summary>
		/// Same confirm-and-delete flow for the client certificate.
		/// </summary>
		private void btnRemoveCC_Click(object sender, RoutedEventArgs e)
		{
			if(System.Windows.MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_CLIENTCERT_MSG"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
			{
				if(0 == Communication.JaguarInvoke.ZMWDeleteCertificate((System.Windows.Application.Current as App).PrinterName, strDefaultClientCerName))
				{
					MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_CLIENTCERT_DELETE_FAIL"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				GetWirelessEAPInfo();
				MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_CLIENTCERT_DELETE"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		/// <summary>
		/// Same confirm-and-delete flow for the client private key.
		/// </summary>
		private void btnRemoveCPK_Click(object sender, RoutedEventArgs e)
		{
			if(System.Windows.MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_CLIENTPRIVKEYCERT_MSG"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
			{
				if(0 == Communication.JaguarInvoke.ZMWDeleteCertificate((System.Windows.Application.Current as App).PrinterName, strDefaultPrivateKeyCerName))
				{
					MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_CLIENTPRIVKEYCERT_DELETE_FAIL"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				GetWirelessEAPInfo();
				MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_CLIENTPRIVKEYCERT_DELETE"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		/// <summary>
		/// Same confirm-and-delete flow for the PAC file.
		/// </summary>
		private void btnRemovePAC_Click(object sender, RoutedEventArgs e)
		{
			if(System.Windows.MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_PAC_MSG"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
			{
				if(0 == Communication.JaguarInvoke.ZMWDeleteCertificate((System.Windows.Application.Current as App).PrinterName, strDefaultPACName))
				{
					MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_PAC_DELETE_FAIL"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				GetWirelessEAPInfo();
				MessageBox.Show(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ADDSSID_PAC_DELETE"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		/// <summary>
		/// SSID, authentication and user name edits only refresh btnSelect; their values reach
		/// oWirelessSecurity only in btnSelect_Click.
		/// </summary>
		private void TxtSSID_TextChanged(object sender, TextChangedEventArgs e)
		{
			UpdateApplyBtnStatus();
		}

		private void cmbAuth_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UpdateApplyBtnStatus();
		}

		private void TxtUsername_TextChanged(object sender, TextChangedEventArgs e)
		{
			UpdateApplyBtnStatus();
		}

		/// <summary>
		/// Same show/hide swap, applied to the private-key password.
		/// </summary>
		private void chkPrivateKeyPassword_Click(object sender, RoutedEventArgs e)
		{
			if(true == this.chkPrivateKeyPassword.IsChecked)
			{
				this.TxtPrivateKeyPassword.Text = this.oWirelessSecurity.strPrivateKeyPassword;
				this.TxtPrivateKeyPassword.Visibility = Visibility.Visible;
				this.PwdPrivateKeyPassword.Visibility = Visibility.Hidden;
			}
			else
			{
				this.PwdPrivateKeyPassword.Password = this.oWirelessSecurity.strPrivateKeyPassword;
				this.TxtPrivateKeyPassword.Visibility = Visibility.Hidden;
				this.PwdPrivateKeyPassword.Visibility = Visibility.Visible;
			}
			UpdateApplyBtnStatus();

		}

		/// <summary>
		/// Both private-key boxes write strPrivateKeyPassword, so it holds the last edit made in
		/// either.
		/// </summary>
		private void PwdPrivateKeyPassword_PasswordChanged(object sender, RoutedEventArgs e)
		{
			this.oWirelessSecurity.strPrivateKeyPassword = this.PwdPrivateKeyPassword.Password;
			UpdateApplyBtnStatus();
		}

		private void TxtPrivateKeyPassword_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.oWirelessSecurity.strPrivateKeyPassword = this.TxtPrivateKeyPassword.Text;
			UpdateApplyBtnStatus();
		}

		private void TxtAnonymous_TextChanged(object sender, TextChangedEventArgs e)
		{
			// The anonymous identity is written as it is typed, and written again in
			// btnSelect_Click when WPA-EAP is confirmed.
			this.oWirelessSecurity.strAnonymous = this.TxtAnonymous.Text;
			UpdateApplyBtnStatus();
		}
	}
}
