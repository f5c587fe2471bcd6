/*
 * Builds a report of incident-type requests whose open period overlaps a chosen date range. Each
 * row shows two durations inside the range, one from RequestDA.GetReqDuration given the suspension
 * list and one from RequestDA.GetReqDuration24Min, alongside the same two figures for the whole
 * range and each duration as a percentage of its range total. The first load checks access, fills
 * the incident and asset filters and reads defaults from the query string; each postback runs
 * GetData and then UpdateList, which rebuild dtData and bind it to a RadGrid whose cells GridCell
 * renders. LoadSus must run before each duration call, because it replaces listSus and clears the
 * cached opening-hour tables that GetOpenTime and GetCloseTime refill from xmlHours.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using System.Drawing;
using System.Text;
using System.Xml;
using System.Data.SqlClient;

public partial class StatByIncident : System.Web.UI.Page
{
    /// <summary>
    /// Item template that puts one Label in each cell and fills it when the grid binds. AddColumn
    /// creates one instance per column, so strField fixes which dtData column the cells show.
    /// </summary>
    private class GridCell : ITemplate
    {
        /// <summary>
        /// Gives the template access to the statsdurationdisplay value that Page_Load stored in the
        /// page's ViewState.
        /// </summary>
        private StatByIncident ParentPage;
        string strField;

        public GridCell(StatByIncident pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            Label lb = new Label();

            lb.ID = "lb" + strField;
            // Text is set when the grid binds, not here, because the row's data item only exists
            // at binding time.
            lb.DataBinding += new EventHandler(lb_DataBinding);

            container.Controls.Add(lb);
        }

        void ctrl_DataBinding(object sender, EventArgs e)
        {
            HyperLink ctrl;
            Telerik.Web.UI.GridDataItem dataItem;

            ctrl = (HyperLink)sender;
            dataItem = (Telerik.Web.UI.GridDataItem)ctrl.NamingContainer;
            ctrl.Text = ((DataRowView)dataItem.DataItem)[strField].ToString();
        }

        void lb_DataBinding(object sender, EventArgs e)
        {
            Label lb;
            Telerik.Web.UI.GridDataItem dataItem;

            lb = (Label)sender;
            dataItem = (Telerik.Web.UI.GridDataItem)lb.NamingContainer;
            // These four columns hold the truncated integer durations written by GetData and are
            // formatted by RequestDA.Mins2Time with the stored display setting; every other column
            // is shown exactly as stored.
            if (strField == "DurationHd" || strField == "Duration24Hr" || strField == "AvailHd" || strField == "Avail24Hr")
            {
                lb.Text = RequestDA.Mins2Time(((DataRowView)dataItem.DataItem)[strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
            }
            else
            {
                lb.Text = ((DataRowView)dataItem.DataItem)[strField].ToString();
            }
          
        }
    }

    /// <summary>
    /// Report rows with eleven string columns; GetData rebuilds it on every postback and UpdateList
    /// binds it.
    /// </summary>
    private DataTable dtData;
    /// <summary>
    /// Non-working and suspended periods, replaced by each LoadSus call, merged so none overlap and
    /// sorted by start; passed to RequestDA.GetReqDuration.
    /// </summary>
    private List<SusPeriod> listSus;
    /// <summary>
    /// Working-hours XML for the site whose calendar LoadSus is building; its open1..open7 and
    /// close1..close7 elements feed the two hour tables.
    /// </summary>
    private XmlDocument xmlHours;
    /// <summary>
    /// Lazy caches of opening and closing time text keyed "openN" and "closeN", N being 1 for
    /// Monday to 7 for Sunday; null means they are rebuilt from xmlHours on next use.
    /// </summary>
    private Hashtable htOpenHr;
    private Hashtable htCloseHr;

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        // Filters and defaults are set only on the first request, while the grid is configured and
        // filled only on postbacks, so the first view shows no report rows.
        if (!IsPostBack)
        {
            DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
            // Ends the response with no output when the user row is missing or its sys_statsaccess
            // value is "1".
            if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0 || dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                Response.End();
                return;
            }

            DataSet ds = LibReqTypeDA.GetIncidentType();
            // The empty value means no filter: GetData adds the incident condition only when the
            // selected value is non-empty.
            DropDownItem ddi = new DropDownItem("(All Incident)", "");
            ddIncident.Items.Add(ddi);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ddi = new DropDownItem(dr["sys_requesttype_id"].ToString(), dr["sys_requesttype_id"].ToString());
                    ddIncident.Items.Add(ddi);
                }
            }
            ddIncident.SelectedItemIndex = 0;

            DataSet ds1 = LibReqTypeDA.GetIncidentAsset();
            ddi = new DropDownItem("(All Assets)", "");
            ddAsset.Items.Add(ddi);
            if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds1.Tables[0].Rows)
                {
                    // Rows with a null asset id are skipped so that every added item carries a
                    // real value.
                    if (!dr.IsNull("sys_asset_id"))
                    {
                        ddi = new DropDownItem(dr["sys_asset_id"].ToString(), dr["sys_asset_id"].ToString());
                        ddAsset.Items.Add(ddi);
                    }
                }
            }
            ddAsset.SelectedItemIndex = 0;

            //Save Privilege info
            ViewState["sys_statsaccess"] = dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString();
            ViewState["sys_statsaccesssite"] = dsUser.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();   //format to be site1, site2, site3

            // GridCell reads this on each postback when formatting duration columns, so it has to
            // survive in ViewState.
            ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);

            InitCtrl();
        }
        else
        {
            MyInit();
        }
    }

    private void InitCtrl()
    {
        // Sets the title, then lets the from, to, incident and asset query-string values override
        // the default filters.
        lbTTL.Text = Application["apprequestterm"] + " Statistics by Incident";

        String strFrom = LayUtil.GetQueryString(Request, "from");
        // Default start is the day after the same date two months back, e.g. today 15 May gives 16
        // March. An unparseable from value keeps this default because the exception is swallowed.
        dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1);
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

        String strTo = LayUtil.GetQueryString(Request, "to");
        // Default end is the current moment; GetData later uses only its date part.
        dpTo.Value = DateTime.Now;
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

        String strIncident = LayUtil.GetQueryString(Request, "incident");
        // Query values only preselect items here; on postbacks GetData reads the controls, not the
        // query string.
        ddIncident.SelectedValue = strIncident;

        String strAsset = LayUtil.GetQueryString(Request, "asset");
        ddAsset.SelectedValue = strAsset;

        LayUtil.SetFont(form1, Application);
    }

    private void MyInit()
    {
        // GetData must come first because UpdateList binds the dtData it produces.
        GetData();
        UpdateList();
    }

    private void GetData()
    {
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.CommandType = CommandType.Text;
        StringBuilder sql = new StringBuilder();
        // Selects incident-type requests whose open/close span touches the range: open before and
        // closed inside, open before and closed after, opened inside and closed after, or opened
        // and closed inside, or opened before To and still open with a null close date.
        sql.Append("SELECT request.*, requesttype.sys_requesttypeincident FROM requesttype INNER JOIN request ON requesttype.sys_requesttype_id = request.sys_requesttype_id WHERE ((sys_requestdate <= @DateFrom AND sys_requestclosedate > @DateFrom AND sys_requestclosedate < @DateTo) OR " +
                   " (sys_requestdate <= @DateFrom AND sys_requestclosedate >= @DateTo) " +
                   " OR (sys_requestdate >= @DateFrom AND sys_requestdate < @DateTo AND sys_requestclosedate > @DateTo) OR " +
                   " (sys_requestdate >= @DateFrom AND sys_requestdate < @DateTo AND sys_requestclosedate <= @DateTo) OR " +
                   " (sys_requestdate < @DateTo AND sys_requestclosedate IS NULL)) AND requesttype.sys_requesttypeincident = 1 ");

        // Only the date part of each picker is kept, so any time of day chosen in the controls is
        // ignored.
        DateTime dtFrom = System.DateTime.Parse(((DateTime)dpFrom.Value).ToShortDateString() + " 12:00:00 AM");          // beginning of the day
        DateTime dtTo = System.DateTime.Parse(((DateTime)dpTo.Value).ToShortDateString() + " 23:59:59 PM");         // end of the day
        sqlComm.Parameters.AddWithValue("@DateFrom", dtFrom);  // Start of the day
        sqlComm.Parameters.AddWithValue("@DateTo", dtTo);  // end of the day

        // Optional filters are appended with AND after the incident-flag condition, so they narrow
        // every overlap case at once, and their values go in as parameters.
        if (ddIncident.SelectedValue != "")
        {
            sql.Append(" AND request.sys_requesttype_id=@strIncident ");
            sqlComm.Parameters.AddWithValue("@strIncident", ddIncident.SelectedValue);
        }
        if (ddAsset.SelectedValue != "")
        {
            sql.Append(" AND request.sys_asset_id=@strAsset");
            sqlComm.Parameters.AddWithValue("@strAsset", ddAsset.SelectedValue);
        }

        sqlComm.CommandText = sql.ToString();
        DataSet ds = LayUtilDA.GetDSCMD(sqlComm);
        DataTable dt = ds.Tables[0];

        // All eleven columns are strings; durations are stored as truncated integers and
        // percentages as formatted text.
        dtData = new DataTable();
        DataColumn dc;
        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "ReqId";
        dc.AutoIncrement = false;
        dc.Caption = "ReqId";
        dc.ReadOnly = false;
        dc.Unique = false;
        dtData.Columns.Add(dc);

        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "DateOpened";
        dc.AutoIncrement = false;
        dc.Caption = "DateOpened";
        dc.ReadOnly = false;
        dc.Unique = false;
        dtData.Columns.Add(dc);

        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "DateClosed";
        dc.AutoIncrement = false;
        dc.Caption = "DateClosed";
        dc.ReadOnly = false;
        dc.Unique = false;
        dtData.Columns.Add(dc);


        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "Incident";
        dc.AutoIncrement = false;
        dc.Caption = "Incident";
        dc.ReadOnly = false;
        dc.Unique = false;
        dtData.Columns.Add(dc);

        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "Asset";
        dc.AutoIncrement = false;
        dc.Caption = "Asset";
        dc.ReadOnly = false;
        dc.Unique = false;
        dtData.Columns.Add(dc);

        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "DurationHd";
        dc.AutoIncrement = false;
        dc.Caption = "DurationHd";
        dc.ReadOnly = false;
        dc.Unique = false;
        dtData.Columns.Add(dc);

        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "Duration24Hr";
        dc.AutoIncrement = false;
        dc.Caption = "Duration24Hr";
        dc.ReadOnly = false;
        dc.Unique = false;
        dtData.Columns.Add(dc);

        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "AvailHd";
        dc.AutoIncrement = false;
        dc.Caption = "AvailHd";
        dc.ReadOnly = false;
        dc.Unique = false;
        dtData.Columns.Add(dc);

        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "Avail24Hr";
        dc.AutoIncrement = false;
        dc.Caption = "Avail24Hr";
        dc.ReadOnly = false;
        dc.Unique = false;
        dtData.Columns.Add(dc);

        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "DowntimeHd";
        dc.AutoIncrement = false;
        dc.Caption = "DowntimeHd";
        dc.ReadOnly = false;
        dc.Unique = false;
        dtData.Columns.Add(dc);

        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "Downtime24Hr";
        dc.AutoIncrement = false;
        dc.Caption = "Downtime24Hr";
        dc.ReadOnly = false;
        dc.Unique = false;
        dtData.Columns.Add(dc);

        // The range totals use a calendar built with no request or problem id: the site id passed
        // on is empty, the hours come from whatever site, company or global XML that resolves to,
        // and no suspensions are added.
        LoadSus("", "", dtFrom.ToString());
        double dblAllDur = RequestDA.GetReqDuration(dtFrom, dtTo, listSus);
        double dblAllDur2 = RequestDA.GetReqDuration24Min(dtFrom.ToString(), dtTo);
        // Casting to int truncates, e.g. 479.9 becomes "479"; the percentages below use the
        // untruncated doubles.
        String strHd = ((int)dblAllDur).ToString();
        String str24Hr = ((int)dblAllDur2).ToString();
        foreach (DataRow drd in dt.Rows)
        {
            DataRow dr = dtData.NewRow();

            dr["ReqId"] = drd["sys_request_id"].ToString();
            dr["DateOpened"] = drd["sys_requestdate"].ToString();
            dr["DateClosed"] = drd["sys_requestclosedate"].ToString();
            dr["Incident"] = drd["sys_requesttype_id"].ToString();
            dr["Asset"] = drd["sys_asset_id"].ToString();
            // dt1 and dt2 clamp the request's life to the report range: the later of the open date
            // and range start, and the earlier of the close date and range end. E.g. range 1–31
            // Jan, opened 20 Dec and closed 10 Jan gives 1 Jan to 10 Jan, and a request with no
            // close date runs to the range end.
            DateTime dt1 = dtFrom;
            DateTime dt2 = dtTo;

            if (drd["sys_requestdate"].ToString() != "")
            {
                DateTime dtOpen = DateTime.Parse(drd["sys_requestdate"].ToString());
                if (dtOpen > dtFrom)
                {
                    dt1 = dtOpen;
                }
            }

            if (drd["sys_requestclosedate"].ToString() != "")
            {
                DateTime dtClose = DateTime.Parse(drd["sys_requestclosedate"].ToString());
                if (dtClose < dtTo)
                {
                    dt2 = dtClose;
                }
            }

            // Rebuilds listSus from this request's site hours and suspensions, starting at the
            // clamped start, so each row is measured against its own calendar.
            LoadSus(drd["sys_request_id"].ToString(), "", dt1.ToString());
            double dblDur =RequestDA.GetReqDuration(dt1, dt2, listSus);
            double dblDur2 = RequestDA.GetReqDuration24Min(dt1.ToString(), dt2);
            dr["DurationHd"] = ((int)dblDur).ToString();
            dr["Duration24Hr"] = ((int)dblDur2).ToString();
            dr["AvailHd"] = strHd;
            dr["Avail24Hr"] = str24Hr;

            // Share of the range total, e.g. 120 out of 480 gives "25.00%". Because these are
            // doubles, a zero total yields a non-finite value in the text instead of an exception.
            dr["DowntimeHd"] = String.Format("{0:F2}%", dblDur * 100 / dblAllDur);
            dr["Downtime24Hr"] = String.Format("{0:F2}%", dblDur2 * 100 / dblAllDur2);
            dtData.Rows.Add(dr);
        }
    }

    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e)
    {

    }

    private void dg_InitializeRow(Object sender, RowEventArgs e)
    {
    }

    /// <summary>
    /// Configures the RadGrid and recreates its eleven template columns; clearing the columns first
    /// keeps repeated postbacks from adding duplicates.
    /// </summary>
    private RadGrid SetDG()
    {
        dgResult.Visible = true;
        dgResult.EnableViewState = true;

        dgResult.AutoGenerateColumns = false;
        dgResult.AllowSorting = true;
        dgResult.GridLines = System.Web.UI.WebControls.GridLines.None;

        dgResult.Skin = "Default";
        dgResult.ShowFooter = true;
        dgResult.MasterTableView.GroupLoadMode = Telerik.Web.UI.GridGroupLoadMode.Client;
        dgResult.ClientSettings.AllowDragToGroup = true;

        dgResult.ClientSettings.AllowColumnsReorder = true;

        dgResult.ClientSettings.AllowExpandCollapse = true;
        dgResult.ClientSettings.AllowGroupExpandCollapse = true;
        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;

        // Grid font follows the application-wide font name, pixel size and colour settings.
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        dgResult.Columns.Clear();
        AddColumn("ReqId", Application["apprequestterm"] + " Id", "50px", HorizontalAlign.Center, false, dgResult);
        AddColumn("DateOpened", "Date Opened", "100px", HorizontalAlign.Center, false, dgResult);
        AddColumn("DateClosed", "Date Closed", "100px", HorizontalAlign.Center, false, dgResult);
        AddColumn("Incident", "Incident", "100px", HorizontalAlign.Center, false, dgResult);
        AddColumn("Asset", "Asset", "50px", HorizontalAlign.Center, false, dgResult);
        AddColumn("DurationHd", "Duration (Hd)", "70px", HorizontalAlign.Right, false, dgResult);
        AddColumn("Duration24Hr", "Duration (24 Hr)", "70px", HorizontalAlign.Right, false, dgResult);
        AddColumn("AvailHd", "Avail (Hd)", "50px", HorizontalAlign.Right, false, dgResult);
        AddColumn("Avail24Hr", "Avail (24 Hr)", "70px", HorizontalAlign.Right, false, dgResult);
        AddColumn("DowntimeHd", "% Downtime (Hd)", "80px", HorizontalAlign.Right, false, dgResult);
        AddColumn("Downtime24Hr", "% Downtime (24Hr)", "80px", HorizontalAlign.Right, false, dgResult);

        dgResult.ID = "dgResult";

        return dgResult;
    }

    private void UpdateList()
    {
        // Binding dtData below runs GridCell's DataBinding handler for each cell, so the columns
        // must be in place first.
        SetDG();

        dgResult.DataSource = dtData;
        dgResult.DataBind();
    }

    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult)
    {
        // Every column is a template column rendered by GridCell. bSum switches to centred cells
        // with a Sum aggregate and a group-by expression over the field, though every call in
        // SetDG passes false.
        Telerik.Web.UI.GridTemplateColumn column = new Telerik.Web.UI.GridTemplateColumn();
        column.UniqueName = strField;
        column.DataField = strField;
        column.HeaderText = strHeading;
        column.AllowFiltering = false;
        column.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        if (bSum)
        {
            column.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            column.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            // E.g. field "Asset" with heading "Asset" gives "Asset [Asset] , Sum(Asset) GroupTotal
            // [Total] Group By Asset".
            column.GroupByExpression = column.DataField + " [" + column.HeaderText + "] , Sum(" + column.DataField + ") GroupTotal [Total] Group By " + column.DataField;
            column.Aggregate = Telerik.Web.UI.GridAggregateFunction.Sum;
        }
        else
        {
            column.ItemStyle.HorizontalAlign = align;
        }

        column.Groupable = false;
        column.ItemTemplate = new GridCell(this, strField);
        column.HeaderStyle.Width = Unit.Parse(strWidth);
        dgResult.Columns.Add(column);
    }

    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {
    }

    /// <summary>
    /// Builds listSus for one request, one problem or neither. It loads the site's working-hours
    /// XML, turns the gaps outside opening hours from strBegin up to the escalation horizon into
    /// periods, adds stored suspensions and merges the result.
    /// </summary>
    private void LoadSus(string strReqId, string strProblemId, string strBegin)
    {
        // With an empty start nothing changes, and the previous listSus and xmlHours stay in
        // place.
        if (strBegin == "")
        {
            return;
        }
        string strTmpSiteId = "";
        // The site id comes from the request when strReqId is numeric, else from the problem when
        // strProblemId is; with neither it stays empty.
        if (LayUtil.IsNumeric(strReqId))
        {
            DataSet dsReq = RequestDA.GetReqFullInfoById(strReqId);
            strTmpSiteId = LayUtil.GetValue(dsReq, "sys_siteid");

        }
        else if (LayUtil.IsNumeric(strProblemId))
        {
            DataSet dsProb = ProblemDA.GetProblemFullInfoById(strProblemId);
            strTmpSiteId = LayUtil.GetValue(dsProb, "sys_siteid");
        }
        string strTmpComId = UserDA.GetComNameFrmSiteId(strTmpSiteId);

        string strXmlHour = "";
        DataSet dsSites = UserDA.GetSitesById(strTmpSiteId);
        // Hours XML falls back from site to company to the global XML, taking the first with a
        // non-empty sys_workinghours_xml.
        if (dsSites == null || dsSites.Tables.Count <= 0 || dsSites.Tables[0].Rows.Count <= 0 || dsSites.Tables[0].Rows[0]["sys_workinghours_xml"].ToString()=="")
        {
            DataSet dsCom = UserDA.GetCompanyInfo(strTmpComId);
            if (dsCom == null || dsCom.Tables.Count <= 0 || dsCom.Tables[0].Rows.Count <= 0 || dsCom.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
            {
                xmlHours = UserDA.LoadGlobalHoursXML();
            }
            else
            {
                strXmlHour = dsCom.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                xmlHours = new XmlDocument();
                xmlHours.LoadXml(strXmlHour);
            }
        }
        else
        {
            strXmlHour = dsSites.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
            xmlHours = new XmlDocument();
            xmlHours.LoadXml(strXmlHour);
        }

        // Clearing the caches forces GetOpenTime and GetCloseTime to re-read the XML just loaded;
        // otherwise the previous site's hours would be reused.
        this.htOpenHr = null;
        this.htCloseHr = null;

        //load all non working hours and suspension
        listSus = new List<SusPeriod>();
        DateTime dtBegin = DateTime.Parse(strBegin);
        // The calendar runs to now plus appescalationlimit months, so it covers any end time up to
        // that horizon.
        DateTime dtEnd = System.DateTime.Now.AddMonths(int.Parse(SysDA.GetSettingValue("appescalationlimit", Application)));
        // The single-day branch applies only when the start date equals the horizon's date.
        if (DateTime.Compare(dtBegin.Date, dtEnd.Date) == 0)
        {
            //same day is easy

            //1. Non working hours first
            if (!IsWorking(dtBegin))
            {
                SusPeriod sp = new SusPeriod(dtBegin, dtEnd);
                listSus.Add(sp);
            }
            else
            {
                string strO = GetOpenTime(dtBegin);
                string strC = GetCloseTime(dtBegin);
                // The XML time text is appended to the date's short form and parsed in the current
                // culture, so it must be in a form DateTime.Parse accepts.
                DateTime dtO = DateTime.Parse(dtBegin.ToShortDateString() + " " + strO);
                DateTime dtC = DateTime.Parse(dtBegin.ToShortDateString() + " " + strC);
                // Starting before opening, the whole span is off-hours if it ends before opening,
                // two gaps surround the open hours if it ends after closing, and otherwise only
                // the stretch up to opening counts. Starting after closing, everything up to dtEnd
                // is off-hours.
                if (DateTime.Compare(dtBegin, dtO) < 0)
                {
                    if (DateTime.Compare(dtEnd, dtO) < 0)
                    {
                        SusPeriod sp = new SusPeriod(dtBegin, dtEnd);
                        listSus.Add(sp);
                    }
                    else if (DateTime.Compare(dtEnd, dtC) > 0)
                    {
                        SusPeriod sp1 = new SusPeriod(dtBegin, dtO);
                        listSus.Add(sp1);
                        SusPeriod sp2 = new SusPeriod(dtC, dtEnd);
                        listSus.Add(sp2);
                    }
                    else
                    {
                        SusPeriod sp = new SusPeriod(dtBegin, dtO);
                        listSus.Add(sp);
                    }
                }
                else if (DateTime.Compare(dtBegin, dtC) < 0)
                {
                    if (DateTime.Compare(dtEnd, dtC) > 0)
                    {
                        SusPeriod sp = new SusPeriod(dtC, dtEnd);
                        listSus.Add(sp);
                    }
                }
                else
                {
                    SusPeriod sp = new SusPeriod(dtBegin, dtEnd);
                    listSus.Add(sp);
                }
            }
        }
        else
        {
            //calculate how many days
            TimeSpan ts = dtEnd.Date.Subtract(dtBegin.Date);
            // i2 counts calendar days between the two dates; dt3 holds the start of the current
            // off-hours gap, carried forward until the next opening time closes it.
            int i2 = ts.Days;
            DateTime dt3;

            //first day first
            if (!IsWorking(dtBegin))
            {
                // On a closed first day the gap starts at dtBegin itself.
                dt3 = dtBegin;
            }
            else
            {
                string strO = GetOpenTime(dtBegin);
                string strC = GetCloseTime(dtBegin);
                DateTime dtO = DateTime.Parse(dtBegin.ToShortDateString() + " " + strO);
                DateTime dtC = DateTime.Parse(dtBegin.ToShortDateString() + " " + strC);
                if (DateTime.Compare(dtBegin, dtO) < 0)
                {
                    SusPeriod sp = new SusPeriod(dtBegin, dtO);
                    listSus.Add(sp);
                    // From opening onwards the first gap starts at that day's closing; a start
                    // before opening also records the stretch up to opening.
                    dt3 = dtC;
                }
                else if (DateTime.Compare(dtBegin, dtC) < 0)
                {
                    dt3 = dtC;
                }
                else
                {
                    dt3 = dtBegin;
                }
            }

            //from day 2 to 2nd last day
            for (int i = 1; i < i2; i++)
            {
                // AddDays keeps dtBegin's time of day, but only the date and weekday are used.
                // Closed days add nothing, so one gap spans them, e.g. Friday 17:00 to Monday
                // 09:00 when the weekend has no hours.
                DateTime dtTmp = dtBegin.AddDays(i);
                if (IsWorking(dtTmp))
                {
                    string strO = GetOpenTime(dtTmp);
                    string strC = GetCloseTime(dtTmp);
                    DateTime dtO = DateTime.Parse(dtTmp.ToShortDateString() + " " + strO);
                    DateTime dtC = DateTime.Parse(dtTmp.ToShortDateString() + " " + strC);
                    SusPeriod sp = new SusPeriod(dt3, dtO);
                    listSus.Add(sp);
                    dt3 = dtC;
                }
            }

            //last day
            if (!IsWorking(dtEnd))
            {
                // A closed last day extends the pending gap to dtEnd.
                SusPeriod sp = new SusPeriod(dt3, dtEnd);
                listSus.Add(sp);
            }
            else
            {
                // On a working last day the pending gap ends at dtEnd if that is before opening,
                // otherwise at opening. When dtEnd is after closing, a further gap runs from
                // closing to dtEnd.
                string strO = GetOpenTime(dtEnd);
                string strC = GetCloseTime(dtEnd);
                DateTime dtO = DateTime.Parse(dtEnd.ToShortDateString() + " " + strO);
                DateTime dtC = DateTime.Parse(dtEnd.ToShortDateString() + " " + strC);
                if (DateTime.Compare(dtEnd, dtO) < 0)
                {
                    SusPeriod sp = new SusPeriod(dt3, dtEnd);
                    listSus.Add(sp);
                }
                else if (DateTime.Compare(dtEnd, dtC) < 0)
                {
                    SusPeriod sp = new SusPeriod(dt3, dtO);
                    listSus.Add(sp);
                }
                else
                {
                    SusPeriod sp = new SusPeriod(dt3, dtO);
                    listSus.Add(sp);
                    SusPeriod sp2 = new SusPeriod(dtC, dtEnd);
                    listSus.Add(sp2);
                }
            }
        }

        //2. Suspensions
        DataSet ds = null;
        // Suspensions are looked up from dtBegin to now, and only when a request or problem id is
        // given.
        if (strReqId != "")
        {
            ds = UserDA.GetSuspension(strReqId, strTmpSiteId, strTmpComId, dtBegin, System.DateTime.Now);
        }
        else if (strProblemId != "")
        {
            ds = UserDA.GetProblemSuspension(strProblemId, strTmpSiteId, strTmpComId, dtBegin, System.DateTime.Now);
        }

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string str = dr["sys_suspend_end"].ToString();

                if (str == "")
                {
                    // A suspension with no end is stored as ending 1000 years past the horizon and
                    // flagged true, so merging keeps it open-ended.
                    SusPeriod sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()),dtEnd.AddYears(1000),true);
                    listSus.Add(sp);
                }
                else
                {
                    SusPeriod sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), DateTime.Parse(dr["sys_suspend_end"].ToString()));
                    listSus.Add(sp);
                }
            }
        }

        //Merge the Susp
        MergeSusPrdList();
    }

    /// <summary>
    /// Merges overlapping pairs until none remain. When spA at index i overlaps a later spB, both
    /// are removed and their union is appended, and i is not advanced because a different period
    /// now sits there. Each merge shortens the list by one, so the loop ends. Touching periods such
    /// as 09:00–12:00 and 12:00–15:00 count as overlapping and become 09:00–15:00, and the final
    /// sort orders the disjoint result by start.
    /// </summary>
    private void MergeSusPrdList()
    {
        int i = 0;
        while (i < listSus.Count)
        {
            SusPeriod spA = listSus.ElementAt(i);
            int j = i + 1;
            bool bMerged = false;
            while (j < listSus.Count)
            {
                SusPeriod spB = listSus.ElementAt(j);
                if (SPOverlapped(spA, spB))
                {
                    SusPeriod spC = MergeSP(spA, spB);
                    listSus.Remove(spA);
                    listSus.Remove(spB);
                    listSus.Add(spC);
                    bMerged = true;
                    break;
                }
                else
                {
                    j = j + 1;
                }
            }
            if (!bMerged)
            {
                i = i + 1;
            }
        }
        listSus.Sort(CompareSP);
    }


    //Day of week: 1 = Monday, ... 7 = Sunday

    private string GetWeekDayNum(DateTime dt)
    {
        string strWeekDay;
        // Matches the enum name rather than its numeric value, where Sunday is 0; the result forms
        // the "openN" and "closeN" keys.
        switch (dt.DayOfWeek.ToString())
        {
            case "Monday":
                strWeekDay = "1";
                break;
            case "Tuesday":
                strWeekDay = "2";
                break;
            case "Wednesday":
                strWeekDay = "3";
                break;
            case "Thursday":
                strWeekDay = "4";
                break;
            case "Friday":
                strWeekDay = "5";
                break;
            case "Saturday":
                strWeekDay = "6";
                break;
            case "Sunday":
                strWeekDay = "7";
                break;
            default:
                strWeekDay = "7";
                break;
        }
        return strWeekDay;
    }

    /// <summary>
    /// Fills both tables from xmlHours on first use. LoadSus resets them after loading another
    /// site's XML, so they are refilled with that XML's hours.
    /// </summary>
    private void PrePareHrHash()
    {
        // Expects all fourteen elements open1..open7 and close1..close7 in the XML and stores the
        // first match's text for each; an empty text later marks that day as closed.
        this.htOpenHr = new Hashtable();
        this.htCloseHr = new Hashtable();

        for (int i = 1; i < 8; i++)
        {
            string str1 = "open" + i.ToString();
            string str2 = "close" + i.ToString();
            this.htOpenHr.Add(str1, this.xmlHours.DocumentElement.GetElementsByTagName(str1).Item(0).InnerText);
            this.htCloseHr.Add(str2, this.xmlHours.DocumentElement.GetElementsByTagName(str2).Item(0).InnerText);
        }
    }

    private string GetOpenTime(DateTime dt)
    {
        if (this.htOpenHr == null)
        {
            PrePareHrHash();
        }

        // Returns the opening time text for the date's weekday, or "" when no entry is cached.
        string strKey = "open" + GetWeekDayNum(dt);
        if(this.htOpenHr[strKey]!=null) return this.htOpenHr[strKey].ToString();

        return "";
    }

    private string GetCloseTime(DateTime dt)
    {
        if (this.htCloseHr == null)
        {
            PrePareHrHash();
        }

        // Same lookup as GetOpenTime, against the closing-time table.
        string strKey = "close" + GetWeekDayNum(dt);
        if (this.htCloseHr[strKey] != null) return this.htCloseHr[strKey].ToString();

        return "";
    }

    private bool IsWorking(DateTime dt)
    {
        // A day counts as working only when both its opening and closing text are non-empty;
        // otherwise LoadSus treats the whole day as off-hours.
        string strO = GetOpenTime(dt);
        string strC = GetCloseTime(dt);
        if (strO == "" || strC == "")
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private bool SPOverlapped(SusPeriod spA, SusPeriod spB)
    {
        // Closed-interval test that returns false only when one period starts strictly after the
        // other ends, so equal endpoints count as overlapping.
        if (DateTime.Compare(spA.dtStart, spB.dtEnd) > 0 || DateTime.Compare(spA.dtEnd, spB.dtStart) < 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private SusPeriod MergeSP(SusPeriod spA, SusPeriod spB)
    {
        // Builds the union of two overlapping periods from the earlier start and the later end. An
        // open-ended input makes the result open-ended and keeps that input's far-future end,
        // taking spA's when both are open.
        SusPeriod spC = new SusPeriod();

        if (spA.bEndNull || spB.bEndNull)
        {
            spC.bEndNull = true;
            if (spA.bEndNull)
            {
                spC.dtEnd = spA.dtEnd;
            }
            else
            {
                spC.dtEnd = spB.dtEnd;
            }
        }
        else
        {
            if (DateTime.Compare(spA.dtEnd, spB.dtEnd) < 0)
            {
                spC.dtEnd = spB.dtEnd;
            }
            else
            {
                spC.dtEnd = spA.dtEnd;
            }
            spC.bEndNull = false;
        }


        if (DateTime.Compare(spA.dtStart, spB.dtStart) < 0)
        {
            spC.dtStart = spA.dtStart;
        }
        else
        {
            spC.dtStart = spB.dtStart;
        }

        return spC;
    }

    private static int CompareSP(SusPeriod spA, SusPeriod spB)
    {
        // Orders periods by ascending start for List.Sort, whose order for equal starts is not
        // guaranteed.
        return (DateTime.Compare(spA.dtStart, spB.dtStart));
    }
}
