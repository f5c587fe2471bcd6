/*
 * Builds a report of first-contact resolution per user, grouped by user group, for a date range.
 * The first request checks the session user's stats access, ends the response when the check
 * fails, and fills the title, request-class list, dates and filter boxes from settings and the
 * query string. Every request, including postbacks, then runs GetData and UpdateList. GetData
 * fills the shared dsData field from a stored procedure and adds a Percentage fraction column.
 * UpdateList rebuilds the grid's columns and binds them, and the CustomAggregate handler reads
 * dsData again for the grand-total footer. A client script request is redirected to the PDF page.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.VisualBasic;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.WebUI.Shared;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Telerik.Web.UI;
using Infragistics.Web.UI.EditorControls;
//*********Show Object Namespace*****************
//***********************************************

public partial class StatFirstAllResolution : System.Web.UI.Page
{
	/// <summary>
	/// Result set of the current request, filled by GetData and read later by UpdateList and by the
	/// grand-footer branch of dgResult_CustomAggregate; it stays null when GetData returns early on
	/// a bad date range.
	/// </summary>
	private DataSet dsData;

	private void Page_Init()
	{
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		// Setup runs only on the first request; the values stored in ViewState and in the controls
		// carry over to postbacks.
		if (!IsPostBack) {
			string strExp = LayUtil.GetQueryString(Request, "exp");
			if (strExp == "pdf") {
				ViewState["User"] = Session["User"].ToString();
			} else {
				ViewState["User"] = Session["User"].ToString();
			}
			//*******************User Authentication*********************
			System.Data.DataSet dsUser = UserDA.GetUserInfo(ViewState["User"].ToString());
			// Ends the response when no user row comes back or when the row's sys_statsaccess
			// column holds "1"; nothing after this runs for that request.
			if (dsUser == null || dsUser.Tables.Count == 0 || dsUser.Tables[0].Rows.Count == 0 || dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1") {
				Response.End();
				return;
			}
			ViewState["sys_statsaccess"] = dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString();
			ViewState["sys_statsaccesssite"] = dsUser.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
			//******************User Authentication End*************
			ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);
			dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
			InitCtrl();
		}

		// Runs on every request, so postbacks query again with the current date picker values.
		MyInit();

		//**PDF exporting triggered by client javascript
		ExportCurrentPDF();
	}

	private void ExportCurrentPDF()
	{
		// Acts only when the request's event source value is "Javascript", the value the client
		// script sends to ask for a PDF.
		if (LayUtil.GetQueryString(Request, postEventSourceID) != "Javascript") {
			return;
		}
		string strEventArg = LayUtil.GetQueryString(Request, postEventArgumentID);

		switch (strEventArg) {
			case "PDF":
				// Passes the page name, the title and both picker dates URL-encoded, so the PDF
				// page can rebuild the same report.
				Response.Redirect("ReportPagePdf.aspx?page=" + Server.UrlEncode("StatFirstAllResolution") + "&name=" + Server.UrlEncode(lbTTL.Text) + "&from=" + Server.UrlEncode(dpFrom.Value.ToString()) + "&to=" + Server.UrlEncode(dpTo.Value.ToString()));
				break;
		}
	}

	private void InitCtrl()
	{
		// The two assignments give a title such as "All First Request Resolution" when the
		// application term is "Request".
		lbTTL.Text = "First " + Application["apprequestterm"] + " Resolution";
		lbTTL.Text = "All " + lbTTL.Text;
		Infragistics.Web.UI.ListControls.DropDownItem ddItem;
		// The "(All)" entry has value "0" and is selected by default below; each request class
		// after it uses its id as both text and value.
		ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("(All)", "0");
		this.ddRqCls.Items.Add(ddItem);
		DataSet dsRqCls = LibPriorityDA.GetRequestClass();
		if (dsRqCls != null && dsRqCls.Tables.Count > 0 && dsRqCls.Tables[0].Rows.Count > 0) {
			foreach (DataRow dr in dsRqCls.Tables[0].Rows) {
				ddItem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_requestclass_id"].ToString(), dr["sys_requestclass_id"].ToString());
				this.ddRqCls.Items.Add(ddItem);
			}
		}
		this.ddRqCls.SelectedValue = "0";
		DateTime paramDateFrom;
		DateTime paramDateTo;
		//Set Date To Current Week
		try {
			// Any missing or unparsable "from" or "to" value throws, which drops both dates to the
			// current-week default in the catch.
			paramDateFrom = DateTime.Parse(Server.UrlDecode(LayUtil.GetQueryString(Request, "from")));
			paramDateTo = DateTime.Parse(Server.UrlDecode(LayUtil.GetQueryString(Request, "to")));
dpFrom.Value = paramDateFrom;
			dpTo.Value = paramDateTo;

		} catch {
			DateTime dt = DateTime.Now;
			// Finds the Friday of this week: on a Wednesday (DayOfWeek 3) it adds 2 days. On a
			// Sunday (0) it adds 5, giving the next Friday, and on a Saturday (6) it goes back 1
			// day. Monday is then the Friday minus 4 days.
			DateTime dtFriday = dt.AddDays(5 - (double)dt.DayOfWeek);
			dpTo.Value = dtFriday;
			DateTime dtMonday = dtFriday.AddDays(-4);
			dpFrom.Value = dtMonday;
		}
		lbAnalGrp.Text = Application["appuserterm"] + " Group";
		// The company label, box and placeholder show only when the appcompanylevel setting is
		// exactly "true".
		if (SysDA.GetSettingValue("appcompanylevel", Application) == "true") {
			lbComp.Text = Application["appcompanyterm"].ToString();
		} else {
			lbComp.Visible = false;
			tbComp.Visible = false;
			phComp.Visible = false;
		}
		lbDept.Text = Application["appeclientterm"].ToString();
		lbSite.Text = Application["appsiteterm"].ToString();
		string paramGrp = LayUtil.GetQueryString(Request, "group");

		// Each filter found in the query string fills both the visible box and its matching hidden
		// field.
		if (paramGrp != "") {
			this.tbGrp.Text = paramGrp;
			sys_assignedtoanalgroupH.Text = paramGrp;
		}

		// **** Company ***
		string paramCompany = LayUtil.GetQueryString(Request, "company");
		if (paramCompany != "") {
			this.tbComp.Text = paramCompany;
			sys_company_idH.Text = paramCompany;
		}

		string paramDept = LayUtil.GetQueryString(Request, "dept");
		if (paramDept != "") {
			this.tbDept.Text = paramDept;
			sys_eclient_idH.Text = paramDept;
		}
		string paramSite = LayUtil.GetQueryString(Request, "site");
		if (paramSite != "") {
			this.tbSite.Text = paramSite;
			sys_siteidH.Text = paramSite;
		}
		LayUtil.SetFont(this.form1, Application);
	}


	private void MyInit()
	{
		GetData();
		UpdateList();
	}
	//---------------------------------------------------------------------------
	private void GetData()
	{
		SqlCommand dbCmd = new SqlCommand();
		dbCmd.CommandType = CommandType.StoredProcedure;
		// The stored procedure receives only the two dates as parameters; the timeout is 600
		// seconds.
		dbCmd.CommandText = "ReportAllFirstRequestResolution";
		dbCmd.CommandTimeout = 600;
		
		DateTime dateFrom;
		DateTime dateTo;
		DateTime dtFrom = (DateTime)dpFrom.Value;
		// Drops the picker's time part so the range starts at midnight of the From day and runs to
		// the end of the To day.
		dateFrom = DateTime.Parse(dtFrom.ToShortDateString() + " 12:00:00 AM");
		DateTime dtTo = (DateTime)dpTo.Value;
		dateTo = DateTime.Parse(dtTo.ToShortDateString() + " 23:59:59 PM");
		
		// The second test matches the end value built from an unset picker, which shows as the
		// minimum date at 23:59:59.
		if (dateFrom == DateTime.MinValue || dateTo == DateTime.MinValue.AddHours(23).AddMinutes(59).AddSeconds(59)) {
			ShowMsg("Please select date range for search criteria");
			return;
		}
		
		// A reversed range stops here and shows the message dialog; dsData is not filled in either
		// early return.
		if (dateFrom > dateTo) {
			ShowMsg("Please select Date Range To greater than Date Range From");
			return;
		}

		dbCmd.Parameters.AddWithValue("@DateFrom", dateFrom);
		dbCmd.Parameters.AddWithValue("@DateTo", dateTo);
		dsData = LayUtilDA.GetDSCMD(dbCmd);

		if (dsData != null && dsData.Tables.Count > 0) {
			DataTable dt = dsData.Tables[0];
			// Percentage is a Single column holding a fraction from 0 to 1, not a value out of
			// 100. The display and indicator code scale or compare it on that basis.
			DataColumn dcPercentage = new DataColumn();
			dcPercentage.DataType = System.Type.GetType("System.Single");
			dcPercentage.ColumnName = "Percentage";
			dcPercentage.AutoIncrement = false;
			dcPercentage.Caption = "Percentage";
			dcPercentage.ReadOnly = false;
			dcPercentage.Unique = false;
			dt.Columns.Add(dcPercentage);
			foreach (DataRow dr in dt.Rows) {
				string strValA = dr["TotalCnt"].ToString();
				string strValB = dr["FirstResolutionCnt"].ToString();
				if (LayUtil.IsNumeric(strValA) && LayUtil.IsNumeric(strValB)) {
					int iTotal = int.Parse(strValA);
					int iFirst = int.Parse(strValB);
					// With integer counts this means TotalCnt is at least 1. For example, 6
					// first-contact resolutions out of 8 store 0.75. Rows with no requests or
					// non-numeric counts keep a null Percentage.
					if (iTotal > 0.1) {
						dr["Percentage"] = (float)iFirst / (float)iTotal;
					}
				}
			}
		} else {
			// report failure;
			ShowMsg("Error loading report data");
		}
	}

	protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
	{
	}

	void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
	{
	}

	/// <summary>
	/// Clears the columns and rebuilds them on each call, so repeated binding never adds columns
	/// twice. It also groups rows by sys_analgroup with a bold group header and turns on group
	/// footers, which the custom aggregate handler fills.
	/// </summary>
	private RadGrid SetDG()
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
		// The handlers are attached to the grid of this page instance, so each request registers
		// them once through UpdateList.
		dgResult.CustomAggregate += new GridCustomAggregateEventHandler(dgResult_CustomAggregate);
		dgResult.GroupingSettings.RetainGroupFootersVisibility = true;
		dgResult.Font.Name = Application["appfont"].ToString();
		dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
		dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
		dgResult.PreRender += new EventHandler(dgResult_PreRender);
		dgResult.Columns.Clear();
		AddColumn("sys_username", Application["appuserterm"].ToString(), "100px", HorizontalAlign.Left, false, dgResult);
		AddColumn("TotalCnt", "Logged In Period", "120px", HorizontalAlign.Center, true, dgResult);
		AddColumn("TotalMinutes", "Total Time Spent", "100px", HorizontalAlign.Center, false, dgResult);
		AddColumn("AvgMinutes", "Average Time Spent", "150px", HorizontalAlign.Center, false, dgResult);
		AddColumn("FirstResolutionCnt", "Resolved on First Contact", "150px", HorizontalAlign.Center, true, dgResult);
		AddColumn("Percentage", "% Resolved on First Contact", "150px", HorizontalAlign.Center, false, dgResult);
		AddColumn("PercentageIndicator", "", "100px", HorizontalAlign.Center, false, dgResult);
		String strGrp1 = "sys_analgroup";
		GridGroupByExpression groupByExpression = new GridGroupByExpression();
		GridGroupByField groupByField = new GridGroupByField();
		groupByField = new GridGroupByField();
		groupByField.FieldName = strGrp1;
		groupByField.HeaderText =  Application["appuserterm"]+" Group";
		groupByField.FormatString = "<strong>{0}</strong>";
		groupByExpression.SelectFields.Add(groupByField);
		groupByField = new GridGroupByField();
		groupByField.FieldName = strGrp1;
		groupByExpression.GroupByFields.Add(groupByField);
		dgResult.MasterTableView.GroupByExpressions.Add(groupByExpression);
		dgResult.MasterTableView.ShowGroupFooter = true;
		dgResult.ID = "dgResult";
		return dgResult;
	}

	private void dgResult_PreRender(object sender, EventArgs e)
	{
		// Hides any data row left in edit mode, so the report shows only read-only rows.
		foreach (GridDataItem item in dgResult.MasterTableView.Items) {
			if (item.Edit) {
				item.Visible = false;
			}
		}
	}

	/// <summary>
	/// Fills the footers of the four columns that use a custom aggregate. Group footers add up the
	/// child data rows under the header whose GroupIndex matches the footer. The grand footer adds
	/// up every row in dsData.
	/// </summary>
	private void dgResult_CustomAggregate(object sender, GridCustomAggregateEventArgs e)
	{
		if (e.Item is GridGroupFooterItem) {
			GridGroupFooterItem footerItem = e.Item as GridGroupFooterItem;
			foreach (Telerik.Web.UI.GridGroupHeaderItem headerItem in dgResult.MasterTableView.GetItems(Telerik.Web.UI.GridItemType.GroupHeader)) {
				if (headerItem.GroupIndex == footerItem.GroupIndex) {
					if (e.Column.UniqueName == "TotalMinutes") {
						int iTotal = 0;
						foreach (GridItem item in headerItem.GetChildItems()) {
							if (item is GridDataItem) {
								string str = ((DataRowView)item.DataItem)["TotalMinutes"].ToString();
								if (LayUtil.IsNumeric(str)) {
									iTotal = iTotal + int.Parse(str);
								}
							}
						}
						// The sum is left blank when it is zero.
						if (iTotal > 0.1) {
							e.Result = RequestDA.Mins2Time(iTotal.ToString(),"hr");
						}
					} else if (e.Column.UniqueName == "AvgMinutes") {
						int iTotal = 0;
						int iCnt = 0;
						foreach (GridItem item in headerItem.GetChildItems()) {
							if (item is GridDataItem) {
								string strTot = ((DataRowView)item.DataItem)["TotalMinutes"].ToString();
								string strCnt = ((DataRowView)item.DataItem)["TotalCnt"].ToString();
								if (LayUtil.IsNumeric(strTot)) {
									iTotal = iTotal + int.Parse(strTot);
								}
								if (LayUtil.IsNumeric(strCnt)) {
									iCnt = iCnt + int.Parse(strCnt);
								}
							}
						}
						if (iCnt > 0.1) {
							// Integer division: 125 minutes over 4 requests gives 31 minutes,
							// which Mins2Time then formats.
							e.Result = RequestDA.Mins2Time((iTotal / iCnt).ToString(),"hr");
						}
					} else if (e.Column.UniqueName == "Percentage") {
						int iTotal = 0;
						int iFirst = 0;
						foreach (GridItem item in headerItem.GetChildItems()) {
							if (item is GridDataItem) {
								string strTot = ((DataRowView)item.DataItem)["TotalCnt"].ToString();
								string strCnt = ((DataRowView)item.DataItem)["FirstResolutionCnt"].ToString();
								if (LayUtil.IsNumeric(strTot)) {
									iTotal = iTotal + int.Parse(strTot);
								}
								if (LayUtil.IsNumeric(strCnt)) {
									iFirst = iFirst + int.Parse(strCnt);
								}
							}
						}
						if (iTotal > 0.1) {
							// Works from the summed counts, not the average of row percentages:
							// rows 1 of 1 and 0 of 9 give 1 × 100 / 10 = 10.00%, not 50%.
							float fltPer = (float)iFirst * (float)100 / (float)iTotal;
							e.Result = String.Format("{0:F2}", fltPer) + "%";
						}
					} else if (e.Column.UniqueName == "PercentageIndicator") {
						int iTotal = 0;
						int iFirst = 0;
						foreach (GridItem item in headerItem.GetChildItems()) {
							if (item is GridDataItem) {
								string strTot = ((DataRowView)item.DataItem)["TotalCnt"].ToString();
								string strCnt = ((DataRowView)item.DataItem)["FirstResolutionCnt"].ToString();
								if (LayUtil.IsNumeric(strTot)) {
									iTotal = iTotal + int.Parse(strTot);
								}
								if (LayUtil.IsNumeric(strCnt)) {
									iFirst = iFirst + int.Parse(strCnt);
								}
							}
						}
						if (iTotal > 0.1) {
							System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
							float fltPer = (float)iFirst * (float)100 / (float)iTotal;
							// Uses the same 70% limit as the per-row indicator, which compares the
							// fraction with 0.7.
							if (fltPer < 70) {
								img.ImageUrl = "~/Application_Images" + "/16x16/red_light_16px.png";
							} else {
								img.ImageUrl = "~/Application_Images" + "/16x16/green_light_16px.png";
							}

							img.Visible = true;
							img.AlternateText = "test";
							// Adds the light to the footer's last cell, which belongs to the
							// PercentageIndicator column because it is added last.
							footerItem.Cells[footerItem.Cells.Count - 1].Controls.Add(img);
						}
					}
				}
			}
		}
		// The grand footer uses dsData directly and fills no indicator image.
		if (e.Item is GridFooterItem) {
			if (e.Column.UniqueName == "TotalMinutes") {
				int iTotal = 0;
				foreach (System.Data.DataRow dr in dsData.Tables[0].Rows) {
					string str = dr["TotalMinutes"].ToString();
					if (LayUtil.IsNumeric(str)) {
						iTotal = iTotal + int.Parse(str);
					}
				}
				// Unlike the group footer, this sets a result even when the total is zero.
				e.Result = RequestDA.Mins2Time(iTotal.ToString(),"hr");
				return;
			} else if (e.Column.UniqueName == "AvgMinutes") {
				int iTotal = 0;
				int iCnt = 0;
				foreach (System.Data.DataRow dr in dsData.Tables[0].Rows) {
					string strTot = dr["TotalMinutes"].ToString();
					string strCnt = dr["TotalCnt"].ToString();
					if (LayUtil.IsNumeric(strTot)) {
						iTotal = iTotal + int.Parse(strTot);
					}
					if (LayUtil.IsNumeric(strCnt)) {
						iCnt = iCnt + int.Parse(strCnt);
					}
				}
				if (iCnt > 0.1) {
					e.Result = RequestDA.Mins2Time((iTotal / iCnt).ToString(),"hr");
					return;
				}
			} else if (e.Column.UniqueName == "Percentage") {
				int iTotal = 0;
				int iFirst = 0;
				foreach (System.Data.DataRow dr in dsData.Tables[0].Rows) {
					string strTot = dr["TotalCnt"].ToString();
					string strCnt = dr["FirstResolutionCnt"].ToString();
					if (LayUtil.IsNumeric(strTot)) {
						iTotal = iTotal + int.Parse(strTot);
					}
					if (LayUtil.IsNumeric(strCnt)) {
						iFirst = iFirst + int.Parse(strCnt);
					}
				}
				if (iTotal > 0.1) {
					float fltPer = (float)iFirst * (float)100 / (float)iTotal;
					e.Result = String.Format("{0:F2}", fltPer) + "%";
				}
			}
		}
	}

	private void UpdateList()
	{
		//dataBind
		SetDG();
		// Binds even when GetData returned early and dsData is null.
		dgResult.DataSource = dsData;
		dgResult.DataBind();
	}

	private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult)
	{
		GridTemplateColumn templateField = new GridTemplateColumn();
		templateField.UniqueName = strField;
		templateField.DataField = strField;
		templateField.HeaderText = strHeading;
		templateField.AllowFiltering = false;
		templateField.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
		if (bSum) {
			templateField.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
			templateField.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
			// For summed columns the group-by expression groups on that field and sums it under
			// the alias GroupTotal.
			templateField.GroupByExpression = templateField.DataField + " [" + templateField.HeaderText + "] , Sum(" + templateField.DataField + ") GroupTotal [Total] Group By " + templateField.DataField;
			templateField.Aggregate = GridAggregateFunction.Sum;
			templateField.FooterText = "Total: ";
		} else {
			templateField.ItemStyle.HorizontalAlign = align;
		}
		// These four columns override the Sum aggregate and the "Total: " text set above, so
		// dgResult_CustomAggregate fills their footers.
		if (strField == "TotalMinutes" || strField == "AvgMinutes" || strField == "Percentage"|| strField== "PercentageIndicator") {
			templateField.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
			templateField.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
			templateField.Aggregate = GridAggregateFunction.Custom;
			templateField.FooterText = " ";
		}
		templateField.Groupable = true;
		// Each cell gets a control built by GridCell for this field; the control takes its value
		// when the row is bound.
		templateField.ItemTemplate = new GridCell(this, strField);
		templateField.HeaderStyle.Width = Unit.Parse(strWidth);
		dgResult.Columns.Add(templateField);
	}

	/// <summary>
	/// Item template that puts one control in each cell and fills it when the row is data-bound.
	/// The control reads its value from the row's DataRowView, using the field name given to the
	/// constructor.
	/// </summary>
	private class GridCell : System.Web.UI.ITemplate
	{
		private StatFirstAllResolution ParentPage;
		private string strField;

		public GridCell(StatFirstAllResolution pPage, string field)
		{
			ParentPage = pPage;
			strField = field;
		}

		public void InstantiateIn(System.Web.UI.Control container)
		{
			// The indicator column gets an image, every other column a label. The ID prefixes
			// "img" and "lb" keep the control IDs unique within a row.
			if (strField == "PercentageIndicator") {
				System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
				img.ID = "img" + strField;
				img.DataBinding += new System.EventHandler(this.img_DataBinding);
				container.Controls.Add(img);
			} else {
				System.Web.UI.WebControls.Label lb = new System.Web.UI.WebControls.Label();
				lb.ID = "lb" + strField;
				lb.DataBinding += new System.EventHandler(this.lb_DataBinding);
				container.Controls.Add(lb);
			}
		}

		private void img_DataBinding(System.Object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.Image img = (System.Web.UI.WebControls.Image)sender;
			GridDataItem container = (GridDataItem)img.NamingContainer;
			// Reads the row's fraction from the Percentage column added in GetData.
			string str = ((DataRowView)container.DataItem)["Percentage"].ToString();
			if (LayUtil.IsNumeric(str)) {
				img.ImageUrl = "~/Application_Images" + "/16x16/green_light_16px.png";
				float fltPer = float.Parse(str);
				// A row below 0.7 (70%) shows red, otherwise green. A row whose Percentage is not
				// numeric, such as one with no requests, shows no image.
				if (fltPer < 0.7) {
					img.ImageUrl = "~/Application_Images" + "/16x16/red_light_16px.png";
				}
			} else {
				img.Visible = false;
			}
		}

		private void ctrl_DataBinding(System.Object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.HyperLink ctrl = (System.Web.UI.WebControls.HyperLink)sender;
			GridDataItem container = (GridDataItem)ctrl.NamingContainer;
			ctrl.Text = ((DataRowView)container.DataItem)[strField].ToString();
		}

		private void lb_DataBinding(System.Object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.Label ctrl = (System.Web.UI.WebControls.Label)sender;
			GridDataItem container = (GridDataItem)ctrl.NamingContainer;
			// Minute columns are formatted by Mins2Time in "hr" mode.
			if (strField == "TotalMinutes" || strField == "AvgMinutes") {
				ctrl.Text = RequestDA.Mins2Time(((DataRowView)container.DataItem)[strField].ToString(),"hr");
			} else if (strField == "Percentage") {
				string str = ((DataRowView)container.DataItem)["Percentage"].ToString();
				if (LayUtil.IsNumeric(str)) {
					// Turns the stored fraction into a percentage with two decimals, so 0.75 shows
					// as "75.00%". The label stays empty when the value is not numeric.
					ctrl.Text = String.Format("{0:F2}", float.Parse(str) * 100d) + "%";
				}
			} else
				ctrl.Text = ((DataRowView)container.DataItem)[strField].ToString();
		}
	}

	protected void imgRun_Click(object sender, ImageClickEventArgs e)
	{
	}

	protected void ddGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
	{
	}

	private void ShowMsg(string strMsg)
	{
		// Shows the text in a centered dialog that does not follow the page as it scrolls;
		// Page_Load hides this dialog on the first request.
		lbMsg.Text = strMsg;
		dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
		dialogMsg.MaintainLocationOnScroll = false;
		dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
	}
}
