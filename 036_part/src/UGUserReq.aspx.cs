/*
 * Administrators use this page to edit which request classes one end user may see and which wider
 * request-view rights that user has, and can copy those settings to a group of end users. On first
 * load the user row fills the access checkboxes, and the user's class ids go into a hashtable that
 * is kept in session. On every request, a grid of all request classes is rebuilt with a checkbox
 * template bound to that table, and each tick or untick edits the table directly. Save clears and
 * rewrites the user's class rows, writes the access flags and redirects back. Copy applies the
 * same table and/or flags to the users chosen in a dropdown.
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
using Infragistics.Web.UI.LayoutControls;
using ctlr;
using wc;
using Telerik.Web.UI;


public partial class EUserSetting : System.Web.UI.Page
{
    /// <summary>
    /// Class ids the end user may see, keyed by class id with the value "true". Built on first
    /// load, kept in Session["EUserReqClass" + user name] so checkbox changes survive postbacks until Save
    /// writes them out.
    /// </summary>
    Hashtable htUserClass = null;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before anything else, so a request that fails the admin login check never reaches
        // the data calls below.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitCtrl();
        }
        else
        {
            // On a postback the class table is taken from session rather than rebuilt, so ticks
            // made on earlier postbacks are kept until Save.
            htUserClass = (Hashtable)Session["EUserReqClass" + ViewState["sys_eusername"].ToString()];
        }
        // Called on first load and on every postback, so the template checkboxes exist again with
        // the same IDs before control events run; without this, posted checkbox values and
        // CheckedChanged would have no controls to attach to.
        UpdReqClassList(ViewState["sys_eusername"].ToString());
    }

    private void InitCtrl()
    {
        lbTTL.Text = Application["appenduserterm"] + " Settings";
        wtSetting.Tabs[0].Text = Application["apprequestterm"] + " Class";
        // The user name from the query string is kept in view state and is the key for every later
        // read, the session table and all saves.
        ViewState["sys_eusername"] = LayUtil.GetQueryString(Request, "sys_eusername");
        DataSet myds = UserDA.GetEUserInfo(ViewState["sys_eusername"].ToString());
        if (myds == null || myds.Tables.Count <= 0 || myds.Tables[0].Rows.Count <= 0)
        {
            // If no row comes back for the user, the response stops here and no controls are set
            // up.
            Response.End();
        }
        else
        {
            DataRow myrow = myds.Tables[0].Rows[0];
            // Each stored flag counts as set only when its text is exactly "1"; any other value,
            // including empty, leaves the box unchecked.
            if (myrow["sys_requestsiteaccess"].ToString() == "1")
            {
                chkSiteReq.Checked = true;
            }
            else
            {
                chkSiteReq.Checked = false;
            }
            if (myrow["sys_requesteclientaccess"].ToString() == "1")
            {
                chkDeptReq.Checked = true;
            }
            else
            {
                chkDeptReq.Checked = false;
            }
            if (myrow["sys_requestcompanyaccess"].ToString() == "1")
            {
                chkComReq.Checked = true;
            }
            else
            {
                chkComReq.Checked = false;
            }
            if (myrow["sys_requestallaccess"].ToString() == "1")
            {
                chkAllReq.Checked = true;
            }
            else
            {
                chkAllReq.Checked = false;
            }
            if(myrow["sys_restrictaddchange"].ToString() =="1")
            {
                chkrestrictAddChg.Checked = true;
            }
            else{
                chkrestrictAddChg.Checked = false;
            }
            // Only class ids with a stored row go in, each with the value "true"; a class that is
            // not a key counts as not allowed. Hashtable.Add raises ArgumentException if an id
            // repeats.
            htUserClass = new Hashtable();
            DataSet ds = UserDA.GetEndUserReqClass(ViewState["sys_eusername"].ToString());
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    htUserClass.Add(row["sys_requestclass_id"].ToString(), "true");
                }
            }
            chkReqClass.Text = Application["apprequestterm"] + " Class";
            chkReqAccess.Text = Application["apprequestterm"] + " Access";
            dgReqClass.Columns[0].Header.Text = Application["apprequestterm"] + " Class";
            DropDownItem copyitem;
            // Copy targets and their values are "site", "dept", "company" (added only when the
            // company-level setting is "true") and "all"; btnCopy_Click branches on these exact
            // strings.
            copyitem = new DropDownItem("All " + Application["appenduserterm"] + "s at the same " + Application["appsiteterm"], "site");
            ddCopyTo.Items.Add(copyitem);
            copyitem = new DropDownItem("All " + Application["appenduserterm"] + "s in the same " + Application["appeclientterm"], "dept");
            ddCopyTo.Items.Add(copyitem);
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
                copyitem =
                    new DropDownItem(
                        "All " + Application["appenduserterm"] + "s in the same " + Application["appcompanyterm"],
                        "company");
                ddCopyTo.Items.Add(copyitem);
            }
            copyitem = new DropDownItem("All " + Application["appenduserterm"] + "s", "all");
            ddCopyTo.Items.Add(copyitem);
            // Index 0 is always the "site" entry, since it is added first.
            ddCopyTo.SelectedItemIndex = 0;

            lbPrompt.Text = "By default, " + Application["appenduserterm"] + "s can only view their own " + Application["apprequestterm"] + "s";
            chkSiteReq.Text = "Allow " + Application["appenduserterm"] + " to view all " + Application["apprequestterm"] + "s at their " + Application["appsiteterm"];
            chkDeptReq.Text = "Allow " + Application["appenduserterm"] + " to view all " + Application["apprequestterm"] + "s at their " + Application["appeclientterm"];
            chkComReq.Text = "Allow " + Application["appenduserterm"] + " to view all " + Application["apprequestterm"] + "s at their " + Application["appcompanyterm"];
            chkAllReq.Text = "Allow " + Application["appenduserterm"] + " to view all " + Application["apprequestterm"] + "s";
            chkrestrictAddChg.Text = "Allow " + Application["appenduserterm"] + " to restrict add Change";
            dialogCopyConfirm.WindowState = DialogWindowState.Hidden;
            dialogMsg.WindowState = DialogWindowState.Hidden;
            hlBack.NavigateUrl = "UGEUser.aspx";
            // Stored once per first load, under this user's name; opening the page again for the
            // same user replaces the table.
            Session["EUserReqClass" + ViewState["sys_eusername"].ToString()] = htUserClass;

            LayUtil.SetFont(form1, Application);
        }
    }

    /// <summary>
    /// The grid is bound to every request class, not just the user's. The membership column is set
    /// up before binding because each row's checkbox is built during DataBind.
    /// </summary>
    private void UpdReqClassList(string strName)
    {
        DataSet ds = LibReqClassBR.GetReqClassList();
        CreateClassColumns(strName);
        dgReqClass.DataSource = ds;
        dgReqClass.DataBind();
    }

    private  void CreateClassColumns(string strName)
    {
        // The "Members" column is added only when the grid lacks it, so repeated loads reuse one
        // column. A fresh template holding the current user name is attached each time.
        TemplateDataField dataField = (TemplateDataField)dgReqClass.Columns["Members"];
        if (dataField == null)
        {
            TemplateDataField tempField = new TemplateDataField();
            tempField.Key = "Members";
            tempField.Header.Text = "";
            dgReqClass.Columns.Add(tempField);
        }
        dataField = (TemplateDataField)dgReqClass.Columns["Members"];
        dataField.ItemTemplate = new CheckReqClassTemplate(this, strName);
        dataField.Width = new Unit("40%");
    }

    /// <summary>
    /// Builds one checkbox per grid row and keeps it tied to the page's class table, reading it for
    /// the initial state and writing it on change.
    /// </summary>
    private class CheckReqClassTemplate : ITemplate
    {
        private EUserSetting ParentPage;
        private string strUser;

        public CheckReqClassTemplate(EUserSetting pPage, string strName)
        {
            ParentPage = pPage;
            strUser = strName;
        }

        public void InstantiateIn(Control container)
        {
            // The class id comes from the bound DataRowView. Rows whose id text is empty get no
            // checkbox.
            string reqclass = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_requestclass_id"].ToString();
            if (reqclass != "")
            {
                CheckBox check = new CheckBox();
                check.Checked = IsEnable(reqclass);
                // The ID joins the user name and class id, e.g. user "ann" and class "7" give
                // "ann7". It must come out the same on each rebuild for the posted value to match
                // the control.
                check.ID = strUser + reqclass;
                check.AutoPostBack = true;
                check.Attributes.Add("ReqClass", reqclass);
                check.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(check);
            }
        }

        private bool IsEnable(string strReqClass)
        {

            // A class is checked only if its key is present with the value "true". For example,
            // with {"5":"true"} row 5 is checked and row 7 is not.
            if (ParentPage.htUserClass[strReqClass] != null && ParentPage.htUserClass[strReqClass].ToString() == "true")
                return true;
            else
                return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            string strReqClass = chk.Attributes["ReqClass"].ToString();
            // Ticking stores "true" and unticking removes the key, so every key left in the table
            // means an allowed class. Changes stay in memory and session until Save or Copy.
            if (chk.Checked)
            {
                ParentPage.htUserClass[strReqClass] = "true";
            }
            else
            {
                if (ParentPage.htUserClass[strReqClass] != null)
                {
                    ParentPage.htUserClass.Remove(strReqClass);
                }
            }
        }
    }

    protected void imgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Settings are written first; the redirect ends the request, so nothing after SaveSetting
        // here would run.
        SaveSetting();
        Response.Redirect("UGEUser.aspx");
    }

    /// <summary>
    /// Replaces the given user's class rows with the keys of the current table. An empty name
    /// returns false with nothing written. Otherwise the existing rows are cleared first, so a
    /// class unticked in the table disappears. The result is true whatever the data calls did.
    /// </summary>
    private bool UpdEUserReqClass(string strEUser)
    {
        if (strEUser == "") return false;
        
        UserDA.ClearEuserReqClass(strEUser);

        foreach (string key in htUserClass.Keys)
        {
            // Every value in the table is "true" by construction, so this check passes for each
            // key.
            if (htUserClass[key].ToString() == "true")
            {
                UserDA.AddReqClass2EndUser(strEUser, key);
            }
        }
        return true;
    }

    /// <summary>
    /// Works only from the page state: the class table plus the current checkbox values, each flag
    /// turned into "0" or "1". The class rows are rewritten before the access row, and only the
    /// access update's result is returned.
    /// </summary>
    private bool SaveSetting()
    {
        string strEUser = ViewState["sys_eusername"].ToString();
        if (strEUser == "") return false;

        UpdEUserReqClass(strEUser);
        
        string srequestsiteaccess = "0";
        if (chkSiteReq.Checked)
        {
            srequestsiteaccess = "1";
        }
        string srequesteclientaccess = "0";
        if (chkDeptReq.Checked)
        {
            srequesteclientaccess = "1";
        }
        string srequestcompanyaccess = "0";
        if (chkComReq.Checked)
        {
            srequestcompanyaccess = "1";
        }
        string srequestallaccess = "0";
        if (chkAllReq.Checked)
        {
            srequestallaccess = "1";
        }
        string srestrictaddchange = "0";
        if (chkrestrictAddChg.Checked)
        {
            srestrictaddchange = "1";
        }

        return UserDA.UpdEuserReqAccess(strEUser, srequestsiteaccess, srequesteclientaccess, srequestcompanyaccess, srequestallaccess, srestrictaddchange);
    }

    
    protected void btnCopy_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // At least one of the two copy options must be ticked; otherwise only a message is shown.
        if (!chkReqClass.Checked && !chkReqAccess.Checked)
        {
            // Not select anything
            ShowMsg("Please select settings to copy.");
            return;
        }

        bool operationResult = true;
        // Holds the edited user's name, despite the variable name, and is passed as the reference
        // user to the group updates below.
        string stremail = ViewState["sys_eusername"].ToString();
        if (chkReqClass.Checked)
        {
            // Copy Class Settings
            DataSet myds = UserDA.GetEUserInfo(stremail);
            if (myds == null || myds.Tables.Count <= 0 || myds.Tables[0].Rows.Count <= 0)
            {
                Response.End();
                return;
            }
            DataRow myrow = myds.Tables[0].Rows[0];

            // The user's site, department and company ids pick the target group. The "dept" and
            // "company" choices use different GetEndUsers overloads.
            string strSiteID = myrow["sys_siteid"].ToString();
            string strdept = myrow["sys_eclient_id"].ToString();
            string strcompany = myrow["sys_company_id"].ToString();

            DataSet ds = null;
            if (ddCopyTo.SelectedValue == "all")
            {
                ds = UserDA.GetEndUsers("0");
            }
            else if (ddCopyTo.SelectedValue == "site")
            {
                ds = UserDA.GetSiteEUsers(strSiteID);
            }
            else if (ddCopyTo.SelectedValue == "dept")
            {
                ds = UserDA.GetEndUsers(strdept);
            }
            else if (ddCopyTo.SelectedValue == "company")
            {
                ds = UserDA.GetEndUsers(strcompany,"");
            }

            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {                
                    // Each target user's class rows are replaced with this page's current table,
                    // including unsaved ticks. Once one call returns false, && skips the remaining
                    // calls.
                    operationResult = operationResult && UpdEUserReqClass(row["sys_eusername"].ToString());
                }
            }
        }

        if (chkReqAccess.Checked)
        {
            // Copy Access Settings
            string srequestsiteaccess = "0";
            if (chkSiteReq.Checked)
            {
                srequestsiteaccess = "1";
            }
            string srequesteclientaccess = "0";
            if (chkDeptReq.Checked)
            {
                srequesteclientaccess = "1";
            }
            string srequestcompanyaccess = "0";
            if (chkComReq.Checked)
            {
                srequestcompanyaccess = "1";
            }
            string srequestallaccess = "0";
            if (chkAllReq.Checked)
            {
                srequestallaccess = "1";
            }

            // Each copy target has its own data call, and the "all" choice needs no reference
            // user. The && again skips the call if an earlier step returned false.
            if (ddCopyTo.SelectedValue == "all")
            {
                operationResult = operationResult && UserDA.UpdEuserReqAccessAll(srequestsiteaccess, srequesteclientaccess, srequestcompanyaccess, srequestallaccess);               
            }
            else if(ddCopyTo.SelectedValue == "dept")
            {
                operationResult = operationResult && UserDA.UpdEuserReqAccessDept(stremail, srequestsiteaccess, srequesteclientaccess, srequestcompanyaccess, srequestallaccess);              
            }
            else if(ddCopyTo.SelectedValue == "site")
            {
                operationResult = operationResult && UserDA.UpdEuserReqAccessSite(stremail, srequestsiteaccess, srequesteclientaccess, srequestcompanyaccess, srequestallaccess);
            }
            else if(ddCopyTo.SelectedValue == "company")
            {
                operationResult = operationResult && UserDA.UpdEuserReqAccessCompany(stremail, srequestsiteaccess, srequesteclientaccess, srequestcompanyaccess, srequestallaccess);
            }
        }
        dialogCopyConfirm.WindowState = DialogWindowState.Hidden;
        // A success message appears only when every step returned true; otherwise the confirm
        // dialog simply closes.
        if (operationResult)
        {
            ShowMsg("Copied Successfully.");
        }
    }

    /// <summary>
    /// Shows the text in the message dialog, centered, by switching it from Hidden to Normal.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

}
