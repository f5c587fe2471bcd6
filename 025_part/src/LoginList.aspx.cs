/*
 * Builds a login-choice page at run time from the "loginuser" form layout XML. During Init the XML
 * is loaded and each child element of its root becomes an absolutely positioned control in
 * phCtrls, with the element name's prefix choosing the control type. Font rules for dropdowns are
 * gathered while the controls are built and written into StyleArea as one style block. On the
 * first request, Page_Load picks the background image and page colour, preferring attributes on
 * the XML root over application-wide settings. Elements starting with sys_b become image links to
 * other login and registration pages; some appear only when application flags allow them.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using System.Xml;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebToolbar;
using Infragistics.Web.UI.ListControls;

public partial class LoginList : System.Web.UI.Page
{
    /// <summary>
    /// Read by the page markup. Page_Load fills them only when the request is not a postback.
    /// </summary>
    public string strBackImg = "", strBackColor = "";
    public string strNewPK = "";
    protected System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Loaded in MyInit during Init. LoadCtrl and Page_Load both read it, so Init has to run first.
    /// </summary>
    public XmlDocument xmlForm = null;	//式設定檔

    public DataSet ds = null;
    public Hashtable htCols, htColSize;

    /// <summary>
    /// Runs on every request, postbacks included, so the dynamic controls are rebuilt before view
    /// state and posted values are applied to them.
    /// </summary>
    private void Page_Init()
    {
        MyInit();
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // For both the image and the colour, a non-empty root attribute wins. If it is empty, a
        // non-empty application value is used. If neither is set, the field keeps its empty
        // default.
        if (!Page.IsPostBack)
        {
            //[cfg]--讀取表單背影--
            if (xmlForm.DocumentElement.GetAttribute("backimg").Length > 0)
            {	//--個別設定檔優先--
                strBackImg = xmlForm.DocumentElement.GetAttribute("backimg");
            }
            else if (Application["appbackimg"] != null
                && Application["appbackimg"].ToString().Length > 0)
            {	//--應用程式參數檔--
                strBackImg = Application["appbackimg"].ToString();
            }

            if (xmlForm.DocumentElement.GetAttribute("pagecolor").Length > 0)
            {	//--個別設定檔優先--
                strBackColor = xmlForm.DocumentElement.GetAttribute("pagecolor");
            }
            else if (Application["appbackcolor"] != null
                && Application["appbackcolor"].ToString().Length > 0)
            {	//--應用程式參數檔--
                strBackColor = Application["appbackcolor"].ToString();
            }
        }
    }

    /// <summary>
    /// The layout has to be loaded before LoadCtrl runs, because LoadCtrl walks the loaded
    /// document's children.
    /// </summary>
    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadFormXML("loginuser");
        LoadCtrl();
    }

    /// <summary>
    /// Walks the root's child elements in document order and adds at most one control per element.
    /// Most control IDs are a short prefix plus the element name, so element names must be unique
    /// within the layout.
    /// </summary>
    private void LoadCtrl()
    {
        Control ctl = phCtrls;

        // Collects CSS from each dropdown. The block is closed and written to StyleArea only after
        // the loop, so if the root element is missing nothing is written.
        StringBuilder sbCss = new StringBuilder("<style type=\"text/css\">");

        if (xmlForm.DocumentElement == null)
        { return; }

        String strTmp = "";

        foreach (XmlElement x in xmlForm.DocumentElement.ChildNodes)
        {
            strTmp = "";
            // Prefixes are compared case-insensitively. Names that match none of them fall through
            // to a plain text box at the end.
            if (x.Name.Length >= 5
                && x.Name.Substring(0, 5).ToLower() == "label")
            {
                Label txtLabel = new Label();
                // The inner text passes through LayUtil.RplTm with the application state before it
                // is displayed.
                txtLabel.Text = LayUtil.RplTm(Application, x.InnerText);
                txtLabel.ID = "lb" + x.Name;
                // Positions are the raw attribute values with px appended; for example, top="40"
                // gives Top 40px.
                txtLabel.Style.Add("Top", x.GetAttribute("top") + "px");
                txtLabel.Style.Add("Left", x.GetAttribute("left") + "px");
                txtLabel.Style.Add("Position", "absolute");

                txtLabel.Font.Name = x.GetAttribute("font-family");
                // A font-size of "12" becomes a 12px font unit.
                txtLabel.Font.Size = new FontUnit(x.GetAttribute("font-size") + "px");
                txtLabel.ForeColor = LayUtil.GetColorFrmStr(x.GetAttribute("color"));
                if (x.GetAttribute("font-bold") == "true")
                { txtLabel.Font.Bold = true; }

                ctl.Controls.Add(txtLabel);
                // Focus goes only to the element whose tabindex is exactly the string "1".
                if (x.GetAttribute("tabindex") == "1") { txtLabel.Focus(); }
            }
            else if (x.Name.Length >= 13
                && x.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                // Rendered like a label, but its text comes from strTmp instead of the element's
                // inner text, and the font-bold attribute is not read.
                Label txtLabel = new Label();
                txtLabel.Text = LayUtil.RplTm(Application, strTmp);
                txtLabel.ID = "lb" + x.Name;
                txtLabel.Style.Add("Top", x.GetAttribute("top") + "px");
                txtLabel.Style.Add("Left", x.GetAttribute("left") + "px");
                txtLabel.Style.Add("Position", "absolute");

                txtLabel.Font.Name = x.GetAttribute("font-family");
                txtLabel.Font.Size = new FontUnit(x.GetAttribute("font-size") + "px");
                txtLabel.ForeColor = LayUtil.GetColorFrmStr(x.GetAttribute("color"));

                ctl.Controls.Add(txtLabel);
                if (x.GetAttribute("tabindex") == "1") { txtLabel.Focus(); }
            }
            else if (x.Name.Length >= 9
                && x.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                // With an image attribute, the link shows that image and takes its tooltip from
                // imagealt, and the font attributes are ignored. Without one, the inner text and
                // font styling are used.
                HyperLink hlHyperLink = new HyperLink();
                hlHyperLink.ID = "hl" + x.Name;
                hlHyperLink.Target = x.GetAttribute("target");
                hlHyperLink.NavigateUrl = x.GetAttribute("url");
                if (x.GetAttribute("image") != "")
                {
                    hlHyperLink.ImageUrl = x.GetAttribute("image");
                    hlHyperLink.ToolTip = LayUtil.RplTm(Application, x.GetAttribute("imagealt"));
                }
                else
                {
                    hlHyperLink.Text = LayUtil.RplTm(Application, x.InnerText);

                    hlHyperLink.Font.Name = x.GetAttribute("font-family");
                    hlHyperLink.Font.Size = new FontUnit(x.GetAttribute("font-size") + "px");
                    hlHyperLink.ForeColor = LayUtil.GetColorFrmStr(x.GetAttribute("color"));
                }

                hlHyperLink.Style.Add("Top", x.GetAttribute("top") + "px");
                hlHyperLink.Style.Add("Left", x.GetAttribute("left") + "px");
                hlHyperLink.Style.Add("Position", "absolute");

                ctl.Controls.Add(hlHyperLink);
                if (x.GetAttribute("tabindex") == "1") { hlHyperLink.Focus(); }
            }
            else if (x.Name.Length >= 5
                && x.Name.Substring(0, 5).ToLower() == "field")
            {
                // fieldc is tested inside the field branch, so names starting with fieldc get a
                // dropdown instead of a text box.
                if (x.Name.Length >= 6
                    && x.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    dd.ID = "dd" + x.Name;
                    // TabIndex is set only when LayUtil.IsNumeric accepts the attribute.
                    if (LayUtil.IsNumeric(x.GetAttribute("tabindex")))
                    { dd.TabIndex = Int16.Parse(x.GetAttribute("tabindex")); }

                    string strWidth = x.GetAttribute("width");
                    // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
                    if (!LayUtil.IsNumeric(strWidth)) { strWidth = LayUtil.DDDefWidth; }
                    dd.Width = new Unit(strWidth + "px");

                    // The dropdown's font CSS is added to the shared style block that is written
                    // to StyleArea at the end.
                    sbCss.Append(LayUtil.GetDropDownFontCss(dd, x.GetAttribute("font-family"), x.GetAttribute("font-size") + "px"));

                    dd.Style.Add("Top", x.GetAttribute("top") + "px");
                    dd.Style.Add("Left", x.GetAttribute("left") + "px");
                    dd.Style.Add("Position", "absolute");

                    // The z-index is 20000 minus the top offset, so a dropdown higher on the page
                    // stacks above lower ones and its open list can cover them. For example, top
                    // 100 gives 19900 and top 300 gives 19700. A non-numeric top keeps 20000.
                    string strZIndex = "20000", strTop=x.GetAttribute("top");
                    int iTop = 0;
                    if (Int32.TryParse(strTop, out iTop))
                    {
                        strZIndex = (20000 - iTop).ToString();
                    }

                    dd.Style.Add("Z-Index", strZIndex);

                    // The open list is capped at LayUtil.DropDownMaxHeight, while the container
                    // height is set to 0px.
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = x.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(x.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(x.GetAttribute("color"));

                    if (strTmp != "")
                    {
                        dd.SelectedValue = strTmp;
                    }

                    ctl.Controls.Add(dd);
                    if (x.GetAttribute("tabindex") == "1") { dd.Focus(); }
                }
                else
                {
                    // When htmleditor is "true", the field becomes an editor built by
                    // LayUtil.CreateHTMLEditor. It is wrapped in a div, and the div carries the
                    // absolute position.
                    if (x.GetAttribute("htmleditor") == "true")
                    {
                        Telerik.Web.UI.RadEditor txtRadEditor = LayUtil.CreateHTMLEditor(Page, x);
                        txtRadEditor.Content = strTmp;

                        HtmlGenericControl divRadEditor = new HtmlGenericControl("div");
                        divRadEditor.Style.Add("Top", x.GetAttribute("top") + "px");
                        divRadEditor.Style.Add("Left", x.GetAttribute("left") + "px");
                        divRadEditor.Style.Add("Position", "absolute");

                        divRadEditor.Controls.Add(txtRadEditor);
                        ctl.Controls.Add(divRadEditor);
                        if (x.GetAttribute("tabindex") == "1") { txtRadEditor.Focus(); }
                    }
                    else
                    {
                        TextBox txtTextBox = new TextBox();
                        // Numeric tabindex values become TabIndex, but focus is still given only
                        // for the literal "1".
                        txtTextBox.ID = "text" + x.Name;
                        if (LayUtil.IsNumeric(x.GetAttribute("tabindex")))
                        { txtTextBox.TabIndex = Int16.Parse(x.GetAttribute("tabindex")); }
                        txtTextBox.Style.Add("Top", x.GetAttribute("top") + "px");
                        txtTextBox.Style.Add("Left", x.GetAttribute("left") + "px");
                        txtTextBox.Style.Add("Position", "absolute");

                        txtTextBox.Font.Name = x.GetAttribute("font-family");
                        txtTextBox.Font.Size = new FontUnit(x.GetAttribute("font-size") + "px");
                        txtTextBox.ForeColor = LayUtil.GetColorFrmStr(x.GetAttribute("color"));

                        string strWidth = x.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth)) { strWidth = LayUtil.TextDefWidth; }
                        txtTextBox.Width = new Unit(strWidth + "px");

                        string strHeight = x.GetAttribute("height");
                        // A numeric height is a row count. The box becomes multi-line at 16px per
                        // row, so height 3 gives 48px. Without a numeric height the box stays
                        // single-line.
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            txtTextBox.TextMode = TextBoxMode.MultiLine;
                            txtTextBox.Height = new Unit((Int32.Parse(strHeight) * 16).ToString() + "px");
                        }

                        txtTextBox.Text = strTmp;

                        ctl.Controls.Add(txtTextBox);
                        if (x.GetAttribute("tabindex") == "1") { txtTextBox.Focus(); }
                    }
                }
            }
            else if (x.Name.Length >= 5
                && x.Name.Substring(0, 5).ToLower() == "image")
            {
                // The image source is the element's inner text. No ID is assigned, and width and
                // height are set only when they are numeric.
                HtmlImage imgImage = new HtmlImage();
                imgImage.Src = x.InnerText;
                imgImage.Border = 0;

                imgImage.Style.Add("Cursor", "auto !important");
                imgImage.Style.Add("Top", x.GetAttribute("top") + "px");
                imgImage.Style.Add("Left", x.GetAttribute("left") + "px");
                imgImage.Style.Add("Position", "absolute");

                if (LayUtil.IsNumeric(x.GetAttribute("width")))
                { imgImage.Width = Int32.Parse(x.GetAttribute("width")); }
                if (LayUtil.IsNumeric(x.GetAttribute("height")))
                { imgImage.Height = Int32.Parse(x.GetAttribute("height")); }
                ctl.Controls.Add(imgImage);
                if (x.GetAttribute("tabindex") == "1") { imgImage.Focus(); }
            }
            else if (x.Name.Length >= 5
                && x.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // Any hide value other than "true" lets the button be built.
                if (LayUtil.GetAttribute(x, "hide") != "true")
                {
                    // The current form and brand query values are appended unchanged to each
                    // target URL below.
                    String strForm = LayUtil.GetQueryString(Request, "form");
                    String strBrand = LayUtil.GetQueryString(Request, "brand");

                    // When it is not hidden, sys_button1 always links to LoginUser.aspx.
                    if (x.Name == "sys_button1")
                    {
                        HyperLink hlHyperLink = new HyperLink();
                        hlHyperLink.NavigateUrl = "LoginUser.aspx?form="+ strForm + "&brand=" + strBrand;
                        hlHyperLink.ImageUrl = x.GetAttribute("image");
                        hlHyperLink.ToolTip = LayUtil.RplTm(Application, x.GetAttribute("imagealt"));
                        hlHyperLink.ID = "hl" + x.Name;
                        hlHyperLink.Style.Add("Top", x.GetAttribute("top") + "px");
                        hlHyperLink.Style.Add("Left", x.GetAttribute("left") + "px");
                        hlHyperLink.Style.Add("Position", "absolute");

                        ctl.Controls.Add(hlHyperLink);
                        if (x.GetAttribute("tabindex") == "1") { hlHyperLink.Focus(); }
                    }
                    else if (x.Name == "sys_button2")
                    {
                        // The LoginEUser.aspx link is added only when appallowenduserlogin is the
                        // string "true"; otherwise this element adds no control.
                        if (Application["appallowenduserlogin"] != null
                            && Application["appallowenduserlogin"].ToString() == "true")
                        {
                            HyperLink hlHyperLink = new HyperLink();
                            hlHyperLink.NavigateUrl = "LoginEUser.aspx?form="+ strForm + "&brand=" + strBrand;
                            hlHyperLink.ImageUrl = x.GetAttribute("image");
                            hlHyperLink.ToolTip = LayUtil.RplTm(Application, x.GetAttribute("imagealt"));
                            hlHyperLink.ID = "hl" + x.Name;
                            hlHyperLink.Style.Add("Top", x.GetAttribute("top") + "px");
                            hlHyperLink.Style.Add("Left", x.GetAttribute("left") + "px");
                            hlHyperLink.Style.Add("Position", "absolute");

                            ctl.Controls.Add(hlHyperLink);
                            if (x.GetAttribute("tabindex") == "1") { hlHyperLink.Focus(); }
                        }
                    }
                    else
                    {
                        // Any other sys_b name links to EUserInfo.aspx. It is added only when
                        // LicenseDA.AddNewEUser returns true and both appallowenduserlogin and
                        // appallowenduserselfreg equal "true". The license call runs first on
                        // every request that reaches this branch.
                        if (LicenseDA.AddNewEUser(this.Application)
                            && Application["appallowenduserlogin"] != null
                            && Application["appallowenduserlogin"].ToString() == "true"
                            && Application["appallowenduserselfreg"] != null
                            && Application["appallowenduserselfreg"].ToString() == "true")
                        {
                            HyperLink hlHyperLink = new HyperLink();
                            hlHyperLink.NavigateUrl = "EUserInfo.aspx?form=" + strForm + "&brand=" + strBrand;
                            hlHyperLink.ImageUrl = x.GetAttribute("image");
                            hlHyperLink.ToolTip = LayUtil.RplTm(Application, x.GetAttribute("imagealt"));
                            hlHyperLink.ID = "hl" + x.Name;
                            hlHyperLink.Style.Add("Top", x.GetAttribute("top") + "px");
                            hlHyperLink.Style.Add("Left", x.GetAttribute("left") + "px");
                            hlHyperLink.Style.Add("Position", "absolute");

                            ctl.Controls.Add(hlHyperLink);
                            if (x.GetAttribute("tabindex") == "1") { hlHyperLink.Focus(); }
                        }
                    }
                }
            }
            else
            {
                // Fallback for element names that match no prefix. It builds a single-line text
                // box that uses LayUtil.TextDefWidth when the width is not numeric; unlike the
                // field branch, it never reads height.
                TextBox txtTextBox = new TextBox();
                txtTextBox.Text = strTmp;
                txtTextBox.ID = "text" + x.Name;
                if (LayUtil.IsNumeric(x.GetAttribute("tabindex")))
                { txtTextBox.TabIndex = Int16.Parse(x.GetAttribute("tabindex")); }

                string strWidth = x.GetAttribute("width");
                if (!LayUtil.IsNumeric(strWidth)) { strWidth = LayUtil.TextDefWidth; }
                txtTextBox.Width = new Unit(strWidth + "px");

                txtTextBox.Style.Add("Top", x.GetAttribute("top") + "px");
                txtTextBox.Style.Add("Left", x.GetAttribute("left") + "px");
                txtTextBox.Style.Add("Position", "absolute");

                txtTextBox.Font.Name = x.GetAttribute("font-family");
                txtTextBox.Font.Size = new FontUnit(x.GetAttribute("font-size") + "px");
                txtTextBox.ForeColor = LayUtil.GetColorFrmStr(x.GetAttribute("color"));

                ctl.Controls.Add(txtTextBox);
                if (x.GetAttribute("tabindex") == "1") { txtTextBox.Focus(); }
            }
        }

        sbCss.AppendLine("</style>");

        // The collected dropdown CSS is set as StyleArea's inner HTML, replacing its previous
        // content.
        StyleArea.InnerHtml = sbCss.ToString();
    }
}
