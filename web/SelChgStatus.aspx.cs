/*
 * Shows a popup list of change statuses in a grid, where each row's link sends its status and the
 * element id from the query string back to effect_changestatus on the opener window and then
 * closes the popup. A logged-in user is required. On first load the element id is kept in
 * ViewState and a Clear link is set up to send an empty status. The grid is rebound on every
 * request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;


public partial class SelChgStatus : System.Web.UI.Page
{
    public DataSet ds;
    protected void Page_Load(object sender, EventArgs e)
    {

        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // Runs on postbacks too, so the grid and its code-built template column are rebuilt each
        // time.
        UpdateList();
    }


    private void InitMyCtrl()
    {
        lbTTL.Text = "Select Change Status";

        // The element id is kept in ViewState so that NameTemplate can still read it through the
        // page during postbacks.
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");

        // The id is made safe for a JavaScript string and then percent-encoded, because it sits
        // inside a javascript: URL.
        hlClear.NavigateUrl = "javascript:window.opener.effect_changestatus('','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(ViewState["element"].ToString())) + "');self.close();";

        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";

    }

    private void UpdateList()
    {
        dg.ClearDataSource();

        ds = LibChgStatusDA.GetChgStatusList("");

        // With no data, the grid stays empty after ClearDataSource.
        if (ds == null) return;
        if (ds.Tables.Count <= 0) return;

        CreateColumns();
        dg.DataSource = ds;
        dg.DataBind();

        LayUtil.SetFont(this.form1, Application);
    }

    private void CreateColumns()
    {
        TemplateDataField fld;

        fld = (TemplateDataField)dg.Columns["ChangeStatus"];

        // The column is added only once, but its template is set again on every bind.
        if (fld == null)
        {
            fld = new TemplateDataField();
            fld.Key = "ChangeStatus";
            fld.Header.Text = "ChangeStatus";
            dg.Columns.Add(fld);
        }
        fld = (TemplateDataField)dg.Columns["ChangeStatus"];
        fld.CssClass = "Col_Left";
        fld.ItemTemplate = new NameTemplate(this);
    }

    #region NameTemplate
    private class NameTemplate : System.Web.UI.ITemplate
    {
        private SelChgStatus pPage;

        public NameTemplate(SelChgStatus page)
        {
            pPage = page;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Requires each data item to be a DataRowView that has a sys_change_status column.
            string str = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_change_status"].ToString();

            HyperLink hl = new HyperLink();
            hl.NavigateUrl = "javascript:window.opener.effect_changestatus('" + HttpUtility.JavaScriptStringEncode(str) + "','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(pPage.ViewState["element"].ToString())) + "');self.close();";
            // The visible text is HTML-encoded, while the status in the link is only
            // JavaScript-encoded.
            hl.Text = HttpUtility.HtmlEncode(str);
            container.Controls.Add(hl);
        }
    }
    #endregion
}
