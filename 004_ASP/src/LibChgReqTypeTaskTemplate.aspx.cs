/*
 * Lists the task templates attached to one change request type, named in the query string, and
 * lets an admin open, delete or set dependencies between them. The type id is kept in ViewState
 * and drives every data call. The main grid is rebound on every request. The dependency dialog
 * holds a second grid whose checkbox column is built by CheckDependTemplate, which reads htDepend,
 * filled by InitDependList just before binding. The action being edited is kept in textIDH, so the
 * dialog grid and its checkboxes can be rebuilt on each postback while the dialog is open.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;

public partial class LibChgReqTypeTaskTemplate : System.Web.UI.Page
{
    /// <summary>
    /// Set of depended-on action ids, each mapped to "true", for the action whose dependencies are
    /// being edited. InitDependList rebuilds it and CheckDependTemplate reads it while rows bind;
    /// it stays null on requests where InitDependList is not reached.
    /// </summary>
    public Hashtable htDepend;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        // Rebinds on every request, not only the first, so the grid reflects dependency and delete
        // changes made in the same round trip.
        UpdateList();
        // While the dependency dialog is open, its checkboxes are dynamic controls that must be
        // recreated on each postback before their CheckedChanged events can be raised; textIDH
        // supplies the action id chosen earlier.
        if (dialogSelDepend.WindowState.ToString() != DialogWindowState.Hidden.ToString())
        {
            InitDependList(textIDH.Text);
        }
    }

    #region Database Binding
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Both grids share one row handler, which reapplies the application font as each row is
        // initialised.
        dg.InitializeRow += dg_InitializeRow;
        dgTaskTemplateList.InitializeRow += dg_InitializeRow;
        LayUtil.SetFont(this.form1, Application);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }
    #endregion

    private void InitMyCtrl()
    {

        // The type id is read once from the query string and kept in ViewState, because later
        // postbacks, UpdateList and GetURL read it from there. An empty id ends the response, so
        // none of the controls below are set up.
        ViewState["sys_change_requesttype_id"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_change_requesttype_id"));
        if (ViewState["sys_change_requesttype_id"].ToString() == "")
        {
            Response.End(); return;
        }

        lbTTL.Text = "Manage '" + Server.HtmlEncode(ViewState["sys_change_requesttype_id"].ToString()) + "' " + Application["appactionterm"] + " Templates";

        dialogSelDepend.Header.CaptionText = "Select Depend " + Application["appactionterm"];

        // All dialogs start hidden. Whether the dependency dialog is hidden is what Page_Load
        // checks before rebuilding the dependency grid.
        dialogSelDepend.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;

        dg.Columns[1].Header.Text = Application["appactiontypeterm"].ToString();

        dgTaskTemplateList.Columns[0].Header.Text = Application["appactionterm"].ToString() + " Name";
        dgTaskTemplateList.Columns[0].Header.Text = Application["appactionterm"] + " ID";

        LayUtil.SetFont(this.form1, Application);
    }

    #region - Database Binding -
    /// <summary>
    /// Binds the tasks of the current type to dg; a null result, or one with no tables, leaves the
    /// grid cleared and empty.
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();

        string strTypeId = ViewState["sys_change_requesttype_id"].ToString();
        DataSet ds = TaskDA.GetChgReqTypeTasks(strTypeId);

        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                dg.DataSource = ds;
                dg.DataBind();
            }
        }
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // Deletes the action whose id sits in textIDH. On failure the message is shown and the
        // confirm dialog keeps its state; on success the dialog is hidden and the list rebound.
        string strId = textIDH.Text;

        if (!TaskDA.DelScheduleTask(strId))
        {
            lbDelMSG.Text = "Failed to Delete.";
            return;
        }

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// Builds the link to the task info page. The action id is appended as given while the type id
    /// is URL-encoded, e.g. action 7 of type "A B" gives
    /// ...?sys_action_id=7&amp;sys_change_requesttype_id=A+B.
    /// </summary>
    public string GetURL(object obj)
    {
        return "LibChgReqTypeTaskTemplateTaskInfo.aspx?sys_action_id=" + obj.ToString() + "&sys_change_requesttype_id=" + Server.UrlEncode(ViewState["sys_change_requesttype_id"].ToString());
    }

    /// <summary>
    /// Returns the depended-on action ids of one action as a comma list, or "Click to Select" when
    /// there are none. Each id is prefixed with a comma and the first character is then dropped, so
    /// ids 3 and 9 give ",3,9" and then "3,9".
    /// </summary>
    public string GetDependency(object obj)
    {
        string str = "Click to Select";
        string strId = obj.ToString();
        DataSet ds = TaskDA.GetDependedAction(strId);

        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    StringBuilder strBD = new StringBuilder();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        strBD.Append(",");
                        strBD.Append(dr["sys_actiondependson_id"].ToString());
                    }
                    str = strBD.ToString().Substring(1);
                }
            }
        }
        return str;
    }

    // Show Dependency
    protected void btnDependencyClick(object sender, EventArgs e)
    {
        // The clicked row's action id comes from CommandArgument; storing it in textIDH lets
        // Page_Load rebuild the same dependency grid on later postbacks.
        LinkButton lbtn = (LinkButton)sender;
        string strId = lbtn.CommandArgument;
        textIDH.Text = strId;
        InitDependList(strId);
        dialogSelDepend.WindowState = DialogWindowState.Normal;
    }

    /// <summary>
    /// Fills htDepend, then binds the dialog grid for the same type and action. Order matters: the
    /// set and the column template must be ready before DataBind, because each checkbox reads
    /// htDepend as it is created. An empty id returns at once and leaves htDepend and the grid
    /// untouched.
    /// </summary>
    private void InitDependList(string strId)
    {
        if (strId == "")
        {
            return;
        }
        htDepend = new Hashtable();

        // Get Dependency
        DataSet ds = TaskDA.GetDependedAction(strId);
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Hashtable.Add throws if the same depended-on id is returned twice.
                    htDepend.Add(dr["sys_actiondependson_id"].ToString(), "true");
                }
            }
        }

        string strTypeId = ViewState["sys_change_requesttype_id"].ToString();
        DataSet dsTask = TaskDA.GetChgReqTypeOtherTask(strTypeId, strId);

        // Gives the checkbox column a template bound to this action id before the rows are bound.
        CreateDependColumns(strId);

        dgTaskTemplateList.Rows.Clear();
        dgTaskTemplateList.DataSource = dsTask;
        dgTaskTemplateList.DataBind();
    }

    /// <summary>
    /// Adds the Depend column on first use only, found by key. It then always swaps in a fresh
    /// template carrying the current action id, so rows bound afterwards create checkboxes for that
    /// action.
    /// </summary>
    private void CreateDependColumns(string strId)
    {
        TemplateDataField myCbColumn = (TemplateDataField)dgTaskTemplateList.Columns["Depend"];
        if (myCbColumn == null)
        {
            TemplateDataField colDep = new TemplateDataField();
            colDep.Key = "Depend";
            colDep.Header.Text = "Depend";
            dgTaskTemplateList.Columns.Add(colDep);
        }
        myCbColumn = (TemplateDataField)dgTaskTemplateList.Columns["Depend"];
        CheckDependTemplate pCheckTempl = new CheckDependTemplate(this, strId);
        myCbColumn.ItemTemplate = pCheckTempl;
        myCbColumn.Width = new Unit("5%");

    }

    /// <summary>
    /// Builds one auto-postback checkbox per dialog row. Checking it records that action strId
    /// depends on the row's action; unchecking it removes that link.
    /// </summary>
    private class CheckDependTemplate : ITemplate
    {
        private LibChgReqTypeTaskTemplate ParentPage;
        private string strId;

        public CheckDependTemplate(LibChgReqTypeTaskTemplate pPage, string strName)
        {
            ParentPage = pPage;
            strId = strName;
        }

        /// <summary>
        /// Rows with an empty sys_action_id get no checkbox. The ID joins both ids, e.g. action 12
        /// and row 7 give "12_7", so the checkbox gets the same ID when the grid is rebuilt on
        /// postback.
        /// </summary>
        public void InstantiateIn(Control container)
        {
            TemplateContainer mytemplateContainer = (TemplateContainer)container;
            string strSelVal = ((DataRowView)mytemplateContainer.DataItem)["sys_action_id"].ToString();

            if (strSelVal != "")
            {
                CheckBox cbBtn = new CheckBox();
                cbBtn.Checked = IsEnable(strSelVal);
                cbBtn.ID = strId + "_" + strSelVal;
                cbBtn.AutoPostBack = true;
                cbBtn.Attributes.Add("DependId", strSelVal);
                cbBtn.CheckedChanged += CheckBtn_CheckedChanged;
                container.Controls.Add(cbBtn);
            }
        }

        /// <summary>
        /// True only when the row's id was loaded into htDepend with the value "true".
        /// </summary>
        private bool IsEnable(string strDependId)
        {
            if (ParentPage.htDepend[strDependId] != null &&
                ParentPage.htDepend[strDependId].ToString() == "true")
            {
                return true;
            }
            return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Get the depended-on id from the 
            // dynamically generated Checkbox
            CheckBox sendbtn = (CheckBox)sender;
            string strDependId = sendbtn.Attributes["DependId"].ToString();

            // Writes the change at once, then rebinds the main grid so its dependency text from
            // GetDependency shows the new list.
            if (sendbtn.Checked)
            {
                TaskDA.AddDepend2Id(strId, strDependId);
            }
            else
            {
                TaskDA.RmvDependFrmId(strId, strDependId);
            }
            ParentPage.UpdateList();
        }
    }
    #endregion
}
