/*
 * A Button that holds three bitmaps, for the normal, mouse-over and pressed states, as dependency
 * properties. A style or template can bind to them and set them.
 */
namespace PrintingPreferences
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;

    public class ImageButton : Button
    {
        /// <summary>
        /// Each field is assigned once, in the static constructor, before any instance exists.
        /// </summary>
        public static readonly DependencyProperty ImageNormalProperty;
        public static readonly DependencyProperty ImageOverProperty;
        public static readonly DependencyProperty ImageDownProperty;

        static ImageButton()
        {
            // None of the three registrations gives a default value, so each image is null until
            // it is set.
            ImageNormalProperty = DependencyProperty.Register("ImageNormal", typeof(BitmapImage), typeof(ImageButton));
            ImageOverProperty = DependencyProperty.Register("ImageOver", typeof(BitmapImage), typeof(ImageButton));
            ImageDownProperty = DependencyProperty.Register("ImageDown", typeof(BitmapImage), typeof(ImageButton));

            // Overriding the default style key makes WPF look up a theme style keyed on
            // ImageButton instead of reusing Button's style. That style is where the three images
            // get drawn.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }

        /// <summary>
        /// These wrappers only forward to GetValue/SetValue, so bindings and styles that set the
        /// property directly skip any code added here.
        /// </summary>
        public BitmapImage ImageOver
        {
            get { return (BitmapImage)GetValue(ImageOverProperty); }
            set { SetValue(ImageOverProperty, value); }
        }

        public BitmapImage ImageNormal
        {
            get { return (BitmapImage)GetValue(ImageNormalProperty); }
            set { SetValue(ImageNormalProperty, value); }
        }

        public BitmapImage ImageDown
        {
            get { return (BitmapImage)GetValue(ImageDownProperty); }
            set { SetValue(ImageDownProperty, value); }
        }
    }
}
