/*
 * Sets the font size and font family that this master page keeps in public fields, reading both
 * from application-wide settings on every load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.EditorControls;

public partial class EUser : System.Web.UI.MasterPage
{
    public string gMySize = "11px";
    public string gMyFont = "";


    protected void Page_Load(object sender, EventArgs e)
    {
        // The 11px default is always replaced here: a stored setting of "12" gives "12px".
        gMySize = this.Application["appdeffontpx"].ToString() + "px";
        gMyFont = this.Application["appfont"].ToString();
        
    }
}
