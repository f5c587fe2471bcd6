/*
 * Shows a popup grid with two fixed choices for a created-by field and sends the picked value back
 * to the page that opened it. Page_Load checks the login, stores the target element name from the
 * query string in ViewState on the first request, and rebuilds the list on every request. Each
 * row's link and the Clear link call the opener's effect_createdby function with a value token and
 * that element name, then close the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Renralio;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;

public partial class SelCreatedBy : System.Web.UI.Page
{
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!this.IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Select";
        // Kept in ViewState so that postbacks, which skip InitMyCtrl, still know which element to
        // fill. NameTemplate reads the name from here when it builds each row link.
        this.ViewState["element"] = LayUtil.GetQueryString(Request, "element");

        // The element name is escaped as a JavaScript string and then URI-escaped because it sits
        // inside a javascript: URL. The empty first argument clears the field.
        hlClear.NavigateUrl = "javascript:window.opener.effect_createdby('','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(this.ViewState["element"].ToString())) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    /// <summary>
    /// The table is rebuilt on every request, so it always holds exactly two rows. The
    /// application's user term maps to the {{user}} token, and its end-user term maps to
    /// {{enduser}}.
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();
        DataTable dtLst = new DataTable();
        DataColumn dtCol;
        dtCol = new DataColumn();
        dtCol.DataType = System.Type.GetType("System.String");
        dtCol.ColumnName = "CreatedByName";
        dtCol.AutoIncrement = false;
        dtCol.Caption = "CreatedByName";
        dtCol.ReadOnly = false;
        dtCol.Unique = false;
        dtLst.Columns.Add(dtCol);

        dtCol = new DataColumn();
        dtCol.DataType = System.Type.GetType("System.String");
        dtCol.ColumnName = "CreatedByNameVal";
        dtCol.AutoIncrement = false;
        dtCol.Caption = "CreatedByNameVal";
        dtCol.ReadOnly = false;
        dtCol.Unique = false;
        dtLst.Columns.Add(dtCol);

        DataRow dtR = dtLst.NewRow();
        dtR["CreatedByName"] = Application["appuserterm"].ToString();
        dtR["CreatedByNameVal"] = "{{user}}";
        dtLst.Rows.Add(dtR);
        dtR = dtLst.NewRow();
        dtR["CreatedByName"] = Application["appenduserterm"].ToString();
        dtR["CreatedByNameVal"] = "{{enduser}}";
        dtLst.Rows.Add(dtR);

        // The column must exist with its template before DataBind so that each row is rendered by
        // NameTemplate.
        CreateColumns();
        dg.DataSource = dtLst;
        dg.DataBind();
        LayUtil.SetFont(form1, Application);
    }
    
    private void CreateColumns()
    {
        // Adds the column only when it is missing, so repeated calls never duplicate it, but the
        // item template is reassigned on every call.
        TemplateDataField nameCol = (TemplateDataField)dg.Columns["CreatedByName"];
        if (nameCol == null)
        {
            nameCol = new TemplateDataField();
            nameCol.Key = "CreatedByName";
            nameCol.Header.Text = "Created By";
            dg.Columns.Add(nameCol);
        }
        nameCol = (TemplateDataField)dg.Columns["CreatedByName"];
        nameCol.CssClass = "Col_Left";
        nameCol.ItemTemplate = new NameTemplate(this);
    }

    private class NameTemplate : ITemplate
    {
        private SelCreatedBy pPage;
        public NameTemplate(SelCreatedBy page)
        {
             pPage = page;
        }

        public void InstantiateIn(Control container)
        {
            // Each row's data item is a DataRowView from the table built in UpdateList. The
            // display name becomes the link text, and the token is passed to the opener.
            string strName = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)(container)). DataItem)["CreatedByName"].ToString();
            string strNameVal = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)(container)).DataItem)["CreatedByNameVal"].ToString();

            HyperLink hlName = new HyperLink();
            hlName.NavigateUrl = "javascript:window.opener.effect_createdby('" + strNameVal + "','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(pPage.ViewState["element"].ToString())) + "');self.close();";
            hlName.Text = strName;
            container.Controls.Add(hlName);
        }
    }

    protected void ddCom_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }
    
    protected new System.Web.Profile.DefaultProfile Profile
    { get { return (System.Web.Profile.DefaultProfile)Context.Profile; } }

    // ADDED AS WORKAROUND FOR INTELLISENSE IN VISUAL STUDIO AND WEB DEVELOPMENT EXPRESS
    protected ASP.global_asax ApplicationInstance
    { get { return (ASP.global_asax)Context.ApplicationInstance; } }
}
