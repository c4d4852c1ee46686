using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Microsoft.Win32;

using ImageQuality.Communication;
using XMLParser;
using AdvancedSettings.Communication;




namespace ImageQuality.Pages
{
    public partial class Overlay : Page
    {
        #region Public Member Variables

        /// <summary>
        /// The four overlay records: F and B are front and back, 1 and 2 the overlay panel.
        /// Fill_Overlay loads only the pair for the active panel from the devmode, and the other
        /// pair stays as freshly constructed records.
        /// </summary>
        public ZMOverlay pOverlayF1 = new ZMOverlay();
        public ZMOverlay pOverlayB1 = new ZMOverlay();
        public ZMOverlay pOverlayF2 = new ZMOverlay();
        public ZMOverlay pOverlayB2 = new ZMOverlay();

        #endregion

        #region Private Member Variables

        /// <summary>
        /// Snapshots of the front and back controls, taken after a side is shown or applied.
        /// UpdateApplyBtnStatusFront and UpdateApplyBtnStatusBack compare the live controls against
        /// them to decide whether Apply is enabled.
        /// </summary>
        private  OverlayControls PageControlFront = new OverlayControls();
        private  OverlayControls PageControlBack = new OverlayControls();

        /// <summary>
        /// Each flag is false while ShowPageFront or ShowPageBack fills the controls. The change
        /// events raised by those writes then reach UpdateApplyBtnStatus* and return before
        /// comparing against a half-built snapshot. The flag is set to true once the snapshot is
        /// retaken.
        /// </summary>
        private bool bShowPageFront = false;
        private bool bShowPageBack = false;

        /// <summary>
        /// Index of the selected tab, with 0 for the front and anything else for the back.
        /// ShowPreview uses it to choose which side's controls to read, whatever record it is
        /// given.
        /// </summary>
        public int nSelectedTabIndex = 0;
        /// <summary>
        /// Chooses which panel's records (F1/B1 or F2/B2) and which registry value names the
        /// handlers use. Fill_Overlay refreshes it from the main window.
        /// </summary>
        private bool bOverlayPanel1 = true;
        DevModeParser devParser = new DevModeParser();
        /// <summary>
        /// Multiplier from canvas coordinates to the units stored in an overlay area. It is read
        /// once, in the constructor.
        /// </summary>
        int m_nCardRatio;
        /// <summary>
        /// Bitmap path shared by both sides. The front and back browse handlers, the restore
        /// handlers and UpdateControls* all write this one field, and Apply checks it rather than
        /// the text boxes.
        /// </summary>
        public string strBitmapFileName = "";
        /// <summary>
        /// Registry value names for the saved bitmap path, one for each side and panel.
        /// GetOverlayImagePath and SetOverlayImagePath select among them with the same side and
        /// panel test.
        /// </summary>
        const string OPFILENAME_FRONT_KEY = "OPFileNameFront";
        const string OP2FILENAME_FRONT_KEY = "OP2FileNameFront";
        const string OPFILENAME_BACK_KEY = "OPFileNameBack";
        const string OP2FILENAME_BACK_KEY = "OP2FileNameBack";
        /// <summary>
        /// Set when Apply stops because the bitmap overlay is on with no file chosen. NotifyChanges
        /// clears them. While a flag is set, the tab handlers neither reload that side nor let the
        /// tab change go through.
        /// </summary>
        bool bErrMsgF = false;
        bool bErrMsgB = false;

        /// <summary>
        /// Printer configuration last parsed by GetIntensityValues. Apply changes only its overlay
        /// intensity and sends it back.
        /// </summary>
        ZMConfiguration oConfig = new ZMConfiguration();
        #endregion

        /// <summary>
        /// True only while Items_CurrentChanging runs NotifyChanges, so that declining the prompt
        /// there does not call Fill_Overlay in the middle of a tab change.
        /// </summary>
        public bool bTabChange = false;

        #region Function_Initialization

        /// <summary>
        /// InitializeComponent must run first because InitializeControls fills combos that it
        /// creates. The card ratio is cached here once, so the area conversion in Apply does not
        /// see later changes on the main window. Subscribing to CurrentChanging on the tab items
        /// lets Items_CurrentChanging see, and cancel, a switch away from a tab with unapplied
        /// edits.
        /// </summary>
        public Overlay()
        {
            InitializeComponent();
            InitializeControls();
            m_nCardRatio = ((MainWindow)(Application.Current.MainWindow)).CardRatio;
            tabOverlay.Items.CurrentChanging += new CurrentChangingEventHandler(Items_CurrentChanging);
        }

        /// <summary>
        /// The item order fixes the Location values stored in an overlay: 0 Full Card, 1 Defined
        /// Areas, 2 UnDefined Areas, 3 Smartcard, 4 Magnetic Stripe. UpdateControlsF/B and
        /// ShowPreview test these indices, so inserting or reordering items changes their meaning.
        /// </summary>
        private void InitializeControls()
        {
            //FRONT COMBO
            this.cmbLocationFront.Items.Add("Full Card");
            this.cmbLocationFront.Items.Add("Defined Areas");
            this.cmbLocationFront.Items.Add("UnDefined Areas");
            this.cmbLocationFront.Items.Add("Smartcard");
            this.cmbLocationFront.Items.Add("Magnetic Stripe");

            //BACK COMBO
            this.cmbLocationBack.Items.Add("Full Card");
            this.cmbLocationBack.Items.Add("Defined Areas");
            this.cmbLocationBack.Items.Add("UnDefined Areas");
            this.cmbLocationBack.Items.Add("Smartcard");
            this.cmbLocationBack.Items.Add("Magnetic Stripe");
        }

