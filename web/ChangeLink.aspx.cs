/*
 * Shows which requests and problems are linked to the change whose ID comes from the query string,
 * and lets the user link or unlink them. There is one grid for requests and one for problems. On
 * every request, UpdateList reloads the current links into two Hashtables, rebuilds the "Linked"
 * template columns and rebinds both grids. Each row's checkbox is pre-ticked from those
 * Hashtables. A toggle immediately writes the link or unlink and an audit entry through ChangeDA.
 * A search mode, stored in view state as filterStatus, swaps the default open-item queries for
 * filtered ones.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.GridControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Collections;

public partial class ChangeLink : System.Web.UI.Page
{
    /// <summary>
    /// Filled by UpdateList before binding and read by the nested templates through ParentPage; the
    /// values are request or problem IDs mapped to "true".
    /// </summary>
    private Hashtable htChangeReq;
    private Hashtable htChangeProblem;
    public string filterStatus;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            // Checked only on the first request: unless the "apprpclevel" setting is exactly
            // "true", the response ends with no content.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }
            InitCtrl();
        }

        // Restored from view state so the grids keep the search filter across postbacks that don't
        // reset it.
        filterStatus = (string)ViewState["filterStatus"];
        UpdateList();
    }

    private void InitCtrl()
    {

        // The values "0", "1" and "2" are what the search queries receive as the field selector;
        // "2" also enables the request-type picker link.
        DropDownItem item = new DropDownItem("Summary", "0");
        ddReqfield.Items.Add(item);

        item = new DropDownItem("Request ID", "1");
        ddReqfield.Items.Add(item);

        item = new DropDownItem("Request Type", "2");
        ddReqfield.Items.Add(item);

        ddReqfield.SelectedValue = "0";



        DropDownItem item1 = new DropDownItem("Summary", "0");
        ddProbfield.Items.Add(item1);

        item1 = new DropDownItem("Problem ID", "1");
        ddProbfield.Items.Add(item1);

        item1 = new DropDownItem("Problem Type", "2");
        ddProbfield.Items.Add(item1);

        ddProbfield.SelectedValue = "0";

        
        if (ddReqfield.SelectedValue == "0")
        {
            hl.Visible=false;
            txtdatafield.Text = "";
        }


        // Grid headers and the tab caption use terms stored in application state.
        WebTab1.Tabs[0].Text = Application["apprequestterm"].ToString() + "s";
        dgReq.Columns[2].Header.Text = Application["apprequesttypeterm"].ToString();
        dgReq.Columns[3].Header.Text = Application["apppriorityterm"].ToString();

        dgProblem.Columns[2].Header.Text = Application["apprequesttypeterm"].ToString();
        dgProblem.Columns[3].Header.Text = Application["apppriorityterm"].ToString();
        
        lbTTL.Text = "Linked " + Application["apprequestterm"] + "s and Problems";
        hlBack.NavigateUrl = Session["ButtonBack"].ToString();
        // Kept in view state because the query string is read only on the first request;
        // UpdateList reads it on every postback.
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");


        
    }

    /// <summary>
    /// Changing the search field drops any active filter and clears the text. The picker link
    /// appears only for the type field, value "2", and targets txtdatafield.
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

    /// <summary>
    /// Same reset as Filter_ValueChanged, driven by the problem field drop-down. Both drop-downs
    /// share the one text box and picker link.
    /// </summary>
    protected void Filter_ValueChanged1(object sender, DropDownSelectionChangedEventArgs e)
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


    protected void imgBtnSrch_Click(object sender, ImageClickEventArgs e)
    {
        // filterStatus is kept in view state so that later postbacks rebuild the same
        // filtered lists.
        filterStatus = "SearchFilter";
        ViewState["filterStatus"] = filterStatus;
        UpdateList();
    }

    private void UpdateList()
    {

        // Clears the previous sources before the columns are rebuilt and new data is bound.
        dgReq.ClearDataSource();
        dgProblem.ClearDataSource();

        string strChangeId = ViewState["sys_change_id"].ToString();
        
        // The Hashtables are rebuilt before DataBind, because InstantiateIn reads them to set each
        // checkbox. Hashtable.Add throws if the same ID appears twice in a result.
        htChangeReq = new Hashtable();
        DataSet dsp = ChangeDA.GetLinkedRequest(strChangeId);
        if (dsp != null && dsp.Tables.Count > 0)
        {
            foreach (DataRow r in dsp.Tables[0].Rows)
            {
                htChangeReq.Add(r["sys_request_id"].ToString(), "true");
            }
        }

        htChangeProblem = new Hashtable();
        DataSet dsproblem = ChangeDA.GetLinkedProblem(strChangeId);
        if (dsproblem != null && dsproblem.Tables.Count > 0)
        {
            foreach (DataRow r in dsproblem.Tables[0].Rows)
            {
                htChangeProblem.Add(r["sys_problem_id"].ToString(), "true");
            }
        }


        // Both columns are recreated on every request so the checkboxes exist for ASP.NET to raise
        // their CheckedChanged events.
        CreateRequestColumns(strChangeId);
        CreateChangeColumns(strChangeId);

        // In search mode, both grids are filtered by the same text box, each using its own field
        // selector.
        if (filterStatus == "SearchFilter")
        {

            dgReq.DataSource = RequestDA.GetOpenLinkReqSrh4Problem(strChangeId, ddReqfield.SelectedValue, txtdatafield.Text);
            dgProblem.DataSource = ProblemDA.GetOpenLinkProblemSrch4Req(strChangeId, ddProbfield.SelectedValue, txtdatafield.Text);

        }
        else
        {
            dgReq.DataSource = RequestDA.GetOpenLinkReq4Change(strChangeId);
            dgProblem.DataSource = ProblemDA.GetOpenLinkProblem4Change(strChangeId);
                        
        }



        dgReq.DataBind();
        dgProblem.DataBind();

        LayUtil.SetFont(form1, Application);
    }


    /// <summary>
    /// Only the selected tab's field drop-down is shown. Both selectors reset to Summary, "0", and
    /// the search text clears, but filterStatus and the bound data stay as they were.
    /// </summary>
    protected void igWebTab1_SelectedIndexChanged(object sender, TabSelectedIndexChangedEventArgs e)
    {

        if (((WebTab)sender).SelectedIndex == 0)
        {
            ddReqfield.Visible = true;
            ddProbfield.Visible = false;
        }
      
        
        if (((WebTab)sender).SelectedIndex == 1)
        {
            ddReqfield.Visible = false;
            ddProbfield.Visible = true;
        }

        hl.Visible = false;
        txtdatafield.Text = "";

        ddReqfield.SelectedValue = "0";
        ddProbfield.SelectedValue = "0";
 
    }

    private void CreateRequestColumns(string strChangeId)
    {
        // The column is looked up by key so it is added once; the template and the width are
        // reassigned on every call.
        TemplateDataField tf = (TemplateDataField)dgReq.Columns["Linked"];
        if (tf == null)
        {
            TemplateDataField tField = new TemplateDataField();
            tField.Key = "Linked";
            tField.Header.Text = "Linked";
            dgReq.Columns.Add(tField);
        }

        tf = (TemplateDataField)dgReq.Columns["Linked"];
        tf.ItemTemplate = new SelLinkedReqTemplate(this, strChangeId);

        tf.Width = new Unit("10%");
    }

    private void CreateChangeColumns(string strChangeId)
    {
        TemplateDataField tf = (TemplateDataField)dgProblem.Columns["Linked"];
        if (tf == null)
        {
            TemplateDataField tField = new TemplateDataField();
            tField.Key = "Linked";
            tField.Header.Text = "Linked";
            dgProblem.Columns.Add(tField);
        }

        tf = (TemplateDataField)dgProblem.Columns["Linked"];
        tf.ItemTemplate = new SelLinkedChangeTemplate(this, strChangeId);
        tf.Width = new Unit("10%");
    }

    private class SelLinkedReqTemplate : System.Web.UI.ITemplate
    {
        private ChangeLink ParentPage;
        string strChangeId;
        public SelLinkedReqTemplate(ChangeLink pPage, string changeid)
        {
            ParentPage = pPage;
            strChangeId = changeid;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {

            string strReqId = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_request_id"].ToString();

            
            CheckBox chkBtn = new CheckBox();


            // Pre-ticked when the request ID is in htChangeReq, that is, already linked to this
            // change.
            chkBtn.Checked = IsEnable(strReqId);



            // The checkbox ID is the change ID followed by the request ID: change "12" and request
            // "7" give "127".
            chkBtn.ID = strChangeId + strReqId;
            // Each toggle posts back at once, so links are saved one by one without a separate
            // save button.
            chkBtn.AutoPostBack = true;
            chkBtn.Attributes.Add("ReqId", strReqId);
            chkBtn.CheckedChanged += new System.EventHandler(CheckBtn_CheckedChanged);
            container.Controls.Add(chkBtn);
        }

        private bool IsEnable(string strReqId)
        {
            if (ParentPage.htChangeReq[strReqId] != null && ParentPage.htChangeReq[strReqId].ToString() == "true")
                return true;
            else
                return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {


            CheckBox chkBtn = (CheckBox)sender;
            string strReqId = chkBtn.Attributes["ReqId"].ToString();

            // The checked state after the toggle decides the action. Each action is followed by an
            // audit entry with the current time, the session user, and text naming the request.
            if (chkBtn.Checked)
            {
                ChangeDA.LinkChange2Req(strChangeId, strReqId);

                ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now, Convert.ToString(ParentPage.Session["User"]), "Link to RequestId: " + strReqId,
                                "", "", "");
            }
            else
            {
                ChangeDA.DeLinkChange2Req(strChangeId, strReqId);

                ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now, Convert.ToString(ParentPage.Session["User"]), "DeLink to RequestId: " + strReqId,
                                "", "", "");
            }
        }
    }

    private class SelLinkedChangeTemplate : System.Web.UI.ITemplate
    {
        private ChangeLink ParentPage;
        string strChangeId;
        public SelLinkedChangeTemplate(ChangeLink pPage, string changeid)
        {
            ParentPage = pPage;
            strChangeId = changeid;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {

            string strProblemId = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();

            
            CheckBox chkBtn = new CheckBox();


            // Pre-ticked when the problem ID is in htChangeProblem.
            chkBtn.Checked = IsEnable(strProblemId);  
  


            chkBtn.ID = strChangeId + strProblemId;
            chkBtn.AutoPostBack = true;
            chkBtn.Attributes.Add("ProblemId", strProblemId);
            chkBtn.CheckedChanged += new System.EventHandler(CheckBtn_CheckedChanged);
            container.Controls.Add(chkBtn);
        }



        private bool IsEnable(string strProblemId)
        {
            if (ParentPage.htChangeProblem[strProblemId] != null && ParentPage.htChangeProblem[strProblemId].ToString() == "true")
                return true;
            else
                return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {


            CheckBox chkBtn = (CheckBox)sender;
            string strProblemId = chkBtn.Attributes["ProblemId"].ToString();

            // Mirrors the request handler: it links or unlinks the problem, then writes an audit
            // entry naming the problem ID.
            if (chkBtn.Checked)
            {
                ChangeDA.LinkChange2Problem(strChangeId, strProblemId);

                ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now, Convert.ToString(ParentPage.Session["User"]), "Link to ProblemId: " + strProblemId,
                                "", "", "");
            }
            else
            {
                ChangeDA.DeLinkChange2Problem(strChangeId, strProblemId);

                ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now, Convert.ToString(ParentPage.Session["User"]), "DeLink to ProblemId: " + strProblemId,
                                "", "", "");
            }
        }
    }


    /// <summary>
    /// Builds a relative link with the ID as the query value: 42 gives
    /// "ReqInfo.aspx?sys_request_id=42".
    /// </summary>
    public string GetReqUrl(object obj)
    {
        return "ReqInfo.aspx?sys_request_id=" + obj.ToString();
    }



    /// <summary>
    /// Same pattern for problems: 42 gives "ProblemInfo.aspx?sys_problem_id=42".
    /// </summary>
    public string GetProblemUrl(object obj)
    {
        return "ProblemInfo.aspx?sys_problem_id=" + obj.ToString();
    }
 
 
}
