/*
 * Admin page for the urgency list: it shows the urgencies in a grid and lets an admin edit or
 * delete one through popup dialogs. Page_Load checks admin login, sets up the dialogs only on the
 * first request and rebinds the grid every time. Edit and delete share state through two text
 * boxes: textNameH keeps the name of the selected urgency, and textOP holds the operation, "Add"
 * or "Update", that btnUpdate_Click carries out. After a save or delete, UpdatePage hides the
 * dialogs and reloads the grid.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Admin_LibUrgency : System.Web.UI.Page
{
    /// <summary>
    /// Refilled by UpdateList on every request; the edit and delete handlers use their own local
    /// data sets instead.
    /// </summary>
    public DataSet ds;

    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected ImageButton btnAddPre;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected Label Label1;
    protected Label Label2;
    protected TextBox textName;
    protected Label Label3;
    protected TextBox textDesc;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected Label lbMSG;
    protected ImageButton btnUpdate;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected Label lbDelMSG;
    protected ImageButton btnDel;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected TextBox textOP;
    protected TextBox textNameH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before anything else so non-admins are handled before any data loads.
        LayUtil.CheckLoginAdmin(Session,Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        // Runs on every request; click handlers run after Page_Load, so a save or delete rebinds
        // again through UpdatePage.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        // Popup Box Setting
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // Popup Box Title
        dialogInfo.Header.CaptionText = "Edit Urgency";

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    #region Web Form Designer generated code
    override protected void OnInit(EventArgs e)
    {
       
        base.OnInit(e);

        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    #endregion

    private void UpdateList()
    {
        dg.ClearDataSource();

        // Called with an empty name here, unlike the edit and delete handlers, which pass one
        // urgency name.
        ds = LibUrgencyDA.GetItemInfo("");

        // With no table the grid is left cleared and unbound.
        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }

        dg.DataSource = ds;
        dg.DataBind();
    }

    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";

        // The cast assumes the handler is wired to a LinkButton; any other sender type throws
        // InvalidCastException.
        LinkButton lb = (LinkButton)sender;

        string sId = lb.CommandArgument;

        // Stores the original name so an update can find the row even after the name box is
        // changed, and so delete knows which item is targeted.
        textNameH.Text = sId;

        DataSet ds = LibUrgencyDA.GetItemInfo(sId);

        // An unknown name leaves the dialog hidden and the form unchanged.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }

        DataRow dr = ds.Tables[0].Rows[0];

        // edit
        textName.Text = dr["sys_urgency"].ToString();
        textDesc.Text = dr["sys_urgency_description"].ToString();

        // default state
        textOP.Text = "Update";

        // Popup Box Title
        dialogInfo.Header.CaptionText = "Edit Urgency";

        // box info
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;

        textName.Focus();
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        // Checks run in order: empty, valid characters, then duplicate; each failure shows lbMSG
        // and returns before UpdatePage, so the dialog stays as it is and the input can be
        // corrected.
        if (textName.Text == "")
        {
            lbMSG.Text = "Status cannot be empty";
            return;
        }

        string sOP = textOP.Text;
        string sNameH = textNameH.Text;
        string sName = textName.Text;

        if (!LayUtil.IsValidName(sName))
        {
            lbMSG.Text = "Name can only consist of Characters and Numbers.";
            return;
        }

        if (sOP == "Add")
        {
            if (LibUrgencyDA.CheckExist(textName.Text))
            {
                lbMSG.Text = "'" + textName.Text + "' already exists.";
                return;
            }

            LibUrgencyDA.InsertItem(textName.Text, textDesc.Text);
        }
        else if (sOP == "Update")
        {
            // The duplicate check runs only when the name changed, so saving under the same name
            // does not clash with itself.
            if (sNameH != textName.Text && LibUrgencyDA.CheckExist(textName.Text))
            {
                lbMSG.Text = "'" + textName.Text + "' already exists.";
                return;
            }

            LibUrgencyDA.UpdateItem(sNameH, textName.Text, textDesc.Text);
        }

        // After an add or rename the hidden name follows the new value, so a delete right after
        // targets it; if sOP is neither operation nothing is saved, but the dialog still closes
        // and the list reloads.
        textNameH.Text = sName;

        this.UpdatePage();
    }

    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        this.UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string sName = textNameH.Text;

        // Reloads by name to get the id that the default settings and dependency checks compare
        // against.
        DataSet ds = LibUrgencyDA.GetItemInfo(sName);

        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }

        string sID = ds.Tables[0].Rows[0]["sys_urgency_id"].ToString();

        // The id is compared as a string with each default setting; an urgency that is the default
        // for requests, problems or changes cannot be deleted.
        if (sID == SysDA.GetSettingValue("appdefaulturgency", Application))
        {
            lbDelMSG.Text = "This is set to be default for " + Application["apprequestterm"] + " and cannot be deleted.";
            return;
        }

        if (sID == SysDA.GetSettingValue("appdefaulturgencyproblem", Application))
        {
            lbDelMSG.Text = "This is set to be default for Problem and cannot be deleted.";
            return;
        }

        if (sID == SysDA.GetSettingValue("appdefaulturgencychg", Application))
        {
            lbDelMSG.Text = "This is set to be default for Change and cannot be deleted.";
            return;
        }

        // All three counts are fetched before any is checked; the first nonzero one, in the order
        // request, problem, change, is reported, e.g. 0 requests and 3 problems gives "The Urgency
        // is against 3 Problems".
        int iReq = LibUrgencyDA.CheckDependantReq(sID);
        int iProblem = LibUrgencyDA.CheckDependantProblem(sID);
        int iChg = LibUrgencyDA.CheckDependantChg(sID);

        if (iReq > 0)
        {
            lbDelMSG.Text = "The Urgency is against " + iReq.ToString() + " " + Application["apprequestterm"] + "s";
            return;
        }

        if (iProblem > 0)
        {
            lbDelMSG.Text = "The Urgency is against " + iProblem.ToString() + " Problems";
            return;
        }

        if (iChg > 0)
        {
            lbDelMSG.Text = "The Urgency is against " + iChg.ToString() + " Changes";
            return;
        }

        // Deletes by name, not by the id used for the checks.
        LibUrgencyDA.DeleteItem(sName);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // UpdatePage hides both dialogs and rebinds the grid so the deleted row disappears.
        this.UpdatePage();
    }
}
