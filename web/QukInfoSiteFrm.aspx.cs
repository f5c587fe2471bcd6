/*
 * Code-behind for a page whose only server-side step on load is checking that the user is logged
 * in.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using System.Web.Mail;

public partial class QukInfoSiteFrm : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included.
        LayUtil.CheckLoginUser(Session, Response);
    }
}
