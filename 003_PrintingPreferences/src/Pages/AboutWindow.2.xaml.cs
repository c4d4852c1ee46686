/*
 * An About window that the user moves by dragging with the left mouse button and shuts with its
 * close button.
 */
namespace PrintingPreferences.Pages
{
    using PrintingPreferences.Communication;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;

    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which is true inside this handler.
            this.DragMove();
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            this.CloseButton.Focusable = false;
            this.Close();
        }
    }
}
