/*
 * Builds the help-and-support page: a carousel of help links read from an XML definition, and a
 * form for the printer's cleaning interval, pre-warning count and error mode. The constructor
 * fills the link list. Fill_helpAndSupport then reads the cleaned-card count and the printer
 * configuration, fills the form, sets bValueFilled and takes a snapshot of the form through
 * GetPageValues. Every edit calls UpdateApplyBtnStatus, which enables Apply only while a field
 * differs from that snapshot. Apply checks the values against the configured limits, writes the
 * configuration back and reloads the page; NotifyChanges offers to apply pending edits before
 * closing.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using AdvancedSettings.Communication;
using XMLParser;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Input;
using System.Text;


namespace AdvancedSettings.Pages
{
    /// <summary>
    /// One carousel entry: VideoUrl holds the thumbnail path, which is the same for every entry the
    /// constructor adds, and Filename holds the link that a click passes to Process.Start.
    /// </summary>
    public class ImagePage
    {
        public String VideoUrl { get; set; }
        public String Filename { get; set; }
        public ImagePage(String _Url, String _name)
        {
            VideoUrl = _Url;
            Filename = _name;
        }
        
    }

    public partial class HelpAndSupport : System.Windows.Controls.Page
    {
        /// <summary>
        /// Filled by DevModeParser.ParseXML in the constructor; its links feed the carousel and the
        /// technical-support and repair handlers.
        /// </summary>
        public XmlFields m_xmlFields;
        /// <summary>
        /// Snapshot of the form as last loaded or applied, which UpdateApplyBtnStatus compares
        /// against the live controls.
        /// </summary>
        private HelpAndSupportControls PageControls;
        /// <summary>
        /// Stays false until Fill_helpAndSupport has loaded values, so edit events raised while the
        /// controls are being filled compare against nothing and leave Apply alone.
        /// </summary>
        private bool bValueFilled = false;
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }
        public HelpAndSupport()
        {
            listFiles = new ObservableCollection<ImagePage>();
            oConfig = new ZMConfiguration();
            InitializeComponent();
            cmbPrinterErrorMode.Items.Add(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STOPPRINTING"));
            cmbPrinterErrorMode.Items.Add(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_ALLOWPRINTING"));
            // Item order matters: index 0 (stop printing) maps to CleaningDeadlineisSoft false and
            // index 1 (allow printing) to true, both when filling and when applying.
            cmbPrinterErrorMode.SelectedIndex = 0;
            DevModeParser.ParseXML(ref m_xmlFields);
            // Link1 adds the main window's m_HelpFileLink rather than its own text, while Link2 to
            // Link10 add their own values. Null or empty links are skipped, so with only Link1 and
            // Link3 set the carousel has two entries, in link order.
            if (m_xmlFields.Link1 != null && m_xmlFields.Link1.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", (Application.Current.MainWindow as MainWindow).m_HelpFileLink));
            }
            if (m_xmlFields.Link2 != null && m_xmlFields.Link2.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link2));
            }
            if (m_xmlFields.Link3 != null && m_xmlFields.Link3.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link3));
            }
            if (m_xmlFields.Link4 != null && m_xmlFields.Link4.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link4));
            }
            if (m_xmlFields.Link5 != null && m_xmlFields.Link5.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link5));
            }
            if (m_xmlFields.Link6 != null && m_xmlFields.Link6.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link6));
            }
            if (m_xmlFields.Link7 != null && m_xmlFields.Link7.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link7));
            }
            if (m_xmlFields.Link8 != null && m_xmlFields.Link8.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link8));
            }
            if (m_xmlFields.Link9 != null && m_xmlFields.Link9.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link9));
            }
            if (m_xmlFields.Link10 != null && m_xmlFields.Link10.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link10));
            }
            lvFile.ItemsSource = listFiles;
            // Apply starts disabled and becomes enabled only after a loaded value has been
            // changed.
            btnApply.IsEnabled = false;
        }

        public ObservableCollection<ImagePage> listFiles;

        private ZMConfiguration oConfig;
        /// <summary>
        /// Called after every load and after every Apply, so the snapshot matches what was last
        /// read or sent.
        /// </summary>
        public void GetPageValues()
        {
            PageControls.CleanPrinterErrMode = cmbPrinterErrorMode.SelectedIndex;
            PageControls.CleaningInterval = TxtCleaningInterval.Text;
            PageControls.PreCleanCount = TxtPriorCleaning.Text;
        }
        public void UpdateApplyBtnStatus()
        {
            // One differing field is enough to enable Apply, and setting a field back to its
            // snapshot disables it again. Text is compared as a string, so "0100" against a stored
            // "100" counts as a change.
            bool bEnable = false;
            if (bValueFilled == false)
            {
                //return as in build page is still loading
                return;
            }
            if (PageControls.CleanPrinterErrMode != cmbPrinterErrorMode.SelectedIndex)
            {
                bEnable = true;
            }

            if (PageControls.CleaningInterval != TxtCleaningInterval.Text)
            {
                bEnable = true;
            }
            if (PageControls.PreCleanCount != TxtPriorCleaning.Text)
            {
                bEnable = true;
            }
            btnApply.IsEnabled = bEnable;
        }


        /// <summary>
        /// Issues two printer requests into one buffer: "Get Status" for the cleaned-card count,
        /// then "Get Config" for the thresholds shown in the form.
        /// </summary>
        public void Fill_helpAndSupport()
        {
            if (lvFile.Items.Count > 0)
            {
                // Selects the first carousel entry so the left and right buttons have a starting
                // index.
                lvFile.SelectedIndex = 0;
            }
            // The capacity of 70240 is also passed to both calls as the largest reply they may
            // write.
            StringBuilder xml = new StringBuilder(70240);
            ConfigXMLParser configParse = new ConfigXMLParser();
            string message = "";
            int count = 0;
            string sXML;
            JaguarInvoke.GetXMLWithType((App.Current as App).PrinterName, "Get Status", 8, xml, 70240, "Get Status");
            if (xml.Length > 0)
            {
                sXML = xml.ToString();
                JaguarInvoke.OutputDebugString(sXML);
                CleanLogParser cardParser = new CleanLogParser();
                // If the status reply is empty, count stays 0 and the bar shows none used.
                cardParser.ParseCardCount(sXML, ref count);
            }
            else
            {
                JaguarInvoke.OutputDebugString("No Clean history log file found");
            }

            // Clears the status reply so the config request starts from an empty buffer.
            xml.Length = 0;
            JaguarInvoke.GetXML((App.Current as App).PrinterName, "Get Config", xml, 70240);
            if (xml.Length <= 0)
            {
                // On a first load an empty config reply leaves bValueFilled false, so no later
                // edit can enable Apply.
                return;
            }
            sXML = xml.ToString();
            JaguarInvoke.OutputDebugString(sXML);
            if (configParse != null)
            {
                configParse.ParseConfiguration(ref oConfig, ref sXML, ref message);
            }
            // A missing threshold leaves the interval box and the bar as they were.
            if (oConfig.cleaningThresholds.AlcoholCard != null)
            {
                TxtCleaningInterval.Text = (oConfig.cleaningThresholds.AlcoholCard.val).ToString();
                pbarImageRemaining.Minimum = 0;
                pbarImageRemaining.Maximum = (double)oConfig.cleaningThresholds.AlcoholCard.val;
                // Example: a count of 30 with an interval of 1000 shows "30 out of 1000" on a bar
                // filled to 30 of 1000. The bar turns red because 30 is below 50; this check uses
                // the fixed 50 whatever the maximum is.
                pbarImageRemaining.Value = (double)count;

                if (count < 50)
                {
                    pbarImageRemaining.Foreground = System.Windows.Media.Brushes.Red;
                }
                else
                {
                    pbarImageRemaining.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 130, 0));
                }

                // Only the exact "ar-SA" UI culture flips the text to right-to-left.
                if (System.Globalization.CultureInfo.CurrentUICulture.ToString() == "ar-SA")
                {
                    txtImageRemaining.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                    txtImageRemaining.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                }
                txtImageRemaining.Text = count + " " + AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_OUTOF")
                    + " " + (oConfig.cleaningThresholds.AlcoholCard.val).ToString();
            }
            if (oConfig.cleaningThresholds.preWarning != null)
            {
                TxtPriorCleaning.Text = (oConfig.cleaningThresholds.preWarning.val).ToString();
            }
            if (oConfig.cleaningThresholds.CleaningDeadlineisSoft == true)
            {
                cmbPrinterErrorMode.SelectedIndex = 1;
            }
            else
            {
                cmbPrinterErrorMode.SelectedIndex = 0;
            }
            // Set only after every control holds its loaded value, and then the snapshot is taken,
            // so the form starts out matching the printer.
            bValueFilled = true;
            GetPageValues();
        }
        private void btnCleanNow_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Runs the cleaning dialog modally, then reloads the page so the count and thresholds
            // reflect the cleaning.
            CleanProcess window = new CleanProcess();
            window.Owner = System.Windows.Application.Current.MainWindow;
            window.ShowDialog();
            Fill_helpAndSupport();
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Any edits still pending are offered for Apply before the main window closes; the
            // returned value is not used.
            NotifyChanges();
            (Application.Current.MainWindow as MainWindow).Close();
        }

        /// <summary>
        /// Changes only the controls. The printer keeps its settings until Apply sends them, and
        /// Apply is enabled through the edit handlers wherever a default differs from the snapshot.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            cmbPrinterErrorMode.SelectedIndex = 1;
            TxtCleaningInterval.Text = "1000";
            TxtPriorCleaning.Text = "20";
        }

        private void lblProductManuals_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start((Application.Current.MainWindow as MainWindow).m_HelpFileLink);
        }

        /// <summary>
        /// Builds the help PDF path under the system spool driver folder, using x64 on 64-bit
        /// Windows and W32X86 otherwise. Any error from Process.Start, such as a missing file, is
        /// swallowed and the page stays as it is.
        /// </summary>
        private void lblProductSupport_MouseDown(object sender, MouseButtonEventArgs e)
        {
            string SysDir = System.Environment.SystemDirectory;
            bool os64Bit = Environment.Is64BitOperatingSystem;
            try
            {
                string filePath = SysDir + "\\spool\\drivers";
                if (os64Bit == true)
                {
                    filePath += "\\x64\\3\\Jaguar_Driver_Help.pdf";
                }
                else
                {
                    filePath += "\\W32X86\\3\\Jaguar_Driver_Help.pdf";
                }
                Process.Start(filePath);
            }
            catch (Exception)
            { }

        }

        /// <summary>
        /// Opens the same help link as the product-manuals label.
        /// </summary>
        private void lblKnowledgeBase_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start((Application.Current.MainWindow as MainWindow).m_HelpFileLink);
        }

        private void labTechnicalSupport_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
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
                Process.Start(m_xmlFields.Requestrepair);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Checks the interval first and then the pre-warning count. Each failed check shows its
        /// message and returns before anything is sent to the printer.
        /// </summary>
        private void btnApply_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string tempXML = "";
            string outMsg = "";

            try
            {
                if (TxtCleaningInterval.Text.Length == 0)
                {
                    System.Windows.MessageBox.Show(AdvancedSettings.Properties.Resources
                          .ResourceManager.GetString("IDS_MSG_ENTER_VALID_CLEANING_INTERVAL"), (Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                int tempVal = 0;

                // int.Parse throws on text that is not a whole number, such as "12a", and the
                // catch below then shows the save-failed message.
                tempVal = int.Parse(TxtCleaningInterval.Text);
                // Both bounds are inclusive. With an example range of 500 to 5000, 500 is accepted
                // and 499 is rejected.
                if (Convert.ToInt32(tempVal) < oConfig.cleaningThresholds.AlcoholCard.min ||
                    Convert.ToInt32(tempVal) > oConfig.cleaningThresholds.AlcoholCard.max)
                {
                    string cleaningMsg = string.Format(AdvancedSettings.Properties.Resources
                          .ResourceManager.GetString("IDS_MSG_ENTER_CLEANING_INTERVAL"), oConfig.cleaningThresholds.AlcoholCard.min, oConfig.cleaningThresholds.AlcoholCard.max);
                    System.Windows.MessageBox.Show(cleaningMsg, (Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                oConfig.cleaningThresholds.AlcoholCard.val = Convert.ToInt32(tempVal);


                if (TxtPriorCleaning.Text.Length == 0)
                {
                    System.Windows.MessageBox.Show(AdvancedSettings.Properties.Resources
                          .ResourceManager.GetString("IDS_MSG_ENTER_VALID_PRE_CLEANING_COUNT"), (Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                tempVal = int.Parse(TxtPriorCleaning.Text);
                if (Convert.ToInt32(tempVal) < oConfig.cleaningThresholds.preWarning.min ||
                    Convert.ToInt32(tempVal) > oConfig.cleaningThresholds.preWarning.max)
                {
                    string preCleaningMsg = string.Format(AdvancedSettings.Properties.Resources
                          .ResourceManager.GetString("IDS_MSG_ENTER_PRE_CLEANING_COUNT"), oConfig.cleaningThresholds.preWarning.min, oConfig.cleaningThresholds.preWarning.max);
                    System.Windows.MessageBox.Show(preCleaningMsg, (Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                oConfig.cleaningThresholds.preWarning.val = Convert.ToInt32(tempVal);


                // Any other index leaves CleaningDeadlineisSoft as it was loaded.
                switch (cmbPrinterErrorMode.SelectedIndex)
                {
                    case 0:
                        oConfig.cleaningThresholds.CleaningDeadlineisSoft = false;
                        break;
                    case 1:
                        oConfig.cleaningThresholds.CleaningDeadlineisSoft = true;
                        break;
                }
                ConfigXMLWriter configWrite = new ConfigXMLWriter(false);
                // Builds the set-config XML from the whole oConfig, passing ConfigType.MASK_Cps as
                // the mask.
                configWrite.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.MASK_Cps, ref tempXML, ref outMsg);
                JaguarInvoke.OutputDebugString(tempXML);


                 // A return value of 0 is handled as a failed save. Only a success reloads the
                 // page from the printer.
                 if (JaguarInvoke.SetXML((App.Current as App).PrinterName, "Set Config", tempXML, tempXML.Length) == 0)
                 {
                     System.Windows.MessageBox.Show(AdvancedSettings.Properties.Resources
                           .ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), (Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                 }
                 else
                 {
                     System.Windows.MessageBox.Show(AdvancedSettings.Properties.Resources
                           .ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"), (Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Information);
                     Fill_helpAndSupport();
                 }
                // The snapshot is taken on both outcomes, so after a failed save the form counts
                // as unchanged and Apply is disabled.
                GetPageValues();
                bValueFilled = true;
                btnApply.IsEnabled = false;
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show(AdvancedSettings.Properties.Resources
                           .ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), (Application.Current as App).PrinterName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void TxtPriorCleaning_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void cmbPrinterErrorMode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void TxtCleaningInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void chkPreCleaning_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
        #region INotifyChanges

        /// <summary>
        /// An enabled Apply button means there are unsaved edits. OK runs the Apply handler with
        /// null event arguments; Cancel only disables Apply and leaves the edited controls as they
        /// are. Both branches return true.
        /// </summary>
        public bool NotifyChanges()
        {
            bool ret = true;
            if (btnApply.IsEnabled == true)
            {
                MessageBoxResult dialogResult =
               System.Windows.MessageBox.Show(AdvancedSettings.Properties.Resources
                           .ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (App.Current as App).PrinterName, System.Windows.MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                if (dialogResult == MessageBoxResult.OK)
                {
                    btnApply_Click(this, null);
                    ret = true;
                }
                else
                {
                    btnApply.IsEnabled = false;
                    ret = true;
                }


            }
            return ret;
        }

        #endregion

        #region Carousel
        /// <summary>
        /// Stops at the first entry. With nothing selected the index is -1, which becomes -2, so
        /// nothing moves.
        /// </summary>
        private void LeftScroll_Click(object sender, RoutedEventArgs e)
        {
            int nextIndex = lvFile.SelectedIndex;
            int totalItems = lvFile.Items.Count;
            nextIndex -= 1;
            if (nextIndex >= 0)
            {
                lvFile.SelectedIndex = nextIndex;
                lvFile.ScrollIntoView(lvFile.SelectedItem);
            }
        }

        /// <summary>
        /// Stops at the last entry. With nothing selected the index goes from -1 to 0, which
        /// selects the first entry.
        /// </summary>
        private void RightScroll_Click(object sender, RoutedEventArgs e)
        {
            int nextIndex = lvFile.SelectedIndex;
            int totalItems = lvFile.Items.Count;
            nextIndex += 1;
            if (nextIndex < totalItems)
            {
                lvFile.SelectedIndex = nextIndex;
                lvFile.ScrollIntoView(lvFile.SelectedItem);
            }
        }

        /// <summary>
        /// Opens the selected entry's link when the mouse is released. No try block surrounds it,
        /// so an error from Process.Start is not caught here.
        /// </summary>
        private void lvFile_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ImagePage Sp = (ImagePage)lvFile.SelectedItem;
            if (Sp != null)
            {
                Process.Start(Sp.Filename);
            }
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the link only when the clicked item is already selected, so a first click on a
            // new item only selects it.
            ListViewItem lvitem = sender as ListViewItem;
            if (lvitem != null && lvitem.IsSelected)
            {
                ImagePage Sp = (ImagePage)lvFile.SelectedItem;
                if (Sp != null)
                {
                    Process.Start(Sp.Filename);
                }
            }
        }
        #endregion
    }
}
