/*
 * Shows and edits a printer's wired network settings (DHCP, SNMP, IPv4 address, subnet mask,
 * gateway) on a WPF page. Fill_WiredNetwork loads values through the main window's oInterface,
 * fills the controls, locks the page in some printer cases, and pings the address to show
 * connection status. GetPageValues keeps a snapshot of the controls in PageControls, and every
 * edit handler calls UpdateApplyBtnStatus to compare against it, so Apply is enabled only while
 * something differs. Apply validates the fields with Save_WiredNetwork, sends them with
 * setWiredNetworkDetails, then takes a new snapshot.
 */
using System;
using System.Windows;
using AdvancedSettings.Communication;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Media;
using System.Net.NetworkInformation;
using System.Net;
using Microsoft.Win32;
using AdvancedSettings;

// Page is about Wired Network Setting

namespace AdvancedSettings.Pages
{
    public partial class Wired : System.Windows.Controls.Page
    {
        /// <summary>
        /// Snapshot of the control values as last loaded or applied; UpdateApplyBtnStatus compares
        /// the live controls against it.
        /// </summary>
        WiredSettingsControls PageControls;
        /// <summary>
        /// Stays false until Fill_WiredNetwork finishes, so change tracking does nothing while the
        /// controls are still being filled.
        /// </summary>
        bool bValueFilled;
        /// <summary>
        /// Takes a first snapshot of the freshly initialised controls and starts with Apply
        /// disabled; real values arrive only when Fill_WiredNetwork is called.
        /// </summary>
        public Wired()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Constructor - Enter");
            InitializeComponent();
            GetPageValues();
            btnApply.IsEnabled = false;
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Constructor - Exit");
        }

        /// <summary>
        /// Copies the current control states into PageControls, making them the baseline that later
        /// edits are measured against; an unset checkbox (null) counts as false.
        /// </summary>
        public void GetPageValues()
        {
            PageControls.UseDHCP = btnDHCP.IsChecked ?? false;
            PageControls.UseSNMP = btnSNMP.IsChecked ?? false;
            PageControls.IPv4Address = TxtIPAddress.Text;
            PageControls.SubnetAddress = TxtSubNet.Text;
            PageControls.Gateway = TxtGateway.Text;
        }

        /// <summary>
        /// Enables Apply when any of the five tracked controls differs from the snapshot and
        /// disables it when all match again. For example, changing the gateway and then typing the
        /// old value back disables it again. MAC and the read-only IP display are not tracked.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            bool isModified = false;

            if (!bValueFilled)
                return;

            // While the grid is locked, the Apply state is left unchanged.
            if (!gridWired.IsEnabled)
                return;

            if (PageControls.UseDHCP != (btnDHCP.IsChecked ?? false))
                isModified = true;

            if (PageControls.UseSNMP != (btnSNMP.IsChecked ?? false))
                isModified = true;

            if (PageControls.IPv4Address != TxtIPAddress.Text)
                isModified = true;

            if (PageControls.SubnetAddress != TxtSubNet.Text)
                isModified = true;

            if (PageControls.Gateway != TxtGateway.Text)
                isModified = true;

