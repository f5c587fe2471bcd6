/*
 * Shows a pop-up list of two "created by" choices and passes the picked one back to the window
 * that opened it. On the first request Page_Load copies the target element name from the query
 * string into view state. It then rebuilds the grid on every request, and each bound row reads
 * that name. NameTemplate renders each row as a javascript: link that calls
 * window.opener.effect_createdby with a token and the element name, then closes the pop-up. The
 * Clear link sends an empty token.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Infragistics.Web.UI.GridControls;

public partial class SelCreatedBy : System.Web.UI.Page
{

    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // This runs on postbacks too, so the grid's columns, template and rows are rebuilt on
        // every request.
        UpdateList();
    }

    private void InitMyCtrl()
    {

        lbTTL.Text = "Select";

        ViewState["element"] = LayUtil.GetQueryString(Request, "element");

        // The element name is encoded as a JavaScript string for the quoted argument, then
        // percent-encoded because it sits inside a javascript: URL.
        hlClear.NavigateUrl = "javascript:window.opener.effect_createdby('','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(ViewState["element"].ToString())) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    private void UpdateList()
    {


        dg.ClearDataSource();

        // The choices are built in memory rather than read from a database. One column holds the
        // label that is shown and the other holds the token sent to the opener.
        DataTable dt = new DataTable();
        DataColumn dc = new DataColumn();
        dc.DataType = typeof(String);
        dc.ColumnName = "CreatedByName";
        dc.AutoIncrement = false;
        dc.Caption = "CreatedByName";
        dc.ReadOnly = false;
        dc.Unique = false;
        dt.Columns.Add(dc);

        dc = new DataColumn();
        dc.DataType = typeof(String);
        dc.ColumnName = "CreatedByNameVal";
        dc.AutoIncrement = false;
        dc.Caption = "CreatedByNameVal";
        dc.ReadOnly = false;
        dc.Unique = false;
        dt.Columns.Add(dc);

        DataRow dr = dt.NewRow();
        // The labels come from application state; if the entry is missing, ToString throws
        // NullReferenceException.
        dr["CreatedByName"] = Application["appuserterm"].ToString();
        dr["CreatedByNameVal"] = "{{user}}";
        dt.Rows.Add(dr);

        dr = dt.NewRow();
        dr["CreatedByName"] = Application["appenduserterm"].ToString();
        dr["CreatedByNameVal"] = "{{enduser}}";
        dt.Rows.Add(dr);

        // The template column must exist before DataBind so that each row is rendered through
        // NameTemplate.
        CreateColumns();

        dg.DataSource = dt;
        dg.DataBind();

        LayUtil.SetFont(form1, Application);
    }

    private void CreateColumns()
    {
        // The column is added only when it is absent, so rebuilding on each request does not
        // duplicate it; the template is reassigned either way.
        TemplateDataField tfDes = (TemplateDataField)dg.Columns["CreatedByName"];
        if (tfDes == null)
        {
            TemplateDataField tf = new TemplateDataField();
            tf.Key = "CreatedByName";
            tf.Header.Text = "Created By";
            dg.Columns.Add(tf);
        }

        tfDes = (TemplateDataField)dg.Columns["CreatedByName"];
        tfDes.CssClass = "Col_Left";
        tfDes.ItemTemplate = new NameTemplate(this);
    }

    protected void ddCom_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }

    class NameTemplate : ITemplate
    {
        SelCreatedBy pPage;


        public NameTemplate(SelCreatedBy page)
        {
            pPage = page;
        }

        #region ITemplate Members

        void ITemplate.InstantiateIn(Control container)
        {
            // The data item is a DataRowView because the grid is bound to a DataTable. For the
            // first row pNameVal is "{{user}}", and the link becomes
            // javascript:window.opener.effect_createdby('{{user}}','<element>');self.close();
            String pName = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["CreatedByName"].ToString();
            String pNameVal = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["CreatedByNameVal"].ToString();

            HyperLink hl = new HyperLink();
            hl.NavigateUrl = "javascript:window.opener.effect_createdby('" + HttpUtility.JavaScriptStringEncode(pNameVal) + "','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(pPage.ViewState["element"].ToString())) + "');self.close();";
            hl.Text = pName;
            container.Controls.Add(hl);

        }

        #endregion

    }
}
