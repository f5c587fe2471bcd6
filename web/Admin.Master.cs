/*
 * Its load handler replaces the 11px default size and empty font with the application-wide font
 * size plus px and the application font name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_Admin_Master : System.Web.UI.MasterPage
{
    public string gMySize = "11px";
    public string gMyFont = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        gMySize = Application["appdeffontpx"].ToString() + "px";
        gMyFont = Application["appfont"].ToString();
    }
}
