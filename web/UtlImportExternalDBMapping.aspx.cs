/*
 * Admin page for the field mappings of one external database, named by the sys_db_id query string,
 * with sys_name shown in the title. Every request rebinds the grid dg from
 * UtlDA.GetExternalDBMapping. Editing loads a mapping into dialogInfo and keeps its id in tbIdH.
 * Update saves the mapping according to textOP, and delete removes the row whose id is in tbIdH;
 * both then close the dialogs and rebind the grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.Shared;

public partial class UtlImportExternalDBMapping : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        UpdateList();
    }


    #region Initialization
    private void InitMyCtrl()
    {
        ViewState["sys_db_id"] = LayUtil.GetQueryString(Request, "sys_db_id");
        // The name is URL-decoded here and HTML-encoded before it goes into the title.
        ViewState["sys_name"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_name"));
        lbTTL.Text = "Map Fields for External Database: '" + HttpUtility.HtmlEncode(ViewState["sys_name"]) + "'";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Field Mapping";

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    #endregion

    #region Event Handlers

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    #endregion

    #region Utility

    private void UpdateList()
    {
        string strDbID = ViewState["sys_db_id"].ToString();

        // The id comes from the query string, so it is checked on every request; a non-numeric
        // value ends the response before any data access.
        if (LayUtil.IsNumeric(strDbID) == false)
        {
            Response.End();
            return;
        }

        dg.ClearDataSource();

        DataTable dt = UtlDA.GetExternalDBMapping(strDbID);
        // A null table leaves the grid empty, since it was already cleared.
        if (dt == null)
        {
            return;
        }

        dg.DataSource = dt;
        dg.DataBind();

        LayUtil.SetFont(form1, Application);
    }

    #endregion

    #region Button Clicks
    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";

        LinkButton lb = (LinkButton)sender;
        string strId = lb.CommandArgument;
        tbIdH.Text = strId;

        // If no row matches, the dialog stays closed, but tbIdH already holds the id, and a later
        // delete would use it.
        DataTable dt = UtlDA.GetExternalDBMappingById(strId);

        if (dt == null || dt.Rows.Count == 0)
        {
            return;
        }
        DataRow dr = dt.Rows[0];

        tbField.Text = dr["sys_field"].ToString();
        tbLSDField.Text = dr["sys_lsd_field"].ToString();

        textOP.Text = "Update";

        dialogInfo.Header.CaptionText = "Edit Field Mapping";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        // Both fields must be non-blank after trimming, and they are saved trimmed: " " is
        // rejected and " a " is stored as "a".
        if (tbField.Text.Trim() == "")
        {
            lbMSG.Text = "Field cannot be empty";
            return;
        }

        if (tbLSDField.Text.Trim() == "")
        {
            lbMSG.Text = "LSD Field cannot be empty";
            return;
        }

        string strOP = textOP.Text;
        string strId = tbIdH.Text;
        string sys_db_id = ViewState["sys_db_id"].ToString();

        if (strOP == "Add")
        {
            // The results of the insert and update calls are not checked; the dialog closes and
            // the grid reloads either way.
            UtlDA.InsExternalDBFldMapping(sys_db_id, tbField.Text.Trim(), tbLSDField.Text.Trim());
        }
        else if (strOP == "Update" )
        {
            UtlDA.UpdExternalDBFldMapping(strId, sys_db_id, tbField.Text.Trim(), tbLSDField.Text.Trim());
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
        // Deletes whatever id the last edit left in tbIdH; this handler does no check for an empty
        // value.
        string strId = tbIdH.Text;

        UtlDA.DelExternalFldMappingById(strId);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdatePage();
    }
    #endregion
}
