/*
 * Holds the advanced magnetic encoding settings, with a separate MagTrackData per track.
 */
namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Structure for the advance mag controls
    /// </summary>
    public struct MagAdvancedSettingsControls
    {
        public bool EncodingOnOff;
        public bool EncodeOnly;
        public int Type;
        public int Coercivity;
        public bool Verification;
        public bool HexEncoding;
        /// <summary>
        /// MagTrackData is a struct, so assigning a track copies all of its fields.
        /// </summary>
        public MagTrackData Track1;
        public MagTrackData Track2;
        public MagTrackData Track3;
        public bool EraseEncode;
    }
}
