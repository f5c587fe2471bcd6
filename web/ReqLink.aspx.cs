/*
 * Links the current request, whose id comes from the query string, to problems and changes through
 * two grids on separate tabs. First load stops the page when the problem/change feature setting is
 * off, or when the user has neither the problem nor the change permission and is not an
 * Administrator. It then hides the tab the user may not use. Each load reads the request's
 * existing links into two hashtables and rebuilds a "Linked" checkbox column for each grid. It
 * then binds either the full lists or the search results, depending on a flag kept in view state.
 * Ticking or unticking a checkbox links or unlinks at once and writes an audit entry; there is no
 * separate save step.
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
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;


public partial class ReqLink : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs on every request, before any setting or session lookup.
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            //visibility pr
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }

            //check allowed manage pr
            DataSet myds4 = UserDA.GetUserInfo(Session["User"].ToString());
            if (myds4 != null && myds4.Tables.Count > 0 && myds4.Tables[0].Rows.Count > 0)
            {
                string strRole = Convert.ToString(Session["Role"]);
                // A null permission column counts as 0. Any value above zero grants that area.
                int bAllowProblem = myds4.Tables[0].Rows[0].IsNull("sys_userallowproblem") ? 0 : Convert.ToInt32(myds4.Tables[0].Rows[0]["sys_userallowproblem"]);

                int bAllowchg = myds4.Tables[0].Rows[0].IsNull("sys_userallowchg") ? 0 : Convert.ToInt32(myds4.Tables[0].Rows[0]["sys_userallowchg"]);
                // The page is ended only when the user has neither permission and is not an
                // Administrator.
                if (bAllowProblem <= 0 && strRole != "Administrator" && bAllowchg <= 0 && strRole != "Administrator")
                {
                   Response.End();
                   return;
                }
                   // Without problem permission the problem tab is hidden and the change tab and
                   // field list are shown. The next block does the reverse for change permission,
                   // and an Administrator keeps both tabs.
                   if (bAllowProblem <= 0 && strRole != "Administrator")
                {
                    WebTab1.Tabs[0].Hidden = true;
                    WebTab1.SelectedIndex = 1;
                    ddProbfield.Visible = false;
                    ddChgfield.Visible = true;
                }
                   if (bAllowchg <= 0 && strRole != "Administrator")
                   {

                       WebTab1.Tabs[1].Hidden = true;
                       WebTab1.SelectedIndex = 0;
                       ddProbfield.Visible = true;
                       ddChgfield.Visible = false;
                   }
                   
            }
            InitCtrl();
        }

        // The filter flag comes back from view state on every load, so a search stays applied
        // across checkbox postbacks until a field dropdown resets it.
        filterStatus = (string)ViewState["filterStatus"];
        UpdateList();
    }

    /// <summary>
    /// Field values are passed as-is to the search queries: "0" Summary, "1" the ID, "2" Problem
    /// Type for problems only.
    /// </summary>
    private void InitCtrl()
    {
        DropDownItem item = new DropDownItem("Summary", "0");
        ddProbfield.Items.Add(item);
        item = new DropDownItem("Problem ID", "1");
        ddProbfield.Items.Add(item);
        item = new DropDownItem("Problem Type", "2");
        ddProbfield.Items.Add(item);
        ddProbfield.SelectedValue = "0";
       

        DropDownItem chkitem = new DropDownItem("Summary", "0");
        ddChgfield.Items.Add(chkitem);
        chkitem = new DropDownItem("Change ID", "1");
        ddChgfield.Items.Add(chkitem);
        ddChgfield.SelectedValue = "0";

        dgProblem.Columns[2].Header.Text = Application["apprequesttypeterm"].ToString();
        dgProblem.Columns[3].Header.Text = Application["apppriorityterm"].ToString();

        // The back link reads the URL stored in session under "ButtonBack".
        hlBack.NavigateUrl = Session["ButtonBack"].ToString();

        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");

        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Changing the search field clears the search flag, the search text and the picker link, then
    /// rebinds the full lists. The request type picker link appears only for Problem Type ("2") and
    /// writes its choice into the search box through client script.
    /// </summary>
    protected void Filter_ValueChanged(object sender, DropDownSelectionChangedEventArgs e)
    {
        filterStatus = null;
        ViewState["filterStatus"] = null;
        UpdateList();
        hl.Visible = false;
        txtdatafield.Text = "";
        
        if (ddProbfield.SelectedValue == "2")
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

    /// <summary>
    /// Sets the flag before binding, so UpdateList runs the search queries using the selected field
    /// and the search box text.
    /// </summary>
    protected void imgBtnSrch_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // The flag is kept in view state, so later postbacks rebuild the same filtered rows.
        filterStatus = "SearchFilter";
        ViewState["filterStatus"] = filterStatus;
        UpdateList();
    }

    public string filterStatus;
    private Hashtable htReqProblem;//problem linked to this request 
    private Hashtable htReqChange;//change linked to this request 
    /// <summary>
    /// The link tables are filled before the columns and DataBind, because each row's template
    /// reads them while binding. Both grids are rebound with the same search text, each using its
    /// own field dropdown. Hashtable.Add raises ArgumentException if a linked id repeats.
    /// </summary>
    private void UpdateList()
    {
        dgProblem.ClearDataSource();
        dgChange.ClearDataSource();
        string strReqId = ViewState["sys_request_id"].ToString();
        htReqProblem = new Hashtable();
        DataSet ds = RequestDA.GetLinkedProblem(strReqId);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                htReqProblem.Add(r["sys_problem_id"].ToString(), "true");
            }
        }
        htReqChange = new Hashtable();
        DataSet chgds = RequestDA.GetLinkedChange(strReqId);
        if (chgds != null && chgds.Tables.Count > 0)
        {
            foreach (DataRow r in chgds.Tables[0].Rows)
            {
                htReqChange.Add(r["sys_change_id"].ToString(), "true");
            }
        }
        CreateProblemColumns(strReqId);
        CreateChangeColumns(strReqId);
        if (filterStatus == "SearchFilter")
        {
            dgProblem.DataSource = ProblemDA.GetOpenLinkProblemSrch4Req(strReqId, ddProbfield.SelectedValue, txtdatafield.Text);
            dgChange.DataSource = ChangeDA.GetLinkChangesSrch4Req(strReqId, ddChgfield.SelectedValue, txtdatafield.Text);
        }
        else
        {
            dgProblem.DataSource = ProblemDA.GetOpenLinkProblem4Req(strReqId);
            dgChange.DataSource = ChangeDA.GetLinkChanges4Req(strReqId);
        }
        dgProblem.DataBind();
        dgChange.DataBind();
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Switching tabs shows that grid's field dropdown, resets both dropdowns to Summary and clears
    /// the search box and picker link. The filter flag is left as it is.
    /// </summary>
    protected void igWebTab1_SelectedIndexChanged(object sender, Infragistics.Web.UI.LayoutControls.TabSelectedIndexChangedEventArgs e)
    {
        if (((Infragistics.Web.UI.LayoutControls.WebTab)(sender)).SelectedIndex == 0)
        {
            ddProbfield.Visible = true;
            ddChgfield.Visible = false;
        }
        if (((Infragistics.Web.UI.LayoutControls.WebTab)(sender)).SelectedIndex == 1)
        {
            ddProbfield.Visible = false;
            ddChgfield.Visible = true;
        }
        hl.Visible = false;
        txtdatafield.Text = "";
        ddProbfield.SelectedValue = "0";
        ddChgfield.SelectedValue = "0";
    }

    private void CreateProblemColumns(string strReqId)
    {
        // The "Linked" column is added only if missing, then given a fresh template holding this
        // request id on every load.
        TemplateDataField dataField = (TemplateDataField)dgProblem.Columns["Linked"];
        if (dataField == null)
        {
            TemplateDataField tempField = new TemplateDataField();
            tempField.Key = "Linked";
            tempField.Header.Text = "Linked";
            dgProblem.Columns.Add(tempField);
        }
        dataField = (TemplateDataField)dgProblem.Columns["Linked"];
        dataField.ItemTemplate = new SelLinkedProblemTemplate(this, strReqId);
        dataField.Width = new Unit("10%");
    }

    private void CreateChangeColumns(string strReqId)
    {
        TemplateDataField dataField = (TemplateDataField)dgChange.Columns["Linked"];
        if (dataField == null)
        {
            TemplateDataField tempField = new TemplateDataField();
            tempField.Key = "Linked";
            tempField.Header.Text = "Linked";
            dgChange.Columns.Add(tempField);
        }
        dataField = (TemplateDataField)dgChange.Columns["Linked"];
        dataField.ItemTemplate = new SelLinkedChangeTemplate(this, strReqId);
        dataField.Width = new Unit("10%");
    }

    /// <summary>
    /// Renders a checkbox in each problem row, checked when that problem is already linked to the
    /// request, and turns each change into a link or unlink call.
    /// </summary>
    private class SelLinkedProblemTemplate : ITemplate
    {
        private ReqLink ParentPage;
        private string strReqId;

        public SelLinkedProblemTemplate(ReqLink pPage, string reqid)
        {
            ParentPage = pPage;
            strReqId = reqid;
        }

        public void InstantiateIn(Control container)
        {
            string probid = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();
            CheckBox check = new CheckBox();
            check.Checked = IsEnable(probid);
            // IDs look like "12_P34" for request 12 and problem 34. The "_P" and "_C" markers keep
            // problem and change checkboxes distinct when their ids are equal.
            check.ID = strReqId + "_P" + probid;
            check.AutoPostBack = true;
            check.Attributes.Add("ProblemId", probid);
            check.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
            container.Controls.Add(check);
        }

        private bool IsEnable(string strProblemId)
        {
            // A problem counts as linked only when its id is a key with the value "true", and
            // UpdateList stores only "true".
            if (ParentPage.htReqProblem[strProblemId] != null && ParentPage.htReqProblem[strProblemId].ToString() == "true")
                return true;
            else
                return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            string strProbId = chk.Attributes["ProblemId"].ToString();
            // The change is written immediately: a link or unlink call followed by an audit entry
            // naming the session user and the problem id.
            if (chk.Checked)
            {
                RequestDA.LinkReq2Problem(strReqId, strProbId);
                RequestDA.InsReqAudit(strReqId, DateTime.Now, Convert.ToString(ParentPage.Session["User"]), "Link to ProblemId: " + strProbId, "", "", "");
            }
            else
            {
                RequestDA.DeLinkReq2Problem(strReqId, strProbId);
                RequestDA.InsReqAudit(strReqId, DateTime.Now, Convert.ToString(ParentPage.Session["User"]), "DeLink to ProblemId: " + strProbId, "", "", "");
            }
        }
    }

    private class SelLinkedChangeTemplate : ITemplate
    {
        private ReqLink ParentPage;
        private string strReqId;

        public SelLinkedChangeTemplate(ReqLink pPage, string reqid)
        {
            ParentPage = pPage;
            strReqId = reqid;
        }

        public void InstantiateIn(Control container)
        {
            string changeid = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_change_id"].ToString();
            CheckBox check = new CheckBox();
            check.Checked = IsEnable(changeid);
            // Same ID scheme as problems with "_C", e.g. "12_C34".
            check.ID = strReqId + "_C" + changeid;
            check.AutoPostBack = true;
            check.Attributes.Add("ChangeId", changeid);
            check.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
            container.Controls.Add(check);
        }

        private bool IsEnable(string strChangeId)
        {
            if (ParentPage.htReqChange[strChangeId] != null && ParentPage.htReqChange[strChangeId].ToString() == "true")
                return true;
            else
                return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            string strChangeId = chk.Attributes["ChangeId"].ToString();
            // Links or unlinks the change at once and records an audit entry with the session user
            // and the change id.
            if (chk.Checked)
            {
                RequestDA.LinkReq2Change(strReqId, strChangeId);
                RequestDA.InsReqAudit(strReqId, DateTime.Now, Convert.ToString(ParentPage.Session["User"]), "Link to ChangeId: " + strChangeId, "", "", "");
            }
            else
            {
                RequestDA.DeLinkReq2Change(strReqId, strChangeId);
                RequestDA.InsReqAudit(strReqId, DateTime.Now, Convert.ToString(ParentPage.Session["User"]), "DeLink to ChangeId: " + strChangeId, "", "", "");
            }
        }
    }

    /// <summary>
    /// Builds a detail page URL from the row's id, e.g. 34 gives
    /// "ProblemInfo.aspx?sys_problem_id=34". The value is appended unencoded.
    /// </summary>
    public string GetProblemUrl(object obj)
    {
        return "ProblemInfo.aspx?sys_problem_id=" + obj.ToString();
    }

    /// <summary>
    /// Same as GetProblemUrl but for changes, e.g. 34 gives "ChangeInfo.aspx?sys_change_id=34".
    /// </summary>
    public string GetChangeUrl(object obj)
    {
        return "ChangeInfo.aspx?sys_change_id=" + obj.ToString();
    }
}
