/*
 * Starts the printing-preferences WPF app from command-line arguments. Main stores the printer
 * name, serial number, IP address and a hex window handle on the App instance, hides that window
 * and runs the app. If the argument count is not exactly five, it returns without running. The
 * constructor records the user's UI culture name before switching the thread and default cultures
 * to the installed UI culture.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using PrintingPreferences.Communication;
using System.Globalization;
using System.Runtime.InteropServices;


namespace PrintingPreferences
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);
        const int SW_HIDE = 0;
        const int SW_SHOW = 5;

        public string PrinterName;
        public string PrinterSerialNo;
        public string PrinterIPAddress;
        public string PrinterFullname;
        public string PrintingPreferenceWindow;
        public IntPtr PreferenceWindowHandle;

        /// <summary>
        /// Keeps the user's UI culture name from before the constructor replaces it with the
        /// installed culture.
        /// </summary>
        public string strCurrentUICulture;

        public App()
        {
            InitializeComponent();

            strCurrentUICulture = CultureInfo.CurrentUICulture.ToString();
            Thread.CurrentThread.CurrentCulture = CultureInfo.InstalledUICulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InstalledUICulture;
            // The defaults also apply the installed culture to threads created later, not just
            // this one.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InstalledUICulture;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InstalledUICulture;
        }


        [STAThread]
        public static void Main()
        {

            string[] arrArguments = Environment.GetCommandLineArgs();
            App app = new App();
            JaguarInvoke.OutputDebugString("Begin main");
            JaguarInvoke.OutputDebugString(arrArguments.Count<string>().ToString());


            // GetCommandLineArgs puts the executable path at index 0, so five entries means four
            // real arguments.
            if (arrArguments.Count() == 5)
            {

                app.PrinterName = arrArguments[1];
                JaguarInvoke.OutputDebugString(app.PrinterName);

                app.PrinterSerialNo = arrArguments[2];
                JaguarInvoke.OutputDebugString(app.PrinterSerialNo);

                app.PrinterIPAddress = arrArguments[3];
                JaguarInvoke.OutputDebugString(app.PrinterIPAddress);

                app.PrintingPreferenceWindow = arrArguments[4];
                JaguarInvoke.OutputDebugString(app.PrintingPreferenceWindow);
                // Parses the fourth argument as hexadecimal, so "1A2B" becomes handle 6699. Text
                // that is not hex throws FormatException.
                app.PreferenceWindowHandle = (IntPtr)Convert.ToInt32(app.PrintingPreferenceWindow, 16);

                app.PrinterFullname = app.GetPrinternameFromUrl(app.PrinterName);
                JaguarInvoke.OutputDebugString(app.PrinterFullname);
                
                app.InitializeComponent();
                // Hides the window named by the passed handle before this app's own UI runs.
                ShowWindow(app.PreferenceWindowHandle, SW_HIDE);

                System.Windows.Forms.Application.EnableVisualStyles();

                app.Run();
            }
        }

        /// <summary>
        /// Returns the text after the third backslash, so \\srv\P1 gives "P1". A name with no
        /// backslash comes back unchanged, and one with only one or two backslashes gives "".
        /// </summary>
        private string GetPrinternameFromUrl(string argPrinterName)
        {
            if (argPrinterName.Length == 0)
            {
                return "";
            }

            int iPos = argPrinterName.IndexOf("\\");
            if (iPos != -1)
            {
                iPos++;
            }
            else
            {
                return argPrinterName;
            }
            iPos = argPrinterName.IndexOf("\\", iPos);
            if (iPos != -1)
            {
                iPos++;
            }
            else
            {
                return "";
            }
            iPos = argPrinterName.IndexOf("\\", iPos);
            if (iPos != -1)
            {
                iPos++;
            }
            else
            {
                return "";
            }

            return argPrinterName.Substring(iPos);
        }
    }
}
