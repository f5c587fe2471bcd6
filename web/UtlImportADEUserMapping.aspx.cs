/*
 * Edits the list of mappings between end-user fields and directory attributes for one LDAP source,
 * whose id and name come from the query string and are kept in ViewState. Page_Load rebinds the
 * grid on every request through UpdateList, which ends the response when the id is not numeric.
 * The edit link loads one mapping into the dialog and records its field name in textNameH.
 * btnUpdate_Click then inserts or updates according to textOP, and btnDel_Click removes the
 * mapping named in textNameH.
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

public partial class Admin_UtlImportADEUserMapping : System.Web.UI.Page 
{
    /// <summary>
    /// The dataset last bound to the grid; the edit handler uses its own local copy instead.
    /// </summary>
    public DataSet ds;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            this.InitMyCtrl();
        }
        // Runs on postbacks too, so the grid shows changes made by the event handlers that run
        // after it.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        this.ViewState["sys_ldap_id"] = LayUtil.GetQueryString(Request, "sys_ldap_id");
        this.ViewState["sys_ldap_name"] = LayUtil.GetQueryString(Request, "sys_ldap_name");
        // The LDAP name comes from the query string, so it is HTML-encoded before it goes into the
        // title.
        this.lbTTL.Text = "Import " + Application["appenduserterm"] + ": Map Fields for " + Server.HtmlEncode(Convert.ToString(ViewState["sys_ldap_name"]));

        //message box
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogInfo.Header.CaptionText = "Edit Field Mapping";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        this.lbEUserField.Text = Application["appenduserterm"] + " Field";

        //end user fields
        DataSet dspo = DataDesignDA.GetTblCol("euser");

        this.ddFieldName.Items.Clear();
        this.ddFieldName.SelectedValue = "";

        // The dropdown lists the columns of the end-user table, and the first column becomes the
        // default choice.
        foreach (DataRow drZero in dspo.Tables[0].Rows)
        {
            Infragistics.Web.UI.ListControls.DropDownItem li = new Infragistics.Web.UI.ListControls.DropDownItem(drZero["ColName"].ToString(), drZero["ColName"].ToString());
            this.ddFieldName.Items.Add(li);

            if (this.ddFieldName.SelectedValue == "")
            {
                this.ddFieldName.SelectedValue = drZero["ColName"].ToString();
            }
        }
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        //set font
        LayUtil.SetFont(this.form1, this.Application);
    }

    private void UpdateList()
    {
        String strLDAPID = this.ViewState["sys_ldap_id"].ToString();
        // A non-numeric LDAP id stops the response, so nothing is queried or rendered.
        if (!(LayUtil.IsNumeric(strLDAPID)))
        {
            Response.End();
            return;
        }

        this.dg.ClearDataSource();
        ds = EUserDA.GetEUserADMapping(strLDAPID);

        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }

        this.dg.DataSource = ds;
        this.dg.DataBind();

        //set font
        LayUtil.SetFont(this.form1, this.Application);
    }

    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";

        LinkButton lnkbtn = (LinkButton)sender;
        // The grid link's CommandArgument holds the mapped field name, which identifies the
        // mapping within this LDAP source.
        String strName = lnkbtn.CommandArgument;
        this.textNameH.Text = strName;

        String strLDAPID = this.ViewState["sys_ldap_id"].ToString();

        DataSet ds = EUserDA.GetEUserADMappingField(strLDAPID, strName);
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }

        DataRow dr = ds.Tables[0].Rows[0];
        this.ddFieldName.SelectedValue = dr["sys_euser_attribute"].ToString();
        this.textADAtt.Text = dr["sys_ad_attribute"].ToString();

        textOP.Text = "Update";
        this.dialogInfo.Header.CaptionText = "Edit Field Mapping";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (this.textADAtt.Text == "")
        {
            lbMSG.Text = "Active Directory Attribute cannot be empty";
            return;
        }

        String strOP = textOP.Text;
        String strName = textNameH.Text;
        String strLDAPID = this.ViewState["sys_ldap_id"].ToString();

        if (strOP == "Add")
        {
            
            //check if already exists
            if (EUserDA.CheckExistEUserFldMapping(strLDAPID, ddFieldName.SelectedValue))
            {
                lbMSG.Text = "A mapping for '" + ddFieldName.SelectedValue + "' already exists.";
                return;
            }
            

            EUserDA.InsEUserFldMapping(strLDAPID, ddFieldName.SelectedValue, this.textADAtt.Text);
        }
        else if (strOP == "Update")
        {

            // The duplicate check runs only when the field changes, so saving a mapping under its
            // own field doesn't fail. Moving "phone" to "email" fails if "email" already has a
            // mapping.
            if (textNameH.Text != ddFieldName.SelectedValue)
            {
                //check if already exists
                if (EUserDA.CheckExistEUserFldMapping(strLDAPID, ddFieldName.SelectedValue))
                {
                    lbMSG.Text = "A mapping for '" + ddFieldName.SelectedValue + "' already exists.";
                    return;
                }
            }

            // The old field name identifies the row, so the field itself can be changed.
            EUserDA.UpdEUserFldMapping(strLDAPID, textNameH.Text, ddFieldName.SelectedValue, this.textADAtt.Text);
        }

        UpdatePage();

    }

    /// <summary>
    /// Hides both dialogs and rebinds the grid so that it shows the saved change.
    /// </summary>
    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {

        String strName = this.textNameH.Text;
        String strLDAPID = this.ViewState["sys_ldap_id"].ToString();

        EUserDA.DelEUserADMappingField(strLDAPID,strName);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdatePage();
    }
}
