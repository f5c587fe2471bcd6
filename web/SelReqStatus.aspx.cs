/*
 * Shows a pop-up list of request statuses and returns the picked one to the opener window. The
 * target element name is copied from the query string into view state on the first request. The
 * grid is rebuilt from LibReqStatusDA.GetReqStatusList on every request. NameTemplate renders each
 * row's sys_status value as a link that calls window.opener.effect_reqstatus with that status and
 * the element name, then closes the pop-up. The Clear link sends an empty status.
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

public partial class SelReqStatus : System.Web.UI.Page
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

        // If the application entry is missing, the concatenation treats it as an empty string,
        // giving "Select  Status".
        lbTTL.Text = "Select " + Application["apprequestterm"] + " Status";

        ViewState["element"] = LayUtil.GetQueryString(Request, "element");

        hlClear.NavigateUrl = "javascript:window.opener.effect_reqstatus('','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(ViewState["element"].ToString())) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    private void UpdateList()
    {

        dg.ClearDataSource();

        ds = LibReqStatusDA.GetReqStatusList("");

        // On a null result, or one with no tables, the grid stays cleared, no column is added and
        // the font is not applied.
        if (ds == null) return;
        if (ds.Tables.Count == 0) return;

        CreateColumns();

        dg.DataSource = ds;
        dg.DataBind();

        LayUtil.SetFont(form1, Application);

    }

    private void CreateColumns()
    {
        // Only the "ReqStatus" template column is created; its template reads the row's sys_status
        // field, not a field named ReqStatus.
        TemplateDataField tfDes = (TemplateDataField)dg.Columns["ReqStatus"];
        if (tfDes == null)
        {
            TemplateDataField tf = new TemplateDataField();
            tf.Key = "ReqStatus";
            tf.Header.Text = "ReqStatus";
            dg.Columns.Add(tf);
        }

        tfDes = (TemplateDataField)dg.Columns["ReqStatus"];
        tfDes.CssClass = "Col_Left";
        tfDes.ItemTemplate = new NameTemplate(this);
    }


    class NameTemplate : ITemplate
    {
        SelReqStatus pPage;


        public NameTemplate(SelReqStatus page)
        {
            pPage = page;
        }

        #region ITemplate Members

        void ITemplate.InstantiateIn(Control container)
        {
            // The same status string is both the value passed to the opener and the link text. For
            // a status of "Open", the link calls effect_reqstatus('Open','<element>').
            String pID = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_status"].ToString();

            HyperLink hl = new HyperLink();
            hl.NavigateUrl = "javascript:window.opener.effect_reqstatus('" + HttpUtility.JavaScriptStringEncode(pID) + "','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(pPage.ViewState["element"].ToString())) + "');self.close();";
            hl.Text = pID;
            container.Controls.Add(hl);

        }

        #endregion

    }
}
