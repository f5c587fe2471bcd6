/*
 * Copies the default font pixel size and the font name from application state into public fields
 * on every load, so a stored 11 becomes "11px".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Admin_Admin_Master : System.Web.UI.MasterPage
{
    /// <summary>
    /// Holds this value only until Page_Load overwrites it with the application setting.
    /// </summary>
    public string gMySize = "11px";
    public string gMyFont = "";

    protected void Page_Load(object sender, EventArgs e)

    {
        this.gMySize = this.Application["appdeffontpx"].ToString() + "px";
        this.gMyFont = this.Application["appfont"].ToString();
    }
}
