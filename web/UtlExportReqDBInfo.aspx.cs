/*
 * Configures the export of request records to an external database: five connection settings plus
 * a grid of field mappings, each pairing an external field with a local one. On the first request,
 * Page_Load checks the admin login, builds labels from Application["apprequestterm"], hides all
 * three dialogs and loads the settings. The grid is rebound on every request. Editing passes state
 * through hidden controls: btnEditPre_Clicked puts the mapping id in tbIdH and the operation in
 * textOP, and btnUpdate_Click and btnDel_Click read them on later postbacks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;

public partial class UtlExportReqDBInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
            LoadSettingValue();
        }
        else
        {
            // On postbacks, the posted password text is copied into the rendered value attribute
            // so the field keeps its content after the round trip.
            textDBPass.Attributes.Add("Value", textDBPass.Text);
        }

        // Binding on every request, postbacks included, keeps the grid rows in place for the
        // handlers; each handler binds again after its change.
        UpdateList();
    }
    private void InitMyCtrl()
    {
        lbTTL.Text = Application["apprequestterm"] + " Export to External Database";
        dg.Columns[0].Header.Text = Application["apprequestterm"] + " Table Field";

        lbLSDField.Text = Application["apprequestterm"] + " Table Field";

        lbInstruction.Text = "After database connection and mapping configuration is complete, use form design to ";
        lbInstruction2.Text = "add export hyperlink to the " + Application["apprequestterm"] + " form. Set Hyperlnk URL: UtlExportReqDB.aspx";

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Field Mapping";

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    private void LoadSettingValue()
    {
        textDBConn.Text = SysDA.GetSettingValue("appexportodbc", Application);
        textDBName.Text = SysDA.GetSettingValue("appexportdb", Application);
        textDBUser.Text = SysDA.GetSettingValue("appexportdbuid", Application);
        // The stored password is set as the value attribute instead of Text, in the same way as
        // the postback path in Page_Load.
        textDBPass.Attributes.Add("Value", SysDA.GetSettingValue("appexportdbpwd", Application));
        tbTable.Text = SysDA.GetSettingValue("appexportdbtable", Application);
    }

    protected void btnSave_Click(object sender, ImageClickEventArgs e)
    {
        SysDA.SaveSettingValue("appexportodbc", textDBConn.Text, Application);
        SysDA.SaveSettingValue("appexportdb", textDBName.Text, Application);
        SysDA.SaveSettingValue("appexportdbuid", textDBUser.Text, Application);
        SysDA.SaveSettingValue("appexportdbpwd", textDBPass.Text, Application);
        SysDA.SaveSettingValue("appexportdbtable", tbTable.Text, Application);
        lbConnectionMsg.Text = "Saved.";
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        
        // Wired in OnInit so the handler is attached before UpdateList binds the grid in
        // Page_Load.
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // Runs once for each grid row as it is initialized, applying the font to the whole form
        // every time.
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        // The old source is cleared first; if the mapping query returns null, the grid is left
        // without data.
        dg.ClearDataSource();
        DataTable dt = UtlDA.GetExportExternalDBMapping();
        
        if (dt == null)
        {
            return;
        }
        dg.DataSource = dt;
        dg.DataBind();

        LayUtil.SetFont(form1, Application);
    }

    protected void btnEditPre_Clicked(Object sender, EventArgs e)
    {
        lbMSG.Text = "";

        // The clicked link's CommandArgument holds the mapping id, which is saved in tbIdH so the
        // update and delete handlers on later postbacks can find the row.
        LinkButton btUpdatePre = (LinkButton)sender;
        string fieldId = btUpdatePre.CommandArgument;
        tbIdH.Text = fieldId;

        DataTable dt = UtlDA.GetExportExternalDBMappingById(fieldId);
        
        // If no mapping is found, the dialog stays hidden, but tbIdH already holds the id.
        if (dt == null || dt.Rows.Count == 0)
        {
            return;
        }

        DataRow dr = dt.Rows[0];

        tbExternalField.Text = dr["sys_external_field"].ToString();
        tbLSDField.Text = dr["sys_lsd_field"].ToString();
        textOP.Text = "Update";
        
        dialogInfo.Header.CaptionText = "Edit Field Mapping";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        // Both fields must be non-empty after trimming, and the trimmed values are what get
        // stored.
        if (tbExternalField.Text.Trim() == "")
        {
            lbMSG.Text = "External Field cannot be empty";
            return;
        }
        
        if (tbLSDField.Text.Trim() == "")
        {
            lbMSG.Text = "LSD Field cannot be empty";
            return;
        }

        string op = textOP.Text;
        string txId = tbIdH.Text;

        // Any operation other than "Add" or "Update" writes nothing, but the dialog is still
        // hidden and the grid refreshed.
        if (op == "Add")
        {
            UtlDA.InsExportExternalDBFldMapping(tbLSDField.Text.Trim(), tbExternalField.Text.Trim());
        }
        else if (op == "Update")
        {
            UtlDA.UpdExportExternalDBFldMapping(txId, tbLSDField.Text.Trim(), tbExternalField.Text.Trim());
        }

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // Deletes the mapping whose id the last btnEditPre_Clicked call left in tbIdH.
        string txId = tbIdH.Text;

        UtlDA.DelExportExternalFldMappingById(txId);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }
}
