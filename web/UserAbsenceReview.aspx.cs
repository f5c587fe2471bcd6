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
            DataTable da = UserDA.GetUserAbsenceById(int.Parse(strId));

            if (da == null || da.Rows.Count <= 0)
            {
                Response.End();
                return;
            }
            else
            {
                DataRow li = da.Rows[0];

                // Only the approver recorded on the request may review it. Anyone else gets the
                // message and no controls filled.
                if (li["sys_approver"].ToString() != Session["User"].ToString())
                {
                    lbTTL.Text = "Sorry, you are not the right Approver for this request.";
                    return;
                }
                else
                {
                    //init absence status
                    DataSet ds = UserDA.GetUserUnAvlStatus();
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            RadComboBoxItem item = new RadComboBoxItem(dr["sys_status_name"].ToString(), dr["sys_status_id"].ToString());
                            this.cbStatus.Items.Add(item);
                        }
                    }

                    lbNote.Text = li["sys_userunavail_note"].ToString();
                    lbStartTime.Text = li["sys_userunavail_startdatetime"].ToString();
                    lbEndTime.Text = li["sys_userunavail_enddatetime"].ToString();
                    this.lbUserTerm.Text = Application["appuserterm"].ToString() + ":";
                    this.lbUser.Text = li["sys_username"].ToString();
                    this.lbType.Text = li["sys_userunavailreason_id"].ToString();

                    this.cbStatus.SelectedValue = li["sys_status_id"].ToString();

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
        DataTable da = UserDA.GetUserAbsenceById(int.Parse(strId));

        if (da == null || da.Rows.Count <= 0)
        {
            Response.End();
        }
        else
        {
            DataRow li = da.Rows[0];

            if (li["sys_approver"].ToString() != Session["User"].ToString())
            {
                lbTTL.Text = "Sorry, you are not the right Approver for this request.";
                return;
            }

            //update
            UserDA.UpdateAbsence(strId, li["sys_userunavail_note"].ToString(),
                    (DateTime)li["sys_userunavail_startdatetime"],
                    (DateTime)li["sys_userunavail_enddatetime"],
                    null, null, RecurrenceState.NotRecurring,
                    null, null, null, 0, li["sys_username"].ToString(),
                    li["sys_userunavailreason_id"].ToString(),
                    Session["User"].ToString(), int.Parse(cbStatus.SelectedValue));
            lbMsg.Text = "Saved.";
        }
    }
}
