/*
 * Shows one absence request, named by the id query value, to its approver and lets them change its
 * status. The first load checks the id, confirms that the session user is the record's approver,
 * fills the status list and shows the record's fields. Saving reads the record again, repeats the
 * approver check and writes it back with the chosen status.
 */
using System;
using System.Data;
using Telerik.Web.UI;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;

public partial class UserAbsenceReview : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!Page.IsPostBack)
        {
            InitMyCtrl();
        }
    }

    private void InitMyCtrl()
    {
        ViewState["id"] = LayUtil.GetQueryString(Request, "id");
        string tmpID = ViewState["id"].ToString();
        // A non-numeric id ends the response here, before int.Parse below could throw.
        if (!LayUtil.IsNumeric(tmpID))
        {
            Response.End();
            return;
        }

        DataTable dt = UserDA.GetUserAbsenceById(int.Parse(tmpID));
        if (dt == null || dt.Rows.Count == 0)
        {
            Response.End();
            return;
        }

        DataRow dr = dt.Rows[0];
        // Only the user stored as the record's approver may review it. Anyone else gets a message,
        // and neither the status list nor the fields are filled.
        if (dr["sys_approver"].ToString() != Session["User"].ToString())
        {
            lbTTL.Text = "Sorry, you are not the right Approver for this request.";
            return;
        }

        RadComboBoxItem li;
        DataSet ds = UserDA.GetUserUnAvlStatus();
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                li = new RadComboBoxItem(row["sys_status_name"].ToString(), row["sys_status_id"].ToString());
                cbStatus.Items.Add(li);
            }
        }

        lbNote.Text = dr["sys_userunavail_note"].ToString();
        lbStartTime.Text = dr["sys_userunavail_startdatetime"].ToString();
        lbEndTime.Text = dr["sys_userunavail_enddatetime"].ToString();
        lbUserTerm.Text = Application["appuserterm"].ToString() + ":";
        lbUser.Text = dr["sys_username"].ToString();
        lbType.Text = dr["sys_userunavailreason_id"].ToString();

        cbStatus.SelectedValue = dr["sys_status_id"].ToString();

        lbTTL.Text = "Review Absence Request";
        LayUtil.SetFont(form1, Application);
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        string id = ViewState["id"].ToString();
        // The record is read again instead of relying on the first load, so the approver check
        // runs on every save.
        DataTable dt = UserDA.GetUserAbsenceById(int.Parse(id));
        if (dt == null || dt.Rows.Count == 0)
        {
            Response.End();
            return;
        }

        DataRow dr = dt.Rows[0];
        if (dr["sys_approver"].ToString() != Session["User"].ToString())
        {
            lbTTL.Text = "Sorry, you are not the right Approver for this request.";
            return;
        }
        // The note, times, user name and reason are passed back unchanged from the stored row, and
        // the recurrence arguments are null, None or zero. The only new values are the session
        // user and the selected status.
        UserDA.UpdateAbsence(id, dr["sys_userunavail_note"].ToString(),
                    (DateTime)dr["sys_userunavail_startdatetime"],
                    (DateTime)dr["sys_userunavail_enddatetime"],
                    (string)null, (object)null, RecurrenceState.None, (string)null, (string)null, (string)null, 0,
                    dr["sys_username"].ToString(), dr["sys_userunavailreason_id"].ToString(),
                    Session["User"].ToString(), int.Parse(cbStatus.SelectedValue));

        lbMsg.Text = "Saved.";
    }

}
