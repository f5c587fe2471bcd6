/*
 * Page class whose Page_Load is empty, so no server-side code runs when the page loads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Web.Mail;

public partial class UserAbsenceFrm : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
