/*
 * Holds the data behind the settings navigation tree: RootItem is a top-level entry with NodeItem
 * children, and RootItem.GetAll builds the full ordered list from the main window's current print
 * state. GetAll adds the color section or the monochrome section, leaves out entries whose
 * optimization side is Done, and adds an overlay section when overlays are in use. Information
 * always comes first, and Align and Help/Support always come last. The navigation tree binds to
 * the returned collection and reads Name on the selected item to pick a page.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using XMLParser;

namespace ImageQuality.Library
{
    public class ToolItem
    {
        public ToolItem()
        {

        }
    }
    #region CustomTreeViewItem
    /// <summary>
    /// A top-level tree entry. The properties expose the public fields for data binding, which in
    /// WPF works on properties and not on fields.
    /// </summary>
    public class RootItem
    {
        public string name;
        public string iconpath;
        /// <summary>
        /// In GetAll, roots that never get children pass Hidden, and roots that can hold children
        /// pass Visible.
        /// </summary>
        public Visibility show;
        public bool expand;
        public System.Collections.ObjectModel.ObservableCollection<NodeItem> Nodes = new System.Collections.ObjectModel.ObservableCollection<NodeItem>();

        public RootItem(string _name, string _iconpath, Visibility _show, bool _expand)
        {
            this.name = _name;
            this.iconpath = _iconpath;
            this.show = _show;
            this.expand = _expand;
        }
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        public string IconPath
        {
            get
            {
                return this.iconpath;
            }
            set
            {
                this.iconpath = value;
            }
        }
        public bool Expand
        {
            get
            {
                return this.expand;
            }
            set
            {
                this.expand = value;
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<NodeItem> NodeS
        {
            get
            {
                // Recreates an empty collection if Nodes was set to null, so NodeS never returns
                // null.
                if (this.Nodes == null)
                    this.Nodes = new System.Collections.ObjectModel.ObservableCollection<NodeItem>();
                return this.Nodes;
            }
            set
            {
                this.Nodes = value;
            }
        }
        public Visibility Show
        {
            get
            {
                return this.show;
            }
            set
            {
                this.show = value;
            }
        }

        /// <summary>
        /// Returns a new collection on each call, and every item in it is created fresh, so nothing
        /// is shared with a list from an earlier call.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<RootItem> GetAll()
        {

            System.Collections.ObjectModel.ObservableCollection<RootItem> list = new System.Collections.ObjectModel.ObservableCollection<RootItem>();
            RootItem _item;
            _item = new RootItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_INFORMATION"), "../Images/3.png", Visibility.Hidden, false);
            list.Add(_item);



            // isColor is checked before isMonochrome, so a color state never also gets the
            // monochrome section.
            if ((App.Current.MainWindow as MainWindow).isColor())
            {
                OptimizationSide side = (App.Current.MainWindow as MainWindow).BlackExtraction;
                // NavigateMenu must be non-null here, since CompareTo is called on it. When the
                // app was opened for Black extraction, Color panels is expanded and its Black
                // extraction child is marked selected; otherwise both flags are false.
                if ((App.Current as App).NavigateMenu.CompareTo(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_BLACKEXTRACTION")) == 0)
                {
                    _item = new RootItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_COLORPANELS"), "../Images/3.png", Visibility.Visible, true);
                    // Black extraction is listed only while BlackExtraction is not Done;
                    // Adjustments is always listed.
                    if (side != OptimizationSide.Done)
                    {
                        _item.Nodes.Add(new NodeItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_BLACKEXTRACTION"), true));
                    }
                }
                else
                {
                    _item = new RootItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_COLORPANELS"), "../Images/3.png", Visibility.Visible, false);
                    if (side != OptimizationSide.Done)
                    {
                        _item.Nodes.Add(new NodeItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_BLACKEXTRACTION"), false));
                    }
                }
                _item.Nodes.Add(new NodeItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_ADJUSTMENTS"), false));
                // Half panel is added only for media type 270 or 265. With media type 265 and
                // Black extraction not Done, Color panels holds Black extraction, Adjustments and
                // Half panel.
                if ((App.Current.MainWindow as MainWindow).m_Devmode.dm.dmMediaType == 270 ||
                    (App.Current.MainWindow as MainWindow).m_Devmode.dm.dmMediaType == 265)
                { 
                    _item.Nodes.Add(new NodeItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_HALFPANEL"), false));
                }
                list.Add(_item);


                // Profiles is always added in this section. The Black/Mono root after it is built
                // every time but added only while KOptimization is not Done.
                _item = new RootItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_PROFILES"), "../Images/3.png", Visibility.Hidden, false);
                list.Add(_item);
                side = (App.Current.MainWindow as MainWindow).KOptimization;
                _item = new RootItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_BLACKMONO"), "../Images/3.png", Visibility.Visible, false);
                _item.Nodes.Add(new NodeItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_OPTIMIZATION"), false));
                _item.Nodes.Add(new NodeItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_ADJUSTMENTS"), false));
                if (side != OptimizationSide.Done)
                {
                    list.Add(_item);
                }
            }
            else if ((App.Current.MainWindow as MainWindow).isMonochrome())
            {
                // Adds the same Profiles and Black/Mono entries as the color section, without
                // Color panels.
                OptimizationSide side = (App.Current.MainWindow as MainWindow).KOptimization;

                _item = new RootItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_PROFILES"), "../Images/3.png", Visibility.Hidden, false);
                list.Add(_item);
                _item = new RootItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_BLACKMONO"), "../Images/3.png", Visibility.Visible, false);
                _item.Nodes.Add(new NodeItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_OPTIMIZATION"), false));
                _item.Nodes.Add(new NodeItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_ADJUSTMENTS"), false));
                if (side != OptimizationSide.Done)
                {
                    list.Add(_item);
                }

            }


            // The overlay root is added whenever isOverlay is true, even if every panel is Done
            // and it ends with no children. Each panel is listed only while its own side is not
            // Done, and Pearlescent, Silver and L panel also need their type checks to pass.
            if ((App.Current.MainWindow as MainWindow).isOverlay())
            {
                _item = new RootItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_OVERLAYSPECIAL"), "../Images/3.png", Visibility.Visible, false);
                OptimizationSide side = (App.Current.MainWindow as MainWindow).OverlayPanel;
                if (side != OptimizationSide.Done)
                {
                    _item.Nodes.Add(new NodeItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_OVERLAY"), false));
                }
                if ((App.Current.MainWindow as MainWindow).isPearlescent())
                {
                    side = (App.Current.MainWindow as MainWindow).PearlescentPanel;
                    if (side != OptimizationSide.Done)
                    {
                        _item.Nodes.Add(new NodeItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_PEARLSCENT"), false));
                    }
                }
                if ((App.Current.MainWindow as MainWindow).isSilver())
                {
                    side = (App.Current.MainWindow as MainWindow).SilverPanel;
                    if (side != OptimizationSide.Done)
                    {
                        _item.Nodes.Add(new NodeItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_SILVER"), false));
                    }
                }
                if ((App.Current.MainWindow as MainWindow).isLPanel())
                {
                    side = (App.Current.MainWindow as MainWindow).LPanel;
                    if (side != OptimizationSide.Done)
                    {
                        _item.Nodes.Add(new NodeItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_LPANEL"), false));
                    }
                }
                list.Add(_item);
            }
            _item = new RootItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_ALIGN"), "../Images/3.png", Visibility.Hidden, false);
            list.Add(_item);
            _item = new RootItem(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_HELPSUPPORT"), "../Images/3.png", Visibility.Hidden, false);
            list.Add(_item);
            return list;
        }
    }
    /// <summary>
    /// A child entry; in GetAll, Select is true only for the Black extraction child, when the app
    /// was opened for that menu.
    /// </summary>
    public class NodeItem
    {
        public string name;
        public bool select;
        public NodeItem(string _name, bool _select)
        {
            this.name = _name;
            this.select = _select;
        }
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        public bool Select
        {
            get
            {
                return this.select;
            }
            set
            {
                this.select = value;
            }
        }
    }
    #endregion
}
