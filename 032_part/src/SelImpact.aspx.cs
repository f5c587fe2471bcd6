/*
 * Popup that lists impact values. Each row is a link that calls the opener window's effect_impact
 * with that impact and the target element id, then closes the window. The element id comes from
 * the query string on the first request and is kept in ViewState. The grid and its template column
 * are rebuilt on every request, and the Clear link sends back an empty impact.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class SelImpact : System.Web.UI.Page
{
    public DataSet ds = null;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // Rebinding on every request recreates the template hyperlinks, which are not restored
        // from view state.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Select Impact";
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        // The element id goes through JsArg before it is placed inside the quoted script argument.
        hlClear.NavigateUrl = "javascript:window.opener.effect_impact('','" + JsArg(ViewState["element"]) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }
    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = LibImpactDA.GetItemInfo("");
        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }
        CreateColumns();
        dg.DataSource = ds;
        dg.DataBind();
        LayUtil.SetFont(form1, Application);
    }
    private void CreateColumns()
    {
        // Adds the Impact column only if it is missing. The template is reassigned each time so it
        // refers to the current page.
        Infragistics.Web.UI.GridControls.TemplateDataField fieldR = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Impact"];
        if (fieldR == null)
        {
            fieldR = new Infragistics.Web.UI.GridControls.TemplateDataField();
            fieldR.Key = "Impact";
            fieldR.Header.Text = "Impact";
            dg.Columns.Add(fieldR);
        }
        fieldR = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Impact"];
        fieldR.CssClass = "Col_Left";
        fieldR.ItemTemplate = new NameTemplate(this);
    }
    protected void ddCom_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        // The list is fetched the same way here, so a dropdown change only rebinds the grid.
        UpdateList();
    }
    private static string JsArg(object value)
    {
        return HttpUtility.JavaScriptStringEncode(value.ToString()).Replace("%", "\\u0025");
    }
    class NameTemplate : ITemplate
    {
        private SelImpact pPage = null;
        public NameTemplate(SelImpact page)
        {
            pPage = page;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            // The sys_impact value is used both as the link text and as the value passed to the
            // opener.
            string strLevel1 = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)(container)).DataItem)["sys_impact"].ToString();
            HyperLink hl = new HyperLink();
            hl.NavigateUrl = "javascript:window.opener.effect_impact('"
                + JsArg(strLevel1)
                + "','"
                + JsArg(pPage.ViewState["element"])
                + "');self.close();";
            hl.Text = strLevel1;
            container.Controls.Add(hl);
        }
    }
}
