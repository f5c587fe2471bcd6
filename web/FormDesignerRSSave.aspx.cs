/*
 * Sends an admin from the form designer to the editor for a chosen element, or back to the
 * designer. After the admin login check, the page only acts when the `toelementtype` query value
 * is present. It then builds a target URL from other query values and redirects there. The element
 * type selects one of six edit pages, each given the same resultset, global and element values.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Odbc;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebToolbar;
using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.WebSpellChecker;
using Infragistics.WebUI.WebDataInput;


public partial class Admin_FormDesignerRSSave : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        // With no `toelementtype`, the page only renders its own markup and never redirects.
        if (LayUtil.GetQueryString(Request, "toelementtype").Length > 0)
        {
            RedirectEditPage();
        }
    }
    public void RedirectEditPage()
    {
        string toelementtype = LayUtil.GetQueryString(Request, "toelementtype");
        string toform = LayUtil.GetQueryString(Request, "toform");
        string reqclass = LayUtil.GetQueryString(Request, "reqclass");
        string brand = LayUtil.GetQueryString(Request, "brand");
        string toelement = LayUtil.GetQueryString(Request, "toelement");
        string global = LayUtil.GetQueryString(Request, "global");
        string resultset = LayUtil.GetQueryString(Request, "resultset");

        // This is the fallback target and is kept for any `toelementtype` not matched below. For
        // example, "chart" would return to FormDesigner.aspx with the current form, reqclass and
        // brand.
        string sreturn = "FormDesigner.aspx?form=" + LayUtil.GetQueryString(Request, "form") +
            "&reqclass=" + LayUtil.GetQueryString(Request, "reqclass") +
            "&brand=" + LayUtil.GetQueryString(Request, "brand"); 

        // The matching is exact and case-sensitive, so "Label" does not match "label" and falls
        // back to the designer URL.
        switch (toelementtype)
        {
            case "resultset":
                sreturn = "FormEditRS.aspx?resultset=" + resultset +
                    "&global=" + global +
                    "&element=" + toelement;
                break;
            case "label":
                sreturn = "FormEditLabel.aspx?resultset=" + resultset +
                    "&global=" + global +
                    "&element=" + toelement;
                break;
            case "image":
                sreturn = "FormEditImage.aspx?resultset=" + resultset +
                    "&global=" + global +
                    "&element=" + toelement;
                break;
            case "page":
                sreturn = "FormEditPage.aspx?resultset=" + resultset +
                    "&global=" + global +
                    "&element=" + toelement;
                break;
            case "filter":
                sreturn = "FormEditFilter.aspx?resultset=" + resultset +
                    "&global=" + global +
                    "&element=" + toelement;
                break;
            case "preview":
                sreturn = "FormEditRSPrv.aspx?resultset=" + resultset +
                    "&global=" + global +
                    "&element=" + toelement;
                break;
        }
        // Both the matched and fallback cases reach this single redirect.
        Response.Redirect(sreturn);
    }
}
