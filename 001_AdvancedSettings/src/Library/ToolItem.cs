namespace AdvancedSettings.Library
{
    using System.Windows;

    /// <summary>
    /// 
    /// Class for Tree View data
    /// Tool Box - Component
    /// 
    /// </summary>
    public class ToolItem
    {
        #region Constructor
        /// <summary>
        /// Empty constructor; the class holds no state.
        /// </summary>
        public ToolItem()
        {
        }
        #endregion
    }
}
