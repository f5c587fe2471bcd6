namespace Infragistics.WebUI.UltraWebTab
{
    /// <summary>
    /// Represent the linear orientation of a Tab
    /// </summary>
    public enum RoundedImageStyle
    {
        /// <summary>
        /// No Rounding tab styles
        /// </summary>
        None,

        /// <summary>
        /// Left/Right tab images only (center is  stretched).
        /// </summary>
        LeftRightOnly,

        /// <summary>
        /// No right add caps. Center is left joined to right. (center and right tab styles are combined into a single style).
        /// </summary>
        LeftMergedWithCenter,

        /// <summary>
        /// No left add caps. Center is right joined to left. (center and left tab styles are combined into a single style).
        /// </summary>
        RightMergedWithCenter
    }
}
