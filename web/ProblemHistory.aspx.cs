/*
 * Shows the change history of one problem in a grid, optionally narrowed to a single column of the
 * problem table. On the first request it stops unless the apprpclevel setting is exactly "true",
 * then stores the problem id in view state and fills the field list. Every request, postbacks
 * included, rebinds the grid from that stored id and the selected field, and picking another field
 * rebinds it again.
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
using Infragistics.Web.UI.GridControls;

public partial class ProblemHistory : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!(IsPostBack))
        {
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }
            InitCtrl();
        }
        UpdateList();
    }

    private void InitCtrl()
    {
        // Kept in view state because UpdateList reads it on every request, including postbacks
        // where InitCtrl no longer runs.
        ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        if (ViewState["sys_problem_id"].ToString() == "")
        {
            Response.End();
            return;
        }
        // Encoded because the id comes straight from the query string.
        lbTTL.Text = "History for Problem Id " + HttpUtility.HtmlEncode(ViewState["sys_problem_id"].ToString());
        dgHistory.Columns[1].Header.Text = Application["appuserterm"].ToString();

        // The (None) entry has an empty value, which is what GetProblemHistory receives as the
        // field when no column is chosen.
        DropDownItem item = new DropDownItem("(None)", "");
        ddField.Items.Add(item);

        DataSet ds = DataDesignDA.GetTblCol("problem");
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    item = new DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
                    ddField.Items.Add(item);
                }
            }
        }
        LayUtil.SetFont(form1, Application);
    }
    private void UpdateList()
    {
        this.dgHistory.ClearDataSource();
        string strField = ddField.SelectedValue;
        DataSet ds = ProblemDA.GetProblemHistory(ViewState["sys_problem_id"].ToString(), strField);

        dgHistory.DataSource = ds;
        dgHistory.DataBind();
    }

    protected void ddField_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dgHistory.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // Runs once per grid row, reapplying the form font while rows are built.
        LayUtil.SetFont(form1, Application);
    }
}
