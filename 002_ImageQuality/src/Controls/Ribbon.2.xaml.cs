/*
 * Shows a print ribbon description as a row of labels. Setting RibbonValue hides every label and
 * then shows those that the characters of the value call for. Panel letters match in either case;
 * some letters look ahead one or two characters, and a few advance the loop index to skip them.
 * Values containing hologram or monochrome bypass the letter scan. Side sets the text of a side
 * label and ShowSide sets its visibility, each on its own.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using XMLParser;
using System.Xml.Serialization;
using System.Windows.Threading;
using ImageQuality.Library;
namespace ImageQuality.Controls
{
    /// <summary>
    /// Interaction logic for Ribbon.xaml
    /// </summary>
    public partial class Ribbon : UserControl
    {
        /// <summary>
        /// Raw ribbon text last given to RibbonValue; the getter returns it unchanged.
        /// </summary>
        public string strValue;
        public string strSide;
        private bool bShowSide;

        public string RibbonValue
        {
            get
            {
                return strValue;
            }
            set
            {
                strValue = value;
                    
                // The value must be non-null, since ToCharArray and Contains are called on it.
                // temp holds one char for each position of the value, for the scan below.
                char[] temp = new char[7];
                temp = strValue.ToCharArray();
                // Every label starts collapsed so that nothing from the previous value stays
                // visible.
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
                
                // The half marker is checked before the hologram return, so it can show alongside
                // a hologram value.
                if (strValue.Contains("1/2"))
                    Txthalf.Visibility = Visibility.Visible;


                // bUV and bOverlay record whether a U or an O appeared earlier in the string; a
                // later K then uses the alternate black label TxtBlack1.
                bool bUV = false, bOverlay = false;
                // A hologram value shows only the overlay label (plus any half marker) and skips
                // the letter scan.
                if (strValue.Contains("hologram"))
                {
                    TxtOverlay.Visibility = Visibility.Visible;
                    return;
                }

                if (!strValue.Contains("monochrome"))
                {
                    for (int i = 0; i < strValue.Length; i++)
                    {
                        switch (temp[i])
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
                            case 'P':
                            case 'p':
                                TxtOvi.Visibility = Visibility.Visible;
                                break;
                            case 'K':
                            case 'k':
                                // A K with at least one character after it is read as a pair. Kd
                                // and Kr have their own labels, KO picks a black label, and any
                                // other pair, such as Ko, shows TxtBlack. In YMCKO the K at index
                                // 3 gives KO before any U or O has appeared, so TxtBlack shows.
                                if (i < strValue.Length - 1)
                                {
                                    string strK;
                                    strK = strValue.Substring(i, 2);
                                    switch (strK)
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
                                            {
                                                if ((bUV || bOverlay))
                                                    TxtBlack1.Visibility = Visibility.Visible;
                                                else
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
                                    // A K in the last position picks its label from what came
                                    // before it. In YMCKOK the final K follows an O, so TxtBlack1
                                    // shows instead of TxtBlack.
                                    if ((bUV || bOverlay))
                                        TxtBlack1.Visibility = Visibility.Visible;
                                    else
                                        TxtBlack.Visibility = Visibility.Visible;
                                }
                              break;
                            case 'O':
                            case 'o':
                                // Only lowercase ovi, with both further characters present, counts
                                // as ovi. It shows TxtOvi, and the index skips past the v and the
                                // i.
                                if (i < strValue.Length - 2)
                                {
                                    string strOvi;
                                    strOvi = strValue.Substring(i, 3);
                                    if (strOvi.CompareTo("ovi") == 0)
                                    {
                                        TxtOvi.Visibility = Visibility.Visible;
                                        i += 2;
                                        break;
                                    }
                                }






                                // Any other O is an overlay, and a second one also shows
                                // TxtOverlay1. In YMCKO the O at index 4 has too few characters
                                // after it for the ovi test, so it shows TxtOverlay.
                                if (TxtOverlay.Visibility == Visibility.Visible)
                                    TxtOverlay1.Visibility = Visibility.Visible;
                                else
                                    TxtOverlay.Visibility = Visibility.Visible;
                                bOverlay = true;
                                break;
                            case 'U':
                            case 'u':
                                TxtUv.Visibility = Visibility.Visible;
                                bUV = true;
                                break;
                            case 'L':
                            case 'l':
                                // A second L also shows TxtLayer1 beside TxtLayer.
                                if(TxtLayer.Visibility == Visibility.Visible)
                                TxtLayer1.Visibility = Visibility.Visible;
                                else
                                TxtLayer.Visibility = Visibility.Visible;
                                break;
                            case 'S':
                            case 's':
                                // When the whole value is one character, only an uppercase S shows
                                // TxtSr; the break leaves the character switch.
                                if (strValue.Length < 2)
                                {
                                    string strS;
                                    strS = strValue;
                                    switch (strS)
                                    { 
                                        case "S":
                                            TxtSr.Visibility = Visibility.Visible;
                                            break;
                                    }
                                    break;
                                }
                            
                                // With at least two characters after the S, the whole value is
                                // searched, not just the text at this position. A match on Sd, sd
                                // or SD shows TxtSrd and TxtD; otherwise a match on Sro or sro
                                // shows TxtSr.
                                if (i < strValue.Length - 2)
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
                                // The character after S, G or W is skipped, so it is never matched
                                // as a panel letter itself.
                                i += 1;
                                break; 
                            case 'G':
                            case 'g':
                                 TxtGr.Visibility = Visibility.Visible;
                                i += 1;
                                break; 
                            case 'W':
                            case 'w':
                                 TxtWr.Visibility = Visibility.Visible;
                                 i += 1;
                                break;
                        }
                    }
                }
                else
                {
                    // The monochrome variants are tested in this order, so the first listed color
                    // that the value contains sets the text. This branch runs only when the value
                    // contains monochrome, so the plain Monochrome test always catches the rest.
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

        /// <summary>
        /// Shows or collapses the side label at once; the constructor starts it at true.
        /// </summary>
        public bool ShowSide
        {
            get
            {
                return this.bShowSide;
            }
            set
            {
                this.bShowSide = value;
                if(this.bShowSide)
                    TxtSide.Visibility = Visibility.Visible;
                else
                    TxtSide.Visibility = Visibility.Collapsed;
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
                // Front and Back, with either a capital or a lowercase first letter, are shown
                // capitalized; any other text, such as FRONT, is shown as given. The value must be
                // non-null, since CompareTo is called on it.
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
            this.bShowSide = true ;

        }
    }
}
