// A report's properties (ReportMngProperty.aspx), which the first commit lacks: the report list's edit link
// and the Reporting menu's new report (no sys_report_id) open it, the report users page returns to it. Name,
// group, type, master table, the grid's fields, the chart's group-by field (a trend's date field), a trend's
// time period and date range, and the filters are saved through ReportingDA.SaveReport, which keeps the
// report's layout; a new report starts from an empty layout. A filter is stored as the run reads it
// (ReportPdf.GenerateFilterStatements, ReportUserDefineVal): and/or & table.field|table fields & operator &
// value & second value & table fields & asked at run time & its label. Links lead on to the report's
// layout, its users and its run.
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Xml;

public partial class ReportMngProperty : System.Web.UI.Page
{
    /// <summary>
    /// These lists fill the drop-downs on the first request. A stored group, type or table that is
    /// not among them leaves that drop-down on its first item, and saving then writes that item
    /// back.
    /// </summary>
    private static readonly string[] aryGroups = { "request", "problem", "change", "task", "priority", "misc", "custom" };
    private static readonly string[] aryTypes = { "Grid", "Pie Chart", "Column Chart", "Trend Chart" };
    private static readonly string[] aryTables = { "request", "problem", "change", "action", "task", "euser", "user", "company", "site" };
    private static readonly string[] aryOperators = { "is", "is not", "is empty", "is not empty", "starts with", "ends with", "contains", "does not contain", "on / within", "not on / within", "before", "after", "between", "=", "<>", "<", "<=", ">", ">=" };

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            string strId = ViewState["sys_report_id"].ToString();
            // An empty id means a new report; any other id must be numeric and exist, or the
            // response ends empty.
            if (strId != "" && (!LayUtil.IsNumeric(strId) || !ReportingDA.ExistReport(strId)))
            {
                Response.End();
                return;
            }
            foreach (string s in aryGroups) ddGroup.Items.Add(s);
            foreach (string s in aryTypes) ddType.Items.Add(s);
            foreach (string s in aryTables) ddTable.Items.Add(s);
            foreach (string s in aryOperators) ddOperator.Items.Add(s);

