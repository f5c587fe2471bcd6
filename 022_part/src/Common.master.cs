/*
 * Master page that replaces its default font size and face with application-wide settings on every
 * load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Common : System.Web.UI.MasterPage
{
    public string gMySize = "11px";
    public string gMyFont = "Arial";

    protected void Page_Load(object sender, EventArgs e)
    {
        // The stored value is trimmed before "px" is added, so " 12" becomes "12px".
        gMySize = this.Application["appdeffontpx"].ToString().Trim() + "px";
        gMyFont = this.Application["appfont"].ToString().Trim();

    }
}
