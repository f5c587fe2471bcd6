/*
 * Redirect page for report layout editing. When the toelementtype query value is present, it picks
 * a target layout page by element type and forwards the view, report id and element values, adding
 * global for some types. Without that value the page only checks the admin login.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


public partial class ReportMngLayoutSave : System.Web.UI.Page
{
    #region "Page event handling"

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        String toelementtype = LayUtil.GetQueryString(Request, "toelementtype");
        if (toelementtype.Length > 0)
        {
            RedirectEditPage();
            return;
        }
    }
    #endregion

    #region "Methods"

    /// <summary>
    /// Reads every query value again and builds the target URL from them unencoded. resultset and
    /// chart targets omit global; the other types include it.
    /// </summary>
    public void RedirectEditPage()
    {

        String toelementtype = LayUtil.GetQueryString(Request, "toelementtype");

        String toform = LayUtil.GetQueryString(Request, "toform");

        String reqclass = LayUtil.GetQueryString(Request, "reqclass");

        String brand = LayUtil.GetQueryString(Request, "brand");
        String element = LayUtil.GetQueryString(Request, "toelement");
        String global = LayUtil.GetQueryString(Request, "global");
        String sys_report_id = LayUtil.GetQueryString(Request, "sys_report_id");
        String view = LayUtil.GetQueryString(Request, "view");
        String toURL = "";

        switch (toelementtype)
        {
            case "resultset":
                toURL = "ReportLayoutRS.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&element=" + element;
                break;
            case "chart":
                toURL = "ReportLayoutChart.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&element=" + element;
                break;
            case "label":
                toURL = "ReportLayoutLB.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&global=" + global + "&element=" + element;
                break;
            case "image":
                toURL = "ReportLayoutIMG.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&global=" + global + "&element=" + element;
                break;
            case "pdf":
                toURL = "ReportLayoutPdf.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&global=" + global + "&element=" + element;
                break;
            case "pdfsettings":
                toURL = "ReportLayoutPdfSetting.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&global=" + global + "&element=" + element;
                break;
            case "page":
                toURL = "ReportLayoutPage.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&global=" + global + "&element=" + element;
                break;
            case "viewpdf":
                toURL = "ReportExpPdf.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&global=" + global + "&element=" + element;
                break;
        }

        // Redirects to the URL picked in the switch; a type not listed there leaves toURL as an
        // empty string.
        Response.Redirect(toURL);
    }
    #endregion
}
