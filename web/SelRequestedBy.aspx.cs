/*
 * A pop-up that offers two fixed "requested by" choices: the application's user term and its
 * end-user term. Clicking one passes the matching placeholder, {{user}} or {{enduser}}, and the
 * target element name to the opener's effect_requestedby function, then closes the window. The
 * element name is read from the query on the first request and kept in ViewState for later
 * renders. UpdateList rebuilds the two-row table and rebinds the grid on every load and when ddCom
 * changes. NameTemplate turns each row into the clickable link.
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
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;

public partial class SelRequestedBy : System.Web.UI.Page
{
    public DataSet ds;
    #region [ Event ]
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            // Section 1 : Not Post Back
            InitMyCtrl();
        }
        UpdateList();
    }
    #endregion

    #region [ Page Function ]
    private void InitMyCtrl()
    {
        lbTTL.Text = "Select";

        // Stored once on the first request; NameTemplate reads it from ViewState when it builds
        // each link.
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        // The Clear link passes an empty value. The element name is JavaScript-string encoded and
        // then URI-escaped because it sits in quotes inside a javascript: URL.
        hlClear.NavigateUrl = "javascript:window.opener.effect_requestedby('','"
            + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(ViewState["element"].ToString())) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    private void UpdateList()
    {
        // The data source is cleared and the table built fresh on each call, so repeated calls do
        // not pile up rows.
        dg.ClearDataSource();
        DataTable dt = new DataTable();
        DataColumn col = new DataColumn();

        col.DataType = System.Type.GetType("System.String");
        col.ColumnName = "RequestedByName";
        col.AutoIncrement = false;
        col.Caption = "RequestedByName";
        col.ReadOnly = false;
        col.Unique = false;
        dt.Columns.Add(col);
        col = new DataColumn();
        col.DataType = System.Type.GetType("System.String");
        col.ColumnName = "RequestedByNameVal";
        col.AutoIncrement = false;
        col.Caption = "RequestedByNameVal";
        col.ReadOnly = false;
        col.Unique = false;
        dt.Columns.Add(col);

        DataRow row = dt.NewRow();
        // The display text is the configured term, and the value is the placeholder string handed
        // to the opener.
        row["RequestedByName"] = Application["appuserterm"].ToString();
        row["RequestedByNameVal"] = "{{user}}";
        dt.Rows.Add(row);

        row = dt.NewRow();
        row["RequestedByName"] = Application["appenduserterm"].ToString();
        row["RequestedByNameVal"] = "{{enduser}}";
        dt.Rows.Add(row);


        // Columns are set up before binding so the template is in place when rows are created.
        CreateColumns();
        dg.DataSource = dt;
        dg.DataBind();

        LayUtil.SetFont(form1, Application);
    }

    private void CreateColumns()
    {
        // An existing column is reused by key, since UpdateList can run more than once per request
        // (from Page_Load and from ddCom_ValueChanged).
        TemplateDataField col = (TemplateDataField)dg.Columns["RequestedByName"];

        if (col == null)
        {
            col = new TemplateDataField();
            col.Key = "RequestedByName";
            col.Header.Text = "Requested By";
            dg.Columns.Add(col);
        }

        col = (TemplateDataField)dg.Columns["RequestedByName"];
        col.CssClass = "Col_Left";
        // The template is replaced on each call and tied to the current page instance.
        col.ItemTemplate = new NameTemplate(this);
    }

    #endregion

    #region [ Event: DropDownList ]
    protected void ddCom_ValueChanged(Object sender, DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }
    #endregion

    #region [ Inner Class ]
    private class NameTemplate : ITemplate
    {
        SelRequestedBy pPage;

        public NameTemplate(SelRequestedBy page)
        {
            pPage = page;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Both values come from the bound DataRowView; each container's DataItem is a row of
            // the table UpdateList builds.
            string strRequestedBy = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)container).DataItem))["RequestedByName"].ToString();
            string strRequestedByVal = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)container).DataItem))["RequestedByNameVal"].ToString();

            HyperLink link = new HyperLink();
            // The value is inserted as it is, since it is one of the two fixed placeholders. The
            // element name is escaped the same way as in the Clear link.
            link.NavigateUrl = "javascript:window.opener.effect_requestedby('" + strRequestedByVal + "','"
                 + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(pPage.ViewState["element"].ToString())) + "');self.close();"; ;
            link.Text = strRequestedBy;
            container.Controls.Add(link);
        }
    }
    #endregion
}
