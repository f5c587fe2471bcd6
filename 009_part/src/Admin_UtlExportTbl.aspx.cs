/*
 * Admin page that, after the admin login check, clears the dg grid and rebinds it to every table
 * from SysUtlDA.GetAllTbls on each request, postbacks included.
 */
using System;
using System.Data;
using Infragistics.Web.UI.GridControls;

public partial class Admin_UtlExportTbl : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        UpdateList();
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        DataSet dsTables = SysUtlDA.GetAllTbls();
        // A null or table-less result leaves the grid empty and skips the font setup.
        if (dsTables == null || dsTables.Tables.Count <= 0)
        {
            return;
        }
        dg.DataSource = dsTables;
        dg.DataBind();
        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Attached in OnInit so the handler is in place before Page_Load binds the grid.
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
}
