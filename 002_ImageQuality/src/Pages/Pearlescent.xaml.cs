/*
 * Lets the user edit and save the pearlescent panel settings for each card side in a two-tab page:
 * Print panel, Bitmap, bitmap file, Rotate 180 and Invert. Each tab reads its side's Pearlscent
 * object from the main window's devmode, with the bitmap path from the registry. UpdateControlsF/B
 * enable or clear the dependent controls and push a preview to the card view. The
 * UpdateApplyBtnStatus methods compare the controls with a snapshot taken by
 * GetPageValuesFront/Back. Apply writes the devmode to an XML file and the bitmap path through
 * JaguarInvoke. When the user leaves a tab with unapplied edits, NotifyChanges offers to apply
 * them, and a refused Apply cancels the tab switch.
 */
namespace ImageQuality.Pages
{
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using XMLParser;
    using ImageQuality.Communication;
    using AdvancedSettings.Communication;

    public partial class Pearlescent : Page
    {
        DevModeParser devParser = new DevModeParser();
        /// <summary>
        /// Working settings for the front and back sides, reloaded from the devmode when a tab is
        /// shown and changed by the checkbox Click handlers; ShowPreview passes them to the card
        /// view.
        /// </summary>
        public Pearlscent pPearlscentF;
        public Pearlscent pPearlscentB;
        /// <summary>
        /// Index of the tab last selected, set only in tabPearlescent_SelectionChanged; ShowPreview
        /// uses it to decide whose checkboxes to read.
        /// </summary>
        public int nSelectedTabIndex;
        /// <summary>
        /// Snapshot of each side's control values, taken after the page is filled and after Apply;
        /// the UpdateApplyBtnStatus methods compare the live controls against it.
        /// </summary>
        PearlescentControls PageControlFront;
        PearlescentControls PageControlBack;
        /// <summary>
        /// One path field shared by both sides: browsing, Restore Defaults, ShowPageBack and
        /// UpdateControlsF/B all change it, so its value comes from whichever side touched it last.
        /// </summary>
        public string strBitmapFileName = "";
        /// <summary>
        /// Stay false until ShowPageFront/ShowPageBack has run once; until then the Apply-status
        /// methods return early.
        /// </summary>
        private bool bShowPageFront;
        private bool bShowPageBack;
        private int m_nCardRatio;
        /// <summary>
        /// Registry value names for the front and back bitmap paths, used by both
        /// GetBitmapImagePath and SetBitmapImagePath.
        /// </summary>
        private const string PSFILENAME_FRONT_KEY = "PearlscentFileNameFront";
        private const string PSFILENAME_BACK_KEY = "PearlscentFileNameBack";
        /// <summary>
        /// Set when Apply is refused because Bitmap is checked but no file was chosen; they stay
        /// set until NotifyChanges clears them, and they block the tab from reloading or being
        /// left.
        /// </summary>
        private bool bErrMsgF;
        private bool bErrMsgB;

