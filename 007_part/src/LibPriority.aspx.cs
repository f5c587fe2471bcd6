/*
 * Admin page that lists priorities in a grid, lets an admin move each one up or down, assign it to
 * sites through a dialog of checkboxes, and delete it once nothing depends on it. Page_Load
 * rebinds the grid on every request. When the site dialog is open, it also rebuilds the site list
 * so the dynamically created checkboxes exist again and can raise their change events.
 * ViewState["PriorityId"] holds the priority being acted on and is shared by the site dialog and
 * the delete flow. htSite carries the assigned site ids from InitSiteList to the checkbox
 * template.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;


public partial class Admin_LibPriority : System.Web.UI.Page
{
    /// <summary>
    /// Priority data from the latest UpdateList; dg_InitializeRow compares each row's order with
    /// its row count to find the last row.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Keys are the site ids already assigned to the current priority, each with the value "true";
    /// it is rebuilt on every InitSiteList call.
    /// </summary>
    private Hashtable htSite;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        // Rebinding here on postbacks as well as first loads sets ds before row initialization
        // reads it.
        UpdateList();        
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // A dialog that is not hidden was opened on an earlier request, so ViewState["PriorityId"]
        // is expected to hold the name stored by btnSite_Clicked or btnDelPre_Click.
        if (dialogSelSite.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
        {
            InitSiteList(ViewState["PriorityId"].ToString());
        }
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // One row handler serves all three grids; it checks the grid ID and acts only on the main
        // grid.
        this.dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        this.dgSiteList.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        this.dgSiteListWithoutCom.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);

        dg.ItemCommand += dg_ItemCommand; 
    }

    /// <summary>
    /// Hides the up arrow on the row with order 1 and the down arrow on the row whose order equals
    /// the row count; with 4 priorities, order 4 loses its down arrow. This relies on orders
    /// running from 1 to n.
    /// </summary>
    void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
        WebDataGrid dgItem = sender as WebDataGrid;
        if (dgItem.ID == "dg")
        {
            DataRowView dr = e.Row.DataItem as DataRowView;
            if (Convert.ToInt32(dr["sys_priority_order"]) == 1)
            {
                // Column 3 holds the reorder buttons.
                WebControl btnUp = e.Row.Items[3].FindControl("btnPriorityUp") as ImageButton;
                if (btnUp != null)
                {
                    btnUp.Attributes.Add("style", "visibility:hidden");
                }
            }
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && Convert.ToInt32(dr["sys_priority_order"]) == ds.Tables[0].Rows.Count)
            {
                WebControl btnDown = e.Row.Items[3].FindControl("btnPriorityDown") as ImageButton;
                if (btnDown != null)
                {
                    btnDown.Attributes.Add("style", "visibility:hidden");
                }            
            }
        }
    }

    private void InitMyCtrl()
    {
        // Titles and headers use the application's configured terms instead of fixed words.
        lbTTL.Text = "Manage " + Application["apppriorityterm"];

        dg.Columns[0].Header.Text = Application["apppriorityterm"].ToString();
        dg.Columns[2].Header.Text = Application["appsiteterm"].ToString();

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        dialogSelSite.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelSite.Header.CaptionText = "Select " + Application["appsiteterm"];

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        // Clearing first drops the previous binding; if the data call returns null or no tables,
        // the grid stays empty and ds may be null, which dg_InitializeRow checks for.
        dg.ClearDataSource();
        ds = LibPriorityDA.GetPriorityInfo("");
        if (ds == null || ds.Tables.Count <= 0) return;

        dg.DataSource = ds;
        dg.DataBind();
    }

    protected void btnSite_Clicked(object sender, ImageClickEventArgs e)
    {
        ImageButton btnSender = (ImageButton)sender;
        String strName = btnSender.CommandArgument;

        // The button's CommandArgument is the priority name, kept so later postbacks can rebuild
        // the site list for it.
        ViewState["PriorityId"] = strName;

        // Init
        InitSiteList(strName);

        // Show
        dialogSelSite.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    private void InitSiteList(String strName)
    {
        // Get all current selection
        htSite = new Hashtable();
        // htSite must be filled before DataBind, because the checkbox template reads it while rows
        // are created.
        DataSet ds = UserDA.GetPrioritySites(strName);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                htSite.Add(dr["sys_siteid"].ToString(), "true");
            }
        }

        DataSet dsComSites = UserDA.GetComSites("");

        // if app comapny level is active then generate site list with company levels
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            dgSiteList.ClearDataSource();
            CreateSiteColumns(strName, dgSiteList);
            dgSiteList.Visible = true;
            dgSiteListWithoutCom.Visible = false;

            dgSiteList.DataSource = dsComSites;
            dgSiteList.DataBind();
        }
        else
        {
            dgSiteListWithoutCom.ClearDataSource();
            CreateSiteColumns(strName, dgSiteListWithoutCom);
            dgSiteList.Visible = false;
            dgSiteListWithoutCom.Visible = true;            

            dgSiteListWithoutCom.DataSource = dsComSites;
            dgSiteListWithoutCom.DataBind();
        }
    }

    private void CreateSiteColumns(String strName, WebDataGrid dgSite)
    {
        // The "Members" column is added only if missing. A new template bound to strName is then
        // set on each call, so the checkboxes always belong to the priority being edited.
        TemplateDataField Col5 = (TemplateDataField)dgSite.Columns["Members"];

        if (Col5 == null)
        {
            TemplateDataField uCol5 = new TemplateDataField();
            uCol5.Key = "Members";
            uCol5.Header.Text = "";
            dgSite.Columns.Add(uCol5);
        }
        
        Col5 = (TemplateDataField)dgSite.Columns["Members"];
        Col5.ItemTemplate = (ITemplate)new CheckSiteTemplate(this, strName);
    }

    private void UpdatePage()
    {
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }    

    protected void btnDelPre_Click(object sender, ImageClickEventArgs e)
    {
        ImageButton btnSender = (ImageButton)sender;
        string strPriName = btnSender.CommandArgument;

        ViewState["PriorityId"] = strPriName;

        // Priorities named as the default for requests or for problems cannot be deleted, and
        // these checks run before any dependency count.
        if (strPriName == SysDA.GetSettingValue("appdefaultpriority", Application))
        {
            lbDelMSG.Text = "This is set to be default for " + Application["apprequestterm"] + " and cannot be deleted.";
            dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            return;
        }

        if (strPriName == SysDA.GetSettingValue("appdefaultpriorityproblem", Application))
        {
            lbDelMSG.Text = "This is set to be default for Problem and cannot be deleted.";
            dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            return;
        }

        // All eight counts are fetched, but only the first nonzero one, in this order, is
        // reported. For example, 0 requests and 3 request types gives the message about 3 request
        // types.
        int iCount = LibPriorityDA.GetDepReqCount(strPriName);
        int iTypeCount = LibPriorityDA.GetDepReqTypeCount(strPriName);
        int iTemplateCount = LibPriorityDA.GetDepReqTemplateCount(strPriName);
        int iPriProblemCount = LibPriorityDA.GetDepProblemCount(strPriName);
        int iTaskCount = LibPriorityDA.GetDepTaskCount(strPriName);
        int iPrioritySite = LibPriorityDA.GetPrioritySitesCount(strPriName);
        int iTtaskTemplateCount = LibPriorityDA.GetDepTaskTemplateCount(strPriName);
        int iTypeTaskCount = LibPriorityDA.GetDepReqTypeTaskCount(strPriName);

        if (iCount > 0)
            lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iCount + " " + Application["apprequestterm"] + "s";
        else if (iTypeCount > 0)
            lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iTypeCount + " " + Application["apprequesttypeterm"] + "s";
        else if (iTemplateCount > 0)
            lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iTemplateCount + " " + Application["apprequestterm"] + " Templates";
        else if (iPriProblemCount > 0)
            lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iPriProblemCount + " Problems";
        else if (iTaskCount > 0)
            lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iTaskCount + " " + Application["appactionterm"]+"s";
        else if (iPrioritySite > 0)
            lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iPrioritySite + " " + Application["appsiteterm"] + "s";
        else if (iTtaskTemplateCount > 0)
            lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iTtaskTemplateCount + " " + Application["appactionterm"] + " Templates";
        else if (iTypeTaskCount > 0)
            lbDelMSG.Text = "The " + Application["apppriorityterm"] + " is against " + iTypeTaskCount + " " + Application["apprequestterm"] + " " + Application["appactionterm"] + "s";
        else
        {                                        
            // The confirm dialog opens only when every count is zero. Every other branch falls
            // through to the info dialog below.
            lbConfirm.Text = "Do you wish to delete " + Application["apppriorityterm"] + " '" + strPriName + "'?";
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            return;
        }

        dialogDelInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // PriorityId comes from btnDelPre_Click; without it the click does nothing.
        if (ViewState["PriorityId"] != null)
        {
            // The order reset runs while the priority still exists, before it is removed.
            LibPriorityDA.ResetPriorityOrder(ViewState["PriorityId"].ToString());
            LibPriorityDA.DelPriority(ViewState["PriorityId"].ToString());
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            UpdatePage();
        }
    }

    public string GetURL(object obj)
    {
        // The value is appended as its plain string form, with no URL encoding.
        return "PriorityDetail.aspx?sys_priority_id=" + obj.ToString();
    }

    public void dg_ItemCommand(object sender, HandleCommandEventArgs e)
    {
        if (e.CommandName == "Up" || e.CommandName == "Down")
        {
            string strValue = e.CommandArgument.ToString();
            // CommandArgument is "name_order"; for example "High_2" gives name "High" and order 2.
            // The split is made at the last underscore, so a name may itself contain underscores.
            string strName = strValue.Substring(0, strValue.LastIndexOf('_'));
            int iSortOrder = System.Convert.ToInt32(strValue.Substring(strValue.LastIndexOf('_') + 1));

            // The command name "Up" or "Down" is passed through as the direction. The list is then
            // rebound so the hidden arrows are recomputed.
            LibPriorityDA.UpdatePriorityOrder(strName, iSortOrder, e.CommandName);
            UpdateList();
        }        
    }

    /// <summary>
    /// Builds one auto-posting checkbox per site row. Each tick saves straight to the data layer
    /// instead of waiting for a separate save button.
    /// </summary>
    class CheckSiteTemplate : System.Web.UI.ITemplate
    {
        private Admin_LibPriority ParentPage;
        string strName = null;

        public CheckSiteTemplate(Admin_LibPriority pPage, String strNameName)
        {
            ParentPage = pPage;
            strName = strNameName;
        }
        
        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Rows with an empty site id get no checkbox.
            string strSiteId = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_siteid"].ToString();
            if (strSiteId != "")
            {
                CheckBox btnTemp = new CheckBox();
                btnTemp.Checked = IsEnable(strSiteId);
                // The ID combines priority name and site id, so it is stable across postbacks for
                // the same priority. That lets ASP.NET match the posted state and raise
                // CheckedChanged.
                btnTemp.ID = strName + strSiteId;
                btnTemp.AutoPostBack = true;
                btnTemp.Attributes.Add("SiteId", strSiteId);
                btnTemp.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(btnTemp);
            }
        }

        private bool IsEnable(String strSiteId)
        {
            // A site counts as assigned only when htSite has its id with the value "true"; missing
            // ids give false.
            if (ParentPage.htSite[strSiteId] != null && ParentPage.htSite[strSiteId].ToString() == "true")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox button = (CheckBox)sender;
            string strSiteId = button.Attributes["SiteId"].ToString();

            // Checking adds the site to the priority and unchecking removes it, using the site id
            // stored in the SiteId attribute when the box was created.
            if (button.Checked)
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
