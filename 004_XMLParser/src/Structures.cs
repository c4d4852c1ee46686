namespace XMLParser
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;


    /// <summary>Enumeration of cleaning statuses.</summary>
    public enum CleanStatus
    {
       /// <summary>
       /// The cleaning status when preparing to start a cleaning cycle.
       /// </summary>
       prepare_cleaning = 0,

       /// <summary>
       /// The cleaning status for starting the cleaning process.
       /// </summary>
       cleaning = 1,

       /// <summary>
       /// The cleaning status for removing the ribbon.
       /// </summary>
       remove_ribbon = 2,

       /// <summary>
       /// The cleaning status for removing the cards.
       /// </summary>
       remove_cards = 3,

       /// <summary>
       /// The cleaning status for removing the ribbon and the cards.
       /// </summary>
       remove_ribbon_and_cards = 4,

       /// <summary>
       /// The cleaning status for waiting for the cleaning card to be inserted.
       /// </summary>
       insert_cleaning_card = 5,

       /// <summary>
       /// The cleaning status for reloading the ribbon and the cards.
       /// </summary>
       reload_ribbon_and_cards = 6,

       /// <summary>
       /// The cleaning status for when this is stopped prematurely.
       /// </summary>
       cleaning_aborted_early = 7,

       /// <summary>
       /// The cleaning status for when an abort command is sent.
       /// </summary>
       cleaning_aborted = 8,

       /// <summary>
       /// The cleaning status for when a cleaning cycle is not currently going.
       /// </summary>
       cleaning_not_in_progress = 9,
    }

    /// <summary>Structure representing cleaning thresholds.</summary>
    public struct CleaningThreshold
    {
       /// <summary>The cleaning threshold for the X-direction card path.</summary>
       public MinMaxVal xDirectionCardPath;

       /// <summary>The cleaning threshold for the Y-direction card path.</summary>
       public MinMaxVal yDirectionCardPath;

       /// <summary>The cleaning threshold for the transferring rollers.</summary>
       public MinMaxVal transferRollers;

       /// <summary>
       /// The cleaning threshold for the X-direction laminator card path.
       /// </summary>
       public MinMaxVal laminatorXDirectionCardPath;

       /// <summary>
       /// The cleaning threshold for the heated rollers in the laminator.
       /// </summary>
       public MinMaxVal laminatorHeatedRollers;

       /// <summary>
       /// The threshold to warn before the maximum card count is reached.
       /// </summary>
       public MinMaxVal preWarning;

       /// <summary>True if printheads are to be lapped.</summary>
       public bool printheadLapping;

       /// <summary>The printhead lapping threshold.</summary>
       public MinMaxVal phLapping;

       /// <summary>
       /// True if the cleaning deadline is ignored in the event that a print job is
       /// taking too long.
       /// </summary>
       public bool CleaningDeadlineisSoft;

       /// <summary>The Alcohol-card cleaning threshold.</summary>
       public MinMaxVal AlcoholCard;
    }

    /// <summary>Structure of color-specific speed adjustments.</summary>
    public struct ColorSpecificSpeedAdjust
    {
       /// <summary>Last yellow panel speed adjustment.</summary>
       public MinMaxValFloat y;

       /// <summary>Last magenta panel speed adjustment.</summary>
       public MinMaxValFloat m;

       /// <summary>Last cyan panel speed adjustment.</summary>
       public MinMaxValFloat c;

       /// <summary>Last color K panel speed adjustment.</summary>
       public MinMaxValFloat kColor;

       /// <summary>Last monochrome K panel speed adjustment.</summary>
       public MinMaxValFloat kMono;

       /// <summary>Last overlay panel speed adjustment in inches per second.</summary>
       public MinMaxValFloat o;

       /// <summary>Last varnish panel speed adjustment in inches per second.</summary>
       public MinMaxValFloat uv;

       /// <summary>Last X-resin speed adjustment in inches per second.</summary>
       public MinMaxValFloat monox;
    }

    /// <summary>Structure for custom card info.</summary>
    public struct CustomCardInfoT
    {
       /// <summary>The type of the custom card.</summary>
       public int type;

       /// <summary>The part number of the custom card.</summary>
       public string partNumber;

       /// <summary>The description of the custom card.</summary>
       public string description;

       /// <summary>The thickness of the custom card in thousandths of an inch.</summary>
       public float thickness;

       /// <summary>The magnetic stripe coercivity of the custom card.</summary>
       public byte coercivity;

       /// <summary>True if a magnetic stripe is supported.</summary>
       public bool magStripe;

       /// <summary>True if contact encoding is supported.</summary>
       public bool contactEncode;

       /// <summary>True if contactless encoding is supported.</summary>
       public bool contactlessEncode;

       /// <summary>The transfer temperature info.</summary>
       public TransferTempInfoT transferTemp;

       /// <summary>The transfer speed info.</summary>
       public TransferSpeedInfoT transferSpeed;

       /// <summary>The calibration table of the custom card.</summary>
       public int calTable;

       /// <summary>The lamination adjustment info.</summary>
       public LaminationAdjustmentsNewT lamAdjustments;

       /// <summary>The string displayed for the custom card.</summary>
       public string displayedString;
    }

    /// <summary>
    /// Device data structure from WinGDI.h, used to interface with the print interface
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8)]
    public struct DEVMODE
    {
        /// <summary>
        /// Device name. (32 Chars Max)
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmDeviceName;

        /// <summary>
        /// Specifies the version of this structure.
        /// </summary>
        public short dmSpecVersion;

        /// <summary>
        /// The fields of this struct follow the WinGDI DEVMODE order under sequential layout. Any
        /// reordering, removal or type change shifts every later field when the struct is marshaled
        /// to or from the driver. With the default Ansi character set, each 32-character ByValTStr
        /// field marshals as 32 bytes.
        /// </summary>
        public short dmDriverVersion;

        /// <summary>
        /// In WinGDI terms this is the size in bytes of the public part of the structure. It should
        /// match the marshaled size of this struct so the receiver knows where the driver-private
        /// data begins.
        /// </summary>
        public short dmSize;

        /// <summary>
        /// This is the number of bytes of driver-private data that WinGDI places after the public
        /// fields. This struct declares no room for those bytes, so they are not carried by it.
        /// </summary>
        public short dmDriverExtra;

        /// <summary>
        /// DevmodeFields indicates which of its members the printer driver should use or examine
        /// </summary>
        public int dmFields;

        /// <summary>
        /// From here to dmPrintQuality, WinGDI overlays these printer fields with a position and
        /// display-orientation group. Only the printer interpretation is declared here, and
        /// dmFields tells which members hold valid values.
        /// </summary>
        public short dmOrientation;

        /// <summary>
        /// This is a WinGDI paper size code. When nonzero it takes precedence over dmPaperLength
        /// and dmPaperWidth.
        /// </summary>
        public short dmPaperSize;

        /// <summary>
        /// In WinGDI this is measured in tenths of a millimetre. A 53.98 mm card edge becomes 540.
        /// </summary>
        public short dmPaperLength;

        /// <summary>
        /// Like dmPaperLength, this is in tenths of a millimetre, so 85.6 mm becomes 856.
        /// </summary>
        public short dmPaperWidth;

        /// <summary>
        /// The WinGDI scale factor is a percentage of 100. For example, 50 halves the output size.
        /// </summary>
        public short dmScale;

        public short dmCopies;

        /// <summary>
        /// This is the WinGDI paper source bin code.
        /// </summary>
        public short dmDefaultSource;

        /// <summary>
        /// A positive value is the x resolution in dots per inch, and dmYResolution then gives the
        /// y resolution. Negative values are WinGDI quality codes.
        /// </summary>
        public short dmPrintQuality;

        public short dmColor;

        public short dmDuplex;

        /// <summary>
        /// This value is only meaningful together with a positive dmPrintQuality.
        /// </summary>
        public short dmYResolution;

        public short dmTTOption;

        public short dmCollate;

        /// <summary>
        /// Like dmDeviceName, this field is fixed at 32 characters. Longer names are truncated when
        /// marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmFormName;

        public short dmLogPixels;

        /// <summary>
        /// From dmBitsPerPel through dmDisplayFrequency the fields are display-oriented in WinGDI,
        /// but they are still needed here to keep the later fields at their native offsets.
        /// </summary>
        public int dmBitsPerPel;

        public int dmPelsWidth;

        public int dmPelsHeight;

        /// <summary>
        /// In WinGDI this shares its storage with the display flags field.
        /// </summary>
        public int dmNup;

        public int dmDisplayFrequency;

        public int dmICMMethod;

        public int dmICMIntent;

        public int dmMediaType;

        public int dmDitherType;

        /// <summary>
        /// The reserved and panning fields complete the native size, so they must stay even though
        /// they are not used for printing.
        /// </summary>
        public int dmReserved1;

        public int dmReserved2;

        public int dmPanningWidth;

        public int dmPanningHeight;     
    }

/// <summary>Enumeration of destination types of a printed card.</summary>
public enum DestinationTypeEnum
{
    /// <summary>The card is ejected from the device normally.</summary>
    Eject = 0,

    /// <summary>The card is ejected by the device abnormally.</summary>
    Reject = 1,

    /// <summary>
    /// The card is held inside of the device due to a magnetic encode error.
    /// </summary>
    Hold = 2,

    /// <summary>The card is fed from the bypass feeder.</summary>
    Feeder = 3,

    /// <summary>The card is fed into the top side of the laminator.</summary>
    LaminatorTop = 4,

    /// <summary>The card is fed into the bottom side of the laminator.</summary>
    LaminatorBottom = 5,

    /// <summary>The card is fed into both sides of the laminator.</summary>
    LaminatorBoth = 6,

    /// <summary>The card is not fed into the laminator.</summary>
    LaminatorNone = 7,

    /// <summary>The card may be fed into either side of the laminator.</summary>
    LaminatorAny = 8,
}

/// <summary>Enumeration of levels of util error control.</summary>
public enum ErrorControl
{
    /// <summary>
    /// Device error recovery and notification is disabled.
    /// </summary>
    None = 0,

    /// <summary>
    /// Device error recovery and notification is enabled for all but skip-panel
    /// errors.
    /// </summary>
    Med = 1,

    /// <summary>
    /// Device error recovery and notification is enabled for all errors.
    /// </summary>
    High = 2,
}

/// <summary>
/// Enumeration of half panel offset types for half panel printing.
/// </summary>
public enum HalfPanelOffset
{
    /// <summary>
    /// Tells the printer to automatically generate the offset for half panel printing.
    /// </summary>
    AUTO_HALF = 0,

