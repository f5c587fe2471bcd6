/*
 * Streams a report as a downloadable PDF. On the first request Page_Load checks the login and the
 * report id, and for users other than Admin also the report's restricted-access list, then calls
 * ExportPdf. ExportPdf loads the report XML and turns its pdf element into wkhtmltopdf
 * command-line switches through SetPDFArguments. The NReco converter then fetches and renders the
 * ReportPdf page with the same query string. SetPDFArguments uses strRpl to expand date and time
 * placeholders in header and footer text and to escape its quotes.
 */
namespace ASP {
    using System;
    using System.Text;
    using System.Web;
    using System.Web.Caching;
    using System.Web.DynamicData;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.Util;
    using System.Web.WebPages;
    using System.Xml;
    
    
    public class ReportExpPdf : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected ASP.global_asax ApplicationInstance {
            get {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        protected void Page_Load(object sender, System.EventArgs e) {
            LayUtil.CheckLoginUser(Session, Response);
            // The checks and the export sit inside the first-request branch, so a postback
            // produces no output from this handler.
            if ((this.IsPostBack != true)) {
                this.ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
                this.ViewState["grid"] = LayUtil.GetQueryString(Request, "grid");
                string strReportId = this.ViewState["sys_report_id"].ToString();
                // A missing or non-numeric report id ends the response with an empty body.
                if ((LayUtil.IsNumeric(strReportId) == false)) {
                    Response.End();
                    return;
                }
                else {
                    // The Admin account skips the access check. For other users only the first row
                    // of the report info is read. When its sys_report_resaccess flag is the string
                    // "true", the user must pass UserAllowed or the response ends empty; with any
                    // other flag value every logged-in user may export.
                    if ((Session["User"].ToString() != "Admin")) {
                        System.Data.DataRow odrReport = ReportingDA.GetReportInfo(strReportId).Tables[0].Rows[0];
                        if("true" == odrReport["sys_report_resaccess"].ToString() && false == ReportingDA.UserAllowed(odrReport["sys_report_id"].ToString(), Session["User"].ToString())) {
                            Response.End();
                            return;
                        }
                    }
                    this.ExportPdf(strReportId);
                }
            }
        }
        
        /// <summary>
        /// Export To Pdf
        /// </summary>
        public void ExportPdf(string strReportId) {
            XmlDocument docReport = ReportingDA.LoadReportXml(strReportId);
            // Only the first pdf element is used. If the report has none, the list indexer yields
            // null and SetPDFArguments falls back to its fixed defaults.
            XmlElement nodePdf = ((XmlElement)(docReport.DocumentElement.GetElementsByTagName("pdf")[0]));
            // The converter fetches the HTML itself over HTTP. The lowercased URL of this page has
            // its page name swapped, so .../ReportExpPdf.aspx?sys_report_id=5 becomes
            // .../reportpdf.aspx?sys_report_id=5 with ReportPdf in place, keeping the query
            // string.
            string strUrl = Request.Url.OriginalString.ToLower().Replace("reportexppdf", "ReportPdf");
            // The download name is the report's name attribute after LayUtil.RplTm processing,
            // followed by .pdf.
            string strPdfFName = (LayUtil.RplTm(this.Application, docReport.DocumentElement.GetAttribute("name")) + ".pdf");
            byte[] buffer = null;
            string args = this.SetPDFArguments(nodePdf);
            NReco.PdfGenerator.HtmlToPdfConverter pdfConv = new NReco.PdfGenerator.HtmlToPdfConverter();
            pdfConv.CustomWkHtmlArgs = args;
            // The second argument is the optional cover page, left empty. The call returns the
            // whole finished document as an in-memory byte array.
            buffer = pdfConv.GeneratePdfFromFile(strUrl, null);
            HttpResponse response = HttpContext.Current.Response;
            // Clear discards page output buffered so far, so only the PDF bytes reach the client.
            // The size parameter in the disposition header repeats the buffer length.
            response.Clear();
            response.AddHeader("Content-Type", "application/pdf");
            response.AddHeader("Content-Disposition", (("attachment; filename=\"" 
                            + (strPdfFName + ("\"; size=" + buffer.Length.ToString())))));
            response.Flush();
            response.BinaryWrite(buffer);
            response.Flush();
            // End stops the page life cycle here, so no page markup is appended after the binary
            // data.
            response.End();
        }
        
        /// <summary>
        /// Builds one wkhtmltopdf argument string, with each switch followed by its value and
        /// separated by spaces. A null node gives a fixed set: A4 portrait, zero margins, and an 8
        /// pt footer with a right-aligned page counter and a line. Otherwise the page, orientation
        /// and margin switches are always emitted, while header or footer switches appear only when
        /// ShowHeader or ShowFooter is exactly "true".
        /// </summary>
        public string SetPDFArguments(System.Xml.XmlElement node) {
            System.Text.StringBuilder ret = new System.Text.StringBuilder();
            ret.Append("-q  ");
            if ((node == null)) {
                ret.Append("--footer-font-size");
                ret.Append(" 8 ");
                ret.Append("--footer-right");
                ret.Append(" [page]/[toPage]  ");
                ret.Append("--footer-line ");
                ret.Append("--outline-depth");
                ret.Append(" 0 ");
                // JavaScript is enabled and given 3500 ms before capture, so content built by
                // script is rendered; the same three switches close the attribute-driven branch.
                ret.Append("--enable-javascript  ");
                ret.Append("--no-stop-slow-scripts  ");
                ret.Append("--javascript-delay");
                ret.Append(" 3500  ");
                ret.Append("--page-size");
                ret.Append(" A4  ");
                ret.Append("--margin-bottom ");
                ret.Append(" 0mm ");
                ret.Append("--margin-left ");
                ret.Append(" 0mm ");
                ret.Append("--margin-right ");
                ret.Append(" 0mm ");
                ret.Append("--margin-top ");
                ret.Append(" 0mm ");
                ret.Append("--orientation ");
                ret.Append(" Portrait ");
                return ret.ToString();
            }
            ret.Append("--outline-depth");
            ret.Append(" 0  ");
            // Page Format
            string pageFormat = node.GetAttribute("PageFormat");
            if (!String.IsNullOrEmpty(pageFormat)) {
                ret.Append("--page-size");
                ret.Append(String.Format(" {0} ", pageFormat));
            }
            else {
                ret.Append("--page-size");
                ret.Append(" A4  ");
            }
            string pageOrientation = node.GetAttribute("PageOrientation");
            if ("" != pageOrientation) {
                ret.Append("--orientation ");
                ret.Append(String.Format(" {0} ", pageOrientation));
            }
            else {
                ret.Append("--orientation ");
                ret.Append(" Portrait ");
            }
            // Margins are taken as millimetres when LayUtil.IsNumeric accepts them:
            // Margin_Left="10" yields --margin-left  10mm, and anything else falls back to 0mm.
            string marginLeft = node.GetAttribute("Margin_Left").Trim();
            if (LayUtil.IsNumeric(marginLeft)) {
                ret.Append("--margin-left ");
                ret.Append(String.Format(" {0}mm ", marginLeft));
            }
            else {
                ret.Append("--margin-left ");
                ret.Append(" 0mm ");
            }
            string marginRight = node.GetAttribute("Margin_Right").Trim();
            if (LayUtil.IsNumeric(marginRight)) {
                ret.Append("--margin-right ");
                ret.Append(String.Format(" {0}mm ", marginRight));
            }
            else {
                ret.Append("--margin-right ");
                ret.Append(" 0mm ");
            }
            string marginTop = node.GetAttribute("Margin_Top").Trim();
            if (LayUtil.IsNumeric(marginTop)) {
                ret.Append("--margin-top ");
                ret.Append(String.Format(" {0}mm ", marginTop));
            }
            else {
                ret.Append("--margin-top ");
                ret.Append(" 0mm ");
            }
            string marginBottom = node.GetAttribute("Margin_Bottom").Trim();
            if (LayUtil.IsNumeric(marginBottom)) {
                ret.Append("--margin-bottom ");
                ret.Append(String.Format(" {0}mm ", marginBottom));
            }
            else {
                ret.Append("--margin-bottom ");
                ret.Append(" 0mm ");
            }
            // Show Header
            if ((node.GetAttribute("ShowHeader") == "true")) {
                // The header font falls back to the application-wide appfont setting, and the size
                // falls back to 18.
                string headerTitleFont = node.GetAttribute("HeaderTitleFont");
                if ("" != headerTitleFont) {
                    ret.Append("--header-font-name ");
                    ret.Append(String.Format(" \"{0}\" ", headerTitleFont));
                }
                else {
                    ret.Append("--header-font-name ");
                    ret.Append(String.Format(" \"{0}\" ", this.Application["appfont"].ToString()));
                }
                string headerTitleFontSize = node.GetAttribute("HeaderTitleFontSize");
                if (LayUtil.IsNumeric(headerTitleFontSize)) {
                    ret.Append("--header-font-size ");
                    ret.Append(String.Format(" {0} ", headerTitleFontSize));
                }
                else {
                    ret.Append("--header-font-size ");
                    ret.Append(String.Format(" {0} ", 18));
                }
                string headerTitleAlign = node.GetAttribute("HeaderTitleAlign");
                // center and justify both map to the centred header slot and right maps to the
                // right slot. Any other value, including none, goes to the left slot.
                switch (headerTitleAlign) {
                    case "center":
                    case "justify":
                        ret.Append("--header-center ");
                        ret.Append(String.Format(" \"{0}\" ", this.strRpl(node.GetAttribute("HeaderText"))));
                        break;
                    case "right":
                        ret.Append("--header-right ");
                        ret.Append(String.Format(" \"{0}\" ", this.strRpl(node.GetAttribute("HeaderText"))));
                        break;
                    default:
                        ret.Append("--header-left ");
                        ret.Append(String.Format(" \"{0}\" ", this.strRpl(node.GetAttribute("HeaderText"))));
                        break;
                }
                if ((node.GetAttribute("DrawHeaderLine") == "true")) {
                    ret.Append("--header-line ");
                }
            }
            // Show Footer
            if ((node.GetAttribute("ShowFooter") == "true")) {
                // Footer text always goes to the left slot, leaving the right slot for the page
                // number.
                ret.Append("--footer-left ");
                ret.Append(String.Format(" \"{0}\" ", this.strRpl(node.GetAttribute("FooterText"))));
                string footerTextFont = node.GetAttribute("FooterTextFont");
                if ("" != footerTextFont) {
                    ret.Append("--footer-font-name ");
                    ret.Append(String.Format(" \"{0}\" ", footerTextFont));
                }
                else {
                    ret.Append("--footer-font-name ");
                    ret.Append(String.Format(" \"{0}\" ", this.Application["appfont"].ToString()));
                }
                string footerTextFontSize = node.GetAttribute("FooterTextFontSize");
                if (LayUtil.IsNumeric(footerTextFontSize)) {
                    ret.Append("--footer-font-size ");
                    ret.Append(String.Format(" {0} ", footerTextFontSize));
                }
                else {
                    ret.Append("--footer-font-size ");
                    ret.Append(String.Format(" {0} ", 8));
                }
                if ((node.GetAttribute("ShowPageNumber") == "true")) {
                    ret.Append("--footer-right ");
                    // wkhtmltopdf replaces [page] and [toPage] with the current and total page
                    // counts, so PageNumberText "Page" prints as "Page 3/10". Quotes in the label
                    // are escaped so they cannot end the quoted switch value early.
                    ret.Append(String.Format(" \"{0} [page]/[toPage]\" ", node.GetAttribute("PageNumberText").Replace("\"", "\\\"")));
                }
                if ((node.GetAttribute("DrawFooterLine") == "true")) {
                    ret.Append("--footer-line  ");
                }
            }
            ret.Append("--enable-javascript  ");
            ret.Append("--no-stop-slow-scripts  ");
            ret.Append("--javascript-delay");
            ret.Append(" 3500  ");
            return ret.ToString();
        }
        
        /// <summary>
        /// Expands {{date}}, {{time}} and {{datetime}} with the server's current local time, in the
        /// current culture's formats. It then escapes double quotes so the text can sit inside a
        /// quoted switch value. Null input gives an empty string.
        /// </summary>
        private string strRpl(string strOrg) {
            if ((strOrg == null)) {
                return string.Empty;
            }
            string strRplOrg = strOrg;
            System.DateTime dtCur = System.DateTime.Now;
            // {{date}} cannot match inside {{datetime}}, because it needs the closing braces right
            // after date, so the three replacements do not interfere.
            strRplOrg = strRplOrg.Replace("{{date}}", dtCur.ToLongDateString());
            strRplOrg = strRplOrg.Replace("{{time}}", dtCur.ToLongTimeString());
            strRplOrg = strRplOrg.Replace("{{datetime}}", dtCur.ToString());
            // Quotes are escaped last, so any quotes in the expanded date strings are escaped too.
            strRplOrg = strRplOrg.Replace("\"", "\\\"");
            return strRplOrg;
        }
    }
}
