/*
 * Integer spinner: the buttons step the value by one, and typed text is parsed back into the field
 * that NumValue mirrors into the text box.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrintingPreferences.Controls
{
	/// <summary>
	/// Interaction logic for NumUpDown.xaml
	/// </summary>
	public partial class NumUpDown : UserControl
	{
		public int nValue;

		public NumUpDown()
		{
			this.InitializeComponent();
			this.DataContext = this;
		}

		public int NumValue
		{
			get
			{
				return nValue;
			}
			set
			{
				nValue = value;
				txtUpDown.Text = nValue.ToString();
			}
		}

		private void btnUp_Click(object sender, RoutedEventArgs e)
		{
			NumValue--;
		}

		private void btnDown_Click(object sender, RoutedEventArgs e)
		{
            NumValue++;
		}

		private void txtUpDown_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (txtUpDown == null)
				return;

			// TryParse writes nValue even on failure and leaves it at 0, so unparsable text is
			// replaced by "0", which raises this handler again.
			if (!int.TryParse(txtUpDown.Text, out nValue))
				txtUpDown.Text = nValue.ToString();
		}
	}
}
