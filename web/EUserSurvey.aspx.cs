/*
 * Lists the logged-in end user's incomplete surveys in a grid and formats links to each survey's
 * detail page. Page_Load checks the end-user login first, sets the title and column headers on the
 * first load only, and rebinds the grid from RequestDA on every load, postbacks included.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;

public partial class EUserSurvey : System.Web.UI.Page
{
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginEUser(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
    }
    /// <summary>
    /// Initialise controls
    /// </summary>
    private void InitMyCtrl()
    {
        lbTTL.Text = "Incomplete " + Application["appsurveyterm"];
        // The headers expect at least two grid columns, with the survey ID first and the request
        // ID second.
        dg.Columns[0].Header.Text = Application["appsurveyterm"] + " ID";
        dg.Columns[1].Header.Text = Application["apprequestterm"] + " ID";
        LayUtil.SetFont(this.form1, Application);
    }
    #region Control Events
    #endregion

    #region Data Handling
   
 
    #endregion

    #region WebGrid Events
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }
    private void UpdateList()
    {
        dg.ClearDataSource();
        // The session user selects the surveys. A null or table-less result leaves the grid
        // cleared and unbound.
        ds = RequestDA.GetEUserSurvey(Session["User"].ToString());
        if (ds == null || ds.Tables.Count <= 0) return;
        dg.DataSource = ds;
        dg.DataBind();
    }
    /// <summary>
    /// Format url for navigation
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public string GetSurveyUrl(object obj)
    {
        // The survey id is appended to the query string as given.
        return "EUserSurveyInfo.aspx?sys_survey_id=" + obj.ToString();
    }
    #endregion
}
