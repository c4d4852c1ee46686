/*
 * Backs a help-and-support page that lists help links as clickable thumbnails and edits the
 * printer's cleaning thresholds. The constructor builds the link list from a parsed XML file.
 * Fill_helpAndSupport reads the cleaning card count and the printer configuration into oConfig,
 * fills the controls, then snapshots them into PageControls through GetPageValues. Each edit calls
 * UpdateApplyBtnStatus, which compares the controls against that snapshot to decide whether Apply
 * is enabled. btnApply_Click checks the values against the config's min and max, writes them to
 * the printer and reloads the page; NotifyChanges offers to apply pending edits before the window
 * closes.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Ink;
using System.Collections.ObjectModel;
using AdvancedSettings.Communication;
using System.Diagnostics;
using XMLParser;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// One entry in the link list view: VideoUrl holds the thumbnail image path and Filename the
    /// target that the shell opens when the entry is clicked.
    /// </summary>
    public class ImagePage
    {
        public string VideoUrl { get; set; }
        public string Filename { get; set; }

        public ImagePage(string _Url, string _name)
        {
            this.VideoUrl = _Url;
            this.Filename = _name;
        }
    }

    /// <summary>
    /// Interaction logic for HelpAndSupport.xaml
    /// </summary>
    public partial class HelpAndSupport : Page
    {
        /// <summary>
        /// Filled by DevModeParser.ParseXML in the constructor. Its Link fields decide which list
        /// entries exist, and its Technicalsupport and Requestrepair values are opened by the
        /// matching labels.
        /// </summary>
        public XMLParser.XmlFields m_xmlFields;
        /// <summary>
        /// Holds the three editable values as last loaded or applied; UpdateApplyBtnStatus compares
        /// the live controls against it.
        /// </summary>
        HelpAndSupportControls PageControls;
        /// <summary>
        /// Stays false until Fill_helpAndSupport has loaded a config. While it is false,
        /// UpdateApplyBtnStatus returns at once, so change events raised while the controls are
        /// first filled leave Apply disabled.
        /// </summary>
        bool bValueFilled;
        /// <summary>
        /// Filled from the printer's "Get Config" reply. btnApply_Click checks input against its
        /// min and max values and sends its updated cleaning thresholds back.
        /// </summary>
        ZMConfiguration oConfig;

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        public ObservableCollection<ImagePage> listFiles = new ObservableCollection<ImagePage>();
        public HelpAndSupport()
        {
            InitializeComponent();

            // Build new combo box
            cmbPrinterErrorMode.Items.Add("Stop Printing");
            cmbPrinterErrorMode.Items.Add("Allow Printing");
            // Index 0 means a hard cleaning deadline and index 1 a soft one; Fill_helpAndSupport
            // and btnApply_Click both depend on this order.
            cmbPrinterErrorMode.SelectedIndex = 0;

            // Parsing Help and Support XML
            DevModeParser.ParseXML(ref m_xmlFields);

            // Each non-empty Link field adds one entry, in order from Link1 to Link10. The first
            // entry opens the main window's m_HelpFileLink, not Link1 itself.
            if(m_xmlFields.Link1 != null && m_xmlFields.Link1.Length > 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", (Application.Current.MainWindow as MainWindow).m_HelpFileLink));
            }
            if(m_xmlFields.Link2 != null && m_xmlFields.Link2.Length > 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link2));
            }
            if(m_xmlFields.Link3 != null && m_xmlFields.Link3.Length > 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link3));
            }
            if(m_xmlFields.Link4 != null && m_xmlFields.Link4.Length > 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link4));
            }
            if(m_xmlFields.Link5 != null && m_xmlFields.Link5.Length > 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link5));
            }
            if(m_xmlFields.Link6 != null && m_xmlFields.Link6.Length > 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link6));
            }
            if(m_xmlFields.Link7 != null && m_xmlFields.Link7.Length > 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link7));
            }
            if(m_xmlFields.Link8 != null && m_xmlFields.Link8.Length > 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link8));
            }
            if(m_xmlFields.Link9 != null && m_xmlFields.Link9.Length > 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link9));
            }
            if(m_xmlFields.Link10 != null && m_xmlFields.Link10.Length > 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link10));
            }
            // Adding Items to ListView
            lvFile.ItemsSource = listFiles;

            // Apply starts disabled and can only be enabled by UpdateApplyBtnStatus once a load
            // has set bValueFilled.
            btnApply.IsEnabled = false;
         }

        /// <summary>
        /// Copies the current control values into PageControls. Call it after the controls are
        /// filled, so that later comparisons pick up only user edits.
        /// </summary>
        public void GetPageValues()
        {

            this.PageControls.CleanPrinterErrMode = this.cmbPrinterErrorMode.SelectedIndex;
            this.PageControls.CleaningInterval = this.TxtCleaningInterval.Text;
            this.PageControls.PreCleanCount = this.TxtPriorCleaning.Text;
        }

        public void UpdateApplyBtnStatus()
        {
            Boolean bEnable = false;

            if (!bValueFilled)
                return;

            // One differing field is enough to enable Apply. The text fields are compared as raw
            // strings, so "020" against a stored "20" counts as a change.
            if (PageControls.CleanPrinterErrMode != cmbPrinterErrorMode.SelectedIndex)
                bEnable = true;
            if (PageControls.CleaningInterval != TxtCleaningInterval.Text)
                bEnable = true;
            if (PageControls.PreCleanCount != TxtPriorCleaning.Text)
                bEnable = true;

            btnApply.IsEnabled = (bEnable == true) ? true : false;
        }

        // Code to pull images for Help and Support page
        public void Fill_helpAndSupport()
        {
            // Selects the first link so the scroll buttons have an index to start from.
            if(lvFile.Items.Count > 0)
            {
                lvFile.SelectedIndex = 0;
            }

            // This one buffer is reused for both native XML reads; its Length is reset to 0
            // between them.
            StringBuilder strBuilder = new StringBuilder(70240);
            ConfigXMLParser cfgParser = new ConfigXMLParser();

            String strMessage = "";
            //Card count
            String CardCount = "";
            int nCardCount = 0;
            //Get Cleaning history log
            JaguarInvoke.GetXMLWithType((Application.Current as App).PrinterName, "Get Status", 8, strBuilder, strBuilder.Capacity, "Get Status");
            //number of cleaning card used
            if (strBuilder.Length > 0)
            {
                CardCount = strBuilder.ToString();
                JaguarInvoke.OutputDebugString(CardCount);

                CleanLogParser ParseLog = new CleanLogParser();
                ParseLog.ParseCardCount(CardCount, ref nCardCount);
            }
            else
            {
                JaguarInvoke.OutputDebugString("No Clean history log file found");
            }

            //Get config
            strBuilder.Length = 0;
            JaguarInvoke.GetXML((Application.Current as App).PrinterName, "Get Config", strBuilder, strBuilder.Capacity);
            // With no config reply the method returns before bValueFilled is set and before the
            // snapshot is taken, so the controls keep their previous values.
            if (strBuilder.Length <= 0)
                return;

            CardCount = strBuilder.ToString();
            JaguarInvoke.OutputDebugString(CardCount);

            if (cfgParser != null)
            {
                // Fills oConfig from the reply; the config text is passed by ref.
                cfgParser.ParseConfiguration(ref oConfig, ref CardCount, ref strMessage);

                if (oConfig.cleaningThresholds.AlcoholCard != null)
                {
                    TxtCleaningInterval.Text = oConfig.cleaningThresholds.AlcoholCard.val.ToString();

                    // Update progress bar
                    pbarImageRemaining.Minimum = 0;
                    // The bar runs from 0 to the alcohol card threshold and shows the parsed
                    // count. For example, threshold 1000 and count 30 gives a red bar and the text
                    // "30 out of 1000"; a count of 50 or more is drawn green.
                    pbarImageRemaining.Maximum = (double)oConfig.cleaningThresholds.AlcoholCard.val;
                    pbarImageRemaining.Value = nCardCount;

                    if(nCardCount < 50)
                        pbarImageRemaining.Foreground = Brushes.Red;
                    else
                        pbarImageRemaining.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 130, 0));

                    txtImageRemaining.Text = nCardCount.ToString() + " out of " + oConfig.cleaningThresholds.AlcoholCard.val.ToString();
                }
                if (oConfig.cleaningThresholds.preWarning != null)
                {
                    this.TxtPriorCleaning.Text = oConfig.cleaningThresholds.preWarning.val.ToString();
                }
                // A soft deadline selects index 1 ("Allow Printing"); otherwise index 0 ("Stop
                // Printing").
                if (oConfig.cleaningThresholds.CleaningDeadlineisSoft == true)
                {
                    cmbPrinterErrorMode.SelectedIndex = 1;
                }
                else
                {
                    cmbPrinterErrorMode.SelectedIndex = 0;
                }
            }

            // The snapshot is taken only after every control is set, so the values just loaded
            // become the baseline for change detection.
            this.bValueFilled = true;
            GetPageValues();

        }

        private void btnCleanNow_Click(object sender, RoutedEventArgs e)
        {
            CleanProcess oCleanProc = new CleanProcess();
            oCleanProc.Owner = Application.Current.MainWindow;
            oCleanProc.ShowDialog();
            // Reloads after the cleaning dialog closes, so the count, bar and fields reflect the
            // printer's current state.
            Fill_helpAndSupport();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Gives the user a chance to apply pending edits before the main window closes.
            NotifyChanges();
            (Application.Current.MainWindow as MainWindow).Close();
        }


        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            // Restore Defaults
            cmbPrinterErrorMode.SelectedIndex = 1;
            TxtCleaningInterval.Text = "1000";
            TxtPriorCleaning.Text = "20";
        }


        private void lblProductManuals_MouseDown(object sender, MouseButtonEventArgs e)
        {           
            // Opens the main window's help link through the shell's default handler.
            Process.Start((Application.Current.MainWindow as MainWindow).m_HelpFileLink);
        }

        private void lblProductSupport_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Builds the PDF path under the Program Files folder; any exception from starting
                // it is ignored.
                Process.Start(System.Environment.ExpandEnvironmentVariables("%ProgramFiles%") + @"\Fabrikam Imaging\ZC Printer Drivers\Jaguar_Driver_Help.pdf");
            }
            catch (Exception)
            {
                
            }
        }

        private void lblKnowledgeBase_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start((Application.Current.MainWindow as MainWindow).m_HelpFileLink);
        }

        private void labTechnicalSupport_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the technical support target from the parsed XML; any exception is
                // swallowed.
                Process.Start(m_xmlFields.Technicalsupport);
            }
            catch (Exception)
            {
            }
        }

        private void lblRequestRepair_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the repair request target from the parsed XML; any exception is swallowed.
                Process.Start(m_xmlFields.Requestrepair);
            }
            catch (Exception)
            {
            }
        }

        void btnApply_Click(object sender, RoutedEventArgs e)
        {
            string strData = "";
            string strAck = "";

            try
            {
                // Cleaning Interval Setting           
                if (TxtCleaningInterval.Text.Length == 0)
                {
                    MessageBox.Show("Please enter a valid cleaning interval.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }

                int nCleaningInterval;
                nCleaningInterval = Int32.Parse(TxtCleaningInterval.Text);
                // The allowed range comes from the printer's own config. For example, with min 100
                // and max 5000, an entry of 50 is rejected with a message and nothing is sent.
                if (nCleaningInterval < this.oConfig.cleaningThresholds.AlcoholCard.min || nCleaningInterval > this.oConfig.cleaningThresholds.AlcoholCard.max)
                {
                    MessageBox.Show(string.Format("Please enter cleaning interval between {0} to {1}", oConfig.cleaningThresholds.AlcoholCard.min, oConfig.cleaningThresholds.AlcoholCard.max), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }

                // The interval is stored in oConfig before the pre-cleaning check runs, so if that
                // later check fails, oConfig holds the new interval while the printer keeps its
                // old one.
                oConfig.cleaningThresholds.AlcoholCard.val = nCleaningInterval;


                // Pre-cleaning Setting   
                if (TxtPriorCleaning.Text.Length == 0)
                {
                    MessageBox.Show("Please enter a valid pre-cleaning count.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }
                int nPreCleaning;
                nPreCleaning = Int32.Parse(TxtPriorCleaning.Text);
                if (nPreCleaning < this.oConfig.cleaningThresholds.preWarning.min || nPreCleaning > this.oConfig.cleaningThresholds.preWarning.max)
                {
                    MessageBox.Show(string.Format("Please enter pre-cleaning count between {0} to {1}", oConfig.cleaningThresholds.preWarning.min, oConfig.cleaningThresholds.preWarning.max), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }

                oConfig.cleaningThresholds.preWarning.val = nPreCleaning;

                // Maps the combo index back to the flag, using the same order that
                // Fill_helpAndSupport reads it in.
                switch (cmbPrinterErrorMode.SelectedIndex)
                {
                    case 0:
                        oConfig.cleaningThresholds.CleaningDeadlineisSoft = false;
                        break;

                    case 1:
                        oConfig.cleaningThresholds.CleaningDeadlineisSoft = true;
                        break;
                }
                // Composes only the cleaning-thresholds section of oConfig into the XML to send.
                ConfigXMLWriter writer = new ConfigXMLWriter(false);
                writer.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SC_cleaning_thresholds, ref strData, ref strAck);
                JaguarInvoke.OutputDebugString(strData);

                // A nonzero return from SetXML counts as success. Only then is the pre-warning
                // threshold also sent and the page reloaded from the printer.
                if (JaguarInvoke.SetXML((Application.Current as App).PrinterName, "Set Config", strData, strData.Length) != 0)
                {
                    JaguarInvoke.SetPreWarningThreshold((Application.Current as App).PrinterName, oConfig.cleaningThresholds.preWarning.val);
                    MessageBox.Show("Printer settings have been saved successfully.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    // Sync
                    Fill_helpAndSupport();
                }
                else
                {
                    MessageBox.Show("Failed to save settings to printer.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                }

                // Runs after both a successful and a rejected write, so the current controls
                // become the new baseline and Apply is disabled either way.
                GetPageValues();
                bValueFilled = true;
                btnApply.IsEnabled = false;

            }
            catch (Exception)
            {
                MessageBox.Show("Failed to save settings to printer.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        /// <summary>
        /// This handler and the other edit handlers below only re-evaluate the Apply button.
        /// </summary>
        private void TxtPriorCleaning_TextChanged(object sender, TextChangedEventArgs e)
        {
 	        UpdateApplyBtnStatus();
        }

        private void cmbPrinterErrorMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
 	        UpdateApplyBtnStatus();
        }

        private void TxtCleaningInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
 	        UpdateApplyBtnStatus();
        }

        private void chkPreCleaning_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Asks only when Apply is enabled. OK runs btnApply_Click with null event args; Cancel
        /// just disables Apply, which drops the pending edits from further prompts.
        /// </summary>
        public Boolean NotifyChanges()
        {
            Boolean bSettingValid = true;
            if (btnApply.IsEnabled == true)
            {
                MessageBoxResult result = MessageBox.Show("Do you want to apply the changes?", (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.OK)
                {
                    btnApply_Click(this, null);
                    return bSettingValid;
                }
                else
                {
                    btnApply.IsEnabled = false;
                }
            }
            return bSettingValid;
           
        }

        /// <summary>
        /// Scrolling method
        /// </summary>
        private void LeftScroll_Click(object sender, RoutedEventArgs e)
        {
            // Moves the selection one entry to the left. At index 0, or with no selection (-1),
            // the new index is negative and nothing changes.
            int nIndex = lvFile.SelectedIndex;
            int nCount = lvFile.Items.Count;

            nIndex--;

            if (nIndex >= 0)
            {
                lvFile.SelectedIndex = nIndex;
                lvFile.ScrollIntoView(lvFile.SelectedItem);

            }
        }

        private void RightScroll_Click(object sender, RoutedEventArgs e)
        {
            int nIndex = lvFile.SelectedIndex;
            int nCount = lvFile.Items.Count;

            // Moves the selection one entry to the right and stops at the last entry. With no
            // selection (-1), it selects entry 0.
            nIndex++;

            if (nIndex < nCount)
            {
                lvFile.SelectedIndex = nIndex;
                lvFile.ScrollIntoView(lvFile.SelectedItem);
            }
        }

        private void lvFile_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // On mouse-up, opens the selected entry's Filename through the shell.
            ImagePage selImage = (ImagePage)lvFile.SelectedItem;
            if (selImage != null)
            {
                Process.Start(selImage.Filename);
            }
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListViewItem item = sender as ListViewItem;

            // Acts only when the pressed item is already selected.
            if (item != null && item.IsSelected)
            {
                ImagePage selImage = (ImagePage)lvFile.SelectedItem;
                if (selImage != null)
                {
                    Process.Start(selImage.Filename);
                }
            }
        }

    }
}
