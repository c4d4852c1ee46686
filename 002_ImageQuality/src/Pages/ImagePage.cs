/*
 * Pairs a video URL with a file name, both given to the constructor and publicly settable.
 */
using System;

namespace ImageQuality.Pages
{
    public class ImagePage
    {
        public String VideoUrl { get; set; }
        public String Filename { get; set; }

        public ImagePage(String _Url, String _name)
        {
            this.VideoUrl = _Url;
            this.Filename = _name;
        }
    }
}
