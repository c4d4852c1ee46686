/*
 * Holds one child entry of the tree view, a display name and whether it starts selected, exposed
 * both as public fields and as matching properties.
 */
namespace AdvancedSettings.Library
{
    using System.Windows;
    using System.Windows.Media.Effects;

    /// <summary>
    /// 
    /// Class for Tree View data
    /// Tool Box - Child element
    /// 
    /// </summary>
    public class NodeItem
    {
        /// <summary>
        /// Public field backing Name; RootItem.GetAll fills it with a resource string.
        /// </summary>
        public string name;
        public bool select;
        #region Constructor
        public NodeItem(string _name, bool _select)
        {
            name = _name;
            select = _select;
        }
        #endregion

        #region Target and Methods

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
        #endregion
    }
}
