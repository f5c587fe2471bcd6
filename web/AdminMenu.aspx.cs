/*
 * Page class whose load handler is empty and which keeps no state.
 */
using System;
using System.Data.SqlClient;
using Infragistics.Web.UI.NavigationControls;

public partial class Admin_AdminMenu : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
