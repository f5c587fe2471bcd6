/*
 * An administrator page lists problem statuses in a grid and edits or deletes them through dialog
 * windows. Page_Load sets up the controls only on the first request, then rebinds the grid on
 * every request. The edit and delete buttons store the chosen status id in the textStatusIDH text
 * box. The edit button also stores the operation name in textOP. Later click handlers read both
 * values back. Status behaviour uses the codes 0, 1 and 2, shared by the dropdown, GetStatusName
 * and the save handler.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class LibProblemStatus : System.Web.UI.Page
{
    /// <summary>
    /// Replaced on each UpdateList call with the latest status list bound to the grid.
    /// </summary>
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        // Setup runs only on the first request, so dialog state and typed values carried by a
        // postback are not reset.
        if (!this.IsPostBack)
        {
            InitMyCtrl();
        }
        // Runs on every request before any click handler. Handlers that change data call
        // UpdatePage to rebind again afterward.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Manage Problem Status";

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Status";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        Control ctlNoRec = dgProblemStatus.EmptyRowsTemplateContainer.FindControl("LabelNoRecord");

        if (ctlNoRec != null)
        {
            Label label = (Label)ctlNoRec;
            // The empty-grid label uses the application's "apprequestterm" value in its text.
            label.Text = "No " + Application["apprequestterm"] + " Status";
        }

        // Background and text share one color, so the box shows a swatch rather than legible hex.
        textFieldColor.Style.Add("background-color", "#FFFFFF");
        textFieldColor.Style.Add("color", "#FFFFFF");
        textFieldColor.Text = "#FFFFFF";

        // Values "0", "1" and "2" are the same codes GetStatusName decodes and btnUpdate_Click
        // turns into onstatus.
        ddOnStatus.Items.Clear();
        DropDownItem item = new DropDownItem("Continue", "0");
        ddOnStatus.Items.Add(item);
        item = new DropDownItem("Suspend", "1");
        ddOnStatus.Items.Add(item);
        item = new DropDownItem("Closed", "2");
        ddOnStatus.Items.Add(item);
        ddOnStatus.SelectedValue = "0";

        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Attached in OnInit so the handler is in place before Page_Load binds the grid.
        this.dgProblemStatus.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        // Reapplies the form font each time the grid initializes a row.
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        dgProblemStatus.ClearDataSource();
        ds = LibProblemStatusDA.GetStatusList("");
        dgProblemStatus.DataSource = ds;
        dgProblemStatus.DataBind();
    }

    /// <summary>
    /// Maps a stored code to its label. "1" gives Suspend, "2" gives Closed, and "0" or any other
    /// value gives Continue.
    /// </summary>
    public string GetStatusName(object obj)
    {
        string stat = obj.ToString();
        string sname = "Continue";
        switch (stat)
        {
            case "0":
                sname = "Continue";
                break;
            case "1":
                sname = "Suspend";
                break;
            case "2":
                sname = "Closed";
                break;
            default:
                sname = "Continue";
                break;
        }
        return sname;
    }

    /// <summary>
    /// Loads the clicked row into the edit dialog. It saves the row's id in textStatusIDH and sets
    /// textOP to "Update" for btnUpdate_Click.
    /// </summary>
    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";
        LinkButton btn = (LinkButton)sender;
        string id = btn.CommandArgument;
        textStatusIDH.Text = id;

        DataSet dstemp = LibProblemStatusDA.GetStatusById(id);
        DataRow dr = dstemp.Tables[0].Rows[0];
        textStatus.Text = dr["sys_problem_status"].ToString();
        ddOnStatus.SelectedValue = dr["sys_problem_suspend"].ToString();

        // Id "0" is the status btnDel_Click refuses to delete. Its name and on-status are locked,
        // but its colors stay editable.
        if (id == "0")
        {
            textStatus.ReadOnly = true;
            ddOnStatus.Enabled = false;
        }
        else
        {
            textStatus.ReadOnly = false;
            ddOnStatus.Enabled = true;
        }
        ddForceColor.SelectedValue = dr["sys_problem_statusforcecolor"].ToString();
        string fieldcolor = dr["sys_problem_statuscolor"].ToString();
        textFieldColor.Style.Add("background-color", fieldcolor);
        textFieldColor.Style.Add("color", fieldcolor);
        textFieldColor.Text = fieldcolor;
        // The stored color string fills the swatch box, its text and the picker, so all three
        // start out matching.
        cpField.SelectedColor = LayUtil.GetColorFrmStr(fieldcolor);

        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Status";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnAddPre_Click(object sender, ImageClickEventArgs e)
    {
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        // Only an exactly empty string is refused here.
        if (textStatus.Text == "")
        {
            lbMSG.Text = "Status cannot be empty";
            return;
        }

        string op = textOP.Text;
        string id = textStatusIDH.Text;
        string status = textStatus.Text;
        int onstatus = 0;
        int forcecolor = 0;
        // "1" gives 1 and "2" gives 2. Any other selection leaves onstatus at 0.
        if (ddOnStatus.SelectedValue == "1")
        {
            onstatus = 1;
        }
        else if (ddOnStatus.SelectedValue == "2")
        {
            onstatus = 2;
        }
        if (ddForceColor.SelectedValue == "1")
        {
            forcecolor = 1;
        }

        // onclose is 0 only for Closed (onstatus 2). For example, Suspend stores onstatus 1 with
        // onclose 1.
        int onclose = 1;
        if (onstatus == 2)
        {
            onclose = 0;
        }

        string statuscolor = textFieldColor.Text;
        // textOP selects the branch. A value that is neither "Add" nor "Update" saves nothing but
        // still runs UpdatePage.
        if (op == "Add")
        {
            if (LibProblemStatusDA.CheckExist(status))
            {
                lbMSG.Text = "'" + status + "' already exists.";
                return;
            }
            LibProblemStatusDA.InsertStatus(textStatus.Text, onstatus, forcecolor, statuscolor, onclose);
        }
        else if (op == "Update")
        {
            DataSet ds = LibProblemStatusDA.GetStatusById(id);

            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                lbMSG.Text = "Database exception.";
                return;
            }

            // The duplicate check runs only when the name changed, so saving a status under its
            // own name is not refused.
            if (ds.Tables[0].Rows[0]["sys_problem_status"].ToString() != status && LibProblemStatusDA.CheckExist(status))
            {
                lbMSG.Text = "'" + status + "' already exists.";
                return;
            }

            LibProblemStatusDA.UpdateStatus(id, textStatus.Text, onstatus, forcecolor, statuscolor, onclose);
        }
        // Hides both dialogs and rebinds the grid so the saved change appears.
        UpdatePage();
    }

    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    protected void btnClose_Click(object sender, ImageClickEventArgs e)
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    protected void btnDelClose_Click(object sender, ImageClickEventArgs e)
    {
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string id = textStatusIDH.Text;
        // Id "0" is tested first. Then the id is compared with the "appdefaultstatusproblem"
        // setting, and a match blocks deletion and shows a link to that setting.
        if (id == "0")
        {
            lbDelMSG.Text = "This is the default closed status which cannot be deleted.";
            return;
        }
        else if (id == SysDA.GetSettingValue("appdefaultstatusproblem", Application))
        {
            lbDelMSG.Text = "This is currently the default status. Please modify the default status before deletion in ";
            hlChgDef.Visible = true;
            hlChgDef.NavigateUrl = "javascript:Navto('GeneralSettings','SysProblem.aspx');";
            hlChgDef.Text = "Problem Settings.";
            return;
        }
        // A positive count of problems using this status blocks deletion, and the count is shown
        // in the message.
        int ct = LibProblemStatusDA.CheckDependant(id);
        if (ct > 0)
        {
            lbDelMSG.Text = "The Problem Status is against " + ct.ToString() + " Problems";
            return;
        }
        else
        {
            LibProblemStatusDA.DeleteStatus(id);
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            UpdatePage();
        }
    }

    protected void btnDelPre_Clicked(object sender, ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        // Parse throws if the argument is not an integer. The parsed id is kept as text for the
        // delete handler.
        int id = Int32.Parse(btn.CommandArgument);
        // The id goes back through ToString, so btnDel_Click compares normalized text; for
        // example, "007" is stored as "7".
        textStatusIDH.Text = id.ToString();
        dialogDelConfirm.Header.CaptionText = "Please Confirm";
        // Resets the message color before the confirmation text is shown.
        lbDelMSG.ForeColor = System.Drawing.Color.FromName("Black");
        lbDelMSG.Text = "Do you wish to delete this Problem status?";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }
}
