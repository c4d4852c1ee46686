using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using AdvancedSettings.Communication;
using XMLParser;


namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for AdvancedSetting.xaml
    /// view display/control class
    /// </summary>
    public partial class AdvancedSetting : Page
    {
        /// <summary>
        /// Index of the encode type that was shown before the current selection change.
        /// cmbEncodeType_SelectionChanged copies the custom track boxes into the devmode only when
        /// this is 3 (CUSTOM), then overwrites it with the new index; Fill_AdvancedSettings sets
        /// its starting value.
        /// </summary>
        public int nLastSelected;
        /// <summary>
        /// Record of the control values taken by GetPageValues. UpdateApplyBtnStatus compares each
        /// control against it to decide whether there are unapplied edits; it is taken again at the
        /// end of Fill_AdvancedSettings and after each Apply.
        /// </summary>
        private MagAdvancedSettingsControls PageControls;
        /// <summary>
        /// Stays false until Fill_AdvancedSettings has finished. While it is false
        /// UpdateApplyBtnStatus returns at once, so change handlers that run while the controls are
        /// being filled leave Apply as it is.
        /// </summary>
        private bool bValueFilled;

        /// <summary>
        /// Builds the controls, records their XAML state and starts with Apply disabled; the
        /// devmode values arrive later through one of the fill methods, which this constructor does
        /// not call.
        /// </summary>
        public AdvancedSetting()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Constructor - Enter");

            InitializeComponent();

            // Must come after InitializeComponent, because GetPageValues reads the named controls
            // and those fields are not assigned before it runs.
            GetPageValues();

            // UpdateApplyBtnStatus cannot change this yet because bValueFilled is false, so Apply
            // stays disabled until the user makes an edit after a fill.
            btnApply.IsEnabled = false;

            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Constructor - Enter");
        }

        /// <summary>
        /// Copies each compared control into PageControls. Check boxes become bool (unchecked and
        /// null both give false), combo boxes their SelectedIndex (-1 when nothing is selected) and
        /// text boxes their raw Text. The fields must match those in UpdateApplyBtnStatus: a field
        /// recorded here but not compared there can never enable Apply.
        /// </summary>
        public void GetPageValues()
        {
            //MagneticEncoding
            PageControls.EncodingOnOff = btnMagneticEncoding.IsChecked == true;

            //OnlyEncodeCard
            PageControls.EncodeOnly = btnOnlyEncodeCards.IsChecked == true;

            //EncodingTypes
            PageControls.Type = cmbEncodeType.SelectedIndex;

            //Coercivity
            PageControls.Coercivity = cmbCoercivity.SelectedIndex;

            //Verification
            PageControls.Verification = btnVerification.IsChecked == true;
            
            //Encode Format
            PageControls.HexEncoding = btnHex.IsChecked == true;

            //EraseBeforeEncode
            PageControls.EraseEncode = btnEraseBeforeEncode.IsChecked == true;

            //Track1 encode type
            PageControls.Track1.Type = cmbType1.SelectedIndex;
            // Density, character size and parity are stored as list positions, not values, so a
            // list rebuilt with other entries (CharSize with '3' to '7' instead of '5' and '7')
            // changes what a stored index means. Start sentinel and start offset are kept as raw
            // text.
            PageControls.Track1.BitDensity = T1Density.SelectedIndex;
            PageControls.Track1.StartSentinal = T1StartSentinel.Text;
            PageControls.Track1.CharSize = T1Char.SelectedIndex;
            PageControls.Track1.StartSentinalOffset = T1StartOffset.Text;
            PageControls.Track1.LRCParity = T1Parity.SelectedIndex;
            // The end sentinel is read from the box named T1EndOffset; the start offset box
            // T1StartOffset is recorded separately as StartSentinalOffset. Tracks 2 and 3 below
            // follow the same pattern.
            PageControls.Track1.EndSentinal = T1EndOffset.Text;

            //Track2 encode type
            PageControls.Track2.Type = cmbType2.SelectedIndex;
            PageControls.Track2.BitDensity = T2Density.SelectedIndex;
            PageControls.Track2.StartSentinal = T2StartSentinel.Text;
            PageControls.Track2.CharSize = T2Char.SelectedIndex;
            PageControls.Track2.StartSentinalOffset = T2StartOffset.Text;
            PageControls.Track2.LRCParity = T2Parity.SelectedIndex;
            PageControls.Track2.EndSentinal = T2EndOffset.Text;

            //Track3 encode type
            PageControls.Track3.Type = cmbType3.SelectedIndex;
            PageControls.Track3.BitDensity = T3Density.SelectedIndex;
            PageControls.Track3.StartSentinal = T3StartSentinel.Text;
            PageControls.Track3.CharSize = T3Char.SelectedIndex;
            PageControls.Track3.StartSentinalOffset = T3StartOffset.Text;
            PageControls.Track3.LRCParity = T3Parity.SelectedIndex;
            PageControls.Track3.EndSentinal = T3EndOffset.Text;
        }

        /// <summary>
        /// Enables Apply when at least one control differs from the PageControls record and
        /// disables it when all of them match, so undoing an edit turns Apply off again. Example:
        /// the record holds T1Density index 1 ('210'); choosing '75' (index 0) sets bRet and
        /// enables Apply; choosing '210' again makes every test equal and disables it.
        /// </summary>
        public void UpdateApplyBtnStatus()
        {
            // Starts as 'no change'. Each test below can only set it to true, so the order of the
            // tests does not affect the result.
            bool bRet = false;

            //no need to handle if not initialized
            if (false == bValueFilled)
                return;

            //MagneticEncoding
            if (PageControls.EncodingOnOff != (btnMagneticEncoding.IsChecked == true))
            {
                bRet = true;
            }

            //OnlyEncodeCard
            if (PageControls.EncodeOnly != (btnOnlyEncodeCards.IsChecked == true))
            {
                bRet = true;
            }

            //EncodingTypes
            if (PageControls.Type != cmbEncodeType.SelectedIndex)
            {
                bRet = true;
            }

            //Coercivity
            if (PageControls.Coercivity != cmbCoercivity.SelectedIndex)
            {
                bRet = true;
            }

            //Verification
            if (PageControls.Verification != (btnVerification.IsChecked == true))
            {
                bRet = true;
            }

            //Encode Format
            if (PageControls.HexEncoding != (btnHex.IsChecked == true))
            {
                bRet = true;
            }

            //EraseBeforeEncode
            if (PageControls.EraseEncode != (btnEraseBeforeEncode.IsChecked == true))
            {
                bRet = true;
            }

            //Track1 encode type
            if (PageControls.Track1.Type != cmbType1.SelectedIndex)
            {
                bRet = true;
            }
            if (PageControls.Track1.BitDensity != T1Density.SelectedIndex)
            {
                bRet = true;
            }
            // Text comparisons use C# string inequality, which is exact and case sensitive: typing
            // the same sentinel back counts as unchanged, while an added space counts as a change.
            if (PageControls.Track1.StartSentinal != T1StartSentinel.Text)
            {
                bRet = true;
            }
            if (PageControls.Track1.CharSize != T1Char.SelectedIndex)
            {
                bRet = true;
            }
            if (PageControls.Track1.StartSentinalOffset != T1StartOffset.Text)
            {
                bRet = true;
            }
            if (PageControls.Track1.LRCParity != T1Parity.SelectedIndex)
            {
                bRet = true;
            }
            if (PageControls.Track1.EndSentinal != T1EndOffset.Text)
            {
                bRet = true;
            }
            
            //Track2 encode type
            if (PageControls.Track2.Type != cmbType2.SelectedIndex)
            {
                bRet = true;
            }
            if (PageControls.Track2.BitDensity != T2Density.SelectedIndex)
            {
                bRet = true;
            }
            if (PageControls.Track2.StartSentinal != T2StartSentinel.Text)
            {
                bRet = true;
            }
            if (PageControls.Track2.CharSize != T2Char.SelectedIndex)
            {
                bRet = true;
            }
            if (PageControls.Track2.StartSentinalOffset != T2StartOffset.Text)
            {
                bRet = true;
            }
            if (PageControls.Track2.LRCParity != T2Parity.SelectedIndex)
            {
                bRet = true;
            }
            if (PageControls.Track2.EndSentinal != T2EndOffset.Text)
            {
                bRet = true;
            }
            
            //Track3 encode type
            if (PageControls.Track3.Type != cmbType3.SelectedIndex)
            {
                bRet = true;
            }
            if (PageControls.Track3.BitDensity != T3Density.SelectedIndex)
            {
                bRet = true;
            }
            if (PageControls.Track3.StartSentinal != T3StartSentinel.Text)
            {
                bRet = true;
            }
            if (PageControls.Track3.CharSize != T3Char.SelectedIndex)
            {
                bRet = true;
            }
            if (PageControls.Track3.StartSentinalOffset != T3StartOffset.Text)
            {
                bRet = true;
            }
            if (PageControls.Track3.LRCParity != T3Parity.SelectedIndex)
            {
                bRet = true;
            }
            if (PageControls.Track3.EndSentinal != T3EndOffset.Text)
            {
                bRet = true;
            }

            btnApply.IsEnabled = bRet;
        }

        
        /// <summary>
        /// Loads the page from the driver capabilities and the devmode. It reads the capabilities
        /// XML to decide whether the settings can be used at all, writes default track attributes
        /// into the devmode when none are set, rebuilds the combo box lists, selects values
        /// according to the encode type, and finally records the result and sets bValueFilled.
        /// Unlike Fill_MagneticEncode it builds three-entry per-track type lists.
        /// </summary>
        public void Fill_AdvancedSettings()
        {
            //
            // Parses string and fills in the necessary fields
            //

            // Encoding
            StringBuilder sbGetResponse = new StringBuilder(76000);
            // Stays empty when the driver returns nothing; the parser then receives an empty
            // string.
            String XMLString = "";
            String strError = "";
            ZMCaps capsToFill = new ZMCaps();
            GeneralCapabilitiesXMLParser CapsXMLParser = new GeneralCapabilitiesXMLParser();

            // Get the print driver's configuration
            JaguarInvoke.GetXML(((App)Application.Current).PrinterName, "Get Caps", sbGetResponse, 76000);

            // The buffer capacity and the size passed to GetXML are both 76000. Only a non-empty
            // reply is copied out of the buffer.
            if (sbGetResponse.Length > 0)
            {
                XMLString = sbGetResponse.ToString();
            }

            // The raw reply is written to the debug output in full before it is parsed.
            JaguarInvoke.OutputDebugString(sbGetResponse.ToString());

            // Parse errors are only logged; filling continues with whatever capsToFill holds after
            // the call.
            CapsXMLParser.ParseCapabilities(XMLString, ref capsToFill, ref strError);
            if (strError.Length > 0)
            {
                JaguarInvoke.OutputDebugString(strError);
            }

            // With no encoder installed, the settings group, the tabs and Restore Defaults are
            // disabled. The devmode values below are still loaded into the disabled controls.
            if (capsToFill.magEncoderType == XMLParser.MagEncoderType.MAG_NOTINSTALLED)
            {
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

            // The main encoding toggle mirrors the devmode flag, and each dependent control is
            // enabled only while encoding is on. btnMagneticEncoding_Click applies the same set
            // when the user clicks the toggle.
            if (!(((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeEnabled))
            {
                btnMagneticEncoding.IsChecked = false;
                btnOnlyEncodeCards.IsEnabled = false;
                cmbEncodeType.IsEnabled = false;
                cmbCoercivity.IsEnabled = false;
                Tab1.IsEnabled = false;
                Tab2.IsEnabled = false;
                Tab3.IsEnabled = false;
                gridTrack1.IsEnabled = false;
                gridTrack2.IsEnabled = false;
                gridTrack3.IsEnabled = false;
                btnHex.IsEnabled = false;
                btnVerification.IsEnabled = false;
                btnEraseBeforeEncode.IsEnabled = false;
            }
            else
            {
                btnMagneticEncoding.IsChecked = true;
                btnOnlyEncodeCards.IsEnabled = true;
                cmbEncodeType.IsEnabled = true;
                cmbCoercivity.IsEnabled = true;
                Tab1.IsEnabled = true;
                Tab2.IsEnabled = true;
                Tab3.IsEnabled = true;
                gridTrack1.IsEnabled = true;
                gridTrack2.IsEnabled = true;
                gridTrack3.IsEnabled = true;
                btnHex.IsEnabled = true;
                btnVerification.IsEnabled = true;
                btnEraseBeforeEncode.IsEnabled = true;
            }

            btnVerification.IsChecked = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.MagVerifyRequired;

            // When none of the three tracks has a character size string, the devmode is treated as
            // never configured. All three tracks then receive fixed attributes before anything is
            // shown: ISO type, ASCII data, parity 0, sentinel format 0, densities 210, 75 and 210,
            // and character sizes '7', '5' and '5'. These are written into the shared devmode, so
            // later fills and saves see them too.
            if ((((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.charSize.Length == 0) &&
                (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.charSize.Length == 0) &&
                (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.charSize.Length == 0))
            {
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDensity = 210;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.charSize = "7";
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.TrackType = MagEncodingTypeEnum.MAG_ISO;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.parity = 0;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat = MagDataFormatEnum.Ascii;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackNum = 1;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelStart = (char)0x25;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelEnd = (char)0x3F;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelFormat = 0;

                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.trackDensity = 75;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.charSize = "5";
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.TrackType = MagEncodingTypeEnum.MAG_ISO;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.parity = 0;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.trackDataFormat = MagDataFormatEnum.Ascii;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.trackNum = 2;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelStart = (char)0x3B;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelEnd = (char)0x3F;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelFormat = 0;

                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.trackDensity = 210;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.charSize = "5";
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.TrackType = MagEncodingTypeEnum.MAG_ISO;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.parity = 0;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.trackDataFormat = MagDataFormatEnum.Ascii;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.trackNum = 3;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelStart = (char)0x3B;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelEnd = (char)0x3F;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelFormat = 0;
            }

            // Encode Type
            cmbEncodeType.Items.Clear();
            // Position in this list is the encode type contract: 0 ISO, 1 AAMVA, 2 BINARY, 3
            // CUSTOM. It matches the switch at the end of this method and the one in
            // Save_magneticSettings, and cmbEncodeType_SelectionChanged compares against these
            // exact strings.
            cmbEncodeType.Items.Add("ISO");
            cmbEncodeType.Items.Add("AAMVA");
            cmbEncodeType.Items.Add("BINARY");
            cmbEncodeType.Items.Add("CUSTOM");
            
            // Coercivity
            cmbCoercivity.Items.Clear();
            // Position 0 is low and 1 is high. Any devmode value other than MAG_LOW selects high.
            cmbCoercivity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_COER_LOW"));
            cmbCoercivity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_COER_HIGH"));
            if (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeCoercivity == MagCoercivityEnum.MAG_LOW)
                cmbCoercivity.SelectedIndex = 0;
            else
                cmbCoercivity.SelectedIndex = 1;

            // Fill all lists
            cmbType1.Items.Clear();
            // Here the per-track lists hold three entries: 0 ISO, 1 BINARY, 2 CUSTOM. This is the
            // order Save_magneticSettings uses to map an index back to a TrackType.
            // Fill_MagneticEncode fills the same three first and adds AAMVA at 3.
            cmbType1.Items.Add("ISO");
            cmbType1.Items.Add("BINARY");
            cmbType1.Items.Add("CUSTOM");
            // How much of track 1 can be edited depends on both the track type and the encode
            // type. A BINARY track under CUSTOM encoding allows only density to change; a CUSTOM
            // track under CUSTOM encoding allows density, parity and character size; every other
            // combination fills the lists but locks them.
            if ((((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.TrackType == XMLParser.MagEncodingTypeEnum.MAG_BINARY) && (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType == XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE))
            {
                T1Density.Items.Clear();
                T1Density.Items.Add("75");
                T1Density.Items.Add("210");
                T1Density.IsEnabled = true;
                // In this branch T1Parity and T1Char are left with no entries, so their recorded
                // SelectedIndex is -1 unless a later step refills them.
                T1Parity.Items.Clear();
                T1Parity.IsEnabled = false;
                T1Char.Items.Clear();
                T1Char.IsEnabled = false;
            }
            else if ((((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.TrackType == XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE) && (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType == XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE))
            {
                T1Density.Items.Clear();
                T1Density.Items.Add("75");
                T1Density.Items.Add("210");
                T1Density.IsEnabled = true;
                T1Parity.Items.Clear();
                T1Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
                T1Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));
                T1Parity.IsEnabled = true;
                T1Char.Items.Clear();
                T1Char.Items.Add("5");
                T1Char.Items.Add("7");
                T1Char.IsEnabled = true;
            }
            // Handle strange case. Do not allow user to change value
            else
            {
                // Every pairing other than the two above reaches this branch. Under ISO, AAMVA and
                // BINARY encoding the per-track lists are therefore always filled here but
                // disabled; density is enabled again further down for BINARY.
                T1Density.Items.Clear();
                T1Density.Items.Add("75");
                T1Density.Items.Add("210");
                T1Density.IsEnabled = false;
                T1Parity.Items.Clear();
                T1Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
                T1Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));
                T1Parity.IsEnabled = false;
                T1Char.Items.Clear();
                T1Char.Items.Add("5");
                T1Char.Items.Add("7");
                T1Char.IsEnabled = false;
            }

            // Tracks 2 and 3 follow the same three-way rule as track 1. In their BINARY branch,
            // parity and character size keep their entries but stay disabled.
            cmbType2.Items.Clear();
            cmbType2.Items.Add("ISO");
            cmbType2.Items.Add("BINARY");
            cmbType2.Items.Add("CUSTOM");
            if ((((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.TrackType == XMLParser.MagEncodingTypeEnum.MAG_BINARY) && (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType == XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE))
            {
                T2Density.Items.Clear();
                T2Density.Items.Add("75");
                T2Density.Items.Add("210");
                T2Density.IsEnabled = true;
                T2Parity.Items.Clear();
                T2Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
                T2Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));
                T2Parity.IsEnabled = false;
                T2Char.Items.Clear();
                T2Char.Items.Add("5");
                T2Char.Items.Add("7");
                T2Char.IsEnabled = false;
            }
            else if ((((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.TrackType == XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE) && (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType == XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE))
            {
                T2Density.Items.Clear();
                T2Density.Items.Add("75");
                T2Density.Items.Add("210");
                T2Density.IsEnabled = true;
                T2Parity.Items.Clear();
                T2Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
                T2Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));
                T2Parity.IsEnabled = true;
                T2Char.Items.Clear();
                T2Char.Items.Add("5");
                T2Char.Items.Add("7");
                T2Char.IsEnabled = true;
            }
            // Handle strange case. Do not allow user to change value
            else
            {
                T2Density.Items.Clear();
                T2Density.Items.Add("75");
                T2Density.Items.Add("210");
                T2Density.IsEnabled = false;
                T2Parity.Items.Clear();
                T2Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
                T2Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));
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
            if ((((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.TrackType == XMLParser.MagEncodingTypeEnum.MAG_BINARY) && (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType == XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE))
            {
                T3Density.Items.Clear();
                T3Density.Items.Add("75");
                T3Density.Items.Add("210");
                T3Density.IsEnabled = true;
                T3Parity.Items.Clear();
                T3Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
                T3Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));
                T3Parity.IsEnabled = false;
                T3Char.Items.Clear();
                T3Char.Items.Add("5");
                T3Char.Items.Add("7");
                T3Char.IsEnabled = false;
            }
            else if ((((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.TrackType == XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE) && (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType == XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE))
            {
                T3Density.Items.Clear();
                T3Density.Items.Add("75");
                T3Density.Items.Add("210");
                T3Density.IsEnabled = true;
                T3Parity.Items.Clear();
                T3Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
                T3Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));
                T3Parity.IsEnabled = true;
                T3Char.Items.Clear();
                T3Char.Items.Add("5");
                T3Char.Items.Add("7");

                T3Char.IsEnabled = true;
            }
            // Handle strange case. Do not allow user to change value
            else
            {
                T3Density.Items.Clear();
                T3Density.Items.Add("75");
                T3Density.Items.Add("210");
                T3Density.IsEnabled = false;
                T3Parity.Items.Clear();
                T3Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
                T3Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));
                T3Parity.IsEnabled = false;
                T3Char.Items.Clear();
                T3Char.Items.Add("5");
                T3Char.Items.Add("7");
                T3Char.IsEnabled = false;
            }


            //check for hex format
            if ((((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == XMLParser.MagDataFormatEnum.Hex) && (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == XMLParser.MagDataFormatEnum.Hex) && (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.trackDataFormat == XMLParser.MagDataFormatEnum.Hex))
            {
                // Hex shows as on only when the data formats tested here are Hex; the condition
                // reads tracks 1 and 2 only.
                btnHex.IsChecked = true;
            }
            else
            {
                btnHex.IsChecked = false;
            }

            // These three check boxes copy devmode flags directly, while the main toggle above was
            // derived from magEncodeEnabled.
            btnOnlyEncodeCards.IsChecked = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeOnly;
            btnVerification.IsChecked = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.MagVerifyRequired;
            btnEraseBeforeEncode.IsChecked = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEraseEncode;

            //fill the various encode types with proper values
            switch (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType)
            {
                // Each encode type gets a fixed layout. ISO selects density entries 1, 0 and 1
                // ('210', '75', '210'), character sizes '7', '5' and '5', track type ISO and the
                // second parity entry (IDS_PARITY_EVEN) on every track. These indexes assume the
                // two-entry density, character size and parity lists built above.
                case XMLParser.MagEncodingTypeEnum.MAG_ISO:
                    //Set density values
                    T1Density.SelectedIndex = 1;
                    T2Density.SelectedIndex = 0;
                    T3Density.SelectedIndex = 1;

                    //Set character size
                    T1Char.SelectedIndex = 1;
                    T2Char.SelectedIndex = 0;
                    T3Char.SelectedIndex = 0;

                    //Set track type
                    cmbType1.SelectedIndex = 0;
                    cmbType2.SelectedIndex = 0;
                    cmbType3.SelectedIndex = 0;

                    //Set parity
                    T1Parity.SelectedIndex = 1;
                    T2Parity.SelectedIndex = 1;
                    T3Parity.SelectedIndex = 1;

                    //Set Start Offset
                    T1StartOffset.Text = "0";
                    T2StartOffset.Text = "0";
                    T3StartOffset.Text = "0";

                    //Set Starting Sentinal
                    T1StartSentinel.Text = ("%");
                    T2StartSentinel.Text = (";");
                    T3StartSentinel.Text = (";");

                    //Set EndSentinal
                    T1EndOffset.Text = ("?");
                    T2EndOffset.Text = "?";
                    T3EndOffset.Text = "?";
                    break;

                // AAMVA differs from ISO only on track 3, which gets character size '7' (index 1)
                // and start sentinel '%'.
                case XMLParser.MagEncodingTypeEnum.MAG_AAMVA:
                    //Set density values
                    T1Density.SelectedIndex = 1;
                    T2Density.SelectedIndex = 0;
                    T3Density.SelectedIndex = 1;

                    //Set track type
                    cmbType1.SelectedIndex = 0;
                    cmbType2.SelectedIndex = 0;
                    cmbType3.SelectedIndex = 0;

                    //Set character size
                    T1Char.SelectedIndex = 1;
                    T2Char.SelectedIndex = 0;
                    T3Char.SelectedIndex = 1;

                    //Set parity
                    T1Parity.SelectedIndex = 1;
                    T2Parity.SelectedIndex = 1;
                    T3Parity.SelectedIndex = 1;

                    //Set Start Offset
                    T1StartOffset.Text = ("0");
                    T2StartOffset.Text = ("0");
                    T3StartOffset.Text = ("0");

                    //Set Starting Sentinal
                    T1StartSentinel.Text = ("%");
                    T2StartSentinel.Text = (";");
                    T3StartSentinel.Text = ("%");

                    //Set EndSentinal
                    T1EndOffset.Text = ("?");
                    T2EndOffset.Text = ("?");
                    T3EndOffset.Text = ("?");
                    break;

                // Under CUSTOM encoding each track is shown from its own devmode attributes,
                // chosen by that track's TrackType. A TrackType that none of the cases lists
                // leaves the track's controls as the earlier branches set them.
                case XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE:
                    //Set track type
                    switch (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.TrackType)
                    {
                        case XMLParser.MagEncodingTypeEnum.MAG_AAMVA:
                            cmbType1.SelectedValue = "AAMVA";
                            break;

                        // An ISO track 1 keeps density editable and locks the other fields. Its
                        // character list is emptied, so the recorded character index is -1.
                        case XMLParser.MagEncodingTypeEnum.MAG_ISO:
                            cmbType1.SelectedValue = "ISO";
                            T1Density.IsEnabled = true;
                            T1Parity.IsEnabled = false;
                            T1StartSentinel.IsEnabled = false;
                            T1StartOffset.IsEnabled = false;
                            T1EndOffset.IsEnabled = false;
                            T1Char.Items.Clear();
                            T1Char.IsEnabled = false;
                            break;

                        // A BINARY track gets a five-entry character list, '3' to '7', and the
                        // devmode character size is assigned to Text. Its parity, sentinel and
                        // offset controls become editable.
                        case XMLParser.MagEncodingTypeEnum.MAG_BINARY:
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
                            T1Char.Text = ((((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.charSize).ToString());
                            break;

                        // A CUSTOM track takes density, character size, parity and both sentinels
                        // from the devmode. Its start offset box is set to '0' rather than to the
                        // stored sentinelFormat.
                        case XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE:
                            cmbType1.SelectedValue = "CUSTOM";
                            T1Density.Text = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDensity).ToString();
                            T1Char.Items.Clear();
                            T1Char.Items.Add("5");
                            T1Char.Items.Add("7");
                            T1Char.Text = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.charSize).ToString();
                            // The stored parity number is used directly as the list position: 0
                            // selects the first entry (IDS_PARITY_ODD) and 1 the second.
                            T1Parity.SelectedIndex = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.parity;
                            T1StartOffset.Text = "0";
                            T1StartSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelStart.ToString();
                            T1EndOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelEnd.ToString();
                            break;
                    }

                    // Track 2 mirrors track 1, except that an ISO track 2 also disables density
                    // and a BINARY track 2 explicitly enables it.
                    switch (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.TrackType)
                    {
                        case XMLParser.MagEncodingTypeEnum.MAG_AAMVA:
                            cmbType2.SelectedValue = "AAMVA";
                            break;

                        case XMLParser.MagEncodingTypeEnum.MAG_ISO:
                            cmbType2.SelectedValue = "ISO";
                            T2Density.IsEnabled = false;
                            T2Parity.IsEnabled = false;
                            T2StartSentinel.IsEnabled = false;
                            T2StartOffset.IsEnabled = false;
                            T2EndOffset.IsEnabled = false;
                            T2Char.Items.Clear();
                            T2Char.IsEnabled = false;
                            break;

                        case XMLParser.MagEncodingTypeEnum.MAG_BINARY:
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
                            T2Char.Text = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.charSize).ToString();
                            break;

                        case XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE:
                            cmbType2.SelectedValue = "CUSTOM";
                            T2Density.Text = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.trackDensity).ToString();
                            T2Char.Items.Clear();
                            T2Char.Items.Add("5");
                            T2Char.Items.Add("7");
                            T2Char.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.charSize;
                            T2Parity.SelectedIndex = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.parity;
                            T2StartOffset.Text = "0";
                            T2StartSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelStart.ToString();
                            T2EndOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelEnd.ToString();
                            break;
                    }

                    // Track 3 repeats this handling and enables density in both the ISO and the
                    // BINARY case.
                    switch (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.TrackType)
                    {
                        case XMLParser.MagEncodingTypeEnum.MAG_AAMVA:
                            cmbType3.SelectedValue = "AAMVA";
                            break;

                        case XMLParser.MagEncodingTypeEnum.MAG_ISO:
                            cmbType3.SelectedValue = "ISO";
                            T3Density.IsEnabled = true;
                            T3Parity.IsEnabled = false;
                            T3StartSentinel.IsEnabled = false;
                            T3StartOffset.IsEnabled = false;
                            T3EndOffset.IsEnabled = false;
                            T3Char.Items.Clear();
                            T3Char.IsEnabled = false;
                            break;

                        case XMLParser.MagEncodingTypeEnum.MAG_BINARY:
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
                            T3Char.Text = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.charSize).ToString();
                            break;

                        case XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE:
                            cmbType3.SelectedValue = "CUSTOM";
                            T3Density.Text = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.trackDensity).ToString();
                            T3Char.Items.Clear();
                            T3Char.Items.Add("5");
                            T3Char.Items.Add("7");
                            T3Char.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.charSize;
                            T3Parity.SelectedIndex = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.parity;
                            T3StartOffset.Text = "0";
                            T3StartSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelStart.ToString();
                            T3EndOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelEnd.ToString();
                            break;
                    }

                    break;

                // BINARY encoding uses the same fixed layout as ISO. What sets it apart is that
                // density is enabled again just below.
                case XMLParser.MagEncodingTypeEnum.MAG_BINARY:
                    //Set density values
                    T1Density.SelectedIndex = 1;
                    T2Density.SelectedIndex = 0;
                    T3Density.SelectedIndex = 1;

                    //Set character size
                    T1Char.SelectedIndex = 1;
                    T2Char.SelectedIndex = 0;
                    T3Char.SelectedIndex = 0;

                    //Set track type
                    cmbType1.SelectedIndex = 0;
                    cmbType2.SelectedIndex = 0;
                    cmbType3.SelectedIndex = 0;

                    //Set parity
                    T1Parity.SelectedIndex = 1;
                    T2Parity.SelectedIndex = 1;
                    T3Parity.SelectedIndex = 1;

                    //Set Start Offset
                    T1StartOffset.Text = "0";
                    T2StartOffset.Text = "0";
                    T3StartOffset.Text = "0";

                    //Set Starting Sentinal
                    T1StartSentinel.Text = "%";
                    T2StartSentinel.Text = ";";
                    T3StartSentinel.Text = ";";

                    //Set EndSentinal
                    T1EndOffset.Text = "?";
                    T2EndOffset.Text = "?";
                    T3EndOffset.Text = "?";

                    break;
            }

            //Disable fields that the user will not be able to edit
            if (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType != XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE)
            {
                // Outside CUSTOM encoding only BINARY leaves density editable. Track types,
                // character size, parity, offsets and sentinels are all locked, overriding any
                // enables set by the per-track branches above.
                if (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType == XMLParser.MagEncodingTypeEnum.MAG_BINARY)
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

            //Now set the cmbBox index to current encode type
            if (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType <= XMLParser.MagEncodingTypeEnum.MAG_ISO)
            {
                // Any encode type whose enum value is at or below MAG_ISO is shown as ISO.
                // nLastSelected is set to 1 here, not to index 0, so it is not 3 on this path and
                // a later change does not copy custom fields.
                cmbEncodeType.SelectedIndex = 0;
                nLastSelected = 1;
            }
            else
            {
                // AAMVA, BINARY and CUSTOM map to positions 1 to 3. Any other value above MAG_ISO
                // leaves the current selection in place, and nLastSelected copies whatever that
                // is.
                switch (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType)
                {
                    case XMLParser.MagEncodingTypeEnum.MAG_AAMVA:
                        cmbEncodeType.SelectedIndex = 1;
                        break;

                    case XMLParser.MagEncodingTypeEnum.MAG_BINARY:
                        cmbEncodeType.SelectedIndex = 2;
                        break;

                    case XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE:
                        cmbEncodeType.SelectedIndex = 3;
                        break;
                }

                nLastSelected = cmbEncodeType.SelectedIndex;
            }

            //set original value
            GetPageValues();

            // The record above is taken only after every control has been filled, and the flag is
            // raised last. Apply therefore starts off for the loaded state, and later edits are
            // compared with it.
            bValueFilled = true;
        }

        /// <summary>
        /// Fills the controls straight from the devmode using four-entry type lists, AAMVA last.
        /// It does not take a new change baseline or set bValueFilled.
        /// </summary>
        public void Fill_MagneticEncode()
        {
            // Reads only the devmode. It has neither the capability check nor the step that writes
            // default attributes found in Fill_AdvancedSettings.
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Fill_AdvancedSettings - Enter");

            //Clear all list boxes
            cmbEncodeType.Items.Clear();
            cmbEncodeType.Items.Add("ISO");
            cmbEncodeType.Items.Add("AAMVA");
            cmbEncodeType.Items.Add("BINARY");
            cmbEncodeType.Items.Add("CUSTOM");

            // Four entries here: the three of Fill_AdvancedSettings and Save_magneticSettings,
            // then AAMVA at index 3, which Save_magneticSettings leaves unchanged.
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
            cmbCoercivity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_COER_LOW"));
            cmbCoercivity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_COER_HIGH"));

            btnMagneticEncoding.IsChecked = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeEnabled;
            btnOnlyEncodeCards.IsChecked = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeOnly;
            btnVerification.IsChecked = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.MagVerifyRequired;
            btnEraseBeforeEncode.IsChecked = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEraseEncode;

            // Only MAG_HIGH selects the high entry here and every other value selects low, the
            // reverse of the fallback in Fill_AdvancedSettings.
            cmbCoercivity.SelectedIndex = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeCoercivity == MagCoercivityEnum.MAG_HIGH) ? 1 : 0;

            // The enum is first cast straight to an index. The switch below overrides that for the
            // four known types, so the cast decides the result only for other values.
            cmbEncodeType.SelectedIndex = (int)((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType;

            switch (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType)
            {
                case XMLParser.MagEncodingTypeEnum.MAG_ISO:
                    cmbEncodeType.SelectedIndex = 0;
                    break;

                case XMLParser.MagEncodingTypeEnum.MAG_AAMVA:
                    cmbEncodeType.SelectedIndex = 1;
                    break;

                case XMLParser.MagEncodingTypeEnum.MAG_BINARY:
                    cmbEncodeType.SelectedIndex = 2;
                    break;

                case XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE:
                    cmbEncodeType.SelectedIndex = 3;
                    break;
            }
            
            //check for hex format
            btnHex.IsChecked = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat == XMLParser.MagDataFormatEnum.Hex);

            // BitDensity, CharSize, Parity, StartSentinel, EndSentinel, SentinelOffset
            Fill_AllTrackFields();

            // The enables follow the toggle just loaded from the devmode. Unlike
            // btnMagneticEncoding_Click, this set does not touch btnEraseBeforeEncode.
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

            // Every per-track control on all three tracks, including the type lists, is then
            // disabled regardless of the toggle.
            EnableControls(0, false);

            //Now set the tracktype based on the encoding type
            if (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType == XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE)
            {
                // In this method cmbType1..3 hold four entries (ISO, BINARY, CUSTOM, AAMVA).
                // ConfigurePerTrackType reads only the index: 2 gives the fully editable set and 1
                // keeps density editable.
                switch (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.TrackType)
                {
                    case XMLParser.MagEncodingTypeEnum.MAG_ISO:
                        cmbType1.SelectedIndex = 0;
                        break;

                    case XMLParser.MagEncodingTypeEnum.MAG_AAMVA:
                        cmbType1.SelectedIndex = 3;
                        break;

                    case XMLParser.MagEncodingTypeEnum.MAG_BINARY:
                        cmbType1.SelectedIndex = 1;
                        break;

                    case XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE:
                        cmbType1.SelectedIndex = 2;
                        break;
                }
                switch (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.TrackType)
                {
                    case XMLParser.MagEncodingTypeEnum.MAG_ISO:
                        cmbType2.SelectedIndex = 0;
                        break;

                    case XMLParser.MagEncodingTypeEnum.MAG_AAMVA:
                        cmbType2.SelectedIndex = 3;
                        break;

                    case XMLParser.MagEncodingTypeEnum.MAG_BINARY:
                        cmbType2.SelectedIndex = 1;
                        break;

                    case XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE:
                        cmbType2.SelectedIndex = 2;
                        break;
                }
                switch (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.TrackType)
                {
                    case XMLParser.MagEncodingTypeEnum.MAG_ISO:
                        cmbType3.SelectedIndex = 0;
                        break;

                    case XMLParser.MagEncodingTypeEnum.MAG_AAMVA:
                        cmbType3.SelectedIndex = 3;
                        break;

                    case XMLParser.MagEncodingTypeEnum.MAG_BINARY:
                        cmbType3.SelectedIndex = 1;
                        break;

                    case XMLParser.MagEncodingTypeEnum.MAG_CUSTOM_TYPE:
                        cmbType3.SelectedIndex = 2;
                        break;
                }
            }
            else
            {
                //Else just set all the tracks to "ISO" as that is the option that is enabled
                cmbType1.SelectedIndex = 0;
                cmbType2.SelectedIndex = 0;
                cmbType3.SelectedIndex = 0;
            }
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Fill_AdvancedSettings - Exit");
        }

        /// <summary>
        /// Rebuilds the two-entry density, character size and parity lists for all three tracks,
        /// then selects entries by matching devmode values as strings and copies the sentinels and
        /// sentinel format into the text boxes. Only a density of 75 or 210 and a character size of
        /// '5' or '7' match an entry. Fill_MagneticEncode calls it.
        /// </summary>
        public void Fill_AllTrackFields()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Fill_AllTrackFields - Enter");
            // Clear all controls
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

            T1Parity.Items.Clear();
            T1Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
            T1Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));
            T2Parity.Items.Clear();
            T2Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
            T2Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));
            T3Parity.Items.Clear();
            T3Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
            T3Parity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));

            //Now fill in the appropriate fields from devmode details

            T1Density.SelectedItem = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDensity.ToString();
            T2Density.SelectedItem = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.trackDensity.ToString();
            T3Density.SelectedItem = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.trackDensity.ToString();

            // charSize is already a string and is matched as it is. A '3', '4' or '6' stored for a
            // BINARY track has no entry in these lists.
            T1Char.SelectedItem = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.charSize);
            T2Char.SelectedItem = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.charSize);
            T3Char.SelectedItem = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.charSize);

            // Parity 0 selects the IDS_PARITY_EVEN entry and any other number selects the
            // IDS_PARITY_ODD entry; the match is by text, not by position.
            T1Parity.SelectedItem = ((((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.parity == 0) ? Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN") : Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
            T2Parity.SelectedItem = ((((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.parity == 0) ? Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN") : Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
            T3Parity.SelectedItem = ((((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.parity == 0) ? Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN") : Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));

            T1StartSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelStart.ToString();
            T2StartSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelStart.ToString();
            T3StartSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelStart.ToString();

            // The start offset box shows sentinelFormat, the byte that Save_magneticSettings later
            // fills from this same box.
            T1StartOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelFormat.ToString();
            T2StartOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelFormat.ToString();
            T3StartOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelFormat.ToString();

            // End sentinel characters go into the boxes named EndOffset, which btnApply_Click and
            // Save_magneticSettings treat as the end sentinel boxes.
            T1EndOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelEnd.ToString();
            T2EndOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelEnd.ToString();
            T3EndOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelEnd.ToString();

            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Fill_AllTrackFields - Exit");
        }

        /// <summary>
        /// Writes every control back into the shared devmode; nothing is saved to disk here,
        /// because btnApply_Click does that after calling it. Preconditions: every density and
        /// character size list has a selected item, since int.Parse of a null string and ToString
        /// on null both throw. Every sentinel box must also be non-empty, since ToCharArray()[0] on
        /// an empty string throws; btnApply_Click checks the sentinel boxes beforehand.
        /// </summary>
        public void Save_magneticSettings()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Save_magneticSettings - Enter");
            //Save values to devmode
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDensity = int.Parse((string)T1Density.SelectedItem);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.trackDensity = int.Parse((string)T2Density.SelectedItem);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.trackDensity = int.Parse((string)T3Density.SelectedItem);
            
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.charSize = T1Char.SelectedItem.ToString();
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.charSize = T2Char.SelectedItem.ToString();
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.charSize = T3Char.SelectedItem.ToString();

            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.parity = T1Parity.SelectedIndex;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.parity = T2Parity.SelectedIndex;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.parity = T3Parity.SelectedIndex;

            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelStart = T1StartSentinel.Text.ToCharArray()[0];
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelStart = T2StartSentinel.Text.ToCharArray()[0];
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelStart = T3StartSentinel.Text.ToCharArray()[0];

            // Text that is not an integer leaves nTemp at 0, because TryParse writes 0 on failure.
            // Values outside 0-255 wrap in the byte cast: 300 becomes 44 and -1 becomes 255.
            int nTemp = 0;
            int.TryParse(T1StartOffset.Text, out nTemp);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelFormat = (byte)nTemp;
            int.TryParse(T2StartOffset.Text, out nTemp);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelFormat = (byte)nTemp;
            int.TryParse(T3StartOffset.Text, out nTemp);
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelFormat = (byte)nTemp;

            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelEnd = T1EndOffset.Text.ToCharArray()[0];
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelEnd = T2EndOffset.Text.ToCharArray()[0];
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelEnd = T3EndOffset.Text.ToCharArray()[0];

            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeEnabled = btnMagneticEncoding.IsChecked == true;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeOnly = btnOnlyEncodeCards.IsChecked == true;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.MagVerifyRequired = btnVerification.IsChecked == true;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEraseEncode = btnEraseBeforeEncode.IsChecked == true;

            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDataFormat = (btnHex.IsChecked == true) ? MagDataFormatEnum.Hex : MagDataFormatEnum.Ascii;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.trackDataFormat = (btnHex.IsChecked == true) ? MagDataFormatEnum.Hex : MagDataFormatEnum.Ascii;
            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.trackDataFormat = (btnHex.IsChecked == true) ? MagDataFormatEnum.Hex : MagDataFormatEnum.Ascii;

            ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeCoercivity = (cmbCoercivity.SelectedIndex == 0) ? MagCoercivityEnum.MAG_LOW : MagCoercivityEnum.MAG_HIGH;

            // Index to enum: 0 ISO, 1 AAMVA, 2 BINARY, 3 CUSTOM. With no selection (-1),
            // magEncodeType keeps its previous value.
            switch (cmbEncodeType.SelectedIndex)
            {
                case 0:
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType = MagEncodingTypeEnum.MAG_ISO;
                    break;

                case 1:
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType = MagEncodingTypeEnum.MAG_AAMVA;
                    break;

                case 2:
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType = MagEncodingTypeEnum.MAG_BINARY;
                    break;

                case 3:
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.magEncodeType = MagEncodingTypeEnum.MAG_CUSTOM_TYPE;
                    break;
            }
           
            //Now set the tracktype based on the encoding type
            if (cmbEncodeType.SelectedIndex == 3)
            {
                // Per-track types are read from the lists only for CUSTOM encoding. The
                // index-to-type mapping must match the list order that the fill methods build.
                switch (cmbType1.SelectedIndex)
                {
                    case 0:
                        ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.TrackType = MagEncodingTypeEnum.MAG_ISO;
                        break;

                    case 1:
                        ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.TrackType = MagEncodingTypeEnum.MAG_BINARY;
                        break;

                    case 2:
                        ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.TrackType = MagEncodingTypeEnum.MAG_CUSTOM_TYPE;
                        break;
                }
                
                switch (cmbType2.SelectedIndex)
                {
                    case 0:
                        ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.TrackType = MagEncodingTypeEnum.MAG_ISO;
                        break;

                    case 1:
                        ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.TrackType = MagEncodingTypeEnum.MAG_BINARY;
                        break;

                    case 2:
                        ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.TrackType = MagEncodingTypeEnum.MAG_CUSTOM_TYPE;
                        break;
                }
                
                switch (cmbType3.SelectedIndex)
                {
                    case 0:
                        ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.TrackType = MagEncodingTypeEnum.MAG_ISO;
                        break;

                    case 1:
                        ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.TrackType = MagEncodingTypeEnum.MAG_BINARY;
                        break;

                    case 2:
                        ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.TrackType = MagEncodingTypeEnum.MAG_CUSTOM_TYPE;
                        break;
                }
            }
            else
            {
                //Else just set all the tracks to "ISO" as that is the option that is selected
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.TrackType = MagEncodingTypeEnum.MAG_ISO;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.TrackType = MagEncodingTypeEnum.MAG_ISO;
                ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.TrackType = MagEncodingTypeEnum.MAG_ISO;
            }

            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - Save_magneticSettings - Exit");
        }

        // Save the settings and apply them
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // The order matters. The sentinel boxes are checked before anything is written; then
            // the controls go into the devmode, the devmode is saved as XML, the settings are
            // applied, and a new record disables Apply.
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - btnApply_Click - Enter");

            // Check for errors first
            if (T1StartSentinel.Text.Length == 0)
            {
                // Each empty box stops the click with its own message. The checks run over the
                // start boxes of tracks 1 to 3 and then the end boxes, so only the first empty box
                // is reported.
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_TRACK1_START_SENTINEL"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (T2StartSentinel.Text.Length == 0)
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_TRACK2_START_SENTINEL"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (T3StartSentinel.Text.Length == 0)
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_TRACK3_START_SENTINEL"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (T1EndOffset.Text.Length == 0)
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_TRACK1_END_SENTINEL"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (T2EndOffset.Text.Length == 0)
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_TRACK2_END_SENTINEL"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (T3EndOffset.Text.Length == 0)
            {
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_ENTER_TRACK3_END_SENTINEL"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // Save_magneticSettings needs non-empty sentinel boxes, which the checks above ensure.
            Save_magneticSettings();

            //Save file to disk in the printer drivers config folder
            DevModeParser devmodexml = new DevModeParser();
            // The file name joins the printer's full name, serial number and IP address with
            // underscores, inside a fixed folder under the all-users profile path, so printers
            // that differ in any of these get separate files.
            string ConfigDevmodeFilePath = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE")
                + "\\ZC Printer Drivers\\Config\\"
                + ((App)Application.Current).PrinterFullname + "_"
                + ((App)Application.Current).PrinterSerialNo + "_"
                + ((App)Application.Current).PrinterIPAddress + ".xml";

            // The devmode is passed by ref. Only the message shown depends on the result.
            if (devmodexml.SaveDevmodeXML(ConfigDevmodeFilePath, ref (((MainWindow)Application.Current.MainWindow).m_Devmode)))
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_MAGENC_SETTINGS_SAVE_SUCCESS"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            else
                MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_MAGENC_SETTINGS_SAVE_FAILED"), ((App)Application.Current).PrinterName, MessageBoxButton.OK, MessageBoxImage.Hand);

            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - btnApply_Click - Exit");

            //Now apply the settings
            (Application.Current as App).ApplySettings();

            // ApplySettings above runs whatever the save result was. This new record then makes
            // the current controls the baseline, and Apply is turned off.
            GetPageValues();
            btnApply.IsEnabled = false;
        }

        /// <summary>
        /// Enables or disables every encoding control together with the main check box, then reruns
        /// the change check, because the toggle itself is one of the recorded values. The per-track
        /// controls keep their own IsEnabled values, which WPF combines with the state of their
        /// parent grids.
        /// </summary>
        private void btnMagneticEncoding_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - btnMagneticEncoding_Click - Enter");
            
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
                btnEraseBeforeEncode.IsEnabled = false;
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
                btnEraseBeforeEncode.IsEnabled = true;
            }

            UpdateApplyBtnStatus();
            
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - btnMagneticEncoding_Click - Exit");
        }

        /// <summary>
        /// Sets IsEnabled on the type list and the six field controls of a single track (1 to 3) or
        /// of all tracks (0). Any other number does nothing, and tabs and grids are never touched.
        /// </summary>
        public void EnableControls(int nTrack, bool bEnable)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - EnableControls - Enter");
            //Enable all controls to Enable only what is required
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
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - EnableControls - Exit");
        }

        /// <summary>
        /// Handles a new encode type. If the previous type was CUSTOM (nLastSelected 3), it first
        /// copies the custom track boxes into the devmode so they can be shown again later. It then
        /// clears the combo selections and loads fixed ISO or AAMVA layouts, or devmode-based
        /// values for BINARY and CUSTOM. Finally it locks the fields outside CUSTOM and reruns the
        /// change check.
        /// </summary>
        private void cmbEncodeType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbEncodeType_SelectionChanged - Enter");
            int nTemp = 0;
            // Saving happens before nLastSelected is overwritten. Each field is copied only when
            // its box has text, so an empty box keeps the devmode value, and density text that is
            // not a number is stored as 0.
            if (nLastSelected == 3)
            {
                //Save changes made to custom fields
                if (T1Density.Text.Length > 0)
                {
                    int.TryParse(T1Density.Text, out nTemp);
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDensity = nTemp;
                }
                if (T1Char.Text.Length > 0)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.charSize = T1Char.Text;
                }
                // For a non-editable combo box, Text is the selected entry's text, so this checks
                // that a parity entry is selected before its index is stored.
                if (T1Parity.Text.Length > 0)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.parity = T1Parity.SelectedIndex;
                }
                // Start offset text is parsed and narrowed to a byte the same way as in
                // Save_magneticSettings.
                if (T1StartOffset.Text.Length > 0)
                {
                    int.TryParse(T1StartOffset.Text, out nTemp);
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelFormat = (byte)nTemp;
                }
                // Only the first character of each sentinel box is kept.
                if (T1StartSentinel.Text.Length > 0)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelStart = T1StartSentinel.Text.ToCharArray()[0];
                }
                if (T1EndOffset.Text.Length > 0)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelEnd = T1EndOffset.Text.ToCharArray()[0];
                }
                //Track2
                if (T2Density.Text.Length > 0)
                {
                    int.TryParse(T2Density.Text, out nTemp);
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.trackDensity = nTemp;
                }
                if (T2Char.Text.Length > 0)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.charSize = T2Char.Text;
                }
                if (T2Parity.Text.Length > 0)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.parity = T2Parity.SelectedIndex;
                }
                if (T2StartOffset.Text.Length > 0)
                {
                    int.TryParse(T2StartOffset.Text, out nTemp);
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelFormat = (byte)nTemp;
                }
                if (T2StartSentinel.Text.Length > 0)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelStart = T2StartSentinel.Text.ToCharArray()[0];
                }
                if (T2EndOffset.Text.Length > 0)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelEnd = T2EndOffset.Text.ToCharArray()[0];
                }
                //Track3
                if (T3Density.Text.Length > 0)
                {
                    int.TryParse(T3Density.Text, out nTemp);
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.trackDensity = nTemp;
                }
                if (T3Char.Text.Length > 0)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.charSize = T3Char.Text;
                }
                if (T3Parity.Text.Length > 0)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.parity = T3Parity.SelectedIndex;
                }
                if (T3StartOffset.Text.Length > 0)
                {
                    int.TryParse(T3StartOffset.Text, out nTemp);
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelFormat = (byte)nTemp;
                }
                if (T3StartSentinel.Text.Length > 0)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelStart = T3StartSentinel.Text.ToCharArray()[0];
                }
                if (T3EndOffset.Text.Length > 0)
                {
                    ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelEnd = T3EndOffset.Text.ToCharArray()[0];
                }
            }

            // Recorded before the new layout is built, so the next change knows whether it is
            // leaving CUSTOM.
            nLastSelected = cmbEncodeType.SelectedIndex;
            // Density, character size and parity selections are cleared first, so any of them that
            // a branch below does not set stays at -1.
            T1Density.SelectedIndex = -1;
            T2Density.SelectedIndex = -1;
            T3Density.SelectedIndex = -1;
            T1Char.SelectedIndex = -1;
            T2Char.SelectedIndex = -1;
            T3Char.SelectedIndex = -1;
            T1Parity.SelectedIndex = -1;
            T2Parity.SelectedIndex = -1;
            T3Parity.SelectedIndex = -1;

            // SelectedValue is typed object, so == here compares references. It matches because
            // the entries were added as the same string literals, which the runtime interns;
            // entries built from other strings would never compare equal.
            if (cmbEncodeType.SelectedValue == "ISO")
            {
                T1Density.SelectedIndex = 1;
                T2Density.SelectedIndex = 0;
                T3Density.SelectedIndex = 1;

                cmbType1.SelectedIndex = 0;
                cmbType2.SelectedIndex = 0;
                cmbType3.SelectedIndex = 0;
                cmbType1.IsEnabled = false;
                cmbType2.IsEnabled = false;
                cmbType3.IsEnabled = false;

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


                // Parity position 0, the IDS_PARITY_ODD entry, is set on every track.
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
                // AAMVA sets the same layout as ISO except on track 3, which gets character size
                // '7' and start sentinel '%'. The type lists stay locked at ISO.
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
            else if ((cmbEncodeType.SelectedValue == "CUSTOM") || (cmbEncodeType.SelectedValue == "BINARY"))
            {
                //Check if any of the fields are empty, if they are, revert to default
                if (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelStart == 0x00
                    && ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelStart == 0x00
                    && ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelStart == 0x00)
                {
                    // The test requires all three stored start sentinels to be zero. If any track
                    // has one, the stored values are used instead of this ISO layout.
                    T1Density.SelectedIndex = 1;
                    T2Density.SelectedIndex = 0;
                    T3Density.SelectedIndex = 1;

                    cmbType1.SelectedIndex = 0;
                    cmbType2.SelectedIndex = 0;
                    cmbType3.SelectedIndex = 0;

                    // Only CUSTOM unlocks the per-track type lists; BINARY keeps them locked at
                    // position 0.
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
                    // Stored densities are shown by assigning the number to Text.
                    T1Density.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDensity.ToString();
                    T2Density.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.trackDensity.ToString();
                    T3Density.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.trackDensity.ToString();

                    if (cmbEncodeType.SelectedValue == "CUSTOM")
                    {
                        cmbType1.IsEnabled = true;
                        cmbType2.IsEnabled = true;
                        cmbType3.IsEnabled = true;
                        // The TrackType enum value is cast straight to a list position here,
                        // whereas Save_magneticSettings and Fill_MagneticEncode map each value
                        // explicitly.
                        cmbType1.SelectedIndex = (int)((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.TrackType;
                        cmbType2.SelectedIndex = (int)((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.TrackType;
                        cmbType3.SelectedIndex = (int)((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.TrackType;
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

                    //Configure custom track types
                    if (cmbEncodeType.SelectedValue == "CUSTOM")
                    {
                        // ConfigurePerTrackType then rebuilds each track's lists for the selected
                        // type position and loads either its stored values or the defaults.
                        ConfigurePerTrackType(cmbType1.SelectedIndex, 1, T1Density, T1Parity, T1Char, cmbType1, T1StartSentinel, T1EndOffset, T1StartOffset);
                        ConfigurePerTrackType(cmbType2.SelectedIndex, 2, T2Density, T2Parity, T2Char, cmbType2, T2StartSentinel, T2EndOffset, T2StartOffset);
                        ConfigurePerTrackType(cmbType3.SelectedIndex, 3, T3Density, T3Parity, T3Char, cmbType3, T3StartSentinel, T3EndOffset, T3StartOffset);
                    }
                    else
                    {
                        // For BINARY, character size and sentinels come from the devmode, parity
                        // is set to the second entry, and the start offsets are reset to '0'.
                        T1Char.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.charSize.ToString();
                        T2Char.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.charSize.ToString();
                        T3Char.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.charSize.ToString();

                        T1Parity.SelectedIndex = 1;
                        T2Parity.SelectedIndex = 1;
                        T3Parity.SelectedIndex = 1;

                        T1StartOffset.Text = "0";
                        T2StartOffset.Text = "0";
                        T3StartOffset.Text = "0";

                        T1StartSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelStart.ToString();
                        T2StartSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelStart.ToString();
                        T3StartSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelStart.ToString();

                        T1EndOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelEnd.ToString();
                        T2EndOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelEnd.ToString();
                        T3EndOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelEnd.ToString();
                    }
                }
            }

            // Runs for every choice other than CUSTOM, including no selection, when SelectedValue
            // is null.
            if (cmbEncodeType.SelectedValue != "CUSTOM")
            {
                // BINARY is the only type outside CUSTOM whose density stays editable; ISO and
                // AAMVA lock it. Every type list is locked at position 0.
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

                //Disable fields that the user will not be able to edit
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

            // The check runs last so that it sees the finished layout. While the page is being
            // filled it does nothing, because bValueFilled is still false.
            UpdateApplyBtnStatus();

            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbEncodeType_SelectionChanged - Exit");
        }

        /// <summary>
        /// Reconfigures track 1 for the new type position and then reruns the change check. A
        /// selection of -1 also reaches ConfigurePerTrackType and loads its default branch.
        /// </summary>
        private void cmbType1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbType1_SelectionChanged - Enter");
            ConfigurePerTrackType(cmbType1.SelectedIndex, 1, T1Density, T1Parity, T1Char, cmbType1, T1StartSentinel, T1EndOffset, T1StartOffset);
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbType1_SelectionChanged - Exit");
        }

        /// <summary>
        /// Same as cmbType1_SelectionChanged, for track 2 and its controls.
        /// </summary>
        private void cmbType2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbType2_SelectionChanged - Enter");
            ConfigurePerTrackType(cmbType2.SelectedIndex, 2, T2Density, T2Parity, T2Char, cmbType2, T2StartSentinel, T2EndOffset, T2StartOffset);
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbType2_SelectionChanged - Exit");
        }

        /// <summary>
        /// Same as cmbType1_SelectionChanged, for track 3 and its controls.
        /// </summary>
        private void cmbType3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbType3_SelectionChanged - Enter");
            ConfigurePerTrackType(cmbType3.SelectedIndex, 3, T3Density, T3Parity, T3Char, cmbType3, T3StartSentinel, T3EndOffset, T3StartOffset);
            UpdateApplyBtnStatus();
            JaguarInvoke.OutputDebugString("AdvancedSettings - AdvancedSetting - cmbType3_SelectionChanged - Exit");
        }

        /// <summary>
        /// Offers to apply pending edits and then closes the main window. The window closes
        /// whatever the answer, including when the Apply attempt stops at an empty sentinel box.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            NotifyChanges();

            ((MainWindow)Application.Current.MainWindow).Close();
        }
        
        /// <summary>
        /// Resets only the controls, not the devmode: encoding on, encode type ISO, the second
        /// coercivity entry (high), verification on, hex and encode-only off, all track types ISO,
        /// erase off. The change check then compares against the record; nothing is stored until
        /// Apply.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            // Assigning IsChecked in code does not raise Click, so the enables that
            // btnMagneticEncoding_Click would apply are set here directly.
            btnMagneticEncoding.IsChecked = true;
            btnOnlyEncodeCards.IsEnabled = true;
            btnVerification.IsEnabled = true;
            btnEraseBeforeEncode.IsEnabled = true;
            cmbCoercivity.IsEnabled = true;
            cmbEncodeType.IsEnabled = true;
            Tab1.IsEnabled = true;
            Tab2.IsEnabled = true;
            Tab3.IsEnabled = true;
            gridTrack1.IsEnabled = true;
            gridTrack2.IsEnabled = true;
            gridTrack3.IsEnabled = true;
            btnHex.IsEnabled = true;

            cmbEncodeType.SelectedIndex = 0;
            cmbCoercivity.SelectedIndex = 1;
            btnVerification.IsChecked = true;
            btnOnlyEncodeCards.IsChecked = false;
            btnHex.IsChecked = false;
            cmbType1.SelectedIndex = 0;
            cmbType2.SelectedIndex = 0;
            cmbType3.SelectedIndex = 0;
            btnEraseBeforeEncode.IsChecked = false;
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Sets one track's lists, values and enabled states from a type position: 0 ISO, 1 BINARY,
        /// 2 CUSTOM, with 3 and -1 falling to the default branch. TrackNum chooses which devmode
        /// track attributes are read, so the control parameters must belong to that same track.
        /// </summary>
        private void ConfigurePerTrackType(int eTrackType, 
                                            int TrackNum,
                                            ComboBox  BitDensity,
                                            ComboBox LRCParity, 
                                            ComboBox CharSize, 
                                            ComboBox TrackType, 
                                            TextBox StartSentinel, 
                                            TextBox EndSentinel, 
                                            TextBox SentinelOffset)
        {
            
            // Position 2 makes every field editable, offers character sizes '3' to '7' and loads
            // all values from the devmode.
            if (eTrackType == 2)
            {
                BitDensity.Items.Clear();
                BitDensity.Items.Add("75");
                BitDensity.Items.Add("210");
                BitDensity.IsEnabled = true;

                LRCParity.Items.Clear();
                LRCParity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
                LRCParity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));
                LRCParity.IsEnabled = true;

                StartSentinel.IsEnabled = true;
                EndSentinel.IsEnabled = true;
                SentinelOffset.IsEnabled = true;

                // Character sizes 3 to 7 are offered here and for BINARY tracks in
                // Fill_AdvancedSettings; Save_magneticSettings stores whichever entry is selected.
                CharSize.Items.Clear();
                CharSize.Items.Add("3");
                CharSize.Items.Add("4");
                CharSize.Items.Add("5");
                CharSize.Items.Add("6");
                CharSize.Items.Add("7");
                CharSize.IsEnabled = true;

                // Only this branch enables the track type list; the default branch leaves it as it
                // was.
                TrackType.IsEnabled = true;
                //Load current value
                String strTemp = "";
                switch(TrackNum)
                {
                    case 1:
                        strTemp = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.charSize;
                        break;

                    case 2:
                        strTemp = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.charSize;
                        break;

                    case 3:
                        strTemp = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.charSize;
                        break;
                }
                
                // The stored character size string selects the entry with the same text.
                CharSize.SelectedValue = strTemp;
                switch(TrackNum)
                {
                    case 1:
                        // Density is converted to a position: a stored 210 gives 1, and any other
                        // stored number gives 0, which is '75'. Example: a trackDensity of 75 and
                        // one of 0 both select '75'.
                        BitDensity.SelectedIndex = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDensity == 210) ? 1 : 0;
                        // The stored parity number is used directly as the list position.
                        LRCParity.SelectedIndex = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.parity;
                        StartSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelStart.ToString();
                        EndSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelEnd.ToString();
                        SentinelOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.sentinelFormat.ToString();
                        break;
                    
                    case 2:
                        BitDensity.SelectedIndex = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.trackDensity == 210) ? 1 : 0;
                        LRCParity.SelectedIndex = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.parity;
                        StartSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelStart.ToString();
                        EndSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelEnd.ToString();
                        SentinelOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.sentinelFormat.ToString();
                        break;
                    
                    case 3:
                        BitDensity.SelectedIndex = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.trackDensity == 210) ? 1 : 0;
                        LRCParity.SelectedIndex = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.parity;
                        StartSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelStart.ToString();
                        EndSentinel.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelEnd.ToString();
                        SentinelOffset.Text = ((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.sentinelFormat.ToString();
                        break;
                }
                return;
            }
            else
            {
                // Any other position resets the track to fixed defaults with the two-entry lists;
                // only a BINARY track keeps its stored density.
                BitDensity.Items.Clear();
                BitDensity.Items.Add("75");
                BitDensity.Items.Add("210");
                
                LRCParity.Items.Clear();
                LRCParity.Items.Clear();
                LRCParity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_ODD"));
                LRCParity.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PARITY_EVEN"));
              
                CharSize.Items.Clear();
                CharSize.Items.Add("5");
                CharSize.Items.Add("7");
               
                // Defaults: track 1 gets density '210', character size '7' and start sentinel '%'.
                // Tracks 2 and 3 get character size '5' and start sentinel ';', with density '75'
                // on track 2 and '210' on track 3. Every track gets parity position 0, end
                // sentinel '?' and offset '0'.
                switch(TrackNum)
                {
                    case 1:
                        if (eTrackType == 1)//Binary
                        {
                            BitDensity.SelectedIndex = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes1.trackDensity == 210) ? 1 : 0;
                        }
                        else //ISO - AAMVA
                        {
                            BitDensity.SelectedIndex = 1;
                        }
                        LRCParity.SelectedIndex = 0;
                        StartSentinel.Text = "%";
                        EndSentinel.Text = "?";
                        SentinelOffset.Text = "0";
                        CharSize.SelectedIndex = 1;
                        break;

                    case 2:
                        // Example: track 2 at position 1 with a stored trackDensity of 210 selects
                        // index 1, '210'; at position 0 it selects index 0, '75', whatever is
                        // stored.
                        if (eTrackType == 1)//Binary
                        {
                            BitDensity.SelectedIndex = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes2.trackDensity == 210) ? 1 : 0;
                        }
                        else //ISO - AAMVA
                        {
                            BitDensity.SelectedIndex = 0;
                        }
                        LRCParity.SelectedIndex = 0;
                        StartSentinel.Text = ";";
                        EndSentinel.Text = "?";
                        SentinelOffset.Text = "0";
                        CharSize.SelectedIndex = 0;
                        break;
                    
                    case 3:
                        if (eTrackType == 1)//Binary
                        {
                            BitDensity.SelectedIndex = (((MainWindow)Application.Current.MainWindow).m_Devmode.magData.trackAttributes3.trackDensity == 210) ? 1 : 0;
                        }
                        else //ISO - AAMVA
                        {
                            BitDensity.SelectedIndex = 1;
                        }
                        LRCParity.SelectedIndex = 0;
                        StartSentinel.Text = ";";
                        EndSentinel.Text = "?";
                        SentinelOffset.Text = "0";
                        CharSize.SelectedIndex = 0;
                        break;
                }
                // Density is unlocked for BINARY (1) and locked for ISO (0). For other positions
                // (3 or -1) its enabled state stays as it was, and every other field is locked.
                if (eTrackType == 1)
                {
                    BitDensity.IsEnabled = true;
                }
                else if (eTrackType == 0)
                {
                    BitDensity.IsEnabled = false;
                }
                LRCParity.IsEnabled =  false;
                StartSentinel.IsEnabled = false;
                EndSentinel.IsEnabled = false;
                SentinelOffset.IsEnabled = false;
                CharSize.IsEnabled = false;
            }
        }

        /// <summary>
        /// Lets the key through while the box's current text, before the key is applied, parses to
        /// a number from 0 to 9 or does not parse at all (TryParse leaves 0). Otherwise it marks
        /// the event handled. The box is taken from OriginalSource, which must be a TextBox.
        /// </summary>
        private void T1StartOffset_KeyDown(object sender, KeyEventArgs e)
        {
            int nTemp = 0;
            TextBox tb = e.OriginalSource as TextBox;
            int.TryParse(tb.Text, out nTemp);
            if ((nTemp >= 0) && (nTemp <= 9))
                return;

            e.Handled = true;
        }

        

        /// <summary>
        /// The test uses the text as it is before the new input is inserted. Example: with '5' in
        /// the box, typing '3' is allowed because 5 is within 0-9, giving '53'; any further input
        /// is then refused because 53 is above 9. Text such as '-1' refuses all input.
        /// </summary>
        private void T3StartOffset_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int nTemp = 0;
            TextBox tb = e.OriginalSource as TextBox;
            int.TryParse(tb.Text, out nTemp);
            if ((nTemp >= 0) && (nTemp <= 9))
                return;

            e.Handled = true;
        }

        /// <summary>
        /// Encode-only is compared like the other check boxes, so toggling it back restores the
        /// unchanged state.
        /// </summary>
        private void btnOnlyEncodeCards_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Coercivity is compared by list position.
        /// </summary>
        private void cmbCoercivity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void btnVerification_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
        private void btnHex_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Each per-track field handler from here on only reruns the change check, for one control
        /// recorded in GetPageValues.
        /// </summary>
        private void T1Density_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// TextChanged fires on every edit of the box, so Apply follows the text as it is typed.
        /// </summary>
        private void T1StartSentinel_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T1Char_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T1StartOffset_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T1Parity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        private void T1EndOffset_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// The track 2 handlers mirror those of track 1.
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
        /// The track 3 handlers mirror those of track 1.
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

        /// <summary>
        /// Like the other end sentinel handlers, this one watches the box named EndOffset.
        /// </summary>
        private void T3EndOffset_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }

        /// <summary>
        /// Called before leaving the page. When Apply is enabled there are unapplied edits, and the
        /// user is asked whether to apply them. OK runs the full Apply path with null event data,
        /// which btnApply_Click does not read; Cancel disables Apply, so later calls do not ask
        /// again.
        /// </summary>
        public bool NotifyChanges()
        {
            // Never changed below, so the method returns true in every case.
            bool thebool = true;

            // Check for modified settings
            if (btnApply.IsEnabled)
            {
                // Save the information
                if (MessageBoxResult.OK == MessageBox.Show(Properties.Resources.ResourceManager.GetString("IDS_MSG_APPLY_CHANGES_ASK"), ((App)Application.Current).PrinterName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation))
                {
                    // btnApply_Click returns early on an empty sentinel box; Apply then stays
                    // enabled and nothing is saved.
                    btnApply_Click(this, null);
                }
                else
                {
                    // The controls keep the unapplied values and the devmode is not touched; only
                    // the prompt state is cleared.
                    btnApply.IsEnabled = false;
                }
            }

            return thebool;
        }

        /// <summary>
        /// Erase-before-encode is compared like the other check boxes.
        /// </summary>
        private void btnEraseBeforeEncode_Click(object sender, RoutedEventArgs e)
        {
            UpdateApplyBtnStatus();
        }
    }

 

}
