/*
 * Builds a change-activity report: one grid row per service list item, with counts of changes in a
 * run of weeks that ends with the week of the chosen date. On the first request Page_Load looks up
 * the session user and stops when access is not granted; then InitCtrl sets the title and the
 * date. MyInit runs on every request. It works out the week boundaries, builds one SQL text with a
 * counting subquery per column, adds a matching grid column through AddColumn for each, then runs
 * the query and binds the result. Each column's GridCell template fills a label from the row field
 * of the same name. ExportCurrentPDF redirects to the PDF report page when the posted event asks
 * for it.
 */
namespace ASP {
    using System;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using Telerik.Web.UI;
    using Infragistics.Web.UI.GridControls;
    using Infragistics.Web.UI.ListControls;
    using Infragistics.Web.UI.LayoutControls;
    using Infragistics.Web.UI.NavigationControls;
    using Infragistics.Web.UI.EditorControls;
    
    
    /// <summary>
    /// StatChgActivity
    /// </summary>
    public class StatChgActivity : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        /// <summary>
        /// Result of the count query. MyInit replaces it on every request and binds it to dgResult,
        /// so it carries no data across postbacks.
        /// </summary>
        private System.Data.DataTable dtData;
        
        /// <summary>
        /// End of the first week column, a Saturday at 23:59:59. MyInit sets it three or four weeks
        /// before dtEndofWeekLast, and the weekly loop starts here.
        /// </summary>
        private System.DateTime dtEOWFirst;
        
        /// <summary>
        /// Saturday 23:59:59 of the week that holds dpFrom's date. It ends the last weekly column
        /// and is the cutoff for the Still Open column.
        /// </summary>
        private System.DateTime dtEndofWeekLast;
        
        protected System.Web.UI.ScriptManager ScriptManager1;
        
        protected System.Web.UI.WebControls.Label lbTTL;
        
        protected System.Web.UI.WebControls.Label Label1;
        
        /// <summary>
        /// The chosen date. InitCtrl sets it on the first request, MyInit reads it on every request
        /// to place the weeks, and ExportCurrentPDF passes it to the PDF page as from.
        /// </summary>
        protected Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
        
        protected System.Web.UI.WebControls.ImageButton imgRun;
        
        protected System.Web.UI.WebControls.Label Label2;
        
        protected System.Web.UI.WebControls.TextBox tbBand1;
        
        protected System.Web.UI.WebControls.Label Label3;
        
        protected System.Web.UI.WebControls.Label Label4;
        
        protected System.Web.UI.WebControls.TextBox tbBand2;
        
        protected System.Web.UI.WebControls.Label Label5;
        
        protected System.Web.UI.WebControls.Label Label6;
        
        protected System.Web.UI.WebControls.TextBox tbBand3;
        
        protected System.Web.UI.WebControls.Label Label7;
        
        protected System.Web.UI.WebControls.Label Label8;
        
        protected System.Web.UI.WebControls.TextBox tbBand4;
        
        protected System.Web.UI.WebControls.Label Label9;
        
        protected System.Web.UI.WebControls.Label Label10;
        
        protected System.Web.UI.WebControls.TextBox tbBand5;
        
        protected System.Web.UI.WebControls.Label Label11;
        
        protected System.Web.UI.WebControls.Label Label12;
        
        protected System.Web.UI.WebControls.TextBox tbBand6;
        
        protected System.Web.UI.WebControls.Label Label13;
        
        protected System.Web.UI.WebControls.Label Label14;
        
        protected System.Web.UI.WebControls.TextBox tbBand7;
        
        protected System.Web.UI.WebControls.Label Label15;
        
        /// <summary>
        /// Its columns are cleared and created again in MyInit on each request, so they exist
        /// before the data is bound.
        /// </summary>
        protected Telerik.Web.UI.RadGrid dgResult;
        
        protected System.Web.UI.WebControls.TextBox sys_siteidH;
        
        protected System.Web.UI.WebControls.TextBox sys_company_idH;
        
