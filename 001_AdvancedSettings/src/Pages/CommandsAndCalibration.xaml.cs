/*
 * Builds a diagnostics page of combo boxes for motors, fans, sensors, ribbon panels, card
 * transport, rotation and cams. Each button either sends a command directly through JaguarInvoke
 * or opens a modal DiagnosticStatus dialog with a DiagnoticsData describing the test. The ribbon
 * panel list depends on the current media type name, read from the main window's devmode.
 * cmbFrom_SelectionChanged stores the transport endpoints in strFrom and strTo, and
 * btnTransportRun_Click reads them. Each On/Off button pair is toggled so that only the action
 * opposite to the last command is enabled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AdvancedSettings;
using XMLParser;
using AdvancedSettings.Communication;

namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Interaction logic for CommandsAndCalibration.xaml
    /// </summary>
    public partial class CommandsAndCalibration : System.Windows.Controls.Page
    {
        /// <summary>
        /// Transport endpoint names, empty until cmbFrom_SelectionChanged handles an index from 0
        /// to 6, then sent with the transport test.
        /// </summary>
        public string strTo, strFrom;
        /// <summary>
        /// Command tokens for the five Printhead cam positions, looked up by the position index in
        /// btnCamMove_Click; index 0 ("A") maps to "posa" and index 4 ("E") maps to "pose".
        /// </summary>
        string[] strPosition = {"posa", "posb", "posc", "posd", "pose"};

        private bool bValueFilled;

        public int nMinResistance;
        public int nMaxResistance;
        private ZMConfiguration oConfig;

        public CommandsAndCalibration()
        {
            InitializeComponent();
            
            this.MinHeight = 710;
            
            strTo   = "";
            strFrom = "";

            // The position of each motor in this list is its motor index, passed unchanged to
            // MotorControl; Ribbon is index 2 and Card X is index 1, which the speed and direction
            // handling relies on.
            cmbMotorCommand.Items.Add("Card Feed");
            cmbMotorCommand.Items.Add("Card X");
            cmbMotorCommand.Items.Add("Ribbon");
            cmbMotorCommand.Items.Add("Head Lift");
            cmbMotorCommand.Items.Add("Options");
            cmbMotorCommand.Items.Add("Flipper");

            // for all Printers.
            for(int i=0; i<=20; i++)
                this.cmbSpeed.Items.Add((i*100).ToString());

            cmbSensorCommand.Items.Add("Card Out");
            cmbSensorCommand.Items.Add("Lid");
            cmbSensorCommand.Items.Add("Printer Lock");
            cmbSensorCommand.Items.Add("Card Feed");

            btnSensorON.IsEnabled = false;

            // The media type is turned into a name, and panels are offered only for the parts of
            // the ribbon that the name contains.
            string riboonName = ((MainWindow)App.Current.MainWindow).MediaTypeToString((MediaType) ((MainWindow)App.Current.MainWindow).m_Devmode.dm.dmMediaType);

            // Each test is a separate substring check, so one name can add several panels; for
            // example, a name containing "ymcko" yields Yellow, Magenta, Cyan, Black and Overlay.
            if(riboonName.Contains("ymc"))
            {
                cmbPanelCommand.Items.Add("Yellow");
                cmbPanelCommand.Items.Add("Magenta");
                cmbPanelCommand.Items.Add("Cyan");
            }
            if (riboonName.Contains("monochrome"))
            {
                // Monochrome
                cmbPanelCommand.Items.Add("Black");
            }
            else
            {
                // Composite Ribbon.
                if (riboonName.Contains("p")) cmbPanelCommand.Items.Add("Pearlescent");
                if (riboonName.Contains("k")) cmbPanelCommand.Items.Add("Black");
                if (riboonName.Contains("o")) cmbPanelCommand.Items.Add("Overlay");
                if (riboonName.Contains("l")) cmbPanelCommand.Items.Add("Laminate");
                if (riboonName.Contains("s")) cmbPanelCommand.Items.Add("Silver");
                // A name containing "sd" also contains "s", so Helper is only ever added after
                // Silver.
                if (riboonName.Contains("sd")) cmbPanelCommand.Items.Add("Helper");
            }

            cmbFrom.Items.Add("Feeder to Card Sync");
            cmbFrom.Items.Add("Card Sync to Options");
            cmbFrom.Items.Add("Engine to Flipper Hold");
            cmbFrom.Items.Add("Engine to Flipper Flip");
            cmbFrom.Items.Add("Engine to Flipper Eject");
            cmbFrom.Items.Add("Engine to Flipper Reject");
            cmbFrom.Items.Add("Flipper to Reject");
            cmbFrom.Items.Add("Flipper to Engine");
            cmbFrom.Items.Add("Options to Card Sync");
            cmbFrom.Items.Add("Engine to Exit");

            cmbFan.Items.Add("Printhead");

            cmbRotate.Items.Add("Accept");
            cmbRotate.Items.Add("Eject");
            cmbRotate.Items.Add("Reject");

            cmbRotate.Items.Add("Flipper Init");
            cmbRotate.Items.Add("Flipper Rotate to Home");

            cmbCAM.Items.Add("Options");
            cmbCAM.Items.Add("Printhead");

            cmbPosition.Items.Add("Contact");
            cmbPosition.Items.Add("Mag");
            cmbPosition.Items.Add("Home");

            // Selections are set only after the lists are filled, so each combo box starts on its
            // first entry.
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

            // The Off buttons start disabled, so the page opens with the motor and fan shown as
            // off.
            btnMotorOff.IsEnabled = false;
            btnFanOff.IsEnabled = false;
        }

        private void btnMotorON_Click(object sender, RoutedEventArgs e)
        {
            bool bValue = true;
            int nSpeed = 0;

            // Motor, direction and speed are locked while the motor runs, so the later Off call
            // sends the same motor, direction and speed.
            cmbDirection.IsEnabled = false;
            cmbMotorCommand.IsEnabled = false;
            cmbSpeed.IsEnabled = false;
            btnMotorOff.IsEnabled = true;
            btnMotorON.IsEnabled = false;

            // Index 0 (Forward) sends true and index 1 sends false; with no selection, bValue
            // keeps its default of true.
            switch (this.cmbDirection.SelectedIndex)
            {
                case 0:
                    bValue = true;
                    break;
                case 1:
                    bValue = false;
                    break;
            }

            // The selected speed text is parsed into the speed value; for example, "300" gives
            // 300.
            nSpeed = Int32.Parse((string)this.cmbSpeed.SelectedValue);
            // The third argument, 1, switches the motor on; btnMotorOff_Click sends 0 with the
            // same other values.
            JaguarInvoke.MotorControl(((App)Application.Current).PrinterName, this.cmbMotorCommand.SelectedIndex, 1, bValue, nSpeed,0,0);
        }

        private void btnMotorOff_Click(object sender, RoutedEventArgs e)
        {
            bool bValue = true;
            int nSpeed = 0;

            cmbDirection.IsEnabled = true;
            cmbMotorCommand.IsEnabled = true;
            
            // Speed stays disabled for Ribbon (index 2), matching the rule in
            // cmbMotorCommand_SelectionChanged.
            if (cmbMotorCommand.SelectedIndex == 2)
            {
                cmbSpeed.IsEnabled = false;
            }
            else
            {
                cmbSpeed.IsEnabled = true;
            }

            btnMotorOff.IsEnabled = false;
            btnMotorON.IsEnabled = true;

            switch (this.cmbDirection.SelectedIndex)
            {
                case 0:
                    bValue = true;
                    break;
                case 1:
                    bValue = false;
                    break;
            }

            nSpeed = Int32.Parse((string)this.cmbSpeed.SelectedValue);
            // A state of 0 stops the motor that was chosen when it was started, because the
            // controls were locked until now.
            JaguarInvoke.MotorControl(((App)Application.Current).PrinterName, this.cmbMotorCommand.SelectedIndex, 0, bValue, nSpeed,0,0);
        }

        private void btnFanON_Click(object sender, RoutedEventArgs e)
        {
            btnFanON.IsEnabled = false;
            btnFanOff.IsEnabled = true;

            // Fan 0 is always sent, whatever entry cmbFan shows; its only entry is "Printhead".
            JaguarInvoke.SetFanState(((App)Application.Current).PrinterName,0, true);
        }

        private void btnFanOff_Click(object sender, RoutedEventArgs e)
        {
            btnFanON.IsEnabled = true;
            btnFanOff.IsEnabled = false;
            
            JaguarInvoke.SetFanState(((App)Application.Current).PrinterName, 0, false);
        }

        private void btnpanelMove_Click(object sender, RoutedEventArgs e)
        {
            DiagnoticsData data = new DiagnoticsData();
            data.Type = DiagnosticType.Panel;
            data.Printername = ((App)Application.Current).PrinterName;
            // The panel's display name is lowercased to form the panel token; for example,
            // "Magenta" becomes "magenta".
            string pattern = (String) cmbPanelCommand.SelectedValue;
            data.Panel = pattern.ToLower();
            // The dialog is modal and owned by the main window, so this handler returns only after
            // the test dialog closes.
            DiagnosticStatus dlg = new DiagnosticStatus(data);
            dlg.Owner = Application.Current.MainWindow;
            dlg.ShowDialog();
        }

        private void cmbFrom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only indexes 0 to 6 set endpoints; for indexes 7 to 9, strFrom and strTo keep the
            // values from the previous choice. The names set here are the ones sent with the
            // transport test, whatever the list text says.
            switch (cmbFrom.SelectedIndex)
            {
                case 0:
                    strFrom = "Feeder";
                    strTo   = "Card Sync";
                    break;
                case 1:
                    strFrom = "Card Sync";
                    strTo   = "Options";
                    break;
                case 2:
                    strFrom = "Options";
                    strTo   = "Flipper";
                    break;
                case 3:
                    strFrom = "Flipper";
                    strTo   = "Reject";
                    break;
                case 4:
                    strFrom = "Flipper";
                    strTo   = "Options";
                    break;
                case 5:
                    strFrom = "Options";
                    strTo   = "Card Sync";
                    break;
                case 6:
                    strFrom = "Card Sync";
                    strTo   = "Exit";
                    break;
            }
        }

        private void btnTransportRun_Click(object sender, RoutedEventArgs e)
        {
            // The stored endpoint names and the raw list index are both passed, so the dialog
            // receives the index even where no endpoints were set.
            DiagnosticStatus dlg = new DiagnosticStatus(new DiagnoticsData
                {
                    Type = DiagnosticType.Transport,
                    From = strFrom,
                    To   = strTo,
                    nTransport = cmbFrom.SelectedIndex,
                    Printername = ((App)Application.Current).PrinterName
                });
            dlg.Owner = Application.Current.MainWindow;
            dlg.ShowDialog();
        }

        private void btnRotate_Click(object sender, RoutedEventArgs e)
        {
            DiagnosticStatus dlg = new DiagnosticStatus(new DiagnoticsData
            {
                Type = DiagnosticType.Rotate,
                nTransport = cmbRotate.SelectedIndex,
                Printername = ((App)Application.Current).PrinterName
            });

            dlg.Owner = Application.Current.MainWindow;
            dlg.ShowDialog();
        }

        private void cmbCAM_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The position list is rebuilt for each cam. Options offers Contact, Mag and Home, and
            // Printhead offers A to E, whose indexes line up with strPosition.
            cmbPosition.Items.Clear();

            switch(this.cmbCAM.SelectedIndex)
            {
                case 0:
                    cmbPosition.Items.Add("Contact");
                    cmbPosition.Items.Add("Mag");
                    cmbPosition.Items.Add("Home");
                    break;
                case 1:
                    cmbPosition.Items.Add("A");
                    cmbPosition.Items.Add("B");
                    cmbPosition.Items.Add("C");
                    cmbPosition.Items.Add("D");
                    cmbPosition.Items.Add("E");
                    break;
            }
             // Reselecting the first entry keeps a valid position selected after the list is
             // cleared.
             cmbPosition.SelectedIndex = 0;
           }

        private void btnCamMove_Click(object sender, RoutedEventArgs e)
        {
            string value  = (string) cmbCAM.SelectedValue; 
            // The cam name is lowercased to form the target token, giving "options" or
            // "printhead".
            value = value.ToLower();
            string position = (string) cmbPosition.SelectedValue;

            // Printhead positions are sent as tokens from strPosition instead of their letters;
            // for example, "C" (index 2) is sent as "posc". Options positions are sent as their
            // lowercased text, such as "mag".
            if(this.cmbCAM.SelectedIndex == 1)
            {
                position = strPosition[this.cmbPosition.SelectedIndex];
            }
            position = position.ToLower();
            JaguarInvoke.SendCAMCommand(((App)Application.Current).PrinterName, "cam", value, position);
        }

        private void btnSensorON_Click(object sender, RoutedEventArgs e)
        {

            // The sensor list index selects the sensor, and true switches it on; the buttons then
            // flip so that only Off is available.
            JaguarInvoke.SendSensorCommand(((App)Application.Current).PrinterName, this.cmbSensorCommand.SelectedIndex, true);
            this.btnSensorON.IsEnabled = false;
            this.btnSensorOFF.IsEnabled = true;
        }

        private void btnSensorOFF_Click(object sender, RoutedEventArgs e)
        {
            // The same sensor index is sent with false, and the buttons flip back so that only On
            // is available.
            JaguarInvoke.SendSensorCommand(((App)Application.Current).PrinterName, this.cmbSensorCommand.SelectedIndex, false);

            this.btnSensorON.IsEnabled = true;
            this.btnSensorOFF.IsEnabled = false;
        }

        private void cmbMotorCommand_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
             // The speed range depends on the motor. Card X (index 1) gets steps of 1 from 0 to
             // 20; every other motor gets steps of 100 from 0 to 2000, the same list the
             // constructor builds.
             this.cmbSpeed.Items.Clear();
             if (this.cmbMotorCommand.SelectedIndex == 1)
             {
                 for (int i = 0; i <= 20; i++)
                     this.cmbSpeed.Items.Add((i).ToString());
             }
             else
             {
                 for (int i = 0; i <= 20; i++)
                     this.cmbSpeed.Items.Add((i * 100).ToString());
             }
             this.cmbSpeed.SelectedIndex = 0;

             // Rebuilding the direction list resets it to Forward. Ribbon (index 2) gets only
             // Forward and a disabled speed box, so a ribbon command always sends true at the
             // first speed in the list.
             this.cmbDirection.Items.Clear();

             if (this.cmbMotorCommand.SelectedIndex == 2)
             {
                 this.cmbDirection.Items.Add("Forward");
                 cmbSpeed.IsEnabled = false;
             }
             else
             {
                 this.cmbDirection.Items.Add("Forward");
                 this.cmbDirection.Items.Add("Reverse");
                 cmbSpeed.IsEnabled = true;
             }
             this.cmbDirection.SelectedIndex = 0;
        }
    }
}
