/*
 * Checks the login, then decides whether the calendar should run for the current user. On first
 * load it reads the user's sys_usecalendar setting and stores the outcome in view state. Postbacks
 * then reuse that stored flag instead of querying again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Brironix.HelpDesk;
public partial class Analyst_Analyst : System.Web.UI.Page
{
    /// <summary>
    /// Defaults to true, so the calendar runs unless the user's setting turns it off.
    /// </summary>
    public bool bRunCalendar = true;
    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        // On postbacks the setting is not read again; bRunCalendar comes back from view state.
        if (!IsPostBack)
        {
            string bUseCalendar = "0";
        //if user is created by emailusers this.. could be null
            System.Data.DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
            // If no user row is found, the calendar is turned off rather than left at its default.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                bUseCalendar = ds.Tables[0].Rows[0]["sys_usecalendar"].ToString();
                // Only the exact string "0" disables the calendar; any other stored value, such as
                // "1", leaves it on.
                if (bUseCalendar == "0")
                {
                    bRunCalendar = false;
                }
            }
            else
            {
                bRunCalendar = false;
            }
            ViewState["bRunCalendar"] = bRunCalendar;
        }
        else if (ViewState["bRunCalendar"] != null)
        {
            bRunCalendar = (bool)ViewState["bRunCalendar"];
        }
    }
}
