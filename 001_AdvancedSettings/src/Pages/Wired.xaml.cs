/*
 * Shows and edits a printer's wired network settings (DHCP, SNMP, IPv4 address, subnet mask,
 * gateway, DNS server and printer DNS name) and writes them back to the printer. Fill_WiredNetwork
 * reads the printer's values into the controls, sets which controls may be edited, pings the
 * address to show the connection status, and then takes a snapshot of the editable values. The
 * change events call UpdateApplyBtnStatus, which compares the controls with that snapshot to
 * enable or disable Apply. btnApply_Click validates the input through Save_WiredNetwork, sends it
 * through the main window's interface, and then takes a new snapshot. NotifyChanges asks whether
 * to apply pending edits before the window closes.
 */
using System;
using System.Linq;
using System.Windows.Media;
using AdvancedSettings.Communication;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using System.Net;
using XMLParser;

namespace AdvancedSettings.Pages
{
    
  

    public partial class Wired
    {
        /// <summary>
        /// Created with the field initializers, so the App must already exist and have its
        /// PrinterName set. It is used here only to read the security values; wired details are
        /// read and written through the main window's interface.
        /// </summary>
        private PrinterInterface oInterface = new PrinterInterface((System.Windows.Application.Current as App).PrinterName);
        /// <summary>
        /// Snapshot of the editable values, last taken by GetPageValues, that UpdateApplyBtnStatus
        /// compares the controls against.
        /// </summary>
        private WiredSettingsControls PageControls;
        /// <summary>
        /// Set only at the end of Fill_WiredNetwork; until then UpdateApplyBtnStatus does nothing,
        /// so the text and check changes made while filling do not enable Apply.
        /// </summary>
        bool bValueFilled = false;
        /// <summary>
        /// True when the page treats the printer as reached over Ethernet; it locks the network
        /// fields and turns Restore Defaults into a DNS-name reset only.
        /// </summary>
        public bool bEthernet;
        /// <summary>
        /// Shared by Fill_WiredNetwork and btnRestoreDefaults_Click, which both refill it from the
        /// printer.
        /// </summary>
        StWiredNetwork argWirednetwork;
        /// <summary>
        /// Filled in Fill_WiredNetwork; its PassPhrase flag decides whether SNMP can be edited, so
        /// btnRestoreDefaults_Click relies on Fill having run first.
        /// </summary>
        StSecurity oSecurity;
        public Wired()
        {
            JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Constructor - Enter"));
            InitializeComponent();

            // This snapshot is taken before any printer values are loaded. The page's owner has to
            // call Fill_WiredNetwork, which sets bValueFilled and takes the real snapshot.
            GetPageValues();
            btnApply.IsEnabled = false;
            bEthernet = false;
            JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Constructor - Exit"));
        }
        //Stores the current page values for change detection
        public void GetPageValues()
        {
            // A null (indeterminate) IsChecked counts as false, matching how UpdateApplyBtnStatus
            // compares check boxes.
            PageControls.UseDHCP = (btnDHCP.IsChecked == true) ? true : false;
            PageControls.IPv4Address = TxtIPAddress.Text;
            PageControls.SubnetAddress = TxtSubNet.Text;
            PageControls.Gateway = TxtGateway.Text;
            PageControls.strPrinterDNSName = TxtPrinterDNSName.Text;
            PageControls.strDNSServerIPAddress = txtDNSServerIPAddress.Text;
            PageControls.UseSNMP = (btnSNMP.IsChecked == true) ? true : false;

        }

