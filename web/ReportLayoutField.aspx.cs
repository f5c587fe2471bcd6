/*
 * Edits how one field element of a report layout XML is displayed, in either the screen or the PDF
 * layout, as chosen by the "view" query value. The first GET checks that the report id is numeric
 * and that the user may access the report, then stores the id and view in ViewState. MyInit
 * reloads the layout XML on every request. InitCtrl fills the controls from the named element in
 * any child section whose name starts with "detail". Saving writes the controls back through
 * UpdateField, persists the document with SaveXML, then redirects to ReportMngLayout.aspx or
 * ReportMngPdfLayout.aspx.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;

public partial class ReportLayoutField : System.Web.UI.Page
{
    /// <summary>
    /// Loaded layout document; as an instance field it is null at the start of every request, so
    /// MyInit must fill it before InitCtrl or UpdateField walk it.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            // The report id and view are read from the query string only on the first GET and kept
            // in ViewState, so postbacks use these values rather than the URL.
            ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            ViewState["view"] = LayUtil.GetQueryString(Request, "view");

            string reportid = ViewState["sys_report_id"].ToString();

            // A non-numeric id ends the response before any report data is loaded.
            if (!(LayUtil.IsNumeric(reportid)))
            {
                Response.End();
                return;
            }

            // Only users other than "Admin" get the extra check, and UserAllowed is consulted only
            // when the report's sys_report_resaccess column is exactly "true"; any other value
            // lets them through. The report row is the first row of the first table returned by
            // GetReportInfo.
            if (Session["User"].ToString() != "Admin")
            {
                DataRow drRpt = ReportingDA.GetReportInfo(reportid).Tables[0].Rows[0];
                if (drRpt["sys_report_resaccess"].ToString() == "true")
                {
                    if (!ReportingDA.UserAllowed(drRpt["sys_report_id"].ToString(), Session["User"].ToString()))
                    {
                        Response.End();
                        return;
                    }
                }
            }

        }
           
        // Runs on postbacks too, because UpdateField needs the XML loaded again for the current
        // request.
        MyInit();

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void MyInit()
    {
        string reportid = ViewState["sys_report_id"].ToString();

        // Only "screen" and "pdf" load a document; any other view leaves xmlForm unset.
        if (ViewState["view"].ToString() == "screen")
        {
            xmlForm = ReportingDA.LoadReportXml(reportid);
        }
        else if (ViewState["view"].ToString() == "pdf")
        {
            xmlForm = ReportingDA.LoadReportPdfXml(reportid);
        }
        LayUtil.SetFont(this.form1, Application);
    }

    private void InitCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        string font, fontsize, color, width, align, headingalign, showfilter, heading;
        // Defaults used when no element is named or none matches; the font and size defaults come
        // from the Application values appfont and appdeffontpx.
        heading = "Enter Heading";
        font = Application["appfont"].ToString();
        fontsize = Application["appdeffontpx"].ToString();
        color = "#000000";
        width="60";
        align = "center";
        headingalign = "center";
        showfilter = "yes";
        if (textEleH.Text != "")
        {
            foreach (XmlNode xn in xmlForm.DocumentElement.ChildNodes)
            {
                // The length test keeps Substring(0, 6) from throwing on shorter names; the
                // lower-cased prefix check matches names such as "Detail1" or "DETAILS".
                if (xn.Name.Length >= 6)
                {
                    if (xn.Name.Substring(0, 6).ToLower() == "detail")
                    {
                        foreach (XmlNode xn1 in xn.ChildNodes)
                        {
                            // There is no break, so if the element appears in several detail
                            // sections, the attributes of the last match are the ones shown.
                            if (xn1.Name == textEleH.Text)
                            {
                                heading=LayUtil.GetAttribute(xn1, "heading");
                                font = LayUtil.GetAttribute(xn1, "font-family");
                                fontsize = LayUtil.GetAttribute(xn1, "font-size");
                                color = LayUtil.GetAttribute(xn1, "color");
                                width = LayUtil.GetAttribute(xn1, "width");
                                align = LayUtil.GetAttribute(xn1, "align");
                                headingalign = LayUtil.GetAttribute(xn1, "headingalign");
                                showfilter = LayUtil.GetAttribute(xn1, "showfilter");

                                // lbFieldName shows the element's inner text, not its tag name.
                                lbFieldName.Text = xn1.InnerText; 
                            }
                        }
                    }
                }
            }
        }

        textHeading.Text = heading;

        ddFont.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem ite;
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(ite);
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
        ddFont.Items.Add(ite);
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(ite);
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(ite);

        // The selection is made only after the four fonts are added, since selecting by value
        // needs a matching item.
        ddFont.SelectedValue = font;

        //fontsize
        for (int i = 8; i < 21; i++)
        {
            // Adds sizes 8 through 20, because the loop stops before 21; each item's text and
            // value are the same number string.
            ite = new Infragistics.Web.UI.ListControls.DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(ite);
        }
        ddFontSize.SelectedValue = fontsize;

        // Background, text colour and text are all set to the same colour, so the box shows as a
        // solid swatch of that colour.
        textFieldColor.Style.Add("background-color", color);
        textFieldColor.Style.Add("color", color);
        textFieldColor.Text = color;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(color);
        // A non-numeric width is not copied into textWidth.
        if (LayUtil.IsNumeric(width))
        {
            textWidth.Text = width;
        }
        // Only the exact value "no" unchecks the box; "yes", an empty value or anything else
        // leaves filtering on.
        if (showfilter == "no")
        {
            chkFilter.Checked = false;
        }
        else
        {
            chkFilter.Checked = true;
        }

        // The back button posts to the screen or PDF layout page for the same report id.
        imgBack.PostBackUrl = (ViewState["view"].ToString() == "screen" ? "ReportMnglayout.aspx" : "ReportMngPdfLayout.aspx") + "?sys_report_id=" + ViewState["sys_report_id"];

        ddAlign.Items.Clear();
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Center", "center");
        ddAlign.Items.Add(ite);
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Left", "left");
        ddAlign.Items.Add(ite);
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Right", "right");
        ddAlign.Items.Add(ite);
        // An empty align falls back to left even though Center is the first item: align "" selects
        // "left", while align "right" selects "right".
        if (align == "")
        {
            ddAlign.SelectedValue = "left";
        }
        else
        {
            ddAlign.SelectedValue = align;
        }

        ddHeaderAlign.Items.Clear();
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Center", "center");
        ddHeaderAlign.Items.Add(ite);
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Left", "left");
        ddHeaderAlign.Items.Add(ite);
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Right", "right");
        ddHeaderAlign.Items.Add(ite);
        // Same rule as for align: an empty headingalign selects "left".
        if (headingalign == "")
        {
            ddHeaderAlign.SelectedValue = "left";
        }
        else
        {
            ddHeaderAlign.SelectedValue = headingalign;
        }

        LayUtil.SetFont(this.form1, Application);
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // UpdateField is skipped when no element was given, but the XML is still saved and the
        // user is still redirected.
        if (textEleH.Text != "")
        {
            UpdateField();
        }
        SaveXML();
        NavigateBack();
    }

    /// <summary>
    /// As in InitCtrl, every detail section is searched, so a matching element in a later
    /// detail section is updated too.
    /// </summary>
    private void UpdateField()
    {
        if (textEleH.Text == "")
            return;
        foreach (XmlNode xn in xmlForm.DocumentElement.ChildNodes)
        {
            if (xn.Name.Length >= 6)
            {
                if (xn.Name.Substring(0, 6).ToLower() == "detail")
                {
                    foreach (XmlElement xn1 in xn.ChildNodes)
                    {
                        if (xn1.Name == textEleH.Text)
                        {
                            LayUtil.SetAttribute(xn1, "heading", textHeading.Text);
                            LayUtil.SetAttribute(xn1, "font-family", ddFont.SelectedValue);
                            LayUtil.SetAttribute(xn1, "font-size", ddFontSize.SelectedValue);
                            LayUtil.SetAttribute(xn1, "color", textFieldColor.Text);
                            // Only a numeric width is written, so a blank or non-numeric entry
                            // keeps the element's previous width.
                            if (LayUtil.IsNumeric(textWidth.Text))
                            {
                                LayUtil.SetAttribute(xn1, "width", textWidth.Text);
                            }
                            LayUtil.SetAttribute(xn1, "align", ddAlign.SelectedValue);
                            LayUtil.SetAttribute(xn1, "headingalign", ddHeaderAlign.SelectedValue);
                            // The checkbox is mapped back to the same "yes"/"no" strings that
                            // InitCtrl reads.
                            if (chkFilter.Checked)
                            {
                                LayUtil.SetAttribute(xn1, "showfilter", "yes");
                            }
                            else
                            {
                                LayUtil.SetAttribute(xn1, "showfilter", "no");
                            }

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Saves to the screen or PDF store that matches the view; any other view returns false without
    /// saving.
    /// </summary>
    public bool SaveXML()
    {
        bool blnRet;
        string reportid = ViewState["sys_report_id"].ToString();
        if (ViewState["view"].ToString() == "screen")
        {
            blnRet = ReportingDA.SaveReport(reportid, xmlForm);
        }
        else if (ViewState["view"].ToString() == "pdf")
        {
            blnRet = ReportingDA.SaveReportPdf(reportid, xmlForm);
        }
        else
            blnRet = false;
        return blnRet;
    }

    private void NavigateBack()
    {
        // Any view other than "screen" goes to the PDF layout page.
        if (ViewState["view"].ToString() == "screen")
        {
            Response.Redirect("ReportMngLayout.aspx?sys_report_id=" + ViewState["sys_report_id"]);
        }
        else
        {
            Response.Redirect("ReportMngPdfLayout.aspx?sys_report_id=" + ViewState["sys_report_id"]);
        }

    }

}
