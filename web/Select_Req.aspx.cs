/*
 * Shows a popup grid of open requests with an ID column and a request-type column. Clicking either
 * cell calls effect_request on the opener window with the request id and the caller's element
 * name, then closes the popup, and a Clear link sends an empty id the same way. The element name
 * comes from the query string on the first request and is kept in ViewState, and the grid is
 * rebuilt on every request.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.GridControls;



public partial class SelReq : System.Web.UI.Page {
	private DataSet dsAtGrp;
	public Hashtable htUserSite;
	public Hashtable htUserGrp;

	protected void Page_Load(object sender, EventArgs e) {
		LayUtil.CheckLogin(Session, Response);
		if (!IsPostBack) {
			InitCtrl();
		}
		UpdateList();

	}

	private void InitCtrl() {
		ViewState["element"] = LayUtil.GetQueryString(Request, "element");
		lbTTL.Text = @"Select " +Application["apprequestterm"];
		hlClear.NavigateUrl = "javascript:window.opener.effect_request('','" + JsArg(ViewState["element"].ToString()) + "');self.close();";
		hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
		hlClear.Text = "Clear";
	}

	/// <summary>
	/// Same encoding as the links need: JavaScript string escaping, then percent-encoding for the
	/// javascript: URL; null becomes empty.
	/// </summary>
	private static string JsArg(string value) {
		return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(value ?? ""));
	}

	private void UpdateList() {

		dg.ClearDataSource();

		// Open requests are fetched again on every request, postbacks included.
		DataSet ds = RequestDA.GetOpenReq();

		this.CreateColumns();
		dg.DataSource = ds;
		dg.DataBind();
		LayUtil.SetFont(form1, Application);
	}

	/// <summary>
	/// Each column is added only if absent, then given a new CellTemplate on every call; the
	/// request-type header text comes from the apprequesttypeterm application value.
	/// </summary>
	private void CreateColumns() {
		TemplateDataField t;
		t = (TemplateDataField)dg.Columns["ReqId"];
		if (t == null) {
			TemplateDataField templateColumn = new TemplateDataField();
			templateColumn.Key = "ReqId";
			templateColumn.Header.Text = "ID";
			dg.Columns.Add(templateColumn);
		}

		t = (TemplateDataField)dg.Columns["ReqId"];
		t.ItemTemplate = new CellTemplate(this, "sys_request_id");

		t = (TemplateDataField)dg.Columns["ReqType"];
		if (t == null) {
			TemplateDataField templateColumn = new TemplateDataField();
			templateColumn.Key = "ReqType";
			templateColumn.Header.Text = Application["apprequesttypeterm"].ToString();
			dg.Columns.Add(templateColumn);
		}

		t = (TemplateDataField)dg.Columns["ReqType"];
		t.ItemTemplate = new CellTemplate(this, "sys_requesttype_id");
	}

	/// <summary>
	/// One template class serves both columns: strField picks the text shown, while the link is
	/// built from the row's request id.
	/// </summary>
	private class CellTemplate : ITemplate {
		private SelReq pPage;
		private string strField;

		public CellTemplate(SelReq page, string field) {
			pPage = page;
			strField = field;
		}

		public void InstantiateIn(Control container) {
			// Whichever column it renders, the value sent to the opener is the row's
			// sys_request_id, so a request-type cell still selects its own row's request.
			string strRequest = DataBinder.Eval(((Infragistics.Web.UI.TemplateContainer)container).DataItem, "sys_request_id").ToString();
			WebControl wc = new System.Web.UI.WebControls.HyperLink();
			((System.Web.UI.WebControls.HyperLink)wc).NavigateUrl = "javascript:window.opener.effect_request('" + JsArg(strRequest)
				+ "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
			((System.Web.UI.WebControls.HyperLink)wc).Text = DataBinder.Eval(((Infragistics.Web.UI.TemplateContainer)container).DataItem, strField).ToString();
			container.Controls.Add(wc);
		}
	}

}
