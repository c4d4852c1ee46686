/*
 * Shows and edits a printer's job-logging options: whether logging is on, the log folder, a fixed
 * file name or a new log each day, a field separator, and which fields each log line holds.
 * Fill_JobLog loads the folder from the driver, or falls back to a folder under ALLUSERSPROFILE,
 * and reads the rest from the main window's m_Devmode, turning m_Devmode.logFormat back into check
 * boxes through ParseJobLog. GetPageValues snapshots the controls into PageControls, and every
 * control handler calls UpdateApplyBtnStatus, which enables Apply only when a control differs from
 * that snapshot. Apply runs SaveJobLog, which checks the input, encodes the check boxes as a
 * '%'-token format string, saves the folder and writes m_Devmode to an XML file, then takes a new
 * snapshot. NotifyChanges offers the same save before the window closes.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using AdvancedSettings.Communication;
using System.Runtime.InteropServices;

using AdvancedSettings.Pages;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for JobLogging.xaml
    /// </summary>
    public partial class JobLogging : Page
    {

        #region Constants
        /// <summary>
        /// The date and time tokens are eight characters each, and ParseJobLog skips them by a
        /// fixed count, so their lengths must stay in step with that parser.
        /// </summary>
        const string TIME_FORMAT = "%I:%M:%S";
        const string DATE_FORMAT = "%m/%d/%Y";
        const string SERIAL_NUM_FORMAT = "%s";
        const string IP_ADDR_FORMAT = "%P";
        /// <summary>
        /// The magnetic-track tokens are "%D" followed by a track digit; ParseJobLog reads the
        /// digit after the 'D' to choose the check box.
        /// </summary>
        const string MAG1_FORMAT = "%D1";
        const string MAG2_FORMAT = "%D2";
        const string MAG3_FORMAT = "%D3";
        const string USERNAME_FORMAT = "%U";
        const string ZMJJOBID_FORMAT = "%Z";
        /// <summary>
        /// SaveJobLog writes the user's static text right after "%T", and ParseJobLog reads it back
        /// up to the next separator character, so static text that contains the separator comes
        /// back cut short.
        /// </summary>
        const string STATIC_TEXT_FORMAT = "%T"; 
        const char DEFAULT_SEP_CHAR = '|';
        #endregion Constants

        #region Constructor
        /// <summary>
        /// Snapshot of the control values as last loaded or applied; UpdateApplyBtnStatus compares
        /// the live controls against it.
        /// </summary>
        JobLogControls PageControls;
        /// <summary>
        /// Stays false until Fill_JobLog finishes. While it is false, UpdateApplyBtnStatus does
        /// nothing, so TextChanged events raised as the page is filled do not enable Apply.
        /// </summary>
        bool bValueFilled;
        /// <summary>
        /// Set to true by SaveJobLog when it rejects input. NotifyChanges clears it before running
        /// the Apply handler and reads it afterwards to tell whether the save went through.
        /// </summary>
        bool bErrMsg;       
        
        
        /// <summary>
        /// Constructor
        /// </summary>        
        public JobLogging()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - Constructor - Enter");
            InitializeComponent();

            // Takes the snapshot from the designer defaults; Fill_JobLog must run afterwards to
            // load the stored settings and take a new snapshot.
            GetPageValues();
            btnApply.IsEnabled = false;
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - Constructor - Exit");
        }
        #endregion Constructor
        #region Public Methods

        /// <summary>
        /// Enables/Disables the job logging controls
        /// </summary>        
        public void EnableJobLog(bool bEnable)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - EnableJobLog - Enter");
            gpLogContents.IsEnabled = bEnable;
            // When Create New Log is checked, the file name box stays disabled even when enabling,
            // because that mode fixes the name (see chkCreateNewLog_Click).
            if (chkCreateNewLog.IsChecked == true)
                TxtFilename.IsEnabled = false;
            else
                TxtFilename.IsEnabled = bEnable;
            TxtSeparator.IsEnabled = bEnable;
            chkCreateNewLog.IsEnabled = bEnable;
            btnDeleteAllLogs.IsEnabled = bEnable;
            btnBrowse.IsEnabled = bEnable;
            TxtFilePath.IsEnabled = bEnable;
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - EnableJobLog - Exit");
        }

        /// <summary>
        /// Gets Control value and stores in struct.
        /// </summary>        
        public void GetPageValues()
        {
            // Comparing with "== true" makes an unchecked or indeterminate (null) box count as
            // false, and UpdateApplyBtnStatus compares the same way.
            PageControls.JobLog = (chkJobLogging.IsChecked == true);
            PageControls.LogFolder = TxtFilePath.Text;
            PageControls.CreateNewLog = (chkCreateNewLog.IsChecked == true);
            PageControls.LogFileName = TxtFilename.Text;
            PageControls.Seperator = TxtSeparator.Text;
            PageControls.Date = (chkDate.IsChecked == true);
            PageControls.Time = (chkTime.IsChecked == true);
            PageControls.SerialNo = (chkSerialNo.IsChecked == true);
            PageControls.StaticText = (chkStaticText.IsChecked == true);
            PageControls.StaticData = TxtStaticText.Text;
            PageControls.IPAddress = (chkIPAddress.IsChecked == true);
            PageControls.MagTrack1 = (chkMagTrack1.IsChecked == true);
            PageControls.MagTrack2 = (chkMagTrack2.IsChecked == true);
            PageControls.MagTrack3 = (chkMagtrack3.IsChecked == true);
            PageControls.UserName = (chkUserName.IsChecked == true);
            PageControls.JobID = (chkJobID.IsChecked == true);
        }
        /// <summary>
        /// Compares Control values stored in structure and with field value checks whether any value get changed or not
        /// and accordingly enables and disables Apply Button.
        /// </summary>        
       
        public void UpdateApplyBtnStatus()
        {
            bool hasFormChanged = false;
            // Does nothing until the first Fill_JobLog has completed.
            if (!bValueFilled)
                return;
            // Every field is compared and no comparison stops early, so Apply follows the whole
            // form. For example, ticking Date enables Apply, and unticking it again restores a
            // match and disables Apply.
            if (PageControls.JobLog != (chkJobLogging.IsChecked == true)) hasFormChanged = true;
            if (PageControls.LogFolder != TxtFilePath.Text) hasFormChanged = true;
            if (PageControls.CreateNewLog != (chkCreateNewLog.IsChecked == true)) hasFormChanged = true;
            if (PageControls.LogFileName != TxtFilename.Text) hasFormChanged = true;
            if (PageControls.Seperator != TxtSeparator.Text) hasFormChanged = true;
            if (PageControls.Date != (chkDate.IsChecked == true)) hasFormChanged = true;
            if (PageControls.Time != (chkTime.IsChecked == true)) hasFormChanged = true;
            if (PageControls.SerialNo != (chkSerialNo.IsChecked == true)) hasFormChanged = true;
            if (PageControls.StaticText != (chkStaticText.IsChecked == true)) hasFormChanged = true;
            if (PageControls.StaticData != TxtStaticText.Text) hasFormChanged = true;
            if (PageControls.IPAddress != (chkIPAddress.IsChecked == true)) hasFormChanged = true;
            if (PageControls.MagTrack1 != (chkMagTrack1.IsChecked == true)) hasFormChanged = true;
            if (PageControls.MagTrack2 != (chkMagTrack2.IsChecked == true)) hasFormChanged = true;
            if (PageControls.MagTrack3 != (chkMagtrack3.IsChecked == true)) hasFormChanged = true;
            if (PageControls.UserName != (chkUserName.IsChecked == true)) hasFormChanged = true;
            if (PageControls.JobID != (chkJobID.IsChecked == true)) hasFormChanged = true;
            btnApply.IsEnabled = hasFormChanged;
        }
        /// <summary>
        /// Get the values of JobLogging from driver and assign to corresponding controls 
        /// </summary>
        /// <remarks>        
        /// 1. Gets job logging info         
        /// </remarks>        
        public void Fill_JobLog()
        {
            string ModelName = "";
            StringBuilder pOut = new StringBuilder(1024);
            string strValue = "";
            // The printer model is needed for the fallback log folder below, so it is fetched once
            // from the interface if the main window does not have it yet.
            if (((MainWindow)App.Current.MainWindow as MainWindow).PrinterModel == null || ((MainWindow)App.Current.MainWindow as MainWindow).PrinterModel.Length == 0)
            {
                ((MainWindow)(App.Current.MainWindow)).oInterface.GetPrinterModel(ref ModelName);
                ((MainWindow)(Application.Current.MainWindow)).PrinterModel = ModelName;
            }
            // The driver writes the stored log folder into a 1024-character buffer; an empty
            // result means no folder is stored and the default is used.
            JaguarInvoke.GetJobLogPath(((App)Application.Current).PrinterName, pOut, 1024);
            strValue = pOut.ToString();
            if (strValue.Length > 0)
            { 
                TxtFilePath.Text = strValue;            
            }
            else
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - Fill_JobLog - Enter");
                // The default folder is ALLUSERSPROFILE\<model>\Log. For example, with
                // C:\ProgramData and model X it is C:\ProgramData\X\Log, and it is created if it
                // does not exist.
                string RegPath = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\" + ((MainWindow)(Application.Current.MainWindow)).PrinterModel + "\\Log";
                if (!System.IO.Directory.Exists(RegPath))
                    System.IO.Directory.CreateDirectory(RegPath);

                TxtFilePath.Text = RegPath; 
            }            
            chkJobLogging.IsChecked = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.logEnabled;

            // This uses whatever state the check box has at this point; EnableJobLog below applies
            // the same rule again after createEachDay has been loaded.
            if (chkCreateNewLog.IsChecked == true)
                TxtFilename.IsEnabled = false;
            else
                TxtFilename.IsEnabled = true;
            
            TxtFilename.Text = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.logFileName;
            TxtSeparator.Text = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.separatorChar;
            char[] pSeparator = new char[2];
            // Only the first character of the stored separator reaches ParseJobLog, with '|' used
            // when none is stored.
            if ((((MainWindow)(Application.Current.MainWindow)).m_Devmode.separatorChar == null ) || (((MainWindow)(Application.Current.MainWindow)).m_Devmode.separatorChar.Length == 0))
            {
                pSeparator[0] = '|';
            }
            else
            {
                pSeparator = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.separatorChar.ToCharArray();
            }

            // Create Each Day and the field check boxes are loaded only when logging is enabled.
            // With logging off, the field boxes keep their current state and the controls are
            // disabled.
            if (((MainWindow)(Application.Current.MainWindow)).m_Devmode.logEnabled)
            {
                chkCreateNewLog.IsChecked = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.createEachDay;
                EnableJobLog(true);
                ParseJobLog(((MainWindow)(Application.Current.MainWindow)).m_Devmode.logFormat, pSeparator[0]);
            }
            else
                EnableJobLog(false);

            // The snapshot is taken after all controls are filled, so the loaded values count as
            // unchanged.
            GetPageValues();
            // On the first fill bValueFilled is still false here, so this call returns at once; on
            // later fills it compares against the snapshot just taken.
            UpdateApplyBtnStatus();
            bValueFilled = true;
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - Fill_JobLog - Exit");
        }
        #endregion Public Methods
        #region Private Methods
        /// <summary>
        /// Depending on the indication of format values, sets corresponding controls 
        /// </summary>        
        void ParseJobLog(string Logformat, char szSeperator)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - ParseJobLog - Enter");
            int i = 0;
            bool bSeparator = false;
            int nLength = Logformat.Length;            
            char[] pLogformat = Logformat.ToCharArray(0, Logformat.Length);
            // The buffer is at least as long as the format, so no copy of part of the format can
            // overrun it.
            char[] pStaticText = new char[Math.Max(32, nLength)];
        while (i < nLength)
            {
                // The loop handles one token per pass and leaves i on the token's last character;
                // the step at the end of the pass then moves past that character and the following
                // separator.
                if (pLogformat[i].CompareTo('%') == 0)
                {                   
                    i++;
                    if (i < nLength)
                    {                        
                        switch (pLogformat[i])
                        {
                            case 'H':
                            case 'I':
                            case 'M':
                            case 'S':
                                chkTime.IsChecked = true;
                                // i points at the letter after '%', and adding 6 moves it to the
                                // last character of the eight-character token. For "%I:%M:%S|"
                                // starting at 0, i goes from 1 to 7, the 'S'.
                                i = i + 2 * 3;
                                break;
                            case 'A':
                            case 'B':
                            case 'Y':
                            case 'a':
                            case 'b':
                            case 'd':
                            case 'm':
                            case 'y':
                                chkDate.IsChecked = true;
                                // Date tokens are handled like time tokens: "%m/%d/%Y" at 0 leaves
                                // i on the 'Y' at 7.
                                i = i + 2 * 3;
                                break;
                            case 'P':
                                // One-letter tokens leave i on the letter itself, which is the
                                // token's last character.
                                chkIPAddress.IsChecked = true;
                                break;
                            case 'Z':
                                chkJobID.IsChecked = true;
                                break;
                            case 'D':   // magnetic 
                                i++;         // skip over D
                                // A format that ends right after "%D" sets no track.
                                if (i >= nLength)
                                    break;

                                switch (pLogformat[i])
                                {
                                    case '1':
                                        chkMagTrack1.IsChecked = true;
                                        break;

                                    case '2':
                                        chkMagTrack2.IsChecked = true;
                                        break;

                                    case '3':
                                        chkMagtrack3.IsChecked = true;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case 'U':
                                chkUserName.IsChecked = true;
                                break;
                            case 'T':
                                {
                                    chkStaticText.IsChecked = true;
                                    // The static text runs from just after the 'T' to the next
                                    // separator or the end. For "%TABC|" at 0, nPos goes from 2 to
                                    // 5, the text is "ABC", and i becomes 4, the 'C'.
                                    int nPos = i + 1;
                                    int nIndex = 0;
                                    while (nPos < nLength && pLogformat[nPos] != szSeperator)
                                    {
                                        pStaticText[nIndex] = pLogformat[nPos];
                                        nPos++;
                                        nIndex++;
                                    }
                                    TxtStaticText.Text = new string(pStaticText, 0, nIndex);
                                    i = nPos - 1; //nPos points the last char of static text so decrementing i 
                                }
                                break;
                            case 's':
                                chkSerialNo.IsChecked = true;
                                break;
                        }
                    }
                }
                // handle Separator
                else
                {
                    // Handles a position that does not start with '%'. Array.IndexOf searches the
                    // whole format from its start, not from i, so it finds the first separator in
                    // the string.
                    int nIndex = Array.IndexOf(pLogformat, szSeperator);
                    if (nIndex >= 0)
                    {
                        int nDiff = nIndex - i;
                        // A run longer than one character before that separator is copied into
                        // pStaticText and marks static text as present, unless a static text was
                        // already found.
                        if (nDiff > 1 && chkStaticText.IsChecked == false)  // Non-ZM item
                        {
                            Array.Copy(pLogformat, i, pStaticText, 0, nDiff);
                            chkStaticText.IsChecked = true;
                            i += nDiff - 2;
                        }
                        else
                            i--;  //accounting for the i++ below                        
                    }
                }
                // On the first pass the character right after the first token is read as the
                // separator and replaces the one passed in. Every later pass steps over the
                // token's last character and a single separator character, so a one-character
                // separator is assumed. Example: "%m/%d/%Y|%s|%Z" sets Date (i to 7, separator
                // read at 8, i to 9), then Serial (i from 10 to 12), then Job ID (i from 13 to
                // 15), which ends the loop.
                if (!bSeparator) // always starts by then the 2nd time should be separator
                {
                    i++;
                    if (i < nLength)
                        szSeperator = pLogformat[i];
                    i++;
                    bSeparator = true;
                }
                else
                    i += 2;
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - ParseJobLog - Exit");

        }

      
        /// <summary>
        /// Saves the value of Job Logging controls in devmode object and ends out for saveJobLog in xml file
        /// </summary>        
        bool SaveJobLog()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - SaveJobLog - Enter");
            string strFormat = "";
            // The file name, separator and format are checked and rebuilt only when logging is on;
            // otherwise the log name and format are cleared.
            if (chkJobLogging.IsChecked == true)
            {               
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.createEachDay =  (chkCreateNewLog.IsChecked == true);
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.logFileName = TxtFilename.Text;
                // The name is stored in m_Devmode first and then checked from there. An empty name
                // shows an error, focuses the box, sets bErrMsg and stops the save.
                if (((MainWindow)(Application.Current.MainWindow)).m_Devmode.logFileName.Length == 0)
                {
                    MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_ENTER_VALID_FILENAME, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    TxtFilename.Focus();
                    bErrMsg = true;
                    return false;
                }
                char[] cFileName = (((MainWindow)(Application.Current.MainWindow)).m_Devmode.logFileName).ToCharArray();
                for (int i = 0; i < ((MainWindow)(Application.Current.MainWindow)).m_Devmode.logFileName.Length; i++)
                {
                    // A name containing any of these path or wildcard characters is rejected in
                    // the same way as an empty one.
                    if (cFileName[i] == ':' || cFileName[i] == '\\' || cFileName[i] == '?' || cFileName[i] == '/' || cFileName[i] == '<' || cFileName[i] == '>' || cFileName[i] == '*' || cFileName[i] == '|')
                    {
                        MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_ENTER_VALID_FILENAME, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                        TxtFilename.Focus();
                        bErrMsg = true;
                        return false;
                    }
                }
                // This branch is reached only when logging is checked, so logEnabled is stored as
                // true here.
                if (chkJobLogging.IsChecked == true)
                    ((MainWindow)(Application.Current.MainWindow)).m_Devmode.logEnabled = true;
                else
                    ((MainWindow)(Application.Current.MainWindow)).m_Devmode.logEnabled = false;
                
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.separatorChar = TxtSeparator.Text; 
                string Seperator = "";
                // An empty separator falls back to "|", in both m_Devmode and the separator box.
                if (((MainWindow)(Application.Current.MainWindow)).m_Devmode.separatorChar.Length > 0)
                    Seperator = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.separatorChar;
                else
                {
                    Seperator = "|";
                    TxtSeparator.Text = "|";
                }
                // Tokens are appended in a fixed order, and each one except Job ID is followed by
                // the separator. For example, Date, Serial No and Job ID with "|" give
                // "%m/%d/%Y|%s|%Z".
                if (chkDate.IsChecked == true)
                {
                    strFormat = DATE_FORMAT;
                    strFormat += Seperator;
                }
                if (chkTime.IsChecked == true)
                {
                    strFormat += TIME_FORMAT;
                    strFormat += Seperator;
                }
                if (chkSerialNo.IsChecked == true)
                {
                    strFormat += SERIAL_NUM_FORMAT;
                    strFormat += Seperator;
                }
                // Static text is written as "%T" followed by the raw text and the separator; for
                // example, "ABC" gives "%TABC|".
                if (chkStaticText.IsChecked == true)
                {
                    strFormat += STATIC_TEXT_FORMAT;
                    strFormat += TxtStaticText.Text;
                    strFormat += Seperator;
                }
                if (chkIPAddress.IsChecked == true)
                {
                    strFormat += IP_ADDR_FORMAT;
                    strFormat += Seperator;
                }
                if (chkMagTrack1.IsChecked == true)
                {
                    strFormat += MAG1_FORMAT;
                    strFormat += Seperator;
                }
                if (chkMagTrack2.IsChecked == true)
                {
                    strFormat += MAG2_FORMAT;
                    strFormat += Seperator;
                }
                if (chkMagtrack3.IsChecked == true)
                {
                    strFormat += MAG3_FORMAT;
                    strFormat += Seperator;
                }
                if (chkUserName.IsChecked == true)
                {
                    strFormat += USERNAME_FORMAT;
                    strFormat += Seperator;
                }
                if (chkJobID.IsChecked == true)
                {
                    strFormat += ZMJJOBID_FORMAT;
                }
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.logFormat = strFormat;
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.separatorChar = Seperator;
            }
            else
            {
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.logEnabled = false;
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.logFileName = "";
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.logFormat = "";
            }

            // The folder is saved through the driver whether logging is on or off. An empty folder
            // stops the save before the XML is written, although m_Devmode may already have been
            // changed above.
            if (TxtFilePath.Text.Length > 0)
            {
                JaguarInvoke.SaveJobLogPath(((App)Application.Current).PrinterName, TxtFilePath.Text);                
            }
            else
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_SELECT_VALID_FOLDERPATH, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                TxtFilePath.Focus();
                bErrMsg = true;
                return false;            
            }
            XMLParser.DevModeParser Parser = new XMLParser.DevModeParser();
            
            // The settings file is ALLUSERSPROFILE\ZC Printer Drivers\Config\<full
            // name>_<serial>_<IP address>.xml, one per printer.
            string strPath = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";
            // m_Devmode is passed by reference to the parser, which writes it to the file. Only
            // the message differs between success and failure.
            if (Parser.SaveDevmodeXML(strPath, ref ((MainWindow)(Application.Current.MainWindow)).m_Devmode))
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_JOBLOG_SETTINGS_SAVE_SUCCESS, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_JOBLOG_SETTINGS_SAVE_FAILED, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - SaveJobLog - Exit");
            // Returns true once the XML write has been attempted, whether it succeeded or not.
            // False comes only from the input checks, which also set bErrMsg.
            return true;
        }
        #endregion Private Methods
        #region Event Handlers
        /// <summary>
        /// Save the values on all controls of JobLogging and updates struct for future comparison.
        /// </summary>        
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - btnApply_Click - Enter");
            // A rejected save leaves Apply enabled and the old snapshot in place, so the form
            // still counts as changed.
            if(SaveJobLog())
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - btnApply_Click - Exit");
                ((App)Application.Current).ApplySettings();
                // After a successful save the applied values become the new snapshot, so the form
                // counts as unchanged.
                GetPageValues();
                btnApply.IsEnabled = false;
            }
        }
        /// <summary>
        /// Enables and Disables Controls when JobLogging check box state changes.
        /// </summary>        
        
        private void chkJobLogging_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - chkJobLogging_Click - Enter");
            // Only the controls' enabled state changes here. The field check boxes keep their
            // values, so turning logging back on restores them.
            if (chkJobLogging.IsChecked == true)
                EnableJobLog(true);
            else
                EnableJobLog(false);
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - chkJobLogging_Click - Exit");
        }
        /// <summary>
        /// Gives a message to delete job logging files.
        /// </summary>        
        
        private void btnDeleteAllLogs_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - btnDeleteAllLogs_Click - Enter");
            string strLogFilePath = TxtFilePath.Text;
            // Nothing happens without a folder; the user is asked to confirm before any file is
            // deleted.
            if (string.IsNullOrEmpty(strLogFilePath))
                return;
            if (MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_DELETE_LOGFILES_ASK, ((App)Application.Current).PrinterName, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.No)
                return;
            string[] logfiles;
            try
            {
                // Only files directly in the folder are listed. A missing or unreadable folder
                // shows the exception text and stops.
                logfiles = Directory.GetFiles(strLogFilePath, "*.*");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            foreach (string FileName in logfiles)
            {
                try
                {
                    // Takes the file name after the last backslash, which is used only for the
                    // exclusion check below.
                    int pos = FileName.LastIndexOf('\\');
                    string strTempFileName;
                    if (pos >= 0)
                        strTempFileName = FileName.Substring(pos + 1);
                    else
                        strTempFileName = FileName;
                    // The ".log" or ".xml" test is a substring match on the full path, so any path
                    // containing those strings qualifies. The three excluded names must match
                    // exactly, including case.
                    if (FileName.Contains(".log") || (FileName.Contains(".xml")))
                    {
                        if (!strTempFileName.Equals("ZXP.log") && !strTempFileName.Equals("ZXPDrv.log") && !strTempFileName.Equals("ZXPUI.log"))
                            File.Delete(FileName);
                    }
                }
                catch (Exception ex)
                {
                    // A file that cannot be deleted shows its error and the loop moves on; the
                    // success message is still shown at the end.
                    MessageBox.Show(ex.Message, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_DELETE_LOGFILES_SUCCESS, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - btnDeleteAllLogs_Click - Exit");
        }     
        /// <summary>
        /// Enables and Disables Static Text as per check status change
        /// </summary>        
        
        private void chkStaticText_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - chkStaticText_Click - Enter");
            if (chkStaticText.IsChecked == true)
                TxtStaticText.IsEnabled = true;
            else
                TxtStaticText.IsEnabled = false;
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - chkStaticText_Click - Exit");
        }
        /// <summary>
        /// Depending on check status of Create New Log
        /// either enable or disables job log control's Filename control
        /// </summary>        
        
        private void chkCreateNewLog_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - chkCreateNewLog_Click - Enter");
            if (chkCreateNewLog.IsChecked == true)
            {
                TxtFilename.IsEnabled = false;
                // Daily logs use the fixed name "ZCLog". Setting the text raises
                // TxtFilename_TextChanged, so the Apply state is also updated there.
                TxtFilename.Text = "ZCLog";
            }
            else
            {
                TxtFilename.IsEnabled = true;
                // Unchecking clears the name, so the user must enter one before SaveJobLog accepts
                // the form.
                TxtFilename.Text = "";
            }
            UpdateApplyBtnStatus(); 
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - chkCreateNewLog_Click - Exit");
        }


        /// <summary>
        /// Asks to apply pending changes, then closes the Advanced Settings Window.
        /// </summary>        
        
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The window stays open when the user agreed to apply but the save was rejected.
            if (!NotifyChanges())
                return;
            ((MainWindow)Application.Current.MainWindow).Close();
        }
        

        /// <summary>
        /// Resets all the Job logging settings Controls to default values.
        /// </summary>        
        
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            // Only the controls are reset; nothing is saved until Apply is pressed.
            chkJobLogging.IsChecked = false;
            chkCreateNewLog.IsChecked = false;            

            // The folder is reset to the same default as in Fill_JobLog and is created if it does
            // not exist.
            string RegPath = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\" + ((MainWindow)(Application.Current.MainWindow)).PrinterModel + "\\Log";
            if (!System.IO.Directory.Exists(RegPath))
                System.IO.Directory.CreateDirectory(RegPath);

            TxtFilePath.Text = RegPath;

            // These text assignments raise TextChanged, which updates Apply. Setting IsChecked in
            // code does not raise Click, so the check box resets reach the Apply state only
            // through those text changes.
            TxtSeparator.Text = "|";
            TxtFilename.Text = "";
            TxtStaticText.Text = "";
            chkDate.IsChecked = false;
            chkTime.IsChecked = false;
            chkIPAddress.IsChecked = false;
            chkJobID.IsChecked = false;
            chkSerialNo.IsChecked = false;
            chkStaticText.IsChecked = false;
            chkUserName.IsChecked = false;            
            chkMagTrack1.IsChecked = false;
            chkMagTrack2.IsChecked = false;
            chkMagtrack3.IsChecked = false;
            // Disables the logging controls to match the unchecked Job Logging box.
            EnableJobLog(false);
        }

        //Folder Browser dialog for FilePath
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog FolderDialog = new System.Windows.Forms.FolderBrowserDialog();
            // Uses the Windows Forms folder dialog; cancelling leaves the current folder
            // unchanged.
            if (FolderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                TxtFilePath.Text = FolderDialog.SelectedPath;
            }
        }
 
        #endregion //Event Handlers

        /// <summary>
        /// Each text or check box handler below only refreshes the Apply state against the
        /// snapshot.
        /// </summary>
        private void TxtFilePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void TxtFilename_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void TxtSeparator_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkDate_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkMagTrack1_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkTime_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkMagTrack2_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkSerialNo_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkMagtrack3_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void TxtStaticText_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkUserName_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkIPAddress_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkJobID_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        #region Notify Changes
        /// <summary>
        /// Check whether Job logging settings values are changed, if yes - apply the settings
        /// </summary>        
        public bool NotifyChanges()
        {
            // The method returns true unless the user chose to apply and the save was rejected.
            bool bRetVal = true;
            bErrMsg = false;
            // An enabled Apply button is the only sign of unsaved changes that this method checks.
            if (btnApply.IsEnabled)
            {
                if (MessageBox.Show(AdvancedSettings.Properties.Resources.IDS_MSG_APPLY_CHANGES_ASK, ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                {
                    // Runs the same path as pressing Apply; SaveJobLog sets bErrMsg if it rejects
                    // the input.
                    btnApply_Click(this, null);
                    if (bErrMsg)
                        bRetVal = false;
                }
                else
                {
                    // Choosing Cancel drops the pending changes by disabling Apply, and the caller
                    // goes on, for example by closing the window.
                    btnApply.IsEnabled = false;
                }
            }
            return bRetVal;
        }
        #endregion Notify Changes
    }
}
