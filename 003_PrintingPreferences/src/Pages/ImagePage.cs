using System;
using System.Xml.Serialization;
using PrintingPreferences.Communication;




namespace PrintingPreferences.Pages
{
    /// <summary>
    /// Class for storing videos info.
    /// </summary>
    public class ImagePage
    {
        /// <summary>
        /// Constructor for given Url and Name
        /// </summary>
        /// <param name="_Url"></param>
        /// <param name="_name"></param>
        public ImagePage(String _Url, String _name)
        {
            // Stores both values as given. Nothing is checked, so null or empty strings are kept.
            VideoUrl = _Url;
            Filename = _name;
        }

        public string VideoUrl { get; set; }

        /// <summary>
        /// Get and Set method of image name in the list.
        /// </summary>
        public string Filename { get; set; }
    }
}