            btnApply.IsEnabled = isModified;
        }




       
       
        /// <summary>
        /// Sends one synchronous ping with a 2000 ms timeout and returns true only on a Success
        /// reply. A null or empty string returns false without pinging, and any exception from
        /// parsing or sending is swallowed and also gives false. The caller waits for the reply or
        /// the timeout.
        /// </summary>
        public bool LocalPing(string strIPAddress)
        {
           
            Ping p = new Ping();
            System.Net.IPAddress destIP = IPAddress.Loopback;

            try
            {
                // The Loopback starting value is replaced by whatever TryParse writes, so an
                // unparseable string does not fall back to pinging loopback.
                if (strIPAddress != null && strIPAddress.Length>0)
                    IPAddress.TryParse(strIPAddress, out destIP);
                else
                    return false;
                
                PingReply reply = p.Send(destIP, 2000);
                if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                   
                    return true;
                }
                
            }

            catch (Exception)
            {

            }
            return false;

        }


        /// <summary>
        /// Receives the device's current settings by ref from getWiredNetworkDetails and stays a
        /// field after the load.
        /// </summary>
        StWiredNetwork argWirednetwork = new StWiredNetwork();
        /// <summary>
        /// Loads the current wired settings into the page, decides whether the page may be edited,
        /// shows connection status, and finally takes the snapshot and sets bValueFilled so change
        /// tracking starts from the loaded values.
        /// </summary>
        public void Fill_WiredNetwork()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Fill_WiredNetwork - Enter");

            (System.Windows.Application.Current.MainWindow as MainWindow).oInterface.getWiredNetworkDetails(ref argWirednetwork);
            btnDHCP.IsChecked = argWirednetwork.bDHCP;
            btnSNMP.IsChecked = argWirednetwork.bSNMP;
            TxtIPAddress.Text = argWirednetwork.strIPAddress;
            TxtIP.Text = argWirednetwork.strIPAddress;
            TxtMAC.Text = argWirednetwork.strMACAddress;
            TxtSubNet.Text = argWirednetwork.strSubnetMask;
            TxtGateway.Text = argWirednetwork.strGateway;
            // With DHCP on, the address fields are assigned automatically, so they are made
            // read-only. btnDHCP_Click applies the same rule when the user toggles it.
            if (argWirednetwork.bDHCP == true)
            {
                TxtIPAddress.IsEnabled = false;
                TxtSubNet.IsEnabled = false;
                TxtGateway.IsEnabled = false;
            }
            else
            {
                TxtIPAddress.IsEnabled = true;
                TxtSubNet.IsEnabled = true;
                TxtGateway.IsEnabled = true;
            }

            string printerName = (System.Windows.Application.Current as App).PrinterFullname;
            if (argWirednetwork.strIPAddress != null && argWirednetwork.strIPAddress.Length>0)
            {
                // If the reported address is the app's known printer address, the whole grid and
                // Restore Defaults are locked.
                if (argWirednetwork.strIPAddress == (System.Windows.Application.Current as App).PrinterIPAddress)
                {
                    gridWired.IsEnabled = false;
                    btnRestoreDefaults.IsEnabled = false;
                }
                else if((System.Windows.Application.Current as App).PrinterFullname.CompareTo((System.Windows.Application.Current as App).PrinterName) != 0)
                {
                    int bNetworkprinter = JaguarInvoke.IsNetworkPrinter_ForShare((System.Windows.Application.Current as App).PrinterName);

                    if (bNetworkprinter == 1)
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
                // Status is green when the address answers a ping and red when it does not; an
                // empty address is shown as not connected without pinging.
                if(LocalPing(argWirednetwork.strIPAddress))
                {
                    lblWiredNetwork.Text = Properties.Resources.ResourceManager.GetString("IDS_NK_CONNECTED");
                    imgStatus.Source = (System.Windows.Application.Current.MainWindow as MainWindow).ReadyBmp;
                    lblWiredNetwork.Foreground = System.Windows.Media.Brushes.Green;
                }
                else
                {
                    lblWiredNetwork.Text = Properties.Resources.ResourceManager.GetString("IDS_NK_NOTCONNECTED");
                    imgStatus.Source = (System.Windows.Application.Current.MainWindow as MainWindow).ErrorBmp;
                    lblWiredNetwork.Foreground = System.Windows.Media.Brushes.Red;
                }
            }
            else
            {
                lblWiredNetwork.Text = Properties.Resources.ResourceManager.GetString("IDS_NK_NOTCONNECTED");
                imgStatus.Source = (System.Windows.Application.Current.MainWindow as MainWindow).ErrorBmp;
                lblWiredNetwork.Foreground = System.Windows.Media.Brushes.Red;
            }
            //Save Updated Value to Abstrct the Changes
            GetPageValues();
            bValueFilled = true;
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Fill_WiredNetwork - Exit");
        }

        //Function to Save and Validate the Network Settings
        public bool Save_WiredNetwork(ref StWiredNetwork oWiredNetwork)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Enter");
            System.Net.IPAddress destIP = IPAddress.Loopback;
            //Validation for IP Address
            if (!System.Net.IPAddress.TryParse(TxtIPAddress.Text, out destIP))
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_IP_ADDRESS"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            if (!IsValidIPAddress(TxtIPAddress.Text))
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_IP_ADDRESS"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            
            //Validation for Subnet
            if (!System.Net.IPAddress.TryParse(TxtSubNet.Text, out destIP))
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_SUBNET_MASK"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            if (!IsValidIPAddress(TxtSubNet.Text))
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_SUBNET_MASK"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            

            //Validation for Gateway
            if (!System.Net.IPAddress.TryParse(TxtGateway.Text, out destIP))
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_GATEWAY"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            if (!IsValidIPAddress(TxtGateway.Text))
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_GATEWAY"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }


            // Reached only when all three fields passed; the MAC comes from its display box, and
            // an unset checkbox counts as false.
            oWiredNetwork.strIPAddress = TxtIPAddress.Text;
            oWiredNetwork.strSubnetMask = TxtSubNet.Text;
            oWiredNetwork.strGateway = TxtGateway.Text;
            oWiredNetwork.strMACAddress = TxtMAC.Text;
            oWiredNetwork.bDHCP = (btnDHCP.IsChecked ?? false);
            oWiredNetwork.bSNMP = (btnSNMP.IsChecked ?? false);

            JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - Save_WiredNetwork - Exit");
            return true;
        }

        #region Validation
        //Function to Check IP is Valid or not
        public bool IsValidIPAddress(string strIP)
        {
            bool isIP = true;

            // split into units
            string[] Parts = strIP.Split('.');
            if (Parts.Length != 4)
            {
                isIP = false;
            }
            else if (Parts[0] == "0" && Parts[1] == "0" && Parts[2] == "0" && Parts[3] == "0")
            {
                isIP = false;
            }

            return isIP;

        }
       #endregion

        #region Event Handler
        //Apply Button to Set the Changes
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - btnApply_Click - Enter");
            StWiredNetwork oWiredNetwork = new StWiredNetwork();
            if (Save_WiredNetwork(ref oWiredNetwork))
            {

                if ((System.Windows.Application.Current.MainWindow as MainWindow).oInterface.setWiredNetworkDetails(oWiredNetwork))
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_WIRED_NW_SETTINGS_SAVE_SUCCESS"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_WIRED_NW_SETTINGS_SAVE_FAILED"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - btnApply_Click - Exit");
                ((App)System.Windows.Application.Current).ApplySettings();
                GetPageValues();
                btnApply.IsEnabled = false;
            }
        }
        //Function to Update the Changes
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            NotifyChanges();
            ((System.Windows.Application.Current.MainWindow as MainWindow).Close());
        }
        //If User Clicks RestoresDefalut Button
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            btnSNMP.IsChecked = true;
            btnDHCP.IsChecked = true;
            TxtIPAddress.IsEnabled = false;
            TxtSubNet.IsEnabled = false;
            TxtGateway.IsEnabled = false;
        }

        /// <summary>
        /// Keeps the address fields editable only while DHCP is unchecked, then updates the Apply
        /// state.
        /// </summary>
        private void btnDHCP_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - btnDHCP_Click - Enter");
            if (btnDHCP.IsChecked == true)
            {
                TxtIPAddress.IsEnabled = false;
                TxtSubNet.IsEnabled = false;
                TxtGateway.IsEnabled = false;
            }
            else
            {
                TxtIPAddress.IsEnabled = true;
                TxtSubNet.IsEnabled = true;
                TxtGateway.IsEnabled = true;
            }
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Wired - btnDHCP_Click - Exit");
        }

 
        /// <summary>
        /// This handler and the other text and checkbox handlers below all send their edits to
        /// UpdateApplyBtnStatus.
        /// </summary>
        private void TxtIPAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void btnSNMP_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void TxtSubNet_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void TxtGateway_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        // This is called when the user navigates to another page or is trying to close the window.
        public bool NotifyChanges()
        {
            bool isNotApplying = true;
            if (btnApply.IsEnabled)
            {
                if (System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                {
                    btnApply_Click(this, null);
                }
                else
                {
                    btnApply.IsEnabled = false;
                }
            }
            return isNotApplying;
        }

        #endregion

        /// <summary>
        /// Covers changes made from code, such as Restore Defaults, which do not raise Click.
        /// </summary>
        private void btnDHCP_Checked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void btnSNMP_Checked(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

       
    }
}
