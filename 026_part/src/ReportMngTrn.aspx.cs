/*
 * Page whose load handler does nothing, so requests are served entirely by the page markup and
 * controls.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;

public partial class ReportMngTrn : System.Web.UI.Page
{    
    protected void Page_Load(object sender, System.EventArgs e)
    { 
    }
}
