/*
 * Lets an administrator manage the task templates of one request type, whose id comes from the
 * query string on the first request and is kept in ViewState. Every request checks the admin login
 * and rebinds the main grid `dg`, where each row can be deleted or have its dependencies edited. A
 * dependency link stores the chosen task id in `textIDH` and opens `dialogSelDepend`. That dialog
 * lists the type's other tasks with one auto-postback checkbox each, ticked from the shared
 * `htDepend` table. Ticking or clearing a box adds or removes that dependency through `TaskDA`,
 * then the main grid is refreshed.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebTab;

using System.Web.UI.WebControls.Expressions;
using Infragistics.WebUI.UltraWebNavigator;
using Infragistics.WebUI.WebDataInput;

using System.Data.SqlClient;
using Telerik.Web.UI;

public partial class LibReqTypeTaskTemplate : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            // ViewState is filled only on the first request; every later method reads
            // `sys_requesttype_id` from ViewState and relies on it surviving postbacks.
            InitMyCtrl();
        }

        // The main grid is rebound on every request, postbacks included; event handlers that
        // change data call UpdateList again after their change.
        UpdateList();

        // While the dependency dialog is open, its grid and checkbox template are rebuilt from the
        // id in `textIDH`, so the checkboxes exist again when their CheckedChanged events are
        // raised.
        if (dialogSelDepend.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
        {
            InitDependList(textIDH.Text);
        }
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // Both grids share one row handler, which reapplies the configured font as each row is
        // initialized.
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
        dgTaskTemplateList.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);

        LayUtil.SetFont(form1, Application);
    }

    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    private void InitMyCtrl()
    {
        // The id is URL-decoded before it is stored, and GetURL encodes it again when building
        // links.
        this.ViewState["sys_requesttype_id"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_requesttype_id"));

        // Without a request type id there is nothing to list, so the response is ended at once.
        if (this.ViewState["sys_requesttype_id"].ToString() == "")
        {
            Response.End();
            return;
        }

        // The id is HTML-encoded because it is placed into label text; `appactionterm` supplies
        // the configurable word used for tasks.
        lbTTL.Text = "Manage '" + Server.HtmlEncode(this.ViewState["sys_requesttype_id"].ToString()) + "' " + Application["appactionterm"] + " Templates";

        dialogSelDepend.Header.CaptionText = "Select Depend " + Application["appactionterm"];

        dialogSelDepend.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        dg.Columns[1].Header.Text = Application["appactiontypeterm"].ToString();
        dgTaskTemplateList.Columns[0].Header.Text = Application["appactionterm"].ToString() + " Name";
        dgTaskTemplateList.Columns[0].Header.Text = Application["appactionterm"] + " ID";

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        string strID = this.ViewState["sys_requesttype_id"].ToString();

        // If no DataSet or no table comes back, the grid is left empty after the ClearDataSource
        // call above.
        DataSet ds = TaskDA.GetReqTypeTasks(strID);
        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }

        dg.DataSource = ds;
        dg.DataBind();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // `textIDH` holds the id of the task chosen for deletion; on failure the confirm dialog
        // stays open and shows the message.
        string strID = textIDH.Text;
        bool bCheck = TaskDA.DelScheduleTask(strID);
        if (!bCheck)
        {
            lbDelMSG.Text = "Failed to Delete.";
            return;
        }

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// Builds the link to a task's detail page; `obj` is the row's action id, and the request type
    /// id is carried along so that page knows its parent.
    /// </summary>
    public string GetURL(Object obj)
    {
        return "LibReqTypeTaskTemplateTaskInfo.aspx?sys_action_id=" + obj.ToString()
            + "&sys_requesttype_id=" + Server.UrlEncode(this.ViewState["sys_requesttype_id"].ToString());
    }
    /// <summary>
    /// Returns the ids a task depends on, joined by commas, or "Click to Select" when there are
    /// none; e.g. rows 3 and 7 build ",3,7", and Substring(1) drops the leading comma to give
    /// "3,7".
    /// </summary>
    public string GetDependency(Object obj)
    {
        string strReturn = "Click to Select";
        string strID = obj.ToString();

        DataSet ds = TaskDA.GetDependedAction(strID);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                sb.Append(",");
                sb.Append(dr["sys_actiondependson_id"].ToString());
            }
            strReturn = sb.ToString().Substring(1);
        }

        return strReturn;
    }
    protected void btnDependencyClick(object sender, EventArgs e)
    {
        LinkButton btn = (LinkButton)sender;
        string strArg = btn.CommandArgument;

        // The task id is kept in `textIDH` so Page_Load can rebuild this list on the checkbox
        // postbacks that follow.
        textIDH.Text = strArg;
        InitDependList(strArg);

        dialogSelDepend.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }
    /// <summary>
    /// Maps each dependson id of the task being edited to "true"; InitDependList fills it and
    /// CheckDependTemplate.IsEnable reads it.
    /// </summary>
    public Hashtable htDepend;
    private void InitDependList(string strId)
    {
        // An empty id means no task has been chosen yet, so neither the table nor the grid is
        // built.
        if (strId == "")
        {
            return;
        }

        htDepend = new Hashtable();
        DataSet ds = TaskDA.GetDependedAction(strId);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Hashtable.Add throws ArgumentException if the same dependson id appears twice in
                // the result.
                htDepend.Add(dr["sys_actiondependson_id"].ToString(), "true");
            }
        }

        string strorg_id = this.ViewState["sys_requesttype_id"].ToString();
        DataSet dsEmail = TaskDA.GetReqTypeOtherTask(strorg_id, strId);

        // The template column must be in place before DataBind so a checkbox is instantiated for
        // each bound row.
        CreateDependColumns(strId);
        dgTaskTemplateList.Rows.Clear();
        dgTaskTemplateList.DataSource = dsEmail;
        dgTaskTemplateList.DataBind();
    }
    private void CreateDependColumns(string strId)
    {
        Infragistics.Web.UI.GridControls.TemplateDataField col =
            (Infragistics.Web.UI.GridControls.TemplateDataField)dgTaskTemplateList.Columns["Depend"];
        // The column is added only once per grid, but its template is replaced on every call so it
        // carries the current task id.
        if (col == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField tdf =
                new Infragistics.Web.UI.GridControls.TemplateDataField();

            tdf.Key = "Depend";
            tdf.Header.Text = "Depend";
            dgTaskTemplateList.Columns.Add(tdf);
        }

        col = (Infragistics.Web.UI.GridControls.TemplateDataField)dgTaskTemplateList.Columns["Depend"];
        col.ItemTemplate = new CheckDependTemplate(this, strId);
        col.Width = new Unit("5%");
    }

    /// <summary>
    /// Item template that puts one checkbox into each row of the dependency grid; checking it makes
    /// the edited task (`strId`) depend on that row's task.
    /// </summary>
    private class CheckDependTemplate : ITemplate
    {
        private LibReqTypeTaskTemplate ParentPage;
        private string strId = "";

        public CheckDependTemplate(LibReqTypeTaskTemplate pPage, string strName)
        {
            ParentPage = pPage;
            strId = strName;
        }

        public void InstantiateIn(Control container)
        {
            // The container's DataItem is the bound DataRowView; rows with an empty
            // `sys_action_id` get no checkbox.
            string strOrgId = ((DataRowView)(((Infragistics.Web.UI.TemplateContainer)container).DataItem))["sys_action_id"].ToString();
            if (strOrgId == "")
            {
                return;
            }

            CheckBox pCheck = new CheckBox();
            pCheck.Checked = IsEnable(strOrgId);
            // The ID joins the edited task id and the row's task id, e.g. task 12 and row 7 give
            // "12_7".
            pCheck.ID = strId + "_" + strOrgId;
            pCheck.AutoPostBack = true;
            // The row's task id travels in an attribute that the handler reads back; the template
            // sets it again whenever it is rebuilt on postback.
            pCheck.Attributes.Add("DependId", strOrgId);
            pCheck.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);

            container.Controls.Add(pCheck);
        }

        /// <summary>
        /// True only when `htDepend` maps the id to the string "true".
        /// </summary>
        private bool IsEnable(string strDependId)
        {
            if (ParentPage.htDepend[strDependId] != null
                && ParentPage.htDepend[strDependId].ToString() == "true")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected void CheckBtn_CheckedChanged(Object sender, EventArgs e)
        {
            CheckBox pCheck = (CheckBox)sender;

            string strDependId = pCheck.Attributes["DependId"].ToString();

            // Checked adds the dependency of `strId` on the row's task; unchecked removes it.
            if (pCheck.Checked)
            {
                TaskDA.AddDepend2Id(strId, strDependId);
            }
            else
            {
                TaskDA.RmvDependFrmId(strId, strDependId);
            }

            // The main grid is refreshed so its dependency column shows the new list.
            ParentPage.UpdateList();
        }
    }

}
