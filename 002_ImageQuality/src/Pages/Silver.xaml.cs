/*
 * Provides the page where a card printer's silver panel is set up separately for the front and
 * back of the card. Fill_SilverDye is the entry point. It reads the printer configuration through
 * JaguarInvoke.GetXML to get the whiteMonoResin intensity range, takes each side's SilverDye from
 * MainWindow's m_Devmode, enables the tabs that MainWindow.SilverPanel allows, and shows one side.
 * ShowPageFront and ShowPageBack fill the controls, read the bitmap path from the registry, and
 * call UpdateControlsF or UpdateControlsB to enforce the rules between checkboxes and refresh the
 * card preview. They then snapshot the controls into PageControlFront or PageControlBack, which
 * the Apply button state is compared against. Apply writes the path to the registry, sends the
 * imaging parameters back to the printer and saves m_Devmode to an XML file. Tab switches pass
 * through Items_CurrentChanging and NotifyChanges, which offer to apply or discard pending edits
 * and can cancel the switch.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using ImageQuality.Communication;

using XMLParser;
using AdvancedSettings.Communication;

namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for Silver.xaml
    /// </summary>
    public partial class Silver : System.Windows.Controls.Page   
    {
        #region Data Members

        /// <summary>
        /// Snapshot of the front controls, taken by GetPageValuesFront after the page is shown and
        /// after Apply. UpdateApplyBtnStatusFront compares the live controls against it.
        /// </summary>
        private SilverControls    PageControlFront;
        private SilverControls    PageControlBack;
        /// <summary>
        /// Front settings taken from MainWindow's m_Devmode.FrontSilverDye in Fill_SilverDye and on
        /// tab selection. The checkbox handlers and ShowPreview write its EnableBitmap and
        /// ImageExtraction flags before the preview is redrawn.
        /// </summary>
        public SilverDye          pSilverDyeF;
        public SilverDye          pSilverDyeB;
        /// <summary>
        /// Index of the selected tab, updated only in tabSilver_SelectionChanged. ShowPreview uses
        /// it to choose which side's checkboxes to read, and it stays 0 until the first selection
        /// change.
        /// </summary>
        public int                nSelectedTabIndex;
        /// <summary>
        /// Stays false while ShowPageFront fills the controls, so the change events raised by that
        /// filling leave the Apply button alone. It turns true once the snapshot has been taken.
        /// </summary>
        private bool              bShowPageFront;
        private bool              bShowPageBack;

        /// <summary>
        /// One path shared by both sides. ShowPage reads it from the registry, a browse sets it,
        /// and UpdateControls clears it when the bitmap box is unchecked. Apply writes it under the
        /// side being applied, and an empty value blocks Apply while the bitmap option is checked.
        /// </summary>
        public string strBitmapFileName = "";

        private int     m_nCardRatio;

        /// <summary>
        /// Registry value names under the printer's TELVOTIX_SETTING key, used for both reading and
        /// writing the path.
        /// </summary>
        private const string SDFILENAME_FRONT_KEY = "SilverDyeFileNameFront";
        private const string SDFILENAME_BACK_KEY = "SilverDyeFileNameBack";

        /// <summary>
        /// Set when front Apply is refused because no bitmap was chosen, and cleared at the start
        /// of NotifyChanges. While it is set, selecting the front tab does not reload it, and
        /// Items_CurrentChanging cancels the tab switch.
        /// </summary>
        private bool   bErrMsgF;
        private bool   bErrMsgB;

        private DevModeParser devParser = new DevModeParser();
        
        /// <summary>
        /// Printer configuration filled by GetIntensityValues. The Apply handlers write the slider
        /// value into whiteMonoResin.val and send the imaging-parameters section of this object
        /// back to the printer.
        /// </summary>
        private ZMConfiguration oConfig;
        #endregion

        #region Constructor

        /// <summary>
        /// Needs Application.Current.MainWindow to already be a MainWindow, because the card ratio
        /// is read from it here.
        /// </summary>
        public Silver()
        {
            InitializeComponent();
            InitializeControls();
            m_nCardRatio = (Application.Current.MainWindow as MainWindow).CardRatio;
            // CurrentChanging fires before the tab selection moves, unlike SelectionChanged. This
            // lets Items_CurrentChanging prompt for unapplied edits and cancel the switch.
            tabSilver.Items.CurrentChanging += new CurrentChangingEventHandler(Items_CurrentChanging);
        }

        #endregion // Constructor

        #region Private Methods

        // Initialize local controls
        private void InitializeControls()
        {
        }

        /// <summary>
        /// Reads the printer configuration into oConfig and gives all four intensity sliders the
        /// same whiteMonoResin range and value. Any failure is reported, leaving the sliders and
        /// oConfig as they were.
        /// </summary>
        private void GetIntensityValues()
        {
            // The buffer's capacity is passed with it as the size limit for the configuration text
            // that GetXML writes back.
            System.Text.StringBuilder retValue = new System.Text.StringBuilder(70240);
            string strConfig = "";
            string sErr = "";
            SetPrinterID p = new SetPrinterID();
            ConfigXMLParser cfgParser = new ConfigXMLParser();
            try
            {

                JaguarInvoke.GetXML((Application.Current as App).PrinterName, "Get Config", retValue, retValue.Capacity);
                strConfig = retValue.ToString();
                // ParseConfiguration fills oConfig by reference. Any exception from the native
                // call, the parse or the property chain below ends in the catch block.
                cfgParser.ParseConfiguration(ref oConfig, ref strConfig, ref sErr);

                // Minimum and Maximum are set before Value because a WPF slider coerces Value into
                // its current range. For example, with an old range of 0 to 10, setting 50 first
                // would clamp it to 10.
                sliderIntensityFront.Minimum =  oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min;
                sliderIntensityFront.Maximum =  oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max;
                sliderIntensityFront.Value   =  oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val;

                // IntensityFront is a second slider kept in step with sliderIntensityFront by the
                // ValueChanged handlers, so it gets the same range and value.
                IntensityFront.Minimum       =  oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min;
                IntensityFront.Maximum       =  oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max;
                IntensityFront.Value         =  oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val;

                // Both sides use the single whiteMonoResin setting, so the back sliders get the
                // same range and value as the front.
                sliderIntensityBack.Minimum = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min;
                sliderIntensityBack.Maximum = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max;
                sliderIntensityBack.Value = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val;

                IntensityBack.Minimum = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min;
                IntensityBack.Maximum = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max;
                IntensityBack.Value = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val;
            }
            catch (Exception)
            {
                MessageBox.Show("Failed to read printer settings", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #region New

        /// <summary>
        /// Copies the five front values into the snapshot. IsChecked is a nullable bool, so an
        /// unchecked or indeterminate box both become false.
        /// </summary>
        public void GetPageValuesFront()
        {
            PageControlFront.PrintSilverPanel = chkPrintSilverFront.IsChecked == true ? true : false;
            PageControlFront.BitmapOn = chkBitmapSilverFront.IsChecked == true ? true : false;
            PageControlFront.BitmapPath = txtBitmapFilePath.Text;
            PageControlFront.FullCard = chkFullcardFront.IsChecked == true ? true : false;
            PageControlFront.Intensity = (int)sliderIntensityFront.Value;
        }

        public void GetPageValuesBack()
        {
            PageControlBack.PrintSilverPanel = chkPrintSilverBack.IsChecked == true ? true : false;
            PageControlBack.BitmapOn = chkBitmapSilverBack.IsChecked == true ? true : false;
            PageControlBack.BitmapPath = txtBitmapFilePathBack.Text;
            PageControlBack.FullCard = chkFullcardBack.IsChecked == true ? true : false;
            PageControlBack.Intensity = (int)sliderIntensityBack.Value;
        }

        /// <summary>
        /// Enables Apply exactly when at least one of the five front values differs from the
        /// snapshot. For example, moving the slider from 100 to 95 enables it, and moving it back
        /// to 100 disables it again.
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {
            bool bIsNew = false;

            // Returns before comparing while the page is being filled or has never been shown. At
            // that point the snapshot is stale or empty.
            if (!bShowPageFront) return;

            if (this.PageControlFront.PrintSilverPanel != (chkPrintSilverFront.IsChecked == true))
                bIsNew = true;

            if (this.PageControlFront.BitmapOn != (chkBitmapSilverFront.IsChecked == true))
                bIsNew = true;

            if (this.PageControlFront.BitmapPath != txtBitmapFilePath.Text)
                bIsNew = true;

            if (this.PageControlFront.FullCard != (chkFullcardFront.IsChecked == true))
                bIsNew = true;

            // Both sides are compared as truncated integers, so a slider at 99.6 equals a snapshot
            // of 99.
            if (this.PageControlFront.Intensity != (int)sliderIntensityFront.Value)
                bIsNew = true;

            btnApplyFront.IsEnabled = bIsNew;
        }

        /// <summary>
        /// Same comparison as UpdateApplyBtnStatusFront, using the back controls and
        /// PageControlBack.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            bool bIsNew = false;

            if (!bShowPageBack) return;

            if (this.PageControlBack.PrintSilverPanel != (chkPrintSilverBack.IsChecked == true))
                bIsNew = true;

            if (this.PageControlBack.BitmapOn != (chkBitmapSilverBack.IsChecked == true))
                bIsNew = true;

            if (this.PageControlBack.BitmapPath != txtBitmapFilePathBack.Text)
                bIsNew = true;

            if (this.PageControlBack.FullCard != (chkFullcardBack.IsChecked == true))
                bIsNew = true;

            if (this.PageControlBack.Intensity != (int)sliderIntensityBack.Value)
                bIsNew = true;

            btnApplyBack.IsEnabled = bIsNew;
        }

        /// <summary>
        /// Reloads the whole page. The configuration is read first so the sliders have their range
        /// before both sides are snapshotted, and both Apply buttons start disabled. NotifyChanges
        /// also calls it to throw away edits that were not applied.
        /// </summary>
        public void Fill_SilverDye()
        {
            // If reading the configuration fails, oConfig keeps whatever value it had before this
            // call.
            this.GetIntensityValues();
            this.GetPageValuesFront();
            this.GetPageValuesBack();
            btnApplyFront.IsEnabled = false;
            btnApplyBack.IsEnabled = false;

            // Without a printer configuration neither side can be shown or applied.
            tabSilver.IsEnabled = oConfig.imagingParam.userPowerAdjustments.whiteMonoResin != null;
            // Returning here leaves pSilverDyeF and pSilverDyeB as they were and shows no side.
            if (oConfig.imagingParam.userPowerAdjustments.whiteMonoResin == null)
                return;

            pSilverDyeF = new SilverDye();
            pSilverDyeB = new SilverDye();
            // The side settings come from the devmode held by MainWindow, which Apply also updates
            // and saves.
            pSilverDyeF = (Application.Current.MainWindow as MainWindow).m_Devmode.FrontSilverDye;
            pSilverDyeB = (Application.Current.MainWindow as MainWindow).m_Devmode.BackSilverDye;
            ((Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled) = true;
            ((Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl) = true;

            // Items[0] is the front tab and Items[1] the back tab. tabSilver_SelectionChanged uses
            // the same order through SelectedIndex.
            TabItem taFront = tabSilver.Items[0] as TabItem;
            TabItem tabBack = tabSilver.Items[1] as TabItem;
            // SilverPanel decides which tabs can be used. None disables both and shows no side,
            // and Both opens on the front. When SelectedIndex actually changes,
            // tabSilver_SelectionChanged also shows the page. The explicit ShowPage call covers
            // the case where the index was already the target.
            switch ((Application.Current.MainWindow as MainWindow).SilverPanel)
            {
                case OptimizationSide.None:
                    {
                        taFront.IsEnabled = false;
                        tabBack.IsEnabled = false;
                    }
                    break;

                case OptimizationSide.Front:
                    {
                        taFront.IsEnabled = true;
                        tabBack.IsEnabled = false;
                        tabSilver.SelectedIndex = 0;
                        ShowPageFront();
                    }
                    break;

                case OptimizationSide.Back:
                    {
                        taFront.IsEnabled = false;
                        tabBack.IsEnabled = true;
                        tabSilver.SelectedIndex = 1;
                        ShowPageBack();
                    }
                    break;

                case OptimizationSide.Both:
                    { 
                        taFront.IsEnabled = true;
                        tabBack.IsEnabled = true;
                        tabSilver.SelectedIndex = 0;
                        ShowPageFront();

                    }
                    break;
            }
        }

        /// <summary>
        /// Fills the front controls from pSilverDyeF, the configuration and the registry, then
        /// applies UpdateControlsF. The snapshot is taken after UpdateControlsF, so its
        /// corrections, such as unchecking bitmap when full card is on, count as the baseline and
        /// do not enable Apply.
        /// </summary>
        private void ShowPageFront() 
        {
            bShowPageFront = false;

            (Application.Current.MainWindow as MainWindow).SetCardViewPage(true);

            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();

            chkPrintSilverFront.IsChecked = Convert.ToBoolean(pSilverDyeF.Enable);
            chkFullcardFront.IsChecked = Convert.ToBoolean(pSilverDyeF.ImageExtraction);
            chkBitmapSilverFront.IsChecked = Convert.ToBoolean(pSilverDyeF.EnableBitmap);
            // The intensity comes from the printer configuration, not from SilverDye.
            sliderIntensityFront.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val);

            // If the registry key or value is missing, strBitmapFileName keeps its previous value.
            GetBitmapImagePath((Application.Current as App).PrinterFullname, true, ref strBitmapFileName);

            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = pSilverDyeF.Area;
            UpdateControlsF();

            GetPageValuesFront();
            bShowPageFront = true;
        }

        /// <summary>
        /// Mirror of ShowPageFront for the back side. It switches the card view with
        /// SetCardViewPage(false) but still uses CardCtrlViewFront for drawing.
        /// </summary>
        private void ShowPageBack() 
        {
            bShowPageBack = false;

            (Application.Current.MainWindow as MainWindow).SetCardViewPage(false);

            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();

            chkPrintSilverBack.IsChecked = Convert.ToBoolean(pSilverDyeB.Enable);
            chkFullcardBack.IsChecked = Convert.ToBoolean(pSilverDyeB.ImageExtraction);
            chkBitmapSilverBack.IsChecked = Convert.ToBoolean(pSilverDyeB.EnableBitmap);
            sliderIntensityBack.Value = Convert.ToDouble(oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val);

            GetBitmapImagePath((Application.Current as App).PrinterFullname, false, ref strBitmapFileName);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = pSilverDyeB.Area;
            UpdateControlsB();

            GetPageValuesBack();
            bShowPageBack = true;
        }

        /// <summary>
        /// Applies the front side in this order: bitmap check, registry path, devmode side flags,
        /// intensity range check, printer configuration, then devmode XML file. NotifyChanges also
        /// calls it directly and reads bErrMsgF afterwards to decide whether leaving the tab is
        /// allowed.
        /// </summary>
        void btnApplyFront_Click(object sender, RoutedEventArgs e)
        {
            string strConfig = "";
            string sErr = "";
            SilverDye pSDF;
            pSDF = new SilverDye();
            // The check uses strBitmapFileName rather than the text box. Only this refusal sets
            // bErrMsgF.
            if (chkBitmapSilverFront.IsChecked == true && strBitmapFileName == "")
            {
                MessageBox.Show("Please select the 1bpp/24bpp bitmap file for Silver Bitmap", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                bErrMsgF = true;
                return;
            }
            this.SetBitmapImagePath((Application.Current as App).PrinterFullname, true, strBitmapFileName);

            // Only these three flags are set on the new object. Its other members keep the values
            // new SilverDye() gave them.
            pSDF.Enable = chkPrintSilverFront.IsChecked == true ? true : false;
            pSDF.ImageExtraction = chkFullcardFront.IsChecked == true ? true : false;
            pSDF.EnableBitmap = chkBitmapSilverFront.IsChecked == true ? true : false;
            pSilverDyeF = pSDF;
            (Application.Current.MainWindow as MainWindow).m_Devmode.FrontSilverDye = pSDF;

            // Guards the value sent to the printer against the configured range. For example, with
            // a range of 0 to 100, the message reads "between 0 to 100" and nothing is sent.
            if (sliderIntensityFront.Value < oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min ||
                sliderIntensityFront.Value > oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max)
            {
                MessageBox.Show(string.Format("Please enter intensity value between {0} to {1}",
                                              oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min,
                                              oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max),
                                              (Application.Current as App).PrinterName,
                                              MessageBoxButton.OK, MessageBoxImage.Error);

                return;
            }

            else
            {
                oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val = (int)sliderIntensityFront.Value;
            }


            // Only the imaging-parameters section of oConfig is composed into the XML sent back to
            // the printer.
            ConfigXMLWriter cfgXmlwrtr = new ConfigXMLWriter(false);
            cfgXmlwrtr.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SC_imaging_parameters, ref strConfig, ref sErr);

            JaguarInvoke.OutputDebugString(strConfig);

            // The call counts as successful only when it returns 1. Any other result skips the
            // devmode file and reports failure.
            if (JaguarInvoke.SetXML((Application.Current as App).PrinterName, "Set Config", strConfig, strConfig.Length) == 1)
            {
                DevModeParser devParser = new DevModeParser();
                // Builds the file name from the printer's full name, serial number and IP address
                // joined by underscores. For example, names P, S and A give P_S_A.xml in the
                // config folder under ALLUSERSPROFILE.
                string path = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\"
                             + (Application.Current as App).PrinterFullname + "_" 
                             + (Application.Current as App).PrinterSerialNo + "_"
                             + (Application.Current as App).PrinterIPAddress + ".xml";
                // Saves the whole m_Devmode, so the back side's stored settings are written as
                // well.
                if (devParser.SaveDevmodeXML(path, ref (Application.Current.MainWindow as MainWindow).m_Devmode))
                {
                    MessageBox.Show("Printer settings have been saved successfully", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                   
                }
                else
                {
                    MessageBox.Show("Failed to save printer settings", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                MessageBox.Show("Failed to save printer settings", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            (Application.Current as App).ApplySettings();
            // This runs whether or not the save succeeded. The re-snapshot makes the current
            // controls the new baseline, so Apply stays disabled until the next edit.
            GetPageValuesFront();

            btnApplyFront.IsEnabled = false;
        }

        /// <summary>
        /// Mirror of btnApplyFront_Click for the back side, using bErrMsgB, SDFILENAME_BACK_KEY and
        /// m_Devmode.BackSilverDye.
        /// </summary>
        void btnApplyBack_Click(object sender, RoutedEventArgs e)
        {
            string strConfig = "";
            string sErr = "";
            SilverDye pSDB;
            pSDB = new SilverDye();
            if (chkBitmapSilverBack.IsChecked == true && strBitmapFileName == "")
            {
                MessageBox.Show("Please select the 1bpp/24bpp bitmap file for Silver Bitmap", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                bErrMsgB = true;
                return;
            }
            this.SetBitmapImagePath((Application.Current as App).PrinterFullname, false, strBitmapFileName);

            pSDB.Enable = chkPrintSilverBack.IsChecked == true ? true : false;
            pSDB.ImageExtraction = chkFullcardBack.IsChecked == true ? true : false;
            pSDB.EnableBitmap = chkBitmapSilverBack.IsChecked == true ? true : false;
            pSilverDyeB = pSDB;
            (Application.Current.MainWindow as MainWindow).m_Devmode.BackSilverDye = pSDB;

            if (sliderIntensityBack.Value < oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min ||
                sliderIntensityBack.Value > oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max)
            {
                MessageBox.Show(string.Format("Please enter intensity value between {0} to {1}",
                                              oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.min,
                                              oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.max),
                                              (Application.Current as App).PrinterName,
                                              MessageBoxButton.OK, MessageBoxImage.Error);

                return;
            }

            else
            {
                oConfig.imagingParam.userPowerAdjustments.whiteMonoResin.val = (int)sliderIntensityBack.Value;
            }


            ConfigXMLWriter cfgXmlwrtr = new ConfigXMLWriter(false);
            cfgXmlwrtr.ComposeSetConfigXML(oConfig, ConfigXMLWriter.ConfigType.SC_imaging_parameters, ref strConfig, ref sErr);

            JaguarInvoke.OutputDebugString(strConfig);

            if (JaguarInvoke.SetXML((Application.Current as App).PrinterName, "Set Config", strConfig, strConfig.Length) == 1)
            {
                DevModeParser devParser = new DevModeParser();
                string path = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\"
                             + (Application.Current as App).PrinterFullname + "_"
                             + (Application.Current as App).PrinterSerialNo + "_"
                             + (Application.Current as App).PrinterIPAddress + ".xml";

                if (devParser.SaveDevmodeXML(path, ref (Application.Current.MainWindow as MainWindow).m_Devmode))
                {
                    MessageBox.Show("Printer settings have been saved successfully", (Application.Current as App).PrinterName,
                                                                                    MessageBoxButton.OK,
                                                                                    MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Failed to save printer settings", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                MessageBox.Show("Failed to save printer settings", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            (Application.Current as App).ApplySettings();
            GetPageValuesBack();

            btnApplyBack.IsEnabled = false;
        }

        //Front
        private void UpdateControlsF()
        {
            // enable/disable printer panel and its children
            if (chkPrintSilverFront.IsChecked == false)
            {
                // Turning silver printing off clears and disables every dependent control, removes
                // the area rectangle and disables the card view. It then returns before the
                // preview refresh at the end.
                chkFullcardFront.IsChecked = false;
                chkFullcardFront.IsEnabled = false;
                chkBitmapSilverFront.IsChecked = false;
                chkBitmapSilverFront.IsEnabled = false;
                txtBitmapFilePath.Text = "";
                txtBitmapFilePath.IsEnabled = false;
                btnBitmapBrowseFront.IsEnabled = false;
                sliderIntensityFront.IsEnabled = false;
                IntensityFront.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                return;
            }
            else
            {

                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
                // Full card and bitmap exclude each other. A checked full card forces the bitmap
                // option off and clears its path.
                chkFullcardFront.IsEnabled = true;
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
                    if (chkBitmapSilverFront.IsChecked == true)
                    {
                        chkBitmapSilverFront.IsEnabled = true;
                        chkFullcardFront.IsEnabled = true;
                        txtBitmapFilePath.IsEnabled = true;
                        // Re-checking bitmap puts the stored path back into the text box. The
                        // resulting TextChanged event updates the Apply button.
                        txtBitmapFilePath.Text = this.strBitmapFileName;
                        btnBitmapBrowseFront.IsEnabled = true;


                    }
                    else
                    {
                        chkBitmapSilverFront.IsEnabled = true;
                        // Unchecking bitmap forgets the stored path, so checking it again requires
                        // a new browse before Apply is accepted.
                        strBitmapFileName = "";
                        txtBitmapFilePath.Text = "";
                        txtBitmapFilePath.IsEnabled = false;
                        btnBitmapBrowseFront.IsEnabled = false;
                    }

                }
            }
            
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
            // Reached only when silver printing is on. The intensity sliders are re-enabled here
            // for both the full card and the bitmap branches.
            sliderIntensityFront.IsEnabled = true;
            IntensityFront.IsEnabled = true;
            // ShowPreview overwrites pSilverDyeF's bitmap and full card flags from the checkboxes
            // before handing it to the card view.
            ShowPreview(pSilverDyeF);
        }

        //Back
        private void UpdateControlsB()
        {
            // enable/disable printer panel and its children
            if (chkPrintSilverBack.IsChecked == false)
            {
                // Same rules as UpdateControlsF, applied to the back controls and pSilverDyeB.
                chkFullcardBack.IsChecked = false;
                chkFullcardBack.IsEnabled = false;
                chkBitmapSilverBack.IsChecked = false;
                chkBitmapSilverBack.IsEnabled = false;
                txtBitmapFilePathBack.Text = "";
                txtBitmapFilePathBack.IsEnabled = false;
                btnBitmapBrowseBack.IsEnabled = false;
                sliderIntensityBack.IsEnabled = false;
                IntensityBack.IsEnabled = false;

                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                return;
            }
            else
            {
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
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
                        txtBitmapFilePathBack.Text = this.strBitmapFileName;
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

            }
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;

            sliderIntensityBack.IsEnabled = true;
            IntensityBack.IsEnabled = true;
            // Reached only when back silver printing is on. The preview gets pSilverDyeB after
            // ShowPreview refreshes its flags.
            ShowPreview(pSilverDyeB);
        }

        /// <summary>
        /// The dialog lists .bmp and .jpg files. The image is decoded with PreservePixelFormat so
        /// that Format reports the file's own bit depth instead of a converted one.
        /// </summary>
        void btnBitmapBrowseFront_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            fileDialog.RestoreDirectory = true;

            if (fileDialog.ShowDialog() == true)
            {
                System.Windows.Media.Imaging.BitmapImage selectedBitmap  = new System.Windows.Media.Imaging.BitmapImage();
                selectedBitmap.BeginInit();
                selectedBitmap.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat;
                try
                {
                    selectedBitmap.UriSource = new Uri(fileDialog.FileName);
                    // EndInit loads the image, and any failure to open or decode it lands in the
                    // catch block. Both failure paths clear strBitmapFileName but leave the text
                    // box as it was.
                    selectedBitmap.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    MessageBox.Show("The bitmap file must be a 1bpp/24bpp.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // Only 1 or 24 bits per pixel is accepted. For example, a 32-bit BMP is rejected,
                // while a 24-bit JPEG is accepted.
                if (!(selectedBitmap.Format.BitsPerPixel == 1 || selectedBitmap.Format.BitsPerPixel == 24))
                {
                    strBitmapFileName = "";
                    MessageBox.Show("The bitmap file must be a 1bpp/24bpp.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    strBitmapFileName = fileDialog.FileName;
                    // Setting the text raises TextChanged, which updates the Apply button.
                    txtBitmapFilePath.Text = strBitmapFileName;
                    ShowPreview(pSilverDyeF);
                }

            }
        }

        /// <summary>
        /// Same selection and bit-depth rule as btnBitmapBrowseFront_Click, filling the back text
        /// box and previewing pSilverDyeB.
        /// </summary>
        void btnBitmapBrowseBack_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            fileDialog.RestoreDirectory = true;

            if (fileDialog.ShowDialog() == true)
            {
                System.Windows.Media.Imaging.BitmapImage selectedBitmap = new System.Windows.Media.Imaging.BitmapImage();
                selectedBitmap.BeginInit();
                selectedBitmap.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat;
                try
                {
                    selectedBitmap.UriSource = new Uri(fileDialog.FileName);
                    selectedBitmap.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    MessageBox.Show("The bitmap file must be a 1bpp/24bpp.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (!(selectedBitmap.Format.BitsPerPixel == 1 || selectedBitmap.Format.BitsPerPixel == 24))
                {
                    strBitmapFileName = "";
                    MessageBox.Show("The bitmap file must be a 1bpp/24bpp.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    strBitmapFileName = fileDialog.FileName;
                    txtBitmapFilePathBack.Text = strBitmapFileName;
                    ShowPreview(pSilverDyeB);
                }

            }
        }

        /// <summary>
        /// Resets the front controls to silver printing on, full card and bitmap off and intensity
        /// 100, then previews those values. Nothing is saved until Apply. Setting IsChecked in code
        /// does not raise Click, so UpdateControlsF does not run, and the enabled states and card
        /// view are set here directly.
        /// </summary>
        void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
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
            // If the configured range excludes 100, the slider coerces the value into it. The
            // slider's ValueChanged handler then updates the Apply button.
            sliderIntensityFront.Value = 100;
            SilverDye defaultData = new SilverDye();
            defaultData.Enable = Convert.ToBoolean(chkPrintSilverFront.IsChecked);
            defaultData.ImageExtraction = Convert.ToBoolean(chkFullcardFront.IsChecked);
            defaultData.EnableBitmap = Convert.ToBoolean(chkBitmapSilverFront.IsChecked);
            // The value is read back from the slider, so a coerced value is the one put into the
            // preview data.
            defaultData.Intensity = Convert.ToInt32(sliderIntensityFront.Value.ToString());

            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            ShowPreview(defaultData);
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// Mirror of btnRestoreDefaultsFront_Click for the back controls.
        /// </summary>
        void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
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
            sliderIntensityBack.Value = 100;
            SilverDye defaultData = new SilverDye();
            defaultData.Enable = Convert.ToBoolean(chkPrintSilverBack.IsChecked);
            defaultData.ImageExtraction = Convert.ToBoolean(chkFullcardBack.IsChecked);
            defaultData.EnableBitmap = Convert.ToBoolean(chkBitmapSilverBack.IsChecked);
            defaultData.Intensity = Convert.ToInt32(sliderIntensityBack.Value.ToString());

            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            ShowPreview(defaultData);
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Reads one side's silver bitmap path from the printer's TELVOTIX_SETTING key under HKLM.
        /// Returns false only when the key is missing. In that case, and when the value is missing,
        /// Filepath keeps its incoming value.
        /// </summary>
        public bool GetBitmapImagePath(string PrinterName, bool bFront, ref string Filepath)
        {

            Dictionary<string, object> valuePair;

            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Print\\Printers\\" + PrinterName + "\\" + "TELVOTIX_SETTING"))
            {

                if (key == null)
                    return false;

                // All value names and values are copied into a dictionary while the key is still
                // open. Reading the chosen value afterwards does not need the key.
                valuePair = key.GetValueNames().ToDictionary(name => name, key.GetValue);
            }

            object filePath;

            if (bFront)
                valuePair.TryGetValue(SDFILENAME_FRONT_KEY, out filePath);
            else
                valuePair.TryGetValue(SDFILENAME_BACK_KEY, out filePath);

            // TryGetValue leaves filePath null when the name is absent. A non-string registry
            // value would make the cast throw.
            if (filePath != null)
                Filepath = (string)filePath;

            return true;
        }

        /// <summary>
        /// Writes the side's path through JaguarInvoke.SetOverlayImagePath under the value name
        /// that GetBitmapImagePath reads. It returns true whatever that call does.
        /// </summary>
        public bool SetBitmapImagePath(string PrinterName, bool bFront, string Filepath)
        {
            if (bFront)
                JaguarInvoke.SetOverlayImagePath(PrinterName, SDFILENAME_FRONT_KEY, Filepath);
            else
                JaguarInvoke.SetOverlayImagePath(PrinterName, SDFILENAME_BACK_KEY, Filepath);

            return true;
        }

        /// <summary>
        /// Changes the object passed in, setting its bitmap and full card flags from the checkboxes
        /// of the side picked by nSelectedTabIndex, then gives it to the card view as the silver
        /// settings to draw.
        /// </summary>
        private void ShowPreview(SilverDye silver)
        {
            if (nSelectedTabIndex == 0)
            {
                silver.EnableBitmap = Convert.ToBoolean(chkBitmapSilverFront.IsChecked); // Front silver bitmap
                silver.ImageExtraction = Convert.ToBoolean(chkFullcardFront.IsChecked);
            }
            else
            {
                silver.EnableBitmap = Convert.ToBoolean(chkBitmapSilverBack.IsChecked); // Back silver bitmap
                silver.ImageExtraction = Convert.ToBoolean(chkFullcardBack.IsChecked);
            }

            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetSilverDyeSettings = silver;
        }

      #endregion //New

        #endregion // Private Methods

        #region

        #region CheckBoxEvents

        /// <summary>
        /// UpdateControls runs first so that any checkbox states it forces are what the Apply
        /// comparison sees.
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
        /// The flag is stored on pSilverDyeF before UpdateControlsF, which may uncheck the box
        /// again when full card is on.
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
        #endregion

        #region TextChanged
        /// <summary>
        /// This also fires when UpdateControls or a browse sets the text in code. During ShowPage
        /// the bShowPage flag stops it from changing the Apply button.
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

        
        /// <summary>
        /// The Source check skips SelectionChanged events bubbling up from other selector controls
        /// inside the tabs.
        /// </summary>
        void tabSilver_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source.GetType() == typeof(TabControl))
            {
                (((e.OriginalSource as TabControl).SelectedItem) as TabItem).Focus();
                this.nSelectedTabIndex = tabSilver.SelectedIndex;
                // A side whose Apply was just refused is not reloaded, so the user's edits stay on
                // screen to be fixed.
                if (nSelectedTabIndex == 0)
                {
                   if (!this.bErrMsgF )
                   {
                       pSilverDyeF = (Application.Current.MainWindow as MainWindow).m_Devmode.FrontSilverDye;
                       this.ShowPageFront();
                   }
                }
                else
                {
                    if (!this.bErrMsgB )
                    {
                        pSilverDyeB = (Application.Current.MainWindow as MainWindow).m_Devmode.BackSilverDye;
                        this.ShowPageBack();
                    } 
                }
            }
        }
        

        #region Sliders

        /// <summary>
        /// The two front sliders mirror each other. A slider raises ValueChanged only when its
        /// value actually changes, so the mutual updates stop after one round.
        /// </summary>
        private void sliderIntensityFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double val = (sender as Slider).Value;
            IntensityFront.Value = val;
            UpdateApplyBtnStatusFront();
        }

        private void IntensityFront_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double val = (sender as Slider).Value;
            sliderIntensityFront.Value = val;
        }
        #endregion
        #endregion



        #region new

        /// <summary>
        /// Called before leaving a tab. If Apply is enabled, it asks whether to apply. OK runs the
        /// Apply handler, and Cancel reloads everything through Fill_SilverDye. It returns false
        /// only when OK was chosen and Apply was refused for a missing bitmap.
        /// </summary>
        public bool NotifyChanges(int nIndex)
        {
            bool bAnswer = true;
            // Both error flags are cleared first, so a refusal from an earlier tab change does not
            // block this one.
            bErrMsgF = false;
            bErrMsgB = false;

            if (nIndex == 0)
            {
                if (this.btnApplyFront.IsEnabled == true)
                {
                    this.txtBitmapFilePath.Focus();
                    this.IntensityFront.Focus();
                    if (MessageBox.Show("Do you want to apply the changes?", (Application.Current as App).PrinterName,
                                       MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        // The handler does not use its event arguments, so null is passed.
                        btnApplyFront_Click(this, null);
                        if (bErrMsgF == true)
                            bAnswer = false;
                    }

                    else // Cancel: the changes are discarded
                    {
                        btnApplyFront.IsEnabled = false;
                        // Fill_SilverDye reloads both sides and resets both Apply buttons. This
                        // also drops any unapplied edits on the other side.
                        this.Fill_SilverDye();


                    }


                }

            }
            else // Back SilverDyeData 
            {
                if (this.btnApplyBack.IsEnabled == true)
                {
                    this.txtBitmapFilePathBack.Focus();
                    this.IntensityBack.Focus();
                    if (MessageBox.Show("Do you want to apply the changes?", (Application.Current as App).PrinterName,
                                      MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        // Back-side counterpart of the front apply call above. bErrMsgB tells
                        // whether the apply was refused.
                        btnApplyBack_Click(this, null);
                        if (bErrMsgB == true)
                            bAnswer = false;
                    }
                    else // Cancel: the changes are discarded
                    {
                        btnApplyBack.IsEnabled = false;
                        this.Fill_SilverDye();


                    }

                }

            }

            return bAnswer;

        }




        /// <summary>
        /// The sender is the tab items' collection view, and CurrentItem is the tab being left. The
        /// switch is cancelled only when that side's Apply was refused for a missing bitmap.
        /// </summary>
        void Items_CurrentChanging(object sender, CurrentChangingEventArgs e)
        {
            TabItem taCurrent = ((ICollectionView)sender).CurrentItem as TabItem;
            if (taCurrent == null)
                return;

            // The front tab is recognised by its exact header text "FRONT". Any other header is
            // treated as the back tab.
            if (taCurrent.Header.ToString() == "FRONT")
            {
                this.NotifyChanges(0);
                if (this.bErrMsgF == true)
                {
                    e.Cancel = true;
                    tabSilver.SelectedItem = taCurrent;
                    // Focusing is queued on the dispatcher so it runs after the current selection
                    // change has finished, rather than inside it.
                    Dispatcher.BeginInvoke(new Action(delegate
                    {
                        (tabSilver.Items[0] as TabItem).Focus();
                        this.UpdateLayout();

                    }));
                }
            }
            else // Back SilverDyeData
            {
                // Same handling for the back tab, checked through bErrMsgB.
                this.NotifyChanges(1);
                if (this.bErrMsgB == true)
                {
                    e.Cancel = true;
                    tabSilver.SelectedItem = taCurrent;
                    Dispatcher.BeginInvoke(new Action(delegate
                    {
                        (tabSilver.Items[1] as TabItem).Focus();
                        this.UpdateLayout();

                    }));
                }
            }


        }

        //Fullcard event
        private void chkFullcardFront_Click(object sender, RoutedEventArgs e)
        {
            // Stores the full card state on pSilverDyeF before UpdateControlsF applies the rule
            // that full card and bitmap exclude each other.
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
        //Fullcard event
        private void chkFullcardBack_Click(object sender, RoutedEventArgs e)
        {
            // Back counterpart of chkFullcardFront_Click, using pSilverDyeB and UpdateControlsB.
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
        /// Back counterpart of the front slider pair. Only the handler for the first back slider
        /// updates the Apply button.
        /// </summary>
        private void sliderIntensityBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double val = (sender as Slider).Value;
            IntensityBack.Value = val;
            UpdateApplyBtnStatusBack();
        }

        private void IntensityBack_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Copies the second back slider's value into sliderIntensityBack. Its own handler then
            // refreshes the Apply button state.
            double val = (sender as Slider).Value;
            sliderIntensityBack.Value = val;
        }
        #endregion //New

    }
}
