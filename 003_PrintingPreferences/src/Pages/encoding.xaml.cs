/*
 * Shows a read-only summary of the encoding settings held in a devmode's magData.
 * Fill_EncodingPage turns each setting into On/Off or a type name in its text block. It enables
 * the advanced settings link only when bit 0 of the main window's nSecurity is set. Clicking the
 * link calls the main window's LaunchAdvancedSettings and then refills the page from the main
 * window's m_Devmode.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime.Remoting.Contexts;

namespace PrintingPreferences.Pages
{
    /// <summary>
    /// Interaction logic for Encoding.xaml
    /// </summary>
    public partial class Encoding : Page
    {
        public Encoding()
        {
            Communication.JaguarInvoke.OutputDebugString("PrintingPreferences - Encoding - Constructor - Enter");
            InitializeComponent();
            Communication.JaguarInvoke.OutputDebugString("PrintingPreferences - Encoding - Constructor - Exit");
        }


        public void Fill_EncodingPage(XMLParser.TelvoTixDevMode devmode)
        {
            Communication.JaguarInvoke.OutputDebugString("PrintingPreferences - Encoding - Fill_EncodingPage - Enter");
            if (devmode.magData.magEncodeEnabled == true)
            {
                TxtEncoding.Text = "On";
            }
            else
                TxtEncoding.Text = "Off";

            // A value outside these four cases leaves TxtType showing its previous text.
            switch (devmode.magData.magEncodeType)
            {
                case XMLParser.MagEncodingTypeEnum.ISO:
                    TxtType.Text = "ISO";
                    break;
                case XMLParser.MagEncodingTypeEnum.AAMVA:
                    TxtType.Text = "AAMVA";
                    break;
                case XMLParser.MagEncodingTypeEnum.BINARY:
                    TxtType.Text = "Binary";
                    break;
                case XMLParser.MagEncodingTypeEnum.CUSTOM:
                    TxtType.Text = "Custom";
                    break;

            }


            // Any coercivity other than High is shown as Low.
            if (devmode.magData.magEncodeCoercivity == XMLParser.MagCoercivityEnum.High)
            {
                TxtCoercivity.Text = "High";

            }
            else
                TxtCoercivity.Text = "Low";


            if (devmode.magData.MagVerifyRequired == true)
            {
                TxtVerification.Text = "On";

            }
            else
                TxtVerification.Text = "Off";


            TxtMode.Text = (devmode.magData.magEncodeOnly == true) ? "On" : "Off";

            // Only trackAttributes1's data format is consulted, and the field shows On only for
            // ASCIIHEX.
            TxtHex.Text = devmode.magData.trackAttributes1.trackDataFormat == XMLParser.MagDataFormatEnum.ASCIIHEX ? "On" : "Off";

            TxtEraseBeforeEncode.Text = (devmode.magData.magEraseEncode == true) ? "On" : "Off";

            Communication.JaguarInvoke.OutputDebugString(devmode.magData.trackAttributes1.trackDataFormat.ToString());
            // Tests bit 0 of nSecurity; for example, 3 enables the link and 2 disables it and
            // greys it out.
            if ((((MainWindow)Application.Current.MainWindow).nSecurity & 1) == 1)
            {
                hpAdvancedSettings.IsEnabled = true;
                hpAdvancedSettings.Foreground = new SolidColorBrush(Color.FromRgb(0, 124, 176));
            }
            else
            {
                hpAdvancedSettings.IsEnabled = false;
                hpAdvancedSettings.Foreground = Brushes.Gray;

            }
            Communication.JaguarInvoke.OutputDebugString("PrintingPreferences - Encoding - Fill_EncodingPage - Exit");
        }





        private void AdvancedSettings_Click(object sender, RoutedEventArgs e)
        {
            Communication.JaguarInvoke.OutputDebugString("PrintingPreferences - Encoding - AdvancedSettings_Click - Enter");


            ((MainWindow)Application.Current.MainWindow).LaunchAdvancedSettings("Settings");

            // Refills from m_Devmode after LaunchAdvancedSettings returns, so the page shows the
            // devmode as it stands at that point.
            Fill_EncodingPage(((MainWindow)Application.Current.MainWindow).m_Devmode);
            Communication.JaguarInvoke.OutputDebugString("PrintingPreferences - Encoding - AdvancedSettings_Click - Exit");
        }
    }
}
