/*
 * Shows and edits the printer's alignment and speed-trim settings. It reads the configuration XML
 * from the printer, parses it into oConfig, and loads each setting's range and value into a slider
 * and a paired control that keep each other in step. After each load, the slider values are copied
 * into PageControl as a baseline. Every later slider change compares the sliders against that
 * baseline to turn the Apply button on or off. Apply writes the slider values back into oConfig,
 * sends a set-config XML to the printer, and takes a new baseline. Speed-type settings are shown
 * multiplied by 100, and the Y, M and C trims can be locked together by a checkbox.
 */
using System.CodeDom.Compiler;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ImageQuality.Communication;
using ImageQuality.Properties;
using XMLParser;

namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for Alignment.xaml
    /// </summary>
    public partial class Alignment : Page
    {
        /// <summary>
        /// Holds the configuration parsed from the printer. btnApply_Click writes the edited values
        /// into this same object before composing the set XML, so any setting this page does not
        /// edit is sent with the value last parsed.
        /// </summary>
        public ZMConfiguration     oConfig = new ZMConfiguration();
        /// <summary>
        /// Baseline copy of the slider values, taken by GetPageValues. UpdateApplyBtnStatus
        /// compares the live sliders against it to decide whether anything has changed.
        /// </summary>
        private AlignmentControls PageControl;

        /// <summary>
        /// Stays false until Fill_Alignment has loaded a configuration with an X offset entry.
        /// While it is false, UpdateApplyBtnStatus does nothing, so slider events fired during
        /// construction or loading cannot enable Apply.
        /// </summary>
        bool bFillAlignemt = false;
        /// <summary>
        /// Takes a baseline from the sliders as the XAML sets them up, before any printer data is
        /// read. Apply starts disabled because nothing has been loaded yet.
        /// </summary>
        public Alignment()
        {
            App.OutputDebugString("ImageQuality - Alignment - constructor -Enter");
            InitializeComponent();
            GetPageValues();
            btnApply.IsEnabled = false;
            App.OutputDebugString("ImageQuality - Alignment - constructor -Exit");
        }
        /// <summary>
        /// Loads the page from the printer, enables the front and back card views on the main
        /// window, and then resets the change-tracking baseline.
        /// </summary>
        public void Fill_Alignment()
        {
            App.OutputDebugString("ImageQuality - Alignment - Fill_Alignment -Enter");
            // Setting the slider ranges and values here fires their ValueChanged handlers. Those
            // handlers mirror each value into its paired control.
            GetAlignmentValue();
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.IsEnabled = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;

            // Change tracking is turned on only when parsing produced the X offset entry. If the
            // printer returned nothing, or the entry was not parsed, edits never enable Apply.
            bFillAlignemt = (oConfig.mechAdjustments.cardCenterXOffset != null);
            // The baseline is taken after the load, so it equals the printer's values. Later
            // comparisons then measure only the user's own edits.
            GetPageValues();
            App.OutputDebugString("ImageQuality - Alignment - Fill_Alignment -Exit");
        }
        /// <summary>
        /// Copies each slider into PageControl. The seven offset and speed values are truncated to
        /// int, while the Y, M and C trims keep their double values.
        /// </summary>
        public void GetPageValues()
        {
            PageControl.XOffset = (int)sliderxOffset.Value;
            PageControl.YOffset = (int)sliderYoffset.Value;
            PageControl.ImageFill = (int)sliderImageFill.Value;
            PageControl.ImageTrimMono = (int)sliderImageTrimMono.Value;
            PageControl.ImageTrimK = (int)sliderImageTrimKPanel.Value;
            PageControl.XOffsetMono = (int)sliderXOffsetMono.Value;
            PageControl.CardSpeedMono = (int)sliderCardSpeedAdjustMono.Value;
            PageControl.ImageTrimY = (double)sliderY.Value;
            PageControl.ImageTrimM = (double)sliderM.Value;
            PageControl.ImageTrimC = (double)sliderC.Value;
        }
        /// <summary>
        /// Enables Apply when any slider differs from the baseline, and disables it again when
        /// every slider matches. This way, moving a slider back to its loaded value turns Apply
        /// off.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            bool bStatus=false;

            // No comparison is made before a configuration has been loaded; see bFillAlignemt.
            if (!bFillAlignemt)
                return;

            // Both sides are truncated to int before comparing. A slider at 35.7 therefore counts
            // as equal to a baseline of 35.
            if (PageControl.XOffset != (int)sliderxOffset.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------1");
                bStatus = true;
            }
            if (PageControl.YOffset != (int)sliderYoffset.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------2");
                bStatus = true;
            }
            if (PageControl.ImageFill != (int)sliderImageFill.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------3");
                bStatus = true;
            }
            if (PageControl.ImageTrimMono != (int)sliderImageTrimMono.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------4");
                bStatus = true;
            }
            if (PageControl.ImageTrimK != (int)sliderImageTrimKPanel.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------5");
                bStatus = true;
            }
            if (PageControl.XOffsetMono != (int)sliderXOffsetMono.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------6");
                bStatus = true;
            }
            if (PageControl.CardSpeedMono != (int)sliderCardSpeedAdjustMono.Value)
            {
                JaguarInvoke.OutputDebugString("Field-------------------7");
                bStatus = true;
            }

            // For the Y, M and C trims, the double difference is truncated, and only a whole-unit
            // gap counts as a change. For example, a baseline of 10000.0 and a slider at 10000.6
            // give a difference of -0.6, which truncates to 0, so no change is reported. A slider
            // at 10001.2 gives -1.2, which truncates to -1 and counts as a change.
            int iDiff = (int)(PageControl.ImageTrimY - sliderY.Value);
            if ((iDiff < 0) || (iDiff > 0))
            {
                JaguarInvoke.OutputDebugString("Field-------------------8" + PageControl.ImageTrimY.ToString()+sliderY.Value.ToString());
                bStatus = true;
            }


            iDiff = (int)(PageControl.ImageTrimM - sliderM.Value);
            if ((iDiff<0) || (iDiff>0))
            {
                JaguarInvoke.OutputDebugString("Field-------------------9");
                bStatus = true;
            }

            iDiff = (int)(PageControl.ImageTrimC -sliderC.Value);
            if ((iDiff > 0) || (iDiff < 0))
            {
                JaguarInvoke.OutputDebugString("Field-------------------10");
                bStatus = true;
            }            
            // Assigned on every pass, so Apply can be turned off as well as on.
            btnApply.IsEnabled = bStatus;
        }
        /// <summary>
        /// Asks the printer for its configuration XML and, if any text comes back, parses it into
        /// oConfig. Each setting's min, max and value are then pushed into its slider and the
        /// paired control.
        /// </summary>
        public void GetAlignmentValue()
        {
            // The buffer capacity and the size passed to GetXML are the same number; keep the two
            // in step if either changes.
            StringBuilder nSize = new StringBuilder(70240);
            ConfigXMLParser oConfigXMLParser = new ConfigXMLParser();
            string strErrorMessage = "";
            JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Config", nSize, 70240);

            // An empty reply leaves oConfig and every slider unchanged.
            if (nSize.Length > 0)
            {
                string szConfigData;
                szConfigData = nSize.ToString();
                if (null != oConfigXMLParser)
                {
                    oConfigXMLParser.ParseConfiguration(ref oConfig, ref szConfigData, ref strErrorMessage);
                    // Minimum and Maximum are set before Value. WPF sliders clamp Value to the
                    // current range, so setting the value first could cut it to the old limits.
                    sliderxOffset.Minimum = oConfig.mechAdjustments.cardCenterXOffset.min;
                    sliderxOffset.Maximum = oConfig.mechAdjustments.cardCenterXOffset.max;
                    xOffset.Minimum = oConfig.mechAdjustments.cardCenterXOffset.min;
                    xOffset.Maximum = oConfig.mechAdjustments.cardCenterXOffset.max;
                    sliderxOffset.Value = oConfig.mechAdjustments.cardCenterXOffset.val;

                    sliderYoffset.Minimum = oConfig.mechAdjustments.cardCenterYOffset.min;
                    sliderYoffset.Maximum = oConfig.mechAdjustments.cardCenterYOffset.max;
                    YOffset.Minimum = oConfig.mechAdjustments.cardCenterYOffset.min;
                    YOffset.Maximum = oConfig.mechAdjustments.cardCenterYOffset.max;                    
                    sliderYoffset.Value = oConfig.mechAdjustments.cardCenterYOffset.val;

                    // Speed adjustments are stored as fractional numbers and shown multiplied by
                    // 100. For example, a stored value of 100.0 appears as 10000, the value
                    // Restore Defaults uses. btnApply_Click divides by 100 to undo this.
                    sliderImageFill.Minimum = (double)(oConfig.mechAdjustments.printSpeedAdjust.min * 100);
                    sliderImageFill.Maximum = (double)(oConfig.mechAdjustments.printSpeedAdjust.max * 100);
                    ImageFill.Minimum = (double)(oConfig.mechAdjustments.printSpeedAdjust.min * 100);
                    ImageFill.Maximum = (double)(oConfig.mechAdjustments.printSpeedAdjust.max * 100);
                    sliderImageFill.Value = (double)(oConfig.mechAdjustments.printSpeedAdjust.val * 100);

                    sliderImageTrimMono.Minimum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.kMono.min * 100);
                    sliderImageTrimMono.Maximum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.kMono.max * 100);
                    ImageTrimMono.Minimum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.kMono.min * 100);
                    ImageTrimMono.Maximum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.kMono.max * 100);
                    sliderImageTrimMono.Value = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.kMono.val * 100);

                    sliderImageTrimKPanel.Minimum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.kColor.min * 100);
                    sliderImageTrimKPanel.Maximum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.kColor.max * 100);
                    ImageTrimKPanel.Minimum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.kColor.min * 100);
                    ImageTrimKPanel.Maximum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.kColor.max * 100);
                    sliderImageTrimKPanel.Value = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.kColor.val * 100);

                    //----Mono page attributes------------//
                    //---monocardStockXOffsetAdj---//
                    sliderXOffsetMono.Minimum = (double)oConfig.mechAdjustments.colorSpecXOffsetAdj.monox.min;
                    // The mono X offset is copied without scaling, unlike the mono speed
                    // adjustment below.
                    sliderXOffsetMono.Maximum = (double)oConfig.mechAdjustments.colorSpecXOffsetAdj.monox.max;
                    XOffsetMono.Minimum = (double)oConfig.mechAdjustments.colorSpecXOffsetAdj.monox.min;
                    XOffsetMono.Maximum = (double)oConfig.mechAdjustments.colorSpecXOffsetAdj.monox.max;
                    sliderXOffsetMono.Value = (double)oConfig.mechAdjustments.colorSpecXOffsetAdj.monox.val;

                    //---monocardStockSpeedAdj---//
                    sliderCardSpeedAdjustMono.Minimum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.monox.min * 100);
                    sliderCardSpeedAdjustMono.Maximum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.monox.max * 100);
                    CardSpeedAdjustMono.Minimum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.monox.min * 100);
                    CardSpeedAdjustMono.Maximum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.monox.max * 100);
                    sliderCardSpeedAdjustMono.Value = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.monox.val * 100);

                    //---image trim value---//
                    chkImageTrimYMC.IsChecked = false;
                    // The YMC lock checkbox was cleared just above, so each Y, M and C value set
                    // below reaches only its own slider pair. SetYMCValue does not copy it to the
                    // others.
                    sliderY.Minimum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.y.min * 100);
                    sliderY.Maximum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.y.max * 100);
                    Y.Minimum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.y.min * 100);
                    Y.Maximum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.y.max * 100);
                    sliderY.Value = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.y.val * 100);

                    sliderM.Minimum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.m.min * 100);
                    sliderM.Maximum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.m.max * 100);
                    M.Minimum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.m.min * 100);
                    M.Maximum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.m.max * 100);
                    sliderM.Value = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.m.val * 100);

                    sliderC.Minimum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.c.min * 100);
                    sliderC.Maximum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.c.max * 100);
                    C.Minimum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.c.min * 100);
                    C.Maximum = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.c.max * 100);
                    sliderC.Value = (double)(oConfig.mechAdjustments.colorSpecSpeedAdj.c.val * 100);
                    // After loading, the lock is turned on only when all three trims came back
                    // equal. For example, Y, M and C at 10000 check the box, while 10000, 10000
                    // and 9950 leave it clear.
                    if ((sliderY.Value == sliderM.Value) && (sliderM.Value == sliderC.Value))
                    {
                        chkImageTrimYMC.IsChecked = true;
                    }
                    else
                    {
                        chkImageTrimYMC.IsChecked = false;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the slider values into oConfig, sends them to the printer, and reports the
        /// outcome in a message box.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            string szConfigName="";
            string szConfigValue ="";
            App.OutputDebugString("ImageQuality - Alignment - btnApply_Click -Enter");
            // The X and Y offsets are truncated to int. The speed values are divided back by 100,
            // so a slider at 10250 is stored as 102.5f.
            oConfig.mechAdjustments.cardCenterXOffset.val = (int)sliderxOffset.Value;
            oConfig.mechAdjustments.cardCenterYOffset.val = (int)sliderYoffset.Value;
            oConfig.mechAdjustments.printSpeedAdjust.val = (float)(sliderImageFill.Value / 100.0);
            oConfig.mechAdjustments.colorSpecSpeedAdj.kMono.val = (float)(sliderImageTrimMono.Value / 100.0);
            oConfig.mechAdjustments.colorSpecSpeedAdj.kColor.val = (float)(sliderImageTrimKPanel.Value / 100.0);
            oConfig.mechAdjustments.colorSpecSpeedAdj.y.val = (float)(sliderY.Value / 100.0);
            oConfig.mechAdjustments.colorSpecSpeedAdj.m.val = (float)(sliderM.Value / 100.0);
            oConfig.mechAdjustments.colorSpecSpeedAdj.c.val = (float)(sliderC.Value / 100.0);

            oConfig.mechAdjustments.colorSpecSpeedAdj.monox.val = (float)(sliderCardSpeedAdjustMono.Value / 100.0);
            // The mono X offset goes back without scaling, matching how it was loaded.
            oConfig.mechAdjustments.colorSpecXOffsetAdj.monox.val = (float)sliderXOffsetMono.Value;

            // The XML is composed from the whole of oConfig for the ColorSpec type. The text it
            // returns in szConfigValue is the text sent to the printer.
            ConfigXMLWriter oConfigXMLWriter = new ConfigXMLWriter(false);
            oConfigXMLWriter.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.ColorSpec, ref szConfigName, ref szConfigValue);
            JaguarInvoke.OutputDebugString(szConfigValue);

            // A return of 1 from SetXML is treated as success; any other value shows the failure
            // message.
            if (JaguarInvoke.SetXML(((App)Application.Current).PrinterName, "Set Config", szConfigValue, szConfigValue.Length) == 1)
                MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            else
                MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            App.OutputDebugString("ImageQuality - Alignment - btnApply_Click -Exit");

            ((App)App.Current).ApplySettings();
            // A new baseline is taken and Apply is disabled whether or not the save succeeded. The
            // sliders then count as unchanged until the next edit.
            GetPageValues();
            btnApply.IsEnabled = false;
        }
        /// <summary>
        /// Sets every slider to a fixed value. Each assignment fires its ValueChanged handler, so
        /// the paired controls follow and the Apply state is recomputed. Nothing is sent until
        /// Apply is clicked.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - Alignment - btnRestoreDefaults_Click -Enter");
            sliderxOffset.Value = 36;
            sliderYoffset.Value = 0;
            sliderXOffsetMono.Value = 0;       
            sliderImageFill.Value = 10000;
            sliderImageTrimMono.Value = 10000;
            sliderImageTrimKPanel.Value = 10000;       
            sliderCardSpeedAdjustMono.Value = 10000;
            // The lock is cleared before Y, M and C are set, so each trim is written on its own.
            chkImageTrimYMC.IsChecked = false;
            sliderY.Value = 10000;
            sliderM.Value = 10000;
            sliderC.Value = 10000;
            App.OutputDebugString("ImageQuality - Alignment - btnRestoreDefaults_Click -Exit");
        }
        
        /// <summary>
        /// Copies the slider into its paired control and rechecks Apply. The paired control's
        /// handler writes the same value back. WPF raises ValueChanged only when the value actually
        /// changes, so this loop stops after one round trip.
        /// </summary>
        private void sliderxOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            App.OutputDebugString("ImageQuality - Alignment - sliderxOffset_ValueChanged -Enter");
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            // The paired control's own Minimum and Maximum, set in GetAlignmentValue, clamp what
            // it accepts.
            xOffset.Value = dVal;
            UpdateApplyBtnStatus();
            App.OutputDebugString("ImageQuality - Alignment - sliderxOffset_ValueChanged -Exit");
        }
        private void sliderYoffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            YOffset.Value = dVal;
            UpdateApplyBtnStatus();
        }
        private void sliderImageFill_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            ImageFill.Value = dVal;
            UpdateApplyBtnStatus();
        }
        private void sliderImageTrimMono_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            ImageTrimMono.Value = dVal;
            UpdateApplyBtnStatus();
        }
        private void sliderImageTrimKPanel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            ImageTrimKPanel.Value = dVal;
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// Reverse direction of the mirror: an edit on the paired control moves the main slider.
        /// That slider's handler then rechecks Apply.
        /// </summary>
        private void xOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            sliderxOffset.Value = dVal;
        }
        private void YOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            sliderYoffset.Value = dVal;
        }
        private void ImageFill_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            sliderImageFill.Value = dVal;
        }
        private void ImageTrimMono_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            sliderImageTrimMono.Value = dVal;
        }
        private void ImageTrimKPanel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            sliderImageTrimKPanel.Value = dVal;
        }
        /// <summary>
        /// When the lock is on, any change to Y is copied to all three trims and their paired
        /// controls. Otherwise only Y's paired control follows.
        /// </summary>
        private void sliderY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            if (chkImageTrimYMC.IsChecked == true)
            {
                SetYMCValue(dVal);
            }
            else
                Y.Value = dVal;
            // This handler rechecks Apply itself. For M and C, the recheck runs in M_ValueChanged
            // and C_ValueChanged, which fire when the mirror updates the paired control.
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// Same locked-or-single routing as sliderY_ValueChanged, applied to the M trim.
        /// </summary>
        private void sliderM_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            if (chkImageTrimYMC.IsChecked == true)
            {
                SetYMCValue(dVal);
            }
            else
            M.Value = dVal;
        }
        /// <summary>
        /// Same locked-or-single routing as sliderY_ValueChanged, applied to the C trim.
        /// </summary>
        private void sliderC_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            if (chkImageTrimYMC.IsChecked == true)
            {
                SetYMCValue(dVal);
            }
            else
                C.Value = dVal;
        }
        /// <summary>
        /// Edit on Y's paired control. It routes the value through the lock in the same way as the
        /// slider-side handler.
        /// </summary>
        private void Y_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            if (chkImageTrimYMC.IsChecked == true)
            {
                SetYMCValue(dVal);
            }
            else
                sliderY.Value = dVal;
        }
        /// <summary>
        /// Edit on M's paired control, routed through the lock like the other trims.
        /// </summary>
        private void M_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            if (chkImageTrimYMC.IsChecked == true)
            {
                SetYMCValue(dVal);
            }
            else
                sliderM.Value = dVal;
            // Runs on every M change, including ones that start at sliderM, because those reach
            // this handler through the mirror.
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// Edit on C's paired control, routed through the lock like the other trims.
        /// </summary>
        private void C_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            if (chkImageTrimYMC.IsChecked == true)
            {
                SetYMCValue(dVal);
            }
            else
                sliderC.Value = dVal;
            
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// Sets all six trim controls to one value. Each assignment fires a handler that calls back
        /// into this method with the same value. Those nested calls find the controls already equal
        /// and fire nothing further, so the recursion ends.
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
        /// Checking the lock sets all three trims to 10000. Unchecking it leaves their current
        /// values as they are.
        /// </summary>
        private void chkImageTrimYMC_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - Alignment - chkImageTrimYMC_Click -Enter");
            double dMidVal = 10000;
            if (chkImageTrimYMC.IsChecked == true)
            {               
                     SetYMCValue(dMidVal);
            }
            App.OutputDebugString("ImageQuality - Alignment - chkImageTrimYMC_Click -Exit");
        }
        //-----Mono tabs event handler---------//
        private void sliderXOffsetMono_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Mono X offset: copies the value into its paired control and rechecks Apply.
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            XOffsetMono.Value = dVal;
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// Reverse mirror for the mono X offset; the slider's handler rechecks Apply.
        /// </summary>
        private void XOffsetMono_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            sliderXOffsetMono.Value = dVal;
        }
        /// <summary>
        /// Mono card speed: copies the value into its paired control and rechecks Apply.
        /// </summary>
        private void sliderCardSpeedAdjustMono_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            CardSpeedAdjustMono.Value = dVal;
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// Reverse mirror for the mono card speed; the slider's handler rechecks Apply.
        /// </summary>
        private void CardSpeedAdjustMono_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double dVal = slider.Value;
            sliderCardSpeedAdjustMono.Value = dVal;
        }

        /// <summary>
        /// Offers to save pending edits. An enabled Apply button is the only sign that edits are
        /// pending.
        /// </summary>
        public bool NotifyChanges()
        {
            // With Apply disabled, no prompt is shown.
            if (btnApply.IsEnabled)
            {
                MessageBoxResult msg = MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                // OK saves through the same path as clicking Apply, passing null event arguments,
                // which btnApply_Click does not read.
                if (msg == MessageBoxResult.OK)
                    btnApply_Click(this, null);
                else
                {
                    // Cancel drops the edits by reloading from the printer. Apply is disabled
                    // first, so the slider events fired by the reload leave it off.
                    btnApply.IsEnabled = false;
                    Fill_Alignment();
                }
            }

            // Returns true on every path, whether the user saved, cancelled or had nothing
            // pending.
            return true;
        }
    }
}