    /// <summary>
    /// Tells the printer to use a user specified value for half panel printing.
    /// </summary>
    CUSTOM_HALF = 1,

    /// <summary>
    /// The left half of an oversize card is printed.
    /// </summary>
    LEFT_HALF = 2,

    /// <summary>
    /// The right half of an oversize card is printed.
    /// </summary>
    RIGHT_HALF = 3,
}

/// <summary>Structure for image transfer information.</summary>
public struct ImageTransferInfo
{
    /// <summary>The sides of the device which image transfer applies to.</summary>
    public PrinterSides side;

    /// <summary>The morphing adjustments for image transfer.</summary>
    public ImageTransferTempInfo transferTemp;

    /// <summary>The speed info for image transfer.</summary>
    public TransferSpeedInfo transferSpeed;
}

/// <summary>Structure for image transfer temperature info.</summary>
public struct ImageTransferTempInfo
{
    /// <summary>The basic image transfer temperature info.</summary>
    public TransferTempInfo temp;

    /// <summary>
    /// The top head single-sided transfer temperature offset value.
    /// </summary>
    public MinMaxVal topSingleOffset;

    /// <summary>
    /// The bottom head single-sided transfer temperature offset value.
    /// </summary>
    public MinMaxVal bottomSingleOffset;

    /// <summary>
    /// The top head double-sided transfer temperature offset value.
    /// </summary>
    public MinMaxVal topDoubleOffset;

    /// <summary>
    /// The bottom head double-sided transfer temperature offset value.
    /// </summary>
    public MinMaxVal bottomDoubleOffset;

    /// <summary>
    /// The top head image transfer temperature calibration value.
    /// </summary>
    public MinMaxVal topTempCal;

    /// <summary>
    /// The bottom head image transfer temperature calibration value.
    /// </summary>
    public MinMaxVal bottomTempCal;

    /// <summary>
    /// The top head image transfer temperature tilt cast value.
    /// </summary>
    public MinMaxVal topTempTilt;

    /// <summary>
    /// The bottom head image transfer temperature tilt cast value.
    /// </summary>
    public MinMaxVal bottomTempTilt;
}

/// <summary>Structure to group imaging parameter members together.</summary>
public struct ImagingParams
{
    /// <summary>Current printhead resistance value.</summary>
    public MinMaxVal printHeadResistance;

    /// <summary>
    /// Printhead power adjustment settings, which are manufacturing
    /// </summary>
    public PowerAdjustments mfgPowerAdjustments;

    /// <summary>
    /// Printhead power adjustment settings, which may be overwritten.
    /// </summary>
    public PowerAdjustments userPowerAdjustments;
}

/// <summary>
/// Structure for a custom inhibit panel, which contain components to be sensored, such
/// as magstripe, smartcard, etc.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=1)]
public struct Inhibit
{
    /// <summary>
    /// Inhibit 1st panel type for ISO card stock compliance.
    /// </summary>
    public InhibitType type;
}

/// <summary>Enumeration of inhibit panel types.</summary>
public enum InhibitType
{
    /// <summary>An inhibit panel is not present.</summary>
    IB_TYPE_NONE = 0,

    /// <summary>An inhibit panel for a magstripe is present.</summary>
    IB_TYPE_MAGSTRIPE = 1,

    /// <summary>An inhibit panel for a smartcard is present.</summary>
    IB_TYPE_SMARTCARD = 2,

    /// <summary>A file-based inhibit panel is present.</summary>
    IB_TYPE_FILE_BASED = 3,
}

/// <summary>
/// Structure containing connected contact and contactless info for internal encoders.
/// </summary>
public struct InternalEncoderInfo
{
    /// <summary>
    /// The communication channel for the internal contact encoder.
    /// </summary>
    public int commsChannel;

    /// <summary>True if contact encoding is enabled.</summary>
    public bool contactEncode;

    /// <summary>
    /// Which contactless encoder is currently being used, if any.
    /// </summary>
    public int contactlessEncoder;

    /// <summary>Unused.</summary>
    public int contactlessEncoder1;

    /// <summary>True if the contact encode station is present.</summary>
    public bool contactStation;
}

/// <summary>
/// Structure for K panel information.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=1)]
public struct KPanel
{
    /// <summary>[in] If True: Paste image following color panel.</summary>
    public bool enableExtraction;

    /// <summary>[in] Monochromatic threshold value (from 0 to 255)</summary>
    public int monoExtraction;

    /// <summary>[in] Black dot reduction adjustments.</summary>
    public int Destruction;

    /// <summary>
    /// [in] Miss dot reduction value for removing black dots appears in color background.
    /// </summary>
    public int colorExtraction;

    /// <summary>Near black level for monochromatic calculations.</summary>
    public RGBQUAD nearBlackLevel;

    /// <summary>[in] Bitmap Mode 0 fills full card, 1 picks coordinates.</summary>
    public byte mode;

    /// <summary>
    /// 0-Image extraction from column 0, 1-Image extraction from column 1.
    /// </summary>
    public byte orientation;

    /// <summary>The number of areas of the Image Extractions.</summary>
    public int areaCnt;

    /// <summary>The first image area.</summary>
    public RECTF Area0;

    /// <summary>The second image area.</summary>
    public RECTF Area1;

    /// <summary>The third image area.</summary>
    public RECTF Area2;

    /// <summary>The fourth image area.</summary>
    public RECTF Area3;

    /// <summary>The fifth image area.</summary>
    public RECTF Area4;

    /// <summary>The sixth image area.</summary>
    public RECTF Area5;

    /// <summary>
    /// The image areas as an array. Only left here for backwards compatibility.
    /// </summary>
    public RECTF[] Area;

    /// <summary>
    /// In XML, use 0 for inch, 1 for mm. On the device, 0 for mm and 1 for inch.
    /// </summary>
    public byte areasUnit;
}

/// <summary>Option to optimize K Panel with.</summary>
public enum KPanelOptimizationEnum
{
    /// <summary>K panel is optimized for text.</summary>
    Text = 2,

    /// <summary>K panel is optimized for barcodes.</summary>
    Barcode = 1,

    /// <summary>K panel is optimized for mixed mode.</summary>
    Mixed = 0,

    /// <summary>K panel is optimized for photos.</summary>
    Photo = 3,
}

/// <summary>Current online status of the laminator.</summary>
public enum LAM_STATE
{
    /// <summary>The status of the laminator is unknown.</summary>
    LAM_STATE_UNKNOWN = 0,

    /// <summary>The laminator is uninitialized.</summary>
    LAM_STATE_UNINITIALIZED = 1,

    /// <summary>The laminator is initializing.</summary>
    LAM_STATE_INITIALIZING = 2,

    /// <summary>The laminator is ready for use.</summary>
    LAM_STATE_READY = 3,

    /// <summary>The laminator is on standby.</summary>
    LAM_STATE_STANDBY = 4,

    /// <summary>The laminator is in the process of laminating a card.</summary>
    LAM_STATE_LAMINATING = 5,

    /// <summary>The laminator is not ready for use.</summary>
    LAM_STATE_NOT_READY = 6,

    /// <summary>The laminator is not in use.</summary>
    LAM_STATE_NOT_USED = 7,

    /// <summary>The laminator has encountered an initialization error.</summary>
    LAM_STATE_INIT_ERROR = 8,

    /// <summary>The laminator is unable to communicate.</summary>
    LAM_STATE_COMM_ERROR = 9,

    /// <summary>The laminator has encountered an unknown fatal error.</summary>
    LAM_STATE_FAULT_ERROR = 10,

    /// <summary>The laminator's door is open.</summary>
    LAM_STATE_DOOR_OPEN = 11,
}

/// <summary>Structure for look-up table information.</summary>
public struct LUT
{
    /// <summary>The name of the reset default LUT.</summary>
    public string defaultName;

    /// <summary>The name of the currently loaded LUT.</summary>
    public string currentName;
}

/// <summary>
/// Structure used to group together Laminate top and bottom lamination settings
/// </summary>
public struct Laminate
{
    /// <summary>Lamination material information.</summary>
    public LaminateInstalled laminateInstalled;

    /// <summary>Lamination control settings.</summary>
    public LaminateControl laminateControl;

    /// <summary>True if lamination is present.</summary>
    public bool present;
}

/// <summary>
/// Structure to store lamination settings required for both lamination sides
/// </summary>
public struct LaminateCommon
{
    /// <summary>The card length adjustment setting.</summary>
    public MinMaxVal patchLengthAdj;

    /// <summary>
    /// The coarse control value for shifting the printer frame lamination
    /// </summary>
    public MinMaxVal coarseXOffset;

    /// <summary>Speed adjustment for lamination.</summary>
    public MinMaxVal speedAdjust;

    /// <summary>
    /// Lamination pass-through speed adjustment.
    /// </summary>
    public MinMaxVal passthruSpeedAdj;
}

/// <summary>Structure for lamination control settings.</summary>
public struct LaminateControl
{
    /// <summary>lamination feed amount.</summary>
    public MinMaxVal xAdjFineOffset;

    /// <summary>
    /// Laminator temperature adjustment value.
    /// </summary>
    public MinMaxVal tempAdjust;
}

/// <summary>Structure used to describe the installed laminate material</summary>
public struct LaminateInstalled
{
    /// <summary>
    /// The type of laminator material. This is defined differently for either media type (i.e. Panel,
    /// Layer or Seal).
    /// </summary>
    public int type;

    /// <summary>The laminator material description.</summary>
    public string description;

    /// <summary>The thickness of the material in thousandths of an inch.</summary>
    public int thickness;

    /// <summary>The laminator roll width.</summary>
    public LaminateWidth width;

    /// <summary>
    /// The registration mark, or absence thereof, of the laminator material.
    /// </summary>
    public LaminateRegistration registration;

    /// <summary>The country of laminator origin.</summary>
    public string oemCountry;

    /// <summary>Unused. Reserved for future use.</summary>
    public int initialSize;

    /// <summary>Unused. Reserved for future use.</summary>
    public int panelsRemaining;
}

/// <summary>Structure for laminate material panel info.</summary>
public struct LaminatePanel
{
    /// <summary>True if this panel is to be used for lamination.</summary>
    public bool Enable;

    /// <summary>The type of lamination material.</summary>
    public int Type;

    /// <summary>True if this panel is to be rotated 180 degrees.</summary>
    public bool Rotate180;

    /// <summary>True if this panel is to be printed inverted.</summary>
    public bool Invert;
    
   /// <summary>
   /// Optional for OEMs Who specifically need lighter or darker lamination panels.
   /// </summary>
   public int Intensity;

