// Stands in for Telerik.Web.UI's RadGrid and its column, item and settings types. The grid is the
// framework's DataGrid (template columns, binding, header and footer); the client-side settings
// (grouping, reordering, resizing) are kept as plain values, since the grid draws no client script.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridGroupLoadMode { Server, Client }
    public enum GridAggregateFunction { None, Sum, Min, Max, Last, First, Count, Avg, Custom, CountDistinct }

    public class GridTableView { public GridGroupLoadMode GroupLoadMode { get; set; } }

    public class GridResizing
    {
        public bool AllowColumnResize { get; set; }
        public bool ResizeGridOnColumnResize { get; set; }
    }

    public class GridClientSettings
    {
        public bool AllowDragToGroup { get; set; }
        public bool AllowColumnsReorder { get; set; }
        public bool AllowExpandCollapse { get; set; }
        public bool AllowGroupExpandCollapse { get; set; }
        public GridResizing Resizing { get; } = new GridResizing();
    }

    public class GridTemplateColumn : TemplateColumn
    {
        public string UniqueName { get; set; } = "";
        public string DataField { get; set; } = "";
        public bool AllowFiltering { get; set; } = true;
        public string GroupByExpression { get; set; } = "";
        public GridAggregateFunction Aggregate { get; set; }
        public bool Groupable { get; set; } = true;
        public Unit FilterControlWidth { get; set; }
    }

    public class GridItem : DataGridItem
    {
        public GridItem(int itemIndex, int dataSetIndex, ListItemType itemType) : base(itemIndex, dataSetIndex, itemType) { }
    }

    /// <summary>A data row of the grid: the naming container of its template cells.</summary>
    public class GridDataItem : GridItem
    {
        public GridDataItem(int itemIndex, int dataSetIndex, ListItemType itemType) : base(itemIndex, dataSetIndex, itemType) { }
    }

    /// <summary>The filter row; cells are found by the column's unique name.</summary>
    public class GridFilteringItem : GridItem
    {
        public GridFilteringItem(int itemIndex, int dataSetIndex, ListItemType itemType) : base(itemIndex, dataSetIndex, itemType) { }

        public TableCell this[string uniqueName]
        {
            get
            {
                DataGrid grid = NamingContainer as DataGrid;
                for (int i = 0; grid != null && i < grid.Columns.Count && i < Cells.Count; i++)
                {
                    GridTemplateColumn col = grid.Columns[i] as GridTemplateColumn;
                    if (col != null && col.UniqueName == uniqueName) return Cells[i];
                }
                return new TableCell();
            }
        }
    }

    public class GridItemEventArgs : EventArgs
    {
        public GridItemEventArgs(GridItem item) { Item = item; }
        public GridItem Item { get; private set; }
    }

    public delegate void GridItemEventHandler(object sender, GridItemEventArgs e);

    public class RadGrid : DataGrid
    {
        public string Skin { get; set; } = "";
        public GridTableView MasterTableView { get; } = new GridTableView();
        public GridClientSettings ClientSettings { get; } = new GridClientSettings();

        public new event GridItemEventHandler ItemCreated;

        protected override DataGridItem CreateItem(int itemIndex, int dataSourceIndex, ListItemType itemType)
        {
            if (itemType == ListItemType.Item || itemType == ListItemType.AlternatingItem
                || itemType == ListItemType.SelectedItem || itemType == ListItemType.EditItem)
                return new GridDataItem(itemIndex, dataSourceIndex, itemType);
            return new GridItem(itemIndex, dataSourceIndex, itemType);
        }

        protected override void OnItemCreated(DataGridItemEventArgs e)
        {
            base.OnItemCreated(e);
            if (ItemCreated != null && e.Item is GridItem) ItemCreated(this, new GridItemEventArgs((GridItem)e.Item));
        }
    }
}
