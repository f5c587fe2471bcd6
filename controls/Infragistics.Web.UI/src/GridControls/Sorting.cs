/*
 * Implements server-side column sorting for a grid: it keeps an ordered list of sorted columns,
 * turns it into a comma-separated sort expression for the data source, and adds sort images to the
 * header captions. Handlers subscribed in OnLoad on the grid's behavior events apply the
 * expression during data binding, mark headers during rendering and react to grouping, resets and
 * row updates. Client sort requests arrive through OnAction, which rebuilds the list and asks the
 * grid to rebind. The same list goes to the client through property slot 1 and comes back from it,
 * and it is kept across postbacks through the "SortExpression" view-state entry. In a
 * ContainerGrid the expression is merged into a data source sort that other parts may share, so
 * the previously applied part is removed first.
 */
namespace Infragistics.Web.UI.GridControls
{

using System;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.Web.UI.Framework.ComponentModel;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
using Infragistics.Web.UI.Framework.Data;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Text;
using Infragistics.Web.UI.Framework.JQuery;
using Infragistics.Web.UI.Framework.XMLDOMBuild;
using System.Collections;

    /// <summary>
    /// Provides ability of sorting data based on values within the specific column(s) of the grid.
    /// </summary>
    [LocalizedDisplayName("BHVR_Sorting")]
    [LocalizedDescription("BHVRD_Sorting")]
    public class Sorting : GridBehavior, ISorting, IBehaviorInterface, IColumnSettings, IInheritableBehavior, IHierarchicalBehavior
    {
        #region Prop Keys
        /// <summary>
        /// Keys passed to GetValue/SetValue to store the named property values; each key must stay
        /// unique within this behavior.
        /// </summary>
        private const string ASCENDING_IMAGE_URL_PROP = "GS0";
        private const string DESCENDING_IMAGE_URL_PROP = "GS1";
        private const string SORTINGMODE_PROP = "GS2";
        private const string ENABLE_AJAX_SORTING = "GS3";
        private const string ASCENDING_IMAGE_ALT_PROP = "GS4";
        private const string DESCENDING_IMAGE_ALT_PROP = "GS5";
        private const string ENABLE_INHERITANCE = "GS6";
        #endregion
        /// <summary>
        /// File names used when the matching image URL property is empty; they are passed through
        /// the style resolver before rendering.
        /// </summary>
        internal const string AscendingImageUrlDefault = "igg_sortAsc.gif";
        internal const string DescendingImageUrlDefault = "igg_sortDesc.gif";
        internal const string AscendingImageAltDefault = "Ascending";
        internal const string DescendingImageAltDefault = "Descending";
        /// <summary>
        /// Format arguments: {0} is an attribute string from the grid, {1} the image source, {2}
        /// extra inline style appended after the margin, and {3} the text used for both alt and
        /// title.
        /// </summary>
        internal const string ImageElementFormat = @"<img {0} src=""{1}"" style=""margin-left:5px;{2}"" alt=""{3}"" title=""{3}"" />";
        internal const string BehaviorName = "Sorting";
        
        /// <summary>
        /// Set only by OnColumnSorted and sent to the client as "ics", together with the last
        /// sorted key as "lsck".
        /// </summary>
        private bool _isColumnSorted;
        private string _lastSortedColumnKey;
        /// <summary>
        /// Each handler field is created once in OnLoad and cleared in OnUnload; the null checks
        /// there keep a handler from being attached twice.
        /// </summary>
        private Infragistics.Web.UI.GridControls.GridBehaviorEvents.RenderingContentHandler _gridPreRender;
        private Infragistics.Web.UI.GridControls.GridBehaviorEvents.DataBindingHandler _dataBinding;
        private Infragistics.Web.UI.GridControls.GridBehaviorEvents.DataBoundHandler _dataBound;
        private Infragistics.Web.UI.GridControls.GridBehaviorEvents.DataSourceSortResetHandler _dataSourceSortReset;
        private GridHierarchicalBehaviorEvents.GroupedColumnAddedHandler _groupedColumnAdded;
        private Infragistics.Web.UI.GridControls.GridBehaviorEvents.ResetToDefaultHandler _resetToDefault;
        private Infragistics.Web.UI.GridControls.GridBehaviorEvents.DataSourceAssigningHandler _dataSourceAssigningHandler;
        private Infragistics.Web.UI.GridControls.GridBehaviorEvents.RowUpdatedHandler _rowUpdatedHandler;
        /// <summary>
        /// Set by the grid's ResetToDefault event so that LoadClientPropsTransactionList ignores
        /// the sorted columns posted back by the client.
        /// </summary>
        private bool _skipLoadStates = false;
        /// <summary>
        /// Set when a row update happens while the data adapter needs a sortable collection; a
        /// later "Sort" action then invalidates the data source even without data view state.
        /// </summary>
        private bool _rowUpdatedNeedInvalidate = false;
        private Infragistics.Web.UI.Framework.Data.DataSourceObjectView _dataView;
        private SortedColumnInfoCollection _sortedColumns;
        /// <summary>
        /// The part of a shared data source sort that this behavior applied last; DataBinding and
        /// DataSourceSortReset strip it from the data source's sort before anything else is merged
        /// in.
        /// </summary>
        private string _oldSortExpression = "";
        /// <summary>
        /// Together with _oldSortExpressionUsed this gates the OldSortExpression setter: a new
        /// value is accepted only before the first set or after DataBinding has consumed the
        /// previous one.
        /// </summary>
        private bool _oldSortExpressionSet = false;
        private bool _oldSortExpressionUsed = false;
        private bool _clientStateLoaded;
        private Infragistics.Web.UI.GridControls.ColumnSettingCollection _columnSettings;