        protected System.Web.UI.WebControls.TextBox sys_eclient_idH;
        
        protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
        
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// GridCell
        /// </summary>
        private class GridCell : System.Web.UI.ITemplate {
            
            private StatChgActivity ParentPage;
            
            /// <summary>
            /// Column name this template reads from each bound row. It equals the SQL alias and the
            /// column's DataField.
            /// </summary>
            private string strField;
            
            /// <summary>
            /// AddColumn creates one instance per column, so the cells of each column read their
            /// own field.
            /// </summary>
            public GridCell(StatChgActivity pPage, string @field) {
                this.ParentPage = pPage;
                this.strField = @field;
            }
            
            /// <summary>
            /// The grid calls this for each data cell. The label gets its text later, when binding
            /// the row raises lb_DataBinding.
            /// </summary>
            public void InstantiateIn(System.Web.UI.Control container) {
                System.Web.UI.WebControls.Label lb = new System.Web.UI.WebControls.Label();
                lb.ID = "lb" + this.strField;
                lb.DataBinding += new System.EventHandler(this.lb_DataBinding);
                container.Controls.Add(lb);
            }
            
            private void ctrl_DataBinding(object sender, System.EventArgs e) {
                System.Web.UI.WebControls.HyperLink ctrl = ((System.Web.UI.WebControls.HyperLink)(sender));
                Telerik.Web.UI.GridDataItem Container = ((Telerik.Web.UI.GridDataItem)(ctrl.NamingContainer));
                ctrl.Text = ((System.Data.DataRowView)(Container.DataItem))[this.strField].ToString();
            }
            
            /// <summary>
            /// The label's NamingContainer is the grid row. Its DataItem is a DataRowView because
            /// the data source is a DataTable. The value is read by column name, and a DBNull value
            /// shows as an empty string.
            /// </summary>
            private void lb_DataBinding(object sender, System.EventArgs e) {
                System.Web.UI.WebControls.Label lb = ((System.Web.UI.WebControls.Label)(sender));
                Telerik.Web.UI.GridDataItem Container = ((Telerik.Web.UI.GridDataItem)(lb.NamingContainer));
                lb.Text = ((System.Data.DataRowView)(Container.DataItem))[this.strField].ToString();
            }
        }
        
        private void Page_Init() {
        }
        
