/*
 * Groups the setup page's orientation, both-side printing, rotation, copies, encoding side, card
 * source, destination and ribbon settings as fields.
 */
namespace PrintingPreferences.Pages
{
    public struct SetupPageControls
    {
        public int Orientation;
        public bool PrintonBothSide;
        public int Rotate180;
        public int Copies;
        public bool PrintandEncodeSameSide;
        public int CardSource;
        public int CardDestination;
        public int RibbonCombination;
    }//End of Struct SetupPageControls
}//End of namespace
