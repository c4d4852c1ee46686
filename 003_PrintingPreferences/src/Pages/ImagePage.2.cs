/*
 * A plain data holder that pairs a video URL with a file name. The constructor sets both, and both
 * can be changed later.
 */
namespace PrintingPreferences.Pages
{
    public class ImagePage
    {
        public string VideoUrl { set; get; }
        public string Filename { get; set; }
        public ImagePage(string _Url, string _name)
        {
            VideoUrl = _Url;
            Filename = _name;
        }
    }
}
