/*
 * Defines a packed settings record that extends a DEVMODE with card-printing options, plus a
 * packed text and barcode conversion record, a set of certificate file names and a feed-mode enum.
 * The two packed structs use sequential layout with one-byte packing, so field order and field
 * sizes alone fix their memory image, and any change shifts every later offset.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;


namespace XMLParser
{
    /// <summary>
    /// Pack = 1 removes alignment padding, so each field starts right after the previous one.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct TelvoTixDevMode
    {
        /// <summary>
        /// The DEVMODE comes first, so all added fields start at offsets past its size.
        /// </summary>
        public DEVMODE dm;

        public PrintSide printSide;
        /// <summary>
        /// A bool without MarshalAs marshals by default as a four-byte Win32 BOOL, not one byte,
        /// which counts toward every later offset.
        /// </summary>
        public bool printFrontOnBackSide;
        public Print_Type frontColor;
        public Print_Type backColor;
        public RotationEnum frontRotation;
        public RotationEnum backRotation;
        public bool overrideStretchBltMode;
        public Int32 stretchBltMode;
        public bool bestPrintQuality;

        public SByte colorPreHeat;
        public byte cardType;
        public Int32 thickness;
        public bool laminateOnly;
        public DestinationTypeEnum destination;

        public bool eraseCardImmediately;
        public bool errorControl;

        public byte smartSide;
        public bool contact;

        /// <summary>
        /// These image adjustments are signed bytes, each limited to -128 through 127.
        /// </summary>
        public SByte brightness;
        public SByte contrast;
        public SByte saturation;
        public SByte gamma;
        public SByte red;
        public SByte green;
        public SByte blue;

        public SharpnessLevelEnum sharpeningFilter;
        public MagData magData;

        public KPanel frontK;
        public KPanel backK;

        public MonoOptions frontMono;
        public MonoOptions backMono;
        public bool bReprintLastCard;

        //connection from host computer to printer error logging
        public bool logEnabled;
        public bool createEachDay;
        /// <summary>
        /// ByValTStr embeds a fixed character array inline, and SizeConst includes the terminating
        /// null, so only three characters of the separator survive marshalling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string separatorChar;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string logFormat;
        /// <summary>
        /// As with printerName and FriendlyName, a path longer than 519 characters is cut when
        /// marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 520)]
        public string logFileName;

        //secure printing authentication/encryption keys
        public bool encryptionEnabled;
        public bool authenticationEnabled;
        public byte encryptionAlgorithm;
        /// <summary>
        /// Each key slot holds at most 31 characters plus the null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string encryptionKey1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string encryptionKey2;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 520)]
        public string printerName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 520)]
        public string FriendlyName;

        public ZMAlignment alignment;
        public ZMOverlay frontOverlay1;
        public ZMOverlay backOverlay1;
        public ZMOverlay frontOverlay2;
        public ZMOverlay backOverlay2;

        public ZMColorOptimization frontOptimization;
        public ZMColorOptimization backOptimization;

        public ZMHalfPanel frontHalfPanel;
        public ZMHalfPanel backHalfPanel;

        public LaminatePanel FrontLaminate1;
        public LaminatePanel BackLaminate1;
        public Pearlscent FrontPearlscent;
        public Pearlscent BackPearlscent;
        public SilverDye FrontSilverDye;
        public SilverDye BackSilverDye;
    };

    /// <summary>
    /// Packed layout like TelvoTixDevMode, so field order is part of the binary format.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct ZMTextBarcode
    {
        public MonoConvTypeEnum MonoConversion;
        public Int32 Threshold;
        public bool Automatic;
    }

    public struct ZMWirelessCertifcate
    {
        public string ServerCertFileName;
        public string ClientCertFileName;
        public string PrivateKeyFileName;
        public string PACFileName;

    }

    #region ("ZMdevInterface ENUMS")

    /// <summary>
    /// Values are implicit from zero: manual 0, Hopper 1, auto 2, alreadyinprinter 3, so
    /// default(eFeedMode) is manual.
    /// </summary>
    public enum eFeedMode
    {
        manual, Hopper, auto, alreadyinprinter
    }

    #endregion
}
