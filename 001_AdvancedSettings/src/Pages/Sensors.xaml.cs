/*
 * Shows printer sensor states on a page that refreshes itself. Fill_SensorValues decides once
 * whether manual feed is active, paints the values at once, then starts a five-second timer whose
 * every tick calls UpdateSensorValues again. Each update fetches a fresh sensor snapshot through
 * the main window's interface and turns its fields into text. StopTimer halts the polling.
 */
using AdvancedSettings.Communication;
using System;
using System.Windows;
using System.Windows.Controls;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for Sensors.xaml
    /// </summary>
    public partial class Sensors : System.Windows.Controls.Page
    {
        public System.Windows.Forms.Timer tSensor;
        public Boolean bManual;
        public Sensors()
        {
            JaguarInvoke.OutputDebugString("AdvancedSettings - Sensors - Constructor - Enter");
            InitializeComponent();
            tSensor = new System.Windows.Forms.Timer();
            tSensor.Interval = 5000; //5 secs
            // Nothing is polled until Fill_SensorValues calls Start.
            tSensor.Tick += new EventHandler(UpdateSensorValues);
            JaguarInvoke.OutputDebugString("AdvancedSettings - Sensors - Constructor - Exit");
        }
        public void Fill_SensorValues()
        {
            // Source codes are offset by 256: 256 gives 0 and 259 gives 3, both treated as manual
            // feed, while 257 gives 1 and is not.
            int iSource = ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.dm.dmDefaultSource - 256;
            if (iSource == 0 || iSource == 3)
                this.bManual = true;
            else
                this.bManual = false;
            // Refreshes immediately so the page is filled before the first tick, five seconds
            // later.
            UpdateSensorValues(null, null);
            tSensor.Start();
        }
        public void StopTimer()
        {
            tSensor.Stop();
        }
        public void UpdateSensorValues(object sender, EventArgs e)
        {
            XMLParser.SensorValue sValue = new XMLParser.SensorValue();
            JaguarInvoke.OutputDebugString("AdvancedSettings - Sensors - Fill_SensorValues - Enter");
            ((MainWindow)System.Windows.Application.Current.MainWindow).oInterface.GetSensorDetails(ref sValue);

            this.TxtFeederCover.Text = sValue.FeederCover ? "Open" : "Closed";
            // A true CardPresent flag is displayed as Not Present.
            this.TxtCardPresent.Text = sValue.CardPresent ? "Not Present" : "Present";
            this.TxtPusherPlate.Text = sValue.Pusherplate ? "Up" : "Down";
            // bManual is set only in Fill_SensorValues, so this text stays the same between ticks.
            if (this.bManual == true)
            {
                this.TxtManualFeed.Text = "Active";
            }
            else
            {
                this.TxtManualFeed.Text = "Not Active";
            }
            this.TxtCardSync.Text = sValue.CardSync ? "Blocked" : "Unblocked";
            // A null string leaves the previous text in place instead of clearing it.
            if (sValue.RibbonColorDetect != null)
            {
                this.TxtRibbonColorDetect.Text = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(sValue.RibbonColorDetect);
            }
            this.TxtPrintCover.Text = sValue.PrintCover ? "Open" : "Closed";
            this.TxtPrintheadCam.Text = sValue.PrintheadCam ? "Blocked" : "Unblocked";
            if (sValue.RibbonTakeup != null)
            {
                // Only the exact value "moving" shows Moving; any other non-null value shows Not
                // Moving.
                if (sValue.RibbonTakeup.CompareTo("moving") == 0)
                {
                    this.TxtRibbontakeup.Text = "Moving";
                }
                else
                {
                    this.TxtRibbontakeup.Text = "Not Moving";
                }
            }
            if (sValue.RibbonPayout != null)
            {
                if (sValue.RibbonPayout.CompareTo("moving") == 0)
                {
                    this.TxtRibbonPayout.Text = "Moving";
                }
                else
                {
                    this.TxtRibbonPayout.Text = "Not Moving";
                }
            }
            // Here a true flag means Unblocked, the reverse of CardSync and PrintheadCam.
            this.TxtFlipper.Text = sValue.Flipper ? "Unblocked" : "Blocked";
            JaguarInvoke.OutputDebugString("AdvancedSettings - Sensors - Fill_SensorValues - Exit");
        }
    }
}
