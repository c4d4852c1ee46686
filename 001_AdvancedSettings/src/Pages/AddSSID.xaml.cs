/*
 * Edits one wireless network entry (SSID, security mode, WPA key or EAP settings) and manages the
 * EAP certificate and PAC files kept on the printer. The constructor loads the passed
 * stWirelessSecurity into the controls and reads the printer's certificate listing. It then
 * snapshots the controls into PageControls and only after that sets bValueFilled, so
 * UpdateApplyBtnStatus can compare against that baseline. Change handlers copy edited secrets into
 * oWirelessSecurity and re-check btnSelect; btnSelect_Click validates and writes the rest, while
 * cancel and close empty the fields. Certificate buttons upload or delete fixed printer paths,
 * then rebuild the listing via GetWirelessEAPInfo.
 */
using AdvancedSettings.Communication;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XMLParser;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for AddSSID.xaml
    /// </summary>
    public partial class AddSSID : Window
    {
        /// <summary>
        /// Set only in the constructor, to the loaded key when it is 8 or more characters long;
        /// otherwise it keeps the empty string.
        /// </summary>
        public string strPassword = "";
        /// <summary>
        /// The entry being edited; change handlers and btnSelect_Click write into it, and the
        /// cancel and close buttons empty its fields.
        /// </summary>
        public stWirelessSecurity oWirelessSecurity;
        /// <summary>
        /// Assigned from the same constructor argument; UpdateBtnControls compares the controls
        /// against its fields to decide bEnableApply.
        /// </summary>
        public stWirelessSecurity oWirelessSecurityTemp;
        /// <summary>
        /// Turns the printer's WLAN directory listing into certificate and PAC file names inside
        /// GetWirelessEAPInfo.
        /// </summary>
        private GeneralStatusParser oParser = new GeneralStatusParser();


        /// <summary>
        /// Baseline of the control values taken by GetPageValues at the end of construction; its
        /// string fields stay null until then, which is why UpdateApplyBtnStatus must not compare
        /// before bValueFilled is set.
        /// </summary>
        private WirelessNetworkControls PageControls;
        /// <summary>
        /// False while the constructor fills the controls, so any UpdateApplyBtnStatus call made
        /// during that filling returns early instead of reading the still-null baseline.
        /// </summary>
        private bool bValueFilled;
        /// <summary>
        /// Set to true by UpdateBtnControls when a value differs from oWirelessSecurityTemp;
        /// nothing in this class sets it back to false.
        /// </summary>
        public bool bEnableApply;
        /// <summary>
        /// Holds the SSID loaded in the constructor, or stays empty when the entry had none.
        /// </summary>
        public string strCurSelectedSSID = "";
        /// <summary>
        /// Fixed printer-side destinations used by the add and remove buttons for the server
        /// certificate, client certificate, private key and PAC file; each button pair always
        /// targets its own path, whatever the chosen local file is called.
        /// </summary>
        public string strDefaultServerCerName = "\\WLAN\\CACERTSV.NRD";
        public string strDefaultClientCerName = "\\WLAN\\CERTCLN.NRD";
        public string strDefaultPrivateKeyCerName = "\\WLAN\\PRIVKEY.NRD";
        public string strDefaultPACName = "\\WLAN\\ZEBRA.PAC";
        /// <summary>
        /// True when editing an existing entry; when false, btnSelect_Click will not close while
        /// MainWindow reports the SSID as already present.
        /// </summary>
        private bool m_bEdit;

        /// <summary>
        /// Loads oSec into the controls in a fixed order: list items first, then saved values, then
        /// the printer's certificate listing, then the PageControls snapshot, and finally
        /// bValueFilled and one UpdateApplyBtnStatus call that compares the controls with the
        /// snapshot just taken.
        /// </summary>
        public AddSSID(stWirelessSecurity oSec, bool bEDit)
        {
            m_bEdit = bEDit;
            oWirelessSecurity = oSec;
            oWirelessSecurityTemp = oSec;
            this.InitializeComponent();
            // Item positions matter: btnSelect_Click and UpdateControls map SelectedIndex back to
            // meaning (security 0 None, 1 WPA-PSK, 2 WPA-EAP; EAP 0 TLS, 1 TTLS, 2 PEAP, 3 FAST;
            // auth 0 PAP through 3 MSCHAPv2), so reordering these lists changes what is saved.
            cmbSecurity.Items.Add("None");
            cmbSecurity.Items.Add("WPA-PSK");
            cmbSecurity.Items.Add("WPA-EAP");

            cmbEAP.Items.Add("TLS");
            cmbEAP.Items.Add("TTLS");
            cmbEAP.Items.Add("PEAP");
            cmbEAP.Items.Add("FAST");
            cmbEAP.SelectedIndex = 0;
            cmbAuth.Items.Add("PAP");
            cmbAuth.Items.Add("CHAP");
            cmbAuth.Items.Add("MSCHAP");
            cmbAuth.Items.Add("MSCHAPv2");
            cmbAuth.SelectedIndex = 0;

            // Defaults to None; the switch below overrides it only for a recognised non-empty
            // security string, so any other spelling leaves None selected.
            cmbSecurity.SelectedIndex = 0;

            if (oWirelessSecurity.strSSID != null)
            {
                if (oWirelessSecurity.strSSID.Length > 0)
                {
                    TxtSSID.Text = oWirelessSecurity.strSSID;
                    strCurSelectedSSID = oWirelessSecurity.strSSID;
                }
            }
            if (oWirelessSecurity.strSecurity != null)
            {
                if (oWirelessSecurity.strSecurity.Length > 0)
                {
                    // Accepts the spaced lower- and upper-case forms as well as the hyphenated
                    // form that btnSelect_Click writes back from the combo text; for example
                    // "WPA-PSK" selects index 1.
                    switch (oWirelessSecurity.strSecurity)
                    {
                        case "none":
                        case "None":
                            cmbSecurity.SelectedIndex = 0;
                            break;
                        case "wpa psk":
                        case "WPA PSK":
                        case "WPA-PSK":
                            cmbSecurity.SelectedIndex = 1;
                            break;
                        case "wpa eap":
                        case "WPA EAP":
                        case "WPA-EAP":
                            cmbSecurity.SelectedIndex = 2;
                            break;
                    }
                }
            }

            if (oWirelessSecurity.strKey != null)
            {
                // Keys shorter than 8 characters are not shown at all, so a stored 5-character key
                // leaves both key boxes and strPassword empty.
                if (oWirelessSecurity.strKey.Length >= 8)
                {
                    // Both key boxes get the same value so the masked and plain views agree before
                    // the user toggles chkKeyPassword.
                    TxtWPA.Text = oWirelessSecurity.strKey;
                    PwdWPA.Password = oWirelessSecurity.strKey;
                    strPassword = oWirelessSecurity.strKey;
                }
            }

            // The EAP fields below (username, anonymous identity, passwords) are loaded only when
            // strEAP is non-empty; strEAP is lowercased first, so "TTLS" and "ttls" both select
            // index 1.
            if (oWirelessSecurity.strEAP != null)
            {
                if (oWirelessSecurity.strEAP.Length > 0)
                {
                    switch (oWirelessSecurity.strEAP.ToLower())
                    {
                        case "tls":
                            cmbEAP.SelectedIndex = 0;
                            break;
                        case "ttls":
                            cmbEAP.SelectedIndex = 1;
                            // The inner authentication method is read only for TTLS, matching
                            // btnSelect_Click, which stores strAuth only for TTLS and empties it
                            // otherwise.
                            if (oWirelessSecurity.strAuth != null)
                            {
                                if (oWirelessSecurity.strAuth.Length > 0)
                                {
                                    switch (oWirelessSecurity.strAuth.ToLower())
                                    {
                                        case "pap":
                                            cmbAuth.SelectedIndex = 0;
                                            break;
                                        case "chap":
                                            cmbAuth.SelectedIndex = 1;
                                            break;
                                        case "mschap":
                                            cmbAuth.SelectedIndex = 2;
                                            break;
                                        case "mschapv2":
                                            cmbAuth.SelectedIndex = 3;
                                            break;
                                    }
                                }
                            }
                            break;
                        case "peap":
                            cmbEAP.SelectedIndex = 2;
                            break;
                        case "fast":
                            cmbEAP.SelectedIndex = 3;
                            break;
                    }
                    // Runs after the method switch whatever the method was, including an
                    // unrecognised one that leaves TLS selected.
                    if (oWirelessSecurity.strUsername != null)
                    {
                        TxtUsername.Text = oWirelessSecurity.strUsername;
                    }
                    if (oWirelessSecurity.strAnonymous != null)
                    {
                        TxtAnonymous.Text = oWirelessSecurity.strAnonymous;
                    }
                    // Both the masked and plain boxes get the same value, so the visibility toggle
                    // and the snapshot in GetPageValues, which reads the plain boxes, see the same
                    // password.
                    if (oWirelessSecurity.strPassword != null)
                    {
                        PwdPassword.Password = oWirelessSecurity.strPassword;
                        TxtPassword.Text = oWirelessSecurity.strPassword;
                    }
                    if (oWirelessSecurity.strPrivateKeyPassword != null)
                    {
                        PwdPrivateKeyPassword.Password = oWirelessSecurity.strPrivateKeyPassword;
                        TxtPrivateKeyPassword.Text = oWirelessSecurity.strPrivateKeyPassword;
                    }
                }
            }
            // Reads the printer's WLAN listing to fill the certificate name boxes and set which
            // add or remove buttons are enabled.
            GetWirelessEAPInfo();
            // Must come before bValueFilled is set: UpdateApplyBtnStatus calls CompareTo on the
            // snapshot's strings and would fail on their null defaults.
            GetPageValues();
            bValueFilled = true;
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Empties the edited entry's fields, so an empty strSSID is what cancelling leaves behind,
        /// then closes without any validation.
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
        /// Writes the SSID and security choice first, then validates per mode; a validation failure
        /// shows a message, empties the offending boxes and returns with the dialog still open,
        /// while the fields already written stay changed.
        /// </summary>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            oWirelessSecurity.strSSID = TxtSSID.Text;
            // Stores the combo item text, so strSecurity becomes "None", "WPA-PSK" or "WPA-EAP",
            // each of which the constructor's switch recognises on the next edit.
            oWirelessSecurity.strSecurity = (string)cmbSecurity.SelectedItem;
            if (cmbSecurity.SelectedIndex == 0)
            {
                oWirelessSecurity.strKey = "";
                // Choosing None discards any typed key, emptying strKey and both key boxes.
                PwdWPA.Password = "";
                TxtWPA.Text = "";
            }
            else
            {
                if (cmbSecurity.SelectedIndex == 1)
                {
                    if (oWirelessSecurity.strKey != null)
                    {
                        // A key of 1 to 7 characters is rejected, while an empty key passes, so
                        // WPA-PSK can be saved with no key. Example: "abc" has length 3 and is
                        // cleared with a warning; "" goes on to close.
                        if (oWirelessSecurity.strKey.Length < 8 && oWirelessSecurity.strKey.Length > 0)
                        {
                            oWirelessSecurity.strKey = "";
                            PwdWPA.Password = "";
                            TxtWPA.Text = "";
                            MessageBox.Show("Password should be minimum 8 characters. Please enter a valid security password.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }
                    }
                }
                else
                {
                    // WPA-EAP path: anonymous identity and username are copied from their text
                    // boxes here, while the passwords were already copied by their change handlers
                    // and are only length-checked.
                    oWirelessSecurity.strAnonymous = TxtAnonymous.Text;
                    oWirelessSecurity.strUsername = TxtUsername.Text;

                    if (oWirelessSecurity.strPassword != null)
                    {
                        // Same 1 to 7 character rejection as the WPA key; an empty password is
                        // accepted.
                        if (oWirelessSecurity.strPassword.Length < 8 && oWirelessSecurity.strPassword.Length > 0)
                        {
                            MessageBox.Show("Password should be minimum 8 characters. Please enter a valid EAP private key password.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                            oWirelessSecurity.strPassword = "";
                            PwdPassword.Password = "";
                            TxtPassword.Text = "";
                            return;
                        }
                    }
                    if (oWirelessSecurity.strPrivateKeyPassword != null)
                    {
                        if (oWirelessSecurity.strPrivateKeyPassword.Length < 8 && oWirelessSecurity.strPrivateKeyPassword.Length > 0)
                        {
                            MessageBox.Show("Password should be minimum 8 characters. Please enter a valid EAP private key password.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                            oWirelessSecurity.strPrivateKeyPassword = "";
                            PwdPrivateKeyPassword.Password = "";
                            TxtPrivateKeyPassword.Text = "";
                            return;
                        }
                    }
                    // Stores the lowercase method name for the selected index; the constructor
                    // lowercases strEAP before matching, so the value round-trips.
                    switch (cmbEAP.SelectedIndex)
                    {
                        case 0:
                            oWirelessSecurity.strEAP = "tls";
                            break;
                        case 1:
                            oWirelessSecurity.strEAP = "ttls";
                            break;
                        case 2:
                            oWirelessSecurity.strEAP = "peap";
                            break;
                        case 3:
                            oWirelessSecurity.strEAP = "fast";
                            break;
                    }

                    // Only TTLS (index 1) keeps an inner authentication method; every other method
                    // stores an empty strAuth.
                    if (cmbEAP.SelectedIndex == 1)
                    {
                        switch (cmbAuth.SelectedIndex)
                        {
                            case 0:
                                oWirelessSecurity.strAuth = "pap";
                                break;
                            case 1:
                                oWirelessSecurity.strAuth = "chap";
                                break;
                            case 2:
                                oWirelessSecurity.strAuth = "mschap";
                                break;
                            case 3:
                                oWirelessSecurity.strAuth = "mschapv2";
                                break;
                        }
                    }
                    else
                    {
                        oWirelessSecurity.strAuth = "";
                    }

                }
            }

            // Records in bEnableApply whether anything differs from oWirelessSecurityTemp before
            // deciding whether to close.
            UpdateBtnControls();
            // New entries are checked for a duplicate SSID through MainWindow.IsExistSSID; if it
            // returns true the dialog stays open with oWirelessSecurity already holding the new
            // values. Editing skips this check.
            if (!m_bEdit)
            {
                if ((Application.Current.MainWindow as MainWindow).IsExistSSID(TxtSSID.Text))
                {
                    return;
                }
            }
           
            Close();
        }

        /// <summary>
        /// Lets the window be dragged by its custom title bar; DragMove needs the left button held,
        /// which this event provides.
        /// </summary>
        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Same clearing as btnCancel_Click, and strAnonymous is emptied as well, before closing.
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
            this.Close();
        }

        /// <summary>
        /// Enables only the panels that apply to the chosen security mode: None disables every
        /// settings panel, WPA-PSK enables just stWPA, and WPA-EAP enables the method list and
        /// hands the per-method panels to UpdateControls.
        /// </summary>
        private void cmbSecurity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (cmbSecurity.SelectedIndex)
            {
                case 0:
                    stEAPMethod.IsEnabled = false;
                    stAuthentication.IsEnabled = false;
                    stAnonymousIdentity.IsEnabled = false;
                    stPassword.IsEnabled = false;
                    stUserName.IsEnabled = false;
                    stServer.IsEnabled = false;
                    stClient.IsEnabled = false;
                    stClientPrivate.IsEnabled = false;
                    stPAC.IsEnabled = false;
                    stWPA.IsEnabled = false;
                    stPrivateKeyPassword.IsEnabled = false;
                    // Cases 0 and 1 re-check btnSelect here; case 2 gets the same call at the end
                    // of UpdateControls.
                    UpdateApplyBtnStatus();
                    break;
                case 1:
                    stEAPMethod.IsEnabled = false;
                    stAuthentication.IsEnabled = false;
                    stAnonymousIdentity.IsEnabled = false;
                    stPassword.IsEnabled = false;
                    stUserName.IsEnabled = false;
                    stServer.IsEnabled = false;
                    stClient.IsEnabled = false;
                    stClientPrivate.IsEnabled = false;
                    stPAC.IsEnabled = false;
                    stWPA.IsEnabled = true;
                    UpdateApplyBtnStatus();
                    break;
                case 2:
                    stWPA.IsEnabled = false;
                    stEAPMethod.IsEnabled = true;
                    UpdateControls();
                    break;
            }
        }

        /// <summary>
        /// Starts from a reset state with only username enabled, then enables what the selected EAP
        /// method uses: TLS adds password, server, client, client private key and private key
        /// password; TTLS adds authentication, password, server and anonymous identity; PEAP adds
        /// anonymous identity, password and server; FAST adds password, anonymous identity and PAC.
        /// </summary>
        private void UpdateControls()
        {
            stAuthentication.IsEnabled = false;
            stAnonymousIdentity.IsEnabled = false;
            stPassword.IsEnabled = false;
            stUserName.IsEnabled = true;
            stServer.IsEnabled = false;
            stClient.IsEnabled = false;
            stClientPrivate.IsEnabled = false;
            stPAC.IsEnabled = false;
            stPrivateKeyPassword.IsEnabled = false;
            switch (cmbEAP.SelectedIndex)
            {
                case 0:
                    stPassword.IsEnabled = true;
                    stUserName.IsEnabled = true;
                    stServer.IsEnabled = true;
                    stClient.IsEnabled = true;
                    stClientPrivate.IsEnabled = true;
                    stPrivateKeyPassword.IsEnabled = true;
                    break;
                case 1:
                    stAuthentication.IsEnabled = true;
                    stUserName.IsEnabled = true;
                    stPassword.IsEnabled = true;
                    stServer.IsEnabled = true;
                    stAnonymousIdentity.IsEnabled = true;
                    break;
                case 2:
                    stAnonymousIdentity.IsEnabled = true;
                    stUserName.IsEnabled = true;
                    stPassword.IsEnabled = true;
                    stServer.IsEnabled = true;
                    break;
                case 3:
                    stPassword.IsEnabled = true;
                    stAnonymousIdentity.IsEnabled = true;
                    stPAC.IsEnabled = true;
                    break;
            }
            // Only switches a certificate to its remove button when its name box is filled; the
            // empty case keeps whatever GetWirelessEAPInfo last set, and the PAC buttons are not
            // touched here.
            if (TxtServer.Text.CompareTo("") != 0)
            {
                btnAddSC.IsEnabled = false;
                btnRemoveSC.IsEnabled = true;
            }
            if (TxtClient.Text.CompareTo("") != 0)
            {
                btnAddCC.IsEnabled = false;
                btnRemoveCC.IsEnabled = true;
            }
            if (TxtClientPrivate.Text.CompareTo("") != 0)
            {
                btnAddCPK.IsEnabled = false;
                btnRemoveCPK.IsEnabled = true;
            }
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Rebuilds the panels for the new method, then empties both password boxes for any method
        /// other than TLS; for example TLS to PEAP clears them, PEAP to TLS does not.
        /// </summary>
        private void cmbEAP_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateControls();
            if (cmbEAP.SelectedIndex > 0)
            {
                PwdPassword.Password = "";
                TxtPassword.Text = "";
            }
        }

        /// <summary>
        /// Shows the key masked when unchecked and as plain text when checked, first copying strKey
        /// into the box about to become visible so both views show the same key.
        /// </summary>
        private void chkKeyPassword_Click(object sender, RoutedEventArgs e)
        {
            if (chkKeyPassword.IsChecked == false)
            {
                PwdWPA.Password = oWirelessSecurity.strKey;
                PwdWPA.Visibility = Visibility.Visible;
                TxtWPA.Visibility = Visibility.Hidden;
            }
            else
            {
                TxtWPA.Text = oWirelessSecurity.strKey;
                PwdWPA.Visibility = Visibility.Hidden;
                TxtWPA.Visibility = Visibility.Visible;
            }
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// PwdWPA and TxtWPA both write strKey, so whichever box was edited last defines the key
        /// that btnSelect_Click validates.
        /// </summary>
        private void PwdWPA_PasswordChanged(object sender, RoutedEventArgs e)
        {
            oWirelessSecurity.strKey = PwdWPA.Password;
            UpdateApplyBtnStatus();
        }

        private void TxtWPA_TextChanged(object sender, TextChangedEventArgs e)
        {
            oWirelessSecurity.strKey = TxtWPA.Text;
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Uploads the chosen local file to the fixed server certificate path; the local file name
        /// is not kept. A result of 0 from ZMWUploadProfile is treated as failure; otherwise the
        /// listing is re-read so the name box and add/remove buttons reflect the printer.
        /// </summary>
        private void btnAddSC_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select a certificate file";
            dlg.Filter = "Certificate files (*.pem)|*.pem|Certificate files (*.der)|*.der|All files (*.*)|*.*";
            if (dlg.ShowDialog() == true)
            {
                if (JaguarInvoke.ZMWUploadProfile((Application.Current as App).PrinterName, strDefaultServerCerName, dlg.FileName) == 0)
                {
                    MessageBox.Show("Unable to update server certificate.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else
                {
                    GetWirelessEAPInfo();
                    MessageBox.Show("The server certificate has been updated to the printer.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// Same flow as btnAddSC_Click, targeting the client certificate path.
        /// </summary>
        private void btnAddCC_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select a certificate file";
            dlg.Filter = "Certificate files (*.pem)|*.pem|Certificate files (*.der)|*.der|All files (*.*)|*.*";
            if (dlg.ShowDialog() == true)
            {               
                if (JaguarInvoke.ZMWUploadProfile((Application.Current as App).PrinterName, strDefaultClientCerName, dlg.FileName) == 0)
                {
                    MessageBox.Show("Unable to update client certificate.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else
                {
                    GetWirelessEAPInfo();
                    MessageBox.Show("The client certificate has been updated to the printer.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// Same flow as btnAddSC_Click, targeting the private key path.
        /// </summary>
        private void btnAddCPK_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select a certificate file";
            dlg.Filter = "Certificate files (*.pem)|*.pem|Certificate files (*.der)|*.der|All files (*.*)|*.*";
            if (dlg.ShowDialog() == true)
            {
                if (JaguarInvoke.ZMWUploadProfile((Application.Current as App).PrinterName, strDefaultPrivateKeyCerName, dlg.FileName) == 0)
                {
                    MessageBox.Show("Unable to update client private key certificate.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else
                {
                    GetWirelessEAPInfo();
                    MessageBox.Show("The client private key certificate has been updated to the printer.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// Same flow as btnAddSC_Click, targeting the PAC path; the dialog offers the same
        /// certificate filters.
        /// </summary>
        private void btnAddPAC_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select a certificate file";
            dlg.Filter = "Certificate files (*.pem)|*.pem|Certificate files (*.der)|*.der|All files (*.*)|*.*";
            if (dlg.ShowDialog() == true)
            {
                if (JaguarInvoke.ZMWUploadProfile((Application.Current as App).PrinterName, strDefaultPACName, dlg.FileName) == 0)
                {
                    MessageBox.Show("Unable to update PAC certificate.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else
                {
                    GetWirelessEAPInfo();
                    MessageBox.Show("The PAC certificate has been updated to the printer.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        #region Restore WirelessEAP

        /// <summary>
        /// Resets the controls to empty values or first choices and disables the certificate,
        /// username and password panels; it does not change any file on the printer.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            TxtSSID.Text = "";
            cmbSecurity.SelectedIndex = 0;
            TxtWPA.Text = "";
            PwdWPA.Password = "";
            cmbEAP.SelectedIndex = 0;
            cmbAuth.SelectedIndex = 0;
            TxtAnonymous.Text = "";
            TxtUsername.Text = "";
            PwdPassword.Password = "";
            PwdPrivateKeyPassword.Password = "";
            TxtPassword.Text = "";
            TxtPrivateKeyPassword.Text = "";
            stServer.IsEnabled = false;
            stClient.IsEnabled = false;
            stClientPrivate.IsEnabled = false;
            stPAC.IsEnabled = false;
            stUserName.IsEnabled = false;
            stPassword.IsEnabled = false;
            stPrivateKeyPassword.IsEnabled = false;
        }
        #endregion Restore WirelessEAP

        #region Password/Key
        /// <summary>
        /// The plain-text and masked password boxes both write strPassword, so the last one edited
        /// wins; chkPassword_Click copies it into the box that becomes visible.
        /// </summary>
        private void TxtPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            oWirelessSecurity.strPassword = TxtPassword.Text;
            UpdateApplyBtnStatus();
        }

        private void PwdPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            oWirelessSecurity.strPassword = PwdPassword.Password;
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Same masked/plain toggle as chkKeyPassword_Click, applied to the EAP password.
        /// </summary>
        private void chkPassword_Click(object sender, RoutedEventArgs e)
        {
            if (chkPassword.IsChecked == true)
            {
                TxtPassword.Text = oWirelessSecurity.strPassword;
                TxtPassword.Visibility = Visibility.Visible;
                PwdPassword.Visibility = Visibility.Hidden;
            }
            else
            {
                PwdPassword.Password = oWirelessSecurity.strPassword;
                TxtPassword.Visibility = Visibility.Hidden;
                PwdPassword.Visibility = Visibility.Visible;
            }
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Sets bEnableApply when the SSID, security text or key, or for WPA-EAP the username,
        /// password, EAP method or authentication, differs from oWirelessSecurityTemp; a null field
        /// on that side is skipped rather than counted as a change.
        /// </summary>
        private void UpdateBtnControls()
        {
            // The key is compared against whichever box chkKeyPassword currently makes visible:
            // the plain box when checked, the masked box otherwise.
            if (chkKeyPassword.IsChecked == true)
            {
                if (oWirelessSecurityTemp.strKey != null)
                {
                    if (oWirelessSecurityTemp.strKey.CompareTo(TxtWPA.Text) != 0)
                    {
                        bEnableApply = true;
                    }
                }
            }
            else
            {
                if (oWirelessSecurityTemp.strKey != null)
                {
                    if (oWirelessSecurityTemp.strKey.CompareTo(PwdWPA.Password) != 0)
                    {
                        bEnableApply = true;
                    }
                }
            }


            if (oWirelessSecurityTemp.strSecurity != null)
            {
                // Compares the stored text with the combo item text, so a stored "WPA-PSK" matches
                // the item while a stored "wpa psk" counts as different.
                if (oWirelessSecurityTemp.strSecurity.CompareTo((string)cmbSecurity.SelectedItem) != 0)
                {
                    bEnableApply = true;
                }
            }

            if (oWirelessSecurityTemp.strSSID != null)
            {
                if (oWirelessSecurityTemp.strSSID.CompareTo(TxtSSID.Text) != 0)
                {
                    bEnableApply = true;
                }
            }

            if (cmbSecurity.SelectedIndex == 2)
            {
                if (oWirelessSecurityTemp.strUsername != null)
                {
                    if (oWirelessSecurityTemp.strUsername.CompareTo(TxtUsername.Text) != 0)
                    {
                        bEnableApply = true;
                    }
                }
                if (chkPassword.IsChecked == true)
                {
                    if (oWirelessSecurityTemp.strPassword != null)
                    {
                        if (oWirelessSecurityTemp.strPassword.CompareTo(TxtPassword.Text) != 0)
                        {
                            bEnableApply = true;
                        }
                    }
                }
                else
                {
                    if (oWirelessSecurityTemp.strPassword != null)
                    {
                        if (oWirelessSecurityTemp.strPassword.CompareTo(PwdPassword.Password) != 0)
                        {
                            bEnableApply = true;
                        }
                    }
                }
               
                if (oWirelessSecurityTemp.strEAP != null)
                {
                    if (oWirelessSecurityTemp.strEAP.CompareTo((string)cmbEAP.SelectedItem) != 0)
                    {
                        bEnableApply = true;
                    }
                }
                if (oWirelessSecurityTemp.strAuth != null)
                {
                    if (oWirelessSecurityTemp.strAuth.CompareTo((string)cmbAuth.SelectedItem) != 0)
                    {
                        bEnableApply = true;
                    }
                }
            }
        }
        #endregion Password/Key

        /// <summary>
        /// Requests a listing of the printer's WLAN directory and shows the certificate, private
        /// key and PAC file names found in it; for each of the four files exactly one of its add
        /// and remove buttons ends up enabled, add when the name is empty and remove when it is
        /// present.
        /// </summary>
        private void GetWirelessEAPInfo()
        {
            // The same 72000 is passed to ZMWGetDirList as the length limit for the buffer it
            // fills.
            StringBuilder strDirList = new StringBuilder(72000);
            JaguarInvoke.ZMWGetDirList((Application.Current as App).PrinterName, "\\WLAN", strDirList, 72000);

            String strContentReceived = strDirList.ToString();
            // An empty listing clears the name boxes.
            if (strContentReceived.Length == 0)
            {
                TxtServer.Text = "";
                TxtClient.Text = "";
                TxtClientPrivate.Text = "";
                TxtPAC.Text = "";
                // With nothing listed, every file can be added and none removed.
                btnAddSC.IsEnabled = true;
                btnRemoveSC.IsEnabled = false;
                btnAddCC.IsEnabled = true;
                btnRemoveCC.IsEnabled = false;
                btnAddCPK.IsEnabled = true;
                btnRemoveCPK.IsEnabled = false;
                btnAddPAC.IsEnabled = true;
                btnRemovePAC.IsEnabled = false;
            }
            else
            {
                ZMWirelessCertifcate ZMCertificate=new ZMWirelessCertifcate();
                // The parser fills the passed ZMWirelessCertifcate by reference; any name it
                // leaves null is shown as an empty box.
                oParser.ParseWirelessCertificate(strContentReceived, ref ZMCertificate);
                if (ZMCertificate.ServerCertFileName != null )
                {
                    TxtServer.Text = ZMCertificate.ServerCertFileName;
                }
                else
                {
                    TxtServer.Text = "";
                }
                if (ZMCertificate.ClientCertFileName != null)
                {
                    TxtClient.Text = ZMCertificate.ClientCertFileName;
                }
                else
                {
                    TxtClient.Text = "";
                }
                if (ZMCertificate.PrivateKeyFileName != null)
                {
                    TxtClientPrivate.Text = ZMCertificate.PrivateKeyFileName;
                }
                else
                {
                    TxtClientPrivate.Text = "";
                }
                if (ZMCertificate.PACFileName != null)
                {
                    TxtPAC.Text = ZMCertificate.PACFileName;
                }
                else
                {
                    TxtPAC.Text = "";
                }
                // Button states follow the boxes just filled; for example, a listing that holds
                // only the server certificate leaves btnRemoveSC as the only remove button
                // enabled.
                if (TxtServer.Text.CompareTo("") != 0)
                {
                    btnAddSC.IsEnabled = false;
                    btnRemoveSC.IsEnabled = true;
                }
                else
                {
                    btnAddSC.IsEnabled = true;
                    btnRemoveSC.IsEnabled = false;
                }
                if (TxtClient.Text.CompareTo("") != 0)
                {
                    btnAddCC.IsEnabled = false;
                    btnRemoveCC.IsEnabled = true;
                }
                else
                {
                    btnAddCC.IsEnabled = true;
                    btnRemoveCC.IsEnabled = false;
                }
                if (TxtClientPrivate.Text.CompareTo("") != 0)
                {
                    btnAddCPK.IsEnabled = false;
                    btnRemoveCPK.IsEnabled = true;
                }
                else
                {
                    btnAddCPK.IsEnabled = true;
                    btnRemoveCPK.IsEnabled = false;
                }
                if (TxtPAC.Text.CompareTo("") != 0)
                {
                    btnAddPAC.IsEnabled = false;
                    btnRemovePAC.IsEnabled = true;
                }
                else
                {
                    btnAddPAC.IsEnabled = true;
                    btnRemovePAC.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Asks for OK/Cancel confirmation, deletes the fixed server certificate path with
        /// ZMWDeleteCertificate (a result of 0 means failure), and on success re-reads the listing
        /// so the buttons reflect what is left on the printer.
        /// </summary>
        private void btnRemoveSC_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Do you want to remove the server certificate?", (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                if (JaguarInvoke.ZMWDeleteCertificate((Application.Current as App).PrinterName, strDefaultServerCerName) == 0)
                {
                    MessageBox.Show("Unable to delete the server certificate.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else
                {
                    GetWirelessEAPInfo();
                    MessageBox.Show("Server certificate has been removed from the printer", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// Same confirm, delete and refresh flow as btnRemoveSC_Click, for the client certificate
        /// path.
        /// </summary>
        private void btnRemoveCC_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Do you want to remove the client certificate?", (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                if (JaguarInvoke.ZMWDeleteCertificate((Application.Current as App).PrinterName, strDefaultClientCerName) == 0)
                {
                    MessageBox.Show("Unable to delete the client certificate.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else
                {
                    GetWirelessEAPInfo();
                    MessageBox.Show("Client certificate has been removed from the printer", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// Same confirm, delete and refresh flow as btnRemoveSC_Click, for the private key path.
        /// </summary>
        private void btnRemoveCPK_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Do you want to remove client private key certificate?", (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                if (JaguarInvoke.ZMWDeleteCertificate((Application.Current as App).PrinterName, strDefaultPrivateKeyCerName) == 0)
                {
                    MessageBox.Show("Unable to delete client private key certificate.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else
                {
                    GetWirelessEAPInfo();
                    MessageBox.Show("Client private key certificate has been removed from the printer", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// Same confirm, delete and refresh flow as btnRemoveSC_Click, for the PAC path.
        /// </summary>
        private void btnRemovePAC_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Do you want to remove the PAC certificate?", (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                if (JaguarInvoke.ZMWDeleteCertificate((Application.Current as App).PrinterName, strDefaultPACName) == 0)
                {
                    MessageBox.Show("Unable to delete the PAC certificate.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else
                {
                    GetWirelessEAPInfo();
                    MessageBox.Show("PAC certificate has been removed from the printer", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// The SSID edit only re-checks btnSelect; its value reaches oWirelessSecurity in
        /// btnSelect_Click.
        /// </summary>
        private void TxtSSID_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// The authentication choice is stored only in btnSelect_Click, and only when TTLS is
        /// selected.
        /// </summary>
        private void cmbAuth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// The username is copied into oWirelessSecurity only when WPA-EAP is saved.
        /// </summary>
        private void TxtUsername_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        #region PrivateKey
        /// <summary>
        /// Same masked/plain toggle as chkPassword_Click, applied to the private key password.
        /// </summary>
        private void chkPrivateKeyPassword_Click(object sender, RoutedEventArgs e)
        {
            if (chkPrivateKeyPassword.IsChecked == true)
            {
                TxtPrivateKeyPassword.Text = oWirelessSecurity.strPrivateKeyPassword;
                TxtPrivateKeyPassword.Visibility = Visibility.Visible;
                PwdPrivateKeyPassword.Visibility = Visibility.Hidden;
            }
            else
            {
                PwdPrivateKeyPassword.Password = oWirelessSecurity.strPrivateKeyPassword;
                TxtPrivateKeyPassword.Visibility = Visibility.Hidden;
                PwdPrivateKeyPassword.Visibility = Visibility.Visible;
            }
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Both private key password boxes write strPrivateKeyPassword, so the last edited box
        /// wins; btnSelect_Click later rejects values of 1 to 7 characters.
        /// </summary>
        private void PwdPrivateKeyPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            oWirelessSecurity.strPrivateKeyPassword = PwdPrivateKeyPassword.Password;
            UpdateApplyBtnStatus();
        }

        private void TxtPrivateKeyPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            oWirelessSecurity.strPrivateKeyPassword = TxtPrivateKeyPassword.Text;
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// The anonymous identity is copied on every edit as well as again in btnSelect_Click.
        /// </summary>
        private void TxtAnonymous_TextChanged(object sender, TextChangedEventArgs e)
        {
            oWirelessSecurity.strAnonymous = TxtAnonymous.Text;
            UpdateApplyBtnStatus();
        }
        #endregion PrivateKey

        #region Update Apply button status
        /// <summary>
        /// Load-time snapshot of the dialog: the three combos as selected indices and the text
        /// entries as strings, with each secret held as its plain-text box value.
        /// </summary>
        public struct WirelessNetworkControls
        {
            public string strSSID;
            public int nSecurity;
            public string strKey;
            public int nEAP;
            public int nAuth;
            public string strUsername;
            public string strPassword;
            public string strPrivateKeyPassword;
            public string strAnonymous;
        };

        /// <summary>
        /// Copies the current control values into PageControls; the secrets are read from the
        /// plain-text boxes, which the constructor fills with the same values as the masked boxes,
        /// so either view compares equal right after loading.
        /// </summary>
        public void GetPageValues()
        {
            PageControls.strSSID = TxtSSID.Text;
            PageControls.nSecurity = cmbSecurity.SelectedIndex;
            PageControls.strKey = TxtWPA.Text;
            PageControls.nEAP = cmbEAP.SelectedIndex;
            PageControls.nAuth = cmbAuth.SelectedIndex;
            PageControls.strUsername = TxtUsername.Text;
            PageControls.strPassword = TxtPassword.Text;
            PageControls.strPrivateKeyPassword = TxtPrivateKeyPassword.Text;
            PageControls.strAnonymous = TxtAnonymous.Text;
        }

        /// <summary>
        /// Enables btnSelect when any control differs from the PageControls snapshot and disables
        /// it when all match again, so undoing an edit turns it off. Example: a loaded SSID "Lab"
        /// edited to "Lab2" enables it, and deleting the "2" disables it. Every field is compared
        /// whatever security mode is chosen.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            bool ischanged = false;
            // Returns before construction finishes, while the PageControls strings are still null
            // and CompareTo would be called on them.
            if (bValueFilled == false)
                return;
            if (PageControls.strSSID.CompareTo(TxtSSID.Text) != 0)
            {
                ischanged = true;
            }
            if (PageControls.nSecurity != cmbSecurity.SelectedIndex)
            {
                ischanged = true;
            }

            // For each secret the baseline is compared with whichever box its checkbox currently
            // shows: the plain box when checked, the masked box otherwise.
            if (chkKeyPassword.IsChecked == true)
            {
                if (PageControls.strKey.CompareTo(TxtWPA.Text) != 0)
                {
                    ischanged = true;
                }
            }
            else
            {
                if (PageControls.strKey.CompareTo(PwdWPA.Password) != 0)
                {
                    ischanged = true;
                }
            }

            if (PageControls.nEAP != cmbEAP.SelectedIndex)
            {
                ischanged = true;
            }
            if (PageControls.nAuth != cmbAuth.SelectedIndex)
            {
                ischanged = true;
            }
            if (PageControls.strUsername.CompareTo(TxtUsername.Text) != 0)
            {
                ischanged = true;
            }
            if (chkPassword.IsChecked == true)
            {
                if (PageControls.strPassword.CompareTo(TxtPassword.Text) != 0)
                {
                    ischanged = true;
                }
            }
            else
            {
                if (PageControls.strPassword.CompareTo(PwdPassword.Password) != 0)
                {
                    ischanged = true;
                }
            }

            if (chkPrivateKeyPassword.IsChecked == true)
            {
                if (PageControls.strPrivateKeyPassword.CompareTo(TxtPrivateKeyPassword.Text) != 0)
                {
                    ischanged = true;
                }
            }
            else
            {
                if (PageControls.strPrivateKeyPassword.CompareTo(PwdPrivateKeyPassword.Password) != 0)
                {
                    ischanged = true;
                }
            }

            if (PageControls.strAnonymous.CompareTo(TxtAnonymous.Text) != 0)
            {
                ischanged = true;
            }
            if (ischanged == true)
            {
                btnSelect.IsEnabled = true;
            }
            else
            {
                btnSelect.IsEnabled = false;
            }
        }
        #endregion Update Apply button status
    }
}
