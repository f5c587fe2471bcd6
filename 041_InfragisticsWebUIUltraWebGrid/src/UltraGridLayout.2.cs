using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.XPath;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;

namespace Infragistics.WebUI.UltraWebGrid
{
	public partial class UltraGridLayout : IStateManager, Infragistics.WebUI.Util.Serialization.ISupportPresetSerialization, 
		IXPathDataNavigable, System.Xml.XPath.IXPathNavigable, IParticipateInAppStyling, IDisposable
	{
		#region Properties

		#region HeaderStyleMerged

		[System.ComponentModel.Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		internal Infragistics.WebUI.UltraWebGrid.GridItemStyle HeaderStyleMerged
		{
			get
			{
				// The merged style is built once and cached; changes to the default styles or
				// MergeStyles after first access are not seen until the cached value is set to
				// null through the setter.
				if ( this.headerStyleMerged == null )
				{
					this.headerStyleMerged = new GridItemStyle( this.Grid );
					if ( this.HasHeaderStyleDefault )
						this.headerStyleMerged.CopyFrom( this.HeaderStyleDefault );
					if ( this.MergeStyles )
					{
						// HeaderStyleMerged depends on RowStyleMerged, and row selector, group-by
						// and selected header styles depend on it in turn, so all of them are
						// derived from the row style chain.
						this.headerStyleMerged.MergeWith( this.RowStyleMerged );
					}
				}
				return this.headerStyleMerged;
			}
			set
			{
				// Assigning null drops the cache so the next get rebuilds the merged style; a
				// non-null value is rebound to this layout's grid.
				this.headerStyleMerged = value;	// UWG3324
				if ( null != value )
					value.Grid = this.Grid;
			}
		}
		#endregion HeaderStyleMerged

		#region RowsRange 

		[LocalizedDescription("LD_UltraGridLayout_P_RowRange"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue( 50 ),
		NotifyParentProperty( true )]
		public int RowsRange
		{
			get
			{
				object oRowsRange = this.ViewState["RowsRange"];
				if ( oRowsRange != null )
					return (int)oRowsRange;

				// With nothing stored in view state the getter returns PRI_Control rather than a
				// literal, so the DefaultValue of 50 on the attribute only matches if PRI_Control
				// is 50.
				return PRI_Control;
			}
			set
			{
				this.ViewState["RowsRange"] = value;
			}
		}

        internal int getRowsRange()
        {
            // A non-negative rowsRetrieved wins over everything else, so a retrieval count already
            // taken fixes the range before grouping or RowsRange are consulted.
            if (rowsRetrieved >= 0)
                return rowsRetrieved;
            else if (this.Bands != null &&
                this.Bands.Count > 0 &&
                this.Bands[0].SortedColumns.Count > 0 &&
                this.Bands[0].SortedColumns[0].IsGroupByColumn)
            {
                // -1 is returned when the first band's first sorted column is a group-by column,
                // so a grouped grid gets no row range limit from this value.
                return -1;
            }
            else
                return this.RowsRange;
        }

		#endregion RowsRange

		#region RowSelectorStyleDefault

		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty),
		NotifyParentProperty( true ),
		LocalizedDescription("LD_UltraGridLayout_P_RowSelectorStyleDefault"),
		LocalizedCategory("LC_Styles"),
        Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ),
		DefaultValue( null ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public GridItemStyle RowSelectorStyleDefault
		{
			get
			{
				if ( null == this.rowSelectorStyleDefault )
				{
					// The default style is created on first access with the current tracking
					// state, so once it is read HasRowSelectorStyleDefault becomes true even if
					// nothing was set on it.
					this.rowSelectorStyleDefault = new Infragistics.WebUI.UltraWebGrid.GridItemStyle( 
						this.IsTrackingViewState, this.Grid );

					//AppStyling
					this.AppStylingParticipant.PreRegisterStyle( this.rowSelectorStyleDefault, null, GridStyleRole.Label, 300 );
				}

				return this.rowSelectorStyleDefault;
			}
		}

		[System.ComponentModel.Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		internal Infragistics.WebUI.UltraWebGrid.GridItemStyle RowSelectorStyleMerged
		{
			get
			{
				if ( this.rowSelectorStyleMerged == null )
				{
					// The merged style is created without view state tracking, so it is rebuilt
					// from the defaults instead of being persisted.
					this.rowSelectorStyleMerged = new GridItemStyle( this.Grid ); // not tracking, could be HeaderStyleMerged
					if ( this.HasRowSelectorStyleDefault )
						this.rowSelectorStyleMerged.CopyFrom( this.RowSelectorStyleDefault );
					if ( this.MergeStyles )
					{
						// Only the listed visual attributes are taken from the merged header
						// style; properties outside the list, such as padding and font, are not
						// inherited this way.
						this.rowSelectorStyleMerged.MergeWith( this.HeaderStyleMerged, "background;border-color;border-left-color;border-top-color;border-right-color;border-bottom-color;border-style;border-width;border-left-width;border-top-width;border-right-width;border-bottom-width;color;cursor;background-image;text-align;vertical-align;white-space;text-overflow;" );
						// if cellpadding is specified, need to ignore the headerstylemerged's padding
						if ( this.CellPaddingDefault != 0 && this.rowSelectorStyleMerged.Padding.IsEmpty() )
						{
							Unit noPadding = new Unit( "0px" );
							this.rowSelectorStyleMerged.Padding.Left = noPadding;
							this.rowSelectorStyleMerged.Padding.Top = noPadding;
							this.rowSelectorStyleMerged.Padding.Right = noPadding;
							this.rowSelectorStyleMerged.Padding.Bottom = noPadding;
						}
					}
				}
				return this.rowSelectorStyleMerged;
			}
			set
			{
				this.rowSelectorStyleMerged = value;	// UWG3324
				if ( null != value )
					value.Grid = this.Grid;
			}
		}
		#endregion RowSelectorStyleDefault

		#region SelectedHeaderStyleDefault

		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty),
		NotifyParentProperty( true ),
		LocalizedDescription("LD_UltraGridLayout_P_SelectedHeaderStyleDefault"),
		LocalizedCategory("LC_Styles"),
        Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ),
		DefaultValue( null ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public GridItemStyle SelectedHeaderStyleDefault
		{
			get
			{
				if ( null == this.selectedHeaderStyleDefault )
				{
					this.selectedHeaderStyleDefault = new Infragistics.WebUI.UltraWebGrid.GridItemStyle( 
						this.IsTrackingViewState, this.Grid );

					//AppStyling
					this.AppStylingParticipant.PreRegisterStyle( this.selectedHeaderStyleDefault, null, GridStyleRole.SelHeader, PRI_SelectionOverride );
				}

				return this.selectedHeaderStyleDefault;
			}
		}

		[System.ComponentModel.Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		internal Infragistics.WebUI.UltraWebGrid.GridItemStyle SelectedHeaderStyleMerged
		{
			get
			{
				if ( this.selectedHeaderStyleMerged == null )
				{
					this.selectedHeaderStyleMerged = new GridItemStyle( this.Grid ); // not tracking, could be HeaderStyleMerged
					if ( this.HasSelectedHeaderStyleDefault )
						this.selectedHeaderStyleMerged.CopyFrom( this.SelectedHeaderStyleDefault );
					if ( this.MergeStyles )
					{
						// Order matters: the selected row style is merged before the header style,
						// so wherever both define a value the selected row style is applied first
						// and the header style only fills what is still unset.
						this.selectedHeaderStyleMerged.MergeWith( this.SelectedRowStyleMerged );
						this.selectedHeaderStyleMerged.MergeWith( this.HeaderStyleMerged );
					}
				}
				return this.selectedHeaderStyleMerged;
			}
			set
			{
				this.selectedHeaderStyleMerged = value;	// UWG3324
				if ( null != value )
					value.Grid = this.Grid;
			}
		}
		#endregion SelectedHeaderStyleDefault

		#region RowStyleDefault
		[
		Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ),
		DefaultValue( null ),
		NotifyParentProperty( true ),
		LocalizedDescription("LD_UltraGridLayout_P_RowStyleDefault"),
		LocalizedCategory("LC_Styles"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public GridItemStyle RowStyleDefault
		{
			get
			{
				if ( null == this.rowStyleDefault )
				{
					this.rowStyleDefault = new GridItemStyle( this.IsTrackingViewState, this.Grid );

					//AppStyling
					this.AppStylingParticipant.PreRegisterStyle( this.rowStyleDefault, null, GridStyleRole.Item, PRI_Item );
				}

				return this.rowStyleDefault;
			}
		}

		[System.ComponentModel.Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		internal Infragistics.WebUI.UltraWebGrid.GridItemStyle RowStyleMerged
		{
			get
			{
				if ( this.rowStyleMerged == null )
				{
					this.rowStyleMerged = new GridItemStyle( this.Grid );
					if ( this.HasRowStyleDefault )
						this.rowStyleMerged.CopyFrom( this.RowStyleDefault );
					if ( this.MergeStyles )
					{
						// The frame style contributes only background, font, color, cursor,
						// alignment, white-space and text-overflow, so its borders and sizes never
						// reach rows.
						this.rowStyleMerged.MergeWith( this.FrameStyle, "background;font;color;cursor;text-align;vertical-align;white-space;text-overflow" );
					}
					// if CssClass is specified for row, row selection should not be based on it
					if (((Style)this.rowStyleMerged).CssClass.Length > 0)
						OptSelectRow = false;
				}
				return this.rowStyleMerged;
			}
			set
			{
				this.rowStyleMerged = value;	// UWG3324
				if ( null != value )
					value.Grid = this.Grid;
			}
		}
		#endregion RowStyleDefault

		#region GroupByRowStyleDefault
		[
		Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ),
		DefaultValue( null ),
		NotifyParentProperty( true ),
		LocalizedDescription("LD_UltraGridLayout_P_GroupByRowStyleDefault"),
		LocalizedCategory("LC_Styles"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public GridItemStyle GroupByRowStyleDefault
		{
			get
			{
				if ( null == this.groupByRowStyleDefault )
				{
					this.groupByRowStyleDefault = new Infragistics.WebUI.UltraWebGrid.GridItemStyle( 
						this.IsTrackingViewState, this.Grid );

					//AppStyling
					this.AppStylingParticipant.PreRegisterStyle( this.groupByRowStyleDefault, null, GridStyleRole.GrpItem, 300 );
				}

				return this.groupByRowStyleDefault;
			}
		}

		[System.ComponentModel.Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		internal Infragistics.WebUI.UltraWebGrid.GridItemStyle GroupByRowStyleMerged
		{
			get
			{
				if ( this.groupByRowStyleMerged == null )
				{
					this.groupByRowStyleMerged = new GridItemStyle( this.Grid ); // not tracking, could be HeaderStyleMerged
					if ( this.HasGroupByRowStyleDefault )
						this.groupByRowStyleMerged.CopyFrom( this.GroupByRowStyleDefault );
					if ( this.MergeStyles )
					{
						this.groupByRowStyleMerged.MergeWith( this.HeaderStyleMerged );
					}
				}
				return this.groupByRowStyleMerged;
			}
			set
			{
				this.groupByRowStyleMerged = value;	// UWG3324
				if ( null != value )
					value.Grid = this.Grid;
			}
		}
		#endregion GroupByRowStyleDefault

		#region SelectedGroupByRowStyleDefault
		[
		Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ),
		DefaultValue( null ),
		NotifyParentProperty( true ),
		LocalizedDescription("LD_UltraGridLayout_P_SelectedGroupByRowStyleDefault"),
		LocalizedCategory("LC_Styles"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public GridItemStyle SelectedGroupByRowStyleDefault
		{
			get
			{
				if ( null == this.selectedGroupByRowStyleDefault )
				{
					this.selectedGroupByRowStyleDefault = new Infragistics.WebUI.UltraWebGrid.GridItemStyle( 
						this.IsTrackingViewState, this.Grid );

					//AppStyling
					this.AppStylingParticipant.PreRegisterStyle( this.selectedGroupByRowStyleDefault, null, GridStyleRole.SelGrp, PRI_SelectionOverride );
				}

				return this.selectedGroupByRowStyleDefault;
			}
		}

		[System.ComponentModel.Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		internal Infragistics.WebUI.UltraWebGrid.GridItemStyle SelectedGroupByRowStyleMerged
		{
			get
			{
				if ( selectedGroupByRowStyleMerged == null )
				{
					selectedGroupByRowStyleMerged = new GridItemStyle( Grid ); // not tracking, could be HeaderStyleMerged
					if ( HasSelectedGroupByRowStyleDefault )
						selectedGroupByRowStyleMerged.CopyFrom( SelectedGroupByRowStyleDefault );
					if ( MergeStyles )
					{
						// Same order as the selected header: selected row values are merged first,
						// group-by row values fill the rest.
						selectedGroupByRowStyleMerged.MergeWith( SelectedRowStyleMerged );
						selectedGroupByRowStyleMerged.MergeWith( GroupByRowStyleMerged );
					}
				}
				return selectedGroupByRowStyleMerged;
			}
			set
			{
				this.selectedGroupByRowStyleMerged = value;	// UWG3324
				if ( null != value )
					value.Grid = this.Grid;
			}
		}
		#endregion SelectedGroupByRowStyleDefault

		#region SelectedRowStyleDefault
		[
		Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ),
		DefaultValue( null ),
		NotifyParentProperty( true ),
		LocalizedDescription("LD_UltraGridLayout_P_SelectedRowStyleDefault"),
		LocalizedCategory("LC_Styles"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public GridItemStyle SelectedRowStyleDefault
		{
			get
			{
				if ( null == this.selectedRowStyleDefault )
				{
					this.selectedRowStyleDefault = new Infragistics.WebUI.UltraWebGrid.GridItemStyle( 
						this.IsTrackingViewState, this.Grid );

					//AppStyling
					this.AppStylingParticipant.PreRegisterStyle( this.selectedRowStyleDefault, null, GridStyleRole.Sel, 400 );
				}

				return this.selectedRowStyleDefault;
			}
		}

		[System.ComponentModel.Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		internal Infragistics.WebUI.UltraWebGrid.GridItemStyle SelectedRowStyleMerged
		{
			get
			{
				if ( this.selectedRowStyleMerged == null )
				{
					this.selectedRowStyleMerged = new GridItemStyle( this.Grid ); // not tracking, could be HeaderStyleMerged
					if ( this.HasSelectedRowStyleDefault )
						this.selectedRowStyleMerged.CopyFrom( this.SelectedRowStyleDefault );
					if ( this.MergeStyles )
					{
						this.selectedRowStyleMerged.MergeWith( this.RowStyleMerged );
					}
					// Same rule as the row style: a CssClass on the merged selected row style
					// switches OptSelectRow off.
					if ( ((Style)this.selectedRowStyleMerged).CssClass.Length > 0)
						OptSelectRow = false;
				}
				return this.selectedRowStyleMerged;
			}
			set
			{
				this.selectedRowStyleMerged = value;	// UWG3324
				if ( null != value )
					value.Grid = this.Grid;
			}
		}
		#endregion SelectedRowStyleDefault

		#region ActiveRow
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public UltraGridRow ActiveRow
		{
			get
			{
			    // An active cell takes precedence: the active row is then the cell's row, not the
			    // stored activeRow.
			    if (null == this.activeCell)
					return this.activeRow;
			    else
			        return this.activeCell.Row;
			}
			set
			{
                    // ActiveRow and ActiveCell are kept mutually exclusive; setting either to a
                    // non-null value clears the other, while setting null leaves the other
                    // unchanged.
                    this.activeRow = value;
                    if (null != this.activeRow)
                        this.activeCell = null;
			}
			
		}
		#endregion ActiveRow

        #region ActiveCell
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UltraGridCell ActiveCell
        {
            get
            {
                return this.activeCell;
            }
            set
            {
                this.activeCell = value;
                if (null != this.activeCell)
                    this.activeRow = null;
            }
        }
        #endregion ActiveCell

		#region AllowAddNewDefault
		[
		LocalizedDescription("LD_UltraGridLayout_P_AllowAddNewDefault"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue( AllowAddNew.No ),
		NotifyParentProperty( true )]
		public AllowAddNew AllowAddNewDefault
		{
			get
			{
				object oAllowAddNew = this.ViewState["AllowAddNewDefault"];
				if (oAllowAddNew != null)
					return (AllowAddNew)oAllowAddNew;

				return AllowAddNew.No;
			}
			set
			{
				this.ViewState["AllowAddNewDefault"] = value;
			}
		}
		#endregion AllowAddNewDefault
		#region AllowDeleteDefault
		[
		LocalizedDescription("LD_UltraGridLayout_P_AllowDeleteDefault"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue( AllowDelete.No ),
		NotifyParentProperty( true )]
		public AllowDelete AllowDeleteDefault
		{
			get
			{
				object oAllowDelete = this.ViewState["AllowDeleteDefault"];
				if ( oAllowDelete != null )
				    return (AllowDelete)oAllowDelete;

				return AllowDelete.No;
			}
			set
			{
				this.ViewState["AllowDeleteDefault"] = value;
			}
		}
		#endregion AllowDeleteDefault

        #region AllowRowNumberingDefault
        [
        LocalizedDescription("LD_UltraGridLayout_P_AllowRowNumbering"),
        LocalizedCategory("LC_Behavior"),
        DefaultValue(RowNumbering.None),
        NotifyParentProperty(true)]
        public RowNumbering AllowRowNumberingDefault
        {
            get
            {
                object oAllowRowNumbering = this.ViewState["AllowRowNumbering"];
                if (oAllowRowNumbering != null)
                    return (RowNumbering)oAllowRowNumbering;

                return RowNumbering.None;
            }
            set
            {
                this.ViewState["AllowRowNumbering"] = value;
                // Changing the numbering mode resets the counters on the layout, every band and
                // every row collection so numbers restart from zero.
                ResetCurrentRowNumber();
            }
        }
        #endregion AllowRowNumberingDefault

        #region EnableClientSideRenumbering
        [
        LocalizedDescription("LD_UltraGridLayout_P_EnableClientSideRenumbering"),
        LocalizedCategory("LC_Behavior"),
        DefaultValue(false),
        NotifyParentProperty(true)]
        public bool EnableClientSideRenumbering
        {
            get
            {
                object o = this.ViewState["EnableClientSideRenumbering"];
                // A missing view state entry reads as false.
                return (null != o && (bool)o);
            }
            set
            {
                this.ViewState["EnableClientSideRenumbering"] = value;
            }
        }


        #endregion EnableClientSideRenumbering

        private void ResetCurrentRowNumber()
        {
            this.currentRowNumber = 0;
            foreach (UltraGridBand band in bands)
            {
                band.CurrentRowNumber = 0;
            }
            ClearRowNumberOffRows( this.rows );
        }

        /// <summary>
        /// Recurses through child row collections, so every nested level's counter is reset; a null
        /// collection ends that branch.
        /// </summary>
        private void ClearRowNumberOffRows( RowsCollection rc )
        {
            if ( rc == null )
                return;
            rc.CurrentRowNumber = 0;
            foreach ( UltraGridRow row in rc )
            {
                this.ClearRowNumberOffRows( row.rows );
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        internal long CurrentRowNumber
        {
            get
            {
                return this.currentRowNumber;
            }
            set
            {
                this.currentRowNumber = value;
            }
        }
        
            #region AllowUpdateDefault
		[
		LocalizedDescription("LD_UltraGridLayout_P_AllowUpdateDefault"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue( AllowUpdate.No ),
		NotifyParentProperty( true )]
		public AllowUpdate AllowUpdateDefault
		{
			get
			{
				object oAllowUpdate = this.ViewState["AllowUpdateDefault"];
				if ( oAllowUpdate != null )
					return (AllowUpdate)oAllowUpdate;

				return AllowUpdate.No;
			}
			set
			{
				// While ReadOnly is anything other than Nothing, attempts to enable Yes or
				// RowTemplateOnly are silently ignored and the stored value stays as it was.
				if (this.ReadOnly != Infragistics.WebUI.UltraWebGrid.ReadOnly.Nothing
					&& (value == AllowUpdate.Yes || value == AllowUpdate.RowTemplateOnly))
					return;
				this.ViewState["AllowUpdateDefault"] = value;
			}
		}
		#endregion AllowUpdateDefault
		#region AllowColSizingDefault
		[
		LocalizedDescription("LD_UltraGridLayout_P_AllowColSizingDefault"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue( AllowSizing.Fixed ),
		NotifyParentProperty( true )]
		public AllowSizing AllowColSizingDefault
		{
			get
			{
				object oAllowColSizing = this.ViewState["AllowColSizingDefault"];
				if (oAllowColSizing != null)
					return (AllowSizing)oAllowColSizing;

				return AllowSizing.Fixed;
			}
			set
			{
				this.ViewState["AllowColSizingDefault"] = value;
			}
		}
		#endregion AllowColSizingDefault
		#region RowSizingDefault
		[
		LocalizedDescription("LD_UltraGridLayout_P_RowSizingDefault"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue( AllowSizing.Fixed ),
		NotifyParentProperty( true )]
		public AllowSizing RowSizingDefault
		{
			get
			{
				object oRowSizingDefault = this.ViewState["RowSizingDefault"];
				if ( oRowSizingDefault != null )
					return (AllowSizing)oRowSizingDefault;

				return AllowSizing.Fixed;
			}
			set
			{
				this.ViewState["RowSizingDefault"] = value;
			}
		}
		#endregion RowSizingDefault
		#region ColWidthDefault
		[
		LocalizedDescription("LD_UltraGridLayout_P_ColWidthDefault"),
		LocalizedCategory("LC_Appearance"),
		DefaultValue( typeof( Unit ), "100px" ),
		NotifyParentProperty( true )]
		public Unit ColWidthDefault
		{
			get
			{
				object oColWidthDefault = this.ViewState["ColWidthDefault"];
				if ( oColWidthDefault != null )
					return ( Unit )oColWidthDefault;

				// A new 100px Unit is returned each time nothing is stored, matching the
				// DefaultValue attribute.
				return new Unit( "100px" );
			}
			set
			{
				this.ViewState["ColWidthDefault"] = value;
			}
		}
		#endregion ColWidthDefault

        #region HasRowAlternateStyleDefault
        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasRowAlternateStyleDefault
        {
            get
            {
                return null != this.rowAlternateStyleDefault;
            }
        }
        #endregion HasRowAlternateStyleDefault

        #region HasSelectedHeaderStyleDefault
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedHeaderStyleDefault
		{
			get
			{
				return ( null != this.selectedHeaderStyleDefault );
			}
		}
		#endregion HasSelectedHeaderStyleDefault

		#region HasRowSelectorStyleDefault
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowSelectorStyleDefault
		{
			get
			{
				return null != this.rowSelectorStyleDefault;
			}
		}
		#endregion HasRowSelectorStyleDefault

		#region HasEditCellStyleDefault
        [System.ComponentModel.Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasEditCellStyleDefault
		{
			get
			{
				return null != this.editCellStyleDefault;
			}
		}
		#endregion HasEditCellStyleDefault

		#region HasFrameStyle
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFrameStyle
		{
			get
			{
				return null != this.frameStyle;
			}
		}
		#endregion HasFrameStyle
		#region HasHeaderStyleDefault
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasHeaderStyleDefault
		{
			get
			{
				return null != this.headerStyleDefault;
			}
		}
		#endregion HasHeaderStyleDefault
		#region HasFooterStyleDefault
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFooterStyleDefault
		{
			get
			{
				return null != this.footerStyleDefault;
			}
		}
		#endregion HasFooterStyleDefault
		#region HasRowStyleDefault
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowStyleDefault
		{
			get
			{
				return null != this.rowStyleDefault;
			}
		}
		#endregion HasRowStyleDefault
		#region HasRowExpAreaStyleDefault
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowExpAreaStyleDefault
		{
			get
			{
				return null != this.rowExpAreaStyleDefault;
			}
		}
		#endregion HasRowExpAreaStyleDefault
		#region HasSelectedRowStyleDefault
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedRowStyleDefault
		{
			get
			{
				return null != this.selectedRowStyleDefault;
			}
		}
		#endregion HasSelectedRowStyleDefault

		#region HasGroupByRowStyleDefault
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasGroupByRowStyleDefault
		{
			get
			{
				return null != this.groupByRowStyleDefault;
			}
		}
		#endregion HasGroupByRowStyleDefault
		#region HasSelectedGroupByRowStyleDefault
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedGroupByRowStyleDefault
		{
			get
			{
				return null != this.selectedGroupByRowStyleDefault;
			}
		}
		#endregion HasSelectedGroupByRowStyleDefault

		#region NullTextDefault
		[
		LocalizedDescription("LD_UltraGridLayout_P_NullTextDefault"),
		LocalizedCategory("LC_Appearance"),
		DefaultValue( "" ),
		NotifyParentProperty( true )]
		public string NullTextDefault
		{
			get
			{
				object oNullTextDefault = this.ViewState["NullTextDefault"];
				if ( oNullTextDefault != null )
					return (string)oNullTextDefault;

				return "";
			}
			set
			{
				this.ViewState["NullTextDefault"] = value;
			}
		}
		#endregion NullTextDefault
		#region RowHeightDefault
		[
		LocalizedDescription("LD_UltraGridLayout_P_RowHeightDefault"),
		LocalizedCategory("LC_Appearance"),
		DefaultValue( typeof( Unit ), "" ),
		NotifyParentProperty( true )]
		public Unit RowHeightDefault
		{
			get
			{
				object oRowHeightDefault = this.ViewState["RowHeightDefault"];
				if ( oRowHeightDefault != null )
					return ( Unit )oRowHeightDefault;

				return Unit.Empty;
			}
			set
			{
				this.ViewState["RowHeightDefault"] = value;
			}
		}
		#endregion RowHeightDefault
        
        #region IndentationTypeDefault

		[
		LocalizedDescription("LD_UltraGridLayout_P_IndentationType"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue( IndentationType.Indented ),
		NotifyParentProperty( true )]
		public IndentationType IndentationTypeDefault
		{
			get
			{
				object o = this.ViewState["IndentationTypeDefault"];
				if (o != null)
					return (IndentationType)o;
				return IndentationType.Indented;
			}
			set
			{
				this.ViewState["IndentationTypeDefault"] = value;
			}
		}
		#endregion IndentationTypeDefault
        
        #region TableLayout
		[
		LocalizedDescription("LD_UltraGridLayout_P_TableLayout"),
		LocalizedCategory("LC_Appearance"),
		DefaultValue( Infragistics.WebUI.UltraWebGrid.TableLayout.Auto ),
		NotifyParentProperty( true )]
		public TableLayout TableLayout
		{
			get
			{
				object oTableLayout = this.ViewState["TableLayout"];
				if ( oTableLayout != null )
					return (TableLayout)oTableLayout;

				return Infragistics.WebUI.UltraWebGrid.TableLayout.Auto;
			}
			set
			{
				// Auto layout is only stored when there are no stationary margins and no fixed
				// headers; Fixed is always stored. Otherwise the value is dropped, and only at
				// design time a message box is shown.
				if ( StationaryMargins == StationaryMargins.None 
					&& 
					!this.UseFixedHeaders
					|| value == Infragistics.WebUI.UltraWebGrid.TableLayout.Fixed )
                    this.ViewState["TableLayout"] = value;
				else if ( StationaryMargins != StationaryMargins.None || this.UseFixedHeaders )
				{
					if (this.Grid.IsDesign)
						Infragistics.WebUI.Shared.MessageBox.Show(Infragistics.WebUI.UltraWebGrid.SR.GetString("TableLayoutFixedHeadersNoAuto"), 
						Infragistics.WebUI.UltraWebGrid.SR.GetString("MBUltraWebGrid"), Infragistics.WebUI.Shared.MessageBoxButtons.OK, Infragistics.WebUI.Shared.MessageBoxIcon.Error);
				}
			}
		}
		#endregion TableLayout
		#region Tag
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag
		{
			get
			{
				object oTag = this.ViewState["Tag"];
				if ( oTag != null )
					return oTag;

				return null;
			}
			set
			{
				this.ViewState["Tag"] = value;
			}
		}
		#endregion Tag
		#region ViewType
		[
		LocalizedDescription("LD_UltraGridLayout_P_ViewType"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue( Infragistics.WebUI.UltraWebGrid.ViewType.Flat ),
		NotifyParentProperty( true )]
		public ViewType ViewType
		{
			get
			{
				object oViewType = this.ViewState["ViewType"];
				if ( oViewType != null )
					return (ViewType)oViewType;

				return Infragistics.WebUI.UltraWebGrid.ViewType.Flat;
			}
			set
			{
				// While ReadOnly is set, switching to OutlookGroupBy is ignored entirely; other
				// view types are still stored.
				if (this.ReadOnly == ReadOnly.Nothing || value != ViewType.OutlookGroupBy)
				{
					// Remove the groupby columns if the viewtype is changed
					// unless it's changed to the outlook view
					if (this.ViewType == ViewType.OutlookGroupBy &&
						value != ViewType.OutlookGroupBy)
					{
						for (int i = 0; i < this.Bands.Count; i++)
						{
							// Loops on index 0 while it is still a group-by column, relying on
							// clearing the flag to move it out of the front; group-by columns are
							// expected to come first in SortedColumns.
							while (this.Bands[i].SortedColumns.Count > 0 &&
								this.Bands[i].SortedColumns[0].IsGroupByColumn)
								this.Bands[i].SortedColumns[0].IsGroupByColumn = false;
						}
					}

					this.ViewState["ViewType"] = value;
				}
			}
		}
		#endregion ViewType
		
		#endregion Properties
	}
}
