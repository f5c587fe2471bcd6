namespace Infragistics.WebUI.UltraWebTab
{
    /// <summary>
    /// Represent the texts orientation in relation to the top of the web page.
    /// </summary>
    public enum TextOrientation
    {
        /// <summary>
        /// Present text horizontally in the WebTab.
        /// </summary>
        Horizontal,

        ///<summary>
        /// Present text vertically in the WebTab.
        ///</summary>
        Vertical
    }
}