        #region Constructors and Serialization



        /// <summary>
        /// Initializes a new instance of the <see cref="Sorting"/> class.
        /// </summary>
        public Sorting()
        { }

        #endregion

        #region Overrides

        /// <summary>
        /// Two indexed slots; slot 1 holds the sorted column array exchanged with the client.
        /// </summary>
        protected override int PropCount
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Returning true makes the grid rebind data for this behavior, which is when DataBinding
        /// pushes the sort expression into the data source.
        /// </summary>
        protected override bool RequiresDataBinding
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The grouping and sort-reset handlers are only attached for a ContainerGrid; the grouping
        /// one goes on the main grid's events so grouping in any band is seen, and the band is
        /// filtered in the handler.
        /// </summary>
        protected override void OnLoad()
        {
            if (_gridPreRender == null)
            {
                _gridPreRender = new Infragistics.Web.UI.GridControls.GridBehaviorEvents.RenderingContentHandler(this.BehaviorEvents_PreRender);
                this.Grid.BehaviorEvents.RenderingContent += this._gridPreRender;
            }
            if (_dataBinding == null)
            {
                _dataBinding = new Infragistics.Web.UI.GridControls.GridBehaviorEvents.DataBindingHandler(this.DataBinding);
                this.Grid.BehaviorEvents.DataBinding += this._dataBinding;

            }
            if (_dataBound == null)
            {
                _dataBound = new Infragistics.Web.UI.GridControls.GridBehaviorEvents.DataBoundHandler(this.BehaviorEvents_DataBound);
                this.Grid.BehaviorEvents.DataBound += this._dataBound;
            }
            if (_resetToDefault == null)
            {
                _resetToDefault = new Infragistics.Web.UI.GridControls.GridBehaviorEvents.ResetToDefaultHandler(this.BehaviorEvents_ResetToDefault);
                this.Grid.BehaviorEvents.ResetToDefault += this._resetToDefault;
            }
            if (_dataSourceAssigningHandler == null)
            {
                _dataSourceAssigningHandler = new Infragistics.Web.UI.GridControls.GridBehaviorEvents.DataSourceAssigningHandler(this.BehaviorEvents_DataSourceAssigning);
                this.Grid.BehaviorEvents.DataSourceAssigning += this._dataSourceAssigningHandler;
            }
            if (this.Grid is ContainerGrid)
            {
                if (_groupedColumnAdded == null)
                {
                    _groupedColumnAdded = new GridHierarchicalBehaviorEvents.GroupedColumnAddedHandler(this.BehaviorEvents_GroupedColumnAdded);
                    ((ContainerGrid)this.Grid).MainGrid.BehaviorEvents.GroupedColumnAdded += this._groupedColumnAdded;
                }
                if (_dataSourceSortReset == null)
                {
                    _dataSourceSortReset = new GridBehaviorEvents.DataSourceSortResetHandler(this.BehaviorEvents_DataSourceSortReset);
                    this.Grid.BehaviorEvents.DataSourceSortReset += this._dataSourceSortReset;
                }
            }
            if (_rowUpdatedHandler == null)
            {
                _rowUpdatedHandler = new Infragistics.Web.UI.GridControls.GridBehaviorEvents.RowUpdatedHandler(this.BehaviorEvents_RowUpdatedHandler);
                this.Grid.BehaviorEvents.RowUpdated += this._rowUpdatedHandler;
            }
        }

        /// <summary>
        /// Only raises the flag; the posted client sort state is then skipped in
        /// LoadClientPropsTransactionList.
        /// </summary>
        private void BehaviorEvents_ResetToDefault(object sender, EventArgs e)
        {
            this._skipLoadStates = true;
        }

        /// <summary>
        /// Removes this behavior's earlier part from a shared data source sort and resets the
        /// old-expression gate. Example: source sort "Parent,Price DESC" with old part "Price DESC"
        /// becomes "Parent," and then "Parent" after the trailing comma is cut. Nothing is stripped
        /// when the whole source sort equals the old part.
        /// </summary>
        private void BehaviorEvents_DataSourceSortReset(object sender, EventArgs e)
        {
            if (sender is ContainerGrid && !string.IsNullOrEmpty(this._oldSortExpression) && this.DataView.OwnerDataSource.Sort != this._oldSortExpression)
            {
                this.DataView.OwnerDataSource.Sort = this.DataView.OwnerDataSource.Sort.Replace(this._oldSortExpression, "");
                if (this.DataView.OwnerDataSource.Sort.EndsWith(","))
                {
                    this.DataView.OwnerDataSource.Sort = this.DataView.OwnerDataSource.Sort.Remove(this.DataView.OwnerDataSource.Sort.Length - 1);
                }
            }
            // All three fields are reset for every sender, so the next OldSortExpression
            // assignment is always accepted.
            this._oldSortExpression = "";
            this._oldSortExpressionSet = false;
            this._oldSortExpressionUsed = false;
        }

        /// <summary>
        /// When a column of this grid's band becomes grouped, its entry is dropped from the sorted
        /// list; grouped columns get their sort image from the grouping settings in
        /// BehaviorEvents_PreRender instead.
        /// </summary>
        private void BehaviorEvents_GroupedColumnAdded(object sender, GridHierarchicalBehaviorEvents.GroupedColumnAddedEventArgs e)
        {
            if (((ContainerGrid)this.Grid).Band == e.GroupedColumn.Band)
            {
                if (SortedColumns.Contains(e.GroupedColumn.ColumnKey))
                {
                    SortedColumns.Remove(SortedColumns[e.GroupedColumn.ColumnKey]);
                }
            }
        }