        /// <summary>
        /// Fetches the printer's configuration XML into a 70240-character buffer and parses it into
        /// oConfig. All four intensity controls then get the same overlay min, max and current
        /// value, so front and back show one shared intensity.
        /// </summary>
        private void GetIntensityValues()
        {
            StringBuilder szText = new StringBuilder(70240);
            string szInput = "", szOutput = "";
            SetPrinterID SPI = new SetPrinterID();
            ConfigXMLParser XmlConfig = new ConfigXMLParser();
            // Any failure while fetching or parsing is swallowed. The sliders then keep their
            // previous range and value, and the rest of the page still loads.
            try
            {
                // The printer name and query string go to JaguarInvoke.GetXML together with the
                // buffer and its capacity, and the reply is parsed into oConfig by reference.
                JaguarInvoke.GetXML(((App)(Application.Current)).PrinterName, "Get Config", szText, 70240);
                szInput = szText.ToString();
                XmlConfig.ParseConfiguration(ref oConfig, ref szInput, ref szOutput);

                // Minimum and Maximum are set before Value, so the slider coerces the value
                // against the new range and not the old one.
                sliderIntensityFront.Minimum = oConfig.imagingParam.userPowerAdjustments.overlay.min;
                sliderIntensityFront.Maximum = oConfig.imagingParam.userPowerAdjustments.overlay.max;
                sliderIntensityFront.Value = oConfig.imagingParam.userPowerAdjustments.overlay.val;

                // IntensityFront mirrors sliderIntensityFront through their ValueChanged handlers,
                // so both must carry the same range.
                IntensityFront.Minimum = oConfig.imagingParam.userPowerAdjustments.overlay.min;
                IntensityFront.Maximum = oConfig.imagingParam.userPowerAdjustments.overlay.max;
                IntensityFront.Value = oConfig.imagingParam.userPowerAdjustments.overlay.val;

                sliderIntensityBack.Minimum = oConfig.imagingParam.userPowerAdjustments.overlay.min;
                sliderIntensityBack.Maximum = oConfig.imagingParam.userPowerAdjustments.overlay.max;
                sliderIntensityBack.Value = oConfig.imagingParam.userPowerAdjustments.overlay.val;

                IntensityBack.Minimum = oConfig.imagingParam.userPowerAdjustments.overlay.min;
                IntensityBack.Maximum = oConfig.imagingParam.userPowerAdjustments.overlay.max;
                IntensityBack.Value = oConfig.imagingParam.userPowerAdjustments.overlay.val;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Records the current front controls and the card view selection as the baseline for
        /// UpdateApplyBtnStatusFront. It runs after the page is filled and after Apply completes.
        /// An unchecked or indeterminate IsChecked maps to false.
        /// </summary>
        public void GetPageValuesFront()
        {
            PageControlFront.PrintOverlayPanel = (chkPrintOverlayFront.IsChecked == true) ? true : false;
            PageControlFront.BitmapOn = (chkBitmapOverlayFront.IsChecked == true) ? true : false;
            PageControlFront.BitmapPath = this.txtBitmapFilePath.Text;
            PageControlFront.Rotate180 = (chkRotate180Front.IsChecked == true) ? true : false;
            PageControlFront.Invert = (chkInvertFront.IsChecked == true) ? true : false;
            PageControlFront.Location = this.cmbLocationFront.SelectedIndex;
            PageControlFront.Intensity = (int)this.sliderIntensityFront.Value;
            // The area and units come from the card view control, which both sides share.
            PageControlFront.Area = ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.SelectedArea;
            PageControlFront.AreaUnit = ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.GetUnits;
        }

        /// <summary>
        /// Back counterpart of GetPageValuesFront. The area and units also come from the single
        /// CardCtrlViewFront control, because ShowPageBack draws the back side on it too.
        /// </summary>
        public void GetPageValuesBack()
        {
            PageControlBack.PrintOverlayPanel =(chkPrintOverlayBack.IsChecked == true)? true:false;
            PageControlBack.BitmapOn = ( chkBitmapOverlayBack.IsChecked==true)? true:false;
            PageControlBack.BitmapPath = this.txtBitmapFilePathBack.Text;
            PageControlBack.Rotate180 = (chkRotate180Back.IsChecked == true) ? true : false;
            PageControlBack.Invert = (chkInvertBack.IsChecked == true) ? true : false;
            PageControlBack.Location = this.cmbLocationBack.SelectedIndex;
            PageControlBack.Intensity = (int)this.sliderIntensityBack.Value;
            PageControlBack.Area = ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.SelectedArea;
            PageControlBack.AreaUnit = ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.GetUnits;
        }

        /// <summary>
        /// Enables Apply when any front control differs from the snapshot, for example when the
        /// slider moves from 80 to 85 or the path text changes. It returns without touching the
        /// button while ShowPageFront is filling the controls.
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {
            bool enabled = false;
            if (!bShowPageFront)
                return;

            // A null IsChecked compares as false here, matching how the snapshot was taken.
            if (PageControlFront.PrintOverlayPanel != (chkPrintOverlayFront.IsChecked == true) ? true : false)
                enabled = true;

            if (PageControlFront.BitmapOn != (chkBitmapOverlayFront.IsChecked == true) ? true : false)
                enabled = true;

            if (PageControlFront.BitmapPath != this.txtBitmapFilePath.Text)
                enabled = true;

            if (PageControlFront.Rotate180 != (chkRotate180Front.IsChecked == true) ? true : false)
                enabled = true;

            if (PageControlFront.Invert != (chkInvertFront.IsChecked == true) ? true : false)
                enabled = true;

            if (PageControlFront.Location != this.cmbLocationFront.SelectedIndex)
                enabled = true;
            if (PageControlFront.Intensity != (int)this.sliderIntensityFront.Value)
                enabled = true;

            // The area test compares the snapshot's card-view area with the stored panel-1 front
            // record, not with the card view itself.
            if (!PageControlFront.Area.Equals(pOverlayF1.Area))
                enabled = true;

            if (PageControlFront.AreaUnit != ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.GetUnits)
                enabled = true;

            btnApplyFront.IsEnabled = (enabled) ? true : false;
        }

        /// <summary>
        /// Back counterpart of UpdateApplyBtnStatusFront. It applies the same tests to the back
        /// controls, uses the panel-1 back record for the area and the shared card view for units.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            bool enabled = false;
            if (!bShowPageBack)
                return;

            if (PageControlBack.PrintOverlayPanel != (chkPrintOverlayBack.IsChecked == true) ? true : false)
                enabled = true;

            if (PageControlBack.BitmapOn != (chkBitmapOverlayBack.IsChecked == true) ? true : false)
                enabled = true;

            if (PageControlBack.BitmapPath != this.txtBitmapFilePathBack.Text)
                enabled = true;

            if (PageControlBack.Rotate180 != (chkRotate180Back.IsChecked == true) ? true : false)
                enabled = true;

            if (PageControlBack.Invert != (chkInvertBack.IsChecked == true) ? true : false)
                enabled = true;

            if (PageControlBack.Location != this.cmbLocationBack.SelectedIndex)
                enabled = true;
            if (PageControlBack.Intensity != (int)this.sliderIntensityBack.Value)
                enabled = true;

            if (!PageControlBack.Area.Equals(pOverlayB1.Area))
                enabled = true;

            if (PageControlBack.AreaUnit != ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.GetUnits)
                enabled = true;

            btnApplyBack.IsEnabled = (enabled) ? true : false;
        }

        /// <summary>
        /// Reloads the page from scratch. It reads the intensity from the printer, snapshots both
        /// sides, disables Apply, resets all four records and copies the active panel's pair from
        /// the main window's devmode. It then enables the tabs that the main window's OverlayPanel
        /// allows and shows the first enabled side, which retakes that side's snapshot.
        /// </summary>
        public void Fill_Overlay()
        {
            GetIntensityValues();
            // These snapshots are taken before the records are loaded, so they reflect whatever
            // the controls held. ShowPageFront or ShowPageBack below replaces the one for the side
            // it shows.
            GetPageValuesFront();
            GetPageValuesBack();
            btnApplyFront.IsEnabled = false;
            btnApplyBack.IsEnabled = false;

            // Only the pair for the active panel is filled below; the other pair keeps these new
            // records.
            pOverlayF1 = new ZMOverlay();
            pOverlayB1 = new ZMOverlay();
            pOverlayF2 = new ZMOverlay();
            pOverlayB2 = new ZMOverlay();

            bOverlayPanel1 = ((MainWindow)(Application.Current.MainWindow)).m_bOverlayPanel1;
            if (bOverlayPanel1)
            {
                // Assigned from the devmode. Later handlers edit these records, and Apply writes
                // new records back to the same devmode fields.
                pOverlayF1 = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.frontOverlay1;
                pOverlayB1 = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.backOverlay1;
            }
            else
            {
                pOverlayF2 = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.frontOverlay2;
                pOverlayB2 = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.backOverlay2;
            }

            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.IsEnabled = true;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            // The page treats the first tab item as the front side and the second as the back.
            TabItem tabFront = tabOverlay.Items[0] as TabItem;
            TabItem tabBack = tabOverlay.Items[1] as TabItem;

            // None disables both tabs and shows no side, so the controls keep their earlier
            // contents, while Both selects the front tab. Setting SelectedIndex can also raise
            // tabOverlay_SelectionChanged, which shows the side again from the devmode.
            switch (((MainWindow)(Application.Current.MainWindow)).OverlayPanel)
            {
                case OptimizationSide.None:
                    tabFront.IsEnabled = false;
                    tabBack.IsEnabled = false;
                    break;
                case OptimizationSide.Front:
                    tabFront.IsEnabled = true;
                    tabBack.IsEnabled = false;
                    tabOverlay.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                case OptimizationSide.Back:
                    tabFront.IsEnabled = false;
                    tabBack.IsEnabled = true;
                    tabOverlay.SelectedIndex = 1;
                    ShowPageBack();
                    break;
                case OptimizationSide.Both:
                    tabFront.IsEnabled = true;
                    tabBack.IsEnabled = true;
                    tabOverlay.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Button_Event_Handlers

        /// <summary>
        /// Applies the front overlay. It checks the bitmap choice, saves the bitmap path and builds
        /// a new record from the controls and the canvas rectangles, then stores that record for
        /// the active panel in the devmode. Finally it validates the intensity, sends the
        /// configuration to the printer and saves the devmode to a file. It returns early, with
        /// Apply still enabled, when the bitmap is missing or the intensity is out of range.
        /// </summary>
        private void btnApplyFront_Click(object sender, RoutedEventArgs e)
        {
            string szInput = "";
            string szOutput = "";

           

            // Checks the shared strBitmapFileName, not the text box. Setting bErrMsgF lets
            // NotifyChanges and Items_CurrentChanging see this stop and keep the user on the front
            // tab.
            if (chkBitmapOverlayFront.IsChecked == true && strBitmapFileName == "")
            {
                MessageBox.Show("Please select the 1bpp/24bpp bitmap file for Overlay Bitmap", ((App)(Application.Current)).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                bErrMsgF = true;
                return;
            }

            // A new record is filled from the controls. Its Intensity is left as constructed,
            // because the intensity travels through the printer configuration instead.
            ZMOverlay Overlay = new ZMOverlay();


            //save path
            SetOverlayImagePath(((App)(Application.Current)).PrinterFullname, true, strBitmapFileName);

            Overlay.PrintOverlayPanel = Convert.ToBoolean(chkPrintOverlayFront.IsChecked);
            Overlay.EnableBitmap = Convert.ToBoolean(chkBitmapOverlayFront.IsChecked);
            Overlay.Location = cmbLocationFront.SelectedIndex;
            Overlay.Rotate180 = Convert.ToBoolean(chkRotate180Front.IsChecked);
            Overlay.Invert = Convert.ToBoolean(chkInvertFront.IsChecked);
            // With a bitmap the area is zero, the same value ShowPreview gives bitmap overlays.
            if (chkBitmapOverlayFront.IsChecked == true)
            {
                Overlay.Area.left = 0;
                Overlay.Area.top = 0;
                Overlay.Area.bottom = 0;
                Overlay.Area.right = 0;
            }
            else
            {
                // The rectangles are read from the card view's canvas, which both sides share.
                Canvas cv = ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.imageCanvas;
                // Each rectangle on the canvas overwrites the area. With several rectangles the
                // last in child order wins, and with none the area stays as the new record holds
                // it.
                foreach (Rectangle r in cv.Children.OfType<Rectangle>())
                {
                    RECTF  D = new RECTF();
                    // When dmOrientation is 1 the box is turned: coordinates are scaled by
                    // m_nCardRatio, then x becomes y and y is mirrored about the scaled canvas
                    // width. Example with ratio 10, canvas width 100 and a 30 by 10 rectangle at
                    // (20, 5): D is left 200, top 50, right 500, bottom 150. The stored area is
                    // then left 50, top 1000 - 500 = 500, right 150, bottom 1000 - 200 = 800.
                    if (((MainWindow)(Application.Current.MainWindow)).m_Devmode.dm.dmOrientation == 1)
                    {
                        D.left = ((float)Canvas.GetLeft(r) * m_nCardRatio);
                        D.top = ((float)Canvas.GetTop(r) * m_nCardRatio);
                        D.right = (float)(D.left + r.Width * m_nCardRatio);
                        D.bottom = (float)(D.top + r.Height * m_nCardRatio);						
						Overlay.Area.left = D.top;
                        Overlay.Area.top = (float)(cv.ActualWidth * m_nCardRatio - D.right);
                        Overlay.Area.right = D.bottom;
                        Overlay.Area.bottom = (float)(cv.ActualWidth * m_nCardRatio - D.left);
                        // When rotated, the area last stored in the active panel's front overlay is
                        // kept instead of the canvas box. This happens before it is replaced below.
                        if (chkRotate180Front.IsChecked==true)
                        {
                            Overlay.Area = bOverlayPanel1 ? pOverlayF1.Area : pOverlayF2.Area;
                        }
                    }
                    else
                    {
                        // Otherwise the box is only scaled; with ratio 10, left 20 and width 30
                        // become left 200 and right 500.
                        Overlay.Area.left = ((float)Canvas.GetLeft(r) * m_nCardRatio);
                        Overlay.Area.top = ((float)Canvas.GetTop(r) * m_nCardRatio);
                        Overlay.Area.right = (float)(Overlay.Area.left + r.Width * m_nCardRatio);
                        Overlay.Area.bottom = (float)(Overlay.Area.top + r.Height * m_nCardRatio);

                        if (chkRotate180Front.IsChecked == true)
                        {
                            // As in the other branch, a rotated overlay keeps the active panel's
                            // stored front area instead of the canvas box.
                            Overlay.Area = bOverlayPanel1 ? pOverlayF1.Area : pOverlayF2.Area;
                        }
                    }
                }
            }
            
            // The unit index comes from the card view's units combo, the same control
            // ShowPageFront restores it to.
            Overlay.Unit = ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.GetUnits;
            // The record replaces both this page's copy and the devmode's entry for the active
            // panel, so a later tab switch reloads it.
            if (bOverlayPanel1)
            {
                this.pOverlayF1 = Overlay;
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.frontOverlay1 = this.pOverlayF1;
            }
            else
            {
                this.pOverlayF2 = Overlay;
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.frontOverlay2 = this.pOverlayF2;
            }

            // The intensity must lie within the configuration's overlay min and max. When it is
            // out of range, Apply stops with the button still enabled and the printer
            // configuration is not sent.
            if (sliderIntensityFront.Value < oConfig.imagingParam.userPowerAdjustments.overlay.min || sliderIntensityFront.Value > oConfig.imagingParam.userPowerAdjustments.overlay.max)
            {
                MessageBox.Show(String.Format("Please enter intensity value between {0} to {1}",
                    oConfig.imagingParam.userPowerAdjustments.overlay.min, oConfig.imagingParam.userPowerAdjustments.overlay.max),
                    ((App)(Application.Current)).PrinterName,MessageBoxButton.OK,MessageBoxImage.Stop);

                return;

            }

            // Only the overlay value changes. ConfigType.SC_imaging_parameters limits the XML that is
            // composed to that group.
            oConfig.imagingParam.userPowerAdjustments.overlay.val = (int)sliderIntensityFront.Value;
            ConfigXMLWriter ConfigWriter = new ConfigXMLWriter(false);
            ConfigWriter.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SC_imaging_parameters, ref szInput, ref szOutput);
            // The composed XML is echoed to the debugger output before it is sent.
            JaguarInvoke.OutputDebugString(szInput);

            // SetXML returning 1 counts as success. Only then is the devmode saved to an XML file
            // under ALLUSERSPROFILE, named from the printer full name, serial number and IP
            // address joined by underscores.
            if(JaguarInvoke.SetXML(((App)(Application.Current)).PrinterName, "Set Config" , szInput, szInput.Length) == 1)
			{
                DevModeParser devParser = new DevModeParser();
				string szPath=System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + ((App)(Application.Current)).PrinterFullname + "_" + ((App)(Application.Current)).PrinterSerialNo + "_" + ((App)(Application.Current)).PrinterIPAddress + ".xml";
                if (devParser.SaveDevmodeXML(szPath, ref ((MainWindow)(Application.Current.MainWindow)).m_Devmode))
				{
					MessageBox.Show("Printer settings have been saved successfully", ((App)(Application.Current)).PrinterName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Information);				
				}
				else
				{
					MessageBox.Show("Failed to save printer settings", ((App)(Application.Current)).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Stop);
				}
            }
			else
			{
				  MessageBox.Show("Failed to save printer settings", ((App)(Application.Current)).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Stop);
			}
		    ((App)(Application.Current)).ApplySettings();

            // ApplySettings above runs whatever the set and save calls returned. The snapshot is
            // then retaken, so the applied state becomes the new baseline and Apply turns off.
            GetPageValuesFront();
            btnApplyFront.IsEnabled = false;
        }

        /// <summary>
        /// Back counterpart of btnApplyFront_Click, with the same steps, checks and orientation
        /// transform, using the back controls, pOverlayB1/B2, the devmode back records and
        /// bErrMsgB. The intensity it writes is the same shared overlay value that the front side
        /// uses.
        /// </summary>
        private void btnApplyBack_Click(object sender, RoutedEventArgs e)
        {
			 string szInput = "";
            string szOutput = "";

 

            // Like the front check, this reads the shared strBitmapFileName, which the front
            // side's browse or restore may also have set or cleared.
            if (chkBitmapOverlayBack.IsChecked == true && strBitmapFileName == "")
            {
                MessageBox.Show("Please select the 1bpp/24bpp bitmap file for Overlay Bitmap", ((App)(Application.Current)).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                bErrMsgB = true;
                return;
            }

            ZMOverlay Overlay = new ZMOverlay();
            //save path
            SetOverlayImagePath(((App)(Application.Current)).PrinterFullname, false, strBitmapFileName);

            Overlay.PrintOverlayPanel = Convert.ToBoolean(chkPrintOverlayBack.IsChecked);
            Overlay.EnableBitmap = Convert.ToBoolean(chkBitmapOverlayBack.IsChecked);
            Overlay.Location = cmbLocationBack.SelectedIndex;
            Overlay.Rotate180 = Convert.ToBoolean(chkRotate180Back.IsChecked);
            Overlay.Invert = Convert.ToBoolean(chkInvertBack.IsChecked);
            if (chkBitmapOverlayBack.IsChecked == true)
            {
                Overlay.Area.left = 0;
                Overlay.Area.top = 0;
                Overlay.Area.bottom = 0;
                Overlay.Area.right = 0;
            }
            else
            {
                Canvas cv = ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.imageCanvas;
                // As on the front, the last canvas rectangle sets the area. The orientation branch
                // turns and mirrors it, and the other branch only scales it.
                foreach (Rectangle r in cv.Children.OfType<Rectangle>())
                {
                    RECTF D = new RECTF();
                    if (((MainWindow)(Application.Current.MainWindow)).m_Devmode.dm.dmOrientation == 1)
                    {
                        D.left = ((float)Canvas.GetLeft(r) * m_nCardRatio);
                        D.top = ((float)Canvas.GetTop(r) * m_nCardRatio);
                        D.right = (float)(D.left + r.Width * m_nCardRatio);
                        D.bottom = (float)(D.top + r.Height * m_nCardRatio);

   
                        Overlay.Area.left = D.top;
                        Overlay.Area.top = (float)(cv.ActualWidth * m_nCardRatio - D.right);
                        Overlay.Area.right = D.bottom;
                        Overlay.Area.bottom = (float)(cv.ActualWidth * m_nCardRatio - D.left);
                        // When rotated, the active panel's stored back area replaces the one taken
                        // from the canvas.
                        if (chkRotate180Back.IsChecked==true)
                        {
                            Overlay.Area = bOverlayPanel1 ? pOverlayB1.Area : pOverlayB2.Area;
                        }
                    }
                    else
                    {
                        Overlay.Area.left = ((float)Canvas.GetLeft(r) * m_nCardRatio);
                        Overlay.Area.top = ((float)Canvas.GetTop(r) * m_nCardRatio);
                        Overlay.Area.right = (float)(Overlay.Area.left + r.Width * m_nCardRatio);
                        Overlay.Area.bottom = (float)(Overlay.Area.top + r.Height * m_nCardRatio);

                        if (chkRotate180Back.IsChecked == true)
                        {
                            Overlay.Area = bOverlayPanel1 ? pOverlayB1.Area : pOverlayB2.Area;
                        }
                    }

                }
            }

            Overlay.Unit = ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.GetUnits;

            if (bOverlayPanel1)
            {
                this.pOverlayB1 = Overlay;
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.backOverlay1 = this.pOverlayB1;
            }
            else
            {
                this.pOverlayB2 = Overlay;
                ((MainWindow)(Application.Current.MainWindow)).m_Devmode.backOverlay2 = this.pOverlayB2;
            }

            // This check comes after the record is stored. When the value is out of range, the
            // configuration is not sent.
            if (sliderIntensityBack.Value < oConfig.imagingParam.userPowerAdjustments.overlay.min || sliderIntensityBack.Value > oConfig.imagingParam.userPowerAdjustments.overlay.max)
            {
                MessageBox.Show(String.Format("Please enter intensity value between {0} to {1}",
                    oConfig.imagingParam.userPowerAdjustments.overlay.min, oConfig.imagingParam.userPowerAdjustments.overlay.max),
                    ((App)(Application.Current)).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);

                return;

            }

            oConfig.imagingParam.userPowerAdjustments.overlay.val = (int)sliderIntensityBack.Value;
            ConfigXMLWriter ConfigWriter = new ConfigXMLWriter(false);
            ConfigWriter.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SC_imaging_parameters, ref szInput, ref szOutput);
            JaguarInvoke.OutputDebugString(szInput);

            // Success again means SetXML returned 1, and both failure paths show the same message.
            if (JaguarInvoke.SetXML(((App)(Application.Current)).PrinterName, "Set Config", szInput, szInput.Length) == 1)
            {
                DevModeParser devParser = new DevModeParser();
                string szPath = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + ((App)(Application.Current)).PrinterFullname + "_" + ((App)(Application.Current)).PrinterSerialNo + "_" + ((App)(Application.Current)).PrinterIPAddress + ".xml";
                if (devParser.SaveDevmodeXML(szPath, ref ((MainWindow)(Application.Current.MainWindow)).m_Devmode))
                {
                    MessageBox.Show("Printer settings have been saved successfully", ((App)(Application.Current)).PrinterName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Failed to save printer settings", ((App)(Application.Current)).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Stop);
                }
            }
            else
            {
                MessageBox.Show("Failed to save printer settings", ((App)(Application.Current)).PrinterName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Stop);
            }
            ((App)(Application.Current)).ApplySettings();

            // The snapshot is retaken and Apply turned off once the set and save calls have
            // finished, whatever they returned.
            GetPageValuesBack();
            btnApplyBack.IsEnabled = false;
        }

        #endregion

        #region Slider_Events_Handlers

        /// <summary>
        /// Keeps the second intensity control in step and re-evaluates Apply. WPF raises
        /// ValueChanged only on an actual change, so the mirror write in
        /// IntensityFront_ValueChanged ends the exchange instead of looping.
        /// </summary>
        private void sliderIntensityFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double d_Value = (sender as Slider).Value;
            IntensityFront.Value = d_Value;

            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Writes the paired value back to the main slider, whose own handler then re-evaluates
        /// Apply.
        /// </summary>
        private void IntensityFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double d_Value = (sender as Slider).Value;
            sliderIntensityFront.Value = d_Value;
        }

        /// <summary>
        /// Back counterpart, with the same mirroring through IntensityBack.
        /// </summary>
        private void sliderIntensityBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double d_Value = (sender as Slider).Value;
            IntensityBack.Value = d_Value;

            UpdateApplyBtnStatusBack();
        }

        private void IntensityBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double d_Value = (sender as Slider).Value;
            sliderIntensityBack.Value = d_Value;
        }

        #endregion

        #region Restore_Defaults

        /// <summary>
        /// Resets the front controls to their defaults: overlay on, bitmap off, path cleared, Full
        /// Card, no rotation or inversion, intensity 100. Setting IsChecked in code raises no Click
        /// event, so this method sets the enabled states directly instead of going through the
        /// check box handlers. The defaults are previewed but not stored in any record; Apply must
        /// be pressed to keep them.
        /// </summary>
        private void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
        {
            this.chkPrintOverlayFront.IsChecked = true;
            this.chkBitmapOverlayFront.IsChecked = false;
            this.chkBitmapOverlayFront.IsEnabled = true;
            this.btnBitmapBrowseFront.IsEnabled = false;
            this.txtBitmapFilePath.Text = "";
            // This also clears the path that the back side reads, because the field is shared.
            this.strBitmapFileName = "";
            this.txtBitmapFilePath.IsEnabled = false;
            // If the index changes, cmbLocationFront_SelectionChanged runs at once and refreshes
            // the controls and preview from the active record before the remaining lines here run.
            this.cmbLocationFront.SelectedIndex = 0;
            this.cmbLocationFront.IsEnabled = true;
            this.chkRotate180Front.IsChecked = false;
            this.chkRotate180Front.IsEnabled = false;
            this.chkInvertFront.IsChecked = false;
            this.chkInvertFront.IsEnabled = false;
            // A Slider coerces 100 into its Minimum..Maximum range, so a configured maximum below
            // 100 yields that maximum instead.
            this.sliderIntensityFront.Value = 100;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
            // A fresh record is used, not the active panel's, so the preview shows the defaults
            // without changing pOverlayF1 or pOverlayF2.
            ZMOverlay Overlay = new ZMOverlay();

            Overlay.PrintOverlayPanel = Convert.ToBoolean(this.chkPrintOverlayFront.IsChecked);
            Overlay.EnableBitmap = Convert.ToBoolean(this.chkBitmapOverlayFront.IsChecked);
            Overlay.Location = this.cmbLocationFront.SelectedIndex;
            Overlay.Rotate180 = Convert.ToBoolean(this.chkRotate180Front.IsChecked);
            Overlay.Invert = Convert.ToBoolean(this.chkInvertFront.IsChecked);
            Overlay.Intensity = Convert.ToInt32(this.sliderIntensityFront.Value.ToString());
            Overlay.Area.left = 0;
            Overlay.Area.top = 0;
            Overlay.Area.bottom = 0;
            Overlay.Area.right = 0;
            ShowPreview(Overlay);

            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.IsEnabled = true;

            //enable cardview controls on Restore setting
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            // Compares the defaults against the snapshot, so Apply is enabled only if they differ
            // from the applied state.
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back counterpart of btnRestoreDefaultsFront_Click, with the same defaults, the same
        /// shared-path clearing and the same preview of a fresh record.
        /// </summary>
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            this.chkPrintOverlayBack.IsChecked = true;
            this.chkBitmapOverlayBack.IsChecked = false;
            this.chkBitmapOverlayBack.IsEnabled = true;
            this.btnBitmapBrowseBack.IsEnabled = false;
            this.txtBitmapFilePathBack.Text = "";
            this.strBitmapFileName = "";
            this.txtBitmapFilePathBack.IsEnabled = false;
            this.cmbLocationBack.SelectedIndex = 0;
            this.cmbLocationBack.IsEnabled = true;
            this.chkRotate180Back.IsChecked = false;
            this.chkRotate180Back.IsEnabled = false;
            this.chkInvertBack.IsChecked = false;
            this.chkInvertBack.IsEnabled = false;
            this.sliderIntensityBack.Value = 100;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();

            ZMOverlay Overlay = new ZMOverlay();

            Overlay.PrintOverlayPanel = Convert.ToBoolean(this.chkPrintOverlayBack.IsChecked);
            Overlay.EnableBitmap = Convert.ToBoolean(this.chkBitmapOverlayBack.IsChecked);
            Overlay.Location = this.cmbLocationBack.SelectedIndex;
            Overlay.Rotate180 = Convert.ToBoolean(this.chkRotate180Back.IsChecked);
            Overlay.Invert = Convert.ToBoolean(this.chkInvertBack.IsChecked);
            Overlay.Intensity = Convert.ToInt32(this.sliderIntensityBack.Value.ToString());
            Overlay.Area.left = 0;
            Overlay.Area.top = 0;
            Overlay.Area.bottom = 0;
            Overlay.Area.right = 0;
            ShowPreview(Overlay);

            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.IsEnabled = true;

            //enable cardview controls on Restore setting
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            UpdateApplyBtnStatusBack();
        }

        #endregion

        #region Show_Page

        /// <summary>
        /// Fills the front controls from the active panel's front record and the shared intensity,
        /// and points the card view at the front side and its area. It then loads the saved bitmap
        /// path, refreshes the enabled states and preview, restores the unit and retakes the
        /// snapshot. bShowPageFront stays false throughout, so the events raised by these writes do
        /// not toggle Apply.
        /// </summary>
        private void ShowPageFront()
        {
            bShowPageFront = false;
            ((MainWindow)(Application.Current.MainWindow)).SetCardViewPage(true);
            // The fresh record is replaced at once by the active panel's front record.
            ZMOverlay overlay = new ZMOverlay();

            if (bOverlayPanel1)
            {
                overlay = this.pOverlayF1;
            }
            else
            {
                overlay = this.pOverlayF2;
            }

            // Setting these in code raises no Click handlers; UpdateControlsF below applies their
            // effects once all are set.
            chkPrintOverlayFront.IsChecked = Convert.ToBoolean(overlay.PrintOverlayPanel);
            chkBitmapOverlayFront.IsChecked = Convert.ToBoolean(overlay.EnableBitmap);
            // A changed index raises cmbLocationFront_SelectionChanged, which writes the index
            // back into the active record, unchecks Rotate 180 and runs UpdateControlsF. Rotate
            // 180 is set on the next line, so that unchecking does not stick.
            cmbLocationFront.SelectedIndex = overlay.Location;
            chkRotate180Front.IsChecked = Convert.ToBoolean(overlay.Rotate180);
            chkInvertFront.IsChecked = Convert.ToBoolean(overlay.Invert);
            // The intensity comes from the printer configuration, not the record, and is the same
            // value the back side shows.
            sliderIntensityFront.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.val);
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.SelectedArea = overlay.Area;

            // Must run before UpdateControlsF, which copies strBitmapFileName into the path box
            // when the bitmap overlay is on. If the registry key or value is missing, the field
            // keeps its previous content.
            GetOverlayImagePath(((App)(Application.Current)).PrinterFullname, true, ref strBitmapFileName);

            UpdateControlsF();

            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.cmbUnits.SelectedIndex = overlay.Unit;
            // The snapshot is taken only after all controls have settled, so it matches what the
            // user sees.
            GetPageValuesFront();

            this.bShowPageFront = true;
        }

