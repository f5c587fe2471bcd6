/*
 * An admin page that edits one end user's request visibility: the request classes they belong to
 * and five access flags. On first load, InitCtrl reads the user name from the query string into
 * ViewState, fills the flag check boxes and builds a hashtable of the user's class ids, which it
 * keeps in Session. Postbacks take that hashtable back from Session. Every load rebuilds the class
 * grid, whose check boxes edit the hashtable through their CheckedChanged handlers. Saving writes
 * the hashtable and flags to the database, and copying applies the same classes or flags to a
 * chosen group of end users.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;

public class EUserSetting : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected WebDataGrid dgReqClass;
    protected Label lbPrompt;
    protected CheckBox chkSiteReq;
    protected CheckBox chkDeptReq;
    protected CheckBox chkComReq;
    protected CheckBox chkAllReq;
    protected CheckBox chkrestrictAddChg;
    protected Label Label2;
    protected CheckBox chkReqClass;
    protected CheckBox chkReqAccess;
    protected Label Label1;
    protected WebDropDown ddCopyTo;
    protected System.Web.UI.WebControls.ImageButton btnCopyPre;
    protected Infragistics.Web.UI.LayoutControls.WebTab wtSetting;
    protected HyperLink hlBack;
    protected System.Web.UI.WebControls.ImageButton imgSave;
    protected Label lbCopyMSG;
    protected System.Web.UI.WebControls.ImageButton btnCopy;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogCopyConfirm;
    protected Label lbMsg;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
    /// <summary>
    /// Keys are request class ids as strings with the value "true". Unchecked classes are removed,
    /// so a missing key means the user is not in that class. This is the object held in Session, so
    /// edits made through it during a request carry over to later postbacks.
    /// </summary>
    private Hashtable htUserClass;
    /// <summary>
    /// The order matters. htUserClass must be restored before UpdReqClassList, because the grid
    /// template reads it when it creates each check box. The grid is rebuilt on every load so that
    /// its dynamically created check boxes exist again before postback events such as
    /// CheckedChanged are raised.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitCtrl();
        }
        else
        {
            // This relies on the entry that InitCtrl stored on first load, keyed by the user name
            // that was kept in ViewState.
            htUserClass = (Hashtable)Session["EUserReqClass" + ViewState["sys_eusername"].ToString()];
        }
        UpdReqClassList(ViewState["sys_eusername"].ToString());
    }
    /// <summary>
    /// Runs only on the first request. It reads the user's row and class memberships and sets the
    /// labels from the Application term settings.
    /// </summary>
    private void InitCtrl()
    {
        lbTTL.Text = Application["appenduserterm"] + " Settings";
        wtSetting.Tabs[0].Text = Application["apprequestterm"] + " Class";
        ViewState["sys_eusername"] = LayUtil.GetQueryString(Request, "sys_eusername");
        DataSet ds = UserDA.GetEUserInfo(ViewState["sys_eusername"].ToString());
        // With no user row there is nothing to show, so Response.End stops the request here.
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)//Data Exception
        {
            Response.End();
            return;
        }
        DataRow dr = ds.Tables[0].Rows[0];
        // A flag is checked only when its column text is exactly "1". Any other value, including
        // empty, leaves the box unchecked.
        if (dr["sys_requestsiteaccess"].ToString() == "1")
        {
            chkSiteReq.Checked = true;
        }
        else
        {
            chkSiteReq.Checked = false;
        }
        if (dr["sys_requesteclientaccess"].ToString() == "1")
        {
            chkDeptReq.Checked = true;
        }
        else
        {
            chkDeptReq.Checked = false;
        }
        if (dr["sys_requestcompanyaccess"].ToString() == "1")
        {
            chkComReq.Checked = true;
        }
        else
        {
            chkComReq.Checked = false;
        }
        if (dr["sys_requestallaccess"].ToString() == "1")
        {
            chkAllReq.Checked = true;
        }
        else
        {
            chkAllReq.Checked = false;
        }
        if (dr["sys_restrictaddchange"].ToString() == "1")
        {
            chkrestrictAddChg.Checked = true;
        }
        else
        {
            chkrestrictAddChg.Checked = false;
        }
        htUserClass = new Hashtable();
        DataSet dsClass = UserDA.GetEndUserReqClass(ViewState["sys_eusername"].ToString());
        if (dsClass != null && dsClass.Tables.Count > 0)
        {
            foreach (DataRow dnew in dsClass.Tables[0].Rows)
            {
                // Hashtable.Add throws an ArgumentException if the same class id appears twice in
                // the result.
                htUserClass.Add(dnew["sys_requestclass_id"].ToString(), "true");
            }
        }

        chkReqClass.Text = Application["apprequestterm"] + " Class";
        chkReqAccess.Text = Application["apprequestterm"] + " Access";
        dgReqClass.Columns[0].Header.Text = Application["apprequestterm"] + " Class";

        // The item values "site", "dept", "company" and "all" are the strings btnCopy_Click
        // compares SelectedValue against.
        DropDownItem pItem = new DropDownItem("All " + Application["appenduserterm"] + "s at the same " + Application["appsiteterm"], "site");
        ddCopyTo.Items.Add(pItem);
        pItem = new DropDownItem("All " + Application["appenduserterm"] + "s in the same " + Application["appeclientterm"], "dept");
        ddCopyTo.Items.Add(pItem);
        // The company option is offered only when the appcompanylevel setting is the text "true".
        if (SysDA.GetSettingValue("appcompanylevel", Application)  == "true")
        {
            pItem = new DropDownItem("All " + Application["appenduserterm"] + "s in the same " + Application["appcompanyterm"], "company");
            ddCopyTo.Items.Add(pItem);
        }
        pItem = new DropDownItem("All " + Application["appenduserterm"] + "s", "all");
        ddCopyTo.Items.Add(pItem);
        ddCopyTo.SelectedItemIndex = 0;

        lbPrompt.Text = "By default, " + Application["appenduserterm"] + "s can only view their own " + Application["apprequestterm"] + "s";
        chkSiteReq.Text = "Allow " + Application["appenduserterm"] + " to view all " + Application["apprequestterm"] + "s at their " + Application["appsiteterm"];
        chkDeptReq.Text = "Allow " + Application["appenduserterm"] + " to view all " + Application["apprequestterm"] + "s at their " + Application["appeclientterm"];
        chkComReq.Text = "Allow " + Application["appenduserterm"] + " to view all " + Application["apprequestterm"] + "s at their " + Application["appcompanyterm"];
        chkAllReq.Text = "Allow " + Application["appenduserterm"] + " to view all " + Application["apprequestterm"] + "s";
        chkrestrictAddChg.Text = "Allow " + Application["appenduserterm"] + " to restrict add Change";
        // Both dialogs start hidden. ShowMsg later makes dialogMsg visible.
        dialogCopyConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        hlBack.NavigateUrl = "UGEUser.aspx";

        // The session entry is keyed by "EUserReqClass" plus the user name, so the grid and the
        // save read the set stored for this user.
        Session["EUserReqClass" + ViewState["sys_eusername"].ToString()] = htUserClass;
        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// Columns are prepared before DataBind so that the template applies to every row bound from
    /// the full request class list.
    /// </summary>
    private void UpdReqClassList(string strName)
    {
        DataSet ds = LibReqClassBR.GetReqClassList();
        CreateClassColumns(strName);
        dgReqClass.DataSource = ds;
        dgReqClass.DataBind();

    }
    /// <summary>
    /// The Members column is added only when it is not already present. Its template is replaced on
    /// each call with one bound to the current user name.
    /// </summary>
    private void CreateClassColumns(string strName)
    {
        TemplateDataField cTemp = (TemplateDataField)dgReqClass.Columns["Members"];
        if (cTemp == null)
        {
            TemplateDataField dc = new TemplateDataField();
            dc.Key = "Members";
            dc.Header.Text = "";
            dgReqClass.Columns.Add(dc);
        }
        cTemp = (TemplateDataField)dgReqClass.Columns["Members"];
        cTemp.ItemTemplate = new CheckReqClassTemplate(this, strName);
        cTemp.Width = new Unit("40%");
    }
    /// <summary>
    /// Builds one check box per grid row. Each box is checked from the shared hashtable and, when
    /// clicked, writes its state back to that hashtable.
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
            // The class id comes from the row's data item, so this works only while the grid is
            // being data bound.
            string reqclass_id = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_requestclass_id"].ToString();
            // Rows with an empty class id get no check box.
            if (reqclass_id != "")
            {
                CheckBox chk = new CheckBox();
                chk.Checked = IsEnable(reqclass_id);
                // The ID joins the user name and the class id. For example, user "abc" and class
                // "7" give "abc7", which keeps the IDs distinct between rows.
                chk.ID = strUser + reqclass_id;
                // AutoPostBack sends each click to the server at once, so the hashtable is updated
                // before Save or Copy is pressed.
                chk.AutoPostBack = true;
                // The ReqClass attribute carries the class id to CheckBtn_CheckedChanged, which
                // has only the sender to work from.
                chk.Attributes.Add("ReqClass", reqclass_id);
                chk.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(chk);
            }
        }
        /// <summary>
        /// Returns true only when the key is present and its value is "true".
        /// </summary>
        private bool IsEnable(string strReqClass)
        {
            if (ParentPage.htUserClass[strReqClass] != null && ParentPage.htUserClass[strReqClass].ToString() == "true")
                return true;
            return false;
        }

        /// <summary>
        /// Nothing reaches the database here. Checking sets the key to "true" and unchecking
        /// removes it, and the result is written only by SaveSetting or the copy.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkItem = (CheckBox)sender;
            string strReqClass = chkItem.Attributes["ReqClass"].ToString();
            if (chkItem.Checked)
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
    /// <summary>
    /// Redirects back to the user list whether or not SaveSetting reports success.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();
        Response.Redirect("UGEUser.aspx");
    }

    /// <summary>
    /// Deletes every class link of strEUser, then adds one link for each key in the page's
    /// hashtable. Used for both the page's user and each copy target, so a target's classes are
    /// replaced by the set shown on this page. An empty name returns false before any database
    /// call; otherwise it returns true.
    /// </summary>
    private bool UpdEUserReqClass(string strEUser)
    {
        if (strEUser == "")
            return false;
        UserDA.ClearEuserReqClass(strEUser);
        foreach (string user in htUserClass.Keys)
        {
            if (htUserClass[user].ToString() == "true")
            {
                UserDA.AddReqClass2EndUser(strEUser, user);
            }
        }
        return true;
    }


    /// <summary>
    /// Classes are written first, then the flags as "1" or "0". The return value is that of the
    /// flag update alone.
    /// </summary>
    private bool SaveSetting()
    {
        string strEUser = ViewState["sys_eusername"].ToString();
        if (strEUser == "")
            return false;
        UpdEUserReqClass(strEUser);


        //Save Access Setting
        string strSite = "0";
        if (chkSiteReq.Checked)
        {
            strSite = "1";
        }
        string strEClient = "0";
        if (chkDeptReq.Checked)
        {
            strEClient = "1";
        }
        string strCompany = "0";
        if (chkComReq.Checked)
        {
            strCompany = "1";
        }
        string strAll = "0";
        if (chkAllReq.Checked)
        {
            strAll = "1";
        }

        string strRestrictAddChange = "0";
        if (chkrestrictAddChg.Checked)
        {
            strRestrictAddChange = "1";
        }

        return UserDA.UpdEuserReqAccess(strEUser, strSite, strEClient, strCompany, strAll, strRestrictAddChange);


    }

    /// <summary>
    /// At least one of the two copy options must be checked. blnRet is combined with &amp;&amp;, so
    /// once it is false later calls are skipped. For example, if the first target row has an empty
    /// user name, UpdEUserReqClass returns false and no further users are updated.
    /// </summary>
    protected void btnCopy_Click(object sender, ImageClickEventArgs e)
    {
        if (!chkReqClass.Checked && !chkReqAccess.Checked)
        {
            ShowMsg("Please select settings to copy.");
            return;
        }
        bool blnRet = true;
        string strSourceUser = ViewState["sys_eusername"].ToString();

        if (chkReqClass.Checked)
        {
            // The source user's site, eclient and company ids choose which group receives the
            // classes.
            DataSet dsUser = UserDA.GetEUserInfo(strSourceUser);
            if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0)//Data Exception
            {
                Response.End();
                return;
            }
            DataRow dr = dsUser.Tables[0].Rows[0];
            string strSite = dr["sys_siteid"].ToString();
            string strEClient = dr["sys_eclient_id"].ToString();
            string strCompany = dr["sys_company_id"].ToString();

            DataSet ds = null;
            if (ddCopyTo.SelectedValue == "all")
            {
                ds = UserDA.GetEndUsers("0");
            }
            else if (ddCopyTo.SelectedValue == "site")
            {
                ds = UserDA.GetSiteEUsers(strSite);
            }
            else if (ddCopyTo.SelectedValue == "dept")
            {
                ds = UserDA.GetEndUsers(strEClient);
            }
            else if (ddCopyTo.SelectedValue == "company")
            {
                ds = UserDA.GetEndUsers(strCompany,"");
            }
            // An unmatched SelectedValue leaves ds null, so no users are updated.
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr1 in ds.Tables[0].Rows)
                {
                    blnRet = blnRet && UpdEUserReqClass(dr1["sys_eusername"].ToString());
                }
            }
        }


        if (chkReqAccess.Checked)
        {
            // Access flags are taken from the check boxes on screen, not from saved values. Only
            // the four view flags are copied; these calls take no restrict-add-change value.
            string strSite = "0";
            if (chkSiteReq.Checked)
            {
                strSite = "1";
            }
            string strEClient = "0";
            if (chkDeptReq.Checked)
            {
                strEClient = "1";
            }
            string strCompany = "0";
            if (chkComReq.Checked)
            {
                strCompany = "1";
            }
            string strAll = "0";
            if (chkAllReq.Checked)
            {
                strAll = "1";
            }

            if (ddCopyTo.SelectedValue == "all")
            {
                blnRet = blnRet && UserDA.UpdEuserReqAccessAll(strSite, strEClient, strCompany, strAll);
            }
            else if (ddCopyTo.SelectedValue == "dept")
            {
                blnRet = blnRet && UserDA.UpdEuserReqAccessDept(strSourceUser, strSite, strEClient, strCompany, strAll);
            }
            else if (ddCopyTo.SelectedValue == "site")
            {
                blnRet = blnRet && UserDA.UpdEuserReqAccessSite(strSourceUser, strSite, strEClient, strCompany, strAll);
            }
            else if (ddCopyTo.SelectedValue == "company")
            {
                blnRet = blnRet && UserDA.UpdEuserReqAccessCompany(strSourceUser, strSite, strEClient, strCompany, strAll);
            }
        }

        // A message appears only when every attempted update reported success.
        dialogCopyConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        if (blnRet)
            ShowMsg("Copied Successfully.");
    }
    /// <summary>
    /// Puts the text into lbMsg and shows dialogMsg centered, without following the page as it
    /// scrolls.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;

    }
}
