using System;
using System.Linq;
using System.Windows;
using AdvancedSettings.Communication;
using System.Runtime.InteropServices;


namespace AdvancedSettings
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SendMessage(IntPtr hWnd, uint msg, int wParam, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr GetDlgItem(IntPtr hWnd, int childID);
        [DllImport("user32.dll")]
        static extern bool EnableWindow(IntPtr hWnd, bool bEnable);
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
        const int IDAPPLY = 12321;
        const int BM_CLICK = 0xF5;
        const int WM_USER = 0x0400;

        public string PrinterName;
        public string PrinterSerialNo;
        public string PrinterIPAddress;
        public string PrinterFullname;
        public string NavigateMenu = "";
        public IntPtr PreferenceWindowHandle;
        public IntPtr PrintingPreferencesHandle;

        public App()
        {
            InitializeComponent();
        }


        [STAThread]
        public static void Main()
        {

            string[] arrArguments = Environment.GetCommandLineArgs();
            App app = new App();
            JaguarInvoke.OutputDebugString("Begin main");

            // Element 0 is the program path. PrintingPreferences passes the printer name, serial
            // number, IP address, menu, its driver dialog handle (hex) and its own window handle
            // (decimal). With any other count Main returns without running the app.
            if (arrArguments.Count() == 7)
            {
                app.PrinterName = arrArguments[1];
                app.PrinterSerialNo = arrArguments[2];
                app.PrinterIPAddress = arrArguments[3];
                app.NavigateMenu = arrArguments[4];
                app.PreferenceWindowHandle = (IntPtr)Convert.ToInt32(arrArguments[5], 16);
                app.PrintingPreferencesHandle = new IntPtr(Convert.ToInt64(arrArguments[6]));
                app.PrinterFullname = app.GetPrinternameFromUrl(app.PrinterName);
                JaguarInvoke.OutputDebugString(app.PrinterFullname);

                System.Windows.Forms.Application.EnableVisualStyles();

                app.Run();
            }
        }

        /// <summary>
        /// Tells the driver dialog that the settings changed, as PrintingPreferences does after
        /// its own save: the dialog is brought forward, its Apply button is enabled and clicked,
        /// WM_USER + 1000 is sent, and the focus comes back to this program's window.
        /// </summary>
        public void ApplySettings()
        {
            IntPtr ptrApply = GetDlgItem(PreferenceWindowHandle, IDAPPLY);
            SetForegroundWindow(PreferenceWindowHandle);
            EnableWindow(ptrApply, true);
            SendMessage(ptrApply, BM_CLICK, 0, IntPtr.Zero);
            SendMessage(PreferenceWindowHandle, WM_USER + 1000, 0, IntPtr.Zero);
            SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(MainWindow).Handle);
        }

        /// <summary>
        /// Brings the PrintingPreferences window to the front before this program closes.
        /// </summary>
        public void SetFocusToPrintingPreferenceWindow()
        {
            SetForegroundWindow(PrintingPreferencesHandle);
        }

        /// <summary>
        /// Returns the text after the third backslash, so "\\server\queue" gives "queue". A name
        /// with no backslash comes back unchanged, one with only one or two gives "", and an empty
        /// name gives "".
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
