/*
 * Filters what users can put into the text boxes that use this resource dictionary. Typed text
 * passes only when it has a digit. The Space and Delete keys are swallowed. A paste goes through
 * only when it is a string made of digits, control characters or '-'.
 */
namespace PrintingPreferences
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Text.RegularExpressions;

    public partial class CustomResources : ResourceDictionary
    {
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed input usually arrives one character at a time, so this matches only when that
            // character is a digit.
            e.Handled = !(Regex.IsMatch(e.Text, "[0-9]"));
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is checked here because, in WPF, it does not raise PreviewTextInput and would
            // skip the digit filter.
            e.Handled = (e.Key == Key.Space);

            if (e.Key == Key.Delete)
            {
                e.Handled = true;
            }
        }

        private void TextBoxValue_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Anything other than string data, such as an image or file list, is cancelled
            // outright.
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string text = (string)e.DataObject.GetData(typeof(string));
                if (!TextBoxTextAllowed(text))
                    e.CancelCommand();
            }
            else
                e.CancelCommand();
        }

        private bool TextBoxTextAllowed(string Text2)
        {
            // An empty string passes, because TrueForAll on an empty array returns true.
            return System.Array.TrueForAll<Char>(Text2.ToCharArray(), c => Char.IsDigit(c) || Char.IsControl(c) || Object.Equals(c, '-'));
        }
    }
}
