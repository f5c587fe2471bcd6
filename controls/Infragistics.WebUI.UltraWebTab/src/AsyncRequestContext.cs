namespace Infragistics.WebUI.UltraWebTab
{
    using System;
    
    /// <summary>
    /// The AsyncRequestContext enumeration defines which data is sent to the server.
    /// There are several options based on which events are allowed to fire when the
    /// trigger value is changed.
    /// </summary>
    [Flags]
    public enum AsyncRequestContext
    {
        /// <summary>
        /// The state of the form will be updated on the server in response to a 
        /// trigger action as defined by the Triggers property.
        /// </summary>
        IncludeFormData = 0x01,

        /// <summary>
        /// The state of the web tab will be updated on the server with regard to 
        /// which tab was previously selected, according to the Triggers property.
        /// </summary>
        IncludePreviousSelectedTab = 0x02,

		/// <summary>
        /// The state of all tabs within the web tab will be posted back to the
		/// server according to the Triggers property.
        /// </summary>
        IncludeAllTabs = 0x04,

        /// <summary>
        /// The default value of AsyncRequestContext.
        /// </summary>
        Default = IncludeFormData | IncludePreviousSelectedTab
    }
}
