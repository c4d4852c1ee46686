namespace AdvancedSettings.Pages
{
    /// <summary>
    /// struct to hold BlueTooth control data
    /// </summary>
    public struct BlueToothControls
    {
        public bool BlueToothOnOff;
        /// <summary>
        /// Held as an int, while StBluetooth carries the mode as a string.
        /// </summary>
        public int MiminumSecurityMode;
        public string AuthenticationPIN;
    }
}
