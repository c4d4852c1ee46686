/*
 * Shows which ink panels a print ribbon holds by switching labels on and off from a type string
 * and a side name. Setting RibbonValue collapses every label, then takes one of three branches. A
 * hologram string shows one overlay label. A monochrome string shows one label with a chosen
 * caption. Any other string is walked character by character, turning on a label for each letter
 * or letter pair. The walk depends on order, because overlay or UV letters seen earlier change how
 * a later black letter is drawn.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PrintingPreferences.Controls
{
	/// <summary>
	/// Interaction logic for Ribbon.xaml
	/// </summary>
	public partial class Ribbon : UserControl
	{
		public string strValue;
		public string strSide;

		public string RibbonValue
		{
			get
			{
				return strValue;
			}
			set
			{
				// A null value fails at ToCharArray below; every label is reset first so each
				// assignment shows only what the new string asks for.
				strValue = value;

				char[] _Ink = new char[7];

				_Ink = strValue.ToCharArray();

				TxtYellow.Visibility = Visibility.Collapsed;
				TxtMagenta.Visibility = Visibility.Collapsed;
				TxtCyan.Visibility = Visibility.Collapsed;
				TxtBlack.Visibility = Visibility.Collapsed;
				TxtOverlay.Visibility = Visibility.Collapsed;
				TxtOvi.Visibility = Visibility.Collapsed;
				TxtUv.Visibility = Visibility.Collapsed;
				TxtBlack1.Visibility = Visibility.Collapsed;
				TxtOverlay1.Visibility = Visibility.Collapsed;
				TxtMonochrome.Visibility = Visibility.Collapsed;
				TxtLayer.Visibility = Visibility.Collapsed;
				TxtLayer1.Visibility = Visibility.Collapsed;
				TxtWr.Visibility = Visibility.Collapsed;
				TxtSrd.Visibility = Visibility.Collapsed;
				TxtD.Visibility = Visibility.Collapsed;
				TxtKd.Visibility = Visibility.Collapsed;
				TxtKr.Visibility = Visibility.Collapsed;
				TxtSr.Visibility = Visibility.Collapsed;
				TxtGr.Visibility = Visibility.Collapsed;
				YMCBorder.Visibility = Visibility.Collapsed;
				Txthalf.Visibility = Visibility.Collapsed;

				// The half marker is tested on the whole string, independently of the branches
				// below.
				if (strValue.Contains("1/2"))
					Txthalf.Visibility = Visibility.Visible;


				bool overlay = false, uv = false;

				// A string containing "hologram" shows only the overlay label and skips the
				// per-character scan.
				if (strValue.Contains("hologram"))
					TxtOverlay.Visibility = Visibility.Visible;
				else if (!strValue.Contains("monochrome"))
				{
					for (int i = 0; i < strValue.Length; i++)
					{
						// Letters match in either case; characters matching no case, such as
						// digits or spaces, change nothing.
						switch (_Ink[i])
						{
							case 'Y':
							case 'y':
								TxtYellow.Visibility = Visibility.Visible;
								YMCBorder.Visibility = Visibility.Visible;
								break;
							case 'M':
							case 'm':
								TxtMagenta.Visibility = Visibility.Visible;
								YMCBorder.Visibility = Visibility.Visible;
								break;
							case 'C':
							case 'c':
								TxtCyan.Visibility = Visibility.Visible;
								YMCBorder.Visibility = Visibility.Visible;
								break;
							case 'K':
							case 'k':
								// With a following character the pair picks the label: for "YMCKO"
								// at i=3 the pair is "KO", and since no O or U came earlier, plain
								// black shows. A K at the very end uses the same flag test, so
								// "YMCOK" shows the second black label.
								if ((i < strValue.Length - 1))
								{
									switch (strValue.Substring(i, 2))
									{
										case "Kd":
										case "kd":
											TxtKd.Visibility = Visibility.Visible;
											break;
										case "Kr":
										case "kr":
											TxtKr.Visibility = Visibility.Visible;
											break;
										case "KO":
										case "ko":
											if (overlay || uv)
											{
												TxtBlack1.Visibility = Visibility.Visible;
												break;
											}
											TxtBlack.Visibility = Visibility.Visible;
											break;
										default:
											TxtBlack.Visibility = Visibility.Visible;
											break;
									}
								}
								else
								{
									if (overlay || uv)
									{
										TxtBlack1.Visibility = Visibility.Visible;
									}
									else
										TxtBlack.Visibility = Visibility.Visible;
								}
								break;
							case 'O':
							case 'o':
								// Lowercase "ovi" starting here shows that label and skips its
								// last two letters; any other O counts as an overlay, the second
								// one filling the second overlay slot.
								if ((i < strValue.Length - 2) && (strValue.Substring(i, 3).CompareTo("ovi") == 0))
								{
									TxtOvi.Visibility = Visibility.Visible;
									i += 2;
								}
								else
								{
									if (TxtOverlay.Visibility == Visibility.Visible)
										TxtOverlay1.Visibility = Visibility.Visible;
									else
										TxtOverlay.Visibility = Visibility.Visible;

									overlay = true;
								}
								break;
							case 'P':
							case 'p':
								TxtOvi.Visibility = Visibility.Visible;
								break;
							case 'U':
							case 'u':
								TxtUv.Visibility = Visibility.Visible;
								uv = true;
								break;
							case 'L':
							case 'l':
								// The first L fills the first layer slot and any further L fills
								// the second.
								if (TxtLayer.Visibility == Visibility.Visible)
									TxtLayer1.Visibility = Visibility.Visible;
								else
									TxtLayer.Visibility = Visibility.Visible;
								break;

							case 'S':
							case 's':
								// Needs two more characters after S, but the Sd/Sro tests search
								// the whole string rather than this position; the next character
								// is skipped either way.
								if ((i < strValue.Length-2) && (i < strValue.Length-2))
								{
									if (strValue.Contains("Sd") || strValue.Contains("sd") || strValue.Contains("SD"))
									{
										TxtSrd.Visibility = Visibility.Visible;
										TxtD.Visibility = Visibility.Visible;
									}
									else if (strValue.Contains("Sro") || strValue.Contains("sro"))
									{
										TxtSr.Visibility = Visibility.Visible;
									}
								}
								i++;
								break;
							case 'G':
							case 'g':
								// Like S and W, G also consumes the following character.
								TxtGr.Visibility = Visibility.Visible;
								i++;
								break;

							case 'W':
							case 'w':
								TxtWr.Visibility = Visibility.Visible;
								i++;
								break;
						}
					}

				}
				else if (strValue.Contains("monochrome"))
				{
					// Tested in order, so the first matching colour phrase sets the caption and
					// any other monochrome string gets the plain one.
					if (strValue.Contains("monochrome white"))
						TxtMono.Text = "White Monochrome";
					else if (strValue.Contains("monochrome red"))
						TxtMono.Text = "Red Monochrome";
					else if (strValue.Contains("monochrome blue"))
						TxtMono.Text = "Blue Monochrome";
					else if (strValue.Contains("monochrome gold") || strValue.Contains("monochrome silver"))
						TxtMono.Text = "Metallic Monochrome";
					else if (strValue.Contains("monochrome"))
						TxtMono.Text = "Monochrome";
					TxtMonochrome.Visibility = Visibility.Visible;
				}
			}
		}

		public string Side
		{ 
		    get
			{
				return strSide;
			}
			set
			{
                strSide = value;
				// Only the exact spellings Front/front or Back/back show the label; any other
				// value, such as "FRONT", hides it and clears its text.
				TxtSide.Visibility = Visibility.Collapsed;
				if (strSide.CompareTo("Front") == 0 || strSide.CompareTo("front") == 0)
				{
					TxtSide.Text = "FRONT";
					TxtSide.Visibility = Visibility.Visible;
				}
				else if (strSide.CompareTo("Back") == 0 || strSide.CompareTo("back") == 0)
				{
					TxtSide.Text = "BACK";
					TxtSide.Visibility = Visibility.Visible;
				}
                else
				    TxtSide.Text = "";
			}
		}

		public Ribbon()
		{
			this.InitializeComponent();
		}

	}
}
