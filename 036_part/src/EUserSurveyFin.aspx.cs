/*
 * Thank-you page shown after an end user finishes a survey. The back link goes to EUserSurvey.aspx
 * while GetEUserSurvey still returns rows for the logged-in user, and to EUserHome.aspx otherwise.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Utilities;

public partial class EUserSurveyFin : System.Web.UI.Page
{

	protected void Page_Load(object sender, EventArgs e)
	{
		LayUtil.CheckLoginEUser(Session, Response);

		lbTTL.Text = "Thank you for completing the " + Application["appsurveyterm"] + "!";

		DataSet ds = RequestDA.GetEUserSurvey(Session["User"].ToString());
		if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
		{
			hlBack.NavigateUrl = "EUserSurvey.aspx";
		}
		else
		{
			hlBack.NavigateUrl = "EUserHome.aspx";
		}
		LayUtil.SetFont(form1, Application);
		
	}
}
