using System.Collections;

 namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// IMultiEmptyStyles interface.
	/// </summary>
	internal interface IMultiEmptyStyles
	{
		/// <summary>
		/// EmptyStylesUsed ArrayList containing all EmptyStyle s used
		/// </summary>
		ArrayList EmptyStylesUsed{get;}
	}
}
