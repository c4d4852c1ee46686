/*
 * Provides a WPF page for editing the half-panel settings of the front and back card sides. Each
 * side has an offset-option combo box, an offset slider and a color-threshold slider, and each
 * slider is mirrored by a companion slider. Fill_HalfPanel reads both sides from the main window's
 * m_Devmode, enables tabs by print side and loads the visible side into its controls.
 * GetPageValuesFront and GetPageValuesBack then snapshot the controls, so
 * UpdateApplyBtnStatusFront and UpdateApplyBtnStatusBack can enable Apply only when a control
 * differs from that snapshot. Handlers push edits into pHalfPanelF or pHalfPanelB for the card
 * preview, and Apply writes the controls into m_Devmode, saves it as XML and retakes the snapshot.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using XMLParser;

namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for HalfPanel.xaml
    /// </summary>
    public partial class HalfPanel : Page
    {
        /// <summary>
        /// Working front settings that the combo and offset handlers edit and hand to the card
        /// preview; Fill_HalfPanel and the tab handler reassign it from m_Devmode.frontHalfPanel.
        /// </summary>
        public ZMHalfPanel pHalfPanelF = new ZMHalfPanel();
        public ZMHalfPanel pHalfPanelB = new ZMHalfPanel();
        /// <summary>
        /// Baseline of the front controls taken by GetPageValuesFront, which
        /// UpdateApplyBtnStatusFront compares the live controls against.
        /// </summary>
        private HalfPanelControls PageControlFront;
        private HalfPanelControls PageControlBack;
        private DevModeParser devParser = new DevModeParser();
        /// <summary>
        /// Becomes true once the front side has been loaded; until then UpdateApplyBtnStatusFront
        /// returns early, so control events raised before the first load leave the Apply button as
        /// it is.
        /// </summary>
        private bool bShowPageFront = false;
        private bool bShowPageBack = false;
        /// <summary>
        /// Index of the tab last chosen by the user, 0 for front and 1 for back, recorded by
        /// tabHalfPanel_SelectionChanged.
        /// </summary>
        public int nSelectedTabIndex = 0;
        /// <summary>
        /// True only while tabHalfPanel_SelectionChanged runs; NotifyChanges reads it so that
        /// declining changes during a tab switch does not also call Fill_HalfPanel.
        /// </summary>
        public bool bTabChange = false;

        /// <summary>
        /// Fills the combo boxes before the first snapshot so the baseline sees their initial
        /// state, then disables both Apply buttons; the stored values are loaded later by
        /// Fill_HalfPanel.
        /// </summary>
        public HalfPanel()
        {
            InitializeComponent();
            InitializeControls();
            GetPageValuesFront();
            GetPageValuesBack();
            btnApplyFront.IsEnabled = false;
            btnApplyBack.IsEnabled = false;
        }

        /// <summary>
        /// Records the front controls as the saved baseline; slider values are truncated to int,
        /// e.g. 3.7 becomes 3, matching the casts used when comparing.
        /// </summary>
        public void GetPageValuesFront()
        {
            PageControlFront.OffsetOption = cmbHalfPanelOptionsF.SelectedIndex;
            PageControlFront.OffsetValue = (int)sliderFOffset.Value;
            PageControlFront.ColorThreshold = (int)sliderFColorThreshold.Value;
        }

        public void GetPageValuesBack()
        {
            PageControlBack.OffsetOption = cmbHalfPanelOptionsB.SelectedIndex;
            PageControlBack.OffsetValue = (int)sliderBOffset.Value;
            PageControlBack.ColorThreshold = (int)sliderBColorThreshold.Value;
        }

        /// <summary>
        /// Enables front Apply when any of the three controls differs from the baseline; each check
        /// only raises the flag, so one mismatch is enough and a full match disables the button.
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {
            Boolean bEnabled = false;
            if (false == bShowPageFront)
            {
                return;
            }

            if (PageControlFront.OffsetOption != cmbHalfPanelOptionsF.SelectedIndex)
            {
                bEnabled = true;
            }

            if (PageControlFront.OffsetValue != (int)sliderFOffset.Value)
            {
                bEnabled = true;
            }

            if (PageControlFront.ColorThreshold != (int)sliderFColorThreshold.Value)
            {
                bEnabled = true;
            }

            btnApplyFront.IsEnabled = bEnabled;
        }

        /// <summary>
        /// Same comparison as the front version, for the back controls and the back baseline.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            Boolean bEnabled = false;
            if (false == bShowPageBack)
            {
                return;
            }

            if (PageControlBack.OffsetOption != cmbHalfPanelOptionsB.SelectedIndex)
            {
                bEnabled = true;
            }

            if (PageControlBack.OffsetValue != (int)sliderBOffset.Value)
            {
                bEnabled = true;
            }

            if (PageControlBack.ColorThreshold != (int)sliderBColorThreshold.Value)
            {
                bEnabled = true;
            }

            btnApplyBack.IsEnabled = bEnabled;
        }

        /// <summary>
        /// Item order fixes the index meaning used by the SelectionChanged handlers: 0 Auto, 1
        /// Custom, 2 Left, 3 Right.
        /// </summary>
        private void InitializeControls()
        {
            cmbHalfPanelOptionsF.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_HF_AUTO"));
            cmbHalfPanelOptionsF.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_HF_CUSTOM"));
            cmbHalfPanelOptionsF.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_HF_LEFT"));
            cmbHalfPanelOptionsF.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_HF_RIGHT"));

            cmbHalfPanelOptionsB.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_HF_AUTO"));
            cmbHalfPanelOptionsB.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_HF_CUSTOM"));
            cmbHalfPanelOptionsB.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_HF_LEFT"));
            cmbHalfPanelOptionsB.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_HF_RIGHT"));
        }

        /// <summary>
        /// Reloads both working copies from m_Devmode and sets up tabs by print side: Front enables
        /// only tab 0, Back only tab 1, and any other value enables both and starts on the front.
        /// </summary>
        public void Fill_HalfPanel()
        {
            pHalfPanelF = new ZMHalfPanel();
            pHalfPanelB = new ZMHalfPanel();
            pHalfPanelF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontHalfPanel;
            pHalfPanelB = (Application.Current.MainWindow as MainWindow).m_Devmode.backHalfPanel;
            // Tab 0 holds the front controls and tab 1 the back controls.
            TabItem ItemFront = tabHalfPanel.Items[0] as TabItem;
            TabItem ItemBack = tabHalfPanel.Items[1] as TabItem;
            if ((Application.Current.MainWindow as MainWindow).m_Devmode.printSide == PrintSide.Front)
            {
                ItemFront.IsEnabled = true;
                ItemBack.IsEnabled = false;

                tabHalfPanel.SelectedIndex = 0;
                ShowPageFront();
                // The loaded flag is set after the show call, so on the first load the control
                // events raised while filling skip the Apply check, and the snapshot that follows
                // makes the current values the baseline.
                bShowPageFront = true;
                GetPageValuesFront();
            }
            else if ((Application.Current.MainWindow as MainWindow).m_Devmode.printSide == PrintSide.Back)
            {
                ItemFront.IsEnabled = false;
                ItemBack.IsEnabled = true;

                tabHalfPanel.SelectedIndex = 1;
                ShowPageBack();
                bShowPageBack = true;
                GetPageValuesBack();
            }
            else
            {
                ItemFront.IsEnabled = true;
                ItemBack.IsEnabled = true;

                tabHalfPanel.SelectedIndex = 0;
                ShowPageFront();
                bShowPageFront = true;
                GetPageValuesFront();
            }
        }

        /// <summary>
        /// Switches the card view to the front, then loads the front working copy into the
        /// controls; the combo is selected by its display text from HalfPanelOffsetToString, which
        /// matches because the items are those same strings.
        /// </summary>
        void ShowPageFront()
        {
            (Application.Current.MainWindow as MainWindow).SetCardViewPage(true);
            cmbHalfPanelOptionsF.SelectedValue = HalfPanelOffsetToString(pHalfPanelF.HalfPanel_Offset);
            sliderFOffset.Value = Convert.ToDouble(pHalfPanelF.HalfPanelOffsetValue);
            sliderFColorThreshold.Value = Convert.ToDouble(pHalfPanelF.ColorThreshold);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelF; 
        }

        /// <summary>
        /// Switches the card view to the back and loads the back working copy into the back
        /// controls; the back settings are also handed to CardCtrlViewFront.
        /// </summary>
        void ShowPageBack()
        {
            (Application.Current.MainWindow as MainWindow).SetCardViewPage(false);
            cmbHalfPanelOptionsB.SelectedValue = HalfPanelOffsetToString(pHalfPanelB.HalfPanel_Offset);
            sliderBOffset.Value = Convert.ToDouble(pHalfPanelB.HalfPanelOffsetValue);
            sliderBColorThreshold.Value = Convert.ToDouble(pHalfPanelB.ColorThreshold);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelB; 
        }

        /// <summary>
        /// Resets the front controls to Auto, offset 0 and threshold 10 without saving; the
        /// controls' change handlers update the preview and the Apply state, so Apply is still
        /// needed to persist.
        /// </summary>
        private void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
        {
            DevModeParser devParser = new DevModeParser();
            cmbHalfPanelOptionsF.SelectedValue = HalfPanelOffsetToString(HalfPanelOffset.Auto);
            sliderFOffset.Value = 0;
            sliderFColorThreshold.Value = 10;
        }

        /// <summary>
        /// Copies the front controls into m_Devmode.frontHalfPanel; Convert.ToInt32 rounds the
        /// offset while the cast truncates the threshold, so 5.5 stores 6 and 5 respectively. Also
        /// invoked from NotifyChanges with a null event argument.
        /// </summary>
        private void btnApplyFront_Click(object sender, RoutedEventArgs e)
        {
            DevModeParser devParser = new DevModeParser();
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontHalfPanel.HalfPanel_Offset = StringToHalfPanelOffset((string)cmbHalfPanelOptionsF.Text);
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontHalfPanel.HalfPanelOffsetValue = Convert.ToInt32(sliderFOffset.Value);
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontHalfPanel.ColorThreshold = (int)sliderFColorThreshold.Value;
            // The settings file sits in a config folder under the all-users profile and is named
            // from the printer's full name, serial number and IP address joined by underscores.
            string path = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config" + "\\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";
            // A failed save only changes the message shown; ApplySettings, the new baseline and
            // the disabled Apply button follow in both cases.
            if (devParser.SaveDevmodeXML(path, ref (Application.Current.MainWindow as MainWindow).m_Devmode) == true)
            {
                MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            (Application.Current as App).ApplySettings();
            GetPageValuesFront();
            btnApplyFront.IsEnabled = false;
        }

        /// <summary>
        /// Back counterpart of the front Apply; here the offset goes through a string round trip
        /// and a cast, so it is truncated, e.g. 5.5 stores 5.
        /// </summary>
        private void btnApplyBack_Click(object sender, RoutedEventArgs e)
        {
            DevModeParser devParser = new DevModeParser();
            (Application.Current.MainWindow as MainWindow).m_Devmode.backHalfPanel.HalfPanel_Offset = StringToHalfPanelOffset((string)cmbHalfPanelOptionsB.Text);
            (Application.Current.MainWindow as MainWindow).m_Devmode.backHalfPanel.HalfPanelOffsetValue = (int)Convert.ToDouble(sliderBOffset.Value.ToString());
            (Application.Current.MainWindow as MainWindow).m_Devmode.backHalfPanel.ColorThreshold = (int)sliderBColorThreshold.Value;
            string path = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config" + "\\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";
            if (devParser.SaveDevmodeXML(path, ref (Application.Current.MainWindow as MainWindow).m_Devmode) == true)
            {
                MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            (Application.Current as App).ApplySettings();
            GetPageValuesBack();
            btnApplyBack.IsEnabled = false;
        }

        /// <summary>
        /// Index 0 (Auto) disables and zeroes the offset sliders and enables the threshold; 1
        /// (Custom) enables the offset and disables the threshold; anything else, including Left,
        /// Right or no selection, disables both and zeroes the offset.
        /// </summary>
        private void cmbHalfPanelOptionsF_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string sValue = cmbHalfPanelOptionsF.SelectedItem as string;
            if (cmbHalfPanelOptionsF.SelectedIndex == 0)
            {
                sliderFOffset.IsEnabled = false;
                SliderFOffValue.IsEnabled = false;
                sliderFColorThreshold.IsEnabled = true;
                SliderFColorThresholdValue.IsEnabled = true;
                // Zeroing the offset raises the slider handler, which also writes 0 into the
                // working copy and refreshes the preview.
                sliderFOffset.Value = 0;
                SliderFOffValue.Value = 0;
            }
            else if (cmbHalfPanelOptionsF.SelectedIndex == 1)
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
            // SelectedItem is null when nothing is selected, in which case the working offset
            // option is left unchanged.
            if (sValue != null)
                pHalfPanelF.HalfPanel_Offset = StringToHalfPanelOffset(sValue);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelF;
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Same enable rules and preview update as the front combo, applied to the back controls
        /// and pHalfPanelB.
        /// </summary>
        private void cmbHalfPanelOptionsB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string sValue = cmbHalfPanelOptionsB.SelectedItem as string;
            if (cmbHalfPanelOptionsB.SelectedIndex == 0)
            {
                sliderBOffset.IsEnabled = false;
                SliderBOffValue.IsEnabled = false;
                sliderBColorThreshold.IsEnabled = true;
                SliderBColorThresholdValue.IsEnabled = true;
                sliderBOffset.Value = 0;
                SliderBOffValue.Value = 0;
            }
            else if (cmbHalfPanelOptionsB.SelectedIndex == 1)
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
            if (sValue != null)
                pHalfPanelB.HalfPanel_Offset = StringToHalfPanelOffset(sValue);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelB;
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Mirrors the value into the companion slider, whose handler writes it back; WPF raises
        /// ValueChanged only when the value actually changes, so the pair settles after one round.
        /// </summary>
        private void sliderFOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double value = slider.Value;
            SliderFOffValue.Value = value;

            pHalfPanelF.HalfPanelOffsetValue = Convert.ToInt32(value);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelF;
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Companion of the front offset slider; the Apply state is refreshed through the main
        /// slider's handler when it receives the value.
        /// </summary>
        private void SliderFOffValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double value = slider.Value;
            sliderFOffset.Value = value;
            pHalfPanelF.HalfPanelOffsetValue = Convert.ToInt32(value);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelF;
        }

        /// <summary>
        /// The threshold is not written into pHalfPanelF here; it reaches m_Devmode only through
        /// Apply. The null check covers events raised before the companion slider field has been
        /// assigned.
        /// </summary>
        private void sliderFColorThreshold_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double value = slider.Value;
            if (SliderFColorThresholdValue != null)
                SliderFColorThresholdValue.Value = value;

            UpdateApplyBtnStatusFront();
        }

        private void SliderFColorThresholdValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double value = slider.Value;
            if (sliderFColorThreshold != null)
                sliderFColorThreshold.Value = value;
        }

        /// <summary>
        /// SelectionChanged also bubbles up from the combo boxes inside the tabs, so only events
        /// whose source is the TabControl count as a tab switch.
        /// </summary>
        private void tabHalfPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source is TabControl)
            {
                bTabChange = true;
                nSelectedTabIndex = tabHalfPanel.SelectedIndex;
                if (nSelectedTabIndex == 0)
                {
                    // Moving to the front first offers to apply pending back changes, then reloads
                    // the front from m_Devmode and retakes its baseline.
                    NotifyChanges(1);
                    pHalfPanelF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontHalfPanel;
                    ShowPageFront();
                    bShowPageFront = true;
                    GetPageValuesFront();
                }
                else
                {
                    NotifyChanges(0);
                    pHalfPanelB = (Application.Current.MainWindow as MainWindow).m_Devmode.backHalfPanel;
                    ShowPageBack();
                    bShowPageBack = true;
                    GetPageValuesBack();
                }
            }
            // Cleared even when the event came from a child control, so NotifyChanges outside a
            // tab switch sees false.
            bTabChange = false;
        }

        /// <summary>
        /// Back counterpart of the front offset handler: mirrors to the companion, updates
        /// pHalfPanelB and the preview, then refreshes Apply.
        /// </summary>
        private void sliderBOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double value = slider.Value;
            SliderBOffValue.Value = value;
            pHalfPanelB.HalfPanelOffsetValue = Convert.ToInt32(value);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetHalfPanel = pHalfPanelB;
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Only mirrors into the main back slider, whose handler then updates the working copy,
        /// preview and Apply state.
        /// </summary>
        private void SliderBOffValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double value = slider.Value;
            sliderBOffset.Value = value;
        }

        /// <summary>
        /// Mirrors the back threshold into its companion and refreshes Apply; like the front,
        /// pHalfPanelB is not updated here.
        /// </summary>
        private void sliderBColorThreshold_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double value = slider.Value;
            if (SliderBColorThresholdValue != null)
                SliderBColorThresholdValue.Value = value;

            UpdateApplyBtnStatusBack();
        }

        private void SliderBColorThresholdValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double value = slider.Value;
            if (sliderBColorThreshold != null)
                sliderBColorThreshold.Value = value;
        }

        /// <summary>
        /// Resets the back controls to Auto, offset 0 and threshold 10 without saving.
        /// </summary>
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            DevModeParser devParser = new DevModeParser();
            cmbHalfPanelOptionsB.SelectedValue = HalfPanelOffsetToString(HalfPanelOffset.Auto);
            sliderBOffset.Value = 0;
            sliderBColorThreshold.Value = 10;
        }

        /// <summary>
        /// Index 0 checks the front side, any other value the back. If that side's Apply is
        /// enabled, asks OK/Cancel: OK runs the Apply handler, Cancel disables Apply and, outside a
        /// tab switch, reloads through Fill_HalfPanel. The result is true in every path.
        /// </summary>
        public bool NotifyChanges(int nIndex)
        {
            bool bResult = true;

            if (0 == nIndex)
            {
                if (true == btnApplyFront.IsEnabled)
                {
                    MessageBoxResult result = MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                    if (result == MessageBoxResult.OK)
                    {
                        btnApplyFront_Click(this, null);
                    }
                    else
                    {
                        btnApplyFront.IsEnabled = false;
                        if (false == bTabChange)
                        {
                            Fill_HalfPanel();
                        }
                    }
                }
            }
            else
            {
                if (true == btnApplyBack.IsEnabled)
                {
                    MessageBoxResult result = MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                    if (result == MessageBoxResult.OK)
                    {
                        btnApplyBack_Click(this, null);
                    }
                    else
                    {
                        btnApplyBack.IsEnabled = false;
                        if (false == bTabChange)
                        {
                            Fill_HalfPanel();
                        }
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Maps combo text back to the enum by comparing with each localized resource string; text
        /// matching none of them, such as an empty string, yields Auto.
        /// </summary>
        public HalfPanelOffset StringToHalfPanelOffset(string szVal)
        {
            HalfPanelOffset retValue = HalfPanelOffset.Auto;
            if (szVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_HF_AUTO")) == 0)
            {
                retValue = HalfPanelOffset.Auto;
            }
            else if (szVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_HF_CUSTOM")) == 0)
            {
                retValue = HalfPanelOffset.Custom;
            }
            else if (szVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_HF_LEFT")) == 0)
            {
                retValue = HalfPanelOffset.Left;
            }
            else if (szVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_HF_RIGHT")) == 0)
            {
                retValue = HalfPanelOffset.Right;
            }
            return retValue;
        }

        /// <summary>
        /// Inverse of StringToHalfPanelOffset using the same resource strings; any other enum value
        /// returns the literal "Auto".
        /// </summary>
        public string HalfPanelOffsetToString(HalfPanelOffset halfPanelOffsetOpt)
        {
            switch (halfPanelOffsetOpt)
            {
                case HalfPanelOffset.Auto:
                    return Properties.Resources.ResourceManager.GetString("IDS_HF_AUTO");
                case HalfPanelOffset.Custom:
                    return Properties.Resources.ResourceManager.GetString("IDS_HF_CUSTOM");
                case HalfPanelOffset.Left:
                    return Properties.Resources.ResourceManager.GetString("IDS_HF_LEFT");
                case HalfPanelOffset.Right:
                    return Properties.Resources.ResourceManager.GetString("IDS_HF_RIGHT");
            }
            return "Auto";
        }
    }

    /// <summary>
    /// Holds a URL and a file name, both set by the constructor and exposed as read/write
    /// properties.
    /// </summary>
    public class ImagePage
    {
        public string VideoUrl { get; set; }
        public string Filename { get; set; }

        public ImagePage(string _Url, string _name)
        {
            VideoUrl = _Url;
            Filename = _name;
        }
    }
}
