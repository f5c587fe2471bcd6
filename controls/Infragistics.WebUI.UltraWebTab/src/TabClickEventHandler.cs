namespace Infragistics.WebUI.UltraWebTab
{
    /// <summary>
    /// Defines the delegate for all WebTab event handlers.
    /// </summary>
    public delegate void TabClickEventHandler(object sender, WebTabEvent e);
}
