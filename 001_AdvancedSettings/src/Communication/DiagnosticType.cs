/*
 * Lists the printer diagnostic categories, each pinned to an explicit integer from 0 to 7.
 */
namespace AdvancedSettings.Communication
{
    /// <summary>
    ///  Printer diagnostic Methods
    /// </summary>
    public enum DiagnosticType
    {
        Motor = 0,
        Transport = 1,
        Fan = 2,
        Sensor = 3,
        Rotate = 4,
        Panel = 5,
        Calibration = 6,
        Cam = 7,
    }
}
