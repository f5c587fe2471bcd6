// Stands in for Telerik.Web.UI's grid as a plain DataGrid: bound and template columns, data rows as
// GridDataItem (the naming container of a template cell's controls). Grouping, reordering and
// resizing are client features of the original and are kept as settings only.
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridGroupLoadMode { Server, Client }

    public enum GridAggregateFunction { None, Sum, Min, Max, Last, First, Count, Avg, Custom, CountDistinct }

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

    public class GridTableView
    {
        public GridGroupLoadMode GroupLoadMode { get; set; }
    }

    public class GridDataItem : DataGridItem
    {
        public GridDataItem(int itemIndex, int dataSetIndex, ListItemType itemType) : base(itemIndex, dataSetIndex, itemType) { }
    }

    public class GridBoundColumn : BoundColumn
    {
        public string UniqueName { get; set; }
        public bool AllowFiltering { get; set; }
        public bool Groupable { get; set; }
    }

    public class GridTemplateColumn : TemplateColumn
    {
        public string UniqueName { get; set; }
        public string DataField { get; set; }
        public bool AllowFiltering { get; set; }
        public bool Groupable { get; set; }
        public string GroupByExpression { get; set; }
        public GridAggregateFunction Aggregate { get; set; }
    }

    public class RadGrid : DataGrid
    {
        public string Skin { get; set; }
        public GridTableView MasterTableView { get; } = new GridTableView();
        public GridClientSettings ClientSettings { get; } = new GridClientSettings();

        protected override DataGridItem CreateItem(int itemIndex, int dataSourceIndex, ListItemType itemType)
        {
            if (itemType == ListItemType.Item || itemType == ListItemType.AlternatingItem || itemType == ListItemType.SelectedItem || itemType == ListItemType.EditItem)
                return new GridDataItem(itemIndex, dataSourceIndex, itemType);
            return base.CreateItem(itemIndex, dataSourceIndex, itemType);
        }
    }
}
