using System.Collections;
using System.Drawing;
using System.Drawing.Text;

using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.ColorModel;

 namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// ElneRex interface.
	/// </summary>
	public interface ElneRex
	{
		/// <summary>
		/// ChartColorModel property.
		/// </summary>
		IColorModel ChartColorModel
		{
			// Color model that supplies fill and outline for each data item the layer draws.
			get;
			set;
		}

		/// <summary>
		/// ChartData property.
		/// </summary>
		IChartData ChartData
		{
			get;
			set;
		}

		/// <summary>
		/// ChartCore property.
		/// </summary>
		ChartCore ChartCore
		{
			get;
			set;
		}

		/// <summary>
		/// ChartComponent property.
		/// </summary>
		IChartComponent ChartComponent
		{
			get;
			set;
		}

		/// <summary>
		/// OuterBound property.
		/// </summary>
		System.Drawing.Rectangle OuterBound
		{
			// Outer rectangle of the layer; GetInnerBounds returns the area left for plotting.
			get;
			set;
		}

		/// <summary>
		/// Returns the inner bounds.
		/// </summary>
		System.Drawing.Rectangle GetInnerBounds();

		/// <summary>
		/// Returns DataInvalidMessage.
		/// </summary>
		string GetDataInvalidMessage();

		/// <summary>
		/// LayerID property.
		/// </summary>
		string LayerID
		{
			get;
			set;
		}

		/// <summary>
		/// Visible property.
		/// </summary>
		bool Visible
		{
			get;
			set;
		}

		/// <summary>
		/// Grid property.
		/// </summary>
		System.Collections.Hashtable Grid
		{
			// Hashtable of axes or grid data shared with the layer; its keys are set by the
			// caller.
			get;
			set;
		}
		
		/// <summary>
		/// Renders the entire graphic hierarchy into the chart scene graph.
		/// </summary>
		/// <param name="scene">The SceneGraph instance.</param>
		void FillSceneGraph(SceneGraph scene);
	}
}
