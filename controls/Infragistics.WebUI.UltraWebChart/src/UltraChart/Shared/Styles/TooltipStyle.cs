namespace Infragistics.UltraChart.Shared.Styles
{
	/// <summary>
	/// TooltipStyle enumeration
	/// </summary>
	public enum TooltipStyle
	{
		/// <summary>
		/// No tooltip is displayed
		/// </summary>
		None = 0,
		/// <summary>
		/// The tooltip displays the data value
		/// </summary>
		DataValue = 1,
		/// <summary>
		/// The tooltip displays the label and the data value
		/// </summary>
		LabelPlusDataValue = 2,
		/// <summary>
		/// The tooltip displays the row, the column and the data value
		/// </summary>
		RowColumnPlusDataValue = 3,
		/// <summary>
		/// The tooltip displays custom content
		/// </summary>
		Custom = 4,
		UseFormatString = Custom,
		SelectedValue = 5,
		YDataValue = 6
	}
}
