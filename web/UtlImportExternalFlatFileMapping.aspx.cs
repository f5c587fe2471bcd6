/*
 * Lists and edits the field mappings of one external flat file, taken from sys_flatfile_id in the
 * query string. The first load stores the id and name in ViewState and hides the dialogs, and
 * every load rebinds the grid through UtlDA. Editing fills the dialog from one mapping and marks
 * the operation "Update". Saving or deleting uses the mapping id held in tbIdH, then UpdatePage
 * hides the dialogs and rebinds the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.TabControls;
using Infragistics.Web.UI.LayoutControls;

public partial class UtlImportExternalFlatFileMapping : System.Web.UI.Page
{
    #region "Page Control"
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // Runs on every request, postbacks included, and relies on the ViewState id that
        // InitMyCtrl set on the first load.
        UpdateList();
    }
    private void InitMyCtrl()
    {        
        // Kept in ViewState so postbacks still have the id without rereading the query string.
        ViewState["sys_flatfile_id"] = LayUtil.GetQueryString(Request, "sys_flatfile_id");
        ViewState["sys_name"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_name"));
        // The decoded name is HTML-encoded before it goes into the title label.
        lbTTL.Text = "Map Fields for External Flat File: '" + Server.HtmlEncode(Convert.ToString(ViewState["sys_name"])) + "'";

        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Field Mapping";
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
    }
    
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, this.Application);
    }
    private void UpdateList()
    {
        string id = ViewState["sys_flatfile_id"].ToString();
        // An empty or non-numeric id ends the response, so no grid is rendered.
        if (!LayUtil.IsNumeric(id))
        {
            Response.End();
        }
        else
        {
            dg.ClearDataSource();

            DataTable list = UtlDA.GetExternalFlatFileMapping(id);
            // If no table comes back, the grid stays cleared.
            if (list == null) return;

            dg.DataSource = list;
            dg.DataBind();
            LayUtil.SetFont(form1, this.Application);
        }
    }
    #endregion

    #region "Pre- Edit"
    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {        
        lbMSG.Text = "";
        LinkButton lb = (LinkButton)sender;
        string strFlatFileFldMapID = lb.CommandArgument;

        // The hidden box carries the mapping id across the postback to btnUpdate_Click and
        // btnDel_Click.
        tbIdH.Text = strFlatFileFldMapID;

        DataTable dt = UtlDA.GetExternalFlatFileMappingById(strFlatFileFldMapID);
        if (dt == null || dt.Rows.Count == 0) return;

        DataRow dr = dt.Rows[0];
        tbOrder.Text = dr["sys_order"].ToString();
        tbLSDField.Text = dr["sys_lsd_field"].ToString();
        // btnUpdate_Click branches on this value. Any value other than "Add" or "Update" saves
        // nothing, but the page still refreshes.
        textOP.Text = "Update";

        dialogInfo.Header.CaptionText = "Edit Field Mapping";
        dialogInfo.WindowState = DialogWindowState.Normal;
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        // Any non-numeric order is rejected, not only an empty one, and the dialog stays open
        // showing the message.
        if (!LayUtil.IsNumeric(tbOrder.Text.Trim()))
        {
            lbMSG.Text = "Order cannot be empty";
            return;
        }
        else if (tbLSDField.Text.Trim() == "")
        {
            lbMSG.Text = "LSD Field cannot be empty";
            return;
        }

        string strOP = textOP.Text;
        string strFlatFileFldMapID = tbIdH.Text;
        string id = ViewState["sys_flatfile_id"].ToString();
        if (strOP == "Add")
        {
            // Add
            UtlDA.InsExternalFlatFileFldMapping(id, tbOrder.Text.Trim(), tbLSDField.Text.Trim());
        }
        else if (strOP == "Update")
        {
            // Update
            UtlDA.UpdExternalFlatFileFldMapping(strFlatFileFldMapID, id, tbOrder.Text.Trim(), tbLSDField.Text.Trim());
        }

        UpdatePage();
    }
    private void UpdatePage()
    {
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }
    #endregion

    #region "Delete"
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strFlatFileFldMapID = tbIdH.Text;
        // Deletes whichever mapping id tbIdH last held, which btnEditPre_Clicked sets.
        UtlDA.DelExternalFlatFileMappingById(strFlatFileFldMapID);
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdatePage();
    }
    #endregion
}
