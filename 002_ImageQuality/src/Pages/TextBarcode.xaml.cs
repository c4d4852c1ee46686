/*
 * Lets the user edit the monochrome optimization, conversion method, threshold and automatic flag
 * for the front and back card sides, one tab each, previewing changes live and saving them on
 * Apply. Each side keeps three things in step: the stored settings in the main window's m_Devmode,
 * a working copy (pTextBarcodeF or pTextBarcodeB) that the control handlers edit and push to the
 * card preview, and a snapshot of the control values that decides whether Apply is enabled.
 * Fill_TextBarcode or a tab switch loads a side through ShowPageFront or ShowPageBack, which fill
 * the controls from m_Devmode, take the snapshot and only then let the Apply state be tracked.
 * Apply writes the controls into m_Devmode, saves it to XML, applies the settings and retakes the
 * snapshot. Leaving a tab with pending changes asks whether to apply them or discard them.
 */
using System;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ImageQuality.Pages;
using XMLParser;

namespace ImageQuality.Pages
{
    public partial class TextBarcode : Page
    {
        /// <summary>
        /// Index of the tab last selected in tabTextBarcode: 0 is the front side and 1 is the back.
        /// </summary>
        public int nSelectedTabIndex = 0;

        /// <summary>
        /// Converts combo texts to optimization and conversion values, and saves m_Devmode as XML
        /// in the Apply handlers.
        /// </summary>
        DevModeParser devParser = new DevModeParser(); //initialize it so we know that parser exists.

        /// <summary>
        /// Working copy of the front settings. Handlers change its fields and hand it to the card
        /// preview, and it is reloaded from m_Devmode on fill, on tab switch and on Apply.
        /// </summary>
        public MonoOptions pTextBarcodeF = new MonoOptions();
        /// <summary>
        /// Working copy of the back settings, handled the same way.
        /// </summary>
        public MonoOptions pTextBarcodeB = new MonoOptions();
        /// <summary>
        /// Snapshot of the four front control values, taken by GetPageValuesFront after loading or
        /// applying. UpdateApplyBtnStatusFront compares the live controls with it.
        /// </summary>
        private MonoConversionControls PageControlFront;
        private MonoConversionControls PageControlBack;

        /// <summary>
        /// Each flag stays false until ShowPageFront or ShowPageBack has run once for that side.
        /// Until then the Apply-state checks return without touching the button.
        /// </summary>
        bool bShowPageFront, bShowPageBack;

        /// <summary>
        /// Order matters here: the optimization combos are filled before the snapshots are taken,
        /// and both Apply buttons start disabled because nothing has been loaded from m_Devmode
        /// yet.
        /// </summary>
        public TextBarcode()
        {
            this.InitializeComponent();
            this.InitializeControls();

            this.GetPageValuesFront();
            this.GetPageValuesBack();
            this.btnApplyFront.IsEnabled = false;
            this.btnApplyback.IsEnabled = false;
        }

        /// <summary>
        /// Item order must follow the numeric values of the optimization enum, because
        /// ShowPageFront and ShowPageBack select an item by casting kMode to an index. Index 0
        /// (Mixed) is also the case the optimization handlers test for.
        /// </summary>
        private void InitializeControls()
        {
            cmbOptimizationFront.Items.Add("Mixed");
            cmbOptimizationFront.Items.Add("Barcode");
            cmbOptimizationFront.Items.Add("Text");

            cmbOptimizationBack.Items.Add("Mixed");
            cmbOptimizationBack.Items.Add("Barcode");
            cmbOptimizationBack.Items.Add("Text");
        }

        /// <summary>
        /// Records the current front control values as the baseline for UpdateApplyBtnStatusFront.
        /// A null check state counts as unchecked.
        /// </summary>
        public void GetPageValuesFront()
        {
            PageControlFront.Optimization = cmbOptimizationFront.SelectedIndex;
            PageControlFront.MonoConversion = cmbMonoConversionFront.SelectedIndex;
            PageControlFront.ThresHold = (int)sliderThresholdFront.Value;
            PageControlFront.Auto = chkAutomaticF.IsChecked == true;
        }
        
