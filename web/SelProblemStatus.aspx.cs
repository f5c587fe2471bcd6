/*
 * A popup that lists problem statuses in a grid. Clicking a status calls effect_problemstatus on
 * the opener window with that status and the element name taken from the query string, then closes
 * the popup. The Clear link makes the same call with an empty status. The grid is rebound on every
 * request, and every value inserted into script goes through ScriptArg.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;

public class SelProblemStatus : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected WebDataGrid dg;
    protected HyperLink hlClear;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;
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
        lbTTL.Text = "Select Problem Status";
        // The element name is kept in ViewState so postbacks and the row template can still read
        // it.
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        hlClear.NavigateUrl = "javascript:window.opener.effect_problemstatus('','" + ScriptArg(ViewState["element"]) +
                              "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    /// <summary>
    /// JavaScriptStringEncode escapes the value for a quoted script string, and EscapeDataString
    /// then percent-encodes it, because a javascript: URL is percent-decoded before it runs. For
    /// example, a'b becomes a\'b and then the backslash becomes %5C.
    /// </summary>
    private static string ScriptArg(object value)
    {
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(Convert.ToString(value)));
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = LibProblemStatusDA.GetStatusList("");

        if (ds == null || ds.Tables.Count <= 0)
            return;

        CreateColumns();
        //Asp.net grid
        dg.DataSource = ds;
        dg.DataBind();
        LayUtil.SetFont(form1, Application);
    }

    //To create all the columns

    private void CreateColumns()
    {
        // The column is created only once, while its CSS class and template are reassigned on
        // every call.
        var tdfField0 = dg.Columns["ProblemStatus"] as TemplateDataField;
        if (tdfField0 == null)
        {
            TemplateDataField tdfField1 = new TemplateDataField();
            tdfField1.Key = "ProblemStatus";
            tdfField1.Header.Text = "ProblemStatus";
            dg.Columns.Add(tdfField1);
        }

        var tdfField = dg.Columns["ProblemStatus"] as TemplateDataField;
        tdfField.CssClass = "Col_Left";
        tdfField.ItemTemplate = new NameTemplate(this);
    }

    /// <summary>
    /// Holds the page so each row can read the element name from the page's ViewState when building
    /// its link.
    /// </summary>
    class NameTemplate : ITemplate
    {
        private SelProblemStatus pPage;
        public NameTemplate(SelProblemStatus page)
        {
            pPage = page;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            string strValue;
            TemplateContainer tc = (TemplateContainer)container;

            HyperLink hlGo = new HyperLink();
            strValue = ((DataRowView)(tc.DataItem))["sys_problem_status"].ToString();
            hlGo.NavigateUrl = "javascript:window.opener.effect_problemstatus('" + ScriptArg(strValue) + "','" + ScriptArg(pPage.ViewState["element"]) + "');self.close();";
            hlGo.Text = strValue;

            container.Controls.Add(hlGo);

        }
    }


}
