/*
 * Sends an admin to the editor page that matches a report element type. On load, the admin login
 * check runs, then a non-empty "toelementtype" query value triggers the redirect. RedirectEditPage
 * reads the query values and maps the type to a target page. It copies view, sys_report_id and
 * toelement into the target's query string.
 */
using System;

public partial class ReportMngLayoutSave : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs before the redirect branch, so it applies whether or not a target
        // type is given.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (LayUtil.GetQueryString(Request, "toelementtype").Length > 0)
            RedirectEditPage();
    }


    public void RedirectEditPage()
    {
        string toelementtype = LayUtil.GetQueryString(Request, "toelementtype");
        string toform = LayUtil.GetQueryString(Request, "toform");
        string reqclass = LayUtil.GetQueryString(Request, "reqclass");
        string brand = LayUtil.GetQueryString(Request, "brand");
        string toelement = LayUtil.GetQueryString(Request, "toelement");
        string global = LayUtil.GetQueryString(Request, "global");
        string sys_report_id = LayUtil.GetQueryString(Request, "sys_report_id");
        string view = LayUtil.GetQueryString(Request, "view");
        string url = "";
        // Example: toelementtype=chart, view=1, sys_report_id=5, toelement=c1 gives
        // ReportLayoutChart.aspx?view=1&sys_report_id=5&element=c1.
        switch (toelementtype)
        {
            case "resultset":
                url = "ReportLayoutRS.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&element=" + toelement;
                break;
            case "chart":
                url = "ReportLayoutChart.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&element=" + toelement;
                break;
            // From here on each target also receives the global value, which the resultset and
            // chart targets do not.
            case "label":
                url = "ReportLayoutLB.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&global=" + global + "&element=" + toelement;
                break;
            case "image":
                url = "ReportLayoutIMG.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&global=" + global + "&element=" + toelement;
                break;
            case "pdf":
                url = "ReportLayoutPdf.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&global=" + global + "&element=" + toelement;
                break;
            case "pdfsettings":
                url = "ReportLayoutPdfSetting.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&global=" + global + "&element=" + toelement;
                break;
            case "page":
                url = "ReportLayoutPage.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&global=" + global + "&element=" + toelement;
                break;
            case "viewpdf":
                url = "ReportExpPdf.aspx?view=" + view + "&sys_report_id=" + sys_report_id + "&global=" + global + "&element=" + toelement;
                break;

        }

        // A type matching no case leaves url as the empty string, which is passed to Redirect as
        // is.
        Response.Redirect(url);

    }
}
