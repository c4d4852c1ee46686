/*
 * Edits the black (K) extraction settings for both sides of a card, with two parallel sets of
 * controls that mirror the front and back KPanel records in the main window's device mode.
 * ShowPageFront/ShowPageBack decode the stored flag bits into checkboxes, sliders and a location
 * combo, then take a snapshot with GetPageValuesFront/Back. Every later edit compares the live
 * controls with that snapshot to decide whether Apply is enabled. Threshold and location edits
 * write into the working KPanel and redraw through ShowPreview, which draws areas on the front
 * card view and shows the extraction result on the back card view. Apply encodes the controls back
 * into bits and area rectangles, saves the device mode to a per-printer XML file, writes or
 * deletes a temporary K-panel bitmap, and takes a new snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Collections;
using System.IO;
using XMLParser;

namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for BlackExtraction.xaml
    /// </summary>
    public partial class BlackExtraction : Page
    {
        /// <summary>
        /// Index of the selected tab: 0 is the front and any other value the back. ShowPreview
        /// reads it to pick the side's location choice and card view page, so it must be set before
        /// a page is shown.
        /// </summary>
        public int nSelectedTabIndex;
        /// <summary>
        /// Working K-panel records for the front (F) and back (B). Fill_KPanel and the tab handler
        /// point them at m_Devmode.frontK and backK. The threshold, location and Extract Black
        /// handlers write into them before previewing.
        /// </summary>
        public KPanel pKPanelSettingsF;
        public KPanel pKPanelSettingsB;

        /// <summary>
        /// Integer scale between canvas coordinates and stored area coordinates. Apply multiplies
        /// canvas positions by it and ShowPreview divides stored values by it. It is read once from
        /// the main window in the constructor.
        /// </summary>
        private int m_nCardRatio;
        /// <summary>
        /// Mirror the selected index of each location combo (0 defined areas, 1 undefined areas, 2
        /// full card). ShowPreview uses the current side's value to choose how areas are drawn and
        /// what location to pass to GetBlackExtractionBuffer.
        /// </summary>
        public int nSelectedExtractLocationF, nSelectedExtractLocationB;

        /// <summary>
        /// Snapshots of the values last loaded or applied for each side.
        /// UpdateApplyBtnStatusFront/Back compare the live controls against them to decide whether
        /// Apply is enabled.
        /// </summary>
        private BlackExtractionControls PageControlFront;
        private BlackExtractionControls PageControlBack;
        /// <summary>
        /// Set once a side's page has been filled. Until then UpdateApplyBtnStatus returns early,
        /// so change events raised while the controls load cannot enable Apply.
        /// </summary>
        private bool bShowPageFront;
        private bool bShowPageBack;
        /// <summary>
        /// Named controls exist only after InitializeComponent, so combo items are added next. The
        /// card ratio is then read and the initial snapshots taken. Both Apply buttons start
        /// disabled because nothing has been edited yet.
        /// </summary>
        public BlackExtraction()
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - Constructor -Enter");
            InitializeComponent();
            InitializeControls();

            m_nCardRatio = (Application.Current.MainWindow as MainWindow).CardRatio;
            GetPageValuesFront();
            GetPageValuesBack();
      
            this.btnApplyFront.IsEnabled = false;
            this.btnApplyBack.IsEnabled = false;
            App.OutputDebugString("ImageQuality - BlackExtraction - Constructor -Exit");
        }
        /// <summary>
        /// The item order fixes the index meaning used throughout: 0 Defined Areas, 1 UnDefined
        /// Areas, 2 Full Card. Apply maps these to bit 0x40, bit 0x20 and no bit, and ShowPage maps
        /// the bits back to the same indexes.
        /// </summary>
        public void InitializeControls()
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - Constructor -Enter");
            this.cmbLocationToExtractFront.Items.Add("Defined Areas");
            this.cmbLocationToExtractFront.Items.Add("UnDefined Areas");
            this.cmbLocationToExtractFront.Items.Add("Full Card");

            this.cmbLocationToExtractBack.Items.Add("Defined Areas");
            this.cmbLocationToExtractBack.Items.Add("UnDefined Areas");
            this.cmbLocationToExtractBack.Items.Add("Full Card");
            App.OutputDebugString("ImageQuality - BlackExtraction - Constructor -Exit");
        }
        /// <summary>
        /// Copies the current front controls into PageControlFront as the baseline for change
        /// detection. Checkbox states collapse null to false and slider values are truncated to
        /// int. The area list, count and unit come from the working KPanel and the front card view.
        /// </summary>
        public void GetPageValuesFront()
        {
            this.PageControlFront.ExtractBlackData = (this.chkExtractBlackFront.IsChecked == true);
            this.PageControlFront.PrintBlackWithComposite = (this.chkPrintYMCFront.IsChecked == true);
            this.PageControlFront.BlackText = (this.chkBlackTextF.IsChecked == true);
            this.PageControlFront.BlackBitmap = (this.chkBlackBitmapsF.IsChecked == true);
            this.PageControlFront.BlackGraphics = (this.chkBlackGraphicsF.IsChecked == true);
            this.PageControlFront.ColorBitmap = (this.chkColorBitmapsF.IsChecked == true);
            this.PageControlFront.ThresholdR = (int)this.sliderRFront.Value;
            this.PageControlFront.ThresholdG = (int)this.sliderGFront.Value;
            this.PageControlFront.ThresholdB = (int)this.sliderBFront.Value;
            this.PageControlFront.LocationToExtract = this.cmbLocationToExtractFront.SelectedIndex;
            this.PageControlFront.Areas = pKPanelSettingsF.Area;
            this.PageControlFront.AreaCount = pKPanelSettingsF.areaCnt;
            // The unit is read from the front card view, the canvas on which the areas of either
            // side are drawn.
            this.PageControlFront.AreaUnit = Convert.ToByte((Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits);
        }
        /// <summary>
        /// Back-side counterpart of GetPageValuesFront, reading the back controls and
        /// pKPanelSettingsB. The area unit is still taken from CardCtrlViewFront, the view that
        /// holds the editing canvas for both sides.
        /// </summary>
        public void GetPageValuesBack()
        {
            this.PageControlBack.ExtractBlackData = (this.chkExtractBlackBack.IsChecked == true);
            this.PageControlBack.PrintBlackWithComposite = (this.chkPrintYMCBack.IsChecked == true);
            this.PageControlBack.BlackText = (this.chkBlackTextB.IsChecked == true);
            this.PageControlBack.BlackBitmap = (this.chkBlackBitmapsB.IsChecked == true);
            this.PageControlBack.BlackGraphics = (this.chkBlackGraphicsB.IsChecked == true);
            this.PageControlBack.ColorBitmap = (this.chkColorBitmapsB.IsChecked == true);
            this.PageControlBack.ThresholdR = (int)this.sliderRBack.Value;
            this.PageControlBack.ThresholdG = (int)this.sliderGBack.Value;
            this.PageControlBack.ThresholdB = (int)this.sliderBBack.Value;
            this.PageControlBack.LocationToExtract = this.cmbLocationToExtractBack.SelectedIndex;
            this.PageControlBack.Areas = pKPanelSettingsB.Area;
            this.PageControlBack.AreaCount = pKPanelSettingsB.areaCnt;
            this.PageControlBack.AreaUnit = Convert.ToByte((Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits);
        }
        /// <summary>
        /// Enables front Apply exactly when any live value differs from the PageControlFront
        /// snapshot. Each check can only set bChanged, so a single difference is enough and the
        /// order of checks does not matter.
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {
            bool bChanged = false;

            // Before ShowPageFront has run, the button stays as the constructor left it
            // (disabled). Handlers fired during loading therefore have no effect.
            if (!bShowPageFront)
                return;

            // The (bool) casts need each checkbox to hold true or false; a null IsChecked would
            // throw InvalidOperationException here.
            if (this.PageControlFront.ExtractBlackData != (bool)this.chkExtractBlackFront.IsChecked)
                bChanged = true;

            if (this.PageControlFront.PrintBlackWithComposite != (bool)this.chkPrintYMCFront.IsChecked)
                bChanged = true;

            if (this.PageControlFront.BlackText != (bool)this.chkBlackTextF.IsChecked)
                bChanged = true;

            if (this.PageControlFront.BlackBitmap != (bool)this.chkBlackBitmapsF.IsChecked)
                bChanged = true;

            if (this.PageControlFront.BlackGraphics != (bool)this.chkBlackGraphicsF.IsChecked)
                bChanged = true;

            if (this.PageControlFront.ColorBitmap != (bool)this.chkColorBitmapsF.IsChecked)
                bChanged = true;

            // Slider values are truncated with (int) here just as in the snapshot, so 12.7
            // compares as 12 on both sides.
            if (this.PageControlFront.ThresholdR != (int)this.sliderRFront.Value)
                bChanged = true;

            if (this.PageControlFront.ThresholdG != (int)this.sliderGFront.Value)
                bChanged = true;

            if (this.PageControlFront.ThresholdB != (int)this.sliderBFront.Value)
                bChanged = true;

            if (this.PageControlFront.LocationToExtract != this.cmbLocationToExtractFront.SelectedIndex)
                bChanged = true;

            // SequenceEqual compares the snapshot's area list element by element with the working
            // KPanel's list. This catches moved or resized areas even when the count is unchanged.
            if (!this.PageControlFront.Areas.SequenceEqual(pKPanelSettingsF.Area))
                bChanged = true;

            // A unit change on the front card view also counts as an edit of this side.
            if (this.PageControlFront.AreaUnit !=  Convert.ToByte((Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits))
                bChanged = true;

            if (this.PageControlFront.AreaCount != pKPanelSettingsF.areaCnt)
                bChanged = true;

            btnApplyFront.IsEnabled = bChanged;
        }
        /// <summary>
        /// Back-side twin of UpdateApplyBtnStatusFront, guarded by bShowPageBack and comparing
        /// against PageControlBack. Like the snapshot, it reads the unit from CardCtrlViewFront.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            bool bChanged = false;

            if (!bShowPageBack)
                return;

            if (this.PageControlBack.ExtractBlackData != (bool)this.chkExtractBlackBack.IsChecked)
                bChanged = true;

            if (this.PageControlBack.PrintBlackWithComposite != (bool)this.chkPrintYMCBack.IsChecked)
                bChanged = true;

            if (this.PageControlBack.BlackText != (bool)this.chkBlackTextB.IsChecked)
                bChanged = true;

            if (this.PageControlBack.BlackBitmap != (bool)this.chkBlackBitmapsB.IsChecked)
                bChanged = true;

            if (this.PageControlBack.BlackGraphics != (bool)this.chkBlackGraphicsB.IsChecked)
                bChanged = true;

            if (this.PageControlBack.ColorBitmap != (bool)this.chkColorBitmapsB.IsChecked)
                bChanged = true;

            if (this.PageControlBack.ThresholdR != (int)this.sliderRBack.Value)
                bChanged = true;

            if (this.PageControlBack.ThresholdG != (int)this.sliderGBack.Value)
                bChanged = true;

            if (this.PageControlBack.ThresholdB != (int)this.sliderBBack.Value)
                bChanged = true;

            if (this.PageControlBack.LocationToExtract != this.cmbLocationToExtractBack.SelectedIndex)
                bChanged = true;

            if (!this.PageControlBack.Areas.SequenceEqual(pKPanelSettingsB.Area))
                bChanged = true;

            if (this.PageControlBack.AreaUnit !=  Convert.ToByte((Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits))
                bChanged = true;

            if (this.PageControlBack.AreaCount != pKPanelSettingsB.areaCnt)
                bChanged = true;

            // Apply is also disabled here when the comparison finds no difference, so undoing an
            // edit by hand turns the button off again.
            btnApplyBack.IsEnabled = bChanged;
        }

        /// <summary>
        /// Reloads both sides from MainWindow.m_Devmode and enables only the tabs that the
        /// MainWindow BlackExtraction setting allows. With None both tabs are disabled
        /// and no page is filled.
        /// </summary>
        public void Fill_KPanel()
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - Fill_KPanel -Enter");
            this.pKPanelSettingsF = new KPanel();
            this.pKPanelSettingsB = new KPanel();

            // The working records now point at the device mode's stored front and back K-panel
            // data. Any unapplied edits on the page are replaced by what was last loaded or saved.
            pKPanelSettingsF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontK;
            pKPanelSettingsB = (Application.Current.MainWindow as MainWindow).m_Devmode.backK;

            // Tab 0 is the front page and tab 1 the back page; the rest of the class relies on
            // this order.
            TabItem tbFront = tabKPanel.Items[0] as TabItem;
            TabItem tbBack = tabKPanel.Items[1] as TabItem;

            switch ((Application.Current.MainWindow as MainWindow).BlackExtraction)
            {
                case OptimizationSide.None:
                    tbFront.IsEnabled = false;
                    tbBack.IsEnabled = false;
                    break;
                case OptimizationSide.Front:
                    tbFront.IsEnabled = true;
                    tbBack.IsEnabled = false;
                    // Changing SelectedIndex can raise tabKPanel_SelectionChanged, which also
                    // shows the page for the new tab.
                    this.tabKPanel.SelectedIndex = 0;
                    this.ShowPageFront();
                    break;
                case OptimizationSide.Back:
                    tbFront.IsEnabled = false;
                    tbBack.IsEnabled = true;
                    this.tabKPanel.SelectedIndex = 1;
                    this.ShowPageBack();
                    break;
                // With both sides allowed, the front tab is selected and shown first. The back
                // page is filled later, when its tab is chosen.
                case OptimizationSide.Both:
                    tbFront.IsEnabled = true;
                    tbBack.IsEnabled = true;
                    this.tabKPanel.SelectedIndex = 0;
                    this.ShowPageFront();
                    break;
            }

            App.OutputDebugString("ImageQuality - BlackExtraction - Fill_KPanel -Exit");
        }

        /// <summary>
        /// Enforces fixed values when extraction is off: Print YMC is cleared, the four content
        /// checkboxes are forced on, thresholds go to 0 and location becomes Full Card. Every
        /// control and both card views are disabled. Setting these values raises their own change
        /// handlers whenever a value actually changes, which refreshes the preview and the Apply
        /// state as well.
        /// </summary>
        private void UpdateControlsF()
        {
            if (this.chkExtractBlackFront.IsChecked == false)
            {
                this.chkPrintYMCFront.IsChecked = false;
                this.chkPrintYMCFront.IsEnabled = false;
                this.chkBlackTextF.IsChecked = true;
                this.chkBlackTextF.IsEnabled = false;
                this.chkBlackBitmapsF.IsChecked = true;
                this.chkBlackBitmapsF.IsEnabled = false;
                this.chkBlackGraphicsF.IsChecked = true;
                this.chkBlackGraphicsF.IsEnabled = false;
                this.chkColorBitmapsF.IsChecked = true;
                this.chkColorBitmapsF.IsEnabled = false;
                this.rgbRedFront.Value = Convert.ToDouble(0);
                this.rgbRedFront.IsEnabled = false;
                this.sliderRFront.IsEnabled = false;
                this.rgbGreenFront.Value = Convert.ToDouble(0);
                this.rgbGreenFront.IsEnabled = false;
                this.sliderGFront.IsEnabled = false;
                this.rgbBlueFront.Value = Convert.ToDouble(0);
                this.rgbBlueFront.IsEnabled = false;
                this.sliderBFront.IsEnabled = false;
                // Forcing Full Card makes ShowPreview drop the areas, and
                // nSelectedExtractLocationF is kept in step so the preview uses index 2 even if
                // the combo event does not fire.
                this.cmbLocationToExtractFront.SelectedIndex = 2; //Full Card
                this.nSelectedExtractLocationF = 2;
                // Beyond the page, both card views and their browse combos are disabled, the back
                // view's canvas turns gray and the front unit combo is reset. No area editing is
                // possible while extraction is off.
                this.cmbLocationToExtractFront.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.imageCanvas.Background = new SolidColorBrush(Colors.Gray);
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1; //Inch;
            }
            else
            {
                // Re-enables the page and both card views but leaves checked states and values as
                // they are, then redraws the preview from the working front KPanel.
                this.chkPrintYMCFront.IsEnabled = true;
                this.chkBlackTextF.IsEnabled = true;
                this.chkBlackBitmapsF.IsEnabled = true;
                this.chkBlackGraphicsF.IsEnabled = true;
                this.chkColorBitmapsF.IsEnabled = true;
                this.rgbRedFront.IsEnabled = true;
                this.sliderRFront.IsEnabled = true;
                this.rgbGreenFront.IsEnabled = true;
                this.sliderGFront.IsEnabled = true;
                this.rgbBlueFront.IsEnabled = true;
                this.sliderBFront.IsEnabled = true;
                this.cmbLocationToExtractFront.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

                ShowPreview(pKPanelSettingsF);
            }
        }
        /// <summary>
        /// Back-side twin of UpdateControlsF. It drives the same two card views, since the front
        /// card view is the shared area editor and the back card view shows the result.
        /// </summary>
        private void UpdateControlsB()
        {
            if (this.chkExtractBlackBack.IsChecked == false)
            {
                this.chkPrintYMCBack.IsChecked = false;
                this.chkPrintYMCBack.IsEnabled = false;
                this.chkBlackTextB.IsChecked = true;
                this.chkBlackTextB.IsEnabled = false;
                this.chkBlackBitmapsB.IsChecked = true;
                this.chkBlackBitmapsB.IsEnabled = false;
                this.chkBlackGraphicsB.IsChecked = true;
                this.chkBlackGraphicsB.IsEnabled = false;
                this.chkColorBitmapsB.IsChecked = true;
                this.chkColorBitmapsB.IsEnabled = false;
                this.rgbRedBack.Value = Convert.ToDouble(0);
                this.rgbRedBack.IsEnabled = false;
                this.sliderRBack.IsEnabled = false;
                this.rgbGreenBack.Value = Convert.ToDouble(0);
                this.rgbGreenBack.IsEnabled = false;
                this.sliderGBack.IsEnabled = false;
                this.rgbBlueBack.Value = Convert.ToDouble(0);
                this.rgbBlueBack.IsEnabled = false;
                this.sliderBBack.IsEnabled = false;
                this.cmbLocationToExtractBack.SelectedIndex = 2; //Full Card
                this.nSelectedExtractLocationB = 2;
                this.cmbLocationToExtractBack.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.imageCanvas.Background = new SolidColorBrush(Colors.Gray);
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1; //Inch;
            }
            else
            {
                this.chkPrintYMCBack.IsEnabled = true;
                this.chkBlackTextB.IsEnabled = true;
                this.chkBlackBitmapsB.IsEnabled = true;
                this.chkBlackGraphicsB.IsEnabled = true;
                this.chkColorBitmapsB.IsEnabled = true;
                this.rgbRedBack.IsEnabled = true;
                this.sliderRBack.IsEnabled = true;
                this.rgbGreenBack.IsEnabled = true;
                this.sliderGBack.IsEnabled = true;
                this.rgbBlueBack.IsEnabled = true;
                this.sliderBBack.IsEnabled = true;
                this.cmbLocationToExtractBack.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

                // Redraws from the back record; ShowPreview still chooses the side by
                // nSelectedTabIndex, which is the back tab whenever this page is active.
                ShowPreview(pKPanelSettingsB);
            }
        }

        /// <summary>
        /// Encodes the front controls into m_Devmode.frontK and saves. The three fields are cleared
        /// first, so each bit below comes only from the current controls. Example: Extract Black
        /// on, Defined Areas, Print YMC off and all four content boxes checked give colorExtraction
        /// 0x40|0x08|0x10 = 0x58 and monoExtraction 0x08|0x01|0x02|0x04 = 0x0F.
        /// </summary>
        private void btnApplyFront_Click(object sender, RoutedEventArgs e)
        {
            // The bitmap goes to the user's temp folder under a fixed name, so each apply
            // overwrites the previous front image.
            string kPanelFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "FrontK.bmp");

            App.OutputDebugString("ImageQuality - BlackExtraction - btnApplyFront_Click -Enter");
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.enableExtraction = false;
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.monoExtraction = 0;
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.colorExtraction = 0;
            // Location index 0 sets 0x40 and index 1 sets 0x20. Full Card sets neither, which
            // ShowPageFront decodes back to index 2. The near-black bytes that follow are taken
            // from the rgb controls with Convert.ToByte, which rounds and throws outside 0–255.
            if (cmbLocationToExtractFront.SelectedIndex == 0) //Defined Areas
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.colorExtraction |= 0x40;
            if (cmbLocationToExtractFront.SelectedIndex == 1) //UnDefined Areas
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.colorExtraction |= 0x20;

            (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.nearBlackLevel.rgbRed = Convert.ToByte(rgbRedFront.Value);
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.nearBlackLevel.rgbGreen = Convert.ToByte(rgbGreenFront.Value);
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.nearBlackLevel.rgbBlue = Convert.ToByte(rgbBlueFront.Value);

            // An unchecked Print YMC is stored as bit 0x08 in both masks. ShowPageFront reads only
            // the mono mask when restoring the box.
            if (chkPrintYMCFront.IsChecked == false)
            {
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.monoExtraction |= 0x08;
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.colorExtraction |= 0x08;
            }

            // With extraction off, colorExtraction is zeroed here, dropping the location and 0x08
            // bits. Bit 0x10 can still be set below because that check comes later. Since
            // UpdateControlsF forces the boxes, an off state stores monoExtraction 0x0F and
            // colorExtraction 0x10.
            if (chkExtractBlackFront.IsChecked == false)
            {
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.enableExtraction = false;
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.colorExtraction = 0;
            }
            else
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.enableExtraction = true;

            if (chkBlackGraphicsF.IsChecked == true)
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.monoExtraction |= 0x01;

            if (chkBlackTextF.IsChecked == true)
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.monoExtraction |= 0x02;

            if (chkBlackBitmapsF.IsChecked == true)
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.monoExtraction |= 0x04;

            if (chkColorBitmapsF.IsChecked == true)
                (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.colorExtraction |= 0x10;


            //Save Areas
            Canvas cnv = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas;
            // Areas are read back from the rectangles now on the front card view's canvas, where
            // ShowPreview and the area editor place them. The array is sized to the rectangle
            // count, so an empty canvas stores zero areas.
            IEnumerable<Rectangle> rectangles = cnv.Children.OfType<Rectangle>();

            (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area = new RECTF[rectangles.Count()];
            int nCounter = 0;

            foreach (Rectangle r in rectangles)
            {
                // dmOrientation 1 swaps canvas X and Y, and ShowPreview applies the reverse swap.
                // Example with ratio 2 and a rectangle at left 10, top 20, width 30, height 40:
                // portrait stores left 40, top 20, right 120, bottom 80; landscape stores left 20,
                // top 40, right 80, bottom 120.
                if ((Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)  //Portrait
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area[nCounter].left = Convert.ToSingle(Canvas.GetTop(r) * m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area[nCounter].top = Convert.ToSingle(Canvas.GetLeft(r) * m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area[nCounter].right = Convert.ToSingle((Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area[nCounter].left + r.Height * m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area[nCounter].bottom = Convert.ToSingle((Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area[nCounter].top + r.Width * m_nCardRatio);
                }
                else
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area[nCounter].left = Convert.ToSingle(Canvas.GetLeft(r) * m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area[nCounter].top = Convert.ToSingle(Canvas.GetTop(r) * m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area[nCounter].right = Convert.ToSingle((Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area[nCounter].left + r.Width * m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area[nCounter].bottom = Convert.ToSingle((Application.Current.MainWindow as MainWindow).m_Devmode.frontK.Area[nCounter].top + r.Height * m_nCardRatio);
                }
                // nCounter ends equal to the rectangle count and is stored as areaCnt, together
                // with the front card view's unit.
                nCounter++;
            }
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.areaCnt = nCounter;
            (Application.Current.MainWindow as MainWindow).m_Devmode.frontK.areasUnit = Convert.ToByte((Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits);

            // The path is built from the all-users profile folder plus the printer's full name,
            // serial number and IP address, giving one XML configuration file per printer.
            DevModeParser parser = new DevModeParser();
            string strPath = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";

            // SaveDevmodeXML takes the device mode by ref. Its boolean result picks the success or
            // error message, and the K-panel bitmap is only touched on success.
            if (parser.SaveDevmodeXML(strPath, ref (Application.Current.MainWindow as MainWindow).m_Devmode))
            {
                MessageBox.Show("Printer settings have been saved successfully", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);

                // With extraction on, the extraction buffer is rendered from the saved front
                // record and location and written as a BMP. With it off, any earlier bitmap is
                // removed so no stale image remains.
                if ((Application.Current.MainWindow as MainWindow).m_Devmode.frontK.enableExtraction)
                {
                    System.Windows.Media.Imaging.BitmapSource cmykExtractionImage = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetBlackExtractionBuffer((Application.Current.MainWindow as MainWindow).m_Devmode.frontK, this.cmbLocationToExtractFront.SelectedIndex);
                    SaveImageKPanel(kPanelFilePath, cmykExtractionImage);
                }
                else if (System.IO.File.Exists(kPanelFilePath))
                {
                    System.IO.File.Delete(kPanelFilePath);
                }
            }
            else
            {
                MessageBox.Show("Failed to save printer settings", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            App.OutputDebugString("ImageQuality - BlackExtraction - btnApplyFront_Click -Exit");

            (Application.Current as App).ApplySettings();

            // ApplySettings above runs whether or not the save succeeded. The snapshot is then
            // retaken and Apply disabled, so the current controls become the new baseline.
            GetPageValuesFront();
            btnApplyFront.IsEnabled = false;

        }
         /// <summary>
         /// Back-side twin of btnApplyFront_Click, writing m_Devmode.backK and BackK.bmp with the
         /// same bit layout. Areas come from the front card view's canvas because that canvas holds
         /// whichever side is being edited.
         /// </summary>
         private void btnApplyBack_Click(object sender, RoutedEventArgs e)
        {
            string kPanelFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "BackK.bmp");
            App.OutputDebugString("ImageQuality - BlackExtraction - btnApplyBack_Click -Enter");
            (Application.Current.MainWindow as MainWindow).m_Devmode.backK.enableExtraction = false;
            (Application.Current.MainWindow as MainWindow).m_Devmode.backK.monoExtraction = 0;
            (Application.Current.MainWindow as MainWindow).m_Devmode.backK.colorExtraction = 0;
            if (cmbLocationToExtractBack.SelectedIndex == 0) //Defined Areas
                (Application.Current.MainWindow as MainWindow).m_Devmode.backK.colorExtraction |= 0x40;
            if (cmbLocationToExtractBack.SelectedIndex == 1) //UnDefined Areas
                (Application.Current.MainWindow as MainWindow).m_Devmode.backK.colorExtraction |= 0x20;

            (Application.Current.MainWindow as MainWindow).m_Devmode.backK.nearBlackLevel.rgbRed = Convert.ToByte(rgbRedBack.Value);
            (Application.Current.MainWindow as MainWindow).m_Devmode.backK.nearBlackLevel.rgbGreen = Convert.ToByte(rgbGreenBack.Value);
            (Application.Current.MainWindow as MainWindow).m_Devmode.backK.nearBlackLevel.rgbBlue = Convert.ToByte(rgbBlueBack.Value);
            if (chkPrintYMCBack.IsChecked == false)
            {
                (Application.Current.MainWindow as MainWindow).m_Devmode.backK.monoExtraction |= 0x08;
                (Application.Current.MainWindow as MainWindow).m_Devmode.backK.colorExtraction |= 0x08;
            }

            if (chkExtractBlackBack.IsChecked == false)
            {
                (Application.Current.MainWindow as MainWindow).m_Devmode.backK.enableExtraction = false;
                (Application.Current.MainWindow as MainWindow).m_Devmode.backK.colorExtraction = 0;
            }
            else
                (Application.Current.MainWindow as MainWindow).m_Devmode.backK.enableExtraction = true;

            if (chkBlackGraphicsB.IsChecked == true)
                (Application.Current.MainWindow as MainWindow).m_Devmode.backK.monoExtraction |= 0x01;

            if (chkBlackTextB.IsChecked == true)
                (Application.Current.MainWindow as MainWindow).m_Devmode.backK.monoExtraction |= 0x02;

            if (chkBlackBitmapsB.IsChecked == true)
                (Application.Current.MainWindow as MainWindow).m_Devmode.backK.monoExtraction |= 0x04;

            if (chkColorBitmapsB.IsChecked == true)
                (Application.Current.MainWindow as MainWindow).m_Devmode.backK.colorExtraction |= 0x10;

            //Save Areas
            Canvas cnv = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas;

            IEnumerable<Rectangle> rectangles = cnv.Children.OfType<Rectangle>();

            (Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area = new XMLParser.RECTF[rectangles.Count()];
            int nCounter = 0;

            foreach (Rectangle r in rectangles)
            {
                // The same orientation swap as the front is applied, so ShowPreview can restore
                // back areas with the same reverse mapping.
                if ((Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)  //Portrait
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area[nCounter].left = Convert.ToSingle(Canvas.GetTop(r) * m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area[nCounter].top = Convert.ToSingle(Canvas.GetLeft(r) * m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area[nCounter].right = Convert.ToSingle((Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area[nCounter].left + r.Height * m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area[nCounter].bottom = Convert.ToSingle((Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area[nCounter].top + r.Width * m_nCardRatio);
                }
                else
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area[nCounter].left = Convert.ToSingle(Canvas.GetLeft(r) * m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area[nCounter].top = Convert.ToSingle(Canvas.GetTop(r) * m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area[nCounter].right = Convert.ToSingle((Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area[nCounter].left + r.Width * m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area[nCounter].bottom = Convert.ToSingle((Application.Current.MainWindow as MainWindow).m_Devmode.backK.Area[nCounter].top + r.Height * m_nCardRatio);
                }
                nCounter++;
            }
            (Application.Current.MainWindow as MainWindow).m_Devmode.backK.areaCnt = nCounter;
            (Application.Current.MainWindow as MainWindow).m_Devmode.backK.areasUnit = Convert.ToByte((Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetUnits);

            
            DevModeParser parser = new DevModeParser();
            string strPath = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";

            if (parser.SaveDevmodeXML(strPath, ref (Application.Current.MainWindow as MainWindow).m_Devmode))
            {
                MessageBox.Show("Printer settings have been saved successfully", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);

                if ((Application.Current.MainWindow as MainWindow).m_Devmode.backK.enableExtraction)
                {
                    System.Windows.Media.Imaging.BitmapSource cmykExtractionImage = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetBlackExtractionBuffer((Application.Current.MainWindow as MainWindow).m_Devmode.backK, this.cmbLocationToExtractBack.SelectedIndex);
                    // The back image is rendered by the front card view's GetBlackExtractionBuffer
                    // from backK and the back location index.
                    SaveImageKPanel(kPanelFilePath, cmykExtractionImage);
                }
                else if (System.IO.File.Exists(kPanelFilePath))
                {
                    System.IO.File.Delete(kPanelFilePath);
                }
            
            }
            else
            {
                MessageBox.Show("Failed to save printer settings", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            App.OutputDebugString("ImageQuality - BlackExtraction - btnApplyBack_Click -Exit");

            (Application.Current as App).ApplySettings();

            GetPageValuesBack();
            btnApplyBack.IsEnabled = false;
        }

        /// <summary>
        /// Slider handlers feed the matching rgb control, or all six front controls when
        /// chkMaintainAspectRatioF is checked. The rgb handlers then store the value and redraw, so
        /// this handler only refreshes the Apply state. WPF raises ValueChanged only when a value
        /// really changes, which stops the slider and rgb updates from looping.
        /// </summary>
        private void sliderRFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - sliderRFront_ValueChanged -Enter");

            Slider s = (sender as Slider);
            double val = s.Value;

            if (chkMaintainAspectRatioF.IsChecked == true)
                SetRGBValueFront(val);
            else
                rgbRedFront.Value = val;

            // The Apply check runs after the paired control has been updated, so it compares the
            // final slider value.
            UpdateApplyBtnStatusFront();
            App.OutputDebugString("ImageQuality - BlackExtraction - sliderRFront_ValueChanged -Exit");
        }
        private void sliderGFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = (sender as Slider);
            double val = s.Value;

            if (chkMaintainAspectRatioF.IsChecked == true)
                this.SetRGBValueFront(val);
            else
                this.rgbGreenFront.Value = val;

            UpdateApplyBtnStatusFront();
        }
        private void sliderBFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = (sender as Slider);
            double val = s.Value;

            if (chkMaintainAspectRatioF.IsChecked == true)
                this.SetRGBValueFront(val);
            else
                this.rgbBlueFront.Value = val;

            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// The threshold lands in the working KPanel here. With chkMaintainAspectRatioF checked,
        /// all three channels take the same value; otherwise only red changes and the red slider
        /// follows. Convert.ToByte rounds half to even (12.5 gives 12, 13.5 gives 14) and throws
        /// OverflowException outside 0–255.
        /// </summary>
        private void rgbRedFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = (sender as Slider);
            double val = s.Value;

            if (chkMaintainAspectRatioF.IsChecked == true)
            {
                SetRGBValueFront(val);
                pKPanelSettingsF.nearBlackLevel.rgbGreen = Convert.ToByte(val);
                pKPanelSettingsF.nearBlackLevel.rgbBlue = Convert.ToByte(val);

            }
            else
                this.sliderRFront.Value = val;


            // Red is written last in both branches, so the preview just below uses the new value.
            pKPanelSettingsF.nearBlackLevel.rgbRed = Convert.ToByte(val);
            ShowPreview(pKPanelSettingsF);
        }
        /// <summary>
        /// Green counterpart of rgbRedFront_ValueChanged: stores the green byte, or all three when
        /// equal values are kept, then redraws the front preview.
        /// </summary>
        private void rgbGreenFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = (sender as Slider);
            double val = s.Value;

            if (chkMaintainAspectRatioF.IsChecked == true)
            {
                SetRGBValueFront(val);
                pKPanelSettingsF.nearBlackLevel.rgbRed = Convert.ToByte(val);
                pKPanelSettingsF.nearBlackLevel.rgbBlue = Convert.ToByte(val);

            }
            else
                this.sliderGFront.Value = val;

            pKPanelSettingsF.nearBlackLevel.rgbGreen = Convert.ToByte(val);
            ShowPreview(pKPanelSettingsF);

        }
        /// <summary>
        /// Blue counterpart of rgbRedFront_ValueChanged, with the same rounding and range rule for
        /// Convert.ToByte.
        /// </summary>
        private void rgbBlueFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = (sender as Slider);
            double val = s.Value;

            if (chkMaintainAspectRatioF.IsChecked == true)
            {
                SetRGBValueFront(val);
                pKPanelSettingsF.nearBlackLevel.rgbRed = Convert.ToByte(val);
                pKPanelSettingsF.nearBlackLevel.rgbGreen = Convert.ToByte(val);

            }
            else
                this.sliderBFront.Value = val;

            pKPanelSettingsF.nearBlackLevel.rgbBlue = Convert.ToByte(val);
            ShowPreview(pKPanelSettingsF);
        }

        /// <summary>
        /// Decodes pKPanelSettingsF into the front controls. Bit 0x08 in the mono mask clears Print
        /// YMC (inverted), and 0x01, 0x02 and 0x04 map to graphics, text and bitmaps. Bit 0x10 in
        /// the color mask maps to color bitmaps. For location 0x40 wins over 0x20, so
        /// colorExtraction 0x60 selects Defined Areas.
        /// </summary>
        private void ShowPageFront()
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - ShowPageFront -Enter");

            if (pKPanelSettingsF.enableExtraction)
                chkExtractBlackFront.IsChecked = true;
            else
                chkExtractBlackFront.IsChecked = false;

            if ((pKPanelSettingsF.monoExtraction & 0x08) == 0x08)
                chkPrintYMCFront.IsChecked = false;
            else
                chkPrintYMCFront.IsChecked = true;

            if ((pKPanelSettingsF.monoExtraction & 0x01) != 0)
                chkBlackGraphicsF.IsChecked = true;
            else
                chkBlackGraphicsF.IsChecked = false;

            if ((pKPanelSettingsF.monoExtraction & 0x02) != 0)
                chkBlackTextF.IsChecked = true;
            else
                chkBlackTextF.IsChecked = false;

            if ((pKPanelSettingsF.monoExtraction & 0x04) != 0)
                chkBlackBitmapsF.IsChecked = true;
            else
                chkBlackBitmapsF.IsChecked = false;

            if ((pKPanelSettingsF.colorExtraction & 0x10) != 0)
                chkColorBitmapsF.IsChecked = true;
            else
                chkColorBitmapsF.IsChecked = false;

            // Without either location bit the combo falls back to Full Card, which also covers an
            // extraction-off record whose colorExtraction was zeroed.
            if ((pKPanelSettingsF.colorExtraction & 0x40) != 0)
            {
                this.cmbLocationToExtractFront.SelectedIndex = 0;
                this.nSelectedExtractLocationF = 0;
            }
            else if ((pKPanelSettingsF.colorExtraction & 0x20) != 0)
            {
                this.cmbLocationToExtractFront.SelectedIndex = 1;
                this.nSelectedExtractLocationF = 1;
            }
            else
            {
                this.cmbLocationToExtractFront.SelectedIndex = 2;
                this.nSelectedExtractLocationF = 2;
            }

            // Setting the rgb controls raises their handlers when a value changes, and those
            // handlers also move the sliders and refresh the preview.
            this.rgbRedFront.Value = Convert.ToDouble(pKPanelSettingsF.nearBlackLevel.rgbRed);
            this.rgbGreenFront.Value = Convert.ToDouble(pKPanelSettingsF.nearBlackLevel.rgbGreen);
            this.rgbBlueFront.Value = Convert.ToDouble(pKPanelSettingsF.nearBlackLevel.rgbBlue);

            // The order matters. The preview is drawn, then UpdateControlsF may override
            // everything with the extraction-off values, then the unit combo is loaded from
            // areasUnit. Only after that is bShowPageFront raised and the snapshot taken, so
            // loading never enables Apply.
            ShowPreview(pKPanelSettingsF);
            UpdateControlsF();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex=(int)pKPanelSettingsF.areasUnit ;
            
            bShowPageFront = true;
            GetPageValuesFront();
            App.OutputDebugString("ImageQuality - BlackExtraction - ShowPageFront -Exit");
        }

        /// <summary>
        /// Back-side twin of ShowPageFront, decoding pKPanelSettingsB with the same bit meanings.
        /// It loads the unit into the front card view's combo, which serves both sides.
        /// </summary>
        private void ShowPageBack()
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - ShowPageBack -Enter");

            if (pKPanelSettingsB.enableExtraction)
                chkExtractBlackBack.IsChecked = true;
            else
                chkExtractBlackBack.IsChecked = false;

            if ((pKPanelSettingsB.monoExtraction & 0x08) == 0x08)
                chkPrintYMCBack.IsChecked = false;
            else
                chkPrintYMCBack.IsChecked = true;

            if ((pKPanelSettingsB.monoExtraction & 0x01) != 0)
                chkBlackGraphicsB.IsChecked = true;
            else
                chkBlackGraphicsB.IsChecked = false;

            if ((pKPanelSettingsB.monoExtraction & 0x02) != 0)
                chkBlackTextB.IsChecked = true;
            else
                chkBlackTextB.IsChecked = false;

            if ((pKPanelSettingsB.monoExtraction & 0x04) != 0)
                chkBlackBitmapsB.IsChecked = true;
            else
                chkBlackBitmapsB.IsChecked = false;

            if ((pKPanelSettingsB.colorExtraction & 0x10) != 0)
                chkColorBitmapsB.IsChecked = true;
            else
                chkColorBitmapsB.IsChecked = false;

            if ((pKPanelSettingsB.colorExtraction & 0x40) != 0)
            {
                this.cmbLocationToExtractBack.SelectedIndex = 0;
                this.nSelectedExtractLocationB = 0;
            }
            else if ((pKPanelSettingsB.colorExtraction & 0x20) != 0)
            {
                this.cmbLocationToExtractBack.SelectedIndex = 1;
                this.nSelectedExtractLocationB = 1;
            }
            else
            {
                this.cmbLocationToExtractBack.SelectedIndex = 2;
                this.nSelectedExtractLocationB = 2;
            }

            this.rgbRedBack.Value = Convert.ToDouble(pKPanelSettingsB.nearBlackLevel.rgbRed);
            this.rgbGreenBack.Value = Convert.ToDouble(pKPanelSettingsB.nearBlackLevel.rgbGreen);
            this.rgbBlueBack.Value = Convert.ToDouble(pKPanelSettingsB.nearBlackLevel.rgbBlue);

           // As on the front, the snapshot at the end records the values after UpdateControlsB, so
           // the extraction-off overrides do not count as edits.
           ShowPreview(pKPanelSettingsB);
            UpdateControlsB(); 
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = (int)pKPanelSettingsB.areasUnit;
            
            bShowPageBack = true;
            GetPageValuesBack();
            App.OutputDebugString("ImageQuality - BlackExtraction - ShowPageBack -Exit");
        }

        /// <summary>
        /// Switches sides while offering to keep unapplied edits of the side being left.
        /// </summary>
        private void tabKPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            App.OutputDebugString("ImageQuality - BlackExtraction - tabKPanel_SelectionChanged -Enter");
            // SelectionChanged is a bubbling routed event, so this check ignores selection changes
            // raised by the combo boxes inside the tabs.
            if (e.Source is TabControl)
            {
                nSelectedTabIndex = this.tabKPanel.SelectedIndex;

                // Entering the front tab first offers to apply or discard pending back edits with
                // NotifyChanges(1). It then clears the shared canvas, reloads the working front
                // record from the device mode and refills the page. The else branch does the
                // reverse for the back. Afterwards the card view is refreshed and its selected
                // rectangle cleared.
                if (nSelectedTabIndex == 0)
                {
                    NotifyChanges(1);
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
                    pKPanelSettingsF = (Application.Current.MainWindow as MainWindow).m_Devmode.frontK;
                    ShowPageFront();
                }
                else
                {
                    NotifyChanges(0);
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
                    pKPanelSettingsB = (Application.Current.MainWindow as MainWindow).m_Devmode.backK;
                    ShowPageBack();
                }
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.UpdateControls(null);

                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.ClickedRectangle = null;
            }
            App.OutputDebugString("ImageQuality - BlackExtraction - tabKPanel_SelectionChanged -Exit");
        }

        /// <summary>
        /// Back slider handlers mirror the front ones, using chkMaintainAspectRatioB,
        /// SetRGBValueBack and UpdateApplyBtnStatusBack.
        /// </summary>
        private void sliderRBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = (sender as Slider);
            double val = s.Value;

            if (chkMaintainAspectRatioB.IsChecked == true)
                SetRGBValueBack(val);
            else
                rgbRedBack.Value = val;

            UpdateApplyBtnStatusBack();
        }
        private void sliderGBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = (sender as Slider);
            double val = s.Value;

            if (chkMaintainAspectRatioB.IsChecked == true)
                this.SetRGBValueBack(val);
            else
                this.rgbGreenBack.Value = val;

            UpdateApplyBtnStatusBack();
        }
        private void sliderBBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = (sender as Slider);
            double val = s.Value;

            if (chkMaintainAspectRatioB.IsChecked == true)
                this.SetRGBValueBack(val);
            else
                this.rgbBlueBack.Value = val;

            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Back rgb handlers mirror the front ones, storing into pKPanelSettingsB.nearBlackLevel
        /// with the same rounding and range rule before previewing.
        /// </summary>
        private void rgbRedBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = (sender as Slider);
            double val = s.Value;

            if (chkMaintainAspectRatioB.IsChecked == true)
            {
                SetRGBValueBack(val);
                pKPanelSettingsB.nearBlackLevel.rgbBlue = Convert.ToByte(val);
                pKPanelSettingsB.nearBlackLevel.rgbGreen = Convert.ToByte(val);
            }
            else
                this.sliderRBack.Value = val;


            pKPanelSettingsB.nearBlackLevel.rgbRed = Convert.ToByte(val);
            ShowPreview(pKPanelSettingsB);
        }
        private void rgbGreenBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = (sender as Slider);
            double val = s.Value;

            if (chkMaintainAspectRatioB.IsChecked == true)
            {
                SetRGBValueBack(val);
                pKPanelSettingsB.nearBlackLevel.rgbRed = Convert.ToByte(val);
                pKPanelSettingsB.nearBlackLevel.rgbBlue = Convert.ToByte(val);
            }
            else
                this.sliderGBack.Value = val;

            pKPanelSettingsB.nearBlackLevel.rgbGreen = Convert.ToByte(val);
            ShowPreview(pKPanelSettingsB);

        }
        private void rgbBlueBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = (sender as Slider);
            double val = s.Value;

            if (chkMaintainAspectRatioB.IsChecked == true)
            {
                SetRGBValueBack(val);
                pKPanelSettingsB.nearBlackLevel.rgbRed = Convert.ToByte(val);
                pKPanelSettingsB.nearBlackLevel.rgbGreen = Convert.ToByte(val);
            }
            else
                this.sliderBBack.Value = val;

            pKPanelSettingsB.nearBlackLevel.rgbBlue = Convert.ToByte(val);
            ShowPreview(pKPanelSettingsB);
        }


        /// <summary>
        /// Puts the front controls back to fixed defaults: extraction on, Print YMC off, all four
        /// content boxes on, Full Card and thresholds 0. UpdateControlsF then enables the controls
        /// and previews. The unit combo returns to index 1 and the card view is refreshed before
        /// Apply is recomputed, so Apply lights only if the defaults differ from the snapshot.
        /// </summary>
        private void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - btnRestoreDefaultsFront_Click -Enter");
            this.chkPrintYMCFront.IsChecked = false;
            this.chkExtractBlackFront.IsChecked = true;
            this.chkColorBitmapsF.IsChecked = true;
            this.chkBlackTextF.IsChecked = true;
            this.chkBlackBitmapsF.IsChecked = true;
            this.chkBlackGraphicsF.IsChecked = true;
            this.cmbLocationToExtractFront.SelectedIndex = 2;
            this.rgbRedFront.Value = Convert.ToDouble(0);
            this.rgbGreenFront.Value = Convert.ToDouble(0);
            this.rgbBlueFront.Value = Convert.ToDouble(0);
            // Extract Black is already checked at this point, so UpdateControlsF takes its
            // enabling branch and redraws the preview.
            UpdateControlsF();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1; //Inch;

            //Updating Cardview
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.UpdateControls(null);
            UpdateApplyBtnStatusFront();
            App.OutputDebugString("ImageQuality - BlackExtraction - btnRestoreDefaultsFront_Click -Exit");
        }
        /// <summary>
        /// Back-side twin of btnRestoreDefaultsFront_Click, with the same default values applied to
        /// the back controls.
        /// </summary>
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - btnRestoreDefaultsBack_Click -Enter");
            this.chkPrintYMCBack.IsChecked = false;
            this.chkExtractBlackBack.IsChecked = true;
            this.chkColorBitmapsB.IsChecked = true;
            this.chkBlackTextB.IsChecked = true;
            this.chkBlackBitmapsB.IsChecked = true;
            this.chkBlackGraphicsB.IsChecked = true;
            this.cmbLocationToExtractBack.SelectedIndex = 2;
            this.rgbRedBack.Value = Convert.ToDouble(0);
            this.rgbGreenBack.Value = Convert.ToDouble(0);
            this.rgbBlueBack.Value = Convert.ToDouble(0);
            UpdateControlsB();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1; //Inch;

            //Updating Cardview
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.UpdateControls(null);
            UpdateApplyBtnStatusBack();
            App.OutputDebugString("ImageQuality - BlackExtraction - btnRestoreDefaultsBack_Click -Exit");
        }

        /// <summary>
        /// Leaves any area edit mode by unchecking the move, add and delete toggles, then records
        /// the new location index. The preview and Apply state are refreshed afterwards.
        /// </summary>
        private void cmbLocationToExtractFront_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - cmbLocationToExtractFront_SelectionChanged -Enter");

            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.MoveRectArea.IsChecked = false;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.AddRectArea.IsChecked = false;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectArea.IsChecked = false;

            if (cmbLocationToExtractFront.SelectedIndex == 0) //Defined Areas
                nSelectedExtractLocationF = 0;

            if (cmbLocationToExtractFront.SelectedIndex == 1) //UnDefined Areas
                nSelectedExtractLocationF = 1;

            if (cmbLocationToExtractFront.SelectedIndex == 2) //Full Card
            {
                nSelectedExtractLocationF = 2;
                // Full Card ignores areas, so the count drops to 0 in the working record. The
                // Apply comparison sees this through AreaCount.
                pKPanelSettingsF.areaCnt = 0;

            }
            ShowPreview(pKPanelSettingsF);
            UpdateApplyBtnStatusFront();
            App.OutputDebugString("ImageQuality - BlackExtraction - cmbLocationToExtractFront_SelectionChanged -Exit");
        }
        /// <summary>
        /// Back-side twin of cmbLocationToExtractFront_SelectionChanged, updating
        /// nSelectedExtractLocationB and pKPanelSettingsB.
        /// </summary>
        private void cmbLocationToExtractBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - cmbLocationToExtractBack_SelectionChanged -Enter");
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.MoveRectArea.IsChecked = false;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.AddRectArea.IsChecked = false;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectArea.IsChecked = false;

            if (cmbLocationToExtractBack.SelectedIndex == 0) //Defined Areas
                nSelectedExtractLocationB = 0;

            if (cmbLocationToExtractBack.SelectedIndex == 1) //UnDefined Areas
                nSelectedExtractLocationB = 1;

            if (cmbLocationToExtractBack.SelectedIndex == 2) //Full Card
            {
                nSelectedExtractLocationB = 2;
                pKPanelSettingsB.areaCnt = 0;
            }
            ShowPreview(pKPanelSettingsB);
            UpdateApplyBtnStatusBack();
            App.OutputDebugString("ImageQuality - BlackExtraction - cmbLocationToExtractBack_SelectionChanged -Exit");
        }

        /// <summary>
        /// Copies the checkbox into enableExtraction of the working record at once. UpdateControlsF
        /// then applies the on/off rule and the Apply state is recomputed.
        /// </summary>
        private void chkExtractBlackFront_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - chkExtractBlackFront_Checked -Enter");

            if (this.chkExtractBlackFront.IsChecked == false)
                pKPanelSettingsF.enableExtraction = false;
            else
                pKPanelSettingsF.enableExtraction = true;
         
            App.OutputDebugString("ImageQuality - BlackExtraction - chkExtractBlackFront_Checked -Exit");
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }
        /// <summary>
        /// Back-side twin of chkExtractBlackFront_Click, writing pKPanelSettingsB.enableExtraction.
        /// </summary>
        private void chkExtractBlackBack_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - chkExtractBlackBack_Checked -Enter");
             if (this.chkExtractBlackBack.IsChecked == false)
                pKPanelSettingsB.enableExtraction = false;
            else
                pKPanelSettingsB.enableExtraction = true;
            App.OutputDebugString("ImageQuality - BlackExtraction - chkExtractBlackBack_Checked -Exit");
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Redraws the preview for one side. It clears the front card view's canvas, then for Full
        /// Card (2) hides the area tools and zeroes areaCnt on the given record. Otherwise it
        /// colors the area boxes by location and redraws every stored area. Finally it renders the
        /// extraction buffer and shows it on the back card view.
        /// </summary>
        private void ShowPreview(XMLParser.KPanel pKPanelSettings)
        {
            int boxColour=0;
            // nSelectedTabIndex, not the argument, decides which side's location index and card
            // view page are used. Callers must pass the record that matches the selected tab.
            if (nSelectedTabIndex == 0)
            {
                (Application.Current.MainWindow as MainWindow).SetCardViewPage(true);
                boxColour = nSelectedExtractLocationF;
              
            }
            else
            {
                (Application.Current.MainWindow as MainWindow).SetCardViewPage(false);
                boxColour = nSelectedExtractLocationB;
            }


            (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.ribbonCombination.RibbonValue = "K";
            (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.ribbonCombination.Side = "Extraction";

            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            if (boxColour == 2)
            {
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.ShowAddRemoveButton = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.UpdateControls(null);
                pKPanelSettings.areaCnt = 0;
            }
            else
            {
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.ShowAddRemoveButton = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = true;
                // Defined Areas (0) and UnDefined Areas (1) draw area boxes with different
                // half-transparent fills, so the two modes can be told apart on the card view.
                if (boxColour == 0)
                {
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.RectFill = new SolidColorBrush(Color.FromArgb(128, 0, 124, 176));
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.RectStroke = new SolidColorBrush(Color.FromArgb(128, 0, 124, 176));
                }
                else
                {
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.RectFill = new SolidColorBrush(Color.FromArgb(128, 255, 255, 255));
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.RectStroke = new SolidColorBrush(Color.FromArgb(127, 255, 255, 255));
                }
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetPreviewForBlackExtraction(boxColour);

                // Each stored area becomes a canvas rectangle again by dividing by m_nCardRatio;
                // Area must hold at least areaCnt entries. In portrait the left/top and
                // right/bottom pairs are swapped first, undoing Apply's swap. Example, ratio 2,
                // stored left 40, top 20, right 120, bottom 80 gives left 10, top 20, width 30,
                // height 40.
                for (int nCount = 0; nCount < pKPanelSettings.areaCnt; nCount++)
                {
                    Rectangle rect = new Rectangle();
                    XMLParser.RECTF tempFrect = pKPanelSettings.Area[nCount];
                    if ((Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)
                    {
                        tempFrect.left = pKPanelSettings.Area[nCount].top;
                        tempFrect.top = pKPanelSettings.Area[nCount].left;
                        tempFrect.right = pKPanelSettings.Area[nCount].bottom;
                        tempFrect.bottom = pKPanelSettings.Area[nCount].right;
                    }
                    rect.Height = (tempFrect.bottom - tempFrect.top) / m_nCardRatio;
                    rect.Width = (tempFrect.right - tempFrect.left) / m_nCardRatio;
                    Canvas.SetLeft(rect, tempFrect.left / m_nCardRatio);
                    Canvas.SetTop(rect, tempFrect.top / m_nCardRatio);
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Add(rect);
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.RefreshDrawingArea();
                }
            }

            // The result is rendered for every location, Full Card included, so the back view
            // always reflects the record's current settings.
            BitmapSource srcImage = (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetBlackExtractionBuffer(pKPanelSettings, boxColour);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewBack.DisplayImageForBlackExtraction(srcImage);
        }

        /// <summary>
        /// Writes the bitmap as a single-frame BMP. FileMode.Create truncates an existing file, and
        /// an empty name writes nothing.
        /// </summary>
        private void SaveImageKPanel(string filename, System.Windows.Media.Imaging.BitmapSource srcOutputKPanel)
        {
            if (filename != String.Empty)
            {
                using (FileStream stream = new FileStream(filename, FileMode.Create))
                {
                    BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(srcOutputKPanel));
                    encoder.Save(stream);
                }
            }
        }

        /// <summary>
        /// Sets all six front threshold controls to one value. Each control's handler fires only if
        /// its value changes, so a call settles after one pass.
        /// </summary>
        private void SetRGBValueFront(double val)
        {
            this.sliderRFront.Value = val;
            this.rgbRedFront.Value = val;
            this.sliderGFront.Value = val;
            this.rgbGreenFront.Value = val;
            this.sliderBFront.Value = val;
            this.rgbBlueFront.Value = val;
        }
        /// <summary>
        /// Back-side twin of SetRGBValueFront for the six back threshold controls.
        /// </summary>
        private void SetRGBValueBack(double val)
        {
            this.sliderRBack.Value = val;
            this.rgbRedBack.Value = val;
            this.sliderGBack.Value = val;
            this.rgbGreenBack.Value = val;
            this.sliderBBack.Value = val;
            this.rgbBlueBack.Value = val;
        }
       
        /// <summary>
        /// Checking the box resets all three front thresholds to 0, so R 40, G 60, B 80 become 0,
        /// 0, 0. Unchecking keeps the current values.
        /// </summary>
        private void chkMaintainAspectRatioF_Click(object sender, RoutedEventArgs e)
        {
            double val = 0;
            if (chkMaintainAspectRatioF.IsChecked == true)
                SetRGBValueFront(val);
        }
        /// <summary>
        /// Back-side twin: checking chkMaintainAspectRatioB sets all three back thresholds to 0.
        /// </summary>
        private void chkMaintainAspectRatioB_Click(object sender, RoutedEventArgs e)
        {
            double val = 0;
            if (chkMaintainAspectRatioB.IsChecked == true)
                SetRGBValueBack(val);
        }

        /// <summary>
        /// Update ApplyButton status on any setting change in this page
        /// </summary>
        private void chkPrintYMCFront_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatusFront();
        }
        private void chkBlackTextF_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatusFront();
        }
        private void chkBlackBitmapsF_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatusFront();
        }
        private void chkBlackGraphicsF_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatusFront();
        }
        private void chkColorBitmapsF_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Update ApplyButton status on any setting change in this page
        /// </summary>
        private void chkPrintYMCBack_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatusBack();
        }
        private void chkBlackTextB_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatusBack();
        }
        private void chkBlackBitmapsB_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatusBack();
        }
        private void chkBlackGraphicsB_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatusBack();
        }
        private void chkColorBitmapsB_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Notify Front/ Back changes - Ask user to confirm to save or discard
        /// </summary>
        public bool NotifyChanges(int nIndex)
        {
            // retVal is never changed, so the method returns true on every path.
            bool retVal = true;
            // Index 0 checks the front page and any other value the back. The tab handler passes
            // the index of the side being left.
            if (nIndex==0)
            {
                if (this.btnApplyFront.IsEnabled)
                {
                    if (MessageBox.Show("Do you want to apply the changes?", (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                    {
                        // The Apply handler does not read its event arguments, so it can be called
                        // with null here.
                        btnApplyFront_Click(this, null);
                    }
                    else
                    {
                        // Discarding disables Apply and reloads both sides from the device mode
                        // through Fill_KPanel. Fill_KPanel also reselects and refills the tab its
                        // setting allows.
                        this.btnApplyFront.IsEnabled = false;
                        this.Fill_KPanel();
                    }
                }
            }
            else
            {
                if (this.btnApplyBack.IsEnabled)
                {
                    if (MessageBox.Show("Do you want to apply the changes?", (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                    {
                        btnApplyBack_Click(this, null);
                    }
                    else
                    {
                        this.btnApplyBack.IsEnabled = false;
                        this.Fill_KPanel();
                    }
                }
            }
            return retVal;
        }

    }
}
