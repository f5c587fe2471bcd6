/*
 * Page class with an empty load handler, so loading it runs no code-behind logic.
 */
using System;
using System.Web;
using System.Web.UI;

public partial class ReportLayoutPdf : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
