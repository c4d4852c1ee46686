/*
 * Drives a WPF page that shows and edits a printer's wireless settings. The constructor loads
 * saved SSID profiles, each holding a security type and credentials, from a config file into
 * ManualSSID. Fill_WirelessNetwork then reads the printer's wireless details through the main
 * window's interface, fills the controls, snapshots them with GetPageValues and starts a
 * five-second timer that keeps the live status area current. Each edit calls UpdateApplyBtnStatus,
 * which enables Apply only while the form differs from that snapshot; Apply turns the form and the
 * selected profile into a StWirelessNetwork through Save_WirelessNetwork and sends it. cmbSSID
 * lists ManualSSID in the dictionary's enumeration order, and every handler that reads or changes
 * profiles relies on SelectedIndex matching ElementAt on the dictionary.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using AdvancedSettings.Communication;
using System.IO;
using System.Windows.Automation.Peers;
using System.Collections.Generic;
using AdvancedSettings.Data_Structures.Universal_Data;
using AdvancedSettings.Pages;
using System.Text;
using System.Globalization;
using AdvancedSettings.Data_Structures.Printer_Data;
using AdvancedSettings.Properties;
using XMLParser;
using System.Linq;
using System.Security.Cryptography;


namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for Wireless.xaml
    /// </summary>
    public partial class Wireless : Page
    {

        #region Constructor

        /// <summary>
        /// Puts the page in a usable state before any printer data arrives: the controls exist, the
        /// baseline snapshot holds the empty form, Apply is off, and the status timer exists but is
        /// not running. Saved SSID profiles are loaded last, so ManualSSID is already filled when
        /// Fill_WirelessNetwork lists it in cmbSSID.
        /// </summary>
        public Wireless()
        {
            strPassword = "";

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - Constructor - Enter");

            InitializeComponent();

            // Pull Current Page Values
            GetPageValues();

            // turn off the apply button
            btnApply.IsEnabled = false;

            //Launch Wireless Status
            tWireless = new System.Windows.Forms.Timer();
            // Five seconds between live status refreshes; each tick calls updateStatus, which runs
            // UpdateWifiLiveStatus.
            tWireless.Interval = 5000;
            tWireless.Tick += new System.EventHandler(updateStatus);
            // Left stopped here. Fill_WirelessNetwork starts it after the first full refresh, and
            // Apply and the profile edit dialog stop it and restart it around their work.
            tWireless.Stop();

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - Constructor - Exit");
            // The positions of these three entries carry meaning: index 0 is none, 1 the 2.4 GHz
            // band and 2 the 5 GHz band. Save_WirelessNetwork, Fill_WirelessNetwork and
            // btnRestoreProfile_Click all translate band text to and from these indexes.
            cmbBand.Items.Clear();
            cmbBand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_NK_NONE"));
            cmbBand.Items.Add("2.4 GHz");
            cmbBand.Items.Add("5 GHz");

            // Saved SSID profiles live under the all-users profile folder, so every Windows user
            // of the machine sees the same list.
            string strConfigFile = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\ap.config";

            if (File.Exists(strConfigFile))
            {
                // The same key string is passed to the decrypt call before reading and to the
                // encrypt call after the reader closes, so the lines are read between those two
                // calls.
                string szKey = "<CONFIG_FILE_KEY>";

                JaguarInvoke.ZMWDecryptFile(szKey, strConfigFile);
                StreamReader sr = new StreamReader(strConfigFile);

                // Each record is seven consecutive lines in a fixed order: SSID, security, key,
                // EAP method, auth, username and password. strAnonymous and strPrivateKeyPassword
                // are not stored in the file and keep their defaults. If the line count is not a
                // multiple of seven, ReadLine returns null past the end and the last record gets
                // null fields.
                while (!sr.EndOfStream)
                {
                    stWirelessSecurity stSecurity = new stWirelessSecurity();
                    stSecurity.strSSID = sr.ReadLine();
                    stSecurity.strSecurity = sr.ReadLine();
                    stSecurity.strKey = sr.ReadLine();
                    stSecurity.strEAP = sr.ReadLine();
                    stSecurity.strAuth = sr.ReadLine();
                    stSecurity.strUsername = sr.ReadLine();
                    stSecurity.strPassword = sr.ReadLine();
                    // The SSID line is the dictionary key, so a repeated SSID in the file makes
                    // Add throw.
                    ManualSSID.Add(stSecurity.strSSID, stSecurity);
                }

                // The reader is closed before the encrypt call works on the same path.
                sr.Close();
                JaguarInvoke.ZMWEncryptFile(szKey, strConfigFile);
            }
        }

        #endregion


        #region Public Function

        /// <summary>
        /// Copies the current control values into PageControls, which becomes the baseline that
        /// UpdateApplyBtnStatus compares against. It runs from the constructor, at the end of
        /// Fill_WirelessNetwork and after Apply, so Apply turns off whenever the form matches what
        /// was last loaded or sent.
        /// </summary>
        public void GetPageValues()
        {
            PageControls.WirelessRadio = btnWirelessradio.IsChecked == true;

            // With no SSID selected, the baseline SSID is the empty string rather than null, so
            // the CompareTo in UpdateApplyBtnStatus has an object to call on.
            if (cmbSSID.SelectedItem == null)
            {
                PageControls.SSID = "";
            }
            else
            {
                PageControls.SSID = (string)cmbSSID.SelectedItem;
            }
            // Stores the band as the combo index (-1, 0, 1 or 2), not as its text.
            PageControls.WirelessBand = cmbBand.SelectedIndex;
            PageControls.UseDHCP = btnDHCP.IsChecked == true;
            PageControls.UseSNMP = btnSNMP.IsChecked == true;
            PageControls.IPv4Address = TxtIPAddress.Text;
            PageControls.SubnetAddress = TxtSubnet.Text;
            PageControls.Gateway = TxtGateway.Text;
        }

        /// <summary>
        /// Enables Apply when any tracked control differs from the PageControls baseline and
        /// disables it otherwise, so undoing an edit by hand turns Apply off again. For example,
        /// unchecking DHCP sets bChanged; checking it again before anything else changes makes
        /// every comparison equal, and Apply goes off.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            bool bChanged = false;

            // Until Fill_WirelessNetwork has loaded the printer values, the change events raised
            // while the controls are being populated leave Apply untouched.
            if (!bValueFilled)
                return;

            if (PageControls.WirelessRadio != ((bool)btnWirelessradio.IsChecked))
            {
                bChanged = true;
            }
            // An empty SSID selection never counts as a change, so clearing the SSID combo on its
            // own, as Restore Defaults does, does not enable Apply.
            if (cmbSSID.SelectedItem != null && PageControls.SSID.CompareTo((string)cmbSSID.SelectedItem) != 0)
            {
                bChanged = true;
            }

            if (PageControls.WirelessBand != cmbBand.SelectedIndex)
            {
                bChanged = true;
            }

            if (PageControls.UseDHCP != ((bool)btnDHCP.IsChecked))
            {
                bChanged = true;
            }
            if (PageControls.UseSNMP != ((bool)btnSNMP.IsChecked))
            {
                bChanged = true;
            }
            if (PageControls.IPv4Address != TxtIPAddress.Text)
            {
                bChanged = true;
            }
            if (PageControls.SubnetAddress != TxtSubnet.Text)
            {
                bChanged = true;
            }
            if (PageControls.Gateway != TxtGateway.Text)
            {
                bChanged = true;
            }
            btnApply.IsEnabled = bChanged;
        }

        /// <summary>
        /// Pings the given address once with a 2000 ms timeout and reports only whether a reply
        /// came back. A null or empty string pings the loopback address. An unparsable string makes
        /// TryParse set HostIP to null; Send then throws, and the catch returns false, as it does
        /// for any other ping exception.
        /// </summary>
        public bool LocalPing(string strIPAddress)
        {
            var ip = new System.Net.NetworkInformation.Ping();
            System.Net.IPAddress HostIP = System.Net.IPAddress.Loopback;
            if (strIPAddress != null && strIPAddress.Length != 0)
            {
                System.Net.IPAddress.TryParse(strIPAddress, out HostIP);
            }
            try
            {
                var pingResult = ip.Send(HostIP, 2000);
                if (pingResult.Status == System.Net.NetworkInformation.IPStatus.Success)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the printer's current wireless configuration into the page and makes it the new
        /// baseline. The order matters: the controls are filled first, GetPageValues then snapshots
        /// them, bValueFilled is set so that later edits update Apply, and only then does the
        /// status timer start.
        /// </summary>
        public void Fill_WirelessNetwork()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - Fill_WirelessNetwork - Enter");

            StWirelessNetwork stWirelessNework = new StWirelessNetwork();
            (System.Windows.Application.Current.MainWindow as MainWindow).oInterface.getWirelessNetworkDetails(ref stWirelessNework);

            // Control enablement follows the radio state the printer reports. bWirelessRadio keeps
            // that state so UpdateWifiLiveStatus can choose its text.
            if (stWirelessNework.bWirelessRadio)
            {
                EnableControls(true);
                bWirelessRadio = true;
            }
            else
            {
                bWirelessRadio = false;
                EnableControls(false);
            }
            TxtIP.Text = stWirelessNework.strIPAddress;
            TxtMAC.Text = stWirelessNework.strMACAddress;
            TxtSSID.Text = stWirelessNework.strSSID;
            // The printer reports no security as None, which is shown as the localized none text.
            TxtSecurity.Text = SecurityStringToTransString(stWirelessNework.strSecurity);
            TxtChannel.Text = stWirelessNework.strChannel;
            btnWirelessradio.IsChecked = stWirelessNework.bWirelessRadio;

            // The combo is rebuilt only when saved profiles exist; otherwise it keeps its current
            // items. Items are added in ManualSSID enumeration order as "SSID (security)", and
            // that order lets Save_WirelessNetwork and the handlers map SelectedIndex back to a
            // profile with ElementAt.
            if (ManualSSID.Count > 0)
            {
                cmbSSID.Items.Clear();
                for (int i = 0; i < ManualSSID.Count; i++)
                {
                    cmbSSID.Items.Add(ManualSSID.ElementAt(i).Key + " (" + SecurityStringToTransString(ManualSSID.ElementAt(i).Value.strSecurity) + ")");
                }
            }
            btnDHCP.IsChecked = stWirelessNework.bDHCP;
            btnSNMP.IsChecked = stWirelessNework.bSNMP;
            TxtIPAddress.Text = stWirelessNework.strIPAddress;
            TxtSubnet.Text = stWirelessNework.strSubnetMask;
            TxtGateway.Text = stWirelessNework.strGateway;

            // With DHCP on, the address, subnet and gateway boxes only display the printer's
            // values. A false value leaves their enablement to the EnableControls call further
            // down.
            if (stWirelessNework.bDHCP)
            {
                EnableIPControls(false);
            }

            // Repopulating the band combo clears any selection, so the switch below sets the index
            // from scratch.
            cmbBand.Items.Clear();
            cmbBand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_NK_NONE"));
            cmbBand.Items.Add("2.4 GHz");
            cmbBand.Items.Add("5 GHz");

            // Maps the printer's band text to an index: "None" or "none" gives 0; "2.4", "2.4 GH"
            // or "2.4 GHZ" gives 1; "5", "5 GH" or "5 GHZ" gives 2. Matching is exact and
            // case-sensitive, so any other text leaves no band selected.
            switch (stWirelessNework.strWirelessBand)
            {
                case "none":
                case "None":
                    cmbBand.SelectedIndex = 0;
                    break;
                case "2.4":
                case "2.4 GH":
                case "2.4 GHZ":
                    cmbBand.SelectedIndex = 1;
                    break;
                case "5":
                case "5 GH":
                case "5 GHZ":
                    cmbBand.SelectedIndex = 2;
                    break;
            }

            // Refreshes the live status area once right away instead of waiting for the first
            // timer tick.
            UpdateWifiLiveStatus();

            // When the printer's wireless IP equals the address the application uses for this
            // printer, the wireless group and Restore Defaults are disabled; a different address
            // enables both. A null or empty wireless IP leaves both as they were.
            if (stWirelessNework.strIPAddress != null && stWirelessNework.strIPAddress.Length != 0)
            {
                if(stWirelessNework.strIPAddress == (System.Windows.Application.Current as App).PrinterIPAddress)
                {
                    grpWireless.IsEnabled = false;
                    btnRestoreDefaults.IsEnabled = false;
                }
                else
                {
                    grpWireless.IsEnabled = true;
                    btnRestoreDefaults.IsEnabled = true;
                }               
            }

            // The snapshot is taken after every control above is set, so the loaded values become
            // the baseline and no loading step shows as a pending change.
            GetPageValues();
            bValueFilled = true;

            // Runs again after the snapshot so that the enablement of the IP boxes reflects the
            // final DHCP and radio state.
            if (stWirelessNework.bWirelessRadio)
            {
                EnableControls(true);
                bWirelessRadio = true;
            }
            else
            {
                bWirelessRadio = false;
                EnableControls(false);
            }

            // Normally leaves Apply off, because the form now matches the baseline.
            UpdateApplyBtnStatus();

            tWireless.Start();

            // The country code check runs only while the radio is on; it may show a dialog and
            // uncheck the radio.
            if(btnWirelessradio.IsChecked == true)
            {
               CheckCountryCode();
            }

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - Fill_WirelessNetwork - Exit");
        }

        /// <summary>
        /// Halts the five-second status polling until Start is called again, which
        /// Fill_WirelessNetwork and the Apply and edit handlers do.
        /// </summary>
        public void StopTimer()
        {
            tWireless.Stop();
        }

        /// <summary>
        /// Validates the form and copies it into argWirelessNetwork for sending to the printer. On
        /// a validation failure it shows a message and returns false, leaving the struct partly
        /// filled; otherwise it returns true.
        /// </summary>
        public bool Save_WirelessNetwork(ref StWirelessNetwork argWirelessNetwork)
        {
            System.Net.IPAddress ip;

            argWirelessNetwork.bWirelessRadio = btnWirelessradio.IsChecked == true;
            if (argWirelessNetwork.bWirelessRadio)
            {
                bWirelessRadio = true;
                if (btnDHCP.IsChecked == false)
                {
                    if (!System.Net.IPAddress.TryParse(TxtIPAddress.Text, out ip))
                    {
                        JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                        MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_IP_ADDRESS"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return false;
                    }

                    if (!System.Net.IPAddress.TryParse(TxtSubnet.Text, out ip))
                    {
                        JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                        MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_SUBNET_MASK"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return false;
                    }

                    if (!System.Net.IPAddress.TryParse(TxtGateway.Text, out ip))
                    {
                        JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                        MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_GATEWAY"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return false;
                    }
                }

                // A profile must be selected, because its index picks the ManualSSID entry that
                // supplies the SSID and every credential below.
                if (cmbSSID.SelectedIndex < 0)
                {
                    MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_WIRELESS_SSID_VALID_MSG"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - Save_WirelessNetwork - Enter");
                argWirelessNetwork.strIPAddress = TxtIP.Text;
                argWirelessNetwork.strIPAddress = TxtIPAddress.Text;
                argWirelessNetwork.strMACAddress = TxtMAC.Text;
                argWirelessNetwork.bWirelessRadio = btnWirelessradio.IsChecked == true;
                // Converts the band index back to the printer's short form: 0 becomes "none", 1
                // "2.4" and 2 "5". With no band selected (-1), the field keeps whatever the
                // caller's struct held.
                switch (cmbBand.SelectedIndex)
                {
                    case 0:
                        argWirelessNetwork.strWirelessBand = "none";
                        break;
                    case 1:
                        argWirelessNetwork.strWirelessBand = "2.4";
                        break;
                    case 2:
                        argWirelessNetwork.strWirelessBand = "5";
                        break;
                }

                // The SSID comes from the stored profile, not from the combo text, which carries
                // the appended security label.
                argWirelessNetwork.strSSID = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strSSID; 
                
                // Get DHCP state
                argWirelessNetwork.bDHCP = btnDHCP.IsChecked == true;
                // Get SNMP state
                argWirelessNetwork.bSNMP = btnSNMP.IsChecked == true;
                // Get Subnet Mask
                argWirelessNetwork.strSubnetMask = TxtSubnet.Text;
                // Get Gate Way
                argWirelessNetwork.strGateway = TxtGateway.Text;
                // The localized none text is turned back into None; other security names pass
                // through unchanged.
                argWirelessNetwork.strSecurity = TransStringToSecurityString(ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strSecurity);
                // strKey holds the network key. The profile's own strPassword is the EAP password
                // and goes to strEAPPassword.
                argWirelessNetwork.strPassword = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strKey;
                argWirelessNetwork.strUsername = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strUsername;
                argWirelessNetwork.strEAPPassword = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strPassword;
                argWirelessNetwork.strAut = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strAuth;
                argWirelessNetwork.strEAP = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strEAP;
                argWirelessNetwork.strAnonymous = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strAnonymous;
                argWirelessNetwork.strPrivateKeyPassword = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strPrivateKeyPassword;
            }
            else
            {
                // With the radio off, bWirelessRadio is updated for the status display and every
                // text field is blanked; only the DHCP and SNMP check states are still copied from
                // the form.
                bWirelessRadio = false;
                argWirelessNetwork.strIPAddress = "";
                argWirelessNetwork.strMACAddress = "";
                argWirelessNetwork.strSSID = "";
                // Get DHCP state
                argWirelessNetwork.bDHCP = btnDHCP.IsChecked == true;
                // Get SNMP state
                argWirelessNetwork.bSNMP = btnSNMP.IsChecked == true;
                // Get Subnet Mask
                argWirelessNetwork.strSubnetMask = "";
                // Get Gate Way
                argWirelessNetwork.strGateway = "";
                argWirelessNetwork.strSecurity = "";
                argWirelessNetwork.strPassword = "";
                argWirelessNetwork.strUsername = "";
                argWirelessNetwork.strEAPPassword = "";
                argWirelessNetwork.strEAP = "";
                argWirelessNetwork.strAut = "";
                argWirelessNetwork.strAnonymous = "";
                argWirelessNetwork.strPrivateKeyPassword = "";
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - Save_WirelessNetwork - Exit");
            return true;
        }


        /// <summary>
        /// Reverses SecurityStringToTransString: the localized none text becomes "None", and every
        /// other string is returned unchanged. CompareTo is case-sensitive, so the none text in a
        /// different case passes through.
        /// </summary>
        public string TransStringToSecurityString(string strVal)
        {
            string strVal1 = string.Empty;
            if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_NK_NONE")) == 0)
            {
                strVal1 = "None";
            }
            else
            {
                strVal1 = strVal;
            }
            return strVal1;
        }

        /// <summary>
        /// Turns the printer's "None" into the localized IDS_NK_NONE text for display. Any other
        /// security name, such as "WPA2", is returned as given.
        /// </summary>
        public string SecurityStringToTransString(string strVal)
        {
            string strVal1 = string.Empty;
            if (strVal.CompareTo("None") == 0)
            {
                strVal1 = Properties.Resources.ResourceManager.GetString("IDS_NK_NONE");
            }
            else
            {
                strVal1 = strVal;
            }
            return strVal1;
        }

        //Collect Wireless Access Points
        public void CollectAccessPoints()
        {
            // Asks the printer for a scan of visible access points into oAp and replaces the
            // cmbSSID items with their bare SSIDs. If ScanAccessPoint throws, the exception is
            // logged and the combo keeps its old items.
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - CollectAccessPoints - Enter");

            try
            {
                PrinterInterface oInterface = new PrinterInterface((System.Windows.Application.Current as App).PrinterName);
                oInterface.ScanAccessPoint(ref oAp);
                cmbSSID.Items.Clear();

                if (oAp.pAP != null)
                {
                    foreach (WAccessPoint accessPoint in oAp.pAP)
                    {
                        cmbSSID.Items.Add(accessPoint.SSID);
                    }
                }
            }
            catch (Exception we)
            {
                JaguarInvoke.OutputDebugString(we.Message);
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - CollectAccessPoints - Exit");
        }

        #endregion


        #region Click Events


        /// <summary>
        /// Loads the profile stored by btnSaveProfile_Click from the printer interface and puts it
        /// into the form and into ManualSSID. If RestoreWirelessXML returns false, nothing changes.
        /// The restored SSID becomes the selected combo entry and replaces any profile with the
        /// same SSID.
        /// </summary>
        void btnRestoreProfile_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnRestoreProfile_Click - Enter");

            StWirelessNetwork stWireless = new StWirelessNetwork();
            PrinterInterface oInterface = new PrinterInterface((System.Windows.Application.Current as App).PrinterName);
            if (oInterface.RestoreWirelessXML(ref stWireless))
            {
                TxtIPAddress.Text = stWireless.strIPAddress;
                btnWirelessradio.IsChecked = stWireless.bWirelessRadio;
                btnDHCP.IsChecked = stWireless.bDHCP;
                btnSNMP.IsChecked = stWireless.bSNMP;
                TxtSubnet.Text = stWireless.strSubnetMask;
                TxtGateway.Text = stWireless.strGateway;
                // Matches EnableIPControls: the address boxes are editable only for a static
                // configuration.
                if (stWireless.bDHCP)
                {
                    TxtIPAddress.IsEnabled = false;
                    TxtSubnet.IsEnabled = false;
                    TxtGateway.IsEnabled = false;
                }
                else
                {
                    TxtIPAddress.IsEnabled = true;
                    TxtSubnet.IsEnabled = true;
                    TxtGateway.IsEnabled = true;
                }
                // Save Profile stores the band combo's display text, so "2.4 GHz" is matched here
                // rather than the "2.4" sent by Apply. No band leaves none selected, "none", "None"
                // or the localized none text picks index 0, and any other text picks 5 GHz.
                if (stWireless.strWirelessBand == null)
                {
                    cmbBand.SelectedIndex = -1;
                }
                else if (stWireless.strWirelessBand.CompareTo("none") == 0 || stWireless.strWirelessBand.CompareTo("None") == 0 || stWireless.strWirelessBand.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_NK_NONE")) == 0)
                {
                    cmbBand.SelectedIndex = 0;
                }
                else if (stWireless.strWirelessBand.CompareTo("2.4 GHz") == 0)
                {
                    cmbBand.SelectedIndex = 1;
                }
                else
                {
                    cmbBand.SelectedIndex = 2;
                }

                // count tracks the combo position of key_ssid; the two match because the combo
                // lists ManualSSID in enumeration order.
                int count = 0;
                bool bWifiExists = false;
                foreach (string key_ssid in ManualSSID.Keys)
                {
                    // On a match, the old entry is replaced by the restored credentials. The
                    // dictionary changes inside the foreach, so the loop breaks straight after,
                    // before the enumerator advances and throws.
                    if (stWireless.strSSID.CompareTo(key_ssid) == 0)
                    {
                        bWifiExists = true;
                        ManualSSID.Remove(key_ssid);
                        cmbSSID.Items.RemoveAt(count);
                        stWirelessSecurity saveSecurity = new stWirelessSecurity();
                        saveSecurity.strSSID = stWireless.strSSID;
                        saveSecurity.strSecurity = stWireless.strSecurity;
                        saveSecurity.strKey = stWireless.strPassword;
                        saveSecurity.strEAP = stWireless.strEAP;
                        saveSecurity.strAuth = stWireless.strAut;
                        saveSecurity.strUsername = stWireless.strUsername;
                        saveSecurity.strPassword = stWireless.strEAPPassword;
                        saveSecurity.strAnonymous = stWireless.strAnonymous;
                        saveSecurity.strPrivateKeyPassword = stWireless.strPrivateKeyPassword;
                        ManualSSID.Add(stWireless.strSSID, saveSecurity);

                        // The combo is rebuilt from the dictionary so that positions line up again
                        // after the remove and re-add. Here the raw security string is shown,
                        // without the None translation that Fill_WirelessNetwork applies.
                        cmbSSID.Items.Clear();
                        for (int i = 0; i < ManualSSID.Count; i++)
                        {
                            cmbSSID.Items.Add(ManualSSID.ElementAt(i).Value.strSSID + " (" + ManualSSID.ElementAt(i).Value.strSecurity + ")");
                        }
                        // Selecting by text finds the entry built above from the same SSID and
                        // security values.
                        cmbSSID.SelectedItem = stWireless.strSSID + " (" + stWireless.strSecurity + ")";
                        break;
                    }
                    count++;
                }

                // No saved profile has this SSID, so the restored one is added as a new entry and
                // selected.
                if (!bWifiExists)
                {
                    stWirelessSecurity saveSecurity = new stWirelessSecurity();
                    saveSecurity.strSSID = stWireless.strSSID;
                    saveSecurity.strSecurity = stWireless.strSecurity;
                    saveSecurity.strKey = stWireless.strPassword;
                    saveSecurity.strEAP = stWireless.strEAP;
                    saveSecurity.strAuth = stWireless.strAut;
                    saveSecurity.strUsername = stWireless.strUsername;
                    saveSecurity.strPassword = stWireless.strEAPPassword;
                    saveSecurity.strAnonymous = stWireless.strAnonymous;
                    saveSecurity.strPrivateKeyPassword = stWireless.strPrivateKeyPassword;
                    ManualSSID.Add(stWireless.strSSID, saveSecurity);

                    cmbSSID.Items.Clear();
                    for (int i = 0; i < ManualSSID.Count; i++)
                    {
                        cmbSSID.Items.Add(ManualSSID.ElementAt(i).Value.strSSID + " (" + ManualSSID.ElementAt(i).Value.strSecurity + ")");
                    }
                    cmbSSID.SelectedItem = stWireless.strSSID + " (" + stWireless.strSecurity + ")";
                }               
            }

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnRestoreProfile_Click - Exit");
        }


        /// <summary>
        /// Gathers the form and the selected profile's credentials into a StWirelessNetwork and
        /// passes it to SaveWirelessXML for a later restore. Like Save_WirelessNetwork it requires
        /// a selected profile, but it does not validate any IP field.
        /// </summary>
        void btnSaveProfile_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnSaveProfile_Click - Enter");

            if (cmbSSID.SelectedIndex == -1)
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_WIRELESS_SSID_VALID_MSG"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }



            StWirelessNetwork stWireless = new StWirelessNetwork();

            stWireless.strIPAddress = TxtIP.Text;
            stWireless.strIPAddress = TxtIPAddress.Text;
            stWireless.strMACAddress = TxtMAC.Text;
            stWireless.bWirelessRadio = btnWirelessradio.IsChecked == true;
            stWireless.strSSID = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strSSID;
            stWireless.bDHCP = btnDHCP.IsChecked == true;
            stWireless.bSNMP = btnSNMP.IsChecked == true;

            stWireless.strSubnetMask = TxtSubnet.Text;
            stWireless.strGateway = TxtGateway.Text;
            // The channel is saved but btnRestoreProfile_Click does not read it back.
            stWireless.strChannel = TxtChannel.Text;
                    
            stWireless.strPassword = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strKey;
            stWireless.strSecurity = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strSecurity;
            // SelectedItem as String is null when no band is selected; restore turns that null
            // into no selection.
            stWireless.strWirelessBand = (cmbBand.SelectedItem as String);
            stWireless.strEAP = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strEAP;
            stWireless.strAut = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strAuth;
            stWireless.strUsername = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strUsername;
            stWireless.strEAPPassword = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strPassword;
            stWireless.strAnonymous = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strAnonymous;
            stWireless.strPrivateKeyPassword = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strPrivateKeyPassword;

            PrinterInterface oInterface = new PrinterInterface((System.Windows.Application.Current as App).PrinterName);
            oInterface.SaveWirelessXML(stWireless);

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnSaveProfile_Click - Exit");
        }



        /// <summary>
        /// Sends the form to the printer. The status timer is stopped first, so no tick runs while
        /// the settings are written and the result dialog is open, and it restarts whatever the
        /// outcome. If validation fails, nothing is sent and Apply stays enabled; otherwise
        /// ApplySettings runs whether or not the set call succeeded, the form becomes the new
        /// baseline and Apply turns off.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnApply_Click - Enter");

            PrinterInterface oInterface = new PrinterInterface((System.Windows.Application.Current as App).PrinterName);
            StWirelessNetwork stWireless = new StWirelessNetwork();
            tWireless.Stop();
            if (Save_WirelessNetwork(ref stWireless))
            {
                if (oInterface.setWirelessNetworkDetails(stWireless))
                {
                    MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_WIRELESS_SETTINGS_SAVE_SUCCESS"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_WIRELESS_SETTINGS_SAVE_FAILED"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                (Application.Current as App).ApplySettings();
                GetPageValues();
                btnApply.IsEnabled = false;
            }
            tWireless.Start();            
        }

        /// <summary>
        /// NotifyChanges may apply pending edits after asking; the main window then closes either
        /// way.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            NotifyChanges();
            (System.Windows.Application.Current.MainWindow as MainWindow).Close();
        }


        /// <summary>
        /// Sets the form to default values without contacting the printer: radio off, band none,
        /// DHCP and SNMP on, no SSID. UpdateApplyBtnStatus then compares these with the baseline,
        /// so Apply is enabled only if some default differs from the loaded values.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            btnWirelessradio.IsChecked = false;
            EnableControls(false);
            cmbBand.SelectedIndex = 0;
            btnDHCP.IsChecked = true;
            btnSNMP.IsChecked = true;
            EnableIPControls(false);
            cmbSSID.SelectedIndex = -1;
            UpdateApplyBtnStatus();
        }

        #endregion


        #region Data

        /// <summary>
        /// Access point list that CollectAccessPoints fills.
        /// </summary>
        public WirelessAccessPoint oAp = new WirelessAccessPoint();
        /// <summary>
        /// Baseline of the values last loaded or applied; GetPageValues writes it and
        /// UpdateApplyBtnStatus reads it.
        /// </summary>
        WirelessSettingsControls PageControls;
        /// <summary>
        /// Stays false until Fill_WirelessNetwork completes, which keeps UpdateApplyBtnStatus inert
        /// during loading.
        /// </summary>
        private bool bValueFilled = false;
        /// <summary>
        /// Radio state taken from the printer or the last save. UpdateWifiLiveStatus uses it,
        /// together with the printer's own flag, to decide whether to query status and to choose
        /// between radio-off and not-connected text.
        /// </summary>
        bool bWirelessRadio = false;
        /// <summary>
        /// UI timer that calls updateStatus every five seconds.
        /// </summary>
        public System.Windows.Forms.Timer tWireless;

        //Wireless constant
        public const int A_SHA_DIGEST_LEN = 20;
        public string strPassword;

        //added for manual ssid
        public Dictionary<string, stWirelessSecurity> ManualSSID = new Dictionary<string, stWirelessSecurity>();

        #endregion

        #region Security

        /// <summary>
        /// Computes one 20-byte block of PBKDF2 with HMAC-SHA1. The salt is the ssid bytes followed
        /// by count as a four-byte big-endian number, and the ASCII-encoded password is the HMAC
        /// key. The first HMAC goes into output; each of the remaining iterations-1 rounds hashes
        /// the previous digest and XORs it into output. output must hold at least 20 bytes.
        /// </summary>
        public void GenerateKey(string password, byte[] ssid, int ssidlength, int iterations, int count, byte[] output)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - GenerateKey - Enter");

            // ssid is expected to hold ssidlength bytes, because the counter is written directly
            // after that length.
            byte[] ssid1 = new byte[ssidlength + 4];
            byte[] digest = new byte[A_SHA_DIGEST_LEN];
            ssid.CopyTo(ssid1, 0);
            // For count 1 the four appended bytes are 00 00 00 01; for count 2 they are 00 00 00
            // 02.
            ssid1[ssidlength] = (byte)((count >> 24) & 0xff);
            ssid1[ssidlength + 1] = (byte)((count >> 16) & 0xff);
            ssid1[ssidlength + 2] = (byte)((count >> 8) & 0xff);
            ssid1[ssidlength + 3] = (byte)(count & 0xff);
            // ASCII encoding turns each non-ASCII character into '?', so such a password derives
            // the same key as the same text with '?' in those places.
            byte[] pass1 = ASCIIEncoding.ASCII.GetBytes(password);
            HMACSHA1 sha1 = new HMACSHA1(pass1);
            MemoryStream ms = new MemoryStream(ssid1);
            digest = sha1.ComputeHash(ms);
            digest.CopyTo(output, 0);
            // With iterations set to 1 the loop never runs, and output is the single first HMAC.
            for (int i = 1; i < iterations; i++)
            {
                HMACSHA1 sha2 = new HMACSHA1(pass1);
                MemoryStream ms1 = new MemoryStream(digest);
                ssid1 = sha2.ComputeHash(ms1);
                ssid1.CopyTo(digest, 0);
                for (int j = 0; j < A_SHA_DIGEST_LEN; j++)
                {
                    output[j] ^= ssid1[j];
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - GenerateKey - Exit");
        }

        private string GetHMACKey(string szpassword, byte[] szSSID, int nSSID)
        {

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - GetHMACKey - Enter");

            byte[] szKey1 = new byte[40];
            byte[] szKey2 = new byte[A_SHA_DIGEST_LEN];
            GenerateKey(szpassword, szSSID, nSSID, 4096, 1, szKey1);
            GenerateKey(szpassword, szSSID, nSSID, 4096, 2, szKey2);
            szKey2.CopyTo(szKey1, A_SHA_DIGEST_LEN);

            string szKey3 = szKey1.Aggregate("", (s, e) => s + String.Format("{0:x2}", e), s => s);
            szKey3 = szKey3.Substring(0, 64).ToUpper();

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - GetHMACKey - Exit");
            return szKey3;
        }

        #endregion
        #region Button Function

        /// <summary>
        /// Opens AddSSID with the selected profile and true as the second argument. When the dialog
        /// reports bEnableApply, the old entry is replaced by the dialog's profile, which is then
        /// reselected. The status timer is paused while the modal dialog is open.
        /// </summary>
        private void btnScanAp_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnScanAp_Click - Enter");
            if (cmbSSID.SelectedIndex >= 0)
            {
                string strVal = (string)cmbSSID.SelectedItem;
                stWirelessSecurity editValues = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value;

                tWireless.Stop();
                AddSSID add = new AddSSID(editValues, true);
                add.Owner = Application.Current.MainWindow;
                add.ShowDialog();

                if (add.bEnableApply)
                {
                    // The old key is removed first, so an edit that changes the SSID leaves no
                    // entry under the previous name.
                    ManualSSID.Remove(ManualSSID.ElementAt(cmbSSID.SelectedIndex).Key);
                    cmbSSID.Items.Remove(strVal);
                    // A new SSID equal to another existing key replaces that entry.
                    ManualSSID[add.oWirelessSecurity.strSSID] = add.oWirelessSecurity;

                    cmbSSID.Items.Clear();
                    for (int i = 0; i < ManualSSID.Count; i++)
                    {
                        cmbSSID.Items.Add(ManualSSID.ElementAt(i).Value.strSSID + " (" + ManualSSID.ElementAt(i).Value.strSecurity + ")");
                    }
                    cmbSSID.SelectedItem = add.oWirelessSecurity.strSSID + " (" + add.oWirelessSecurity.strSecurity + ")";

                }

                // Apply is enabled directly rather than through UpdateApplyBtnStatus, so a
                // credential edit counts even though credentials are not part of the PageControls
                // baseline.
                if (add.bEnableApply)
                {
                    btnApply.IsEnabled = true;
                }

            }
            // When nothing is selected, the remove and edit icons show as disabled and Apply turns
            // off.
            if (cmbSSID.Items.Count <= 0 || cmbSSID.SelectedIndex < 0)
            {
                SSIDRemove.Source = new BitmapImage(new Uri("/Images/Minus_disable.png", UriKind.Relative));
                SSIDRefresh.Source = new BitmapImage(new Uri("/Images/Refresh_disable.png", UriKind.Relative));
                btnApply.IsEnabled = false;
            }
            // Restarted in every case, even when no dialog was shown.
            tWireless.Start();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnScanAp_Click - Exit");
        }

        /// <summary>
        /// Sets the editability of the three static address boxes together.
        /// </summary>
        private void EnableIPControls(bool bEnable)
        {
            TxtIPAddress.IsEnabled = bEnable;
            TxtSubnet.IsEnabled = bEnable;
            TxtGateway.IsEnabled = bEnable;
        }

        /// <summary>
        /// Checking DHCP locks the address boxes, and unchecking it makes them editable again.
        /// </summary>
        private void btnDHCP_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnDHCP_Click - Enter");
            if (btnDHCP.IsChecked == true)
            {
                EnableIPControls(false);
            }
            else
            {
                EnableIPControls(true);
            }
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnDHCP_Click - Exit");
        }

        private void cmbBand_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - cmbBand_SelectionChanged - Enter");
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - cmbBand_SelectionChanged - Exit");
        }

        private void SSIDAdd_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - SSIDAdd_Click - Enter");
            // Starts AddSSID from an empty profile with false as the second argument.
            stWirelessSecurity stEdit = new stWirelessSecurity();
            AddSSID add = new AddSSID(stEdit, false);
            add.Owner = Application.Current.MainWindow;
            add.ShowDialog();
            // The dialog counts as accepted whenever the returned security text is non-empty. A
            // new SSID equal to an existing key replaces that entry.
            if (add.oWirelessSecurity.strSecurity != null && add.oWirelessSecurity.strSecurity.Length > 0)
            {
                ManualSSID[add.oWirelessSecurity.strSSID] = add.oWirelessSecurity;

                cmbSSID.Items.Clear();
                for (int i = 0; i < ManualSSID.Count; i++)
                {
                    if(ManualSSID.ElementAt(i).Value.strSSID == "")
                    {
                        cmbSSID.Items.Add(" (" + ManualSSID.ElementAt(i).Value.strSecurity + ")");
                    }
                    else
                    {
                        cmbSSID.Items.Add(ManualSSID.ElementAt(i).Value.strSSID + " (" + ManualSSID.ElementAt(i).Value.strSecurity + ")");
                    }
                    
                }

                // The selection text is built the same way as the item text above, so SelectedItem
                // finds the entry that was just added.
                if (add.oWirelessSecurity.strSSID == "")
                {
                    cmbSSID.SelectedItem = " (" + add.oWirelessSecurity.strSecurity + ")";
                }
                else
                {
                    cmbSSID.SelectedItem = add.oWirelessSecurity.strSSID + " (" + add.oWirelessSecurity.strSecurity + ")";
                }

                // Recomputes Apply from the baseline. A newly selected profile whose label differs
                // from the baseline SSID enables it.
                UpdateApplyBtnStatus();
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - SSIDAdd_Click - Exit");
        }

        /// <summary>
        /// A non-empty selection enables the remove and edit buttons and shows their active icons;
        /// a cleared selection disables both.
        /// </summary>
        private void cmbSSID_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - cmbSSID_SelectionChanged - Enter");

            string strVal = cmbSSID.SelectedItem as string;
            if (strVal != null && strVal.Length > 0)
            {
                btnRemoveSSID.IsEnabled = true;
                btnScanAp.IsEnabled = true;
                SSIDRemove.Source = new BitmapImage(new Uri("/Images/Minus.png", UriKind.Relative));
                SSIDRefresh.Source = new BitmapImage(new Uri("/Images/Refresh.png", UriKind.Relative));
            }
            else
            {
                btnRemoveSSID.IsEnabled = false;
                btnScanAp.IsEnabled = false;
                SSIDRemove.Source = new BitmapImage(new Uri("/Images/Minus_disable.png", UriKind.Relative));
                SSIDRefresh.Source = new BitmapImage(new Uri("/Images/Refresh_disable.png", UriKind.Relative));
            }
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - cmbSSID_SelectionChanged - Exit");
        }

        /// <summary>
        /// Removes the selected profile from ManualSSID and from the combo at the same index, which
        /// keeps the two in step. The change is made only in memory.
        /// </summary>
        private void btnRemoveSSID_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnRemoveSSID_Click - Enter");
            if (cmbSSID.SelectedIndex >= 0)
            {
                String strSSID = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Key;
                ManualSSID.Remove(strSSID);
                cmbSSID.Items.RemoveAt(cmbSSID.SelectedIndex);
                btnRemoveSSID.IsEnabled = false;
                SSIDRemove.Source = new BitmapImage(new Uri("/Images/Minus_disable.png", UriKind.Relative));
                SSIDRefresh.Source = new BitmapImage(new Uri("/Images/Refresh_disable.png", UriKind.Relative));
            }

            // Once the selected item is removed nothing is selected, so Apply turns off; it also
            // stays off when the list is empty.
            if (cmbSSID.Items.Count <= 0 || cmbSSID.SelectedIndex < 0)
            {
                btnApply.IsEnabled = false;
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnRemoveSSID_Click - Exit");
        }

        /// <summary>
        /// Enables or disables every wireless editing control as one set. The address boxes are
        /// editable only when bEnable is true and DHCP is unchecked, and the edit button also needs
        /// a selected profile. The remove and edit icons follow the edit button's final state, so
        /// with no selection both show as disabled even while the radio is on.
        /// </summary>
        private void EnableControls(bool bEnable)
        {
            cmbSSID.IsEnabled = bEnable;
            cmbBand.IsEnabled = bEnable;
            btnDHCP.IsEnabled = bEnable;
            btnSNMP.IsEnabled = bEnable;
            if (!bEnable)
            {
                EnableIPControls(false);
            }
            else
            {
                if (btnDHCP.IsChecked == true)
                {
                    EnableIPControls(false);
                }
                else
                {
                    EnableIPControls(true);
                }
            }
            btnSaveProfile.IsEnabled = bEnable;
            btnRestoreProfile.IsEnabled = bEnable;
            SSIDAdd.IsEnabled = bEnable;
            btnRemoveSSID.IsEnabled = bEnable;
            if (cmbSSID.SelectedIndex >= 0)
            {
                btnScanAp.IsEnabled = bEnable;
            }
            else
            {
                btnScanAp.IsEnabled = false;
            }
            if (bEnable)
            {
                SSIDAddImage.Source = new BitmapImage(new Uri("/Images/Plus.png", UriKind.Relative));
            }
            else
            {
                SSIDAddImage.Source = new BitmapImage(new Uri("/Images/Plus_disable.png", UriKind.Relative));
            }
            if (btnScanAp.IsEnabled)
            {
                SSIDRefresh.Source = new BitmapImage(new Uri("/Images/Refresh.png", UriKind.Relative));
                SSIDRemove.Source = new BitmapImage(new Uri("/Images/Minus.png", UriKind.Relative));
            }
            else
            {
                SSIDRefresh.Source = new BitmapImage(new Uri("/Images/Refresh_disable.png", UriKind.Relative));
                SSIDRemove.Source = new BitmapImage(new Uri("/Images/Minus_disable.png", UriKind.Relative));
            }
        }


        /// <summary>
        /// Switches the editing controls with the radio checkbox and updates Apply. Turning the
        /// radio on also runs the country code check, which can uncheck the radio again.
        /// </summary>
        private void btnWirelessradio_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnWirelessradio_Click - Enter");
            if (btnWirelessradio.IsChecked == true)
            {
                EnableControls(true);
            }
            else
            {
                EnableControls(false);
            }
            UpdateApplyBtnStatus();

            StWirelessNetwork stWirelessNetwork = new StWirelessNetwork();
            (System.Windows.Application.Current.MainWindow as MainWindow).oInterface.getWirelessNetworkDetails(ref stWirelessNetwork);
            if (btnWirelessradio.IsChecked == true)
            {
               CheckCountryCode();
            }

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnWirelessradio_Click - Exit");
        }

        private void TxtIPAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - TxtIPAddress_TextChanged - Enter");
            // Every edit of the address box re-evaluates Apply against the baseline, so typing a
            // value back to the original turns Apply off.
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - TxtIPAddress_TextChanged - Exit");
        }

        private void TxtSubnet_TextChanged(object sender, TextChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - TxtSubnet_TextChanged - Enter");
            // Runs the same baseline comparison for the subnet box.
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - TxtSubnet_TextChanged - Exit");
        }

        private void btnSNMP_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnSNMP_Click - Enter");
            // The SNMP checkbox changes nothing but Apply's state.
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnSNMP_Click - Exit");
        }

        private void TxtGateway_TextChanged(object sender, TextChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - TxtGateway_TextChanged - Enter");
            // Runs the same baseline comparison for the gateway box.
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - TxtGateway_TextChanged - Exit");
        }

        /// <summary>
        /// If Apply is enabled, asks whether to apply the pending edits. OK runs the full Apply
        /// path, including validation and its message boxes; Cancel discards the edits by turning
        /// Apply off. The return value is true in every case.
        /// </summary>
        public bool NotifyChanges()
        {
            bool bContinue = true;
            if (btnApply.IsEnabled == true)
            {
                if (MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                {
                    // Passing null event arguments works because btnApply_Click does not read its
                    // arguments.
                    btnApply_Click(this, null);
                }
                else
                {
                    btnApply.IsEnabled = false;
                }
            }
            return bContinue;
        }

        #endregion
        #region Diagnostics Tab

        /// <summary>
        /// Reads the printer's wireless details and copies the IP, MAC, SSID, security and channel
        /// into the status fields. It returns the printer's radio flag, which UpdateWifiLiveStatus
        /// uses to decide whether to query live status.
        /// </summary>
        public bool UpdateWirelessValues()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - UpdateWirelessValues - Enter");
            StringBuilder psPara = new StringBuilder(4096);
            StWirelessNetwork stWirelessNetwork = new StWirelessNetwork();
            (System.Windows.Application.Current.MainWindow as MainWindow).oInterface.getWirelessNetworkDetails(ref stWirelessNetwork);
            TxtIP.Text = stWirelessNetwork.strIPAddress;
            TxtMAC.Text = stWirelessNetwork.strMACAddress;
            TxtSSID.Text = stWirelessNetwork.strSSID;
            TxtSecurity.Text = SecurityStringToTransString(stWirelessNetwork.strSecurity);
            TxtChannel.Text = stWirelessNetwork.strChannel;
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - UpdateWirelessValues - Exit");
            return stWirelessNetwork.bWirelessRadio;
        }


        /// <summary>
        /// Timer tick handler that forwards to UpdateWifiLiveStatus.
        /// </summary>
        public void updateStatus(Object sender, EventArgs e)
        {
            UpdateWifiLiveStatus();
        }


        /// <summary>
        /// Refreshes the status area in three stages: printer reachability, the configured details
        /// from UpdateWirelessValues, and then a live wireless status query whose state and RSSI
        /// drive the text, icon and three signal bars.
        /// </summary>
        public void UpdateWifiLiveStatus()
        {

            StringBuilder psPara = new StringBuilder(4096);
            string strResult = "";
            GeneralStatusParser oParser = new GeneralStatusParser();
            WirelessStatus stStatus = new WirelessStatus();
            PrinterInterface oInterface = new PrinterInterface((System.Windows.Application.Current as App).PrinterName);
            ZMGeneralStatus stZMGS = new ZMGeneralStatus();
            oInterface.GetPrinterStatus(ref stZMGS);
            Boolean bIPConfigued = false;

            // A printer that is initializing, offline or in an unknown state is not queried
            // further: the fields show none or blank, the icon is the error bitmap and all bars
            // are cleared.
            if (stZMGS.status == ZMPrinterStatus.ZMPRINTER_STATUS_INITIALIZING || stZMGS.status == ZMPrinterStatus.ZMPRINTER_STATUS_OFFLINE || stZMGS.status == ZMPrinterStatus.ZMPRINTER_STATUS_UNKNOWN)
            {
                if (bWirelessRadio == false)
                {
                    TxtStatus.Text = Properties.Resources.ResourceManager.GetString("IDS_NKRADIOOFF");
                }
                else
                {
                    TxtStatus.Text = Properties.Resources.ResourceManager.GetString("IDS_NKNOTCONNECTED");
                }
                TxtIP.Text = Properties.Resources.ResourceManager.GetString("IDS_NK_NONE");
                TxtMAC.Text = Properties.Resources.ResourceManager.GetString("IDS_NK_NONE");
                TxtSSID.Text = "";
                TxtSecurity.Text = "";
                TxtChannel.Text = "";
                imgStatus.Source = (Application.Current.MainWindow as MainWindow).ErrorBmp;
                TxtStatus.Foreground = Brushes.Red;
                rectWeak.Fill = Brushes.Transparent;
                rectMedium.Fill = Brushes.Transparent;
                rectStrong.Fill = Brushes.Transparent;
                return;
            }

            bIPConfigued = UpdateWirelessValues();

            // Live status is queried when either the page's radio flag or the printer's own flag
            // is set.
            if (bWirelessRadio == true || bIPConfigued == true)
            {
                // The reply is written into psPara, which is then parsed into stStatus.
                JaguarInvoke.GetXMLWithType((System.Windows.Application.Current as App).PrinterName, "Get Status", (int)ZMM_COMMAND.ZCM_GENERAL_DIAGNOSTIC, psPara, (int)StatusInfo.WIRELESS_STATUS, "Get Status");

                strResult = psPara.ToString();
                oParser.ParseWirelessStatusXML(strResult, ref stStatus);
                JaguarInvoke.OutputDebugString("Test---------1");
                // Only the exact lowercase state "connected" counts as connected. The MAC field
                // then shows the BSSID from the live status instead of the configured MAC.
                if (stStatus.State != null && stStatus.State.CompareTo("connected") == 0)
                {
                    TxtStatus.Text = Properties.Resources.ResourceManager.GetString("IDS_NK_CONNECTED");
                    imgStatus.Source = (Application.Current.MainWindow as MainWindow).ReadyBmp;
                    TxtStatus.Foreground = Brushes.Green;
                    JaguarInvoke.OutputDebugString("Test---------2");
                    TxtMAC.Text = stStatus.strBSSID;
                    TxtSSID.Text = stStatus.SSID;
                    TxtChannel.Text = stStatus.Channel.ToString();
                }
                else
                {
                    JaguarInvoke.OutputDebugString("Test---------3");
                    if (stStatus.State != null && stStatus.State.Length > 0)
                    {
                        // Other states are shown title-cased, so "DISCONNECTED" appears as
                        // "Disconnected".
                        TxtStatus.Text = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(stStatus.State.ToLower());
                    }
                    else
                    {
                        // With no state at all, the display falls back to the same radio-off or
                        // not-connected text as an unreachable printer.
                        if (bWirelessRadio == false)
                        {
                            TxtStatus.Text = Properties.Resources.ResourceManager.GetString("IDS_NKRADIOOFF");
                        }
                        else
                        {
                            TxtStatus.Text = Properties.Resources.ResourceManager.GetString("IDS_NKNOTCONNECTED");
                        }
                        TxtIP.Text = Properties.Resources.ResourceManager.GetString("IDS_NK_NONE");
                        TxtMAC.Text = Properties.Resources.ResourceManager.GetString("IDS_NK_NONE");
                        TxtSSID.Text = "";
                        TxtSecurity.Text = "";
                        TxtChannel.Text = "";
                    }
                    imgStatus.Source = (Application.Current.MainWindow as MainWindow).ErrorBmp;
                    TxtStatus.Foreground = Brushes.Red;
                }

                JaguarInvoke.OutputDebugString("Test---------4");
                int nSignalLevel = 0;
                // RSSI is bucketed into bars. -96 or lower, or any non-null state other than
                // connected, gives 0; above -96 and below -75 gives 1; from -75 up to below -55
                // gives 2; -55 and above gives 3. For example, -80 lights one bar and -60 lights
                // two. A null state is judged by RSSI alone.
                if (stStatus.RSSI <= -96 || (stStatus.State != null && stStatus.State != "connected"))
                {
                    nSignalLevel = 0;
                }
                else if (stStatus.RSSI < -75)
                {
                    nSignalLevel = 1;
                }
                else if (stStatus.RSSI < -55 && stStatus.RSSI >= -75)
                {
                    nSignalLevel = 2;
                }
                else if (stStatus.RSSI >= -55)
                {
                    nSignalLevel = 3;
                }
                // Bars fill cumulatively: level 2 lights weak and medium, and level 0 clears all
                // three.
                switch (nSignalLevel)
                {
                    case 1:
                        rectWeak.Fill = Brushes.Green;
                        rectMedium.Fill = Brushes.Transparent;
                        rectStrong.Fill = Brushes.Transparent;
                        break;
                    case 2:
                        rectWeak.Fill = Brushes.Green;
                        rectMedium.Fill = Brushes.Green;
                        rectStrong.Fill = Brushes.Transparent;
                        break;
                    case 3:
                        rectWeak.Fill = Brushes.Green;
                        rectMedium.Fill = Brushes.Green;
                        rectStrong.Fill = Brushes.Green;
                        break;
                    default:
                        rectWeak.Fill = Brushes.Transparent;
                        rectMedium.Fill = Brushes.Transparent;
                        rectStrong.Fill = Brushes.Transparent;
                        break;
                }
                JaguarInvoke.OutputDebugString("Test---------5");
            }
            else
            {
                // Neither flag is set, so nothing is queried and the not-connected display is
                // shown.
                JaguarInvoke.OutputDebugString("Test---------6");
                if (bWirelessRadio == false)
                {
                    TxtStatus.Text = Properties.Resources.ResourceManager.GetString("IDS_NKRADIOOFF");
                }
                else
                {
                    TxtStatus.Text = Properties.Resources.ResourceManager.GetString("IDS_NKNOTCONNECTED");
                }
                TxtIP.Text = Properties.Resources.ResourceManager.GetString("IDS_NK_NONE");
                TxtMAC.Text = Properties.Resources.ResourceManager.GetString("IDS_NK_NONE");
                TxtSSID.Text = "";
                TxtSecurity.Text = "";
                TxtChannel.Text = "";
                imgStatus.Source = (Application.Current.MainWindow as MainWindow).ErrorBmp;
                TxtStatus.Foreground = Brushes.Red;
                rectWeak.Fill = Brushes.Transparent;
                rectMedium.Fill = Brushes.Transparent;
                rectStrong.Fill = Brushes.Transparent;
            }
        }

        /// <summary>
        /// Reads the printer's country code. "usa/canada" and any code other than "not selected"
        /// need nothing. "not selected" opens the WirelessCountryCode dialog, and if that dialog
        /// closes with a false result, the radio checkbox is unchecked.
        /// </summary>
        public void CheckCountryCode()
        {
            StWirelessNetwork stWirelessNetwork = new StWirelessNetwork();
            (System.Windows.Application.Current.MainWindow as MainWindow).oInterface.getWirelessNetworkDetails(ref stWirelessNetwork);
            if (stWirelessNetwork.strCountryCode.CompareTo("usa/canada") == 0)
            {
                return;
            }
            else if(stWirelessNetwork.strCountryCode.CompareTo("not selected") == 0)
            {
                WirelessCountryCode country = new WirelessCountryCode(stWirelessNetwork);
                country.Owner = Application.Current.MainWindow;
                country.ShowDialog();
                if (country.DialogResult == false)
                {
                    btnWirelessradio.IsChecked = false;
                }
            }
            else
            {
                return;
            }
        }

        #endregion
    }
}
