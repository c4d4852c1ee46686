/*
 * Backs a help-and-support page. The constructor reads XML fields, turns each non-empty link field
 * (Link1 to Link10) into a thumbnail entry in lvFile, and enables or greys the advanced-settings
 * control from a security bit on the main window. Fill_helpAndSupport asks the printer for its
 * status and then its configuration, and shows the cleaning card count against the alcohol-card
 * threshold in a progress bar and text. It runs again after the advanced settings or the cleaning
 * dialog returns. The scroll buttons step the list selection, and the label and list clicks open
 * links or files through Process.Start.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Diagnostics;

using PrintingPreferences.Communication; 
using XMLParser;


namespace PrintingPreferences.Pages
{
    /// <summary>
    /// Interaction logic for HelpSupport.xaml
    /// </summary>
    public partial class HelpSupport : System.Windows.Controls.Page
    {
        /// <summary>
        /// Filled by DevModeParser.ParseXML in the constructor; the link fields feed the thumbnail
        /// list, and the technical-support and repair handlers launch two of its other fields.
        /// </summary>
        public XmlFields m_xmlFields;
        /// <summary>
        /// Items bound to lvFile, in Link1..Link10 order with empty links skipped; because it is
        /// observable, later additions would also appear in the view.
        /// </summary>
        public ObservableCollection<ImagePage> listFiles;
        public HelpSupport()
        {
            listFiles = new ObservableCollection<ImagePage>();
            // InitializeComponent must run before lvFile and AdvancedSettings are touched below,
            // as those fields are set up by it.
            InitializeComponent();
            // The checks below read string fields that ParseXML sets through the ref argument.
            DevModeParser.ParseXML(ref m_xmlFields);

            if ((m_xmlFields.Link1 != null) && (m_xmlFields.Link1.Length > 0))
            {
                // Link1 only decides whether this entry exists; the entry opens the main window's
                // m_HelpFileLink, not the Link1 text.
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", ((MainWindow)Application.Current.MainWindow).m_HelpFileLink));
            }
            if ((m_xmlFields.Link2 != null) && (m_xmlFields.Link2.Length > 0))
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link2));
            }
            if ((m_xmlFields.Link3 != null) && (m_xmlFields.Link3.Length > 0))
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link3));
            }
            if ((m_xmlFields.Link4 != null) && (m_xmlFields.Link4.Length > 0))
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link4));
            }
            if ((m_xmlFields.Link5 != null) && (m_xmlFields.Link5.Length > 0))
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link5));
            }
            if ((m_xmlFields.Link6 != null) && (m_xmlFields.Link6.Length > 0))
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link6));
            }
            if ((m_xmlFields.Link7 != null) && (m_xmlFields.Link7.Length > 0))
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link7));
            }
            if ((m_xmlFields.Link8 != null) && (m_xmlFields.Link8.Length > 0))
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link8));
            }
            if ((m_xmlFields.Link9 != null) && (m_xmlFields.Link9.Length > 0))
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link9));
            }
            if ((m_xmlFields.Link10 != null) && (m_xmlFields.Link10.Length > 0))
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link10));
            }
            lvFile.ItemsSource = listFiles;


            // Only bit 0 of nSecurity matters: 3 & 1 = 1 enables the control in blue, while 2 & 1
            // = 0 disables it and turns it grey.
            if ((((MainWindow)Application.Current.MainWindow).nSecurity & 1) == 1)
            {
                AdvancedSettings.IsEnabled = true;
                AdvancedSettings.Foreground = new SolidColorBrush(Color.FromRgb(00, 124, 176));
            }
            else
            {
                AdvancedSettings.IsEnabled = false;
                AdvancedSettings.Foreground = Brushes.Gray;
            }
        }
        protected override void OnInitialized(EventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - HelpSupport - OnInitialized - Enter");
            base.OnInitialized(e);
            JaguarInvoke.OutputDebugString("PrintingPreferences - HelpSupport - OnInitialized - Exit");
        }

        public void Fill_helpAndSupport()
        {
            // Selecting the first entry gives the scroll buttons a starting point; an empty list
            // keeps SelectedIndex at -1.
            if (lvFile.Items.Count > 0)
            {
                lvFile.SelectedIndex = 0;
            }

            // The capacity 70240 is also passed to both native calls as the buffer size.
            StringBuilder xmlBuilder = new StringBuilder(70240);
            ConfigXMLParser configParser = new ConfigXMLParser();
            ZMConfiguration configurationInfo = new ZMConfiguration();
            string statusTag = "";
            string configTag = "";
            
            int CardCount = 0;
            
            // Get the cleaning card count from the printer status
            JaguarInvoke.GetXMLWithType(((App)Application.Current).PrinterName, "Get Status", (int)RequestType.GET_STATUS, xmlBuilder, 70240, "Get Status");
            // If no status comes back, CardCount stays 0 and the configuration is still read, so
            // the bar would show 0.
            if (xmlBuilder.Length > 0)
            {
                statusTag = xmlBuilder.ToString();
                CleanLogParser cleaningOptionParser = new CleanLogParser();
                cleaningOptionParser.ParseCardCount(statusTag, ref CardCount);
            }

            // Get configuration
            xmlBuilder.Length = 0;
            // The builder is reused after its Length is reset to 0, so the configuration text
            // doesn't follow the status text.
            JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Config", xmlBuilder, 70240);
            // With no configuration, the method returns and the bar and text keep whatever they
            // showed before.
            if (xmlBuilder.Length <= 0)
            {
                return;
            }
            statusTag = xmlBuilder.ToString();
            if (configParser != null)
            {
                configParser.ParseConfiguration(ref configurationInfo, ref statusTag, ref configTag);

                // Without an alcohol-card threshold in the parsed configuration, the bar and text
                // are left untouched.
                if (configurationInfo.cleaningThresholds.AlcoholCard != null)
                {
                    pbarImageRemaining.Minimum = 0;
                    // Worked case: val 5000 and CardCount 1200 fill the bar to 24%, green because
                    // 1200 is not below 50; the text reads "1200 <IDS_STR_OUTOF> 5000". The limit
                    // of 50 is an absolute count, not a share of the maximum, so a CardCount of 30
                    // turns the bar red for any val.
                    pbarImageRemaining.Maximum = configurationInfo.cleaningThresholds.AlcoholCard.val;
                    pbarImageRemaining.Value = CardCount;
                    if (CardCount < 50)
                    {
                        pbarImageRemaining.Foreground = Brushes.Red;
                    }
                    else
                    {
                        pbarImageRemaining.Foreground = new SolidColorBrush(Color.FromRgb(00, 130, 00));
                    }

                    // For the ar-SA culture, the count text flows right to left and is aligned
                    // left.
                    if (((App)Application.Current).strCurrentUICulture == "ar-SA")
                    {
                        txtImageRemaining.FlowDirection = FlowDirection.RightToLeft;
                        txtImageRemaining.HorizontalAlignment = HorizontalAlignment.Left;
                    }

                    txtImageRemaining.Text = CardCount.ToString() + " " + PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_STR_OUTOF") + " " + configurationInfo.cleaningThresholds.AlcoholCard.val.ToString();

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
            // From no selection (-1), this moves to the first item; on the last item the
            // incremented index equals the count, so nothing changes.
            int nSelectedIndex = lvFile.SelectedIndex;
            int nCount = lvFile.Items.Count;
            nSelectedIndex++;
            if (nSelectedIndex < nCount)
            {
                lvFile.SelectedIndex = nSelectedIndex;
                lvFile.ScrollIntoView(lvFile.SelectedItem);
            }
        }

        private void LeftScroll_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - HelpSupport - LeftScroll_Click - Enter");
            
            // On the first item, or with no selection, the decremented index is below 0 and the
            // selection stays put.
            int nSelectedIndex = lvFile.SelectedIndex;
            int nCount = lvFile.Items.Count;
            nSelectedIndex--;
            if (nSelectedIndex >= 0)
            {
                lvFile.SelectedIndex = nSelectedIndex;
                lvFile.ScrollIntoView(lvFile.SelectedItem);
            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - HelpSupport - LeftScroll_Click - Exit");
        }

        private void AdvancedSettings_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - HelpSupport - AdvancedSettings_Click - Enter");
            (Application.Current.MainWindow as MainWindow).LaunchAdvancedSettings(PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_HELP_SUPPORT"));
            // Runs once LaunchAdvancedSettings returns, re-reading the status and configuration so
            // the cleaning counter shows the printer's current values.
            Fill_helpAndSupport();
            JaguarInvoke.OutputDebugString("PrintingPreferences - HelpSupport - AdvancedSettings_Click - Exit");
        }

        private void btnCleanNow_Click(object sender, RoutedEventArgs e)
        {
            CleanProcess cleanProcess = new CleanProcess();
            cleanProcess.Owner = System.Windows.Application.Current.MainWindow;
            // ShowDialog blocks until the cleaning window closes, so the refresh below sees the
            // count after cleaning.
            cleanProcess.ShowDialog();
            Fill_helpAndSupport();
        }
        private void lblProductManuals_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the same m_HelpFileLink as the knowledge-base label and the first thumbnail.
            Process.Start(((MainWindow)Application.Current.MainWindow).m_HelpFileLink);
        }
        private void lblProductSupport_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Builds the help PDF path under the system directory's spool\drivers folder, choosing
            // the x64 or W32X86 subfolder by operating-system bitness, e.g. SystemDirectory +
            // "\spool\drivers\x64\3\Jaguar_Driver_Help.pdf" on a 64-bit system. Any exception from
            // starting it, such as a missing file, is swallowed.
            string sSysDir = Environment.SystemDirectory;
            bool bx64 = Environment.Is64BitOperatingSystem;
            string filePath;
            try
            {
                filePath = sSysDir + "\\spool\\drivers";
                
                if (bx64 == true)
                {
                    filePath = filePath + "\\x64\\3\\Jaguar_Driver_Help.pdf";
                }
                else
                {
                    filePath = filePath + "\\W32X86\\3\\Jaguar_Driver_Help.pdf";
                }
                Process.Start(filePath);
            }
            catch (Exception)
            {
            }
        }
        private void lblKnowledgeBase_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start(((MainWindow)Application.Current.MainWindow).m_HelpFileLink);
        }
        private void labTechnicalSupport_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Exceptions from Process.Start, for example on a null or empty field, are
                // swallowed, so a click on a missing link does nothing.
                System.Diagnostics.Process.Start(m_xmlFields.Technicalsupport);
            }
            catch (Exception)
            {
            }
        }
        private void lblRequestRepair_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Like the technical-support link, any failure to start the repair link is
                // swallowed.
                System.Diagnostics.Process.Start(m_xmlFields.Requestrepair);
            }
            catch (Exception)
            {
            }
        }
        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // As a Preview (tunnelling) handler, this runs before the ListViewItem updates its
            // selection. A first click on an unselected item therefore only selects it, and a
            // click on the already selected item opens its Filename.
            ListViewItem item = sender as ListViewItem;
            if (item != null && item.IsSelected)
            {
                ImagePage image = (ImagePage)lvFile.SelectedItem;
                if (image != null)
                {
                    System.Diagnostics.Process.Start(image.Filename);
                }
            }
        }
    }
    
}
