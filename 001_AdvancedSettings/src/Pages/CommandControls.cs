/*
 * Holds the inputs of the command page as a value-type struct: print head and contactless values
 * as strings, and motor, cam, transport, sensor, rotate, panel and fan choices as ints.
 */
namespace AdvancedSettings.Pages
{
    /// <summary>
    /// struct to hold command input control data 
    /// </summary>
    public struct CommandControls
    {
        public string PrintHeadSerial;
        public string PrintHeadResistance;
        public string SMContact;
        public string LFContactless;
        public string UHFContactless;
        public string HFContactless;
        /// <summary>
        /// These int fields carry no DiagnosticType or other enum type, so any integer can be
        /// stored.
        /// </summary>
        public int CommandCalib;
        public int Motor;
        public int MotorSpeed;
        public int MotorDirection;
        public int Cam;
        public int CamPos;
        public int CommandTransport;
        public int Sensor;
        public int RotatePos;
        public int Panel;
        public int Fan;
    }
}
