/*
 * Admin page that edits one LDAP import setting, picked by the numeric sys_ldap_id query value.
 * The first load fills the drop-downs with fixed choices, then selects values from the stored row.
 * These stored values must equal the item values added in InitCtrl. Saving writes every field back
 * through UtlDA.UpdServer. Company text box controls are hidden; sys_company_idH carries the
 * company id through the save.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.Configuration;

public partial class UtlImportADUserSetting : System.Web.UI.Page
{
    #region "Page event handling"
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
        }
        else
        {
            // Puts the typed password into the box's Value attribute so it is rendered again after
            // a postback.
            textLDAPPass.Attributes.Add("Value", textLDAPPass.Text);
        }
    }
    #endregion
    #region "Methods"
    private void InitCtrl()
    {
        this.ViewState["sys_ldap_id"] = LayUtil.GetQueryString(Request, "sys_ldap_id");
        String sys_ldap_id = this.ViewState["sys_ldap_id"].ToString();

        // A non-numeric or missing id ends the response before any control is filled.
        if (!LayUtil.IsNumeric(sys_ldap_id))
        {
            Response.End();
            return;
        }
        
        lbTTL.Text = "LDAP Setting for " + Application["appuserterm"];

        Infragistics.Web.UI.ListControls.DropDownItem item;

        //ldap type
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Active Directory", "Active Directory");
        ddLDAP.Items.Add(item);
        ddLDAP.SelectedItemIndex = 0;

        lbFilterUserEmpEmail.Text = "Filter " + Application["appuserterm"] + "s With Empty Email";
        SetDropDownOnOff(ddFilterUserEmpEmail);


        lbDefPassImpEUser.Text = "Imported AD " + Application["appuserterm"] + " Default Password";

        // Import interval values: "0" for never, "h" for hourly, and "d0" to "d23" for daily at
        // that hour, e.g. "Daily at 14:00" stores "d14".
        item = new Infragistics.Web.UI.ListControls.DropDownItem("(Never)", "0");
        ddLDAPUserImpIntvl.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Hourly", "h");
        ddLDAPUserImpIntvl.Items.Add(item);
		
        for (int h = 0; h < 24; h++)
        {
            item = new Infragistics.Web.UI.ListControls.DropDownItem("Daily at " + h.ToString() + ":00", "d" + h.ToString());
            ddLDAPUserImpIntvl.Items.Add(item);
        }
        
        // The company controls stay hidden. The stored id still round-trips through
        // sys_company_idH, set in LoadSettingValue.
        lbCompany.Visible = false;
        textCompany.Visible = false;
        imgSelCom.Visible = false;

        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// Adds "Off" and "On" items whose values are the strings "false" and "true".
    /// </summary>
    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(item);
    }

    #region "Setting"
    private void LoadSettingValue()
    {
        //ldap info
        String sys_ldap_id = this.ViewState["sys_ldap_id"].ToString(); 
        DataSet ds = UtlDA.GetLDAPInfo(sys_ldap_id);
        // If no row exists for the id, the controls keep the defaults set by InitCtrl.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return;
        DataRow r = ds.Tables[0].Rows[0];

        ddLDAP.SelectedValue = r["sys_ldap_type"].ToString();
        
        textLDAPServer.Text = r["sys_ldap_server"].ToString();
        ddFilterUserEmpEmail.SelectedValue = r["sys_filter_emptyemail"].ToString();
        ddLDAPUserImpIntvl.SelectedValue = r["sys_auto_imp"].ToString();
        textDefPassImpEUser.Text = r["sys_def_pass"].ToString();

        textLDAPUser.Text = r["sys_ldap_user"].ToString();

        textCompany.Text = r["sys_company_id"].ToString();
        textLDAPBaseDN.Text = r["sys_base_dn"].ToString();

        sys_company_idH.Text = textCompany.Text;
    }
    /// <summary>
    /// Reads the ViewState id saved on first load. The only check before writing is the password
    /// fallback, so it always reports "Saved." and returns true.
    /// </summary>
    private bool SaveSetting()
    {
        String sys_ldap_id = this.ViewState["sys_ldap_id"].ToString(); 
        // An empty password box keeps the stored password, read at the time of saving.
        string strLDAPPass = textLDAPPass.Text;
        DataSet dsOld = UtlDA.GetLDAPInfo(sys_ldap_id);
        if (strLDAPPass == "" && dsOld != null && dsOld.Tables.Count > 0 && dsOld.Tables[0].Rows.Count > 0)
            strLDAPPass = dsOld.Tables[0].Rows[0]["sys_ldap_pass"].ToString();
        
        UtlDA.UpdServer(sys_ldap_id, ""
            , ddLDAP.SelectedValue
            , textLDAPServer.Text
            , ddFilterUserEmpEmail.SelectedValue
            , ddLDAPUserImpIntvl.SelectedValue
            , textDefPassImpEUser.Text
            , textLDAPUser.Text
            , strLDAPPass
            , sys_company_idH.Text
            , textLDAPBaseDN.Text);

        lbMsg.Text = "Saved.";
        return true;
    }
    #endregion
    #endregion

    #region "Events handling"
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();
    }
    #endregion
}
