/*
 * Holds one diagnostic request or result in a single value-type struct, with a DiagnosticType tag
 * and fields grouped by region for motor, sensor, panel and transport diagnostics.
 */
namespace AdvancedSettings.Communication
{
    /// <summary>
    /// struct to hold printer diagnostic data
    /// </summary>
    public struct DiagnoticsData
    {
        /// <summary>
        /// Other fields are not tied to this tag in the code, so unset ones keep their struct
        /// defaults.
        /// </summary>
        public DiagnosticType Type;
        #region Motor Diagnostics
        public string Printername;
        public string Command;
        public bool ForwardDirection;
        /// <summary>
        /// Speed is an int, while RPM and Period are kept as strings.
        /// </summary>
        public int Speed;
        public string RPM;
        public string Period;
        #endregion

        #region Sensors Diagnostics
        public string From;
        public string To;
        #endregion

        #region Panel Diagnostics
        public string Panel;
        #endregion

        #region Transport Diagnostics
        public int nTransport;
        #endregion
    }
}
