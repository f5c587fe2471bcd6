#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Web.Security;
using System.Xml.XPath;
using System.Xml.Serialization;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Framework;
using Infragistics.WebUI.Resource;
using Infragistics.WebUI.Util;
using Infragistics.WebUI.Util.Serialization;

#endregion Using directives

namespace Infragistics.WebUI.UltraWebGrid
{
    #region Code

    /// <summary>
    /// UltraGridLayout Class.
    /// Defines UltraGridLayout object. UltraGridLayout defines default settings
    /// and settings of Grid hierarchy (Bands collection)
    /// </summary>
    public partial class UltraGridLayout : IStateManager, ISupportPresetSerialization, IXPathDataNavigable, IXPathNavigable, IParticipateInAppStyling, IDisposable
	{
		/// <summary>
		/// Indicates the location of the row selectors. The same property is available as
		/// flags at the Cell, Column, Row, and Band level.
		/// </summary>
		[DefaultValue(RowSelectors.Yes)]
		[LocalizedDescription("LD_UltraGridLayout_P_RowSelectorsDefault")]
		[LocalizedCategory("LC_Appearance")]
		[NotifyParentProperty(true)]
		public RowSelectors RowSelectorsDefault
		{
			get
			{
				// As with the other ViewState-backed properties, a missing entry falls back to the
				// same value as the DefaultValue attribute. The fallback and the attribute need to
				// stay in sync so that designer serialization stays correct.
				object _RowSelectors = this.ViewState["RowSelectorsDefault"];
				if (_RowSelectors != null)
					return (RowSelectors)_RowSelectors;
				else
					return RowSelectors.Yes;
			}

			set
			{
				this.ViewState["RowSelectorsDefault"] = value;
			}
		}



		/// <summary>
		/// Indicates the action to be taken when a cell is clicked
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_CellClickActionDefault")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(typeof(CellClickAction), "CellSelect")]
		public CellClickAction CellClickActionDefault
		{
			get
			{
				object oObject = this.ViewState["CellClickActionDefault"];
				if (oObject != null)
					return (CellClickAction)oObject;

				return CellClickAction.CellSelect;
			}
			set
			{
				this.ViewState["CellClickActionDefault"] = value;
			}
		}

		/// <summary>
		/// Gets or Sets the Grid property
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraWebGrid Grid
		{
			get	
			{
				return this.grid;
			}

			set	
			{
				this.grid = value;
			}
		}

