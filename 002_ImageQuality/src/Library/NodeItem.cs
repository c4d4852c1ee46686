/*
 * A child menu entry that holds a display name and a selected flag, set in the constructor and
 * read or written through matching properties.
 */
namespace ImageQuality.Library
{
    public class NodeItem
    {
        public string name;
        public bool select;

        public NodeItem(string _name, bool _select) 
        {
            name = _name;
            select = _select;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool Select
        {
            get { return select; }
            set { select = value; }
        }
    }
}
