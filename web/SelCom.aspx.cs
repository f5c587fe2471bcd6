/*
 * Shows a popup list of companies so the user can pick one for the opening window. Page_Load
 * checks the login. On the first request it copies the target element name from the query string
 * into ViewState, and on every request it reloads the companies and rebinds the grid. When the
 * appcompanylevel setting is "true", each row links its company id to the opener's effect_com
 * script and closes the popup.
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

public partial class SelCom : System.Web.UI.Page
{
    public DataSet ds = new DataSet();

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        // ViewState has to be filled before UpdateList, because the row template reads the element
        // name from it while binding.
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Select " + Application["appcompanyterm"];
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        ViewState["siteElement"] = LayUtil.GetQueryString(Request, "siteElement");
        ViewState["siteVal"] = LayUtil.GetQueryString(Request, "siteVal");

        // Sends an empty id with the element name to effect_com, the same call the row links make.
        hlClear.NavigateUrl = "javascript:window.opener.effect_com('','" + JsUrlArg(ViewState["element"].ToString()) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    private void UpdateList()
    {
        // The grid is rebound on every request, postbacks included.
        dg.ClearDataSource();
        ds = UserDA.GetCompanies();

        if (ds != null && ds.Tables.Count > 0)
        {
            CreateColumns();
            dg.DataSource = ds;
            dg.DataBind();

            LayUtil.SetFont(form1, Application);
        }
    }

    private void CreateColumns()
    {
        // Unless the setting is exactly "true", no Company template is attached.
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            TemplateDataField tempfCom = (TemplateDataField)dg.Columns["Company"];
            if (tempfCom == null)
            {
                TemplateDataField tfComp = new TemplateDataField();
                tfComp.Key = "Company";
                tfComp.Header.Text = Application["appcompanyterm"].ToString();
                dg.Columns.Add(tfComp);
            }
            // Looked up again so the same code handles a column just added and one kept from an
            // earlier request, and the template is reattached each time.
            tempfCom = (TemplateDataField)dg.Columns["Company"];
            tempfCom.CssClass = "Col_Left";
            tempfCom.ItemTemplate = new NameTemplate(this);

        }
    }

    protected void ddCom_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        UpdateList();
    }

    private static String JsUrlArg(String sVal)
    {
        // JavaScriptStringEncode escapes the value for the single-quoted script literal.
        // EscapeDataString then percent-encodes it because it sits inside a javascript: URL. A
        // null value becomes an empty string.
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(sVal ?? ""));
    }
    ////////////////////////////////////////////
    // Display Item
    ////////////////////////////////////////////
    private class NameTemplate : ITemplate
    {
        SelCom pPage;

        public NameTemplate(SelCom page)
        {
            pPage = page;
        }
        public void InstantiateIn(Control container)
        {
            String sKey;

            // The grid is bound to a DataSet, so each data item is a DataRowView and its columns
            // are read by name.
            var tempRow = (DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem;
            sKey = tempRow["sys_company_id"].ToString();

            HyperLink lbLink = new HyperLink();
            lbLink.NavigateUrl = "javascript:window.opener.effect_com('" + JsUrlArg(sKey) + "','" + JsUrlArg(pPage.ViewState["element"].ToString()) + "');self.close();";
            lbLink.Text = HttpUtility.HtmlEncode(sKey);
            
            container.Controls.Add(lbLink);
        }
    }
}
