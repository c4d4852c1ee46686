/*
 * Declares plain value types that each group one set of print settings as public fields, with no
 * methods, defaults or range checks. XMLParser supplies RECTF, which is used for the area
 * rectangles. Copying one of these structs copies each field, but the Areas array and the path
 * strings are references that both copies share.
 */
using XMLParser;

namespace ImageQuality.Pages
{
    public struct AlignmentControls
    {
        public int XOffset;
        public int YOffset;
        public int ImageFill;
        public int ImageTrimMono;
        public int ImageTrimK;
        public int XOffsetMono;
        public int CardSpeedMono;
        /// <summary>
        /// The Y, M and C trims are doubles, unlike the integer trims above them.
        /// </summary>
        public double ImageTrimY;
        public double ImageTrimM;
        public double ImageTrimC;
    }

    public struct BlackExtractionControls
    {
        public bool ExtractBlackData;
        public bool PrintBlackWithComposite;
        public bool BlackText;
        public bool BlackBitmap;
        public bool BlackGraphics;
        public bool ColorBitmap;
        public int ThresholdR;
        public int ThresholdG;
        public int ThresholdB;
        public int LocationToExtract;
        /// <summary>
        /// AreaCount is stored apart from Areas, and nothing here keeps it equal to Areas.Length.
        /// </summary>
        public int AreaCount;
        /// <summary>
        /// In a default-constructed value this array is null.
        /// </summary>
        public RECTF[] Areas;
        /// <summary>
        /// AreaUnit is a byte here but an int in the L panel and overlay groups.
        /// </summary>
        public byte AreaUnit;
    }

    public struct BlackOptimizationControls
    {
        public int Intensity;
        public int PreHeat;
        public int Brightness;
        public int Contrast;
    }

    public struct ColorAdjustmentsControls
    {
        public int YIntensity;
        public int MIntensity;
        public int CIntensity;
        public int Brightness;
        public int Contrast;
        public int Preheat;
        public int Sharpness;
    }

    public struct HalfPanelControls
    {
        public int OffsetOption;
        public int OffsetValue;
        public int ColorThreshold;
    }

    public struct LPanelControls
    {
        public bool PrintLPanel;
        public bool BitmapOn;
        public string BitmapPath;
        public bool Rotate180;
        public bool Invert;
        public int Location;
        public int Intensity;
        public RECTF Area;
        public int AreaUnit;
    }

    public struct MonoConversionControls
    {
        public int MonoConversion;
        public int ThresHold;
        public int Optimization;
        public bool Auto;
    }

    /// <summary>
    /// Has the same fields, types and order as LPanelControls.
    /// </summary>
    public struct OverlayControls
    {
        public bool PrintOverlayPanel;
        public bool BitmapOn;
        public string BitmapPath;
        public bool Rotate180;
        public bool Invert;
        public int Location;
        public int Intensity;
        public RECTF Area;
        public int AreaUnit;
    }

    public struct PearlescentControls
    {
        public bool PrintPearlescentPanel;
        public bool BitmapOn;
        public string BitmapPath;
        public bool Rotate180;
        public bool Invert;
    }

    /// <summary>
    /// Shares its first five fields with PearlescentControls and adds FullCard and Intensity.
    /// </summary>
    public struct SilverControls
    {
        public bool PrintSilverPanel;
        public bool BitmapOn;
        public string BitmapPath;
        public bool Rotate180;
        public bool Invert;
        public bool FullCard;
        public int Intensity;
    }
}
