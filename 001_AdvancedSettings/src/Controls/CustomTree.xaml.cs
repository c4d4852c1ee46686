/*
 * Drives a navigation tree whose items come from RootItem.GetAll. Selecting an item collapses the
 * other top-level branches, may warn about changes on the previous page, then has the main window
 * show the page named by the item. TreeViewItem_Selected stores the selected container in the
 * tree's Tag, and the click and mouse handlers toggle its expansion.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


using AdvancedSettings.Library;



namespace AdvancedSettings.Controls
{
	/// <summary>
	/// Interaction logic for CustomTree.xaml
	/// </summary>
	public partial class CustomTree : UserControl
	{
		public bool bWireless = false;
		
		public CustomTree()
		{
			this.InitializeComponent();
		}
		
		public void SetItemSource()
		{
			tvMain.ItemsSource=RootItem.GetAll();
		}

		public void tvMain_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			TreeView tvMain=sender as TreeView;

			if(tvMain==null)
				return;
			
			// ContainerFromItem only finds top-level containers, so a nested NodeItem yields null
			// and the collapse loop is skipped.
			TreeViewItem tvItem=tvMain.ItemContainerGenerator.ContainerFromItem(e.NewValue) as TreeViewItem;

			if(tvItem!=null)
			{
				for(int i=0;i<tvMain.Items.Count;i++)
				{
					TreeViewItem itm=tvMain.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;

					if(itm.HasItems && itm!=tvItem)
						if(itm.HasItems)
							itm.IsExpanded=false;
				}
			}
			
			if(e.NewValue==null)
				return;

			string s="";
			try{
				// The item is read as a RootItem first, and a failed cast falls back to NodeItem.
				s=((RootItem)e.NewValue).Name;
			}catch(System.Exception)
			{
				s=((NodeItem)e.NewValue).Name;
			}
			
			// Choosing a leaf, or an item with no top-level container, shows the notice for the
			// previous page before the new page is shown.
			if((tvItem==null) || tvItem.HasItems==false)
			{
				if((Application.Current.MainWindow as MainWindow).m_strPrevPage!="")
				{
						(Application.Current.MainWindow as MainWindow).ShowMessage_NotifyForPropertyChanges((Application.Current.MainWindow as MainWindow).m_strPrevPage);
				}
			} 
	
			((MainWindow)Application.Current.MainWindow).ShowPage(s);
		}

		private void tvMain_Loaded(object sender, RoutedEventArgs e)
		{
			// The first top-level item is selected only when NavigateMenu is "Information", which
			// runs the selection handler.
			if((Application.Current as App).NavigateMenu.CompareTo("Information")==0)
			{
				TreeViewItem tvItem=tvMain.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;

				if(tvItem!=null)
				{
					tvItem.IsSelected=true;	
				}
			}
		}

		private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
		{
			// The container is saved here so the click and mouse handlers can toggle it.
			tvMain.Tag = e.OriginalSource;
		}

		private void Expander_Click(object sender, RoutedEventArgs e)
		{
			TreeViewItem item = (TreeViewItem)tvMain.Tag;

			if (item == null || e.Handled)
				return;
			
			item.IsExpanded = !item.IsExpanded;
			// Marking the event handled makes a later Expander_Click call for the same event
			// return early.
			e.Handled = true;
		}

		private void tvMain_MouseUp(object sender, MouseButtonEventArgs e)
		{		
			TreeViewItem item = (TreeViewItem)(sender as TreeView).Tag;

			if(item!=null && item.HasItems)
			{
				item.IsExpanded = !item.IsExpanded;
			}
		}

		private void tvMain_MouseDown(object sender, MouseButtonEventArgs e)
		{		
			TreeViewItem item = (TreeViewItem)(sender as TreeView).Tag;

			if(item!=null && item.HasItems)
			{
				item.IsExpanded = !item.IsExpanded;
			}
		}
	}
}
