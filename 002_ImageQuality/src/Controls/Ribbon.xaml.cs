/*
 * Shows which panels a ribbon descriptor string contains by switching a set of text labels between
 * Visible and Collapsed. The RibbonValue setter first collapses every label, then takes one of
 * three paths. A "hologram" string shows only the overlay. A string without "monochrome" is
 * scanned letter by letter, and each letter code turns on its panel labels. A monochrome string
 * sets one caption naming its colour. ShowSide and Side separately control the side label, with
 * Side normalising front/back spelling.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ImageQuality.Controls
{
    /// <summary>
    /// Interaction logic for Ribbon.xaml
    /// </summary>
    public partial class Ribbon : UserControl
    {
        /// <summary>
        /// Backing fields; assigning them directly skips the label updates done by the property
        /// setters.
        /// </summary>
        public string strValue;
        public string strSide;
        private bool bShowSide;

        public string RibbonValue
        {
            get { return this.strValue; }
            set 
            {
                this.strValue = value;
                // The array allocated here is replaced by ToCharArray on the next line, so cArray
                // always has exactly strValue's length.
                char[] cArray = new char[7];
                cArray = strValue.ToCharArray();

                // Everything is collapsed first so labels from a previous value don't carry over;
                // TxtSide is not part of this reset.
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

                // Checked before any early return, so the half marker can appear alongside
                // hologram and monochrome values too.
                if (strValue.Contains("1/2"))
                {
                    Txthalf.Visibility = Visibility.Visible;
                }

                // Record whether a U or an O has appeared earlier in the string; a later K then
                // shows the second black label TxtBlack1 instead of TxtBlack, e.g. "YMCUK" gives
                // TxtBlack1 while "YMCK" gives TxtBlack.
                bool bvalU = false;
                bool bvalO = false;
                if (strValue.Contains("hologram"))
                {
                    TxtOverlay.Visibility = Visibility.Visible;
                    return;
                }

                // Contains is case-sensitive, so "Monochrome" with a capital M goes through the
                // letter scan instead.
                if (!strValue.Contains("monochrome"))
                {
                    for (int j = 0; j < strValue.Length; j++)
                    {
                        switch (cArray[j])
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
                            // 'P' shares the label that the "ovi" sequence shows.
                            case 'P':
                            case 'p':
                                TxtOvi.Visibility = Visibility.Visible;

                                break;

                            case 'K':
                            case 'k':
                                // With a character after the K, the pair decides the label: "Kd"
                                // shows TxtKd, "Kr" shows TxtKr, "KO" shows black or second black,
                                // and any other pair, such as "KY" or mixed-case "Ko", shows
                                // TxtBlack. j is not advanced, so the second character is still
                                // scanned on its own, e.g. the O of "KO" then shows an overlay.
                                if (j < strValue.Length - 1)
                                {
                                    string strKO = strValue.Substring(j, 2);

                                    switch (strKO)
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
                                            if (bvalU || bvalO)
                                            {
                                                TxtBlack1.Visibility = Visibility.Visible;
                                                break;
                                            }
                                            else
                                            {
                                                TxtBlack.Visibility = Visibility.Visible;
                                            }
                                            break;
                                        default:
                                            TxtBlack.Visibility = Visibility.Visible;
                                            break;
                                    }
                                }
                                else
                                {
                                    // A K at the end of the string has no pair to inspect and only
                                    // picks between the two black labels.
                                    if (bvalU || bvalO)
                                    {
                                        TxtBlack1.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        TxtBlack.Visibility = Visibility.Visible;
                                    }
                                }
                                break;
                            case 'O':
                            case 'o':
                                // Needs two characters after the O; only lowercase "ovi" matches,
                                // and j += 2 plus the loop increment skips past "vi".
                                if (j < strValue.Length - 2)
                                {
                                    string strovi = strValue.Substring(j, 3);
                                    if (strovi.CompareTo("ovi") == 0)
                                    {
                                        TxtOvi.Visibility = Visibility.Visible;
                                        j = j + 2;
                                        break; ;
                                    }
                                }

                                // The first O shows TxtOverlay and a second O shows TxtOverlay1,
                                // so "YMCKOO" ends with both overlays visible.
                                if (TxtOverlay.Visibility == Visibility.Visible)
                                {
                                    TxtOverlay1.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    TxtOverlay.Visibility = Visibility.Visible;
                                }

                                bvalO = true;
                                break;
                            case 'U':
                            case 'u':
                                TxtUv.Visibility = Visibility.Visible;
                                bvalU = true;
                                break;
                            case 'L':
                            case 'l':
                                // Same two-slot pattern as the overlays: the first L shows
                                // TxtLayer, the second TxtLayer1.
                                if (TxtLayer.Visibility == Visibility.Visible)
                                {
                                    TxtLayer1.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    TxtLayer.Visibility = Visibility.Visible;
                                }
                                break;
                            case 'S':
                            case 's':
                                // A one-character string shows TxtSr only when it is exactly "S";
                                // a lone "s" shows nothing.
                                if (strValue.Length < 2)
                                {
                                    if (strValue == "S")
                                        TxtSr.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    // The tests below search the whole string, not just from j.
                                    // For "YMCSro", the S at index 3 shows TxtSr and j++ skips
                                    // 'r'. The 'o' at index 5 then has too few characters after it
                                    // for "ovi" and shows TxtOverlay.
                                    if (j < strValue.Length - 2)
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
                                }
                                // Skips the character after the S.
                                j++;
                                break;
                            case 'G':
                            case 'g':
                                TxtGr.Visibility = Visibility.Visible;
                                // Like S and W, G also skips the character that follows it.
                                j++;
                                break;
                            case 'W':
                            case 'w':
                                TxtWr.Visibility = Visibility.Visible;
                                j++;
                                break;
                        }
                    }
                    // Colour strings stop here so they never reach the monochrome caption below.
                    return;
                }
                // The specific colours are tested before the plain "monochrome" case, so e.g.
                // "monochrome red" shows "Red Monochrome"; gold and silver both map to "Metallic
                // Monochrome".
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


        public bool ShowSide
        {
            get { return this.bShowSide; }
            set
            {
                this.bShowSide = value;
                // Only this setter changes TxtSide's visibility; the text set by Side is kept
                // while it is hidden.
                if (bShowSide)
                {
                    TxtSide.Visibility = Visibility.Visible;
                }
                else
                {
                    TxtSide.Visibility = Visibility.Collapsed;
                }
            }
        }
        public string Side
        {
            get { return this.strSide; }
            set
            {
                this.strSide = value;
                // Only the exact spellings "Front"/"front" and "Back"/"back" are normalised; any
                // other value, e.g. "FRONT", is shown as given.
                if (strSide.CompareTo("Front") == 0 || strSide.CompareTo("front") == 0)
                {
                    TxtSide.Text = "Front";
                }
                else if (strSide.CompareTo("Back") == 0 || strSide.CompareTo("back") == 0)
                {
                    TxtSide.Text = "Back";
                }
                else
                    TxtSide.Text = strSide;
            }
        }
        public Ribbon()
        {
            InitializeComponent();
            // Assigns the field rather than ShowSide, so TxtSide keeps its XAML visibility until
            // ShowSide is set.
            bShowSide = true;
        }


    }
}
