/*
 * Shows a read-only summary of the magnetic encoding settings. Fill_EncodingPage turns the magData
 * fields of a TelvoTixDevMode into On/Off and type texts. It enables the advanced-settings link
 * only when bit 0 of the main window's nSecurity is set. The link calls the main window's
 * LaunchAdvancedSettings and then refills the page from m_Devmode, so the page matches m_Devmode
 * as it stands after that call.
 */
namespace PrintingPreferences.Pages
{
    using System.Windows;
    using PrintingPreferences.Communication;
    using System.Windows.Controls;
    using System.Windows.Media;
    using PrintingPreferences.Properties;
    using XMLParser;

    /// <summary>
    /// Interaction logic for Encoding.xaml
    /// </summary>
    public partial class Encoding : System.Windows.Controls.Page
    {
        public Encoding()
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Encoding - Constructor - Enter");
            InitializeComponent();
            JaguarInvoke.OutputDebugString("PrintingPreferences - Encoding - Constructor - Exit");
        }

        /// <summary>
        /// Sets every text block on each call, except TxtType, so it can be called again to refresh
        /// the page.
        /// </summary>
        public void Fill_EncodingPage(TelvoTixDevMode devmode)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Encoding - Fill_EncodingPage - Enter");

            if (devmode.magData.magEncodeEnabled)
                TxtEncoding.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_STR_ON");

            else
            {
                TxtEncoding.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_STR_OFF");
            }

            // An enum value outside these four cases leaves TxtType holding whatever text it had
            // before.
            switch (devmode.magData.magEncodeType)
            {
                case MagEncodingTypeEnum.ISO:
                    TxtType.Text = "ISO";
                    break;
                case MagEncodingTypeEnum.AAMVA:
                    TxtType.Text = "AAMVA";
                    break;
                case MagEncodingTypeEnum.Binary:
                    TxtType.Text = "Binary";
                    break;
                case MagEncodingTypeEnum.Custom:
                    TxtType.Text = "Custom";
                    break;
            }

            // Any coercivity other than HighCo shows as low.
            if (devmode.magData.magEncodeCoercivity == MagCoercivityEnum.HighCo)
            {
                TxtCoercivity.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_COER_HIGH");
            }
            else
            {
                TxtCoercivity.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_COER_LOW");
            }

            if (devmode.magData.MagVerifyRequired)
            {
                TxtVerification.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_STR_ON");
            }
            else
            {
                TxtVerification.Text = PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_STR_OFF");
            }

            TxtMode.Text = (devmode.magData.magEncodeOnly) ? PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_STR_ON") : PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_STR_OFF");
            // The Hex text looks only at track 1's data format. Other tracks are not checked.
            TxtHex.Text = (devmode.magData.trackAttributes1.trackDataFormat == MagDataFormatEnum.Hex) ? PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_STR_ON") : PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_STR_OFF");
            TxtEraseBeforeEncode.Text = (devmode.magData.magEraseEncode) ? PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_STR_ON") : PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_STR_OFF");
            JaguarInvoke.OutputDebugString(devmode.magData.trackAttributes1.trackDataFormat.ToString());
            // Tests bit 0 only. For example, nSecurity 5 (binary 101) enables the link and 4
            // (binary 100) disables it.
            if ((((Application.Current.MainWindow) as MainWindow).nSecurity & 1) == 1)
            {
                hpAdvancedSettings.IsEnabled = true;
                // The enabled state gets a fixed RGB brush and the disabled state plain gray, so
                // the link's look follows IsEnabled.
                hpAdvancedSettings.Foreground = new SolidColorBrush(Color.FromRgb(0x00, 0x7C, 0xB0));
            }
            else
            {
                hpAdvancedSettings.IsEnabled = false;
                hpAdvancedSettings.Foreground = Brushes.Gray;

            }
            JaguarInvoke.OutputDebugString("PrintingPreferences - Encoding - Fill_EncodingPage - Exit");

        }

        /// <summary>
        /// Refills from m_Devmode after LaunchAdvancedSettings returns, so the page shows whatever
        /// that call left in the main window's devmode.
        /// </summary>
        private void AdvancedSettings_Click(object sender, RoutedEventArgs e)
        {
            JaguarInvoke.OutputDebugString("PrintingPreferences - Encoding - AdvancedSettings_Click - Enter");

            (Application.Current.MainWindow as MainWindow).LaunchAdvancedSettings(PrintingPreferences.Properties.Resources.ResourceManager.GetString("IDS_STR_SETTINGS"));
            //invoke fill function
            Fill_EncodingPage((Application.Current.MainWindow as MainWindow).m_Devmode);
            JaguarInvoke.OutputDebugString("PrintingPreferences - Encoding - AdvancedSettings_Click - Exit");

        }
    }
}
