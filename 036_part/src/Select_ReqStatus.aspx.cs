/*
 * Shows a popup grid of request statuses. Clicking a status calls effect_reqstatus on the opener
 * window with that status and the caller's element name, then closes the popup, and a Clear link
 * sends an empty status the same way. The element name is read from the query string once and kept
 * in ViewState, while the grid column and its template are set up again on every request.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


using MimeTec.Projects.CEAI;
using Infragistics.Web.UI.GridControls;

public partial class SelReqStatus : System.Web.UI.Page {
	public DataSet ds;

	protected void Page_Load(object sender, EventArgs e) {
		LayUtil.CheckLoginUser(Session, Response);
		if (!IsPostBack) {
			InitMyCtrl();
		}
		UpdateList();

	}

	private void InitMyCtrl() {
		lbTTL.Text = @"Select " +Application["apprequestterm"] + @" Status";
		ViewState["element"] = LayUtil.GetQueryString(Request, "element");
		hlClear.NavigateUrl = "javascript:window.opener.effect_reqstatus('','" + JsArg(ViewState["element"].ToString()) + "');self.close();";
		hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
		hlClear.Text = "Clear";
	}

	/// <summary>
	/// Prepares a value for a quoted argument inside a javascript: URL: JavaScriptStringEncode
	/// escapes quotes, backslashes and control characters for the script, then EscapeDataString
	/// percent-encodes the result for the URL. For example "In Progress" becomes "In%20Progress";
	/// null is treated as empty.
	/// </summary>
	private static string JsArg(string value) {
		return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(value ?? ""));
	}

	private void UpdateList() {
		dg.ClearDataSource();

		ds = LibReqStatusDA.GetReqStatusList("");
		// With no data the method returns here, leaving the grid cleared and unbound.
		if (ds == null || ds.Tables.Count <= 0) return;

		this.CreateColumns();
		dg.DataSource = ds;
		dg.DataBind();
		LayUtil.SetFont(form1, Application);
	}

	/// <summary>
	/// Adds the ReqStatus column only when it is missing, so repeated calls never duplicate it, but
	/// assigns a new item template on every call.
	/// </summary>
	private void CreateColumns() {
		TemplateDataField t;
		t = (TemplateDataField)dg.Columns["ReqStatus"];
		if (t == null) {
			TemplateDataField templateColumn = new TemplateDataField();
			templateColumn.Key = "ReqStatus";
			templateColumn.Header.Text = "ReqStatus";
			dg.Columns.Add(templateColumn);
		}

		t = (TemplateDataField)dg.Columns["ReqStatus"];
		t.CssClass = "Col_Left";
		t.ItemTemplate = new NameTemplate(this);
	}

	private class NameTemplate : ITemplate {
		private SelReqStatus pPage;

		public NameTemplate(SelReqStatus page) {
			pPage = page;

		}

		public void InstantiateIn(Control container) {
			// Reads sys_status from the row being rendered; the container is expected to be an
			// Infragistics TemplateContainer.
			string strReqStatus = DataBinder.Eval(((Infragistics.Web.UI.TemplateContainer)container).DataItem, "sys_status").ToString();
			WebControl wc = new System.Web.UI.WebControls.HyperLink();
			((System.Web.UI.WebControls.HyperLink)wc).NavigateUrl = "javascript:window.opener.effect_reqstatus('" + JsArg(strReqStatus)
				+ "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
			((System.Web.UI.WebControls.HyperLink)wc).Text = strReqStatus;
			container.Controls.Add(wc);
		}
	}
}
