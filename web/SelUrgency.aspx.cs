/*
 * Pops up a list of urgency values, and clicking one calls effect_urgency on the opening window
 * with that urgency and the target element name, then closes the popup. The element name arrives
 * as a query parameter on the first request and is kept in view state. Each bind fetches all
 * urgencies, makes sure a templated Urgency column exists and lets NameTemplate build one link per
 * row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;

public partial class SelUrgency : System.Web.UI.Page
{
    public DataSet ds;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!(IsPostBack))
        {
            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Select Urgency";
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        // Clear passes an empty urgency, so the opener receives '' for the selected element.
        hlClear.NavigateUrl = "javascript:window.opener.effect_urgency('','" + JsArg(ViewState["element"].ToString()) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = LibUrgencyDA.GetItemInfo("");
        // With no data or no tables the grid stays cleared and the font is not applied.
        if (ds == null)
        {
            return;
        }

        if (ds.Tables.Count == 0)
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
        TemplateDataField tfield = (TemplateDataField)dg.Columns["Urgency"];
        if (tfield == null)
        {
            // Not Present
            tfield = new TemplateDataField();
            tfield.Key = "Urgency";
            tfield.Header.Text = "Urgency";
            dg.Columns.Add(tfield);
        }

        // The template is assigned on every bind, whether the column was just added or already
        // existed.
        tfield = (TemplateDataField)dg.Columns["Urgency"];
        tfield.CssClass = "Col_Left";
        tfield.ItemTemplate = new NameTemplate(this);
    }
    protected void ddCom_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }

    private static string JsArg(string value)
    {
        // The value sits inside a quoted JavaScript string within a javascript: URL, so it is
        // JavaScript-encoded first and then percent-encoded; the browser undoes the URL layer
        // before the script runs.
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(value));
    }
    private class NameTemplate : ITemplate
    {
        /// <summary>
        /// Kept so each row can read the element name from the page's view state.
        /// </summary>
        private SelUrgency pPage;
        public NameTemplate(SelUrgency page)
        {
            pPage = page;
        }
        public void InstantiateIn(Control container)
        {
            DataRowView drv = (DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem;
            string urg = drv["sys_urgency"].ToString();

            HyperLink link = new HyperLink();
            link.NavigateUrl = "javascript:window.opener.effect_urgency('" + JsArg(urg) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
            link.Text = HttpUtility.HtmlEncode(urg);
            container.Controls.Add(link);
        }
    }
}
