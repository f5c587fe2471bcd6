/*
 * Shows the list of change statuses as a grid of links in a popup window, and sends the chosen
 * value back to the page that opened it. The target element name comes from the query string and
 * is kept in ViewState, so both the Clear link and every row link can pass it to
 * window.opener.effect_changestatus before the popup closes. The list is fetched and rebound on
 * every request, first load and postback alike.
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
using Infragistics.Web.UI.ListControls;

public class SelChgStatus : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected System.Web.UI.WebControls.HyperLink hlClear;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        // The element name is read only on the first load; on postbacks it comes back from
        // ViewState, which the row links depend on.
        if(IsPostBack == false)
        {
            InitMyCtrl();
        }

        UpdateList();
    }

    private void InitMyCtrl()
    {
        this.lbTTL.Text = "Select Change Status";
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        hlClear.NavigateUrl = "javascript:window.opener.effect_changestatus('','" + ToScriptArg(ViewState["element"].ToString()) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    private void UpdateList()
    {
        // Get objects for listing
        dg.ClearDataSource();

        // Any rows already bound are cleared just above, so a failed fetch that returns null or no
        // tables leaves the grid empty.
        ds = LibChgStatusDA.GetChgStatusList("");

        if(ds != null && ds.Tables.Count > 0)
        {
            CreateColumns();

            dg.DataSource = ds;
            dg.DataBind();
            // set font
            LayUtil.SetFont(form1, Application);
        }

    }


    public DataSet ds;

    private static string ToScriptArg(string value)
    {
        // Values are JavaScript-escaped first and then percent-encoded, because a browser
        // percent-decodes a javascript: URL before running it. For example, a quote becomes \' and
        // then %5C%27, and the script sees \' inside its string literal.
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(value));
    }

    private void CreateColumns()
    {
        Infragistics.Web.UI.GridControls.TemplateDataField col;

        col = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["ChangeStatus"];
        if(col == null)
        {
            col = new Infragistics.Web.UI.GridControls.TemplateDataField();
            col.Key = "ChangeStatus";
            col.Header.Text = "ChangeStatus";
            dg.Columns.Add(col);
        }
        // The column is looked up again by key, so the created path and the existing path end on
        // the same object, and both get the template assigned below.
        col = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["ChangeStatus"];

        col.CssClass = "Col_Left";
        col.ItemTemplate = new NameTemplate(this);
    }

    private class NameTemplate : System.Web.UI.ITemplate
    {
        private SelChgStatus pPage;

        public NameTemplate(SelChgStatus page)
        {
            pPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            string tStr;
            // Each bound item is a DataRowView from ds, and its sys_change_status column gives
            // both the link text and the value sent back.
            tStr = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_change_status"].ToString();
            HyperLink hl = new HyperLink();

            hl.NavigateUrl = "javascript:window.opener.effect_changestatus('" + ToScriptArg(tStr) + "','" + ToScriptArg(pPage.ViewState["element"].ToString()) + "');self.close();";
            hl.Text = tStr;

            container.Controls.Add(hl);
        }
    }
}
