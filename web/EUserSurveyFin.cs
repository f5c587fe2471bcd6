/*
 * Builds the end user's survey completion page: after the login check it sets a thank-you title
 * with the application's survey term, chooses where the back link goes and applies the application
 * font.
 */
#pragma warning disable 1591

using System;
using System.Data;
using System.Web.UI.WebControls;

/// <summary>
///EUserSurveyFin 的类
///</summary>
public class EUserSurveyFin : global::System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {

    protected Label lbTTL;
    protected HyperLink hlBack;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    protected void Page_Load(object sender, EventArgs e) {
        LayUtil.CheckLoginEUser(Session, Response);
        lbTTL.Text = "Thank you for completing the " + Application["appsurveyterm"] + "!";
        DataSet ds = RequestDA.GetEUserSurvey(Session["User"].ToString());
        // At least one survey row for the session user sends the link back to EUserSurvey.aspx; a
        // null, tableless or empty result sends it to EUserHome.aspx.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
            hlBack.NavigateUrl = "EUserSurvey.aspx";
        } else {
            hlBack.NavigateUrl = "EUserHome.aspx";
        }
        LayUtil.SetFont(form1, Application);
    }
}

#pragma warning restore 1591
