/*
 * Lets an administrator edit how user table columns map to Active Directory attributes for the
 * LDAP source given by the sys_ldap_id and sys_ldap_name query values. The first load keeps these
 * in ViewState and fills the column dropdown, and every request rebinds the grid. The row edit
 * button loads one mapping into the dialog and marks textOP as "Update". btnUpdate_Click then adds
 * or updates the mapping after a duplicate check, and btnDel_Click deletes it; both close the
 * dialogs and refresh the grid.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Infragistics.Web.UI.GridControls;

public partial class UtlImportADUserMapping : System.Web.UI.Page
{
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // Runs on postbacks too, so the grid has its rows before button handlers run; handlers
        // that change data refresh it again through UpdatePage.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        ViewState["sys_ldap_id"] = LayUtil.GetQueryString(Request, "sys_ldap_id");
        ViewState["sys_ldap_name"] = LayUtil.GetQueryString(Request, "sys_ldap_name");

        string ldapid = ViewState["sys_ldap_id"].ToString();
        // A non-numeric id stops the response before the id is used anywhere.
        if (!LayUtil.IsNumeric(ldapid))
        {
            Response.End();
            return;
        }

        // The name comes from the query string, so it is HTML-encoded before going into the label.
        lbTTL.Text = "Import " + Application["appuserterm"] + ": Map Fields for " + HttpUtility.HtmlEncode(Convert.ToString(ViewState["sys_ldap_name"]));

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Field Mapping";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        lbUserField.Text = Application["appuserterm"] + " Field";
        DataSet dsTblCol = DataDesignDA.GetTblCol("user");
        ddFieldName.Items.Clear();
        ddFieldName.SelectedValue = "";
        Infragistics.Web.UI.ListControls.DropDownItem item;
        foreach (DataRow dr in dsTblCol.Tables[0].Rows)
        {
            item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
            ddFieldName.Items.Add(item);
            // The first column becomes the default selection.
            if (ddFieldName.SelectedValue == "")
            {
                ddFieldName.SelectedValue = dr["ColName"].ToString();
            }
        }
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        // Reads the id that InitMyCtrl saved on the first load, so postbacks depend on that
        // ViewState entry.
        string ldapid = ViewState["sys_ldap_id"].ToString();
        dg.ClearDataSource();
        ds = UserDA.GetUserADMapping(ldapid);

        // populate grid with field mapping list
        if (ds == null || ds.Tables.Count <= 0) return;

        dg.DataSource = ds; ;
        dg.DataBind();
        LayUtil.SetFont(form1, Application);
    }

    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";
        LinkButton btn = (LinkButton)sender;
        string name = btn.CommandArgument;
        textNameH.Text = name;
        string ldapid = ViewState["sys_ldap_id"].ToString();
        DataSet ds = UserDA.GetUserADMappingField(ldapid, name);
        // With no stored mapping for that field, the dialog stays hidden.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return;

        DataRow dr = ds.Tables[0].Rows[0];
        ddFieldName.SelectedValue = dr["sys_euser_attribute"].ToString();
        textADAtt.Text = dr["sys_ad_attribute"].ToString();

        // Tells btnUpdate_Click to take the Update branch; textNameH keeps the original field name
        // so the mapping can be renamed.
        textOP.Text = "Update";

        dialogInfo.Header.CaptionText = "Edit Field Mapping";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (textADAtt.Text == "")
        {
            lbMSG.Text = "Active Directory Attribute cannot be empty";
            return;
        }

        string opType = textOP.Text;
        string oldName = textNameH.Text;
        string ldapid = ViewState["sys_ldap_id"].ToString();
        if (opType == "Add")
        {
            if (UserDA.CheckExistUserFldMapping(ldapid, ddFieldName.SelectedValue))
            {
                lbMSG.Text = "A mapping for '" + ddFieldName.SelectedValue + "' already exists.";
                return;
            }
            UserDA.InsUserFldMapping(ldapid, ddFieldName.SelectedValue, textADAtt.Text);
        }
        else if (opType == "Update")
        {
            // The duplicate check runs only when the field changed; otherwise the existing row
            // would count as a duplicate of itself.
            if (textNameH.Text != ddFieldName.SelectedValue)
            {
                if (UserDA.CheckExistUserFldMapping(ldapid, ddFieldName.SelectedValue))
                {
                    lbMSG.Text = "A mapping for '" + ddFieldName.SelectedValue + "' already exists.";
                    return;
                }
            }
            UserDA.UpdUserFldMapping(ldapid, textNameH.Text, ddFieldName.SelectedValue, textADAtt.Text);
        }

        UpdatePage();
    }

    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // Deletes the mapping whose field name the edit step left in textNameH.
        string name = textNameH.Text;
        string ldapid = ViewState["sys_ldap_id"].ToString();
        UserDA.DelUserADMappingField(ldapid, name);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdatePage();
    }
}
