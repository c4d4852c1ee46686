/*
 * Builds the help and support page. The constructor reads settings through DevModeParser, fills
 * the lvFile carousel with link thumbnails, and enables or greys the advanced-settings control
 * from the lowest bit of the main window's nSecurity. Fill_helpAndSupport asks the printer for
 * status and configuration XML, then shows the cleaning count against the alcohol card threshold
 * in a progress bar. It runs again after the clean dialog or the advanced settings return. Scroll
 * buttons move the list selection one step at a time, and clicks on labels or on an already
 * selected item open a link or file with Process.Start.
 */
namespace PrintingPreferences.Pages
{
    using System;
    using System.Collections.ObjectModel;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Diagnostics;
    using XMLParser;
    using PrintingPreferences.Communication;

    /// <summary>
    /// Interaction logic for HelpSupport.xaml
    /// </summary>
    public partial class HelpSupport : Page
    {
        /// <summary>
        /// Bound to lvFile through ItemsSource; because it is observable, items added later would
        /// appear without rebinding.
        /// </summary>
        public ObservableCollection<ImagePage> listFiles = new ObservableCollection<ImagePage>();
        /// <summary>
        /// Filled by DevModeParser.ParseXML in the constructor; the click handlers later read the
        /// technical-support and repair entries from it.
        /// </summary>
        public XmlFields m_xmlFields;
        public HelpSupport()
        {
            InitializeComponent();
            // Must run before the link checks, since each check below reads the parsed fields.
            DevModeParser.ParseXML(ref m_xmlFields);

            //to put help link and support link at first two and rest in xml.
            if ((null != m_xmlFields.Link1) && (0 != m_xmlFields.Link1.Length))
             {
                // A non-empty Link1 only decides whether this entry is added: the entry itself
                // points to the main window's m_HelpFileLink, and it stays first in the list.
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", ((MainWindow)Application.Current.MainWindow).m_HelpFileLink));
             }

            // Links 2 to 10 are each checked in order and added only when non-null and non-empty,
            // so blank ones leave no gap; for example, three set links give three entries after
            // the help entry, all sharing one thumbnail.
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

            //change color of text , if advance setting is disabled

            if ((((MainWindow)Application.Current.MainWindow).nSecurity & 1) == 1)
            {
                // Only the lowest bit of nSecurity is tested: 3 enables the control with blue
                // text, while 2 disables it and greys its text.
                AdvancedSettings.IsEnabled = true;
                AdvancedSettings.Foreground = new SolidColorBrush(Color.FromRgb(0, 124, 176));
            }
            else
            {
                AdvancedSettings.IsEnabled = false;
                AdvancedSettings.Foreground = Brushes.Gray;
            }
        }

        /// <summary>
        /// Only wraps the base initialisation in debug trace messages.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {

            JaguarInvoke.OutputDebugString("PrintingPreferences - HelpSupport - OnInitialized - Enter");
            base.OnInitialized(e);
            JaguarInvoke.OutputDebugString("PrintingPreferences - HelpSupport - OnInitialized - Exit");
        }

        public void Fill_helpAndSupport()
        {

            // Selects the first entry so the scroll buttons have a starting point; with an empty
            // list the selection is left alone.
            if (lvFile.Items.Count > 0)
                lvFile.SelectedIndex = 0;


            // One 70240-character buffer is reused for both printer queries, and the same size is
            // passed as their limit.
            StringBuilder buffer = new StringBuilder(70240);
            ConfigXMLParser configParser = new ConfigXMLParser();
            ZMConfiguration cfg = new ZMConfiguration();
            string xmlString = "";
            string driverCapabilities = "";
            int cleanHeadcount = 0;

            // Status is read first because the cleaning count parsed from it is shown with the
            // configuration; if nothing comes back the count stays 0.
            JaguarInvoke.GetXMLWithType(((App)Application.Current).PrinterName, "Get Status", 8, buffer, 70240, "Get Status");

            if (buffer.Length > 0)
            {
                xmlString = buffer.ToString();
                new CleanLogParser().ParseCardCount(xmlString, ref cleanHeadcount);
            }

            // Emptying the buffer keeps the status text out of the configuration reply.
            buffer.Length = 0;
            JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Config", buffer, 70240);
            if (buffer.Length > 0)
            {
                xmlString = buffer.ToString();

                configParser.ParseConfiguration(ref cfg, ref xmlString, ref driverCapabilities);
                // The bar and text change only when the configuration carries an alcohol card
                // threshold; otherwise the previous display remains.
                if (null != cfg.cleaningThresholds.AlcoholCard)
                {
                    pbarImageRemaining.Minimum = 0;
                    pbarImageRemaining.Maximum = (double)cfg.cleaningThresholds.AlcoholCard.val;
                    pbarImageRemaining.Value = cleanHeadcount;
                    // Below 50 the bar turns red, and from 50 up it turns green; for example, a
                    // count of 30 with a threshold of 1000 shows a red bar and the text "30 out of
                    // 1000".
                    if (cleanHeadcount < 50)
                    {
                        pbarImageRemaining.Foreground = Brushes.Red;
                    }
                    else
                    {
                        pbarImageRemaining.Foreground = new SolidColorBrush(Color.FromRgb(0, 130, 0));
                    }
                    txtImageRemaining.Text = cleanHeadcount.ToString() + " out of " + cfg.cleaningThresholds.AlcoholCard.val.ToString();
                }
            }
        }

