/* ImageRect.cs */

namespace ImageQuality.Controls
{
    /// <summary>
    /// Integer rectangle kept as an X, Y position plus Width and Height; a default value has all
    /// four at zero.
    /// </summary>
    public struct ImageRect
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
   }
}