    /// <summary>
    /// The area of the card which is to be printed with lamination material in inches
    /// or millimeters.
    /// </summary>
    public RECTF Area;

    /// <summary>True if the lamination panel image is to be loaded.</summary>
    public bool EnableBitmap;

    /// <summary>The measurement unit for the card area coordinates.</summary>
    public int Unit;
}

/// <summary>Enumeration of lamination registration types.</summary>
public enum LaminateRegistration
{
    /// <summary>no registration marks on the material.</summary>
    noreg = 0,

    /// <summary>registration markers on the material.</summary>
    hologram = 1,

    /// <summary>same as registered. Registration markers on material.</summary>
    contact = 2,
}

/// <summary>Enumeration of lamination material widths.</summary>
public enum LaminateWidth
{
    /// <summary>full width material such as a 1.40 Roll of Lamination</summary>
    full = 0,

    /// <summary>magstripe sized material such as a 2.1mm Roll of Lamination</summary>
    mag = 1,

    /// <summary>signature sized material such as a 2.75mm Roll of Lamination</summary>
    signature = 2,
}

/// <summary>Structure for lamination adjustments.</summary>
public struct LaminationAdjustmentsNew
{
    /// <summary>The temperature adjust for the top head.</summary>
    public MinMaxVal topTempAdjust;
    
   /// <summary>The temperature adjust for the bottom head.</summary>
   public MinMaxVal bottomTempAdjust;
    
   /// <summary>The speed adjust.</summary>
   public MinMaxValFloat speedAdjust;
}

/// <summary>Structure for lamination adjustments.</summary>
public struct LaminationAdjustmentsNewT
{
    /// <summary>The temperature adjust for the top head.</summary>
    public MinMaxVal topTempAdjust;
    
   /// <summary>The temperature adjust for the bottom head.</summary>
   public MinMaxVal bottomTempAdjust;
    
   /// <summary>The speed adjust.</summary>
   public MinMaxValFloat speedAdjust;
}

/// <summary>
/// Structure used to group together lamination global, top and bottom lamination
/// settings
/// </summary>
public struct LaminationInfo
{
    /// <summary>
    /// Lamination settings to be used with both sides of the laminator.
    /// </summary>
    public LaminateCommon common;

    /// <summary>Lamination settings for the top side of the laminator.</summary>
    public Laminate topLaminate;

    /// <summary>Lamination settings for the bottom side of the laminator.</summary>
    public Laminate botLaminate;
}

/// <summary>Enumeration of magstripe coercivity settings.</summary>
public enum MagCoercivityEnum
{
    /// <summary>codes as High Coercivity</summary>
    HighCo = 0,

    /// <summary>codes as Low Coercivity</summary>
    LowCo = 1,
}

/// <summary>Structure to group together magnetic encoding information.</summary>
[StructLayout(LayoutKind.Sequential,Pack=1)]
public struct MagData
{
    /// <summary>True If the magnetic encoder is enabled.</summary>
    public bool magEncodeEnabled;

    /// <summary>
    /// Type of Track Data also could be used for specified a different type of card that is going to be coded
    /// </summary>
    public MagEncodingTypeEnum magEncodeType;

    /// <summary>Magnetic coercivity setting.</summary>
    public MagCoercivityEnum magEncodeCoercivity;

    /// <summary>Structure for track 1 attributes.</summary>
    public TrackAttributes trackAttributes1;

    /// <summary>Structure for track 2 attributes.</summary>
    public TrackAttributes trackAttributes2;

    /// <summary>Structure for track 3 attributes.</summary>
    public TrackAttributes trackAttributes3;

    /// <summary>
    /// True if only magnetic encoding is to be performed, without printing.
    /// </summary>
    public bool magEncodeOnly;

    /// <summary>
    /// Magnetic stripe data extraction setting.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=5)]
    public string magStripeExtraction1;

    /// <summary>True if verification of encoded data is enabled.</summary>
    public bool einReadBack;

    /// <summary>
    /// True to overwrite panel verification of card. Give card correct/proper side
    /// ability to get kick.
    /// </summary>
    public bool overrideMag;

    /// <summary>True if magnetic encoding verification is required.</summary>
    public bool MagVerifyRequired;

    /// <summary>True if magnetic stripe reading is enabled.</summary>
    public bool magReadEnabled;

    /// <summary>True if encoding on a magnetic stripe is required.</summary>
    public bool einRequired;

    /// <summary>True for front stripe encoding, false for back stripe</summary>
    public bool magStripeLocation;

    /// <summary>
    /// True to manually erase the stripe, false to automatically erase the stripe.
    /// </summary>
    public bool magEraseEncode;
}

/// <summary>Enumeration of magnetic encode data formats.</summary>
public enum MagDataFormatEnum
{
    /// <summary>A message in ASCII format corresponding to 7 bit data.</summary>
    Ascii = 0,

    /// <summary>A message in hexidecimal format corresponding to 4 bit data.</summary>
    Hex = 1,
}

/// <summary>Enumeration of types of magnetic encoders.</summary>
public enum MagEncoderType
{
    /// <summary>The printer does not have a magnetic encoder.</summary>
    None = 0,

    /// <summary>The printer is using a global ISO 7811 format</summary>
    ISO = 1,

    /// <summary>The magnetic encoder is formatted for AAMVA.</summary>
    AAMVA = 2,

    /// <summary>The magnetic encoder is formatted for Japanese standards.</summary>
    JIS = 3,

    /// <summary>The magnetic encoding is 4 bit binary data.</summary>
    Binary = 4,

    /// <summary>The magnetic encoder has been set for a custom format.</summary>
    Custom = 5,
}

/// <summary>Enumeration of encoding types.</summary>
public enum MagEncodingTypeEnum
{
    /// <summary>Track is data coded according to ISO specification.</summary>
    ISO = 0,

    /// <summary>Track is data coded according to AAMVA specification.</summary>
    AAMVA = 1,

    /// <summary>Track is data coded according to JIS specification.</summary>
    JIS = 2,

    /// <summary>Track is custom data coded.</summary>
    Custom = 3,

    /// <summary>Track is Binary data coded.</summary>
    Binary = 4,
}

/// <summary>Structure to group together mechanical adjustments.</summary>
public struct MechanicalAdjustments
{
    /// <summary>
    /// The X offset used to align full-bleed panels (e.g. printhead panels) during printing.
    /// </summary>
    public MinMaxVal filmPrintXOffset;

    /// <summary>
    /// The Y offset used to align full-bleed panels (e.g. printhead panels) during printing.
    /// </summary>
    public MinMaxVal filmPrintYOffset;

    /// <summary>
    /// The X offset from the registration sensor to the first pixel on a card.
    /// </summary>
    public MinMaxVal filmTransferStartOffset;

    /// <summary>
    /// The X-direction offset from the standard card start location for contact cards.
    /// </summary>
    public MinMaxVal cardCenterXOffset;

    /// <summary>
    /// The X-direction offset from the standard card start location for magstripe cards.
    /// </summary>
    public MinMaxVal cardMagXOffset;

    /// <summary>
    /// The X-direction offset from the standard card start location for smart cards.
    /// </summary>
    public MinMaxVal smartCardXOffset;

    /// <summary>
    /// The Y-direction offset from the standard card start location.
    /// </summary>
    public MinMaxVal cardCenterYOffset;

    /// <summary>
    /// The Y-direction offset from the standard card start location while in
    /// dual-sided mode.
    /// </summary>
    public MinMaxVal flipperSensorOffset;

    /// <summary>
    /// The Y-direction offset from the standard card start location for image data.
    /// </summary>
    public MinMaxVal transferStartYOffset;

    /// <summary>
    /// The Y-direction location at which to end printing.
    /// </summary>
    public MinMaxVal transferEndYOffset;

    /// <summary>
    /// The Y-direction offset from the standard card start location for image transfer.
    /// </summary>
    public MinMaxVal transferRollYOffset;

    /// <summary>
    /// The necessary space between two cards during half panel printing.
    /// </summary>
    public MinMaxVal filmEndRollTransferOffset;

    /// <summary>
    /// The necessary space between two cards during half panel printing.
    /// </summary>
    public MinMaxVal filmExtraTransferTakeupMove;

    /// <summary>Printing speed adjustment.</summary>
    public MinMaxValFloat printSpeedAdjust;

    /// <summary>Printing speed adjustment for magnetic cards.</summary>
    public MinMaxValFloat magEncodeSpeedAdjust;

    /// <summary>Color-specific speed adjustments.</summary>
    public ColorSpecificSpeedAdjust colorSpecSpeedAdj;

    /// <summary>
    /// X-direction offset adjustments for color-specific card assembly.
    /// </summary>
    public ColorSpecificSpeedAdjust colorSpecXOffsetAdj;

    /// <summary>Printing speed adjustment for half-size panels.</summary>
    public MinMaxValFloat printSpeedAdjustHalfPanel;

    /// <summary>High frequency transfer offset.</summary>
    public MinMaxVal hf_x_offset;

    /// <summary>Ultra High frequency transfer offset.</summary>
    public MinMaxVal uhf_x_offset;

    /// <summary>Low frequency transfer offset.</summary>
    public MinMaxVal lf_x_offset;

    /// <summary>Contact transfer offset.</summary>
    public MinMaxVal contact_x_offset;
}

/// <summary>
/// Enumeration of media types for ribbon and film. See MediaType in public API.
/// </summary>
public enum MediaType
{
    /// <summary>The printer YMC ribbon is loaded.</summary>
    DMMEDIA_YMC = 256,

    /// <summary>The printer YMCK ribbon is loaded.</summary>
    DMMEDIA_YMCK = 257,

    /// <summary>The printer YMCK with overlay ribbon is loaded.</summary>
    DMMEDIA_YMCKO = 258,

    /// <summary>The printer YMCKK with dual resin black ribbon loaded.</summary>
    DMMEDIA_YMCKK = 259,

    /// <summary>The printer YMCKOK with overlay and dual-resin black ribbon loaded</summary>
    DMMEDIA_YMCKOK = 260,

    /// <summary>The printer YMCKUV ribbon is loaded.</summary>
    DMMEDIA_YMCUVK = 261,

    /// <summary>The printer YMCKI ribbon is loaded.</summary>
    DMMEDIA_YMCKI = 262,

    /// <summary>The printer YMCKKI ribbon is loaded.</summary>
    DMMEDIA_YMCKKI = 263,

    /// <summary>The printer YMCKH ribbon is loaded.</summary>
    DMMEDIA_YMCKH = 264,

