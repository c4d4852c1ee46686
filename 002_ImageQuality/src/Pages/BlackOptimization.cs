/*
 * Edits the per-side monochrome print settings (preheat, brightness, contrast) and resin intensity
 * of a card printer on a two-tab page, with the front side on tab 0 and the back on tab 1.
 * Fill_BlackOptimization loads the page: it points the page at the main window's devmode front and
 * back mono settings, which the brightness and contrast handlers then write into. It also reads
 * the intensity limits and values from the printer's configuration XML into oConfig, and enables
 * tabs and preview views for the side the main window says to optimize. Each slider is mirrored by
 * a paired value control, brightness and contrast changes go straight to the card preview, and a
 * snapshot of the last loaded or applied values decides whether a side's Apply button is enabled.
 * Apply writes the devmode and intensity, sends the intensity setting to the printer and, on
 * success, saves the devmode to a local XML file; leaving a tab with pending changes first asks
 * whether to apply them.
 */
namespace ImageQuality.Pages
{
    using ImageQuality.Communication;
    using ImageQuality.Properties;
    using System;
    using System.Data;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using XMLParser;

    /// <summary>
    /// Interaction logic for BlackOptimization.xaml
    /// </summary>
    public partial class BlackOptimization : Page
    {
        /// <summary>
        /// Printer configuration filled by GetIntensityValues. Its kResinFront and kResinBack
        /// entries give the intensity sliders their range and value, BlackSave_Click writes the
        /// chosen intensity back into it before composing the XML for the printer, and
        /// ShowPageFront and ShowPageBack read it to reload the sliders.
        /// </summary>
        ZMConfiguration oConfig = new ZMConfiguration();
        
        /// <summary>
        /// Tab index recorded by TabBlackOpt_SelectionChanged on each tab switch; 0 is the front
        /// tab and any other index is handled as the back.
        /// </summary>
        public int nSelectedTabIndex;
        /// <summary>
        /// Mono settings the front tab shows and previews. Fill_BlackOptimization and a switch to
        /// the front tab take it from the devmode's frontMono, and the brightness and contrast
        /// handlers write into it before handing it to the card preview.
        /// </summary>
        public MonoOptions pBlackOptimizeSettingsF;
        /// <summary>
        /// Back-side counterpart of pBlackOptimizeSettingsF, taken from the devmode's backMono.
        /// </summary>
        public MonoOptions pBlackOptimizeSettingsB;

        /// <summary>
        /// Baseline of the front sliders as last loaded or applied; UpdateApplyBtnStatusFront
        /// enables Apply only while a slider differs from it.
        /// </summary>
        BlackOptimizationControls PageControlFront;
        /// <summary>
        /// Baseline of the back sliders, used the same way by UpdateApplyBtnStatusBack.
        /// </summary>
        BlackOptimizationControls PageControlBack;

        /// <summary>
        /// Stays false until ShowPageFront has run once, so slider changes made while the page is
        /// being built cannot enable the front Apply button.
        /// </summary>
        bool bShowPageFront;
        /// <summary>
        /// Same gate for the back Apply button, set by ShowPageBack.
        /// </summary>
        bool bShowPageBack;
        /// <summary>
        /// True only while TabBlackOpt_SelectionChanged handles a tab switch. It tells
        /// NotifyChanges not to reload the whole page when the user declines to apply, because the
        /// tab switch reloads the newly shown side itself.
        /// </summary>
        public bool bTabChange;

        /// <summary>
        /// Takes the XAML defaults as the first baseline and starts with both Apply buttons
        /// disabled; printer values reach the sliders only when Fill_BlackOptimization runs.
        /// </summary>
        public BlackOptimization()
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - Constructor -Enter");
            this.InitializeComponent();

            GetPageValuesFront();
            GetPageValuesBack();
            btnApply.IsEnabled = false;
            btnBApply.IsEnabled = false;
            App.OutputDebugString("ImageQuality - BlackOptimization - Constructor -Exit");

        }

