/*
 * Implements the grid used for each row island of a WebHierarchicalDataGrid, and for its root
 * view, as a WebDataGrid that takes most settings from an IBand and from the owning main grid
 * unless they were set on the instance itself. InitHandlers wires this grid's rendering events to
 * the main grid's renderer and OnUnload unwires them, while header and footer visibility changes
 * flow from the main grid back to the islands. When column grouping is on, data binding sorts the
 * source by the grouped columns, and the DataBound handler folds runs of adjacent rows into a tree
 * of GroupedRecord objects, starting from the innermost column. Post data is handled bottom-up: a
 * grid waits until its child grids have reported through shared counters, then processes its own
 * data and notifies its parent. A load-on-demand callback names a row to expand;
 * EnsureChildControls resolves that row, PopulateRecord binds it, and CallbackRender returns the
 * new islands' HTML and scripts.
 */
using System;
using System.Xml;
using System.Text;
using System.Web.UI;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls.Interfaces;
using Infragistics.Web.UI.Framework;


#region  ContainerGrid

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Grid instance created for a parent record's row island, or as the main grid's root view.
	/// Many appearance properties first check whether a value was stored locally in RunBot and
	/// otherwise fall back to the band. Several switches, such as EnableAjax, EnableViewState and
	/// Enabled, are always read from the main grid.
	/// </summary>
	[
		ToolboxItem(false), 
		DesignTimeVisible(false),
	]
	public class ContainerGrid : WebDataGrid, 
								 IBand, IXPathDataNavigableChild, IXPathDataNavigableObject,
								 IAppStylingPriority, ICollectionObject,
								 IStateManager, IPostBackDataHandler
	{
		#region Private members

		/// <summary>
		/// Keys under which values are kept in RunBot. The ExpandableAreaCssClass and
		/// ExpansionColumnCss setters write CG0 and CG2. WIDTH and HEIGHT are only tested with
		/// HasValue in the Width and Height getters, to decide whether to copy the band's size.
		/// </summary>
		private const string EXPANDABLE_AREA_CSS = "CG0";
		private const string WIDTH = "CG1";
		private const string EXPANSION_COLUMN_CSS = "CG2";
		private const string HEIGHT = "CG3";
    
		/// <summary>
		/// Owning hierarchical grid. It is set by the internal constructor, or in
		/// OnAddedToCollection from the owner record's control. Many getters dereference it without
		/// a null check.
		/// </summary>
		WebHierarchicalDataGrid _mainGrid = null;
		/// <summary>
		/// Band settings used as defaults for properties not set on this instance; null for a grid
		/// built with the public constructor until Band is assigned.
		/// </summary>
		IBand _band = null;
		int _level = 0;
		/// <summary>
		/// Collection of row islands that holds this grid; its Owner is the ParentRow, and a null
		/// owner makes this grid report no parent row.
		/// </summary>
		ContainerGridCollection _owner = null;
		/// <summary>
		/// True for grids built with the public constructor, or restored with the "__manualLOD"
		/// view state flag. It sends DataBind through the base binding with RowIsland events
		/// instead of the DataBindingManager, and forces EnableDataViewState to true.
		/// </summary>
		bool _manualLoadOnDemand = false;
		/// <summary>
		/// Number of child ContainerGrid controls that have a parent row, recounted in
		/// LoadViewState. LoadPostData and RaisePostDataChangedEvent wait until their child
		/// counters reach this value.
		/// </summary>
		internal int _childGridsCount = 0;
		/// <summary>
		/// Client descriptors that child islands register here through
		/// RegisterRowIslandScriptDescriptors; CallbackRender writes them out.
		/// </summary>
		List<DescriptorObject> _childDescriptors = null;
		/// <summary>
		/// Indexes of expanded parent rows whose islands registered descriptors; each index is
		/// added at most once.
		/// </summary>
		List<int> _visibleChildGridRowIndecies = null;
		/// <summary>
		/// Client events object created before the main grid is initialized;
		/// CopyClientEventsToRunBot hands it to RunBot once the main grid is ready, and then clears
		/// this field.
		/// </summary>
		Infragistics.Web.UI.Framework.ClientEventsBase _clientEventsTemporary = null;

		/// <summary>
		/// True while BehaviorsInternal still has to copy behaviors from the band and the parent
		/// grid; DeleteBehaviors sets it back so the next access rebuilds them.
		/// </summary>
		private bool _initBehaviors = true;

		#region EventHandlers

		/// <summary>
		/// Delegate fields keep the exact handler instances that InitHandlers attaches, so OnUnload
		/// can detach the same ones. A null field means that subscription is not in place.
		/// </summary>
		private GridBehaviorEvents.AfterRecordXslRenderHandler _afterRecordXslRender;
		private GridBehaviorEvents.CreateCustomTemplateHandler _createCustomTemplate;
		private GridBehaviorEvents.BeforeRecordItemsXslRenderHandler _beforeRecordItemsXslRender;
		private GridBehaviorEvents.PreRenderHandler _preRender;
		private GridBehaviorEvents.CaptionXslRenderingHandler _captionXslRendering;
		private GridBehaviorEvents.RecordsXslRenderingHandler _recordsXslRendering;
		private GridHierarchicalBehaviorEvents.ShowFooterChangedHandler _showFooterChanged;
		private GridHierarchicalBehaviorEvents.ShowHeaderChangedHandler _showHeaderChanged;
		private GridBehaviorEvents.BeforeRecordXslRenderHandler _beforeRecordXslRender;
		private GridBehaviorEvents.RecordXslStyleAttributeRenderingHandler _recordXslStyleAttributeRendering;
		private GridBehaviorEvents.ImmediatelyBeforeContentRenderHandler _immediatelyBeforeContentEvent;
		private GridBehaviorEvents.AfterContentRenderHandler _afterContentEvent;
		private GridBehaviorEvents.DataBindingHandler _dataBinding;
		private GridBehaviorEvents.DataBoundHandler _dataBound;
		private GridBehaviorEvents.BeforeAuxiliaryRecordXslRenderHandler _beforeAuxiliaryRecordXslRender;
		private GridBehaviorEvents.RowUpdatedHandler _rowUpdatedHandler;
		private GridBehaviorEvents.BeforeFooterCaptionsXslRenderHandler _beforeFooterCaptionRender;
		private GridBehaviorEvents.BeforeHeaderCaptionsXslRenderHandler _beforeHeaderCaptionRender;

		#endregion //EventHandlers

		/// <summary>
		/// Tree of group rows produced by GroupRows, or null before grouping has run or before
		/// GroupedRows has been read.
		/// </summary>
		GroupedRecordCollection _groupedRows;

		/// <summary>
		/// Ensures LoadViewState is applied only once per instance, even if it is called again
		/// through IStateManager.
		/// </summary>
		bool _viewStateLoaded = false;
		/// <summary>
		/// Row count read back from the "rowsCount" view state entry. RaisePostDataChangedEvent
		/// uses it with Ajax enabled to decide whether the island is empty.
		/// </summary>
		internal int? rowCount = null;
		/// <summary>
		/// After the first SaveViewState call, later calls return null instead of saving the state
		/// again.
		/// </summary>
		bool _viewStateSaved = false;
		/// <summary>
		/// Record being expanded during a load-on-demand callback; EnsureChildControls resolves it
		/// from _expandingRowID.
		/// </summary>
		private ContainerGridRecord _expandingRow = null;
		/// <summary>
		/// An explicit row count; -1 means TotalRowCount must compute the count.
		/// </summary>
		int _totalRowCount = -1;
		/// <summary>
		/// Reentrancy guard for the non-manual DataBind path.
		/// </summary>
		private bool _isDataBinding;
		int _indent = -1;
		Dictionary<string, string> _groups = new Dictionary<string, string>();

        private bool _doesGridHaveRecordsChanged = false;
        /// <summary>
        /// Null until DoesGridHaveRecords is first read, so the first read never sets the changed
        /// flag.
        /// </summary>
        bool? _doesGridHaveRecords = null;
		XPathGrid _gridXml = null;
		XPathNavigableText node = null;
		private bool _addedGroupedRowsNode = false;
        private IXPathDataNavigableChild _xmlGroupedRows = null;

		/// <summary>
		/// Counter of child grids that have finished LoadPostData, plus the arguments stored while
		/// this grid waits for them.
		/// </summary>
		internal int loadPostDataChildCounter = 0;
		internal string postDataKeyInternal = null;
		internal NameValueCollection postCollectionInternal = null;
		/// <summary>
		/// Set once this grid has run its own post data changed handling; GroupRows and
		/// EnsureChildControls check it before raising events or populating records.
		/// </summary>
		bool _isPostDataChangedProccessed = false;

		/// <summary>
		/// Counter of child grids that have finished RaisePostDataChangedEvent, compared with
		/// _childGridsCount.
		/// </summary>
		internal int raisePostDataChangedEventChildCounter = 0;
		private bool _forceEmptyRowIslandDisplay = false;

		/// <summary>
		/// ID of the row named in a "loadOnDemand" callback; child islands test it through
		/// IsLoadingOnDemand.
		/// </summary>
		private IDPair _expandingRowID = null;

		/// <summary>
		/// Set when PopulateRecord reports the expansion as canceled, so later EnsureChildControls
		/// calls stop trying to populate.
		/// </summary>
		private bool _lodCanceled = false;
		private bool _isRenderingForLOD = false;
		/// <summary>
		/// Reentrancy guard for EnsureChildControls; every exit path resets it.
		/// </summary>
		private bool _insideEnsureChildControls = false;
		/// <summary>
		/// Ensures the populating pass in EnsureChildControls runs only once.
		/// </summary>
		private bool _populated = false;
		/// <summary>
		/// Read by child grids through IsParentRowPopulating and IsParentProcessingPopulatingLogic
		/// while PopulateRecord is running.
		/// </summary>
		internal bool _populatingRecord = false;
		internal bool _inPopulatingLogic = false;


		#endregion // Private Members

		#region Events

		#region ActiveGroupedRowChanged
		/// <summary>
		/// Event that is fired when the active grouped row has changed in the column grouping.
		/// </summary>
		[
		GridBehavior(typeof(Activation)), 
		DisplayName("Activation.ActiveGroupedRowChanged"), 
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_E_ActiveGroupedRowChanged")]
		public event ActiveGroupedRowChangedEventHandler ActiveGroupedRowChanged
		{
			// Handlers are stored in the shared GridEvents list, keyed by the static object below,
			// rather than in a field.
			add { GridEvents.AddHandler(EventActiveGroupedRowChangedID, value); }
			remove { GridEvents.RemoveHandler(EventActiveGroupedRowChangedID, value); }
		}
		internal static readonly object EventActiveGroupedRowChangedID = new object();
		#endregion //ActiveGroupedRowChanged

		#endregion //Events

		#region Constructor

		public ContainerGrid()
		{
			// A grid built without a main grid or band is treated as manually loaded on demand.
			this._manualLoadOnDemand = true;
		}

		/// <summary>
		/// Used for row islands: the owner collection supplies ParentRow, and the band supplies the
		/// default settings.
		/// </summary>
		protected internal ContainerGrid(WebHierarchicalDataGrid mainGrid, ContainerGridCollection owner, IBand band) : base()
		{
			this._owner = owner;
			this._mainGrid = mainGrid;
			this.Band = band;			
		}

		#endregion //constructor

		#region Properties

		#region Public

		public WebHierarchicalDataGrid MainGrid
		{
			get
			{
				return this._mainGrid;
			}
		}

		public ContainerGridRecord ParentRow
		{
			get
			{
				// The parent record is the owner of the island collection; a grid outside any
				// collection has none.
				if (this._owner != null)
				{
					return this._owner.Owner;
				}
				return null;
			}
		}

		[Infragistics.Web.UI.Framework.Persistence.PersistenceIgnore]
		public int Level
		{
			get
			{
				return this._level;
			}
			set
			{
				this._level = value;
			}
		}

		#region DataKeyFields

		public override string DataKeyFields
		{
			get
			{
				// Keys fall back to the band only when none were set here; an empty local string
				// counts as not set.
				if (string.IsNullOrEmpty(base.DataKeyFields) && this._band != null)
				{
					return this._band.DataKeyFields;
				}
				return base.DataKeyFields;
			}
		}

		#endregion //DataKeyFields

		#region AutoGenerateColumns

		public override bool AutoGenerateColumns
		{
			get
			{
				// When nothing is stored locally, a manually loaded grid without columns
				// auto-generates them; otherwise the band decides, and only without a band is the
				// base default used.
				if (RunBot.HasValue(AUTOGENERATECOLUMNS_PROP) == false)
				{
					if (this.IsManualLoadOnDemand == true && this.Columns.Count == 0)
					{
						return true;
					}
					if (this._band != null)
					{
						return this._band.AutoGenerateColumns;
					}
				}
				return base.AutoGenerateColumns;
			}
		}

		#endregion //AutoGenerateColumns

		#region HasDataSource

		[ Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ] 
		public override bool HasDataSource
		{
			get
			{
				// Row islands bind through the main grid, so they report the main grid's data
				// source.
				return this.MainGrid.HasDataSource;
			}
		}

		#endregion //HasDataSource

		#region IsManualLoadOnDemand

		public bool IsManualLoadOnDemand
		{
			get
			{
				return this._manualLoadOnDemand;
			}
		}

		#endregion //IsManualLoadOnDemand

		#region StyleSetName

		/// <summary>
		/// Gets/Sets the StyleSetName.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// Use this property to get or set the name of the style set element in the StyleSet 
		/// manifest that defines the styling for the grid and each of its elements.
		/// </p>
		/// <p class="note">
		/// <b>Note: </b> when this property is set to an empty string (the default), the style set manifest contents is ignored. 
		/// To enable the manifest you must set this property.  You can set it to one of the preset style set names, like 
		/// <b>Default</b>, <b>LightBlue</b>, etc., or a custom style set.
		/// </p>
		/// </remarks>
		[Infragistics.Web.UI.Framework.Persistence.PersistenceIgnore]
		public override string StyleSetName
		{
			get
			{
				// The getter writes the main grid's name into base on the first read, when this
				// grid is an island and has no name of its own. Later reads return that copy, even
				// if the main grid's value changes afterwards.
				if ((this.Band != this.MainGrid) && string.IsNullOrEmpty(base.StyleSetName))
				{
					base.StyleSetName = this.MainGrid.StyleSetName;
				}

				return base.StyleSetName;
			}
			set
			{
				base.StyleSetName = value;
			}
		}

		#endregion // StyleSetName

		#region StyleSetPath

		/// <summary>
		/// Gets/Sets the StyleSetPath property.  This is the path to the <b>.igst</b> manifest file containing
		/// the definition of the style sets.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// When specifying a style set, this property is required if the 
		/// <b>Infragistics.Style.Manifest</b> appSetting is not specified in the web.config.  When using this
		/// property it is best to specify the root relative path to the file, for example the default value
		/// would be "~/ig_res/css/ig.igst".
		/// </p>
		/// </remarks>
		[Infragistics.Web.UI.Framework.Persistence.PersistenceIgnore]
		public override string StyleSetPath
		{
			get
			{
				// Same copy-on-first-read rule as StyleSetName: an island without its own path
				// stores the main grid's path.
				if ( (this.Band != this.MainGrid) && string.IsNullOrEmpty(base.StyleSetPath))
				{
					base.StyleSetPath = this.MainGrid.StyleSetPath;
				}
				return base.StyleSetPath;
			}
			set
			{
				base.StyleSetPath = value;
			}	
		}

		#endregion // StyleSetPath

		#region OptimizeCollectionsState

		[Browsable(false)]
		public override bool OptimizeCollectionsState
		{
			get
			{
				// Collection state optimization is decided once for the whole hierarchy by the
				// main grid.
				return this.MainGrid.OptimizeCollectionsState;
			}
		}

		#endregion

		#region GroupIndent

		internal int GroupIndent
		{
			get { return this._indent; }
		}


		#endregion // GroupIndent


		#region Band

        [Infragistics.Web.UI.Framework.Persistence.PersistenceIgnore]
		public IBand Band
		{
			get
			{
				return this._band;
			}
			set
			{
				this._band = value;
			}
		}

		internal bool HasBand
		{
			get { return (this._band != null); }
		}

		#endregion //Band


		#endregion //Public

		#region Internal

		#region ChildGridsCount

		/// <summary>
		/// Counts direct child controls that are ContainerGrids with a parent row. Grids without a
		/// parent row, such as a root view, are not counted.
		/// </summary>
		private void DetermineChildGridsCount()
		{
			this._childGridsCount = 0;
			foreach (System.Web.UI.Control control in this.Controls)
			{
				if (control != null && control is ContainerGrid && ((ContainerGrid)control).ParentRow != null)
				{
					this._childGridsCount++;
				}
			}
		}

		/// <summary>
		/// Same test as DetermineChildGridsCount, but it stops at the first match and leaves the
		/// stored count unchanged.
		/// </summary>
		internal bool HasChildGrids()
		{
			foreach (System.Web.UI.Control control in this.Controls)
			{
				if (control != null && control is ContainerGrid && ((ContainerGrid)control).ParentRow != null)
				{
					return true;
				}
			}

			return false;
		}

		#endregion //ChildGridsCount

		#region ChildDescriptors

		internal List<DescriptorObject> ChildDescriptors
		{
			get 
			{
				// Created on first access so grids without child islands allocate nothing.
				if (this._childDescriptors == null)
					this._childDescriptors = new List<DescriptorObject>();
				return this._childDescriptors;
			}
		}

		#endregion //ChildDescriptors

		#region VisibleChildGridRowIndecies

		internal List<int> VisibleChildGridRowIndecies
		{
			get
			{
				if (this._visibleChildGridRowIndecies == null)
					this._visibleChildGridRowIndecies = new List<int>();
				return this._visibleChildGridRowIndecies;
			}
		}

		#endregion //VisibleChildGridRowIndecies

		#endregion //Internal

		#region Protected

		#region FinishInitializing

		/// <summary>
		/// Outside design mode, the renderer handlers are attached before the base finishes
		/// initializing.
		/// </summary>
		protected override void FinishInitializing()
		{
			if (!this.DesignMode)
			{
				this.InitHandlers();
			}
			base.FinishInitializing();
		}

		#endregion //FinishInitializing

		#region OnLoad

		protected override void OnLoad(EventArgs e)
		{
			// Handlers are attached again here if none are present, for example in design mode,
			// where FinishInitializing skipped them. Captions are ensured after the handlers, so
			// the header and footer reflect the current settings.
			base.OnLoad(e);

			if (!this.HandlersInitialized())
			{
				this.InitHandlers();
			}

            this.EnsureFooterCaptions();
            this.EnsureHeaderCaptions();
		}

		#endregion //OnLoad

		#region GenerateHiddenCSSClasses

		/// <summary>
		/// Registers each field's hidden-state rule in the shared CssRegistry and stores the
		/// returned class name on the field. Fields whose HiddenInternal is False keep whatever
		/// class they already had.
		/// </summary>
		protected internal override void GenerateHiddenCssClasses()
		{
			foreach(ControlDataField field in this.Fields)
			{
                // Don't regenerate the CSS for fields if it has already been generated for the root grid
                // (during a full postback or when switching to full postback).  This will avoid generating
                // the same CSS multiple times and also avoid a client-side exception when calling an asynchronous
                // postback because the first asynchronous request will be rendered before the full postback request,
                // which means that the CSS class names will not match if re-generated.
                if (!Infragistics.Web.UI.Framework.AppSettings.IsAjaxPostBack || 
                    this.RunBot.IsCallback || 
                    this.MainGrid.RunBot.IsCallback ||
                    this.IsLoadingOnDemand || 
                    string.IsNullOrEmpty( field.HiddenCssClass ))
                {
                    if (field.HiddenInternal != DefaultableBoolean.False)
                    {
                        // Only DefaultableBoolean.True renders out the "display:none" for the CSS class.
                        field.HiddenCssClass = this.RunBot.StyleBot.AppStylingManager.CssRegistry.Add(string.Format("{0}", (field.HiddenInternal == DefaultableBoolean.True ? "display:none;" : string.Empty)), null /* group */, true /* suppressesLink */);
                    }
                }
			}
		}

		#endregion // GenerateHiddenCSSClasses

		#region HandlersInitialized

		/// <summary>
		/// _afterRecordXslRender serves as the marker because InitHandlers creates it whenever it
		/// is null, with no other condition.
		/// </summary>
		private bool HandlersInitialized()
		{
			return (this._afterRecordXslRender != null);
		}

		#endregion //HandlersInitialized

		#region InitHandlers

		/// <summary>
		/// Most subscriptions forward this grid's behavior events to the main grid's Renderer, so
		/// all islands render through one renderer. The header and footer changes go the other way:
		/// this grid listens to the main grid's events. Each block is guarded by its field, so
		/// repeated calls never attach a handler twice.
		/// </summary>
		protected internal virtual void InitHandlers()
		{
			#region AfterRecordXslRender


			if ( this._afterRecordXslRender == null )
			{
				this._afterRecordXslRender = new GridBehaviorEvents.AfterRecordXslRenderHandler(this.MainGrid.Renderer.BehaviorEvents_AfterRecordXslRender);
				this.BehaviorEvents.AfterRecordXslRender += this._afterRecordXslRender;
			}
			#endregion //AfterRecordXslRender

			#region CreateCustomTemplate

			if ( this._createCustomTemplate == null )
			{
				this._createCustomTemplate = new GridBehaviorEvents.CreateCustomTemplateHandler(this.MainGrid.Renderer.BehaviorEvents_CreateCustomTemplates);
				this.BehaviorEvents.CreateCustomTemplates += this._createCustomTemplate;
			}
			#endregion //CreateCustomTemplate

			#region BeforeRecordItemsXslRender

			if ( this._beforeRecordItemsXslRender == null )
			{
				this._beforeRecordItemsXslRender = new GridBehaviorEvents.BeforeRecordItemsXslRenderHandler(this.MainGrid.Renderer.BehaviorEvents_BeforeRecordItemsXslRender);
				this.BehaviorEvents.BeforeRecordItemsXslRender += this._beforeRecordItemsXslRender;
			}
			#endregion //BeforeRecordItemsXslRender

			#region PreRender

			if ( this._preRender == null )
			{
				this._preRender = new GridBehaviorEvents.PreRenderHandler(this.MainGrid.Renderer.BehaviorEvents_PreRender);
				this.BehaviorEvents.PreRender += this._preRender;
			}
			#endregion //PreRender

			#region BeforeFooterCaptionRender


			if ( this._beforeFooterCaptionRender == null )
			{
				// Header and footer caption events both go to the renderer's single caption
				// method.
				this._beforeFooterCaptionRender = new GridBehaviorEvents.BeforeFooterCaptionsXslRenderHandler(this.MainGrid.Renderer.BehaviorEvents_CaptionXslRendering);
				this.BehaviorEvents.BeforeFooterCaptionsXslRender += this._beforeFooterCaptionRender;
			}
			#endregion //BeforeFooterCaptionRender

			#region BeforeHeaderCaptionRender


			if ( this._beforeHeaderCaptionRender == null )
			{
				this._beforeHeaderCaptionRender = new GridBehaviorEvents.BeforeHeaderCaptionsXslRenderHandler(this.MainGrid.Renderer.BehaviorEvents_CaptionXslRendering);
				this.BehaviorEvents.BeforeHeaderCaptionsXslRender += this._beforeHeaderCaptionRender;
			}
			#endregion //BeforeHeaderCaptionRender

			#region RecordsXslRendering

			if ( this._recordsXslRendering == null )
			{
				this._recordsXslRendering = new GridBehaviorEvents.RecordsXslRenderingHandler(this.MainGrid.Renderer.BehaviorEvents_RecordsXslRendering);
				this.BehaviorEvents.RecordsXslRendering += this._recordsXslRendering;
			}
			#endregion //RecordsXslRendering


			#region ShowFooterChanged

			// Here this grid subscribes to the main grid's events, so OnUnload must detach from
			// MainGrid.BehaviorEvents and not from its own.
			if ( this._showFooterChanged == null )
			{
				this._showFooterChanged = new GridHierarchicalBehaviorEvents.ShowFooterChangedHandler(this.BehaviorEvents_ShowFooterChanged);
				this.MainGrid.BehaviorEvents.ShowFooterChanged += this._showFooterChanged;
			}
			#endregion //ShowFooterChanged

			#region ShowHeaderChanged

			if ( this._showHeaderChanged == null )
			{
				this._showHeaderChanged = new GridHierarchicalBehaviorEvents.ShowHeaderChangedHandler(this.BehaviorEvents_ShowHeaderChanged);
				this.MainGrid.BehaviorEvents.ShowHeaderChanged += this._showHeaderChanged;
			}
			#endregion //ShowHeaderChanged

			#region ImmediatelyBeforeContentRender

			// Attached only when the group area is visible at the top, and only if this is true
			// when InitHandlers runs; a later change of location does not add it.
			if ( this._immediatelyBeforeContentEvent == null 
				 && this.MainGrid.GroupingSettings.GroupAreaVisibility == GroupSectionVisibility.Visible 
				 && this.MainGrid.GroupingSettings.GroupByAreaLocation == GroupByAreaLocation.Top )
			{
				this._immediatelyBeforeContentEvent = new GridBehaviorEvents.ImmediatelyBeforeContentRenderHandler(this.MainGrid.Renderer.BehaviorEvents_ImmediatelyBeforeContentRender);
				this.BehaviorEvents.ImmediatelyBeforeContentRender += this._immediatelyBeforeContentEvent;
			}
			#endregion //ImmediatelyBeforeContentRender
			
			#region AfterContentRender

			// The bottom counterpart of the block above, attached only when the group area is
			// visible at the bottom.
			if ( this._afterContentEvent == null 
				&& this.MainGrid.GroupingSettings.GroupAreaVisibility == GroupSectionVisibility.Visible 
				&& this.MainGrid.GroupingSettings.GroupByAreaLocation == GroupByAreaLocation.Bottom )
			{
				this._afterContentEvent = new GridBehaviorEvents.AfterContentRenderHandler(this.MainGrid.Renderer.BehaviorEvents_AfterContentRender);
				this.BehaviorEvents.AfterContentRender += this._afterContentEvent;
			}
			#endregion //AfterContentRender

			#region BeforeRecordXslRender

			if ( this._beforeRecordXslRender == null )
			{
				this._beforeRecordXslRender = new GridBehaviorEvents.BeforeRecordXslRenderHandler(this.MainGrid.Renderer.BehaviorEvents_BeforeRecordXslRender);
				this.BehaviorEvents.BeforeRecordXslRender += this._beforeRecordXslRender;
			}
			#endregion //BeforeRecordXslRender

			#region RecordXslStyleAttributeRendering

			if ( this._recordXslStyleAttributeRendering == null )
			{
				this._recordXslStyleAttributeRendering = new GridBehaviorEvents.RecordXslStyleAttributeRenderingHandler(this.MainGrid.Renderer.BehaviorEvents_RecordXslStyleAttributeRendering);
				this.BehaviorEvents.RecordXslStyleAttributeRendering += this._recordXslStyleAttributeRendering;
			}
			#endregion //RecordXslStyleAttributeRendering

			#region DataBinding

			if ( this._dataBinding == null )
			{
				this._dataBinding = new GridBehaviorEvents.DataBindingHandler(this.BehaviorEvents_DataBinding);
				this.BehaviorEvents.DataBinding += this._dataBinding;
			}
			#endregion //DataBinding

			#region DataBound

			if ( this._dataBound == null )
			{
				this._dataBound = new GridBehaviorEvents.DataBoundHandler(this.BehaviorEvents_DataBound);
				this.BehaviorEvents.DataBound += this._dataBound;
			}
			#endregion //DataBound

			#region BeforeAuxiliaryRecordXslRender 


			if ( this._beforeAuxiliaryRecordXslRender == null )
			{
				this._beforeAuxiliaryRecordXslRender = new GridBehaviorEvents.BeforeAuxiliaryRecordXslRenderHandler(this.MainGrid.Renderer.BehaviorEvents_BeforeAuxiliaryRecordXslRender);
				this.BehaviorEvents.BeforeAuxiliaryRecordXslRender += this._beforeAuxiliaryRecordXslRender;
			}
			#endregion //BeforeAuxiliaryRecordXslRender

			#region RowUpdated


			if ( this._rowUpdatedHandler == null )
			{
				this._rowUpdatedHandler = new GridBehaviorEvents.RowUpdatedHandler(this.BehaviorEvents_RowUpdated);
				this.BehaviorEvents.RowUpdated += this._rowUpdatedHandler;
			}
			#endregion //RowUpdated
		}

		#endregion //InitHandlers

		#region Events

		#region BehaviorEvents_RowUpdated

		/// <summary>
		/// When rows are grouped, an edited value can move a row into another group or change the
		/// sort order. The grid therefore clears its records, rebinds, regroups through the
		/// DataBound handler and asks for a full async render. ForcedDataBound tells the caller
		/// that the rebind has already happened.
		/// </summary>
		private void BehaviorEvents_RowUpdated(object sender, RecordUpdatedEventArgs e)
		{
			if (this.Band != null &&
				this.Band.GroupingSettings.EnableColumnGroupingResolved == true &&
				this.Band.GroupingSettings.GroupedColumns.Count > 0 )
			{
                e.ForcedDataBound = true;

                this.RequireRecordsClear = true;
                this.DataBind();
                this.RequestFullAsyncRender();
			}
		}

		#endregion //BehaviorEvents_RowUpdated

		#region BehaviorEvents_DataBound

		/// <summary>
		/// After binding, the flat rows are folded into the grouped tree, unless in design mode or
		/// when grouping is disabled.
		/// </summary>
		private void BehaviorEvents_DataBound(object sender, EventArgs e)
		{
			if ( !this.RunBot.DesignMode 
				 && this.Band != null
				 && this.Band.GroupingSettings.EnableColumnGroupingResolved )
			{
				this.GroupRows();
			}
		}
		#endregion //BehaviorEvents_DataBound

		#region BehaviorEvents_DataBinding

		/// <summary>
		/// Sorting the source by the grouped columns before rows are created is what GroupRows
		/// relies on: it starts a new group whenever two adjacent rows differ. Unsorted data would
		/// split one value into several groups.
		/// </summary>
		private void BehaviorEvents_DataBinding(object sender, EventArgs e)
		{
			if ( !this.RunBot.DesignMode 
				 && this.Band != null
				 && this.Band.GroupingSettings.EnableColumnGroupingResolved )
			{
				this.GetDataView().OwnerDataSource.Sort = this.GroupingSortExpression;

				this.BehaviorEvents.OnDataSourceSortReset();
			}
		}

		#endregion //BehaviorEvents_DataBinding

		#region BehaviorEvents_ShowHeaderChanged

		protected void BehaviorEvents_ShowHeaderChanged(object sender)
		{
			this.EnsureHeaderCaptions();

		}

		#endregion // BehaviorEvents_ShowHeaderChanged

		#region BehaviorEvents_ShowFooterChanged

		protected void BehaviorEvents_ShowFooterChanged(object sender)
		{
			this.EnsureFooterCaptions();

		}

		#endregion // BehaviorEvents_ShowFooterChanged


		#endregion //Events
		#region OnUnload

		/// <summary>
		/// Detaches every handler that InitHandlers attached and nulls its field, so a later OnLoad
		/// or FinishInitializing can attach fresh ones.
		/// </summary>
		protected override void OnUnload(EventArgs e)
		{
			base.OnUnload(e);
			
			#region AfterRecordXslRender


			if ( this._afterRecordXslRender != null )
			{
				this.BehaviorEvents.AfterRecordXslRender -= this._afterRecordXslRender;
				this._afterRecordXslRender = null;

			}
			#endregion //AfterRecordXslRender

			#region CreateCustomTemplate

			if ( this._createCustomTemplate != null )
			{
				this.BehaviorEvents.CreateCustomTemplates -= this._createCustomTemplate;
				this._createCustomTemplate = null;
			}
			#endregion //CreateCustomTemplate

			#region BeforeRecordItemsXslRender

			if ( this._beforeRecordItemsXslRender != null )
			{
				this.BehaviorEvents.BeforeRecordItemsXslRender -= this._beforeRecordItemsXslRender;
				this._beforeRecordItemsXslRender = null;
			}
			#endregion //BeforeRecordItemsXslRender

			#region PreRender

			if (this._preRender != null )
			{
				this.BehaviorEvents.PreRender -= this._preRender;
				this._preRender = null;
			}
			#endregion //PreRender

			#region CaptionXslRendering

			if ( this._captionXslRendering != null )
			{
				this.BehaviorEvents.CaptionXslRendering -= this._captionXslRendering;
				this._captionXslRendering = null;
			}
			#endregion //CaptionXslRendering

            #region BeforeFooterCaptionRender


            if (this._beforeFooterCaptionRender != null)
            {
                this.BehaviorEvents.BeforeFooterCaptionsXslRender -= this._beforeFooterCaptionRender;
                this._beforeFooterCaptionRender = null;
            }
            #endregion //BeforeFooterCaptionRender

            #region BeforeHeaderCaptionRender


            if (this._beforeHeaderCaptionRender != null)
            {
                this.BehaviorEvents.BeforeHeaderCaptionsXslRender -= this._beforeHeaderCaptionRender;
                this._beforeHeaderCaptionRender = null;
            }
            #endregion //BeforeHeaderCaptionRender

			#region RecordsXslRendering

			if ( this._recordsXslRendering != null )
			{
				this.BehaviorEvents.RecordsXslRendering -= this._recordsXslRendering;
				this._recordsXslRendering = null;
			}
			#endregion //RecordsXslRendering

			#region ShowFooterChanged
			
			if ( this._showFooterChanged != null )
			{
				this.MainGrid.BehaviorEvents.ShowFooterChanged -= this._showFooterChanged;
				this._showFooterChanged = null;
			}
			#endregion //ShowFooterChanged

			#region ShowHeaderChanged
			
			if ( this._showHeaderChanged != null )
			{
				this.MainGrid.BehaviorEvents.ShowHeaderChanged -= this._showHeaderChanged;
				this._showHeaderChanged = null;
			}
			#endregion //ShowHeaderChanged

			#region ImmediatelyBeforeContentRender

			if ( this._immediatelyBeforeContentEvent != null )
			{
				this.BehaviorEvents.ImmediatelyBeforeContentRender -= this._immediatelyBeforeContentEvent;
				this._immediatelyBeforeContentEvent = null;
			}
			#endregion //ImmediatelyBeforeContentRender
			
			#region AfterContentRender

			if ( this._afterContentEvent != null )
			{
				this.BehaviorEvents.AfterContentRender -= this._afterContentEvent;
				this._afterContentEvent = null;
			}
			#endregion //AfterContentRender

			#region BeforeRecordXslRender

			if ( this._beforeRecordXslRender != null )
			{
				this.BehaviorEvents.BeforeRecordXslRender -= this._beforeRecordXslRender;
				this._beforeRecordXslRender = null;
			}
			#endregion //BeforeRecordXslRender

			#region RecordXslStyleAttributeRendering

			if ( this._recordXslStyleAttributeRendering != null )
			{
				this.BehaviorEvents.RecordXslStyleAttributeRendering -= this._recordXslStyleAttributeRendering;
				this._recordXslStyleAttributeRendering = null;
			}
			#endregion //RecordXslStyleAttributeRendering
			
			#region DataBinding

			if ( this._dataBinding != null )
			{
				this.BehaviorEvents.DataBinding -= this._dataBinding;
				this._dataBinding = null;
			}
			#endregion //DataBinding

			#region DataBound

			if ( this._dataBound != null )
			{
				this.BehaviorEvents.DataBound -= this._dataBound;
				this._dataBound = null;
			}
			#endregion //DataBound

			#region BeforeAuxiliaryRecordXslRender 

			if ( this._beforeAuxiliaryRecordXslRender != null )
			{
				this.BehaviorEvents.BeforeAuxiliaryRecordXslRender -= this._beforeAuxiliaryRecordXslRender;
				this._beforeAuxiliaryRecordXslRender = null;
			}
			#endregion //BeforeAuxiliaryRecordXslRender

			#region RowUpdated


			if ( this._rowUpdatedHandler != null )
			{
				this.BehaviorEvents.RowUpdated -= this._rowUpdatedHandler;
				this._rowUpdatedHandler = null;
			}
			#endregion //RowUpdated
		}

		#endregion // OnUnload

		#region OnInitializeRow
		/// <summary>
		/// Firing the OnInitializeRow event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void OnInitializeRow(object sender, RowEventArgs e)
		{
			// The row is first initialized by this grid's own handlers and then forwarded to the
			// main grid's InitializeRow.
			base.OnInitializeRow(sender, e);

			if (this._mainGrid != null)
			{
				this._mainGrid.OnInitializeRow(e);
			}
		}		

		#endregion // OnInitializeRow

		#region SkipInitializeRow
		protected override bool SkipInitializeRow
		{
			get
			{
				// Rows are skipped only if the base would skip them and the main grid has no
				// InitializeRow handler, because OnInitializeRow forwards each row to the main
				// grid.
				if ( this._mainGrid == null )
				{
					return base.SkipInitializeRow;
				}
				
				return base.SkipInitializeRow && !this._mainGrid.HandlesInitializeRow;
			}
		}
		#endregion // SkipInitializeRow

		#region ShouldSerializeRows

		/// <summary>
		/// Method necessary for designer serialization.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeRows()
		{
			return true;
		}

		#endregion

		#region Rows
		/// <summary>
		/// Provides access to the collection of rows in the grid.
		/// </summary>
		public ContainerGridRecordCollection Rows
		{
			get
			{
                // Rows are created by CreateRecordCollection as a ContainerGridRecordCollection,
                // so the cast normally succeeds.
                return base.Rows as ContainerGridRecordCollection;
			}
		}
		#endregion

		#region ShouldSerializeGroupedRows

		/// <summary>
		/// Method necessary for designer serialization.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeGroupedRows()
		{
			return true;
		}

		#endregion

		#region GroupedRows

		public GroupedRecordCollection GroupedRows
		{
			get
			{
				// Created on first access; if this grid already tracks view state, the new
				// collection starts tracking too, so its changes are saved.
				if (this._groupedRows == null)
				{
					this._groupedRows = new GroupedRecordCollection(this);
					if (((IStateManager)this).IsTrackingViewState)
						((IStateManager)this._groupedRows).TrackViewState();
				}

				return this._groupedRows;
			}
		}

		public bool HasGroupedRows
		{
			get
			{
				// Tells whether grouped rows exist without creating the collection.
				return this._groupedRows != null;
			}
		}
		#endregion

		#region CreateRecordCollection

		protected internal override ControlDataRecordCollection CreateRecordCollection()
		{
			return new ContainerGridRecordCollection();
		}

		#endregion

		#region CreateRecord

		protected internal override ControlDataRecord CreateRecord()
		{
			return new ContainerGridRecord(this);
		}

		#endregion

		#region EnableDataViewStateInternal

		[Infragistics.Web.UI.Framework.Persistence.PersistenceIgnore]
		protected internal override bool EnableDataViewStateInternal
		{
			get
			{
				// Returns the public EnableDataViewState, which is true for manually loaded grids
				// and otherwise comes from the main grid.
				return this.EnableDataViewState;
			}
			set
			{
				base.EnableDataViewStateInternal = value;
			}
		}
		#endregion

		#region OnItemCommand
		/// <summary>
		/// Firing the OnItemCommand event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override bool OnItemCommand(object sender, HandleCommandEventArgs e)
		{
			// The command counts as handled if either this grid or the main grid handled it.
			bool handled = base.OnItemCommand(sender, e);
			
			if (this._mainGrid != null)
			{
				handled |= this._mainGrid.OnItemCommand(e);
			}
			
			return handled;
		}
		#endregion

		#region OnHeaderCheckBoxClicked
		/// <summary>
		/// Firing the OnHeaderCheckBoxClicked event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void OnHeaderCheckBoxClicked(object sender, HeaderCheckBoxEventArgs e)
		{
			base.OnHeaderCheckBoxClicked(sender, e);
			if (this._mainGrid != null)
			{
				this._mainGrid.OnHeaderCheckBoxClicked(e);
			}
		}
		#endregion

		#region OnCustomDataBinding
		/// <summary>
		/// Firing the OnCustomDataBinding event
		/// </summary>
		protected override void OnCustomDataBinding()
		{
			// After the base step, the main grid receives the ContainerGridDataBinding event with
			// fresh arguments for this grid's data view. HandleCustomBindingCancel then acts on
			// whatever the handlers left in those arguments.
			base.OnCustomDataBinding();
			if (this._mainGrid != null)
			{
				Framework.Data.DataSourceObjectView view = this.GetDataView();
				DataBindingEventArgs ev = CreateDataBindingEventArgs(view);
				
				this._mainGrid.OnContainerGridDataBinding(this, ev);

				HandleCustomBindingCancel(view, ev);
			}
		}
		#endregion

		#region OnPreRender

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
		}

		#endregion //OnPreRender

		#endregion //Protected

		#endregion // Properties


		#region IBand Implementation

		#region DataMember

		public override string DataMember
		{
			get
			{
				// An empty local DataMember falls back to the band; the setter always writes
				// locally.
				if (string.IsNullOrEmpty(base.DataMember) && this._band != null)
				{
					return this._band.DataMember;
				}
				
				return base.DataMember;
			}
			set
			{
				base.DataMember = value;
			}
		}
		#endregion

		#region OnLoad
		void IBand.OnLoad()
		{
		}
		#endregion // OnLoad

		#region OnUnLoad
		void IBand.OnUnLoad()
		{
		}
		#endregion // OnUnLoad

		#region EnableEmptyRowIslands
		[Infragistics.Web.UI.Framework.Persistence.PersistenceIgnore]
		bool IBand.EnableEmptyRowIslands
		{
			get
			{
				// Without a band, empty row islands are reported as disabled and the setter
				// discards the value.
				if ( !this.HasBand )
				{
					return false;
				}

				return this._band.EnableEmptyRowIslands;
			}
			set
			{
				if ( this.HasBand )
				{
					this._band.EnableEmptyRowIslands = value;
				}
			}
		}
		#endregion //EnableEmptyRowIslands

		#region HasEmptyRowIslandBands

		bool IBand.HasEmptyRowIslandBands
		{
			get
			{
				if ( !this.HasBand )
				{
					return false;
				}

				return this._band.HasEmptyRowIslandBands;
			}
		}
		#endregion //HasEmptyRowIslandBands

		#region IsSelfReference

		[ 
			DefaultValue(false), 
			Infragistics.Web.UI.Framework.Persistence.PersistenceIgnore
		]
		public virtual bool IsSelfReference
		{
			get
			{
				// The band's setting wins; without a band, the grid inherits from the grid that
				// owns its parent row. The value cannot be set on an island.
				if (this._band != null)
				{
					return this._band.IsSelfReference;
				}

				return this.ParentRow != null && this.ParentRow.OwnerControl.IsSelfReference;
			}
			set
			{
				throw new NotSupportedException(SR.GetString("WHDG_CG_SetSelfRefException"));
			}
		}
		#endregion

		#region Columns

		public override Infragistics.Web.UI.GridControls.GridFieldCollection Columns
		{
			get
			{
				// The band's columns are cloned into this grid the first time Columns is read and
				// the grid has none yet. The second argument is true only on the first page
				// request, and the getter reads Page, so it needs a page when the band has
				// columns.
				if (this._band != null && this._band.Columns.Count > 0 && !this.HasColumns)
				{
					for (int i = 0; i < this._band.Columns.Count; i++)
					{
						base.Columns.Add( this._band.Columns[i].Clone() as GridField, !this.Page.IsPostBack, false);
					}
				}
				return base.Columns;
			}
		}
		#endregion

		#region AltItemCssClass
		public override string AltItemCssClass
		{
			get
			{
				// The CSS class getters in this region follow one rule: a value stored in RunBot
				// wins, otherwise the band's value, and only without a band the base default.
				if (!this.RunBot.HasValue(ALTITEMCSSCLASS_PROP) && this._band != null)
				{
					return this._band.AltItemCssClass;
				}
				return base.AltItemCssClass;
			}
		}
		#endregion
		
		#region FooterCaptionCssClass
		public override string FooterCaptionCssClass
		{
			get
			{
				if (!this.RunBot.HasValue(FOOTERCSSCLASS) && this._band != null)
				{
					return this._band.FooterCaptionCssClass;
				}
				return base.FooterCaptionCssClass;
			}
		}
		#endregion
		
		#region HeaderCaptionCssClass
		public override string HeaderCaptionCssClass
		{
			get
			{
				if (!this.RunBot.HasValue(HEADERCSSCLASS) && this._band != null)
				{
					return this._band.HeaderCaptionCssClass;
				}
				return base.HeaderCaptionCssClass;
			}
		}
		#endregion

		#region ItemCssClass
		public override string ItemCssClass
		{
			get
			{
				if (!this.RunBot.HasValue(ITEMCSSCLASS_PROP) && this._band != null)
				{
					return this._band.ItemCssClass;
				}
				return base.ItemCssClass;
			}
		}
		#endregion

		#region Height
		public override System.Web.UI.WebControls.Unit Height
		{
			get
			{
				// Copies the band's height into this grid on read, unless the band is the
				// hierarchical grid itself or a height was stored under the HEIGHT key. An empty
				// band height leaves the current value.
				if (this._band != null && !typeof(WebHierarchicalDataGrid).IsAssignableFrom(this._band.GetType()) && !this.RunBot.HasValue(HEIGHT))
				{
					if (!this._band.Height.IsEmpty)
						this.Height = this._band.Height;
				}
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}
		#endregion
		
		#region Width
		public override System.Web.UI.WebControls.Unit Width
		{
			get
			{
				#region original width
				// A non-empty band width is copied into base and returned at once, with the same
				// exceptions as Height.
				if (this._band != null && !typeof(WebHierarchicalDataGrid).IsAssignableFrom(this._band.GetType()) && !this.RunBot.HasValue(WIDTH))
				{
					Unit w = this._band.Width;
					if (!w.IsEmpty)
					{
						base.Width = this._band.Width;
						return base.Width;
					}
				}
				// An island with no width takes 100% when the main grid has a width and none of
				// its fields set a width. For example, a main grid of 800px whose island columns
				// have no widths gives the island a width of 100%.
				if (base.Width.IsEmpty && this != this.MainGrid.GridView)
				{
					if (!this.MainGrid.Width.IsEmpty && !this.IsColumnWidthSet())
					{
						
						{
							base.Width = System.Web.UI.WebControls.Unit.Percentage(100);
						}
					}
				}
				
				return base.Width;
				#endregion // original width
			}
			set
			{
				base.Width = value;
			}
		}

		#endregion

		#region IsColumnWidthSet
		/// <summary>
		/// True as soon as any field has a non-empty width; an empty field collection gives false.
		/// </summary>
		private bool IsColumnWidthSet()
		{
			foreach (GridField field in Fields)
			{
				if ( !field.Width.IsEmpty )
				{
					return true;
				}
			}

			return false;
		}

		#endregion // IsColumnWidthSet

		#region DefaultColumnWidth
		public override System.Web.UI.WebControls.Unit DefaultColumnWidth
		{
			get
			{
				if (!this.RunBot.HasValue(DEFAULTCOLUMNWIDTH_PROP) && this._band != null)
				{
					return this._band.DefaultColumnWidth;
				}
				return base.DefaultColumnWidth;
			}
		}
		#endregion
		
		#region OwnerCollection
		System.Collections.IList IBand.OwnerCollection
		{
			get
			{
				if (this._band == null)
				{
					return null;
				}
				return this._band.OwnerCollection;
			}
		}
		#endregion
		
		#region BandIndexString
		string IBand.BandIndexAddress
		{
			get
			{
				if (this._band == null)
				{
					return null;
				}
				return this._band.BandIndexAddress;
			}
		}
		#endregion
		
		#region ExpansionColumnCss
		[ DefaultValue("")]
		public string ExpansionColumnCss
		{
			get
			{
				// The band supplies the class until one is stored; the stored value defaults to an
				// empty string.
				if (!this.RunBot.HasValue(EXPANSION_COLUMN_CSS ) && this._band != null )
				{
					return this._band.ExpansionColumnCss;					
				}
				return this.RunBot.GetValue(EXPANSION_COLUMN_CSS, string.Empty);
			}
			set
			{
				this.RunBot.SetValue(EXPANSION_COLUMN_CSS, value);
			}
		}
		#endregion ExpansionColumnCss
		
		#region ExpandableAreaCssClass
		[ DefaultValue("") ]
		public string ExpandableAreaCssClass
		{
			get
			{
				if (!this.RunBot.HasValue(EXPANDABLE_AREA_CSS ) && this._band != null )
				{
					return this._band.ExpandableAreaCssClass;					
				}
				return this.RunBot.GetValue(EXPANDABLE_AREA_CSS, string.Empty);
			}
			set
			{
				this.RunBot.SetValue(EXPANDABLE_AREA_CSS, value);			
			}	
		}
		#endregion ExpandableAreaCssClass

		#region CellSpacing
		public override int CellSpacing
		{
			get
			{
				if (!this.RunBot.HasValue(CELLSPACING_PROP) && this._band != null)
				{
					return this._band.CellSpacing;
				}
				return base.CellSpacing;
			}

		}
		#endregion // CellSpacing

		#region ShowFooter
		public override bool ShowFooter
		{
			get
			{
				if (!this.RunBot.HasValue(SHOWFOOTER_PROP) && this._band != null)
				{
					return this._band.ShowFooter;
				}
				return base.ShowFooter;
			}
		}
		#endregion

		#region ShowHeader
		public override bool ShowHeader
		{
			get
			{
				if (!this.RunBot.HasValue(SHOWHEADER_PROP) && this._band != null)
				{
					return this._band.ShowHeader;
				}
				return base.ShowHeader;
			}
		}
		#endregion

		#region Bands
		[ 
			Browsable(false), 
			EditorBrowsable(EditorBrowsableState.Never), 
			Infragistics.Web.UI.Framework.Persistence.PersistenceIgnore
		]
		public BandCollection Bands
		{
			get
			{
				if (this._band == null)
				{
					return null;
				}
				return this._band.Bands;
			}
		}
		#endregion
		
		#region HasBands
		public bool HasBands
		{
			get
			{
				if (this._band == null)
				{
					return false;
				}
				return this._band.HasBands;
			}
		}
		#endregion
		
		#region Key
		[ Infragistics.Web.UI.Framework.Persistence.PersistenceIgnore ]
		public string Key
		{
			get
			{
				if (this._band == null)
				{
					return string.Empty;
				}
				return this._band.Key;
			}
			// The key always comes from the band; assignments are ignored.
			set
			{
				//can not set this, just return
			}
		}
		#endregion

		#region AutoPostBackFlags
		public override DataGridAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				// Band first, then main grid; no value is ever taken from this grid's own storage.
				if (this._band != null)
				{
					return this._band.AutoPostBackFlags;
				}
				return this.MainGrid.AutoPostBackFlags;
			}
		}
		#endregion

		#region ExpandButton
		public GridBehaviorsImageButton ExpandButton
		{
			get
			{
				if (this._band != null)
				{
					return this._band.ExpandButton;
				}
				return this.MainGrid.ExpandButton;
			}
		}
		#endregion

		#region CollapseButton
		public GridBehaviorsImageButton CollapseButton
		{
			get
			{
				if (this._band != null)
				{
					return this._band.CollapseButton;
				}
				return this.MainGrid.CollapseButton;
			}
		}
		#endregion

		#region BandHasBehaviors
		public bool BandHasBehaviors
		{
			get
			{
				return (this._band != null) && this._band.BandHasBehaviors;
			}
		}
		#endregion

		/// <summary>
		/// This explicit IBand member always returns null; the grouping code in this class reads
		/// GroupingSettings from Band and not from here.
		/// </summary>
		GroupingSettings IBand.GroupingSettings
		{
			get 
			{
				return null;
			}
		}

		#endregion //IBand Implementation

		#region Base class overrides

		#region FindTemplateById

		public override ItemTemplate FindTemplateById(string templateId)
		{
			// A template not found locally is looked up among the main grid's templates by
			// TemplateID, and the first match is returned.
			ItemTemplate result = base.FindTemplateById(templateId);

			if (result == null)
			{
				foreach (ItemTemplate item in this.MainGrid.Templates)
				{
					if (item.TemplateID == templateId)
					{
						return item;
					}
				}
			}

			return result;
		}

		#endregion //FindTemplateById
		
		#region EnableEmbeddedJavaScript
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public override bool EnableEmbeddedJavaScript
		{
			get
			{
				// The script, view state, Ajax, enabled and layout switches below are taken from
				// the main grid, so one setting applies to the whole hierarchy.
				return this.MainGrid.EnableEmbeddedJavaScript;
			}
		}
		#endregion
		
		#region EnableViewState
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public override bool EnableViewState
		{
			get
			{
				return this.MainGrid.EnableViewState;
			}
		}
		#endregion

		#region EnableAjax
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public override bool EnableAjax
		{
			get
			{
				return this.MainGrid.EnableAjax;
			}
		}
		#endregion

		#region Enabled
		public override bool Enabled
		{
			get
			{
				return this.MainGrid.Enabled;
			}
		}
		#endregion

		#region EnableDataViewState
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public override bool EnableDataViewState
		{
			get
			{
				// Manually loaded grids always keep their data in view state, because no
				// DataBindingManager rebuilds them on postback.
				if (this.IsManualLoadOnDemand == true)
				{
					return true;
				}
				return this.MainGrid.EnableDataViewState;
			}
		}
		#endregion
		
		#region EnableRelativeLayout
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public override bool EnableRelativeLayout
		{
			get
			{
				return this.MainGrid.EnableRelativeLayout;
			}
		}
		#endregion
		
		#region AjaxIndicator
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public override AjaxIndicator AjaxIndicator
		{
			get
			{
				// Islands have no Ajax indicator of their own.
				return null;
			}
		}
		#endregion

		#endregion

		#region Behaviors		

		/// <summary>
		/// Empties the behavior list and re-arms _initBehaviors, so the next BehaviorsInternal read
		/// copies behaviors again.
		/// </summary>
		internal void DeleteBehaviors()
		{
			if ( this._behaviors != null )
			{
				this._behaviors.PartialClear();
				this._behaviors.ClearList();
				this._initBehaviors = true;
			}
		}
		
		#region Property: Behaviors
		protected internal override GridBehaviorCollection BehaviorsInternal
		{
			get
			{
				if (this._behaviors == null)
				{
					// The collection is created lazily, and it tracks view state if this grid
					// already does.
					this._behaviors = this.CreateBehaviors();
					this._behaviors.Owner = this;
					if (this.IsTrackingViewState)
					{
						((IStateManager)this._behaviors).TrackViewState();
					}
					
				}

				if ( this._initBehaviors == true )
				{
					this._initBehaviors = false;
					// Each band behavior is copied into a new instance of the same type, unless
					// that type is already present. Because band behaviors are added first, they
					// take precedence over same-typed behaviors inherited from the parent grid
					// below.
					if (this._band != null && this._band.BandHasBehaviors)
					{
						foreach (GridBehavior b in this._band.Behaviors)
						{
							if ( this._behaviors.GetBehaviorByType(b.GetType()) == null )
							{
								GridBehavior g = Activator.CreateInstance(b.GetType()) as GridBehavior;
								this._behaviors.Add(g);
								b.CopyTo(g, true);
								// The && binds tighter than the ||: band events are copied for
								// islands whose band is not the main grid, or for self-referencing
								// grids other than the main grid's GridView.
								if (this._band != this.MainGrid || this.IsSelfReference && this != this.MainGrid.GridView)
								{
									if (typeof(IInheritableBehavior).IsAssignableFrom(g.GetType()))
									{
										((IInheritableBehavior)g).CopyBandEvents(this._band);
									}
								}
							}
						}
					}



					// Parent behaviors are inherited by islands only when inheritance is enabled
					// on an IInheritableBehavior, or when the behavior is an IHierarchicalBehavior
					// that is not IInheritableBehavior. Types already present are skipped.
					if (this._band != this.MainGrid && this.ParentRow != null && this.ParentRow.OwnerControl.HasBehaviors)
					{
						foreach (GridBehavior b in this.ParentRow.OwnerControl.BehaviorsInternal)
						{
							if ( this._behaviors.GetBehaviorByType(b.GetType()) == null )
							{
								if ((typeof(IInheritableBehavior).IsAssignableFrom(b.GetType()) && ((IInheritableBehavior)b).EnableInheritance) ||
									(typeof(IInheritableBehavior).IsAssignableFrom(b.GetType()) == false && typeof(IHierarchicalBehavior).IsAssignableFrom(b.GetType())))
								{
									GridBehavior g = Activator.CreateInstance(b.GetType()) as GridBehavior;
									this._behaviors.Add(g);
									b.CopyTo(g, this.IsSelfReference);
								}
							}
						}
					}
				}


				// The main control is filled in on every read if still missing, so copied
				// behaviors always point at this grid.
				if (this._behaviors.ControlMain == null)
				{
					this._behaviors.ControlMain = this;
				}

				return this._behaviors;
			}			
		}
		#endregion

		#endregion

		#region LoadViewState

		protected override void LoadViewState(object savedState)
		{
			if (!this._viewStateLoaded)
			{
				// The saved state is the three-slot list written by SaveViewState: base state,
				// level, and grouped rows state (or null).
				ArrayList states = (ArrayList)savedState;

				if (states[1] != null)
				{
					int? tmpLevel = states[1] as int?;
					if (tmpLevel.HasValue)
						this.Level = tmpLevel.Value;
				}

				base.LoadViewState(states[0]);

				// The manual load flag is read only after base.LoadViewState, because that call
				// fills ViewState with the saved entries.
				if (this.ViewState["__manualLOD"] != null)
				{
					this._manualLoadOnDemand = true;
				}
				
				// Child grids are counted here, before post data arrives, so LoadPostData knows
				// how many children to wait for.
				this.DetermineChildGridsCount();

				this.rowCount = this.ViewState["rowsCount"] as int?;

				// The GroupedRows getter creates the collection, so grouped state is restored only
				// when some was saved.
				if (states[2] != null  )
				{
					((IStateManager)this.GroupedRows).LoadViewState( states[2] );
				}

				this._viewStateLoaded = true;
			}
		}

		#endregion //LoadViewState
		
		#region SaveViewState

		protected override object SaveViewState()
		{
			if (this._viewStateSaved)
			{
				return null;
			}
			this._viewStateSaved = true;
			
			// These entries are written before base.SaveViewState runs, so they are part of the
			// saved base state; LoadViewState reads them back after loading the base.
			if (this._manualLoadOnDemand)
			{
				this.ViewState["__manualLOD"] = true;
				this.EnableDataViewStateInternal = true;
			}
			// Saves TotalRowCount; after the next load this becomes rowCount, which
			// RaisePostDataChangedEvent uses with Ajax enabled.
			this.ViewState["rowsCount"] = this.TotalRowCount;
			ArrayList states = new ArrayList()
			{
				base.SaveViewState(),
				this.Level,
				this._groupedRows == null ? null : ((IStateManager)this.GroupedRows).SaveViewState()
			};

			return states;
		}

		#endregion //SaveViewState

		#region Internal

		#region GroupingSortExpression
		internal string GroupingSortExpression
		{

			get
			{
				// Builds a comma-separated sort expression from the grouped columns in order,
				// adding " DESC" for descending groups. For example, Country ascending then City
				// descending, bound to data fields CountryName and City, gives "CountryName,City
				// DESC". Columns with an empty key or marked not groupable are skipped.
				StringBuilder sortString = new StringBuilder( 128 );

				if ( this.Band != null )
				{
					GroupedColumns groupedColumns = this.Band.GroupingSettings.GroupedColumns;

					for ( int i = 0; i < groupedColumns.Count; i++ )
					{
						if ( !string.IsNullOrEmpty( groupedColumns[i].ColumnKey ) )
						{
							ColumnGroupingSetting columnGroupingSetting = this.Band.GroupingSettings.ColumnSettings[ groupedColumns[i].ColumnKey ];

							if ( columnGroupingSetting == null || 
								 columnGroupingSetting.Groupable )
							{
                                if (sortString.Length > 0)
                                {
                                    sortString.Append(',');
                                }

                                // Use the data key name, not the column key.
                                ControlDataField field;

                                // The Fields collection will always include the data field for each data key field.
                                // For template or unbound fields, the expected column name will be the column key, not the data key field.
                                // Use the Fields collection if possible, since we can get the data field key name then.
                                if (this.Fields != null && this.Fields.Count > 0)
                                    field = this.Fields.FromKey(groupedColumns[i].ColumnKey);
                                else
                                    field = this.Columns.FromKey(groupedColumns[i].ColumnKey);

                                // Bound fields sort by their data field name; template or unbound
                                // fields fall back to the column key.
                                if (field != null && field is BoundDataField)
                                    sortString.Append(((BoundDataField)field).DataFieldName);
                                else
                                    sortString.Append(groupedColumns[i].ColumnKey);                                

                                if ( groupedColumns[i].SortDirection == GroupingSortDirection.Descending )
                                {
                                    sortString.Append( " DESC" );
                                }
                            }
                        }
					}
				}

				return sortString.ToString();
			}
		}
		#endregion

		#region Group

		internal Dictionary<string, string> Group
		{
			get
			{
				return _groups;
			}
		}

		#endregion // Group

		#region DataBind
		public override void DataBind()
		{

			// Islands built by the hierarchy are bound by the main grid's DataBindingManager, and
			// the flag stops nested calls from binding twice. Manually loaded grids bind through
			// the base, wrapped in the main grid's RowIslandDataBinding and RowIslandDataBound
			// events.
			if (!this._manualLoadOnDemand)
			{
				if (this._isDataBinding)
				{
					return;
				}
				this._isDataBinding = true;
				try
				{
					this.MainGrid.DataBindingManager.BindRowIsland(this);
					this._isDataBinding = false;
				}
				catch (Exception e)
				{
					// The flag is cleared before error handling. The error template shows the
					// inner exception's stack trace when there is one, and the exception is
					// rethrown only if no error template could be set up.
					this._isDataBinding = false;
					string stackTrace = e.StackTrace;
					if (e.InnerException != null)
					{
						stackTrace = e.InnerException.StackTrace;
					}

					if (!this.InitErrorTemplate(e.Message, stackTrace))
					{
						throw e;
					}
				}

			}
			else
			{
				this.MainGrid.OnRowIslandDataBinding(new RowIslandEventArgs(this));
				base.DataBind();
				this.MainGrid.OnRowIslandDataBound(new RowIslandEventArgs(this));
			}

		}
		#endregion

		#region GroupRows

		private void GroupRows()
		{
			if ( this.Band != null &&
				 this.Band.GroupingSettings.EnableColumnGroupingResolved)
			{
				GroupedColumns groupedColumns = this.Band.GroupingSettings.GroupedColumns;
                // The tree is built only when there are grouped columns and rows. Starting from
                // the last grouped column means the innermost groups are built first and then
                // wrapped outward.
                if ( groupedColumns.Count > 0 && this.Rows.Count > 0 )
				{
					GroupedRecordCollection tempGroupedRows = this.GroupRows(this.Rows, groupedColumns.Count - 1);

					// The expansion state of the previous tree is copied onto matching groups of
					// the new one, so a rebind does not collapse or expand what the user changed.
					if (this._groupedRows != null && tempGroupedRows != null)
					{
						this.ApplyGroupRowExpansionStateChanges(this._groupedRows, tempGroupedRows);
					}

					this._groupedRows = tempGroupedRows;

					// GroupedRowInitialized events are raised on the first page request. On
					// postbacks they are raised only after load, when this grid has processed its
					// post data or when its parent grid is expanding this island's parent row.
					if ( this._groupedRows != null && 
						((this.Page != null && !this.Page.IsPostBack) || 
							( this._isLoaded && 
								( this._isPostDataChangedProccessed || 
								( this.ParentRow != null && this.ParentRow.OwnerControl._expandingRow == this.ParentRow) ) ) ) )
					{
						this.RaiseGroupeRowInitializedEvent(this._groupedRows);
					}
					
				} 
				else if ( groupedColumns.Count == 0 || 
					      this.Rows.Count == 0 )
				{
					// Clearing, instead of dropping the collection, keeps an existing GroupedRows
					// object in place when grouping no longer applies.
					if (this._groupedRows != null)
					{
						this._groupedRows.Clear();
					}
				}
			}
		}

		#endregion //GroupRows

		#region RaiseGroupeRowInitializedEvent

		/// <summary>
		/// Raises the event for every group row, depth first: a parent group before its child
		/// groups.
		/// </summary>
		private void RaiseGroupeRowInitializedEvent(GroupedRecordCollection groupedRows)
		{
			foreach (GroupedRecord groupedRow in groupedRows)
			{
				this.MainGrid.OnEventGroupedRowInitialized(this, groupedRow);

				if (groupedRow.HasChildGroupRows == true)
				{
					this.RaiseGroupeRowInitializedEvent(groupedRow.ChildGroupRows);
				}
			}
		}

		#endregion

		#region CreateGroupedRecord

		private GroupedRecord CreateGroupedRecord(ControlDataField columnGroupedBy, object value, string groupName)
		{
			GroupedRecord groupedRow = new GroupedRecord(columnGroupedBy, value, groupName);

			// Groups start collapsed only when the band's resolved initial state is Collapsed;
			// otherwise GroupedRecord keeps its own default.
			if (this.Band != null && this.Band.GroupingSettings.InitialRowExpandStateResolved == ExpandState.Collapsed)
				groupedRow.Expanded = false;

			return groupedRow;
		}
		#endregion

		#region GroupRows

		private GroupedRecordCollection GroupRows(ContainerGridRecordCollection rows, int groupColumnIndex)
		{
			GroupedColumn groupedColumn = null;
			ControlDataField columnGroupedBy = null;

			// While columnGroupedBy is null, find the column to group by
			while ( ( groupedColumn == null || columnGroupedBy == null ) && ( groupColumnIndex >= 0 ) )
			{
				groupedColumn = this.Band.GroupingSettings.GroupedColumns[ groupColumnIndex ];

				if ( groupedColumn == null )
				{
					groupColumnIndex--;
				}
				else
				{
					columnGroupedBy = groupedColumn.ResolveGroupColumn( this );
					ColumnGroupingSetting columnGroupingSetting = this.Band.GroupingSettings.ColumnSettings[ groupedColumn.ColumnKey ];

					if ( columnGroupedBy == null || 
						 ( columnGroupingSetting != null && columnGroupingSetting.Groupable == false ) )
					{
						groupedColumn		= null;
						columnGroupedBy		= null;
						groupColumnIndex--;
					}
				}
			}

			if (groupedColumn == null || columnGroupedBy == null)
			{
				return null;
			}

			GroupedRecordCollection grdRows = new GroupedRecordCollection(this);
			if (((IStateManager)this).IsTrackingViewState)
			{
				((IStateManager)grdRows).TrackViewState();
			}

			IGroupEqualityComparer groupingColumn = this.Band.GroupingSettings.ResolveGroupComparer(groupedColumn.ColumnKey);

			// Reads rows[0], so at least one row is required; the only caller checks that Rows is
			// not empty.
			object value = rows[0].GetValue(columnGroupedBy);

			GroupedRecord grdRow = this.CreateGroupedRecord(columnGroupedBy, value, groupingColumn.GroupName(value));
			grdRows.Add(grdRow);
			grdRow.StartRowIndex = 0;


			// For each row
			//   create a new group row when group by values change
			for (int i = 0; i < rows.Count - 1; i++)
			{
				if (!this.RowsAreInSameGroup(rows[i], rows[i + 1], groupColumnIndex))
				{
					grdRow.EndRowIndex = i;

					value = rows[i + 1].GetValue(columnGroupedBy);

					grdRow = this.CreateGroupedRecord(columnGroupedBy, value, groupingColumn.GroupName(value));
					grdRows.Add(grdRow);
					grdRow.StartRowIndex = i + 1;
				}
			}
			grdRow.EndRowIndex = rows.Count - 1;

			// The flat innermost groups are then wrapped by the outer grouped columns, one level
			// per recursive call.
			return GroupGroupedRows(grdRows, groupColumnIndex - 1);
		}
		#endregion // GroupRows

		#region RowsAreInSameGroup

		/// <summary>
		/// Two rows are in the same group only if they match on every grouped column from index 0
		/// up to groupColumnIndex, each compared with that column's comparer. For example, US/NY
		/// and US/LA differ at index 1 but match at index 0.
		/// </summary>
		private bool RowsAreInSameGroup(ContainerGridRecord row1, ContainerGridRecord row2, int groupColumnIndex)
		{
			// Walk up the chain until we reach the level that we want to check
			int i = 0;

			while ( i <= groupColumnIndex)
			{
				GroupedColumn		currentGroupedColumn			= this.Band.GroupingSettings.GroupedColumns[i];
				ControlDataField	colGroupedBy					= currentGroupedColumn.ResolveGroupColumn( this );
				IGroupEqualityComparer		currentGroupingComparer			= this.Band.GroupingSettings.ResolveGroupComparer( currentGroupedColumn.ColumnKey );

				object		valueGroupedBy1 = row1.GetValue( colGroupedBy ); 
				object		valueGroupedBy2 = row2.GetValue( colGroupedBy ); 

				// If the values are not the same break
				if ( currentGroupingComparer.Equals(valueGroupedBy1, valueGroupedBy2) == false )
				{
					return false;
				}

				i++;
			}

			return true;				
		}
		#endregion // RowsAreInSameGroup

		#region GroupGroupedRows

		private GroupedRecordCollection GroupGroupedRows(GroupedRecordCollection grpRows, int groupColumnIndex)
		{
			// A negative index means no outer column is left, so the groups built so far are the
			// top level.
			if (groupColumnIndex < 0)
			{
				return grpRows;
			}

			GroupedColumn groupedColumn = null;
			ControlDataField columnGroupedBy = null;

			// While columnGroupedBy is null, find the column to group by
			while ( ( groupedColumn == null || columnGroupedBy == null ) && ( groupColumnIndex >= 0 ) )
			{
				groupedColumn = this.Band.GroupingSettings.GroupedColumns[ groupColumnIndex ];

				if ( groupedColumn == null )
				{
					groupColumnIndex--;
				}
				else
				{
					columnGroupedBy = groupedColumn.ResolveGroupColumn( this );
					ColumnGroupingSetting columnGroupingSetting = this.Band.GroupingSettings.ColumnSettings[ groupedColumn.ColumnKey ];
					
					if ( columnGroupedBy == null || 
						 ( columnGroupingSetting != null && columnGroupingSetting.Groupable == false ) )
					{
						groupedColumn		= null;
						columnGroupedBy		= null;
						groupColumnIndex--;
					}
				}
			}


			// Every remaining outer column was skipped, so the current groups stay as the top
			// level.
			if (groupColumnIndex < 0)
			{
				// Unable to find a valid grouped column, return the passed value
				return grpRows;
			}

			GroupedRecordCollection returnGroupRows = new GroupedRecordCollection(this);

			if (((IStateManager)this).IsTrackingViewState)
			{
				((IStateManager)returnGroupRows).TrackViewState();
			}

			IGroupEqualityComparer groupingColumn = this.Band.GroupingSettings.ResolveGroupComparer( groupedColumn.ColumnKey );
			
			// Consumes the input: groups are taken from the front of grpRows and removed, leaving
			// it empty afterwards. Each outer group is compared using the first data row of the
			// inner group.
			GroupedRecord groupRecord = grpRows[0];
			grpRows.RemoveAt(0);
			int indexOfFirstRow = groupRecord.StartRowIndex;

			object value = this.Rows[indexOfFirstRow].GetValue(columnGroupedBy);

			GroupedRecord newGroupdRow = this.CreateGroupedRecord(columnGroupedBy, value, groupingColumn.GroupName(value));

			returnGroupRows.Add(newGroupdRow);
			newGroupdRow.ChildGroupRows.Add(groupRecord);
			newGroupdRow.StartRowIndex = groupRecord.StartRowIndex;


			while (grpRows.Count > 0)
			{
				groupRecord = grpRows[0];
				grpRows.RemoveAt(0);

				// A new outer group starts when the first row of the next inner group differs from
				// the current outer group's first row on any column up to this level. For example,
				// inner groups US/NY rows 0-1, US/LA rows 2-4 and UK/London row 5 become US rows
				// 0-4 with two children, and UK row 5 with one child.
				if (!this.RowsAreInSameGroup(this.Rows[newGroupdRow.StartRowIndex], this.Rows[groupRecord.StartRowIndex], groupColumnIndex))
				{
					newGroupdRow.EndRowIndex = groupRecord.StartRowIndex - 1;

					value = this.Rows[groupRecord.StartRowIndex].GetValue(columnGroupedBy);

					newGroupdRow = this.CreateGroupedRecord(columnGroupedBy, value, groupingColumn.GroupName(value));

					returnGroupRows.Add(newGroupdRow);
					newGroupdRow.StartRowIndex = groupRecord.StartRowIndex;
				}

				// Add the group record to the new group record
				newGroupdRow.ChildGroupRows.Add(groupRecord);
			}
			// The last outer group ends where its last inner group ends.
			newGroupdRow.EndRowIndex = groupRecord.EndRowIndex;
			return GroupGroupedRows(returnGroupRows, groupColumnIndex - 1);
		}
		#endregion // GroupGroupedRows

		#region ApplyGroupRowExpansionStateChanges

		private void ApplyGroupRowExpansionStateChanges(GroupedRecordCollection oldGroupedRows, GroupedRecordCollection newGroupedRows)
		{
			for (int i = 0; i < newGroupedRows.Count; i++)
			{
				GroupedRecord newGroupedRow = newGroupedRows[i];
				// Groups are matched through IndexOfSame. A matched group takes the old Expanded
				// value, and child groups are matched recursively only when both sides have
				// children; unmatched groups keep the initial state from CreateGroupedRecord.
				int oldRowIndex = oldGroupedRows.IndexOfSame(newGroupedRow);
				if (oldRowIndex > -1)
				{
					GroupedRecord oldGroupedRow = oldGroupedRows[oldRowIndex];
					newGroupedRow.Expanded = oldGroupedRow.Expanded;

					if (newGroupedRow.HasChildGroupRows == true &&
						oldGroupedRow.HasChildGroupRows == true)
					{
						this.ApplyGroupRowExpansionStateChanges(oldGroupedRow.ChildGroupRows, newGroupedRow.ChildGroupRows);
					}
				}
			}
		}
		#endregion

		#region DataSourceReassigned

		/// <summary>
		/// Overridden with an empty body, so reassigning the data source triggers no base reaction.
		/// </summary>
		protected override void DataSourceReassigned()
		{
		}
		#endregion

		#region DataBindInternal

		internal void DataBindInternal()
		{
			// Binds through WebDataGrid.DataBind directly, bypassing the DataBindingManager and
			// manual routing in the DataBind override above.
			base.DataBind();
		}
		#endregion

		#region ClearContainerGridFromControls
		private void ClearContainerGridFromControls()
		{
			foreach (Control c in this.Controls)
			{
				// Matches the exact ContainerGrid type, so subclasses are left in place.
				if (c.GetType() == typeof(ContainerGrid))
				{
					this.Controls.Remove(c);
				}
			}
		}
		#endregion

		#region GetCrudDataView
		internal override Infragistics.Web.UI.Framework.Data.DataSourceObjectView GetCrudDataView()
		{
			// Edits use the main grid's data view for this grid's DataMember when there is one, so
			// islands write to the same source that the main grid binds from.
			Framework.Data.DataSourceObjectView dView = this.MainGrid.GetDataView(this.DataMember);
			if (dView != null)
			{
				return dView;
			}
			return base.GetCrudDataView();
		}
		#endregion

		#region DoesGridHaveRecords
		internal bool DoesGridHaveRecords
		{
			get
			{
                // Asks the DataBindingManager on every read. The changed flag is set only when a
                // previous read returned false and this one returns true, and it stays set until
                // assigned back.
                bool doesGridHaveRecords = this.MainGrid.DataBindingManager.RowIslandRowsCount(this) > 0;

                if (this._doesGridHaveRecords == false && doesGridHaveRecords == true)
                    this.DoesGridHaveRecordsChanged = true;

                this._doesGridHaveRecords = doesGridHaveRecords;
				
                return (bool)this._doesGridHaveRecords;
			}
		}
		#endregion

		#region DoesGridHaveRecordsChanged
        [Infragistics.Web.UI.Framework.Persistence.PersistenceIgnore]
		internal bool DoesGridHaveRecordsChanged
		{
			get
			{
				return this._doesGridHaveRecordsChanged;
			}
			set
			{
				this._doesGridHaveRecordsChanged = value;
			}
		}
		#endregion // DoesGridHaveRecordsChanged

		#region TotalRowCount
        [Infragistics.Web.UI.Framework.Persistence.PersistenceIgnore]
		internal int TotalRowCount
		{
			get
			{
				// An explicit count wins. On a postback with data view state, the rows restored
				// from view state are counted; otherwise the DataBindingManager counts the
				// island's rows.
				if (this._totalRowCount > -1)
				{
					return this._totalRowCount;
				}
				if (this.Page != null && this.Page.IsPostBack && this.EnableDataViewState)
				{
					return this.Rows.Count;
				}
				return this.MainGrid.DataBindingManager.RowIslandRowsCount(this);
			}
			set
			{
				this._totalRowCount = value;
			}
		}
		#endregion

		#region IsValidChildGrid
		internal bool IsValidChildGrid
		{
			get
			{
				// False once the parent row is no longer among its owner grid's records, for
				// example after that grid rebuilt its records.
				return this.ParentRow != null
					&& this.ParentRow.OwnerControl != null
					&& this.ParentRow.OwnerControl.Records != null
					&& this.ParentRow.OwnerControl.Records.Contains(this.ParentRow);
			}
		}
		#endregion

		#region EnsureDataBound
		protected override void EnsureDataBound()
		{
			// During an Ajax callback on a postback, an island that still requires binding is
			// bound only if the main grid has a data source. Otherwise the base runs. In both
			// paths, a "_!DataBound" entry in view state suppresses binding.
			if (Infragistics.Web.UI.Framework.AppSettings.IsAjaxPostBack && RunBot.IsCallback && this.Band != this.MainGrid && this.Page != null && this.Page.IsPostBack && this.RequiresDataBinding == true)
			{
				if (this.MainGrid.GetDataSource() != null && this.ViewState["_!DataBound"] == null)
				{
					this.DataBind();
				}
			}
			else
			{
				if (this.ViewState["_!DataBound"] == null && !this.DesignMode)
				{
					base.EnsureDataBound();
				}
			}

		}
		#endregion

		#region IXPathDataNavigableChild Members

		IXPathDataNavigableParent IXPathDataNavigableChild.Parent
		{
			get
			{
				// A grid outside any island collection is parented by the XML root; the parent
				// cannot be reassigned.
				if (this._owner == null)
				{
					return this.XmlRoot as IXPathDataNavigableParent;
				}

				return this._owner;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		int IXPathDataNavigableChild.ChildIndex
		{
			get 
			{
				// Zero for a grid without an owner, otherwise its position in the owner
				// collection.
				if (this._owner == null)
					return 0;
				return this._owner.IndexOf(this);
			}
		}

		#endregion

		#region IXPathDataNavigableObject Members

		#region Xml

		IXPathDataNavigable IXPathDataNavigableObject.Xml
		{
			get
			{
				// Built once per XML cycle. For an island in a normal render (no callback, not
				// rendering for load on demand), the output of GetRenderHTML is wrapped in a text
				// node placed among its siblings in the owner's XML. That node is returned instead
				// of the grid's own XPathGrid.
				if (this._gridXml == null)
				{
                    this._gridXml = new XPathGrid(this, this.XmlRoot, this.GenerateAdditionalAttributes());

					if (this._owner != null && !this.RunBot.IsCallback && !this.IsRenderingForLoadOnDemand)
					{
						IXPathDataNavigableObject navigableObject = this._owner;
						IXPathDataNavigableParent parent = ((IXPathDataNavigableChild)this).Parent;
						node = new XPathNavigableText(navigableObject.Xml, 
							this.GetRenderHTML());
						node.Initialize(this, 
							node.LocalName, null, 
							parent.GetFirstChild() as IXPathDataNavigableObject, 
							parent.GetNextSibling(this) as IXPathDataNavigableObject, 
							parent.GetPrevSibling(this) as IXPathDataNavigableObject, null);
					}
				}

				if (this.node != null)
					return this.node;
				return this._gridXml;
			}
		}
		#endregion

		#region EnsureChildren

		protected internal override bool EnsureXPathChildren()
		{
			bool conta = base.EnsureXPathChildren();
			#region add grouped rows to the children

			// The grouped rows are added as an XML child at most once; ResetXml clears the flag so
			// the next build adds them again.
			if (this._groupedRows != null && !this._addedGroupedRowsNode)
			{
				this._xmlGroupedRows = this.GroupedRows;
				this.XPathChildren.Add(_xmlGroupedRows);
				this._addedGroupedRowsNode = true;
				conta = true;
			}

			#endregion // add grouped rows to the children

			return conta;
		}
		#endregion // EnsureChildren

		
		#region ResetXml

		protected override void ResetXml()
		{
			base.ResetXml();
			this._xmlGroupedRows = null;
			this._addedGroupedRowsNode = false;
		}

		#endregion // ResetXml

		#region GenerateAdditionalAttributes
		Hashtable GenerateAdditionalAttributes()
		{
			// Adds the RunBot attribute hash as an extra attribute of the grid's XML element.
			Hashtable attributes = new Hashtable()
				{
					{ "hashNumber", this.RunBot.XAttributeHash }
				};
			return attributes;
		}
		#endregion 
		#endregion

		#region CreateRenderer

		protected override Framework.RendererBase CreateRenderer()
		{
			return new ContainerGridRenderer();
		}

		#endregion //CreateRenderer

		#region CreateRunBot

		protected override Framework.RunBot CreateRunBot()
		{
			Framework.RunBot bot = new ContainerGridBot(this);
			bot.InitializeXAttributes();

			return bot;
		}

		#endregion //CreateRunBot

		#region ICollectionObject Members

		string ICollectionObject.GetObjectType()
		{
			// Full type name with '.' replaced by '~', for example
			// "Infragistics~Web~UI~GridControls~ContainerGrid".
			return this.GetType().FullName.Replace(
				'.',
				'~');
		}

		void ICollectionObject.OnRemovedFromCollection(Infragistics.Web.UI.Framework.ObjectCollection owner)
		{
			// The owner link is cleared only when this grid is removed from the collection it
			// belongs to.
			if ( this._owner == owner )
			{
				this._owner = null;
			}
		}

		void ICollectionObject.OnAddedToCollection(Infragistics.Web.UI.Framework.ObjectCollection owner)
		{
			// An existing owner is kept. When the main grid is still unknown, it is taken from the
			// owner record's control, so the owner must then be a ContainerGridCollection that has
			// an owner record.
			if ( this._owner == null )
				this._owner = owner as ContainerGridCollection;
			if ( this._mainGrid == null )
				this._mainGrid = this._owner.Owner.OwnerControl.MainGrid;
			
		}

		void ICollectionObject.SetDirty()
		{
			// Marks every view state key dirty so the whole state is saved again.
			ICollection keys = this.ViewState.Keys;
			foreach (string key in keys)
			{
				this.ViewState.SetItemDirty(key, true);
			}
		}

		int ICollectionObject.Index
		{
			get
			{
				if ( this._owner != null )
					return this._owner.IndexOf( this );

				return -1;
			}
		}

		#endregion //ICollectionObject Members

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this.IsTrackingViewState;
			}
		}

		void IStateManager.LoadViewState(object state)
		{
			this.LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return this.SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			// Grouped rows start tracking together with the grid, but only if they already exist.
			this.TrackViewState();
			if (this._groupedRows != null)
			{
				((IStateManager)this.GroupedRows).TrackViewState();
			}
		}

		#endregion // IStateManager Members

		#region IPostBackDataHandler Members

		#region LoadPostData

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// A grid handles its own post data only after each child grid has reported; until then
			// it only stores the arguments. A finished grid increments its parent's counter and
			// calls the parent again with the parent's stored arguments. For example, with two
			// children the parent stores at counts 0 and 1 and handles at count 2. The method
			// always returns true, and it reads Parent without a null check.
			if (this.loadPostDataChildCounter == this._childGridsCount)
			{
				this.RunBot.HandleLoadPostData(postDataKey, postCollection);

				//Let the parent grid know that one of its children have completed
				if (this.Parent.GetType() == typeof(ContainerGrid))
				{
					ContainerGrid childGrid = (ContainerGrid)this.Parent;
					childGrid.loadPostDataChildCounter++;
					childGrid.LoadPostData(childGrid.postDataKeyInternal, childGrid.postCollectionInternal);
				}
				else if (typeof(WebHierarchicalDataGrid).IsAssignableFrom(this.Parent.GetType()))
				{
					WebHierarchicalDataGrid mainGrid = (WebHierarchicalDataGrid)this.Parent;
					mainGrid.loadPostDataChildCounter++;
					mainGrid.LoadPostData(mainGrid.postDataKeyInternal, mainGrid.postCollectionInternal);
				}
			}
			else
			{
				this.postDataKeyInternal = postDataKey;
				this.postCollectionInternal = postCollection;
			}

			return true;
		}

		#endregion // LoadPostData

		#endregion

		#region IsPostDataChangedProccessed

		internal bool IsPostDataChangedProccessed
		{
			get
			{
				return this._isPostDataChangedProccessed;
			}
		}

		#endregion //IsPostDataChangedProccessed

		#region RaisePostDataChangedEvent

		public void RaisePostDataChangedEvent()
		{
			// Follows the same counting scheme as LoadPostData, then marks this grid as processed,
			// which GroupRows and EnsureChildControls wait for.
			if (this.raisePostDataChangedEventChildCounter == this._childGridsCount)
			{
				this.RunBot.HandleRaisePostDataChangedEvent();
				this._isPostDataChangedProccessed = true;

				//Let the parent grid know that one of its children have completed
				if (this.Parent.GetType() == typeof(ContainerGrid))
				{
					ContainerGrid childGrid = (ContainerGrid)this.Parent;
					childGrid.raisePostDataChangedEventChildCounter++;
					childGrid.RaisePostDataChangedEvent();
				}
				else if (typeof(WebHierarchicalDataGrid).IsAssignableFrom(this.Parent.GetType()))
				{
					WebHierarchicalDataGrid mainGrid = (WebHierarchicalDataGrid)this.Parent;
					mainGrid.raisePostDataChangedEventChildCounter++;
					((IPostBackDataHandler)mainGrid).RaisePostDataChangedEvent();
				}

				/* When the island has no rows remove it from its parent's lists.*/
				if (this.IsValidChildGrid && 
					((!this.MainGrid.EnableAjax && this.TotalRowCount < 1) ||
					 (this.MainGrid.EnableAjax && this.rowCount.HasValue && this.rowCount < 1)))
				{
					if ((this.Band != null && this.Band.EnableEmptyRowIslands == false) && this.ParentRow.HasRowIslands)
					{
						if (this.HasEditorProviders)
						{
							this.EditorProviders.Clear();
						}
						this.ParentRow.OwnerControl.Controls.Remove(this);
						this.ParentRow.RowIslands.Remove(this);
					}
				}


			}
		}

		#endregion // RaisePostDataChangedEvent

		#region ForceEmptyRowIslandDisplay
		internal bool ForceEmptyRowIslandDisplay
		{
			get 
			{
				return this._forceEmptyRowIslandDisplay;
			}
			set 
			{
				this._forceEmptyRowIslandDisplay = value;
			}
		}
		#endregion

		#region GetBandEnableEmptyRowIslands
		private bool GetBandEnableEmptyRowIslands()
		{
			if (this.Band is Band)
			{
				bool? bandEnabled = ((Band)this.Band).EnableEmptyRowIslandsInternal;
				// True when the band explicitly enables empty islands, or when display is forced
				// and the island has at least one row.
				return (bandEnabled == true && bandEnabled != null) || (this.ForceEmptyRowIslandDisplay && this.TotalRowCount > 0);
			}
			else
			{
				bool? isEnabled = ((WebHierarchicalDataGrid)this.Band).EnableEmptyRowIslandsInternal;
				return (isEnabled == true && isEnabled != null) || (this.ForceEmptyRowIslandDisplay && this.TotalRowCount > 0);
			}
		}
		#endregion

		#region RegisterRowIslandScriptDesriptors
		protected internal void RegisterRowIslandScriptDescriptors()
		{
			// Only islands below the main grid, or self-referencing grids, register. While the
			// parent grid is expanding a row, only that row's islands register.
			if (this.Band != this.MainGrid || this.Band.IsSelfReference)
			{

				if (this.ParentRow.OwnerControl._expandingRow == null || this.ParentRow.OwnerControl._expandingRow == this.ParentRow)
				{
					List<DescriptorObject> childDescriptors = this.ParentRow.OwnerControl.ChildDescriptors;
					IEnumerator<ScriptDescriptor> e = GetScriptDescriptors().GetEnumerator();
					if (e.MoveNext())
					{
						ScriptBehaviorDescriptor descriptor = (ScriptBehaviorDescriptor)e.Current;
						// The descriptor key is the parent row index and the island index joined
						// by "_"; for example, "3_0" for the first island of row 3. Only the first
						// script descriptor is used.
						childDescriptors.Add(new DescriptorObject(
							this.ParentRow.Index.ToString() + "_" + this.ParentRow.RowIslands.IndexOf(this).ToString(),
							descriptor.Type, 
							descriptor.ID, 
							descriptor.Name, 
							((ContainerGridBot)this.RunBot).GetClientStatePropsString()));
						if (this.ParentRow.Expanded && this.ParentRow.OwnerControl.VisibleChildGridRowIndecies.Contains(this.ParentRow.Index) == false)
						{
							this.ParentRow.OwnerControl.VisibleChildGridRowIndecies.Add(this.ParentRow.Index);
						}
					}
				}
			}
		}
		#endregion //RegisterRowIslandScriptDesriptors

		#region RegisterScriptDescriptorsForChildGrids
		internal void RegisterScriptDescriptorsForChildGrids()
		{
			// Depth first: a child's own children register before the child itself, so deeper
			// descriptors come earlier in their parents' lists.
			foreach (System.Web.UI.Control gridControl in this.Controls)
			{
				if (gridControl != null && gridControl.GetType() == typeof(ContainerGrid) && ((ContainerGrid)gridControl).ParentRow != null)
				{
					((ContainerGrid)gridControl).RegisterScriptDescriptorsForChildGrids();
					((ContainerGrid)gridControl).RegisterRowIslandScriptDescriptors();
				}
			}
		}
		#endregion //RegisterScriptDescriptorsForChildGrids

		#region IsRenderingForLoadOnDemand
		internal bool IsRenderingForLoadOnDemand
		{
			get
			{
				return this._isRenderingForLOD;
			}
			set
			{
				this._isRenderingForLOD = value;
			}
		}
		#endregion

		#region IsLoadingOnDemand
		internal bool IsLoadingOnDemand
		{
			get
			{
				// True while the grid that owns this island's parent row handles a load-on-demand
				// callback.
				if (ParentRow == null)
				{
					return false;
				}
				return this.ParentRow.OwnerControl._expandingRowID != null;
			}
		}
		#endregion

		#region IsParentRowPopulating
		internal bool IsParentRowPopulating
		{
			get
			{
				if ( this.ParentRow == null )
				{
					return false;
				}
				return this.ParentRow.OwnerControl._populatingRecord;
			}
		}
		#endregion

		#region IsParentProcessingPopulatingLogic
		internal bool IsParentProcessingPopulatingLogic
		{
			get
			{
				if ( this.ParentRow == null )
				{
					return false;
				}
				return this.ParentRow.OwnerControl._inPopulatingLogic;
			}
		}
		#endregion

		#region TreatEditorProvidersAsCallBack
		protected override bool TreatEditorProvidersAsCallBack
		{
			get
			{
				// The root view grid follows the main grid's RunBot setting; other grids use the
				// base rule.
				if(this.MainGrid != null && this.Band == this.MainGrid && ((HierarchicalGridBot)this.MainGrid.RunBot).TreatEditorProvidersAsCallBack)
				{
					return true;
				}
				return base.TreatEditorProvidersAsCallBack;
			}
		}
		#endregion

		#region CallbackRender
		protected override void CallbackRender(Infragistics.Web.UI.Framework.CallbackObject callbackObject)
		{
			// Child descriptors are registered before rendering, so ChildDescriptors is filled by
			// the time it is written below.
			this.RegisterScriptDescriptorsForChildGrids();
			base.CallbackRender(callbackObject);
			if (this._expandingRow != null)
			{
				// The return list is ordered: either a single "canceled" entry, or the island
				// start HTML, the end HTML, each island's HTML, the client object script, and the
				// CSS style block.
				if (!this._expandingRow.HasRowIslands || this._expandingRow.RowIslands.Count == 0)
				{
					callbackObject.ReturnList.Add("canceled");
					return;
				}
				else
				{
					callbackObject.ReturnList.Add(this._expandingRow.GetRowIslandStartHTML());
					callbackObject.ReturnList.Add(this._expandingRow.GetRowIslandEndHTML());
				}
				int childIndex = 0;
				ContainerGrid child = null;
				for (childIndex = 0; childIndex < this._expandingRow.RowIslands.Count; ++childIndex)
				{
					child = this._expandingRow.RowIslands[childIndex];
					// Hidden CSS classes are registered before each island renders, so they are
					// already in the CssRegistry when its style block is added last.
					child.GenerateHiddenCssClasses();
					child.IsRenderingForLoadOnDemand = true;
					string childHTML = child.GetRenderHTML();
					callbackObject.ReturnList.Add(childHTML);
				}

				StringBuilder sb = new StringBuilder();
				((ContainerGridBot)this.RunBot).WriteClientObjectsInternal(sb, this.ChildDescriptors);
				callbackObject.ReturnList.Add(sb.ToString());
				callbackObject.ReturnList.Add(Infragistics.Web.UI.Framework.AppSettings.AppStylingManager.CssRegistry.GetStyleBlock(this.Page, false));
			}
		}
		#endregion

		#region CallbackCreated
		protected override void CallbackCreated(Infragistics.Web.UI.Framework.CallbackObject callbackObject)
		{
			base.CallbackCreated(callbackObject);
			string type = null;
			if (callbackObject.Context.ContainsKey("type"))
			{
				type = callbackObject.Context["type"] as string;
			}

			// Only "loadOnDemand" callbacks set an expanding row. Date key parts whose index is
			// listed in _dateIndeces are converted from the client string format into server
			// dates, so FromIDPair can match the record.
			if (type == "loadOnDemand")
			{
				this._expandingRowID = new IDPair(callbackObject.Context["parent"] as Dictionary<string, object>);
				if (this.HasDateDataKey
					&& this._expandingRowID.Key != null)
				{
					for (int keyIndex = 0; keyIndex < this._expandingRowID.Key.Length; ++keyIndex)
					{
						object key = this._expandingRowID.Key[keyIndex];
						if (this._dateIndeces.Contains(keyIndex + ","))
						{
							this._expandingRowID.Key[keyIndex] = this.ConvertClientStringToServerDate((string)key);
						}
					}
				}
			}

		}
		#endregion

		#region EnsureChildControls
		protected override void EnsureChildControls()
		{
			// The guard stops recursion through the base call, and each return path below resets
			// it.
			if (this._insideEnsureChildControls)
				return;
			this._insideEnsureChildControls = true;

			if (this._expandingRowID != null && this._expandingRow == null)
			{
				// Without a data source the expanding row cannot be resolved yet, so the call ends
				// and a later call retries.
				if (!this.HasDataSource)
				{
					this._insideEnsureChildControls = false;
					return;
				}
				this._expandingRow = this.Rows.FromIDPair(this._expandingRowID);
			}
			// The expanding row has no islands yet, and the parent is not already populating. The
			// base builds the children, and once load and post data handling are done the row is
			// populated; a false result marks the expansion as canceled, so later calls return
			// early.
			if (this._expandingRow != null && this._expandingRow.RowIslands.Count == 0 && !this.IsParentProcessingPopulatingLogic)
			{
				if (this._lodCanceled)
				{
					this._insideEnsureChildControls = false;
					return;
				}
				base.EnsureChildControls();
				this._populated = true;
				if (this._isLoaded &&
					this._isPostDataChangedProccessed &&
					this.PopulateRecord(this._expandingRow, true) == false)
				{
					this._lodCanceled = true;
				}
				this._insideEnsureChildControls = false;
				return;
			}
			else
			{
				// Runs once, after load and post data handling and outside data binding: each
				// manually loaded child grid gets its parent row populated.
				if (this._populated == false && !this.IsDataBinding && !this.IsParentProcessingPopulatingLogic &&
				   this._isLoaded &&
				   this._isPostDataChangedProccessed)
				{
					this._populated = true;
					for (int i = 0, tot = this.Controls.Count; i < tot; ++i)
					{
						Control childControl = this.Controls[i];
						if (childControl is ContainerGrid && ((ContainerGrid)childControl).IsManualLoadOnDemand)
						{
							this.PopulateRecord(((ContainerGrid)childControl).ParentRow, true);
						}
					}
				}


				base.EnsureChildControls();
				this._insideEnsureChildControls = false;
			}
		}
		#endregion //EnsureChildControls

		#region PopulateRecord
		internal protected bool PopulateRecord(ContainerGridRecord row, bool fireEvents)
		{
			ContainerRowCancelEventArgs ev = null;
			if (fireEvents)
			{ ev = new ContainerRowCancelEventArgs(row); }

			// The island count before the event is kept so a canceled populate can tell whether a
			// handler added islands itself.
			int childrenCount = row.RowIslands.Count;
			//Raise the populating event
			this._inPopulatingLogic = true;

			// With events, RowIslandsPopulating can cancel; a false result lets binding go ahead.
			// _populatingRecord is set only around BindRowChildren, so child grids see
			// IsParentRowPopulating during that call.
			if (fireEvents == false || this.MainGrid.OnEventRowIslandsPopulating(ev) == false)
			{
				this._populatingRecord = true;
				this.MainGrid.DataBindingManager.BindRowChildren(row);
				this._populatingRecord = false;
				// During an Ajax postback, column resizes stored in the bot are applied to the new
				// islands. An entry applies when its "bandAdr" equals the island band's address;
				// each listed column that is found gets the new pixel width, and missing keys are
				// skipped.
				if (Infragistics.Web.UI.Framework.AppSettings.IsAjaxPostBack && ((ContainerGridBot)this.RunBot)._resizingInfos != null)
				{
					object[] resizingInfos = ((ContainerGridBot)this.RunBot)._resizingInfos;

					foreach (ContainerGrid childGrid in row.RowIslands)
					{
						foreach (object resizeInfo in resizingInfos)
						{
							System.Collections.Generic.Dictionary<string, object> cResizingInfo = resizeInfo as System.Collections.Generic.Dictionary<string, object>;

							if (childGrid.Band.BandIndexAddress == cResizingInfo["bandAdr"] as string)
							{
								Dictionary<string, object> res = cResizingInfo["resizeInfo"] as Dictionary<string, object>;


								GridField sourceColumn = childGrid.Columns[(string)res["SourceColumn"]];
								int newSizeValue = (int)cResizingInfo["newSize"];
								System.Web.UI.WebControls.Unit newSize = System.Web.UI.WebControls.Unit.Pixel(newSizeValue);
								object[] resizedColumns = (object[])res["ResizedColumns"];
								GridField[] columnsToResize = new GridField[resizedColumns.Length];
								int k;
								for (k = 0; k < resizedColumns.Length; ++k)
								{
									columnsToResize[k] = childGrid.Columns[(string)resizedColumns[k]];
								}

								for (k = 0; k < columnsToResize.Length; ++k)
								{
									if (columnsToResize[k] != null)
									{
										columnsToResize[k].Width = newSize;
									}
								}
							}
						}
					}
				}
				
				if (true == fireEvents)
				{
					ContainerRowEventArgs ev2 = new ContainerRowEventArgs(row);
					this.MainGrid.OnEventRowIslandsPopulated(ev2);
				}
                
                this._inPopulatingLogic = false;
				return true;
			}
			else
			{
				// When canceled, the result is true only if the island count changed, for example
				// when a handler added an island itself before canceling.
				this._inPopulatingLogic = false;
				// The expanding record could have been canceled
				return (childrenCount == row.RowIslands.Count) == false;
			}
		}
		#endregion //PopulateRecord

		#region CreateEventHandlers
		protected override Framework.ClientEventsBase CreateClientEvents()
		{
			return new ContainerGridClientEvents(this, this.IsTrackingViewState);
		}
		#endregion

		#region ClientEvents
		[	
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content ),	
			LocalizedDescription("LD_P_ClientEvents"),
			PersistenceMode(PersistenceMode.InnerProperty),
			TypeConverter(typeof(ExpandableObjectConverter)),
			LocalizedCategory("LC_Behavior")
		]
		public new ContainerGridClientEvents ClientEvents
		{
			get
			{
				// The root view grid keeps its own client events: before the main grid is
				// initialized, a temporary object is created and kept; afterwards, that object is
				// moved into RunBot. Other islands share the main grid's ClientEvents.
				if ((object)this.Band == (object)this.MainGrid)
				{
					Infragistics.Web.UI.Framework.ClientEventsBase clientEvents = this._clientEventsTemporary;
					if (clientEvents == null && !this.DesignMode && !this.MainGrid._initialized)
						clientEvents = this._clientEventsTemporary = this.CreateClientEvents();
					else
						this.CopyClientEventsToRunBot();
					if (clientEvents == null)
						clientEvents = this.GetClientEventsObject();

					return (ContainerGridClientEvents)clientEvents;
				}
				else
				{
					return this.MainGrid.ClientEvents;
				}
			}
		}
        internal void CopyClientEventsToRunBot()
		{
			// The move happens only once the main grid is initialized, and it clears the temporary
			// field, so it happens once.
			if (this._clientEventsTemporary != null && this.MainGrid._initialized)
			{
				this.RunBot.ClientEvents = this._clientEventsTemporary;
				this._clientEventsTemporary = null;
			}
		}
		#endregion

		#region SetID
		internal void SetID(string ID)
		{
			this.ID = ID;
		}
		#endregion

		#region CellIndexOffIncrement
		internal int CellIndexOffIncrement
		{
			get
			{
				// Adds 1 to cell indexes when the fields' XML attributes mark child bands, for the
				// extra cell such rows carry.
				if (this.Fields != null && this.Fields.XmlAttributes.ContainsKey("hasChildBands") && bool.Parse(this.Fields.XmlAttributes["hasChildBands"].ToString()))
				{
					return 1;
				}
				return 0;
			}
		}
		#endregion

		#region GroupByExpansionTDWith

		private int _groupByExpansionTDWith = 0;

		internal int GroupByExpansionTDWith
		{
			get
			{
				return _groupByExpansionTDWith;
			}

			set
			{
				_groupByExpansionTDWith = value;
			}

		}
		#endregion // GroupByExpansionTDWith

		#region ReinitFields
		protected override void ReinitFields()
		{
			// Without a data view nothing is reinitialized, not even the base fields.
			if (this.GetDataView() == null)
			{
				return;
			}
			if (this.Band != null)
			{
				ControlDataField current;
				// Band column settings are copied by key onto the bound fields: visible index,
				// width and templates. The hidden state is copied only for islands with a Level
				// above zero.
				foreach (GridField fieldSetting in this.Band.Columns)
				{
					current = this.Fields.FromKey(fieldSetting.Key);
					if (current != null)
					{
						current.VisibleIndex = fieldSetting.VisibleIndex;
						
						(current as GridField).Width = fieldSetting.Width;
						if (this.Level > 0)
						{
							current.HiddenInternal = fieldSetting.HiddenInternal;
						}
						if (fieldSetting is TemplateDataField)
						{
							((TemplateDataField)fieldSetting).CopyTemplatesTo(current as TemplateDataField);
						}
					}
				}
			}
			base.ReinitFields();
		}
		#endregion

		#endregion
	}
}
#endregion //ContainerGrid
