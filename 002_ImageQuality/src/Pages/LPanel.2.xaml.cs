/*
 * Edits the front and back laminate-panel settings of a card printer on a two-tab WPF page and
 * writes them back to the printer. Each side has a working LaminatePanel (pLaminateF1/B1) taken
 * from the main window's devmode, an LPanelControls snapshot of the last loaded or applied control
 * state, and a bShowPage flag. Control handlers update the working panel and call
 * UpdateControlsF/B to enable or reset dependent controls and redraw the card preview; they then
 * compare the controls with the snapshot to enable Apply. Apply builds a new panel from the
 * controls and the canvas rectangle, stores it in the devmode, sends the full printer
 * configuration held in oConfig, saves the devmode XML file and retakes the snapshot. Leaving a
 * tab with unapplied edits goes through Items_CurrentChanging and NotifyChanges, which offer to
 * apply the edits and cancel the switch if that Apply stops on a missing bitmap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using XMLParser;
using ImageQuality.Communication;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace ImageQuality.Pages
{
    // Interaction logic for LPanel.xaml
    public partial class LPanel : Page
    {
        #region Fields
        /// <summary>
        /// Parser kept by the page; the Apply handlers create their own DevModeParser to save the
        /// devmode file.
        /// </summary>
        DevModeParser devParser = new DevModeParser();
        /// <summary>
        /// Working copy of the front laminate settings. Fill_LPanel and tabLPanel_SelectionChanged
        /// load it from the devmode's FrontLaminate1, and the front checkbox and combo handlers
        /// edit it. btnApplyFront_Click replaces it with the panel it builds and writes it back.
        /// </summary>
        public LaminatePanel pLaminateF1;
        /// <summary>
        /// Back counterpart of pLaminateF1, loaded from and written back to the devmode's
        /// BackLaminate1.
        /// </summary>
        public LaminatePanel pLaminateB1;

        /// <summary>
        /// Bitmap path chosen for the L panel. Both tabs use this one field: the registry read in
        /// ShowPageFront/Back, the browse buttons, the restore-defaults buttons and
        /// UpdateControlsF/B all write it, and both Apply handlers read it. Whichever side wrote it
        /// last decides its value.
        /// </summary>
        public string strBitmapFileName = "";
        /// <summary>
        /// Snapshot of the front controls, taken by GetPageValuesFront after the page is loaded or
        /// applied. UpdateApplyBtnStatusFront compares the live controls with it to decide whether
        /// Apply is enabled.
        /// </summary>
        LPanelControls PageControlFront = new LPanelControls();
        /// <summary>
        /// Back snapshot, taken by GetPageValuesBack and read by UpdateApplyBtnStatusBack.
        /// </summary>
        LPanelControls PageControlBack = new LPanelControls();

        /// <summary>
        /// Value names under the printer's TELVOTIX_SETTING registry key that hold each side's bitmap
        /// path.
        /// </summary>
        const string LAMFILENAME_FRONT_KEY = "LaminateFileNameFront";
        const string LAMFILENAME_BACK_KEY = "LaminateFileNameBack";

        /// <summary>
        /// Printer configuration parsed in GetIntensityValues. Its overlay min, max and val set up
        /// both sides' intensity sliders. Each Apply writes its slider into overlay.val and sends
        /// the whole configuration back, so front and back share one stored intensity.
        /// </summary>
        private ZMConfiguration oConfig = new ZMConfiguration();

        /// <summary>
        /// False while ShowPageFront fills the front controls, so the change events it raises do
        /// not compare against a stale snapshot. It is set true once the new snapshot is taken, and
        /// it stays false until the front page has been shown once.
        /// </summary>
        bool bShowPageFront = false;
        /// <summary>
        /// Same guard for the back page, raised at the end of ShowPageBack.
        /// </summary>
        bool bShowPageBack = false;
        /// <summary>
        /// Selected tab (0 front, otherwise back), updated in tabLPanel_SelectionChanged.
        /// ShowPreview uses it to choose which side's controls to read, whichever panel it is
        /// passed.
        /// </summary>
        public int nSelectedTabIndex = 0;
        /// <summary>
        /// Multiplier from canvas units to stored area units, read once at construction. The Apply
        /// handlers multiply canvas positions and sizes by it.
        /// </summary>
        int m_nCardRatio = 0;

        /// <summary>
        /// Set when btnApplyFront_Click stops because the bitmap option is checked and no file has
        /// been chosen. NotifyChanges clears it before prompting and returns false if it is set
        /// afterwards. Items_CurrentChanging then cancels the tab switch, and
        /// tabLPanel_SelectionChanged skips reloading the front page.
        /// </summary>
        bool bErrMsgF = false;
        /// <summary>
        /// Back counterpart of bErrMsgF, set by btnApplyBack_Click.
        /// </summary>
        bool bErrMsgB = false;
        /// <summary>
        /// True only while Items_CurrentChanging runs, so NotifyChanges does not call Fill_LPanel,
        /// which changes the tab selection, in the middle of a tab switch.
        /// </summary>
        public bool bTabChange = false;
        #endregion

        #region Constructor
        /// <summary>
        /// The combos are filled before anything reads their selection. The printer's intensity
        /// range is loaded before the first snapshots, so the baseline includes the printer's
        /// overlay value. Both Apply buttons start disabled; the page is filled from the devmode
        /// only when Fill_LPanel is called.
        /// </summary>
        public LPanel()
        {
            InitializeComponent();
            InitializeControls();
            // CardRatio is read only here, so the Apply handlers keep using the ratio that held
            // when the page was built.
            m_nCardRatio = (System.Windows.Application.Current.MainWindow as MainWindow).CardRatio;
            GetIntensityValues();
            GetPageValuesFront();
            GetPageValuesBack();

            btnApplyFront.IsEnabled = false;
            btnApplyBack.IsEnabled = false;

            // CurrentChanging fires before the selection moves, while CurrentItem is still the tab
            // being left. Items_CurrentChanging relies on this to offer applying that tab's edits
            // and to cancel the move.
            tabLPanel.Items.CurrentChanging +=new System.ComponentModel.CurrentChangingEventHandler(Items_CurrentChanging);
        }
        #endregion

        #region Initializations
        /// <summary>
        /// Adds the same five location names to both combos. Their order fixes the index meanings
        /// tested in UpdateControlsF/B and ShowPreview: 0 IDS_FULLCARD, 1 IDS_DEFINED_AREA, 2
        /// IDS_UNDEFINED_AREA, 3 IDS_SMARTCARD, 4 IDS_MAGSTRIPE.
        /// </summary>
        private void InitializeControls()
        {
           
            cmbLocationFront.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_FULLCARD"));
            cmbLocationFront.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_DEFINED_AREA"));
            cmbLocationFront.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_UNDEFINED_AREA"));
            cmbLocationFront.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_SMARTCARD"));
            cmbLocationFront.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MAGSTRIPE"));

            cmbLocationBack.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_FULLCARD"));
            cmbLocationBack.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_DEFINED_AREA"));
            cmbLocationBack.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_UNDEFINED_AREA"));
            cmbLocationBack.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_SMARTCARD"));
            cmbLocationBack.Items.Add(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MAGSTRIPE"));
         }

        /// <summary>
        /// Fetches the printer's configuration XML with JaguarInvoke.GetXML, parses it into oConfig
        /// and copies the overlay min, max and val onto both sides' slider pairs (sliderIntensity
        /// and the mirrored Intensity control). Any exception is swallowed, and the sliders keep
        /// the values they already had.
        /// </summary>
        private void GetIntensityValues()
        {
            // The builder's capacity and the size passed to GetXML are the same number, so the
            // call is given the buffer's real size.
            StringBuilder sbGetResponse = new StringBuilder(70240);
            string strGetResponse = "";
            string strSetBuff = "";
           
            SetPrinterID objSetPrinterCapability = new SetPrinterID();
            ConfigXMLParser ConfigParser = new ConfigXMLParser();
            try
            {
                JaguarInvoke.GetXML((System.Windows.Application.Current as App).PrinterName, "Get Config", sbGetResponse, 70240);
                strGetResponse = sbGetResponse.ToString();

                // strSetBuff is passed by ref but not read again here.
                ConfigParser.ParseConfiguration(ref oConfig, ref strGetResponse, ref strSetBuff);

                // Minimum and Maximum are set before Value because WPF coerces Value into the
                // current range. Setting Value first could clamp it to the old range. Setting the
                // slider also raises sliderIntensityFront_ValueChanged, which returns early
                // because bShowPageFront is still false.
                sliderIntensityFront.Minimum = oConfig.imagingParam.userPowerAdjustments.overlay.min;
                sliderIntensityFront.Maximum = oConfig.imagingParam.userPowerAdjustments.overlay.max;
                sliderIntensityFront.Value = oConfig.imagingParam.userPowerAdjustments.overlay.val;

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
            catch (Exception exp) { }
        }
        #endregion

        #region PageValues

        /// <summary>
        /// Records the front controls as the baseline for UpdateApplyBtnStatusFront. It runs after
        /// ShowPageFront fills the page and at the end of Apply, so any later difference means
        /// unapplied edits. Area and units come from the card view, not from pLaminateF1.
        /// </summary>
        public void GetPageValuesFront()
        {
            PageControlFront.PrintLPanel = (bool)chkPrintLPanelFront.IsChecked ? true : false;
            PageControlFront.BitmapOn = (bool)chkBitmapLPanelFront.IsChecked ? true : false;
            PageControlFront.BitmapPath = txtBitmapFilePath.Text;
            PageControlFront.Rotate180 = (bool)chkRotate180Front.IsChecked ? true : false;
            PageControlFront.Invert = (bool)chkInvertFront.IsChecked ? true : false;
            PageControlFront.Location = cmbLocationFront.SelectedIndex;
            PageControlFront.Intensity = (int)sliderIntensityFront.Value;
            PageControlFront.Area = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea;
            PageControlFront.AreaUnit = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits;
        }

        /// <summary>
        /// Back counterpart of GetPageValuesFront. Area and units are read from CardCtrlViewFront,
        /// the card view that ShowPageBack and UpdateControlsB also draw on.
        /// </summary>
        public void GetPageValuesBack()
        {
            PageControlBack.PrintLPanel = (bool)chkPrintLPanelBack.IsChecked ? true : false;
            PageControlBack.BitmapOn = (bool)chkBitmapLPanelBack.IsChecked ? true : false;
            PageControlBack.BitmapPath = txtBitmapFilePathBack.Text;
            PageControlBack.Rotate180 = (bool)chkRotate180Back.IsChecked ? true : false;
            PageControlBack.Invert = (bool)chkInvertBack.IsChecked ? true : false;
            PageControlBack.Location = cmbLocationBack.SelectedIndex;
            PageControlBack.Intensity = (int)sliderIntensityBack.Value;
            PageControlBack.Area = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea;
            PageControlBack.AreaUnit = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits;
        }
        #endregion

        #region UpdateUI
        /// <summary>
        /// Enables Apply when any front control differs from the PageControlFront snapshot; the
        /// else-if chain stops at the first difference. The area is compared with pLaminateF1.Area,
        /// but the units are compared with the card view. Before the front page has been shown it
        /// returns without touching the button.
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {

            bool flag = false;
            if (!bShowPageFront)
            {
                return;
            }

            {
              
                if (PageControlFront.PrintLPanel != Convert.ToBoolean((bool)chkPrintLPanelFront.IsChecked))
                    flag = true;
                else if (PageControlFront.BitmapOn != Convert.ToBoolean((bool)chkBitmapLPanelFront.IsChecked))
                    flag = true;
                else if (PageControlFront.BitmapPath != txtBitmapFilePath.Text)
                    flag = true;
                else if (PageControlFront.Rotate180 != Convert.ToBoolean((bool)chkRotate180Front.IsChecked))
                    flag = true;
                else if (PageControlFront.Invert != Convert.ToBoolean((bool)chkInvertFront.IsChecked))
                    flag = true;
                else if (PageControlFront.Location != cmbLocationFront.SelectedIndex)
                    flag = true;
                else if (PageControlFront.Intensity != (int)sliderIntensityFront.Value)
                    flag = true;
                else if (!PageControlFront.Area.Equals(pLaminateF1.Area))
                    flag = true;
                else if (PageControlFront.AreaUnit != (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits)
                    flag = true;
     
                // Apply is also disabled when nothing differs, for example when the slider is
                // moved away and then back to the snapshot value.
                btnApplyFront.IsEnabled = flag;
            }
        }

        /// <summary>
        /// Back counterpart of UpdateApplyBtnStatusFront, guarded by bShowPageBack and compared
        /// against PageControlBack and pLaminateB1.Area.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {

            bool flag = false;
            if (!bShowPageBack)
            {
                return;
            }

            {
                if (PageControlBack.PrintLPanel != Convert.ToBoolean((bool)chkPrintLPanelBack.IsChecked))
                    flag = true;
                else if (PageControlBack.BitmapOn != Convert.ToBoolean((bool)chkBitmapLPanelBack.IsChecked))
                    flag = true;
                else if (PageControlBack.BitmapPath != txtBitmapFilePathBack.Text)
                    flag = true;
                else if (PageControlBack.Rotate180 != Convert.ToBoolean((bool)chkRotate180Back.IsChecked))
                    flag = true;
                else if (PageControlBack.Invert != Convert.ToBoolean((bool)chkInvertBack.IsChecked))
                    flag = true;
                else if (PageControlBack.Location != cmbLocationBack.SelectedIndex)
                    flag = true;
                else if (PageControlBack.Intensity != (int)sliderIntensityBack.Value)
                    flag = true;
                else if (!PageControlBack.Area.Equals(pLaminateB1.Area))
                    flag = true;
                else if (PageControlBack.AreaUnit != (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits)
                    flag = true;

                btnApplyBack.IsEnabled = flag;
            }
        }

        /// <summary>
        /// Reloads both working panels from the main window's devmode and sets up the tabs from
        /// MainWindow.LPanel. NotifyChanges calls it to discard edits when the user declines to
        /// apply outside a tab switch.
        /// </summary>
        public void Fill_LPanel()
        {
            pLaminateF1 = new LaminatePanel();
            pLaminateB1 = new LaminatePanel();
            // The fresh panels created above are replaced here by the devmode's panels.
            pLaminateF1 = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.FrontLaminate1;
            pLaminateB1 = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.BackLaminate1;

            //Supported Side and Enabling of individual sides
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            // Tab 0 is the front and tab 1 the back; nSelectedTabIndex and Items_CurrentChanging
            // use the same indices.
            TabItem tiFront = tabLPanel.Items[0] as TabItem;
            TabItem tiBack = tabLPanel.Items[1] as TabItem;

            // NONE disables both tabs and shows no page, so bShowPageFront/Back keep their
            // previous values. The other cases enable the supported tabs, select one and fill it.
            // If selecting changes the index, tabLPanel_SelectionChanged can also run and show
            // that page again from the devmode.
            switch ((System.Windows.Application.Current.MainWindow as MainWindow).LPanel)
            {
                case OptimizationSide.NONE:
                    tiFront.IsEnabled = false;
                    tiBack.IsEnabled = false;
                    break;
                case OptimizationSide.FRONTONLY:
                    tiFront.IsEnabled = true;
                    tiBack.IsEnabled = false;
                    tabLPanel.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                case OptimizationSide.BACKONLY:
                    tiFront.IsEnabled = false;
                    tiBack.IsEnabled = true;
                    tabLPanel.SelectedIndex = 1;
                    ShowPageBack();
                    break;
                case OptimizationSide.BOTH:
                    tiFront.IsEnabled = true;
                    tiBack.IsEnabled = true;
                    tabLPanel.SelectedIndex = 0;
                    ShowPageFront();
                    break;
            }
        }

        /// <summary>
        /// Loads pLaminateF1 into the front controls and the shared card view. bShowPageFront is
        /// lowered first because the control assignments below raise change handlers. The snapshot
        /// is retaken at the end, and only then is the flag raised.
        /// </summary>
        private void ShowPageFront()
        {
            bShowPageFront = false;

            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();

            Color_Type nCurrentPanelColorF = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.frontColor;
            Color_Type nCurrentPanelColorB = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.backColor; 

            LaminatePanel laminate = new LaminatePanel();

            (System.Windows.Application.Current.MainWindow as MainWindow).strCardViewSideFront = ImageQuality.Properties.Resources.IDS_STR_PANELFRONT;
            (System.Windows.Application.Current.MainWindow as MainWindow).SetCardViewPage(true);

            laminate = pLaminateF1;
            // Assigning IsChecked does not raise Click, so the Click handlers that edit
            // pLaminateF1 do not run while the page is filled.
            chkPrintLPanelFront.IsChecked = Convert.ToBoolean(laminate.Enable);
            chkBitmapLPanelFront.IsChecked = Convert.ToBoolean(laminate.EnableBitmap);
            // If the index changes, cmbLocationFront_SelectionChanged runs. It writes Type into
            // pLaminateF1, unchecks Rotate180 and runs UpdateControlsF. The Rotate180 checkbox is
            // assigned from the panel after this step.
            cmbLocationFront.SelectedIndex = laminate.Type;
            // The slider shows the printer's overlay value from oConfig, not a value stored per
            // side in the panel. With no overlay entry it is set to 0.
            if(oConfig.imagingParam.userPowerAdjustments.overlay != null)
                sliderIntensityFront.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.val);
            else
                sliderIntensityFront.Value =0;
            chkRotate180Front.IsChecked = Convert.ToBoolean(laminate.Rotate180);
            chkInvertFront.IsChecked = Convert.ToBoolean(laminate.Invert);
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = laminate.Area;


            // The path is read from the registry only when the bitmap option is on. Otherwise
            // strBitmapFileName keeps its current value, which UpdateControlsF may clear in its
            // no-bitmap branch.
            if (laminate.EnableBitmap)
            {
                GetBitmapImagePath((System.Windows.Application.Current as App).PrinterFullname, true, ref strBitmapFileName);
            }
            // UpdateControlsF runs before the unit combo is set and before the snapshot, so the
            // snapshot already reflects the resets and enable rules it applies.
            UpdateControlsF();
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = laminate.Unit;
            // The Apply baseline is taken only after every control holds its final value.
            GetPageValuesFront();
            bShowPageFront = true;
         }

        /// <summary>
        /// Back counterpart of ShowPageFront, calling SetCardViewPage(false). It uses pLaminateB1,
        /// the back controls and the back registry value in the same order and with the same guard
        /// flag, on the same CardCtrlViewFront.
        /// </summary>
        private void ShowPageBack()
        {
                bShowPageBack = false;
                
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();

                LaminatePanel laminate = new LaminatePanel();

                (System.Windows.Application.Current.MainWindow as MainWindow).strCardViewSideBack = ImageQuality.Properties.Resources.IDS_STR_PANELBACK;
                (System.Windows.Application.Current.MainWindow as MainWindow).SetCardViewPage(false);
                laminate = pLaminateB1;
                chkPrintLPanelBack.IsChecked = Convert.ToBoolean(laminate.Enable);
                chkBitmapLPanelBack.IsChecked = Convert.ToBoolean(laminate.EnableBitmap);
                cmbLocationBack.SelectedIndex = laminate.Type;
                if (oConfig.imagingParam.userPowerAdjustments.overlay != null)
                    sliderIntensityBack.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.val);
                else
                    sliderIntensityBack.Value = 0;
                chkRotate180Back.IsChecked = Convert.ToBoolean(laminate.Rotate180);
                chkInvertBack.IsChecked = Convert.ToBoolean(laminate.Invert);
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = laminate.Area;

                if (laminate.EnableBitmap)
                {
                    GetBitmapImagePath((System.Windows.Application.Current as App).PrinterFullname, false, ref strBitmapFileName);
                }
                UpdateControlsB();
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = laminate.Unit;
                GetPageValuesBack();
                bShowPageBack = true;
        }

        #endregion

        #region Events
        /// <summary>
        /// Validates and builds the front settings, stores them, then sends the printer
        /// configuration and saves the devmode file. The bitmap check returns before anything is
        /// written. The registry path and the devmode's FrontLaminate1 are written before the
        /// intensity check, so an out-of-range intensity returns with those already updated but
        /// before the configuration is sent or the snapshot retaken. NotifyChanges calls this
        /// handler with null event args, which it never reads.
        /// </summary>
        private void btnApplyFront_Click(object sender, RoutedEventArgs e)
        {
            #region Font Side
            string sLngName="";
            string encodingResult="";
            LaminatePanel sData = new LaminatePanel();

            // Only the bitmap-on case with an empty shared strBitmapFileName is rejected. bErrMsgF
            // records the refusal for NotifyChanges and Items_CurrentChanging.
            if (Convert.ToBoolean((bool)chkBitmapLPanelFront.IsChecked) == true && strBitmapFileName == "")
            {
                MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP_LPANEL"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                bErrMsgF = true;
                return;
            }
            
            // The front path is written whenever printing or the bitmap option is on. With
            // printing on and no bitmap, UpdateControlsF has already emptied strBitmapFileName, so
            // an empty path is written.
            if (((bool)chkPrintLPanelFront.IsChecked == true) || (bool)chkBitmapLPanelFront.IsChecked == true)
            {
                SetBitmapImagePath((System.Windows.Application.Current as App).PrinterFullname, true, strBitmapFileName);
            }

            sData.Enable = Convert.ToBoolean((bool)chkPrintLPanelFront.IsChecked);
            sData.EnableBitmap = Convert.ToBoolean((bool)chkBitmapLPanelFront.IsChecked);
            sData.Type = cmbLocationFront.SelectedIndex;
            sData.Rotate180 = Convert.ToBoolean((bool)chkRotate180Front.IsChecked);
            sData.Invert = Convert.ToBoolean((bool)chkInvertFront.IsChecked);

            // A bitmap covers the whole card, so its area is zeroed. Otherwise the area comes from
            // the rectangles drawn on the card view's canvas.
            if ((bool)chkBitmapLPanelFront.IsChecked == true)
            {
                sData.Area.left = 0;
                sData.Area.top = 0;
                sData.Area.bottom = 0;
                sData.Area.right = 0;
            }
            else
            {
                Canvas canvas = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas;
                IEnumerable<Rectangle> rectangles = canvas.Children.OfType<Rectangle>();  // selects the rectangle control
                RECTF rect = new RECTF();
              
                // With several rectangles on the canvas, each pass overwrites sData.Area, so the
                // last one enumerated wins. With none, Area keeps what new LaminatePanel() gave
                // it.
                foreach (Rectangle r in rectangles)
                {
                    // With orientation value 1 the canvas rectangle is scaled and turned a quarter
                    // turn: stored left/right come from the canvas top/bottom, and stored
                    // top/bottom are measured back from the scaled canvas width. Example with
                    // ratio 2, canvas width 300 and a 50x30 rectangle at (10, 20): rect is left
                    // 20, top 40, right 120, bottom 100, so Area becomes left 40, top 480, right
                    // 100, bottom 580.
                    if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)
                    {
                        rect.left = ((float)Canvas.GetLeft(r)) * m_nCardRatio;
                        rect.top = ((float)Canvas.GetTop(r)) * m_nCardRatio;
                        rect.right = rect.left + ((float)r.Width) * m_nCardRatio;
                        rect.bottom = rect.top + ((float)r.Height) * m_nCardRatio;

                        sData.Area.left = rect.top;
                        sData.Area.top = (float)canvas.ActualWidth * m_nCardRatio - rect.right;
                        sData.Area.right = rect.bottom;
                        sData.Area.bottom = (float)canvas.ActualWidth * m_nCardRatio - rect.left;
                        // With Rotate180 checked, the canvas rectangle is dropped and the area
                        // last stored in pLaminateF1 is kept. UpdateControlsF and ShowPreview
                        // disable area editing while rotated.
                        if ((bool)chkRotate180Front.IsChecked == true)
                        {
                            sData.Area.left = pLaminateF1.Area.left;
                            sData.Area.top = pLaminateF1.Area.top;
                            sData.Area.right = pLaminateF1.Area.right;
                            sData.Area.bottom = pLaminateF1.Area.bottom;
                        }
                    }
                    else
                    {
                        // Other orientations store the canvas rectangle scaled but not rotated.
                        // The same 50x30 rectangle at (10, 20) with ratio 2 gives left 20, top 40,
                        // right 120, bottom 100.
                        sData.Area.left = ((float)Canvas.GetLeft(r)) * m_nCardRatio;
                        sData.Area.top = ((float)Canvas.GetTop(r)) * m_nCardRatio;
                        sData.Area.right = sData.Area.left + ((float)r.Width) * m_nCardRatio;
                        sData.Area.bottom = sData.Area.top + ((float)r.Height) * m_nCardRatio;
                        if ((bool)chkRotate180Front.IsChecked == true)
                        {
                            sData.Area.left = pLaminateF1.Area.left;
                            sData.Area.top = pLaminateF1.Area.top;
                            sData.Area.right = pLaminateF1.Area.right;
                            sData.Area.bottom = pLaminateF1.Area.bottom;
                        }
                    }
                }
            }
            // The unit comes from the card view's unit combo, the same source the snapshot uses.
            sData.Unit = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits;

            // The built panel becomes both the working panel and the devmode's front panel before
            // the intensity is checked.
            pLaminateF1 = sData;

            (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.FrontLaminate1 = pLaminateF1;

                // The intensity is checked against the overlay range only when the configuration
                // has an overlay entry. When it is out of range, the handler shows the range and
                // returns without setting bErrMsgF.
                if (oConfig.imagingParam.userPowerAdjustments.overlay != null && (sliderIntensityFront.Value < oConfig.imagingParam.userPowerAdjustments.overlay.min || sliderIntensityFront.Value > oConfig.imagingParam.userPowerAdjustments.overlay.max))
                {
                    string strErrorFrontIntensity = string.Format(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_INTENSITY_VALUES"), oConfig.imagingParam.userPowerAdjustments.overlay.min, oConfig.imagingParam.userPowerAdjustments.overlay.max);
                    MessageBox.Show(strErrorFrontIntensity, (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // Both tabs' sliders load this one value, so applying either side changes it for
                // both.
                if (oConfig.imagingParam.userPowerAdjustments.overlay != null)
                    oConfig.imagingParam.userPowerAdjustments.overlay.val = (int)sliderIntensityFront.Value;

            {
                // The complete configuration (CTS_COMPLETE) is composed from oConfig, not only the
                // overlay, and it is also echoed to the debug output.
                ConfigXMLWriter sSetConfig = new ConfigXMLWriter(false);
                sSetConfig.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.CTS_COMPLETE, ref encodingResult, ref sLngName);
                JaguarInvoke.OutputDebugString(encodingResult);
                // SetXML returning 1 counts as success, and only then is the devmode saved.
                // ApplySettings runs whether or not the send or the save succeeded.
                if (JaguarInvoke.SetXML((System.Windows.Application.Current as App).PrinterName, "Set Config", encodingResult, encodingResult.Length) == 1)
                {
                    DevModeParser objDevmodeParser = new DevModeParser();
                    // The devmode file name is built from the printer's full name, serial number
                    // and IP address, inside a folder under the all-users profile.
                    string strDevModeFileName = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (System.Windows.Application.Current as App).PrinterFullname + "_" + (System.Windows.Application.Current as App).PrinterSerialNo + "_" + (System.Windows.Application.Current as App).PrinterIPAddress + ".xml";
                    if (objDevmodeParser.SaveDevmodeXML(strDevModeFileName, ref (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode))
                    {
                        System.Windows.MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                    MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                (System.Windows.Application.Current as App).ApplySettings();

                // The snapshot is retaken and Apply disabled after a failed send or save as well.
                GetPageValuesFront();
                btnApplyFront.IsEnabled = false;
                
            }           
            #endregion
        }
        /// <summary>
        /// Back counterpart of btnApplyFront_Click, with the same checks, order and writes. It uses
        /// the back controls, pLaminateB1, BackLaminate1, the back registry value and bErrMsgB.
        /// </summary>
        private void btnApplyBack_Click(object sender, RoutedEventArgs e)
        {
            #region Back Side
            string sLngName = "";
            string encodingResult = "";

            LaminatePanel sData = new LaminatePanel();

            if (Convert.ToBoolean((bool)chkBitmapLPanelBack.IsChecked) == true && strBitmapFileName == "")
            {
                MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP_LPANEL"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                bErrMsgB = true;
                return;
            }

            if (((bool)chkPrintLPanelBack.IsChecked == true) || (bool)chkBitmapLPanelBack.IsChecked == true)
            { 
                SetBitmapImagePath((System.Windows.Application.Current as App).PrinterFullname, false, strBitmapFileName); 
            }
            
            sData.Enable = Convert.ToBoolean((bool)chkPrintLPanelBack.IsChecked);
            sData.EnableBitmap = Convert.ToBoolean((bool)chkBitmapLPanelBack.IsChecked);
            sData.Type = cmbLocationBack.SelectedIndex;
            sData.Rotate180 = Convert.ToBoolean((bool)chkRotate180Back.IsChecked);
            sData.Invert = Convert.ToBoolean((bool)chkInvertBack.IsChecked);

            if ((bool)chkBitmapLPanelBack.IsChecked == true)
            {
                sData.Area.left = 0;
                sData.Area.top = 0;
                sData.Area.bottom = 0;
                sData.Area.right = 0;
            }
            else
            {
                Canvas canvas = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas;
                IEnumerable<Rectangle> rectangles = canvas.Children.OfType<Rectangle>();  // selects the rectangle control
                RECTF rect = new RECTF();
              
                foreach (Rectangle r in rectangles)
                {
                    // Same quarter-turn mapping as the front handler, using pLaminateB1's stored
                    // area when Rotate180 is checked.
                    if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)
                    {
                        rect.left = ((float)Canvas.GetLeft(r)) * m_nCardRatio;
                        rect.top = ((float)Canvas.GetTop(r)) * m_nCardRatio;
                        rect.right = rect.left + ((float)r.Width) * m_nCardRatio;
                        rect.bottom = rect.top + ((float)r.Height) * m_nCardRatio;

                        sData.Area.left = rect.top;
                        sData.Area.top = (float)canvas.ActualWidth * m_nCardRatio - rect.right;
                        sData.Area.right = rect.bottom;
                        sData.Area.bottom = (float)canvas.ActualWidth * m_nCardRatio - rect.left;
                        if ((bool)chkRotate180Back.IsChecked == true)
                        {
                            sData.Area.left = pLaminateB1.Area.left;
                            sData.Area.top = pLaminateB1.Area.top;
                            sData.Area.right = pLaminateB1.Area.right;
                            sData.Area.bottom = pLaminateB1.Area.bottom;
                        }
                    }
                    else
                    {
                        sData.Area.left = ((float)Canvas.GetLeft(r)) * m_nCardRatio;
                        sData.Area.top = ((float)Canvas.GetTop(r)) * m_nCardRatio;
                        sData.Area.right = sData.Area.left + ((float)r.Width) * m_nCardRatio;
                        sData.Area.bottom = sData.Area.top + ((float)r.Height) * m_nCardRatio;
                        if ((bool)chkRotate180Back.IsChecked == true)
                        {
                            sData.Area.left = pLaminateB1.Area.left;
                            sData.Area.top = pLaminateB1.Area.top;
                            sData.Area.right = pLaminateB1.Area.right;
                            sData.Area.bottom = pLaminateB1.Area.bottom;
                        }
                    }
                }
            }
            sData.Unit = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits;

            pLaminateB1 = sData;

            (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.BackLaminate1 = pLaminateB1;

                if (oConfig.imagingParam.userPowerAdjustments.overlay != null && (sliderIntensityBack.Value < oConfig.imagingParam.userPowerAdjustments.overlay.min || sliderIntensityBack.Value > oConfig.imagingParam.userPowerAdjustments.overlay.max))
                {
                    string strErrorBackIntensity = string.Format(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_INTENSITY_VALUES"), oConfig.imagingParam.userPowerAdjustments.overlay.min, oConfig.imagingParam.userPowerAdjustments.overlay.max);
                    MessageBox.Show(strErrorBackIntensity, (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // Writes the same overlay value the front Apply writes.
                if (oConfig.imagingParam.userPowerAdjustments.overlay != null)
                    oConfig.imagingParam.userPowerAdjustments.overlay.val = (int)sliderIntensityBack.Value;            

            {
                ConfigXMLWriter sSetConfig = new ConfigXMLWriter(false);
                sSetConfig.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.CTS_COMPLETE, ref encodingResult, ref sLngName);
                JaguarInvoke.OutputDebugString(encodingResult);
                if (JaguarInvoke.SetXML((System.Windows.Application.Current as App).PrinterName, "Set Config", encodingResult, encodingResult.Length) == 1)
                {
                    DevModeParser objDevmodeParser = new DevModeParser();
                    string strDevModeFileName = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (System.Windows.Application.Current as App).PrinterFullname + "_" + (System.Windows.Application.Current as App).PrinterSerialNo + "_" + (System.Windows.Application.Current as App).PrinterIPAddress + ".xml";
                    if (objDevmodeParser.SaveDevmodeXML(strDevModeFileName, ref (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode))
                    {
                        System.Windows.MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                    MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                (System.Windows.Application.Current as App).ApplySettings();

                GetPageValuesBack();
                btnApplyBack.IsEnabled = false;

            }
            #endregion
        }

        #endregion

        #region Common Controls Events

        /// <summary>
        /// Runs for user choices and also for index changes made in code by ShowPageFront,
        /// UpdateControlsF and the restore-defaults button. It turns off the card view's move, add
        /// and delete area tools and records the new type in pLaminateF1. It then unchecks
        /// Rotate180 (pLaminateF1.Rotate180 is cleared only if UpdateControlsF reaches its
        /// full-card branch), reapplies the enable rules and updates Apply.
        /// </summary>
        private void cmbLocationFront_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
          
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.MoveRectArea.IsChecked = false;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.AddRectArea.IsChecked = false;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectArea.IsChecked = false;

            pLaminateF1.Type = cmbLocationFront.SelectedIndex;
            if ((bool)chkRotate180Front.IsChecked)
            {
                chkRotate180Front.IsChecked = false;
            }
           
            UpdateControlsF();

            UpdateApplyBtnStatusFront();
        }
        /// <summary>
        /// Back counterpart of cmbLocationFront_SelectionChanged, writing pLaminateB1.Type.
        /// </summary>
        private void cmbLocationBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.MoveRectArea.IsChecked = false;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.AddRectArea.IsChecked = false;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectArea.IsChecked = false;

            pLaminateB1.Type = cmbLocationBack.SelectedIndex;
            if ((bool)chkRotate180Back.IsChecked)
            {
                chkRotate180Back.IsChecked = false;
            }
           
            UpdateControlsB();

            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Applies the front enable and reset rules from the current controls, then redraws the
        /// preview. With printing off it resets and disables every front control, removes the area
        /// rectangle, disables the card view, sets the unit combo to index 1 and returns without a
        /// preview. Otherwise the bitmap option decides: a bitmap forces the full-card location and
        /// allows invert and rotate. Without a bitmap, the location decides whether rotate and area
        /// editing are allowed, and invert is cleared.
        /// </summary>
        private void UpdateControlsF()
        {
            if (!((bool)chkPrintLPanelFront.IsChecked))
            {
                chkBitmapLPanelFront.IsChecked = false;
                chkBitmapLPanelFront.IsEnabled = false;
                // If the index changes here, cmbLocationFront_SelectionChanged calls this method
                // again; the nested call takes this same printing-off branch.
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
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
                return;
            }
            else
            {
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            }
           
            // Bitmap mode shows the shared strBitmapFileName and forces location index 0 in both
            // the combo and pLaminateF1. A combo change here re-enters this method through
            // cmbLocationFront_SelectionChanged, which also unchecks Rotate180.
            if ((bool)chkBitmapLPanelFront.IsChecked)
            {
                txtBitmapFilePath.IsEnabled = true;
                txtBitmapFilePath.Text = strBitmapFileName;
                btnBitmapBrowseFront.IsEnabled = true;
                cmbLocationFront.SelectedIndex = 0;
                pLaminateF1.Type = 0;
                cmbLocationFront.IsEnabled = false;
                chkInvertFront.IsEnabled = true;
                chkRotate180Front.IsEnabled = true;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
            }
            else
            {
                // Without a bitmap, the path text and strBitmapFileName are both cleared. The
                // field is shared, so this also clears a name chosen on the back tab.
                chkBitmapLPanelFront.IsEnabled = true;
                txtBitmapFilePath.IsEnabled = false;
                btnBitmapBrowseFront.IsEnabled = false;
                txtBitmapFilePath.Text = "";
                strBitmapFileName = "";
                cmbLocationFront.IsEnabled = true;
                // Index 0 (IDS_FULLCARD) allows no rotation and no area editing, and clears
                // Rotate180 in the working panel as well as in the checkbox.
                if (cmbLocationFront.SelectedIndex == 0)
                {
                    chkRotate180Front.IsChecked = false;
                    pLaminateF1.Rotate180 = false;
                    chkRotate180Front.IsEnabled = false;
                    (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false; 
                }
                else if ((cmbLocationFront.SelectedIndex == 3 || cmbLocationFront.SelectedIndex == 4))
                {
                    // Indices 3 and 4 (IDS_SMARTCARD, IDS_MAGSTRIPE) allow rotation but no area
                    // editing.
                    chkRotate180Front.IsEnabled = true;
                    (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                else
                {
                    // The remaining indices, including 1 and 2 (defined and undefined area), allow
                    // rotation. Area tools are enabled only while Rotate180 is unchecked, matching
                    // ShowPreview.
                    chkRotate180Front.IsEnabled = true;
                    if ((bool)chkRotate180Front.IsChecked)
                    { (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false; }
                    else
                    { (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = true; }
                }
                chkInvertFront.IsChecked = false;
                chkInvertFront.IsEnabled = false;
            }

            // Reached only with printing on. The intensity sliders are re-enabled and the preview
            // is rebuilt from pLaminateF1.
            sliderIntensityFront.IsEnabled = true;
            IntensityFront.IsEnabled = true;
            ShowPreview(pLaminateF1);
        }
        /// <summary>
        /// Back counterpart of UpdateControlsF, with the same three branches, using the back
        /// controls and pLaminateB1 on the same card view.
        /// </summary>
        private void UpdateControlsB()
        {
            if (!((bool)chkPrintLPanelBack.IsChecked))
            {
                chkBitmapLPanelBack.IsChecked = false;
                chkBitmapLPanelBack.IsEnabled = false;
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
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
                return;
            }
            else
            {
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            }

            if ((bool)chkBitmapLPanelBack.IsChecked)
            {
                txtBitmapFilePathBack.IsEnabled = true;
                txtBitmapFilePathBack.Text = strBitmapFileName;
                btnBitmapBrowseBack.IsEnabled = true;
                cmbLocationBack.SelectedIndex = 0;
                pLaminateB1.Type = 0;
                cmbLocationBack.IsEnabled = false;
                chkInvertBack.IsEnabled = true;
                chkRotate180Back.IsEnabled = true;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
            }
            else
            {
                chkBitmapLPanelBack.IsEnabled = true;
                txtBitmapFilePathBack.IsEnabled = false;
                btnBitmapBrowseBack.IsEnabled = false;
                txtBitmapFilePathBack.Text = "";
                strBitmapFileName = "";
                cmbLocationBack.IsEnabled = true;
                if (cmbLocationBack.SelectedIndex == 0)
                {
                    chkRotate180Back.IsChecked = false;
                    pLaminateB1.Rotate180 = false;
                    chkRotate180Back.IsEnabled = false;
                    (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false; 
                }
                else if (cmbLocationBack.SelectedIndex == 3 || cmbLocationBack.SelectedIndex == 4)
                {
                    chkRotate180Back.IsEnabled = true;
                    (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                else
                {
                    chkRotate180Back.IsEnabled = true;
                    if ((bool)chkRotate180Back.IsChecked)
                    { (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false; }
                    else
                    { (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = true; }
                }
                chkInvertBack.IsChecked = false;
                chkInvertBack.IsEnabled = false;
            }

            sliderIntensityBack.IsEnabled = true;
            IntensityBack.IsEnabled = true;
            ShowPreview(pLaminateB1);
        }


        #endregion

        #region Slider Events
        /// <summary>
        /// Keeps IntensityFront in step with the main slider and updates Apply. Setting a slider to
        /// the value it already holds raises no further ValueChanged, so the two handlers do not
        /// loop.
        /// </summary>
        private void sliderIntensityFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double Value = slider.Value;
            IntensityFront.Value = Value;
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Mirrors IntensityFront into sliderIntensityFront, whose own handler then updates the
        /// Apply state.
        /// </summary>
        private void IntensityFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double Value = slider.Value;
            sliderIntensityFront.Value = Value;
        }

        /// <summary>
        /// Back counterpart of sliderIntensityFront_ValueChanged.
        /// </summary>
        private void sliderIntensityBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double Value = slider.Value;
            IntensityBack.Value = Value;
            UpdateApplyBtnStatusBack();
        }
        private void IntensityBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double Value = slider.Value;
            sliderIntensityBack.Value = Value;
        }
        #endregion

        #region Button Events Browse Bitmap

        /// <summary>
        /// Lets the user pick a .bmp or .jpg. The file is accepted only if WPF can decode it and
        /// its format has 1 or 24 bits per pixel; PreservePixelFormat keeps the file's own format
        /// so that this test sees it. A rejected file clears strBitmapFileName but leaves the text
        /// box as it was. A cancelled dialog changes nothing.
        /// </summary>
        private void btnBitmapBrowseFront_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            dlg.RestoreDirectory = true;
            
            if ((bool)dlg.ShowDialog() == true)
            {
                BitmapImage bitmapImg = new BitmapImage();
                bitmapImg.BeginInit();
                bitmapImg.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                try
                {
                    // EndInit can throw for a file WPF cannot decode; that case is reported as an
                    // invalid bitmap.
                    bitmapImg.UriSource = new Uri(dlg.FileName);
                    bitmapImg.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP"), (System.Windows.Application.Current as App).PrinterName,  MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // For example, a 32-bit or 8-bit image is rejected here.
                if (bitmapImg.Format.BitsPerPixel != 1 && bitmapImg.Format.BitsPerPixel != 24)
                {
                    strBitmapFileName = "";
                    MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP"), (System.Windows.Application.Current as App).PrinterName,  MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                } 

                strBitmapFileName = dlg.FileName;
                txtBitmapFilePath.Text = strBitmapFileName;
                // Setting the text raises txtBitmapFilePath_TextChanged, which updates the Apply
                // state.
                ShowPreview(pLaminateF1);
            }
        }

        /// <summary>
        /// Back counterpart of btnBitmapBrowseFront_Click; the chosen name goes into the same
        /// shared strBitmapFileName.
        /// </summary>
        private void btnBitmapBrowseBack_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            dlg.RestoreDirectory =true;
            if ((bool)dlg.ShowDialog() == true)
            {
                BitmapImage bitmapImg = new BitmapImage();
                try
                {
                    bitmapImg.BeginInit();
                    bitmapImg.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                    bitmapImg.UriSource = new Uri(dlg.FileName);
                    bitmapImg.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (bitmapImg.Format.BitsPerPixel != 1 && bitmapImg.Format.BitsPerPixel != 24)
                {
                    strBitmapFileName = "";
                    MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_VALID_BITMAP"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                strBitmapFileName = dlg.FileName;
                txtBitmapFilePathBack.Text = strBitmapFileName;
                ShowPreview(pLaminateB1);
            }
        }

        #endregion

        #region Default button Front
        /// <summary>
        /// Puts the front controls into their defaults (print on, no bitmap, full card, intensity
        /// 100) and previews a fresh panel with a zero area. Nothing is written to pLaminateF1, the
        /// devmode or the printer; the defaults are kept only if Apply is pressed afterwards.
        /// </summary>
        private void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
        {
            chkPrintLPanelFront.IsChecked = true;
            chkBitmapLPanelFront.IsChecked = false;
            chkBitmapLPanelFront.IsEnabled = true;
            btnBitmapBrowseFront.IsEnabled = false;
            txtBitmapFilePath.Text = ""; 
            strBitmapFileName = "";
            txtBitmapFilePath.IsEnabled =false ;
            cmbLocationFront.SelectedIndex =0 ;
            cmbLocationFront.IsEnabled = true;
            chkRotate180Front.IsChecked = false;
            chkRotate180Front.IsEnabled = false;
            chkInvertFront.IsChecked = false;
            chkInvertFront.IsEnabled = false;
            // WPF coerces 100 into the slider's Minimum to Maximum range if it lies outside it.
            // The change also raises sliderIntensityFront_ValueChanged.
            sliderIntensityFront.Value = 100;
           
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();

            // The preview panel is built from the controls just set; ShowPreview then rereads the
            // selected tab's controls anyway.
            LaminatePanel pLamF = new LaminatePanel();
            pLamF.Enable = Convert.ToBoolean((bool)chkPrintLPanelFront.IsChecked);
            pLamF.EnableBitmap = Convert.ToBoolean((bool)chkBitmapLPanelFront.IsChecked);
            pLamF.Type = cmbLocationFront.SelectedIndex;
            pLamF.Rotate180 =  Convert.ToBoolean((bool)chkRotate180Front.IsChecked);
            pLamF.Invert = Convert.ToBoolean((bool)chkInvertFront.IsChecked);
            pLamF.Intensity = System.Convert.ToInt32(sliderIntensityFront.Value.ToString());
            pLamF.Area.left = 0;
            pLamF.Area.top = 0;
            pLamF.Area.bottom = 0;
            pLamF.Area.right = 0;
            
            ShowPreview(pLamF);
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            // Apply becomes enabled only if these defaults differ from the snapshot, and only
            // after the front page has been shown.
            UpdateApplyBtnStatusFront();

        }
        #endregion

        #region Default button Back
        /// <summary>
        /// Back counterpart of btnRestoreDefaultsFront_Click.
        /// </summary>
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            chkPrintLPanelBack.IsChecked = true;
            chkBitmapLPanelBack.IsChecked = false;
            chkBitmapLPanelBack.IsEnabled = true;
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

            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();

            LaminatePanel pLamB = new LaminatePanel();
            pLamB.Enable = Convert.ToBoolean((bool)chkPrintLPanelBack.IsChecked);
            pLamB.EnableBitmap = Convert.ToBoolean((bool)chkBitmapLPanelBack.IsChecked);
            pLamB.Type = cmbLocationBack.SelectedIndex;
            pLamB.Rotate180 = Convert.ToBoolean((bool)chkRotate180Back.IsChecked);
            pLamB.Invert = Convert.ToBoolean((bool)chkInvertBack.IsChecked);
            pLamB.Intensity = System.Convert.ToInt32(sliderIntensityBack.Value.ToString());
            pLamB.Area.left = 0;
            pLamB.Area.top = 0;
            pLamB.Area.bottom = 0;
            pLamB.Area.right = 0;

            ShowPreview(pLamB);
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            UpdateApplyBtnStatusBack();
        }
        #endregion

        #region Registry Methods
        /// <summary>
        /// Reads this side's bitmap path from the printer's TELVOTIX_SETTING registry key into
        /// Filepath. Filepath is left unchanged when the value is absent, and the method always
        /// returns true.
        /// </summary>
        public bool GetBitmapImagePath(string PrinterName, bool bFront, ref string Filepath)
        {
            var myValueNames = new Dictionary<string, object>();
            // Copies every value under the printer's key into a dictionary, then picks the front
            // or back value name. A value that is found is cast to string.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Print\\Printers\\" + PrinterName + "\\TELVOTIX_SETTING"))
            {
                string[] names = key.GetValueNames();
                myValueNames = names.ToDictionary(name => name, name => key.GetValue(name));
            }
            object val;
            if (bFront)
            {
                myValueNames.TryGetValue(LAMFILENAME_FRONT_KEY, out val);
            }
            else
            {
                myValueNames.TryGetValue(LAMFILENAME_BACK_KEY, out val);
            }
                                         
            if (val != null)
            {
                Filepath = (string)val;                
            }

            return true;
        }

        /// <summary>
        /// Writes this side's bitmap path through JaguarInvoke.SetOverlayImagePath under the front
        /// or back value name. The call's result is not checked, and the method returns true in
        /// every case.
        /// </summary>
        public bool SetBitmapImagePath(string PrinterName, bool bFront, string Filepath)
        {
            if (bFront)
            {
                JaguarInvoke.SetOverlayImagePath(PrinterName, LAMFILENAME_FRONT_KEY, Filepath);
            }
            else
            {
                JaguarInvoke.SetOverlayImagePath(PrinterName, LAMFILENAME_BACK_KEY, Filepath);
            }

            return true;
        }

        #endregion

        #region Speciality Enable Disable

        /// <summary>
        /// Copies the selected tab's control values into lPanel and sets its area and the card
        /// view's area tools. It then clears the canvas and hands the panel to
        /// CardCtrlViewFront.SetLaminateSettings to draw. The side is chosen by nSelectedTabIndex,
        /// not by which panel is passed.
        /// </summary>
        private void ShowPreview( LaminatePanel lPanel)
        {
            if (nSelectedTabIndex == 0)
            {
                lPanel.EnableBitmap = Convert.ToBoolean((bool)chkBitmapLPanelFront.IsChecked);
                lPanel.Rotate180 = Convert.ToBoolean((bool)chkRotate180Front.IsChecked);
                lPanel.Invert = Convert.ToBoolean((bool)chkInvertFront.IsChecked);
                lPanel.Type = cmbLocationFront.SelectedIndex;
                double sliderValue = sliderIntensityFront.Value;
                lPanel.Intensity = System.Convert.ToInt32(sliderValue.ToString());
            }
            else
            {
                lPanel.EnableBitmap = Convert.ToBoolean((bool)chkBitmapLPanelBack.IsChecked);
                lPanel.Rotate180 = Convert.ToBoolean((bool)chkRotate180Back.IsChecked);
                lPanel.Invert = Convert.ToBoolean((bool)chkInvertBack.IsChecked);
                lPanel.Type = cmbLocationBack.SelectedIndex;
                lPanel.Intensity = System.Convert.ToInt32(sliderIntensityBack.Value.ToString());
            }

            // A bitmap covers the whole card, so the area is zeroed, area editing disabled, and
            // the method returns after handing the panel over.
            if (lPanel.EnableBitmap)
            {
                lPanel.Area.left = 0;
                lPanel.Area.right = 0;
                lPanel.Area.top = 0;
                lPanel.Area.bottom = 0;

                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = lPanel.Area;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetLaminateSettings = lPanel;
                return;
            }
            // Types 1 and 2 take their area from the card view's current selection, and editing is
            // allowed unless Rotate180 is on. Any other type, including no selection (-1), gets a
            // zero area.
            if (lPanel.Type == 1 || lPanel.Type == 2)
            {
                // The preview takes the area from the card view's selection, while
                // btnApplyFront_Click reads the rectangles on the canvas.
                lPanel.Area = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea; 
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                if (lPanel.Rotate180)
                {
                    (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                else
                {
                    (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = true;
                }
            }
            else
            {

                lPanel.Area.left = 0;
                lPanel.Area.right = 0;
                lPanel.Area.top = 0;
                lPanel.Area.bottom = 0;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = lPanel.Area;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
            }
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
             (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetLaminateSettings = lPanel;
        }

        #endregion

        #region Checked Unchecekd
        /// <summary>
        /// Toggling printing reruns the enable rules, which reset every front control when printing
        /// is turned off, and then rechecks Apply.
        /// </summary>
        private void chkPrintLPanelFront_Click(object sender, RoutedEventArgs e)
        {
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }
        private void chkPrintLPanelBack_Click(object sender, RoutedEventArgs e)
        {
            UpdateControlsB();

            UpdateApplyBtnStatusBack();
        }
 
        /// <summary>
        /// Mirrors the bitmap choice into pLaminateF1.EnableBitmap before UpdateControlsF switches
        /// the page into or out of bitmap mode.
        /// </summary>
        private void chkBitmapLPanelFront_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)chkBitmapLPanelFront.IsChecked)
                pLaminateF1.EnableBitmap = true;
            else
                pLaminateF1.EnableBitmap = false;

            UpdateControlsF();

            UpdateApplyBtnStatusFront();
        }
        private void chkBitmapLPanelBack_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)chkBitmapLPanelBack.IsChecked)
                pLaminateB1.EnableBitmap = true;
            else
                pLaminateB1.EnableBitmap = false;

            UpdateControlsB();

            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Keeps pLaminateF1.Rotate180 in step with the checkbox before UpdateControlsF and
        /// ShowPreview decide whether area editing is allowed.
        /// </summary>
        private void chkRotate180Front_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)chkRotate180Front.IsChecked)
                pLaminateF1.Rotate180 = true;
            else
                pLaminateF1.Rotate180 = false;

            UpdateControlsF();

            UpdateApplyBtnStatusFront();
        }
        private void chkRotate180Back_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)chkRotate180Back.IsChecked)
                pLaminateB1.Rotate180 = true;
            else
                pLaminateB1.Rotate180 = false;

            UpdateControlsB();

            UpdateApplyBtnStatusBack();
        }
        /// <summary>
        /// Invert is enabled only in bitmap mode; the value is mirrored into pLaminateF1 and the
        /// page is re-evaluated.
        /// </summary>
        private void chkInvertFront_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)chkInvertFront.IsChecked)
                pLaminateF1.Invert = true;
            else
                pLaminateF1.Invert = false;

            UpdateControlsF();

            UpdateApplyBtnStatusFront();
        }

        private void chkInvertBack_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)chkInvertBack.IsChecked)
                pLaminateB1.Invert = true;
            else
                pLaminateB1.Invert = false;

            UpdateControlsB();

            UpdateApplyBtnStatusBack();
        }

        #endregion

        #region TextChanged

        /// <summary>
        /// Raised by typing and by code that sets the path text, so browse, restore-defaults and
        /// UpdateControlsF all reach the Apply check.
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

        #region Speciality

       
        /// <summary>
        /// SelectionChanged bubbles, so selection changes of the location combos inside the tabs
        /// arrive here too; the Source check keeps only the TabControl's own. The newly selected
        /// side is reloaded from the devmode and shown, except after a refused Apply on that side
        /// (bErrMsgF/B), when its current edits are kept.
        /// </summary>
        private void tabLPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source.GetType() == typeof(TabControl))
            {
                //To Set Focus on Tab Item
                (((TabControl)e.OriginalSource).SelectedItem as TabItem).Focus();

                // Updated before ShowPageFront/Back so that ShowPreview inside them reads this
                // tab's controls.
                nSelectedTabIndex = tabLPanel.SelectedIndex;
                if (nSelectedTabIndex == 0)
                {
                    if (!bErrMsgF)
                    {
                        pLaminateF1 = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.FrontLaminate1;
                        ShowPageFront();
                    }
                }
                else
                {
                    if (!bErrMsgB)
                    {
                        pLaminateB1 = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.BackLaminate1;
                        ShowPageBack();
                    }
                }
            }
        }

        /// <summary>
        /// Takes the side being left (0 front, otherwise back). If that side's Apply is enabled, it
        /// asks whether to apply the edits. OK runs the Apply handler and returns false only if the
        /// handler set bErrMsgF/B. Cancel disables Apply and, outside a tab switch, discards the
        /// edits through Fill_LPanel. Returns true when nothing was pending.
        /// </summary>
        public bool NotifyChanges(int nIndex)
        {
            bool ret = true;
            // Cleared first so the flags afterwards describe only this prompt's Apply.
            bErrMsgF = false;
            bErrMsgB = false;

            if (nIndex == 0)
            {
                if (btnApplyFront.IsEnabled)
                {
                    txtBitmapFilePath.Focus(); //To take focus from previous control to update values on "LostFocus" which was affecting on enabled event for apply button
                    IntensityFront.Focus();
                    if (System.Windows.MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        btnApplyFront_Click(this, null);
                        if (bErrMsgF)
                            ret = false;
                    }
                    else
                    {
                        // Declining disables Apply. Outside a tab switch, Fill_LPanel reloads both
                        // working panels from the devmode and reshows the side chosen by
                        // MainWindow.LPanel.
                        btnApplyFront.IsEnabled = false;
                        if(!bTabChange)
                            Fill_LPanel();
                    }
                }
            }
            else
            {
                if (btnApplyBack.IsEnabled)
                {
                    txtBitmapFilePathBack.Focus(); //To take focus from previous control to update values on "LostFocus" which was affecting on enabled event for apply button
                    IntensityBack.Focus();
                    if (System.Windows.MessageBox.Show(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        btnApplyBack_Click(this, null);
                        if (bErrMsgB)
                            ret = false;
                    }
                    else
                    {
                        btnApplyBack.IsEnabled = false;
                        if (!bTabChange)
                            Fill_LPanel();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// CurrentItem is still the tab being left. Its header, compared with the IDS_FRONT1
        /// resource string, decides which side is checked; any other header counts as back.
        /// bTabChange is held true around NotifyChanges so that a declined apply does not run
        /// Fill_LPanel mid-switch.
        /// </summary>
        private void Items_CurrentChanging(object sender, System.ComponentModel.CurrentChangingEventArgs e)
        {
            TabItem ti = ((System.ComponentModel.ICollectionView)sender).CurrentItem as TabItem;
            // A null current item leaves the switch alone.
            if (ti == null) return;
            bTabChange = true;
            if (ti.Header.ToString() == ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_FRONT1"))
            {
                NotifyChanges(0);
                // A refused Apply cancels the move and keeps the tab being left selected. Focusing
                // it is posted to the dispatcher so it runs after the current selection handling
                // finishes.
                if (bErrMsgF)
                {
                    e.Cancel = true;
                    tabLPanel.SelectedItem = ti;
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        (tabLPanel.Items[0] as TabItem).Focus();
                        this.UpdateLayout();
                    }
                    ));

                }
            }
            else
            {
                NotifyChanges(1);
                if (bErrMsgB)
                {
                    e.Cancel = true;
                    tabLPanel.SelectedItem = ti;
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        (tabLPanel.Items[1] as TabItem).Focus();
                        this.UpdateLayout();
                    }
                    ));
                }
            }
            // Cleared on every path through the handler, including after a cancelled switch.
            bTabChange = false;
        }
        #endregion
    }
}
