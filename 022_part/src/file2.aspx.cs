/*
 * Builds a standalone end-user login page from an XML layout and signs the user in. On every
 * request Page_Load saves the query string values in view state, turns the client time-zone offset
 * into a session value, then calls MyInit. MyInit loads the layout and has LoadCtrl add one
 * absolutely positioned control to phCtrls for each recognised XML child element. LoadCtrl stores
 * the IDs of the username and password boxes in view state. The two image-button handlers read
 * those IDs back to find the boxes, check the account against the user data and either LDAP or the
 * stored password, then fill session state and redirect, with ShowMsg reporting any failure in a
 * dialog.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;

public partial class LoginEUser : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Layout document for the page, loaded by MyInit on every request. Its root element's children
    /// drive LoadCtrl, and its root attributes supply the background settings.
    /// </summary>
    public System.Xml.XmlDocument xmlForm;
    public System.Collections.Hashtable htCols;
    public System.Collections.Hashtable htColSize;
    /// <summary>
    /// strBackImg and strBackColor are set in Page_Load on the first request only. The root
    /// attribute wins and the application-level value is the fallback; with neither, they stay
    /// empty.
    /// </summary>
    public string strBackImg = "",
        strBackColor = "",
        strNewPK = "",
        UserUrl = "";
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    /// <summary>
    /// Holds a client time-zone offset as a whole number of minutes, which Page_Load turns into
    /// Session["UtcTimeset"].
    /// </summary>
    protected System.Web.UI.WebControls.HiddenField HiddenFieldClientTime;
    protected System.Web.UI.ScriptManager ScriptManager1;
    /// <summary>
    /// Container that receives every control LoadCtrl builds; the click handlers search it with
    /// FindControl.
    /// </summary>
    protected System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected System.Web.UI.WebControls.Label lbMsg;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    /// <summary>
    /// Receives the style block that LoadCtrl assembles from the drop-down font rules.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected System.Web.UI.HtmlControls.HtmlForm form1;


    void Page_Init()
    {
        if (!IsPostBack)
        {
        }
    }

    /// <summary>
    /// Runs on every request, including postbacks, so the dynamic controls and their click handlers
    /// are rebuilt before postback events are raised. The colour, image and dialog defaults are
    /// applied only on the first request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        this.SaveQueryStr();

        // Both session values are cleared on each load, so UtcTimeset only holds a value when the
        // hidden field arrived with content on this request.
        Session["cultureInfo"] = null;
        Session["UtcTimeset"] = null;

        if (!string.IsNullOrEmpty(HiddenFieldClientTime.Value))
        {
            DateTime timeServer = DateTime.Now;
            DateTime timeServerUTC = DateTime.UtcNow;
            // Server local offset from UTC; for a server at UTC+8 this is +8 hours.
            TimeSpan diffServerUTC = timeServer - timeServerUTC;

            DateTime timeClientUTC = DateTime.Now;
            // Convert.ToInt32 throws a FormatException if the field holds text that is not a whole
            // number.
            int clientUtcOffset = Convert.ToInt32(HiddenFieldClientTime.Value);
            TimeSpan diffTimeClientUTCOffset = TimeSpan.FromMinutes(clientUtcOffset);
            // Negated sum of the server offset and the client minutes. Example: a server at UTC+8
            // (480 minutes) with a client value of -480 gives -(480 - 480) = 0, which is stored as
            // "+0". The same server with a client value of 300 gives -(780) minutes, so Hours is
            // -13, Minutes is 0 and "-780" is stored.
            TimeSpan diffNow = -(diffServerUTC + diffTimeClientUTCOffset);
            int NoOfHour = diffNow.Hours;
            // Hours and Minutes carry the same sign, so combining them gives total minutes while
            // dropping any whole days.
            int NoOfMins = (NoOfHour * 60) + diffNow.Minutes;
            String strDiff = NoOfMins.ToString();
            // A zero result is stored as "+0" rather than "0". Any other value is stored as the
            // plain signed number of minutes, with no plus sign for positive results.
            if (strDiff != "" && strDiff != "0")
            {
                Session["UtcTimeset"] = strDiff;
            }
            else
            {
                Session["UtcTimeset"] = "+0";
            }
        }

		// MyInit must run before the first-load block below, because that block reads the root
		// attributes of xmlForm.
		MyInit();
        if (!this.IsPostBack)
        {
            if (xmlForm.DocumentElement.GetAttribute("backimg").Length > 0)
                strBackImg = xmlForm.DocumentElement.GetAttribute("backimg");
            else if (Application["appbackimg"] != null && Application["appbackimg"].ToString().Length > 0)
                strBackImg = Application["appbackimg"].ToString();

            if (xmlForm.DocumentElement.GetAttribute("pagecolor").Length > 0)
                strBackColor = xmlForm.DocumentElement.GetAttribute("pagecolor");
            else if (Application["appbackcolor"] != null && Application["appbackcolor"].ToString().Length > 0)
                strBackColor = Application["appbackcolor"].ToString();

            // Keeps the message dialog closed on the first view; ShowMsg opens it later.
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }
    }

    /// <summary>
    /// Copies the form, brand and pwdprompt query values into view state so LoadCtrl and the
    /// handlers can read them. It runs on each load, so a postback reads them again from the same
    /// URL.
    /// </summary>
    private void SaveQueryStr()
    {
        this.ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        this.ViewState["brand"] = LayUtil.GetQueryString(Request, "brand");
        this.ViewState["pwdprompt"] = LayUtil.GetQueryString(Request, "pwdprompt");
    }

    /// <summary>
    /// Loads the layout named "standaloneloginenduser", builds the controls from it, then applies
    /// the application font to the message dialog. The order matters because LoadCtrl iterates
    /// xmlForm.
    /// </summary>
    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadFormXML("standaloneloginenduser");
        LoadCtrl();
        LayUtil.SetFont(dialogMsg, Application);
    }

    /// <summary>
    /// Walks each child of the layout root and picks a control by the element name's prefix,
    /// case-insensitively, in this order: label, readonlyfield, hyperlink, field (with fieldc as a
    /// drop-down), image, sys_b, then other sys_ names. Each control is placed absolutely from the
    /// element's top and left attributes in pixels, and an element with tabindex "1" takes initial
    /// focus. Elements matching none of the prefixes add nothing.
    /// </summary>
    private void LoadCtrl()
    {
        Control formControl;
        StringBuilder sbGridHeaderStyle;
        Label lb;
        formControl = phCtrls;
        // Collects font CSS for each drop-down. The block is closed and written to StyleArea after
        // the loop, even when login is disabled and no rules were added.
        sbGridHeaderStyle = new StringBuilder("<style type=\"text/css\">");

// Only the exact string "true" enables the layout; a missing or different value falls through to
// the disabled notice.
if (Application["appallowenduserlogin"] != null && Application["appallowenduserlogin"].ToString() == "true")
{
        // Each child is cast to XmlElement, so the layout root must hold only element children; a
        // comment or text node there throws InvalidCastException.
        foreach (XmlElement eleRef in xmlForm.DocumentElement.ChildNodes)
        {
            string value = "";
            // The length check guards Substring, which throws when the name is shorter than the
            // prefix.
            if (eleRef.Name.Length >= 5 && eleRef.Name.Substring(0, 5).ToLower() == "label")
            {
                lb = new Label();
                // Label text is the element's inner text passed through LayUtil.RplTm with the
                // application state.
                lb.Text = LayUtil.RplTm(Application, eleRef.InnerText);
                lb.ID = "lb" + eleRef.Name;
                lb.Style["Top"] = eleRef.GetAttribute("top") + "px";
                lb.Style["Left"] = eleRef.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = eleRef.GetAttribute("font-family");
                // font-size is a bare number in the XML and "px" is appended, so "12" becomes
                // 12px.
                lb.Font.Size = new FontUnit(eleRef.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(eleRef.GetAttribute("color"));
                if (eleRef.GetAttribute("font-bold") == "true")
                {
                    lb.Font.Bold = true;
                }
                formControl.Controls.Add(lb);

                // Only the literal tabindex "1" sets focus; labels get no TabIndex of their own.
                if (eleRef.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (eleRef.Name.Length >= 13 && eleRef.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                // Same layout as a label, but the text comes from value rather than the element's
                // inner text, and no bold option is read.
                lb = new Label();
                lb.Text = LayUtil.RplTm(Application, value);
                lb.ID = "lb" + eleRef.Name;
                lb.Style["Top"] = eleRef.GetAttribute("top") + "px";
                lb.Style["Left"] = eleRef.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = eleRef.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(eleRef.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(eleRef.GetAttribute("color"));
                formControl.Controls.Add(lb);
                if (eleRef.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (eleRef.Name.Length >= 9 && eleRef.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                // Target and URL come straight from the attributes. An image attribute turns this
                // into an image link with the imagealt text as tooltip; otherwise the inner text
                // is shown with the element's font settings.
                var link = new HyperLink();
                link.Target = eleRef.GetAttribute("target");
                link.NavigateUrl = eleRef.GetAttribute("url");

                if (eleRef.GetAttribute("image") != "")
                {
                    link.ImageUrl = eleRef.GetAttribute("image");
                    link.ToolTip = LayUtil.RplTm(Application, eleRef.GetAttribute("imagealt"));
                }
                else
                {
                    link.Text = LayUtil.RplTm(Application, eleRef.InnerText);
                    link.Font.Name = eleRef.GetAttribute("font-family");
                    link.Font.Size = new FontUnit(eleRef.GetAttribute("font-size") + "px");
                    link.ForeColor = LayUtil.GetColorFrmStr(eleRef.GetAttribute("color"));
                }
                link.ID = "hl" + eleRef.Name;
                link.Style["Top"] = eleRef.GetAttribute("top") + "px";
                link.Style["Left"] = eleRef.GetAttribute("left") + "px";
                link.Style["Position"] = "absolute";
                formControl.Controls.Add(link);
                if (eleRef.GetAttribute("tabindex") == "1")
                {
                    link.Focus();
                }
            }
            else if (eleRef.Name.Length >= 5 && eleRef.Name.Substring(0, 5).ToLower() == "field")
            {
                // fieldc is tested first because every fieldc name also starts with field.
                if (eleRef.Name.Length >= 6 && eleRef.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    var dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    dd.ID = "dd" + eleRef.Name;
                    // tabindex is applied only when LayUtil.IsNumeric accepts it; short.Parse
                    // still throws for a numeric value outside the short range.
                    if (LayUtil.IsNumeric(eleRef.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(eleRef.GetAttribute("tabindex"));
                    }

                    // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
                    string strWidth = eleRef.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    sbGridHeaderStyle.Append(LayUtil.GetDropDownFontCss(dd, eleRef.GetAttribute("font-family"), eleRef.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = eleRef.GetAttribute("top") + "px";
                    dd.Style["Left"] = eleRef.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    // The z-order is 20000 minus the top position, so a drop-down higher on the
                    // page sits above lower ones and its open list is not covered by them. A top
                    // of 100 gives 19900; a top that does not parse as an int keeps 20000.
                    string strZindex = "20000";
                    string strTop = eleRef.GetAttribute("top");
                    int intTop = 0;
                    if (int.TryParse(strTop, out intTop))
                    {
                        strZindex = (20000 - intTop).ToString();
                    }

                    dd.Style["Z-Index"] = strZindex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    // The container height starts at 0px, while the maximum height comes from
                    // LayUtil.DropDownMaxHeight.
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = eleRef.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(eleRef.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(eleRef.GetAttribute("color"));
                    if (value != "")
                    {
                        dd.SelectedValue = value;
                    }
                    formControl.Controls.Add(dd);

                    if (eleRef.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    // check data type
                    string strType = DataDesignDA.GetFieldType("euser", eleRef.InnerText);
                    // An empty type from DataDesignDA.GetFieldType for the inner text under
                    // "euser" skips the element, so no control is made.
                    if (strType == "")
                    {
                        continue;
                    }

                    // The htmleditor flag is checked before the type, so it wins even for DateTime
                    // columns. The editor is wrapped in a div because the positioning style is set
                    // on the div.
                    if (eleRef.GetAttribute("htmleditor") == "true")
                    {
                        var htmlEditor = LayUtil.CreateHTMLEditor(this.Page, eleRef);
                        htmlEditor.Content = value;
                        var divHTML = new HtmlGenericControl("div");
                        divHTML.Style["Top"] = eleRef.GetAttribute("top") + "px";
                        divHTML.Style["Left"] = eleRef.GetAttribute("left") + "px";
                        divHTML.Style["Position"] = "absolute";
                        divHTML.Controls.Add(htmlEditor);
                        formControl.Controls.Add(divHTML);

                        if (eleRef.GetAttribute("tabindex") == "1")
                        {
                            htmlEditor.Focus();
                        }
                    }
                    else if (strType == "DateTime")
                    {
                        string strWidth = eleRef.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.DatePickerDefWidth;
                        }

                        var dp = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                        dp.Width = new Unit(strWidth + "px");
                        dp.ID = "datepicker" + eleRef.Name;
                        // "g" is the current culture's general short date and short time pattern,
                        // used for both display and editing.
                        dp.DisplayModeFormat = "g";
                        dp.EditModeFormat = "g";
                        dp.Font.Name = eleRef.GetAttribute("font-family");
                        dp.Font.Size = new FontUnit(eleRef.GetAttribute("font-size") + "px");
                        dp.ForeColor = LayUtil.GetColorFrmStr(eleRef.GetAttribute("color"));
                        dp.Style["Top"] = eleRef.GetAttribute("top") + "px";
                        dp.Style["Left"] = eleRef.GetAttribute("left") + "px";
                        dp.Style["Position"] = "absolute";
                        dp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                        if (value != "")
                        {
                            // DateTime.Parse uses the current culture and throws on text it cannot
                            // read.
                            var dateval = DateTime.Parse(value);
                            dp.Value = dateval;
                        }
                        else
                        {
                            // With no value, autopopulate "true" fills in the current server time;
                            // otherwise the picker is made nullable and left blank.
                            if (eleRef.GetAttribute("autopopulate") == "true")
                            {
                                var dateval = DateTime.Now;
                                dp.Value = dateval;
                            }
                            else
                            {
                                dp.Nullable = true;
                                dp.Value = null;
                            }
                        }

                        formControl.Controls.Add(dp);

                        // Here TabIndex is set after the picker is added to the container, unlike
                        // the other controls; the resulting value is the same.
                        if (LayUtil.IsNumeric(eleRef.GetAttribute("tabindex")))
                        {
                            dp.TabIndex = short.Parse(eleRef.GetAttribute("tabindex"));
                        }

                        if (eleRef.GetAttribute("tabindex") == "1")
                        {
                            dp.Focus();
                        }
                    }
                    else
                    {
                        TextBox tx;
                        tx = new TextBox();
                        tx.ID = "text" + eleRef.Name;

                        if (LayUtil.IsNumeric(eleRef.GetAttribute("tabindex")))
                        {
                            tx.TabIndex = short.Parse(eleRef.GetAttribute("tabindex"));
                        }

                        tx.Style["Top"] = eleRef.GetAttribute("top") + "px";
                        tx.Style["Left"] = eleRef.GetAttribute("left") + "px";
                        tx.Style["Position"] = "absolute";
                        tx.Font.Name = eleRef.GetAttribute("font-family");
                        tx.Font.Size = new FontUnit(eleRef.GetAttribute("font-size") + "px");
                        tx.ForeColor = LayUtil.GetColorFrmStr(eleRef.GetAttribute("color"));

                        string strWidth = eleRef.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }

                        tx.Width = new Unit(strWidth + "px");
                        // A numeric height is a number of text rows at 16px each, so height "3"
                        // gives a 48px multi-line box. Without it the box stays single-line.
                        string strHeight = eleRef.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tx.TextMode = TextBoxMode.MultiLine;
                            tx.Height = new Unit(((int.Parse(strHeight) * 16)).ToString() + "px");
                        }
                        // Decimal columns show numeric values with two decimals, parsed through
                        // float: "12.5" becomes "12.50".
                        if (strType == "Decimal")
                        {
                            if (LayUtil.IsNumeric(value))
                            {
                                value = string.Format("{0:F2}", float.Parse(value));
                            }
                        }

                        tx.Text = value;

                        formControl.Controls.Add(tx);

                        if (eleRef.GetAttribute("tabindex") == "1")
                        {
                            tx.Focus();
                        }
                    }
                }
            }
            else if (eleRef.Name.Length >= 5 && eleRef.Name.Substring(0, 5).ToLower() == "image")
            {
                var img = new HtmlImage();
                // The inner text is the image source. Width and height are set only when numeric;
                // otherwise the browser uses the image's own size.
                img.Src = eleRef.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = eleRef.GetAttribute("top") + "px";
                img.Style["Left"] = eleRef.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";

                if (LayUtil.IsNumeric(eleRef.GetAttribute("width")))
                {
                    img.Width = int.Parse(eleRef.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(eleRef.GetAttribute("height")))
                {
                    img.Height = int.Parse(eleRef.GetAttribute("height"));
                }
                formControl.Controls.Add(img);

                if (eleRef.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }
            }
            else if (eleRef.Name.Length >= 5 && eleRef.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // An element whose hide attribute, read through LayUtil.GetAttribute, is "true" is
                // omitted.
                if (LayUtil.GetAttribute(eleRef, "hide") == "true")
                {
                    continue;
                }

                // The form and brand values saved by SaveQueryStr are passed on to the
                // registration link below.
                string strForm = "";
                string strBrand = "";
                if (this.ViewState["form"] != null)
                {
                    strForm = this.ViewState["form"].ToString();
                }
                if (this.ViewState["brand"] != null)
                {
                    strBrand = this.ViewState["brand"].ToString();
                }

                // The exact names sys_button1 and sys_button2 become image buttons wired to their
                // handlers; any other sys_b name is treated as the self-registration link.
                if (eleRef.Name == "sys_button1")
                {
                    var img = new ImageButton();
                    img.ImageUrl = eleRef.GetAttribute("image");
                    // The handler is attached in LoadCtrl on every request. Because Page_Load
                    // rebuilds the button on postback, its Click event can be raised.
                    img.Click += new System.Web.UI.ImageClickEventHandler(sys_button1_Click);
                    img.ToolTip = LayUtil.RplTm(Application, eleRef.GetAttribute("imagealt"));
                    img.AlternateText = LayUtil.RplTm(Application, eleRef.GetAttribute("imagealt"));
                    img.Style["cursor"] = "hand";
                    img.Style["Top"] = eleRef.GetAttribute("top") + "px";
                    img.Style["Left"] = eleRef.GetAttribute("left") + "px";
                    img.Style["Position"] = "absolute";
                    formControl.Controls.Add(img);
                    if (eleRef.GetAttribute("tabindex") == "1")
                    {
                        img.Focus();
                    }
                }
                else if (eleRef.Name == "sys_button2")
                {
                    var img = new ImageButton();
                    img.ImageUrl = eleRef.GetAttribute("image");
                    img.Click += new System.Web.UI.ImageClickEventHandler(sys_button2_Click);
                    img.ToolTip = LayUtil.RplTm(Application, eleRef.GetAttribute("imagealt"));
                    img.AlternateText = LayUtil.RplTm(Application, eleRef.GetAttribute("imagealt"));
                    img.Style["cursor"] = "hand";
                    img.Style["Top"] = eleRef.GetAttribute("top") + "px";
                    img.Style["Left"] = eleRef.GetAttribute("left") + "px";
                    img.Style["Position"] = "absolute";
                    formControl.Controls.Add(img);
                    if (eleRef.GetAttribute("tabindex") == "1")
                    {
                        img.Focus();
                    }
                }
                else if (LicenseDA.AddNewEUser(Application))
                {
                    // New Button only appear if not expired

                    // Option to allow user to self create account
                    if (Application["appallowenduserselfreg"] != null && Application["appallowenduserselfreg"].ToString() == "true")
                    {
                        var link = new HyperLink();
                        // The registration page receives the same form and brand values this page
                        // was opened with.
                        link.NavigateUrl = "EUserInfo.aspx?form=" + strForm + "&brand=" + strBrand;
                        link.ImageUrl = eleRef.GetAttribute("image");
                        link.ToolTip = LayUtil.RplTm(Application, eleRef.GetAttribute("imagealt"));
                        link.ID = "hl" + eleRef.Name;
                        link.Style["Top"] = eleRef.GetAttribute("top") + "px";
                        link.Style["Left"] = eleRef.GetAttribute("left") + "px";
                        link.Style["Position"] = "absolute";
                        formControl.Controls.Add(link);
                        if (eleRef.GetAttribute("tabindex") == "1")
                        {
                            link.Focus();
                        }
                    }
                }
            }
            else
            {
                // Initial text for the password and username boxes, taken from view state; a
                // missing key leaves the box empty.
                string strUserPrompt = "";
                string strPwdPrompt = "";
                if (this.ViewState["userprompt"] != null)
                {
                    strUserPrompt = this.ViewState["userprompt"].ToString();
                }
                if (this.ViewState["pwdprompt"] != null)
                {
                    strPwdPrompt = this.ViewState["pwdprompt"].ToString();
                }

                // Inside this branch the inner text, not the name, picks the control: sys_userpwd
                // gives a password box, sys_username a login-name box, and anything else a plain
                // text box.
                if (eleRef.Name.Length >= 4 && eleRef.Name.Substring(0, 4).ToLower() == "sys_") // System Parameters start with sys_
                {
                    if (eleRef.InnerText == "sys_userpwd")
                    {
                        TextBox tx;
                        tx = new TextBox();
                        tx.TextMode = TextBoxMode.Password;
                        tx.ID = "text" + eleRef.Name;
                        // The generated ID is stored so sys_button1_Click and sys_button2_Click
                        // can find the box with FindControl; without it, they read an empty
                        // password.
                        this.ViewState["sys_userpwd"] = tx.ID;

                        if (LayUtil.IsNumeric(eleRef.GetAttribute("tabindex")))
                        {
                            tx.TabIndex = short.Parse(eleRef.GetAttribute("tabindex"));
                        }

                        tx.Style["Top"] = eleRef.GetAttribute("top") + "px";
                        tx.Style["Left"] = eleRef.GetAttribute("left") + "px";
                        tx.Style["Position"] = "absolute";
                        tx.Font.Name = eleRef.GetAttribute("font-family");
                        tx.Font.Size = new FontUnit(eleRef.GetAttribute("font-size") + "px");
                        tx.ForeColor = LayUtil.GetColorFrmStr(eleRef.GetAttribute("color"));

                        string strWidth = eleRef.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tx.Width = new Unit(strWidth + "px");

                        string strHeight = eleRef.GetAttribute("height");
                        // A numeric height sets the 16px-per-row height but keeps password mode
                        // rather than switching to multi-line.
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tx.TextMode = TextBoxMode.Password;
                            tx.Height = new Unit(((int.Parse(strHeight) * 16)).ToString() + "px");
                        }
                        tx.Text = strPwdPrompt;

                        formControl.Controls.Add(tx);

                        if (eleRef.GetAttribute("tabindex") == "1")
                        {
                            tx.Focus();
                        }
                    }
                    else if (eleRef.InnerText == "sys_username")
                    {
                        TextBox tx;
                        tx = new TextBox();
                        tx.ID = "text" + eleRef.Name;
                        // Stored for the handlers, in the same way as the password box ID.
                        this.ViewState["sys_username"] = tx.ID;

                        if (LayUtil.IsNumeric(eleRef.GetAttribute("tabindex")))
                        {
                            tx.TabIndex = short.Parse(eleRef.GetAttribute("tabindex"));
                        }

                        tx.Style["Top"] = eleRef.GetAttribute("top") + "px";
                        tx.Style["Left"] = eleRef.GetAttribute("left") + "px";
                        tx.Style["Position"] = "absolute";
                        tx.Font.Name = eleRef.GetAttribute("font-family");
                        tx.Font.Size = new FontUnit(eleRef.GetAttribute("font-size") + "px");
                        tx.ForeColor = LayUtil.GetColorFrmStr(eleRef.GetAttribute("color"));

                        string strWidth = eleRef.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tx.Width = new Unit(strWidth + "px");

                        string strHeight = eleRef.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tx.TextMode = TextBoxMode.MultiLine;
                            tx.Height = new Unit(((int.Parse(strHeight) * 16)).ToString() + "px");
                        }
                        tx.Text = strUserPrompt;

                        formControl.Controls.Add(tx);

                        if (eleRef.GetAttribute("tabindex") == "1")
                        {
                            tx.Focus();
                        }
                    }
                    else
                    {
                        TextBox tx;
                        tx = new TextBox();
                        tx.ID = "text" + eleRef.Name;

                        if (LayUtil.IsNumeric(eleRef.GetAttribute("tabindex")))
                        {
                            tx.TabIndex = short.Parse(eleRef.GetAttribute("tabindex"));
                        }

                        tx.Style["Top"] = eleRef.GetAttribute("top") + "px";
                        tx.Style["Left"] = eleRef.GetAttribute("left") + "px";
                        tx.Style["Position"] = "absolute";
                        tx.Font.Name = eleRef.GetAttribute("font-family");
                        tx.Font.Size = new FontUnit(eleRef.GetAttribute("font-size") + "px");
                        tx.ForeColor = LayUtil.GetColorFrmStr(eleRef.GetAttribute("color"));

                        string strWidth = eleRef.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        tx.Width = new Unit(strWidth + "px");

                        string strHeight = eleRef.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tx.TextMode = TextBoxMode.MultiLine;
                            tx.Height = new Unit(((int.Parse(strHeight) * 16)).ToString() + "px");
                        }

                        // Any other sys_ element gets the application's appenduserdefaultlogin
                        // value as its starting text, when that value is set.
                        if (Application["appenduserdefaultlogin"] != null)
                        {
                            tx.Text = Application["appenduserdefaultlogin"].ToString();
                        }

                        formControl.Controls.Add(tx);

                        if (eleRef.GetAttribute("tabindex") == "1")
                        {
                            tx.Focus();
                        }
                    }
                }
            }
        }
} 
else
{
    // Shown instead of the layout when end-user login is not enabled; LayUtil.SetFont gives it the
    // application font.
    lb = new Label();
    lb.Text = "Login is currently disabled";
    lb.ID = "lbDisable";
    LayUtil.SetFont(lb, Application);
    formControl.Controls.Add(lb);
}

        sbGridHeaderStyle.AppendLine("</style>");
        // The style block is replaced each time the page is built.
        StyleArea.InnerHtml = sbGridHeaderStyle.ToString();

    }





    /// <summary>
    /// Reads the login name and password from the boxes whose IDs LoadCtrl saved, then checks the
    /// account. On success it records the entered name as the session user and redirects to
    /// LoginEUserTrans.aspx with an empty form value. Failures go to ShowMsg and leave the user on
    /// the page.
    /// </summary>
    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
        string strUserCtrlID = "";
        if (this.ViewState["sys_username"] != null)
        {
            strUserCtrlID = this.ViewState["sys_username"].ToString();
        }
        string strUserPwdCtrlID = "";
        if (this.ViewState["sys_userpwd"] != null)
        {
            strUserPwdCtrlID = this.ViewState["sys_userpwd"].ToString();
        }
        // If no box is found, the cast yields null and the checks below leave the value empty.
        TextBox txLoginName = ((TextBox)(phCtrls.FindControl(strUserCtrlID)));
        TextBox txPassword = ((TextBox)(phCtrls.FindControl(strUserPwdCtrlID)));
        String strLoginUser = "";
        if (txLoginName != null)
        {
            strLoginUser = txLoginName.Text;
        }
        String strLoginPwd = "";
        if (txPassword != null)
        {
            strLoginPwd = txPassword.Text;
        }

        // The settings are read through SysDA on each click; only the exact value "ldap" selects
        // directory authentication.
        string strAuthenType = SysDA.GetSettingValue("apploginauthentication", Application);
        string strLdapDefDomain = SysDA.GetSettingValue("apploginauthenticationdefdomain", Application);


        if (strAuthenType == "ldap")
        {
            // The name admin, in any letter case, is never split or sent to LDAP; it uses the
            // stored password check below.
            if (strLoginUser.ToLower() != "admin")
            { 
                string[] arrLdap = strLoginUser.Split('\\');
                if (arrLdap.Length == 1)
                { }
                else if (arrLdap.Length == 2)
                {
                    strLdapDefDomain = arrLdap[0];
                    strLoginUser = arrLdap[1];
                }
                else
                {
                    ShowMsg("Login name is not in correct format.");
                    return;
                }
                string strServerPath = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);
                if (strServerPath == "")
                {
                    ShowMsg("Authentication Server is not specified. Please check with System Administrator.");
                    return;
                }
            }
        }

        // The account is looked up by the name after any domain prefix was removed. A missing row
        // gives the same message as a wrong password.
        System.Data.DataSet ds = UserDA.GetEUserInfo(strLoginUser);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // A sys_disabled value of "1" blocks login before any password check.
            if (ds.Tables[0].Rows[0]["sys_disabled"].ToString() == "1")
            {
                ShowMsg("Your account has been disabled.");
            }
            else
            {
                if (strAuthenType == "ldap" && strLoginUser.ToLower() != "admin")
                {
                    // The server path is read again here; above, it was already checked for
                    // emptiness for names other than admin.
                    string strServerPath = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);
                    LdapAuthentication adAuth = new LdapAuthentication(strServerPath);
                    if (!adAuth.IsAuthenticated(strLdapDefDomain, strLoginUser, strLoginPwd))
                    {
                        ShowMsg("Your username / password was not valid.");
                        return;
                    }
                }
                else
                {
                    // The stored-password check runs when either the stored password or the
                    // entered one is not empty. When both are empty, the account is accepted
                    // without calling UserDA.ChkEUserPass.
                    if ((ds.Tables[0].Rows[0]["sys_euserpwd"].ToString() != "" || strLoginPwd != "") && !UserDA.ChkEUserPass(strLoginUser, strLoginPwd))
                    {
                        ShowMsg("Your username / password was not valid.");
                        return;
                    }
                }


                // The session user is the name as typed, minus any domain prefix.
                Session["User"] = strLoginUser;
                Session["Role"] = "enduser";

                // Clears any ChangeList value held in the session before redirecting.
                Session["ChangeList"] = null;
                // Response.Redirect ends the current response, so nothing after it runs.
                this.Response.Redirect("LoginEUserTrans.aspx?form=");
            }
        }
        else
        {
            ShowMsg("Your username / password was not valid.");
        }
    }

    /// <summary>
    /// Performs the same checks as sys_button1_Click, with differences in the LDAP path and on
    /// success. Here a domain must be known, the session user comes from the sys_eusername column,
    /// two cookies are written, and the redirect passes form and brand.
    /// </summary>
    protected void sys_button2_Click(object sender, ImageClickEventArgs e)
    {
        string strUserCtrlID = "";
        if (this.ViewState["sys_username"] != null)
        {
            strUserCtrlID = this.ViewState["sys_username"].ToString();
        }
        string strUserPwdCtrlID = "";
        if (this.ViewState["sys_userpwd"] != null)
        {
            strUserPwdCtrlID = this.ViewState["sys_userpwd"].ToString();
        }
        TextBox txLoginName = ((TextBox)(phCtrls.FindControl(strUserCtrlID)));
        TextBox txPassword = ((TextBox)(phCtrls.FindControl(strUserPwdCtrlID)));
        String strLoginUser = "";
        if (txLoginName != null)
        {
            strLoginUser = txLoginName.Text;
        }
        String strLoginPwd = "";
        if (txPassword != null)
        {
            strLoginPwd = txPassword.Text;
        }

        string strAuthenType = SysDA.GetSettingValue("apploginauthentication", Application);
        string strLdapDefDomain = SysDA.GetSettingValue("apploginauthenticationdefdomain", Application);
        if (strAuthenType == "ldap")
        {
            if (strLoginUser.ToLower() != "admin")
            {
                string[] arrLdap = strLoginUser.Split('\\');
                if (arrLdap.Length == 1)
                { }
                else if (arrLdap.Length == 2)
                {
                    strLdapDefDomain = arrLdap[0];
                    strLoginUser = arrLdap[1];
                }
                else
                {
                    ShowMsg("Login name is not in correct format.");
                    return;
                }
                // Unlike button1, login stops here when no domain comes from either the typed name
                // or the default setting.
                if (strLdapDefDomain == "")
                {
                    ShowMsg("Please specify domain name in format of Domain\\Username.");
                    return;
                }
                string strServerPath = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);
                if (strServerPath == "")
                {
                    ShowMsg("Authentication Server is not specified. Please check with System Administrator.");
                    return;
                }
            }
        }

        System.Data.DataSet ds = UserDA.GetEUserInfo(strLoginUser);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            if (ds.Tables[0].Rows[0]["sys_disabled"].ToString() == "1")
            {
                ShowMsg("Your login has been disabled. Please contact a ServiceDesk Administrator.");
            }
            else
            {
                if (strAuthenType == "ldap" && strLoginUser.ToLower() != "admin")
                {
                    string strServerPath = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);
                    LdapAuthentication adAuth = new LdapAuthentication(strServerPath);
                    if (!adAuth.IsAuthenticated(strLdapDefDomain, strLoginUser, strLoginPwd))
                    {
                        ShowMsg("Your username / password was not valid.");
                        return;
                    }
                }
                else
                {
                    if ((ds.Tables[0].Rows[0]["sys_euserpwd"].ToString() != "" || strLoginPwd != "") && !UserDA.ChkEUserPass(strLoginUser, strLoginPwd))
                    {
                        ShowMsg("Your username / password was not valid.");
                        return;
                    }
                }



                // Uses the stored user name from the database row rather than the typed text, so
                // the session holds the stored spelling.
                Session["User"] = ds.Tables[0].Rows[0]["sys_eusername"].ToString();
                Session["Role"] = "enduser";

                string strForm = "";
                string strBrand = "";
                if (this.ViewState["form"] != null)
                {
                    strForm = this.ViewState["form"].ToString();
                }
                if (this.ViewState["brand"] != null)
                {
                    strBrand = this.ViewState["brand"].ToString();
                }

                // Both cookies expire one year from the server's current local time.
                DateTime UTXExpireDate = DateTime.Now.AddYears(1);
                    
                // The role="euser" and auto="normal" cookies are added to the response before
                // redirecting, so they are sent along with the redirect.
                HttpCookie cookie = new HttpCookie("role", "euser");
                cookie.Expires = UTXExpireDate;
                Response.Cookies.Add(cookie);

                cookie = new HttpCookie("auto", "normal");
                cookie.Expires = UTXExpireDate;
                Response.Cookies.Add(cookie);

                // Carries the original form and brand query values over to the next page.
                Response.Redirect("LoginEUserTrans.aspx?form=" + strForm + "&brand=" + strBrand);
            }
        }
        else
        {
            ShowMsg("Your username / password was not valid.");
        }

    }


    /// <summary>
    /// Puts the message in lbMsg and opens the dialog centred on the page, not following scrolling.
    /// Page_Load hides the dialog only on the first request.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
}
