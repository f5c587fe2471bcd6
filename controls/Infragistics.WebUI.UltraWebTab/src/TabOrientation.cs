namespace Infragistics.WebUI.UltraWebTab
{
    /// <summary>
    /// Specify the orientation of the Tab in the WebTab. By default, the WebTab is
    /// oriented <see cref="TabOrientation.TopLeft">TopLeft</see>.
    /// </summary>
    public enum TabOrientation
    {
        /// <summary>
        /// Specifies the WebTab to be top-left aligned.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Specifies the WebTab to be top-right aligned.
        /// </summary>
        TopRight,

        /// <summary>
        /// Specifies the WebTab to be bottom-left aligned.
        /// </summary>
        BottomLeft,
        
        /// <summary>
        /// Specifies the WebTab to be bottom-right aligned.
        /// </summary>
        BottomRight,
        
        /// <summary>
        /// Specifies the WebTab to be left-top aligned.
        /// </summary>
        LeftTop,
        
        /// <summary>
        /// Specifies the WebTab to be left-bottom aligned.
        /// </summary>
        LeftBottom,

        /// <summary>
        /// Specifies the WebTab to be right-top aligned.
        /// </summary>
        RightTop,

        /// <summary>
        /// Specifies the WebTab to be right-bottom aligned.
        /// </summary>
        RightBottom
    }
}
