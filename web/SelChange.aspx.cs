/*
 * Popup list of changes from which the user picks one; clicking a row, or Clear, calls
 * effect_change on the opener window with the change id (or an empty string) and the target
 * element name, then closes the popup. The element name is read from the query string on first
 * load and kept in ViewState so the row templates can read it on any request. The grid's columns
 * and data are rebuilt and rebound on every load, postbacks included.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.WebDataInput;
using Infragistics.WebUI.WebDataInput.DataFilter;
using Infragistics.WebUI.UltraWebToolbar;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.Web.UI.GridControls;

public partial class SelChange : System.Web.UI.Page
{
    public System.Collections.Hashtable htUserSite;
    public System.Collections.Hashtable htUserGrp;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            InitCtrl();
        }
        // Runs outside the IsPostBack check, so the grid is refetched and rebound and its
        // templates reassigned on every request.
        UpdateList();
    }
    void InitCtrl()
    {
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        lbTTL.Text = "Select Problem";
        hlClear.NavigateUrl = "javascript:window.opener.effect_change('','" + JsUrlArg(ViewState["element"].ToString()) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }
    private static string JsUrlArg(string strVal)
    {
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(strVal));
    }
    void UpdateList()
    {
        dg.ClearDataSource();
        DataSet ds = ChangeDA.GetChanges();
        CreateColumns();
        dg.DataSource = ds;
        dg.DataBind();

        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// Each column is added only if the grid lacks it, but a fresh template is assigned every time
    /// so cells can be built on postbacks too, when the columns may already exist.
    /// </summary>
    void CreateColumns()
    {
        TemplateDataField col;
        col = (TemplateDataField)dg.Columns["ChangeId"];
        if (col == null)
        {
            col = new TemplateDataField();
            col.Key = "ChangeId";
            col.Header.Text = "ID";
            dg.Columns.Add(col);
        }
        col = (TemplateDataField)dg.Columns["ChangeId"];
        col.ItemTemplate = new CellTemplate(this, "sys_change_id");

        col = (TemplateDataField)dg.Columns["ChangeType"];
        if (col == null)
        {
            col = new TemplateDataField();
            col.Key = "ChangeType";
            col.Header.Text = "Change Type";
            dg.Columns.Add(col);
        }
        col = (TemplateDataField)dg.Columns["ChangeType"];
        col.ItemTemplate = new CellTemplate(this, "sys_change_type");
    }
    /// <summary>
    /// Renders a grid cell as a link showing the row's strField value, while the link always passes
    /// the row's sys_change_id, whichever column the template is for.
    /// </summary>
    private class CellTemplate : System.Web.UI.ITemplate
    {
        private SelChange pPage;
        private string strField;
        public CellTemplate(SelChange page, string field)
        {
            pPage = page;
            strField = field;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            string strVal;
            // The container's data item is the DataRowView of the bound DataSet row.
            strVal = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_change_id"].ToString();
            HyperLink hl = new HyperLink();
            hl.NavigateUrl = "javascript:window.opener.effect_change('"+
                JsUrlArg(strVal)+"','"+JsUrlArg(pPage.ViewState["element"].ToString())+
                "');self.close();";            

            hl.Text = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();
            container.Controls.Add(hl);
        }
    }
}
