/*
 * A WPF settings page that loads, edits and saves a printer's job-log options: whether logging is
 * on, the log folder, the file name, the separator and which fields each log line contains.
 * Fill_JobLog reads the stored settings from the main window's m_Devmode and the saved job-log
 * path, then decodes the stored format string with ParseJobLog to tick the matching checkboxes.
 * GetPageValues then takes a snapshot of the controls into PageControls. Every later edit calls
 * UpdateApplyBtnStatus, which enables Apply only while some control differs from that snapshot.
 * SaveJobLog rebuilds the format string from the checkboxes, writes it into m_Devmode, saves the
 * folder path and writes the devmode to a per-printer XML file; Apply and NotifyChanges both go
 * through it.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using AdvancedSettings.Communication;
using System.Windows;
using System.Windows.Controls;
using XMLParser;
using System.Windows.Interop;


namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for JobLogging.xaml
    /// </summary>
    public partial class JobLogging : System.Windows.Controls.Page
    {
        /// <summary>
        /// Baseline copy of every control value, filled by GetPageValues. UpdateApplyBtnStatus
        /// compares the live controls against it, so it must be refreshed after each load and each
        /// successful apply.
        /// </summary>
        JobLogControls PageControls;

        /// <summary>
        /// Stays false until Fill_JobLog has finished. Until then UpdateApplyBtnStatus returns at
        /// once, so the TextChanged and Click events raised while the page is being filled cannot
        /// enable Apply.
        /// </summary>
        private bool bValueFilled;
        /// <summary>
        /// Set by SaveJobLog whenever a validation message is shown. NotifyChanges clears it and
        /// reads it after calling btnApply_Click, to learn whether the save was refused.
        /// </summary>
        private bool bErrMsg;

        /// <summary>
        /// Tokens that SaveJobLog writes into the log format. ParseJobLog skips six characters
        /// after the letter that follows '%', which for this token and for DATE_FORMAT leaves the
        /// index on the token's last character.
        /// </summary>
        private const string TIME_FORMAT = "%I:%M:%S";
        private const string DATE_FORMAT = "%m/%d/%Y";
        private const string SERIAL_NUM_FORMAT = "%s";
        private const string IP_ADDR_FORMAT = "%P";
        private const string MAG1_FORMAT = "%D1";
        private const string MAG2_FORMAT = "%D2";
        private const string MAG3_FORMAT = "%D3";
        private const string USERNAME_FORMAT = "%U";
        private const string ZMJJOBID_FORMAT = "%Z";
        /// <summary>
        /// ParseJobLog treats the text after this token, up to the next separator, as the static
        /// text, so a static text that contains the separator is cut short when the page is
        /// reloaded.
        /// </summary>
        private const string STATIC_TEXT_FORMAT = "%T";//special
        /// <summary>
        /// Used when the stored or typed separator is empty.
        /// </summary>
        private const char DEFAULT_SEP_CHAR = '|';
        public JobLogging()
        {
            // The snapshot taken here holds only the XAML defaults; Fill_JobLog takes it again
            // once the stored values are in place.
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - Constructor - Enter");
            InitializeComponent();

            // Runs before btnApply is disabled below; bValueFilled is still false, so none of the
            // handlers can re-enable Apply at this stage.
            GetPageValues();

            // Disable Apply button
            btnApply.IsEnabled = false;

            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - Constructor - Exit");
        }

        /// <summary>
        /// This method enable/disable job log content
        /// </summary>
        /// <param name="bEnable"></param>
        public void EnableJobLog(bool bEnable)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - EnableJobLog - Enter");

            // The file name box is handled apart from the others: while "create new log" is
            // checked it stays disabled whatever bEnable is, because that option supplies its own
            // file name.
            gpLogContents.IsEnabled = bEnable;

            if (chkCreateNewLog.IsChecked == true)
            {
                TxtFilename.IsEnabled = false;
            }
            else
            {
                TxtFilename.IsEnabled = bEnable;
            }

            TxtSeparator.IsEnabled = bEnable;
            chkCreateNewLog.IsEnabled = bEnable;
            btnDeleteAllLogs.IsEnabled = bEnable;

            btnBrowse.IsEnabled = bEnable;
            TxtFilePath.IsEnabled = bEnable;

            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - EnableJobLog - Exit");
        }

        /// <summary>
        /// This method updates page's memberdata with the checkbox status on canvas
        /// </summary>
        public void GetPageValues()
        {
            // Each "== true ? true : false" maps an unchecked or indeterminate (null) checkbox to
            // false.
            PageControls.JobLog = chkJobLogging.IsChecked == true ? true : false;
            PageControls.LogFolder = TxtFilePath.Text;
            PageControls.CreateNewLog = chkCreateNewLog.IsChecked == true ? true : false;
            PageControls.LogFileName = TxtFilename.Text;
            PageControls.Seperator = TxtSeparator.Text;
            PageControls.Date = chkDate.IsChecked == true ? true : false;
            PageControls.Time = chkTime.IsChecked == true ? true : false;
            PageControls.SerialNo = chkSerialNo.IsChecked == true ? true : false;
            PageControls.StaticText = chkStaticText.IsChecked == true ? true : false;
            PageControls.StaticData = TxtStaticText.Text;
            PageControls.IPAddress = chkIPAddress.IsChecked == true ? true : false;
            PageControls.MagTrack1 = chkMagTrack1.IsChecked == true ? true : false;
            PageControls.MagTrack2 = chkMagTrack2.IsChecked == true ? true : false;
            PageControls.MagTrack3 = chkMagtrack3.IsChecked == true ? true : false;
            PageControls.UserName = chkUserName.IsChecked == true ? true : false;
            PageControls.JobID = chkJobID.IsChecked == true ? true : false;
        }

        /// <summary>
        /// This method updates apply button's state based on any change happened on canvas's checkboxes
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            // The result is true only when at least one control differs from the snapshot, so
            // undoing an edit disables Apply again. For example, checking Date and then unchecking
            // it leaves every value equal to PageControls, and the button turns off.
            bool bStatus = false;

            // This guard is what keeps Apply off while Fill_JobLog is still loading values.
            if (!bValueFilled)
            {
                return;
            }

            // Must list every field that GetPageValues copies; a control missing here would never
            // enable Apply.
            if (PageControls.JobLog != chkJobLogging.IsChecked || PageControls.LogFolder != TxtFilePath.Text ||
               PageControls.CreateNewLog != chkCreateNewLog.IsChecked || PageControls.LogFileName != TxtFilename.Text ||
               PageControls.Seperator != TxtSeparator.Text || PageControls.Date != chkDate.IsChecked ||
               PageControls.Time != chkTime.IsChecked || PageControls.SerialNo != chkSerialNo.IsChecked ||
               PageControls.StaticText != chkStaticText.IsChecked || PageControls.StaticData != TxtStaticText.Text ||
               PageControls.IPAddress != chkIPAddress.IsChecked || PageControls.MagTrack1 != chkMagTrack1.IsChecked ||
               PageControls.MagTrack2 != chkMagTrack2.IsChecked || PageControls.MagTrack3 != chkMagtrack3.IsChecked ||
               PageControls.UserName != chkUserName.IsChecked || PageControls.JobID != chkJobID.IsChecked)
            {
                   bStatus = true;
            }

            btnApply.IsEnabled = bStatus;
        }
    
        public void Fill_JobLog()
        {
            // Loads the page from the stored settings. The order matters: the path and text boxes
            // come first, then EnableJobLog and ParseJobLog, then the snapshot, and bValueFilled
            // is set last.
            string szPrinterModel = "";
            StringBuilder szFilePath = new StringBuilder(1024);
            string szLogPath = "";

            //Get the Printer Model Name to create subfolder
            if ((System.Windows.Application.Current.MainWindow as MainWindow).PrinterModel == null || 
                 (System.Windows.Application.Current.MainWindow as MainWindow).PrinterModel.Length == 0)
            {
                (System.Windows.Application.Current.MainWindow as MainWindow).oInterface.GetPrinterModel(ref szPrinterModel);

                (System.Windows.Application.Current.MainWindow as MainWindow).PrinterModel = szPrinterModel;
            }

            // The native call fills a caller-supplied buffer of at most 1024 characters with the
            // stored log folder for this printer name.
            StringBuilder szPath = new StringBuilder(1024);
            JaguarInvoke.GetJobLogPath(((App) System.Windows.Application.Current).PrinterName,
                szPath, 1024);

            szLogPath = szPath.ToString();

            // If no path is stored, the fallback is %ALLUSERSPROFILE%\<printer model>\Log, created
            // if missing. This is why the printer model is fetched above when the main window does
            // not have it yet.
            if (szLogPath.Length > 0)
            {
                TxtFilePath.Text = szLogPath;
            }
            else
            {
                //Show Debug Message
                JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - Fill_JobLog - Enter");
                
                //get dirctory struct
                String home1 = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
                String szDir = home1 + "\\" + (System.Windows.Application.Current.MainWindow as MainWindow).PrinterModel + "\\Log";
                if (!Directory.Exists(szDir))
                {
                    Directory.CreateDirectory(szDir);
                }
                TxtFilePath.Text = szDir;
            }

            chkJobLogging.IsChecked = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logEnabled;

            // This uses the checkbox state from before the stored createEachDay value is applied
            // further down; EnableJobLog, called afterwards, sets the file name box again.
            if (chkCreateNewLog.IsChecked == true)
            {
                TxtFilename.IsEnabled = false;
            }
            else
            {
                TxtFilename.IsEnabled = true;
            }

            TxtFilename.Text = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logFileName;
            TxtSeparator.Text = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.separatorChar;
            // Only element 0 is passed to ParseJobLog. When the stored separator is empty it
            // becomes '|'; otherwise it is the first character of the stored separator, so any
            // further characters are ignored here.
            char[] szSeperator = new char[2];
            if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.separatorChar == null ||
                    (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.separatorChar.Length == 0)
            {
                szSeperator[0] = DEFAULT_SEP_CHAR;
            }
            else
            {
                szSeperator = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.separatorChar.ToCharArray();
            }

            // The "create new log" flag and the field checkboxes are loaded only when logging is
            // enabled; otherwise they keep their current state and the whole group is disabled.
            if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logEnabled)
            {
                chkCreateNewLog.IsChecked = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.createEachDay;
                EnableJobLog(true);

                // ParseJobLog only ever sets checkboxes to true. Any box not named in the format
                // keeps whatever state it already had.
                ParseJobLog((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logFormat, szSeperator[0]);
            }
            else
            {
                EnableJobLog(false);
            }

            // Takes the baseline from the loaded values. UpdateApplyBtnStatus still returns early
            // here because bValueFilled is set only on the next line.
            GetPageValues();
            UpdateApplyBtnStatus();

            bValueFilled = true;

            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - Fill_JobLog - Exit");
        }

        /// <summary>
        /// This method parses custom log format
        /// </summary>
        /// <param name="Logformat"></param>
        /// <param name="szSeperator"></param>
        private void ParseJobLog(string Logformat, char szSeperator)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - ParseJobLog - Enter");
            // Walks the format string token by token. On each pass i ends on the token's last
            // character; the step at the bottom of the loop then adds 2 to jump over the separator
            // that follows, to the next '%'. Worked trace for "%m/%d/%Y|%s|": '%' at 0, date at 1,
            // plus 6 gives 7 (the 'Y'); the first-pass step goes to 9 ('%'); 's' at 10; plus 2
            // gives 12, which ends the loop.
            int i = 0;
            // On the first pass the separator is taken from the format string itself, so the
            // separator stored in the settings is used only when the very first token is %T.
            bool bIsSepFound = false;

            int nLength = Logformat.Length;
            char[] szLogContents = Logformat.ToCharArray(0, Logformat.Length);

            // Scratch buffer as long as the whole format, so static text of any length fits.
            char[] szStaticText = new char[nLength];
            while (i < nLength)
            {
                if (szLogContents[i].CompareTo('%') == 0)
                {
                    i++;
                    if (i < nLength)
                    {
                        switch (szLogContents[i])
                        {
                            case 'T': //Static Text;
                                chkStaticText.IsChecked = true;
                                // Copies the characters after "%T" up to the next separator or the
                                // end of the string. i is then left on the last copied character,
                                // so the loop step lands after the separator.
                                int j = i + 1, k = 0;
                                while ((j < nLength) && (szLogContents[j] != szSeperator))
                                {
                                    szStaticText[k] = szLogContents[j];
                                    j++;
                                    k++;
                                }
                                TxtStaticText.Text = new string(szStaticText, 0, k);

                                i = j-1;
                                break;
                                
                            case 'H': //Hours tab
                            case 'I': //Hours in 12 hour format
                            case 'M': //Minutes
                            case 'S': //Seconds
                                chkTime.IsChecked = true;
                                // With "%I:%M:%S", i moves from the 'I' to the final 'S'. Any
                                // other letter in this group is treated as if it began the same
                                // eight-character time token.
                                i += 6;
                                break;

                            case 'a': //Abbreviated Weakday Name tab
                            case 'A': //Full Weakday Name tab
                            case 'b': //Abbreviated Month Name tab
                            case 'B': //Full Month Name tab
                            case 'd': //Day of the month(2 digits)tab
                            case 'Y': //Year in 4 digit format tab
                            case 'm': //Month in 2 digit format (range 01-to-12)tab
                            case 'y': //Year in 2 digit format tab
                                chkDate.IsChecked = true;
                                // With "%m/%d/%Y", i moves from the 'm' to the final 'Y', just
                                // before the separator.
                                i += 6;
                                break;

                            case 's': //Serial Number
                                chkSerialNo.IsChecked = true;
                                break;

                            case 'P': //IP Address
                                chkIPAddress.IsChecked = true;
                                break;

                            case 'Z': //JOBID
                                chkJobID.IsChecked = true;
                                break;

                            case 'D'://Track1 or Track2 mag data
                                // Reads the digit after 'D' to pick the track; a 'D' at the very
                                // end of the string, or any digit other than 1 to 3, sets nothing.
                                i++;
                                if (i >= nLength)
                                    break;

                                if ('1' == szLogContents[i])
                                {
                                    chkMagTrack1.IsChecked = true;
                                }
                                else if ('2' == szLogContents[i])
                                {
                                    chkMagTrack2.IsChecked = true;
                                }
                                else if ('3' == szLogContents[i])
                                {
                                    chkMagtrack3.IsChecked = true;
                                }
                                break;

                            case 'U':
                                chkUserName.IsChecked = true;
                                break;

                            default:
                                break;

                        }
                    }
                }
                else
                {
                    int nIndex = 0, nNonSeperatorLen = 0;
                    // Handles a character that is not '%'. IndexOf searches the whole array from
                    // index 0, not from i, so nIndex is the first separator anywhere in the
                    // format.
                    nIndex = Array.IndexOf(szLogContents, szSeperator);
                    if (nIndex >= 0)
                    {
                        nNonSeperatorLen = nIndex - i;
                        // A run longer than one character ahead of that separator is copied into
                        // the scratch buffer and the static-text box is checked, but TxtStaticText
                        // itself is not filled here. The adjustment leaves i two characters before
                        // the separator, so the bottom step reaches it.
                        if (nNonSeperatorLen > 1 && chkStaticText.IsChecked == false)
                        {
                            Array.Copy(szLogContents, i, szStaticText, 0, nNonSeperatorLen);

                            chkStaticText.IsChecked = true;
                            i += nNonSeperatorLen;
                            i -= 2;
                        }
                        else
                        {
                            // Offsets the bottom step, so a lone character advances i by one on
                            // the later passes.
                            i--;
                        }
                    }

                }

                // The first pass reads the separator from the character right after the first
                // token. Every later pass assumes one separator character between tokens.
                if (!bIsSepFound)
                {
                    i++;
                    if (i < nLength)
                    {
                        szSeperator = szLogContents[i];//it will be are plus 1
                    }
                    i++;

                    bIsSepFound = true;
                }
                else
                {
                    i += 2;
                }
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - ParseJobLog - Exit");
        }

        /// <summary>
        /// Returns false, with bErrMsg set and focus moved to the offending box, when the file name
        /// or folder is rejected. It returns true once the XML save has been attempted, even if
        /// that save failed.
        /// </summary>
        private bool SaveJobLog()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - SaveJobLog - Enter");
            string szFormat = "";
            
            // When logging is off the format and file name are cleared, but the folder check and
            // the XML save below still run.
            if (chkJobLogging.IsChecked == true)
            {
                (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.createEachDay = (chkCreateNewLog.IsChecked == true) ? true : false;

                //check the logfilename contains wild char
                (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logFileName = TxtFilename.Text;
                // createEachDay and logFileName are already written into m_Devmode before this
                // check, so a rejected name is left in the devmode when false is returned.
                if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logFileName.Length == 0)
                {
                    //show error mesage
                    System.Windows.MessageBox.Show("Please enter a valid filename",
                        ((App)System.Windows.Application.Current).PrinterName,
                        MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    TxtFilename.Focus();

                    bErrMsg = true;

                    return false;
                }
                // Rejects names containing any of : \ ? / < > * or |.
                char[] szFileName = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logFileName.ToCharArray();
                for (int i = 0; i < (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logFileName.Length; i++)
                {
                    if ((szFileName[i] == ':') || (szFileName[i] == '\\') || (szFileName[i] == '?') ||
                        (szFileName[i] == '/') || (szFileName[i] == '<') || (szFileName[i] == '>') ||
                        (szFileName[i] == '*') || (szFileName[i] == '|'))
                    {
                        //show error message
                        System.Windows.MessageBox.Show("Please enter a valid filename.",
                            ((App)System.Windows.Application.Current).PrinterName,
                            MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        TxtFilename.Focus();

                        bErrMsg = true;

                        return false;
                    }
                }

                //logEnabled
                if (chkJobLogging.IsChecked == true)
                {
                    (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logEnabled = true;
                }
                else
                {
                    (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logEnabled = false;
                }

                (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.separatorChar = TxtSeparator.Text;
                // The whole separator text is saved and placed between fields, while Fill_JobLog
                // and ParseJobLog read back only its first character.
                string szSeperator = "";
                // An empty separator is replaced by '|' both in the format and in the box. Writing
                // the box raises TextChanged, which calls UpdateApplyBtnStatus.
                if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.separatorChar.Length > 0)
                {
                    szSeperator = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.separatorChar;
                }
                else
                {
                    szSeperator = DEFAULT_SEP_CHAR.ToString(); 
                    TxtSeparator.Text = DEFAULT_SEP_CHAR.ToString(); 
                }

                // Fields are always added in this fixed order, each followed by the separator.
                // Date, serial number and job ID with '|' give "%m/%d/%Y|%s|%Z".
                if (chkDate.IsChecked == true)
                {
                    szFormat = DATE_FORMAT;
                    szFormat += szSeperator;
                }

                if (chkTime.IsChecked == true)
                {
                    szFormat += TIME_FORMAT;
                    szFormat += szSeperator;
                }

                if (chkSerialNo.IsChecked == true)
                {
                    szFormat += SERIAL_NUM_FORMAT;
                    szFormat += szSeperator;
                }

                // The static text goes directly after "%T" with no separator, matching how
                // ParseJobLog reads it back.
                if (chkStaticText.IsChecked == true)
                {
                    szFormat += STATIC_TEXT_FORMAT;
                    szFormat += TxtStaticText.Text;
                    szFormat += szSeperator;
                }

                if (chkIPAddress.IsChecked == true)
                {
                    szFormat += IP_ADDR_FORMAT;
                    szFormat += szSeperator;
                }

                if (chkMagTrack1.IsChecked == true)
                {
                    szFormat += MAG1_FORMAT;
                    szFormat += szSeperator;
                }

                if (chkMagTrack2.IsChecked == true)
                {
                    szFormat += MAG2_FORMAT;
                    szFormat += szSeperator;
                }

                if (chkMagtrack3.IsChecked == true)
                {
                    szFormat += MAG3_FORMAT;
                    szFormat += szSeperator;
                }

                if (chkUserName.IsChecked == true)
                {
                    szFormat += USERNAME_FORMAT;
                    szFormat += szSeperator;
                }
                
                // The job ID is the only field written without a trailing separator.
                if (chkJobID.IsChecked == true)
                {
                    szFormat += ZMJJOBID_FORMAT;
                }

                (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logFormat = szFormat;
                (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.separatorChar = szSeperator;
            }
            else
            {
                (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logEnabled = false;
                (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logFileName = "";
                (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.logFormat = "";
            }

            // The folder is stored through the native call before the XML is written, whether
            // logging is enabled or not. An empty folder stops the save after the devmode has
            // already been changed.
            if (TxtFilePath.Text.Length > 0)
            {
                JaguarInvoke.SaveJobLogPath(((App)System.Windows.Application.Current).PrinterName,
                    TxtFilePath.Text);
            }
            else
            {
                //show error mesage
                System.Windows.MessageBox.Show("Please select a valid folder path.",
                    ((App)System.Windows.Application.Current).PrinterName,
                    MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                TxtFilePath.Focus();

                bErrMsg = true;

                return false;
            }

            DevModeParser xmlParser = new DevModeParser();
            // The settings file is per printer: under ALLUSERSPROFILE, with a name built from the
            // printer's full name, serial number and IP address.
            string fileName = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" +
                ((App)System.Windows.Application.Current).PrinterFullname + "_" +
                ((App)System.Windows.Application.Current).PrinterSerialNo + "_" +
                ((App)System.Windows.Application.Current).PrinterIPAddress + ".xml";

            // The devmode is passed by ref, so the parser may update m_Devmode in place.
            if (xmlParser.SaveDevmodeXML(fileName, ref (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode))
            {
                //show the succeed message
                System.Windows.MessageBox.Show("Job Log settings have been saved successfully", ((App)System.Windows.Application.Current).PrinterName,
                             MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
            else
            {
                //show the failed message
                System.Windows.MessageBox.Show("Failed to save Job Log settings", ((App)System.Windows.Application.Current).PrinterName,
                             MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }

            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - SaveJobLog - Exit");
            // Reached after both the success and the failure message, so callers treat a failed
            // XML write as a completed save.
            return true;
        }

        /// <summary>
        /// Applies the settings and retakes the baseline only when SaveJobLog returns true. On a
        /// validation failure Apply stays enabled, so the user can correct the value and retry.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - btnApply_Click - Enter");
            //save page data
            if (SaveJobLog())
            {
                JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - btnApply_Click - Exit");
                ((App)System.Windows.Application.Current).ApplySettings();

                //Update the Pages Values in the PageControl struct
                GetPageValues();

                // The new snapshot now matches the controls, so Apply is turned off directly.
                btnApply.IsEnabled = false;
            }
        }

        //Event-handlers on Canvas controls for update apply button state
        #region Events_on_canvas

        private void chkJobLogging_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - chkJobLogging_Click - Enter");
            // Checking or unchecking logging enables or disables the rest of the page through
            // EnableJobLog.
            if (chkJobLogging.IsChecked == true)
            {
                EnableJobLog(true);
            }
            else
            {
                EnableJobLog(false);
            }

            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - chkJobLogging_Click - Exit");
        }

        private void btnDeleteAllLogs_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - btnDeleteAllLogs_Click - Enter");

            // Works on the folder currently in the text box, which may not be saved yet.
            string szFolder = TxtFilePath.Text;

            if (string.IsNullOrEmpty(szFolder))
                return;

            if (MessageBox.Show("Do you want to delete the log files?", ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.YesNo, MessageBoxImage.Information)
                == MessageBoxResult.No)
                return;

            string[] szFileList;
            try
            {
                // A missing or unreadable folder shows the exception message and stops before
                // anything is deleted.
                szFileList = Directory.GetFiles(szFolder, "*.*");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            foreach (string szFile in szFileList)
            {
                try
                {
                    // Takes the part after the last backslash as the bare file name, which is used
                    // for the exclusion check.
                    int nPos = szFile.LastIndexOf('\\');
                    string szFileName;

                    if (nPos >= 0)
                        szFileName = szFile.Substring(nPos + 1);
                    else
                        szFileName = szFile;

                    // The ".log" and ".xml" test runs on the full path, so a folder name
                    // containing ".log" also matches. The bare name is then compared exactly
                    // against the three names listed, which are never deleted.
                    if ((szFile.Contains(".log") || szFile.Contains(".xml")))
                    {
                        // Need to exclude ZXP.log
                        // check it against a list of file name exclusions 
                        if (!((szFileName.Equals("ZXP.log")) || (szFileName.Equals("ZXPDrv.log")) || (szFileName.Equals("ZXPUI.log")))) 
                             File.Delete(szFile);   
                    }
                }
                catch (Exception ex)
                {
                    // A failed delete is reported and the loop moves on to the remaining files.
                    MessageBox.Show(ex.Message, ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // Shown after the loop even if some deletes failed.
            MessageBox.Show("Log files have been deleted successfully", ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);

            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - btnDeleteAllLogs_Click - Exit");
        }

        private void chkStaticText_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - chkStaticText_Click - Enter");
            // The static-text box can be edited only while its checkbox is ticked.
            if (chkStaticText.IsChecked == true)
            {
                TxtStaticText.IsEnabled = true;
            }
            else
            {
                TxtStaticText.IsEnabled = false;
            }

            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - chkStaticText_Click - Exit");
        }

        private void chkCreateNewLog_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - chkCreateNewLog_Click - Enter");
            // Checking the box fixes the file name to "ZCLog"; unchecking it clears the name for
            // the user to type. Both changes raise TextChanged as well.
            if (chkCreateNewLog.IsChecked == true)
            {
                TxtFilename.IsEnabled = false;
                TxtFilename.Text = "ZCLog";
            }
            else
            {
                TxtFilename.IsEnabled = true;
                TxtFilename.Text = "";
            }

            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - JobLogging - chkCreateNewLog_Click - Exit");
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // NotifyChanges returns false only when the user chose to apply and the save was
            // refused, so the window stays open for a correction.
            if (!NotifyChanges())
                return;

            //exit program
            (System.Windows.Application.Current.MainWindow as MainWindow).Close();
        }

        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            // Setting IsChecked in code raises no Click event, so Apply is refreshed here only
            // through the TextChanged handlers of the boxes whose text actually changes.
            chkJobLogging.IsChecked = false;
            chkCreateNewLog.IsChecked = false;

            // Same default folder as the fallback in Fill_JobLog, created if missing.
            String szDir = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\" + (System.Windows.Application.Current.MainWindow as MainWindow).PrinterModel + "\\Log";
            if (!Directory.Exists(szDir))
            {
                Directory.CreateDirectory(szDir);
            }

            TxtFilePath.Text = szDir;

            TxtSeparator.Text = "|";
            TxtFilename.Text = "";
            TxtStaticText.Text = "";

            chkDate.IsChecked = false;
            chkTime.IsChecked = false;
            chkIPAddress.IsChecked = false;
            chkJobID.IsChecked = false;
            chkStaticText.IsChecked = false;
            chkUserName.IsChecked = false;
            chkSerialNo.IsChecked = false;
            chkMagTrack1.IsChecked = false;
            chkMagTrack2.IsChecked = false;
            chkMagtrack3.IsChecked = false;

            // Disables the log options to match the unchecked logging box.
            EnableJobLog(false);
        }
        #endregion

        
        //Event-handlers on inner controls
        #region Inner_controls_events
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Uses the Windows Forms folder picker; a chosen path goes through
            // TxtFilePath_TextChanged and so updates Apply.
            System.Windows.Forms.FolderBrowserDialog fDiag = new System.Windows.Forms.FolderBrowserDialog();
            if (fDiag.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                TxtFilePath.Text = fDiag.SelectedPath;
            }
        }

        /// <summary>
        /// These handlers only re-evaluate Apply against the snapshot; which controls are enabled
        /// is handled by the handlers above.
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
        #endregion

        //Notify changes
        public bool NotifyChanges()
        {
            // Returns true when there was nothing to apply, when the user declined, or when the
            // apply succeeded, and false only when SaveJobLog showed a validation error.
            bool bRetVal = true;
            // Cleared first, so that only a failure during this call counts.
            bErrMsg = false;

            // Apply being enabled is the only sign of unsaved edits that this method checks.
            if (btnApply.IsEnabled == true)
            {
                //ask for apply
                if (MessageBox.Show("Do you want to apply the changes?", ((App)System.Windows.Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning)
                    == MessageBoxResult.OK)
                {
                    // The null event arguments are never read by btnApply_Click.
                    btnApply_Click(this, null);

                    // SaveJobLog sets bErrMsg on every path that returns false, and those are the
                    // only paths on which it leaves Apply enabled.
                    if (bErrMsg)
                    {
                        bRetVal = false;
                    }
                }
                else
                {
                    // Declining drops the pending-change state without restoring the controls to
                    // the snapshot.
                    btnApply.IsEnabled = false;
                }
            }
            return bRetVal;
        }
    }
}
