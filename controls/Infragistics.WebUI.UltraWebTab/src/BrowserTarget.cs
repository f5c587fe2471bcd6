namespace Infragistics.WebUI.UltraWebTab
{
    using System;

    /// <summary>
    /// Enum to determine what type of browser the web tab will target.
    /// View the enum members for more info.
    /// </summary>
    public enum BrowserTarget
    {
        /// <summary>
        /// Browser target is chosen at runtime depending on what 
        /// User-Agent is posted in the client request header.
        /// </summary>
        Auto = 0,

        /// <summary>
        /// Web tab displays DownLevel with the capability of posting back
        /// from the tab(s).
        /// </summary>
        DownLevel = 1,

        /// <summary>
        /// Web tab displays cascading style sheet based (up-level) controls.
        /// This will include the use of the javascript postback rather than
        /// roundtrip.
        /// </summary>
        UpLevel = 2
    }
}
