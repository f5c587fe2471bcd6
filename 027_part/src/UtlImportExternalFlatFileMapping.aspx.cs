/*
 * Lets an administrator list and edit the field mappings of one external flat file, which is
 * chosen by the sys_flatfile_id query-string value. On the first visit the file id and name are
 * copied into ViewState. Every later request, postbacks included, reads the id from ViewState to
 * reload the grid. The edit link loads one mapping into the dialog and stores its id in tbIdH. The
 * update and delete buttons use that id, and textOP decides whether a save inserts or updates.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

public partial class UtlImportExternalFlatFileMapping : System.Web.UI.Page
{
    //----------------------------------------------------------------------------
    // Declaration
    //----------------------------------------------------------------------------
    #region Declaration

    #endregion

    //----------------------------------------------------------------------------
    // Page Event Handlers
    //----------------------------------------------------------------------------
    #region Page Event Handlers

    protected void Page_Load(object sender, EventArgs e) 
    {
        // Runs before any other work on every request, so the grid is not loaded before the admin
        // check.
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack) 
        { // First Visit
            InitMyCtrl();
        }
        UpdateList();
    }

    #endregion

    //----------------------------------------------------------------------------
    // Others
    //----------------------------------------------------------------------------
    #region Others

    private void InitMyCtrl()
    {
        // The id is kept in ViewState because postbacks skip InitMyCtrl, while UpdateList still
        // needs the id.
        ViewState["sys_flatfile_id"] = LayUtil.GetQueryString(Request, "sys_flatfile_id");
        ViewState["sys_name"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_name"));

        // The decoded name is HTML-encoded before it is placed in the title label.
        lbTTL.Text = "Map Fields for External Flat File: '" + Server.HtmlEncode((string)ViewState["sys_name"]) + "'";

        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Field Mapping";

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
    }

    protected override void OnInit(EventArgs e) {
        base.OnInit(e);       
        this.dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    
    void dg_InitializeRow(object sender, RowEventArgs e) {
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList() 
    {
        // This reads the id that InitMyCtrl saved. If the value is not numeric, Response.End stops
        // the request before the grid is touched.
        string fileId = ViewState["sys_flatfile_id"].ToString();
        if (!LayUtil.IsNumeric(fileId)) 
        {
            Response.End();
            return;
        }

        dg.ClearDataSource();

        DataTable dtlist = UtlDA.GetExternalFlatFileMapping(fileId);
        // A null table leaves the grid cleared.
        if (dtlist == null) { return; }

        dg.DataSource = dtlist;
        dg.DataBind();

        // The font is applied again after binding, in addition to the per-row handler.
        LayUtil.SetFont(form1, Application);
    }

    protected void btnEditPre_Clicked(Object sender, EventArgs e) {
        lbMSG.Text = "";
        LinkButton id = (LinkButton)sender;

        String dkeyid = id.CommandArgument;

        // The mapping id stays in tbIdH across postbacks so that btnUpdate_Click and btnDel_Click
        // can use it.
        tbIdH.Text = dkeyid;

        DataTable dt = UtlDA.GetExternalFlatFileMappingById(dkeyid);
        if (dt == null || dt.Rows.Count == 0) { return; }

        DataRow dr = dt.Rows[0];

        tbOrder.Text = dr["sys_order"].ToString();
        tbLSDField.Text = dr["sys_lsd_field"].ToString();
      
        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Field Mapping";
        dialogInfo.WindowState = DialogWindowState.Normal;
    }

    protected void btnUpdate_Click( object sender, ImageClickEventArgs e )
    {
        // IsNumeric rejects empty text and also any other text that is not numeric, even though
        // the message only mentions empty.
        if (!LayUtil.IsNumeric(tbOrder.Text.Trim())) {
            lbMSG.Text = "Order cannot be empty";
            return;
        }

        if (tbLSDField.Text.Trim() == "") {
            lbMSG.Text = "LSD Field cannot be empty";
            return;
        }
        
        String op = textOP.Text;
        String tbId = tbIdH.Text;

        // The file id from ViewState ties a new or updated mapping to the file shown on this page.
        string fileId = ViewState["sys_flatfile_id"].ToString();

        if ( op == "Add" ) {
            // The order and field values are trimmed before they are saved.
            UtlDA.InsExternalFlatFileFldMapping(fileId, tbOrder.Text.Trim(), tbLSDField.Text.Trim());
        } else if (op == "Update") {
            UtlDA.UpdExternalFlatFileFldMapping(tbId, fileId, tbOrder.Text.Trim(), tbLSDField.Text.Trim());
        }
            
        UpdatePage();
    }
    
    private void UpdatePage() {
        dialogInfo.WindowState = DialogWindowState.Hidden;
        this.dialogDelConfirm.WindowState = DialogWindowState.Hidden;        
        UpdateList();
    }

    protected void btnDel_Click( object sender, ImageClickEventArgs e )
    {        
        // The mapping deleted is the one whose id the last edit left in tbIdH.
        String dkeyid = tbIdH.Text;

        UtlDA.DelExternalFlatFileMappingById(dkeyid);
      
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;

        // UpdatePage closes both dialogs and reloads the grid for the same file.
        UpdatePage();
    }

    #endregion
}
