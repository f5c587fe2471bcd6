using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Util.Serialization;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Xml.XPath;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Provides programmatic control over the layout of a UltraGrid.
	/// </summary>
	public partial class UltraGridLayout : IStateManager, ISupportPresetSerialization, IXPathDataNavigable, IXPathNavigable, IParticipateInAppStyling, IDisposable
	{
		/// <summary>
		/// Specifies the direction of tabbing.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_TabDirection")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(TabDirection.LeftToRight)]
		[NotifyParentProperty(true)]
		public TabDirection TabDirection
		{
			get
			{
				// The fallback here has to match the DefaultValue attribute. The designer skips
				// persisting a value equal to DefaultValue, so a mismatch would make a persisted
				// page read back differently.
				object o = this.ViewState["TabDirection"];
				if (o != null)
					return (TabDirection)o;
				else
					return TabDirection.LeftToRight;
			}
			set
			{
				ViewState["TabDirection"] = value;
			}
		}

		/// <summary>
		/// The stateChanges property returns a wrapper class which can tell you
		/// what changes have occurred in the DataBinding that it doesn't haven't been saved in view state.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public StateChanges StateChanges
		{
			get
			{
				// Created on first read; this getter never returns null.
				if (stateChanges == null)
				{
					stateChanges = new StateChanges();
				}
				return stateChanges;
			}
		}

		///<summary>Used for databinding.  The scrollTop property is the y location of the data inside the divGrid element.  This value is needed by the grid.  At the start of
		///a roundtrip the value will be 0, and if someone has scrolled the grid down the value will be some number.</summary>
		// the scrollTop property should not be saved in the viewstate because it is stored in the data islands or cookie. the scroll position would 
		// cause an error if loaded from the viewstate.
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public int ScrollTop
		{
			get { return this.scrollTop;}
			set
			{
				scrollTop = value;
				// A zero scroll position outside an XmlHttp request restarts the grid at its first
				// row and index; during an XmlHttp request a zero leaves both start positions
				// alone.
				if (value == 0 && this.Grid != null && !this.Grid.IsXmlHttpRequest)
				{
					this.Grid.rowToStart = 0;
					this.Grid.indexToStart = 0;
				}

			}
		}

		///<summary>Used for databinding.  The scrollLeft property is the x location of the data inside the divGrid element.  This value is needed by the grid.  At the start of
		///a roundtrip the value will be 0, and if someone has scrolled the grid right the value will be some number.</summary>
		// the scrollLeft property should not be saved in the viewstate because it is stored in the data islands or cookie. the scroll position would 
		// cause an error if loaded from the viewstate.
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public int ScrollLeft
		{
			// Unlike ScrollTop, a zero here resets nothing on the grid.
			get { return this.scrollLeft;}
			set
			{
				scrollLeft = value;
			}
		}
		/// <summary>Determines if the grid header and footer areas will remain fixed during scrolling.</summary>
		[LocalizedDescription("LD_UltraGridLayout_P_UseFixedHeaders")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool UseFixedHeaders
		{
			get
			{
				object o = this.ViewState["UseFixedHeaders"];

				// At render time any ReadOnly setting other than No forces this to read false. The
				// stored value is kept, so the flag comes back once ReadOnly is No or outside
				// render time.
				if (this.Grid != null &&
					this.Grid.IsRendertime &&
					this.ReadOnly != Infragistics.WebUI.UltraWebGrid.ReadOnly.No)
					return false;

				if (o != null)
					return (bool)o;
				else
					return false;
			}
			set
			{
				this.ViewState["UseFixedHeaders"] = value;
				// Fixed headers need a fixed table layout and separate borders. These are forced
				// on here, and setting the flag back to false never restores the previous values.
				if (value)
				{
					if (this.TableLayout != TableLayout.Fixed)
						this.TableLayout = TableLayout.Fixed;
					if (this.BorderCollapseDefault != BorderCollapse.Separate)
						this.BorderCollapseDefault = BorderCollapse.Separate;
					// Bands set to Collapse are changed to NotSet so they fall back to the
					// layout's Separate default. Bands with any other explicit value are left as
					// they are.
					for (int i = 0; i < this.Bands.Count; i++)
					{
						UltraGridBand band = this.Bands[i];
						if (band.BorderCollapse == BorderCollapse.Collapse)
							band.BorderCollapse = BorderCollapse.NotSet;
					}	
				}

			}
		}

		/// <summary>
		/// Specifies the type of the visual indicator for frozen headers.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_FixedHeaderIndicatorDefault")]
		[DefaultValue(FixedHeaderIndicator.None)]
		[NotifyParentProperty(true)]
		public FixedHeaderIndicator FixedHeaderIndicatorDefault
		{
			get
			{
				object o = this.ViewState["FixedHeaderIndicatorDefault"];
				if (o != null)
					return (FixedHeaderIndicator)o;
				else
					return FixedHeaderIndicator.None;
			}
			set
			{
				this.ViewState["FixedHeaderIndicatorDefault"] = value;
			}
		}
		/// <summary>
		/// The <see cref="GridItemStyle"/> instance used to set layout-level defaults for fixed cell elements.
		/// </summary>
		/// <remarks>The 'default' properties reflect those styles which are defined directly on this object.
		/// To get a GridItemStyle instance which combines these styles with those defined at the Band level
		/// use the <see cref="UltraGridRow.PreRenderCellStyleResolvedInFixedColScroll">UltraGridRow.PreRenderCellStyleResolvedInFixedColScroll</see> property.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		LocalizedDescription("LD_UltraGridLayout_P_FixedCellStyleDefault"),
		LocalizedCategory("LC_Styles"),
		DefaultValue(null),
		NotifyParentProperty(true)]
		public GridItemStyle FixedCellStyleDefault
		{
			get
			{
				// Created only while allowStyleCreation is set, so this can return null. A style
				// created after tracking has begun starts tracking right away, so its later
				// changes reach view state.
				if (this.fixedCellStyleDefault == null && this.allowStyleCreation)
				{
					this.fixedCellStyleDefault = new GridItemStyle(this.IsTrackingViewState, this.Grid);
					this.AppStylingParticipant.PreRegisterStyle(this.fixedCellStyleDefault, null, Infragistics.WebUI.UltraWebGrid.GridStyleRole.FxdCell, 175);
				}

				return this.fixedCellStyleDefault;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		internal GridItemStyle FixedCellStyleMerged
		{
			get
			{
				// The merged style is built once and cached. Later edits to the default or row
				// styles are not picked up until the setter assigns null, which makes the next
				// read rebuild it.
				if (this.fixedCellStyleMerged == null)
				{
					this.fixedCellStyleMerged = new GridItemStyle(this.Grid);
					// HasFixedCellStyleDefault is checked instead of reading the property, because
					// the getter would create and register an empty default style just to copy
					// from it.
					if (this.HasFixedCellStyleDefault)
						this.fixedCellStyleMerged.CopyFrom(this.FixedCellStyleDefault);
					// The layout-level fixed-cell values are copied first, and the merged row
					// style is merged in only when MergeStyles is set.
					if (this.MergeStyles)
						this.fixedCellStyleMerged.MergeWith(this.RowStyleMerged);
				}
				return this.fixedCellStyleMerged;
			}
			set
			{
				// Assigning null clears the cache. A non-null style is pointed at this layout's
				// grid.
				this.fixedCellStyleMerged = value;
				if (value != null)
				{
					value.Grid = this.Grid;
				}
			}
		}
		/// <summary>
		/// The <see cref="GridItemStyle"/> instance used to set layout-level defaults for fixed header cell elements.
		/// </summary>
		/// <remarks>The 'default' properties reflect those styles which are defined directly on this object.
		/// To get a GridItemStyle instance which combines these styles with those defined at the Band level
		/// use the <see cref="UltraGridRow.PreRenderHeaderStyleResolvedInFixedColScroll">UltraGridRow.PreRenderHeaderStyleResolvedInFixedColScroll</see> property.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		LocalizedDescription("LD_UltraGridLayout_P_FixedHeaderStyleDefault"),
		LocalizedCategory("LC_Styles"),
		DefaultValue(null),
		NotifyParentProperty(true)]
		public GridItemStyle FixedHeaderStyleDefault
		{
			get
			{
				if (this.fixedHeaderStyleDefault == null && this.allowStyleCreation)
				{
					this.fixedHeaderStyleDefault = new GridItemStyle(this.IsTrackingViewState, this.Grid);
					this.AppStylingParticipant.PreRegisterStyle(this.fixedHeaderStyleDefault, null, Infragistics.WebUI.UltraWebGrid.GridStyleRole.FxdHeader, 300);
				}

				return this.fixedHeaderStyleDefault;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		internal GridItemStyle FixedHeaderStyleMerged
		{
			get
			{
				if (this.fixedHeaderStyleMerged == null)
				{
					this.fixedHeaderStyleMerged = new GridItemStyle(this.Grid);
					if (this.HasFixedHeaderStyleDefault)
						this.fixedHeaderStyleMerged.CopyFrom(this.FixedHeaderStyleDefault);
					if (this.MergeStyles)
						this.fixedHeaderStyleMerged.MergeWith(this.HeaderStyleMerged);
				}
				return this.fixedHeaderStyleMerged;
			}
			set
			{
				this.fixedHeaderStyleMerged = value;
				if (value != null)
				{
					value.Grid = this.Grid;
				}
			}
		}
		/// <summary>
		/// The <see cref="GridItemStyle"/> instance used to set layout-level defaults for fixed footer cell elements.
		/// </summary>
		/// <remarks>The 'default' properties reflect those styles which are defined directly on this object.
		/// To get a GridItemStyle instance which combines these styles with those defined at the Band level
		/// use the <see cref="UltraGridRow.PreRenderFooterStyleResolvedInFixedColScroll">UltraGridRow.PreRenderFooterStyleResolvedInFixedColScroll</see> property.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		LocalizedDescription("LD_UltraGridLayout_P_FixedFooterStyleDefault"),
		LocalizedCategory("LC_Styles"),
		DefaultValue(null),
		NotifyParentProperty(true)]
		public GridItemStyle FixedFooterStyleDefault
		{
			get
			{
				if (this.fixedFooterStyleDefault == null && this.allowStyleCreation)
				{
					this.fixedFooterStyleDefault = new GridItemStyle(this.IsTrackingViewState, this.Grid);
					this.AppStylingParticipant.PreRegisterStyle(this.fixedFooterStyleDefault, null, Infragistics.WebUI.UltraWebGrid.GridStyleRole.FxdFooter, 325);
				}

				return this.fixedFooterStyleDefault;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		internal GridItemStyle FixedFooterStyleMerged
		{
			get
			{
				if (this.fixedFooterStyleMerged == null)
				{
					this.fixedFooterStyleMerged = new GridItemStyle(this.Grid);
					if (this.HasFixedFooterStyleDefault)
						this.fixedFooterStyleMerged.CopyFrom(this.FixedFooterStyleDefault);
					// The fixed footer merges with the merged fixed-header style, not the footer
					// style, so reading this may also build and cache FixedHeaderStyleMerged.
					if (this.MergeStyles)
						this.fixedFooterStyleMerged.MergeWith(this.FixedHeaderStyleMerged);
				}
				return this.fixedFooterStyleMerged;
			}
			set
			{
				this.fixedFooterStyleMerged = value;
				if (value != null)
				{
					value.Grid = this.Grid;
				}
			}
		}
		/// <summary>Indicates whether the fixed cell style has been initialized.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool HasFixedCellStyleDefault
		{
			get
			{
				return (this.fixedCellStyleDefault != null);
			}
		}
		/// <summary>Indicates whether the fixed header style has been initialized.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool HasFixedHeaderStyleDefault
		{
			get
			{
				return (this.fixedHeaderStyleDefault != null);
			}
		}
		/// <summary>Indicates whether the fixed footer style has been initialized.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool HasFixedFooterStyleDefault
		{
			get
			{
				return (this.fixedFooterStyleDefault != null);
			}
		}

		/// <summary>
		/// Specifies the fixed column scroll animation.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_FixedColumnScrollType"),
		NotifyParentProperty(true),
		DefaultValue(FixedColumnScrollType.Pixel)]
		public FixedColumnScrollType FixedColumnScrollType
		{
			get
			{
				object o = this.ViewState["FixedColumnScrollType"];
				if (o != null)
					return (FixedColumnScrollType)o;
				else
					return FixedColumnScrollType.Pixel;

			}
			set
			{
				this.ViewState["FixedColumnScrollType"] = value;
			}
		}
		/// <summary>
		/// Flag determines if group-by columns should be hidden.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_GroupByColumnsHiddenDefault")]
		[DefaultValue(GroupByColumnsHidden.Yes)]
		[NotifyParentProperty(true)]
		public GroupByColumnsHidden GroupByColumnsHiddenDefault
		{
			get
			{
				object o = this.ViewState["GroupByColumnsHiddenDefault"];
				if (o != null)
					return (GroupByColumnsHidden)o;
				else
					return GroupByColumnsHidden.Yes;
			}
			set
			{
				this.ViewState["GroupByColumnsHiddenDefault"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether static margins will stick to the same row during resize.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_StationaryMarginsOutlookGroupBy")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool StationaryMarginsOutlookGroupBy
		{
			get
			{
				object o = this.ViewState["StationaryMarginsOutlookGroupBy"];
				// A missing entry reads as false.
				return o != null && (bool)o;
			}
			set
			{
				ViewState["StationaryMarginsOutlookGroupBy"] = value;
			}
		}

		/// <summary>
		/// Returns an object holding AddNewRow data.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		LocalizedCategory("LC_Behavior"),
		NotifyParentProperty(true),
		DefaultValue(null),
		LocalizedDescription("LD_UltraGridLayout_P_AddNewRowDefault")]
		public AddNewRow AddNewRowDefault
		{
			get
			{
				if (this.addNewRow == null)
				{
					this.addNewRow = new AddNewRow();
					this.addNewRow.Layout = this;
					// An AddNewRow created after the layout began tracking view state has to start
					// tracking too, or its changes would not be saved.
					if (this.IsTrackingViewState)
						((IStateManager)addNewRow).TrackViewState();
				}
				return this.addNewRow;
			}
		}
		
		/// <summary>Gets the object that allows for specifying row filter options.</summary>
		/// <remarks>
		/// <para class="body">
		/// This property is set to null by default.  Accessing the FilterOptions property
		/// will cause the value to be set to a new FilterOptions object which has all its values
		/// also set to their default values.
		/// </para>
		/// </remarks>
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)), 
		DefaultValue(null),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedDescription("LD_UltraGridLayout_P_FilterOptions"),
		LocalizedCategory("LC_Behavior")]
		public FilterOptions FilterOptionsDefault
		{
			get
			{
				if (this.filterOptions == null)
				{
					this.filterOptions = new FilterOptions();
					this.filterOptions.Lo = this;
					// A FilterOptions object created after tracking has begun must track too, or
					// its settings would be lost on postback.
					if (this.IsTrackingViewState)
						((IStateManager)this.filterOptions).TrackViewState();
				}
				
				return this.filterOptions;
			}
		}
		
		internal RowFiltering AllowRowFilteringResolved 
		{
			get 
			{ 
				// Every resolved filter property reads FilterOptionsDefault, which creates an
				// all-default FilterOptions object on first access. An untouched layout therefore
				// resolves to the fallbacks: no filtering, ApplyOnAdd False, GatherFilterData
				// True, FilterIcon True, SiblingRowsOnly, CaseInsensitive, HeaderIcons, Top row
				// and OnLeaveCell.
				RowFiltering rf = this.FilterOptionsDefault.AllowRowFiltering;
				if (rf == RowFiltering.Default)
					return RowFiltering.No;
				return rf;
			}
		}
		
		internal DefaultableBoolean ApplyOnAddResolved 
		{
			get
			{
				DefaultableBoolean tf = this.FilterOptionsDefault.ApplyOnAdd;
				
				if (tf == DefaultableBoolean.NotSet) 
				{
					tf = DefaultableBoolean.False;
				}
				
				return tf;
			}
		}
			
		internal DefaultableBoolean GatherFilterDataResolved
		{
			get
			{
				DefaultableBoolean d = this.FilterOptionsDefault.GatherFilterData;
				if (d == DefaultableBoolean.NotSet) 
				{
					d = DefaultableBoolean.True;
				}
				return d;
			}
		}
		
		internal DefaultableBoolean FilterIconResolved 
		{  			  
			get
			{
				DefaultableBoolean tValue = this.FilterOptionsDefault.FilterIcon;
				
				if (tValue == DefaultableBoolean.NotSet) 
				{	
					// default to true
					tValue = DefaultableBoolean.True;	
				}
				
				return tValue;
			}
		}

		internal int FilterDropDownRowCountResolved()
		{
			// The drop-down row count has no fallback and is returned exactly as stored.
			return this.FilterOptionsDefault.DropDownRowCount; 
		}

		internal RowFilterMode RowFilterModeResolved
		{
			get
			{
				RowFilterMode filter = this.FilterOptionsDefault.RowFilterMode;
				if (filter == RowFilterMode.Default)
					return RowFilterMode.SiblingRowsOnly;
				return filter;
			}
		}
		
		internal FilterComparisonType FilterComparisonTypeResolved 
		{ 
			get
			{
				FilterComparisonType t = this.FilterOptionsDefault.FilterComparisonType;
				
				// by default make case insesitive
				if (t == FilterComparisonType.Default) 
				{
					t = FilterComparisonType.CaseInsensitive;
				}
				
				return t;
			}
		}
		
		internal FilterUIType FilterUITypeResolved 
		{			  
			get
			{
				FilterUIType tValue = this.FilterOptionsDefault.FilterUIType;
				
				if (tValue == FilterUIType.Default) 
				{	
					// default to icons on column headers
					tValue = FilterUIType.HeaderIcons;	
				}
				
				return tValue;
			}
		}
		
		internal RowLocation FilterRowViewResolved 
		{			  
			get
			{
				RowLocation tValue = this.FilterOptionsDefault.FilterRowView;
				
				if (tValue == RowLocation.Default) 
				{	
					tValue = RowLocation.Top;	
				}
				
				return tValue;
			}
		}
		
		
		internal FilterEvaluationTrigger FilterEvaluationTriggerResolved 
		{
			get
			{
				FilterEvaluationTrigger t = this.FilterOptionsDefault.FilterEvaluationTrigger;
				
				if (t == FilterEvaluationTrigger.Default) 
				{
					t = FilterEvaluationTrigger.OnLeaveCell;
				}
				
				return t;
			}
		}
		
		internal ShowFilterString ShowAllConditionResolved 
		{
			get
			{
				ShowFilterString s = ShowFilterString.No;
				// The field is checked directly, so this never creates filter options. When none
				// exist the condition resolves to No, but an existing FilterOptions left at
				// Default resolves to Yes.
				if (this.filterOptions == null)
					return s;
				
				if (this.FilterOptionsDefault.ShowAllCondition == ShowFilterString.Default) 
					s = ShowFilterString.Yes;
				else
					s = this.FilterOptionsDefault.ShowAllCondition;

				return s;
			}
		}
		
		internal ShowFilterString ShowEmptyConditionResolved 
		{
			get
			{
				ShowFilterString s = ShowFilterString.No;
				// Same rule as ShowAllConditionResolved: no filter options gives No, and Default
				// on existing options gives Yes.
				if (this.filterOptions == null)
					return s;

				if (this.FilterOptionsDefault.ShowEmptyCondition == ShowFilterString.Default) 
					s = ShowFilterString.Yes;
				else
					s = this.FilterOptionsDefault.ShowEmptyCondition;			
				
				return s;
			}
		}
		
		internal ShowFilterString ShowNonEmptyConditionResolved 
		{
			get
			{
				ShowFilterString s = ShowFilterString.No;
				// Same rule as ShowAllConditionResolved: no filter options gives No, and Default
				// on existing options gives Yes.
				if (this.filterOptions == null)
					return s;
				
				if (this.FilterOptionsDefault.ShowNonEmptyCondition == ShowFilterString.Default) 
					s = ShowFilterString.Yes;
				else
					s = this.FilterOptionsDefault.ShowNonEmptyCondition;			
				
				return s;
			}
		}

		/// <summary>
		/// Number of rows currently databound.
		/// </summary>
		[DefaultValue(-1),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		internal int RowsCountBound
		{
			get
			{
				// Reports the grid's row start position, and -1 when the layout has no grid.
				if (this.grid != null)
					return this.grid.rowToStart;
				else
					return -1;
			}
		}

		/// <summary>
		/// Grid purposed API because during the renderer server rows are counted.
		/// </summary>
		[DefaultValue(-1),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		internal int RowsCountToBind
		{
			get
			{
				if (this.grid != null)
					return this.grid.serverRowsLength;
				else
					return -1;
			}
			set
			{
				// Without a grid the assigned value is dropped, and the getter keeps returning -1.
				if (this.grid != null)
					this.grid.serverRowsLength = value;
			}
		}

		/// <summary>
		/// Flag that determines if progress indicator should be displayed or not.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_EnableProgressIndicator"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue(true),
		NotifyParentProperty(true)]
		public bool EnableProgressIndicator
		{
			get
			{
				// The flag is stored inverted. Only false is ever written, so a missing entry, the
				// default, means enabled.
				return this.ViewState["EnableProgressIndicator"] == null;
			}
			set
			{
				if (value)
					this.ViewState["EnableProgressIndicator"] = null;
				else
					this.ViewState["EnableProgressIndicator"] = false;
			}
		}

		/// <summary>
		/// Sets the layout of the UltraWebGrid control based on the column and band info in the xmlString.
		/// </summary>
		/// <param name="xmlString">The xml string from which the layout is set.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("This feature has been deprecated in favor of Presets and AppStyling"),
		Browsable(false)]
		public void LoadLayout(string xmlString)
		{
			// Since there is no parameter for bReadStyles and bReadBehaviors , these are set to true
			LoadLayout(xmlString, true, true, true, true);
		}
		/// <summary>
		/// Sets the layout of the UltraWebGrid control based on the Styles, columns and band info in the xmlString.
		/// </summary>
		/// <param name="xmlString">The xml string from which the layout is set</param>
		/// <param name="bReadStyles">sets whether the layout must read the styles from the xmlString or not.</param>
		/// <param name="bReadBehaviors">sets whether the layout must read the behaviors from the xmlString or not.</param>
		/// <param name="bReadColumns">sets whether the layout must read the columns from the xmlString or not.</param>
		/// <param name="bReadData">sets whether the layout must read the data from the xmlString or not.</param>
		[Browsable(false),
		Obsolete("This feature has been deprecated in favor of Presets and AppStyling"),
		EditorBrowsable(EditorBrowsableState.Never)]
		public void LoadLayout(string xmlString, bool bReadStyles, bool bReadBehaviors, bool bReadColumns, bool bReadData)
		{
			// The string is parsed as XML document content, not as a file name or URL.
			XmlTextReader x = new XmlTextReader(xmlString, XmlNodeType.Document, null);
			// With no resolver, external DTDs and entities referenced by the document are not
			// fetched.
			x.XmlResolver = null;
			LoadLayout(x, bReadStyles, bReadBehaviors, bReadColumns, bReadData);
			x.Close();
		}

		/// <summary>
		/// Loads the Visual settings (Styles, Behaviors, etc) of the grid from an xml file stream.
		/// </summary>
		/// <param name="xmlReader">The stream of xml to load.
		/// The XML data is extracted using an XmlReader .</param>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		Obsolete("This feature has been deprecated in favor of Presets and AppStyling")]
		public void LoadLayout(XmlTextReader xmlReader)
		{
			this.LoadLayout(xmlReader,true,true,true,true);
		}
		/// <summary>
		/// Sets the layout of the UltraWebGrid control based on the Styles, columns and band info in the xmlString.
		/// </summary>
		/// <param name="xmlReader">The stream of xml to load.
		/// The XML data is extracted using an XmlReader .</param>
		/// <param name="bReadStyles">sets whether the layout must read the styles from the xmlString or not.</param>
		/// <param name="bReadBehaviors">sets whether the layout must read the behaviors from the xmlString or not.</param>
		/// <param name="bReadColumns">sets whether the layout must read the columns from the xmlString or not.</param>
		/// <param name="bReadData">sets whether the layout must read the data from the xmlString or not.</param>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		Obsolete("This feature has been deprecated in favor of Presets and AppStyling")]
		public void LoadLayout(XmlTextReader xmlReader, bool bReadStyles, bool bReadBehaviors, bool bReadColumns, bool bReadData)
		{
			XmlRead gridRead = new XmlRead();
			gridRead.LoadLayout(this, xmlReader, bReadStyles, bReadBehaviors, bReadColumns, bReadData);
		}

		/// <summary>
		/// Saves the visual layout of the UltraWebGrid to a xml file.  Styles, Behaviors, Columns and Bands are all saved.  
		/// </summary>
		/// <param name="filename">The name of the xml file to save.
		/// The XML data is written using an XmlTextWriter.</param>
		[Browsable(false),
		Obsolete("This feature has been deprecated in favor of Presets and AppStyling"),
		EditorBrowsable(EditorBrowsableState.Never)]
		public void SaveLayout(string filename)
		{
			this.SaveLayout(filename, true, true, true, true);
		}
		/// <summary>
		/// Saves the visual layout of the UltraWebGrid to a xml file.
		/// </summary>
		/// <param name="filename">The name of the xml file to save.
		/// The XML data is written using an XmlTextWriter.</param>
		/// <param name="bWriteStyles">sets whether the layout must save the Styles or not.</param>
		/// <param name="bWriteBehaviors">sets whether the layout must save the Behaviors or not.</param>
		/// <param name="bWriteColumns">sets whether the layout must save the columns or not.</param>
		/// <param name="bWriteData">sets whether the layout must save the data or not.</param>
		[Browsable(false),
		Obsolete("This feature has been deprecated in favor of Presets and AppStyling"),
		EditorBrowsable(EditorBrowsableState.Never)]
		public void SaveLayout(string filename, bool bWriteStyles, bool bWriteBehaviors, bool bWriteColumns, bool bWriteData)
		{
			// The file is created or overwritten. A null encoding writes UTF-8 and omits the
			// encoding attribute from the XML declaration.
			XmlTextWriter xTextWriter = new XmlTextWriter(filename, null);
			this.SaveLayout(xTextWriter, bWriteStyles, bWriteBehaviors, bWriteColumns, bWriteData);
			xTextWriter.Close();
		}

		/// <summary>
		/// Returns the visual layout of the UltraWebGrid as an xml string.  Styles, Behaviors, Columns and Bands are all saved.  
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		Obsolete("This feature has been deprecated in favor of Presets and AppStyling")]
		public string SaveLayout()
		{
			return this.SaveLayout(true, true, true, true);
		}
		
		/// <summary>
		/// Returns the visual layout of the UltraWebGrid as an xml string.
		/// </summary>
		/// <param name="bWriteStyles">sets whether the layout must save the Styles or not.</param>
		/// <param name="bWriteBehaviors">sets whether the layout must save the Behaviors or not.</param>
		/// <param name="bWriteColumns">sets whether the layout must save the columns or not.</param>
		/// <param name="bWriteData">sets whether the layout must save the data or not.</param>
		[Browsable(false),
		Obsolete("This feature has been deprecated in favor of Presets and AppStyling"),
		EditorBrowsable(EditorBrowsableState.Never)]
		public string SaveLayout(bool bWriteStyles, bool bWriteBehaviors, bool bWriteColumns, bool bWriteData)
		{
			Stream stream = null;
			StreamWriter sWriter = null;
			StreamReader sReader = null;
			XmlTextWriter xTextWriter = null;
			
			stream = new MemoryStream();
			sWriter = new StreamWriter(stream);
			xTextWriter = new XmlTextWriter(sWriter);
			this.SaveLayout(xTextWriter, bWriteStyles, bWriteBehaviors, bWriteColumns, bWriteData);

			// Flushing pushes text buffered in the XmlTextWriter and StreamWriter into the
			// MemoryStream; without it the read below could return partial XML.
			xTextWriter.Flush();
			// Writing leaves the stream positioned at its end, so it is rewound before reading the
			// whole document back.
			stream.Seek(0, SeekOrigin.Begin);
			sReader = new StreamReader(stream);
			string val = sReader.ReadToEnd();

			// Closing the XmlTextWriter also closes the StreamWriter and the MemoryStream
			// underneath it.
			xTextWriter.Close();
			stream.Close();

			return val;
		}

		
		/// <summary>
		/// Saves the visual layout of the UltraWebGrid to an xml writer.  Styles, Behaviors, Columns and Bands are all saved.  
		/// </summary>
		/// <param name="xmlWriter">The xml writer to save to.</param>
		[Browsable(false),
		Obsolete("This feature has been deprecated in favor of Presets and AppStyling"),
		EditorBrowsable(EditorBrowsableState.Never)]
		public void SaveLayout(XmlTextWriter xmlWriter)
		{
			SaveLayout(xmlWriter, true, true, true, true);
		}

		/// <summary>
		/// Saves the visual layout of the UltraWebGrid to an xml writer.
		/// </summary>
		/// <param name="xmlWriter">The xml writer to save to.</param>
		/// <param name="bWriteStyles">sets whether the layout must save the Styles or not.</param>
		/// <param name="bWriteBehaviors">sets whether the layout must save the Behaviors or not.</param>
		/// <param name="bWriteColumns">sets whether the layout must save the columns or not.</param>
		/// <param name="bWriteData">sets whether the layout must save the data or not.</param>
		[Browsable(false),
		Obsolete("This feature has been deprecated in favor of Presets and AppStyling"),
		EditorBrowsable(EditorBrowsableState.Never)]
		public void SaveLayout(XmlTextWriter xmlWriter, bool bWriteStyles, bool bWriteBehaviors, bool bWriteColumns, bool bWriteData)
		{
			XmlWrite w = new XmlWrite();
			w.SaveLayout(this, xmlWriter, bWriteStyles, bWriteBehaviors, bWriteColumns, bWriteData);
		}

		/// <summary>
		/// Returns the "" string.
		/// </summary>
		public override string ToString()
		{
			// Returns an empty string instead of the type name.
			return "";
		}

		/// <summary>
		/// Clears the StateBag, with all properties settings.
		/// If this object contains other StateBags,
		/// it calls the Clear() method on those, too.
		/// </summary>
		public void Reset() 
		{
			// Dropping the StateBag clears every view-state-backed setting on this object.
			// ScrollTop and ScrollLeft are plain fields and keep their values.
			this._viewState = null;
			// Child objects are reset only when their Has* check reports they already exist, so
			// Reset does not create styles or objects that were never used.
			if (this.HasActivationObject)
				this.ActivationObject.Reset();

			if (this.HasAddNewBox)
				this.AddNewBox.Reset();

			if (this.HasAddNewRow)
				this.AddNewRowDefault.Reset();

			if (this.HasEditCellStyleDefault)
				this.EditCellStyleDefault.Reset();

			if (this.HasFooterStyleDefault)
				this.FooterStyleDefault.Reset();

			if (this.HasFrameStyle)
				this.FrameStyle.Reset();

			// GroupByBox and Pager are reset without a Has* check.
			this.GroupByBox.Reset();

			if (this.HasGroupByRowStyleDefault)
				this.GroupByRowStyleDefault.Reset();

			if (this.HasHeaderStyleDefault)
				this.HeaderStyleDefault.Reset();

			if (this.HasImageUrls)
				this.ImageUrls.Reset();

			this.Pager.Reset();

			if (this.HasRowAlternateStyleDefault)
				this.RowAlternateStyleDefault.Reset();

			if (this.HasRowSelectorStyleDefault)
				this.RowSelectorStyleDefault.Reset();

			if (this.HasRowStyleDefault)
				this.RowStyleDefault.Reset();

			if (this.HasRowExpAreaStyleDefault)
				this.RowExpAreaStyleDefault.Reset();

			if (this.HasSelectedGroupByRowStyleDefault)
				this.SelectedGroupByRowStyleDefault.Reset();

			if (this.HasSelectedHeaderStyleDefault)
				this.SelectedHeaderStyleDefault.Reset();

			if (this.HasSelectedRowStyleDefault)
				this.SelectedRowStyleDefault.Reset();

			if (HasStrings)
				this.Strings.Reset();

			if (this.HasFixedCellStyleDefault)
				this.FixedCellStyleDefault.Reset();

			if (this.HasFixedHeaderStyleDefault)
				this.FixedHeaderStyleDefault.Reset();

			if (this.HasFixedFooterStyleDefault)
				this.FixedFooterStyleDefault.Reset();
		}
	
		/// <summary>
		/// Returns a new instance of the UltraGridLayout
		/// </summary>
		public UltraGridLayout Clone()
		{
			// The copy starts as a new layout and takes its settings from CopyFrom, so it contains
			// only what CopyFrom transfers.
			UltraGridLayout layout = new UltraGridLayout();
			layout.CopyFrom(this);

			return layout;
		}
	}
}
