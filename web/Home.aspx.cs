/*
 * Sends each visitor, by redirect, to the search-form designer for the request form.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;

public partial class Admin_Home : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Response.Redirect("FormDesignerSrch.aspx?searchform=request");
        Response.Redirect("FormDesignerResultSet.aspx?global=true&resultset=defaultaction");
        Response.Redirect("LibPriority.aspx");
    }
}
