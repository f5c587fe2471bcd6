/*
 * Collects user-entered values for a saved report's filters before it runs. On the first request
 * the page validates the report id from the query string and requires a logged-in user. For
 * non-Admin users on reports flagged for restricted access it also requires a permission check,
 * and it keeps the id in ViewState for postbacks. On every request MyInit reloads the report XML
 * and forwards straight to ReportRun.aspx when no filter asks for a user value; otherwise LoadCtrl
 * rebuilds one input row per prompted filter. imgRun_Click reads those rows back, checks the
 * dates, stores the values in Session under htUserDefineVal and redirects to ReportRun.aspx with
 * uservalue=true.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Collections;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Telerik.Web.UI;

public partial class ReportUserDefineVal : System.Web.UI.Page
{
    /// <summary>
    /// Parsed report definition, reloaded on each request by MyInit; gReport is built from it and
    /// supplies the filter list that every method walks.
    /// </summary>
    public XmlDocument xmlForm;
    public XmlElement dgNode;
    public XmlElement dgHeader;
    public Report gReport;
    /// <summary>
    /// Input table built by LoadCtrl. It holds a row only for filters whose part at index 6 is
    /// "true", so its row index differs from the filter index whenever some filter is not prompted.
    /// </summary>
    public HtmlTable table;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The checks run only on the first request; postbacks rely on the id already saved in
        // ViewState.
        if (!IsPostBack)
        {
            ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");

            string strRepID = ViewState["sys_report_id"].ToString();

            // A missing or non-numeric id ends the response with no output.
            if (!LayUtil.IsNumeric(strRepID))
            {
                Response.End();
                return;
            }

            if (Session["User"] == null)
            {
                Response.Redirect("Trn2Login.aspx");
                return;
            }

            // Admin skips the access check. For other users, only reports whose
            // sys_report_resaccess is "true" need ReportingDA.UserAllowed to pass.
            if (Session["User"].ToString() != "Admin")
            {
                DataRow drRep = ReportingDA.GetReportInfo(strRepID).Tables[0].Rows[0];

                if (drRep["sys_report_resaccess"].ToString() == "true")
                {
                    if (!ReportingDA.UserAllowed(drRep["sys_report_id"].ToString(), Session["User"].ToString()))
                    {
                        Response.End();
                        return;
                    }
                }
            }

            // The message dialog starts hidden; ShowMsg opens it when a value fails a check.
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }

        // Runs on postbacks too, so the dynamic input controls exist again before imgRun_Click
        // reads their posted values.
        MyInit();
    }

    private void MyInit()
    {
        string strRepID = ViewState["sys_report_id"].ToString();

        xmlForm = ReportingDA.LoadReportXml(strRepID);

        gReport = new Report(xmlForm);

        lbTTL.Text = "Please specify filter values for report: " + LayUtil.RplTm(Application, gReport.Name);

        bool bNeedUV = false;

        // A filter string is split on '&'. Part 1 is a '|' list whose first item is the
        // table.field name, part 2 is the criterion, part 6 is the prompt flag and part 7 is the
        // prompt title. Strings with fewer than eight parts are never prompted.
        for (int i = 0; i < gReport.FilterFields.Count; i++)
        {
            string strFilter = gReport.FilterFields[i];
            string[] strArray = strFilter.Split('&');

            if (strArray.Length > 7)
            {
                if (strArray[6] == "true")
                {
                    bNeedUV = true;
                    break;
                }
            }
        }

        // With no prompted filter there is nothing to ask, so the page forwards straight to the
        // report; Response.Redirect ends the response, so LoadCtrl is not reached.
        if (!bNeedUV)
        {
            Response.Redirect("ReportRun.aspx?sys_report_id=" + strRepID);
        }

        LoadCtrl();
    }

    private void LoadCtrl()
    {
        // A fresh table is built each request and placed in phCtrls. Cell 1 of each row holds the
        // first input, and for between filters cell 3 holds the second.
        table = new HtmlTable();

        for (int i = 0; i < gReport.FilterFields.Count; i++)
        {
            string strFilter = gReport.FilterFields[i];
            string[] strArray = strFilter.Split('&');

            string strField = strArray[0];

            string strFieldS = strArray[1];
            string[] arrFieldS = strFieldS.Split('|');
            string strFunc = arrFieldS[0];

            string strCri = strArray[2];
            string strVal = strArray[3];
            string strVal2 = strArray[4];

            if (strArray.Length > 7)
            {
                if (strArray[6] == "true")
                {
                    string strTtl = LayUtil.RplTm(Application, strArray[7]);

                    HtmlTableRow ctrlRow = new HtmlTableRow();

                    // The row ID uses the filter index i, the same index imgRun_Click uses for its
                    // Session keys.
                    ctrlRow.ID = "filter" + i.ToString();

                    HtmlTableCell ctrlHeaderCell = new HtmlTableCell();
                    Label ctrlHeader = new Label();

                    // The header is the prompt title, or the raw table.field name when the title
                    // is empty, followed by the criterion; a title Opened with criterion between
                    // shows "Opened between".
                    if (strTtl == "")
                    {
                        ctrlHeader.Text = strFunc + " " + strCri;
                    }
                    else
                    {
                        ctrlHeader.Text = strTtl + " " + strCri;
                    }

                    ctrlHeaderCell.Controls.Add(ctrlHeader);
                    ctrlRow.Controls.Add(ctrlHeaderCell);

                    // strFunc is taken as table.field. Each part that starts with '[' loses its
                    // first and last character, so "[request]" becomes "request".
                    string[] strFuncs = strFunc.Split('.');

                    string strTable = strFuncs[0].Trim();

                    if (strTable.Substring(0, 1) == "[")
                    {
                        strTable = strTable.Substring(1, strTable.Length - 2);
                    }

                    string strTableF = strFuncs[1].Trim();

                    if (strTableF.Substring(0, 1) == "[")
                    {
                        strTableF = strTableF.Substring(1, strTableF.Length - 2);
                    }

                    // The stored column type decides the control type. imgRun_Click looks the type
                    // up again and casts by the same answer, so both must agree.
                    string strValType = DataDesignDA.GetFieldType(strTable, strTableF);

                    HtmlTableCell ctrlCell = new HtmlTableCell();

                    ctrlCell.Controls.Add(NewValueControl(strValType));

                    ctrlRow.Controls.Add(ctrlCell);

                    // A "between" filter adds a "to" label in cell 2 and a second control in cell
                    // 3, which imgRun_Click reads: a date picker or a text box, as in cell 1.
                    if (strCri == "between")
                    {
                        HtmlTableCell ctrlCell2 = new HtmlTableCell();

                        Label lb = new Label();
                        lb.Text = "to";

                        ctrlCell2.Controls.Add(lb);
                        ctrlRow.Controls.Add(ctrlCell2);

                        HtmlTableCell ctrlCell3 = new HtmlTableCell();

                        ctrlCell3.Controls.Add(NewValueControl(strValType));

                        ctrlRow.Controls.Add(ctrlCell3);
                    }

                    table.Rows.Add(ctrlRow);
                }
            }
        }

        phCtrls.Controls.Add(table);

        LayUtil.SetFont(form1, Application);
    }

    // A filter value is entered in a date picker for a DateTime field and in a text box otherwise.
    private static Control NewValueControl(string strValType)
    {
        if (strValType == "DateTime")
        {
            return new RadDatePicker();
        }
        return new TextBox();
    }

    /// <summary>
    /// Walks the filters in the same order as LoadCtrl, with j advancing only on prompted filters
    /// so that table.Rows[j] is the row built for filter i. For example, if only filters 1 and 3
    /// are prompted, filter 1 reads row 0 and filter 3 reads row 1.
    /// </summary>
    protected void imgRun_Click(Object sender, ImageClickEventArgs e)
    {
        Hashtable ht = new Hashtable();

        int j = 0;

        for (int i = 0; i < gReport.FilterFields.Count; i++)
        {
            string strFilter = gReport.FilterFields[i];
            string[] strArray = strFilter.Split('&');
           
            if (strArray.Length > 7)
            {
                if (strArray[6] == "true")
                {
                    string strFieldS = strArray[1];
                    string[] arrFieldS = strFieldS.Split('|');
                    string strFunc = arrFieldS[0];

                    HtmlTableRow row = table.Rows[j];

                    string[] strFuncs = strFunc.Split('.');
                    string strTable = strFuncs[0].Trim();
                    if (strTable.Substring(0, 1) == "[")
                    {
                        strTable = strTable.Substring(1, strTable.Length - 2);
                    }

                    string strTableF = strFuncs[1].Trim();
                    if (strTableF.Substring(0, 1) == "[")
                    {
                        strTableF = strTableF.Substring(1, strTableF.Length - 2);
                    }

                    string strValType = DataDesignDA.GetFieldType(strTable, strTableF);

                    string strVal;

                    if (strValType == "DateTime")
                    {
                        RadDatePicker ctrlDP = (RadDatePicker)row.Cells[1].Controls[0];
                        // An empty date picker stops the run with a message naming the prompt
                        // title, or the table.field name when there is no title; nothing is saved
                        // to Session.
                        if (ctrlDP.SelectedDate != null)
                        {
                            strVal = ctrlDP.SelectedDate.Value.ToString(); 
                            try
                            {
                                DateTime.Parse(strVal);
                            }
                            catch
                            {
                                string strID = LayUtil.RplTm(Application, strArray[7]);

                                if (strID == "")
                                {
                                    strID = strFunc;
                                }

                                ShowMsg("Please input valid date for " + strID);
                                return;
                            }
                        }
                        else
                        {
                            string strID = LayUtil.RplTm(Application, strArray[7]);

                            if (strID == "")
                            {
                                strID = strFunc;
                            }

                            ShowMsg("Please input valid date for " + strID);
                            return;
                        }
                    }
                    else
                    {
                        // Text values are taken as typed, including empty ones, with no check.
                        TextBox ctrlTB = (TextBox)row.Cells[1].Controls[0];

                        strVal = ctrlTB.Text;
                    }

                    // Keys are "filter" plus the filter index, with "_2" added for the second
                    // value of a between filter.
                    ht["filter" + i.ToString()] = strVal;

                    string strCri = strArray[2];

                    // A between on a non-date field reads the text box in cell 3. On a date field,
                    // the second picker gets the same empty and parse checks as the first.
                    if (strCri == "between" && strValType != "DateTime")
                    {
                        ht["filter" + i.ToString() + "_2"] = ((TextBox)row.Cells[3].Controls[0]).Text;
                    }
                    else if (strCri == "between")
                    {
                        string strVal2;

                        RadDatePicker ctrlDP = (RadDatePicker)row.Cells[3].Controls[0];
                        if (ctrlDP.SelectedDate != null)
                        {
                            strVal2 = ctrlDP.SelectedDate.Value.ToString();
                            try
                            {
                                DateTime.Parse(strVal2);
                            }
                            catch
                            {
                                string strID = LayUtil.RplTm(Application, strArray[7]);

                                if (strID == "")
                                {
                                    strID = strFunc;
                                }

                                ShowMsg("Please input valid date for " + strID);
                                return;
                            }

                            ht["filter" + i.ToString() + "_2"] = strVal2;
                        }
                        else
                        {
                            string strID = LayUtil.RplTm(Application, strArray[7]);

                            if (strID == "")
                            {
                                strID = strFunc;
                            }

                            ShowMsg("Please input valid date for " + strID);
                            return;
                        }
                    }

                    j += 1;
                }
            }
        }

        // Only reached when every prompted date passed. Session carries the values to
        // ReportRun.aspx, whose query string gets uservalue=true.
        Session["htUserDefineVal"] = ht;

        string strRepID = ViewState["sys_report_id"].ToString();

        Response.Redirect("ReportRun.aspx?uservalue=true&sys_report_id=" + strRepID);
    }

    /// <summary>
    /// Shows strMsg in the centered dialog and leaves the form in place so the user can correct the
    /// value.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
}
