namespace Infragistics.WebUI.UltraWebTab
{
    using System;

    /// <summary>
    /// The AsyncResponseContext enumeration defines which tabs within the Web Tab 
    /// are updated after an asynchronous postback, if any.
    /// </summary>
    [Flags]
    public enum AsyncResponseContext
    {
        /// <summary>
        /// The content within the previously selected tab is returned from the server
        /// to update the web tab, usually to reset the content to its original state.
        /// </summary>
        IncludePreviousSelectedTab = 0x01,

        /// <summary>
        /// The content within the currently selected tab is returned from the server.
        /// to update the web tab.
        /// </summary>
        IncludeSelectedTab = 0x02,

        /// <summary>
        /// The content within all tabs is returned from the server to update the web tab.
        /// </summary>
        IncludeAllTabs = 0x04,

        /// <summary>
        /// The default value of AsyncResponseContext.
        /// The content within the previously selected tab and selected tab will be updated.
        /// </summary>
        Default = IncludePreviousSelectedTab | IncludeSelectedTab 
    }
}
