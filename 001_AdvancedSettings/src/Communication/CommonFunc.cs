namespace AdvancedSettings.Communication
{
    public static class CommonFunc
    {
        /// <summary>
        /// The driver's config folder under ALLUSERSPROFILE, where the devmode file of each
        /// printer is kept.
        /// </summary>
        public static string GetSettingsPath()
        {
            return "\\ZC Printer Drivers\\Config\\";
        }
    }
}
