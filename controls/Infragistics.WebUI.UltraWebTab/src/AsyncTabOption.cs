namespace Infragistics.WebUI.UltraWebTab
{
    /// <summary>
    /// Enumeration containing possible asynchronous options that apply to a particular tab.
    /// </summary>
    public enum AsyncTabOption
    {
        /// <summary>
        /// Causes the tab to use <see cref="Infragistics.WebUI.UltraWebTab.AsyncOptions.EnableLoadOnDemand"/> to 
        /// determine whether or not it gets loaded on demand asynchronously.
        /// </summary>
        NotSet,

        /// <summary>
        /// Always load on demand, regardless of the global <see cref="Infragistics.WebUI.UltraWebTab.AsyncOptions.EnableLoadOnDemand"/>.
        /// </summary>
        LoadOnDemand,

        /// <summary>
        /// Exclude the tab from being loaded on demand at runtime.
        /// </summary>
        Excluded
    }
}
