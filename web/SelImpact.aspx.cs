/*
 * Popup that lists impact values in a grid, each as a link. Clicking a link calls
 * effect_impact(value, element) in the opener window and closes the popup; the Clear link passes
 * an empty value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class SelImpact : System.Web.UI.Page
{
    /// <summary>
    /// Impact rows from the store, reloaded on every request by UpdateList.
    /// </summary>
    public DataSet ds;

    #region Page Events
    // Executes when the user loads the page.
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response); 
        if (!IsPostBack)
        {
            //one time set up
            InitMyCtrl();
        }
        UpdateList();
    }
    #endregion Page Events

    #region Local Functions
    private void InitMyCtrl()
    {
        lbTTL.Text = "Select Impact";

        // Kept in view state so the row links built on later requests can still name the target
        // element.
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");

        //clear hyperlink
        hlClear.NavigateUrl = "javascript:window.opener.effect_impact('','"
            + EncodeJsArg(ViewState["element"].ToString())+ "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    private void UpdateList()
    {
        // Rebuilds the grid on every request. It binds only when the store returns at least one
        // table.
        dg.ClearDataSource();
        ds = LibImpactDA.GetItemInfo("");
        if (ds != null && ds.Tables.Count > 0)
        {
            CreateColumns();
            dg.DataSource = ds;
            dg.DataBind();
            LayUtil.SetFont(form1, Application);
        }
    }

    private void CreateColumns()
    {
        // The template column is added once. The template itself is set on every call so it refers
        // to this request's page.
        if (dg.Columns["Impact"] == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField tdf
                = new Infragistics.Web.UI.GridControls.TemplateDataField();
            tdf.Key = "Impact";
            tdf.Header.Text = "Impact";
            dg.Columns.Add(tdf);
        }

        Infragistics.Web.UI.GridControls.TemplateDataField tdf3
            = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Impact"];
        tdf3.CssClass = "Col_Left";
        tdf3.ItemTemplate = new NameTemplate(this);
    }

    /// <summary>
    /// Makes a value safe inside a quoted argument of a javascript: URL. JavaScriptStringEncode
    /// escapes quotes and backslashes for the script string, then EscapeDataString percent-encodes
    /// the result because the browser URL-decodes the link before running it. For example, O'Neil
    /// becomes O\'Neil and then O%5C%27Neil, which the browser turns back into O\'Neil in the
    /// script.
    /// </summary>
    private static string EncodeJsArg(string value)
    {
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(value));
    }
    #endregion Local Functions

    #region dropdown
    protected void ddCom_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }
    #endregion dropdown

    /// <summary>
    /// Grid template that builds one link per row from its sys_impact value.
    /// </summary>
    private class NameTemplate : ITemplate
    {
        SelImpact pPage;
        public NameTemplate(SelImpact page)
        {
            pPage = page;
        }

        public void InstantiateIn(Control container)
        {
            // The grid's container exposes the bound row as a DataRowView.
            DataRowView drview = (DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem;
            string impact = drview["sys_impact"].ToString();
            HyperLink hl = new HyperLink();
            // Both arguments go through EncodeJsArg. The visible text is HTML-encoded separately.
            hl.NavigateUrl = "javascript:window.opener.effect_impact('"+EncodeJsArg(impact)+"','"
                + EncodeJsArg(pPage.ViewState["element"].ToString())+"');self.close();";
            hl.Text = HttpUtility.HtmlEncode(impact);
            container.Controls.Add(hl);
        }
    }
}
