/*
 * Shows the companies from UserDA.GetCompanies in a grid inside a popup, where each company link
 * sends its sys_company_id and the caller's element name to window.opener.effect_com and then
 * closes the window. After a login check, the first load keeps the query-string values in
 * ViewState so postbacks still have the element name the links need. The grid is cleared and
 * rebound on every load, and the Company column exists only when the appcompanylevel setting is
 * "true".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;

public partial class SelCom : System.Web.UI.Page
{
    public DataSet ds;
    protected void Page_Load(object sender, EventArgs e)
    {
        SolveDex.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Select " + Application["appcompanyterm"];

        ViewState["element"] = SolveDex.GetQueryString(Request, "element");
        ViewState["siteElement"] = SolveDex.GetQueryString(Request, "siteElement");
        ViewState["siteVal"] = SolveDex.GetQueryString(Request, "siteVal");
        // The Clear link calls effect_com with an empty id, and the element name is encoded
        // because it comes from the query string.
        hlClear.NavigateUrl = "javascript:window.opener.effect_com('','" + JsArg(ViewState["element"].ToString()) + "');self.close();";

        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";

    }


    private static string JsArg(string value)
    {
        // The text goes inside a javascript: URL, which the browser percent-decodes before running
        // it, so each % is escaped; 10%20 becomes 10%2520 and decodes back to 10%20.
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "%25");
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = UserDA.GetCompanies();		
        // A null DataSet or one without tables leaves the grid cleared and empty.
        if ((ds != null) && (ds.Tables.Count > 0))
        {
		
			CreateColumns();
			
            dg.DataSource = ds;
            dg.DataBind();
            SolveDex.SetFont(form1, Application);
        }
    }
	
	private void CreateColumns()
    {
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            TemplateDataField col = (TemplateDataField)dg.Columns["Company"];
            if (col == null)
            {
                col = new TemplateDataField();

                col.Key = "Company";
                col.Header.Text = Application["appcompanyterm"].ToString();
                

                dg.Columns.Add(col);

            }

            // Looked up again so the settings below apply whether the column was just added or
            // already existed.
            col = (TemplateDataField)dg.Columns["Company"];
            col.CssClass = "Col_Left";
            col.ItemTemplate = new NameTemplate(this);

        }
    }


    private class NameTemplate : ITemplate
    {
        private SelCom pPage;
        public NameTemplate(SelCom page)
        {
            pPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Each bound item must be a DataRowView with a sys_company_id column; that one value
            // is both the link text and the id passed to the opener.
            string strName = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_company_id"].ToString();
            HyperLink hl = new HyperLink()     ;

            hl.NavigateUrl = "javascript:window.opener.effect_com('" + JsArg(strName) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
            hl.Text = strName;
            container.Controls.Add(hl);
        }
    }

    protected void ddCom_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }
}
