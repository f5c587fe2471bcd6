/*
 * Binds a hierarchical grid to a data source level by level, attaching each level's items to child
 * grids ("row islands") under the parent row. BindRowChildren and BindRowIsland set RootWebObject,
 * then get an IHierarchicalEnumerable through GetHierarchicalEnumerable, which builds a data bot
 * for the source. BindChildren groups the items by data member with GetRowIslandsData and hands
 * each group to BindGrid. BindGrid binds one grid, raises the row-island binding events, and for
 * each row either recurses into BindChildren or flags the row as an empty parent, within the
 * configured depth limits. For plain enumerable sources, HierarchicalGridEnumDataBot wraps the
 * data together with key fields collected from every band.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web.Security;
using DataBinding = Infragistics.Web.UI.Framework.Data.DataBinding;
using DataBindingCollection = Infragistics.Web.UI.Framework.Data.DataBindingCollection;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Takes care of binding hierarchical grid control to a data source
    /// </summary>
    public class HierarchicalGridBindingManager : HierarchicalBindingManager
    {
        #region Member Variables

        /// <summary>
        /// One shared empty list, handed to every row island that has no matching items. Because
        /// the same instance is reused, anything added to it would appear in all of those islands.
        /// </summary>
        private List<IHierarchyData> _emptyData = new List<IHierarchyData>();
        private WebHierarchicalDataGrid _hierarchicalGrid;
        private DataBindingCollection _dataBindings;

        /// <summary>
        /// Read once at construction time. BindGrid uses it to cap both bind depths at 1, and to
        /// recurse only into the first row of each grid.
        /// </summary>
        bool _designMode;

        #endregion // Member Variables
        
        #region Constructor

        /// <summary>
        /// Constructs new HierarchicalGridBindingManager.
        /// </summary>
        /// <param name="control"></param>
        public HierarchicalGridBindingManager(System.Web.UI.WebControls.WebControl control)
            : base(control)
        {
            // The control must be a WebHierarchicalDataGrid. With any other control the as-cast
            // yields null and reading DesignMode on the next line throws a NullReferenceException.
            _hierarchicalGrid = control as WebHierarchicalDataGrid;
            _designMode = _hierarchicalGrid.DesignMode;
        }

        #endregion  // Constructor

        #region Overrides

        /// <summary>
        /// Returns collection of DataBinding objects for this manager.
        /// </summary>
        public override DataBindingCollection DataBindings
        {
            get
            {
                // Created lazily with capacity 0. PopulateDataBindings does nothing here, so the
                // collection only holds what other code adds to it.
                if (_dataBindings == null)
                {
                    _dataBindings = new DataBindingCollection(0);
                }
                return _dataBindings;
            }
        }

        /// <summary>
        /// No implementation.
        /// </summary>
        /// <returns>null</returns>
        public override DataBinding GetDefaultBinding()
        {
            // The grid has no default binding, so callers get null.
            return null;
        }

        /// <summary>
        /// Returns the grid's rows collection for the root object.
        /// </summary>
        protected internal override IList CreateCollection(IDataObject parent)
        {
            // Only the root scope (no parent, or the RootItem) maps to a collection, which is the
            // grid's own Rows. Any other parent object gets null.
            if (parent == null || parent is RootItem)
                return _hierarchicalGrid.Rows;
            return null;
        }

        /// <summary>
        /// No implementation.
        /// </summary>
        /// <param name="collection"></param>
        protected internal override IDataObject CreateWebObject(IList collection)
        {
            // No web objects are produced by this manager, so callers always receive null.
            return null;
        }

        /// <summary>
        /// Creates data bot by the type.
        /// </summary>
        protected override DataBot CreateDataBindingBot(System.Web.UI.WebControls.WebControl control, 
            object dataSource,
            DataSourceType type)
        {
            // Plain enumerable sources get the grid-specific bot, which carries the
            // DataMember-to-key-fields map. Every other source type uses the base bot.
            if (type == DataSourceType.IEnumerable)
            {
                return new HierarchicalGridEnumDataBot(control, dataSource, GetKeyFields(), this);
            } 
            return base.CreateDataBindingBot(control, dataSource, type);
        }

        /// <summary>
        /// Gets collection of data keys by grid' datamembers
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetKeyFields()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            CreateKeyFields(_hierarchicalGrid, dict);

            return dict;
        }

        /// <summary>
        /// Adds bands data keys to collections
        /// </summary>
        /// <param name="band"></param>
        /// <param name="keyFields"></param>
        private void CreateKeyFields(IBand band, Dictionary<string, string> keyFields)
        {
            // Walks the band tree depth first, with the grid itself as the top band, so a parent's
            // entry is added before its children's. Bands without DataKeyFields are skipped, and
            // the first band seen for a DataMember wins. Example: root "Orders" keyed "OrderID"
            // and a child band also "Orders" keyed "Id" give a single entry, "Orders" → "OrderID".
            if (!String.IsNullOrEmpty(band.DataKeyFields) && !keyFields.ContainsKey(band.DataMember))
            {
                keyFields.Add(band.DataMember, band.DataKeyFields);
            }
            foreach (IBand childBand in band.Bands)
            {
                this.CreateKeyFields(childBand, keyFields);
            }
        }

        /// <summary>
        /// No implementation
        /// </summary>
        protected override void PopulateDataBindings() { }

        #endregion  // Overrides

        #region Methods

        /// <summary>
        /// Returns collection of hierarchical data objects segregated by the type of its data object.
        /// </summary>
        /// <param name="hEnumerable"></param>
        /// <returns>Collection of data objects.</returns>
        protected virtual Dictionary<string, List<IHierarchyData>> GetRowIslandsData( IHierarchicalEnumerable hEnumerable )
        {
            // Groups the items by their Type string, which names the data member or members they
            // belong to. A Type holding several comma-separated names puts the item into every
            // named group. Trace: items typed A, A, B, A give A = 3 items and B = 1. The second A
            // reuses the current list. The final A finds the existing A list instead of replacing
            // it.
            string currentType = null;
            string[] types = new string[] { };
            Dictionary<string, List<IHierarchyData>> result = new Dictionary<string, List<IHierarchyData>>();
            List<IHierarchyData> resultList = null;
            foreach ( object enumItem in hEnumerable )
            {
                // Each enumerated object is converted to its IHierarchyData through the enumerable
                // itself; only that wrapper is grouped.
                IHierarchyData data = hEnumerable.GetHierarchyData(enumItem);

                // Type is re-split only when it differs from the previous item's, so a run of
                // equal types shares one split and one target list.
                if (currentType != data.Type)
                {
                    currentType = data.Type;
                    // Empty entries are dropped. For example, "A,,B" yields two names, A and B.
                    types = currentType.Split(new char[1]{','},StringSplitOptions.RemoveEmptyEntries);
                    resultList = new List<IHierarchyData>();
                    if (types.Length > 1)
                    {
                        foreach (string t in types)
                        {
                            if (!result.ContainsKey(t))
                            {
                                result.Add(t, new List<IHierarchyData>());
                            }
                        }
                    }
                    else
                    {
                        if (!result.ContainsKey(currentType))
                        {
                            result.Add(currentType, resultList);
                        }
                        else
                        {
                            resultList = result[currentType];
                        }
                    }
                }
                // For a multi-name Type, each name's list exists by now. It was either created in
                // the loop above or added earlier for a single-name item, so the item joins that
                // same list.
                if (types.Length > 1)
                {
                    foreach (string t in types)
                    {
                        result[t].Add(data);
                    }
                }
                else
                {
                    resultList.Add(data);
                }
            }
            return result;
        }

        

        /// <summary>
        /// Creates row islands for the current row by data member.
        /// </summary>
        /// <param name="parentRow">Row.</param>
        /// <param name="hEnumerable"></param>
        /// <param name="level"></param>
        protected virtual void BindChildren(ContainerGridRecord parentRow, 
            IHierarchicalEnumerable hEnumerable, 
             int level)
        {
            // The row is marked populated before any child grids are bound, including when no
            // child data turns out to exist.
            parentRow.Populated = true;
            //Each ContainerGridRecord node of the hierarchy can have child nodes of any type -
            // child rows are distributed among grids by row's data type and thier grid's data member.
            Dictionary<string, List<IHierarchyData>> data = this.GetRowIslandsData(hEnumerable);

            // Bands are generated from the data only when none are defined. In that case one
            // island is fetched or created per data member that has at least one item.
            if (_hierarchicalGrid.AutoGenerateBands && _hierarchicalGrid.Bands.Count == 0)
            {

                

                foreach (KeyValuePair<string, List<IHierarchyData>> de in data)
                {
                    //iterate child nodes by types.
                    string dm = de.Key;
                    List<IHierarchyData> dataList = de.Value;

                    if (dataList.Count == 0)
                    {
                        continue;
                    }

                    //Get (or create) a grid for the current type

                    ContainerGrid grid = parentRow.GetRowIsland(dm);

                    //Bind it to the child node.
                    this.BindGrid(grid, dataList, level);
                }
            }
            else
            {
                //Create grids from the bands collection
                // Row Islands will be created for each band of the current data type.
                if (parentRow.Owner.ControlMain.IsSelfReference)
                {
                    // For a self-referencing grid, the main band's own island is created when the
                    // children contain the main DataMember. It is also created when the owner's
                    // band allows empty row-island bands.
                    string dataMember = parentRow.Owner.ControlMain.DataMember;
                    if (data.ContainsKey(dataMember) || (parentRow.OwnerControl.Band != null && parentRow.OwnerControl.Band.HasEmptyRowIslandBands))
                    {
                        parentRow.GetRowIsland(parentRow.Owner.ControlMain.Band);
                    }
                }
                if (parentRow.Owner.ControlMain.Bands != null)
                {
                    foreach (IBand band in parentRow.Owner.ControlMain.Bands)
                    {
                        // A band gets an island if the children hold items for its DataMember or
                        // the band enables empty islands.
                        if (data.ContainsKey(band.DataMember) || band.EnableEmptyRowIslands)
                        {
                            parentRow.GetRowIsland(band);
                        }
                        else
                        {
                            // On full requests (not AJAX postbacks), an island left over for a
                            // band that now has no child items is removed, so it is neither bound
                            // nor kept.
                            if (!AppSettings.IsAjaxPostBack && parentRow.HasRowIslands)
                            {
                                ContainerGrid ri = parentRow.RowIslands.FindByDataMember(band.DataMember);
                                if (ri != null)
                                {
                                    parentRow.RowIslands.Remove(ri);
                                }
                            }
                        }
                    }
                }
                

                // Every island on the row is bound, including ones that already existed before
                // this call. An island whose DataMember has no group receives the shared empty
                // list, so it ends up with zero rows rather than stale ones.
                foreach (ContainerGrid rowIsland in parentRow.RowIslands)
                {
                    //Get row groups for the rowIland data member.
                    List<IHierarchyData> dataList;
                    
                    if (data.ContainsKey(rowIsland.DataMember))
                    {
                        dataList = data[rowIsland.DataMember];
                    }
                    else
                    {
                        dataList = _emptyData;
                    }


                    //Bind data to the row island.
                    this.BindGrid(rowIsland, dataList, level);
                }
            }

            
        }

        /// <summary>
        /// Binds a grid to the row group data and marks row's properties.
        /// </summary>
        /// <param name="grid">Grid.</param>
        /// <param name="dataSource">Row group data.</param>
        /// <param name="level">Data item's level in the hierarchy.</param>
        protected internal virtual void BindGrid(ContainerGrid grid, object dataSource, int level)
        {
            // A depth of -1 means unlimited. In design mode both limits are forced to 1, so only
            // the top level binds children.
            int initialBindDepth = _designMode ? 1 : _hierarchicalGrid.InitialDataBindDepth;
            int maxBindDepth = _designMode ? 1 : _hierarchicalGrid.MaxDataBindDepth;
            

            // The data source is assigned before the RowIslandDataBinding event, so handlers can
            // see or change it before DataBindInternal creates the rows. RowIslandDataBound fires
            // only after all rows, including recursive children, are processed.
            grid.DataSource = dataSource;
            this._hierarchicalGrid.OnRowIslandDataBinding(new RowIslandEventArgs(grid));   
            grid.DataBindInternal();
            

            // Children are bound eagerly only when the level is below both limits. Example:
            // InitialDataBindDepth 2 and MaxDataBindDepth -1. At level 1, 1 < 2 holds, so children
            // bind at level 2. At level 2 the test fails, and rows with children are only flagged
            // as empty parents.
            bool populateChildren = (maxBindDepth == -1 || level < maxBindDepth) && (initialBindDepth == -1 || level < initialBindDepth);
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                ContainerGridRecord row = grid.Rows[i];
                if (row != null)
                {
                    //Initialize expanded state by the grid delegate for the new grid being bound.
                    if (grid.Page != null && !grid.Page.IsPostBack && grid.MainGrid.HandlesInitializeRow)
                    {
                        // On the first request, and only when the main grid handles InitializeRow,
                        // rows are expanded when this grid's level is below InitialExpandDepth (-1
                        // means every level).
                        if (grid.MainGrid.InitialExpandDepth == -1 || grid.Level < grid.MainGrid.InitialExpandDepth)
                        {
                            row.Expanded = true;
                        }   
                    }
                                        
                    //Record may have child nodes, mark its properties.
                    IHierarchyData data = (IHierarchyData)row.DataItem;
                    // Each row's DataItem must be an IHierarchyData, or the cast just above throws
                    // an InvalidCastException. The row keeps the item's Path.
                    row.DataPath = data.Path;


                    if (populateChildren)
                    {
                        // A row counts as a parent if its item has children, or if the band is
                        // configured to show empty row-island bands.
                        if (data.HasChildren || ((grid.Band != null && grid.Band.HasEmptyRowIslandBands)))
                        {
                            // In design mode only the first row's children are bound. The
                            // remaining parent rows are flagged instead, which keeps design-time
                            // rendering to a single branch.
                            if (_designMode && i > 0)
                            {
                                row.IsEmptyParent = true;
                            }
                            else
                            {
                                IHierarchicalEnumerable childRecords = data.GetChildren();
                                this.BindChildren(row, childRecords, level + 1);
                            }
                            // Skips the empty-parent logic below, since this row's children were
                            // just bound.
                            continue;
                        }
                    }

                    // Reached when children were not bound eagerly, either because of the depth
                    // limits or because the row has no children. Parent rows are flagged
                    // IsEmptyParent instead.
                    if (data.HasChildren || ((grid.Band != null && grid.Band.HasEmptyRowIslandBands)))
                    {
                        row.IsEmptyParent = true;
                    }
                    else
                    {
                        //Do not show empty parent icon on next postbacks
                        if (!AppSettings.IsAjaxPostBack && row.HasRowIslands)
                        {
                            // On full requests, a childless row drops its islands unless the first
                            // island is a manual load-on-demand grid.
                            if (row.RowIslands.Count <= 0 || !row.RowIslands[0].IsManualLoadOnDemand)
                            {
                                row.RowIslands.Clear();
                            }
                        }
                    }

                }
            }
            this._hierarchicalGrid.OnRowIslandDataBound(new RowIslandEventArgs(grid));   


        }


        #region Public Methods

        /// <summary>
        /// Returns hierarchical enumerable of the data source.
        /// </summary>
        /// <param name="rootObject">Root object, optional.</param>
        /// <param name="dataSource">Date sourse.</param>
        /// <returns></returns>
        protected internal IHierarchicalEnumerable GetHierarchicalEnumerable(IHierarchicalDataObject rootObject, object dataSource)
        {
            // Two failures raise InvalidOperationException: the source type yields a bot that is
            // not hierarchical, or the bot returns no enumerable for the given root.
            DataSourceType type = DataBot.AnalyzeDataSource(dataSource);
            HierarchicalDataBot bot = this.CreateDataBindingBot(this.Control, dataSource, type) 
                as HierarchicalDataBot;
            if (bot == null)
            {
                throw new InvalidOperationException(SR.GetString("DataBot_UnknownDataSourceType", this.Control.ID));
            }

            IHierarchicalEnumerable hEnum = bot.GetHierarchicalData(rootObject);
            if (hEnum == null)
            {
                throw new InvalidOperationException(SR.GetString("WHDG_DataSourceReturnedNullView", this.Control.ID));
            }
            return hEnum;
        }

        /// <summary>
        /// Binds current rows child nodes to the row island.
        /// </summary>
        /// <param name="row">Row.</param>
        protected internal void BindRowChildren(ContainerGridRecord row)
        {
            // GetDataSource() is preferred over the DataSource property. With neither set, the
            // call returns without touching the row.
            object dataSource = _hierarchicalGrid.GetDataSource() ?? _hierarchicalGrid.DataSource;
            if (dataSource == null)
                return;
            
            // RootWebObject is set to the row before the enumerable is requested, and the row is
            // also passed as the root object. Children are bound one level below the row.
            this.RootWebObject = row;
            IHierarchicalEnumerable hEnum = this.GetHierarchicalEnumerable(row, dataSource);

            this.BindChildren(row, hEnum, row.Level + 1);


        }

        /// <summary>
        /// Binds row island to the filtered data source.
        /// </summary>
        /// <param name="rowIsland">RowIsland.</param>
        protected internal void BindRowIsland(ContainerGrid rowIsland)
        {
            object dataSource = _hierarchicalGrid.GetDataSource() ?? _hierarchicalGrid.DataSource;
            if (dataSource == null)
                return;


            //Set data scope, then re-bind the grid.
            if (rowIsland.Level == 0)
            {
                // Scope for the island's data. Top-level islands use the grid's RootItem, nested
                // ones use their parent row, and an island with neither gets null.
                this.RootWebObject = _hierarchicalGrid.RootItem;
            }
            else if (rowIsland.ParentRow != null)
            {
                this.RootWebObject = rowIsland.ParentRow;
            }
            else
            {
                this.RootWebObject = null;
            }


            IHierarchicalEnumerable hEnum = this.GetHierarchicalEnumerable(this.RootWebObject, dataSource);
            List<IHierarchyData> data = this.GetDataByDataMember(rowIsland.DataMember, hEnum);
            // With no items for the island's DataMember, the island still binds to the empty list
            // in three cases: its band enables empty islands, it has an empty-rows template, or it
            // has columns. Otherwise it is left unbound and TotalRowCount is not changed.
            if (data == null)
            {
                if ((rowIsland.Band != null && rowIsland.Band.EnableEmptyRowIslands)
                        || rowIsland.HasEmptyRowsTemplate || rowIsland.Columns.Count > 0)
                {
                    data = _emptyData;
                }
            }
            
            if (data != null)
            {
                this.BindGrid(rowIsland, data, rowIsland.Level);
            }
            if (data != null)
            {
                // TotalRowCount is set to the number of items that were bound.
                rowIsland.TotalRowCount = data.Count;
            } 
        }

        /// <summary>
        /// Returns hierarchical data objects with the specified data member.
        /// </summary>
        /// <param name="dataMember">Data member.</param>
        /// <param name="hEnumerable">HierarchicalEnumerable object.</param>
        /// <returns></returns>
        private List<IHierarchyData> GetDataByDataMember(string dataMember, IHierarchicalEnumerable hEnumerable)
        {
            Dictionary<string, List<IHierarchyData>> data = this.GetRowIslandsData(hEnumerable);
            // A named DataMember returns that group, or null when no item carries it.
            if (!String.IsNullOrEmpty(dataMember))
            {
                if (data.ContainsKey(dataMember))
                {
                    return data[dataMember];
                }
                return null;
            }
            else
            {
                // With no DataMember, the first group yielded by the dictionary's enumerator is
                // returned. When there were no items at all, the result is null.
                System.Collections.Generic.Dictionary<string, List<IHierarchyData> >.ValueCollection.Enumerator iter =
                    data.Values.GetEnumerator();
                if (iter.MoveNext())
                {
                    return iter.Current;
                }
                return null;               
            }

           
        }

        internal int RowIslandRowsCount(ContainerGrid rowIsland)
        {
            // Uses the same scope rules as BindRowIsland, but passes the root directly and leaves
            // RootWebObject unchanged. The work goes through the main grid's binding manager. It
            // returns 0 when there is no data source or no matching group.
            IHierarchicalDataObject rootObject = null;
            if (rowIsland.Level == 0)
            {
                rootObject = rowIsland.MainGrid.RootItem;
            }
            else if (rowIsland.ParentRow != null)
            {
                rootObject = rowIsland.ParentRow;
            }

            object dataSource = rowIsland.MainGrid.GetDataSource() ?? rowIsland.MainGrid.DataSource;
            if (dataSource == null)
            {
                return 0;
            }


            IHierarchicalEnumerable hEnum = rowIsland.MainGrid.DataBindingManager.GetHierarchicalEnumerable(rootObject, dataSource);
            List<IHierarchyData> data = rowIsland.MainGrid.DataBindingManager.GetDataByDataMember(rowIsland.DataMember, hEnum);
            if (data == null)
            {
                return 0;
            }
            return data.Count;
        }

        #endregion  // Public Methods

        #endregion  // Methods
    }

    /// <summary>
    /// Provides enumerable databot for the hierarchical grid control.
    /// </summary>
    public class HierarchicalGridEnumDataBot : EnumHierarchicalDataBot
    {
        /// <summary>
        /// The data is wrapped in the typed enumerable when it implements ITypedList, and in the
        /// plain list enumerable otherwise. Either way the data must be an IEnumerable, or the cast
        /// throws.
        /// </summary>
        private WebHierarchicalDataGrid _mainGrid;
        private Dictionary<string, string> _keyFields;
        /// <summary>
        /// Initializes new HierarchicalGridEnumDataBot.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="data"></param>
        /// <param name="keyFields"></param>
        /// <param name="dataBindingManager"></param>
        public HierarchicalGridEnumDataBot(System.Web.UI.WebControls.WebControl control,
            object data, Dictionary<string, string> keyFields, DataBindingManager dataBindingManager) :
            base(control, 
                data is System.ComponentModel.ITypedList ? 
                        (IHierarchicalEnumerable)new WHDGListHierarchicalEnumerableITyped((IEnumerable)data, keyFields) 
                        : new WHDGListHierarchicalEnumerable((IEnumerable)data, keyFields),
                dataBindingManager)
        {
            // The control must be a WebHierarchicalDataGrid, or this direct cast throws an
            // InvalidCastException.
            _mainGrid = ( WebHierarchicalDataGrid )control;
            _keyFields = keyFields;
        }

        /// <summary>
        /// Represents the method that will provide hierarchical data enumerable
        /// for the data objects specified by the provided data path.
        /// </summary>
        /// <param name="dataPath"></param>
        /// <returns></returns>
        public override IHierarchicalEnumerable GetData(string dataPath)
        {
            // A null or empty path yields null instead of an enumerable.
            if (String.IsNullOrEmpty(dataPath))
            {
                return null;
            }

            // A fresh enumerable of the same kind is built over Data with the same key fields. The
            // node at the given path is then created inside it, and that node's children are
            // returned.
            if (Data is WHDGListHierarchicalEnumerableITyped)
            {
                WHDGListHierarchicalEnumerableITyped tdataa = new WHDGListHierarchicalEnumerableITyped(Data, _keyFields);
                WHDGListNodeITyped onode = new WHDGListNodeITyped(tdataa, dataPath);
                return onode.GetChildren();

            }
            
            
            // The non-typed case follows the same steps, using the plain list enumerable and node.
            WHDGListHierarchicalEnumerable data = new WHDGListHierarchicalEnumerable(Data, _keyFields);
            WHDGListNode node = new WHDGListNode(data, dataPath);
            return node.GetChildren();


        }



    }

            
}