        private void lvFile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void lvFile_Selected(object sender, RoutedEventArgs e)
        {

        }
        private void RightScroll_Click(object sender, RoutedEventArgs e)
        {
            // At the last entry the new index equals the count and nothing changes; with no
            // selection (-1) it moves to entry 0.
            int index = lvFile.SelectedIndex;
            int nCount = lvFile.Items.Count;
            index = index + 1;
            if (index < nCount)
            {
                lvFile.SelectedIndex = index;
                lvFile.ScrollIntoView(lvFile.SelectedItem);
            }
        }
        private void LeftScroll_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - HelpSupport - LeftScroll_Click - Enter");
            int index = lvFile.SelectedIndex;
            int nCount = lvFile.Items.Count;
            // From entry 0, or with no selection, the index drops below 0 and nothing changes.
            index = index - 1;
            if (index >= 0)
            {
                lvFile.SelectedIndex = index;
                lvFile.ScrollIntoView(lvFile.SelectedItem);
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - HelpSupport - LeftScroll_Click - Exit");
        }

        /// <summary>
        /// Integrate with advance settings 
        /// </summary>
        private void AdvancedSettings_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - HelpSupport - AdvancedSettings_Click - Enter");
            ((MainWindow)Application.Current.MainWindow).LaunchAdvancedSettings("Help & Support");
            // Refreshes the cleaning display once LaunchAdvancedSettings returns.
            Fill_helpAndSupport();
            JaguarInvoke.OutputDebugString("PrintingPreferences - HelpSupport - AdvancedSettings_Click - Exit");

        }

        //==========================================================
        // *User clicked on the Clean Now button                   *
        //==========================================================
        private void btnCleanNow_Click(object sender, RoutedEventArgs e)
        {
            CleanProcess clean = new CleanProcess();

            clean.Owner = Application.Current.MainWindow;
            // ShowDialog blocks until the cleaning window closes, so the refresh below reads the
            // count after cleaning.
            clean.ShowDialog();

            Fill_helpAndSupport();
        }



        private void lblProductManuals_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Opens the same help link as the first carousel entry; there is no try block here, so
            // a failure to start propagates.
            Process.Start(((MainWindow)Application.Current.MainWindow).m_HelpFileLink);

        }

        private void lblProductSupport_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Opens a PDF under the Program Files folder; any exception, such as a missing
                // file, is caught and the click does nothing.
                Process.Start(Environment.ExpandEnvironmentVariables("%ProgramFiles%") + "\\Fabrikam Devices\\ZC Printer Drivers\\Jaguar_Driver_Help.pdf");
            }
            catch (Exception)
            {

            }
        }

        private void lblKnowledgeBase_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Process.Start(((MainWindow)Application.Current.MainWindow).m_HelpFileLink);
        }

        private void labTechnicalSupport_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Starts the technical-support entry from the parsed settings; a null or unusable
                // value throws and is ignored.
                Process.Start(m_xmlFields.Technicalsupport);
            }
            catch (Exception)
            {
            }
        }

        private void lblRequestRepair_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Same pattern for the repair request entry, with failures ignored.
                Process.Start(m_xmlFields.Requestrepair);
            }
            catch (Exception)
            {
            }
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ListViewItem item = sender as ListViewItem;
            // Preview fires before the list handles the click, so only a click on an item that was
            // already selected opens its link; the first click just selects it.
            if (item != null && item.IsSelected)
            {
                ImagePage c = (ImagePage)lvFile.SelectedItem;
                if (c != null)
                    Process.Start(c.Filename);
            }
        }

    }
}
