/*
 * Holds printer identity, ribbon, image-count and installed-option data in one value-type struct
 * of strings, ints and bools.
 */
namespace AdvancedSettings.Communication
{
    public struct StInformation
    {
        public string PrinterName;
        public string PrinterStatus;
        public string FriendlyName;
        public string SerialNo;
        public string FirmwareVersion;
        public string Interface;
        public string RibbonType;
        public string ZebraPartNo;
        public string RibbonCombination;
        /// <summary>
        /// The remaining-image count appears twice, as text here and as an int in the next field;
        /// nothing here keeps the two in sync.
        /// </summary>
        public string ImagesRemaining;
        public int nImagesRemaining;
        public int TotalRibbonCount;
        public int AvailableRibbonCount;
        public int TotalImagesPrinted;
        /// <summary>
        /// Options are mixed: dual-side and magnetic encoder are flags, while the smartcard and
        /// network options are strings.
        /// </summary>
        public bool DualSide;
        public bool MagneticEncoder;
        public string ContactlessSmartcard;
        public string ContactSmartcard;
        public string Network;
        public string strWiredIP;
    }
}