        /// <summary>
        /// Back counterpart of ShowPageFront. It also clears the card view canvas before drawing
        /// the back side, and it reads the back registry value.
        /// </summary>
        private void ShowPageBack()
        {
            bShowPageBack = false;
            ((MainWindow)(Application.Current.MainWindow)).SetCardViewPage(false);
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.imageCanvas.Children.Clear();
            ZMOverlay overlay = new ZMOverlay();

            if (bOverlayPanel1)
            {
                overlay = this.pOverlayB1;
            }
            else
            {
                overlay = this.pOverlayB2;
            }


            chkPrintOverlayBack.IsChecked = Convert.ToBoolean(overlay.PrintOverlayPanel);
            chkBitmapOverlayBack.IsChecked = Convert.ToBoolean(overlay.EnableBitmap);
            cmbLocationBack.SelectedIndex = overlay.Location;
            chkRotate180Back.IsChecked = Convert.ToBoolean(overlay.Rotate180);
            chkInvertBack.IsChecked = Convert.ToBoolean(overlay.Invert);
            sliderIntensityBack.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.val);
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.SelectedArea = overlay.Area;

            GetOverlayImagePath(((App)(Application.Current)).PrinterFullname, false, ref strBitmapFileName);

            UpdateControlsB();

            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.cmbUnits.SelectedIndex = overlay.Unit;
            GetPageValuesBack();

