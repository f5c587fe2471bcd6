/*
 * Fills a popup grid with open problems whose cells link back to the opening window. Clicking a
 * cell calls window.opener.effect_problem with the problem id and the element name from the query
 * string, then closes the popup. The element name is stored in ViewState on first load and read by
 * every link, while the grid is rebound on every load, postbacks included.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;

public partial class SelProblem : System.Web.UI.Page
{
    private DataSet dsAtGrp;

    public System.Collections.Hashtable htUserSite;
    public System.Collections.Hashtable htUserGrp;


    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
            InitCtrl();

        UpdateList();
    }

    private void InitCtrl()
    {
        ViewState["element"] = HttpUtility.JavaScriptStringEncode(LayUtil.GetQueryString(Request, "element")).Replace("%", "\\u0025");
        lbTTL.Text = "Select Problem";
        // The Clear link passes an empty id so the opener can reset its field.
        hlClear.NavigateUrl = "javascript:window.opener.effect_problem('','"
            + ViewState["element"].ToString()
            + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }
    private void UpdateList()
    {
        dg.ClearDataSource();

        DataSet ds = ProblemDA.GetOpenProblem();
        CreateColumns();

        dg.DataSource     = ds;
        dg.DataBind();
        LayUtil.SetFont(form1, Application);
    }
    private void CreateColumns()
    {
        // Each column is added only when the grid lacks it, but its ItemTemplate is assigned on
        // every call, so every binding has a template to build its cells.
        TemplateDataField col = (TemplateDataField)dg.Columns["ProblemId"];
        if (col == null)
        {
            col = new TemplateDataField();
            col.Key = "ProblemId";
            col.Header.Text = "ID";
            dg.Columns.Add(col);
        }
        col = (TemplateDataField)dg.Columns["ProblemId"];
        col.ItemTemplate = new CellTemplate(this, "sys_problem_id");
        col = (TemplateDataField)dg.Columns["ReqType"];
        if (col == null)
        {
            col = new TemplateDataField();
            col.Key = "ReqType";
            col.Header.Text = Application["apprequesttypeterm"].ToString();
            dg.Columns.Add(col);
        }
        col = (TemplateDataField)dg.Columns["ReqType"];
        col.ItemTemplate = new CellTemplate(this, "sys_requesttype_id");
    }

    /// <summary>
    /// Builds one grid cell as a hyperlink; every column links to the same row's sys_problem_id,
    /// while strField only chooses the text shown.
    /// </summary>
    private class CellTemplate : ITemplate
    {
        SelProblem pPage;
        string strField;
        public CellTemplate(SelProblem page, string field)
        {
            this.pPage = page;
            strField = field;
        }

        public void InstantiateIn(Control container)
        {
            string pid = (((System.Data.DataRowView)
                            ((Infragistics.Web.UI.TemplateContainer)container).DataItem)
                            ["sys_problem_id"]).ToString();
            HyperLink hl = new HyperLink();
            hl.NavigateUrl = "javascript:window.opener.effect_problem('"
                          + pid + "','"
                          + pPage.ViewState["element"].ToString()
                          + "');self.close();";
            hl.Text = (((System.Data.DataRowView)
                            ((Infragistics.Web.UI.TemplateContainer)container).DataItem)
                            [strField]).ToString();
            container.Controls.Add(hl);
        }
    }
}
