/*
 * Shows the absence statuses in a grid in a popup window, each as a link. The link passes the
 * status name, its id and the caller's element value to the opener's effect_absencestatus
 * function, then closes the popup. The element value is read from the query string once and kept
 * in view state. The grid's template column is rebuilt and rebound on every request.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Caching;
using Infragistics.Web.UI.GridControls;

public partial class SelAbsenceStatus : System.Web.UI.Page {
    
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e) {

        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack) {
            InitMyCtrl();
        }
        // UpdateList runs on postbacks too because the template column and its data are set up in
        // code and must be created again on each request.
        UpdateList();

    }

    //initialize the controls
    private void InitMyCtrl() {

        lbTTL.Text = "Select Absence Status";

        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        // The element value is JavaScript-string-encoded and then URI-escaped because it sits
        // inside a javascript: URL; the name and id arguments are passed empty.
        hlClear.NavigateUrl = "javascript:window.opener.effect_absencestatus('','','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(ViewState["element"].ToString())) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";

    }

    private void UpdateList() {

        dg.ClearDataSource();

        ds = UserDA.GetUserUnAvlStatus();

        // With no data set or no table, the grid stays empty and the font is not applied.
        if (ds == null) return;
        if (ds.Tables.Count < 1) {
            return;
        }

        CreateColumns();

        dg.DataSource = ds;
        dg.DataBind();

        LayUtil.SetFont(form1, Application);

    }

    /// <summary>
    /// Builds each row's cell: it reads sys_status_name and sys_status_id from the bound row and
    /// renders a link that shows the name.
    /// </summary>
    private class NameTemplate : System.Web.UI.ITemplate {
        private SelAbsenceStatus pPage;

        public NameTemplate(SelAbsenceStatus page) {
            this.pPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container) {
            string value = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_status_name"].ToString();
            string id = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_status_id"].ToString();
             
            HyperLink link = new HyperLink();
            link.NavigateUrl = "javascript:window.opener.effect_absencestatus('" + HttpUtility.JavaScriptStringEncode(value) + "','" + HttpUtility.JavaScriptStringEncode(id) + "','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(pPage.ViewState["element"].ToString())) + "');self.close();";
            link.Text = value;

            container.Controls.Add(link);
        }

    }

    private void CreateColumns() {

        // The column is added only when missing, so repeated calls do not duplicate it, but its
        // template is assigned again on every call.
        TemplateDataField col_ric = (TemplateDataField)dg.Columns["AbsenceStatus"];
        if (col_ric == null) {

            TemplateDataField tddcconLogonName = new TemplateDataField();
            tddcconLogonName.Key = "AbsenceStatus";
            tddcconLogonName.Header.Text = "AbsenceStatus";
            TemplateDataField[] newField = new TemplateDataField[] { tddcconLogonName };
            dg.Columns.Add(newField[0]);

        }

        col_ric = (TemplateDataField)dg.Columns["AbsenceStatus"];
        col_ric.CssClass = "Col_Left";
        col_ric.ItemTemplate = new NameTemplate(this);

    }

}
