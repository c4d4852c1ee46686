/*
 * Edits the printer's front-side color settings: yellow, magenta and cyan intensity, preheat,
 * brightness, contrast and sharpness. The yellow, magenta and cyan ranges and values come from the
 * printer's configuration XML. Preheat, brightness, contrast and sharpness come from the main
 * window's devmode front optimization object. Each setting has a main slider and a partner slider
 * that mirror each other. A snapshot in PageControl of the last loaded or applied values lets
 * UpdateApplyBtnStatus enable Apply only when something differs. Apply sends the imaging
 * parameters to the printer and on success saves the rest of the devmode to an XML file.
 */
using ImageQuality.Communication;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using XMLParser;
using AdvancedSettings.Communication;

namespace ImageQuality.Pages
{
    public partial class Optimization : Page
    {
        #region Variables

        /// <summary>
        /// Set in Fill_ColorOptimization from the main window's devmode frontOptimization; slider
        /// handlers write yellow intensity, brightness and contrast into it and push it to the
        /// front card preview.
        /// </summary>
        public ZMColorOptimization pColorOptimizeSettingsF;
        /// <summary>
        /// Printer configuration parsed by GetIntensityValues; its min and max bounds validate
        /// Apply, and Apply writes the yellow, magenta and cyan values back into it before sending
        /// it.
        /// </summary>
        private ZMConfiguration oConfig;
        private DevModeParser devParser = new DevModeParser();
        /// <summary>
        /// Snapshot of control values at the last load or apply, compared against the live controls
        /// to decide whether Apply is enabled.
        /// </summary>
        private ColorAdjustmentsControls PageControl;

        #endregion

        public Optimization()
        {
            // Loading the printer values must come before GetPageValues so the snapshot holds
            // them; Apply is then disabled because setting sliders during load can enable it
            // through the change handlers.
            InitializeComponent();
            InitializeControls();
            GetIntensityValues();
            GetPageValues();
            this.btnApplyF.IsEnabled = false;
        }
        /// <summary>
        /// Adds the four sharpness entries in index order 0 to 3, which ShowPageFront and
        /// GetPageValues rely on.
        /// </summary>
        private void InitializeControls()
        {
            cmbSharpness.Items.Add("None");
            cmbSharpness.Items.Add("Low");
            cmbSharpness.Items.Add("Normal");
            cmbSharpness.Items.Add("High");
        }

        /// <summary>
        /// Records the current control values as the baseline for change detection; slider doubles
        /// are truncated, so 99.7 is stored as 99.
        /// </summary>
        public void GetPageValues()
        {
            PageControl.YIntensity = (int)sliderFY.Value;
            PageControl.MIntensity = (int)sliderFM.Value;
            PageControl.CIntensity = (int)sliderFC.Value;
            PageControl.Brightness = (int)sliderFBrightness.Value;
            PageControl.Contrast = (int)sliderFContrast.Value;
            PageControl.Preheat = (int)sliderFPreheat.Value;
            PageControl.Sharpness = (cmbSharpness.SelectedIndex);
        }
        /// <summary>
        /// Compares each control with the baseline using the same integer casts as GetPageValues,
        /// so a move from 100 to 100.4 still counts as unchanged; any single difference enables
        /// Apply.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            bool bChanged = false;

            if (PageControl.YIntensity != (int)sliderFY.Value)
                bChanged = true;
            if (PageControl.MIntensity != (int)sliderFM.Value)
                bChanged = true;
            if (PageControl.CIntensity != (int)sliderFC.Value)
                bChanged = true;
            if (PageControl.Brightness != (int)sliderFBrightness.Value)
                bChanged = true;
            if (PageControl.Contrast != (int)sliderFContrast.Value)
                bChanged = true;
            if (PageControl.Preheat != (int)sliderFPreheat.Value)
                bChanged = true;
            if (PageControl.Sharpness != (cmbSharpness.SelectedIndex))
                bChanged = true;

            // Disabling happens here too, so returning every control to its baseline greys Apply
            // out again.
            this.btnApplyF.IsEnabled = bChanged;
        }
        /// <summary>
        /// Reloads the page from the main window's devmode, enables both card views and their
        /// browse combos, and resets the change baseline.
        /// </summary>
        public void Fill_ColorOptimization()
        {
            pColorOptimizeSettingsF = new ZMColorOptimization();
            // The devmode's front optimization replaces the new instance created just above.
            pColorOptimizeSettingsF = (((MainWindow)(Application.Current.MainWindow)).m_Devmode).frontOptimization;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.IsEnabled = true;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewBack.IsEnabled = true;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;
            // ShowPageFront needs pColorOptimizeSettingsF set first, since it reads preheat,
            // brightness, contrast and sharpness from it.
            ShowPageFront();
            // Taken after the controls are filled so the reloaded values count as unchanged.
            GetPageValues();
        }


