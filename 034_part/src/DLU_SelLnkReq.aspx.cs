/*
 * Shows, in a popup, the requests already linked to a request and those not linked. Each id is a
 * link that passes that request id and the element name from the query string to the opener
 * window's effect_linkrequest and then closes the popup. InitCtrl runs once and decides from the
 * existing link count whether linking is allowed. ShowCtrl runs on every load and either rebinds
 * both grids or shows the refusal message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Infragistics.Web.UI.GridControls;

public partial class SelLnkReq : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e) {
        LayUtil.CheckLogin(Session, Response);
        if (!this.IsPostBack) {
            InitCtrl();
        }
        ShowCtrl();
    }

    private void InitCtrl() {
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");

        lbTTL.Text =  "Link To " + Application["apprequestterm"];
        // The element name is JavaScript-escaped for the quoted argument and then URI-escaped
        // because it sits inside a javascript: URL; the empty first argument passes no request id.
        hlDLnk.NavigateUrl = "javascript:window.opener.effect_linkrequest('','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(ViewState["element"].ToString())) + "');self.close()";

        lbLnkReq.Text = "Linked To " + Application["apprequestterm"] + "s";
        dgResLnk.Columns[1].Header.Text = Application["apprequesttypeterm"].ToString();
        lbNLnkReq.Text = "Not Linked To " + Application["apprequestterm"] + "s";
        
        if (IsAllowLink()) {
            ViewState["IsAllowLink"] = "true";
        } else {
            ViewState["IsAllowLink"] = "false";
        }

        lbMsg.Text = "You cannot link a " + Application["apprequestterm"] + " that has others already linked to it.";
        LayUtil.SetFont(form1, Application);
    }

    private void ShowCtrl() {
        // Holds the string "true" or "false", which InitCtrl stores on the first request, so every
        // postback finds a value.
        if (ViewState["IsAllowLink"].ToString() == "true") {
            pnlList.Visible = true;
            pnlMsg.Visible = false;
            UpdateList();
        } else {
            pnlList.Visible = false;
            pnlMsg.Visible = true;
        }
    }

    private bool IsAllowLink() {
        string strSp_Reqid = ViewState["sys_request_id"].ToString();
        bool bBoolIsAllow = false;

        // A non-numeric id skips the lookup and allows linking; a numeric id is allowed only when
        // GetLnkSpReqNo returns 0.
        if (!LayUtil.IsNumeric(strSp_Reqid))
            bBoolIsAllow = true;
        else if (RequestDA.GetLnkSpReqNo(strSp_Reqid) > 0) {
            bBoolIsAllow = false;
        } else {
            bBoolIsAllow = true;
        }
        return bBoolIsAllow;
    }

    private void UpdateList() {
        dgResLnk.ClearDataSource();
        dgNResLnk.ClearDataSource();

        // Both grids get the same column set-up, and the ItemTemplate is reassigned on each call
        // before binding.
        AddColumn(dgResLnk, this);
        dgResLnk.DataSource = RequestDA.GetLnkedReq(ViewState["sys_request_id"].ToString());
        dgResLnk.DataBind();

        AddColumn(dgNResLnk, this);
        dgNResLnk.DataSource = RequestDA.GetNLnkedReqWithoutItSelf(ViewState["sys_request_id"].ToString());
        dgNResLnk.DataBind();

        LayUtil.SetFont(form1, Application);
    }

    private void AddColumn(WebDataGrid dgResult, SelLnkReq page) {
        string fn = "sys_request_id";
        // Reuses an existing sys_request_id column, so repeated calls on postbacks add no
        // duplicate column.
        TemplateDataField cColumn = (TemplateDataField)dgResult.Columns[fn];
        if (cColumn == null) {
            cColumn = new TemplateDataField();
            cColumn.Key = fn;
            dgResult.Columns.Add(cColumn);
        }
        cColumn = (TemplateDataField)dgResult.Columns[fn];
        cColumn.ItemTemplate = new RequestCell(page);
    }

    class RequestCell : ITemplate {
        SelLnkReq pPage;

        public RequestCell(SelLnkReq page) {
            pPage = page;
        }

        public void InstantiateIn(Control container) {
            HyperLink hlb = new HyperLink();
            // The id comes from the container's DataRowView as the row is built; the element name
            // is encoded the same way as in hlDLnk.
            hlb.NavigateUrl = "javascript:window.opener.effect_linkrequest('" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_request_id"].ToString() + "','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(pPage.ViewState["element"].ToString())) + "');self.close()";
            hlb.Text = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_request_id"].ToString();
            container.Controls.Add(hlb);
        }
    }

    protected override void OnInit(EventArgs e) {
        base.OnInit(e);
        // One handler serves both grids and reapplies the page font as rows are set up.
        dgResLnk.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgNResLnk.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, RowEventArgs e) {
        LayUtil.SetFont(form1, Application);
    }
}
