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
		[Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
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
						this.imageUrls.TrackViewState();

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
						this.imageUrls.TrackViewState();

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
		[Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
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
		[Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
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
		[Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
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
		[Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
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
