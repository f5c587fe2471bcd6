/*
 * Lists IT service items in a grid inside a pop-up window. Each row is a link that passes the
 * chosen service name and the caller's element id to the opener's effect_reqitservice function,
 * then closes the pop-up. The element id is read from the query string on the first request only
 * and kept in view state, so the Clear link and every row template can read it on postbacks too.
 * On every load, including postbacks, the grid is cleared, given its template column and rebound.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class SelReqItService : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected HyperLink hlClear;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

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
        lbTTL.Text = "Select Impact";
        // NameTemplate reads this back for each row. On postbacks it comes from view state,
        // because this method runs only on the first request.
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        // An empty first argument clears the opener's value. Each value is first escaped for a
        // JavaScript string literal and then percent-encoded, so the javascript: URL decodes back
        // to that literal: an element named a'b becomes a\'b and then a%5C%27b.
        hlClear.NavigateUrl = "javascript:window.opener.effect_reqitservice('','" + 
            Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(ViewState["element"].ToString())) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        // Only a null result or one with no tables stops the bind; an empty table still binds and
        // simply shows no rows.
        ds = LibITServiceDA.GetItemInfo("");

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
        Infragistics.Web.UI.GridControls.TemplateDataField fieldName
                    = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["ItService"];

        if (fieldName == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField myTempFile1
                          = new Infragistics.Web.UI.GridControls.TemplateDataField();
            myTempFile1.Key = "ItService";
            myTempFile1.Header.Text = "ItService";
            dg.Columns.Add(myTempFile1);
        }

        fieldName = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["ItService"];
        fieldName.CssClass = "Col_Left";
        // The template is set on every bind, whether or not the column already existed, so each
        // row renders as a link.
        fieldName.ItemTemplate = new NameTemplate(this);
    }

    protected void ddCom_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }

    private class NameTemplate : System.Web.UI.ITemplate
    {
        private SelReqItService pPage;

        public NameTemplate(SelReqItService page)
        {
            pPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // The service name comes from the sys_itservice column of the bound row, not from a
            // column keyed ItService.
            string itservice = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_itservice"].ToString();

            HyperLink hl = new HyperLink();
            hl.NavigateUrl = "javascript:window.opener.effect_reqitservice('" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(itservice)) 
                + "','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(pPage.ViewState["element"].ToString())) + "');self.close();";
            hl.Text = itservice;

            container.Controls.Add(hl);
        }
    }
}
