namespace Infragistics.UltraChart.Shared.Styles
{
	/// <summary>
	/// TreeMapType enumeration
	/// </summary>
	public enum TreeMapType
	{
		/// <summary>
		/// The tree map is displayed as rectangular boxes
		/// </summary>
		Rectangular = 0,
		/// <summary>
		/// The tree map is displayed as circles
		/// </summary>
		Circular = 1,
		/// <summary>
		/// The tree map is displayed as rings
		/// </summary>
		Rings = 2
	}
}
