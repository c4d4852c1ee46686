namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Struct to hold security settings control data
    /// </summary>
    public struct SecuritySettingsControls
    {
        /// <summary>
        /// The only field; false in a new or default instance.
        /// </summary>
        public bool EraseJobData;
    }
}
