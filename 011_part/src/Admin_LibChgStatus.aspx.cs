/*
 * Lets an administrator list, edit, add and delete change statuses through a grid and two dialog
 * windows. Page_Load checks the admin login, then rebinds the grid from LibChgStatusDA on every
 * request, so the grid is filled before any click handler runs. The edit link loads one status
 * into the hidden id box and the edit dialog and sets the operation box to "Update". The save and
 * delete handlers read those boxes back on a later postback, make their checks, write through
 * LibChgStatusDA and then call UpdatePage, which hides the dialogs and rebinds so the grid shows
 * the change.
 */
using System;

using System.Data;

using System.Web.UI;
using System.Web.UI.WebControls;



public partial class Admin_LibChgStatus 
    : System.Web.UI.Page
{
    /// <summary>
    /// Holds the status list from the latest UpdateList call; it is public so the page markup can
    /// reach it.
    /// </summary>
    public DataSet ds;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        // Runs on postbacks too, before any click handler, so the grid is bound from current data
        // on every request.
        UpdateList();
        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        // Reset on every request, so the settings link shows only on the response where
        // btnDel_Click turns it back on.
        hlChgDef.Visible = false;
    }


    private void InitMyCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Status";

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        ddOnStatus.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem item;
        // The item values are the stored status codes: "0" shows as Continue and "2" as Completed,
        // the same split GetStatusName uses.
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Continue", "0");
        ddOnStatus.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Completed", "2");
        ddOnStatus.Items.Add(item);
        ddOnStatus.SelectedValue = "0";

        LayUtil.SetFont(this.form1, Application);
    }


    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // Wired in OnInit so the handler is in place before the grid binds in Page_Load.
        dgChangeStatus.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }


    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        dgChangeStatus.ClearDataSource();
        // The empty string is passed as the filter argument to GetChgStatusList.
        ds = LibChgStatusDA.GetChgStatusList("");
        dgChangeStatus.DataSource = ds;
        dgChangeStatus.DataBind();
    }


    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";

        LinkButton btn = (LinkButton)sender;
        // The link's CommandArgument holds the status id; it is saved in the hidden box so
        // btnUpdate_Click and btnDel_Click can read it on the next postback.
        string id = btn.CommandArgument;
        textStatusIDH.Text = id;

        DataSet ds = LibChgStatusDA.GetChgStatusByID(id);
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            return;

        DataRow dr = ds.Tables[0].Rows[0];

        textStatus.Text = dr["sys_change_status"].ToString();
        ddOnStatus.SelectedValue = dr["sys_change_suspend"].ToString();

        // Id "0" is the default completed status (btnDel_Click refuses to delete it), so its name
        // and type are locked while it is edited.
        switch (id)
        {
            case "0":
                textStatus.ReadOnly = true;
                ddOnStatus.Enabled = false;
                break;
            default:
                textStatus.ReadOnly = false;
                ddOnStatus.Enabled = true;
                break;
        }

        string str = dr["sys_change_statuscolor"].ToString();
        // Background and text use the same colour, so the box shows as a plain swatch while its
        // Text still holds the colour string for saving.
        textFieldColor.Style.Add("background-color", str);
        textFieldColor.Style.Add("color", str);
        textFieldColor.Text = str;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(str);
        
        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Status";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }


    protected void btnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (textStatus.Text == "")
        {
            lbMSG.Text = "Status cannot be empty";
            return;
        }

        string OP = textOP.Text;

        string id = textStatusIDH.Text;
        string chgStatus = textStatus.Text;

        string suspend;
        // The suspend flag is the reverse of the type: Completed ("2") saves suspend "0" and
        // Continue ("0") saves suspend "1".
        if (ddOnStatus.SelectedValue == "2")
            suspend = "0";
        else
            suspend = "1";

        string color = textFieldColor.Text;

        if (OP == "Add")
        {
            if (LibChgStatusDA.CheckExist(textStatus.Text))
            {
                lbMSG.Text = "'" + textStatus.Text + "' already exists.";
                return;
            }

            LibChgStatusDA.InsertStatus(textStatus.Text, ddOnStatus.SelectedValue, color, suspend);

        }
        else if (OP == "Update")
        {
            DataSet ds = LibChgStatusDA.GetChgStatusByID(id);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                lbMSG.Text = "Database exception.";
                return;
            }

            // The duplicate check runs only when the name has changed, so saving a status under
            // its own name does not match itself; renaming "Open" to "Closed" checks "Closed".
            if (ds.Tables[0].Rows[0]["sys_change_status"].ToString() != chgStatus)
            {
                if (LibChgStatusDA.CheckExist(textStatus.Text))
                {
                    lbMSG.Text = "'" + textStatus.Text + "' already exists.";
                    return;
                }
            }

            LibChgStatusDA.UpdateStatus(id, textStatus.Text, ddOnStatus.SelectedValue, color, suspend);
        }

        // Reached only after a successful add or update; every failed check above returns early
        // and leaves the dialog open with its message.
        UpdatePage();
    }


    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }


    protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string id = textStatusIDH.Text;

        // The checks run in order: the fixed default status, then the status set as the
        // application default, then any changes still using it; the first one that matches stops
        // the delete.
        if (id == "0")
        {
            lbDelMSG.Text = "This is the default completed status which cannot be deleted.";
            return;
        }
        else if (id == SysDA.GetSettingValue("appdefaultstatuschg",Application))
        {
            lbDelMSG.Text = "This is currently the default status. Please modify the default status before deletion in ";
            hlChgDef.Visible = true;
            // The link calls the page script function Navto to open the change settings page,
            // where the default status can be set.
            hlChgDef.NavigateUrl = "javascript:Navto('GeneralSettings','SysChg.aspx');";
            hlChgDef.Text = "Change Settings.";
            return;
        }
        else
        {
            // CheckDependant returns the number of changes that use this status; any value above
            // zero blocks the delete, and the message shows the count.
            int count = LibChgStatusDA.CheckDependant(id);
            if (count > 0)
            {
                lbDelMSG.Text = "The Change Status is against " + count.ToString() + " Changes";
                return;
            }
        }

        LibChgStatusDA.DeleteStatus(id);
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdatePage();
    }


    /// <summary>
    /// Turns a stored status code into its label: "2" gives "Completed" and any other value, such
    /// as "0", gives "Continue".
    /// </summary>
    public string GetStatusName(object obj)
    {
        string si = obj.ToString();
        string str = "Continue";
        switch (si)
        {
            case "2":
                str = "Completed";
                break;

            default:
                str = "Continue";
                break;
        }
        return str;
    }
    
}
