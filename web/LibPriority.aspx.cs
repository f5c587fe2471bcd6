/*
 * Lists priorities in the grid dg with up and down reorder buttons, checks whether a priority can
 * be deleted, and edits which sites each priority applies to through a checkbox dialog. Every
 * request rebinds dg through UpdateList, which also fills the ds field that dg_InitializeRow reads
 * to hide the arrow buttons on the first and last rows. The selected priority id is carried
 * between postbacks in ViewState["PriorityId"]: btnSite_Clicked and btnDelPre_Click set it, and
 * Page_Load and btnDel_Click read it. While the site dialog is open, Page_Load rebuilds its grid
 * on each postback so the checkboxes made by CheckSiteTemplate exist again and can raise their
 * CheckedChanged events, which add or remove the site at once.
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
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

public partial class Admin_LibPriority : System.Web.UI.Page
{
    /// <summary>
    /// Priority rows bound to dg. UpdateList assigns it before DataBind, so its row count is known
    /// while dg_InitializeRow runs for each row.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Ids of the sites the priority in the open dialog already has, each mapped to "true".
    /// InitSiteList fills it before its grid binds, and CheckSiteTemplate.IsEnable reads it.
    /// </summary>
    private Hashtable htSite;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        // Bound on every request, not only the first, so dg's rows and their command buttons are
        // rebuilt from current data on each postback.
        UpdateList();
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // The dialog state persists across postbacks, so while it is open the site grid and its
        // dynamic checkboxes are built again here; without this their CheckedChanged events would
        // not be raised. Only btnSite_Clicked makes the dialog visible, and it stores
        // ViewState["PriorityId"] first.
        if (dialogSelSite.WindowState != DialogWindowState.Hidden)
        {
            InitSiteList(ViewState["PriorityId"].ToString());
        }
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // All three grids share one row handler, which acts only on the grid whose ID is "dg".
        this.dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        this.dgSiteList.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        this.dgSiteListWithoutCom.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        this.dg.ItemCommand += new Infragistics.Web.UI.GridControls.ItemCommandEventHandler(dg_ItemCommand);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
        WebDataGrid myGrid = sender as WebDataGrid;
        string ss = myGrid.ID;
        if (ss == "dg")
        {
            DataRowView myRowView = e.Row.DataItem as DataRowView;
            // sys_priority_order starts at 1 for the top row, which cannot move up, so its up
            // arrow is hidden. The button is found in the template cell of column 3.
            if (Convert.ToInt32(myRowView["sys_priority_order"]) == 1)
            {
                ImageButton img = (e.Row.Items[3] as ControlDataItem).FindControl("btnPriorityUp") as ImageButton;
                if (img != null)
                {
                    img.Attributes.Add("style", "visibility:hidden");
                }
            }
            // The last row's order equals the row count: with 5 priorities, the row with order 5
            // has its down arrow hidden. The checks on ds skip this when nothing was loaded.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && Convert.ToInt32(myRowView["sys_priority_order"]) == ds.Tables[0].Rows.Count)
            {
                ImageButton img = (e.Row.Items[3] as ControlDataItem).FindControl("btnPriorityDown") as ImageButton;
                if (img != null)
                {
                    img.Attributes.Add("style", "visibility:hidden");
                }
            }
        }
    }

    private void InitMyCtrl()
    {
        // Title and header texts use the configurable terms held in Application, so the page
        // follows the site's own naming.
        lbTTL.Text = "Manage " + Application["apppriorityterm"];
        dg.Columns[0].Header.Text = Application["apppriorityterm"].ToString();
        dg.Columns[2].Header.Text = Application["appsiteterm"].ToString();
        // All three dialogs start hidden on first load; later requests keep whatever state the
        // handlers set.
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelSite.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelSite.Header.CaptionText = "Select " + Application["appsiteterm"];
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = LibPriorityDA.GetPriorityInfo("");
        if (ds != null && ds.Tables.Count > 0)
        {
            dg.DataSource = ds;
            dg.DataBind();
        }
    }

    /// <summary>
    /// Show the site selection for the priority
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSite_Clicked(object sender, ImageClickEventArgs e)
    {
        // CommandArgument carries the priority id. Keeping it in ViewState lets Page_Load rebuild
        // this same site list on later postbacks while the dialog stays open.
        ImageButton edit = (ImageButton)sender;
        string strName = edit.CommandArgument;
        this.ViewState["PriorityId"] = strName;
        InitSiteList(strName);
        dialogSelSite.WindowState = DialogWindowState.Normal;
    }

    private void InitSiteList(string strName)
    {
        // A new map on each call, so sites from a priority shown earlier are not carried over.
        htSite = new Hashtable();
        DataSet dsSite = UserDA.GetPrioritySites(strName);
        if (dsSite != null && dsSite.Tables.Count > 0)
        {
            foreach (DataRow dr in dsSite.Tables[0].Rows)
            {
                htSite.Add(dr["sys_siteid"].ToString(), "true");
            }
        }
        // All sites are listed, and each row's checkbox shows whether htSite holds that site. The
        // appcompanylevel setting only picks which of the two grids shows them and hides the
        // other; both get the same data and the same checkbox column.
        DataSet ds = UserDA.GetComSites("");
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            dgSiteList.ClearDataSource();
            CreateSiteColumns(strName, dgSiteList);
            dgSiteList.Visible = true;
            dgSiteListWithoutCom.Visible = false;
            dgSiteList.DataSource = ds;
            dgSiteList.DataBind();
        }
        else
        {
            dgSiteListWithoutCom.ClearDataSource();
            CreateSiteColumns(strName, dgSiteListWithoutCom);
            dgSiteList.Visible = false;
            dgSiteListWithoutCom.Visible = true;
            dgSiteListWithoutCom.DataSource = ds;
            dgSiteListWithoutCom.DataBind();
        }
    }

    private void CreateSiteColumns(string strName, WebDataGrid dgSite)
    {
        // The Members column is added once and reused on later calls. Its template is replaced
        // every time, so the checkboxes act for the priority in strName.
        TemplateDataField myField = (TemplateDataField)dgSite.Columns["Members"];
        if (myField == null)
        {
            TemplateDataField myField1 = new TemplateDataField();
            myField1.Key = "Members";
            myField1.Header.Text = "";
            dgSite.Columns.Add(myField1);
        }
        myField = (TemplateDataField)dgSite.Columns["Members"];
        myField.ItemTemplate = new CheckSiteTemplate(this, strName);
    }

    /// <summary>
    /// Update the page
    /// </summary>
    private void UpdatePage()
    {
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// Check whether the priority can be deleted and ask for confirmation
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnDelPre_Click(object sender, ImageClickEventArgs e)
    {
        // The id is stored before any check so that btnDel_Click can read it once the user
        // confirms.
        ImageButton edit = (ImageButton)sender;
        string strName = edit.CommandArgument;
        this.ViewState["PriorityId"] = strName;
        // A priority set as the default for requests or for problems is refused before any
        // dependency query runs.
        if (strName == SysDA.GetSettingValue("appdefaultpriority", Application))
        {
            lbDelMSG.Text = "This is set to be default for " + Application["apprequestterm"] + " and cannot be deleted.";
            dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }
        else if (strName == SysDA.GetSettingValue("appdefaultpriorityproblem", Application))
        {
            lbDelMSG.Text = "This is set to be default for Problem and cannot be deleted.";
            dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }
        else
        {
            // All eight counts are queried up front, but only the first non-zero one, in the order
            // below, is reported. For example, with 0 requests and 3 request types the message
            // names the 3 request types and the later counts are not shown.
            int iReqCount = LibPriorityDA.GetDepReqCount(strName);
            int iReqTypeCount = LibPriorityDA.GetDepReqTypeCount(strName);
            int iReqTemplateCount = LibPriorityDA.GetDepReqTemplateCount(strName);
            int iProblemCount = LibPriorityDA.GetDepProblemCount(strName);
            int iTaskCount = LibPriorityDA.GetDepTaskCount(strName);
            int iSiteCount = LibPriorityDA.GetPrioritySitesCount(strName);
            int iTempTaskCount = LibPriorityDA.GetDepTaskTemplateCount(strName);
            int iReqTypeTaskCount = LibPriorityDA.GetDepReqTypeTaskCount(strName);

            if (iReqCount > 0)
            {
                lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iReqCount.ToString() + " " + Application["apprequestterm"] + "s";
                dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }
            else if (iReqTypeCount > 0)
            {
                lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iReqTypeCount.ToString() + " " + Application["apprequesttypeterm"] + "s";
                dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }
            else if (iReqTemplateCount > 0)
            {
                lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iReqTemplateCount.ToString() + " " + Application["apprequestterm"] + " Templates";
                dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }
            else if (iProblemCount > 0)
            {
                lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iProblemCount.ToString() + " Problems";
                dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }
            else if (iTaskCount > 0)
            {
                lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iTaskCount.ToString() + " " + Application["appactionterm"] + "s";
                dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }
            else if (iSiteCount > 0)
            {
                lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iSiteCount.ToString() + " " + Application["appsiteterm"] + "s";
                dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }
            else if (iTempTaskCount > 0)
            {
                lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iTempTaskCount.ToString() + " " + Application["appactionterm"] + " Templates";
                dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }
            else if(iReqTypeTaskCount > 0)
            {
                lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iReqTypeTaskCount.ToString() + " " + Application["apprequestterm"] + " " + Application["appactionterm"] + "s";
                dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }
            else
            {
                // The confirm dialog is shown only when every count is zero; btnDel_Click then
                // reads the id stored above.
                lbConfirm.Text = "Do you wish to delete " + Application["apppriorityterm"] + " '" + strName + "'?";
                dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }
        }
    }

    /// <summary>
    /// Delete the priority
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // Does nothing when no id is stored in this page's view state.
        if (this.ViewState["PriorityId"] != null)
        {
            // ResetPriorityOrder runs while the priority still exists, then DelPriority removes
            // it; UpdatePage rebinds dg so the arrows match the remaining rows.
            LibPriorityDA.ResetPriorityOrder(this.ViewState["PriorityId"].ToString());
            LibPriorityDA.DelPriority(this.ViewState["PriorityId"].ToString());
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            UpdatePage();
        }
    }

    public string GetURL(object obj)
    {
        // Appends the id as given; for example, the id High gives
        // PriorityDetail.aspx?sys_priority_id=High.
        return "PriorityDetail.aspx?sys_priority_id=" + obj.ToString();
    }

    public void dg_ItemCommand(object sender, HandleCommandEventArgs e)
    {
        // Any other command name is ignored.
        if (e.CommandName == "Up" || e.CommandName == "Down")
        {
            string strPriorityid = e.CommandArgument.ToString();
            // CommandArgument is expected as "<id>_<order>", for example "High_2" gives id "High"
            // and order 2. The split is made at the last '_', so the id may itself contain '_'.
            string strOrigPriorityid = strPriorityid.Substring(0, strPriorityid.LastIndexOf('_'));
            int iOrigOrder = Convert.ToInt32(strPriorityid.Substring(strPriorityid.LastIndexOf('_') + 1));
            LibPriorityDA.UpdatePriorityOrder(strOrigPriorityid, iOrigOrder, e.CommandName);
            // Bound again because Page_Load bound the grid before this event ran, while it still
            // had the old order.
            UpdateList();
        }
    }

    /// <summary>
    /// Item template for the Members column: one auto-postback checkbox per site row, checked when
    /// the parent page's htSite holds the site, which adds or removes the site for priority strName
    /// as soon as it changes.
    /// </summary>
    private class CheckSiteTemplate : ITemplate
    {
        private Admin_LibPriority ParentPage;
        private string strName;
        public CheckSiteTemplate(Admin_LibPriority pPage, string strNameName)
        {
            ParentPage = pPage;
            strName = strNameName;
        }

        public void InstantiateIn(Control container)
        {
            // Rows with an empty sys_siteid get no checkbox.
            string strSiteId = ((DataRowView)((TemplateContainer)container).DataItem)["sys_siteid"].ToString();
            if (strSiteId != "")
            {
                CheckBox cb = new CheckBox();
                cb.Checked = IsEnable(strSiteId);
                // The ID joins the priority id and the site id, so High and 7 give High7, and each
                // row's checkbox gets its own ID within the same priority.
                cb.ID = strName + strSiteId;
                cb.AutoPostBack = true;
                // The site id is kept as an attribute so the change handler can read it back from
                // the sender.
                cb.Attributes.Add("SiteId", strSiteId);
                cb.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(cb);
            }
        }

        private bool IsEnable(string strSiteId)
        {
            // Anything other than the string "true" in htSite, including a missing key, counts as
            // not enabled.
            if (ParentPage.htSite[strSiteId] != null && ParentPage.htSite[strSiteId].ToString() == "true")
                return true;
            else
                return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            string strSiteId = cb.Attributes["SiteId"].ToString();
            // The change is written straight away through UserDA; no separate save step follows.
            if (cb.Checked)
            {
                UserDA.AddSite2Priority(strName, strSiteId);
            }
            else
            {
                UserDA.RmvSiteFrmPriority(strName, strSiteId);
            }
        }
    }
}
