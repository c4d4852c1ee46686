/*
 * Shows the printer's sensor states on a page and refreshes them on a five-second timer.
 * Fill_SensorValues sets the manual-feed flag from the main window's devmode default source, does
 * one refresh at once, then starts the timer; StopTimer halts it. Each refresh asks the main
 * window's interface object for a SensorValue and maps each boolean or string to a localized
 * resource string in its text block. Ribbon colour names are title-cased and passed through
 * StringToTransString, which falls back to the raw text. bManual is set only by Fill_SensorValues,
 * so the manual-feed line is correct only after that call.
 */
namespace AdvancedSettings.Pages
{
    using AdvancedSettings.Properties;
    using System;
    using System.Collections.Concurrent;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using XMLParser;   ///< XMLParser Namespace
    using AdvancedSettings.Communication;
    using System.Windows.Forms;
    using System.Text;
    using System.Globalization;


    /** @class Sensors
      * @brief UI logic used to show the printer sensor values
      */
    public partial class Sensors : System.Windows.Controls.Page
    {
        /// <summary>
        /// Timer object for sensor updates
        /// </summary>
        public Timer tSensor;
        /// <summary>
        /// Manual Feed is Active
        /// </summary>
        public bool bManual;

        /** @brief The default constructor
          *
          */
        public Sensors()
        {
            // Start of Sensors Constructor
            JaguarInvoke.OutputDebugString("AdvancedSettings - Sensors - Constructor - Enter");

            // Required to initialize variables
            InitializeComponent();

            // This is the Windows Forms timer, which raises Tick on the thread that created it, so
            // UpdateSensorValues can write the text blocks directly; it is only created here and
            // is started by Fill_SensorValues.
            tSensor = new Timer();
            // The interval is in milliseconds, so the sensors are read again every 5 seconds.
            tSensor.Interval = 5000;
            tSensor.Tick += new EventHandler(UpdateSensorValues);

            // Exit of Sensors Constructor
            JaguarInvoke.OutputDebugString("AdvancedSettings - Sensors - Constructor - Exit");
        }

        /** @brief Fills the sensor values and starts the update timer
          *
          */
        public void Fill_SensorValues()
        {
            // This gives the default source bin as an offset from DMBIN_USER; for example, a
            // source of DMBIN_USER + 3 gives 3.
            int intSource = ((MainWindow)System.Windows.Application.Current.MainWindow).m_Devmode.dm.dmDefaultSource - NativeMethods.DMBIN_USER;

            // Offsets 0 and 3 count as manual feed, and any other offset clears the flag.
            if (intSource == 0 || intSource == 3) //Manual Feed
            {
                bManual = true;
            }
            else
            {
                bManual = false;
            }

            // One refresh runs at once, so the page does not wait a full interval for its first
            // values; the handler ignores its null arguments.
            UpdateSensorValues(null, null);
            tSensor.Start();
        }

        /// <summary>
        /// Stops timer
        /// </summary>
        public void StopTimer()
        {
            // Stopping leaves bManual and the shown text as they were, so the page keeps showing
            // the last values read.
            tSensor.Stop();
        }

