// The approvers' (CAB) template of a change type (LibChgTypeCabTemplate.aspx), which the first commit lacks:
// the change types' library opens it with sys_changetype=. As the change request types' template page
// (LibChgReqTypeCabTemplate) does over LibChgTypeDA: the approvers listed, an analyst or a CAB group's
// members added (one already in the list refused), an approver removed.
using System;
using System.Data;
using System.Web;

public partial class LibChgTypeCabTemplate : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // The type comes from the query string only on the first load and is then kept in
            // ViewState, where every handler and UpdateList read it on postbacks.
            ViewState["sys_changetype"] = LayUtil.GetQueryString(Request, "sys_changetype");
            // The type name is HTML-encoded because it comes from the query string.
            lbTTL.Text = "Manage Change Approvals Template for Change Type '" + HttpUtility.HtmlEncode(ViewState["sys_changetype"].ToString()) + "'";
            ddUser.DataSource = UserDA.GetUsers();
            ddUser.DataTextField = ddUser.DataValueField = "sys_username";
            ddUser.DataBind();
            ddCab.DataSource = UserDA.GetCabGrp();
            ddCab.DataTextField = ddCab.DataValueField = "sys_cab";
            ddCab.DataBind();
            hlBack.NavigateUrl = "LibChgType.aspx";
            UpdateList();
        }
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        DataSet ds = LibChgTypeDA.GetChgTypeApprovalTemplate(ViewState["sys_changetype"].ToString());
        phList.Controls.Clear();
        // UpdateList builds the shown list and ddApprover from the same dataset. Each ddApprover
        // value is the approval row's id, so a delete targets one row rather than a user name.
        ddApprover.Items.Clear();
        RowList.Add(phList, "tblApprover", ds, new string[] { Application["appuserterm"] + "", "CAB Group" }, "sys_username", "UserInfo.aspx?sys_username=",
            new string[] { "sys_cab" }, null);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
                ddApprover.Items.Add(new System.Web.UI.WebControls.ListItem(dr["sys_username"].ToString(), dr["sys_changeapproval_id"].ToString()));
        }
    }

    protected void btnAddUser_Click(object sender, EventArgs e)
    {
        string strType = ViewState["sys_changetype"].ToString();
        // With no user selected, this returns early and the list is not refreshed.
        if (ddUser.SelectedValue == "") return;
        if (LibChgTypeDA.CheckUserInApproval(strType, ddUser.SelectedValue))
            lbMsg.Text = "This " + Application["appuserterm"] + " is already in the approver list.";
        else if (!LibChgTypeDA.InsChgApprover(strType, ddUser.SelectedValue, ""))
            lbMsg.Text = "Failed to update database.";
        UpdateList();
    }

    protected void btnAddCab_Click(object sender, EventArgs e)
    {
        string strType = ViewState["sys_changetype"].ToString();
        // With no group selected, ds stays null and only the list is refreshed.
        DataSet ds = ddCab.SelectedValue != "" ? UserDA.GetUserInCab(ddCab.SelectedValue) : null;
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strUser = dr["sys_username"].ToString();
                // Because of the short-circuit, members who are already approvers are skipped
                // without an insert. The first failed insert ends the loop, and the members added
                // before it remain.
                if (!LibChgTypeDA.CheckUserInApproval(strType, strUser) && !LibChgTypeDA.InsChgApprover(strType, strUser, ddCab.SelectedValue))
                {
                    lbMsg.Text = "Failed to update database.";
                    break;
                }
            }
        }
        UpdateList();
    }

    protected void btnDel_Click(object sender, EventArgs e)
    {
        // The numeric check leaves an empty or missing selection untouched.
        if (LayUtil.IsNumeric(ddApprover.SelectedValue))
        {
            // The approver's dependency rows are removed before the approver row, so no dependency
            // is left naming a removed approver.
            LibChgTypeDA.DeleteApproverDep(ddApprover.SelectedValue);
            LibChgTypeDA.DeleteApprover(ddApprover.SelectedValue);
        }
        UpdateList();
    }
}
