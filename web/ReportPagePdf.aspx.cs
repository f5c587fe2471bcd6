// The PDF of a statistics page (ReportPagePdf.aspx), which the first commit lacks: the statistics pages'
// export opens it with page= (the page's name), name= (the file's name) and the page's own values (from, to,
// reqclass, ...). The page is drawn as the PDF converter fetches it with exp=pdf and the caller's session
// cookie, so the statistics pages check the session's user, and sent as name.pdf. Its session is read-only
// (ReportPagePdf.aspx): the converter's request in the same session would wait for this one's lock otherwise.
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Configuration;
using NReco.PdfGenerator;

public partial class ReportPagePdf : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        string strPage = LayUtil.GetQueryString(Request, "page");
        if (!Regex.IsMatch(strPage, "^[A-Za-z0-9_]+$"))
        {
            Response.End();
            return;
        }

        StringBuilder sbUrl = new StringBuilder(Request.Url.GetLeftPart(UriPartial.Authority) + Request.ApplicationPath.TrimEnd('/') + "/" + strPage + ".aspx?exp=pdf");
        foreach (string strKey in Request.QueryString.AllKeys)
        {
            if (strKey == null || strKey == "page" || strKey == "name" || strKey == "exp") continue;
            sbUrl.Append("&" + HttpUtility.UrlEncode(strKey) + "=" + HttpUtility.UrlEncode(Request.QueryString[strKey]));
        }

        HtmlToPdfConverter htmlToPdf = new HtmlToPdfConverter();
        htmlToPdf.CustomWkHtmlArgs = "-q --enable-javascript --no-stop-slow-scripts --javascript-delay 1000 --page-size A4"
            + " --cookie \"" + ((SessionStateSection)WebConfigurationManager.GetSection("system.web/sessionState")).CookieName + "\" \"" + Session.SessionID + "\"";
        byte[] pdf = htmlToPdf.GeneratePdfFromFile(sbUrl.ToString(), null);

        string strFile = LayUtil.GetQueryString(Request, "name");
        if (strFile == "") strFile = strPage;
        Response.Clear();
        Response.ContentType = "application/pdf";
        Response.AddHeader("Content-Disposition", "attachment; filename=\"" + strFile.Replace("\"", "") + ".pdf\"");
        Response.BinaryWrite(pdf);
        Response.End();
    }
}
