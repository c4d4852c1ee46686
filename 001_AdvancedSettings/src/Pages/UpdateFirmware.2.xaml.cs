/*
 * Shows the driver's config folder and the printer's current firmware version, and lets the user
 * save or restore settings as XML files and send a firmware file to the printer. Printer-side
 * settings go through a PrinterInterface bound to App.PrinterName. Driver-side settings go through
 * DevModeParser and MainWindow.m_Devmode, which the main window holds for other code too. After
 * each successful save or restore, the XML text is shown in TxtXML. Until Fill_UpdateFirmware
 * runs, the settings dialogs open in whatever TxtFolderPath holds. A firmware upload first checks
 * whether a passkey is needed, then asks for confirmation before sending the file.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Controls;
using Microsoft.Win32;
using AdvancedSettings.Communication;
using AdvancedSettings.Properties;
using System.Windows;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for UpdateFirmware.xaml
    /// </summary>
    public partial class UpdateFirmware : Page
    {
        public UpdateFirmware()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - Constructor - Enter");
            // InitializeComponent creates the XAML-declared controls, so it must run before
            // anything touches TxtFolderPath, TxtXML or the buttons.
            InitializeComponent();
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - Constructor - Exit");
        }
        /// <summary>
        /// Fills the page's two read-only fields: the driver config folder taken from the
        /// ALLUSERSPROFILE environment variable, and the firmware text reported by the main
        /// window's oInterface. The cast requires the application's main window to be a MainWindow.
        /// </summary>
        public void Fill_UpdateFirmware()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - Fill_UpdateFirmware - Enter");
            // GetFirmwareDetail fills this by ref. If the call leaves it untouched, the version
            // box ends up empty rather than keeping any earlier text.
            String strFirmwareDetail = "";
            
            //Get the Config folder of the driver
            TxtFolderPath.Text = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\";

            (System.Windows.Application.Current.MainWindow as MainWindow).oInterface.GetFirmwareDetail(ref strFirmwareDetail);
            txtCurrentFirmareVersion.Text = strFirmwareDetail;
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - Fill_UpdateFirmware - Exit");
        }

        /// <summary>
        /// Asks for a target file, has the printer write its settings there, then reads the file
        /// back so TxtXML shows exactly what was saved.
        /// </summary>
        private void btnSavePrinter_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnSavePrinter_Click - Enter");
            Boolean bStatus;
            
            SaveFileDialog oSaveFileDialog = new SaveFileDialog();
            oSaveFileDialog.Title = Properties.Resources.ResourceManager.GetString("IDS_ENTER_FILENAME");
            oSaveFileDialog.Filter = "Printer configuration files (*.xml)|*.xml|All files (*.*)|*.*";
            oSaveFileDialog.DefaultExt = "*.xml";
            oSaveFileDialog.InitialDirectory = TxtFolderPath.Text;

            // The interface is created before the dialog opens, so it exists even when the user
            // cancels. It always targets the printer named in App.PrinterName.
            PrinterInterface p_oPrint = new PrinterInterface((System.Windows.Application.Current as App).PrinterName);

            // ShowDialog returns a nullable bool. Comparing with true treats both Cancel (false)
            // and null as "do nothing".
            if (oSaveFileDialog.ShowDialog() == true)
            {
                bStatus = p_oPrint.SavePrinterSettings(oSaveFileDialog.FileName);
                if (bStatus)
                {
                    String strXmlStream = "";
                    // The file is read only after SavePrinterSettings reports success, so the text
                    // comes from the file on disk, not from memory.
                    StreamReader strmReader = new StreamReader(oSaveFileDialog.FileName);
                    strXmlStream = strmReader.ReadToEnd();
                    strmReader.Close();
                    TxtXML.Text = strXmlStream;
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                }
                else
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETT_SAVE_FAILED"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnSavePrinter_Click - Exit");
        }

        /// <summary>
        /// Mirror of the save handler. The chosen file is sent to the printer first, and its
        /// contents are displayed only when the restore reports success.
        /// </summary>
        private void btnRestorePrinter_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnRestorePrinter_Click - Enter");
            Boolean bStatus;
            
            OpenFileDialog oOpenFileDialog = new OpenFileDialog();
            oOpenFileDialog.Title = Properties.Resources.ResourceManager.GetString("IDS_SELECT_RESTORE_XMLFILE");
            oOpenFileDialog.Filter = "Printer configuration files (*.xml)|*.xml|All files (*.*)|*.*";
            oOpenFileDialog.DefaultExt = "*.xml";
            oOpenFileDialog.InitialDirectory = TxtFolderPath.Text;

            PrinterInterface p_oPrinter = new PrinterInterface((System.Windows.Application.Current as App).PrinterName);

            if (oOpenFileDialog.ShowDialog() == true)
            {
                // On failure, TxtXML keeps its previous text, so what it shows may belong to an
                // earlier operation.
                bStatus = p_oPrinter.RestorePrinterSettings(oOpenFileDialog.FileName);
                if (bStatus)
                {
                    String strXmlStream = "";
                    StreamReader strmReader = new StreamReader(oOpenFileDialog.FileName);
                    strXmlStream = strmReader.ReadToEnd();
                    strmReader.Close();
                    TxtXML.Text = strXmlStream;
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_RESTORE_SUCCESS"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                }
                else
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_RESTORE_FAILED"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnRestorePrinter_Click - Exit");
        }

        /// <summary>
        /// Writes the in-memory driver settings (MainWindow.m_Devmode) to an XML file chosen by the
        /// user, then displays that file.
        /// </summary>
        private void btnSaveDriver_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnSaveDriver_Click - Enter");
            Boolean bStatus;
            
            SaveFileDialog oSaveFileDialog = new SaveFileDialog();
            oSaveFileDialog.DefaultExt = ".xml";
            oSaveFileDialog.Filter = "XML Files (*.xml)|*.xml";
            oSaveFileDialog.InitialDirectory = TxtFolderPath.Text;

            if (oSaveFileDialog.ShowDialog() == true)
            {
                XMLParser.DevModeParser xmlParser = new XMLParser.DevModeParser();
                // m_Devmode is passed by ref, so the parser works on the main window's own field
                // rather than on a separate value.
                bStatus = xmlParser.SaveDevmodeXML(oSaveFileDialog.FileName, ref (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode);
                if (bStatus)
                {
                    String strXmlStream = "";
                    StreamReader strmReader = new StreamReader(oSaveFileDialog.FileName);
                    strXmlStream = strmReader.ReadToEnd();
                    strmReader.Close();
                    TxtXML.Text = strXmlStream;
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_DRIVER_SETTINGS_SAVE_SUCCESS"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                }
                else
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_DRIVER_SETTINGS_SAVE_FAILED"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnSaveDriver_Click - Exit");
        }

        /// <summary>
        /// Reads the whole chosen file into memory before parsing. On success, the parser has
        /// updated MainWindow.m_Devmode in place and the text is echoed into TxtXML.
        /// </summary>
        private void btnRestoreDriver_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnRestoreDriver_Click - Enter");
            String strDataStream = "";
            Boolean bStatus;
            
            OpenFileDialog oOpenFileDialog = new OpenFileDialog();
            oOpenFileDialog.DefaultExt = ".xml";
            oOpenFileDialog.Filter = "XML Files (*.xml)|*.xml";
            oOpenFileDialog.InitialDirectory = TxtFolderPath.Text;

            if (oOpenFileDialog.ShowDialog() == true)
            {
                StreamReader strmReader = new StreamReader(oOpenFileDialog.FileName);
                strDataStream = strmReader.ReadToEnd();
                strmReader.Close();
                XMLParser.DevModeParser xmlParser = new XMLParser.DevModeParser();
                // Both arguments are by ref. TxtXML therefore shows strDataStream as it stands
                // after parsing, and the main window's m_Devmode is the target that gets filled.
                bStatus = xmlParser.ParseDevmodeXML(ref strDataStream, ref (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode);
                if (bStatus)
                {
                    TxtXML.Text = strDataStream;
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_DRIVER_SETTINGS_RESTORE_SUCCESS"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                }
                else
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_DRIVER_SETTINGS_RESTORE_FAILED"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnRestoreDriver_Click - Exit");
        }

        /// <summary>
        /// Sends the firmware file named in TxtLocation to the printer. When a passkey is
        /// configured and still needed, the user must supply a passphrase that the native layer
        /// accepts and that yields a host password, otherwise the handler returns early. A final
        /// OK/Cancel prompt is then shown.
        /// </summary>
        private void btnUpdateManually_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // These flags start false and are filled only through ref parameters of the native
            // calls below.
            bool bLockStatus = false;
            bool bEncryption = false;
            bool bPassKeyGiven = false;
            bool bIPSec_n_SSL = false;

            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnUpdateManually_Click - Enter");
            // An empty path does nothing. TxtLocation_TextChanged also disables this button
            // whenever the box is empty.
            if (TxtLocation.Text.Length > 0)
            {
                JaguarInvoke.GetSecurityStatus((System.Windows.Application.Current as App).PrinterName, ref bLockStatus, ref bEncryption, ref bPassKeyGiven);
                // The passphrase prompt appears only when a passkey is configured and
                // CheckPasskeyNeeded returns exactly 1. Any other result skips straight to the
                // erase confirmation.
                if (bPassKeyGiven)
                {
                    if (JaguarInvoke.CheckPasskeyNeeded((System.Windows.Application.Current as App).PrinterName)==1)
                    {
                        ConfirmPassPhrase dlgPassPhrase = new ConfirmPassPhrase();
                        dlgPassPhrase.Owner = System.Windows.Application.Current.MainWindow;
                        dlgPassPhrase.ShowDialog();

                        // An empty strPassPhrase after the dialog closes aborts with the same
                        // message as a wrong one.
                        if (dlgPassPhrase.strPassPhrase.Length > 0)
                        {
                            // The same passphrase is passed for both arguments. A return value of
                            // 0 counts as rejection and ends the handler.
                            if (JaguarInvoke.SetPasskey((System.Windows.Application.Current as App).PrinterName, dlgPassPhrase.strPassPhrase, dlgPassPhrase.strPassPhrase) == 0)
                            {
                                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                                return;
                            }

                            // Fixed-capacity buffers that the native call writes into. Their
                            // capacity of 1024 is what the callee receives to fill.
                            StringBuilder strbldHostName = new StringBuilder(1024);
                            StringBuilder strbldHostPassword = new StringBuilder(1024);
                            StringBuilder strbldHostEncrKey = new StringBuilder(1024);
                            String strHostName = "";
                            String strHostPassword = "";
                            String strHostEncrKey = "";

                            // Returns 1 when the passphrase is valid. It also overwrites
                            // bPassKeyGiven and bEncryption with the values it finds for this
                            // printer.
                            int iPassValid = JaguarInvoke.ZMWGetHostAndEncryptionKey((System.Windows.Application.Current as App).PrinterName, dlgPassPhrase.strPassPhrase, strbldHostPassword, strbldHostEncrKey, strbldHostName, ref bPassKeyGiven, ref bEncryption,ref bIPSec_n_SSL);
                            strHostName = strbldHostName.ToString();
                            strHostEncrKey = strbldHostEncrKey.ToString();
                            strHostPassword = strbldHostPassword.ToString();
							
                            // Keys are stored only when both conditions hold. For example,
                            // iPassValid == 1 with an empty password buffer still counts as an
                            // invalid passphrase and returns.
                            if (strbldHostPassword.Length > 0 && iPassValid == 1)
                            {
                                JaguarInvoke.SaveKeys((System.Windows.Application.Current as App).PrinterName, strHostPassword, strHostEncrKey, strHostName);                                
                            }
                            else
                            {
                                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                                return;
                            }
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_VALID_PASSPHRASE"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                            return;
                        }
                    }
                }

                // Any result other than OK, including closing the box, leaves the printer's
                // firmware untouched and falls through to the exit trace.
                if (System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ERASE_REPROGRAM_FIRMWARE"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                {
                    // Only the upgrade call and the dialogs after it are inside this try. The
                    // passkey calls above sit outside it.
                    try
                    {
                        // The final argument is passed as 0. A return of 0 means the file could
                        // not be sent. Any other value counts as success.
                        if (JaguarInvoke.UpgradeFirmware((System.Windows.Application.Current as App).PrinterName, TxtLocation.Text, 0) == 0)
                        {
                            System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_SEND_FW_FILE_PRINTER"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_SEND_FW_FILE_SUCCESS"), (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                            // The status window is modal and owned by the main window, so this
                            // handler waits until the user closes it.
                            FirmwareStatus dlgFirmwareStatus = new FirmwareStatus();
                            dlgFirmwareStatus.Owner = System.Windows.Application.Current.MainWindow;
                            dlgFirmwareStatus.ShowDialog();
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show(ex.Message, (System.Windows.Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnUpdateManually_Click - Exit");
        }

        /// <summary>
        /// Lets the user pick a .upg or .bin firmware file and puts its path into TxtLocation. The
        /// starting folder is built here directly from ALLUSERSPROFILE, not taken from
        /// TxtFolderPath.
        /// </summary>
        private void btnBrowse_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnBrowse_Click - Enter");
            OpenFileDialog oOpenFileDIalog = new OpenFileDialog();

            oOpenFileDIalog.Title = Properties.Resources.ResourceManager.GetString("IDS_SELECT_FILENAME");
            oOpenFileDIalog.DefaultExt = ".bin";
            // The .upg entry comes first in the filter, so it is the one preselected, even though
            // DefaultExt is .bin.
            oOpenFileDIalog.Filter = "Upg Files (*.upg)|*.upg|Bin Files (*.bin)|*.bin";
            oOpenFileDIalog.InitialDirectory = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\";

            // On Cancel, TxtLocation keeps its previous path and the exit trace is not written.
            if (oOpenFileDIalog.ShowDialog() == false)
            {
                return;
            }

            // Setting Text raises TxtLocation_TextChanged, which enables the upload button for any
            // non-empty path.
            TxtLocation.Text = oOpenFileDIalog.FileName;
            JaguarInvoke.OutputDebugString("AdvancedSettings - UpdateFirmware - btnBrowse_Click - Exit");
        }

        /// <summary>
        /// Keeps the upload button in step with the path box. A non-empty path, even one typed by
        /// hand, enables it, and clearing the box disables it again.
        /// </summary>
        private void TxtLocation_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Enable the Upload button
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
