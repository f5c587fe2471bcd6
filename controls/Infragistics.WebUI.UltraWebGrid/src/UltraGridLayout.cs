using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Xml.XPath;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Web.SessionState;
using System.Xml.Schema;
using System.Runtime.InteropServices;

using Infragistics.Versioning;
using Infragistics.Shared;
using Infragistics.WebUI.Shared;

using Infragistics.WebUI.UltraWebGrid.UltraCalc;
using Infragistics.WebUI.UltraWebGrid.Summaries;

using Infragistics.WebUI.Util.Serialization;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region UltraGridLayout class

	/// <summary>
	/// Contains all information that relates to the appearance and behavior of the <see cref="UltraWebGrid"/> control.
	/// </summary>
	public partial class UltraGridLayout : IStateManager, ISupportPresetSerialization, IXPathDataNavigable, System.Xml.XPath.IXPathNavigable, IParticipateInAppStyling, System.IDisposable
	{
		#region Constants

		#region JS File Suffix

		/// <summary>
		/// Constant string value that represents the resource path prefix of the grid's java script source files
		/// </summary>
		internal const string JS_Path = "Infragistics.WebUI.UltraWebGrid.js.";
		/// <summary>
		/// Constant string value that represents the resource path prefix of the grid's xsl source files
		/// </summary>
		internal const string Xsl_Path = "Infragistics.WebUI.UltraWebGrid.xsl.";
		/// <summary>
		/// Constant string value that represents the default filename included in the JS_Path portion of the grid's
		/// javascript source code reference (e.g. Infragistics2.WebUI.UltraWebGrid.js.ig_WebGrid.js).		
		/// </summary>
		internal const string JS_FileNameDef	= "ig_WebGrid";

		/// <summary>
		/// Constant string value that represents the default extension included in the JS_Path portion of the grid's
		/// javascript source code reference (e.g. Infragistics2.WebUI.UltraWebGrid.js.ig_WebGrid.js).		
		/// </summary>
		internal const string JS_extDef			= ".js";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-documentgrid java script source file when used in IE
		/// </summary>
		internal const string JS_dl				= "_dl";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-documentgrid java script source file used in IE
		/// </summary>
		internal const string JS_dom			= "_dom";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-srtgrid java script source file used in IE
		/// </summary>		
		internal const string JS_srt			= "_srt";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-nndocumentgrid java script source file used in IE
		/// </summary>		
		internal const string JS_nn				= "_nn";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-iedocumentgrid java script source file used in IE
		/// </summary>	
		internal const string JS_ie				= "_ie";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-andocumentgrid java script source file used in IE
		/// </summary>	
		internal const string JS_an				= "_an";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-srtdocumentgrid java script source file used by Trident (lt IE6)
		/// </summary>	
		internal const string JS_kb				= "_kb";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-srtdocumentgrid java script source file used by Trident and Mozilla
		/// </summary>	
		internal const string JS_ml				= "_ml";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-srtdocumentgrid java script source file used by Trident 6 (IE6)
		/// </summary>	
		internal const string JS_ie6			= "_ie6";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-srtdocumentgrid java script source file used by Gecko and Mozilla
		/// </summary>	
		internal const string JS_gb				= "_gb";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-srtdocumentgrid java script source file used by Firefox
		/// </summary>	
		internal const string JS_ft				= "_ft";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-srtdocumentgrid java script source file used by read-only Grid
		/// </summary>	
		internal const string JS_ro				= "_ro";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-srtdocumentgrid java script source file used by read-only Grid (In DropDown)
		/// </summary>	
		internal const string JS_ro2			= "_ro2";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-documentgrid-xml java script source file
		/// </summary>	
		internal const string JS_xml			= "_xml";
		/// <summary>
		/// Constant string value that represents the suffix to the ui-documentgrid java script source file used by combos
		/// </summary>	
		internal const string JS_cb				= "_cb";

		#endregion //JS File Suffix
	
		#region Server-side Priorities
		/// <summary>
		/// Ranks that decide which style wins when several roles apply to one element; a higher
		/// number takes precedence. Each Override entry sits just above its base value, e.g. Item
		/// 100 against ItemOverride 125.
		/// </summary>
		internal const int PRI_Control			= 50;
		internal const int PRI_Item				= 100;
		internal const int PRI_AltItem			= 150;
		internal const int PRI_Header			= 200;
		internal const int PRI_Footer			= 250;
		internal const int PRI_DropDown			= 350;
		internal const int PRI_DropDownOverride	= 375;
		/// <summary>
		/// DropDownSel uses the same value as DropDownOverride, and DropDownSelOverride the same as
		/// Selection (both 375 and 400), so these pairs rank equally.
		/// </summary>
		internal const int PRI_DropDownSel		= 375;
		internal const int PRI_DropDownSelOverride	= 400;
		internal const int PRI_Selection		= 400;
		internal const int PRI_SelectionOverride	= 425;	
		internal const int PRI_ControlOverride	= 75;
		internal const int PRI_ItemOverride		= 125;
		internal const int PRI_AltItemOverride	= 175;
		internal const int PRI_HeaderOverride	= 300;
		internal const int PRI_FooterOverride	= 325;
		internal const int PRI_Label			= 300;
		internal const int PRI_ExpArea			= 300;
		internal const int PRI_GrpItem			= 300;
		internal const int PRI_FormulaError		= 175;
		internal const int PRI_FixedCell		= 175;
		internal const int PRI_FixedHeader		= 300;
		internal const int PRI_FixedFooter		= 325;
		internal const int PRI_FixedFooterOverride	= 350;
		internal const int PRI_PagerArea		= 75;

		// low/high priorities used for clienton..foo properties
		internal const int PRI_Default = 900;
		/// <summary>
		/// Bounds for the priorities of the client-side event properties; PRI_Default at 900 falls
		/// between them.
		/// </summary>
		internal const int PRI_Low = 0;
		internal const int PRI_High = 1000;
		#endregion //Server-side Priorities

		#endregion //Constants

		#region Other Variables and Constants

		internal bool trial = false;

		internal int scrollLeft = 0;
		internal int scrollTop = 0;
		// Browser levels
		internal int browserLevel;

		private BrowserTarget browser;

		internal bool bDesignTime = false;
		internal GridItemStyle frameStyle = null;
		private ImageUrls imageUrls = null;
        
		internal GridItemStyle rowAlternateStyleDefault;
        
		private GridItemStyle rowAlternateStyleMerged;
		private ClientSideEvents clientSideEvents = null;
		internal GridItemStyle editCellStyleDefault;

		internal GridItemStyle footerStyleDefault;
		private GridItemStyle footerStyleMerged;
		internal GridItemStyle headerStyleDefault;
		private GridItemStyle headerStyleMerged;

		internal GridItemStyle rowSelectorStyleDefault;
		private GridItemStyle rowSelectorStyleMerged;

		internal GridItemStyle selectedHeaderStyleDefault;
		private GridItemStyle selectedHeaderStyleMerged;

		internal GridItemStyle rowStyleDefault;
		private GridItemStyle rowStyleMerged;
        
		internal GridItemStyle groupByRowStyleDefault = null;        
		private GridItemStyle groupByRowStyleMerged = null;

		internal GridItemStyle selectedGroupByRowStyleDefault = null;        
		private GridItemStyle selectedGroupByRowStyleMerged = null;

		internal GridItemStyle selectedRowStyleDefault = null;        
		private GridItemStyle selectedRowStyleMerged = null;
        
		internal UltraGridRow activeRow = null;
		private UltraGridCell activeCell = null;
		private long currentRowNumber;
		internal ViewType viewType;

		private UltraWebGrid grid = null;

		// Variables for holding input from the designer dialog
		private string position;
		private string left;
		private string top;
		private AddNewBox addNewBox = null;
		internal const string groupByRowDescriptionMaskDefault = "[caption] : [value] ([count])";
		internal const string javaScriptFileNameDefault = null;
		internal const string javaScriptFileNameCommonDefault = null;
		internal const string nullTextDefault = "";
		private const int defaultCentury = 1900;
		internal const string noDataMessage = "No Data To Display";
		private const int expectedViewStateLength = 28;

		private ActivationObject activationObject = null;

		// Expandable Group Areas
		internal GridItemStyle rowExpAreaStyleDefault = null;        
		private GridItemStyle rowExpAreaStyleMerged = null;
		private GridItemStyle rowExpAreaStyleModified = null;

		// For fixed column headers/stopper
		private GridItemStyle stopperStyle = null;

		private static bool _isDocumentExporting = false;

		private Strings strings = null;
		// 
		private StateChanges stateChanges = null;

		internal GridItemStyle fixedCellStyleDefault;
		private GridItemStyle fixedCellStyleMerged;
		internal GridItemStyle fixedHeaderStyleDefault;
		private GridItemStyle fixedHeaderStyleMerged;
		internal GridItemStyle fixedFooterStyleDefault;
		private GridItemStyle fixedFooterStyleMerged;
		private AddNewRow addNewRow = null;

		// For faster access
		// 
		private FilterOptions filterOptions = null;

		private bool isTrackingViewState = false;

		private System.Web.UI.StateBag _viewState = null;


		private GridReference		calcReference = null;


		// We need this counter to ensure that we don't do any calc manager notifications while
		// setting the properties. Keep the counter.
		// 
		private int calcManagerNotificationsSuspended_Counter = 0;

		// The new calc engine is not refreshing the grid for some events. When the grid is deserialized,
		// we need to get the references refreshed. Created this flag to do that.
		//
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		internal bool allBandRefsInvalid = false;

		private GridItemStyle formulaErrorStyle;

		private SortedList groupByColumns = null;

		private Hashtable xpathAttributes = null;

		internal System.Collections.ArrayList preregStyles;
		internal System.Collections.ArrayList preregRowStyles;
        
		private System.Collections.Hashtable hashedRoles = null;
        private System.Collections.Hashtable hashedRolesLocal = null;

		private SortRowsCollection sortImplementation;

		internal BandsCollection bands = new BandsCollection();
		internal Pager pager = new Pager();
		internal bool allowStyleCreation = true;
		private string name = string.Empty;
		private bool optSelectRow = true;
		internal RowsCollection rows = new RowsCollection();
		internal int rowsRetrieved = -1;
		private string serActiveRowString = "";
		private string serActiveCellString = "";
		internal AllowDelete allowDeleteDefault = AllowDelete.No;
		internal SelectedRowsCollection selectedRows = new SelectedRowsCollection();
		internal SelectedCellsCollection selectedCells = new SelectedCellsCollection();
		internal SelectedColsCollection selectedColumns = new SelectedColsCollection();
		private GroupByBox groupByBox = new GroupByBox();

		#endregion //Other Variables and Constants

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="UltraGridLayout"/> object
		/// </summary>
		public UltraGridLayout()
		{
			// Each child collection gets a back-reference to this layout before use; anything
			// created later needs the same wiring.
			selectedCells.lo = this;
			selectedRows.lo = this;
			selectedColumns.lo = this;
			pager.Lo = this;            

            groupByBox.lo = this;

			// addNewBox is still null at this point, so this branch does not run during
			// construction.
			if (addNewBox != null)
				addNewBox.lo = this;

			// Only use the resource string for the no data message when it has been localized.
			//
			string localizedNoDataMessage = SR.GetString( "IV_UltraGridLayout_P_NoDataMessage" );
			// The resource string replaces the default message only when it differs from it, so an
			// unlocalized build leaves NoDataMessage unset and it keeps its built-in default.
			if ( localizedNoDataMessage != noDataMessage )
				this.NoDataMessage = localizedNoDataMessage;

			bands.Lo = this;
		}

		#endregion //Constructors

		#region Utility Methods

		// Caller gets the actual value for whether rows are selectable or not (for xml
		// we don't support it). However, our internal use would prefer to be able to
		// set when not rendertime.
		//
		internal bool OptSelectRow
		{
			get
			{
				// The getter dereferences Grid without a null check, so reading OptSelectRow
				// before the layout is attached to a grid throws.
				if (this.Grid.Browser == BrowserLevel.Xml)
					return false;
				return this.optSelectRow;
			}
			set
			{
				// Writes are ignored while rendering or when no grid is attached, so a value
				// computed during render (for example by RowAlternateStyleMerged) never changes
				// the stored setting.
				if ( this.Grid != null && !this.Grid.IsRendertime )
					this.optSelectRow = value;
			}
		}

		/// <summary>
		/// Internal
		/// </summary>
		/// <remarks><p class="body">Returns or sets the browser target of the layout.</p></remarks>
		internal BrowserTarget Browser
		{
			get { return this.browser; }
			set { this.browser = value; }
		}
		#endregion //Utility Methods

		#region Public Methods and Properties

		/// <summary>
		/// Returns a <see cref="RowsCollection"/> object that is automatically populated when databinding a flat hierarchy or that can be populated through code when using the <see cref="GridUnboundMode.Unbound"/> property.
		/// </summary>
		/// <remarks><b>Note</b> When binding to hierarchical data sources, each <b>UltraWebGrid</b> band is populated with a <see cref="BandsCollection"/> object, which also has its own Rows collection.  Each band's <b>Rows</b> collection will have child <b>Rows</b> mimicking the underlying hierarchical data structure.  For more information please see the <b>Data Binding</b> topics located in Infragistics2.chm.</remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public RowsCollection Rows
		{
			get
			{
				// If there are not visible and not hidden bands, then don't create the default band.
				// Instead return the collection that has not band in it rather than returning
				// an empty rows collection.
				//
				if ( null == this.rows.Band && this.Bands.Count > 0 )
					this.rows.Band = this.Bands[0];
				return this.rows;
			}
			set
			{
				rows = value;
			}
		}

		internal void setRows( RowsCollection rows )
		{
			this.rows = rows;
		}

		/// <summary>
		/// Indicates what version of the grid's metadata was last applied to this grid's UltraGridLayout object
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string Version 
		{            
			get
			{
				// Each scalar setting lives in view state under its own key and falls back to a
				// constant when the key is absent, so only values that were set are posted back.
				// Renaming a key loses values saved under the old name.
				object val = this.ViewState["Version"];
				if ( val != null ) return (string)val;
				return null;
			}
			set
			{
				this.ViewState["Version"] = value;
			}
		}

		/// <summary>
		/// Default setting for <see cref="Cell.SelectionType"/> property that sets the default behavior of a <b>Cell</b> when it is clicked.
		/// </summary>
		/// <remarks><p class="body">This value is set in bands that do not have overriding values at the band level.  The values of <see cref="SelectedCellsCollection"/> are recalculated according to this setting whenever a cell is clicked.  For a definition of each value of <b>SelectTypeCellDefault</b> see the respective values available from the <see cref="SelectType"/> enumeration.</p></remarks>
		[DefaultValue(SelectType.None)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_SelectTypeCellDefault")]
		[LocalizedCategory("LC_Behavior")]
		public SelectType SelectTypeCellDefault
		{            
			get
			{
				object val = ViewState["SelectTypeCellDefault"];
				if (val != null) return (SelectType)val;
				return SelectType.None;
			}
			set
			{
				this.ViewState["SelectTypeCellDefault"] = value;
			}
		}

		/// <summary>
		/// Default <see cref="Row.SelectionType"/> setting that sets the default behavior of a row when it is clicked.
		/// </summary>
		/// <remarks><p class="body">This value is set in bands that do not have overriding values at the band level.  The values of <see cref="SelectedRowsCollection"/> are recalculated according to this setting whenever a row is clicked.  For a definition of each property value of <see cref="SelectTypeRowDefault"/> please see the respective values available from the <see cref="SelectType"/> enumeration.</p></remarks>
		[DefaultValue(SelectType.None)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_SelectTypeRowDefault")]
		[LocalizedCategory("LC_Behavior")]
		public SelectType SelectTypeRowDefault
		{ 
			
			get
			{
				object val = ViewState["SelectTypeRowDefault"];
				if (val != null) return (SelectType)val;
				return SelectType.None;
			}
			set
			{
				this.ViewState["SelectTypeRowDefault"] = value;
			}
		}

		/// <summary>
		/// Default <see cref="Column.SelectionType"/> setting that sets the default behavior of the <see cref="Cell"/> objects contained in the clicked <see cref="Column"/> object.
		/// </summary>
		/// <remarks><p class="body">This value is set in bands that do not an overriding values at the band level.  The values of the <see cref="SelectedColumns"/> are recalculated according to this setting whenever a row is clicked.  For a definition of each property value of <b>SelectTypeColDefault</b> please see the respective values available from the <see cref="SelectType"/> enumeration.</p></remarks>
		[DefaultValue(SelectType.None)]
		[LocalizedDescription("LD_UltraGridLayout_P_SelectTypeColDefault")]
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		public SelectType SelectTypeColDefault
		{            
			get
			{
				object val = this.ViewState["SelectTypeColDefault"];
				if (val != null) return (SelectType)val;
				return SelectType.None;
			}
			set
			{
				this.ViewState["SelectTypeColDefault"] = value;
			}
		}
		/// <summary>
		/// Stores style information in the the underlying ViewState using the StateBag class.
		/// </summary>
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_UltraGridLayout_P_FrameStyle")]
		[LocalizedCategory("LC_Styles")]
		public GridItemStyle FrameStyle
		{
			get
			{
				if (this.frameStyle == null)
				{
					this.frameStyle = new GridItemStyle( this.IsTrackingViewState, this.Grid );
					// Every lazily created default style is registered with the app-styling
					// participant under a role and priority, so a theme can be applied to it; a
					// style created any other way misses that step.
					this.AppStylingParticipant.PreRegisterStyle( this.frameStyle, null, GridStyleRole.Control, PRI_Control );
				}
				// The frame style may have been created before a grid was attached, so the grid is
				// set again on each read.
				if (frameStyle.Grid == null)
					frameStyle.Grid = this.Grid;

				return this.frameStyle;			
			}
		}

		/// <summary>
		/// Resets the FrameStyle object back to its default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void ResetFrameStyle()
		{
			if (frameStyle != null)
			{
				frameStyle.Reset();
			} 
			else
			{
				// The replacement style is not pre-registered, unlike one created by the
				// FrameStyle getter.
				frameStyle = new GridItemStyle( this.IsTrackingViewState, this.Grid );
			}
		}

		/// <summary>
		/// Returns whether the FrameStyle has been assigned a value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeFrameStyle()
		{
			// An existing but empty style is not serialized, so the markup stays minimal.
			return (this.frameStyle != null && !this.frameStyle.IsEmpty());
		}

        
		/// <summary>
		/// Returns or sets the default indentation.
		/// </summary>
		/// <remarks><p class="body">Set <b>IndentationDefault</b> = 22 to preserve the default functionality for Internet Explorer browsers.</p></remarks>
		[NotifyParentProperty(true), LocalizedDescription("LD_UltraGridLayout_P_IndentationDefault"), LocalizedCategory("LC_Appearance"), DefaultValue(22)]
		public int IndentationDefault 
		{
			get
			{
				object val = ViewState["IndentationDefault"];
				if (val != null) return (int)val;
				
				// 22 is returned when unset and must match the DefaultValue attribute, or the
				// designer would persist the default.
				return 22;				
			} 
			set
			{
				this.ViewState["IndentationDefault"] = value;
			}
		}

		/// <summary>
		/// Returns or sets the mask that's used to display group by rows.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_GroupByRowDescriptionMaskDefault")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("[caption] : [value] ([count])")]
		public string GroupByRowDescriptionMaskDefault 
		{
			get
			{
				// The key lacks the "Default" suffix the property name has; saved state depends on
				// this exact string.
				object val = this.ViewState["GroupByRowDescriptionMask"];
				if (val != null) return (string)val; 
				return groupByRowDescriptionMaskDefault;
			}
			set
			{
				this.ViewState["GroupByRowDescriptionMask"] = value;
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="ImageUrls"/> object has been created. This can be used to avoid the creation of the object when performing an inquiry of its properties.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasImageUrls
		{
			get 
			{ 
				return null != this.imageUrls; 
			}
		}


		// This property was renamed to Images. We can't remove the currently "obsolete" 
		// class ImageUrls because old pages would break. 
		//
		/// <summary>
		/// Use <see cref="Images"/> property instead.
		/// </summary>		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ImageUrls ImageUrls
		{
			get
			{
				if ( null == this.imageUrls )
				{
					this.imageUrls = new ImageUrls();
					// A sub-object created after tracking has begun has to start tracking itself,
					// or its changes would be left out of the saved view state.
					if ( this.IsTrackingViewState )
						((IStateManager)this.imageUrls).TrackViewState();

					this.imageUrls.grid = grid;
				}
				
				if ( null == this.imageUrls.grid )
					this.imageUrls.grid = grid;
				return this.imageUrls;			
			}
			set
			{
				this.imageUrls = value;
			}
		}

		/// <summary>
		/// Resets the ImageUrls object to its default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)][Browsable(false)]
		public void ResetImageUrls()
		{
			this.ImageUrls.Reset();
		}

		/// <summary>
		/// Returns whether the ImageUrls object has been created.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeImageUrls()
		{
			return this.imageUrls != null;
		}

		/// <summary>
		/// Indicates whether the <see cref="ImageUrlsEx"/> object has been created. This can be used to avoid the creation of the object when performing an inquiry of its properties.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasImages
		{
			get 
			{ 
				// HasImages and HasImageUrls test the same field, because Images is the inner part
				// of ImageUrls.
				return null != this.imageUrls; 
			}
		}


		/// <summary>
		/// Returns or sets the images that are used when rendering the grid.
		/// </summary>
		/// <remarks>
		/// To indicate that an image is not available, populate the property with an empty string.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_UltraGridLayout_P_ImageUrls")]
		[LocalizedCategory("LC_Images")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		public ImageUrlsEx Images
		{
			get
			{
				if ( null == this.imageUrls )
				{
					this.imageUrls = new ImageUrls();
					if ( this.IsTrackingViewState )
						((IStateManager)this.imageUrls).TrackViewState();

					this.imageUrls.grid = grid;

					// Images may have been defined on the grid itself,
					// so move them here.
					//
					if ( null != this.grid && this.grid.imageDirectory.Length > 0 )
					{
						this.imageUrls.ImageDirectory = this.grid.imageDirectory;
						this.grid.imageDirectory = string.Empty;
					}
				}
				
				// Covers an ImageUrls that was created or assigned before a grid was attached; the
				// grid's image directory is moved in at the point the grid first becomes known.
				if ( null == this.imageUrls.grid )
				{
					this.imageUrls.grid = grid;
					
					// Images may have been defined on the grid itself,
					// so move them here.
					//
					if ( null != this.grid && this.grid.imageDirectory.Length > 0 )
					{
						this.imageUrls.ImageDirectory = this.grid.imageDirectory;
						this.grid.imageDirectory = string.Empty;
					}
				}

				return this.imageUrls.innerImpl;			
			}
			set
			{
				// The setter does not start view state tracking on a new ImageUrls, unlike the
				// getters, so changes made before the next TrackViewState call are not recorded as
				// dirty.
				if ( null == this.imageUrls )
				{
					this.imageUrls = new ImageUrls();

					// Images may have been defined on the grid itself,
					// so move them here.
					//
					if ( null != this.grid && this.grid.imageDirectory.Length > 0 )
					{
						this.imageUrls.ImageDirectory = this.grid.imageDirectory;
						this.grid.imageDirectory = string.Empty;
					}
				}

				this.imageUrls.innerImpl = value;
			}
		}

		/// <summary>
		/// Resets the ImageUrls object back to its default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)][Browsable(false)]
		public void ResetImages()
		{
			// ResetImages and ResetImageUrls both reset the same shared ImageUrls object, which
			// backs both Images and ImageUrls.
			this.ImageUrls.Reset();
		}


		/// <summary>
		/// Returns whether the images have been assigned a value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)][Browsable(false)]
		public bool ShouldSerializeImages()
		{
			// Reading Images through ImageUrls creates the object if it is missing, so this check
			// allocates it instead of returning false when nothing was set.
			return this.ImageUrls.innerImpl.ShouldSerialize();
		}

		/// <summary>
		/// Returns or sets the name of the grid's client-side script library.
		/// </summary>
		/// <remarks><p class="body">Set <b>JavaScriptFileName</b> to the name of the grid's client-side script file (e.g. <i>ig_WebGrid.js</i>).  When in design mode you can use this property to create an object that is local to an ASPX page.  Caution: Use of a local <b>UltraGridLayout</b> object automatically disables any methods, properties and events that are set globally.</p></remarks>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_JavaScriptFileName")]
		[LocalizedCategory("LC_JavaScript")]
		[DefaultValue(null)]
		public string JavaScriptFileName
		{
			get
			{
				object val = this.ViewState["JavaScriptFileName"];
				if (val != null) return (string)val;
				return null;
			}
			set
			{
				this.ViewState["JavaScriptFileName"] = value;
			}
		}

		/// <summary>
		/// Returns or sets the name of the shared client-side script library.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_JavaScriptFileNameCommon")]
		[LocalizedCategory("LC_JavaScript")]
		[DefaultValue(null)]
		public string JavaScriptFileNameCommon
		{
			get
			{
				object val = this.ViewState["JavaScriptFileNameCommon"];
				if (val != null) return (string)val;
				return null;
			}
			set
			{
				this.ViewState["JavaScriptFileNameCommon"] = value;
			}
		}

		/// <summary>
		/// Default behavior for hierarchically bound grids that establishes whether or not they automatically call the parent rows of loaded child rows to their expanded position.
		/// </summary>
		/// <remarks><p class="body">This value is set in bands that do not have overriding values at the band level.  For a definition of each value of <b>ExpandableDefault</b>, please see the respective values available from the <see cref="Expandable"/> enumeration.</p></remarks>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_ExpandableDefault")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(Expandable.Yes)]
		public Expandable ExpandableDefault
		{
			get
			{
				object val = this.ViewState["ExpandableDefault"];
				if (val != null) return (Expandable)val;
				return Expandable.Yes;
			}
			set
			{
				this.ViewState["ExpandableDefault"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether styles applied to a row will be applied to the underlying cells.
		/// </summary>
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_MergeStyles")]
		[LocalizedCategory("LC_Styles")]
		public bool MergeStyles
		{
			get
			{
				object val = this.ViewState["MergeStyles"];
				// Absent means true, so merging of row and header styles is on unless turned off
				// explicitly.
				if ( null == val ) return true;
				return (bool)val;
							
			} 
			set
			{
				this.ViewState["MergeStyles"] = value;
			}
		}


		/// <summary>
		/// Internal
		/// </summary>
		/// <remarks><p class="body">Intended for internal use, returns a non-null string that uniquely identifies a grid based on its position in the ASPX page.  If the <b>Name</b> property is initialized the underlying client-side scripts will use the value of the identifier in all references within the script to the grid.</p></remarks>
		[Browsable(false)]
		[LocalizedDescription("LD_UltraGridLayout_P_Name")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string Name
		{
			get { return this.name; }
			set{ this.name = value; }
		}

		/// <summary>
		/// Gets or sets a default value that defines whether or not a mouse click on a column will sort the grid's data rows.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_AllowSortingDefault")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(AllowSorting.No)]
		public AllowSorting AllowSortingDefault
		{
			get
			{
				object val = this.ViewState["AllowSortingDefault"];
				if ( null != val ) return (AllowSorting)val;
				return AllowSorting.No;
			}
			set
			{
				this.ViewState["AllowSortingDefault"] = value;
			}
		}	
	
		/// <summary>
		/// Returns an object that contains the default style information applied to alternate rows.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_RowAlternateStyleDefault")]
		[LocalizedCategory("LC_Styles")]
		[DefaultValue(null)]
		public GridItemStyle RowAlternateStyleDefault
		{
			get
			{
				if (null == this.rowAlternateStyleDefault)
				{
					this.rowAlternateStyleDefault = new GridItemStyle( this.IsTrackingViewState, this.Grid );
					this.AppStylingParticipant.PreRegisterStyle( this.rowAlternateStyleDefault, null, GridStyleRole.Alt, PRI_AltItem );
				}

				return this.rowAlternateStyleDefault;
			}
		}

		/// <summary>
		/// Internal property that returns the alternate row style merged with the row style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle RowAlternateStyleMerged
		{
			get
			{            
				
				
				// The merged style is built once and cached; later changes to
				// RowAlternateStyleDefault, RowStyleMerged or MergeStyles are not seen until this
				// field is set to null or replaced.
				if (null == this.rowAlternateStyleMerged)
				{
					// Built without view state tracking, so the merged copy is never persisted;
					// only the Default style is saved.
					this.rowAlternateStyleMerged  = new GridItemStyle( this.Grid );
				
					if (HasRowAlternateStyleDefault) 					
						this.rowAlternateStyleMerged.CopyFrom(this.RowAlternateStyleDefault);
					
					if (this.MergeStyles) 
					{
						// The first merge brings in the row style's general attributes; the two
						// after it name height and width explicitly, so those sizes are carried
						// over as well.
						this.rowAlternateStyleMerged.MergeWith( this.RowStyleMerged );
						this.rowAlternateStyleMerged.MergeWith( this.RowStyleMerged, "height" );
						this.rowAlternateStyleMerged.MergeWith( this.RowStyleMerged, "width");
						// A CSS class on the merged alternate style turns off the row-selection
						// option; this goes through the OptSelectRow setter, so it has no effect
						// at render time.
						if(this.rowAlternateStyleMerged.CssClass.Length > 0)
							this.OptSelectRow = false;;
					}
				}			
				return this.rowAlternateStyleMerged;
			}
			set
			{            
				// Assigning null drops the cache, so the next read rebuilds the style from the
				// current defaults.
				this.rowAlternateStyleMerged = value;
				if ( null != value )
					value.Grid = this.Grid;
			}
		}
		/// <summary>
		/// Controls the amount of space between cell borders and their respective contents.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_CellPaddingDefault")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(0)]
		public int CellPaddingDefault 
		{
			get
			{
				object val = ViewState["CellPaddingDefault"];
				if (val != null) return (int)val;
				
				return 0;				
			} 
			set
			{
				this.ViewState["CellPaddingDefault"] = value;
			}
		}

		/// <summary>
		/// Controls the amount of space between cells.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_CellSpacingDefault")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(0)]
		public int CellSpacingDefault 
		{			
			get
			{
				object val = ViewState["CellSpacingDefault"];
				if (val != null) return (int)val;
				
				return 0;				
			} 
			set
			{
				this.ViewState["CellSpacingDefault"] = value;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the current <see cref="UltraGridLayout"/> has any <see cref="ClientSideEvents"/> defined. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasClientSideEvents
		{
			get 
			{ 
				return null != this.clientSideEvents; 
			}
		}

		/// <summary>
		/// Stores client-side event information in the the underlying ViewState using the StateBag class
		/// </summary>		
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_UltraGridLayout_P_ClientSideEvents")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(null)]
		[Themeable(false)]
		public ClientSideEvents ClientSideEvents
		{
			get
			{
				if (this.clientSideEvents == null) 
				{
					this.clientSideEvents = new ClientSideEvents();
					// Same rule as for ImageUrls: start tracking on a late-created object so its
					// edits are saved.
					if ( this.IsTrackingViewState )
						this.clientSideEvents.TrackViewState();
				}
				return this.clientSideEvents;
			}
		}

		/// <summary>
		/// A container object for bands.
		/// </summary>
		/// <remarks>
		/// <p class="body">Provides access to individual bands via an array-like syntax.  Collections are automatically created when the grid is bound to a data source.</p>
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
		public BandsCollection Bands
		{ 
			get { return bands; }
		}

		internal void setBands( BandsCollection passInBands )
		{
			bands = passInBands;
		}


		/// <summary>
		/// Gets an object that stores pager (page navigator) information for the grid.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_UltraGridLayout_P_Pager")]
		[LocalizedCategory("LC_Appearance")]
		[NotifyParentProperty(true)]
		public Pager Pager
		{
			get { return pager; }
		}
		/// <summary>
		/// Retained for backwards compatibility.  Sets the pager object.
		/// </summary>
		/// <remarks>Available from the Pager property.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void setPager( Pager passInPager )
		{
			pager = passInPager;
		}
       
		/// <summary>
		/// Returns an object that contains style information that is applied to a cell when it's being edited
		/// </summary>
		/// <remarks><p class="body">This value is set in bands that do not have overriding values at the band level.  The <see cref="GridItemStyle"/> class includes several useful properties that allow you to create and retrieve style information, for a complete list of these properties please see the attributes located in the Help file that begin with 'EditCellStyleDefault' through "EditCellStyleDefault.Width'.</p></remarks>
		[PersistenceMode(PersistenceMode.InnerProperty)]		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_UltraGridLayout_P_EditCellStyleDefault")]
		[LocalizedCategory("LC_Styles")]
		[DefaultValue(null)]
		[NotifyParentProperty(true)]
		public GridItemStyle EditCellStyleDefault
		{
			get
			{
				if (null == this.editCellStyleDefault) 
				{
					this.editCellStyleDefault = new GridItemStyle( this.IsTrackingViewState, this.Grid );
					this.AppStylingParticipant.PreRegisterStyle( this.editCellStyleDefault, null, GridStyleRole.Edit, PRI_Default );
				}

				return this.editCellStyleDefault;
			}
		}


		/// <summary>
		/// Returns an object that contains style information that is used when rendering the footer row and the header of a drop-down (in IE6)
		/// </summary>
		/// <remarks><p class="body">A <see cref="Column"/> has four components: Header, ValueList, Footer and Cell components.</p></remarks>
		[PersistenceMode(PersistenceMode.InnerProperty)]		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_UltraGridLayout_P_FooterStyleDefault")]
		[LocalizedCategory("LC_Styles")]
		[DefaultValue(null)]
		[NotifyParentProperty(true)]
		public GridItemStyle FooterStyleDefault
		{
			get
			{
				if (null == footerStyleDefault) 
				{
					this.footerStyleDefault = new GridItemStyle( this.IsTrackingViewState, this.Grid );
					this.AppStylingParticipant.PreRegisterStyle( this.footerStyleDefault, null, GridStyleRole.Footer, PRI_Footer );
				}

				return this.footerStyleDefault;
			}
		}


		/// <summary>
		/// Internal property for merging the footer style with the header style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle FooterStyleMerged
		{
			get
			{
				// Cached like the other merged styles: built once from FooterStyleDefault and then
				// HeaderStyleMerged, and kept until the field is cleared or replaced.
				if (footerStyleMerged == null)
				{
					footerStyleMerged = new GridItemStyle( this.Grid );
					
					// CopyFrom comes before MergeWith so the footer's own values are in place
					// first and the header style only fills what they leave open.
					if (HasFooterStyleDefault) 
						footerStyleMerged.CopyFrom(this.FooterStyleDefault);
					
					if ( this.MergeStyles )
						footerStyleMerged.MergeWith(this.HeaderStyleMerged);
				}			
				return footerStyleMerged;
			}
			set 
			{
				// Assigning null drops the cache, so the next read rebuilds the style from the
				// current defaults.
				this.footerStyleMerged = value;
				if ( null != value )
					value.Grid = this.Grid;
			}
		}        
		/// <summary>
		/// Returns or sets a value that defines the layout of cell borders.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraGridLayout_P_GridLinesDefault")]
		[DefaultValue(UltraGridLines.Both)]
		[NotifyParentProperty(true)]
		public UltraGridLines GridLinesDefault
		{
			get
			{
				object val = ViewState["GridLinesDefault"];
				if (val != null) return (UltraGridLines)val;
				return UltraGridLines.Both;
			}
			set
			{
				this.ViewState["GridLinesDefault"] = value;
			}
		}

		/// <summary>
		/// Returns an object that contains style information that is used when rendering the header row and the header of a drop-down (in IE6)
		/// </summary>
		/// <remarks><p class="body">A <see cref="Column"/> has four components: Header, ValueList, Footer and Cell components.</p></remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_UltraGridLayout_P_HeaderStyleDefault")]
		[LocalizedCategory("LC_Styles")]
		[NotifyParentProperty(true)]		
		[PersistenceMode(PersistenceMode.InnerProperty)]		
		[DefaultValue(null)]
		public GridItemStyle HeaderStyleDefault
		{
			get
			{
				if (null == this.headerStyleDefault) 
				{
					this.headerStyleDefault = new GridItemStyle(IsTrackingViewState, this.Grid);
					this.AppStylingParticipant.PreRegisterStyle( this.headerStyleDefault, null, GridStyleRole.Header, PRI_Header );
				}

				return this.headerStyleDefault;
			}
		}

		#endregion //Public Methods and Properties
	}
	#endregion //UltraGridLayout class
}

namespace Infragistics.WebUI.UltraWebGrid
{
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
        Editor( "Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ),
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
					this.AppStylingParticipant.PreRegisterStyle( this.rowSelectorStyleDefault, null, GridStyleRole.Label, PRI_Label );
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
						if ( this.CellPaddingDefault != 0 && this.rowSelectorStyleMerged.Padding.IsEmpty )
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
        Editor( "Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ),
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
		Editor( "Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ),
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
					if (this.rowStyleMerged.CssClass.Length > 0)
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
		Editor( "Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ),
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
					this.AppStylingParticipant.PreRegisterStyle( this.groupByRowStyleDefault, null, GridStyleRole.GrpItem, PRI_GrpItem );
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
		Editor( "Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ),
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
		Editor( "Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) ),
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
					this.AppStylingParticipant.PreRegisterStyle( this.selectedRowStyleDefault, null, GridStyleRole.Sel, PRI_Selection );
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
					if ( this.selectedRowStyleMerged.CssClass.Length > 0)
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

namespace Infragistics.WebUI.UltraWebGrid
{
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

				return ShowMarginInfo.No;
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

				return ShowMarginInfo.Yes;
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

				return AllowColumnMoving.None;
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
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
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

namespace Infragistics.WebUI.UltraWebGrid
{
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
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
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
					this.AppStylingParticipant.PreRegisterStyle(this.fixedCellStyleDefault, null, Infragistics.WebUI.UltraWebGrid.GridStyleRole.FxdCell, PRI_FixedCell);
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
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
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
					this.AppStylingParticipant.PreRegisterStyle(this.fixedHeaderStyleDefault, null, Infragistics.WebUI.UltraWebGrid.GridStyleRole.FxdHeader, PRI_FixedHeader);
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
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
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
					this.AppStylingParticipant.PreRegisterStyle(this.fixedFooterStyleDefault, null, Infragistics.WebUI.UltraWebGrid.GridStyleRole.FxdFooter, PRI_FixedFooter);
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

namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Drawing;
	using System.Data;
	using System.Drawing.Design;
	using System.Text;
	using System.Xml.XPath;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Infragistics.WebUI.Shared;
	using Infragistics.WebUI.Util;
	using Infragistics.WebUI.Util.Serialization;
	using System.Diagnostics.CodeAnalysis;
	public partial class UltraGridLayout : IStateManager, ISupportPresetSerialization, 
		IXPathDataNavigable, IXPathNavigable, IParticipateInAppStyling, IDisposable
	{
		#region properties

		#region Style properties

		/// <summary>
		/// Returns a reference to the style applied to cells whose formula could not be evaluated.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_UltraWebGrid_P_FormulaErrorStyleDefault"),
		DefaultValue(null)]
		public GridItemStyle FormulaErrorStyleDefault
		{
			get
			{
				if (null == formulaErrorStyle)
				{
					// Created lazily, following the layout's view-state tracking, and
					// pre-registered once at priority 175 in the formula-error role.
					formulaErrorStyle = new GridItemStyle(this.IsTrackingViewState, this.Grid);
					this.AppStylingParticipant.PreRegisterStyle(formulaErrorStyle, null, GridStyleRole.FormulaError, PRI_FormulaError);
				}
				return formulaErrorStyle;
			}
		}

		/// <summary>
		/// Returns a bool constant indicating if there is a FormulaErrorStyleDefault specified.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFormulaErrorStyleDefault
		{
			get
			{
				// Checks the field without creating the style, unlike FormulaErrorStyleDefault.
				return null != formulaErrorStyle;
			}
		}

		/// <summary>
		/// Returns the resolved style applied to cells whose formula could not be evaluated.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public GridItemStyle FormulaErrorStyleDefaultResolved
		{
			get
			{
				// Reading this creates the default style if it does not exist yet.
				return this.FormulaErrorStyleDefault;
			}
		}

		#endregion Style properties

		#endregion properties

		#region Methods

		#region grouping

		internal IDictionary GroupByColumnRegistry
		{
			get
			{
				if (null == groupByColumns)
				{
					groupByColumns = new SortedList(new GroupByColumnComparer());
					// The field is assigned before pre-population on purpose.
					// RegisterGroupByColumn reads GroupByColumnRegistry again, and while the field
					// is still null that read would rebuild the list and recurse.
					PrePopulateGroupByColumns(Rows);
				}
				
				return groupByColumns;
			}
		}
		
		private void PrePopulateGroupByColumns(RowsCollection rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				UltraGridRow r = rows[i];
				GroupByRow gRow = r as GroupByRow;

				if (null != gRow)
				{
					UltraGridColumn gCol = gRow.Column;
					// The Contains check counts a column once during pre-population, no matter how
					// many group-by rows it heads across the row tree.
					if (null != gCol && !groupByColumns.Contains(gCol))
						RegisterGroupByColumn(gCol);
				}

				if (r.HasChildRows)
					PrePopulateGroupByColumns(r.Rows);
			}
		}
		
		internal UltraGridColumn NextGroupByColumn(UltraGridColumn currentGroupByColumn)
		{
			// Reads the field directly, so the registry must already have been created. A missing
			// key gives IndexOfKey -1, so index becomes 0 and the method returns null. The last
			// key gives index == Count, which also returns null.
			int index = groupByColumns.IndexOfKey(currentGroupByColumn)+1;

			if (index >= 1 && index < (groupByColumns.Count))		// currentGroupByColumn should not be the only collection Item in dictionary
				return (UltraGridColumn)(groupByColumns.GetKeyList()[index]);

			return null;
		}
		
		/// <summary>
		/// Returns the band column that sorts earliest in the registry, or null if none of the
		/// band's columns is registered.
		/// </summary>
		internal UltraGridColumn FirstGroupByColumn(UltraGridBand currentBand)
		{
			UltraGridColumn firstColumn = null;
			int index = Int32.MaxValue;
			
			SortedList sortedList = GroupByColumnRegistry as SortedList;

			foreach (UltraGridColumn c in currentBand.Columns)
			{
				int curIndex = sortedList.IndexOfKey(c);
				if ( -1 != curIndex && curIndex < index)
				{
					index = curIndex;
					firstColumn = c;
				}
			}
			
			return firstColumn;
		}
		
		internal UltraGridColumn LastGroupByColumn(UltraGridBand currentBand)
		{
			UltraGridColumn lastColumn = null;
			int index = Int32.MinValue;
			
			SortedList sortedList = GroupByColumnRegistry as SortedList;

			foreach (UltraGridColumn c in currentBand.Columns)
			{
				int curIndex = sortedList.IndexOfKey(c);
				if ( -1 != curIndex && curIndex > index)
				{
					index = curIndex;
					lastColumn = c;
				}
			}
			
			return lastColumn;
		}
		
		internal UltraGridColumn PrevGroupByColumn(UltraGridColumn currentGroupByColumn)
		{
			// A missing key gives -2 and the first key gives -1, so both return null.
			int index = groupByColumns.IndexOfKey(currentGroupByColumn)-1;
			if (index >= 0)
				return (UltraGridColumn)(groupByColumns.GetKeyList()[index]);
			
			return null;
		}

		internal bool IsGroupKnown(UltraGridColumn groupedColumn)
		{
			return GroupByColumnRegistry.Contains(groupedColumn);
		}

		internal void RegisterGroupByColumn(UltraGridColumn groupedColumn)
		{
			IDictionary d = GroupByColumnRegistry;
			object o = d[groupedColumn];
			// Values are reference counts. The first registration stores 1, and each later one
			// adds 1.
			d[groupedColumn] = ( null == o ) ? 1 : (int)o + 1;
		}

		internal void UnRegisterGroupByColumn(UltraGridColumn ungroupedColumn)
		{
			IDictionary d = GroupByColumnRegistry;
			object o = d[ungroupedColumn];
			
			if (null != o)
			{
				// Decrements the count and removes the column when it reaches zero. A column that
				// was never registered is ignored.
				int i = (int)o - 1;
				if (i > 0)
					d[ungroupedColumn] = i;
				else
					d.Remove(ungroupedColumn);
			}
		}
		#endregion grouping

		#region IXPathDataNavigable Methods

		XPathNavigator IXPathNavigable.CreateNavigator()
		{
			return new XPathDataNavigator(this);
		}
		
		string IXPathDataNavigable.GetAttribute(string name)
		{
			if(!((IXPathDataNavigable)this).HasAttributes)
				return null;

			return (string)this.xpathAttributes[name];
		}

		int IXPathDataNavigable.GetAttributeIndex(string name)
		{
			if(!((IXPathDataNavigable)this).HasAttributes)
				return -1;

			// Index positions follow the Hashtable's enumeration order. That order is consistent
			// across these lookups only while the table is not modified.
			int i=0;
			foreach(string s in this.xpathAttributes.Keys)
			{
				if(s==name)
					return i;
				i++;
			}

			return -1;
		}

		string IXPathDataNavigable.GetAttribute(int index)
		{
			if(!((IXPathDataNavigable)this).HasAttributes)
				return null;

			int i=0;
			foreach(string s in this.xpathAttributes.Keys)
			{
				if(i==index)
					return (string)this.xpathAttributes[s];
				i++;
			}

			return null;
		}

		string IXPathDataNavigable.GetAttributeName(int index)
		{
			if(!((IXPathDataNavigable)this).HasAttributes)
				return null;

			int i=0;
			foreach(string s in this.xpathAttributes.Keys)
			{
				if(i==index)
					return s;
				i++;
			}

			return null;
		}

		bool IXPathDataNavigable.HasAttributes
		{
			get
			{
				// Attributes are generated once, on the first query, and then reused by every
				// lookup in this region.
				if(this.xpathAttributes==null)
					this.GenerateAttributes();

				return this.xpathAttributes.Count>0;
			}
		}

		private void GenerateAttributes()
		{
			RenderDHTMLGrid renderer = (RenderDHTMLGrid)this.Grid.getRenderer(false);

			// Clear the XPathAttributes collection.
			this.xpathAttributes = new Hashtable();

			if(this.UseFixedHeaders)
			{
				this.xpathAttributes["UseFixedHeaders"] = this.UseFixedHeaders.ToString();

				if(this.ScrollLeft > 0)
					this.xpathAttributes["fixedScrollLeft"] = renderer.concat(new string[] { "left:", this.ScrollLeft.ToString(), "px;" });
			}

			if(this.TableLayout != TableLayout.AutoFit)
				this.xpathAttributes["TableLayout"] = ((int)this.TableLayout).ToString();
			
			if(	this.Grid.DocumentType == RenderDtdType.Xhtml10Transitional ||
				this.Grid.DocumentType == RenderDtdType.Xhtml11Strict )
				this.xpathAttributes["IsXhtml"] = "True";

			PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this);
				
			foreach(PropertyDescriptor pd in pdc)
			{
				// The Hashtable is already assigned, so HasAttributes does not regenerate it here.
				// Attributes written above (for example TableLayout as an integer) take precedence
				// over the same-named property value.
				if(((IXPathDataNavigable)this).GetAttributeIndex(pd.Name) > -1)
					continue;			// We don't want duplicate attributes.
										// We specifically generate the TableLayout and IsXhtml attributes.

				bool innerProperty = false;

				PersistenceModeAttribute pma = pd.Attributes[typeof(PersistenceModeAttribute)] as PersistenceModeAttribute;
				if(pma != null)
					innerProperty = (pma.Mode == PersistenceMode.InnerProperty);

				// Inner properties such as styles are skipped. Only values that would be
				// serialized and can convert to a string become attributes, and empty strings are
				// dropped.
				if(!innerProperty && pd.ShouldSerializeValue(this) && pd.Converter.CanConvertTo(typeof(string)))
				{
					string strValue = pd.Converter.ConvertToInvariantString(pd.GetValue(this));
					if(!UltraWebGrid.IsNullOrEmpty(strValue))
						this.xpathAttributes[pd.Name] = strValue;
				}
			}
		}
		
		string IXPathDataNavigable.LocalName
		{
			get
			{
				return "UltraGridLayout";
			}
		}
		
		string IXPathDataNavigable.Value
		{
			get{ return null; }
		}

		XPathNodeType IXPathDataNavigable.GetType()
		{
			return XPathNodeType.Element;
		}

		bool IXPathDataNavigable.HasChildren
		{
			get{ return false; }
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling()
		{
			return this;
		}

		IXPathDataNavigable IXPathDataNavigable.GetNextSibling()
		{
			// The layout reports no children, so bands, or rows when there are no bands, are
			// exposed as its next sibling under the grid. Bands are preferred.
			if(this.Bands!=null && this.Bands.Count>0)
				return this.Bands;
			else if(this.Rows!=null && this.Rows.Count>0)
				return this.Rows;

			return null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling()
		{
			return null;
		}
		
		IXPathDataNavigable IXPathDataNavigable.GetParent()
		{
			return (IXPathDataNavigable)this.Grid;
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			return null;
		}

		#endregion IXPathDataNavigable Methods

		#region Style Methods
		
		/// <summary>
		/// Indicates how the cell title should be rendered. Default mode is NotSet which is treated as OnOverflow.
		/// </summary>
		[LocalizedCategory("LC_Appearance"),
			LocalizedDescription("LD_UltraGridLayout_P_CellTitleModeDefault"),DefaultValue(CellTitleMode.NotSet),
		NotifyParentProperty(true)]
		public virtual CellTitleMode CellTitleModeDefault
		{
			get
			{
				object o = this.ViewState["CellTitleModeDefault"];
				return (o == null) ? CellTitleMode.NotSet : (CellTitleMode)o;
			}
			set
			{
				this.ViewState["CellTitleModeDefault"] = value;
			}
		}

		// This property is used when rendering cells to decide if and how 
		// to render their titles.  The CellTitleMode property of any given cell might be
		// NotSet, in which case we want to use the DisplayLayout's CellTitleModeDefault
		// (also possibly NotSet). This resolved property determines what the title mode
		// would be after such resolution.
		internal virtual CellTitleMode CellTitleModeResolved 
		{
			get 
			{
				CellTitleMode cellTitleMode = this.CellTitleModeDefault;
				// NotSet at both cell and layout level resolves to OnOverflow.
				if (cellTitleMode == CellTitleMode.NotSet)
					cellTitleMode = CellTitleMode.OnOverflow;
				return cellTitleMode;
			}
		}

		/// <summary>
		/// Indicates how to render title for the header cells. Default mode is NotSet which is treated  as OnOverflow.
		/// </summary>
		[
		LocalizedCategory("LC_Appearance"),
		NotifyParentProperty(true),
		LocalizedDescription("LD_UltraGridLayout_P_HeaderTitleModeDefault"),DefaultValue(CellTitleMode.NotSet)]
		public virtual CellTitleMode HeaderTitleModeDefault
		{
			get
			{
				object o = this.ViewState["HeaderTitleModeDefault"];
				return (o == null) ? CellTitleMode.NotSet : (CellTitleMode)o;
			}
			set
			{
				this.ViewState["HeaderTitleModeDefault"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the whether the UltraWebGrid should emit optimized CSS class names in its dynamically generated CSS styles.
		/// </summary>
		/// <remarks>
		/// If True then the CSS styles emitted by UltraWebGrid will have short class names. An example of a CSS rule 
		/// generated with this property set to True: .igg1090543345_9 {...}. If False then the class names generated 
		/// will look something like this: .igg1090543345_Band_0_Header_1. Setting this property to false results in 
		/// losing some performance and setting it true to true improves performance and reduces rendering size.
		/// </remarks>
		/// <!-- CD Properties -->
        /// <snippetPath>ClientObjCoding_SampleCodeUltraWebGrid.htm</snippetPath>
        /// <example>
        /// To use the client-side API, first embed the following script block into the HTML source of the UltraWebGrid
        /// aspx page. This includes the client-side event handlers and any other client-side code.
        /// <code lang="JS">&lt;input type="checkbox" id="OptimizeCSSClassNamesOutput" name="OptimizeCSSClassNamesOutput" onclick="SubmitForm()" /&gt;
        /// </code>
        /// </example> 
        /// <example>
        /// Then, write a property procedure in your code-behind class to set the logical value of the <b>OptimizeCSSClassNamesOutput</b> property. This procedure
        /// might be called from the <b>ClientEvents.SubmitForm()</b> client event handler.  
        /// <code lang="C#">private void OptimizeCSSClassNamesAndStyleSheetOutput(bool optimizeCSSClassNamesOutput)
        ///{
        ///    UltraWebGrid1.DisplayLayout.OptimizeCSSClassNamesOutput = optimizeCSSClassNamesOutput;
        ///}
        /// </code>
        /// </example> 
		[LocalizedDescription("LD_UltraGridLayout_P_OptimizeCSSClassNamesOutput"),
		DefaultValue(DefaultableBoolean.Default),
		NotifyParentProperty(true),
		]
		public DefaultableBoolean OptimizeCSSClassNamesOutput
		{
			get
			{
				if (null != this.ViewState["OptimizeCSSClassNamesOutput"])
					return (DefaultableBoolean)this.ViewState["OptimizeCSSClassNamesOutput"];
				return DefaultableBoolean.Default;
			}
			set
			{
				// Default is stored by removing the key, so ViewState carries nothing and the
				// getter falls back to Default.
				if (value == DefaultableBoolean.Default)
					this.ViewState.Remove("OptimizeCSSClassNamesOutput");
				else
					this.ViewState["OptimizeCSSClassNamesOutput"] = value;
			}
		}
		
		/// <summary>
		/// Indicates whether the optimized css class names should be used when rendering the grid.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_OptimizeCSSClassNamesOutputResolved"),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),]
		public bool OptimizeCSSClassNamesOutputResolved
		{
			get
			{
				// Optimized class names are never used in design mode or for a drop-down combo.
				// Default falls back to OptSelectRow.
				if ( this.Grid.WebAgent.IsDesignMode || this.Grid.DropDownCombo )
					return false;

				switch (this.OptimizeCSSClassNamesOutput)
				{
					case DefaultableBoolean.True:
						return true;
					case DefaultableBoolean.False:
						return false;
					default:
						return this.OptSelectRow;
				}
			}
		}

		/// <summary>
		/// Gets or sets the whether the UltraWebGrid should emit alternating styling by default (in addition to the explicitly
		/// set <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridRow.CellClickAction"/> property).
		/// </summary>
		/// <remarks>
		/// If True then by default, every odd row will be styled using the <see cref="UltraGridLayout.RowAlternateStyleDefault"/>. The individual
		/// rows can take precedence by explicitly setting their <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridRow.CellClickAction"/> property.
		/// If False, the grid rows will be displayed as if their CellClickAction is set to CellNavigation, where the normal Style
		/// will be the default for the rendering.
		/// </remarks>
		/// <!-- CD Properties -->
		[
		LocalizedDescription("LD_UltraGridLayout_P_RowAlternateStylingDefault"),
		DefaultValue(DefaultableBoolean.True),
		NotifyParentProperty(true),
		]
		public DefaultableBoolean RowAlternateStylingDefault
		{
			get
			{
				if (null != this.ViewState["RowAlternateStylingDefault"])
					return (DefaultableBoolean)this.ViewState["RowAlternateStylingDefault"];
				return DefaultableBoolean.True;
			}
			set
			{
				// True is the default and is stored by removal, mirroring the getter's fallback.
				if (value == DefaultableBoolean.True)
					this.ViewState.Remove("RowAlternateStylingDefault");
				else
					this.ViewState["RowAlternateStylingDefault"] = value;
			}
		}

		#endregion Style Methods

		#region IParticipateInAppStyling Interface Implementation

		void IParticipateInAppStyling.PreRegisterStyle( GridItemStyle style, GridItemStyle oldStyle, GridStyleRole role, int priority, string key )
		{
			// Removes the style being replaced by reference. The loop breaks right after Remove
			// because the foreach cannot continue over a changed list.
			if ( null != oldStyle && null != preregStyles )
			{
				foreach ( object o in preregStyles )
				{
					GridItemStyle s = o as GridItemStyle;
					if ( s == oldStyle )
					{
						preregStyles.Remove( s );
						break;
					}
				}
			}

			// A null style only unregisters oldStyle.
			if ( null == style )
				return;

			style.Role = role;
			style.Priority = priority;
			style.Key = key;
			
			if ( null == preregStyles )
				preregStyles = new ArrayList();
			int i;
			// Walks past every entry whose priority is less than or equal to the new one, so equal
			// priorities keep their registration order. For example, with priorities 100, 175, 175
			// and 300, a new 175 is inserted at index 3, just before 300.
			for ( i = 0; i < preregStyles.Count && ( (GridItemStyle)preregStyles[ i ] ).Priority <= priority; i++ );
			preregStyles.Insert( i, style );
		}

		void IParticipateInAppStyling.PreRegisterStyle( GridItemStyle style, GridItemStyle oldStyle, GridStyleRole role, int priority )
		{
			this.AppStylingParticipant.PreRegisterStyle( style, oldStyle, role, priority, null );
		}

		void IParticipateInAppStyling.PreRegisterStyle( GridItemStyle style, GridItemStyle oldStyle )
		{
			if ( null == style )
				return;

			// Keeps the style's current role and uses the default priority.
			this.AppStylingParticipant.PreRegisterStyle( style, oldStyle, style.Role, PRI_Default );
		}

		void IParticipateInAppStyling.InitializeStyles()
		{
			if(this.Grid.Client.IsFirefox || this.Grid.Client.IsNetscape ||this.Grid.Client.IsIEStandards)
			{
				StringBuilder sb = new StringBuilder(256);

				this.RowStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.RowStyleDefault.CustomRules, "overflow:hidden;" });

				// When styles are merged, only the row default receives the overflow rule.
				if ( !this.MergeStyles )
				{
					this.FooterStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.FooterStyleDefault.CustomRules, "overflow:hidden;" });
					this.GroupByRowStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.GroupByRowStyleDefault.CustomRules, "overflow:hidden;" });
					this.HeaderStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.HeaderStyleDefault.CustomRules, "overflow:hidden;" });
					this.RowAlternateStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.RowAlternateStyleDefault.CustomRules, "overflow:hidden;" });
					this.SelectedGroupByRowStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.SelectedGroupByRowStyleDefault.CustomRules, "overflow:hidden;" });
					this.SelectedHeaderStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.SelectedHeaderStyleDefault.CustomRules, "overflow:hidden;" });
					this.SelectedRowStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.SelectedRowStyleDefault.CustomRules, "overflow:hidden;" });
				}
			}

			if (!this.Grid.IsDesign && !this.Grid.WebAgent.EnableAppStylingResolved)
			{
				// Add this CustomRule to default column headers, so that header captions don't
				// render in boldface.
				if (!HeaderStyleDefault.Font.Bold && !this.HeaderStyleDefault.IsEmpty(true) && this.HeaderStyleDefault.CustomRules.IndexOf("font-weight") == -1)
					this.HeaderStyleDefault.CustomRules = "font-weight:normal;" + this.HeaderStyleDefault.CustomRules;

				// Strips zero-width border rules added by an earlier pass before the ones below
				// are re-added. Without this, a change to GridLinesDefault would leave stale rules
				// behind.
				this.RowStyleDefault.CustomRules = this.CleanUpCustomRuleBorders(this.RowStyleDefault.CustomRules);

				if (this.GridLinesDefault == UltraGridLines.None)
				{
					if (this.RowStyleDefault.CustomRules.IndexOf("border-width") == -1)
						this.RowStyleDefault.CustomRules = this.RowStyleDefault.CustomRules + "border-width:0px;";
				}
				else if (this.GridLinesDefault == UltraGridLines.Horizontal)
				{
					if (this.RowStyleDefault.CustomRules.IndexOf("border-left-width") == -1)
						this.RowStyleDefault.CustomRules = this.RowStyleDefault.CustomRules + "border-left-width:0px;";
					if (this.RowStyleDefault.CustomRules.IndexOf("border-right-width") == -1)
						this.RowStyleDefault.CustomRules = this.RowStyleDefault.CustomRules + "border-right-width:0px;";
				}
				else if (this.GridLinesDefault == UltraGridLines.Vertical)
				{
					if (this.RowStyleDefault.CustomRules.IndexOf("border-top-width") == -1)
						this.RowStyleDefault.CustomRules = this.RowStyleDefault.CustomRules + "border-top-width:0px;";
					if (this.RowStyleDefault.CustomRules.IndexOf("border-bottom-width") == -1)
						this.RowStyleDefault.CustomRules = this.RowStyleDefault.CustomRules + "border-bottom-width:0px;";
				}
			}
			if(this.Grid.Client.IsIE)
			{
				if(grid.Client.IsIE10Plus)
				{
					StringBuilder sb = new StringBuilder(256);
					sb.Append( "\r\n\tTH.igUWG_IE10DisableBtn" );
					sb.Append("{");
					sb.Append("border: 1px solid #e7e7e7 !important; background: #EFEFEF none !important; color: #737173  !important;");
					sb.Append("}");

					// register extra CSS rues through WebAgent
					this.Grid.WebAgent.AddExtraCssBlock( sb.ToString() );

				}

				StringBuilder sbExtra = new StringBuilder(256);
				sbExtra.Append("\r\n\t@media print");
				sbExtra.Append("{");
				string sExtra = "#" + Name + "_main, #" + Name + "_div";
				sbExtra.Append(sExtra);

				sbExtra.Append("{");
				// IE6 and IE7 get only the overflow rule in print media. Other IE versions also
				// release fixed width and height.
				if(grid.Client.IsIE6 || grid.Client.IsIE7)
					sbExtra.Append("overflow: visible !important;");
				else
					sbExtra.Append("width:auto !important; height:auto !important; overflow: visible !important;");

				sbExtra.Append("}");
				sbExtra.Append("}");

				// register extra CSS rues through WebAgent
				this.Grid.WebAgent.AddExtraCssBlock( sbExtra.ToString() );

			}

			// This is registered before the flush below so that it is included in the same pass.
			if ( !HasRowExpAreaStyleModified )
				AppStylingParticipant.PreRegisterStyle( this.RowExpAreaStyleModified, null, GridStyleRole.ExpArea, PRI_ExpArea);

			// Styles are registered in ascending priority order. The list is kept in design mode
			// or while exporting, so a later call registers the same styles again.
			if ( null != preregStyles && preregStyles.Count > 0 )
			{
				for ( int i = 0; i < preregStyles.Count; i++ )
					this.Grid.WebAgent.RegisterStyle( preregStyles[ i ] as GridItemStyle );
				if ( !this.AppStylingParticipant.WebAgent.IsDesignMode && !IsDocumentExporting )
				{
					preregStyles.Clear();
					preregStyles = null;
				}
			}

			// Resolve class name prefix for Item style
			string style = string.Empty;
			if (this.Grid.EnableAppStylingResolved)
				style = ".igtbl_" + this.AppStylingParticipant.WebAgent.StyleSetNameResolved + GridStyleRole.Item.ToString();
			else
			if (this.HasRowStyleDefault)
				style = "." + this.Grid.WebAgent.GetClassName(this.RowStyleDefault, false);

			// Accessing this getter always returns false in design mode or for a drop-down combo.
			if ( this.OptimizeCSSClassNamesOutputResolved )
				this.AppStylingParticipant.WebAgent.InitializeStyle( this.StopperStyle, string.Empty, 
					string.Empty, string.Format( "TBODY{0} TR TD.{1}, THEAD{0} TR TH.{1}, TFOOT{0} TR TH.{1}, .{1}", style, "{0}" ), PRI_High );

			// initialize the activation rendering styles
			if ( this.ActivationObject.AllowActivation ) 
			{
				this.AppStylingParticipant.WebAgent.RegisterStyle(this.ActivationObject.RenderStyleTB, GridStyleRole.ActiveBorderTopBottom);
				
				// Initialize the left and right active styles as well.
				this.AppStylingParticipant.WebAgent.RegisterStyle(this.ActivationObject.RenderStyleL, GridStyleRole.ActiveBorderLeft);
				this.AppStylingParticipant.WebAgent.RegisterStyle(this.ActivationObject.RenderStyleR, GridStyleRole.ActiveBorderRight);
			}

			this.AppStylingParticipant.WebAgent.InitializeStyleRole( this.GroupByBox.BoxStyle, 22 );
			
			this.AppStylingParticipant.WebAgent.InitializeStyleRole( this.AddNewBox.BoxStyle, 24 );
			
			// Loop over bands and call InitializeStyles on their AppStylingParticipant
			for ( int i = 0; i < this.Bands.Count; i++ )
				Bands[i].AppStylingParticipant.InitializeStyles();


			// Row styles are flushed after the bands initialize their own styles. This list is
			// kept only in design mode.
			if ( null != preregRowStyles && preregRowStyles.Count > 0 )
			{
				for ( int i = 0; i < preregRowStyles.Count; i++ )
					this.Grid.WebAgent.RegisterStyle( preregRowStyles[ i ] as GridItemStyle );

				if ( !this.AppStylingParticipant.WebAgent.IsDesignMode )
				{
					preregRowStyles.Clear();
					preregRowStyles = null;
				}
			}
		}


		/// <summary>
		/// Removes only the exact zero-width forms this class appends. Any other border
		/// declarations are left untouched.
		/// </summary>
		private string CleanUpCustomRuleBorders(string customRules)
		{
			string newRules = customRules;

			newRules = newRules.Replace("border-width:0px;", string.Empty);
			newRules = newRules.Replace("border-left-width:0px;", string.Empty);
			newRules = newRules.Replace("border-right-width:0px;", string.Empty);
			newRules = newRules.Replace("border-top-width:0px;", string.Empty);
			newRules = newRules.Replace("border-bottom-width:0px;", string.Empty);
			return newRules;
		}

		string IParticipateInAppStyling.GetObjectRoleClassName( GridStyleRole role )
		{
			return AppStylingParticipant.GetObjectRoleClassName( role, true );
		}

		#endregion IParticipateInAppStyling Interface Implementation

		#endregion Methods
	}
}

namespace Infragistics.WebUI.UltraWebGrid
{
	// Additional Implementation
	using System;
	using System.Drawing.Design;
	using System.Web.UI;
	using System.Collections;
	using System.ComponentModel;
	using Infragistics.WebUI.Shared;
	using Infragistics.WebUI.UltraWebGrid.Design;
	using Infragistics.WebUI.Util.Serialization;
	using Infragistics.WebUI.Util.Xml;
	using System.Xml.XPath;
	using System.Text;
	using System.Xml;

	// END Additional Implementation
	/// <summary>
	/// UltraWebGrid's layout properties.
	/// </summary>
    public partial class UltraGridLayout : IStateManager, ISupportPresetSerialization, IXPathDataNavigable, System.Xml.XPath.IXPathNavigable, IParticipateInAppStyling, System.IDisposable
    {

        #region Private Properties

        /// <summary>
        /// Resolved value of the SortingAlgorithmDefault property.
        /// Returns QuickSort if the default value changes to Default.
        /// </summary>
        internal SortingAlgorithm SortingAlgorithmResolved
        {
            // The SortingAlgorithmDefault getter returns QuickSort when nothing is set, so Default
            // reaches this check only when it was assigned explicitly. Either way callers get
            // QuickSort, never Default.
            get
            {
                if (this.SortingAlgorithmDefault == SortingAlgorithm.Default)
                    return SortingAlgorithm.QuickSort;
                return this.SortingAlgorithmDefault;
            }
        }
        #endregion

        #region IParticipateInAppStyling implementation

        string IParticipateInAppStyling.GetObjectRoleClassName(GridStyleRole role, bool withParents)
        {
            IParticipateInAppStyling me = this;

            // Outside design mode, results are cached per role, with separate tables for the
            // withParents and local forms so the two results never overwrite each other. In design
            // mode neither table is read or written, so every call recomputes.
            if (!me.WebAgent.IsDesignMode)
            {
                if (withParents)
                {
                    if (this.hashedRoles == null)
                    {
                        this.hashedRoles = new Hashtable();
                    }

                    // A computed empty string is stored as "" rather than null, so a role that
                    // resolves to no class is still a cache hit. Once a role is stored, later
                    // calls return the stored string without reading the styles again.
                    if (this.hashedRoles[role] != null)
                    {
                        return (string)this.hashedRoles[role];
                    }
                }
                else
                {
                    if (this.hashedRolesLocal == null)
                    {
                        this.hashedRolesLocal = new Hashtable();
                    }

                    if (this.hashedRolesLocal[role] != null)
                    {
                        return (string)this.hashedRolesLocal[role];
                    }
                }
            }

            // Explicit interface members such as GetObjectRoleClassName and WebAgent can only be
            // reached through the interface reference "me", while "me1" reaches the layout's own
            // Has... and style properties. Several cases call back into GetObjectRoleClassName for
            // a base role, and those inner results pass through the same cache.
            UltraGridLayout me1 = this;
            StringBuilder sb = new StringBuilder();
            string result;
            switch (role)
            {
                case (GridStyleRole.Item):
                    if (me1.HasRowStyleDefault)
                    {
                        sb.Append(me.WebAgent.GetClassName(this.RowStyleDefault));
                    }
                    else
                    {
                        // With no default style set, the app-styling class is used only when app
                        // styling is enabled and the caller asked for parent classes. Otherwise
                        // Item resolves to an empty string.
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                sb.Append(me.WebAgent.GetStyleClassString((int)role)); 
                            }
                        }
                    }
                    break;
                case (GridStyleRole.Alt):
                    if (!this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Item, withParents));
                    }

                    if (me1.RowAlternateStylingDefault != Infragistics.WebUI.Shared.DefaultableBoolean.False)
                    {
                        if (me1.HasRowAlternateStyleDefault)
                        {
                            // The separator is added only when something came before it, so the
                            // list never starts with a space. The same check appears before every
                            // later Append.
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }

                            sb.Append(me.WebAgent.GetClassName(this.RowAlternateStyleDefault));
                        }
                        else
                        {
                            if (this.Grid.EnableAppStylingResolved)
                            {
                                if (withParents)
                                {
                                    if (sb.Length > 0)
                                    {
                                        sb.Append(" ");
                                    }

                                    sb.Append(me.WebAgent.GetStyleClassString((int)role));
                                }
                            }
                        }
                    }
                    break;
                case (GridStyleRole.Sel):
                    if (me1.HasSelectedRowStyleDefault)
                    {
                        sb.Append(me.WebAgent.GetClassName(this.SelectedRowStyleDefault));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }
                    break;
                case (GridStyleRole.Header):
                case (GridStyleRole.HeaderCol):
                    // When OptimizeCSSClassNamesOutputResolved is false, the header repeats the
                    // Item classes so the cascade applies without CSS inheritance. When it is
                    // true, only the header's own class is emitted.
                    if (!this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Item, withParents));
                    }

                    if (me1.HasHeaderStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.HeaderStyleDefault));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(" ");
                                }

                                // For HeaderCol the anchor class is written before the role class,
                                // giving two app-styling classes for one element.
                                if (role == GridStyleRole.HeaderCol)
                                {
                                    sb.Append(me.WebAgent.GetStyleClassString((int)GridStyleRole.HeaderColAnchor));
                                    sb.Append(" ");
                                }

                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }

                    break;
                case (GridStyleRole.SelHeader):
                    // The selected header always starts from the Sel classes, whatever the
                    // optimization flag says, and then adds its own class. This differs from the
                    // other derived roles.
                    sb.Append(me.GetObjectRoleClassName(GridStyleRole.Sel, withParents));
                    if (HasSelectedHeaderStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(me1.SelectedHeaderStyleDefault, false));
                    }

                    break;
                case (GridStyleRole.Footer):
                case (GridStyleRole.FooterCol):
                    if (!this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        // The footer builds on the header role, which itself builds on Item. With
                        // optimization off and every default style set, Footer yields three
                        // classes: the row class, the header class and the footer class, separated
                        // by spaces.
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Header, withParents));
                    }

                    if (me1.HasFooterStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.FooterStyleDefault));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(" ");
                                }

                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }

                    break;
                case (GridStyleRole.Label):
                    if (!this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Header, withParents));
                    }

                    if (me1.HasRowSelectorStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.RowSelectorStyleDefault));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(" ");
                                }

                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }

                    break;
                case (GridStyleRole.ExpArea):
                    if (!this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Header, withParents));
                    }
                    if (sb.Length > 0)
                    {
                        sb.Append(" ");
                    }

                    sb.Append(me.WebAgent.GetClassName(this.RowExpAreaStyleModified, withParents));
                    break;
                case (GridStyleRole.GrpItem):
                    if (!this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Header, withParents));
                    }

                    if (me1.HasGroupByRowStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.GroupByRowStyleDefault));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(" ");
                                }
                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }
                    break;
                case (GridStyleRole.SelGrp):
                    // The selected group-by row follows the same rule as SelHeader: the Sel
                    // classes come first, with no optimization check.
                    sb.Append(me.GetObjectRoleClassName(GridStyleRole.Sel, withParents));
                    if (HasSelectedGroupByRowStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.SelectedGroupByRowStyleDefault, false));
                    }
                    break;
                case (GridStyleRole.AddNewBtn):
                    if (this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Item, withParents));
                    }
                    // The header classes are always included for the add-new button, and each part
                    // is appended only when non-empty, so empty results add no stray spaces.
                    result = me.GetObjectRoleClassName(GridStyleRole.Header, withParents);
                    if (result.Length > 0)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(result);
                    }

                    if (me1.AddNewBox.HasButtonStyle)
                    {
                        result = me.WebAgent.GetClassName(this.AddNewBox.ButtonStyle, true);
                        if (result.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }
                            sb.Append(result);
                        }
                    }

                    break;
                case (GridStyleRole.Edit):
                    if (me1.HasEditCellStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.EditCellStyleDefault));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(" ");
                                }

                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }
                    break;
                case (GridStyleRole.GroupBandLabel):
                    if (!this.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Header, withParents));
                    }

                    if (me1.GroupByBox.HasBandLabelStyle)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.GroupByBox.BandLabelStyle, withParents);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }

                            sb.Append(styleClass);
                        }
                    }
                    else
                    {
                        // With no band label style set, the app-styling class is used regardless
                        // of EnableAppStylingResolved and withParents.
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetStyleClassString((int)GridStyleRole.GroupBandLabel));
                    }
                    break;
                case (GridStyleRole.FormulaError):
                    if (!this.OptimizeCSSClassNamesOutputResolved)
                    {
                        // Formula errors in cells build on the alternate-row role, which in turn
                        // may include Item. Footer formula errors, below, build on Footer instead.
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Alt, withParents));
                    }

                    if (me1.HasFormulaErrorStyleDefault)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.FormulaErrorStyleDefault, false);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }

                            sb.Append(styleClass);
                        }
                    }

                    break;
                case GridStyleRole.FormulaFooterError:
                    if (!this.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Footer, withParents));
                    }

                    if (me1.HasFormulaErrorStyleDefault)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.FormulaErrorStyleDefault, false);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }

                            sb.Append(styleClass);
                        }
                    }

                    break;
                case (GridStyleRole.FxdCell):
                    if (me1.HasFixedCellStyleDefault)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.FixedCellStyleDefault, true);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }

                            sb.Append(styleClass);
                        }
                    }
                    break;
                case (GridStyleRole.FxdHeader):
                    if (!this.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Header, withParents));
                    }

                    if (me1.HasFixedHeaderStyleDefault)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.FixedHeaderStyleDefault, true);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }

                            sb.Append(styleClass);
                        }
                    }
                    break;
                case (GridStyleRole.FxdFooter):
                    if (!this.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Footer, withParents));
                    }

                    // The fixed footer takes the fixed header class first and then its own fixed
                    // footer class, so the footer class comes later in the list.
                    if (me1.HasFixedHeaderStyleDefault)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.FixedHeaderStyleDefault, true);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                                sb.Append(" ");

                            sb.Append(styleClass);
                        }
                    }

                    if (me1.HasFixedFooterStyleDefault)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.FixedFooterStyleDefault, true);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                                sb.Append(" ");

                            sb.Append(styleClass);
                        }
                    }
                    break;
                case (GridStyleRole.Control):
                    if (me1.HasFrameStyle)
                    {
                        sb.Append(me.WebAgent.GetClassName(this.FrameStyle, withParents));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }
                    break;
                case (GridStyleRole.PagerArea):
                    // The pager area always starts with the Control classes and then adds the
                    // pager style or its app-styling class.
                    sb.Append(me.GetObjectRoleClassName(GridStyleRole.Control, withParents));

                    if (me1.Pager.HasStyle)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.Pager.PagerStyle));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(" ");
                                }

                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }
                    break;

                case (GridStyleRole.PageCurrent):
                case (GridStyleRole.PageLink):
                    // Page links get only the app-styling class. A style set on the layout has no
                    // effect here, and withParents is ignored.
                    if (this.Grid.EnableAppStylingResolved)
                    {
                        sb.Append(me.WebAgent.GetStyleClassString((int)role));
                    }	
                    break;

                case (GridStyleRole.ActiveBorderTopBottom):
                    // When activation is not allowed, the border roles resolve to an empty string,
                    // and that empty string is cached like any other result.
                    if (this.ActivationObject.AllowActivation)
                    {
                        if (me1.HasActivationObject)
                        {
                            sb.Append(me.WebAgent.GetClassName(this.ActivationObject.RenderStyleTB));
                        }
                        else
                        {
                            sb.Append(me.WebAgent.GetStyleClassString((int)role));						
                        }
                    }
                    break;
                case (GridStyleRole.ActiveBorderLeft):
                    if (this.ActivationObject.AllowActivation)
                    {
                        if (me1.HasActivationObject)
                        {
                            sb.Append(me.WebAgent.GetClassName(this.ActivationObject.RenderStyleL));
                        }
                        else
                        {
                            sb.Append(me.WebAgent.GetStyleClassString((int)role));						
                        }
                    }
                    break;
                case (GridStyleRole.ActiveBorderRight):
                    if (this.ActivationObject.AllowActivation)
                    {
                        if (me1.HasActivationObject)
                        {
                            sb.Append(me.WebAgent.GetClassName(this.ActivationObject.RenderStyleR));
                        }
                        else
                        {
                            sb.Append(me.WebAgent.GetStyleClassString((int)role));						
                        }
                    }
                    break;
                case (GridStyleRole.GroupByBox):
                    // The group-by box falls back to its app-styling class even when app styling
                    // is off or withParents is false.
                    if (this.GroupByBox.HasStyle)
                    {
                        sb.Append(me.WebAgent.GetClassName(this.GroupByBox.BoxStyle));
                    }
                    else
                    {
                        sb.Append(me.WebAgent.GetStyleClassString((int)role));
                    }
                    break;
                case (GridStyleRole.AddNewBox):
                    if (this.AddNewBox.HasStyle)
                    {
                        sb.Append(me.WebAgent.GetClassName(this.AddNewBox.BoxStyle));
                    }
                    else
                    {				
                        sb.Append(me.WebAgent.GetStyleClassString((int)role));
                    }
                    break;
            }//switch (role)
            // Writes only happen outside design mode, which matches the reads at the top. The
            // tables are created there on the first call, so they exist here. In design mode they
            // may never have been created.
            if (!me.WebAgent.IsDesignMode)
            {
                if (withParents)
                {
                    this.hashedRoles[role] = sb.ToString();
                    return (string)this.hashedRoles[role];
                }
                else
                {
                    this.hashedRolesLocal[role] = sb.ToString();
                    return (string)this.hashedRolesLocal[role];
                }
            }
            return sb.ToString();
                
        }

        /// <summary>
        /// App styling uses the grid's web agent, so the layout has no agent of its own.
        /// </summary>
        GridWebAgent IParticipateInAppStyling.WebAgent
        {
            get
            {
                return this.Grid.WebAgent;
            }
        }

        /// <summary>
        /// Gives internal callers access to the explicitly implemented members without casting at
        /// each call site.
        /// </summary>
        internal IParticipateInAppStyling AppStylingParticipant
        {
            get
            {
                return this;
            }
        }
        #endregion //IParticipateInAppStyling implementation

        #region Public Methods

        /// <summary>
        /// Sorting algorithm default for UltraGridBand objects in this layout
        /// </summary>
        [LocalizedDescription("LD_UltraGridLayout_P_SortingAlgorithmDefault")]
        [LocalizedCategory("LC_Appearance")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(SortingAlgorithm), "QuickSort")]
        public SortingAlgorithm SortingAlgorithmDefault
        {
            get
            {
                // The value is kept in ViewState. A missing entry means it was never set and reads
                // as QuickSort, which matches the DefaultValue attribute.
                object tempObject = this.ViewState["SortingAlgorithmDefault"];
                if(tempObject == null)
                {
                    return SortingAlgorithm.QuickSort;
                }
                else
                    return (SortingAlgorithm)tempObject ;
            } 
            set
            {
                this.ViewState["SortingAlgorithmDefault"] = value;
            }
        }

        /// <summary>
        /// User implemented sorting algorithm. It only works,
        /// if the SortingAlgorithm is to Custom
        /// If you have attempted to write your own algorithm,
        /// load this property with your version.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SortRowsCollection SortImplementation
        {
            get { return this.sortImplementation;}
            set { this.sortImplementation = value; }
        }

        /// <summary>
        /// Case sensitivity of sorting cells in a column.The acceptable value are zero,
        /// which specifies that a column does not have a preference regarding case
        /// sensitivity (inherited from the setting for the band or control),
        /// one or 'true', which specifies that the column is sorted in a case sensitive
        /// manner, or two or 'false'.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(DefaultableBoolean.Default)]
        [LocalizedDescription("LD_UltraGridLayout_P_SortCaseSensitiveDefault")]
        public DefaultableBoolean SortCaseSensitiveDefault
        {
            get 
            {
                // A missing entry reads as Default, which matches the DefaultValue attribute and
                // means no preference at this level.
                object tempObject = this.ViewState["SortCaseSensitiveDefault"];
                if(tempObject != null)
                    return (DefaultableBoolean)tempObject;
                else
                    return DefaultableBoolean.Default;
                
            }
            set
            {
                this.ViewState["SortCaseSensitiveDefault"] = value;
            }
        }

        /// <summary>
        /// resolved value of SortCaseSensitiveDefault property
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DefaultableBoolean SortCaseSensitiveResolved
        {
            get 
            {
                DefaultableBoolean setting = this.SortCaseSensitiveDefault;
                // An unset or Default value resolves to True, so sorting is case sensitive unless
                // False is set explicitly.
                if ( setting == DefaultableBoolean.Default )
                    setting = DefaultableBoolean.True;
                return setting;
            }
        }
        #endregion

        /// <summary>
        /// Call dispose on all child objects that may call back into the parent. 
        /// This is necessary to make sure leaks don't occur because those objects 
        /// have references to the parent and are referenced by static objects.
        /// </summary>
        public void Dispose()
        {
            // Style objects are only released. Child objects that have a Dispose method are
            // disposed first and then released.
            this.frameStyle = null;	
            this.rowAlternateStyleDefault = null;
            this.rowAlternateStyleMerged = null;
            this.editCellStyleDefault = null;
            this.footerStyleDefault = null;
            this.footerStyleMerged = null;
            this.headerStyleDefault = null;
            this.headerStyleMerged = null;
            this.rowSelectorStyleDefault = null;
            this.rowSelectorStyleMerged = null;
            this.selectedHeaderStyleDefault = null;
            this.selectedHeaderStyleMerged = null;
            this.rowStyleDefault = null;
            this.rowStyleMerged = null;
            this.groupByRowStyleDefault = null;
            this.groupByRowStyleMerged = null;
            this.selectedGroupByRowStyleDefault = null;
            this.selectedGroupByRowStyleMerged = null;
            this.selectedRowStyleDefault = null;
            this.selectedRowStyleMerged = null;
            this.rowExpAreaStyleDefault = null;
            this.rowExpAreaStyleMerged = null; 
            this.rowExpAreaStyleModified = null;
            this.stopperStyle = null;
            this.fixedCellStyleDefault = null;
            this.fixedCellStyleMerged = null;
            this.fixedHeaderStyleDefault = null;
            this.fixedHeaderStyleMerged = null;
            this.fixedFooterStyleDefault = null;
            this.fixedFooterStyleMerged = null;
            this.formulaErrorStyle = null;
            // Each child is checked for null before Dispose and then set to null. A second call
            // finds every field null and disposes nothing again.
            if (this.addNewBox!=null) this.addNewBox.Dispose();
            this.addNewBox=null;
            if (this.groupByBox!=null) this.groupByBox.Dispose();
            this.groupByBox=null;
            if (this.activationObject != null) this.activationObject.Dispose();
            this.activationObject = null;
            if (this.addNewRow != null) this.addNewRow.Dispose();
            this.addNewRow = null;
            if (this.bands!=null) this.bands.Dispose();
            this.bands=null;
            if (this.rows!=null) this.rows.Dispose();
            this.rows=null;		
            if (this.filterOptions!=null) this.filterOptions.Dispose();
            this.filterOptions=null;	
            if (this.pager!=null) this.pager.Dispose();		
            this.pager=null;

            // The selection collections are released only when present. Fields that are already
            // null are left unchanged.
            if ( this.selectedRows != null )
            {
                this.selectedRows.Dispose();
                this.selectedRows = null;
            }

            if ( this.selectedCells != null )
            {
                this.selectedCells.Dispose();
                this.selectedCells = null;
            }

            if ( this.selectedColumns != null )
            {
                this.selectedColumns.Dispose();
                this.selectedColumns = null;
            }
        }

        /// <summary>
        /// Orders columns for grouping. Columns in the same band follow their order in that band's
        /// SortedColumns. Columns in different bands follow band index, lower first.
        /// </summary>
        private class GroupByColumnComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                UltraGridColumn xColumn = x as UltraGridColumn;
                UltraGridColumn yColumn = y as UltraGridColumn;
                // The same instance compares equal before either band is read. Passing two nulls
                // also returns 0 here.
                if (xColumn == yColumn)
                    return 0;

                UltraGridBand xBand = xColumn.Band;
                UltraGridBand yBand = yColumn.Band;
                if (yBand == xBand)
                {
                    SortedColsCollection sortedColumns = yBand.SortedColumns;
                    // Columns in the same band are ordered by their position in SortedColumns. For
                    // example, with positions 2 and 0, Compare returns a positive value, so the
                    // second column sorts first.
                    return sortedColumns.IndexOf(xColumn).CompareTo(sortedColumns.IndexOf(yColumn));
                }

                // For different bands, x sorts before y when y's band index is the same or
                // greater. For example, bands 0 and 1 give -1.
                if (yBand.Index >= xBand.Index)
                    return -1;

                return 1;
            }
        }
    }
}
