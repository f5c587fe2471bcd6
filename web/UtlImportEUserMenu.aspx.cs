/*
 * Lets an administrator upload CSV or TXT files for end-user import and list or delete the files
 * already uploaded. The grid is filled from SysUtlDA.GetImportFileList on every request. An upload
 * saves the file to the path given by UtlDA.GetImportFileFullPath and then rebinds the grid. A
 * delete removes the file named in the button's CommandArgument and then redirects back to this
 * page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

using Telerik.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

public partial class Admin_UtlImportEUserMenu : System.Web.UI.Page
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
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack) { // First Visit
            InitCtrl();            
        }
        UpdateList();
    }
    #endregion

    //----------------------------------------------------------------------------
    // Others
    //----------------------------------------------------------------------------
    #region Others

    private void InitCtrl()
    {
        // The title uses the end-user term configured in Application.
        lbTTL.Text = "Import " + Application["appenduserterm"];
        dialogInfo.WindowState = DialogWindowState.Hidden;        
    }

    private void UpdateList()
    {
        dg.ClearDataSource();

        // The grid is rebound on every request, postbacks included, before any click handler runs.
        DataSet ds = SysUtlDA.GetImportFileList(Server);
        dg.DataSource = ds;
        dg.DataBind();
        LayUtil.SetFont(form1, Application);
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        ImageButton img = (ImageButton)sender;
        // The file to delete is taken from the clicked grid button's CommandArgument.
        string fileName = img.CommandArgument;
       
        SysUtlDA.DelImportFile(fileName);
        UpdateList();
        // The redirect makes the browser request the page fresh, so the list is rebuilt without
        // the deleted file.
        Page.Response.Redirect("UtlImportEUserMenu.aspx");
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }


    protected void btnUpload_Click(object sender, ImageClickEventArgs e)
    {
        string fn = fuMain.FileName;

        //Check file types
        string ext = LayUtil.GetFileExt(fn).ToLower();
        // The check looks only at the file name's extension, compared in lower case, so "List.CSV"
        // passes.
        if (ext != "csv" && ext != "txt")
        {
            lbMSG.Text = "You can only upload CSV or TXT files.";
            return;
        }

        // Any exception raised while saving shows one general message and leaves the dialog as it
        // was.
        try
        {            
            fuMain.SaveAs( UtlDA.GetImportFileFullPath(fn) );

            // The dialog is hidden and the list rebound only after the file has been saved.
            dialogInfo.WindowState = DialogWindowState.Hidden;
            UpdateList();
        }
        catch
        {
            lbMSG.Text = "Failed to upload file.";
        }
    }

    #endregion

}
