/*
 * Admin page for maintaining the list of change statuses: each status has a name, an "on status"
 * code (Continue or Completed) and a display colour. Every request rebinds the grid from
 * LibChgStatusDA; edit links fill a dialog, and the Update and Delete buttons act on a later
 * postback. The hidden text boxes textOP and textStatusIDH carry the pending operation and the
 * selected id between those postbacks. Status id "0" is protected throughout: its name and code
 * cannot be edited, and it cannot be deleted.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography.X509Certificates;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class Admin_LibChgStatus : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected ImageButton btnAddPre;
    protected WebDataGrid dgChangeStatus;
    protected Label Label1;
    protected Label Label2;
    protected TextBox textStatus;
    protected Label Label4;
    protected WebDropDown ddOnStatus;
    protected Label Label6;
    protected TextBox textFieldColor;
    protected Telerik.Web.UI.RadColorPicker cpField;
    protected Label lbMSG;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected ImageButton btnUpdate;
    protected WebDialogWindow dialogInfo;
    protected Label lbDelMSG;
    protected HyperLink hlChgDef;
    protected ImageButton btnDel;
    protected WebDialogWindow dialogDelConfirm;
    protected TextBox textOP;
    protected TextBox textStatusIDH;
    protected WebDialogWindow dialogHidden;
    protected HtmlForm form1;

    /// <summary>
    /// Uses an "as" cast, so this yields null instead of throwing when the context profile is of
    /// another type.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return Context.Profile as System.Web.Profile.DefaultProfile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance as ASP.global_asax;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(this.Session, this.Response);
        
        // The list is reloaded on every request, postbacks included, before any click handler
        // runs. UpdatePage rebinds it again after a write so that the grid shows the change.
        UpdateList();

        if (!IsPostBack)
        {
            InitMyCtrl();

        }
        // Reset on every load. btnDel_Click sets it visible later in the same request, so the link
        // appears only on the response to a blocked delete of the default status.
        hlChgDef.Visible = false;
    }
	
    private void InitMyCtrl()
    {
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Status";
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;

        // Only the codes "0" (Continue) and "2" (Completed) are offered. btnUpdate_Click derives
        // its done flag from this value, and GetStatusName turns the stored code back into a
        // label.
        ddOnStatus.Items.Clear();
        DropDownItem ddItem = new DropDownItem("Continue", "0");
        ddOnStatus.Items.Add(ddItem);

        ddItem = new DropDownItem("Completed", "2");
        ddOnStatus.Items.Add(ddItem);

        ddOnStatus.SelectedValue = "0";

		LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Wired in OnInit so the handler is attached before Page_Load binds the grid.
        dgChangeStatus.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
		// Reapplies the same font setting InitMyCtrl applies, once for each row the grid
		// initialises.
		LayUtil.SetFont(form1, Application);
    }
	
    private void UpdateList()
    {
        dgChangeStatus.ClearDataSource();

        ds = LibChgStatusDA.GetChgStatusList("");
        dgChangeStatus.DataSource = ds;
        dgChangeStatus.DataBind();
    }
	
    /// <summary>
    /// Set by UpdateList to the list last bound to the grid. The handlers below use their own local
    /// data sets of the same name.
    /// </summary>
    public DataSet ds;

    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";
        // This handler assumes the sender is a LinkButton whose CommandArgument is the status id;
        // any other sender makes the cast throw.
        LinkButton lk = (LinkButton)sender;
        string id = lk.CommandArgument;

        // Kept in a hidden box so that btnUpdate_Click and btnDel_Click can read the id on a later
        // postback.
        textStatusIDH.Text = id;

        DataSet ds = LibChgStatusDA.GetChgStatusByID(id);
        // If no row is found, the method returns and the dialog stays as it was.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) { return; }
        DataRow dr = ds.Tables[0].Rows[0];

        textStatus.Text = dr["sys_change_status"].ToString();
        ddOnStatus.SelectedValue = dr["sys_change_suspend"].ToString();
        // Id "0" keeps its name and code fixed; only its colour can be changed.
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

        String strStatusColor = dr["sys_change_statuscolor"].ToString();
        // The stored colour string is used for both the background and the text, so the box shows
        // a plain swatch. The picker is set from the same string.
        textFieldColor.Style.Add("background-color", strStatusColor);
        textFieldColor.Style.Add("color", strStatusColor);
        textFieldColor.Text = strStatusColor;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(strStatusColor);

        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Status";
        dialogInfo.WindowState = DialogWindowState.Normal;
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {

        // An empty name is rejected before any database call, and the dialog stays open with the
        // message.
        if (textStatus.Text == "") { lbMSG.Text = "Status cannot be empty"; return; }

        String strOP = textOP.Text;
        String strStatusID = textStatusIDH.Text;
        String strStatus = textStatus.Text;
        String strDone = "1";
        // The done flag is the inverse of Completed. For example, selected value "2" stores done
        // "0", and "0" stores done "1".
        if (ddOnStatus.SelectedValue == "2") { strDone = "0"; }
        String strStatusColor = textFieldColor.Text;

        if (strOP == "Add")
        {
            // An empty string from the name lookup means no status has that name yet; any other
            // result is a duplicate.
            if (LibChgStatusDA.GetStatusIdByName(textStatus.Text) != "")
            {
                lbMSG.Text = "'" + HttpUtility.HtmlEncode(textStatus.Text) + "' already exists.";
                return;
            }
            LibChgStatusDA.InsertStatus(textStatus.Text, ddOnStatus.SelectedValue, strStatusColor, strDone);
        }
        if (strOP == "Update")
        {
            DataSet ds = LibChgStatusDA.GetChgStatusByID(strStatusID);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                lbMSG.Text = "Database exception.";
                return;
            }
            String strCurStatus = ds.Tables[0].Rows[0]["sys_change_status"].ToString();
            // Duplicates are checked only when the name has changed, so saving a row under its own
            // name does not collide with itself.
            if (strCurStatus != strStatus
                && LibChgStatusDA.GetStatusIdByName(textStatus.Text) != "")
            {
                lbMSG.Text = "'" + HttpUtility.HtmlEncode(textStatus.Text) + "' already exists.";
                return;
            }
            LibChgStatusDA.UpdateStatus(strStatusID, textStatus.Text, ddOnStatus.SelectedValue, strStatusColor, strDone);
        }
        // Reached only when no check returned early; that closes the dialogs and refreshes the
        // grid.
        UpdatePage();
    }
    
    private void UpdatePage()
    {
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }
	
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        String strStatusID = textStatusIDH.Text;

        // Checks run in a fixed order: the built-in id "0", then the id held in the
        // "appdefaultstatuschg" setting, then the count of changes using the status. Deletion
        // happens only if all three pass.
        if (strStatusID == "0")
        {
            lbDelMSG.Text = "This is the default completed status which cannot be deleted.";
            return;
        }
        if (strStatusID == SysDA.GetSettingValue("appdefaultstatuschg", Application))
        {
            lbDelMSG.Text = "This is currently the default status. Please modify the default status before deletion in ";
            hlChgDef.Visible = true;
            hlChgDef.NavigateUrl = "javascript:Navto('GeneralSettings','SysChg.aspx');";
            hlChgDef.Text = "Change Settings.";
            return;
        }

        int iDependant = LibChgStatusDA.CheckDependant(strStatusID);

        // For example, a count of 3 shows "The Change Status is against 3 Changes" and the status
        // is kept.
        if (iDependant > 0)
        {
            lbDelMSG.Text = "The Change Status is against " + iDependant.ToString() + " Changes";
            return;
        }
        LibChgStatusDA.DeleteStatus(strStatusID);
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdatePage();
    }

    /// <summary>
    /// Turns a stored code into its label. Only "2" gives "Completed"; "0", "1" or any other value
    /// gives "Continue".
    /// </summary>
    public string GetStatusName(Object obj)
    {
        String strStatus = obj.ToString();
        string strStatusReturn = "Continue";
        switch (strStatus)
        {
            case "2":
                strStatusReturn = "Completed";
                break;
            case "0":
                strStatusReturn = "Continue";
                break;
        }
        return strStatusReturn;
    }
}
