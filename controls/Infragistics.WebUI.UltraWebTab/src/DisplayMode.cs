namespace Infragistics.WebUI.UltraWebTab
{
    using System;

    /// <summary>
    /// Enum to determine what display mode the web tab will be in.  
    /// View the enum members for more info.
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>
        /// Will try to render all tabs on a single row. If the toalized width of 
        /// the tabs exceeds the GridTotalTabWidth then the size of the tabs start 
        /// to shrink in marching orders until they no longer shrink and the 
        /// tabstrip wraps to a second row.
        /// </summary>
        SingleRow = 0,

        /// <summary>
        /// Will try to render all tabs on a multiple rows if neccesary. If the toalized width of 
        /// the tabs exceeds the GridTotalTabWidth then the size of the tabs wraps.
        /// </summary>
        MultiRow = 1,

        /// <summary>
        /// Does not respect the GridTotalTabWidth but renders all tabs in a row and then,
        /// if the web tab's height is specified, will scroll in a horz plane with scroll buttons.  If the
        /// height is not specified then it behaves liked RestrictedTabs which allows tab wrapping.
        /// </summary>
        Scrollable = 2
    }
}
