/*
 * Lets the user edit the monochrome conversion settings for the front and back card sides, each on
 * its own tab, and saves them to the printer's devmode XML file. ShowPageFront and ShowPageBack
 * load one side's controls from the main window's devmode, then GetPageValuesFront or
 * GetPageValuesBack takes a snapshot of those controls. Each control handler updates the working
 * options in pTextBarcodeF or pTextBarcodeB and passes them to the card preview. It then compares
 * the controls with the snapshot to decide whether Apply is enabled. Apply copies the controls
 * into the devmode, saves the file, calls ApplySettings and takes a new snapshot. When the user
 * switches tabs, NotifyChanges offers to apply the other side's pending edits before the new side
 * is loaded.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Xml.XPath;

using XMLParser;

namespace ImageQuality.Pages
{
    public partial class TextBarcode : Page
    {
        /// <summary>
        /// Index of the tab most recently selected, recorded on each tab switch; this code only
        /// writes it.
        /// </summary>
        public int nSelectedTabIndex;
        /// <summary>
        /// Working front options. Handlers change its fields and hand it to the card preview, so
        /// the preview shows edits that are not yet saved. Fill_TextBarcode, tab switches and Apply
        /// reassign it from the devmode.
        /// </summary>
        public XMLParser.MonoOptions pTextBarcodeF = new XMLParser.MonoOptions();
        public XMLParser.MonoOptions pTextBarcodeB = new XMLParser.MonoOptions();
        /// <summary>
        /// Snapshots of the control values, taken by GetPageValuesFront/Back after loading or
        /// applying. The UpdateApplyBtnStatus methods compare the current controls against these
        /// snapshots.
        /// </summary>
        MonoConversionControls PageControlFront, PageControlBack;
        /// <summary>
        /// Set by ShowPageFront/ShowPageBack once that side has been loaded. Until then,
        /// UpdateApplyBtnStatus returns without touching the Apply button.
        /// </summary>
        bool bShowPageFront;
        bool bShowPageBack;
        /// <summary>
        /// True only while tabTextBarcode_SelectionChanged runs. NotifyChanges reads it so that it
        /// does not reload through Fill_TextBarcode in the middle of a tab switch.
        /// </summary>
        public bool bTabChange;
        /// <summary>
        /// Used to save the devmode XML and to turn optimization text into its enum value.
        /// </summary>
        XMLParser.DevModeParser devParser = new XMLParser.DevModeParser();

        public TextBarcode()
        {
            InitializeComponent();
            InitializeControls();

            // These snapshots record the controls' initial state, before any devmode values are
            // loaded. Apply starts disabled, and both bShowPage flags stay false until a side is
            // shown.
            GetPageValuesFront();
			GetPageValuesBack();
            btnApplyFront.IsEnabled = false;
            btnApplyback.IsEnabled = false;
        }

        /// <summary>
        /// Items are added in the order mixed, barcode, text, so each list index matches
        /// KModeOptimizationToInt (0 mixed, 1 barcode, 2 text). The optimization handlers rely on
        /// index 0 being mixed.
        /// </summary>
        void InitializeControls()
        {
            cmbOptimizationFront.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_OPT_MIXED"));
            cmbOptimizationFront.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_OPT_BARCODE"));
            cmbOptimizationFront.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_OPT_TEXT"));
            cmbOptimizationBack.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_OPT_MIXED"));
            cmbOptimizationBack.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_OPT_BARCODE"));
            cmbOptimizationBack.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_OPT_TEXT"));
        }
		
		/// <summary>
		/// Copies the front controls into PageControlFront; an indeterminate (null) checkbox counts
		/// as false. It must run after the controls are loaded, so that later comparisons treat the
		/// loaded values as unchanged.
		/// </summary>
		public void GetPageValuesFront()
		{
			PageControlFront.Optimization = this.cmbOptimizationFront.SelectedIndex;				
			PageControlFront.MonoConversion = this.cmbMonoConversionFront.SelectedIndex;
			PageControlFront.ThresHold = (int)this.sliderThresholdFront.Value;
			PageControlFront.Auto = this.chkAutomaticF.IsChecked == true;
		}

        /// <summary>
        /// Back-side counterpart of GetPageValuesFront, reading the back tab's controls into
        /// PageControlBack.
        /// </summary>
        public void GetPageValuesBack()
        {
            PageControlBack.Optimization = this.cmbOptimizationBack.SelectedIndex;
            PageControlBack.MonoConversion = this.cmbMonoConversionBack.SelectedIndex;
            PageControlBack.ThresHold = (int)this.sliderThresholdBack.Value;
            PageControlBack.Auto = this.chkAutomaticB.IsChecked == true;
        }


        public void UpdateApplyBtnStatusFront()
        {
            bool bEnable = false;

            // Until ShowPageFront has run once, the control values are not the loaded settings, so
            // a programmatic change must not enable Apply. Apply is enabled when any of the
            // values differs from the snapshot taken by GetPageValuesFront.
            if (bShowPageFront == false)
                return;

            if (PageControlFront.Optimization != cmbOptimizationFront.SelectedIndex)
                bEnable = true;
            if (PageControlFront.MonoConversion != cmbMonoConversionFront.SelectedIndex)
                bEnable = true;
            // The slider value is truncated to int before the comparison, so moving it from 128.0
            // to 128.6 counts as no change.
            if (PageControlFront.ThresHold != (int)sliderThresholdFront.Value)
                bEnable = true;
            if (PageControlFront.Auto != (chkAutomaticF.IsChecked == true))
                bEnable = true;

            btnApplyFront.IsEnabled = bEnable == true ? true : false;
        }

        /// <summary>
        /// Back-side counterpart of UpdateApplyBtnStatusFront. It is guarded by bShowPageBack and
        /// enables btnApplyback when any back control differs from PageControlBack.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            bool bEnable = false;

            if (bShowPageBack == false)
                return;

            if (PageControlBack.Optimization != cmbOptimizationBack.SelectedIndex)
                bEnable = true;
            if (PageControlBack.MonoConversion != cmbMonoConversionBack.SelectedIndex)
                bEnable = true;
            if (PageControlBack.ThresHold != (int)sliderThresholdBack.Value)
                bEnable = true;
            if (PageControlBack.Auto != (chkAutomaticB.IsChecked == true))
                bEnable = true;

            btnApplyback.IsEnabled = bEnable == true ? true : false;
        }

        /// <summary>
        /// Reloads the working options from the devmode and enables both card views. It enables
        /// tabs according to KOptimization: Reverse disables both and loads neither, Front and Both
        /// select and load the front tab, and Back selects and loads the back tab. Any other value
        /// leaves the tabs as they are.
        /// </summary>
        public void Fill_TextBarcode()
        {
            pTextBarcodeF = new MonoOptions();
            pTextBarcodeB = new MonoOptions();
            pTextBarcodeF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono;
            pTextBarcodeB = (Application.Current.MainWindow as MainWindow).m_Devmode.backMono;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;
            // Expects the tab control to hold the front tab at index 0 and the back tab at index
            // 1.
            TabItem firstTab = this.tabTextBarcode.Items[0] as TabItem;
			TabItem secondTab = tabTextBarcode.Items[1] as TabItem;
            switch ((Application.Current.MainWindow as MainWindow).KOptimization)
            {
                case OptimizationSide.Reverse:
                    firstTab.IsEnabled = false;
                    secondTab.IsEnabled = false;
                    break;
                case OptimizationSide.Front:
                    firstTab.IsEnabled = true;
                    secondTab.IsEnabled = false;
                    // If this changes the index, tabTextBarcode_SelectionChanged also runs and
                    // loads the front side. The explicit call below covers the case where index 0
                    // was already selected.
                    this.tabTextBarcode.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                case OptimizationSide.Back:
                    firstTab.IsEnabled = false;
                    secondTab.IsEnabled = true;
                    this.tabTextBarcode.SelectedIndex = 1;
                    ShowPageBack();
                    break;
                case OptimizationSide.Both:
                    firstTab.IsEnabled = true;
                    secondTab.IsEnabled = true;
                    this.tabTextBarcode.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                default:
                    break;
            }
        }

        private void cmbMonoConversionFront_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing Items in ShowPageFront or cmbOptimizationFront_SelectionChanged deselects
            // the combo box and raises this event with index -1. SelectedItem would then be null,
            // and StringToMonoChromeConversion calls CompareTo on it.
            if (cmbMonoConversionFront.SelectedIndex == -1)
                return;

            // Converts the displayed text to its enum value, stores it in the working options,
            // refreshes the preview and re-checks Apply.
            string szText = (string)cmbMonoConversionFront.SelectedItem;
            pTextBarcodeF.monoOption = StringToMonoChromeConversion(szText);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeF;
            UpdateApplyBtnStatusFront();
        }

        private void cmbMonoConversionBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same -1 guard as the front handler, for the moment the back conversion list is
            // cleared.
            if (cmbMonoConversionBack.SelectedIndex == -1)
                return;

            string szText = (string)cmbMonoConversionBack.SelectedItem;
            pTextBarcodeB.monoOption = StringToMonoChromeConversion(szText);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeB;
            UpdateApplyBtnStatusBack();
        }
		
		/// <summary>
		/// Resets only the front controls: mixed optimization, the first conversion entry,
		/// threshold 128 and Automatic off. Their change handlers update the preview and the Apply
		/// state; nothing is saved until Apply.
		/// </summary>
		private void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
        {
            cmbOptimizationFront.SelectedIndex = 0;
            cmbMonoConversionFront.SelectedIndex = 0;
            sliderThresholdFront.Value = 128;
            chkAutomaticF.IsChecked = false;
        }

        /// <summary>
        /// Back-side counterpart of the front restore, with the same default values.
        /// </summary>
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            cmbOptimizationBack.SelectedIndex = 0;
            cmbMonoConversionBack.SelectedIndex = 0;
            sliderThresholdBack.Value = 128;
            chkAutomaticB.IsChecked = false;
        }

        /// <summary>
        /// Writes the four front control values into the main window's devmode. Text is converted
        /// through the same mappings used when loading, and the checkbox becomes a bool, with null
        /// giving false.
        /// </summary>
        private void btnApplyFront_Click(object sender, RoutedEventArgs e)
        {
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.kMode = this.StringToKPanelOptimization(cmbOptimizationFront.Text);         
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.monoOption = this.StringToMonoChromeConversion(cmbMonoConversionFront.Text);
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.threshold = Convert.ToInt32(this.sliderThresholdFront.Value.ToString());
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.Auto = Convert.ToBoolean(chkAutomaticF.IsChecked);
            this.pTextBarcodeF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono;    
            // The path is ALLUSERSPROFILE plus a fixed config folder, then the printer's full
            // name, serial number and IP address joined by underscores, ending in .xml. For
            // example, a name P, serial 7 and address A give ...\P_7_A.xml.
            string szFileName = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\CYBEREL Printer Drivers\Config\"+ (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";
            // A message box reports the result. ApplySettings below is called whether or not the
            // save succeeded.
            if (devParser.SaveDevmodeXML(szFileName, ref (Application.Current.MainWindow as MainWindow).m_Devmode))
                System.Windows.MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            else
                System.Windows.MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            (Application.Current as App).ApplySettings();
            // Takes a new snapshot so the current controls count as unchanged, and Apply stays off
            // until the next edit.
            GetPageValuesFront();
            btnApplyFront.IsEnabled = false;
        }

        /// <summary>
        /// Back-side counterpart of btnApplyFront_Click. It writes backMono, saves the same file
        /// and takes a new snapshot of the back controls.
        /// </summary>
        private void btnApplyback_Click(object sender, RoutedEventArgs e)
        {
            (Application.Current.MainWindow as MainWindow).m_Devmode.backMono.kMode = this.StringToKPanelOptimization(cmbOptimizationBack.Text);
            (Application.Current.MainWindow as MainWindow).m_Devmode.backMono.monoOption = this.StringToMonoChromeConversion(cmbMonoConversionBack.Text);
            (Application.Current.MainWindow as MainWindow).m_Devmode.backMono.threshold = Convert.ToInt32(this.sliderThresholdBack.Value.ToString());
            (Application.Current.MainWindow as MainWindow).m_Devmode.backMono.Auto = Convert.ToBoolean(chkAutomaticB.IsChecked);
            this.pTextBarcodeB = (Application.Current.MainWindow as MainWindow).m_Devmode.backMono;
            string szFileName = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\CYBEREL Printer Drivers\Config\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";
            if (devParser.SaveDevmodeXML(szFileName, ref (Application.Current.MainWindow as MainWindow).m_Devmode))
                System.Windows.MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            else
                System.Windows.MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            (Application.Current as App).ApplySettings();
            GetPageValuesBack();
            btnApplyback.IsEnabled = false;
        }

        /// <summary>
        /// The two front sliders mirror each other: each handler copies its value to the other. WPF
        /// raises ValueChanged only when a value actually changes, so the copies stop after one
        /// round trip. Only this handler updates the Apply state.
        /// </summary>
        private void sliderThresholdFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var sld = sender as Slider;
            var val = sld.Value;
            this.sliderThresholdFrontvalue.Value = val;
            // Convert.ToInt32 rounds a double to the nearest integer, with halves going to the
            // even number: 127.5 becomes 128, and 128.5 also becomes 128.
            pTextBarcodeF.threshold = System.Convert.ToInt32(val);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeF;
            UpdateApplyBtnStatusFront();
        }
        /// <summary>
        /// Mirror handler for the second front slider. It does not call UpdateApplyBtnStatusFront
        /// itself, but setting sliderThresholdFront raises that slider's handler, which does.
        /// </summary>
        private void sliderThresholdFrontvalue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var sld = sender as Slider;
            var val = sld.Value;
            sliderThresholdFront.Value = val;
            pTextBarcodeF.threshold = System.Convert.ToInt32(val);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeF;
        }

        private void tabTextBarcode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that also bubbles up from the combo boxes inside
            // the tabs. Checking Source keeps only the tab control's own changes.
            if (e.Source is TabControl)
            {
                bTabChange = true;
                nSelectedTabIndex = tabTextBarcode.SelectedIndex;
                if (nSelectedTabIndex == 0)
                {
                    // Before the front side is shown, NotifyChanges(1) checks btnApplyback and
                    // offers to apply the pending back edits.
                    NotifyChanges(1);
                    // Reloads the working options from the devmode, dropping any preview-only
                    // edits.
                    pTextBarcodeF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontMono;
                    ShowPageFront();
                }
                else
                {
                    NotifyChanges(0);
                    pTextBarcodeB = (Application.Current.MainWindow as MainWindow).m_Devmode.backMono;
                    ShowPageBack();
                }
            }
            // Reset outside the if, so the flag is false after every event this handler receives.
            bTabChange = false;
        }

        /// <summary>
        /// Back-side counterpart of the front slider handler. It mirrors the value into
        /// sliderThresholdBackValue and re-checks the back Apply button.
        /// </summary>
        private void sliderThresholdBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var sld = sender as Slider;
            var val = sld.Value;
            this.sliderThresholdBackValue.Value = val;
            pTextBarcodeB.threshold = System.Convert.ToInt32(val);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeB;
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Mirror handler for the second back slider. Setting sliderThresholdBack raises that
        /// slider's handler, which updates the Apply state.
        /// </summary>
        private void sliderThresholdBackValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var sld = sender as Slider;
            var val = sld.Value;
            this.sliderThresholdBack.Value = val;
            pTextBarcodeB.threshold = System.Convert.ToInt32(val);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeB;
        }
				
        /// <summary>
        /// To set textBarcode page controls values
        /// </summary>
		void ShowPageFront()
		{		
            // Selecting the optimization raises cmbOptimizationFront_SelectionChanged, which
            // rebuilds the conversion list and selects entry 0. The list is then cleared and
            // rebuilt here from the stored mode, so the selection matches the saved conversion.
            cmbOptimizationFront.SelectedIndex = KModeOptimizationToInt((Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.kMode);
            cmbMonoConversionFront.Items.Clear();
            if ((Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.kMode == KPanelOptimizationEnum.mixed)
            {
                cmbMonoConversionFront.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_DIFFUSION"));
                cmbMonoConversionFront.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_HALFTONE"));
                sliderThresholdFront.IsEnabled = false;
                sliderThresholdFrontvalue.IsEnabled = false;
                // In mixed mode, halfTone selects entry 0 and any other option selects entry 1.
                // This matches StringToMonoChromeConversion, which maps entry 0's text back to
                // halfTone.
                if ((Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.monoOption == MonoConvTypeEnum.halfTone)
                    cmbMonoConversionFront.SelectedIndex = 0;
                else
                    cmbMonoConversionFront.SelectedIndex = 1;
            }
            else
            {
                // Modes other than mixed offer only the threshold conversion and enable both
                // sliders.
                cmbMonoConversionFront.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_THRESHOLD"));
                sliderThresholdFront.IsEnabled = true;
                sliderThresholdFrontvalue.IsEnabled = true;
                cmbMonoConversionFront.SelectedIndex = 0;
            }
            // Setting the slider raises its ValueChanged handler, which also writes the threshold
            // into pTextBarcodeF.
            sliderThresholdFront.Value = Convert.ToDouble((Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.threshold);
            chkAutomaticF.IsChecked = Convert.ToBoolean((Application.Current.MainWindow as MainWindow).m_Devmode.frontMono.Auto);
            (Application.Current.MainWindow as MainWindow).SetCardViewPage(true);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeF;
            // The snapshot is taken and the flag set last, so Apply comparisons start from the
            // loaded values.
            GetPageValuesFront();
            bShowPageFront = true;
        }

        void ShowPageBack()
        {
            // Back-side counterpart of the front load steps. It reads backMono and tells
            // SetCardViewPage to show the back side (false).
            cmbOptimizationBack.SelectedIndex = KModeOptimizationToInt((Application.Current.MainWindow as MainWindow).m_Devmode.backMono.kMode);
            cmbMonoConversionBack.Items.Clear();
            if ((Application.Current.MainWindow as MainWindow).m_Devmode.backMono.kMode == KPanelOptimizationEnum.mixed)
            {
                cmbMonoConversionBack.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_DIFFUSION"));
                cmbMonoConversionBack.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_HALFTONE"));
                sliderThresholdBack.IsEnabled = false;
                sliderThresholdBackValue.IsEnabled = false;
                if ((Application.Current.MainWindow as MainWindow).m_Devmode.backMono.monoOption == MonoConvTypeEnum.halfTone)
                    cmbMonoConversionBack.SelectedIndex = 0;
                else
                    cmbMonoConversionBack.SelectedIndex = 1;
            }
            else
            {
                cmbMonoConversionBack.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_THRESHOLD"));
                sliderThresholdBack.IsEnabled = true;
                sliderThresholdBackValue.IsEnabled = true;
                cmbMonoConversionBack.SelectedIndex = 0;
            }
            sliderThresholdBack.Value = Convert.ToDouble((Application.Current.MainWindow as MainWindow).m_Devmode.backMono.threshold);
            chkAutomaticB.IsChecked = Convert.ToBoolean((Application.Current.MainWindow as MainWindow).m_Devmode.backMono.Auto);
            (Application.Current.MainWindow as MainWindow).SetCardViewPage(false);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeB;
            GetPageValuesBack();
            bShowPageBack = true;
        }

        /// <summary>
        /// Branches on IsChecked, so one handler covers both checking and clearing the box.
        /// Checking it locks both sliders and forces the threshold to 128.
        /// </summary>
        private void chkAutomaticF_Checked(object sender, RoutedEventArgs e)
        {
            string szText;
            if (chkAutomaticF.IsChecked == true)
            {
                sliderThresholdFront.IsEnabled = false;
                // Setting 128 raises the slider handler, which writes threshold 128 into the
                // working options.
                sliderThresholdFront.Value = 128;
                pTextBarcodeF.Auto = true;
                sliderThresholdFrontvalue.IsEnabled = false;
            }
            else
            {
                szText = (string)cmbMonoConversionFront.SelectedItem;
                // When Automatic is cleared, the sliders are re-enabled only if the selected
                // conversion is Threshold. Otherwise they stay locked at 128.
                if (szText == (string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_THRESHOLD"))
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
                // Automatic is stored in the working options either way, then the preview and
                // Apply state are refreshed.
                pTextBarcodeF.Auto = false;
            }
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeF;
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back-side counterpart of chkAutomaticF_Checked. It applies the same locking rules to the
        /// back sliders and pTextBarcodeB.
        /// </summary>
        private void chkAutomaticB_Checked(object sender, RoutedEventArgs e)
        {
            string szText;
            if (chkAutomaticB.IsChecked == true)
            {
                sliderThresholdBack.IsEnabled = false;
                sliderThresholdBack.Value = 128;
                pTextBarcodeB.Auto = true;
                sliderThresholdBackValue.IsEnabled = false;
            }
            else
            {
                szText = (string)cmbMonoConversionBack.SelectedItem;
                // As on the front side, the back sliders are re-enabled only when the selected
                // conversion is Threshold.
                if (szText == (string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_THRESHOLD"))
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
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetTextBarcode = pTextBarcodeB;
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Handles unapplied edits on one side: 0 means front, any other value means back. It acts
        /// only while that side's Apply button is enabled. OK applies and saves through the Apply
        /// click handler. Cancel disables Apply and, outside a tab switch, reloads through
        /// Fill_TextBarcode. It always returns true.
        /// </summary>
        public bool NotifyChanges(int nIndex)
        {
            bool bRes = true;
            if (nIndex == 0)
            {
                if (btnApplyFront.IsEnabled == true)
                {
                    if (System.Windows.MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                        btnApplyFront_Click(this, null);
                    else
                    {
                        // On a tab switch, no reload happens here, because the tab handler loads
                        // the newly selected side from the devmode itself.
                        btnApplyFront.IsEnabled = false;
                        if (bTabChange != true)
                            Fill_TextBarcode();
                    }
                }
            }
            else
            {
                if (btnApplyback.IsEnabled == true)
                {
                    if (System.Windows.MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                        btnApplyback_Click(this, null);
                    else
                    {
                        btnApplyback.IsEnabled = false;
                        if (bTabChange != true)
                            Fill_TextBarcode();
                    }
                }
            }
            return bRes;
        }

        /// <summary>
        /// Rebuilds the conversion choices for the new optimization. Index 0 (mixed) gets diffusion
        /// and halftone with the sliders disabled; any other index gets threshold only, with the
        /// sliders enabled. Selecting entry 0 of the new list raises the conversion handler, which
        /// sets monoOption in the working options.
        /// </summary>
        private void cmbOptimizationFront_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string szText = (string)cmbOptimizationFront.SelectedItem;
            // devParser turns the displayed text into the kMode stored in the working options.
            this.pTextBarcodeF.kMode = devParser.StringToKModeT(szText);
            cmbMonoConversionFront.Items.Clear();
            if (cmbOptimizationFront.SelectedIndex == 0)
            {
                cmbMonoConversionFront.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_DIFFUSION"));
                cmbMonoConversionFront.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_HALFTONE"));
                cmbMonoConversionFront.SelectedIndex = 0;
                sliderThresholdFront.IsEnabled = false;
                sliderThresholdFrontvalue.IsEnabled = false;
            }
            else
            {
                cmbMonoConversionFront.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_THRESHOLD"));
                cmbMonoConversionFront.SelectedIndex = 0;
                sliderThresholdFront.IsEnabled = true;
                sliderThresholdFrontvalue.IsEnabled = true;
            }
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back-side counterpart of cmbOptimizationFront_SelectionChanged, following the same index
        /// 0 rule for the back controls.
        /// </summary>
        private void cmbOptimizationBack_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string szText = (string)cmbOptimizationBack.SelectedItem;
            this.pTextBarcodeB.kMode = devParser.StringToKModeT(szText);
            cmbMonoConversionBack.Items.Clear();
            if (cmbOptimizationBack.SelectedIndex == 0)
            {
                cmbMonoConversionBack.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_DIFFUSION"));
                cmbMonoConversionBack.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_HALFTONE"));
                cmbMonoConversionBack.SelectedIndex = 0;
                sliderThresholdBack.IsEnabled = false;
                sliderThresholdBackValue.IsEnabled = false;
            }
            else
            {
                cmbMonoConversionBack.Items.Add((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_THRESHOLD"));
                cmbMonoConversionBack.SelectedIndex = 0;
                sliderThresholdBack.IsEnabled = true;
                sliderThresholdBackValue.IsEnabled = true;
            }
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Maps displayed optimization text to the enum using culture-sensitive CompareTo. Text
        /// that matches none of the branches gives mixed, which also covers the mixed entry's own
        /// text.
        /// </summary>
        public XMLParser.KPanelOptimizationEnum StringToKPanelOptimization(string szVal)
        {
            XMLParser.KPanelOptimizationEnum kmode = XMLParser.KPanelOptimizationEnum.mixed;
            if (szVal.CompareTo((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_OPT_TEXT")) == 0)
            {
                kmode =XMLParser.KPanelOptimizationEnum.text;
            }
            else if (szVal.CompareTo((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_OPT_BARCODE")) == 0)
            {
             kmode =XMLParser.KPanelOptimizationEnum.barcode;
            }
            else if (szVal.CompareTo("picture") == 0)
            {
                kmode = XMLParser.KPanelOptimizationEnum.picture;
            }

            return kmode;
        }
        /// <summary>
        /// Inverse of the combo box order. Picture, and any value without a branch, gives 0, which
        /// selects mixed.
        /// </summary>
        public int KModeOptimizationToInt(XMLParser.KPanelOptimizationEnum szVal)
        {
            int nKmode = 0;
            if (szVal == XMLParser.KPanelOptimizationEnum.mixed)
            {
                nKmode = 0;
            }
            else if (szVal == XMLParser.KPanelOptimizationEnum.barcode)
            {
                nKmode = 1;
            }
            else if (szVal == XMLParser.KPanelOptimizationEnum.text)
            {
                nKmode = 2;
            }
            return nKmode;
        }

        /// <summary>
        /// Maps displayed conversion text to the enum; text that matches none of the three
        /// resources gives halfTone.
        /// </summary>
        public XMLParser.MonoConvTypeEnum StringToMonoChromeConversion(string szVal)

        {
            XMLParser.MonoConvTypeEnum monoOption = XMLParser.MonoConvTypeEnum.halfTone;
            if (szVal.CompareTo((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_DIFFUSION")) == 0)
            {
                monoOption = XMLParser.MonoConvTypeEnum.halfTone;
            }
            else if (szVal.CompareTo((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_HALFTONE")) == 0)
            {
				monoOption = XMLParser.MonoConvTypeEnum.Diffusion;
            }
            else if (szVal.CompareTo((string)ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MONO_THRESHOLD")) == 0)
            {
                monoOption = XMLParser.MonoConvTypeEnum.Threshold;
            }
            return monoOption;
        }

    }
}
