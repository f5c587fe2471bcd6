/*
 * Popup that lets the user link the current request to another request. On first load it stores
 * the request id and the opener's element name in ViewState and decides once whether linking is
 * allowed. Each request then shows either two grids, of linked and not-yet-linked requests, or a
 * message. Clicking a request id calls the opener window's effect_linkrequest with that id and the
 * element name and closes the popup; the clear link sends an empty id instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;

public partial class SelLnkReq : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session,Response);
        // ShowCtrl runs on every request, after InitCtrl on first load, and reads the flag
        // InitCtrl stored.
        if (!IsPostBack) { InitCtrl(); }
        ShowCtrl();
    }
    //---------------------------------------------------------------
    //目的：Init Ctrl
    //---------------------------------------------------------------
    private void InitCtrl()
    {
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");

        lbTTL.Text = "Link To " + Application["apprequestterm"];
        hlDLnk.NavigateUrl = "javascript:window.opener.effect_linkrequest('','" + JsArg(ViewState["element"]) + "');self.close()";

        lbLnkReq.Text = "Linked To " + Application["apprequestterm"] + "s";
        // The second column of the linked grid takes the request type term as its header.
        dgResLnk.Columns[1].Header.Text = Application["apprequesttypeterm"].ToString();

        lbNLnkReq.Text = "Not Linked To " + Application["apprequestterm"] + "s";

        if (IsAllowLink())
        {
            ViewState["IsAllowLink"] = "true";
        }
        else
        {
            ViewState["IsAllowLink"] = "false";
        }
        lbMsg.Text = "You cannot link a " + Application["apprequestterm"] + " that has others already linked to it.";
        LayUtil.SetFont(form1, Application);
    }


    //---------------------------------------------------------------
    //目的：JavaScript文字列引数のエンコード
    //---------------------------------------------------------------
    private static string JsArg(object value)
    {
        return HttpUtility.JavaScriptStringEncode(Convert.ToString(value)).Replace("%", "\\u0025");
    }

    //---------------------------------------------------------------
    //目的：Show Ctrl
    //---------------------------------------------------------------
    private void ShowCtrl()
    {
        // ViewState holds the flag as the string "true" or "false".
        if (ViewState["IsAllowLink"].ToString() == "true")
        {
            pnlList.Visible = true;
            pnlMsg.Visible = false;
            UpdateList();
        }
        else
        {
            pnlList.Visible = false;
            pnlMsg.Visible = true;
        }
    }

    //---------------------------------------------------------------
    //目的：Is Allow Link
    //---------------------------------------------------------------
    private bool IsAllowLink()
    {
        string strReqId = ViewState["sys_request_id"].ToString();
        bool blnRst = false;
        // A non-numeric id, such as an empty one, allows linking without any database lookup.
        if (LayUtil.IsNumeric(strReqId) == false)
        {
            blnRst = true;
        }
        else
        {
            // A count above zero from GetLnkSpReqNo blocks linking, and only the message panel is
            // shown.
            if (RequestDA.GetLnkSpReqNo(strReqId) > 0)
            {
                //サポートリクエストから参照されている場合
                blnRst = false;
            }
            else
            {
                blnRst = true;
            }
        }
        return blnRst;
    }

    //---------------------------------------------------------------
    //目的：Update list
    //---------------------------------------------------------------
    private void UpdateList()
    {
        dgResLnk.ClearDataSource();
        dgNResLnk.ClearDataSource();

        //link済要求リストを取得
        AddColumn(dgResLnk, this);
        dgResLnk.DataSource = RequestDA.GetLnkedReq(ViewState["sys_request_id"].ToString());
        dgResLnk.DataBind();

        //link可能要求リストを取得
        AddColumn(dgNResLnk, this);
        // The not-linked list leaves out the request itself.
        dgNResLnk.DataSource = RequestDA.GetNLnkedReqWithoutItSelf(ViewState["sys_request_id"].ToString());
        dgNResLnk.DataBind();

        LayUtil.SetFont(form1, Application);
    }

    //---------------------------------------------------------------
    //目的：Add Column
    //---------------------------------------------------------------
    private void AddColumn(WebDataGrid dgResult, SelLnkReq page)
    {
        //要求番号
        string strCol = "sys_request_id";
        // The id column is added to each grid only when missing, but its template is reassigned on
        // every call.
        TemplateDataField tdf = (TemplateDataField)dgResult.Columns[strCol];
        if (tdf == null)
        {
            TemplateDataField newTDF = new TemplateDataField();
            newTDF.Key = strCol;
            dgResult.Columns.Add(newTDF);
        }
        tdf = (TemplateDataField)dgResult.Columns[strCol];
        tdf.ItemTemplate = new RequestCell(page);
    }

    #region DataGrid
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dgResLnk.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
        // Both grids share one row handler, which reapplies the form font.
        dgNResLnk.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    class RequestCell : ITemplate
    {
        private SelLnkReq pPage;

        public RequestCell(SelLnkReq page)
        {
            pPage = page;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            HyperLink lbl = new HyperLink();
            // The row's sys_request_id and the stored element name are both JS-encoded before
            // going into the link.
            lbl.NavigateUrl = "javascript:window.opener.effect_linkrequest('" +
                JsArg(((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_request_id"].ToString()) +
                "','" + JsArg(pPage.ViewState["element"]) + "');self.close()";
            lbl.Text = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_request_id"].ToString();
            container.Controls.Add(lbl);
        }
    }
    #endregion
}
