/*
 * Lists an end user's comments on one change in an Infragistics hierarchical grid, with links to
 * add or open a comment and image buttons to delete one. The change id and inline flag come from
 * the query string on the first request and are kept in ViewState, so every postback rebuilds the
 * list from them. UpdateList runs on every request and again after a delete, and expanding a row's
 * child island marks that comment read for the session user. GetCommentHtmlValueFromXML separately
 * finds the comment HTML editor setting in whichever request form XML applies to the current
 * request, class and user.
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
using System.Xml;

using Infragistics.Web.UI.GridControls;

using MimeTec.Projects.CEAI;

public partial class EChgComment : System.Web.UI.Page {

	public bool bDelComment = false;
	/// <summary>
	/// Holds the CommentHTML query value for GetURL; it is only filled in InitMyCtrl, which runs on
	/// the first request.
	/// </summary>
	private string strCommentHtml = "";
	public DataSet ds;

	protected void Page_Load(object sender, EventArgs e) {
		LayUtil.CheckLoginEUser(Session, Response);
		if (!IsPostBack) {
			InitMyCtrl();
		}
		// Runs on postbacks too, so the grid is rebound to freshly fetched data each request; it
		// relies on the change id InitMyCtrl put in ViewState on the first load.
		UpdateList();
	}

	private void InitMyCtrl() {
		ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
		ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
		strCommentHtml = LayUtil.GetQueryString(Request, "CommentHTML").ToString();

		lbTTL.Text = @"Manage Change " +Application["appcommentterm"];
		hlAdd.NavigateUrl = GetURL("");
		// The Application term feeds the empty-grid text, e.g. a term of "Note" gives "No Notes".
		hdgData.EmptyRowsTemplate = new MyEmptyRowsTemplate(@"No " +Application["appcommentterm"]+ @"s");
		LayUtil.SetFont(form1, Application);
	}

	private void UpdateList() {
		// Both data views read the same DataSet, which is fetched again on every call; that is why
		// the time shift below never lands twice on a row.
		ds = ChangeDA.GetEUserCommentByChgId(ViewState["sys_change_id"].ToString());
		hds.DataViews[0].DataSource = ds;
		hds.DataViews[1].DataSource = ds;

		// Dates are shifted only when the applocaltime setting is exactly "true".
		if (SysDA.GetSettingValue("applocaltime", Application) == "true") {
			if (ds != null && ds.Tables.Count > 0) {
				foreach (DataRow drow in ds.Tables[0].Rows) {
					// The offset is reset to 0 and reread from the session for each row; "+0",
					// empty or missing all mean no shift, while "+120" converts to 120 and moves
					// 09:00 to 11:00.
					int intUtcTimeset = 0;
					//Check that Session["UtcTimeset"] isn't "", or "+0" etc. and set it to 0 if it is
					if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != ""
						&& Session["UtcTimeset"] != null) {
						intUtcTimeset = Convert.ToInt32(Session["UtcTimeset"]);
					}

					// Shifts the value in the fetched DataSet before binding, so the grid shows
					// the adjusted time.
					drow["sys_commentdate"] = Convert.ToDateTime(drow["sys_commentdate"]).AddMinutes(intUtcTimeset);
				}
			}
		}

		hdgData.DataSource = hds;
		hdgData.DataBind();

	}

	protected override void OnInit(EventArgs e) {
		base.OnInit(e);
		// Wired in OnInit so the handler is attached before Page_Load binds the grid and its rows
		// are initialised.
		hdgData.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);

	}
	/// <summary>
	/// Reapplies the page font each time a grid row is initialised.
	/// </summary>
	private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e) {
		LayUtil.SetFont(form1, Application);
	}

	/// <summary>
	/// Builds the comment detail link from ViewState and the stored CommentHTML value; passing ""
	/// as InitMyCtrl does leaves sys_comment_id empty, which is the link used for adding a comment.
	/// </summary>
	public string GetURL(object obj) {

		string url = "EChgCommtInfo.aspx?inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_change_id=" + ViewState["sys_change_id"]
			+ "&CommentHTML=" + strCommentHtml;
		return url;
	}

	/// <summary>
	/// Uses the user value when its text is non-empty, otherwise the end-user value.
	/// </summary>
	public string GetAuthor(object objUser, object objEUser) {
		string strUser = objUser.ToString();
		if (strUser != "") return strUser;
		else return objEUser.ToString();
	}

	/// <summary>
	/// Only the text "1" counts as public; any other value, including 0 or empty, shows Private.
	/// </summary>
	public string GetVisibleText(object obj) {
		if (obj.ToString() == "1") {
			return "Public";
		} else return "Private";
	}

	public bool GetDelete() {
		if (bDelComment) {
			return true;
		} else return false;
	}

	/// <summary>
	/// The button's CommandArgument carries the comment id. Click handlers run after Page_Load has
	/// already bound the list, so the list is rebound here to drop the deleted comment.
	/// </summary>
	protected void btnDel_Click(object sender, ImageClickEventArgs e) {
		ImageButton btn = (ImageButton)sender;
		string strCommId = btn.CommandArgument;
		RequestDA.DelComment(strCommId);

		UpdateList();

	}

	protected void hdgData_RowIslandsPopulated(object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e) {
		// The casts expect the expanded row's data item to be a WebHierarchyData wrapping a
		// DataRowView of the comment row.
		DataRowView drw = (DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)((Infragistics.Web.UI.Framework.CollectionUIObject)e.Row).DataItem).Item;
		string strCommId = drw["sys_comment_id"].ToString();
		// Marks the comment read for the session user when its child rows are shown;
		// Session["User"] must be set or ToString throws.
		RequestDA.SetCommentEUserRead(strCommId, Session["User"].ToString());
	}

	/// <summary>
	/// Works out which comment HTML editor setting applies. The ViewState values sys_request_id,
	/// reqclass and templateid must all be present, since each is read with ToString.
	/// </summary>
	private string GetCommentHtmlValueFromXML() {
		string strCommentHtml = "";
		string strReqClass = "(Defalut)";

		string strReqId = "";
		string strTemplateID = "";

		strReqId = this.ViewState["sys_request_id"].ToString();
		strReqClass = this.ViewState["reqclass"].ToString();
		strTemplateID = this.ViewState["templateid"].ToString();
		// A numeric template id replaces the ViewState class with the template's request class.
		if (LayUtil.IsNumeric(strTemplateID)) {
			DataSet dsTemp = LibReqTemplateDA.GetTemplateInfoById(strTemplateID);
			if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0) {
				strReqClass = dsTemp.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
			}
		}
		string strReqLinkType = "";

		//get Statuses for Attaching Child Requests
		Hashtable htOpen = new Hashtable();
		// Open status ids become Hashtable keys; a status id returned twice makes Add throw
		// ArgumentException.
		DataSet dsStatus = RequestDA.GetOpenStatus();
		if (dsStatus != null && dsStatus.Tables.Count > 0) {
			foreach (DataRow dr in dsStatus.Tables[0].Rows) {
				htOpen.Add(dr["sys_status_ID"].ToString(), "true");
			}
		}

		//Check if the Item is Existing or Not
		if (strReqId != "") {
			DataSet dR = RequestDA.GetReqById(strReqId);
			if (dR != null && dR.Tables.Count > 0 && dR.Tables[0].Rows.Count > 0) {
				strReqClass = dR.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
			}
			// The request's link type is used unless its status is not open and applockuserclose
			// is "true"; in that case the link type stays empty.
			if (htOpen[dR.Tables[0].Rows[0]["sys_requeststatus"].ToString()] == null
			&& Application["applockuserclose"].ToString() == "true") {
			} else {
				strReqLinkType = dR.Tables[0].Rows[0]["sys_requestlinktype"].ToString();
			}

		}

		// A non-empty parent id forces link type "1", whatever the request row said.
		if (this.ViewState["sys_requestparent_id"] != null &&
			this.ViewState["sys_requestparent_id"].ToString() != "") {
			strReqLinkType = "1";
		}

		string strXML = "";
		// Link type "1" selects the spawn form, anything else the ordinary end-user form; in both
		// branches a form stored for this user and class wins over the class's own XML.
		if (strReqLinkType == "1") {
			if (FormDesignerDA.ExistUserSpawnReqForm(Session["User"].ToString(),
				strReqClass)) {
				DataSet dsForm = FormDesignerDA.GetUserSpawnReqForm(Session["User"].ToString(),
					strReqClass);
				strXML = dsForm.Tables[0].Rows[0]["formxml"].ToString();
			} else {
				DataSet dsClass = LibReqClassDA.GetReqClassAllInfo(strReqClass);
				if (dsClass != null && dsClass.Tables.Count > 0 && dsClass.Tables[0].Rows.Count > 0) {
					strXML = dsClass.Tables[0].Rows[0]["sys_requestclass_xmlenduserformspawn"].ToString();
				}
			}
		} else {
			if (FormDesignerDA.ExistUserReqForm(Session["User"].ToString(),
				strReqClass)) {
				DataSet dsForm = FormDesignerDA.GetUserReqForm(Session["User"].ToString(),
					strReqClass);
				strXML = dsForm.Tables[0].Rows[0]["formxml"].ToString();
			} else {
				DataSet dsClass = LibReqClassDA.GetReqClassAllInfo(strReqClass);
				if (dsClass != null && dsClass.Tables.Count > 0 && dsClass.Tables[0].Rows.Count > 0) {
					strXML = dsClass.Tables[0].Rows[0]["sys_requestclass_xmlenduserform"].ToString();
				}
			}
		}


		XmlDocument xmlForm = new XmlDocument();
		if (strXML != "") {
			xmlForm = new XmlDocument();
			xmlForm.LoadXml(strXML);

			// Children of the root are cast to XmlElement, so only element children are expected;
			// if several sys_button7 elements exist the last one's attribute wins, and with none
			// the result stays empty.
			foreach (System.Xml.XmlElement eControl in xmlForm.DocumentElement.ChildNodes) {
				if (eControl.Name == "sys_button7") {
					strCommentHtml = LayUtil.GetAttribute(eControl, "commenthtmleditor");

				}
			}
		}

		return strCommentHtml;
	}
}
