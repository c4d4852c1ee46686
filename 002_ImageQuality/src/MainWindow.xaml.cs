/*
 * Hosts the main window of a card print-adjustment tool. On construction it reads the printer's
 * device-mode XML from a per-printer config file and works out a ribbon description plus the card
 * side each adjustment page applies to. It also creates one reusable instance of every settings
 * page. ShowPage moves the right frame between those pages and sets up the front and back card
 * previews for each one. The card-view event handlers turn rectangles drawn on the front preview
 * canvas into area settings on the active page. The side tables must run before
 * GetRibbonCombinationForCardView, SetCardViewPage or KPanelPathInitialize read their results, and
 * closing or printing first lets the last shown page veto through its NotifyChanges check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using ImageQuality.Pages;
using System.IO;
using XMLParser;
using System.Windows.Input;
using ImageQuality.Controls;
using ImageQuality.Communication;

using System.Collections;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using System.Xml.Serialization;
using AdvancedSettings.Communication;


namespace ImageQuality
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {



        #region
        /// <summary>
        /// Ribbon description built by InitRibbonCombination or InitRibbonCombinationFrontOnBack,
        /// for example "YMCKO Front / K Back": one or two ribbon-and-side pairs joined by a slash.
        /// It stays empty when the device-mode file is missing. GetRibbonCombinationForCardView
        /// splits it into the four strCardView* fields below, and ShowPage re-splits it on most
        /// page changes.
        /// </summary>
        public string RibbonCombination = "";
        public string strBlackPanel = "";
        public string strBlackPanelExtraction = "";
        public string strOverlay1 = "";
        public string strOverlay2 = "";
        /// <summary>
        /// Ribbon value and side label shown on the front and back card previews.
        /// GetRibbonCombinationForCardView fills them from RibbonCombination. ShowPage overwrites
        /// some of them with a single panel letter (O, L, S or P) for the overlay, L, silver and
        /// pearlescent pages. The next page that calls GetRibbonCombinationForCardView restores
        /// them from the ribbon string.
        /// </summary>
        public string strCardViewRibbonValueFront = "";
        public string strCardViewSideFront = "";
        public string strCardViewSideBack = "";
        public string strCardViewRibbonValueBack = "";
        /// <summary>
        /// The page objects are created once in the constructor and reused on every navigation, so
        /// each keeps its own field values, such as the selected tab and pending panel settings,
        /// between visits. ShowPage calls each page's Fill_* method to refresh it, and the
        /// card-view handlers here write drawn areas straight into their public settings fields.
        /// </summary>
        public Information oInformation;
        public BlackExtraction oBlackExtraction;
        public Optimization oColorOptimization;
        public TextBarcode oTextBarcode;
        public BlackOptimization oBlackOptimization;
        public Overlay oOverlay;
        public LPanel oLPanel;
        public Pearlescent oPearlescent;
        public Silver	oSilver;	
        public Alignment oAlignment;
        public HelpAndSupport oHelpAndSupport;
        public HalfPanel oHalfPanel;
        public LookupTables oLookupTables;
        /// <summary>
        /// Set true by ShowPage for "Overlay Panel" and false for "Overlay Panel 2". Both entries
        /// navigate to the same oOverlay instance, and this flag records which of the two was
        /// chosen last.
        /// </summary>
        public bool m_bOverlayPanel1 = true;
        /// <summary>
        /// Multiplier applied to canvas coordinates and sizes before they are stored as area
        /// rectangles in the black extraction and speciality panel handlers. With the value 4, a
        /// rectangle 30 canvas units wide is stored 120 units wide, and a canvas left of 10 becomes
        /// 40.
        /// </summary>
        public int CardRatio = 4;
        /// <summary>
        /// Name of the last page ShowPage displayed. CloseButton_Click and btnPrint_Click pass it
        /// to ShowMessage_NotifyForPropertyChanges so that page can act on unsaved changes. While
        /// it is still empty, that check returns true.
        /// </summary>
        public string m_strPrevPage = "";
        /// <summary>
        /// Set by GetHelpLink from the printer model reported in the printer ID reply. It stays
        /// empty when the model is null or matches none of the tested substrings.
        /// </summary>
        public string m_HelpFileLink = string.Empty;
        #endregion

        /// <summary>
        /// Width of the first grid column, saved by Splitter_DragCompleted just before it collapses
        /// the column to zero star. It is put back on the next toggle.
        /// </summary>
        private GridLength col2;

        /// <summary>
        /// Device-mode settings parsed from the per-printer XML file. The constructor creates the
        /// object before it checks whether the file exists. The side tables, the isX media helpers,
        /// KPanelPathInitialize, ShowPage and the card-view handlers all read from it.
        /// </summary>
        public TelvoTixDevMode m_Devmode;


        /// <summary>
        /// Card side each adjustment page applies to: Front, Back, Both or None. These fields are
        /// assigned together by InitRibbonCombination or InitRibbonCombinationFrontOnBack. LPanel,
        /// PearlescentPanel and SilverPanel are assigned only for YMCKLL, YMCOVIKO and SRDYMCKO
        /// media respectively, and keep their prior value for other media. KPanelPathInitialize
        /// reads BlackExtraction to decide which K-panel images to write.
        /// </summary>
        public OptimizationSide ColorOptimization, BlackExtraction,KOptimization, OverlayPanel ,LPanel,PearlescentPanel,SilverPanel;
        public bool bColorAdjustments = false;

        private const string FILENAME_FRONT_KEY = "FrontCardImageFileName";
        private const string FILENAME_BACK_KEY = "BackCardImageFileName";

        /// <summary>
        /// Equals the Windows DEVMODE dmOrientation value for portrait. When the device mode holds
        /// it, the black extraction handler swaps the x and y axes of drawn rectangles, and the
        /// overlay and L panel handlers rotate the stored area.
        /// </summary>
        private const short DMORIENT_PORTRAIT = 1;

        /// <summary>
        /// Builds the window in a fixed order: XAML components, size limits, help link, page
        /// instances, the initial Information page, then the device mode and ribbon tables. If the
        /// device-mode file does not exist, the constructor returns early. In that case
        /// RibbonCombination stays empty, the card-view strings are not filled and the title text
        /// is not set, although the pages and previews are already in place.
        /// </summary>
        public MainWindow()
        {

            App.OutputDebugString("ImageQuality - MainWindow - Constructor -Enter");
            App.OutputDebugString("ImageQuality - MainWindow - Constructor -Enter");
            // A failure in InitializeComponent is only shown in a message box with the printer
            // name as caption. Construction carries on afterwards, and the later lines use
            // XAML-named elements such as RightFrame, CardCtrlViewFront and TxtTitle.
            try
            {
                App.OutputDebugString("ImageQuality - MainWindow - InitializeComponenet -Enter");
                InitializeComponent();
                App.OutputDebugString("ImageQuality - MainWindow - InitializeComponenet -Exit");
           
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
           
            // Caps the window at 15 units below the maximized primary-screen height and at the
            // full maximized width. These limits apply when btnMaximize_Click or btnRestore_Click
            // switches the window to Maximized.
            this.MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight-15;
            this.MaxWidth = SystemParameters.MaximizedPrimaryScreenWidth;
            // GetHelpLink makes a synchronous call to the printer interface, so construction waits
            // for the printer ID reply before the pages are created.
            GetHelpLink();
            #region
            // Each page is created once here. ShowPage only navigates between these instances and
            // refreshes them, so their state outlives a page change.
            oInformation = new ImageQuality.Pages.Information();
            oBlackExtraction = new ImageQuality.Pages.BlackExtraction();
            oColorOptimization = new ImageQuality.Pages.Optimization();
            oTextBarcode = new ImageQuality.Pages.TextBarcode();
            oOverlay = new ImageQuality.Pages.Overlay();

            oLPanel = new ImageQuality.Pages.LPanel();

            oPearlescent = new ImageQuality.Pages.Pearlescent();
            oSilver=new ImageQuality.Pages.Silver();

            oAlignment = new ImageQuality.Pages.Alignment();
            oHelpAndSupport = new ImageQuality.Pages.HelpAndSupport();
            oBlackOptimization = new ImageQuality.Pages.BlackOptimization();

            oHalfPanel = new ImageQuality.Pages.HalfPanel();
            oLookupTables = new ImageQuality.Pages.LookupTables();

            #endregion
            // The Information page is shown first, before the device mode is parsed. The
            // navigation UI is hidden, so the frame offers no back or forward controls and page
            // changes come only through ShowPage.
            RightFrame.NavigationService.Navigate(oInformation);
            RightFrame.NavigationUIVisibility = NavigationUIVisibility.Hidden;
            // The area manager and the add/remove buttons start hidden on both previews. ShowPage
            // later turns the area manager on only for Black Extraction (front preview) and
            // Overlay Panel.
            CardCtrlViewFront.ShowAddRemoveAreaManager = false;
            CardCtrlViewBack.ShowAddRemoveAreaManager = false;
            CardCtrlViewFront.ShowAddRemoveButton = false;
            CardCtrlViewBack.ShowAddRemoveButton = false;

            // m_Devmode is created before the file check, so methods that read it later find an
            // object with default values even when no file was parsed.
            m_Devmode = new TelvoTixDevMode();
            DevModeParser DevParser = new DevModeParser();

            // The path is ALLUSERSPROFILE plus a fixed config folder and a file name made of the
            // printer's full name, serial number and IP address joined by underscores, ending in
            // .xml. btnPrint_Click builds the same path and hands it to the printer interface.
            string strDevModePath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (App.Current as App).PrinterFullname + "_" + (App.Current as App).PrinterSerialNo + "_" + (App.Current as App).PrinterIPAddress + ".xml";

            App.OutputDebugString(strDevModePath);
            if (System.IO.File.Exists(strDevModePath) == true)
            {
                App.OutputDebugString("ImageQuality - MainWindow - File path exist");
                // The whole file is read into one string, and the reader is closed before parsing.
                // ParseDevmodeXML then fills m_Devmode through its ref parameter.
                StreamReader oworiginalStringReader = new StreamReader(strDevModePath);
                string strOriginalDevmodeXML = oworiginalStringReader.ReadToEnd();
                oworiginalStringReader.Close();
                DevParser.ParseDevmodeXML(ref strOriginalDevmodeXML, ref m_Devmode);


                // printFrontOnBackSide selects the mirrored table, in which the back side is
                // listed first and the Front and Back values are exchanged.
                if (m_Devmode.printFrontOnBackSide == false)
                {
                    InitRibbonCombination((MediaType)m_Devmode.dm.dmMediaType, m_Devmode.printSide);
                }
                else
                {
                    // The arguments are passed back color first. The method swaps its two color
                    // parameters on entry, which restores the device mode's front and back colors.
                    InitRibbonCombinationFrontOnBack((MediaType)m_Devmode.dm.dmMediaType, m_Devmode.printSide, m_Devmode.backColor, m_Devmode.frontColor);
                }
            }
            else
            {
                App.OutputDebugString("ImageQuality - MainWindow - File not found");
                // Returning here skips GetRibbonCombinationForCardView and the title update. The
                // card views then keep empty ribbon strings until a later ShowPage call splits the
                // still-empty RibbonCombination.
                return;
            }

            App.OutputDebugString("ImageQuality - MainWindow - before GetRibbonCombinationForCardView");
            // Runs only after a device mode was parsed and a ribbon table has set
            // RibbonCombination, so the four card-view strings reflect the printer's media and
            // print side.
            GetRibbonCombinationForCardView(this.RibbonCombination);

           
            TxtTitle.Text = (App.Current as App).PrinterName + " - Print Optimization and Adjustment"; 

            App.OutputDebugString("ImageQuality - MainWindow - Constructor -Exit");

        }

        /// <summary>
        /// Asks the printer for its ID XML through JaguarInvoke.GetXML with a "Get Printer ID"
        /// request and a 70240-character buffer, then parses the reply into a PrinterIDInfo. The
        /// help link is chosen from the model string. The checks run in a fixed order and the first
        /// model substring that matches wins. A null model, or one that matches nothing, leaves
        /// m_HelpFileLink unchanged.
        /// </summary>
        public void GetHelpLink()
        {
            string strACKXML = string.Empty;
            StringBuilder outPtrSPrinterReplyXMLData = new StringBuilder(70240);
            PrinterIDInfo oPrinterIDInfo = new PrinterIDInfo();
            SetPrinterID oSetPrinterIDInfoParser = new SetPrinterID();
            // The reply is written into the StringBuilder, whose capacity and the length argument
            // are the same number, and read back with ToString on the next line.
            JaguarInvoke.GetXML((App.Current as App).PrinterName, "Get Printer ID", outPtrSPrinterReplyXMLData, 70240);
            strACKXML = outPtrSPrinterReplyXMLData.ToString();
            oSetPrinterIDInfoParser.GetPrinterIDInformation(strACKXML, ref oPrinterIDInfo);
            // Each test checks the model for null before calling Contains, which would throw on a
            // null string. The order matters only if one model string contains more than one of
            // the tested substrings.
            if (oPrinterIDInfo.model != null && oPrinterIDInfo.model.Contains("ZC300"))
            {
                m_HelpFileLink = "www.cardprinter.example/zc300-info";
            }
            else if (oPrinterIDInfo.model != null && oPrinterIDInfo.model.Contains("ZC100"))
            {
                m_HelpFileLink = "www.cardprinter.example/zc100-info";
            }
            else if (oPrinterIDInfo.model != null && oPrinterIDInfo.model.Contains("ZC150"))
            {
                m_HelpFileLink = "www.cardprinter.example/zc150-info";
            }
            else if (oPrinterIDInfo.model != null && oPrinterIDInfo.model.Contains("ZC350"))
            {
                m_HelpFileLink = "www.cardprinter.example/zc350-info";
            }
        }

        /// <summary>
        /// This method is invoked when the Apply Button is clicked in the BlackPanel(Front) This extracts the Order 
        /// and the Total Area and stores it in the pKPanelSettingsF and also sets the imagepreview colorExtraction
        /// and invokes the getbufferForExtraction and SetForExtraction 
        /// </summary>
        private void CardViewControl_BlackExtractionEventHandlerMethod(object sender, RoutedEventArgs e)
        {
            // Handles whichever tab the Black Extraction page has selected: tab 0 writes into
            // pKPanelSettingsF, and any other index writes into pKPanelSettingsB. For both tabs,
            // the rectangles come from the front preview canvas and CardCtrlViewFront builds the
            // preview buffer. The result is then displayed on CardCtrlViewBack, which ShowPage
            // made visible for this page.
            App.OutputDebugString("ImageQuality - MainWindow - CardViewControl_BlackExtractionEventHandlerMethod -Enter");
            Canvas canvasTemp = CardCtrlViewFront.imageCanvas;
            int intTemp = 0;
            // OfType is evaluated lazily, so the canvas children are enumerated when each foreach
            // runs, after the area array has been allocated.
            IEnumerable<Rectangle> childRectangles = canvasTemp.Children.OfType<Rectangle>();
            if (oBlackExtraction.nSelectedTabIndex == 0) //Front
            {
                // The area array gets one slot per canvas child. intTemp fills slots in the order
                // the Rectangle children are enumerated, starting again from 0 for this tab.
                oBlackExtraction.pKPanelSettingsF.Area = new XMLParser.RECTF[(canvasTemp.Children.Count)];
                intTemp = 0;
                foreach (var item in childRectangles)
                {

                    // Orientation is read from the device mode of the application's main window.
                    // In portrait the axes are swapped: canvas Top becomes left and canvas Left
                    // becomes top, with Height and Width exchanged. Example with CardRatio 4 and a
                    // rectangle at Left 10, Top 20, Width 30, Height 40: left 80, top 40, right
                    // 80+160=240, bottom 40+120=160.
                    if (((MainWindow)(App.Current).MainWindow).m_Devmode.dm.dmOrientation == DMORIENT_PORTRAIT)
                    {
                       

                        oBlackExtraction.pKPanelSettingsF.Area[intTemp].left = (float)(Canvas.GetTop(item) * CardRatio);
                        oBlackExtraction.pKPanelSettingsF.Area[intTemp].top = (float)((Canvas.GetLeft(item) * CardRatio));
                        oBlackExtraction.pKPanelSettingsF.Area[intTemp].right = (float)(oBlackExtraction.pKPanelSettingsF.Area[intTemp].left + item.Height * CardRatio);
                        oBlackExtraction.pKPanelSettingsF.Area[intTemp].bottom = (float)(oBlackExtraction.pKPanelSettingsF.Area[intTemp].top + item.Width * CardRatio);
                    }
                    else
                    {
                       
                        // Landscape keeps the axes. The same rectangle gives left 40, top 80,
                        // right 40+120=160, bottom 80+160=240, so right and bottom are always the
                        // scaled origin plus the scaled size.
                        oBlackExtraction.pKPanelSettingsF.Area[intTemp].left = (float)(Canvas.GetLeft(item) * CardRatio);
                        oBlackExtraction.pKPanelSettingsF.Area[intTemp].top = (float)((Canvas.GetTop(item) * CardRatio));
                        oBlackExtraction.pKPanelSettingsF.Area[intTemp].right = (float)(oBlackExtraction.pKPanelSettingsF.Area[intTemp].left + item.Width * CardRatio);
                        oBlackExtraction.pKPanelSettingsF.Area[intTemp].bottom = (float)(oBlackExtraction.pKPanelSettingsF.Area[intTemp].top + item.Height * CardRatio);
                    }
                    // Advances to the next array slot once per rectangle.
                    intTemp = intTemp + 1;
                }
                // areaCnt is taken from the canvas child count after the array has been filled.
                // The next lines hand the settings to the preview control in that state.
                oBlackExtraction.pKPanelSettingsF.areaCnt=canvasTemp.Children.Count;
                ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SetPreviewForBlackExtraction(oBlackExtraction.nSelectedExtractLocationF);
                // SetPreviewForBlackExtraction has already been given the selected extract
                // location. GetBlackExtractionBuffer then builds the image from the new areas and
                // that same location, and the back preview displays the returned BitmapSource.
                BitmapSource bufferDataFront = (((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.GetBlackExtractionBuffer(oBlackExtraction.pKPanelSettingsF, oBlackExtraction.nSelectedExtractLocationF));
                ((MainWindow)(App.Current).MainWindow).CardCtrlViewBack.DisplayImageForBlackExtraction(bufferDataFront);
                // The Apply button state is refreshed last, after the settings hold the new areas.
                oBlackExtraction.UpdateApplyBtnStatusFront();
            }
            else    //Back
            {
                // The back tab repeats the front steps with pKPanelSettingsB and
                // nSelectedExtractLocationB. The source canvas and the control that builds the
                // buffer are still the front ones.
                oBlackExtraction.pKPanelSettingsB.Area = new XMLParser.RECTF[(canvasTemp.Children.Count)];
                intTemp = 0;
                foreach (var item in childRectangles)
                {
                    if (((MainWindow)(App.Current).MainWindow).m_Devmode.dm.dmOrientation == DMORIENT_PORTRAIT)
                    {                       

                        // Same portrait axis swap as the front branch: canvas Top to left, canvas
                        // Left to top, Height to the horizontal extent and Width to the vertical.
                        oBlackExtraction.pKPanelSettingsB.Area[intTemp].left = (float)(Canvas.GetTop(item) * CardRatio);
                        oBlackExtraction.pKPanelSettingsB.Area[intTemp].top = (float)((Canvas.GetLeft(item) * CardRatio));
                        oBlackExtraction.pKPanelSettingsB.Area[intTemp].right = (float)(oBlackExtraction.pKPanelSettingsB.Area[intTemp].left + item.Height * CardRatio);
                        oBlackExtraction.pKPanelSettingsB.Area[intTemp].bottom = (float)(oBlackExtraction.pKPanelSettingsB.Area[intTemp].top + item.Width * CardRatio);
                    }
                    else
                    {
                        // Landscape keeps canvas Left as left and Top as top, scaled by CardRatio.
                        oBlackExtraction.pKPanelSettingsB.Area[intTemp].left = (float)(Canvas.GetLeft(item) * CardRatio);
                        oBlackExtraction.pKPanelSettingsB.Area[intTemp].top = (float)((Canvas.GetTop(item) * CardRatio));
                        oBlackExtraction.pKPanelSettingsB.Area[intTemp].right = (float)(oBlackExtraction.pKPanelSettingsB.Area[intTemp].left + item.Width * CardRatio);
                        oBlackExtraction.pKPanelSettingsB.Area[intTemp].bottom = (float)(oBlackExtraction.pKPanelSettingsB.Area[intTemp].top + item.Height * CardRatio);
                    }
                    intTemp = intTemp + 1;
                }


                // The back branch keeps the front branch's order: count, preview location, buffer,
                // display on the back preview, then Apply button state.
                oBlackExtraction.pKPanelSettingsB.areaCnt = canvasTemp.Children.Count;
                ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SetPreviewForBlackExtraction(oBlackExtraction.nSelectedExtractLocationB);
                {
                    // The buffer is built from the back settings but by the front preview control,
                    // and then shown on CardCtrlViewBack.
                    BitmapSource bufferDataBack = (((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.GetBlackExtractionBuffer(oBlackExtraction.pKPanelSettingsB, oBlackExtraction.nSelectedExtractLocationB));
                    ((MainWindow)(App.Current).MainWindow).CardCtrlViewBack.DisplayImageForBlackExtraction(bufferDataBack);
                    oBlackExtraction.UpdateApplyBtnStatusBack();
                }
            }
            App.OutputDebugString("ImageQuality - MainWindow - CardViewControl_BlackExtractionEventHandlerMethod -Exit");
        }

        /// <summary>
        /// Turns the rectangle drawn on the front preview into the area of the active speciality
        /// page (Overlay Panel, L Panel or Silver Panel) for that page's selected tab. Coordinates
        /// are scaled by CardRatio without swapping axes. When an overlay Location or an L-panel or
        /// silver Type is 1 or 2, the area is stored, the Apply button is refreshed and the method
        /// returns with the canvas untouched. Other values push the whole settings object into the
        /// preview, and the method ends by clearing the front canvas, which also happens for pages
        /// without a branch here.
        /// </summary>
        private void CardViewControl_SpecialityPanelEventHandlerMethod(object sender, RoutedEventArgs e)
        {
             // area starts as a new RECTF and each rectangle overwrites it. After the loop it
             // holds the bounds of the last Rectangle child in enumeration order.
             RECTF area = new RECTF(); 
            Canvas canvasTemp = CardCtrlViewFront.imageCanvas;
            IEnumerable<Rectangle> childRectangles = canvasTemp.Children.OfType<Rectangle>();

            foreach (var item in childRectangles)
            {
                // Scaled but not rotated. A rectangle at Left 10, Top 20, size 30 by 40 with
                // CardRatio 4 gives left 40, top 80, right 160, bottom 240.
                area.left = (float)(Canvas.GetLeft(item) * CardRatio);
                area.top = (float)((Canvas.GetTop(item) * CardRatio));
                area.right = (float)(area.left + item.Width * CardRatio);
                area.bottom = (float)(area.top + item.Height * CardRatio);
            }
            ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SelectedArea = area;
            // SelectedArea on the preview has just been set to the unrotated area, and the
            // portrait branches below replace it with the rotated one. Dispatch uses the exact
            // page name that ShowPage stored in SelectedPage, so "Overlay Panel 2" matches no
            // branch here.
            if (CardCtrlViewFront.SelectedPage == "Overlay Panel")
            {
                // Tab index 0 is the front overlay settings (pOverlayF1). Any other index uses the
                // back settings (pOverlayB1).
                if (oOverlay.nSelectedTabIndex == 0)//Front
                {
                    oOverlay.pOverlayF1.Area = area;

                    // For Location 1 or 2, the area stays on the page settings and the method
                    // returns before the canvas clear, so the drawn rectangle stays visible. Other
                    // locations hand pOverlayF1 to the preview and drop to the clear.
                    if (oOverlay.pOverlayF1.Location == 1 || oOverlay.pOverlayF1.Location == 2)
                    {
                        if (((MainWindow)(App.Current).MainWindow).m_Devmode.dm.dmOrientation == DMORIENT_PORTRAIT)
                        {
                            // Portrait turns the area a quarter turn using the canvas width scaled
                            // by CardRatio. The new left and right take the old top and bottom,
                            // and the new top and bottom are measured back from that width. With
                            // ActualWidth 200 (800 scaled) and area 40, 80, 160, 240, the result
                            // is left 80, top 800-160=640, right 240, bottom 800-40=760.
                            XMLParser.RECTF tempArea = new RECTF();
                            tempArea.left = oOverlay.pOverlayF1.Area.top;
                            tempArea.top = (float)(canvasTemp.ActualWidth * CardRatio - oOverlay.pOverlayF1.Area.right);
                            tempArea.right = oOverlay.pOverlayF1.Area.bottom;
                            tempArea.bottom = (float)(canvasTemp.ActualWidth * CardRatio - oOverlay.pOverlayF1.Area.left);
                            ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SelectedArea = tempArea;
                            oOverlay.pOverlayF1.Area = tempArea;
                        }
                        // The Apply button state reflects the area just stored, and the early
                        // return skips the canvas clear at the end of the method.
                        oOverlay.UpdateApplyBtnStatusFront();
                        return;
                    }
                    else
                    {
                        ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SetOverlaySettings = oOverlay.pOverlayF1;
                    }
                }
                else                //Back
                {
                    // The back tab follows the same steps with pOverlayB1 and
                    // UpdateApplyBtnStatusBack, including the portrait rotation against the canvas
                    // width.
                    oOverlay.pOverlayB1.Area = area;

                    if (oOverlay.pOverlayB1.Location == 1 || oOverlay.pOverlayB1.Location == 2)
                    {
                        if (((MainWindow)(App.Current).MainWindow).m_Devmode.dm.dmOrientation == DMORIENT_PORTRAIT)
                        {
                            // Same quarter-turn rotation as the front branch. The preview's
                            // SelectedArea and pOverlayB1.Area both receive the rotated rectangle.
                            XMLParser.RECTF tempArea = new RECTF();
                            tempArea.left = oOverlay.pOverlayB1.Area.top;
                            tempArea.top = (float)(canvasTemp.ActualWidth * CardRatio - oOverlay.pOverlayB1.Area.right);
                            tempArea.right = oOverlay.pOverlayB1.Area.bottom;
                            tempArea.bottom = (float)(canvasTemp.ActualWidth * CardRatio - oOverlay.pOverlayB1.Area.left);
                            ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SelectedArea = tempArea;
                            oOverlay.pOverlayB1.Area = tempArea;
                        }

                        oOverlay.UpdateApplyBtnStatusBack();
                        return;
                    }
                    else
                    {
                        ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SetOverlaySettings = oOverlay.pOverlayB1;
                    }
                }
            }
            else if (CardCtrlViewFront.SelectedPage == "L Panel")
            {
                // L Panel tests the laminate settings' Type instead of Location, with the same
                // 1-or-2 test, portrait rotation and early return as the overlay branch.
                if (oLPanel.nSelectedTabIndex == 0)//Front
                {
                    oLPanel.pLaminateF1.Area = area;

                    if (oLPanel.pLaminateF1.Type == 1 || oLPanel.pLaminateF1.Type == 2)
                    {
                        if (((MainWindow)(App.Current).MainWindow).m_Devmode.dm.dmOrientation == DMORIENT_PORTRAIT)
                        {
                            // Rotated exactly as in the overlay branch: the old top becomes left,
                            // the old bottom becomes right, and top and bottom are taken back from
                            // the scaled canvas width.
                            XMLParser.RECTF tempArea = new RECTF();
                            tempArea.left = oLPanel.pLaminateF1.Area.top;
                            tempArea.top = (float)(canvasTemp.ActualWidth * CardRatio - oLPanel.pLaminateF1.Area.right);
                            tempArea.right = oLPanel.pLaminateF1.Area.bottom;
                            tempArea.bottom = (float)(canvasTemp.ActualWidth * CardRatio - oLPanel.pLaminateF1.Area.left);
                            ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SelectedArea = tempArea;
                            oLPanel.pLaminateF1.Area = tempArea;
                        }
                        oLPanel.UpdateApplyBtnStatusFront();
                        return;
                    }
                    else
                    {
                        ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SetLaminateSettings = oLPanel.pLaminateF1;
                    }
                }
                else                //Back
                {
                    // Back laminate settings use the same Type test and rotation, then
                    // UpdateApplyBtnStatusBack.
                    oLPanel.pLaminateB1.Area = area;

                    if (oLPanel.pLaminateB1.Type == 1 || oLPanel.pLaminateB1.Type == 2)
                    {
                        if (((MainWindow)(App.Current).MainWindow).m_Devmode.dm.dmOrientation == DMORIENT_PORTRAIT)
                        {
                            XMLParser.RECTF tempArea = new RECTF();
                            tempArea.left = oLPanel.pLaminateB1.Area.top;
                            tempArea.top = (float)(canvasTemp.ActualWidth * CardRatio - oLPanel.pLaminateB1.Area.right);
                            tempArea.right = oLPanel.pLaminateB1.Area.bottom;
                            tempArea.bottom = (float)(canvasTemp.ActualWidth * CardRatio - oLPanel.pLaminateB1.Area.left);
                            ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SelectedArea = tempArea;
                            oLPanel.pLaminateB1.Area = tempArea;
                        }

                        oLPanel.UpdateApplyBtnStatusBack();
                        return;
                    }
                    else
                    {
                        ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SetLaminateSettings = oLPanel.pLaminateB1;
                    }
                }
            }
            else if (CardCtrlViewFront.SelectedPage == "Silver Panel")
            {
                // Silver Panel stores the drawn area for Type 1 or 2 with no portrait rotation, so
                // the scaled canvas coordinates are kept as drawn in every orientation.
                if (oSilver.nSelectedTabIndex == 0)//Front
                {
                    oSilver.pSilverDyeF.Area = area;

                    if (oSilver.pSilverDyeF.Type == 1 || oSilver.pSilverDyeF.Type == 2)
                    {
                        oSilver.UpdateApplyBtnStatusFront();
                        return;
                    }
                    else 
                        ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SetSilverDyeSettings = oSilver.pSilverDyeF;
                }
                else                //Back
                {
                    // The back silver settings follow the front steps, and any Type other than 1
                    // or 2 hands pSilverDyeB to the preview.
                    oSilver.pSilverDyeB.Area = area;

                    if (oSilver.pSilverDyeB.Type == 1 || oSilver.pSilverDyeB.Type == 2)
                    {
                        oSilver.UpdateApplyBtnStatusBack();
                        return;
                    }
                    else
                        ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.SetSilverDyeSettings = oSilver.pSilverDyeB;
                }
            }
            ((MainWindow)(App.Current).MainWindow).CardCtrlViewFront.imageCanvas.Children.Clear();
        }

        /// <summary>
        /// Refreshes the Apply button state of the active speciality or Black Extraction page for
        /// its selected tab, chosen by the page name in SelectedPage. Other pages are left as they
        /// are, and neither the sender nor the event data is read.
        /// </summary>
        private void CardViewControl_UnitChangeMethod(object sender, RoutedEventArgs e)
        {
            if (CardCtrlViewFront.SelectedPage == "Overlay Panel")
            {
                if (oOverlay.nSelectedTabIndex == 0) //Front
                {
                    oOverlay.UpdateApplyBtnStatusFront();
                }
                else
                {
                    oOverlay.UpdateApplyBtnStatusBack();
                }
            }
            else if (CardCtrlViewFront.SelectedPage == "L Panel")
            {
                if (oLPanel.nSelectedTabIndex == 0) //Front
                {
                    oLPanel.UpdateApplyBtnStatusFront();
                }
                else
                {
                    oLPanel.UpdateApplyBtnStatusBack();
                }
            }
            else if (CardCtrlViewFront.SelectedPage == "Silver Panel")
            {
                if (oSilver.nSelectedTabIndex == 0) //Front
                {
                    oSilver.UpdateApplyBtnStatusFront();
                }
                else
                {
                    oSilver.UpdateApplyBtnStatusBack();
                }
            }
            else if (CardCtrlViewFront.SelectedPage == "Black Extraction")
            {
                if (oBlackExtraction.nSelectedTabIndex == 0) //Front
                {
                    oBlackExtraction.UpdateApplyBtnStatusFront();
                }
                else
                {
                    oBlackExtraction.UpdateApplyBtnStatusBack();
                }
            }
        }
        /// <summary>
        /// Split the Ribboncombination string and stores it in two parts i.e CardCtrlViewFront and CardCtrlViewBack
        /// based on the page
        /// </summary>
        /// <param name="strRibbonCombinaion"></param>
        private void GetRibbonCombinationForCardView(string strRibbonCombinaion)
        {
            App.OutputDebugString("ImageQuality - MainWindow - GetRibbonCombinationForCardView -Enter");
            string[] arrTemp;

            // Splitting on both '/' and ' ' with empty entries removed turns "YMCKO Front / K
            // Back" into YMCKO, Front, K, Back: one ribbon value and one side label for each card
            // face.
            char[] separator = new char[] { '/', ' ' };

            arrTemp = strRibbonCombinaion.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            // In normal order the first pair is the front. With front-on-back, the first pair is
            // the back, because that table names the back side first. For "YMCKO Back / K Front",
            // the back fields get YMCKO and Back and the front fields get K and Front.
            if (m_Devmode.printFrontOnBackSide == false)
            {
                // An empty ribbon string, such as when no device mode was read, leaves all four
                // fields unchanged. A single-pair string like "YMCK Front" sets only the first
                // pair, and the other pair keeps its previous values.
                if (arrTemp.Length != 0)
                {
                    strCardViewRibbonValueFront = arrTemp[0];
                    strCardViewSideFront = arrTemp[1];

                    // Only a string with more than two tokens fills the second face, so a
                    // single-sided ribbon never touches it.
                    if (arrTemp.Length > 2)
                    {
                        strCardViewRibbonValueBack = arrTemp[2];
                        strCardViewSideBack = arrTemp[3];
                    }
                }
            }
            else
            {
                // The same split with the roles exchanged: tokens 0 and 1 describe the back,
                // tokens 2 and 3 the front.
                if (arrTemp.Length != 0)
                {
                    strCardViewRibbonValueBack = arrTemp[0];
                    strCardViewSideBack = arrTemp[1];

                    if (arrTemp.Length > 2)
                    {
                        strCardViewRibbonValueFront = arrTemp[2];
                        strCardViewSideFront = arrTemp[3];
                    }
                }
            }
            App.OutputDebugString("ImageQuality - MainWindow - GetRibbonCombinationForCardView -Exit");
        }

        /// <summary>
        /// Gets the Optionization Side (optimization) for Front and Optimization Back
        /// </summary>
        /// <param name="MediaType"></param>
        /// <param name="nSide"></param>
        private void InitRibbonCombination(MediaType MediaType, PrintSide nSide)
        {
            // Maps media type, print side and the per-side print types to a ribbon string and to
            // the side each adjustment page applies to. Single-side jobs use the front only. A
            // dual-side job with the full ribbon on both sides gives Both. Otherwise color
            // and overlay go to the front and K to the back.
            App.OutputDebugString("ImageQuality - MainWindow - InitRibbonCombination -Enter");
            // The colors are read through Application.MainWindow cast to MainWindow, not through
            // this, so during construction they come from this window only if that property
            // already refers to it.
            Print_Type FrontColor;
            Print_Type BackColor;
            FrontColor = (App.Current.MainWindow as MainWindow).m_Devmode.frontColor;
            BackColor = (App.Current.MainWindow as MainWindow).m_Devmode.backColor;
            // Each case assigns RibbonCombination and the four common side fields on every path
            // (ColorOptimization, KOptimization, BlackExtraction and OverlayPanel), plus the
            // speciality field for its ribbon. Any print side other than Both, including Back,
            // gets the front-only entries in this table.
            switch (MediaType)
            {
                case MediaType.DMMEDIA_YMCOVIKO:
                    if (nSide != PrintSide.Both)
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
                        // Both sides must be YMCPKO for the Both entries. Any other pair gives the
                        // split ribbon, with color, overlay and pearlescent on the front, K on the
                        // back and black extraction off.
                        if (FrontColor == Print_Type.PRINT_TYPE_YMCPKO && BackColor == Print_Type.PRINT_TYPE_YMCPKO)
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

                case MediaType.DMMEDIA_SRDYMCKO:
                    // The SDYMCKO ribbon follows the YMCPKO pattern, with SilverPanel in place of
                    // PearlescentPanel.
                    if (nSide != PrintSide.Both)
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
                        // Both sides must be SDYMCKO for the Both entries. Otherwise the silver
                        // and color panels stay on the front and K goes to the back.
                        if (FrontColor == Print_Type.PRINT_TYPE_SDYMCKO && BackColor == Print_Type.PRINT_TYPE_SDYMCKO)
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

                case MediaType.DMMEDIA_YMCKLL:
                    // OverlayPanel is None on every YMCKLL path, and LPanel follows the side of
                    // the color panel.
                    if (nSide != PrintSide.Both)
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
                        // A YMCKLL pair on both sides gives Both. Any other pair gives "YMCLL
                        // Front / K Back", with LPanel on the front only.
                        if (FrontColor == Print_Type.PRINT_TYPE_YMCKLL && BackColor == Print_Type.PRINT_TYPE_YMCKLL)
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

                case MediaType.DMMEDIA_YMC:
                    // YMC has no K panel, so K optimisation and black extraction are None on both
                    // paths. Print types are not checked: dual-sided gives color on Both.
                    if (nSide != PrintSide.Both)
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

                case MediaType.DMMEDIA_YMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    else
                    {
                        // A YMCKO front is enough for the Both entries whatever the back type, so
                        // the first two branches give the same result. A YMCO front with a MONO_K
                        // back, and every remaining pair, give "YMCO Front / K Back" with black
                        // extraction off.
                        if (FrontColor == Print_Type.PRINT_TYPE_YMCKO && BackColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            RibbonCombination = "YMCKO Front / YMCKO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else if (FrontColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            RibbonCombination = "YMCKO Front / YMCKO Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else if (FrontColor == Print_Type.PRINT_TYPE_YMCO && BackColor == Print_Type.PRINT_TYPE_MONO_K)
                        {
                            RibbonCombination = "YMCO Front / K Back";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Back;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Front;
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

                case MediaType.DMMEDIA_YMCKOO:
                    // Print types are not checked for YMCKOO: dual-sided always gives the full
                    // YMCKO entries on Both, and single-sided gives them on the front.
                    if (nSide != PrintSide.Both)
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

                case MediaType.DMMEDIA_YMCK:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCK Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        // There are three outcomes. Both YMCK gives Both. A front that is not YMCK
                        // puts the color side on the back ("K Front / YMCK Back", color and
                        // extraction Back). A YMCK front with any other back gives "YMCK Front / K
                        // Back". K optimisation is Both in both split cases.
                        if (FrontColor == Print_Type.PRINT_TYPE_YMCK && BackColor == Print_Type.PRINT_TYPE_YMCK)
                        {
                            RibbonCombination = "YMCK Front / YMCK Back";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else if (FrontColor != Print_Type.PRINT_TYPE_YMCK)
                        {
                            RibbonCombination = "K Front / YMCK Back";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Back;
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
                    break;
                case MediaType.DMMEDIA_HALF_YMCKO:
                    // The print side is tested first here, the reverse of most cases. A YMCKO pair
                    // gives Both. Anything else keeps color, extraction and overlay on the front
                    // while K covers both sides.
                    if (nSide == PrintSide.Both)
                    {
                        if (FrontColor == Print_Type.PRINT_TYPE_YMCKO && BackColor == Print_Type.PRINT_TYPE_YMCKO)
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
                    else
                    {
                        RibbonCombination = "YMCKO Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.Front;
                    }

                    break;



                case MediaType.DMMEDIA_WROKRO:
                    // The WrO, SrO and GrO ribbons that follow enable only K and overlay
                    // adjustments; ColorOptimization and BlackExtraction are None on every path.
                    // Dual-sided names KrO for the back.
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "WrO Front / KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "WrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    break;
                case MediaType.DMMEDIA_SROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "SrO Front / KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "SrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    break;
                case MediaType.DMMEDIA_GROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "GrO Front / KrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "GrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    break;

                case MediaType.DMMEDIA_MONOBLACK:
                // Both mono black media types share this case, and only K optimisation is enabled,
                // on Both or on the front.
                case MediaType.DMMEDIA_K:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "K Front / K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                case MediaType.DMMEDIA_KDO:
                    // KdO enables color and overlay adjustments but not K, and its print types are
                    // not checked.
                    if (nSide != PrintSide.Both)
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
                case MediaType.DMMEDIA_KRO:
                    // KrO enables K and overlay but no color, on the front or on Both.
                    if (nSide != PrintSide.Both)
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
                case MediaType.DMMEDIA_MONOSILVER:
                case MediaType.DMMEDIA_MONORED:
                case MediaType.DMMEDIA_MONOBLUE:
                case MediaType.DMMEDIA_MONOGREEN:
                case MediaType.DMMEDIA_MONOGOLD:
                    // The colored mono ribbons are written as K in the ribbon string and get the
                    // same K-only entries as the mono black case.
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "K Front / K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                case MediaType.DMMEDIA_OVERLAY:
                    // An overlay-only ribbon enables only the overlay page.
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "O Front / O Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "O Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Front;
                    }
                    break;
                case MediaType.DMMEDIA_WRKR:
                    // WrKr enables no adjustment on any side. The ribbon string is still set, so
                    // the card views can show it.
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "Wr Front / Kr Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "Wr Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;

                // MONOWHITE is handled like K.
                case MediaType.DMMEDIA_MONOWHITE:
                    // Same entries as the K case: "K Front" or "K Front / K Back" with only K
                    // optimisation.
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "K Front / K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                default:
                    //wrong media
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCK Front";
                        ColorOptimization = OptimizationSide.Front;
                        KOptimization = OptimizationSide.Front;
                        BlackExtraction = OptimizationSide.Front;
                        OverlayPanel = OptimizationSide.None; ;
                    }
                    else
                    {
                        if (FrontColor == Print_Type.PRINT_TYPE_YMCK && BackColor == Print_Type.PRINT_TYPE_YMCK)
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
        /// <summary>
        /// This method is used to find the Optimization setting when 
        /// the Print Side is DUALSide and FrontOnBackFlag as is ON
        /// </summary>
        /// <param name="mediaType"></param>
        /// <param name="nSide"></param>
        /// <param name="FrontColor"></param>
        /// <param name="BackColor"></param>
        private void InitRibbonCombinationFrontOnBack(MediaType mediaType, PrintSide nSide, Print_Type FrontColor, Print_Type BackColor)
        {
            App.OutputDebugString("ImageQuality - MainWindow - InitRibbonCombinationFrontOnBack -Enter");
            // These three assignments swap the two color parameters. The constructor passes
            // backColor as FrontColor and frontColor as BackColor, so after the swap FrontColor
            // holds m_Devmode.frontColor and BackColor holds m_Devmode.backColor.
            Print_Type TempColor = BackColor;
            BackColor = FrontColor;
            FrontColor = TempColor;
            // Any print side other than Both gives the back-only entries in this table, and the
            // ribbon string names the back side first so that GetRibbonCombinationForCardView
            // assigns its first pair to the back.
            switch (mediaType)
            {
                // This table mirrors InitRibbonCombination, with Front and Back
                // exchanged and the back side named first.
                case MediaType.DMMEDIA_YMCOVIKO:
                    if (nSide != PrintSide.Both)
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
                        // Both sides must be YMCPKO for the Both entries. Otherwise color, overlay
                        // and pearlescent go to the back and K goes to the front.
                        if (FrontColor == Print_Type.PRINT_TYPE_YMCPKO && BackColor == Print_Type.PRINT_TYPE_YMCPKO)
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

                case MediaType.DMMEDIA_SRDYMCKO:
                    if (nSide != PrintSide.Both)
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
                        // The SDYMCKO pattern is mirrored: the silver and color panels go to the
                        // back in the split case.
                        if (FrontColor == Print_Type.PRINT_TYPE_SDYMCKO && BackColor == Print_Type.PRINT_TYPE_SDYMCKO)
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

                case MediaType.DMMEDIA_YMCKLL:
                    if (nSide != PrintSide.Both)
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
                        // LPanel is placed on the back in the split case, and the overlay page
                        // stays None throughout.
                        if (FrontColor == Print_Type.PRINT_TYPE_YMCKLL && BackColor == Print_Type.PRINT_TYPE_YMCKLL)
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

                case MediaType.DMMEDIA_YMC:
                    // Print types are not checked. Dual-sided YMC enables color on Both, and
                    // single-sided enables it on the back.
                    if (nSide != PrintSide.Both)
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

                case MediaType.DMMEDIA_YMCKO:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCKO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    else
                    {
                        // Trace for a device-mode front of YMCKO and back of MONO_K: the pair is
                        // not both YMCKO, BackColor is not YMCKO, and the YMCO-back and
                        // MONO_K-front test fails, so the final branch gives "YMCO Back / K
                        // Front". Only a YMCKO back selects the Both entries in the second branch.
                        if (FrontColor == Print_Type.PRINT_TYPE_YMCKO && BackColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            RibbonCombination = "YMCKO Back / YMCKO Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else if (BackColor == Print_Type.PRINT_TYPE_YMCKO)
                        {
                            RibbonCombination = "YMCKO Back / YMCKO Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.Both;
                        }
                        else if (BackColor == Print_Type.PRINT_TYPE_YMCO && FrontColor == Print_Type.PRINT_TYPE_MONO_K)
                        {
                            RibbonCombination = "YMCO Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.None;
                            OverlayPanel = OptimizationSide.Back;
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

                case MediaType.DMMEDIA_YMCKOO:
                    // Print types are not checked for YMCKOO here either.
                    if (nSide != PrintSide.Both)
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

                case MediaType.DMMEDIA_YMCK:
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCK Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        // A YMCK FrontColor with a non-YMCK back gives "K Back / YMCK Front", with
                        // color and extraction on the front. Any other non-matching pair puts the
                        // color side on the back. K optimisation is Both in both split branches.
                        if (FrontColor == Print_Type.PRINT_TYPE_YMCK && BackColor == Print_Type.PRINT_TYPE_YMCK)
                        {
                            RibbonCombination = "YMCK Back / YMCK Front";
                            ColorOptimization = OptimizationSide.Both;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Both;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else if (FrontColor == Print_Type.PRINT_TYPE_YMCK)
                        {
                            RibbonCombination = "K Back / YMCK Front";
                            ColorOptimization = OptimizationSide.Front;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Front;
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
                case MediaType.DMMEDIA_HALF_YMCKO:
                    // A YMCKO pair gives Both. Otherwise color, extraction and overlay go to the
                    // back, with K on Both.
                    if (nSide == PrintSide.Both)
                    {
                        if (FrontColor == Print_Type.PRINT_TYPE_YMCKO && BackColor == Print_Type.PRINT_TYPE_YMCKO)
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
                    else
                    {
                        RibbonCombination = "YMCKO Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.Back;
                    }

                    break;



                case MediaType.DMMEDIA_WROKRO:
                    // The WrO, SrO and GrO cases mirror the normal table, with KrO named for the
                    // front when dual-sided, and only K and overlay enabled.
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "WrO Back / KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "WrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    break;
                case MediaType.DMMEDIA_SROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "SrO Back / KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "SrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    break;
                case MediaType.DMMEDIA_GROKRO:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "GrO Back / KrO Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "GrO Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    break;

                // MONOBLACK always gives "K Back" whatever the print side, unlike the K ribbons in
                // the next case.
                case MediaType.DMMEDIA_MONOBLACK:
                    RibbonCombination = "K Back";
                    ColorOptimization = OptimizationSide.None;
                    KOptimization = OptimizationSide.Back;
                    BlackExtraction = OptimizationSide.None;
                    OverlayPanel = OptimizationSide.None;
                    break;

                case MediaType.DMMEDIA_K:
                // The K and colored mono ribbons share this case. They give "K Back / K Front"
                // with K on Both, or "K Back" with K on the back.
                case MediaType.DMMEDIA_MONOSILVER:
                case MediaType.DMMEDIA_MONORED:
                case MediaType.DMMEDIA_MONOBLUE:
                case MediaType.DMMEDIA_MONOGREEN:
                case MediaType.DMMEDIA_MONOGOLD:
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "K Back / K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;

                case MediaType.DMMEDIA_KDO:
                    // KdO enables color and overlay on the back, or on Both when dual-sided.
                    if (nSide != PrintSide.Both)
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

                case MediaType.DMMEDIA_KRO:
                    // KrO enables K and overlay on the back, or on Both.
                    if (nSide != PrintSide.Both)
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

                case MediaType.DMMEDIA_OVERLAY:
                    // Only the overlay page is enabled.
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "O Back / O Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Both;
                    }
                    else
                    {
                        RibbonCombination = "O Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.Back;
                    }
                    break;

                case MediaType.DMMEDIA_WRKR:
                    // No adjustment is enabled on either path.
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "Wr Back / Kr Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "Wr Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.None;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;

                case MediaType.DMMEDIA_MONOWHITE:
                    // Treated like the K case, with the back named first.
                    if (nSide == PrintSide.Both)
                    {
                        RibbonCombination = "K Back / K Front";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Both;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        RibbonCombination = "K Back";
                        ColorOptimization = OptimizationSide.None;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.None;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                case MediaType.DMMEDIA_UCYMCK:
                    // A PRINT_TYPE_COLOR front gives "UcYMC Back / K Front" with black extraction
                    // on the front. Both YMCK gives Both. Every other pair gives the same entries
                    // as the COLOR branch.
                    if (nSide == PrintSide.Both)
                    {
                        if (FrontColor == Print_Type.PRINT_TYPE_COLOR)
                        {
                            RibbonCombination = "UcYMC Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Front;
                            BlackExtraction = OptimizationSide.Front;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else if (FrontColor == Print_Type.PRINT_TYPE_YMCK && BackColor == Print_Type.PRINT_TYPE_YMCK)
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
                    else
                    {
                        RibbonCombination = "UcYMCK Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.None;
                    }
                    break;
                default:
                    //wrong media
                    if (nSide != PrintSide.Both)
                    {
                        RibbonCombination = "YMCK Back";
                        ColorOptimization = OptimizationSide.Back;
                        KOptimization = OptimizationSide.Back;
                        BlackExtraction = OptimizationSide.Back;
                        OverlayPanel = OptimizationSide.None;
                    }
                    else
                    {
                        if(FrontColor == Print_Type.PRINT_TYPE_COLOR)
                        {
                            RibbonCombination = "YMCK Back / K Front";
                            ColorOptimization = OptimizationSide.Back;
                            KOptimization = OptimizationSide.Both;
                            BlackExtraction = OptimizationSide.Back;
                            OverlayPanel = OptimizationSide.None;
                        }
                        else if (FrontColor == Print_Type.PRINT_TYPE_YMCK && BackColor == Print_Type.PRINT_TYPE_YMCK)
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
        /// <summary>
        /// Sets the Card Control view to Front or Back 
        /// </summary>
        /// <param name="bFront"></param>
        public void SetCardViewPage(bool bFront)
        {
            // Switches only CardCtrlViewFront between the two faces. The values come from the
            // strCardView* fields, so GetRibbonCombinationForCardView, or a page that overwrote
            // those fields, must have run first. KPanelPathInitialize uses this to point the
            // single front preview at each side in turn.
            App.OutputDebugString("ImageQuality - MainWindow - SetCardViewPage -Enter");
            if (bFront == false)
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

        /// <summary>
        /// Checks for pending changes, deletes the temporary background image and closes the Window
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // The order matters. The last page's change check can cancel the close. Only after it
            // passes is focus handed to the printing preferences window, the temporary background
            // image removed and the window closed.
            App.OutputDebugString("ImageQuality - MainWindow - CloseButton_Click -Enter");

            if (ShowMessage_NotifyForPropertyChanges(m_strPrevPage) == false)
                return;

            (App.Current as App).SetFocusToPrintingPreferenceWindow();
            // BackGround.bmp sits in the user's temp folder and is deleted only if present.
            String strFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "BackGround.bmp");
            if (File.Exists(strFilePath) == true)
            {
                File.Delete(strFilePath);
            }

            // Close runs after the cleanup, so the temp file is gone before the window is closed.
            Close();
            App.OutputDebugString("ImageQuality - MainWindow - CloseButton_Click -Exit");
        }
        /// <summary>
        /// This is used to navigate and display different UI pages
        /// </summary>
        /// <param name="strSelection"></param>
        public void ShowPage(String strSelection)
        {
            // Dispatches on the exact page name; an unknown name changes nothing, not even
            // m_strPrevPage. Each case navigates RightFrame to its reused page instance, sets up
            // the card previews, calls the page's Fill_* method and records the name in
            // m_strPrevPage. No change check runs here. Most cases restore the card-view strings
            // with GetRibbonCombinationForCardView, while the overlay, L, silver and pearlescent
            // cases overwrite them with a panel letter instead.
            App.OutputDebugString("ImageQuality - MainWindow - ShowPage -Enter");

          

            switch (strSelection)
            {
                case "Information":
                    {
                        // The splitter and control column are made visible again, because Help &
                        // Support and Profiles hide them.
                        Splitter.Visibility = System.Windows.Visibility.Visible;
                        ControlView.Visibility = System.Windows.Visibility.Visible;
                        // Column 0 is set to Auto in every case. This replaces any width left by
                        // Splitter_DragCompleted, but not the splitter's arrow visibility.
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        RightFrame.NavigationService.Navigate(oInformation);

                        CardCtrlViewFront.Visibility = System.Windows.Visibility.Visible;
                        CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        // Rectangles drawn for a previous page are cleared, so they are not picked
                        // up by the card-view handlers under this page's name.
                        CardCtrlViewFront.imageCanvas.Children.Clear();
                        CardCtrlViewFront.SelectedPage = strSelection;
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                        CardCtrlViewFront.Opacity = 1;
                        GetRibbonCombinationForCardView(this.RibbonCombination);
                        // The preview layout follows printSide. Front or Back shows one preview
                        // labelled with that side's ribbon. Anything else shows both, with the
                        // back preview reset to the same state as the front: no area tools, empty
                        // canvas, full opacity.
                        if (m_Devmode.printSide == PrintSide.Front)
                        {
                            CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                            CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                            CardCtrlViewFront.FrontCardView = true;
                            CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;
                        }
                        else if (m_Devmode.printSide == PrintSide.Back)
                        {
                            CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueBack;
                            CardCtrlViewFront.ribbonCombination.Side = strCardViewSideBack;
                            CardCtrlViewFront.FrontCardView = false;
                            CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;
                        }
                        else
                        {
                            CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                            CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                            CardCtrlViewFront.FrontCardView = true;
                            CardCtrlViewBack.ribbonCombination.RibbonValue = strCardViewRibbonValueBack;
                            CardCtrlViewBack.ribbonCombination.Side = strCardViewSideBack;
                            CardCtrlViewBack.Visibility = System.Windows.Visibility.Visible;
                            CardCtrlViewBack.ShowAddRemoveAreaManager = false;
                            CardCtrlViewBack.ShowAddRemoveButton = false;
                            CardCtrlViewBack.imageCanvas.Children.Clear();
                            CardCtrlViewBack.FrontCardView = false;
                            CardCtrlViewBack.SelectedPage = strSelection;
                            CardCtrlViewBack.ShowAddRemoveBrowseComboCtrl = true;
                            CardCtrlViewBack.Opacity = 1;
                        }
                        // Fill_Information runs after the previews are set up. Leaving this page
                        // through close or print calls StopUpdate on it.
                        oInformation.Fill_Information();
                        m_strPrevPage = strSelection;
                    }
                    break;
                case "Black Extraction":
                    {
                        // Both previews are shown. The front one takes the drawn extraction areas
                        // (area manager on), and the back one displays the buffer that the black
                        // extraction handler computes, so its browse combo is hidden.
                        Splitter.Visibility = System.Windows.Visibility.Visible;
                        ControlView.Visibility = System.Windows.Visibility.Visible;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        RightFrame.NavigationService.Navigate(oBlackExtraction);
                        CardCtrlViewFront.Visibility = System.Windows.Visibility.Visible;
                        CardCtrlViewBack.Visibility = System.Windows.Visibility.Visible;
                        CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        CardCtrlViewBack.ShowAddRemoveAreaManager = false;
                        CardCtrlViewFront.imageCanvas.Children.Clear();
                        CardCtrlViewBack.imageCanvas.Children.Clear();
                        // The ribbon strings are refreshed but not assigned to either preview's
                        // ribbonCombination here. FrontCardView is set directly: true on the front
                        // preview, false on the back.
                        GetRibbonCombinationForCardView(this.RibbonCombination);
                        CardCtrlViewFront.FrontCardView = true;
                        CardCtrlViewBack.FrontCardView = false;
                        CardCtrlViewBack.ShowAddRemoveBrowseComboCtrl = false;
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                        CardCtrlViewFront.Opacity = 1;
                        CardCtrlViewBack.Opacity = 1;
                        CardCtrlViewFront.SelectedPage = strSelection;
                        CardCtrlViewBack.SelectedPage = strSelection;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        // Fill_KPanel runs after both canvases are cleared and SelectedPage is set
                        // on both previews.
                        oBlackExtraction.Fill_KPanel();
                        m_strPrevPage = strSelection;
                    }
                    break;
                case "Color Adjustments":
                    {
                        Splitter.Visibility = System.Windows.Visibility.Visible;
                        ControlView.Visibility = System.Windows.Visibility.Visible;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        RightFrame.NavigationService.Navigate(oColorOptimization);
                        CardCtrlViewFront.Visibility = System.Windows.Visibility.Visible;
                        // Only the front preview is shown. For a Back print side it is labelled
                        // with the back ribbon and flagged as the back face.
                        CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;
                        CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                        CardCtrlViewFront.Opacity = 1;
                        CardCtrlViewFront.SelectedPage = strSelection;
                        GetRibbonCombinationForCardView(this.RibbonCombination);
                        if (m_Devmode.printSide == PrintSide.Front)
                        {
                            CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                            CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                            CardCtrlViewFront.FrontCardView = true;
                        }
                        else if (m_Devmode.printSide == PrintSide.Back)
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
                        oColorOptimization.Fill_ColorOptimization();
                        m_strPrevPage = strSelection;
                    }
                    break;
                case "Optimization":
                    {
                        Splitter.Visibility = System.Windows.Visibility.Visible;
                        ControlView.Visibility = System.Windows.Visibility.Visible;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        // The "Optimization" entry navigates to the text and barcode page. The
                        // browse combo is hidden, and the ribbon strings are refreshed without
                        // being pushed to the preview.
                        RightFrame.NavigationService.Navigate(oTextBarcode);
                        CardCtrlViewFront.Visibility = System.Windows.Visibility.Visible;
                        CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;
                        CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = false;
                        CardCtrlViewFront.Opacity = 1;
                        CardCtrlViewFront.SelectedPage = strSelection;
                        GetRibbonCombinationForCardView(this.RibbonCombination);
                        oTextBarcode.Fill_TextBarcode();
                        m_strPrevPage = strSelection;
                    }
                    break;
                case "Black/Mono Adjustments":
                    {
                        Splitter.Visibility = System.Windows.Visibility.Visible;
                        ControlView.Visibility = System.Windows.Visibility.Visible;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        // Black/Mono Adjustments uses the same single-preview layout as
                        // Optimization, with the browse combo hidden.
                        RightFrame.NavigationService.Navigate(oBlackOptimization);
                        CardCtrlViewFront.Visibility = System.Windows.Visibility.Visible;
                        CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;
                        CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = false;
                        CardCtrlViewFront.Opacity = 1;
                        CardCtrlViewFront.SelectedPage = strSelection;
                        GetRibbonCombinationForCardView(this.RibbonCombination);
                        oBlackOptimization.Fill_BlackOptimization();
                        m_strPrevPage = strSelection;
                    }
                    break;
                case "Overlay Panel":
                    {
                        Splitter.Visibility = System.Windows.Visibility.Visible;
                        ControlView.Visibility = System.Windows.Visibility.Visible;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        RightFrame.NavigationService.Navigate(oOverlay);
                        CardCtrlViewFront.Visibility = System.Windows.Visibility.Visible;
                        CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;
                        // The area manager is turned on so rectangles can be drawn for the
                        // speciality panel handler. The card-view strings are replaced with "O"
                        // and Front, and "O" and Back, until a later page re-splits
                        // RibbonCombination.
                        CardCtrlViewFront.ShowAddRemoveAreaManager = true;
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        CardCtrlViewFront.imageCanvas.Children.Clear();
                        CardCtrlViewFront.FrontCardView = true;
                        CardCtrlViewFront.Opacity = 1;
                        CardCtrlViewBack.Opacity = 1;
                        // Marks the first overlay entry; "Overlay Panel 2" clears this flag.
                        m_bOverlayPanel1 = true;
                        CardCtrlViewFront.SelectedPage = strSelection;
                        strCardViewRibbonValueFront = "O";
                        strCardViewSideFront = "Front";
                        strCardViewRibbonValueBack = "O";
                        strCardViewSideBack = "Back";
                        oOverlay.Fill_Overlay();

                        m_strPrevPage = strSelection;
                    }
                    break;
                case "Overlay Panel 2":
                    {
                        Splitter.Visibility = System.Windows.Visibility.Visible;
                        ControlView.Visibility = System.Windows.Visibility.Visible;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        RightFrame.NavigationService.Navigate(oOverlay);
                        CardCtrlViewFront.Visibility = System.Windows.Visibility.Visible;
                        CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;
                        // Overlay Panel 2 uses the same page instance with the area manager off.
                        // It leaves the card-view strings as the previous page left them.
                        CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                        CardCtrlViewFront.imageCanvas.Children.Clear();
                        CardCtrlViewFront.FrontCardView = true;
                        CardCtrlViewFront.Opacity = 1;
                        CardCtrlViewBack.Opacity = 1;
                        m_bOverlayPanel1 = false;
                        CardCtrlViewFront.SelectedPage = strSelection;
                        oOverlay.Fill_Overlay();
                        m_strPrevPage = strSelection;
                    }
                    break;

                case "L Panel":
                    {
                        Splitter.Visibility = System.Windows.Visibility.Visible;
                        ControlView.Visibility = System.Windows.Visibility.Visible;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        RightFrame.NavigationService.Navigate(oLPanel);
                        CardCtrlViewFront.Visibility = System.Windows.Visibility.Visible;
                        CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                        CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        CardCtrlViewFront.imageCanvas.Children.Clear();
                        CardCtrlViewFront.FrontCardView = true;
                        CardCtrlViewFront.Opacity = 1;
                        CardCtrlViewBack.Opacity = 1;

                        CardCtrlViewFront.SelectedPage = strSelection;

                        // Only the ribbon values become "L". The side labels keep whatever the
                        // previous page left.
                        strCardViewRibbonValueFront = "L";
                        strCardViewRibbonValueBack = "L";
                        oLPanel.Fill_LPanel();
                        m_strPrevPage = strSelection;
                    }
                    break;

                case "Silver Panel":
                    {
                        Splitter.Visibility = System.Windows.Visibility.Visible;
                        ControlView.Visibility = System.Windows.Visibility.Visible;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        RightFrame.NavigationService.Navigate(oSilver);
                        CardCtrlViewFront.Visibility = System.Windows.Visibility.Visible;
                        CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                        CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        CardCtrlViewFront.imageCanvas.Children.Clear();
                        CardCtrlViewFront.FrontCardView = true;
                        CardCtrlViewFront.Opacity = 1;
                        CardCtrlViewBack.Opacity = 1;

                        CardCtrlViewFront.SelectedPage = strSelection;

                        // Silver replaces both ribbon values with "S" and resets both side labels.
                        strCardViewRibbonValueFront = "S";
                        strCardViewSideFront = "Front";

                        strCardViewRibbonValueBack = "S";
                        strCardViewSideBack = "Back";

                        oSilver.Fill_SilverDye();
                        m_strPrevPage = strSelection;
                    }
                    break;
                    
                case "Pearlescent Panel":
                    {
                        Splitter.Visibility = System.Windows.Visibility.Visible;
                        ControlView.Visibility = System.Windows.Visibility.Visible;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        RightFrame.NavigationService.Navigate(oPearlescent);
                        CardCtrlViewFront.Visibility = System.Windows.Visibility.Visible;
                        CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                        CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        CardCtrlViewFront.imageCanvas.Children.Clear();
                        CardCtrlViewFront.FrontCardView = true;
                        CardCtrlViewFront.Opacity = 1;
                        CardCtrlViewBack.Opacity = 1;

                        CardCtrlViewFront.SelectedPage = strSelection;                        


                        // Pearlescent replaces both ribbon values with "P" and resets both side
                        // labels, like the silver case.
                        strCardViewRibbonValueFront = "P";
                        strCardViewSideFront = "Front";

                        strCardViewRibbonValueBack = "P";
                        strCardViewSideBack = "Back";
                        oPearlescent.Fill_Pearlescent();
                        m_strPrevPage = strSelection;
                    }
                    break;
                case "Alignment":
                    {
                        Splitter.Visibility = System.Windows.Visibility.Visible;
                        ControlView.Visibility = System.Windows.Visibility.Visible;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        RightFrame.NavigationService.Navigate(oAlignment);
                        CardCtrlViewFront.Visibility = System.Windows.Visibility.Visible;
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
                        CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        CardCtrlViewFront.imageCanvas.Children.Clear();
                        CardCtrlViewFront.SelectedPage = strSelection;
                        CardCtrlViewFront.Opacity = 1;
                        GetRibbonCombinationForCardView(this.RibbonCombination);
                        // Alignment uses the same three-way preview layout as Information, chosen
                        // by printSide.
                        if (m_Devmode.printSide == PrintSide.Front)
                        {
                            CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                            CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                            CardCtrlViewFront.FrontCardView = true;
                            CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;
                        }
                        else if (m_Devmode.printSide == PrintSide.Back)
                        {
                            CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueBack;
                            CardCtrlViewFront.ribbonCombination.Side = strCardViewSideBack;
                            CardCtrlViewFront.FrontCardView = false;
                            CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;
                        }
                        else
                        {
                            CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                            CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                            CardCtrlViewFront.FrontCardView = true;
                            CardCtrlViewBack.ribbonCombination.RibbonValue = strCardViewRibbonValueBack;
                            CardCtrlViewBack.ribbonCombination.Side = strCardViewSideBack;
                            CardCtrlViewBack.Visibility = System.Windows.Visibility.Visible;
                            CardCtrlViewBack.ShowAddRemoveAreaManager = false;
                            CardCtrlViewBack.ShowAddRemoveButton = false;
                            CardCtrlViewBack.imageCanvas.Children.Clear();
                            CardCtrlViewBack.FrontCardView = false;
                            CardCtrlViewBack.SelectedPage = strSelection;
                            CardCtrlViewBack.ShowAddRemoveBrowseComboCtrl = true;
                            CardCtrlViewBack.Opacity = 1;
                        }
                        oAlignment.Fill_Alignment();
                        m_strPrevPage = strSelection;
                    }
                    break;
                case "Help & Support":
                    {
                        // Help & Support hides the splitter and the preview column, and only
                        // navigates and fills the page.
                        Splitter.Visibility = System.Windows.Visibility.Hidden;
                        ControlView.Visibility = System.Windows.Visibility.Hidden;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        RightFrame.NavigationService.Navigate(oHelpAndSupport);
                        oHelpAndSupport.Fill_HelpAndSupport();
                        m_strPrevPage = strSelection;
                    }
                    break;
                case "Half Panel":
                    {
                        Splitter.Visibility = System.Windows.Visibility.Visible;
                        ControlView.Visibility = System.Windows.Visibility.Visible;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        RightFrame.NavigationService.Navigate(oHalfPanel);                        
                        CardCtrlViewFront.Visibility = System.Windows.Visibility.Visible;
                        CardCtrlViewBack.Visibility = System.Windows.Visibility.Hidden;                        
                        CardCtrlViewFront.ShowAddRemoveBrowseComboCtrl = true;
          
                        // Half Panel labels the single preview with the front pair regardless of
                        // print side.
                        GetRibbonCombinationForCardView(this.RibbonCombination);
                        CardCtrlViewFront.ribbonCombination.RibbonValue = strCardViewRibbonValueFront;
                        CardCtrlViewFront.ribbonCombination.Side = strCardViewSideFront;
                        CardCtrlViewFront.ShowAddRemoveAreaManager = false;
                        CardCtrlViewFront.ShowAddRemoveButton = false;
                        CardCtrlViewFront.imageCanvas.Children.Clear();
                        CardCtrlViewFront.FrontCardView = true;
                        CardCtrlViewFront.Opacity = 1;
                        CardCtrlViewFront.SelectedPage = strSelection;
                        oHalfPanel.Fill_HalfPanel();
                        m_strPrevPage = strSelection;

                    }
                    break;
                case "Profiles":
                    {
                        Splitter.Visibility = System.Windows.Visibility.Hidden;
                        ControlView.Visibility = System.Windows.Visibility.Hidden;
                        // Profiles hides the preview like Help & Support and also paints CardView
                        // white. No other case here sets CardView.Background.
                        CardView.Background = Brushes.White;
                        grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                        RightFrame.NavigationService.Navigate(oLookupTables);
                        oLookupTables.Fill_LookupTables();
                        m_strPrevPage = strSelection;
                    }
                    break;
            }
            App.OutputDebugString("ImageQuality - MainWindow - ShowPage -Exit");
        }
        /// <summary>
        /// Checks whether the selected media has an overlay panel
        /// </summary>
        /// <returns></returns>
        public bool isOverlay()
        {
            // The result depends on the media type alone; print side and print types are ignored.
            // Any media not listed, including GROKRO, WRKR, the mono ribbons and YMC or YMCK,
            // returns false.
            MediaType selected = (MediaType)m_Devmode.dm.dmMediaType;

            switch (selected)
            {
                case MediaType.DMMEDIA_YMCKO: /* YMCKO */
                case MediaType.DMMEDIA_YMCKOO: /* YMCKOO */
                case MediaType.DMMEDIA_HALF_YMCKO:
                case MediaType.DMMEDIA_WROKRO:
                case MediaType.DMMEDIA_SROKRO:
                case MediaType.DMMEDIA_YMCKLL:
                case MediaType.DMMEDIA_KDO:
                case MediaType.DMMEDIA_KRO:
                case MediaType.DMMEDIA_OVERLAY:
                case MediaType.DMMEDIA_YMCOVIKO:
                case MediaType.DMMEDIA_SRDYMCKO:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Checks whether the selected media has monochrome
        /// </summary>
        /// <returns></returns>
        public bool isMonochrome()
        {
            // None of the color media are listed, so they return false. WrO, SrO and GrO count as
            // monochrome here, as do the plain overlay and all mono ribbons.
            MediaType Selected = (MediaType)m_Devmode.dm.dmMediaType;
            switch (Selected)
            {
                case MediaType.DMMEDIA_WROKRO: /* WrO */
                case MediaType.DMMEDIA_SROKRO: /* SrO */
                // KdO is counted as color, not monochrome.
                case MediaType.DMMEDIA_OVERLAY: /*O*/
                case MediaType.DMMEDIA_MONOBLACK: /* K */
                case MediaType.DMMEDIA_MONOWHITE: /* W */
                case MediaType.DMMEDIA_GROKRO:
                case MediaType.DMMEDIA_K:
                case MediaType.DMMEDIA_KRO:
                case MediaType.DMMEDIA_MONOSILVER:
                case MediaType.DMMEDIA_MONORED:
                case MediaType.DMMEDIA_MONOBLUE:
                case MediaType.DMMEDIA_MONOGREEN:
                case MediaType.DMMEDIA_MONOGOLD:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks whether the selected media has color
        /// </summary>
        /// <returns></returns>

        public bool isColor()
        {
            // Lists HALF_YMCKOKO, YMCKK and YMCKOK, which neither ribbon table has a case for, and
            // UCYMCK, which only the front-on-back table handles.
            MediaType Selected = (MediaType)m_Devmode.dm.dmMediaType;
            switch (Selected)
            {
                case MediaType.DMMEDIA_YMCOVIKO:
                case MediaType.DMMEDIA_SRDYMCKO:
                case MediaType.DMMEDIA_UCYMCK:
                case MediaType.DMMEDIA_YMC: /* YMC */
                case MediaType.DMMEDIA_YMCK: /* YMCK */
                case MediaType.DMMEDIA_YMCKO: /* YMCKO */
                case MediaType.DMMEDIA_YMCKOO: /* YMCKOO */
                case MediaType.DMMEDIA_YMCKLL:
                case MediaType.DMMEDIA_HALF_YMCKOKO:
                case MediaType.DMMEDIA_HALF_YMCKO:
                case MediaType.DMMEDIA_YMCKK:
                case MediaType.DMMEDIA_YMCKOK:
                // KdO counts as color, matching InitRibbonCombination, which gives it color
                // optimisation.
                case MediaType.DMMEDIA_KDO:
                    return true;
            }
            return false;
        }

        public bool isPearlescent()
        {
            MediaType Selected = (MediaType)m_Devmode.dm.dmMediaType;
            // A single media type matches, the same one for which the ribbon tables assign
            // PearlescentPanel.
            if (Selected == MediaType.DMMEDIA_YMCOVIKO)
            {
                return true;
            }
            return false;
        }

        public bool isSilver()
        {
            MediaType Selected = (MediaType)m_Devmode.dm.dmMediaType;
            // A single media type matches, the same one for which the ribbon tables assign
            // SilverPanel.
            if (Selected == MediaType.DMMEDIA_SRDYMCKO)
            {
                return true;
            }
            return false;
        }
        public bool isLPanel()
        {
            MediaType Selected = (MediaType)m_Devmode.dm.dmMediaType;
            // A single media type matches, the same one for which the ribbon tables assign LPanel.
            if (Selected == MediaType.DMMEDIA_YMCKLL)
            {
                return true;
            }
            return false;
        }
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - btnMinimize_Click -Enter");
            // Minimizes through WindowState, then calls Show on the same window.
            this.WindowState = System.Windows.WindowState.Minimized;
            this.Show();
            App.OutputDebugString("ImageQuality - MainWindow - btnMinimize_Click -Exit");
        }

        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - btnRestore_Click -Enter");
            // Toggles: a maximized window returns to Normal, and any other state, including
            // Minimized, becomes Maximized within the MaxHeight and MaxWidth set in the
            // constructor. btnMaximize_Click does the same.
            if (this.WindowState == WindowState.Maximized)
                this.WindowState = System.Windows.WindowState.Normal;
            else
                this.WindowState = WindowState.Maximized;
            this.Show();
            App.OutputDebugString("ImageQuality - MainWindow - btnRestore_Click -Exit");
        }
        
        private void Splitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - Splitter_DragCompleted -Enter");
            // Acts as a toggle on each drag end. If column 0 is collapsed to zero star, it gets
            // back the width saved in col2 and the left arrow shows. Otherwise its width is saved
            // to col2, it collapses to zero star and the right arrow shows.
            if (grid.ColumnDefinitions[0].Width == new GridLength(0, GridUnitType.Star))
            {
                ControlTemplate template = Splitter.Template;
                // The arrows are looked up by name in the splitter's applied template, so that
                // template must contain paths named RightArrow and LeftArrow.
                System.Windows.Shapes.Path rightArrow = (System.Windows.Shapes.Path)template.FindName("RightArrow", Splitter);
                rightArrow.Visibility = Visibility.Collapsed;
                System.Windows.Shapes.Path leftArrow = (System.Windows.Shapes.Path)template.FindName("LeftArrow", Splitter);
                leftArrow.Visibility = Visibility.Visible;
                grid.ColumnDefinitions[0].Width = col2;
                
            }
            else
            {
                ControlTemplate template = Splitter.Template;
                System.Windows.Shapes.Path rightArrow = (System.Windows.Shapes.Path)template.FindName("RightArrow", Splitter);
                rightArrow.Visibility = Visibility.Visible;
                System.Windows.Shapes.Path leftArrow = (System.Windows.Shapes.Path)template.FindName("LeftArrow", Splitter);
                leftArrow.Visibility = Visibility.Collapsed;
                
                // The current width is saved before collapsing, so the next toggle restores the
                // width the user dragged to.
                col2 = grid.ColumnDefinitions[0].Width;
                grid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
            }
            App.OutputDebugString("ImageQuality - MainWindow - Splitter_DragCompleted -Exit");
        }

        private void rdPortrait_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - rdPortrait_Click -Enter");
            // Changes only the preview controls' orientation; m_Devmode.dm.dmOrientation, which
            // the card-view handlers use, is not changed.
            CardCtrlViewFront.Landscape = false;
            CardCtrlViewBack.Landscape = false;
            App.OutputDebugString("ImageQuality - MainWindow - rdPortrait_Click -Exit");
        }

        private void rdLandscape_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - rdLandscape_Click -Enter");
            // Sets both previews to landscape; the device-mode orientation stays as parsed.
            CardCtrlViewFront.Landscape = true;
            CardCtrlViewBack.Landscape = true;
            App.OutputDebugString("ImageQuality - MainWindow - rdLandscape_Click -Exit");
        }

        private void cmbZoomPercentage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - cmbZoomPercentage_SelectionChanged -Enter");
            // Maps the combo index to a percentage on both previews: 0 gives 25, 1 gives 50, 2
            // gives 75, 3 gives 100 and 4 gives 200. Any other index, such as -1 when nothing is
            // selected, falls back to 25.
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
            // Setting SelectedIndex raises SelectionChanged, which applies the zoom. The index
            // stops at 4, the 200 percent entry, where the same value is assigned again.
            if (cmbZoomPercentage.SelectedIndex >= 4)
            {
                cmbZoomPercentage.SelectedIndex = 4;
            }
            else
            {
                cmbZoomPercentage.SelectedIndex = cmbZoomPercentage.SelectedIndex + 1;
            }
            App.OutputDebugString("ImageQuality - MainWindow - btnZoomIn_Click -Exit");
        }

        private void btnXoomOut_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - btnXoomOut_Click -Enter");
            // Stops at index 0, the 25 percent entry. From -1, with nothing selected, it selects
            // index 0.
            if (cmbZoomPercentage.SelectedIndex <= 0)
            {
                cmbZoomPercentage.SelectedIndex = 0;
            }
            else
            {
                cmbZoomPercentage.SelectedIndex = cmbZoomPercentage.SelectedIndex - 1;
            }
            App.OutputDebugString("ImageQuality - MainWindow - btnXoomOut_Click -Exit");
        }

        /// <summary>
        /// This is invoked when the Maximize button is clicked
        /// This event toggles the window between the maximized and the normal state
        /// </summary>
       
        private void btnMaximize_Click(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - btnMaximize_Click -Enter");
           
            if (this.WindowState == WindowState.Maximized)
                this.WindowState = System.Windows.WindowState.Normal;
            else
                this.WindowState = WindowState.Maximized;

            this.Show();
            App.OutputDebugString("ImageQuality - MainWindow - btnMaximize_Click -Exit");

        }

        /// <summary>
        /// This is invoked when the window is Loaded
        /// This event stores the navigatemenu and invokes the SetItemSource of the LeftTree
        /// </summary>
       
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - Window_Loaded -Enter");
            // Fills the left tree, then navigates again to Information if the application was
            // asked for that menu. CompareTo is a culture-sensitive comparison, and any other
            // NavigateMenu value leaves the frame on the page the constructor chose.
            LeftTree.SetItemSource();
            if ((App.Current as App).NavigateMenu.CompareTo("Information") == 0)
            {
                RightFrame.NavigationService.Navigate(oInformation);
                RightFrame.NavigationUIVisibility = NavigationUIVisibility.Hidden;
            }
            App.OutputDebugString("ImageQuality - MainWindow - Window_Loaded -Exit");
            // KPanelPathInitialize runs once the window has loaded and the left tree is filled.
            KPanelPathInitialize();
        }
        /// <summary>
        /// Rebuilds the temporary FrontK.bmp and BackK.bmp extraction images from the device-mode K
        /// settings. Stale files are deleted first, and each side's extract location is derived
        /// from its colorExtraction bits. An image is written only for sides that BlackExtraction
        /// covers and whose enableExtraction is true, so a deleted file that is not rewritten stays
        /// absent.
        /// </summary>
        public void KPanelPathInitialize()
        {
            string FrontKPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "FrontK.bmp");
            string BackKPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "BackK.bmp");
            // Old images are removed before anything is written, so files from an earlier run do
            // not survive when extraction is now off or BlackExtraction is None.
            if (File.Exists(FrontKPath) == true)
            {
                File.Delete(FrontKPath);
            }
            if (File.Exists(BackKPath) == true)
            {
                File.Delete(BackKPath);
            }

            // Location 2 is the value used when neither tested bit is set.
            int frontLocation = 2;
            int backLocation = 2;
            // Bit 64 takes priority and gives location 0, then bit 32 gives 1, and anything else
            // gives 2. For example, colorExtraction 96 has both bits and yields 0, 32 yields 1,
            // and 0 yields 2.
            if ((m_Devmode.frontK.colorExtraction & 64) != 0)
            {
                frontLocation = 0;
            }
            else if ((m_Devmode.frontK.colorExtraction & 32) != 0)
            {
                frontLocation = 1;
            }
            else
            {
                frontLocation = 2;
            }

            // The back location is derived with the same bit order from backK.
            if ((m_Devmode.backK.colorExtraction & 64) != 0)
            {
                backLocation = 0;
            }
            else if ((m_Devmode.backK.colorExtraction & 32) != 0)
            {
                backLocation = 1;
            }
            else
            {
                backLocation = 2;
            }
            // A BlackExtraction value of None writes no file. The single front card view is
            // switched to each side with SetCardViewPage before its buffer is taken. In the
            // Both case the back side is done last, so the front view is left showing the
            // back side.
            if (this.BlackExtraction == OptimizationSide.Both)
            {
                // SetCardViewPage points the front preview at the front ribbon before the front
                // buffer is taken.
                SetCardViewPage(true);
                CardCtrlViewFront.FrontCardView = true;
                if (m_Devmode.frontK.enableExtraction == true)
                {
                    BitmapSource DataFrontExtaction =
                    CardCtrlViewFront.GetBlackExtractionBuffer(m_Devmode.frontK,
                         frontLocation);
                    SaveImageKPanel(FrontKPath, DataFrontExtaction);
                }
                // The same front preview is then switched to the back ribbon for the back buffer.
                SetCardViewPage(false);
                CardCtrlViewFront.FrontCardView = false;
                if (m_Devmode.backK.enableExtraction == true)
                {
                    BitmapSource DataBackExtaction =
                    CardCtrlViewFront.GetBlackExtractionBuffer(m_Devmode.backK,
                        backLocation);
                    SaveImageKPanel(BackKPath, DataBackExtaction);
                }

            }
            else if (this.BlackExtraction == OptimizationSide.Front)
            {
                // Front-only extraction writes FrontK.bmp when frontK enables extraction.
                SetCardViewPage(true);
                CardCtrlViewFront.FrontCardView = true;
                if (m_Devmode.frontK.enableExtraction == true)
                {
                    BitmapSource DataFrontExtaction =
                    CardCtrlViewFront.GetBlackExtractionBuffer(m_Devmode.frontK,
                        frontLocation);
                    SaveImageKPanel(FrontKPath, DataFrontExtaction);
                }
            }
            else if (this.BlackExtraction == OptimizationSide.Back)
            {
                // Back-only extraction switches the front preview to the back ribbon and writes
                // BackK.bmp.
                SetCardViewPage(false);
                CardCtrlViewFront.FrontCardView = false;
                if (m_Devmode.backK.enableExtraction == true)
                {
                    BitmapSource DataBackExtaction =
                   CardCtrlViewFront.GetBlackExtractionBuffer(m_Devmode.backK,
                       backLocation);
                    SaveImageKPanel(BackKPath, DataBackExtaction);
                }
            }
        }

        /// <summary>
        /// Encodes the bitmap as a single-frame BMP. FileMode.Create overwrites an existing file,
        /// and the using block closes the stream after saving.
        /// </summary>
        public void SaveImageKPanel(string filename, BitmapSource srcOutputKPanel)
        {
            // An empty filename writes nothing.
            if (filename != string.Empty)
            {

                using (FileStream stream = new FileStream(filename, FileMode.Create))
                {
                    BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(srcOutputKPanel));
                    encoder.Save(stream);
                }

            }
        }

        /// <summary>
        /// Sends the device-mode file path and the two card image paths to JaguarInvoke.PrintCard,
        /// then reports the result. A return of 1 counts as success and any other value as failure.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string strDevModePath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + "\\ZC Printer Drivers\\Config\\" + (App.Current as App).PrinterFullname + "_" + (App.Current as App).PrinterSerialNo + "_" + (App.Current as App).PrinterIPAddress + ".xml";


            string strFrontImagePath = "";
            // With printFrontOnBackSide set, the settings swap: the front image path comes from
            // BackCardImageFileName and the back path from FrontCardImageFileName.
            GetBitmapImagePath((App.Current as App).PrinterFullname, m_Devmode.printFrontOnBackSide ? false : true, ref strFrontImagePath);

            string strBackImagePath = "";
            GetBitmapImagePath((App.Current as App).PrinterFullname, m_Devmode.printFrontOnBackSide ? true : false, ref strBackImagePath);
            // The last page's change check runs after the paths are read but before printing. If
            // it returns false, nothing is sent.
            if (ShowMessage_NotifyForPropertyChanges(m_strPrevPage) == false)
                return;
            if (JaguarInvoke.PrintCard((App.Current as App).PrinterName, strDevModePath, strFrontImagePath, strBackImagePath) == 1)
            {
                MessageBox.Show("Card sent to printer successfully.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("Failed to print card.", (App.Current as App).PrinterName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Gets the card image file name of the front or back side from the application settings
        /// </summary>
        /// <param name="PrinterName"></param>
        /// <param name="Filepath"></param>
        /// <returns></returns>
        public bool GetBitmapImagePath(string PrinterName, bool bFront, ref string Filepath)
        {
            // The path comes from the application settings, chosen by bFront, and the method
            // returns true after logging it.
            if (bFront == true)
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

            // Starts as true, so an empty page name or a page without a case here never blocks.
            // For each listed page, its NotifyChanges result decides, for most pages with its
            // selected tab passed in.
            bool bResult = true;

            switch (strPrevPage)
            {
                case "Black Extraction":
                    bResult = oBlackExtraction.NotifyChanges(oBlackExtraction.nSelectedTabIndex);
                    break;

                case "Color Adjustments":
                    bResult = oColorOptimization.NotifyChanges();
                    break;

                case "Black/Mono Adjustments":
                    bResult = oBlackOptimization.NotifyChanges(oBlackOptimization.nSelectedTabIndex);
                    break;

                case "Half Panel":
                    bResult = oHalfPanel.NotifyChanges(oHalfPanel.nSelectedTabIndex);
                    break;

                case "Optimization":
                    bResult = oTextBarcode.NotifyChanges(oTextBarcode.nSelectedTabIndex);
                    break;

                case "Overlay Panel":
                    bResult = oOverlay.NotifyChanges(oOverlay.nSelectedTabIndex);
                    break;

                case "L Panel":
                    bResult = oLPanel.NotifyChanges(oLPanel.nSelectedTabIndex);
                    break;

                case "Pearlescent Panel":
                    bResult = oPearlescent.NotifyChanges(oPearlescent.nSelectedTabIndex);
                    break;
                case "Silver Panel":
                    bResult = oSilver.NotifyChanges(oSilver.nSelectedTabIndex);
                    break;

                case "Alignment":
                    bResult = oAlignment.NotifyChanges();
                    break;

                case "Information":
                    // Leaving Information calls StopUpdate on that page and still returns true.
                    oInformation.StopUpdate();
                    break;
            }
            return bResult;
        }

        private void titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.OutputDebugString("ImageQuality - MainWindow - titlebar_MouseDown -Enter");            
	        // DragMove moves the window while the left mouse button stays down. WPF requires that
	        // button to be pressed, which holds in a MouseLeftButtonDown handler.
	        this.DragMove();
            App.OutputDebugString("ImageQuality - MainWindow - titlebar_MouseDown -Exit");
        }
    }
}
