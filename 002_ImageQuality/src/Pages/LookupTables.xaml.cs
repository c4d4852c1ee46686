/*
 * A WPF page shows the printer's current lookup table version. It also saves the printer's LUT
 * data to a file the user picks, and uploads a chosen profile file to the printer before resetting
 * it. Every printer call goes through JaguarInvoke with the printer name held by the App object.
 * The Send button starts disabled and is enabled only while the path box has text, which the
 * Browse dialog normally fills. Fill_LookupTables refreshes the displayed version by reading the
 * printer ID XML.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

using ImageQuality.Communication;
using XMLParser;
using AdvancedSettings.Communication;

namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for LookupTables.xaml
    /// </summary>
    public partial class LookupTables : System.Windows.Controls.Page
    {
        #region Constructor
        /// <summary>
        /// Intializes the componenets used in LookupTables class.
        /// </summary>
        public LookupTables()
        {
            InitializeComponent();
            // Send stays off until txtFilePath_TextChanged sees a non-empty path.
            this.btnSendToPrinter.IsEnabled = false;
        }
        #endregion

        #region Member functions
        /// <summary>
        /// Gets The printer details if the printer is connected
        /// </summary>
        public void GetPrinterDetails()
        {
            // The capacity 70240 is also passed as the buffer size to GetXML, so the two numbers
            // must change together.
            StringBuilder strbXMLResponse = new StringBuilder(70240);
            string strResponse = "";
            XMLParser.SetPrinterID objPrinterId = new XMLParser.SetPrinterID();
            string strCurrentLookupTableVersion = "";

            // Any exception from the native call or the parser is swallowed, which leaves the
            // version box as it was.
            try
            {
                JaguarInvoke.GetXML(((App)System.Windows.Application.Current).PrinterName, "Get Printer ID", strbXMLResponse, 70240);
                strResponse = strbXMLResponse.ToString();
                // An empty reply clears the version box and only logs, so the user sees a blank
                // version rather than an error.
                if (strResponse.Length > 0)
                {
                    // The parser hands the version back through the ref argument, and that value
                    // is copied straight into the text box.
                    objPrinterId.GetPrinterProfileVersion(strResponse, ref strCurrentLookupTableVersion);
                    this.txtCurrentLookuptableVersion.Text = strCurrentLookupTableVersion;
                }
                else
                {
                    this.txtCurrentLookuptableVersion.Text = "";
                    JaguarInvoke.OutputDebugString("Invalid XMl received");
                    return;
                }
            }
            catch (Exception)
            {}
        }

        /// <summary>
        /// Fills the lookup tables page with the printer details
        /// </summary>
        public void Fill_LookupTables()
        {
            // The only work done here is delegating to GetPrinterDetails.
            GetPrinterDetails();
        }

        #endregion

        /// <summary>
        /// "Save Local Copy" button click event 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveLocalCopy_Click(object sender, RoutedEventArgs e)
        {
            // The capacity 75000 matches the size argument given to ZMWGetLUTs and must be kept in
            // step with it.
            StringBuilder strbLUTJson = new StringBuilder(75000);

            JaguarInvoke.ZMWGetLUTs(((App)System.Windows.Application.Current).PrinterName, 3, strbLUTJson, 75000);
            string strLUTJson = strbLUTJson.ToString();
            // An empty result from the printer is reported as a save failure without opening any
            // dialog.
            if (strLUTJson.Length > 0)
            {
                // String concatenation treats an unset ALLUSERSPROFILE as empty, so the folder
                // would then be just "\ZC Printer Drivers\LUTs\".
                string strFolder = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\LUTs\\" ;
                SaveFileDialog filedialog = new SaveFileDialog();
                filedialog.Title = "Enter a filename to save LUT file";
                filedialog.Filter = "Printer LUT files (*.xml)|*.xml|All files (*.*)|*.*";
                filedialog.DefaultExt = "*.xml";
                filedialog.InitialDirectory = strFolder;
                // ShowDialog returns bool?, and only an explicit OK counts here; a cancelled
                // dialog falls to the failure message below.
                if (filedialog.ShowDialog() == true)
                {
                    // The StreamWriter(path) constructor creates the file or overwrites an
                    // existing one, and the LUT text is written exactly as received.
                    StreamWriter wr = new StreamWriter(filedialog.FileName);
                    wr.Write(strLUTJson);
                    wr.Close();
                    MessageBox.Show("LUT settings have been saved successfully", ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Failed to save settings", ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                MessageBox.Show("Failed to save settings", ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Send To "Printer" button click event 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSendToPrinter_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("ImageQuality - Profiles - btnSendToPrinter - Enter");
            // With an empty path nothing is sent, and only the enter and exit lines are logged.
            if (this.txtFilePath.Text.Length > 0)
            {
                // The try covers both the upload and the reset, so an exception from either is
                // shown in a message box.
                try
                {
                    // Upload the selected profile file to the printer
                    if (JaguarInvoke.ZMWUploadProfile(((App)System.Windows.Application.Current).PrinterName, "\\Profiles\\StdPrnProfile.json", this.txtFilePath.Text) == 0)
                    {
                        // A zero return from the upload counts as failure, and no reset is
                        // attempted then.
                        MessageBox.Show("Unable to update profile.", ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        // The success message appears before the reset call, so the user is told
                        // of the restart first.
                        MessageBox.Show("Profile has been updated successfully. Printer will be restarted to use the new profile.", ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                        // restart the printer
                        if (JaguarInvoke.ZMWResetPrinter(((App)System.Windows.Application.Current).PrinterName, 2) == 0)
                        {
                            MessageBox.Show("Failed to Reset the printer.", ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
                catch (Exception exp)
                {
                    MessageBox.Show(exp.Message, ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            // The exit log is written on every path, including an empty path and a caught
            // exception.
            JaguarInvoke.OutputDebugString("ImageQuality - Profiles - btnSendToPrinter - Exit");
        }

        /// <summary>
        /// Browse button click event 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBitmapBrowse_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("ImageQuality - Profiles - btnBrowse_Click - Enter");
            // Only .json files are offered by the filter, and the suggested file name is the
            // standard profile name.
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Title = "select a filename" ;
            dlg.DefaultExt = ".xml";
            dlg.Filter = "Printer Profile files (*.json)|*.json";
            dlg.FileName = "StdPrnProfile.json";
            dlg.InitialDirectory = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\";

            // Cancelling returns early, which leaves the path box unchanged and skips the exit
            // log.
            if( dlg.ShowDialog() == false )
            {
                return ;
            }
            // Setting Text raises TextChanged, which turns the Send button on.
            this.txtFilePath.Text = dlg.FileName;
            JaguarInvoke.OutputDebugString("ImageQuality - Profiles - btnBrowse_Click - Exit");
        }
        /// <summary>
        /// File path text box Text changed callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtFilePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            if( this.txtFilePath.Text.Length > 0 )
            {
                this.btnSendToPrinter.IsEnabled = true;
            }
            else
            {
                this.btnSendToPrinter.IsEnabled = false;
            }
        }

        /// <summary>
        /// Checks whether the given path names the standard printer profile file
        /// </summary>
        /// <param name="strInputProfilePath"></param>
        /// <returns></returns>
        private bool IsValidProfileFile(string strInputProfilePath)
        {
            bool IsValid = true;

            // The last backslash-separated piece must equal the name exactly, with case mattering:
            // "C:\Cfg\StdPrnProfile.json" gives true, while "C:/Cfg/StdPrnProfile.json" stays one
            // piece and gives false.
            string[] p = strInputProfilePath.Split('\\');
            if (p[p.Length - 1] != "StdPrnProfile.json")
            {
                IsValid = false; 
            }
            return IsValid;
        }
    }
}
