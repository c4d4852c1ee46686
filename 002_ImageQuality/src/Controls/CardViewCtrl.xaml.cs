/*
 * Draws the sample card for one side and orientation, lets the open page preview its settings on
 * it, and keeps the area rectangles the user draws on imageCanvas. CardPixels loads the picture
 * once into the cardPixels cache. Each Redraw copies the cache, runs the current preview action
 * over the copy and shows the result in imgCard. The preview setters and ShowPanel only build that
 * action; ShowPanel also puts the panel's area on the canvas. The mouse handlers add, move or
 * delete rectangles according to the checked tool, then raise the routed event that matches
 * SelectedPage so the page can read the new areas.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using XMLParser;

namespace ImageQuality.Controls
{
    /// <summary>
    /// Shows the sample card picture of one side with the panel strip of the ribbon, previews the
    /// settings of the page that is open, and lets the user add, move and delete area rectangles
    /// on imageCanvas. Canvas units times MainWindow.CardRatio are card pixels (300 dpi), the unit
    /// of the areas saved in the devmode file.
    /// </summary>
    public partial class CardViewCtrl : UserControl
    {
        /// <summary>Card size in pixels at 300 dpi, landscape.</summary>
        private const int CARD_WIDTH = 1012;
        /// <summary>
        /// Landscape height; for a portrait card CardPixels swaps the two sizes, giving 638 wide by
        /// 1012 high.
        /// </summary>
        private const int CARD_HEIGHT = 638;
        /// <summary>
        /// Always the first combo item, so index 0 means no picture; selecting it clears the stored
        /// file name.
        /// </summary>
        private const string BLANK_CARD = "Blank Card";

        /// <summary>
        /// The three events bubble, so any element above this control can handle them;
        /// RaiseAreaChanged and cmbUnits_SelectionChanged raise them.
        /// </summary>
        public static readonly RoutedEvent BlackExtractionChangedEvent = EventManager.RegisterRoutedEvent(
            "BlackExtractionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CardViewCtrl));
        public static readonly RoutedEvent SpecialityPanelChangedEvent = EventManager.RegisterRoutedEvent(
            "SpecialityPanelChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CardViewCtrl));
        public static readonly RoutedEvent UnitChangedEvent = EventManager.RegisterRoutedEvent(
            "UnitChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CardViewCtrl));

        /// <summary>An area was added, moved or deleted on the Black Extraction page.</summary>
        public event RoutedEventHandler BlackExtractionChanged
        {
            add { AddHandler(BlackExtractionChangedEvent, value); }
            remove { RemoveHandler(BlackExtractionChangedEvent, value); }
        }

        /// <summary>An area was added, moved or deleted on the Overlay, L Panel or Silver page.</summary>
        public event RoutedEventHandler SpecialityPanelChanged
        {
            add { AddHandler(SpecialityPanelChangedEvent, value); }
            remove { RemoveHandler(SpecialityPanelChangedEvent, value); }
        }

        /// <summary>The units combo changed.</summary>
        public event RoutedEventHandler UnitChanged
        {
            add { AddHandler(UnitChangedEvent, value); }
            remove { RemoveHandler(UnitChangedEvent, value); }
        }

        /// <summary>
        /// Chooses which settings entry CardImageFileName reads and writes.
        /// </summary>
        private bool bFrontCardView = true;
        /// <summary>
        /// Null until the Landscape setter runs; while null, the getter reads the devmode each
        /// time.
        /// </summary>
        private bool? bLandscape;
        private int nZoomPercentage = 100;
        /// <summary>
        /// Cached Bgra32 card, w*h*4 bytes, for the current side and orientation; null means
        /// CardPixels rebuilds it on its next call.
        /// </summary>
        private byte[] cardPixels;
        /// <summary>
        /// Applied to a copy of the card on every Redraw, with the pixel buffer, width and height;
        /// null shows the card unchanged.
        /// </summary>
        private Action<byte[], int, int> preview;
        /// <summary>
        /// Canvas point of the last button down; in move mode each MouseMove updates it so only the
        /// new offset is added.
        /// </summary>
        private Point startPoint;
        private bool bDragging;
        /// <summary>
        /// Set while FillCardImages rebuilds the combo, so cmbCardImage_SelectionChanged ignores
        /// the selection changes it causes.
        /// </summary>
        private bool bFillingImages;

        public string SelectedPage { get; set; }
        public RECTF SelectedArea { get; set; }
        public Brush RectFill { get; set; }
        public Brush RectStroke { get; set; }
        public Rectangle ClickedRectangle { get; set; }

        public CardViewCtrl()
        {
            InitializeComponent();
            SelectedPage = "";
            // Both brushes are blue at alpha 128, so the card shows through the areas;
            // RefreshDrawingArea reapplies them after a change.
            RectFill = new SolidColorBrush(Color.FromArgb(128, 0, 124, 176));
            RectStroke = new SolidColorBrush(Color.FromArgb(128, 0, 124, 176));
        }

        #region Properties

        /// <summary>Shows the front (true) or the back (false) sample card.</summary>
        public bool FrontCardView
        {
            get { return bFrontCardView; }
            set
            {
                bFrontCardView = value;
                // Clearing the cache makes the other side's picture load; setting the same value
                // reloads the picture, which the browse and combo handlers rely on.
                cardPixels = null;
                FillCardImages();
                Redraw();
            }
        }

        /// <summary>Until it is set, the devmode's orientation decides (portrait is 1).</summary>
        public bool Landscape
        {
            get
            {
                MainWindow main = Application.Current.MainWindow as MainWindow;
                // No stored value: dmOrientation 1 gives portrait, any other value gives
                // landscape, and with no MainWindow the card is landscape.
                return bLandscape ?? (main == null || main.m_Devmode.dm.dmOrientation != 1);
            }
            set
            {
                bLandscape = value;
                // The cache is cleared because width and height swap between orientations.
                cardPixels = null;
                Redraw();
            }
        }

        public int ZoomPercentage
        {
            get { return nZoomPercentage; }
            set
            {
                nZoomPercentage = value;
                // Only the layout transform changes: 150 gives a scale of 1.5 and the card pixels
                // stay as they are.
                CardZoom.ScaleX = value / 100.0;
                CardZoom.ScaleY = value / 100.0;
            }
        }

        public bool ShowAddRemoveAreaManager
        {
            get { return AreaManager.Visibility == Visibility.Visible; }
            set { AreaManager.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool EnableDisableAreaManager
        {
            get { return AreaManager.IsEnabled; }
            set
            {
                AreaManager.IsEnabled = value;
                // Disabling unchecks every tool, so the cursor goes back to the arrow.
                UpdateControls(null);
            }
        }

        /// <summary>The button that shows or hides the area manager.</summary>
        public bool ShowAddRemoveButton
        {
            get { return btnAddRemove.Visibility == Visibility.Visible; }
            set { btnAddRemove.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool ShowAddRemoveBrowseComboCtrl
        {
            get { return BrowseComboCtrl.Visibility == Visibility.Visible; }
            set { BrowseComboCtrl.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool EnableDisableBrowseComboCtrl
        {
            get { return BrowseComboCtrl.IsEnabled; }
            set { BrowseComboCtrl.IsEnabled = value; }
        }

        /// <summary>Index of the units combo: 0 inches, 1 mm (DevModeParser's UNIT_ codes).</summary>
        public int GetUnits
        {
            get { return cmbUnits.SelectedIndex; }
        }

        #endregion

        #region Preview setters

        public ZMColorOptimization SetColorOptimization
        {
            set
            {
                ZMColorOptimization settings = value;
                // The lambda reruns on each later Redraw, for example after a side change, with
                // the settings given here.
                Preview((pixels, w, h) => AdjustBrightnessContrast(pixels, settings.brightness, settings.contrast, false));
            }
        }

        public MonoOptions SetBlackOptimization
        {
            set
            {
                MonoOptions settings = value;
                // With mono true each pixel is turned gray before brightness and contrast are
                // applied.
                Preview((pixels, w, h) => AdjustBrightnessContrast(pixels, settings.brightness, settings.contrast, true));
            }
        }

        public MonoOptions SetTextBarcode
        {
            set
            {
                MonoOptions settings = value;
                Preview((pixels, w, h) =>
                {
                    for (int i = 0; i < pixels.Length; i += 4)
                    {
                        // Example with threshold 128: a gray of 100 turns black, while a gray of
                        // exactly 128 turns white because the test is strictly less than.
                        byte v = Gray(pixels, i) < settings.threshold ? (byte)0 : (byte)255;
                        pixels[i] = pixels[i + 1] = pixels[i + 2] = v;
                    }
                });
            }
        }

        /// <summary>The half without the color panel is shown in gray.</summary>
        public ZMHalfPanel SetHalfPanel
        {
            set
            {
                ZMHalfPanel settings = value;
                Preview((pixels, w, h) =>
                {
                    bool landscape = Landscape;
                    // The split runs along the width of a landscape card and along the height of a
                    // portrait one.
                    int length = landscape ? w : h;
                    int split = length / 2;
                    if (settings.HalfPanel_Offset == HalfPanelOffset.CUSTOM_HALF)
                        split = Math.Max(0, Math.Min(length, settings.HalfPanelOffsetValue));
                    bool colorRight = settings.HalfPanel_Offset == HalfPanelOffset.RIGHT_HALF;
                    for (int y = 0; y < h; y++)
                        for (int x = 0; x < w; x++)
                        {
                            int pos = landscape ? x : y;
                            // With the color on the right, pixels before the split turn gray;
                            // otherwise pixels at or after it turn gray.
                            if ((pos < split) == colorRight)
                            {
                                int i = (y * w + x) * 4;
                                pixels[i] = pixels[i + 1] = pixels[i + 2] = Gray(pixels, i);
                            }
                        }
                });
            }
        }

        public ZMOverlay SetOverlaySettings
        {
            set
            {
                ZMOverlay settings = value;
                // Overlay and laminate pass portraitRotated true, since their pages store portrait
                // areas turned; silver and pearlescent pass false.
                ShowPanel(settings.PrintOverlayPanel, settings.Location, settings.Area, settings.Intensity, true, Color.FromRgb(120, 200, 255));
            }
        }

        public LaminatePanel SetLaminateSettings
        {
            set
            {
                LaminatePanel settings = value;
                ShowPanel(settings.Enable, settings.Type, settings.Area, settings.Intensity, true, Color.FromRgb(255, 240, 150));
            }
        }

        public SilverDye SetSilverDyeSettings
        {
            set
            {
                SilverDye settings = value;
                ShowPanel(settings.Enable, settings.Type, settings.Area, settings.Intensity, false, Color.FromRgb(192, 192, 192));
            }
        }

        public Pearlscent SetPearlescentSettings
        {
            set
            {
                Pearlscent settings = value;
                // Location 0 tints the whole card at intensity 50, so the empty area is never
                // used.
                ShowPanel(settings.Enable, 0, new RECTF(), 50, false, Color.FromRgb(240, 230, 255));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the K panel of the card in card pixels (landscape): pixels darker than
        /// nearBlackLevel become black, within the areas (location 0), outside them (1) or over
        /// the whole card (2); all else stays white.
        /// </summary>
        public BitmapSource GetBlackExtractionBuffer(KPanel kPanel, int location)
        {
            int w, h;
            // The source is in the current orientation, while the buffer is always a 1012 by 638
            // landscape card.
            byte[] source = CardPixels(out w, out h);
            byte[] buffer = new byte[CARD_WIDTH * CARD_HEIGHT * 4];
            // Bounded by both areaCnt and the array length; a null Area gives no areas, so
            // location 0 finds no dark pixel and location 1 tests every pixel.
            int nAreas = kPanel.Area == null ? 0 : Math.Min(kPanel.areaCnt, kPanel.Area.Length);
            bool landscape = Landscape;
            for (int y = 0; y < CARD_HEIGHT; y++)
            {
                for (int x = 0; x < CARD_WIDTH; x++)
                {
                    bool inArea = false;
                    for (int n = 0; n < nAreas && !inArea; n++)
                        inArea = x >= kPanel.Area[n].left && x < kPanel.Area[n].right && y >= kPanel.Area[n].top && y < kPanel.Area[n].bottom;
                    // A portrait card is shown transposed, as the pages store its areas.
                    int i = (landscape ? (y * w + x) : (x * w + y)) * 4;
                    // Location 0 needs the pixel inside an area, location 1 outside all of them,
                    // location 2 anywhere. Bgra order puts red at i+2 and blue at i, and all three
                    // channels must be at or below nearBlackLevel.
                    bool dark = (location == 2 || (location == 0) == inArea)
                        && source[i + 2] <= kPanel.nearBlackLevel.rgbRed
                        && source[i + 1] <= kPanel.nearBlackLevel.rgbGreen
                        && source[i] <= kPanel.nearBlackLevel.rgbBlue;
                    // Example of the portrait mapping: landscape point x 1000, y 10 reads the
                    // source pixel in row 1000, column 10 of the 638-wide card.
                    int j = (y * CARD_WIDTH + x) * 4;
                    buffer[j] = buffer[j + 1] = buffer[j + 2] = dark ? (byte)0 : (byte)255;
                    buffer[j + 3] = 255;
                }
            }
            // At 96 dpi one pixel is one WPF unit; SetCardSize then scales the displayed card by
            // CardRatio.
            return BitmapSource.Create(CARD_WIDTH, CARD_HEIGHT, 96, 96, PixelFormats.Bgr32, null, buffer, CARD_WIDTH * 4);
        }

        /// <summary>Shows the card itself behind the extraction areas.</summary>
        public void SetPreviewForBlackExtraction(int location)
        {
            // Clears the preview and redraws, so the plain card shows under the areas.
            Preview(null);
        }

        /// <summary>Shows the given K panel (card pixels, landscape) in place of the card.</summary>
        public void DisplayImageForBlackExtraction(BitmapSource image)
        {
            if (image == null)
                return;
            if (Landscape)
            {
                // Shown without going through Redraw, so the next Redraw, such as a preview setter
                // or a side change, replaces it.
                SetCardSize(image.PixelWidth, image.PixelHeight);
                imgCard.Source = image;
                return;
            }
            // Converted to Bgra32 so each pixel is four bytes, then transposed: pixel (x, y) goes
            // to row x, column y, turning 1012 by 638 into 638 by 1012.
            FormatConvertedBitmap converted = new FormatConvertedBitmap(image, PixelFormats.Bgra32, null, 0);
            int w = converted.PixelWidth, h = converted.PixelHeight;
            byte[] pixels = new byte[w * h * 4];
            converted.CopyPixels(pixels, w * 4, 0);
            byte[] transposed = new byte[pixels.Length];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    Array.Copy(pixels, (y * w + x) * 4, transposed, (x * h + y) * 4, 4);
            SetCardSize(h, w);
            imgCard.Source = BitmapSource.Create(h, w, 96, 96, PixelFormats.Bgra32, null, transposed, h * 4);
        }

        /// <summary>Removes the drawn area rectangles.</summary>
        public void DeleteRectangleForSpecialityPanel()
        {
            imageCanvas.Children.Clear();
            ClickedRectangle = null;
            // Clears the selection along with the rectangles, so no rectangle stays selected.
            SelectedArea = new RECTF();
        }

        /// <summary>Unchecks the area tools while the manager is disabled and sets the cursor.</summary>
        public void UpdateControls(object sender)
        {
            // With the tools unchecked, a mouse down on the canvas reaches the final branch and
            // does nothing.
            if (!AreaManager.IsEnabled)
            {
                AddRectArea.IsChecked = false;
                MoveRectArea.IsChecked = false;
                DeleteRectArea.IsChecked = false;
            }
            if (AddRectArea.IsChecked == true)
                imageCanvas.Cursor = Cursors.Cross;
            else if (MoveRectArea.IsChecked == true)
                imageCanvas.Cursor = Cursors.SizeAll;
            else if (DeleteRectArea.IsChecked == true)
                imageCanvas.Cursor = Cursors.Hand;
            else
                imageCanvas.Cursor = Cursors.Arrow;
        }

        /// <summary>Gives the drawn rectangles the current RectFill and RectStroke.</summary>
        public void RefreshDrawingArea()
        {
            // OfType skips any canvas child that is not a Rectangle.
            foreach (Rectangle rect in imageCanvas.Children.OfType<Rectangle>())
            {
                rect.Fill = RectFill;
                rect.Stroke = RectStroke;
            }
        }

        #endregion

        #region Card picture

        /// <summary>
        /// The sample picture of the side shown (Settings FrontCardImageFileName or
        /// BackCardImageFileName), scaled to the card in its orientation, as Bgra32 pixels. A
        /// missing picture gives a white card.
        /// </summary>
        private byte[] CardPixels(out int w, out int h)
        {
            // The sizes are set before the cache check, so callers get them even when the cached
            // buffer is returned.
            w = Landscape ? CARD_WIDTH : CARD_HEIGHT;
            h = Landscape ? CARD_HEIGHT : CARD_WIDTH;
            if (cardPixels != null)
                return cardPixels;
            // The card starts white, so a missing or unreadable picture leaves a white card; the
            // result is cached either way and the file is not read again until the cache is
            // cleared.
            cardPixels = Enumerable.Repeat((byte)255, w * h * 4).ToArray();
            string file = CardImageFileName;
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                try
                {
                    BitmapImage picture = new BitmapImage();
                    picture.BeginInit();
                    // OnLoad reads the whole image at EndInit, so the file is not held open
                    // afterwards.
                    picture.CacheOption = BitmapCacheOption.OnLoad;
                    picture.UriSource = new Uri(file, UriKind.Absolute);
                    picture.EndInit();
                    // Stretched to exactly w by h without keeping the aspect ratio; a 2024 by 1276
                    // picture on a landscape card scales by 0.5 both ways.
                    BitmapSource scaled = new TransformedBitmap(picture,
                        new ScaleTransform((double)w / picture.PixelWidth, (double)h / picture.PixelHeight));
                    FormatConvertedBitmap converted = new FormatConvertedBitmap(scaled, PixelFormats.Bgra32, null, 0);
                    // Taking the minimum keeps the copy inside the buffer should the scaled size
                    // round past w or h; rows use a stride of w*4.
                    int cw = Math.Min(w, converted.PixelWidth), ch = Math.Min(h, converted.PixelHeight);
                    converted.CopyPixels(new Int32Rect(0, 0, cw, ch), cardPixels, w * 4, 0);
                }
                catch (Exception)
                {
                    // The error is only logged; the card stays as already filled.
                    App.OutputDebugString("ImageQuality - CardViewCtrl - card picture not readable: " + file);
                }
            }
            return cardPixels;
        }

        private string CardImageFileName
        {
            get
            {
                return bFrontCardView ? Properties.Settings.Default.FrontCardImageFileName : Properties.Settings.Default.BackCardImageFileName;
            }
            set
            {
                if (bFrontCardView)
                    Properties.Settings.Default.FrontCardImageFileName = value;
                else
                    Properties.Settings.Default.BackCardImageFileName = value;
                // Save persists the choice, so the picture is used again the next time the program
                // starts.
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>Lists the blank card and the side's picture in the combo.</summary>
        private void FillCardImages()
        {
            bFillingImages = true;
            cmbCardImage.Items.Clear();
            cmbCardImage.Items.Add(BLANK_CARD);
            if (!string.IsNullOrEmpty(CardImageFileName))
                cmbCardImage.Items.Add(CardImageFileName);
            // Selects the last entry: the picture when one is stored, otherwise the blank card.
            cmbCardImage.SelectedIndex = cmbCardImage.Items.Count - 1;
            bFillingImages = false;
        }

        /// <summary>Sets the preview to apply to the card (null: the card itself) and redraws.</summary>
        private void Preview(Action<byte[], int, int> newPreview)
        {
            preview = newPreview;
            Redraw();
        }

        private void Redraw()
        {
            int w, h;
            // The clone leaves the cache untouched, so effects never stack when the preview or the
            // settings change.
            byte[] pixels = (byte[])CardPixels(out w, out h).Clone();
            if (preview != null)
                preview(pixels, w, h);
            SetCardSize(w, h);
            imgCard.Source = BitmapSource.Create(w, h, 96, 96, PixelFormats.Bgra32, null, pixels, w * 4);
        }

        /// <summary>Sizes the picture and the canvas to the card in canvas units, and clears a page's gray.</summary>
        private void SetCardSize(int w, int h)
        {
            imageCanvas.Background = Brushes.Transparent;
            // Example with CardRatio 4: a landscape card is 1012/4 = 253 by 638/4 = 159.5 canvas
            // units.
            imgCard.Width = imageCanvas.Width = (double)w / CardRatio;
            imgCard.Height = imageCanvas.Height = (double)h / CardRatio;
        }

        /// <summary>Card pixels per canvas unit: MainWindow.CardRatio.</summary>
        private int CardRatio
        {
            get
            {
                MainWindow main = Application.Current.MainWindow as MainWindow;
                // Falls back to 4 when the main window is not a MainWindow.
                return main == null ? 4 : main.CardRatio;
            }
        }

        private static byte Gray(byte[] pixels, int i)
        {
            // Weights of 11, 59 and 30 percent for blue, green and red; white stays 255.
            return (byte)((pixels[i] * 11 + pixels[i + 1] * 59 + pixels[i + 2] * 30) / 100);
        }

        private static void AdjustBrightnessContrast(byte[] pixels, int brightness, int contrast, bool mono)
        {
            for (int i = 0; i < pixels.Length; i += 4)
            {
                if (mono)
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = Gray(pixels, i);
                for (int c = 0; c < 3; c++)
                {
                    // Example: value 200, contrast 20, brightness 10 gives 72*120/100 = 86, plus
                    // 138 = 224, clamped to 0..255; contrast -100 flattens every value to 128 plus
                    // brightness.
                    int v = (pixels[i + c] - 128) * (100 + contrast) / 100 + 128 + brightness;
                    pixels[i + c] = (byte)Math.Max(0, Math.Min(255, v));
                }
            }
        }

        /// <summary>
        /// Tints where a special panel prints: location 0 full card, 1 inside the area, 2 outside
        /// it, 3 the smart card contacts, 4 the magnetic stripe. For locations 1 and 2 the area is
        /// put on the canvas, where it can be moved or deleted.
        /// </summary>
        private void ShowPanel(bool enable, int location, RECTF area, int intensity, bool portraitRotated, Color tint)
        {
            int ratio = CardRatio;
            int w, h;
            // Called only for the card size, which also loads the cache.
            CardPixels(out w, out h);
            // In portrait the pages turn the area a quarter (overlay and L panel); turn it back.
            if (!Landscape && portraitRotated && (location == 1 || location == 2))
            {
                // Example on a 638-wide portrait card: left 100, top 50, right 300, bottom 150
                // becomes left 488, top 100, right 588, bottom 300.
                RECTF turned = new RECTF();
                turned.left = w - area.bottom;
                turned.top = area.left;
                turned.right = w - area.top;
                turned.bottom = area.right;
                area = turned;
            }
            // Location 0, and any location not handled below, covers the whole card.
            ImageRect region = new ImageRect { X = 0, Y = 0, Width = w, Height = h };
            if (location == 1 || location == 2)
                region = new ImageRect { X = (int)area.left, Y = (int)area.top, Width = (int)(area.right - area.left), Height = (int)(area.bottom - area.top) };
            else if (location == 3)
                region = Oriented(new ImageRect { X = 121, Y = 227, Width = 142, Height = 110 });
            else if (location == 4)
                region = Oriented(new ImageRect { X = 0, Y = 67, Width = CARD_WIDTH, Height = 114 });

            // Only an area with a size is drawn, in canvas units, replacing what is on the canvas;
            // an empty area leaves the canvas as it is.
            if ((location == 1 || location == 2) && region.Width > 0 && region.Height > 0)
            {
                imageCanvas.Children.Clear();
                AddRectangle(region.X / (double)ratio, region.Y / (double)ratio, region.Width / (double)ratio, region.Height / (double)ratio);
            }

            // Intensity is clamped to 10..100 and halved, so alpha runs from 0.05 to 0.5.
            // Intensity 60 gives 0.3, and a channel of 200 with a tint of 120 becomes 176.
            double alpha = Math.Max(10, Math.Min(100, intensity)) / 200.0;
            // A disabled panel sets a null preview, which shows the plain card.
            Preview(!enable ? (Action<byte[], int, int>)null : (pixels, pw, ph) =>
            {
                for (int y = 0; y < ph; y++)
                    for (int x = 0; x < pw; x++)
                    {
                        bool inside = x >= region.X && x < region.X + region.Width && y >= region.Y && y < region.Y + region.Height;
                        // Location 2 tints outside the region; every other location tints inside
                        // it.
                        if (inside == (location != 2))
                        {
                            int i = (y * pw + x) * 4;
                            pixels[i] = (byte)(pixels[i] * (1 - alpha) + tint.B * alpha);
                            pixels[i + 1] = (byte)(pixels[i + 1] * (1 - alpha) + tint.G * alpha);
                            pixels[i + 2] = (byte)(pixels[i + 2] * (1 - alpha) + tint.R * alpha);
                        }
                    }
            });
        }

        /// <summary>A region given on the landscape card, transposed for a portrait card.</summary>
        private ImageRect Oriented(ImageRect region)
        {
            // Swaps X with Y and width with height, the same mapping GetBlackExtractionBuffer
            // uses.
            return Landscape ? region : new ImageRect { X = region.Y, Y = region.X, Width = region.Height, Height = region.Width };
        }

        #endregion

        #region Area drawing

        private Rectangle AddRectangle(double left, double top, double width, double height)
        {
            // A new rectangle takes the current brushes; RefreshDrawingArea updates the ones
            // already drawn.
            Rectangle rect = new Rectangle { Width = width, Height = height, Fill = RectFill, Stroke = RectStroke };
            Canvas.SetLeft(rect, left);
            Canvas.SetTop(rect, top);
            imageCanvas.Children.Add(rect);
            return rect;
        }

        /// <summary>Tells the open page that its areas changed.</summary>
        private void RaiseAreaChanged()
        {
            // The page names must match exactly; on any other page nothing is raised.
            if (SelectedPage == "Black Extraction")
                RaiseEvent(new RoutedEventArgs(BlackExtractionChangedEvent, this));
            else if (SelectedPage == "Overlay Panel" || SelectedPage == "L Panel" || SelectedPage == "Silver Panel")
                RaiseEvent(new RoutedEventArgs(SpecialityPanelChangedEvent, this));
        }

        private void imageCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // In canvas units; divide by CardRatio's inverse, that is, multiply by it, to get card
            // pixels.
            startPoint = e.GetPosition(imageCanvas);
            Rectangle hit = e.OriginalSource as Rectangle;
            if (AddRectArea.IsChecked == true)
            {
                // The special panels have one area: a new one replaces the old.
                if (SelectedPage != "Black Extraction")
                    imageCanvas.Children.Clear();
                // Starts with no size; MouseMove grows it from the start point.
                ClickedRectangle = AddRectangle(startPoint.X, startPoint.Y, 0, 0);
            }
            else if (MoveRectArea.IsChecked == true && hit != null)
            {
                // In move mode a click on empty canvas has no hit, so it falls to the last branch
                // and starts no drag.
                ClickedRectangle = hit;
            }
            else if (DeleteRectArea.IsChecked == true && hit != null)
            {
                // A delete takes effect at once, with no drag and no mouse capture.
                imageCanvas.Children.Remove(hit);
                ClickedRectangle = null;
                RaiseAreaChanged();
                return;
            }
            else
            {
                return;
            }
            // Capture keeps move and up events coming to the canvas while the pointer is outside
            // it.
            bDragging = true;
            imageCanvas.CaptureMouse();
        }

        private void imageCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (!bDragging || ClickedRectangle == null)
                return;
            Point point = e.GetPosition(imageCanvas);
            // The point is clamped, so a drawn or moved area never leaves the card.
            point.X = Math.Max(0, Math.Min(imageCanvas.Width, point.X));
            point.Y = Math.Max(0, Math.Min(imageCanvas.Height, point.Y));
            if (AddRectArea.IsChecked == true)
            {
                // Min and Abs let the user drag in any direction from the start point.
                Canvas.SetLeft(ClickedRectangle, Math.Min(point.X, startPoint.X));
                Canvas.SetTop(ClickedRectangle, Math.Min(point.Y, startPoint.Y));
                ClickedRectangle.Width = Math.Abs(point.X - startPoint.X);
                ClickedRectangle.Height = Math.Abs(point.Y - startPoint.Y);
            }
            else
            {
                double left = Canvas.GetLeft(ClickedRectangle) + point.X - startPoint.X;
                double top = Canvas.GetTop(ClickedRectangle) + point.Y - startPoint.Y;
                // The rectangle is kept wholly on the canvas, so a move can stop at an edge while
                // the pointer goes on.
                Canvas.SetLeft(ClickedRectangle, Math.Max(0, Math.Min(imageCanvas.Width - ClickedRectangle.Width, left)));
                Canvas.SetTop(ClickedRectangle, Math.Max(0, Math.Min(imageCanvas.Height - ClickedRectangle.Height, top)));
                // Taking the clamped point as the new start means each move adds only the offset
                // since the last event.
                startPoint = point;
            }
        }

        private void imageCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!bDragging)
                return;
            bDragging = false;
            imageCanvas.ReleaseMouseCapture();
            // A click without a drag adds no area.
            if (AddRectArea.IsChecked == true && ClickedRectangle != null && (ClickedRectangle.Width < 2 || ClickedRectangle.Height < 2))
            {
                // Example: a rectangle under 2 canvas units wide or high, about 8 card pixels at
                // ratio 4, is removed without raising an event.
                imageCanvas.Children.Remove(ClickedRectangle);
                ClickedRectangle = null;
                return;
            }
            // Reached after a move, or after an add with a size, so the page reads the areas
            // again.
            RaiseAreaChanged();
        }

        #endregion

        #region Tool handlers

        private void AreaTool_Click(object sender, RoutedEventArgs e)
        {
            // One tool at a time.
            foreach (ToggleButton tool in new[] { AddRectArea, MoveRectArea, DeleteRectArea })
                if (tool != sender)
                    tool.IsChecked = false;
            // Updates the cursor to match the one tool left checked.
            UpdateControls(null);
        }

        private void btnAddRemove_Click(object sender, RoutedEventArgs e)
        {
            // Shows the area manager while the button is checked and hides it when unchecked.
            ShowAddRemoveAreaManager = btnAddRemove.IsChecked == true;
        }

        private void cmbUnits_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only raised once the control is loaded, so a selection set while loading reaches no
            // page.
            if (IsLoaded)
                RaiseEvent(new RoutedEventArgs(UnitChangedEvent, this));
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "Images (*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tif)|*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tif";
            if (dialog.ShowDialog() != true)
                return;
            // Storing the name and then setting FrontCardView to its own value clears the cache,
            // refills the combo and redraws with the new picture.
            CardImageFileName = dialog.FileName;
            FrontCardView = bFrontCardView;
        }

        private void cmbCardImage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a choice of the blank card acts here; the other entry is the picture already
            // stored.
            if (bFillingImages || cmbCardImage.SelectedIndex != 0)
                return;
            // Clearing the name and reloading the side leaves a white card.
            CardImageFileName = "";
            FrontCardView = bFrontCardView;
        }

        #endregion
    }
}