        /// <summary>
        /// Any sharpness pick re-checks whether Apply should be enabled.
        /// </summary>
        private void cmbSharpness_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Only moves the controls; their change handlers sync partner sliders and update Apply,
        /// and nothing reaches the printer until Apply is pressed.
        /// </summary>
        private void btnRestoreDefaultsF_Click(object sender, RoutedEventArgs e)
        {
            DevModeParser devParser = new DevModeParser();
            // WPF clamps a slider value to its Minimum and Maximum, so 100 lands at the printer's
            // maximum if that is lower.
            sliderFY.Value = 100;
            sliderFM.Value = 100;
            sliderFC.Value = 100;
            sliderFPreheat.Value = 0;
            sliderFBrightness.Value = 0;
            sliderFContrast.Value = 0;
            // The combo index is taken from the numeric value of SharpnessLevelEnum.High.
            cmbSharpness.SelectedIndex = (int)SharpnessLevelEnum.High;
        }
        /// <summary>
        /// Reads the printer configuration into oConfig and uses the yellow, magenta and cyan
        /// bounds and values to set up both sliders of each color. Any exception is swallowed,
        /// leaving the sliders at their XAML settings.
        /// </summary>
        private void GetIntensityValues()
        {
            // The same capacity, 70240, is passed to GetXML as the buffer length.
            StringBuilder sData = new StringBuilder(70240);
            String sConfig = "";
            string strAttr = "";
            SetPrinterID objPinti = new SetPrinterID();
            

            ConfigXMLParser oConfigP = new ConfigXMLParser();
            try
            {
                // Requests the configuration of the printer named by the application; the parser
                // then fills oConfig by reference.
                JaguarInvoke.GetXML((Application.Current as App).PrinterName, "Get Config", sData, 70240);
                sConfig = sData.ToString();
                oConfigP.ParseConfiguration(ref oConfig, ref sConfig, ref strAttr);
                // Minimum and Maximum are set before Value so the value is not clamped by the old
                // range.
                sliderFY.Minimum = oConfig.imagingParam.userPowerAdjustments.yellow.min;
                sliderFY.Maximum = oConfig.imagingParam.userPowerAdjustments.yellow.max;
                sliderFY.Value = oConfig.imagingParam.userPowerAdjustments.yellow.val;

                // The partner slider gets the same bounds so both limit the value the same way.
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
            { }
        }

        /// <summary>
        /// Validates cyan, then magenta, then yellow against the configured range, stopping at the
        /// first out-of-range color. A color that passed is already stored in oConfig when a later
        /// one fails. Then it sends the imaging parameters, saves the devmode on success, and
        /// resets the baseline either way.
        /// </summary>
        private void btnApplyF_Click(object sender, RoutedEventArgs e)
        {
            string data =""; string attr = "";
            // Slider clamping normally keeps values in range, so this check matters only when the
            // bounds in oConfig differ from the slider's.
            if (sliderFC.Value < oConfig.imagingParam.userPowerAdjustments.cyan.min 
                || sliderFC.Value >oConfig.imagingParam.userPowerAdjustments.cyan.max)
            {
                MessageBox.Show(string.Format("Please enter cyan value between {0} to {1}", oConfig.imagingParam.userPowerAdjustments.cyan.min, oConfig.imagingParam.userPowerAdjustments.cyan.max), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The cast truncates, so 87.6 is stored as 87.
            oConfig.imagingParam.userPowerAdjustments.cyan.val = (int)sliderFC.Value;
            if (sliderFM.Value < oConfig.imagingParam.userPowerAdjustments.magenta.min
                || sliderFM.Value >oConfig.imagingParam.userPowerAdjustments.magenta.max)
            {
                MessageBox.Show(string.Format("Please enter magenta value between {0} to {1}", oConfig.imagingParam.userPowerAdjustments.magenta.min, oConfig.imagingParam.userPowerAdjustments.magenta.max), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            oConfig.imagingParam.userPowerAdjustments.magenta.val = (int)sliderFM.Value;
            if (sliderFY.Value < oConfig.imagingParam.userPowerAdjustments.yellow.min
                || sliderFY.Value >oConfig.imagingParam.userPowerAdjustments.yellow.max)
            {
                MessageBox.Show(string.Format("Please enter yellow value between {0} to {1}", oConfig.imagingParam.userPowerAdjustments.yellow.min, oConfig.imagingParam.userPowerAdjustments.yellow.max), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            oConfig.imagingParam.userPowerAdjustments.yellow.val = (int)sliderFY.Value;

            // Only the imaging parameters section is composed, so just the yellow, magenta and
            // cyan values reach the printer here.
            ConfigXMLWriter oConfigW = new ConfigXMLWriter(false);

            oConfigW.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SC_imaging_parameters, ref data, ref attr);
                      
            JaguarInvoke.OutputDebugString(data);
            // A return value of 1 is treated as success; any other value skips the devmode update
            // and shows the failure message.
            if (JaguarInvoke.SetXML((Application.Current as App).PrinterName, "Set Config", data, data.Length) == 1)
            {
                DevModeParser devParser = new DevModeParser();
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.frontOptimization.colorPreHeat = Convert.ToInt32((sliderFPreheat.Value).ToString());
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.frontOptimization.brightness = (short)sliderFBrightness.Value;
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.frontOptimization.contrast = (short)sliderFContrast.Value;
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.frontOptimization.Sharpness = devParser.StringToSharpeningFilter(this.cmbSharpness.Text);
                // The file name joins the printer's full name, serial number and IP address with
                // underscores, giving ALLUSERSPROFILE\ZC Printer
                // Drivers\Config\<fullname>_<serial>_<ip>.xml.
                string	strPath = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
                strPath = strPath + "\\ZC Printer Drivers\\Config\\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";

                // The devmode is saved only after the printer accepted the config, so a printer
                // failure leaves the file untouched.
                if (devParser.SaveDevmodeXML(strPath, ref ((MainWindow)(Application.Current.MainWindow)).m_Devmode))
                {
                    MessageBox.Show("Printer settings have been saved successfully", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Failed to save printer settings", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                MessageBox.Show("Failed to save printer settings", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            (Application.Current as App).ApplySettings();
            // Runs after success or failure, so Apply is greyed out and the current values become
            // the baseline even when saving failed.
            GetPageValues();
            this.btnApplyF.IsEnabled = false;
        }

        /// <summary>
        /// When the lock box is checked, all three color intensities are set to 100.
        /// </summary>
        private void chkMaintainAspectratio_Click(object sender, RoutedEventArgs e)
        {
            double value = 100;
            if (chkMaintainAspectRatio.IsChecked == true)
                SetYMCValue(value);
        }

        /// <summary>
        /// With the lock checked, one color's value is copied to all three; otherwise it is only
        /// mirrored to its partner slider, whose handler updates Apply.
        /// </summary>
        private void sliderFY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderVal = (sender as Slider).Value;
            if (chkMaintainAspectRatio.IsChecked == true)
                SetYMCValue(sliderVal);
            else
                sliderFYValue.Value = sliderVal;
        }

        /// <summary>
        /// Apart from mirroring, stores the value as IntensityY on the shared optimization object
        /// and re-checks Apply.
        /// </summary>
        private void sliderFYValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderVal = (sender as Slider).Value;
            if (chkMaintainAspectRatio.IsChecked == true)
                SetYMCValue(sliderVal);
            else
                sliderFY.Value = sliderVal;
            pColorOptimizeSettingsF.IntensityY = Convert.ToInt32(sliderVal);
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Same scheme as yellow: mirrors to the partner, or sets all three colors when locked.
        /// </summary>
        private void sliderFM_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderVal = (sender as Slider).Value;
            if (chkMaintainAspectRatio.IsChecked == true)
                SetYMCValue(sliderVal);
            else
                sliderFMValue.Value = sliderVal;
        }

        /// <summary>
        /// The partner handler is where the magenta change is checked against the baseline.
        /// </summary>
        private void sliderFMValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderVal = (sender as Slider).Value;
            if (chkMaintainAspectRatio.IsChecked == true)
                SetYMCValue(sliderVal);
            else
                sliderFM.Value = sliderVal;
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Same scheme as yellow: mirrors to the partner, or sets all three colors when locked.
        /// </summary>
        private void sliderFC_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderVal = (sender as Slider).Value;
            if (chkMaintainAspectRatio.IsChecked == true)
                SetYMCValue(sliderVal);
            else
                sliderFCValue.Value = sliderVal;
        }

        /// <summary>
        /// The partner handler is where the cyan change is checked against the baseline.
        /// </summary>
        private void sliderFCValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderVal = (sender as Slider).Value;
            if (chkMaintainAspectRatio.IsChecked == true)
                SetYMCValue(sliderVal);
            else
                sliderFC.Value = sliderVal;
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Here the partner pushes into the main slider and re-checks Apply; the main slider's
        /// handler only mirrors back.
        /// </summary>
        private void sliderFPreheatValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderVal = (sender as Slider).Value;
            sliderFPreheat.Value = sliderVal;
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Mirroring stops after one round trip because a Slider raises ValueChanged only when its
        /// value actually changes.
        /// </summary>
        private void sliderFPreheat_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderVal = (sender as Slider).Value;
            sliderFPreheatValue.Value = sliderVal;
        }

        /// <summary>
        /// Unlike preheat, the main slider's handler does the work: it mirrors, stores brightness
        /// as a short and pushes the settings to the front card preview.
        /// </summary>
        private void sliderFBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderVal = (sender as Slider).Value;
            sliderFBrightnessValue.Value = sliderVal;
            pColorOptimizeSettingsF.brightness = (short)sliderVal;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.SetColorOptimization = pColorOptimizeSettingsF;
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Feeding the main slider is enough, since its handler updates the preview and Apply.
        /// </summary>
        private void sliderFBrightnessValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderVal = (sender as Slider).Value;
            sliderFBrightness.Value = sliderVal;
        }

        /// <summary>
        /// Same as brightness: mirrors, stores contrast as a short, refreshes the front preview and
        /// re-checks Apply.
        /// </summary>
        private void sliderFContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderVal = (sender as Slider).Value;
            sliderFContrastValue.Value = sliderVal;
            pColorOptimizeSettingsF.contrast = (short)sliderVal;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.SetColorOptimization = pColorOptimizeSettingsF;
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Feeding the main slider is enough, since its handler updates the preview and Apply.
        /// </summary>
        private void sliderFContrastValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderVal = (sender as Slider).Value;
            sliderFContrast.Value = sliderVal;
        }

        private void cmbSharpnessBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Sets all six yellow, magenta and cyan sliders. The handlers call back in while the lock
        /// is checked, but the recursion ends once every slider already holds the value, since
        /// equal values raise no event.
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
        /// Fills the sliders from oConfig and pColorOptimizeSettingsF, takes the baseline, maps
        /// sharpness to the combo, then clears the front card canvas and gives it the settings.
        /// </summary>
        private void ShowPageFront()
        {
            // Yellow, magenta and cyan come from the printer configuration, not from the devmode
            // object.
            sliderFY.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.yellow.val);
            sliderFM.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.magenta.val);
            sliderFC.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.cyan.val);
            sliderFPreheat.Value = Convert.ToDouble(pColorOptimizeSettingsF.colorPreHeat);
            sliderFBrightness.Value = Convert.ToDouble(pColorOptimizeSettingsF.brightness);
            sliderFContrast.Value = Convert.ToDouble(pColorOptimizeSettingsF.contrast);
            // Called before the sharpness switch. Each case sets the baseline before changing the
            // combo, so the SelectionChanged check sees no difference.
            GetPageValues();
            // The enum values do not follow the combo order: Off is index 0 (None), Low is 1,
            // Normal is 2 and High is 3. Any other value leaves the combo and
            // PageControl.Sharpness as they were.
            switch (pColorOptimizeSettingsF.Sharpness)
            {                    
                case SharpnessLevelEnum.Off:
                    PageControl.Sharpness = 0;
                    this.cmbSharpness.SelectedIndex = (int)PageControl.Sharpness;
                    break;
                case SharpnessLevelEnum.Low:
                    PageControl.Sharpness = 1;
                    this.cmbSharpness.SelectedIndex = (int)PageControl.Sharpness;
                    break;
                case SharpnessLevelEnum.Normal:
                    PageControl.Sharpness = 2;
                    this.cmbSharpness.SelectedIndex = (int)PageControl.Sharpness;
                    break;
                case SharpnessLevelEnum.High:
                    PageControl.Sharpness = 3;
                    this.cmbSharpness.SelectedIndex = (int)PageControl.Sharpness;
                    break;
            }
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.imageCanvas.Children.Clear();
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.SetColorOptimization = pColorOptimizeSettingsF;
        }
        /// <summary>
        /// When Apply is enabled, asks the user to apply or discard the pending edits. OK runs the
        /// Apply handler, and Cancel reloads the page from the devmode. Every path returns true.
        /// </summary>
        public bool NotifyChanges()
        {
            bool allOK = true;
            if (this.btnApplyF.IsEnabled == true)
            {
                if (MessageBox.Show("Do you want to apply the changes?", (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    // The handler is called directly with null event args, which its body never
                    // reads.
                    btnApplyF_Click(this, null);
                    return allOK;
                }
                else
                {
                    // Disabling Apply first and then reloading throws away the unapplied slider
                    // edits.
                    this.btnApplyF.IsEnabled = false;

                    Fill_ColorOptimization();
                }
            }
            return allOK;
        }



    }
}
