/*
 * Shows and edits a printer's wireless network settings on a WPF page, polls the printer's live
 * Wi-Fi status, and keeps a list of saved network credentials. The constructor loads that list
 * from an encrypted config file into ManualSSID, whose entries the SSID combo box shows by
 * position, so combo item i is read back through ManualSSID.ElementAt(i). Fill_WirelessNetwork
 * loads the printer's current values into the controls, snapshots them with GetPageValues, sets
 * bValueFilled and starts the 5-second status timer. After that, every control event calls
 * UpdateApplyBtnStatus, which enables Apply when any control differs from the snapshot. Apply
 * validates through Save_WirelessNetwork, sends the result to the printer and takes a new
 * snapshot.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using AdvancedSettings.Pages;
using AdvancedSettings.Controls;
using AdvancedSettings.Communication;
using System.Security.Cryptography;

using XMLParser;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for Wireless.xaml
    /// </summary>
    public partial class Wireless : System.Windows.Controls.Page
    {


        /// <summary>
        /// Filled by ScanAccessPoint in CollectAccessPoints; its pAP list supplies the SSIDs shown
        /// after a scan.
        /// </summary>
        public WirelessAccessPoint oAp;
        /// <summary>
        /// Saved network credentials keyed by SSID. The combo box is rebuilt from this dictionary
        /// in ElementAt order, and handlers map cmbSSID.SelectedIndex back to an entry with
        /// ElementAt, so both must be changed together.
        /// </summary>
        public Dictionary<string, stWirelessSecurity> ManualSSID = new Dictionary<string, stWirelessSecurity>();

        /// <summary>
        /// Bound to the application's printer name when the page is built; used here only for
        /// GetSecurityValues in Fill_WirelessNetwork. Other methods create their own local
        /// PrinterInterface.
        /// </summary>
        private PrinterInterface oInterface = new PrinterInterface(((App)Application.Current).PrinterName);
        public string strPassword = "";
        /// <summary>
        /// Snapshot of control values taken by GetPageValues; UpdateApplyBtnStatus compares the
        /// live controls against it to decide whether Apply is enabled.
        /// </summary>
        private WirelessSettingsControls PageControls;
        /// <summary>
        /// Stays false until Fill_WirelessNetwork has loaded the printer values, so control events
        /// raised while the page is being filled do not enable Apply.
        /// </summary>
        private bool bValueFilled;
        /// <summary>
        /// Radio state last loaded from the printer or chosen on save; UpdateWifiLiveStatus uses it
        /// to choose between "Radio Off" and "Not Connected".
        /// </summary>
        private bool bWirelessRadio;
        /// <summary>
        /// Polling timer whose Tick runs updateStatus. It is stopped while modal dialogs and Apply
        /// run and is restarted afterwards.
        /// </summary>
        public System.Windows.Forms.Timer tWireless;
        /// <summary>
        /// Security values loaded in Fill_WirelessNetwork; EnableControls reads its PassPhrase flag
        /// to decide whether SNMP can be edited.
        /// </summary>
        private StSecurity oSecurity;
        /// <summary>
        /// Wireless details last read from the main window's printer interface by
        /// Fill_WirelessNetwork or btnRestoreDefaults_Click.
        /// </summary>
        private StWirelessNetwork argWirelessNetwork;
        /// <summary>
        /// Builds the page, takes an initial snapshot, creates the stopped status timer, and loads
        /// saved networks from the config file into ManualSSID.
        /// </summary>
        public Wireless()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - Constructor - Enter");

            InitializeComponent();
            // This snapshot runs before any printer data is loaded and before the band items
            // exist. Fill_WirelessNetwork takes the snapshot that Apply is compared against later.
            GetPageValues();

            btnApply.IsEnabled = false;

            //Add a timer to update the status
            tWireless = new System.Windows.Forms.Timer();
            // The timer is created stopped; Fill_WirelessNetwork starts it once the page holds
            // printer data.
            tWireless.Interval = 5000;  //Update every 5 sec
            tWireless.Tick += new EventHandler(updateStatus);
            tWireless.Stop();

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - Constructor - Exit");

            // The item order matters: index 0, 1 and 2 are the values Fill_WirelessNetwork,
            // Save_WirelessNetwork and the restore handlers read and write as None, 2.4 GHz and 5
            // GHz.
            cmbBand.Items.Clear();
            cmbBand.Items.Add("None");
            cmbBand.Items.Add("2.4 GHz");
            cmbBand.Items.Add("5 GHz");

            // '", 0: Read config file in com environment folder //di-251 use generic path for config files
            string szconfigpath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\ap.config";
            // When the file is missing, ManualSSID stays empty and the SSID list is left as the
            // XAML defines it.
            if (File.Exists(szconfigpath))
            {
                // Fixed key string passed to both the decrypt and the encrypt call so that the
                // file can be read and then written back in its encrypted form.
                string key = "<ap-config-key>";
                // The file is decrypted in place on disk, read as plain text, and encrypted again
                // further down.
                JaguarInvoke.ZMWDecryptFile(key, szconfigpath);
                StreamReader sr = new StreamReader(szconfigpath);
                // Each record is seven consecutive lines: SSID, security, key, EAP, auth, username
                // and password. If the file ends partway through a record, ReadLine returns null
                // for the remaining fields.
                while (!sr.EndOfStream)
                {
                    stWirelessSecurity oStsecurity;
                    oStsecurity = new stWirelessSecurity();
                    oStsecurity.strSSID = sr.ReadLine();
                    oStsecurity.strSecurity = sr.ReadLine();
                    oStsecurity.strKey = sr.ReadLine();
                    oStsecurity.strEAP = sr.ReadLine();
                    oStsecurity.strAuth = sr.ReadLine();
                    oStsecurity.strUsername = sr.ReadLine();
                    oStsecurity.strPassword = sr.ReadLine();
                    // Add throws on a repeated SSID and on a null SSID. Any exception here leaves
                    // the reader open and the file still decrypted, because neither the Close call
                    // nor the re-encryption would run.
                    ManualSSID.Add(oStsecurity.strSSID, oStsecurity);
                }
                sr.Close();

                // Re-encrypts the file after the reader has been closed, so the file is not held
                // open while it is rewritten.
                JaguarInvoke.ZMWEncryptFile(key, szconfigpath);

            }

        }

        /// <summary>
        /// Copies the current control values into PageControls. The copy serves as the baseline
        /// that UpdateApplyBtnStatus compares against, so it is taken again after each load and
        /// after each successful Apply.
        /// </summary>
        public void GetPageValues()
        {

            // IsChecked is a nullable bool; comparing it with true maps both null and false to
            // false.
            PageControls.WirelessRadio = btnWirelessradio.IsChecked == true ? true : false;

            // The stored SSID is the combo display text, for example "Home (WPA2)", not the bare
            // SSID.
            if (cmbSSID.SelectedItem == null)
            {
                PageControls.SSID = "";
            }
            else
            {
                PageControls.SSID = (string)cmbSSID.SelectedItem;
            }

            // Stores -1 when no band is selected, for example before the band items have been
            // filled.
            PageControls.WirelessBand = (int)cmbBand.SelectedIndex;
            PageControls.UseDHCP = btnDHCP.IsChecked == true ? true : false;
            PageControls.UseSNMP = btnSNMP.IsChecked == true ? true : false;
            PageControls.IPv4Address = TxtIPAddress.Text;
            PageControls.SubnetAddress = TxtSubnet.Text;
            PageControls.Gateway = TxtGateway.Text;
            PageControls.strPrinterDNSName = TxtPrinterDNSName.Text;
            PageControls.strDNSServerIPAddress = txtDNSServerIPAddress.Text;
        }


        /// <summary>
        /// Enables Apply only when at least one control differs from the PageControls snapshot, and
        /// disables it again when every value matches.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            bool isDirty = false;

            // Before Fill_WirelessNetwork has run, the snapshot does not yet hold printer values,
            // so the method returns without touching Apply.
            if (!bValueFilled)
                return;

            if (PageControls.WirelessRadio != ((bool)btnWirelessradio.IsChecked == true ? true : false))
            {
                isDirty = true;
            }
            // A cleared SSID selection does not count as a change; only a different non-null
            // selection marks the page dirty.
            if ((cmbSSID.SelectedItem != null) && (PageControls.SSID.CompareTo((string)cmbSSID.SelectedItem) != 0))
            {
                isDirty = true;
            }
            if (PageControls.WirelessBand != cmbBand.SelectedIndex)
            {
                isDirty = true;
            }
            if (PageControls.UseDHCP != ((bool)btnDHCP.IsChecked == true ? true : false))
            {
                isDirty = true;
            }
            if (PageControls.UseSNMP != ((bool)btnSNMP.IsChecked == true ? true : false))
            {
                isDirty = true;
            }
            if (PageControls.IPv4Address != TxtIPAddress.Text)
            {
                isDirty = true;
            }
            if (PageControls.SubnetAddress != TxtSubnet.Text)
            {
                isDirty = true;
            }
            if (PageControls.Gateway != TxtGateway.Text)
            {
                isDirty = true;
            }
            if (PageControls.strPrinterDNSName != TxtPrinterDNSName.Text)
            {
                isDirty = true;
            }
            if (PageControls.strDNSServerIPAddress != txtDNSServerIPAddress.Text)
            {
                isDirty = true;
            }

            // Every branch above only sets the flag, so Apply ends up enabled if any single field
            // differs.
            btnApply.IsEnabled = isDirty;
        }




        //' '", 0: This method is used to ping the IP Address/PrinterName/server/localhost			'for printer
        public bool LocalPing(string strIPAddress)
        {
            // Pings the given address with a 2000 ms timeout and returns true only on an
            // IPStatus.Success reply. Null or empty input pings the loopback address instead.
            Ping LocalPing = new Ping();
            System.Net.IPAddress IpPingAddress = IPAddress.Loopback; ;

            try
            {
                if (strIPAddress != null && strIPAddress.Length > 0)
                {
                    // If the text cannot be parsed, TryParse sets the address to null. Send then
                    // throws, and the catch turns that into a false result.
                    IPAddress.TryParse(strIPAddress, out IpPingAddress);
                }

                PingReply opingstatus = LocalPing.Send(IpPingAddress, 2000);
                if (opingstatus.Status == IPStatus.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }



        /// <summary>
        /// Reads the printer's wireless settings and security values, fills every control, chooses
        /// read-only or editable mode, takes the comparison snapshot, starts status polling and,
        /// with the radio on, runs the country code check.
        /// </summary>
        public void Fill_WirelessNetwork()
        {
                JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - Fill_WirelessNetwork - Enter");

                ((MainWindow)Application.Current.MainWindow).oInterface.getWirelessNetworkDetails(ref argWirelessNetwork);
                // The security values must be loaded before EnableControls runs, because
                // EnableControls reads oSecurity.PassPhrase.
                oInterface.GetSecurityValues(ref oSecurity);
                JaguarInvoke.OutputDebugString("WiredPage:Fill_WiredNetwork:Printerpasskey:" + oSecurity.PassPhrase.ToString());

                // This first pass runs before the DHCP check box is loaded. EnableControls is
                // called again after the snapshot so the IP fields follow the loaded DHCP value.
                if (argWirelessNetwork.bWirelessRadio == true)               
                {
                    EnableControls(true);
                    bWirelessRadio = true;
                }
                else
                {
                    bWirelessRadio = false;
                    EnableControls(false);
                }


                // TxtIP and the other read-only status fields are refreshed again by
                // UpdateWifiLiveStatus, which is called a few lines below and then on each timer
                // tick.
                TxtIP.Text = argWirelessNetwork.strIPAddress;
                TxtMAC.Text = argWirelessNetwork.strMACAddress;
                TxtSSID.Text = argWirelessNetwork.strSSID;
                TxtSecurity.Text = argWirelessNetwork.strSecurity;// '", 0: 5074489
                TxtChannel.Text = argWirelessNetwork.strChannel;
                btnWirelessradio.IsChecked = argWirelessNetwork.bWirelessRadio;

                // The list is rebuilt from ManualSSID only when saved entries exist; otherwise the
                // current combo items are kept.
                if (ManualSSID.Count > 0)
                {
                    cmbSSID.Items.Clear();
                    for (int i = 0; i < ManualSSID.Count; i++)
                    {
                        // Display format is "SSID (security)"; other handlers rebuild the same
                        // text to reselect an entry.
                        cmbSSID.Items.Add(ManualSSID.ElementAt(i).Key + " (" + ManualSSID.ElementAt(i).Value.strSecurity + ")");
                    }

                }
                btnDHCP.IsChecked = argWirelessNetwork.bDHCP;
                btnSNMP.IsChecked = argWirelessNetwork.bSNMP;
                this.TxtIPAddress.Text = argWirelessNetwork.strIPAddress;  //'", 0: 5074489
                this.TxtSubnet.Text = argWirelessNetwork.strSubnetMask;
                this.TxtGateway.Text = argWirelessNetwork.strGateway;
                this.TxtPrinterDNSName.Text = argWirelessNetwork.strPrinterDNSName;
                this.txtDNSServerIPAddress.Text = argWirelessNetwork.strDNSServerIPAddress;

                // With DHCP on, the address fields are read-only. The static case is handled later
                // when EnableControls runs with the loaded DHCP value.
                if (argWirelessNetwork.bDHCP)
                {
                    EnableIPControls(false);
                }

                // Clearing the items also clears the selection, so band text that matches no case
                // below leaves no band selected.
                cmbBand.Items.Clear();
                cmbBand.Items.Add("None");
                cmbBand.Items.Add("2.4 GHz");
                cmbBand.Items.Add("5 GHz");

                // The match is exact and case-sensitive. For example, "2.4 GHZ" selects index 1,
                // while "2.4 GHz" matches no case and leaves the index at -1.
                switch (argWirelessNetwork.strWirelessBand)
                {
                    case "none":
                    case "None":
                        cmbBand.SelectedIndex = 0;
                        break;
                    case "2.4":
                    case "2.4 GHZ":
                    case "2.4 GH":
                        cmbBand.SelectedIndex = 1;
                        break;
                    case "5":
                    case "5 GH":
                    case "5 GHZ":
                        cmbBand.SelectedIndex = 2;
                        break;
                }

                // Shows the current connection status at once instead of waiting 5 seconds for the
                // first timer tick.
                UpdateWifiLiveStatus();

            // When the wireless IP address equals the address the application uses to reach the
            // printer, the wireless group and Restore Defaults are disabled so these settings
            // cannot be edited from this page.
            if ((argWirelessNetwork.strIPAddress != null) && (argWirelessNetwork.strIPAddress.Length > 0))
           {
               //' ", 0: Check if the printer is wired too. On printer side prior to this. 'Disable the page data to make it readonly on GUI'*
               if (argWirelessNetwork.strIPAddress == ((App)Application.Current).PrinterIPAddress)
               {
                   grpWireless.IsEnabled = false;
                   this.btnRestoreDefaults.IsEnabled = false;
               }
               else
               {
                   this.grpWireless.IsEnabled = true;
                   btnRestoreDefaults.IsEnabled = true;
               }
           }
            //'", 0: Save the page values for comparison
            GetPageValues();
            // From this point, control events may enable Apply, because the snapshot just taken
            // holds the loaded values.
            bValueFilled = true;
            // Runs again now that DHCP and the other controls hold printer values, so the IP field
            // state matches the loaded DHCP setting.
            if (argWirelessNetwork.bWirelessRadio == true)               
            {
                EnableControls(true);
                 bWirelessRadio = true;
            }
            else
            {
                bWirelessRadio = false;
                EnableControls(false);
            }

            UpdateApplyBtnStatus();

            // Starts polling every 5 seconds; btnApply_Click and the dialog handlers stop and
            // restart it around their work.
            tWireless.Start();


            //'", 0: if printer is Wifi, do the country code check using the af parameter
            if (btnWirelessradio.IsChecked == true)
            {
                    // With the radio on, a printer whose country code is "not selected" prompts
                    // for one. Cancelling that prompt unchecks the radio.
                    CheckCountryCode();
            }


            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - Fill_WirelessNetwork - Exit");
        }

        
        /// <summary>
        /// Stops the status polling started by Fill_WirelessNetwork.
        /// </summary>
        public void StopTimer()
        {
            tWireless.Stop();
        }
        /// <summary>
        /// Validates the page and fills argWirelessNetwork, which shadows the field of the same
        /// name. Returns false after showing a message box at the first invalid value. Fields
        /// assigned before the failing check keep their new values, but btnApply_Click discards the
        /// struct on false.
        /// </summary>
        public bool Save_WirelessNetwork(ref StWirelessNetwork argWirelessNetwork)
        {


            IPAddress TestIP;


            // Which branch runs below depends on the radio state. The DNS checks after the
            // branches apply either way.
            argWirelessNetwork.bWirelessRadio = btnWirelessradio.IsChecked == true ? true : false;

            //'", 0: validate the page to save only valid values
            if (argWirelessNetwork.bWirelessRadio == true)
            {

                bWirelessRadio = btnWirelessradio.IsChecked == true ? true : false;
                #region 5074489 //'", 0: Check whether the IP-view is in Static and both the IPAddress, subnet, gateway are valid
                //', SNMP no Validation
                if (btnDHCP.IsChecked == false)
                {
                    // Static addressing requires the IP address, subnet mask and gateway each to
                    // parse as an IP address, checked in that order. With DHCP on, none of the
                    // three is checked.
                    if (IPAddress.TryParse(this.TxtIPAddress.Text, out TestIP) == false)
                    {
                        JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                        System.Windows.MessageBox.Show("Please enter a valid ip address.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return false;
                    }
                    if (IPAddress.TryParse(this.TxtSubnet.Text, out TestIP) == false)
                    {
                        JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                        System.Windows.MessageBox.Show("Please enter a valid subnet mask.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return false;
                    }
                    if (IPAddress.TryParse(this.TxtGateway.Text, out TestIP) == false)
                    {
                        JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                        System.Windows.MessageBox.Show("Please enter a valid gateway.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return false;
                    }
                }
                #endregion

                // A saved network must be selected, because the SSID and every credential below
                // are read from ManualSSID at the selected combo index.
                if (cmbSSID.SelectedIndex < 0)
                {
                    System.Windows.MessageBox.Show("Please select a valid SSID and try again.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - Save_WirelessNetwork - Enter");

                #region 5074489
                argWirelessNetwork.strIPAddress = this.TxtIP.Text;  //'", 0: 5074489
                #endregion 5074489

                // This overwrites the TxtIP value assigned just above, so the value sent is the
                // editable static address field.
                argWirelessNetwork.strIPAddress = this.TxtIPAddress.Text;
                argWirelessNetwork.strMACAddress = this.TxtMAC.Text;
                argWirelessNetwork.strPrinterDNSName = this.TxtPrinterDNSName.Text;
                argWirelessNetwork.strDNSServerIPAddress = this.txtDNSServerIPAddress.Text;
                argWirelessNetwork.bWirelessRadio = btnWirelessradio.IsChecked == true ? true : false;


                #region 5074489
                // Turns the band index into the short form sent to the printer: 0 is "none", 1 is
                // "2.4", 2 is "5". With no band selected, the struct keeps its previous band
                // value.
                switch (cmbBand.SelectedIndex)
                {
                    case 0: argWirelessNetwork.strWirelessBand = "none";
                        break;
                    case 1: argWirelessNetwork.strWirelessBand = "2.4";
                        break;
                    case 2: argWirelessNetwork.strWirelessBand = "5";
                        break;
                }

                // Relies on combo item i matching ManualSSID.ElementAt(i); the SSID sent is the
                // stored key text, not the combo display text.
                argWirelessNetwork.strSSID = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strSSID;


                argWirelessNetwork.bDHCP = btnDHCP.IsChecked == true ? true : false;
                argWirelessNetwork.bSNMP = btnSNMP.IsChecked == true ? true : false;
                argWirelessNetwork.strSubnetMask = this.TxtSubnet.Text;  //'", 0: 5074489
                argWirelessNetwork.strGateway = this.TxtGateway.Text;  //'", 0: 5074489
                #endregion 5074489

                // Every credential field sent to the printer comes from the same selected
                // ManualSSID entry.
                argWirelessNetwork.strSecurity = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strSecurity;
                argWirelessNetwork.strPassword = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strKey;
                argWirelessNetwork.strUsername = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strUsername;
                argWirelessNetwork.strEAPPassword = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strPassword;
                argWirelessNetwork.strAut = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strAuth;
                argWirelessNetwork.strEAP = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strEAP;
                argWirelessNetwork.strAnonymous = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strAnonymous;
                argWirelessNetwork.strPrivateKeyPassword = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strPrivateKeyPassword;

            }
            else
            {//'", 0: If WiFi is off, save the blank values to restore back the factory default
                // With the radio off, addresses and credentials are blanked while the DHCP and
                // SNMP states are still sent.
                bWirelessRadio = false;
                argWirelessNetwork.strIPAddress = "";
                argWirelessNetwork.strMACAddress = "";
                argWirelessNetwork.strSSID = "";
                argWirelessNetwork.bDHCP = btnDHCP.IsChecked == true ? true : false;
                argWirelessNetwork.bSNMP = btnSNMP.IsChecked == true ? true : false;
                argWirelessNetwork.strSubnetMask = "";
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
            // The DNS server address is checked even with the radio off or DHCP on, so an empty or
            // malformed field blocks the save in every mode.
            if (IPAddress.TryParse(this.txtDNSServerIPAddress.Text, out TestIP) == false)
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                System.Windows.MessageBox.Show("Please enter a valid DNS server address.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            // TryParse also accepts shorter and IPv6 forms, so this second check additionally
            // requires four dotted parts and rejects 0.0.0.0.
            if (!IsValidIPAddress(this.txtDNSServerIPAddress.Text))
            {
                 JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                 System.Windows.MessageBox.Show("Please enter a valid DNS server address.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                 return false;
            }
            // An empty printer DNS name is allowed; a non-empty one is rejected if it contains any
            // character listed in HasSpecialChars.
            if (this.TxtPrinterDNSName.Text.Length > 0)
            {
                if (HasSpecialChars(this.TxtPrinterDNSName.Text))
                {
                    System.Windows.MessageBox.Show("Please enter a valid printer DNS name.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
            }
            
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - Save_WirelessNetwork - Exit");
            return true; //'", 0: Dummy return for successful run
          }

        //' The function to check if the ipaddress is valid
        public bool IsValidIPAddress(string strIP)
        {
            bool vflag = true;
            //'", 0: Split the string to check if the IP string is valid tokens of 4 separated by '.' and the first token should not be blank
            string[] ip_split = strIP.Split('.');

            if (ip_split.Length != 4)
                vflag = false;
            else
            {
                if ((ip_split[0] == "0") && (ip_split[1] == "0") && (ip_split[2] == "0") && (ip_split[3] == "0"))
                    vflag = false;
            }
            return vflag;
        }


        /// <summary>
        /// Returns true as soon as any character from the fixed set occurs in the string; empty
        /// input returns false.
        /// </summary>
        public bool HasSpecialChars(string yourString)
        {
            // Hyphen, space and letters are not in the set. For example, "Printer-01" passes,
            // while "Printer_01" and "printer.local" are rejected.
            string specialChars = @"\|!#$%&/()=?»«@£§€{}.;'<>_,~^*";

            foreach (char item in specialChars)
            {
                if (yourString.Contains(item))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scans for nearby access points and replaces the SSID combo items with the plain SSIDs
        /// found. Any exception is written to debug output and the current list is left as it is.
        /// </summary>
        public void CollectAccessPoints()
        {
                JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - CollectAccessPoints - Enter");
                try
                {
                    // A local interface bound to the current printer name; it shadows the field of
                    // the same name.
                    PrinterInterface oInterface = new PrinterInterface(((App)Application.Current).PrinterName);

                    // The scan result lands in the oAp field, which stays set after this method
                    // returns.
                    oInterface.ScanAccessPoint(ref oAp);
                    cmbSSID.Items.Clear();
                    // With no scan result, the combo is left empty, because it was cleared before
                    // this check.
                    if (oAp.pAP  !=  null)
                    {
                        foreach (WAccessPoint  child in oAp.pAP)
                        {
                            cmbSSID.Items.Add(child.SSID);
                        }

                    }
                   
                }

                catch (Exception ex)
                {
                    JaguarInvoke.OutputDebugString(ex.Message);
                }
                JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - CollectAccessPoints - Exit");
         }

        /// <summary>
        /// Loads a stored wireless profile through RestoreWirelessXML and puts its values into the
        /// controls. Nothing is sent to the printer until Apply.
        /// </summary>
        private void btnRestoreProfile_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnRestoreProfile_Click - Enter");

            StWirelessNetwork oProfile = new StWirelessNetwork();
            PrinterInterface oInterface = new PrinterInterface(((App)Application.Current).PrinterName);
            // When the restore call returns false, no control is changed.
            if (oInterface.RestoreWirelessXML(ref oProfile) == true)
            {
                TxtIPAddress.Text = oProfile.strIPAddress;


                btnWirelessradio.IsChecked = oProfile.bWirelessRadio;

                btnDHCP.IsChecked = oProfile.bDHCP;
                btnSNMP.IsChecked = oProfile.bSNMP;
                TxtSubnet.Text = oProfile.strSubnetMask;
                TxtGateway.Text = oProfile.strGateway;

                // Sets the four address fields directly here rather than through EnableIPControls;
                // it is the same DHCP-on disabled, static enabled rule.
                if (oProfile.bDHCP)
                {
                    TxtIPAddress.IsEnabled = false;
                    TxtSubnet.IsEnabled = false;
                    TxtGateway.IsEnabled = false;
                    txtDNSServerIPAddress.IsEnabled = false;
                }
                else
                {
                    TxtIPAddress.IsEnabled = true;
                    TxtSubnet.IsEnabled = true;
                    TxtGateway.IsEnabled = true;
                    txtDNSServerIPAddress.IsEnabled = true;
                }

                // Only "none"/"None" and "2.4 GHz" are matched exactly. Any other band text,
                // including "5 GHz", selects 5 GHz. A null band leaves none selected.
                if (oProfile.strWirelessBand == null)
                {
                    cmbBand.SelectedIndex = -1;
                }
                else if (oProfile.strWirelessBand.CompareTo("none") == 0 || oProfile.strWirelessBand.CompareTo("None") == 0)
                {
                    cmbBand.SelectedIndex = 0;
                }
                else if (oProfile.strWirelessBand.CompareTo("2.4 GHz") == 0)
                {
                    cmbBand.SelectedIndex = 1;
                }
                else
                {
                    cmbBand.SelectedIndex = 2;
                }
                // count tracks the combo position of the current key while ManualSSID is walked.
                int count = 0;
                bool bFound = false;
                // Compares against every saved SSID; oProfile.strSSID must be non-null here
                // whenever ManualSSID is not empty.
                foreach (string strKey in ManualSSID.Keys)
                {
                    if (oProfile.strSSID.CompareTo(strKey) == 0)
                    {
                        bFound = true;
                        // The matched entry is replaced with the profile's credentials. The combo
                        // list is then rebuilt in ElementAt order, so the combo matches the
                        // dictionary again.
                        ManualSSID.Remove(strKey);
                        cmbSSID.Items.RemoveAt(count);
                        stWirelessSecurity oSecurity = new stWirelessSecurity();

                        oSecurity.strSSID = oProfile.strSSID;
                        oSecurity.strSecurity = oProfile.strSecurity;
                        oSecurity.strKey = oProfile.strPassword;
                        oSecurity.strEAP = oProfile.strEAP;
                        oSecurity.strAuth = oProfile.strAut;
                        oSecurity.strUsername = oProfile.strUsername;
                        oSecurity.strPassword = oProfile.strEAPPassword;
                        oSecurity.strAnonymous = oProfile.strAnonymous;
                        oSecurity.strPrivateKeyPassword = oProfile.strPrivateKeyPassword;
                        // Add would throw on an existing key, so the Remove above must run first.
                        ManualSSID.Add(oProfile.strSSID, oSecurity);
                        cmbSSID.Items.Clear();
                        for (int i = 0; i < ManualSSID.Count; i++)
                        {
                            cmbSSID.Items.Add(ManualSSID.ElementAt(i).Value.strSSID + " (" + ManualSSID.ElementAt(i).Value.strSecurity + ")");
                        }
                        cmbSSID.SelectedItem = oProfile.strSSID + " (" + oProfile.strSecurity + ")";
                        // The dictionary has just been modified, so the foreach must stop here;
                        // continuing would throw from the enumerator.
                        break;
                    }
                    count += 1;
                }

                // A profile SSID that is not saved yet is added as a new entry and selected.
                if (bFound == false)
                {
                    stWirelessSecurity oSecurity = new stWirelessSecurity();

                    oSecurity.strSSID = oProfile.strSSID;
                    oSecurity.strSecurity = oProfile.strSecurity;
                    oSecurity.strKey = oProfile.strPassword;
                    oSecurity.strEAP = oProfile.strEAP;
                    oSecurity.strAuth = oProfile.strAut;
                    oSecurity.strUsername = oProfile.strUsername;
                    oSecurity.strPassword = oProfile.strEAPPassword;
                    oSecurity.strAnonymous = oProfile.strAnonymous;
                    oSecurity.strPrivateKeyPassword = oProfile.strPrivateKeyPassword;
                    ManualSSID.Add(oProfile.strSSID, oSecurity);
                    cmbSSID.Items.Clear();
                    for (int i = 0; i < ManualSSID.Count; i++)
                    {
                        cmbSSID.Items.Add(ManualSSID.ElementAt(i).Value.strSSID + " (" + ManualSSID.ElementAt(i).Value.strSecurity + ")");
                    }
                    cmbSSID.SelectedItem = oProfile.strSSID + " (" + oProfile.strSecurity + ")";

                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnRestoreProfile_Click - Exit");
        }

        /// <summary>
        /// Writes the current page values and the selected network's credentials to a wireless
        /// profile through SaveWirelessXML. A network must be selected first.
        /// </summary>
        private void btnSaveProfile_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnSaveProfile_Click - Enter");

            // The same index is used below with ManualSSID.ElementAt, so -1 has to be rejected
            // before any of those reads.
            if (cmbSSID.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show("Select a valid SSID and try again.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            StWirelessNetwork oProfile = new StWirelessNetwork();
            oProfile.strIPAddress = this.TxtIP.Text;  //'", 0: 5074489
            // Replaces the TxtIP value set on the line above; the profile keeps the editable
            // static address.
            oProfile.strIPAddress = this.TxtIPAddress.Text;
            oProfile.strMACAddress = this.TxtMAC.Text;
            oProfile.bWirelessRadio = btnWirelessradio.IsChecked == true ? true : false;
            oProfile.strSSID = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strSSID;
            oProfile.bDHCP = btnDHCP.IsChecked == true ? true : false;
            oProfile.bSNMP = btnSNMP.IsChecked == true ? true : false;
            oProfile.strSubnetMask = this.TxtSubnet.Text;  //'", 0: 5074489
            oProfile.strGateway = this.TxtGateway.Text;  //'", 0: 5074489
            oProfile.strChannel = this.TxtChannel.Text;  //'", 0: 5074489
            oProfile.strPassword = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strKey;
            oProfile.strSecurity = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strSecurity;
            // The band is stored as its display text, such as "2.4 GHz" or "None", which is what
            // btnRestoreProfile_Click compares against on restore.
            oProfile.strWirelessBand = (string)cmbBand.SelectedItem;
            oProfile.strEAP = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strEAP;
            oProfile.strAut = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strAuth;
            oProfile.strUsername = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strUsername;
            oProfile.strEAPPassword = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strPassword;
            oProfile.strAnonymous = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strAnonymous;
            oProfile.strPrivateKeyPassword = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value.strPrivateKeyPassword;

            PrinterInterface oInterface = new PrinterInterface(((App)Application.Current).PrinterName);
            // The result of the save is not checked, and no message is shown either way.
            oInterface.SaveWirelessXML(oProfile);

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnSaveProfile_Click - Exit");
        }

        /// <summary>
        /// Validates the page, sends the settings to the printer, reports the outcome, and takes a
        /// new snapshot so Apply turns off again.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnApply_Click - Enter");
            //'", 0: Validate the controls before saving and setting the values to the printer with the base station.
            PrinterInterface oInterface = new PrinterInterface(((App)Application.Current).PrinterName);
            StWirelessNetwork oWirelessNetwork = new StWirelessNetwork();

            // Stops polling so no status refresh runs while validation messages and the printer
            // update are in progress.
            tWireless.Stop();
            // On a validation failure, Save_WirelessNetwork has already shown its message; the
            // snapshot and the Apply state are left as they were.
            if (Save_WirelessNetwork(ref oWirelessNetwork))
            {
                // The success or failure message depends only on this call's return value.
                if (oInterface.setWirelessNetworkDetails(oWirelessNetwork))
                {
                    System.Windows.MessageBox.Show("Wireless settings have been saved successfully.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    System.Windows.MessageBox.Show("Failed to save Wireless settings.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }

                ((App)Application.Current).ApplySettings();

                // The new snapshot is taken even when the printer rejected the settings, so Apply
                // stays off until the user changes something again.
                GetPageValues();
                btnApply.IsEnabled = false;
            }
            // Restarts polling on every path, including a failed validation.
            tWireless.Start();

        }

        /// <summary>
        /// Offers to apply pending changes and then closes the main window, whatever the user
        /// chose.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // When Apply is enabled, this may run btnApply_Click before the window closes.
            NotifyChanges();
            ((MainWindow)Application.Current.MainWindow).Close();
        }

        /// <summary>
        /// Resets the controls to default values; nothing is sent to the printer until Apply.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {

            // Defaults are radio off, band None, DHCP on, no SSID selected, and SNMP left as the
            // printer currently has it.
            this.btnWirelessradio.IsChecked = false;
            EnableControls(false);
            cmbBand.SelectedIndex = 0;
            this.btnDHCP.IsChecked = true;

            ((MainWindow)Application.Current.MainWindow).oInterface.getWirelessNetworkDetails(ref argWirelessNetwork);

            // SNMP is the one setting read back from the printer rather than reset to a fixed
            // default.
            this.btnSNMP.IsChecked = argWirelessNetwork.bSNMP;
            EnableIPControls(false);
            cmbSSID.SelectedIndex = -1;
            StInformation oStInformationResult = new StInformation();
            ZMGeneralStatus oZMGeneralStatus = new ZMGeneralStatus();
            ((MainWindow)Application.Current.MainWindow).oInterface.GetInformationDetails(ref oStInformationResult, ref oZMGeneralStatus);
            // The default DNS name joins the printer name and the serial number with a hyphen. For
            // example, printer name "Printer" and serial "1234" give "Printer-1234".
            TxtPrinterDNSName.Text = oStInformationResult.PrinterName + "-" + ((App)Application.Current).PrinterSerialNo;

            // Apply is enabled only if these defaults differ from the last snapshot.
            UpdateApplyBtnStatus();
        }

        //' GenerateKey
        //'     Generates an X byte PSK
        //'
        //' Parameters:
        //'     pPassword               Pointer to the password used in PSK calculation
        //'     pSSID                   Pointer to the service set identifier used in the calculation
        //'     usSSIDLength            The length of the SSID
        //'     unIterations            Number of times to iterate
        //'     unCount                 Count used by the PBKDF2 function
        //'     pOutput                 Pointer to the output buffer
        public void GenerateKey(string password, byte[] ssid, int ssidlength, int iterations, int count, byte[] output)
   {
       // Computes one PBKDF2 block with HMAC-SHA1 and the password as the key: U1 = HMAC(ssid
       // followed by the 4-byte count), each later Ui = HMAC(previous U), and output is U1 XOR U2
       // XOR ... XOR U(iterations). output needs at least 20 bytes; only its first 20 are written.
       JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - GenerateKey - Enter");

       // The ssid array must hold ssidlength bytes; the four slots after it receive the block
       // count.
       byte[] ssidtemp = new byte[ssidlength + 4];
       byte[] digest = new byte[A_SHA_DIGEST_LEN];

       ssid.CopyTo(ssidtemp, 0);
       // The count is appended in big-endian order; count 1 gives the bytes 00 00 00 01.
       ssidtemp[ssidlength] = (byte)((count >> 24) & 0xff);
       ssidtemp[ssidlength + 1] = (byte)((count >> 16) & 0xff);
       ssidtemp[ssidlength + 2] = (byte)((count >> 8) & 0xff);
       ssidtemp[ssidlength + 3] = (byte)(count & 0xff);
       byte[] psskey = Encoding.ASCII.GetBytes(password);

       // The password is encoded as ASCII, so characters outside ASCII become '?' before hashing.
       HMACSHA1 sha1 = new HMACSHA1(psskey);
       MemoryStream stream = new MemoryStream(ssidtemp);
        digest = sha1.ComputeHash(stream);
       digest.CopyTo(output, 0);
       
       // Each round hashes the previous digest and XORs it into output. With iterations = 1,
       // output holds only the first digest.
       for (int i = 1; i < iterations; i++)
       {
           sha1 = new HMACSHA1(psskey);
           stream = new MemoryStream(digest);
           ssidtemp = sha1.ComputeHash(stream);
           ssidtemp.CopyTo(digest, 0);

           // The XOR covers exactly the 20-byte SHA-1 digest length.
           for (int j = 0; j < A_SHA_DIGEST_LEN; j++)
               output[j] ^= ssidtemp[j];
               
           
       }
       JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - GenerateKey - Exit");
   }

   /// <summary>
   /// Size in bytes of a SHA-1 digest, which is also the HMAC-SHA1 output size.
   /// </summary>
   public const int A_SHA_DIGEST_LEN = 20;

   /// <summary>
   /// Derives a 256-bit key from a password and SSID with 4096 PBKDF2-HMAC-SHA1 iterations and
   /// returns it as 64 uppercase hex characters.
   /// </summary>
   private string GetHMACKey(string szpassword, byte[] szSSID, int nSSID)
   {
       JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - GetHMACKey - Enter");
       byte[] result = new byte[40];
       byte[] n = new byte[A_SHA_DIGEST_LEN];
       // Block 1 fills bytes 0 to 19 of the 40-byte buffer, and block 2 is copied into bytes 20 to
       // 39 below.
       GenerateKey(szpassword, szSSID, nSSID, 4096, 1, result);
       GenerateKey(szpassword, szSSID, nSSID, 4096, 2, n);
       n.CopyTo(result, A_SHA_DIGEST_LEN);
       // 40 bytes give 80 hex characters; taking 64 keeps the first 32 bytes, so block 2
       // contributes only its first 12 bytes.
       string key = result.Aggregate("", (s, e) => s + String.Format("{0:x2}", e), s => s).Substring(0, 64).ToUpper();            
       JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - GetHMACKey - Exit");
       return key;

   }
    /// <summary>
    /// Opens the AddSSID dialog on the selected saved network and, if the dialog sets bEnableApply,
    /// replaces that entry with the edited one. The name aside, no access point scan runs here.
    /// </summary>
    private void btnScanAp_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnScanAp_Click - Enter");
            // Nothing is edited without a selection; the icon and Apply checks below still run.
            if(cmbSSID.SelectedIndex >= 0)
            {
                string key =(string)cmbSSID.SelectedItem;
                // Reads the entry by combo position, relying on combo item i matching
                // ManualSSID.ElementAt(i).
                stWirelessSecurity Temp = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Value;
                tWireless.Stop();
                // Passes the selected entry and true, where SSIDAdd_Click passes a new empty entry
                // and false.
                AddSSID ManualSSID_Appsettings = new AddSSID(Temp, true);
                ManualSSID_Appsettings.Owner = Application.Current.MainWindow;
                ManualSSID_Appsettings.ShowDialog();

                if (ManualSSID_Appsettings.bEnableApply)
                {
                    // The edited entry replaces the old one under its possibly new SSID. If that
                    // SSID matches another saved network, that entry is replaced.
                    ManualSSID.Remove(ManualSSID.ElementAt(cmbSSID.SelectedIndex).Key);
                    // The old key must be removed from ManualSSID while SelectedIndex still points
                    // at it, before this removes the combo item and clears the selection.
                    cmbSSID.Items.Remove(key);
                    ManualSSID[ManualSSID_Appsettings.oWirelessSecurity.strSSID] = ManualSSID_Appsettings.oWirelessSecurity;
                    cmbSSID.Items.Clear();
                    for (int i = 0; i < ManualSSID.Count; i++)
                    {
                        cmbSSID.Items.Add(ManualSSID.ElementAt(i).Value.strSSID + " (" + ManualSSID.ElementAt(i).Value.strSecurity + ")");
                    }
                    cmbSSID.SelectedItem = ManualSSID_Appsettings.oWirelessSecurity.strSSID + " (" + ManualSSID_Appsettings.oWirelessSecurity.strSecurity + ")";
                }
                // Enables Apply directly, without comparing against the snapshot, whenever the
                // dialog reported bEnableApply.
                if(ManualSSID_Appsettings.bEnableApply)
                btnApply.IsEnabled = true;

            }
            
                       
            // An empty list or no selection shows the disabled icons and turns Apply off, even if
            // Apply was enabled above.
            if((cmbSSID.Items.Count <= 0)||(cmbSSID.SelectedIndex < 0))
            {
                SSIDRemove.Source = new BitmapImage(new Uri("/Images/Minus_disable.png", UriKind.Relative));
                SSIDRefresh.Source = new BitmapImage(new Uri("/Images/Refresh_disable.png", UriKind.Relative));
                btnApply.IsEnabled = false;
            }

            

            tWireless.Start();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnScanAp_Click - Exit");
        }

        /// <summary>
        /// Enables or disables the four address fields together, including the DNS server field, so
        /// DHCP locks the DNS server address as well.
        /// </summary>
        private void EnableIPControls(bool bEnable)
        {

            TxtIPAddress.IsEnabled = bEnable;
            TxtSubnet.IsEnabled = bEnable;
            TxtGateway.IsEnabled = bEnable;
            txtDNSServerIPAddress.IsEnabled = bEnable;
        }

        /// <summary>
        /// Checking DHCP locks the address fields; unchecking it unlocks them for static entry. The
        /// dirty state is then checked again.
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

        /// <summary>
        /// Any band change reruns the comparison with the snapshot.
        /// </summary>
        private void cmbBand_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - cmbBand_SelectionChanged - Enter");
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - cmbBand_SelectionChanged - Exit");
        }

        /// <summary>
        /// Opens the AddSSID dialog with an empty entry, and stores the result in ManualSSID if it
        /// has a non-empty security value.
        /// </summary>
        private void SSIDAdd_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - SSIDAdd_Click - Enter");
            stWirelessSecurity Temp = new stWirelessSecurity();
            // false marks a new entry, unlike the edit call in btnScanAp_Click, which passes true.
            AddSSID ManualSSID_Appsettings = new AddSSID(Temp, false);
            ManualSSID_Appsettings.Owner = Application.Current.MainWindow;
            ManualSSID_Appsettings.ShowDialog();

            // An entry is accepted only when its security text is non-null and non-empty;
            // otherwise the list is left as it was.
            if (ManualSSID_Appsettings.oWirelessSecurity.strSecurity != null)
            {
                if (ManualSSID_Appsettings.oWirelessSecurity.strSecurity.Length > 0)
                {
                    // Assigning by index adds a new SSID or overwrites an existing entry with the
                    // same SSID without throwing.
                    ManualSSID[ManualSSID_Appsettings.oWirelessSecurity.strSSID] = ManualSSID_Appsettings.oWirelessSecurity;

                    cmbSSID.Items.Clear();
                    for (int i = 0; i < ManualSSID.Count; i++)
                    {
                        // An empty SSID is shown as only the security part in parentheses. For
                        // example, security "S" shows as " (S)".
                        if (ManualSSID.ElementAt(i).Value.strSSID == "")
                        {
                            cmbSSID.Items.Add(" (" + ManualSSID.ElementAt(i).Value.strSecurity + ")");
                        }
                        else
                        {
                            cmbSSID.Items.Add(ManualSSID.ElementAt(i).Value.strSSID + " (" + ManualSSID.ElementAt(i).Value.strSecurity + ")");
                        }
                        
                    }
                    // Selects the new entry by rebuilding the same display text used in the loop
                    // above.
                    if (ManualSSID_Appsettings.oWirelessSecurity.strSSID == "")
                    {
                        cmbSSID.SelectedItem = " (" + ManualSSID_Appsettings.oWirelessSecurity.strSecurity + ")";
                    }
                    else
                    {
                        cmbSSID.SelectedItem = ManualSSID_Appsettings.oWirelessSecurity.strSSID + " (" + ManualSSID_Appsettings.oWirelessSecurity.strSecurity + ")";
                    }
                    UpdateApplyBtnStatus();
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - SSIDAdd_Click - Exit");
        }

        /// <summary>
        /// Enables the remove and edit buttons and their icons only while a non-empty item is
        /// selected, then rechecks the dirty state.
        /// </summary>
        private void cmbSSID_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - cmbSSID_SelectionChanged - Enter");
            // Items are plain strings, so this is null when nothing is selected.
            string ssid = cmbSSID.SelectedItem as string;
            if (ssid != null && ssid.Length > 0)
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
        /// Removes the selected saved network from both ManualSSID and the combo, at the same
        /// position, so the two stay aligned.
        /// </summary>
        private void btnRemoveSSID_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnRemoveSSID_Click - Enter");
            if (cmbSSID.SelectedIndex >= 0)
            {
                // The key is read before the combo item is removed, while SelectedIndex still
                // points at it.
                string key = ManualSSID.ElementAt(cmbSSID.SelectedIndex).Key;
                ManualSSID.Remove(key);
                // Removing the selected item clears the selection, so the check below turns Apply
                // off.
                cmbSSID.Items.RemoveAt(cmbSSID.SelectedIndex);
                btnRemoveSSID.IsEnabled = false;
                SSIDRemove.Source = new BitmapImage(new Uri("/Images/Minus_disable.png", UriKind.Relative));
                SSIDRefresh.Source = new BitmapImage(new Uri("/Images/Refresh_disable.png", UriKind.Relative));
            }
                // Apply is disabled whenever nothing remains selected, even if other fields were
                // changed.
                if ((cmbSSID.Items.Count <= 0) || ((cmbSSID.SelectedIndex < 0)))
                {
                    btnApply.IsEnabled = false;
                }
                
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnRemoveSSID_Click - Exit");
        }

        /// <summary>
        /// Enables or disables the wireless controls together. The address fields also follow the
        /// DHCP check box, SNMP also follows passphrase mode, and the edit button also needs a
        /// selected SSID.
        /// </summary>
        private void EnableControls(bool bEnable)
        {
            cmbSSID.IsEnabled = bEnable;
            cmbBand.IsEnabled = bEnable;
            btnDHCP.IsEnabled = bEnable;
            //'", 0: If the printer is in Passphrase mode, then SNMP cannot be set from here
            if (oSecurity.PassPhrase == true)
            {
                btnSNMP.IsEnabled = false;
            }
            else
            {
                btnSNMP.IsEnabled = bEnable;
            }
            // Turning wireless on unlocks the address fields only when DHCP is unchecked; turning
            // it off always locks them.
            if (bEnable == false)
            {
                EnableIPControls(false);
            }
            else
            {
               if(btnDHCP.IsChecked == true)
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
            // The edit button needs both enabled controls and a selected SSID.
            if(cmbSSID.SelectedIndex >= 0)
            {
                btnScanAp.IsEnabled = bEnable;
            }
            else
            {
               btnScanAp.IsEnabled = false;
            }
            if(bEnable == true)
            {
               SSIDAddImage.Source = new BitmapImage(new Uri("/Images/Plus.png", UriKind.Relative));
                
            }
            else
            {
               SSIDAddImage.Source = new BitmapImage(new Uri("/Images/Plus_disable.png", UriKind.Relative));
            }
            
           // The remove and refresh icons follow the edit button state, not btnRemoveSSID's own
           // IsEnabled value.
           if(btnScanAp.IsEnabled == true)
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
        /// Switches the wireless controls with the radio check box, rechecks the dirty state and,
        /// when turning the radio on, runs the country code check.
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

            StWirelessNetwork argWirelessNetwork = new StWirelessNetwork();
            ((MainWindow)Application.Current.MainWindow).oInterface.getWirelessNetworkDetails(ref argWirelessNetwork);

            //'", 0: if printer is Wifi, do the country code check using the af parameter
            if (btnWirelessradio.IsChecked == true)
            {
                    // If the country code dialog is cancelled, CheckCountryCode unchecks the radio
                    // again.
                    CheckCountryCode();
            }

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnWirelessradio_Click - Exit");

        }

        /// <summary>
        /// Each edit to the static IP address reruns the comparison with the snapshot.
        /// </summary>
        private void TxtIPAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - TxtIPAddress_TextChanged - Enter");
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - TxtIPAddress_TextChanged - Exit");
        }

        /// <summary>
        /// Each edit to the subnet mask reruns the comparison with the snapshot.
        /// </summary>
        private void TxtSubnet_TextChanged(object sender, TextChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - TxtSubnet_TextChanged - Enter");
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - TxtSubnet_TextChanged - Exit");
        }

        /// <summary>
        /// Toggling SNMP reruns the comparison with the snapshot.
        /// </summary>
        private void btnSNMP_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnSNMP_Click - Enter");
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - btnSNMP_Click - Exit");
        }

        /// <summary>
        /// Each edit to the gateway reruns the comparison with the snapshot.
        /// </summary>
        private void TxtGateway_TextChanged(object sender, TextChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - TxtGateway_TextChanged - Enter");
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - TxtGateway_TextChanged - Exit");
        }

        /// <summary>
        /// When changes are pending, asks whether to apply them. Always returns true.
        /// </summary>
        public bool NotifyChanges()
        {
            bool bReturn = true;
            if (btnApply.IsEnabled)
            {
                if (System.Windows.MessageBox.Show("Do you want to apply the changes?", ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                {
                    // Runs the Apply handler directly; it ignores its sender and event arguments,
                    // so null is acceptable here.
                    btnApply_Click(this, null);
                }
                else
                {
                    // Declining only turns Apply off; the edited control values stay on the page.
                    btnApply.IsEnabled = false;
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Refreshes the read-only status fields from the printer's current wireless details and
        /// returns the printer's radio state.
        /// </summary>
        public bool UpdateWirelessValues()
        {

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - UpdateWirelessValues - Enter");
            StringBuilder RetStatus = new StringBuilder(4096);

            #region 5074489
            StWirelessNetwork oWirelessNetwork = new StWirelessNetwork();
            ((MainWindow)Application.Current.MainWindow).oInterface.getWirelessNetworkDetails(ref oWirelessNetwork);

            TxtIP.Text = oWirelessNetwork.strIPAddress;
            TxtMAC.Text = oWirelessNetwork.strMACAddress;
            TxtSSID.Text = oWirelessNetwork.strSSID;
            TxtSecurity.Text = oWirelessNetwork.strSecurity;
            TxtChannel.Text = oWirelessNetwork.strChannel;
            #endregion

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wireless - UpdateWirelessValues - Exit");
            // The returned radio state lets UpdateWifiLiveStatus decide whether to ask for the
            // live status.
            return oWirelessNetwork.bWirelessRadio;
        }

        /// <summary>
        /// Runs on each 5-second timer tick; System.Windows.Forms.Timer raises Tick on the thread
        /// that created it, so the handler can update the page controls.
        /// </summary>
        public void updateStatus(object sender, System.EventArgs e)
        {
            UpdateWifiLiveStatus();
        }

        /// <summary>
        /// Updates the connection text, status icon, read-only fields and the three signal bars
        /// from the printer's general status and, when wireless is on, from its live wireless
        /// status.
        /// </summary>
        public void UpdateWifiLiveStatus()
        {
            StringBuilder RetStatus = new StringBuilder(4096);
            string strReplyStatus = "";

            GeneralStatusParser iStatus = new GeneralStatusParser();
            WirelessStatus argWirelessStatus = new WirelessStatus();

            PrinterInterface objInterface = new PrinterInterface(((App)Application.Current).PrinterName);
            ZMGeneralStatus argStGeneralStatus = new ZMGeneralStatus();
            // The general printer state decides whether any wireless query is made at all.
            objInterface.GetPrinterStatus(ref argStGeneralStatus);


            bool radioFromWireless = false;
            // While the printer is offline or starting up, no wireless query is
            // made. The status fields are reset and the method returns before the live-status
            // request.
            if ((argStGeneralStatus.status == ZMPrinterStatus.PRINTER_STATE_OFFLINE)
                || (argStGeneralStatus.status == ZMPrinterStatus.PRINTER_STATE_BOOTING))
            {
                if (bWirelessRadio == false)
                    TxtStatus.Text = "Radio Off";
                else
                    TxtStatus.Text = "Not Connected";
                TxtIP.Text = "None";
                TxtMAC.Text = "None";
                TxtSSID.Text = "";
                TxtSecurity.Text = "";
                TxtChannel.Text = "";
                imgStatus.Source = ((MainWindow)Application.Current.MainWindow).ErrorBmp;
                TxtStatus.Foreground = Brushes.Red;
                rectWeak.Fill = Brushes.Transparent; ;
                rectMedium.Fill = Brushes.Transparent;
                rectStrong.Fill = Brushes.Transparent;
                return;
            }
            else
            {
                // Refreshes the read-only fields and returns the printer's own radio flag.
                radioFromWireless = UpdateWirelessValues();
            }

            // The live query runs when either the page's radio state or the printer's radio flag
            // is set.
            if (bWirelessRadio | radioFromWireless)
            {//'", 0: Its a Wifi model printer get the Wifi status
                // Requests the printer's status XML into a 4096-character buffer; the reply is
                // parsed into argWirelessStatus.
                AdvancedSettings.Communication.JaguarInvoke.GetXMLWithType(((App)Application.Current).PrinterName, "Get Status", 12, RetStatus, 70240, "Get Status");            
                strReplyStatus = RetStatus.ToString();
                iStatus.ParseWirelessStatusXML(strReplyStatus, ref argWirelessStatus);
                JaguarInvoke.OutputDebugString("Test---------1");


                // Only the exact lowercase state "connected" counts as connected.
                if (argWirelessStatus.State != null && argWirelessStatus.State.CompareTo("connected") == 0)
                {

                    TxtStatus.Text = "Connected";
                    imgStatus.Source = ((MainWindow)Application.Current.MainWindow).ReadyBmp;
                    TxtStatus.Foreground = Brushes.Green;
                    JaguarInvoke.OutputDebugString("Test---------2");
                    // While connected, the MAC field shows the access point's BSSID from the live
                    // status.
                    TxtMAC.Text = argWirelessStatus.strBSSID;
                    TxtSSID.Text = argWirelessStatus.SSID;
                    TxtChannel.Text = argWirelessStatus.Channel.ToString();
                }
                else
                {
                    JaguarInvoke.OutputDebugString("Test---------3");
                    if (argWirelessStatus.State!= null && argWirelessStatus.State.Length > 0)
                    {
                        // Lower-casing first lets ToTitleCase change an all-caps state such as
                        // "DISCONNECTED" into "Disconnected"; ToTitleCase leaves all-caps words
                        // unchanged.
                        TxtStatus.Text = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(argWirelessStatus.State.ToLower());
                    }
                    else
                    {
                        if (bWirelessRadio == false)
                        {
                            TxtStatus.Text = "Radio Off";
                        }
                        else
                        {
                            TxtStatus.Text = "Not Connected";
                        }
                        TxtIP.Text = "None";
                        TxtMAC.Text = "None";
                        TxtSSID.Text = "";
                        TxtSecurity.Text = "";
                        TxtChannel.Text = "";
                    }
                    imgStatus.Source = ((MainWindow)Application.Current.MainWindow).ErrorBmp;
                    TxtStatus.Foreground = Brushes.Red;

                }
                 JaguarInvoke.OutputDebugString("Test---------4");
                //'", 0: Compare it with the available values as per marketing requirement
                int nRSSI = 0;
                // Bars from RSSI in dBm: -96 or lower gives 0, below -75 gives 1, -75 up to -56
                // gives 2, and -55 or higher gives 3. For example, -80 gives 1, -60 gives 2 and
                // -50 gives 3. Any non-null state other than "connected" forces 0.
                if (argWirelessStatus.RSSI <= -96 || (argWirelessStatus.State != null && argWirelessStatus.State != "connected"))
                {
                    nRSSI = 0;
                }
                else if (argWirelessStatus.RSSI < -75)
                {
                    nRSSI = 1;
                }
                else if ((argWirelessStatus.RSSI < -55) && (argWirelessStatus.RSSI >= -75))
                {
                    nRSSI = 2;
                }
                else if (argWirelessStatus.RSSI >= -55)
                {
                    nRSSI = 3;
                }

                //'", 0: Indicate wireless signal for different antenna status
                switch (nRSSI)
                {
                    // Bars light cumulatively: level 2 lights weak and medium, level 3 lights all
                    // three, and level 0 or any other value clears them.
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
            else                              //'", 0: Its not a wireless model disable all Wife fields
            {
                // Neither the page nor the printer reports the radio on, so the status is reset
                // the same way as for an offline printer.
                JaguarInvoke.OutputDebugString("Test---------6");
                if (bWirelessRadio == false)
                {
                    TxtStatus.Text = "Radio Off";
                }
                else
                {
                    TxtStatus.Text = "Not Connected";
                }
                TxtIP.Text = "None";
                TxtMAC.Text = "None";
                TxtSSID.Text = "";
                TxtSecurity.Text = "";
                TxtChannel.Text = "";
                imgStatus.Source = ((MainWindow)Application.Current.MainWindow).ErrorBmp;
                TxtStatus.Foreground = Brushes.Red;
                rectWeak.Fill = Brushes.Transparent; ;
                rectMedium.Fill = Brushes.Transparent;
                rectStrong.Fill = Brushes.Transparent;
            }

        }

        /// <summary>
        /// Reads the printer's country code. If it is "not selected", shows the country code dialog
        /// and unchecks the radio when that dialog returns false. The code must not be null.
        /// </summary>
        public void CheckCountryCode()
        {
            //'", 0: Check whether the country code selected otherwise dont allow the WiFi to be turned ON
            StWirelessNetwork oWirelessNetwork = new StWirelessNetwork();
            ((MainWindow)Application.Current.MainWindow).oInterface.getWirelessNetworkDetails(ref oWirelessNetwork);

            // "usa/canada" needs no prompt, and any code other than "not selected" also passes
            // without a prompt.
            if (oWirelessNetwork.strCountryCode.CompareTo("usa/canada") == 0)
            {
                return;
            }
            else if (oWirelessNetwork.strCountryCode.CompareTo("not selected") == 0)
            {
                // The dialog receives the freshly read wireless details.
                WirelessCountryCode WirelessCountryCode_appsettings = new WirelessCountryCode(oWirelessNetwork);
                WirelessCountryCode_appsettings.Owner = Application.Current.MainWindow;
                //' '", 0: Update the Country code on Wireless setting with the one chosen here
                WirelessCountryCode_appsettings.ShowDialog();
                // Only an explicit false result unchecks the radio; the controls enabled before
                // this call are not changed here.
                if (WirelessCountryCode_appsettings.DialogResult == false)
                {
                    btnWirelessradio.IsChecked = false;
                }

            }

            return;
        }

        /// <summary>
        /// Each edit to the printer DNS name reruns the comparison with the snapshot.
        /// </summary>
        private void TxtPrinterDNSName_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Each edit to the DNS server address reruns the comparison with the snapshot.
        /// </summary>
        private void TxtDNSServerAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
    }
}
