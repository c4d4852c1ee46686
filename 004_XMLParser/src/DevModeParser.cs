/*
 * Moves printer settings between a TelvoTixDevMode value and XML text in both directions. On load,
 * ParseDevmodeXML reads the whole string into an XmlDocument and selects each setting by an
 * absolute path. It converts the inner text with a Parse call or a string helper and stores the
 * result straight into the caller's devmode through ref. Nested groups go to per-group parsers
 * that fill sub-structures the same way. On save, SaveDevmodeXML streams the same fields through
 * an XmlWriter, the per-group Add methods mirror those parsers element for element, and nothing
 * but identical element names and value words links the two sides. A missing element leaves its
 * field untouched, and a failed load can leave earlier fields already changed.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace XMLParser
{
    #region Macros

    using BYTE = System.Byte;
    using DWORD = System.Int32;
    using CHAR = System.Char;
    using SHORT = System.Int16;
    using WORD = System.Byte;
    using INT = System.Int32;
    #endregion

    /// <summary>
    /// Converts the driver's TelvoTixDevMode settings to and from an XML document rooted at
    /// TelvoTixPrinterSettings. It also reads the appSettings keys from the driver configuration
    /// file. Each setting has a pair of helpers, one from string to value and one from value to
    /// string. The reader accepts several spellings for some values, but the writer emits exactly
    /// one of them. So a load followed by a save normalises those values rather than keeping the
    /// original text.
    /// </summary>
    public class DevModeParser
    {
        #region File Parser

        #region Print Types
        /// <summary>
        /// Print type values are single-bit flags. StringToColor ORs them together from the letters
        /// it finds, and ColorToString tests them one at a time to rebuild the letters. The
        /// combined names below are plain ORs of these bits and add no new bit. For example,
        /// PRINT_TYPE_MONOUV is MONO_K 0x0001 | UV 0x0004 = 0x0005, and PRINT_TYPE_GRAYUV is 0x0010
        /// | 0x0004 = 0x0014.
        /// </summary>
        public const int PRINT_TYPE_MONO_K = 0x0001;
        public const int PRINT_TYPE_COLOR = 0x0002;
        public const int PRINT_TYPE_UV = 0x0004;
        public const int PRINT_TYPE_MONOUV = (PRINT_TYPE_MONO_K | PRINT_TYPE_UV);
        public const int PRINT_TYPE_OVERLAY = 0x0008;
        public const int PRINT_TYPE_GRAY = 0x0010;
        public const int PRINT_TYPE_GRAYUV = (PRINT_TYPE_GRAY | PRINT_TYPE_UV);
        public const int PRINT_TYPE_NOPANEL = 0x0020;
        public const int PRINT_TYPE_HELPER = 0x0040;
        /// <summary>
        /// MONO_K 0x0001 | NOPANEL 0x0020 gives 0x0021. ColorToString has no letter for NOPANEL, so
        /// that bit is not written out, and only the K survives in the text.
        /// </summary>
        public const int PRINT_TYPE_MONO_NOPANEL = (PRINT_TYPE_MONO_K | PRINT_TYPE_NOPANEL);
        public const int PRINT_TYPE_OVERLAY2 = 0x0080;
        /// <summary>
        /// StringToColor sets this bit when the lower-cased text contains "p" or "ovi", and
        /// ColorToString writes it as "P". So "YMCPKO" and "YMCOVIKO" both set it.
        /// </summary>
        public const int PRINT_TYPE_OVI = 0x0100;
        /// <summary>
        /// LAMINATE and LAMINATE2 are written together as "LL", and either one alone is written as
        /// "L". StringToColor reads "ll" as both bits, "kl" as MONO_K with LAMINATE2, and a lone
        /// "l" as LAMINATE.
        /// </summary>
        public const int PRINT_TYPE_LAMINATE = 0x0200;
        public const int PRINT_TYPE_LAMINATE2 = 0x0400;
        /// <summary>
        /// This has the same value, 0x0004, as PRINT_TYPE_UV. StringToColor sets it for text
        /// containing "sd", and ColorToString writes any value with that bit set with a leading
        /// "SD".
        /// </summary>
        public const int PRINT_TYPE_SILVERDYE = 0x0004;
        #endregion

        #region Units
        // Units
        public const byte UNIT_INCHES = 0;
        /// <summary>
        /// These equal the literals 0 and 1 that StringToUnit returns and UnitToString tests. So
        /// the words "inches" and "mm" in the XML store exactly these values in the areasUnit and
        /// Unit fields.
        /// </summary>
        public const byte UNIT_MM = 1;
        #endregion

        #region UV Print Macros
        /// <summary>
        /// UV_SUBTYPE_FULL equals the OR of the two selected-area values, 0x01 | 0x02 = 0x03.
        /// StringToUvSubType starts from it and keeps it for any text other than the two area
        /// phrases.
        /// </summary>
        public const byte UV_SUBTYPE_FULL = 0x03;
        public const byte UV_SUBTYPE_SELECTED_AREA_BLANK = 0x01;
        public const byte UV_SUBTYPE_SELECTED_AREA_UV = 0x02;

        /// <summary>
        /// StringToUvTextType starts from UV_AUTOPRINT_TEXT_SERIALNUMBER and keeps it for unknown
        /// text. UvTextTypeToString writes any other number as "none", which then reads back as the
        /// serial number value 1.
        /// </summary>
        public const byte UV_AUTOPRINT_TEXT_MACADDRESS = 0x00;
        public const byte UV_AUTOPRINT_TEXT_SERIALNUMBER = 0x01;
        public const byte UV_AUTOPRINT_TEXT_CUSTOMTEXT = 0x02;
        #endregion

        #region K Print Parameters

        /// <summary>
        /// Modes of operation of K Panel
        /// </summary>		
        public const byte K_MODE_MIXED = 0x00;
        /// <summary>
        /// These byte values are what StringToKMode returns and the byte overload of KModeToString
        /// tests. Text other than "text", "barcode" or "picture" becomes K_MODE_MIXED.
        /// </summary>
        public const byte K_MODE_TEXT = 0x01;
        public const byte K_MODE_BARCODE = 0x02;
        public const byte K_MODE_PICTURE = 0x03;		

        /// <summary>
        /// Defines for Monochrome Extraction Methods
        /// </summary>
        public const int K_EXTRACT_GRAPHICS  = 0x00000001;
	    /// <summary>
	    /// Each extraction method is its own bit, so any mix can be stored in one int. For example,
	    /// TEXT 0x02 | GRAPHICS 0x01 = 0x03 is written by MonoExtractionToString as
	    /// "text,graphics,".
	    /// </summary>
	    public const int K_EXTRACT_TEXT      = 0x00000002;
	    public const int K_EXTRACT_MONO_BITMAP = 0x00000004;
        public const int K_EXTRACT_NO_COMPOSITE = 0x00000008;
        public const int K_EXTRACT_ALL_BLACK  = 0x00000100;

       /// <summary>
       /// Defines for Color Extraction Methods
       /// </summary>
	    public const int K_EXTRACT_COLOR_BITMAP = 0x00000010;
        /// <summary>
        /// EXCLUSION and INCLUSION are both read and written by the colour extraction helpers.
        /// ColorExtractionToString writes only one area word, preferring INCLUSION when both bits
        /// are set.
        /// </summary>
        public const int K_EXTRACT_EXCLUSION    = 0x00000020;
        public const int K_EXTRACT_INCLUSION    = 0x00000040;
        public const int K_EXTRACT_NEAR_BLACK   = 0x00000080;

	    /// <summary>
	    /// MonoExtractionToString writes this bit as "ymc composite" only when
	    /// K_EXTRACT_NO_COMPOSITE is clear. StringToMonoExtraction sets it whenever the phrase
	    /// appears.
	    /// </summary>
	    public const int K_EXTRACT_YMC_COMPOSITE = 0x00000200;
        #endregion

        /// <summary>
        /// Maps the four card source codes 256 to 259 to their phrases. Any other code is written
        /// as "feeder cartridge", which StringToCardSource reads back as 257. So an unlisted code
        /// becomes 257 after a save and reload.
        /// </summary>
        private string CardSourceToString(SHORT cardSource)
        {
            switch (cardSource)
            {
                case 257:
                    return "feeder cartridge";
                case 256:
                    return "manual feed slot";
                case 259:
                    return "already in printer";
                case 258:
                    return "auto feed select";
                default:
                    return "feeder cartridge";
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, with no lower-casing: "Manual Feed Slot" falls
        /// through to 257. A null string also matches no case in a C# string switch, so it returns
        /// 257 rather than throwing.
        /// </summary>
        private SHORT StringToCardSource(string cardSource)
        {
            switch (cardSource)
            {
                case "manual feed slot":
                    return 256;
                case "already in printer":
                    return 259;
                case "auto feed select":
                    return 258;
            }
            return 257;
        }

        /// <summary>
        /// Lower-cases the text first, so "YMCKO" and "ymcko" match the same case. Several
        /// spellings share one result, and any unmatched text gives DMMEDIA_MONOCHROME. A null
        /// argument throws at ToLower, but ParseDevmodeXML always passes an element's InnerText,
        /// which is never null.
        /// </summary>
        public MediaType StringToMediaType(string mediaType)
        {
            switch (mediaType.ToLower())
            {
                case "ymckk":
                    return MediaType.DMMEDIA_YMCKK;
                case "ymck":
                    return MediaType.DMMEDIA_YMCK;
                case "ymc":
                    return MediaType.DMMEDIA_YMC;
                case "ymcko":
                    return MediaType.DMMEDIA_YMCKO;
                case "1/2 ymcko":
                    return MediaType.DMMEDIA_HALF_YMCKO;
                case "ymckok":
                    return MediaType.DMMEDIA_YMCKOK;
                case "ymcuvk":
                    return MediaType.DMMEDIA_YMCUVK;
                case "ymcki":
                    return MediaType.DMMEDIA_YMCKI;
                case "ymckki":
                    return MediaType.DMMEDIA_YMCKKI;
                case "ymckh":
                    return MediaType.DMMEDIA_YMCKH;
                case "k":
                    return MediaType.DMMEDIA_K;
                case "monochrome black":
                    return MediaType.DMMEDIA_MONOBLACK;
                case "monochrome white":
                    return MediaType.DMMEDIA_MONOWHITE;
                case "monochrome red":
                    return MediaType.DMMEDIA_MONORED;
                case "monochrome green":
                    return MediaType.DMMEDIA_MONOGREEN;
                case "monochrome blue":
                    return MediaType.DMMEDIA_MONOBLUE;
                case "monochrome gold":
                    return MediaType.DMMEDIA_MONOGOLD;
                case "monochrome silver":
                    return MediaType.DMMEDIA_MONOSILVER;
                case "monochrome gray":
                    return MediaType.DMMEDIA_MONOGRAY;
                case "monochrome":
                    return MediaType.DMMEDIA_MONOCHROME;
                // Three spellings select DMMEDIA_KDO: "kdo", "kdo 1250" and "kdo 2500".
                // MediaTypeToString writes it back only as "kdo".
                case "kdo 1250":
                    return MediaType.DMMEDIA_KDO;
                case "kdo":
                    return MediaType.DMMEDIA_KDO;
                case "kdo 2500":
                    return MediaType.DMMEDIA_KDO;
                // "kro 1250" and "kro" share one case label, and "kro 2500" also gives
                // DMMEDIA_KRO. The writer emits "kro".
                case "kro 1250":
                case "kro":
                    return MediaType.DMMEDIA_KRO;
                case "kro 2500":
                    return MediaType.DMMEDIA_KRO;
                // Bare colour names are aliases of the "monochrome ..." names above. A file with
                // "red" loads as DMMEDIA_MONORED and is saved as "monochrome red". Gray has no
                // bare alias.
                case "black":
                    return MediaType.DMMEDIA_MONOBLACK;
                case "white":
                    return MediaType.DMMEDIA_MONOWHITE;
                case "red":
                    return MediaType.DMMEDIA_MONORED;
                case "green":
                    return MediaType.DMMEDIA_MONOGREEN;
                case "blue":
                    return MediaType.DMMEDIA_MONOBLUE;
                case "gold":
                    return MediaType.DMMEDIA_MONOGOLD;
                case "silver":
                    return MediaType.DMMEDIA_MONOSILVER;
                case "scratch-off":
                    return MediaType.DMMEDIA_SCRATCH_OFF;
                case "wrkr":
                    return MediaType.DMMEDIA_WRKR;
                case "ucymck":
                    return MediaType.DMMEDIA_UCYMCK;
                case "black wax":
                    return MediaType.DMMEDIA_BLACK_WAX;
                case "overlay":
                    return MediaType.DMMEDIA_OVERLAY;
                case "hologram":
                    return MediaType.DMMEDIA_HOLOGRAM;
                // Both "1/2 ymckoko" and "ymckoko" give DMMEDIA_HALF_YMCKOKO, and the writer
                // always emits "1/2 ymckoko".
                case "1/2 ymckoko":
                    return MediaType.DMMEDIA_HALF_YMCKOKO;
                case "ymckoko":
                    return MediaType.DMMEDIA_HALF_YMCKOKO;
                case "ymckoo":
                    return MediaType.DMMEDIA_YMCKOO;
                // "ymcoviko" and "ymcpko" both give DMMEDIA_YMCOVIKO, and the writer emits
                // "ymcpko".
                case "ymcoviko":
                case "ymcpko":
                    return MediaType.DMMEDIA_YMCOVIKO;
                case "sdymcko":
                    return MediaType.DMMEDIA_SRDYMCKO;
                case "ymckll":
                    return MediaType.DMMEDIA_YMCKLL;
                case "wrokro":
                    return MediaType.DMMEDIA_WROKRO;
                case "srokro":
                    return MediaType.DMMEDIA_SROKRO;
                case "grokro":
                    return MediaType.DMMEDIA_GROKRO;
                default:
                    return MediaType.DMMEDIA_MONOCHROME;
            }
        }

        /// <summary>
        /// Emits one spelling per enum value, and each spelling returned is a case
        /// StringToMediaType accepts after lower-casing, so a saved media type reads back to the
        /// same value. Any number with no case here, such as an int cast in from dmMediaType, is
        /// written as "monochrome".
        /// </summary>
        public string MediaTypeToString(MediaType mediaType)
        {
            switch (mediaType)
            {
                case MediaType.DMMEDIA_YMCKK:
                    return "ymckk";
                case MediaType.DMMEDIA_YMCK:
                    return "ymck";
                case MediaType.DMMEDIA_YMC:
                    return "ymc";
                case MediaType.DMMEDIA_YMCKO:
                    return "ymcko";
                case MediaType.DMMEDIA_YMCKOK:
                    return "ymckok";
                case MediaType.DMMEDIA_YMCUVK:
                    return "ymcuvk";
                case MediaType.DMMEDIA_YMCKI:
                    return "ymcki";
                case MediaType.DMMEDIA_YMCKKI:
                    return "ymckki";
                case MediaType.DMMEDIA_YMCKH:
                    return "ymckh";
                case MediaType.DMMEDIA_K:
                    return "k";
                case MediaType.DMMEDIA_MONOBLACK:
                    return "monochrome black";
                case MediaType.DMMEDIA_MONOWHITE:
                    return "monochrome white";
                case MediaType.DMMEDIA_MONORED:
                    return "monochrome red";
                case MediaType.DMMEDIA_MONOGREEN:
                    return "monochrome green";
                case MediaType.DMMEDIA_MONOBLUE:
                    return "monochrome blue";
                case MediaType.DMMEDIA_MONOGOLD:
                    return "monochrome gold";
                case MediaType.DMMEDIA_MONOSILVER:
                    return "monochrome silver";
                case MediaType.DMMEDIA_MONOGRAY:
                    return "monochrome gray";
                case MediaType.DMMEDIA_MONOCHROME:
                    return "monochrome";
                // This is the only capitalised spelling. It still reads back because
                // StringToMediaType lower-cases before matching "scratch-off".
                case MediaType.DMMEDIA_SCRATCH_OFF:
                    return "Scratch-off";
                case MediaType.DMMEDIA_WRKR:
                    return "wrkr";
                case MediaType.DMMEDIA_UCYMCK:
                    return "ucymck";
                case MediaType.DMMEDIA_BLACK_WAX:
                    return "black wax";
                case MediaType.DMMEDIA_OVERLAY:
                    return "overlay";
		        case MediaType.DMMEDIA_HALF_YMCKO:
			        return "1/2 ymcko";
		        case MediaType.DMMEDIA_HOLOGRAM:
			        return "hologram";
		        case MediaType.DMMEDIA_HALF_YMCKOKO:
			        return "1/2 ymckoko";
		        case MediaType.DMMEDIA_YMCKOO:
			        return "ymckoo";
		        case MediaType.DMMEDIA_YMCOVIKO:
			        return "ymcpko";
		        case MediaType.DMMEDIA_SRDYMCKO:
			        return "sdymcko";
		        case MediaType.DMMEDIA_YMCKLL:
			        return "ymckll";
		        case MediaType.DMMEDIA_WROKRO:
			        return "wrokro";
		        case MediaType.DMMEDIA_SROKRO:
			        return "srokro";
		        case MediaType.DMMEDIA_GROKRO:
			        return "grokro";
		        case MediaType.DMMEDIA_KDO:
			        return "kdo";
		        case MediaType.DMMEDIA_KRO:
			        return "kro";
                default:
                    return "monochrome";
            }
        }

        /// <summary>
        /// Lower-cases, then maps the three words. Empty or unknown text gives Both, the same as
        /// "both". A null argument would throw at ToLower.
        /// </summary>
        private PrintSide StringToPrintSide(string side)
        {
            switch (side.ToLower())
            {
                case "front":
                    return PrintSide.Front;
                case "back":
                    return PrintSide.Back;
                case "both":
                    return PrintSide.Both;
                default:
                    return PrintSide.Both;
            }
        }

        /// <summary>
        /// Any value outside the three named members is written as "both", so it reloads as
        /// PrintSide.Both.
        /// </summary>
        private string PrintSideToString(PrintSide side)
        {
            switch (side)
            {
                case PrintSide.Front:
                    return "front";
                case PrintSide.Back:
                    return "back";
                case PrintSide.Both:
                    return "both";
            }
            return "both";
        }

        /// <summary>
        /// Bytes 0, 1 and 2 map to "no", "yes" and "suppress", and every other byte also gives
        /// "suppress". StringToEraseCard maps "suppress" to false, so the third state does not
        /// survive as a bool.
        /// </summary>
        private string EraseCardToString(Byte eraseCard)
        {
            switch (eraseCard)
            {
                case 0:
                    return "no";
                case 1:
                    return "yes";
                case 2:
                    return "suppress";
                default:
                    return "suppress";
            }
        }

        /// <summary>
        /// Exact, case-sensitive match: only "yes" gives true, and "Yes", "suppress", "no" and
        /// anything else give false. ParseDevmodeXML stores the result in a bool that
        /// SaveDevmodeXML writes back as yes or no.
        /// </summary>
        private bool StringToEraseCard(string eraseCard)
        {
            switch (eraseCard)
            {
                case "no":
                    return false;
                case "yes":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Lower-cases before matching, so "Optimized For Error Recovery" gives 1. Every other text
        /// gives 0, the same as the performance phrase.
        /// </summary>
        private byte StringToErrorControl(string errorControl)
        {
            switch (errorControl.ToLower())
            {
                case "optimized for performance":
                    return 0;
                case "optimized for error recovery":
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// Bytes other than 0 and 1 are written with the performance phrase, so they reload as 0.
        /// </summary>
        private string ErrorControlToString(byte errorControl)
        {
            switch (errorControl)
            {
                case 0:
                    return "optimized for performance";
                case 1:
                    return "optimized for error recovery";
            }
            return "optimized for performance";
        }

        /// <summary>
        /// Lower-cases before matching, so "Eject" gives DestinationTypeEnum.Eject. Empty or
        /// unknown text gives LaminatorAny, the same as "laminate any".
        /// </summary>
        private DestinationTypeEnum StringToDestination(string destination)
        {
            switch (destination.ToLower())
            {
                case "reject tray":
                    return DestinationTypeEnum.Reject;
                case "don't eject":
                    return DestinationTypeEnum.Hold;
                case "eject":
                    return DestinationTypeEnum.Eject;
                case "return to card feeder":
                    return DestinationTypeEnum.Feeder;
                case "laminate top":
                    return DestinationTypeEnum.LaminatorTop;
                case "laminate bottom":
                    return DestinationTypeEnum.LaminatorBottom;
                case "laminate top and bottom":
                    return DestinationTypeEnum.LaminatorBoth;
                case "laminator passthrough":
                    return DestinationTypeEnum.LaminatorNone;
                case "laminate any":
                    return DestinationTypeEnum.LaminatorAny;
            }
            return DestinationTypeEnum.LaminatorAny;
        }

        /// <summary>
        /// Every value without its own case is written as "laminate any", which StringToDestination
        /// turns into LaminatorAny on reload.
        /// </summary>
        private string DestinationToString(DestinationTypeEnum destination)
        {
            switch (destination)
            {
                case DestinationTypeEnum.Eject:
                    return "eject";
                case DestinationTypeEnum.Reject:
                    return "reject tray";
                case DestinationTypeEnum.Hold:
                    return "don't eject";
                case DestinationTypeEnum.Feeder:
                    return "return to card feeder";
                case DestinationTypeEnum.LaminatorTop:
                    return "laminate top";
                case DestinationTypeEnum.LaminatorBottom:
                    return "laminate bottom";
                case DestinationTypeEnum.LaminatorBoth:
                    return "laminate top and bottom";
                case DestinationTypeEnum.LaminatorNone:
                    return "laminator passthrough";
                case DestinationTypeEnum.LaminatorAny:
                    return "laminate any";
            }
            return "laminate any";
        }

        /// <summary>
        /// Lower-cases first. "none" maps to Off, not to a separate member, and any unknown text
        /// gives Normal. ParseOptimization relies on this lower-casing, because it passes the raw
        /// text.
        /// </summary>
        public SharpnessLevelEnum StringToSharpeningFilter(string sharpeningFilter)
        {
            switch (sharpeningFilter.ToLower())
            {
                case "none":
                    return SharpnessLevelEnum.Off;
                case "low":
                    return SharpnessLevelEnum.Low;
                case "normal":
                    return SharpnessLevelEnum.Normal;
                case "high":
                    return SharpnessLevelEnum.High;
            }
            return SharpnessLevelEnum.Normal;
        }

        /// <summary>
        /// The exact inverse of StringToSharpeningFilter for the four members. Any other value is
        /// written as "normal".
        /// </summary>
        public string SharpeningFilterToString(SharpnessLevelEnum sharpeningFilter)
        {
            switch (sharpeningFilter)
            {
                case SharpnessLevelEnum.Off:
                    return "none";
                case SharpnessLevelEnum.Low:
                    return "low";
                case SharpnessLevelEnum.Normal:
                    return "normal";
                case SharpnessLevelEnum.High:
                    return "high";
            }
            return "normal";
        }

        /// <summary>
        /// Builds print type flags by searching the lower-cased text for panel letters, so only
        /// which letters occur matters, not where. Trace "YMCKO": "ymc" sets COLOR 0x02, "k" sets
        /// MONO_K 0x01, and the lone "o" sets OVERLAY 0x08, giving 0x0B. Empty text matches nothing
        /// and gives 0. A null argument throws at ToLower.
        /// </summary>
        private int StringToColor(string color)
        {
            int printType = 0x0000;
            string lColor = color.ToLower();
            // "sd" sets the silver dye bit, which ColorToString writes first as "SD". Trace
            // "SDYMCKO": 0x04 | 0x02 | 0x01 | 0x08 = 0x0F, written back as "SDYMCKO".
            if (lColor.Contains("sd"))
            {
                printType |= PRINT_TYPE_SILVERDYE;
            }
            if (lColor.Contains("ymc"))
            {
                printType |= PRINT_TYPE_COLOR;
            }
            // Any "p" sets the OVI flag. Trace "YMCPKO": COLOR 0x02 | OVI 0x100 | MONO_K 0x01 |
            // OVERLAY 0x08 = 0x10B, which ColorToString writes back as "YMCPKO".
            if (lColor.Contains("p"))
            {
                printType |= PRINT_TYPE_OVI;
            }
            if (lColor.Contains("k"))
            {
                printType |= PRINT_TYPE_MONO_K;
            }
            // For "ovi", the text is cut to start two characters into the match, which drops the
            // "o" of "ovi" so it is not taken as an overlay. Every later test, including "h", "l"
            // and "monochrome", sees only that remainder. Trace "ymcoviko": the match is at index
            // 3, so the remainder from index 5 is "iko", and its "o" sets OVERLAY, giving 0x10B,
            // the same as "ymcpko".
            if (lColor.Contains("ovi"))
            {
                printType |= PRINT_TYPE_OVI;
                int index = lColor.IndexOf("ovi");
                index = index + 2;
                lColor = lColor.Substring(index);
            }
            // "kdo" replaces rather than adds. The method returns OVERLAY | GRAY = 0x18 at once,
            // discarding the K bit set just above. ColorToString writes 0x18 as "KdO", and reading
            // "KdO" lands here again, so the pair round-trips.
            if (lColor.Contains("kdo"))
            {
                printType = PRINT_TYPE_OVERLAY | PRINT_TYPE_GRAY;
                return printType;
            }
            // "oo" is tested before the single "o", so a double overlay sets both OVERLAY and
            // OVERLAY2. Trace "ymckoo": 0x02 | 0x01 | 0x08 | 0x80 = 0x8B, written back as
            // "YMCKOO".
            if (lColor.Contains("oo"))
            {
                printType |= PRINT_TYPE_OVERLAY;
                printType |= PRINT_TYPE_OVERLAY2;
            }
            else if (lColor.Contains("o"))
            {
                printType |= PRINT_TYPE_OVERLAY;
            }       
            if (lColor.Contains("monochrome"))
            {
                printType |= PRINT_TYPE_MONO_K;
            }
             // Any "h" left in the text sets the helper flag, which is written as "H". Trace
             // "YMCKH": 0x02 | 0x01 | 0x40 = 0x43.
             if (lColor.Contains("h"))
            {
                printType |= PRINT_TYPE_HELPER;
            }
            // The laminate tests run longest match first: "ll" sets both laminate flags, 0x600,
            // "kl" sets MONO_K and LAMINATE2, and a lone "l" sets LAMINATE. Trace "YMCKL": 0x02 |
            // 0x01 | 0x400 = 0x403. ColorToString writes that back as "YMCKL", which reads back
            // through "kl" to the same 0x403.
            if (lColor.Contains("ll"))
            {
                printType |= PRINT_TYPE_LAMINATE;
                printType |= PRINT_TYPE_LAMINATE2;
            }
            else if(lColor.Contains("kl"))
            {
                printType |= PRINT_TYPE_MONO_K;
                printType |= PRINT_TYPE_LAMINATE2;
            }
            else if(lColor.Contains("l"))
            {
                printType |= PRINT_TYPE_LAMINATE;
            }
            return printType;
        }

        /// <summary>
        /// Appends a fixed letter group for each set flag, always in the order SD, YMC, P, K, Kd,
        /// O, O, H, then LL or L. So the output order never depends on how the text was first
        /// written. Example: 0x0B gives "YMCKO". Zero gives an empty string, which StringToColor
        /// reads back as 0.
        /// </summary>
        private string ColorToString(int color)
        {
            string printType = "";
            if ((color & PRINT_TYPE_SILVERDYE) == PRINT_TYPE_SILVERDYE)
            {
                printType += "SD";
            }
            if ((color & PRINT_TYPE_COLOR) == PRINT_TYPE_COLOR)
            {
                printType += "YMC";
            }
            if ((color & PRINT_TYPE_OVI) == PRINT_TYPE_OVI)
            {
                printType += "P";
            }
            if ((color & PRINT_TYPE_MONO_K) == PRINT_TYPE_MONO_K)
            {
                printType += "K";
            }
            // GRAY is written as "Kd". Together with OVERLAY this gives "KdO", the only form
            // StringToColor maps back to GRAY.
            if ((color & PRINT_TYPE_GRAY) == PRINT_TYPE_GRAY)
            {
                printType += "Kd";
            }
            if ((color & PRINT_TYPE_OVERLAY) == PRINT_TYPE_OVERLAY)
            {
                printType += "O";
            }
            if ((color & PRINT_TYPE_OVERLAY2) == PRINT_TYPE_OVERLAY2)
            {
                printType += "O";
            }
            
            if ((color & PRINT_TYPE_HELPER)== PRINT_TYPE_HELPER)
            {
                printType += "H";
            }
            // Both laminate bits are tested together first, so they become "LL", and the else
            // branches write "L" for either bit alone. Because + binds tighter than &, the mask
            // here is 0x0200 + 0x0400 = 0x0600.
            if ((color & PRINT_TYPE_LAMINATE+PRINT_TYPE_LAMINATE2) == ( PRINT_TYPE_LAMINATE + PRINT_TYPE_LAMINATE2))
            {
                printType += "LL";
            }
            else if ((color & PRINT_TYPE_LAMINATE) == PRINT_TYPE_LAMINATE)
            {
                printType += "L";
            }
            else if ((color & PRINT_TYPE_LAMINATE2) == PRINT_TYPE_LAMINATE2)
            {
                printType += "L";
            }
            return printType;
        }

        /// <summary>
        /// Lower-cases, then maps "high" and "low". Anything else, including empty text, gives
        /// HighCo.
        /// </summary>
        private MagCoercivityEnum StringToCoercivity(string coercivity)
        {
            switch (coercivity.ToLower())
            {
                case "high":
                    return MagCoercivityEnum.HighCo;
                case "low":
                    return MagCoercivityEnum.LowCo;
            }
            return MagCoercivityEnum.HighCo;
        }

        /// <summary>
        /// Any value other than LowCo is written as "high", so it reloads as HighCo.
        /// </summary>
        private string CoercivityToString(MagCoercivityEnum coercivity)
        {
            switch (coercivity)
            {
                case MagCoercivityEnum.HighCo:
                    return "high";
                case MagCoercivityEnum.LowCo:
                    return "low";
            }
            return "high";
        }

        /// <summary>
        /// Lower-cases before matching, so "AAMVA" gives AAMVA. The JIS member is spelled "jis-ii"
        /// in the XML, and unknown text gives ISO.
        /// </summary>
        private MagEncodingTypeEnum StringToMagEncodeType(string magEncodeType)
        {
            switch (magEncodeType.ToLower())
            {
                case "iso":
                    return MagEncodingTypeEnum.ISO;
                case "aamva":
                    return MagEncodingTypeEnum.AAMVA;
                case "custom":
                    return MagEncodingTypeEnum.Custom;
                case "binary":
                    return MagEncodingTypeEnum.Binary;
                case "jis-ii":
                    return MagEncodingTypeEnum.JIS;
            }
            return MagEncodingTypeEnum.ISO;
        }

        /// <summary>
        /// Matching is case-sensitive. ParseUv lower-cases before calling, so "Bitmap Based UV" in
        /// a file still matches. Unknown text gives UV_TYPE_NONE.
        /// </summary>
        private UvType StringToUvType(string uvType)
        {
            switch (uvType)
            {
                case "none":
                    return UvType.UV_TYPE_NONE;
                case "bitmap based uv":
                    return UvType.UV_TYPE_BITMAP;
                case "uv image area extraction":
                    return UvType.UV_TYPE_IMAGE_EXTRACTION;
            }
            return UvType.UV_TYPE_NONE;
        }

        /// <summary>
        /// The inverse of StringToUvType. Any value outside the three members is written as "none".
        /// </summary>
        private string UvTypeToString(UvType Type)
        {
            switch (Type)
            {
                case UvType.UV_TYPE_NONE:
                    return "none";
                case UvType.UV_TYPE_IMAGE_EXTRACTION:
                    return "uv image area extraction";
                case UvType.UV_TYPE_BITMAP:
                    return "bitmap based uv";
            }
            return "none";
        }

        // Orientation on the panels;
        private int StringToOrientation(string strOrientation)
        {
            // Only the exact lowercase words are recognised, and any other text keeps 2. ParseUv
            // lower-cases first, but ParseDevmodeXML passes the dmOrientation text as read, so
            // "Portrait" there stores 2.
            int ori = 2; // Default landscape
            if (strOrientation == "portrait")
                ori = 1;
            else if (strOrientation == "landscape")
                ori = 2;
            return ori;
        }

        /// <summary>
        /// Values other than 1 and 2 give an empty string, which StringToOrientation reads back as
        /// 2. So an unknown orientation becomes landscape after a save and reload.
        /// </summary>
        private string OrientationToString(int Orientation)
        {
            string strOri = "";
            if (Orientation == 1)
                strOri = "portrait";
            else if (Orientation == 2)
                strOri = "landscape";
            return strOri;
        }

        /// <summary>
        /// Searches for each option word anywhere in the text, so commas, order and extra words do
        /// not matter: "mono,none" gives UV_MONO only. The match is case-sensitive, and ParseUv
        /// lower-cases first. Text with none of the three words gives 0.
        /// </summary>
        private UvOption StringToUvOptions(string strOptions)
        {
            UvOption uvOption = 0;
            if (strOptions.Contains("mono"))
                uvOption |= UvOption.UV_MONO;
            if (strOptions.Contains("grayscale"))
                uvOption |= UvOption.UV_GRAYSCALE;
            if (strOptions.Contains("halftone"))
                uvOption |= UvOption.UV_HALFTONE;
            return uvOption;
        }

        /// <summary>
        /// Writes each set option with a trailing comma. "none" is appended whenever the halftone
        /// bit is clear, even after other words, so UV_MONO alone gives "mono,none".
        /// StringToUvOptions ignores "none", so the flags still come back unchanged.
        /// </summary>
        private string UvOptionsToString(UvOption uvOption)
        {
            string strUvOptions = "";
            if ((uvOption & UvOption.UV_MONO) == UvOption.UV_MONO)
                strUvOptions += "mono,";
            if ((uvOption & UvOption.UV_GRAYSCALE) == UvOption.UV_GRAYSCALE)
                strUvOptions += "grayscale,";
            if ((uvOption & UvOption.UV_HALFTONE) == UvOption.UV_HALFTONE)
                strUvOptions += "halftone,";
            else
                strUvOptions += "none";
            return strUvOptions;
        }

        /// <summary>
        /// Takes the enum as an int and maps Photo to "picture", a word StringToKModeT accepts, so
        /// all four members round-trip. Any int outside the enum falls to "mixed".
        /// </summary>
        private string KModeToString(int KMode)
        {
            switch (KMode)
            {
                case (int)KPanelOptimizationEnum.Text:
                    return "text";
                case (int)KPanelOptimizationEnum.Barcode:
                    return "barcode";
                case (int)KPanelOptimizationEnum.Photo:
                    return "picture";
                case (int)KPanelOptimizationEnum.Mixed:
                default:
                    return "mixed";
            }
        }
            
        /// <summary>
        /// Accepts "text" or "Text", "barcode" or "Barcode", and only the lowercase "picture".
        /// Every other text, "Picture" and empty text included, leaves Mixed. A null argument
        /// throws at the first CompareTo.
        /// </summary>
        public KPanelOptimizationEnum StringToKModeT(string szVal)
        {
            KPanelOptimizationEnum KMode = KPanelOptimizationEnum.Mixed;
            if (szVal.CompareTo("text") == 0 || szVal.CompareTo("Text") == 0)
            {
                KMode = KPanelOptimizationEnum.Text;
            }
            else if (szVal.CompareTo("barcode") == 0 || szVal.CompareTo("Barcode") == 0)
            {
                KMode = KPanelOptimizationEnum.Barcode;
            }
            else if (szVal.CompareTo("picture") == 0)
            {
                KMode = KPanelOptimizationEnum.Photo;
            }
            
            return KMode;
        }

        /// <summary>
        /// Exact, case-sensitive match. Only "mm" gives 1, and "inches" and every other text give
        /// 0. Callers lower-case first, so "MM" in a file also gives 1.
        /// </summary>
        private int StringToUnit(string strUnit)
        {
            int Unit = 0;
            if (strUnit.Equals("mm"))
                Unit = 1;
            else if (strUnit.Equals("inches"))
                Unit = 0;
            return Unit;
        }

        /// <summary>
        /// Only 1 is written as "mm", and every other byte, 0 included, is written as "inches".
        /// StringToUnit reads that back as 0.
        /// </summary>
        private string UnitToString(int unit)
        {
            if (unit == 1)
                return "mm";
            return "inches";
        }

        /// <summary>
        /// Starts at UV_SUBTYPE_FULL and changes only for the exact lowercase area phrases. "full
        /// uv extraction" and unknown text both keep 0x03.
        /// </summary>
        private byte StringToUvSubType(string strSubType)
        {
            byte UvSubType = UV_SUBTYPE_FULL;
            if (strSubType.Equals("uv defined areas"))
                UvSubType = UV_SUBTYPE_SELECTED_AREA_UV;
            else if (strSubType.Equals("uv undefined areas"))
                UvSubType = UV_SUBTYPE_SELECTED_AREA_BLANK;
            return UvSubType;
        }

        /// <summary>
        /// Bytes other than the three subtypes are written as "full uv extraction", so they reload
        /// as 0x03.
        /// </summary>
        private string UvSubTypeToString(byte uvSubType)
        {
            switch (uvSubType)
            {
                case UV_SUBTYPE_FULL:
                    return "full uv extraction";
                case UV_SUBTYPE_SELECTED_AREA_BLANK:
                    return "uv undefined areas";
                case UV_SUBTYPE_SELECTED_AREA_UV:
                    return "uv defined areas";
            }
            return "full uv extraction";
        }

        /// <summary>
        /// Maps the four corner phrases to 0 to 3 with exact, case-sensitive matching. ParseUv
        /// lower-cases first. Unknown text keeps 0, the same as "top left".
        /// </summary>
        private int StringToLocation(string strLocation)
        {
            int Location = 0;
            if (strLocation.Equals("top left"))
                Location = 0;
            else if (strLocation.Equals("top right"))
                Location = 1;
            else if (strLocation.Equals("bottom left"))
                Location = 2;
            else if (strLocation.Equals("bottom right"))
                Location = 3;
            return Location;
        }

        /// <summary>
        /// The inverse of StringToLocation. An out-of-range number such as 7 is written as "top
        /// left" and reloads as 0.
        /// </summary>
        private string LocationToString(int location)
        {
            switch (location)
            {
                case 0:
                    return "top left";
                case 1:
                    return "top right";
                case 2:
                    return "bottom left";
                case 3:
                    return "bottom right";
            }
            return "top left";
        }

        /// <summary>
        /// Starts at the serial number value 1 and changes only for the other two exact phrases.
        /// Unknown text, including the "none" that UvTextTypeToString writes for out-of-range
        /// numbers, gives 1.
        /// </summary>
        private int StringToUvTextType(string strTextType)
        {
            int TextType = UV_AUTOPRINT_TEXT_SERIALNUMBER;
            if (strTextType.Equals("mac address"))
                TextType = UV_AUTOPRINT_TEXT_MACADDRESS;
            else if (strTextType.Equals("serial number"))
                TextType = UV_AUTOPRINT_TEXT_SERIALNUMBER;
            else if (strTextType.Equals("custom text"))
                TextType = UV_AUTOPRINT_TEXT_CUSTOMTEXT;
            return TextType;
        }

        /// <summary>
        /// Numbers other than the three text types are written as "none". That word is not among
        /// StringToUvTextType's phrases, so such a value reloads as 1.
        /// </summary>
        private string UvTextTypeToString(int textType)
        {
            switch (textType)
            {
                case UV_AUTOPRINT_TEXT_MACADDRESS:
                    return "mac address";
                case UV_AUTOPRINT_TEXT_SERIALNUMBER:
                    return "serial number";
                case UV_AUTOPRINT_TEXT_CUSTOMTEXT:
                    return "custom text";
            }
            return "none";
        }

        /// <summary>
        /// Exact, case-sensitive match. ParseInhibit lower-cases first. Unknown text gives
        /// IB_TYPE_NONE.
        /// </summary>
        private InhibitType StringToInhibitType(string strInhibitType)
        {
            switch (strInhibitType)
            {
                case "none":
                    return InhibitType.IB_TYPE_NONE;
                case "mag stripe":
                    return InhibitType.IB_TYPE_MAGSTRIPE;
                case "smart card":
                    return InhibitType.IB_TYPE_SMARTCARD;
                case "bitmap based inhibit":
                    return InhibitType.IB_TYPE_FILE_BASED;
            }
            return InhibitType.IB_TYPE_NONE;
        }

        /// <summary>
        /// The inverse of StringToInhibitType. Any other value is written as "none".
        /// </summary>
        private string InhibitTypeToString(InhibitType inhibitType)
        {
            switch (inhibitType)
            {
                case InhibitType.IB_TYPE_NONE:
                    return "none";
                case InhibitType.IB_TYPE_MAGSTRIPE:
                    return "mag stripe";
                case InhibitType.IB_TYPE_SMARTCARD:
                    return "smart card";
                case InhibitType.IB_TYPE_FILE_BASED:
                    return "bitmap based inhibit";
                default:
                    return "none";
            }
        }

        /// <summary>
        /// The byte counterpart of StringToKModeT, returning the K_MODE constants instead of enum
        /// members. It is exact and case-sensitive, and unknown text gives K_MODE_MIXED.
        /// </summary>
        private byte StringToKMode(string strMode)
        {
            byte mode = K_MODE_MIXED;
            if (strMode.Equals("text"))
                mode = K_MODE_TEXT;
            else if (strMode.Equals("barcode"))
                mode = K_MODE_BARCODE;
            else if (strMode.Equals("picture"))
                mode = K_MODE_PICTURE;
            return mode;
        }

        /// <summary>
        /// C# picks this overload when the argument is a byte and the int overload above when it is
        /// an int. The two map the same words to different sets of constants.
        /// </summary>
        private string KModeToString(byte KMode)
        {
            switch (KMode)
            {
                case K_MODE_TEXT:
                    return "text";
                case K_MODE_BARCODE:
                    return "barcode";
                case K_MODE_PICTURE:
                    return "picture";
                case K_MODE_MIXED:
                    return "mixed";
                default:
                    return "mixed";
            }
        }

        /// <summary>
        /// Sets a flag for each keyword found anywhere in the text, so the comma list from
        /// MonoExtractionToString reads back. Example: "text,graphics,k panel only" gives 0x02 |
        /// 0x01 | 0x08 = 0x0B. If both composite phrases appear, both 0x08 and 0x200 are set.
        /// ParseKPanel lower-cases before calling.
        /// </summary>
        private int StringToMonoExtraction(string strMonoExtraction)
        {
            int monoExtraction = 0;
	        if (strMonoExtraction.Contains("text"))
                monoExtraction |= K_EXTRACT_TEXT;
	        if (strMonoExtraction.Contains("graphics"))
                monoExtraction |= K_EXTRACT_GRAPHICS;
            if (strMonoExtraction.Contains("bitmap"))
                monoExtraction |= K_EXTRACT_MONO_BITMAP;
	        if (strMonoExtraction.Contains("color"))
                monoExtraction |= K_EXTRACT_COLOR_BITMAP;
	        if (strMonoExtraction.Contains("k panel only"))
                monoExtraction |= K_EXTRACT_NO_COMPOSITE;
	        if (strMonoExtraction.Contains("ymc composite"))
                monoExtraction |= K_EXTRACT_YMC_COMPOSITE;
            return monoExtraction;
        }

        /// <summary>
        /// Writes each set extraction word with a trailing comma, then at most one composite word.
        /// When NO_COMPOSITE and YMC_COMPOSITE are both set, only "k panel only" is written, so the
        /// 0x200 bit does not come back on reload. Example: 0x0B gives "text,graphics,k panel
        /// only".
        /// </summary>
        private string MonoExtractionToString(int monoExtraction)
        {
            string strMonoExtraction = "";
            if ((monoExtraction & K_EXTRACT_TEXT) == K_EXTRACT_TEXT)
                strMonoExtraction += "text,";
            if ((monoExtraction & K_EXTRACT_GRAPHICS) == K_EXTRACT_GRAPHICS)
                strMonoExtraction += "graphics,";
            if ((monoExtraction & K_EXTRACT_MONO_BITMAP) == K_EXTRACT_MONO_BITMAP)
                strMonoExtraction += "bitmap,";
            if ((monoExtraction & K_EXTRACT_COLOR_BITMAP) == K_EXTRACT_COLOR_BITMAP)
                strMonoExtraction += "color,";
            if ((monoExtraction & K_EXTRACT_NO_COMPOSITE) == K_EXTRACT_NO_COMPOSITE)
                strMonoExtraction += "k panel only";
	        else if ((monoExtraction & K_EXTRACT_YMC_COMPOSITE) == K_EXTRACT_YMC_COMPOSITE)
                strMonoExtraction += "ymc composite";
            return strMonoExtraction;
        }

        /// <summary>
        /// "undefined area" is tested before "defined area" because the first phrase contains the
        /// second. In the other order, every "undefined area" would also match "defined area" and
        /// be read as an inclusion. "full area" sets no area flag, so "bitmap,full area" gives only
        /// 0x10.
        /// </summary>
        private int StringToColorExtraction(string strMonoExtraction)
        {
            int monoExtraction = 0;
            if (strMonoExtraction.Contains("bitmap"))
                monoExtraction |= K_EXTRACT_COLOR_BITMAP;
            if (strMonoExtraction.Contains("near black"))
                monoExtraction |= K_EXTRACT_NEAR_BLACK;
            if (strMonoExtraction.Contains("undefined area"))
                monoExtraction |= K_EXTRACT_EXCLUSION;
            else if (strMonoExtraction.Contains("defined area"))
                monoExtraction |= K_EXTRACT_INCLUSION;
            return monoExtraction;
        }

        /// <summary>
        /// Always ends with exactly one area word, and INCLUSION wins if both area bits are set.
        /// Example: COLOR_BITMAP 0x10 | NEAR_BLACK 0x80 | EXCLUSION 0x20 = 0xB0 is written as
        /// "bitmap,near black,undefined area".
        /// </summary>
        private string ColorExtractionToString(int ColorExtraction)
        {
            string strMonoExtraction = "";
	        if ((ColorExtraction & K_EXTRACT_COLOR_BITMAP) == K_EXTRACT_COLOR_BITMAP)
                strMonoExtraction += "bitmap,";
	        if ((ColorExtraction & K_EXTRACT_NEAR_BLACK) == K_EXTRACT_NEAR_BLACK)
                strMonoExtraction += "near black,";

            if ((ColorExtraction & K_EXTRACT_INCLUSION) == K_EXTRACT_INCLUSION)
                strMonoExtraction += "defined area";
	        else if ((ColorExtraction & K_EXTRACT_EXCLUSION) == K_EXTRACT_EXCLUSION)
                strMonoExtraction += "undefined area";
            else
                strMonoExtraction += "full area";
            return strMonoExtraction;
        }

        /// <summary>
        /// The inverse of StringToMagEncodeType, using "jis-ii" for JIS. Any other value is written
        /// as "iso".
        /// </summary>
        private string MagEncodeTypeToString(MagEncodingTypeEnum magEncodeType)
        {
            switch (magEncodeType)
            {
                case MagEncodingTypeEnum.ISO:
                    return "iso";
                case MagEncodingTypeEnum.AAMVA:
                    return "aamva";
                case MagEncodingTypeEnum.Custom:
                    return "custom";
                case MagEncodingTypeEnum.Binary:
                    return "binary";
                case MagEncodingTypeEnum.JIS:
                    return "jis-ii";
            }
            return "iso";
        }

        /// <summary>
        /// Returns true when "yes" appears anywhere in the text, matched case-sensitively. So "yes"
        /// and " yes " give true, and "Yes" and "YES" give false. The laminate, pearlescent and
        /// silver dye parsers use it, while the other parsers lower-case and compare the whole text
        /// instead.
        /// </summary>
        private bool StringToBool(string strValue)
        {
            bool ret = false;
            if(strValue.Contains("yes"))
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 0 gives "odd", 1 gives "even", and any other number gives an empty string.
        /// ParseTrackAttributes reads every text except "odd" as 1, so an empty value reloads as 1.
        /// </summary>
        private string ParityToString(int nParity)
        {
            string strValue = String.Empty;
            switch (nParity)
            {
                case 0:
                    strValue = "odd";
                    break;
                case 1:
                    strValue = "even";
                    break;
            }
            return strValue;
        }

        /// <summary>
        /// Fills one track's fields from its child elements, and a missing child leaves its field
        /// as it was. The Parse calls throw on bad text. The exception passes up through
        /// ParseMagData to ParseDevmodeXML, whose catch returns false. When it finishes, it returns
        /// true.
        /// </summary>
        private bool ParseTrackAttributes(XmlNode trackNode, ref TrackAttributes trackAttributes)
        {
            XmlNode trackSubNode = trackNode.SelectSingleNode("CharSize");
            if (trackSubNode != null) { trackAttributes.charSize = trackSubNode.InnerText; }
            trackSubNode = trackNode.SelectSingleNode("Parity");
            // "odd" in any case gives 0, and every other text, including "even" and empty text,
            // gives 1. This matches the numbers ParityToString writes.
            if (trackSubNode != null) { trackAttributes.parity = trackSubNode.InnerText.ToLower().Equals("odd") ? 0 : 1; }
            trackSubNode = trackNode.SelectSingleNode("SentinelEnd");
            // char.Parse needs exactly one character. Empty text or text of two or more characters
            // throws and ends the whole load with false.
            if (trackSubNode != null) { trackAttributes.sentinelEnd = char.Parse(trackSubNode.InnerText); }
            trackSubNode = trackNode.SelectSingleNode("SentinelStartOffset");
            if (trackSubNode != null)
            {
                Int32 nValue = Int32.Parse(trackSubNode.InnerText);
                // The SentinelStartOffset text is stored in sentinelFormat. BYTE is System.Byte
                // here, so the value must be 0 to 255, and anything else throws.
                trackAttributes.sentinelFormat = BYTE.Parse(trackSubNode.InnerText);
            }
            trackSubNode = trackNode.SelectSingleNode("SentinelStart");
            if (trackSubNode != null) { trackAttributes.sentinelStart = char.Parse(trackSubNode.InnerText); }
            trackSubNode = trackNode.SelectSingleNode("TrackDataFormat");
            if (trackSubNode != null)
            {
                // Only "ascii", in any case, selects ASCII. Anything else is treated as Hex.
                trackAttributes.trackDataFormat = (trackSubNode.InnerText.ToLower().Equals("ascii")) ? MagDataFormatEnum.Ascii : MagDataFormatEnum.Hex;
            }
            trackSubNode = trackNode.SelectSingleNode("TrackDensity");
            // Int32.Parse throws on empty or non-numeric density text, unlike the TryParse calls
            // used for areas.
            if (trackSubNode != null) { trackAttributes.trackDensity = Int32.Parse(trackSubNode.InnerText); }
            trackSubNode = trackNode.SelectSingleNode("TrackType");
            // The track type goes through StringToTrackType, which knows only "iso", "binary" and
            // "custom", compared case-sensitively without lower-casing.
            if (trackSubNode != null) { trackAttributes.TrackType = this.StringToTrackType(trackSubNode.InnerText); }
            return true;
        }

        /// <summary>
        /// Reads the MagData group into magData in place through ref. Each yes/no element is
        /// lower-cased and compared as a whole, so "YES" is true and "yes please" is false. A
        /// missing element leaves its field untouched. It returns true when it finishes, and
        /// conversion errors propagate to the caller.
        /// </summary>
        private bool ParseMagData(ref MagData magData, XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("EinRequired");
            if (node != null) { magData.einRequired = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; }

            node = xmlNode.SelectSingleNode("EINReadBack");
            if (node != null) { magData.einReadBack = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; }

            node = xmlNode.SelectSingleNode("MagEncodeCoercivity");
            if (node != null) { magData.magEncodeCoercivity = StringToCoercivity(node.InnerText); node = null; }

            node = xmlNode.SelectSingleNode("MagEncodeEnabled");
            if (node != null) { magData.magEncodeEnabled = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; }

            node = xmlNode.SelectSingleNode("MagEncodeOnly");
            if (node != null) { magData.magEncodeOnly = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; }

            node = xmlNode.SelectSingleNode("MagEncodeType");
            if (node != null) { magData.magEncodeType = StringToMagEncodeType(node.InnerText); node = null; }

            node = xmlNode.SelectSingleNode("MagReadEnabled");
            if (node != null) { magData.magReadEnabled = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; }

            node = xmlNode.SelectSingleNode("MagStripeExtraction");
            if (node != null)
            {
                for (int i = 0; i < 5; i++)
                { XmlNode node1 = node.SelectSingleNode("MagStripeExtraction_" + i.ToString()); }
            }

            node = xmlNode.SelectSingleNode("MagStripeLocation");
            // The stripe location is stored as a bool: "front" in any case gives true, and every
            // other text gives false. AddMagDataElements writes it back as "front" or "back".
            if (node != null) { magData.magStripeLocation = node.InnerText.ToLower().Equals("front") ? true : false; node = null; }

            node = xmlNode.SelectSingleNode("MagVerifyRequired");
            if (node != null) { magData.MagVerifyRequired = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; }
            
            node = xmlNode.SelectSingleNode("OverrideMag");
            if (node != null) { magData.overrideMag = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; }

            node = xmlNode.SelectSingleNode("EraseEncode");
            if (node != null) { magData.magEraseEncode = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; }

            node = xmlNode.SelectSingleNode("TrackAttributes");
            // Each Track_n child that is present is parsed into its own field and then given
            // trackNum 1, 2 or 3, overwriting any earlier trackNum. A missing Track_n leaves that
            // whole field, trackNum included, as it was.
            if (node != null)
            {
                XmlNode node1 = node.SelectSingleNode("Track_1");
                if (node1 != null) { ParseTrackAttributes(node1, ref magData.trackAttributes1); magData.trackAttributes1.trackNum = 0x01; }
                node1 = null;
                XmlNode node2 = node.SelectSingleNode("Track_2");
                if (node2 != null) { ParseTrackAttributes(node2, ref magData.trackAttributes2); magData.trackAttributes2.trackNum = 0x02; }
                node2 = null;
                XmlNode node3 = node.SelectSingleNode("Track_3");
                if (node3 != null) { ParseTrackAttributes(node3, ref magData.trackAttributes3); magData.trackAttributes3.trackNum = 0x03; }
                node3 = null;
            }
            return true;
        }

        /// <summary>
        /// Reads a UV group into uv. Its yes/no flags are stored as the ints 0x01 and 0x00 rather
        /// than bools. Every text is lower-cased before it reaches a helper, which is why
        /// StringToUvType and the location and text type helpers match only lowercase words.
        /// </summary>
        private bool ParseUv(ref Uv uv, XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("Areas");
            if (node != null) { for (int i = 0; i < node.ChildNodes.Count; i++) { } }

            node = xmlNode.SelectSingleNode("Type");
            if (node != null) { uv.type = StringToUvType(node.InnerText.ToLower()); node = null; }

            node = xmlNode.SelectSingleNode("Rotation");
            // Only "yes" in any case gives 0x01, and every other text gives 0x00. AddUvElements
            // writes "yes" only for exactly 1, so the two agree.
            if (node != null) { uv.rotationEnabled = node.InnerText.ToLower().Equals("yes") ? 0x01 : 0x00; node = null; }

            node = xmlNode.SelectSingleNode("Orientation");
            if (node != null) { uv.orientation = StringToOrientation(node.InnerText.ToLower()); node = null; }

            node = xmlNode.SelectSingleNode("Options");
            if (node != null) { uv.uvOptions = StringToUvOptions(node.InnerText.ToLower()); node = null; }

            node = xmlNode.SelectSingleNode("Invert");
            if (node != null) { uv.invert = node.InnerText.ToLower().Equals("yes") ? 0x01 : 0x00; node = null; }

            node = xmlNode.SelectSingleNode("DoublePass");
            if (node != null) { uv.doublePass = node.InnerText.ToLower().Equals("yes") ? 0x01 : 0x00; node = null; }

            node = xmlNode.SelectSingleNode("Extract");
            if (node != null) { uv.extract = node.InnerText.ToLower().Equals("yes") ? 0x01 : 0x00; node = null; }

            node = xmlNode.SelectSingleNode("Unit");
            if (node != null) { uv.areasUnit = (byte)StringToUnit(node.InnerText.ToLower()); }

            node = xmlNode.SelectSingleNode("AreaCount");
            // int.TryParse writes 0 when the text is not a number, so a malformed AreaCount clears
            // the count rather than keeping the old one.
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out uv.areaCnt); }

            // The six fixed children Area_0 to Area_5 are looked up by name whatever AreaCount
            // says, and a missing one is skipped.
            XmlNode AreaNode = xmlNode.SelectSingleNode("Areas");
            if (AreaNode != null)
            {
                string Temp = "Area_0";
                XmlNode node1 = AreaNode.SelectSingleNode(Temp);
                if (node1 != null)
                {
                    ParseUvRect(node1, uv.Area0, Temp);
                }

                Temp = "Area_1";
                node1 = AreaNode.SelectSingleNode(Temp);
                if (node1 != null)
                {
                    ParseUvRect(node1, uv.Area1, Temp);
                }

                Temp = "Area_2";
                node1 = AreaNode.SelectSingleNode(Temp);
                if (node1 != null)
                {
                    ParseUvRect(node1, uv.Area2, Temp);
                }

                Temp = "Area_3";
                node1 = AreaNode.SelectSingleNode(Temp);
                if (node1 != null)
                {
                    ParseUvRect(node1, uv.Area3, Temp);
                }

                Temp = "Area_4";
                node1 = AreaNode.SelectSingleNode(Temp);
                if (node1 != null)
                {
                    ParseUvRect(node1, uv.Area4, Temp);
                }

                Temp = "Area_5";
                node1 = AreaNode.SelectSingleNode(Temp);
                if (node1 != null)
                {
                    ParseUvRect(node1, uv.Area5, Temp);
                }
            }

            node = xmlNode.SelectSingleNode("SecurityIdEnabled");
            if (node != null) { uv.securityIdEnabled = node.InnerText.ToLower().Equals("yes") ? 0x01 : 0x00; node = null; }

            node = xmlNode.SelectSingleNode("SubType");
            if (node != null) { uv.subType = StringToUvSubType(node.InnerText.ToLower()); node = null; }

            // These paths select child elements named "location", "texttype" and "invert" under
            // SecurityIDAutoPrint. XPath names are case-sensitive, so the spelling must match
            // exactly.
            node = xmlNode.SelectSingleNode("SecurityIDAutoPrint/location");
            if (node != null) { uv.securityID.location = StringToLocation(node.InnerText.ToLower()); node = null; }

            node = xmlNode.SelectSingleNode("SecurityIDAutoPrint/texttype");
            if (node != null) { uv.securityID.textType = StringToUvTextType(node.InnerText.ToLower()); node = null; }

            node = xmlNode.SelectSingleNode("SecurityIDAutoPrint/invert");
            if (node != null) { uv.securityID.invertText = node.InnerText.ToLower().Equals("yes") ? 0x01 : 0x00; node = null; }

            node = xmlNode.SelectSingleNode("Density");
            if (node != null) { node = null; }
            node = xmlNode.SelectSingleNode("FileName");
            if (node != null) { node = null; }
            return true;
        }

        /// <summary>
        /// Reads Left, Top, Right and Bottom with float.TryParse. A side whose text is not a number
        /// is set to 0, and a missing side element is skipped. It always returns true.
        /// </summary>
        private bool ParseUvRect(XmlNode nodeArea, RECTF rect, string Temp)
        {
            XmlNode node;
            node = nodeArea.SelectSingleNode("Left");
            if (node != null) { float.TryParse(node.InnerText.ToLower(), out rect.left); }

            node = nodeArea.SelectSingleNode("Top");
            if (node != null) { float.TryParse(node.InnerText.ToLower(), out rect.top); }

            node = nodeArea.SelectSingleNode("Right");
            if (node != null) { float.TryParse(node.InnerText.ToLower(), out rect.right); }

            node = nodeArea.SelectSingleNode("Bottom");
            if (node != null) { float.TryParse(node.InnerText.ToLower(), out rect.bottom); }
            return true;
        }

        /// <summary>
        /// Only the Type child is read, lower-cased, and mapped by StringToInhibitType. Unknown
        /// text gives IB_TYPE_NONE.
        /// </summary>
        private bool ParseInhibit(ref Inhibit inhibit, XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("Type");
            if (node != null) { inhibit.type = StringToInhibitType(node.InnerText.ToLower()); node = null; }
            return true;
        }


        /// <summary>
        /// Reads one K panel group. The area array is rebuilt with areaCnt entries, taken from
        /// AreaCount when present or else from the count the panel already held. Only Area_0 to
        /// Area_{count-1} are read. Extra Area children are ignored, and missing ones stay at 0 in
        /// the new array.
        /// </summary>
        private bool ParseKPanel(ref KPanel panel, XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("Areas");
            if (node != null) 
            { 
                for (int i = 0; i < node.ChildNodes.Count; i++) 
                { }
            }      

            node = xmlNode.SelectSingleNode("AreaCount");
            if (node != null) 
            { 
                // TryParse writes 0 when the text is not a number, and the loop below then
                // allocates an empty array and reads no areas.
                int.TryParse(node.InnerText.ToLower(), out panel.areaCnt); 
            }

            XmlNode AreaNode = xmlNode.SelectSingleNode("Areas");
            if (AreaNode != null)
            {
                // Allocating a new array discards any areas the panel held before. A negative
                // count throws here, and that exception ends ParseDevmodeXML with false.
                panel.Area = new RECTF[panel.areaCnt];
                for (int i = 0; i < panel.areaCnt; i++)
                {
                    string Temp = string.Format("Area_{0}", i);
                    XmlNode node1 = AreaNode.SelectSingleNode(Temp);
                    if (node1 != null)
                    {
                        node = node1.SelectSingleNode("Left");
                        if (node != null) { float.TryParse(node.InnerText.ToLower(), out panel.Area[i].left); }
                        node = node1.SelectSingleNode("Top");
                        if (node != null) { float.TryParse(node.InnerText.ToLower(), out panel.Area[i].top); }
                        node = node1.SelectSingleNode("Right");
                         if (node != null) { float.TryParse(node.InnerText.ToLower(), out panel.Area[i].right); }
                        node = node1.SelectSingleNode("Bottom");
                        if (node != null) { float.TryParse(node.InnerText.ToLower(), out panel.Area[i].bottom); }
                    }
                }
            }

            // Intensity is stored as "{RR,GG,BB}" (see AddKPanelElements). The channels are split
            // at the commas, so each may have two or three digits. Example: "{05,10,99}" gives red
            // 5, green 10 and blue 99. A string with fewer than three channels throws, and that
            // exception ends the whole ParseDevmodeXML with false.
            node = xmlNode.SelectSingleNode("Intensity");
            if (node != null)
            {
                string strTemp = node.InnerText.ToLower();
                string[] channels = strTemp.Trim('{', '}').Split(',');
                // byte.TryParse sets a channel to 0 when its text is not a number or lies outside
                // 0 to 255. So "{300,10,20}" gives red 0, green 10 and blue 20.
                byte.TryParse(channels[0], out panel.nearBlackLevel.rgbRed);
                byte.TryParse(channels[1], out panel.nearBlackLevel.rgbGreen);
                byte.TryParse(channels[2], out panel.nearBlackLevel.rgbBlue);
                node = null;
            }

            node = xmlNode.SelectSingleNode("MonoExtraction");
            // The lower-cased text goes through StringToMonoExtraction's keyword search, so the
            // comma list written by MonoExtractionToString reads back.
            if (node != null) { panel.monoExtraction = StringToMonoExtraction(node.InnerText.ToLower()); node = null; }

            node = xmlNode.SelectSingleNode("ColorExtraction");
            if (node != null) { panel.colorExtraction = StringToColorExtraction(node.InnerText.ToLower()); node = null; }

            node = xmlNode.SelectSingleNode("EnableExtraction");
            // Only "yes" in any case enables extraction, and every other text disables it.
            if (node != null) { panel.enableExtraction = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; }

            node = xmlNode.SelectSingleNode("Unit");
            // The unit word is lower-cased, so "MM" gives 1. Any other text gives 0, the inches
            // value.
            if (node != null) { panel.areasUnit = (byte)StringToUnit(node.InnerText.ToLower()); }

            return true;
        }

        /// <summary>
        /// Loads devmodeXML into an XmlDocument and copies each setting it finds into devmode in
        /// place. It returns false for empty text, for text that is not well-formed XML, and for
        /// any exception while converting a value. Otherwise it returns true, even when no setting
        /// matched. Because devmode is written field by field, a false result after loading can
        /// leave some fields already updated. devmodeXML is only read.
        /// </summary>
        public bool ParseDevmodeXML(ref string devmodeXML, ref TelvoTixDevMode devmode)
        {
            // The length check reads devmodeXML outside both try blocks, so the caller must pass a
            // non-null string.
            if (devmodeXML.Length == 0) { return false; }
            UInt32 structSize = (UInt32)Marshal.SizeOf(typeof(TelvoTixDevMode));
            
            // The reader wraps a StringReader over the text, so no file is opened.
            XmlReader xmlReader = XmlReader.Create(new StringReader(devmodeXML));

            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                // Load throws on malformed XML, and the method then returns false before touching
                // devmode.
                xmlDocument.Load(xmlReader); 
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                //Try Parsing devmode - If good then get the values
                XmlNode node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmDeviceName");
                // Every lookup below uses an absolute path starting at the document root. A
                // document whose root has another name makes every lookup return null, and the
                // method then returns true with devmode unchanged.
                if (node != null) { devmode.dm.dmDeviceName = node.InnerText; node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/FriendlyName");
                if (node != null) { devmode.FriendlyName = node.InnerText; node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmSpecVersion");
                // SHORT is Int16 in this file, so these Parse calls throw on empty text, on
                // non-numbers and on values outside -32768 to 32767. The catch below turns that
                // into false.
                if (node != null) { devmode.dm.dmSpecVersion = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmDriverVersion");
                if (node != null) { devmode.dm.dmDriverVersion = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmSize");
                if (node != null) { devmode.dm.dmSize = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmDriverExtra");
                if (node != null) { devmode.dm.dmDriverExtra = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmFields");
                // DWORD is Int32 in this file, so dmFields, dmNup, dmICMMethod, dmICMIntent and
                // dmDitherType parse as signed 32-bit values, and text such as 4294967295 throws.
                if (node != null) { devmode.dm.dmFields = DWORD.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmOrientation");
                // The text is passed without lower-casing, so only the exact word "portrait"
                // stores 1 and every other text stores 2.
                if (node != null) { devmode.dm.dmOrientation = (short)StringToOrientation(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmPaperSize");
                if (node != null) { devmode.dm.dmPaperSize = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmPaperLength");
                // If dmPaperLength is absent, the element spelled dmPapaerLength is tried instead.
                // SaveDevmodeXML writes only the first spelling.
                if (node == null) { node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmPapaerLength"); }
                if (node != null) { devmode.dm.dmPaperLength = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmPaperWidth");
                // Width uses the same fallback, trying dmPapaerWidth when dmPaperWidth is absent.
                if (node == null) { node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmPapaerWidth"); }
                if (node != null) { devmode.dm.dmPaperWidth = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmScale");
                if (node != null) { devmode.dm.dmScale = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmCopies");
                if (node != null) { devmode.dm.dmCopies = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmDefaultSource");
                // StringToCardSource matches case-sensitively, and any text it does not know
                // stores 257.
                if (node != null) { devmode.dm.dmDefaultSource = StringToCardSource(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmPrintQuality");
                if (node != null) { devmode.dm.dmPrintQuality = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmColor");
                if (node != null) { devmode.dm.dmColor = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmDuplex");
                if (node != null) { devmode.dm.dmDuplex = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmYResolution");
                if (node != null) { devmode.dm.dmYResolution = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmTTOption");
                if (node != null) { devmode.dm.dmTTOption = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmCollate");
                if (node != null) { devmode.dm.dmCollate = SHORT.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmFormName");
                if (node != null) { devmode.dm.dmFormName = node.InnerText; node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmNup");
                if (node != null) { devmode.dm.dmNup = DWORD.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmICMMethod");
                if (node != null) { devmode.dm.dmICMMethod = DWORD.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmICMIntent");
                if (node != null) { devmode.dm.dmICMIntent = DWORD.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmMediaType");
                // The enum from StringToMediaType is stored as an int. SaveDevmodeXML casts it
                // back to MediaType to choose the spelling.
                if (node != null) { devmode.dm.dmMediaType =(int) StringToMediaType(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/dmDitherType");
                if (node != null) { devmode.dm.dmDitherType = DWORD.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/PrintSide");
                if (node != null) { devmode.printSide = StringToPrintSide(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/SmartSide");
                if (node != null) { /* No additional parameter */ node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/FrontRotation");
                // The comparison is case-sensitive. Only "yes" gives Rotate_180, and "Yes", "no"
                // and anything else give Rotate_0.
                if (node != null) { devmode.frontRotation = node.InnerText.Equals("yes") ? RotationEnum.Rotate_180 : RotationEnum.Rotate_0; node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/BackRotation");
                if (node != null) { devmode.backRotation = node.InnerText.Equals("yes") ? RotationEnum.Rotate_180 : RotationEnum.Rotate_0; node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/CardType");
                // BYTE is System.Byte here, so a card type outside 0 to 255 or a non-number
                // throws.
                if (node != null) { devmode.cardType = BYTE.Parse(node.InnerText); node = null; }
                
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/EncryptionEnabled");
                // This flag and the four similar ones, AuthenticationEnabled, ErrorControl,
                // LogEnabled and CreateEachDay, compare case-sensitively with "yes". Later flags
                // such as PrintFrontOnBackSide lower-case first and also accept "YES".
                if (node != null) { devmode.encryptionEnabled = node.InnerText.Equals("yes") ? true : false; node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/AuthenticationEnabled");
                if (node != null) { devmode.authenticationEnabled = node.InnerText.Equals("yes") ? true : false; node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/EraseCardImmediately");
                // StringToEraseCard accepts only the exact text "yes" as true, so "suppress"
                // stores false.
                if (node != null) { devmode.eraseCardImmediately = StringToEraseCard(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/ErrorControl");
                // ErrorControl is read as a yes/no bool and matches what SaveDevmodeXML writes.
                if (node != null) { devmode.errorControl = node.InnerText.Equals("yes") ? true : false; node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Brightness");
                // The text is parsed as Int16 and then cast to sbyte, which keeps only the low
                // byte unless the project enables checked arithmetic. So 100 stays 100, but 200
                // becomes -56. Text outside the Int16 range throws.
                if (node != null) { devmode.brightness = (sbyte)SHORT.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Contrast");
                if (node != null) { devmode.contrast = (sbyte)SHORT.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Gamma");
                if (node != null) { devmode.gamma = (sbyte)SHORT.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Saturation");
                if (node != null) { devmode.saturation = (sbyte)SHORT.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Red");
                if (node != null) { devmode.red = (sbyte)SHORT.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Green");
                if (node != null) { devmode.green = (sbyte)SHORT.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Blue");
                if (node != null) { devmode.blue = (sbyte)SHORT.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Destination");
                if (node != null) { devmode.destination = StringToDestination(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/SharpeningFilter");
                if (node != null) { devmode.sharpeningFilter = StringToSharpeningFilter(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Thickness");
                // Int32.Parse throws on empty or non-numeric text, which ends the load with false.
                if (node != null) { devmode.thickness = Int32.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/FrontColor");
                // The colour text goes through StringToColor's letter search and is cast to
                // Print_Type, so "YMCKO" stores 0x0B.
                if (node != null) { devmode.frontColor = (Print_Type)StringToColor(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/BackColor");
                if (node != null) { devmode.backColor = (Print_Type)StringToColor(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/LogEnabled");
                if (node != null) { devmode.logEnabled = node.InnerText.Equals("yes") ? true : false; node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/CreateEachDay");
                if (node != null) { devmode.createEachDay = node.InnerText.Equals("yes") ? true : false; node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/LogFileName");
                if (node != null) { devmode.logFileName = node.InnerText; node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Seperator");
                // The element is spelled Seperator on both read and write. Renaming it on only one
                // side would stop the separator from reloading.
                if (node != null) { devmode.separatorChar = node.InnerText; node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/LogFormat");
                if (node != null) { devmode.logFormat = node.InnerText; node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Contact");
                // Only "contact" in any case gives true. The writer's other word, "contactless",
                // gives false, so both states round-trip.
                if (node != null) { devmode.contact = node.InnerText.ToLower().Equals("contact") ? true : false; node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/PrintFrontOnBackSide");
                if (node != null) { devmode.printFrontOnBackSide = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/BestPrintQuality");
                if (node != null) { devmode.bestPrintQuality = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/PreheatColor");
                // Parsed as Int32 and then cast to sbyte, which keeps the low byte: 300 becomes
                // 44. Non-numeric text throws.
                if (node != null) { devmode.colorPreHeat = (sbyte)Int32.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/MagData");
                if (node != null) { 
                    // Exceptions raised inside, such as a sentinel that is not one character,
                    // reach the catch below and make this method return false.
                    ParseMagData(ref devmode.magData,node);
                    node = null;
                }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Uv/front");
                // Front and back K panels fill separate fields, and each call rebuilds that
                // panel's Area array from its own AreaCount.
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/KPanel/front");
                if (node != null)
                {
                    ParseKPanel(ref devmode.frontK, node);
                    node = null;
                }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/KPanel/back");
                if (node != null)
                {
                    ParseKPanel(ref devmode.backK, node);
                    node = null;
                }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/MonoIPOptionsFront");
                // StringToMonoChromeConv accepts the lowercase or title-case word, and any other
                // text gives diffusion.
                if (node != null) { devmode.frontMono.monoOption = StringToMonoChromeConv(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/MonoIPOptionsBack");
                if (node != null) { devmode.backMono.monoOption = StringToMonoChromeConv(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/FrontKMode");
                // StringToKModeT is the reader for the int overload of KModeToString used on save,
                // so "picture" comes back as Photo.
                if (node != null) { devmode.frontMono.kMode = StringToKModeT(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/BackKMode");
                if (node != null) { devmode.backMono.kMode = StringToKModeT(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/FrontMonoThreshold");
                // BYTE.Parse accepts only 0 to 255. A threshold outside that range throws.
                if (node != null) { devmode.frontMono.threshold = BYTE.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/BackMonoThreshold");
                if (node != null) { devmode.backMono.threshold = BYTE.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/FrontMonoBrightness");
                // SByte.Parse throws for values outside -128 to 127, such as 200, instead of
                // wrapping like the (sbyte) casts used for the colour adjustments.
                if (node != null) { devmode.frontMono.brightness = SByte.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/BackMonoBrightness");
                if (node != null) { devmode.backMono.brightness = SByte.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/FrontMonoContrast");
                if (node != null) { devmode.frontMono.contrast = SByte.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/BackMonoContrast");
                if (node != null) { devmode.backMono.contrast = SByte.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/PreheatKFront");
                if (node != null) { devmode.frontMono.kPreHeat = SByte.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/PreheatKBack");
                if (node != null) { devmode.backMono.kPreHeat = SByte.Parse(node.InnerText); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Alignment");
                // ParseAlignment uses TryParse, so a bad number there sets a field to 0 instead of
                // failing the load.
                if (node != null) { ParseAlignment(ref devmode.alignment, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/OverlayPanel1/front");
                // Both overlay panels share ParseOverlay, and each side fills its own field from
                // its front or back child.
                if (node != null) { ParseOverlay(ref devmode.frontOverlay1, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/OverlayPanel1/back");
                if (node != null) { ParseOverlay(ref devmode.backOverlay1, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/OverlayPanel2/front");
                if (node != null) { ParseOverlay(ref devmode.frontOverlay2, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/OverlayPanel2/back");
                if (node != null) { ParseOverlay(ref devmode.backOverlay2, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/ReprintLastcard");
                // int.Parse throws on empty or non-numeric text. Only 1 gives true, so 2 reads as
                // false.
                if (node != null) { devmode.bReprintLastCard = (int.Parse(node.InnerText) == 1) ? true : false; node = null; }

               
                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/ColorOptimization/front");
                // ParseOptimization reads the Y, M, C, Preheat, Brightness, Contrast and Sharpness
                // children for each side.
                if (node != null) { ParseOptimization(ref devmode.frontOptimization, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/ColorOptimization/back");
                if (node != null) { ParseOptimization(ref devmode.backOptimization, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/HalfPanel/front");
                // StringToHalfPanelOffset matches its words case-sensitively, so the text must
                // match what HalfPanelOffsetToString writes.
                if (node != null) { ParseHalfPanel(ref devmode.frontHalfPanel, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/HalfPanel/back");
                if (node != null) { ParseHalfPanel(ref devmode.backHalfPanel, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Laminate1/front");
                // ParseLaminatePanel uses INT.Parse for Type and Intensity, so bad numbers there
                // throw and end the load with false.
                if (node != null) { ParseLaminatePanel(ref devmode.FrontLaminate1, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Laminate1/back");
                if (node != null) { ParseLaminatePanel(ref devmode.BackLaminate1, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Pearlscent/front");
                // The group is spelled Pearlscent on both read and write.
                if (node != null) { ParsePearlscentPanel(ref devmode.FrontPearlscent, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/Pearlscent/back");
                if (node != null) { ParsePearlscentPanel(ref devmode.BackPearlscent, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/SilverDye/front");
                // ParseSilverDyePanel has three INT.Parse fields, Type, MonoConversion and
                // Intensity, that throw on bad numbers.
                if (node != null) { ParseSilverDyePanel(ref devmode.FrontSilverDye, node); node = null; }

                node = xmlDocument.DocumentElement.SelectSingleNode("/TelvoTixPrinterSettings/SilverDye/back");
                if (node != null) { ParseSilverDyePanel(ref devmode.BackSilverDye, node); node = null; }
            }
            catch (Exception)
            {
                // On a conversion error the reader is closed and false is returned. Fields written
                // before the error stay in devmode.
                xmlDocument = null;
                xmlReader.Close();
                return false;
            }

            xmlDocument = null;

            // The reader wraps only a StringReader, so closing it releases no file.
            xmlReader.Close();
            return true;
        }

        #region Parse XML


        /// <summary>
        /// Writes the name as an element whose text is the value, with no attribute. AddUvElements
        /// uses it for the SecurityIdAutoPrint children. The XmlWriter escapes characters such as
        /// &amp; and &lt; in the value.
        /// </summary>
        private bool CreateNodeWithValue(XmlWriter nodeXML, string strNodeName, string strNodeValue)
        {
            nodeXML.WriteStartElement(strNodeName);
            nodeXML.WriteString(strNodeValue);
            nodeXML.WriteEndElement();
            return true;
        }

        /// <summary>
        /// Writes the name as an element with one attribute, here always Type, whose text is the
        /// value. The readers use only InnerText, so the attribute is descriptive and its value is
        /// never checked on load.
        /// </summary>
        private bool CreateNodeWithAttribute(XmlWriter nodeXML, string strNodeName, string strNodeValue, string strAttributeName, string strAttributeValue)
        {
            nodeXML.WriteStartElement(strNodeName);
            nodeXML.WriteAttributeString(strAttributeName, strAttributeValue);
            nodeXML.WriteString(strNodeValue);
            nodeXML.WriteEndElement();
            return true;
        }

        /// <summary>
        /// Writes devmode to strFilename as XML, overwriting any existing file. Exceptions are
        /// caught, the writer is closed, and false is returned. So true means the file was
        /// written in full.
        /// </summary>
        public bool SaveDevmodeXML(string strFilename, ref TelvoTixDevMode devmode)
        {
            // The writer starts as null outside the try, so the catch closes it only when it was
            // created.
            XmlWriter devmodeWriter = null;
            try
            {
                // The existing file is deleted before the new one is opened. If writing then
                // fails, the old file is already gone, and a partly written file may remain.
                if (File.Exists(strFilename)) { File.Delete(strFilename); }

                // XmlWriter.Create with no settings writes UTF-8 text without indentation.
                devmodeWriter = XmlWriter.Create(strFilename);
                devmodeWriter.WriteStartDocument();
                devmodeWriter.WriteStartElement("TelvoTixPrinterSettings");

                // Each simple field becomes one child of the root. Its element name must equal the
                // last step of the path ParseDevmodeXML selects, or the value will not reload.
                CreateNodeWithAttribute(devmodeWriter, "dmDeviceName", devmode.dm.dmDeviceName, "Type", "BCHAR");
                CreateNodeWithAttribute(devmodeWriter, "FriendlyName", devmode.FriendlyName, "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "dmSpecVersion", devmode.dm.dmSpecVersion.ToString(), "Type", "WORD");
                CreateNodeWithAttribute(devmodeWriter, "dmDriverVersion", devmode.dm.dmDriverVersion.ToString(), "Type", "WORD");
                CreateNodeWithAttribute(devmodeWriter, "dmSize", devmode.dm.dmSize.ToString(), "Type", "WORD");
                CreateNodeWithAttribute(devmodeWriter, "dmDriverExtra", devmode.dm.dmDriverExtra.ToString(), "Type", "WORD");
                CreateNodeWithAttribute(devmodeWriter, "dmFields", devmode.dm.dmFields.ToString(), "Type", "WORD");
                // OrientationToString writes an empty string for values other than 1 and 2, and
                // that reloads as 2.
                CreateNodeWithAttribute(devmodeWriter, "dmOrientation", OrientationToString(devmode.dm.dmOrientation), "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "dmPaperSize", devmode.dm.dmPaperSize.ToString(), "Type", "short");
                CreateNodeWithAttribute(devmodeWriter, "dmPaperLength", devmode.dm.dmPaperLength.ToString(), "Type", "short");
                CreateNodeWithAttribute(devmodeWriter, "dmPaperWidth", devmode.dm.dmPaperWidth.ToString(), "Type", "short");
                CreateNodeWithAttribute(devmodeWriter, "dmScale", devmode.dm.dmScale.ToString(), "Type", "short");
                CreateNodeWithAttribute(devmodeWriter, "dmCopies", devmode.dm.dmCopies.ToString(), "Type", "short");
                // A source code other than 256 to 259 is written as "feeder cartridge" and reloads
                // as 257.
                CreateNodeWithAttribute(devmodeWriter, "dmDefaultSource", CardSourceToString(devmode.dm.dmDefaultSource), "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "dmPrintQuality", devmode.dm.dmPrintQuality.ToString(), "Type", "short");
                CreateNodeWithAttribute(devmodeWriter, "dmColor", devmode.dm.dmColor.ToString(), "Type", "short");
                CreateNodeWithAttribute(devmodeWriter, "dmDuplex", devmode.dm.dmDuplex.ToString(), "Type", "short");
                CreateNodeWithAttribute(devmodeWriter, "dmYResolution", devmode.dm.dmYResolution.ToString(), "Type", "short");
                CreateNodeWithAttribute(devmodeWriter, "dmTTOption", devmode.dm.dmTTOption.ToString(), "Type", "short");
                CreateNodeWithAttribute(devmodeWriter, "dmCollate", devmode.dm.dmCollate.ToString(), "Type", "short");
                CreateNodeWithAttribute(devmodeWriter, "dmNup", devmode.dm.dmNup.ToString(), "Type", "DWORD");
                CreateNodeWithAttribute(devmodeWriter, "dmICMMethod", devmode.dm.dmICMMethod.ToString(), "Type", "DWORD");
                CreateNodeWithAttribute(devmodeWriter, "dmICMIntent", devmode.dm.dmICMIntent.ToString(), "Type", "DWORD");
                // dmMediaType is cast to MediaType so MediaTypeToString can pick the spelling. An
                // int with no named member is written as "monochrome".
                CreateNodeWithAttribute(devmodeWriter, "dmMediaType", MediaTypeToString((MediaType)devmode.dm.dmMediaType), "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "dmDitherType", devmode.dm.dmDitherType.ToString(), "Type", "DWORD");
                CreateNodeWithAttribute(devmodeWriter, "PrintSide", PrintSideToString(devmode.printSide), "Type", "string");
                // Rotation is saved as yes/no, so only Rotate_180 and Rotate_0 survive a round
                // trip.
                CreateNodeWithAttribute(devmodeWriter, "FrontRotation", devmode.frontRotation == RotationEnum.Rotate_180 ? "yes" : "no", "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "BackRotation", devmode.backRotation == RotationEnum.Rotate_180 ? "yes" : "no", "Type", "string");
                // cardType is written in decimal, and the reader's BYTE.Parse reads it back.
                CreateNodeWithAttribute(devmodeWriter, "CardType", devmode.cardType.ToString(), "Type", "DWORD");
                CreateNodeWithAttribute(devmodeWriter, "EncryptionEnabled", devmode.encryptionEnabled ? "yes" : "no", "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "AuthenticationEnabled", devmode.authenticationEnabled ? "yes" : "no", "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "EraseCardImmediately", devmode.eraseCardImmediately ? "yes" : "no", "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "AuthenticationEnabled", devmode.authenticationEnabled ? "yes" : "no", "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "ErrorControl", devmode.errorControl ? "yes" : "no", "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "AuthenticationEnabled", devmode.authenticationEnabled ? "yes" : "no", "Type", "string");
                // The sbyte fields are written as signed decimal numbers. The reader parses them
                // as Int16 and casts back, so every sbyte value round-trips.
                CreateNodeWithAttribute(devmodeWriter, "Brightness", devmode.brightness.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "Contrast", devmode.contrast.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "Saturation", devmode.saturation.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "Gamma", devmode.gamma.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "Red", devmode.red.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "Green", devmode.green.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "Blue", devmode.blue.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "Destination", DestinationToString(devmode.destination), "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "SharpeningFilter", SharpeningFilterToString(devmode.sharpeningFilter), "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "Thickness", devmode.thickness.ToString(), "Type", "int");
                // Colour flags are written as panel letters by ColorToString, for example 0x0B as
                // "YMCKO", and StringToColor rebuilds the bits on load.
                CreateNodeWithAttribute(devmodeWriter, "FrontColor", ColorToString((int)devmode.frontColor), "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "BackColor", ColorToString((int)devmode.backColor), "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "LogEnabled", devmode.logEnabled ? "yes" : "no", "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "CreateEachDay", devmode.createEachDay ? "yes" : "no", "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "LogFileName", devmode.logFileName, "Type", "string");
                // devmode.separatorChar is written under the element name Seperator, the same
                // spelling the reader selects.
                CreateNodeWithAttribute(devmodeWriter, "Seperator", devmode.separatorChar, "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "LogFormat", devmode.logFormat, "Type", "string");
                // Written as "contact" or "contactless". The reader lower-cases and tests for
                // "contact", so both states come back.
                CreateNodeWithAttribute(devmodeWriter, "Contact", devmode.contact ? "contact" : "contactless", "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "PrintFrontOnBackSide", devmode.printFrontOnBackSide ? "yes" : "no", "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "BestPrintQuality", devmode.bestPrintQuality ? "yes" : "no", "Type", "string");
                // colorPreHeat is an sbyte written as a signed number. The reader parses it as
                // Int32 and casts back, so it round-trips.
                CreateNodeWithAttribute(devmodeWriter, "PreheatColor", devmode.colorPreHeat.ToString(), "Type", "int");

                // KPanel gets a front and a back child written by AddKPanelElements, matching the
                // /KPanel/front and /KPanel/back paths the reader selects.
                devmodeWriter.WriteStartElement("KPanel");
                devmodeWriter.WriteStartElement("front");
                // AddKPanelElements reads Area[0] to Area[areaCnt-1]. If the array is shorter, it
                // throws, the catch closes the writer, and the method returns false.
                AddKPanelElements(devmodeWriter, devmode.frontK);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteStartElement("back");
                AddKPanelElements(devmodeWriter, devmode.backK);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteEndElement();

                // The MagData group is written between its own start and end calls, and
                // AddMagDataElements writes all of its children.
                devmodeWriter.WriteStartElement("MagData");
                AddMagDataElements(devmodeWriter, devmode.magData);
                devmodeWriter.WriteEndElement();

                // For Mono
                CreateNodeWithAttribute(devmodeWriter, "MonoIPOptionsFront", MonoChromeConvToString(devmode.frontMono.monoOption), "Type", "string");
                CreateNodeWithAttribute(devmodeWriter, "MonoIPOptionsBack", MonoChromeConvToString(devmode.backMono.monoOption), "Type", "string");
                // The enum is cast to int and mapped by its KPanelOptimizationEnum value. A value
                // with no matching member is written as "mixed".
                CreateNodeWithAttribute(devmodeWriter, "FrontKMode", KModeToString((int)devmode.frontMono.kMode), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "BackKMode", KModeToString((int)devmode.backMono.kMode), "Type", "int");
                // The threshold, brightness, contrast and preheat values are written in decimal.
                // The reader uses BYTE.Parse and SByte.Parse, so the stored ranges round-trip.
                CreateNodeWithAttribute(devmodeWriter, "FrontMonoThreshold", devmode.frontMono.threshold.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "BackMonoThreshold", devmode.backMono.threshold.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "FrontMonoBrightness", devmode.frontMono.brightness.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "BackMonoBrightness", devmode.backMono.brightness.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "FrontMonoContrast", devmode.frontMono.contrast.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "BackMonoContrast", devmode.backMono.contrast.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "PreheatKFront", devmode.frontMono.kPreHeat.ToString(), "Type", "int");
                CreateNodeWithAttribute(devmodeWriter, "PreheatKBack", devmode.backMono.kPreHeat.ToString(), "Type", "int");

                // AddAlignmentElements writes the nine alignment values, whose names match those
                // ParseAlignment reads.
                devmodeWriter.WriteStartElement("Alignment");
                AddAlignmentElements(devmodeWriter, devmode.alignment);
                devmodeWriter.WriteEndElement();

                // Both overlay groups use the same writer, and front and back children match the
                // reader's paths.
                devmodeWriter.WriteStartElement("OverlayPanel1");
                devmodeWriter.WriteStartElement("front");
                AddOverlayElements(devmodeWriter, devmode.frontOverlay1);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteStartElement("back");
                AddOverlayElements(devmodeWriter, devmode.backOverlay1);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteEndElement();

                devmodeWriter.WriteStartElement("OverlayPanel2");
                devmodeWriter.WriteStartElement("front");
                AddOverlayElements(devmodeWriter, devmode.frontOverlay2);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteStartElement("back");
                AddOverlayElements(devmodeWriter, devmode.backOverlay2);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteEndElement();
                ////for Re-Print Enable Flag
                CreateNodeWithAttribute(devmodeWriter, "ReprintLastcard", (devmode.bReprintLastCard) ? "1" : "0", "Type", "int");

                

                // Each ColorOptimization side is written by AddOptimizationElements under names
                // that match those ParseOptimization selects.
                devmodeWriter.WriteStartElement("ColorOptimization");
                devmodeWriter.WriteStartElement("front");
                AddOptimizationElements(devmodeWriter, devmode.frontOptimization);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteStartElement("back");
                AddOptimizationElements(devmodeWriter, devmode.backOptimization);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteEndElement();

                // HalfPanelOffsetToString writes the title-case words that StringToHalfPanelOffset
                // matches case-sensitively.
                devmodeWriter.WriteStartElement("HalfPanel");
                devmodeWriter.WriteStartElement("front");
                AddHalfPanelElements(devmodeWriter, devmode.frontHalfPanel);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteStartElement("back");
                AddHalfPanelElements(devmodeWriter, devmode.backHalfPanel);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteEndElement();

                // The laminate flags are written as "yes" or "no", which StringToBool reads back,
                // and Type and Intensity are written as decimal ints.
                devmodeWriter.WriteStartElement("Laminate1");
                devmodeWriter.WriteStartElement("front");
                AddLaminatePanelElements(devmodeWriter, devmode.FrontLaminate1);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteStartElement("back");
                AddLaminatePanelElements(devmodeWriter, devmode.BackLaminate1);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteEndElement();

                // Only the four pearlescent flags are written, matching the four
                // ParsePearlscentPanel reads.
                devmodeWriter.WriteStartElement("Pearlscent");
                devmodeWriter.WriteStartElement("front");
                AddPearlscentPanelElements(devmodeWriter, devmode.FrontPearlscent);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteStartElement("back");
                AddPearlscentPanelElements(devmodeWriter, devmode.BackPearlscent);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteEndElement();

                // The silver dye Type and MonoConversion are written as numbers with ToString, and
                // the reader parses them back with INT.Parse.
                devmodeWriter.WriteStartElement("SilverDye");
                devmodeWriter.WriteStartElement("front");
                AddSilverDyePanelElements(devmodeWriter, devmode.FrontSilverDye);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteStartElement("back");
                AddSilverDyePanelElements(devmodeWriter, devmode.BackSilverDye);
                devmodeWriter.WriteEndElement();
                devmodeWriter.WriteEndElement();

                // Closes TelvoTixPrinterSettings. Every panel group above must have matching start
                // and end calls, or this closes the wrong element.
                devmodeWriter.WriteEndElement();
                // WriteEndDocument closes any element still open, and Close flushes the buffered
                // text to the file.
                devmodeWriter.WriteEndDocument();
                devmodeWriter.Close();
            }
            catch (Exception)
            {
                // The writer is closed on failure too, so the file handle is released before false
                // is returned.
                if (devmodeWriter != null) { devmodeWriter.Close(); }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes one element with the given name, holding Left, Top, Right and Bottom as number
        /// strings. These are the four names ParseUvRect and the other area readers look up.
        /// </summary>
        private bool WriteRectvalue(XmlWriter Writer, string Temp, RECTF rect)
        {
            Writer.WriteStartElement(Temp);
            CreateNodeWithAttribute(Writer, "Left", rect.left.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Top", rect.top.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Right", rect.right.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Bottom", rect.bottom.ToString(), "Type", "string");
            Writer.WriteEndElement();
            return true;
        }

        /// <summary>
        /// Writes a UV group with the element names ParseUv reads. Flags are written as "yes" only
        /// when a field is exactly 1, so any other value saves as "no" and reloads as 0. All six
        /// fixed areas are written whatever areaCnt says, followed by the SecurityIdAutoPrint block
        /// of plain child elements.
        /// </summary>
        private bool AddUvElements(XmlWriter Writer, Uv uvObject)
        {
            CreateNodeWithAttribute(Writer, "Type", UvTypeToString(uvObject.type), "Type", "string");
            CreateNodeWithAttribute(Writer, "Rotation", (uvObject.rotationEnabled == 1) ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Orientation", OrientationToString((short)uvObject.orientation), "Type", "string");
            CreateNodeWithAttribute(Writer, "Options", UvOptionsToString(uvObject.uvOptions), "Type", "string");
            CreateNodeWithAttribute(Writer, "Invert", (uvObject.invert == 1) ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "DoublePass", (uvObject.doublePass == 1) ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Extract", (uvObject.extract == 1) ? "yes" : "no", "Type", "BOOL");
            CreateNodeWithAttribute(Writer, "Unit", UnitToString(uvObject.areasUnit), "Type", "string");
            CreateNodeWithAttribute(Writer, "AreaCount", uvObject.areaCnt.ToString(), "Type", "int");

            Writer.WriteStartElement("Areas");
           
            String Temp = "Area_0";
            WriteRectvalue(Writer, Temp, uvObject.Area0);
            Temp = "Area_1";
            WriteRectvalue(Writer, Temp, uvObject.Area1);
            Temp = "Area_2";
            WriteRectvalue(Writer, Temp, uvObject.Area2);
            Temp = "Area_3";
            WriteRectvalue(Writer, Temp, uvObject.Area3);
            Temp = "Area_4";
            WriteRectvalue(Writer, Temp, uvObject.Area4);
            Temp = "Area_5";
            WriteRectvalue(Writer, Temp, uvObject.Area5);

            Writer.WriteEndElement();

            CreateNodeWithAttribute(Writer, "SecurityIdEnabled", (uvObject.securityIdEnabled == 1) ? "yes" : "no", "Type", "BOOL");
            CreateNodeWithAttribute(Writer, "SubType", UvSubTypeToString(uvObject.subType), "Type", "string");
            Writer.WriteStartElement("SecurityIdAutoPrint");
            CreateNodeWithValue(Writer, "location", LocationToString((int)uvObject.securityID.location));
            CreateNodeWithValue(Writer, "texttype", UvTextTypeToString((int)uvObject.securityID.textType));
            CreateNodeWithValue(Writer, "invert", (uvObject.securityID.invertText == 1) ? "yes" : "no");
            Writer.WriteEndElement();

            return true;
        }

        /// <summary>
        /// Writes one K panel: mode, orientation, unit and count, then Area_0 to Area_{areaCnt-1}.
        /// So Area must hold at least areaCnt entries. The count written is what ParseKPanel uses
        /// to size the array on load.
        /// </summary>
        private bool AddKPanelElements(XmlWriter Writer, KPanel panelObject)
        {
            // C# picks the byte or int overload of KModeToString from the type of mode. The two
            // overloads map the same words to different constant sets.
            CreateNodeWithAttribute(Writer, "Mode", KModeToString(panelObject.mode), "Type", "string");
            CreateNodeWithAttribute(Writer, "Orientation", OrientationToString(panelObject.orientation), "Type", "string");
            CreateNodeWithAttribute(Writer, "Unit", UnitToString(panelObject.areasUnit), "Type", "string");
            CreateNodeWithAttribute(Writer, "AreaCount", panelObject.areaCnt.ToString(), "Type", "int");

            // Write the areas 
           Writer.WriteStartElement("Areas");
            for (int i = 0; i < panelObject.areaCnt; i++)
            {
                string Temp = string.Format("Area_{0}", i);
                Writer.WriteStartElement(Temp);
                CreateNodeWithAttribute(Writer, "Left", panelObject.Area[i].left.ToString(), "Type", "string");
                CreateNodeWithAttribute(Writer, "Top", panelObject.Area[i].top.ToString(), "Type", "string");
                CreateNodeWithAttribute(Writer, "Right", panelObject.Area[i].right.ToString(), "Type", "string");
                CreateNodeWithAttribute(Writer, "Bottom", panelObject.Area[i].bottom.ToString(), "Type", "string");
                Writer.WriteEndElement();
            }

            Writer.WriteEndElement();

            // D2 pads each channel to at least two digits, for example 5 becomes "05". ParseKPanel
            // splits the channels at the commas, so a three-digit channel also reads back.
            CreateNodeWithAttribute(Writer, "Intensity", "{" + panelObject.nearBlackLevel.rgbRed.ToString("D2") + 
                                                             "," + panelObject.nearBlackLevel.rgbGreen.ToString("D2") + 
                                                             "," + panelObject.nearBlackLevel.rgbBlue.ToString("D2") + "}",
                                                    "Type", "string");

            // The extraction bits are written as comma-separated keyword lists that the reader's
            // Contains searches turn back into flags.
            CreateNodeWithAttribute(Writer, "MonoExtraction", MonoExtractionToString(panelObject.monoExtraction), "Type", "string");
            CreateNodeWithAttribute(Writer, "ColorExtraction", ColorExtractionToString(panelObject.colorExtraction), "Type", "string");
            CreateNodeWithAttribute(Writer, "EnableExtraction", (panelObject.enableExtraction) ? "yes" : "no", "Type", "string");

            return true;
        }

        /// <summary>
        /// Writes one track's attributes. TrackDataFormat is written as the enum member name
        /// through ToString, for example "Ascii", and ParseTrackAttributes compares it after
        /// lower-casing.
        /// </summary>
        private bool AddTrackAttributes(XmlWriter Writer, TrackAttributes trackAttributes)
        {
            CreateNodeWithAttribute(Writer, "TrackDataFormat", trackAttributes.trackDataFormat.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "CharSize", Convert.ToString(trackAttributes.charSize), "Type", "int");
            // An unset sentinel ('\0' cannot stand in XML) is left out; the reader then keeps its own.
            if (trackAttributes.sentinelStart != '\0') { CreateNodeWithAttribute(Writer, "SentinelStart", trackAttributes.sentinelStart.ToString(), "Type", "CHAR"); }
            if (trackAttributes.sentinelEnd != '\0') { CreateNodeWithAttribute(Writer, "SentinelEnd", trackAttributes.sentinelEnd.ToString(), "Type", "CHAR"); }
            // sentinelFormat is written under the name SentinelStartOffset, the element the reader
            // parses back into sentinelFormat.
            CreateNodeWithAttribute(Writer, "SentinelStartOffset", trackAttributes.sentinelFormat.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "TrackDensity", trackAttributes.trackDensity.ToString(), "Type", "int");
            // ParityToString gives "odd" for 0, "even" for 1 and an empty string otherwise, and
            // the reader maps every text except "odd" to 1.
            CreateNodeWithAttribute(Writer, "Parity", ParityToString(trackAttributes.parity), "Type", "string");
            // TrackTypeToString writes "binary" and "custom" for those members and "iso" for every
            // other member.
            CreateNodeWithAttribute(Writer, "TrackType", TrackTypeToString(trackAttributes.TrackType), "type", "string");
            return true;
        }

        /// <summary>
        /// Writes the MagData group. The element names match those ParseMagData selects, and the
        /// track children are named Track_1 to Track_3 to match the reader's paths.
        /// </summary>
        private bool AddMagDataElements(XmlWriter Writer, MagData magData)
        {
            CreateNodeWithAttribute(Writer, "MagEncodeEnabled", magData.magEncodeEnabled ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "MagVerifyRequired", magData.MagVerifyRequired ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "MagEncodeCoercivity", CoercivityToString(magData.magEncodeCoercivity), "Type", "string");
            CreateNodeWithAttribute(Writer, "MagReadEnabled", magData.magReadEnabled ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "EinRequired", magData.einRequired ? "yes" : "no", "Type", "string");
            // A true magStripeLocation is written as "front" and false as "back". The reader's
            // test for "front" restores the bool.
            CreateNodeWithAttribute(Writer, "MagStripeLocation", magData.magStripeLocation ? "front" : "back", "Type", "string");
            CreateNodeWithAttribute(Writer, "MagEncodeType", MagEncodeTypeToString(magData.magEncodeType), "Type", "string");
            CreateNodeWithAttribute(Writer, "MagEncodeOnly", magData.magEncodeOnly ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "EraseEncode", magData.magEraseEncode ? "yes" : "no", "Type", "string");
            // A single child, MagStripeExtraction_0, holds magData.magStripeExtraction1.
            Writer.WriteStartElement("MagStripeExtraction");
            CreateNodeWithAttribute(Writer, "MagStripeExtraction_0", magData.magStripeExtraction1, "Type", "CHAR");
            Writer.WriteEndElement();

            Writer.WriteStartElement("TrackAttributes");
            Writer.WriteStartElement("Track_1");
            AddTrackAttributes(Writer, magData.trackAttributes1);
            Writer.WriteEndElement();
            Writer.WriteStartElement("Track_2");
            AddTrackAttributes(Writer, magData.trackAttributes2);
            Writer.WriteEndElement();
            Writer.WriteStartElement("Track_3");
            AddTrackAttributes(Writer, magData.trackAttributes3);
            Writer.WriteEndElement();
            Writer.WriteEndElement();
            return true;
        }

        /// <summary>
        /// Exact, case-sensitive matching for three names. Any other text, including "aamva",
        /// "jis-ii" or "ISO", gives ISO.
        /// </summary>
        public MagEncodingTypeEnum StringToTrackType(string szVal)
        {
            MagEncodingTypeEnum magType = MagEncodingTypeEnum.ISO;
            if (szVal.CompareTo("iso") == 0)
            {
                magType = MagEncodingTypeEnum.ISO;
            }
            else if( szVal.CompareTo("binary") == 0 )
            {
                magType = MagEncodingTypeEnum.Binary;
            }
            else if(szVal.CompareTo("custom") == 0 )
            {
                magType = MagEncodingTypeEnum.Custom;
            }
            return magType;
        }

        /// <summary>
        /// Only Binary and Custom have their own text. Every other member, AAMVA and JIS included,
        /// is written as "iso" and reloads as ISO.
        /// </summary>
        public string TrackTypeToString(MagEncodingTypeEnum trackType)
        {
            if(trackType == MagEncodingTypeEnum.Binary)
            {
                return "binary";
            }
            else if(trackType == MagEncodingTypeEnum.Custom)
            {
                return "custom";
            }
            return "iso";
        }

        /// <summary>
        /// Offsets, fill and trim values are written as decimal ints, and ImageTrimYMCEnabled as
        /// "yes" or "no".
        /// </summary>
        private bool AddAlignmentElements(XmlWriter Writer, ZMAlignment alignment)
        {
            CreateNodeWithAttribute(Writer, "xOffset", alignment.xOffset.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "yOffset", alignment.yOffset.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "ImageFill", alignment.ImageFill.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "ImageTrimMono", alignment.ImageTrimMono.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "ImageTrimKPanel", alignment.ImageTrimKPanel.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "ImageTrimYMCEnabled", alignment.ImageTrimYMCEnabled ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Y", alignment.Y.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "M", alignment.M.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "C", alignment.C.ToString(), "Type", "int");
            return true;
        }

        /// <summary>
        /// Each number goes through int.TryParse, which writes 0 when the text is not a number. So
        /// a malformed element zeroes its field rather than failing the load, and a missing one
        /// leaves the field alone.
        /// </summary>
        private bool ParseAlignment(ref ZMAlignment align, XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("xOffset");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out align.xOffset); node = null; } 

            node = xmlNode.SelectSingleNode("yOffset");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out align.yOffset); node = null; } 

            node = xmlNode.SelectSingleNode("ImageFill");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out align.ImageFill); node = null; } 

            node = xmlNode.SelectSingleNode("ImageTrimMono");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out align.ImageTrimMono); node = null; } 

            node = xmlNode.SelectSingleNode("ImageTrimKPanel");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out align.ImageTrimKPanel); node = null; } 

            node = xmlNode.SelectSingleNode("ImageTrimYMCEnabled");
            if (node != null) { align.ImageTrimYMCEnabled = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; } 

            node = xmlNode.SelectSingleNode("Y");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out align.Y); node = null; } 

            node = xmlNode.SelectSingleNode("M");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out align.M); node = null; } 

            node = xmlNode.SelectSingleNode("C");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out align.C); node = null; } 
            return true;
        }

        /// <summary>
        /// Writes one overlay panel. The area sides go inside an Area element, and the unit is
        /// written as the word "mm" or "inches".
        /// </summary>
        private bool AddOverlayElements(XmlWriter Writer, ZMOverlay overlay)
        {
            CreateNodeWithAttribute(Writer, "PrintOverlayPanel", overlay.PrintOverlayPanel ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "EnableBitmap", overlay.EnableBitmap ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Location", overlay.Location.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "Rotate180", overlay.Rotate180 ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Invert", overlay.Invert ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Intensity", overlay.Intensity.ToString(), "Type", "int");
            Writer.WriteStartElement("Area");
            CreateNodeWithAttribute(Writer, "Left", overlay.Area.left.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Top", overlay.Area.top.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Right", overlay.Area.right.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Bottom", overlay.Area.bottom.ToString(), "Type", "string");
            Writer.WriteEndElement();
            CreateNodeWithAttribute(Writer, "Unit", UnitToString(overlay.Unit), "Type", "int");

            return true;
        }

        /// <summary>
        /// Reads one overlay panel. Flags are true only for "yes" in any case. Numbers use
        /// TryParse, so bad text gives 0. The Area children are read only when an Area element
        /// exists.
        /// </summary>
        private bool ParseOverlay(ref ZMOverlay overlay, XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("PrintOverlayPanel");
            if (node != null) { overlay.PrintOverlayPanel = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; } 

            node = xmlNode.SelectSingleNode("EnableBitmap");
            if (node != null) { overlay.EnableBitmap = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; } 

            node = xmlNode.SelectSingleNode("Location");
            if (node != null) { int.TryParse(node.InnerText.ToLower().ToString(), out overlay.Location); node = null; } 

            node = xmlNode.SelectSingleNode("Rotate180");
            if (node != null) { overlay.Rotate180 = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; } 

            node = xmlNode.SelectSingleNode("Invert");
            if (node != null) { overlay.Invert = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; } 

            node = xmlNode.SelectSingleNode("Intensity");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out overlay.Intensity); node = null; } 

            XmlNode AreaNode = xmlNode.SelectSingleNode("Area");
            if (AreaNode != null)
            {
                node = AreaNode.SelectSingleNode("Left");
                if (node != null) { float.TryParse(node.InnerText.ToLower(), out overlay.Area.left); }
                node = AreaNode.SelectSingleNode("Top");
                if (node != null) { float.TryParse(node.InnerText.ToLower(), out overlay.Area.top); }
                node = AreaNode.SelectSingleNode("Right");
                if (node != null) { float.TryParse(node.InnerText.ToLower(), out overlay.Area.right); }
                node = AreaNode.SelectSingleNode("Bottom");
                if (node != null) { float.TryParse(node.InnerText.ToLower(), out overlay.Area.bottom); }
            }
            
            node = xmlNode.SelectSingleNode("Unit");
            if (node != null) { overlay.Unit = (byte)StringToUnit(node.InnerText.ToLower()); node = null; }
      
            return true;
        }

        /// <summary>
        /// Maps each conversion type to its lowercase word, and any other value gives "diffusion".
        /// </summary>
        public string MonoChromeConvToString(MonoConvTypeEnum monoConvOpt)
        {
            switch (monoConvOpt)
            {
                case MonoConvTypeEnum.MonoConvType_Diffusion:
                    return "diffusion";
                case MonoConvTypeEnum.MonoConvType_Halftone:
                    return "halftone";
                case MonoConvTypeEnum.MonoConvType_Threshold:
                    return "threshold";
                
                case MonoConvTypeEnum.MonoConvType_TextMode:
                    return "text mode";
                case MonoConvTypeEnum.MonoConvType_Auto:
                    return "auto";
            }
            return "diffusion";
        }

        /// <summary>
        /// Accepts each word either all lowercase or in title case, such as "Text Mode". Other
        /// casings like "HALFTONE", and unknown text, give diffusion.
        /// </summary>
        public MonoConvTypeEnum StringToMonoChromeConv(string szVal)
        {
            MonoConvTypeEnum monoConvOpt = MonoConvTypeEnum.MonoConvType_Diffusion;
            if (szVal.CompareTo("diffusion") == 0 || szVal.CompareTo("Diffusion") == 0)
            {
                monoConvOpt = MonoConvTypeEnum.MonoConvType_Diffusion;
            }
            else if (szVal.CompareTo("halftone") == 0 || szVal.CompareTo("Halftone") == 0)
            {
                monoConvOpt = MonoConvTypeEnum.MonoConvType_Halftone;
            }
            else if (szVal.CompareTo("text mode") == 0 || szVal.CompareTo("Text Mode") == 0)
            {
                monoConvOpt = MonoConvTypeEnum.MonoConvType_TextMode;
            }
            else if (szVal.CompareTo("threshold") == 0 || szVal.CompareTo("Threshold") == 0)
            {
                monoConvOpt = MonoConvTypeEnum.MonoConvType_Threshold;
            }
            else if (szVal.CompareTo("auto") == 0 || szVal.CompareTo("Auto") == 0)
            {
                monoConvOpt = MonoConvTypeEnum.MonoConvType_Auto;
            }
            return monoConvOpt;
        }

        /// <summary>
        /// Writes the member names as plain words. StringToMonoGraphicsLocation matches them
        /// case-sensitively, so they round-trip.
        /// </summary>
        public string MonoGraphicsLocationToString(MonoGraphicsLocation monoGraphics)
        {
            switch (monoGraphics)
            {
                case MonoGraphicsLocation.DefinedAreas:
                    return "DefinedAreas";
                case MonoGraphicsLocation.UnDefinedAreas:
                    return "UnDefinedAreas";
                case MonoGraphicsLocation.FullCard:
                    return "FullCard";
            }
            return "FullCard";
        }

        /// <summary>
        /// Exact, case-sensitive match. Unknown text, such as "fullcard", gives FullCard.
        /// </summary>
        public MonoGraphicsLocation StringToMonoGraphicsLocation(string szVal)
        {
            MonoGraphicsLocation monoGraphics = MonoGraphicsLocation.FullCard;
            if (szVal.CompareTo("DefinedAreas") == 0)
            {
                monoGraphics = MonoGraphicsLocation.DefinedAreas;
            }
            else if (szVal.CompareTo("UnDefinedAreas") == 0)
            {
                monoGraphics = MonoGraphicsLocation.UnDefinedAreas;
            }
            else if (szVal.CompareTo("FullCard") == 0)
            {
                monoGraphics = MonoGraphicsLocation.FullCard;
            }
            return monoGraphics;
        }

        /// <summary>
        /// Writes the text and barcode settings with the same element names that ParseTextBarcode
        /// reads.
        /// </summary>
        private bool AddTextBarcode(XmlWriter Writer, ZMTextBarcode textBarcode)
        {
            CreateNodeWithAttribute(Writer, "MonoConversion", MonoChromeConvToString(textBarcode.MonoConversion), "Type", "string");
            CreateNodeWithAttribute(Writer, "Threshold", textBarcode.Threshold.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "Automatic", textBarcode.Automatic ? "yes" : "no", "Type", "string");
            return true;
        }

        /// <summary>
        /// MonoConversion text is passed without lower-casing, so StringToMonoChromeConv's two
        /// accepted casings apply. Threshold uses TryParse, so bad text gives 0.
        /// </summary>
        private bool ParseTextBarcode(ref ZMTextBarcode textBarcode, XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("MonoConversion");
            if (node != null) { textBarcode.MonoConversion = StringToMonoChromeConv(node.InnerText); node = null; } 

            node = xmlNode.SelectSingleNode("Threshold");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out textBarcode.Threshold); node = null; } 

            node = xmlNode.SelectSingleNode("Automatic");
            if (node != null) { textBarcode.Automatic = node.InnerText.ToLower().Equals("yes") ? true : false; node = null; } 

            return true;
        }

        /// <summary>
        /// Maps each offset to a title-case phrase, and any other value gives "Auto".
        /// </summary>
        public string HalfPanelOffsetToString(HalfPanelOffset halfPanelOffsetOpt)
        {
            switch (halfPanelOffsetOpt)
            {
                case HalfPanelOffset.AUTO_HALF:
                    return "Auto";
                case HalfPanelOffset.CUSTOM_HALF:
                    return "Custom";
                case HalfPanelOffset.LEFT_HALF:
                    return "Left Side";
                case HalfPanelOffset.RIGHT_HALF:
                    return "Right Side";
            }
            return "Auto";
        }

        /// <summary>
        /// Exact, case-sensitive match: "left side" falls through to AUTO_HALF. Unknown text also
        /// gives AUTO_HALF.
        /// </summary>
        public HalfPanelOffset StringToHalfPanelOffset(string szVal)
        {
            HalfPanelOffset halfPanelOffsetOpt = HalfPanelOffset.AUTO_HALF;
            if (szVal.CompareTo("Auto") == 0)
            {
                halfPanelOffsetOpt = HalfPanelOffset.AUTO_HALF;
            }
            else if (szVal.CompareTo("Custom") == 0)
            {
                halfPanelOffsetOpt = HalfPanelOffset.CUSTOM_HALF;
            }
            else if (szVal.CompareTo("Left Side") == 0)
            {
                halfPanelOffsetOpt = HalfPanelOffset.LEFT_HALF;
            }
            else if (szVal.CompareTo("Right Side") == 0)
            {
                halfPanelOffsetOpt = HalfPanelOffset.RIGHT_HALF;
            }
            return halfPanelOffsetOpt;
        }

        /// <summary>
        /// Writes one side's colour optimisation. The element names Y, M, C, Preheat, Brightness,
        /// Contrast and Sharpness match those ParseOptimization selects.
        /// </summary>
        private bool AddOptimizationElements(XmlWriter Writer, ZMColorOptimization optimize)
        {
            CreateNodeWithAttribute(Writer, "Y", optimize.IntensityY.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "M", optimize.IntensityM.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "C", optimize.IntensityC.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "Preheat", optimize.colorPreHeat.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "Brightness", optimize.brightness.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "Contrast", optimize.contrast.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Sharpness", SharpeningFilterToString(optimize.Sharpness), "Type", "string");
            return true;
        }

        /// <summary>
        /// Writes the offset as a title-case phrase plus two decimal ints, which ParseHalfPanel
        /// reads back.
        /// </summary>
        private bool AddHalfPanelElements(XmlWriter Writer, ZMHalfPanel halfPanel)
        {
            CreateNodeWithAttribute(Writer, "HalfPanelOffset", HalfPanelOffsetToString(halfPanel.HalfPanel_Offset), "Type", "string");
            CreateNodeWithAttribute(Writer, "OffsetValue", halfPanel.HalfPanelOffsetValue.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "ColorThreshold", halfPanel.ColorThreshold.ToString(), "Type", "int");
            return true;
        }

        /// <summary>
        /// Writes one laminate panel. The flags are "yes" or "no" for StringToBool to read back,
        /// the area goes inside an Area element, and the unit is written as a word.
        /// </summary>
        private bool AddLaminatePanelElements(XmlWriter Writer, LaminatePanel laminatePanel)
        {
            CreateNodeWithAttribute(Writer, "Enable", laminatePanel.Enable ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "EnableBitmap", laminatePanel.EnableBitmap ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Type", laminatePanel.Type.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "Rotate180", laminatePanel.Rotate180 ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Invert", laminatePanel.Invert ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Intensity", laminatePanel.Intensity.ToString(), "Type", "int");
            Writer.WriteStartElement("Area");
            CreateNodeWithAttribute(Writer, "Left", laminatePanel.Area.left.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Top", laminatePanel.Area.top.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Right", laminatePanel.Area.right.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Bottom", laminatePanel.Area.bottom.ToString(), "Type", "string");
            Writer.WriteEndElement();
            CreateNodeWithAttribute(Writer, "Unit", UnitToString(laminatePanel.Unit), "Type", "int");

            return true;
        }

        /// <summary>
        /// Writes the four pearlescent flags as "yes" or "no".
        /// </summary>
        private bool AddPearlscentPanelElements(XmlWriter Writer, Pearlscent PearlscentPanel)
        {
            CreateNodeWithAttribute(Writer, "Enable", PearlscentPanel.Enable ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "EnableBitmap", PearlscentPanel.EnableBitmap ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Rotate180", PearlscentPanel.Rotate180 ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Invert", PearlscentPanel.Invert ? "yes" : "no", "Type", "string");
            return true;
        }

        /// <summary>
        /// Writes one silver dye panel, including two number fields that ParseSilverDyePanel reads
        /// with INT.Parse.
        /// </summary>
        private bool AddSilverDyePanelElements(XmlWriter Writer, SilverDye SilverDyePanel)
        {
            CreateNodeWithAttribute(Writer, "Enable", SilverDyePanel.Enable ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "ImageExtraction", SilverDyePanel.ImageExtraction ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "EnableBitmap", SilverDyePanel.EnableBitmap ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Type", SilverDyePanel.Type.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "MonoConversion", SilverDyePanel.MonoConversion.ToString(), "Type", "int");
            CreateNodeWithAttribute(Writer, "Intensity", SilverDyePanel.Intensity.ToString(), "Type", "int");
            Writer.WriteStartElement("Area");
            CreateNodeWithAttribute(Writer, "Left", SilverDyePanel.Area.left.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Top", SilverDyePanel.Area.top.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Right", SilverDyePanel.Area.right.ToString(), "Type", "string");
            CreateNodeWithAttribute(Writer, "Bottom", SilverDyePanel.Area.bottom.ToString(), "Type", "string");
            Writer.WriteEndElement();
            CreateNodeWithAttribute(Writer, "Unit", UnitToString(SilverDyePanel.Unit), "Type", "int");
            CreateNodeWithAttribute(Writer, "Rotate180", SilverDyePanel.Rotate180 ? "yes" : "no", "Type", "string");
            CreateNodeWithAttribute(Writer, "Invert", SilverDyePanel.Invert ? "yes" : "no", "Type", "string");

            return true;
        }


        /// <summary>
        /// Y, M, C and Preheat use int.TryParse, and Brightness and Contrast use short.TryParse.
        /// Any bad or out-of-range text, such as 40000 for a short, stores 0 instead of failing the
        /// load.
        /// </summary>
        private bool ParseOptimization(ref ZMColorOptimization optimize, XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("Y");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out optimize.IntensityY); node = null; } 

            node = xmlNode.SelectSingleNode("M");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out optimize.IntensityM); node = null; } 

            node = xmlNode.SelectSingleNode("C");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out optimize.IntensityC); node = null; } 

            node = xmlNode.SelectSingleNode("Preheat");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out optimize.colorPreHeat); node = null; } 

            node = xmlNode.SelectSingleNode("Brightness");
            if (node != null) { short.TryParse(node.InnerText.ToLower(), out optimize.brightness); node = null; } 

            node = xmlNode.SelectSingleNode("Contrast");
            if (node != null) { short.TryParse(node.InnerText.ToLower(), out optimize.contrast); node = null; } 
            

            node = xmlNode.SelectSingleNode("Sharpness");
            // The raw text is passed, and StringToSharpeningFilter lower-cases it, so "High" gives
            // High.
            if (node != null) { optimize.Sharpness = StringToSharpeningFilter(node.InnerText); node = null; } 

            return true;
        }

        /// <summary>
        /// StringToHalfPanelOffset needs the exact title-case phrase. The two numbers use TryParse
        /// and become 0 when their text is bad.
        /// </summary>
        private bool ParseHalfPanel(ref ZMHalfPanel halfPanel, XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("HalfPanelOffset");
            if (node != null) { halfPanel.HalfPanel_Offset = StringToHalfPanelOffset(node.InnerText); node = null; } 

            node = xmlNode.SelectSingleNode("OffsetValue");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out halfPanel.HalfPanelOffsetValue); node = null; } 
            
            node = xmlNode.SelectSingleNode("ColorThreshold");
            if (node != null) { int.TryParse(node.InnerText.ToLower(), out halfPanel.ColorThreshold); node = null; } 
            return true;
        }

        /// <summary>
        /// Flags use StringToBool, so they need lowercase "yes". Type and Intensity use INT.Parse,
        /// which throws on bad text and ends ParseDevmodeXML with false. The area sides use
        /// TryParse and fall back to 0.
        /// </summary>
        private bool ParseLaminatePanel(ref LaminatePanel laminatePanel, XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("Enable");
            if (node != null) { laminatePanel.Enable = StringToBool(node.InnerText); node = null; } 

            node = xmlNode.SelectSingleNode("EnableBitmap");
            if (node != null) { laminatePanel.EnableBitmap = StringToBool(node.InnerText); node = null; } 

            node = xmlNode.SelectSingleNode("Type");
            if (node != null) { laminatePanel.Type = INT.Parse(node.InnerText); node = null; } 

            node = xmlNode.SelectSingleNode("Rotate180");
            if (node != null) { laminatePanel.Rotate180 = StringToBool(node.InnerText); node = null; } 

            node = xmlNode.SelectSingleNode("Invert");
            if (node != null) { laminatePanel.Invert = StringToBool(node.InnerText); node = null; } 

            node = xmlNode.SelectSingleNode("Intensity");
            if (node != null) { laminatePanel.Intensity = INT.Parse(node.InnerText); node = null; } 

            XmlNode AreaNode = xmlNode.SelectSingleNode("Area");
            if (AreaNode != null)
            {
                node = AreaNode.SelectSingleNode("Left");
                if (node != null) { float.TryParse(node.InnerText.ToLower(), out laminatePanel.Area.left); }
                node = AreaNode.SelectSingleNode("Top");
                if (node != null) { float.TryParse(node.InnerText.ToLower(), out laminatePanel.Area.top); }
                node = AreaNode.SelectSingleNode("Right");
                if (node != null) { float.TryParse(node.InnerText.ToLower(), out laminatePanel.Area.right); }
                node = AreaNode.SelectSingleNode("Bottom");
                if (node != null) { float.TryParse(node.InnerText.ToLower(), out laminatePanel.Area.bottom); }
            }

            node = xmlNode.SelectSingleNode("Unit");
            if (node != null) { laminatePanel.Unit = (byte)StringToUnit(node.InnerText.ToLower()); node = null; }

            return true;
        }
        
        /// <summary>
        /// Each of the four flags is true only when its text contains lowercase "yes", and missing
        /// elements leave their flags unchanged.
        /// </summary>
        private bool ParsePearlscentPanel(ref Pearlscent PearlPanel, XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("Enable");
            if (node != null) { PearlPanel.Enable = StringToBool(node.InnerText); node = null; }

            node = xmlNode.SelectSingleNode("EnableBitmap");
            if (node != null) { PearlPanel.EnableBitmap = StringToBool(node.InnerText); node = null; }

            node = xmlNode.SelectSingleNode("Rotate180");
            if (node != null) { PearlPanel.Rotate180 = StringToBool(node.InnerText); node = null; }

            node = xmlNode.SelectSingleNode("Invert");
            if (node != null) { PearlPanel.Invert = StringToBool(node.InnerText); node = null; }

            return true;
        }

        /// <summary>
        /// The same pattern as the laminate panel, with three INT.Parse fields that throw on bad
        /// text and TryParse area sides that fall back to 0.
        /// </summary>
        private bool ParseSilverDyePanel(ref SilverDye SilverDyePanel, XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("Enable");
            if (node != null) { SilverDyePanel.Enable = StringToBool(node.InnerText); node = null; }

            node = xmlNode.SelectSingleNode("ImageExtraction");
            if (node != null) { SilverDyePanel.ImageExtraction = StringToBool(node.InnerText); node = null; }

            node = xmlNode.SelectSingleNode("EnableBitmap");
            if (node != null) { SilverDyePanel.EnableBitmap = StringToBool(node.InnerText); node = null; }

            node = xmlNode.SelectSingleNode("Type");
            if (node != null) { SilverDyePanel.Type = INT.Parse(node.InnerText); node = null; }

            node = xmlNode.SelectSingleNode("MonoConversion");
            if (node != null) { SilverDyePanel.MonoConversion = INT.Parse(node.InnerText); node = null; }

            node = xmlNode.SelectSingleNode("Intensity");
            if (node != null) { SilverDyePanel.Intensity = INT.Parse(node.InnerText); node = null; }

            XmlNode AreaNode = xmlNode.SelectSingleNode("Area");
            if (AreaNode != null)
            {
                node = AreaNode.SelectSingleNode("Left");
                if (node != null) { float.TryParse(node.InnerText.ToLower(), out SilverDyePanel.Area.left); }
                node = AreaNode.SelectSingleNode("Top");
                if (node != null) { float.TryParse(node.InnerText.ToLower(), out SilverDyePanel.Area.top); }
                node = AreaNode.SelectSingleNode("Right");
                if (node != null) { float.TryParse(node.InnerText.ToLower(), out SilverDyePanel.Area.right); }
                node = AreaNode.SelectSingleNode("Bottom");
                if (node != null) { float.TryParse(node.InnerText.ToLower(), out SilverDyePanel.Area.bottom); }
            }

            node = xmlNode.SelectSingleNode("Unit");
            if (node != null) { SilverDyePanel.Unit = (byte)StringToUnit(node.InnerText.ToLower()); node = null; }

            node = xmlNode.SelectSingleNode("Rotate180");
            if (node != null) { SilverDyePanel.Rotate180 = StringToBool(node.InnerText); node = null; }

            node = xmlNode.SelectSingleNode("Invert");
            if (node != null) { SilverDyePanel.Invert = StringToBool(node.InnerText); node = null; }
            return true;
        }

        /// <summary>
        /// Normalises an area phrase to one fixed form, ignoring case. Null, empty and unknown text
        /// give "Full Card". Example: "UNDEFINED AREAS" gives "UnDefined Areas".
        /// </summary>
        public string AreasToString(string strLocation)
        {
            string strAreas = string.Empty;
            if (strLocation == null)
            {
                strLocation = "";
            }
            if (strLocation.ToLower().Equals("defined areas"))
            {
                strAreas = "Defined Areas";
            }
            else if (strLocation.ToLower().Equals("undefined areas"))
            {
                strAreas = "UnDefined Areas";
            }
            else
            {
                strAreas = "Full Card";
            }
            return strAreas;
        }


        /// <summary>
        /// Reads JgConfiguration.xml from the driver folder under the system directory and copies
        /// the known appSettings values into oXMLFields. It returns false only when the file cannot
        /// be opened or loaded. After that, any exception in the loop passes to the caller. Fields
        /// whose key is absent keep their prior values.
        /// </summary>
        public static bool ParseXML(ref XmlFields oXMLFields)
        {
            string FileName = "";
            FileName = System.Environment.SystemDirectory;
           
            // The folder depends on whether the operating system is 64-bit, not on the bitness of
            // the running process.
            if (System.Environment.Is64BitOperatingSystem)
            {
                FileName += "\\Spool\\Drivers\\X64\\3\\";
            }
            else
            {
                FileName += "\\Spool\\Drivers\\W32x86\\3\\";
            }
            FileName += "JgConfiguration.xml";

            XmlReader xmlReader = null;
            
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                // Both creating the reader and loading the document sit in the try, so a missing
                // file or malformed XML gives false.
                xmlReader = XmlReader.Create(FileName);
                xmlDocument.Load(xmlReader);
            }
            catch (Exception)
            {
                return false;
            }

            // Selects every add element under /configuration/appSettings. With a different root,
            // the list is empty and the method returns true with oXMLFields unchanged.
            XmlNodeList childNodes = xmlDocument.DocumentElement.SelectNodes("/configuration/appSettings/add");

            //Try Parsing Config - If good then get the values
            for (int i = 0; i < childNodes.Count; i++)
            {
                XmlNode Child = childNodes.Item(i);
                // Each add element must carry both key and value attributes. If one is missing,
                // the indexer returns null and .Value throws, and nothing here catches it.
                string Key = Child.Attributes["key"].Value;
                string tmpText = Child.Attributes["value"].Value;

                // Keys match exactly and case-sensitively, and unknown keys are skipped. A key
                // that appears twice keeps the value of its later element.
                switch (Key)
                {
                    case "Security":
                        oXMLFields.SecurityValue = tmpText;
                        break;
                    case "productmanuals":
                        oXMLFields.Productmanuals = tmpText;
                        break;
                    case "productsupport":
                        oXMLFields.Productsupport = tmpText;
                        break;
                    case "knowledgebase":
                        oXMLFields.Knowledgebase = tmpText;
                        break;
                    case "technicalsupport":
                        oXMLFields.Technicalsupport = tmpText;
                        break;
                    case "requestrepair":
                        oXMLFields.Requestrepair = tmpText;
                        break;
                    case "link1":
                        oXMLFields.Link1 = tmpText;
                        break;
                    case "link2":
                        oXMLFields.Link2 = tmpText;
                        break;
                    case "link3":
                        oXMLFields.Link3 = tmpText;
                        break;
                    case "link4":
                        oXMLFields.Link4 = tmpText;
                        break;
                    case "link5":
                        oXMLFields.Link5 = tmpText;
                        break;
                    case "link6":
                        oXMLFields.Link6 = tmpText;
                        break;
                    case "link7":
                        oXMLFields.Link7 = tmpText;
                        break;
                    case "link8":
                        oXMLFields.Link8 = tmpText;
                        break;
                    case "link9":
                        oXMLFields.Link9 = tmpText;
                        break;
                    case "link10":
                        oXMLFields.Link10 = tmpText;
                        break;
                }
            }
            xmlDocument = null;
            // The reader is closed here, after the loop has run without an exception.
            xmlReader.Close();

           return true;
        }

        #endregion

        #endregion
    }


}
