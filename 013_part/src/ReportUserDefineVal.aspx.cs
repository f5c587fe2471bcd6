/*
 * Collects run-time values for report filters marked as user-prompted, then hands them to the
 * report runner. On the first request, Page_Load checks the report id and login and, for
 * restricted reports, checks access. MyInit runs on every request. It loads the report XML into a
 * Report and redirects straight to ReportRun.aspx when no filter needs a value. Otherwise LoadCtrl
 * builds one table row per prompted filter. On postback these rows are rebuilt in the same order,
 * so imgRun_Click can read the posted inputs by row position. It stores them in
 * Session["htUserDefineVal"] before redirecting.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Xml;
using Telerik.Web.UI;

public partial class ReportUserDefineVal : System.Web.UI.Page
{
    /// <summary>
    /// Report definition loaded by MyInit on every request; gReport is built from it and both are
    /// read by LoadCtrl and imgRun_Click.
    /// </summary>
    public XmlDocument xmlForm;
	public XmlElement dgNode = null;    
    public XmlElement dgHeader = null;
    public Report gReport = null;
    /// <summary>
    /// Input table rebuilt by LoadCtrl on each request; imgRun_Click reads it by row index, so it
    /// must hold exactly one row per prompted filter in FilterFields order.
    /// </summary>
    public HtmlTable table;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Id, login and access checks run only on the first request. Postbacks rely on the id
        // already saved in ViewState.
        if (!IsPostBack)
        {
            // Kept in ViewState so that MyInit and imgRun_Click can still find the report id on
            // postbacks, which carry no query string.
            this.ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            string strRptId = this.ViewState["sys_report_id"].ToString();
            if (!LayUtil.IsNumeric(strRptId))
            {
                Response.End();
                return;
            }
            if (Session["User"] == null)
            {
                Response.Redirect("Trn2Login.aspx");
                return;
            }
            // Admin skips the access check. Other users are checked only when the report's
            // sys_report_resaccess column is the string "true".
            if (Session["User"].ToString() != "Admin")
            {
                DataRow dr;
                dr = ReportingDA.GetReportInfo(strRptId).Tables[0].Rows[0];
                if (dr["sys_report_resaccess"].ToString() == "true")
                {
                    if (!ReportingDA.UserAllowed(dr["sys_report_id"].ToString(), Session["User"].ToString()))
                    {
                        Response.End();
                        return;
                    }
                }
            }
            // The message dialog starts hidden. ShowMsg makes it visible only when a date input is
            // rejected.
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }
        // Called on postbacks too: the dynamic controls must exist again before the click handler
        // runs, or the posted values would have nowhere to load.
        MyInit();
    }

    private void MyInit()
    {
        string strRptId = this.ViewState["sys_report_id"].ToString();
        xmlForm = ReportingDA.LoadReportXml(strRptId);
        gReport = new Report(xmlForm);

        lbTTL.Text = "Please specify filter values for report: " + LayUtil.RplTm(Application, gReport.Name);
        bool bFlag = false;
        // A filter string is split on '&'. Field 6 equal to "true" marks it as user-prompted, and
        // field 7 is its display text. A filter with 7 or fewer parts is never prompted.
        for (int i=0; i<gReport.FilterFields.Count; i++)
        {
            string strFilter = gReport.FilterFields[i];
            string[] aryFilter = strFilter.Split('&');            
            if (aryFilter.Length>7)
            {
                if (aryFilter[6] == "true")
                {
                    bFlag = true;
                    break;
                }                               
            }
        }
        // No prompted filter means nothing to ask. Response.Redirect ends the request here, so
        // LoadCtrl is not reached.
        if (!bFlag)
        {
            Response.Redirect("ReportRun.aspx?sys_report_id=" + strRptId);
        }
        

        LoadCtrl();
    }

    // A filter value is entered in a date picker for a DateTime field and in a text box otherwise.
    private static Control NewValueControl(string strFieldType)
    {
        if (strFieldType == "DateTime")
        {
            return new RadDatePicker();
        }
        return new TextBox();
    }

    /// <summary>
    /// Each row gets a label cell and a value cell (cells 0 and 1). A "between" operator adds a
    /// "to" label and a second value cell (cells 2 and 3). imgRun_Click reads cells 1 and 3.
    /// </summary>
    private void LoadCtrl()
    {
        table = new HtmlTable();

        HtmlTableRow tr;
        HtmlTableCell td;
        Label lb;
      
        for (int i=0; i<gReport.FilterFields.Count; i++)
        {
            string strFilter = gReport.FilterFields[i];
            string[] aryFilter = strFilter.Split('&');
            string strFilterName = aryFilter[0];
            // Field 1 may carry extra text after '|'; only the part before it, "table.field", is
            // used as the condition.
            string strCondition = aryFilter[1].Split('|')[0];
            string strOperator = aryFilter[2];
            string strValue = aryFilter[3];
            string strType = aryFilter[4];
            if (aryFilter.Length>7)
            {
                if (aryFilter[6] == "true")
                {
                    string strDisplayText = LayUtil.RplTm(Application, aryFilter[7]);
                    tr = new HtmlTableRow();
                    tr.ID = "filter" + i.ToString();
                    td = new HtmlTableCell();
                    lb = new Label();
                    // When the display text is empty after RplTm, the label falls back to the raw
                    // condition, e.g. "[Request].[Status] =".
                    if (strDisplayText == "")
                    {
                        lb.Text = strCondition + " " + strOperator;
                    }
                    else
                    {
                        lb.Text = strDisplayText + " " + strOperator;
                    }
                    
                    td.Controls.Add(lb);
                    
                    tr.Controls.Add(td);

                    td = new HtmlTableCell();

                    // The condition must have the form table.field with non-empty parts. For
                    // "[Request].[Status]" the brackets are stripped to give table "Request" and
                    // field "Status".
                    string[] aryCondition = strCondition.Split('.');
                    string strTable = aryCondition[0].Trim();
                    if (strTable.Substring(0, 1) == "[")
                    {
                        strTable = strTable.Substring(1, strTable.Length - 2);
                    }
                    string strField = aryCondition[1].Trim();
                    if (strField.Substring(0, 1) == "[")
                    {
                        strField = strField.Substring(1, strField.Length - 2);
                    }
                    string strFieldType;
                    // The stored field type decides the input: "DateTime" gets a date picker and
                    // any other type a text box. imgRun_Click repeats this lookup to know which
                    // control type to cast to.
                    strFieldType = DataDesignDA.GetFieldType(strTable, strField);
                    
                    td.Controls.Add(NewValueControl(strFieldType));

                    tr.Controls.Add(td);

                    if (strOperator == "between")
                    {
                        td = new HtmlTableCell();
                        lb = new Label();
                        lb.Text = "to";
                        td.Controls.Add(lb);
                        tr.Controls.Add(td);

                        td = new HtmlTableCell();
                        td.Controls.Add(NewValueControl(strFieldType));
                        tr.Controls.Add(td);
                    }

                    table.Rows.Add(tr);
                }
            }
        }

        phCtrls.Controls.Add(table);

        LayUtil.SetFont(this.form1, Application);
    }

    /// <summary>
    /// Walks FilterFields in the same order as LoadCtrl and skips non-prompted filters the same
    /// way, so the counters stay aligned. Any invalid or missing date shows a message and returns
    /// before the session is written.
    /// </summary>
    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {
        Hashtable ht = new Hashtable();
        HtmlTableRow tr;
        // j counts only prompted filters, matching row positions in the table. i is the filter's
        // index in FilterFields. If filters 0 and 2 are prompted, rows 0 and 1 are read and stored
        // as filter0 and filter2.
        int j = 0;
        for (int i=0; i<gReport.FilterFields.Count; i++)
        {
            string strFilter = gReport.FilterFields[i];
            string[] aryFilter = strFilter.Split('&');
            string strFilterName = aryFilter[0];
            string strCondition = aryFilter[1].Split('|')[0];
            string strOperator = aryFilter[2];
            string strValue = aryFilter[3];
            string strType = aryFilter[4];
            if (aryFilter.Length > 7)
            {
                if (aryFilter[6] == "true")
                {
                    tr = table.Rows[j];
                    string[] aryCondition = strCondition.Split('.');
                    string strTable = aryCondition[0].Trim();
                    if (strTable.Substring(0, 1) == "[")
                    {
                        strTable = strTable.Substring(1, strTable.Length - 2);
                    }
                    string strField = aryCondition[1].Trim();
                    if (strField.Substring(0, 1) == "[")
                    {
                        strField = strField.Substring(1, strField.Length - 2);
                    }
                    string strFieldType;
                    strFieldType = DataDesignDA.GetFieldType(strTable, strField);

                    // Date pickers need a selected date. Its string form is parsed again as a
                    // check before it is accepted. Text boxes are taken as typed, including an
                    // empty string.
                    if (strFieldType == "DateTime")
                    {
                        RadDatePicker dp;
                        dp = (RadDatePicker)tr.Cells[1].Controls[0];
                        if (dp.SelectedDate != null)
                        {
                            strValue = dp.SelectedDate.ToString();
                            try
                            {
                                DateTime dtTest = DateTime.Parse(strValue);
                            }
                            catch
                            {
                                string strLabel = LayUtil.RplTm(Application, aryFilter[7]);
                                if (strLabel == "") strLabel = strCondition;
                                ShowMsg("Please input valid date for " + strLabel);
                                return;
                            }
                        }
                        else
                        {
                            string strLabel = LayUtil.RplTm(Application, aryFilter[7]);
                            if (strLabel == "") strLabel = strCondition;
                            ShowMsg("Please input valid date for " + strLabel);
                            return;
                        }
                    }
                    else
                    {
                        TextBox tb;
                        tb = (TextBox)tr.Cells[1].Controls[0];
                        strValue = tb.Text;
                    }
                    // The first value is keyed by the filter's FilterFields index. A "between"
                    // filter also gets a second value under the same key with "_2" appended.
                    ht["filter" + i.ToString()] = strValue;

                    if (strOperator == "between" && strFieldType != "DateTime")
                    {
                        ht["filter" + i.ToString() + "_2"] = ((TextBox)tr.Cells[3].Controls[0]).Text;
                    }
                    else if (strOperator == "between")
                    {
                        RadDatePicker dp;
                        dp = (RadDatePicker)tr.Cells[3].Controls[0];
                        if (dp.SelectedDate != null)
                        {
                            string strIntl = dp.SelectedDate.ToString();
                            try
                            {
                                DateTime dtTest = DateTime.Parse(strIntl);
                            }
                            catch
                            {
                                string strLabel = LayUtil.RplTm(Application, aryFilter[7]);
                                if (strLabel == "") strLabel = strCondition;
                                ShowMsg("Please input valid date for " + strLabel);
                                return;
                            }
                            ht["filter" + i.ToString() + "_2"] = strIntl;
                        }
                        else
                        {
                            string strLabel = LayUtil.RplTm(Application, aryFilter[7]);
                            if (strLabel == "") strLabel = strCondition;
                            ShowMsg("Please input valid date for " + strLabel);
                            return;
                        }
                    }
                    j++;
                }
            }
        }

        // The values go through the session, not the URL. ReportRun.aspx is told to look for them
        // by uservalue=true.
        Session["htUserDefineVal"] = ht;
        string strRptId = this.ViewState["sys_report_id"].ToString();
        Response.Redirect("ReportRun.aspx?uservalue=true&sys_report_id=" + strRptId);
    }

    /// <summary>
    /// Shows the message in the dialog, centred, and leaves the page as it is so the user can
    /// correct the input.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
}
