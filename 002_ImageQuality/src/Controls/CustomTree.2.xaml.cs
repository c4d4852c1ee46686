/*
 * Shows the settings navigation tree. SetItemSource binds the tree to the list that
 * RootItem.GetAll builds, and selecting an entry resolves a page name that the main window is
 * asked to show. Before the view leaves a leaf entry, the main window is told which page came
 * before. The tree's Tag holds the last TreeViewItem that raised Selected, and the click and mouse
 * handlers read it to toggle expansion. bColor remembers which group was chosen last, so the
 * shared Adjustments entry maps to the right page.
 */
using System;
using System.Resources;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ImageQuality.Library;
using XMLParser;
using System.Drawing;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;

namespace ImageQuality.Controls
{
    /// <summary>
    /// Interaction logic for CustomTree.xaml
    /// </summary>
    public partial class CustomTree : UserControl
    {
        public bool bWireless;
        /// <summary>
        /// True after Color panels or Black extraction is selected and false after Black/Mono. No
        /// other selection changes it, so it keeps its value while other entries are chosen.
        /// </summary>
        public bool bColor;
        public CustomTree()
        {
            
            InitializeComponent();
           
        }
        /// <summary>
        /// Rebuilds the whole item list, so expansion and selection state on the old items is lost.
        /// GetAll reads the main window's state, so that state must be set up before this call.
        /// </summary>
        public void SetItemSource()
        {
            this.tvMain.ItemsSource = RootItem.GetAll();

        }
        #region TreeView Event
        private void tvMain_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView tv = sender as TreeView;
            if (tv == null)
            {
                return;
            }

            // ContainerFromItem on the tree's own generator finds only top-level containers, so
            // for a child node this is null and the collapse loop is skipped.
            TreeViewItem item_obj = tv.ItemContainerGenerator.ContainerFromItem(e.NewValue) as TreeViewItem;
            if (item_obj != null)
            {

                // Collapses every other top-level entry that has children, so only the newly
                // selected root stays open.
                for (int i = 0; i < tv.Items.Count; i++)
                {
                    TreeViewItem curItem = tv.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                    if (curItem.HasItems == true && curItem != item_obj && curItem.HasItems == true)
                        curItem.IsExpanded = false;
                }

            }

            if (e.NewValue == null)
            {
                return;
            }

            string str = "";
            // The new item is either a RootItem or a NodeItem; when the cast to RootItem fails,
            // the catch reads the name through the NodeItem cast.
            try
            {
                str = ((RootItem)e.NewValue).Name;
            }
            catch (Exception)
            {
                str = ((NodeItem)e.NewValue).Name;
            }

            if (str == ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_COLORPANELS") || str == ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_BLACKEXTRACTION"))
                bColor = true;
            else if (str == ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_BLACKMONO"))
                bColor = false;

            // Adjustments sits under both the color root and the black/mono root, so bColor picks
            // the page. Selecting Color panels and then its Adjustments shows Color Adjustments.
            if (str == ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_ADJUSTMENTS") && bColor)
            {
                str = "Color Adjustments";
            }
            else if (str == ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_ADJUSTMENTS") && !bColor)
            {
                str = "Black/Mono Adjustments";
            }

            // For a child node or a root without children, the main window is told about the
            // previous page before the new page replaces it. An empty previous page skips this
            // step.
            if ((item_obj == null || !item_obj.HasItems) && (Application.Current.MainWindow as MainWindow).m_strPrevPage != "")
                (Application.Current.MainWindow as MainWindow).ShowMessage_NotifyForPropertyChanges((Application.Current.MainWindow as MainWindow).m_strPrevPage);

            MainWindow MainWnd = (MainWindow)Application.Current.MainWindow;
            MainWnd.ShowPage(str);
    
        }
        private void tvMain_Loaded(object sender, RoutedEventArgs e)
        {
            // When the app was opened for the Information menu, the first container is selected.
            // GetAll always puts Information first, and the selection raises SelectedItemChanged,
            // which shows that page.
            if ((Application.Current as App).NavigateMenu != null && (Application.Current as App).NavigateMenu.CompareTo(ImageQuality.Properties.Resources.ResourceManager.GetString("IDS_STR_INFORMATION")) == 0)
            {
                TreeViewItem item_obj = tvMain.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                if (item_obj != null)
                {
                    item_obj.IsSelected = true;
                }
            }
        }
        private void Expander_Click(object sender, RoutedEventArgs e)
        {
            // Tag holds the item set by tvMain_Selected. Marking the event handled stops this
            // handler from toggling the item again for the same click.
            TreeViewItem _TreeViewItem = (TreeViewItem)this.tvMain.Tag;

            if (_TreeViewItem == null || e.Handled)
                return;
            _TreeViewItem.IsExpanded = !_TreeViewItem.IsExpanded;
            e.Handled = true;
        }
        private void tvMain_Selected(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the TreeViewItem that raised Selected; the other handlers cast Tag
            // back to TreeViewItem.
            this.tvMain.Tag = e.OriginalSource;
        }
        /// <summary>
        /// Toggles expansion of the last selected item when it has children; tvMain_MouseDown does
        /// the same when the button is pressed.
        /// </summary>
        private void tvMain_MouseUp(object sender, MouseButtonEventArgs e)
        {
            TreeView _TreeView = sender as TreeView;
            TreeViewItem _TreeViewItem = (TreeViewItem)_TreeView.Tag;
            if (_TreeViewItem != null && _TreeViewItem.HasItems)
            {
                _TreeViewItem.IsExpanded = !_TreeViewItem.IsExpanded;
            }
        }
        private void tvMain_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TreeView _TreeView = sender as TreeView;
            TreeViewItem _TreeViewItem = (TreeViewItem)_TreeView.Tag;
            if (_TreeViewItem != null && _TreeViewItem.HasItems)
            {
                _TreeViewItem.IsExpanded = !_TreeViewItem.IsExpanded;
            }
        }
        #endregion
    }
}
