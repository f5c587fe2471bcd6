/*
 * Shows the logged-in end user's incomplete surveys in a grid. The end-user login check runs
 * first. Only the first request sets the title and the first two column headers from
 * application-level terms. Every request, postbacks included, clears the grid and rebinds it from
 * RequestDA, and GetSurveyUrl turns a survey id into a link to its detail page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// End User Survey
/// </summary>
public partial class EUserSurvey : System.Web.UI.Page
{
    public DataSet ds = null;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginEUser(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // Runs on postbacks too, so the grid is rebuilt from current data on every request rather
        // than from view state.
        UpdateList();
    }
    private void InitMyCtrl()
    {
        lbTTL.Text = "Incomplete " + Application["appsurveyterm"];
        dg.Columns[0].Header.Text = Application["appsurveyterm"] + " ID";
        dg.Columns[1].Header.Text = Application["apprequestterm"] + " ID";
        LayUtil.SetFont(form1, Application);
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = RequestDA.GetEUserSurvey(Session["User"].ToString());
        // With no tables the method returns and the grid stays empty, because its data source was
        // cleared above.
        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }
        dg.DataSource = ds;
        dg.DataBind();
    }
    public string GetSurveyUrl(object obj)
    {
        return "EUserSurveyInfo.aspx?sys_survey_id=" + obj.ToString();
    }
}
