/*
 * Master page that, on every load, copies the application-wide default font pixel size and font
 * name into public fields for its markup to read.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Analyst_Analyst : System.Web.UI.MasterPage
{
    public string gMySize = "11px", gMyFont="";

    protected void Page_Load(object sender, EventArgs e)
    {
        // The stored number gets "px" appended, so a stored 12 becomes 12px.
        gMySize = Application["appdeffontpx"].ToString() + "px";
        gMyFont = Application["appfont"].ToString();
    }
}
