using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace PrintingPreferences
{
    public partial class CustomResources : ResourceDictionary
    {

        /// <summary>
        /// Numeric validation for textboxes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern is not anchored, so the input passes when it holds at least one digit
            // anywhere. A normal keystroke carries one character, so letters and symbols are
            // blocked.
            e.Handled = !Regex.IsMatch(e.Text, "[0-9]");

        }


        /// <summary>
        /// Space and delete handling for textboxes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is blocked here because a WPF TextBox does not pass space through
            // PreviewTextInput, so the digit check above never sees it.
            if (e.Key == Key.Space)
                e.Handled = true;
            else
                e.Handled = false;

            switch (e.Key)
            {
                // Delete is also swallowed. Backspace and the arrow keys still pass.
                case System.Windows.Input.Key.Delete:
                    {
                        e.Handled = true;
                    }
                    break;
            }

        }

        /// <summary>
        /// Paste handling for textboxes, rejecting non-numeric text
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxValue_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Any paste that is not a string is always cancelled. A string paste is cancelled
            // unless every character passes TextBoxTextAllowed.
            if (e.DataObject.GetDataPresent(typeof(System.String)))
            {
                String clipboard = (String)e.DataObject.GetData(typeof(System.String));

                if (!TextBoxTextAllowed(clipboard))
                    e.CancelCommand();

            }
            else
            {
                e.CancelCommand();
            }

        }

        /// <summary>
        /// Textbox validation overrided for negative numbers
        /// </summary>
        /// <param name="Text2"></param>
        /// <returns></returns>
        private bool TextBoxTextAllowed(String Text2)
        {
            // An empty string passes because TrueForAll is true on no elements. A hyphen is
            // accepted at any position, so "1-2" passes.
            return Array.TrueForAll<Char>(Text2.ToCharArray(), delegate (Char c) { return ((Char.IsDigit(c)) || (Char.IsControl(c)) || (Char.Equals(c, '-'))); });
        }

    }
}