    /// <summary>
    /// The printer with a YMCK panel on both sides of the card and both with
    /// overlay loaded.
    /// </summary>
    DMMEDIA_HALF_YMCKOKO = 265,

    /// <summary>
    /// The printer YMCKOO ribbon is loaded for duplex printing on both sides with
    /// overlay.
    /// </summary>
    DMMEDIA_YMCKOO = 266,

    /// <summary>
    /// The printer YMCOVIKO ribbon is loaded for printing on card or paper both sides
    /// of media with overlay and panels for embossed signature and token.
    /// </summary>
    DMMEDIA_YMCOVIKO = 267,

    /// <summary>The printer YMCKO with smart reverse transfer ribbon is loaded.</summary>
    DMMEDIA_SRDYMCKO = 268,

    /// <summary>The printer YMCKLL ribbon is loaded.</summary>
    DMMEDIA_YMCKLL = 269,

    /// <summary>The printer YMCKO for half panel printing both sides.</summary>
    DMMEDIA_HALF_YMCKO = 270,

    /// <summary>The printer with Black Film loaded.</summary>
    DMMEDIA_K = 275,

    /// <summary>The printer with Black Film on one side and Overlay on the other.</summary>
    DMMEDIA_KDO = 276,

    /// <summary>The printer with Black on the front and an Overlay on the back.</summary>
    DMMEDIA_KRO = 277,

    /// <summary>The printer with mono black dye sublimation media.</summary>
    DMMEDIA_MONOBLACK = 278,

    /// <summary>The printer with white dye sublimation media.</summary>
    DMMEDIA_MONOWHITE = 279,

    /// <summary>The printer with red dye sublimation media.</summary>
    DMMEDIA_MONORED = 280,

    /// <summary>The printer with green dye sublimation media.</summary>
    DMMEDIA_MONOGREEN = 281,

    /// <summary>The printer with blue dye sublimation media.</summary>
    DMMEDIA_MONOBLUE = 282,

    /// <summary>The printer with gold dye sublimation media.</summary>
    DMMEDIA_MONOGOLD = 283,

    /// <summary>The printer with silver dye sublimation media.</summary>
    DMMEDIA_MONOSILVER = 284,

    /// <summary>The printer with gray dye sublimation media.</summary>
    DMMEDIA_MONOGRAY = 285,

    /// <summary>
    /// The printer with mono dye sublimation media for (1, 2 or 4 colors).
    /// </summary>
    DMMEDIA_MONOCHROME = 286,

    /// <summary>The printer with scratch off media.</summary>
    DMMEDIA_SCRATCH_OFF = 287,

    /// <summary>
    /// The printer with mono wax ribbon with one panel per side (The back will be resin).
    /// </summary>
    DMMEDIA_WRKR = 288,

    /// <summary>The printer with mono UCYMCK (Universal CYMCK) media.</summary>
    DMMEDIA_UCYMCK = 289,

    /// <summary>The printer with dual-resin ribbon.</summary>
    DMMEDIA_BLACK_WAX = 290,

    /// <summary>The printer with overlay ribbon loaded.</summary>
    DMMEDIA_OVERLAY = 291,

    /// <summary>
    /// The printer with the hologram foil loaded. This option will usually appear in
    /// the Standard Ribbon list and should be compatible with all printers.
    /// </summary>
    DMMEDIA_HOLOGRAM = 292,

    /// <summary>The printer with white wax.</summary>
    DMMEDIA_WROKRO = 293,

    /// <summary>The printer with red wax.</summary>
    DMMEDIA_SROKRO = 294,

    /// <summary>The printer with green wax.</summary>
    DMMEDIA_GROKRO = 295,
}

/// <summary>Structure for minimum, maximum, and value for settings.</summary>
public struct MinMaxValFloat
{
    /// <summary>Specifies the minimum value for this setting</summary>
    public float min;

    /// <summary>Specifies the maximum value for this setting</summary>
    public float max;

    /// <summary>Specifies the value that should be used for this setting</summary>
    public float val;
}

/// <summary>Structure for minimum, maximum, and value for settings.</summary>
public struct MinMaxValFloatT
{
    /// <summary>Specifies the minimum value for this setting</summary>
    public float min;

    /// <summary>Specifies the maximum value for this setting</summary>
    public float max;

    /// <summary>Specifies the value that should be used for this setting</summary>
    public float val;
}

/// <summary>
/// Enumeration of monochromatic processing options for pure monochrome printing.
/// </summary>
public enum MonoConvTypeEnum
{
    /// <summary>Use threshold dithering for the mono.</summary>
    MonoConvType_Threshold = 0,

    /// <summary>Use diffusion dithering for the mono.</summary>
    MonoConvType_Diffusion = 1,

    /// <summary>Use halftone dithering for the mono.</summary>
    MonoConvType_Halftone = 2,

    /// <summary>Use text processing for the mono.</summary>
    MonoConvType_TextMode = 3,

    /// <summary>Automatically select the dithering type based on the data.</summary>
    MonoConvType_Auto = 4,
}

/// <summary>
/// Enumerations that specify where to place monochrome graphics on the card.
/// </summary>
public enum MonoGraphicsLocation
{
    /// <summary>
    /// Monochrome images are bounded to the areas reserved for the K panel.
    /// </summary>
    DefinedAreas = 0,

    /// <summary>
    /// Monochrome images are bounded to the card (possible overlapping the Color panel).
    /// </summary>
    UnDefinedAreas = 1,

    /// <summary>
    /// Monochrome images are bounded to the entire card (and overlapping any other panels).
    /// </summary>
    FullCard = 2,
}

/// <summary>Structure for monochromatic processing options.</summary>
[StructLayout(LayoutKind.Sequential,Pack=1)]
public struct MonoOptions
{
    /// <summary>unused</summary>
    public sbyte kPreHeat;

    /// <summary>Monochromatic processing option.</summary>
    public MonoConvTypeEnum monoOption;

    /// <summary>Threshold value for mono</summary>
    public int threshold;

    /// <summary>Brightness value</summary>
    public int brightness;

    /// <summary>Contrast value</summary>
    public int contrast;

    /// <summary>Unimplemented: Get the threshold value automatically.</summary>
    public bool Auto;

    /// <summary>Monochrome K panel option</summary>
    public KPanelOptimizationEnum kMode;
}

/// <summary>Structure for Operator Console Panel language information.</summary>
public struct OCPLanguage
{
    /// <summary>The type of the language setting.</summary>
    public int type;

    /// <summary>The display name of the language setting</summary>
    public string name;
}

/// <summary>Specifies which side of the card to optimize.</summary>
public enum OptimizationSide
{
    /// <summary>
    /// This option tells the device to attempt to auto-detect header/footer or closest
    /// to edge match.
    /// </summary>
    None = 0,

    /// <summary>This option tells the device to always optimize front panel.</summary>
    Front = 1,

    /// <summary>This option tells the device to always optimize the back panel.</summary>
    Back = 2,

    /// <summary>This option tells the device to always optimize both panels.</summary>
    Both = 3,
}

/// <summary>Structure for pearlescent panel info.</summary>
public struct Pearlscent
{
    /// <summary>Turns the group of pearlescent options on when true.</summary>
    public bool Enable;

    /// <summary>Controls whether this panel is rotated 180 degrees.</summary>
    public bool Rotate180;

    /// <summary>Controls whether this panel is to be printed inverted.</summary>
    public bool Invert;

    /// <summary>
    /// This is a bitmap flag that sits alongside Enable, Rotate180 and Invert. It is kept separate
    /// from Enable, so turning the panel group on does not by itself decide whether a bitmap is
    /// used.
    /// </summary>
    public bool EnableBitmap;
}

/// <summary>Structure for printhead power adjustment settings.</summary>
public struct PowerAdjustments
{
    /// <summary>Yellow panel printhead power setting.</summary>
    public MinMaxVal yellow;

    /// <summary>Magenta panel printhead power setting.</summary>
    public MinMaxVal magenta;

    /// <summary>Cyan panel printhead power setting.</summary>
    public MinMaxVal cyan;

    /// <summary>K-Resin front panel printhead power setting.</summary>
    public MinMaxVal kResinFront;

    /// <summary>K-Resin back panel printhead power setting.</summary>
    public MinMaxVal kResinBack;

    /// <summary>K-Dye panel printhead power setting.</summary>
    public MinMaxVal kDye;

    /// <summary>Overlay panel printhead power setting.</summary>
    public MinMaxVal overlay;

    /// <summary>UV front panel printhead power setting.</summary>
    public MinMaxVal uvFront;

    /// <summary>UV back panel printhead power setting.</summary>
    public MinMaxVal uvBack;

    /// <summary>Resin Inhibit panel printhead power setting.</summary>
    public MinMaxVal inhibit;

    /// <summary>Helper (Alcohol) panel printhead power setting.</summary>
    public MinMaxVal helper;

    /// <summary>Attempts to reduce monochromatic print artifacts.</summary>
    public MinMaxVal unicroma;

    /// <summary>White mono resin panel printhead power setting.</summary>
    public MinMaxVal whiteMonoResin;

    /// <summary>X-Resin panel printhead power setting.</summary>
    public MinMaxVal xresin;
}

/// <summary>Enumeration describing which sides of a card are to printed.</summary>
public enum PrintSide
{
    /// <summary>Print the front side only.</summary>
    Front = 1,

    /// <summary>Print the back side only.</summary>
    Back = 2,

    /// <summary>Print both sides.</summary>
    Both = 3,
}

/// <summary>Enumeration of print job types.</summary>
public enum Print_Type
{
    /// <summary>monochrome only on a YMC(K) ribbon</summary>
    PRINT_TYPE_MONO_K = 0x0001,

    /// <summary>color image to print</summary>
    PRINT_TYPE_COLOR = 0x0002,

    /// <summary>print card with silver dye only nothing else</summary>
    PRINT_TYPE_SILVERDYE = 0x0004,

    /// <summary>print card to use overlay panel</summary>
    PRINT_TYPE_OVERLAY = 0x0008,

    /// <summary>gray graphic</summary>
    PRINT_TYPE_GRAY = 0x0010,

    /// <summary>cards with no panels</summary>
    PRINT_TYPE_NOPANEL = 0x0020,

    /// <summary>card with Helper(alcohol) panel printing</summary>
    PRINT_TYPE_HELPER = 0x0040,

    /// <summary>monochrome with no panel printing, only a small load of resin</summary>
    PRINT_TYPE_MONO_NOPANEL = 0x0021,

    /// <summary>print card to use overlay panel</summary>
    PRINT_TYPE_OVERLAY2 = 0x0080,

