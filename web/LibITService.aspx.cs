/*
 * Administers the IT service library: a grid of all services, an edit dialog for a service's name
 * and description, and a delete confirm dialog. `textNameH` holds the service's current name
 * between postbacks, and `textOP` chooses between the Add and Update branches when saving. A save
 * is rejected if the name is empty, invalid, or would duplicate another service. A delete is
 * refused for the service configured as the default, and for any service still referenced by
 * requests, problems or changes.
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
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebTab;

using System.Web.UI.WebControls.Expressions;
using Infragistics.WebUI.WebCombo;
using Infragistics.WebUI.WebDataInput;

using System.Data.SqlClient;
using System.Data.OleDb;

public partial class Admin_LibITService : System.Web.UI.Page
{
    /// <summary>
    /// Holds the full list from the most recent UpdateList call; the handlers load their own local
    /// DataSets.
    /// </summary>
    public DataSet ds;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        UpdateList();

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
    }
    private void InitMyCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit IT Service";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    private void UpdateList()
    {
        dg.ClearDataSource();

        // An empty name loads every service; the same call with a name returns that single
        // service, as in the edit and delete handlers.
        ds = LibITServiceDA.GetItemInfo("");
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

        // The CommandArgument is the service name; keeping it in `textNameH` lets the save and
        // delete handlers find the original record even after the name is changed.
        LinkButton lb = (LinkButton)sender;
        string strName = lb.CommandArgument;
        textNameH.Text = strName;

        DataSet ds = LibITServiceDA.GetItemInfo(strName);
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }

        DataRow dr = ds.Tables[0].Rows[0];

        textName.Text = dr["sys_itservice"].ToString();
        textDesc.Text = dr["sys_itservice_description"].ToString();

        // Setting "Update" sends the next save down the rename-aware branch of btnUpdate_Click.
        textOP.Text = "Update";

        dialogInfo.Header.CaptionText = "Edit IT Service";

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (textName.Text == "")
        {
            lbMSG.Text = "Status cannot be empty";
            return;
        }

        string strOP = textOP.Text;
        string strOldKey = textNameH.Text;
        string strNewKey = textName.Text;

        if (!LayUtil.IsValidName(strNewKey))
        {
            lbMSG.Text = "Name can only consist of Characters and Numbers.";
            return;
        }

        // A new name must not already exist; when updating, the check is skipped if the name is
        // unchanged, so saving a service does not collide with itself.
        if (strOP == "Add")
        {
            if (LibITServiceDA.CheckExist(textName.Text))
            {
                lbMSG.Text = "'" + textName.Text + "' already exists.";
                return;
            }

            LibITServiceDA.InsertItem(textName.Text, textDesc.Text);
        }
        else if (strOP == "Update")
        {
            if (strOldKey != textName.Text)
            {
                if (LibITServiceDA.CheckExist(textName.Text))
                {
                    lbMSG.Text = "'" + textName.Text + "' already exists.";
                    return;
                }
            }

            // The record is located by its old name and may be renamed to the new one in the same
            // call.
            LibITServiceDA.UpdateItem(strOldKey, textName.Text, textDesc.Text);
        }

        // The hidden key follows the new name, so a later delete on this page targets the renamed
        // service.
        textNameH.Text = strNewKey;

        UpdatePage();
    }
    /// <summary>
    /// Hides both dialogs and rebinds the grid after a successful save or delete.
    /// </summary>
    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // The service is looked up by the stored name to get its id, which the default setting and
        // the dependency counts use.
        string strName = textNameH.Text;
        DataSet ds = LibITServiceDA.GetItemInfo(strName);
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }

        string strItemId = ds.Tables[0].Rows[0]["sys_itservice_id"].ToString();
        if (strItemId == SysDA.GetSettingValue("appdefaultitservice", Application))
        {
            lbDelMSG.Text = "This is set to be default for " + Application["apprequestterm"] + " and cannot be deleted.";
            return;
        }
        // checkIntegety
        int iCheck = LibITServiceDA.CheckDependantReq(strItemId);
        int iCheckP = LibITServiceDA.CheckDependantProblem(strItemId);
        int iCheckC = LibITServiceDA.CheckDependantChg(strItemId);
        if (iCheck > 0)
        {
            lbDelMSG.Text = "The Service is against " + iCheck.ToString() + " " + Application["apprequestterm"] + "s";
            return;
        }

        if (iCheckP > 0)
        {
            lbDelMSG.Text = "The Service is against " + iCheckP.ToString() + " Problems";
            return;
        }

        if (iCheckC > 0)
        {
            lbDelMSG.Text = "The Service is against " + iCheckC.ToString() + " Changes";
            return;
        }

        // Deletion is keyed by name, while the guard checks above used the id.
        LibITServiceDA.DeleteItem(strName);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdatePage();
    }
}
