/*
 * Code-behind for a WPF page that edits black extraction settings for the front and back of a
 * card, each side held in a KPanel taken from MainWindow.m_Devmode (frontK or backK). Fill_KPanel
 * enables the tabs allowed by MainWindow.BlackExtraction and loads a side. ShowPageFront or
 * ShowPageBack decode the panel's flag bits into check boxes, a location combo and red, green and
 * blue threshold sliders, then take a snapshot that UpdateApplyBtnStatusFront or
 * UpdateApplyBtnStatusBack compare the controls against to enable Apply. Control handlers write
 * live edits into the panel and call ShowPreview, which draws stored areas on CardCtrlViewFront's
 * canvas and shows the resulting buffer in CardCtrlViewBack. The Apply handlers encode the
 * controls and drawn rectangles back into m_Devmode, save it as XML, save or delete a temp bitmap
 * and call App.ApplySettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.IO;
using ImageQuality.Properties;
using ImageQuality.UserControls;
using XMLParser;

namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for BlackExtraction.xaml
    /// </summary>
    public partial class BlackExtraction : Page
    {
        /// <summary>
        /// Index of the selected tab, set by tabKPanel_SelectionChanged: 0 is the front, any other
        /// value the back; ShowPreview uses it to choose the side and its location index.
        /// </summary>
        public int nSelectedTabIndex;

        /// <summary>
        /// Working settings for the front, assigned from MainWindow.m_Devmode.frontK in Fill_KPanel
        /// and on each switch to the front tab; threshold, extraction and area-count edits are
        /// written here before Apply.
        /// </summary>
        public KPanel pKPanelSettingsF;
        /// <summary>
        /// Working settings for the back, assigned from m_Devmode.backK and used like
        /// pKPanelSettingsF.
        /// </summary>
        public KPanel pKPanelSettingsB;

        /// <summary>
        /// Scale between stored KPanel coordinates and canvas coordinates: the Apply handlers
        /// multiply canvas positions by it and ShowPreview divides stored ones by it.
        /// </summary>
        int m_nCardRatio;

        /// <summary>
        /// Front location as a combo index (0 and 1 the two area items, 2 the full card item);
        /// ShowPreview reads this field, not the combo, when the front tab is active.
        /// </summary>
        public int nSelectedExtractLocationF;
        /// <summary>
        /// Back location index, same meaning as nSelectedExtractLocationF.
        /// </summary>
        public int nSelectedExtractLocationB;

        /// <summary>
        /// Snapshot of the front controls taken by GetPageValuesFront; UpdateApplyBtnStatusFront
        /// enables Apply when anything differs from it.
        /// </summary>
        BlackExtractionControls PageControlFront;
        /// <summary>
        /// Snapshot of the back controls, used by UpdateApplyBtnStatusBack.
        /// </summary>
        BlackExtractionControls PageControlBack;

        /// <summary>
        /// Set once ShowPageFront has loaded the front; until then UpdateApplyBtnStatusFront
        /// returns at once, so events raised while the controls are first filled cannot enable
        /// Apply.
        /// </summary>
        bool bShowPageFront;
        /// <summary>
        /// Set once ShowPageBack has loaded the back, with the same effect on the back Apply
        /// button.
        /// </summary>
        bool bShowPageBack;

        /// <summary>
        /// Set by tabKPanel_SelectionChanged for the length of a tab switch; NotifyChanges reads it
        /// so a declined prompt does not call Fill_KPanel during the switch.
        /// </summary>
        public bool bTabChange;

        /// <summary>
        /// Builds the XAML controls, fills the location combos, reads the card ratio and takes the
        /// first snapshots; panel data is loaded later through Fill_KPanel.
        /// </summary>
        public BlackExtraction()
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - Constructor -Enter");

            // Must run first so the named controls exist before InitializeControls and the
            // snapshots read them.
            InitializeComponent();

            InitializeControls();

            // m_nCardRatio is assigned only here, so a later change of MainWindow.CardRatio is not
            // seen by this page.
            m_nCardRatio = ((MainWindow)(Application.Current.MainWindow)).CardRatio;

            // First baseline for the Apply buttons; ShowPageFront and ShowPageBack retake it after
            // loading panel data.
            GetPageValuesFront();
            GetPageValuesBack();

            // Initially Apply button is not enabled. Will be enabled only when any value changes
            btnApplyFront.IsEnabled = false;
            btnApplyBack.IsEnabled = false;
            App.OutputDebugString("ImageQuality - BlackExtraction - Constructor -Exit");
        }

        /// <summary>
        /// Adds the three location items to each combo in a fixed order, so a combo index doubles
        /// as the location code: 0 defined area, 1 undefined area, 2 full card. The Apply handlers,
        /// the ShowPage methods and ShowPreview all rely on this order.
        /// </summary>
        public void InitializeControls()
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - Constructor -Enter");

            // Fill Combo value based on language

            cmbLocationToExtractFront.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_DEFINED_AREA"));
            cmbLocationToExtractFront.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_UNDEFINED_AREA"));
            cmbLocationToExtractFront.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_FULLCARD"));

            cmbLocationToExtractBack.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_DEFINED_AREA"));
            cmbLocationToExtractBack.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_UNDEFINED_AREA"));
            cmbLocationToExtractBack.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_FULLCARD"));
            App.OutputDebugString("ImageQuality - BlackExtraction - Constructor -Exit");
        }

        /// <summary>
        /// Copies every front control, the panel's Area array and areaCnt, and the unit from
        /// CardCtrlViewFront.GetUnits into PageControlFront. A check box counts only when IsChecked
        /// is true, so null reads as false; slider values are truncated to int by the cast.
        /// </summary>
        public void GetPageValuesFront()
        {
            PageControlFront.ExtractBlackData = chkExtractBlackFront.IsChecked == true ? true : false;
            PageControlFront.PrintBlackWithComposite = chkPrintYMCFront.IsChecked == true ? true : false;
            PageControlFront.BlackText = chkBlackTextF.IsChecked == true ? true : false;
            PageControlFront.BlackBitmap = chkBlackBitmapsF.IsChecked == true ? true : false;
            PageControlFront.BlackGraphics = chkBlackGraphicsF.IsChecked == true ? true : false;
            PageControlFront.ColorBitmap = chkColorBitmapsF.IsChecked == true ? true : false;
            PageControlFront.ThresholdR = (int)sliderRFront.Value;
            PageControlFront.ThresholdG = (int)sliderGFront.Value;
            PageControlFront.ThresholdB = (int)sliderBFront.Value;
            PageControlFront.LocationToExtract = cmbLocationToExtractFront.SelectedIndex;

            // Areas and count come from the panel, not from the rectangles on the canvas.
            PageControlFront.Areas = pKPanelSettingsF.Area;
            PageControlFront.AreaCount = pKPanelSettingsF.areaCnt;
            PageControlFront.AreaUnit = Convert.ToByte(((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.GetUnits);
        }
        /// <summary>
        /// Back counterpart of GetPageValuesFront; the unit is read from CardCtrlViewFront too, the
        /// view both sides draw their areas on.
        /// </summary>
        public void GetPageValuesBack()
        {
            PageControlBack.ExtractBlackData = chkExtractBlackBack.IsChecked == true ? true : false;
            PageControlBack.PrintBlackWithComposite = chkPrintYMCBack.IsChecked == true ? true : false;
            PageControlBack.BlackText = chkBlackTextB.IsChecked == true ? true : false;
            PageControlBack.BlackBitmap = chkBlackBitmapsB.IsChecked == true ? true : false;
            PageControlBack.BlackGraphics = chkBlackGraphicsB.IsChecked == true ? true : false;
            PageControlBack.ColorBitmap = chkColorBitmapsB.IsChecked == true ? true : false;
            PageControlBack.ThresholdR = (int)sliderRBack.Value;
            PageControlBack.ThresholdG = (int)sliderGBack.Value;
            PageControlBack.ThresholdB = (int)sliderBBack.Value;
            PageControlBack.LocationToExtract = cmbLocationToExtractBack.SelectedIndex;

            PageControlBack.Areas = pKPanelSettingsB.Area;
            PageControlBack.AreaCount = pKPanelSettingsB.areaCnt;
            PageControlBack.AreaUnit = Convert.ToByte(((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.GetUnits);
        }

        /// <summary>
        /// Compares each PageControlFront field with the live front controls and panel and enables
        /// btnApplyFront only if at least one differs, so moving a value back to its snapshot
        /// disables Apply again. Slider values are cast to int, so going from 10.2 to 10.7 counts
        /// as no change.
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {
            bool bChanges = false;

            // Before the first ShowPageFront the button keeps whatever state it has.
            if (!bShowPageFront)
            {
                return;
            }
            if (PageControlFront.ExtractBlackData != (chkExtractBlackFront.IsChecked == true ? true : false))
            {
                bChanges = true;
            }
            if (PageControlFront.PrintBlackWithComposite != (chkPrintYMCFront.IsChecked == true ? true : false))
            {
                bChanges = true;
            }
            if (PageControlFront.BlackText != (chkBlackTextF.IsChecked == true ? true : false))
            {
                bChanges = true;
            }
            if (PageControlFront.BlackBitmap != (chkBlackBitmapsF.IsChecked == true ? true : false))
            {
                bChanges = true;
            }
            if (PageControlFront.BlackGraphics != (chkBlackGraphicsF.IsChecked == true ? true : false))
            {
                bChanges = true;
            }
            if (PageControlFront.ColorBitmap != (chkColorBitmapsF.IsChecked == true ? true : false))
            {
                bChanges = true;
            }
            if (PageControlFront.ThresholdR != (int)sliderRFront.Value)
            {
                bChanges = true;
            }
            if (PageControlFront.ThresholdG != (int)sliderGFront.Value)
            {
                bChanges = true;
            }
            if (PageControlFront.ThresholdB != (int)sliderBFront.Value)
            {
                bChanges = true;
            }
            if (PageControlFront.LocationToExtract != cmbLocationToExtractFront.SelectedIndex)
            {
                bChanges = true;
            }
            // SequenceEqual compares the arrays element by element in order, so the same areas in
            // another order count as a change.
            if (!(PageControlFront.Areas.SequenceEqual(pKPanelSettingsF.Area)))
            {
                bChanges = true;
            }
            // Compared with the unit CardCtrlViewFront reports now, so changing the unit combo
            // alone enables Apply.
            if (PageControlFront.AreaUnit != Convert.ToByte(((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.GetUnits))
            {
                bChanges = true;
            }

            if (PageControlFront.AreaCount != pKPanelSettingsF.areaCnt)
            {
                bChanges = true;
            }

            btnApplyFront.IsEnabled = bChanges;
        }
        /// <summary>
        /// Back counterpart of UpdateApplyBtnStatusFront, comparing PageControlBack with the back
        /// controls and pKPanelSettingsB.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            bool bChanges = false;

            // Before the first ShowPageBack the back button keeps its state.
            if (!bShowPageBack)
            {
                return;
            }
            if (PageControlBack.ExtractBlackData != (chkExtractBlackBack.IsChecked == true ? true : false))
            {
                bChanges = true;
            }
            if (PageControlBack.PrintBlackWithComposite != (chkPrintYMCBack.IsChecked == true ? true : false))
            {
                bChanges = true;
            }
            if (PageControlBack.BlackText != (chkBlackTextB.IsChecked == true ? true : false))
            {
                bChanges = true;
            }
            if (PageControlBack.BlackBitmap != (chkBlackBitmapsB.IsChecked == true ? true : false))
            {
                bChanges = true;
            }
            if (PageControlBack.BlackGraphics != (chkBlackGraphicsB.IsChecked == true ? true : false))
            {
                bChanges = true;
            }
            if (PageControlBack.ColorBitmap != (chkColorBitmapsB.IsChecked == true ? true : false))
            {
                bChanges = true;
            }
            if (PageControlBack.ThresholdR != (int)sliderRBack.Value)
            {
                bChanges = true;
            }
            if (PageControlBack.ThresholdG != (int)sliderGBack.Value)
            {
                bChanges = true;
            }
            if (PageControlBack.ThresholdB != (int)sliderBBack.Value)
            {
                bChanges = true;
            }
            if (PageControlBack.LocationToExtract != cmbLocationToExtractBack.SelectedIndex)
            {
                bChanges = true;
            }
            if (!(PageControlBack.Areas.SequenceEqual(pKPanelSettingsB.Area)))
            {
                bChanges = true;
            }
            if (PageControlBack.AreaUnit != Convert.ToByte(((MainWindow)(Application.Current.MainWindow)).CardCtrlViewFront.GetUnits))
            {
                bChanges = true;
            }

            if (PageControlBack.AreaCount != pKPanelSettingsB.areaCnt)
            {
                bChanges = true;
            }

            btnApplyBack.IsEnabled = bChanges;
        }

        /// <summary>
        /// Loads both panels from MainWindow.m_Devmode and sets up the tabs from
        /// MainWindow.BlackExtraction: a side that is not allowed gets a disabled tab, and the
        /// first allowed side is selected and decoded through ShowPageFront or ShowPageBack.
        /// NotifyChanges also calls it to drop edits the user declined to apply.
        /// </summary>
        public void Fill_KPanel()
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - Fill_KPanel -Enter");
            pKPanelSettingsF = new KPanel();
            pKPanelSettingsB = new KPanel();

            //Get Instance Values
            pKPanelSettingsF = ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK;
            pKPanelSettingsB = ((MainWindow)Application.Current.MainWindow).m_Devmode.backK;

            // Tab 0 is the front and tab 1 the back, matching nSelectedTabIndex.
            TabItem _itemFront = tabKPanel.Items[0] as TabItem;
            TabItem _itemBack = tabKPanel.Items[1] as TabItem;

            // EXTRACTION_BOTH shows the front first; EXTRACTION_NONE and any other value load
            // neither side, so bShowPageFront and bShowPageBack stay false and neither Apply
            // button is updated.
            switch (((MainWindow)Application.Current.MainWindow).BlackExtraction)
            {
                case OptimizationSide.EXTRACTION_NONE:
                    _itemFront.IsEnabled = false;
                    _itemBack.IsEnabled = false;
                    break;
                case OptimizationSide.EXTRACTION_FRONT:
                    _itemFront.IsEnabled = true;
                    _itemBack.IsEnabled = false;
                    // ShowPreview chooses the side from nSelectedTabIndex, which
                    // tabKPanel_SelectionChanged sets, not from this index.
                    tabKPanel.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                case OptimizationSide.EXTRACTION_BACK:
                    _itemFront.IsEnabled = false;
                    _itemBack.IsEnabled = true;
                    tabKPanel.SelectedIndex = 1;
                    ShowPageBack();
                    break;
                case OptimizationSide.EXTRACTION_BOTH:
                    _itemFront.IsEnabled = true;
                    _itemBack.IsEnabled = true;
                    tabKPanel.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                default:
                    break;
            }
            App.OutputDebugString("ImageQuality - BlackExtraction - Fill_KPanel -Exit");
        }

        // To Update the controls according to black extraction checkbox state
        private void UpdateControlsF()
        {
            // With extraction unchecked the rest of the front page is forced to fixed values and
            // disabled: chkPrintYMCFront unchecked, the four type boxes checked, thresholds 0 and
            // the full card location, which is what btnApplyFront_Click then encodes. Setting
            // IsChecked in code does not raise Click, so the per-box Click handlers do not run
            // here.
            if (chkExtractBlackFront.IsChecked == false)
            {
                chkPrintYMCFront.IsChecked = false;
                chkPrintYMCFront.IsEnabled = false;

                chkBlackTextF.IsChecked = true;
                chkBlackTextF.IsEnabled = false;

                chkBlackBitmapsF.IsChecked = true;
                chkBlackBitmapsF.IsEnabled = false;

                chkBlackGraphicsF.IsChecked = true;
                chkBlackGraphicsF.IsEnabled = false;

                chkColorBitmapsF.IsChecked = true;
                chkColorBitmapsF.IsEnabled = false;

                // When the value changes, rgbRedFront_ValueChanged copies it to sliderRFront, or
                // to all three channels when chkMaintainAspectRatioF is checked, and writes it
                // into pKPanelSettingsF.
                rgbRedFront.Value = Convert.ToDouble(0);
                rgbRedFront.IsEnabled = false;
                sliderRFront.IsEnabled = false;

                rgbGreenFront.Value = Convert.ToDouble(0);
                rgbGreenFront.IsEnabled = false;
                sliderGFront.IsEnabled = false;


                rgbBlueFront.Value = Convert.ToDouble(0);
                rgbBlueFront.IsEnabled = false;
                sliderBFront.IsEnabled = false;

                // Full card needs no areas; nSelectedExtractLocationF is set directly as well so
                // ShowPreview reads 2 whether or not the combo's handler runs.
                cmbLocationToExtractFront.SelectedIndex = 2;
                nSelectedExtractLocationF = 2;
                cmbLocationToExtractFront.IsEnabled = false;

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.IsEnabled = false;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = false;

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = false;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.imageCanvas.Background = new SolidColorBrush(Colors.Gray);

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
            }
            else
            {
                // Turning extraction on only re-enables the controls; values forced while it was
                // off stay until the user changes them.
                chkPrintYMCFront.IsEnabled = true;

                chkBlackTextF.IsEnabled = true;

                chkBlackBitmapsF.IsEnabled = true;

                chkBlackGraphicsF.IsEnabled = true;

                chkColorBitmapsF.IsEnabled = true;

                rgbRedFront.IsEnabled = true;
                sliderRFront.IsEnabled = true;

                rgbGreenFront.IsEnabled = true;
                sliderGFront.IsEnabled = true;

                rgbBlueFront.IsEnabled = true;
                sliderBFront.IsEnabled = true;

                cmbLocationToExtractFront.IsEnabled = true;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.IsEnabled = true;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = true;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

                // Enabling raises no value events, so this branch redraws the preview itself from
                // pKPanelSettingsF.
                ShowPreview(pKPanelSettingsF);
            }
        }
        /// <summary>
        /// Back counterpart of UpdateControlsF, driven by chkExtractBlackBack; it disables and
        /// re-enables the same two card views as the front.
        /// </summary>
        private void UpdateControlsB()
        {
            if (chkExtractBlackBack.IsChecked == false)
            {
                chkPrintYMCBack.IsChecked = false;
                chkPrintYMCBack.IsEnabled = false;

                chkBlackTextB.IsChecked = true;
                chkBlackTextB.IsEnabled = false;

                chkBlackBitmapsB.IsChecked = true;
                chkBlackBitmapsB.IsEnabled = false;

                chkBlackGraphicsB.IsChecked = true;
                chkBlackGraphicsB.IsEnabled = false;

                chkColorBitmapsB.IsChecked = true;
                chkColorBitmapsB.IsEnabled = false;

                rgbRedBack.Value = Convert.ToDouble(0);
                rgbRedBack.IsEnabled = false;
                sliderRBack.IsEnabled = false;

                rgbGreenBack.Value = Convert.ToDouble(0);
                rgbGreenBack.IsEnabled = false;
                sliderGBack.IsEnabled = false;


                rgbBlueBack.Value = Convert.ToDouble(0);
                rgbBlueBack.IsEnabled = false;
                sliderBBack.IsEnabled = false;

                // Full card location for the back, also stored in nSelectedExtractLocationB for
                // ShowPreview.
                cmbLocationToExtractBack.SelectedIndex = 2;
                nSelectedExtractLocationB = 2;
                cmbLocationToExtractBack.IsEnabled = false;

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.IsEnabled = false;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = false;

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = false;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.imageCanvas.Background = new SolidColorBrush(Colors.Gray);

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
            }
            else
            {
                chkPrintYMCBack.IsEnabled = true;

                chkBlackTextB.IsEnabled = true;

                chkBlackBitmapsB.IsEnabled = true;

                chkBlackGraphicsB.IsEnabled = true;

                chkColorBitmapsB.IsEnabled = true;

                rgbRedBack.IsEnabled = true;
                sliderRBack.IsEnabled = true;

                rgbGreenBack.IsEnabled = true;
                sliderGBack.IsEnabled = true;

                rgbBlueBack.IsEnabled = true;
                sliderBBack.IsEnabled = true;

                cmbLocationToExtractBack.IsEnabled = true;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.IsEnabled = true;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.EnableDisableBrowseComboCtrl = true;

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.IsEnabled = true;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
                // Redraws the back preview from pKPanelSettingsB once the controls are enabled
                // again.
                ShowPreview(pKPanelSettingsB);
            }
        }

        // Front Apply button
        private void btnApplyFront_Click(object sender, RoutedEventArgs e)
        {
            // Encodes the front controls into m_Devmode.frontK, saves the device mode as XML and,
            // on success, writes or deletes FrontK.bmp in the temp folder. App.ApplySettings, the
            // new snapshot and disabling Apply follow whether or not the save worked. Flags are
            // rebuilt from zero each time, so bits from earlier saves never carry over.
            String KPanelFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "FrontK.bmp");
            App.OutputDebugString("ImageQuality - BlackExtraction - btnApplyFront_Click -Enter");
            // Save Page data
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.enableExtraction = false;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.monoExtraction = 0;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.colorExtraction = 0;

            // Location 0 sets colorExtraction bit 64 and location 1 bit 32; the full card sets
            // neither, which ShowPageFront decodes back to index 2.
            if (cmbLocationToExtractFront.SelectedIndex == 0)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.colorExtraction |= 64;
            }
            if (cmbLocationToExtractFront.SelectedIndex == 1)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.colorExtraction |= 32;
            }
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.nearBlackLevel.rgbRed = Convert.ToByte(rgbRedFront.Value);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.nearBlackLevel.rgbGreen = Convert.ToByte(rgbGreenFront.Value);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.nearBlackLevel.rgbBlue = Convert.ToByte(rgbBlueFront.Value);

            // An unchecked chkPrintYMCFront sets bit 8 in both flag words; ShowPageFront reads
            // only the monoExtraction copy, inverted, to restore the box.
            if (chkPrintYMCFront.IsChecked == false)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.monoExtraction |= 8;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.colorExtraction |= 8;
            }

            // This runs after the location bits and bit 8 were added, so extraction off clears
            // them from colorExtraction, while monoExtraction keeps bit 8 and the type bits below
            // are still added. With extraction off and the forced defaults: monoExtraction =
            // 8|1|2|4 = 15 and colorExtraction = 0|16 = 16.
            if (chkExtractBlackFront.IsChecked == false)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.enableExtraction = false;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.colorExtraction = 0;
            }
            else
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.enableExtraction = true;
            }
            // Type bits: graphics 1, text 2 and black bitmaps 4 in monoExtraction, color bitmaps
            // 16 in colorExtraction. With extraction on, location 0, chkPrintYMCFront unchecked
            // and all four boxes checked: colorExtraction = 64|8|16 = 88 and monoExtraction = 15.
            if (chkBlackGraphicsF.IsChecked == true)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.monoExtraction |= 1;
            }
            if (chkBlackTextF.IsChecked == true)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.monoExtraction |= 2;
            }
            if (chkBlackBitmapsF.IsChecked == true)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.monoExtraction |= 4;
            }
            if (chkColorBitmapsF.IsChecked == true)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.colorExtraction |= 16;
            }

            // Areas are read from the Rectangle children of CardCtrlViewFront's canvas, where
            // ShowPreview draws and the user edits the areas; children of other types are skipped.
            Canvas drawingCanvas = ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.imageCanvas;

            IEnumerable<Rectangle> drawnShapes = drawingCanvas.Children.OfType<Rectangle>();

            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area = new RECTF[drawnShapes.Count()];

            // Each rectangle is scaled by m_nCardRatio into stored coordinates, with the axes
            // swapped when dmOrientation is 1. For ratio 4 and a rectangle at Left 10, Top 20,
            // Width 30, Height 40, orientation 1 gives left 80, top 40, right 240, bottom 160;
            // otherwise left 40, top 80, right 160, bottom 240. ShowPreview reverses this.
            int index = 0;
            foreach (Rectangle iShape in drawnShapes)
            {
                if (((MainWindow)Application.Current.MainWindow).m_Devmode.dm.dmOrientation == 1)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area[index].left = (float)Canvas.GetTop(iShape) * m_nCardRatio;
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area[index].top = (float)Canvas.GetLeft(iShape) * m_nCardRatio;
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area[index].right = (float)(((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area[index].left + iShape.Height * m_nCardRatio);
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area[index].bottom = (float)(((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area[index].top + iShape.Width * m_nCardRatio);
                }
                else
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area[index].left = (float)Canvas.GetLeft(iShape) * m_nCardRatio;
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area[index].top = (float)Canvas.GetTop(iShape) * m_nCardRatio;
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area[index].right = (float)(((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area[index].left + iShape.Width * m_nCardRatio);
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area[index].bottom = (float)(((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.Area[index].top + iShape.Height * m_nCardRatio);
                }
                index++;
            }
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.areaCnt = index;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.areasUnit = Convert.ToByte(((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.GetUnits);

            // frontK's areaCnt now equals the number of rectangles, zero when none are drawn;
            // SaveDevmodeXML is handed the whole m_Devmode, back panel included.
            DevModeParser pDM = new DevModeParser();

            // Save Page data as XML File
            String XMLFilePath = Environment.GetEnvironmentVariable(@"ALLUSERSPROFILE") + @"\ZC Printer Drivers\Config\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";
            // The XML file name combines ALLUSERSPROFILE with the printer's full name, serial
            // number and IP address from App, so each printer has its own file shared by both
            // sides.
            if (pDM.SaveDevmodeXML(XMLFilePath, ref ((MainWindow)Application.Current.MainWindow).m_Devmode))
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"),
                    ((App)(Application.Current)).PrinterName,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Information);

                // Save the black panel image, or remove the old one when extraction is off
                if (((MainWindow)Application.Current.MainWindow).m_Devmode.frontK.enableExtraction)
                {
                    // The bitmap is built by CardCtrlViewFront from the panel just saved and the
                    // combo's current location index.
                    BitmapSource srcOutputKPanel = ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.GetBlackExtractionBuffer(((MainWindow)Application.Current.MainWindow).m_Devmode.frontK, cmbLocationToExtractFront.SelectedIndex);
                    // FrontK.bmp in the temp folder is overwritten on each successful save with
                    // extraction on.
                    SaveImageKPanel(KPanelFilePath, srcOutputKPanel);
                }
                else if (File.Exists(KPanelFilePath))
                {
                    // With extraction off a leftover FrontK.bmp is deleted so no old image
                    // remains.
                    File.Delete(KPanelFilePath);
                }
            }
            else
            {
                // On a failed save the bitmap file is left as it was.
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"),
                   ((App)(Application.Current)).PrinterName,
                   System.Windows.MessageBoxButton.OK,
                   System.Windows.MessageBoxImage.Error);
            }

            App.OutputDebugString("ImageQuality - BlackExtraction - btnApplyFront_Click -Exit");

            ((App)(System.Windows.Application.Current)).ApplySettings();

            // The applied values become the new baseline, so Apply stays disabled until something
            // changes again.
            GetPageValuesFront();

            btnApplyFront.IsEnabled = false;
        }

        // Back Apply Button
        private void btnApplyBack_Click(object sender, RoutedEventArgs e)
        {
            // Back counterpart of btnApplyFront_Click, encoding into m_Devmode.backK with the same
            // bit layout and writing BackK.bmp; its areas also come from CardCtrlViewFront's
            // canvas, where ShowPreview draws the back's areas.
            String KPanelFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "BackK.bmp");
            App.OutputDebugString("ImageQuality - BlackExtraction - btnApplyBack_Click -Enter");
            // Save Page data
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.enableExtraction = false;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.monoExtraction = 0;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.colorExtraction = 0;

            // Same location bits as the front: 64 for index 0, 32 for index 1, none for the full
            // card.
            if (cmbLocationToExtractBack.SelectedIndex == 0)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.colorExtraction |= 64;
            }
            if (cmbLocationToExtractBack.SelectedIndex == 1)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.colorExtraction |= 32;
            }
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.nearBlackLevel.rgbRed = Convert.ToByte(rgbRedBack.Value);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.nearBlackLevel.rgbGreen = Convert.ToByte(rgbGreenBack.Value);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.nearBlackLevel.rgbBlue = Convert.ToByte(rgbBlueBack.Value);

            if (chkPrintYMCBack.IsChecked == false)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.monoExtraction |= 8;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.colorExtraction |= 8;
            }

            // As on the front, clearing colorExtraction here drops the location bits and bit 8,
            // but bit 16 below is still added afterwards.
            if (chkExtractBlackBack.IsChecked == false)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.enableExtraction = false;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.colorExtraction = 0;
            }
            else
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.enableExtraction = true;
            }
            if (chkBlackGraphicsB.IsChecked == true)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.monoExtraction |= 1;
            }
            if (chkBlackTextB.IsChecked == true)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.monoExtraction |= 2;
            }
            if (chkBlackBitmapsB.IsChecked == true)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.monoExtraction |= 4;
            }
            if (chkColorBitmapsB.IsChecked == true)
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.colorExtraction |= 16;
            }

            Canvas drawingCanvas = ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.imageCanvas;

            IEnumerable<Rectangle> drawnShapes = drawingCanvas.Children.OfType<Rectangle>();

            ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area = new RECTF[drawnShapes.Count()];

            // Same m_nCardRatio scaling and dmOrientation 1 axis swap as the front; ShowPreview
            // reverses it when the back is shown again.
            int index = 0;
            foreach (Rectangle iShape in drawnShapes)
            {
                if (((MainWindow)Application.Current.MainWindow).m_Devmode.dm.dmOrientation == 1)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area[index].left = (float)Canvas.GetTop(iShape) * m_nCardRatio;
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area[index].top = (float)Canvas.GetLeft(iShape) * m_nCardRatio;
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area[index].right = (float)(((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area[index].left + iShape.Height * m_nCardRatio);
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area[index].bottom = (float)(((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area[index].top + iShape.Width * m_nCardRatio);
                }
                else
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area[index].left = (float)Canvas.GetLeft(iShape) * m_nCardRatio;
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area[index].top = (float)Canvas.GetTop(iShape) * m_nCardRatio;
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area[index].right = (float)(((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area[index].left + iShape.Width * m_nCardRatio);
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area[index].bottom = (float)(((MainWindow)Application.Current.MainWindow).m_Devmode.backK.Area[index].top + iShape.Height * m_nCardRatio);
                }
                index++;
            }
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.areaCnt = index;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.backK.areasUnit = Convert.ToByte(((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.GetUnits);

            // backK's areas, count and unit are now complete for saving.
            DevModeParser pDM = new DevModeParser();
            // Save Page data as XML File
            String XMLFilePath = Environment.GetEnvironmentVariable(@"ALLUSERSPROFILE") + @"\ZC Printer Drivers\Config\" + ((App)Application.Current).PrinterFullname + "_" + ((App)Application.Current).PrinterSerialNo + "_" + ((App)Application.Current).PrinterIPAddress + ".xml";
            // Same per-printer XML path as the front Apply writes.
            if (pDM.SaveDevmodeXML(XMLFilePath, ref ((MainWindow)Application.Current.MainWindow).m_Devmode))
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS"),
                    ((App)(Application.Current)).PrinterName,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Information);

                // Save the black panel image, or remove the old one when extraction is off
                if (((MainWindow)Application.Current.MainWindow).m_Devmode.backK.enableExtraction)
                {
                    // The back bitmap is rendered by CardCtrlViewFront from backK and the back
                    // combo's location index.
                    BitmapSource srcOutputKPanel = ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.GetBlackExtractionBuffer(((MainWindow)Application.Current.MainWindow).m_Devmode.backK, cmbLocationToExtractBack.SelectedIndex);
                    SaveImageKPanel(KPanelFilePath, srcOutputKPanel);
                }
                else if (File.Exists(KPanelFilePath))
                {
                    // Deletes a leftover BackK.bmp when back extraction is off.
                    File.Delete(KPanelFilePath);
                }
            }
            else
            {
                System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED"),
                   ((App)(Application.Current)).PrinterName,
                   System.Windows.MessageBoxButton.OK,
                   System.Windows.MessageBoxImage.Error);
            }

            App.OutputDebugString("ImageQuality - BlackExtraction - btnApplyBack_Click -Exit");

            ((App)(System.Windows.Application.Current)).ApplySettings();

            // The applied back values become the new baseline for UpdateApplyBtnStatusBack.
            GetPageValuesBack();

            btnApplyBack.IsEnabled = false;
        }

        // Red Slider Value changed
        private void sliderRFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Thresholds come in pairs per channel: slider handlers push their value to the
            // matching rgb slider and re-check Apply, while rgb handlers store the value in the
            // panel and redraw the preview. With chkMaintainAspectRatioF checked, any channel
            // change is copied to all three.
            App.OutputDebugString("ImageQuality - BlackExtraction - sliderRFront_ValueChanged -Enter");

            Slider _slider = sender as Slider;
            Double _value = _slider.Value;

            if (chkMaintainAspectRatioF.IsChecked == true)
            {
                // SetRGBValueFront sets all six sliders; their handlers call back into it, but
                // each nested call finds the values already in place, so no further events are
                // raised.
                SetRGBValueFront(_value);
            }
            else
            {
                // Raises rgbRedFront_ValueChanged, which stores the value in pKPanelSettingsF and
                // redraws the preview.
                rgbRedFront.Value = _value;
            }
            // Checked against the snapshot, so returning to the saved value disables Apply again.
            UpdateApplyBtnStatusFront();
            App.OutputDebugString("ImageQuality - BlackExtraction - sliderRFront_ValueChanged -Exit");
        }

        // Green slider value changed
        private void sliderGFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Green counterpart of sliderRFront_ValueChanged.
            Slider _slider = sender as Slider;
            Double _value = _slider.Value;

            if (chkMaintainAspectRatioF.IsChecked == true)
            {
                SetRGBValueFront(_value);
            }
            else
            {
                rgbGreenFront.Value = _value;
            }

            UpdateApplyBtnStatusFront();
        }

        // Blue Slider value changed
        private void sliderBFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Blue counterpart of sliderRFront_ValueChanged.
            Slider _slider = sender as Slider;
            Double _value = _slider.Value;

            if (chkMaintainAspectRatioF.IsChecked == true)
            {
                SetRGBValueFront(_value);
            }
            else
            {
                rgbBlueFront.Value = _value;
            }

            UpdateApplyBtnStatusFront();
        }

        // Red Value changed
        private void rgbRedFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Stores the red threshold through Convert.ToByte, which rounds to the nearest whole
            // number with ties to even (12.5 becomes 12, 13.5 becomes 14) and throws for values
            // outside the byte range.
            Slider _slider = sender as Slider;
            Double _value = _slider.Value;

            if (chkMaintainAspectRatioF.IsChecked == true)
            {
                // When linked, green and blue are stored as the same value so the three thresholds
                // match.
                SetRGBValueFront(_value);
                pKPanelSettingsF.nearBlackLevel.rgbGreen = Convert.ToByte(_value);
                pKPanelSettingsF.nearBlackLevel.rgbBlue = Convert.ToByte(_value);
            }
            else
            {
                // Keeps sliderRFront in step; its handler then re-checks the Apply button.
                sliderRFront.Value = _value;
            }
            // Red is stored in both branches before ShowPreview rebuilds the preview from the
            // updated panel.
            pKPanelSettingsF.nearBlackLevel.rgbRed = Convert.ToByte(_value);
            ShowPreview(pKPanelSettingsF);
        }

        // Green value changed
        private void rgbGreenFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same as rgbRedFront_ValueChanged, storing green and, when linked, red and blue.
            Slider _slider = sender as Slider;
            Double _value = _slider.Value;

            if (chkMaintainAspectRatioF.IsChecked == true)
            {
                SetRGBValueFront(_value);
                pKPanelSettingsF.nearBlackLevel.rgbRed = Convert.ToByte(_value);
                pKPanelSettingsF.nearBlackLevel.rgbBlue = Convert.ToByte(_value);
            }
            else
            {
                sliderGFront.Value = _value;
            }
            pKPanelSettingsF.nearBlackLevel.rgbGreen = Convert.ToByte(_value);
            ShowPreview(pKPanelSettingsF);
        }

        // Blue Value Changed
        private void rgbBlueFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same as rgbRedFront_ValueChanged, storing blue and, when linked, red and green.
            Slider _slider = sender as Slider;
            Double _value = _slider.Value;

            if (chkMaintainAspectRatioF.IsChecked == true)
            {
                SetRGBValueFront(_value);
                pKPanelSettingsF.nearBlackLevel.rgbRed = Convert.ToByte(_value);
                pKPanelSettingsF.nearBlackLevel.rgbGreen = Convert.ToByte(_value);
            }
            else
            {
                sliderBFront.Value = _value;
            }
            pKPanelSettingsF.nearBlackLevel.rgbBlue = Convert.ToByte(_value);
            ShowPreview(pKPanelSettingsF);
        }

        // To load the front K panel settings
        private void ShowPageFront()
        {
            // Decodes pKPanelSettingsF into the front controls, the inverse of
            // btnApplyFront_Click's encoding, then applies UpdateControlsF, restores the area unit
            // and takes the Apply snapshot. Setting the combo and sliders here raises their change
            // handlers, which redraw the preview and, after an earlier load has set
            // bShowPageFront, re-check Apply.
            App.OutputDebugString("ImageQuality - BlackExtraction - ShowPageFront -Enter");

            if (pKPanelSettingsF.enableExtraction == true)
            {
                chkExtractBlackFront.IsChecked = true;
            }
            else
            {
                chkExtractBlackFront.IsChecked = false;
            }
            // Bit 8 in monoExtraction means chkPrintYMCFront unchecked, the opposite sense of the
            // other bits.
            if ((pKPanelSettingsF.monoExtraction & 8) == 8)
            {
                chkPrintYMCFront.IsChecked = false;
            }
            else
            {
                chkPrintYMCFront.IsChecked = true;
            }
            if ((pKPanelSettingsF.monoExtraction & 1) == 1)
            {
                chkBlackGraphicsF.IsChecked = true;
            }
            else
            {
                chkBlackGraphicsF.IsChecked = false;
            }
            if ((pKPanelSettingsF.monoExtraction & 2) == 2)
            {
                chkBlackTextF.IsChecked = true;
            }
            else
            {
                chkBlackTextF.IsChecked = false;
            }
            if ((pKPanelSettingsF.monoExtraction & 4) == 4)
            {
                chkBlackBitmapsF.IsChecked = true;
            }
            else
            {
                chkBlackBitmapsF.IsChecked = false;
            }
            if ((pKPanelSettingsF.colorExtraction & 16) == 16)
            {
                chkColorBitmapsF.IsChecked = true;
            }
            else
            {
                chkColorBitmapsF.IsChecked = false;
            }
            // Bit 64 is tested first, so a panel with both 64 and 32 set loads as location 0; with
            // neither, the full card is chosen.
            if ((pKPanelSettingsF.colorExtraction & 64) == 64)
            {
                cmbLocationToExtractFront.SelectedIndex = 0;
                nSelectedExtractLocationF = 0;
            }
            else if ((pKPanelSettingsF.colorExtraction & 32) == 32)
            {
                cmbLocationToExtractFront.SelectedIndex = 1;
                nSelectedExtractLocationF = 1;
            }
            else
            {
                cmbLocationToExtractFront.SelectedIndex = 2;
                nSelectedExtractLocationF = 2;
            }
            // The loaded thresholds go to the rgb sliders, whose handlers copy them to the paired
            // sliders and into the panel.
            rgbRedFront.Value = Convert.ToDouble(pKPanelSettingsF.nearBlackLevel.rgbRed);
            rgbGreenFront.Value = Convert.ToDouble(pKPanelSettingsF.nearBlackLevel.rgbGreen);
            rgbBlueFront.Value = Convert.ToDouble(pKPanelSettingsF.nearBlackLevel.rgbBlue);

            // Redrawn explicitly because setters above raise no event when the loaded values equal
            // the current ones.
            ShowPreview(pKPanelSettingsF);

            // Runs after loading, so a panel with extraction off ends up showing the forced
            // defaults instead of its stored values.
            UpdateControlsF();

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = Convert.ToInt32(pKPanelSettingsF.areasUnit);

            // Set before the snapshot; from here on front control events can change the Apply
            // button.
            bShowPageFront = true;

            // The snapshot holds the page as loaded, including anything UpdateControlsF forced, so
            // later comparisons are made against that state.
            GetPageValuesFront();
            App.OutputDebugString("ImageQuality - BlackExtraction - ShowPageFront -Exit");
        }

        // To load the back K panel settings
        private void ShowPageBack()
        {
            // Back counterpart of ShowPageFront, decoding pKPanelSettingsB with the same bit
            // meanings and setting CardCtrlViewFront's unit combo from it.
            App.OutputDebugString("ImageQuality - BlackExtraction - ShowPageBack -Enter");
            if (pKPanelSettingsB.enableExtraction == true)
            {
                chkExtractBlackBack.IsChecked = true;
            }
            else
            {
                chkExtractBlackBack.IsChecked = false;
            }
            // Bit 8 set in monoExtraction unchecks chkPrintYMCBack.
            if ((pKPanelSettingsB.monoExtraction & 8) == 8)
            {
                chkPrintYMCBack.IsChecked = false;
            }
            else
            {
                chkPrintYMCBack.IsChecked = true;
            }
            if ((pKPanelSettingsB.monoExtraction & 1) == 1)
            {
                chkBlackGraphicsB.IsChecked = true;
            }
            else
            {
                chkBlackGraphicsB.IsChecked = false;
            }
            if ((pKPanelSettingsB.monoExtraction & 2) == 2)
            {
                chkBlackTextB.IsChecked = true;
            }
            else
            {
                chkBlackTextB.IsChecked = false;
            }
            if ((pKPanelSettingsB.monoExtraction & 4) == 4)
            {
                chkBlackBitmapsB.IsChecked = true;
            }
            else
            {
                chkBlackBitmapsB.IsChecked = false;
            }
            if ((pKPanelSettingsB.colorExtraction & 16) == 16)
            {
                chkColorBitmapsB.IsChecked = true;
            }
            else
            {
                chkColorBitmapsB.IsChecked = false;
            }
            // 64 wins over 32; with neither set the full card location is chosen.
            if ((pKPanelSettingsB.colorExtraction & 64) == 64)
            {
                cmbLocationToExtractBack.SelectedIndex = 0;
                nSelectedExtractLocationB = 0;
            }
            else if ((pKPanelSettingsB.colorExtraction & 32) == 32)
            {
                cmbLocationToExtractBack.SelectedIndex = 1;
                nSelectedExtractLocationB = 1;
            }
            else
            {
                cmbLocationToExtractBack.SelectedIndex = 2;
                nSelectedExtractLocationB = 2;
            }
            rgbRedBack.Value = Convert.ToDouble(pKPanelSettingsB.nearBlackLevel.rgbRed);
            rgbGreenBack.Value = Convert.ToDouble(pKPanelSettingsB.nearBlackLevel.rgbGreen);
            rgbBlueBack.Value = Convert.ToDouble(pKPanelSettingsB.nearBlackLevel.rgbBlue);

            ShowPreview(pKPanelSettingsB);

            // Applied after loading, so back extraction off shows the forced defaults.
            UpdateControlsB();

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = Convert.ToInt32(pKPanelSettingsB.areasUnit);

            bShowPageBack = true;

            // Snapshot taken after bShowPageBack is set, giving the back Apply button its
            // baseline.
            GetPageValuesBack();
            App.OutputDebugString("ImageQuality - BlackExtraction - ShowPageBack -Exit");
        }

        #region Events

        // Tab selection change event
        private void tabKPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a bubbling routed event, so selection changes in the combo boxes
            // inside the tabs arrive here too; the Source test limits the work to tab switches.
            App.OutputDebugString("ImageQuality - BlackExtraction - tabKPanel_SelectionChanged -Enter");
            if (e.Source is TabControl)
            {
                // Tells NotifyChanges not to call Fill_KPanel on a declined prompt, since this
                // handler reloads the new side itself.
                bTabChange = true;
                // Stored before loading so ShowPreview works on the newly selected side.
                nSelectedTabIndex = tabKPanel.SelectedIndex;

                if (nSelectedTabIndex == 0)
                {
                    // Offers pending back changes while the back's rectangles are still on the
                    // canvas, because an accepted Apply reads its areas from them; the canvas is
                    // cleared only afterwards.
                    NotifyChanges(1);
                    ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
                    // The front panel is taken again from m_Devmode.frontK before ShowPageFront
                    // decodes it.
                    pKPanelSettingsF = ((MainWindow)Application.Current.MainWindow).m_Devmode.frontK;
                    ShowPageFront();
                }
                else
                {
                    // Leaving the front: pending front changes are offered for Apply before the
                    // canvas is cleared.
                    NotifyChanges(0);
                    ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
                    pKPanelSettingsB = ((MainWindow)Application.Current.MainWindow).m_Devmode.backK;
                    ShowPageBack();
                }

                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.UpdateControls(null);
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.ClickedRectangle = null;
            }
            // Reset on every call, including events that came from inner controls.
            bTabChange = false;
            App.OutputDebugString("ImageQuality - BlackExtraction - tabKPanel_SelectionChanged -Exit");
        }

        // Red slider value changed
        private void sliderRBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Back red slider, paired with rgbRedBack and linked through chkMaintainAspectRatioB
            // and SetRGBValueBack in the same way as the front.
            Slider _slider = sender as Slider;
            Double _value = _slider.Value;

            if (chkMaintainAspectRatioB.IsChecked == true)
            {
                SetRGBValueBack(_value);
            }
            else
            {
                rgbRedBack.Value = _value;
            }
            UpdateApplyBtnStatusBack();
        }

        // Green slider value changed
        private void sliderGBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Green counterpart of sliderRBack_ValueChanged.
            Slider _slider = sender as Slider;
            Double _value = _slider.Value;

            if (chkMaintainAspectRatioB.IsChecked == true)
            {
                SetRGBValueBack(_value);
            }
            else
            {
                rgbGreenBack.Value = _value;
            }
            UpdateApplyBtnStatusBack();
        }

        // Blue slider value changed
        private void sliderBBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Blue counterpart of sliderRBack_ValueChanged.
            Slider _slider = sender as Slider;
            Double _value = _slider.Value;

            if (chkMaintainAspectRatioB.IsChecked == true)
            {
                SetRGBValueBack(_value);
            }
            else
            {
                rgbBlueBack.Value = _value;
            }
            UpdateApplyBtnStatusBack();
        }

        // Red Value Changed
        private void rgbRedBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Stores the back red threshold with Convert.ToByte rounding and redraws the back
            // preview; when linked, blue and green get the same value.
            Slider _slider = sender as Slider;
            Double _value = _slider.Value;

            if (chkMaintainAspectRatioB.IsChecked == true)
            {
                SetRGBValueBack(_value);
                pKPanelSettingsB.nearBlackLevel.rgbBlue = Convert.ToByte(_value);
                pKPanelSettingsB.nearBlackLevel.rgbGreen = Convert.ToByte(_value);
            }
            else
            {
                sliderRBack.Value = _value;
            }
            pKPanelSettingsB.nearBlackLevel.rgbRed = Convert.ToByte(_value);
            ShowPreview(pKPanelSettingsB);
        }

        // Green Value Changed
        private void rgbGreenBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same as rgbRedBack_ValueChanged for green, storing red and blue too when linked.
            Slider _slider = sender as Slider;
            Double _value = _slider.Value;

            if (chkMaintainAspectRatioB.IsChecked == true)
            {
                SetRGBValueBack(_value);
                pKPanelSettingsB.nearBlackLevel.rgbRed = Convert.ToByte(_value);
                pKPanelSettingsB.nearBlackLevel.rgbBlue = Convert.ToByte(_value);
            }
            else
            {
                sliderGBack.Value = _value;
            }
            pKPanelSettingsB.nearBlackLevel.rgbGreen = Convert.ToByte(_value);
            ShowPreview(pKPanelSettingsB);
        }

        // Blue Value Changed
        private void rgbBlueBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same as rgbRedBack_ValueChanged for blue, storing red and green too when linked.
            Slider _slider = sender as Slider;
            Double _value = _slider.Value;

            if (chkMaintainAspectRatioB.IsChecked == true)
            {
                SetRGBValueBack(_value);
                pKPanelSettingsB.nearBlackLevel.rgbRed = Convert.ToByte(_value);
                pKPanelSettingsB.nearBlackLevel.rgbGreen = Convert.ToByte(_value);
            }
            else
            {
                sliderBBack.Value = _value;
            }
            pKPanelSettingsB.nearBlackLevel.rgbBlue = Convert.ToByte(_value);
            ShowPreview(pKPanelSettingsB);
        }

        // Front Restore Default button
        private void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
        {
            // Sets the front controls to their defaults: extraction on, chkPrintYMCFront
            // unchecked, all four type boxes checked, full card location, thresholds 0 and unit
            // index 1. Nothing is saved; the Apply button is re-evaluated so the change can be
            // applied or offered on the next tab switch.
            App.OutputDebugString("ImageQuality - BlackExtraction - btnRestoreDefaultsFront_Click -Enter");
            chkPrintYMCFront.IsChecked = false;
            // Setting IsChecked in code does not raise Click, so chkExtractBlackFront_Click does
            // not run and pKPanelSettingsF.enableExtraction is not changed here.
            chkExtractBlackFront.IsChecked = true;
            chkColorBitmapsF.IsChecked = true;
            chkBlackTextF.IsChecked = true;
            chkBlackBitmapsF.IsChecked = true;
            chkBlackGraphicsF.IsChecked = true;

            // If the index changes, cmbLocationToExtractFront_SelectionChanged runs and zeroes the
            // panel's area count.
            cmbLocationToExtractFront.SelectedIndex = 2;
            rgbRedFront.Value = Convert.ToDouble(0);
            rgbGreenFront.Value = Convert.ToDouble(0);
            rgbBlueFront.Value = Convert.ToDouble(0);

            // With extraction now checked this re-enables the front controls and redraws the
            // preview.
            UpdateControlsF();

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.UpdateControls(null);

            // If the defaults equal the snapshot, Apply stays disabled.
            UpdateApplyBtnStatusFront();
            App.OutputDebugString("ImageQuality - BlackExtraction - btnRestoreDefaultsFront_Click -Exit");
        }

        // Back Restore Default button
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            // Back counterpart of btnRestoreDefaultsFront_Click, with the same defaults and the
            // same note on Click not being raised.
            App.OutputDebugString("ImageQuality - BlackExtraction - btnRestoreDefaultsBack_Click -Enter");
            chkPrintYMCBack.IsChecked = false;
            chkExtractBlackBack.IsChecked = true;
            chkColorBitmapsB.IsChecked = true;
            chkBlackTextB.IsChecked = true;
            chkBlackBitmapsB.IsChecked = true;
            chkBlackGraphicsB.IsChecked = true;

            cmbLocationToExtractBack.SelectedIndex = 2;
            rgbRedBack.Value = Convert.ToDouble(0);
            rgbGreenBack.Value = Convert.ToDouble(0);
            rgbBlueBack.Value = Convert.ToDouble(0);

            // Re-enables the back controls and redraws the back preview.
            UpdateControlsB();

            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.cmbUnits.SelectedIndex = 1;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.UpdateControls(null);

            // Enables back Apply only if the defaults differ from the back snapshot.
            UpdateApplyBtnStatusBack();
            App.OutputDebugString("ImageQuality - BlackExtraction - btnRestoreDefaultsBack_Click -Exit");
        }

        #endregion

        /// <summary>
        /// Turns off the canvas move, add and delete area tools, records the new location and
        /// redraws the preview. Choosing the full card zeroes pKPanelSettingsF.areaCnt, so no
        /// stored areas are drawn afterwards, even after switching back to an area mode.
        /// </summary>
        private void cmbLocationToExtractFront_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - cmbLocationToExtractFront_SelectionChanged -Enter");
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.MoveRectArea.IsChecked = false;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.AddRectArea.IsChecked = false;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.DeleteRectArea.IsChecked = false;

            // A SelectedIndex of -1 matches none of the tests and leaves the stored location
            // unchanged.
            if (cmbLocationToExtractFront.SelectedIndex == 0)
            {
                nSelectedExtractLocationF = 0;
            }
            if (cmbLocationToExtractFront.SelectedIndex == 1)
            {
                nSelectedExtractLocationF = 1;
            }
            if (cmbLocationToExtractFront.SelectedIndex == 2)
            {
                nSelectedExtractLocationF = 2;
                pKPanelSettingsF.areaCnt = 0;
            }
            ShowPreview(pKPanelSettingsF);
            UpdateApplyBtnStatusFront();
            App.OutputDebugString("ImageQuality - BlackExtraction - cmbLocationToExtractFront_SelectionChanged -Exit");
        }

        /// <summary>
        /// Back counterpart of cmbLocationToExtractFront_SelectionChanged, zeroing
        /// pKPanelSettingsB.areaCnt for the full card.
        /// </summary>
        private void cmbLocationToExtractBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - cmbLocationToExtractBack_SelectionChanged -Enter");
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.MoveRectArea.IsChecked = false;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.AddRectArea.IsChecked = false;
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.DeleteRectArea.IsChecked = false;

            if (cmbLocationToExtractBack.SelectedIndex == 0)
            {
                nSelectedExtractLocationB = 0;
            }
            if (cmbLocationToExtractBack.SelectedIndex == 1)
            {
                nSelectedExtractLocationB = 1;
            }
            if (cmbLocationToExtractBack.SelectedIndex == 2)
            {
                nSelectedExtractLocationB = 2;
                pKPanelSettingsB.areaCnt = 0;
            }
            ShowPreview(pKPanelSettingsB);
            UpdateApplyBtnStatusBack();
            App.OutputDebugString("ImageQuality - BlackExtraction - cmbLocationToExtractBack_SelectionChanged -Exit");
        }

        /// <summary>
        /// Mirrors the check box into pKPanelSettingsF.enableExtraction, then lets UpdateControlsF
        /// force or re-enable the dependent controls before Apply is re-checked, so the comparison
        /// sees the forced values.
        /// </summary>
        private void chkExtractBlackFront_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - chkExtractBlackFront_Checked -Enter");
            // Only false turns extraction off, so an indeterminate (null) box enables it here.
            if (chkExtractBlackFront.IsChecked == false)
            {
                pKPanelSettingsF.enableExtraction = false;
            }
            else
            {
                pKPanelSettingsF.enableExtraction = true;
            }
            App.OutputDebugString("ImageQuality - BlackExtraction - chkExtractBlackFront_Checked -Exit");
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Back counterpart of chkExtractBlackFront_Click, with the same order of steps.
        /// </summary>
        private void chkExtractBlackBack_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - BlackExtraction - chkExtractBlackBack_Checked -Enter");
            if (chkExtractBlackBack.IsChecked == false)
            {
                pKPanelSettingsB.enableExtraction = false;
            }
            else
            {
                pKPanelSettingsB.enableExtraction = true;
            }
            App.OutputDebugString("ImageQuality - BlackExtraction - chkExtractBlackBack_Checked -Exit");
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Rebuilds the preview for the active tab: selects the side's card page, draws the panel's
        /// stored areas on CardCtrlViewFront's canvas and shows in CardCtrlViewBack the buffer
        /// CardCtrlViewFront.GetBlackExtractionBuffer builds. The location comes from
        /// nSelectedExtractLocationF or nSelectedExtractLocationB, chosen by nSelectedTabIndex, not
        /// from the panel's flag bits, so unapplied combo changes take effect.
        /// </summary>
        private void ShowPreview(KPanel kPanel)
        {
            App.OutputDebugString(" ImageQuality - BlackExtraction - ShowPreview -Enter");

            int nExtractLocation = 0;
            if (nSelectedTabIndex == 0)
            {
                // Display on front Page
                ((MainWindow)Application.Current.MainWindow).SetCardViewPage(true);
                nExtractLocation = nSelectedExtractLocationF;
            }
            else
            {
                // Display on back Page
                ((MainWindow)Application.Current.MainWindow).SetCardViewPage(false);
                nExtractLocation = nSelectedExtractLocationB;
            }
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.ribbonCombination.RibbonValue = "K";
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.ribbonCombination.Side = Properties.Resources.ResourceManager.GetString("IDS_EXTRACT");


            ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            // The full card location hides the area tools and zeroes the passed panel's areaCnt,
            // so the buffer below is built without areas and the count stays 0 afterwards.
            if (nExtractLocation == 2)
            {
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.ShowAddRemoveButton = false;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.UpdateControls(null);
                kPanel.areaCnt = 0;
            }
            else
            {
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.ShowAddRemoveButton = false;
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.EnableDisableAreaManager = true;
                // Location 0 draws areas with a semi-transparent colored brush and location 1 with
                // semi-transparent white, so the two modes look different on the canvas.
                if (nExtractLocation == 0)
                {
                    ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.RectFill = new SolidColorBrush(Color.FromArgb((byte)(128), (byte)(0), (byte)(124), (byte)(176)));
                    ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.RectStroke = new SolidColorBrush(Color.FromArgb((byte)(128), (byte)(0), (byte)(124), (byte)(176)));
                }
                else
                {
                    ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.RectFill = new SolidColorBrush(Color.FromArgb((byte)(128), (byte)(255), (byte)(255), (byte)(255)));
                    ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.RectStroke = new SolidColorBrush(Color.FromArgb((byte)(127), (byte)(255), (byte)(255), (byte)(255)));
                }
                ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.SetPreviewForBlackExtraction(nExtractLocation);
                // Only the first areaCnt entries of Area are drawn; a count of 0 draws none.
                for (int i = 0; i < kPanel.areaCnt; ++i)
                {
                    Rectangle area = new Rectangle();
                    RECTF Area = kPanel.Area[i];

                    // For dmOrientation 1 the stored axes are swapped back before scaling. With
                    // ratio 4 and stored left 80, top 40, right 240, bottom 160, the rectangle
                    // gets Left 10, Top 20, Width 30 and Height 40, the inverse of the Apply
                    // example.
                    if (((MainWindow)Application.Current.MainWindow).m_Devmode.dm.dmOrientation == 1)
                    {
                        Area.left = kPanel.Area[i].top;
                        Area.top = kPanel.Area[i].left;
                        Area.right = kPanel.Area[i].bottom;
                        Area.bottom = kPanel.Area[i].right;
                    }

                    // Dividing by m_nCardRatio turns stored coordinates back into canvas units.
                    area.Height = (Area.bottom - Area.top) / m_nCardRatio;
                    area.Width = (Area.right - Area.left) / m_nCardRatio;

                    Canvas.SetLeft(area, Area.left / m_nCardRatio);
                    Canvas.SetTop(area, Area.top / m_nCardRatio);

                    ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.imageCanvas.Children.Add(area);

                    ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.RefreshDrawingArea();
                }
            }
            // The buffer is built for every location, including the full card, and shown in
            // CardCtrlViewBack as the extraction result.
            BitmapSource _bmpSrcKPanel = ((MainWindow)Application.Current.MainWindow).CardCtrlViewFront.GetBlackExtractionBuffer(kPanel, nExtractLocation);
            ((MainWindow)Application.Current.MainWindow).CardCtrlViewBack.DisplayImageForBlackExtraction(_bmpSrcKPanel);
            App.OutputDebugString(" ImageQuality - BlackExtraction - ShowPreview -Exit");
        }

        /// <summary>
        /// Writes the bitmap as a single-frame BMP; FileMode.Create replaces an existing file of
        /// that name, and the using block closes the stream even if encoding throws, which then
        /// reaches the Apply handler.
        /// </summary>
        void SaveImageKPanel(String filename, BitmapSource srcOutputKPanel)
        {
            if (filename != string.Empty)
            {
                using (FileStream stream5 = new FileStream(filename, FileMode.Create))
                {
                    BmpBitmapEncoder encoder5 = new BmpBitmapEncoder();
                    encoder5.Frames.Add(BitmapFrame.Create(srcOutputKPanel));
                    encoder5.Save(stream5);
                }
            }
        }

        /// <summary>
        /// Puts one value on all six front threshold sliders, pair by pair. Each assignment may
        /// raise that slider's handler, which calls back here while linking is on; WPF raises
        /// ValueChanged only when a value changes, so the nested calls stop once all six agree.
        /// </summary>
        void SetRGBValueFront(double val)
        {
            sliderRFront.Value = val;
            rgbRedFront.Value = val;

            sliderGFront.Value = val;
            rgbGreenFront.Value = val;

            sliderBFront.Value = val;
            rgbBlueFront.Value = val;
        }
        /// <summary>
        /// Back counterpart of SetRGBValueFront, ending its nested calls the same way.
        /// </summary>
        void SetRGBValueBack(double val)
        {
            sliderRBack.Value = val;
            rgbRedBack.Value = val;

            sliderGBack.Value = val;
            rgbGreenBack.Value = val;


            sliderBBack.Value = val;
            rgbBlueBack.Value = val;
        }

        /// <summary>
        /// Checking the link box resets all three front thresholds to 0 rather than keeping a
        /// current value; unchecking leaves the values as they are.
        /// </summary>
        private void chkMaintainAspectRatioF_Click(object sender, RoutedEventArgs e)
        {
            double val = 0;
            if (chkMaintainAspectRatioF.IsChecked == true)
            {
                SetRGBValueFront(val);
            }
        }

        /// <summary>
        /// Checking the back link box resets all three back thresholds to 0.
        /// </summary>
        private void chkMaintainAspectRatioB_Click(object sender, RoutedEventArgs e)
        {
            double val = 0;
            if (chkMaintainAspectRatioB.IsChecked == true)
            {
                SetRGBValueBack(val);
            }
        }

        /// <summary>
        /// Each front type check box only re-evaluates Apply; its value reaches frontK only in
        /// btnApplyFront_Click.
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
        /// Each back type check box only re-evaluates Apply; its value reaches backK only in
        /// btnApplyBack_Click.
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

        // Function to check if any changes found and prompt for saving the changes
        public bool NotifyChanges(int nIndex)
        {
            // nIndex 0 means the front and any other value the back; an enabled Apply button is
            // taken as the sign of pending changes. OK runs that side's Apply handler with null
            // event arguments, which it does not read; Cancel disables the button and, outside a
            // tab switch, reloads both sides through Fill_KPanel. bResult is never changed, so
            // every path returns true.
            bool bResult = true;

            if (nIndex == 0)
            {
                if (btnApplyFront.IsEnabled)
                {
                    if (System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"),
                        ((App)(Application.Current)).PrinterName,
                        System.Windows.MessageBoxButton.OKCancel,
                        System.Windows.MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        // Saves, shows the result box and retakes the snapshot exactly as a click
                        // on the front Apply button would.
                        btnApplyFront_Click(this, null);
                    }
                    else
                    {
                        btnApplyFront.IsEnabled = false;
                        if (!bTabChange)
                        {
                            // Skipped during a tab switch because tabKPanel_SelectionChanged
                            // reloads the new side itself.
                            Fill_KPanel();
                        }
                    }
                }
            }
            else
            {
                if (btnApplyBack.IsEnabled)
                {
                    if (System.Windows.MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"),
                        ((App)(Application.Current)).PrinterName,
                        System.Windows.MessageBoxButton.OKCancel,
                        System.Windows.MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        // Saves the back with the rectangles still on the shared canvas.
                        btnApplyBack_Click(this, null);
                    }
                    else
                    {
                        btnApplyBack.IsEnabled = false;
                        if (!bTabChange)
                        {
                            // Outside a tab switch, declined back edits are dropped by reloading
                            // from m_Devmode.
                            Fill_KPanel();
                        }
                    }
                }
            }

            return bResult;
        }
    }
}
