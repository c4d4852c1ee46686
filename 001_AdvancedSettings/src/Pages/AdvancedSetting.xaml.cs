/*
 * Shows the magnetic-encoding settings of the shared devmode on the main window as WPF controls
 * for three tracks, lets the user edit them, and writes them back to the devmode and a per-printer
 * XML file when Apply is pressed. Fill_AdvancedSettings, or Fill_MagneticEncode with
 * Fill_AllTrackFields, builds the item lists, selections and enabled states, and GetPageValues
 * then records a snapshot in PageControls. The controls' change handlers call
 * UpdateApplyBtnStatus, which enables Apply only while some control differs from that snapshot.
 * cmbEncodeType_SelectionChanged and ConfigurePerTrackType load presets or stored devmode values
 * into the track fields. btnApply_Click checks the sentinel boxes, runs Save_magneticSettings,
 * saves the file and takes a new snapshot.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using XMLParser;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for AdvancedSetting.xaml
    /// </summary>
    public partial class AdvancedSetting : Page
    {
        /// <summary>
        /// Encode-type index that cmbEncodeType_SelectionChanged treats as the previous selection.
        /// When it is 3 (CUSTOM), the handler first copies the track controls into the devmode and
        /// only then overwrites them. Fill_AdvancedSettings sets it to 1 when the stored type is at
        /// or below ISO, and otherwise to the selected index. Fill_MagneticEncode leaves it alone.
        /// </summary>
        public int      nLastSelected;
        /// <summary>
        /// Snapshot of every control value as of the last GetPageValues call. UpdateApplyBtnStatus
        /// compares the live controls with it field by field, so a control added to one of those
        /// two methods has to be added to the other as well, or its edits will never enable Apply.
        /// </summary>
        MagAdvancedSettingsControls PageControls;
        /// <summary>
        /// Starts false and becomes true only at the end of Fill_AdvancedSettings. Until then
        /// UpdateApplyBtnStatus returns at once, so the many selection and text events raised while
        /// the lists and values are being built leave Apply alone. Fill_MagneticEncode never sets
        /// it.
        /// </summary>
        bool bValueFilled;

        /// <summary>
        /// Builds the XAML controls, snapshots them as the markup leaves them and starts with Apply
        /// disabled. The devmode values only appear once a fill method is called afterwards.
        /// </summary>
        public AdvancedSetting()
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Constructor - Enter");
            InitializeComponent();
            // Taken before any fill, so PageControls holds the control values even if a change
            // event arrives early. bValueFilled still keeps those events from being compared until
            // Fill_AdvancedSettings has run.
            GetPageValues();

            // Apply starts off. Only UpdateApplyBtnStatus finding a difference from the snapshot,
            // after a fill has set bValueFilled, turns it on.
            btnApply.IsEnabled = false;

            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Constructor - Enter");
        }

        /// <summary>
        /// Copies the current control state into PageControls. Check boxes are read as IsChecked ==
        /// true, so an indeterminate (null) state is stored as false. Combo boxes give their
        /// SelectedIndex, which is -1 when nothing is selected. Text boxes give their raw Text,
        /// empty strings included. It is called by the constructor, at the end of
        /// Fill_AdvancedSettings and after every Apply.
        /// </summary>
        public void GetPageValues()
        {
            // The ternary only restates the comparison: IsChecked == true already yields true for
            // a checked box and false for unchecked or null.
            PageControls.EncodingOnOff = (btnMagneticEncoding.IsChecked == true) ? true : false;
            PageControls.EncodeOnly    = (btnOnlyEncodeCards.IsChecked == true) ? true : false;
            PageControls.Type          = cmbEncodeType.SelectedIndex;
            PageControls.Coercivity    = cmbCoercivity.SelectedIndex;
            PageControls.Verification  = (btnVerification.IsChecked == true) ? true : false;
            PageControls.HexEncoding   = (btnHex.IsChecked == true) ? true : false;
            PageControls.EraseEncode   = (btnEraseBeforeEncode.IsChecked == true) ? true : false;

            //Track1
            PageControls.Track1.Type = cmbType1.SelectedIndex;
            PageControls.Track1.BitDensity = T1Density.SelectedIndex;
            PageControls.Track1.StartSentinal = T1StartSentinel.Text;
            PageControls.Track1.CharSize = T1Char.SelectedIndex;
            PageControls.Track1.StartSentinalOffset = T1StartOffset.Text;
            PageControls.Track1.LRCParity = T1Parity.SelectedIndex;
            // The end sentinel is held in the box named T1EndOffset. Tracks 2 and 3 use the same
            // naming, and Save_magneticSettings and btnApply_Click read the end sentinel from
            // these boxes too.
            PageControls.Track1.EndSentinal = T1EndOffset.Text;

            //Track2
            PageControls.Track2.Type = cmbType2.SelectedIndex;
            PageControls.Track2.BitDensity = T2Density.SelectedIndex;
            PageControls.Track2.StartSentinal = T2StartSentinel.Text;
            PageControls.Track2.CharSize = T2Char.SelectedIndex;
            PageControls.Track2.StartSentinalOffset = T2StartOffset.Text;
            PageControls.Track2.LRCParity = T2Parity.SelectedIndex;
            PageControls.Track2.EndSentinal = T2EndOffset.Text;

            //Track3
            PageControls.Track3.Type = cmbType3.SelectedIndex;
            PageControls.Track3.BitDensity = T3Density.SelectedIndex;
            PageControls.Track3.StartSentinal = T3StartSentinel.Text;
            PageControls.Track3.CharSize = T3Char.SelectedIndex;
            PageControls.Track3.StartSentinalOffset = T3StartOffset.Text;
            PageControls.Track3.LRCParity = T3Parity.SelectedIndex;
            PageControls.Track3.EndSentinal = T3EndOffset.Text;
        }
        /// <summary>
        /// Enables Apply when at least one control differs from the PageControls snapshot and
        /// disables it when all match, so undoing an edit turns Apply off again. For example,
        /// coercivity changed from Low (index 0) to High gives 0 != 1 and enables Apply. Choosing
        /// Low again makes every test equal and disables it.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            bool bStatus = false;

            // Before Fill_AdvancedSettings has finished, Apply keeps whatever state it already has
            // and nothing is compared.
            if(bValueFilled == false) return;
            // Booleans are compared as IsChecked == true, the same reading GetPageValues used, so
            // a null check state equals a stored false and does not count as a change.
            if (PageControls.EncodingOnOff != (btnMagneticEncoding.IsChecked == true)) bStatus = true;
            if (PageControls.EncodeOnly != (btnOnlyEncodeCards.IsChecked == true)) bStatus = true;
            // Combo boxes compare by index, not by item text. A list rebuilt in a different order
            // would therefore look changed even when the same text is shown.
            if (PageControls.Type != cmbEncodeType.SelectedIndex) bStatus = true;
            if (PageControls.Coercivity != cmbCoercivity.SelectedIndex) bStatus = true;

            if (PageControls.Verification != (btnVerification.IsChecked == true)) bStatus = true;
            if (PageControls.HexEncoding != (btnHex.IsChecked == true)) bStatus = true;

            if (PageControls.EraseEncode != (btnEraseBeforeEncode.IsChecked == true)) bStatus = true;

            if (PageControls.Track1.Type != cmbType1.SelectedIndex) bStatus = true;
            if (PageControls.Track1.BitDensity != T1Density.SelectedIndex)  bStatus = true;
            // Text fields compare as ordinal strings, so "%" and " %" differ, and an edit that
            // only adds whitespace still enables Apply.
            if (PageControls.Track1.StartSentinal != T1StartSentinel.Text) bStatus = true;
            if (PageControls.Track1.CharSize != T1Char.SelectedIndex)  bStatus = true;
            if (PageControls.Track1.StartSentinalOffset != T1StartOffset.Text) bStatus = true;
            if (PageControls.Track1.LRCParity != T1Parity.SelectedIndex) bStatus = true;
            if (PageControls.Track1.EndSentinal != T1EndOffset.Text) bStatus = true;

            if (PageControls.Track2.Type != cmbType2.SelectedIndex) bStatus = true;
            if (PageControls.Track2.BitDensity != T2Density.SelectedIndex) bStatus = true;
            if (PageControls.Track2.StartSentinal != T2StartSentinel.Text) bStatus = true;
            if (PageControls.Track2.CharSize != T2Char.SelectedIndex) bStatus = true;
            if (PageControls.Track2.StartSentinalOffset != T2StartOffset.Text) bStatus = true;
            if (PageControls.Track2.LRCParity != T2Parity.SelectedIndex) bStatus = true;
            if (PageControls.Track2.EndSentinal != T2EndOffset.Text) bStatus = true;

            if (PageControls.Track3.Type != cmbType3.SelectedIndex) bStatus = true;
            if (PageControls.Track3.BitDensity != T3Density.SelectedIndex) bStatus = true;
            if (PageControls.Track3.StartSentinal != T3StartSentinel.Text) bStatus = true;
            if (PageControls.Track3.CharSize != T3Char.SelectedIndex) bStatus = true;
            if (PageControls.Track3.StartSentinalOffset != T3StartOffset.Text) bStatus = true;
            if (PageControls.Track3.LRCParity != T3Parity.SelectedIndex) bStatus = true;
            if (PageControls.Track3.EndSentinal != T3EndOffset.Text) bStatus = true;
           
            if(bStatus == true)
            {
               btnApply.IsEnabled = true;
            }
            else
            {
                btnApply.IsEnabled = false;
            }
        }

        /// <summary>
        /// Main loader. It asks the printer for its capabilities, enables the page only when a
        /// magnetic encoder is reported, writes default track data into an empty devmode, builds
        /// the combo lists and sets selections and enabled states from the devmode. It ends by
        /// snapshotting the controls and setting bValueFilled. The defaults go into the in-memory
        /// devmode only; nothing reaches the file until Apply.
        /// </summary>
        public void Fill_AdvancedSettings()
        {
            // Receives the capability XML. The same 76000 is passed to GetXML as the buffer size.
            StringBuilder msgBuilder   = new StringBuilder(76000);
            string sXML = "";
            string sErrMsg = "";
            ZMCaps stAppCaps = new ZMCaps();
            GeneralCapabilitiesXMLParser CapsXMLParset = new GeneralCapabilitiesXMLParser();

            // The as cast yields null when the main window is not a MainWindow. Every later access
            // to mainWindow needs it to be one.
            var mainWindow = Application.Current.MainWindow as MainWindow;
            Communication.JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Caps", msgBuilder, 76000);
            // An empty reply leaves sXML as an empty string. The parser still runs, and any error
            // text it returns goes only to the debug log, never to the user.
            if (msgBuilder.Length > 0)
                sXML = msgBuilder.ToString();
            // The raw reply is logged whether or not anything came back.
            Communication.JaguarInvoke.OutputDebugString(msgBuilder.ToString());

            CapsXMLParset.ParseCapabilities(sXML, ref stAppCaps, ref sErrMsg);
            if (sErrMsg.Length > 0)
            {
                Communication.JaguarInvoke.OutputDebugString(sErrMsg);
            }

            //Capability based on maggnetic encoding device
            if (stAppCaps.magEncoderType == MagEncoderType.None)
            {
                // With no encoder the restore button, settings group and track tabs are all
                // disabled. btnApply is not touched here.
                btnRestoreDefaults.IsEnabled = false;
                groupSettings.IsEnabled = false;
                brdTabs.IsEnabled = false;
            }
            else
            {
                btnRestoreDefaults.IsEnabled = true;
                groupSettings.IsEnabled = true;
                brdTabs.IsEnabled = true;
            }

            //Card settings
            if (mainWindow.m_Devmode.magData.magEncodeEnabled == false)
            {
                // Encoding off in the devmode: the check box is cleared and every dependent
                // control is disabled. btnMagneticEncoding_Click and Fill_MagneticEncode toggle
                // this same set of controls.
                btnMagneticEncoding.IsChecked = false;
                cmbEncodeType.IsEnabled = false;
                btnOnlyEncodeCards.IsEnabled = false;
                btnVerification.IsEnabled = false;
                cmbCoercivity.IsEnabled = false;
                Tab1.IsEnabled = false;
                Tab2.IsEnabled = false;
                Tab3.IsEnabled = false;
                btnHex.IsEnabled = false;
                gridTrack1.IsEnabled = false;
                gridTrack2.IsEnabled = false;
                gridTrack3.IsEnabled = false;
            }
            else
            {
                // Encoding on: the check box is set and the dependents are enabled. Later steps in
                // this method can still disable individual track fields inside the grids.
                btnMagneticEncoding.IsChecked = true;
                btnOnlyEncodeCards.IsEnabled = true;
                btnVerification.IsEnabled = true;
                cmbCoercivity.IsEnabled = true;
                cmbEncodeType.IsEnabled = true;
                Tab1.IsEnabled = true;
                Tab2.IsEnabled = true;
                Tab3.IsEnabled = true;
                btnHex.IsEnabled = true;
                gridTrack1.IsEnabled = true;
                gridTrack2.IsEnabled = true;
                gridTrack3.IsEnabled = true;
            }

            // The same field is assigned to this box again further down. Both assignments carry
            // the same value.
            btnVerification.IsChecked = mainWindow.m_Devmode.magData.MagVerifyRequired;

            #region Default Settiings
            // Default track data is written only when all three charSize strings are empty. If any
            // one track has a size, none of the tracks is touched. charSize must not be null here,
            // because its Length is read.
            if(mainWindow.m_Devmode.magData.trackAttributes1.charSize.Length == 0 &&
                mainWindow.m_Devmode.magData.trackAttributes2.charSize.Length == 0 &&
                mainWindow.m_Devmode.magData.trackAttributes3.charSize.Length == 0)
            {
                // Track 1 defaults are 210 density, 7-bit characters, ISO type, parity 0, ASCII,
                // and sentinels '%' and '?'. Track 2 uses 75 and 5 bits, and track 3 uses 210 and
                // 5 bits. Both start with ';'.
                mainWindow.m_Devmode.magData.trackAttributes1.trackDensity = 210;
                mainWindow.m_Devmode.magData.trackAttributes1.charSize = "7";
                mainWindow.m_Devmode.magData.trackAttributes1.TrackType = MagEncodingTypeEnum.ISO;
                mainWindow.m_Devmode.magData.trackAttributes1.parity = 0;
                mainWindow.m_Devmode.magData.trackAttributes1.trackDataFormat = MagDataFormatEnum.Ascii;
                mainWindow.m_Devmode.magData.trackAttributes1.trackNum = 1;
                mainWindow.m_Devmode.magData.trackAttributes1.sentinelStart = '%';
                mainWindow.m_Devmode.magData.trackAttributes1.sentinelEnd = '?';
                // sentinelFormat 0 is what the offset boxes later show as "0".
                mainWindow.m_Devmode.magData.trackAttributes1.sentinelFormat = 0x00;

                mainWindow.m_Devmode.magData.trackAttributes2.trackDensity = 75;
                mainWindow.m_Devmode.magData.trackAttributes2.charSize = "5";
                mainWindow.m_Devmode.magData.trackAttributes2.TrackType = MagEncodingTypeEnum.ISO;
                mainWindow.m_Devmode.magData.trackAttributes2.parity = 0;
                mainWindow.m_Devmode.magData.trackAttributes2.trackDataFormat = MagDataFormatEnum.Ascii;
                mainWindow.m_Devmode.magData.trackAttributes2.trackNum = 2;
                mainWindow.m_Devmode.magData.trackAttributes2.sentinelStart = ';';
                mainWindow.m_Devmode.magData.trackAttributes2.sentinelEnd = '?';
                mainWindow.m_Devmode.magData.trackAttributes2.sentinelFormat = 0x00;

                mainWindow.m_Devmode.magData.trackAttributes3.trackDensity = 210;
                mainWindow.m_Devmode.magData.trackAttributes3.charSize = "5";
                mainWindow.m_Devmode.magData.trackAttributes3.TrackType = MagEncodingTypeEnum.ISO;
                mainWindow.m_Devmode.magData.trackAttributes3.parity = 0;
                mainWindow.m_Devmode.magData.trackAttributes3.trackDataFormat = MagDataFormatEnum.Ascii;
                mainWindow.m_Devmode.magData.trackAttributes3.trackNum = 3;
                mainWindow.m_Devmode.magData.trackAttributes3.sentinelStart = ';';
                mainWindow.m_Devmode.magData.trackAttributes3.sentinelEnd = '?';
                mainWindow.m_Devmode.magData.trackAttributes3.sentinelFormat = 0x00;

             }

            // Encode-type items are ordered ISO, AAMVA, BINARY, CUSTOM. Index 3 means CUSTOM for
            // nLastSelected, Save_magneticSettings and the checks in this class, so the order has
            // to stay fixed.
            cmbEncodeType.Items.Clear();
            cmbEncodeType.Items.Add("ISO");
            cmbEncodeType.Items.Add("AAMVA");
            cmbEncodeType.Items.Add("BINARY");
            cmbEncodeType.Items.Add("CUSTOM");

            cmbCoercivity.Items.Clear();
            cmbCoercivity.Items.Add("Low");
            cmbCoercivity.Items.Add("High");

            // Any coercivity other than LowCo shows as High, index 1.
            if (mainWindow.m_Devmode.magData.magEncodeCoercivity == MagCoercivityEnum.LowCo)
            {
                cmbCoercivity.SelectedIndex = 0;
            }
            else
            {
                cmbCoercivity.SelectedIndex = 1;
            }
            // Track type lists here hold ISO, BINARY and CUSTOM, so ConfigurePerTrackType sees
            // indexes 0, 1 and 2 for them. The four-item AAMVA variant is built only by
            // Fill_MagneticEncode.
            cmbType1.Items.Clear();
            cmbType1.Items.Add("ISO");
            cmbType1.Items.Add("BINARY");
            cmbType1.Items.Add("CUSTOM");
            // A Binary track under a Custom encode type gets a selectable density, but its parity
            // and character-size combos are emptied and disabled. That leaves them with no items
            // and a SelectedIndex of -1.
            if (mainWindow.m_Devmode.magData.trackAttributes1.TrackType == MagEncodingTypeEnum.Binary && mainWindow.m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Custom)
            {
                T1Density.Items.Clear();
                T1Density.Items.Add("75");
                T1Density.Items.Add("210");
                T1Density.IsEnabled = true;
                T1Parity.Items.Clear();
                T1Parity.IsEnabled = false;
                T1Char.Items.Clear();
                T1Char.IsEnabled = false;
            }
            else if (mainWindow.m_Devmode.magData.trackAttributes1.TrackType == MagEncodingTypeEnum.Custom && mainWindow.m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Custom)
            {
                // A Custom track under a Custom encode type gets all three lists filled and
                // enabled: 75/210, Odd/Even and 5/7.
                T1Density.Items.Clear();
                T1Density.Items.Add("75");
                T1Density.Items.Add("210");
                T1Density.IsEnabled = true;
                T1Parity.Items.Clear();
                T1Parity.Items.Add("Odd");
                T1Parity.Items.Add("Even");
                T1Parity.IsEnabled = true;
                T1Char.Items.Clear();
                T1Char.Items.Add("5");
                T1Char.Items.Add("7");
                T1Char.IsEnabled = true;
            }
            else
            {
                // Every other combination gets the full lists but disabled combos. The Encoding
                // Type region below may still enable some of them again.
                T1Density.Items.Clear();
                T1Density.Items.Add("75");
                T1Density.Items.Add("210");
                T1Density.IsEnabled = false;
                T1Parity.Items.Clear();
                T1Parity.Items.Add("Odd");
                T1Parity.Items.Add("Even");
                T1Parity.IsEnabled = false;
                T1Char.Items.Clear();
                T1Char.Items.Add("5");
                T1Char.Items.Add("7");
                T1Char.IsEnabled = false;
            }

            cmbType2.Items.Clear();
            cmbType2.Items.Add("ISO");
            cmbType2.Items.Add("BINARY");
            cmbType2.Items.Add("CUSTOM");

            // Track 2 follows the track 1 rules, except that its Binary branch keeps the parity
            // and character-size lists, disabled, instead of emptying them.
            if (mainWindow.m_Devmode.magData.trackAttributes2.TrackType == MagEncodingTypeEnum.Binary && mainWindow.m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Custom)
            {
                T2Density.Items.Clear();
                T2Density.Items.Add("75");
                T2Density.Items.Add("210");
                T2Density.IsEnabled = true;
                T2Parity.Items.Clear();
                T2Parity.Items.Add("Odd");
                T2Parity.Items.Add("Even");
                T2Parity.IsEnabled = false;
                T2Char.Items.Clear();
                T2Char.Items.Add("5");
                T2Char.Items.Add("7");
                T2Char.IsEnabled = false;
            }
            else if (mainWindow.m_Devmode.magData.trackAttributes2.TrackType == MagEncodingTypeEnum.Custom && mainWindow.m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Custom)
            {
                T2Density.Items.Clear();
                T2Density.Items.Add("75");
                T2Density.Items.Add("210");
                T2Density.IsEnabled = true;
                T2Parity.Items.Clear();
                T2Parity.Items.Add("Odd");
                T2Parity.Items.Add("Even");
                T2Parity.IsEnabled = true;
                T2Char.Items.Clear();
                T2Char.Items.Add("5");
                T2Char.Items.Add("7");
                T2Char.IsEnabled = true;
            }
            else
            {
                T2Density.Items.Clear();
                T2Density.Items.Add("75");
                T2Density.Items.Add("210");
                T2Density.IsEnabled = false;
                T2Parity.Items.Clear();
                T2Parity.Items.Add("Odd");
                T2Parity.Items.Add("Even");
                T2Parity.IsEnabled = false;
                T2Char.Items.Clear();
                T2Char.Items.Add("5");
                T2Char.Items.Add("7");
                T2Char.IsEnabled = false;
            }

            cmbType3.Items.Clear();
            cmbType3.Items.Add("ISO");
            cmbType3.Items.Add("BINARY");
            cmbType3.Items.Add("CUSTOM");

            // Track 3 follows the same pattern as track 2.
            if (mainWindow.m_Devmode.magData.trackAttributes3.TrackType == MagEncodingTypeEnum.Binary && mainWindow.m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Custom)
            {
                T3Density.Items.Clear();
                T3Density.Items.Add("75");
                T3Density.Items.Add("210");
                T3Density.IsEnabled = true;
                T3Parity.Items.Clear();
                T3Parity.Items.Add("Odd");
                T3Parity.Items.Add("Even");
                T3Parity.IsEnabled = false;
                T3Char.Items.Clear();
                T3Char.Items.Add("5");
                T3Char.Items.Add("7");
                T3Char.IsEnabled = false;
            }
            else if (mainWindow.m_Devmode.magData.trackAttributes3.TrackType == MagEncodingTypeEnum.Custom && mainWindow.m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Custom)
            {
                T3Density.Items.Clear();
                T3Density.Items.Add("75");
                T3Density.Items.Add("210");
                T3Density.IsEnabled = true;
                T3Parity.Items.Clear();
                T3Parity.Items.Add("Odd");
                T3Parity.Items.Add("Even");
                T3Parity.IsEnabled = true;
                T3Char.Items.Clear();
                T3Char.Items.Add("5");
                T3Char.Items.Add("7");
                T3Char.IsEnabled = true;
            }
            else
            {
                T3Density.Items.Clear();
                T3Density.Items.Add("75");
                T3Density.Items.Add("210");
                T3Density.IsEnabled = false;
                T3Parity.Items.Clear();
                T3Parity.Items.Add("Odd");
                T3Parity.Items.Add("Even");
                T3Parity.IsEnabled = false;
                T3Char.Items.Clear();
                T3Char.Items.Add("5");
                T3Char.Items.Add("7");
                T3Char.IsEnabled = false;
            }
            #endregion

            // The Hex box is checked only when each format test in this condition reads Hex.
            // Save_magneticSettings later writes this one box to the data format of all three
            // tracks.
            if (mainWindow.m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.Hex &&
                mainWindow.m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.Hex &&
                mainWindow.m_Devmode.magData.trackAttributes2.trackDataFormat == MagDataFormatEnum.Hex)
            {
                btnHex.IsChecked = true;
            }
            else
            {
                btnHex.IsChecked = false;
            }

            // These boxes mirror the devmode flags directly. The verification box receives the
            // same value it was given above.
            btnOnlyEncodeCards.IsChecked  = mainWindow.m_Devmode.magData.magEncodeOnly;
            btnVerification.IsChecked     = mainWindow.m_Devmode.magData.MagVerifyRequired;
            btnEraseBeforeEncode.IsChecked = mainWindow.m_Devmode.magData.magEraseEncode;

            #region Encoding Type
            // ISO presets are given as indexes into the lists built above. Density 1, 0, 1 selects
            // 210, 75, 210, and character size 1, 0, 0 selects 7, 5, 5. Parity 1 selects Even on
            // all tracks. The start sentinels are %, ;, ;, each with ? as end and offset "0".
            if (mainWindow.m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.ISO)
            {
                T1Density.SelectedIndex = 1;
                T2Density.SelectedIndex = 0;
                T3Density.SelectedIndex = 1;

                T1Char.SelectedIndex = 1;
                T2Char.SelectedIndex = 0;
                T3Char.SelectedIndex = 0;

                cmbType1.SelectedIndex = 0;
                cmbType2.SelectedIndex = 0;
                cmbType3.SelectedIndex = 0;

                T1Parity.SelectedIndex = 1;
                T2Parity.SelectedIndex = 1;
                T3Parity.SelectedIndex = 1;

                T1StartOffset.Text = "0";
                T2StartOffset.Text = "0";
                T3StartOffset.Text = "0";

                T1StartSentinel.Text = "%";
                T2StartSentinel.Text = ";";
                T3StartSentinel.Text = ";";

                T1EndOffset.Text = "?";
                T2EndOffset.Text = "?";
                T3EndOffset.Text = "?";
            }
            else if (mainWindow.m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.AAMVA)
            {
                // AAMVA loads the ISO layout except on track 3, which gets 7-bit characters and a
                // '%' start sentinel.
                T1Density.SelectedIndex = 1;
                T2Density.SelectedIndex = 0;
                T3Density.SelectedIndex = 1;

                cmbType1.SelectedIndex = 0;
                cmbType1.SelectedIndex = 0;
                cmbType1.SelectedIndex = 0;

                T1Char.SelectedIndex = 1;
                T2Char.SelectedIndex = 0;
                T3Char.SelectedIndex = 1;

                T1Parity.SelectedIndex = 1;
                T2Parity.SelectedIndex = 1;
                T3Parity.SelectedIndex = 1;

                T1StartOffset.Text = "0";
                T2StartOffset.Text = "0";
                T3StartOffset.Text = "0";

                T1StartSentinel.Text = "%";
                T2StartSentinel.Text = ";";
                T3StartSentinel.Text = "%";

                T1EndOffset.Text = "?";
                T2EndOffset.Text = "?";
                T3EndOffset.Text = "?";
            }
            else if (mainWindow.m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Custom)
            {
                // In CUSTOM mode each track's stored TrackType chooses its item by SelectedValue.
                // With plain string items this matches the item text exactly, so letter case
                // matters.
                switch (mainWindow.m_Devmode.magData.trackAttributes1.TrackType)
                {
                    case MagEncodingTypeEnum.AAMVA:
                        // The track lists built above contain no "AAMVA" item for this value to
                        // match.
                        cmbType1.SelectedValue = "AAMVA";
                        break;
                    // An ISO track in CUSTOM mode keeps a selectable density. Parity, sentinels,
                    // offset and character size are disabled, and the character list is emptied.
                    case MagEncodingTypeEnum.ISO:
                        cmbType1.SelectedValue = "ISO";
                        T1Density.IsEnabled = true;
                        T1Parity.IsEnabled = false;
                        T1StartSentinel.IsEnabled = false;
                        T1StartOffset.IsEnabled = false;
                        T1EndOffset.IsEnabled = false;
                        T1Char.Items.Clear();
                        T1Char.IsEnabled = false;
                        break;
                    // A Binary track widens the character-size list to 3–7 and shows the stored
                    // charSize text. Its parity, sentinel and offset boxes are enabled so they can
                    // be edited.
                    case MagEncodingTypeEnum.Binary:
                        cmbType1.SelectedValue = "BINARY";
                        T1Parity.IsEnabled = true;
                        T1StartSentinel.IsEnabled = true;
                        T1StartOffset.IsEnabled = true;
                        T1EndOffset.IsEnabled = true;
                        T1Char.IsEnabled = true;
                        T1Char.Items.Clear();
                        T1Char.Items.Add("3");
                        T1Char.Items.Add("4");
                        T1Char.Items.Add("5");
                        T1Char.Items.Add("6");
                        T1Char.Items.Add("7");
                        T1Char.Text = mainWindow.m_Devmode.magData.trackAttributes1.charSize.ToString();
                        break;
                    // A Custom track takes density, character size, parity index and both
                    // sentinels from the devmode. Its offset box is reset to "0" instead of being
                    // read from sentinelFormat.
                    case MagEncodingTypeEnum.Custom:
                        cmbType1.SelectedValue = "CUSTOM";
                        T1Density.Text = mainWindow.m_Devmode.magData.trackAttributes1.trackDensity.ToString();
                        T1Char.Items.Clear();
                        T1Char.Items.Add("5");
                        T1Char.Items.Add("7");
                        T1Char.Text = mainWindow.m_Devmode.magData.trackAttributes1.charSize.ToString();
                        // The stored parity is used directly as an index into Odd/Even, so 0
                        // selects Odd and 1 selects Even.
                        T1Parity.SelectedIndex = mainWindow.m_Devmode.magData.trackAttributes1.parity;
                        T1StartOffset.Text = "0";
                        T1StartSentinel.Text = mainWindow.m_Devmode.magData.trackAttributes1.sentinelStart.ToString();
                        T1EndOffset.Text = mainWindow.m_Devmode.magData.trackAttributes1.sentinelEnd.ToString();
                        break;
                }

                // Track 2 matches track 1, except that an ISO track also disables density and a
                // Binary track explicitly enables it.
                switch (mainWindow.m_Devmode.magData.trackAttributes2.TrackType)
                {
                    case MagEncodingTypeEnum.AAMVA:
                        cmbType2.SelectedValue = "AAMVA";
                        break;
                    case MagEncodingTypeEnum.ISO:
                        cmbType2.SelectedValue = "ISO";
                        T2Density.IsEnabled = false;
                        T2Parity.IsEnabled = false;
                        T2StartSentinel.IsEnabled = false;
                        T2StartOffset.IsEnabled = false;
                        T2EndOffset.IsEnabled = false;
                        T2Char.Items.Clear();
                        T2Char.IsEnabled = false;
                        break;
                    case MagEncodingTypeEnum.Binary:
                        cmbType2.SelectedValue = "BINARY";
                        T2Density.IsEnabled = true;
                        T2Parity.IsEnabled = true;
                        T2StartSentinel.IsEnabled = true;
                        T2StartOffset.IsEnabled = true;
                        T2EndOffset.IsEnabled = true;
                        T2Char.Items.Clear();
                        T2Char.Items.Add("3");
                        T2Char.Items.Add("4");
                        T2Char.Items.Add("5");
                        T2Char.Items.Add("6");
                        T2Char.Items.Add("7");
                        T2Char.IsEnabled = true;
                        T2Char.Text = mainWindow.m_Devmode.magData.trackAttributes2.charSize.ToString();
                        break;
                    case MagEncodingTypeEnum.Custom:
                        cmbType2.SelectedValue = "CUSTOM";
                        T2Density.Text = mainWindow.m_Devmode.magData.trackAttributes2.trackDensity.ToString();
                        T2Char.Items.Clear();
                        T2Char.Items.Add("5");
                        T2Char.Items.Add("7");
                        T2Char.Text = mainWindow.m_Devmode.magData.trackAttributes2.charSize;
                        T2Parity.SelectedIndex = mainWindow.m_Devmode.magData.trackAttributes2.parity;
                        T2StartOffset.Text = "0";
                        T2StartSentinel.Text = mainWindow.m_Devmode.magData.trackAttributes2.sentinelStart.ToString();
                        T2EndOffset.Text = mainWindow.m_Devmode.magData.trackAttributes2.sentinelEnd.ToString();
                        break;
                }

                // Track 3 matches track 1 for an ISO track and track 2 for a Binary track.
                switch (mainWindow.m_Devmode.magData.trackAttributes3.TrackType)
                {
                    case MagEncodingTypeEnum.AAMVA:
                        cmbType3.SelectedValue = "AAMVA";
                        break;
                    case MagEncodingTypeEnum.ISO:
                        cmbType3.SelectedValue = "ISO";
                        T3Density.IsEnabled = true;
                        T3Parity.IsEnabled = false;
                        T3StartSentinel.IsEnabled = false;
                        T3StartOffset.IsEnabled = false;
                        T3EndOffset.IsEnabled = false;
                        T3Char.Items.Clear();
                        T3Char.IsEnabled = false;
                        break;
                    case MagEncodingTypeEnum.Binary:
                        cmbType3.SelectedValue = "BINARY";
                        T3Density.IsEnabled = true;
                        T3Parity.IsEnabled = true;
                        T3StartSentinel.IsEnabled = true;
                        T3StartOffset.IsEnabled = true;
                        T3EndOffset.IsEnabled = true;
                        T3Char.Items.Clear();
                        T3Char.Items.Add("3");
                        T3Char.Items.Add("4");
                        T3Char.Items.Add("5");
                        T3Char.Items.Add("6");
                        T3Char.Items.Add("7");
                        T3Char.IsEnabled = true;
                        T3Char.Text = mainWindow.m_Devmode.magData.trackAttributes3.charSize.ToString();
                        break;
                    case MagEncodingTypeEnum.Custom:
                        cmbType3.SelectedValue = "CUSTOM";
                        T3Density.Text = mainWindow.m_Devmode.magData.trackAttributes3.trackDensity.ToString();
                        T3Char.Items.Clear();
                        T3Char.Items.Add("5");
                        T3Char.Items.Add("7");
                        T3Char.Text = mainWindow.m_Devmode.magData.trackAttributes3.charSize;
                        T3Parity.SelectedIndex = mainWindow.m_Devmode.magData.trackAttributes3.parity;
                        T3StartOffset.Text = "0";
                        T3StartSentinel.Text = mainWindow.m_Devmode.magData.trackAttributes3.sentinelStart.ToString();
                        T3EndOffset.Text = mainWindow.m_Devmode.magData.trackAttributes3.sentinelEnd.ToString();
                        break;
                }
            }
            else if (mainWindow.m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Binary)
            {
                // BINARY preloads the same indexes and sentinels as ISO. Only the enabled states
                // set below differ.
                T1Density.SelectedIndex = 1;
                T2Density.SelectedIndex = 0;
                T3Density.SelectedIndex = 1;

                T1Char.SelectedIndex = 1;
                T2Char.SelectedIndex = 0;
                T3Char.SelectedIndex = 0;

                cmbType1.SelectedIndex = 0;
                cmbType2.SelectedIndex = 0;
                cmbType3.SelectedIndex = 0;

                T1Parity.SelectedIndex = 1;
                T2Parity.SelectedIndex = 1;
                T3Parity.SelectedIndex = 1;

                T1StartOffset.Text = "0";
                T2StartOffset.Text = "0";
                T3StartOffset.Text = "0";

                T1StartSentinel.Text = "%";
                T2StartSentinel.Text = ";";
                T3StartSentinel.Text = ";";

                T1EndOffset.Text = "?";
                T2EndOffset.Text = "?";
                T3EndOffset.Text = "?";
            }
            #endregion

            // Outside CUSTOM, every per-track field and type combo is disabled. BINARY is the only
            // one of these modes that leaves the three density combos selectable.
            if (mainWindow.m_Devmode.magData.magEncodeType != MagEncodingTypeEnum.Custom)
            {
                if (mainWindow.m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Binary)
                {
                    T1Density.IsEnabled = true;
                    T2Density.IsEnabled = true;
                    T3Density.IsEnabled = true;
                }
                else
                {
                    T1Density.IsEnabled = false;
                    T2Density.IsEnabled = false;
                    T3Density.IsEnabled = false;
                }
                cmbType1.IsEnabled = false;
                cmbType2.IsEnabled = false;
                cmbType3.IsEnabled = false;

                T1Char.IsEnabled = false;
                T2Char.IsEnabled = false;
                T3Char.IsEnabled = false;

                T1Parity.IsEnabled = false;
                T2Parity.IsEnabled = false;
                T3Parity.IsEnabled = false;

                T1StartOffset.IsEnabled = false;
                T2StartOffset.IsEnabled = false;
                T3StartOffset.IsEnabled = false;

                T1StartSentinel.IsEnabled = false;
                T2StartSentinel.IsEnabled = false;
                T3StartSentinel.IsEnabled = false;

                T1EndOffset.IsEnabled = false;
                T2EndOffset.IsEnabled = false;
                T3EndOffset.IsEnabled = false;
            }

            // Types at or below ISO in the enum's order select the first item and set
            // nLastSelected to 1. Any other type goes through the switch, and a value the switch
            // does not list leaves the selection unchanged.
            if (mainWindow.m_Devmode.magData.magEncodeType <= MagEncodingTypeEnum.ISO)
            {
                cmbEncodeType.SelectedIndex = 0;
                nLastSelected = 1;
            }
            else
            {
                switch (mainWindow.m_Devmode.magData.magEncodeType)
                {
                    case MagEncodingTypeEnum.ISO:
                        cmbEncodeType.SelectedIndex = 0;
                        break;
                    case MagEncodingTypeEnum.AAMVA:
                        cmbEncodeType.SelectedIndex = 1;
                        break;
                    case MagEncodingTypeEnum.Binary:
                        cmbEncodeType.SelectedIndex = 2;
                        break;
                    case MagEncodingTypeEnum.Custom:
                        cmbEncodeType.SelectedIndex = 3;
                        break;
                }
                // Taken from the control after the switch, so the first encode-type change knows
                // whether it is leaving CUSTOM.
                nLastSelected = cmbEncodeType.SelectedIndex;
            }

            // The snapshot is taken only after every control has been set. Apply therefore starts
            // disabled, and later edits are compared with the loaded values.
            GetPageValues();

            // Set last, so from here on every change event re-evaluates Apply.
            bValueFilled = true;
        }

        /// <summary>
        /// This is an alternative fill taken straight from the devmode. Its track type lists start
        /// with the ISO, BINARY, CUSTOM order that ConfigurePerTrackType and Save_magneticSettings
        /// read, with AAMVA added as index 3, which Save leaves unchanged. It
        /// neither takes a snapshot nor sets bValueFilled, so the Apply button keeps comparing
        /// against the last GetPageValues.
        /// </summary>
        public void Fill_MagneticEncode()
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Fill_AdvancedSettings - Enter");

            // cmbEncodeType keeps the ISO, AAMVA, BINARY, CUSTOM order that Save_magneticSettings
            // maps back by index.
            cmbEncodeType.Items.Clear();
            cmbEncodeType.Items.Add("ISO");
            cmbEncodeType.Items.Add("AAMVA");
            cmbEncodeType.Items.Add("BINARY");
            cmbEncodeType.Items.Add("CUSTOM");
            cmbType1.Items.Clear();
            cmbType1.Items.Add("ISO");
            cmbType1.Items.Add("BINARY");
            cmbType1.Items.Add("CUSTOM");
            cmbType1.Items.Add("AAMVA");
            cmbType2.Items.Clear();
            cmbType2.Items.Add("ISO");
            cmbType2.Items.Add("BINARY");
            cmbType2.Items.Add("CUSTOM");
            cmbType2.Items.Add("AAMVA");
            cmbType3.Items.Clear();
            cmbType3.Items.Add("ISO");
            cmbType3.Items.Add("BINARY");
            cmbType3.Items.Add("CUSTOM");
            cmbType3.Items.Add("AAMVA");
            cmbCoercivity.Items.Clear();
            cmbCoercivity.Items.Add("Low");
            cmbCoercivity.Items.Add("High");

            var mainWindow = Application.Current.MainWindow as MainWindow;
            // The four check boxes are copied straight from the devmode flags. Their enabled
            // states are decided below from the encoding box.
            btnMagneticEncoding.IsChecked = mainWindow.m_Devmode.magData.magEncodeEnabled;
            btnOnlyEncodeCards.IsChecked = mainWindow.m_Devmode.magData.magEncodeOnly;
            btnVerification.IsChecked = mainWindow.m_Devmode.magData.MagVerifyRequired;
            btnEraseBeforeEncode.IsChecked = mainWindow.m_Devmode.magData.magEraseEncode;

            // LowCo shows as index 0 and any other coercivity as index 1.
            cmbCoercivity.SelectedIndex = (mainWindow.m_Devmode.magData.magEncodeCoercivity == MagCoercivityEnum.LowCo) ? 0 : 1;
            // This sets the index from the enum's numeric value. The switch below then overwrites
            // it for each of the four named types.
            cmbEncodeType.SelectedIndex = (int)mainWindow.m_Devmode.magData.magEncodeType;

            switch (mainWindow.m_Devmode.magData.magEncodeType)
            {
                case MagEncodingTypeEnum.ISO:
                    cmbEncodeType.SelectedIndex = 0;
                    break;
                case MagEncodingTypeEnum.AAMVA:
                    cmbEncodeType.SelectedIndex = 1;
                    break;
                case MagEncodingTypeEnum.Binary:
                    cmbEncodeType.SelectedIndex = 2;
                    break;
                case MagEncodingTypeEnum.Custom:
                    cmbEncodeType.SelectedIndex = 3;
                    break;
            }

            // Only track 1's data format decides the Hex box here.
            btnHex.IsChecked = (mainWindow.m_Devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.Hex) ? true : false;

            // Fills the density, character and parity lists and all sentinel and offset boxes from
            // the devmode before the enabled states are set.
            Fill_AllTrackFields();

            // A null encoding check state goes to the else branch and enables the dependents,
            // because null == false evaluates to false.
            if (btnMagneticEncoding.IsChecked == false)
            {
                btnOnlyEncodeCards.IsEnabled = false;
                btnVerification.IsEnabled = false;
                cmbCoercivity.IsEnabled = false;
                cmbEncodeType.IsEnabled = false;
                Tab1.IsEnabled = false;
                Tab2.IsEnabled = false;
                Tab3.IsEnabled = false;
                btnHex.IsEnabled = false;
                gridTrack1.IsEnabled = false;
                gridTrack2.IsEnabled = false;
                gridTrack3.IsEnabled = false;

            }
            else
            {
                btnOnlyEncodeCards.IsEnabled = true;
                btnVerification.IsEnabled = true;
                cmbCoercivity.IsEnabled = true;
                cmbEncodeType.IsEnabled = true;
                Tab1.IsEnabled = true;
                Tab2.IsEnabled = true;
                Tab3.IsEnabled = true;
                btnHex.IsEnabled = true;
                gridTrack1.IsEnabled = true;
                gridTrack2.IsEnabled = true;
                gridTrack3.IsEnabled = true;
            }
            // Disables every per-track control on all three tracks whatever the branch above did.
            // The track fields stay locked until ConfigurePerTrackType or the encode-type handler
            // enables them.
            EnableControls(0, false);

            // In CUSTOM mode each track type is selected by index in this method's list order: ISO
            // 0, BINARY 1, CUSTOM 2, AAMVA 3. A type the switch does not list leaves that combo
            // unchanged.
            if (mainWindow.m_Devmode.magData.magEncodeType == MagEncodingTypeEnum.Custom)
            {
                switch (mainWindow.m_Devmode.magData.trackAttributes1.TrackType)
                {
                    case MagEncodingTypeEnum.ISO:
                        cmbType1.SelectedIndex = 0;
                        break;
                    case MagEncodingTypeEnum.AAMVA:
                        cmbType1.SelectedIndex = 3;
                        break;
                    case MagEncodingTypeEnum.Binary:
                        cmbType1.SelectedIndex = 1;
                        break;
                    case MagEncodingTypeEnum.Custom:
                        cmbType1.SelectedIndex = 2;
                        break;
                }
                switch (mainWindow.m_Devmode.magData.trackAttributes2.TrackType)
                {
                    case MagEncodingTypeEnum.ISO:
                        cmbType2.SelectedIndex = 0;
                        break;
                    case MagEncodingTypeEnum.AAMVA:
                        cmbType2.SelectedIndex = 3;
                        break;
                    case MagEncodingTypeEnum.Binary:
                        cmbType2.SelectedIndex = 1;
                        break;
                    case MagEncodingTypeEnum.Custom:
                        cmbType2.SelectedIndex = 2;
                        break;
                }
                switch (mainWindow.m_Devmode.magData.trackAttributes3.TrackType)
                {
                    case MagEncodingTypeEnum.ISO:
                        cmbType3.SelectedIndex = 0;
                        break;
                    case MagEncodingTypeEnum.AAMVA:
                        cmbType3.SelectedIndex = 3;
                        break;
                    case MagEncodingTypeEnum.Binary:
                        cmbType3.SelectedIndex = 1;
                        break;
                    case MagEncodingTypeEnum.Custom:
                        cmbType3.SelectedIndex = 2;
                        break;
                }
            }
            else
            {
                // Every other mode shows ISO on all three tracks.
                cmbType1.SelectedIndex = 0;
                cmbType2.SelectedIndex = 0;
                cmbType3.SelectedIndex = 0;
            }
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Fill_AdvancedSettings - Exit");
        }

        /// <summary>
        /// Rebuilds the density (75, 210), character (5, 7) and parity lists for all three tracks,
        /// then selects items by value from the devmode. A value missing from a list, such as a
        /// density of 100 or a charSize of "3", matches no item and leaves that combo unselected.
        /// </summary>
        public void Fill_AllTrackFields()
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Fill_AllTrackFields - Enter");

            T1Density.Items.Clear();
            T1Density.Items.Add("75");
            T1Density.Items.Add("210");

            T2Density.Items.Clear();
            T2Density.Items.Add("75");
            T2Density.Items.Add("210");

            T3Density.Items.Clear();
            T3Density.Items.Add("75");
            T3Density.Items.Add("210");


            T1Char.Items.Clear();
            T1Char.Items.Add("5");
            T1Char.Items.Add("7");

            T2Char.Items.Clear();
            T2Char.Items.Add("5");
            T2Char.Items.Add("7");

            T3Char.Items.Clear();
            T3Char.Items.Add("5");
            T3Char.Items.Add("7");


            // Parity items are lower-case here, while the other fill paths add Odd and Even. Code
            // in this class reads parity by index, not by text.
            T1Parity.Items.Clear();
            T1Parity.Items.Add("odd");
            T1Parity.Items.Add("even");

            T2Parity.Items.Clear();
            T2Parity.Items.Add("odd");
            T2Parity.Items.Add("even");

            T3Parity.Items.Clear();
            T3Parity.Items.Add("odd");
            T3Parity.Items.Add("even");

            var mainWindow = Application.Current.MainWindow as MainWindow;
            // SelectedItem is matched by string value, so a stored density of 210 selects "210",
            // index 1.
            T1Density.SelectedItem = mainWindow.m_Devmode.magData.trackAttributes1.trackDensity.ToString();
            T2Density.SelectedItem = mainWindow.m_Devmode.magData.trackAttributes2.trackDensity.ToString();
            T3Density.SelectedItem = mainWindow.m_Devmode.magData.trackAttributes3.trackDensity.ToString();

            // charSize is already a string, so ToString returns the same text. "7" selects index
            // 1.
            T1Char.SelectedItem = mainWindow.m_Devmode.magData.trackAttributes1.charSize.ToString();
            T2Char.SelectedItem = mainWindow.m_Devmode.magData.trackAttributes2.charSize.ToString();
            T3Char.SelectedItem = mainWindow.m_Devmode.magData.trackAttributes3.charSize.ToString();

            // Parity 0 selects "even" (index 1) and any other value selects "odd" (index 0).
            T1Parity.SelectedItem = (mainWindow.m_Devmode.magData.trackAttributes1.parity == 0) ? "even" : "odd";
            T2Parity.SelectedItem = (mainWindow.m_Devmode.magData.trackAttributes2.parity == 0) ? "even" : "odd";
            T3Parity.SelectedItem = (mainWindow.m_Devmode.magData.trackAttributes3.parity == 0) ? "even" : "odd";

            // Each sentinel char becomes a one-character string. A '\0' sentinel gives a
            // one-character string holding that null char, not an empty box.
            T1StartSentinel.Text = mainWindow.m_Devmode.magData.trackAttributes1.sentinelStart.ToString();
            T2StartSentinel.Text = mainWindow.m_Devmode.magData.trackAttributes2.sentinelStart.ToString();
            T3StartSentinel.Text = mainWindow.m_Devmode.magData.trackAttributes3.sentinelStart.ToString();

            // The offset box shows sentinelFormat as a decimal number, so a byte of 2 shows as
            // "2".
            T1StartOffset.Text = mainWindow.m_Devmode.magData.trackAttributes1.sentinelFormat.ToString();
            T2StartOffset.Text = mainWindow.m_Devmode.magData.trackAttributes2.sentinelFormat.ToString();
            T3StartOffset.Text = mainWindow.m_Devmode.magData.trackAttributes3.sentinelFormat.ToString();

            // The end sentinel goes into the box named *EndOffset, the same box btnApply_Click
            // checks.
            T1EndOffset.Text = mainWindow.m_Devmode.magData.trackAttributes1.sentinelEnd.ToString();
            T2EndOffset.Text = mainWindow.m_Devmode.magData.trackAttributes2.sentinelEnd.ToString();
            T3EndOffset.Text = mainWindow.m_Devmode.magData.trackAttributes3.sentinelEnd.ToString();

            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Fill_AllTrackFields - Exit");
        }

        /// <summary>
        /// Copies the controls into mainWindow.m_Devmode without writing any file; btnApply_Click
        /// saves afterwards. It needs a selected item in every density and character-size combo and
        /// a non-empty start and end sentinel box on every track. Int32.Parse on null, ToString on
        /// a null item and indexing [0] of an empty array all throw. btnApply_Click checks the six
        /// sentinel boxes before calling it.
        /// </summary>
        public void Save_magneticSettings()
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Save_magneticSettings - Enter");

            var mainWindow = Application.Current.MainWindow as MainWindow;
            // Density items are the strings "75" and "210", so the parse yields 75 or 210.
            mainWindow.m_Devmode.magData.trackAttributes1.trackDensity = Int32.Parse((string)T1Density.SelectedItem);
            mainWindow.m_Devmode.magData.trackAttributes2.trackDensity = Int32.Parse((string)T2Density.SelectedItem);
            mainWindow.m_Devmode.magData.trackAttributes3.trackDensity = Int32.Parse((string)T3Density.SelectedItem);

            // Character size is stored as the item text, for example "7".
            mainWindow.m_Devmode.magData.trackAttributes1.charSize = T1Char.SelectedItem.ToString();
            mainWindow.m_Devmode.magData.trackAttributes2.charSize = T2Char.SelectedItem.ToString();
            mainWindow.m_Devmode.magData.trackAttributes3.charSize = T3Char.SelectedItem.ToString();

            // Parity is stored as the selected index, which is -1 when nothing is selected.
            mainWindow.m_Devmode.magData.trackAttributes1.parity = T1Parity.SelectedIndex;
            mainWindow.m_Devmode.magData.trackAttributes2.parity = T2Parity.SelectedIndex;
            mainWindow.m_Devmode.magData.trackAttributes3.parity = T3Parity.SelectedIndex;

            // Only the first character of each sentinel box is kept, so "%AB" stores '%'.
            mainWindow.m_Devmode.magData.trackAttributes1.sentinelStart = T1StartSentinel.Text.ToCharArray()[0];
            mainWindow.m_Devmode.magData.trackAttributes2.sentinelStart = T2StartSentinel.Text.ToCharArray()[0];
            mainWindow.m_Devmode.magData.trackAttributes3.sentinelStart = T3StartSentinel.Text.ToCharArray()[0];

            // TryParse sets nOffset to 0 when it fails, so a blank or non-numeric offset saves as
            // 0. The byte cast keeps the low 8 bits, so 300 saves as 44 and -1 as 255.
            int nOffset = 0;
            Int32.TryParse(T1StartOffset.Text, out nOffset);
            mainWindow.m_Devmode.magData.trackAttributes1.sentinelFormat = (byte)(nOffset);
            Int32.TryParse(T2StartOffset.Text, out nOffset);
            mainWindow.m_Devmode.magData.trackAttributes2.sentinelFormat = (byte)(nOffset);
            Int32.TryParse(T3StartOffset.Text, out nOffset);
            mainWindow.m_Devmode.magData.trackAttributes3.sentinelFormat = (byte)(nOffset);

            // End sentinels keep only their first character too.
            mainWindow.m_Devmode.magData.trackAttributes1.sentinelEnd = T1EndOffset.Text.ToCharArray()[0];
            mainWindow.m_Devmode.magData.trackAttributes2.sentinelEnd = T2EndOffset.Text.ToCharArray()[0];
            mainWindow.m_Devmode.magData.trackAttributes3.sentinelEnd = T3EndOffset.Text.ToCharArray()[0];

            // Check boxes are saved as IsChecked == true, so an indeterminate state saves as
            // false.
            mainWindow.m_Devmode.magData.magEncodeEnabled     = (btnMagneticEncoding.IsChecked == true);
            mainWindow.m_Devmode.magData.magEncodeOnly        = (btnOnlyEncodeCards.IsChecked == true);
            mainWindow.m_Devmode.magData.MagVerifyRequired    = (btnVerification.IsChecked == true);
            mainWindow.m_Devmode.magData.magEraseEncode       = (btnEraseBeforeEncode.IsChecked == true);
            // One Hex check box sets the data format of all three tracks.
            mainWindow.m_Devmode.magData.trackAttributes1.trackDataFormat = (btnHex.IsChecked == true)?MagDataFormatEnum.Hex:MagDataFormatEnum.Ascii;
            mainWindow.m_Devmode.magData.trackAttributes2.trackDataFormat = (btnHex.IsChecked == true) ? MagDataFormatEnum.Hex : MagDataFormatEnum.Ascii;
            mainWindow.m_Devmode.magData.trackAttributes3.trackDataFormat = (btnHex.IsChecked == true) ? MagDataFormatEnum.Hex : MagDataFormatEnum.Ascii;
            // Index 0 ("Low") is saved as LowCo and index 1 ("High") as HighCo.
            // Fill_AdvancedSettings and Fill_MagneticEncode use the same mapping when loading, so
            // all three must change together.
            mainWindow.m_Devmode.magData.magEncodeCoercivity = (cmbCoercivity.SelectedIndex == 0) ? MagCoercivityEnum.LowCo : MagCoercivityEnum.HighCo;
            // An encode-type index outside 0–3, such as -1 when nothing is selected, leaves
            // magEncodeType unchanged.
            switch (cmbEncodeType.SelectedIndex)
            {
                case 0:
                    mainWindow.m_Devmode.magData.magEncodeType = MagEncodingTypeEnum.ISO;
                    break;
                case 1:
                    mainWindow.m_Devmode.magData.magEncodeType = MagEncodingTypeEnum.AAMVA;
                    break;
                case 2:
                    mainWindow.m_Devmode.magData.magEncodeType = MagEncodingTypeEnum.Binary;
                    break;
                case 3:
                    mainWindow.m_Devmode.magData.magEncodeType = MagEncodingTypeEnum.Custom;
                    break;
            }
            // Per-track types are saved only in CUSTOM mode, using the list order ISO 0, BINARY 1,
            // CUSTOM 2.
            if (cmbEncodeType.SelectedIndex == 3)
            {
                switch (cmbType1.SelectedIndex)
                {
                    case 0:
                        mainWindow.m_Devmode.magData.trackAttributes1.TrackType = MagEncodingTypeEnum.ISO;
                        break;
                    case 1:
                        mainWindow.m_Devmode.magData.trackAttributes1.TrackType = MagEncodingTypeEnum.Binary;
                        break;
                    case 2:
                        mainWindow.m_Devmode.magData.trackAttributes1.TrackType = MagEncodingTypeEnum.Custom;
                        break;
                }
                switch (cmbType2.SelectedIndex)
                {
                    case 0:
                        mainWindow.m_Devmode.magData.trackAttributes2.TrackType = MagEncodingTypeEnum.ISO;
                        break;
                    case 1:
                        mainWindow.m_Devmode.magData.trackAttributes2.TrackType = MagEncodingTypeEnum.Binary;
                        break;
                    case 2:
                        mainWindow.m_Devmode.magData.trackAttributes2.TrackType = MagEncodingTypeEnum.Custom;
                        break;
                }
                switch (cmbType3.SelectedIndex)
                {
                    case 0:
                        mainWindow.m_Devmode.magData.trackAttributes3.TrackType = MagEncodingTypeEnum.ISO;
                        break;
                    case 1:
                        mainWindow.m_Devmode.magData.trackAttributes3.TrackType = MagEncodingTypeEnum.Binary;
                        break;
                    case 2:
                        mainWindow.m_Devmode.magData.trackAttributes3.TrackType = MagEncodingTypeEnum.Custom;
                        break;
                }
            }
            else
            {
                // Every other mode resets all three tracks to ISO, whatever the type combos show.
                mainWindow.m_Devmode.magData.trackAttributes1.TrackType = MagEncodingTypeEnum.ISO;
                mainWindow.m_Devmode.magData.trackAttributes2.TrackType = MagEncodingTypeEnum.ISO;
                mainWindow.m_Devmode.magData.trackAttributes3.TrackType = MagEncodingTypeEnum.ISO;
            }
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Save_magneticSettings - Exit");
        }

        /// <summary>
        /// Checks the sentinel boxes, copies the controls into the devmode, writes it to the
        /// printer's XML config file, reports the result, calls ApplySettings and takes a new
        /// snapshot. NotifyChanges also calls it with null event args, which this handler never
        /// reads.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - btnApply_Click - Enter");
            
            // The first empty sentinel box stops the whole apply with an error before anything is
            // copied. The boxes are checked in this order: start sentinels for tracks 1–3, then
            // end sentinels for tracks 1–3.
            if (T1StartSentinel.Text.Length == 0)
            {
                // The message box uses the printer name as its caption, like every other message
                // on this page.
                MessageBox.Show("Please enter a valid track 1 start sentinel value.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (T2StartSentinel.Text.Length == 0)
            {
                MessageBox.Show("Please enter a valid track 2 start sentinel value.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (T3StartSentinel.Text.Length == 0)
            {
                MessageBox.Show("Please enter a valid track 3 start sentinel value.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (T1EndOffset.Text.Length == 0)
            {
                MessageBox.Show("Please enter a valid track 1 end sentinel value.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (T2EndOffset.Text.Length == 0)
            {
                MessageBox.Show("Please enter a valid track 2 end sentinel value.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (T3EndOffset.Text.Length == 0)
            {
                MessageBox.Show("Please enter a valid track 3 end sentinel value.", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Has to run before SaveDevmodeXML so the file receives the edited values rather than
            // the old devmode.
            Save_magneticSettings();

            var mainWindow = Application.Current.MainWindow as MainWindow;
            DevModeParser parser = new DevModeParser();

            // The file sits in a Config folder under the all-users profile directory. It is named
            // from the printer's full name, serial number and IP address joined with underscores,
            // so each printer instance keeps its own file.
            String configName = Environment.GetEnvironmentVariable("ALLUSERSPROFILE")
                               + "\\ZC Printer Drivers"
                               + "\\Config"
                               + "\\"
                               + ((App)Application.Current).PrinterFullname + "_"
                               + ((App)Application.Current).PrinterSerialNo + "_"
                               + ((App)Application.Current).PrinterIPAddress
                               + ".xml";
            // The devmode is passed by ref. Whether the save succeeds or fails only changes which
            // message is shown.
            bool res = parser.SaveDevmodeXML(configName, ref mainWindow.m_Devmode);
            if (res)
            {
                // Success and failure use the same caption; only the icon and text differ.
                MessageBox.Show("Magnetic Encoding settings have been applied successfully", ((App)Application.Current).PrinterName,  MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("Failed to apply Magnetic Encoding settings", ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - btnApply_Click - Exit");

            ((App)Application.Current).ApplySettings();

            // ApplySettings runs and the snapshot is retaken whether or not the save succeeded.
            GetPageValues();

            // After the new snapshot every control matches PageControls, so Apply stays off until
            // the next edit.
            btnApply.IsEnabled = false;
        }

        /// <summary>
        /// Toggles the same dependent controls as the fill methods. Only an explicit false disables
        /// them, so a null state counts as checked. It sets enabled states on the grids and tabs
        /// only, so per-field states set inside the grids, such as by ConfigurePerTrackType, return
        /// once a grid is enabled again.
        /// </summary>
        private void btnMagneticEncoding_Click(object sender, RoutedEventArgs e)
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - btnMagneticEncoding_Click - Enter");
            
            if (btnMagneticEncoding.IsChecked == false)
            {
                btnOnlyEncodeCards.IsEnabled = false;
                btnVerification.IsEnabled = false;
                cmbCoercivity.IsEnabled = false;
                cmbEncodeType.IsEnabled = false;
                Tab1.IsEnabled = false;
                Tab2.IsEnabled = false;
                Tab3.IsEnabled = false;
                gridTrack1.IsEnabled = false;
                gridTrack2.IsEnabled = false;
                gridTrack3.IsEnabled = false;
                btnHex.IsEnabled = false;
            }
            else
            {
                btnOnlyEncodeCards.IsEnabled = true;
                btnVerification.IsEnabled = true;
                cmbCoercivity.IsEnabled = true;
                cmbEncodeType.IsEnabled = true;
                Tab1.IsEnabled = true;
                Tab2.IsEnabled = true;
                Tab3.IsEnabled = true;
                gridTrack1.IsEnabled = true;
                gridTrack2.IsEnabled = true;
                gridTrack3.IsEnabled = true;
                btnHex.IsEnabled = true;
            }
            // The encoding box is part of the snapshot, so toggling it twice leaves Apply off.
            UpdateApplyBtnStatus();
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - btnMagneticEncoding_Click - Exit");

        }

        /// <summary>
        /// Sets the enabled state of the seven per-track controls. nTrack 0 means all three tracks
        /// and 1–3 means a single track; any other value changes nothing. Tabs and grids are never
        /// touched.
        /// </summary>
        public void EnableControls(int nTrack, bool bEnable)
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - EnableControls - Enter");

            if (nTrack == 0)
            {
                cmbType1.IsEnabled = bEnable;
                T1Char.IsEnabled = bEnable;
                T1Density.IsEnabled = bEnable;
                T1EndOffset.IsEnabled = bEnable;
                T1Parity.IsEnabled = bEnable;
                T1StartOffset.IsEnabled = bEnable;
                T1StartSentinel.IsEnabled = bEnable;

                cmbType2.IsEnabled = bEnable;
                T2Char.IsEnabled = bEnable;
                T2Density.IsEnabled = bEnable;
                T2EndOffset.IsEnabled = bEnable;
                T2Parity.IsEnabled = bEnable;
                T2StartOffset.IsEnabled = bEnable;
                T2StartSentinel.IsEnabled = bEnable;

                cmbType3.IsEnabled = bEnable;
                T3Char.IsEnabled = bEnable;
                T3Density.IsEnabled = bEnable;
                T3EndOffset.IsEnabled = bEnable;
                T3Parity.IsEnabled = bEnable;
                T3StartOffset.IsEnabled = bEnable;
                T3StartSentinel.IsEnabled = bEnable;
            }
            else if (nTrack == 1)
            {
                // Track 1 covers its type combo, character size, density, end sentinel, parity,
                // offset and start sentinel, the same seven controls as in the nTrack 0 branch.
                cmbType1.IsEnabled = bEnable;
                T1Char.IsEnabled = bEnable;
                T1Density.IsEnabled = bEnable;
                T1EndOffset.IsEnabled = bEnable;
                T1Parity.IsEnabled = bEnable;
                T1StartOffset.IsEnabled = bEnable;
                T1StartSentinel.IsEnabled = bEnable;
            }
            else if (nTrack == 2)
            {
                cmbType2.IsEnabled = bEnable;
                T2Char.IsEnabled = bEnable;
                T2Density.IsEnabled = bEnable;
                T2EndOffset.IsEnabled = bEnable;
                T2Parity.IsEnabled = bEnable;
                T2StartOffset.IsEnabled = bEnable;
                T2StartSentinel.IsEnabled = bEnable;
            }
            else if (nTrack == 3)
            {
                cmbType3.IsEnabled = bEnable;
                T3Char.IsEnabled = bEnable;
                T3Density.IsEnabled = bEnable;
                T3EndOffset.IsEnabled = bEnable;
                T3Parity.IsEnabled = bEnable;
                T3StartOffset.IsEnabled = bEnable;
                T3StartSentinel.IsEnabled = bEnable;
            }
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - EnableControls - Exit");
        }

        /// <summary>
        /// Reloads the track controls for the new encode type. When the user leaves CUSTOM, the
        /// custom track fields are first stored in the devmode so they can be shown again later.
        /// The track selections are then cleared and refilled from ISO or AAMVA presets, from
        /// presets when the devmode has no start sentinels, or from the stored devmode values.
        /// These devmode writes happen before and without Apply.
        /// </summary>
        private void cmbEncodeType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbEncodeType_SelectionChanged - Enter");

            int nVal = 0;
            // nLastSelected still holds the previous index here, and 3 means the user is leaving
            // CUSTOM.
            if (nLastSelected == 3)
            {
                // Each field is copied only when its box is not empty, so a blank box keeps the
                // devmode value. Non-numeric density or offset text still passes this check and
                // stores 0 through TryParse.
                if (T1Density.Text.Length > 0)
                {
                    Int32.TryParse(T1Density.Text, out nVal);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.trackDensity = nVal;
                }
                if (T1Char.Text.Length > 0)
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.charSize = T1Char.Text;
                }
                // Parity is tested on its displayed text but stored as SelectedIndex.
                if (T1Parity.Text.Length > 0)
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.parity = T1Parity.SelectedIndex;
                }
                if (T1StartOffset.Text.Length > 0)
                {
                    // The offset is narrowed to a byte as in Save_magneticSettings, so 300 stores
                    // 44.
                    Int32.TryParse(T1StartOffset.Text, out nVal);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.sentinelFormat = (byte)nVal;
                }
                if (T1StartSentinel.Text.Length > 0)
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.sentinelStart = T1StartSentinel.Text.ToCharArray()[0];
                }
                if (T1EndOffset.Text.Length > 0)
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.sentinelEnd = T1EndOffset.Text.ToCharArray()[0];
                }
                if (T2Density.Text.Length > 0)
                {
                    Int32.TryParse(T2Density.Text, out nVal);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.trackDensity = nVal;
                }
                if (T2Char.Text.Length > 0)
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.charSize = T2Char.Text;
                }
                if (T2Parity.Text.Length > 0)
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.parity = T2Parity.SelectedIndex;
                }
                if (T2StartOffset.Text.Length > 0)
                {
                    Int32.TryParse(T2StartOffset.Text, out nVal);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.sentinelFormat = (byte)nVal;
                }
                if (T2StartSentinel.Text.Length > 0)
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.sentinelStart = T2StartSentinel.Text.ToCharArray()[0];
                }
                if (T2EndOffset.Text.Length > 0)
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.sentinelEnd = T2EndOffset.Text.ToCharArray()[0];
                }
                if (T3Density.Text.Length > 0)
                {
                    Int32.TryParse(T3Density.Text, out nVal);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.trackDensity = nVal;
                }
                if (T3Char.Text.Length > 0)
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.charSize = T3Char.Text;
                }
                if (T3Parity.Text.Length > 0)
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.parity = T3Parity.SelectedIndex;
                }
                if (T3StartOffset.Text.Length > 0)
                {
                    Int32.TryParse(T3StartOffset.Text, out nVal);
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.sentinelFormat = (byte)nVal;
                }
                if (T3StartSentinel.Text.Length > 0)
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.sentinelStart = T3StartSentinel.Text.ToCharArray()[0];
                }
                if (T3EndOffset.Text.Length > 0)
                {
                    (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.sentinelEnd = T3EndOffset.Text.ToCharArray()[0];
                }
            }

            // Updated before the rewrite, so the next encode-type change is compared with this
            // selection.
            nLastSelected = cmbEncodeType.SelectedIndex;

            // Clearing the selections to -1 first makes each preset index set below a real
            // selection change, even when the same index was selected before.
            T1Density.SelectedIndex = -1;
            T2Density.SelectedIndex = -1;
            T3Density.SelectedIndex = -1;
            
            T1Char.SelectedIndex = -1;
            T2Char.SelectedIndex = -1;
            T3Char.SelectedIndex = -1;
            
            T1Parity.SelectedIndex = -1;
            T2Parity.SelectedIndex = -1;
            T3Parity.SelectedIndex = -1;

            // SelectedValue is typed object, so == compares references. It matches because the
            // items were added from identical string literals, which C# interns to one instance.
            // Items built from other strings would never match these tests.
            if (cmbEncodeType.SelectedValue == "ISO")
            {
                // ISO presets are densities 210, 75, 210 and characters 7, 5, 5, with parity index
                // 0 (the first item) on every track. The start sentinels are %, ;, ;, each ending
                // with ?. The track types are forced to ISO and locked.
                T1Density.SelectedIndex = 1;
                T2Density.SelectedIndex = 0;
                T3Density.SelectedIndex = 1;
                cmbType1.SelectedIndex = 0;
                cmbType2.SelectedIndex = 0;
                cmbType3.SelectedIndex = 0;
                cmbType1.IsEnabled = false;
                cmbType2.IsEnabled = false;
                cmbType3.IsEnabled = false;

                // The character lists are rebuilt as 5 and 7 because a CUSTOM Binary track may
                // have left the 3–7 list.
                T1Char.Items.Clear();
                T1Char.Items.Add("5");
                T1Char.Items.Add("7");

                T2Char.Items.Clear();
                T2Char.Items.Add("5");
                T2Char.Items.Add("7");

                T3Char.Items.Clear();
                T3Char.Items.Add("5");
                T3Char.Items.Add("7");

                T1Char.SelectedIndex = 1;
                T2Char.SelectedIndex = 0;
                T3Char.SelectedIndex = 0;

                T1Parity.SelectedIndex = 0;
                T2Parity.SelectedIndex = 0;
                T3Parity.SelectedIndex = 0;

                T1StartOffset.Text = "0";
                T2StartOffset.Text = "0";
                T3StartOffset.Text = "0";

                T1StartSentinel.Text = "%";
                T2StartSentinel.Text = ";";
                T3StartSentinel.Text = ";";

                T1EndOffset.Text = "?";
                T2EndOffset.Text = "?";
                T3EndOffset.Text = "?";
            }
            else if (cmbEncodeType.SelectedValue == "AAMVA")
            {
                // AAMVA differs from ISO only on track 3, which gets 7-bit characters and a '%'
                // start sentinel.
                T1Density.SelectedIndex = 1;
                T2Density.SelectedIndex = 0;
                T3Density.SelectedIndex = 1;

                T1Char.Items.Clear();
                T1Char.Items.Add("5");
                T1Char.Items.Add("7");

                T2Char.Items.Clear();
                T2Char.Items.Add("5");
                T2Char.Items.Add("7");

                T3Char.Items.Clear();
                T3Char.Items.Add("5");
                T3Char.Items.Add("7");

                T1Char.SelectedIndex = 1;
                T2Char.SelectedIndex = 0;
                T3Char.SelectedIndex = 1;

                cmbType1.IsEnabled = false;
                cmbType2.IsEnabled = false;
                cmbType3.IsEnabled = false;

                cmbType1.SelectedIndex = 0;
                cmbType2.SelectedIndex = 0;
                cmbType3.SelectedIndex = 0;

                T1Parity.SelectedIndex = 0;
                T2Parity.SelectedIndex = 0;
                T3Parity.SelectedIndex = 0;

                T1StartOffset.Text = "0";
                T2StartOffset.Text = "0";
                T3StartOffset.Text = "0";

                T1StartSentinel.Text = "%";
                T2StartSentinel.Text = ";";
                T3StartSentinel.Text = "%";

                T1EndOffset.Text = "?";
                T2EndOffset.Text = "?";
                T3EndOffset.Text = "?";
            }
            else if (cmbEncodeType.SelectedValue == "CUSTOM" || cmbEncodeType.SelectedValue == "BINARY")
            {
                // A start sentinel of '\0' on all three tracks is taken as a devmode with no
                // stored track data, and ISO-style presets are loaded. If any one track has a
                // non-zero start, all values come from the devmode instead.
                if(((Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.sentinelStart == 0) &&
                    ((Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.sentinelStart == 0) &&
                    ((Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.sentinelStart == 0)
                )
                {
                    T1Density.SelectedIndex = 1;
                    T2Density.SelectedIndex = 0;
                    T3Density.SelectedIndex = 1;
                    cmbType1.SelectedIndex = 0;
                    cmbType2.SelectedIndex = 0;
                    cmbType3.SelectedIndex = 0;

                    // The type combos are unlocked only for CUSTOM. BINARY keeps them locked on
                    // ISO.
                    if (cmbEncodeType.SelectedValue == "CUSTOM")
                    {
                        cmbType1.IsEnabled = true;
                        cmbType2.IsEnabled = true;
                        cmbType3.IsEnabled = true;
                    }
                    else
                    {
                        cmbType1.IsEnabled = false;
                        cmbType2.IsEnabled = false;
                        cmbType3.IsEnabled = false;
                        cmbType1.SelectedIndex = 0;
                        cmbType2.SelectedIndex = 0;
                        cmbType3.SelectedIndex = 0;
                    }

                    T1Char.Items.Clear();
                    T1Char.Items.Add("5");
                    T1Char.Items.Add("7");

                    T2Char.Items.Clear();
                    T2Char.Items.Add("5");
                    T2Char.Items.Add("7");

                    T3Char.Items.Clear();
                    T3Char.Items.Add("5");
                    T3Char.Items.Add("7");

                    T1Char.SelectedIndex = 1;
                    T2Char.SelectedIndex = 0;
                    T3Char.SelectedIndex = 0;

                    T1Parity.SelectedIndex = 0;
                    T2Parity.SelectedIndex = 0;
                    T3Parity.SelectedIndex = 0;

                    T1StartOffset.Text = "0";
                    T2StartOffset.Text = "0";
                    T3StartOffset.Text = "0";

                    T1StartSentinel.Text = "%";
                    T2StartSentinel.Text = ";";
                    T3StartSentinel.Text = ";";

                    T1EndOffset.Text = "?";
                    T2EndOffset.Text = "?";
                    T3EndOffset.Text = "?";
                }
                else
                {
                    // Density is set through Text so the stored number, such as "210", selects its
                    // matching item.
                    T1Density.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.trackDensity.ToString();
                    T2Density.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.trackDensity.ToString();
                    T3Density.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.trackDensity.ToString();

                    if (cmbEncodeType.SelectedValue == "CUSTOM")
                    {
                        cmbType1.IsEnabled = true;
                        cmbType2.IsEnabled = true;
                        cmbType3.IsEnabled = true;
                        // Each stored track type is shown by name. MagEncodingTypeEnum.Binary
                        // becomes "Binary" and then "BINARY", which matches the item text.
                        cmbType1.SelectedValue = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.TrackType.ToString().ToUpperInvariant();
                        cmbType2.SelectedValue = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.TrackType.ToString().ToUpperInvariant();
                        cmbType3.SelectedValue = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.TrackType.ToString().ToUpperInvariant();
                    }
                    else
                    {
                        cmbType1.IsEnabled = false;
                        cmbType2.IsEnabled = false;
                        cmbType3.IsEnabled = false;
                        cmbType1.SelectedIndex = 0;
                        cmbType2.SelectedIndex = 0;
                        cmbType3.SelectedIndex = 0;
                    }

                    if (cmbEncodeType.SelectedValue == "CUSTOM")
                    {
                        // In CUSTOM each track is then set up from its own type index, which also
                        // reloads that track's stored devmode values.
                        ConfigurePerTrackType(cmbType1.SelectedIndex, 1, T1Density, T1Parity, T1Char, cmbType1, T1StartSentinel, T1EndOffset, T1StartOffset);
                        ConfigurePerTrackType(cmbType2.SelectedIndex, 2, T2Density, T2Parity, T2Char, cmbType2, T2StartSentinel, T2EndOffset, T2StartOffset);
                        ConfigurePerTrackType(cmbType3.SelectedIndex, 3, T3Density, T3Parity, T3Char, cmbType3, T3StartSentinel, T3EndOffset, T3StartOffset);
                    }
                    else
                    {
                        // BINARY restores character size and sentinels from the devmode, but
                        // forces parity index 1 and an offset of "0".
                        T1Char.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.charSize.ToString();
                        T2Char.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.charSize.ToString();
                        T3Char.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.charSize.ToString();

                        T1Parity.SelectedIndex = 1;
                        T2Parity.SelectedIndex = 1;
                        T3Parity.SelectedIndex = 1;

                        T1StartOffset.Text = "0";
                        T2StartOffset.Text = "0";
                        T3StartOffset.Text = "0";

                        T1StartSentinel.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.sentinelStart.ToString();
                        T2StartSentinel.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.sentinelStart.ToString();
                        T3StartSentinel.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.sentinelStart.ToString();

                        T1EndOffset.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.sentinelEnd.ToString();
                        T2EndOffset.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.sentinelEnd.ToString();
                        T3EndOffset.Text = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.sentinelEnd.ToString();
                    }
                }
            }

            // Every mode except CUSTOM locks all per-track fields except density, which only
            // BINARY leaves selectable. The track types are reset to ISO, index 0. A null
            // SelectedValue also enters this block, since null != "CUSTOM".
            if (cmbEncodeType.SelectedValue != "CUSTOM")
            {
                if (cmbEncodeType.SelectedValue == "BINARY")
                {
                    T1Density.IsEnabled = true;
                    T2Density.IsEnabled = true;
                    T3Density.IsEnabled = true;
                    cmbType1.IsEnabled = false;
                    cmbType2.IsEnabled = false;
                    cmbType3.IsEnabled = false;
                    cmbType1.SelectedIndex = 0;
                    cmbType2.SelectedIndex = 0;
                    cmbType3.SelectedIndex = 0;
                }
                else
                {
                    T1Density.IsEnabled = false;
                    T2Density.IsEnabled = false;
                    T3Density.IsEnabled = false;
                    cmbType1.IsEnabled = false;
                    cmbType2.IsEnabled = false;
                    cmbType3.IsEnabled = false;
                    cmbType1.SelectedIndex = 0;
                    cmbType2.SelectedIndex = 0;
                    cmbType3.SelectedIndex = 0;
                }
                T1Char.IsEnabled = false;
                T2Char.IsEnabled = false;
                T3Char.IsEnabled = false;
                T1Parity.IsEnabled = false;
                T2Parity.IsEnabled = false;
                T3Parity.IsEnabled = false;

                T1StartOffset.IsEnabled = false;
                T2StartOffset.IsEnabled = false;
                T3StartOffset.IsEnabled = false;

                T1StartSentinel.IsEnabled = false;
                T2StartSentinel.IsEnabled = false;
                T3StartSentinel.IsEnabled = false;

                T1EndOffset.IsEnabled = false;
                T2EndOffset.IsEnabled = false;
                T3EndOffset.IsEnabled = false;
            }
            // The comparison runs last, after all control changes made above.
            UpdateApplyBtnStatus();
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbEncodeType_SelectionChanged - Exit");
        }

        /// <summary>
        /// Reconfigures track 1 for its newly selected type and re-checks Apply. The track 2 and 3
        /// handlers do the same for their own controls.
        /// </summary>
        private void cmbType1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbType1_SelectionChanged - Enter");

            // The selected index is passed as the type, so -1 after a list rebuild falls into the
            // preset branch of ConfigurePerTrackType.
            ConfigurePerTrackType(cmbType1.SelectedIndex, 1, T1Density, T1Parity, T1Char, cmbType1, T1StartSentinel, T1EndOffset, T1StartOffset);
            UpdateApplyBtnStatus();
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbType1_SelectionChanged - Exit");
        }

        private void cmbType2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbType2_SelectionChanged - Enter");

            ConfigurePerTrackType(cmbType2.SelectedIndex, 2, T2Density, T2Parity, T2Char, cmbType2, T2StartSentinel, T2EndOffset, T2StartOffset);
            UpdateApplyBtnStatus();
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbType2_SelectionChanged - Exit");
        }

        private void cmbType3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbType3_SelectionChanged - Enter");

            ConfigurePerTrackType(cmbType3.SelectedIndex, 3, T3Density, T3Parity, T3Char, cmbType3, T3StartSentinel, T3EndOffset, T3StartOffset);
            UpdateApplyBtnStatus();
            Communication.JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbType3_SelectionChanged - Exit");
        }

        /// <summary>
        /// Gives the user a chance to apply pending edits, then closes the main window either way.
        /// The NotifyChanges result is not used.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            NotifyChanges();
            var mainWindow = Application.Current.MainWindow as MainWindow;
            mainWindow.Close();
        }

        /// <summary>
        /// This resets the controls only; nothing reaches the devmode or the file until Apply.
        /// Setting cmbEncodeType to 0 loads the ISO track presets through its handler only if ISO
        /// was not already selected. Otherwise the track fields keep their current values, and the
        /// same holds for the cmbType selections. Coercivity index 1 is saved as HighCo.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            // Turning encoding back on also re-enables every dependent control, matching the
            // checked branch of btnMagneticEncoding_Click.
            btnMagneticEncoding.IsChecked = true;
            btnOnlyEncodeCards.IsEnabled = true;
            btnVerification.IsEnabled = true;
            cmbCoercivity.IsEnabled = true;
            cmbEncodeType.IsEnabled = true;
            Tab1.IsEnabled = true;
            Tab2.IsEnabled = true;
            Tab3.IsEnabled = true;
            gridTrack1.IsEnabled = true;
            gridTrack2.IsEnabled = true;
            gridTrack3.IsEnabled = true;
            btnHex.IsEnabled = true;
            // The encode type is set before the track-type resets, so any presets that follow from
            // it are loaded first and the three type combos then end on ISO.
            cmbEncodeType.SelectedIndex = 0;
            cmbCoercivity.SelectedIndex = 1;
            btnVerification.IsChecked = true;
            btnOnlyEncodeCards.IsChecked = false;
            btnHex.IsChecked = false;
            cmbType1.SelectedIndex = 0;
            cmbType2.SelectedIndex = 0;
            cmbType3.SelectedIndex = 0;
            btnEraseBeforeEncode.IsChecked = false;
            // The comparison is made against the last snapshot, so if the page already matched
            // these values, Apply stays off.
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Sets up one track's controls for a type index from the list ISO 0, BINARY 1, CUSTOM 2.
        /// CUSTOM enables everything and loads the stored devmode values. Any other index, -1
        /// included, loads fixed presets and locks every field except possibly density. The devmode
        /// is only read here, never written.
        /// </summary>
        private void ConfigurePerTrackType(int eTrackType,
            int TrackNum,
            ComboBox BitDensity,
            ComboBox LRCParity,
            ComboBox CharSize,
            ComboBox TrackType,
            TextBox StartSentinel,
            TextBox EndSentinel,
            TextBox SentinelOffset)
        {
            var mainWindow = Application.Current.MainWindow as MainWindow;
            // A CUSTOM track widens character size to 3–7 and enables every field, including the
            // type combo.
            if (eTrackType == 2)
            {
                BitDensity.Items.Clear();
                BitDensity.Items.Add("75");
                BitDensity.Items.Add("210");
                BitDensity.IsEnabled = true;

                LRCParity.Items.Clear();
                LRCParity.Items.Add("Odd");
                LRCParity.Items.Add("Even");
                LRCParity.IsEnabled = true;

                StartSentinel.IsEnabled = true;
                EndSentinel.IsEnabled = true;
                SentinelOffset.IsEnabled = true;

                CharSize.Items.Clear();
                CharSize.Items.Add("3");
                CharSize.Items.Add("4");
                CharSize.Items.Add("5");
                CharSize.Items.Add("6");
                CharSize.Items.Add("7");
                CharSize.IsEnabled = true;
                TrackType.IsEnabled = true;

                String sChar = "";
                switch (TrackNum)
                {
                    case 1:
                        sChar = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes1.charSize;
                        break;
                    case 2:
                        sChar = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes2.charSize;
                        break;
                    case 3:
                        sChar = (Application.Current.MainWindow as MainWindow).m_Devmode.magData.trackAttributes3.charSize;
                        break;
                }
                // The stored charSize string is matched against the items, so "7" selects index 4.
                // A size outside 3–7 matches no item.
                CharSize.SelectedValue = sChar;

                switch (TrackNum)
                {
                    default:
                        break;
                    case 1:
                        // Density 210 selects index 1 and any other value, 75 included, selects
                        // index 0. The stored parity is used directly as an index, so only 0 or 1
                        // selects an item.
                        BitDensity.SelectedIndex = (mainWindow.m_Devmode.magData.trackAttributes1.trackDensity == 210) ? 1 : 0;
                        LRCParity.SelectedIndex = mainWindow.m_Devmode.magData.trackAttributes1.parity;
                        StartSentinel.Text = mainWindow.m_Devmode.magData.trackAttributes1.sentinelStart.ToString();
                        EndSentinel.Text = mainWindow.m_Devmode.magData.trackAttributes1.sentinelEnd.ToString();
                        // The offset box shows sentinelFormat as a decimal number.
                        SentinelOffset.Text = mainWindow.m_Devmode.magData.trackAttributes1.sentinelFormat.ToString();
                        break;
                    case 2:
                        BitDensity.SelectedIndex = (mainWindow.m_Devmode.magData.trackAttributes2.trackDensity == 210) ? 1 : 0;
                        LRCParity.SelectedIndex = mainWindow.m_Devmode.magData.trackAttributes2.parity;
                        StartSentinel.Text = mainWindow.m_Devmode.magData.trackAttributes2.sentinelStart.ToString();
                        EndSentinel.Text = mainWindow.m_Devmode.magData.trackAttributes2.sentinelEnd.ToString();
                        SentinelOffset.Text = mainWindow.m_Devmode.magData.trackAttributes2.sentinelFormat.ToString();
                        break;
                    case 3:
                        BitDensity.SelectedIndex = (mainWindow.m_Devmode.magData.trackAttributes3.trackDensity == 210) ? 1 : 0;
                        LRCParity.SelectedIndex = mainWindow.m_Devmode.magData.trackAttributes3.parity;
                        StartSentinel.Text = mainWindow.m_Devmode.magData.trackAttributes3.sentinelStart.ToString();
                        EndSentinel.Text = mainWindow.m_Devmode.magData.trackAttributes3.sentinelEnd.ToString();
                        SentinelOffset.Text = mainWindow.m_Devmode.magData.trackAttributes3.sentinelFormat.ToString();
                        break;
                }
                return;
            }

            // ISO, BINARY and any other index fall through to presets with 5/7 character lists and
            // Odd/Even parity.
            BitDensity.Items.Clear();
            BitDensity.Items.Add("75");
            BitDensity.Items.Add("210");
            LRCParity.Items.Clear();

            LRCParity.Items.Clear();
            LRCParity.Items.Add("Odd");
            LRCParity.Items.Add("Even");

            CharSize.Items.Clear();
            CharSize.Items.Add("5");
            CharSize.Items.Add("7");

            switch (TrackNum)
            {
                case 1:
                    // BINARY keeps the stored density, 210 giving index 1 and anything else index
                    // 0. Other types use the track preset: index 1 (210) for tracks 1 and 3. For
                    // example, track 1 as ISO always shows "210", while track 1 as BINARY with a
                    // stored 75 shows "75".
                    BitDensity.SelectedIndex = (eTrackType == 1) ? (mainWindow.m_Devmode.magData.trackAttributes1.trackDensity == 210) ? 1 : 0:1;
                    LRCParity.SelectedIndex  = 0;
                    StartSentinel.Text       = "%";
                    EndSentinel.Text         = "?";
                    SentinelOffset.Text      = "0";
                    // Character-size presets are 7 for track 1 and 5 for tracks 2 and 3. Every
                    // track gets parity index 0, offset "0" and ? as end.
                    CharSize.SelectedIndex   = 1;
                    break;
                case 2:
                    // Track 2's preset density is index 0, "75", unless the track is BINARY.
                    BitDensity.SelectedIndex = (eTrackType == 1) ? (mainWindow.m_Devmode.magData.trackAttributes2.trackDensity == 210) ? 1 : 0:0;
                    LRCParity.SelectedIndex  = 0;
                    StartSentinel.Text       = ";";
                    EndSentinel.Text         = "?";
                    SentinelOffset.Text      = "0";
                    CharSize.SelectedIndex   = 0;
                    break;
                case 3:
                    BitDensity.SelectedIndex = (eTrackType == 1) ? (mainWindow.m_Devmode.magData.trackAttributes3.trackDensity == 210) ? 1 : 0:1;
                    LRCParity.SelectedIndex  = 0;
                    StartSentinel.Text       = ";";
                    EndSentinel.Text         = "?";
                    SentinelOffset.Text      = "0";
                    CharSize.SelectedIndex   = 0;
                    break;
            }

            // Density is enabled for BINARY and disabled for ISO. Any other index, such as -1,
            // leaves its enabled state unchanged.
            if (eTrackType == 1)
                BitDensity.IsEnabled = true;
            else if (eTrackType == 0)
            {
                BitDensity.IsEnabled = false;
            }

            // Every non-CUSTOM type locks parity, sentinels, offset and character size. The type
            // combo keeps its current state.
            LRCParity.IsEnabled      = false;
            StartSentinel.IsEnabled  = false;
            EndSentinel.IsEnabled    = false;
            SentinelOffset.IsEnabled = false;
            CharSize.IsEnabled       = false;
        }

        /// <summary>
        /// Marks the key handled when the box's current text, before this key is applied, parses to
        /// a number outside 0–9. Text that does not parse counts as 0 and is let through. So "5"
        /// accepts the next key, but "57" marks the following one handled. The event source has to
        /// be a TextBox for the as cast to give a value.
        /// </summary>
        private void T1StartOffset_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            int nVal = 0;
            Int32.TryParse((e.OriginalSource as TextBox).Text, out nVal);
            if (nVal < 0 || nVal > 9)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Applies the same 0–9 rule to text input. The existing text is checked, not the character
        /// being typed.
        /// </summary>
        private void T3StartOffset_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            int nVal = 0;
            Int32.TryParse((e.OriginalSource as TextBox).Text, out nVal);
            if (nVal < 0 || nVal > 9)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Each of the one-line handlers that follow only re-runs the Apply comparison after its
        /// control changes.
        /// </summary>
        private void btnOnlyEncodeCards_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Coercivity changes are compared by index, 0 for Low and 1 for High.
        /// </summary>
        private void cmbCoercivity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void btnVerification_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// The Hex box is one snapshot field, even though saving applies it to all three tracks.
        /// </summary>
        private void btnHex_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }



        /// <summary>
        /// Density, character and parity selection changes re-check Apply. This includes changes
        /// made by code when lists are rebuilt, which bValueFilled keeps from counting until the
        /// first full fill.
        /// </summary>
        private void T1Density_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Start-sentinel text is compared as a whole string, although only its first character is
        /// saved.
        /// </summary>
        private void T1StartSentinel_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
        private void T1Char_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Offset text is compared as a raw string, so "0" and "00" count as different even though
        /// both save as 0.
        /// </summary>
        private void T1StartOffset_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T1Parity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// The end sentinel box is compared by text, like the start sentinel.
        /// </summary>
        private void T1EndOffset_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Track 2 handlers mirror track 1.
        /// </summary>
        private void T2Density_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T2StartSentinel_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T2Char_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T2StartOffset_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T2Parity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T2EndOffset_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Track 3 handlers mirror tracks 1 and 2.
        /// </summary>
        private void T3Density_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T3StartSentinel_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T3Char_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T3StartOffset_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T3Parity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T3EndOffset_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
        /// <summary>
        /// When Apply is enabled, asks whether to apply the pending changes. OK applies them
        /// through btnApply_Click. Cancel disables Apply and leaves the edited values in the
        /// controls. The method returns true in every case.
        /// </summary>
        public bool NotifyChanges()
        {
            bool bret = true;
            if (btnApply.IsEnabled)
            {
                if (MessageBoxResult.OK == MessageBox.Show("Do you want to apply the changes?", ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation))
                {
                    // Apply may still stop at an empty sentinel box and return without saving, and
                    // this method reports true anyway.
                    btnApply_Click(this, null);
                    return true;
                }
                else
                    btnApply.IsEnabled = false;
            }
            // Reached when Apply was off, or after the user cancelled; bret is never changed from
            // true.
            return bret;
        }

        /// <summary>
        /// Erase-before-encode is part of the snapshot, so toggling it updates Apply like the other
        /// check boxes.
        /// </summary>
        private void btnEraseBeforeEncode_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
    }
}
