// Stands in for Telerik.Web.UI's grid: template columns over a bound data source, drawn as a plain
// table (heading row, a row per record with each column's template, and a footer row of sums for the
// columns that ask for them). The client-side settings are kept but have no script behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridGroupLoadMode { Server, Client }
    public enum GridAggregateFunction { None, Sum, Min, Max, Last, First, Count, Avg, Custom, CountDistinct }

    public class GridTableView { public GridGroupLoadMode GroupLoadMode { get; set; } }

    public class GridResizingSettings
    {
        public bool AllowColumnResize { get; set; }
        public bool ResizeGridOnColumnResize { get; set; }
    }

    public class GridClientSettings
    {
        public GridClientSettings() { Resizing = new GridResizingSettings(); }
        public bool AllowDragToGroup { get; set; }
        public bool AllowColumnsReorder { get; set; }
        public bool AllowExpandCollapse { get; set; }
        public bool AllowGroupExpandCollapse { get; set; }
        public GridResizingSettings Resizing { get; private set; }
    }

    public class GridColumn
    {
        public GridColumn() { HeaderStyle = new TableItemStyle(); ItemStyle = new TableItemStyle(); FooterStyle = new TableItemStyle(); AllowFiltering = true; }
        public string UniqueName { get; set; }
        public string HeaderText { get; set; }
        public bool AllowFiltering { get; set; }
        public bool Groupable { get; set; }
        public string GroupByExpression { get; set; }
        public TableItemStyle HeaderStyle { get; private set; }
        public TableItemStyle ItemStyle { get; private set; }
        public TableItemStyle FooterStyle { get; private set; }
    }

    public class GridTemplateColumn : GridColumn
    {
        public string DataField { get; set; }
        public GridAggregateFunction Aggregate { get; set; }
        public ITemplate ItemTemplate { get; set; }
    }

    public class GridColumnCollection : List<GridColumn> { }

    /// <summary>A row of the grid: its cells by column name.</summary>
    public class GridItem : TableRow
    {
        private readonly Dictionary<string, TableCell> byName = new Dictionary<string, TableCell>();
        public TableCell this[string uniqueName] { get { TableCell c; return byName.TryGetValue(uniqueName, out c) ? c : null; } }
        internal void AddCell(string name, TableCell cell) { Cells.Add(cell); if (name != null) byName[name] = cell; }
    }

    public class GridHeaderItem : GridItem { }
    public class GridFooterItem : GridItem { }
    public class GridFilteringItem : GridItem { }

    /// <summary>A record's row; its templates' controls find the record through it as their naming container.</summary>
    public class GridDataItem : GridItem, INamingContainer, IDataItemContainer
    {
        public GridDataItem(object dataItem, int index) { DataItem = dataItem; DataItemIndex = index; }
        public object DataItem { get; private set; }
        public int DataItemIndex { get; private set; }
        public int DisplayIndex { get { return DataItemIndex; } }
    }

    public class GridItemEventArgs : EventArgs
    {
        public GridItemEventArgs(GridItem item) { Item = item; }
        public GridItem Item { get; private set; }
    }

    public delegate void GridItemEventHandler(object sender, GridItemEventArgs e);

    public class RadGrid : WebControl, INamingContainer
    {
        private readonly GridColumnCollection columns = new GridColumnCollection();
        private readonly GridTableView master = new GridTableView();
        private readonly GridClientSettings client = new GridClientSettings();

        public GridColumnCollection Columns { get { return columns; } }
        public GridTableView MasterTableView { get { return master; } }
        public GridClientSettings ClientSettings { get { return client; } }
        public bool AutoGenerateColumns { get; set; }
        public bool AllowSorting { get; set; }
        public bool AllowFilteringByColumn { get; set; }
        public bool ShowFooter { get; set; }
        public GridLines GridLines { get; set; }
        public string Skin { get; set; }
        public object DataSource { get; set; }
        public event GridItemEventHandler ItemCreated;

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Table; } }

        private IEnumerable Rows()
        {
            object src = DataSource;
            if (src is DataSet) src = ((DataSet)src).Tables.Count > 0 ? ((DataSet)src).Tables[0] : null;
            if (src is DataTable) return ((DataTable)src).DefaultView;
            if (src is IListSource) return ((IListSource)src).GetList();
            return src as IEnumerable ?? new object[0];
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            Controls.Clear();
            var sums = new Dictionary<string, decimal>();

            GridHeaderItem header = new GridHeaderItem();
            foreach (GridColumn c in columns)
            {
                TableHeaderCell th = new TableHeaderCell { Text = c.HeaderText };
                th.ApplyStyle(c.HeaderStyle);
                th.HorizontalAlign = c.HeaderStyle.HorizontalAlign;
                header.AddCell(c.UniqueName, th);
            }
            Controls.Add(header);
            Created(header);

            if (AllowFilteringByColumn)
            {
                GridFilteringItem filter = new GridFilteringItem();
                foreach (GridColumn c in columns) filter.AddCell(c.UniqueName, new TableCell());
                Controls.Add(filter);
                Created(filter);
            }

            int i = 0;
            foreach (object record in Rows())
            {
                GridDataItem item = new GridDataItem(record, i++);
                foreach (GridColumn c in columns)
                {
                    TableCell cell = new TableCell();
                    cell.ApplyStyle(c.ItemStyle);
                    cell.HorizontalAlign = c.ItemStyle.HorizontalAlign;
                    GridTemplateColumn tc = c as GridTemplateColumn;
                    if (tc != null && tc.ItemTemplate != null) tc.ItemTemplate.InstantiateIn(cell);
                    else if (tc != null && tc.DataField != null) cell.Text = System.Web.HttpUtility.HtmlEncode(Convert.ToString(DataBinder.Eval(record, tc.DataField)));
                    item.AddCell(c.UniqueName, cell);
                    if (tc != null && tc.Aggregate == GridAggregateFunction.Sum && tc.DataField != null)
                    {
                        decimal d;
                        object v = DataBinder.Eval(record, tc.DataField);
                        if (v != null && decimal.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                        {
                            decimal s; sums.TryGetValue(tc.DataField, out s); sums[tc.DataField] = s + d;
                        }
                    }
                }
                Controls.Add(item);
                Created(item);
                item.DataBind();
            }

            if (ShowFooter)
            {
                GridFooterItem footer = new GridFooterItem();
                foreach (GridColumn c in columns)
                {
                    TableCell cell = new TableCell();
                    cell.HorizontalAlign = c.FooterStyle.HorizontalAlign;
                    GridTemplateColumn tc = c as GridTemplateColumn;
                    if (tc != null && tc.Aggregate == GridAggregateFunction.Sum)
                    {
                        decimal s; sums.TryGetValue(tc.DataField ?? "", out s);
                        cell.Text = "Sum : " + s.ToString(CultureInfo.InvariantCulture);
                    }
                    footer.AddCell(c.UniqueName, cell);
                }
                Controls.Add(footer);
                Created(footer);
            }
            ChildControlsCreated = true;
        }

        private void Created(GridItem item) { if (ItemCreated != null) ItemCreated(this, new GridItemEventArgs(item)); }
    }
}
