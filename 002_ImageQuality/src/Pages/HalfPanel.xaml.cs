/*
 * Edits the half-panel settings (offset mode, offset value and color threshold) for the front and
 * back card sides held in the main window's devmode. Fill_HalfPanel reads the print side and the
 * devmode's half-panel objects, fills the controls, then snapshots them into PageControlFront or
 * PageControlBack. Later control changes push the live values to the card preview and enable Apply
 * only when they differ from that snapshot. Apply writes the controls into the devmode, saves it
 * as an XML file and calls the app's ApplySettings. Switching tabs first asks, through
 * NotifyChanges, whether to apply pending edits on the side being left.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using XMLParser;

namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for HalfPanel.xaml
    /// </summary>
    public partial class HalfPanel : System.Windows.Controls.Page
    {
        #region Variables

        /// <summary>
        /// Settings objects taken from the devmode's frontHalfPanel and backHalfPanel. Handlers
        /// write offset edits into them and hand them to the card preview, so the preview follows
        /// edits before Apply.
        /// </summary>
        public ZMHalfPanel pHalfPanelF;
        public ZMHalfPanel pHalfPanelB;
        /// <summary>
        /// Snapshot of the combo index and whole-number slider values from the last load or Apply.
        /// The UpdateApplyBtnStatus methods compare the controls against it.
        /// </summary>
        private HalfPanelControls PageControlFront;  // Changes in the variables in the panel
        private HalfPanelControls PageControlBack;  // Changes in the variables in the panel
        /// <summary>
        /// Stay false until Fill_HalfPanel or a tab switch has shown that side. While false, the
        /// value-changed events raised as the controls are filled cannot enable Apply.
        /// </summary>
        private bool bShowPageFront = false;
        private bool bShowPageBack = false;
        private DevModeParser devParser = new DevModeParser();
        /// <summary>
        /// Set on each tab change raised by the tab control itself: 0 is the front tab and any
        /// other value is the back.
        /// </summary>
        public Int32 nSelectedTabIndex;

        #endregion

        #region Constructor & Methods

        public HalfPanel()
        {
            InitializeComponent();
            InitializeControls();
            // Takes a first snapshot so the change checks have a baseline. Fill_HalfPanel replaces
            // it for the side it shows once the devmode values are loaded.
            GetPageValuesFront();
            GetPageValuesBack();
            // Nothing is pending yet, so both Apply buttons start disabled.
            btnApplyFront.IsEnabled = false;
            btnApplyBack.IsEnabled = false;
        }
        /// <summary>
        /// Gets the values on the panel
        /// </summary>
        /// 
        public void GetPageValuesFront()
        {
            // Slider values are cast to Int32, which truncates, so 12.8 is stored as 12.
            PageControlFront.OffsetOption = cmbHalfPanelOptionsF.SelectedIndex;
            PageControlFront.OffsetValue = (Int32)(sliderFOffset.Value);
            PageControlFront.ColorThreshold = (Int32)(sliderFColorThreshold.Value);
        }

        public void GetPageValuesBack()
        {
            PageControlBack.OffsetOption = cmbHalfPanelOptionsB.SelectedIndex;
            PageControlBack.OffsetValue = (Int32)(sliderBOffset.Value);
            PageControlBack.ColorThreshold = (Int32)(sliderBColorThreshold.Value);
        }

        /// <summary>
        /// Enables Apply when any of the three controls differs from the snapshot and disables it
        /// otherwise. For example, a snapshot offset of 10 and a slider at 10.6 count as equal
        /// after the cast, while 11.0 enables Apply. Does nothing until the front page has been
        /// shown.
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {
            Boolean bChanged = false;

            if (bShowPageFront == false)
                return;

            if (PageControlFront.OffsetOption != cmbHalfPanelOptionsF.SelectedIndex)
                bChanged = true;
            if (PageControlFront.OffsetValue != (Int32)(sliderFOffset.Value))
                bChanged = true;
            if (PageControlFront.ColorThreshold != (Int32)(sliderFColorThreshold.Value))
                bChanged = true;

            btnApplyFront.IsEnabled = bChanged;
        }

        /// <summary>
        /// Same check as the front version, run against the back snapshot and the back controls.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            Boolean bChanged = false;

            if (bShowPageBack == false)
                return;

            if (PageControlBack.OffsetOption != cmbHalfPanelOptionsB.SelectedIndex)
                bChanged = true;
            if (PageControlBack.OffsetValue != (Int32)(sliderBOffset.Value))
                bChanged = true;
            if (PageControlBack.ColorThreshold != (Int32)(sliderBColorThreshold.Value))
                bChanged = true;

            btnApplyBack.IsEnabled = bChanged;
        }

        private void InitializeControls()
        {
            // The item order matters. The selection handlers treat index 0 as Auto, 1 as Custom
            // and 2 or 3 as a side. Loading selects items by the string the parser returns, so the
            // parser's strings must match these texts.
            cmbHalfPanelOptionsF.Items.Add("Auto");
            cmbHalfPanelOptionsF.Items.Add("Custom");
            cmbHalfPanelOptionsF.Items.Add("Left Side");
            cmbHalfPanelOptionsF.Items.Add("Right Side");

            cmbHalfPanelOptionsB.Items.Add("Auto");
            cmbHalfPanelOptionsB.Items.Add("Custom");
            cmbHalfPanelOptionsB.Items.Add("Left Side");
            cmbHalfPanelOptionsB.Items.Add("Right Side");
        }

        public void Fill_HalfPanel()
        {
            pHalfPanelF = new ZMHalfPanel();
            pHalfPanelB = new ZMHalfPanel();
            // Points the page at the devmode's own half-panel settings for both sides.
            pHalfPanelF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontHalfPanel;
            pHalfPanelB = (Application.Current.MainWindow as MainWindow).m_Devmode.backHalfPanel;

            TabItem tabItem1F = tabHalfPanel.Items[0] as TabItem;
            TabItem tabItem2B = tabHalfPanel.Items[1] as TabItem;

            // The print side decides which tabs can be chosen. Front enables only the front tab,
            // Back only the back tab, and any other value enables both and opens on the front.
            PrintSide printSide = (Application.Current.MainWindow as MainWindow).m_Devmode.printSide;

            if (printSide == PrintSide.Front)
            {
                tabItem1F.IsEnabled = true;
                tabItem2B.IsEnabled = false;
                tabHalfPanel.SelectedIndex = 0;
                // ShowPageFront runs before the flag is set, so the events it raises don't enable
                // Apply. The snapshot is then taken from the values just loaded.
                ShowPageFront();
                bShowPageFront = true;
                GetPageValuesFront();
            }
            else if (printSide == PrintSide.Back)
            {
                tabItem1F.IsEnabled = false;
                tabItem2B.IsEnabled = true;
                tabHalfPanel.SelectedIndex = 1;
                ShowPageBack();
                bShowPageBack = true;
                GetPageValuesBack();
            }
            else
            {
                tabItem1F.IsEnabled = true;
                tabItem2B.IsEnabled = true;
                tabHalfPanel.SelectedIndex = 0;
                ShowPageFront();
                bShowPageFront = true;
                GetPageValuesFront();
            }
        }

        /// <summary>
        /// Tells the main window to show the card view for the front (argument true) and loads the
        /// front settings into the combo and sliders. It then passes those settings to the preview
        /// control.
        /// </summary>
        private void ShowPageFront()
        {
            (Application.Current.MainWindow as MainWindow).SetCardViewPage(true);
            cmbHalfPanelOptionsF.SelectedValue = devParser.HalfPanelOffsetToString(pHalfPanelF.HalfPanel_Offset);
            sliderFOffset.Value = Convert.ToDouble(pHalfPanelF.HalfPanelOffsetValue);
            sliderFColorThreshold.Value = Convert.ToDouble(pHalfPanelF.ColorThreshold);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelF;
        }
        /// <summary>
        /// Back counterpart of ShowPageFront: it shows the card view with false and loads
        /// pHalfPanelB into the back controls and the preview.
        /// </summary>
        private void ShowPageBack()
        {
            (Application.Current.MainWindow as MainWindow).SetCardViewPage(false);
            cmbHalfPanelOptionsB.SelectedValue = devParser.HalfPanelOffsetToString(pHalfPanelB.HalfPanel_Offset);
            sliderBOffset.Value = Convert.ToDouble(pHalfPanelB.HalfPanelOffsetValue);
            sliderBColorThreshold.Value = Convert.ToDouble(pHalfPanelB.ColorThreshold);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelB;
        }
        #endregion

        #region UIEvents

        /// <summary>
        /// Resets the front controls to Auto, offset 0 and threshold 50 without saving. The change
        /// handlers then enable Apply if these differ from the snapshot.
        /// </summary>
        private void btnRestoreDefaultsFront_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DevModeParser devParser = new DevModeParser();
            cmbHalfPanelOptionsF.SelectedValue = devParser.HalfPanelOffsetToString(HalfPanelOffset.AUTO_HALF);
            sliderFOffset.Value = 0;
            sliderFColorThreshold.Value = 50;
        }

        /// <summary>
        /// Writes the front controls into the devmode, then saves and applies it. The offset goes
        /// through Convert.ToInt32, which rounds half to even, so 2.5 becomes 2 and 2.7 becomes 3.
        /// </summary>
        private void btnApplyFront_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DevModeParser devParser = new DevModeParser();
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontHalfPanel.HalfPanel_Offset = devParser.StringToHalfPanelOffset(cmbHalfPanelOptionsF.Text);
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontHalfPanel.HalfPanelOffsetValue = Convert.ToInt32(sliderFOffset.Value);
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontHalfPanel.ColorThreshold = Convert.ToInt32(sliderFColorThreshold.Value.ToString());

            // The config path is the all-users profile folder plus the full printer name, serial
            // number and IP address joined by underscores. For name P, serial S and address A, the
            // file is P_S_A.xml.
            string sDevmodeConfigFile = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") +
                                        "\\ZC Printer Drivers\\Config\\" +
                                        (Application.Current as App).PrinterFullname + "_" +
                                        (Application.Current as App).PrinterSerialNo + "_" +
                                        (Application.Current as App).PrinterIPAddress + ".xml";
            // Only the message depends on the save result. ApplySettings, the new snapshot and
            // disabling Apply run either way.
            if (devParser.SaveDevmodeXML(sDevmodeConfigFile, ref (Application.Current.MainWindow as MainWindow).m_Devmode))
            {
                MessageBox.Show("Printer settings have been saved successfully", (Application.Current as App).PrinterName,
                                                                                   MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("Failed to save printer settings", (Application.Current as App).PrinterName,
                                                                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            (Application.Current as App).ApplySettings();
            GetPageValuesFront();
            btnApplyFront.IsEnabled = false;
        }

        /// <summary>
        /// Back counterpart of btnApplyFront_Click. Here the offset is cast from double, which
        /// truncates, so 2.7 is saved as 2 rather than 3.
        /// </summary>
        private void btnApplyBack_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DevModeParser devParser = new DevModeParser();
            (Application.Current.MainWindow as MainWindow).m_Devmode.backHalfPanel.HalfPanel_Offset = devParser.StringToHalfPanelOffset(cmbHalfPanelOptionsB.Text);
            (Application.Current.MainWindow as MainWindow).m_Devmode.backHalfPanel.HalfPanelOffsetValue = (Int32)(Convert.ToDouble((sliderBOffset.Value.ToString())));
            (Application.Current.MainWindow as MainWindow).m_Devmode.backHalfPanel.ColorThreshold = Convert.ToInt32(sliderBColorThreshold.Value.ToString());

            string sDevmodeConfigFile = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") +
                                        "\\ZC Printer Drivers\\Config\\" +
                                        (Application.Current as App).PrinterFullname + "_" +
                                        (Application.Current as App).PrinterSerialNo + "_" +
                                        (Application.Current as App).PrinterIPAddress + ".xml";
            if (devParser.SaveDevmodeXML(sDevmodeConfigFile, ref (Application.Current.MainWindow as MainWindow).m_Devmode))
            {
                MessageBox.Show("Printer settings have been saved successfully", (Application.Current as App).PrinterName,
                                                                                   MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("Failed to save printer settings", (Application.Current as App).PrinterName,
                                                                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            (Application.Current as App).ApplySettings();
            GetPageValuesBack();
            btnApplyBack.IsEnabled = false;
        }

        /// <summary>
        /// Enables the controls that fit the chosen mode. Auto allows only the threshold and zeroes
        /// the offset, Custom allows only the offset, and the side modes lock both and zero the
        /// offset. The chosen text is converted back to a HalfPanelOffset for the preview.
        /// </summary>
        private void cmbHalfPanelOptionsF_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            String select = cmbHalfPanelOptionsF.SelectedItem as String;

            if (cmbHalfPanelOptionsF.SelectedIndex == 0) // Auto
            {
                sliderFOffset.IsEnabled = false;
                SliderFOffValue.IsEnabled = false;
                sliderFColorThreshold.IsEnabled = true;
                SliderFColorThresholdValue.IsEnabled = true;

                sliderFOffset.Value = 0;
                SliderFOffValue.Value = 0;
            }
            else if (cmbHalfPanelOptionsF.SelectedIndex == 1) // Custom
            {
                sliderFOffset.IsEnabled = true;
                SliderFOffValue.IsEnabled = true;
                sliderFColorThreshold.IsEnabled = false;
                SliderFColorThresholdValue.IsEnabled = false;
            }
            else
            {
                sliderFOffset.IsEnabled = false;
                SliderFOffValue.IsEnabled = false;
                sliderFColorThreshold.IsEnabled = false;
                SliderFColorThresholdValue.IsEnabled = false;

                sliderFOffset.Value = 0;
                SliderFOffValue.Value = 0;
            }

            // SelectedItem is null when nothing is selected, in which case the offset mode in
            // pHalfPanelF is left unchanged.
            if (select != null)
                pHalfPanelF.HalfPanel_Offset = devParser.StringToHalfPanelOffset(select);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelF;
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back counterpart of the front selection handler, updating pHalfPanelB and the back Apply
        /// state.
        /// </summary>
        private void cmbHalfPanelOptionsB_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            String select = cmbHalfPanelOptionsB.SelectedItem as String;

            if (cmbHalfPanelOptionsB.SelectedIndex == 0) // Auto
            {
                sliderBOffset.IsEnabled = false;
                SliderBOffValue.IsEnabled = false;
                sliderBColorThreshold.IsEnabled = true;
                SliderBColorThresholdValue.IsEnabled = true;

                sliderBOffset.Value = 0;
                SliderBOffValue.Value = 0;
            }
            else if (cmbHalfPanelOptionsB.SelectedIndex == 1) // Custom
            {
                sliderBOffset.IsEnabled = true;
                SliderBOffValue.IsEnabled = true;
                sliderBColorThreshold.IsEnabled = false;
                SliderBColorThresholdValue.IsEnabled = false;
            }
            else
            {
                sliderBOffset.IsEnabled = false;
                SliderBOffValue.IsEnabled = false;
                sliderBColorThreshold.IsEnabled = false;
                SliderBColorThresholdValue.IsEnabled = false;

                sliderBOffset.Value = 0;
                SliderBOffValue.Value = 0;
            }

            if (select != null)
                pHalfPanelB.HalfPanel_Offset = devParser.StringToHalfPanelOffset(select);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelB;
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Mirrors the value into the paired SliderFOffValue control. The two handlers set each
        /// other, and the loop stops because WPF raises ValueChanged only when the value actually
        /// changes.
        /// </summary>
        private void sliderFOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Double value = (sender as Slider).Value;
            SliderFOffValue.Value = value;
            // Convert.ToInt32 rounds to the nearest whole number, with halves going to even.
            pHalfPanelF.HalfPanelOffsetValue = Convert.ToInt32(value);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelF;
            UpdateApplyBtnStatusFront();
        }

        private void SliderFOffValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Double value = (sender as Slider).Value;
            sliderFOffset.Value = value;
            pHalfPanelF.HalfPanelOffsetValue = Convert.ToInt32(value);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelF;
        }

        /// <summary>
        /// Threshold edits only update the paired control and the Apply state. They reach the
        /// devmode through Apply, not through pHalfPanelF.
        /// </summary>
        private void sliderFColorThreshold_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Double value = (sender as Slider).Value;
            // Guards against the paired control not existing yet, as while InitializeComponent is
            // still creating the controls.
            if (SliderFColorThresholdValue != null)
                SliderFColorThresholdValue.Value = value;

            UpdateApplyBtnStatusFront();
        }

        private void SliderFColorThresholdValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Double value = (sender as Slider).Value;
            if (sliderFColorThreshold != null)
                sliderFColorThreshold.Value = value;
        }

        /// <summary>
        /// Reacts only to the tab control's own selection. SelectionChanged is a bubbling routed
        /// event, so selection changes in the combo boxes inside the tabs also arrive here.
        /// </summary>
        private void tabHalfPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source is TabControl)
            {
                nSelectedTabIndex = tabHalfPanel.SelectedIndex;

                if (nSelectedTabIndex == 0)
                {
                    // Entering the front tab means leaving the back, so pending back edits are
                    // offered for apply first; index 1 selects the back check.
                    NotifyChanges(1);
                    // Reloads from the devmode so the page shows the saved values, then takes a
                    // fresh snapshot.
                    pHalfPanelF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontHalfPanel;
                    ShowPageFront();
                    bShowPageFront = true;
                    GetPageValuesFront();
                }
                else
                {
                    // Entering the back tab first checks the front side being left.
                    NotifyChanges(0);
                    pHalfPanelB = (Application.Current.MainWindow as MainWindow).m_Devmode.backHalfPanel;
                    ShowPageBack();
                    bShowPageBack = true;
                    GetPageValuesBack();
                }
            }
        }

        private void sliderBOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Double value = (sender as Slider).Value;
            SliderBOffValue.Value = value;
            pHalfPanelB.HalfPanelOffsetValue = Convert.ToInt32(value);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelB;
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Setting sliderBOffset raises its handler, which updates pHalfPanelB, the preview and the
        /// Apply state.
        /// </summary>
        private void SliderBOffValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Double value = (sender as Slider).Value;
            sliderBOffset.Value = value;
        }

        private void sliderBColorThreshold_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Double value = (sender as Slider).Value;
            if (SliderBColorThresholdValue != null)
                SliderBColorThresholdValue.Value = value;

            UpdateApplyBtnStatusBack();
        }

        private void SliderBColorThresholdValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Double value = (sender as Slider).Value;
            if (sliderBColorThreshold != null)
                sliderBColorThreshold.Value = value;
        }

        /// <summary>
        /// Back counterpart of btnRestoreDefaultsFront_Click.
        /// </summary>
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            DevModeParser devParser = new DevModeParser();
            cmbHalfPanelOptionsB.SelectedValue = devParser.HalfPanelOffsetToString(HalfPanelOffset.AUTO_HALF);
            sliderBOffset.Value = 0;
            sliderBColorThreshold.Value = 50;
        }
        /// <summary>
        /// nIndex 0 checks the front side and any other value checks the back. Edits count as
        /// pending only while that side's Apply is enabled. OK applies and saves them, and Cancel
        /// disables Apply and reloads the front from the devmode, or the back through
        /// Fill_HalfPanel. Always returns true.
        /// </summary>
        public Boolean NotifyChanges(Int32 nIndex)
        {
            Boolean bRetval = true;
            if (nIndex == 0)
            {
                if (btnApplyFront.IsEnabled == true)
                {
                    if (MessageBox.Show("Do you want to apply the changes?", (Application.Current as App).PrinterName,
                                      MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                    {
                        // Passing null event args works because the Apply handler reads neither
                        // sender nor e.
                        btnApplyFront_Click(this, null);
                    }
                    else
                    {
                        pHalfPanelF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontHalfPanel;
                        ShowPageFront();
                        GetPageValuesFront();
                        btnApplyFront.IsEnabled = false;
                    }
                }
            }
            else
            {
                if (btnApplyBack.IsEnabled == true)
                {
                    if (MessageBox.Show("Do you want to apply the changes?", (Application.Current as App).PrinterName,
                                       MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                    {
                        btnApplyBack_Click(this, null);
                    }
                    else
                    {
                        btnApplyBack.IsEnabled = false;
                        // Fill_HalfPanel selects the tab for the current print side and reloads
                        // that side from the devmode.
                        Fill_HalfPanel();
                    }
                }
            }
            return bRetval;
        }

        #endregion
    }
}
