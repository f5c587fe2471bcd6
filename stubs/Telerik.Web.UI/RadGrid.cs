// Stands in for Telerik.Web.UI's grid (RadGrid with its table view, template columns, grouping and
// aggregates), its colour picker and its window, as the statistics and report-layout pages use them.
// The grid builds a plain table on DataBind: a header row, for the first group-by expression a group
// header, the group's rows and a group footer, then the footer. Sum aggregates add the column's
// numeric values; Custom aggregates ask the CustomAggregate event. The colour picker is a text box
// that posts back its #RRGGBB value; the window is an empty panel; the tool tip sets its target's title.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridAggregateFunction { None, Sum, Min, Max, Last, First, Count, Avg, CountDistinct, Custom }

    public enum GridGroupLoadMode { Server, Client }

    public enum GridSortOrder { None, Ascending, Descending }

    public class GridGroupsChangingEventArgs : EventArgs
    {
        public bool Canceled { get; set; }
        public GridGroupByExpression Expression { get; set; }
    }

    public delegate void GridGroupsChangingEventHandler(object source, GridGroupsChangingEventArgs e);

    public enum GridItemType { Header, Item, AlternatingItem, GroupHeader, GroupFooter, Footer }

    public class GridItem : TableRow, INamingContainer
    {
        public object DataItem { get; set; }
        public GridItemType ItemType { get; internal set; }
        public string GroupIndex { get; internal set; } = "";
        public bool Edit { get; set; }
    }

    public class GridDataItem : GridItem { }

    public class GridHeaderItem : GridItem { }

    public class GridFooterItem : GridItem { }

    public class GridGroupFooterItem : GridItem { }

    /// <summary>The filter row; cells are found by the column's unique name.</summary>
    public class GridFilteringItem : GridItem
    {
        public TableCell this[string uniqueName]
        {
            get
            {
                Control c = Parent;
                while (c != null && !(c is RadGrid)) c = c.Parent;
                RadGrid grid = c as RadGrid;
                for (int i = 0; grid != null && i < grid.Columns.Count && i < Cells.Count; i++)
                    if (grid.Columns[i].UniqueName == uniqueName) return Cells[i];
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

    public class GridGroupHeaderItem : GridItem
    {
        internal readonly List<GridItem> Children = new List<GridItem>();
        public GridItem[] GetChildItems() { return Children.ToArray(); }
    }

    public class GridColumn
    {
        public string UniqueName { get; set; } = "";
        public string DataField { get; set; } = "";
        public string HeaderText { get; set; } = "";
        public string FooterText { get; set; } = "";
        public string GroupByExpression { get; set; } = "";
        public bool AllowFiltering { get; set; } = true;
        public bool Groupable { get; set; } = true;
        public GridAggregateFunction Aggregate { get; set; }
        public string FooterAggregateFormatString { get; set; } = "";
        public string SortExpression { get; set; } = "";
        public Unit FilterControlWidth { get; set; }
        public TableItemStyle HeaderStyle { get; } = new TableItemStyle();
        public TableItemStyle ItemStyle { get; } = new TableItemStyle();
        public TableItemStyle FooterStyle { get; } = new TableItemStyle();
    }

    public class GridBoundColumn : GridColumn { }

    public class GridTemplateColumn : GridColumn
    {
        public ITemplate ItemTemplate { get; set; }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        public GridColumn FindByUniqueNameSafe(string uniqueName) { return Find(c => c.UniqueName == uniqueName); }

        public GridColumn FindByUniqueName(string uniqueName)
        {
            GridColumn col = FindByUniqueNameSafe(uniqueName);
            if (col == null) throw new Exception("Cannot find a column with UniqueName '" + uniqueName + "'");
            return col;
        }
    }

    public class GridGroupByField
    {
        public string FieldName { get; set; } = "";
        public string HeaderText { get; set; } = "";
        public string FormatString { get; set; } = "{0}";
        public GridSortOrder SortOrder { get; set; } = GridSortOrder.Ascending;
    }

    public class GridGroupByExpression
    {
        public List<GridGroupByField> SelectFields { get; } = new List<GridGroupByField>();
        public List<GridGroupByField> GroupByFields { get; } = new List<GridGroupByField>();
    }

    public class GridTableView
    {
        internal readonly List<GridItem> AllItems = new List<GridItem>();
        public GridGroupLoadMode GroupLoadMode { get; set; }
        public bool ShowGroupFooter { get; set; }
        public List<GridGroupByExpression> GroupByExpressions { get; } = new List<GridGroupByExpression>();

        public List<GridDataItem> Items
        {
            get { return AllItems.FindAll(i => i is GridDataItem).ConvertAll(i => (GridDataItem)i); }
        }

        public GridItem[] GetItems(GridItemType type)
        {
            return AllItems.FindAll(i => i.ItemType == type).ToArray();
        }
    }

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
        public bool RetainGroupFootersVisibility { get; set; }
        public bool ShowUnGroupButton { get; set; }
        public bool CaseSensitive { get; set; } = true;
    }

    public class GridCustomAggregateEventArgs : EventArgs
    {
        public GridItem Item { get; internal set; }
        public GridColumn Column { get; internal set; }
        public object Result { get; set; }
    }

    public delegate void GridCustomAggregateEventHandler(object sender, GridCustomAggregateEventArgs e);

    public class RadGrid : WebControl, INamingContainer
    {
        private Table table;

        public RadGrid() : base(HtmlTextWriterTag.Div) { }

        public bool AutoGenerateColumns { get; set; } = true;
        public bool AllowSorting { get; set; }
        public GridLines GridLines { get; set; } = GridLines.Both;
        public string Skin { get; set; } = "";
        public bool ShowFooter { get; set; }
        public object DataSource { get; set; }
        public GridTableView MasterTableView { get; } = new GridTableView();
        public GridClientSettings ClientSettings { get; } = new GridClientSettings();
        public GridGroupingSettings GroupingSettings { get; } = new GridGroupingSettings();
        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public event GridCustomAggregateEventHandler CustomAggregate;
        public event GridItemEventHandler ItemCreated;
        public event GridGroupsChangingEventHandler GroupsChanging;
        public bool AllowFilteringByColumn { get; set; }
        public bool GroupingEnabled { get; set; }
        public bool ShowGroupPanel { get; set; }
        public TableItemStyle ItemStyle { get; } = new TableItemStyle();
        public TableItemStyle AlternatingItemStyle { get; } = new TableItemStyle();

        private DataView SourceView()
        {
            if (DataSource is DataSet ds) return ds.Tables.Count > 0 ? ds.Tables[0].DefaultView : null;
            if (DataSource is DataTable dt) return dt.DefaultView;
            return DataSource as DataView;
        }

        /// <summary>
        /// DataBind builds a fixed table with no paging, sorting, filter row, group panel or client
        /// behaviour, unlike Telerik's RadGrid. AllowSorting, AllowFilteringByColumn,
        /// ShowGroupPanel, ClientSettings, Skin and GroupLoadMode are kept but never read, and
        /// GroupsChanging is never raised.
        /// </summary>
        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            Controls.Clear();
            ClearChildViewState();
            MasterTableView.AllItems.Clear();
            table = new Table { GridLines = GridLines, CellSpacing = 0 };
            table.ID = "tbl";
            Controls.Add(table);

            DataView view = SourceView();
            List<GridColumn> cols = new List<GridColumn>(Columns);
            if (cols.Count == 0 && AutoGenerateColumns && view != null)
                foreach (DataColumn dc in view.Table.Columns)
                    cols.Add(new GridBoundColumn { UniqueName = dc.ColumnName, DataField = dc.ColumnName, HeaderText = dc.ColumnName });

            GridHeaderItem header = new GridHeaderItem { ItemType = GridItemType.Header };
            foreach (GridColumn col in cols)
            {
                TableHeaderCell th = new TableHeaderCell { Text = col.HeaderText };
                th.ApplyStyle(col.HeaderStyle);
                header.Cells.Add(th);
            }
            table.Rows.Add(header);
            // ItemCreated fires for the header and the data items only. Group headers, group
            // footers and the footer are built without it, while Telerik raises ItemCreated for
            // every item type.
            if (ItemCreated != null) ItemCreated(this, new GridItemEventArgs(header));
            if (view == null) return;

            // The first group-by expression groups the rows, in the order each value first shows.
            string groupField = null;
            GridGroupByField select = null;
            // Any further expressions and fields are ignored, so there is no nested grouping.
            // SortOrder is never applied either, whereas Telerik sorts the groups by it, ascending
            // by default.
            if (MasterTableView.GroupByExpressions.Count > 0 && MasterTableView.GroupByExpressions[0].GroupByFields.Count > 0)
            {
                GridGroupByExpression expr = MasterTableView.GroupByExpressions[0];
                groupField = expr.GroupByFields[0].FieldName;
                select = expr.SelectFields.Count > 0 ? expr.SelectFields[0] : expr.GroupByFields[0];
            }
            List<string> keys = new List<string>();
            Dictionary<string, List<DataRowView>> groups = new Dictionary<string, List<DataRowView>>();
            foreach (DataRowView row in view)
            {
                // Keys are compared as strings with the default case-sensitive comparer, so
                // setting GroupingSettings.CaseSensitive to false has no effect here. A DBNull
                // value becomes the empty key.
                string key = groupField == null ? "" : Convert.ToString(row[groupField]);
                if (!groups.ContainsKey(key)) { groups[key] = new List<DataRowView>(); keys.Add(key); }
                groups[key].Add(row);
            }

            int nGroup = 0;
            foreach (string key in keys)
            {
                GridGroupHeaderItem groupHeader = null;
                string groupIndex = nGroup.ToString(CultureInfo.InvariantCulture);
                if (groupField != null)
                {
                    groupHeader = new GridGroupHeaderItem { ItemType = GridItemType.GroupHeader, GroupIndex = groupIndex };
                    string label = string.IsNullOrEmpty(select.HeaderText) ? select.FieldName : select.HeaderText;
                    TableCell cell = new TableCell { ColumnSpan = Math.Max(cols.Count, 1) };
                    cell.Text = string.Format(select.FormatString ?? "{0}", System.Web.HttpUtility.HtmlEncode(label + ": " + key));
                    groupHeader.Cells.Add(cell);
                    table.Rows.Add(groupHeader);
                    MasterTableView.AllItems.Add(groupHeader);
                }
                int n = 0;
                foreach (DataRowView row in groups[key])
                {
                    GridDataItem item = new GridDataItem
                    {
                        ItemType = n++ % 2 == 0 ? GridItemType.Item : GridItemType.AlternatingItem,
                        GroupIndex = groupIndex,
                        DataItem = row
                    };
                    foreach (GridColumn col in cols)
                    {
                        TableCell cell = new TableCell();
                        cell.ApplyStyle(col.ItemStyle);
                        GridTemplateColumn tc = col as GridTemplateColumn;
                        if (tc != null && tc.ItemTemplate != null) tc.ItemTemplate.InstantiateIn(cell);
                        else if (col.DataField != "") cell.Text = System.Web.HttpUtility.HtmlEncode(Convert.ToString(row[col.DataField]));
                        item.Cells.Add(cell);
                    }
                    table.Rows.Add(item);
                    if (ItemCreated != null) ItemCreated(this, new GridItemEventArgs(item));
                    item.DataBind();
                    MasterTableView.AllItems.Add(item);
                    if (groupHeader != null) groupHeader.Children.Add(item);
                }
                if (groupField != null && MasterTableView.ShowGroupFooter)
                {
                    GridGroupFooterItem footer = new GridGroupFooterItem { ItemType = GridItemType.GroupFooter, GroupIndex = groupIndex };
                    AddAggregates(footer, cols, groups[key]);
                }
                nGroup++;
            }
            if (ShowFooter)
            {
                List<DataRowView> all = new List<DataRowView>();
                foreach (DataRowView row in view) all.Add(row);
                AddAggregates(new GridFooterItem { ItemType = GridItemType.Footer }, cols, all);
            }
        }

        private void AddAggregates(GridItem footer, List<GridColumn> cols, List<DataRowView> rows)
        {
            foreach (GridColumn col in cols)
            {
                TableCell cell = new TableCell();
                cell.ApplyStyle(col.FooterStyle);
                footer.Cells.Add(cell);
            }
            table.Rows.Add(footer);
            MasterTableView.AllItems.Add(footer);
            for (int i = 0; i < cols.Count; i++)
            {
                GridColumn col = cols[i];
                object result = null;
                // Only Sum and Custom are computed. Min, Max, Count, Avg, First, Last and
                // CountDistinct leave the result null, so their cell shows only FooterText,
                // whereas Telerik computes each of them.
                if (col.Aggregate == GridAggregateFunction.Sum)
                {
                    decimal sum = 0;
                    foreach (DataRowView row in rows)
                    {
                        decimal d;
                        if (decimal.TryParse(Convert.ToString(row[col.DataField]), NumberStyles.Any, CultureInfo.InvariantCulture, out d)) sum += d;
                    }
                    result = sum;
                }
                else if (col.Aggregate == GridAggregateFunction.Custom && CustomAggregate != null)
                {
                    GridCustomAggregateEventArgs e = new GridCustomAggregateEventArgs { Item = footer, Column = col };
                    CustomAggregate(this, e);
                    result = e.Result;
                }
                // A sum without footer text is labelled as the library labels its aggregates ("Sum : 12").
                string label = col.FooterText == "" && col.Aggregate == GridAggregateFunction.Sum ? "Sum : " : col.FooterText;
                string text = System.Web.HttpUtility.HtmlEncode(label + Convert.ToString(result, CultureInfo.InvariantCulture));
                if (col.Aggregate == GridAggregateFunction.None) continue;
                if (footer.Cells[i].Controls.Count == 0) footer.Cells[i].Text = text;
                else footer.Cells[i].Controls.AddAt(0, new LiteralControl(text));
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (table != null) table.RenderControl(writer);
        }
    }

    /// <summary>
    /// A plain text input holding #RRGGBB replaces Telerik's palette picker. Preset, ShowIcon,
    /// OnClientColorChange and Skin are not read, and the alpha channel is dropped when the value
    /// is rendered.
    /// </summary>
    public class RadColorPicker : WebControl, IPostBackDataHandler
    {
        public RadColorPicker() : base(HtmlTextWriterTag.Input) { }

        public Color SelectedColor
        {
            get { object o = ViewState["SelectedColor"]; return o == null ? Color.Empty : (Color)o; }
            set { ViewState["SelectedColor"] = value; }
        }
        public string OnClientColorChange { get; set; } = "";
        public bool ShowIcon { get; set; }
        public string Preset { get; set; } = "";

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            Color c = SelectedColor;
            writer.AddAttribute(HtmlTextWriterAttribute.Value, c.IsEmpty ? "" : ColorTranslator.ToHtml(Color.FromArgb(c.R, c.G, c.B)));
            base.AddAttributesToRender(writer);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null) return false;
            Color c = Color.Empty;
            try { if (posted.Trim() != "") c = ColorTranslator.FromHtml(posted.Trim()); } catch (Exception) { return false; }
            if (c.ToArgb() == SelectedColor.ToArgb() && c.IsEmpty == SelectedColor.IsEmpty) return false;
            SelectedColor = c;
            return true;
        }

        public void RaisePostDataChangedEvent() { }
    }

    public class RadWindow : WebControl
    {
        public RadWindow() : base(HtmlTextWriterTag.Div) { }
        public string NavigateUrl { get; set; } = "";
        public bool VisibleOnPageLoad { get; set; }
        public bool Modal { get; set; }
        public string Title { get; set; } = "";
        public string OnClientClose { get; set; } = "";

        /// <summary>
        /// The window appears inline as an iframe only when VisibleOnPageLoad is set, with no
        /// popup, title bar or modal overlay, unlike Telerik's RadWindow. Title, Modal and
        /// OnClientClose are not read.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (VisibleOnPageLoad && NavigateUrl != "")
                writer.Write("<iframe src=\"" + System.Web.HttpUtility.HtmlAttributeEncode(ResolveUrl(NavigateUrl)) + "\" style=\"width:100%;height:100%\"></iframe>");
        }
    }

    public enum ToolTipPosition { TopLeft, TopCenter, TopRight, MiddleLeft, Center, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    /// <summary>A tool tip: its text goes into the title of the control it names.</summary>
    public class RadToolTip : WebControl
    {
        public string TargetControlID { get; set; } = "";
        public ToolTipPosition Position { get; set; }
        public string Text { get; set; } = "";

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            WebControl target = NamingContainer == null ? null : NamingContainer.FindControl(TargetControlID) as WebControl;
            // The tip becomes the target's plain title attribute rather than Telerik's styled
            // popup. Only "<br />" turns into a line break; other markup shows as literal text.
            // Position is not read, and a target outside this control's naming container is not
            // found.
            if (target != null) target.ToolTip = System.Text.RegularExpressions.Regex.Replace(Text, "<br />", "\n");
        }

        protected override void Render(HtmlTextWriter writer) { }
    }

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
