/*
 * Admin page that lists all tables returned by SysUtlDA.GetAllTbls in one grid. The admin login is
 * checked first, and the grid is rebound on every request, postbacks included. The font is applied
 * once after binding and again as each row is initialized.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.JQControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;

public partial class Admin_UtlExportTbl : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        UpdateList();
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        DataSet ds = SysUtlDA.GetAllTbls();

        // A missing data set, or one with no tables, leaves the grid cleared and also skips the
        // font call below.
        if (ds == null || ds.Tables.Count <= 0)
            return;

        dg.DataSource = ds;
        dg.DataBind();

        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
}