    /// <summary>print card with OVI</summary>
    PRINT_TYPE_OVI = 0x0100,

    /// <summary>print card with lamination</summary>
    PRINT_TYPE_LAMINATE = 0x0200,

    /// <summary>print card with lamination second type</summary>
    PRINT_TYPE_LAMINATE2 = 0x0400,

    /// <summary>no panel on this side</summary>
    PRINT_TYPE_NONE = 0x0000,

    /// <summary>YMCK panels</summary>
    PRINT_TYPE_YMCK = PRINT_TYPE_COLOR | PRINT_TYPE_MONO_K,

    /// <summary>YMCO panels</summary>
    PRINT_TYPE_YMCO = PRINT_TYPE_COLOR | PRINT_TYPE_OVERLAY,

    /// <summary>YMCKO panels</summary>
    PRINT_TYPE_YMCKO = PRINT_TYPE_COLOR | PRINT_TYPE_MONO_K | PRINT_TYPE_OVERLAY,

    /// <summary>KO panels</summary>
    PRINT_TYPE_KO = PRINT_TYPE_MONO_K | PRINT_TYPE_OVERLAY,

    /// <summary>KdO panels</summary>
    PRINT_TYPE_KDO = PRINT_TYPE_GRAY | PRINT_TYPE_OVERLAY,

    /// <summary>YMCPKO panels</summary>
    PRINT_TYPE_YMCPKO = PRINT_TYPE_COLOR | PRINT_TYPE_OVI | PRINT_TYPE_MONO_K | PRINT_TYPE_OVERLAY,

    /// <summary>YMCPO panels</summary>
    PRINT_TYPE_YMCPO = PRINT_TYPE_COLOR | PRINT_TYPE_OVI | PRINT_TYPE_OVERLAY,

    /// <summary>SDYMCKO panels</summary>
    PRINT_TYPE_SDYMCKO = PRINT_TYPE_SILVERDYE | PRINT_TYPE_COLOR | PRINT_TYPE_MONO_K | PRINT_TYPE_OVERLAY,

    /// <summary>SDYMCO panels</summary>
    PRINT_TYPE_SDYMCO = PRINT_TYPE_SILVERDYE | PRINT_TYPE_COLOR | PRINT_TYPE_OVERLAY,

    /// <summary>YMCKLL panels</summary>
    PRINT_TYPE_YMCKLL = PRINT_TYPE_COLOR | PRINT_TYPE_MONO_K | PRINT_TYPE_LAMINATE | PRINT_TYPE_LAMINATE2,

    /// <summary>YMCLL panels</summary>
    PRINT_TYPE_YMCLL = PRINT_TYPE_COLOR | PRINT_TYPE_LAMINATE | PRINT_TYPE_LAMINATE2,

    /// <summary>YMCKOO panels</summary>
    PRINT_TYPE_YMCKOO = PRINT_TYPE_COLOR | PRINT_TYPE_MONO_K | PRINT_TYPE_OVERLAY | PRINT_TYPE_OVERLAY2,

    /// <summary>YMCOO panels</summary>
    PRINT_TYPE_YMCOO = PRINT_TYPE_COLOR | PRINT_TYPE_OVERLAY | PRINT_TYPE_OVERLAY2,
}

/// <summary>Enumeration of printer sides.</summary>
public enum PrinterSides
{
    /// <summary>The printer does not have this feature, aka not applicable.</summary>
    None = 0,

    /// <summary>A single-sided device.</summary>
    Single = 1,

    /// <summary>A double-sided device.</summary>
    Double = 2,
}

/// <summary>
/// Structure represents rectangle coordinates for hologram panel and the OVI panel.
/// This structure is packed to 1 byte.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=1)]
public struct RECTF
{
    /// <summary>left edge of the area to be printed</summary>
    public float left;

    /// <summary>top edge of the area to be printed</summary>
    public float top;

    /// <summary>right edge of the area to be printed</summary>
    public float right;

    /// <summary>bottom edge of the area to be printed</summary>
    public float bottom;
}

/// <summary>Structure for red, green, and blue components of an RGB value.</summary>
public struct RGBINT
{
    /// <summary>Red component value</summary>
    public int rgbRed;

    /// <summary>Green component value</summary>
    public int rgbGreen;

    /// <summary>Blue component value</summary>
    public int rgbBlue;
}

/// <summary>Structure for red, green, and blue components of an RGB value.</summary>
[StructLayout(LayoutKind.Sequential,Pack=1)]
public struct RGBQUAD
{
    /// <summary>Red component value</summary>
    public byte rgbRed;

    /// <summary>Green component value</summary>
    public byte rgbGreen;

    /// <summary>Blue component value</summary>
    public byte rgbBlue;

    /// <summary>
    /// Reserved for use by Microsoft. Do not attempt to set this value, as it will be
    /// ignored.
    /// </summary>
    public byte rgbReserved;
}

/// <summary>Structure for ribbon usage information.</summary>
public struct RibbonInfo
{
    /// <summary>The media type of the ribbon currently loaded.</summary>
    public int ribbonType;

    /// <summary>The ribbon or film name (see MediaType enum in public API).</summary>
    public RibbonName ribbonName;

    /// <summary>
    /// The country of ribbon origin.
    /// </summary>
    public string oemCountry;

    /// <summary>The default amount of print area for the ribbon.</summary>
    public int initialSize;

    /// <summary>The remaining amount of print area for the ribbon.</summary>
    public int panelsRemaining;
}

/// <summary>
/// Structure for motor parameters related to speed and acceleration control during
/// printing.
/// </summary>
public struct RibbonMotorParams
{
    /// <summary>Supply speed constant</summary>
    public MinMaxValFloat s0;

    /// <summary>Speed constant at full load</summary>
    public MinMaxValFloat k0;

    /// <summary>Speed constant at empty load</summary>
    public MinMaxValFloat kb;

    /// <summary>Speed constant at empty load</summary>
    public MinMaxValFloat ka;

    /// <summary>Acceleration constant at full load</summary>
    public MinMaxValFloat m0;

    /// <summary>Acceleration constant at empty load</summary>
    public MinMaxValFloat mb;

    /// <summary>Acceleration constant at empty load</summary>
    public MinMaxValFloat ma;

    /// <summary>scale factor between velocity and intensity</summary>
    public MinMaxValFloat vtoI;
}

/// <summary>
/// Enumeration of ribbon products available, same as MediaType in public API.
/// </summary>
public enum RibbonName
{
    /// <summary>YMC Ribbon</summary>
    RIBBON_NAME_YMC = 0,

    /// <summary>YMCK Ribbon</summary>
    RIBBON_NAME_YMCK = 1,

    /// <summary>YMCK Starter Ribbon</summary>
    RIBBON_NAME_YMCKK = 2,

    /// <summary>YMC UV Resin Ribbon</summary>
    RIBBON_NAME_YMCUVK = 3,

    /// <summary>YMCK Holographic Ribbon</summary>
    RIBBON_NAME_YMCKH = 4,

    /// <summary>YMCK Infrared Ribbon</summary>
    RIBBON_NAME_YMCKI = 5,

    /// <summary>YMCK Starter Infrared Ribbon</summary>
    RIBBON_NAME_YMCKKI = 6,

    /// <summary>YMCK UV Holographic Resin Ribbon</summary>
    RIBBON_NAME_YMCUVKH = 7,

    /// <summary>
    /// Monochromatic black dye sublimation (also known as reverse transfer) ribbon.
    /// </summary>
    RIBBON_NAME_BLACK = 8,

    /// <summary>YMCK Overlay Ribbon</summary>
    RIBBON_NAME_YMCKO = 9,

    /// <summary>YMCK Overlay 12mil Ribbon</summary>
    RIBBON_NAME_YMCKO12 = 10,

    /// <summary>YMCK Overlay 13mil Ribbon</summary>
    RIBBON_NAME_YMCKO13 = 11,

    /// <summary>YMCK Overlay 14mil Ribbon</summary>
    RIBBON_NAME_YMCKO14 = 12,

    /// <summary>YMCK Overlay 18mil Ribbon</summary>
    RIBBON_NAME_YMCKO18 = 13,

    /// <summary>YMCK Dual Resin Black Overlay Ribbon</summary>
    RIBBON_NAME_YMCKOK = 14,

    /// <summary>Black on Front, Overlay on Back Ribbon</summary>
    RIBBON_NAME_KDO = 15,

    /// <summary>Black on Front, Resin on Back Ribbon</summary>
    RIBBON_NAME_KRO = 16,

    /// <summary>White Monochromatic Dye Sublimation Ribbon.</summary>
    RIBBON_NAME_WHITE = 17,

    /// <summary>Red Monochromatic Dye Sublimation Ribbon</summary>
    RIBBON_NAME_RED = 18,

    /// <summary>Blue Monochromatic Dye Sublimation Ribbon</summary>
    RIBBON_NAME_BLUE = 19,

    /// <summary>Gold Monochromatic Dye Sublimation Ribbon</summary>
    RIBBON_NAME_GOLD = 20,

    /// <summary>Silver Monochromatic Dye Sublimation Ribbon</summary>
    RIBBON_NAME_SILVER = 21,

    /// <summary>
    /// Could Not Detect Film Setting: System cannot determine how to print, abort print.
    /// </summary>
    RIBBON_NAME_UNKNOWN = 22,

    /// <summary>Scratch-Off Monochromatic Ribbon.</summary>
    RIBBON_NAME_SCRATCH_OFF = 23,

    /// <summary>Wax Ribbon excluding K panel.</summary>
    RIBBON_NAME_WRKR = 24,

    /// <summary>UC (Universal Color) Ribbon, can print on most cards.</summary>
    RIBBON_NAME_UCYMCK = 25,

    /// <summary>Unknown Use</summary>
    RIBBON_NAME_BLACK_WAX = 26,

    /// <summary>Ribbon containing overlay panels.</summary>
    RIBBON_NAME_OVERLAY = 27,

    /// <summary>YMC (III) with K (II) Half Panel</summary>
    RIBBON_NAME_HALF_YMCKO = 28,

    /// <summary>Holographic foil.</summary>
    RIBBON_NAME_HOLOGRAM = 29,
}

/// <summary>Enumeration of rotation options.</summary>
public enum RotationEnum
{
    /// <summary>The card is rotated 0 degrees.</summary>
    Rotate_0 = 0,

    /// <summary>The card is rotated 180 degrees</summary>
    Rotate_180 = 1,
}

/// <summary>Structure for security ID information.</summary>
[StructLayout(LayoutKind.Explicit,Pack=1)]
public struct SecurityIDs
{
    /// <summary>The known location of the security ID. (0-7)</summary>
    [FieldOffset(0)]
    public int location;

