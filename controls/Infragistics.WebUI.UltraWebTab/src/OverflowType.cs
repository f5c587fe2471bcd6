namespace Infragistics.WebUI.UltraWebTab
{
	/// <summary>
	/// Specifies how the Infragistics.WebUI.UltraWebTab.Tab  provides notices of overflow:<br></br>
	/// Clip out element overflow or scroll with scrollbars. 
	/// </summary>
	public enum OverflowType
	{
		/// <summary>
		/// Cause element overflow to be shown.
		/// </summary>
		Visible = 0,

		/// <summary>
		/// Show the overflox area via scroll bars.
		/// </summary>
		Scroll = 1,

		/// <summary>
		/// Hide the overflow area.
		/// </summary>
		Hidden = 2,

		/// <summary>
		/// Do not hide the overflow area.
		/// </summary>
		/// <remarks>
		/// This option reduces work footpring on the server for internet explorer and 
		/// positions relatively on other browsers.
		/// </remarks>
		Auto = 3
	}
}
