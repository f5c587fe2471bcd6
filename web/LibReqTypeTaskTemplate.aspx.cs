/*
 * Lists the task templates of one request type in grid dg and lets an admin delete a template or
 * edit which other templates it depends on. The request type id comes from the query string once
 * and is kept in ViewState for every later postback. Clicking a row's dependency link stores that
 * task id in textIDH, fills htDepend with its current dependencies, and binds the type's other
 * tasks into dgTaskTemplateList through a checkbox column built in code. Each checkbox posts back,
 * then adds or removes one dependency and rebinds dg. Because that column is built in code,
 * Page_Load rebuilds it on each postback while the dialog is visible.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Data.SqlClient;
using System.Text;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;


public partial class LibReqTypeTaskTemplate : System.Web.UI.Page
{
    /// <summary>
    /// Keys are the ids the selected task depends on, each mapped to "true". InitDependList fills
    /// it and CheckDependTemplate.IsEnable reads it; it stays null until InitDependList runs with a
    /// non-empty id.
    /// </summary>
    public Hashtable htDepend = null;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        // Runs on postbacks too, so dg is rebound on every request.
        UpdateList();
        // The checkbox column and its checkboxes are not restored from view state, so they are
        // recreated here for the same task id while the dialog is open, letting their
        // CheckedChanged handlers run.
        if (dialogSelDepend.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
            InitDependList(textIDH.Text);

    }


    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // Both grids share one handler, which reapplies the font as each row is initialized.
        this.dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        this.dgTaskTemplateList.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);

        LayUtil.SetFont(this.form1, Application);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }



    private void InitMyCtrl()
    {
        // Every later use of the request type id, including GetURL and UpdateList, reads it back
        // from ViewState.
        ViewState["sys_requesttype_id"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_requesttype_id"));

        // An empty id ends the response before any control is set up.
        if (ViewState["sys_requesttype_id"].ToString() == "")
        {
            Response.End();
        }

        lbTTL.Text = "Manage '" + Server.HtmlEncode(ViewState["sys_requesttype_id"].ToString()) + "' " + Application["appactionterm"] + " Templates";
        dialogSelDepend.Header.CaptionText = "Select Depend " + Application["appactionterm"];
       
        // All three dialogs start hidden; Page_Load checks dialogSelDepend's state on later
        // postbacks.
        dialogSelDepend.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        this.dg.Columns[1].Header.Text = Application["appactiontypeterm"].ToString();

        this.dgTaskTemplateList.Columns[0].Header.Text = Application["appactionterm"].ToString() + " Name";
        this.dgTaskTemplateList.Columns[0].Header.Text = Application["appactionterm"] + " ID";

        LayUtil.SetFont(this.form1, Application);
    }

    /// <summary>
    /// Clears dg and rebinds it to the type's tasks; a null result or one with no tables leaves dg
    /// cleared and empty.
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();
        String sys_requesttype_id = ViewState["sys_requesttype_id"].ToString();

        DataSet dsUserList = TaskDA.GetReqTypeTasks(sys_requesttype_id);
        if (null == dsUserList) return;
        if (dsUserList.Tables.Count <= 0) return;

        dg.DataSource = dsUserList;
        dg.DataBind();
    }

    /// <summary>
    /// Deletes the task whose id is in textIDH. On failure the confirm dialog stays open with a
    /// message; on success it is hidden and dg is refreshed.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        String strId = textIDH.Text;

        if (!TaskDA.DelScheduleTask(strId))
        {
            lbDelMSG.Text = "Failed to Delete.";
        }
        else
        {
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            UpdateList();
        }
    }

    /// <summary>
    /// The action id is appended as given and the type id is URL-encoded, so 42 and "A B" give
    /// "...?sys_action_id=42&amp;sys_requesttype_id=A+B".
    /// </summary>
    public string GetURL(object obj)
    {
        return "LibReqTypeTaskTemplateTaskInfo.aspx?sys_action_id=" 
            + obj.ToString() + "&sys_requesttype_id=" + Server.UrlEncode(ViewState["sys_requesttype_id"].ToString());
    }

    /// <summary>
    /// Returns the depended-on ids joined by commas, or "Click to Select" when there are none.
    /// </summary>
    public string GetDependency(object obj)
    {
        string result = "Click to Select";
        string strId = obj.ToString();

        DataSet dsList = TaskDA.GetDependedAction(strId);
        if ((dsList != null) && (dsList.Tables.Count > 0) && (dsList.Tables[0].Rows.Count > 0))
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow drData in dsList.Tables[0].Rows)
            {
                sb.Append(",");
                sb.Append(drData["sys_actiondependson_id"].ToString());                    
            }
            // Each id was preceded by a comma, so the first character is dropped: ids 3 and 7
            // build ",3,7" and return "3,7".
            result = sb.ToString().Substring(1);
        }
        return result;
    }

    protected void btnDependencyClick(object sender, EventArgs e)
    {
        LinkButton btnDelête = (LinkButton)sender;
        string strId = btnDelête.CommandArgument;
        // Keeping the id in textIDH lets Page_Load rebuild the dialog grid for the same task on
        // later postbacks.
        textIDH.Text = strId;
        InitDependList(strId);
        dialogSelDepend.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;


    }




    /// <summary>
    /// An empty id returns without building anything. Hashtable.Add throws if the same depended-on
    /// id appears twice in the result.
    /// </summary>
    private void InitDependList(string strId)
    {
        if (strId == "") return;

        htDepend = new Hashtable();
        DataSet dsList = TaskDA.GetDependedAction(strId);
        if ((dsList != null) && (dsList.Tables.Count > 0))
        {
            foreach (DataRow drData in dsList.Tables[0].Rows)
            {
                htDepend.Add(drData["sys_actiondependson_id"].ToString(), "true");                
            }
        }

        String sys_requesttype_id = ViewState["sys_requesttype_id"].ToString();
        DataSet dsUserList = TaskDA.GetReqTypeOtherTask(sys_requesttype_id, strId);
        
        //Create template field
        CreateDependColumns(strId);

        //clear grid before binding
        this.dgTaskTemplateList.Rows.Clear();
        // Binding comes after CreateDependColumns, so each row instantiates a checkbox tied to the
        // current task id.
        this.dgTaskTemplateList.DataSource = dsUserList;
        this.dgTaskTemplateList.DataBind();
    }

    /// <summary>
    /// Adds the "Depend" column only once. Each call replaces its ItemTemplate with one bound to
    /// the given id, so the checkboxes act for the task now selected.
    /// </summary>
    private void CreateDependColumns(string strId)
    {
        TemplateDataField oDependColumn;
        oDependColumn = (TemplateDataField)dgTaskTemplateList.Columns["Depend"];
        if (oDependColumn == null)
        {
            //create new column
            TemplateDataField tDependColumn = new TemplateDataField();
            tDependColumn.Key = "Depend";
            tDependColumn.Header.Text = "Depend";

            dgTaskTemplateList.Columns.Add(tDependColumn);

        }
        oDependColumn = (TemplateDataField)dgTaskTemplateList.Columns["Depend"];
        oDependColumn.ItemTemplate = new CheckDependTemplate(this, strId);
        oDependColumn.Width = new Unit("5%");
    }



    /// <summary>
    /// Builds one checkbox per bound row, using the parent page for htDepend and UpdateList.
    /// </summary>
    private class CheckDependTemplate : ITemplate
    {
        LibReqTypeTaskTemplate ParentPage;
        string strId;

        public CheckDependTemplate(LibReqTypeTaskTemplate pPage, string strName)
        {
            ParentPage = pPage;
            strId = strName;
        }


        #region ITemplate Members

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // The container's DataItem is a DataRowView of the bound row, whose sys_action_id is
            // the candidate dependency.
            string strDependId = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_action_id"].ToString();

            // Rows with an empty id get no checkbox.
            if (strDependId != "")
            {
                CheckBox cbDependId = new CheckBox();

                cbDependId.Checked = IsEnable(strDependId);
                // Joining both ids, for example "12_15", gives each row an ID that is unique for
                // the task and the same on the next postback.
                cbDependId.ID = strId + "_" + strDependId;
                cbDependId.AutoPostBack = true;
                // The attribute lets the handler read the id back without parsing the control ID.
                cbDependId.Attributes.Add("DependId", strDependId);
                cbDependId.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);

                container.Controls.Add(cbDependId);

            }
        }


        /// <summary>
        /// Returns true only when htDepend holds the id with the value "true".
        /// </summary>
        private bool IsEnable(string strDependId)
        {
            if ((null != ParentPage.htDepend[strDependId]) 
                && (ParentPage.htDepend[strDependId].ToString() == "true"))
                return true;

            return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkDepend = (CheckBox)sender;
            string strDependId = chkDepend.Attributes["DependId"].ToString();

            // Checking adds the dependency from strId to the row's task and unchecking removes it;
            // the rebind of dg then shows the change through GetDependency.
            if (chkDepend.Checked)
            {
                TaskDA.AddDepend2Id(this.strId, strDependId);
            }
            else
            {
                TaskDA.RmvDependFrmId(this.strId, strDependId);
            }

            ParentPage.UpdateList();
        }

        #endregion
    }



}
