/*
 * Hosts the print-quality adjustment window. The constructor loads the printer's saved device-mode
 * XML into m_Devmode. From its media type, print side and colors it derives a ribbon-combination
 * string and the side each adjustment applies to, then splits that string into front and back
 * card-view labels. ShowPage swaps the right-hand frame between page objects built once in the
 * constructor and configures the front and back card-view controls for each page, while card-view
 * events turn rectangles drawn on the front canvas into scaled areas in the current page's
 * settings. Close and Print first let the previously shown page confirm pending changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Runtime.InteropServices;
using ImageQuality.Controls;
using ImageQuality.Pages;
using ImageQuality.Communication;
using ImageQuality.Common;
using System.IO;
using System.Windows.Controls.Primitives;
using XMLParser;

namespace ImageQuality
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        
        #region Member Variables

        /// <summary>
        /// Page instances are created once in the constructor and reused by ShowPage on every
        /// navigation, so each page keeps its own state between visits instead of being rebuilt.
        /// </summary>
        public Pages.Information oInformation;
        public BlackExtraction oBlackExtraction;
        public Optimization oColorOptimization;
        public TextBarcode oTextBarcode;
        public BlackOptimization oBlackOptimization;
        public Overlay oOverlay;
        public LPanel oLPanel;
        public Pearlescent oPearlescent;
        public Silver oSilver;
        public Alignment oAlignment;
        public Pages.HelpAndSupport oHelpAndSupport;
        public HalfPanel oHalfPanel;
        public LookupTables oLookupTables;
        private const string FILENAME_FRONT_KEY = "FrontCardImageFileName";
        private const string FILENAME_BACK_KEY = "BackCardImageFileName";
        /// <summary>
        /// Device-mode settings parsed from the printer's XML file in the constructor. The media
        /// type, print side, front and back colors, orientation and the front and back K-panel
        /// settings are all read from here. If the file is missing it stays as freshly constructed.
        /// </summary>
        public TelvoTixDevMode m_Devmode;
        /// <summary>
        /// Remembers column 0's width when Splitter_DragCompleted collapses that column to zero
        /// star, so the next drag can put the same width back.
        /// </summary>
        private GridLength col2 = new GridLength();
        /// <summary>
        /// Holds label pairs such as "YMCKO Front / K Back". GetRibbonCombinationForCardView splits
        /// it on slashes and spaces into ribbon and side tokens, so each side has to contribute
        /// exactly two tokens. It stays empty when the constructor finds no settings file.
        /// </summary>
        public string RibbonCombination = "";
        /// <summary>
        /// These per-feature sides are set by InitRibbonCombination or
        /// InitRibbonCombinationFrontOnBack and start at 0. A media case that does not assign a
        /// field, for example LPanel, PearlescentPanel or SilverPanel outside their own ribbon
        /// types, leaves that field at its earlier value. KPanelPathInitialize reads
        /// BlackExtraction to choose which sides get a temporary K bitmap.
        /// </summary>
        public OptimizationSide ColorOptimization = 0;
        public OptimizationSide BlackExtraction = 0;
        public OptimizationSide KOptimization = 0;
        public OptimizationSide OverlayPanel = 0;
        public OptimizationSide LPanel =0;
        public OptimizationSide PearlescentPanel = 0;
        public OptimizationSide SilverPanel = 0;

        public string strBlackPanel = "", strBlackPanelExtraction = "", strOverlay1 = "", strOverlay2 = "";
        /// <summary>
        /// m_bOverlayPanel1 is set by ShowPage: true for the first overlay entry and false for the
        /// "Overlay Panel 2" entry. Both entries navigate to the same oOverlay page, so this flag
        /// is the only thing that tells them apart.
        /// </summary>
        public bool bColorAdjustments = false, m_bOverlayPanel1 = true;

        /// <summary>
        /// Multiplier from canvas coordinates to the coordinates stored in panel settings. A
        /// rectangle at canvas left 10 with width 30 becomes left 10 × 4 = 40 and right 40 + 30 × 4
        /// = 160.
        /// </summary>
        public int CardRatio = 4;

        /// <summary>
        /// Ribbon and side labels for the front and back card views.
        /// GetRibbonCombinationForCardView fills them from RibbonCombination, and the overlay,
        /// laminate, silver and pearlescent branches of ShowPage overwrite them with fixed labels.
        /// SetCardViewPage and ShowPage copy them into the card-view controls.
        /// </summary>
        public string strCardViewRibbonValueFront = "", strCardViewSideFront = "",
                        strCardViewSideBack = "", strCardViewRibbonValueBack = "";
        /// <summary>
        /// Name of the page ShowPage last displayed. Close and Print pass it to
        /// ShowMessage_NotifyForPropertyChanges so that page can confirm pending changes. The
        /// initial empty string matches no page, so closing before any navigation is never blocked.
        /// </summary>
        public string m_strPrevPage = "";
        /// <summary>
        /// Filled by GetHelpLink from the printer model string; it stays empty when the model is
        /// missing or matches none of the checked tags.
        /// </summary>
        public string m_HelpFileLink = string.Empty;

        #endregion


        #region Constructor

        /// <summary>
        /// Builds the window, creates the pages, shows Information, then loads the saved device
        /// mode and derives the ribbon combination. The order matters:
        /// GetRibbonCombinationForCardView needs RibbonCombination, which in turn needs m_Devmode
        /// to have been parsed first.
        /// </summary>
        public MainWindow()
        {
            App.OutputDebugString("ImageQuality - MainWindow - Constructor -Enter");
            App.OutputDebugString("ImageQuality - MainWindow - Constructor -Enter");
            
            // A failure in InitializeComponent is only reported in a message box titled with the
            // printer name. Construction then carries on past the catch and goes on to use the
            // named XAML elements.
            try
            {
                App.OutputDebugString("ImageQuality - MainWindow - InitializeComponenet -Enter");
                InitializeComponent();
                App.OutputDebugString("ImageQuality - MainWindow - InitializeComponenet -Exit");
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show(Ex.Message, (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Caps the window at the primary screen's maximized area, with the height 15 units
            // less.
            this.MaxHeight = (System.Windows.SystemParameters.MaximizedPrimaryScreenHeight) - 15;
            this.MaxWidth = System.Windows.SystemParameters.MaximizedPrimaryScreenWidth;
            
            // Queries the printer model and sets m_HelpFileLink before any page object is created.
            GetHelpLink();
            // create object of all pages
            oInformation = new Pages.Information();
            oBlackExtraction = new BlackExtraction();
            oColorOptimization = new Optimization();
            oTextBarcode = new TextBarcode();
            oOverlay = new Overlay();
            oLPanel = new LPanel();
            oPearlescent = new Pearlescent();
            oSilver = new Silver();
            oAlignment = new Alignment();
            oHelpAndSupport = new Pages.HelpAndSupport();

            // These three pages are built together with the others here and are only shown later
            // through ShowPage.
            oBlackOptimization = new BlackOptimization();
            oHalfPanel = new HalfPanel();
            oLookupTables = new LookupTables();


            // Set information as default menu
            RightFrame.NavigationService.Navigate(oInformation);
            // Hides the frame's built-in navigation chrome; pages are switched from code through
            // ShowPage and Window_Loaded.
            RightFrame.NavigationUIVisibility = NavigationUIVisibility.Hidden;

            //Setting Default Value
            CardCtrlViewFront.ShowAddRemoveAreaManager = false;
            // Both card views start without the area manager and the add/remove button; ShowPage
            // turns these on per page.
            CardCtrlViewBack.ShowAddRemoveAreaManager = false;
            CardCtrlViewFront.ShowAddRemoveButton = false;
            CardCtrlViewBack.ShowAddRemoveButton = false;
            
            // Starts with an empty device mode that the parser fills by reference; when the file
            // is absent it is never filled.
            m_Devmode = new TelvoTixDevMode();
            DevModeParser parser = new DevModeParser();
            // The path is built from ALLUSERSPROFILE, a fixed driver Config folder and the
            // printer's full name, serial number and IP address joined by underscores, ending in
            // .xml. btnPrint_Click builds the identical path and hands it to the print call, so
            // the two must stay in step.
            string devmodepath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (System.Windows.Application.Current as App).PrinterFullname + "_" + (System.Windows.Application.Current as App).PrinterSerialNo + "_" + (System.Windows.Application.Current as App).PrinterIPAddress + ".xml";
            App.OutputDebugString(devmodepath);
            if (File.Exists(devmodepath))
            {
                App.OutputDebugString("ImageQuality - MainWindow - File path exist");
                // Reads the whole XML into one string and closes the reader before parsing starts.
                StreamReader scmm = new StreamReader(devmodepath);
                string str1 = scmm.ReadToEnd();
                scmm.Close();
                // ParseDevmodeXML fills m_Devmode through its ref parameter; the string is also
                // passed by ref.
                parser.ParseDevmodeXML(ref str1, ref m_Devmode);

                // printFrontOnBackSide selects the mirrored table, whose combination strings name
                // the back side first. The colors are passed in swapped order, and
                // InitRibbonCombinationFrontOnBack swaps them again, so inside it frontcolor
                // equals m_Devmode.frontColor.
                if (!m_Devmode.printFrontOnBackSide)
                {
                    InitRibbonCombination((MediaType)m_Devmode.dm.dmMediaType, m_Devmode.printSide);
                }
                else
                {
                    InitRibbonCombinationFrontOnBack((MediaType)m_Devmode.dm.dmMediaType, m_Devmode.printSide, m_Devmode.backColor, m_Devmode.frontColor);
                }
            }
            else
            {
                // With no settings file the constructor returns here. RibbonCombination and the
                // four card-view labels stay empty, and the title text is never set.
                App.OutputDebugString("ImageQuality - MainWindow - File not found");
                return;
            }

            App.OutputDebugString("ImageQuality - MainWindow - before GetRibbonCombinationForCardView");
            // Splits the combination into the four card-view label fields before any page or
            // SetCardViewPage reads them.
            GetRibbonCombinationForCardView(RibbonCombination);
           
            // The title joins the printer name and a resource string with a spaced dash.
            TxtTitle.Text = (System.Windows.Application.Current as App).PrinterName + " - " + Properties.Resources.IDS_PRINTQUALITY_ADJUSTMENTS;
            App.OutputDebugString("ImageQuality - MainWindow - Constructor -Exit");
        }

        #endregion


        /// <summary>
        /// Asks the printer for its ID XML through a native call into a text buffer, parses the
        /// model out of it and picks a help link by substring match. The checks run in order and
        /// the first match returns. A null model or no match leaves m_HelpFileLink as it was.
        /// </summary>
        public void GetHelpLink()
        {
            string response2 = "";
            // The capacity 70240 is also passed to GetXML as the buffer size below; changing one
            // without the other makes them disagree.
            StringBuilder printerInformation = new StringBuilder(70240);


            PrinterIDInfo printerIDInfo = new PrinterIDInfo();


            SetPrinterID parser = new SetPrinterID();  


            // The printer is addressed by the App's PrinterName; the reply text is read back from
            // the builder right after.
            JaguarInvoke.GetXML((System.Windows.Application.Current as App).PrinterName, "Get Printer ID", printerInformation, 70240);
            response2 = printerInformation.ToString();



            // Fills printerIDInfo by reference; model may stay null, which every check below
            // guards against.
            parser.GetPrinterIDInformation(response2, ref printerIDInfo);



            // Each check first requires a non-null model. Contains matches anywhere in the string,
            // so any model name that includes the tag selects that link.
            if ((printerIDInfo.model != null) && (printerIDInfo.model).Contains("ZC300"))
            {
                m_HelpFileLink = "www.vendor.example/zc300-info";
                return;
            }

            if ((printerIDInfo.model != null) && (printerIDInfo.model).Contains("ZC100"))
            {
                m_HelpFileLink = "www.vendor.example/zc100-info";
                return;
            }
            if ((printerIDInfo.model != null) && (printerIDInfo.model).Contains("ZC150"))
            {
                m_HelpFileLink = "www.vendor.example/zc150-info";
                return;
            }
            if ((printerIDInfo.model != null) && (printerIDInfo.model).Contains("ZC350"))
            {
                m_HelpFileLink = "www.vendor.example/zc350-info";
                return;
            }

        }

        #region Event Handlers


        /// <summary>
        /// Event handler for Black Extraction Tab
        /// Update the Preview image 
        /// Enable Apply button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CardViewControl_BlackExtractionEventHandlerMethod(object sender, RoutedEventArgs e)
        {
            // Turns every rectangle drawn on the front canvas into a scaled RECTF area for the
            // front or back K-panel settings, chosen by the Black Extraction page's tab (0 is
            // front). It then regenerates the extraction preview with the front control and shows
            // the resulting image in the back control before refreshing the Apply button.
            App.OutputDebugString("ImageQuality - MainWindow - CardViewControl_BlackExtractionEventHandlerMethod -Enter");
            // Getting the Black Setting Area From Main Window
            Canvas _imageCanvas = CardCtrlViewFront.imageCanvas;

            // Only Rectangle children are converted. OfType is evaluated lazily, so it reflects
            // the canvas contents at the moment the loop runs.
            IEnumerable<Rectangle> pRect = _imageCanvas.Children.OfType<Rectangle>();
            // Tab 0 writes the front settings and front extraction location; any other tab index
            // writes the back ones.
            if (oBlackExtraction.nSelectedTabIndex == 0)
            {

                // The array and areaCnt below are both sized by all canvas children, while entries
                // are filled only for Rectangle children. The two counts agree when the canvas
                // holds only rectangles.
                oBlackExtraction.pKPanelSettingsF.Area = new RECTF[_imageCanvas.Children.Count];
                int Count = 0;
                foreach (Rectangle rect in pRect)
                {
                    // When dmOrientation is 1, X and Y are swapped: left comes from the canvas top
                    // and width from the rectangle's height. A rectangle at top 5, left 10, width
                    // 30, height 20 with CardRatio 4 gives left 20, top 40, right 20 + 80 = 100
                    // and bottom 40 + 120 = 160.
                    if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1) //Portrait
                    {
                        oBlackExtraction.pKPanelSettingsF.Area[Count].left = (float)Canvas.GetTop(rect) * CardRatio;
                        oBlackExtraction.pKPanelSettingsF.Area[Count].top = (float)Canvas.GetLeft(rect) * CardRatio;
                        oBlackExtraction.pKPanelSettingsF.Area[Count].right = (float)(oBlackExtraction.pKPanelSettingsF.Area[Count].left + rect.Height * CardRatio);
                        oBlackExtraction.pKPanelSettingsF.Area[Count].bottom = (float)(oBlackExtraction.pKPanelSettingsF.Area[Count].top + rect.Width * CardRatio);

                    }
                    else //Landcape
                    {
                        // Any other orientation keeps the axes. The same rectangle gives left 40,
                        // top 20, right 40 + 120 = 160 and bottom 20 + 80 = 100.
                        oBlackExtraction.pKPanelSettingsF.Area[Count].left = (float)Canvas.GetLeft(rect) * CardRatio;
                        oBlackExtraction.pKPanelSettingsF.Area[Count].top = (float)Canvas.GetTop(rect) * CardRatio;
                        oBlackExtraction.pKPanelSettingsF.Area[Count].right = (float)(oBlackExtraction.pKPanelSettingsF.Area[Count].left + rect.Width * CardRatio);
                        oBlackExtraction.pKPanelSettingsF.Area[Count].bottom = (float)(oBlackExtraction.pKPanelSettingsF.Area[Count].top + rect.Height * CardRatio);

                    }
                    Count++;
                }
                // areaCnt tells the settings consumer how many entries of Area to read.
                oBlackExtraction.pKPanelSettingsF.areaCnt = _imageCanvas.Children.Count;

                // Set the Format
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetPreviewForBlackExtraction(oBlackExtraction.nSelectedExtractLocationF);
                // Getting the Black Extraction Image Buffer
                BitmapSource srcBitmapImage = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetBlackExtractionBuffer(oBlackExtraction.pKPanelSettingsF, oBlackExtraction.nSelectedExtractLocationF);
                //Setting Both Front and Back Images in Card View Control
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewBack.DisplayImageForBlackExtraction(srcBitmapImage);
                // Apply state is refreshed last, after both the settings array and the preview
                // reflect the new areas.
                oBlackExtraction.UpdateApplyBtnStatusFront();

            }
            else
            {

                // Same conversion as the front tab, stored in the back K-panel settings and using
                // the back extraction location for the preview.
                oBlackExtraction.pKPanelSettingsB.Area = new RECTF[_imageCanvas.Children.Count];
                int Count = 0;
                foreach (Rectangle rect in pRect)
                {
                    if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1) //Portrait
                    {
                        oBlackExtraction.pKPanelSettingsB.Area[Count].left = (float)Canvas.GetTop(rect) * CardRatio;
                        oBlackExtraction.pKPanelSettingsB.Area[Count].top = (float)Canvas.GetLeft(rect) * CardRatio;
                        oBlackExtraction.pKPanelSettingsB.Area[Count].right = (float)(oBlackExtraction.pKPanelSettingsB.Area[Count].left + rect.Height * CardRatio);
                        oBlackExtraction.pKPanelSettingsB.Area[Count].bottom = (float)(oBlackExtraction.pKPanelSettingsB.Area[Count].top + rect.Width * CardRatio);

                    }
                    else //Landcape
                    {
                        oBlackExtraction.pKPanelSettingsB.Area[Count].left = (float)Canvas.GetLeft(rect) * CardRatio;
                        oBlackExtraction.pKPanelSettingsB.Area[Count].top = (float)Canvas.GetTop(rect) * CardRatio;
                        oBlackExtraction.pKPanelSettingsB.Area[Count].right = (float)(oBlackExtraction.pKPanelSettingsB.Area[Count].left + rect.Width * CardRatio);
                        oBlackExtraction.pKPanelSettingsB.Area[Count].bottom = (float)(oBlackExtraction.pKPanelSettingsB.Area[Count].top + rect.Height * CardRatio);

                    }
                    Count++;
                }
                oBlackExtraction.pKPanelSettingsB.areaCnt = _imageCanvas.Children.Count;

                // Set the Format
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetPreviewForBlackExtraction(oBlackExtraction.nSelectedExtractLocationB);
                // Getting the Black Extraction Image Buffer
                BitmapSource srcBitmapImage = (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.GetBlackExtractionBuffer(oBlackExtraction.pKPanelSettingsB, oBlackExtraction.nSelectedExtractLocationB);
                //Setting Both Front and Back Images in Card View Control
                (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewBack.DisplayImageForBlackExtraction(srcBitmapImage);
              // Apply state for the back tab is refreshed after the back settings and preview are
              // updated.
              oBlackExtraction.UpdateApplyBtnStatusBack();
            }
            // The front canvas is not cleared here, so the drawn rectangles stay visible for
            // further edits.
            App.OutputDebugString("ImageQuality - MainWindow - CardViewControl_BlackExtractionEventHandlerMethod -Exit");

        }


        /// <summary>
        /// Event handler for overlay and Laminate Tab
        /// Update the Preview image 
        /// Enable Apply button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CardViewControl_SpecialityPanelEventHandlerMethod(object sender, RoutedEventArgs e)
        {
            // Holds the selection in scaled coordinates. It stays at its default values when the
            // canvas holds no rectangle.
            RECTF rcSelection = new RECTF();

            // Getting the Speciality Panel
            Canvas _imageCanvas = CardCtrlViewFront.imageCanvas;

            // get the rectangle area picked in the previous page
            IEnumerable<Rectangle> pRect = _imageCanvas.Children.OfType<Rectangle>();
            // Each rectangle overwrites rcSelection, so with several rectangles the last one
            // enumerated wins. Unlike the black-extraction handler, this conversion never swaps
            // axes; rotation happens below only for certain locations.
            foreach (Rectangle rect in pRect)
            {
                rcSelection.left = (float)Canvas.GetLeft(rect) * CardRatio;
                rcSelection.top = (float)Canvas.GetTop(rect) * CardRatio;
                rcSelection.right = (float)(rcSelection.left + rect.Width * CardRatio);
                rcSelection.bottom = (float)(rcSelection.top + rect.Height * CardRatio);
            }
            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = rcSelection;


            // Dispatches on the page name held by the front view. A page not listed here only
            // receives SelectedArea and then has its canvas cleared at the end.
            if (CardCtrlViewFront.SelectedPage == Properties.Resources.IDS_STR_OVERLAY)
            {
                // Tab index 0 updates the first front overlay settings; any other index updates
                // the first back overlay settings.
                if (oOverlay.nSelectedTabIndex == 0)
                {
                    //Update the Overlay settings
                    oOverlay.pOverlayF1.Area = rcSelection;

                    // Location values 1 and 2 refresh the Apply state and return early, which
                    // skips the canvas clear at the end and leaves the drawn rectangle in place.
                    // Any other location hands the whole overlay settings to the preview and falls
                    // through to the clear.
                    if (oOverlay.pOverlayF1.Location == 1 || oOverlay.pOverlayF1.Location == 2)  // Central Rectangle for direct Label Printer   
                    {
                        // When dmOrientation is 1 the stored area is rotated: left and right take
                        // the selection's top and bottom, while top and bottom are measured back
                        // from the scaled canvas width. With ActualWidth 100 and CardRatio 4, a
                        // selection right of 160 gives top 400 − 160 = 240.
                        if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)  //Rotate the Rectangle
                        {
                            oOverlay.pOverlayF1.Area.left = rcSelection.top;
                            oOverlay.pOverlayF1.Area.top = (float)(_imageCanvas.ActualWidth * CardRatio - rcSelection.right);
                            oOverlay.pOverlayF1.Area.right = rcSelection.bottom;
                            oOverlay.pOverlayF1.Area.bottom = (float)(_imageCanvas.ActualWidth * CardRatio - rcSelection.left);
                            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = oOverlay.pOverlayF1.Area;
                        }
                        oOverlay.UpdateApplyBtnStatusFront();
                        return;
                    }
                    else   
                    {
                        // Update the SelectedRectangle in the preview
                        (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetOverlaySettings = oOverlay.pOverlayF1;
                    }
                }
                else
                {
                    // The back overlay follows the same rule as the front: locations 1 and 2 may
                    // rotate and return, while others go to the preview.
                    oOverlay.pOverlayB1.Area = rcSelection;

                    if (oOverlay.pOverlayB1.Location == 1 || oOverlay.pOverlayB1.Location == 2)  // Central Rectangle for direct Label Printer   
                    {
                        // The rotation uses the same formulas as the front tab, measured against
                        // the same front canvas width.
                        if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)  //Rotate the Rectangle
                        {
                            oOverlay.pOverlayB1.Area.left = rcSelection.top;
                            oOverlay.pOverlayB1.Area.top = (float)(_imageCanvas.ActualWidth * CardRatio - rcSelection.right);
                            oOverlay.pOverlayB1.Area.right = rcSelection.bottom;
                            oOverlay.pOverlayB1.Area.bottom = (float)(_imageCanvas.ActualWidth * CardRatio - rcSelection.left);
                            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = oOverlay.pOverlayB1.Area;
                        }
                        oOverlay.UpdateApplyBtnStatusBack();
                        return;
                    }
                    else  
                    {
                         (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetOverlaySettings = oOverlay.pOverlayB1;
                    }
                   
                }
            }
            else if (CardCtrlViewFront.SelectedPage == Properties.Resources.IDS_STR_LPANEL)
            {
                // Laminate settings follow the overlay rules, keyed on Type instead of Location,
                // with tab 0 for front and any other index for back.
                if (oLPanel.nSelectedTabIndex == 0)
                {
                    oLPanel.pLaminateF1.Area = rcSelection;

                    // Types 1 and 2 keep the rectangle and return after the Apply refresh; other
                    // types push the laminate settings to the preview and clear the canvas.
                    if (oLPanel.pLaminateF1.Type == 1 || oLPanel.pLaminateF1.Type == 2)  // Central Rectangle for direct Label Printer   
                    {
                        if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)  //Rotate the Rectangle
                        {
                            oLPanel.pLaminateF1.Area.left = rcSelection.top;
                            oLPanel.pLaminateF1.Area.top = (float)(_imageCanvas.ActualWidth * CardRatio - rcSelection.right);
                            oLPanel.pLaminateF1.Area.right = rcSelection.bottom;
                            oLPanel.pLaminateF1.Area.bottom = (float)(_imageCanvas.ActualWidth * CardRatio - rcSelection.left);
                            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = oLPanel.pLaminateF1.Area;
                        }
                        oLPanel.UpdateApplyBtnStatusFront();
                        return;
                    }
                    else 
                    {
                        (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetLaminateSettings = oLPanel.pLaminateF1;
                    }
                   
                }
                else
                {
                    // The back laminate settings get the same treatment as the front, including
                    // the rotation when dmOrientation is 1.
                    oLPanel.pLaminateB1.Area = rcSelection;

                    if (oLPanel.pLaminateB1.Type == 1 || oLPanel.pLaminateB1.Type == 2)  // Central Rectangle for direct Label Printer   
                    {
                        if ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmOrientation == 1)  //Rotate the Rectangle
                        {
                            oLPanel.pLaminateB1.Area.left = rcSelection.top;
                            oLPanel.pLaminateB1.Area.top = (float)(_imageCanvas.ActualWidth * CardRatio - rcSelection.right);
                            oLPanel.pLaminateB1.Area.right = rcSelection.bottom;
                            oLPanel.pLaminateB1.Area.bottom = (float)(_imageCanvas.ActualWidth * CardRatio - rcSelection.left);
                            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SelectedArea = oLPanel.pLaminateB1.Area;
                        }
                        oLPanel.UpdateApplyBtnStatusBack();
                        return;
                    }
                    else  
                    {
                        (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetLaminateSettings = oLPanel.pLaminateB1;
                    }
                   
                }
            }
            else if (CardCtrlViewFront.SelectedPage == Properties.Resources.IDS_STR_SILVER)
            {
                // Silver uses the same early return for Type 1 or 2 but never rotates the area,
                // whatever the orientation.
                if (oSilver.nSelectedTabIndex == 0)
                {
                    //Update the Silver setting
                    oSilver.pSilverDyeF.Area = rcSelection;
                
                    // The Apply refresh is the only action for these types; the canvas keeps its
                    // rectangle.
                    if (oSilver.pSilverDyeF.Type == 1 || oSilver.pSilverDyeF.Type == 2)  // Central Rectangle for direct Label Printer   
                    {   
                        oSilver.UpdateApplyBtnStatusFront();     
                        return;
                    }
                    else 
                    {
                        // Update the SelectedRectangle in the preview
                        (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetSilverDyeSettings = oSilver.pSilverDyeF;
                    }
                }
                else
                {
                    // The back silver settings take the same unrotated selection.
                    oSilver.pSilverDyeB.Area = rcSelection;

                    if (oSilver.pSilverDyeB.Type == 1 || oSilver.pSilverDyeB.Type == 2)  // Central Rectangle for direct Label Printer   
                    {  
                        oSilver.UpdateApplyBtnStatusBack(); 
                        return;
                    }
                    else  
                    {
                        (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.SetSilverDyeSettings = oSilver.pSilverDyeB;
                    }
                }
            }

            (System.Windows.Application.Current.MainWindow as MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
        }


        /// <summary>
        /// Re-evaluates the Apply button state for the active tab of the page named by the front
        /// view. Page names other than the four listed are ignored.
        /// </summary>
        private void CardViewControl_UnitChangeMethod(object sender, RoutedEventArgs e)
        {

            if (CardCtrlViewFront.SelectedPage == Properties.Resources.IDS_STR_OVERLAY)
            {
                if (oOverlay.nSelectedTabIndex == 0)
                {
                    oOverlay.UpdateApplyBtnStatusFront();
                }
                else
                {
                    oOverlay.UpdateApplyBtnStatusBack();
                }
            }
            else if (CardCtrlViewFront.SelectedPage == Properties.Resources.IDS_STR_LPANEL)
            {
                if (oLPanel.nSelectedTabIndex == 0)
                {
                    oLPanel.UpdateApplyBtnStatusFront();
                }
                else
                {
                    oLPanel.UpdateApplyBtnStatusBack();
                }
            }
            else if (CardCtrlViewFront.SelectedPage == Properties.Resources.IDS_STR_SILVER)
            {
                if (oSilver.nSelectedTabIndex == 0)
                {
                    oSilver.UpdateApplyBtnStatusFront();
                }
                else
                {
                    oSilver.UpdateApplyBtnStatusBack(); 
                }
            }
            else if (CardCtrlViewFront.SelectedPage == Properties.Resources.IDS_STR_BLACKEXTRACTION)
            {
                if (oBlackExtraction.nSelectedTabIndex == 0)
                {
                    oBlackExtraction.UpdateApplyBtnStatusFront();
                }
                else
                {
                    oBlackExtraction.UpdateApplyBtnStatusBack();
                }
            }
        }


        #endregion

        #region Setting Card View
        /// <summary>
        /// Used to set the Preview image in card view
        /// </summary>
        /// <param name="strRibbonCombinaion"></param>
        private void GetRibbonCombinationForCardView(string strRibbonCombinaion)
        {
            // Splits on slashes and spaces and drops empty tokens, so "YMCKO Front / K Back" gives
            // YMCKO, Front, K, Back. Tokens 0 and 1 go to the front labels and 2 and 3 to the
            // back, or the other way round when printing front on the back side. An empty string
            // yields no tokens and changes nothing, and a one-sided string leaves the other side's
            // labels as they were.
            App.OutputDebugString("ImageQuality - MainWindow - GetRibbonCombinationForCardView -Enter");
            string[] arrRibboncombination = strRibbonCombinaion.Split(new char[] { '/', ' ' }, StringSplitOptions.RemoveEmptyEntries);

            if (!m_Devmode.printFrontOnBackSide)
            {
                // Index 1 is read after checking only Length > 0, which relies on every
                // combination string carrying at least a ribbon token and a side token.
                if (arrRibboncombination.Length > 0)
                {
                    strCardViewRibbonValueFront = arrRibboncombination[0];
                    strCardViewSideFront = arrRibboncombination[1];
                    // Length above 2 marks a two-sided string; indexes 2 and 3 then hold the back
                    // ribbon and side.
                    if (arrRibboncombination.Length > 2)
                    {
                        strCardViewRibbonValueBack = arrRibboncombination[2];
                        strCardViewSideBack = arrRibboncombination[3];
                    }
                }
            }
            else
            {
                // Front-on-back strings name the back side first, so the token roles are mirrored
                // here.
                if (arrRibboncombination.Length > 0)
                {
                    strCardViewRibbonValueBack = arrRibboncombination[0];
                    strCardViewSideBack = arrRibboncombination[1];

                    if (arrRibboncombination.Length > 2)
                    {
                        strCardViewRibbonValueFront = arrRibboncombination[2];
                        strCardViewSideFront = arrRibboncombination[3];
                    }
                }
            }
            App.OutputDebugString("ImageQuality - MainWindow - GetRibbonCombinationForCardView -Exit");
        }

        /// <summary>
        /// Used to set the ribbon combination and the optimization sides
        /// </summary>
        /// <param name="MediaType"></param>
        /// <param name="nSide"></param>
        private void InitRibbonCombination(MediaType MediaType, PrintSide nSide)
        {
            // Maps media type, print side and the device mode's front and back colors to the
            // combination string and the side each adjustment applies to. Any side other than
            // TWO_SIDED counts as one-sided and gets Front only. Two-sided media mostly choose
            // between the full ribbon on both sides and color front with black back by checking
            // the colors.
            App.OutputDebugString("ImageQuality - MainWindow - InitRibbonCombination -Enter");

            // Colors are read from the main window's device mode rather than passed in, so
            // m_Devmode must already be parsed.
            Print_Type FrontColor = ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.frontColor);
            Print_Type BackColor = ((System.Windows.Application.Current.MainWindow as MainWindow).m_Devmode.backColor);
            

            switch (MediaType)
            {
                case MediaType.YMCPKO:
                    // One-sided YMCPKO enables every adjustment on the front. Two-sided with
                    // YMCPKO on both sides enables every adjustment on both. Any other color mix
                    // becomes color front with K back: black extraction is turned off and K
                    // optimization moves to the back.
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCPKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                        PearlescentPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        if (FrontColor == Print_Type.PRINT_YMCPKO && BackColor == Print_Type.PRINT_YMCPKO)
                        {
                            RibbonCombination = "YMCPKO Front / YMCPKO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                            PearlescentPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "YMCPO Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Front;
                            PearlescentPanel = OptimizationSide.Front;
                        }
                    }
                    break;
                // Same pattern as YMCPKO, with SilverPanel taking the place of PearlescentPanel.
                // Only matching SD_YMCKO colors on both sides give the both-sides result.
                case MediaType.SDYMCKO:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "SDYMCKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                        SilverPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        if (FrontColor == Print_Type.PRINT_SD_YMCKO && BackColor == Print_Type.PRINT_SD_YMCKO)
                        {
                            RibbonCombination = "SDYMCKO Front / SDYMCKO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                            SilverPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "SDYMCO Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Front;
                            SilverPanel = OptimizationSide.Front;
                        }
                    }
                    break;
                // YMCKLL always sets OverlayPanel to None and uses LPanel for the laminate side.
                // The mixed-color result is "YMCLL Front / K Back".
                case MediaType.YMCKLL:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCKLL Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.None;
                        LPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        if (FrontColor == Print_Type.PRINT_YMCKLL && BackColor == Print_Type.PRINT_YMCKLL)
                        {
                            RibbonCombination = "YMCKLL Front / YMCKLL Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                            LPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "YMCLL Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.None;
                            LPanel = OptimizationSide.Front;
                        }
                    }
                    break;
                // YMC has no K, black extraction or overlay on either branch, and the two-sided
                // branch does not inspect the colors.
                case MediaType.YMC:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMC Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "YMC Front / YMC Back";
                        ColorOptimization = OptimizationSide.Both;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // The two-sided test checks only FrontColor; the back color does not change the
                // result here.
                case MediaType.YMCKO:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        if (FrontColor == Print_Type.PRINT_YMCKO)
                        {
                            RibbonCombination = "YMCKO Front / YMCKO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "YMCO Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Front;
                        }
                    }
                    break;
                // YMCKOLL produces the YMCKO strings and sides, and its two-sided branch does not
                // inspect the colors.
                case MediaType.YMCKOLL:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        RibbonCombination = "YMCKO Front / YMCKO Back";
                        ColorOptimization = OptimizationSide.Both;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.Both;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                // The mixed case keeps the YMCKO front with a K back, so K optimization is Both
                // while black extraction and overlay stay Front.
                case MediaType.YMCKOK:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        if (FrontColor == Print_Type.PRINT_YMCKO && BackColor == Print_Type.PRINT_YMCKO)
                        {
                            RibbonCombination = "YMCKO Front / YMCKO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "YMCKO Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Front;
                            OverlayPanel = OptimizationSide.Front;
                        }
                    }
                    break;
                // The mixed case is "YMCKO Front / KO Back": the back carries overlay too, so
                // OverlayPanel is Both while black extraction stays Front.
                case MediaType.YMCKOO:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        if (FrontColor == Print_Type.PRINT_YMCKO && BackColor == Print_Type.PRINT_YMCKO)
                        {
                            RibbonCombination = "YMCKO Front / YMCKO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "YMCKO Front / KO Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Front;
                            OverlayPanel = OptimizationSide.Both;
                        }
                    }
                    break;
                // Three two-sided outcomes. YMCK on both sides gives Both everywhere except
                // overlay. A YMCK front with another back gives color on the front only. A
                // non-YMCK front is read as "K Front / YMCK Back", so color and black extraction
                // move to the back.
                case MediaType.YMCKLLK:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCK Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        if (FrontColor == Print_Type.PRINT_YMCK)
                        {
                            if (BackColor == Print_Type.PRINT_YMCK)
                            {
                                RibbonCombination = "YMCK Front / YMCK Back";
                                ColorOptimization = OptimizationSide.Both;
                                KOptimization = OptimizationSide.Both;
                                BlackExtraction = OptimizationSide.Both;
                                OverlayPanel = OptimizationSide.None;
                            }
                            else
                            {
                                RibbonCombination = "YMCK Front / K Back";
                                ColorOptimization = OptimizationSide.Front;
                                KOptimization = OptimizationSide.Both;
                                BlackExtraction = OptimizationSide.Front;
                                OverlayPanel = OptimizationSide.None;
                            }
                        }
                        else
                        {
                            RibbonCombination = "K Front / YMCK Back";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.None;
                        }
                    }
                    break;

                // K, K2 and the MICR mode enable K optimization only; overlay, color and black
                // extraction stay None on both branches.
                case MediaType.K:
                case MediaType.K2:
                case MediaType.MicrTwoBit3PassMode:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Front / K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;

                // KDO enables color optimization and overlay but not K optimization.
                case MediaType.KDO:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "KdO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        RibbonCombination = "KdO Front / KdO Back";
                        ColorOptimization = OptimizationSide.Both;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                // KRO enables K optimization and overlay, with no color or black extraction.
                case MediaType.KRO:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        RibbonCombination = "KrO Front / KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                // K3 to K10 share the plain K mapping.
                case MediaType.K3:
                case MediaType.K4:
                case MediaType.K5:
                case MediaType.K6:
                case MediaType.K7:
                case MediaType.K8:
                case MediaType.K9:
                case MediaType.K10:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Front / K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // KN and KNU produce "O" combinations where only the overlay side is set.
                case MediaType.KN:
                case MediaType.KNU:
                     if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "O Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        RibbonCombination = "O Front / O Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                // SITT sets every adjustment to None on both branches; only the combination string
                // differs.
                case MediaType.SITT:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "Wr Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "Wr Front / Kr Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
               // T1Wax uses the same mapping as the K group.
               case MediaType.T1Wax:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Front / K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;

                // MK has three two-sided outcomes. MK_YMC_K on both sides gives Both everywhere.
                // An MK_YMCO front with a RESIN_K back gives "YMCOO Front / K Back" with overlay
                // on the front only. Every other mix gives "YMCO Front / KO Back" with overlay on
                // both sides.
                case MediaType.MK:
                   if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCKOO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                   else
                    {
                        if (FrontColor == Print_Type.PRINT_MK_YMC_K && BackColor == Print_Type.PRINT_MK_YMC_K)
                        {
                            RibbonCombination = "YMCKOO Front / YMCKOO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else if (FrontColor == Print_Type.PRINT_MK_YMCO && BackColor == Print_Type.PRINT_RESIN_K)
                        {
                            RibbonCombination = "YMCOO Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Front;
                        }
                        else
                        {
                            RibbonCombination = "YMCO Front / KO Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Both;
                        }
                    }
                    break;
                #region Ponder Code
                // WXG, SXG and GXG enable K optimization and overlay only, and their two-sided
                // strings give the back a "KrO" label.
                case MediaType.WXG:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "WrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        RibbonCombination = "WrO Front / KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                case MediaType.SXG:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "SrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        RibbonCombination = "SrO Front / KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                case MediaType.GXG:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "GrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        RibbonCombination = "GrO Front / KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                #endregion
                // Media types without a case of their own, such as UcYMCK, YMCP or YMCN, land here
                // and get the YMCK mapping. The two-sided branch needs YMCK on both sides to
                // enable Both.
                default:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCK Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        if (FrontColor == Print_Type.PRINT_YMCK && BackColor == Print_Type.PRINT_YMCK)
                        {
                            RibbonCombination = "YMCK Front / YMCK Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else
                        {
                            RibbonCombination = "YMC Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.None;
                        }
                    }
                    break;
            }
            App.OutputDebugString("ImageQuality - MainWindow - InitRibbonCombination -Exit");
        }

        private void InitRibbonCombinationFrontOnBack(MediaType mediaType, PrintSide nSide, Print_Type FrontColor, Print_Type BackColor)
        {
            // Mirror of InitRibbonCombination for printing the front on the back side. One-sided
            // results use Back, combination strings list the back side first, and the color roles
            // come from the swapped frontcolor and backcolor.
            App.OutputDebugString("ImageQuality - MainWindow - InitRibbonCombinationFrontOnBack -Enter");

            // Swaps the parameters back. Because the constructor passes backColor and frontColor
            // in reversed order, frontcolor ends up as m_Devmode.frontColor and backcolor as
            // m_Devmode.backColor.
            Print_Type frontcolor = BackColor;
            Print_Type backcolor = FrontColor;
            MediaType media_type = mediaType;
            switch (media_type)
            {
                // The mixed-color result is "YMCPO Back / K Front": color, overlay and pearlescent
                // on the back, K optimization on the front, and black extraction off.
                case MediaType.YMCPKO:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCPKO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                        PearlescentPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        if (frontcolor == Print_Type.PRINT_YMCPKO && backcolor == Print_Type.PRINT_YMCPKO)
                        {
                            RibbonCombination = "YMCPKO Back / YMCPKO Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                            PearlescentPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "YMCPO Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Back;
                            PearlescentPanel = OptimizationSide.Back;
                        }
                    }
                    break;
                // Mirrors the SDYMCKO case, with SilverPanel following the back side in the
                // one-sided and mixed results.
                case MediaType.SDYMCKO:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "SDYMCKO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                        SilverPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        if (frontcolor == Print_Type.PRINT_SD_YMCKO && backcolor == Print_Type.PRINT_SD_YMCKO)
                        {
                            RibbonCombination = "SDYMCKO Back / SDYMCKO Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                            SilverPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "SDYMCO Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Back;
                            SilverPanel = OptimizationSide.Back;
                        }
                    }
                    break;
                // OverlayPanel stays None throughout, as in the front table; LPanel follows the
                // color side.
                case MediaType.YMCKLL:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCKLL Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.None;
                        LPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        if(frontcolor == Print_Type.PRINT_YMCKLL && backcolor == Print_Type.PRINT_YMCKLL)
                        {
                            RibbonCombination = "YMCKLL Back / YMCKLL Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                            LPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "YMCLL Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.None;
                            LPanel = OptimizationSide.Back;
                        }
                    }
                    break;
                // YMC ignores the colors and never enables K, black extraction or overlay.
                case MediaType.YMC:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMC Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "YMC Back / YMC Front";
                        ColorOptimization = OptimizationSide.Both;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // In the two-sided branch a YMCKO backcolor gives the full both-sides result
                // through either nested branch, so frontcolor does not change the outcome. Any
                // other backcolor gives color back with K front.
                case MediaType.YMCKO:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCKO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        if (backcolor == Print_Type.PRINT_YMCKO)
                        {
                            if (frontcolor == Print_Type.PRINT_YMCKO)
                            {
                                RibbonCombination = "YMCKO Back / YMCKO Front";
                                ColorOptimization = OptimizationSide.Both;
                                KOptimization = OptimizationSide.Both;
                                BlackExtraction = OptimizationSide.Both;
                                OverlayPanel = OptimizationSide.Both;

                            }
                            else
                            {
                                RibbonCombination = "YMCKO Back / YMCKO Front";
                                ColorOptimization = OptimizationSide.Both;
                                KOptimization = OptimizationSide.Both;
                                BlackExtraction = OptimizationSide.Both;
                                OverlayPanel = OptimizationSide.Both;
                            }
                        }
                        else
                        {
                            RibbonCombination = "YMCO Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Back;
                        }
                    }
                    break;
                // YMCKOLL maps to the YMCKO strings without checking colors.
                case MediaType.YMCKOLL:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCKO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        RibbonCombination = "YMCKO Back / YMCKO Front";
                        ColorOptimization = OptimizationSide.Both;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.Both;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                // YMCKOK and YMCKOO share one case here. In the front table YMCKOO's mixed result
                // is "KO Back" with overlay on both sides; here both take "YMCKO Back / K Front"
                // with overlay on the back only.
                case MediaType.YMCKOK:
                case MediaType.YMCKOO:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCKO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        if (backcolor == Print_Type.PRINT_YMCKO && frontcolor == Print_Type.PRINT_YMCKO)
                        {
                            RibbonCombination = "YMCKO Back / YMCKO Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else
                        {
                            RibbonCombination = "YMCKO Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.Back;
                        }
                    }
                    break;
                // A YMCK frontcolor with YMCK backcolor gives Both. A YMCK frontcolor with another
                // backcolor puts color and black extraction on the front. A non-YMCK frontcolor
                // puts them on the back.
                case MediaType.YMCKLLK:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCK Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        if (frontcolor == Print_Type.PRINT_YMCK)
                        {
                            if (backcolor == Print_Type.PRINT_YMCK)
                            {
                                RibbonCombination = "YMCK Back / YMCK Front";
                                ColorOptimization = OptimizationSide.Both;
                                KOptimization = OptimizationSide.Both;
                                BlackExtraction = OptimizationSide.Both;
                                OverlayPanel = OptimizationSide.None;
                            }
                            else
                            {
                                RibbonCombination = "K Back / YMCK Front";
                                ColorOptimization = OptimizationSide.Front;
                                KOptimization = OptimizationSide.Both;
                                BlackExtraction = OptimizationSide.Front;
                                OverlayPanel = OptimizationSide.None;
                            }
                        }
                        else
                        {
                            RibbonCombination = "YMCK Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.None;
                        }

                    }
                    break;

                // UcYMCK has a case only in this table. A K frontcolor is tested before the
                // matching-colors check, and the final fallback gives the same result as the
                // K-front branch.
                case MediaType.UcYMCK:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "UcYMCK Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        if (frontcolor == Print_Type.PRINT_K)
                        {
                            RibbonCombination = "UcYMC Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.Front;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else if (frontcolor == Print_Type.PRINT_UC_YMCK && backcolor == Print_Type.PRINT_UC_YMCK)
                        {
                            RibbonCombination = "UcYMCK Back / UcYMCK Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else
                        {
                            RibbonCombination = "UcYMC Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.Front;
                            OverlayPanel = OptimizationSide.None;
                        }
                    }
                    break;

                // Plain K ignores nSide and always gives the one-sided back result, unlike K2 to
                // K10 below.
                case MediaType.K:
                    RibbonCombination = "K Back";
                    ColorOptimization = OptimizationSide.None;
                    KOptimization = OptimizationSide.Back;
                    BlackExtraction = OptimizationSide.None;
                    OverlayPanel = OptimizationSide.None;
                    break;

                // KDO enables color optimization and overlay, on the back alone or on both sides.
                case MediaType.KDO:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "KdO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        RibbonCombination = "KdO Back / KdO Front";
                        ColorOptimization = OptimizationSide.Both;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                // KRO enables K optimization and overlay, on the back alone or on both sides.
                case MediaType.KRO:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        RibbonCombination = "KrO Back / KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                // Here K2 and the MICR mode are grouped with K3 to K10 and respect nSide, while
                // plain K above does not.
                case MediaType.K2:
                case MediaType.K3:
                case MediaType.K4:
                case MediaType.K5:
                case MediaType.K6:
                case MediaType.K7:
                case MediaType.K8:
                case MediaType.K9:
                case MediaType.K10:
                case MediaType.MicrTwoBit3PassMode:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Back / K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                   
                    break;
                // KN and KNU set only the overlay side.
                case MediaType.KN:
                case MediaType.KNU:
                     if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "O Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        RibbonCombination = "O Back / O Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                // SITT sets every adjustment to None; only the string differs between the
                // branches.
                case MediaType.SITT:
                     if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "Wr Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "Wr Back / Kr Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // T1Wax matches the K2 to K10 group.
                case MediaType.T1Wax:
                     if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Back / K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                // MK mirrors the front table's three outcomes, with the color roles read from
                // backcolor and frontcolor.
                case MediaType.MK:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCKOO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        if (backcolor == Print_Type.PRINT_MK_YMC_K && frontcolor == Print_Type.PRINT_MK_YMC_K)
                        {
                            RibbonCombination = "YMCKOO Back / YMCKOO Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                       else if (backcolor == Print_Type.PRINT_MK_YMCO && frontcolor == Print_Type.PRINT_RESIN_K)
                        {
                            RibbonCombination = "YMCOO Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Back;
                        }
                       else
                        {
                            RibbonCombination = "YMCO Back / KO Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Both;
                        }
                    }
                    break;
                // WXG, SXG and GXG enable K optimization and overlay, and the front is labelled
                // "KrO" when two-sided.
                case MediaType.WXG:
                     if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "WrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        RibbonCombination = "WrO Back / KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                case MediaType.SXG:
                     if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "SrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        RibbonCombination = "SrO Back / KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                case MediaType.GXG:
                     if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "GrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        RibbonCombination = "GrO Back / KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    break;
                // The default first tests for a K frontcolor and then for YMCK on both sides.
                // Every other mix falls back to the same result as the K-front branch.
                default:
                    if (nSide != PrintSide.TWO_SIDED)
                    {
                        RibbonCombination = "YMCK Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        if (frontcolor == Print_Type.PRINT_K)
                        {
                            RibbonCombination = "YMCK Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else if (backcolor == Print_Type.PRINT_YMCK && frontcolor == Print_Type.PRINT_YMCK)
                        {
                            RibbonCombination = "YMCK Back / YMCK Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else
                        {
                            RibbonCombination = "YMCK Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.None;
                        }
                    }
                    break;
            }
            App.OutputDebugString("ImageQuality - MainWindow - InitRibbonCombinationFrontOnBack -Exit");
       }

        #endregion

        #region Overlay Page To Speciality Page + Show Page Function
        /// <summary>
        /// Points the front card-view control at either the back or the front labels and sets its
        /// FrontCardView flag; the back control is not touched. KPanelPathInitialize uses it to
        /// render each side through the single front control. The labels must already have been
        /// filled by GetRibbonCombinationForCardView.
        /// </summary>
        public void SetCardViewPage(bool bFront)
        {
            App.OutputDebugString("ImageQuality - MainWindow - SetCardViewPage -Enter");
            if (!bFront)
            {
                CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueBack;
                CardCtrlViewFront.ribbonCombination.Side = strCardViewSideBack;
                CardCtrlViewFront.FrontCardView = false;
            }
            else
            {
                CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                CardCtrlViewFront.FrontCardView = true;
            }
            App.OutputDebugString("ImageQuality - MainWindow - SetCardViewPage -Exit");
        }
        #endregion
        #region Border Events and other function

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing is cancelled when the previous page's change check returns false. Otherwise
            // focus returns to the printing-preferences window, the temporary BackGround.bmp is
            // deleted and the window closes.
            App.OutputDebugString("ImageQuality - MainWindow - CloseButton_Click -Enter");
            if (ShowMessage_NotifyForPropertyChanges(m_strPrevPage) == false)
                return;
            // Restore the focus to the printing preferences window
            ((App)System.Windows.Application.Current).SetFocusToPrintingPreferenceWindow();
            // The background image lives directly in the user's temp folder under a fixed name,
            // and the delete is skipped when the file is absent.
            string tempBackgroundPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "BackGround.bmp");
            if(File.Exists(tempBackgroundPath))
            {
                File.Delete(tempBackgroundPath);
            }
            this.Close();
            App.OutputDebugString("ImageQuality - MainWindow - CloseButton_Click -Exit");
        }

        /// <summary>
        /// This function is used to show the appropriate page selected by the user
        /// </summary>
        /// <param name="strSelection"></param>
        public void ShowPage(string strSelection)
        {
            // Each recognised name navigates RightFrame to its page instance, configures the card
            // views, fills the page and records the name in m_strPrevPage. A null or unrecognised
            // name changes nothing. Three names are compared with literal text instead of
            // resources, so callers must pass exactly those strings. The pending-changes check is
            // not run here.
            App.OutputDebugString("ImageQuality - MainWindow - ShowPage -Enter");
            App.OutputDebugString(strSelection);

            if (strSelection != null)
            {
                // Information re-splits RibbonCombination, which undoes any fixed labels left by
                // the overlay, laminate, silver or pearlescent branches, and then arranges the
                // views by print side.
                if (strSelection.CompareTo(Properties.Resources.IDS_STR_INFORMATION) == 0)
                {
                    Splitter.Visibility = Visibility.Visible;
                    ControlView.Visibility = Visibility.Visible;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oInformation);
                    CardCtrlViewFront.Visibility = Visibility.Visible;
                    CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                    CardCtrlViewFront.ShowAddRemoveButton = false;
                    CardCtrlViewFront.imageCanvas.Children.Clear();
                    CardCtrlViewFront.SelectedPage = strSelection;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl =true;
                    CardCtrlViewFront.Opacity = 1.0;

                    GetRibbonCombinationForCardView(RibbonCombination);

                    // PRINT_FRONT and PRINT_BACK use the front control alone, loading the back
                    // labels into it for PRINT_BACK. Any other side shows both controls, with the
                    // back control reset and given the back labels.
                    if (m_Devmode.printSide == PrintSide.PRINT_FRONT)  
                    {
                        CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                        CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                        CardCtrlViewFront.FrontCardView = true;
                        CardCtrlViewBack.Visibility = Visibility.Hidden;
                    }
                    else if (m_Devmode.printSide == PrintSide.PRINT_BACK)
                    {
                        // Setting Back Image in Front Control
                        CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueBack;
                        CardCtrlViewFront.ribbonCombination.Side = strCardViewSideBack;
                        CardCtrlViewFront.FrontCardView = false;
                        CardCtrlViewBack.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                        CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                        CardCtrlViewFront.FrontCardView = true;

                        CardCtrlViewBack.ribbonCombination.RibbonValue = strCardViewRibbonValueBack;
                        CardCtrlViewBack.ribbonCombination.Side = strCardViewSideBack;
                        CardCtrlViewBack.Visibility = Visibility.Visible;
                        CardCtrlViewBack.ShowAddRemoveAreaManager = false;
                        CardCtrlViewBack.ShowAddRemoveButton = false;
                        CardCtrlViewBack.imageCanvas.Children.Clear();
                        CardCtrlViewBack.FrontCardView = false;
                        CardCtrlViewBack.SelectedPage = strSelection;
                        CardCtrlViewBack.ShowAddRemoveBrowseComboCtrl = true;
                        CardCtrlViewBack.Opacity = 1.0;
                    }

                    // To set Printer information
                    oInformation.Fill_Information();
                    // Recording the page lets a later close or print run the Information branch of
                    // the change check, which stops its updates.
                    m_strPrevPage = strSelection; 
                }
                else if (strSelection.CompareTo(Properties.Resources.IDS_STR_BLACKEXTRACTION) == 0)
                {
                    // Black extraction shows both controls. The front control gets the area
                    // manager for drawing, and the back control has its browse combo hidden
                    // because it receives the extraction result from the card-view event handler.
                    Splitter.Visibility = Visibility.Visible;
                    ControlView.Visibility = Visibility.Visible;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oBlackExtraction);

                    CardCtrlViewFront.Visibility = Visibility.Visible;
                    CardCtrlViewBack.Visibility = Visibility.Visible;
                    CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                    CardCtrlViewFront.ShowAddRemoveButton = false;

                    CardCtrlViewBack.ShowAddRemoveAreaManager = false;

                    // Both canvases are cleared so rectangles drawn on an earlier page do not
                    // carry into the extraction areas.
                    CardCtrlViewFront.imageCanvas.Children.Clear();
                    CardCtrlViewBack.imageCanvas.Children.Clear();
                    
                    // Labels are refreshed, but this branch does not copy them into either
                    // control's ribbonCombination; it sets only the FrontCardView flags.
                    GetRibbonCombinationForCardView(RibbonCombination);

                    CardCtrlViewFront.FrontCardView = true;
                    CardCtrlViewBack.FrontCardView = false;

                    CardCtrlViewBack.ShowAddRemoveBrowseComboCtrl = false;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                    
                    CardCtrlViewFront.Opacity = 1.0;
                    CardCtrlViewBack.Opacity = 1.0;

                    CardCtrlViewFront.SelectedPage = strSelection;
                    CardCtrlViewBack.SelectedPage = strSelection;


                    CardCtrlViewFront.ShowAddRemoveButton = false;

                    oBlackExtraction.Fill_KPanel();
                    m_strPrevPage = strSelection;
                }
                else if (strSelection.CompareTo("Color Adjustments") == 0)
                {
                    // This entry is matched by literal text. The back control is hidden, and the
                    // front control takes the back labels only when the device prints the back
                    // side alone.
                    Splitter.Visibility = Visibility.Visible;
                    ControlView.Visibility = Visibility.Visible;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oColorOptimization);
                    CardCtrlViewFront.Visibility = Visibility.Visible;
                    CardCtrlViewBack.Visibility = Visibility.Hidden;
                    CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                    CardCtrlViewFront.ShowAddRemoveButton = false;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                    CardCtrlViewFront.Opacity = 1.0;

                    CardCtrlViewFront.SelectedPage = strSelection;

                    GetRibbonCombinationForCardView(RibbonCombination);

                    if (m_Devmode.printSide == PrintSide.PRINT_FRONT)  
                    {
                        CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                        CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                        CardCtrlViewFront.FrontCardView = true;
                    }
                    else if (m_Devmode.printSide == PrintSide.PRINT_BACK)  
                    {
                        // Setting Back Image in Front Control
                        CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueBack;
                        CardCtrlViewFront.ribbonCombination.Side = strCardViewSideBack;
                        CardCtrlViewFront.FrontCardView = false;
                    }
                    else
                    {
                        CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                        CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                        CardCtrlViewFront.FrontCardView = true;
                    }

                    oColorOptimization.Fill_ColorOptimization();
                    m_strPrevPage = strSelection;
                }
                else if (strSelection.CompareTo(Properties.Resources.IDS_STR_OPTIMIZATION) == 0)
                {
                    // The IDS_STR_OPTIMIZATION entry navigates to the text/barcode page and hides
                    // the browse combo on the front control.
                    Splitter.Visibility = Visibility.Visible;
                    ControlView.Visibility = Visibility.Visible;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oTextBarcode);

                    CardCtrlViewFront.Visibility = Visibility.Visible;
                    CardCtrlViewBack.Visibility = Visibility.Hidden;
                    CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                    CardCtrlViewFront.ShowAddRemoveButton = false;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = false;
                    CardCtrlViewFront.Opacity = 1.0;

                    CardCtrlViewFront.SelectedPage = strSelection;

                    GetRibbonCombinationForCardView(RibbonCombination);
                    oTextBarcode.Fill_TextBarcode();
                    m_strPrevPage = strSelection;
                }
                else if (strSelection.CompareTo("Black/Mono Adjustments") == 0)
                {
                    // This entry is also matched by literal text. Only the front control is shown,
                    // with the browse combo hidden.
                    Splitter.Visibility = Visibility.Visible;
                    ControlView.Visibility = Visibility.Visible;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oBlackOptimization);

                    CardCtrlViewFront.Visibility = Visibility.Visible;
                    CardCtrlViewBack.Visibility = Visibility.Hidden;
                    CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                    CardCtrlViewFront.ShowAddRemoveButton = false;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = false;
                    CardCtrlViewFront.Opacity = 1.0;

                    CardCtrlViewFront.SelectedPage = strSelection ;

                    GetRibbonCombinationForCardView(RibbonCombination);
                    oBlackOptimization.Fill_BlackOptimization();
                    m_strPrevPage = strSelection;
                }
                else if (strSelection.CompareTo(Properties.Resources.IDS_STR_OVERLAY) == 0)
                {
                    // The overlay page gets the area manager so an overlay area can be drawn. Its
                    // fixed "O" labels are set directly without re-splitting RibbonCombination, so
                    // they persist until a branch that calls GetRibbonCombinationForCardView.
                    Splitter.Visibility = Visibility.Visible;
                    ControlView.Visibility = Visibility.Visible;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oOverlay);
                    CardCtrlViewFront.Visibility = Visibility.Visible;
                    CardCtrlViewBack.Visibility = Visibility.Hidden;
                    CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                    CardCtrlViewFront.ShowAddRemoveButton = false;
                    CardCtrlViewFront.imageCanvas.Children.Clear();
                    CardCtrlViewFront.FrontCardView = true;
                    CardCtrlViewFront.Opacity = 1.0;
                    CardCtrlViewBack.Opacity = 1.0;
                    
                    m_bOverlayPanel1 = true;

                    // set the page
                    CardCtrlViewFront.SelectedPage = strSelection;
                    // These labels replace whatever the ribbon combination gave for both sides.
                    strCardViewRibbonValueFront = "O";
                    strCardViewSideFront = "Front";
                    strCardViewRibbonValueBack = "O";  
                    strCardViewSideBack = "Back";

                    // Fill Overlay
                    oOverlay.Fill_Overlay();
                    m_strPrevPage = strSelection;
                }
                else if (strSelection.CompareTo("Overlay Panel 2") == 0)
                {
                    // The second overlay entry reuses oOverlay with the area manager hidden and
                    // m_bOverlayPanel1 false. It changes no labels, so it shows whatever labels
                    // the previous page left.
                    Splitter.Visibility = Visibility.Visible;
                    ControlView.Visibility = Visibility.Visible;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oOverlay);
                    CardCtrlViewFront.Visibility = Visibility.Visible;
                    CardCtrlViewBack.Visibility = Visibility.Hidden;
                    CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                    CardCtrlViewFront.ShowAddRemoveButton = false;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                    CardCtrlViewFront.imageCanvas.Children.Clear();
                    CardCtrlViewFront.FrontCardView = true;
                    CardCtrlViewFront.Opacity = 1.0;
                    CardCtrlViewBack.Opacity = 1.0;

                    m_bOverlayPanel1 = false;
                    CardCtrlViewFront.SelectedPage = strSelection;

                    // Fill Overlay 2
                    oOverlay.Fill_Overlay();
                    m_strPrevPage = strSelection;
                }
                else if (strSelection.CompareTo(Properties.Resources.IDS_STR_LPANEL) == 0)
                {
                    // The laminate page navigates to oLPanel with only the front control shown.
                    Splitter.Visibility = Visibility.Visible;
                    ControlView.Visibility = Visibility.Visible;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oLPanel);
                    CardCtrlViewFront.Visibility = Visibility.Visible;
                    CardCtrlViewBack.Visibility = Visibility.Hidden;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                    CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                    CardCtrlViewFront.ShowAddRemoveButton = false;
                    CardCtrlViewFront.imageCanvas.Children.Clear();
                    CardCtrlViewFront.FrontCardView = true;
                    CardCtrlViewFront.Opacity = 1.0;
                    CardCtrlViewBack.Opacity = 1.0;
                    CardCtrlViewFront.SelectedPage = strSelection;

                    // Only the ribbon labels become "L"; the side labels keep their previous
                    // values.
                    strCardViewRibbonValueFront = "L";
                    strCardViewRibbonValueBack = "L";
                    oLPanel.Fill_LPanel();
                    m_strPrevPage = strSelection;
                }
                else if (strSelection.CompareTo(Properties.Resources.IDS_STR_SILVER) == 0)
                {
                    // The silver page sets fixed "S" labels on both sides without re-splitting the
                    // combination.
                    Splitter.Visibility = Visibility.Visible;
                    ControlView.Visibility = Visibility.Visible;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oSilver);
                    CardCtrlViewFront.Visibility = Visibility.Visible;
                    CardCtrlViewBack.Visibility = Visibility.Hidden;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                    CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                    CardCtrlViewFront.ShowAddRemoveButton = false;
                    CardCtrlViewFront.imageCanvas.Children.Clear();
                    CardCtrlViewFront.FrontCardView = true;
                    CardCtrlViewFront.Opacity = 1.0;
                    CardCtrlViewBack.Opacity = 1.0;

                    CardCtrlViewFront.SelectedPage = strSelection;

                    strCardViewRibbonValueFront = "S";
                    strCardViewSideFront = "Front";
                    strCardViewRibbonValueBack = "S";
                    strCardViewSideBack = "Back";
                    oSilver.Fill_SilverDye();
                    m_strPrevPage = strSelection;
                }
                else if (strSelection.CompareTo(Properties.Resources.IDS_STR_PEARLSCENT) == 0)
                {
                    // The pearlescent page sets fixed "P" labels on both sides, the same way as
                    // silver.
                    Splitter.Visibility = Visibility.Visible;
                    ControlView.Visibility = Visibility.Visible;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oPearlescent);
                    CardCtrlViewFront.Visibility = Visibility.Visible;
                    CardCtrlViewBack.Visibility = Visibility.Hidden;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                    CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                    CardCtrlViewFront.ShowAddRemoveButton = false;
                    CardCtrlViewFront.imageCanvas.Children.Clear();
                    CardCtrlViewFront.FrontCardView = true;
                    CardCtrlViewFront.Opacity = 1.0;
                    CardCtrlViewBack.Opacity = 1.0;
                    CardCtrlViewFront.SelectedPage = strSelection;

                    strCardViewRibbonValueFront = "P";
                    strCardViewSideFront = "Front";
                    strCardViewRibbonValueBack = "P";
                    strCardViewSideBack = "Back";
                    oPearlescent.Fill_Pearlescent();
                    m_strPrevPage = strSelection;
                }
                else if (strSelection.CompareTo(Properties.Resources.IDS_STR_ALIGN) == 0)
                {
                    // Alignment re-splits the combination and uses the same print-side layout as
                    // Information, including resetting the back control for two-sided printing.
                    Splitter.Visibility = Visibility.Visible;
                    ControlView.Visibility = Visibility.Visible;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oAlignment);
                    CardCtrlViewFront.Visibility = Visibility.Visible;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                    CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                    CardCtrlViewFront.ShowAddRemoveButton = false;
                    CardCtrlViewFront.imageCanvas.Children.Clear();
                    CardCtrlViewFront.SelectedPage = strSelection;
                    CardCtrlViewFront.Opacity = 1.0;

                    GetRibbonCombinationForCardView(RibbonCombination);
                    if (m_Devmode.printSide == PrintSide.PRINT_FRONT)  
                    {
                        CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                        CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                        CardCtrlViewFront.FrontCardView = true;
                        CardCtrlViewBack.Visibility = Visibility.Hidden;
                    }
                    else if (m_Devmode.printSide == PrintSide.PRINT_BACK)  
                    {
                        // Setting Back Image in Front Control
                        CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueBack;
                        CardCtrlViewFront.ribbonCombination.Side = strCardViewSideBack;
                        CardCtrlViewFront.FrontCardView = false;
                        CardCtrlViewBack.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                        CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                        CardCtrlViewFront.FrontCardView = true;

                        CardCtrlViewBack.ribbonCombination.RibbonValue = strCardViewRibbonValueBack;
                        CardCtrlViewBack.ribbonCombination.Side = strCardViewSideBack;
                        CardCtrlViewBack.Visibility = Visibility.Visible;
                        CardCtrlViewBack.ShowAddRemoveAreaManager = false;
                        CardCtrlViewBack.ShowAddRemoveButton = false;
                        CardCtrlViewBack.imageCanvas.Children.Clear();
                        CardCtrlViewBack.FrontCardView = false;
                        CardCtrlViewBack.SelectedPage = strSelection;
                        CardCtrlViewBack.ShowAddRemoveBrowseComboCtrl = true;
                        CardCtrlViewBack.Opacity = 1.0;
                    }

                    oAlignment.Fill_Alignment();
                    m_strPrevPage = strSelection;
                }

                else if (strSelection.CompareTo(Properties.Resources.IDS_STR_HELPSUPPORT) == 0)
                {
                    // Help and support hides the splitter and control view and leaves the
                    // card-view controls as they were.
                    Splitter.Visibility = Visibility.Hidden;
                    ControlView.Visibility = Visibility.Hidden;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oHelpAndSupport);
                    oHelpAndSupport.Fill_HelpAndSupport();
                    m_strPrevPage = strSelection;
                }
                else if (strSelection.CompareTo(Properties.Resources.IDS_STR_HALFPANEL) == 0)
                {
                    // The half-panel page always loads the front labels into the front control,
                    // whatever the print side.
                    Splitter.Visibility = Visibility.Visible;
                    ControlView.Visibility = Visibility.Visible;
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oHalfPanel);

                    CardCtrlViewFront.Visibility = Visibility.Visible;
                    CardCtrlViewBack.Visibility = Visibility.Hidden;
                    CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;

                    GetRibbonCombinationForCardView(RibbonCombination);
                    CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                    CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;

                    CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                    CardCtrlViewFront.ShowAddRemoveButton = false;
                    CardCtrlViewFront.imageCanvas.Children.Clear();
                    CardCtrlViewFront.FrontCardView = true;
                    CardCtrlViewFront.Opacity = 1.0;

                    CardCtrlViewFront.SelectedPage = strSelection;
                    oHalfPanel.Fill_HalfPanel();
                    m_strPrevPage = strSelection;
                }
                else if(strSelection.CompareTo(Properties.Resources.IDS_PROFILES)==0)
                {
                    // The profiles page hides the splitter and control view and gives the card
                    // view a white background.
                    Splitter.Visibility = Visibility.Hidden;
                    ControlView.Visibility = Visibility.Hidden;
                    CardView.Background = new SolidColorBrush(Colors.White);
                    this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                    RightFrame.NavigationService.Navigate(oLookupTables);
                    oLookupTables.Fill_LookupTables();
                    m_strPrevPage = strSelection;
                }
            }
            App.OutputDebugString("ImageQuality - MainWindow - ShowPage -Exit");
        }

        #endregion

        # region Semi Automatic Menu List
        public bool isOverlay()
        {
            // Compares the raw dmMediaType with a fixed set of media types. A type can belong to
            // several of these sets: KRO counts as both overlay and monochrome, and KDO as both
            // overlay and color.
            if ((m_Devmode.dm.dmMediaType == (int)MediaType.YMCPKO) || (m_Devmode.dm.dmMediaType == (int)MediaType.YMCKO) || (m_Devmode.dm.dmMediaType == (int)MediaType.KDO) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.KRO) || (m_Devmode.dm.dmMediaType == (int)MediaType.SDYMCKO) || (m_Devmode.dm.dmMediaType == (int)MediaType.SXG) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.WXG) || (m_Devmode.dm.dmMediaType == (int)MediaType.YMCKLL) || (m_Devmode.dm.dmMediaType == (int)MediaType.YMCKOK) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.YMCKOLL) || (m_Devmode.dm.dmMediaType == (int)MediaType.YMCKOO) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.MK) || (m_Devmode.dm.dmMediaType == (int)MediaType.KNU))
                return true;
                return false;

        }

        public bool isMonochrome()
        {
            // Monochrome covers the K variants, the MICR mode, T1Wax, KN, KNU, KRO and the
            // WXG/SXG/GXG types.
            if ((m_Devmode.dm.dmMediaType == (int)MediaType.WXG) || (m_Devmode.dm.dmMediaType == (int)MediaType.SXG) || (m_Devmode.dm.dmMediaType == (int)MediaType.T1Wax) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.KNU) || (m_Devmode.dm.dmMediaType == (int)MediaType.K3) || (m_Devmode.dm.dmMediaType == (int)MediaType.K8) || (m_Devmode.dm.dmMediaType == (int)MediaType.K4) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.K5) || (m_Devmode.dm.dmMediaType == (int)MediaType.K9) || (m_Devmode.dm.dmMediaType == (int)MediaType.K7) || (m_Devmode.dm.dmMediaType == (int)MediaType.K10) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.K6) || (m_Devmode.dm.dmMediaType == (int)MediaType.K2) || (m_Devmode.dm.dmMediaType == (int)MediaType.KRO) || (m_Devmode.dm.dmMediaType == (int)MediaType.K) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.KN) || (m_Devmode.dm.dmMediaType == (int)MediaType.GXG) || (m_Devmode.dm.dmMediaType == (int)MediaType.MicrTwoBit3PassMode))
                return true;
            return false;
        }

        public bool isColor()
        {
            // The color set also lists several types that InitRibbonCombination has no case for,
            // such as YMCP, YMCN, YMCOP, YMCKN and RCCR; those get its default YMCK mapping.
            if ((m_Devmode.dm.dmMediaType == (int)MediaType.YMCKOLL) || (m_Devmode.dm.dmMediaType == (int)MediaType.YMCKOO) || (m_Devmode.dm.dmMediaType == (int)MediaType.SDYMCKO) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.UcYMCK) || (m_Devmode.dm.dmMediaType == (int)MediaType.YMC) || (m_Devmode.dm.dmMediaType == (int)MediaType.YMCP) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.YMCN) || (m_Devmode.dm.dmMediaType == (int)MediaType.YMCOP) || (m_Devmode.dm.dmMediaType == (int)MediaType.YMCKLLK) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.YMCKN) || (m_Devmode.dm.dmMediaType == (int)MediaType.YMCKO) || (m_Devmode.dm.dmMediaType == (int)MediaType.YMCKOK) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.YMCKLL) || (m_Devmode.dm.dmMediaType == (int)MediaType.MK) || (m_Devmode.dm.dmMediaType == (int)MediaType.YMCPKO) ||
                (m_Devmode.dm.dmMediaType == (int)MediaType.RCCR) || (m_Devmode.dm.dmMediaType == (int)MediaType.KDO))
                return true;
            return false;

        }

        public bool isPearlescent()
        {
            // Only YMCPKO counts as having a pearlescent panel.
            if (m_Devmode.dm.dmMediaType == (int)MediaType.YMCPKO)
                return true;
            return false;
        }

        public bool isSilver()
        {
            // Only SDYMCKO counts as having a silver panel.
            if (m_Devmode.dm.dmMediaType == (int)MediaType.SDYMCKO)
                return true;
            return false;
        }

        public bool isLPanel()
        {
            // Only YMCKLL counts as having a laminate panel, although other types such as YMCKOLL
            // also contain LL in their name.
            if (m_Devmode.dm.dmMediaType == (int)MediaType.YMCKLL)
                return true;
            return false;
        }

        #endregion

        #region Events

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            // Minimizes the window and then calls Show, as the restore and maximize handlers also
            // do after changing state.
            App.OutputDebugString("ImageQuality - MainWindow - btnMinimize_Click -Enter");
            this.WindowState = System.Windows.WindowState.Minimized;
            this.Show();
            App.OutputDebugString("ImageQuality - MainWindow - btnMinimize_Click -Exit");
        }

        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - btnRestore_Click -Enter");
            // Toggles between maximized and normal; any state other than maximized, including
            // minimized, becomes maximized.
            if (this.WindowState == System.Windows.WindowState.Maximized)
            {
                this.WindowState = System.Windows.WindowState.Normal;
            }
            else
            {
                this.WindowState = System.Windows.WindowState.Maximized;
            }
            this.Show();
            App.OutputDebugString("ImageQuality - MainWindow - btnRestore_Click -Exit");
        }

        private void Splitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - Splitter_DragCompleted -Enter");
            // Acts as a toggle rather than a resize. If column 0 is already zero star, it restores
            // the width saved in col2 and shows the left arrow. Otherwise it saves the current
            // width, collapses the column and shows the right arrow. The arrow paths are found by
            // name in the splitter's template.
            if (this.grid.ColumnDefinitions[0].Width == new GridLength(0, GridUnitType.Star))
            {
                ControlTemplate ct = Splitter.Template;

                System.Windows.Shapes.Path myPath = (System.Windows.Shapes.Path)ct.FindName("RightArrow", Splitter);
                myPath.Visibility = Visibility.Hidden;
                myPath = (System.Windows.Shapes.Path)ct.FindName("LeftArrow", Splitter);
                myPath.Visibility = Visibility.Visible;
                this.grid.ColumnDefinitions[0].Width = col2;
            }
            else
            {
                ControlTemplate ct = Splitter.Template;
                System.Windows.Shapes.Path myPath = (System.Windows.Shapes.Path)ct.FindName("RightArrow", Splitter);
                myPath.Visibility = Visibility.Visible;
                myPath = (System.Windows.Shapes.Path)ct.FindName("LeftArrow", Splitter);
                myPath.Visibility = Visibility.Hidden;
                // The width is saved before collapsing so the next drag can restore it exactly.
                col2 = this.grid.ColumnDefinitions[0].Width;
                this.grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
            }
            App.OutputDebugString("ImageQuality - MainWindow - Splitter_DragCompleted -Exit");
        }

        private void rdPortrait_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - rdPortrait_Click -Enter");
            // Orientation is applied to both views together so front and back stay consistent.
            CardCtrlViewFront.Landscape = false;
            CardCtrlViewBack.Landscape = false;
            App.OutputDebugString("ImageQuality - MainWindow - rdPortrait_Click -Exit");
        }

        private void rdLandscape_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - rdLandscape_Click -Enter");
            CardCtrlViewFront.Landscape = true;
            CardCtrlViewBack.Landscape = true;
            App.OutputDebugString("ImageQuality - MainWindow - rdLandscape_Click -Exit");
        }

        private void cmbZoomPercentage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - cmbZoomPercentage_SelectionChanged -Enter");
            // Combo indexes 0 to 4 map to 25, 50, 75, 100 and 200 percent for both views. Any
            // other index, including −1 when nothing is selected, falls back to 25.
            switch (cmbZoomPercentage.SelectedIndex)
            {
                case 0:
                    CardCtrlViewFront.ZoomPercentage = 25;
                    CardCtrlViewBack.ZoomPercentage = 25;
                    break;
                case 1:
                    CardCtrlViewFront.ZoomPercentage = 50;
                    CardCtrlViewBack.ZoomPercentage = 50;
                    break;
                case 2:
                    CardCtrlViewFront.ZoomPercentage = 75;
                    CardCtrlViewBack.ZoomPercentage = 75;
                    break;
                case 3:
                    CardCtrlViewFront.ZoomPercentage = 100;
                    CardCtrlViewBack.ZoomPercentage = 100;
                    break;
                case 4:
                    CardCtrlViewFront.ZoomPercentage = 200;
                    CardCtrlViewBack.ZoomPercentage = 200;
                    break;
                default:
                    CardCtrlViewFront.ZoomPercentage = 25;
                    CardCtrlViewBack.ZoomPercentage = 25;
                    break;
            }
            App.OutputDebugString("ImageQuality - MainWindow - cmbZoomPercentage_SelectionChanged -Exit");
        }

        private void btnZoomIn_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - btnZoomIn_Click -Enter");
            // Steps the zoom combo one entry up and holds at index 5 once reached. Setting
            // SelectedIndex raises the combo's selection-changed event, which applies the new
            // zoom.
            if(cmbZoomPercentage.SelectedIndex >= 5)
                cmbZoomPercentage.SelectedIndex = 5;
            else
                cmbZoomPercentage.SelectedIndex +=1;
            
            App.OutputDebugString("ImageQuality - MainWindow - btnZoomIn_Click -Exit");
        }

        private void btnXoomOut_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - btnXoomOut_Click -Enter");
            // Steps the zoom combo one entry down and stops at index 0.
            if(cmbZoomPercentage.SelectedIndex <= 0)
                cmbZoomPercentage.SelectedIndex = 0;
            else
                cmbZoomPercentage.SelectedIndex -=1;
            
            App.OutputDebugString("ImageQuality - MainWindow - btnXoomOut_Click -Exit");
        }

        private void btnMaximize_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - btnMaximize_Click -Enter");
            // Same toggle as the restore button: maximized becomes normal, and anything else
            // becomes maximized.
            if (this.WindowState == System.Windows.WindowState.Maximized)
            {
                this.WindowState = System.Windows.WindowState.Normal;
            }
            else
            {
                this.WindowState = System.Windows.WindowState.Maximized;
            }
            this.Show();
            App.OutputDebugString("ImageQuality - MainWindow - btnMaximize_Click -Exit");
        }

        private void titlebar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - titlebar_MouseDown -Enter");
            // DragMove lets the borderless title bar move the window; WPF requires the left mouse
            // button to be down when it is called.
            DragMove();
            App.OutputDebugString("ImageQuality - MainWindow - titlebar_MouseDown -Exit");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - Window_Loaded -Enter");
            // Fills the left tree, navigates to Information again when the App was asked to open
            // that page, and then rebuilds the temporary K-panel bitmaps. NavigateMenu must not be
            // null, because CompareTo is called on it.
            LeftTree.SetItemSource();
            // To Load the Page selected by the user
            if ((System.Windows.Application.Current as App).NavigateMenu.CompareTo(Properties.Resources.IDS_STR_INFORMATION) == 0)
            {
                RightFrame.NavigationService.Navigate(oInformation);
                RightFrame.NavigationUIVisibility = NavigationUIVisibility.Hidden;
            }
            App.OutputDebugString("ImageQuality - MainWindow - Window_Loaded -Exit");

            // Runs after loading, when the card-view controls exist and the constructor has
            // already parsed m_Devmode and set BlackExtraction.
            KPanelPathInitialize();
        }

        /// <summary>
        /// Initialize the path for FrontK.bmp and BackK.bmp
        /// </summary>
        public void KPanelPathInitialize()
        {
            // Stale FrontK.bmp and BackK.bmp are deleted from the temp folder first, so only the
            // sides regenerated below leave a file behind.
            string tempFrontKImagePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "FrontK.bmp");
            string tempBackKImagePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "BackK.bmp");
            if (File.Exists(tempFrontKImagePath))
            {
                File.Delete(tempFrontKImagePath);
            }
            if (File.Exists(tempBackKImagePath))
            {
                File.Delete(tempBackKImagePath);
            }

            // Maps each side's colorExtraction flags to an extraction index: bit 0x0040 gives 0,
            // otherwise bit 0x0020 gives 1, otherwise 2. With both bits set, as in 0x0060, the
            // 0x0040 check wins and the result is 0.
            int frontColorExtraction = 2;
            int backColorExtraction = 2;
            if ((m_Devmode.frontK.colorExtraction & 0x0040) != 0)
            {
                frontColorExtraction = 0;
            }
            else if ((m_Devmode.frontK.colorExtraction & 0x0020) != 0)
            {
                frontColorExtraction = 1;
            }
            else
            {
                frontColorExtraction = 2;
            }

            if ((m_Devmode.backK.colorExtraction & 0x0040) != 0)
            {
                backColorExtraction = 0;
            }
            else if ((m_Devmode.backK.colorExtraction & 0x0020) != 0)
            {
                backColorExtraction = 1;
            }
            else
            {
                backColorExtraction = 2;
            }

            // BlackExtraction chooses the sides, and None writes nothing. For each chosen side,
            // the front control is switched to that side's labels and GetBlackExtractionBuffer
            // renders the saved K-panel settings into a bitmap file. A side whose enableExtraction
            // is false gets no file. After Both, the front control is left on the back labels.
            if (BlackExtraction == OptimizationSide.Both)
            {
                SetCardViewPage(true);
                CardCtrlViewFront.FrontCardView = true;
                if (m_Devmode.frontK.enableExtraction)
                {
                    BitmapSource frontKExtractionBuffer = CardCtrlViewFront.GetBlackExtractionBuffer(m_Devmode.frontK, frontColorExtraction);
                    SaveImageKPanel(tempFrontKImagePath, frontKExtractionBuffer);
                }

                SetCardViewPage(false);
                CardCtrlViewFront.FrontCardView = false;
                if (m_Devmode.backK.enableExtraction)
                {
                    BitmapSource backKExtractionBuffer = CardCtrlViewFront.GetBlackExtractionBuffer(m_Devmode.backK, backColorExtraction);
                    SaveImageKPanel(tempBackKImagePath, backKExtractionBuffer);
                }

            }
            else if (BlackExtraction == OptimizationSide.Front)
            {
                // Front only: the front labels are loaded and FrontK.bmp is written when front
                // extraction is enabled.
                SetCardViewPage(true);
                CardCtrlViewFront.FrontCardView = true;
                if (m_Devmode.frontK.enableExtraction)
                {
                    BitmapSource frontKExtractionBuffer = CardCtrlViewFront.GetBlackExtractionBuffer(m_Devmode.frontK, frontColorExtraction);
                    SaveImageKPanel(tempFrontKImagePath, frontKExtractionBuffer);
                }
            }
            else if (BlackExtraction == OptimizationSide.Back)
            {
                // Back only: the back labels are loaded into the front control, and BackK.bmp is
                // written when back extraction is enabled.
                SetCardViewPage(false);
                CardCtrlViewFront.FrontCardView = false;
                if (m_Devmode.backK.enableExtraction)
                {
                    BitmapSource backKExtractionBuffer = CardCtrlViewFront.GetBlackExtractionBuffer(m_Devmode.backK,backColorExtraction);
                    SaveImageKPanel(tempBackKImagePath, backKExtractionBuffer);
                }
            }
        }

        /// <summary>
        /// Function to save the Bitmap Source image to File path
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="srcOutputKPanel"></param>
        public void SaveImageKPanel(String filename, BitmapSource srcOutputKPanel)
        {
            // Only the empty string is skipped; a null filename passes this check and reaches
            // FileStream. FileMode.Create overwrites an existing file, and the image is written as
            // a single-frame BMP.
            if (filename != string.Empty)
            {
                using (FileStream SaveBitMap = new FileStream(filename, FileMode.Create))
                {
                    BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(srcOutputKPanel));
                    encoder.Save(SaveBitMap);

                }
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Builds the same settings path as the constructor and resolves the two card-image
            // paths. When printing front on the back side they are swapped: the front argument
            // gets BackCardImageFileName and the back argument FrontCardImageFileName.
            int nStatus = 0;
            int nError = 0;
            String strIniPath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (System.Windows.Application.Current as App).PrinterFullname + "_" + (System.Windows.Application.Current as App).PrinterSerialNo + "_" + (System.Windows.Application.Current as App).PrinterIPAddress + ".xml";
            String strFrontBitmapImagePath = "";
            // The flag passed is the inverse of printFrontOnBackSide, so the normal case asks for
            // the front file name.
            GetBitmapImagePath((System.Windows.Application.Current as App).PrinterFullname, (m_Devmode.printFrontOnBackSide? false:true), ref strFrontBitmapImagePath);
            
            String strBackBitmapImagePath = "";
            GetBitmapImagePath((System.Windows.Application.Current as App).PrinterFullname, (m_Devmode.printFrontOnBackSide ? true : false), ref strBackBitmapImagePath);

            // The pending-changes check runs after the paths are resolved; false from it stops
            // printing before the printer is queried.
            if (ShowMessage_NotifyForPropertyChanges(m_strPrevPage) == false)
                return;
            // A return of 1 from the status call counts as success. Only READY or SMARTCOVEROPEN
            // allow printing, and any other error shows IDS_ERROR1. When the status call itself
            // does not return 1, nothing is shown.
            if (JaguarInvoke.ZMWGetPrinterStatus((System.Windows.Application.Current as App).PrinterName, ref nError, ref nStatus) == 1)
            {
                if ((nError == (int)ERROR.SMARTCOVEROPEN) || (nError == (int)ERROR.READY))
                {
                    // The print call receives the printer name, the settings XML path and both
                    // image paths; a return of 1 means the card was sent.
                    if (JaguarInvoke.PrintCard((System.Windows.Application.Current as App).PrinterName, strIniPath, strFrontBitmapImagePath, strBackBitmapImagePath) == 1)
                    {
                        System.Windows.MessageBox.Show(Properties.Resources.IDS_MSG_CARD_SENT_SUCCESS, (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show(Properties.Resources.IDS_MSG_CARD_PRINT_FAILED, (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);

                    }
                }
                else
                {
                    System.Windows.MessageBox.Show(Properties.Resources.IDS_ERROR1, (System.Windows.Application.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Gets the path of the card bitmap image for the requested side
        /// </summary>
        /// <param name="PrinterName"></param>
        /// <param name="bFront"></param>
        /// <param name="Filepath"></param>
        /// <returns></returns>
        public bool GetBitmapImagePath(string PrinterName,bool bFront,ref string Filepath)
        {
            // Reads the front or back image file name from the application settings, logs it and
            // returns true in every case.
            if (bFront)
            {
                Filepath = Properties.Settings.Default.FrontCardImageFileName;
            }
            else
            {

                Filepath = Properties.Settings.Default.BackCardImageFileName;
            }
            JaguarInvoke.OutputDebugString("File Path is");
            JaguarInvoke.OutputDebugString(Filepath);
            return true;
        }


        public bool ShowMessage_NotifyForPropertyChanges(string strPrevPage)
        {
            // Defaults to true, so unknown, empty or null page names never block closing or
            // printing. Each known page's NotifyChanges decides, mostly with its current tab
            // index, and false from it cancels the caller. Two names are matched by literal text,
            // as in ShowPage.
            bool returnValue = true;  
            if (strPrevPage != null)
            {
                if (strPrevPage.CompareTo(Properties.Resources.IDS_STR_BLACKEXTRACTION) == 0)
                {
                    returnValue = oBlackExtraction.NotifyChanges(oBlackExtraction.nSelectedTabIndex);
                }
                else if (strPrevPage.CompareTo("Color Adjustments") == 0)
                {
                    returnValue = oColorOptimization.NotifyChanges();
                }
                else if (strPrevPage.CompareTo("Black/Mono Adjustments") == 0)
                {
                    returnValue = oBlackOptimization.NotifyChanges(oBlackOptimization.nSelectedTabIndex);
                }
                else if (strPrevPage.CompareTo(Properties.Resources.IDS_STR_HALFPANEL) == 0)
                {
                    returnValue = oHalfPanel.NotifyChanges(oHalfPanel.nSelectedTabIndex);
                }
                else if (strPrevPage.CompareTo(Properties.Resources.IDS_STR_OPTIMIZATION) == 0)
                {
                    returnValue = oTextBarcode.NotifyChanges(oTextBarcode.nSelectedTabIndex);
                }
                else if (strPrevPage.CompareTo(Properties.Resources.IDS_STR_OVERLAY) == 0)
                {
                    returnValue = oOverlay.NotifyChanges(oOverlay.nSelectedTabIndex);
                }
                else if (strPrevPage.CompareTo(Properties.Resources.IDS_STR_LPANEL) == 0)
                {
                    returnValue = oLPanel.NotifyChanges(oLPanel.nSelectedTabIndex);
                }
                else if (strPrevPage.CompareTo(Properties.Resources.IDS_STR_PEARLSCENT) == 0)
                {
                    returnValue = oPearlescent.NotifyChanges(oPearlescent.nSelectedTabIndex);
                }
                else if (strPrevPage.CompareTo(Properties.Resources.IDS_STR_SILVER) == 0)
                {
                    returnValue = oSilver.NotifyChanges(oSilver.nSelectedTabIndex);
                }
                else if (strPrevPage.CompareTo(Properties.Resources.IDS_STR_ALIGN) == 0)
                {
                    // The alignment and color pages take no tab index in their change check.
                    returnValue = oAlignment.NotifyChanges();
                }
                else if (strPrevPage.CompareTo(Properties.Resources.IDS_STR_INFORMATION) == 0)
                {
                    // The Information page only stops its updates and still lets the caller
                    // continue.
                    oInformation.StopUpdate();
                }
            }
            return returnValue;
        }

        #endregion

        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           // Same drag behavior as titlebar_MouseDown, with the same debug text, wired for the
           // left button only.
           App.OutputDebugString("ImageQuality - MainWindow - titlebar_MouseDown -Enter");
            
            DragMove();
            App.OutputDebugString("ImageQuality - MainWindow - titlebar_MouseDown -Exit");
        }
    }
}
