/*
 * Lists the task templates of one change request type and lets the user delete a template or edit
 * which other templates it depends on. The type id comes from the query string and is kept in
 * ViewState. The main grid is rebound from TaskDA on every request. Clicking a dependency link
 * stores that template's id in textIDH and opens a dialog whose grid shows the type's other
 * templates with a checkbox column built in code. Because that column's template exists only in
 * code, the dialog grid is rebuilt on each postback while the dialog is open, so the checkboxes
 * exist again when their change events fire. Each checkbox change writes one dependency at once
 * and rebinds the main grid.
 */
using System;
using System.Data;
using System.Text;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class LibChgReqTypeTaskTemplate : System.Web.UI.Page
{
    /// <summary>
    /// Ids the current template already depends on, each mapped to the string "true".
    /// InitDependList fills it and CheckDependTemplate.IsEnable reads it during the dialog grid's
    /// DataBind, so it must be filled before that bind.
    /// </summary>
    public Hashtable htDepend = null;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        // Runs on every request; on the first request InitMyCtrl must store the type id in
        // ViewState before this point.
        UpdateList();

        // textIDH still holds the template id chosen when the dialog was opened, so the checkbox
        // grid is rebuilt for that template.
        if (dialogSelDepend.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
        {
            InitDependList(textIDH.Text);
        }        
    }


    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // initialize row event
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
        // Both grids share one row handler, which only reapplies the page font.
        dgTaskTemplateList.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);

        LayUtil.SetFont(form1, Application);
    }


    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }


    private void InitMyCtrl()
    {
        // An empty type id ends the response before any control is set up.
        this.ViewState["sys_change_requesttype_id"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_change_requesttype_id"));

        if (this.ViewState["sys_change_requesttype_id"].ToString() == "")
        {
            Response.End();
            return;
        }
        else
        {
            // The type id is HTML-encoded in the title, while GetURL URL-encodes it for links.
            lbTTL.Text = "Manage '" + HttpUtility.HtmlEncode(this.ViewState["sys_change_requesttype_id"].ToString()) + "' " + Application["appactionterm"] + " Templates";

            dialogSelDepend.Header.CaptionText = "Select Depend " + Application["appactionterm"];
            dialogSelDepend.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

            dg.Columns[1].Header.Text = Application["appactiontypeterm"].ToString();

            dgTaskTemplateList.Columns[0].Header.Text = Application["appactionterm"].ToString() + " Name";
            dgTaskTemplateList.Columns[0].Header.Text = Application["appactionterm"] + " ID";  

            LayUtil.SetFont(form1, Application);
        }
    }


    private void UpdateList()
    {
        // The grid is cleared first, so it stays empty when the query returns null or no table.
        dg.ClearDataSource();

        string strId = this.ViewState["sys_change_requesttype_id"].ToString();
        DataSet ds = TaskDA.GetChgReqTypeTasks(strId);
        if (ds == null || ds.Tables.Count < 1) return;

        dg.DataSource = ds;
        dg.DataBind();
    }


    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // Uses the template id held in textIDH. On failure the confirm dialog stays open showing
        // the error text; on success it closes and the list is rebound.
        string strId = this.textIDH.Text;
        if (!TaskDA.DelScheduleTask(strId))
        {
            lbDelMSG.Text = "Failed to Delete.";            
            return;
        }
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }


    public string GetURL(object obj)
    {
        // The action id is appended as it is, while the type id is URL-encoded.
        return "LibChgReqTypeTaskTemplateTaskInfo.aspx?sys_action_id=" + obj.ToString() + "&sys_change_requesttype_id=" + Server.UrlEncode(this.ViewState["sys_change_requesttype_id"].ToString());
    }


    /// <summary>
    /// Returns the depended ids as a comma-separated list, or "Click to Select" when there are
    /// none. Each id is written after a comma and the first character is then dropped: ids 4 and 7
    /// give ",4,7" and then "4,7".
    /// </summary>
    public string GetDependency(object obj)
    {
        string strValue = "Click to Select";
        string strId = obj.ToString();

        DataSet ds = TaskDA.GetDependedAction(strId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                sb.Append(",");
                sb.Append(dr["sys_actiondependson_id"].ToString());
            }
            strValue = sb.ToString().Substring(1);
        }
        return strValue;
    }


    protected void btnDependencyClick(object sender, EventArgs e)
    {
        LinkButton lbTemp = (LinkButton)sender;
        // The link's CommandArgument carries the template id, which is kept in textIDH so later
        // postbacks can rebuild the dialog for it.
        string strId = lbTemp.CommandArgument;
        this.textIDH.Text = strId;

        InitDependList(strId);

        this.dialogSelDepend.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }


    private void InitDependList(string strId)
    {
        // An empty id leaves both htDepend and the dialog grid unchanged.
        if (strId == "") return;

        // Rebuilt from the database on every call, so the checkboxes always show the stored
        // dependencies. Hashtable.Add throws on a duplicate key, so each depended id has to appear
        // once in the result.
        htDepend = new Hashtable();   // key Id, value true or false     
        DataSet ds = TaskDA.GetDependedAction(strId);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                htDepend.Add(dr["sys_actiondependson_id"].ToString(), "true");
            }
        }

        string strTypeId = this.ViewState["sys_change_requesttype_id"].ToString();
        DataSet dsTemplates = TaskDA.GetChgReqTypeOtherTask(strTypeId,strId);

        // Add depend column
        CreateDependColumns(strId);

        dgTaskTemplateList.Rows.Clear();
        dgTaskTemplateList.DataSource = dsTemplates;
        dgTaskTemplateList.DataBind();
    }


   /// <summary>
   /// The Depend column is added only once, but its ItemTemplate is replaced on every call so that
   /// each checkbox is tied to the current template id.
   /// </summary>
   private void CreateDependColumns(string strId)
     {
        Infragistics.Web.UI.GridControls.TemplateDataField l_objCustomCheckBoxColumn;
        l_objCustomCheckBoxColumn = (Infragistics.Web.UI.GridControls.TemplateDataField)dgTaskTemplateList.Columns["Depend"];
        if (l_objCustomCheckBoxColumn == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField column = new Infragistics.Web.UI.GridControls.TemplateDataField();
            column.Key = "Depend";
            column.Header.Text = "Depend";
            dgTaskTemplateList.Columns.Add(column);
        }

        l_objCustomCheckBoxColumn = (Infragistics.Web.UI.GridControls.TemplateDataField)dgTaskTemplateList.Columns["Depend"];
        l_objCustomCheckBoxColumn.ItemTemplate = new CheckDependTemplate(this, strId);
        l_objCustomCheckBoxColumn.Width = new Unit("5%");
    }


    /// <summary>
    /// Puts one auto-postback checkbox in each row of the dialog grid, checked when that row's
    /// action id is a key in the parent page's htDepend with the value "true".
    /// </summary>
    class CheckDependTemplate : ITemplate
    {
        LibChgReqTypeTaskTemplate ParentPage;
        string strId = null;
        public CheckDependTemplate(LibChgReqTypeTaskTemplate pPage, string strName) // constructor
        {
            ParentPage = pPage;
            strId = strName;
        }

        void ITemplate.InstantiateIn(Control container)
        {
            // Rows whose action id is empty get no checkbox.
            string strDependId = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_action_id"].ToString();
            if (strDependId != "")
            {
                CheckBox chkBox = new CheckBox();
                chkBox.Checked = IsEnable(strDependId);

                // The id joins the current template id and the row's id, for example "12_15", so
                // it is the same when the grid is rebuilt on postback and the posted checked state
                // can be matched to it.
                chkBox.ID = strId + "_" + strDependId;
                chkBox.AutoPostBack = true;
                // The row id is also kept as an attribute, because the change handler reads it
                // back from there.
                chkBox.Attributes.Add("DependId", strDependId);
                chkBox.CheckedChanged += new EventHandler(this.CheckBtn_CheckedChanged);
                container.Controls.Add(chkBox);
            }   
        }

        private bool IsEnable(string strDependId)
        {
            if (ParentPage.htDepend[strDependId] != null && ParentPage.htDepend[strDependId].ToString() == "true")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Writes the single dependency pair to the database at once, then rebinds the main grid so
        /// its dependency text shows the change; htDepend is not touched here.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkBox = (CheckBox)sender;
            string strDependId = chkBox.Attributes["DependId"].ToString();
            if (chkBox.Checked)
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
}
