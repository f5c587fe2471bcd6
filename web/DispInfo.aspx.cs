/*
 * Code-behind whose load handler is empty; the class adds no fields or logic to the page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class DispInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
  
    }
}
