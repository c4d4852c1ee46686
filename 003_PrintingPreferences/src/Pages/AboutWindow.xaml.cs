/*
 * An about window that the user can drag by holding the left mouse button, and that closes from
 * its close button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PrintingPreferences.Communication;
using XMLParser;
using PrintingPreferences;

namespace PrintingPreferences.Pages
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }


        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, which the mouse-left-button-down event
            // guarantees.
            DragMove();

        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            CloseButton.Focusable = false;
            Close();
        }
    }
}
