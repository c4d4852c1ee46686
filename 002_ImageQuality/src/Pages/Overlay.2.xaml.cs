/*
 * Edits overlay panel settings for the card's front and back sides in two tabs, working on
 * whichever of two panel slots the main window marks active. Fill_Overlay reads intensity limits
 * from the printer's config XML, takes the active slot's front and back ZMOverlay from the main
 * window's devmode, enables tabs by the configured side and fills the first tab shown. Control
 * events store each change in the active overlay, rerun the enabling rules, redraw the card
 * preview and compare the controls with a snapshot to toggle Apply. Apply stores the overlay,
 * sends the intensity and saves the devmode; leaving a tab with pending edits prompts first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using XMLParser;
using Microsoft.Win32;
using ImageQuality.Communication;
using System.Text;
using ImageQuality.Properties;

namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for Overlay.xaml
    /// </summary>
    public partial class Overlay : System.Windows.Controls.Page
    {
        /// <summary>
        /// Registry value names that hold the overlay bitmap path, one per side and panel slot: the
        /// OP names serve slot 1 and the OP2 names serve slot 2. GetOverlayImagePath reads them and
        /// SetOverlayImagePath passes them to the native setter, and both pick the name from bFront
        /// and bOverlayPanel1.
        /// </summary>
        private const string OPFILENAME_FRONT_KEY = "OPFileNameFront";
        private const string OP2FILENAME_FRONT_KEY = "OP2FileNameFront";
        private const string OPFILENAME_BACK_KEY = "OPFileNameBack";
        private const string OP2FILENAME_BACK_KEY = "OP2FileNameBack";

        /// <summary>
        /// Front and back overlays for panel slot 1. When slot 1 is active, Fill_Overlay sets them
        /// to the main window's devmode overlays, and the apply handlers store each newly built
        /// overlay both here and back into the devmode.
        /// </summary>
        public ZMOverlay pOverlayF1;
        public ZMOverlay pOverlayB1;

        /// <summary>
        /// Front and back overlays for panel slot 2, used in place of the slot 1 pair whenever
        /// bOverlayPanel1 is false. Fill_Overlay gives the inactive pair fresh empty ZMOverlay
        /// objects.
        /// </summary>
        public ZMOverlay pOverlayF2;
        public ZMOverlay pOverlayB2;

        /// <summary>
        /// Selects which slot pair every handler reads and writes. Fill_Overlay copies it from the
        /// main window's m_bOverlayPanel1, so it changes only when the page is refilled.
        /// </summary>
        bool bOverlayPanel1 = true;
        DevModeParser devParser = new DevModeParser();

        /// <summary>
        /// Snapshots of the control values last shown or applied. UpdateApplyBtnStatusFront and
        /// UpdateApplyBtnStatusBack compare the live controls with them to decide whether Apply is
        /// enabled, and GetPageValuesFront and GetPageValuesBack refresh them.
        /// </summary>
        private OverlayControls PageControlFront;
        private OverlayControls PageControlBack;
        /// <summary>
        /// Held false while ShowPageFront or ShowPageBack fills the controls. The change events
        /// that this filling raises then leave the Apply buttons alone until the new snapshot has
        /// been taken.
        /// </summary>
        private bool bShowPageFront = false;
        private bool bShowPageBack = false;
        /// <summary>
        /// Path of the chosen overlay bitmap. One field serves both tabs: the browse handlers and
        /// GetOverlayImagePath set it, and the no-bitmap branch of UpdateControlsF or
        /// UpdateControlsB clears it.
        /// </summary>
        public string strBitmapFileName = "";

        /// <summary>
        /// Index of the selected tab, 0 for front and 1 for back. ShowPreview reads it to decide
        /// which tab's controls it copies into the overlay it is given.
        /// </summary>
        public int nSelectedTabIndex = 0;
        /// <summary>
        /// Multiplier from canvas coordinates to the coordinates stored in an overlay area. It is
        /// read once from the main window in the constructor and used by both apply handlers.
        /// </summary>
        int m_nCardRatio = 0;

        /// <summary>
        /// Set by an apply handler when the bitmap option is ticked but no file has been chosen,
        /// and cleared at the start of NotifyChanges. While true, Items_CurrentChanging cancels the
        /// tab switch and tabOverlay_SelectionChanged does not reload that side.
        /// </summary>
        bool bErrMsgF = false;
        bool bErrMsgB = false;
        /// <summary>
        /// True only while Items_CurrentChanging runs, so that discarding edits in NotifyChanges
        /// does not rerun Fill_Overlay in the middle of a tab switch.
        /// </summary>
        public bool bTabChange = false;

        /// <summary>
        /// Printer configuration parsed by GetIntensityValues. Its overlay min, max and val bound
        /// both intensity sliders, and the apply handlers write val back to the printer.
        /// </summary>
        ZMConfiguration oConfig = new ZMConfiguration();

        /// <summary>
        /// Reads the card ratio from the main window, so the main window must already exist when
        /// this page is built. InitializeComponent has to run before InitializeControls, because
        /// the combo boxes it fills are created by it.
        /// </summary>
        public Overlay()
        {
            InitializeComponent();
            InitializeControls();
            m_nCardRatio = (Application.Current.MainWindow as MainWindow).CardRatio;
            // CurrentChanging on the tab items fires before the selected tab actually changes,
            // which lets Items_CurrentChanging prompt about pending edits and, if needed, veto the
            // switch.
            tabOverlay.Items.CurrentChanging += new CurrentChangingEventHandler(Items_CurrentChanging);
        }

        /// <summary>
        /// Fills both Location combo boxes with the same five entries. Their order fixes the
        /// indexes the rest of the page tests: 0 IDS_FULLCARD, 1 IDS_DEFINED_AREA, 2
        /// IDS_UNDEFINED_AREA, 3 IDS_SMARTCARD, 4 IDS_MAGSTRIPE.
        /// </summary>
        private void InitializeControls()
        {
            cmbLocationFront.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_FULLCARD"));
            cmbLocationFront.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_DEFINED_AREA"));
            cmbLocationFront.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_UNDEFINED_AREA"));
            cmbLocationFront.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_SMARTCARD"));
            cmbLocationFront.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_MAGSTRIPE"));

            cmbLocationBack.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_FULLCARD"));
            cmbLocationBack.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_DEFINED_AREA"));
            cmbLocationBack.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_UNDEFINED_AREA"));
            cmbLocationBack.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_SMARTCARD"));
            cmbLocationBack.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_MAGSTRIPE"));
        }

        /// <summary>
        /// This function retrieves the default values of Intensity slider from config.xml
        /// </summary>
        private void GetIntensityValues()
        {
            // The builder's capacity matches the 70240 length passed to GetXML, which fills it
            // with the printer's configuration XML for the "Get Config" request.
            StringBuilder strBuilder = new StringBuilder(70240);
            string strXMLConfig = "";
            string strErr = "";
            SetPrinterID pID = new SetPrinterID();

            ConfigXMLParser obj = new ConfigXMLParser();

            try
            {
                JaguarInvoke.GetXML((Application.Current as App).PrinterName, "Get Config", strBuilder, 70240);
                strXMLConfig = strBuilder.ToString();
                App.OutputDebugString(strXMLConfig);
                // ParseConfiguration fills the shared oConfig in place, so later calls to
                // ShowPageFront, ShowPageBack and the apply handlers all see these limits and this
                // value. An exception anywhere in this block ends the method silently, keeping
                // whatever ranges were set before it.
                obj.ParseConfiguration(ref oConfig, ref strXMLConfig, ref strErr);

                // The slider and IntensityFront receive one range and one start value, so the two
                // ValueChanged handlers that mirror them stay on the same number. For example min
                // 0, max 100 and val 60 put both at 60.
                sliderIntensityFront.Minimum = oConfig.imagingParam.userPowerAdjustments.overlay.min;
                sliderIntensityFront.Maximum = oConfig.imagingParam.userPowerAdjustments.overlay.max;
                sliderIntensityFront.Value = oConfig.imagingParam.userPowerAdjustments.overlay.val;
                IntensityFront.Minimum = oConfig.imagingParam.userPowerAdjustments.overlay.min;
                IntensityFront.Maximum = oConfig.imagingParam.userPowerAdjustments.overlay.max;
                IntensityFront.Value = oConfig.imagingParam.userPowerAdjustments.overlay.val;

                // The back tab gets the same limits and value; the configuration holds one overlay
                // intensity, so both tabs edit the same val.
                sliderIntensityBack.Minimum = oConfig.imagingParam.userPowerAdjustments.overlay.min;
                sliderIntensityBack.Maximum = oConfig.imagingParam.userPowerAdjustments.overlay.max;
                sliderIntensityBack.Value = oConfig.imagingParam.userPowerAdjustments.overlay.val;
                IntensityBack.Minimum = oConfig.imagingParam.userPowerAdjustments.overlay.min;
                IntensityBack.Maximum = oConfig.imagingParam.userPowerAdjustments.overlay.max;
                IntensityBack.Value = oConfig.imagingParam.userPowerAdjustments.overlay.val;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// This method gets all the input values on the Panel and populates the Page class
        /// </summary>
        public void GetPageValuesFront()
        {
            // The casts from bool? take each checkbox as true or false. Whatever is read here
            // becomes the baseline UpdateApplyBtnStatusFront compares against, so these values
            // count as unchanged until the controls move away from them.
            PageControlFront.PrintOverlayPanel = (bool)chkPrintOverlayFront.IsChecked;
            PageControlFront.BitmapOn = (bool)chkBitmapOverlayFront.IsChecked;
            PageControlFront.BitmapPath = txtBitmapFilePath.Text;
            PageControlFront.Rotate180 = (bool)chkRotate180Front.IsChecked;
            PageControlFront.Invert = (bool)chkInvertFront.IsChecked;
            PageControlFront.Location = cmbLocationFront.SelectedIndex;
            PageControlFront.Intensity = (int)sliderIntensityFront.Value;
            //added the code to get the Area values (first time the values are set only on Action)
            PageControlFront.Area = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea;
            // The area and its unit come from the shared card view rather than from a control on
            // this tab, so the baseline records whatever area is drawn when the method is called.
            PageControlFront.AreaUnit = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits;
        }

        /// <summary>
        /// Back-tab counterpart of GetPageValuesFront. The area and unit are read from the same
        /// CardCtrlViewFront card view that ShowPageBack fills, since one card view serves both
        /// sides.
        /// </summary>
        public void GetPageValuesBack()
        {
            PageControlBack.PrintOverlayPanel = (bool)chkPrintOverlayBack.IsChecked;
            PageControlBack.BitmapOn = (bool)chkBitmapOverlayBack.IsChecked;
            PageControlBack.BitmapPath = txtBitmapFilePathBack.Text;
            PageControlBack.Rotate180 = (bool)chkRotate180Back.IsChecked;
            PageControlBack.Invert = (bool)chkInvertBack.IsChecked;
            PageControlBack.Location = cmbLocationBack.SelectedIndex;
            PageControlBack.Intensity = (int)sliderIntensityBack.Value;
            //added the code to get the Area values (first time the values are set only on Action)
            PageControlBack.Area = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea;
            PageControlBack.AreaUnit = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits;
        }

        /// <summary>
        /// Enables Apply when any front control differs from the PageControlFront snapshot and
        /// disables it when none does, so undoing an edit by hand turns Apply off again. Example:
        /// snapshot Intensity 60, slider moved to 75 enables it; moved back to 60 with nothing else
        /// changed disables it.
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {
            bool flag = false;

            // While ShowPageFront is still filling the controls the snapshot is out of date, so
            // the button is left as it is.
            if(bShowPageFront == false)
                return;

             if (PageControlFront.PrintOverlayPanel != (bool)chkPrintOverlayFront.IsChecked)
                    flag = true;
            if (PageControlFront.BitmapOn != (bool)chkBitmapOverlayFront.IsChecked)
                flag = true;
            if (PageControlFront.BitmapPath != txtBitmapFilePath.Text)
                flag = true;
            if (PageControlFront.Rotate180 != (bool)chkRotate180Front.IsChecked)
                flag = true;
            if (PageControlFront.Invert != (bool)chkInvertFront.IsChecked)
                flag = true;
            if (PageControlFront.Location != cmbLocationFront.SelectedIndex)
                flag = true;
            // The slider value is truncated to int for this test, as GetPageValuesFront did when
            // storing it, so a slider at 60.7 compares equal to a stored 60.
            if (PageControlFront.Intensity != (int)sliderIntensityFront.Value)
                flag = true;
            // The area test compares with the slot 1 front overlay's area, and the unit test reads
            // the card view's current unit.
            if (!PageControlFront.Area.Equals(pOverlayF1.Area))// add condition for Area also
                flag = true;
            if (PageControlFront.AreaUnit != (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits)// add condition for Area also
                flag = true;

            btnApplyFront.IsEnabled = flag;
        }

        /// <summary>
        /// Back-tab counterpart of UpdateApplyBtnStatusFront, comparing against PageControlBack and
        /// the slot 1 back overlay's area, and skipped while ShowPageBack is filling the controls.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            bool flag = false;

            if (bShowPageBack == false)
                return;

            if (PageControlBack.PrintOverlayPanel != (bool)chkPrintOverlayBack.IsChecked)
                flag = true;
            if (PageControlBack.BitmapOn != (bool)chkBitmapOverlayBack.IsChecked)
                flag = true;
            if (PageControlBack.BitmapPath != txtBitmapFilePathBack.Text)
                flag = true;
            if (PageControlBack.Rotate180 != (bool)chkRotate180Back.IsChecked)
                flag = true;
            if (PageControlBack.Invert != (bool)chkInvertBack.IsChecked)
                flag = true;
            if (PageControlBack.Location != cmbLocationBack.SelectedIndex)
                flag = true;
            if (PageControlBack.Intensity != (int)sliderIntensityBack.Value)
                flag = true;
            if (!PageControlBack.Area.Equals(pOverlayB1.Area))// add condition for Area also
                flag = true;
            if (PageControlBack.AreaUnit != (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits)// add condition for Area also
                flag = true;

            btnApplyBack.IsEnabled = flag;
        }

        /// <summary>
        /// Reloads the whole page from the printer and the main window. Intensity limits are
        /// fetched first so that ShowPageFront or ShowPageBack later set the slider inside them;
        /// both snapshots are taken and both Apply buttons cleared before any overlay is loaded.
        /// </summary>
        public void Fill_Overlay()
        {
            App.OutputDebugString("ImageQuality - Overlay - Fill_Overlay -Enter");
            GetIntensityValues();
            GetPageValuesFront();
            GetPageValuesBack();
            
            btnApplyFront.IsEnabled = false;
            btnApplyBack.IsEnabled = false;

            // All four slots start as new empty overlays; only the active slot's pair is then
            // replaced by the main window's devmode overlays, so the inactive pair holds defaults.
            pOverlayF1 = new ZMOverlay();
            pOverlayB1 = new ZMOverlay();

            pOverlayF2 = new ZMOverlay();
            pOverlayB2 = new ZMOverlay();

            // The slot choice is taken from the main window on every refill, so every handler
            // after this call works on the pair selected here.
            bOverlayPanel1 = (Application.Current.MainWindow as MainWindow).m_bOverlayPanel1;

            if (bOverlayPanel1 == true)
            {
                pOverlayF1 = (Application.Current.MainWindow as MainWindow).m_Devmode.frontOverlay1;
                pOverlayB1 = (Application.Current.MainWindow as MainWindow).m_Devmode.backOverlay1;
            }
            else
            {
                pOverlayF2 = (Application.Current.MainWindow as MainWindow).m_Devmode.frontOverlay2;
                pOverlayB2 = (Application.Current.MainWindow as MainWindow).m_Devmode.backOverlay2;
            }
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            // Tab 0 is the front tab and tab 1 the back tab; the side setting decides which of
            // them are enabled and which one is shown first.
            System.Windows.Controls.TabItem tabItemFront = tabOverlay.Items.GetItemAt(0) as System.Windows.Controls.TabItem;
            System.Windows.Controls.TabItem tabItemBack = tabOverlay.Items.GetItemAt(1) as System.Windows.Controls.TabItem;

            // ZMOS_NONE disables both tabs and loads neither page. ZMOS_FRONT and ZMOS_DUPLEX open
            // on the front tab, ZMOS_BACK on the back tab, and only the opened tab is filled here.
            switch ((Application.Current.MainWindow as MainWindow).OverlayPanel)
            {
                case OptimizationSide.ZMOS_NONE:
                    tabItemFront.IsEnabled = false;
                    tabItemBack.IsEnabled = false;
                    break;

                case OptimizationSide.ZMOS_FRONT:
                    tabItemFront.IsEnabled = true;
                    tabItemBack.IsEnabled = false;
                    tabOverlay.SelectedIndex = 0;
                    ShowPageFront();
                    break;

                case OptimizationSide.ZMOS_BACK:
                    tabItemFront.IsEnabled = false;
                    tabItemBack.IsEnabled = true;
                    tabOverlay.SelectedIndex = 1;
                    ShowPageBack();
                    break;

                case OptimizationSide.ZMOS_DUPLEX:
                    tabItemFront.IsEnabled = true;
                    tabItemBack.IsEnabled = true;
                    tabOverlay.SelectedIndex = 0;
                    ShowPageFront();
                    break;
            }

            App.OutputDebugString("ImageQuality - Overlay - Fill_Overlay -Exit");
        }

        /// <summary>
        /// Applies the front tab in this order: reject a ticked bitmap option with no file, store
        /// the bitmap path, build a ZMOverlay from the controls and the drawn area, put it into the
        /// active slot and the devmode, check intensity against the configured limits, send the
        /// intensity to the printer, save the devmode XML, then re-snapshot the tab and disable
        /// Apply.
        /// </summary>
        private void btnApplyFront_Click(object sender, RoutedEventArgs e)
        {
            string strXMLConfig = "";
            string strComposeErr = "";
            string strErr;

            //Picks the file path of the image as whole and call Function SetOverlayImagePath
            if ((chkBitmapOverlayFront.IsChecked == true) && (strBitmapFileName == ""))
            {
                // Only this missing-bitmap case sets bErrMsgF, which NotifyChanges and
                // Items_CurrentChanging read to keep the user on the front tab. Nothing has been
                // stored yet when it returns.
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP_OVERLAY"),
                                                (Application.Current as App).PrinterName,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Hand);

                bErrMsgF = true;

                return;
            }

            // The path is stored under the slot's front value name before any later check, so it
            // is kept even if the intensity check below returns early. With printing on and the
            // bitmap option off, UpdateControlsF has already emptied strBitmapFileName, so an
            // empty path is stored.
            SetOverlayImagePath((Application.Current as App).PrinterFullname, true, strBitmapFileName);

            // A fresh overlay is filled from the controls rather than editing the slot's existing
            // one, so every field reflects the tab as it stands now.
            ZMOverlay overlay = new ZMOverlay();

            overlay.PrintOverlayPanel = Convert.ToBoolean(chkPrintOverlayFront.IsChecked);
            overlay.EnableBitmap = Convert.ToBoolean(chkBitmapOverlayFront.IsChecked);
            overlay.Location = cmbLocationFront.SelectedIndex;
            overlay.Rotate180 = Convert.ToBoolean(chkRotate180Front.IsChecked);
            overlay.Invert = Convert.ToBoolean(chkInvertFront.IsChecked);

            // A bitmap overlay carries no area, so all four edges are zero. Otherwise the area
            // comes from the rectangles drawn on the card view's canvas.
            if (chkBitmapOverlayFront.IsChecked == true)
            {
                overlay.Area.left = 0.0f;
                overlay.Area.top = 0.0f;
                overlay.Area.bottom = 0.0f;
                overlay.Area.right = 0.0f;
            }
            else
            {
                Canvas areaCanvas = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas;

                // Each rectangle overwrites the whole area, so with several rectangles the last
                // one enumerated wins. With none, the loop does nothing and the area stays as the
                // new ZMOverlay was built.
                IEnumerable<Rectangle> recs = areaCanvas.Children.OfType<Rectangle>();

                foreach (Rectangle r in recs)
                {
                    RECTF rectf = new RECTF();
                    // When dmOrientation is 1 the canvas rectangle is scaled and then turned a
                    // quarter turn into card coordinates: x comes from the scaled top and bottom,
                    // y from the scaled canvas width minus right and left. Example with ratio 2,
                    // canvas width 200 and a rectangle at left 10, top 20, size 30 by 40: scaled
                    // edges are left 20, top 40, right 80, bottom 120, giving area left 40, top
                    // 320, right 120, bottom 380.
                    if ((Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)
                    {
                        rectf.left = ((float)Canvas.GetLeft(r) * m_nCardRatio);
                        rectf.top = ((float)Canvas.GetTop(r) * m_nCardRatio);
                        rectf.right = (float)(rectf.left + (r.Width * m_nCardRatio));
                        rectf.bottom = (float)(rectf.top + (r.Height * m_nCardRatio));

                        overlay.Area.left = rectf.top;
                        overlay.Area.top = (float)(areaCanvas.ActualWidth * m_nCardRatio - rectf.right);
                        overlay.Area.right = rectf.bottom;
                        overlay.Area.bottom = (float)(areaCanvas.ActualWidth * m_nCardRatio - rectf.left);
                        // With Rotate 180 ticked, the drawn rectangle is discarded and the area
                        // already held in the active panel's front overlay is kept. ShowPreview turns
                        // area editing off in that state, so the canvas is not the source then.
                        if (chkRotate180Front.IsChecked == true)
                        {
                            overlay.Area = (bOverlayPanel1 == true) ? pOverlayF1.Area : pOverlayF2.Area;
                        }
                    }
                    else
                    {
                        // For any other orientation the rectangle is only scaled: the same example
                        // gives left 20, top 40, right 80, bottom 120.
                        overlay.Area.left = ((float)Canvas.GetLeft(r) * m_nCardRatio);
                        overlay.Area.top = ((float)Canvas.GetTop(r) * m_nCardRatio);
                        overlay.Area.right = (float)(overlay.Area.left + (r.Width * m_nCardRatio));
                        overlay.Area.bottom = (float)(overlay.Area.top + (r.Height * m_nCardRatio));
                        if (chkRotate180Front.IsChecked == true)
                        {
                            overlay.Area = (bOverlayPanel1 == true) ? pOverlayF1.Area : pOverlayF2.Area;
                        }
                    }
                }
            }
            // The unit is stored with the area; ShowPageFront later puts it back into the card
            // view's unit combo.
            overlay.Unit = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits;

            // The new overlay replaces the active slot's field and the matching devmode entry,
            // which SaveDevmodeXML writes out further down.
            if (bOverlayPanel1 == true)
            {
                pOverlayF1 = overlay;
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontOverlay1 = pOverlayF1;
            }
            else
            {
                pOverlayF2 = overlay;
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontOverlay2 = pOverlayF2;
            }

            // Intensity must lie within the configured overlay min and max. An out-of-range value
            // shows the formatted limits and returns; the overlay and bitmap path are already
            // stored by then, but the printer config, the devmode file, the snapshot and the Apply
            // button stay unchanged, and bErrMsgF stays false.
            if(sliderIntensityFront.Value < oConfig.imagingParam.userPowerAdjustments.overlay.min || sliderIntensityFront.Value > oConfig.imagingParam.userPowerAdjustments.overlay.max)
            {
                strErr = string.Format(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_INTENSITY_VALUES"), oConfig.imagingParam.userPowerAdjustments.overlay.min, oConfig.imagingParam.userPowerAdjustments.overlay.max);
                System.Windows.MessageBox.Show(strErr, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);

                return;
            }

            // The single overlay intensity in the config takes the front slider's value, truncated
            // to int, before the writer composes the TYPE_USERPOWER XML from the whole oConfig.
            oConfig.imagingParam.userPowerAdjustments.overlay.val = (int)sliderIntensityFront.Value;

            ConfigXMLWriter obj1 = new ConfigXMLWriter(false);

            obj1.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.TYPE_USERPOWER, ref strXMLConfig, ref strComposeErr);

            JaguarInvoke.OutputDebugString(strXMLConfig);

            // SetXML returning 1 counts as success, and only then is the devmode saved to a file
            // under the all-users profile named from the printer's full name, serial number and IP
            // address joined by underscores.
            if (JaguarInvoke.SetXML((Application.Current as App).PrinterName, "Set Config", strXMLConfig, strXMLConfig.Length) == 1)
            {
                DevModeParser devParser = new DevModeParser();
                String FileName = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\CYBEREL Printer Drivers\\Config\\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";

                // SaveDevmodeXML takes the main window's devmode by ref and reports success with
                // true; each outcome gets its own message box.
                if (devParser.SaveDevmodeXML(FileName, ref (Application.Current.MainWindow as MainWindow).m_Devmode) == true)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"),
                                                   (Application.Current as App).PrinterName,
                                                   MessageBoxButton.OK,
                                                   MessageBoxImage.Asterisk);
                }
                else
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"),
                                                   (Application.Current as App).PrinterName,
                                                   MessageBoxButton.OK,
                                                   MessageBoxImage.Hand);
                }
            }
            else
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"),
                                                (Application.Current as App).PrinterName,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Hand);
            }

            (Application.Current as App).ApplySettings();
            // These steps run after every outcome of the send and the save, failures included: the
            // app applies its settings, the current controls become the new baseline, and Apply
            // turns off.
            GetPageValuesFront();
            btnApplyFront.IsEnabled = false;
        }

        /// <summary>
        /// Back-tab counterpart of btnApplyFront_Click, with the same order of checks and writes,
        /// using the back controls, the back value names and the slot's back overlay, and setting
        /// bErrMsgB on a missing bitmap. It reads the same shared strBitmapFileName as the front
        /// tab.
        /// </summary>
        private void btnApplyBack_Click(object sender, RoutedEventArgs e)
        {
            string strXMLConfig = "";
            string strComposeErr = "";
            string strErr;

            //Picks the file path of the image as whole and call Function SetOverlayImagePath
            if ((chkBitmapOverlayBack.IsChecked == true) && (strBitmapFileName == ""))
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP_OVERLAY"),
                                                (Application.Current as App).PrinterName,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Hand);

                bErrMsgB = true;

                return;
            }

            // As on the front tab, the bitmap path is stored before the overlay is built and
            // before the intensity check.
            SetOverlayImagePath((Application.Current as App).PrinterFullname, false, strBitmapFileName);

            ZMOverlay overlay = new ZMOverlay();

            overlay.PrintOverlayPanel = Convert.ToBoolean(chkPrintOverlayBack.IsChecked);
            overlay.EnableBitmap = Convert.ToBoolean(chkBitmapOverlayBack.IsChecked);
            overlay.Location = cmbLocationBack.SelectedIndex;
            overlay.Rotate180 = Convert.ToBoolean(chkRotate180Back.IsChecked);
            overlay.Invert = Convert.ToBoolean(chkInvertBack.IsChecked);

            if (chkBitmapOverlayBack.IsChecked == true)
            {
                overlay.Area.left = 0.0f;
                overlay.Area.top = 0.0f;
                overlay.Area.bottom = 0.0f;
                overlay.Area.right = 0.0f;
            }
            else
            {
                Canvas areaCanvas = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas;

                IEnumerable<Rectangle> recs = areaCanvas.Children.OfType<Rectangle>();

                foreach (Rectangle r in recs)
                {
                    RECTF rectf = new RECTF();
                    // Same quarter-turn mapping as the front handler: with ratio 2, canvas width
                    // 200 and a 30 by 40 rectangle at 10, 20 the area is left 40, top 320, right
                    // 120, bottom 380.
                    if ((Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)
                    {
                        rectf.left = ((float)Canvas.GetLeft(r) * m_nCardRatio);
                        rectf.top = ((float)Canvas.GetTop(r) * m_nCardRatio);
                        rectf.right = (float)(rectf.left + (r.Width * m_nCardRatio));
                        rectf.bottom = (float)(rectf.top + (r.Height * m_nCardRatio));

                        overlay.Area.left = rectf.top;
                        overlay.Area.top = (float)(areaCanvas.ActualWidth * m_nCardRatio - rectf.right);
                        overlay.Area.right = rectf.bottom;
                        overlay.Area.bottom = (float)(areaCanvas.ActualWidth * m_nCardRatio - rectf.left);
                        // With Rotate 180 ticked, the drawn rectangle is discarded and the area
                        // held in the active panel's back overlay is kept.
                        if (chkRotate180Back.IsChecked == true)
                        {
                            overlay.Area = (bOverlayPanel1 == true) ? pOverlayB1.Area : pOverlayB2.Area;
                        }
                    }
                    else
                    {
                        overlay.Area.left = ((float)Canvas.GetLeft(r) * m_nCardRatio);
                        overlay.Area.top = ((float)Canvas.GetTop(r) * m_nCardRatio);
                        overlay.Area.right = (float)(overlay.Area.left + (r.Width * m_nCardRatio));
                        overlay.Area.bottom = (float)(overlay.Area.top + (r.Height * m_nCardRatio));
                        if (chkRotate180Back.IsChecked == true)
                        {
                            overlay.Area = (bOverlayPanel1 == true) ? pOverlayB1.Area : pOverlayB2.Area;
                        }
                    }
                }
            }
            overlay.Unit = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits;

            // The new overlay replaces the active slot's back field and the matching devmode
            // entry.
            if (bOverlayPanel1 == true)
            {
                pOverlayB1 = overlay;
                (Application.Current.MainWindow as MainWindow).m_Devmode.backOverlay1 = pOverlayB1;
            }
            else
            {
                pOverlayB2 = overlay;
                (Application.Current.MainWindow as MainWindow).m_Devmode.backOverlay2 = pOverlayB2;
            }

            // Same range rule as the front tab: an out-of-range intensity returns after the
            // overlay is stored but before anything is sent or saved.
            if (sliderIntensityBack.Value < oConfig.imagingParam.userPowerAdjustments.overlay.min || sliderIntensityBack.Value > oConfig.imagingParam.userPowerAdjustments.overlay.max)
            {
                strErr = string.Format(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_INTENSITY_VALUES"),
                                            oConfig.imagingParam.userPowerAdjustments.overlay.min, oConfig.imagingParam.userPowerAdjustments.overlay.max);
                System.Windows.MessageBox.Show(strErr, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);

                return;
            }

            // Front and back sliders share one config value, so applying the back tab overwrites
            // whatever the front tab last applied.
            oConfig.imagingParam.userPowerAdjustments.overlay.val = (int)sliderIntensityBack.Value;

            ConfigXMLWriter obj1 = new ConfigXMLWriter(false);

            obj1.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.TYPE_USERPOWER, ref strXMLConfig, ref strComposeErr);
            JaguarInvoke.OutputDebugString(strXMLConfig);

            // Same success test and file naming as the front handler.
            if (JaguarInvoke.SetXML((Application.Current as App).PrinterName, "Set Config", strXMLConfig, strXMLConfig.Length) == 1)
            {
                DevModeParser devParser = new DevModeParser();
                String FileName = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\CYBEREL Printer Drivers\\Config\\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";

                if (devParser.SaveDevmodeXML(FileName, ref (Application.Current.MainWindow as MainWindow).m_Devmode) == true)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"),
                                                   (Application.Current as App).PrinterName,
                                                   MessageBoxButton.OK,
                                                   MessageBoxImage.Asterisk);
                }
                else
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"),
                                                   (Application.Current as App).PrinterName,
                                                   MessageBoxButton.OK,
                                                   MessageBoxImage.Hand);
                }
            }
            else
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"),
                                                (Application.Current as App).PrinterName,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Hand);
            }

            (Application.Current as App).ApplySettings();
            // As on the front tab, these steps run whether the send or the save succeeded or
            // failed.
            GetPageValuesBack();
            btnApplyBack.IsEnabled = false;
        }

        /// <summary>
        /// Mirrors the slider into IntensityFront and rechecks Apply. Assigning an equal value
        /// raises no ValueChanged, so the two mirroring handlers stop after one round.
        /// </summary>
        private void sliderIntensityFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double val = slider.Value;
            IntensityFront.Value = val;
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Copies the IntensityFront value to the slider; the slider's own handler then rechecks
        /// Apply, so this one does not.
        /// </summary>
        private void IntensityFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider textBox = sender as Slider;
            double val = textBox.Value;
            sliderIntensityFront.Value = val;
        }

        /// <summary>
        /// Back-tab mirror of the slider into IntensityBack, followed by the Apply check.
        /// </summary>
        private void sliderIntensityBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double val = slider.Value;
            IntensityBack.Value = val;
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Copies IntensityBack to the back slider, whose handler does the Apply check.
        /// </summary>
        private void IntensityBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider textBox = sender as Slider;
            double val = textBox.Value;
            sliderIntensityBack.Value = val;
        }

        /// <summary>
        /// Resets the front controls to defaults: printing on, no bitmap, location 0, no rotate or
        /// invert, intensity 100, and the drawn rectangles removed. The slider coerces 100 into its
        /// configured range, so a lower maximum caps it. The default overlay built here is handed
        /// only to ShowPreview and is not stored in the active slot or the devmode.
        /// </summary>
        private void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
        {
            chkPrintOverlayFront.IsChecked = true;
            chkBitmapOverlayFront.IsChecked = false;
            chkBitmapOverlayFront.IsEnabled = true;
            btnBitmapBrowseFront.IsEnabled = false;
            txtBitmapFilePath.Text = "";
            strBitmapFileName = "";
            txtBitmapFilePath.IsEnabled = false;
            cmbLocationFront.SelectedIndex = 0;
            cmbLocationFront.IsEnabled = true;
            chkRotate180Front.IsChecked = false;
            chkRotate180Front.IsEnabled = false;
            chkInvertFront.IsChecked = false;
            chkInvertFront.IsEnabled = false;
            sliderIntensityFront.Value = 100;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
            // ShowPreview copies these values again from the tab that nSelectedTabIndex names,
            // then zeroes the area because location 0 is not an area location.
            ZMOverlay ovelay = new ZMOverlay();
            ovelay.PrintOverlayPanel = Convert.ToBoolean(chkPrintOverlayFront.IsChecked);
            ovelay.EnableBitmap = Convert.ToBoolean(chkBitmapOverlayFront.IsChecked);
            ovelay.Location = cmbLocationFront.SelectedIndex;
            ovelay.Rotate180 = Convert.ToBoolean(chkRotate180Front.IsChecked);
            ovelay.Invert = Convert.ToBoolean(chkInvertFront.IsChecked);
            ovelay.Intensity = System.Convert.ToInt32(sliderIntensityFront.Value.ToString());
            ovelay.Area.left = 0.0f;
            ovelay.Area.top = 0.0f;
            ovelay.Area.bottom = 0.0f;
            ovelay.Area.right = 0.0f;
            ShowPreview(ovelay);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = (int)UnitsConversion.Points;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            // With every control reset, Apply is enabled exactly when these defaults differ from
            // the last snapshot.
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back-tab counterpart of btnRestoreDefaultsFront_Click. It also empties the shared
        /// strBitmapFileName, so a bitmap chosen on the front tab but not yet applied is dropped as
        /// well.
        /// </summary>
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            chkPrintOverlayBack.IsChecked = true;
            chkBitmapOverlayBack.IsChecked = false;
            chkBitmapOverlayBack.IsEnabled = true;
            btnBitmapBrowseBack.IsEnabled = false;
            txtBitmapFilePathBack.Text = "";
            strBitmapFileName = "";
            txtBitmapFilePathBack.IsEnabled = false;
            cmbLocationBack.SelectedIndex = 0;
            cmbLocationBack.IsEnabled = true;
            chkRotate180Back.IsChecked = false;
            chkRotate180Back.IsEnabled = false;
            chkInvertBack.IsChecked = false;
            chkInvertBack.IsEnabled = false;
            sliderIntensityBack.Value = 100;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
            ZMOverlay ovelay = new ZMOverlay();
            ovelay.PrintOverlayPanel = Convert.ToBoolean(chkPrintOverlayBack.IsChecked);
            ovelay.EnableBitmap = Convert.ToBoolean(chkBitmapOverlayBack.IsChecked);
            ovelay.Location = cmbLocationBack.SelectedIndex;
            ovelay.Rotate180 = Convert.ToBoolean(chkRotate180Back.IsChecked);
            ovelay.Invert = Convert.ToBoolean(chkInvertBack.IsChecked);
            ovelay.Intensity = System.Convert.ToInt32(sliderIntensityBack.Value.ToString());
            ovelay.Area.left = 0.0f;
            ovelay.Area.top = 0.0f;
            ovelay.Area.bottom = 0.0f;
            ovelay.Area.right = 0.0f;
            ShowPreview(ovelay);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = (int)UnitsConversion.Points;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Loads the active slot's front overlay into the front controls and the card view, then
        /// snapshots them. bShowPageFront stays false throughout, so change events raised by the
        /// assignments do not touch Apply; it turns true only after GetPageValuesFront records the
        /// new baseline.
        /// </summary>
        private void ShowPageFront()
        {
            App.OutputDebugString("ImageQuality - Overlay - ShowPageFront -Enter");
            bShowPageFront = false;

            (Application.Current.MainWindow as MainWindow).SetCardViewPage(true);

            ZMOverlay overlay = new ZMOverlay();

            if ( this.bOverlayPanel1 == true )
            {
                overlay = pOverlayF1;
            }
            else
            {
                overlay = pOverlayF2;
            }

            // Checkboxes and the location are set before UpdateControlsF runs, because its rules
            // read exactly these values.
            chkPrintOverlayFront.IsChecked = System.Convert.ToBoolean(overlay.PrintOverlayPanel);
            chkBitmapOverlayFront.IsChecked = System.Convert.ToBoolean(overlay.EnableBitmap);
            cmbLocationFront.SelectedIndex = overlay.Location;
            chkRotate180Front.IsChecked = System.Convert.ToBoolean(overlay.Rotate180);
            chkInvertFront.IsChecked = System.Convert.ToBoolean(overlay.Invert);

            App.OutputDebugString("ImageQuality - Overlay - oConfig.imagingParam.userPowerAdjustments.overlay -before");
            // When the config has no overlay section the slider is set to 0, which the slider then
            // coerces into its range.
            if (oConfig.imagingParam.userPowerAdjustments.overlay != null)
            {
                sliderIntensityFront.Value = System.Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.val);
            }
            else
            {
                sliderIntensityFront.Value = 0;
            }
            App.OutputDebugString("ImageQuality - Overlay - oConfig.imagingParam.userPowerAdjustments.overlay -After");
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = overlay.Area;

            // Reads the stored bitmap path for the slot's front value name; if the registry key or
            // the value is missing, strBitmapFileName keeps its earlier content.
            GetOverlayImagePath((Application.Current as App).PrinterFullname, true, ref strBitmapFileName);

            // UpdateControlsF runs after the checkboxes, location and area are set, since its
            // enabling rules and its preview read those values; it may also clear Rotate 180 or
            // the bitmap path.
            UpdateControlsF();

            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = overlay.Unit;

            // The snapshot is taken last, after UpdateControlsF and the unit have adjusted the
            // controls, so the freshly loaded page starts with Apply off.
            GetPageValuesFront();
            bShowPageFront = true;
            App.OutputDebugString("ImageQuality - Overlay - ShowPageFront -Exit");
        }

        /// <summary>
        /// Back-side counterpart of ShowPageFront. It switches the card view to its back page and
        /// clears the canvas's children before loading the back overlay, so no rectangles from the
        /// front remain.
        /// </summary>
        private void ShowPageBack()
        {
            bShowPageBack = false;
            (Application.Current.MainWindow as MainWindow).SetCardViewPage(false);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();

            ZMOverlay overlay = new ZMOverlay();

            if (this.bOverlayPanel1 == true)
            {
                overlay = pOverlayB1;
            }
            else
            {
                overlay = pOverlayB2;
            }

            chkPrintOverlayBack.IsChecked = System.Convert.ToBoolean(overlay.PrintOverlayPanel);
            chkBitmapOverlayBack.IsChecked = System.Convert.ToBoolean(overlay.EnableBitmap);
            cmbLocationBack.SelectedIndex = overlay.Location;
            chkRotate180Back.IsChecked = System.Convert.ToBoolean(overlay.Rotate180);
            chkInvertBack.IsChecked = System.Convert.ToBoolean(overlay.Invert);
            if (oConfig.imagingParam.userPowerAdjustments.overlay != null)
            {
                sliderIntensityBack.Value = System.Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.val);
            }
            else
            {
                sliderIntensityBack.Value = 0;
            }

            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = overlay.Area;

            // Reads the stored bitmap path for the slot's back value name into the same shared
            // field the front tab uses.
            GetOverlayImagePath((Application.Current as App).PrinterFullname, false, ref strBitmapFileName);

            UpdateControlsB();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = overlay.Unit;

            // Snapshot after all adjustments, so the loaded back page starts with Apply off.
            GetPageValuesBack();

            bShowPageBack = true;
        }

        /// <summary>
        /// A location change turns off the card view's move, add and delete area tools, stores the
        /// new index in the active slot's front overlay and unchecks Rotate 180. Unchecking by code
        /// raises no Click, so the overlay's Rotate180 is updated later by ShowPreview, which
        /// copies it from the checkbox.
        /// </summary>
        private void cmbLocationFront_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.MoveRectArea.IsChecked = false;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.AddRectArea.IsChecked = false;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectArea.IsChecked = false;
            if(bOverlayPanel1 == true)
            {
                pOverlayF1.Location = cmbLocationFront.SelectedIndex;
            }
            else
            {
                pOverlayF2.Location = cmbLocationFront.SelectedIndex;
            }
            if(chkRotate180Front.IsChecked == true)
            {
                chkRotate180Front.IsChecked = false;
            }

            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back-tab counterpart of cmbLocationFront_SelectionChanged: area tools off, new index
        /// stored in the active slot's back overlay, Rotate 180 unchecked, then the back rules and
        /// Apply check run.
        /// </summary>
        private void cmbLocationBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.MoveRectArea.IsChecked = false;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.AddRectArea.IsChecked = false;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectArea.IsChecked = false;
            if (bOverlayPanel1 == true)
            {
                pOverlayB1.Location = cmbLocationBack.SelectedIndex;
            }
            else
            {
                pOverlayB2.Location = cmbLocationBack.SelectedIndex; 
            }
            if (chkRotate180Back.IsChecked == true)
            {
                chkRotate180Back.IsChecked = false;
            }

            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Enforces the front tab's enabling rules and refreshes the preview. Printing off disables
        /// and resets everything, including the card view; bitmap on pins location 0 and enables
        /// the path, invert and rotate; bitmap off enables the location and lets it decide rotation
        /// and area editing. ShowPreview runs only when printing is on.
        /// </summary>
        private void UpdateControlsF()
        {
            App.OutputDebugString("ImageQuality - Overlay - UpdateControlsF -Enter");
            // Printing off: bitmap, location, intensity, invert, rotate and the path box are reset
            // and disabled, the drawn rectangles removed, the card view disabled and its unit set
            // to Points. strBitmapFileName itself is not emptied in this branch.
            if (chkPrintOverlayFront.IsChecked == false)
            {
                chkBitmapOverlayFront.IsChecked = false;
                chkBitmapOverlayFront.IsEnabled = false;

                cmbLocationFront.SelectedIndex = 0;
                cmbLocationFront.IsEnabled = false;

                sliderIntensityFront.IsEnabled = false;
                IntensityFront.IsEnabled = false;

                chkInvertFront.IsChecked = false;
                chkInvertFront.IsEnabled = false;

                chkRotate180Front.IsChecked = false;
                chkRotate180Front.IsEnabled = false;

                btnBitmapBrowseFront.IsEnabled = false;

                txtBitmapFilePath.Text = "";
                txtBitmapFilePath.IsEnabled = false;

                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = (int)UnitsConversion.Points;
            }
            else
            {
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
                // Bitmap on: location is pinned to index 0 in both the combo and the active slot,
                // the combo is disabled and area editing is turned off, since ShowPreview gives a
                // bitmap overlay a zero area.
                if ((bool)chkBitmapOverlayFront.IsChecked == true)
                {
                    txtBitmapFilePath.IsEnabled = true;
                    txtBitmapFilePath.Text = strBitmapFileName;

                    btnBitmapBrowseFront.IsEnabled = true;

                    cmbLocationFront.SelectedIndex = 0;
                    if (bOverlayPanel1 == true)
                    {
                        pOverlayF1.Location = 0;
                    }
                    else
                    {
                        pOverlayF2.Location = 0;
                    }
                    cmbLocationFront.IsEnabled = false;

                    chkInvertFront.IsEnabled = true;
                    chkRotate180Front.IsEnabled = true;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                else
                {
                    // Bitmap off: the path is emptied in the box and in strBitmapFileName, and
                    // invert is unchecked and disabled, so invert is offered only together with a
                    // bitmap.
                    chkBitmapOverlayFront.IsEnabled = true;

                    txtBitmapFilePath.IsEnabled = false;

                    btnBitmapBrowseFront.IsEnabled = false;

                    txtBitmapFilePath.Text = "";
                    strBitmapFileName = "";

                    chkInvertFront.IsChecked = false;
                    chkInvertFront.IsEnabled = false;

                    cmbLocationFront.IsEnabled = true;

                    // Index 0 allows no rotation, so both the checkbox and the active slot's
                    // Rotate180 are cleared, and area editing is off.
                    if (cmbLocationFront.SelectedIndex == 0)
                    {
                        chkRotate180Front.IsChecked = false;
                        if (bOverlayPanel1 == true)
                        {
                            pOverlayF1.Rotate180 = false;
                        }
                        else
                        {
                            pOverlayF2.Rotate180 = false;
                        }
                        chkRotate180Front.IsEnabled = false;

                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                    }
                    else if (cmbLocationFront.SelectedIndex == 3 || cmbLocationFront.SelectedIndex == 4)
                    {
                        // Indexes 3 and 4 allow rotation but no area editing.
                        chkRotate180Front.IsEnabled = true;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                    }
                    else
                    {
                        // Indexes 1 and 2 allow rotation; area editing is on only while Rotate 180
                        // is unchecked, the same rule ShowPreview applies.
                        chkRotate180Front.IsEnabled = true;
                        if(chkRotate180Front.IsChecked == true)
                        {
                            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                        }
                        else
                        {
                            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = true;
                        }
                    }
                }

                // Intensity is editable whenever printing is on, whatever the bitmap and location
                // settings.
                sliderIntensityFront.IsEnabled = true;

                IntensityFront.IsEnabled = true;

                // The preview receives the active slot's front overlay, which ShowPreview updates
                // from the controls before drawing.
                if (bOverlayPanel1 == true)
                {
                    ShowPreview(pOverlayF1);
                }
                else
                {
                    ShowPreview(pOverlayF2);
                }
            }
            App.OutputDebugString("ImageQuality - Overlay - UpdateControlsF -Exit");
        }

        /// <summary>
        /// Back-tab counterpart of UpdateControlsF with the same three cases and the same location
        /// rules. Its no-bitmap branch empties the shared strBitmapFileName just as the front one
        /// does.
        /// </summary>
        private void UpdateControlsB()
        {
            if (chkPrintOverlayBack.IsChecked == false)
            {
                chkBitmapOverlayBack.IsChecked = false;
                chkBitmapOverlayBack.IsEnabled = false;

                cmbLocationBack.SelectedIndex = 0;
                cmbLocationBack.IsEnabled = false;

                sliderIntensityBack.IsEnabled = false;
                IntensityBack.IsEnabled = false;

                chkInvertBack.IsChecked = false;
                chkInvertBack.IsEnabled = false;

                chkRotate180Back.IsChecked = false;
                chkRotate180Back.IsEnabled = false;

                btnBitmapBrowseBack.IsEnabled = false;

                txtBitmapFilePathBack.Text = "";
                txtBitmapFilePathBack.IsEnabled = false;

                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = (int)UnitsConversion.Points;
            }
            else
            {
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
                if ((bool)chkBitmapOverlayBack.IsChecked == true)
                {
                    txtBitmapFilePathBack.IsEnabled = true;
                    txtBitmapFilePathBack.Text = strBitmapFileName;

                    btnBitmapBrowseBack.IsEnabled = true;

                    cmbLocationBack.SelectedIndex = 0;
                    if (bOverlayPanel1 == true)
                    {
                        pOverlayB1.Location = 0;
                    }
                    else
                    {
                        pOverlayB2.Location = 0;
                    }
                    cmbLocationBack.IsEnabled = false;

                    chkInvertBack.IsEnabled = true;
                    chkRotate180Back.IsEnabled = true;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                else
                {
                    chkBitmapOverlayBack.IsEnabled = true;

                    txtBitmapFilePathBack.IsEnabled = false;

                    btnBitmapBrowseBack.IsEnabled = false;

                    txtBitmapFilePathBack.Text = "";
                    strBitmapFileName = "";

                    chkInvertBack.IsChecked = false;
                    chkInvertBack.IsEnabled = false;

                    cmbLocationBack.IsEnabled = true;

                    if (cmbLocationBack.SelectedIndex == 0)
                    {
                        chkRotate180Back.IsChecked = false;
                        if (bOverlayPanel1 == true)
                        {
                            pOverlayB1.Rotate180 = false;
                        }
                        else
                        {
                            pOverlayB2.Rotate180 = false;
                        }
                        chkRotate180Back.IsEnabled = false;

                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                    }
                    else if (cmbLocationBack.SelectedIndex == 3 || cmbLocationBack.SelectedIndex == 4)
                    {
                        chkRotate180Back.IsEnabled = true;
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                    }
                    else
                    {
                        chkRotate180Back.IsEnabled = true;
                        if (chkRotate180Back.IsChecked == true)
                        {
                            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                        }
                        else
                        {
                            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = true;
                        }
                    }
                }

                sliderIntensityBack.IsEnabled = true;

                IntensityBack.IsEnabled = true;

                if (bOverlayPanel1 == true)
                {
                    ShowPreview(pOverlayB1);
                }
                else
                {
                    ShowPreview(pOverlayB2);
                }
            }
        }

        /// <summary>
        /// Copies the selected tab's controls into the given overlay, settles its area, then hands
        /// it to the card view for drawing. The tab comes from nSelectedTabIndex, not from which
        /// overlay was passed. A bitmap, or a location of 0, 3 or 4, gets an all-zero area and no
        /// area editing; location 1 or 2 takes the card view's selected area and allows editing
        /// unless Rotate180 is set.
        /// </summary>
        private void ShowPreview(ZMOverlay overlay)
        {
            App.OutputDebugString("ImageQuality - Overlay - ShowPreview -Enter");
            // Index 0 reads the front controls; every other index reads the back ones.
            if (nSelectedTabIndex == 0)
            {
                overlay.EnableBitmap = System.Convert.ToBoolean(chkBitmapOverlayFront.IsChecked);
                overlay.Rotate180 = System.Convert.ToBoolean(chkRotate180Front.IsChecked);
                overlay.Invert = System.Convert.ToBoolean(chkInvertFront.IsChecked);
                overlay.Location = cmbLocationFront.SelectedIndex;
                double intensity;
                intensity = sliderIntensityFront.Value;
                overlay.Intensity = System.Convert.ToInt32(intensity.ToString());
            }
            else
            {
                overlay.EnableBitmap = System.Convert.ToBoolean(chkBitmapOverlayBack.IsChecked);
                overlay.Rotate180 = System.Convert.ToBoolean(chkRotate180Back.IsChecked);
                overlay.Invert = System.Convert.ToBoolean(chkInvertBack.IsChecked);
                overlay.Location = cmbLocationBack.SelectedIndex;
                overlay.Intensity = System.Convert.ToInt32(sliderIntensityBack.Value.ToString());
            }

            if (overlay.EnableBitmap) //for bitmap overlay the area value is not considered
            {
                // The zeroed area is also pushed into the card view so its selected area matches,
                // and the canvas is emptied before the overlay is set on it.
                overlay.Area.left = 0.0f;
                overlay.Area.right = 0.0f;
                overlay.Area.top = 0.0f;
                overlay.Area.bottom = 0.0f;

                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = overlay.Area;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetOverlaySettings = overlay;
            }
            else
            {
                // Locations 1 and 2 keep the area the user drew: the overlay takes it from the
                // card view, not the other way round.
                if (overlay.Location == 1 || overlay.Location == 2)
                {
                    overlay.Area = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                    // With Rotate180 set the drawn area is shown but can't be edited, matching the
                    // apply handlers, which then keep the slot's stored area.
                    if (overlay.Rotate180 == true)
                    {
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                    }
                    else
                    {
                        (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = true;
                    }

                }
                else
                {
                    // Any other location, including 0, 3, 4 or the -1 of an empty selection, gets
                    // a zero area that is copied back into the card view.
                    overlay.Area.left = 0.0f;
                    overlay.Area.right = 0.0f;
                    overlay.Area.top = 0.0f;
                    overlay.Area.bottom = 0.0f;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = overlay.Area;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                }

                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetOverlaySettings = overlay;
            }
            App.OutputDebugString("ImageQuality - Overlay - ShowPreview -Exit");
        }
        /// <summary>
        /// Lets the user pick a .bmp or .jpg for the front overlay and accepts it only if it loads
        /// and has 1 or 24 bits per pixel. A cancelled dialog changes nothing; a rejected file
        /// empties strBitmapFileName but leaves the path box as it was.
        /// </summary>
        private void btnBitmapBrowseFront_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            dlg.RestoreDirectory = true;
            BitmapImage bi;
            bool? showdialog = dlg.ShowDialog();

            if (showdialog == true)
            {
                bi = new BitmapImage();
                bi.BeginInit();
                // PreservePixelFormat keeps the file's own pixel format, so Format.BitsPerPixel
                // below reports the stored depth rather than a converted one.
                bi.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                try
                {
                    // Any exception from building the Uri or loading the image counts as an
                    // invalid file.
                    bi.UriSource = new Uri(dlg.FileName);
                    bi.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP"),
                                                    (Application.Current as App).PrinterName,
                                                    MessageBoxButton.OK,
                                                    MessageBoxImage.Hand);
                    return;
                }

                // Accepted depths are 1 and 24: an 8-bit or 32-bit image fails both tests and is
                // rejected, while a 1-bit image skips the inner test.
                if (bi.Format.BitsPerPixel != 1)
                {
                    if (bi.Format.BitsPerPixel != 24)
                    {
                        strBitmapFileName = "";
                        System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP"),
                                                        (Application.Current as App).PrinterName,
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Hand);
                        return;
                    }
                }
                    
                // An accepted file becomes the shared path and the front path box's text, then the
                // preview is redrawn with the active slot's front overlay.
                strBitmapFileName = dlg.FileName;
                txtBitmapFilePath.Text = strBitmapFileName;

                if (bOverlayPanel1 == true)
                {
                    ShowPreview(pOverlayF1);
                }
                else
                {
                    ShowPreview(pOverlayF2);
                }
            }
            
        }

        /// <summary>
        /// Back-tab counterpart of btnBitmapBrowseFront_Click with the same filter and the same 1
        /// or 24 bit rule; it writes the shared strBitmapFileName and the back path box.
        /// </summary>
        private void btnBitmapBrowseBack_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            dlg.RestoreDirectory = true;
            BitmapImage bi;
            bool? showdialog = dlg.ShowDialog();

            if (showdialog == true)
            {
                bi = new BitmapImage();
                bi.BeginInit();
                bi.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                try
                {
                    bi.UriSource = new Uri(dlg.FileName);
                    bi.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP"),
                                                    (Application.Current as App).PrinterName,
                                                    MessageBoxButton.OK,
                                                    MessageBoxImage.Hand);
                    return;
                }

                if (bi.Format.BitsPerPixel != 1)
                {
                    if (bi.Format.BitsPerPixel != 24)
                    {
                        strBitmapFileName = "";
                        System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP"),
                                                        (Application.Current as App).PrinterName,
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Hand);
                        return;
                    }
                }

                strBitmapFileName = dlg.FileName;
                txtBitmapFilePathBack.Text = strBitmapFileName;

                if (bOverlayPanel1 == true)
                {
                    ShowPreview(pOverlayB1);
                }
                else
                {
                    ShowPreview(pOverlayB2);
                }
            }

        }

        /// <summary>
        /// Reads the overlay bitmap path for one side of the active slot from the printer's
        /// settings key under HKEY_LOCAL_MACHINE. It returns false only when that key cannot be
        /// opened, and true otherwise, even when the value is absent.
        /// </summary>
        public bool GetOverlayImagePath( string PrinterName, bool bFront, ref string Filepath)
        {
            App.OutputDebugString("ImageQuality - Overlay - GetOverlayImagePath -Enter");
            using (Microsoft.Win32.RegistryKey key =
                Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Print\\Printers\\" + PrinterName + "\\TELVOTIX_SETTING"))
            {
                if (key == null)
                    return false;

                string[] names = key.GetValueNames();

                // All values of the key are loaded into a dictionary keyed by name. It uses the
                // default ordinal comparison, so the lookup is case-sensitive though registry
                // names are not: a value stored as "opfilenamefront" would not be found.
                var valueByName = names.ToDictionary((string name) => name, 
                                                     (string name) => key.GetValue(name));

                object value;

                // bFront and bOverlayPanel1 pick one of the four value names; for example the back
                // side with slot 2 reads OP2FileNameBack.
                if(bFront == true)
                { 
                    if (bOverlayPanel1 == true)
                    {
                        valueByName.TryGetValue(OPFILENAME_FRONT_KEY, out value);
                    }
                    else
                    {
                        valueByName.TryGetValue(OP2FILENAME_FRONT_KEY, out value);
                    }
                }
                else
                {
                    if (bOverlayPanel1 == true)
                    {
                        valueByName.TryGetValue(OPFILENAME_BACK_KEY, out value);
                    }
                    else
                    {
                        valueByName.TryGetValue(OP2FILENAME_BACK_KEY, out value);
                    }
                }

                // A missing value leaves Filepath unchanged; a present one is cast to string, so a
                // value of any other registry type makes the cast throw.
                if (value != null)
                    Filepath  = (string)value;

                App.OutputDebugString("ImageQuality - Overlay - GetOverlayImagePath -Exit");

                return true;
            }

        }

        /// <summary>
        /// Stores the path through the native setter under the value name chosen by bFront and
        /// bOverlayPanel1, the same selection GetOverlayImagePath reads back. It returns true in
        /// every case.
        /// </summary>
        public bool SetOverlayImagePath(string PrinterName, bool bFront, string Filepath)
        {
            if (bFront == true)
            {
                if (bOverlayPanel1 == true)
                {
                    JaguarInvoke.SetOverlayImagePath(PrinterName, OPFILENAME_FRONT_KEY, Filepath); 
                }
                else
                {
                    JaguarInvoke.SetOverlayImagePath(PrinterName, OP2FILENAME_FRONT_KEY, Filepath);
                }
            }
            else
            {
                if (bOverlayPanel1 == true)
                {
                    JaguarInvoke.SetOverlayImagePath(PrinterName, OPFILENAME_BACK_KEY, Filepath);
                }
                else
                {
                    JaguarInvoke.SetOverlayImagePath(PrinterName, OP2FILENAME_BACK_KEY, Filepath);
                }
            }
            return true;
        }

        /// <summary>
        /// Toggling print on or off reruns the front enabling rules, which also redraw the preview,
        /// then rechecks Apply.
        /// </summary>
        private void chkPrintOverlayFront_Click(object sender, RoutedEventArgs e)
        {
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back-tab version: reruns the back rules, then rechecks Apply.
        /// </summary>
        private void chkPrintOverlayBack_Click(object sender, RoutedEventArgs e)
        {
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Keeps the active slot's front EnableBitmap in step with the checkbox before
        /// UpdateControlsF reads it, then rechecks Apply.
        /// </summary>
        private void chkBitmapOverlayFront_Click(object sender, RoutedEventArgs e)
        {
            if((bool)chkBitmapOverlayFront.IsChecked)
            {
                if (bOverlayPanel1 == true)
                {
                    pOverlayF1.EnableBitmap = true;
                }
                else
                {
                    pOverlayF2.EnableBitmap = true;
                }
            }
            else
            {
                if (bOverlayPanel1 == true)
                {
                    pOverlayF1.EnableBitmap = false;
                }
                else
                {
                    pOverlayF2.EnableBitmap = false;
                }
            }
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Keeps the active slot's back EnableBitmap in step with the checkbox before
        /// UpdateControlsB runs.
        /// </summary>
        private void chkBitmapOverlayBack_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)chkBitmapOverlayBack.IsChecked)
            {
                if (bOverlayPanel1 == true)
                {
                    pOverlayB1.EnableBitmap = true;
                }
                else
                {
                    pOverlayB2.EnableBitmap = true;
                }
            }
            else
            {
                if (bOverlayPanel1 == true)
                {
                    pOverlayB1.EnableBitmap = false;
                }
                else
                {
                    pOverlayB2.EnableBitmap = false;
                }
            }
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Stores the Rotate 180 state in the active slot's front overlay; for locations 1 and 2
        /// UpdateControlsF then disables area editing while it is checked.
        /// </summary>
        private void chkRotate180Front_Click(object sender, RoutedEventArgs e)
        {
            if(bOverlayPanel1 == true)
            {
                if((bool)chkRotate180Front.IsChecked)
                {
                    pOverlayF1.Rotate180 = true;
                }
                else
                {
                    pOverlayF1.Rotate180 = false;
                }
            }
            else
            {
                if ((bool)chkRotate180Front.IsChecked)
                {
                    pOverlayF2.Rotate180 = true;
                }
                else
                {
                    pOverlayF2.Rotate180 = false;
                }
            }
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Stores the Rotate 180 state in the active slot's back overlay before the back rules run.
        /// </summary>
        private void chkRotate180Back_Click(object sender, RoutedEventArgs e)
        {
            if (bOverlayPanel1 == true)
            {
                if ((bool)chkRotate180Back.IsChecked)
                {
                    pOverlayB1.Rotate180 = true;
                }
                else
                {
                    pOverlayB1.Rotate180 = false;
                }
            }
            else
            {
                if ((bool)chkRotate180Back.IsChecked)
                {
                    pOverlayB2.Rotate180 = true;
                }
                else
                {
                    pOverlayB2.Rotate180 = false;
                }
            }
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Stores Invert in the active slot's front overlay and reruns the rules, which keep invert
        /// available only with a bitmap.
        /// </summary>
        private void chkInvertFront_Click(object sender, RoutedEventArgs e)
        {
            if (bOverlayPanel1 == true)
            {
                if ((bool)chkInvertFront.IsChecked)
                {
                    pOverlayF1.Invert = true;
                }
                else
                {
                    pOverlayF1.Invert = false;
                }
            }
            else
            {
                if ((bool)chkInvertFront.IsChecked)
                {
                    pOverlayF2.Invert = true;
                }
                else
                {
                    pOverlayF2.Invert = false;
                }
            }
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Stores Invert in the active slot's back overlay and reruns the back rules.
        /// </summary>
        private void chkInvertBack_Click(object sender, RoutedEventArgs e)
        {
            if (bOverlayPanel1 == true)
            {
                if ((bool)chkInvertBack.IsChecked)
                {
                    pOverlayB1.Invert = true;
                }
                else
                {
                    pOverlayB1.Invert = false;
                }
            }
            else
            {
                if ((bool)chkInvertBack.IsChecked)
                {
                    pOverlayB2.Invert = true;
                }
                else
                {
                    pOverlayB2.Invert = false;
                }
            }
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Path text changes feed the Apply check, so choosing or clearing a bitmap counts as an
        /// edit.
        /// </summary>
        private void txtBitmapFilePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back path text changes feed the back Apply check.
        /// </summary>
        private void txtBitmapFilePathBack_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Reacts only to the tab control's own selection changes; SelectionChanged from a nested
        /// selector such as a Location combo bubbles up with another Source and fails the type
        /// test. The selected tab gets focus, nSelectedTabIndex is updated and, unless that side's
        /// error flag holds the user there, the slot is reloaded from the devmode and the page
        /// refilled.
        /// </summary>
        private void tabOverlay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MainWindow mainWin = Application.Current.MainWindow as MainWindow;
            if (e.Source.GetType() == typeof(System.Windows.Controls.TabControl))
            {
                (((e.OriginalSource as TabControl).SelectedItem) as TabItem).Focus();
                nSelectedTabIndex = tabOverlay.SelectedIndex;
                if (nSelectedTabIndex == 0)
                {
                    if (bErrMsgF == false)
                    {
                        // The slot field is reset to the devmode's overlay before ShowPageFront
                        // fills the controls from it.
                        if (bOverlayPanel1 == true)
                        {
                            pOverlayF1 = mainWin.m_Devmode.frontOverlay1;
                        }
                        else
                        {
                            pOverlayF2 = mainWin.m_Devmode.frontOverlay2;
                        }

                        ShowPageFront();
                    }
                    
                }
                else
                {
                    if (bErrMsgB == false)
                    {
                        // The same reload for the back side, skipped while bErrMsgB is set.
                        if (bOverlayPanel1 == true)
                        {
                            pOverlayB1 = mainWin.m_Devmode.backOverlay1;
                        }
                        else
                        {
                            pOverlayB2 = mainWin.m_Devmode.backOverlay2;
                        }
                        
                        ShowPageBack();
                    }

                }
            }
        }

        
        /// <summary>
        /// Asks whether to apply pending edits on the tab given by nIndex, 0 for front and any
        /// other value for back; nothing happens when that tab's Apply is disabled. OK runs the
        /// apply handler and returns false only if it stopped for a missing bitmap; Cancel disables
        /// Apply and, outside a tab switch, reloads the page with Fill_Overlay. Both error flags
        /// are cleared first so only this call's result counts.
        /// </summary>
        public bool NotifyChanges(int nIndex)
        {
            bool bRetVal = true;
            bErrMsgF = false;
            bErrMsgB = false;

            if (nIndex == 0)
            {
                if (btnApplyFront.IsEnabled == true)
                {
                    // Moving focus to the path box and then the intensity control takes focus away
                    // from whichever control was being edited before the prompt appears.
                    txtBitmapFilePath.Focus();
                    IntensityFront.Focus();
                    if (MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"),
                                (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                    {
                        // The handler is called directly with a null event argument, which it does
                        // not read.
                        btnApplyFront_Click(this, null);
                        if (bErrMsgF == true)
                        {
                            bRetVal = false;
                        }
                    }
                    else
                    {
                        btnApplyFront.IsEnabled = false;
                        // The refill is skipped during a tab switch; bTabChange is true only
                        // inside Items_CurrentChanging.
                        if (bTabChange == false)
                        {
                            this.Fill_Overlay();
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
                    if (MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"),
                                (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                    {
                        // Back-tab apply called the same way; only its missing-bitmap return sets
                        // bErrMsgB.
                        btnApplyBack_Click(this, null);
                        if (bErrMsgB == true)
                        {
                            bRetVal = false;
                        }
                    }
                    else
                    {
                        btnApplyBack.IsEnabled = false;
                        if (bTabChange == false)
                        {
                            this.Fill_Overlay();
                        }
                    }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// This function is called whenever a different tab is selected. If the apply button on the active tab is enabled
        /// We prompt user to verify whether he wants to apply the setting or revert back the setting.
        /// bErrMsgF or bErrMsgB is set only when all the values in the active tab are invalid and we exit without doing any modification
        /// to the apply button on the active tab.
        /// This event is fired even if we click on the same tab. Not sure if it can be avoided.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Items_CurrentChanging(object sender, CurrentChangingEventArgs e)
        {
            // CurrentItem is still the tab being left, because CurrentChanging fires before the
            // change; its header decides which side's edits are checked.
            System.Windows.Controls.TabItem item = (sender as ICollectionView).CurrentItem
                                                    as System.Windows.Controls.TabItem;
            // A null current item ends the handler with nothing changed and bTabChange untouched.
            if (item == null) return;

            bTabChange = true;

            // The header text is compared with the IDS_FRONT1 resource string; any other header is
            // treated as the back tab.
            if (item.Header.ToString() == Properties.Resources.ResourceManager.GetString("IDS_FRONT1"))
            {
                NotifyChanges(0);
                if (bErrMsgF == true)
                {
                    // A missing bitmap on the tab being left cancels the switch and reselects that
                    // tab; focus and layout are refreshed through the dispatcher after the current
                    // event finishes.
                    e.Cancel = true;
                    tabOverlay.SelectedItem = item;
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        (tabOverlay.Items[0] as System.Windows.Controls.TabItem).Focus();
                        UpdateLayout();
                    }));
                }
            }
            else
            {
                NotifyChanges(1);
                if (bErrMsgB == true)
                {
                    // Same veto for the back tab, restoring focus to tab 1 once the dispatcher
                    // runs the queued action.
                    e.Cancel = true;
                    tabOverlay.SelectedItem = item;
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        (tabOverlay.Items[1] as System.Windows.Controls.TabItem).Focus();
                        UpdateLayout();
                    }));
                }
            }
            // bTabChange is cleared so a later NotifyChanges call from outside a tab switch can
            // refill the page when edits are discarded.
            bTabChange = false;
        }
    }
}
