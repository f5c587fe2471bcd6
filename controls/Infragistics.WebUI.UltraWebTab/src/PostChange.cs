namespace Infragistics.WebUI.UltraWebTab
{
	/// <summary>
	/// Tri-State enumeration for managing the transition of a boolean property.
	/// </summary>
	internal enum PostChange
	{
		/// <summary>
		/// Do nothing to the post change flag.
		/// </summary>
		None,

		/// <summary>
		/// Set the post change flag to true.
		/// </summary>
		On,

		/// <summary>
		/// Set the post change flag to false.
		/// </summary>
		Off,
	}
}
