/*
 * Builds a login landing page from the "loginuser" form XML, turning each child element into an
 * absolutely positioned control chosen by the element's name prefix. Page_Init calls MyInit, which
 * loads the XML into xmlForm and has LoadCtrl add the controls to phCtrls and write collected
 * drop-down font CSS into StyleArea. Page_Load then reads the same xmlForm, so the load must
 * succeed first. On the first request it picks the background image and color from the root
 * element or from Application settings. System buttons become image links to LoginUser.aspx,
 * LoginEUser.aspx and EUserInfo.aspx, and the last two are gated by application flags.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using Infragistics.Web.UI.ListControls;

public partial class LoginList : System.Web.UI.Page
{
    /// <summary>
    /// Background image for the page. It is set only on the first request, so it stays empty on
    /// postbacks.
    /// </summary>
    public string strBackImg = "";
    /// <summary>
    /// Background color, chosen the same way as strBackImg from pagecolor or appbackcolor.
    /// </summary>
    public string strBackColor = "";
    public string strNewPK = "";
    /// <summary>
    /// Root element attributes here drive both control layout and page colors; it is filled in
    /// MyInit.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htCols;
    public Hashtable htColSize;


    /// <summary>
    /// The controls are built during init so they exist before view state and posted values are
    /// restored, on postbacks as well as the first request.
    /// </summary>
    private void Page_Init() 
    {
        MyInit();
    }

        
    protected void Page_Load(object sender, EventArgs e)
    {

        // These are plain fields and are not kept across requests, so postbacks leave both empty.
        if (!IsPostBack)
        {
            // GetAttribute returns an empty string for a missing attribute, so a non-empty backimg
            // on the root always wins. For example, with no backimg and appbackimg "bg.gif" the
            // result is "bg.gif"; with neither, the field stays empty. This line assumes the form
            // XML has a root element.
            if (xmlForm.DocumentElement.GetAttribute("backimg").Length > 0)
                strBackImg = xmlForm.DocumentElement.GetAttribute("backimg");
            else
                if ((Application["appbackimg"] != null) && (Application["appbackimg"].ToString().Length > 0))
                    strBackImg = Application["appbackimg"].ToString();

            // Same precedence: pagecolor on the root, then a non-empty appbackcolor, otherwise
            // empty.
            if (xmlForm.DocumentElement.GetAttribute("pagecolor").Length > 0)
                strBackColor = xmlForm.DocumentElement.GetAttribute("pagecolor");
            else
                if ((Application["appbackcolor"] != null) && (Application["appbackcolor"].ToString().Length > 0))
                    strBackColor = Application["appbackcolor"].ToString();
        }
    }
    private void MyInit()
    {


        // xmlForm must be loaded before LoadCtrl, which reads it, and before Page_Load.
        xmlForm = FormXMLUtil.LoadFormXML("loginuser");
        LoadCtrl();

    }
    private void LoadCtrl()
    {
        // Every generated control is added to phCtrls.
        Control ctrlInsert = phCtrls;
        // Collects CSS from the drop-down branch; the closing tag is appended after the loop.
        StringBuilder sbStyle = new StringBuilder("<style type=\"text/css\">");
        // With no root element nothing is built, and StyleArea is left unchanged.
        if (xmlForm.DocumentElement == null) return;
        // Each child node is cast to XmlElement, so a comment or text node directly under the root
        // fails the cast. Branches test case-insensitive name prefixes in order, and each is
        // guarded by a length check so short names do not make Substring throw. A name that
        // matches none becomes a plain text box.
        foreach (XmlElement thisNode in xmlForm.DocumentElement.ChildNodes)
        {
            // Nothing in the loop assigns this, so every field-type control is created with empty
            // content.
            string value = "";
            //create new label control for each element of form type "label"
            if (thisNode.Name.Length >= 5 && thisNode.Name.Substring(0, 5).ToLower() == "label")
            {
                // Label text is the element's inner text passed through LayUtil.RplTm.
                Label wl = new Label();
                wl.Text = LayUtil.RplTm(Application, thisNode.InnerText);
                wl.ID = "lb" + thisNode.Name;
                // Top and left are taken from the attributes as pixel offsets, and absolute
                // positioning places the label by them. A missing attribute yields just "px".
                wl.Style["Top"] = thisNode.GetAttribute("top") + "px";
                wl.Style["Left"] = thisNode.GetAttribute("left") + "px";
                wl.Style["Position"] = "absolute";
                wl.Font.Name = thisNode.GetAttribute("font-family");
                wl.Font.Size = new FontUnit(thisNode.GetAttribute("font-size") + "px");
                wl.ForeColor = LayUtil.GetColorFrmStr(thisNode.GetAttribute("color"));

                // Bold applies only when font-bold is exactly "true".
                if (thisNode.GetAttribute("font-bold") == "true")
                {
                    wl.Font.Bold = true;
                }
                ctrlInsert.Controls.Add(wl);
                // Focus goes to an element whose tabindex is exactly "1"; labels set no TabIndex
                // but still take this focus call.
                if (thisNode.GetAttribute("tabindex") == "1")
                {
                    wl.Focus();
                }
            }
            else if (thisNode.Name.Length >= 13 && thisNode.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                // Read-only fields render as labels that show value rather than the element's
                // text, and they ignore font-bold.
                Label wl = new Label();
                wl.Text = LayUtil.RplTm(Application, value);
                wl.ID = "lb" + thisNode.Name;
                wl.Style["Top"] = thisNode.GetAttribute("top") + "px";
                wl.Style["Left"] = thisNode.GetAttribute("left") + "px";
                wl.Style["Position"] = "absolute";
                wl.Font.Name = thisNode.GetAttribute("font-family");
                wl.Font.Size = new FontUnit(thisNode.GetAttribute("font-size") + "px");
                wl.ForeColor = LayUtil.GetColorFrmStr(thisNode.GetAttribute("color"));
                ctrlInsert.Controls.Add(wl);
                if (thisNode.GetAttribute("tabindex") == "1")
                {
                    wl.Focus();
                }
            }
            //create new hyperlink control for each element of form type "hyperlink"
            else if (thisNode.Name.Length >= 9 && thisNode.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                // Target and url are copied from the attributes as given.
                HyperLink hl = new HyperLink();
                hl.Target = thisNode.GetAttribute("target");
                hl.NavigateUrl = thisNode.GetAttribute("url");
                // A non-empty image attribute makes this an image link with a tooltip; otherwise
                // it is a text link styled from the font attributes.
                if (thisNode.GetAttribute("image") != "")
                {
                    hl.ImageUrl = thisNode.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, thisNode.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, thisNode.InnerText);
                    hl.Font.Name = thisNode.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(thisNode.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(thisNode.GetAttribute("color"));
                }
                // IDs are a prefix plus the element name, so two elements with the same name and
                // prefix would produce clashing control IDs.
                hl.ID = "hl" + thisNode.Name;
                hl.Style["Top"] = thisNode.GetAttribute("top") + "px";
                hl.Style["Left"] = thisNode.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";
                ctrlInsert.Controls.Add(hl);
                if (thisNode.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
            }
            else if (thisNode.Name.Length >= 5 && thisNode.Name.Substring(0, 5).ToLower() == "field")
            {

                //database combobox drop down list
                if (thisNode.Name.Length >= 6 && thisNode.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    // Any name starting with fieldc becomes a drop-down. This is checked before
                    // htmleditor, so such an element ignores that attribute.
                    Infragistics.Web.UI.ListControls.WebDropDown c = new Infragistics.Web.UI.ListControls.WebDropDown();
                    c.ID = "dd" + thisNode.Name;
                    // Only a numeric tabindex is applied; other values leave the control's
                    // default.
                    if (LayUtil.IsNumeric(thisNode.GetAttribute("tabindex")))
                    {
                        c.TabIndex = short.Parse(thisNode.GetAttribute("tabindex"));
                    }
                    string strwidth = thisNode.GetAttribute("width");
                    // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
                    if (!LayUtil.IsNumeric(strwidth)) strwidth = LayUtil.DDDefWidth;
                    c.Width = new Unit(strwidth + "px");
                    // The drop-down font is expressed as CSS collected in sbStyle and written once
                    // after the loop.
                    sbStyle.Append(
                        LayUtil.GetDropDownFontCss(c, thisNode.GetAttribute("font-family"), thisNode.GetAttribute("font-size") + "px"));

                    c.Style["Top"] = thisNode.GetAttribute("top") + "px";
                    c.Style["Left"] = thisNode.GetAttribute("left") + "px";
                    c.Style["Position"] = "absolute";
                    // Lower drop-downs get a lower z-index so the lists of higher ones open on
                    // top: top 100 gives 19900 and top 300 gives 19700. A top that does not parse
                    // as an integer keeps 20000.
                    string strZIndex = "20000";
                    string strtop = thisNode.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strtop, out nTop))
                    {
                        strZIndex = (20000 - nTop).ToString();
                    }
                    c.Style["Z-Index"] = strZIndex;
                    c.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    c.DropDownContainerHeight = new Unit("0px");
                    c.Font.Name = thisNode.GetAttribute("font-family");
                    c.Font.Size = new FontUnit(thisNode.GetAttribute("font-size") + "px");
                    c.ForeColor = LayUtil.GetColorFrmStr(thisNode.GetAttribute("color"));
                    if (value != "")
                    {
                        c.SelectedValue = value;
                    }
                    ctrlInsert.Controls.Add(c);
                    if (thisNode.GetAttribute("tabindex") == "1")
                    {
                        c.Focus();
                    }

                }
                //new text editor
                else if (thisNode.GetAttribute("htmleditor") == "true")
                {
                    // LayUtil.CreateHTMLEditor builds the editor from the element, and its content
                    // starts as value.
                    Telerik.Web.UI.RadEditor t = LayUtil.CreateHTMLEditor(this.Page, thisNode);
                    t.Content = value;

                    //Homegrown positioning
                    HtmlGenericControl div = new HtmlGenericControl("div");
                    // The editor is placed by positioning this wrapping div, not the editor
                    // itself.
                    div.Style["Top"] = thisNode.GetAttribute("top") + "px";
                    div.Style["Left"] = thisNode.GetAttribute("left") + "px";
                    div.Style["Position"] = "absolute";

                    div.Controls.Add(t);
                    ctrlInsert.Controls.Add(div);
                    //set the focus if this is the first tab control
                    if (thisNode.GetAttribute("tabindex") == "1")
                    {
                        t.Focus();
                    }
                }
                //new text box control, fixed or multiline
                else
                {

                    TextBox tb = new TextBox();
                    // Text box IDs are "text" plus the element name.
                    tb.ID = "text" + thisNode.Name;
                    if (LayUtil.IsNumeric(thisNode.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = short.Parse(thisNode.GetAttribute("tabindex"));
                    }
                    tb.Style["Top"] = thisNode.GetAttribute("top") + "px";
                    tb.Style["Left"] = thisNode.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";
                    tb.Font.Name = thisNode.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(thisNode.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(thisNode.GetAttribute("color"));
                    string strwidth = thisNode.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strwidth)) strwidth = LayUtil.TextDefWidth;
                    tb.Width = new Unit(strwidth + "px");

                    string strheight = thisNode.GetAttribute("height");
                    // A numeric height switches the box to multi-line at 16 pixels per unit, so
                    // height 5 gives 80px. Without a numeric height the box stays single-line.
                    if (LayUtil.IsNumeric(strheight))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit((int.Parse(strheight) * 16).ToString() + "px");
                    }
                    tb.Text = value;
                    ctrlInsert.Controls.Add(tb);
                    if (thisNode.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }
                }
            }
            //image
            else if (thisNode.Name.Length >= 5 && thisNode.Name.Substring(0, 5).ToLower() == "image")
            {
                // The image source is the element's inner text; width and height are set only when
                // numeric.
                HtmlImage img = new HtmlImage();
                img.Src = thisNode.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = thisNode.GetAttribute("top") + "px";
                img.Style["Left"] = thisNode.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(thisNode.GetAttribute("width")))
                {
                    img.Width = int.Parse(thisNode.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(thisNode.GetAttribute("height")))
                {
                    img.Height = int.Parse(thisNode.GetAttribute("height"));
                }
                ctrlInsert.Controls.Add(img);
                if (thisNode.GetAttribute("tabindex") == "1")
                {
                    img.Focus();


                }
            }
            //button
            else if (thisNode.Name.Length >= 5 && thisNode.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // A sys_b element with hide="true" is skipped entirely.
                if (LayUtil.GetAttribute(thisNode, "hide") == "true") continue;

                // The incoming form and brand query values are forwarded to each target page:
                // form=a and brand=b give LoginUser.aspx?form=a&brand=b.
                string q = LayUtil.GetQueryString(Request, "form");
                string b = LayUtil.GetQueryString(Request, "brand");

                // Button names are matched exactly and case-sensitively; any other sys_b name
                // produces nothing.
                if (thisNode.Name == "sys_button1")
                {
                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = "LoginUser.aspx?form=" + q +
                    "&brand=" + b;
                    hl.ImageUrl = thisNode.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, thisNode.GetAttribute("imagealt"));
                    hl.ID = "hl" + thisNode.Name;
                    hl.Style["Top"] = thisNode.GetAttribute("top") + "px";
                    hl.Style["Left"] = thisNode.GetAttribute("left") + "px";
                    hl.Style["Position"] = "absolute";
                    ctrlInsert.Controls.Add(hl);
                    if (thisNode.GetAttribute("tabindex") == "1")
                    {
                        hl.Focus();
                    }
                }
                else if (thisNode.Name == "sys_button2")
                {
                    // Shown only when appallowenduserlogin is the string "true"; a missing or
                    // different value hides the link.
                    if (Application["appallowenduserlogin"] != null &&
                        Application["appallowenduserlogin"].ToString() == "true")
                    {
                        HyperLink hl = new HyperLink();
                        hl.NavigateUrl = "LoginEUser.aspx?form=" + q +
                        "&brand=" + b;
                        hl.ImageUrl = thisNode.GetAttribute("image");
                        hl.ToolTip = LayUtil.RplTm(Application, thisNode.GetAttribute("imagealt"));
                        hl.ID = "hl" + thisNode.Name;
                        hl.Style["Top"] = thisNode.GetAttribute("top") + "px";
                        hl.Style["Left"] = thisNode.GetAttribute("left") + "px";
                        hl.Style["Position"] = "absolute";
                        ctrlInsert.Controls.Add(hl);
                        if (thisNode.GetAttribute("tabindex") == "1")
                        {
                            hl.Focus();
                        }
                    }
                }
                else if (thisNode.Name == "sys_button3")
                {
                    // LicenseDA.AddNewEUser is consulted first, and false skips the button before
                    // the application flags are checked.
                    bool bEUser = LicenseDA.AddNewEUser(Application);
                    if (!bEUser) continue;

                    // Both appallowenduserlogin and appallowenduserselfreg must be exactly "true"
                    // for the link to appear.
                    if (Application["appallowenduserlogin"] != null &&
                        Application["appallowenduserlogin"].ToString() == "true" &&
                        Application["appallowenduserselfreg"] != null &&
                        Application["appallowenduserselfreg"].ToString() == "true")
                    {
                        HyperLink hl = new HyperLink();
                        hl.NavigateUrl = "EUserInfo.aspx?form=" + q +
                        "&brand=" + b;
                        hl.ImageUrl = thisNode.GetAttribute("image");
                        hl.ToolTip = LayUtil.RplTm(Application, thisNode.GetAttribute("imagealt"));
                        hl.ID = "hl" + thisNode.Name;
                        hl.Style["Top"] = thisNode.GetAttribute("top") + "px";
                        hl.Style["Left"] = thisNode.GetAttribute("left") + "px";
                        hl.Style["Position"] = "absolute";
                        ctrlInsert.Controls.Add(hl);
                        if (thisNode.GetAttribute("tabindex") == "1")
                        {
                            hl.Focus();
                        }
                    }
                }
            }
            else
            {
                // An element matching no prefix becomes a single-line text box, without the height
                // handling of field elements.
                TextBox tb = new TextBox();
                tb.Text = value;
                tb.ID = "text" + thisNode.Name;
                if (LayUtil.IsNumeric(thisNode.GetAttribute("tabindex")))
                {
                    tb.TabIndex = short.Parse(thisNode.GetAttribute("tabindex"));
                }
                string strwidth = thisNode.GetAttribute("width");
                if (!LayUtil.IsNumeric(strwidth)) strwidth = LayUtil.TextDefWidth;
                tb.Width = new Unit(strwidth + "px");
                tb.Style["Top"] = thisNode.GetAttribute("top") + "px";
                tb.Style["Left"] = thisNode.GetAttribute("left") + "px";
                tb.Style["Position"] = "absolute";
                tb.Font.Name = thisNode.GetAttribute("font-family");
                tb.Font.Size = new FontUnit(thisNode.GetAttribute("font-size") + "px");
                tb.ForeColor = LayUtil.GetColorFrmStr(thisNode.GetAttribute("color"));
                ctrlInsert.Controls.Add(tb);
                if (thisNode.GetAttribute("tabindex") == "1")
                {
                    tb.Focus();
                }
            }
        }
        // The style block is written even when no drop-down added any CSS.
        sbStyle.AppendLine("</style>");
        StyleArea.InnerHtml = sbStyle.ToString();
    }
}
