/*
 * Builds a help page whose list view shows one thumbnail tile per non-empty link from the fields
 * read by DevModeParser.ParseXML, and opens help files or links through Process.Start when labels
 * or tiles are clicked. The constructor parses the fields into m_xmlFields, adds tiles in order
 * from Link1 to Link10, and binds them to lvFile. Fill_HelpAndSupport then selects the first tile.
 * The scroll buttons move that selection one step at a time, and clicking a tile that is already
 * selected opens its link.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XMLParser;
using System.Diagnostics;
using System.Collections.ObjectModel;
using ImageQuality;

namespace ImageQuality.Pages
{
    public partial class HelpAndSupport : Page
    {
        /// <summary>
        /// Filled in the constructor and read again later by the technical support and repair label
        /// handlers.
        /// </summary>
        public XmlFields m_xmlFields;
        /// <summary>
        /// Bound to lvFile. Each item holds a thumbnail path and the link that a tile click passes
        /// to Process.Start.
        /// </summary>
        public ObservableCollection<ImagePage> listFiles = new ObservableCollection<ImagePage>();
        public HelpAndSupport()
        {
            this.InitializeComponent();
            // Passed by ref so ParseXML can assign m_xmlFields itself.
            DevModeParser.ParseXML(ref m_xmlFields);
            // A link that is null or empty gets no tile, so tiles keep the order of the configured
            // links. For example, if only Link2 and Link5 are set, the list holds two tiles.
            if (m_xmlFields.Link1 != null && m_xmlFields.Link1.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", (Application.Current.MainWindow as MainWindow).m_HelpFileLink));
            }
            if (m_xmlFields.Link2 != null && m_xmlFields.Link2.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link2));
            }
            if (m_xmlFields.Link3 != null && m_xmlFields.Link3.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link3));
            }
            if (m_xmlFields.Link4 != null && m_xmlFields.Link4.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link4));
            }
            if (m_xmlFields.Link5 != null && m_xmlFields.Link5.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link5));
            }
            if (m_xmlFields.Link6 != null && m_xmlFields.Link6.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link6));
            }
            if (m_xmlFields.Link7 != null && m_xmlFields.Link7.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link7));
            }
            if (m_xmlFields.Link8 != null && m_xmlFields.Link8.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link8));
            }
            if (m_xmlFields.Link9 != null && m_xmlFields.Link9.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link9));
            }
            if (m_xmlFields.Link10 != null && m_xmlFields.Link10.Length != 0)
            {
                listFiles.Add(new ImagePage("\\Images\\ThumbNail.PNG", m_xmlFields.Link10));
            }
            lvFile.ItemsSource = listFiles;
        }
        public void Fill_HelpAndSupport()
        {
            // The selection is set only when at least one tile exists, so an empty list keeps no
            // selection.
            if (lvFile.Items.Count > 0)
            {
                lvFile.SelectedIndex = 0;
            }
        }


        private void lblProductManuals_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Uses the help link held by the main window, reached by casting
            // Application.Current.MainWindow.
            Process.Start((Application.Current.MainWindow as MainWindow).m_HelpFileLink);
        }

        private void lblProductSupport_MouseDown(object sender, MouseButtonEventArgs e)
        {
           try
	        {
              Process.Start(System.Environment.ExpandEnvironmentVariables("%ProgramFiles%") + "\\LanvaLor\\ZC Printer Drivers\\Jaguar_Driver_Help.pdf");
	        }
	        catch (Exception )
	        {
	        }
        }

        private void lblKnowledgeBase_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start((Application.Current.MainWindow as MainWindow).m_HelpFileLink);
        }

        private void labTechnicalSupport_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start(m_xmlFields.Technicalsupport);
        }

        private void lblRequestRepair_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start(m_xmlFields.Requestrepair);
        }

        private void LeftScroll_Click(object sender, RoutedEventArgs e)
        {
            int nSelectIndex = lvFile.SelectedIndex;
            // With no selection SelectedIndex is -1, so this gives -2 and nothing changes. At
            // index 0 it gives -1, which is also ignored, so the selection stops at the first
            // tile.
            nSelectIndex -= 1;
            if (nSelectIndex >= 0)
            {
                lvFile.SelectedIndex = nSelectIndex;
                // Keeps the newly selected tile visible.
                lvFile.ScrollIntoView(lvFile.SelectedItem);
            }
        }

        private void RightScroll_Click(object sender, RoutedEventArgs e)
        {
            int nSelectIndex = lvFile.SelectedIndex;
            int nItemCount = lvFile.Items.Count;
                // With 3 tiles and index 2 selected, the next index is 3 and fails the count
                // check, so the selection stays on the last tile. With no selection, -1 becomes 0
                // and the first tile is selected.
                nSelectIndex += 1;
                if (nSelectIndex < nItemCount)
                {
                    lvFile.SelectedIndex = nSelectIndex;
                    lvFile.ScrollIntoView(lvFile.SelectedItem);
                }
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListViewItem item = sender as ListViewItem;
            // Only a click on an already selected tile opens it. The preview handler runs before
            // the list changes the selection, so a first click on an unselected tile only selects
            // it.
            if (item != null && item.IsSelected)
            {
                ImagePage img = (ImagePage)lvFile.SelectedItem;
                if (img != null )
                {
                    Process.Start(img.Filename);
                }
            }
        }
    }
}