        /// <summary>
        /// Timer tick event handler that updates the sensor values
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">empty event argument</param>
        public void UpdateSensorValues(object sender, EventArgs e)
        {
           // A new object is made for each tick and filled by reference, so no values carry over
           // from the last read.
           SensorValue oSensor = new SensorValue();

            JaguarInvoke.OutputDebugString("AdvancedSettings - Sensors - Fill_SensorValues - Enter");

            //get values
            ((MainWindow)System.Windows.Application.Current.MainWindow).oInterface.GetSensorDetails(ref oSensor);

            // A true FeederCover shows "open".
            TxtFeederCover.Text = oSensor.FeederCover ? Properties.Resources.ResourceManager.GetString("IDS_SENSORS_OPEN") : Properties.Resources.ResourceManager.GetString("IDS_SENSORS_CLOSED");
            // The mapping is inverted here: a true CardPresent shows "not present".
            TxtCardPresent.Text = oSensor.CardPresent ? Properties.Resources.ResourceManager.GetString("IDS_SENSORS_NOTPRESENT") : Properties.Resources.ResourceManager.GetString("IDS_SENSORS_PRESENT");
            TxtPusherPlate.Text = oSensor.Pusherplate ? Properties.Resources.ResourceManager.GetString("IDS_SENSORS_UP") : Properties.Resources.ResourceManager.GetString("IDS_SENSORS_DOWN");

            // Manual feed comes from the devmode flag and not from the sensor read, so it reflects
            // the state at the last Fill_SensorValues call.
            if (bManual == true)
                TxtManualFeed.Text = Properties.Resources.ResourceManager.GetString("IDS_SENSORS_ACTIVE");
            else
                TxtManualFeed.Text = Properties.Resources.ResourceManager.GetString("IDS_SENSORS_NOTACTIVE");

            TxtCardSync.Text = oSensor.CardSync ? Properties.Resources.ResourceManager.GetString("IDS_SENSORS_BLOCKED") : Properties.Resources.ResourceManager.GetString("IDS_SENSORS_NOTBLOCKED");

            // A null string field skips the update, so the text block keeps its previous value.
            if (oSensor.RibbonColorDetect != null)
            {
                // ToTitleCase turns a lowercase name such as "yellow" into "Yellow", so it can
                // match the exact names in StringToTransString.
                TxtRibbonColorDetect.Text = StringToTransString(CultureInfo.CurrentCulture.TextInfo.ToTitleCase(oSensor.RibbonColorDetect));
            }

            TxtPrintCover.Text = oSensor.PrintCover ? Properties.Resources.ResourceManager.GetString("IDS_SENSORS_OPEN") : Properties.Resources.ResourceManager.GetString("IDS_SENSORS_CLOSED");
            TxtPrintheadCam.Text = oSensor.PrintheadCam ? Properties.Resources.ResourceManager.GetString("IDS_SENSORS_BLOCKED") : Properties.Resources.ResourceManager.GetString("IDS_SENSORS_NOTBLOCKED");

            if (oSensor.RibbonTakeup != null)
            {
                // The comparison is case-sensitive, so any value except exactly "moving", such as
                // "Moving", shows not moving.
                if (oSensor.RibbonTakeup.CompareTo("moving") == 0)
                {
                    TxtRibbontakeup.Text = Properties.Resources.ResourceManager.GetString("IDS_SENSORS_MOVING");
                }
                else
                {
                    TxtRibbontakeup.Text = Properties.Resources.ResourceManager.GetString("IDS_SENSORS_NOTMOVING");
                }
            }

            if (oSensor.RibbonPayout != null)
            {
                if (oSensor.RibbonPayout.CompareTo("moving") == 0)
                {
                    TxtRibbonPayout.Text = Properties.Resources.ResourceManager.GetString("IDS_SENSORS_MOVING");
                }
                else
                {
                    TxtRibbonPayout.Text = Properties.Resources.ResourceManager.GetString("IDS_SENSORS_NOTMOVING");
                }
            }

            // The mapping is inverted here as well: a true Flipper shows "not blocked".
            TxtFlipper.Text = oSensor.Flipper ? Properties.Resources.ResourceManager.GetString("IDS_SENSORS_NOTBLOCKED") : Properties.Resources.ResourceManager.GetString("IDS_SENSORS_BLOCKED");

            JaguarInvoke.OutputDebugString("AdvancedSettings - Sensors - Fill_SensorValues - Exit");
        }

        /// <summary>
        /// Converts Ribbon type string from status to user language
        /// </summary>
        /// <param name="strVal">string value</param>
        public string StringToTransString(string strVal)
        {
            // Each match is exact and case-sensitive; strVal must not be null, which the caller
            // checks before calling.
            string strOut = string.Empty;

            if (strVal.CompareTo("Yellow") == 0)
            {
                strOut = Properties.Resources.ResourceManager.GetString("IDS_PL_YELLOW");
            }
            else if (strVal.CompareTo("Magenta") == 0)
            {
                strOut = Properties.Resources.ResourceManager.GetString("IDS_PL_MAGENTA");
            }
            else if (strVal.CompareTo("Cyan") == 0)
            {
                strOut = Properties.Resources.ResourceManager.GetString("IDS_PL_CYAN");
            }
            else if (strVal.CompareTo("Pearlescent") == 0)
            {
                strOut = Properties.Resources.ResourceManager.GetString("IDS_PL_PEARLESCENT");
            }
            else if (strVal.CompareTo("Overlay") == 0)
            {
                strOut = Properties.Resources.ResourceManager.GetString("IDS_PL_OVERLAY");
            }
            else if (strVal.CompareTo("Laminate") == 0)
            {
                strOut = Properties.Resources.ResourceManager.GetString("IDS_PL_LAMINATE");
            }
            else if (strVal.CompareTo("Silver") == 0)
            {
                strOut = Properties.Resources.ResourceManager.GetString("IDS_PL_SILVER");
            }
            else if (strVal.CompareTo("Black") == 0)
            {
                strOut = Properties.Resources.ResourceManager.GetString("IDS_PL_BLACK");
            }
            else
            {
                // A name with no match, such as "Gold", is returned unchanged.
                strOut = strVal;
            }

            return strOut;
        }
    }
}