        /// <summary>
        /// Back-side counterpart of GetPageValuesFront.
        /// </summary>
        public void GetPageValuesBack()
        {
            PageControlBack.Optimization = cmbOptimizationBack.SelectedIndex;
            PageControlBack.MonoConversion = cmbMonoConversionBack.SelectedIndex;
            PageControlBack.ThresHold = (int)sliderThresholdBack.Value;
            PageControlBack.Auto = chkAutomaticB.IsChecked == true;
        }

        /// <summary>
        /// Apply is enabled when any of the four controls differs from the baseline, and disabled
        /// again once they all match it.
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {
            bool mybool = false;

            // Ignores control events raised before the front page was first loaded, such as those
            // fired while the first ShowPageFront is still setting the controls.
            if (!bShowPageFront)
                return;

            if (PageControlFront.Optimization != cmbOptimizationFront.SelectedIndex)
            {
                mybool = true;
            }

            if (PageControlFront.MonoConversion != cmbMonoConversionFront.SelectedIndex)
            {
                mybool = true;
            }

            if (PageControlFront.ThresHold != (int)sliderThresholdFront.Value)
            {
                mybool = true;
            }
            if (PageControlFront.Auto != (chkAutomaticF.IsChecked == true))
            {
                mybool = true;
            }              

            btnApplyFront.IsEnabled = mybool;
        }

        /// <summary>
        /// The same check for the back side, driving btnApplyback.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            bool mybool = false;

            if (!bShowPageBack)
                return;

            if (PageControlBack.Optimization != cmbOptimizationBack.SelectedIndex)
            {
                mybool = true;
            }

            if (PageControlBack.MonoConversion != cmbMonoConversionBack.SelectedIndex)
            {
                mybool = true;
            }

            if (PageControlBack.ThresHold != (int)sliderThresholdBack.Value)
            {
                mybool = true;
            }
            if (PageControlBack.Auto != (chkAutomaticB.IsChecked == true))
            {
                mybool = true;
            }

            btnApplyback.IsEnabled = mybool;
        }

        /// <summary>
        /// Reloads both working copies from m_Devmode and enables only the tabs allowed by
        /// KOptimization. With None both tabs are disabled and no page is shown.
        /// </summary>
        public void Fill_TextBarcode()
        {
            pTextBarcodeF = new MonoOptions();
            pTextBarcodeB = new MonoOptions();

            // Takes the working copies straight from m_Devmode, dropping any unapplied edits held
            // in them.
            pTextBarcodeF = ((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono;
            pTextBarcodeB = ((MainWindow)Application.Current.MainWindow).m_Devmode.backMono;

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.IsEnabled = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;

            // Tab 0 is the front side and tab 1 is the back.
            TabItem tabFront = this.tabTextBarcode.Items[0] as TabItem;
            TabItem tabBack = this.tabTextBarcode.Items[1] as TabItem;

            switch (((MainWindow)Application.Current.MainWindow).KOptimization)
            {
                case XMLParser.OptimizationSide.None:
                    tabFront.IsEnabled = false;
                    tabBack.IsEnabled = false;
                    break;
                case XMLParser.OptimizationSide.Front:
                    tabFront.IsEnabled = true;
                    tabBack.IsEnabled = false;
                    // ShowPageFront is called directly because setting SelectedIndex to the tab
                    // already selected raises no SelectionChanged, so the tab handler would not
                    // load the page.
                    this.tabTextBarcode.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                case XMLParser.OptimizationSide.Back:
                    tabFront.IsEnabled = false;
                    tabBack.IsEnabled = true;                    
                    this.tabTextBarcode.SelectedIndex = 1;
                    ShowPageBack();
                    break;
                case XMLParser.OptimizationSide.Both:
                    tabFront.IsEnabled = true;
                    tabBack.IsEnabled = true;

                    this.tabTextBarcode.SelectedIndex = 0;
                    ShowPageFront();
                    break;
            }            
        }

        private void cmbMonoConversionFront_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the item list in ShowPageFront or cmbOptimizationFront_SelectionChanged
            // raises this event with no selection, and that event is skipped here.
            if (cmbMonoConversionFront.SelectedIndex == -1)
                return;

            // Maps the chosen name to a conversion value in the working copy, then refreshes the
            // preview before rechecking the Apply state.
            string res = cmbMonoConversionFront.SelectedItem as string;
            pTextBarcodeF.monoOption = devParser.StringToMonoChromeConv(res);

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeF;
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back counterpart. The preview is still set through CardCtrlViewFront, the same view
        /// ShowPageBack uses after SetCardViewPage(false).
        /// </summary>
        private void cmbMonoConversionBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbMonoConversionBack.SelectedIndex == -1)
                return;

            string res = cmbMonoConversionBack.SelectedItem as string;            
            pTextBarcodeB.monoOption= devParser.StringToMonoChromeConv(res);

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeB;           
            UpdateApplyBtnStatusBack();
        }        
              