    /// <summary>The type of text used for the security ID.</summary>
    [FieldOffset(4)]
    public int textType;

    /// <summary>True to invert the security ID.</summary>
    [FieldOffset(8)]
    public int invertText;
}

/// <summary>Structure for media interface sensor information.</summary>
public struct SensorValue
{
    /// <summary>True if the deck cover is open.</summary>
    public bool FeederCover;

    /// <summary>True if the device contains at least one card.</summary>
    public bool CardPresent;

    /// <summary>True if the pusher plate sensor is triggered.</summary>
    public bool Pusherplate;

    /// <summary>Hopper or bypass feeder, depending on the printer model.</summary>
    public string ManualFeed;

    /// <summary>True if the card sensor is triggered.</summary>
    public bool CardSync;

    /// <summary>The color of the ribbon detected.</summary>
    public string RibbonColorDetect;

    /// <summary>True if the print cover is open.</summary>
    public bool PrintCover;

    /// <summary>True if the printhead camera is open.</summary>
    public bool PrintheadCam;

    /// <summary>The tension status of the takeup spool sensor.</summary>
    public string RibbonTakeup;

    /// <summary>The tension status of the payout roll.</summary>
    public string RibbonPayout;

    /// <summary>True if the magnetic/smartcard camera is open.</summary>
    public bool MagSmartcardCam;

    /// <summary>
    /// True If the card is at the magnetic encoder, or
    /// the encoder is occupied by the card.
    /// </summary>
    public bool MagEncoder;

    /// <summary>True if the card is at the flipper.</summary>
    public bool Flipper;
}

/// <summary>Enumeration of image sharpness levels.</summary>
public enum SharpnessLevelEnum
{
    /// <summary>Setting the value to "Off" disables sharpness encoding</summary>
    Off = 0,

    /// <summary>Sets sharpness encoding to "Normal" intensity</summary>
    Normal = 1,

    /// <summary>Sets sharpness encoding to "High" intensity</summary>
    High = 2,

    /// <summary>Sets sharpness encoding to "Low" intensity</summary>
    Low = 3,
}

/// <summary>Structure for Silver Dye panel.</summary>
public struct SilverDye
{
    /// <summary>Turns the Silver Dye panel group off and on.</summary>
    public bool Enable;

    /// <summary>
    /// This is a separate flag from EnableBitmap. Both can be set independently in this structure.
    /// </summary>
    public bool ImageExtraction;

    /// <summary>The type of silver dye panel.</summary>
    public int Type;

    /// <summary>Monochromatic conversion type.</summary>
    public int MonoConversion;

    /// <summary>How heavy or light the panel is to printed.</summary>
    public int Intensity;

    /// <summary>The location of the silver dye panel on the card.</summary>
    public RECTF Area;

    /// <summary>
    /// This flag follows Area, which is interpreted using Unit. Keep Area and Unit consistent when
    /// changing this flag.
    /// </summary>
    public bool EnableBitmap;

    /// <summary>True if the silver dye panel is to be rotated 180 degrees.</summary>
    public bool Rotate180;

    /// <summary>True if the silver dye panel is to be inverted.</summary>
    public bool Invert;

    /// <summary>The unit of measurement from the area of the card.</summary>
    public int Unit;
}

/// <summary>Structure for wireless network information.</summary>
public struct StWirelessNetwork
{
    /// <summary>True if the wireless radio is present.</summary>
    public bool bWirelessRadio;

    /// <summary>A list of available SSIDs.</summary>
    public List<string> ListSSID;

    /// <summary>The connected SSID network password.</summary>
    public string strPassword;

    /// <summary>The connected SSID network.</summary>
    public string strSSID;

    /// <summary>The wireless channel.</summary>
    public string strChannel;

    /// <summary>The wireless frequency band.</summary>
    public string strWirelessBand;

    /// <summary>True if SNMP is enabled.</summary>
    public bool bSNMP;

    /// <summary>True if DHCP is enabled.</summary>
    public bool bDHCP;

    /// <summary>The IP address of the printer.</summary>
    public string strIPAddress;

    /// <summary>The subnet mask address.</summary>
    public string strSubnetMask;

    /// <summary>The gateway address.</summary>
    public string strGateway;

    /// <summary>The MAC address of the printer.</summary>
    public string strMACAddress;

    /// <summary>A string representing the printer security.</summary>
    public string strSecurity;

    /// <summary>A string representing the EAP type used.</summary>
    public string strEAP;

    /// <summary>A string representing the authentication used.</summary>
    public string strAut;

    /// <summary>A string representing the EAP username used.</summary>
    public string strUsername;

    /// <summary>A string representing the EAP password used.</summary>
    public string strEAPPassword;


    /// <summary>
    /// A string representing the anonymous identity of the EAP printer.
    /// </summary>
    public string strAnonymous;

    /// <summary>The country code of the EAP printer.</summary>
    public string strCountryCode;

    /// <summary>
    /// A string representing the private key password of the EAP printer.
    /// </summary>
    public string strPrivateKeyPassword;

    /// <summary>The printer DNS name.</summary>
    public string strPrinterDNSName;

    /// <summary>The DNS server IP address.</summary>
    public string strDNSServerIPAddress;
}

/// <summary>Enumeration of stripe locations on the card.</summary>
public enum StripeLocation
{
    /// <summary>The mag stripe is on the front of the card.</summary>
    Front = 0,

    /// <summary>The mag stripe is on the back of the card.</summary>
    Back = 1,
}

/// <summary>Structure for magnetic track attributes.</summary>
[StructLayout(LayoutKind.Sequential,Pack=1)]
public struct TrackAttributes
{
    /// <summary>Features which data track to use.</summary>
    public int trackNum;

    /// <summary>
    /// The type of magnetic encoding to perform on this track (ISO, AAMVA, JIS, Custom, or Binary).
    /// </summary>
    public MagEncodingTypeEnum TrackType;

    /// <summary>The format of the message data.</summary>
    public MagDataFormatEnum trackDataFormat;

    /// <summary>Character size for magnetic encoding.</summary>
    public string charSize;

    /// <summary>The starting delimiter character.</summary>
    public char sentinelStart;

    /// <summary>The ending delimiter character.</summary>
    public char sentinelEnd;

    /// <summary>The ending format of the magnetic encoding.</summary>
    public byte sentinelFormat;

    /// <summary>1 for 210 BPI, 2 for 75 BPI.</summary>
    public int trackDensity;

    /// <summary>The magnetic track parity.</summary>
    public int parity;
}

/// <summary>Structure for transfer speed information</summary>
public struct TransferSpeedInfo
{
    /// <summary>Single-sided print input speed adjustment.</summary>
    public MinMaxValFloat inputSingle;

    /// <summary>Single-sided print output speed adjustment.</summary>
    public MinMaxValFloat outputSingle;

    /// <summary>Double-sided print input speed adjustment.</summary>
    public MinMaxValFloat inputDouble;

    /// <summary>Double-sided print output speed adjustment.</summary>
    public MinMaxValFloat outputDouble;
}

/// <summary>Structure for transfer speed information</summary>
public struct TransferSpeedInfoT
{
    /// <summary>Single-sided print input speed adjustment.</summary>
    public MinMaxValFloatT inputSingle;

    /// <summary>Single-sided print output speed adjustment.</summary>
    public MinMaxValFloatT outputSingle;

    /// <summary>Double-sided print input speed adjustment.</summary>
    public MinMaxValFloatT inputDouble;

    /// <summary>Double-sided print output speed adjustment.</summary>
    public MinMaxValFloatT outputDouble;
}

/// <summary>Structure for transfer temperature info.</summary>
public struct TransferTempInfo
{
    /// <summary>The temperature used for the top head in single-sided mode.</summary>
    public MinMaxVal topSingle;

    /// <summary>
    /// The temperature used for the bottom head in single-sided mode.
    /// </summary>
    public MinMaxVal bottomSingle;

    /// <summary>
    /// The temperature used for the top head in dual-sided mode.
    /// </summary>
    public MinMaxVal topDouble;

    /// <summary>
    /// The temperature used for the bottom head in dual-sided mode.
    /// </summary>
    public MinMaxVal bottomDouble;
}

/// <summary>Structure for transfer temperature info.</summary>
public struct TransferTempInfoT
{
    /// <summary>The temperature used for the top head in single-sided mode.</summary>
    public MinMaxVal topSingle;

    /// <summary>
    /// The temperature used for the bottom head in single-sided mode.
    /// </summary>
    public MinMaxVal bottomSingle;

    /// <summary>
    /// The temperature used for the top head in dual-sided mode.
    /// </summary>
    public MinMaxVal topDouble;

    /// <summary>
    /// The temperature used for the bottom head in dual-sided mode.
    /// </summary>
    public MinMaxVal bottomDouble;
}

/// <summary>Enumeration of USB speed settings.</summary>
public enum USBSpeed
{
    /// <summary>High speed: 480 Mbps</summary>
    USBSpeedHigh = 0,

    /// <summary>Full speed: 12Mbps</summary>
    USBSpeedFull = 1,
}

/// <summary>Structure for read and write operation time-out values</summary>
public struct USBTimeout
{
    /// <summary>reads operations in milliseconds</summary>
    public MinMaxVal read;

    /// <summary>writes operations in milliseconds</summary>
    public MinMaxVal write;
}

/// <summary>
/// Structure represents UV coordinates and types which are supported in panel UV.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size=1650)]
public struct Uv
{
    /// <summary>
    /// 0 : UV_TYPE_NONE : UV not used, 1 : UV_TYPE_BITMAP : using preset Bitmap as UV,
    /// 2: UV_TYPE_IMAGE_EXTRACTION : Image extraction as UV
    /// </summary>
    [FieldOffset(0)]
    public UvType type;

    /// <summary>The number of UV/Varnish areas to be printed</summary>
    [FieldOffset(4)]
    public int areaCnt;

    /// <summary>The first UV area to be printed</summary>
    [FieldOffset(8+0*16)]
    public RECTF Area0;

    /// <summary>The second UV area to be printed</summary>
    [FieldOffset(8+1*16)]
    public RECTF Area1;

    /// <summary>The third UV area to be printed</summary>
    [FieldOffset(8+2*16)]
    public RECTF Area2;

    /// <summary>The fourth UV area to be printed</summary>
    [FieldOffset(8+3*16)]
    public RECTF Area3;

    /// <summary>The fifth UV area to be printed</summary>
    [FieldOffset(8+4*16)]
    public RECTF Area4;

