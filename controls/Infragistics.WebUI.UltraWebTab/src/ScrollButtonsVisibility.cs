namespace Infragistics.WebUI.UltraWebTab
{
    /// <summary>
    /// An enumeration regarding the scroll buttons and their appearance in the WebTab object
    /// </summary>
    public enum ScrollButtonsVisibility
    {
        /// <summary>
        /// Do not show a scroll button.
        /// </summary>
        None,

		/// <summary>
        /// Show a scroll button on left.
        /// </summary>
        OnLeft,

        /// <summary>
        /// Show a scroll button on only on the Right.
        /// </summary>
        OnRight,

        /// <summary>
        /// Show scroll buttons on both the left and right.
        /// </summary>
        OnBothSides
    }
}
