/*
 * Manages the recurring tasks of one schedule whose id is read from the query string into
 * ViewState. Each load rebinds the task grid; a task's dependency link stores its id in textIDH
 * and opens a dialog listing the schedule's other tasks with checkboxes from the nested template.
 * Changing a box writes the dependency through TaskDA at once, and htDepend tells the template
 * which boxes start checked.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

/// <summary>
///SchedulingTaskList 的类
///</summary>
public class SchedulingTaskList : global::System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {

    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected WebDataGrid dg;
    protected Label lbDelMSG;
    protected ImageButton btnDel;
    protected WebDialogWindow dialogDelConfirm;
    protected WebDataGrid dgTaskTemplateList;
    protected WebDialogWindow dialogSelDepend;
    protected TextBox textIDH;
    protected WebDialogWindow dialogHidden;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Ids the selected task depends on, each mapped to "true"; filled by InitDependList before the
    /// template binds and read by CheckDependTemplate.IsEnable.
    /// </summary>
    public Hashtable htDepend;

    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    protected void Page_Load(object sender, EventArgs e) {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack) {
            InitMyCtrl();
        }
        // Runs on every request, postbacks included, so the grid always shows the schedule's
        // current tasks.
        UpdateList();
        // While the dependency dialog is open its checkboxes are rebuilt from textIDH on each
        // load, so the same checkbox ids exist when their CheckedChanged events are raised.
        if (dialogSelDepend.WindowState != DialogWindowState.Hidden) {
            InitDependList(textIDH.Text);
        }
    }

    protected override void OnInit(EventArgs e) {
        base.OnInit(e);
        // Both grids share one row handler that reapplies the application font.
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgTaskTemplateList.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        LayUtil.SetFont(form1, Application);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e) {
        LayUtil.SetFont(form1, Application);
    }

    private void InitMyCtrl() {
        ViewState["sys_schedule_id"] = LayUtil.GetQueryString(Request, "sys_schedule_id");
        // A missing or non-numeric schedule id ends the response before any control is set up.
        if (!LayUtil.IsNumeric(ViewState["sys_schedule_id"].ToString())) {
            Response.End();
            return;
        }
        lbTTL.Text = "Manage Recurring " + Application["appactionterm"];
        dialogSelDepend.Header.CaptionText = "Select Depend " + Application["appactionterm"];
        dialogSelDepend.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        dg.Columns[1].Header.Text = Application["appactiontypeterm"].ToString();
        dgTaskTemplateList.Columns[0].Header.Text = "Recurring " + Application["appactionterm"].ToString() + " Name";
        dgTaskTemplateList.Columns[0].Header.Text = Application["appactionterm"] + " ID";
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList() {
        dg.ClearDataSource();
        string strScheduleId = ViewState["sys_schedule_id"].ToString();
        DataSet ds = TaskDA.GetScheduleTasks(strScheduleId);
        if (ds == null || ds.Tables.Count <= 0) {
            return;
        }
        dg.DataSource = ds;
        dg.DataBind();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e) {
        // Deletes the task whose id is in textIDH; on failure the message is shown and the dialog
        // is not hidden.
        string strId = textIDH.Text;
        if (!TaskDA.DelScheduleTask(strId)) {
            lbDelMSG.Text = "Failed to Delete.";
            return;
        }
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    public string GetURL(object obj) {
        return "SchedulingTaskInfo.aspx?sys_action_id=" + obj.ToString() + "&sys_schedule_id=" + ViewState["sys_schedule_id"];
    }

    /// <summary>
    /// Returns the ids the task depends on as a comma list, or "Click to Select" when there are
    /// none.
    /// </summary>
    public string GetDependency(object obj) {
        string strRtn = "Click to Select";
        string strId = obj.ToString();
        DataSet ds = TaskDA.GetDependedAction(strId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow dr in ds.Tables[0].Rows) {
                sb.Append(",");
                sb.Append(dr["sys_actiondependson_id"].ToString());
            }
            // Each id is prefixed with a comma, so the first character is dropped: ids 4 and 7
            // give ",4,7" and then "4,7".
            strRtn = sb.ToString().Substring(1);
        }
        return strRtn;
    }

    protected void btnDependencyClick(object sender, EventArgs e) {
        LinkButton btn = (LinkButton)sender;
        string strId = btn.CommandArgument;
        // textIDH keeps the task id across postbacks so Page_Load can rebuild the list for it.
        textIDH.Text = strId;
        InitDependList(strId);
        dialogSelDepend.WindowState = DialogWindowState.Normal;
    }

    private void InitDependList(string strId) {
        // An empty id means no task has been chosen, so htDepend and the grid are left as they
        // are.
        if (strId == "") {
            return;
        }
        htDepend = new Hashtable();
        DataSet ds = TaskDA.GetDependedAction(strId);
        if (ds != null && ds.Tables.Count > 0) {
            foreach (DataRow dr in ds.Tables[0].Rows) {
                htDepend[dr["sys_actiondependson_id"].ToString()] = "true";
            }
        }
        string strScheduleId = ViewState["sys_schedule_id"].ToString();
        DataSet dsOther = TaskDA.GetOtherTask(strScheduleId, strId);
        // Columns and the template are set before DataBind because the template creates each
        // checkbox while rows bind; the rows come from TaskDA.GetOtherTask.
        CreateDependColumns(strId);
        dgTaskTemplateList.Rows.Clear();
        dgTaskTemplateList.DataSource = dsOther;
        dgTaskTemplateList.DataBind();
    }

    private void CreateDependColumns(string strId) {
        TemplateDataField field = (TemplateDataField)dgTaskTemplateList.Columns["Depend"];
        if (field == null) {
            TemplateDataField newField = new TemplateDataField();
            newField.Key = "Depend";
            newField.Header.Text = "Depend";
            dgTaskTemplateList.Columns.Add(newField);
        }
        field = (TemplateDataField)dgTaskTemplateList.Columns["Depend"];
        // A fresh template on each call ties the checkboxes to the currently selected task id.
        field.ItemTemplate = new CheckDependTemplate(this, strId);
        field.Width = new Unit("5%");
    }

    /// <summary>
    /// Creates one checkbox per bound row of the other-tasks grid and writes each change straight
    /// through TaskDA.
    /// </summary>
    private class CheckDependTemplate : ITemplate {
        private SchedulingTaskList ParentPage;
        private string strId;

        public CheckDependTemplate(SchedulingTaskList pPage, string strName) {
            ParentPage = pPage;
            strId = strName;
        }

        public void InstantiateIn(Control container) {
            string strDependId = ((DataRowView)((TemplateContainer)container).DataItem)["sys_action_id"].ToString();
            if (strDependId != "") {
                CheckBox cb = new CheckBox();
                cb.Checked = IsEnable(strDependId);
                // The id joins the selected and listed task ids, e.g. "12_15", so it stays the
                // same across rebuilds for the same pair.
                cb.ID = strId + "_" + strDependId;
                cb.AutoPostBack = true;
                cb.Attributes.Add("DependId", strDependId);
                cb.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(cb);
            }
        }

        private bool IsEnable(string strDependId) {
            // Checked only when InitDependList put "true" in htDepend for this id.
            if (ParentPage.htDepend[strDependId] != null && ParentPage.htDepend[strDependId].ToString() == "true") {
                return true;
            }
            return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e) {
            CheckBox cb = (CheckBox)sender;
            string strDependId = cb.Attributes["DependId"].ToString();
            // Checking adds the dependency and clearing removes it; the task grid is then rebound
            // so GetDependency shows the new list.
            if (cb.Checked) {
                TaskDA.AddDepend2Id(strId, strDependId);
            } else {
                TaskDA.RmvDependFrmId(strId, strDependId);
            }
            ParentPage.UpdateList();
        }
    }
}

#pragma warning restore 1591
