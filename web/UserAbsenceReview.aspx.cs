/*
 * Lets the approver recorded on an absence request view it and change only its status. On first
 * load the id is read from the query string into ViewState, the record is fetched, and the session
 * user is matched against its approver before the status list and read-only labels are filled.
 * Saving reads the id back from ViewState, fetches the record again and writes it back with its
 * stored note, times, user and reason unchanged, passing the session user and the chosen status
 * id.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;

public partial class UserAbsenceReview : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, including the save postback, before the IsPostBack branch.
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
    }

    private void InitMyCtrl()
    {
        // The id comes straight from the query string. Non-numeric or unknown ids end the response
        // with an empty page.
        ViewState["id"] = LayUtil.GetQueryString(Request, "id");

        string strId = ViewState["id"].ToString();

        if (!LayUtil.IsNumeric(strId))
        {
            Response.End();
            return;
        }
        else
        {
            // Only the first row of the result is used.
            DataTable dtAbsence = UserDA.GetUserAbsenceById(int.Parse(strId));

            if (dtAbsence == null || dtAbsence.Rows.Count <= 0)
            {
                Response.End();
                return;
            }
            else
            {
                DataRow drAbsence = dtAbsence.Rows[0];

                // Only the approver recorded on the request may review it. Anyone else gets the
                // message and no controls filled.
                if (drAbsence["sys_approver"].ToString() != Session["User"].ToString())
                {
                    lbTTL.Text = "Sorry, you are not the right Approver for this request.";
                    return;
                }
                else
                {
                    //init absence status
                    DataSet ds = UserDA.GetUserUnAvlStatus();
                    // If the status query returns null or no tables, the combo box gets no items.
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            RadComboBoxItem item = new RadComboBoxItem(dr["sys_status_name"].ToString(), dr["sys_status_id"].ToString());
                            this.cbStatus.Items.Add(item);
                        }
                    }

                    lbNote.Text = drAbsence["sys_userunavail_note"].ToString();
                    lbStartTime.Text = drAbsence["sys_userunavail_startdatetime"].ToString();
                    lbEndTime.Text = drAbsence["sys_userunavail_enddatetime"].ToString();
                    this.lbUserTerm.Text = Application["appuserterm"].ToString() + ":";
                    this.lbUser.Text = drAbsence["sys_username"].ToString();
                    // The reason id is shown as stored, not as a name.
                    this.lbType.Text = drAbsence["sys_userunavailreason_id"].ToString();

                    // Preselecting the stored status means a save with no change writes the same
                    // status back.
                    this.cbStatus.SelectedValue = drAbsence["sys_status_id"].ToString();

                    lbTTL.Text = "Review Absence Request";
                }
            }
        }

        //Font
        LayUtil.SetFont(form1, Application);
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // The record and the approver are fetched and checked again on save, because the first
        // check happened on an earlier request.
        string strId = ViewState["id"].ToString();
        DataTable dtAbsence = UserDA.GetUserAbsenceById(int.Parse(strId));

        if (dtAbsence == null || dtAbsence.Rows.Count <= 0)
        {
            // If the record has gone since the page loaded, the response ends with no message.
            Response.End();
        }
        else
        {
            // The DateTime casts below throw if either stored time is DBNull.
            DataRow drAbsence = dtAbsence.Rows[0];

            if (drAbsence["sys_approver"].ToString() != Session["User"].ToString())
            {
                lbTTL.Text = "Sorry, you are not the right Approver for this request.";
                return;
            }

            //update
            UserDA.UpdateAbsence(strId, drAbsence["sys_userunavail_note"].ToString(),
                    (DateTime)drAbsence["sys_userunavail_startdatetime"],
                    (DateTime)drAbsence["sys_userunavail_enddatetime"],
                    null, null, RecurrenceState.NotRecurring,
                    null, null, null, 0, drAbsence["sys_username"].ToString(),
                    drAbsence["sys_userunavailreason_id"].ToString(),
                    Session["User"].ToString(), int.Parse(cbStatus.SelectedValue));
            // Set only once UpdateAbsence returns without throwing.
            lbMsg.Text = "Saved.";
        }
    }
}