            this.bShowPageBack = true;
        }

        #endregion

        #region UpdateControlsF

        /// <summary>
        /// Clears the card view's move, add and delete area toggles and stores the new location in
        /// the active front record. It also unchecks Rotate 180, so a location change starts
        /// unrotated before the enabled states and preview are refreshed.
        /// </summary>
        private void cmbLocationFront_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.MoveRectArea.IsChecked = false;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.AddRectArea.IsChecked = false;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.DeleteRectArea.IsChecked = false;

            if (bOverlayPanel1)
            {
                this.pOverlayF1.Location = this.cmbLocationFront.SelectedIndex;
            }
            else
            {
                this.pOverlayF2.Location = this.cmbLocationFront.SelectedIndex;
            }
             if (chkRotate180Front.IsChecked == true)
            {
                this.chkRotate180Front.IsChecked = false;          
            } 
            // UpdateControlsF sets SelectedIndex itself, which re-enters this handler and so
            // UpdateControlsF. The nested call finds index 0 already set and does not change it
            // again, so the recursion stops after one level.
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back counterpart of cmbLocationFront_SelectionChanged, writing into pOverlayB1 or
        /// pOverlayB2 and refreshing through UpdateControlsB.
        /// </summary>
        private void cmbLocationBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.MoveRectArea.IsChecked = false;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.AddRectArea.IsChecked = false;
            ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.DeleteRectArea.IsChecked = false;

