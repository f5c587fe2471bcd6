using System;
using System.ComponentModel;
using System.Security.Policy;
using System.Web.UI;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Data.Processing;
using Infragistics.UltraChart.Data.Series;
using Infragistics.UltraChart.Shared;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Layers;


namespace Infragistics.UltraChart.Resources.Appearance
{
	#region class CompositeChartAppearance

	/// <summary>
	/// Class CompositeChartAppearance
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]	
	public class CompositeChartAppearance : ChartTypeAppearance
	{
		/// <summary>
		/// The four collections are created once in the constructor and exposed through get-only
		/// properties, so they are never replaced; reset and serialization work on their contents.
		/// </summary>
		private Infragistics.UltraChart.Data.Series.SeriesCollection _Series;
		private Infragistics.UltraChart.Core.Layers.ChartLayerCollection _ChartLayers;
		private ChartAreaCollection _ChartAreas;
		private CompositeLegendCollection _Legends;

		#region Constructor

		/// <summary>
		/// Constructor for CompositeChartAppearance
		/// </summary>
		public CompositeChartAppearance() : this( null )
		{
		}

		/// <summary>
		/// Constructor for CompositeChartAppearance.
		/// </summary>
		/// <param name="chartComponent">Component that this property is contained in (used for change notifications and property value coordination).</param>
		public CompositeChartAppearance( IChartComponent chartComponent ) : base( chartComponent )
		{
			this._Series = new Infragistics.UltraChart.Data.Series.SeriesCollection( chartComponent );
			this._ChartLayers = new Infragistics.UltraChart.Core.Layers.ChartLayerCollection( chartComponent );
			this._ChartAreas = new ChartAreaCollection( chartComponent );
			this._Legends = new CompositeLegendCollection( chartComponent );
		}
		#endregion Constructor

		/// <summary>
		/// Gets the series collection for the Composite chart. Series is assoicated to a chart area, and rendered in a chart layer.
		/// </summary>
		[Editor("Infragistics.UltraChart.Resources.Editor.SeriesCollectionEditor, Infragistics.WebUI.UltraChart.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("SR_20053_4")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty( true )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public Infragistics.UltraChart.Data.Series.SeriesCollection Series
		{
			get
			{
				return this._Series;
			}
		}

		/// <summary>
		/// Controls whether Visual Studio will use the 'Edit in place' menu and associated serialization mechanism
		/// for the Series property. (For internal use only.)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeSeries()
		{
			// An empty collection counts as default; any item at all causes the collection to be
			// written out, whatever its contents.
			return this.Series.Count > 0;
		}

		/// <summary>
		/// Restores the property to its default value. (For internal use only)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetSeries()
		{
			// Clearing empties the existing collection in place, so the reference returned by
			// Series stays the same after a reset.
			this.Series.Clear();
		}

		/// <summary>
		/// Sets the ChartBase for this object.
		/// </summary>
		/// <param name="component">Chart component to bind object to.</param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void SetComponent( IChartComponent component )
		{
			// The base is bound first, then every collection, so items added later or already held
			// report changes to the same component.
			base.SetComponent ( component );
			this.Series.SetComponent( component );
			this.ChartLayers.SetComponent( component );
			this.ChartAreas.SetComponent( component );
			this.Legends.SetComponent( component );
		}
	
		
		/// <summary>
		/// Gets the chart layers of chart. Chart Layer has the drawing of one or more chart area and ultra chart collections. Rendering order is based on the ZOrder value of each chart layer, high z order will get rendered last.
		/// </summary>
		[Editor("Infragistics.UltraChart.Resources.Editor.ChartLayerCollectionEditor, Infragistics.WebUI.UltraChart.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("SR_20053_6")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public Infragistics.UltraChart.Core.Layers.ChartLayerCollection ChartLayers
		{
			get
			{
				return this._ChartLayers;	
			}
		}
		
		/// <summary>
		/// Controls whether Visual Studio will use the 'Edit in place' menu 
		/// and associated serialization mechanism for the ChartLayers property. 
		/// (For internal use only.)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeChartLayers()
		{
			// Layers count as changed from default as soon as the collection holds one layer.
			return this.ChartLayers.Count > 0;
		}

		/// <summary>
		/// Restores the property to its default value. (For internal use only)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetChartLayers()
		{
			this.ChartLayers.Clear();
		}

		/// <summary>
		/// Adding Chart(s) will add chart layer and chart area needed as well.
		/// </summary>
		[LocalizedDescription("SR_20053_7")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ChartAreaCollection ChartAreas
		{
			get
			{
				return this._ChartAreas;	
			}
		}
		
		/// <summary>
		/// Controls whether Visual Studio will use the 'Edit in place' menu 
		/// and associated serialization mechanism for the ChartAreas property. 
		/// (For internal use only.)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeChartAreas()
		{
			// Areas count as changed from default as soon as the collection holds one area.
			return this.ChartAreas.Count > 0;
		}

		/// <summary>
		/// Restores the property to its default value. (For internal use only)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetChartAreas()
		{
			this.ChartAreas.Clear();
		}
		
		/// <summary>
		/// Gets the Legends of chart.
		/// </summary>
		[LocalizedDescription("SR_20053_8")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public CompositeLegendCollection Legends
		{
			get
			{
				return this._Legends;	
			}
		}

		/// <summary>
		/// Controls whether Visual Studio will use the 'Edit in place' menu 
		/// and associated serialization mechanism for the Legends property. 
		/// (For internal use only.)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeLegends()
		{
			// Legends count as changed from default as soon as the collection holds one legend.
			return this.Legends.Count > 0;
		}

		/// <summary>
		/// Restores the property to its default value. (For internal use only)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetLegends()
		{
			this.Legends.Clear();
		}

		/// <summary>
		/// Determines whether the object has changed from default.
		/// </summary>
		/// <returns>Boolean value indicating whether the object has changed from default.</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override bool ShouldSerialize()
		{
		    // True when any of the four collections holds items; all four empty means the object
		    // is at its defaults.
		    return ShouldSerializeChartAreas() ||
                ShouldSerializeChartLayers() ||
                ShouldSerializeLegends() ||
                ShouldSerializeSeries();
		}

		/// <summary>
		/// Resets  the object.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void Reset()
		{
			// Every collection is cleared, leaving all four empty, which makes ShouldSerialize
			// return false afterwards.
			this.ResetChartAreas();
			this.ResetChartLayers();
			this.ResetLegends();
			this.ResetSeries();
		}
	}
	#endregion class CompositeChartAppearance
}