        /// <summary>
        /// Copies the four front slider values into the baseline, truncated to int (12.7 becomes
        /// 12). ShowPageFront and btnApply_Click call it so that freshly loaded or just-applied
        /// values count as unchanged.
        /// </summary>
        public void GetPageValuesFront()
        {
            PageControlFront.Intensity = (int)sliderFIntensity.Value;
            PageControlFront.PreHeat = (int)sliderFPreheat.Value;
            PageControlFront.Brightness = (int)sliderBrightness.Value;
            PageControlFront.Contrast = (int)sliderContrast.Value;
        }

        public void GetPageValuesBack()
        {
            PageControlBack.Intensity = (int)sliderBIntensity.Value;
            PageControlBack.PreHeat = (int)sliderBPreheat.Value;
            PageControlBack.Brightness = (int)sliderBBrightness.Value;
            PageControlBack.Contrast = (int)sliderBContrast.Value;
        }


        /// <summary>
        /// Enables front Apply when any of the four sliders, cast to int, differs from the
        /// baseline, and disables it when all match again; moving a slider from 5 to 8 and back to
        /// 5 leaves Apply disabled. The button is not touched until the front page has been shown.
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {
            bool bStatus = false;

            if (!bShowPageFront)
                return;

            if (PageControlFront.Intensity != (int)sliderFIntensity.Value)
                bStatus = true;
            if (PageControlFront.PreHeat != (int)sliderFPreheat.Value)
                bStatus = true;
            if (PageControlFront.Brightness != (int)sliderBrightness.Value)
                bStatus = true;
            if (PageControlFront.Contrast != (int)sliderContrast.Value)
                bStatus = true;

            btnApply.IsEnabled = bStatus;
        }

        /// <summary>
        /// Back counterpart of UpdateApplyBtnStatusFront, gated by bShowPageBack.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            bool bStatus = false;

            if (!bShowPageBack)
                return;

            if (PageControlBack.Intensity != (int)sliderBIntensity.Value)
                bStatus = true;
            if (PageControlBack.PreHeat != (int)sliderBPreheat.Value)
                bStatus = true;
            if (PageControlBack.Brightness != (int)sliderBBrightness.Value)
                bStatus = true;
            if (PageControlBack.Contrast != (int)sliderBContrast.Value)
                bStatus = true;

