/*
 * Edits the settings of one LDAP server record, chosen by the sys_ldap_id query string. On first
 * load, InitCtrl fills the dropdowns with fixed choices, then LoadSettingValue selects the stored
 * values and fills the text boxes. Saving sends every field back through UtlDA.UpdServer. The id
 * and the record's name are held in ViewState across postbacks, so InitCtrl must run before
 * LoadSettingValue or any save.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class UtlImportADUserSetting : System.Web.UI.Page
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected System.Web.UI.WebControls.Label Label2;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddLDAP;
    protected System.Web.UI.WebControls.Label Label60;
    protected System.Web.UI.WebControls.TextBox textLDAPServer;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.TextBox textLDAPUser;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.TextBox textLDAPPass;
    protected System.Web.UI.WebControls.Label lbFilterUserEmpEmail;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddFilterUserEmpEmail;
    protected System.Web.UI.WebControls.Label lbLDAPUserImpIntvl;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddLDAPUserImpIntvl;
    protected System.Web.UI.WebControls.Label lbDefPassImpEUser;
    protected System.Web.UI.WebControls.TextBox textDefPassImpEUser;
    protected System.Web.UI.WebControls.Label lbCompany;
    protected System.Web.UI.WebControls.TextBox textCompany;
    protected System.Web.UI.WebControls.ImageButton imgSelCom;
    protected System.Web.UI.WebControls.Label Label61;
    protected System.Web.UI.WebControls.TextBox textLDAPBaseDN;
    protected System.Web.UI.WebControls.Label lbMsg;
    protected System.Web.UI.WebControls.ImageButton imgSave;
    protected System.Web.UI.WebControls.TextBox sys_company_idH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected new System.Web.Profile.DefaultProfile Profile {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected new ASP.global_asax ApplicationInstance {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin login check runs on every request, postbacks included, before any control
        // setup.
        LayUtil.CheckLoginAdmin(Session, Response);
        // Controls are built only on the first request; on postback the items and selections
        // return through view state, and calling Items.Add again would add duplicate entries.
        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
        }
    } //Page_Load()

    private void InitCtrl()
    {
        // The id is kept in ViewState so the save postback can read it without the query string.
        ViewState["sys_ldap_id"] = LayUtil.GetQueryString(Request, "sys_ldap_id");
        string strsys_ldap_id = ViewState["sys_ldap_id"].ToString();
        if (!LayUtil.IsNumeric(strsys_ldap_id))
        {
            // Response.End stops the request here, so a non-numeric id loads nothing.
            Response.End();
            return;
        }

        lbTTL.Text = "LDAP Setting for " + Application["appuserterm"];
        
        // Only one LDAP type is offered, so a stored sys_ldap_type must equal "Active Directory"
        // to be selected.
        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem();
        item.Text = "Active Directory"; item.Value = "Active Directory";
        ddLDAP.Items.Add(item);
        ddLDAP.SelectedItemIndex = 0;

        lbFilterUserEmpEmail.Text = "Filter " + Application["appuserterm"] + "s With Empty Email";
        // The item values "false" and "true" must match the stored sys_filter_emptyemail text for
        // SelectedValue to find them.
        SetDropDownOnOff(ddFilterUserEmpEmail);

        lbDefPassImpEUser.Text = "Imported AD " + Application["appuserterm"] + " Default Password";

        // Interval codes are "0" for never, "h" for hourly and "d" plus an hour for daily; for
        // example, i = 3 gives the text "Daily at 3:00" and the value "d3".
        item = new Infragistics.Web.UI.ListControls.DropDownItem();
        item.Text = "(Never)"; item.Value = "0";
        ddLDAPUserImpIntvl.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem();
        item.Text = "Hourly"; item.Value = "h";
        ddLDAPUserImpIntvl.Items.Add(item);
        for (int i = 0; i < 24; i++)
        {
            item = new Infragistics.Web.UI.ListControls.DropDownItem();
            item.Text = "Daily at " + i.ToString() + ":00"; item.Value = "d"+i.ToString();
            ddLDAPUserImpIntvl.Items.Add(item);
        }


        // The company controls are hidden; the company id still reaches the save through the
        // sys_company_idH text box.
        lbCompany.Visible = false; textCompany.Visible = false; imgSelCom.Visible = false;

        LayUtil.SetFont(form1, Application);
    } //InitCtrl()


    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        // "Off" is added before "On", so index 0 is Off.
        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem();
        item.Text = "Off"; item.Value = "false";
        dd.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem();
        item.Text = "On"; item.Value = "true";
        dd.Items.Add(item);
    } //SetDropDownOnOff()


    private void LoadSettingValue()
    {
        string strsys_ldap_id = ViewState["sys_ldap_id"].ToString();
        DataSet ds = UtlDA.GetLDAPInfo(strsys_ldap_id);
        // A missing or empty record returns early and leaves the controls at their defaults.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            return;
        DataRow dr = ds.Tables[0].Rows[0];
        ddLDAP.SelectedValue = dr["sys_ldap_type"].ToString();
        textLDAPServer.Text = dr["sys_ldap_server"].ToString();
        ddFilterUserEmpEmail.SelectedValue = dr["sys_filter_emptyemail"].ToString();
        ddLDAPUserImpIntvl.SelectedValue = dr["sys_auto_imp"].ToString();
        textDefPassImpEUser.Text = dr["sys_def_pass"].ToString();
        // The password box is not filled; SaveSetting treats a blank box as "keep the stored
        // password".
        textLDAPUser.Text = dr["sys_ldap_user"].ToString();

        textCompany.Text = dr["sys_company_id"].ToString();
        textLDAPBaseDN.Text = dr["sys_base_dn"].ToString();
        // The name cannot be edited on this page; it is kept so SaveSetting can write it back
        // unchanged.
        ViewState["sys_ldap_name"] = dr["sys_ldap_name"].ToString();
        // The hidden box, not textCompany, is what SaveSetting sends.
        sys_company_idH.Text = textCompany.Text;
    } //LoadSettingValue()

    private bool SaveSetting()
    {
        string strsys_ldap_id = ViewState["sys_ldap_id"].ToString();
        string strLDAPPass = textLDAPPass.Text;
        // A blank password is replaced by the stored one, read again from the database; if the
        // record is gone, the blank is saved.
        if (strLDAPPass == "")
        {
            DataSet ds = UtlDA.GetLDAPInfo(strsys_ldap_id);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                strLDAPPass = ds.Tables[0].Rows[0]["sys_ldap_pass"].ToString();
        }
        // The argument order must follow UpdServer's parameter list: id, name, type, server,
        // filter, interval, default password, user, password, company, base DN.
        UtlDA.UpdServer(strsys_ldap_id, Convert.ToString(ViewState["sys_ldap_name"]), ddLDAP.SelectedValue, textLDAPServer.Text,
            ddFilterUserEmpEmail.SelectedValue, ddLDAPUserImpIntvl.SelectedValue,
            textDefPassImpEUser.Text, textLDAPUser.Text, strLDAPPass,
            sys_company_idH.Text, textLDAPBaseDN.Text);
        // The message is set once UpdServer returns, and the method returns true whenever
        // execution reaches here.
        lbMsg.Text = "Saved.";
        return true;
    } //SaveSetting()

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();
    } //imgSave_Click()

} //UtlImportADUserSetting()
