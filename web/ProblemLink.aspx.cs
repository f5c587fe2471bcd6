/*
 * Page that lists requests and changes for the problem ID taken from the query string, and links
 * or unlinks each one with an auto-postback checkbox. On the first request it ends the response
 * unless the "apprpclevel" setting is "true"; after that, every request rebuilds both grids in
 * UpdateList. UpdateList fills two hashtables with the IDs that are already linked, adds or reuses
 * a "Linked" template column on each grid, and binds either search results or full lists depending
 * on filterStatus, which is kept in view state. The nested template classes read those hashtables
 * through their page reference to tick each checkbox, and when a box is toggled they write the
 * link or unlink and an audit row through ProblemDA.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Telerik.Web.UI;

public partial class ProblemLink : System.Web.UI.Page
{
    /// <summary>
    /// Keys are the linked request IDs, each with the value "true". The table is rebuilt in every
    /// UpdateList call and read by SelLinkedReqTemplate.IsEnable while the grid binds.
    /// </summary>
    Hashtable htProblemReq;
    Hashtable htProblemChange;
    /// <summary>
    /// Either "SearchFilter" or null. It is restored from view state on each load and cleared
    /// whenever a field dropdown changes.
    /// </summary>
    public string filterStatus;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            // The setting is checked only on the first request; postbacks go straight to the
            // rebind below.
            if (SysDA.GetSettingValue("apprpclevel",Application) != "true")
            {
                Response.End();
                return;
            }
            
            InitCtrl();

        }
        // The grids are rebound on every request, postbacks included, so the checkboxes inside the
        // template columns are recreated each time along with their CheckedChanged handlers.
        filterStatus = (string)ViewState["filterStatus"];
        UpdateList();
    }

    private void InitCtrl()
    {
        // Populate drop down list
        
        DropDownItem item = new DropDownItem("Summary","0");
        ddReqfield.Items.Add(item);
        item = new DropDownItem("Request ID", "1");
        ddReqfield.Items.Add(item);
        item = new DropDownItem("Request Type", "2");
        ddReqfield.Items.Add(item);
        ddReqfield.SelectedValue = "0";

        DropDownItem item1 = new DropDownItem("Summary", "0");
        ddChgfield.Items.Add(item1);
        item1 = new DropDownItem("Change ID", "1");
        ddChgfield.Items.Add(item1);
        ddChgfield.SelectedValue = "0";

        WebTab1.Tabs[0].Text = Application["apprequestterm"].ToString() + "s";
        dgReq.Columns[2].Header.Text = Application["apprequesttypeterm"].ToString();
        dgReq.Columns[3].Header.Text = Application["apppriorityterm"].ToString();
        lbTTL.Text = "Linked " + Application["apprequestterm"] + "s and Changes";
        // The back link's target is read from the Session value "ButtonBack".
        hlBack.NavigateUrl = Session["ButtonBack"].ToString();
        // The problem ID is kept in view state so that UpdateList on a postback does not depend on
        // the query string.
        ViewState ["sys_problem_id"] = LayUtil.GetQueryString(Request,"sys_problem_id");
    }

    /// <summary>
    /// Tab 0 holds requests and tab 1 holds changes. Switching tabs swaps which field dropdown is
    /// shown and resets the search text and both selections, but it does not clear filterStatus.
    /// </summary>
    protected void igWebTab1_SelectedIndexChanged(object sender, TabSelectedIndexChangedEventArgs e)
    {
        if (((WebTab)sender).SelectedIndex == 0)
        {
            ddReqfield.Visible = true;
            ddChgfield.Visible = false;
        }
        if (((WebTab)sender).SelectedIndex == 1)
        {
            ddReqfield.Visible = false;
            ddChgfield.Visible = true;
        }

        hl.Visible = false;
        txtdatafield.Text = "";
        ddReqfield.SelectedValue = "0";
        ddChgfield.SelectedValue = "0";
    }

    /// <summary>
    /// Picking a new field drops any active search and rebinds the full lists. Field "2" (Request
    /// Type) shows a link whose script opens a picker that fills the search box.
    /// </summary>
    protected void Filter_ValueChanged(object sender, DropDownSelectionChangedEventArgs e)
    {
        filterStatus = null;
        ViewState["filterStatus"] = null;
        UpdateList();

        hl.Visible = false;
        txtdatafield.Text = "";
        if (ddReqfield.SelectedValue == "2")
        {
            hl.Visible = true;
            hl.NavigateUrl = "javascript:selectrequesttype('" + txtdatafield.ClientID + "');";
        }
    }
    protected void Filter_ValueChanged1(object sender, DropDownSelectionChangedEventArgs e)
    {
        filterStatus = null;
        ViewState["filterStatus"] = null;
        UpdateList();

        hl.Visible = false;
        txtdatafield.Text = "";
        if (ddChgfield.SelectedValue == "2")
        {
            hl.Visible = true;
            hl.NavigateUrl = "javascript:selectrequesttype('" + txtdatafield.ClientID + "');";
        }
    }

    protected void imgBtnSrch_Click(object sender, ImageClickEventArgs e)
    {
        // filterStatus is kept in view state, so later postbacks bind the same filtered results.
        filterStatus = "SearchFilter";
        ViewState["filterStatus"] = filterStatus;
        UpdateList();
    }

    private void UpdateList()
    {
        // The old data sources are cleared before the columns and data are set again below.
        dgReq.ClearDataSource();
        dgChange.ClearDataSource();

        string strProblemId = ViewState ["sys_problem_id"].ToString();

        // Get linked requests
        htProblemReq = new Hashtable();
        DataSet dsReq = ProblemDA.GetLinkedRequest(strProblemId);
        if (dsReq != null && dsReq.Tables.Count > 0)
        {
            DataRow dr;
            foreach (DataRow drow in dsReq.Tables[0].Rows)
            {
                dr = drow;
                // Hashtable.Add throws on a duplicate key, so a request ID that appears twice in
                // the result would stop the page here.
                htProblemReq.Add(dr["sys_request_id"].ToString(), "true");
            }
        }

        // Get Linked changes
        htProblemChange = new Hashtable();
        DataSet dsChg = ProblemDA.GetLinkedChange(strProblemId);
        if (dsChg != null && dsChg.Tables.Count > 0)
        {
            DataRow dr;
            foreach (DataRow drow in dsChg.Tables[0].Rows)
            {
                dr = drow;
                htProblemChange.Add(dr["sys_change_id"].ToString(), "true");
            }
        }

        // The template columns are set before DataBind because the templates create their
        // checkboxes during binding, using the current problem ID and hashtables.
        CreateRequestColumns(strProblemId);
        CreateChangeColumns(strProblemId);

        // Both searches use the same text box, but each grid uses its own field dropdown.
        if (filterStatus == "SearchFilter")
        {
            dgReq.DataSource = RequestDA.GetOpenLinkReqSrh4Problem(strProblemId, ddReqfield.SelectedValue, txtdatafield.Text);
            dgChange.DataSource = ChangeDA.GetLinkChangesSrch4Req(strProblemId, ddChgfield.SelectedValue, txtdatafield.Text);
        }
        else
        {
            dgReq.DataSource = RequestDA.GetOpenLinkReq4Problem(strProblemId);
            dgChange.DataSource = ChangeDA.GetLinkChanges4Problem(strProblemId);
        }

        dgReq.DataBind();
        dgChange.DataBind();

        LayUtil.SetFont(form1, Application);
    }

    private void CreateRequestColumns(string strProblemId)
    {
        // Add the template field to existing grid
        TemplateDataField templateField = (TemplateDataField)dgReq.Columns["Linked"];
        // The column is added only once; later calls reuse it and just replace its template and
        // width.
        if (templateField == null)
        {
            TemplateDataField newTemplateField = new TemplateDataField();
            newTemplateField.Key = "Linked";
            newTemplateField.Header.Text = "Linked";
            dgReq.Columns.Add(newTemplateField);
        }

        // Fetched again so that both the new and the existing column end up with a fresh template.
        templateField = (TemplateDataField)dgReq.Columns["Linked"];
        templateField.ItemTemplate = new SelLinkedReqTemplate(this, strProblemId);
        templateField.Width = new Unit("10%");
    }

    private void CreateChangeColumns(string strProblemId)
    {
        // Add the template field to existing grid
        TemplateDataField templateField = (TemplateDataField)dgChange.Columns["Linked"];
        if (templateField == null)
        {
            TemplateDataField newTemplateField = new TemplateDataField();
            newTemplateField.Key = "Linked";
            newTemplateField.Header.Text = "Linked";
            dgChange.Columns.Add(newTemplateField);
        }

        templateField = (TemplateDataField)dgChange.Columns["Linked"];
        templateField.ItemTemplate = new SelLinkedChangeTemplate(this, strProblemId);
        templateField.Width = new Unit("10%");
    }

    /// <summary>
    /// Builds the Linked cell for each request row: a checkbox that shows whether the request is
    /// linked, and that links or unlinks it when toggled.
    /// </summary>
    private class SelLinkedReqTemplate : ITemplate
    {
        ProblemLink ParentPage;
        string strProblemId;

        public SelLinkedReqTemplate(ProblemLink pPage, string problemid)
        {
            ParentPage = pPage;
            strProblemId = problemid;
        }

        public void InstantiateIn(Control container)
        {
            // The cell's data item is expected to be a DataRowView with a "sys_request_id" column.
            DataRowView drv = (DataRowView)(((Infragistics.Web.UI.TemplateContainer)container).DataItem);
            string strReqId = drv["sys_request_id"].ToString();

            CheckBox chk = new CheckBox();
            chk.Checked = IsEnable(strReqId);
            // The ID is the problem ID followed by the request ID, e.g. problem "12" and request
            // "34" give "1234". The request ID is also kept in an attribute for the handler.
            chk.ID = strProblemId + strReqId;
            chk.AutoPostBack = true;
            chk.Attributes.Add("ReqId", strReqId);
            chk.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
            container.Controls.Add(chk);
        }

        /// <summary>
        /// Returns true only when the ID maps to the string "true" in the page's table of linked
        /// requests.
        /// </summary>
        private bool IsEnable(string strReqId)
        {
            if (ParentPage.htProblemReq[strReqId] != null && ParentPage.htProblemReq[strReqId].ToString() == "true")
                return true;
            else
                return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            string strReqId = (chk.Attributes["ReqId"]).ToString();

            // A checked box links the request and logs "Link to RequestId: 34" for request 34; an
            // unchecked box unlinks it. The audit user comes from Session "User", and
            // Convert.ToString turns null into an empty string.
            if (chk.Checked)
            {
                ProblemDA.LinkProblem2Req(strProblemId, strReqId);
                ProblemDA.InsProblemAudit(strProblemId, System.DateTime.Now, Convert.ToString(ParentPage.Session["User"]), "Link to RequestId: " + strReqId, "", "", "");

            }
            else
            {
                ProblemDA.DeLinkProblem2Req(strProblemId, strReqId);
                ProblemDA.InsProblemAudit(strProblemId, System.DateTime.Now, Convert.ToString(ParentPage.Session["User"]), "DeLink to RequestId: " + strReqId, "", "", "");
            }
        }
    }

    /// <summary>
    /// Same as SelLinkedReqTemplate, but for change rows, using "sys_change_id", htProblemChange
    /// and the change link calls.
    /// </summary>
    private class SelLinkedChangeTemplate : ITemplate
    {
        ProblemLink ParentPage;
        string strProblemId;

        public SelLinkedChangeTemplate(ProblemLink pPage, string problemid)
        {
            ParentPage = pPage;
            strProblemId = problemid;
        }

        public void InstantiateIn(Control container)
        {
            DataRowView drv = (DataRowView)(((Infragistics.Web.UI.TemplateContainer)container).DataItem);
            string strChangeId = drv["sys_change_id"].ToString();

            CheckBox chk = new CheckBox();
            chk.Checked = IsEnable(strChangeId);
            chk.ID = strProblemId + strChangeId;
            chk.AutoPostBack = true;
            chk.Attributes.Add("ChangeId", strChangeId);
            chk.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
            container.Controls.Add(chk);
        }

        private bool IsEnable(string strChangeId)
        {
            if (ParentPage.htProblemChange[strChangeId] != null && ParentPage.htProblemChange[strChangeId].ToString() == "true")
                return true;
            else
                return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            string strChangeId = (chk.Attributes["ChangeId"]).ToString();

            if (chk.Checked)
            {
                ProblemDA.LinkProblem2Change(strProblemId, strChangeId);
                ProblemDA.InsProblemAudit(strProblemId, System.DateTime.Now, Convert.ToString(ParentPage.Session["User"]), "Link to ChangeId: " + strChangeId, "", "", "");
            }
            else
            {
                ProblemDA.DeLinkProblem2Change(strProblemId, strChangeId);
                ProblemDA.InsProblemAudit(strProblemId, System.DateTime.Now, Convert.ToString(ParentPage.Session["User"]), "DeLink to ChangeId: " + strChangeId, "", "", "");
            }
        }
    }

    /// <summary>
    /// Builds a request detail link, e.g. 34 becomes "ReqInfo.aspx?sys_request_id=34".
    /// </summary>
    public string GetReqUrl(object obj)
    {
        return "ReqInfo.aspx?sys_request_id=" + obj.ToString();
    }

    public string GetChangeUrl(object obj)
    {
        return "ChangeInfo.aspx?sys_change_id=" + obj.ToString();
    }
}
