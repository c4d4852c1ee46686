/*
 * Builds the category tree shown in the tree view. Each RootItem carries a name, an icon path, a
 * Show visibility, an expand flag and its NodeItem children. GetAll assembles the full list in a
 * fixed order. It keeps or drops categories and children according to features reported by the
 * main window and to bits of a security value read by XMLParser. The category or child whose name
 * equals the application's NavigateMenu string starts expanded or selected.
 */
namespace AdvancedSettings.Library
{
    using System.Windows;
    using System.Collections.ObjectModel;


    public class RootItem
    {
        public string name;
        public string iconpath;
        public Visibility show;
        public bool expand;

        /// <summary>
        /// Public field initialised at construction; NodeS returns this same collection, so
        /// children added here, as GetAll does, appear through NodeS.
        /// </summary>
        public ObservableCollection<NodeItem> Nodes = new ObservableCollection<NodeItem>();

        #region Constructor
        public RootItem(string _name, string _iconpath, Visibility _show, bool _expand)
        {
            name = _name;
            iconpath = _iconpath;
            show = _show;
            expand = _expand;
        }
        #endregion

        #region Target and Methods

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

        public ObservableCollection<NodeItem> NodeS
        {
            get
            {
                // Replaces a null collection assigned through the field or the setter, so readers
                // of NodeS never get null.
                if (Nodes == null)
                {
                    Nodes = new ObservableCollection<NodeItem>();
                }
                return Nodes;
            }
            set
            {
                Nodes = value;
            }
        }

        public Visibility Show
        {
            get { return show; }
            set { show = value; }
        }