		/// <summary>
		/// Indicates whether to display footers for column
		/// (that is, the footer under the column captions)
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_ColFootersVisibleDefault")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(typeof(ShowMarginInfo), "No")]
		public ShowMarginInfo ColFootersVisibleDefault
		{
			get
			{
				object oFooters =  this.ViewState["ColFootersVisibleDefault"];
				if(oFooters != null)
					return (ShowMarginInfo)oFooters;

				return (ShowMarginInfo)ShowMarginInfo.No;
			}
			set
			{
				this.ViewState["ColFootersVisibleDefault"] = value;
			}
		}

		
		/// <summary>
		/// Indicates whether to display column headers. The same
		/// property is available as a flag at the Band level.
		/// </summary>
		[DefaultValue(typeof(ShowMarginInfo), "Yes")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraGridLayout_P_ColHeadersVisibleDefault")]
		public ShowMarginInfo ColHeadersVisibleDefault
		{
			get
			{
				object oVisible =  this.ViewState["ColHeadersVisibleDefault"];
				if(oVisible != null)
					return (ShowMarginInfo)oVisible;

				return (ShowMarginInfo)ShowMarginInfo.Yes;
			}
			set
			{
				this.ViewState["ColHeadersVisibleDefault"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the Position property
		/// </summary>
		[Browsable(false)]
		internal string Position
		{
			get	
			{
				return this.position;
			}

			set	
			{
				this.position = value;
			}
		}


		/// <summary>
		/// Gets or sets the Left property
		/// </summary>
		[Browsable(false)]
		internal string Left
		{
			get	
			{
				return this.left;
			}

			set	
			{
				this.left = value;
			}
		}


		/// <summary>
		/// Gets or sets the Top property
		/// </summary>
		[Browsable(false)]
		internal string Top
		{
			get	
			{
				return this.top;
			}

			set	
			{
				this.top = value;
			}
		}

		/// <summary>
		/// Read only property. Returns a collection of all the selected rows.
		/// To select a row, use the Select method of the Row class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public SelectedRowsCollection SelectedRows
		{
			get
			{
				return this.selectedRows;
			}
		}

		/// <summary>
		/// Read only property. Returns a collection of all the selected cells.
		/// To select a cell, use the Select method of the Cell class.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectedCellsCollection SelectedCells
		{
			get
			{
				return this.selectedCells;
			}
		}

		/// <summary>
		/// Read only property. Returns a collection of all the selected columns.
		/// To select a column, use the Select method of the Column class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public SelectedColsCollection SelectedColumns
		{
			get
			{
				return this.selectedColumns;
			}
		}


		/// <summary>
		/// Gets the GroupByBox property which is used to customize the appearance of
		/// the drag and drop interface for grouping rows, c.f. OutlookGroupBy view.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraGridLayout_P_GroupByBox")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public GroupByBox GroupByBox 
		{
			get 
			{
				return groupByBox;
			}
		}

		internal void setGroupByBox(GroupByBox gbb)
		{
			// This replaces the box directly; nothing here links it to this layout or starts
			// tracking its view state.
			groupByBox = gbb;
		}

		/// <summary>
		/// Determines whether the control manages its data rows (Delete and Add buttons) without
		/// postbacks. If assigned "Yes", grid rows maintenance is delayed until the client action
		/// such as Grid.Rows.Insert() is called.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_EnableInternalRowsManagement")]
		[LocalizedCategory("LC_Data")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool EnableInternalRowsManagement
		{
			get
			{
				object ERM = this.ViewState["EnableInternalRowsManagement"];
				return (ERM == null) ? false : (bool)ERM;
			}

			set
			{
				this.ViewState["EnableInternalRowsManagement"] = value;
			}
		}

		/// <summary>
		/// Indicates whether columns can be moved with drag and drop
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_AllowColumnMoveDefault1")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(AllowColumnMoving.None)]
		[NotifyParentProperty(true)]
		public AllowColumnMoving AllowColumnMovingDefault
		{
			get
			{
				object oColMove =  this.ViewState["AllowColumnMovingDefault"];
				if(oColMove != null)
					return (AllowColumnMoving)oColMove; 

				return (AllowColumnMoving)AllowColumnMoving.None;
			}
			set 
			{
				// OnClient column moving is kept only when the grid's Browser is BrowserLevel.Xml.
				// For any other browser level, the assignment is ignored and the previous value
				// stays in view state. With no Grid attached, the value is always stored.
				if (value == AllowColumnMoving.OnClient && Grid != null)
				{
					if (Grid.Browser != BrowserLevel.Xml)
						return;
				}

				this.ViewState["AllowColumnMovingDefault"] = value;
			}
		}

		/// <summary>
		/// Indicates what happens when a column header is clicked.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_HeaderClickActionDefault")]
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(HeaderClickAction), "Select")]
		public HeaderClickAction HeaderClickActionDefault
		{
			get
			{
				object oHCA = this.ViewState["HeaderClickActionDefault"];
				if (oHCA != null)
					return (HeaderClickAction)oHCA;

				return HeaderClickAction.Select;
			}

			set
			{
				this.ViewState["HeaderClickActionDefault"] = value;
			}
		}

		/// <summary>
		/// Courtesy property to facilitate access by the grid object model.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_UltraGridLayout_P_AddNewBox")]
		public AddNewBox AddNewBox
		{
			get
			{
				// The box is created lazily and starts tracking view state if this layout already
				// does, so changes made after creation are persisted. HasAddNewBox stays false
				// until this getter runs.
				if (this.addNewBox == null)
				{
					this.addNewBox = new AddNewBox();
					if (IsTrackingViewState)
						((IStateManager)this.addNewBox).TrackViewState();

					this.addNewBox.lo = this;
				}

				return this.addNewBox;
			}
		}

		/// <summary>
		/// Tags the addNewBox as changed. 
		/// <param name="ab">the new settings object.</param>
		/// </summary>
		internal void setAddNewBox(AddNewBox ab)
		{ 
			this.addNewBox = ab;
		}

		/// <summary>
		/// Gets the activation object.
		/// </summary>
		/// <value>The activation object.</value>
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_UltraGridLayout_P_ActivationObject")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ActivationObject ActivationObject
		{
			get
			{
				// The activation object is linked to this layout before tracking starts, so it can
				// reach the layout from then on.
				if (this.activationObject == null)
				{
					this.activationObject = new ActivationObject();
					this.activationObject.setLayout(this);
					if (IsTrackingViewState)
						((IStateManager)this.activationObject).TrackViewState();
				}

				return this.activationObject;
			}
		}

		/// <summary>
		/// Tags the activationObject as changed. 
		/// </summary>
		/// <param name="ao">New activation object reference.</param>
		internal void setActivationObject(ActivationObject ao)
		{ 
			// A null argument throws on the setLayout call.
			this.activationObject = ao;
			this.activationObject.setLayout(this);
		}
		/// <summary>
		/// Gets an indicator of whether the grid contains Add New row area
		/// (this is a "virtual" row that automates addition of a record to a grid,
		/// without adding a physical row in UltraWebGrid object hierarchy)
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasAddNewBox
		{
			get
			{ 
				return ( this.addNewBox != null);
			}
		}
		/// <summary>
		/// Gets an indicator of whether the grid contains Add New row area
		/// (this is a "virtual" row that automates addition of a record to a grid,
		/// without adding a physical row in UltraWebGrid object hierarchy)
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasAddNewRow
		{
			get
			{ 
				return ( this.addNewRow != null);
			}
		}
		/// <summary>
		/// Gets a value indicating whether this instance has activation object.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance has activation object; otherwise, <c>false</c>.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasActivationObject
		{
			get
			{ 
				return ( this.activationObject != null);
			}
		}

		/// <summary>
		/// Indicates whether the grid should render a compact indicator of multiple spans (newlines) to the browser.
		/// Set to true by default as it produces more consistent rendering between IE and FireFox.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        [LocalizedDescription("LD_UltraGridLayout_P_CompactRendering")]
		public bool CompactRendering
		{
            get
			{
                // On the IE9 target, compact rendering is always on and the stored value is
                // ignored. Elsewhere, an unset value means true.
                if (Browser == BrowserTarget.IE9)
                    return true;

                var oCompactRendering = ViewState["CompactRendering"];
				return oCompactRendering == null || (bool)oCompactRendering;
			}

			set
			{
				ViewState["CompactRendering"] = value;
			}
		}

		/// <summary>
		/// Indicates default century of the data source. This property is used when table 
		/// column default century has not been set 
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_DefaultCentury")]
        [NotifyParentProperty(true)]
        [DefaultValue(defaultCentury)]
		[System.ComponentModel.Category("Behavior")]
		public int DefaultCentury
		{
			get
			{
				object oCentury = this.ViewState["DefaultCentury"];
				return (oCentury == null) ? defaultCentury : (int)oCentury;
			}

            set
            {
                // Only a non-negative multiple of PRI_Item is stored; any other value is dropped
                // silently and the getter keeps returning the earlier value or defaultCentury. If
                // PRI_Item were zero, the division would throw.
                if (value < 0 || value / PRI_Item * PRI_Item != value)
                    return;

                this.ViewState["DefaultCentury"] = value;
            }
        }

        /// <summary>
        /// Indicates whether one should use what one would consider
        /// "stationary" and even Static view semantics, until a
        /// re-flow is requested due to some circumstances (in Grid's view).
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(StationaryMargins.No)]
        [LocalizedDescription("LD_UltraGridLayout_P_StationaryView")]
		public StationaryMargins StationaryMargins
		{
			get
			{
				object _StationaryMargins = this.ViewState["StationaryMargins"];
				return (_StationaryMargins == null) ? StationaryMargins.No : (StationaryMargins)_StationaryMargins;
			}

			set
			{
				// A StationaryMargins value other than No forces TableLayout to Fixed. Setting it
				// back to No leaves TableLayout as Fixed.
				this.ViewState["StationaryMargins"] = value;
				if (value != StationaryMargins.No)
					this.TableLayout = TableLayout.Fixed;
			}
		}

		/// <summary>
		/// Allows users to setup read-only mode per grid or band, once and forever.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Data")]
		[DefaultValue(ReadOnly.NotSet)]
		[LocalizedDescription("LD_UltraGridLayout_P_ReadOnly")]
		public ReadOnly ReadOnly
		{
			get
			{
				object oReadOnly = ViewState["ReadOnly"];
				if (oReadOnly != null)
					return (ReadOnly)oReadOnly;
				return Infragistics.WebUI.UltraWebGrid.ReadOnly.NotSet; 
			}
			set
			{
				// The value is stored first, so the LoadOnDemand setter called below already sees
				// the new ReadOnly value. Storing it after those calls would change which
				// LoadOnDemand assignments are accepted.
				ViewState["ReadOnly"] = value;

				// Any value other than NotSet turns off the settings that allow editing. Setting
				// ReadOnly back to NotSet later does not restore them.
				if (value != ReadOnly.NotSet)
				{
					if (Grid != null)
					{
						// Xml browser level is downgraded to Auto when read-only mode is on.
						if (Grid.Browser == BrowserLevel.Xml)
							Grid.Browser = BrowserLevel.Auto;
					}

					// Assigning NotSet always passes the ReadOnly check in the LoadOnDemand
					// setter. It can still be blocked while documents are exporting or for web
					// crawlers.
					if (this.LoadOnDemand != LoadOnDemand.NotSet)
						this.LoadOnDemand = LoadOnDemand.NotSet;

					if (this.ViewType == ViewType.OutlookGroupBy)
						this.ViewType = ViewType.Hierarchical;

					// Remove settings that conflict with read only = yes:

					if (AllowUpdateDefault == AllowUpdate.Yes || AllowUpdateDefault == AllowUpdate.RowTemplateOnly)
						AllowUpdateDefault = AllowUpdate.No;

					// Reading AddNewBox creates the box if it does not exist yet, so HasAddNewBox
					// becomes true afterwards even on a grid that never used one.
					if (!this.AddNewBox.Hidden)
						this.AddNewBox.Hidden = true;

					if (this.AddNewRowDefault.Visible == AddNewRowVisible.Yes)
						this.AddNewRowDefault.Visible = AddNewRowVisible.No;	

					// Band-level and column-level update and add-row flags are reset to NotSet
					// rather than No, so they fall back to the layout defaults set to No just
					// above. Only bands and columns present at the time of assignment are touched.
					for (int i = 0; i < Bands.Count; i++)
					{
						if (Bands[i].AllowUpdate == AllowUpdate.Yes || Bands[i].AllowUpdate == AllowUpdate.RowTemplateOnly)
							Bands[i].AllowUpdate = AllowUpdate.NotSet;
						if (Bands[i].AddNewRow.Visible == AddNewRowVisible.Yes)
							Bands[i].AddNewRow.Visible = AddNewRowVisible.NotSet;

						for (int j = 0; j < Bands[i].Columns.Count; j++)
						{
							if (Bands[i].Columns[j].AllowUpdate == AllowUpdate.Yes || Bands[i].Columns[j].AllowUpdate == AllowUpdate.RowTemplateOnly)
								Bands[i].Columns[j].AllowUpdate = AllowUpdate.NotSet;
						}
					}
				}


			}
		}



		/// <summary>
		/// The same property is available as a flag at the Band level.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(BorderCollapse.Collapse)]
		[LocalizedDescription("LD_UltraGridLayout_P_BorderCollapseDefault")]
		public BorderCollapse BorderCollapseDefault
		{
			get
			{
				object oBorder = this.ViewState["BorderCollapseDefault"];
				if (oBorder != null) 
					return (BorderCollapse)oBorder;

				return BorderCollapse.Collapse;
			}

			set 
			{
				// With fixed headers, Separate is always stored and the requested value is
				// discarded. Turning fixed headers off later does not restore the value that was
				// requested.
				if (this.UseFixedHeaders)
					this.ViewState["BorderCollapseDefault"] = BorderCollapse.Separate;
				else
					this.ViewState["BorderCollapseDefault"] = value;
			}
		}

		/// <summary>
		/// Gets the row exp area style default.
		/// </summary>
		/// <value>The row exp area style default.</value>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Styles")]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_UltraGridLayout_P_RowExpAreaStyleDefault")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DefaultValue(null)]

		public GridItemStyle RowExpAreaStyleDefault
		{
			get
			{ 
				// The default style is created lazily with the current tracking state and grid.
				// HasRowExpAreaStyleDefault lets readers avoid creating it.
				if (this.rowExpAreaStyleDefault == null)
				{
					this.rowExpAreaStyleDefault = new GridItemStyle(IsTrackingViewState, Grid);
				}
           
				return this.rowExpAreaStyleDefault; 
			}
		}

		/// <summary>
		/// Gets RowExpAreaStyleMerged for internal library use.
		/// </summary>
		/// <value>The row exp area style merged.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle RowExpAreaStyleMerged
		{
			get
			{ 
				//Lets perform a merging of the styles
				if (this.rowExpAreaStyleMerged == null)
				{
					this.rowExpAreaStyleMerged = new GridItemStyle(Grid);
					if (HasRowExpAreaStyleDefault)
						this.rowExpAreaStyleMerged.CopyFrom(RowExpAreaStyleDefault);


					// Don't merge the Left/Right border widths into the RowExpAreaStyle.
					// That would cause issues with the PaddingLeft being calculated wrongly
					// when the browser applies stylesheets to the generated HTML.
					// Merge from inherited style
					if (MergeStyles)
						this.rowExpAreaStyleMerged.MergeWith(this.HeaderStyleMerged, "background;padding");

					// need to set the padding Left of the RowExpAreaStyle.
					if ((HeaderStyleMerged.HasBorderDetails && (!HeaderStyleMerged.BorderDetails.WidthLeft.IsEmpty)))
					{
						if (rowExpAreaStyleMerged.Padding.Left.IsEmpty)
							rowExpAreaStyleMerged.Padding.Left = HeaderStyleMerged.BorderDetails.WidthLeft;
						else
							rowExpAreaStyleMerged.Padding.Left = (int)(rowExpAreaStyleMerged.Padding.Left.Value + HeaderStyleMerged.BorderDetails.WidthLeft.Value);
					}
						// Merge from inherited style
					else if (!this.HeaderStyleMerged.BorderWidth.IsEmpty)
					{
						if (rowExpAreaStyleMerged.Padding.Left.IsEmpty)
							rowExpAreaStyleMerged.Padding.Left = HeaderStyleMerged.BorderWidth;
						else
							rowExpAreaStyleMerged.Padding.Left = (int)(rowExpAreaStyleMerged.Padding.Left.Value + HeaderStyleMerged.BorderWidth.Value);
					}


					// The right side follows the same rule as the left: a padding of 2px plus a
					// 2px right border gives 4px.
					if ((HeaderStyleMerged.HasBorderDetails && (!HeaderStyleMerged.BorderDetails.WidthRight.IsEmpty)))
					{
						if (rowExpAreaStyleMerged.Padding.Right.IsEmpty)
							rowExpAreaStyleMerged.Padding.Right = HeaderStyleMerged.BorderDetails.WidthRight;
						else
							rowExpAreaStyleMerged.Padding.Right = (int)(rowExpAreaStyleMerged.Padding.Right.Value +HeaderStyleMerged.BorderDetails.WidthRight.Value);
					}
						// Merge from inherited style
					else if (!this.HeaderStyleMerged.BorderWidth.IsEmpty)
					{
						if (rowExpAreaStyleMerged.Padding.Right.IsEmpty)
							rowExpAreaStyleMerged.Padding.Right = HeaderStyleMerged.BorderWidth;
						else
							rowExpAreaStyleMerged.Padding.Right = (int)(rowExpAreaStyleMerged.Padding.Right.Value +HeaderStyleMerged.BorderWidth.Value);
					}

					// In FireFox, when the IndentationDefault is zero,  
					// the +/- image is offset from the the margin-left of the header text.
					// This problem does not occur in IE.
					// This hides the area for FireFox when +/- is not displayed
					if (this.Grid.Client.IsFirefox && IndentationDefault == 0)
					{
						this.rowExpAreaStyleMerged.CustomRules = "display:none;";
					}
				}

				return this.rowExpAreaStyleMerged;
			}

			set
			{
				// Assigning a style rebinds it to this layout's grid. Assigning null makes the
				// next read rebuild the style from scratch.
				this.rowExpAreaStyleMerged = value;
				if (value != null)
					value.Grid = this.Grid;
			}
		}

		/// <summary>
		/// Gets RowExpAreaStyleModified for internal library use.
		/// </summary>
		/// <value>The row exp area style modified.</value>
		internal GridItemStyle RowExpAreaStyleModified
		{
			get
			{ 
				// The modified style is a one-time copy of the merged style. Building it forces
				// the merged style to be built first.
				if (this.rowExpAreaStyleModified == null)
				{
					this.rowExpAreaStyleModified = new GridItemStyle();
					this.rowExpAreaStyleModified.CopyFrom(RowExpAreaStyleMerged);

					// We need to override the border properties here, 
					// otherwise the border that uses RowExpAreaStyleMerged 
					// would overlap the +/- image
					rowExpAreaStyleModified.BorderWidth = Unit.Pixel(0);
					rowExpAreaStyleModified.HorizontalAlign = HorizontalAlign.Center;
					rowExpAreaStyleModified.VerticalAlign = VerticalAlign.Middle;

					rowExpAreaStyleModified.Padding.Left = Unit.Pixel(0);
					rowExpAreaStyleModified.Padding.Top = Unit.Pixel(0);
					rowExpAreaStyleModified.Padding.Right = Unit.Pixel(0);
					rowExpAreaStyleModified.Padding.Bottom = Unit.Pixel(0);
					// The width equals IndentationDefault in pixels, captured when this style is
					// first built.
					rowExpAreaStyleModified.Width = Unit.Pixel(this.IndentationDefault);
					rowExpAreaStyleModified.CustomRules = "height:auto;";
				}

				return this.rowExpAreaStyleModified;

			}
		}

		/// <summary>
		/// Gets HasRowExpAreaStyleModified internal for library use.
		/// </summary>
		/// <value><c>true</c> if this instance has row exp area style modified; otherwise, <c>false</c>.</value>
		internal bool HasRowExpAreaStyleModified
		{
			get
			{ 
				return this.rowExpAreaStyleModified != null; 
			}
		}

		/// <summary>
		/// Gets StopperStyle for internal library use only.
		/// </summary>
		/// <value>The stopper style.</value>
		internal GridItemStyle StopperStyle
		{
			get
			{ 
				// The stopper style is built once with every border, padding and margin set to
				// zero and a full width. It does not track view state.
				if (this.stopperStyle == null)
				{
					this.stopperStyle = new GridItemStyle();
					this.stopperStyle.BorderWidth = Unit.Pixel(0);
					this.stopperStyle.BackColor = Color.Transparent;
					this.stopperStyle.Padding.Left = Unit.Pixel(0);
					this.stopperStyle.Padding.Top = Unit.Pixel(0);
					this.stopperStyle.Padding.Right = Unit.Pixel(0);
					this.stopperStyle.Padding.Bottom = Unit.Pixel(0);
					this.stopperStyle.Margin.Left = Unit.Pixel(0);
					this.stopperStyle.Margin.Top = Unit.Pixel(0);
					this.stopperStyle.Margin.Right = Unit.Pixel(0);
					this.stopperStyle.Margin.Bottom = Unit.Pixel(0);
					this.stopperStyle.HorizontalAlign = HorizontalAlign.Left;
					this.stopperStyle.Width = Unit.Percentage(100);
					this.stopperStyle.BackgroundImage = "none";
					this.stopperStyle.VerticalAlign = VerticalAlign.Top;
					this.stopperStyle.CustomRules = "height:auto;";

				} 

				return this.stopperStyle;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether columns will be automatically generated
		/// from the data source at the top level
		/// </summary>
		/// <remarks>
		/// If set to true, then columns will be generated automatically at each level
		/// from the data fields in the data source at that level
		/// </remarks>
		[LocalizedCategory("LC_Data")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_AutoGenerateColumns")]
		public bool AutoGenerateColumns
		{
			get
			{
				object oAuto = this.ViewState["AutoGenerateColumns"];
				return (oAuto == null) ? true : (bool) oAuto; 
			}

			set	
			{
				this.ViewState["AutoGenerateColumns"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the LoadOnDemand which indicates
		/// whether data will be loaded on demand or all at once.
		/// </summary>
        [DefaultValue(LoadOnDemand.NotSet)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_UltraGridLayout_P_LoadOnDemand")]
		public LoadOnDemand LoadOnDemand
		{
			get
			{
				object oDemand = this.ViewState["LoadOnDemand"];
				if (oDemand != null)
					return (LoadOnDemand)oDemand;

				return Infragistics.WebUI.UltraWebGrid.LoadOnDemand.NotSet;
			}
			set
			{
				// While documents are exporting, which is a static flag shared by all layouts in
				// the process, every assignment is ignored.
				if (IsDocumentExporting)
					return;

				if (this.Grid != null && this.Grid.IsWebCrawler())
					return;

				// Once ReadOnly is set to anything other than NotSet, only NotSet is accepted
				// here; any other value is dropped silently.
				if (this.ReadOnly == ReadOnly.NotSet || value == LoadOnDemand.NotSet)
				{
					// Xml load-on-demand is kept only when the grid's Browser is BrowserLevel.Xml.
					// With no Grid attached, it is always stored.
					if (value == LoadOnDemand.Xml)
					{
						if (this.Grid != null)
						{
							if (this.Grid.Browser != BrowserLevel.Xml)
								return;
						}
					}

					this.ViewState["LoadOnDemand"] = value;
				}
			}
		}


		/// <summary>
		/// Gets or sets if document is being exported to an excel or word document.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public static bool IsDocumentExporting
		{
			get
			{ 
				return _isDocumentExporting; 
			}

			set
			{ 
				// This is a static field, so the flag applies to every grid in the application
				// domain at once.
				_isDocumentExporting = value; 
			}
		}

		/// <summary>
		/// Indicates whether the grid will get data asynchronously or synchronously when
		/// the LoadOnDemand property is set to Xml. Default is Synchronous. The same
		/// property is available as a flag at the Band level.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[DefaultValue(XmlLoadOnDemandType.Synchronous)]
		[LocalizedDescription("LD_UltraGridLayout_P_XmlLoadOnDemandType")]
		public XmlLoadOnDemandType XmlLoadOnDemandType
		{
			get
			{
				object LD = this.ViewState["XmlLoadOnDemandType"];
				if (LD != null)
					return (XmlLoadOnDemandType)LD;

				return XmlLoadOnDemandType.Synchronous;
			}
			set
			{
				this.ViewState["XmlLoadOnDemandType"] = value;
			}
		}

		/// <summary>
		/// Indicates scrollbar behavior for a grid.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_ScrollBar")]
		[DefaultValue(ScrollBar.Auto)]
		public ScrollBar ScrollBar
		{
			get
			{
				object oScroll = this.ViewState["ScrollBar"];
				if(oScroll != null)
					return (ScrollBar) oScroll;

				return ScrollBar.Auto;
			}
			set
			{
				this.ViewState["ScrollBar"] = value;
			}
		}

		/// <summary>
		/// Indicates which scrollbars to display when the grid is in scrolling mode.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_ScrollBarView")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(ScrollBarView.Both)]
		public ScrollBarView ScrollBarView
		{
			get
			{
				object oBarView = this.ViewState["ScrollBarView"];
				if(oBarView != null)
					return (ScrollBarView) oBarView;

				return ScrollBarView.Both;
			}
			set
			{
				this.ViewState["ScrollBarView"] = value;
			}
		}

		/// <summary>
		/// Indicates the message that is displayed in the grid when there is no data
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(noDataMessage)]
		[LocalizedDescription("LD_UltraGridLayout_P_NoDataMessage")]
		[LocalizedCategory("LC_Appearance")]
		public string NoDataMessage
		{
			get
			{
				object oData = this.ViewState["NoDataMessage"];
				if(oData != null)
					return (string) oData;

				return noDataMessage;
			}
			set
			{
				this.ViewState["NoDataMessage"] = value;
			}
		}

		/// <summary>
		/// Gets an indicator of whether the Layout object is assigned with
		/// user-defined Strings object. A localized strings object is always created when the user
		/// accesses it, or indirectly through the UIElementTable.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasStrings
		{
			get
			{ 
				return ( this.strings != null);
			}
		}

		/// <summary>
		/// Gets assigns and retrieves an object that defines localized resources which can override 
		/// default localized resources
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_UltraGridLayout_P_Strings")]
		public Strings Strings
		{
			get
			{
				// Reading Strings always creates the object, so HasStrings becomes true
				// afterwards.
				if (this.strings == null)
				{
					this.strings = new Strings();
					this.strings.lo = this;
					if (IsTrackingViewState)
						((IStateManager)this.strings).TrackViewState();
				}

				return this.strings;
			}

			set	
			{
				// An assigned Strings object is not linked to this layout and does not start
				// tracking view state here.
				this.strings = value;
			}
		}

        /// <summary>
        /// A new 508 compliant option for accessible navigation. The default ActiveCell style is removed 
        /// and the active cell can be identified by the users text to speech program
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_UltraGridLayout_P_Section508Compliant")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool Section508Compliant
        {
            get
            {
                object _Section508Compliant = this.ViewState["Section508Compliant"];
                return (_Section508Compliant == null) ? false : (bool)_Section508Compliant;
            }

            set
            {
                this.ViewState["Section508Compliant"] = value;
            }
        }
    }
	#endregion Code
}