        //function to initialize a Pearlescent
        public Pearlescent()
        {
            // The controls must exist before the snapshot is taken, so InitializeComponent runs
            // first; Apply starts disabled because nothing has been edited yet.
            this.InitializeComponent();
            m_nCardRatio = (Application.Current.MainWindow as MainWindow).CardRatio;
            GetPageValuesFront();
            GetPageValuesBack();
            btnApplyFront.IsEnabled = false;
            btnApplyBack.IsEnabled = false;
            // CurrentChanging is raised before the selected tab changes, so Items_CurrentChanging
            // can still cancel the switch.
            tabPearlescent.Items.CurrentChanging += Items_CurrentChanging;
        }
        /// <summary>
        /// Records the front controls as the baseline for UpdateApplyBtnStatusFront; the cast of
        /// IsChecked expects a two-state checkbox.
        /// </summary>
        public void GetPageValuesFront()
        {
            PageControlFront.PrintPearlescentPanel = (bool)chkPrintPearlescentFront.IsChecked == true;
            PageControlFront.BitmapOn = (bool)chkBitmapPearlescentFront.IsChecked == true;
            PageControlFront.BitmapPath = txtBitmapFilePath.Text;
            PageControlFront.Rotate180 = (bool)chkRotate180Front.IsChecked == true;
            PageControlFront.Invert = (bool)chkInvertFront.IsChecked == true;
        }
        /// <summary>
        /// Same baseline capture for the back tab's controls.
        /// </summary>
        public void GetPageValuesBack()
        {
            PageControlBack.PrintPearlescentPanel = (bool)chkPrintPearlescentBack.IsChecked == true;
            PageControlBack.BitmapOn = (bool)chkBitmapPearlescentBack.IsChecked == true;
            PageControlBack.BitmapPath = txtBitmapFilePathBack.Text;
            PageControlBack.Rotate180 = (bool)chkRotate180Back.IsChecked == true;
            PageControlBack.Invert = (bool)chkInvertBack.IsChecked == true;
        }
        //function to verify apply button status of front
        public void UpdateApplyBtnStatusFront()
        {
            bool nStatus = false;
            // Before the first ShowPageFront the snapshot does not reflect loaded settings, so the
            // Apply button is left untouched.
            if (!bShowPageFront) return;
            // Any one of the five values differing from the snapshot enables Apply; e.g. checking
            // Invert enables it, and unchecking it again makes all five equal and disables it.
            if (PageControlFront.PrintPearlescentPanel != (bool)chkPrintPearlescentFront.IsChecked)
                nStatus = true;
            if (PageControlFront.BitmapOn != (bool)chkBitmapPearlescentFront.IsChecked)
                nStatus = true;
            if (PageControlFront.BitmapPath != txtBitmapFilePath.Text)
                nStatus = true;
            if (PageControlFront.Rotate180 != (bool)chkRotate180Front.IsChecked)
                nStatus = true;
            if (PageControlFront.Invert != (bool)chkInvertFront.IsChecked)
                nStatus = true;
            btnApplyFront.IsEnabled = nStatus ? true : false;
        }
        //function to verify apply button status of back
        public void UpdateApplyBtnStatusBack()
        {
            bool nStatus = false;
            // Mirrors the front check for the back tab's five controls.
            if (!bShowPageBack) return;
            if (PageControlBack.PrintPearlescentPanel != (bool)chkPrintPearlescentBack.IsChecked)
                nStatus = true;
            if (PageControlBack.BitmapOn != (bool)chkBitmapPearlescentBack.IsChecked)
                nStatus = true;
            if (PageControlBack.BitmapPath != txtBitmapFilePathBack.Text)
                nStatus = true;
            if (PageControlBack.Rotate180 != (bool)chkRotate180Back.IsChecked)
                nStatus = true;
            if (PageControlBack.Invert != (bool)chkInvertBack.IsChecked)
                nStatus = true;
            btnApplyBack.IsEnabled = nStatus ? true : false;
        }
        public void Fill_Pearlescent()
        {
            pPearlscentF = new Pearlscent();
            pPearlscentB = new Pearlscent();
            // The freshly created objects above are replaced at once by the devmode's own front
            // and back settings.
            pPearlscentF = (Application.Current.MainWindow as MainWindow).m_Devmode.FrontPearlscent;
            pPearlscentB = (Application.Current.MainWindow as MainWindow).m_Devmode.BackPearlscent;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled=true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;

            // Tab 0 is FRONT and tab 1 is BACK; the switch below relies on this order.
            TabItem item1 = tabPearlescent.Items[0] as TabItem;
            TabItem item2 = tabPearlescent.Items[1] as TabItem;
            // The main window's PearlescentPanel decides which tabs are usable. Front and Both
            // select and fill the front tab, Back fills the back tab, and None disables both tabs
            // without filling either.
            switch ((Application.Current.MainWindow as MainWindow).PearlescentPanel)
            {
                case OptimizationSide.None:
                    item1.IsEnabled = false;
                    item2.IsEnabled = false;
                    break;
                case OptimizationSide.Front:
                    item1.IsEnabled = true;
                    item2.IsEnabled = false;
                    tabPearlescent.SelectedIndex = 0;
                    ShowPageFront();
                    break;
                case OptimizationSide.Back:
                    item1.IsEnabled = false;
                    item2.IsEnabled = true;
                    tabPearlescent.SelectedIndex = 1;
                    ShowPageBack();
                    break;
                case OptimizationSide.Both:
                    item1.IsEnabled = true;
                    item2.IsEnabled = true;
                    tabPearlescent.SelectedIndex = 0;
                    ShowPageFront();
                    break;
            }
        }

