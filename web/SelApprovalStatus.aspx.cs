/*
 * Popup page where the user picks an approval status, which is then passed back to the window that
 * opened it. Each request builds a two-row table, Pending and Approved, binds it to the grid and
 * attaches NameTemplate. The template turns each row into a link that calls
 * window.opener.effect_chgapprovalstatus with the row's value and the element id kept in
 * ViewState, then closes the popup. The Clear link makes the same call with an empty value.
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

using Telerik.Web.UI;

public partial class SelApprovalStatus : System.Web.UI.Page
{   
    public DataSet ds;


    protected void Page_Load(object sender, EventArgs e)
    {
        //---Check LoginUser---
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // The grid is rebound on every request, postbacks included, not only on first load.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Select";
        //---Save Querystring---
        this.ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        // The element id is placed inside a single-quoted script string, so ToScriptLiteral
        // escapes it first.
        hlClear.NavigateUrl = "javascript:window.opener.effect_chgapprovalstatus('','" + ToScriptLiteral(this.ViewState["element"].ToString()) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    private static string ToScriptLiteral(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
    }

    private void UpdateList()
    {
        dg.ClearDataSource();

        DataTable dt = new DataTable();
        DataColumn dc;
        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "ApprovalStatus";
        dc.AutoIncrement = false;
        dc.Caption = "ApprovalStatus";
        dc.ReadOnly = false;
        dc.Unique = false;
        dt.Columns.Add(dc);
        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.String");
        dc.ColumnName = "ApprovalStatusVal";
        dc.AutoIncrement = false;
        dc.Caption = "ApprovalStatusVal";
        dc.ReadOnly = false;
        dc.Unique = false;
        dt.Columns.Add(dc);
        DataRow dr;
        dr = dt.NewRow();
        // Text and value are the same here; the value column is sent to the opener and the text
        // column becomes the link label.
        dr["ApprovalStatus"] = "Pending";
        dr["ApprovalStatusVal"] = "Pending";
        dt.Rows.Add(dr);
        dr = dt.NewRow();
        dr["ApprovalStatus"] = "Approved";
        dr["ApprovalStatusVal"] = "Approved";
        dt.Rows.Add(dr);

        this.CreateColumns();
        dg.DataSource = dt;
        dg.DataBind();

        LayUtil.SetFont(this.form1, Application);
    }

    private void CreateColumns()
    {
        // On the first call the column does not exist yet and is added; later calls reuse it, so
        // it is never duplicated. It is fetched again after adding so that one path sets the class
        // and template.
        TemplateDataField dataField = (TemplateDataField)dg.Columns["ApprovalStatus"];

        if (dataField == null)
        {
            TemplateDataField dataField2 = new TemplateDataField();
            dataField2.Key = "ApprovalStatus";
            dataField2.Header.Text = "Approval Status"; // the header text of the column dataField
            dg.Columns.Add(dataField2);
        }
        dataField = (TemplateDataField)dg.Columns["ApprovalStatus"];
        //switche to template
        dataField.CssClass = "Col_Left";
        // The template needs the page reference to read the element id from ViewState.
        dataField.ItemTemplate = new NameTemplate(this);
    }

    protected void ddCom_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        this.UpdateList();
    }

    //!!! Following 2 are Site/Master files specific
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }



    // This defines the template 
    private class NameTemplate : ITemplate
    {
        // Your Template needs to reference the parent page
        private SelApprovalStatus pPage;

        // Initialize the ItemTemplate with the referenceing Page
        public NameTemplate(SelApprovalStatus page)
        {
            pPage = page;
        }

        // This defines the actual controls container
        // The Page that uses the ItemTemplate will instantiate it in the containers Grid
        public void InstantiateIn(Control container)
        {
            // DataItem is the DataRowView for the bound row of UpdateList's table, so these column
            // names must match the ones created there.
            string appStatus = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["ApprovalStatus"].ToString();
            string appStatusVal = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["ApprovalStatusVal"].ToString();

            // Create a HyperLink
            HyperLink hl;

            hl = new HyperLink();
            hl.NavigateUrl = "javascript:window.opener.effect_chgapprovalstatus('" + ToScriptLiteral(appStatusVal) + "','" + ToScriptLiteral(pPage.ViewState["element"].ToString()) + "');self.close();";
            hl.Text = appStatus;
            // Add the HyperLink to the container controls
            container.Controls.Add(hl);

        }
    }
}
