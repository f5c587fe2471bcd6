/*
 * Lists the incoming mails in the mailin table that the signed-in user may see, and lets the user
 * delete one. Page_Load checks the login and, on the first request only, keeps the back and
 * sys_siteid query values in view state. On every request, LoadCtrl rebuilds the grids in phCtrls
 * through GenDGControl. When the tabs setting is on and there is more than one mailbox, each of
 * the user's POP3 sites gets a tab, plus a Default tab for mail with no site; otherwise a single
 * grid is filtered by AccessCondition. Each site's sort choice lives in session hashtables keyed
 * by site and is restored only when the page is reached with back=true.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.Shared;
using System.Data.OleDb;
using System.Data.SqlClient;
using Telerik;
using Telerik.Web.UI.Editor.DialogControls;
using Telerik.Web.UI;
using Telerik.Web;
using Telerik.Web.UI.Upload;
using Telerik.Web.UI.Editor;
using Telerik.Web.UI.Editor.Commanding;
using Telerik.Examples.Common.Data;
using Telerik.Web.UI.Calendar;
using ASP;
using System.Web.UI.WebControls;
using System.Web.Profile;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Documents.Excel;
using Infragistics.Web.UI.LayoutControls;
using System.Drawing;
using System.Collections.Generic;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using System.Web.UI.Adapters;

public class UserEmailPending : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.ScriptManager ScriptManager1;
    
    protected System.Web.UI.WebControls.Label lbTTL;
    
    protected System.Web.UI.WebControls.Label lbMailMsg;
    
    protected System.Web.UI.WebControls.PlaceHolder phCtrls;
    
    protected System.Web.UI.WebControls.Label lbDelMSG;
    
    protected System.Web.UI.WebControls.ImageButton btnDel;
    
    /// <summary>
    /// The delete buttons in the grid only run client script and return false, so the posted click
    /// reaches btnDel_Click through this dialog's own button.
    /// </summary>
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    
    /// <summary>
    /// btnDel_Click reads this box as the id of the mail to delete, so the client script must put
    /// the chosen id here before posting.
    /// </summary>
    protected System.Web.UI.WebControls.TextBox textOP;
    
    protected System.Web.UI.WebControls.TextBox textNameH;
    
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    private void Page_Init() {
    }

    /// <summary>
    /// The login check comes first, so no grid is built for a visitor without a session user.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack) {
            // These view-state values are set only on the first request and then carried across
            // postbacks; GenDGControl calls ToString on both, so they must exist before it runs.
            ViewState["back"] = LayUtil.GetQueryString(Request, "back");
            ViewState["sys_siteid"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_siteid"));
            // The delete confirmation starts hidden; btnDel_Click hides it again after a
            // successful delete and leaves it open on failure so its message can be seen.
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            SetPageBack();
            LayUtil.SetFont(form1, Application);
        }
        // The grids have view state turned off and are built in code, so they must be recreated on
        // every request, postbacks included, for their sort and paging events to be raised.
        MyInit();
    }

    private void MyInit() {
        LoadCtrl();
    }

    /// <summary>
    /// Records in Session["MailList"] the URL for coming back to this list, with back=true added
    /// once. For example, a query of "sys_siteid=A" gives
    /// "UserEMailPending.aspx?sys_siteid=A&amp;back=true", an empty query gives
    /// "UserEMailPending.aspx?back=true", and a query that already holds back=true is kept
    /// unchanged.
    /// </summary>
    private void SetPageBack() {
        string query = Request.QueryString.ToString();
        if (query.IndexOf("back=true") == -1) {
            if (query != "") {
                query += "&";
            }
            query += "back=true";
        }
        Session["MailList"] = "UserEMailPending.aspx?" + query;
    }

    /// <summary>
    /// Reads the tab index from the SiteTabIndex cookie. It returns 0 when the cookie is missing or
    /// its value is not numeric, so the first tab is the fallback.
    /// </summary>
    private int GetCurSiteIndex() {
        int index = 0;
        HttpCookie cookie = Request.Cookies["SiteTabIndex"];
        if (cookie != null) {
            string value = cookie.Value.ToString();
            if (LayUtil.IsNumeric(value)) {
                index = int.Parse(value);
            }
        }
        return index;
    }

    /// <summary>
    /// Returns the column key saved by dgResult_ColSorted for this site, or "" when no session
    /// table or no entry exists.
    /// </summary>
    private string GetSortField(string strSite) {
        string field = "";
        if (Session["SiteSortField"] != null) {
            Hashtable table = (Hashtable)Session["SiteSortField"];
            if (table[strSite] != null) {
                field = table[strSite].ToString();
            }
        }
        return field;
    }

    /// <summary>
    /// Ascending is the default when nothing has been saved for the site; a saved value is cast
    /// back from the object stored in the hashtable.
    /// </summary>
    private Infragistics.Web.UI.SortDirection GetSortAsc(string strSite) {
        Infragistics.Web.UI.SortDirection direction = Infragistics.Web.UI.SortDirection.Ascending;
        if (Session["SiteSortAsc"] != null) {
            Hashtable table = (Hashtable)Session["SiteSortAsc"];
            if (table[strSite] != null) {
                direction = (Infragistics.Web.UI.SortDirection)table[strSite];
            }
        }
        return direction;
    }

    /// <summary>
    /// Returns the page saved by dgResult_PageIndexChanged for this site, falling back to 0 when
    /// there is no entry or the entry is not numeric.
    /// </summary>
    private int GetCurSitePageIndex(string strSite) {
        int index = 0;
        if (Session["SiteListPage"] != null) {
            Hashtable table = (Hashtable)Session["SiteListPage"];
            if (table[strSite] != null) {
                string value = table[strSite].ToString();
                if (LayUtil.IsNumeric(value)) {
                    index = int.Parse(value);
                }
            }
        }
        return index;
    }

    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e) {
    }

    private void dg_InitializeRow(object sender, RowEventArgs e) {
    }

    /// <summary>
    /// The site key comes from the "Site" attribute that GenDGControl puts on each grid: a site id
    /// for POP3 tabs and "GlobalDefault" for the Default tab. The handler then stores the sort
    /// column and its direction in two parallel session hashtables.
    /// </summary>
    protected void dgResult_ColSorted(object sender, SortingEventArgs e) {
        WebDataGrid grid = (WebDataGrid)sender;
        string site = grid.Attributes["Site"].ToString();
        Hashtable table;
        if (Session["SiteSortField"] == null) {
            table = new Hashtable();
        } else {
            table = (Hashtable)Session["SiteSortField"];
        }
        if (table[site] != null) {
            // The old entry is removed first because Hashtable.Add throws when the key already
            // exists.
            table.Remove(site);
        }
        // Only the first sorted column is kept, so a multi-column sort is remembered as a single
        // column.
        table.Add(site, e.SortedColumns[0].Column.Key);
        Session["SiteSortField"] = table;

        if (Session["SiteSortAsc"] == null) {
            table = new Hashtable();
        } else {
            table = (Hashtable)Session["SiteSortAsc"];
        }
        if (table[site] != null) {
            table.Remove(site);
        }
        table.Add(site, e.SortedColumns[0].SortDirection);
        Session["SiteSortAsc"] = table;
    }

    /// <summary>
    /// Uses the same keyed session-table pattern as the sort handler, storing the grid's page index
    /// for its site.
    /// </summary>
    protected void dgResult_PageIndexChanged(object sender, PagingEventArgs e) {
        WebDataGrid grid = (WebDataGrid)sender;
        string site = grid.Attributes["Site"].ToString();
        Hashtable table;
        if (Session["SiteListPage"] == null) {
            table = new Hashtable();
        } else {
            table = (Hashtable)Session["SiteListPage"];
        }
        if (table[site] != null) {
            table.Remove(site);
        }
        table.Add(site, grid.Behaviors.Paging.PageIndex);
        Session["SiteListPage"] = table;
    }

    /// <summary>
    /// Builds one grid with view state off, so it is rebound on each request. Sorting exists only
    /// when bInTab is true, so the single-grid layout cannot be sorted. The column widths add up to
    /// 100 percent: 5+12+25+35+18+5.
    /// </summary>
    private WebDataGrid GenDG(bool bInTab) {
        WebDataGrid grid = new WebDataGrid();
        grid.EnableViewState = false;
        grid.EnableDataViewState = false;
        grid.AutoGenerateColumns = false;
        grid.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        if (bInTab) {
            grid.Behaviors.CreateBehavior<Sorting>();
            grid.Behaviors.Sorting.ColumnSorted += new ColumnSortedHandler(dgResult_ColSorted);
        }
        grid.EmptyRowsTemplate = new MyEmptyRowsTemplate("No Incoming Emails");
        // The application font settings must be present; a missing Application entry would make
        // ToString throw here.
        grid.Font.Name = Application["appfont"].ToString();
        grid.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        grid.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        AddColumn("sys_mail_id", "ID", "5%", grid);
        AddColumn("sys_mail_fromname", "From", "12%", grid);
        AddColumn("sys_mail_fromemail", "Email", "25%", grid);
        AddColumn("sys_mail_subject", "Subject", "35%", grid);
        AddColumn("sys_mail_date", "Sent", "18%", grid);
        // This key is not a mail column; Cell recognises "Button_Delete" and draws a delete icon
        // instead of a link.
        AddColumn("Button_Delete", "", "5%", grid);
        return grid;
    }

    private void ClearVwState() {
        ViewState["back"] = "";
    }

    /// <summary>
    /// Returns false, building nothing, when the user record or the POP3 site list cannot be read
    /// or when the user may see no mailbox; it returns true once a grid or tab set has been added
    /// to ctrlRoot.
    /// </summary>
    private bool GenDGControl(Control ctrlRoot) {
        DataSet userInfo = UserDA.GetUserInfo(Session["User"].ToString());
        if (userInfo == null || userInfo.Tables.Count <= 0 || userInfo.Tables[0].Rows.Count <= 0) {
            return false;
        }
        DataRow userRow = userInfo.Tables[0].Rows[0];
        // This base text is extended differently in each branch; the single SqlCommand is reused,
        // with its parameters replaced or added per query.
        string sql = "SELECT * FROM [mailin] WHERE ";
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        SqlParameter param;
        string useTabs = SysDA.GetSettingValue("appinemailusetabs", Application);
        // Access values "1" and "2" include the no-site mailbox, which counts as one; "2" and "3"
        // add each POP3 site of the user. For example, "2" with three POP3 sites gives siteCount
        // 4. Any other value, or "3" with no POP3 sites, gives 0.
        string access = userRow["sys_emailaccesssite"].ToString();
        int siteCount = 0;
        if (access == "1" || access == "2") {
            siteCount++;
        }
        DataSet pop3Sites = null;
        if (access == "2" || access == "3") {
            pop3Sites = UserDA.GetUserPop3Site(Session["User"].ToString());
            if (pop3Sites == null || pop3Sites.Tables.Count <= 0) {
                return false;
            }
            siteCount += pop3Sites.Tables[0].Rows.Count;
        }
        if (siteCount == 0) {
            lbMailMsg.Text = "You are not allowed to check incoming emails.";
            lbMailMsg.Visible = true;
            return false;
        }
        lbMailMsg.Visible = false;
        // With only one mailbox a tab strip would hold a single tab, so the plain grid is used
        // whatever the setting says.
        if (siteCount == 1) {
            useTabs = "false";
        }

        if (useTabs == "true") {
            WebTab tabs = new WebTab();
            tabs.EnableOverlappingTabs = true;
            // Maps each site id, and "def" for the Default tab, to its tab position; this is later
            // used to open the tab named by the sys_siteid query value.
            Hashtable tabIndexes = new Hashtable();
            int tabIndex = 0;
            tabs.Width = new Unit("1000px");
            tabs.ID = "SiteTabs";
            if (access == "2" || access == "3") {
                string siteSql = sql + " sys_siteid=@sys_siteid";
                foreach (DataRow siteRow in pop3Sites.Tables[0].Rows) {
                    ContentTabItem tab = new ContentTabItem();
                    string siteId = siteRow["sys_siteid"].ToString();
                    tab.Text = siteId;
                    tabIndexes[siteId] = tabIndex;
                    tabIndex++;
                    WebDataGrid grid = GenDG(true);
                    grid.Width = new Unit("995px");
                    grid.ID = "dg" + siteRow["sys_siteid"].ToString();
                    param = new SqlParameter();
                    param.ParameterName = "@sys_siteid";
                    param.Direction = ParameterDirection.Input;
                    param.Value = siteId;
                    // The same command object serves every site, so the previous site's parameter
                    // is removed before the new value is added.
                    if (cmd.Parameters.Contains("@sys_siteid")) {
                        cmd.Parameters.RemoveAt("@sys_siteid");
                    }
                    cmd.Parameters.Add(param);
                    cmd.CommandText = siteSql + " ORDER BY sys_mail_id DESC";
                    DataSet mails = LayUtilDA.GetDSCMD(cmd);
                    grid.DataSource = mails;
                    grid.DataBind();
                    // A saved sort is applied only when coming back to the list, and only if that
                    // column still exists in this grid.
                    if (ViewState["back"].ToString() == "true") {
                        string sortField = GetSortField(siteId);
                        if (sortField != "" && grid.Columns.FromKey(sortField) != null) {
                            grid.Behaviors.Sorting.SortedColumns.Add(sortField, GetSortAsc(siteId));
                        }
                    }
                    // This attribute is the key under which the sort and paging handlers store
                    // this grid's state.
                    grid.Attributes["Site"] = siteId;
                    tab.Controls.Add(grid);
                    tabs.Tabs.Add(tab);
                }
            }
            if (access == "1" || access == "2") {
                ContentTabItem defTab = new ContentTabItem();
                defTab.Text = "Default";
                tabIndexes["def"] = tabIndex;
                tabIndex++;
                WebDataGrid defGrid = GenDG(true);
                // "GlobalDefault" keys the Default tab's saved sort, and it cannot match a site
                // tab's key unless a site has that id.
                defGrid.Attributes["Site"] = "GlobalDefault";
                defGrid.Width = new Unit("995px");
                // This changes the shared sql text, which is safe because the site tabs above have
                // already run their queries.
                sql += " sys_siteid is null or sys_siteid='' ";
                cmd.CommandText = sql + " ORDER BY sys_mail_id DESC";
                defGrid.DataSource = LayUtilDA.GetDSCMD(cmd);
                defGrid.DataBind();
                if (ViewState["back"].ToString() == "true") {
                    string sortField = GetSortField("GlobalDefault");
                    if (sortField != "") {
                        defGrid.Behaviors.Sorting.SortedColumns.Add(sortField, GetSortAsc("GlobalDefault"));
                    }
                }
                defTab.Controls.Add(defGrid);
                tabs.Tabs.Add(defTab);
            }
            ctrlRoot.Controls.Add(tabs);
            tabs.ClientEvents.SelectedIndexChanged = "SiteTab_AfterSelectedTabChange";
            // The Hashtable indexer returns null for an unknown key. So when sys_siteid names no
            // tab (including the Default tab, whose key is "def"), the cookie index is used;
            // otherwise the tab for that site is selected.
            if (tabIndexes[ViewState["sys_siteid"].ToString()] == null) {
                tabs.SelectedIndex = GetCurSiteIndex();
            } else {
                tabs.SelectedIndex = (int)tabIndexes[ViewState["sys_siteid"].ToString()];
            }
        } else {
            WebDataGrid grid = GenDG(false);
            grid.Width = new Unit("1000px");
            // Here siteCount is above zero, so access is "1", "2" or "3" and AccessCondition
            // returns a clause, never null. For example, "1" gives "SELECT * FROM [mailin] WHERE
            // sys_siteid is null or sys_siteid='' ORDER BY sys_mail_id DESC".
            sql += AccessCondition(access);
            param = new SqlParameter();
            param.ParameterName = "@strUser";
            param.Direction = ParameterDirection.Input;
            param.Value = Session["User"].ToString();
            cmd.Parameters.Add(param);
            cmd.CommandText = sql + " ORDER BY sys_mail_id DESC";
            DataSet mails = LayUtilDA.GetDSCMD(cmd);
            grid.DataSource = mails;
            grid.DataBind();
            ctrlRoot.Controls.Add(grid);
        }
        return true;
    }

    /// <summary>
    /// Clears the placeholder before building, so a second call in the same request (as
    /// btnDel_Click makes after Page_Load) replaces the grids instead of adding a duplicate set.
    /// The bool result from GenDGControl is not used.
    /// </summary>
    private void LoadCtrl() {
        Control root = phCtrls;
        phCtrls.Controls.Clear();
        GenDGControl(root);
    }

    /// <summary>
    /// Adds a template column keyed by the data field when the grid lacks one. It then always sets
    /// the cell template and width, so calling it again for an existing key only refreshes those.
    /// Only the subject column gets left alignment.
    /// </summary>
    private void AddColumn(string strField, string strText, string strWidth, WebDataGrid dgResult) {
        TemplateDataField field = (TemplateDataField)dgResult.Columns[strField];
        if (field == null) {
            TemplateDataField newField = new TemplateDataField();
            newField.Key = strField;
            newField.Header.Text = strText;
            dgResult.Columns.Add(newField);
            if (strField == "sys_mail_subject") {
                newField.CssClass = "Col_Left";
            }
        }
        field = (TemplateDataField)dgResult.Columns[strField];
        field.ItemTemplate = new Cell(this, strField, strText);
        field.Width = new Unit(strWidth);
    }

    /// <summary>
    /// The access check runs again on the server before deleting, and &amp;&amp; means the delete
    /// is attempted only for a mail the user could see. On success the list is rebuilt and the
    /// dialog closed; otherwise the dialog stays open with the failure text.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e) {
        string mailId = textNameH.Text;
        if (CanAccessMail(mailId) && MailDA.DelMailIn(mailId)) {
            LoadCtrl();
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            return;
        }
        lbDelMSG.Text = "Failed to Delete.";
    }

    // The mails that the site access setting lets a user see: 1 those of no site, 2 those of the
    // user's sites or of no site, 3 those of the user's sites; null for any other value.
    private static string AccessCondition(string access) {
        if (access == "1") {
            return "sys_siteid is null or sys_siteid=''";
        } else if (access == "2") {
            return " sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) or sys_siteid is null or sys_siteid=''";
        } else if (access == "3") {
            return " sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) ";
        }
        return null;
    }

    private bool CanAccessMail(string mailId) {
        DataSet userInfo = UserDA.GetUserInfo(Session["User"].ToString());
        if (userInfo == null || userInfo.Tables.Count <= 0 || userInfo.Tables[0].Rows.Count <= 0) {
            return false;
        }
        string cond = AccessCondition(userInfo.Tables[0].Rows[0]["sys_emailaccesssite"].ToString());
        if (cond == null) {
            return false;
        }
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        // The access clause contains OR without outer brackets, so it is wrapped in parentheses;
        // without them the id test would bind only to the first alternative.
        cmd.CommandText = "SELECT sys_mail_id FROM [mailin] WHERE sys_mail_id=@mailid AND (" + cond + ")";
        cmd.Parameters.AddWithValue("@mailid", mailId);
        cmd.Parameters.AddWithValue("@strUser", Session["User"].ToString());
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        // Any returned row means the mail id satisfies the same condition the single-grid list
        // uses for this user.
        return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
    }

    /// <summary>
    /// The template that renders one cell for every row and column. It chooses a warning icon, a
    /// delete icon or a link to the mail from the field key it was built with.
    /// </summary>
    private class Cell : ITemplate {
        private UserEmailPending ParentPage;
        private string strField;
        private string strSysEmailNotExists;
        private string strText;

        public Cell(UserEmailPending pPage, string Field, string Text) {
            ParentPage = pPage;
            strField = Field;
            strText = Text;
        }

        public void InstantiateIn(Control container) {
            // The grid is bound to a DataSet, so each row's data item is a DataRowView whose
            // columns are read by name.
            DataRowView row = (DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem;
            if (strField == "Warning_Info") {
                strSysEmailNotExists = row["sys_emailnotexists"].ToString();
                if (strSysEmailNotExists.ToLower() == "true") {
                    ImageButton btnWarning = new ImageButton();
                    btnWarning.ImageUrl = "~/Application_Images/16x16/warning-sign-icon-16x16.png";
                    btnWarning.CommandArgument = row["sys_mail_id"].ToString();
                    btnWarning.OnClientClick = "return false;";
                    btnWarning.ToolTip = row["sys_mail_id"].ToString();
                    btnWarning.AlternateText = row["sys_mail_id"].ToString();
                    btnWarning.ID = "btnWarningInfo";
                    LayUtil.SetFont(btnWarning, ParentPage.Application);
                    container.Controls.Add(btnWarning);
                }
            } else if (strField == "Button_Delete") {
                ImageButton btnDelete = new ImageButton();
                btnDelete.ImageUrl = "~/Application_Images/16x16/delete_icon_16px.png";
                btnDelete.CommandArgument = row["sys_mail_id"].ToString();
                // The button only calls the client function and returns false, so clicking it
                // never posts back by itself; the mail id travels in CommandArgument, ToolTip and
                // AlternateText for that script to read.
                btnDelete.OnClientClick = "btnDelPre_Clicked(this);return false;";
                btnDelete.ToolTip = row["sys_mail_id"].ToString();
                btnDelete.AlternateText = row["sys_mail_id"].ToString();
                btnDelete.ID = "btnDel";
                LayUtil.SetFont(btnDelete, ParentPage.Application);
                container.Controls.Add(btnDelete);
            } else {
                HyperLink link = new HyperLink();
                link.NavigateUrl = "InMailInfo.aspx?sys_mail_id=" + row["sys_mail_id"].ToString();
                // The value passes through LayUtil.RplTm and is then HTML-encoded, so markup in a
                // sender name or subject is shown as text.
                link.Text = HttpUtility.HtmlEncode(LayUtil.RplTm(ParentPage.Application, row[strField].ToString()));
                link.ID = "hl" + strField;
                LayUtil.SetFont(link, ParentPage.Application);
                container.Controls.Add(link);
            }
        }
    }
}
