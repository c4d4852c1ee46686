/*
 * Holds job log settings as a value-type struct: log on or off, folder, file name, separator text,
 * and one flag for each field that can be logged.
 */
namespace AdvancedSettings.Pages
{
    /// <summary>
    /// Job Log controls struct
    /// </summary>
    public struct JobLogControls
    {
        public bool JobLog;
        public string LogFolder;
        public bool CreateNewLog ;
        public string LogFileName;
        /// <summary>
        /// Seperator is free text, not a single character.
        /// </summary>
        public string Seperator;
        public bool Date;
        public bool Time;
        public bool SerialNo;
        /// <summary>
        /// StaticData holds the text that goes with this flag.
        /// </summary>
        public bool StaticText;
        public string StaticData;
        public bool IPAddress;
        public bool MagTrack1;
        public bool MagTrack2;
        public bool MagTrack3;
        public bool UserName;
        public bool JobID;
    }
}
