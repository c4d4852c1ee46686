/*
 * Loads the printer's mechanical alignment settings into paired sliders, tracks whether the user
 * has changed them, and writes them back on Apply. GetAlignmentValue fetches and parses the
 * configuration XML into oConfig, then sets each slider's range and value, scaling the speed
 * adjustments by 100. GetPageValues stores the current slider values in PageControl as a baseline,
 * and UpdateApplyBtnStatus compares the sliders against that baseline to enable Apply. Each
 * setting has two controls that copy values to each other. The Y, M and C trims can be locked
 * together by a checkbox. btnApply_Click converts the values back, sends only the mechanical
 * adjustment section, and resets the baseline.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ImageQuality.Communication;
using XMLParser;
using AdvancedSettings.Communication;

namespace ImageQuality.Pages
{
    public partial class Alignment : System.Windows.Controls.Page
    {
        /// <summary>
        /// Baseline of the slider values as they stood at the last load or apply.
        /// UpdateApplyBtnStatus compares the live sliders against it.
        /// </summary>
        private AlignmentControls PageControl;
        //To track whether Alignment page has been filled
        public ZMConfiguration oConfig;
        /// <summary>
        /// Stays false until Fill_Alignment has loaded a configuration with an X offset entry.
        /// While it is false, UpdateApplyBtnStatus returns at once, so value changes raised while
        /// the XAML initialises cannot enable Apply.
        /// </summary>
        private bool bFillAlignemt = false;

        
        /// <summary>
        /// Any ValueChanged events raised by InitializeComponent are ignored, because bFillAlignemt
        /// is still false. GetPageValues then records the XAML default values as the first
        /// baseline, and Apply starts disabled.
        /// </summary>
        public Alignment()
        {
            App.OutputDebugString("ImageQuality - Alignment - constructor -Enter");
            InitializeComponent();
            GetPageValues();
            btnApply.IsEnabled = false;
            App.OutputDebugString("ImageQuality - Alignment - constructor -Exit");
        }

        #region Public Method
        /// <summary>
        /// Reloads the page from the printer and re-arms change tracking. The page becomes usable
        /// only after this call, because the constructor alone never sets bFillAlignemt.
        /// </summary>
        public void Fill_Alignment()
        {
            App.OutputDebugString("ImageQuality - Alignment - Fill_Alignment -Enter");

            // Setting slider values here raises ValueChanged. If the page was filled before, those
            // events are compared against the old baseline until GetPageValues below replaces it.
            GetAlignmentValue();
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.IsEnabled = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;

            // Only a configuration that carries an X offset entry turns on change tracking.
            bFillAlignemt = (oConfig.mechAdjustments.cardCenterXOffset != null);
            // Must follow GetAlignmentValue so that the baseline holds the values just read from
            // the printer, not the previous ones.
            GetPageValues();

            App.OutputDebugString("ImageQuality - Alignment - Fill_Alignment -Exit");
        }
        //To copy master value to PageControl
        public void GetPageValues()
        {
            // The first seven fields are truncated to int, which matches the integer comparisons
            // in UpdateApplyBtnStatus.
            PageControl.XOffset = (int)sliderxOffset.Value;
            PageControl.YOffset = (int)sliderYoffset.Value;
            PageControl.ImageFill = (int)sliderImageFill.Value;
            PageControl.ImageTrimMono = (int)sliderImageTrimMono.Value;
            PageControl.ImageTrimK = (int)sliderImageTrimKPanel.Value;
            PageControl.XOffsetMono = (int)sliderXOffsetMono.Value;
            PageControl.CardSpeedMono = (int)sliderCardSpeedAdjustMono.Value;
            // The Y, M and C trims keep their full double precision. UpdateApplyBtnStatus rounds
            // them to one decimal when it compares.
            PageControl.ImageTrimY = sliderY.Value;
            PageControl.ImageTrimM = sliderM.Value;
            PageControl.ImageTrimC = sliderC.Value;            
            
        }
        /// <summary>
        /// Enables Apply only when at least one slider differs from the PageControl baseline. Every
        /// slider handler reaches this method, directly or through its mirror control.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            Boolean Flag = false;

            // Skips the comparison until Fill_Alignment has run, so Apply stays as it is during
            // initial loading.
            if (!bFillAlignemt)
                return;
            //Card alignment

            if (PageControl.XOffset != (int)sliderxOffset.Value)
            {
                // Integer fields compare truncated values. For example, a slider at 36.7 and a
                // baseline of 36 count as unchanged.
                JaguarInvoke.OutputDebugString("Field-------------------1");
                Flag = true;
            }
            if (PageControl.YOffset != (int)sliderYoffset.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------2");
                Flag = true;
            }
            if (PageControl.ImageFill != (int)sliderImageFill.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------3");
                Flag = true;
            }
            if (PageControl.ImageTrimMono != (int)sliderImageTrimMono.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------4");
                Flag = true;
            }
            if (PageControl.ImageTrimK != (int)sliderImageTrimKPanel.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------5");
                Flag = true;
            }
            if (PageControl.XOffsetMono != (int)sliderXOffsetMono.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------6");
                Flag = true;
            }
            if (PageControl.CardSpeedMono != (int)sliderCardSpeedAdjustMono.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------7");
                Flag = true;
            }
            double num;
            // Both sides are rounded to one decimal before subtracting, and any nonzero difference
            // counts as a change. For example, a baseline of 95.04 and a slider at 95.02 both
            // round to 95.0, so the difference is 0 and no change is flagged.
            num = (Math.Round(PageControl.ImageTrimY, 1) - (Math.Round(sliderY.Value,1)));
            if (num< 0 || num > 0)
            {
                JaguarInvoke.OutputDebugString("Field-------------------8"+ PageControl.ImageTrimY.ToString()+sliderY.Value.ToString());
                Flag = true;
            }
            num = (Math.Round(PageControl.ImageTrimM,1) - (Math.Round(sliderM.Value,1)));
            if (num < 0 || num > 0)
            {
                JaguarInvoke.OutputDebugString("Field-------------------9");
                Flag = true;
            }
            num = (Math.Round(PageControl.ImageTrimC,1) - (Math.Round(sliderC.Value,1)));
            if (num > 0 || num < 0)
            {
                JaguarInvoke.OutputDebugString("Field-------------------10");
                Flag = true;
            }
            // Clears Apply again when every slider has been moved back to its baseline value.
            btnApply.IsEnabled = (Flag == true);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Asks the printer for its configuration, parses it into oConfig, and copies each
        /// adjustment's min, max and value onto both of its controls. The range is set before the
        /// value so the slider does not clamp the new value to the old range.
        /// </summary>
        public void GetAlignmentValue()
        {
            // The same capacity is passed to GetXML as the buffer size limit.
            StringBuilder buf = new StringBuilder(70240);
            //Send Get Configuration command
            ConfigXMLParser oConfigParser = new ConfigXMLParser();
            string errorString = "";
            JaguarInvoke.GetXML(((App)App.Current).PrinterName, "Get Config", buf, 70240);
            // When nothing is returned, oConfig and all slider ranges and values stay as they
            // were.
            if (buf.Length > 0)
            {
                String sXmlContents = buf.ToString();

                //Parse xml before reading
                if (oConfigParser != null)
                {
                    // Fills or replaces oConfig by reference from the XML text. The error text it
                    // returns is not inspected here.
                    oConfigParser.ParseConfiguration(ref oConfig, ref sXmlContents, ref errorString);
                    // X position minimum and max values from Master
                    sliderxOffset.Minimum = oConfig.mechAdjustments.cardCenterXOffset.min;
                    // Offsets are used as they are, with no scaling. Only the speed-type
                    // adjustments below are multiplied by 100.
                    sliderxOffset.Maximum = oConfig.mechAdjustments.cardCenterXOffset.max;
                    xOffset.Minimum = oConfig.mechAdjustments.cardCenterXOffset.min;
                    xOffset.Maximum = oConfig.mechAdjustments.cardCenterXOffset.max;
                    // X position value taken from Master
                    sliderxOffset.Value = oConfig.mechAdjustments.cardCenterXOffset.val;                    

                    // Y position minimum and max values from Master
                    sliderYoffset.Minimum = oConfig.mechAdjustments.cardCenterYOffset.min;
                    sliderYoffset.Maximum = oConfig.mechAdjustments.cardCenterYOffset.max;
                    YOffset.Minimum = oConfig.mechAdjustments.cardCenterYOffset.min;
                    YOffset.Maximum = oConfig.mechAdjustments.cardCenterYOffset.max;
                    // Y position value taken from Master
                    sliderYoffset.Value = oConfig.mechAdjustments.cardCenterYOffset.val;  

                    // Image Fill minimum and max values from Master
                    sliderImageFill.Minimum = oConfig.mechAdjustments.printSpeedAdjust.min * 100;
                    // Speed adjustments are stored as fractions and shown multiplied by 100. For
                    // example, a stored 0.95 appears as 95, and btnApply_Click divides by 100 to
                    // turn it back into 0.95.
                    sliderImageFill.Maximum = oConfig.mechAdjustments.printSpeedAdjust.max * 100;
                    ImageFill.Minimum = oConfig.mechAdjustments.printSpeedAdjust.min * 100;
                    ImageFill.Maximum = oConfig.mechAdjustments.printSpeedAdjust.max * 100;
                    // Image Fill value taken from Master
                    sliderImageFill.Value = oConfig.mechAdjustments.printSpeedAdjust.val * 100;  
                    
                    // Image - Mono minimum and max values from Master
                    sliderImageTrimMono.Minimum = oConfig.mechAdjustments.colorSpecSpeedAdj.kMono.min * 100;
                    sliderImageTrimMono.Maximum = oConfig.mechAdjustments.colorSpecSpeedAdj.kMono.max * 100;
                    ImageTrimMono.Minimum = oConfig.mechAdjustments.colorSpecSpeedAdj.kMono.min * 100;
                    ImageTrimMono.Maximum = oConfig.mechAdjustments.colorSpecSpeedAdj.kMono.max * 100;
                    // Image - Mono value taken from Master
                    sliderImageTrimMono.Value = oConfig.mechAdjustments.colorSpecSpeedAdj.kMono.val * 100;
                    
                    // Image - KPanel minimum and max values from Master
                    sliderImageTrimKPanel.Minimum = oConfig.mechAdjustments.colorSpecSpeedAdj.kColor.min * 100;
                    sliderImageTrimKPanel.Maximum = oConfig.mechAdjustments.colorSpecSpeedAdj.kColor.max * 100;
                    ImageTrimKPanel.Minimum = oConfig.mechAdjustments.colorSpecSpeedAdj.kColor.min * 100;
                    ImageTrimKPanel.Maximum = oConfig.mechAdjustments.colorSpecSpeedAdj.kColor.max * 100;
                    // Image - KPanel value taken from Master
                    sliderImageTrimKPanel.Value = oConfig.mechAdjustments.colorSpecSpeedAdj.kColor.val * 100;
                    
                    //X Offset - Mono minimum and max values from Master
                    sliderXOffsetMono.Minimum = oConfig.mechAdjustments.colorSpecXOffsetAdj.monox.min;
                    sliderXOffsetMono.Maximum = oConfig.mechAdjustments.colorSpecXOffsetAdj.monox.max;
                    XOffsetMono.Minimum = oConfig.mechAdjustments.colorSpecXOffsetAdj.monox.min;
                    XOffsetMono.Maximum = oConfig.mechAdjustments.colorSpecXOffsetAdj.monox.max;
                    // X Offset - Mono value taken from Master
                    sliderXOffsetMono.Value = oConfig.mechAdjustments.colorSpecXOffsetAdj.monox.val;
                    
                    // Card Speed - Mono minimum and max values from Master
                    sliderCardSpeedAdjustMono.Minimum = oConfig.mechAdjustments.colorSpecSpeedAdj.monox.min * 100;
                    sliderCardSpeedAdjustMono.Maximum = oConfig.mechAdjustments.colorSpecSpeedAdj.monox.max * 100;
                    CardSpeedAdjustMono.Minimum = oConfig.mechAdjustments.colorSpecSpeedAdj.monox.min * 100;
                    CardSpeedAdjustMono.Maximum = oConfig.mechAdjustments.colorSpecSpeedAdj.monox.max * 100;
                    // Card Speed - Mono value taken from Master
                    sliderCardSpeedAdjustMono.Value = oConfig.mechAdjustments.colorSpecSpeedAdj.monox.val * 100;
                    
                    // Image - Y plane minimum and max values from Master
                    chkImageTrimYMC.IsChecked = false;
                    // The lock checkbox is cleared before the Y, M and C sliders are set.
                    // Otherwise each assignment would go through SetYMCValue and overwrite the
                    // other two planes.
                    sliderY.Minimum = oConfig.mechAdjustments.colorSpecSpeedAdj.y.min * 100;
                    sliderY.Maximum = oConfig.mechAdjustments.colorSpecSpeedAdj.y.max * 100;
                    Y.Minimum = oConfig.mechAdjustments.colorSpecSpeedAdj.y.min * 100;
                    Y.Maximum = oConfig.mechAdjustments.colorSpecSpeedAdj.y.max * 100;
                    // Image - Y plane value taken from Master
                    sliderY.Value = oConfig.mechAdjustments.colorSpecSpeedAdj.y.val * 100;
                    
                    // Image - M plane minimum and max values from Master
                    sliderM.Minimum = oConfig.mechAdjustments.colorSpecSpeedAdj.m.min * 100;
                    sliderM.Maximum = oConfig.mechAdjustments.colorSpecSpeedAdj.m.max * 100;
                    M.Minimum = oConfig.mechAdjustments.colorSpecSpeedAdj.m.min * 100;
                    M.Maximum = oConfig.mechAdjustments.colorSpecSpeedAdj.m.max * 100;
                    // Image - M plane value taken from Master
                    sliderM.Value = oConfig.mechAdjustments.colorSpecSpeedAdj.m.val * 100;

                    // Image - C plane minimum and max values from Master
                    sliderC.Minimum = oConfig.mechAdjustments.colorSpecSpeedAdj.c.min * 100;
                    sliderC.Maximum = oConfig.mechAdjustments.colorSpecSpeedAdj.c.max * 100;
                    C.Minimum = oConfig.mechAdjustments.colorSpecSpeedAdj.c.min * 100;
                    C.Maximum = oConfig.mechAdjustments.colorSpecSpeedAdj.c.max * 100;
                    // Image - C plane value taken from Master
                    sliderC.Value = oConfig.mechAdjustments.colorSpecSpeedAdj.c.val * 100;

                    //Check if YMC trim values are sam or not. If same check YMCAdjust checkbox
                    if(sliderY.Value == sliderM.Value && sliderM.Value == sliderC.Value)
                    {
                        // After loading, the lock is turned back on only when all three planes
                        // came back equal, so later edits move them together.
                        chkImageTrimYMC.IsChecked = true;
                    }
                    else
                    {
                        chkImageTrimYMC.IsChecked = false;
                    }
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Copies each slider back into oConfig, sends the mechanical adjustment section to the
        /// printer, and reports the result. The baseline is refreshed and Apply disabled whether or
        /// not the printer reports success.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            string ptrEmpty = "";
            String sConfigString = "";
            App.OutputDebugString("ImageQuality - Alignment - btnApply_Click -Enter");
            // The offsets are truncated to int, which matches the integer baseline used for change
            // detection.
            oConfig.mechAdjustments.cardCenterXOffset.val = (int)sliderxOffset.Value;
            oConfig.mechAdjustments.cardCenterYOffset.val = (int)sliderYoffset.Value;
            oConfig.mechAdjustments.printSpeedAdjust.val = (float)sliderImageFill.Value / 100;//XMLParser uses 0.0 to 1.0 scale
            oConfig.mechAdjustments.colorSpecSpeedAdj.kMono.val = (float)sliderImageTrimMono.Value / 100;
            oConfig.mechAdjustments.colorSpecSpeedAdj.kColor.val = (float)sliderImageTrimKPanel.Value / 100;
            oConfig.mechAdjustments.colorSpecSpeedAdj.y.val = (float)sliderY.Value / 100;
            oConfig.mechAdjustments.colorSpecSpeedAdj.m.val = (float)sliderM.Value / 100;
            oConfig.mechAdjustments.colorSpecSpeedAdj.c.val = (float)sliderC.Value / 100;
            oConfig.mechAdjustments.colorSpecSpeedAdj.monox.val = (float)sliderCardSpeedAdjustMono.Value / 100;
            // The mono X offset is an offset, so it is copied unscaled, unlike the speed values
            // above it.
            oConfig.mechAdjustments.colorSpecXOffsetAdj.monox.val = (float)sliderXOffsetMono.Value;
            
            // Only the SC_mechanical_adjustment section is composed and sent.
            ConfigXMLWriter configXmlWriter = new ConfigXMLWriter(false);
            // Builds XML for the mechanical adjustment section only. Other sections in oConfig are
            // not included.
            configXmlWriter.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SC_mechanical_adjustment, ref sConfigString, ref ptrEmpty);
            JaguarInvoke.OutputDebugString(sConfigString);
            // Apply settings to Printer
            int retStatus = JaguarInvoke.SetXML(((App)App.Current).PrinterName, "Set Config", sConfigString, sConfigString.Length);
            // Only a return status of 1 is treated as success. Any other value shows the failure
            // message.
            if (retStatus == 1) {
                MessageBox.Show("Printer settings have been saved successfully", ((App)App.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            } else {
                MessageBox.Show("Failed to save printer settings", ((App)App.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            App.OutputDebugString("ImageQuality - Alignment - btnApply_Click -Exit");
            ((App)Application.Current).ApplySettings();
            // Makes the values just sent the new baseline, so the next comparison starts clean.
            GetPageValues();//Refresh PageControl
            btnApply.IsEnabled = false;
        }
        /// <summary>
        /// Only moves the sliders to fixed values and sends nothing. Because the sliders change,
        /// the usual handlers enable Apply, and the user must press Apply to send the values. The
        /// slider coerces any value outside its current Minimum..Maximum to the nearest limit.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - Alignment - btnRestoreDefaults_Click -Enter");

            sliderxOffset.Value = 36;
            sliderYoffset.Value = 00;
            sliderXOffsetMono.Value = 0;
            sliderImageFill.Value = 10000;
            sliderImageTrimMono.Value = 10000;
            sliderImageTrimKPanel.Value = 10000;
            sliderCardSpeedAdjustMono.Value = 10000;
            // The lock is cleared first, so each of the next three assignments sets only its own
            // plane.
            chkImageTrimYMC.IsChecked = false;
            sliderY.Value = 10000;
            sliderM.Value = 10000;
            sliderC.Value = 10000;

            App.OutputDebugString("ImageQuality - Alignment - btnRestoreDefaults_Click -Exit");
        }
        /// <summary>
        /// The slider and its companion copy values to each other. WPF raises ValueChanged only
        /// when a value actually changes, so the round trip stops after one echo.
        /// </summary>
        private void sliderxOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            App.OutputDebugString("ImageQuality - Alignment - sliderxOffset_ValueChanged -Enter");
            // The handler assumes the sender is a Slider.
            Slider slider = sender as Slider;

            double val = slider.Value;
            xOffset.Value = val;
            UpdateApplyBtnStatus();
            App.OutputDebugString("ImageQuality - Alignment - sliderxOffset_ValueChanged -Exit");
        }
        private void sliderYoffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            YOffset.Value = val;
            UpdateApplyBtnStatus();
        }
        private void sliderImageFill_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            ImageFill.Value = val;
            UpdateApplyBtnStatus();
        }
        private void sliderImageTrimMono_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            ImageTrimMono.Value = val;
            UpdateApplyBtnStatus();
        }
        private void sliderImageTrimKPanel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            ImageTrimKPanel.Value = val;
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// This is the mirror half of the X offset pair. It reaches UpdateApplyBtnStatus
        /// indirectly, through sliderxOffset_ValueChanged.
        /// </summary>
        private void xOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            sliderxOffset.Value = val;
        }
        private void YOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            sliderYoffset.Value = val;
        }
        private void ImageFill_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            sliderImageFill.Value = val;
        }
        private void ImageTrimMono_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            sliderImageTrimMono.Value = val;
        }
        private void ImageTrimKPanel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            sliderImageTrimKPanel.Value = val;
        }
        /// <summary>
        /// When the lock is checked, the value is pushed to all six Y, M and C controls. Otherwise
        /// it is copied only to the companion Y control.
        /// </summary>
        private void sliderY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            if (chkImageTrimYMC.IsChecked == true)
                SetYMCValue(val);
            else
                Y.Value = val;
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// There is no direct change check here. When unlocked, the copy to M runs M_ValueChanged,
        /// which calls UpdateApplyBtnStatus.
        /// </summary>
        private void sliderM_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            if (chkImageTrimYMC.IsChecked == true)
                SetYMCValue(val);
            else
                M.Value = val;
        }
        private void sliderC_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            if (chkImageTrimYMC.IsChecked == true)
                SetYMCValue(val);
            else
                C.Value = val;
        }
        /// <summary>
        /// When unlocked, copying to sliderY runs sliderY_ValueChanged, which performs the change
        /// check.
        /// </summary>
        private void Y_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            if (chkImageTrimYMC.IsChecked == true)
                SetYMCValue(val);
            else
                sliderY.Value = val;
        }
        private void M_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            if (chkImageTrimYMC.IsChecked == true)
                SetYMCValue(val);
            else
                sliderM.Value = val;
            UpdateApplyBtnStatus();
        }
        private void C_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            if (chkImageTrimYMC.IsChecked == true)
                SetYMCValue(val);
            else
                sliderC.Value = val;
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// Sets all three planes and their companions to one value. The ValueChanged events this
        /// raises call SetYMCValue again, but they stop because each target already holds the
        /// value.
        /// </summary>
        private void SetYMCValue(double val)
        {

            sliderY.Value = val;
            sliderM.Value = val;
            sliderC.Value = val;

            C.Value = val;
            M.Value = val;
            Y.Value = val;
        }
        /// <summary>
        /// Checking the box resets all three planes to a single common value. Unchecking it leaves
        /// them where they are.
        /// </summary>
        private void chkImageTrimYMC_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - Alignment - chkImageTrimYMC_Click -Enter");
            //if checked change to same value for 3 sliders
            if (chkImageTrimYMC.IsChecked == true)
            {
                // The slider coerces this value to its Maximum when that is lower.
                double val = 10000;
                SetYMCValue(val);
            }
            App.OutputDebugString("ImageQuality - Alignment - chkImageTrimYMC_Click -Exit");
        }
        private void sliderXOffsetMono_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            XOffsetMono.Value = val;
            UpdateApplyBtnStatus();
        }
        private void XOffsetMono_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            sliderXOffsetMono.Value = val;
        }
        private void sliderCardSpeedAdjustMono_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            CardSpeedAdjustMono.Value = val;
            UpdateApplyBtnStatus();
        }
        private void CardSpeedAdjustMono_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            double val = slider.Value;
            sliderCardSpeedAdjustMono.Value = val;
        }
        #endregion
        // This code will be used in Serviceable page to check before moving to other pages
        public Boolean NotifyChanges()
        {
            // A pending change exists exactly when Apply is enabled.
            if (btnApply.IsEnabled)
            {
                // OK applies the changes through the same handler as the button, passing null
                // event arguments, which that handler never reads.
                if (MessageBox.Show("Do you want to apply the changes?",((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    btnApply_Click(this, null);
                else
                {
                    btnApply.IsEnabled = false;
                    // Cancel discards the edits by disabling Apply and reloading the values from
                    // the printer.
                    Fill_Alignment();
                }
            }
            // Always returns true, so the caller proceeds whichever choice the user made.
            return true;
        }
    }
}
