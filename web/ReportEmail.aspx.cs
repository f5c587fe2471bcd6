/*
 * Lets an administrator edit the recipients, subject and HTML body of a report schedule's email.
 * On first load the schedule id is taken from the query string and stored in ViewState, and the
 * first matching row fills the fields. The save click reads that stored id and writes the edited
 * fields back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.GridControls;
using Telerik.Web.UI;
using System.Data.OleDb;

public partial class ReportEmail : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {
        // The admin login check runs on every request, postbacks included, before any data is read
        // or saved.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack) {
            //------------base--------------------
            ViewState["sys_schedule_id"] = LayUtil.GetQueryString(Request, "sys_schedule_id");

            // Keeping the id in ViewState lets btnSaveBody_Click save to the same schedule without
            // reading the query string again.
            string sScheduleId = ViewState["sys_schedule_id"].ToString();
            DataSet ds = ReportingDA.GetReportScheduleById(sScheduleId);
            // When no row comes back, the fields keep their default values.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                DataRow dr = ds.Tables[0].Rows[0];
                textSentto.Text = dr["sys_report_sentto"].ToString();
                textSubject.Text = dr["sys_reportmail_subject"].ToString();
                htmlBody.Content = dr["sys_reportmail_body"].ToString();
            }
            LayUtil.SetFont(form1, Application);
        }
    }

    protected void btnSaveBody_Click(object sender, ImageClickEventArgs e) {
        string sScheduleId = ViewState["sys_schedule_id"].ToString();
        // Only a true result redirects to the scheduling page; any other result keeps the user on
        // this page with an error message.
        if (ReportingDA.SaveEmailBody(sScheduleId, textSentto.Text, textSubject.Text, htmlBody.Content) == true) {
            Response.Redirect("ReportScheduling.aspx");
        } else {
            lbEmailMsg.Text = "Failed to save.";
        }
    }
}