            if (bOverlayPanel1)
            {
                this.pOverlayB1.Location = this.cmbLocationBack.SelectedIndex;
            }
            else
            {
                this.pOverlayB2.Location = this.cmbLocationBack.SelectedIndex;
            }
            if (chkRotate180Back.IsChecked == true)
            {
                this.chkRotate180Back.IsChecked = false;
            }     
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        //UpdateControlsF
        private void UpdateControlsF()
        {
            // Derives the front controls' enabled states from three cases. With the overlay off,
            // every option is cleared and disabled, the card view is disabled with its units
            // reset, and no preview is drawn. With a bitmap, the path box and browse button are
            // live and the location is forced to Full Card. Otherwise the location decides: Full
            // Card disables Rotate 180, Smartcard or Magnetic Stripe allow rotation without area
            // editing, and the two area choices allow editing unless rotated.
            if (chkPrintOverlayFront.IsChecked == false)
            {
                this.chkBitmapOverlayFront.IsChecked = false;
                this.chkBitmapOverlayFront.IsEnabled = false;
                this.cmbLocationFront.SelectedIndex = 0;
                this.cmbLocationFront.IsEnabled = false;
                this.sliderIntensityFront.IsEnabled = false;
                this.IntensityFront.IsEnabled = false;
                this.chkInvertFront.IsChecked = false;
                this.chkInvertFront.IsEnabled = false;
                this.chkRotate180Front.IsChecked = false;
                this.chkRotate180Front.IsEnabled = false;
                this.btnBitmapBrowseFront.IsEnabled = false;
                this.txtBitmapFilePath.Text = "";
                this.txtBitmapFilePath.IsEnabled = false;
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();

                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.IsEnabled = false;

                //disable cardview controls when print overlay is unchecked
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                
                //reset cardview units combobox when print overlay is unchecked
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;

                return;
            }
            else
            {
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.IsEnabled = true;

                //enable cardview controls on front overlay
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            }

            if (chkBitmapOverlayFront.IsChecked == true)
            {
                this.txtBitmapFilePath.IsEnabled = true;
                // The box shows the shared field, which holds the path loaded from the registry or
                // chosen by browsing.
                this.txtBitmapFilePath.Text = strBitmapFileName;
                this.btnBitmapBrowseFront.IsEnabled = true;
                // With a bitmap the location is forced to 0 (Full Card) in both the combo and the
                // active record, and the combo is locked.
                this.cmbLocationFront.SelectedIndex = 0;
                if (bOverlayPanel1)
                {
                    pOverlayF1.Location = 0;
                }
                else
                {
                    pOverlayF2.Location = 0;
                }
                this.cmbLocationFront.IsEnabled = false;
                this.chkInvertFront.IsEnabled = true;
                this.chkRotate180Front.IsEnabled = true;
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();

                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = false;
            }
            else
            {
                this.chkBitmapOverlayFront.IsEnabled = true;
                this.txtBitmapFilePath.IsEnabled = false;
                this.btnBitmapBrowseFront.IsEnabled = false;
                this.txtBitmapFilePath.Text = "";
                // Turning the bitmap off forgets the chosen path, so Apply then saves an empty
                // path for this side and panel.
                this.strBitmapFileName = "";
                this.chkInvertFront.IsChecked = false;
                this.chkInvertFront.IsEnabled = false;
                this.cmbLocationFront.IsEnabled = true;

                //check location
                if (cmbLocationFront.SelectedIndex == 0)//Full Card
                {
                    // Full Card admits no rotation, so both the check box and the active record
                    // are cleared.
                    this.chkRotate180Front.IsChecked = false;
                    if (bOverlayPanel1)
                        pOverlayF1.Rotate180 = false;
                    else
                        pOverlayF2.Rotate180 = false;
                    this.chkRotate180Front.IsEnabled = false;
                    ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                else if (cmbLocationFront.SelectedIndex == 3 || cmbLocationFront.SelectedIndex == 4) //Smartcard || Magnetic stripe
                {
                    // These locations allow rotation but never area editing.
                    this.chkRotate180Front.IsEnabled = true;
                    ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = false;

                }
                else
                {
                    // Defined and UnDefined Areas can be edited on the card view only while not
                    // rotated. A rotated overlay keeps its stored area, as Apply does.
                    this.chkRotate180Front.IsEnabled = true;
                    if (chkRotate180Front.IsChecked == true)
                    {
                        ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = false;
                    }
                    else
                    {
                        ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = true;
                    }
                }
                
            }

            this.sliderIntensityFront.IsEnabled = true;
            this.IntensityFront.IsEnabled = true;
            // Both enabled cases end here. ShowPreview reads the side's controls again and redraws
            // the card view.
            if (bOverlayPanel1)
            {
                ShowPreview(pOverlayF1);
            }
            else
            {
                ShowPreview(pOverlayF2);
            }
        }

        /// <summary>
        /// Back counterpart of UpdateControlsF, with the same three cases and location rules
        /// applied to the back controls and pOverlayB1/B2.
        /// </summary>
        private void UpdateControlsB()
        {
            if (chkPrintOverlayBack.IsChecked == false)
            {
                this.chkBitmapOverlayBack.IsChecked = false;
                this.chkBitmapOverlayBack.IsEnabled = false;
                this.cmbLocationBack.SelectedIndex = 0;
                this.cmbLocationBack.IsEnabled = false;
                this.sliderIntensityBack.IsEnabled = false;
                this.IntensityBack.IsEnabled = false;
                this.chkInvertBack.IsChecked = false;
                this.chkInvertBack.IsEnabled = false;
                this.chkRotate180Back.IsChecked = false;
                this.chkRotate180Back.IsEnabled = false;
                this.btnBitmapBrowseBack.IsEnabled = false;
                this.txtBitmapFilePathBack.Text = "";
                this.txtBitmapFilePathBack.IsEnabled = false;
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();

                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.IsEnabled = false;
                //disable cardview controls when print overlay is unchecked
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;

                //reset cardview units combobox when print overlay is unchecked
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
                return;
            }
            else
            {
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.IsEnabled = true;
                 //enable cardview controls on back overlay
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            }

            if (chkBitmapOverlayBack.IsChecked == true)
            {
                this.txtBitmapFilePathBack.IsEnabled = true;
                this.txtBitmapFilePathBack.Text = strBitmapFileName;
                this.btnBitmapBrowseBack.IsEnabled = true;
                this.cmbLocationBack.SelectedIndex = 0;
                if (bOverlayPanel1)
                {
                    pOverlayB1.Location = 0;
                }
                else
                {
                    pOverlayB2.Location = 0;
                }
                this.cmbLocationBack.IsEnabled = false;
                this.chkInvertBack.IsEnabled = true;
                this.chkRotate180Back.IsEnabled = true;
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();

                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = false;
            }
            else
            {
                this.chkBitmapOverlayBack.IsEnabled = true;
                this.txtBitmapFilePathBack.IsEnabled = false;
                this.btnBitmapBrowseBack.IsEnabled = false;
                this.txtBitmapFilePathBack.Text = "";
                // As on the front, this empties the shared path field, which the front side also
                // reads.
                this.strBitmapFileName = "";
                this.chkInvertBack.IsChecked = false;
                this.chkInvertBack.IsEnabled = false;
                this.cmbLocationBack.IsEnabled = true;

                //check location
                if (cmbLocationBack.SelectedIndex == 0)
                {
                    this.chkRotate180Back.IsChecked = false;
                    if (bOverlayPanel1)
                        pOverlayB1.Rotate180 = false;
                    else
                        pOverlayB2.Rotate180 = false;
                    this.chkRotate180Back.IsEnabled = false;
                    ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                else if (cmbLocationBack.SelectedIndex == 3 || cmbLocationBack.SelectedIndex == 4)
                {
                    this.chkRotate180Back.IsEnabled = true;
                    ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                else
                {
                    this.chkRotate180Back.IsEnabled = true;
                    if (chkRotate180Back.IsChecked == true)
                    {
                        ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = false;
                    }
                    else
                    {
                        ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = true;
                    }
                }
            }

            this.sliderIntensityBack.IsEnabled = true;
            this.IntensityBack.IsEnabled = true;

            if (bOverlayPanel1)
            {
                ShowPreview(pOverlayB1);
            }
            else
            {
                ShowPreview(pOverlayB2);
            }
            
        }

        #endregion

        #region Overlay_Preview

        /// <summary>
        /// Copies the current tab's options into the given record and pushes it to the card view. A
        /// bitmap, or a Full Card, Smartcard or Magnetic Stripe location, gets a zero area. Defined
        /// or UnDefined Areas take the area currently selected on the card view. The canvas is
        /// cleared each time before SetOverlaySettings redraws it.
        /// </summary>
        private void ShowPreview(ZMOverlay overlay)
        {
            if (nSelectedTabIndex == 0)
            {
                overlay.EnableBitmap = Convert.ToBoolean(this.chkBitmapOverlayFront.IsChecked);
                overlay.Rotate180 = Convert.ToBoolean(this.chkRotate180Front.IsChecked);
                overlay.Invert = Convert.ToBoolean(this.chkInvertFront.IsChecked);
                overlay.Location = this.cmbLocationFront.SelectedIndex;
                overlay.Intensity = Convert.ToInt32(this.sliderIntensityFront.Value.ToString());
            }
            else
            {
                overlay.EnableBitmap = Convert.ToBoolean(this.chkBitmapOverlayBack.IsChecked);
                overlay.Rotate180 = Convert.ToBoolean(this.chkRotate180Back.IsChecked);
                overlay.Invert = Convert.ToBoolean(this.chkInvertBack.IsChecked);
                overlay.Location = this.cmbLocationBack.SelectedIndex;
                overlay.Intensity = Convert.ToInt32(this.sliderIntensityBack.Value.ToString());
            }

            if (overlay.EnableBitmap)
            {
                // For a bitmap the area is zeroed, the card view's selection is reset and area
                // editing is disabled, though the area manager stays visible.
                overlay.Area.left = 0;
                overlay.Area.right = 0;
                overlay.Area.top = 0;
                overlay.Area.bottom = 0;

                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.SelectedArea = overlay.Area;

                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = false;
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.imageCanvas.Children.Clear();
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.SetOverlaySettings = overlay;
            }
            else
            {
                // Locations 1 and 2 keep the user's drawn area, and editing stays open unless
                // Rotate 180 is set.
                if ((overlay.Location == 1) || (overlay.Location == 2))
                {
                    overlay.Area = ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.SelectedArea;
                    ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                    if (overlay.Rotate180!=false)
                    {
                        ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = false;
                    }
                    else
                    {
                        ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = true;
                    }
                    
                }
                else
                {
                    // Other locations use a zero area and lock area editing.
                    overlay.Area.left = 0;
                    overlay.Area.right = 0;
                    overlay.Area.top = 0;
                    overlay.Area.bottom = 0;
                    ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.SelectedArea = overlay.Area;
                    ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                    ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.imageCanvas.Children.Clear();
                ((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.SetOverlaySettings = overlay;
            }
        }

        #endregion

        #region Bitmap_Browse

        /// <summary>
        /// Lets the user pick a .bmp or .jpg file for the front bitmap. The file is accepted only
        /// if it decodes and has 1 or 24 bits per pixel. Any rejection clears the shared path field
        /// and leaves the text box as it was.
        /// </summary>
        private void btnBitmapBrowseFront_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            dlg.RestoreDirectory = true;
            // Cancelling the dialog leaves the path and the preview unchanged.
            if (dlg.ShowDialog() == true)
            {
                BitmapImage b = new BitmapImage();
                b.BeginInit();
                // PreservePixelFormat keeps the file's own pixel format, so Format.BitsPerPixel
                // below reports what the file holds and not a converted format.
                b.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                // An unreadable or non-image file makes EndInit throw, and that case is reported
                // with the same message as a wrong pixel format.
                try
                {
                    b.UriSource = new Uri(dlg.FileName);
                    b.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    MessageBox.Show("The bitmap must be a 1bpp/24bpp.", ((App)(Application.Current)).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }

                // An 8-bit grayscale or a 32-bit image is rejected here, while a 1-bit monochrome
                // or a 24-bit colour image passes.
                if (b.Format.BitsPerPixel != 1 && b.Format.BitsPerPixel != 24)
                {
                    strBitmapFileName = "";
                    MessageBox.Show("The bitmap must be a 1bpp/24bpp.", ((App)(Application.Current)).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }

                strBitmapFileName = dlg.FileName;
                // Setting the text raises txtBitmapFilePath_TextChanged, which re-evaluates Apply
                // before the preview is redrawn.
                txtBitmapFilePath.Text = strBitmapFileName;
                if (bOverlayPanel1)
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
        /// Back counterpart of btnBitmapBrowseFront_Click, with the same filter and pixel-format
        /// rules, writing the shared path field and the back path box.
        /// </summary>
        private void btnBitmapBrowseBack_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == true)
            {
                BitmapImage b = new BitmapImage();
                b.BeginInit();
                b.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                try
                {
                    b.UriSource = new Uri(dlg.FileName);
                    b.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    MessageBox.Show("The bitmap must be a 1bpp/24bpp.", ((App)(Application.Current)).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }

                if (b.Format.BitsPerPixel != 1 && b.Format.BitsPerPixel != 24)
                {
                    strBitmapFileName = "";
                    MessageBox.Show("The bitmap must be a 1bpp/24bpp.", ((App)(Application.Current)).PrinterName, MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }
                strBitmapFileName = dlg.FileName;
                txtBitmapFilePathBack.Text = strBitmapFileName;

                if (bOverlayPanel1)
                {
                    ShowPreview(pOverlayB1);
                }
                else
                {
                    ShowPreview(pOverlayB2);
                }
            }
        }

        #endregion

        #region Get_Set_Bitmap_Name

        /// <summary>
        /// Reads the saved bitmap path for one side and panel from the printer's TELVOTIX_SETTING
        /// registry key. Returns false when the key does not exist.
        /// </summary>
        public bool GetOverlayImagePath(string PrinterName, bool bFront, ref string Filepath)
        {
            // The value names and values are copied into a dictionary while the key is open, so
            // the lookups below still work after the key is disposed.
            Dictionary<string, object> dictionary;
            using (var d = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Print\Printers\" + PrinterName + @"\TELVOTIX_SETTING"))
            {
                if (null == d)
                    return false;
                dictionary = d.GetValueNames().ToDictionary(name => name, d.GetValue);
            }
            object value; 
            // The value name is picked by side and active panel, mirroring SetOverlayImagePath.
            if (bFront)
            {
                if (bOverlayPanel1)
                {
                    dictionary.TryGetValue(OPFILENAME_FRONT_KEY, out value);
                }
                else
                {
                    dictionary.TryGetValue(OP2FILENAME_FRONT_KEY, out value);
                }

            }
            else
            {
                if (bOverlayPanel1)
                {
                    dictionary.TryGetValue(OPFILENAME_BACK_KEY, out value);
                }
                else
                {
                    dictionary.TryGetValue(OP2FILENAME_BACK_KEY, out value);
                }
            }
            // A missing value leaves Filepath as the caller passed it and the method still returns
            // true. A value that is not a string makes the cast throw.
            if (value != null)
                Filepath = (string)value;

            return true;
        }

        /// <summary>
        /// Stores the bitmap path for one side under the value name for that side and the active
        /// panel, through JaguarInvoke. It returns true whatever that call does.
        /// </summary>
        public bool SetOverlayImagePath(string PrinterName, bool bFront, string Filepath)
        {            
            if (bFront)
            {
                if (bOverlayPanel1)
                    JaguarInvoke.SetOverlayImagePath(PrinterName, OPFILENAME_FRONT_KEY, Filepath); 
                else
                    JaguarInvoke.SetOverlayImagePath(PrinterName, OP2FILENAME_FRONT_KEY, Filepath); 
            }
            else
            {
                if (bOverlayPanel1)
                    JaguarInvoke.SetOverlayImagePath(PrinterName, OPFILENAME_BACK_KEY, Filepath);
                else
                    JaguarInvoke.SetOverlayImagePath(PrinterName, OP2FILENAME_BACK_KEY, Filepath); 
            }
            return true;
        }

        #endregion

        #region Control_Events

        /// <summary>
        /// Toggling the overlay only re-derives the enabled states. The record's PrintOverlayPanel
        /// changes only when Apply reads the check box.
        /// </summary>
        private void chkPrintOverlayFront_Click(object sender, RoutedEventArgs e)
        {
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        private void chkPrintOverlayBack_Click(object sender, RoutedEventArgs e)
        {
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Stores the new bitmap state in the active panel's front record, then refreshes the
        /// enabled states, preview and Apply.
        /// </summary>
        private void chkBitmapOverlayFront_Click(object sender, RoutedEventArgs e)
        {
            if (chkBitmapOverlayFront.IsChecked == true)
            {
                if (bOverlayPanel1)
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
                if (bOverlayPanel1)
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
        /// Back counterpart, storing the bitmap state in pOverlayB1 or pOverlayB2.
        /// </summary>
        private void chkBitmapOverlayBack_Click(object sender, RoutedEventArgs e)
        {
            if (chkBitmapOverlayBack.IsChecked == true)
            {
                if (bOverlayPanel1)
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
                if (bOverlayPanel1)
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
        /// Stores Rotate 180 in the active panel's front record. The refresh then locks area
        /// editing while rotation is on for Defined or UnDefined Areas.
        /// </summary>
        private void chkRotate180Front_Click(object sender, RoutedEventArgs e)
        {
            if (bOverlayPanel1)
            {
                if (chkRotate180Front.IsChecked == true)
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
                if (chkRotate180Front.IsChecked == true)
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
        /// Back counterpart, storing the rotation in pOverlayB1 or pOverlayB2.
        /// </summary>
        private void chkRotate180Back_Click(object sender, RoutedEventArgs e)
        {
            if (bOverlayPanel1)
            {
                if (chkRotate180Back.IsChecked == true)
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
                if (chkRotate180Back.IsChecked == true)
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
        /// UpdateControlsF enables Invert only in the bitmap case. This handler stores its state in
        /// the active front record and refreshes, like the other check boxes.
        /// </summary>
        private void chkInvertFront_Click(object sender, RoutedEventArgs e)
        {
            if (bOverlayPanel1)
            {
                if (chkInvertFront.IsChecked == true)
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
                if (chkInvertFront.IsChecked == true)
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

        private void chkInvertBack_Click(object sender, RoutedEventArgs e)
        {
            if (bOverlayPanel1)
            {
                if (chkInvertBack.IsChecked == true)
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
                if (chkInvertBack.IsChecked == true)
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
        /// Fires for typing, browsing, restore and the clears done in code by UpdateControlsF. Each
        /// re-evaluates Apply, which is skipped while the page is being filled.
        /// </summary>
        private void txtBitmapFilePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatusFront();
        }

        private void txtBitmapFilePathBack_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatusBack();
        }

        #endregion

        #region Case_1

        /// <summary>
        /// SelectionChanged bubbles up from nested selectors such as the location combos, so only
        /// events raised by a TabControl are handled. The newly selected side is reloaded from the
        /// devmode and shown, unless its last Apply stopped for a missing bitmap. In that case its
        /// unapplied controls are left as they are.
        /// </summary>
        private void tabOverlay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source.GetType() == typeof(TabControl))
            {
                ((e.OriginalSource as TabControl).SelectedItem as TabItem).Focus();

                // Recorded before ShowPageFront or ShowPageBack runs, so ShowPreview reads the
                // correct side's controls.
                nSelectedTabIndex = this.tabOverlay.SelectedIndex;

                if (nSelectedTabIndex == 0)
                {
                    if (!bErrMsgF)
                    {
                        if (bOverlayPanel1)
                        {
                            // The devmode copy replaces the page's record, so any unapplied edits
                            // on this side are dropped.
                            pOverlayF1 = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.frontOverlay1;
                        }
                        else
                        {
                            pOverlayF2 = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.frontOverlay2;
                        }
                        ShowPageFront();
                    }
                }
                else
                {
                    if (!bErrMsgB)
                    {
                        if (bOverlayPanel1)
                        {
                            pOverlayB1 = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.backOverlay1;
                        }
                        else
                        {
                            pOverlayB2 = ((MainWindow)(Application.Current.MainWindow)).m_Devmode.backOverlay2;
                        }
                        ShowPageBack();
                    }
                }
            }
        }

        /// <summary>
        /// Called with the index of the side being left. If that side's Apply is enabled, it asks
        /// whether to apply. OK runs the side's Apply handler and returns false if it stopped for a
        /// missing bitmap; any other answer turns Apply off and, outside a tab change, reloads the
        /// whole page. It returns true in every other case.
        /// </summary>
        public bool NotifyChanges(int nIndex)
        {
            bool bRetVal = true;
            // Both error flags are cleared first, so only an Apply run by this call can set them.
            bErrMsgF = false;
            bErrMsgB = false;

            if (nIndex == 0)
            {
                if (btnApplyFront.IsEnabled)
                {
                    txtBitmapFilePath.Focus();
                    IntensityFront.Focus();
                    // OK applies the changes; any other answer discards them.
                    MessageBoxResult res = MessageBox.Show("Do you want to apply the changes?", ((App)(Application.Current)).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                    if (res == MessageBoxResult.OK)
                    {
                        // The handler is called directly with a null event argument, which it
                        // never reads.
                        btnApplyFront_Click(this, null);
                        if (bErrMsgF)
                            bRetVal = false;
                    }
                    else
                    {
                        btnApplyFront.IsEnabled = false;
                        // During a tab change the reload is skipped, and the newly selected tab's
                        // SelectionChanged handling reloads that side instead.
                        if (!this.bTabChange)
                            Fill_Overlay();
                    }
                }
            }
            else
            {
                if (btnApplyBack.IsEnabled)
                {
                    txtBitmapFilePathBack.Focus();
                    IntensityBack.Focus();
                    MessageBoxResult res = MessageBox.Show("Do you want to apply the changes?", ((App)(Application.Current)).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                    if (res == MessageBoxResult.OK)
                    {
                        btnApplyBack_Click(this, null);
                        if (bErrMsgB)
                            bRetVal = false;
                    }
                    else
                    {
                        btnApplyBack.IsEnabled = false;
                        if (!this.bTabChange)
                            Fill_Overlay();
                    }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Runs before the tab selection moves, while CurrentItem is still the tab being left. Its
        /// header text decides the side, and any header other than "FRONT" is treated as the back.
        /// </summary>
        void Items_CurrentChanging(object sender, CurrentChangingEventArgs e)
        {
            TabItem current = ((ICollectionView)sender).CurrentItem as TabItem;
            if (current == null)
                return;

            // Marks the tab change so NotifyChanges skips Fill_Overlay when the user declines.
            bTabChange = true;

            if (current.Header.ToString() == "FRONT")
            {
                this.NotifyChanges(0);
                if (bErrMsgF)
                {
                    // Cancelling and reselecting the current item hold the tab control on the side
                    // whose Apply stopped. Focus is restored later through the dispatcher, after
                    // the current selection processing has finished.
                    e.Cancel = true;
                    tabOverlay.SelectedItem = current;
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        (tabOverlay.Items[0] as TabItem).Focus();
                        this.UpdateLayout();
                    }));
                }
            }
            else
            {
                this.NotifyChanges(1);
                if (bErrMsgB)
                {
                    e.Cancel = true;
                    tabOverlay.SelectedItem = current;
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        (tabOverlay.Items[1] as TabItem).Focus();
                        this.UpdateLayout();
                    }));
                }
            }

            // Reset so that a NotifyChanges call made outside a tab change reloads the page when
            // the user declines.
            bTabChange = false;
        }
        
        #endregion
    }
}
