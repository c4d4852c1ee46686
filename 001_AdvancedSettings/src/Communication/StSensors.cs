/*
 * Holds sensor readings as a value-type struct: bool fields for cover, card, cam, flipper and
 * option states, and string fields for voltages, print head temperature and magnetic tracks.
 */
namespace AdvancedSettings.Communication
{
    /// <summary>
    /// StSensors structure stores data for the control
    /// </summary>
    public struct StSensors
    {
        public bool bPrintCover;
        public bool bCardExit;
        public bool bOptionsCoverOpen;
        public bool bTriColorState;
        public bool bCardEdge;
        public bool bHeadCam;
        public bool bFlipperRotation;
        public bool bOptionsCard;
        public bool bOptionsMag;
        public bool bOptionsCam;
        /// <summary>
        /// Voltage, temperature and track readings are kept as strings, not parsed numbers.
        /// </summary>
        public string strVol24;
        public string strVolRaw;
        public string strPrintHeadTemp;
        public string strTrack1;
        public string strTrack2;
        public string strTrack3;
    }
}