    /// <summary>The sixth UV area to be printed</summary>
    [FieldOffset(8+5*16)]
    public RECTF Area5;

    /// <summary>
    /// The UV area following the individual area members
    /// </summary>
    [FieldOffset(8 + 6 * 16)]
    public RECTF Area;

    /// <summary>If True: Rotate UV Image by 180 degrees</summary>
    [FieldOffset(8 + 100 * 16)]
    public int rotationEnabled;

    /// <summary>
    /// Each offset here is 8 bytes of header (type and areaCnt) plus 100 slots of 16-byte RECTF,
    /// giving 1608 for rotationEnabled and 1612 for doublePass. Area0 to Area5 and Area fill only
    /// the first seven slots (bytes 8 to 119). The unnamed gap up to 1608 keeps the trailing fields
    /// at the offsets the native layout expects. Changing the 100 moves every field below this one.
    /// </summary>
    [FieldOffset(8 + 100 * 16 + 4)]
    public int doublePass;

    /// <summary>Varnish orientation with respect to the card</summary>
    [FieldOffset(8 + 100 * 16 + 4 + 4)]
    public int orientation;

    /// <summary>For XML parsing</summary>
    [FieldOffset(8 + 100 * 16 + 4 + 4 + 4)]
    public UvOption uvOptions;

    /// <summary>
    /// Varnish inversion, black in bitmap will be clear varnish if this value is set to 1
    /// </summary>
    [FieldOffset(8 + 100 * 16 + 4 + 4 + 4 + 4)]
    public int invert;
    
   /// <summary>Image extraction</summary>
   [FieldOffset(8 + 100 * 16 + 4 + 4 + 4 + 4 + 4)]
   public int extract;
    
   /// <summary>In XML, use 0 for inch, 1 for mm</summary>
   [FieldOffset(8 + 100 * 16 + 4 + 4 + 4 + 4 + 4 + 4)]
   public byte areasUnit;

    /// <summary>If true, use security id</summary>
   [FieldOffset(8 + 100 * 16 + 4 + 4 + 4 + 4 + 4 + 4 + 1)]
   public int securityIdEnabled;

    /// <summary>
    /// areasUnit is a single byte at 1632, so securityIdEnabled sits unaligned at 1633 and subType
    /// at 1637. That leaves securityID at 1638. Its 12 bytes (three ints at offsets 0, 4 and 8) end
    /// exactly at 1650, the declared Size of this struct. Growing SecurityIDs or inserting a field
    /// here would overrun that size.
    /// </summary>
    [FieldOffset(8 + 100 * 16 + 4 + 4 + 4 + 4 + 4 + 4 + 1 + 4)]
    public byte subType;

    /// <summary>security ID panel information</summary>
    [FieldOffset(8 + 100*16 + 4 + 4 + 4 + 4 + 4 + 4 + 1 + 4 + 1)]
    public SecurityIDs securityID;
}

/// <summary>Part of Public API</summary>
public enum UvOption
{
    /// <summary>UV overlay panel</summary>
    UV_MONO = 0x0001,

    /// <summary>Grayscale panel</summary>
    UV_GRAYSCALE = 0x0002,

    /// <summary>Halftone panel</summary>
    UV_HALFTONE = 0x0004,
}

/// <summary>UV panel printing options</summary>
public enum UvType
{
    /// <summary>UV panel is not to be printed.</summary>
    UV_TYPE_NONE = 0,

    /// <summary>
    /// A preset bitmap UV can be added to multiple areas and fit within a single
    /// area.
    /// </summary>
    UV_TYPE_BITMAP = 1,

    /// <summary>
    /// Whatever non-black area on the card the UV panel will be overlaid with.
    /// </summary>
    UV_TYPE_IMAGE_EXTRACTION = 2,
}

/// <summary>Structure for wired network paramters.</summary>
public struct WiredParams
{
    /// <summary>True if SNMP is enabled.</summary>
    public bool snmpEnabled;

    /// <summary>True if DHCP is enabled.</summary>
    public bool dhcpEnabled;

    /// <summary>The IPv4 address.</summary>
    public string ipv4Address;

    /// <summary>The IPv6 address.</summary>
    public string ipv6Address;

    /// <summary>The network mask address.</summary>
    public string netMask;

    /// <summary>The gateway address.</summary>
    public string gateway;

    /// <summary>The MAC address of the printer.</summary>
    public string mac;

    /// <summary>The printer DNS server name.</summary>
    public string PrinterDNSName;

    /// <summary>The DNS server IP address.</summary>
    public string DNSServerName;

    /// <summary>True if HTTP is enabled.</summary>
    public bool httpEnabled;

    /// <summary>True if HTTPS is enabled.</summary>
    public bool httpsEnabled;
}

/// <summary>Structure for a collection of wireless access points.</summary>
public struct WirelessAccessPoint
{
    /// <summary>Custom hidden access point information.</summary>
    public WAccessPoint[] pAP;

    /// <summary>
    /// The number of access points returned.
    /// </summary>
    public int nAccessPoint;
}

/// <summary>Enumeration of wireless cryptography types.</summary>
public enum WirelessCryptoTypeEnum
{
    /// <summary>No cryptography type</summary>
    NoCrypto = 0,

    /// <summary>WEP cryptography type</summary>
    RC4 = 1,

    /// <summary>WPA cryptography type</summary>
    TKIP = 2,

    /// <summary>WPA2 cryptography type</summary>
    CCMP = 3,
}

/// <summary>Structure for wireless network parameters.</summary>
public struct WirelessParams
{
    /// <summary>True if SNMP is enabled.</summary>
    public bool snmpEnabled;

    /// <summary>True if DHCP is enabled.</summary>
    public bool dhcpEnabled;

    /// <summary>The IP address of the printer.</summary>
    public string ipAddress;

    /// <summary>The subnet mask address.</summary>
    public string netMask;

    /// <summary>The gateway address.</summary>
    public string gateway;

    /// <summary>True if the wireless radio is enabled.</summary>
    public bool radioEnabled;

    /// <summary>The wireless cryptography type.</summary>
    public WirelessCryptoTypeEnum wirelessCrypto;

    /// <summary>
    /// The wireless security type we are communicating with. (WEP, WPAPersonal, WPA2, EAP, Open)
    /// </summary>
    public WirelessSecurityTypeEnum wirelessSecurity;

    /// <summary>The connected SSID network.</summary>
    public string ssid;

    /// <summary>The BSSID of the network we are communicating with.</summary>
    public string bssid;

    /// <summary>The connected SSID network password.</summary>
    public string wirelessKey;

    /// <summary>The wireless channel.</summary>
    public int channel;

    /// <summary>The wireless frequency band (G, B, A, N, Ac)</summary>
    public string wirelessBandPreference;

    /// <summary>A string representing the EAP type used.</summary>
    public string strEAP;

    /// <summary>A string representing the authentication used.</summary>
    public string strAut;

    /// <summary>A string representing the EAP username used.</summary>
    public string strUsername;

    /// <summary>A string representing the EAP password used.</summary>
    public string strPassword;

    /// <summary>
    /// A string representing the anonymous identity of the EAP printer.
    /// </summary>
    public string strAnonymous;

    /// <summary>The country code of the EAP printer.</summary>
    public string countryCode;

    /// <summary>
    /// A string representing the private key password of the EAP printer.
    /// </summary>
    public string strPrivateKeyPassword;
}

/// <summary>Enumeration of wireless security types.</summary>
public enum WirelessSecurityTypeEnum
{
    /// <summary>Open security type</summary>
    Open = 0,

    /// <summary>40-bit WEP security type</summary>
    WEP40 = 1,

    /// <summary>104-bit WEP security type</summary>
    WEP104 = 2,

    /// <summary>WPA security type</summary>
    WPA = 3,

    /// <summary>WPA2 security type</summary>
    WPA2 = 4,

    /// <summary>EAP security type</summary>
    EAP = 5,
}

/// <summary>Structure for wireless status information.</summary>
public struct WirelessStatus
{
    /// <summary>The wireless network state.</summary>
    public string State;

    /// <summary>The connected SSID network.</summary>
    public string SSID;

    /// <summary>The wireless channel.</summary>
    public int Channel;

    /// <summary>The RSSI signal strength.</summary>
    public int RSSI;

    /// <summary>The SNR signal strength</summary>
    public int SNR;

    /// <summary>The signal strength of the noise floor.</summary>
    public int NF;

    /// <summary>The wireless network security protocol.</summary>
    public string Security;

    /// <summary>The wireless cryptography value.</summary>
    public string Crypto;

    /// <summary>The wireless Tx and Rx rate.</summary>
    public int Rate;

    /// <summary>The BSSID of the network.</summary>
    public string strBSSID;
}

/// <summary>Structure for printer status web page links.</summary>
public struct XmlFields
{
    /// <summary>
    /// The security value of the document.
    /// </summary>
    public string SecurityValue;

    /// <summary>The link displayed for Product manuals.</summary>
    public string Productmanuals;

    /// <summary>The link displayed for Product Support.</summary>
    public string Productsupport;

    /// <summary>The link displayed for Knowledgebase.</summary>
    public string Knowledgebase;

    /// <summary>The link displayed for Technical Support.</summary>
    public string Technicalsupport;

    /// <summary>The link displayed for Request Repair.</summary>
    public string Requestrepair;

    /// <summary>The first custom link.</summary>
    public string Link1;

    /// <summary>The second custom link.</summary>
    public string Link2;

    /// <summary>The third custom link.</summary>
    public string Link3;

    /// <summary>The fourth custom link.</summary>
    public string Link4;

    /// <summary>The fifth custom link.</summary>
    public string Link5;

    /// <summary>The sixth custom link.</summary>
    public string Link6;

    /// <summary>The seventh custom link.</summary>
    public string Link7;

    /// <summary>The eighth custom link.</summary>
    public string Link8;

    /// <summary>The ninth custom link.</summary>
    public string Link9;

    /// <summary>The tenth custom link.</summary>
    public string Link10;
}

/// <summary>Structure for horizontal and vertical alignment controls.</summary>
[StructLayout(LayoutKind.Sequential,Pack=1)]
public struct ZMAlignment
{
    /// <summary>
    /// This is the horizontal alignment offset. It is a plain int and may be negative.
    /// </summary>
    public int xOffset;

    /// <summary>
    /// This is the vertical alignment offset. It is a plain int and may be negative.
    /// </summary>
    public int yOffset;

    /// <summary>Expand image size; zooms image in by percentage.</summary>
    public int ImageFill;

    /// <summary>Changes the image size with respect to the Y-direction card panels.</summary>
    public int ImageTrimMono;

