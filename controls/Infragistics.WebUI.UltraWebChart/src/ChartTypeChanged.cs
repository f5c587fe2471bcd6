using System;

namespace Infragistics.WebUI.UltraWebChart
{
	#region ChartType.ChartTypeAccessor

	/// <summary>
	/// Represents a method that returns the instance of the <see cref="Infragistics.UltraChart.Shared.Styles.ChartType"/> type.
	/// </summary>
	internal delegate Infragistics.UltraChart.Shared.Styles.ChartType ChartTypeAccessor();

	#endregion // ChartType.ChartTypeAccessor

	#region ChartType.ChartTypeChangedEventHandler

	/// <summary>
	/// Represents the method that will handle the <b>ChartType Changed</b> event of the UltraChart control.
	/// </summary>
	/// <param name="sender">
	/// The source of the event.
	/// </param>
	/// <param name="e">
	/// A <see cref="System.EventArgs"/> that contains the event data.
	/// </param>
	internal delegate void ChartTypeChangedEventHandler( object sender, System.EventArgs e );

	#endregion // ChartType.ChartTypeChangedEventHandler
}
