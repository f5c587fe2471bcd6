/*
 * Builds a survey statistics page that shows surveyed and responded counts and average rating
 * values per daily, weekly or monthly period, as both a grid and a chart. Every request loads the
 * survey form XML into xmlForm, whose rating fields decide which average columns survive in the
 * data, the grid and the chart. On first load only the filters are set up from query values and
 * user settings, with the user's access flags stored in ViewState. On postback MyInit runs
 * GetData, then UpdateList, then LoadChart in that order. GetData fills dtData one period at a
 * time through GetDataRow, and LoadChart later removes the count columns from that same table.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using Telerik.Web.UI;
using System.Text;
using System.Data.SqlClient;
using Infragistics.Web.UI.GridControls;

public partial class StatSurveyByDate : System.Web.UI.Page
{
    /// <summary>
    /// Result table with one row per period: Period, CountOpened, CountClosed and the kept avgN
    /// columns. The page object is new on each request, so GetData builds this table from scratch
    /// on every postback.
    /// </summary>
    private DataTable dtData;
    /// <summary>
    /// Parsed survey form definition. Child elements whose name starts with "sys_field" and whose
    /// text is "sys_survey_rating_" plus a number select rating columns; for example, text
    /// "sys_survey_rating_3" gives suffix "3" and column "avg3".
    /// </summary>
    public XmlDocument xmlForm;
    private void Page_Init()
    {
    }
    /// <summary>
    /// The form XML is loaded on postbacks as well, because GetData, SetDG and LoadChart all read
    /// xmlForm and the field is not kept between requests.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        DataSet ds = FormDesignerDA.LoadFormXML("survey");
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            string strFormXML = ds.Tables[0].Rows[0]["sys_formprofile_xml"].ToString();
            xmlForm = new XmlDocument();
            if (strFormXML != "") xmlForm.LoadXml(strFormXML);
        }
        else
        {
            // Without a form row the request is logged and ended, so no grid or chart is built.
            LayUtil.LogInfo(LayUtil.LogType.Error, "Couldn't load survey form", "DataSet doesn't contain data", DateTime.Now);
            Response.End();
            return;
        }

        // Data is queried only on postback; the first GET just prepares the filter controls.
        if (IsPostBack)
        {
            MyInit();
        }
        else
        {
            DataSet ds1 = UserDA.GetUserInfo(Session["User"].ToString());
            // The response ends when the user row is missing or its sys_statsaccess value is "1".
            if (ds1 == null || ds1.Tables.Count <= 0 || ds1.Tables[0].Rows.Count <= 0 || ds1.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                Response.End();
                return;
            }

            Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("Daily", "Daily");
            ddPeriod.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("Weekly", "Weekly");
            ddPeriod.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("Monthly", "Monthly");
            ddPeriod.Items.Add(item);
            // Index 1 selects "Weekly" as the default period; a "period" query value can override
            // it in InitCtrl.
            ddPeriod.SelectedItemIndex = 1;

            // The access flags are kept in ViewState so that GetDataRow can read them on later
            // postbacks without loading the user again.
            ViewState["sys_statsaccess"] = ds1.Tables[0].Rows[0]["sys_statsaccess"].ToString();
            ViewState["sys_statsaccesssite"] = ds1.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
            ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);

            InitCtrl();
        }
    }
    /// <summary>
    /// Fills the filter controls from query string values, with defaults for the date range, and
    /// applies labels, colours and fonts taken from Application settings.
    /// </summary>
    private void InitCtrl()
    {
        lbTTL.Text = Application["appsurveyterm"] + " Statistics by Date";

        string strFrom = LayUtil.GetQueryString(Request, "from");
        // The default range starts two months back plus one day, at midnight, and ends at the
        // current time; a "from" or "to" value that fails to parse silently leaves the default in
        // place.
        dpFrom.Value = System.DateTime.Now.Date.AddMonths(-2).AddDays(1);
        if (strFrom != "")
        {
            try
            {
                dpFrom.Value = DateTime.Parse(strFrom);
            }
            catch
            {
            }
        }

        string strTo = LayUtil.GetQueryString(Request, "to");
        dpTo.Value = System.DateTime.Now;
        if (strTo != "")
        {
            try
            {
                dpTo.Value = DateTime.Parse(strTo);
            }
            catch
            {
            }
        }


        lbSite.Text = Application["appsiteterm"].ToString();
        lbDept.Text = Application["appeclientterm"].ToString();

        // A site id from the query goes into the visible box and into the hidden sys_siteidH,
        // which is the value GetDataRow filters on.
        string strSiteid = LayUtil.GetQueryString(Request, "site");
        if (strSiteid != "")
        {
            tbSite.Text = strSiteid;
            sys_siteidH.Text = strSiteid;
        }
        string strDeptid = LayUtil.GetQueryString(Request, "dept");
        if (strDeptid != "")
        {
            tbDept.Text = strDeptid;
            sys_eclient_idH.Text = strDeptid;
        }

        string strPeriod = LayUtil.GetQueryString(Request, "period");
        if (strPeriod != "")
        {
            ddPeriod.SelectedValue = strPeriod;
        }

        // When company level is off, the company label, box and placeholder are hidden, so
        // sys_company_idH is not filled through them and the company filter in GetDataRow stays
        // off.
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            lbComp.Text = Application["appcompanyterm"].ToString(); ;
        }
        else
        {
            lbComp.Visible = false;
            tbComp.Visible = false;
            phComp.Visible = false;
        }

        chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// Order matters: GetData fills dtData, UpdateList binds the full table to the grid, and only
    /// then does LoadChart remove the two count columns for the chart.
    /// </summary>
    private void MyInit()
    {
        GetData();
        UpdateList();
        LoadChart();
    }
    /// <summary>
    /// Walks the chosen period over the date range, runs one GetDataRow query per period, copies
    /// its Period, counts and configured averages into dtData, and then removes every avg column
    /// that the form does not configure.
    /// </summary>
    private void GetData()
    {
        DateTime dtFrom = (DateTime)dpFrom.Value;
        DateTime dtTo = (DateTime)dpTo.Value;
        DataTable dt;
        DataRow dr, newdr;
        if (ddPeriod.SelectedValue == "Daily")
        {
            // A period is queried whenever its start is before dtTo, so the last period can run
            // past dtTo. Range day 1 at midnight to day 3 at 10:00 gives three daily periods, for
            // days 1, 2 and 3.
            for (DateTime current = dtFrom.Date; current < dtTo; current = current.AddDays(1))
            {
                // Pins the loop date to midnight before it becomes the lower bound of the BETWEEN
                // filter.
                current = DateTime.Parse(current.ToShortDateString() + " 12:00:00 AM");
                DateTime dtMax = DateTime.Parse(current.ToShortDateString() + " 23:59:59 PM");

                // GetDataRow returns the query's single row.
                dt = GetDataRow(current, dtMax);
                // Replaces the empty Period placeholder from the query with the display label for
                // this period.
                dt.Rows[0]["Period"] = current.ToShortDateString();

                // The schema is cloned from the first result, so dtData starts with all 20 avg
                // columns, in query order avg1 to avg20.
                if (dtData == null) dtData = dt.Clone();

                dr = dt.Rows[0];
                newdr = dtData.NewRow();
                newdr["Period"] = dr["Period"];
                newdr["CountOpened"] = dr["CountOpened"];
                newdr["CountClosed"] = dr["CountClosed"];
                foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
                {
                    // Only configured ratings are copied; the other avg cells stay empty until
                    // their columns are removed below.
                    if (xmlNode.Name.Length > 9 && xmlNode.Name.Substring(0, 9) == "sys_field" && xmlNode.InnerText.Length > 18 && xmlNode.InnerText.Substring(0, 18) == "sys_survey_rating_")
                    {
                        string strFN = xmlNode.InnerText.Substring(18);
                        if (LayUtil.IsNumeric(strFN))
                        {
                            newdr["avg" + strFN] = dr["avg" + strFN];
                        }
                    }
                }
                dtData.Rows.Add(newdr);
            }
        }
        else if (ddPeriod.SelectedValue == "Weekly")
        {
            // Weekly periods step 7 days and each one covers its start day plus six days. A range
            // from day 1 to day 15 at 10:00 gives days 1–7, 8–14 and 15–21, because day 15 at
            // midnight is still before dtTo.
            for (DateTime current = dtFrom.Date; current < dtTo; current = current.AddDays(7))
            {
                current = DateTime.Parse(current.ToShortDateString() + " 12:00:00 AM");
                DateTime dtMax = DateTime.Parse(current.AddDays(6).ToShortDateString() + " 23:59:59 PM");

                dt = GetDataRow(current, dtMax);
                dt.Rows[0]["Period"] = current.ToShortDateString() + " - " + dtMax.ToShortDateString();

                if (dtData == null) dtData = dt.Clone();

                dr = dt.Rows[0];
                newdr = dtData.NewRow();
                newdr["Period"] = dr["Period"];
                newdr["CountOpened"] = dr["CountOpened"];
                newdr["CountClosed"] = dr["CountClosed"];
                foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
                {
                    if (xmlNode.Name.Length > 9 && xmlNode.Name.Substring(0, 9) == "sys_field" && xmlNode.InnerText.Length > 18 && xmlNode.InnerText.Substring(0, 18) == "sys_survey_rating_")
                    {
                        string strFN = xmlNode.InnerText.Substring(18);
                        if (LayUtil.IsNumeric(strFN))
                        {
                            newdr["avg" + strFN] = dr["avg" + strFN];
                        }
                    }
                }
                dtData.Rows.Add(newdr);
            }
        }
        else if (ddPeriod.SelectedValue == "Monthly")
        {
            // Monthly periods start on the range's day of month. A start on the 15th covers the
            // 15th through the 14th of the next month, from AddMonths(1).AddDays(-1).
            for (DateTime current = dtFrom.Date; current < dtTo; current = current.AddMonths(1))
            {
                current = DateTime.Parse(current.ToShortDateString() + " 12:00:00 AM");
                DateTime dtMax = DateTime.Parse(current.AddMonths(1).AddDays(-1).ToShortDateString() + " 23:59:59 PM");

                dt = GetDataRow(current, dtMax);
                dt.Rows[0]["Period"] = current.ToShortDateString() + " - " + dtMax.ToShortDateString();

                if (dtData == null) dtData = dt.Clone();

                dr = dt.Rows[0];
                newdr = dtData.NewRow();
                newdr["Period"] = dr["Period"];
                newdr["CountOpened"] = dr["CountOpened"];
                newdr["CountClosed"] = dr["CountClosed"];
                foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
                {
                    if (xmlNode.Name.Length > 9 && xmlNode.Name.Substring(0, 9) == "sys_field" && xmlNode.InnerText.Length > 18 && xmlNode.InnerText.Substring(0, 18) == "sys_survey_rating_")
                    {
                        string strFN = xmlNode.InnerText.Substring(18);
                        if (LayUtil.IsNumeric(strFN))
                        {
                            newdr["avg" + strFN] = dr["avg" + strFN];
                        }
                    }
                }
                dtData.Rows.Add(newdr);
            }
        }

        // Collects the "avgN" names of the configured ratings so that unconfigured columns can be
        // removed.
        System.Collections.Hashtable hs = new System.Collections.Hashtable();
        foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
        {
            if (xmlNode.Name.Length > 9 && xmlNode.Name.Substring(0, 9) == "sys_field" && xmlNode.InnerText.Length > 18 && xmlNode.InnerText.Substring(0, 18) == "sys_survey_rating_")
            {
                string strFN = xmlNode.InnerText.Substring(18);
                if (LayUtil.IsNumeric(strFN))
                {
                    hs["avg" + strFN] = "true";
                }
            }
        }
        // Covers avg1 to avg20, exactly the columns GetDataRow selects. The kept columns stay in
        // numeric order, whatever their order in the form XML; LoadChart relies on this.
        for (int idx = 1; idx < 21; idx++)
        {
            if (hs["avg" + idx] == null)
            {
                dtData.Columns.Remove("avg" + idx);
            }
        }
    }
    /// <summary>
    /// Runs one query that returns a single row with an empty Period, the two survey counts and the
    /// averages of rating columns 1 to 20 for surveys dated between dtFrom and dtTo inclusive,
    /// after the site and company access filters. It returns null when the result has no table or
    /// no row.
    /// </summary>
    private DataTable GetDataRow(DateTime dtFrom, DateTime dtTo)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        StringBuilder strAccess = new StringBuilder();
        // With sys_statsaccesssite "0" only an optional chosen site is applied; any other value
        // limits results to sites listed in analsite for the session user, and a chosen site
        // narrows that further.
        if (ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (sys_siteidH.Text != "")
            {
                strAccess.Append(" AND request.sys_siteid = @sys_siteid");
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        else
        {
            strAccess.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            cmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            if (sys_siteidH.Text != "")
            {
                strAccess.Append(" AND request.sys_siteid = @sys_siteid");
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        // The company id matches end-user site ids by prefix, so company "C1" becomes the pattern
        // "C1/%".
        if (sys_company_idH.Text != "")
        {
            strAccess.Append(" AND euser.sys_siteid like @sys_company_id");
            cmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");
        }
        string strAccessSQL = strAccess.ToString();
        StringBuilder strSQL = new StringBuilder();
        // Every subquery repeats the same joins and access clause, and their named parameters are
        // added once to cmd and shared by all of them.
        strSQL.Append("SELECT '' AS Period, ");
        strSQL.Append("(SELECT count(sys_survey_id) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS CountOpened,");
        // CountClosed counts only surveys in the range that have a completed date, so it never
        // exceeds CountOpened for the same filters.
        strSQL.Append("(SELECT count(sys_survey_id) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_completeddate IS NOT NULL AND sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS CountClosed,");
        // Each avgN column is the AVG of sys_survey_rating_N over the same filtered set; with no
        // matching surveys it comes back as NULL.
        strSQL.Append("(SELECT avg(sys_survey_rating_1) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg1,");
        strSQL.Append("(SELECT avg(sys_survey_rating_2) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg2,");
        strSQL.Append("(SELECT avg(sys_survey_rating_3) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg3,");
        strSQL.Append("(SELECT avg(sys_survey_rating_4) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg4,");
        strSQL.Append("(SELECT avg(sys_survey_rating_5) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg5,");
        strSQL.Append("(SELECT avg(sys_survey_rating_6) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg6,");
        strSQL.Append("(SELECT avg(sys_survey_rating_7) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg7,");
        strSQL.Append("(SELECT avg(sys_survey_rating_8) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg8,");
        strSQL.Append("(SELECT avg(sys_survey_rating_9) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg9,");
        strSQL.Append("(SELECT avg(sys_survey_rating_10) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg10,");
        strSQL.Append("(SELECT avg(sys_survey_rating_11) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg11,");
        strSQL.Append("(SELECT avg(sys_survey_rating_12) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg12,");
        strSQL.Append("(SELECT avg(sys_survey_rating_13) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg13,");
        strSQL.Append("(SELECT avg(sys_survey_rating_14) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg14,");
        strSQL.Append("(SELECT avg(sys_survey_rating_15) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg15,");
        strSQL.Append("(SELECT avg(sys_survey_rating_16) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg16,");
        strSQL.Append("(SELECT avg(sys_survey_rating_17) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg17,");
        strSQL.Append("(SELECT avg(sys_survey_rating_18) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg18,");
        strSQL.Append("(SELECT avg(sys_survey_rating_19) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg19,");
        strSQL.Append("(SELECT avg(sys_survey_rating_20) FROM survey INNER JOIN [request] ON [survey].sys_request_id = [request].sys_request_id LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_surveydate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strAccessSQL);
        strSQL.Append(") AS avg20 ");
        // The outer FROM is a single-row source, so the query always returns exactly one row,
        // which the callers read as Rows[0].
        strSQL.Append("FROM (SELECT 1 AS OneRow) AS SingleRow ");
        cmd.Parameters.AddWithValue("@DateFrom", dtFrom);
        cmd.Parameters.AddWithValue("@DateTo", dtTo);

        cmd.CommandText = strSQL.ToString();
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0];
        }
        else
        {
            return null;
        }
    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {
    }
    void dg_InitializeRow(Object sender, RowEventArgs e)
    {
      
    }

    /// <summary>
    /// Item template that puts one Label per grid cell and fills it with the row's value for its
    /// field when the row is data-bound.
    /// </summary>
    class GridCell : ITemplate
    {
        private StatSurveyByDate ParentPage;
        private string strField;

        public GridCell(StatSurveyByDate pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        public void InstantiateIn(Control container)
        {
            Label lb = new Label();
            // The ID is "lb" plus the field name, so each column gets its own label ID, such as
            // "lbCountOpened", within a row.
            lb.ID = "lb" + strField;
            lb.DataBinding += new EventHandler(lb_DataBinding);
            container.Controls.Add(lb);
        }

        private void ctrl_DataBinding(Object sender, EventArgs e)
        {
            HyperLink lb = (HyperLink)sender;
            GridDataItem container = (GridDataItem)lb.NamingContainer;
            lb.Text = ((DataRowView)container.DataItem)[strField].ToString();
            lb.NavigateUrl = "UserRequest.aspx?stat=true&statby=user&col=" + strField +
                "&row=" + ((DataRowView)container.DataItem)["sys_username"].ToString() +
                "&datefrom=" + ParentPage.dpFrom.Value.ToString() +
                "&dateto=" + ParentPage.dpTo.Value.ToString() +
                "&analgroup=";
        }

        /// <summary>
        /// The label's naming container is the grid row; because the source is a DataTable, that
        /// row's DataItem is a DataRowView that can be read by column name.
        /// </summary>
        private void lb_DataBinding(Object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            GridDataItem container = (GridDataItem)lb.NamingContainer;
            lb.Text = ((DataRowView)container.DataItem)[strField].ToString();
        }
    }
    /// <summary>
    /// Resets dgResult's display and client settings from Application values, then rebuilds its
    /// columns: Period, the two summed count columns and one average column for each configured
    /// rating, in form XML order.
    /// </summary>
    private Telerik.Web.UI.RadGrid SetDG()
    {
        dgResult.Visible = true;
        dgResult.EnableViewState = true;
        dgResult.AutoGenerateColumns = false;
        dgResult.AllowSorting = true;
        dgResult.GridLines = GridLines.None;
        dgResult.Skin = "Default";
        dgResult.ShowFooter = true;
        dgResult.MasterTableView.GroupLoadMode = GridGroupLoadMode.Client;
        dgResult.ClientSettings.AllowDragToGroup = true;
        dgResult.ClientSettings.AllowColumnsReorder = true;
        dgResult.ClientSettings.AllowExpandCollapse = true;
        dgResult.ClientSettings.AllowGroupExpandCollapse = true;
        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        // Clearing the columns first lets each call rebuild the column set instead of adding to
        // the previous one.
        dgResult.Columns.Clear();

        AddColumn("Period", "Period", "80px", HorizontalAlign.Left, false, dgResult);
        // Only the two count columns are summed, so the footer shows totals for them and not for
        // the averages.
        AddColumn("CountOpened", "Surveyed", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("CountClosed", "Responded", "50px", HorizontalAlign.Center, true, dgResult);
        foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
        {
            if (xmlNode.Name.Length > 9 && xmlNode.Name.Substring(0, 9) == "sys_field" && xmlNode.InnerText.Length > 18 && xmlNode.InnerText.Substring(0, 18) == "sys_survey_rating_")
            {
                string strFN = xmlNode.InnerText.Substring(18);
                if (LayUtil.IsNumeric(strFN))
                {
                    // The header is the form field's caption attribute, and the column binds to
                    // "avgN" by name, so dtData's column order does not matter here.
                    AddColumn("avg" + strFN, xmlNode.GetAttribute("caption"), "50px", HorizontalAlign.Center, false, dgResult);
                }
            }
        }
        dgResult.ID = "dgResult";
        return dgResult;
    }
    /// <summary>
    /// Rebuilds the grid columns and binds them to dtData while it still holds the count columns.
    /// </summary>
    private void UpdateList()
    {
        SetDG();
        dgResult.DataSource = dtData;
        dgResult.DataBind();
    }
    /// <summary>
    /// Adds one template column bound by name to strField. When bSum is true it centres the cells,
    /// sums them in the footer and sets a group-by expression; otherwise it uses the given
    /// alignment.
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, Telerik.Web.UI.RadGrid dgResult)
    {
        Telerik.Web.UI.GridTemplateColumn gridColumn = new Telerik.Web.UI.GridTemplateColumn();
        gridColumn.UniqueName = strField;
        gridColumn.DataField = strField;
        gridColumn.HeaderText = strHeading;
        gridColumn.AllowFiltering = false;
        gridColumn.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        if (bSum)
        {
            gridColumn.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            gridColumn.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            // For CountOpened with heading "Surveyed" the expression reads "CountOpened [Surveyed]
            // , Sum(CountOpened) GroupTotal [Total] Group By CountOpened".
            gridColumn.GroupByExpression = gridColumn.DataField + " [" + gridColumn.HeaderText + "] , Sum(" + gridColumn.DataField + ") GroupTotal [Total] Group By " + gridColumn.DataField;
            gridColumn.Aggregate = GridAggregateFunction.Sum;
        }
        else
        {
            gridColumn.ItemStyle.HorizontalAlign = align;
        }
        gridColumn.Groupable = false;

        // Each column gets its own GridCell that knows its field, so the label shows that column's
        // value.
        gridColumn.ItemTemplate = new GridCell(this, strField);

        gridColumn.HeaderStyle.Width = new Unit(strWidth);
        dgResult.Columns.Add(gridColumn);
    }
    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {
    }
    /// <summary>
    /// Transposes dtData into a chart table with one int column per period and one row per kept
    /// rating average. Each row is labelled with its rating caption, and the table is bound to
    /// chartReq.
    /// </summary>
    private void LoadChart()
    {
        chartReq.Width = new Unit("900px");
        chartReq.Height = new Unit("600px");
        DataTable dtChart = new DataTable();

        if (dtData == null)
        {
            return;
        }

        // Index 1 is removed twice: first CountOpened, then CountClosed, which has moved up to
        // index 1. Only Period and the avg columns remain, so UpdateList must already have bound
        // the grid.
        dtData.Columns.RemoveAt(1);
        dtData.Columns.RemoveAt(1);

        DataColumn newcol = new DataColumn();
        newcol.DataType = typeof(String);
        newcol.ColumnName = "IndexName";
        newcol.AutoIncrement = false;
        newcol.Caption = "IndexName";
        newcol.ReadOnly = false;
        newcol.Unique = false;
        // The first chart column holds the rating caption, and each next column is named with a
        // period label.
        dtChart.Columns.Add(newcol);
        int rowidx, colidx;
        for (rowidx = 0; rowidx < dtData.Rows.Count; rowidx++)
        {
            newcol = new DataColumn();
            newcol.DataType = typeof(int);
            newcol.ColumnName = dtData.Rows[rowidx]["Period"].ToString();
            newcol.AutoIncrement = false;
            newcol.Caption = dtData.Rows[rowidx]["Period"].ToString();
            newcol.ReadOnly = false;
            newcol.Unique = false;
            dtChart.Columns.Add(newcol);
        }

        // Each avg column from index 1 becomes one chart row; with three periods and ratings 2 and
        // 5 kept, the chart has columns IndexName plus three periods, and rows for avg2 and avg5.
        for (colidx = 1; colidx < dtData.Columns.Count; colidx++)
        {
            DataRow newrow = dtChart.NewRow();
            for (rowidx = 0; rowidx < dtData.Rows.Count; rowidx++)
            {
                newrow[rowidx + 1] = dtData.Rows[rowidx][colidx];
            }
            dtChart.Rows.Add(newrow);
        }

        //--ratings--
        System.Collections.Hashtable hs = new System.Collections.Hashtable();
        // Keyed by the bare rating number, not "avgN", for the row position lookup below.
        foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
        {
            if (xmlNode.Name.Length > 9 && xmlNode.Name.Substring(0, 9) == "sys_field" && xmlNode.InnerText.Length > 18 && xmlNode.InnerText.Substring(0, 18) == "sys_survey_rating_")
            {
                string strFN = xmlNode.InnerText.Substring(18);
                if (LayUtil.IsNumeric(strFN))
                {
                    hs[strFN] = "true";
                }
            }
        }

        string strRTG;
        int ratingidx, maxidx;
        foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
        {
            if (xmlNode.Name.Length > 9 && xmlNode.Name.Substring(0, 9) == "sys_field" && xmlNode.InnerText.Length > 18 && xmlNode.InnerText.Substring(0, 18) == "sys_survey_rating_")
            {
                strRTG = xmlNode.InnerText.Substring(18);
                if (LayUtil.IsNumeric(strRTG))
                {
                    //not in loop cause deactivated ratings are not included any more in data
                    rowidx = 0;
                    // The caption's row is the count of configured ratings with a lower number.
                    // For rating 5 with ratings 2 and 5 configured, only 2 is lower, so rowidx is
                    // 1, the avg5 row, which matches the numeric column order from GetData.
                    maxidx = Int32.Parse(strRTG);
                    for (ratingidx = 1; ratingidx < maxidx; ratingidx++)
                    {
                        if (hs[ratingidx.ToString()] != null)
                        {
                            rowidx++;
                        }
                    }
                    dtChart.Rows[rowidx]["IndexName"] = xmlNode.GetAttribute("caption");
                }
            }
        }
        DataSet ds = new DataSet();
        ds.Tables.Add(dtChart);

        // The chart table is wrapped in a DataSet before it is bound to the chart.
        chartReq.DataSource = ds;
        chartReq.DataBind();
    }
    protected void ddGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {

    }
    protected void ddPeriod_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {

    }
}
