/*
 * Code-behind for a WPF page that saves and restores printer settings and driver settings as XML
 * files, and sends a firmware file to the printer. Fill_UpdateFirmware fills the default config
 * folder and the current firmware version, and each file dialog later starts in that folder. The
 * save and restore handlers pass the chosen file to a printer interface or to DevModeParser, which
 * works on the main window's shared m_Devmode, and on success they show the file's text in TxtXML.
 * Firmware upgrade is a chain: Browse fills TxtLocation, its TextChanged handler enables the
 * update button, and the update handler may ask for a passphrase, asks for confirmation, sends the
 * file and shows a status window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Microsoft.Win32;
using System.Text;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for UpdateFirmware.xaml
    /// </summary>
    public partial class UpdateFirmware : Page
    {
        /// <summary>
        /// Only brackets InitializeComponent with debug trace messages; the page's data is loaded
        /// later by Fill_UpdateFirmware, not here.
        /// </summary>
        public UpdateFirmware()
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - Constructor - Enter");
            InitializeComponent();
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - Constructor - Exit");
        }

        /// <summary>
        /// Sets the starting folder used by the save and restore dialogs and asks the main window's
        /// printer interface for the firmware version, which it fills into strCurrentFw by
        /// reference. If the call leaves the string unchanged, the version box shows empty text.
        /// </summary>
        public void Fill_UpdateFirmware()
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - Fill_UpdateFirmware - Enter");
            string strCurrentFw = "";

            // If ALLUSERSPROFILE is not set, GetEnvironmentVariable returns null, which
            // concatenates as empty, so the path becomes the relative "\ZC Printer
            // Drivers\Config\".
            TxtFolderPath.Text = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\";
            ((MainWindow)Application.Current.MainWindow).oInterface.GetFirmwareDetail(ref strCurrentFw);
            txtCurrentFirmareVersion.Text = strCurrentFw;
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - Fill_UpdateFirmware - Exit");
        }

        /// <summary>
        /// Asks the printer interface to write the printer's current settings to a user-chosen XML
        /// file, then loads that file into TxtXML so the user sees what was actually written.
        /// </summary>
        private void btnSavePrinter_Click(object sender, RoutedEventArgs e)
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnSavePrinter_Click - Enter");

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Enter a filename to save printer xml";
            sfd.Filter = "Printer configuration files (*.xml)|*.xml|All files (*.*)|*.*";
            sfd.DefaultExt = "*.xml";
            sfd.InitialDirectory = TxtFolderPath.Text;

            // A fresh PrinterInterface is built for the application's printer name on every click,
            // before the dialog opens, so it exists even when the user cancels.
            Communication.PrinterInterface oInterface = new Communication.PrinterInterface(((App)Application.Current).PrinterName);            

            if (sfd.ShowDialog() == true)
            {
                // The file is read back only when SavePrinterSettings reports success; on failure
                // TxtXML keeps its previous text.
                if (oInterface.SavePrinterSettings(sfd.FileName))
                {
                    string ContentString = "";

                    StreamReader mydata = new StreamReader(sfd.FileName);
                    ContentString = mydata.ReadToEnd();
                    mydata.Close();

                    TxtXML.Text = ContentString;
                    MessageBox.Show("Printer settings have been saved successfully", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("Failed to save printer settings", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }

            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnSavePrinter_Click - Exit");
        }

        /// <summary>
        /// Mirror of the printer save: the chosen file is handed to the printer interface, and only
        /// if it reports success is the file's text shown in TxtXML.
        /// </summary>
        private void btnRestorePrinter_Click(object sender, RoutedEventArgs e)
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnRestorePrinter_Click - Enter");

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Select a filename to restore printer xml";
            ofd.Filter = "Printer configuration files (*.xml)|*.xml|All files (*.*)|*.*";            
            ofd.DefaultExt = "*.xml";
            ofd.InitialDirectory = TxtFolderPath.Text;

            Communication.PrinterInterface oInterface = new Communication.PrinterInterface(((App)Application.Current).PrinterName);
            
            // Cancelling the dialog skips both the restore and any message; only the exit trace
            // runs.
            if (ofd.ShowDialog() == true)
            {
                if (oInterface.RestorePrinterSettings(ofd.FileName))
                {
                    string ContentString = "";

                    // The text shown is the raw file content, read after the restore call, not
                    // settings queried back from the printer.
                    StreamReader mydata = new StreamReader(ofd.FileName);
                    ContentString = mydata.ReadToEnd();
                    mydata.Close();

                    TxtXML.Text = ContentString;
                    MessageBox.Show("Printer settings have been restore successfully.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("Failed to restore printer settings.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);

                }
            }

            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnRestorePrinter_Click - Exit");
        }

        /// <summary>
        /// Serializes the driver settings held in the main window's m_Devmode to a chosen XML file,
        /// then displays the saved file. Unlike the printer handlers, this uses DevModeParser
        /// rather than a PrinterInterface, and its filter offers XML files only.
        /// </summary>
        private void btnSaveDriver_Click(object sender, RoutedEventArgs e)
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnSaveDriver_Click - Enter");
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = ".xml";
            sfd.Filter = "XML Files (*.xml)|*.xml";
            sfd.InitialDirectory = TxtFolderPath.Text;

            if (sfd.ShowDialog() == true)
            {
                string ContentString = "";

                XMLParser.DevModeParser oParser = new XMLParser.DevModeParser();
                // m_Devmode is passed by reference, so the parser works directly on the main
                // window's field, which other pages reading that field share.
                if (oParser.SaveDevmodeXML(sfd.FileName, ref ((MainWindow)Application.Current.MainWindow).m_Devmode))
                {
                    StreamReader mydata = new StreamReader(sfd.FileName);
                    ContentString = mydata.ReadToEnd();
                    mydata.Close();

                    TxtXML.Text = ContentString;
                    MessageBox.Show("Driver settings have been saved successfully", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("Failed to save driver settings", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnSaveDriver_Click - Exit");
        }

        /// <summary>
        /// Reads the whole chosen file first and then lets DevModeParser load it into the main
        /// window's m_Devmode. The file is read before parsing, so a missing or unreadable file
        /// throws from StreamReader rather than producing the failure message.
        /// </summary>
        private void btnRestoreDriver_Click(object sender, RoutedEventArgs e)
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnRestoreDriver_Click - Enter");
            string ContentString = "";
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.DefaultExt = ".xml";
            ofd.Filter = "XML Files (*.xml)|*.xml";
            ofd.InitialDirectory = TxtFolderPath.Text;

            if (ofd.ShowDialog() == true)
            {
                StreamReader mydata = new StreamReader(ofd.FileName);
                ContentString = mydata.ReadToEnd();
                mydata.Close();
                XMLParser.DevModeParser oParser = new XMLParser.DevModeParser();
                // ContentString is passed by reference, so TxtXML shows whatever text the parser
                // leaves in it, not necessarily the unaltered file.
                if (oParser.ParseDevmodeXML(ref ContentString, ref ((MainWindow)Application.Current.MainWindow).m_Devmode))
                {
                    TxtXML.Text = ContentString;
                    MessageBox.Show("Driver settings have been restore successfully.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                   MessageBox.Show("Failed to restore driver settings.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }

            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnRestoreDriver_Click - Exit");
        }

        /// <summary>
        /// Starts a firmware upgrade with the file path in TxtLocation. An empty path does nothing
        /// beyond the trace messages. When the printer has a password and a passkey is needed, a
        /// valid passphrase must be set and keys saved first; every passphrase failure shows the
        /// same message and returns before the confirmation prompt.
        /// </summary>
        private void btnUpdateManually_Click(object sender, RoutedEventArgs e)
        {
            bool bSuccess = false;
            bool hasPass = false;
            bool isEncrypted = false;
            bool hasPerms = false;

            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnUpdateManually_Click - Enter");
            if (TxtLocation.Text.Length > 0)
            {
                // Fills isEncrypted and hasPass by reference for the current printer; only hasPass
                // decides whether the passphrase steps run.
                Communication.JaguarInvoke.GetSecurityStatus(((App)Application.Current).PrinterName, ref bSuccess, ref isEncrypted, ref hasPass);

                if (hasPass)
                {
                    // The passphrase prompt appears only when CheckPasskeyNeeded returns exactly
                    // 1; any other value skips straight to the confirmation warning.
                    if (Communication.JaguarInvoke.CheckPasskeyNeeded(((App)Application.Current).PrinterName) == 1)
                    {
                        ConfirmPassPhrase dlg = new ConfirmPassPhrase();
                        dlg.Owner = Application.Current.MainWindow;
                        dlg.ShowDialog();

                        // An empty passphrase, for example from closing the dialog without
                        // entering one, is treated as invalid and ends the upgrade.
                        if (dlg.strPassPhrase.Length > 0)
                        {
                            // The same passphrase is given for both passphrase arguments; a return
                            // value of 0 is treated as rejection.
                            if (Communication.JaguarInvoke.SetPasskey(((App)Application.Current).PrinterName, dlg.strPassPhrase, dlg.strPassPhrase) == 0)
                            {
                                MessageBox.Show("Please enter a valid passphrase and try again.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                                return;
                            }

                            // Fixed 1024-character buffers that the native call fills with the
                            // host identifier, salt and encryption key.
                            StringBuilder encryptionKey = new StringBuilder(1024);
                            StringBuilder hostIndentifier = new StringBuilder(1024);
                            StringBuilder PasswordSalt = new StringBuilder(1024);

                            string strEncryptionKey = "";
                            string strHostIndentifier = "";
                            string strPasswordSalt = "";

                            // Besides the three buffers, this call updates hasPass, isEncrypted
                            // and hasPerms by reference; a return of 1 is the only value treated
                            // as success.
                            int iRetValue = Communication.JaguarInvoke.ZMWGetHostAndEncryptionKey(((App)Application.Current).PrinterName, dlg.strPassPhrase, hostIndentifier, PasswordSalt, encryptionKey, ref hasPass, ref isEncrypted, ref hasPerms);

                            strEncryptionKey = encryptionKey.ToString();
                            strPasswordSalt = PasswordSalt.ToString();
                            strHostIndentifier = hostIndentifier.ToString();

                            // Keys are saved only when both a non-empty host identifier came back
                            // and the call returned 1; either check failing aborts with the
                            // passphrase message.
                            if ((hostIndentifier.Length > 0) && (iRetValue == 1))
                            {
                                Communication.JaguarInvoke.SaveKeys(((App)Application.Current).PrinterName, strHostIndentifier, strPasswordSalt, strEncryptionKey);
                            }
                            else
                            {
                                MessageBox.Show("Please enter a valid passphrase and try again.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show("Please enter a valid passphrase and try again.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }
                    }
                }


                // Final confirmation before sending the file. Only OK continues; Cancel falls
                // through to the exit trace without any further message.
                if (MessageBox.Show("You are about to erase and reprogram the printer firmware. If you choose the wrong file, the printer will no longer function. You will then need to return the printer to Fabrikam to get your printer functional again. If the line voltage to the printer fails during programming, the printer will no longer function. You will then need to return the printer to Fabrikam to get your printer functional again. If your line voltage is questionable, put your printer on a UPS before proceeding. If you are not sure how to proceed, click on the CANCEL button and call Fabrikam for help. Once you have selected the correct file and sent it to the printer, the printer will start upgrading the firmware. Once the upgrade is completed, the printer will restart. The upgrade process may take a minute or more.", ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    int iRetValue = 0;
                    try
                    {
                        // A return value of 0 means the file was not sent; any other value is
                        // taken as success.
                        iRetValue = Communication.JaguarInvoke.UpgradeFirmware(((App)Application.Current).PrinterName, TxtLocation.Text, 0);
                        if (iRetValue == 0)
                        {
                            MessageBox.Show("Failed to send firmware file to printer.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        else
                        {
                            MessageBox.Show("The firmware file has been sent to the printer. DO NOT SWITCH PRINTER POWER OFF DURING THE UPGRADE. After the firmware upgrade is complete, the printer will restart. In some cases, this may take a minute or more.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            // The status window is modal and owned by the main window, so this
                            // handler does not finish until the user closes it.
                            FirmwareStatus mFirmwareStatus = new FirmwareStatus();
                            mFirmwareStatus.Owner = Application.Current.MainWindow;
                            mFirmwareStatus.ShowDialog();

                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the upgrade call or the windows shown after it is
                        // reported by its message instead of escaping the click handler.
                        MessageBox.Show(ex.Message, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }

            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnUpdateManually_Click - Exit");
        }

        /// <summary>
        /// Lets the user pick an .upg or .bin firmware file and puts its path in TxtLocation. The
        /// starting folder is built from the environment here rather than taken from TxtFolderPath,
        /// so it works even before Fill_UpdateFirmware has run.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnBrowse_Click - Enter");
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "select a filename";
            ofd.DefaultExt = ".bin";
            ofd.Filter = "Upg Files (*.upg)|*.upg|Bin Files (*.bin)|*.bin";
            ofd.InitialDirectory = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\";
            // On cancel the handler returns early, so the exit trace is not written.
            if (ofd.ShowDialog() == false)
            {
                return;
            }
            else
            {
                // Setting Text raises TxtLocation_TextChanged, which enables the update button for
                // the chosen path.
                TxtLocation.Text = ofd.FileName;
            }
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnBrowse_Click - Exit");
        }

        /// <summary>
        /// Keeps the update button enabled only while a path is present. For example, choosing a
        /// file enables it, and clearing the box by hand disables it again.
        /// </summary>
        private void TxtLocation_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TxtLocation.Text.Length > 0)
            {
                btnUpdateManually.IsEnabled = true;
            }
            else
            {
                btnUpdateManually.IsEnabled = false;
            }
        }

    }
}
