/*
 * Edits the front and back pearlescent print settings for a card printer on a two-tab page,
 * previews them on the main window's card view, and saves them to a device-mode XML file and a
 * per-printer stored bitmap path. Fill_Pearlescent loads both sides from the main window's
 * m_Devmode and enables tabs according to the configured side option; ShowPageFront or
 * ShowPageBack then copies one side into its checkboxes, applies the control dependencies and
 * takes a snapshot of the controls. Each later edit is compared with that snapshot to decide
 * whether Apply is enabled. Leaving a tab with unapplied changes triggers a prompt, and a failed
 * apply cancels the tab switch. Both sides share one bitmap file name field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using ImageQuality.Communication;
using XMLParser;
using ImageQuality.Properties;
using System.Windows;

namespace ImageQuality.Pages
{
    /// <summary>
    /// Interaction logic for Pearlescent.xaml
    /// </summary>
    public partial class Pearlescent : Page
    {
        /// <summary>
        /// Value names under which each side's bitmap path is stored. GetBitmapImagePath reads
        /// these names and SetBitmapImagePath writes them, so the two methods must keep using the
        /// same pair.
        /// </summary>
        private const string PSFILENAME_FRONT_KEY = "PearlscentFileNameFront";
        private const string PSFILENAME_BACK_KEY = "PearlscentFileNameBack";
        
        #region Variables

        DevModeParser devParser;
        /// <summary>
        /// Working settings for each side. They are loaded from m_Devmode, updated by the checkbox
        /// handlers and ShowPreview, and replaced by a freshly built object on apply.
        /// </summary>
        public XMLParser.Pearlscent pPearlscentF, pPearlscentB;
        /// <summary>
        /// One bitmap path shared by both tabs. ShowPage loads it from the stored setting, browsing
        /// sets it, turning the bitmap option off clears it, and whichever side is applied writes
        /// it.
        /// </summary>
        public string strBitmapFileName = "";
        /// <summary>
        /// The tab that is currently selected, with 0 for the front and anything else for the back.
        /// ShowPreview reads it to decide which side's checkboxes fill the preview, whichever panel
        /// object is passed.
        /// </summary>
        public int nSelectedTabIndex;
        /// <summary>
        /// Snapshots of each side's controls, taken after a page is shown or applied. The
        /// UpdateApplyBtnStatus methods compare the live controls against these.
        /// </summary>
        private PearlescentControls PageControlFront;
        private PearlescentControls PageControlBack;
        /// <summary>
        /// Set once a side has been shown. Until then its UpdateApplyBtnStatus method does nothing,
        /// so events raised while the page is first loading cannot enable Apply.
        /// </summary>
        private bool bShowPageFront = false;
        private bool bShowPageBack = false;
        int m_nCardRatio = 0;
        /// <summary>
        /// Set when an apply is refused because the bitmap option is on but no file is chosen.
        /// NotifyChanges clears them, and the tab handlers read them to keep the user on the
        /// failing tab.
        /// </summary>
        private bool bErrMsgF, bErrMsgB;
        /// <summary>
        /// True only while Items_CurrentChanging runs. It tells NotifyChanges not to reload the
        /// page through Fill_Pearlescent in the middle of a tab switch.
        /// </summary>
        public bool bTabChange;

        #endregion

        #region Constructor

        public Pearlescent()
        {

            // The controls must exist before the snapshots below read them.
            InitializeComponent();

            devParser = new DevModeParser();
            // The card ratio is read from the main window, so this page must be created while that
            // window is Application.Current.MainWindow.
            m_nCardRatio = (Application.Current.MainWindow as MainWindow).CardRatio;

            // Takes the first snapshots from the controls' initial values. Apply starts disabled
            // because nothing has been edited yet.
            GetPageValuesFront();
            GetPageValuesBack();

            btnApplyFront.IsEnabled = false;
            btnApplyBack.IsEnabled = false;

            // CurrentChanging fires before the selected tab moves, which lets
            // Items_CurrentChanging prompt the user and cancel the switch.
            tabPearlescent.Items.CurrentChanging += new System.ComponentModel.CurrentChangingEventHandler(Items_CurrentChanging);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Copies the front controls into PageControlFront, which becomes the baseline for
        /// UpdateApplyBtnStatusFront. A null IsChecked is stored as false.
        /// </summary>
        public void GetPageValuesFront()
        {
            PageControlFront.PrintPearlescentPanel = (chkPrintPearlescentFront.IsChecked == true) ? true : false; ;
            PageControlFront.BitmapOn = (chkBitmapPearlescentFront.IsChecked == true) ? true : false;
            PageControlFront.BitmapPath = txtBitmapFilePath.Text;
            PageControlFront.Rotate180 = (chkRotate180Front.IsChecked == true) ? true : false;
            PageControlFront.Invert = (chkInvertFront.IsChecked == true) ? true : false;
        }

        /// <summary>
        /// Copies the back controls into PageControlBack, which becomes the baseline for
        /// UpdateApplyBtnStatusBack.
        /// </summary>
        public void GetPageValuesBack()
        {
            PageControlBack.PrintPearlescentPanel = (chkPrintPearlescentBack.IsChecked == true) ? true : false; ;
            PageControlBack.BitmapOn = (chkBitmapPearlescentBack.IsChecked == true) ? true : false;
            PageControlBack.BitmapPath = txtBitmapFilePathBack.Text;
            PageControlBack.Rotate180 = (chkRotate180Back.IsChecked == true) ? true : false;
            PageControlBack.Invert = (chkInvertBack.IsChecked == true) ? true : false;
        }

        /// <summary>
        /// Enables Apply when any of the five front values differs from the snapshot. For example,
        /// if the snapshot has Invert false, ticking Invert enables the button and unticking it
        /// disables the button again.
        /// </summary>
        public void UpdateApplyBtnStatusFront()
        {
            bool bChanged = false;

            if (!bShowPageFront) return;

            if (PageControlFront.PrintPearlescentPanel != (chkPrintPearlescentFront.IsChecked == true))
                bChanged = true;
            if (PageControlFront.BitmapOn != (chkBitmapPearlescentFront.IsChecked == true))
                bChanged = true;
            if (PageControlFront.BitmapPath != txtBitmapFilePath.Text)
                bChanged = true;
            if (PageControlFront.Rotate180 != (chkRotate180Front.IsChecked == true))
                bChanged = true;
            if (PageControlFront.Invert != (chkInvertFront.IsChecked == true))
                bChanged = true;

            btnApplyFront.IsEnabled = bChanged;
        }

        /// <summary>
        /// The back-side counterpart of UpdateApplyBtnStatusFront, comparing the back controls
        /// against PageControlBack.
        /// </summary>
        public void UpdateApplyBtnStatusBack()
        {
            bool bChanged = false;

            if (!bShowPageBack) return;

            if (PageControlBack.PrintPearlescentPanel != (chkPrintPearlescentBack.IsChecked == true))
                bChanged = true;
            if (PageControlBack.BitmapOn != (chkBitmapPearlescentBack.IsChecked == true))
                bChanged = true;
            if (PageControlBack.BitmapPath != txtBitmapFilePathBack.Text)
                bChanged = true;
            if (PageControlBack.Rotate180 != (chkRotate180Back.IsChecked == true))
                bChanged = true;
            if (PageControlBack.Invert != (chkInvertBack.IsChecked == true))
                bChanged = true;

            btnApplyBack.IsEnabled = bChanged;
        }

        /// <summary>
        /// Reloads both sides from the main window's device mode and chooses which tabs can be
        /// used. It shows the first usable side, which resets that side's controls and snapshot.
        /// </summary>
        public void Fill_Pearlescent()
        {

            pPearlscentF = new XMLParser.Pearlscent(); 
            pPearlscentB = new XMLParser.Pearlscent(); 

            // These assignments replace the objects created just above, so the page works on what
            // m_Devmode holds.
            pPearlscentF = (Application.Current.MainWindow as MainWindow).m_Devmode.FrontPearlscent;
            pPearlscentB = (Application.Current.MainWindow as MainWindow).m_Devmode.BackPearlscent;
             (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
             (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            // The code assumes the tab control has the front tab at index 0 and the back tab at
            // index 1.
            TabItem tabitemFront = tabPearlescent.Items[0] as TabItem;
            TabItem tabitemBack = tabPearlescent.Items[1] as TabItem;

           switch ((Application.Current.MainWindow as MainWindow).PearlescentPanel)
            {
                // With both sides disabled, no page is shown. The show flags keep their current
                // values, and Apply stays as it was.
                case XMLParser.OptimizationSide.Both_Side_Disable:
                    tabitemFront.IsEnabled = false;
                    tabitemBack.IsEnabled = false;
                    break;
                case XMLParser.OptimizationSide.Front_Side_Only:
                    tabitemFront.IsEnabled = true;
                    tabitemBack.IsEnabled = false;
                    tabPearlescent.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                case XMLParser.OptimizationSide.Back_Side_Only:
                    tabitemFront.IsEnabled = false;
                    tabitemBack.IsEnabled = true;
                    tabPearlescent.SelectedIndex = 1;
                    ShowPageBack();
                    break;
                case XMLParser.OptimizationSide.Front_Back_Side_Both:
                    tabitemFront.IsEnabled = true; ;
                    tabitemBack.IsEnabled = true;
                    tabPearlescent.SelectedIndex = 0;
                    ShowPageFront();
                    break;
            }
        }

        #endregion

        #region UI Events

        /// <summary>
        /// Lets the user pick a front bitmap. The file is accepted only if it decodes and has 1 or
        /// 24 bits per pixel, so an 8-bit or 32-bit image is rejected with the same message as an
        /// unreadable file.
        /// </summary>
        private void btnBitmapBrowseFront_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                BitmapImage bimg = new BitmapImage();
                bimg.BeginInit();
                // PreservePixelFormat keeps the file's own pixel format, so the BitsPerPixel check
                // below tests the file itself and not a converted format.
                bimg.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                try
                {
                    bimg.UriSource = new Uri(dlg.FileName);
                    // EndInit decodes the image and throws if the file cannot be read as an image,
                    // which lands in the catch block.
                    bimg.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    MessageBox.Show(ImageQuality.Properties.Resources.IDS_MSG_VALID_BITMAP, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (bimg.Format.BitsPerPixel != 1 &&
                    bimg.Format.BitsPerPixel != 24)
                {
                    strBitmapFileName = "";
                    MessageBox.Show(ImageQuality.Properties.Resources.IDS_MSG_VALID_BITMAP, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                       
                strBitmapFileName = dlg.FileName;
                // Setting the text raises TextChanged, which updates the Apply button. Note that
                // the preview is refreshed with the front settings.
                txtBitmapFilePath.Text = strBitmapFileName;
                ShowPreview(pPearlscentF);
            }
        }

        /// <summary>
        /// The back-side counterpart of the front browse handler. It has the same 1 or 24
        /// bits-per-pixel rule and writes the back path box.
        /// </summary>
        private void btnBitmapBrowseBack_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                BitmapImage bimg = new BitmapImage();
                bimg.BeginInit();
                bimg.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                try
                {
                    bimg.UriSource = new Uri(dlg.FileName);
                    bimg.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    MessageBox.Show(ImageQuality.Properties.Resources.IDS_MSG_VALID_BITMAP, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (bimg.Format.BitsPerPixel != 1 &&
                    bimg.Format.BitsPerPixel != 24)
                {
                    strBitmapFileName = "";
                    MessageBox.Show(ImageQuality.Properties.Resources.IDS_MSG_VALID_BITMAP, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                strBitmapFileName = dlg.FileName;
                txtBitmapFilePathBack.Text = strBitmapFileName;
                ShowPreview(pPearlscentB);
            }
        }

        /// <summary>
        /// Saves the front side. It validates the bitmap choice, stores the path, builds new
        /// settings from the checkboxes, writes the device-mode XML and reports the result. It then
        /// calls ApplySettings and snapshots the controls so Apply turns off.
        /// </summary>
        private void btnApplyFront_Click(object sender, RoutedEventArgs e)
        {
            XMLParser.Pearlscent PSPanel = new XMLParser.Pearlscent();

            if (chkBitmapPearlescentFront.IsChecked == true)
            {
                // The check uses the shared strBitmapFileName, not the text box. bErrMsgF lets
                // NotifyChanges and the tab handler know that the apply was refused.
                if (strBitmapFileName == "")
                {
                    MessageBox.Show(ImageQuality.Properties.Resources.IDS_MSG_VALID_BITMAP_PEARLESCENT, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    bErrMsgF = true;
                    return;
                }
            }
            // The path is stored even when the bitmap option is off, in which case it is the empty
            // string left by UpdateControlsF.
            SetBitmapImagePath((Application.Current as App).PrinterFullname, true, strBitmapFileName);

            // The saved settings hold only the four flags. The bitmap path travels separately
            // through SetBitmapImagePath.
            PSPanel.Enable = Convert.ToBoolean(chkPrintPearlescentFront.IsChecked);
            PSPanel.EnableBitmap = Convert.ToBoolean(chkBitmapPearlescentFront.IsChecked);
            PSPanel.Rotate180 = Convert.ToBoolean(chkRotate180Front.IsChecked);
            PSPanel.Invert = Convert.ToBoolean(chkInvertFront.IsChecked);
            pPearlscentF = PSPanel;
            (Application.Current.MainWindow as MainWindow).m_Devmode.FrontPearlscent = PSPanel;

            DevModeParser devParser = new DevModeParser();
            // The file name joins the printer's full name, serial number and IP address with
            // underscores. For example, A, B and C give A_B_C.xml in the Config folder under
            // ALLUSERSPROFILE.
            string path = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") +
                "\\ZC Printer Drivers\\Config\\" + (Application.Current as App).PrinterFullname +
                "_" + (Application.Current as App).PrinterSerialNo +
                "_" + (Application.Current as App).PrinterIPAddress + ".xml";

            // ApplySettings below runs whether or not the save succeeded.
            bool bRes = devParser.SaveDevmodeXML(path, ref (Application.Current.MainWindow as MainWindow).m_Devmode);
            if (bRes)
                MessageBox.Show(ImageQuality.Properties.Resources.IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            else
                MessageBox.Show(ImageQuality.Properties.Resources.IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            (Application.Current as App).ApplySettings();

            // Re-snapshots the controls so that the applied state becomes the new baseline for
            // change detection.
            GetPageValuesFront();

            btnApplyFront.IsEnabled = false;

        }

        /// <summary>
        /// The back-side counterpart of btnApplyFront_Click. It writes the back key, sets
        /// BackPearlscent and sets bErrMsgB on a missing bitmap.
        /// </summary>
        private void btnApplyBack_Click(object sender, RoutedEventArgs e)
        {
            XMLParser.Pearlscent PSPanel = new XMLParser.Pearlscent();

            if (chkBitmapPearlescentBack.IsChecked == true)
            {
                if (strBitmapFileName == "")
                {
                    MessageBox.Show(ImageQuality.Properties.Resources.IDS_MSG_VALID_BITMAP_PEARLESCENT, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                    bErrMsgB = true;
                    return;
                }
            }
            SetBitmapImagePath((Application.Current as App).PrinterFullname, false, strBitmapFileName);

            PSPanel.Enable = Convert.ToBoolean(chkPrintPearlescentBack.IsChecked);
            PSPanel.EnableBitmap = Convert.ToBoolean(chkBitmapPearlescentBack.IsChecked);
            PSPanel.Rotate180 = Convert.ToBoolean(chkRotate180Back.IsChecked);
            PSPanel.Invert = Convert.ToBoolean(chkInvertBack.IsChecked);
            pPearlscentB = PSPanel;
            (Application.Current.MainWindow as MainWindow).m_Devmode.BackPearlscent = PSPanel;

            DevModeParser devParser = new DevModeParser();
            string path = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") +
                "\\ZC Printer Drivers\\Config\\" + (Application.Current as App).PrinterFullname +
                "_" + (Application.Current as App).PrinterSerialNo +
                "_" + (Application.Current as App).PrinterIPAddress + ".xml";

            bool bRes = devParser.SaveDevmodeXML(path, ref (Application.Current.MainWindow as MainWindow).m_Devmode);
            if (bRes)
                MessageBox.Show(ImageQuality.Properties.Resources.IDS_MSG_PRINTER_SETTINGS_SAVE_SUCCESS, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
            else
                MessageBox.Show(ImageQuality.Properties.Resources.IDS_MSG_PRINTER_SETTINGS_SAVE_FAILED, (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            (Application.Current as App).ApplySettings();

            GetPageValuesBack();


            btnApplyBack.IsEnabled = false;
        }

        /// <summary>
        /// Resets the front controls to their defaults: print on, bitmap off, and rotate and invert
        /// off and disabled. It clears the shared path and previews the result. Nothing is saved;
        /// Apply turns on only if the defaults differ from the snapshot.
        /// </summary>
        private void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
        {
            chkPrintPearlescentFront.IsChecked = true;
            chkPrintPearlescentFront.IsEnabled = true;
            chkBitmapPearlescentFront.IsChecked = false;
            chkBitmapPearlescentFront.IsEnabled = true;

            txtBitmapFilePath.Text = "";
            strBitmapFileName = "";
            txtBitmapFilePath.IsEnabled = false;
            btnBitmapBrowseFront.IsEnabled = false;

            chkRotate180Front.IsChecked = false;
            chkRotate180Front.IsEnabled = false;
            chkInvertFront.IsChecked = false;
            chkInvertFront.IsEnabled = false;
            // The preview gets a new settings object, so pPearlscentF and m_Devmode keep their
            // values until Apply.
            XMLParser.Pearlscent pPanel = new XMLParser.Pearlscent();
            pPanel.Enable = Convert.ToBoolean(chkPrintPearlescentFront.IsChecked);
            pPanel.EnableBitmap = Convert.ToBoolean(chkBitmapPearlescentFront.IsChecked);
            pPanel.Rotate180 = Convert.ToBoolean(chkRotate180Front.IsChecked);
            pPanel.Invert = Convert.ToBoolean(chkInvertFront.IsChecked);

            ShowPreview(pPanel);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// The back-side counterpart of the front restore. Note that it also enables the same card
        /// view control.
        /// </summary>
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            chkPrintPearlescentBack.IsChecked = true;
            chkPrintPearlescentBack.IsEnabled = true;
            chkBitmapPearlescentBack.IsChecked = false;
            chkBitmapPearlescentBack.IsEnabled = true;

            txtBitmapFilePathBack.Text = "";
            strBitmapFileName = "";
            txtBitmapFilePathBack.IsEnabled = false;
            btnBitmapBrowseBack.IsEnabled = false;

            chkRotate180Back.IsChecked = false;
            chkRotate180Back.IsEnabled = false;
            chkInvertBack.IsChecked = false;
            chkInvertBack.IsEnabled = false;

            XMLParser.Pearlscent pPanel = new XMLParser.Pearlscent();
            pPanel.Enable = Convert.ToBoolean(chkPrintPearlescentBack.IsChecked);
            pPanel.EnableBitmap = Convert.ToBoolean(chkBitmapPearlescentBack.IsChecked);
            pPanel.Rotate180 = Convert.ToBoolean(chkRotate180Back.IsChecked);
            pPanel.Invert = Convert.ToBoolean(chkInvertBack.IsChecked);
            ShowPreview(pPanel);

            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            UpdateApplyBtnStatusBack();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shows the front side. It switches the card view and clears its canvas, then loads the
        /// checkboxes from pPearlscentF and the stored bitmap path. It then applies the control
        /// dependencies, takes the snapshot, and finally marks the side as shown.
        /// </summary>
        private void ShowPageFront()
        {
            (Application.Current.MainWindow as MainWindow).SetCardViewPage(true);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();

            chkPrintPearlescentFront.IsChecked = Convert.ToBoolean(pPearlscentF.Enable);
            chkBitmapPearlescentFront.IsChecked = Convert.ToBoolean(pPearlscentF.EnableBitmap);
            chkRotate180Front.IsChecked = Convert.ToBoolean(pPearlscentF.Rotate180);
            chkInvertFront.IsChecked = Convert.ToBoolean(pPearlscentF.Invert);
            // If no path is stored, strBitmapFileName keeps its current value, which may be a path
            // from the other side.
            GetBitmapImagePath((Application.Current as App).PrinterFullname, true, ref strBitmapFileName);
            UpdateControlsF();

            // The snapshot is taken after UpdateControlsF, so values it forces, such as unticking
            // bitmap when print is off, are part of the baseline and do not count as edits.
            GetPageValuesFront();

            bShowPageFront = true;
        }

        /// <summary>
        /// The back-side counterpart of ShowPageFront, using pPearlscentB and the back key.
        /// </summary>
        private void ShowPageBack()
        {
            (Application.Current.MainWindow as MainWindow).SetCardViewPage(false);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();

            chkPrintPearlescentBack.IsChecked = Convert.ToBoolean(pPearlscentB.Enable);
            chkBitmapPearlescentBack.IsChecked = Convert.ToBoolean(pPearlscentB.EnableBitmap);
            chkRotate180Back.IsChecked = Convert.ToBoolean(pPearlscentB.Rotate180);
            chkInvertBack.IsChecked = Convert.ToBoolean(pPearlscentB.Invert);
            GetBitmapImagePath((Application.Current as App).PrinterFullname, false, ref strBitmapFileName);
            UpdateControlsB();

            GetPageValuesBack();

            bShowPageBack = true;
        }

        /// <summary>
        /// Reads one side's bitmap path from the printer's TELVOTIX_SETTING key under HKLM. Returns
        /// false only when the key is missing. When the value is missing, Filepath keeps what it
        /// already held.
        /// </summary>
        public bool GetBitmapImagePath(string PrinterName, bool bFront, ref string Filepath)
        {
            // The values are copied into a dictionary so the key can be disposed before the
            // lookup. A value stored with a non-string type would throw at the cast below.
            Dictionary<string, object> telvotixValues;
            using (RegistryKey settingsKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Print\Printers\" + PrinterName + @"\TELVOTIX_SETTING"))
            {
                if (settingsKey == null) return false;

                telvotixValues = settingsKey.GetValueNames().ToDictionary(name => name, name => settingsKey.GetValue(name));
            }

            object value;
            if (bFront)
                telvotixValues.TryGetValue(PSFILENAME_FRONT_KEY, out value);
            else
                telvotixValues.TryGetValue(PSFILENAME_BACK_KEY, out value);
            if (value != null)
            {
                Filepath = (string)value;
            }

            return true;
        }

        /// <summary>
        /// Hands the path to JaguarInvoke under the side's value name. It returns true regardless
        /// of what that call does.
        /// </summary>
        public bool SetBitmapImagePath(string PrinterName, bool bFront, string Filepath)
        {
            if (bFront)
                JaguarInvoke.SetOverlayImagePath(PrinterName, PSFILENAME_FRONT_KEY, Filepath);
            else
                JaguarInvoke.SetOverlayImagePath(PrinterName, PSFILENAME_BACK_KEY, Filepath);
            return true;
        }

        /// <summary>
        /// Enforces the front control dependencies. When print is off, every option is cleared and
        /// disabled, the card view is disabled and no preview is sent. When print is on, the bitmap
        /// option decides whether the path, browse, rotate and invert controls are usable.
        /// </summary>
        private void UpdateControlsF()
        {
            if (chkPrintPearlescentFront.IsChecked == false)
            {
                chkBitmapPearlescentFront.IsChecked = false;
                chkBitmapPearlescentFront.IsEnabled = false;
                // Clearing the text raises TextChanged, so the Apply button is re-evaluated here
                // as well.
                txtBitmapFilePath.Text = "";
                txtBitmapFilePath.IsEnabled = false;
                btnBitmapBrowseFront.IsEnabled = false;
                chkRotate180Front.IsChecked = false;
                chkRotate180Front.IsEnabled = false;
                chkInvertFront.IsChecked = false;
                chkInvertFront.IsEnabled = false;

                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                return;
            }
            else
            {
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            }

            if (chkBitmapPearlescentFront.IsChecked == true)
            {
                chkBitmapPearlescentFront.IsEnabled = true;
                txtBitmapFilePath.IsEnabled = true;
                // The text box is filled from the shared path, so a path loaded or browsed earlier
                // reappears when bitmap is ticked again.
                txtBitmapFilePath.Text = strBitmapFileName;
                btnBitmapBrowseFront.IsEnabled = true;
                chkRotate180Front.IsEnabled = true;
                chkInvertFront.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
            }
            else
            {
                chkBitmapPearlescentFront.IsEnabled = true;
                // Turning the bitmap option off discards the shared path, so ticking it again
                // shows an empty path until a file is browsed.
                strBitmapFileName = "";
                txtBitmapFilePath.Text = "";
                txtBitmapFilePath.IsEnabled = false;
                btnBitmapBrowseFront.IsEnabled = false;
                chkRotate180Front.IsChecked = false;
                chkRotate180Front.IsEnabled = false;
                chkInvertFront.IsEnabled = false;
                chkInvertFront.IsChecked = false;
            }
            // Refreshes the preview. ShowPreview overwrites the bitmap, rotate and invert flags
            // from the checkboxes of the tab chosen by nSelectedTabIndex.
            ShowPreview(pPearlscentF);
        }

        /// <summary>
        /// The back-side counterpart of UpdateControlsF, with the same dependency rules applied to
        /// the back controls.
        /// </summary>
        private void UpdateControlsB()
        {
            if (chkPrintPearlescentBack.IsChecked == false)
            {
                chkBitmapPearlescentBack.IsChecked = false;
                chkBitmapPearlescentBack.IsEnabled = false;
                txtBitmapFilePathBack.Text = "";
                txtBitmapFilePathBack.IsEnabled = false;
                btnBitmapBrowseBack.IsEnabled = false;
                chkRotate180Back.IsChecked = false;
                chkRotate180Back.IsEnabled = false;
                chkInvertBack.IsChecked = false;
                chkInvertBack.IsEnabled = false;

                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();

                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
                return;
            }
            else
            {
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            }

            if (chkBitmapPearlescentBack.IsChecked == true)
            {
                chkBitmapPearlescentBack.IsEnabled = true;
                txtBitmapFilePathBack.IsEnabled = true;
                txtBitmapFilePathBack.Text = strBitmapFileName;
                btnBitmapBrowseBack.IsEnabled = true;
                chkRotate180Back.IsEnabled = true;
                chkInvertBack.IsEnabled = true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
            }
            else
            {
                chkBitmapPearlescentBack.IsEnabled = true;
                strBitmapFileName = "";
                txtBitmapFilePathBack.Text = "";
                txtBitmapFilePathBack.IsEnabled = false;
                btnBitmapBrowseBack.IsEnabled = false;
                chkRotate180Back.IsChecked = false;
                chkRotate180Back.IsEnabled = false;
                chkInvertBack.IsEnabled = false;
                chkInvertBack.IsChecked = false;
            }
            ShowPreview(pPearlscentB);
        }

        /// <summary>
        /// Fills the bitmap, rotate and invert flags of pPanel from one tab's checkboxes and passes
        /// pPanel to the card view. Enable is left as pPanel already holds it.
        /// </summary>
        private void ShowPreview(XMLParser.Pearlscent pPanel)
        {
            if (nSelectedTabIndex == 0)
            {
                pPanel.EnableBitmap = Convert.ToBoolean(chkBitmapPearlescentFront.IsChecked);
                pPanel.Rotate180 = Convert.ToBoolean(chkRotate180Front.IsChecked);
                pPanel.Invert = Convert.ToBoolean(chkInvertFront.IsChecked);
            }
            else
            {
                pPanel.EnableBitmap = Convert.ToBoolean(chkBitmapPearlescentBack.IsChecked);
                pPanel.Rotate180 = Convert.ToBoolean(chkRotate180Back.IsChecked);
                pPanel.Invert = Convert.ToBoolean(chkInvertBack.IsChecked);
            }
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetPearlescentSettings = pPanel;

        }

        /// <summary>
        /// Print toggled: reapply the dependencies and preview, then re-evaluate Apply.
        /// </summary>
        private void chkPrintPearlescentFront_Click(object sender, RoutedEventArgs e)
        {
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        private void chkPrintPearlescentBack_Click(object sender, RoutedEventArgs e)
        {
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Mirrors the checkbox into the working settings before UpdateControlsF rebuilds the
        /// dependent controls and preview.
        /// </summary>
        private void chkBitmapPearlescentFront_Click(object sender, RoutedEventArgs e)
        {
            if (chkBitmapPearlescentFront.IsChecked == true)
                pPearlscentF.EnableBitmap = true;
            else
                pPearlscentF.EnableBitmap = false;
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        /// <summary>
        /// The back bitmap toggle works the same way as the front one: it updates pPearlscentB,
        /// then the back controls and the Apply state.
        /// </summary>
        private void chkBitmapPearlescentBack_Click(object sender, RoutedEventArgs e)
        {
            if (chkBitmapPearlescentBack.IsChecked == true)
                pPearlscentB.EnableBitmap = true;
            else
                pPearlscentB.EnableBitmap = false;
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// The rotate and invert handlers follow the same pattern: they store the flag in the
        /// side's working settings, then refresh the controls, the preview and Apply.
        /// </summary>
        private void chkRotate180Front_Click(object sender, RoutedEventArgs e)
        {
            if (chkRotate180Front.IsChecked == true)
                pPearlscentF.Rotate180 = true;
            else
                pPearlscentF.Rotate180 = false;
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        private void chkRotate180Back_Click(object sender, RoutedEventArgs e)
        {
            if (chkRotate180Back.IsChecked == true)
                pPearlscentB.Rotate180 = true;
            else
                pPearlscentB.Rotate180 = false;
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        private void chkInvertFront_Click(object sender, RoutedEventArgs e)
        {
            if (chkInvertFront.IsChecked == true)
                pPearlscentF.Invert = true;
            else
                pPearlscentF.Invert = false;
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }

        private void chkInvertBack_Click(object sender, RoutedEventArgs e)
        {
            if (chkInvertBack.IsChecked == true)
                pPearlscentB.Invert = true;
            else
                pPearlscentB.Invert = false;
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// Typing or browsing a path re-evaluates Apply against the snapshot's BitmapPath.
        /// </summary>
        private void txtBitmapFilePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatusFront();
        }

        private void txtBitmapFilePathBack_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatusBack();
        }

        /// <summary>
        /// SelectionChanged bubbles up from selectors inside the tabs. Checking the source type
        /// limits this handler to changes of the tab control itself.
        /// </summary>
        private void tabPearlescent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source.GetType() == typeof(TabControl))
            {
                ((e.OriginalSource as TabControl).SelectedItem as TabItem).Focus();

                // Records the side that is now selected, which ShowPreview uses from here on.
                nSelectedTabIndex = tabPearlescent.SelectedIndex;

                if (nSelectedTabIndex == 0)
                {
                    // After a refused apply, the side is not reloaded from m_Devmode. This keeps
                    // the user's unsaved edits on the tab they were returned to.
                    if (!bErrMsgF)
                    {
                        pPearlscentF = (Application.Current.MainWindow as MainWindow).m_Devmode.FrontPearlscent;
                        ShowPageFront();
                    }
                        
                }
                else
                {
                    if (!bErrMsgB)
                    {
                        pPearlscentB = (Application.Current.MainWindow as MainWindow).m_Devmode.BackPearlscent;
                        ShowPageBack();
                    }
                }
            }
        }

        /// <summary>
        /// Offers to apply pending edits on one side, where 0 is the front and anything else is the
        /// back. It returns false only when the user chose OK and the apply was refused for a
        /// missing bitmap. On Cancel, Apply is disabled and, outside a tab switch, the whole page
        /// is reloaded, discarding the edits.
        /// </summary>
        public bool NotifyChanges(int nIndex)
        {
            bool bRetVal = true;
            // Clearing both flags first means a flag read after this call reflects only this
            // call's apply attempt.
            bErrMsgF = bErrMsgB = false;
            if (nIndex == 0)
            {
                if (btnApplyFront.IsEnabled)
                {
                    txtBitmapFilePath.Focus();
                    if (MessageBox.Show(ImageQuality.Properties.Resources.IDS_MSG_APPLY_CHANGES_ASK, (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        // The apply is run directly with a null event argument, which its body
                        // never reads.
                        btnApplyFront_Click(this, null);
                        if (bErrMsgF)
                            bRetVal = false;
                    }
                    else
                    {
                        btnApplyFront.IsEnabled = false;
                        if(!bTabChange)
                            Fill_Pearlescent();
                    }
                }
            }
            else
            {
                if (btnApplyBack.IsEnabled)
                {
                    txtBitmapFilePathBack.Focus();
                    if (MessageBox.Show(Resources.IDS_MSG_APPLY_CHANGES_ASK, (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK) 
                    {
                        btnApplyBack_Click(this, null);
                        if (bErrMsgB)
                            bRetVal = false;
                    }
                    else
                    {
                        btnApplyBack.IsEnabled = false;
                        if(!bTabChange)
                            Fill_Pearlescent();
                    }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Runs before the tab selection moves. CurrentItem is still the tab being left, so that
        /// side's pending edits are offered for applying. If the apply is refused, the move is
        /// cancelled and the user stays on that tab.
        /// </summary>
        private void Items_CurrentChanging(object sender, System.ComponentModel.CurrentChangingEventArgs e)
        {
            var tabitem = (sender as System.ComponentModel.ICollectionView).CurrentItem as TabItem;

            if (tabitem == null)
                return;
            bTabChange = true;
            // The side is identified by comparing the header text with the front tab's resource
            // string. Any other header is treated as the back side.
            if (tabitem.Header.ToString() == ImageQuality.Properties.Resources.IDS_FRONT1)
            {
                NotifyChanges(0);
                if (bErrMsgF)
                {
                    // Besides cancelling, the tab is re-selected. Focus is restored through the
                    // dispatcher so it happens after the current selection processing has
                    // finished.
                    e.Cancel = true;
                    tabPearlescent.SelectedItem = tabitem;
                    Dispatcher.BeginInvoke((System.Threading.ThreadStart)delegate()
                    {
                        (tabPearlescent.Items[0] as TabItem).Focus();
                        this.UpdateLayout();
                    });
                }
            }
            else
            {
                NotifyChanges(1);
                if (bErrMsgB)
                {
                    e.Cancel = true;
                    tabPearlescent.SelectedItem = tabitem;
                    Dispatcher.BeginInvoke((System.Threading.ThreadStart)delegate()
                    {
                        (tabPearlescent.Items[1] as TabItem).Focus();
                        this.UpdateLayout();
                    });
                }
            }
            // Cleared after both branches so that later NotifyChanges calls made outside a tab
            // switch reload the page on Cancel.
            bTabChange = false;
        }
        #endregion
    }
}
