/*
 * Lets the user edit silver dye printing for the front and back of a card and send those settings
 * to the printer. Fill_SilverDye reads the intensity range from the printer configuration XML and
 * the current SilverDye settings from the main window's devmode. It then enables the tabs allowed
 * by the main window's SilverPanel value, and ShowPageFront or ShowPageBack copies those settings
 * into the controls. Each side keeps a SilverControls snapshot of what was last loaded or applied;
 * every control event compares the controls against it to enable or disable that side's Apply
 * button. Apply writes the devmode, the registry bitmap path and the configuration XML. A tab
 * switch with unapplied edits is caught in Items_CurrentChanging, which prompts first and can
 * cancel the switch.
 */
using System;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ImageQuality.Communication;
using System.Text;
using System.Windows.Media.Imaging;
using XMLParser;
namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for Silver.xaml
    /// </summary>
    public partial class Silver : Page
    {

        #region -Constant-

        //Registry key
        private const string SDFILENAME_FRONT_KEY = "SilverDyeFileNameFront";
        /// <summary>
        /// Registry value names for the front and back bitmap paths. GetBitmapImagePath reads them
        /// and SetBitmapImagePath passes them to JaguarInvoke.SetOverlayImagePath, so both methods
        /// work with the same value names.
        /// </summary>
        private const string SDFILENAME_BACK_KEY = "SilverDyeFileNameBack";

        #endregion

        #region - Declaration -
        /// <summary>
        /// Silver dye settings for the front side while the page is shown. Fill_SilverDye and
        /// tabSilver_SelectionChanged reload it from the main window's devmode, btnApplyFront_Click
        /// replaces it with a newly built object, and the checkbox handlers change its EnableBitmap
        /// and ImageExtraction fields directly.
        /// </summary>
        public SilverDye pSilverDyeF = new SilverDye();
        public SilverDye pSilverDyeB = new SilverDye();
        /// <summary>
        /// Index of the selected tab, where 0 is front. Only tabSilver_SelectionChanged updates it,
        /// and ShowPreview reads it to decide which side's checkboxes describe the preview.
        /// </summary>
        public int nSelectedTabIndex = 0;
        DevModeParser devParser = new DevModeParser();
        /// <summary>
        /// Bitmap path shared by both sides, not one per side. ShowPageFront and ShowPageBack each
        /// overwrite it from the registry, the browse buttons set it, and UpdateControlsF or
        /// UpdateControlsB clear it when the bitmap option is off. Both Apply handlers send
        /// whatever value it holds when they run.
        /// </summary>
        public string strBitmapFileName = "";
        /// <summary>
        /// Printer configuration filled by GetIntensityValues. The Apply handlers change its
        /// whiteMonoResin value and send it back, so it must have been filled before Apply runs.
        /// </summary>
        ZMConfiguration oConfig = new ZMConfiguration();
        /// <summary>
        /// Front values as last loaded or applied, taken by GetPageValuesFront.
        /// UpdateApplyBtnStatusFront compares the live controls against these values, so this
        /// snapshot decides whether the front Apply button is enabled.
        /// </summary>
        SilverControls PageControlFront = new SilverControls();
        SilverControls PageControlBack = new SilverControls();

        /// <summary>
        /// holds the front page informations whether to show or not
        /// </summary>
        bool bShowPageFront = false;
        /// <summary>
        /// holds the back page informations whether to show or not
        /// </summary>
        bool bShowPageBack = false;

        /// <summary>
        /// Holds the card ratio
        /// </summary>
        int m_nCardRatio = 0;

        /// <summary>
        /// holds whether applying the front page failed
        /// </summary>
        bool bErrMsgF = false;
        /// <summary>
        /// holds whether applying the back page failed
        /// </summary>
        bool bErrMsgB = false;
        #endregion

        #region - Constructor -
        public Silver()
        {
            InitializeComponent();
            InitializeControls();
            // The main window must already be the application's MainWindow when this page is
            // built, or the cast fails.
            m_nCardRatio = ((MainWindow)Application.Current.MainWindow).CardRatio;

            // CurrentChanging on the tab collection view is raised before the selected tab
            // changes. This lets Items_CurrentChanging prompt about unapplied edits and cancel the
            // switch while the tab being left is still current.
            tabSilver.Items.CurrentChanging += new CurrentChangingEventHandler(Items_CurrentChanging);
        }
        /// <summary>
        /// Initializing all the controls
        /// </summary>
        private void InitializeControls()
        {
            
        }
        #endregion

        #region - Fill Values -

        /// <summary>
        /// This Function get the Configuration XML and parse to get the Values
        /// </summary>
        private void GetIntensityValues()
        {
            // The same 70240 capacity is passed to GetXML as the buffer size, so the two numbers
            // must be changed together.
            StringBuilder pOutput = new StringBuilder(70240);
            string bufOut = "";
            string bufVal = "";
            SetPrinterID pPrintID = new SetPrinterID();
            ConfigXMLParser pParser = new ConfigXMLParser();

            // If the call, the parse or any of the assignments throws, the exception is swallowed.
            // The sliders then keep whatever range and value they had, and oConfig may be only
            // partly filled.
            try
            {
                JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Config", pOutput, 70240);
                bufOut = pOutput.ToString();
                // ParseConfiguration fills oConfig by reference. ShowPageFront, ShowPageBack and
                // both Apply handlers later read whiteMonoResin from it.
                pParser.ParseConfiguration(ref oConfig, ref bufOut, ref bufVal);

                // All four intensity controls take the same min, max and value from
                // whiteMonoResin, so front and back start from one shared intensity setting. For
                // example, a range of 20 to 80 with value 50 puts every control at 50.
                sliderIntensityFront.Minimum = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min;
                sliderIntensityFront.Maximum = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max;
                sliderIntensityFront.Value = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val;

                IntensityFront.Minimum = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min;
                IntensityFront.Maximum = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max;
                IntensityFront.Value = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val;

                sliderIntensityBack.Minimum = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min;
                sliderIntensityBack.Maximum = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max;
                sliderIntensityBack.Value = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val;

                IntensityBack.Minimum = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min;
                IntensityBack.Maximum = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max;
                IntensityBack.Value = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val;
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// This Function gets all the Control's selected value and store it in the PageControl
        /// </summary>
        public void GetPageValuesFront()
        {
            // Comparing with true turns both unchecked and indeterminate (null) into false.
            // UpdateApplyBtnStatusFront uses the same conversion, so an untouched checkbox always
            // compares equal.
            PageControlFront.PrintSilverPanel = chkPrintSilverFront.IsChecked == true;
            PageControlFront.BitmapOn = chkBitmapSilverFront.IsChecked == true;
            PageControlFront.BitmapPath = txtBitmapFilePath.Text;
            PageControlFront.FullCard = chkFullcardFront.IsChecked == true;
            // The cast truncates, so a slider at 57.8 is stored as 57.
            PageControlFront.Intensity = (int)sliderIntensityFront.Value;
        }

        /// <summary>
        /// This Function gets all the Control's selected value and store it in the PageControl
        /// </summary>
        public void GetPageValuesBack()
        {
            PageControlBack.PrintSilverPanel = chkPrintSilverBack.IsChecked == true;
            PageControlBack.BitmapOn = chkBitmapSilverBack.IsChecked == true;
            PageControlBack.BitmapPath = txtBitmapFilePathBack.Text;
            PageControlBack.FullCard = chkFullcardBack.IsChecked == true;
            PageControlBack.Intensity = (int)sliderIntensityBack.Value;
        }

        /// <summary>
        /// This function cross check all Control's with the PageControl Values and find whther to enable the Apply Button
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {
            // ShowPageFront sets bShowPageFront to false while it fills the controls. Slider
            // ValueChanged and path TextChanged events raised by those assignments therefore
            // return here without comparing against a snapshot that is not yet current.
            bool bEnableButton = false;
            //for in prevent having value bind in space initialization code
            if (!bShowPageFront) { return; }


            // Each field is compared with the same conversion GetPageValuesFront used. Any single
            // difference enables Apply, and when every field matches again Apply is disabled.
            if (PageControlFront.PrintSilverPanel != (chkPrintSilverFront.IsChecked == true))
            {
                bEnableButton = true;
            }
            if (PageControlFront.BitmapOn != (chkBitmapSilverFront.IsChecked == true)) { bEnableButton = true; }
            if (PageControlFront.BitmapPath != txtBitmapFilePath.Text) { bEnableButton = true; }
            if (PageControlFront.FullCard != (chkFullcardFront.IsChecked == true)) { bEnableButton = true; }
            // Both sides of the comparison are truncated. For example, if the snapshot is 57 and
            // the slider moves from 57.2 to 57.9, the values still compare equal and Apply stays
            // disabled.
            if (PageControlFront.Intensity != (int)(sliderIntensityFront.Value)) { bEnableButton = true; }
            btnApplyFront.IsEnabled = (bEnableButton == true);
        }
        /// <summary>
        /// This function cross check all Control's with the PageControl Values and find whther to enable the Apply Button
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            // Same guard as the front version, controlled by bShowPageBack, which ShowPageBack
            // clears while it fills the back controls.
            bool bEnableButton = false;
            //for in prevent having value bind in space initialization code
            if (!bShowPageBack) { return; }


            if (PageControlBack.PrintSilverPanel != (chkPrintSilverBack.IsChecked == true))
            {
                bEnableButton = true;
            }
            if (PageControlBack.BitmapOn != (chkBitmapSilverBack.IsChecked == true)) { bEnableButton = true; }
            if (PageControlBack.BitmapPath != txtBitmapFilePathBack.Text) { bEnableButton = true; }
            if (PageControlBack.FullCard != (chkFullcardBack.IsChecked == true)) { bEnableButton = true; }
            if (PageControlBack.Intensity != (int)(sliderIntensityBack.Value)) { bEnableButton = true; }
            btnApplyBack.IsEnabled = (bEnableButton == true);
        }
        /// <summary>
        /// This Function check the Spacial Control Properties enabled value and show the Page accordingly
        /// </summary>
        public void Fill_SilverDye()
        {
            // Reloads the intensity range and value from the printer before any page is shown.
            // ShowPageFront and ShowPageBack read oConfig when they set the sliders.
            GetIntensityValues();

            // These snapshots record the controls before they are reloaded from the devmode.
            // Whichever ShowPage method runs below takes a new snapshot once its controls are
            // filled.
            GetPageValuesFront();
            GetPageValuesBack();

            // Reloading discards unapplied edits, so both Apply buttons start disabled.
            btnApplyFront.IsEnabled = false;
            btnApplyBack.IsEnabled = false;

            pSilverDyeF = new SilverDye();
            pSilverDyeB = new SilverDye();

            // The working settings now refer to the devmode held by the main window. Apply and tab
            // selection read from and write to the same source.
            pSilverDyeF = ((MainWindow)Application.Current.MainWindow).m_Devmode.FrontSilverDye;
            pSilverDyeB = ((MainWindow)Application.Current.MainWindow).m_Devmode.BackSilverDye;

            // Enable area manager controls
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            // The code relies on the front tab being first and the back tab second in tabSilver.
            TabItem tabItemFront = (TabItem)tabSilver.Items[0];
            TabItem tabItemBack = (TabItem)tabSilver.Items[1];

            // SilverPanel decides which sides support silver dye. Only an enabled side is filled.
            // With BOTH, the front is selected first, and the back is filled when the user selects
            // it through tabSilver_SelectionChanged.
            switch (((MainWindow)Application.Current.MainWindow).SilverPanel)
            {
                // With no supported side, both tabs are disabled and neither page is filled, so
                // the controls keep whatever they showed before.
                case OptimizationSide.OPTIMIZATION_SIDE_NONE:
                    tabItemFront.IsEnabled = false;
                    tabItemBack.IsEnabled = false;
                    break;
                case OptimizationSide.OPTIMIZATION_SIDE_FRONT:
                    tabItemFront.IsEnabled = true;
                    tabItemBack.IsEnabled = false;
                    tabSilver.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                case OptimizationSide.OPTIMIZATION_SIDE_BACK:
                    tabItemFront.IsEnabled = false;
                    tabItemBack.IsEnabled = true;
                    tabSilver.SelectedIndex = 1;
                    ShowPageBack();
                    break;
                case OptimizationSide.OPTIMIZATION_SIDE_BOTH:
                    tabItemFront.IsEnabled = true;
                    tabItemBack.IsEnabled = true;
                    tabSilver.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                // Any other value leaves the tab states and selection as they were.
                default:
                    break;
            }
        }
        /// <summary>
        /// This Function Fills all the Controls with the values got from DevMode and selects the AreaManager with the selected Area
        /// </summary>
        private void ShowPageFront()
        {
            // Clearing the flag first stops control events raised by the assignments below from
            // changing the Apply button through UpdateApplyBtnStatusFront.
            bShowPageFront = false;
            ((MainWindow)Application.Current.MainWindow).SetCardViewPage(true);
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            // Setting IsChecked in code does not raise Click, so the checkbox click handlers and
            // their UpdateControlsF calls do not run here. UpdateControlsF is called once at the
            // end instead.
            if (pSilverDyeF.Enable == false)
            {
                chkPrintSilverFront.IsChecked = false;
            }
            else
            {
                chkPrintSilverFront.IsChecked = true;
            }
            if (pSilverDyeF.ImageExtraction == false)
            {
                chkFullcardFront.IsChecked = false;
            }
            else
            {
                chkFullcardFront.IsChecked = true;
            }
            if (pSilverDyeF.EnableBitmap == false)
            {
                chkBitmapSilverFront.IsChecked = false;
            }
            else
            {
                chkBitmapSilverFront.IsChecked = true;
            }

            // When the configuration has no whiteMonoResin entry, the slider falls back to 0. The
            // slider's own Minimum and Maximum can still move that value into its range.
            if (oConfig.imagingParam.userPowerAdjustments.whiteMonoResin != null)
            {
                sliderIntensityFront.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val);
            }
            else
            {
                sliderIntensityFront.Value = 0;
            }
            // Reads the front bitmap path into the shared strBitmapFileName before UpdateControlsF
            // runs, because UpdateControlsF copies it into the path box when the bitmap option is
            // checked. If the printer's registry key is missing, the previous value stays.
            GetBitmapImagePath(((App)Application.Current).PrinterFullname, true, ref strBitmapFileName);

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SelectedArea = pSilverDyeF.Area;


            // Applies the enable and disable rules to the freshly loaded checkboxes and refreshes
            // the preview. The snapshot is taken afterwards so that it matches what
            // UpdateControlsF left in the controls, such as a cleared path.
            UpdateControlsF();
            GetPageValuesFront();
            // Set last so that later user edits are compared against the snapshot taken just
            // above.
            bShowPageFront = true;

        }

        /// <summary>
        /// This Function Fills all the Controls with the values got from DevMode and selects the AreaManager with the selected Area
        /// </summary>
        private void ShowPageBack()
        {
            // Mirrors ShowPageFront for the back side. SetCardViewPage receives false, and the
            // same CardCtrlViewFront view is reused for the back card.
            bShowPageBack = false;
            ((MainWindow)Application.Current.MainWindow).SetCardViewPage(false);
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            if ((Convert.ToBoolean(pSilverDyeB.Enable)) == false)
            {
                chkPrintSilverBack.IsChecked = false;
            }
            else
            {
                chkPrintSilverBack.IsChecked = true;
            }
            if ((Convert.ToBoolean(pSilverDyeB.ImageExtraction)) == false)
            {
                chkFullcardBack.IsChecked = false;
            }
            else
            {
                chkFullcardBack.IsChecked = true;
            }
            if ((Convert.ToBoolean(pSilverDyeB.EnableBitmap)) == false)
            {
                chkBitmapSilverBack.IsChecked = false;
            }
            else
            {
                chkBitmapSilverBack.IsChecked = true;
            }

            if (oConfig.imagingParam.userPowerAdjustments.whiteMonoResin != null)
            {
                sliderIntensityBack.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val);
            }
            else
            {
                sliderIntensityBack.Value = 0;
            }
            // The back path is read into the same strBitmapFileName the front uses, replacing any
            // front path held there.
            GetBitmapImagePath(((App)Application.Current).PrinterFullname, false, ref strBitmapFileName);

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SelectedArea = pSilverDyeB.Area;

            UpdateControlsB();
            GetPageValuesBack();
            bShowPageBack = true;
        }
        #endregion

        #region -Control's handler methods-
        /// <summary>
        /// Check order: a missing bitmap blocks the apply, then the bitmap path is saved, the
        /// devmode is updated, the intensity is range-checked, and then the configuration XML and
        /// devmode file are written. Both early returns leave the Apply button enabled and skip
        /// ApplySettings and the new snapshot.
        /// </summary>
        private void btnApplyFront_Click(object sender, RoutedEventArgs e)
        {
            string outXML = "";
            string bufVal = "";
            SilverDye pSilver = new SilverDye();
            string strMsg;
            ConfigXMLWriter Writer;
            DevModeParser parser;
            String strDevmodePath;
            // With the bitmap option on and no file chosen, the apply stops and bErrMsgF is set.
            // NotifyChanges and Items_CurrentChanging read that flag to keep the user on this tab.
            if (chkBitmapSilverFront.IsChecked == true)
            {
                if (strBitmapFileName == "")
                {
                    MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP_SILVERDYE"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    bErrMsgF = true;
                    return;
                }
            }

            // The path is saved through SetBitmapImagePath before the intensity check below. It is
            // saved even when the bitmap option is off, in which case strBitmapFileName holds an
            // empty string after UpdateControlsF.
            SetBitmapImagePath(((App)Application.Current).PrinterFullname, true, strBitmapFileName);

            // A new SilverDye is built from the three checkboxes only. Area and Intensity are not
            // copied from the previous settings.
            pSilver.Enable = (chkPrintSilverFront.IsChecked == true);
            pSilver.ImageExtraction = (chkFullcardFront.IsChecked == true);
            pSilver.EnableBitmap = (chkBitmapSilverFront.IsChecked == true);

            // Both the page's working copy and the main window's devmode now refer to the new
            // settings. That devmode is what SaveDevmodeXML writes below.
            pSilverDyeF = pSilver;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.FrontSilverDye = pSilver;

            //Set Intensity
            if (sliderIntensityFront.Value < oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min || sliderIntensityFront.Value > oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max)
            {
                strMsg = string.Format(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_INTENSITY_VALUES"), oConfig.imagingParam.userPowerAdjustments.overlay.min, oConfig.imagingParam.userPowerAdjustments.overlay.max);
                MessageBox.Show(strMsg, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            else
            {
                // The range check runs against whiteMonoResin's bounds. For example, with bounds
                // 20 to 80, a slider at 90 is rejected, while 57.8 passes and is stored as 57.
                oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val = (int)sliderIntensityFront.Value;
            }
            Writer = new ConfigXMLWriter(false);
            // Only the page adjustment exposure section of oConfig is composed into the XML sent
            // to the printer.
            Writer.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.CONFIG_TYPE_PAGE_ADJUSTMENT_EXPOSURE, ref outXML, ref bufVal);
            JaguarInvoke.OutputDebugString(outXML);

            int nPrintresult = JaguarInvoke.SetXML(((App)Application.Current).PrinterName, "Set Config", outXML, outXML.Length);

            // A return value of 1 from SetXML counts as success. Only then is the devmode saved to
            // disk. Any other value shows the save-failed message and skips the file write.
            if (nPrintresult == 1)
            {
                parser = new DevModeParser();
                // The devmode file path is built from the ALLUSERSPROFILE environment variable, a
                // fixed folder, and the printer's full name, serial number and IP address joined
                // by underscores, ending in .xml.
                strDevmodePath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";
                if (parser.SaveDevmodeXML(strDevmodePath, ref ((MainWindow)Application.Current.MainWindow).m_Devmode))
                {
                    strMsg = ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS");
                    MessageBox.Show(strMsg, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    strMsg = ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED");
                    MessageBox.Show(strMsg, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);

                }
            }
            else
            {
                strMsg = ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED");
                MessageBox.Show(strMsg, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            ((App)(Application.Current)).ApplySettings();
            // A new snapshot is taken and Apply is disabled whether the save succeeded or failed,
            // so a failed apply no longer shows as pending.
            GetPageValuesFront();
            btnApplyFront.IsEnabled = false;
        }

        /// <summary>
        /// Same sequence as btnApplyFront_Click for the back side. It uses the back checkboxes,
        /// slider and key, sets bErrMsgB, and stores the result in pSilverDyeB and the devmode's
        /// BackSilverDye.
        /// </summary>
        private void btnApplyBack_Click(object sender, RoutedEventArgs e)
        {
            string outXML = "";
            string bufVal = "";
            SilverDye pSilver = new SilverDye();
            string strMsg;
            ConfigXMLWriter Writer;
            DevModeParser parser;
            String strDevmodePath;
            if (chkBitmapSilverBack.IsChecked == true)
            {
                if (strBitmapFileName == "")
                {
                    MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP_SILVERDYE"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    bErrMsgB = true;
                    return;
                }
            }

            // Uses the shared strBitmapFileName. The back page must have been shown or browsed
            // after any front change so that this value holds the back path.
            SetBitmapImagePath(((App)Application.Current).PrinterFullname, false, strBitmapFileName);

            pSilver.Enable = (chkPrintSilverBack.IsChecked == true);
            pSilver.ImageExtraction = (chkFullcardBack.IsChecked == true);
            pSilver.EnableBitmap = (chkBitmapSilverBack.IsChecked == true);

            pSilverDyeB = pSilver;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.BackSilverDye = pSilver;

            //Set Intensity
            if (sliderIntensityBack.Value < oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min || sliderIntensityBack.Value > oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max)
            {
                strMsg = string.Format(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_INTENSITY_VALUES"), oConfig.imagingParam.userPowerAdjustments.overlay.min, oConfig.imagingParam.userPowerAdjustments.overlay.max);
                MessageBox.Show(strMsg, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            else
            {
                oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val = (int)sliderIntensityBack.Value;
            }
            Writer = new ConfigXMLWriter(false);
            Writer.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.CONFIG_TYPE_PAGE_ADJUSTMENT_EXPOSURE, ref outXML, ref bufVal);
            JaguarInvoke.OutputDebugString(outXML);

            int nPrintresult = JaguarInvoke.SetXML(((App)Application.Current).PrinterName, "Set Config", outXML, outXML.Length);

            if (nPrintresult == 1)
            {
                parser = new DevModeParser();
                strDevmodePath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";
                if (parser.SaveDevmodeXML(strDevmodePath, ref ((MainWindow)Application.Current.MainWindow).m_Devmode))
                {
                    strMsg = ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS");
                    MessageBox.Show(strMsg, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    strMsg = ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED");
                    MessageBox.Show(strMsg, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);

                }
            }
            else
            {
                strMsg = ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED");
                MessageBox.Show(strMsg, ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            ((App)(Application.Current)).ApplySettings();
            GetPageValuesBack();
            btnApplyBack.IsEnabled = false;
        }

        /// <summary>
        /// This Function update the Silverdye Controls according to the option selected
        /// if 
        /// PrintSilverFront is false then Disable all the controls and the Area Manager
        /// FullCardItem is selected then existing bitmap will be removed and Area Manager will be disabled
        /// BitmapSildverFront is false then textbox and browse buttons will be disabled
        /// else
        /// activates the controls accordingly
        /// </summary>
        private void UpdateControlsF()
        {
            // Unchecking print silver clears and disables every dependent option, empties the path
            // box and disables the card view. Because the controls are cleared, the values
            // GetPageValuesFront records afterwards are false and empty.
            if (chkPrintSilverFront.IsChecked == false)
            {
                chkFullcardFront.IsChecked = false;
                chkFullcardFront.IsEnabled = false;
                chkBitmapSilverFront.IsChecked = false;
                chkBitmapSilverFront.IsEnabled = false;
                txtBitmapFilePath.Text = "";
                txtBitmapFilePath.IsEnabled = false;
                btnBitmapBrowseFront.IsEnabled = false;
                sliderIntensityFront.IsEnabled = false;
                IntensityFront.IsEnabled = false;

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = false;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
            }
            else
            {
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = true;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
                // Print silver is checked, so full card becomes available. Full card and the
                // bitmap option exclude each other, and full card takes priority.
                chkFullcardFront.IsEnabled = true;
                // When full card is checked, the bitmap option is unchecked and disabled and the
                // path box is emptied. strBitmapFileName itself is not cleared in this branch.
                if (chkFullcardFront.IsChecked == true)
                {
                    chkBitmapSilverFront.IsChecked = false;
                    chkBitmapSilverFront.IsEnabled = false;
                    txtBitmapFilePath.Text = "";
                    txtBitmapFilePath.IsEnabled = false;
                    btnBitmapBrowseFront.IsEnabled = false;
                }
                else
                {
                    // The bitmap option is on, so the path box and browse button are enabled and
                    // the box shows the shared strBitmapFileName. This is how ShowPageFront's
                    // registry value reaches the screen.
                    if (chkBitmapSilverFront.IsChecked == true)
                    {
                        chkBitmapSilverFront.IsEnabled = true;
                        chkFullcardFront.IsEnabled = true;
                        txtBitmapFilePath.IsEnabled = true;
                        txtBitmapFilePath.Text = strBitmapFileName;
                        btnBitmapBrowseFront.IsEnabled = true;
                    }
                    else
                    {
                        // The bitmap option is off, so the shared path is also cleared. A later
                        // Apply therefore sends an empty path for this side.
                        chkBitmapSilverFront.IsEnabled = true;
                        strBitmapFileName = "";
                        txtBitmapFilePath.Text = "";
                        txtBitmapFilePath.IsEnabled = false;
                        btnBitmapBrowseFront.IsEnabled = false;
                    }
                }
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;

                // The intensity controls are enabled only while print silver is checked.
                sliderIntensityFront.IsEnabled = true;
                IntensityFront.IsEnabled = true;
                // Refreshes the card view with the current checkbox states, which ShowPreview
                // writes into pSilverDyeF before handing it over.
                ShowPreview(pSilverDyeF);
            }
        }

        /// <summary>
        /// This Function update the Silverdye Controls according to the option selected
        /// if 
        /// PrintSilverBack is false then Disable all the controls and the Area Manager
        /// FullCardItem is selected then existing bitmap will be removed and Area Manager will be disabled
        /// BitmapSilverBack is false then textbox and browse buttons will be disabled
        /// else
        /// activates the controls accordingly
        /// </summary>
        private void UpdateControlsB()
        {
            // Same rules as UpdateControlsF, applied to the back controls and pSilverDyeB.
            if (chkPrintSilverBack.IsChecked == false)
            {
                chkFullcardBack.IsChecked = false;
                chkFullcardBack.IsEnabled = false;
                chkBitmapSilverBack.IsChecked = false;
                chkBitmapSilverBack.IsEnabled = false;
                txtBitmapFilePathBack.Text = "";
                txtBitmapFilePathBack.IsEnabled = false;
                btnBitmapBrowseBack.IsEnabled = false;
                sliderIntensityBack.IsEnabled = false;
                IntensityBack.IsEnabled = false;

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = false;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
            }
            else
            {
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = true;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
                chkFullcardBack.IsEnabled = true;
                if (chkFullcardBack.IsChecked == true)
                {
                    chkBitmapSilverBack.IsChecked = false;
                    chkBitmapSilverBack.IsEnabled = false;
                    txtBitmapFilePathBack.Text = "";
                    txtBitmapFilePathBack.IsEnabled = false;
                    btnBitmapBrowseBack.IsEnabled = false;
                }
                else
                {
                    if (chkBitmapSilverBack.IsChecked == true)
                    {
                        chkBitmapSilverBack.IsEnabled = true;
                        chkFullcardFront.IsEnabled = true;
                        txtBitmapFilePathBack.IsEnabled = true;
                        txtBitmapFilePathBack.Text = strBitmapFileName;
                        btnBitmapBrowseBack.IsEnabled = true;
                    }
                    else
                    {
                        chkBitmapSilverBack.IsEnabled = true;
                        strBitmapFileName = "";
                        txtBitmapFilePathBack.Text = "";
                        txtBitmapFilePathBack.IsEnabled = false;
                        btnBitmapBrowseBack.IsEnabled = false;
                    }
                }
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;

                sliderIntensityBack.IsEnabled = true;
                IntensityBack.IsEnabled = true;
                ShowPreview(pSilverDyeB);
            }
        }

        /// <summary>
        /// Lets the user pick an image, accepted only if it loads and is 1 or 24 bits per pixel. A
        /// rejected pick clears the shared strBitmapFileName but leaves the path box text as it
        /// was.
        /// </summary>
        private void btnBitmapBrowseFront_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDlg = new OpenFileDialog();

            // The dialog only lists .bmp and .jpg files. The pixel format check below still
            // decides whether a listed file is accepted.
            fileDlg.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            fileDlg.RestoreDirectory = true;

            if (fileDlg.ShowDialog() == true)
            {
                BitmapImage srcImage = new BitmapImage();
                srcImage.BeginInit();
                // PreservePixelFormat keeps the file's own pixel format instead of converting it,
                // so the bits-per-pixel check below sees the format stored in the file.
                srcImage.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                try
                {
                    // Setting UriSource and calling EndInit loads the image. A file that cannot be
                    // decoded throws here, and the catch rejects it.
                    srcImage.UriSource = new Uri(fileDlg.FileName);
                    srcImage.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }


                //Validation of importing a wrong format of BitmapImage
                if (srcImage.Format.BitsPerPixel != 1 && srcImage.Format.BitsPerPixel != 24)
                {
                    // For example, a 32-bit BMP or an 8-bit grayscale JPEG is rejected here, while
                    // a monochrome (1-bit) or 24-bit colour image is accepted.
                    strBitmapFileName = "";
                    MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    strBitmapFileName = fileDlg.FileName;
                    // Setting the text raises TextChanged, which runs UpdateApplyBtnStatusFront
                    // and enables Apply when the new path differs from the snapshot.
                    txtBitmapFilePath.Text = strBitmapFileName;

                    ShowPreview(pSilverDyeF);
                }
            }
        }

        /// <summary>
        /// Same selection and 1 or 24 bits-per-pixel check as the front browse, writing the
        /// accepted path into txtBitmapFilePathBack and the shared strBitmapFileName.
        /// </summary>
        private void btnBitmapBrowseBack_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDlg = new OpenFileDialog();

            fileDlg.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            fileDlg.RestoreDirectory = true;

            if (fileDlg.ShowDialog() == true)
            {
                BitmapImage srcImage = new BitmapImage();
                srcImage.BeginInit();
                srcImage.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                try
                {
                    srcImage.UriSource = new Uri(fileDlg.FileName);
                    srcImage.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                //Validation of importing a wrong format of BitmapImage
                if (srcImage.Format.BitsPerPixel != 1 && srcImage.Format.BitsPerPixel != 24)
                {
                    strBitmapFileName = "";
                    MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    strBitmapFileName = fileDlg.FileName;
                    txtBitmapFilePathBack.Text = strBitmapFileName;

                    ShowPreview(pSilverDyeB);
                }
            }
        }

        /// <summary>
        /// Resets the front controls to print silver on, full card off, bitmap off, no path and
        /// intensity 100. It only changes the controls and the preview; the devmode and printer
        /// stay unchanged until Apply.
        /// </summary>
        private void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
        {
            chkPrintSilverFront.IsChecked = true;
            chkPrintSilverFront.IsEnabled = true;
            chkFullcardFront.IsChecked = false;
            chkFullcardFront.IsEnabled = true;
            chkBitmapSilverFront.IsChecked = false;
            chkBitmapSilverFront.IsEnabled = true;
            txtBitmapFilePath.Text = "";
            strBitmapFileName = "";
            txtBitmapFilePath.IsEnabled = false;
            btnBitmapBrowseFront.IsEnabled = false;
            // The value is 100. The slider clamps it to its Maximum, so with a maximum of 80 the
            // slider ends at 80. Its ValueChanged handler mirrors the value and updates the Apply
            // button.
            sliderIntensityFront.Value = Convert.ToInt32("100");

            // This SilverDye only drives the preview. It is not stored in pSilverDyeF or in the
            // devmode.
            SilverDye pSilver = new SilverDye();
            pSilver.Enable = Convert.ToBoolean(chkPrintSilverFront.IsChecked);
            pSilver.ImageExtraction = Convert.ToBoolean(chkFullcardFront.IsChecked);
            pSilver.EnableBitmap = (chkBitmapSilverFront.IsChecked == true);
            pSilver.Intensity = Convert.ToInt32(sliderIntensityFront.Value.ToString());

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            // ShowPreview overwrites the bitmap and full card fields of pSilver from the
            // checkboxes of the tab given by nSelectedTabIndex before passing it to the card view.
            ShowPreview(pSilver);
            // Called last so the Apply button reflects every reset value. It is enabled when any
            // reset value differs from the snapshot.
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Same reset as the front handler, applied to the back controls and compared with the back
        /// snapshot.
        /// </summary>
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            chkPrintSilverBack.IsChecked = true;
            chkPrintSilverBack.IsEnabled = true;
            chkFullcardBack.IsChecked = false;
            chkFullcardBack.IsEnabled = true;
            chkBitmapSilverBack.IsChecked = false;
            chkBitmapSilverBack.IsEnabled = true;
            txtBitmapFilePathBack.Text = "";
            strBitmapFileName = "";
            txtBitmapFilePathBack.IsEnabled = false;
            btnBitmapBrowseBack.IsEnabled = false;
            sliderIntensityBack.Value = Convert.ToInt32("100");

            SilverDye pSilver = new SilverDye();
            pSilver.Enable = Convert.ToBoolean(chkPrintSilverBack.IsChecked);
            pSilver.ImageExtraction = Convert.ToBoolean(chkFullcardBack.IsChecked);
            pSilver.EnableBitmap = Convert.ToBoolean(chkBitmapSilverBack.IsChecked);
            pSilver.Intensity = Convert.ToInt32(sliderIntensityBack.Value.ToString());


            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = true;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            ShowPreview(pSilver);
            UpdateApplyBtnStatusBack();
        }
        #endregion

        #region -File Utility functions-

        /// <summary>
        /// This function opens the registry file and gets the Silver Bitmap file Name
        /// The file name stored in the registry file has both path of the file and its name.
        /// </summary>
        public bool GetBitmapImagePath(string PrinterName, bool bFront, ref string Filepath)
        {
            // Opening the registry
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Print\\Printers\\" + PrinterName + "\\TELVOTIX_SETTING");

            //If the path not found return false
            if (key == null)
            {
                // With no registry key for this printer, Filepath is left unchanged and false is
                // returned.
                return false;
            }

            //If the path is found, then loop through all the Silver dye key and get the registry values
            string[] valueNames = key.GetValueNames();
            // ToDictionary reads every value name and its data right away, so the key can be
            // closed on the next line. Duplicate names cannot occur within one registry key.
            var values = valueNames.ToDictionary(name => name, key.GetValue);
            // Close the registry
            key.Close();

            //If the registry has values then store it in the Filepath
            object value;
            // The front or back value name is looked up. A missing name leaves value null.
            if (bFront)
            {

                values.TryGetValue(SDFILENAME_FRONT_KEY, out value);
            }
            else
            {
                values.TryGetValue(SDFILENAME_BACK_KEY, out value);

            }
            // Filepath changes only when the value exists. The cast requires string data and
            // throws for any other registry type.
            if (value != null)
            {
                Filepath = (string)value;
            }
            // Returns true whenever the key exists, even if this side's value was not found.
            return true;
        }

        /// <summary>
        /// This function sets the Silver Bitmap file Name
        /// The file name will have both path of the file and its name.
        /// </summary>
        public bool SetBitmapImagePath(string PrinterName, bool bFront, string Filepath)
        {
            // The front or back value name is passed with the path.
            // JaguarInvoke.SetOverlayImagePath does the storing.
            if (bFront)
            {
                JaguarInvoke.SetOverlayImagePath(PrinterName, SDFILENAME_FRONT_KEY, Filepath);
            }
            else
            {
                JaguarInvoke.SetOverlayImagePath(PrinterName, SDFILENAME_BACK_KEY, Filepath);
            }

            // Returns true regardless of what SetOverlayImagePath did.
            return true;
        }
        #endregion

        #region - Preview -
        /// <summary>
        /// This function updates the area Manager with the silver dye control properties 
        /// </summary>
        /// <param name="silver"></param>
        private void ShowPreview(SilverDye silver)
        {
            //Check for Tabcontrol
            if (nSelectedTabIndex == 0)
            {
                // The side is taken from nSelectedTabIndex, not from which SilverDye was passed
                // in. The two fields are then set from that tab's checkboxes before the settings
                // are handed to the card view.
                silver.EnableBitmap = Convert.ToBoolean(chkBitmapSilverFront.IsChecked);
                silver.ImageExtraction = Convert.ToBoolean(chkFullcardFront.IsChecked);
            }
            else
            {
                silver.EnableBitmap = Convert.ToBoolean(chkBitmapSilverBack.IsChecked);
                silver.ImageExtraction = Convert.ToBoolean(chkFullcardBack.IsChecked);
            }
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetSilverDyeSettings = silver;
        }
        #endregion

        #region- Silver Dye Control UI Change -
        /// <summary>
        /// Clicking print silver re-runs the dependent control rules, then compares the result with
        /// the snapshot to set Apply.
        /// </summary>
        private void chkPrintSilverFront_Click(object sender, RoutedEventArgs e)
        {
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        private void chkPrintSilverBack_Click(object sender, RoutedEventArgs e)
        {
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Keeps pSilverDyeF.EnableBitmap in step with the checkbox before UpdateControlsF
        /// refreshes the preview from it.
        /// </summary>
        private void chkBitmapSilverFront_Click(object sender, RoutedEventArgs e)
        {
            if (chkBitmapSilverFront.IsChecked == true)
            {
                pSilverDyeF.EnableBitmap = true;
            }
            else
            {
                pSilverDyeF.EnableBitmap = false;
            }
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        private void chkBitmapSilverBack_Click(object sender, RoutedEventArgs e)
        {
            if (chkBitmapSilverBack.IsChecked == true)
            {
                pSilverDyeB.EnableBitmap = true;
            }
            else
            {
                pSilverDyeB.EnableBitmap = false;
            }
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// If the Bitmap Silver file path changes then update the apply button status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBitmapFilePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Also fires when code changes the path box, such as UpdateControlsF clearing it. The
            // bShowPageFront guard keeps that from affecting Apply while the page is loading.
            UpdateApplyBtnStatusFront();
        }
        private void txtBitmapFilePathBack_TextChanged(object sender, TextChangedEventArgs e)
        {
           UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Loads the newly selected side from the devmode whenever the selected tab changes.
        /// </summary>
        private void tabSilver_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that also bubbles up from selectors inside the
            // tabs. Only events whose source is the tab control itself are handled.
            if (e.Source.GetType() == typeof(TabControl))
            {
                (((TabControl)e.OriginalSource).SelectedItem as TabItem).Focus();
                // Updated before the page is shown, so ShowPreview inside ShowPageFront or
                // ShowPageBack uses the new side's checkboxes.
                nSelectedTabIndex = tabSilver.SelectedIndex;

                if (nSelectedTabIndex == 0)
                {
                    // After a failed apply because of a missing bitmap, the side is not reloaded,
                    // so the user's edits stay on screen.
                    if (bErrMsgF == false)
                    {
                        pSilverDyeF = ((MainWindow)Application.Current.MainWindow).m_Devmode.FrontSilverDye;
                        ShowPageFront();
                    }
                }
                else
                {
                    if (bErrMsgB == false)
                    {
                        pSilverDyeB = ((MainWindow)Application.Current.MainWindow).m_Devmode.BackSilverDye;
                        ShowPageBack();
                    }
                }
            }
        }

        /// <summary>
        /// Prompts to apply pending edits on the side given by nIndex (0 is front). Returns false
        /// only when the apply stopped because the bitmap option was on with no file chosen.
        /// </summary>
        public bool NotifyChanges(int nIndex)
        {
            bool bNotifyChanges = true;
            // Both error flags are reset first, so after the call they only reflect the apply
            // attempted here.
            bErrMsgF = false;
            bErrMsgB = false;
            if (nIndex == 0)
            {
                // A pending change is detected through the Apply button's enabled state, which the
                // UpdateApplyBtnStatus methods maintain.
                if (btnApplyFront.IsEnabled == true)
                {
                    txtBitmapFilePath.Focus();
                    IntensityFront.Focus();
                    if (MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                    {

                        // Runs the same apply as the button. Its intensity range rejection does
                        // not set bErrMsgF, so that case still returns true.
                        btnApplyFront_Click(this, null);
                        if (bErrMsgF == true)
                        {
                            bNotifyChanges = false;
                        }
                    }
                    else
                    {
                        // When the user declines, the edits are dropped. Outside a tab switch,
                        // Fill_SilverDye reloads both sides from the devmode. During a switch,
                        // tabSilver_SelectionChanged reloads the selected side instead.
                        btnApplyFront.IsEnabled = false;
                        if (bTabChange == false)
                        {
                            Fill_SilverDye();
                        }
                    }
                }
            }
            else
            {
                if (btnApplyBack.IsEnabled == true)
                {
                    txtBitmapFilePathBack.Focus();
                    IntensityBack.Focus();
                    if (MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                    {
                        btnApplyBack_Click(this, null);
                        if (bErrMsgB == true)
                        {
                            bNotifyChanges = false;
                        }
                    }
                    else
                    {
                        btnApplyBack.IsEnabled = false;
                        if (bTabChange == false)
                        {
                            Fill_SilverDye();
                        }
                    }
                }
            }
            // True when there was nothing pending, the user declined, or the apply did not stop on
            // a missing bitmap.
            return bNotifyChanges;
        }

        /// <summary>
        /// Set only while Items_CurrentChanging runs, so that NotifyChanges does not call
        /// Fill_SilverDye while a tab switch is in progress.
        /// </summary>
        public bool bTabChange = false;

        private void Items_CurrentChanging(object sender, CurrentChangingEventArgs e)
        {
            // During CurrentChanging, CurrentItem is still the tab being left, so despite the
            // variable's name this is the side whose pending edits are checked.
            TabItem newItem  = (sender as System.ComponentModel.ICollectionView).CurrentItem as TabItem;
            if (newItem == null) return;
            bTabChange = true;
            // The tab is identified by its header text compared with the IDS_FRONT1 resource
            // string. Any other header is treated as the back side.
            if (newItem.Header.ToString() == ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_FRONT1"))
            {
                NotifyChanges(0);
                if (bErrMsgF == true)
                {
                    // The missing-bitmap apply failed, so the switch is cancelled and the tab
                    // being left is selected again.
                    e.Cancel = true;
                    tabSilver.SelectedItem = newItem;
                    // Focus is restored after the current event finishes, once the cancelled
                    // change has settled.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        (tabSilver.Items[0] as TabItem).Focus();
                        this.UpdateLayout();
                    }));
                }

            }
            else
            {
                NotifyChanges(1);
                if (bErrMsgB == true)
                {
                    e.Cancel = true;
                    tabSilver.SelectedItem = newItem;

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        (tabSilver.Items[1] as TabItem).Focus();
                        this.UpdateLayout();
                    }));
                }
            }
            // Cleared on every path that gets past the null check, so later NotifyChanges calls
            // made outside a tab switch reload through Fill_SilverDye again.
            bTabChange = false;
        }

        #endregion

        /// <summary>
        /// Keeps pSilverDyeF.ImageExtraction in step with the full card checkbox, then reapplies
        /// the exclusion with the bitmap option and refreshes Apply.
        /// </summary>
        private void chkFullcardFront_Click(object sender, RoutedEventArgs e)
        {
            if (chkFullcardFront.IsChecked == true)
            {
                pSilverDyeF.ImageExtraction = true;
            }
            else
            {
                pSilverDyeF.ImageExtraction = false;
            }

            UpdateControlsF();
            UpdateApplyBtnStatusFront();

        }

        private void chkFullcardBack_Click(object sender, RoutedEventArgs e)
        {

            if (chkFullcardBack.IsChecked == true)
            {
                pSilverDyeB.ImageExtraction = true;
            }
            else
            {
                pSilverDyeB.ImageExtraction = false;
            }

            UpdateControlsB();
            UpdateApplyBtnStatusBack();

        }
        /// <summary>
        /// The slider and IntensityFront mirror each other. A ValueChanged event only fires when
        /// the value actually changes, so the copy back from IntensityFront_ValueChanged stops
        /// after one round.
        /// </summary>
        private void sliderIntensityFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider Sld = sender as Slider;
            double value = Sld.Value;
            IntensityFront.Value = value;
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Only copies the value. The Apply button is then updated by the slider's own ValueChanged
        /// handler, which fires if the copied value changes the slider.
        /// </summary>
        private void IntensityFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider Sld = sender as Slider;
            double value = Sld.Value;
            sliderIntensityFront.Value = value;
        }

        /// <summary>
        /// Same mirroring for the back intensity controls, updating the back Apply button.
        /// </summary>
        private void sliderIntensityBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider Sld = sender as Slider;
            double value = Sld.Value;
            IntensityBack.Value = value;
            UpdateApplyBtnStatusBack();
        }

        private void IntensityBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider Sld = sender as Slider;
            double value = Sld.Value;
            sliderIntensityBack.Value = value;
        }



    }
}
