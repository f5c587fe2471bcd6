/*
 * Code-behind for an admin menu page whose load handler does nothing, so the page shows only what
 * its markup declares.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.NavigationControls;
using System.Net.Mail;
using Infragistics.Web.UI.EditorControls;
using Infragistics.WebUI.UltraWebMenu;

public partial class Admin_AdminMenu : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
