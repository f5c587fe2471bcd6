using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Summary description for AddNewRow.
	/// </summary>
	[ TypeConverter(typeof(ExpandableObjectConverter)) ]
	public class AddNewRow : Infragistics.WebUI.Shared.WebComponentBase, IDisposable
	{
		/// <summary>
		/// The lo field is a fallback. Layout prefers the band's layout whenever a band is set.
		/// </summary>
		private UltraGridLayout	lo		= null;
		private UltraGridBand	band	= null;
		private GridItemStyle	style	= null;
		private GridItemStyle	styleMerged	= null;

		public AddNewRow()
		{			
		}

#region Infrastructure

		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ Browsable( false ) ]
		internal UltraGridLayout Layout
		{
			get 
			{
				if ( this.Band != null )
					return this.Band.Layout;
				return this.lo;
			}
			set
			{
				this.lo = value;
			}
		}

		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ Browsable( false ) ]
		internal UltraGridBand Band
		{
			get	{ return this.band;	}
			set{ this.band = value;	}
		}
		#endregion //Infrastructure

#region Base Class Overrides
		#region Visible
		/// <summary>
		/// Gets or sets a value that indicates when the "add new row" should be displayed
		/// </summary>
		[ LocalizedDescriptionAttribute("LD_AddNewRow_P_Visible") ]
		[ DefaultValue( AddNewRowVisible.No ) ]
		[ NotifyParentProperty( true ) ]
		public AddNewRowVisible Visible
		{
			get 
			{ 
				if ( this.ViewState[ "Visible" ] != null )
					return (AddNewRowVisible)this.ViewState[ "Visible" ];

				// Unset Visible reads as No when lo is set and as NotSet otherwise, so a row with
				// no lo can defer to the layout default.
				if ( this.lo != null )
					return AddNewRowVisible.No;
				return AddNewRowVisible.NotSet; 			
			}
			set 
			{ 
				this.ViewState[ "Visible" ] = value;					
			}
		}

		internal AddNewRowVisible VisibleResolved
		{
			get
			{
				// The row's own value counts only when the row belongs to a band. Otherwise the
				// layout's AddNewRowDefault decides, then No.
				if (Band != null && this.Visible != AddNewRowVisible.NotSet )
					return this.Visible;

				if (Layout != null && this.Layout.AddNewRowDefault.Visible != AddNewRowVisible.NotSet )
					return this.Layout.AddNewRowDefault.Visible;

				return AddNewRowVisible.No;
			}
		}
		#endregion // Visible

		#region View
		/// <summary>
		/// Gets or sets a value that indicates where the "add new row" should be displayed
		/// </summary>
		[ LocalizedDescriptionAttribute("LD_AddNewRow_P_View") ]
		[ DefaultValue( AddNewRowView.Bottom ) ]
		[ NotifyParentProperty( true ) ]
		public AddNewRowView View
		{
			get 
			{ 
				if ( this.ViewState[ "View" ] != null )
					return (AddNewRowView)this.ViewState[ "View" ];

				// View follows the same rule as Visible: Bottom when lo is set, otherwise NotSet.
				if ( this.lo != null )
					return AddNewRowView.Bottom;

				return AddNewRowView.NotSet; 			
			}
			set
			{
				this.ViewState[ "View" ] = value;					
			}
		}

		internal AddNewRowView ViewResolved
		{
			get
			{
				// Resolution order is the band row's own View, then the layout default, then
				// Bottom.
				if ( this.Band != null && this.View != AddNewRowView.NotSet )
					return this.View;
				if ( this.Layout != null && this.Layout.AddNewRowDefault.View != AddNewRowView.NotSet )
					return this.Layout.AddNewRowDefault.View;
				
				return AddNewRowView.Bottom;
			}
		}
		#endregion // View

		#region Style
		/// <summary>
		/// Gets a GridStyle object that describes the style to be used when the "add new" row is rendered.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		[ System.Obsolete("Use the RowStyle property instead.") ]
		[ LocalizedCategoryAttribute("LC_Appearance") ]
		[ Browsable(false) ]
		public GridItemStyle Style
		{
			get
			{
				return this.RowStyle;				
			}			
		}

		/// <summary>
		/// Gets a GridStyle object that describes the style to be used when the "add new" row is rendered.
		/// </summary>
		[ LocalizedDescriptionAttribute("LD_AddNewRow_P_Style") ]
		[ System.ComponentModel.Editor("Infragistics.WebUI.Design.StyleEditor, " + AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor)) ]
		[ NotifyParentProperty ( true ) ]
		[ PersistenceMode(PersistenceMode.InnerProperty) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		public virtual GridItemStyle RowStyle
		{
			get
			{
				if ( this.style == null )
				{
					// The style starts tracking only if this row is already tracking view state.
					// Registration goes to the band when set, else to lo.
					this.style = new GridItemStyle( ((IStateManager)this).IsTrackingViewState );
					if ( this.Band != null )
						this.Band.AppStylingParticipant.PreRegisterStyle( this.style, null, GridStyleRole.ItemCell, 125 );
					else if ( this.lo != null )
						this.lo.AppStylingParticipant.PreRegisterStyle( this.style, null, GridStyleRole.ItemCell, 125 );
				}
				return this.style;
			}
		}

		/// <summary>
		/// Returns true if the Style has been created.
		/// </summary>
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ Browsable(false) ]
		public bool HasStyle
		{
			get { return this.style != null; }
		}
		#endregion // Style

		#region StyleMerged
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ Browsable(false) ]
		internal GridItemStyle StyleMerged
		{
			get
			{
				if ( null == this.styleMerged )
				{
					this.styleMerged = new GridItemStyle( );

					if ( this.HasStyle )
						this.styleMerged.CopyFrom( this.RowStyle );

					// A band row merges the layout default row style, then the band row style.
					// Earlier merges win, so the order sets precedence.
					if ( null != this.Band && this.Band.Layout.MergeStyles )
					{
						// Merge in the parent from AddNewRow
						//
						if ( this.Layout.AddNewRowDefault.HasStyle )
							this.styleMerged.MergeWith( this.Layout.AddNewRowDefault.RowStyle );
					
						// Merge in from the band
						//
						this.styleMerged.MergeWith( this.Band.RowStyleMerged );					
					}
					else if ( this.Layout != null && this.Layout.MergeStyles )
						this.styleMerged.MergeWith( this.Layout.RowStyleMerged );					
				}
				return this.styleMerged;
			}
			set{ this.styleMerged = value; }
		}
		#endregion //StyleMerged

		#region ToString 
		/// <summary>
		/// Converts values to a string representation.
		/// </summary>
		public override string ToString()
		{
			return string.Empty;
		}
		#endregion //ToString  

		#region CopyFrom 
		/// <summary>
		/// Copies the specified source object
		/// </summary>
		/// <param name="source">Source object whose property values will be copied.</param>
		/// <returns>Reference to the source object.</returns>
		public AddNewRow CopyFrom( AddNewRow source )
		{
			// CopyFrom reads the source without a null check and returns this row, not the source.
			this.View = source.View;
			this.Visible = source.Visible;

			// Reset current style before copying in the source style
			if ( this.HasStyle )
				this.RowStyle.Reset();

			if ( source.HasStyle )
				this.RowStyle.CopyFrom( source.RowStyle );

			return this;
		}
		#endregion //CopyFrom

		#region Reset
		/// <summary>
		/// Resets the AddNewRow and its sub-styles to their default settings.
		/// </summary>
		public override void Reset()
		{
			base.Reset ();

			if ( this.HasStyle )
				this.RowStyle.Reset ();
		}
		#endregion //Reset

		#region LoadViewState
		/// <summary>
		/// Used to restore view state. Inheriting classes should call base object 
		/// LoadViewState and pass in
		/// a savedState for this object. Implementor will need to pass that array 
		/// of objects back to the base
		/// object implementation.
		/// </summary>
		/// <param name="savedState">An object previously returned from the 
		/// SaveViewState method</param>
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		[ Browsable(false) ]
		public override void LoadViewState(object savedState)
		{
			object[] state = null; 
			// A null state leaves the row unchanged, and base.LoadViewState is not called.
			if ( savedState == null ) 
				return; 

			state = (object[])savedState; 

			if ( state.Length != 2 ) 
				throw new ArgumentException( SR.GetString("LE_InvalidViewstate") ); 
			else 
				// If the base class tracked any state, process it here if not null                 
				if ( state[ 0 ] != null ) 
					base.LoadViewState( state[ 0 ] ); 
 
			// Style object should track itself                 
			if ( state[ 1 ] != null ) 
				((IStateManager)this.RowStyle).LoadViewState( state[ 1 ] ); 
		}
		#endregion //LoadViewState

		#region SaveViewState

		/// <summary>
		/// Captures the state of change performed on any of the members
		/// </summary>
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		[ Browsable(false) ]
		public override object SaveViewState()
		{
			object[] state = new object[2]; 

			state[ 0 ] = base.SaveViewState();
			if ( this.HasStyle )
				state[ 1 ] = ((IStateManager)this.RowStyle).SaveViewState(); 
 
			// Null is returned unless at least one of the two parts holds state.
			for ( int i = 0; i < state.Length; i++ ) 
				if ( state[ i ] != null ) 
					return state; 

			return null;
		}
		#endregion //SaveViewState

		#region TrackViewState
		/// <summary>
		/// Used internaly by the TrackViewState. If this object contains any 
		/// other StateManageObject's, they should be
		/// tracked as well.
		/// </summary>
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		[ Browsable(false) ]
		public override void TrackViewState()
		{
			base.TrackViewState ();
			if ( this.HasStyle )
				((IStateManager)this.RowStyle).TrackViewState(); 
		}
		#endregion //TrackViewState
		#endregion //Base Class Overrides

		#region Dispose
		/// <summary>
		/// Released resources before the object is reclaimed by the Garbage Collector. Releases the rowStyle, rowStyleMerged, band, and layout properties.
		/// </summary>
		public void Dispose()
		{
			// Dispose clears the references only and does not dispose the styles.
			this.style = null;

			this.styleMerged = null;

			this.band = null;
			this.lo = null;
		}

		
		#endregion //Dispose
	}
}