            btnBApply.IsEnabled = bStatus;
        }

        /// <summary>
        /// Fetches the printer's configuration XML into a buffer of 16 * 4096 + 256 = 65,792
        /// characters and parses it into oConfig. It then sets the range and value of both
        /// intensity sliders and their paired value controls from kResinFront and kResinBack.
        /// </summary>
        private void GetIntensityValues()
        {
            StringBuilder strBufGetConfig = new StringBuilder(16 * 4096 + 256);
            string szConfigXML = "";
            string szUpdatedXML = "";
            SetPrinterID DevModeVal = new SetPrinterID();

            ConfigXMLParser oConfigParser = new ConfigXMLParser();

            // Any exception from the printer call, the parse or a missing entry is swallowed. If
            // kResinFront is null, the front assignments throw before the back ones run, so
            // neither side's sliders get new values.
            try
            {
                JaguarInvoke.GetXML((Application.Current as App).PrinterName, "Get Config", strBufGetConfig, 16 * 4096 + 256);
                szConfigXML = strBufGetConfig.ToString();
                oConfigParser.ParseConfiguration(ref oConfig, ref szConfigXML, ref szUpdatedXML);

                sliderFIntensity.Minimum = oConfig.imagingParam.userPowerAdjustments.kResinFront.min;
                sliderFIntensity.Maximum = oConfig.imagingParam.userPowerAdjustments.kResinFront.max;
                sliderFIntensity.Value = oConfig.imagingParam.userPowerAdjustments.kResinFront.val;

                sliderFIntensityValue.Minimum = oConfig.imagingParam.userPowerAdjustments.kResinFront.min;
                sliderFIntensityValue.Maximum = oConfig.imagingParam.userPowerAdjustments.kResinFront.max;
                sliderFIntensityValue.Value = oConfig.imagingParam.userPowerAdjustments.kResinFront.val;

                sliderBIntensity.Minimum = oConfig.imagingParam.userPowerAdjustments.kResinBack.min;
                sliderBIntensity.Maximum = oConfig.imagingParam.userPowerAdjustments.kResinBack.max;
                sliderBIntensity.Value = oConfig.imagingParam.userPowerAdjustments.kResinBack.val;

                sliderBIntensityValue.Minimum = oConfig.imagingParam.userPowerAdjustments.kResinBack.min;
                sliderBIntensityValue.Maximum = oConfig.imagingParam.userPowerAdjustments.kResinBack.max;
                sliderBIntensityValue.Value = oConfig.imagingParam.userPowerAdjustments.kResinBack.val;
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Reloads the page from the main window's devmode and the printer's configuration. It then
        /// enables the tabs and card preview views for the side or sides named by the main window's
        /// KOptimization and shows the matching tab. NotifyChanges also calls it to discard edits
        /// outside a tab switch.
        /// </summary>
        public void Fill_BlackOptimization()
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - Fill_BlackOptimization -Enter");

            pBlackOptimizeSettingsF = new MonoOptions();
            pBlackOptimizeSettingsB = new MonoOptions();

            pBlackOptimizeSettingsF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono;
            pBlackOptimizeSettingsB = (Application.Current.MainWindow as MainWindow).m_Devmode.backMono;

            GetIntensityValues();

            TabItem tbItem;
            // Items[0] is the front tab and Items[1] the back tab throughout this page.
            tbItem = this.TabBlackOpt.Items[0] as TabItem;
            TabItem tbBItem;
            tbBItem = this.TabBlackOpt.Items[1] as TabItem;

            switch ((Application.Current.MainWindow as MainWindow).KOptimization)
            {
                // With no side to optimize, both tabs and both preview views are disabled and
                // neither ShowPage method runs, so the bShowPage flags keep their earlier state.
                case OptimizationSide.optimizeSideNone:
                    tbItem.IsEnabled = false;
                    tbBItem.IsEnabled = false;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = false;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = false;
                    break;
                case OptimizationSide.optimizeSideFront:
                    tbItem.IsEnabled = true;
                    tbBItem.IsEnabled = false;
                    // Setting SelectedIndex to the index already selected raises no
                    // SelectionChanged, so ShowPageFront is called below to load the sliders
                    // either way; when the index does change, TabBlackOpt_SelectionChanged loads
                    // them as well.
                    TabBlackOpt.SelectedIndex = 0;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = false;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = false;
                    
                    ShowPageFront();
                    break;
                case OptimizationSide.optimizeSideBack:
                    tbItem.IsEnabled = false;
                    tbBItem.IsEnabled = true;
                    TabBlackOpt.SelectedIndex = 1;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = true;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;
                    
                    ShowPageBack();
                    break;
                // Both sides are editable; the front tab is selected first.
                case OptimizationSide.optimizeSideBoth:
                    tbItem.IsEnabled = true;
                    tbBItem.IsEnabled = true;
                    TabBlackOpt.SelectedIndex = 0;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = true;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;
                    ShowPageFront();
                    break;
                // Any other KOptimization value leaves tabs and preview views as they were.
                default:
                    break;
            }
            App.OutputDebugString("ImageQuality - BlackOptimization - Fill_BlackOptimization -Exit");
        }

        /// <summary>
        /// Stores one side's settings: preheat, brightness and contrast go into the main window's
        /// devmode, and intensity goes into oConfig. The intensity setting is then sent to the
        /// printer and, if accepted, the whole devmode is saved to a per-printer local XML file. A
        /// message box reports success, an out-of-range intensity or a failure.
        /// </summary>
        private void BlackSave_Click(bool bFront)
        {
            string szConfigXML = "";
            string szUpdateXML = "";
            App.OutputDebugString("ImageQuality - BlackOptimization - BlackSave_Click -Enter");

            // Convert.ToSByte on the value's string form accepts only whole numbers from -128 to
            // 127; a value such as 2.5 or 200 makes it throw, and nothing in this method catches
            // it.
            if (bFront == true)
            {
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.kPreHeat = System.Convert.ToSByte(sliderFPreheat.Value.ToString());
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.brightness = System.Convert.ToSByte(sliderBrightness.Value.ToString());
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.contrast = System.Convert.ToSByte(sliderContrast.Value.ToString());

                // An intensity outside the printer's min..max stops the save with a message
                // showing the allowed range; with min 50 and max 150, a value of 160 takes this
                // branch. The three devmode fields are already written by then, and nothing is
                // sent or saved. When kResinFront is null, both the check and the intensity update
                // are skipped and the save goes on.
                if (oConfig.imagingParam.userPowerAdjustments.kResinFront != null && (sliderFIntensity.Value < oConfig.imagingParam.userPowerAdjustments.kResinFront.min || sliderFIntensity.Value > oConfig.imagingParam.userPowerAdjustments.kResinFront.max))
                {

                    string szMsg = string.Format(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_INTENSITY_VALUES"),
                                                    oConfig.imagingParam.userPowerAdjustments.kResinFront.min,
                                                    oConfig.imagingParam.userPowerAdjustments.kResinFront.max);

                    MessageBox.Show(szMsg, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }
                else if (oConfig.imagingParam.userPowerAdjustments.kResinFront != null)
                    oConfig.imagingParam.userPowerAdjustments.kResinFront.val = (int)sliderFIntensity.Value;
            }
            else
            {
                (Application.Current.MainWindow as MainWindow).m_Devmode.backMono.kPreHeat = System.Convert.ToSByte(sliderBPreheat.Value.ToString());
                (Application.Current.MainWindow as MainWindow).m_Devmode.backMono.brightness = System.Convert.ToSByte(sliderBBrightness.Value.ToString());
                (Application.Current.MainWindow as MainWindow).m_Devmode.backMono.contrast = System.Convert.ToSByte(sliderBContrast.Value.ToString());

                // Same range check for the back side, against kResinBack.
                if (oConfig.imagingParam.userPowerAdjustments.kResinBack != null && (sliderBIntensity.Value < oConfig.imagingParam.userPowerAdjustments.kResinBack.min || sliderBIntensity.Value > oConfig.imagingParam.userPowerAdjustments.kResinBack.max))
                {
                    string szMsg = string.Format(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_INTENSITY_VALUES"),
                                                    oConfig.imagingParam.userPowerAdjustments.kResinBack.min,
                                                    oConfig.imagingParam.userPowerAdjustments.kResinBack.max);
                    MessageBox.Show(szMsg, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }
                else if (oConfig.imagingParam.userPowerAdjustments.kResinBack != null)
                    oConfig.imagingParam.userPowerAdjustments.kResinBack.val = (int)sliderBIntensity.Value;
            }

            ConfigXMLWriter oConfigWriter = new ConfigXMLWriter(false);
            // Composes the resin intensity configuration XML from oConfig, which now holds the
            // intensity just chosen.
            oConfigWriter.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SETTING_RESIN_INTENSITY, ref szConfigXML, ref szUpdateXML);

            JaguarInvoke.OutputDebugString(szConfigXML);
            // The length passed is the XML string's character count. The devmode is saved locally
            // only when the printer reports NO_ERROR; otherwise the failure message is shown and
            // the local file is left alone.
            if (JaguarInvoke.SetXML((Application.Current as App).PrinterName, "Set Config", szConfigXML, szConfigXML.Length) == (int)SetErrors.NO_ERROR)
            {
                DevModeParser devModeParser = new DevModeParser();
                string szLocalXMLPath = string.Empty;
                // The file sits in a configuration folder under the all-users profile and is named
                // from the printer's full name, serial number and IP address joined by
                // underscores, giving each printer its own copy.
                szLocalXMLPath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";
                if (devModeParser.SaveDevmodeXML(szLocalXMLPath, ref (Application.Current.MainWindow as MainWindow).m_Devmode))
                {
                    MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                }
            }
            else
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
            }

            App.OutputDebugString("ImageQuality - BlackOptimization - BlackSave_Click -Exit");
        }

        /// <summary>
        /// Saves the front side, calls the application's ApplySettings and takes the current
        /// sliders as the new baseline. These later steps also run when BlackSave_Click returned
        /// early on an out-of-range intensity, so Apply ends up disabled in that case too.
        /// NotifyChanges calls this handler with null event args, which are not used.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - btnApply_Click -Enter");
            BlackSave_Click(true);
            ((App)Application.Current).ApplySettings();
            GetPageValuesFront();
            btnApply.IsEnabled = false;
            App.OutputDebugString("ImageQuality - BlackOptimization - btnApply_Click -Exit");

        }

        /// <summary>
        /// Resets the front sliders to preheat, brightness and contrast 0 and intensity 100,
        /// without saving. Each assignment runs its ValueChanged handler, so the paired controls
        /// and preview follow and Apply is enabled if the result differs from the baseline. WPF
        /// coerces 100 into the slider's range, so with a maximum of 80 the slider shows 80.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - btnRestoreDefaults_Click -Enter");
            sliderFPreheat.Value = 0;
            sliderBrightness.Value = 0;
            sliderContrast.Value = 0;
            sliderFIntensity.Value = 100;
            App.OutputDebugString("ImageQuality - BlackOptimization - btnRestoreDefaults_Click -Exit");

        }

        /// <summary>
        /// Back counterpart of btnRestoreDefaults_Click; nothing is saved until btnBApply_Click.
        /// </summary>
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - btnRestoreDefaultsBack_Click -Enter");
            sliderBPreheat.Value = 0;
            sliderBBrightness.Value = 0;
            sliderBContrast.Value = 0;
            sliderBIntensity.Value = 100;
            App.OutputDebugString("ImageQuality - BlackOptimization - btnRestoreDefaultsBack_Click -Exit");

        }

        /// <summary>
        /// Back counterpart of btnApply_Click, with the same order: save, apply, then new baseline.
        /// </summary>
        private void btnBApply_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - btnBApply_Click -Enter");
            BlackSave_Click(false);
            ((App)Application.Current).ApplySettings();
            GetPageValuesBack();
            btnBApply.IsEnabled = false;
            App.OutputDebugString("ImageQuality - BlackOptimization - btnBApply_Click -Exit");


        }


        /// <summary>
        /// Copies the new value to the paired value control and re-evaluates the front Apply
        /// button; intensity and preheat changes do not update the preview. The paired control's
        /// handler writes the same value back here, but WPF raises ValueChanged only on a real
        /// change, so the exchange stops after one round.
        /// </summary>
        private void sliderFIntensity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderFIntensityValue.Value = sliderVal;

            UpdateApplyBtnStatusFront();

        }

        /// <summary>
        /// Mirrors preheat to its paired control and re-evaluates the front Apply button.
        /// </summary>
        private void sliderFPreheat_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderFPreheatValue.Value = sliderVal;

            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Besides mirroring, writes the value into pBlackOptimizeSettingsF and hands it to the
        /// front preview so the card redraws. Convert.ToSByte(double) rounds to the nearest
        /// integer, halves to even: 2.5 becomes 2 and 3.5 becomes 4; values outside -128..127
        /// throw.
        /// </summary>
        private void sliderBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderBrightnessValue.Value = sliderVal;

            pBlackOptimizeSettingsF.brightness = Convert.ToSByte(sliderVal);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetBlackOptimization = pBlackOptimizeSettingsF;

            UpdateApplyBtnStatusFront();

        }

        /// <summary>
        /// Same as the brightness handler, but for contrast.
        /// </summary>
        private void sliderContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderContrastValue.Value = sliderVal;

            pBlackOptimizeSettingsF.contrast = Convert.ToSByte(sliderVal);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetBlackOptimization = pBlackOptimizeSettingsF;

            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Paired value control for front intensity; it only pushes its value back to the main
        /// slider, whose handler does the Apply check.
        /// </summary>
        private void sliderFIntensityValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderFIntensity.Value = sliderVal;
        }

        /// <summary>
        /// Pushes the value back to the front preheat slider.
        /// </summary>
        private void sliderFPreheatValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderFPreheat.Value = sliderVal;
        }

        /// <summary>
        /// Pushes the value back to the front brightness slider, whose handler updates the preview.
        /// </summary>
        private void sliderBrightnessValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderBrightness.Value = sliderVal;

        }

        /// <summary>
        /// Pushes the value back to the front contrast slider.
        /// </summary>
        private void sliderContrastValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderContrast.Value = sliderVal;
        }

        //BACK Page
        private void sliderBIntensity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Mirrors back intensity to its paired control and re-evaluates the back Apply button.
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderBIntensityValue.Value = sliderVal;

            UpdateApplyBtnStatusBack();

        }

        /// <summary>
        /// Pushes the value back to the back intensity slider.
        /// </summary>
        private void sliderBIntensityValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderBIntensity.Value = sliderVal;
        }


        /// <summary>
        /// Mirrors back preheat to its paired control and re-evaluates the back Apply button.
        /// </summary>
        private void sliderBPreheat_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderBPreheatValue.Value = sliderVal;

            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Pushes the value back to the back preheat slider.
        /// </summary>
        private void sliderBPreheatValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderBPreheat.Value = sliderVal;
        }

        /// <summary>
        /// Writes the rounded value into pBlackOptimizeSettingsB and hands it to the
        /// CardCtrlViewFront preview, the same control ShowPageBack loads after
        /// SetCardViewPage(false).
        /// </summary>
        private void sliderBBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderBBrightnessValue.Value = sliderVal;

            pBlackOptimizeSettingsB.brightness = Convert.ToSByte(sliderVal);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetBlackOptimization = pBlackOptimizeSettingsB;
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Pushes the value back to the back brightness slider.
        /// </summary>
        private void sliderBBrightnessValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderBBrightness.Value = sliderVal;
        }

        /// <summary>
        /// Same as the back brightness handler, but for contrast.
        /// </summary>
        private void sliderBContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderBContrastValue.Value = sliderVal;

            pBlackOptimizeSettingsB.contrast = Convert.ToSByte(sliderVal);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetBlackOptimization = pBlackOptimizeSettingsB;
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Pushes the value back to the back contrast slider.
        /// </summary>
        private void sliderBContrastValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider pSlider = sender as Slider;
            double sliderVal = pSlider.Value;
            sliderBContrast.Value = sliderVal;
        }

        private void TabBlackOpt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - TabBlackOpt_SelectionChanged -Enter");
            // SelectionChanged is a routed event, so selection changes in controls inside the tabs
            // bubble up here too; checking that e.Source is the TabControl keeps only real tab
            // switches.
            if (e.Source is TabControl)
            {
                bTabChange = true;
                nSelectedTabIndex = TabBlackOpt.SelectedIndex;

                // Switching to the front tab means leaving the back tab, so pending back changes
                // are offered first through NotifyChanges(1). The front settings are then taken
                // fresh from the devmode and loaded, which also drops earlier declined edits. An
                // index of -1 or any other non-zero index is handled as a switch to the back tab.
                if (nSelectedTabIndex == 0)
                {
                    NotifyChanges(1);

                    pBlackOptimizeSettingsF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono;
                    ShowPageFront();
                }
                else
                {
                    NotifyChanges(0);

                    pBlackOptimizeSettingsB = (Application.Current.MainWindow as MainWindow).m_Devmode.backMono;
                    ShowPageBack();
                }
            }
            // Cleared outside the if, so the flag is also reset after selection changes bubbling
            // up from inner controls.
            bTabChange = false;
            App.OutputDebugString("ImageQuality - BlackOptimization - TabBlackOpt_SelectionChanged -Exit");
        }

        /// <summary>
        /// Loads the front sliders from pBlackOptimizeSettingsF and from oConfig's front intensity;
        /// when that entry is absent, 0 is used and coerced up to the slider's Minimum. It then
        /// switches the main window's card view to the front, clears the preview canvas and hands
        /// it the settings.
        /// </summary>
        private void ShowPageFront()
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - ShowPageFront -Enter");
            sliderFPreheat.Value = Convert.ToDouble(pBlackOptimizeSettingsF.kPreHeat);
            sliderBrightness.Value = Convert.ToDouble(pBlackOptimizeSettingsF.brightness);
            sliderContrast.Value = Convert.ToDouble(pBlackOptimizeSettingsF.contrast);

            if (oConfig.imagingParam.userPowerAdjustments.kResinFront != null)
                sliderFIntensity.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.kResinFront.val);
            else
                sliderFIntensity.Value = 0;

            (Application.Current.MainWindow as MainWindow).SetCardViewPage(true);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetBlackOptimization = pBlackOptimizeSettingsF;
            App.OutputDebugString("ImageQuality - BlackOptimization - ShowPageFront -Exit");
            // The flag is set and the baseline taken only after every slider assignment, so
            // loading values never leaves them counted as changed on the first show.
            bShowPageFront = true;
            GetPageValuesFront();
        }
        /// <summary>
        /// Back counterpart of ShowPageFront; it passes false to SetCardViewPage and uses the same
        /// CardCtrlViewFront preview control.
        /// </summary>
        private void ShowPageBack()
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - ShowPageBack -Enter");
            sliderBPreheat.Value = Convert.ToDouble(pBlackOptimizeSettingsB.kPreHeat);
            sliderBBrightness.Value = Convert.ToDouble(pBlackOptimizeSettingsB.brightness);
            sliderBContrast.Value = Convert.ToDouble(pBlackOptimizeSettingsB.contrast);

            if (oConfig.imagingParam.userPowerAdjustments.kResinBack != null)
                sliderBIntensity.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.kResinBack.val);
            else
                sliderBIntensity.Value = 0;

            (Application.Current.MainWindow as MainWindow).SetCardViewPage(false);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetBlackOptimization = pBlackOptimizeSettingsB;
            App.OutputDebugString("ImageQuality - BlackOptimization - ShowPageBack -Exit");
            bShowPageBack = true;
            GetPageValuesBack();
        }

        /// <summary>
        /// Asks whether to apply pending changes on one side, 0 for front and any other value for
        /// back, and does nothing when that side's Apply button is disabled. OK applies through
        /// that side's Apply handler. Cancel disables Apply and, unless a tab switch is in
        /// progress, reloads the page with Fill_BlackOptimization to discard the edits. Returns
        /// true on every path.
        /// </summary>
        public bool NotifyChanges(int nIndex)
        {
            bool bStatus = true;
            if (nIndex == 0)
            {
                if (btnApply.IsEnabled)
                {
                    if (MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        btnApply_Click(this, null);
                    }
                    else
                    {
                        // During a tab switch the declined edits stay in the sliders of the tab
                        // being left; TabBlackOpt_SelectionChanged reloads that side from the
                        // devmode when it is shown again.
                        btnApply.IsEnabled = false;
                        if (!bTabChange)
                            Fill_BlackOptimization();
                    }
                }
            }
            else if (btnBApply.IsEnabled)
            {
                if (MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    btnBApply_Click(this, null);
                }
                else
                {
                    // Same handling for the back side: Apply is disabled, and the page is reloaded
                    // only outside a tab switch.
                    btnBApply.IsEnabled = false;
                    if (!bTabChange)
                        Fill_BlackOptimization();
                }
            }

            return bStatus;
        }
    }
}