        public void UpdateApplyBtnStatus()
        {
            bool flag = false;
            if (bValueFilled == false)
                return;
            // While the grid is disabled the method returns without touching Apply, so the button
            // keeps its current state.
            if (gridWired.IsEnabled == false)
                return;
            if (PageControls.UseDHCP != (btnDHCP.IsChecked == true))
            {
                flag = true;
            }
            if (PageControls.UseSNMP != (btnSNMP.IsChecked == true))
            {
                flag = true;
            }
            if (PageControls.IPv4Address != TxtIPAddress.Text)
            {
                flag = true;
            }
            if (PageControls.SubnetAddress != TxtSubNet.Text)
            {
                flag = true;
            }
            if (PageControls.Gateway != TxtGateway.Text)
            {
                flag = true;
            }
            if (PageControls.strPrinterDNSName != TxtPrinterDNSName.Text)
            {
                flag = true;
            }
            if (PageControls.strDNSServerIPAddress != txtDNSServerIPAddress.Text)
            {
                flag = true;
            }
            if (flag)
            {
                btnApply.IsEnabled = true;
            }
            else
            {
                btnApply.IsEnabled = false;
            }
        }
        //Use for pinging a printer
        public bool LocalPing(string strIPAddress)
        {
            // The target starts as loopback, but it is replaced below by whatever TryParse yields.
            Ping tPing = new Ping();
            IPAddress tAddress = IPAddress.Loopback;
            try
            {
                if (!(strIPAddress == null || strIPAddress.Length == 0))
                {
                    // On failure TryParse sets tAddress to null, Send then throws, and the catch
                    // turns that into false.
                    IPAddress.TryParse(strIPAddress, out tAddress);
                }
                else
                {
                    return false;
                }
                // Send is synchronous and can hold the calling thread for up to the 2000 ms
                // timeout while the page fills.
                PingReply Result = tPing.Send(tAddress, 2000);	// timeout value
                if (Result.Status == IPStatus.Success)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public void Fill_WiredNetwork()
        {
            JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Fill_WiredNetwork - Enter"));
            

            (System.Windows.Application.Current.MainWindow as MainWindow).oInterface.getWiredNetworkDetails(ref argWirednetwork);
            // Uses this page's own interface, while the wired details above come from the main
            // window's interface.
            oInterface.GetSecurityValues(ref oSecurity);
                JaguarInvoke.OutputDebugString("WiredPage:Fill_WiredNetwork:Printerpasskey:" + oSecurity.PassPhrase.ToString());

            // Setting IsChecked from code does not raise Click, so the static-address fields are
            // enabled or disabled below instead of by btnDHCP_Click.
            btnDHCP.IsChecked = argWirednetwork.bDHCP;
            btnSNMP.IsChecked = argWirednetwork.bSNMP;
            TxtIPAddress.Text = argWirednetwork.strIPAddress;
            // TxtIP is the read-only display copy of the address; only TxtIPAddress is edited and
            // saved.
            TxtIP.Text = argWirednetwork.strIPAddress;
            TxtMAC.Text = argWirednetwork.strMACAddress;
            TxtSubNet.Text = argWirednetwork.strSubnetMask;
            TxtGateway.Text = argWirednetwork.strGateway;
            TxtPrinterDNSName.Text = argWirednetwork.strPrinterDNSName;
            txtDNSServerIPAddress.Text = argWirednetwork.strDNSServerIPAddress;
            if (argWirednetwork.bDHCP == true)
            {
                TxtIPAddress.IsEnabled = false;
                TxtSubNet.IsEnabled = false;
                TxtGateway.IsEnabled = false;
                txtDNSServerIPAddress.IsEnabled = false;
            }
            else
            {
                TxtIPAddress.IsEnabled = true;
                TxtSubNet.IsEnabled = true;
                TxtGateway.IsEnabled = true;
                txtDNSServerIPAddress.IsEnabled = true;
            }

            string strPrinter = (System.Windows.Application.Current as App).PrinterFullname;
            if (argWirednetwork.strIPAddress != null && argWirednetwork.strIPAddress.Length > 0)
            {
                // Three cases follow. If the read address equals the App's printer address, the
                // page is Ethernet and the grid is left as it was. If the full name differs from
                // the printer name, the shared-printer check decides, and a network share locks
                // the whole grid. Otherwise the grid stays editable.
                if (argWirednetwork.strIPAddress == (System.Windows.Application.Current as App).PrinterIPAddress)
                {
                    btnRestoreDefaults.IsEnabled = true;
                    bEthernet = true;
                }
                else if (strPrinter.CompareTo((System.Windows.Application.Current as App).PrinterName) != 0)  // For Share
                {
                    // The result counts as true only when the call returns exactly 1.
                    bEthernet = (JaguarInvoke.IsNetworkPrinter_ForShare((System.Windows.Application.Current as App).PrinterName) == 1);
                    if (bEthernet == true)
                    {
                        gridWired.IsEnabled = false;
                        btnRestoreDefaults.IsEnabled = false;
                    }
                    else
                    {
                        gridWired.IsEnabled = true;
                        btnRestoreDefaults.IsEnabled = true;
                    }

                }
                else
                {
                    gridWired.IsEnabled = true;
                    btnRestoreDefaults.IsEnabled = true;
                }
                // The status label shows only whether the printer answers a ping at the read
                // address, not the DHCP or link state.
                if (LocalPing(argWirednetwork.strIPAddress))
                {
                    lblWiredNetwork.Text = "Connected";
                    imgStatus.Source = ((System.Windows.Application.Current.MainWindow as MainWindow).ReadyBmp);
                    lblWiredNetwork.Foreground = Brushes.Green;
                }
                else
                {
                    lblWiredNetwork.Text = "Not connected";
                    imgStatus.Source = ((System.Windows.Application.Current.MainWindow as MainWindow).ErrorBmp);
                    lblWiredNetwork.Foreground = Brushes.Red;
                }
            }
            else
            {
                // With no address reported, bEthernet keeps its earlier value, which is false on
                // the first fill.
                lblWiredNetwork.Text = "Not connected";
                imgStatus.Source = ((System.Windows.Application.Current.MainWindow as MainWindow).ErrorBmp);
                lblWiredNetwork.Foreground = Brushes.Red;
            }


            // In Ethernet mode DHCP, SNMP, IP, subnet and gateway are locked. The DNS server box
            // is not in this list, so only its own DHCP-based IsEnabled applies to it.
            if (bEthernet == true)
            {
                stackDHCP.IsEnabled = false;
                stackSNMP.IsEnabled = false;
                stackIP.IsEnabled = false;
                stackSubnet.IsEnabled = false;
                stackGateway.IsEnabled = false;
            }
            else
            {
                stackDHCP.IsEnabled = true;
                // When the printer reports a pass phrase, SNMP is locked even though the other
                // stacks are editable.
                if(oSecurity.PassPhrase == true)
                {
                    stackSNMP.IsEnabled = false;
                }
                else
                {
                    stackSNMP.IsEnabled = true;
                }
                
                stackIP.IsEnabled = true;
                stackSubnet.IsEnabled = true;
                stackGateway.IsEnabled = true;
            }

            // Taking the snapshot after every control is set means the values just read count as
            // unchanged.
            GetPageValues();
            bValueFilled = true;
            JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Fill_WiredNetwork - Exit"));
        }
        public bool HasSpecialChars(string yourString)
        {
            // The set includes '.', so "printer-01" passes while "printer.local" is rejected; '-'
            // is not in the set.
            string specialChars = @"\|!#$%&/()=?»«@£§€{}.;'<>_,~^*";

            foreach (var item in specialChars)
            {
                // Returns on the first character of the set that is found, so each character is
                // tested at most once.
                if (yourString.Contains(item)) return true;
            }

            return false;
        }
        public bool Save_WiredNetwork(ref StWiredNetwork oWiredNetwork)
        {
            JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Save_WiredNetwork - Enter"));
            // Addresses are validated only when DHCP is explicitly unchecked. A null IsChecked
            // skips these checks but is still saved as DHCP off below.
            if (btnDHCP.IsChecked == false)  // DHCP Disabled
            {
                IPAddress ipaddress;
                if (!IPAddress.TryParse(TxtIPAddress.Text, out ipaddress))
                {
                    // The first field that fails shows its own message and stops the save, so
                    // later fields are not checked.
                    JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Save_WiredNetwork - Exit"));
                    System.Windows.MessageBox.Show("Please enter a valid ip address.", (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return false;
                }
                if (IsValidIPAddress(TxtIPAddress.Text) == false)
                {
                    JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Save_WiredNetwork - Exit"));
                    System.Windows.MessageBox.Show("Please enter a valid ip address.", (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return false;
                }
                if (!IPAddress.TryParse(TxtSubNet.Text, out ipaddress))
                {
                    JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Save_WiredNetwork - Exit"));
                    System.Windows.MessageBox.Show("Please enter a valid subnet mask.", (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return false;
                }
                if (IsValidIPAddress(TxtSubNet.Text) == false)
                {
                    JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Save_WiredNetwork - Exit"));
                    System.Windows.MessageBox.Show("Please enter a valid subnet mask.", (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return false;
                }
                if (!IPAddress.TryParse(TxtGateway.Text, out ipaddress))
                {
                    JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Save_WiredNetwork - Exit"));
                    System.Windows.MessageBox.Show("Please enter a valid gateway.", (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return false;
                }
                if (IsValidIPAddress(TxtGateway.Text) == false)
                {
                    JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Save_WiredNetwork - Exit"));
                    System.Windows.MessageBox.Show("Please enter a valid gateway.", (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return false;
                }
                if (!IPAddress.TryParse(txtDNSServerIPAddress.Text, out ipaddress))
                {
                    JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Save_WiredNetwork - Exit"));
                    System.Windows.MessageBox.Show("Please enter a valid DNS server address.", (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return false;
                }
                if (IsValidIPAddress(txtDNSServerIPAddress.Text) == false)
                {
                    JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Save_WiredNetwork - Exit"));
                    System.Windows.MessageBox.Show("Please enter a valid DNS server address.", (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return false;
                }

            }
            // The DNS name is checked whether or not DHCP is on; an empty name is allowed.
            if(TxtPrinterDNSName.Text.Length > 0)
            {
                if(HasSpecialChars(TxtPrinterDNSName.Text))
                {
                    System.Windows.MessageBox.Show("Please enter a valid printer DNS name.", (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return false;
                }
            }

            // Fields are written only after every check has passed, so on a false return the
            // caller's struct is left as it was.
            oWiredNetwork.strIPAddress = TxtIPAddress.Text;
            oWiredNetwork.strSubnetMask = TxtSubNet.Text;
            oWiredNetwork.strGateway = TxtGateway.Text;
            // The MAC comes from the display box and is not edited on this page.
            oWiredNetwork.strMACAddress = TxtMAC.Text;
            oWiredNetwork.strDNSServerIPAddress = txtDNSServerIPAddress.Text;
            oWiredNetwork.strPrinterDNSName = TxtPrinterDNSName.Text;
            oWiredNetwork.bDHCP = ((btnDHCP.IsChecked == true)) ? true : false;
            oWiredNetwork.bSNMP = ((btnSNMP.IsChecked == true)) ? true : false;


            JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - Save_WiredNetwork - Exit"));
            return true;
        }
        public bool IsValidIPAddress(string strIP)
        {
            Boolean myreturn = true;
            string[] spl = strIP.Split('.');
            if (spl.Length != 4)
                myreturn = false;
            else
            {
                if (spl[0] == "0" && spl[1] == "0" && spl[2] == "0" && spl[3] == "0")
                    myreturn = false;
            }


            return myreturn;
        }
        #region "Events"
        private void btnApply_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - btnApply_Click - Enter"));
            // Starting from the printer's current details means any field Save_WiredNetwork does
            // not set keeps the value just read.
            StWiredNetwork argWirednetwork1 = new StWiredNetwork();
            (System.Windows.Application.Current.MainWindow as MainWindow).oInterface.getWiredNetworkDetails(ref argWirednetwork1);
            // On a validation failure Save has already shown its message, and nothing is sent.
            if (Save_WiredNetwork(ref argWirednetwork1))
            {
                if ((System.Windows.Application.Current.MainWindow as MainWindow).oInterface.setWiredNetworkDetails(argWirednetwork1))
                {
                    System.Windows.MessageBox.Show("Wired Network settings have been saved successfully.", (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }
                else
                {
                    System.Windows.MessageBox.Show("Failed to save wired Network settings.", (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    // Returning here skips ApplySettings and the new snapshot, so Apply stays
                    // enabled and the user can retry.
                    return;
                }

                JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - btnApply_Click - Exit"));

               (System.Windows.Application.Current as App).ApplySettings();

                // The new snapshot makes the saved values the baseline, so the next
                // UpdateApplyBtnStatus call sees no change.
                GetPageValues();
                btnApply.IsEnabled = false;
            }
        }
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Its result is always true and is not used. The main window closes whether the user
            // applies or declines.
            NotifyChanges();
            (System.Windows.Application.Current.MainWindow as MainWindow).Close();
        }

		private void btnRestoreDefaults_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// Only a non-Ethernet printer gets DHCP and SNMP restored; in Ethernet mode just the
			// DNS name below is reset.
			if (bEthernet == false)
			{
				if (oSecurity.PassPhrase == true)
				{
					stackSNMP.IsEnabled = false;
					btnSNMP.IsEnabled = false;
				}
				else
				{
					stackSNMP.IsEnabled = true;
					btnSNMP.IsEnabled = true;
				}
				(System.Windows.Application.Current.MainWindow as MainWindow).oInterface.getWiredNetworkDetails(ref argWirednetwork);
				// SNMP is reset to the printer's current value, not to a fixed default.
				btnSNMP.IsChecked = argWirednetwork.bSNMP;
				// Setting IsChecked to true raises Checked, so btnDHCP_Checked re-evaluates Apply.
				// Nothing is sent to the printer until Apply is pressed.
				btnDHCP.IsChecked = true;
				TxtIPAddress.IsEnabled = false;
				TxtSubNet.IsEnabled = false;
				TxtGateway.IsEnabled = false;
				txtDNSServerIPAddress.IsEnabled = false;
			}
			StInformation oInformation = new StInformation();
			XMLParser.ZMGeneralStatus oPrinterStatus = new XMLParser.ZMGeneralStatus();
			(System.Windows.Application.Current.MainWindow as MainWindow).oInterface.GetInformationDetails(ref oInformation, ref oPrinterStatus);
			// The default DNS name is the model name, a hyphen and the serial number. For example,
			// a printer name "X" and serial "123" give "X-123". This runs for both Ethernet and
			// non-Ethernet printers.
			TxtPrinterDNSName.Text = oInformation.PrinterName + "-" + (System.Windows.Application.Current as App).PrinterSerialNo;
		}

		/// <summary>
		/// Handles user clicks only. It keeps the four static-address boxes editable exactly when
		/// DHCP is not checked, then rechecks Apply.
		/// </summary>
		private void btnDHCP_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - btnDHCP_Click - Enter"));
            if (btnDHCP.IsChecked == true)
            {
                TxtIPAddress.IsEnabled = false;
                TxtSubNet.IsEnabled = false;
                TxtGateway.IsEnabled = false;
                txtDNSServerIPAddress.IsEnabled = false;
            }
            else
            {
                TxtIPAddress.IsEnabled = true;
                TxtSubNet.IsEnabled = true;
                TxtGateway.IsEnabled = true;
                txtDNSServerIPAddress.IsEnabled = true;
            }
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString(("AdvancedSettings - Wired - btnDHCP_Click - Exit"));
        }

        private void TxtIPAddress_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void btnSNMP_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void TxtSubNet_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void TxtGateway_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
        public bool NotifyChanges()
        {
            bool ret = true;
            // Apply being enabled is the page's only sign of unsaved edits.
            if (btnApply.IsEnabled == true)
            {
                System.Windows.MessageBoxResult response;
                response = System.Windows.MessageBox.Show("Do you want to apply the changes?", (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Exclamation);
                if (response == System.Windows.MessageBoxResult.OK)
                {
                    // The event args are passed as null; btnApply_Click does not read them.
                    btnApply_Click(this, null);
                    return ret;
                }
                else
                {
                    // Declining disables Apply, so a later call does not ask again for the same
                    // edits.
                    btnApply.IsEnabled = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Raised by both user clicks and code that sets IsChecked to true, such as Restore
        /// Defaults.
        /// </summary>
        private void btnDHCP_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void btnSNMP_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void TxtPrinterDNSName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        #endregion
    }
}