        /// <summary>
        /// Only resets the controls. The change handlers they trigger update the working copy, the
        /// preview and the Apply state, and nothing is saved until Apply. For example, with Text
        /// selected, index 0 picks Mixed, whose handler refills the conversion list with Diffusion
        /// and Halftone and locks the threshold sliders.
        /// </summary>
        private void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
        {
            cmbOptimizationFront.SelectedIndex = 0;
            cmbMonoConversionFront.SelectedIndex = 0;
            // 128 is also the value the Automatic handlers force.
            sliderThresholdFront.Value = 128;
            chkAutomaticF.IsChecked = false;
        }

        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            cmbOptimizationBack.SelectedIndex = 0;
            cmbMonoConversionBack.SelectedIndex = 0;
            sliderThresholdBack.Value = 128;
            chkAutomaticB.IsChecked = false;
        }

        /// <summary>
        /// Reads the combos' displayed Text for the conversion. The threshold goes through its
        /// string form, so a value of 128.0 gives "128" and then 128. Convert.ToBoolean on a null
        /// check state gives false.
        /// </summary>
        private void btnApplyFront_Click(object sender, RoutedEventArgs e)
        {            
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono.kMode = devParser.StringToKModeT(cmbOptimizationFront.Text);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono.monoOption = devParser.StringToMonoChromeConv(cmbMonoConversionFront.Text);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono.threshold = Convert.ToInt32(sliderThresholdFront.Value.ToString());
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono.Auto = Convert.ToBoolean(chkAutomaticF.IsChecked);

            // Brings the working copy back in line with the stored settings.
            pTextBarcodeF = ((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono;            

            // One file per printer under ALLUSERSPROFILE, for example <ALLUSERSPROFILE>\ZC
            // Printer Drivers\Config\<full name>_<serial>_<IP>.xml.
            String sFullURLStr = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\ZC Printer Drivers\Config\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";

            // The whole m_Devmode is written, both sides, so this also saves whatever backMono
            // currently holds. ApplySettings below runs whether or not the save succeeded.
            if (devParser.SaveDevmodeXML(sFullURLStr, ref ((MainWindow)Application.Current.MainWindow).m_Devmode))
            {
                MessageBox.Show("Printer settings have been saved successfully", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("Failed to save printer settings", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            ((App)Application.Current).ApplySettings();
            // Retakes the snapshot so the controls now count as unchanged.
            this.GetPageValuesFront();
            this.btnApplyFront.IsEnabled = false;
        }

        /// <summary>
        /// Same steps as btnApplyFront_Click, applied to backMono and the back controls.
        /// </summary>
        private void btnApplyback_Click(object sender, RoutedEventArgs e)
        {            
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backMono.kMode = devParser.StringToKModeT(cmbOptimizationBack.Text);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backMono.monoOption = devParser.StringToMonoChromeConv(cmbMonoConversionBack.Text);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backMono.threshold = Convert.ToInt32(sliderThresholdBack.Value.ToString());
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backMono.Auto = Convert.ToBoolean(chkAutomaticB.IsChecked);

            pTextBarcodeB = ((MainWindow)Application.Current.MainWindow).m_Devmode.backMono;

            // Same per-printer file as the front Apply, so both sides share one file.
            String sFullURLStr = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\ZC Printer Drivers\Config\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";

            if (devParser.SaveDevmodeXML(sFullURLStr, ref ((MainWindow)Application.Current.MainWindow).m_Devmode))
            {
                MessageBox.Show("Printer settings have been saved successfully", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("Failed to save printer settings", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            ((App)Application.Current).ApplySettings();
            this.GetPageValuesBack();
            this.btnApplyback.IsEnabled = false;
        }

        /// <summary>
        /// The two front sliders mirror each other. Setting the other one to an equal value raises
        /// no further ValueChanged, so the echo ends after one round. Only this handler rechecks
        /// the Apply state, and the companion reaches it by setting this slider.
        /// </summary>
        private void sliderThresholdFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            double val = s.Value;
            sliderThresholdFrontvalue.Value = val;
            pTextBarcodeF.threshold = Convert.ToInt32(val);
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeF;            
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Companion handler: it pushes its value to sliderThresholdFront, whose handler then
        /// rechecks the Apply state.
        /// </summary>
        private void sliderThresholdFrontvalue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;            
            double val = s.Value;
            sliderThresholdFront.Value = val;
            pTextBarcodeF.threshold = Convert.ToInt32(val); 
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeF;            
        }

        private void tabTextBarcode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from the combos inside the tabs, so only events raised
            // by the TabControl itself count as tab switches.
            if (e.Source is TabControl)
            {
                nSelectedTabIndex = this.tabTextBarcode.SelectedIndex;
                if (nSelectedTabIndex == 0)
                {
                    // Entering the front tab means the back tab was left, so the back side's
                    // pending changes are offered first (1 selects the back in NotifyChanges).
                    NotifyChanges(1);
                    pTextBarcodeF = ((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono;                    
                    ShowPageFront();                    
                }
                else
                {
                    // The reverse case: entering the back tab offers the front side's pending
                    // changes first.
                    NotifyChanges(0);
                    pTextBarcodeB = ((MainWindow)Application.Current.MainWindow).m_Devmode.backMono;                    
                    ShowPageBack();
                }
            }
        }

        /// <summary>
        /// Back counterpart of sliderThresholdFront_ValueChanged.
        /// </summary>
        private void sliderThresholdBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            double val = s.Value;
            sliderThresholdBackValue.Value = val;
            pTextBarcodeB.threshold = Convert.ToInt32(val);
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeB;
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Back companion slider, mirroring sliderThresholdBack the same way.
        /// </summary>
        private void sliderThresholdBackValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            double val = s.Value;
            sliderThresholdBack.Value = val;
            pTextBarcodeB.threshold = Convert.ToInt32(val); 
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeB;            
        }

        /// <summary>
        /// Loads the front controls from m_Devmode.frontMono, not from the working copy. Setting
        /// the optimization index may raise its handler, which refills the conversion list; the
        /// list is then cleared and refilled here to match the stored conversion.
        /// </summary>
        private void ShowPageFront()
        {
            cmbOptimizationFront.SelectedIndex = (int)((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono.kMode;
            cmbMonoConversionFront.Items.Clear();            

            if (((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono.kMode==KPanelOptimizationEnum.Mixed)
            {
                cmbMonoConversionFront.Items.Add("Diffusion");
                cmbMonoConversionFront.Items.Add("Halftone");
                sliderThresholdFront.IsEnabled = false;
                sliderThresholdFrontvalue.IsEnabled = false;

                // Any stored value other than Diffusion selects Halftone.
                if (((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono.monoOption == MonoConvTypeEnum.MonoConvType_Diffusion)
                {
                    cmbMonoConversionFront.SelectedIndex = 0;                   
                }
                else
                {
                    cmbMonoConversionFront.SelectedIndex = 1;                    
                }
            }
            else
            {
                // Non-Mixed modes offer only Threshold, and the sliders become usable.
                cmbMonoConversionFront.Items.Add("Threshold");
                sliderThresholdFront.IsEnabled = true;
                sliderThresholdFrontvalue.IsEnabled = true;
                cmbMonoConversionFront.SelectedIndex = 0;
            }
            
            sliderThresholdFront.Value = Convert.ToDouble(((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono.threshold);
            chkAutomaticF.IsChecked = Convert.ToBoolean(((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono.Auto);

            ((MainWindow)Application.Current.MainWindow).SetCardViewPage(true);

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeF;
            
            // The snapshot is taken only after every control holds its stored value, so the loaded
            // state counts as unchanged. The flag then turns on Apply tracking.
            this.GetPageValuesFront();
            bShowPageFront = true;
        }

        /// <summary>
        /// Back counterpart of ShowPageFront, reading backMono.
        /// </summary>
        private void ShowPageBack()
        {
            cmbOptimizationBack.SelectedIndex = (int)((MainWindow)Application.Current.MainWindow).m_Devmode.backMono.kMode;
            cmbMonoConversionBack.Items.Clear();          

            if (((MainWindow)Application.Current.MainWindow).m_Devmode.backMono.kMode == KPanelOptimizationEnum.Mixed)
            {
                cmbMonoConversionBack.Items.Add("Diffusion");
                cmbMonoConversionBack.Items.Add("Halftone");
                sliderThresholdBack.IsEnabled = false;
                sliderThresholdBackValue.IsEnabled = false;

                if (((MainWindow)Application.Current.MainWindow).m_Devmode.backMono.monoOption == MonoConvTypeEnum.MonoConvType_Diffusion)
                {
                    cmbMonoConversionBack.SelectedIndex = 0;                   
                }
                else
                {
                    cmbMonoConversionBack.SelectedIndex = 1;                    
                }
            }
            else
            {
                cmbMonoConversionBack.Items.Add("Threshold");
                sliderThresholdBack.IsEnabled = true;
                sliderThresholdBackValue.IsEnabled = true;
                cmbMonoConversionBack.SelectedIndex = 0;
            }
            
            sliderThresholdBack.Value = Convert.ToDouble(((MainWindow)Application.Current.MainWindow).m_Devmode.backMono.threshold);
            chkAutomaticB.IsChecked = Convert.ToBoolean(((MainWindow)Application.Current.MainWindow).m_Devmode.backMono.Auto);

            ((MainWindow)Application.Current.MainWindow).SetCardViewPage(false);
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeB;

            this.GetPageValuesBack();
            bShowPageBack = true;
        }

        /// <summary>
        /// The else branch covers an unchecked box. When checked, the threshold is forced to 128
        /// and locked; setting the slider runs its handler, which writes 128 into the working copy.
        /// When unchecked, the sliders are freed only if the conversion is Threshold. For Diffusion
        /// or Halftone they stay locked at 128.
        /// </summary>
        private void chkAutomaticF_Checked(object sender, RoutedEventArgs e)
        {
            if (chkAutomaticF.IsChecked == true)
            {
                sliderThresholdFront.IsEnabled = false;
                sliderThresholdFront.Value = 128;
                pTextBarcodeF.Auto = true;
                sliderThresholdFrontvalue.IsEnabled = false;

            }
            else
            {
                string res = cmbMonoConversionFront.SelectedItem as string;
                if (res == "Threshold")
                {
                    sliderThresholdFront.IsEnabled = true;
                    sliderThresholdFrontvalue.IsEnabled = true;
                }
                else
                {
                    sliderThresholdFront.IsEnabled = false;
                    sliderThresholdFront.Value = 128;
                    sliderThresholdFrontvalue.IsEnabled = false;
                }
                pTextBarcodeF.Auto = false;
            }
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeF;
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back counterpart of chkAutomaticF_Checked.
        /// </summary>
        private void chkAutomaticB_Checked(object sender, RoutedEventArgs e)
        {            
            if (chkAutomaticB.IsChecked == true)
            {
                sliderThresholdBack.IsEnabled = false;
                sliderThresholdBack.Value = 128;
                pTextBarcodeB.Auto = true;
                sliderThresholdBackValue.IsEnabled = false;
            }
            else
            {
                string res = cmbMonoConversionBack.SelectedItem as string;
                if (res == "Threshold")
                {
                    sliderThresholdBack.IsEnabled = true;
                    sliderThresholdBackValue.IsEnabled = true;
                }
                else
                {
                    sliderThresholdBack.IsEnabled = false;
                    sliderThresholdBack.Value = 128;
                    sliderThresholdBackValue.IsEnabled = false;
                }                    
                pTextBarcodeB.Auto = false;
            }
            
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeB;
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// An nIndex of 0 checks the front side; any other value checks the back. If that side's
        /// Apply is enabled, the user is asked: OK applies through the Apply handler, and Cancel
        /// discards the changes. The result is always true.
        /// </summary>
        public bool NotifyChanges(int nIndex)
        {            
            bool bRet = true;
            if (nIndex == 0)
            {
                if (btnApplyFront.IsEnabled)
                {                                        
                    if (System.Windows.MessageBox.Show("Do you want to apply the changes?", ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                    {    
                        btnApplyFront_Click(this, null);
                        return bRet;
                    }
                    
                    // Discarding on the front reloads its working copy and controls from
                    // m_Devmode.frontMono.
                    btnApplyFront.IsEnabled = false;
                    pTextBarcodeF = ((MainWindow)Application.Current.MainWindow).m_Devmode.frontMono;
                    ShowPageFront();
                }
            }
            else
            {
                if (btnApplyback.IsEnabled)
                {
                    if (System.Windows.MessageBox.Show("Do you want to apply the changes?", ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                    {                        
                        btnApplyback_Click(this, null);
                        return bRet;
                    }
                    // Discarding on the back goes through Fill_TextBarcode, which reloads both
                    // working copies and reselects the tab allowed by KOptimization.
                    btnApplyback.IsEnabled = false;
                    Fill_TextBarcode();
                }
            }            
            return bRet;
        }

        /// <summary>
        /// Index 0 (Mixed) offers Diffusion and Halftone with the threshold locked, while Barcode
        /// and Text offer only Threshold. Clearing the list first raises the conversion handler
        /// with no selection, which it skips. Selecting index 0 afterwards raises it again and sets
        /// monoOption. For example, switching from Mixed to Text leaves Threshold selected and the
        /// sliders enabled.
        /// </summary>
        private void cmbOptimizationFront_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string res = cmbOptimizationFront.SelectedItem as string;
            pTextBarcodeF.kMode = devParser.StringToKModeT(res);
            
            cmbMonoConversionFront.Items.Clear();
            if (cmbOptimizationFront.SelectedIndex == 0)
            {
                cmbMonoConversionFront.Items.Add("Diffusion");
                cmbMonoConversionFront.Items.Add("Halftone");
                cmbMonoConversionFront.SelectedIndex = 0;    
                sliderThresholdFront.IsEnabled = false;
                sliderThresholdFrontvalue.IsEnabled = false;
            }
            else
            {
                cmbMonoConversionFront.Items.Add("Threshold");
                cmbMonoConversionFront.SelectedIndex = 0;
                sliderThresholdFront.IsEnabled = true;
                sliderThresholdFrontvalue.IsEnabled = true;
            }            
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back counterpart of cmbOptimizationFront_SelectionChanged.
        /// </summary>
        private void cmbOptimizationBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string res = cmbOptimizationBack.SelectedItem as string;            
            pTextBarcodeB.kMode = devParser.StringToKModeT(res);
            
            cmbMonoConversionBack.Items.Clear();
            if (cmbOptimizationBack.SelectedIndex == 0)
            {
                cmbMonoConversionBack.Items.Add("Diffusion");
                cmbMonoConversionBack.Items.Add("Halftone");
                cmbMonoConversionBack.SelectedIndex = 0;                
                sliderThresholdBack.IsEnabled = false;
                sliderThresholdBackValue.IsEnabled = false;
            }
            else
            {
                cmbMonoConversionBack.Items.Add("Threshold");
                cmbMonoConversionBack.SelectedIndex = 0;
                sliderThresholdBack.IsEnabled = true;
                sliderThresholdBackValue.IsEnabled = true;
            }            
            UpdateApplyBtnStatusBack();
        }      
    }
}
