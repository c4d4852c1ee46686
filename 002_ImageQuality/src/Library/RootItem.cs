/*
 * Builds the ordered list of top-level menu entries, with their child entries, from the current
 * state of the application's main window and App. GetAll always puts Information first and
 * Alignment and Help & Support last. Between them it adds entries according to printer type: color
 * first, otherwise monochrome, and then, independently, overlay. Each child entry depends on an
 * optimization-side setting being other than None, on a capability check, or on the ribbon media
 * type. Every lookup casts Application.Current.MainWindow to MainWindow, so the method relies on
 * that window already being the main window.
 */
using System;
using System.Collections.ObjectModel;
using ImageQuality.Library;
using System.Windows;
using XMLParser;
namespace ImageQuality.Library
{
    public class RootItem
    {
        /// <summary>
        /// Returns a new collection on each call, and the order of the Add calls is the display
        /// order. For example, a color printer with NavigateMenu not "Black Extraction",
        /// BlackExtraction and KOptimization both None, a full-panel ribbon and no overlay yields
        /// five entries: Information, Color Panels with only Adjustments, Profiles, Alignment, and
        /// Help &amp; Support.
        /// </summary>
        public static ObservableCollection<RootItem> GetAll()
        {
            ObservableCollection<RootItem> allList = new ObservableCollection<RootItem>();
            RootItem inform = new RootItem("Information", "/Images/3.png", Visibility.Hidden, false);
                     allList.Add(inform);

            // Because of the else-if, the monochrome branch runs only when isColor is false; the
            // overlay check further down runs in either case.
            if ((Application.Current.MainWindow as MainWindow).isColor())
            {
                OptimizationSide blackExtraction = (Application.Current.MainWindow as MainWindow).BlackExtraction;

                RootItem open = null;

                // When NavigateMenu compares equal to "Black Extraction", Color Panels is created
                // expanded and its Black Extraction child is marked selected. The menu then opens
                // on that page; otherwise both are created unexpanded and unselected.
                if ((Application.Current as App).NavigateMenu.CompareTo("Black Extraction") == 0) {

                    open = new RootItem("Color Panels", "/Images/3.png", Visibility.Visible, true);
                    if (blackExtraction != OptimizationSide.None)
                    {
                        open.Nodes.Add(new NodeItem("Black Extraction", true));
                    }
                }
                else { 
                     open = new RootItem("Color Panels", "/Images/3.png", Visibility.Visible, false);

                  
                    if (blackExtraction != OptimizationSide.None)
                    {
                        open.Nodes.Add(new NodeItem("Black Extraction", false));
                    }
                }

                // Added after the optional Black Extraction node, so Black Extraction, when
                // present, is always the first child.
                open.Nodes.Add(new NodeItem("Adjustments", false));

                // Half Panel applies only to the half-panel ribbons (1/2 YMCKO, 1/2 YMCKOKO).
                if((Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmMediaType == (short)MediaType.DMMEDIA_HALF_YMCKO ||
                    (Application.Current.MainWindow as MainWindow).m_Devmode.dm.dmMediaType == (short)MediaType.DMMEDIA_HALF_YMCKOKO)
                    open.Nodes.Add(new NodeItem("Half Panel", false));

                allList.Add(open);

                // Profiles is added even when Black/Mono Panels is left out below, so it always
                // follows Color Panels.
                RootItem profiles = new RootItem("Profiles", "/Images/3.png", Visibility.Hidden, false);
                allList.Add(profiles);


                OptimizationSide kblackOptimization = (Application.Current.MainWindow as MainWindow).KOptimization;
                // The entry and its two children are built regardless, but the entry is listed
                // only when KOptimization is not None.
                RootItem close = new RootItem("Black/Mono Panels", "/Images/3.png", Visibility.Visible, false);
                close.Nodes.Add(new NodeItem("Optimization", false));
                close.Nodes.Add(new NodeItem("Adjustments", false));

                if (kblackOptimization != OptimizationSide.None)
                {
                    allList.Add(close);
                }
            }
            else if ((Application.Current.MainWindow as MainWindow).isMonochrome())
            {
                // Mirrors the lower half of the color branch, without the Color Panels entry.
                OptimizationSide kblackOptimization = (Application.Current.MainWindow as MainWindow).KOptimization;
                RootItem profiles = new RootItem("Profiles", "/Images/3.png", Visibility.Hidden, false);
                allList.Add(profiles);

                RootItem close = new RootItem("Black/Mono Panels", "/Images/3.png", Visibility.Visible, false);
                close.Nodes.Add(new NodeItem("Optimization", false));
                close.Nodes.Add(new NodeItem("Adjustments", false));
                if (kblackOptimization != OptimizationSide.None)
                {
                    allList.Add(close);
                }
            }
            if ((Application.Current.MainWindow as MainWindow).isOverlay())
            {
                // The overlay entry is added even if none of its children qualify, in which case
                // it shows with no child nodes.
                RootItem hide = new RootItem("Overlay/Specialty Panels", "/Images/3.png", Visibility.Visible, false);

                if ((Application.Current.MainWindow as MainWindow).OverlayPanel != OptimizationSide.None)
                {
                    hide.Nodes.Add(new NodeItem("Overlay Panel", false));
                }

                // Each specialty child needs both its capability check to pass and its panel side
                // to be other than None.
                if ((Application.Current.MainWindow as MainWindow).isPearlescent() && (Application.Current.MainWindow as MainWindow).PearlescentPanel != OptimizationSide.None)
                {
                    hide.Nodes.Add(new NodeItem("Pearlescent Panel", false));
                }

                if ((Application.Current.MainWindow as MainWindow).isSilver() && (Application.Current.MainWindow as MainWindow).SilverPanel != OptimizationSide.None)
                {
                    hide.Nodes.Add(new NodeItem("Silver Panel", false));
                }

                if ((Application.Current.MainWindow as MainWindow).isLPanel() && (Application.Current.MainWindow as MainWindow).LPanel != OptimizationSide.None)
                {
                    hide.Nodes.Add(new NodeItem("L Panel", false));
                }

                allList.Add(hide);
            }

            // Alignment and Help & Support are added after every conditional entry, so they stay
            // last.
            RootItem side = new RootItem("Alignment", "/Images/3.png", Visibility.Hidden, false);
            allList.Add(side);

            RootItem help = new RootItem("Help & Support", "/Images/3.png", Visibility.Hidden, false);
            allList.Add(help);


            return allList;
        }

      
        public string name;
        public string iconpath;
        public Visibility show;
        public bool expand;
        /// <summary>
        /// Initialized at declaration because the constructor does not touch it, which lets GetAll
        /// add children right after constructing an entry.
        /// </summary>
        public ObservableCollection<NodeItem> Nodes = new ObservableCollection<NodeItem>();
      
        public RootItem(string _name, string _iconpath, Visibility _show, bool _expand) 
        {
            name = _name;
            iconpath = _iconpath;
            show = _show;
            expand = _expand;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string IconPath
        {
            get { return iconpath; }
            set { iconpath = value; }
        }

        public bool Expand
        {
            get { return expand; }
            set { expand = value; }
        }

        /// <summary>
        /// If Nodes has been set to null, the getter replaces it with an empty collection, so reads
        /// through NodeS never return null; the public field itself can still hold null.
        /// </summary>
        public ObservableCollection<NodeItem> NodeS
        {
            get
            {
                if (Nodes == null)
                {
                    Nodes = new ObservableCollection<NodeItem>();
                }
                return Nodes;
            }
            set { Nodes = value; }
        }

        /// <summary>
        /// GetAll gives Visible to the entries that can carry children (Color Panels, Black/Mono
        /// Panels and Overlay/Specialty Panels) and Hidden to the rest.
        /// </summary>
        public Visibility Show
        {
            get { return show; }
            set { show = value; }
        }
       
    }
}