        /// <summary>
        /// Runs when the grid renders content and adds a direction image to the caption of each
        /// sorted column, then to each groupable grouped column of a ContainerGrid band with
        /// grouping enabled.
        /// </summary>
        private void BehaviorEvents_PreRender(object sender)
        {
            // Resolve image URLs
            // for sorted columns...
            foreach (SortedColumnInfo sortInfo in this.SortedColumns)
            {
                AddHeaderImgToCaption(sortInfo.Column, sortInfo.SortDirection);
            }


            if(sender is ContainerGrid)
            {
                ContainerGrid grid = (ContainerGrid)sender;
                if (grid.Band != null && grid.Band.GroupingSettings.EnableColumnGroupingResolved)
                {
                    foreach (GroupedColumn groupedColumn in grid.Band.GroupingSettings.GroupedColumns)
                    {
                        // A grouped column that is not among this grid's fields is skipped; a
                        // missing grouping setting counts as groupable.
                        ControlDataField field = grid.Fields.FromKey(groupedColumn.ColumnKey);
                        ColumnGroupingSetting setting = grid.Band.GroupingSettings.ColumnSettings[groupedColumn.ColumnKey];

                        if (field != null )
                        {
                            if(setting == null || setting.Groupable)
                                AddHeaderImgToCaption((GridField)field, groupedColumn.SortDirection == GroupingSortDirection.Ascending ? SortDirection.Ascending : SortDirection.Descending);   
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends an image element to the caption's "postText" attribute. A column with direction
        /// None gets nothing, and existing postText is kept and the image added after it, so one
        /// column can carry several images.
        /// </summary>
        private void AddHeaderImgToCaption(GridField column, SortDirection direction)
        {
            if (direction != SortDirection.None)
            {
                // Attribute markup built by the grid helper from the pair "img" and "1"; it fills
                // slot {0} of ImageElementFormat.
                string colInfo = this.Grid.RunBot.GetXAttributeString(new string[] { "img", "1" });
                string imgSrc;
                string altText;
                if (direction == SortDirection.Ascending)
                {
                    imgSrc = this.AscendingImageResolved;
                    altText = this.AscendingImageAltText;
                }
                else
                {
                    imgSrc = this.DescendingImageResolved;
                    altText = this.DescendingImageAltText;
                }
                // The style slot is passed empty, so only the default left margin is applied.
                string sortImgElement = string.Format(ImageElementFormat,colInfo, imgSrc, "", altText);
                if (column.HeaderCaption.XmlAttributes["postText"] == null || (string)column.HeaderCaption.XmlAttributes["postText"] == string.Empty)
                    column.HeaderCaption.XmlAttributes["postText"] = sortImgElement;
                else
                {
                    System.Collections.Hashtable xh = column.HeaderCaption.XmlAttributes;
                    xh["postText"] = xh["postText"] + sortImgElement;
                }
            }
        }

        /// <summary>
        /// Adds the client script for sorting on top of the base references.
        /// </summary>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);
            scriptReferences.Add(base.ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.GridControls.WebDataGrid.js", "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf", "igWebDataGridSorting.js"));
        }

        /// <summary>
        /// Fires before a data source is assigned; any unbound column that counts as sortable asks
        /// for a sortable collection, because such a column has no data field for the source to
        /// sort on.
        /// </summary>
        private void BehaviorEvents_DataSourceAssigning(object sender, DataSourceEventArgs e)
        {
            foreach (GridField field in Grid.Columns)
            {
                if (field is UnboundField)
                {
                    string fieldKey = field.Key;
                    SortingColumnSetting setting = ColumnSettings[fieldKey];
                    if (setting == null || setting.Sortable)
                    {
                        //If there is a sorting column setting for this column and the column is sortable, or If there is no sorting column setting object for a column
                        //the collection will require to be sorted since the default value for this object is true
                        e.RequireSortableCollection = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Pushes the current Sort expression into the data view's owner data source before
        /// binding. A plain grid replaces the source sort outright; a ContainerGrid first strips
        /// the old part, then appends its own with a comma separator.
        /// </summary>
        private void DataBinding(object sender, EventArgs e)
        {
            // Uses an exact type comparison, so only a ContainerGrid itself (not a subclass) with
            // paging enabled and no data key fields triggers the exception.
            if (this.Grid != null && this.Grid.GetType() == typeof(ContainerGrid) && string.IsNullOrEmpty(this.Grid.DataKeyFields) && this.Grid.Behaviors.Paging != null && this.Grid.Behaviors.Paging.Enabled)
            {
                throw new Exception(SR.GetString("LD_WHDG_SortingPagingKeysException"));
            }

            if (sender is ContainerGrid)
            {
                // Marks the stored old expression as consumed, which lets the OldSortExpression
                // setter accept the next value.
                this._oldSortExpressionUsed = true;
                if (!string.IsNullOrEmpty(this._oldSortExpression))
                {
                    this.DataView.OwnerDataSource.Sort = this.DataView.OwnerDataSource.Sort.Replace(this._oldSortExpression, "");
                    if (this.DataView.OwnerDataSource.Sort.EndsWith(","))
                    {
                        this.DataView.OwnerDataSource.Sort = this.DataView.OwnerDataSource.Sort.Remove(this.DataView.OwnerDataSource.Sort.Length - 1);
                    }
                }

                string sortExpression = this.Sort;
                // Example: source sort "Parent" and Sort "Name DESC" give "Parent,Name DESC"; with
                // an empty source sort the result is just "Name DESC", with no leading comma.
                this.DataView.OwnerDataSource.Sort = this.DataView.OwnerDataSource.Sort + (this.DataView.OwnerDataSource.Sort.Length > 0 && sortExpression.Length > 0 ? "," : "") + sortExpression;
            }
            else
            {
                this.DataView.OwnerDataSource.Sort = this.Sort;
            }
            
        }

        private void BehaviorEvents_DataBound(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Only records that a later "Sort" action must invalidate the data source; the grid, its
        /// data view and the adapter must all exist for the flag to be set.
        /// </summary>
        private void BehaviorEvents_RowUpdatedHandler(object sender, RecordUpdatedEventArgs args)
        {
            if (this.Grid != null && this.Grid.GetDataView() != null && this.Grid.GetDataView().DataAdapter != null && this.Grid.GetDataView().DataAdapter.RequireSortableCollection)
            {
                this._rowUpdatedNeedInvalidate = true;
            }
        }

        /// <summary>
        /// Detaches each handler attached in OnLoad that is still set and nulls its field, so a
        /// later OnLoad attaches it afresh.
        /// </summary>
        protected override void OnUnload()
        {
            if (_gridPreRender != null)
            {
                this.Grid.BehaviorEvents.RenderingContent -= this._gridPreRender;
                this._gridPreRender = null;
            }
            if (_dataBinding != null)
            {
                this.Grid.BehaviorEvents.DataBinding -= this._dataBinding;
                this._dataBinding = null;
            }
            if (_resetToDefault != null)
            {
                this.Grid.BehaviorEvents.ResetToDefault -= this._resetToDefault;
                this._resetToDefault = null;
            }
            if (_dataSourceAssigningHandler != null)
            {
                this.Grid.BehaviorEvents.DataSourceAssigning -= this._dataSourceAssigningHandler;
                this._dataSourceAssigningHandler = null;
            }
            if (this.Grid != null && this.Grid is ContainerGrid)
            {
                if (this._groupedColumnAdded != null)
                {
                    ((ContainerGrid)this.Grid).MainGrid.BehaviorEvents.GroupedColumnAdded -= this._groupedColumnAdded;
                    this._groupedColumnAdded = null;
                }
                if (this._dataSourceSortReset != null)
                {
                    this.Grid.BehaviorEvents.DataSourceSortReset -= this._dataSourceSortReset;
                    this._dataSourceSortReset = null;
                }
            }
            if (_rowUpdatedHandler != null)
            {
                this.Grid.BehaviorEvents.RowUpdated -= this._rowUpdatedHandler;
                this._rowUpdatedHandler = null;
            }
        }

        /// <summary>
        /// Handles client actions. "Sort" carries an array of dictionaries, each with an "id"
        /// dictionary for the column and a "sortDirection" value; "Clear" drops all sorting. Both
        /// store the new expression in view state, reset the grid partly and request a rebind.
        /// </summary>
        protected override void OnAction(string actionType, object id, object value, object tag)
        {
            //called in the actionCallback function in C# land
            base.OnAction(actionType, id, value, tag);
            if (actionType == "Sort")  //event passed back from the client identifying sort column key; point to read the client piece.
            {
                object[] ids = value as object[];
                // We always need reset of sorted columns even if grid sorting can be generally off,
                // because otherwise removing it from the grid and sorting of the others would
                // end with removed sort mark appearing, although it was previously sorted.
                SortedColumns.Clear();
                // An empty or missing array leaves the list empty with no rebind; since the list
                // is then empty, no ColumnSorted event is raised.
                if (ids != null && ids.Length > 0)
                {
                    // if column is found add it to the SortedColumns collection - otherwise jump to default sorting.
                    for (int i = 0; i < ids.Length; i++)
                    {
                        Dictionary<string, object> args = ids[i] as Dictionary<string, object>;
                        Dictionary<string, object> idData = args["id"] as Dictionary<string, object>;
                        // Entries without an id dictionary are skipped, so the list can be shorter
                        // than the array.
                        if (idData != null)
                        {
                            IDPair colRowId = new IDPair(idData);
                            SortDirection direction = (SortDirection)args["sortDirection"];
                            SortedColumns.Add(new SortedColumnInfo(Grid.Fields, colRowId, direction));
                        }
                    }
                    // Cached data must be dropped when the grid keeps data in view state or a row
                    // update touched a sortable collection; otherwise the rebind could reuse the
                    // old order.
                    if (Grid.EnableDataViewState || this._rowUpdatedNeedInvalidate) 
                        Grid.InvalidateDataSource();

                    // Saved before the rebind so LoadViewState can restore the same sort on the
                    // next postback.
                    this.ViewState["SortExpression"] = this.Sort;
                    Grid.PartialResetToDefault();
                    //Clear the records so that they don't try to update unboundfields if any exist
                    Grid.RequireRecordsClear = true;
                    Grid.RequireDataBinding(true);
                }

                // The last entry in the list is reported as the sorted column in OnColumnSorted.
                ControlDataField column = null;
                if (SortedColumns.Count > 0)
                {
                    column = SortedColumns[SortedColumns.Count - 1].Column;
                }
                if (column != null)
                {
                    OnColumnSorted(column);
                }
            }
            else if (actionType == "Clear")
            {
                // Same reset and rebind as the "Sort" path; here only data view state decides
                // whether the data source is invalidated.
                SortedColumns.Clear();
                
                if (Grid.EnableDataViewState)
                    Grid.InvalidateDataSource();

                this.ViewState["SortExpression"] = this.Sort;
                Grid.PartialResetToDefault();
                //Clear the records so that they don't try to update unboundfields if any exist
                Grid.RequireRecordsClear = true;
                Grid.RequireDataBinding(true); 
            }
        }

        /// <summary>
        /// Empties the selected cells and rows of every behavior that implements
        /// ISelectionBehavior.
        /// </summary>
        protected void ClearSelection()
        {
            foreach (IGridBehavior behavior in this.Grid.Behaviors)
            {
                if (behavior is ISelectionBehavior)
                {
                    ((ISelectionBehavior)behavior).SelectedCells.Clear();
                    ((ISelectionBehavior)behavior).SelectedRows.Clear();
                }
            }
        }

        /// <summary>
        /// Triggers a full re-render of the Web DataGrid on the next async callback operation.
        /// </summary>
        /// <param name="callbackObject">The callback object that was created.</param>
        protected override void OnCallbackCreated(Infragistics.Web.UI.Framework.CallbackObject callbackObject)
        {
            base.OnCallbackCreated(callbackObject);
            this.Grid.RequestFullAsyncRender();
        }
        #endregion

        #region Behavior Interface Props

        /// <summary>
        /// The name of the behavior
        /// </summary>
        public override string Name { get { return BehaviorName; } }

        /// <summary>
        /// Caches the grid's data view on first use; while the grid is null it returns null and
        /// caches nothing, so a later call can still fill it.
        /// </summary>
        Infragistics.Web.UI.Framework.Data.DataSourceObjectView DataView
        {
            get 
            {
                if (this._dataView == null)
                {
                    if (this.Grid == null)
                        return null;
                    this._dataView = this.Grid.GetDataView();
                }

                return this._dataView;
            }
        }

        /// <summary>
        /// Always true, so the column settings are serialized even when empty.
        /// </summary>
        protected bool ShouldSerializeColumnSettings()
        {
            return true;
        }
        /// <summary>
        /// Gets the collection of <see cref="Infragistics.Web.UI.GridControls.SortingColumnSetting"/> objects, which describe sorting settings of individual columns of the data grid.
        /// </summary>
        /// <value>The sortable column settings.</value>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_SortingColumnSettings")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor("Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public SortingColumnSettings ColumnSettings
        {
            // Returns the lazily created collection behind the explicit IColumnSettings member,
            // cast to its concrete type.
            get
            {
                return ((IColumnSettings)this).ColumnSettings as SortingColumnSettings;
            }
        }

        /// <summary>
        /// Gets the sorted columns.
        /// </summary>
        /// <value>The sorted columns.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SortedColumnInfoCollection SortedColumns
        {
            // Created on first access, bound to the grid current at that time.
            get
            {
                if (_sortedColumns == null)
                    _sortedColumns = new SortedColumnInfoCollection(Grid);
                return _sortedColumns;
            }
        }


        /// <summary>
        /// Read by DataBinding and DataSourceSortReset. The setter ignores a new value while an
        /// earlier one is still waiting to be consumed by DataBinding; an assignment also marks the
        /// new value as set and not yet used.
        /// </summary>
        internal string OldSortExpression
        {
            get { return _oldSortExpression; }
            set {
                if (!_oldSortExpressionSet || _oldSortExpressionUsed)
                {
                    _oldSortExpression = value;
                    _oldSortExpressionSet = true;
                    _oldSortExpressionUsed = false;
                }
            }
        }

        /// <summary>
        /// Always true, so Sort is always serialized.
        /// </summary>
        protected bool ShouldSerializeSort()
        {
            return true;
        }
        /// <summary>
        /// Reading builds the expression from SortedColumns; writing parses one and replaces the
        /// list. Example: a bound column with key "colA" on data field "Price" sorted Descending,
        /// an unbound "colB" sorted Ascending and "colC" with None give "Price DESC,colB".
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue("")]
        [Browsable(false)]
        public string Sort
        {
            get
            {
                StringBuilder sb = new StringBuilder(128);
                for (int i = 0; i < this.SortedColumns.Count; i++)
                {
                    if (this.SortedColumns[i].SortDirection != SortDirection.None)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(",");
                        }
                        ControlDataField dataField = null;
                        // Fields are used when the grid has any, otherwise Columns, so the key can
                        // still be resolved before fields are built.
                        if (this.Grid.Fields != null && this.Grid.Fields.Count > 0)
                            dataField = this.Grid.Fields.FromKey(this.SortedColumns[i].ColumnKey);
                        else
                            dataField = this.Grid.Columns.FromKey(this.SortedColumns[i].ColumnKey);

                        // Bound columns contribute their data field name, which the data source
                        // understands; any other column, or a key not found, contributes the
                        // column key itself.
                        if (dataField != null && dataField is BoundDataField)
                        {
                            sb.Append(((BoundDataField)dataField).DataFieldName);
                        }
                        else
                        {
                            sb.Append(this.SortedColumns[i].ColumnKey);
                        }
                        // Ascending adds no suffix; ParseSortExpression treats a clause without "
                        // DESC" as ascending.
                        if (this.SortedColumns[i].SortDirection == SortDirection.Descending)
                        {
                            sb.Append(" DESC");
                        }
                    }
                }
                return sb.ToString();
            }
            set
            {
                this.ParseSortExpression(value);
            }
        }

        /// <summary>
        /// Clears the list and rebuilds it from a comma-separated expression; null or empty leaves
        /// it empty. Each clause is trimmed, a trailing " DESC" in any case is cut off and means
        /// Descending, and a data field name is mapped back to its bound column key. Example:
        /// "Price DESC, Name" with "Price" bound to key "colA" yields colA Descending, then Name
        /// Ascending.
        /// </summary>
        private void ParseSortExpression(string sortExpression)
        {
            this.SortedColumns.Clear();
            if (string.IsNullOrEmpty(sortExpression))
                return;

            string[] clauses = sortExpression.Split(',');
            for (int i = 0; i < clauses.Length; i++)
            {
                SortDirection direction = SortDirection.Ascending;
                string clause = clauses[i].Trim();
                if (clause.EndsWith(" DESC", StringComparison.InvariantCultureIgnoreCase))
                {
                    direction = SortDirection.Descending;
                    // Five is the length of " DESC", the suffix matched just above.
                    clause = clause.Substring(0, clause.Length - 5);
                }
                // Without a match the clause itself is used as the column key, which matches what
                // the Sort getter writes for unbound columns.
                if (this.Grid != null && this.Grid.Fields != null)
                {
                    foreach (ControlDataField f in this.Grid.Fields)
                    {
                        if (f is BoundDataField && (f as BoundDataField).DataFieldName == clause)
                        {
                            clause = f.Key;
                            break;
                        }
                    }
                }
                // Row index -1 is used here and in LoadClientPropsTransactionList when only a
                // column key is known.
                this.SortedColumns.Add(new SortedColumnInfo(this.Grid.Fields, new IDPair(new object[] { clause }, -1), direction));
            }
        }

        /// <summary>
        /// Uses the default file when no URL is set, then resolves it through the style helper to a
        /// URL for the page.
        /// </summary>
        private string AscendingImageResolved
        {
            get
            {
                string url = this.AscendingImageUrl;
                if (url.Length == 0)
                    url = AscendingImageUrlDefault;

                return Grid.RunBot.StyleBot.ResolveImageUrl(url);
            }
        }

        private string DescendingImageResolved
        {
            get
            {
                string url = this.DescendingImageUrl;
                if (url.Length == 0)
                    url = DescendingImageUrlDefault;

                return Grid.RunBot.StyleBot.ResolveImageUrl(url);
            }
        }

        /// <summary>
        /// True once LoadClientPropsTransactionList has run past the reset check, even when no
        /// sorted columns were posted.
        /// </summary>
        internal bool IsClientStateLoaded {get {return this._clientStateLoaded;}}

        /// <summary>
        /// Rebuilds SortedColumns from slot 1, where each entry is [column key, direction] as
        /// written by SaveClientProperties. A missing slot keeps the current list; a reset earlier
        /// in the request skips loading entirely and leaves IsClientStateLoaded unchanged.
        /// </summary>
        protected override void LoadClientPropsTransactionList(Dictionary<string, object> list)
        {
            base.LoadClientPropsTransactionList(list);
            if (_skipLoadStates)
                return;

            object defValue = null;
            object[] sortedValues = this.GetValue(1, defValue) as object[];
            if (sortedValues != null)
            {
                this.SortedColumns.Clear();
                foreach (object[] sortData in sortedValues)
                {
                    IDPair colRowId = new IDPair(new object[] { sortData[0].ToString() }, -1);
                    SortDirection direction = (SortDirection)sortData[1];
                    SortedColumnInfo info = new SortedColumnInfo(Grid.Fields, colRowId, direction);
                    this.SortedColumns.Add(info);
                }
            }

            this._clientStateLoaded = true;
        }

        /// <summary>
        /// Writes the client-only settings, then stores the sorted list in slot 1 as [key,
        /// direction as int] pairs, or null when nothing is sorted. Image URLs and alt texts are
        /// sent only for client rendering, where the client builds the header images itself.
        /// </summary>
        protected override void SaveClientProperties()
        {
            StyleBot sb = base.Grid.RunBot.StyleBot;
            base.WriteClientOnlyProperty("sm", this.SortingMode);
            base.WriteClientOnlyProperty("ics", this._isColumnSorted);
            base.WriteClientOnlyProperty("lsck", this._lastSortedColumnKey);
            if (base.Grid.EnableClientRendering)
            {
                base.WriteClientOnlyProperty("aiu", this.AscendingImageResolved);
                base.WriteClientOnlyProperty("diu", this.DescendingImageResolved);
                base.WriteClientOnlyProperty("asc", this.AscendingImageAltText);
                base.WriteClientOnlyProperty("des", this.DescendingImageAltText);
            }

            object[] sortedValues = null;
            if (this.SortedColumns.Count > 0)
            {
                
                int count = this.SortedColumns.Count;
                sortedValues = new object[count];
                for (int i = 0; i < count; ++i)
                {
                    SortedColumnInfo info = this.SortedColumns[i];
                    object[] sortedInfoValues = new object[2];
                    sortedInfoValues[0] = info.ColumnKey;
                    sortedInfoValues[1] = (int)info.SortDirection;
                    sortedValues[i] = sortedInfoValues;
                }
            }

            this.SetValue(1, sortedValues);


            base.SaveClientProperties();
        }

        /// <summary>
        /// Adds the column settings after the base collections so the client receives them with the
        /// behavior.
        /// </summary>
        protected override void SaveClientCollections(System.Collections.ArrayList collectionList)
        {
            base.SaveClientCollections(collectionList);
            collectionList.Add(((IColumnSettings)this).ColumnSettings);
        }
        /// <summary>
        /// data[0] maps column keys to setting values; a key without a setting gets a new one added
        /// before its values are loaded.
        /// </summary>
        protected override void LoadClientCollections(object[] data)
        {
            Dictionary<string, object> collections = data[0] as Dictionary<string, object>;

            foreach (KeyValuePair<string, object> collection in collections)
            {
                SortingColumnSetting setting = this.ColumnSettings[collection.Key];
                if (setting == null)
                {
                    setting = new SortingColumnSetting();
                    setting.ColumnKey = collection.Key;
                    this.ColumnSettings.Add(setting);
                }
                if (setting != null)
                    ((IClientState)setting).LoadClientProperties(collection.Value as object[]);
            }
        }

        /// <summary>
        /// Gets or sets the image URL that provides the image that displays for ascending sorted columns.
        /// </summary>
        /// <value>The ascending image URL.</value>
        [UrlProperty]
        [Editor("Infragistics.Web.UI.Design.GridBehaviorUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_S_P_AscendingImageUrl")]
        public string AscendingImageUrl
        {
            // Empty when unset; AscendingImageResolved then falls back to the default file.
            get
            {
                return (string)GetValue(ASCENDING_IMAGE_URL_PROP, string.Empty);
            }
            set
            {
                SetValue(ASCENDING_IMAGE_URL_PROP, value);
            }
        }
        /// <summary>
        /// Gets or sets the image URL that provides the image that displays for decending column sorts.
        /// </summary>
        /// <value>The descending image URL.</value>
        [UrlProperty]
        [Editor("Infragistics.Web.UI.Design.GridBehaviorUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_S_P_DescendingImageUrl")]
        public string DescendingImageUrl
        {
            get
            {
                return (string)GetValue(DESCENDING_IMAGE_URL_PROP, string.Empty);
            }
            set
            {
                SetValue(DESCENDING_IMAGE_URL_PROP, value);
            }
        }

        /// <summary>
        /// Gets or sets the alt text to display for the <see cref="AscendingImageUrl"/>. The AscendingImageAltText to display in the sort transition tip for the ascending sort image.
        /// </summary>
        /// <value>The ascending image alt text.</value>
        [DefaultValue("Ascending")]
        [LocalizedDescription("LD_WDG_S_P_AscendingImageAltText")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        public string AscendingImageAltText
        {
            get
            {
                // When unset, the text comes from the localized resource rather than from the
                // DefaultValue literal.
                return (string)GetValue(ASCENDING_IMAGE_ALT_PROP, SR.GetString("LD_WDG_S_P_AscendingImageToolTip"));
            }
            set
            {
                SetValue(ASCENDING_IMAGE_ALT_PROP, value);
            }
        }

        /// <summary>
        /// Gets or sets the alt text to display for the <see cref="DescendingImageUrl"/>.
        /// </summary>
        /// <value>The descending image alt text.</value>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_S_P_DescendingImageAltText")]
        [DefaultValue("Descending")]
        [NotifyParentProperty(true)]
        public string DescendingImageAltText
        {
            get
            {
                return (string)GetValue(DESCENDING_IMAGE_ALT_PROP, SR.GetString("LD_WDG_S_P_DescendingImageToolTip"));
            }
            set
            {
                SetValue(DESCENDING_IMAGE_ALT_PROP, value);
            }
        }

        [DefaultValue(SortingMode.Single)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_S_P_SortingMode")]
        [NotifyParentProperty(true)]
        public SortingMode SortingMode
        {
            get
            {
                // Single when unset; the value is passed to the client as "sm".
                return (SortingMode)this.GetValue(SORTINGMODE_PROP, SortingMode.Single);
            }
            set
            {
                this.SetValue(SORTINGMODE_PROP, value);
            }
        }


        [LocalizedDescription("LD_WHDG_HB_P_EnableInheritance")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool EnableInheritance
        {
            get
            {
                // False when unset.
                return (bool)GetValue(ENABLE_INHERITANCE, false);
            }
            set
            {
                SetValue(ENABLE_INHERITANCE, value);
            }
        }
        #endregion
        #region Client Events
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_P_ClientEvents")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public SortingClientEvents SortingClientEvents
        {
            get
            {
                // The base client events object, created through CreateClientEvents, cast to the
                // sorting type.
                return this.ClientEvents as SortingClientEvents;
            }
        }

        /// <summary>
        /// Binds the client events to the grid and this behavior and starts them tracking view
        /// state if this behavior already is.
        /// </summary>
        protected override Infragistics.Web.UI.Framework.ClientEventsBase CreateClientEvents()
        {
            return new SortingClientEvents(Grid, this, this.IsTrackingViewState);
        }
        #endregion // Client Events

        #region Events

        /// <summary>
        /// Occurs when a particular column is sorted.
        /// </summary>
        [Browsable(false)]
        [LocalizedDescription("LD_WDG_SORTING_E_ColumnSorted")]
        public event ColumnSortedHandler ColumnSorted
        {
            // Handlers are stored on the grid, not on this behavior, so the grid must exist when
            // subscribing or unsubscribing.
            add
            {
                this.Grid.ColumnSorted += value;
            }
            remove
            {
                this.Grid.ColumnSorted -= value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasColumnSortedHandled
        {
            // With a grid, checks the grid's event table; without one, checks the owner: a
            // hierarchical grid (or subclass) through its grid view, or exactly a Band through its
            // behavior events. Any other case reports false.
            get
            {
                if (this.Grid != null)
                {
                    return !(this.Grid.GridEvents[WebDataGrid.EventColumnSortedID] == null);
                }
                else if (this.OwnerCollection != null)
                {
                    Type type = this.OwnerCollection.Owner.GetType();
                    if (typeof(WebHierarchicalDataGrid).IsAssignableFrom(type))
                    {
                        return !(((WebHierarchicalDataGrid)OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventColumnSortedID] == null);
                    }
                    else if (type == typeof(Band))
                    {
                        return !(((Band)OwnerCollection.Owner).BehaviorEvents[Band.EventColumnSortedID] == null);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Invokes the grid's ColumnSorted handler with the current list and the given column, then
        /// records the column key for the client whether or not a handler exists.
        /// </summary>
        public void OnColumnSorted(ControlDataField column)
        {
            if (HasColumnSortedHandled)
            {
                SortingEventArgs args = new SortingEventArgs(SortedColumns, column);
                ((ColumnSortedHandler)this.Grid.GridEvents[WebDataGrid.EventColumnSortedID]).Invoke(this.Grid, args);
            }

            // Save Sorted Column info.
            _isColumnSorted = true;
            _lastSortedColumnKey = column.Key;
        }

        #endregion // Events

        #region View State
        /// <summary>
        /// Loads the state of the view.
        /// </summary>
        /// <param name="savedState">Saved state of the behavior.</param>
        protected override void LoadViewState(object savedState)
        {
            // The state must be the two-item list built by SaveViewState: base state first, then
            // column settings or null.
            ArrayList myState = (ArrayList)savedState;
            base.LoadViewState(myState[0]);

            if (myState[1] != null)
                ((IStateManager)this.ColumnSettings).LoadViewState(myState[1]);

            
            // A stored expression is parsed back into SortedColumns through the Sort setter, which
            // restores the sort set in OnAction on the previous request.
            string expression = ViewState["SortExpression"] as string;
            if (!string.IsNullOrEmpty(expression))
                this.Sort = expression;
        }

        /// <summary>
        /// Saves any state that was modified after the 'TrackViewState' method was invoked.
        /// </summary>
        /// <returns>Returns the server control's current view state. If there is no view state associated with the server control, it returns null.</returns>
        protected override object SaveViewState()
        {
            // The entry is kept only when sorting exists and removed otherwise, so a cleared sort
            // does not come back on the next load.
            string sortExpression = this.Sort;

            if (!string.IsNullOrEmpty(sortExpression)  && this.SortedColumns.Count > 0)
                ViewState["SortExpression"] = this.Sort;
            else
                ViewState.Remove("SortExpression");

            ArrayList myState = new ArrayList();
            myState.Add(base.SaveViewState());
            // The settings slot is null when the collection was never created, which LoadViewState
            // skips.
            myState.Add(_columnSettings == null ? null : ((IStateManager)this.ColumnSettings).SaveViewState());

            return myState;
        }

        ColumnSettingCollection IColumnSettings.ColumnSettings
        {
            get
            {
                // Created on first use; if view state is already being tracked the new collection
                // starts tracking too, so its later changes are saved.
                if (_columnSettings == null)
                {
                    _columnSettings = new SortingColumnSettings(Grid);
                    if (((IStateManager)this).IsTrackingViewState)
                    {
                        ((IStateManager)_columnSettings).TrackViewState();
                    }
                }
                return _columnSettings;
            }
        }

        string IColumnSettings.ItemName
        {
            get { return "Sorting Column Setting"; }
        }

        /// <summary>
        /// Indicates that the server control should start saving change information to its view state.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            // Only an existing collection is started here; a later one starts tracking in the
            // getter when it is created.
            if (((IStateManager)this).IsTrackingViewState && _columnSettings != null)
            {
                ((IStateManager)_columnSettings).TrackViewState();
            }
        }

        #endregion

        #region Clone/CopyTo
        /// <summary>
        /// Creates a clone of the current object
        /// </summary>
        public override object Clone()
        {
            // The clone's stored expression is cleared so it does not restore this behavior's
            // sort, and each column setting is cloned into it.
            Sorting obj = (Sorting)base.Clone();
            // Reset
            obj.ViewState["SortExpression"] = null;
            if (_columnSettings != null && _columnSettings.Count > 0)
            {
                int iCount = _columnSettings.Count;
                for (int iIndex = 0; iIndex < iCount; iIndex++)
                {       
                   ((ColumnSettingCollection)obj.ColumnSettings).Add((ColumnSetting)_columnSettings[iIndex].Clone());
                }
            }

            return obj;
        }

        /// <summary>
        /// Copies the attributes of the caller into the passed-in <see cref="ObjectBase"/>.
        /// </summary>
        /// <param name="obj">The <see cref="ObjectBase"/> to copy to.</param>
        /// <param name="deep">Whether the copy is a deep copy (versus a slim copy). A slim copy will not copy over child collections, whereas the deep copy will clone those as well.</param>
        public override void CopyTo(ObjectBase obj, bool deep)
        {
            // Like Clone, the target's stored expression is cleared; column settings are copied
            // only on a deep copy, and the ColumnSorted handler is added to the target grid when
            // both grids exist and a handler is present.
            base.CopyTo(obj, deep);
            Sorting behavior = (Sorting)obj;
            // Reset
            behavior.ViewState["SortExpression"] = null;
            if (deep && _columnSettings != null && _columnSettings.Count > 0)
            {
                int iCount = _columnSettings.Count;
                for (int iIndex = 0; iIndex < iCount; iIndex++)
                {
                    ((ColumnSettingCollection)behavior.ColumnSettings).Add((ColumnSetting)_columnSettings[iIndex].Clone());
                }
            }

            //Copy the ColumnSortedHandler event
            if (behavior.Grid != null && this.Grid != null && this.HasColumnSortedHandled)
            {
                behavior.Grid.GridEvents.AddHandler(WebDataGrid.EventColumnSortedID, this.Grid.GridEvents[WebDataGrid.EventColumnSortedID]);
            }
        }

        /// <summary>
        /// Copies a ColumnSorted handler from a Band or, failing that, from a hierarchical grid's
        /// grid view into this grid's events; nothing happens without a grid or without a handler.
        /// </summary>
        void IInheritableBehavior.CopyBandEvents(IBand band)
        {
            if (this.Grid != null && band is Band && ((Band)band).BehaviorEvents[Band.EventColumnSortedID] != null)
            {
                this.Grid.GridEvents.AddHandler(WebDataGrid.EventColumnSortedID, ((Band)band).BehaviorEvents[Band.EventColumnSortedID]);
            }
            else if (this.Grid != null && band is WebHierarchicalDataGrid && ((WebHierarchicalDataGrid)band).GridView.GridEvents[WebDataGrid.EventColumnSortedID] != null)
            {
                this.Grid.GridEvents.AddHandler(WebDataGrid.EventColumnSortedID, ((WebHierarchicalDataGrid)band).GridView.GridEvents[WebDataGrid.EventColumnSortedID]);
            }
        }
        #endregion
    }
}