        private void btnBitmapBrowseFront_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            fileDialog.RestoreDirectory = true;

            // ShowDialog returns a nullable bool; only an explicit OK leads on to the format
            // check.
            if ((bool)fileDialog.ShowDialog() == true)
            {
                #region Find the Image format
                BitmapImage bmpimg = new BitmapImage();
                try
                {
                    bmpimg.BeginInit();
                    // PreservePixelFormat keeps the file's own pixel format, so
                    // Format.BitsPerPixel below reports the file's real bit depth.
                    bmpimg.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                    bmpimg.UriSource = new Uri(fileDialog.FileName);
                    bmpimg.EndInit();
                }
                catch (Exception)
                {
                    // A file that cannot be loaded as an image gets the same message as a wrong
                    // bit depth, and the shared path is cleared.
                    strBitmapFileName = "";
                    MessageBox.Show("The bitmap file must be a 1bpp/24bpp.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // Only 1 and 24 bits per pixel are accepted; e.g. an 8 bpp or 32 bpp file is
                // rejected and the previous text box value stays.
                if (bmpimg.Format.BitsPerPixel != 1 && bmpimg.Format.BitsPerPixel != 24)
                {
                    strBitmapFileName = "";
                    MessageBox.Show("The bitmap file must be a 1bpp/24bpp.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                #endregion Find the Image format

                // Setting the text box raises TextChanged, which reruns UpdateApplyBtnStatusFront
                // against the snapshot.
                strBitmapFileName = fileDialog.FileName;
                txtBitmapFilePath.Text = strBitmapFileName;
                ShowPreview(pPearlscentF);
            }
        }
        private void btnBitmapBrowseBack_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "Image files (*.bmp;*.jpg)|*.bmp;*.jpg";
            fileDialog.RestoreDirectory = true;

            if ((bool)fileDialog.ShowDialog() == true)
            {
                #region Find the Image format
                // Same validation as the front browse, but for the back text box and pPearlscentB;
                // here BeginInit and the option are set before the try block.
                BitmapImage bmpimg = new BitmapImage();
                bmpimg.BeginInit();
                bmpimg.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                try
                {
                    bmpimg.UriSource = new Uri(fileDialog.FileName);
                    bmpimg.EndInit();
                }
                catch (Exception)
                {
                    strBitmapFileName = "";
                    MessageBox.Show("The bitmap file must be a 1bpp/24bpp.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                if (bmpimg.Format.BitsPerPixel != 1 && bmpimg.Format.BitsPerPixel != 24)
                {
                    strBitmapFileName = "";
                    MessageBox.Show("The bitmap file must be a 1bpp/24bpp.", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                #endregion Find the Image format

                strBitmapFileName = fileDialog.FileName;
                txtBitmapFilePathBack.Text = strBitmapFileName;
                ShowPreview(pPearlscentB);
            }
        }

        //function for front Apply button
        private void btnApplyFront_Click(object sender, RoutedEventArgs e)
        {
            // Saves the front settings. The bitmap path is stored first, then the devmode gets a
            // new Pearlscent built from the checkboxes and is written to XML, and finally the
            // snapshot is reset.
            Pearlscent m_Pearlscent;
            m_Pearlscent = new Pearlscent();

            //To verify the 1bpp bitmap file path for the Front/Back side..
            if ((bool)chkBitmapPearlescentFront.IsChecked == true && strBitmapFileName == "")
            {
                MessageBox.Show("Please select the 1bpp/24bpp bitmap file for " + "Pearlescent Bitmap", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                // The flag lets NotifyChanges report failure and Items_CurrentChanging keep the
                // user on this tab; nothing is saved on this path.
                bErrMsgF = true;
                return;
            }
            // The path is written even when Bitmap is unchecked, in which case it may be empty.
            SetBitmapImagePath((Application.Current as App).PrinterFullname, true, strBitmapFileName);

            // Convert.ToBoolean on a null IsChecked gives false.
            m_Pearlscent.Enable = Convert.ToBoolean(chkPrintPearlescentFront.IsChecked);
            m_Pearlscent.EnableBitmap = Convert.ToBoolean(chkBitmapPearlescentFront.IsChecked);
            m_Pearlscent.Rotate180 = Convert.ToBoolean(chkRotate180Front.IsChecked);
            m_Pearlscent.Invert = Convert.ToBoolean(chkInvertFront.IsChecked);

            // Both the page's working copy and the main devmode get the new settings, so the next
            // tab reload shows what was applied.
            pPearlscentF = m_Pearlscent;
            //set value to main devmode
            (Application.Current.MainWindow as MainWindow).m_Devmode.FrontPearlscent = m_Pearlscent;
            DevModeParser parser = new DevModeParser();
            // The file name is <PrinterFullname>_<PrinterSerialNo>_<PrinterIPAddress>.xml under
            // the all-users profile folder.
            string Filepath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\ZC Printer Drivers\Config\" + (Application.Current as App).PrinterFullname +"_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";
            // The devmode is passed by ref straight from the main window, so the parser works on
            // the shared instance.
            if (parser.SaveDevmodeXML(Filepath, ref (Application.Current.MainWindow as MainWindow).m_Devmode))
            {
                MessageBox.Show("Printer settings have been saved successfully", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
            else
            {
                // A failed save is only reported; ApplySettings below still runs and the snapshot
                // is still reset.
                MessageBox.Show("Failed to save printer settings", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            ((App)Application.Current).ApplySettings();
            // The applied state becomes the new baseline, so Apply stays disabled until the next
            // edit.
            GetPageValuesFront();
            btnApplyFront.IsEnabled = false;
        }
        //function for back Apply button
        private void btnApplyBack_Click(object sender, RoutedEventArgs e)
        {
            // Back-side counterpart of btnApplyFront_Click, using bErrMsgB, the back registry
            // value and BackPearlscent.
            Pearlscent m_Pearlscent;
            m_Pearlscent = new Pearlscent();

            if ((bool)chkBitmapPearlescentBack.IsChecked == true && strBitmapFileName == "")
            {
                MessageBox.Show("Please select the 1bpp/24bpp bitmap file for " + "Pearlescent Bitmap", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                bErrMsgB = true;
                return;
            }
            SetBitmapImagePath((Application.Current as App).PrinterFullname, false, strBitmapFileName);

            m_Pearlscent.Enable = Convert.ToBoolean(chkPrintPearlescentBack.IsChecked);
            m_Pearlscent.EnableBitmap = Convert.ToBoolean(chkBitmapPearlescentBack.IsChecked);
            m_Pearlscent.Rotate180 = Convert.ToBoolean(chkRotate180Back.IsChecked);
            m_Pearlscent.Invert = Convert.ToBoolean(chkInvertBack.IsChecked);

            pPearlscentB = m_Pearlscent;
            //set value to main devmode
            (Application.Current.MainWindow as MainWindow).m_Devmode.BackPearlscent = m_Pearlscent;
            DevModeParser parser = new DevModeParser();
            var Filepath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\ZC Printer Drivers\Config\" + (Application.Current as App).PrinterFullname + "_" + (Application.Current as App).PrinterSerialNo + "_" + (Application.Current as App).PrinterIPAddress + ".xml";
            if (parser.SaveDevmodeXML(Filepath, ref (Application.Current.MainWindow as MainWindow).m_Devmode))
            {
                MessageBox.Show("Printer settings have been saved successfully", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
            else
            {
                MessageBox.Show("Failed to save printer settings", (Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            ((App)Application.Current).ApplySettings();

            GetPageValuesBack();
            btnApplyBack.IsEnabled = false;
        }

        //function to restore default control values on click of RestoreDefault button
        private void btnRestoreDefaultsFront_Click(object sender, RoutedEventArgs e)
        {
            // Defaults are Print on, Bitmap off, no file, and Rotate/Invert off and disabled;
            // clearing the shared path also affects a later Apply on the back tab.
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
            // This object only drives the preview; neither pPearlscentF nor the devmode changes
            // until Apply.
            Pearlscent m_Pearlscent;
            m_Pearlscent = new Pearlscent();
            m_Pearlscent.Enable = Convert.ToBoolean(chkPrintPearlescentFront.IsChecked);
            m_Pearlscent.EnableBitmap = Convert.ToBoolean(chkBitmapPearlescentFront.IsChecked);
            m_Pearlscent.Rotate180 = Convert.ToBoolean(chkRotate180Front.IsChecked);
            m_Pearlscent.Invert = Convert.ToBoolean(chkInvertFront.IsChecked);
            ShowPreview(m_Pearlscent);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled=true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            // If the defaults differ from the snapshot, Apply becomes enabled so the user can save
            // them.
            UpdateApplyBtnStatusFront();
        }
        //function to restore default control values on click of RestoreDefault button
        private void btnRestoreDefaultsBack_Click(object sender, RoutedEventArgs e)
        {
            // Same reset for the back tab; it also re-enables CardCtrlViewFront, the card view
            // used for both sides.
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
            Pearlscent m_Pearlscent;
            m_Pearlscent = new Pearlscent();
            m_Pearlscent.Enable = Convert.ToBoolean(chkPrintPearlescentBack.IsChecked);
            m_Pearlscent.EnableBitmap = Convert.ToBoolean(chkBitmapPearlescentBack.IsChecked);
            m_Pearlscent.Rotate180 = Convert.ToBoolean(chkRotate180Back.IsChecked);
            m_Pearlscent.Invert = Convert.ToBoolean(chkInvertBack.IsChecked);
            ShowPreview(m_Pearlscent);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled=true;
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
            UpdateApplyBtnStatusBack();
        }
        //function to update controls on ShowPage[1|2]
        private void ShowPageFront()
        {
            ((MainWindow)Application.Current.MainWindow).SetCardViewPage(true);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            // Fills the checkboxes from the working settings before UpdateControlsF, because that
            // method decides enabled states from them.
            chkPrintPearlescentFront.IsChecked = Convert.ToBoolean(pPearlscentF.Enable);
            chkBitmapPearlescentFront.IsChecked = Convert.ToBoolean(pPearlscentF.EnableBitmap);
            chkRotate180Front.IsChecked = Convert.ToBoolean(pPearlscentF.Rotate180);
            chkInvertFront.IsChecked = Convert.ToBoolean(pPearlscentF.Invert);

            // If the key or the front value is missing, strBitmapFileName keeps whatever it held
            // before; unlike ShowPageBack, it is not cleared first.
            GetBitmapImagePath((Application.Current as App).PrinterFullname, true, ref strBitmapFileName);
            UpdateControlsF();
            // The snapshot is taken after UpdateControlsF, so it matches the control values
            // actually shown.
            GetPageValuesFront();
            // Set last, so UpdateApplyBtnStatusFront stays inert while the first fill raises
            // TextChanged.
            bShowPageFront = true;
        }
        //function to update controls on ShowPage[1|2]
        private void ShowPageBack()
        {
            ((MainWindow)Application.Current.MainWindow).SetCardViewPage(false);
            (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
            chkPrintPearlescentBack.IsChecked = Convert.ToBoolean(pPearlscentB.Enable);
            chkBitmapPearlescentBack.IsChecked = Convert.ToBoolean(pPearlscentB.EnableBitmap);
            chkRotate180Back.IsChecked = Convert.ToBoolean(pPearlscentB.Rotate180);
            chkInvertBack.IsChecked = Convert.ToBoolean(pPearlscentB.Invert);

            // Cleared first so that a missing back registry value leaves an empty path rather than
            // one left over from the front tab.
            strBitmapFileName = "";
            GetBitmapImagePath((Application.Current as App).PrinterFullname, false,  ref strBitmapFileName);
            
            UpdateControlsB();
            GetPageValuesBack();
            bShowPageBack = true;
        }
        //function to get bitmap filepathname from registry 
        public bool GetBitmapImagePath(string PrinterName, bool bFront, ref string Filepath)
        {
            // Reads from HKLM under the printer's registry entry and its settings subkey; the key
            // is closed when the using block ends.
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Print\Printers\" + PrinterName + @"\TELVOTIX_SETTING"))
            {
                // A missing key returns false and leaves Filepath as passed in.
                if (key == null)
                {
                    return false;
                }
                // Every value under the key is loaded into a dictionary, and only the front or
                // back name is then looked up.
                var keyNames = key.GetValueNames();
                var keyValues = keyNames.ToDictionary(name => name, key.GetValue);
                object obj;
                if (bFront)
                {
                    keyValues.TryGetValue(PSFILENAME_FRONT_KEY, out obj);
                }
                else
                {
                    keyValues.TryGetValue(PSFILENAME_BACK_KEY, out obj);
                }
                // A missing value still returns true with Filepath unchanged; the cast expects a
                // string-typed registry value.
                if (obj != null)
                {
                    Filepath = (string)obj;
                }
            }
            return true;
        }
        //function to store bitmap filepathname for the printer
        public bool SetBitmapImagePath(string PrinterName, bool bFront, string Filepath)
        {
            // Picks the front or back value name and hands the path to
            // JaguarInvoke.SetOverlayImagePath.
            if (bFront)
            {
                JaguarInvoke.SetOverlayImagePath(PrinterName, PSFILENAME_FRONT_KEY, Filepath);
            }
            else
            {
                JaguarInvoke.SetOverlayImagePath(PrinterName, PSFILENAME_BACK_KEY, Filepath);
            }
            // Returns true in every case; the result of SetOverlayImagePath is not checked.
            return true;
        }
        //function to enable/disable appropriate controls on Front Tab
        private void UpdateControlsF()
        {
            // Print unchecked: every dependent control is unchecked, cleared and disabled, and the
            // card view is disabled. strBitmapFileName itself is kept here.
            if ((bool)chkPrintPearlescentFront.IsChecked == false)
            {
                chkBitmapPearlescentFront.IsChecked = false;
                chkBitmapPearlescentFront.IsEnabled = false;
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
            }
            else
            {
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled=true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
                // Print and Bitmap checked: the bitmap controls are enabled, the path is shown
                // from strBitmapFileName, and the card view's speciality rectangle and area
                // manager are turned off.
                if ((bool)chkBitmapPearlescentFront.IsChecked == true)
                {
                    chkBitmapPearlescentFront.IsEnabled = true;
                    txtBitmapFilePath.IsEnabled = true;
                    txtBitmapFilePath.Text = strBitmapFileName;
                    btnBitmapBrowseFront.IsEnabled = true;
                    chkRotate180Front.IsEnabled = true;
                    chkInvertFront.IsEnabled = true;
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.DeleteRectangleForSpecialityPanel();
                    (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableAreaManager = false;
                }
                else
                {
                    // Print on, Bitmap off: the shared path is cleared and Rotate/Invert are
                    // unchecked, so those options cannot stay set without a bitmap.
                    chkBitmapPearlescentFront.IsEnabled = true;
                    strBitmapFileName = "";
                    txtBitmapFilePath.Text = "";
                    txtBitmapFilePath.IsEnabled = false;
                    btnBitmapBrowseFront.IsEnabled = false;
                    chkRotate180Front.IsChecked = false;
                    chkRotate180Front.IsEnabled = false;
                    chkInvertFront.IsEnabled = false;
                    chkInvertFront.IsChecked = false;
                }
            }
            // The preview runs after the control states settle, so it reflects any checkboxes just
            // cleared above.
            ShowPreview(pPearlscentF);
        }
        //function to enable/disable appropriate controls on Back Tab
        private void UpdateControlsB()
        {
            // Same three-way rule as UpdateControlsF, applied to the back tab's controls.
            if ((bool)chkPrintPearlescentBack.IsChecked == false)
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
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled=false;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = false;
            }
            else
            {
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.IsEnabled=true;
                (Application.Current.MainWindow as MainWindow).CardCtrlViewFront.EnableDisableBrowseComboCtrl = true;
                if ((bool)chkBitmapPearlescentBack.IsChecked == true)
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
            }
            // Back-side preview after the back controls settle.
            ShowPreview(pPearlscentB);
        }
        //function to update the preview image based on tab
        private void ShowPreview(Pearlscent pPanel)
        {
            // The side is chosen from the current tab index, not from which object is passed; e.g.
            // with tab 0 selected, even pPearlscentB receives the front checkboxes.
            if (nSelectedTabIndex == 0)
            {
                // Only Bitmap, Rotate and Invert are copied; Enable keeps its value before the
                // object goes to the card view.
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

        #region Actions
        //function to enable/disable controls on checkbox Click event of Front
        private void chkPrintPearlescentFront_Click(object sender, RoutedEventArgs e)
        {
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }
        //function to enable/disable controls on checkbox Click event of Back
        private void chkPrintPearlescentBack_Click(object sender, RoutedEventArgs e)
        {
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }
        //function to enable/disable controls on checkbox Click event of Front
        private void chkBitmapPearlescentFront_Click(object sender, RoutedEventArgs e)
        {
            // Each checkbox handler first mirrors its box into the working settings, then runs
            // UpdateControls so dependent boxes are cleared before the Apply-status comparison.
            if ((bool)chkBitmapPearlescentFront.IsChecked == true)
                pPearlscentF.EnableBitmap = true;
            else
                pPearlscentF.EnableBitmap = false;
            // UpdateControlsF may uncheck Rotate/Invert when Bitmap is turned off, and those
            // changes count toward the comparison.
            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }
        //function to enable/disable controls on checkbox Click event of Back
        private void chkBitmapPearlescentBack_Click(object sender, RoutedEventArgs e)
        {
            // Back-side counterpart of the Bitmap handler.
            if ((bool)chkBitmapPearlescentBack.IsChecked == true)
                pPearlscentB.EnableBitmap = true;
            else
                pPearlscentB.EnableBitmap = false;
            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }
        //function to enable/disable controls on checkbox Click event of Front
        private void chkRotate180Front_Click(object sender, RoutedEventArgs e)
        {
            // Rotate is only enabled while Bitmap is checked, so this runs only in the Print +
            // Bitmap state.
            if ((bool)chkRotate180Front.IsChecked == true)
                pPearlscentF.Rotate180 = true;
            else
                pPearlscentF.Rotate180 = false;

            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }
        //function to enable/disable controls on checkbox Click event of Back
        private void chkRotate180Back_Click(object sender, RoutedEventArgs e)
        {
            // Back-side counterpart of the Rotate handler.
            if ((bool)chkRotate180Back.IsChecked == true)
                pPearlscentB.Rotate180 = true;
            else
                pPearlscentB.Rotate180 = false;

            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }
        //function to enable/disable controls on checkbox Click event of Front
        private void chkInvertFront_Click(object sender, RoutedEventArgs e)
        {
            // Like Rotate, Invert is only enabled while Bitmap is checked.
            if ((bool)chkInvertFront.IsChecked == true)
                pPearlscentF.Invert = true;
            else
                pPearlscentF.Invert = false;

            UpdateControlsF();
            UpdateApplyBtnStatusFront();
        }
        //function to enable/disable controls on checkbox Click event of Back
        private void chkInvertBack_Click(object sender, RoutedEventArgs e)
        {
            // Back-side counterpart of the Invert handler.
            if ((bool)chkInvertBack.IsChecked == true)
                pPearlscentB.Invert = true;
            else
                pPearlscentB.Invert = false;

            UpdateControlsB();
            UpdateApplyBtnStatusBack();
        }
        //function to update apply button status on TextChanged event of Front
        private void txtBitmapFilePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text changes come from Browse, Restore Defaults and UpdateControlsF, so the Apply
            // state follows each of them.
            UpdateApplyBtnStatusFront();
        }
        //function to update apply button status on TextChanged event of Back
        private void txtBitmapFilePathBack_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Back-side counterpart of the text-change handler.
            UpdateApplyBtnStatusBack();
        }
        private void tabPearlescent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from selectors nested inside the tabs, so only events
            // raised by the TabControl itself are handled.
            if (e.Source.GetType() == typeof(TabControl))
            {
                ((e.OriginalSource as TabControl).SelectedItem as TabItem).Focus();
                // The index is stored before the page is shown, because ShowPreview reads it while
                // the page is being filled.
                nSelectedTabIndex = tabPearlescent.SelectedIndex;
                if (nSelectedTabIndex == 0)
                {
                    // After a refused Apply the page is not reloaded from the devmode, so the
                    // user's unsaved entries stay on screen.
                    if (bErrMsgF == false)
                    {
                        pPearlscentF = (Application.Current.MainWindow as MainWindow).m_Devmode.FrontPearlscent;
                        ShowPageFront();
                    }
                }
                else
                {
                    if (bErrMsgB == false)
                    {
                        // The back tab reloads from the devmode's back settings, unless the back
                        // error flag is set.
                        pPearlscentB = (Application.Current.MainWindow as MainWindow).m_Devmode.BackPearlscent;
                        ShowPageBack();
                    }
                }
            }
        }
        public bool NotifyChanges(int nIndex)
        {
            // Returns true unless the user chose to apply and that Apply was refused; both error
            // flags are cleared first so only this attempt counts.
            bool nStatus = true;
            bErrMsgF = false;
            bErrMsgB = false;

            if (nIndex == 0)
            {
                // An enabled Apply button is the only signal that the side has unapplied edits.
                if (btnApplyFront.IsEnabled)
                {
                    txtBitmapFilePath.Focus();
                    if (MessageBox.Show("Do you want to apply the changes?", (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        // Calls the Apply handler directly; the handler does not use its event
                        // arguments, so null is accepted.
                        btnApplyFront_Click(this, null);
                        if (bErrMsgF)
                            nStatus = false;
                    }
                    else
                    {
                        // Declining discards the edits: Apply is disabled and the page is refilled
                        // from the main devmode.
                        btnApplyFront.IsEnabled = false;
                        Fill_Pearlescent();
                    }
                }
            }
            else
            {
                if (btnApplyBack.IsEnabled)
                {
                    txtBitmapFilePathBack.Focus();
                    if (MessageBox.Show("Do you want to apply the changes?", (Application.Current as App).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        btnApplyBack_Click(this, null);
                        if (bErrMsgB)
                            nStatus = false;
                    }
                    else
                    {
                        btnApplyBack.IsEnabled = false;
                        Fill_Pearlescent();
                    }
                }
            }
            // Items_CurrentChanging reads the error flags rather than this return value.
            return nStatus;
        }
        #endregion
        private void Items_CurrentChanging(object sender, CurrentChangingEventArgs e)
        {
            // During CurrentChanging the current item is still the tab being left, so its header
            // names the side whose edits must be checked.
            var tabItem = ((ICollectionView)sender).CurrentItem as TabItem;
            if (tabItem == null) return;
            // Only the header text "FRONT" selects the front side; any other header is treated as
            // the back tab.
            if (tabItem.Header.ToString() == "FRONT")
            {
                NotifyChanges(0);
                // A refused Apply cancels the switch and reselects the tab being left.
                if (bErrMsgF == true)
                {
                    e.Cancel = true;
                    tabPearlescent.SelectedItem = tabItem;
                    // Focus is deferred through the dispatcher so it runs after the cancelled
                    // selection change has finished.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        (tabPearlescent.Items[0] as TabItem).Focus();
                        this.UpdateLayout();
                    }));
                }
            }
            else
            {
                NotifyChanges(1);
                if (bErrMsgB == true)
                {
                    // Same cancel-and-refocus handling for the back tab.
                    e.Cancel = true;
                    tabPearlescent.SelectedItem = tabItem;
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        (tabPearlescent.Items[1] as TabItem).Focus();
                        this.UpdateLayout();
                    }));
                }
            }
        }
    }
}
