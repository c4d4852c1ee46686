/*
 * Edits one LaminatePanel record for each side of the card, on a front tab and a back tab, plus an
 * overlay intensity that is read from and written to the printer's configuration XML. Fill_LPanel
 * or a tab switch copies a side's panel from the main window's m_Devmode into pLaminateF1 or
 * pLaminateB1, and ShowPageFront or ShowPageBack loads it into the controls, after which
 * GetPageValuesFront or GetPageValuesBack takes a snapshot. Every user edit runs UpdateControlsF
 * or UpdateControlsB to enforce which controls may be combined, then UpdateApplyBtnStatusFront or
 * UpdateApplyBtnStatusBack to compare the controls against that snapshot. Apply rebuilds the panel
 * from the controls and the rectangles drawn on the main window's front card view, sends the
 * intensity to the device, saves the devmode XML and retakes the snapshot. NotifyChanges and
 * Items_CurrentChanging ask about unapplied edits before a tab change, and can keep the user on a
 * tab whose bitmap path is missing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Windows.Shapes;
using System.Linq;

using Microsoft.Win32;
using System.Collections.Generic;
using XMLParser;
using ImageQuality.Communication;
using System.ComponentModel;
using AdvancedSettings.Communication;

namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for LPanel.xaml
    /// </summary>
    public partial class LPanel : System.Windows.Controls.Page
    {
        DevModeParser devParser = new DevModeParser();

        /// <summary>
        /// Working copy of the front panel. Fill_LPanel or a switch to the front tab takes it from
        /// m_Devmode.FrontLaminate1, Apply replaces it with a freshly built panel, and the click
        /// and selection handlers write single fields into it as the user edits.
        /// </summary>
        public LaminatePanel pLaminateF1;
        /// <summary>
        /// Working copy of the back panel, handled the same way from m_Devmode.BackLaminate1.
        /// </summary>
        public LaminatePanel pLaminateB1;

        /// <summary>
        /// Snapshot of the front controls, taken by GetPageValuesFront after each load and each
        /// Apply. UpdateApplyBtnStatusFront compares the live controls against it to decide whether
        /// Apply is enabled.
        /// </summary>
        LPanelControls PageControlFront;
        LPanelControls PageControlBack;
        /// <summary>
        /// False while ShowPageFront or ShowPageBack is writing its controls, and true once it
        /// finishes. The status methods return early while it is false, because loading the
        /// controls fires their change handlers and must not enable Apply. Both flags start false,
        /// so no status update happens before a side has been shown once.
        /// </summary>
        bool bShowPageFront = false;
        bool bShowPageBack = false;
        /// <summary>
        /// Holds 0 while the front tab is selected and any other value for the back. ShowPreview
        /// reads it to choose which side's controls to copy into the panel it is given.
        /// </summary>
        public int nSelectedTabIndex = 0;
        /// <summary>
        /// Integer multiplier from canvas coordinates to the coordinates stored in a panel Area.
        /// Apply multiplies every canvas position and size by it.
        /// </summary>
        private int m_nCardRatio;

        /// <summary>
        /// Registry value names, used both to read the stored bitmap path and to write it through
        /// SetOverlayImagePath.
        /// </summary>
        private const string LAMFILENAME_FRONT_KEY = @"LaminateFileNameFront";
        private const string LAMFILENAME_BACK_KEY = @"LaminateFileNameBack";
        /// <summary>
        /// Bitmap path shared by both tabs. ShowPage loads it when the panel has a bitmap, the
        /// browse buttons set it, UpdateControls clears it whenever bitmap mode is off, and Apply
        /// checks it. Showing one side therefore overwrites whatever the other side last held.
        /// </summary>
        public string strBitmapFileName = "";

        /// <summary>
        /// Set by Apply when bitmap mode is on but no path has been chosen. NotifyChanges clears
        /// both flags before prompting, and the tab handlers read them to keep the user on the
        /// failing tab and to skip reloading it.
        /// </summary>
        bool bErrMsgF = false;
        bool bErrMsgB = false;

        /// <summary>
        /// Device configuration, parsed in GetIntensityValues and kept for the life of the page.
        /// Both Apply handlers edit the same overlay entry in it and send it back, so the front and
        /// back share one intensity value.
        /// </summary>
        ZMConfiguration oConfig;

        /// <summary>
        /// The order of calls matters. InitializeControls must give the combos their items, and
        /// GetIntensityValues must set the slider ranges and values, before the snapshots are
        /// taken; otherwise the snapshots would not match the first real load.
        /// </summary>
        public LPanel()
        {
            InitializeComponent();
            InitializeControls();
            // Read once here and used for every canvas-to-panel conversion in Apply.
            m_nCardRatio = (System.Windows.Application.Current.MainWindow as MainWindow).CardRatio;

            GetIntensityValues();
            GetPageValuesFront();
            GetPageValuesBack();
            btnApplyFront.IsEnabled = false;
            btnApplyBack.IsEnabled = false;

            // CurrentChanging is raised on the tab collection's view before the current tab moves.
            // This lets Items_CurrentChanging veto a switch, including one made from the keyboard.
            tabLPanel.Items.CurrentChanging += new CurrentChangingEventHandler(Items_CurrentChanging);
        }

        /// <summary>
        /// Each combo index is the Type value stored in LaminatePanel: 0 Full Card, 1 Defined
        /// Areas, 2 UnDefined Areas, 3 Smartcard, 4 Magnetic Stripe. UpdateControls and ShowPreview
        /// branch on these numbers, so the order of the items must stay as it is.
        /// </summary>
        void InitializeControls()
        //*****************************************************************
        {
            cmbLocationFront.Items.Add("Full Card");
            cmbLocationFront.Items.Add("Defined Areas");
            cmbLocationFront.Items.Add("UnDefined Areas");
            cmbLocationFront.Items.Add("Smartcard");
            cmbLocationFront.Items.Add("Magnetic Stripe");


            cmbLocationBack.Items.Add("Full Card");
            cmbLocationBack.Items.Add("Defined Areas");
            cmbLocationBack.Items.Add("UnDefined Areas");
            cmbLocationBack.Items.Add("Smartcard");
            cmbLocationBack.Items.Add("Magnetic Stripe");
        }

        /// <summary>
        /// Fetches the device configuration as XML, parses it into oConfig, and copies the overlay
        /// minimum, maximum and current value to all four intensity controls. The front and back
        /// controls get the same numbers.
        /// </summary>
        void GetIntensityValues()
        {
            var builder = new System.Text.StringBuilder(70240);
            string param = "";
            string result = "";

            SetPrinterID setPr = new SetPrinterID();
            ConfigXMLParser p = new ConfigXMLParser();

            // Any failure in the fetch, the parse or a conversion is swallowed. The controls then
            // keep the range and value they had, and oConfig is left in whatever state the parser
            // produced.
            try
            {
                // The builder's capacity is passed as the buffer length, so the reply must fit in
                // 70240 characters.
                JaguarInvoke.GetXML((System.Windows.Application.Current as App).PrinterName, "Get Config", builder, builder.Capacity);
                param = builder.ToString();
                p.ParseConfiguration(ref oConfig, ref param, ref result);

                // Minimum and Maximum are set before Value, so the slider coerces the value into
                // the new range and not a stale one.
                sliderIntensityFront.Minimum = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.min);
                sliderIntensityFront.Maximum = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.max);
                sliderIntensityFront.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.val);

                IntensityFront.Minimum = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.min);
                IntensityFront.Maximum = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.max);
                IntensityFront.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.val);

                sliderIntensityBack.Minimum = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.min);
                sliderIntensityBack.Maximum = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.max);
                sliderIntensityBack.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.val);

                IntensityBack.Minimum = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.min);
                IntensityBack.Maximum = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.max);
                IntensityBack.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.val);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Records the current front controls as the baseline for change detection. Area and
        /// AreaUnit are read from the main window's front card view, which both tabs draw on.
        /// </summary>
        public void GetPageValuesFront()
        //****************************
        {
            // Fill all abject controls with current control Objects in the Page
            // used to determine if the User is trying to change the configuration
            PageControlFront.PrintLPanel = chkPrintLPanelFront.IsChecked == true ? true : false;
            PageControlFront.BitmapOn = chkBitmapLPanelFront.IsChecked == true ? true : false;
            PageControlFront.BitmapPath = txtBitmapFilePath.Text;
            PageControlFront.Rotate180 = chkRotate180Front.IsChecked == true ? true : false;
            PageControlFront.Invert = chkInvertFront.IsChecked == true ? true : false;
            PageControlFront.Location = cmbLocationFront.SelectedIndex;
            // The intensity is truncated to an integer, matching the cast used when it is compared
            // later.
            PageControlFront.Intensity = (int)sliderIntensityFront.Value;
            PageControlFront.Area = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea;
            PageControlFront.AreaUnit = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits;
        }

        public void GetPageValuesBack()
        //****************************
        {
            // Fill all abject controls with current control Objects in the Page
            // used to determine if the User is trying to change the configuration
            PageControlBack.PrintLPanel = chkPrintLPanelBack.IsChecked == true ? true : false;
            PageControlBack.BitmapOn = chkBitmapLPanelBack.IsChecked == true ? true : false;
            PageControlBack.BitmapPath = txtBitmapFilePathBack.Text;
            PageControlBack.Rotate180 = chkRotate180Back.IsChecked == true ? true : false;
            PageControlBack.Invert = chkInvertBack.IsChecked == true ? true : false;
            PageControlBack.Location = cmbLocationBack.SelectedIndex;
            PageControlBack.Intensity = (int)sliderIntensityBack.Value;
            // The back snapshot also reads the front card view, because ShowPageBack loads the
            // back area into that same view.
            PageControlBack.Area = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea;
            PageControlBack.AreaUnit = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits;
        }

        /// <summary>
        /// Enables Apply when any front control differs from the snapshot in PageControlFront.
        /// Example: a snapshot intensity of 50 and a slider at 51.7 gives (int)51, which differs,
        /// so Apply is enabled; moving the slider to 50.3 gives 50 and disables Apply again if
        /// nothing else differs.
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {
            bool bChanges = false;

            if (!bShowPageFront)
            {
                return;
            }

            if (PageControlFront.PrintLPanel != (chkPrintLPanelFront.IsChecked == true))
                bChanges = true;
            if (PageControlFront.BitmapOn != (chkBitmapLPanelFront.IsChecked == true))
                bChanges = true;
            if (PageControlFront.BitmapPath != txtBitmapFilePath.Text)
                bChanges = true;
            if (PageControlFront.Rotate180 != (chkRotate180Front.IsChecked == true))
                bChanges = true;
            if (PageControlFront.Invert != (chkInvertFront.IsChecked == true))
                bChanges = true;
            if (PageControlFront.Location != cmbLocationFront.SelectedIndex)
                bChanges = true;
            if (PageControlFront.Intensity != (int)sliderIntensityFront.Value)
                bChanges = true;
            // The area is compared with pLaminateF1.Area, not with the card view. It therefore
            // counts as changed only once something writes the working panel, such as ShowPreview
            // for the Defined or UnDefined Areas locations.
            if (!PageControlFront.Area.Equals(pLaminateF1.Area))
                bChanges = true;

            if (PageControlFront.AreaUnit != (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits)
                bChanges = true;

            if (bChanges == true)
                btnApplyFront.IsEnabled = true;
            else
                btnApplyFront.IsEnabled = false;
        }

        /// <summary>
        /// Same comparison as the front version, made against PageControlBack and pLaminateB1; the
        /// units still come from the front card view.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            bool bChanges = false;

            if (!bShowPageBack)
            {
                return;
            }

            if (PageControlBack.PrintLPanel != (chkPrintLPanelBack.IsChecked == true))
                bChanges = true;
            if (PageControlBack.BitmapOn != (chkBitmapLPanelBack.IsChecked == true))
                bChanges = true;
            if (PageControlBack.BitmapPath != txtBitmapFilePathBack.Text)
                bChanges = true;
            if (PageControlBack.Rotate180 != (chkRotate180Back.IsChecked == true))
                bChanges = true;
            if (PageControlBack.Invert != (chkInvertBack.IsChecked == true))
                bChanges = true;
            if (PageControlBack.Location != cmbLocationBack.SelectedIndex)
                bChanges = true;
            if (PageControlBack.Intensity != (int)sliderIntensityBack.Value)
                bChanges = true;
            if (!PageControlBack.Area.Equals(pLaminateB1.Area))
                bChanges = true;

            if (PageControlBack.AreaUnit != (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits)
                bChanges = true;

            if (bChanges == true)
                btnApplyBack.IsEnabled = true;
            else
                btnApplyBack.IsEnabled = false;
        }

        /// <summary>
        /// Reloads both working panels from m_Devmode, which discards unapplied edits. It then
        /// enables the tabs that the main window's LPanel setting allows and shows the preferred
        /// side. With None, both tabs are disabled and no page is shown, so the controls keep
        /// whatever they held.
        /// </summary>
        public void Fill_LPanel()
        {
            // These new panels are replaced on the next lines, so the working panels end up as
            // whatever m_Devmode holds.
            pLaminateF1 = new LaminatePanel();
            pLaminateB1 = new LaminatePanel();

            pLaminateF1 = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.FrontLaminate1;
            pLaminateB1 = (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.BackLaminate1;


            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            // Items 0 and 1 are taken as the front and back tabs. The same indices are used by
            // nSelectedTabIndex, tabLPanel_SelectionChanged and Items_CurrentChanging.
            TabItem tabitemF = tabLPanel.Items[0] as TabItem;
            TabItem tabitemB = tabLPanel.Items[1] as TabItem;
            switch ((System.Windows.Application.Current.MainWindow as MainWindow).LPanel)
            {
                case OptimizationSide.None:
                    tabitemF.IsEnabled = false;
                    tabitemB.IsEnabled = false;
                    break;
                case OptimizationSide.Front:
                    tabitemF.IsEnabled = true;
                    tabitemB.IsEnabled = false;
                    tabLPanel.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                case OptimizationSide.Back:
                    tabitemF.IsEnabled = false;
                    tabitemB.IsEnabled = true;
                    tabLPanel.SelectedIndex = 1;
                    ShowPageBack();
                    break;
                // With both sides allowed, the front is selected and shown first.
                case OptimizationSide.Both:
                    tabitemF.IsEnabled = true;
                    tabitemB.IsEnabled = true;
                    tabLPanel.SelectedIndex = 0;
                    ShowPageFront();
                    break;
            }
        }

        /// <summary>
        /// Loads pLaminateF1 into the front controls and the card view. The flag is dropped first
        /// because setting the controls fires their change handlers. The snapshot is taken only
        /// after UpdateControlsF, so it holds the state that method normalises, and only then is
        /// the flag raised again.
        /// </summary>
        void ShowPageFront()
        {
            bShowPageFront = false;

            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            LaminatePanel lPanel = new LaminatePanel();

            (System.Windows.Application.Current.MainWindow as MainWindow).strCardViewSideFront = "Panel Front";
            (System.Windows.Application.Current.MainWindow as MainWindow).SetCardViewPage(true);
            lPanel = pLaminateF1;

            chkPrintLPanelFront.IsChecked = Convert.ToBoolean(lPanel.Enable);
            chkBitmapLPanelFront.IsChecked = Convert.ToBoolean(lPanel.EnableBitmap);
            // Setting SelectedIndex fires cmbLocationFront_SelectionChanged, which writes Type
            // back, may uncheck Rotate180 and runs UpdateControlsF. The rotate box is restored
            // from the panel only after that has happened.
            cmbLocationFront.SelectedIndex = lPanel.Type;
            // The intensity comes from the device configuration, not from the panel. It shows 0
            // when the configuration has no overlay section.
            if (oConfig.imagingParam.userPowerAdjustments.overlay != null)
                sliderIntensityFront.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.val);
            else
                sliderIntensityFront.Value = 0;
            chkRotate180Front.IsChecked = Convert.ToBoolean(lPanel.Rotate180);
            chkInvertFront.IsChecked = Convert.ToBoolean(lPanel.Invert);
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = lPanel.Area;

            // The stored path is read only for bitmap panels. If the registry has no value for it,
            // strBitmapFileName keeps its previous content.
            if (lPanel.EnableBitmap)
                GetBitmapImagePath((System.Windows.Application.Current as App).PrinterFullname, true, ref strBitmapFileName);

            // UpdateControlsF clears strBitmapFileName when bitmap mode is off, shows the path in
            // the path box when it is on, and ends by refreshing the preview.
            UpdateControlsF();
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = lPanel.Unit;
            GetPageValuesFront();

            bShowPageFront = true;
        }

        /// <summary>
        /// Back counterpart of ShowPageFront, with the same ordering. It clears and uses the shared
        /// front card view, labelling it through strCardViewSideBack and SetCardViewPage(false).
        /// </summary>
        void ShowPageBack()
        {
            bShowPageBack = false;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            LaminatePanel lPanel = new LaminatePanel();

            (System.Windows.Application.Current.MainWindow as MainWindow).strCardViewSideBack = "Panel Back";
            (System.Windows.Application.Current.MainWindow as MainWindow).SetCardViewPage(false);
            lPanel = pLaminateB1;

            chkPrintLPanelBack.IsChecked = Convert.ToBoolean(lPanel.Enable);
            chkBitmapLPanelBack.IsChecked = Convert.ToBoolean(lPanel.EnableBitmap);
            cmbLocationBack.SelectedIndex = lPanel.Type;
            if (oConfig.imagingParam.userPowerAdjustments.overlay != null)
                sliderIntensityBack.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.overlay.val);
            else
                sliderIntensityBack.Value = 0;
            chkRotate180Back.IsChecked = Convert.ToBoolean(lPanel.Rotate180);
            chkInvertBack.IsChecked = Convert.ToBoolean(lPanel.Invert);
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = lPanel.Area;

            if (lPanel.EnableBitmap)
                GetBitmapImagePath((System.Windows.Application.Current as App).PrinterFullname, false, ref strBitmapFileName);

            UpdateControlsB();
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = lPanel.Unit;
            GetPageValuesBack();

            bShowPageBack = true;
        }

        #region Event Handler

        /// <summary>
        /// Builds a new LaminatePanel from the front controls, stores it in pLaminateF1 and
        /// m_Devmode, sends the intensity to the device and saves the devmode XML. NotifyChanges
        /// also calls this handler directly with null event arguments, which it does not read.
        /// </summary>
        void btnApplyFront_Click(object sender, RoutedEventArgs e)
        //***************************
        {
            string strCmd = "";
            string strReply = "";
            LaminatePanel lPanel = new LaminatePanel();

            // A bitmap panel without a path is refused. bErrMsgF tells NotifyChanges and the tab
            // handlers to keep the user on this tab to correct it.
            if (chkBitmapLPanelFront.IsChecked == true && strBitmapFileName == "")
            {
                System.Windows.MessageBox.Show("Please select the 1bpp/24bpp bitmap file for LPanel Bitmap", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                bErrMsgF = true;
                return;
            }

            // The path is written before the intensity is validated. When bitmap mode is off it is
            // the empty string that UpdateControlsF left behind.
            SetBitmapImagePath((System.Windows.Application.Current as App).PrinterFullname, true, strBitmapFileName);
            lPanel.Enable = Convert.ToBoolean(chkPrintLPanelFront.IsChecked);
            lPanel.EnableBitmap = Convert.ToBoolean(chkBitmapLPanelFront.IsChecked);
            lPanel.Type = cmbLocationFront.SelectedIndex;
            lPanel.Rotate180 = Convert.ToBoolean(chkRotate180Front.IsChecked);
            lPanel.Invert = Convert.ToBoolean(chkInvertFront.IsChecked);

            //Area co-ordinates to Device Area
            if (Convert.ToBoolean(chkBitmapLPanelFront.IsChecked))
            {
                // A bitmap panel carries no area; all four edges are zero.
                lPanel.Area.left = 0;
                lPanel.Area.top = 0;
                lPanel.Area.bottom = 0;
                lPanel.Area.right = 0;
            }
            else
            {
                // Each Rectangle on the canvas overwrites the whole Area. With several rectangles
                // the last one in child order wins, and with none the area stays as the new panel
                // had it.
                System.Windows.Controls.Canvas canvas = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas;
                IEnumerable<System.Windows.Shapes.Rectangle> ListChildren = canvas.Children.OfType<System.Windows.Shapes.Rectangle>();

                foreach (System.Windows.Shapes.Rectangle uiElement in ListChildren)
                {
                    RECTF rectArea = new RECTF();
                    // Rotated mapping, used when dmOrientation is 1. Example with ratio 3, canvas
                    // ActualWidth 200, and a rectangle at (10,20) sized 30 by 40: rectArea becomes
                    // left 30, top 60, right 120, bottom 180. The stored Area becomes left 60, top
                    // 600−120 = 480, right 180, bottom 600−30 = 570, so the canvas x axis becomes
                    // the stored y axis, measured back from the canvas's far edge.
                    if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)
                    {
                        rectArea.left = (float)System.Windows.Controls.Canvas.GetLeft(uiElement) * m_nCardRatio;
                        rectArea.top = (float)System.Windows.Controls.Canvas.GetTop(uiElement) * m_nCardRatio;
                        rectArea.right = (float)(rectArea.left + uiElement.Width * m_nCardRatio);
                        rectArea.bottom = (float)(rectArea.top + uiElement.Height * m_nCardRatio);

                        lPanel.Area.left = rectArea.top;
                        lPanel.Area.top = (float)(canvas.ActualWidth * m_nCardRatio - rectArea.right);
                        lPanel.Area.right = rectArea.bottom;
                        lPanel.Area.bottom = (float)(canvas.ActualWidth * m_nCardRatio - rectArea.left);
                        // With Rotate180 on, the computed area is dropped and the area last held
                        // by the working panel is kept.
                        if (chkRotate180Front.IsChecked == true)
                        {
                            lPanel.Area = pLaminateF1.Area;
                        }
                    }
                    else
                    {
                        // The unrotated mapping only scales: the same rectangle gives left 30, top
                        // 60, right 120, bottom 180.
                        lPanel.Area.left = (float)System.Windows.Controls.Canvas.GetLeft(uiElement) * m_nCardRatio;
                        lPanel.Area.top = (float)System.Windows.Controls.Canvas.GetTop(uiElement) * m_nCardRatio;
                        lPanel.Area.right = (float)(lPanel.Area.left + uiElement.Width * m_nCardRatio);
                        lPanel.Area.bottom = (float)(lPanel.Area.top + uiElement.Height * m_nCardRatio);
                        if (chkRotate180Front.IsChecked == true)
                        {
                            lPanel.Area = pLaminateF1.Area;
                        }
                    }
                }
            }

            // The unit is read from the card view's unit combo, which ShowPageFront set from the
            // stored panel.
            lPanel.Unit = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits;

            // Intensity is not set on lPanel; the slider value reaches the device only through
            // oConfig below.
            pLaminateF1 = lPanel;
            (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.FrontLaminate1 = pLaminateF1;



            // This range check runs after the panel has been stored. An out-of-range value
            // therefore stops the device update and the XML save, but m_Devmode already holds the
            // new panel, and bErrMsgF is not set.
            if (oConfig.imagingParam.userPowerAdjustments.overlay != null && (sliderIntensityFront.Value < oConfig.imagingParam.userPowerAdjustments.overlay.min || sliderIntensityFront.Value > oConfig.imagingParam.userPowerAdjustments.overlay.max))
            {
                System.Windows.MessageBox.Show(String.Format("Please enter intensity value between {0} to {1}", oConfig.imagingParam.userPowerAdjustments.overlay.min, oConfig.imagingParam.userPowerAdjustments.overlay.max), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (oConfig.imagingParam.userPowerAdjustments.overlay != null)
                oConfig.imagingParam.userPowerAdjustments.overlay.val = (int)sliderIntensityFront.Value;


            // Only the imaging-parameters section of the configuration is composed; strReply is
            // not read afterwards.
            ConfigXMLWriter cWriter = new ConfigXMLWriter(false);
            cWriter.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SC_imaging_parameters, ref strCmd, ref strReply);

            JaguarInvoke.OutputDebugString(strCmd);
            // SetXML returning 1 counts as success. Any other result skips the devmode save.
            if (JaguarInvoke.SetXML((System.Windows.Application.Current as App).PrinterName, "Set Config", strCmd, strCmd.Length) == 1)
            {
                DevModeParser dv = new DevModeParser();
                // The devmode is saved to a per-printer file in a configuration folder under the
                // all-users profile. The file name joins the printer's full name, serial number
                // and IP address with underscores.
                string XMLName = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (System.Windows.Application.Current as App).PrinterFullname + "_" + (System.Windows.Application.Current as App).PrinterSerialNo + "_" + (System.Windows.Application.Current as App).PrinterIPAddress + ".xml";

                bool bStatus = dv.SaveDevmodeXML(XMLName, ref (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode);
                if (bStatus == true)
                {
                    (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetLaminateSettings = pLaminateF1;
                    System.Windows.MessageBox.Show("Printer settings have been saved successfully", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    System.Windows.MessageBox.Show("Failed to save printer settings", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Failed to save printer settings", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            (System.Windows.Application.Current as App).ApplySettings();
            // Whether or not the save succeeded, the settings are applied, the snapshot is retaken
            // from the controls and Apply is disabled. A failed save is therefore no longer
            // flagged as a pending change.
            GetPageValuesFront();
            btnApplyFront.IsEnabled = false;
        }

        /// <summary>
        /// Back counterpart of btnApplyFront_Click. It also reads rectangles from the front card
        /// view's canvas, but hands the saved panel to CardCtrlViewBack.
        /// </summary>
        void btnApplyBack_Click(object sender, RoutedEventArgs e)
        //***************************
        {
            string strCmd = "";
            string strReply = "";
            LaminatePanel lPanel = new LaminatePanel();

            if (chkBitmapLPanelBack.IsChecked == true && strBitmapFileName == "")
            {
                System.Windows.MessageBox.Show("Please select the 1bpp/24bpp bitmap file for LPanel Bitmap", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                bErrMsgB = true;
                return;
            }
            SetBitmapImagePath((System.Windows.Application.Current as App).PrinterFullname, false, strBitmapFileName);
            lPanel.Enable = Convert.ToBoolean(chkPrintLPanelBack.IsChecked);
            lPanel.EnableBitmap = Convert.ToBoolean(chkBitmapLPanelBack.IsChecked);
            lPanel.Type = cmbLocationBack.SelectedIndex;
            lPanel.Rotate180 = Convert.ToBoolean(chkRotate180Back.IsChecked);
            lPanel.Invert = Convert.ToBoolean(chkInvertBack.IsChecked);

            //Area co-ordinates to Device Area
            if (Convert.ToBoolean(chkBitmapLPanelBack.IsChecked))
            {
                lPanel.Area.left = 0;
                lPanel.Area.top = 0;
                lPanel.Area.bottom = 0;
                lPanel.Area.right = 0;
            }
            else
            {
                System.Windows.Controls.Canvas canvas = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas;
                IEnumerable<System.Windows.Shapes.Rectangle> ListChildren = canvas.Children.OfType<System.Windows.Shapes.Rectangle>();

                foreach (System.Windows.Shapes.Rectangle uiElement in ListChildren)
                {
                    RECTF rectArea = new RECTF();
                    if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)
                    {
                        rectArea.left = (float)System.Windows.Controls.Canvas.GetLeft(uiElement) * m_nCardRatio;
                        rectArea.top = (float)System.Windows.Controls.Canvas.GetTop(uiElement) * m_nCardRatio;
                        rectArea.right = (float)(rectArea.left + uiElement.Width * m_nCardRatio);
                        rectArea.bottom = (float)(rectArea.top + uiElement.Height * m_nCardRatio);

                        lPanel.Area.left = rectArea.top;
                        lPanel.Area.top = (float)(canvas.ActualWidth * m_nCardRatio - rectArea.right);
                        lPanel.Area.right = rectArea.bottom;
                        lPanel.Area.bottom = (float)(canvas.ActualWidth * m_nCardRatio - rectArea.left);
                        if (chkRotate180Back.IsChecked == true)
                        {
                            lPanel.Area = pLaminateB1.Area;
                        }
                    }
                    else
                    {
                        lPanel.Area.left = (float)System.Windows.Controls.Canvas.GetLeft(uiElement) * m_nCardRatio;
                        lPanel.Area.top = (float)System.Windows.Controls.Canvas.GetTop(uiElement) * m_nCardRatio;
                        lPanel.Area.right = (float)(lPanel.Area.left + uiElement.Width * m_nCardRatio);
                        lPanel.Area.bottom = (float)(lPanel.Area.top + uiElement.Height * m_nCardRatio);
                        if (chkRotate180Back.IsChecked == true)
                        {
                            lPanel.Area = pLaminateB1.Area;
                        }
                    }
                }
            }

            lPanel.Unit = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits;
            pLaminateB1 = lPanel;
            (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.BackLaminate1 = pLaminateB1;

            if (oConfig.imagingParam.userPowerAdjustments.overlay != null && (sliderIntensityBack.Value < oConfig.imagingParam.userPowerAdjustments.overlay.min || sliderIntensityBack.Value > oConfig.imagingParam.userPowerAdjustments.overlay.max))
            {
                System.Windows.MessageBox.Show(String.Format("Please enter intensity value between {0} to {1}", oConfig.imagingParam.userPowerAdjustments.overlay.min, oConfig.imagingParam.userPowerAdjustments.overlay.max), (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (oConfig.imagingParam.userPowerAdjustments.overlay != null)
                oConfig.imagingParam.userPowerAdjustments.overlay.val = (int)sliderIntensityBack.Value;

            ConfigXMLWriter cWriter = new ConfigXMLWriter(false);
            cWriter.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SC_imaging_parameters, ref strCmd, ref strReply);

            JaguarInvoke.OutputDebugString(strCmd);
            if (JaguarInvoke.SetXML((System.Windows.Application.Current as App).PrinterName, "Set Config", strCmd, strCmd.Length) == 1)
            {
                DevModeParser dv = new DevModeParser();
                string XMLName = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (System.Windows.Application.Current as App).PrinterFullname + "_" + (System.Windows.Application.Current as App).PrinterSerialNo + "_" + (System.Windows.Application.Current as App).PrinterIPAddress + ".xml";

                bool bStatus = dv.SaveDevmodeXML(XMLName, ref (System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode);
                if (bStatus == true)
                {
                    (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewBack.SetLaminateSettings = pLaminateB1;
                    System.Windows.MessageBox.Show("Printer settings have been saved successfully", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    System.Windows.MessageBox.Show("Failed to save printer settings", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Failed to save printer settings", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            (System.Windows.Application.Current as App).ApplySettings();
            GetPageValuesBack();
            btnApplyBack.IsEnabled = false;
        }

        /// <summary>
        /// Clears the card view's move, add and delete tool toggles, so a drawing mode does not
        /// carry over to the new location. It records the new Type in the working panel and
        /// unchecks Rotate180, so every location starts unrotated.
        /// </summary>
        private void cmbLocationFront_SelectionChanged(object sender, SelectionChangedEventArgs e)
        //********************************************************
        {
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.MoveRectArea.IsChecked = false;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.AddRectArea.IsChecked = false;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectArea.IsChecked = false;
            pLaminateF1.Type = cmbLocationFront.SelectedIndex;
            if (chkRotate180Front.IsChecked == true)
            {
                chkRotate180Front.IsChecked = false;
            }
            // This also runs during ShowPageFront. UpdateApplyBtnStatusFront does nothing then,
            // because bShowPageFront is still false.
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back counterpart, resetting the same front card view tools and pLaminateB1.
        /// </summary>
        private void cmbLocationBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        //********************************************************
        {
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.MoveRectArea.IsChecked = false;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.AddRectArea.IsChecked = false;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectArea.IsChecked = false;
            pLaminateB1.Type = cmbLocationBack.SelectedIndex;
            if (chkRotate180Back.IsChecked == true)
            {
                chkRotate180Back.IsChecked = false;
            }
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Enforces the combinations the front controls allow and refreshes the preview. There are
        /// three cases. With printing off, everything is disabled and the card view is disabled
        /// without a preview. In bitmap mode, Full Card is forced and Invert and Rotate180 are
        /// enabled. Otherwise the location decides Rotate180 and whether areas can be edited, and
        /// Invert is forced off.
        /// </summary>
        void UpdateControlsF()
        //********************
        {
            // IsChecked is nullable. Only an explicit false counts as off here, while the tests
            // below treat anything but true as off.
            if (chkPrintLPanelFront.IsChecked == false)
            {
                // Setting IsChecked from code raises no Click event, so these assignments do not
                // re-run the checkbox handlers.
                chkBitmapLPanelFront.IsChecked = false;
                chkBitmapLPanelFront.IsEnabled = false;
                // Changing the index fires cmbLocationFront_SelectionChanged, which calls this
                // method again. The nested call takes this same branch, and its own assignment of
                // 0 no longer changes the index, so the recursion stops after one level.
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

            // In bitmap mode, the path box shows strBitmapFileName, and the location is pinned to
            // Full Card in both the combo and the working panel. Any drawn rectangles are removed.
            if (chkBitmapLPanelFront.IsChecked == true)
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
                // Leaving bitmap mode forgets the chosen path, so turning bitmap mode back on
                // needs a new browse or a reload of the side.
                chkBitmapLPanelFront.IsEnabled = true;
                txtBitmapFilePath.IsEnabled = false;
                btnBitmapBrowseFront.IsEnabled = false;
                txtBitmapFilePath.Text = "";

                strBitmapFileName = "";
                cmbLocationFront.IsEnabled = true;

                // Full Card switches rotation off in both the control and the working panel.
                if (cmbLocationFront.SelectedIndex == 0)
                {
                    chkRotate180Front.IsChecked = false;
                    pLaminateF1.Rotate180 = false;
                    chkRotate180Front.IsEnabled = false;
                    (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                else if (cmbLocationFront.SelectedIndex == 3 || cmbLocationFront.SelectedIndex == 4)
                {
                    // Smartcard and Magnetic Stripe disable rotation but keep its checked state.
                    chkRotate180Front.IsEnabled = false;
                    (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                else
                {
                    // Defined and UnDefined Areas allow editing rectangles only while Rotate180 is
                    // off. With it on, Apply keeps the stored area instead of the drawn one.
                    chkRotate180Front.IsEnabled = true;
					
                    if (chkRotate180Front.IsChecked == true)
                    {
                        (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;

                    }
                    else
                    {
                        (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = true;
                    }
                }

                // Invert is offered only in bitmap mode.
                chkInvertFront.IsChecked = false;
                chkInvertFront.IsEnabled = false;
             }

            // Reached in both enabled cases; the disabled case returned above.
            sliderIntensityFront.IsEnabled = true;
            IntensityFront.IsEnabled = true;

            // ShowPreview writes the current controls into pLaminateF1 itself, not into a copy.
            ShowPreview(pLaminateF1);
        }


        /// <summary>
        /// Back counterpart of UpdateControlsF with the same rules. It acts on the back controls
        /// and pLaminateB1, but on the shared front card view.
        /// </summary>
        void UpdateControlsB()
        //********************
        {
            if (chkPrintLPanelBack.IsChecked == false)
            {
                chkBitmapLPanelBack.IsChecked = false;
                chkBitmapLPanelBack.IsEnabled = false;
                // This causes the same one-level recursion through
                // cmbLocationBack_SelectionChanged as in the front version.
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

            if (chkBitmapLPanelBack.IsChecked == true)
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
                    chkRotate180Back.IsEnabled = false;
                    (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                else
                {
                    chkRotate180Back.IsEnabled = true;
					
                    if (chkRotate180Back.IsChecked == true)
                    {
                        (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;

                    }
                    else
                    {
                        (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = true;
                    }
                }

                chkInvertBack.IsChecked = false;
                chkInvertBack.IsEnabled = false;
            }

            sliderIntensityBack.IsEnabled = true;
            IntensityBack.IsEnabled = true;

            // ShowPreview fills pLaminateB1 from the back controls only while nSelectedTabIndex is
            // not 0.
            ShowPreview(pLaminateB1);
        }

        /// <summary>
        /// The two front intensity controls mirror each other. This handler copies the value to
        /// IntensityFront, and that control's handler copies it back. The copy-back sets an equal
        /// value, which raises no further ValueChanged, so the loop stops. Only this direction
        /// updates Apply, and a change to either control passes through it.
        /// </summary>
        private void sliderIntensityFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        //***************************************************************************************************
        {
            double nValue = (sender as Slider).Value;
            IntensityFront.Value = nValue;
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Writing the slider here fires sliderIntensityFront_ValueChanged, which updates Apply for
        /// changes made on this control.
        /// </summary>
        private void IntensityFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        //***************************************************************************************************
        {
            double nValue = (sender as Slider).Value;
            sliderIntensityFront.Value = nValue;
        }

        /// <summary>
        /// Back mirror, working the same way as the front pair.
        /// </summary>
        private void sliderIntensityBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        //***************************************************************************************************
        {
            double nValue = (sender as Slider).Value;
            IntensityBack.Value = nValue;
            UpdateApplyBtnStatusBack();
        }

        private void IntensityBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        //***************************************************************************************************
        {
            double nValue = (sender as Slider).Value;
            sliderIntensityBack.Value = nValue;
        }

        /// <summary>
        /// Lets the user pick a .bmp or .jpg file and accepts it only at 1 or 24 bits per pixel.
        /// PreservePixelFormat makes Format report the file's own pixel format instead of a
        /// converted one, which the depth check relies on.
        /// </summary>
        private void btnBitmapBrowseFront_Click(object sender, RoutedEventArgs e)
        //***********************************************
        {
            OpenFileDialog dialog = new OpenFileDialog();

            dialog.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            dialog.RestoreDirectory = true;

            if (dialog.ShowDialog() == true)
            {

                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                bitmapImage.UriSource = new System.Uri(dialog.FileName);
                bitmapImage.EndInit();

                // A rejected file clears strBitmapFileName but leaves the path box as it was, so
                // Apply then refuses for a missing bitmap.
                if (bitmapImage.Format.BitsPerPixel != 1 && bitmapImage.Format.BitsPerPixel != 24)
                {
                    strBitmapFileName = "";
                    System.Windows.MessageBox.Show("The bitmap file must be a 1bpp/24bpp.", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    // Open document 
                    strBitmapFileName = dialog.FileName;
                    // Setting the text fires txtBitmapFilePath_TextChanged, which re-evaluates
                    // Apply.
                    txtBitmapFilePath.Text = strBitmapFileName;
                    ShowPreview(pLaminateF1);
                }
            }
        }

        /// <summary>
        /// Back counterpart, with the same 1 or 24 bits-per-pixel rule, writing to
        /// txtBitmapFilePathBack.
        /// </summary>
        private void btnBitmapBrowseBack_Click(object sender, RoutedEventArgs e)
        //***********************************************
        {
            OpenFileDialog dialog = new OpenFileDialog();

            dialog.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            dialog.RestoreDirectory = true;

            if (dialog.ShowDialog() == true)
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                bitmapImage.UriSource = new System.Uri(dialog.FileName);
                bitmapImage.EndInit();
                if (bitmapImage.Format.BitsPerPixel != 1 && bitmapImage.Format.BitsPerPixel != 24)
                {
                    strBitmapFileName = "";
                    System.Windows.MessageBox.Show("The bitmap file must be a 1bpp/24bpp.", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    // Open document 
                    strBitmapFileName = dialog.FileName;
                    txtBitmapFilePathBack.Text = strBitmapFileName;
                    ShowPreview(pLaminateB1);
                }
            }
        }

        /// <summary>
        /// Resets the front controls to print on, Full Card, no bitmap, no rotation or inversion
        /// and intensity 100. It then previews a panel built from those controls with a zero area.
        /// The defaults reach the saved settings only through Apply, which
        /// UpdateApplyBtnStatusFront enables when they differ from the snapshot.
        /// </summary>
        private void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
        //***********************************************
        {
            chkPrintLPanelFront.IsChecked = true;
            chkBitmapLPanelFront.IsChecked = false;
            chkBitmapLPanelFront.IsEnabled = true;
            btnBitmapBrowseFront.IsEnabled = false;
            txtBitmapFilePath.Text = "";
            strBitmapFileName = "";
            txtBitmapFilePath.IsEnabled = false;
            // If the index changes, cmbLocationFront_SelectionChanged runs UpdateControlsF, with
            // the print and bitmap boxes already set above.
            cmbLocationFront.SelectedIndex = 0;
            cmbLocationFront.IsEnabled = true;
            chkRotate180Front.IsChecked = false;
            chkRotate180Front.IsEnabled = false;
            chkInvertFront.IsChecked = false;
            chkInvertFront.IsEnabled = false;
            // The value 100 is coerced into the slider's Minimum to Maximum range, and the
            // ValueChanged handler copies the result to IntensityFront.
            sliderIntensityFront.Value = 100;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();


            LaminatePanel lPanel = new LaminatePanel();
            lPanel.Enable = Convert.ToBoolean(chkPrintLPanelFront.IsChecked);
            lPanel.EnableBitmap = Convert.ToBoolean(chkBitmapLPanelFront.IsChecked);
            lPanel.Type = cmbLocationFront.SelectedIndex;
            lPanel.Rotate180 = Convert.ToBoolean(chkRotate180Front.IsChecked);
            lPanel.Invert = Convert.ToBoolean(chkInvertFront.IsChecked);
            lPanel.Intensity = Convert.ToInt32(sliderIntensityFront.Value.ToString());
            lPanel.Area.left = 0;
            lPanel.Area.top = 0;
            lPanel.Area.bottom = 0;
            lPanel.Area.right = 0;

            // The preview reads the front controls only while nSelectedTabIndex is 0, because
            // ShowPreview chooses its controls by tab index.
            ShowPreview(lPanel);
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back counterpart of btnRestoreDefaultsFront_Click, resetting the back controls and the
        /// same card view.
        /// </summary>
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        //***********************************************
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
            LaminatePanel lPanel = new LaminatePanel();
            lPanel.Enable = Convert.ToBoolean(chkPrintLPanelBack.IsChecked);
            lPanel.EnableBitmap = Convert.ToBoolean(chkBitmapLPanelBack.IsChecked);
            lPanel.Type = cmbLocationBack.SelectedIndex;
            lPanel.Rotate180 = Convert.ToBoolean(chkRotate180Back.IsChecked);
            lPanel.Invert = Convert.ToBoolean(chkInvertBack.IsChecked);
            lPanel.Intensity = Convert.ToInt32(sliderIntensityBack.Value.ToString());
            lPanel.Area.left = 0;
            lPanel.Area.top = 0;
            lPanel.Area.bottom = 0;
            lPanel.Area.right = 0;
            ShowPreview(lPanel);
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            UpdateApplyBtnStatusBack();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads all values under the printer's TELVOTIX_SETTING key and picks the front or back file
        /// name. If the value is absent, Filepath keeps what the caller passed. Always returns
        /// true.
        /// </summary>
        public bool GetBitmapImagePath(string PrinterName, bool bFront, ref string Filepath)
        //*************************************************************************
        {
            // Open Printer Registry Key
           
            RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Print\Printers\" + PrinterName + @"\TELVOTIX_SETTING");

            // Retrieve the values from Registry and Store them in the Dictionary
            Dictionary<string, object> dictKeyValues = key.GetValueNames().ToDictionary
                                                       (name => name, key.GetValue);

            // The values are already copied into the dictionary, so the key can be closed before
            // the lookup.
            key.Close();

            object result;
            if (bFront)
            {
                dictKeyValues.TryGetValue(LAMFILENAME_FRONT_KEY, out result);
            }
            else
            {
                dictKeyValues.TryGetValue(LAMFILENAME_BACK_KEY, out result);
            }
            // A missing value leaves Filepath untouched. A present value is cast to string, so it
            // must be stored as a string value.
            if (result != null)
                Filepath = (string)result;
            return true;
        }
        /// <summary>
        /// Writes the path under the front or back value name through SetOverlayImagePath and
        /// returns true without checking the outcome. Apply calls it with an empty string when
        /// bitmap mode is off.
        /// </summary>
        public bool SetBitmapImagePath(string PrinterName, bool bFront, string Filepath)
        //*************************************************************************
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

        /// <summary>
        /// Copies the selected tab's controls into the given panel, chooses its area, and hands it
        /// to the card view. The tab index, not the panel passed in, decides which side's controls
        /// are read. Bitmap mode and the Full Card, Smartcard and Magnetic Stripe locations push a
        /// zero area to the card view with area editing off. Defined and UnDefined Areas take the
        /// card view's current area and allow editing unless Rotate180 is set.
        /// </summary>
        private void ShowPreview(LaminatePanel lPanel)
        //************************************************************
        {
            if (nSelectedTabIndex == 0)
            {
                lPanel.EnableBitmap = Convert.ToBoolean(chkBitmapLPanelFront.IsChecked);
                lPanel.Rotate180 = Convert.ToBoolean(chkRotate180Front.IsChecked);
                lPanel.Invert = Convert.ToBoolean(chkInvertFront.IsChecked);
                lPanel.Type = cmbLocationFront.SelectedIndex;
                lPanel.Intensity = (int)sliderIntensityFront.Value;
            }
            else
            {
                lPanel.EnableBitmap = Convert.ToBoolean(chkBitmapLPanelBack.IsChecked);
                lPanel.Rotate180 = Convert.ToBoolean(chkRotate180Back.IsChecked);
                lPanel.Invert = Convert.ToBoolean(chkInvertBack.IsChecked);
                lPanel.Type = cmbLocationBack.SelectedIndex;
                lPanel.Intensity = (int)sliderIntensityBack.Value;
            }
            if (lPanel.EnableBitmap == true)
            {
                lPanel.Area.left = 0;
                lPanel.Area.right = 0;
                lPanel.Area.top = 0;
                lPanel.Area.bottom = 0;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = lPanel.Area;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
            }
            else
            {
                if (lPanel.Type == 1 || lPanel.Type == 2) // Defined and Undefined Areas
                {
                    // In this branch the area flows from the card view into the panel, the reverse
                    // of the other branches.
                    lPanel.Area = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea;
                    (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                    if (lPanel.Rotate180 == true)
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
            }

            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetLaminateSettings = lPanel;
        }
        /// <summary>
        /// Checkbox Click handlers run only on user clicks, since setting IsChecked in code raises
        /// no Click. Each one updates the dependent controls before the Apply status, so the
        /// comparison sees the normalised state.
        /// </summary>
        private void chkPrintLPanelFront_Click(object sender, RoutedEventArgs e)
        //********************************
        {
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        private void chkPrintLPanelBack_Click(object sender, RoutedEventArgs e)
        //********************************
        {
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Mirrors the box into pLaminateF1 before UpdateControlsF, whose preview then copies the
        /// controls into the panel again.
        /// </summary>
        private void chkBitmapLPanelFront_Click(object sender, RoutedEventArgs e)
        //*********************************
        {
            if (chkBitmapLPanelFront.IsChecked == true)
                pLaminateF1.EnableBitmap = true;
            else
                pLaminateF1.EnableBitmap = false;
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        private void chkBitmapLPanelBack_Click(object sender, RoutedEventArgs e)
        //*********************************
        {
            if (chkBitmapLPanelBack.IsChecked == true)
                pLaminateB1.EnableBitmap = true;
            else
                pLaminateB1.EnableBitmap = false;
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Rotate180 also decides whether Apply keeps the stored area or the drawn one, and whether
        /// areas can be edited for Defined and UnDefined Areas.
        /// </summary>
        private void chkRotate180Front_Click(object sender, RoutedEventArgs e)
        //*******************************
        {
            if (chkRotate180Front.IsChecked == true)
                pLaminateF1.Rotate180 = true;
            else
                pLaminateF1.Rotate180 = false;
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        private void chkRotate180Back_Click(object sender, RoutedEventArgs e)
        //*******************************
        {
            if (chkRotate180Back.IsChecked == true)
                pLaminateB1.Rotate180 = true;
            else
                pLaminateB1.Rotate180 = false;
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        private void chkInvertFront_Click(object sender, RoutedEventArgs e)
        //*****************************
        {
            if (chkInvertFront.IsChecked == true)
                pLaminateF1.Invert = true;
            else
                pLaminateF1.Invert = false;
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        private void chkInvertBack_Click(object sender, RoutedEventArgs e)
        //*****************************
        {
            if (chkInvertBack.IsChecked == true)
                pLaminateB1.Invert = true;
            else
                pLaminateB1.Invert = false;
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// The text in the path box, not strBitmapFileName, is what the snapshot comparison uses.
        /// </summary>
        private void txtBitmapFilePath_TextChanged(object sender, TextChangedEventArgs e)
        //*********************************
        {
            UpdateApplyBtnStatusFront();
        }

        private void txtBitmapFilePathBack_TextChanged(object sender, TextChangedEventArgs e)
        //*********************************
        {
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// SelectionChanged is a routed event, so selection changes from the combo boxes inside the
        /// tabs bubble up here. Only changes raised by a TabControl are handled.
        /// </summary>
        private void tabLPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source.GetType() == typeof(System.Windows.Controls.TabControl))
            {
                ((e.OriginalSource as TabControl).SelectedItem as TabItem).Focus();

                // The index is stored before ShowPageFront runs, so ShowPreview reads the newly
                // selected side's controls.
                nSelectedTabIndex = tabLPanel.SelectedIndex;
                if (nSelectedTabIndex == 0)
                {
                    // Unless the last Apply on this side failed for a missing bitmap, the side is
                    // reloaded from m_Devmode and unapplied edits are discarded. After such a
                    // failure the controls are left as they are, for correction.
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
        /// Called before leaving a side. If that side's Apply is enabled, it asks whether to apply.
        /// OK runs the Apply handler directly and returns false only if Apply refused for a missing
        /// bitmap. Cancel disables Apply and reloads both sides through Fill_LPanel. Any other
        /// Apply failure, such as an out-of-range intensity or a failed save, still returns true,
        /// as does having nothing pending.
        /// </summary>
        public bool NotifyChanges(int nIndex)
        {
            bool bRes = true;
            // Both flags are cleared so that only the Apply run below can set them.
            bErrMsgF = false;
            bErrMsgB = false;
            if (nIndex == 0)
            {
                if (btnApplyFront.IsEnabled)
                {
                    // The Apply button can get Enabled without the Textchange getting Lost Focus, hence need to set Focus on the control,
                    // else we do not get the latest value.
                    txtBitmapFilePath.Focus();  // Set Focus on the last text box for Textchange to trigger
                    this.IntensityFront.Focus();
                    
                    if ((System.Windows.MessageBox.Show("Do you want to apply the changes?", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning)) == MessageBoxResult.OK)
                    {
                        // The handler does not read its arguments, so passing this and null is
                        // enough.
                        btnApplyFront_Click(this, null);
                        if (bErrMsgF == true)
                            bRes = false;  // Stay to correct the details
                        
                    }
                    else
                    {
                        btnApplyFront.IsEnabled = false;
                        // Fill_LPanel also reselects and redisplays the tab that the main window's
                        // LPanel setting prefers.
                        Fill_LPanel();
                    }

                }

            }
            else
            {
                // Back side, handled the same way with btnApplyBack and bErrMsgB.
                if (btnApplyBack.IsEnabled)
                {
                    txtBitmapFilePathBack.Focus();  // Set Focus on the last text box for Textchange to trigger
                    this.IntensityBack.Focus();
                    if ((System.Windows.MessageBox.Show("Do you want to apply the changes?", (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning)) == MessageBoxResult.OK)
                    {
                        btnApplyBack_Click(this, null);
                        if (bErrMsgB == true)
                            bRes = false; // Stay to correct the details
                    }
                    else
                    {
                        btnApplyBack.IsEnabled = false;
                        Fill_LPanel();
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// Runs before the tab collection's current item changes, so CurrentItem is still the tab
        /// being left, and that side is checked for pending edits. If its Apply refused for a
        /// missing bitmap, the change is cancelled and the tab is reselected. Focus is queued
        /// through the dispatcher so it lands after the current selection processing finishes.
        /// </summary>
        private void Items_CurrentChanging(object sender, CurrentChangingEventArgs e)
        //   Changes TabItem from toolbar, so that we can check for changes in the TabItem with keyboard as well.
        //******************************************************************
        {
            
            TabItem tbitem = (sender as System.ComponentModel.ICollectionView).CurrentItem as TabItem;

            if (tbitem == null)
                return;
            
            // Tabs are told apart by header text; any header other than FRONT counts as the back
            // tab.
            if (tbitem.Header.ToString() == "FRONT")
            {
                NotifyChanges(0);
                if (bErrMsgF == true)
                {
                    // Cancelling alone leaves the TabControl's selection out of step, so the tab
                    // being left is also selected again explicitly.
                    e.Cancel = true;
                    tabLPanel.SelectedItem = tbitem;
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        (tabLPanel.Items[0] as TabItem).Focus();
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
                    tabLPanel.SelectedItem = tbitem;
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        (tabLPanel.Items[1] as TabItem).Focus();
                        this.UpdateLayout();
                    }));
                    
                }
                    
            }
        }
        #endregion


    }

}
