// Stands in for Telerik.Web.UI's RadGrid and the column, item and grouping types the statistics and
// report pages build it from. DataBind draws a plain table from the data source: a header row, one
// GridDataItem per row (templates are instantiated in it, so a template's control finds its row as
// its naming container), group heading rows for the first group-by expression, and a footer row with
// each column's aggregate. Client settings (drag, resize, expand) are kept as plain values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridAggregateFunction { None, Sum, Min, Max, Last, First, Count, Avg, Custom, CountDistinct }
    public enum GridGroupLoadMode { Client, Server }
    public enum GridSortOrder { None, Ascending, Descending }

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

    public class GridGroupingSettings
    {
        public bool ShowUnGroupButton { get; set; }
        public bool RetainGroupFootersVisibility { get; set; }
        public bool CaseSensitive { get; set; } = true;
    }

    public class GridGroupByField
    {
        public string FieldName { get; set; } = "";
        public string FieldAlias { get; set; } = "";
        public string HeaderText { get; set; } = "";
        public string FormatString { get; set; } = "{0}";
        public GridAggregateFunction Aggregate { get; set; }
        public GridSortOrder SortOrder { get; set; } = GridSortOrder.Ascending;
    }

    public class GridGroupByExpression
    {
        public List<GridGroupByField> SelectFields { get; } = new List<GridGroupByField>();
        public List<GridGroupByField> GroupByFields { get; } = new List<GridGroupByField>();
    }

    public class GridTableView
    {
        public GridGroupLoadMode GroupLoadMode { get; set; } = GridGroupLoadMode.Server;
        public bool ShowGroupFooter { get; set; }
        public List<GridGroupByExpression> GroupByExpressions { get; } = new List<GridGroupByExpression>();
    }

    public abstract class GridColumn
    {
        public string UniqueName { get; set; } = "";
        public string DataField { get; set; } = "";
        public string HeaderText { get; set; } = "";
        public string SortExpression { get; set; } = "";
        public string GroupByExpression { get; set; } = "";
        public string FooterText { get; set; } = "";
        public string FooterAggregateFormatString { get; set; } = "";
        public string DataFormatString { get; set; } = "";
        public Unit FilterControlWidth { get; set; }
        public bool AllowFiltering { get; set; } = true;
        public bool Groupable { get; set; } = true;
        public bool Visible { get; set; } = true;
        public GridAggregateFunction Aggregate { get; set; }
        public TableItemStyle HeaderStyle { get; } = new TableItemStyle();
        public TableItemStyle ItemStyle { get; } = new TableItemStyle();
        public TableItemStyle FooterStyle { get; } = new TableItemStyle();

        internal abstract void FillCell(TableCell cell, object dataItem);
    }

    public class GridTemplateColumn : GridColumn
    {
        public ITemplate ItemTemplate { get; set; }

        internal override void FillCell(TableCell cell, object dataItem)
        {
            if (ItemTemplate != null) ItemTemplate.InstantiateIn(cell);
            else cell.Text = GridColumnCollection.FormatValue(dataItem, DataField, DataFormatString);
        }
    }

    public class GridBoundColumn : GridColumn
    {
        internal override void FillCell(TableCell cell, object dataItem)
        {
            cell.Text = System.Web.HttpUtility.HtmlEncode(GridColumnCollection.FormatValue(dataItem, DataField, DataFormatString));
        }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        public GridColumn FindByUniqueNameSafe(string uniqueName)
        {
            return Find(c => c.UniqueName == uniqueName);
        }

        public GridColumn FindByUniqueName(string uniqueName)
        {
            GridColumn col = FindByUniqueNameSafe(uniqueName);
            if (col == null) throw new Exception("Cannot find a column with UniqueName '" + uniqueName + "'");
            return col;
        }

        internal static string FormatValue(object dataItem, string field, string format)
        {
            DataRowView row = dataItem as DataRowView;
            if (row == null || field == "" || !row.DataView.Table.Columns.Contains(field)) return "";
            object val = row[field];
            if (val == DBNull.Value) return "";
            return format != "" ? string.Format(format, val) : val.ToString();
        }
    }

    public class GridItem : TableRow
    {
        public object DataItem { get; internal set; }
        public int ItemIndex { get; internal set; } = -1;
    }

    public class GridDataItem : GridItem, INamingContainer
    {
        private readonly Dictionary<string, TableCell> cells = new Dictionary<string, TableCell>();
        internal void SetCell(string uniqueName, TableCell cell) { cells[uniqueName] = cell; }
        public TableCell this[string uniqueName] { get { return cells[uniqueName]; } }
    }

    public class GridHeaderItem : GridDataItem { }
    public class GridFooterItem : GridDataItem { }
    public class GridFilteringItem : GridDataItem { }
    public class GridGroupHeaderItem : GridItem { }

    public class GridItemEventArgs : EventArgs
    {
        public GridItemEventArgs(GridItem item) { Item = item; }
        public GridItem Item { get; }
    }
    public delegate void GridItemEventHandler(object sender, GridItemEventArgs e);

    public class GridGroupsChangingEventArgs : EventArgs
    {
        public bool Canceled { get; set; }
        public GridGroupByExpression Expression { get; set; }
    }
    public delegate void GridGroupsChangingEventHandler(object source, GridGroupsChangingEventArgs e);

    public class RadGrid : WebControl, INamingContainer
    {
        public RadGrid() : base(HtmlTextWriterTag.Div) { }

        public bool AutoGenerateColumns { get; set; } = true;
        public bool AllowSorting { get; set; }
        public bool AllowFilteringByColumn { get; set; }
        public bool GroupingEnabled { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowFooter { get; set; }
        public GridLines GridLines { get; set; } = GridLines.Both;
        public string Skin { get; set; } = "";
        public object DataSource { get; set; }
        public GridTableView MasterTableView { get; } = new GridTableView();
        public GridClientSettings ClientSettings { get; } = new GridClientSettings();
        public GridGroupingSettings GroupingSettings { get; } = new GridGroupingSettings();
        public TableItemStyle ItemStyle { get; } = new TableItemStyle();
        public TableItemStyle AlternatingItemStyle { get; } = new TableItemStyle();
        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public event GridItemEventHandler ItemCreated;
        public event GridItemEventHandler ItemDataBound;
        public event GridGroupsChangingEventHandler GroupsChanging;

        protected virtual void OnGroupsChanging(GridGroupsChangingEventArgs e)
        {
            if (GroupsChanging != null) GroupsChanging(this, e);
        }

        private DataView GetView()
        {
            if (DataSource is DataSet ds) return ds.Tables.Count > 0 ? ds.Tables[0].DefaultView : null;
            if (DataSource is DataTable dt) return dt.DefaultView;
            return DataSource as DataView;
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            Controls.Clear();
            DataView view = GetView();
            List<GridColumn> cols = new List<GridColumn>();
            foreach (GridColumn c in Columns) if (c.Visible) cols.Add(c);
            if (cols.Count == 0 && AutoGenerateColumns && view != null)
                foreach (DataColumn dc in view.Table.Columns)
                    cols.Add(new GridBoundColumn { UniqueName = dc.ColumnName, DataField = dc.ColumnName, HeaderText = dc.ColumnName });

            Table table = new Table { GridLines = GridLines, CellPadding = 2, CellSpacing = 0 };
            table.Font.CopyFrom(Font);
            table.ForeColor = ForeColor;
            Controls.Add(table);

            GridHeaderItem header = new GridHeaderItem();
            foreach (GridColumn c in cols)
            {
                TableHeaderCell th = new TableHeaderCell { Text = c.HeaderText };
                th.ApplyStyle(c.HeaderStyle);
                header.Cells.Add(th);
                header.SetCell(c.UniqueName, th);
            }
            AddItem(table, header);

            if (AllowFilteringByColumn)
            {
                GridFilteringItem filter = new GridFilteringItem();
                foreach (GridColumn c in cols)
                {
                    TableCell td = new TableCell();
                    filter.Cells.Add(td);
                    filter.SetCell(c.UniqueName, td);
                }
                AddItem(table, filter);
            }

            string groupField = "";
            GridGroupByField groupSelect = null;
            if (GroupingEnabled || MasterTableView.GroupByExpressions.Count > 0)
            {
                foreach (GridGroupByExpression exp in MasterTableView.GroupByExpressions)
                {
                    if (exp.GroupByFields.Count > 0 && view != null && view.Table.Columns.Contains(exp.GroupByFields[0].FieldName))
                    {
                        groupField = exp.GroupByFields[0].FieldName;
                        groupSelect = exp.SelectFields.Count > 0 ? exp.SelectFields[0] : exp.GroupByFields[0];
                        view = new DataView(view.Table, view.RowFilter, "[" + groupField + "]" + (exp.GroupByFields[0].SortOrder == GridSortOrder.Descending ? " DESC" : ""), view.RowStateFilter);
                        break;
                    }
                }
            }

            if (view != null)
            {
                int i = 0;
                object lastGroup = null;
                foreach (DataRowView row in view)
                {
                    if (groupField != "" && (i == 0 || !Equals(row[groupField], lastGroup)))
                    {
                        lastGroup = row[groupField];
                        GridGroupHeaderItem gh = new GridGroupHeaderItem();
                        TableCell gc = new TableCell { ColumnSpan = Math.Max(1, cols.Count) };
                        gc.Text = groupSelect.HeaderText + ": " + string.Format(groupSelect.FormatString == "" ? "{0}" : groupSelect.FormatString, System.Web.HttpUtility.HtmlEncode(lastGroup.ToString()));
                        gh.Cells.Add(gc);
                        AddItem(table, gh);
                    }
                    GridDataItem item = new GridDataItem { DataItem = row, ItemIndex = i };
                    item.ApplyStyle(i % 2 == 1 && !AlternatingItemStyle.IsEmpty ? AlternatingItemStyle : ItemStyle);
                    foreach (GridColumn c in cols)
                    {
                        TableCell td = new TableCell();
                        td.ApplyStyle(c.ItemStyle);
                        c.FillCell(td, row);
                        item.Cells.Add(td);
                        item.SetCell(c.UniqueName, td);
                    }
                    AddItem(table, item);
                    item.DataBind();
                    if (ItemDataBound != null) ItemDataBound(this, new GridItemEventArgs(item));
                    i++;
                }
            }

            if (ShowFooter)
            {
                GridFooterItem footer = new GridFooterItem();
                foreach (GridColumn c in cols)
                {
                    TableCell td = new TableCell { Text = c.FooterText };
                    td.ApplyStyle(c.FooterStyle);
                    if (c.Aggregate != GridAggregateFunction.None && view != null)
                    {
                        object agg = Aggregate(view, c);
                        string fmt = c.FooterAggregateFormatString != "" ? c.FooterAggregateFormatString : c.Aggregate + ": {0}";
                        td.Text = string.Format(CultureInfo.CurrentCulture, fmt, agg);
                    }
                    footer.Cells.Add(td);
                    footer.SetCell(c.UniqueName, td);
                }
                AddItem(table, footer);
            }
        }

        private void AddItem(Table table, GridItem item)
        {
            table.Rows.Add(item);
            if (ItemCreated != null) ItemCreated(this, new GridItemEventArgs(item));
        }

        private static object Aggregate(DataView view, GridColumn c)
        {
            List<object> vals = new List<object>();
            foreach (DataRowView row in view)
                if (view.Table.Columns.Contains(c.DataField) && row[c.DataField] != DBNull.Value) vals.Add(row[c.DataField]);
            if (c.Aggregate == GridAggregateFunction.Count) return vals.Count;
            if (c.Aggregate == GridAggregateFunction.CountDistinct) { HashSet<string> s = new HashSet<string>(); foreach (object v in vals) s.Add(v.ToString()); return s.Count; }
            if (vals.Count == 0) return "";
            if (c.Aggregate == GridAggregateFunction.First) return vals[0];
            if (c.Aggregate == GridAggregateFunction.Last) return vals[vals.Count - 1];
            List<decimal> nums = new List<decimal>();
            foreach (object v in vals) { decimal d; if (decimal.TryParse(v.ToString(), out d)) nums.Add(d); }
            if (nums.Count == 0) return "";
            decimal sum = 0, min = nums[0], max = nums[0];
            foreach (decimal d in nums) { sum += d; if (d < min) min = d; if (d > max) max = d; }
            switch (c.Aggregate)
            {
                case GridAggregateFunction.Sum: return sum;
                case GridAggregateFunction.Avg: return sum / nums.Count;
                case GridAggregateFunction.Min: return min;
                case GridAggregateFunction.Max: return max;
                default: return "";
            }
        }
    }

    /// <summary>
    /// Saves and loads a grid's column order and group-by fields as a string (the form a page keeps in a
    /// cookie or application value): "col1,col2|group1,group2".
    /// </summary>
    public class GridSettingsPersister
    {
        private readonly RadGrid grid;
        public GridSettingsPersister(RadGrid grid) { this.grid = grid; }

        public string SaveSettings()
        {
            List<string> cols = new List<string>(), groups = new List<string>();
            foreach (GridColumn c in grid.Columns) cols.Add(c.UniqueName);
            foreach (GridGroupByExpression exp in grid.MasterTableView.GroupByExpressions)
                if (exp.GroupByFields.Count > 0) groups.Add(exp.GroupByFields[0].FieldName);
            return string.Join(",", cols) + "|" + string.Join(",", groups);
        }

        public void LoadSettings(string settings)
        {
            if (string.IsNullOrEmpty(settings)) return;
            string[] parts = settings.Split('|');
            List<GridColumn> ordered = new List<GridColumn>();
            foreach (string name in parts[0].Split(','))
            {
                GridColumn c = grid.Columns.FindByUniqueNameSafe(name);
                if (c != null && !ordered.Contains(c)) ordered.Add(c);
            }
            foreach (GridColumn c in grid.Columns) if (!ordered.Contains(c)) ordered.Add(c);
            grid.Columns.Clear();
            grid.Columns.AddRange(ordered);
            if (parts.Length > 1 && parts[1] != "")
            {
                grid.MasterTableView.GroupByExpressions.Clear();
                foreach (string g in parts[1].Split(','))
                {
                    GridGroupByExpression exp = new GridGroupByExpression();
                    exp.SelectFields.Add(new GridGroupByField { FieldName = g, HeaderText = g });
                    exp.GroupByFields.Add(new GridGroupByField { FieldName = g });
                    grid.MasterTableView.GroupByExpressions.Add(exp);
                }
            }
        }
    }
}
