/*
 * Admin page that sets whether a report restricts access and which users may open it. On first
 * load, InitMyCtrl checks the report id, ends the response for a non-Admin user who is not allowed
 * on a restricted report, fills the restrict checkbox, and loads allowed usernames into
 * htUserAllow, storing that same Hashtable in Session["ReportUsers"]. On each request UpdateList
 * restores the table from session on postback, gives the Permit column a template whose checkboxes
 * read the table, and binds all users. Each checkbox posts back and updates the table and session.
 * Save writes the restrict flag, then replaces the allow list and redirects.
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
using System.DirectoryServices;
using System.Collections.Generic;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;

public partial class ReportUsers : System.Web.UI.Page
{
    /// <summary>
    /// Keys are usernames, and a value of "true" means the user is allowed. It lives in session
    /// between requests.
    /// </summary>
    Hashtable htUserAllow;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
    }
    private void InitMyCtrl()
    {
        ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
        string strReportID= ViewState["sys_report_id"] .ToString();
        if (!LayUtil.IsNumeric(strReportID))
        {
            Response.End();
            return;
        }
        if (Session["User"].ToString() != "Admin") //for Manager
        {
            // Assumes the report has a row here; the empty check comes only after this block.
            DataRow dr = ReportingDA.GetReportInfo(strReportID).Tables[0].Rows[0];
            if (dr["sys_report_resaccess"].ToString() == "true" )
            {
                if (!ReportingDA.UserAllowed(dr["sys_report_id"].ToString(), Session["User"].ToString()))
                {
                    Response.End();
                    return;
                }
            }

        }
        DataSet dsreport = ReportingDA.GetReportInfo(strReportID);
        if (dsreport == null || dsreport.Tables.Count <= 0 || dsreport.Tables[0].Rows.Count <= 0)
        {
            Response.End();
            return;
        }
        if (dsreport.Tables[0].Rows[0]["sys_report_resaccess"].ToString() == "true")
        {
            chkRestAccess.Checked = true;
        }
        else
        {
            chkRestAccess.Checked = false;
        }
        DataSet ds = ReportingDA.GetReportAllow(strReportID);
        htUserAllow = new Hashtable();
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // Duplicate usernames simply overwrite the same key.
            htUserAllow[dr["sys_username"].ToString()] = "true";
        }

        // Session holds the same instance, so later checkbox changes are seen through either
        // reference.
        Session["ReportUsers"] = htUserAllow;
        hlBack.NavigateUrl = "ReportMngProperty.aspx?sys_report_id=" + strReportID; ; 
        LayUtil.SetFont(this.form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dgUsers.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }
    private void UpdateList()
    {

        dgUsers.ClearDataSource();
        // On first load InitMyCtrl has already set the field. On a postback the page object is
        // new, so the table is taken from session.
        if (IsPostBack)
        {
            htUserAllow = (Hashtable)Session["ReportUsers"];
        }
        // The column is added only once, but its template is set on every call so the checkboxes
        // point to this request's page and table.
        Infragistics.Web.UI.GridControls.TemplateDataField col = (Infragistics.Web.UI.GridControls.TemplateDataField)dgUsers.Columns["Permit"];
        if (col == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField cb = new Infragistics.Web.UI.GridControls.TemplateDataField();
            cb.Key = "Permit";
            cb.Header.Text = "Permit";
            dgUsers.Columns.Add(cb);
        }
        col = (Infragistics.Web.UI.GridControls.TemplateDataField)dgUsers.Columns["Permit"];
        col.ItemTemplate = new CheckUserAllowAccess(this);
        dgUsers.DataSource = UserDA.GetUsers();
        dgUsers.DataBind();
        LayUtil.SetFont(this.form1, Application);
    }
    protected void btnSave_Click(object sender, ImageClickEventArgs e)
    {
        string strReportID= ViewState["sys_report_id"] .ToString();
        // Only after the flag is saved is the allow list cleared and rebuilt. If saving fails, the
        // list in the database stays unchanged.
        if (ReportingDA.UpdReportRes(strReportID, chkRestAccess.Checked))
        {
            ReportingDA.ClearReportAllow(strReportID);
            // Every remaining key is "true" because unticking removes the key; the value check
            // still filters any other entry.
            foreach (string str in htUserAllow.Keys)
            {
                if (htUserAllow[str].ToString() == "true")
                {
                    ReportingDA.InsReportAllow(strReportID, str);
                }
            }
            Response.Redirect("ReportMngProperty.aspx?sys_report_id=" + strReportID); ; 
        }
        else
        {
            lbMsg.Text = "Failed to save.";
        }

    }
    private class CheckUserAllowAccess : ITemplate
    {
        ReportUsers ParentPage;
         
        public CheckUserAllowAccess(ReportUsers page)
        {
            ParentPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Reads the username of the bound row; rows with an empty name get no checkbox.
            string str =((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"].ToString();
            if (str != "")
            {
                CheckBox chkBox = new CheckBox();
                // Admin is always shown ticked and cannot be changed.
                if (str == "Admin")
                {
                    chkBox.Checked=true;
                    chkBox.Enabled =false;
                }
                else
                {
                    chkBox.Checked = IsAllow(str);
                }
                chkBox.ID = str;
                // Each tick posts back at once, so CheckBtn_CheckedChanged updates the table
                // before Save reads it.
                chkBox.AutoPostBack= true;
                // The handler reads the username from this attribute.
                chkBox.Attributes.Add("User", str);
                chkBox.CheckedChanged += new EventHandler(this.CheckBtn_CheckedChanged);
                 
                container.Controls.Add(chkBox);
            }
        }
        /// <summary>
        /// Returns true only for a key present with the value "true"; missing users count as not
        /// allowed.
        /// </summary>
        private bool IsAllow(string strName)
        {
            if (ParentPage.htUserAllow[strName] != null && ParentPage.htUserAllow[strName].ToString() == "true")
            {
                 return true;
            }
            else
            {
                 return false;
            }
        }

        /// <summary>
        /// A tick adds the user as "true" and an untick removes the key; the table is then written
        /// back to session.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkBox = ((CheckBox)(sender));
            string strUser = chkBox.Attributes["User"].ToString();
            if (chkBox.Checked)
            {
                ParentPage.htUserAllow[strUser] = "true";
            }
            else
            {
                if (ParentPage.htUserAllow[strUser] != null)
                {
                ParentPage.htUserAllow.Remove(strUser);
                }
            }
            ParentPage.Session["ReportUsers"] = ParentPage.htUserAllow;
        }
    }
}
