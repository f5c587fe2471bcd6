// A label of a report's layout (ReportLayoutLB.aspx), which the first commit lacks: the layout pages open it
// through ReportMngLayoutSave with view= (screen: the report's layout, pdf: its PDF layout), sys_report_id=
// and element= (the label; none: a new one), as ReportLayoutIMG does for an image. The label's text, place,
// font and colour are saved in the layout's header; delete removes it; both return to the layout page.
using System;
using System.Data;
using System.Xml;

public partial class ReportLayoutLB : System.Web.UI.Page
{
    /// <summary>
    /// The layout as a whole; MyInit reloads it on every request, postbacks included, so save and
    /// delete always edit a freshly loaded copy rather than one kept between requests.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// The first header element of the layout, under which labels are kept as direct child
    /// elements; null when the layout has none.
    /// </summary>
    public XmlNode dgHeader;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // The query values are read only on the first request and kept in ViewState, so every
            // later postback uses these values and not the query string.
            ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            ViewState["view"] = LayUtil.GetQueryString(Request, "view");
            ViewState["element"] = LayUtil.GetQueryString(Request, "element");
            // A missing, non-numeric or unknown report id ends the response with an empty page.
            if (!LayUtil.IsNumeric(ViewState["sys_report_id"].ToString()) || !ReportingDA.ExistReport(ViewState["sys_report_id"].ToString()))
            {
                Response.End();
                return;
            }
        }
        // MyInit must run before InitCtrl and the button handlers, which all read xmlForm and
        // dgHeader.
        MyInit();
        if (xmlForm == null || dgHeader == null)
        {
            Response.Write("The report has no layout.");
            Response.End();
            return;
        }
        if (!IsPostBack)
            InitCtrl();
        LayUtil.SetFont(form1, Application);
    }

    private void MyInit()
    {
        string strId = ViewState["sys_report_id"].ToString();
        // Only "pdf" picks the PDF layout; any other view, empty included, picks the screen
        // layout, and SaveXML and NavigateBack use the same test, so a label is written back to
        // the layout it was read from.
        xmlForm = ViewState["view"].ToString() == "pdf" ? ReportingDA.LoadReportPdfXml(strId) : ReportingDA.LoadReportXml(strId);
        // The XmlNodeList indexer gives null when no header exists, which Page_Load turns into the
        // no-layout message.
        if (xmlForm != null)
            dgHeader = xmlForm.DocumentElement.GetElementsByTagName("header")[0];
    }

    private XmlElement FindLabel()
    {
        // Only direct children of the header are searched, and the first element whose name equals
        // element is returned.
        foreach (XmlNode xn in dgHeader.ChildNodes)
        {
            if (xn is XmlElement && xn.Name == ViewState["element"].ToString())
                return (XmlElement)xn;
        }
        return null;
    }

    private void InitCtrl()
    {
        // An empty element skips the search, and a name that is no longer in the header also falls
        // into the new-label branch.
        XmlElement xe = ViewState["element"].ToString() != "" ? FindLabel() : null;
        if (xe != null)
        {
            textText.Text = xe.InnerText;
            textLeft.Text = xe.GetAttribute("left");
            textTop.Text = xe.GetAttribute("top");
            textFont.Text = xe.GetAttribute("font-family");
            textSize.Text = xe.GetAttribute("font-size");
            textColor.Text = xe.GetAttribute("color");
            chkBold.Checked = xe.GetAttribute("font-bold") == "true";
        }
        else
        {
            // Clearing a stale name lets later postbacks treat the page as a new label.
            ViewState["element"] = "";
            textFont.Text = Application["appfont"] + "";
            textSize.Text = "12";
            textColor.Text = "#000000";
        }
        // Delete is offered only for a label that exists.
        btnDel.Visible = xe != null;
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (textText.Text.Trim() == "")
        {
            lbMsg.Text = "Please enter the label's text.";
            return;
        }
        XmlElement xe = ViewState["element"].ToString() != "" ? FindLabel() : null;
        if (xe == null)
        {
            // A new label is "label" plus one more than the highest number in use.
            int nMax = 0;
            foreach (XmlNode xn in dgHeader.ChildNodes)
            {
                // Only names of the form label plus a number count. For example, with label1,
                // label3 and labelx present, labelx is skipped, nMax becomes 3 and the new element
                // is label4; gaps are never reused.
                if (xn.Name.Length > 5 && xn.Name.Substring(0, 5) == "label" && LayUtil.IsNumeric(xn.Name.Substring(5)))
                    nMax = Math.Max(nMax, int.Parse(xn.Name.Substring(5)));
            }
            xe = xmlForm.CreateElement("label" + (nMax + 1));
            dgHeader.AppendChild(xe);
        }
        xe.InnerText = textText.Text;
        // A non-numeric left, top or size falls back to 1, 1 or 12; font and colour are stored as
        // entered.
        LayUtil.SetAttribute(xe, "left", LayUtil.IsNumeric(textLeft.Text) ? textLeft.Text : "1");
        LayUtil.SetAttribute(xe, "top", LayUtil.IsNumeric(textTop.Text) ? textTop.Text : "1");
        LayUtil.SetAttribute(xe, "font-family", textFont.Text);
        LayUtil.SetAttribute(xe, "font-size", LayUtil.IsNumeric(textSize.Text) ? textSize.Text : "12");
        LayUtil.SetAttribute(xe, "color", textColor.Text);
        LayUtil.SetAttribute(xe, "font-bold", chkBold.Checked ? "true" : "false");
        // The save must come first, because the redirect ends the response.
        SaveXML();
        NavigateBack();
    }

    protected void btnDel_Click(object sender, EventArgs e)
    {
        XmlElement xe = FindLabel();
        if (xe != null)
        {
            // A label that is already gone is not saved again; the page just returns.
            dgHeader.RemoveChild(xe);
            SaveXML();
        }
        NavigateBack();
    }

    private void SaveXML()
    {
        if (ViewState["view"].ToString() == "pdf")
            ReportingDA.SaveReportPdf(ViewState["sys_report_id"].ToString(), xmlForm);
        else
            ReportingDA.SaveReport(ViewState["sys_report_id"].ToString(), xmlForm);
    }

    private void NavigateBack()
    {
        Response.Redirect((ViewState["view"].ToString() == "pdf" ? "ReportMngPdfLayout.aspx" : "ReportMngLayout.aspx") + "?sys_report_id=" + ViewState["sys_report_id"]);
    }
}
