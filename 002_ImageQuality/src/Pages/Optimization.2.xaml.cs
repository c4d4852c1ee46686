/*
 * Lets the user adjust front-side colour optimization: yellow, magenta and cyan print intensities,
 * colour preheat, brightness, contrast and sharpness. At construction the printer's configuration
 * XML is fetched and parsed into oConfig, which gives the intensity slider ranges and values, and
 * the control values are copied into PageControl as a baseline. Each setting is shown by a pair of
 * mirrored sliders whose change handlers keep the pair in step, feed brightness and contrast to
 * the front card preview, and enable Apply whenever a control differs from the baseline. Apply
 * checks the intensities, sends them to the printer as a power-table config, stores the other
 * settings in the main window's devmode, saves that to an XML file and then takes a new baseline.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;

using System.Windows.Controls.Primitives;

using ImageQuality.Properties;
using ImageQuality.Communication;
using XMLParser;


namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for Optimization.xaml
    /// </summary>
    public partial class Optimization : System.Windows.Controls.Page
    {
        DevModeParser devParser = new DevModeParser();
        /// <summary>
        /// Front colour optimization settings taken from the main window's devmode in
        /// Fill_ColorOptimization. The brightness and contrast handlers write into it and pass it
        /// to the front card view for preview.
        /// </summary>
        public ZMColorOptimization pColorOptimizeSettingsF;

        /// <summary>
        /// Printer configuration filled in by GetIntensityValues. Its yellow, magenta and cyan min
        /// and max bound the sliders and the Apply checks, and Apply writes the new intensities
        /// back into it before composing the set-config XML.
        /// </summary>
        ZMConfiguration oConfig = new ZMConfiguration();

        /// <summary>
        /// Baseline of the values last loaded or applied. UpdateApplyBtnStatus compares the live
        /// controls with it to decide whether Apply is enabled.
        /// </summary>
        ColorAdjustmentsControls PageControl;

        public Optimization()
        {
            InitializeComponent();

            // The combo items must exist before the baseline reads the selected index. Intensities
            // are loaded before the baseline is taken so that a fresh page starts with Apply
            // disabled.
            InitializeControls();
            GetIntensityValues();
            GetPageValues();

            btnApplyF.IsEnabled = false;
        }

        /// <summary>
        /// Adds the four sharpness levels in a fixed order. Indexes 0 to 3 are what ShowPageFront
        /// maps SharpnessLevelEnum onto, and StringToSharpeningFilter matches the same resource
        /// strings.
        /// </summary>
        private void InitializeControls()
        {
            cmbSharpness.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_NK_NONE"));
            cmbSharpness.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_COER_LOW"));
            cmbSharpness.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_NORMAL"));
            cmbSharpness.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_COER_HIGH"));
        }

        /// <summary>
        /// Copies the current control values into the baseline, truncating slider doubles to int
        /// (99.8 becomes 99). This matches the truncation that UpdateApplyBtnStatus uses.
        /// </summary>
        public void GetPageValues()
        {
            PageControl.YIntensity = (int)sliderFY.Value;
            PageControl.MIntensity = (int)sliderFM.Value;
            PageControl.CIntensity = (int)sliderFC.Value;

            PageControl.Brightness = (int)sliderFBrightness.Value;
            PageControl.Contrast = (int)sliderFContrast.Value;
            PageControl.Preheat = (int)sliderFPreheat.Value;
            PageControl.Sharpness = cmbSharpness.SelectedIndex;
        }

        /// <summary>
        /// Enables Apply when at least one of the seven values differs from the baseline, and
        /// disables it again when all match. Moving contrast 0 to 5 and back to 0 therefore leaves
        /// Apply off. Because both sides are truncated, 100.4 against a baseline of 100 counts as
        /// unchanged.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            bool shouldEnable = false;

            if (PageControl.YIntensity != (int)sliderFY.Value)
            {
                shouldEnable = true;
            }

            if (PageControl.MIntensity != (int)sliderFM.Value)
            {
                shouldEnable = true;
            }

            if (PageControl.CIntensity != (int)sliderFC.Value)
            {
                shouldEnable = true;
            }

            if (PageControl.Brightness != (int)sliderFBrightness.Value)
            {
                shouldEnable = true;
            }

            if (PageControl.Contrast != (int)sliderFContrast.Value)
            {
                shouldEnable = true;
            }

            if (PageControl.Preheat != (int)sliderFPreheat.Value)
            {
                shouldEnable = true;
            }

            if (PageControl.Sharpness != cmbSharpness.SelectedIndex)
            {
                shouldEnable = true;
            }

            btnApplyF.IsEnabled = shouldEnable;
        }

        /// <summary>
        /// Reloads the page from the main window's devmode. It takes the devmode's
        /// frontOptimization, enables both card views and their browse combos, pushes the values
        /// into the controls and then takes a new baseline.
        /// </summary>
        public void Fill_ColorOptimization()
        {
            pColorOptimizeSettingsF = new ZMColorOptimization();
            pColorOptimizeSettingsF = ((MainWindow)Application.Current.MainWindow).m_Devmode.frontOptimization;

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.IsEnabled = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;

            ShowPageFront();

            // Taken after ShowPageFront so the baseline matches every value it loaded, and Apply
            // reflects only changes made from here on.
            GetPageValues();
        }

        /// <summary>
        /// Sharpness is only compared with the baseline here. The devmode receives it when Apply is
        /// clicked.
        /// </summary>
        private void cmbSharpness_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Resets the controls to the values below without sending anything. The change handlers
        /// then re-evaluate Apply, so the defaults are stored only once the user clicks Apply.
        /// </summary>
        private void btnRestoreDefaultsF_Click(object sender, RoutedEventArgs e)
        {
            DevModeParser devParser = new DevModeParser();
            
            sliderFY.Value = 100;
            sliderFM.Value = 100;
            sliderFC.Value = 100;
            
            sliderFPreheat.Value = 0;            
            sliderFBrightness.Value = 0;          
            sliderFContrast.Value = 0;
            // Index 2 is the normal level, the third item added in InitializeControls.
            cmbSharpness.SelectedIndex = 2;
        }

        /// <summary>
        /// Asks the app's printer for its configuration XML ("Get Config"), parses it into oConfig,
        /// and sets the range and current value of each intensity slider pair from it.
        /// </summary>
        private void GetIntensityValues()
        {
            // The same capacity of 70240 is passed to GetXML as the size of the buffer it may
            // fill.
            StringBuilder pXMLPrinterConfig = new StringBuilder(70240);
            string lastConfigResult = "";
            string sPrinterWebModel = "";

            SetPrinterID pIDData = new SetPrinterID();
            ConfigXMLParser xp = new ConfigXMLParser();

            // Any exception from fetching or parsing is swallowed. Sliders keep whatever they had
            // been given up to the point of failure.
            try
            {
                JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Config", pXMLPrinterConfig, 70240);

                lastConfigResult = pXMLPrinterConfig.ToString();

                xp.ParseConfiguration(ref this.oConfig, ref lastConfigResult, ref sPrinterWebModel);

                // Minimum and Maximum are set before Value because a WPF slider coerces Value into
                // its current range. Setting Value first could clip it against the old bounds.
                sliderFY.Minimum = oConfig.imagingParam.userPowerAdjustments.yellow.min;
                sliderFY.Maximum = oConfig.imagingParam.userPowerAdjustments.yellow.max;

                sliderFY.Value = oConfig.imagingParam.userPowerAdjustments.yellow.val;

                sliderFYValue.Minimum = oConfig.imagingParam.userPowerAdjustments.yellow.min;
                sliderFYValue.Maximum = oConfig.imagingParam.userPowerAdjustments.yellow.max;

                sliderFYValue.Value = oConfig.imagingParam.userPowerAdjustments.yellow.val;

                sliderFM.Minimum = oConfig.imagingParam.userPowerAdjustments.magenta.min;
                sliderFM.Maximum = oConfig.imagingParam.userPowerAdjustments.magenta.max;

                sliderFM.Value = oConfig.imagingParam.userPowerAdjustments.magenta.val;

                sliderFMValue.Minimum = oConfig.imagingParam.userPowerAdjustments.magenta.min;
                sliderFMValue.Maximum = oConfig.imagingParam.userPowerAdjustments.magenta.max;

                sliderFMValue.Value = oConfig.imagingParam.userPowerAdjustments.magenta.val;

                sliderFC.Minimum = oConfig.imagingParam.userPowerAdjustments.cyan.min;
                sliderFC.Maximum = oConfig.imagingParam.userPowerAdjustments.cyan.max;

                sliderFC.Value = oConfig.imagingParam.userPowerAdjustments.cyan.val;

                sliderFCValue.Minimum = oConfig.imagingParam.userPowerAdjustments.cyan.min;
                sliderFCValue.Maximum = oConfig.imagingParam.userPowerAdjustments.cyan.max;

                sliderFCValue.Value = oConfig.imagingParam.userPowerAdjustments.cyan.val;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Checks cyan, then magenta, then yellow against the printer ranges in oConfig. The first
        /// colour out of range shows a message with its min and max and returns, leaving Apply
        /// enabled and the baseline untouched. A colour that passed has already been written into
        /// oConfig by then.
        /// </summary>
        private void btnApplyF_Click(object sender, RoutedEventArgs e)
        {
            string pPrintConfigXml = "";
            string pDocumentInfoXml = "";
            string msgInvalidEntry;

            if ((sliderFC.Value < oConfig.imagingParam.userPowerAdjustments.cyan.min) || (sliderFC.Value > oConfig.imagingParam.userPowerAdjustments.cyan.max))
            {
                msgInvalidEntry = string.Format(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_CYAN_VALUES"), oConfig.imagingParam.userPowerAdjustments.cyan.min, oConfig.imagingParam.userPowerAdjustments.cyan.max);
                MessageBox.Show(msgInvalidEntry, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            oConfig.imagingParam.userPowerAdjustments.cyan.val = (int)sliderFC.Value;

            string msgInvalidEntry2;
            if ((sliderFM.Value < oConfig.imagingParam.userPowerAdjustments.magenta.min) || (sliderFM.Value > oConfig.imagingParam.userPowerAdjustments.magenta.max))
            {
                msgInvalidEntry2 = string.Format(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_MAGENTA_VALUES"), oConfig.imagingParam.userPowerAdjustments.magenta.min, oConfig.imagingParam.userPowerAdjustments.magenta.max);
                MessageBox.Show(msgInvalidEntry2, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            oConfig.imagingParam.userPowerAdjustments.magenta.val = (int)sliderFM.Value;

            string msgInvalidEntry3;
            if ((sliderFY.Value < oConfig.imagingParam.userPowerAdjustments.yellow.min) || (sliderFY.Value > oConfig.imagingParam.userPowerAdjustments.yellow.max))
            {
                msgInvalidEntry3 = string.Format(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_YELLOW_VALUES"), oConfig.imagingParam.userPowerAdjustments.yellow.min, oConfig.imagingParam.userPowerAdjustments.yellow.max);
                MessageBox.Show(msgInvalidEntry3, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            oConfig.imagingParam.userPowerAdjustments.yellow.val = (int)sliderFY.Value;

            // Composes only the power-table part of the configuration from oConfig.
            ConfigXMLWriter cw = new ConfigXMLWriter(false);

            cw.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.powerTable, ref pPrintConfigXml, ref pDocumentInfoXml);

            JaguarInvoke.OutputDebugString(pPrintConfigXml);

            // A return value of 1 from SetXML is treated as success. Only then are preheat,
            // brightness, contrast and sharpness written into the devmode and saved.
            if (JaguarInvoke.SetXML(((App)Application.Current).PrinterName, "Set Config", pPrintConfigXml, pPrintConfigXml.Length) == 1)
            {
                DevModeParser devParser = new DevModeParser();

                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontOptimization.colorPreHeat = (int)sliderFPreheat.Value;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontOptimization.brightness = (short)(sliderFBrightness.Value);
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontOptimization.contrast = (short)(sliderFContrast.Value);

                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontOptimization.Sharpness = this.StringToSharpeningFilter(cmbSharpness.Text);               

                // The devmode file lives under the all-users profile in a fixed driver config
                // folder. It is named <full name>_<serial number>_<IP address>.xml from the app's
                // printer properties.
                string regkey = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\CYBEREL Printer Drivers\Config\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";

                // Saves the whole devmode, passed by ref, to that file. The returned boolean
                // chooses between the success and failure messages.
                bool result = devParser.SaveDevmodeXML(regkey, ref ((MainWindow)Application.Current.MainWindow).m_Devmode);

                if (result == true)
                {
                    MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            else
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            ((App)Application.Current).ApplySettings();


            // This runs after success and failure alike, after ApplySettings. The page takes a new
            // baseline and disables Apply even when the printer rejected the settings.
            GetPageValues();
            btnApplyF.IsEnabled = false;
        }

        /// <summary>
        /// Checking the lock box resets all three colours to 100 on both sliders of each pair.
        /// Unchecking it changes nothing.
        /// </summary>
        private void chkMaintainAspectratio_Click(object sender, RoutedEventArgs e)
        {
            double val = 100;

            if (chkMaintainAspectRatio.IsChecked == true)
            {
                SetYMCValue(val);
            }
        }

        /// <summary>
        /// With the lock on, every colour follows this slider. Otherwise only its mirror is
        /// updated, and the mirror's handler re-evaluates Apply, so this handler does not.
        /// </summary>
        private void sliderFY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mainSlider = (Slider)sender;
            double val = mainSlider.Value;

            if (chkMaintainAspectRatio.IsChecked == true)
            {
                SetYMCValue(val);
            }
            else
            {
                sliderFYValue.Value = val;
            }
        }

        /// <summary>
        /// Besides syncing, this handler stores the value in IntensityY. Convert.ToInt32 rounds to
        /// the nearest value with halves to even (99.5 gives 100, 100.5 gives 100), unlike the
        /// truncating casts elsewhere. The mirroring ends because WPF raises ValueChanged only when
        /// a value actually changes.
        /// </summary>
        private void sliderFYValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mainSlider = (Slider)sender;
            double val = mainSlider.Value;

            if (chkMaintainAspectRatio.IsChecked == true)
            {
                SetYMCValue(val);
            }
            else
            {
                sliderFY.Value = val;
            }
            pColorOptimizeSettingsF.IntensityY = Convert.ToInt32(val);
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Same pattern as the yellow main slider. The magenta mirror's handler re-evaluates Apply.
        /// </summary>
        private void sliderFM_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mainSlider = (Slider)sender;
            double val = mainSlider.Value;
            if (chkMaintainAspectRatio.IsChecked == true)
            {
                SetYMCValue(val);
            }
            else
            {
                sliderFMValue.Value = val;
            }

        }

        /// <summary>
        /// Syncs the main magenta slider, or all colours when the lock is on, and then re-evaluates
        /// Apply.
        /// </summary>
        private void sliderFMValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mainSlider = (Slider)sender;
            double val = mainSlider.Value;

            if (chkMaintainAspectRatio.IsChecked == true)
            {
                SetYMCValue(val);
            }
            else
            {
                sliderFM.Value = val;
            }

            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Same pattern as the yellow main slider. The cyan mirror's handler re-evaluates Apply.
        /// </summary>
        private void sliderFC_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mainSlider = (Slider)sender;
            double val = mainSlider.Value;

            if (chkMaintainAspectRatio.IsChecked == true)
            {
                SetYMCValue(val);
            }
            else
            {
                sliderFCValue.Value = val;
            }
        }

        /// <summary>
        /// Syncs the main cyan slider, or all colours when the lock is on, and then re-evaluates
        /// Apply.
        /// </summary>
        private void sliderFCValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mainSlider = (Slider)sender;
            double val = mainSlider.Value;
            if (chkMaintainAspectRatio.IsChecked == true)
            {
                SetYMCValue(val);
            }
            else
            {
                sliderFC.Value = val;
            }

            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Preheat has no lock. This handler updates the main slider and the Apply state, while the
        /// main slider's handler only updates this one.
        /// </summary>
        private void sliderFPreheatValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mainSlider = (Slider)sender;
            double val = mainSlider.Value;

            sliderFPreheat.Value = val;

            UpdateApplyBtnStatus();
        }

        private void sliderFPreheat_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mainSlider = (Slider)sender;
            double val = mainSlider.Value;

            sliderFPreheatValue.Value = val;

        }

        /// <summary>
        /// Copies the value to the mirror and stores it truncated to short (12.9 becomes 12) in the
        /// front settings. It then hands those settings to the front card view for preview and
        /// re-evaluates Apply.
        /// </summary>
        private void sliderFBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mainSlider = (Slider)sender;
            double val = mainSlider.Value;

            sliderFBrightnessValue.Value = val;
            pColorOptimizeSettingsF.brightness = (short)val;

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetColorOptimization = this.pColorOptimizeSettingsF;

            UpdateApplyBtnStatus();

        }

        /// <summary>
        /// Only syncs back to the main slider. The main handler does the rest once its value
        /// changes.
        /// </summary>
        private void sliderFBrightnessValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mainSlider = (Slider)sender;
            double val = mainSlider.Value;

            sliderFBrightness.Value = val;

        }

        /// <summary>
        /// Works like brightness: it mirrors the value, stores it truncated to short, refreshes the
        /// front preview and re-evaluates Apply.
        /// </summary>
        private void sliderFContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mainSlider = (Slider)sender;
            double val = mainSlider.Value;

            sliderFContrastValue.Value = val;
            pColorOptimizeSettingsF.contrast = (short)val;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetColorOptimization = this.pColorOptimizeSettingsF;

            UpdateApplyBtnStatus();
        }

        private void sliderFContrastValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mainSlider = (Slider)sender;
            double val = mainSlider.Value;

            sliderFContrast.Value = val;
        }

        private void cmbSharpnessBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Sets all six Y/M/C sliders to one value. Each set may fire handlers that call back in
        /// here with the same value. The nesting ends once every slider holds that value, because
        /// unchanged sliders raise no event.
        /// </summary>
        private void SetYMCValue(double val)
        {
            sliderFY.Value = val;
            sliderFYValue.Value = val;

            sliderFM.Value = val;
            sliderFMValue.Value = val;

            sliderFC.Value = val;
            sliderFCValue.Value = val;
        }

        /// <summary>
        /// Loads the intensities from oConfig, using 0 when a colour node is absent, and preheat,
        /// brightness and contrast from the front settings. It then clears the front card canvas
        /// and passes it the settings. The baseline is taken before the sharpness combo is set, so
        /// the switch writes the baseline's Sharpness first and the SelectionChanged that follows
        /// finds no difference.
        /// </summary>
        void ShowPageFront()
        {
            if (oConfig.imagingParam.userPowerAdjustments.yellow != null)
                sliderFY.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.yellow.val);
            else
                sliderFY.Value = 0;

            if (oConfig.imagingParam.userPowerAdjustments.magenta != null)
                sliderFM.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.magenta.val);
            else
                sliderFM.Value = 0;

            if (oConfig.imagingParam.userPowerAdjustments.cyan != null)
                sliderFC.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.cyan.val);
            else
                sliderFC.Value = 0;

          
            sliderFPreheat.Value = Convert.ToDouble(pColorOptimizeSettingsF.colorPreHeat);
            sliderFBrightness.Value = Convert.ToDouble(pColorOptimizeSettingsF.brightness);
            sliderFContrast.Value = Convert.ToDouble(pColorOptimizeSettingsF.contrast);

            GetPageValues();

           

            // An enum value outside these four cases leaves both the baseline and the combo
            // unchanged.
            switch (pColorOptimizeSettingsF.Sharpness)
            {
                case (SharpnessLevelEnum.none): 
                    PageControl.Sharpness = 0;
                    cmbSharpness.SelectedIndex = 0;
                    break;

                case (SharpnessLevelEnum.low): 
                    PageControl.Sharpness = 1;
                    cmbSharpness.SelectedIndex = 1;
                    break; 

                case (SharpnessLevelEnum.normal): 
                    PageControl.Sharpness = 2; 
                    cmbSharpness.SelectedIndex = 2; 
                    break;

                case (SharpnessLevelEnum.high): 
                    PageControl.Sharpness = 3;
                    cmbSharpness.SelectedIndex = 3; 
                    break;
            }

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetColorOptimization = pColorOptimizeSettingsF;
        }

        /// <summary>
        /// If Apply is enabled, asks whether to apply the pending changes. OK runs the Apply
        /// handler with null event args. Cancel discards the changes by disabling Apply and
        /// reloading from the devmode. Returns true in every case.
        /// </summary>
        public bool NotifyChanges()
        {
            bool shouldContinue = true;

            if (btnApplyF.IsEnabled)
            {
                if (MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                {
                    btnApplyF_Click(this, null);
                }
                else
                {
                    btnApplyF.IsEnabled = false;
                    Fill_ColorOptimization();
                }


            }

            return shouldContinue;
        }

        /// <summary>
        /// Maps the combo's displayed text back to a level by comparing it, culture-sensitively,
        /// with the four resource strings used to fill the combo. Text that matches none of them
        /// yields normal.
        /// </summary>
        public SharpnessLevelEnum StringToSharpeningFilter(string sharpeningFilter)
        {
            SharpnessLevelEnum shrplvl = SharpnessLevelEnum.normal;

            if (sharpeningFilter.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_NK_NONE")) == 0)
            {
                shrplvl = SharpnessLevelEnum.none;
            }
            else if (sharpeningFilter.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_COER_LOW")) == 0)
            {
                shrplvl = SharpnessLevelEnum.low;
            }
            else if (sharpeningFilter.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_NORMAL")) == 0)
            {
                shrplvl = SharpnessLevelEnum.normal;
            }
            else if (sharpeningFilter.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_COER_HIGH")) == 0)
            {
                shrplvl = SharpnessLevelEnum.high;
            }

            return shrplvl;
        }
    }
}
