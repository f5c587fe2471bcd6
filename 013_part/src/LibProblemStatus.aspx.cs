/*
 * Lets an administrator list, add, edit and delete problem statuses. Every request rebinds the
 * grid through UpdateList. A row's edit or delete button stores the status id in the hidden
 * textStatusIDH box and opens a dialog, and the later Update or Delete button reads the id back
 * from that box, so the pre-click must come first. textOP tells btnUpdate which operation the edit
 * dialog performs. The suspend values 0, 1 and 2 mean Continue, Suspend and Closed, both in the
 * dropdown and in GetStatusName.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Configuration;
using System.Drawing;
using System.Net.Mail;

using Infragistics.WebUI.UltraWebTab;
using Microsoft.Exchange.WebServices.Data;

public partial class LibProblemStatus : System.Web.UI.Page
{
    /// <summary>
    /// Refilled on every request by UpdateList, so it holds the full list as currently stored.
    /// </summary>
    public DataSet ds;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Manage Problem Status";

        // All dialogs start hidden; the edit and delete handlers open them by setting Normal.
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Status";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // Message when list is empty
        Control oEmp = dgProblemStatus.EmptyRowsTemplateContainer.FindControl("LabelNoRecord");
        if (oEmp != null)
        {
            Label oEmpTxt = (Label)oEmp;
            // Example: with apprequestterm set to "Ticket", the empty grid reads "No Ticket
            // Status".
            oEmpTxt.Text = "No " + Application["apprequestterm"] + " Status";   
        }

        // Background and text share one color, so the box shows only a swatch while its Text still
        // carries the hex value that btnUpdate saves.
        textFieldColor.Style.Add("background-color", "#FFFFFF");
        textFieldColor.Style.Add("color", "#FFFFFF");
        textFieldColor.Text = "#FFFFFF";

        ddOnStatus.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem oI;
        oI = new Infragistics.Web.UI.ListControls.DropDownItem("Continue", "0");
        ddOnStatus.Items.Add(oI);
        oI = new Infragistics.Web.UI.ListControls.DropDownItem("Suspend", "1");
        ddOnStatus.Items.Add(oI);
        oI = new Infragistics.Web.UI.ListControls.DropDownItem("Closed", "2");
        ddOnStatus.Items.Add(oI);
        // Continue is also the starting choice for a new status.
        ddOnStatus.SelectedValue = "0";

        LayUtil.SetFont(this.form1, Application);
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dgProblemStatus.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }
    void dg_InitializeRow(Object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        dgProblemStatus.ClearDataSource();
        ds = LibProblemStatusDA.GetStatusList("");

        dgProblemStatus.DataSource = ds;
        dgProblemStatus.DataBind();
    }

    public string GetStatusName(object obj)
    {
        string strID = obj.ToString();

        // Any value other than "1" or "2", including unknown ones, yields "Continue".
        string strRtn = "Continue";
        switch (strID)
        {
            case "1":
                strRtn = "Suspend";
                break;
            case "2":
                strRtn = "Closed";
                break;
            case "0":
                strRtn = "Continue";
                break;
        }
        return strRtn;
    }

    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";

        LinkButton btnSender = (LinkButton)sender;
        string id = btnSender.CommandArgument;
        // Kept in the hidden box so btnUpdate and btnDel know which row to act on after the
        // postback.
        textStatusIDH.Text = id;

        DataSet ds = LibProblemStatusDA.GetStatusById(id);
        // Assumes the id exists; an empty result throws here.
        DataRow dr = ds.Tables[0].Rows[0];

        textStatus.Text = dr["sys_problem_status"].ToString();
        ddOnStatus.SelectedValue = dr["sys_problem_suspend"].ToString();
        // Id "0" is the built-in closed status that btnDel refuses to delete, so its name and
        // suspend mode are locked while its color stays editable.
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
        string strHex = dr["sys_problem_statuscolor"].ToString();

        textFieldColor.Style.Add("background-color", strHex);
        textFieldColor.Style.Add("color", strHex);
        textFieldColor.Text = strHex;

        // Sets the picker to the stored color so it opens on the current value.
        cpField.SelectedColor = LayUtil.GetColorFrmStr(strHex);

        // Makes btnUpdate take the Update branch.
        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Status";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }
    protected void btnAddPre_Click(object sender, ImageClickEventArgs e)
    {

    }
    //Update the pop up window if the add button is clicked
    //or if the edit button is clicked.
    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (textStatus.Text == "")
        {
            lbMSG.Text = "Status cannot be empty";
        }
        else
        {
            string strOP = textOP.Text;
            string nID = textStatusIDH.Text;
            string strName = textStatus.Text;
            int nSuspend = 0;
            int nForce = 0;

            // Example: dropdown value "2" gives nSuspend 2 and then nCanSelect 0; any value other
            // than "1" or "2" leaves nSuspend at 0.
            if (ddOnStatus.SelectedValue == "1") nSuspend = 1;
            else if (ddOnStatus.SelectedValue == "2") nSuspend = 2;
            // Only "1" forces the color; anything else saves 0.
            if (ddForceColor.SelectedValue == "1") nForce = 1;

            int nCanSelect = 1;
            if (nSuspend == 2)
            {
                nCanSelect = 0;
            }

            string strColor = textFieldColor.Text;

            // If textOP holds neither "Add" nor "Update", nothing is written, but the dialogs
            // still close and the grid reloads.
            if (strOP == "Add")
            {
                if (LibProblemStatusDA.CheckExist(strName))
                {
                    lbMSG.Text = "'" + strName + "' already exists.";
                    return;
                }
                LibProblemStatusDA.InsertStatus(textStatus.Text, nSuspend, nForce, strColor, nCanSelect);
            }
            else if (strOP == "Update")
            {
                DataSet ds = LibProblemStatusDA.GetStatusById(nID);
                if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                {
                    lbMSG.Text = "Database exception.";
                    return;
                }

                // The duplicate check runs only when the name changed, so saving a status under
                // its own name does not collide with itself.
                if (ds.Tables[0].Rows[0]["sys_problem_status"].ToString() != strName)
                {
                    if (LibProblemStatusDA.CheckExist(strName))
                    {
                        lbMSG.Text = "'" + strName + "' already exists.";
                        return;
                    }
                }

                LibProblemStatusDA.UpdateStatus(nID, textStatus.Text, nSuspend, nForce, strColor, nCanSelect);
            }
            // Closes both dialogs and rebinds the grid so the change shows.
            UpdatePage();
        }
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
        string nID = textStatusIDH.Text;
        // Guards run in order: the built-in closed status, then the status named by the
        // appdefaultstatusproblem setting, then statuses still used by problems. Each guard leaves
        // the dialog open with a message.
        if (nID == "0")
        {
            lbDelMSG.Text = "This is the default closed status which cannot be deleted.";
        }
        else if (nID == SysDA.GetSettingValue("appdefaultstatusproblem", Application))
        {
            lbDelMSG.Text = "This is currently the default status. Please modify the default status before deletion in ";
            hlChgDef.Visible = true;
            // The link runs a client-side script call rather than opening a page address.
            hlChgDef.NavigateUrl = "javascript:Navto('GeneralSettings','SysProblem.aspx');";
            hlChgDef.Text = "Problem Settings.";
        }
        else
        {
            int ncnt = LibProblemStatusDA.CheckDependant(nID);
            if (ncnt > 0)
            {
                // Example: a status used by 3 problems shows "The Problem Status is against 3
                // Problems" and is not deleted.
                lbDelMSG.Text = "The Problem Status is against " + ncnt.ToString() + " Problems";
                return;
            }
            LibProblemStatusDA.DeleteStatus(nID);
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            UpdatePage();
        }
    }

    protected void btnDelPre_Clicked(object sender, ImageClickEventArgs e)
    {
        ImageButton btnSender = (ImageButton)sender;
        // Int32.Parse throws on a non-numeric argument; the parsed value is stored back as its
        // decimal string.
        int id = Int32.Parse(btnSender.CommandArgument);
        textStatusIDH.Text = id.ToString();
        dialogDelConfirm.Header.CaptionText = "Please Confirm";
        // Resets the color and message, which a refused delete may have changed earlier.
        lbDelMSG.ForeColor = System.Drawing.Color.FromName("Black");
        lbDelMSG.Text = "Do you wish to delete this Problem status?";

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }
}