    /// <summary>
    /// Changes the image size with respect to the X-direction card (i.e. Bitmap) panels.
    /// </summary>
    public int ImageTrimKPanel;

    /// <summary>
    /// Enables the trimming of the image for all Y-direction panels (Y, M, and C).
    /// </summary>
    public bool ImageTrimYMCEnabled;

    /// <summary>Y panel setting.</summary>
    public int Y;

    /// <summary>M panel setting.</summary>
    public int M;

    /// <summary>C panel setting.</summary>
    public int C;
}

/// <summary>Structure for printer capabilities.</summary>
public struct ZMCaps
{
    /// <summary>The size of the total RAM in bytes.</summary>
    public int ramTotal;

    /// <summary>The size of the total flash space in bytes.</summary>
    public long flashTotal;

    /// <summary>The printer model.</summary>
    public int printerType;

    /// <summary>The list of languages.</summary>
    public string[] OcpLanguages;

    /// <summary>Enumeration of printer sides.</summary>
    public PrinterSides printerSide;

    /// <summary>Printer has an automatic transport mechanism.</summary>
    public bool atm;

    /// <summary>The number of cards that the input magazine can hold.</summary>
    public int magazineCapacity;

    /// <summary>Logical printer page length.</summary>
    public int logicalPageLength;

    /// <summary>Logical printer page width.</summary>
    public int logicalPageWidth;

    /// <summary>Physical printer page length, same as card size.</summary>
    public int physicalPageLength;

    /// <summary>Physical printer page width, same as card size.</summary>
    public int physicalPageWidth;

    /// <summary>The printer resolution in dots per inch (DPI).</summary>
    public int resolution;

    /// <summary>Enumeration of magnetic encoder types.</summary>
    public MagEncoderType magEncoderType;

    /// <summary>Enumeration of magstripe locations on the card.</summary>
    public StripeLocation magStripeLocation;

    /// <summary>Identifies comms channel and contactless type for the encode station.</summary>
    public InternalEncoderInfo internalEncoder;

    /// <summary>True if the lamination hardware is present.</summary>
    public bool laminatorPresent;

    /// <summary>The number of sides the laminator can laminate.</summary>
    public PrinterSides lamType;

    /// <summary>True if the barcode printing capability is present.</summary>
    public bool barcode;

    /// <summary>True if the wireless hardware is present.</summary>
    public bool WirelessAvailable;

    /// <summary>True if the bluetooth hardware is present.</summary>
    public bool Bluetooth;

    /// <summary>True if the wired hardware is present.</summary>
    public bool WiredAvailable;
}

/// <summary>Structure for color optimization settings.</summary>
[StructLayout(LayoutKind.Sequential,Pack=1)]
public struct ZMColorOptimization
{
    /// <summary>Level of yellow optimization.</summary>
    public int IntensityY;

    /// <summary>Level of magenta optimization.</summary>
    public int IntensityM;

    /// <summary>Level of cyan optimization.</summary>
    public int IntensityC;

    /// <summary>pre-heating to minimize the band</summary>
    public int colorPreHeat;

    /// <summary>Brightness value</summary>
    public short brightness;

    /// <summary>Contrast value</summary>
    public short contrast;

    /// <summary>Image sharpness level.</summary>
    public SharpnessLevelEnum Sharpness;
}

/// <summary>Structure for printer configuration settings.</summary>
public struct ZMConfiguration
{
    /// <summary>The MAC address of the printer.</summary>
    public string macAddress;

    /// <summary>
    /// Structure for wired network paramters. (Wired network parameters)
    /// </summary>
    public WiredParams network;

    /// <summary>
    /// Structure for wireless network parameters. (Wireless network parameters)
    /// </summary>
    public WirelessParams wireless;

    /// <summary>Structure for USB read and write timeout values.</summary>
    public USBTimeout usbTimeout;

    /// <summary>Structure for Operator Console Panel language information.</summary>
    public OCPLanguage ocpLanguage;

    /// <summary>Enumeration of USB speed settings.</summary>
    public USBSpeed usbSpeed;

    /// <summary>
    /// Enumeration of the level of util error control. Name error control used to be "UtilErrControl".
    /// </summary>
    public ErrorControl controlValue;

    /// <summary>Enumeration of card deck modes.</summary>
    public eFeedMode FeederMode;

    /// <summary>
    /// Whether to cycle back to the input hopper from the output hopper instead of
    /// keeping cards.
    /// </summary>
    public bool KioskMode;

    /// <summary>Total cards printed.</summary>
    public int numCardsPrinted;

    /// <summary>Total lines printed.</summary>
    public int numLinesPrinted;

    /// <summary>
    /// The amount of time to wait before an operation times out, in seconds.
    /// </summary>
    public int standbyTimeout;

    /// <summary>
    /// Structure to group together imaging parameter members together. imaging parameters
    /// </summary>
    public ImagingParams imagingParam;

    /// <summary>
    /// Structure for red, green, and blue components of an RGB value.
    /// </summary>
    public RGBINT triColorSettings;

    /// <summary>Structure for ribbon motor parameters.</summary>
    public RibbonMotorParams takeupMotor;

    /// <summary>The ribbon sensor movement distance in thousandths of an inch.</summary>
    public MinMaxVal ribbonSensorOffset;

    /// <summary>True if ribbon sync is enabled.</summary>
    public bool bRibbonSyncEnable;

    /// <summary>True if decrementing the page count is enabled.</summary>
    public bool bDecrementSyncEnable;

    /// <summary>The BEMF potentiometer value.</summary>
    public int bemfPotentioMeter;

    /// <summary>
    /// Structure to group together mechanical adjustments. mechanical parameters
    /// </summary>
    public MechanicalAdjustments mechAdjustments;

    /// <summary>Structure representing ribbon usage information.</summary>
    public RibbonInfo ribbon;

    /// <summary>Structure representing film usage information.</summary>
    public RibbonInfo film;

    /// <summary>
    /// Used to group together lamination global, top and bottom lamination settings
    /// lamination info
    /// </summary>
    public LaminationInfo lamination;

    /// <summary>
    /// Structure for custom information parameters. Identifies the parameters for the first special custom card
    /// </summary>
    public CustomCardInfo custom1;

    /// <summary>
    /// Structure for custom information parameters. Identifies the parameters for the second special custom card
    /// </summary>
    public CustomCardInfo custom2;

    /// <summary>Structure for image transfer information.</summary>
    public ImageTransferInfo imageTransfer;

    /// <summary>
    /// Contrast adjustment setting for the LCD display.
    /// </summary>
    public MinMaxVal lcdContrast;

    /// <summary>Structure representing cleaning thresholds.</summary>
    public CleaningThreshold cleaningThresholds;

    /// <summary>
    /// Structure containing connected contact and contactless info for internal encoders.
    /// </summary>
    public InternalEncoderInfo internalEncoder;

    /// <summary>True if the contact encode station is present.</summary>
    public bool ContactStation;

    /// <summary>Structure for look-up table information.</summary>
    public LUT lut1;

    /// <summary>
    /// Structure for look-up table information. (back)
    /// </summary>
    public LUT lut2;

    /// <summary>
    /// Like the other settings, this carries min, max and val. It sits next to the two look-up
    /// table records lut1 and lut2.
    /// </summary>
    public MinMaxVal ActiveLUT;

    /// <summary>The track 1 starting sentinel character.</summary>
    public MinMaxVal track1Sentinel;

    /// <summary>The track 2 starting sentinel character.</summary>
    public MinMaxVal track2Sentinel;

    /// <summary>The track 3 starting sentinel character.</summary>
    public MinMaxVal track3Sentinel;

    /// <summary>The SNMP community name.</summary>
    public stSNMPCommunityName snmpCommunityName;

    /// <summary>True if SNMP is enabled.</summary>
    public bool bSNMPEnabled;
}

/// <summary>Structure for general purpose printer status information.</summary>
public struct ZMGeneralStatus
{
    /// <summary>Enumeration of printer status values.</summary>
    public ZMPrinterStatus status;

    /// <summary>The binary bit field representing alarm status messages.</summary>
    public int Alarm;

    /// <summary>The binary bit field representing error status messages.</summary>
    public int error;

    /// <summary>The binary bit field representing warning status messages.</summary>
    public int warning;

    /// <summary>
    /// Set to true when printer is controlled by a locking client otherwise false
    /// </summary>
    private bool bPrinterLock;

    /// <summary>Total number of pending print jobs.</summary>
    public int jobsPending;

    /// <summary>Total number of currently active print jobs.</summary>
    public int jobsActive;

    /// <summary>Total number of completed print jobs.</summary>
    public int jobsComplete;

    /// <summary>Total number of print jobs with errors</summary>
    public int jobsErrors;

    /// <summary>Total number of print jobs.</summary>
    public int jobsTotal;

    /// <summary>The next Action ID that the GUI should respond to.</summary>
    public int nextActionID;

    /// <summary>State of the laminator.</summary>
    public LAM_STATE LaminatorStatus;

    /// <summary>Configuration change mask.</summary>
    public int CfgChange;
}

/// <summary>Structure for half panel printing options.</summary>
[StructLayout(LayoutKind.Sequential,Pack=1)]
public struct ZMHalfPanel
{
    /// <summary>The method to use to determine the half panel offset</summary>
    public HalfPanelOffset HalfPanel_Offset;

    /// <summary>The half panel offset value in inches.</summary>
    public int HalfPanelOffsetValue;

    /// <summary>The threshold for defining the half panel value.</summary>
    public int ColorThreshold;
}

/// <summary>Structure for media information.</summary>
public struct ZMMediaInfo
{
    /// <summary>A list of available cards.</summary>
    public List<CustomCardInfo> cards;
}

/// <summary>Structure for overlay panel settings.</summary>
[StructLayout(LayoutKind.Sequential,Pack=1)]
public struct ZMOverlay
{
    /// <summary>Enables the use of the overlay panel group.</summary>
    public bool PrintOverlayPanel;

    /// <summary>The panel side location of the group.</summary>
    public int Location;

    /// <summary>Rotates the panel groups 180 degrees.</summary>
    public bool Rotate180;

    /// <summary>Inverts the bit map. (black is white)</summary>
    public bool Invert;

    /// <summary>How heavy or light to print the panel.</summary>
    public int Intensity;

    /// <summary>Area to print the panel on the card.</summary>
    public RECTF Area;

    /// <summary>Currently not used.</summary>
    public bool EnableBitmap;

    /// <summary>The unit of measurement from the area of the card (0=mm, 1=inch).</summary>
    public int Unit;
}
}
