/*
 * A navigation tree that fills itself from RootItem.GetAll() and turns each selection into a page
 * name for the main window's ShowPage. A selection also collapses the other top-level branches.
 * The selected item's Name becomes the page name, with "Adjustments" resolved through a colour or
 * mono mode kept in bColor. tvMain_Selected stores the selected container in tvMain.Tag, and the
 * click and mouse handlers read it back to toggle expansion.
 */
using ImageQuality.Library;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ImageQuality.Controls
{
    /// <summary>
    /// Interaction logic for CustomTree.xaml
    /// </summary>
    public partial class CustomTree : UserControl
    {
        public bool bWireless;
        /// <summary>
        /// Persists across selections: only "Color Panels", "Black Extraction" and "Black/Mono
        /// Panels" change it, so a later "Adjustments" selection resolves by whichever of these was
        /// picked last.
        /// </summary>
        public bool bColor;
        public CustomTree()
        {
            InitializeComponent();
        }

        public void SetItemSource()
        {
            tvMain.ItemsSource = Library.RootItem.GetAll();
        }

        #region EventHandler

        private void tvMain_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView tvMain = sender as TreeView;
            if (tvMain == null)
            {
                return;
            }

            // The tree's own generator only yields containers for top-level items, so for a nested
            // item this is null and no branches are collapsed.
            TreeViewItem tviSelected = tvMain.ItemContainerGenerator.ContainerFromItem(e.NewValue) as TreeViewItem;
            if (tviSelected != null)
            {
                for (int index = 0; index < tvMain.Items.Count; index++)
                {
                    TreeViewItem tviOther = tvMain.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
                    if (tviOther.HasItems && tviOther != tviSelected && tviOther.HasItems)
                    {
                        tviOther.IsExpanded = false;
                    }
                }
            }

            string strMenu = "";

            if (e.NewValue == null)
            {
                return;
            }

            // When the item is not a RootItem the as cast yields null and reading Name throws, so
            // the catch reads it as a NodeItem instead.
            try
            {
                strMenu = (e.NewValue as RootItem).Name;
            }
            catch (Exception)
            {
                strMenu = (e.NewValue as NodeItem).Name;
            }

            if (strMenu == "Color Panels" || strMenu == "Black Extraction")
            {
                this.bColor = true;
            }
            else if (strMenu == "Black/Mono Panels")
            {
                this.bColor = false;
            }

            // Example: selecting "Black/Mono Panels" and then "Adjustments" shows the page
            // "Black/Mono Adjustments".
            if (strMenu == "Adjustments" && this.bColor == true)
            {
                strMenu = "Color Adjustments";
            }
            else if (strMenu == "Adjustments" && this.bColor == false)
            {
                strMenu = "Black/Mono Adjustments";
            }

            // Reached for leaf items and for nested items (tviSelected null); a non-empty
            // m_strPrevPage means an earlier page is showing, and the main window is asked to
            // check it before the next page replaces it.
            if (tviSelected == null || !(tviSelected.HasItems) )
            {
                if ((Application.Current.MainWindow as MainWindow).m_strPrevPage != "")
                {
                    //check wether the values have been changed before change the child window
                    (Application.Current.MainWindow as MainWindow).ShowMessage_NotifyForPropertyChanges((Application.Current.MainWindow as MainWindow).m_strPrevPage);
                }
            }
    
            ((MainWindow)Application.Current.MainWindow).ShowPage(strMenu);

        }

        private void tvMain_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting the first top-level item raises SelectedItemChanged, so launching with
            // NavigateMenu "Information" navigates to that item's page.
            if ((Application.Current as App).NavigateMenu != null && (Application.Current as App).NavigateMenu.CompareTo("Information") == 0)
            {
                TreeViewItem SelectItem = tvMain.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                if (SelectItem != null)
                    SelectItem.IsSelected = true;
            }
        }

        private void Expander_Click(object sender, RoutedEventArgs e)
        {
            // tvMain.Tag holds the container stored by tvMain_Selected; it is null until something
            // has been selected.
            TreeViewItem tviItem = (TreeViewItem)tvMain.Tag;

            if (tviItem == null || e.Handled)
            {
                return;
            }
            tviItem.IsExpanded = !tviItem.IsExpanded; // Toggle IsExpanded; set e.Handled so the click won't be handled twice
            e.Handled = true;
        }
        private void tvMain_Selected(object sender, RoutedEventArgs e)
        {
            // For the Selected routed event, OriginalSource is the TreeViewItem that became
            // selected, which may be nested.
            tvMain.Tag = e.OriginalSource;
        }

        private void tvMain_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Toggles the last-selected item only when it has children; leaf items are left alone.
            TreeViewItem tviItem = (TreeViewItem)(sender as TreeView).Tag;
            if (tviItem != null && tviItem.HasItems)
            {
                tviItem.IsExpanded = !tviItem.IsExpanded;
            }
        }

        private void tvMain_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem tviItem = (TreeViewItem)(sender as TreeView).Tag;
            if (tviItem != null && tviItem.HasItems)
            {
                tviItem.IsExpanded = !tviItem.IsExpanded;
            }
        }
        #endregion
    }
}