            Report aReport = strId != "" ? new Report(ReportingDA.LoadReportXml(strId)) : new Report();
            textName.Text = aReport.Name;
            Select(ddGroup, aReport.Group);
            Select(ddType, aReport.Type);
            Select(ddTable, aReport.MasterTableName);
            // The fields are loaded after the table is selected, so the lists offer that table's
            // columns.
            LoadFields();
            foreach (string strField in aReport.SelectedFields)
            {
                // A stored field reads "table.field|table fields" and only the part before |
                // matches a list value. For example, "request.status|request fields" selects
                // request.status.
                ListItem li = lbFields.Items.FindByValue(strField.Split('|')[0]);
                if (li != null) li.Selected = true;
            }
            // One drop-down serves as the group-by field or, for a trend, the date field.
            Select(ddGroupBy, aReport.Type == "Trend Chart" ? aReport.TrendField : aReport.GroupByField);
            if (aReport.Type == "Trend Chart")
            {
                Select(ddTimePeriod, aReport.TimePeriod);
                Select(ddDateRange, aReport.DateRangeType);
                textDateRange1.Text = aReport.DateRangeValue1;
                textDateRange2.Text = aReport.DateRangeValue2;
            }
            // Each filter's raw stored string becomes the item's value and FilterText its caption;
            // the list keeps them across postbacks until a save.
            foreach (string strFilter in aReport.FilterFields) lbFilters.Items.Add(new ListItem(FilterText(strFilter), strFilter));
            // The saved flag comes from the redirect at the end of btnSave_Click.
            lbMsg.Text = LayUtil.GetQueryString(Request, "saved") == "true" ? "Saved." : "";
        }
        ShowLinks();
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Setting SelectedValue to a value not in the list throws, so an unknown value leaves the
    /// current selection.
    /// </summary>
    private static void Select(DropDownList dd, string strVal)
    {
        if (dd.Items.FindByValue(strVal) != null) dd.SelectedValue = strVal;
    }

    /// <summary>
    /// Changing the table clears the field selection, the group-by field and the filter field, but
    /// keeps the filters already added. List values carry the table prefix; the drop-downs hold
    /// only the column.
    /// </summary>
    private void LoadFields()
    {
        lbFields.Items.Clear();
        ddGroupBy.Items.Clear();
        ddFilterField.Items.Clear();
        foreach (DataRow dr in ReportingDA.GetColumnNamesByTable(ddTable.SelectedValue).Rows)
        {
            string strCol = dr["COLUMN_NAME"].ToString();
            lbFields.Items.Add(new ListItem(strCol, ddTable.SelectedValue + "." + strCol));
            ddGroupBy.Items.Add(strCol);
            ddFilterField.Items.Add(strCol);
        }
    }

    private static string FilterText(string strFilter)
    {
        string[] ary = strFilter.Split('&');
        // For example, "and&request.status|request fields&is&Open&&request fields&false&" shows as
        // "and request.status is Open ". With the seventh field true and the label Status, it
        // shows "and request.status is (asked: Status)".
        return ary[0] + " " + ary[1].Split('|')[0] + " " + ary[2] + " " + (ary.Length > 7 && ary[6] == "true" ? "(asked: " + ary[7] + ")" : ary[3] + " " + ary[4]);
    }

    protected void btnAddFilter_Click(object sender, EventArgs e)
    {
        // & separates the filter's fields, so any & in the values or label would shift every field
        // after it when the string is split.
        lbMsg.Text = (textFilterVal1.Text + textFilterVal2.Text + textAskLabel.Text).Contains("&") ? "Please enter the filter's values and label without &." : "";
        if (lbMsg.Text != "") return;
        string strTables = ddTable.SelectedValue + " fields";
        // The table fields part is written at both positions 1 and 5, and the column gets the
        // master table's prefix here.
        string strFilter = ddAndOr.SelectedValue + "&" + ddTable.SelectedValue + "." + ddFilterField.SelectedValue + "|" + strTables + "&" + ddOperator.SelectedValue + "&"
            + textFilterVal1.Text.Trim() + "&" + textFilterVal2.Text.Trim() + "&" + strTables + "&" + (cbAsk.Checked ? "true" : "false") + "&" + textAskLabel.Text.Trim();
        lbFilters.Items.Add(new ListItem(FilterText(strFilter), strFilter));
    }

    protected void btnDelFilter_Click(object sender, EventArgs e)
    {
        if (lbFilters.SelectedItem != null) lbFilters.Items.Remove(lbFilters.SelectedItem);
    }

    private void ShowLinks()
    {
        string strId = ViewState["sys_report_id"].ToString();
        // A new report has no id yet, so the layout, users and run links stay hidden until it is
        // saved.
        hlLayout.Visible = hlUsers.Visible = hlRun.Visible = strId != "";
        hlLayout.NavigateUrl = "ReportMngLayout.aspx?sys_report_id=" + strId;
        hlUsers.NavigateUrl = "ReportUsers.aspx?sys_report_id=" + strId;
        hlRun.NavigateUrl = "ReportRun.aspx?sys_report_id=" + strId;
    }

    protected void ddTable_SelectedIndexChanged(object sender, EventArgs e)
    {
        LoadFields();
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (textName.Text.Trim() == "")
        {
            lbMsg.Text = "Please enter the report's name.";
            return;
        }
        string strId = ViewState["sys_report_id"].ToString();
        XmlDocument xml;
        if (strId != "")
            xml = ReportingDA.LoadReportXml(strId);
        else
        {
            xml = new XmlDocument();
            xml.LoadXml("<report><header /><detail /><filter /></report>");
        }
        Report aReport = strId != "" ? new Report(xml) : new Report();
        aReport.Name = textName.Text.Trim();
        aReport.Group = ddGroup.SelectedValue;
        aReport.Type = ddType.SelectedValue;
        aReport.MasterTableName = ddTable.SelectedValue;
        // Only pie and column charts keep a group-by field. Trend settings are set only for a
        // trend chart; other types leave them as Report loaded them.
        aReport.GroupByField = aReport.Type == "Grid" || aReport.Type == "Trend Chart" ? "" : ddGroupBy.SelectedValue;
        if (aReport.Type == "Trend Chart")
        {
            aReport.TrendField = ddGroupBy.SelectedValue;
            aReport.TimePeriod = ddTimePeriod.SelectedValue;
            aReport.DateRangeType = ddDateRange.SelectedValue;
            aReport.DateRangeValue1 = textDateRange1.Text.Trim();
            aReport.DateRangeValue2 = textDateRange2.Text.Trim();
        }
        // Filters and fields are replaced wholesale from the lists, in list order.
        aReport.FilterFields.Clear();
        foreach (ListItem li in lbFilters.Items) aReport.FilterFields.Add(li.Value);
        aReport.SelectedFields.Clear();
        foreach (ListItem li in lbFields.Items)
        {
            // Each selected field gets "|master table fields" appended, the form read back when
            // the page loads.
            if (li.Selected) aReport.SelectedFields.Add(li.Value + "|" + aReport.MasterTableName + " fields");
        }
        // Only a grid needs fields; a chart may have none.
        if (aReport.Type == "Grid" && aReport.SelectedFields.Count == 0)
        {
            lbMsg.Text = "Please select the report's fields.";
            return;
        }
        if (!ReportingDA.SaveReport(strId, xml, aReport, Application, false))
        {
            lbMsg.Text = "The report could not be saved.";
            return;
        }
        // A new report takes the id returned by GetMaxReportId, so the reloaded page has an id and
        // shows its links.
        if (strId == "") strId = ReportingDA.GetMaxReportId();
        // Redirecting reloads the page from the stored report and shows "Saved.", rather than
        // keeping the posted controls.
        Response.Redirect("ReportMngProperty.aspx?saved=true&sys_report_id=" + strId);
    }
}
