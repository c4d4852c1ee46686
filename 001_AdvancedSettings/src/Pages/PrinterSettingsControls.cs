/*
 * Holds printer behavior flags plus int selections for language and encoder.
 */
namespace AdvancedSettings.Pages
{
    /// <summary>
    /// struct to hold printer setting data
    /// </summary>
    public struct PrinterSettingsControls
    {
        public bool ErrorRecovery;
        public bool KioskPowerMode;
        public bool SuppressErrorMessage;
        public bool ReprintLastJob;
        public int Language;
        public bool RibbonSyncPowerUp;
        public bool DecrementSyncPowerUp;
        /// <summary>
        /// nEncoder is an int selection, not a flag.
        /// </summary>
        public int nEncoder;
    }
}
