/*
 * Code-behind for a page whose load handler is empty, so the page adds no server-side behavior of
 * its own.
 */
using System;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class ReportMngTrn : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
