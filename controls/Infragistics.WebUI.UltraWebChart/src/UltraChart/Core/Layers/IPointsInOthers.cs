using System.Collections;

using Infragistics.UltraChart.Data.Series;

 namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// IPointsInOthers interface.
	/// </summary>
	internal interface IPointsInOthers
	{
		/// <summary>
		/// PointsInOthers property.
		/// returns the points to be placed in the others ISeriesSubset as an ArrayList
		/// </summary>
		System.Collections.IList PointsInOthers{get;}

		/// <summary>
		/// OthersPoint property.
		/// an IDataPoint for the others ISeriesSubset.
		/// </summary>
		IDataPoint OthersPoint{get;set;}
	}
}
