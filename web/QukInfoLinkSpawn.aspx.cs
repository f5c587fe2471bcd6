/*
 * Shows a popup that lists the child requests of a parent request, where each link calls the
 * opener window's jumptorequest and then closes the popup. On the first load, the IDs from the
 * query string are stored in ViewState and the parent link and type label are filled in. On every
 * load, the grid is rebound from the parent ID, and its request-ID column gets a hyperlink
 * template.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.WebUI.Misc;
using System.Net.Mail;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;

public partial class QukInfoLinkSpawn : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        // The query-string IDs are read only on the first load, so postbacks depend on the values
        // kept in ViewState.
        if (!IsPostBack)
        {
            InitCtrl();
        }
        // This runs on postbacks too, so the template is reattached and the grid rebound each
        // time.
        UpdateList();
    }
    private void InitCtrl()
    {
        // Init Control
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        ViewState["sys_requestparent_id"] = LayUtil.GetQueryString(Request, "sys_requestparent_id");

        hlParent.Text = HttpUtility.HtmlEncode(ViewState["sys_requestparent_id"].ToString());
        hlParent.NavigateUrl = "javascript:window.opener.jumptorequest('" + JsUrlArg(ViewState["sys_requestparent_id"].ToString()) + "');self.close()";

        DataSet dsType = RequestDA.GetReqById(ViewState["sys_requestparent_id"].ToString());
        if (dsType != null && dsType.Tables.Count > 0 && dsType.Tables[0].Rows.Count > 0)
        {
            lbParentType.Text = dsType.Tables[0].Rows[0]["sys_requesttype_id"].ToString();
        }

        ((Infragistics.Web.UI.GridControls.FieldCaption)dgResLnk.Columns[1].Header).Text = Application["apprequesttypeterm"].ToString();
    }
    private static string JsUrlArg(string value)
    {
        // A javascript: URL is percent-decoded before it runs, so "%" is escaped after JS
        // encoding; for example, an ID "a%41" stays "a%41" instead of turning into "aA".
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "%25");
    }

    private void UpdateList()
    {
        dgResLnk.ClearDataSource();

        AddColumn(dgResLnk);//Add TemplateControle

        //////Prepare Dataset
        dgResLnk.DataSource = RequestDA.GetReqByParent(ViewState["sys_requestparent_id"].ToString());
        dgResLnk.DataBind();

        LayUtil.SetFont(form1, Application);
    }

    private void AddColumn(Infragistics.Web.UI.GridControls.WebDataGrid dgResult)
    {
        string sField = "sys_request_id";
        TemplateDataField tpcol1 = (TemplateDataField)dgResult.Columns[sField];

        // The column is added only if it is missing, and the template is assigned to it on every
        // call.
        if (tpcol1 == null)
        {
            TemplateDataField tpcoldy = new TemplateDataField();
            tpcoldy.Key = sField;
            dgResult.Columns.Add(tpcoldy);
        }
        tpcol1 = (TemplateDataField)dgResult.Columns[sField];
        tpcol1.ItemTemplate = new RequestCell();
    }

    private class RequestCell : ITemplate
    {
        public RequestCell()
        {
        }
        public void InstantiateIn(Control container)
        {
            HyperLink x1 = new HyperLink();
            // Each cell's DataItem is the bound row, and the same ID is JS-encoded for the URL and
            // HTML-encoded for the text.
            x1.NavigateUrl = "javascript:window.opener.jumptorequest('" + JsUrlArg(((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_request_id"].ToString()) + "');self.close()";
            x1.Text = HttpUtility.HtmlEncode(((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_request_id"].ToString());
            container.Controls.Add(x1);

        }
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dgResLnk.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }
    #region Common evenet for dataGrid
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    #endregion
}
