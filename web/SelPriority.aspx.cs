/*
 * Lists the priorities in a grid, each shown as a link that passes the priority id and the calling
 * field's element name to the opener window's effect_priority function and then closes the popup.
 * A Clear link calls the same function with an empty id. The element name is read from the query
 * string once and kept in ViewState. The grid is reloaded and rebound on every request, postbacks
 * included, so its code-built template column is set up again each time.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;


public partial class SelPriority : System.Web.UI.Page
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
        lbTTL.Text = "Select " + Application["apppriorityterm"];
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        hlClear.NavigateUrl = "javascript:window.opener.effect_priority('','" + JsUrlArg(ViewState["element"].ToString()) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    /// <summary>
    /// Encodes the value as a JavaScript string literal and then percent-encodes the result,
    /// because it sits inside a quoted argument of a javascript: URL. The browser URL-decodes the
    /// href first, which leaves a valid escaped literal. Null becomes an empty string.
    /// </summary>
    private static string JsUrlArg(string value)
    {
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(value ?? ""));
    }

    private void UpdateList()
    {
        // The old data source is cleared before the fresh dataset is bound.
        dg.ClearDataSource();
        ds = LibPriorityDA.GetPriorityInfo("");
        // A null dataset or one with no tables leaves the grid empty and unbound.
        if (ds != null && ds.Tables.Count > 0)
        {
            CreateColumns();
            dg.DataSource = ds;
            dg.DataBind();
            LayUtil.SetFont(form1, Application);
        }
    }
    /// <summary>
    /// Looks the column up by its key and adds it only when it is missing, so repeated calls don't
    /// duplicate it. The header takes the application's term for priority.
    /// </summary>
    private void CreateColumns()
    {
        TemplateDataField templateField;

        templateField = (TemplateDataField)dg.Columns["Priority"];
        if (templateField == null)
        {
            templateField = new TemplateDataField();
            templateField.Key = "Priority";
            templateField.Header.Text = Application["apppriorityterm"].ToString();
            dg.Columns.Add(templateField);
        }

        // The column is fetched again so that one path sets its style and template whether it was
        // just added or already existed.
        templateField = (TemplateDataField)dg.Columns["Priority"];
        templateField.CssClass = "Col_Left";
        templateField.ItemTemplate = new NameTemplate(this);

    }

    /// <summary>
    /// Builds each grid cell. It reads sys_priority_id from the bound row and uses it both as the
    /// link text and as the value passed back to the opener. It holds the page so it can read the
    /// element name that page stored in ViewState.
    /// </summary>
    class NameTemplate : System.Web.UI.ITemplate
    {
        private SelPriority pPage;
        public NameTemplate(SelPriority page)
        {
            pPage = page;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            String sKey;
            Infragistics.Web.UI.TemplateContainer tc;
            HyperLink l;

            tc = (Infragistics.Web.UI.TemplateContainer)container;
            sKey = ((DataRowView)tc.DataItem)["sys_priority_id"].ToString();

            l = new HyperLink();
            l.NavigateUrl = "javascript:window.opener.effect_priority('" + JsUrlArg(sKey) + "','" + JsUrlArg(pPage.ViewState["element"].ToString()) + "');self.close();";
            l.Text = sKey;
            container.Controls.Add(l);
        }
    }


    protected void ddCom_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }
}
