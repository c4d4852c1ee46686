/*
 * Drives a ribbon indicator panel from two strings. Setting RibbonValue first hides every
 * indicator element, then reads the string to show the panels it encodes. Setting Side shows a
 * FRONT or BACK caption. The ribbon string is scanned one character at a time: some letters look
 * ahead at the next one or two characters, some skip the next character, and two local flags carry
 * UV and overlay state from earlier characters to a later K. A string containing "hologram" or
 * "monochrome" bypasses that scan. The named elements come from the XAML, so both properties work
 * only after the constructor has run.
 */
namespace AdvancedSettings.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;


    public partial class Ribbon : UserControl
    {
        #region Variable Declarations
        /// <summary>
        /// Backing value for RibbonValue; assigning this public field directly stores the string
        /// without changing any element's visibility.
        /// </summary>
        public string strValue;
        /// <summary>
        /// Backing value for Side; assigning it directly leaves TxtSide unchanged.
        /// </summary>
        public string strSide;
        #endregion



        /// <summary>
        /// 
        ///                       Ribbon
        /// 
        /// </summary>
        #region Implementation
        # region Target
        public string RibbonValue                // Target property
        {
            get
            {
                return strValue;
            }

            set
            {
                this.strValue = value;
                char[] cval = new char[7];

                // A null value throws here in ToCharArray, after the field has already been stored
                // and before any element is hidden.
                cval = strValue.ToCharArray();

                // Resets every indicator, so each assignment shows only what the new string
                // encodes and nothing left over from the previous value.
                TxtYellow.Visibility = Visibility.Hidden;
                TxtMagenta.Visibility = Visibility.Hidden;
                TxtCyan.Visibility = Visibility.Hidden;
                TxtBlack.Visibility = Visibility.Hidden;
                TxtOverlay.Visibility = Visibility.Hidden;
                TxtOvi.Visibility = Visibility.Hidden;
                TxtUv.Visibility = Visibility.Hidden;
                TxtBlack1.Visibility = Visibility.Hidden;
                TxtOverlay1.Visibility = Visibility.Hidden;
                TxtMonochrome.Visibility = Visibility.Hidden;
                TxtLayer.Visibility = Visibility.Hidden;
                TxtLayer1.Visibility = Visibility.Hidden;
                TxtWr.Visibility = Visibility.Hidden;
                TxtSrd.Visibility = Visibility.Hidden;
                TxtD.Visibility = Visibility.Hidden;
                TxtKd.Visibility = Visibility.Hidden;
                TxtKr.Visibility = Visibility.Hidden;
                TxtSr.Visibility = Visibility.Hidden;
                TxtGr.Visibility = Visibility.Hidden;
                YMCBorder.Visibility = Visibility.Hidden;
                Txthalf.Visibility = Visibility.Hidden;
                // Case-sensitive substring test, made before the hologram and monochrome branches
                // so it applies to every kind of string.
                if (strValue.Contains("1/2"))
                {
                    Txthalf.Visibility = Visibility.Visible;        // Enable the 1/2 in Che square only
                }
                // Set once a U or an overlay O has been scanned, so the order of letters matters:
                // in "UK" the K shows TxtBlack1, but in "KU" it shows TxtBlack.
                bool uvflag = false;
                bool ovflag = false;

                // Checked before monochrome, so a string containing both shows only the overlay
                // element (plus the 1/2 if present); the early return skips the character scan
                // entirely.
                if (strValue.Contains("hologram"))
                {                                                   // Hologram
                    TxtOverlay.Visibility = Visibility.Visible;
                    return;
                }

                if (!strValue.Contains("monochrome"))
                {
                    // Each case matches upper or lower case; characters with no case, such as the
                    // 'd' after K, are passed over.
                    for (int cnt = 0; cnt < strValue.Length; cnt++)
                    {
                        #region Chancelis
                        switch (cval[cnt])                         // Chancelis
                        {
                            case 'Y':                               // Yellow
                            case 'y':
                                TxtYellow.Visibility = Visibility.Visible;
                                YMCBorder.Visibility = Visibility.Visible;
                                break;
                            case 'M':                               // Magenta
                            case 'm':
                                TxtMagenta.Visibility = Visibility.Visible;
                                YMCBorder.Visibility = Visibility.Visible;
                                break;
                            case 'C':                               // Cyan
                            case 'c':
                                TxtCyan.Visibility = Visibility.Visible;
                                YMCBorder.Visibility = Visibility.Visible;
                                break;
                            case 'K':                                   // Black
                            case 'k':
                                // Looks at the character after K only when one exists; a K at the
                                // end of the string falls to the flag test below.
                                if (cnt < strValue.Length - 1)
                                {
                                    string strTemp;

                                    // Only the exact pairs listed match, so "KD" or "Kx" fall to
                                    // the default and show the normal TxtBlack. The second
                                    // character is not skipped, so in "KO" the O is still scanned
                                    // next as an overlay.
                                    strTemp = strValue.Substring(cnt, 2);
                                    switch (strTemp)
                                    {
                                        case "Kd":                      // K-Diamond Black
                                        case "kd":
                                            TxtKd.Visibility = Visibility.Visible;
                                            break;
                                        case "Kr":                      // K-R Black
                                        case "kr":
                                            TxtKr.Visibility = Visibility.Visible;
                                            break;
                                        case "KO":                      // KO
                                        case "ko":
                                            {
                                                // Worked example for "YMCKO": Y, M and C show their
                                                // panels and YMCBorder; K at index 3 reads "KO"
                                                // while both flags are still false, so TxtBlack
                                                // shows; then O at index 4 shows TxtOverlay and sets
                                                // ovflag.
                                                if ((uvflag == true) || (ovflag == true))
                                                {
                                                    TxtBlack1.Visibility = Visibility.Visible;
                                                }
                                                else
                                                {
                                                    TxtBlack.Visibility = Visibility.Visible;
                                                }
                                            }
                                            break;
                                        default:
                                            TxtBlack.Visibility = Visibility.Visible;       // Normal K
                                            break;
                                    }

                                }
                                else
                                {
                                    if ((uvflag == true) || (ovflag == true))
                                    {
                                        TxtBlack1.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        TxtBlack.Visibility = Visibility.Visible;
                                    }
                                }
                                break;
                            case 'O':                                   // OVI
                            case 'o':
                                // Needs at least three characters starting at cnt; the comparison
                                // is exact and case-sensitive, so only lowercase "ovi" matches.
                                if (cnt < strValue.Length - 2)
                                {
                                    string strTemp;
                                    strTemp = strValue.Substring(cnt, 3);
                                    if (strTemp.CompareTo("ovi") == 0)
                                    {
                                        TxtOvi.Visibility = Visibility.Visible;
                                        // Moves past 'v' and 'i' so they are not scanned again;
                                        // the loop's own increment then lands on the character
                                        // after "ovi".
                                        cnt = cnt + 2;
                                        break;
                                    }
                                }

                                // TxtOverlay is hidden at the start of each assignment, so the
                                // first overlay O shows TxtOverlay and any later one shows
                                // TxtOverlay1.
                                if (TxtOverlay.Visibility == Visibility.Visible)
                                {
                                    TxtOverlay1.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    TxtOverlay.Visibility = Visibility.Visible;
                                }
                                ovflag = true;
                                break;
                            case 'P':                                   // PEARL
                            case 'p':
                                // P shows the same TxtOvi element as a matched "ovi".
                                TxtOvi.Visibility = Visibility.Visible;
                                break;
                            case 'U':                                   // UV
                            case 'u':
                                TxtUv.Visibility = Visibility.Visible;
                                uvflag = true;
                                break;
                            case 'L':
                            case 'l':
                                // Same first/second pattern as the overlay: the first L shows
                                // TxtLayer, and any later one shows TxtLayer1.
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
                                // Requires at least two characters after the S. The tests search
                                // the whole string, not the characters at cnt, so any "Sd", "sd"
                                // or "SD" anywhere wins over "Sro" or "sro". An S with fewer than
                                // two characters after it shows nothing.
                                if (cnt < strValue.Length - 2)
                                {
                                    if ((strValue.Contains("Sd") == true) || (strValue.Contains("sd") == true) || (strValue.Contains("SD") == true))
                                    {
                                        TxtSrd.Visibility = Visibility.Visible;     // S-D Border
                                        TxtD.Visibility = Visibility.Visible;       // Ink D
                                    }
                                    else if ((strValue.Contains("Sro") == true) || (strValue.Contains("sro") == true))
                                    {
                                        TxtSr.Visibility = Visibility.Visible;     // Ink S-R
                                    }
                                }
                                // Skips the character after S whether or not anything was shown,
                                // so in "Sd" the 'd' is never scanned.
                                cnt = cnt + 1;
                                break;
                            case 'G':
                            case 'g':
                                TxtGr.Visibility = Visibility.Visible;          // Gray Border
                                // Skips the following character, so a letter right after G, such
                                // as the Y in "GY", is never scanned.
                                cnt = cnt + 1;
                                break;
                            case 'W':                                   // White
                            case 'w':
                                TxtWr.Visibility = Visibility.Visible;          // White Border
                                // Skips the following character, the same way as for G.
                                cnt = cnt + 1;
                                break;
                        }
                        #endregion
                    }
                }
                else
                {                                                   // Monochrome
                    // Tested in this order with case-sensitive searches, so the first listed
                    // colour found sets the caption; any other string containing "monochrome" gets
                    // the plain caption.
                    if (strValue.Contains("monochrome white") == true)
                    {
                        TxtMono.Text = "White Monochrome";
                    }
                    else if (strValue.Contains("monochrome red") == true)
                    {
                        TxtMono.Text = "Red Monochrome";
                    }
                    else if (strValue.Contains("monochrome blue") == true)
                    {
                        TxtMono.Text = "Blue Monochrome";
                    }
                    else if ((strValue.Contains("monochrome gold") == true) || (strValue.Contains("monochrome silver") == true))
                    {
                        TxtMono.Text = "Metallic Monochrome";
                    }
                    else if (strValue.Contains("monochrome") == true)
                    {
                        TxtMono.Text = "Monochrome";
                    }
                    // Shown in every monochrome case; since the scan never runs, no colour, K or
                    // overlay element appears.
                    TxtMonochrome.Visibility = Visibility.Visible;
                }

            }
        }

        public string Side                                      // To set Front and Back Side
        {
            get
            {
                return strSide;
            }
            set
            {
                this.strSide = value;
                TxtSide.Visibility = Visibility.Hidden;
                // Only the exact spellings "Front"/"front" and "Back"/"back" match, so "FRONT"
                // does not. A null value throws here, with TxtSide already hidden.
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
                {
                    // Any other value clears the caption and leaves TxtSide hidden.
                    TxtSide.Text = "";
                }
            }
        }
        #endregion

        #region Constructor
        public Ribbon()
        {
            // Creates the named XAML elements; setting RibbonValue or Side before this call would
            // touch null fields.
            InitializeComponent();
        }
        #endregion
        #endregion
    }
}
