/*
 * Backs a page that shows the printer's current lookup-table version, saves the printer's LUT data
 * to a local XML file, and uploads a chosen JSON profile to the printer. Fill_LookupTables
 * refreshes the version by asking the printer for its ID XML and reading the profile version from
 * it. Browsing for a profile fills the path box, whose TextChanged handler is the only place that
 * enables the send button. Every printer call uses the printer name held by the App object.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ImageQuality.Communication;
using XMLParser;
using System.IO;
using Microsoft.Win32;
using ImageQuality.Properties;
using System.Windows.Threading;

using SysEncoding = System.Text.Encoding;

namespace ImageQuality.Pages
{
	public partial class LookupTables : Page
	{
		/// <summary>
		/// Starts with the send button disabled, because no profile path has been entered yet.
		/// </summary>
		public LookupTables()
		{
			InitializeComponent();

			// Enables or disbles the "Send to Printer" button based on whether a file has been input
			btnSendToPrinter.IsEnabled = false;
		}

		public void GetPrinterDetails()
		{
			// The buffer's starting capacity comes from the XML_SIZE_ALLOWED application setting.
			StringBuilder printerIDXMLData = new StringBuilder(ImageQuality.Properties.Settings.Default.XML_SIZE_ALLOWED); // default print ID buffer size is 1168. But this insufficient for large RFID data. So allocating 10240		
			string rawData = "";
			SetPrinterID objPrinterID = new SetPrinterID();
			string strPrinterProfileVersion = "";
			try
			{
				// The native call writes the printer's ID XML into the builder passed in.
				ImageQuality.Communication.JaguarInvoke.GetXML(((App)App.Current).PrinterName, "Get Printer ID", printerIDXMLData, 70240);
				rawData = printerIDXMLData.ToString();
				// An empty string means the call wrote nothing, so the version box is cleared and
				// the problem is logged instead of parsed.
				if (rawData.Length > 0)
				{
					objPrinterID.GetPrinterProfileVersion(rawData, ref strPrinterProfileVersion);
					txtCurrentLookuptableVersion.Text = strPrinterProfileVersion;
				}
				else
				{
					txtCurrentLookuptableVersion.Text = "";
					ImageQuality.Communication.JaguarInvoke.OutputDebugString("Invalid XMl received");
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Entry point for refreshing the page's printer data, which here is only the lookup-table
		/// version.
		/// </summary>
		public void Fill_LookupTables()
		{
			GetPrinterDetails();
		}

		private void btnSaveLocalCopy_Click(object sender, RoutedEventArgs e)
		{
			StringBuilder profileData = new StringBuilder(75000);
			// Fills a buffer of capacity 75000 with the printer's LUT data, which is then written
			// to disk unchanged.
			ImageQuality.Communication.JaguarInvoke.ZMWGetLUTs(((App)App.Current).PrinterName ,3, profileData, 75000);
			string rawData = profileData.ToString();
			if (rawData.Length > 0)
			{
				string path = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\LUTs\\";
				StreamWriter streamWriter;
				/// Open the dialog for user to enter LUT file name to be saved
				SaveFileDialog saveFileDialog = new SaveFileDialog ();
				saveFileDialog.Title = "Enter a filename to save LUT file";
				saveFileDialog.Filter = "Printer LUT files (*.xml)|*.xml|All files (*.*)|*.*";
				saveFileDialog.DefaultExt = "*.xml";
				saveFileDialog.InitialDirectory = path;
				// ShowDialog returns a nullable bool; cancelling gives false and leads to the same
				// failure message as receiving no data.
				if ((bool)saveFileDialog.ShowDialog ()) {
					streamWriter = new StreamWriter (saveFileDialog.FileName);
					streamWriter.Write (rawData);
					streamWriter.Close ();
					MessageBox.Show (ImageQuality.Properties.Resources.ResourceManager.GetString ("IDS_MSG_LUT_SETTINGS_SAVE_SUCCESS"),
						((App)App.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
				} else {
					MessageBox.Show (ImageQuality.Properties.Resources.ResourceManager.GetString ("IDS_MSG_SETTINGS_SAVE_FAILED"),
						((App)App.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
			else {
				MessageBox.Show (ImageQuality.Properties.Resources.ResourceManager.GetString ("IDS_MSG_SETTINGS_SAVE_FAILED"),
					((App)App.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Does nothing when the path box is empty. A zero upload result is reported as a failure;
		/// any other result shows success and then resets the printer. A failed reset is reported
		/// after the success message has already been shown. Exceptions from these calls are shown
		/// to the user in a message box.
		/// </summary>
		private void btnSendToPrinter_Click(object sender, RoutedEventArgs e)
		{
			JaguarInvoke.OutputDebugString("ImageQuality - Profiles - btnSendToPrinter - Enter");
			if (txtFilePath.Text.Length > 0)
			{
				try
				{
					if(JaguarInvoke.ZMWUploadProfile(((App)App.Current).PrinterName, "\\Profiles\\StdPrnProfile.json", txtFilePath.Text) == 0)
					{
						MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_LOOKUP_UPDATE_FAIL"), ((App)App.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
					}
					else
					{
						MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_LOOKUP_UPDATE_SUCCESS"), ((App)App.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
						
						if(JaguarInvoke.ZMWResetPrinter(((App)App.Current).PrinterName, 2) == 0)
						{
							MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_LOOKUP_RESTART_FAIL"), ((App)App.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
						}
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message, ((App)App.Current).PrinterName , MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
			JaguarInvoke.OutputDebugString("ImageQuality - Profiles - btnSendToPrinter - Exit");
		}

		private void btnBitmapBrowse_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			JaguarInvoke.OutputDebugString("ImageQuality - Profiles - btnBrowse_Click - Enter");
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Title = ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_SELECT_FILENAME");
			dlg.DefaultExt = ".json"; // Default file extension
			dlg.Filter = "Printer Profile files (*.json)|*.json"; // Filter files by extension									
			dlg.FileName = "StdPrnProfile.json";
			dlg.InitialDirectory = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\";

			Nullable<bool> result = dlg.ShowDialog();
			// On cancel, the existing path and button state are kept, and the exit trace is not
			// written.
			if (result == false)
			{
				return;
			}
			// Setting the text raises txtFilePath_TextChanged, which enables the send button.
			txtFilePath.Text = dlg.FileName;
			JaguarInvoke.OutputDebugString("ImageQuality - Profiles - btnBrowse_Click - Exit");
		}

		private void txtFilePath_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			if (txtFilePath.Text.Length > 0)
			{
				btnSendToPrinter.IsEnabled = true;
			}
			else 
			{
				btnSendToPrinter.IsEnabled = false;
			}
		}

		/// <summary>
		/// Takes the segment after the last backslash and accepts only an exact, case-sensitive
		/// match. For example, "C:\Config\StdPrnProfile.json" gives true and "stdprnprofile.json"
		/// gives false. A path with forward slashes is not split, so the whole path is compared.
		/// </summary>
		private bool IsValidProfileFile(string strInputProfilePath)
		{
			bool bresult = true;
			string[] strFileName = strInputProfilePath.Split('\\');
			string fileName = strFileName[strFileName.Length - 1];
			if (fileName != "StdPrnProfile.json")
			{
				bresult = false; 
			}
			return bresult;
		}
	}
}
