/*
 * Lists open problems in a grid so one can be picked for a field on the window that opened this
 * page. Page_Load checks the login, saves the target element name from the query string on the
 * first request only, and then rebinds the grid on every request. Each cell is a link that passes
 * the row's problem id and the element name to effect_problem on the opener window and then closes
 * this window.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;

public partial class SelProblem : System.Web.UI.Page
{
    private DataSet dsAtGrp;    // DataSet - All Group
    public Hashtable htUserSite;
    public Hashtable htUserGrp;

    protected void Page_Load(object sender, EventArgs e)
    {
        // write code every time postback and firsttime
        LayUtil.CheckLoginUser(Session,Response);

        // InitCtrl runs only on the first request because ViewState carries the element name
        // across postbacks.
        if (!IsPostBack)
        {
            // write code firsttime only
            InitCtrl();

        }

        // write code every time postback and firsttime
        UpdateList();
    }

    /// <summary>
    /// Initial Value to Control
    /// </summary>
    private void InitCtrl()
    {
        // Stored in ViewState so that postbacks, which skip InitCtrl, and every cell link can
        // still read it.
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");

        lbTTL.Text = "Select Problem";
        // The Clear link passes an empty id, so the opener gets only the element name.
        hlClear.NavigateUrl = "javascript:window.opener.effect_problem('','" + JsArg(ViewState["element"].ToString()) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";

    }

    /// <summary>
    /// Encode a value for use inside a single-quoted script string within a javascript: URL
    /// </summary>
    private static string JsArg(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
    }

    /// <summary>
    /// Load Data
    /// </summary>
    private void UpdateList()
    {
        // Refresh View List
        dg.ClearDataSource();

        // DataSet
        DataSet ds = ProblemDA.GetOpenProblem();

        // Create Template Field
        CreateColumns();

        // Bind Data to Grid
        dg.DataSource = ds;
        dg.DataBind();
        LayUtil.SetFont(form1,Application);
    }

    /// <summary>
    /// Create Field to datagrid
    /// </summary>
    private void CreateColumns()
    {

        TemplateDataField tplFld;

        // A column is added only when the grid lacks that key, so repeated calls don't duplicate
        // it. The ItemTemplate is set again on every call.
        tplFld = (TemplateDataField)dg.Columns["ProblemId"];
        if (tplFld == null)
        {
            tplFld = new TemplateDataField();
            tplFld.Key = "ProblemId";
            tplFld.Header.Text = "ID";
            dg.Columns.Add(tplFld);
        }
        tplFld = (TemplateDataField)dg.Columns["ProblemId"];
        tplFld.ItemTemplate = new CellTemplate(this, "sys_problem_id");

        tplFld = (TemplateDataField)dg.Columns["ReqType"];
        if (tplFld == null)
        {
            tplFld = new TemplateDataField();
            tplFld.Key = "ReqType";
            // The header text comes from the application-wide request type term.
            tplFld.Header.Text = Application["apprequesttypeterm"].ToString();
            dg.Columns.Add(tplFld);
        }
        tplFld = (TemplateDataField)dg.Columns["ReqType"];
        tplFld.ItemTemplate = new CellTemplate(this, "sys_requesttype_id");

    }

    //============================ CLASS ================================

    /// <summary>
    /// Template Field
    /// </summary>
    private class CellTemplate : ITemplate
    {
        private SelProblem pPage;
        private string strField;

        public CellTemplate(SelProblem page, string field)
        {
            pPage = page;
            strField = field;
        }

        public void InstantiateIn(Control container)
        {

            // Both columns link with the row's sys_problem_id, so clicking either cell selects the
            // same problem.
            string keyField = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();

            HyperLink obj = new HyperLink();
            obj.NavigateUrl = "javascript:window.opener.effect_problem('" + JsArg(keyField) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
            // Only the visible text depends on the column's field.
            obj.Text = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();
            container.Controls.Add(obj);
        }

    }


}
