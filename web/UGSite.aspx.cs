/*
 * Drives an admin page that lists sites in one of two grids, chosen by whether the
 * "appcompanylevel" setting is "true", and opens dialogs to delete a site or to edit its weekly
 * hours, its notification settings and its closed periods. Page_Load checks the admin login, sets
 * up controls on the first request and re-binds the list on every request; the button handlers
 * then change data through UserDA and bind again. Paging state is split. The CustomPager pger
 * fixes the row window fetched from the data layer. The Session keys ESiteListPage and
 * ESiteListPageSize are written by the nested pager template and read back by UpdateList. The text
 * boxes textNameH, textSiteIdH and textCPSusIdH carry the chosen site or period id from each "Pre"
 * handler to the matching save handler on a later postback.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.ListControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;
using ListItem = System.Web.UI.WebControls.ListItem;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.NavigationControls;
using System.Xml;

public partial class Admin_UGSite : System.Web.UI.Page
{
    string strcompanyID = "";
    string strsite = "";
    /// <summary>
    /// DataSet last fetched by UpdateList and bound to whichever list grid is visible.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// The list is re-bound on every request, postbacks included, so the grids are filled before
    /// any click handler runs; handlers that change data call UpdateList again to show the result.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        Session["EsiteMaxRow"] = "EsiteMaxRow";
        if (!IsPostBack)
        {
            // Clears the site filter on a first visit, so a filter typed earlier in the session
            // does not carry into a fresh load of the page.
            Session["siteid"] = "";
            InitMyCtrl();
        }

        UpdateList();
        // dialogCP keeps its window state across postbacks, so while the closed-period dialog is
        // open its grid is re-bound for the site in textSiteIdH on each request.
        if (dialogCP.WindowState != DialogWindowState.Hidden)
        {
            UpdateSusList();
        }
    }

    /// <summary>
    /// Runs only when IsPostBack is false; the dropdown items and label texts set here are not
    /// added again on postbacks.
    /// </summary>
    private void InitMyCtrl()
    {
        dialogCP.WindowState = DialogWindowState.Hidden;
        dialogCPInfo.WindowState = DialogWindowState.Hidden;
        dialogHours.WindowState = DialogWindowState.Hidden;
        dialogSetting.WindowState = DialogWindowState.Hidden;
        dialogSetting.Header.CaptionText = Application["appsiteterm"] + " Setting";
        lbTTL.Text = "Manage " + Application["appsiteterm"];
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        dgWithCom.Columns[0].Header.Text = Application["appcompanyterm"].ToString();

        lbMailOver.Text = "Mail " + Application["appuserterm"] + " Group When Over " + Application["apprequestterm"] + "s Assigned";
        lbMailGrp.Text = "Mail " + Application["appuserterm"] + " Group";
        lbMailGrpEvery.Text = "Mail " + Application["appuserterm"] + " Group Every";

        // Value "0" stands for no group; btnEditSettingPre_Clicked selects it when the site has no
        // notify group stored.
        DropDownItem dd = new DropDownItem("(None)", "0");
        ddMailUserGrp.Items.Add(dd);
        DataSet dsgroup = UserDA.GetAnaGroup();
        if (dsgroup != null && dsgroup.Tables.Count > 0)
        {
            foreach (DataRow dr in dsgroup.Tables[0].Rows)
            {
                dd = new DropDownItem(dr["sys_analgroup"].ToString(), dr["sys_analgroup"].ToString());
                ddMailUserGrp.Items.Add(dd);
            }
        }
        ddMailUserGrp.SelectedValue = "0";
        dd = new DropDownItem("(None)", "0");
        ddMailUserGrpIntvl.Items.Add(dd);
        // Adds 31 interval choices, "1 Days" to "31 Days" with values "1" to "31", after the
        // "(None)" entry valued "0".
        for (int i = 1; i < 32; i++)
        {
            dd = new DropDownItem(i.ToString() + " Days", i.ToString());
            ddMailUserGrpIntvl.Items.Add(dd);
        }
        ddMailUserGrpIntvl.SelectedValue = "0";
        textMailOverReq.Text = "0";

        // Company mode needs the setting string to equal "true" exactly; any other value,
        // including "True", hides the company selector.
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            lbCompany.Text = "Select " + Application["appcompanyterm"];
            DataSet dsCompanies = UserDA.GetCompanies();
            // The "All" entry uses value "0", the same company value UpdateList passes when
            // nothing specific is chosen.
            dd = new DropDownItem("All","0");
            ddCom.Items.Add(dd);
            foreach (DataRow dr in dsCompanies.Tables[0].Rows)
            {
                dd = new DropDownItem(dr["sys_company_id"].ToString(), dr["sys_company_id"].ToString());
                ddCom.Items.Add(dd);
            }
            ddCom.SelectedValue = "0";
            Session["SiteInfoBack"] = "UGSite.aspx?com=0";
        }
        else
        {
            lbCompany.Visible = false;
            ddCom.Visible = false;
        }
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Turns the pager's 1-based CurrentIndex and its PageSize into a row window. The return value
    /// is the number of rows before the page, and maxRowNumber is one past the page's last row.
    /// Example: CurrentIndex 3 and PageSize 17 give 34 and 52, which UpdateList shows as rows 35 to
    /// 51. The lower bound is computed before CurrentIndex is clamped, so an index of 0 gives 0,
    /// raises CurrentIndex on pger to 1 and yields maxRowNumber PageSize + 1.
    /// </summary>
    private int GetPageSize(CustomPager pger, out int maxRowNumber)
    {
        int minRowNumber = (pger.CurrentIndex - 1) * pger.PageSize;
        minRowNumber = minRowNumber > 0 ? minRowNumber : 0;//minRowNumber should be greater than 0

        pger.CurrentIndex = pger.CurrentIndex > 0 ? pger.CurrentIndex : 1;//currentIndex should be greater than 0
        maxRowNumber = pger.CurrentIndex * pger.PageSize + 1;
        return minRowNumber;

    }

    /// <summary>
    /// Handles page commands from the CustomPager. The 1-based page number in CommandArgument is
    /// stored on pger, its 0-based form goes to Session["ESiteListPage"] for the grid, and the list
    /// is fetched again. Example: argument "3" sets CurrentIndex to 3 and the session value to 2.
    /// </summary>
    public void OnPageChange(object sender, CommandEventArgs e)
    {

        CustomPager pager = sender as CustomPager;
        // The cast only guards the call; the field pger, not the cast result, is what gets
        // updated.
        if (pager != null)
        {
            pger.CurrentIndex = Convert.ToInt32(e.CommandArgument);
            Session["ESiteListPage"] = pger.CurrentIndex - 1;
            UpdateList();
        }
    }

    /// <summary>
    /// Changes the number of rows fetched per page, stores it as the "esitemaxrows" setting and
    /// fetches the list again; the grid's own size in Session["ESiteListPageSize"] is left as it
    /// is.
    /// </summary>
    public void OnPageSizeChage(int pageSize, string controlAttribute)
    {
        pger.PageSize = pageSize;
        SysDA.SaveSettingValue("esitemaxrows", pageSize.ToString(), Application);
        UpdateList();
    }
    /// <summary>
    /// Fetches one window of sites and binds it to the grid for the current mode, hiding the other
    /// grid. The window comes from pger through GetPageSize. The grid's own paging then uses the
    /// size and index saved in Session by the pager template, falling back to 17 rows and page 0.
    /// Both branches set pger's item count and the displayed row range before binding.
    /// </summary>
    private void UpdateList()
    {
        int maxRowNumber;
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            dgWithoutCom.Visible = false;
            dgWithCom.Visible = true;
            dgWithCom.ClearDataSource();
            int minRowNumber = GetPageSize(pger, out maxRowNumber);
            int cur = pger.CurrentIndex;
            // Pulls CurrentIndex back to the last page when it has run past it, and leaves it as
            // it is when the pager reports no pages; this request's row window was already taken
            // from the earlier value by GetPageSize above.
            if (pger.CurrentIndex > pger.NumbersofPages) pger.CurrentIndex = pger.NumbersofPages > 0 ? pger.NumbersofPages : cur;
            int counter = 0;
            strsite = Session["siteid"].ToString();

            // With "All" chosen and no site filter, company "0" is passed; otherwise the selected
            // company and the filter go to the query.
            if (ddCom.SelectedValue == "0" && strsite == "")
            {
                ds = UserDA.GetComSitesList(out counter, "0", strsite, minRowNumber, maxRowNumber);
                pger.ItemCount = (double)counter;
            }
            else
            {
                ds = UserDA.GetComSitesList(out counter, ddCom.SelectedValue, strsite, minRowNumber, maxRowNumber);
                pger.ItemCount = (double)counter;
            }
            pger.MinRowNumber = minRowNumber + 1;
            // The last shown row is the smaller of the window end and the total. Example: a window
            // of 35 to 51 with 40 sites gives 40.
            pger.MaxRowNumber = (maxRowNumber - 1) < counter ? (maxRowNumber - 1) : counter;
            if (ds != null && ds.Tables.Count > 0)
            {
                dgWithCom.DataSource = ds;
                // In company mode the site filter is cleared once results are bound, so it applies
                // to this response only and the next postback lists without it unless the search
                // runs again.
                Session["siteid"] = "";
                dgWithCom.Behaviors.Paging.PageSize = GetPageSize();
                // A saved index past the grid's last page falls back to the last page; with no
                // pages the index is left alone.
                int pageindex = GetPageIndex();
                if (dgWithCom.Behaviors.Paging.PageCount > pageindex)
                {
                    dgWithCom.Behaviors.Paging.PageIndex = pageindex;
                }
                else if (dgWithCom.Behaviors.Paging.PageCount > 0)
                {
                    dgWithCom.Behaviors.Paging.PageIndex = dgWithCom.Behaviors.Paging.PageCount - 1;
                }
                // A new pager template is built on each bind with the index and size just applied,
                // so its controls match the grid's state.
                dgWithCom.Behaviors.Paging.PagerTemplate = new MyPagerTemplateEUser(dgWithCom, this.Page, dgWithCom.Behaviors.Paging.PageIndex, dgWithCom.Behaviors.Paging.PageSize);
                dgWithCom.DataBind();
            }
        }
        else
        {
            dgWithCom.Visible = false;
            dgWithoutCom.Visible = true;
            dgWithoutCom.ClearDataSource();
            int minRowNumber = GetPageSize(pger, out maxRowNumber);
            int cur = pger.CurrentIndex;
            if (pger.CurrentIndex > pger.NumbersofPages) pger.CurrentIndex = pger.NumbersofPages > 0 ? pger.NumbersofPages : cur;
            int counter = 0;
            // Unlike the company branch, this branch does not clear Session["siteid"] after
            // binding, so a search filter stays in effect on later postbacks until the search
            // changes it or the page loads fresh.
            strsite = Session["siteid"].ToString();
            if (strsite != "")
            {
                ds = UserDA.GetComOffSitesList(out counter, minRowNumber, maxRowNumber, strsite);
            }
            else
            {
                ds = UserDA.GetComOffSitesList(out counter, minRowNumber, maxRowNumber,strsite);
            }
            pger.ItemCount = (double)counter;
            pger.MinRowNumber = minRowNumber + 1;
            pger.MaxRowNumber = (maxRowNumber - 1) < counter ? (maxRowNumber - 1) : counter;
            if (ds != null && ds.Tables.Count > 0)
            {
                dgWithoutCom.DataSource = ds;
                dgWithoutCom.Behaviors.Paging.PageSize = GetPageSize();
                int pageindex = GetPageIndex();
                if (dgWithoutCom.Behaviors.Paging.PageCount > pageindex)
                {
                    dgWithoutCom.Behaviors.Paging.PageIndex = pageindex;
                }
                else if (dgWithoutCom.Behaviors.Paging.PageCount > 0)
                {
                    dgWithoutCom.Behaviors.Paging.PageIndex = dgWithoutCom.Behaviors.Paging.PageCount - 1;
                }
                dgWithoutCom.Behaviors.Paging.PagerTemplate = new MyPagerTemplateEUser(dgWithoutCom, this.Page, dgWithoutCom.Behaviors.Paging.PageIndex, dgWithoutCom.Behaviors.Paging.PageSize);
                dgWithoutCom.DataBind();
            }
        }
        // Reapplies the font after binding; dg_InitializeRow does the same as each row is set up.
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Reads the grid page size saved by dgResult_PageSizeChanged and falls back to 17 when nothing
    /// numeric is stored; the pager template's size list always includes 17, so this default can be
    /// selected there.
    /// </summary>
    private int GetPageSize()
    {
        int ret = 17;
        if (Session["ESiteListPageSize"] != null)
        {
            string ss = Session["ESiteListPageSize"].ToString();
            if (LayUtil.IsNumeric(ss))
            {
                ret = int.Parse(ss);
            }
        }
        return ret;
    }

    /// <summary>
    /// Reads the 0-based grid page index written by dgResult_PageIndexChanged or OnPageChange,
    /// falling back to 0 when nothing numeric is stored.
    /// </summary>
    private int GetPageIndex()
    {
        int ret = 0;
        if (Session["ESiteListPage"] != null)
        {
            string ss = Session["ESiteListPage"].ToString();
            if (LayUtil.IsNumeric(ss))
            {
                ret = int.Parse(ss);
            }
        }
        return ret;
    }

    /// <summary>
    /// Builds the pager row inside a WebDataGrid's pager area: first and previous links, a page
    /// dropdown, the shown row range, next and last links, and a rows-per-page dropdown. Every
    /// navigation event updates the template's index or size and rebuilds the controls through
    /// LoadCtrl. It then has the owning Admin_UGSite save the grid's resulting paging state in
    /// Session, which UpdateList applies on the next bind.
    /// </summary>
    class MyPagerTemplateEUser : System.Web.UI.ITemplate
    {
        /// <summary>
        /// Grid the pager serves; despite its name it holds whichever grid was passed in, dgWithCom
        /// or dgWithoutCom.
        /// </summary>
        private WebDataGrid dgWithCom;
        /// <summary>
        /// Container from InstantiateIn; LoadCtrl clears and refills it on each rebuild, so it must
        /// be set before any event handler runs.
        /// </summary>
        private Control rootCtrl;
        /// <summary>
        /// Requested 0-based page; LoadCtrl replaces it with the index the grid actually accepted.
        /// </summary>
        private int nPageIndex;
        private int nCurPageIndex;
        /// <summary>
        /// Rows per page, as shown in the size dropdown and applied to the grid.
        /// </summary>
        private int nPageSize;

        /// <summary>
        /// The page argument is not stored; the owning page is reached later through the grid's
        /// Page property, which must be an Admin_UGSite for the casts in the handlers.
        /// </summary>
        public MyPagerTemplateEUser(WebDataGrid dgGrid, Page page, int pageindex, int pagesize)
        {
            dgWithCom = dgGrid;
            nPageIndex = pageindex;
            nPageSize = pagesize;
        }

        #region ITemplate Members

        /// <summary>
        /// Stores the container before building, because LoadCtrl and every click handler add their
        /// controls to it.
        /// </summary>
        public void InstantiateIn(Control container)
        {

            rootCtrl = container;
            LoadCtrl();
        }

        /// <summary>
        /// The page dropdown holds 1-based numbers, so value "2" moves to index 1; a non-numeric
        /// value is ignored.
        /// </summary>
        private void ddlPage_SelectedIndexChanged(Object sender, EventArgs e)
        {
            DropDownList ddl = sender as DropDownList;
            string strValue = ddl.SelectedValue;
            if (LayUtil.IsNumeric(strValue))
            {
                nPageIndex = int.Parse(strValue) - 1;
                // Rebuilding first lets LoadCtrl clamp the index on the grid, so the value the
                // page saves next is the one the grid accepted.
                LoadCtrl();
                ((Admin_UGSite)dgWithCom.Page).dgResult_PageIndexChanged(dgWithCom);
            }
        }

        private void ddlPageSize_SelectedIndexChanged(Object sender, EventArgs e)
        {
            DropDownList ddl = sender as DropDownList;
            string strValue = ddl.SelectedValue;
            if (LayUtil.IsNumeric(strValue))
            {
                // The chosen number, for example 17, is applied to the grid by LoadCtrl before the
                // page stores it in Session["ESiteListPageSize"].
                nPageSize = int.Parse(strValue);
                LoadCtrl();
                ((Admin_UGSite)dgWithCom.Page).dgResult_PageSizeChanged(dgWithCom);
            }
        }

        /// <summary>
        /// Applies the requested size and index to the grid, clamping an index past the end to the
        /// last page, then rebuilds every pager control from scratch. The grid's DataSource must be
        /// a DataSet with at least one table, since the row count is read from its first table.
        /// </summary>
        public void LoadCtrl()
        {
            rootCtrl.Controls.Clear();
            int currentPage;
            int minRowNumber;
            int nMaxRowNum;
            int pageSize = nPageSize;
            Admin_UGSite page = (Admin_UGSite)dgWithCom.Page;
            dgWithCom.Behaviors.Paging.PageSize = pageSize;
            if (dgWithCom.Behaviors.Paging.PageCount > nPageIndex)
            {
                dgWithCom.Behaviors.Paging.PageIndex = nPageIndex;
            }
            else if (dgWithCom.Behaviors.Paging.PageCount > 0)
            {
                dgWithCom.Behaviors.Paging.PageIndex = dgWithCom.Behaviors.Paging.PageCount - 1;
            }

            // Reads back what the grid accepted, so the dropdown selection and the range label
            // agree with it.
            nPageIndex = dgWithCom.Behaviors.Paging.PageIndex;
            currentPage = nPageIndex;
            // Works out the 1-based range of the current page. Example: size 17, index 2 and 40
            // rows give 35 to 51, and 51 is then cut to 40 below; the page count is ceiling(40 /
            // 17) = 3.
            minRowNumber = (pageSize * currentPage) + 1;
            nMaxRowNum = pageSize * (currentPage + 1);
            int Count = ((DataSet)dgWithCom.DataSource).Tables[0].Rows.Count;

            // With no rows the range start becomes 0, and the zero page count below returns before
            // any control is added, leaving the pager empty.
            if (Count == 0)
            {
                minRowNumber = 0;
            }

            if (nMaxRowNum > Count)
            {
                nMaxRowNum = Count;
            }

            int pageCount = (int)Math.Ceiling((double)Count / pageSize);//calculate page count
            if (pageCount == 0)
            {
                return;
            }
            nCurPageIndex = nPageIndex;
            HtmlGenericControl rdiv = new HtmlGenericControl("div");
            rdiv.Style["width"] = "100%";
            rdiv.Style["text-align"] = "center";
            // On the first page the first and previous symbols are plain labels with no click
            // handler, so no move before index 0 is offered.
            if (nPageIndex != 0)
            {
                LinkButton firstbtn = new LinkButton();
                firstbtn.Text = page.Server.HtmlEncode("<<");
                firstbtn.Click += new EventHandler(lbtnFirst_Click);
                firstbtn.ToolTip = "First Page";
                rdiv.Controls.Add(firstbtn);

                Literal literal = new Literal();
                literal.Text = "&nbsp;";
                rdiv.Controls.Add(literal);

                LinkButton prevbtn = new LinkButton();
                prevbtn.Text = page.Server.HtmlEncode("<");
                prevbtn.Click += new EventHandler(lbtnPrev_Click);
                prevbtn.ToolTip = "Previous Page";
                rdiv.Controls.Add(prevbtn);

                literal = new Literal();
                literal.Text = "&nbsp;";
                rdiv.Controls.Add(literal);
            }
            else
            {
                Label firstbtn = new Label();
                firstbtn.Text = page.Server.HtmlEncode("<<");
                rdiv.Controls.Add(firstbtn);

                Literal literal = new Literal();
                literal.Text = "&nbsp;";
                rdiv.Controls.Add(literal);

                Label prevbtn = new Label();
                prevbtn.Text = page.Server.HtmlEncode("<");
                rdiv.Controls.Add(prevbtn);

                literal = new Literal();
                literal.Text = "&nbsp;";
                rdiv.Controls.Add(literal);
            }
            Label label = new Label();
            label.Text = "Page ";
            rdiv.Controls.Add(label);
            DropDownList ddl = new DropDownList();

            for (int i = 1; i <= pageCount; i++)
            {
                ddl.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            // The items are 1-based page numbers in order, so the 0-based index doubles as the
            // item position.
            ddl.SelectedIndex = nPageIndex;
            ddl.AutoPostBack = true;
            // Fixed IDs give both dropdowns the same identity on every rebuild, which lets their
            // posted selections be matched to them on the next postback.
            ddl.ID = "idPageIndex";
            ddl.SelectedIndexChanged += new EventHandler(ddlPage_SelectedIndexChanged);
            rdiv.Controls.Add(ddl);
            label = new Label();
            label.Text = " of " + pageCount + " (";
            rdiv.Controls.Add(label);
            label = new Label();
            // Range label such as "35 to 40 of 40", followed by the end-user term with an "s".
            label.Text = minRowNumber.ToString() + " to " + nMaxRowNum + " of " + Count
                + " " + page.Application["appenduserterm"] + "s)";
            label.ID = "lbPager";
            rdiv.Controls.Add(label);
            // On the last page the next and last symbols are plain labels, mirroring the
            // first-page case.
            if (nPageIndex != pageCount - 1)
            {
                Literal literal = new Literal();
                literal.Text = "&nbsp;";
                rdiv.Controls.Add(literal);
                LinkButton nextbtn = new LinkButton();
                nextbtn.Text = page.Server.HtmlEncode(">");
                nextbtn.Click += new EventHandler(lbtnNext_Click);
                nextbtn.ToolTip = "Next Page";
                rdiv.Controls.Add(nextbtn);
                literal = new Literal();
                literal.Text = "&nbsp;";
                rdiv.Controls.Add(literal);
                LinkButton lastbtn = new LinkButton();
                lastbtn.Text = page.Server.HtmlEncode(">>");
                lastbtn.Click += new EventHandler(lbtnLast_Click);
                lastbtn.ToolTip = "Last Page";
                rdiv.Controls.Add(lastbtn);
            }
            else
            {
                Literal literal = new Literal();
                literal.Text = "&nbsp;";
                rdiv.Controls.Add(literal);
                Label nextbtn = new Label();
                nextbtn.Text = page.Server.HtmlEncode(">");
                rdiv.Controls.Add(nextbtn);
                literal = new Literal();
                literal.Text = "&nbsp;";
                rdiv.Controls.Add(literal);
                Label lastbtn = new Label();
                lastbtn.Text = page.Server.HtmlEncode(">>");
                rdiv.Controls.Add(lastbtn);
            }
            Literal literal1 = new Literal();
            literal1.Text = "&nbsp;&nbsp;&nbsp;";
            rdiv.Controls.Add(literal1);
            Label label1 = new Label();
            label1.Text = "Show ";
            rdiv.Controls.Add(label1);
            DropDownList ddl1 = new DropDownList();
            int nMaxRows = 17;
            // Adds 17 as its own entry when the step series from LayUtil would not produce it, so
            // 17 is in the list either way and matches the default from GetPageSize.
            if (nMaxRows % LayUtil.nPageSizeStep != 0 || nMaxRows > LayUtil.nPageMaxSize)
            {
                ddl1.Items.Add(new ListItem(nMaxRows.ToString(), nMaxRows.ToString()));
            }
            for (int i = LayUtil.nPageSizeStep; i <= LayUtil.nPageMaxSize; i += LayUtil.nPageSizeStep)
            {
                ddl1.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            // pageSize comes from this list or from that default of 17, so it matches one of the
            // items.
            ddl1.SelectedValue = pageSize.ToString();
            ddl1.AutoPostBack = true;
            ddl1.ID = "idPageSize";
            ddl1.SelectedIndexChanged += new EventHandler(ddlPageSize_SelectedIndexChanged);
            rdiv.Controls.Add(ddl1);
            label1 = new Label();
            label1.Text = " Rows Per Page";
            rdiv.Controls.Add(label1);
            rootCtrl.Controls.Add(rdiv);
        }

        /// <summary>
        /// Each link sets the wanted index and relies on LoadCtrl to clamp it against the grid's
        /// page count before the page saves it.
        /// </summary>
        private void lbtnFirst_Click(Object sender, EventArgs e)
        {
            nPageIndex = 0;
            LoadCtrl();
            ((Admin_UGSite)dgWithCom.Page).dgResult_PageIndexChanged(dgWithCom);
        }

        private void lbtnPrev_Click(Object sender, EventArgs e)
        {
            nPageIndex--;
            LoadCtrl();
            ((Admin_UGSite)dgWithCom.Page).dgResult_PageIndexChanged(dgWithCom);
        }

        private void lbtnLast_Click(Object sender, EventArgs e)
        {
            // Goes to the last page by the grid's current page count.
            nPageIndex = dgWithCom.Behaviors.Paging.PageCount - 1;
            LoadCtrl();
            ((Admin_UGSite)dgWithCom.Page).dgResult_PageIndexChanged(dgWithCom);
        }

        private void lbtnNext_Click(Object sender, EventArgs e)
        {
            // An index past the end is reduced to the last page by LoadCtrl.
            nPageIndex++;
            LoadCtrl();
            ((Admin_UGSite)dgWithCom.Page).dgResult_PageIndexChanged(dgWithCom);
        }
        #endregion

    }

    /// <summary>
    /// Saves the grid's 0-based page index under Session["ESiteListPage"], the key GetPageIndex
    /// reads when UpdateList binds again.
    /// </summary>
    protected void dgResult_PageIndexChanged(object sender)
    {
        WebDataGrid dg = (WebDataGrid)sender;
        Session["ESiteListPage"] = dg.Behaviors.Paging.PageIndex;
    }

    /// <summary>
    /// Saves the grid's page size under Session["ESiteListPageSize"], which GetPageSize reads back.
    /// </summary>
    public void dgResult_PageSizeChanged(object sender)
    {
        WebDataGrid dg = (WebDataGrid)sender;
        Session["ESiteListPageSize"] = dg.Behaviors.Paging.PageSize;
    }

    private void UpdatePage()
    {
        UpdateList();
    }

    /// <summary>
    /// Deletes the site named in textNameH only if nothing refers to it. It checks requests,
    /// request templates, problems, changes, end users, groups and suspensions in that order, stops
    /// at the first non-zero count and reports it in lbDelMSG, adding "s" when the count is above
    /// 1. Example: 3 requests give "The &lt;site term&gt; is against 3 &lt;request term&gt;s". Only
    /// when every count is 0 are the site's linked entries removed, with the site itself last, and
    /// the list refreshed.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string name = textNameH.Text;

        // The button stays hidden whenever a dependency blocks the delete; it is made visible
        // again only after a successful delete.
        btnDel.Style["visibility"] = "hidden"; 
        int nNum = UserDA.GetSiteDepReq(name);
        if (nNum > 0)
        {
            lbDelMSG.Text = "The " + Application["appsiteterm"] + " is against " + nNum.ToString() + " " + Application["apprequestterm"];
            if (nNum > 1)
            {
                lbDelMSG.Text += "s";
            }
        }
        else
        {
                nNum = UserDA.GetSiteDepReqTempl(name);
                if (nNum > 0)
                {
                    lbDelMSG.Text = "The " + Application["appsiteterm"] + " is against " + nNum.ToString() + " " + Application["apprequestterm"] + " Template";
                    if (nNum > 1)
                    {
                        lbDelMSG.Text += "s";
                    }
                }
                else
                {
                    nNum = UserDA.GetSiteDepProblem(name);
                    if (nNum > 0)
                    {
                        lbDelMSG.Text = "The " + Application["appsiteterm"] + " is against " + nNum.ToString() + " " + "Problem";
                        if (nNum > 1)
                        {
                            lbDelMSG.Text += "s";
                        }
                    }
                    else
                    {
                            nNum = UserDA.GetSiteDepChg(name);
                            if (nNum > 0)
                            {
                                lbDelMSG.Text = "The " + Application["appsiteterm"] + " is against " + nNum.ToString() + " " + "Change";
                                if (nNum > 1)
                                {
                                    lbDelMSG.Text += "s";
                                }
                            }
                            else
                            {
                                nNum = UserDA.GetSiteEUser(name);
                                if (nNum > 0)
                                {
                                    lbDelMSG.Text = "The " + Application["appsiteterm"] + " is against " + nNum.ToString() + " " + Application["appenduserterm"];
                                    if (nNum > 1)
                                    {
                                        lbDelMSG.Text += "s";
                                    }
                                }
                                else
                                {
                                    nNum = UserDA.GetSiteDepAnalGrp(name);
                                    if (nNum > 0)
                                    {
                                        lbDelMSG.Text = "The " + Application["appsiteterm"] + " is against " + nNum.ToString() + " " + Application["apprequestterm"] + " Group";
                                        if (nNum > 1)
                                        {
                                            lbDelMSG.Text += "s";
                                        }
                                    }
                                    else
                                    {
                                        nNum = UserDA.GetSiteDepSuspention(name);
                                        if (nNum > 0)
                                        {
                                            lbDelMSG.Text = "The " + Application["appsiteterm"] + " is against " + nNum.ToString() + " suspension";
                                            if (nNum > 1)
                                            {
                                                lbDelMSG.Text += "s";
                                            }
                                        }
                                        else
                                        {

                                            UserDA.DelSiteAnalSite(name);
                                            UserDA.DelSiteAnalGrpSite(name);
                                            UserDA.DelSitePriorityAvail(name);
                                            UserDA.DelSiteWhiteBoard(name);
                                            UserDA.DelSite(name);
                                            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
                                            btnDel.Style["visibility"] = "visible"; 
                                            UpdatePage();

                                        }

                                    }

                                }
                            }
                    }
                }
        }
    }

    /// <summary>
    /// Validates the seven open/close pairs from Monday to Sunday and writes them into the hours
    /// XML for the site in textNameH. A day passes when both boxes are blank, or when both hold
    /// times with open strictly before close. The first bad day sets lbHoursMsg and returns, with
    /// nothing saved and the dialog left open. If at least one day has times, the global hours
    /// template is filled in and saved for the site; if all days are blank, an empty string is
    /// saved instead.
    /// </summary>
    protected void btnHoursSave_Click(object sender, ImageClickEventArgs e)
    {
        string name = textNameH.Text;
        // Becomes true as soon as one day has both times; blank days do not reset it.
        Boolean isValid = false;
        lbHoursMsg.Text = "";
        DateTime tMon1 ;
        DateTime tMon2 ;
        if ((tMonOpen.Text == "") && (tMonClose.Text == ""))
        {

        }
        else if ((tMonOpen.Text != "") && (tMonClose.Text != ""))
        {
            tMon1 = DateTime.Parse(tMonOpen.Text);
            tMon2 = DateTime.Parse(tMonClose.Text);
            // Compare >= 0 rejects a close before the open and also identical times, such as 09:00
            // to 09:00.
            if (DateTime.Compare(tMon1, tMon2) >= 0)
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Monday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Monday Open and Close Hours should be both valid time or blank.";
            return;
        }

        DateTime tTue1;
        DateTime tTue2;
        if ((tTueOpen.Text == "") && (tTueClose.Text == ""))
        {

        }
        else if ((tTueOpen.Text != "") && (tTueClose.Text != ""))
        {
            tTue1 = DateTime.Parse(tTueOpen.Text);
            tTue2 = DateTime.Parse(tTueClose.Text);
            if (DateTime.Compare(tTue1, tTue2) >= 0)
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Tuesday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Tuesday Open and Close Hours should be both valid time or blank.";
            return;
        }

        DateTime tWen1;
        DateTime tWen2;
        if ((tWenOpen.Text == "") && (tWenClose.Text == ""))
        {

        }
        else if ((tWenOpen.Text != "") && (tWenClose.Text != ""))
        {
            tWen1 = DateTime.Parse(tWenOpen.Text);
            tWen2 = DateTime.Parse(tWenClose.Text);
            if (DateTime.Compare(tWen1, tWen2) >= 0)
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Wendesday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Wendesday Open and Close Hours should be both valid time or blank.";
            return;
        }

        DateTime tThu1;
        DateTime tThu2;
        if ((tThuOpen.Text == "") && (tThuClose.Text == ""))
        {

        }
        else if ((tThuOpen.Text != "") && (tThuClose.Text != ""))
        {
            tThu1 = DateTime.Parse(tThuOpen.Text);
            tThu2 = DateTime.Parse(tThuClose.Text);
            if (DateTime.Compare(tThu1, tThu2) >= 0)
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Thursday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Thursday Open and Close Hours should be both valid time or blank.";
            return;
        }

        DateTime tFri1;
        DateTime tFri2;
        if ((tFriOpen.Text == "") && (tFriClose.Text == ""))
        {

        }
        else if ((tFriOpen.Text != "") && (tFriClose.Text != ""))
        {
            tFri1 = DateTime.Parse(tFriOpen.Text);
            tFri2 = DateTime.Parse(tFriClose.Text);
            if (DateTime.Compare(tFri1, tFri2) >= 0)
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Friday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Friday Open and Close Hours should be both valid time or blank.";
            return;
        }

        DateTime tSat1;
        DateTime tSat2;
        if ((tSatOpen.Text == "") && (tSatClose.Text == ""))
        {

        }
        else if ((tSatOpen.Text != "") && (tSatClose.Text != ""))
        {
            tSat1 = DateTime.Parse(tSatOpen.Text);
            tSat2 = DateTime.Parse(tSatClose.Text);
            if (DateTime.Compare(tSat1, tSat2) >= 0)
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Saturday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Saturday Open and Close Hours should be both valid time or blank.";
            return;
        }

        DateTime tSun1;
        DateTime tSun2;
        if ((tSunOpen.Text == "") && (tSunClose.Text == ""))
        {

        }
        else if ((tSunOpen.Text != "") && (tSunClose.Text != ""))
        {
            tSun1 = DateTime.Parse(tSunOpen.Text);
            tSun2 = DateTime.Parse(tSunClose.Text);
            if (DateTime.Compare(tSun1, tSun2) >= 0)
            {
                lbHoursMsg.Text = "You must specify an open time before the specifed close time for Sunday.";
                return;
            }
            isValid = true;
        }
        else
        {
            lbHoursMsg.Text = "Sunday Open and Close Hours should be both valid time or blank.";
            return;
        }


        if (isValid)
        {
            
            // The global template supplies the XML shape; each day element found in it receives
            // this dialog's values, blank days included, and elements with other names keep the
            // template's content.
            XmlDocument xmlDoc = UserDA.LoadGlobalHoursXML();
            // Each day element is matched by name. Inside it only the first child is visited,
            // because of the break; within that child, the element named openN takes the open time
            // and every other element takes the close time.
            foreach (XmlElement objDay in xmlDoc.DocumentElement.ChildNodes)
            {
                if (objDay.Name == "apphoursmonday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open1")
                            {
                                element.InnerText = tMonOpen.Text;
                            }
                            else
                            {
                                element.InnerText = tMonClose.Text;
                            }
                        }
                        break;
                    }
                }
                else if (objDay.Name == "apphourstuesday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open2")
                            {
                                element.InnerText = tTueOpen.Text;
                            }
                            else
                            {
                                element.InnerText = tTueClose.Text;
                            }
                        }
                        break;
                    }
                }
                else if (objDay.Name == "apphourswednesday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open3")
                            {
                                element.InnerText = tWenOpen.Text;
                            }
                            else
                            {
                                element.InnerText = tWenClose.Text;
                            }
                        }
                        break;
                    }
                }
                else if (objDay.Name == "apphoursthursday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open4")
                            {
                                element.InnerText = tThuOpen.Text;
                            }
                            else
                            {
                                element.InnerText = tThuClose.Text;
                            }
                        }
                        break;
                    }
                }
                else if (objDay.Name == "apphoursfriday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open5")
                            {
                                element.InnerText = tFriOpen.Text;
                            }
                            else
                            {
                                element.InnerText = tFriClose.Text;
                            }
                        }
                        break;
                    }
                }
                else if (objDay.Name == "apphourssaturday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open6")
                            {
                                element.InnerText = tSatOpen.Text;
                            }
                            else
                            {
                                element.InnerText = tSatClose.Text;
                            }
                        }
                        break;
                    }
                }
                else if (objDay.Name == "apphourssunday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open7")
                            {
                                element.InnerText = tSunOpen.Text;
                            }
                            else
                            {
                                element.InnerText = tSunClose.Text;
                            }
                        }
                        break;
                    }
                }
            }
            // Stores the filled document as this site's hours.
            UserDA.SaveSiteHoursXML(name, xmlDoc.InnerXml);
        }
        else
        {
            // With every day blank, the site's hours are saved as an empty string, which
            // btnEditWHPre_Clicked treats as no stored hours and shows as empty boxes.
            UserDA.SaveSiteHoursXML(name,"");
        }


        dialogHours.WindowState = DialogWindowState.Hidden;
    }
    /// <summary>
    /// Opens the hours dialog for the site named in the clicked button's CommandArgument. The name
    /// goes into textNameH for btnHoursSave_Click. Stored XML fills the fourteen time boxes using
    /// the same day-element layout the save writes, and an empty result clears them all.
    /// </summary>
    protected void btnEditWHPre_Clicked(object sender, ImageClickEventArgs e)
    {

        ImageButton btn = (ImageButton)sender;
        string name  = btn.CommandArgument;
        textNameH.Text = name;
        lbHoursMsg.Text = "";
        
        string xmlstring;
        xmlstring = UserDA.LoadSiteHoursXML(name);
        if (xmlstring != "")
        {
            XmlDocument  xmlDoc = new XmlDocument();
            // A null XmlResolver stops the parser from fetching any external DTDs or entities that
            // the stored XML might reference.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlstring);

            // Only day elements present in the stored XML are copied into the boxes; boxes for
            // days not found keep their current text.
            foreach (XmlElement objDay in xmlDoc.DocumentElement.ChildNodes)
            {
                if (objDay.Name == "apphoursmonday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open1")
                            {
                                tMonOpen.Text = element.InnerText; 
                            }
                            else
                            {
                                tMonClose.Text = element.InnerText; 
                            }
                        }
                        break;
                    }
                }
                else if (objDay.Name == "apphourstuesday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open2")
                            {
                                tTueOpen.Text = element.InnerText; 
                            }
                            else
                            {
                                tTueClose.Text = element.InnerText; 
                            }
                        }
                        break;
                    }
                }
                else if (objDay.Name == "apphourswednesday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open3")
                            {
                                tWenOpen.Text = element.InnerText; 
                            }
                            else
                            {
                                tWenClose.Text = element.InnerText; 
                            }
                        }
                        break;
                    }
                }
                else if (objDay.Name == "apphoursthursday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open4")
                            {
                                tThuOpen.Text = element.InnerText; 
                            }
                            else
                            {
                                tThuClose.Text = element.InnerText; 
                            }
                        }
                        break;
                    }
                }
                else if (objDay.Name == "apphoursfriday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open5")
                            {
                                tFriOpen.Text = element.InnerText; 
                            }
                            else
                            {
                                tFriClose.Text = element.InnerText; 
                            }
                        }
                        break;
                    }
                }
                else if (objDay.Name == "apphourssaturday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open6")
                            {
                                tSatOpen.Text = element.InnerText; 
                            }
                            else
                            {
                                tSatClose.Text = element.InnerText; 
                            }
                        }
                        break;
                    }
                }
                else if (objDay.Name == "apphourssunday")
                {
                    foreach (XmlElement objNode in objDay.ChildNodes)
                    {
                        foreach (XmlElement element in objNode.ChildNodes)
                        {
                            if (element.Name == "open7")
                            {
                                tSunOpen.Text = element.InnerText; 
                            }
                            else
                            {
                                tSunClose.Text = element.InnerText; 
                            }
                        }
                        break;
                    }
                }
            }
        }
        else
        {
            tMonOpen.Text = "";
            tMonClose.Text = "";
            tTueOpen.Text = "";
            tTueClose.Text = "";
            tWenOpen.Text = "";
            tWenClose.Text = "";
            tThuOpen.Text = "";
            tThuClose.Text = "";
            tFriOpen.Text = "";
            tFriClose.Text = "";
            tSatOpen.Text = "";
            tSatClose.Text = "";
            tSunOpen.Text = "";
            tSunClose.Text = "";
        }

        dialogHours.Header.CaptionText = "Manage Working Hours for " + name;
        dialogHours.WindowState = DialogWindowState.Normal;
    }

    /// <summary>
    /// Loads the site's notification settings into the settings dialog and opens it; when no row is
    /// found the dialog stays closed. Empty group and interval fields select the "0" entries added
    /// by InitMyCtrl, so they show as "(None)".
    /// </summary>
    protected void btnEditSettingPre_Clicked(object sender, ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        string name = btn.CommandArgument;
        textNameH.Text = name;
        DataSet ds = UserDA.GetSitesById(name);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];
            if (dr["sys_requestsovernotifygroup"].ToString() == "")
            {
                ddMailUserGrp.SelectedValue = "0";
            }
            else
            {
                ddMailUserGrp.SelectedValue = dr["sys_requestsovernotifygroup"].ToString();
            }

            if (dr["sys_requestsovernotifyfreq"].ToString() == "")
            {
                ddMailUserGrpIntvl.SelectedValue = "0";
            }
            else
            {
                ddMailUserGrpIntvl.SelectedValue = dr["sys_requestsovernotifyfreq"].ToString();
            }

            // The threshold text is shown as stored, an empty value included.
            textMailOverReq.Text = dr["sys_requestsover"].ToString();

            dialogSetting.Header.CaptionText = Application["appsiteterm"] + " Setting for " + name;
        
            dialogSetting.WindowState = DialogWindowState.Normal;
        }

    }

    /// <summary>
    /// Saves the threshold text and the two dropdown values for the site in textNameH as they
    /// stand, with "0" for "(None)", then closes the dialog.
    /// </summary>
    protected void btnSettingSave_Click(object sender, ImageClickEventArgs e)
    {
        UserDA.SaveSiteSetting(textNameH.Text, textMailOverReq.Text, ddMailUserGrp.SelectedValue, ddMailUserGrpIntvl.SelectedValue);

        dialogSetting.WindowState = DialogWindowState.Hidden;
    }

    /// <summary>
    /// Records the site id in textSiteIdH, which UpdateSusList and btnCPSave_Click read, then binds
    /// and opens the closed-period dialog.
    /// </summary>
    protected void btnEditCPPre_Clicked(object sender, ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        string name = btn.CommandArgument;
        textSiteIdH.Text = name;
        UpdateSusList();

        dialogCP.Header.CaptionText = "Manage Closed Periods for " + name;
        dialogCP.WindowState = DialogWindowState.Normal;

    }

    /// <summary>
    /// Deletes the closed period whose id is the button's CommandArgument and re-binds the list for
    /// the site in textSiteIdH.
    /// </summary>
    protected void btnSusDel_Click(object sender, ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        string cmd = btn.CommandArgument;
        UserDA.DelSus(cmd);
        UpdateSusList();
    }

    /// <summary>
    /// Prepares the period dialog for editing: the period id goes to textCPSusIdH and textOP is set
    /// to "Update", the two values btnCPSave_Click branches on.
    /// </summary>
    protected void btnEditCPListPre_Clicked(object sender, ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        string name = btn.CommandArgument;
        textCPSusIdH.Text = name;
        textOP.Text = "Update";
        dialogCPInfo.Header.CaptionText = "Edit Closed Period";
        lbCPMSG.Text = "";

        DataSet ds = UserDA.GetCPSus(name);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];
            string start = dr["sys_suspend_begin"].ToString();
            // An empty begin or end field leaves that picker's existing value in place.
            if (start != "")
            {
                dateStart.Value = DateTime.Parse(start);
            }
            string end = dr["sys_suspend_end"].ToString();
            if (end != "")
            {
                dateEnd.Value = DateTime.Parse(end);
            }
        }

        dialogCPInfo.WindowState = DialogWindowState.Normal;
    }



    /// <summary>
    /// Saves a closed period after checking that both dates are set and that begin is not after
    /// end; equal dates are allowed, unlike in the hours dialog. textOP picks the action: "Add"
    /// inserts a period for the site in textSiteIdH, and "Update" changes the period in
    /// textCPSusIdH. Any other value saves nothing, but the list is still refreshed and the dialog
    /// closed.
    /// </summary>
    protected void btnCPSave_Click(object sender, ImageClickEventArgs e)
    {
        // The casts need both pickers to hold a date; an empty picker gets a message.
        if (!(dateStart.Value is DateTime) || !(dateEnd.Value is DateTime))
        {
            lbCPMSG.Text = "You must specify both a begin point and an end point.";
            return;
        }
        DateTime start = (DateTime)dateStart.Value;
        DateTime end = (DateTime)dateEnd.Value;

        if (DateTime.Compare(start, end) > 0)
        {
            lbCPMSG.Text = "You must sepcify a begin point before the end point.";
            return;
        }

        string op = textOP.Text;
        string cpsid = textCPSusIdH.Text;
        string siteid = textSiteIdH.Text;
        if (op == "Add")
        {

            // Session["User"] must be set, as ToString is called on it directly.
            UserDA.InsertSiteCPSus(siteid, start, end, Session["User"].ToString());
        }
        else if (op == "Update")
        {
            UserDA.UpdCPSus(cpsid, start, end, Session["User"].ToString());
        }

        UpdateSusList();
        dialogCPInfo.WindowState = DialogWindowState.Hidden;
    }

    /// <summary>
    /// Binds dgCPList to the periods of the site in textSiteIdH; Page_Load and each period handler
    /// call it, so the grid follows changes.
    /// </summary>
    private void UpdateSusList()
    {

        DataSet ds = UserDA.GetSiteCP(textSiteIdH.Text);
        dgCPList.DataSource = ds;
        dgCPList.DataBind();
    }

    /// <summary>
    /// Builds the link to a site's detail page, URL-encoding the id; a space becomes "+", so "North
    /// Site" yields "UGSiteInfo.aspx?sys_siteid=North+Site". obj must not be null, as ToString is
    /// called on it.
    /// </summary>
    public string GetSiteUrl(object obj)
    {
        return "UGSiteInfo.aspx?sys_siteid="
             + Server.UrlEncode(obj.ToString());
    }

    /// <summary>
    /// Hooks row initialization on both list grids during init, before Page_Load binds them, so the
    /// handler runs for rows created by that first bind.
    /// </summary>
    protected override void OnInit(System.EventArgs e)
    {
        base.OnInit(e);
        dgWithCom.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgWithoutCom.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    /// <summary>
    /// Reapplies the form font each time a grid row is initialized.
    /// </summary>
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }


    /// <summary>
    /// Runs after Page_Load has already listed with the old filter, so it stores the typed text in
    /// Session["siteid"] and lists again with the new one.
    /// </summary>
    protected void imgbtnsearchprv_Click(object sender, ImageClickEventArgs e)
    {
        UpdatePanel1.Visible = true;
        Session["siteid"] = "";
        Session["siteid"] = txtsite.Text;
        UpdateList();
    }
}