        /// <summary>
        /// Categories are added in this order: Information, Connectivity, MagEncoding,
        /// Configuration, Security, Sensor and Calibration, Advanced Features, Help and Support.
        /// Information, Configuration, Sensor and Calibration, and Help are always present. Must be
        /// called only when Application.Current is an App and its MainWindow is a MainWindow, since
        /// both are cast directly.
        /// </summary>
        public static ObservableCollection<RootItem> GetAll()      // Retrieve tree categories
        {
            XMLParser.XmlFields xmlfields;
            xmlfields = new XMLParser.XmlFields();
            XMLParser.DevModeParser.ParseXML(ref xmlfields);
            // With no SecurityValue, every bit from 0x2 to 0x40 is set, so all optional categories
            // and children are kept; bit 0x1 is never tested. Worked example: "6" is 0x2|0x4,
            // which keeps the IDS_STR_ENCODEREAD and IDS_STR_PRINTERSETTINGS children but drops
            // Job Log, Security, Calibration and Advanced Features.
            int nSecurityValue = 255;
            if (xmlfields.SecurityValue != null)
            {
                // int.Parse throws on a value that is not a decimal integer, so a malformed value
                // stops the whole tree from being built.
                nSecurityValue = int.Parse(xmlfields.SecurityValue);
            }
            var category = new ObservableCollection<RootItem>();

            #region Information
            // Show is Hidden for the categories built with no children (Information, Security,
            // Help and Support) and Visible for the rest.
            RootItem name = new RootItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_INFORMATION"), "/Images/Information.png", Visibility.Hidden, false);
            category.Add(name);
            #endregion

            #region Connectivity
            // The category is added only if at least one of the two features exists, so it never
            // appears empty.
            if ((((MainWindow)Application.Current.MainWindow).m_bEthernetEnabled == true) || (((MainWindow)Application.Current.MainWindow).m_bWireless == true))
            {
                RootItem name1 = new RootItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_CONNECTIVITY"), "/Images/Connectivity.png", Visibility.Visible, false);
                if (((MainWindow)Application.Current.MainWindow).m_bEthernetEnabled == true)
                {
                    name1.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_WIREDNETWORK"), false));
                }
                if (((MainWindow)Application.Current.MainWindow).m_bWireless == true)
                {
                    name1.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_WIRELESS"), false));
                }
                category.Add(name1);
            }
            #endregion

            #region MagEncoding
            if (((MainWindow)Application.Current.MainWindow).m_bMagEncodingAvail == true)
            {
                RootItem name2;
                // When NavigateMenu names the settings page, this category starts expanded and its
                // settings child selected; that child is present whatever the security bits are.
                if (((App)Application.Current).NavigateMenu.CompareTo(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_SETTINGS")) == 0)
                {
                    name2 = new RootItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDR_STR_MAGENCODING"), "/Images/Encoding.png", Visibility.Visible, true);
                    name2.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_SETTINGS"), true));
                }
                else
                {
                    name2 = new RootItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDR_STR_MAGENCODING"), "/Images/Encoding.png", Visibility.Visible, false);
                    name2.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_SETTINGS"), false));
                }
                if ((nSecurityValue & 0x2) == 0x2)
                {
                    name2.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_ENCODEREAD"), false));
                }
                category.Add(name2);
            }
            #endregion

            #region Configuration
            RootItem name3;
            // Expanding depends only on NavigateMenu, so with bit 0x4 clear the category still
            // expands but has no printer-settings child to select.
            if (((App)Application.Current).NavigateMenu.CompareTo(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_PRINTERSETTINGS")) == 0)
            {
                name3 = new RootItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_CONFIGURATION"), "/Images/Configuration.png", Visibility.Visible, true); ;
            }
            else
            {
                name3 = new RootItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_CONFIGURATION"), "/Images/Configuration.png", Visibility.Visible, false);
            }
            if ((nSecurityValue & 0x4) == 0x4)
            {
                if (((App)Application.Current).NavigateMenu.CompareTo(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_PRINTERSETTINGS")) == 0)
                {
                    name3.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_PRINTERSETTINGS"), true));
                }
                else
                {
                    name3.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_PRINTERSETTINGS"), false));
                }

            }
            // Always added, so Configuration never ends up empty even with bits 0x4 and 0x8 both
            // clear.
            name3.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_FWANDSETTINGS"), false));
            if ((nSecurityValue & 0x8) == 0x8)
            {
                name3.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_JOBLOG"), false));
            }
            category.Add(name3);
            #endregion

            #region Security
            if ((nSecurityValue & 0x10) == 0x10)
            {
                RootItem name4 = new RootItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_SECURITY"), "/Images/Security.png", Visibility.Hidden, false);
                category.Add(name4);
            }
            #endregion

            #region SensorAndCalibration
            // Always present with its sensors child; bit 0x20 adds the calibration child.
            RootItem name5 = new RootItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_SENSORCALIB"), "/Images/Diagnostics.png", Visibility.Visible, false);
            name5.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_SENSORS"), false));
            if ((nSecurityValue & 0x20) == 0x20)
            {
                name5.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_CALIBRATION"), false));
            }
            category.Add(name5);
            #endregion

            #region Advanced Features
            RootItem name6;
            // Without bit 0x40 the whole category, both children included, is left out.
            if ((nSecurityValue & 0x40) == 0x40)
            {
                name6 = new RootItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_ADVFEATURES"), "/Images/Diagnostics.png", Visibility.Visible, false);
                name6.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_DIAGNOSTICS"), false));
                name6.Nodes.Add(new NodeItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_CONFIGREQ"), false));
                category.Add(name6);
            }
            #endregion

            #region HelpandSupport
            RootItem name7;
            // Help and Support has no children, so matching NavigateMenu only sets its expand
            // flag.
            if (((App)Application.Current).NavigateMenu.CompareTo(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_HELPSUPPORT")) == 0)
            {
                name7 = new RootItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_HELPSUPPORT"), "/Images/HelpAndSupport.png", Visibility.Hidden, true);
            }
            else
            {
                name7 = new RootItem(AdvancedSettings.Properties.Resources.ResourceManager.GetString("IDS_STR_HELPSUPPORT"), "/Images/HelpAndSupport.png", Visibility.Hidden, false);
            }
            category.Add(name7);
            #endregion

            // A new collection is built on every call, reflecting the main window flags and the
            // parsed XML as they are at that moment.
            return category;
        }
        #endregion
    }
}
