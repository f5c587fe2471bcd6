using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.Framework;
using HtmlTextWriter = System.Web.UI.HtmlTextWriter;
using HtmlStyle = System.Web.UI.WebControls.Style;
using UnitConverter = System.Web.UI.WebControls.UnitConverter;
using WebControl = System.Web.UI.WebControls.WebControl;
using Infragistics.Web.UI.Framework.Persistence;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using Infragistics.Web.UI.Layout;
using Infragistics.Web.UI.Base;
using Infragistics.Web.UI.GridControls.ImageUpload;
using System.Linq;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// A Data-Bound control for the web. 
    /// </summary>
    [DefaultProperty("DataSource")]
    [ToolboxData("<{0}:WebHierarchicalDataGrid runat=server Width=\"400px\" Height=\"350px\" />")]
    [ValidationProperty("ValidationProperty")]
    [Designer("Infragistics.Web.UI.Design.WebHierarchicalDataGridDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
    [UltraLicense("WebHierarchicalDataGrid")]
    [LicenseProvider(typeof(Infragistics.Web.UI.Framework.UltraLicenseProvider))]
    public class WebHierarchicalDataGrid : Infragistics.Web.UI.Framework.Data.HierarchicalDataBoundControlMain, IBand, IPostBackDataHandler, ITemplateCollection
    {
        #region Constants

        /// <summary>
        /// Default image of the expand button.
        /// </summary>
        public const string ExpandBtnImageUrl = "ighg_Expand.gif";

        /// <summary>
        /// Default image of the expand button when it is hovered.
        /// </summary>
        public const string ExpandBtnImageUrlHovered = "ighg_ExpandHover.gif";

        /// <summary>
        /// Default image of the expand button when it is pressed.
        /// </summary>
        public const string ExpandBtnImageUrlPressed = "ighg_ExpandPressed.gif";

        /// <summary>
        /// Default image of the collapse button.
        /// </summary>
        public const string CollapseBtnImageUrl = "ighg_Collapse.gif";

        /// <summary>
        /// Default image of the collapse button when it is hovered.
        /// </summary>
        public const string CollapseBtnImageUrlHovered = "ighg_CollapseHover.gif";

        /// <summary>
        /// Default image of the collapse button when it is pressed.
        /// </summary>
        public const string CollapseBtnImageUrlPressed = "ighg_CollapsePressed.gif";

        private const string ENABLEAJAX = "HG0";
        private const string AUTOGENERATECOLUMNS = "HG1";
        private const string ALTITEMCSS = "HG2";
        private const string FOOTERCAPTIONCSSCLASS = "HG3";
        private const string HEADERCAPTIONCSSCLASS = "HG4";
        private const string ITEMCSSCLASS = "HG5";
        private const string CELLSPACING = "HG6";
        private const string SHOWFOOTER = "HG7";
        private const string SHOWHEADER = "HG8";
        private const string AUTOGENERATEBANDS = "HG9";
        private const string EXPANDABLEAREACSSCLASS = "HG10";
        private const string MAXDATABINDDEPTH = "HG11";
        private const string KEY = "HG12";
        private const string ENABLERELATIVELAYOUT = "HG13";
        private const string EXPANSIONCOLUMNCSS = "HG14";
        private const string DEFAULTCOLUMNWIDTH = "HG15";
        private const string INITIALDATABINDDEPTH = "HG16";
        private const string DATAKEYFIELDS = "HG17";
        private const string INITIALEXPANDDEPTH = "HG18";
        private const string ISSELFREFERENCE = "HG19";

        #endregion //Constants

        #region Members

        internal static readonly object EventColumnMovedID = new object();
        internal static readonly object EventColumnResizedID = new object();
        // Grouping events
        private static readonly object EventGroupedColumnsChanging = new object();
        private static readonly object EventGroupedColumnsChanged = new object();
        // RowIsland
        private static readonly object EventRowIslandCreated = new object();
        private static readonly object EventRowIslandDataBinding = new object();
        private static readonly object EventRowIslandDataBound = new object();
        private static readonly object EventRowIslandsPopulating = new object();
        private static readonly object EventRowIslandsPopulated = new object();
        private static readonly object EventInitializeBand = new object();
        private static readonly object EventInitializeRow = new object();
        private static readonly object EventItemCommand = new object();
        private static readonly object EventHeaderCheckBoxClicked = new object();
        private static readonly object EventRecreateBandTemplates = new object();
        private static readonly object EventContainerGridDataBinding = new object();
        private static readonly object EventRowExpanded = new object();
        private static readonly object EventRowCollapsed = new object();
        private static readonly object EventGroupedRowInitialized = new object();

        private bool _isDataBound;
        private bool _bandsLoaded;

        //cache some memebers which are used frequently
        private ContainerGrid _gridView;
        private BandCollection _bands;
        private string _dataKeyFields = String.Empty;
        BandBehaviors _behaviors;
        GridFieldCollection _columnsCollection;
        GridBehaviorsImageButton _expandButton;
        GridBehaviorsImageButton _collapseButton;
        Infragistics.Web.UI.Framework.SlideFadeAnimation _expandCollapseAnimation;
        bool _dataBinding;
        HierarchicalGridGroupingSettings _groupingSettings;

        internal int loadPostDataChildCounter;
        internal string postDataKeyInternal;
        internal NameValueCollection postCollectionInternal;
        internal int raisePostDataChangedEventChildCounter;
        System.Nullable<bool> _enableEmptyRowIslands = new System.Nullable<bool>();

        internal bool _initialized;

        #endregion

        #region Events

        /// <devdoc>
        /// Returns the zero-based index of the active cell (i.e. the cell that has keyboard focus). 
        /// When the value is (-1,-1), no cell is active. 
        /// </devdoc>
        [LocalizedDescription("LD_E_ActiveCellChanged")]
        [GridBehavior(typeof(Activation))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("Activation.ActiveCellChanged")]
        public event ActiveCellChangedEventHandler ActiveCellChanged
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventActiveCellChangedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventActiveCellChangedID, value);
            }
        }

        /// <devdoc>
        /// Raised when the active grouped row changes.
        /// </devdoc>
        [LocalizedDescription("LD_E_ActiveGroupedRowChanged")]
        [GridBehavior(typeof(Activation))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("Activation.ActiveGroupedRowChanged")]
        public event ActiveGroupedRowChangedEventHandler ActiveGroupedRowChanged
        {
            add
            {
                GridView.GridEvents.AddHandler(ContainerGrid.EventActiveGroupedRowChangedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(ContainerGrid.EventActiveGroupedRowChangedID, value);
            }
        }

        /// <devdoc>
        /// Raised when a column is moved.  
        /// </devdoc>
        [LocalizedDescription("LD_WDG_E_ColumnMoved")]
        [GridBehavior(typeof(ColumnMoving))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("ColumnMoving.ColumnMoved")]
        public event ColumnMovedEventHandler ColumnMoved
        {
            add
            {
                // The handler is stored in two places: with the container grid for its own column
                // moves, and with this control for moves that arrive through ProcessCallBack. Both
                // stores must be updated together on add and on remove.
                GridView.GridEvents.AddHandler(WebDataGrid.EventColumnMovedID, value);
                Events.AddHandler(EventColumnMovedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventColumnMovedID, value);
                Events.RemoveHandler(EventColumnMovedID, value);
            }
        }

        /// <devdoc>
        /// Raised when a column is resized.  
        /// </devdoc>
        [LocalizedDescription("LD_WDG_E_ColumnResized")]
        [GridBehavior(typeof(ColumnResizing))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("ColumnResizing.ColumnResized")]
        public event ColumnResizedEventHandler ColumnResized
        {
            add
            {
                // As with ColumnMoved, the handler is stored both with the container grid and with
                // this control, which ProcessCallBack uses through OnColumnResized.
                GridView.GridEvents.AddHandler(WebDataGrid.EventColumnResizedID, value);
                Events.AddHandler(EventColumnResizedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventColumnResizedID, value);
                Events.RemoveHandler(EventColumnResizedID, value);
            }
        }

        /// <devdoc>
        /// Raised in client when row needs to be updated and if used in asynchronous editing mode
        /// </devdoc>
        [LocalizedDescription("LD_WDG_Updating_E_RowUpdating")]
        [GridBehavior(typeof(EditingCore))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("EditingCore.RowUpdating")]
        public event RowUpdatingHandler RowUpdating
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventRowUpdatingID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowUpdatingID, value);
            }
        }

        /// <devdoc>
        /// Raised in the client after a row is updated and from an asynchronous call
        /// </devdoc>
        [LocalizedDescription("LD_WDG_Updating_E_RowUpdated")]
        [GridBehavior(typeof(EditingCore))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("EditingCore.RowUpdated")]
        public event RowUpdatedHandler RowUpdated
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventRowUpdatedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowUpdatedID, value);
            }
        }

        /// <devdoc>
        /// Raised in the client before a row is deleted.
        /// </devdoc>
        [LocalizedDescription("LD_WDG_Deleting_E_RowDeleting")]
        [GridBehavior(typeof(EditingCore))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("EditingCore.RowsDeleting")]
        public event RowDeletingHandler RowsDeleting
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventRowDeletingID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowDeletingID, value);
            }
        }

        /// <devdoc>
        /// Raised in the client after a row is deleted.
        /// </devdoc>
        [LocalizedDescription("LD_WDG_Deleting_E_RowDeleted")]
        [GridBehavior(typeof(EditingCore))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("EditingCore.RowDeleted")]
        public event RowDeletedHandler RowDeleted
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventRowDeletedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowDeletedID, value);
            }
        }

        /// <devdoc>
        /// Raised in the client before a new row is added for bound columns.
        /// </devdoc>
        [LocalizedDescription("LD_WDG_AddNewRow_E_RowAdding")]
        [GridBehavior(typeof(EditingCore))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("EditingCore.RowAdding")]
        public event RowAddingHandler RowAdding
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventRowAddingID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowAddingID, value);
            }
        }

        /// <devdoc>
        /// Raised in the client after a new row is added for bound columns.
        /// </devdoc>
        [LocalizedDescription("LD_WDG_AddNewRow_E_RowAdded")]
        [GridBehavior(typeof(EditingCore))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("EditingCore.RowAdded")]
        public event RowAddedHandler RowAdded
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventRowAddedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowAddedID, value);
            }
        }

        /// <summary>
        /// Raised when a summary needs to be calculated by the grid and not assigned to a calculation method.
        /// </summary>
        [LocalizedDescription("LD_E_CalculateCustomSummary")]
        [GridBehavior(typeof(SummaryRow))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("SummaryRow.CalculateCustomSummary")]
        public event CalculateCustomSummaryHandler CalculateCustomSummary
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventCalculateCustomSummaryID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventCalculateCustomSummaryID, value);
            }
        }

        /// <summary>
        /// Raised when a summary needs to be calculated by the grid and not assigned to a calculation method.
        /// </summary>
        [LocalizedDescription("LD_E_CalculateSummary")]
        [GridBehavior(typeof(SummaryRow))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("SummaryRow.CalculateSummary")]
        public event CalculateCustomSummaryHandler CalculateSummary
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventCalculateSummaryID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventCalculateSummaryID, value);
            }
        }

        /// <summary>
        /// Raised when a summary has been calculated
        /// </summary>
        [LocalizedDescription("LD_E_SummaryCalculated")]
        [GridBehavior(typeof(SummaryRow))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("SummaryRow.SummaryCalculated")]
        public event SummaryCalculatedHandler SummaryCalculated
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventSummaryCalculatedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventSummaryCalculatedID, value);
            }
        }

        /// <summary>
        /// Raised when the grid is about to filter the data
        /// </summary>
        [LocalizedDescription("LD_E_DataFiltering")]
        [GridBehavior(typeof(Filtering))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("Filtering.DataFiltering")]
        public event DataFilteringHandler DataFiltering
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventDataFilteringID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventDataFilteringID, value);
            }
        }

        /// <summary>
        /// Raised after the grid filtering the data
        /// </summary>
        [LocalizedDescription("LD_E_DataFiltered")]
        [GridBehavior(typeof(Filtering))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("Filtering.DataFiltered")]
        public event DataFilteredHandler DataFiltered
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventDataFilteredID, value);

            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventDataFilteredID, value);

            }
        }

        /// <devdoc>
        /// Raised in the client after a page index changed has occurred.  If Paging is enabled and in server paging mode
        /// this event is raised after loading the new data asynchronously.
        /// </devdoc>
        [LocalizedDescription("LD_WDG_E_PageIndexChanged")]
        [GridBehavior(typeof(Paging))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("Paging.PageIndexChanged")]
        public event PageIndexChangedHandler PageIndexChanged
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventPageChangedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventPageChangedID, value);
            }
        }

        /// <devdoc>
        /// Raised when a cell selection changes.
        /// </devdoc>
        [LocalizedDescription("LD_E_CellSelectionChanged")]
        [GridBehavior(typeof(Selection))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("Selection.CellSelectionChanged")]
        public event SelectedCellEventHandler CellSelectionChanged
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventCellSelectionChangedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventCellSelectionChangedID, value);
            }
        }

        /// <devdoc>
        /// Raised when a row selection changes.
        /// </devdoc>
        [LocalizedDescription("LD_E_RowSelectionChanged")]
        [GridBehavior(typeof(Selection))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("Selection.RowSelectionChanged")]
        public event SelectedRowEventHandler RowSelectionChanged
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventRowSelectionChangedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventRowSelectionChangedID, value);
            }
        }

        /// <devdoc>
        /// Raised when a column selection changes.
        /// </devdoc>
        [LocalizedDescription("LD_E_ColumnSelectionChanged")]
        [GridBehavior(typeof(Selection))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("Selection.ColumnSelectionChanged")]
        public event SelectedColumnEventHandler ColumnSelectionChanged
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventColumnSelectionChangedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventColumnSelectionChangedID, value);
            }
        }

        /// <devdoc>
        /// Raised in the client after the a column has been sorted
        /// </devdoc>
        [LocalizedDescription("LD_WDG_E_ColumnSorted")]
        [GridBehavior(typeof(Sorting))]
        [LocalizedCategory("LC_Behavior")]
        [DisplayName("Sorting.ColumnSorted")]
        public event ColumnSortedHandler ColumnSorted
        {
            add
            {
                GridView.GridEvents.AddHandler(WebDataGrid.EventColumnSortedID, value);
            }
            remove
            {
                GridView.GridEvents.RemoveHandler(WebDataGrid.EventColumnSortedID, value);
            }
        }
        #endregion //Events

        #region DesignMode
        /// <summary>
        /// Indicates whether the control is on designMode or not(Session is not null).
        /// </summary>
        protected internal new bool DesignMode
        {
            get
            {
                return base.DesignMode;
            }
        }
        #endregion //DesignMode

        #region Bands Properties
        /// <summary>
        /// Returns true if the Bands collection should be persisted. This method is used in designtime.
        /// </summary>
        protected bool ShouldSerializeBands()
        {
            return true;
        }

        /// <devdoc>
        /// Gets a collection of child <see cref="Band"/> definitions for the current Band.
        /// </devdoc>
        [Editor("Infragistics.Web.UI.Design.BandTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_WHDG_P_Bands")]
        [BandEditorBrowsable(false)]
        public BandCollection Bands
        {
            get
            {
                if (_bands == null)
                {
                    _bands = new BandCollection();
                    _bands.InitializeReferences(this, this);

                    if (IsTrackingViewState)
                        ((IStateManager)_bands).TrackViewState();
                }

                return _bands;
            }
        }

        /// <summary>
        /// Returns the value: true if the <see cref="Bands" /> property has been set/populated, false otherwise.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasBands
        {
            get { return _bands != null; }
        }

        internal System.Nullable<bool> EnableEmptyRowIslandsInternal
        {
            get { return _enableEmptyRowIslands; }
        }
        bool IBand.EnableEmptyRowIslands
        {
            get
            {
                // The value is computed once and then cached. A later change to the behaviors is
                // not seen unless the setter assigns the value again.
                if (!_enableEmptyRowIslands.HasValue)
                    ResolveEnableEmptyRowIslands(this);

                return _enableEmptyRowIslands.HasValue ? _enableEmptyRowIslands.Value : false;
            }
            set { _enableEmptyRowIslands = value; }
        }

        internal void ResolveEnableEmptyRowIslands(IBand band)
        {
            bool enable = false;
            // A behavior on the grid's own collection takes precedence over one found on the given
            // band.
            IEmptyRowIslands emptyRowIslands = FindEmptyRowsBehavior(Behaviors);
            if (emptyRowIslands == null)
            {
                emptyRowIslands = FindEmptyRowsBehavior(band.Behaviors);
            }

            if (emptyRowIslands != null)
            {
                enable = true;

                // Inheritance pushes the setting down to the child bands. Child bands that have no
                // behaviors of their own do not otherwise resolve this setting.
                if(emptyRowIslands is IInheritableBehavior && ((IInheritableBehavior)emptyRowIslands).EnableInheritance)
                {
                    // we need to set the flag explicitly in this case
                    if(band.HasBands)
                        SetBandsEmptyRowIslands(band.Bands);
                }
            }

            band.EnableEmptyRowIslands = enable;
        }

        private IEmptyRowIslands FindEmptyRowsBehavior(Behaviors behaviors)
        {
            IEmptyRowIslands emptyRowIslands, result = null;

            foreach(GridBehavior behavior in behaviors)
            {
                emptyRowIslands = behavior as IEmptyRowIslands;

                if (emptyRowIslands != null && emptyRowIslands.EnablesEmptyRowIslands)
                {
                    result = emptyRowIslands;
                    break;
                }
            }

            return result;
        }

        private void SetBandsEmptyRowIslands(BandCollection bands)
        {
            if (bands == null || bands.Count == 0)
                return;

            IEmptyRowIslands emptyRowIslands;
            bool set, inherit;

            foreach (IBand band in bands)
            {
                emptyRowIslands = null;
                set = false;
                inherit = false;

                // A band with no behaviors inherits the setting, and so do its children. A band
                // with behaviors but no empty-row-islands behavior is switched off, and its
                // subtree is left untouched.
                if (!band.BandHasBehaviors)
                {
                    inherit = set = true;
                }
                else
                {
                    emptyRowIslands = FindEmptyRowsBehavior(band.Behaviors);

                    if (emptyRowIslands != null)
                    {
                        set = true;
                        inherit = emptyRowIslands is IInheritableBehavior && ((IInheritableBehavior)emptyRowIslands).EnableInheritance;
                    }
                }

                band.EnableEmptyRowIslands = set;

                if (band.HasBands)
                {
                    if (inherit)
                    {
                        SetBandsEmptyRowIslands(band.Bands);
                    }
                }
            }
        }

        bool IBand.HasEmptyRowIslandBands
        {
            get
            {
                foreach (IBand band in Bands)
                {
                    if (band.EnableEmptyRowIslands)
                        return true;
                }

                // A self-referencing grid repeats its own band as the child level, so its own flag
                // counts as a child band's flag.
                if (IsSelfReference && ((IBand)this).EnableEmptyRowIslands)
                    return true;

                return false;
            }
        }

        #endregion //Bands Properties

        #region Grid

        /// <summary>
        /// Returns true if the GridView property should be persisted. This method is used in designtime.
        /// </summary>
        protected bool ShouldSerializeGridView()
        {
            return true;
        }

        /// <devdoc>
        /// References the ContainerGrid subcontrol.
        /// </devdoc>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContainerGrid GridView
        {
            get
            {
                if (_gridView == null)
                    CreateGridView();
                return _gridView;
            }
        }

        private void CreateGridView()
        {
            // The container grid is level 0 and uses the grid itself as its band. RowIslandCreated
            // is raised for it as well, which happens the first time GridView is reached.
            _gridView = new ContainerGrid(this, null, null);
            _gridView.Level = 0;
            _gridView.Band = this;
            Controls.Add(_gridView);

            OnRowIslandCreated(new RowIslandEventArgs(_gridView));
        }
        #endregion //Grid

        #region RootDataMember

        /// <devdoc>
        /// Gets/sets the RootDataMember value.
        /// 
        /// HierarchicalDataSourceView.RootDataMember
        ///
        /// Gets the top level collection for this
        /// HierarchicalDataSourceView.  Provides
        /// support for DataSources that do not have a single name for top level collections.  For example,
        /// ADO.NET DataSet objects do not have a root data member,
        /// therefore callers should set this property to the name 
        /// of a DataTable that exists in the DataSet.  For XmlDocument objects, callers should
        /// typically not worry about this property, in which case,
        /// an empty string will work because XmlDocuments have
        /// a standard collection of root data nodes.
        /// </devdoc>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string RootDataMember
        {
            get
            {
                return base.RootDataMember;
            }
            set
            {
                base.RootDataMember = value;
            }
        }
        #endregion //RootDataMember

        #region DataBindingManager

        /// <devdoc>
        /// Gets the DataBindingManager value.
        /// </devdoc>
        protected internal HierarchicalGridBindingManager DataBindingManager
        {
            get
            {
                return (HierarchicalGridBindingManager)base.DataBindingManager;
            }
        }

        #endregion //DataBindingManager

        #region OnLoad

        /// <devdoc>
        /// Ensures the default editors and, on postback, raises RecreateBandTemplates for every band.
        /// </devdoc>        
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
            {
                SharedGridEditorsLoader.EnsureDefaultEditors(this);

                // Band templates are recreated on every postback, so the controls they contain
                // exist again before their posted state is processed.
                if (Page != null && Page.IsPostBack)
                {
                    RaiseRecreateBandTemplates(this);
                }
            }
        }
        #endregion // OnLoad

        #region OnInit

        /// <devdoc>
        /// Initializes the grid.
        /// </devdoc>
        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            _initialized = true;
            GridView.CopyClientEventsToRunBot();
        }

        #endregion //OnInit

        #region OnUnload

        /// <devdoc>
        /// Notifies the bands that the grid is unloading.
        /// </devdoc>
        protected override void OnUnload(EventArgs e)
        {
            NotifyBandUnload(this);
            base.OnUnload(e);
        }

        #endregion //OnUnload

        #region OnPreRender

        /// <devdoc>
        /// Private predrender event used to prepare control for rendering.
        /// </devdoc>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // we need to load the bands bot here only if we did not load them during data binding
            if (!_bandsLoaded)
                NotifyBandLoad(this);
        }
        #endregion // OnPreRender

        #region InitBand()

        /// <devdoc>
        /// This recursive method initializes band and its child bands.
        /// </devdoc>
        /// <param name="band">An instance of a band</param>
        private void InitBand(IBand band)
        {
            BandEventArgs bArgs = new BandEventArgs(band);

            OnInitializeBand(bArgs);

            //initBands.
            foreach (IBand b in band.Bands)
            {
                InitBand(b);
            }

            if (band.HasColumns)
            {
                // Every visible index is saved first and reset to -1, then all of them are
                // assigned again. Because of this, each assignment goes through the VisibleIndex
                // setter against a collection where no other column yet claims that slot.
                int[] realIndexes = new int[band.Columns.Count];

                for (int i = 0; i < band.Columns.Count; i++)
                {
                    realIndexes[i] = band.Columns[i].VisibleIndex;
                    ((IVisibleItem)band.Columns[i]).VisibleIndex = -1;
                }

                for (int i = 0; i < band.Columns.Count; i++)
                {
                    band.Columns[i].VisibleIndex = realIndexes[i];
                }
            }
        }
        #endregion //InitBand()
                
        #region " RefreshBehaviors "

        /// <summary>
        /// This method should be called after adding/removing behaviors in order to initialize the grid and the attached behaviors.
        /// </summary>
        public void RefreshBehaviors()
        {
            // This method reaches _gridView directly. It therefore assumes the container grid was
            // already created, for example through GridView or EnsureChildControls.
            _gridView.DeleteBehaviors();
            _gridView.Behaviors.LoadBehaviors();
            _gridView.RequireDataBinding(true);
            _gridView.RequireRecordsClear = true;
        }

        #endregion

        #region DataBind

        /// <summary>
        /// Binds the webHierarchicalDataGrid and its Bands to a data source.
        /// </summary>
        public override void DataBind()
        {
            try
            {
                // When binding is load-on-demand, the rows cannot be expanded deeper than they are
                // bound. For example, bind depth 1 with expand depth 2 throws, and so does expand
                // depth -1 (expand all levels).
                if (this.InitialDataBindDepth != -1)
                {
                    if (this.InitialExpandDepth > this.InitialDataBindDepth || InitialExpandDepth == -1)
                    {
                        throw new Exception(SR.GetString("LD_WHDG_InitExapndDepthException"));
                    }
                }
                // This is a reentrancy guard. A DataBind call made during a bind, such as from an
                // event handler, returns at once. Every exit path below must clear the flag, or
                // later binds would be skipped.
                if (_dataBinding)
                {
                    //we already do databinding in the moment

                    return;
                }
                else
                {
                    _dataBinding = true;
                }

                // On a first request that has already bound once, the grid does not bind again.
                // Postbacks still rebind.
                if (this._isDataBound && Page != null && !Page.IsPostBack)
                {
                    _dataBinding = false;
                    return;
                }

                InitBand(this);

                // DataSource and DataSourceID together are not allowed. The flag is cleared before
                // the throw so that the catch below leaves the grid able to bind again.
                if (this.DataSource != null && this.DataSourceID.Length > 0)
                {
                    _dataBinding = false;
                    throw new InvalidOperationException(SR.GetString("DataBot_MultipleDataSources", new object[] { this.ID }));
                }


                //retrieve the data source - and do nothing if there is no DataSource or DataMember
                object dataSource = GetDataSource() ?? this.DataSource;

                // No data source is not treated as an error. The grid is marked as needing no
                // binding, so EnsureDataBound does not keep retrying.
                if (dataSource == null)
                {
                    this._dataBinding = false;
                    RequiresDataBinding = false;
                    return;
                }

                if (InitialDataBindDepth > -1 && !Infragistics.Web.UI.Framework.AppSettings.IsAjaxPostBack)
                {
                    SharedGridEditorsLoader loader = SharedGridEditorsLoader.GetSharedGridEditorsLoader(GridView, false);
                    // The shared editors loader is set to state 3 and given the grid only once per
                    // request. Ajax postbacks skip this step.
                    if (loader != null && loader.Flag != 3)
                    {
                        loader.Flag = 3;
                        loader.SetGrid(GridView);
                    }
                }

                //Automatically insert bands here
                FillBands(dataSource);
                // The bands are loaded here, after FillBands has created any generated child
                // bands, so new bands receive OnLoad as well. The _bandsLoaded flag stops
                // OnPreRender from loading them a second time.
                NotifyBandLoad(this);
                _bandsLoaded = true;

                OnDataBinding(EventArgs.Empty);
                // Validation runs after the DataBinding event, so the page's handlers can still
                // set DataKeyFields before the check.
                ValidateBands();

                GridView.DataBind();
                RequiresDataBinding = false;
                MarkAsDataBound();
                _isDataBound = true;
                OnDataBound(EventArgs.Empty);

                this._dataBinding = false;
            }
            catch (Exception ex)
            {
                // Where there is an inner exception, its stack trace is shown instead. The message
                // itself always comes from the outer exception.
                string errorDetails = ex.StackTrace;
                if (ex.InnerException != null)
                    errorDetails = ex.InnerException.StackTrace;

                // When the error template accepts the error, the exception is swallowed and the
                // grid renders the template. Otherwise the exception is rethrown. Note that a
                // failure after _dataBinding was set leaves it true on this path.
                if (!GridView.InitErrorTemplate(ex.Message, errorDetails))
                {
                    throw ex;
                }
            }
        }

        private void ValidateBands()
        {
            ValidateBand(this);
        }

        private void ValidateBand(IBand band)
        {
            // Load-on-demand needs keys on any band that has child bands, so that child rows can
            // be found again later. A leaf band may have no keys.
            if (InitialDataBindDepth > -1 && String.IsNullOrEmpty(band.DataKeyFields) && band.HasBands && band.Bands.Count > 0)
            {
                throw new Exception(SR.GetString("WHDG_LoadOnDemandKeysException"));
            }
            foreach (IBand childBand in band.Bands)
            {
                ValidateBand(childBand);
            }
        }

        /// <summary>
        /// Gets a DataSourceView that can be used to retrieve this
        /// DataControl's fields and data.
        /// </summary>        
        internal virtual DataSourceObjectView GetDataView(string dataMember)
        {
            DataSourceObject dso = GetDataSourceObject(dataMember) as DataSourceObject;
            if (dso != null)
            {
                return dso.GetView(dataMember) as DataSourceObjectView;
            }

            return null;
        }

        internal virtual IDataSource GetDataSourceObject(string dataMember)
        {
            IDataSource ds = null;

            if (this.DataSource == null)
            {
                ds = GetDataSource() as IDataSource;
            }

            if (ds == null && this.DataSource == null)
            {
                return null;
            }

            DataSourceObject dataSource = CreateDataSourceObject(dataMember);
            dataSource.DataSource = (ds == null) ? this.DataSource : ds;
            return dataSource;
        }

        /// <summary>
        /// Creates the DataSourceObject used to retrieve the data of the specified data member.
        /// </summary>
        protected virtual DataSourceObject CreateDataSourceObject(string dataMember)
        {
            return new DataSourceObject(null, null) { DataMember = dataMember };
        }

        
        #region RaisePostDataChangedEvent
        protected override void RaisePostDataChangedEvent()
        {
            // On a full postback the grid rebinds if needed. On an Ajax postback it does so only
            // when this grid's own bot or its container grid's bot is handling the callback, so
            // updates meant for other controls do not rebind this grid.
            if (Page != null && Page.IsPostBack &&
                (!Infragistics.Web.UI.Framework.AppSettings.IsAjaxPostBack || 
                 (Infragistics.Web.UI.Framework.AppSettings.IsAjaxPostBack && 
                  (RunBot.IsCallback || GridView.RunBot.IsCallback))))
                
            {
                if (RequiresDataBinding)
                    DataBind();
            }
            RunBot.HandleRaisePostDataChangedEvent();
        }
        #endregion // RaisePostDataChangedEvent

        #endregion //DataBind

        #region Bands Datasource

        /// <devdoc>
        /// Fills the rest of the band hierarchy by using the band's datamember
        /// property.  If a datamember hasn't been specified then the next child band
        /// is automatically populated.
        /// </devdoc>
        protected internal virtual void FillBands(object dataSource)
        {
            // Bands are generated only when AutoGenerateBands is on. At run time a null source
            // stops generation, but at design time it continues.
            if (AutoGenerateBands == false || DesignMode == false && dataSource == null)
                return;

            IHierarchicalSchemaProvider schemaProvider = GetHierarchicalSchemaProvider(dataSource);
            if (schemaProvider == null)
                return;

            // The schema is walked only as deep as MaxDataBindDepth, where -1 means no limit.
            List<IHierarchicalSchemaView> schemaList = schemaProvider.GetHierarchicalSchema(MaxDataBindDepth);

            if (schemaList.Count == 0)
                return;

            IHierarchicalSchemaView schemaView;

            if (!string.IsNullOrEmpty(DataMember))
            {
                // When a DataMember is set, it must match one of the schema views. Otherwise the
                // first view is used as the root.
                schemaView = schemaList.Find(
                    delegate(IHierarchicalSchemaView schemaItem)
                    { return DataMember.Equals(schemaItem.DataMember); });

                if (schemaView == null)
                    throw new Exception(string.Format("Invalid data member: {0}", DataMember));
            }

            else
                schemaView = schemaList[0];

            FillBand(this, schemaView);
        }

        /// <devdoc>
        /// Recursive method to take information from the hierarchical schema and apply
        /// it to the bands that will be databound.
        /// </devdoc>
        protected void FillBand(IBand band, IHierarchicalSchemaView schemaView)
        {
            // The grid itself keeps its own DataMember. Child bands without a DataMember take the
            // one from the schema.
            if (String.IsNullOrEmpty(band.DataMember) && band != this)
                band.DataMember = schemaView.DataMember;

            if (String.IsNullOrEmpty(band.Key))
                band.Key = schemaView.DataMember;

            DataField[] primaryKey = schemaView.PrimaryKey;

            if (String.IsNullOrEmpty(band.DataKeyFields) && primaryKey != null && primaryKey.Length > 0)
            {
                string[] names = new string[primaryKey.Length];

                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = primaryKey[i].Name;
                }

                // A composite primary key becomes a comma-separated list. For example, keys
                // OrderID and LineNo give "OrderID,LineNo". Keys that are already set are never
                // overwritten.
                band.DataKeyFields = string.Join(",", names);
            }

            band.IsSelfReference = schemaView.IsSelfReference;

            foreach (IHierarchicalSchemaView child in schemaView.ChildViews)
            {
                // A band that already exists, whether declared in markup or generated earlier, is
                // matched by data member and filled in. Only data members with no match get a new
                // Band, and InitializeBand is raised only for those new bands.
                IBand childBand = band.Bands.FindByDataMember(child.DataMember);
                if (childBand != null)
                    FillBand(childBand, child);
                else
                {
                    childBand = new Band();
                    band.Bands.Add((Band)childBand);

                    // A newly added band needs the grid as its owner before it is filled, so that
                    // it can reach the grid.
                    if (band.Bands.ControlMain == null)
                        band.Bands.ControlMain = this;

                    FillBand(childBand, child);
                    BandEventArgs args = new BandEventArgs(childBand);
                    OnInitializeBand(args);
                }
            }
        }

        private void NotifyBandLoad(IBand band)
        {
            band.OnLoad();
            foreach (IBand childBand in band.Bands)
            {
                NotifyBandLoad(childBand);
            }
        }

        private void NotifyBandUnload(IBand band)
        {
            band.OnUnLoad();
            foreach (IBand childBand in band.Bands)
            {
                NotifyBandUnload(childBand);
            }
        }

        /// <devdoc>
        /// internal method to create the appropriate IHierarchicalSchemaProvider instance
        /// from the datasource if possible otherwise returns null
        /// </devdoc>
        protected internal IHierarchicalSchemaProvider GetHierarchicalSchemaProvider(object dataSource)
        {
            if (dataSource is IHierarchicalSchemaProvider)
                return (IHierarchicalSchemaProvider)dataSource;

            if (dataSource is DataSet)
                return new DataSetHierarchicalSchemaProvider((DataSet)dataSource);

            return null;
        }

        #endregion //Bands Datasource

        #region Clear Layout.

        /// <devdoc>
        /// Clears the columns and Bands collections
        /// </devdoc>
        protected internal virtual void ClearLayout()
        {
            Columns.Clear();

            // clear column settings
            ClearColumnSettings(Behaviors);

            Bands.Clear();
        }

        private void ClearColumnSettings(GridBehaviorCollection behaviors)
        {
            IColumnSettings columnSettings;
            IGridBehaviorContainer container;
            IClearBehaviorColumnInfo clear;

            foreach (GridBehavior behavior in behaviors)
            {
                columnSettings = behavior as IColumnSettings;
                if (columnSettings != null)
                    columnSettings.ColumnSettings.Clear();

                container = behavior as IGridBehaviorContainer;
                if (container != null)
                    ClearColumnSettings(container.Behaviors);

                clear = behavior as IClearBehaviorColumnInfo;
                if(clear != null)
                    clear.ClearBehaviorColumnInfo();
            }
        }

        #endregion //Clear Layout.

        #region Create Data-Binding Manager

        /// <devdoc>
        /// Creates the data binding manager.
        /// <para></para>
        /// Override this method if you want to use your own manager.
        /// </devdoc>
        /// <param name="control">A reference to the current control</param>
        /// <returns>A HierarchicalGridBindingManager instance.</returns>
        protected override DataBindingManager CreateDataBindingManager(WebControl control)
        {
            return new HierarchicalGridBindingManager(control);
        }

        #endregion //Create Data-Binding Manager
        
        #region Create Run-Bot
        /// <devdoc>
        /// Constructs a new HierarchicalGridBot object.
        /// </devdoc>
        protected override Infragistics.Web.UI.Framework.RunBot CreateRunBot()
        {
            return new HierarchicalGridBot(this);
        }
        #endregion // Create Run-Bot

        #region CreateRenderer

        /// <devdoc>
        /// Constructs a new HierarchicalGridRenderer object
        /// </devdoc>
        protected override RendererBase CreateRenderer()
        {
            return new HierarchicalGridRenderer();
        }

        /// <devdoc>
        /// Gets or sets the Renderer used to draw the control.
        /// </devdoc>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new HierarchicalGridRenderer Renderer
        {
            get { return base.Renderer as HierarchicalGridRenderer; }
            set { base.Renderer = value; }
        }

        #endregion //CreateRenderer

        #region EnableAjax

        /// <devdoc>
        /// Determines whether the WebHierarchicalDataGrid control will use Ajax or not.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        [LocalizedDescription("LD_WDG_P_EnableAjax"), DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        public bool EnableAjax
        {
            get
            {
                return RunBot.GetValue(ENABLEAJAX, true);

            }
            set
            {
                RunBot.SetValue(ENABLEAJAX, value);
            }
        }

        #endregion //EnableAjax

        #region AutoGenerateColumns

        /// <devdoc>
        /// Gets/sets if the grid columns are automatically created from the datasource.
        /// </devdoc>
        [LocalizedDescription("LD_WDG_P_AutoGenerateColumns"), DefaultValue(true)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Data")]
        public virtual bool AutoGenerateColumns
        {
            get
            {
                return RunBot.GetValue(AUTOGENERATECOLUMNS, true);

            }
            set
            {
                RunBot.SetValue(AUTOGENERATECOLUMNS, value);
            }
        }
        #endregion //AutoGenerateColumns

        #region AutoGenerateBands

        /// <devdoc>
        /// Gets/sets if the grid creates bands automatically from the datasource hierarchy.
        /// </devdoc>
        [LocalizedDescription("LD_WHDG_P_AutoGenerateBands"), DefaultValue(true)]
        [NotifyParentProperty(true)]
        [BandEditorBrowsable(false)]
        [LocalizedCategory("LC_Data")]
        public virtual bool AutoGenerateBands
        {
            get
            {
                return RunBot.GetValue(AUTOGENERATEBANDS, true);

            }
            set
            {
                RunBot.SetValue(AUTOGENERATEBANDS, value);
            }
        }


        #endregion //AutoGenerateBands

        #region MaxDataBindDepth

        /// <devdoc>
        /// Gets/sets how deep the Hierarchical Grid is allowed to auto-create.  This property is useful for
        /// creating grids with unlimted depth but no child-band recursion.
        /// A value of -1 indicates that there is no depth limit.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        [LocalizedDescription("LD_WHDG_P_MaxDataBindDepth"), DefaultValue(-1)]
        [LocalizedCategory("LC_Data")]
        public int MaxDataBindDepth
        {
            get
            {
                return RunBot.GetValue(MAXDATABINDDEPTH, -1);

            }
            set
            {
                RunBot.SetValue(MAXDATABINDDEPTH, value);
            }
        }


        #endregion //MaxDataBindDepth

        #region InitialDataBindDepth

        /// <devdoc>
        /// Gets/sets the initial depth to which the hierarchical grid is databound to generate the layout.
        /// If the value is -1, the whole hierarchical grid layout is generated.
        /// If the value is 0, the top level child band is generated.
        /// A positive value of n (greater than 0) indicates the nth-level child band.
        /// </devdoc>
        [LocalizedDescription("LD_WHDG_P_InitialDataBindDepth"), DefaultValue(0)]
        [LocalizedCategory("LC_Data")]
        [BandEditorBrowsable(false)]
        public int InitialDataBindDepth
        {
            get
            {
                return RunBot.GetValue(INITIALDATABINDDEPTH, 0);

            }
            set
            {
                RunBot.SetValue(INITIALDATABINDDEPTH, value);
            }
        }

        #endregion //InitialDataBindDepth

        #region InitialExpandDepth

        /// <devdoc>
        /// Gets/sets the initial depth to which the rows of hierarchical grid are automatically expanded.
        /// A value of -1 indicates that rows at all levels are expanded automatically.
        /// </devdoc>
        [LocalizedDescription("LD_WHDG_P_InitialExpandDepth"), DefaultValue(0)]
        [LocalizedCategory("LC_Data")]
        [BandEditorBrowsable(false)]
        public int InitialExpandDepth
        {
            get
            {
                return RunBot.GetValue(INITIALEXPANDDEPTH, 0);

            }
            set
            {
                RunBot.SetValue(INITIALEXPANDDEPTH, value);
            }
        }

        #endregion //InitialExpandDepth

        #region ClientEvents

        /// <summary>
        /// Specifies whether the ClientEvents property should be persisted (used in design-time).
        /// </summary>
        protected bool ShouldSerializeClientEvents()
        {
            return true;
        }

        /// <devdoc>
        /// Gets the ClientEvents value.
        /// </devdoc>
        [LocalizedDescription("LD_P_ClientEvents")]
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [BandEditorBrowsable(false)]
        public ContainerGridClientEvents ClientEvents
        {
            get
            {
                return GridView.ClientEvents;
            }
        }

        #endregion //ClientEvents

        #region ColumnResizingAutoPostBackFlags

        /// <summary>
        /// Specifies whether the AutoPostBackFlags property should be persisted (used in design-time).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeAutoPostBackFlags()
        {
            return _autoPostBackFlags != null && !_autoPostBackFlags.IsEmpty;
        }

        private DataGridAutoPostBackFlags _autoPostBackFlags;

        /// <summary>
        /// Gets the container object for the auto postback settings of the WebHierarchicalDataGrid control.
        /// </summary>
        [LocalizedDescription("LD_P_ColumnResizingAutoPostBackFlags")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [NotifyParentProperty(true)]
        public DataGridAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                if (_autoPostBackFlags == null)
                    _autoPostBackFlags = new DataGridAutoPostBackFlags(IsTrackingViewState);

                return _autoPostBackFlags;
            }
        }

        #endregion //ColumnResizingAutoPostBackFlags

        #region ExpandButton

        /// <devdoc>
        /// Gets a reference to the GridBehaviorsImageButton object used to customize
        /// the plus button that is shown when a row is collapsed.
        /// </devdoc>
        [LocalizedDescription("LD_WHDG_P_ExpandButton")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedCategory("LC_Appearance")]
        public GridBehaviorsImageButton ExpandButton
        {
            get
            {
                if (_expandButton == null)
                {
                    InitializeExpandButton();
                }

                return _expandButton;
            }
        }

        /// <summary>
        /// Returns true if there was an instance of ExpandButtonImage associated with the object, false otherwise.
        /// </summary>
        internal bool HasExpandButton
        {
            get
            {
                return this._expandButton != null;
            }
        }

        private void InitializeExpandButton()
        {
            GridBehaviorsImageButton btn = new GridBehaviorsImageButton(this.RunBot, "", SR.GetString("LD_WHDG_ExpandBtnToolTip"));
            if (_expandButton != null)
            {
                btn.AltText = this._expandButton.AltText;
                btn.ImageUrl = this._expandButton.ImageUrl;
                btn.HoverImageUrl = this._expandButton.HoverImageUrl;
                btn.PressedImageUrl = this._expandButton.PressedImageUrl;
            }
            _expandButton = btn;

            _expandButton.SetupDefaultImages(ExpandBtnImageUrl, ExpandBtnImageUrlHovered, ExpandBtnImageUrlPressed);
        }

        #endregion //ExpandButton

        #region CollapseButton

        /// <devdoc>
        /// Gets a reference to the GridBehaviorsImageButton object used to customize the
        /// minus button that is shown when the row is expanded.
        /// </devdoc>
        [LocalizedDescription("LD_WHDG_P_CollapseButton")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedCategory("LC_Appearance")]
        public GridBehaviorsImageButton CollapseButton
        {
            get
            {
                if (_collapseButton == null)
                {
                    InitializeCollapseButton();
                }

                return _collapseButton;
            }
        }

        /// <summary>
        /// Returns true if there was an instance of CollapseButtonImage associated with the object, false otherwise.
        /// </summary>
        internal bool HasCollapseButton
        {
            get
            {
                return this._collapseButton != null;
            }
        }

        private void InitializeCollapseButton()
        {
            GridBehaviorsImageButton btn = new GridBehaviorsImageButton(this.RunBot, "", SR.GetString("LD_WHDG_CollapseBtnToolTip"));
            if (_collapseButton != null)
            {
                btn.AltText = this._collapseButton.AltText;
                btn.ImageUrl = this._collapseButton.ImageUrl;
                btn.HoverImageUrl = this._collapseButton.HoverImageUrl;
                btn.PressedImageUrl = this._collapseButton.PressedImageUrl;
            }

            _collapseButton = btn;

            _collapseButton.SetupDefaultImages(CollapseBtnImageUrl, CollapseBtnImageUrlHovered, CollapseBtnImageUrlPressed);
        }

        #endregion //CollapseButton

        #region GroupingSettings

        /// <devdoc>
        /// Gets the grouping settings of the webHierarchicalDataGrid.
        /// </devdoc>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WHDG_P_GroupingSettings")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public HierarchicalGridGroupingSettings GroupingSettings
        {
            get
            {
                return ((IBand)this).GroupingSettings as HierarchicalGridGroupingSettings;
            }
        }

        #region IBand GroupingSettings Members

        GroupingSettings IBand.GroupingSettings
        {
            get
            {
                if (_groupingSettings == null)
                {
                    _groupingSettings = new HierarchicalGridGroupingSettings(this);
                    if (IsTrackingViewState)
                        ((IStateManager)_groupingSettings).TrackViewState();
                }

                return _groupingSettings;
            }
        }

        #endregion //IBand GroupingSettings Members

        #endregion //GroupingSettings

        #region BehaviorEvents

        private GridHierarchicalBehaviorEvents _functionalEvents;

        /// <summary>
        /// Gets a utility class that defines functional events where the logic is defined in the grid. 
        /// This is used to allow behaviors to attach to these functional events and extend the logic where applicable.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridHierarchicalBehaviorEvents BehaviorEvents
        {
            get
            {
                if (_functionalEvents == null)
                {
                    _functionalEvents = new GridHierarchicalBehaviorEvents(this);
                }
                return _functionalEvents;
            }
        }

        #endregion // BehaviorEvents

        #region EditorProviders

        /// <devdoc>
        /// Gets a value that determines the associations between data types and specific editor implementations.
        /// </devdoc>
        [MergableProperty(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_P_EditorProviders")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue((string)null)]
        [TypeConverter("Infragistics.Web.UI.Design.ExpandableCollectionConverter,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]        
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.EditorProvidersUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [BandEditorBrowsable(false)]
        public EditorProviderCollection EditorProviders
        {
            get { return GridView.EditorProviders; }
        }

        /// <summary>
        /// Returns true if the property has any objects added to it, false otherwise
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasEditorProviders
        {
            get { return GridView.HasEditorProviders; }
        }
        #endregion //EditorProviders

        #region ExpandCollapseAnimation

        /// <devdoc>
        /// Gets the ExpandCollapseAnimation property. Controlls sliding animation when a row is expanded or collapsed.
        /// </devdoc>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDescription("LD_WHDG_P_ExpandCollapseAnimation")]
        [LocalizedCategory("LC_Behavior")]
        [BandEditorBrowsable(false)]
        public SlideFadeAnimation ExpandCollapseAnimation
        {
            get
            {
                if (_expandCollapseAnimation == null)
                    _expandCollapseAnimation = new SlideFadeAnimation(this.RunBot, "ExpandCollapseAnimation", 0, 0, 0, 0);
                return _expandCollapseAnimation;
            }
        }

        /// <summary>
        /// Specifies whether the ExpandCollapseAnimation property should be persisted (used in design-time).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]

        protected bool ShouldSerializeExpandCollapseAnimation()
        {
            return _expandCollapseAnimation != null && !_expandCollapseAnimation.IsEmpty;
        }

        /// <summary>
        /// Resets the ExpandCollapseAnimation property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetExpandCollapseAnimation()
        {
            if (ShouldSerializeExpandCollapseAnimation())
                ExpandCollapseAnimation.Reset();
        }

        #endregion //ExpandCollapseAnimation

        #region AltItemCssClass

        /// <devdoc>
        /// A CSS Class which alternating rows should render.
        /// </devdoc>
        [DefaultValue("")]
        [LocalizedDescription("LD_WDG_P_AltItemCssClass")]
        [LocalizedCategory("LC_Appearance")]
        public string AltItemCssClass
        {
            get
            {
                return RunBot.GetValue(ALTITEMCSS, string.Empty);
            }
            set
            {
                RunBot.SetValue(ALTITEMCSS, value);
            }
        }

        #endregion //AltItemCssClass		
        
        #region FooterCaptionCssClass

        /// <devdoc>
        /// CSS class for column footers.
        /// </devdoc>
        [DefaultValue("")]
        [LocalizedDescription("LD_WDG_P_FooterCssClass")]
        [LocalizedCategory("LC_Appearance")]
        public string FooterCaptionCssClass
        {
            get
            {
                return RunBot.GetValue(FOOTERCAPTIONCSSCLASS, string.Empty);
            }
            set
            {
                RunBot.SetValue(FOOTERCAPTIONCSSCLASS, value);
            }
        }

        #endregion //FooterCaptionCssClass

        #region HeaderCaptionCssClass

        /// <devdoc>
        /// CSS class for column headers.
        /// </devdoc>
        [LocalizedDescription("LD_WDG_P_HeaderCssClass")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string HeaderCaptionCssClass
        {
            get
            {
                return RunBot.GetValue(HEADERCAPTIONCSSCLASS, string.Empty);
            }
            set
            {
                RunBot.SetValue(HEADERCAPTIONCSSCLASS, value);
            }
        }

        #endregion //HeaderCaptionCssClass

        #region ItemCssClass

        /// <devdoc>
        /// CSS class for items.
        /// </devdoc>
        [LocalizedDescription("LD_WDG_P_ItemCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string ItemCssClass
        {
            get
            {
                return RunBot.GetValue(ITEMCSSCLASS, string.Empty);
            }
            set
            {
                RunBot.SetValue(ITEMCSSCLASS, value);
            }
        }

        #endregion //ItemCssClass

        #region ExpandableAreaCssClass

        /// <summary>
        /// CSS class for expendable area - the space allocated under expanded rows
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_WHDG_P_ExpandableAreaCssClass")]
        [LocalizedCategory("LC_Appearance")]
        public string ExpandableAreaCssClass
        {
            get
            {
                return RunBot.GetValue(EXPANDABLEAREACSSCLASS, string.Empty);
            }
            set
            {
                RunBot.SetValue(EXPANDABLEAREACSSCLASS, value);
            }
        }

        #endregion //ExpandableAreaCssClass

        #region ExpansionColumnCss

        /// <summary>
        /// CSS class for the first column (the one which promts the user to expand a grid)
        /// </summary>
        [LocalizedDescription("LD_WHDG_P_ExpansionColumnCss"), DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string ExpansionColumnCss
        {
            get
            {
                return RunBot.GetValue(EXPANSIONCOLUMNCSS, string.Empty);
            }
            set
            {
                RunBot.SetValue(EXPANSIONCOLUMNCSS, value);
            }
        }

        #endregion //ExpansionColumnCss

        #region " DefaultColumnWidth "

        /// <summary>
        /// Gets or Sets the width of columns in the grid
        /// </summary>
        [DefaultValue(typeof(Unit), "")]
        [LocalizedDescription("LD_WDG_P_DefaultColumnWidth")]        
        [NotifyParentProperty(true)]
        public Unit DefaultColumnWidth
        {
            get 
            {
                return RunBot.GetValue(DEFAULTCOLUMNWIDTH, Unit.Empty);
            }
            set
            {
                // Any negative amount is rejected, whatever the unit type. Unit.Empty has value 0,
                // so it passes.
                if (value.Value < 0)
                {
                    throw new Exception(SR.GetString("WDG_DefaultColumnWidth_Exception"));
                }
                RunBot.SetValue(DEFAULTCOLUMNWIDTH, value);
            }
        }

        #endregion

        #region " CellSpacing "
        /// <summary>
        /// Gets/sets the cell spacing
        /// </summary>
        [DefaultValue(0)]
        [LocalizedDescription("LD_WDG_P_CellSpacing")]
        [LocalizedCategory("LC_Appearance")]
        public int CellSpacing
        {
            get
            {
                return RunBot.GetValue(CELLSPACING, 0);
            }
            set
            {
                RunBot.SetValue(CELLSPACING, value);
            }
        }
        #endregion 

        #region ShowFooter

        /// <summary>
        /// Gets or Sets a value that determines whether to show column footers
        /// </summary>
        [LocalizedDescription("LD_Band_P_ShowFooter"), DefaultValue(false)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Layout")]
        public bool ShowFooter
        {
            get
            {
                return RunBot.GetValue(SHOWFOOTER, false);
            }
            set
            {
                RunBot.SetValue(SHOWFOOTER, value);
                BehaviorEvents.OnShowFooterChanged(this);
            }
        }
        #endregion 

        #region ShowHeader

        /// <summary>
        /// Gets or Sets a value that determines whether to show column headers
        /// </summary>
        [LocalizedDescription("LD_Band_P_ShowHeader"), DefaultValue(true)]
        [LocalizedCategory("LC_Layout")]
        [NotifyParentProperty(true)]
        public bool ShowHeader
        {
            get
            {
                return RunBot.GetValue(SHOWHEADER, true);
            }
            set
            {
                RunBot.SetValue(SHOWHEADER, value);
                BehaviorEvents.OnShowHeaderChanged(this);
            }
        }
        #endregion 

        #region EnableDataViewState

        /// <devdoc>
        /// Gets/sets a value that indicates whether to enable data in viewstate.
        /// </devdoc>
        [PersistenceIgnore]
        [DefaultValue(false)]
        [LocalizedDescription("LD_WDG_P_EnableDataViewState")]
        [LocalizedCategory("LC_Data")]
        [BandEditorBrowsable(false)]
        public bool EnableDataViewState
        {
            get
            {
                object value = this.ViewState["EnableDataViewState"];
                if (value == null)
                    return false;
                else
                    return (bool)value;
            }
            set
            {
                this.ViewState["EnableDataViewState"] = value;
            }
        }
        #endregion

        #region EnableRelativeLayout

        /// <devdoc>
        /// A flag controlling whether the Hierarchical Grid will generate the layout from the data
        /// on postback or wait until client-side callbacks occur 
        /// </devdoc>
        [LocalizedDescription("LD_WDG_P_EnableRelativeLayout")]
        [LocalizedCategory("LC_Layout")]
        [DefaultValue(false)]
        [BandEditorBrowsable(false)]
        public virtual bool EnableRelativeLayout
        {
            get
            {
                return RunBot.GetValue(ENABLERELATIVELAYOUT, false);

            }
            set
            {
                RunBot.SetValue(ENABLERELATIVELAYOUT, value);
            }
        }

        #endregion //EnableRelativeLayout
        #region Width

        /// <summary>
        /// Gets or sets the width of the WebGrid control in pixel or percentage.
        /// </summary>
        public override Unit Width
        {
            set
            {
                base.Width = value;

                // A percentage width is applied to the outer control. The inner grid then fills it
                // at 100%, so the percentage is not applied twice.
                if (value.Type == UnitType.Percentage)
                {
                    GridView.Width = Unit.Percentage(100);
                }
                else
                {
                    GridView.Width = value;
                }
            }
            get
            {
                return base.Width;
            }
        }

        #endregion //Width

        #region Height

        /// <summary>
        /// Gets or sets the height of the WebGrid control in pixel or percentage.
        /// </summary>
        public override Unit Height
        {
            set
            {
                base.Height = value;

                // The same rule as Width: the outer control takes the percentage and the inner
                // grid fills it.
                if (value.Type == UnitType.Percentage)
                {
                    GridView.Height = Unit.Percentage(100);
                }
                else
                {
                    GridView.Height = value;
                }
            }
            get
            {
                return base.Height;
            }
        }

        #endregion //Height

        #region StyleSetPath

        /// <summary>
        /// Overrides the default StyleSetPath and using the Behavior, SubGridRenderer, etc. the default path is set in the Grid.
        /// </summary>
        [BandEditorBrowsable(false)]
        public override string StyleSetPath
        {
            get
            {
                return base.StyleSetPath;
            }
            set
            {
                base.StyleSetPath = value;
            }
        }

        #endregion //StyleSetPath

        #region StyleSetName

        /// <summary>
        /// Overrides the default StyleSetName and using the Behavior, SubGridRenderer, etc. the default name is set in the Grid.
        /// </summary>
        [BandEditorBrowsable(false)]
        public override string StyleSetName
        {
            get
            {
                return base.StyleSetName;
            }
            set
            {
                base.StyleSetName = value;
            }
        }

        #endregion //StyleSetName

        #region Enabled

        /// <devdoc>
        /// Gets/sets If the grid is enabled
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        #endregion //Enabled

        #region EnableTheming

        /// <devdoc>
        /// Gets/sets if the grid uses theming.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override bool EnableTheming
        {
            get
            {
                return base.EnableTheming;
            }

            set
            {
                base.EnableTheming = value;
            }
        }

        #endregion //EnableTheming

        #region EnableViewState

        /// <devdoc>
        /// Gets/sets if the grid's state is maintained.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override bool EnableViewState
        {
            get
            {
                return base.EnableViewState;
            }
            set
            {
                base.EnableViewState = value;
            }
        }

        #endregion //EnableViewState

        #region Visible

        /// <devdoc>
        /// Gets/sets if the grid visible.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        #endregion //Visible

        #region DataSourceID

        /// <devdoc>
        /// Gets/sets the ID of the DataSource.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override string DataSourceID
        {
            get
            {
                return base.DataSourceID;
            }
            set
            {
                base.DataSourceID = value;
            }
        }

        #endregion //DataSourceID

        #region ID
        /// <summary>
        /// Returns the value of the id associated with the current control.
        /// </summary>
        [BandEditorBrowsable(false)]
        public override string ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }
        #endregion //ID

        #region AccessKey

        /// <devdoc>
        /// Gets/sets the AccessKey value.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override string AccessKey
        {
            get
            {
                return base.AccessKey;
            }
            set
            {
                base.AccessKey = value;
            }
        }

        #endregion //AccessKey

        #region BackColor
        /// <devdoc>
        /// Gets/sets the BackColor of the grid.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override System.Drawing.Color BackColor
        {
            // The style properties in this group are read from and written to the container grid,
            // not to the outer control's own style.
            get
            {
                return GridView.BackColor;
            }
            set
            {
                GridView.BackColor = value;
            }
        }

        #endregion //BackColor

        #region BorderColor
        /// <devdoc>
        /// Gets/sets the BorderColor of the grid.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override System.Drawing.Color BorderColor
        {
            get
            {
                return GridView.BorderColor;
            }
            set
            {
                GridView.BorderColor = value;
            }
        }

        #endregion //BorderColor

        #region BorderStyle
        /// <devdoc>
        /// Gets/Sets the BorderStyle used by the grid.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override System.Web.UI.WebControls.BorderStyle BorderStyle
        {
            get
            {
                return GridView.BorderStyle;
            }
            set
            {
                GridView.BorderStyle = value;
            }
        }

        #endregion //BorderStyle

        #region BorderWidth
        /// <devdoc>
        /// Gets/sets the BorderWidth used by the grid.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override Unit BorderWidth
        {
            get
            {
                return GridView.BorderWidth;
            }
            set
            {
                GridView.BorderWidth = value;
            }
        }

        #endregion //BorderWidth

        #region CssClass
        /// <devdoc>
        /// Gets/Sets the cssclass used by the grid when rendered.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override string CssClass
        {
            get
            {
                return GridView.CssClass;
            }
            set
            {
                GridView.CssClass = value;
            }
        }

        #endregion //CssClass

        #region Font
        /// <devdoc>
        /// Gets/sets the font properties of the grid.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override FontInfo Font
        {
            get
            {
                return GridView.Font;
            }
        }
        #endregion //Font

        #region ForeColor
        /// <devdoc>
        /// Gets/sets foreground color used to display text in the control.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override Color ForeColor
        {
            get
            {
                return GridView.ForeColor;
            }
            set
            {
                GridView.ForeColor = value;
            }
        }

        #endregion //ForeColor

        #region SkinID
        /// <devdoc>
        /// The skin to apply to the control.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override System.String SkinID
        {
            get
            {
                return GridView.SkinID;
            }
            set
            {
                GridView.SkinID = value;
            }
        }

        #endregion //SkinID

        #region TabIndex
        /// <devdoc>
        /// Gets/sets the tab index value.
        /// </devdoc>
        [BandEditorBrowsable(false)]
        public override System.Int16 TabIndex
        {
            get
            {
                return GridView.TabIndex;
            }
            set
            {
                GridView.TabIndex = value;
            }
        }

        #endregion //TabIndex

        #region ToolTip
        /// <devdoc>
        /// Gets/sets a tooltip string which will be rendered next to 
        /// control when the mouse moves on the control.
        /// </devdoc>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string ToolTip
        {
            get
            {
                return base.ToolTip;
            }
            set
            {
                base.ToolTip = value;
            }
        }

        #endregion //ToolTip

        #region DataKeyFields

        /// <devdoc>
        /// Gets/sets the data key fields.
        /// </devdoc>
        [Editor("Infragistics.Web.UI.Design.BandSchemaDropDownUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [LocalizedDescription("LD_WDG_P_DataKeyFields")]
        [LocalizedCategory("LC_Data")]
        public virtual string DataKeyFields
        {
            get
            {
                return RunBot.GetValue(DATAKEYFIELDS, string.Empty);

            }
            set
            {
                RunBot.SetValue(DATAKEYFIELDS, value);
            }
        }
        #endregion //DataKeyFields

        #region DataMember

        /// <devdoc>
        /// Gets/Sets the name of the Data Source List this grid will use as a data source.
        /// </devdoc>
        public override string DataMember
        {
            get
            {
                return base.DataMember;
            }
            set
            {
                base.DataMember = value;
            }
        }
        #endregion //DataMember

        #region IsSelfReference

        /// <devdoc>
        /// Gets/sets whether this data is a self reference to the parent.
        /// </devdoc>
        [DefaultValue(false)]
        [LocalizedDescription("LD_WHDG_P_IsSelfReference")]
        [LocalizedCategory("LC_Data")]
        public virtual bool IsSelfReference
        {
            get
            {
                return RunBot.GetValue(ISSELFREFERENCE, false);

            }
            set
            {
                RunBot.SetValue(ISSELFREFERENCE, value);
            }
        }
        #endregion //IsSelfReference

        #region HasColumns

        /// <summary>
        /// Returns the value: true if the <see cref="Columns" /> property has been set/populated, false otherwise.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasColumns
        {
            get { return _columnsCollection != null; }
        }

        #endregion //HasColumns

        #region Columns

        /// <summary>
        /// Returns true if the Columns property should be persisted. This method is used in design-time.
        /// </summary>
        protected bool ShouldSerializeColumns()
        {
            return true;
        }

        /// <devdoc>
        /// A collection of column objects which describe the columns which make up the grid.
        /// </devdoc>
        [MergableProperty(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_WDG_P_Columns")]
        [LocalizedCategory("LC_Layout")]
        [Editor("Infragistics.Web.UI.Design.BandColumnsTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public GridFieldCollection Columns
        {
            get
            {
                if (_columnsCollection == null)
                {
                    _columnsCollection = new GridFieldCollection();
                    _columnsCollection.Band = this;
                    if (IsTrackingViewState)
                        ((IStateManager)_columnsCollection).TrackViewState();
                }

                return _columnsCollection;
            }
        }

        #endregion //Columns

        #region Rows
        /// <devdoc>
        /// Refers to the rows object.
        /// </devdoc>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridRecordCollection Rows
        {
            get
            {
                return GridView.Rows;
            }
        }

        #endregion //Rows

        #region Behaviors

        /// <devdoc>
        /// Gets additional functionality for the Band.
        /// </devdoc>
        [Editor("Infragistics.Web.UI.Design.BandBehaviorsTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [MergableProperty(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_P_Behaviors")]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue(null)]
        [TypeConverter("Infragistics.Web.UI.Design.ExpandableCollectionConverter,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Behaviors Behaviors
        {
            get
            {
                if (_behaviors == null)
                {
                    _behaviors = new BandBehaviors();
                    _behaviors.Owner = this;

                    if (IsTrackingViewState)
                        ((IStateManager)_behaviors).TrackViewState();
                }

                return _behaviors;
            }
        }

        #endregion //Behaviors
        #region BandHasBehaviors

        /// <summary>
        /// Returns the value: true if the <see cref="Behaviors" /> property has been set/populated, false otherwise. This is on band level, not the grid behaviors.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool BandHasBehaviors
        {
            get { return _behaviors != null; }
        }

        #endregion

        #region HasDataSource

        /// <summary>
        /// Returns true if the band has a datasource, false otherwise.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasDataSource
        {
            get
            {
                return !String.IsNullOrEmpty(this.DataSourceID) || this.DataSource != null;
            }
        }

        #endregion //HasDataSource

        #region Key

        /// <devdoc>
        /// Gets the unique key for this band.
        /// </devdoc>
        [LocalizedDescription("LD_WHDG_P_Key"), DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        public string Key
        {
            get
            {
                return RunBot.GetValue(KEY, string.Empty);

            }
            set
            {
                RunBot.SetValue(KEY, value);
            }
        }
        #endregion //Key

        #region IBand Members

        IList IBand.OwnerCollection
        {
            get { return null; }
        }

        #endregion

        #region IBand Members

        string IBand.BandIndexAddress
        {
            // The root band's address is always "0", the first segment that
            // GetBandFromStringAddress reads.
            get { return "0"; }
        }

        #endregion

        #region AjaxIndicator

        /// <devdoc>
        /// Provides access to AjaxIndicator properties.
        /// </devdoc>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDescription("LD_WDG_P_AjaxIndicator")]
        [LocalizedCategory("LC_Behavior")]
        [BandEditorBrowsable(false)]
        public AjaxIndicator AjaxIndicator
        {
            get
            {
                return RunBot.AjaxIndicator;
            }
        }

        /// <summary>
        /// Specifies whether the AjaxIndicator property should be persisted (used in design-time).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeAjaxIndicator()
        {
            return !this.AjaxIndicator.IsEmpty;
        }

        /// <summary>
        /// Resets the AjaxIndicator property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAjaxIndicator()
        {
            this.AjaxIndicator.Reset();
        }

        #endregion //AjaxIndicator

        #region ValidationProperty

        /// <summary>
        /// Gets the property name used for client validation.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object ValidationProperty
        {
            get
            {
                // Always returns null.
                return null; // used for the validation - the grid is not supported for validation
            }
        }

        #endregion //ValidationProperty
        #region DataBindings

        /// <summary>
        /// Gets the collection of DataBinding objects for the WebControl.        
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Infragistics.Web.UI.Framework.Data.DataBindingCollection DataBindings
        {
            get
            {
                return null;
            }
        }

        #endregion //DataBindings

        #region EnsureChildControls

        /// <summary>
        /// Ensures that the ContainerGrid child control is created.
        /// </summary>
        protected override void EnsureChildControls()
        {
            base.EnsureChildControls();
            if (_gridView == null)
                CreateGridView();
        }
        #endregion //EnsureChildControls

        #region EnsureDataBound

        /// <devdoc>
        /// This is a fallback for cases when the HierarchicalDataGrid has RequiresDataBinding set to true 
        /// </devdoc> 
        protected override void EnsureDataBound()
        {
            if (this.RequiresDataBinding && this.DataSource != null)
                this.DataBind();
            else
                base.EnsureDataBound();
        }

        #endregion //EnsureDataBound

        #region Events

        #region Bands grouping events

        /// <devdoc>
        /// Raised before the grid starts to process Column grouping actions. <see cref="GroupByChangeAction"/>
        /// </devdoc>
        [LocalizedDescription("LD_WHDG_E_GroupedColumnsChanging")]
        [LocalizedCategory("LC_Data")]
        public event GroupedColumnsChangingEventHandler GroupedColumnsChanging
        {
            add
            {
                Events.AddHandler(EventGroupedColumnsChanging, value);
            }
            remove
            {
                Events.RemoveHandler(EventGroupedColumnsChanging, value);
            }
        }

        /// <devdoc>
        /// Raises the Column Grouping Changing event when a user initiates Column Grouping Action.
        /// </devdoc> 
        protected internal virtual bool OnGroupedColumnsChanging(IBand band, GroupByChangeAction action, GroupedColumn[] effectedColumns)
        {
            return this.OnGroupedColumnsChanging(band, action, effectedColumns, -1);
        }

        /// <devdoc>
        /// Raises the Column Grouping Changing event when a user initiates a Column Grouping Action.
        /// </devdoc> 
        protected internal virtual bool OnGroupedColumnsChanging(IBand band, GroupByChangeAction action, GroupedColumn[] effectedColumns, int newIndex)
        {
            GroupedColumnsChangingEventHandler eh = (GroupedColumnsChangingEventHandler)Events[EventGroupedColumnsChanging];
            if (eh != null)
            {
                GroupedColumnsChangingEventArgs e = new GroupedColumnsChangingEventArgs(band, action, effectedColumns, newIndex);
                eh(this, e);
                return e.Cancel;
            }
            return false;
        }

        /// <devdoc>
        /// Raised after the grid finishes the processing Column grouping actions.
        /// </devdoc>
        [LocalizedDescription("LD_WHDG_E_GroupedColumnsChanged")]
        [LocalizedCategory("LC_Data")]
        public event GroupedColumnsChangedEventHandler GroupedColumnsChanged
        {
            add
            {
                Events.AddHandler(EventGroupedColumnsChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventGroupedColumnsChanged, value);
            }
        }

        /// <devdoc>
        /// Raises the Column Grouping Changed event after Column Grouping has been completed.
        /// </devdoc> 
        protected internal virtual void OnGroupedColumnsChanged(IBand band, GroupByChangeAction action)
        {
            GroupedColumnsChangedEventHandler eh = (GroupedColumnsChangedEventHandler)Events[EventGroupedColumnsChanged];
            if (eh != null)
            {
                GroupedColumnsChangedEventArgs e = new GroupedColumnsChangedEventArgs(band, action);
                eh(this, e);
            }
        }

        #endregion //Bands grouping events

        #region RowIsland

        /// <summary>
        /// Raised when a Row Island is created. The available RowIslandEventArgs provides name and level properties.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_RowIslandCreated")]
        [LocalizedCategory("LC_Data")]
        public event RowIslandEventHandler RowIslandCreated
        {
            add
            {
                Events.AddHandler(EventRowIslandCreated, value);
            }
            remove
            {
                Events.RemoveHandler(EventRowIslandCreated, value);
            }
        }

        /// <summary>
        /// Raises the RowIslandCreated event.
        /// </summary>
        internal protected virtual void OnRowIslandCreated(RowIslandEventArgs e)
        {
            RowIslandEventHandler h = (RowIslandEventHandler)Events[EventRowIslandCreated];
            if (h != null)
            {
                h(this, e);
            }
        }

        /// <summary>
        /// Raised before the data from the data source is loaded.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_RowIslandDataBinding")]
        [LocalizedCategory("LC_Data")]
        public event RowIslandEventHandler RowIslandDataBinding
        {
            add
            {
                Events.AddHandler(EventRowIslandDataBinding, value);
            }
            remove
            {
                Events.RemoveHandler(EventRowIslandDataBinding, value);
            }
        }

        /// <summary>
        /// Raises the DataBinding event.
        /// </summary>
        internal protected virtual void OnRowIslandDataBinding(RowIslandEventArgs e)
        {
            RowIslandEventHandler h = (RowIslandEventHandler)Events[EventRowIslandDataBinding];
            if (h != null)
            {
                h(this, e);
            }
        }

        /// <summary>
        /// Raised after the data is loaded from the data source.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_RowIslandDataBound")]
        [LocalizedCategory("LC_Data")]
        public event RowIslandEventHandler RowIslandDataBound
        {
            add
            {
                Events.AddHandler(EventRowIslandDataBound, value);
            }
            remove
            {
                Events.RemoveHandler(EventRowIslandDataBound, value);
            }
        }

        /// <summary>
        /// Raises the DataBound event.
        /// </summary>
        internal protected virtual void OnRowIslandDataBound(RowIslandEventArgs e)
        {
            RowIslandEventHandler h = (RowIslandEventHandler)Events[EventRowIslandDataBound];
            if (h != null)
            {
                h(this, e);
            }
        }

        /// <summary>
        /// Raised before the grid populates its row islands, which happens when rows are expanded. If the RowsCollection object property of the ContainerRowCancelEventArgs is set, the generated row islands are not generated automatically.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_RowIslandsPopulating")]
        [LocalizedCategory("LC_Data")]
        public event ContainerRowCancelEventHandler RowIslandsPopulating
        {
            add
            {
                Events.AddHandler(EventRowIslandsPopulating, value);
            }
            remove
            {
                Events.RemoveHandler(EventRowIslandsPopulating, value);
            }
        }

        /// <summary>
        /// Raises the RowIslandsPopulating event.
        /// </summary>
        internal protected virtual bool OnEventRowIslandsPopulating(ContainerRowCancelEventArgs e)
        {
            ContainerRowCancelEventHandler h = (ContainerRowCancelEventHandler)Events[EventRowIslandsPopulating];
            if (h != null)
            {
                h(this, e);
                return e.Cancel;
            }
            return false;
        }

        /// <summary>
        /// Raised after the grid populates its row islands, which happens when rows are expanded.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_RowIslandsPopulated")]
        [LocalizedCategory("LC_Data")]
        public event ContainerRowEventHandler RowIslandsPopulated
        {
            add
            {
                Events.AddHandler(EventRowIslandsPopulated, value);
            }
            remove
            {
                Events.RemoveHandler(EventRowIslandsPopulated, value);
            }
        }

        /// <summary>
        /// Raises the RowIslandsPopulated event.
        /// </summary>
        internal protected virtual void OnEventRowIslandsPopulated(ContainerRowEventArgs e)
        {
            ContainerRowEventHandler h = (ContainerRowEventHandler)Events[EventRowIslandsPopulated];
            if (h != null)
            {
                h(this, e);
            }
        }

        #endregion //RowIsland

        #region InitializeBand

        /// <summary>
        /// Raised when a row is initialized so that click events can be handled on the server and column definitions can be created 
        /// dynamically to show specialized data.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_InitializeBand")]
        [LocalizedCategory("LC_Data")]
        public event InitializeBandEventHandler InitializeBand
        {
            add
            {
                Events.AddHandler(EventInitializeBand, value);
            }
            remove
            {
                Events.RemoveHandler(EventInitializeBand, value);
            }
        }

        /// <summary>
        /// Raises the InitializeBand event when the band is being created.  This gives developers a chance to prepare the Band
        /// and create dynamic columns to be shown.
        /// </summary>
        internal protected virtual void OnInitializeBand(BandEventArgs e)
        {
            InitializeBandEventHandler h = (InitializeBandEventHandler)Events[EventInitializeBand];
            if (h != null)
            {
                h(this, e);
            }
        }

        #endregion //InitializeBand

        #region InitializeRow

        /// <summary>
        /// Raised when a row is initialized so that click events can be handled on the server and column definitions can be created 
        /// dynamically to show specialized data.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_InitializeRow")]
        [LocalizedCategory("LC_Data")]
        public event InitializeRowEventHandler InitializeRow
        {
            add
            {
                Events.AddHandler(EventInitializeRow, value);
            }
            remove
            {
                Events.RemoveHandler(EventInitializeRow, value);
            }
        }

        /// <summary>
        /// Raises the InitializeRow event.
        /// </summary>
        internal protected virtual void OnInitializeRow(RowEventArgs e)
        {
            // The handler check must stay in front of the invoke below, because the handler is
            // called without a null check.
            if (HandlesInitializeRow)
            {
                InitializeRowEventHandler h = (InitializeRowEventHandler)Events[EventInitializeRow];
                h(this, e);
            }
        }

        internal bool HandlesInitializeRow
        {
            get
            {
                return (Events[EventInitializeRow] != null);
            }
        }

        #endregion //InitializeRow

        #region ItemCommand

        /// <summary>
        /// Raised when a user clicks inside a row of WebHierarchicalDataGrid.
        /// </summary>
        [LocalizedDescription("LD_WDG_E_ItemCommand")]
        [LocalizedCategory("LC_Behavior")]
        public event ItemCommandEventHandler ItemCommand
        {
            add
            {
                Events.AddHandler(EventItemCommand, value);
            }
            remove
            {
                Events.RemoveHandler(EventItemCommand, value);
            }
        }

        /// <summary>
        /// Raises the ItemCommand event when a user clicks inside a row of WebHierarchicalDataGrid.
        /// </summary>
        internal protected virtual bool OnItemCommand(HandleCommandEventArgs e)
        {
            if (HandlesItemCommand)
            {
                ItemCommandEventHandler h = (ItemCommandEventHandler)Events[EventItemCommand];
                h(this, e);
                return e.Handled;
            }
            return false;
        }

        internal bool HandlesItemCommand
        {
            get
            {
                return (Events[EventItemCommand] != null);
            }
        }

        #endregion //ItemCommand

        #region HeaderCheckBoxClicked

        /// <summary>
        /// Raised when a user clicks the select-all checkbox inside a header cell.
        /// used when the HeaderClickAction is set to SelectionChanged.
        /// </summary>
        [LocalizedDescription("LD_WDG_E_HeaderCheckBoxClicked")]
        [LocalizedCategory("LC_Behavior")]
        public event HeaderCheckBoxClickedEventHandler HeaderCheckBoxClicked
        {
            add
            {
                Events.AddHandler(EventHeaderCheckBoxClicked, value);
            }
            remove
            {
                Events.RemoveHandler(EventHeaderCheckBoxClicked, value);
            }
        }

        /// <summary>
        /// Raises the HeaderCheckBoxClicked event when a user clicks the checkbox inside a header cell.
        /// </summary>
        internal protected virtual void OnHeaderCheckBoxClicked(HeaderCheckBoxEventArgs e)
        {
            if (HandlesHeaderCheckBoxClicked)
            {
                HeaderCheckBoxClickedEventHandler h = (HeaderCheckBoxClickedEventHandler)Events[EventHeaderCheckBoxClicked];
                h(this, e);
            }
        }

        internal bool HandlesHeaderCheckBoxClicked
        {
            get
            {
                return (Events[EventHeaderCheckBoxClicked] != null);
            }
        }

        #endregion //HeaderCheckBoxClicked

        #region RecreateBandTemplates event

        private bool HasRecreateBandTemplatesHandled
        {
            get { return Events[EventRecreateBandTemplates] != null; }
        }

        /// <summary>
        /// Raised for every band when the band's templates are about to be created. 
        /// <para>Subscribe to this event to preempt the grid's dynamic template creation and supply your own RowTemplate implementation.</para>
        /// </summary>
        [LocalizedDescription("LD_WDG_E_RecreateBandTemplates")]
        [LocalizedCategory("LC_Data")]
        public event RecreateBandTemplatesEventHandler RecreateBandTemplates
        {
            add
            {
                Events.AddHandler(EventRecreateBandTemplates, value);
            }
            remove
            {
                Events.RemoveHandler(EventRecreateBandTemplates, value);
            }
        }

        internal protected virtual void OnRecreateBandTemplates(IBand band)
        {
            if (HasRecreateBandTemplatesHandled)
                ((RecreateBandTemplatesEventHandler)Events[EventRecreateBandTemplates])(this, new BandEventArgs(band));
        }

        private void RaiseRecreateBandTemplates(IBand band)
        {
            OnRecreateBandTemplates(band);

            if (band.HasBands)
            {
                foreach (IBand childBand in band.Bands)
                {
                    RaiseRecreateBandTemplates(childBand);
                }
            }
        }

        #endregion //RecreateBandTemplates event

        #region ContainerGridDataBinding

        private bool HasDataBindingHandled
        {
            get { return Events[EventContainerGridDataBinding] != null; }
        }

        /// <summary>
        /// Called from the grid bot when it needs to load a require databinding grid.
        /// </summary>        
        [LocalizedDescription("LD_WDG_E_ContainerGridDataBinding")]
        [LocalizedCategory("LC_Data")]
        public event DataBindingEventHandler ContainerGridDataBinding
        {
            add
            {
                Events.AddHandler(EventContainerGridDataBinding, value);
            }
            remove
            {
                Events.RemoveHandler(EventContainerGridDataBinding, value);
            }
        }

        internal protected virtual void OnContainerGridDataBinding(ContainerGrid grid, DataBindingEventArgs e)
        {
            if (HasDataBindingHandled)
                ((DataBindingEventHandler)Events[EventContainerGridDataBinding])(grid, e);
        }

        #endregion //ContainerGridDataBinding

        #region RowExpanded / RowCollapsed

        /// <summary>
        /// Raise when the user clicks on a row to expand the row.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_RowExpanded")]
        [LocalizedCategory("LC_Data")]
        public event ContainerRowEventHandler RowExpanded
        {
            add
            {
                Events.AddHandler(EventRowExpanded, value);
            }
            remove
            {
                Events.RemoveHandler(EventRowExpanded, value);
            }
        }

        internal protected virtual void OnEventRowExpanded(ContainerGridRecord row)
        {
            // The sender is the grid that owns the row, not this control.
            if (Events[EventRowExpanded] != null)
            {
                ((ContainerRowEventHandler)Events[EventRowExpanded])(row.OwnerControl, new ContainerRowEventArgs(row));
            }
        }

        /// <summary>
        /// Raised when the user clicks on a row to collapse the row.
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_RowCollapsed")]
        [LocalizedCategory("LC_Data")]
        public event ContainerRowEventHandler RowCollapsed
        {
            add
            {
                Events.AddHandler(EventRowCollapsed, value);
            }
            remove
            {
                Events.RemoveHandler(EventRowCollapsed, value);
            }
        }

        internal protected virtual void OnEventRowCollapsed(ContainerGridRecord row)
        {
            if (Events[EventRowCollapsed] != null)
            {
                ((ContainerRowEventHandler)Events[EventRowCollapsed])(row.OwnerControl, new ContainerRowEventArgs(row));
            }
        }

        #endregion //RowExpanded / RowCollapsed

        #region GroupedRowInitialized

        /// <summary>
        /// Fires for every group row creation event
        /// </summary>
        [LocalizedDescription("LD_WHDG_E_GroupedRowInitialized")]
        [LocalizedCategory("LC_Data")]
        public event GroupedRowInitializedEventHandler GroupedRowInitialized
        {
            add
            {
                Events.AddHandler(EventGroupedRowInitialized, value);
            }
            remove
            {
                Events.RemoveHandler(EventGroupedRowInitialized, value);
            }
        }

        internal protected virtual void OnEventGroupedRowInitialized(ContainerGrid grid, GroupedRecord row)
        {
            if (Events[EventGroupedRowInitialized] != null)
            {
                ((GroupedRowInitializedEventHandler)Events[EventGroupedRowInitialized])(grid, new GroupedRowEventArgs(row));
            }
        }

        #endregion //GroupedRowInitialized

        internal protected virtual void OnColumnMoved(IBand band, ColumnMovingEventArgs e)
        {
            if (Events[EventColumnMovedID] != null)
            {
                ((ColumnMovedEventHandler)Events[EventColumnMovedID])((IBand)band, e);
            }
        }

        internal protected virtual void OnColumnResized(IBand band, ColumnResizingEventArgs e)
        {
            if (Events[EventColumnResizedID] != null)
            {
                ((ColumnResizedEventHandler)Events[EventColumnResizedID])((IBand)band, e);
            }
        }

        #endregion //Events

        #region Load Post Data

        /// <devdoc>
        /// Load postback data.
        /// </devdoc>
        /// <param name="postDataKey">The key identifier for this control</param>
        /// <param name="postCollection">registered values</param>        
        /// <returns>true if its control's state changes as a result of the posted data, otherwise, false</returns>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // LoadPostData runs once for the grid and once per child control, and each child
            // raises this counter. Only when all of them have reported does the grid hand the post
            // data to the bot; until then the key and the collection are stored for later and true
            // is returned.
            if (loadPostDataChildCounter == Controls.Count)
            {
                return RunBot.HandleLoadPostData(postDataKey, postCollection);
            }
            else
            {
                postDataKeyInternal = postDataKey;
                postCollectionInternal = postCollection;
            }
            return true;
        }

        #endregion //Load Post Data

        #region RaisePostDataChangedEvent
        bool _raisePostDataChangedProcessed;
        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            // This runs only after every child control has reported, and it runs at most once per
            // request. Without the flag, a second call from the page would rebind and reprocess
            // the posted data again.
            if (raisePostDataChangedEventChildCounter == Controls.Count && !_raisePostDataChangedProcessed)
            {
                RaisePostDataChangedEvent();
                _raisePostDataChangedProcessed = true;
            }
        }
        #endregion //RaisePostDataChangedEvent

        #region State Management
        #region TrackViewState
        /// <devdoc>
        /// Turns on the view State tracking
        /// </devdoc>
        protected override void TrackViewState()
        {
            base.TrackViewState();

            if (_columnsCollection != null)
                ((IStateManager)Columns).TrackViewState();

            if (HasBands)
                ((IStateManager)Bands).TrackViewState();

            if (BandHasBehaviors)
                ((IStateManager)Behaviors).TrackViewState();
            
            if (_groupingSettings != null)
                ((IStateManager)GroupingSettings).TrackViewState();
        }
        #endregion //TrackViewState

        #region LoadViewState
        /// <devdoc>
        /// Loads the viewstate.
        /// </devdoc>
        protected override void LoadViewState(object savedState)
        {
            // The slot order must match SaveViewState: 0 is the base state, 1 the columns, 2 the
            // band behaviors, 3 the bands, 4 the container grid and 5 the auto postback flags.
            // Slot 5 is read only when the list holds more than five entries, so a five-entry
            // state list still loads.
            ArrayList arrState = (ArrayList)savedState;
            base.LoadViewState(arrState[0]);
            if (arrState[1] != null)
            {
                ((IStateManager)Columns).LoadViewState(arrState[1]);
            }
            
            if (arrState[2] != null)
            {
                ((IStateManager)Behaviors).LoadViewState(arrState[2]);
            }

            if (arrState[3] != null)
            {
                ((IStateManager)Bands).LoadViewState(arrState[3]);
            }

            if (arrState[4] != null)
            {
                ((IStateManager)GridView).LoadViewState(arrState[4]);
            }

            if (arrState.Count > 5 && arrState[5] != null)
            {
                ((IStateManager)AutoPostBackFlags).LoadViewState(arrState[5]);
            }

            ((HierarchicalGridBot)RunBot).LoadClientStateForBands();
        }
        #endregion //LoadViewState

        #region SaveViewState
        /// <devdoc>
        /// Saves the viewstate.
        /// </devdoc>
        protected override object SaveViewState()
        {
            // Each slot is null when its object was never created. Keeping null in place keeps the
            // positions fixed for LoadViewState, and saving this way does not create empty
            // collections just to save them.
            return new ArrayList()
			{
				base.SaveViewState(),
				(_columnsCollection == null) ? null : ((IStateManager)Columns).SaveViewState(),
				(BandHasBehaviors == false) ? null : ((IStateManager)Behaviors).SaveViewState(),
				(HasBands == false) ? null : ((IStateManager)Bands).SaveViewState(),
				(_gridView == null) ? null : ((IStateManager)GridView).SaveViewState(),
                _autoPostBackFlags == null ? null : ((IStateManager)AutoPostBackFlags).SaveViewState()
			};
        }
        #endregion //SaveViewState
        #endregion //State Management

        #region IBand Members (not using this)

        void IBand.OnLoad()
        {
            // nothing happens on a Band "Load" event not the Grid itself.
        }

        void IBand.OnUnLoad()
        {
            // nothing happens on a Band "UnLoad" event not the Grid itself.
        }

        #endregion //IBand Members (not using this)

        #region Layout

        #region Templates

        /// <devdoc>
        /// Gets a collection of all templates used with the current Control.
        /// </devdoc>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        [LocalizedDescription("LD_P_Templates")]
        public System.Web.UI.ControlCollection Templates
        {
            get { return GridView.Templates; }
        }

        #endregion //Templates

        #region EmptyRowsTemplate

        /// <devdoc>
        /// The template used when there are no rows to display.
        /// </devdoc>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public ITemplate EmptyRowsTemplate
        {
            get { return GridView.EmptyRowsTemplate; }
            set { GridView.EmptyRowsTemplate = value; }
        }

        #endregion //EmptyRowsTemplate

        #region ErrorTemplate

        /// <summary>
        /// Error template for HierarchicalGrid control. It is the content of the messages which user can get when
        /// error occured on the grid. Message can be get when generate a layout, in runtime or 
        /// when an exception on the client-side occurs.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public ITemplate ErrorTemplate
        {
            get { return GridView.ErrorTemplate; }
            set { GridView.ErrorTemplate = value; }
        }

        #endregion //ErrorTemplate

        #endregion //Layout

        #region Rendering

        #region OnPreRender Optimizations

        protected internal override bool IsOptimizeCollectionsStateSupported
        {
            get { return true; }
        }

        #endregion //OnPreRender Optimizations

        #region CallbackRender

        /// <devdoc>
        /// Writes the client state, the rendered contents and the style block of the grid into the callback response.
        /// </devdoc>
        protected override void CallbackRender(Infragistics.Web.UI.Framework.CallbackObject callbackObject)
        {
			// Script descriptors for the child grids must be registered before the base render
			// writes its output.
			if (_gridView != null)
				GridView.RegisterScriptDescriptorsForChildGrids();

            base.CallbackRender(callbackObject);

            StringBuilder outputBuffer = new StringBuilder();

			((IClientState)this.RunBot).WriteClientState(outputBuffer);                

            callbackObject.ReturnList.Add(outputBuffer.ToString());

            System.IO.StringWriter sw2 = new System.IO.StringWriter();
            HtmlTextWriter htmlWriter2 = new HtmlTextWriter(sw2);

            RunBot.HandleRenderContents(htmlWriter2, Renderer);

            callbackObject.ReturnList.Add(sw2.ToString());
            // The classes are generated after the contents are rendered but before the style block
            // is read, so that they appear in that block.
            GenerateHiddenCssClasses(this);

            // The callback response holds four parts in order: the base output, the client state,
            // the rendered HTML, and the serialized style block. The client reads them by
            // position.
            callbackObject.ReturnList.Add(BaseGrid.JavaScriptSerializer.Serialize(AppSettings.AppStylingManager.CssRegistry.GetStyleBlock(this.Page, false)));
        }

        protected virtual void GenerateHiddenCssClasses(IBand band)
        {
            foreach (ControlDataField field in band.Columns)
			{
				// Hidden CSS classes are registered on full requests. During a callback, a class
				// is registered only for columns that do not have one yet.
				if (!AppSettings.IsAjaxPostBack || (RunBot.IsCallback && string.IsNullOrEmpty(field.HiddenCssClass)))
				{
					// A zero HiddenInternal is skipped. Other values register a rule:
					// "display:none;" when the value is True, and an empty rule otherwise.
					if ((int)field.HiddenInternal != 0)
					{
						field.HiddenCssClass = AppSettings.AppStylingManager.CssRegistry.Add( string.Format("{0}", field.HiddenInternal == DefaultableBoolean.True ? "display:none;" : string.Empty), null);
					}
				}
            }

            foreach (IBand childband in band.Bands)
            {
                GenerateHiddenCssClasses(childband);
            }
        }

        #endregion //CallbackRender

        #region ProcessCallBack

        internal void ProcessCallBack(string type, Dictionary<string, object> actionInfo)
        {
            if (type == "moveCol")
            {
                IBand band = GetBandFromStringAddress(actionInfo["bandAdr"] as string);
                if (band != null && band.Columns.Count > 0)
                {
                    Dictionary<string, object> moveInfo = actionInfo["moveInfo"] as Dictionary<string, object>;
                    ControlDataField column = band.Columns[(string)moveInfo["SourceColumn"]];
                    int targetIndex = (int)moveInfo["TargetIndex"];
                    int originalIndex = (int)moveInfo["OriginalIndex"];
                    ColumnMovingEventArgs args = new ColumnMovingEventArgs(column, originalIndex);

                    // When a column moves to the right, the target index counts the column's own
                    // old slot. Removing that slot shifts the target down by one. For example,
                    // original 1 and target 4 gives visible index 3.
                    if (targetIndex > originalIndex)
                        targetIndex--;

                    // The column is looked up again by key. This means the visible index is set on
                    // the instance held in the band's collection.
                    band.Columns[column.Key].VisibleIndex = targetIndex;
                    OnColumnMoved(band, args);
                }
            }
            else if (type == "resizeCol")
            {
                IBand band = GetBandFromStringAddress(actionInfo["bandAdr"] as string);
                if (band != null && band.Columns.Count > 0)
                {
                    Dictionary<string, object> resizeInfo = actionInfo["resizeInfo"] as Dictionary<string, object>;
                    GridField column = band.Columns[(string)resizeInfo["SourceColumn"]];
                    // The new width is taken from the top-level action info, not from resizeInfo,
                    // and it is always applied in pixels.
                    Unit newWidth = Unit.Pixel((int)actionInfo["newSize"]);

                    object[] resizedKeys = (object[])resizeInfo["ResizedColumns"];
                    GridField[] resizedColumns = new GridField[resizedKeys.Length];
                    for (int i = 0; i < resizedKeys.Length; i++)
                    {
                        resizedColumns[i] = band.Columns[(string)resizedKeys[i]];
                    }

                    object[] widths = (object[])resizeInfo["OriginalWidths"];
                    Unit[] originalWidths = new Unit[widths.Length];
                    for (int i = 0; i < widths.Length; i++)
                    {
                        // The original widths arrive as unit strings, such as "120px". They are
                        // parsed so the event can report the widths as they were before the
                        // resize.
                        originalWidths[i] = Unit.Parse((string)widths[i]);
                    }

                    ColumnResizingEventArgs args = new ColumnResizingEventArgs(column, resizedColumns, originalWidths);

                    for (int i = 0; i < resizedColumns.Length; i++)
                    {
                        // A key sent by the client that names no column leaves a null entry in the
                        // array. That entry is skipped here, but the event arguments still see it.
                        if (resizedColumns[i] != null)
                            resizedColumns[i].Width = newWidth;
                    }

                    OnColumnResized(band, args);
                }
            }
        }

        private IBand GetBandFromStringAddress(string bandAdr)
        {
            // The address lists band indexes joined by underscores. The first segment always means
            // this grid, whatever its value. Each later segment indexes into the previous band's
            // child bands, so "0_2_1" names child 1 of child 2 of the root.
            string[] indexes = bandAdr.Split('_');
            IBand band = null;

            for (int i = 0; i < indexes.Length; i++)
            {
                if (i == 0)
                    band = this;
                else
                    band = band.Bands[int.Parse(indexes[i])];
            }

            return band;
        }

        #endregion //ProcessCallBack

        #endregion //Rendering		

		#region Helpers

		/// <devdoc>
		/// Expands all the rows of the grid, all the way down the hierarchical structure.
		/// </devdoc>
		public void ExpandAll()
		{
			foreach(ContainerGridRecord record in GridView.Rows)
			{
				record.ExpandChildren();
			}
		}

		/// <summary>
		/// Collapses all the rows of the grid, all the way down the hierarchical structure.
		/// </summary>
		public void CollapseAll()
		{
			foreach(ContainerGridRecord record in GridView.Rows)
			{
				record.CollapseChildren();
			}
		}

		#endregion //Helpers
    }
}
