/*
 * Copies one chosen user's saved list-view layouts into the default layouts, with one dropdown for
 * each list kind: requests, actions, surveys, end-user selection, problems and changes. On the
 * first request each dropdown gets a "(Do Not Copy)" entry with an empty value, followed by every
 * user from UserDA.GetUsers. On save, each dropdown whose value is not empty passes that user to
 * ProcessCopy. ProcessCopy loads the user's stored form for that list and saves it under the
 * matching default id.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.ListControls;

public partial class FormDesignerResultSetCopyToDef : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!this.IsPostBack)
        {
            // The problem and change dropdowns and their labels are shown only when the
            // apprpclevel setting is exactly "true".
            if (SysDA.GetSettingValue("apprpclevel", this.Application) != "true")
            {
                this.lbProblem.Visible = false;
                this.lbChange.Visible = false;
                this.ddProblem.Visible = false;
                this.ddChange.Visible = false;
            }
            this.lbReq.Text = Application["apprequestterm"] + " List View";
            this.lbTask.Text = Application["appactionterm"] + " List View";
            this.lbSurvey.Text = Application["appsurveyterm"] + " List View";
            this.lbSelEUser.Text = "Select " + Application["appenduserterm"] + " List View";
            this.lbProblem.Text = "Problem List View";
            this.lbChange.Text = "Change List View";

            // A separate item is created for each dropdown. The empty value is the marker that
            // imgSave_Click and ProcessCopy treat as "skip".
            DropDownItem item = new DropDownItem("(Do Not Copy)", "");
            this.ddReq.Items.Add(item);
            item = new DropDownItem("(Do Not Copy)", "");
            this.ddTask.Items.Add(item);
            item = new DropDownItem("(Do Not Copy)", "");
            this.ddSurvey.Items.Add(item);
            item = new DropDownItem("(Do Not Copy)", "");
            this.ddSelEUser.Items.Add(item);
            item = new DropDownItem("(Do Not Copy)", "");
            this.ddProblem.Items.Add(item);
            item = new DropDownItem("(Do Not Copy)", "");
            this.ddChange.Items.Add(item);

            DataSet ds = UserDA.GetUsers();
            // With no result or no users, each dropdown holds only the skip entry, so saving
            // copies nothing.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    item = new DropDownItem(r["sys_username"].ToString(), r["sys_username"].ToString());
                    this.ddReq.Items.Add(item);
                    item = new DropDownItem(r["sys_username"].ToString(), r["sys_username"].ToString());
                    this.ddTask.Items.Add(item);
                    item = new DropDownItem(r["sys_username"].ToString(), r["sys_username"].ToString());
                    this.ddSurvey.Items.Add(item);
                    item = new DropDownItem(r["sys_username"].ToString(), r["sys_username"].ToString());
                    this.ddSelEUser.Items.Add(item);
                    item = new DropDownItem(r["sys_username"].ToString(), r["sys_username"].ToString());
                    this.ddProblem.Items.Add(item);
                    item = new DropDownItem(r["sys_username"].ToString(), r["sys_username"].ToString());
                    this.ddChange.Items.Add(item);
                }
            }
            LayUtil.SetFont(this.form1, Application);
        }
    }
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // Each list is copied independently of the others. "Updated." is shown afterwards whether
        // or not any copy ran.
        if (this.ddReq.SelectedItem.Value != "") this.ProcessCopy(this.ddReq.SelectedItem.Value, "sys_request_resultset_xml", "defaultrequest");
        if (this.ddTask.SelectedItem.Value != "") this.ProcessCopy(this.ddTask.SelectedItem.Value, "sys_action_resultset_xml", "defaultaction");
        if (this.ddSurvey.SelectedItem.Value != "") this.ProcessCopy(this.ddSurvey.SelectedItem.Value, "sys_survey_resultset_xml", "defaultsurvey");
        if (this.ddSelEUser.SelectedItem.Value != "") this.ProcessCopy(this.ddSelEUser.SelectedItem.Value, "sys_selectenduser_resultset_xml", "defaultselectenduser");
        if (this.ddProblem.SelectedItem.Value != "") this.ProcessCopy(this.ddProblem.SelectedItem.Value, "sys_problem_resultset_xml", "defaultproblem");
        if (this.ddChange.SelectedItem.Value != "") this.ProcessCopy(this.ddChange.SelectedItem.Value, "sys_change_resultset_xml", "defaultchange");

        this.lbMsg.Text = "Updated.";
    }
    /// <summary>
    /// Loads the form stored under strUserXmlId for strUser and saves it through SaveUserRessetForm
    /// under strXmlId, passing the same user name. For example, the action dropdown reads
    /// sys_action_resultset_xml and writes defaultaction.
    /// </summary>
    private void ProcessCopy(string strUser, string strUserXmlId, string strXmlId)
    {
        if (strUser == "") return;

        string strUserDef = FormDesignerDA.LoadUserRessetForm(strUserXmlId, strUser);
        FormDesignerDA.SaveUserRessetForm(strXmlId, strUser, strUserDef);
    }
}
