namespace Infragistics.WebUI.UltraWebTab
{
    /// <summary>
    /// The AsyncMode enumeration defines whether asynchronous postbacks 
    /// are enabled or disabled.
    /// </summary>
    public enum AsyncMode
    {
        /// <summary>
        /// This value does not have any effect at runtime.
        /// </summary>
        NotSet,

        /// <summary>
        /// Enables asynchronous postbacks.
        /// </summary>
        On,

        /// <summary>
        /// Disables asynchronous postbacks.
        /// </summary>
        Off,
    }
}
