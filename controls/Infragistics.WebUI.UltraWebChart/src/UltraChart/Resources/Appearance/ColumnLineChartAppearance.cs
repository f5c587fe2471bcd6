using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;



using System.Web.UI;

using Infragistics.UltraChart.Data;

namespace Infragistics.UltraChart.Resources.Appearance
{
	/// <summary>
	/// Defines the Column Line Chart Type.
	/// </summary>
	public class ColumnLineChartAppearance : ChartTypeAppearance
	{
		#region Private Variables
		private ColumnChartAppearance columnAppearance;
		private LineChartAppearance lineAppearance;
		private DataAppearance dataAppearanceColumn;
		private DataAppearance dataAppearanceLine;
		#endregion Private Variables

		#region Constructor
		/// <summary>
		/// Constructor for ColumnLineChartAppearance
		/// </summary>
		public ColumnLineChartAppearance() : this(null)
		{
		}

		/// <summary>
		/// Constructor for ColumnLineChartAppearance.
		/// </summary>
		/// <param name="component">Component that this property is contained in (used for change notifications and property value coordination).</param>
		public ColumnLineChartAppearance( IChartComponent component ) : base( component )
		{
			// The column part starts with SeriesSpacing 0 rather than the ColumnChartAppearance
			// default, so ShouldSerializeColumn and ResetColumn measure against that default and
			// this initial value can differ from it.
			this.columnAppearance = new ColumnChartAppearance( component );
			// The no-update flag is saved and restored around the assignment so setting
			// SeriesSpacing raises no change notification during construction; restoring the saved
			// state, not false, keeps any suppression already in force.
			bool bPrevState = this.columnAppearance.GetNoUpdate();
			this.columnAppearance.SetNoUpdate( true );
			this.columnAppearance.SeriesSpacing = 0;
			this.columnAppearance.SetNoUpdate( bPrevState );
			this.lineAppearance = new LineChartAppearance( component );
			this.dataAppearanceColumn = new DataAppearance( component );
			this.dataAppearanceLine = new DataAppearance( component );
		}
		#endregion Constructor

