/*
 * Lets an administrator view and edit the PDF export settings of one report, which are kept as
 * attributes of a "pdf" element inside that report's XML. On the first request, Page_Load checks
 * the report id and access, fills every drop-down with its fixed or enum-derived choices, and then
 * LoadVal overwrites those defaults with whatever attributes the stored XML holds. On postback,
 * the custom validators check the numeric boxes, and imgSave_Click writes every control back into
 * the same "pdf" element, creating it if absent, and saves the document. The report id travels
 * between the two phases in ViewState. LoadVal depends on the lists having been filled first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Xml;

using System.Drawing;
using System.Drawing.Imaging;
using Winnovative.WnvHtmlConvert;

public partial class ReportLayoutPdfSetting : System.Web.UI.Page
{
    /// <summary>
    /// Display strings for the PDF subset drop-down; each one has a matching case in
    /// GetPdfStandard, so a string added here also needs a case there or it maps to plain Pdf.
    /// </summary>
    string[] pdfStandards = { "PDF", "PDF/A", "PDF/X", "PDF/SiqQA", "PDF/SiqQB" };

    /// <summary>
    /// Runs the login check on every request, but does all loading and the access check only on the
    /// first GET; postbacks rely on ViewState to restore control contents and the report id.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        // Reset on every request, so the message label is hidden unless a later step in the same
        // request changes it.
        lblConvertMessage.Visible = false;

        if (!IsPostBack)
        {
            // The query values are copied into ViewState so that imgSave_Click, which runs on a
            // postback, reads the same report id without re-reading the query string.
            ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            ViewState["view"] = LayUtil.GetQueryString(Request, "view");


            String sys_report_id = ViewState["sys_report_id"].ToString();
            // Anything that LayUtil.IsNumeric rejects ends the response before any database call
            // is made with the id.
            if (!LayUtil.IsNumeric(sys_report_id))
            {
                Response.End();
            }
            else
            {
                // Only the session user "Admin" skips this check; other users are refused only
                // when the report's sys_report_resaccess column is exactly "true" and
                // ReportingDA.UserAllowed returns false.
                if (Session["User"].ToString() != "Admin")
                {
                    // Takes the first row of the report-info query, so a report id with no row
                    // would fail here rather than being refused.
                    DataRow row = ReportingDA.GetReportInfo(sys_report_id).Tables[0].Rows[0];
                    if (row["sys_report_resaccess"].ToString() == "true")
                    {
                        if (!ReportingDA.UserAllowed(row["sys_report_id"].ToString(), Session["User"].ToString()))
                        {
                            Response.End();
                            return;
                        }
                    }
                }

                // The fill order matters: every drop-down must hold its items before LoadVal
                // assigns SelectedValue, because a DropDownList rejects a value that is not among
                // its items.
                LoadFont();
                LoadFontSize();
                LoadTitleAlign();

                this.LoadPDFFormats();
                this.LoadPageOrientations();
                this.LoadCompressionLevels();
                this.LoadPdfSubsets();

                LoadVal();
                // The back link carries the same report id so the layout page opens on this
                // report.
                hlBack.NavigateUrl = "ReportMngLayout.aspx?sys_report_id=" + sys_report_id;
                LayUtil.SetFont(form1, Application);
            }
        }
    }


    /// <summary>
    /// Fills the header, subtitle, footer and page-number font lists with the same four families,
    /// where text and value are equal. It then preselects the application-wide font when one is
    /// set.
    /// </summary>
    private void LoadFont()
    {
        ddlHeaderFont.Items.Clear();

        ListItem item = new ListItem("Verdana", "Verdana");
        ddlHeaderFont.Items.Add(item);

        item = new ListItem("Arial", "Arial");
        ddlHeaderFont.Items.Add(item);

        item = new ListItem("Sans-Serif", "Sans-Serif");
        ddlHeaderFont.Items.Add(item);

        item = new ListItem("Times New Roman", "Times New Roman");
        ddlHeaderFont.Items.Add(item);


        ddlHeaderSubFont.Items.Clear();
        item = new ListItem("Verdana", "Verdana");
        ddlHeaderSubFont.Items.Add(item);

        item = new ListItem("Arial", "Arial");
        ddlHeaderSubFont.Items.Add(item);

        item = new ListItem("Sans-Serif", "Sans-Serif");
        ddlHeaderSubFont.Items.Add(item);

        item = new ListItem("Times New Roman", "Times New Roman");
        ddlHeaderSubFont.Items.Add(item);


        ddlFooterFont.Items.Clear();
        item = new ListItem("Verdana", "Verdana");
        ddlFooterFont.Items.Add(item);

        item = new ListItem("Arial", "Arial");
        ddlFooterFont.Items.Add(item);

        item = new ListItem("Sans-Serif", "Sans-Serif");
        ddlFooterFont.Items.Add(item);

        item = new ListItem("Times New Roman", "Times New Roman");
        ddlFooterFont.Items.Add(item);


        ddlPageNoFont.Items.Clear();
        item = new ListItem("Verdana", "Verdana");
        ddlPageNoFont.Items.Add(item);

        item = new ListItem("Arial", "Arial");
        ddlPageNoFont.Items.Add(item);

        item = new ListItem("Sans-Serif", "Sans-Serif");
        ddlPageNoFont.Items.Add(item);

        item = new ListItem("Times New Roman", "Times New Roman");
        ddlPageNoFont.Items.Add(item);

        // An empty appfont leaves each list on its first item, Verdana; a non-empty value must be
        // one of the four families, or the SelectedValue assignment fails.
        String appfont = Application["appfont"].ToString();
        if (appfont != "")
        {
            ddlHeaderFont.SelectedValue = Application["appfont"].ToString();
            ddlHeaderSubFont.SelectedValue = Application["appfont"].ToString();
            ddlFooterFont.SelectedValue = Application["appfont"].ToString();
            ddlPageNoFont.SelectedValue = Application["appfont"].ToString();
        }
    }

    /// <summary>
    /// Gives the four font-size lists the sizes 1 through 20; the loops stop at i &lt; 21, so 20 is
    /// the largest size offered.
    /// </summary>
    private void LoadFontSize()
    {
        ddlHeaderFontSize.Items.Clear();
        ddlHeaderSubFontSize.Items.Clear();
        ddlFooterFontSize.Items.Clear();
        ddlPageNoFontSize.Items.Clear();
        ListItem item;
        for (int i = 1; i < 21; i++)
        {
            item = new ListItem(i.ToString(), i.ToString());
            ddlHeaderFontSize.Items.Add(item);
        }

        for (int i = 1; i < 21; i++)
        {
            item = new ListItem(i.ToString(), i.ToString());
            ddlHeaderSubFontSize.Items.Add(item);
        }

        for (int i = 1; i < 21; i++)
        {
            item = new ListItem(i.ToString(), i.ToString());
            ddlFooterFontSize.Items.Add(item);
        }

        for (int i = 1; i < 21; i++)
        {
            item = new ListItem(i.ToString(), i.ToString());
            ddlPageNoFontSize.Items.Add(item);
        }

        // Defaults before LoadVal runs: title 18, subtitle 8, footer and page number 5. A stored
        // size outside 1..20 could not be selected later.
        ddlHeaderFontSize.SelectedValue = "18";
        ddlHeaderSubFontSize.SelectedValue = "8";
        ddlFooterFontSize.SelectedValue = "5";
        ddlPageNoFontSize.SelectedValue = "5";
    }

    /// <summary>
    /// The shown text is capitalised, but the value, which is what gets saved and matched on load,
    /// is lowercase, for example "center" rather than "Center".
    /// </summary>
    private void LoadTitleAlign()
    {
        ddlTitleAlign.Items.Clear();

        ListItem item = new ListItem("Center", "center");
        ddlTitleAlign.Items.Add(item);

        item = new ListItem("Justify", "justify");
        ddlTitleAlign.Items.Add(item);

        item = new ListItem("Left", "left");
        ddlTitleAlign.Items.Add(item);

        item = new ListItem("Right", "right");
        ddlTitleAlign.Items.Add(item);

        ddlTitleAlign.SelectedValue = "center";
    }

    /// <summary>
    /// Binds the enum member names as both text and value, so the saved CompressionLevel attribute
    /// is a name such as "Normal" that can be matched back on load.
    /// </summary>
    private void LoadCompressionLevels()
    {
        String[] compressionLevels = Enum.GetNames(typeof(PdfCompressionLevel));
        ddlCompressionLevel.DataSource = compressionLevels;
        ddlCompressionLevel.DataBind();

        this.ddlCompressionLevel.SelectedValue = PdfCompressionLevel.Normal.ToString();
    }


    /// <summary>
    /// Same binding scheme as the compression list: the saved PageOrientation value is the enum
    /// name, with "Portrait" as the default.
    /// </summary>
    private void LoadPageOrientations()
    {
        String[] pageOrientations = Enum.GetNames(typeof(PDFPageOrientation));
        this.ddlPageOrientation.DataSource = pageOrientations;
        this.ddlPageOrientation.DataBind();

        this.ddlPageOrientation.SelectedValue = PDFPageOrientation.Portrait.ToString();
    }


    /// <summary>
    /// The saved PageFormat value is a PdfPageSize name, with "A4" as the default.
    /// </summary>
    private void LoadPDFFormats()
    {
        // load the PDF formats from PdfPageSize enumeration
        String[] pageFormats = Enum.GetNames(typeof(PdfPageSize));
        this.ddlPDFPageFormat.DataSource = pageFormats;
        this.ddlPDFPageFormat.DataBind();

        this.ddlPDFPageFormat.SelectedValue = PdfPageSize.A4.ToString();
    }

    /// <summary>
    /// Turns a subset display string into the converter's enum by exact, case-sensitive match. For
    /// example, "PDF/A" gives PdfA, while "pdf/a" or any unknown text falls back to Pdf.
    /// </summary>
    private PdfStandardSubset GetPdfStandard(String standardName)
    {
        switch (standardName)
        {
            case "PDF":
                return PdfStandardSubset.Pdf;
            case "PDF/A":
                return PdfStandardSubset.PdfA;
            case "PDF/X":
                return PdfStandardSubset.PdfX;
            case "PDF/SiqQA":
                return PdfStandardSubset.PdfSiqQA;
            case "PDF/SiqQB":
                return PdfStandardSubset.PdfSiqQB;
            default:
                return PdfStandardSubset.Pdf;

        }
    }

    /// <summary>
    /// An array of strings is bound, so each item's text and value are the same string, and the
    /// saved PdfSubset attribute is one of the five entries in pdfStandards.
    /// </summary>
    private void LoadPdfSubsets()
    {
        this.ddlPdfSubset.DataSource = pdfStandards;
        this.ddlPdfSubset.DataBind();

        this.ddlPdfSubset.SelectedValue = "PDF";
    }

    /// <summary>
    /// Maps the converter's image-format enum to the System.Drawing ImageFormat with the same name;
    /// any unlisted member falls back to Bmp.
    /// </summary>
    private ImageFormat GetImageFormat(RenderImageFormat format)
    {
        switch (format)
        {
            case RenderImageFormat.Bmp: { return ImageFormat.Bmp; }
            case RenderImageFormat.Gif: {return ImageFormat.Gif;}
            case RenderImageFormat.Jpeg: {return ImageFormat.Jpeg;}
            case RenderImageFormat.Png: {return ImageFormat.Png;}
            case RenderImageFormat.Tiff: {return ImageFormat.Tiff;}
            default: return ImageFormat.Bmp;
        }
    }


    /// <summary>
    /// The header, footer and security panels are shown or hidden from the checkbox that raised the
    /// event; LoadVal sets the same panels directly on first load.
    /// </summary>
    protected void cbShowheader_CheckedChanged(object sender, EventArgs e)
    {
        pnlPDFHeaderOptions.Visible = ((CheckBox)sender).Checked;
    }

    protected void cbShowFooter_CheckedChanged(object sender, EventArgs e)
    {
        pnlPDFFooterOptions.Visible = ((CheckBox)sender).Checked;
    }
    protected void cbEnableSecurity_CheckedChanged(object sender, EventArgs e)
    {
        pnlPDFSecurityOptions.Visible = ((CheckBox)sender).Checked;
    }


    /// <summary>
    /// Margin rule, shared by every validator below: the trimmed text must parse as Int32. Empty
    /// text passes (the export then uses its default); non-digits or a value beyond Int32 range
    /// make Parse throw, which marks it invalid. Zero is allowed; negatives are not. For example,
    /// " 10 " passes, "-1" and "1.5" fail.
    /// </summary>
    protected void cvLeftMargin_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (textBoxLeftMargin.Text.Trim() == "")
            return;
        int margLr;
        try
        {
            margLr = Int32.Parse(textBoxLeftMargin.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (margLr < 0)
            args.IsValid = false;
    }

    /// <summary>
    /// Same non-negative-integer rule as the left margin, applied to the right-margin box.
    /// </summary>
    protected void cvRightMargin_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (textBoxRightMargin.Text.Trim() == "")
            return;
        int margRr;
        try
        {
            margRr = Int32.Parse(textBoxRightMargin.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (margRr < 0)
            args.IsValid = false;
    }

    /// <summary>
    /// Same rule for the top margin; with the four margin validators, Page.IsValid in imgSave_Click
    /// turns false if any margin is negative or not a whole number.
    /// </summary>
    protected void cvTopMargin_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (textBoxTopMargin.Text.Trim() == "")
            return;
        int margT;
        try
        {
            margT = Int32.Parse(textBoxTopMargin.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (margT < 0)
            args.IsValid = false;
    }

    protected void cvBottomMargin_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (textBoxBottomMargin.Text.Trim() == "")
            return;
        int margB;
        try
        {
            margB = Int32.Parse(textBoxBottomMargin.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (margB < 0)
            args.IsValid = false;
    }

    /// <summary>
    /// The header and footer heights, title, subtitle and footer text positions, image coordinates
    /// and page-number position all reuse the margin rule: blank or a whole number of zero or more.
    /// </summary>
    protected void cvHeaderHeight_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (tbHeaderHeight.Text.Trim() == "")
            return;
        int headerHeight;
        try
        {
            headerHeight = Int32.Parse(tbHeaderHeight.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (headerHeight < 0)
            args.IsValid = false;
    }

    protected void cvTitleYLoc_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (tbTitleYLoc.Text.Trim() == "")
            return;
        int titleLoc;
        try
        {
            titleLoc = Int32.Parse(tbTitleYLoc.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (titleLoc < 0)
            args.IsValid = false;
    }

    /// <summary>
    /// The header image X and Y coordinates are checked separately, so one of them may be blank
    /// while the other holds a number.
    /// </summary>
    protected void cvHeaderImgX_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (tbHeaderImgX.Text.Trim() == "")
            return;
        int imgLoc;
        try
        {
            imgLoc = Int32.Parse(tbHeaderImgX.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (imgLoc < 0)
            args.IsValid = false;
    }

    protected void cvHeaderImgY_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (tbHeaderImgY.Text.Trim() == "")
            return;
        int imgLoc;
        try
        {
            imgLoc = Int32.Parse(tbHeaderImgY.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (imgLoc < 0)
            args.IsValid = false;
    }

    protected void cvTitleSubYSpacing_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (tbTitleSubYSpacing.Text.Trim() == "")
            return;
        int titleSubSpace;
        try
        {
            titleSubSpace = Int32.Parse(tbTitleSubYSpacing.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (titleSubSpace < 0)
            args.IsValid = false;
    }

    /// <summary>
    /// The footer validators below mirror the header ones; each checks only its own text box and
    /// never compares it with another field.
    /// </summary>
    protected void cvFooterTextYLoc_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (tbFooterTextYLoc.Text.Trim() == "")
            return;
        int ft;
        try
        {
            ft = Int32.Parse(tbFooterTextYLoc.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (ft < 0)
            args.IsValid = false;
    }

    protected void cvFooterImgLocX_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (tbFooterImgLocX.Text.Trim() == "")
            return;
        int akt;
        try
        {
            akt = Int32.Parse(tbFooterImgLocX.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (akt < 0)
            args.IsValid = false;
    }

    protected void cvFooterImgLocY_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (tbFooterImgLocY.Text.Trim() == "")
            return;
        int akt;
        try
        {
            akt = Int32.Parse(tbFooterImgLocY.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (akt < 0)
            args.IsValid = false;
    }

    protected void cvFooterHeight_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (tbFooterHeight.Text.Trim() == "")
            return;
        int cft;
        try
        {
            cft = Int32.Parse(tbFooterHeight.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (cft < 0)
            args.IsValid = false;
    }

    protected void cvPageNumberYLoc_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;
        if (tbPageNumberYLoc.Text.Trim() == "")
            return;
        int pgs;
        try
        {
            pgs = Int32.Parse(tbPageNumberYLoc.Text.Trim());
        }
        catch (Exception)
        {
            args.IsValid = false;
            return;
        }
        if (pgs < 0)
            args.IsValid = false;
    }


    /// <summary>
    /// Copies the stored "pdf" attributes into the controls. GetAttribute returns "" for a missing
    /// attribute, so each check below decides whether the control keeps the default set by the
    /// Load* methods. Drop-downs and colours test for "", numeric boxes test LayUtil.IsNumeric, and
    /// free text is copied as is.
    /// </summary>
    private void LoadVal()
    {
        XmlDocument xmldoc;
        String sys_report_id = ViewState["sys_report_id"].ToString();

        xmldoc = ReportingDA.LoadReportXml(sys_report_id);
        // GetElementsByTagName searches the whole tree and the first match is used; when no "pdf"
        // element exists, the indexer yields null and every control keeps its default.
        XmlElement root = (XmlElement)xmldoc.DocumentElement.GetElementsByTagName("pdf")[0];
        if (root == null)
        {
            return;
        }

        String pf;
        // A non-empty drop-down attribute must equal one of the bound values, for example "A4" or
        // "Letter" for the page format, or the assignment is rejected.
        pf = root.GetAttribute("PageFormat");
        if (pf != "")
        {
            ddlPDFPageFormat.SelectedValue = pf;
        }

        pf = root.GetAttribute("CompressionLevel");
        if (pf != "")
        {
            ddlCompressionLevel.SelectedValue = pf;
        }

        pf = root.GetAttribute("PageOrientation");
        if (pf != "")
        {
            ddlPageOrientation.SelectedValue = pf;
        }

        pf = root.GetAttribute("PdfSubset");
        if (pf != "")
        {
            ddlPdfSubset.SelectedValue = pf;
        }

        // Margins are copied only when numeric, so a stored blank leaves the text box as it is,
        // and imgSave_Click then saves that text back.
        pf = root.GetAttribute("Margin_Left");
        if (LayUtil.IsNumeric(pf))
        {
            textBoxLeftMargin.Text = pf;
        }

        pf = root.GetAttribute("Margin_Right");
        if (LayUtil.IsNumeric(pf))
        {
            textBoxRightMargin.Text = pf;
        }

        pf = root.GetAttribute("Margin_Top");
        if (LayUtil.IsNumeric(pf))
        {
            textBoxTopMargin.Text = pf;
        }

        pf = root.GetAttribute("Margin_Bottom");
        if (LayUtil.IsNumeric(pf))
        {
            textBoxBottomMargin.Text = pf;
        }


        // Only the exact string "true" turns the header on; a missing or any other value unchecks
        // it and hides its options panel.
        if (root.GetAttribute("ShowHeader") == "true")
        {
            cbShowHeader.Checked = true;
            pnlPDFHeaderOptions.Visible = true;
        }
        else
        {
            cbShowHeader.Checked = false;
            pnlPDFHeaderOptions.Visible = false;
        }
        // Header text, subtitle, image paths and footer text are copied directly, so a missing
        // attribute clears the box to "".
        textBoxHeaderText.Text = root.GetAttribute("HeaderText");

        pf = root.GetAttribute("HeaderTitleFont");
        if (pf != "")
        {
            ddlHeaderFont.SelectedValue = pf;
        }

        pf = root.GetAttribute("HeaderTitleFontSize");
        if (LayUtil.IsNumeric(pf))
        {
            ddlHeaderFontSize.SelectedValue = pf;
        }

        // A stored colour string is converted by LayUtil.GetColorFrmStr; a missing one resets to
        // black for text colours and, further down, to white for the header and footer
        // backgrounds.
        pf = root.GetAttribute("HeaderTextColor");
        if (pf != "")
        {
            this.cpHeaderColor.SelectedColor = LayUtil.GetColorFrmStr(pf);
        }
        else
        {
            this.cpHeaderColor.SelectedColor = Color.Black;
        }


        pf = root.GetAttribute("HeaderTitleAlign");
        if (pf != "")
        {
            ddlTitleAlign.SelectedValue = pf;
        }

        pf = root.GetAttribute("HeaderTitleYLoc");
        if (LayUtil.IsNumeric(pf))
        {
            tbTitleYLoc.Text = pf;
        }

        this.tbHeaderImg.Text = root.GetAttribute("HeaderImage");

        pf = root.GetAttribute("HeaderImageLocX");
        if (LayUtil.IsNumeric(pf))
        {
            tbHeaderImgX.Text = pf;
        }

        pf = root.GetAttribute("HeaderImageLocY");
        if (LayUtil.IsNumeric(pf))
        {
            tbHeaderImgY.Text = pf;
        }

        textBoxHeaderSubtitle.Text = root.GetAttribute("HeaderSubtitle");

        pf = root.GetAttribute("HeaderSubtitleFont");
        if (pf != "")
        {
            ddlHeaderSubFont.SelectedValue = pf;
        }

        pf = root.GetAttribute("HeaderSubtitleFontSize");
        if (LayUtil.IsNumeric(pf))
        {
            ddlHeaderSubFontSize.SelectedValue = pf;
        }

        pf = root.GetAttribute("HeaderSubtitleColor");
        if (pf != "")
        {
            this.cpSubtitleColor.SelectedColor = LayUtil.GetColorFrmStr(pf);
        }
        else
        {
            this.cpSubtitleColor.SelectedColor = Color.Black;
        }

        pf = root.GetAttribute("HeaderTitleSubtitleYSpacing");
        if (LayUtil.IsNumeric(pf))
        {
            tbTitleSubYSpacing.Text = pf;
        }

        // These page flags are only ever cleared: an explicit "false" unchecks them, and any other
        // value leaves the checkbox in its initial state.
        if (root.GetAttribute("ShowHeaderFirstPage") == "false")
        {
            chkHeaderFirstPage.Checked = false;
        }

        if (root.GetAttribute("ShowHeaderOddPages") == "false")
        {
            chkHeaderOddPages.Checked = false;
        }

        if (root.GetAttribute("ShowHeaderEvenPages") == "false")
        {
            chkHeaderEvenPages.Checked = false;
        }

        pf = root.GetAttribute("HeaderHeight");
        if (LayUtil.IsNumeric(pf))
        {
            tbHeaderHeight.Text = pf;
        }

        pf = root.GetAttribute("HeaderBackColor");
        if (pf != "")
        {
            this.cpHeaderBackColor.SelectedColor = LayUtil.GetColorFrmStr(pf);
        }
        else
        {
            this.cpHeaderBackColor.SelectedColor = Color.White;
        }



        // The reverse of ShowHeader: anything except the exact "false", including a missing
        // attribute, draws the header line.
        if (root.GetAttribute("DrawHeaderLine") == "false")
        {
            cbDrawHeaderLine.Checked = false;
        }
        else
        {
            cbDrawHeaderLine.Checked = true;
        }

        // The footer follows the header rule: only "true" shows the footer and its options panel.
        if (root.GetAttribute("ShowFooter") == "true")
        {
            this.cbShowFooter.Checked = true;
            pnlPDFFooterOptions.Visible = true;
        }
        else
        {
            this.cbShowFooter.Checked = false;
            pnlPDFFooterOptions.Visible = false;
        }

        textBoxFooterText.Text = root.GetAttribute("FooterText");

        pf = root.GetAttribute("FooterTextFont");
        if (pf != "")
        {
            ddlFooterFont.SelectedValue = pf;
        }

        pf = root.GetAttribute("FooterTextFontSize");
        if (LayUtil.IsNumeric(pf))
        {
            ddlFooterFontSize.SelectedValue = pf;
        }

        pf = root.GetAttribute("FooterTextColor");
        if (pf != "")
        {
            this.cpFooterTextColor.SelectedColor = LayUtil.GetColorFrmStr(pf);
        }
        else
        {
            this.cpFooterTextColor.SelectedColor = Color.Black;
        }

        pf = root.GetAttribute("FooterTextYLoc");
        if (LayUtil.IsNumeric(pf))
        {
            tbFooterTextYLoc.Text = pf;
        }

        tbFooterImg.Text = root.GetAttribute("FooterImage");


        pf = root.GetAttribute("FooterImageLocX");
        if (LayUtil.IsNumeric(pf))
        {
            tbFooterImgLocX.Text = pf;
        }

        pf = root.GetAttribute("FooterImageLocY");
        if (LayUtil.IsNumeric(pf))
        {
            tbFooterImgLocY.Text = pf;
        }

        // As with the header line, the page number is shown unless the stored value is exactly
        // "false".
        if (root.GetAttribute("ShowPageNumber") == "false")
        {
            cbShowPageNumber.Checked = false;
        }
        else
        {
            cbShowPageNumber.Checked = true;
        }
        textBoxPageNmberText.Text = root.GetAttribute("PageNumberText");

        pf = root.GetAttribute("PageNumberFont");
        if (pf != "")
        {
            ddlPageNoFont.SelectedValue = pf;
        }

        pf = root.GetAttribute("PageNumberFontSize");
        if (LayUtil.IsNumeric(pf))
        {
            ddlPageNoFontSize.SelectedValue = pf;
        }

        pf = root.GetAttribute("PageNumberColor");
        if (pf != "")
        {
            this.cpPageNumberColor.SelectedColor = LayUtil.GetColorFrmStr(pf);
        }
        else
        {
            this.cpPageNumberColor.SelectedColor = Color.Black;
        }

        pf = root.GetAttribute("PageNumberYLoc");
        if (LayUtil.IsNumeric(pf))
        {
            tbPageNumberYLoc.Text = pf;
        }

        if (root.GetAttribute("ShowFooterFirstPage") == "false")
        {
            chkFooterFirstPage.Checked = false;
        }

        if (root.GetAttribute("ShowFooterOddPages") == "false")
        {
            chkFooterOddPages.Checked = false;
        }

        if (root.GetAttribute("ShowFooterEvenPages") == "false")
        {
            chkFooterEvenPages.Checked = false;
        }

        pf = root.GetAttribute("FooterHeight");
        if (LayUtil.IsNumeric(pf))
        {
            tbFooterHeight.Text = pf;
        }

        pf = root.GetAttribute("FooterBackColor");
        if (pf != "")
        {
            this.cpFooterBackColor.SelectedColor = LayUtil.GetColorFrmStr(pf);
        }
        else
        {
            this.cpFooterBackColor.SelectedColor = Color.White;
        }




        if (root.GetAttribute("DrawFooterLine") == "false")
        {
            cbDrawFooterLine.Checked = false;
        }
        else
        {
            cbDrawFooterLine.Checked = true;
        }





        // Security is only switched on here, never off; without "true", the checkbox and panel
        // keep their initial state.
        String enableSecurity = root.GetAttribute("EnableSecurity");
        if (enableSecurity == "true")
        {
            this.chkEnableSecurity.Checked = true;
            this.pnlPDFSecurityOptions.Visible = true;
        }

        // The four permission checkboxes are cleared only by an explicit "false", so a report
        // saved before these attributes existed keeps the initial checked state.
        String allowCopy = root.GetAttribute("AllowCopy");
        if (allowCopy == "false")
        {
            this.chkAllowCopy.Checked = false;
        }

        String allowPrint = root.GetAttribute("AllowPrint");
        if (allowPrint == "false")
        {
            chkAllowPrint.Checked = false;
        }

        String allowEditContent = root.GetAttribute("AllowEditContent");
        if (allowEditContent == "false")
        {
            this.chkAllowEditContent.Checked = false;
        }

        String allowEditAnnotation = root.GetAttribute("AllowEditAnnotation");
        if (allowEditAnnotation == "false")
        {
            this.chkAllowEditAnnotation.Checked = false;
        }

        // The stored passwords are written into the rendered "Value" attribute of the two boxes
        // rather than into their Text.
        this.tbPDFOwnerPass.Attributes.Add("Value", root.GetAttribute("OwnerPass"));
        this.tbPDFUserPass.Attributes.Add("Value", root.GetAttribute("UserPass"));



    }


    /// <summary>
    /// Rebuilds every attribute of the report's "pdf" element from the current controls and saves
    /// the XML. On success it redirects to the layout page; on failure it leaves a message on the
    /// page.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // Stops before any XML is loaded if a margin, height or position validator has failed, so
        // nothing partial is saved.
        if (!Page.IsValid)
        {
            return;
        }
        XmlDocument xmldoc;
        String sys_report_id = ViewState["sys_report_id"].ToString();

        xmldoc = ReportingDA.LoadReportXml(sys_report_id);

        // root keeps the lookup result so the end of the method knows whether xn is an existing
        // element edited in place or a new one still waiting to be attached.
        XmlElement root = (XmlElement)xmldoc.DocumentElement.GetElementsByTagName("pdf")[0];
        XmlElement xn = root;
        if (xn == null)
        {
            xn = xmldoc.CreateElement("pdf");
        }

        xn.SetAttribute("PageFormat", ddlPDFPageFormat.SelectedValue);

        xn.SetAttribute("CompressionLevel", ddlCompressionLevel.SelectedValue);

        xn.SetAttribute("PageOrientation", ddlPageOrientation.SelectedValue);

        xn.SetAttribute("PdfSubset", ddlPdfSubset.SelectedValue);

        // Text boxes are saved exactly as typed, without trimming, so " 10 ", which the validator
        // accepts, is stored with its spaces, and a blank box is stored as "".
        xn.SetAttribute("Margin_Left", textBoxLeftMargin.Text);

        xn.SetAttribute("Margin_Right", textBoxRightMargin.Text);

        xn.SetAttribute("Margin_Top", textBoxTopMargin.Text);

        xn.SetAttribute("Margin_Bottom", textBoxBottomMargin.Text);

        // Booleans are always written as explicit "true" or "false", which matches the
        // exact-string tests in LoadVal; saving once therefore fixes every flag that LoadVal would
        // otherwise leave at its initial state.
        if (cbShowHeader.Checked)
        {
            xn.SetAttribute("ShowHeader", "true");
        }
        else
        {
            xn.SetAttribute("ShowHeader", "false");
        }

        xn.SetAttribute("HeaderText", textBoxHeaderText.Text);

        xn.SetAttribute("HeaderTitleFont", ddlHeaderFont.SelectedValue);

        xn.SetAttribute("HeaderTitleFontSize", ddlHeaderFontSize.SelectedValue);

        Color color = cpHeaderColor.SelectedColor;
        // Colours are stored as a "#" followed by two lowercase hex digits each for red, green and
        // blue, with alpha dropped. For example, R=255, G=128, B=0 gives "#ff8000", and black
        // gives "#000000".
        string colorStr = string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
        xn.SetAttribute("HeaderTextColor", colorStr);


        xn.SetAttribute("HeaderTitleAlign", ddlTitleAlign.SelectedValue);

        xn.SetAttribute("HeaderTitleYLoc", tbTitleYLoc.Text);

        xn.SetAttribute("HeaderImage", tbHeaderImg.Text);
        // Next to the relative path entered, the server file path from Server.MapPath is stored,
        // so readers of the XML can open the image without resolving it themselves; a blank entry
        // stores "" for both.
        if (tbHeaderImg.Text != "")
        {
            xn.SetAttribute("HeaderImageAbsPath", Server.MapPath(tbHeaderImg.Text));
        }
        else
        {
            xn.SetAttribute("HeaderImageAbsPath", "");
        }

        xn.SetAttribute("HeaderImageLocX", tbHeaderImgX.Text);

        xn.SetAttribute("HeaderImageLocY", tbHeaderImgY.Text);

        xn.SetAttribute("HeaderSubtitle", textBoxHeaderSubtitle.Text);

        xn.SetAttribute("HeaderSubtitleFont", ddlHeaderSubFont.SelectedValue);

        xn.SetAttribute("HeaderSubtitleFontSize", ddlHeaderSubFontSize.SelectedValue);

        color = cpSubtitleColor.SelectedColor;
        colorStr = string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
        xn.SetAttribute("HeaderSubtitleColor", colorStr);

        xn.SetAttribute("HeaderTitleSubtitleYSpacing", tbTitleSubYSpacing.Text);

        if (chkHeaderFirstPage.Checked)
        {
            xn.SetAttribute("ShowHeaderFirstPage", "true");
        }
        else
        {
            xn.SetAttribute("ShowHeaderFirstPage", "false");
        }

        if (chkHeaderOddPages.Checked)
        {
            xn.SetAttribute("ShowHeaderOddPages", "true");
        }
        else
        {
            xn.SetAttribute("ShowHeaderOddPages", "false");
        }

        if (chkHeaderEvenPages.Checked)
        {
            xn.SetAttribute("ShowHeaderEvenPages", "true");
        }
        else
        {
            xn.SetAttribute("ShowHeaderEvenPages", "false");
        }

        xn.SetAttribute("HeaderHeight", tbHeaderHeight.Text);

        color = cpHeaderBackColor.SelectedColor;
        colorStr = string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
        xn.SetAttribute("HeaderBackColor", colorStr);

        if (cbDrawHeaderLine.Checked)
        {
            xn.SetAttribute("DrawHeaderLine", "true");
        }
        else
        {
            xn.SetAttribute("DrawHeaderLine", "false");
        }

        if (cbShowFooter.Checked)
        {
            xn.SetAttribute("ShowFooter", "true");
        }
        else
        {
            xn.SetAttribute("ShowFooter", "false");
        }

        xn.SetAttribute("FooterText", textBoxFooterText.Text);

        xn.SetAttribute("FooterTextFont", ddlFooterFont.SelectedValue);

        xn.SetAttribute("FooterTextFontSize", ddlFooterFontSize.SelectedValue);

        color = cpFooterTextColor.SelectedColor;
        colorStr = string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
        xn.SetAttribute("FooterTextColor", colorStr);

        xn.SetAttribute("FooterTextYLoc", tbFooterTextYLoc.Text);


        xn.SetAttribute("FooterImage", tbFooterImg.Text);
        if (tbFooterImg.Text != "")
        {
            xn.SetAttribute("FooterImageAbsPath", Server.MapPath(tbFooterImg.Text));
        }
        else
        {
            xn.SetAttribute("FooterImageAbsPath", "");
        }

        xn.SetAttribute("FooterImageLocX", tbFooterImgLocX.Text);

        xn.SetAttribute("FooterImageLocY", tbFooterImgLocY.Text);

        if (cbShowPageNumber.Checked)
        {
            xn.SetAttribute("ShowPageNumber", "true");
        }
        else
        {
            xn.SetAttribute("ShowPageNumber", "false");
        }
        xn.SetAttribute("PageNumberText", textBoxPageNmberText.Text);

        xn.SetAttribute("PageNumberFont", ddlPageNoFont.SelectedValue);

        xn.SetAttribute("PageNumberFontSize", ddlPageNoFontSize.SelectedValue);

        color = cpPageNumberColor.SelectedColor;
        colorStr = string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
        xn.SetAttribute("PageNumberColor", colorStr);

        xn.SetAttribute("PageNumberYLoc", tbPageNumberYLoc.Text);



        if (chkFooterFirstPage.Checked)
        {
            xn.SetAttribute("ShowFooterFirstPage", "true");
        }
        else
        {
            xn.SetAttribute("ShowFooterFirstPage", "false");
        }

        if (chkFooterOddPages.Checked)
        {
            xn.SetAttribute("ShowFooterOddPages", "true");
        }
        else
        {
            xn.SetAttribute("ShowFooterOddPages", "false");
        }

        if (chkFooterEvenPages.Checked)
        {
            xn.SetAttribute("ShowFooterEvenPages", "true");
        }
        else
        {
            xn.SetAttribute("ShowFooterEvenPages", "false");
        }

        xn.SetAttribute("FooterHeight", tbFooterHeight.Text);

        color = cpFooterBackColor.SelectedColor;
        colorStr = string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
        xn.SetAttribute("FooterBackColor", colorStr);

        if (cbDrawFooterLine.Checked)
        {
            xn.SetAttribute("DrawFooterLine", "true");
        }
        else
        {
            xn.SetAttribute("DrawFooterLine", "false");
        }

        // The permission flags and passwords are saved whatever the state of EnableSecurity, so
        // switching security off keeps the earlier choices for when it is switched back on.
        if (chkEnableSecurity.Checked)
        {
            xn.SetAttribute("EnableSecurity", "true");
        }
        else
        {
            xn.SetAttribute("EnableSecurity", "false");
        }

        if (chkAllowCopy.Checked)
        {
            xn.SetAttribute("AllowCopy", "true");
        }
        else
        {
            xn.SetAttribute("AllowCopy", "false");
        }

        if (chkAllowPrint.Checked)
        {
            xn.SetAttribute("AllowPrint", "true");
        }
        else
        {
            xn.SetAttribute("AllowPrint", "false");
        }

        if (chkAllowEditContent.Checked)
        {
            xn.SetAttribute("AllowEditContent", "true");
        }
        else
        {
            xn.SetAttribute("AllowEditContent", "false");
        }

        if (chkAllowEditAnnotation.Checked)
        {
            xn.SetAttribute("AllowEditAnnotation", "true");
        }
        else
        {
            xn.SetAttribute("AllowEditAnnotation", "false");
        }

        xn.SetAttribute("OwnerPass", tbPDFOwnerPass.Text);
        xn.SetAttribute("UserPass", tbPDFUserPass.Text);

        // A newly created element is attached directly under the document element only after all
        // its attributes are set; an existing element was already part of the tree and needs no
        // appending.
        if (root == null)
        {
            xmldoc.DocumentElement.AppendChild(xn);
        }

        // Redirect happens only when ReportingDA.SaveReport reports success; on false, the user
        // stays on this page with the controls as submitted.
        if (ReportingDA.SaveReport(sys_report_id, xmldoc))
        {
            Response.Redirect("ReportMngLayout.aspx?sys_report_id=" + sys_report_id);
        }
        else
        {
            this.lblConvertMessage.Text = "Failed to save settings.";
        }
    }
}
