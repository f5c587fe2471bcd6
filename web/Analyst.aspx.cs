/*
 * Requires a logged-in user and then decides whether the calendar runs, based on that user's
 * sys_usecalendar setting.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Analyst_Analyst : System.Web.UI.Page
{
    public bool bRunCalendar = true;

    protected void Page_Load(object sender, EventArgs e)
    {
        // This check runs on every request, postbacks included.
        LayUtil.CheckLoginUser(Session, Response);
        // The setting is read only on the first request and kept in view state for postbacks.
        if (!IsPostBack)
        { 
			// The calendar stays on unless the first row's flag is exactly "0"; a missing data
			// set, table or row also turns it off.
			string sUseCalendarChar = "0";
			DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
			if (ds != null)
			{
				if (ds.Tables.Count > 0)
				{
					if (ds.Tables[0].Rows.Count > 0)
					{
						sUseCalendarChar = ds.Tables[0].Rows[0]["sys_usecalendar"].ToString();
						if (sUseCalendarChar == "0")
						{ bRunCalendar = false; }
					}
					else
					{ bRunCalendar = false; }
				}
				else
				{ bRunCalendar = false; }
			}
			else
			{ bRunCalendar = false; }
			ViewState["bRunCalendar"] = bRunCalendar;
        }
        else if (ViewState["bRunCalendar"] != null)
        { bRunCalendar = (bool)ViewState["bRunCalendar"]; }
    }
}
