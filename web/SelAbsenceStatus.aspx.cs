/*
 * Popup that lists absence statuses and sends the chosen one back to the page that opened it. Each
 * status name becomes a link that calls window.opener.effect_absencestatus with the name, id and
 * the target element from the query string, then closes the popup. The Clear link sends empty name
 * and id.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;

public partial class SelAbsenceStatus : System.Web.UI.Page
{
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Select Absence Status";
        // Kept in ViewState so the row links can still name the target element after a postback.
        this.ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        hlClear.NavigateUrl = "javascript:window.opener.effect_absencestatus('','','" + JsArg(this.ViewState["element"].ToString()) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    /// <summary>
    /// JavaScriptStringEncode makes the value safe inside a quoted script string. EscapeDataString
    /// then percent-encodes it, because the browser URL-decodes a javascript: URL before running
    /// it.
    /// </summary>
    private static string JsArg(string strValue)
    {
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(strValue));
    }

    /// <summary>
    /// Clears and rebinds on every request. Nothing is bound when the data layer returns null or no
    /// tables.
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = UserDA.GetUserUnAvlStatus();
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                CreateColumns();
                dg.DataSource = ds;
                dg.DataBind();
                LayUtil.SetFont(this.form1, this.Application);
            }

        }
    }

    /// <summary>
    /// The column is added only when missing, but its template is set on every call, so rows are
    /// rendered by NameTemplate after each rebind.
    /// </summary>
    private void CreateColumns()
    {
        TemplateDataField dCols = (TemplateDataField)dg.Columns["AbsenceStatus"];

        if (dCols == null)
        {
            TemplateDataField col = new TemplateDataField();
            col.Key = "AbsenceStatus";
            col.Header.Text = "AbsenceStatus";
            dg.Columns.Add(col);
        }

        dCols = (TemplateDataField)dg.Columns["AbsenceStatus"];

        dCols.CssClass = "Col_Left";
        dCols.ItemTemplate = new NameTemplate(this);
    }

    private class NameTemplate : ITemplate
    {
        private SelAbsenceStatus pPage;
        public NameTemplate(SelAbsenceStatus page)
        {
            pPage = page;
        }
        /// <summary>
        /// Reads sys_status_name and sys_status_id from the bound row. It uses the owning page for
        /// the target element, since the template has no ViewState of its own.
        /// </summary>
        public void InstantiateIn(Control container)
        {
            string strName = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_status_name"].ToString();
            string strId = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_status_id"].ToString();
            HyperLink hl = new HyperLink();
            hl.NavigateUrl = "javascript:window.opener.effect_absencestatus('" + JsArg(strName) + "','" + JsArg(strId) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
            hl.Text = strName;
            container.Controls.Add(hl);
        }
    }

}
