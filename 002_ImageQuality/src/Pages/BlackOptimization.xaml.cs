/*
 * Drives a WPF page with a front tab and a back tab for black optimization. Preheat, brightness
 * and contrast are kept per side in the main window's m_Devmode frontMono and backMono. Intensity
 * is a single value in the printer configuration's xresin entry, and both tabs share it.
 * Fill_BlackOptimization reads the configuration from the printer, sizes the intensity sliders,
 * and enables tabs and card previews according to the main window's KOptimization side. Each main
 * slider is mirrored by a companion Value control through paired ValueChanged handlers. The
 * bShowPage flags and the PageControl baselines turn an Apply button on only when a slider differs
 * from the last loaded or applied value; Apply sends the imaging parameters to the printer and, on
 * success, saves the devmode to an XML file.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using XMLParser;
using ImageQuality.Communication;
using AdvancedSettings.Communication;


namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for Black Optimization.xaml
    /// </summary>
    /// 
    /// 
    public partial class BlackOptimization : Page
    {
        /// <summary>
        /// Index of the tab selected last, set only in TabBlackOpt_SelectionChanged: 0 is the front
        /// tab, 1 the back tab.
        /// </summary>
        public int nSelectedTabIndex;
        /// <summary>
        /// Front-side MonoOptions that the brightness and contrast sliders edit and pass to the
        /// card preview; reassigned from m_Devmode.frontMono in Fill_BlackOptimization and on each
        /// switch to the front tab.
        /// </summary>
        public MonoOptions pBlackOptimizeSettingsF;
        /// <summary>
        /// Back-side counterpart of pBlackOptimizeSettingsF, reassigned from m_Devmode.backMono in
        /// Fill_BlackOptimization and on each switch to the back tab.
        /// </summary>
        public MonoOptions pBlackOptimizeSettingsB;
        /// <summary>
        /// Baseline of the front tab's four slider values, truncated to int;
        /// UpdateApplyBtnStatusFront compares the live sliders against it.
        /// </summary>
        BlackOptimizationControls PageControlFront;
        BlackOptimizationControls PageControlBack;
        /// <summary>
        /// False while ShowPageFront pushes stored values into the sliders, so the ValueChanged
        /// handlers leave btnApply alone; it also stays false until the front tab has been shown,
        /// and stays true afterwards.
        /// </summary>
        bool bShowPageFront = false;
        bool bShowPageBack = false;
        /// <summary>
        /// Printer configuration parsed in GetIntensityValues; its
        /// imagingParam.userPowerAdjustments.xresin entry gives the intensity range and the one
        /// intensity value that both tabs read and BlackSave_Click writes back.
        /// </summary>
        ZMConfiguration oConfig;
        public BlackOptimization()
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - Constructor -Enter");
            InitializeComponent();
            // Both Apply buttons start disabled; only the UpdateApplyBtnStatus methods turn them
            // on, after a slider moves away from its baseline.
            btnApply.IsEnabled = false;
            btnBApply.IsEnabled = false;
            App.OutputDebugString("ImageQuality - BlackOptimization - Constructor -Exit");
        }

        /* Functions to store the last known UI values of the 2 tabs. */
        #region GetPageValues
        public void GetPageValuesFront()
        {
            // The (int) casts truncate, e.g. 12.7 is stored as 12, matching the comparison in
            // UpdateApplyBtnStatusFront, so a fractional move that stays within one whole number
            // does not count as a change.
            PageControlFront.Intensity = (int)sliderFIntensity.Value;
            PageControlFront.PreHeat = (int)sliderFPreheat.Value;
            PageControlFront.Brightness = (int)sliderBrightness.Value;
            PageControlFront.Contrast = (int)sliderContrast.Value;
        }
        
        public void GetPageValuesBack()
        {
            // Same snapshot for the back tab, taken by Fill_BlackOptimization, ShowPageBack and
            // btnBApply_Click.
            PageControlBack.Intensity = (int)sliderBIntensity.Value;
            PageControlBack.PreHeat = (int)sliderBPreheat.Value;
            PageControlBack.Brightness = (int)sliderBBrightness.Value;
            PageControlBack.Contrast = (int)sliderBContrast.Value;
        }


        // Function to detect if there is any change in instance and current values in UI.
        // If there is a change, enable Apply button
        public void UpdateApplyBtnStatusFront()
        {
            bool update = false;
            // Skips the check while ShowPageFront is loading values and before the front tab has
            // ever been shown, so programmatic slider updates cannot enable Apply.
            if (bShowPageFront == false)
            {
                return;
            }
            if (PageControlFront.Intensity != (int)sliderFIntensity.Value)
            {
                update = true;
            }
            if (PageControlFront.PreHeat != (int)sliderFPreheat.Value)
            {
                update = true;
            }
            if (PageControlFront.Brightness != (int)sliderBrightness.Value)
            {
                update = true;
            }
            if (PageControlFront.Contrast != (int)sliderContrast.Value)
            {
                update = true;
            }
            // Apply is switched off again once every slider is back at its baseline, e.g.
            // brightness moved from 5 to 7 and then back to 5.
            btnApply.IsEnabled = ((update == true));
        }

        public void UpdateApplyBtnStatusBack()
        {
            bool update = false;
            // Same guard as the front version, tied to ShowPageBack.
            if (bShowPageBack == false)
            {
                return;
            }
            if (PageControlBack.Intensity != (int)sliderBIntensity.Value)
            {
                update = true;
            }
            if (PageControlBack.PreHeat != (int)sliderBPreheat.Value)
            {
                update = true;
            }
            if (PageControlBack.Brightness != (int)sliderBBrightness.Value)
            {
                update = true;
            }
            if (PageControlBack.Contrast != (int)sliderBContrast.Value)
            {
                update = true;
            }
            btnBApply.IsEnabled = ((update == true));
        }
        #endregion

        void GetIntensityValues()
        {
            // GetXML below is given the same 70240 capacity, so the two numbers have to change
            // together.
            StringBuilder pXML = new StringBuilder(70240); // enough for all printer defaults...
            string Result = "";
            string szErrorString = "";
            SetPrinterID pSetPrinterID = new SetPrinterID();
            ConfigXMLParser pConfigParser = new ConfigXMLParser();
            try
            {
                // Asks the printer named by the application for its configuration XML and parses
                // it into oConfig. Any exception from these calls or from reading xresin jumps to
                // the catch, and the slider updates stop at that point.
                JaguarInvoke.GetXML((System.Windows.Application.Current as App).PrinterName, "Get Config", pXML, 70240);
                Result = pXML.ToString();
                pConfigParser.ParseConfiguration(ref oConfig, ref Result, ref szErrorString);
                // Minimum and Maximum are set before Value because a WPF slider coerces Value into
                // its current range; setting Value first could clip it to the old range.
                sliderFIntensity.Minimum = oConfig.imagingParam.userPowerAdjustments.xresin.min;
                sliderFIntensity.Maximum = oConfig.imagingParam.userPowerAdjustments.xresin.max;
                // Setting Value raises sliderFIntensity_ValueChanged, which mirrors it to the
                // companion control and runs UpdateApplyBtnStatusFront against the old baseline;
                // Fill_BlackOptimization retakes the baseline right after this method.
                sliderFIntensity.Value = oConfig.imagingParam.userPowerAdjustments.xresin.val;
                sliderFIntensityValue.Minimum = oConfig.imagingParam.userPowerAdjustments.xresin.min;
                sliderFIntensityValue.Maximum = oConfig.imagingParam.userPowerAdjustments.xresin.max;
                sliderFIntensityValue.Value = oConfig.imagingParam.userPowerAdjustments.xresin.val;

                // The back-tab sliders get exactly the same range and value, since intensity is
                // one shared setting for both sides.
                sliderBIntensity.Minimum = oConfig.imagingParam.userPowerAdjustments.xresin.min;
                sliderBIntensity.Maximum = oConfig.imagingParam.userPowerAdjustments.xresin.max;
                sliderBIntensity.Value = oConfig.imagingParam.userPowerAdjustments.xresin.val;
                sliderBIntensityValue.Minimum = oConfig.imagingParam.userPowerAdjustments.xresin.min;
                sliderBIntensityValue.Maximum = oConfig.imagingParam.userPowerAdjustments.xresin.max;
                sliderBIntensityValue.Value = oConfig.imagingParam.userPowerAdjustments.xresin.val;
            }
            catch (Exception ex)
            {
                // The failure is logged and shown, and the method returns normally, so
                // Fill_BlackOptimization carries on with whatever oConfig holds.
                App.OutputDebugString("ImageQuality - BlackOptimization - GetIntensityValues - " + ex.Message);
                MessageBox.Show("Failed to read printer configuration", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Loads the page: reads the printer configuration, retakes both baselines, then enables
        /// tabs and previews for the side or sides in the main window's KOptimization.
        /// NotifyChanges also calls it when pending changes are discarded.
        /// </summary>
        public void Fill_BlackOptimization()
        {
            GetIntensityValues();
            // Baselines are taken here before any page is shown; ShowPageFront and ShowPageBack
            // take them again once their sliders are loaded.
            GetPageValuesFront();
            GetPageValuesBack();
            // Without the intensity entry neither side can be shown or applied.
            if (oConfig.imagingParam.userPowerAdjustments.xresin == null)
            {
                (TabBlackOpt.Items[0] as TabItem).IsEnabled = false;
                (TabBlackOpt.Items[1] as TabItem).IsEnabled = false;
                // With both tabs disabled, the devmode settings are not loaded, and
                // pBlackOptimizeSettingsF and pBlackOptimizeSettingsB keep whatever they held
                // before.
                return;
            }
            App.OutputDebugString("ImageQuality - BlackOptimization - Fill_BlackOptimization -Enter");
            pBlackOptimizeSettingsF = new XMLParser.MonoOptions();
            pBlackOptimizeSettingsB = new XMLParser.MonoOptions();
            // These replace the two objects created just above with the main window's devmode
            // front and back settings.
            pBlackOptimizeSettingsF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono;
            pBlackOptimizeSettingsB = (Application.Current.MainWindow as MainWindow).m_Devmode.backMono;
            TabItem tabFront = TabBlackOpt.Items[0] as TabItem;
            TabItem tabBack = TabBlackOpt.Items[1] as TabItem;
            // Each case enables the matching tabs and card views and disables the rest. None shows
            // no page, so the sliders and bShowPage flags keep their current state.
            switch ((Application.Current.MainWindow as MainWindow).KOptimization)
            {

                case XMLParser.OptimizationSide.None:
                    {
                        tabFront.IsEnabled = false;
                        tabBack.IsEnabled = false;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = false;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = false;
                    }
                    break;

                case XMLParser.OptimizationSide.Front:
                    {
                        tabFront.IsEnabled = true;
                        tabBack.IsEnabled = false;
                        // Selecting the tab can raise TabBlackOpt_SelectionChanged; the direct
                        // ShowPageFront call below still loads the page when index 0 was already
                        // selected and no event is raised.
                        TabBlackOpt.SelectedIndex = 0;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = false;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = false;
                        ShowPageFront();
                    }
                    break;

                case XMLParser.OptimizationSide.Back:
                    {
                        tabFront.IsEnabled = false;
                        tabBack.IsEnabled = true;
                        // Same reasoning as the Front case, with index 1 and ShowPageBack.
                        TabBlackOpt.SelectedIndex = 1;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = true;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;
                        ShowPageBack();
                    }
                    break;

                // With both sides available the front tab opens first; the back tab is loaded when
                // the user switches to it.
                case XMLParser.OptimizationSide.Both:
                    {
                        tabFront.IsEnabled = true;
                        tabBack.IsEnabled = true;
                        TabBlackOpt.SelectedIndex = 0;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = true;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;
                        ShowPageFront();
                    }
                    break;
               
            }
            App.OutputDebugString("ImageQuality - BlackOptimization - Fill_BlackOptimization -Exit");
        }

        /* Saves black optimization settings to the printer and the settings file */
        #region btnApply_Click
        private void BlackSave_Click(bool bFront)
        {
            // Receives the imaging-parameter XML from ComposeSetConfigXML, together with any error
            // text in szErrorStr.
            String pXMLBuffer = "";
            string szErrorStr = "";
            App.OutputDebugString("ImageQuality - BlackOptimization - BlackSave_Click -Enter");

            // Automatically pass the local MonoOptions here (will be the _Devmode version also)
            if (bFront)
            {
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.kPreHeat = Convert.ToSByte(sliderFPreheat.Value.ToString());
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.brightness = Convert.ToSByte(sliderBrightness.Value.ToString());
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.contrast = Convert.ToSByte(sliderContrast.Value.ToString());
                // By the time this range check runs, the three devmode fields above are already
                // written. Convert.ToSByte parses the slider's text, so those values must be whole
                // numbers from -128 to 127. A rejected intensity leaves those fields changed in
                // m_Devmode, but nothing is sent to the printer and no file is saved.
                if (((sliderFIntensity.Value) < oConfig.imagingParam.userPowerAdjustments.xresin.min) || ((sliderFIntensity.Value) > oConfig.imagingParam.userPowerAdjustments.xresin.max))
                {
                    MessageBox.Show(string.Format("Please enter intensity value between {0} to {1}", oConfig.imagingParam.userPowerAdjustments.xresin.min, oConfig.imagingParam.userPowerAdjustments.xresin.max), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Intensity is stored truncated to int in the shared xresin entry, so a back-side
                // save overwrites the value a front-side save wrote.
                oConfig.imagingParam.userPowerAdjustments.xresin.val = (int)sliderFIntensity.Value;
            }
            else
            {
                (Application.Current.MainWindow as MainWindow).m_Devmode.backMono.kPreHeat = Convert.ToSByte(sliderBPreheat.Value.ToString());
                (Application.Current.MainWindow as MainWindow).m_Devmode.backMono.brightness = Convert.ToSByte(sliderBBrightness.Value.ToString());
                (Application.Current.MainWindow as MainWindow).m_Devmode.backMono.contrast = Convert.ToSByte(sliderBContrast.Value.ToString());
                // Same order as the front branch: the back devmode fields are written before the
                // intensity range is checked.
                if (((sliderBIntensity.Value) < oConfig.imagingParam.userPowerAdjustments.xresin.min) || ((sliderBIntensity.Value) > oConfig.imagingParam.userPowerAdjustments.xresin.max))
                {
                    MessageBox.Show(string.Format("Please enter intensity value between {0} to {1}", oConfig.imagingParam.userPowerAdjustments.xresin.min, oConfig.imagingParam.userPowerAdjustments.xresin.max), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                oConfig.imagingParam.userPowerAdjustments.xresin.val = (int)sliderBIntensity.Value;
            }

            // Only the imaging-parameter section of oConfig is composed and sent, and the composed
            // XML is logged before sending.
            new ConfigXMLWriter(false).ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SC_imaging_parameters, ref pXMLBuffer, ref szErrorStr);
            JaguarInvoke.OutputDebugString(pXMLBuffer);
            // A return of 1 from SetXML counts as success, and only then is the devmode saved to
            // disk, so a printer-side failure leaves the settings file untouched.
            if (JaguarInvoke.SetXML((System.Windows.Application.Current as App).PrinterName, "Set Config", pXMLBuffer, pXMLBuffer.Length) == 1)
            {
                DevModeParser pDevmodeParser = new DevModeParser();
                // The path is ALLUSERSPROFILE, then \ZC Printer Drivers\Config\, then the
                // printer's full name, serial number and IP address joined by underscores, ending
                // in .xml. Each name, serial and address combination therefore has its own file.
                string pathUserXML = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (System.Windows.Application.Current as App).PrinterFullname + "_" + (System.Windows.Application.Current as App).PrinterSerialNo + "_" + (System.Windows.Application.Current as App).PrinterIPAddress + ".xml"; ;
                if (pDevmodeParser.SaveDevmodeXML(pathUserXML, ref (Application.Current.MainWindow as MainWindow).m_Devmode) == true)
                    System.Windows.MessageBox.Show("Printer settings have been saved successfully", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                else
                    System.Windows.MessageBox.Show("Failed to save printer settings", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                // Uses the same message as the file-save failure, so the user sees the two cases
                // alike.
                System.Windows.MessageBox.Show("Failed to save printer settings", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            App.OutputDebugString("ImageQuality - BlackOptimization - BlackSave_Click -Exit");
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - btnApply_Click -Enter");
            // ApplySettings, the new baseline and disabling Apply all run whether BlackSave_Click
            // saved or returned early on an out-of-range intensity.
            this.BlackSave_Click(true);
            (System.Windows.Application.Current as App).ApplySettings();
            // Fill out the current (updated) values in UI into stored instance.
            GetPageValuesFront();
            btnApply.IsEnabled = false;
            App.OutputDebugString("ImageQuality - BlackOptimization - btnApply_Click -Exit");
        }
        #endregion

        /*Function to set the default values in sliders */
        #region btnRestoreDefaults_Click
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - btnRestoreDefaults_Click -Enter");
            // Only the front sliders change. Their ValueChanged handlers update the companion
            // controls, the card preview and Apply, and nothing reaches the printer until Apply is
            // pressed.
            sliderFPreheat.Value = 0;
            sliderBrightness.Value = 0;
            sliderContrast.Value = 0;
            // The slider coerces 100 into the intensity range read from the printer, so 100 is
            // kept only when it lies between xresin.min and xresin.max.
            sliderFIntensity.Value = 100;
            App.OutputDebugString("ImageQuality - BlackOptimization - btnRestoreDefaults_Click -Exit");
        }
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - btnRestoreDefaultsBack_Click -Enter");
            // Back-tab counterpart with the same defaults: 0 for preheat, brightness and contrast,
            // and 100 for intensity.
            sliderBPreheat.Value = 0;
            sliderBBrightness.Value = 0;
            sliderBContrast.Value = 0;
            sliderBIntensity.Value = 100;
            App.OutputDebugString("ImageQuality - BlackOptimization - btnRestoreDefaultsBack_Click -Exit");
        }
        #endregion

        /* Function to save values to black optimization settings */
        private void btnBApply_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - btnBApply_Click -Enter");
            // Saves the back side, then follows the same order as btnApply_Click: ApplySettings,
            // new baseline, Apply disabled.
            this.BlackSave_Click(false);
            (System.Windows.Application.Current as App).ApplySettings();
            // Fill out the current (updated) values in UI into stored instance.
            GetPageValuesBack();
            btnBApply.IsEnabled = false;
            App.OutputDebugString("ImageQuality - BlackOptimization - btnBApply_Click -Exit");
        }

        /* Following set of functions are to synchronize the value 
           and the slider controls on the tab.
            ********  Tab 1  *********/
        #region Front Synchronization
        private void sliderFIntensity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            // Mirrors into the companion control, whose handler sets this slider back to the same
            // value. WPF raises ValueChanged only when a value really changes, so the round trip
            // stops there.
            sliderFIntensityValue.Value = nValue;
            UpdateApplyBtnStatusFront();
        }
        private void sliderFPreheat_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            sliderFPreheatValue.Value = nValue;
            UpdateApplyBtnStatusFront();
        }
        private void sliderBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            sliderBrightnessValue.Value = nValue;
            // Convert.ToSByte(double) rounds to the nearest whole number and throws
            // OverflowException outside -128..127. The updated settings go straight to the front
            // card preview; preheat and intensity changes do not touch the preview.
            pBlackOptimizeSettingsF.brightness = Convert.ToSByte(nValue);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetBlackOptimization = pBlackOptimizeSettingsF;
            UpdateApplyBtnStatusFront();
        }
        private void sliderContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            sliderContrastValue.Value = nValue;
            pBlackOptimizeSettingsF.contrast = Convert.ToSByte(nValue);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetBlackOptimization = pBlackOptimizeSettingsF;
            UpdateApplyBtnStatusFront();
        }
        private void sliderFIntensityValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            // Companion controls only copy back to the main slider; the Apply check runs in the
            // main slider's handler, which this assignment triggers.
            sliderFIntensity.Value = nValue;
        }
        private void sliderFPreheatValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            sliderFPreheat.Value = nValue;
        }
        private void sliderBrightnessValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            sliderBrightness.Value = nValue;
        }
        private void sliderContrastValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            sliderContrast.Value = nValue;
        }
        #endregion

        /* Following set of functions are to synchronize the value 
           and the slider controls on the tab.
           ********  Tab 2  *********/
        #region Back Synchronization
        private void sliderBIntensity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Back-tab handlers work like the front ones: the main slider updates its companion
            // control and the back Apply button.
            double nValue = (sender as Slider).Value;
            sliderBIntensityValue.Value = nValue;
            UpdateApplyBtnStatusBack();
        }
        private void sliderBIntensityValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            sliderBIntensity.Value = nValue;
        }
        private void sliderBPreheat_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            sliderBPreheatValue.Value = nValue; ;
            UpdateApplyBtnStatusBack();
        }
        private void sliderBPreheatValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            sliderBPreheat.Value = nValue;
        }
        private void sliderBBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            sliderBBrightnessValue.Value = nValue;
            // Back brightness and contrast are pushed to CardCtrlViewFront, the same preview
            // control that ShowPageBack fills after SetCardViewPage(false).
            pBlackOptimizeSettingsB.brightness = Convert.ToSByte(nValue);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetBlackOptimization = pBlackOptimizeSettingsB;
            UpdateApplyBtnStatusBack();
        }
        private void sliderBBrightnessValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            sliderBBrightness.Value = nValue;
        }
        private void sliderBContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Double nValue = (sender as Slider).Value;
            sliderBContrastValue.Value = nValue;
            pBlackOptimizeSettingsB.contrast = Convert.ToSByte(nValue);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetBlackOptimization = pBlackOptimizeSettingsB;
            UpdateApplyBtnStatusBack();
        }
        private void sliderBContrastValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double nValue = (sender as Slider).Value;
            sliderBContrast.Value = nValue;
        }
        #endregion
        // Function to automatically fill out in page values according
        // to the tab that is getting selected.
        private void TabBlackOpt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - TabBlackOpt_SelectionChanged -Enter");
            // SelectionChanged is a routed event that bubbles up from selectors inside the tabs;
            // only events raised by a TabControl are handled here.
            if (e.Source is TabControl)
            {
                nSelectedTabIndex = TabBlackOpt.SelectedIndex;
                if (nSelectedTabIndex == 0)
                {
                    // Moving to the front tab checks the back tab for unapplied changes, and
                    // moving to the back tab checks the front tab.
                    this.NotifyChanges(1);
                    // Reloads the side's settings from m_Devmode before the page shows them.
                    pBlackOptimizeSettingsF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono;
                    ShowPageFront();
                }
                else
                {
                    this.NotifyChanges(0);
                    pBlackOptimizeSettingsB = (Application.Current.MainWindow as MainWindow).m_Devmode.backMono;
                    ShowPageBack();
                }
            }
            App.OutputDebugString("ImageQuality - BlackOptimization - TabBlackOpt_SelectionChanged -Exit");
        }
        void ShowPageFront()
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - ShowPageFront -Enter");
            // Lowering the flag first keeps the slider assignments below from changing btnApply.
            // Setting the brightness and contrast sliders still runs their handlers, which write
            // the slider values back into pBlackOptimizeSettingsF and the preview.
            bShowPageFront = false;
            sliderFPreheat.Value = Convert.ToDouble(pBlackOptimizeSettingsF.kPreHeat);
            sliderBrightness.Value = Convert.ToDouble(pBlackOptimizeSettingsF.brightness);
            sliderContrast.Value = Convert.ToDouble(pBlackOptimizeSettingsF.contrast);
            // Intensity comes from oConfig rather than the devmode, so both tabs show the same
            // value.
            sliderFIntensity.Value = oConfig.imagingParam.userPowerAdjustments.xresin.val;
            (Application.Current.MainWindow as MainWindow).SetCardViewPage(true);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetBlackOptimization = pBlackOptimizeSettingsF;
            App.OutputDebugString("ImageQuality - BlackOptimization - ShowPageFront -Exit");
            // The flag is raised and the baseline retaken only after loading, so later moves are
            // compared with the values just shown. btnApply itself keeps its previous state.
            bShowPageFront = true;
            GetPageValuesFront();
        }
        void ShowPageBack()
        {
            App.OutputDebugString("ImageQuality - BlackOptimization - ShowPageBack -Enter");
            // Same guard as ShowPageFront, for the back tab's sliders and btnBApply.
            bShowPageBack = false;
            sliderBPreheat.Value = Convert.ToDouble(pBlackOptimizeSettingsB.kPreHeat);
            sliderBBrightness.Value = Convert.ToDouble(pBlackOptimizeSettingsB.brightness);
            sliderBContrast.Value = Convert.ToDouble(pBlackOptimizeSettingsB.contrast);
            // Reads the same shared xresin value as ShowPageFront.
            sliderBIntensity.Value = oConfig.imagingParam.userPowerAdjustments.xresin.val;
            (Application.Current.MainWindow as MainWindow).SetCardViewPage(false);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetBlackOptimization = pBlackOptimizeSettingsB;
            App.OutputDebugString("ImageQuality - BlackOptimization - ShowPageBack -Exit");
            // Baseline for the back tab, taken after its sliders hold the loaded values.
            bShowPageBack = true;
            GetPageValuesBack();
        }
        // Used when tab is switched without hitting Apply to prompt user 
        public bool NotifyChanges(int nIndex)
        {
            // nIndex 0 checks the front tab's Apply button and any other value checks the back
            // tab's. Every path returns true, so callers cannot tell whether the user applied,
            // discarded, or had nothing pending.
            bool notify = true;
            if (nIndex == 0)
            {
                if (btnApply.IsEnabled == true)
                {
                    // OK applies the pending changes through the tab's own Apply handler, called
                    // with null event args; Cancel discards them.
                    if (System.Windows.MessageBox.Show("Do you want to apply the changes?", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        this.btnApply_Click(this, null);
                        return notify;
                    }
                    else
                    {
                        btnApply.IsEnabled = false;
                        // Discarding disables Apply and reloads everything through
                        // Fill_BlackOptimization. That call rereads the printer configuration and
                        // may reselect and reload a tab according to KOptimization.
                        Fill_BlackOptimization();
                        return notify;
                    }
                }
                return notify;
            }
            else
            {
                if (btnBApply.IsEnabled == true)
                {
                    if (System.Windows.MessageBox.Show("Do you want to apply the changes?", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        this.btnBApply_Click(this, null);
                        return notify;
                    }
                    else
                    {
                        // Same discard path for the back tab: Apply off, then a full reload from
                        // the printer.
                        btnBApply.IsEnabled = false;
                        Fill_BlackOptimization();
                        return notify;
                    }
                }
                return notify;
            }
        }

     
    }
}