		#region Line
		/// <summary>
		/// The various properties for configuring the line shown for the line series chart.
		/// </summary>
		[LocalizedDescription("Win_SR_17")]
		[LocalizedCategory("Win_SR_1")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		[NotifyParentProperty( true )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public LineChartAppearance Line
		{
			get
			{
				return this.lineAppearance;
			}

			set
			{
				// Null is never stored: the getters must always return an object because
				// ShouldSerialize and the ShouldSerializeX methods call into these fields without
				// null checks.
				if ( value == null )
					value = new LineChartAppearance( this.component );
				this.lineAppearance = value;
				// An assigned object may have been built for another component or none, so it is
				// rebound to this one before the change is announced.
				this.lineAppearance.SetComponent( this.component );
				this.UpdateAll( false, true );
			}
		}

		/// <summary>
		/// Controls whether Visual Studio will use the 'Edit in place' menu and associated serialization mechanism
		/// for the Line property. (For internal use only.)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeLine()
		{
			return this.lineAppearance.ShouldSerialize();
		}

		/// <summary>
		/// Restores the property to its default value. (For internal use only)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetLine()
		{
			// Only these six line settings are reset in place; the same LineChartAppearance object
			// is kept, so references held elsewhere stay valid, and no UpdateAll is raised here.
			this.lineAppearance.ResetDrawStyle();
			this.lineAppearance.ResetEndStyle();
			this.lineAppearance.ResetMidPointAnchors();
			this.lineAppearance.ResetNullHandling();
			this.lineAppearance.ResetStartStyle();
			this.lineAppearance.ResetThickness();
		}
		#endregion Line

		#region Column
		/// <summary>
		/// Configures the various properties relating to the column chart.
		/// </summary>
		[LocalizedDescription("Web_SR_21")]
		[LocalizedCategory("Win_SR_1")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		[NotifyParentProperty( true )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ColumnChartAppearance Column
		{
			get
			{
				return this.columnAppearance;
			}

			set
			{
				if ( value == null )
				{
					// A null Column is replaced with the same setup the constructor uses,
					// including SeriesSpacing 0, so assigning null returns the column part to its
					// initial state.
					this.columnAppearance = new ColumnChartAppearance( this.component );
					bool bPrevState = this.columnAppearance.GetNoUpdate();
					this.columnAppearance.SetNoUpdate( true );
					this.columnAppearance.SeriesSpacing = 0;
					this.columnAppearance.SetNoUpdate( bPrevState );
				}	
				else
				{
					this.columnAppearance = value;
					this.columnAppearance.SetComponent( this.component );
				}	
				this.UpdateAll( false, true );
			}
		}

		/// <summary>
		/// Controls whether Visual Studio will use the 'Edit in place' menu and associated serialization mechanism
		/// for the Column property. (For internal use only.)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeColumn()
		{
			return this.columnAppearance.ShouldSerialize();
		}

		/// <summary>
		/// Restores the property to its default value. (For internal use only)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetColumn()
		{
			// Resets column spacing, null handling and series spacing on the existing object
			// without raising UpdateAll.
			this.columnAppearance.ResetColumnSpacing();
			this.columnAppearance.ResetNullHandling();
			this.columnAppearance.ResetSeriesSpacing();
		}

		#endregion Column
		
		#region ColumnData

		/// <summary>
		/// Defines the data labels including specifying the label content, the style of the labels, and the specific characteristics of the labels used in the column series as well as the different formats for the items.
		/// </summary>
		[ LocalizedDescription("Win_SR_13") ]
		[ LocalizedCategory("Win_SR_1") ]		
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[ TypeConverter( typeof( ExpandableObjectConverter ) ) ]
		[ NotifyParentProperty( true ) ]
		[ PersistenceMode(PersistenceMode.InnerProperty)]
		public DataAppearance ColumnData
		{
			get
			{
				return this.dataAppearanceColumn;
			}

			set
			{
				if ( value == null )
					value = new DataAppearance( this.component );
				this.dataAppearanceColumn = value;
				this.dataAppearanceColumn.SetComponent( this.component );
				// The new object is marked dirty so a replaced data-label setup is treated as
				// changed even when its values match defaults.
				this.dataAppearanceColumn.SetDirty( true );
				this.UpdateAll( false, true );
			}
		}

		/// <summary>
		/// Controls whether Visual Studio will use the 'Edit in place' menu and associated serialization mechanism
		/// for the ColumnData property. (For internal use only.)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeColumnData()
		{
			return this.dataAppearanceColumn.ShouldSerialize();
		}

		/// <summary>
		/// Restores the property to its default value. (For internal use only)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetColumnData()
		{
			// Reset goes through the setter with null, which builds a fresh DataAppearance,
			// rebinds it and raises the update; the old object is dropped rather than cleared.
			this.ColumnData = null;
		}

		#endregion ColumnData

		#region LineData
		/// <summary>
		/// Defines the data labels including specifying the label content, the style of the labels, and the specific characteristics of the labels used in a line graph as well as the different formats for the items.
		/// </summary>
		[LocalizedDescription("Win_SR_13")]
		[LocalizedCategory("Win_SR_1")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		[NotifyParentProperty( true )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public DataAppearance LineData
		{
			get
			{
				return this.dataAppearanceLine;
			}

			set
			{
				if ( value == null )
					value = new DataAppearance( this.component );
				this.dataAppearanceLine = value;
				this.dataAppearanceLine.SetComponent( this.component );
				this.dataAppearanceLine.SetDirty( true );
				this.UpdateAll( false, true );
			}
		}
		
		/// <summary>
		/// Controls whether Visual Studio will use the 'Edit in place' menu and associated serialization mechanism
		/// for the LineData property. (For internal use only.)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeLineData()
		{
			return this.dataAppearanceLine.ShouldSerialize();
		}

		/// <summary>
		/// Restores the property to its default value. (For internal use only)
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetLineData()
		{
			this.LineData = null;
		}
		#endregion LineData

		#region Methods

		/// <summary>
		/// Sets the ChartBase for this object.
		/// </summary>
		/// <param name="component">Chart component to bind object to.</param>
		public override void SetComponent( IChartComponent component )
		{
			// The base component is set first, then each child is rebound so all four parts send
			// notifications to the same component.
			base.SetComponent ( component );
			if ( this.Column != null )
				this.Column.SetComponent( component );
			if ( this.ColumnData != null )
				this.ColumnData.SetComponent( component );
			if ( this.Line != null )
				this.Line.SetComponent( component );
			if ( this.LineData != null )
				this.LineData.SetComponent(component);
		}
		#endregion Methods

		#region ShouldSerialize

		/// <summary>
		/// Serialization stub
		/// </summary>		
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public override bool ShouldSerialize()
		{
			// The whole appearance is written out if any one of its four parts differs from its
			// defaults.
			return ( this.columnAppearance.ShouldSerialize()
					 || 
					 this.lineAppearance.ShouldSerialize()
					 ||
					 this.dataAppearanceColumn.ShouldSerialize()
					 ||
					 this.dataAppearanceLine.ShouldSerialize() );
		}
		#endregion ShouldSerialize
	}
}