        /// <summary>
        /// Page_Load
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e) {
            // The user lookup, the access check and the control defaults run only on the first
            // request. Postbacks go straight to MyInit and ExportCurrentPDF.
            if (IsPostBack == false) {
                // first visit
                string exp = LayUtil.GetQueryString(Request, "exp");
                // Both branches copy the session user into ViewState the same way. Session["User"]
                // must be set, or ToString throws.
                if ((exp == "pdf")) {
                    this.ViewState["User"] = Session["User"].ToString();
                }
                else {
                    this.ViewState["User"] = Session["User"].ToString();
                }
                // The first row of the first table supplies the sys_statsaccess flag checked
                // below.
                System.Data.DataSet ds = UserDA.GetUserInfo(this.ViewState["User"].ToString());
                // The page stops here when no user row is found, or when that row's
                // sys_statsaccess is "1".
                if (((((ds == null) 
                            || (ds.Tables.Count <= 0)) 
                            || (ds.Tables[0].Rows.Count <= 0)) 
                            || (ds.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1"))) {
                    // Response.End ends the response, so the user gets no report and neither
                    // InitCtrl nor MyInit runs.
                    Response.End();
                    return;
                }
                this.InitCtrl();
            }
            // This also runs on postbacks, because the grid columns and data are built in code and
            // must be created again for each request.
            this.MyInit();
            this.ExportCurrentPDF();
        }
        
        /// <summary>
        /// ExportCurrentPDF
        /// </summary>
        private void ExportCurrentPDF() {
            // Reads the event target through LayUtil.GetQueryString. Any value other than
            // "Javascript" returns without doing anything.
            if ((LayUtil.GetQueryString(Request, System.Web.UI.Page.postEventSourceID) != "Javascript")) {
                return;
            }
            string eventArgument = LayUtil.GetQueryString(Request, System.Web.UI.Page.postEventArgumentID);
            // Only the argument "PDF" redirects. The page name, the title and the chosen date go
            // to ReportPagePdf.aspx. The date is written in the server's short date format, which
            // InitCtrl parses back with DateTime.Parse when the page is opened with a from value.
            if ((eventArgument == "PDF")) {
                Response.Redirect(((("ReportPagePdf.aspx?page=" 
                                + Server.UrlEncode("StatChgActivity")) 
                                + ("&name=" + Server.UrlEncode(this.lbTTL.Text))) 
                                + ("&from=" + ((System.DateTime)(this.dpFrom.Value)).ToShortDateString())));
            }
        }
        
        /// <summary>
        /// InitCtrl
        /// </summary>
        private void InitCtrl() {
            this.lbTTL.Text = "Change Activity";
            string from = LayUtil.GetQueryString(Request, "from");
            // Today is the default. A from value in the query replaces it only if DateTime.Parse
            // accepts it, and the empty catch keeps today otherwise.
            this.dpFrom.Value = System.DateTime.Now.Date;
            if ((from != "")) {
                try {
                    this.dpFrom.Value = System.DateTime.Parse(from);
                }
                catch {
                }
            }
            LayUtil.SetFont(this.form1, this.Application);
        }
        
        /// <summary>
        /// MyInit
        /// </summary>
        private void MyInit() {
            this.dgResult.Visible = true;
            this.dgResult.EnableViewState = true;
            // AddColumn adds every column by hand, so automatic generation is off.
            this.dgResult.AutoGenerateColumns = false;
            this.dgResult.AllowSorting = true;
            this.dgResult.GridLines = System.Web.UI.WebControls.GridLines.None;
            this.dgResult.Skin = "Default";
            // The footer shows the Sum aggregates that AddColumn puts on the count columns.
            this.dgResult.ShowFooter = true;
            this.dgResult.MasterTableView.GroupLoadMode = Telerik.Web.UI.GridGroupLoadMode.Client;
            this.dgResult.ClientSettings.AllowDragToGroup = true;
            this.dgResult.ClientSettings.AllowColumnsReorder = true;
            this.dgResult.ClientSettings.AllowExpandCollapse = true;
            this.dgResult.ClientSettings.AllowGroupExpandCollapse = true;
            this.dgResult.ClientSettings.Resizing.AllowColumnResize = true;
            this.dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;
            // Application["appfont"], ["appdeffontpx"] and ["appdeffontcolor"] must be set, or
            // ToString throws. The size is in pixels: "12" becomes "12px".
            this.dgResult.Font.Name = this.Application["appfont"].ToString();
            this.dgResult.Font.Size = new System.Web.UI.WebControls.FontUnit((this.Application["appdeffontpx"].ToString() + "px"));
            this.dgResult.ForeColor = LayUtil.GetColorFrmStr(this.Application["appdeffontcolor"].ToString());
            System.DateTime dtTo = ((System.DateTime)(this.dpFrom.Value));
            // Moves forward to Saturday, since DayOfWeek counts Sunday as 0. A Wednesday (3) adds
            // 3 days and a Saturday (6) adds none. The date is parsed again with 23:59:59 so the
            // whole last day is included.
            this.dtEndofWeekLast = System.DateTime.Parse((dtTo.AddDays((6 - ((int)(dtTo.DayOfWeek)))).ToShortDateString() + " 23:59:59"));
            // Three weeks back also lands on a Saturday at 23:59:59, because AddDays keeps the
            // time of day.
            this.dtEOWFirst = this.dtEndofWeekLast.AddDays(-21);
            System.DateTime dt = this.dtEOWFirst.AddDays(-7);
            // Adds a fifth week when the Saturday before the first one is still in the same month.
            // Example: a first Saturday on day 20 checks day 13, which is the same month, so the
            // start moves to day 13. A first Saturday on day 5 checks the previous month and
            // stays. It steps back at most one week.
            if ((dt.Month == this.dtEOWFirst.Month)) {
                this.dtEOWFirst = this.dtEOWFirst.AddDays(-7);
            }
            System.Data.SqlClient.SqlCommand scmd = new System.Data.SqlClient.SqlCommand();
            scmd.CommandType = System.Data.CommandType.Text;
            // Closed counts include only changes whose status has sys_change_suspend equal to 2.
            string strSus = " (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend=2))";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("SELECT [listitem].listitem");
            this.dgResult.Columns.Clear();
            // The first column shows the service name. It is not summed and stays left aligned.
            this.AddColumn("listitem", "", "150px", System.Web.UI.WebControls.HorizontalAlign.Left, false, this.dgResult);
            string strField = "Open Last Month";
            // Each count is a correlated subquery matched to the outer row through usr_Service, so
            // each service row gets its own counts.
            sb.Append(", (SELECT count(sys_change_id) FROM [change] WHERE ");
            sb.Append(" (sys_changedate<@DateLastMonth)");
            sb.Append(" AND (sys_completedate IS NULL OR sys_completedate>@DateLastMonth)");
            sb.Append(" AND usr_Service=listitem.listitem");
            sb.Append(") AS \'" 
                        + (strField + "\' "));
            // Six days before the first Saturday is its Sunday, and at 00:00:00 that is the start
            // of the first week. This column therefore counts changes raised before the period and
            // not completed by its start.
            scmd.Parameters.AddWithValue("@DateLastMonth", System.DateTime.Parse((this.dtEOWFirst.AddDays(-6).ToShortDateString() + " 00:00:00")));
            this.AddColumn(strField, strField, "100px", System.Web.UI.WebControls.HorizontalAlign.Center, true, this.dgResult);
            System.DateTime _dtNow = this.dtEOWFirst;
            int i = 0;
            // Steps one week at a time from dtEOWFirst to dtEndofWeekLast, so it makes four or
            // five passes. Each pass adds an opened column, a closed column and two numbered
            // parameters, @DateFromN and @DateToN, where N is i.
            for (; (_dtNow <= this.dtEndofWeekLast); _dtNow = _dtNow.AddDays(7)) {
                i = (i + 1);
                // The week runs from Sunday 00:00:00 to _dtNow, a Saturday at 23:59:59.
                System.DateTime dtWeekfirst = _dtNow.AddDays(-6);
                System.DateTime dtFrom = System.DateTime.Parse((dtWeekfirst.ToShortDateString() + " 00:00:00"));
                string strDateFrom = ("@DateFrom" + i);
                string strDateTo = ("@DateTo" + i);
                // Day and month are padded to two digits. Example: a week ending on day 7 of month
                // 3 gives "Opened Week Ending 07/03". The same text is the SQL alias, the column's
                // field name and its heading.
                strField = ("Opened Week Ending " 
                            + (string.Format("{0:00}", _dtNow.Day) + ("/" + string.Format("{0:00}", _dtNow.Month))));
                sb.Append(", (SELECT count(sys_change_id) FROM [change] WHERE ");
                sb.Append((("(sys_changedate>=" + (strDateFrom + (" AND sys_changedate<=" + (strDateTo + ")"))))));
                sb.Append(" AND usr_Service=listitem.listitem");
                sb.Append(") AS \'" 
                            + (strField + "\' "));
                this.AddColumn(strField, strField, "120px", System.Web.UI.WebControls.HorizontalAlign.Center, true, this.dgResult);
                strField = ("Closed Week Ending " 
                            + (string.Format("{0:00}", _dtNow.Day) + ("/" + string.Format("{0:00}", _dtNow.Month))));
                sb.Append(", (SELECT count(sys_change_id) FROM [change] WHERE ");
                sb.Append(strSus);
                // Closed counts use sys_completedate over the same week window, limited by strSus.
                sb.Append((" AND (sys_completedate>=" + (strDateFrom + (" AND sys_completedate<=" + (strDateTo + ")")))));
                sb.Append(" AND usr_Service=listitem.listitem");
                sb.Append(") AS \'" 
                            + (strField + "\' "));
                this.AddColumn(strField, strField, "120px", System.Web.UI.WebControls.HorizontalAlign.Center, true, this.dgResult);
                scmd.Parameters.AddWithValue(strDateFrom, dtFrom);
                scmd.Parameters.AddWithValue(strDateTo, _dtNow);
            }
            strField = "Still Open This Month";
            sb.Append(", (SELECT count(sys_change_id) FROM [change] WHERE ");
            sb.Append(" (sys_changedate<=@DateThisMonth)");
            sb.Append(" AND (sys_completedate IS NULL OR sys_completedate>@DateThisMonth)");
            sb.Append(" AND usr_Service=listitem.listitem");
            sb.Append(") AS \'" 
                        + (strField + "\' "));
            // The last Saturday at 23:59:59 is the cutoff for changes still open at the end of the
            // period.
            scmd.Parameters.AddWithValue("@DateThisMonth", this.dtEndofWeekLast);
            this.AddColumn(strField, strField, "120px", System.Web.UI.WebControls.HorizontalAlign.Center, true, this.dgResult);
            // FROM comes last. One result row is returned for each list item whose parent is
            // 'Services'.
            sb.Append("FROM [listitem] WHERE listitemparent=\'Services\' ");
            scmd.CommandText = sb.ToString();
            this.dgResult.ID = "dgResult";
            // Every parameter was added while the text was built, so the command is complete when
            // it runs.
            this.dtData = LayUtilDA.GetDTCMD(scmd);
            this.dgResult.DataSource = this.dtData;
            this.dgResult.DataBind();
        }
        
        protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e) {
        }
        
        private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e) {
        }
        
        /// <summary>
        /// AddColumn
        /// </summary>
        private void AddColumn(string strField, string strHeading, string strWidth, System.Web.UI.WebControls.HorizontalAlign align, bool bSum, Telerik.Web.UI.RadGrid dgResult) {
            // A template column lets GridCell's label render each value.
            Telerik.Web.UI.GridTemplateColumn col = new Telerik.Web.UI.GridTemplateColumn();
            // UniqueName, DataField and the SQL alias all use strField, and GridCell uses it too
            // to read the row.
            col.UniqueName = strField;
            col.DataField = strField;
            col.HeaderText = strHeading;
            col.AllowFiltering = false;
            col.HeaderStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center;
            // Count columns are centred and get a Sum aggregate, which the footer shows.
            if (bSum) {
                col.ItemStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center;
                col.FooterStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center;
                // Example: for field "X" the expression is "X [X] , Sum(X) GroupTotal [Total]
                // Group By X".
                col.GroupByExpression = (col.DataField 
                            + (" [" 
                            + (col.HeaderText 
                            + (("] , Sum(" 
                            + (col.DataField + ") GroupTotal [Total] Group By ")) 
                            + col.DataField))));
                col.Aggregate = Telerik.Web.UI.GridAggregateFunction.Sum;
            }
            else {
                col.ItemStyle.HorizontalAlign = align;
            }
            // Grouping by this column is turned off even though a GroupByExpression is set.
            col.Groupable = false;
            col.ItemTemplate = new StatChgActivity.GridCell(this, strField);
            // strWidth is a CSS length such as "120px".
            col.HeaderStyle.Width = new System.Web.UI.WebControls.Unit(strWidth);
            dgResult.Columns.Add(col);
        }
        
        protected void imgRun_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        }
        
        protected new System.Web.Profile.DefaultProfile Profile {
            get {
                // Casts the context profile to the typed DefaultProfile.
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected new ASP.global_asax ApplicationInstance {
            get {
                // Returns the application instance typed as ASP.global_asax.
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
    }
}
