// Stands in for Telerik.Web.UI's RadGrid (the statistics pages' result grid). It renders a plain
// <table>: a header row, one GridDataItem row per data row whose cells are filled by each template
// column's ItemTemplate, and a footer row that totals the columns whose Aggregate is Sum. The
// client settings, grouping and skin are kept as plain values; the grid does not group rows.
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

    public class GridResizing { public bool AllowColumnResize { get; set; } public bool ResizeGridOnColumnResize { get; set; } }

    public class GridClientSettings
    {
        private readonly GridResizing resizing = new GridResizing();
        public bool AllowDragToGroup { get; set; }
        public bool AllowColumnsReorder { get; set; }
        public bool AllowExpandCollapse { get; set; }
        public bool AllowGroupExpandCollapse { get; set; }
        public GridResizing Resizing { get { return resizing; } }
    }

    public class GridGroupingSettings { public bool RetainGroupFootersVisibility { get; set; } }

    public class GridGroupByField { public string FieldName { get; set; } public string HeaderText { get; set; } public string FormatString { get; set; } }

    public class GridGroupByExpression
    {
        private readonly List<GridGroupByField> fields = new List<GridGroupByField>();
        public List<GridGroupByField> GroupByFields { get { return fields; } }
        public List<GridGroupByField> SelectFields { get { return fields; } }
    }

    public class GridTableView
    {
        private readonly List<GridGroupByExpression> groupBy = new List<GridGroupByExpression>();
        public GridGroupLoadMode GroupLoadMode { get; set; }
        public bool ShowGroupFooter { get; set; }
        public List<GridGroupByExpression> GroupByExpressions { get { return groupBy; } }
    }

    public class GridTemplateColumn
    {
        private readonly TableItemStyle headerStyle = new TableItemStyle();
        private readonly TableItemStyle itemStyle = new TableItemStyle();
        private readonly TableItemStyle footerStyle = new TableItemStyle();
        public string UniqueName { get; set; }
        public string DataField { get; set; }
        public string HeaderText { get; set; }
        public bool AllowFiltering { get; set; }
        public bool Groupable { get; set; }
        public string GroupByExpression { get; set; }
        public GridAggregateFunction Aggregate { get; set; }
        public ITemplate ItemTemplate { get; set; }
        public TableItemStyle HeaderStyle { get { return headerStyle; } }
        public TableItemStyle ItemStyle { get { return itemStyle; } }
        public TableItemStyle FooterStyle { get { return footerStyle; } }
    }

    /// <summary>A data row of the grid: the naming container of its cells' controls.</summary>
    public class GridDataItem : TableRow, INamingContainer, IDataItemContainer
    {
        private readonly object dataItem;
        private readonly int index;
        public GridDataItem(object dataItem, int index) { this.dataItem = dataItem; this.index = index; }
        public object DataItem { get { return dataItem; } }
        public int DataItemIndex { get { return index; } }
        public int ItemIndex { get { return index; } }
        public int DisplayIndex { get { return index; } }
    }

    public class RadGrid : WebControl, INamingContainer
    {
        private readonly List<GridTemplateColumn> columns = new List<GridTemplateColumn>();
        private readonly GridClientSettings clientSettings = new GridClientSettings();
        private readonly GridGroupingSettings groupingSettings = new GridGroupingSettings();
        private readonly GridTableView masterTableView = new GridTableView();

        public RadGrid() : base(HtmlTextWriterTag.Table) { }

        public List<GridTemplateColumn> Columns { get { return columns; } }
        public GridClientSettings ClientSettings { get { return clientSettings; } }
        public GridGroupingSettings GroupingSettings { get { return groupingSettings; } }
        public GridTableView MasterTableView { get { return masterTableView; } }
        public bool AutoGenerateColumns { get; set; }
        public bool AllowSorting { get; set; }
        public GridLines GridLines { get; set; }
        public string Skin { get; set; }
        public bool ShowFooter { get; set; }
        public object DataSource { get; set; }

        /// <summary>Builds the rows from DataSource (a DataSet's first table, a DataTable or a list).</summary>
        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            Controls.Clear();
            IEnumerable rows = null;
            if (DataSource is DataSet && ((DataSet)DataSource).Tables.Count > 0) rows = ((DataSet)DataSource).Tables[0].DefaultView;
            else if (DataSource is DataTable) rows = ((DataTable)DataSource).DefaultView;
            else rows = DataSource as IEnumerable;

            TableRow header = new TableHeaderRow();
            foreach (GridTemplateColumn col in columns)
            {
                TableHeaderCell cell = new TableHeaderCell();
                cell.Text = col.HeaderText;
                cell.ApplyStyle(col.HeaderStyle);
                header.Cells.Add(cell);
            }
            Controls.Add(header);

            decimal[] sums = new decimal[columns.Count];
            int n = 0;
            if (rows != null)
            {
                foreach (object item in rows)
                {
                    GridDataItem row = new GridDataItem(item, n++);
                    for (int i = 0; i < columns.Count; i++)
                    {
                        TableCell cell = new TableCell();
                        cell.ApplyStyle(columns[i].ItemStyle);
                        if (columns[i].ItemTemplate != null) columns[i].ItemTemplate.InstantiateIn(cell);
                        row.Cells.Add(cell);
                        if (columns[i].Aggregate == GridAggregateFunction.Sum && item is DataRowView && !string.IsNullOrEmpty(columns[i].DataField))
                        {
                            decimal d;
                            DataRowView drv = (DataRowView)item;
                            if (drv.Row.Table.Columns.Contains(columns[i].DataField)
                                && decimal.TryParse(drv[columns[i].DataField].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                                sums[i] += d;
                        }
                    }
                    Controls.Add(row);
                    row.DataBind();
                }
            }

            if (ShowFooter)
            {
                TableFooterRow footer = new TableFooterRow();
                for (int i = 0; i < columns.Count; i++)
                {
                    TableCell cell = new TableCell();
                    cell.ApplyStyle(columns[i].FooterStyle);
                    if (columns[i].Aggregate == GridAggregateFunction.Sum) cell.Text = "Sum : " + sums[i].ToString(CultureInfo.InvariantCulture);
                    footer.Cells.Add(cell);
                }
                Controls.Add(footer);
            }
            ChildControlsCreated = true;
        }
    }
}
