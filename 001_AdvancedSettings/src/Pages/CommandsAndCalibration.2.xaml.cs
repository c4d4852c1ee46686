/*
 * Drives a diagnostics page for the printer named by the App's PrinterName. The constructor fills
 * the command lists and picks the first entry of each. Motor, fan, sensor and CAM buttons call
 * JaguarInvoke directly. Panel, transport and rotate buttons instead fill a DiagnoticsData and
 * open it in a modal DiagnosticStatus dialog. Several handlers map localized list text back to
 * fixed English names, or use list indices, before anything is sent. cmbFrom_SelectionChanged
 * stores strFrom and strTo, which btnTransportRun_Click reads later.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AdvancedSettings.Communication;

namespace AdvancedSettings.Pages
{
    public partial class CommandsAndCalibration : Page
    {
        XMLParser.ZMConfiguration oConfig = new XMLParser.ZMConfiguration();
        public string strTo;
        public string strFrom;
        /// <summary>
        /// Position codes for the printhead CAM, in the same order as the letters A to E that
        /// cmbCAM_SelectionChanged lists for CAM index 1. Selected index 2 ("C") therefore maps to
        /// "posc".
        /// </summary>
        string[] strPosition = { "posa", "posb", "posc", "posd", "pose" };

        private bool bValueFilled;
        public int nMinResistance;
        public int nMaxResistance;

        /// <summary>
        /// Fills every list from localized resources, so the displayed text depends on the UI
        /// culture. Later handlers work from the selected index or translate the text back.
        /// </summary>
        public CommandsAndCalibration()
        {
            InitializeComponent();
            this.MinHeight = 710;
            strTo = "";
            strFrom = "";
            cmbMotorCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_MTR_CARDFEED"));
            cmbMotorCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_MTR_CARDX"));
            cmbMotorCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_MTR_RIBBON"));
            cmbMotorCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_MTR_HEADLIFT"));
            cmbMotorCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_MTR_OPTIONS"));
            cmbMotorCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_MTR_FLIPPER"));

            // Builds the default speed list for the first motor: 21 entries from 0 to 2000 in
            // steps of 100. cmbMotorCommand_SelectionChanged builds the same list for every motor
            // except Card X.
            for (int i = 0; i <= 20; i++)
            {
                cmbSpeed.Items.Add((i * 100).ToString());
            }

            cmbSensorCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_SEN_CARDOUT"));
            cmbSensorCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_SEN_LID"));
            cmbSensorCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_SEN_PRINTERLOCK"));
            cmbSensorCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_SEN_CARDFEED"));
            btnSensorON.IsEnabled = false;

            /* panel */
            string strPanelTranslate = (Application.Current.MainWindow as MainWindow).MediaTypeToString((XMLParser.MediaType)(Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmMediaType);

            // Panel choices come from substring tests on the media type name. For example, "ymcko"
            // gives Yellow, Magenta and Cyan from the "ymc" test, then Black for "k" and Overlay
            // for "o".
            if (strPanelTranslate.Contains("ymc"))
            {
                cmbPanelCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PL_YELLOW"));
                cmbPanelCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PL_MAGENTA"));
                cmbPanelCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PL_CYAN"));
            }
            if (strPanelTranslate.Contains("monochrome"))
                cmbPanelCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PL_BLACK"));
            else
            {
                // These tests only run for a name without "monochrome". Each one searches the
                // whole name, so a name containing "sd" gets both Silver (from "s") and Helper.
                if (strPanelTranslate.Contains("p"))
                    cmbPanelCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PL_PEARLESCENT"));
                if (strPanelTranslate.Contains("k"))
                    cmbPanelCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PL_BLACK"));
                if (strPanelTranslate.Contains("o"))
                    cmbPanelCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PL_OVERLAY"));
                if (strPanelTranslate.Contains("l"))
                    cmbPanelCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PL_LAMINATE"));
                if (strPanelTranslate.Contains("s"))
                    cmbPanelCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PL_SILVER"));
                if (strPanelTranslate.Contains("sd"))
                    cmbPanelCommand.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_PL_HELPER"));
            }

            /* transport */
            cmbFrom.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_TRANS_CMD1"));
            cmbFrom.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_TRANS_CMD2"));
            cmbFrom.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_TRANS_CMD3"));
            cmbFrom.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_TRANS_CMD4"));
            cmbFrom.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_TRANS_CMD5"));
            cmbFrom.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_TRANS_CMD6"));
            cmbFrom.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_TRANS_CMD7"));
            cmbFrom.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_TRANS_CMD8"));
            cmbFrom.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_TRANS_CMD9"));
            cmbFrom.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_TRANS_CMD10"));

            /* FAN */
            cmbFan.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_FAN_PRINTHEAD"));

            /* Rotate */
            cmbRotate.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_RTE_ACCEPT"));
            cmbRotate.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_RTE_EJECT"));
            cmbRotate.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_RTE_REJECT"));
            cmbRotate.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_RTE_FLIPPERINIT"));
            cmbRotate.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_RTE_FLIPPERROTATE"));

            /* CAM */
            cmbCAM.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_CAM_OPTIONS"));
            cmbCAM.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_CAM_PRINTHEAD"));

            /* POSITION */
            cmbPosition.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_POS_CONTACT"));
            cmbPosition.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_POS_MAG"));
            cmbPosition.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_POS_HOME"));

            // Selects the first entry of every list, so the handlers that read SelectedIndex or
            // parse SelectedValue have a value before the user picks anything.
            cmbFan.SelectedIndex = 0;
            cmbMotorCommand.SelectedIndex = 0;
            cmbDirection.SelectedIndex = 0;
            cmbSpeed.SelectedIndex = 0;
            cmbSensorCommand.SelectedIndex = 0;
            cmbFrom.SelectedIndex = 0;
            cmbPanelCommand.SelectedIndex = 0;
            cmbRotate.SelectedIndex = 0;
            cmbCAM.SelectedIndex = 0;
            cmbPosition.SelectedIndex = 0;

            // The Off buttons stay disabled until the matching On button has been clicked.
            btnMotorOff.IsEnabled = false;
            btnFanOff.IsEnabled = false;
        }

        /// <summary>
        /// Locks direction, motor and speed while the motor runs. btnMotorOff_Click sends the same
        /// three settings when it stops the motor, so they must not change in between.
        /// </summary>
        private void btnMotorON_Click(object sender, RoutedEventArgs e)
        {
            bool bForward = true;
            int nSpeed = 0;

            cmbDirection.IsEnabled = false;
            cmbMotorCommand.IsEnabled = false;
            cmbSpeed.IsEnabled = false;

            btnMotorOff.IsEnabled = true;
            btnMotorON.IsEnabled = false;

            // Index 0 is forward and 1 is reverse. Any other index keeps the default of forward.
            switch (cmbDirection.SelectedIndex)
            {
                case 0:
                    bForward = true;
                    break;
                case 1:
                    bForward = false;
                    break;
            }

            // Speed entries are plain numeric strings, so the selected text parses directly. Index
            // 5 gives 500, or 5 when Card X is selected.
            nSpeed = int.Parse((string)cmbSpeed.SelectedValue);

            // This call differs from the one in btnMotorOff_Click only in passing 1 rather than 0
            // as the third argument.
            Communication.JaguarInvoke.MotorControl((Application.Current as App).PrinterName,
                                                     cmbMotorCommand.SelectedIndex,
                                                     1,
                                                     bForward,
                                                     nSpeed,
                                                     0,
                                                     0);
        }

        /// <summary>
        /// Re-enables the selectors locked by btnMotorON_Click. It then sends the same motor index,
        /// direction and speed with 0 as the third argument.
        /// </summary>
        private void btnMotorOff_Click(object sender, RoutedEventArgs e)
        {
            bool bForward = true;
            int nSpeed = 0;

            cmbDirection.IsEnabled = true;
            cmbMotorCommand.IsEnabled = true;

            // Ribbon (index 2) keeps the speed list disabled, matching the state
            // cmbMotorCommand_SelectionChanged sets for that motor.
            if (cmbMotorCommand.SelectedIndex == 2) // Ribbon Move
            {
                cmbSpeed.IsEnabled = false;
            }
            else
            {
                cmbSpeed.IsEnabled = true;
            }

            btnMotorOff.IsEnabled = false;
            btnMotorON.IsEnabled = true;

            switch (cmbDirection.SelectedIndex)
            {
                case 0:
                    bForward = true;
                    break;
                case 1:
                    bForward = false;
                    break;
            }

            nSpeed = int.Parse((string)cmbSpeed.SelectedValue);

            Communication.JaguarInvoke.MotorControl((Application.Current as App).PrinterName,
                                                     cmbMotorCommand.SelectedIndex,
                                                     0,
                                                     bForward,
                                                     nSpeed,
                                                     0,
                                                     0);
        }

        /// <summary>
        /// Fan index 0 is hard-coded. It matches the single printhead entry added to cmbFan.
        /// </summary>
        private void btnFanON_Click(object sender, RoutedEventArgs e)
        {
            btnFanON.IsEnabled = false;
            btnFanOff.IsEnabled = true;
            Communication.JaguarInvoke.SetFanState((Application.Current as App).PrinterName,
                                                    0,
                                                    true);
        }

        private void btnFanOff_Click(object sender, RoutedEventArgs e)
        {
            btnFanON.IsEnabled = true;
            btnFanOff.IsEnabled = false;
            Communication.JaguarInvoke.SetFanState((Application.Current as App).PrinterName,
                                                    0,
                                                    false);
        }

        /// <summary>
        /// Maps a localized panel label back to a fixed English name by exact comparison with each
        /// resource string. Text that matches no label returns an empty string.
        /// </summary>
        public string TransPanelStringToString(string strVal)
        {
            string strRet = string.Empty;
            if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_PL_YELLOW")) == 0)
            {
                strRet = "Yellow";
            }
            else if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_PL_MAGENTA")) == 0)
            {
                strRet = "Magenta";
            }
            else if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_PL_CYAN")) == 0)
            {
                strRet = "Cyan";
            }
            else if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_PL_BLACK")) == 0)
            {
                strRet = "Black";
            }
            else if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_PL_PEARLESCENT")) == 0)
            {
                strRet = "Pearlescent";
            }
            else if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_PL_OVERLAY")) == 0)
            {
                strRet = "Overlay";
            }
            else if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_PL_LAMINATE")) == 0)
            {
                strRet = "Laminate";
            }
            else if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_PL_SILVER")) == 0)
            {
                strRet = "Silver";
            }
            else if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_PL_HELPER")) == 0)
            {
                strRet = "Helper";
            }
            return strRet;

        }

        /// <summary>
        /// Sends the selected panel as a Panel diagnostic in a modal dialog.
        /// </summary>
        private void btnpanelMove_Click(object sender, RoutedEventArgs e)
        {
            Communication.DiagnoticsData DiagData = new Communication.DiagnoticsData();
            DiagData.Type = Communication.DiagnosticType.Panel;
            DiagData.Printername = (Application.Current as App).PrinterName;
            string strPanel = TransPanelStringToString((string)cmbPanelCommand.SelectedValue);
            // Lowercases the English name, so "Pearlescent" becomes "pearlescent".
            DiagData.Panel = strPanel.ToLower();

            // The dialog is owned by the main window, and ShowDialog blocks this handler until it
            // closes.
            DiagnosticStatus dstDiagnostic = new DiagnosticStatus(DiagData);
            dstDiagnostic.Owner = Application.Current.MainWindow;
            dstDiagnostic.ShowDialog();
        }

        /// <summary>
        /// Turns the selected transport leg into a start and end pair. The pair is kept in strFrom
        /// and strTo until btnTransportRun_Click reads it. Index 3, for example, gives Flipper to
        /// Reject.
        /// </summary>
        private void cmbFrom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (cmbFrom.SelectedIndex)
            {
                case 0:
                    {
                        strFrom = "Feeder";
                        strTo = "Card Sync";
                    }
                    break;

                case 1:
                    {
                        strFrom = "Card Sync";
                        strTo = "Options";
                    }
                    break;

                case 2:
                    {
                        strFrom = "Options";
                        strTo = "Flipper";
                    }
                    break;

                case 3:
                    {
                        strFrom = "Flipper";
                        strTo = "Reject";
                    }
                    break;

                case 4:
                    {
                        strFrom = "Flipper";
                        strTo = "Options";
                    }
                    break;

                case 5:
                    {
                        strFrom = "Options";
                        strTo = "Card Sync";
                    }
                    break;

                case 6:
                    {
                        strFrom = "Card Sync";
                        strTo = "Exit";
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends both endpoint names and the raw list index as a Transport diagnostic.
        /// </summary>
        private void btnTransportRun_Click(object sender, RoutedEventArgs e)
        {
            DiagnoticsData rdData = new DiagnoticsData();
            rdData.Type = Communication.DiagnosticType.Transport;
            rdData.From = strFrom;
            rdData.To = strTo;
            rdData.nTransport = cmbFrom.SelectedIndex;
            rdData.Printername = (Application.Current as App).PrinterName;

            DiagnosticStatus ds = new DiagnosticStatus(rdData);
            ds.Owner = Application.Current.MainWindow;
            ds.ShowDialog();
        }

        /// <summary>
        /// Rotate diagnostics carry only the selected rotate index, passed in nTransport.
        /// </summary>
        private void btnRotate_Click(object sender, RoutedEventArgs e)
        {
            DiagnoticsData rdData = new DiagnoticsData();
            rdData.Type = DiagnosticType.Rotate;
            rdData.nTransport = cmbRotate.SelectedIndex;
            rdData.Printername = (Application.Current as App).PrinterName;

            DiagnosticStatus ds = new DiagnosticStatus(rdData);
            ds.Owner = Application.Current.MainWindow;
            ds.ShowDialog();
        }

        /// <summary>
        /// Rebuilds the position list for the chosen CAM. Index 0 gets the localized Contact, Mag
        /// and Home labels, and index 1 gets the letters A to E.
        /// </summary>
        private void cmbCAM_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmbPosition.Items.Clear();
            switch (cmbCAM.SelectedIndex)
            {
                case 0:
                    cmbPosition.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_POS_CONTACT"));
                    cmbPosition.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_POS_MAG"));
                    cmbPosition.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_POS_HOME"));
                    break;
                case 1:
                    cmbPosition.Items.Add("A");
                    cmbPosition.Items.Add("B");
                    cmbPosition.Items.Add("C");
                    cmbPosition.Items.Add("D");
                    cmbPosition.Items.Add("E");
                    break;
            }
            // Resets the selection after the rebuild, so btnCamMove_Click finds a selected
            // position.
            cmbPosition.SelectedIndex = 0;
        }


        /// <summary>
        /// Maps the localized Contact, Mag and Home labels back to English. It is only used for CAM
        /// index 0, and unknown text returns an empty string.
        /// </summary>
        public string TransPositionStringToString(string strVal)
        {
            string strRet = string.Empty;
            if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_POS_CONTACT")) == 0)
            {
                strRet = "Contact";
            }
            else if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_POS_MAG")) == 0)
            {
                strRet = "Mag";
            }
            else if (strVal.CompareTo(Properties.Resources.ResourceManager.GetString("IDS_POS_HOME")) == 0)
            {
                strRet = "Home";
            }
            return strRet;

        }

        /// <summary>
        /// Builds a "cam" command from a lowercased direction and position and sends it directly.
        /// </summary>
        private void btnCamMove_Click(object sender, RoutedEventArgs e)
        {
            string strDir = string.Empty;

            if (cmbCAM.SelectedIndex == 0)
                strDir = "Options";
            else
                strDir = "Printhead";
            strDir = strDir.ToLower();

            string strPos = string.Empty;
            // The printhead CAM uses the position index into strPosition. The options CAM
            // translates the label text.
            if (cmbCAM.SelectedIndex == 1)
                strPos = strPosition[cmbPosition.SelectedIndex];
            else
                strPos = TransPositionStringToString((string)cmbPosition.SelectedValue);
            // Examples: options CAM with Home sends "options" and "home"; printhead CAM with "B"
            // sends "printhead" and "posb".
            strPos = strPos.ToLower();

            Communication.JaguarInvoke.SendCAMCommand((Application.Current as App).PrinterName, "cam", strDir, strPos);
        }

        /// <summary>
        /// Sends the selected sensor index with true, then swaps which sensor button is enabled so
        /// the On and Off clicks alternate.
        /// </summary>
        private void btnSensorON_Click(object sender, RoutedEventArgs e)
        {
            Communication.JaguarInvoke.SendSensorCommand((Application.Current as App).PrinterName, cmbSensorCommand.SelectedIndex, true);
            btnSensorON.IsEnabled = false;
            btnSensorOFF.IsEnabled = true;
        }

        private void btnSensorOFF_Click(object sender, RoutedEventArgs e)
        {
            Communication.JaguarInvoke.SendSensorCommand((Application.Current as App).PrinterName, cmbSensorCommand.SelectedIndex, false);
            btnSensorON.IsEnabled = true;
            btnSensorOFF.IsEnabled = false;
        }

        /// <summary>
        /// Rebuilds the speed and direction lists whenever the motor changes, and resets both
        /// selections to the first entry.
        /// </summary>
        private void cmbMotorCommand_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmbSpeed.Items.Clear();

            // Card X offers speeds 0 to 20 in steps of 1. Every other motor gets 0 to 2000 in
            // steps of 100.
            if (cmbMotorCommand.SelectedIndex == 1)  //Card X
            {
                for (int i = 0; i <= 20; i++)
                {
                    cmbSpeed.Items.Add(i.ToString());
                }
            }
            else
            {
                for (int i = 0; i <= 20; i++)
                {
                    cmbSpeed.Items.Add((i * 100).ToString());
                }
            }
            cmbSpeed.SelectedIndex = 0;

            cmbDirection.Items.Clear();

            // Ribbon (index 2) offers only forward, and its speed stays disabled at the first
            // entry, 0.
            if (cmbMotorCommand.SelectedIndex == 2)
            {
                cmbDirection.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_DIR_FORWARD"));
                cmbSpeed.IsEnabled = false;
            }
            else
            {
                cmbDirection.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_DIR_FORWARD"));
                cmbDirection.Items.Add(Properties.Resources.ResourceManager.GetString("IDS_DIR_REVERSE"));
                cmbSpeed.IsEnabled = true;
            }

            cmbDirection.SelectedIndex = 0;
        }

    }
}
