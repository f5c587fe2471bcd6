/*
 * Page whose load handler does nothing, so no server-side work runs.
 */
using System;

public partial class StatFirstResolutionLW : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
