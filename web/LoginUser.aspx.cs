/*
 * Builds an end-user sign-in form at run time from the layout XML named standaloneloginuser, then
 * signs the user in. On every request Page_Load saves the form, brand and pwdprompt query values
 * into ViewState and works out the client's time offset into Session. MyInit then reloads the XML,
 * and LoadCtrl recreates every positioned control inside phCtrls, so posted values and the button
 * Click handler are wired before postback events run. LoadCtrl records the IDs of the username and
 * password boxes in ViewState. sys_button1_Click reads those IDs back, checks the account against
 * the local user table or LDAP, sets the Session user and role, and redirects to
 * LoginUserTrans.aspx. Every failure goes through ShowMsg, which opens the message dialog.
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

public partial class LoginUser : System.Web.UI.Page
{
    /// <summary>
    /// These hold the background image and colour, chosen on the first request only. The form's own
    /// backimg or pagecolor attribute wins; otherwise the application-wide value is used. On
    /// postbacks both stay empty.
    /// </summary>
    public string strBackImg = "";
    public string strBackColor = "";

    /// <summary>
    /// The layout XML is reloaded on every request by MyInit. Its root attributes give the page
    /// styling, and each child element describes one control.
    /// </summary>
    public System.Xml.XmlDocument xmlForm;

    public string strNewPK = "";

    public string UserUrl = "";

    public Hashtable htCols;
    public Hashtable htColSize;

    private void Page_Init()
    {
    }

    /// <summary>
    /// The order here matters. Query values are saved first because LoadCtrl reads form and brand
    /// from ViewState. MyInit must run on every request, postbacks included, because the
    /// dynamically built controls and their Click handler exist only if they are recreated before
    /// the postback event fires.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        SaveQueryStr();

        // When applocaltime is "true", the offset is recomputed from the hidden field. When it is
        // anything else, UtcTimeset is always "+0".
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            // Both values are cleared first. If the hidden field is empty, UtcTimeset is left null
            // rather than keeping the offset from an earlier request.
            Session["cultureInfo"] = null;
            Session["UtcTimeset"] = null;

            // applocaltime = true, we will need to get the client's time zone

            if (!String.IsNullOrEmpty(HiddenFieldClientTime.Value))
            {
                // timestamp the server
                DateTime dtServerTime = System.DateTime.Now;
                // ts is the server's own offset from UTC, taken as the difference between local
                // time and UTC time read a moment apart.
                DateTime dtServerTimeUTC = System.DateTime.UtcNow;

                // get the number of hours and minutes between server time & UTC time
                TimeSpan ts = dtServerTime - dtServerTimeUTC;

                // timestamp the server
                DateTime dateTime = System.DateTime.Now;

                // get the client's timezone offset
                int intClientTime = Convert.ToInt32(HiddenFieldClientTime.Value);
                // The hidden field holds a whole number of minutes. Convert.ToInt32 throws
                // FormatException if it is not numeric.
                TimeSpan tsClientDiffUTC = TimeSpan.FromMinutes(intClientTime);

                // timezone difference between client and server
                TimeSpan tsTimeDiff =  - (ts + tsClientDiffUTC);

                // Only the Hours and Minutes components are combined, so -7h becomes -7 * 60 + 0 =
                // -420 and is stored as the string "-420". Seconds are dropped.
                int intTimeSpanHours = tsTimeDiff.Hours;
                int intTimeSpanMinutes = intTimeSpanHours * 60 + tsTimeDiff.Minutes;
                String strAlteredTime = intTimeSpanMinutes.ToString();
                // A zero result is stored as "+0", the same spelling used when applocaltime is
                // off. Any other result keeps its sign, as in "-420".
                if (strAlteredTime != "" && strAlteredTime != "0")
                {
                    Session["UtcTimeset"] = strAlteredTime;
                }
                else
                {
                    Session["UtcTimeset"] = "+0";
                }
            }
        }
        else
        {
            Session["UtcTimeset"] = "+0";
        }

        MyInit();
        if (!IsPostBack)
        {
            // Styling is applied only on the first request. The element's attribute takes
            // precedence over the application setting, and an empty attribute falls through to it.
            if (xmlForm.DocumentElement.GetAttribute("backimg").Length > 0)
                strBackImg = xmlForm.DocumentElement.GetAttribute("backimg");
            else if (Application["appbackimg"] != null && Application["appbackimg"].ToString().Length > 0)
                strBackImg = Application["appbackimg"].ToString();

            if (xmlForm.DocumentElement.GetAttribute("pagecolor").Length > 0)
                strBackColor = xmlForm.DocumentElement.GetAttribute("pagecolor");
            else if (Application["appbackcolor"] != null && Application["appbackcolor"].ToString().Length > 0)
                strBackColor = Application["appbackcolor"].ToString();

            // The message dialog starts hidden on the first request; ShowMsg opens it when a
            // sign-in attempt fails.
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }
    }

    /// <summary>
    /// Copies the three query values into ViewState on every request. LoadCtrl and the click
    /// handler read form and brand from there, and pwdprompt becomes the initial text of the
    /// password box.
    /// </summary>
    private void SaveQueryStr()
    {
        this.ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        this.ViewState["brand"] = LayUtil.GetQueryString(Request, "brand");
        this.ViewState["pwdprompt"] = LayUtil.GetQueryString(Request, "pwdprompt");
    }

    /// <summary>
    /// The XML must be loaded before LoadCtrl walks it, so these calls cannot be reordered.
    /// </summary>
    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadFormXML("standaloneloginuser");
        LoadCtrl();
        LayUtil.SetFont(dialogMsg, Application);
    }

    #region Load Controls

    /// <summary>
    /// Walks the root's children in document order, and each element's name prefix picks the
    /// control type. The prefixes are label, readonlyfield, hyperlink, field (fieldc for
    /// drop-downs), image and sys_b for buttons; anything else goes to the sign-in boxes. The first
    /// matching test wins, so a name such as labelfield becomes a label. Every child must be an
    /// element, because the foreach casts each node to XmlElement. Controls are absolutely
    /// positioned from the top and left attributes and added to phCtrls.
    /// </summary>
    private void LoadCtrl()
    {
        System.Web.UI.Control plc = this.phCtrls;

        // Collects CSS rules for the drop-downs. The block is closed and written into StyleArea
        // after the loop.
        System.Text.StringBuilder strStyle = new System.Text.StringBuilder("<style type=\"text/css\">");

        foreach (System.Xml.XmlElement xmlElem in xmlForm.DocumentElement.ChildNodes)
        {
            // Starts empty for each element, and no branch loads a stored value into it. As a
            // result, read-only labels start blank and the date picker falls back to autopopulate
            // or null.
            string strDefVal = "";

            // label

            if (xmlElem.Name.Length >= 5 && xmlElem.Name.Substring(0, 5).ToLower() == "label")
            {
                System.Web.UI.WebControls.Label lb = new System.Web.UI.WebControls.Label();
                lb.Text = LayUtil.RplTm(Application, xmlElem.InnerText);
                // IDs are the kind prefix (lb, hl, dd, datepicker or text) plus the element name.
                // They stay unique only as long as element names are unique.
                lb.ID = "lb" + xmlElem.Name;
                // Attributes are appended as they are, so top="120" becomes 120px, and a missing
                // attribute yields just "px".
                lb.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                lb.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = xmlElem.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));

                if (xmlElem.GetAttribute("font-bold") == "true")
                {
                    lb.Font.Bold = true;
                }

                plc.Controls.Add(lb);

                // Focus goes only to an element whose tabindex is exactly the string "1"; a value
                // such as "01" does not match.
                if (xmlElem.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }

            // read-only field

            else if (xmlElem.Name.Length >= 13 && xmlElem.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                // Shows strDefVal, which is empty here, so the label renders with no text but
                // keeps its position and style.
                System.Web.UI.WebControls.Label lb = new System.Web.UI.WebControls.Label();
                lb.Text = LayUtil.RplTm(Application, strDefVal);
                lb.ID = "lb" + xmlElem.Name;
                lb.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                lb.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = xmlElem.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));

                plc.Controls.Add(lb);

                if (xmlElem.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }

            // hyperlink

            else if (xmlElem.Name.Length >= 9 && xmlElem.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                System.Web.UI.WebControls.HyperLink hl = new System.Web.UI.WebControls.HyperLink();

                hl.Target = xmlElem.GetAttribute("target");
                hl.NavigateUrl = xmlElem.GetAttribute("url");

                // With an image attribute, the link renders as that image with imagealt as its
                // tooltip, and the inner text and font attributes are ignored.
                if (xmlElem.GetAttribute("image") != "")
                {
                    hl.ImageUrl = xmlElem.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, xmlElem.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, xmlElem.InnerText);
                    hl.Font.Name = xmlElem.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));
                }

                hl.ID = "hl" + xmlElem.Name;
                hl.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                hl.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";

                plc.Controls.Add(hl);

                if (xmlElem.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
            }

            // combobox field

            else if (xmlElem.Name.Length >= 5 && xmlElem.Name.Substring(0, 5).ToLower() == "field")
            {
                // fieldc elements become drop-downs. Other field elements are typed by looking up
                // their inner text under "user" with DataDesignDA.
                if (xmlElem.Name.Length >= 6 && xmlElem.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();

                    dd.ID = "dd" + xmlElem.Name;

                    if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                    {
                        // short.Parse runs only after IsNumeric accepts the tabindex; a missing or
                        // non-numeric tabindex leaves the default.
                        dd.TabIndex = short.Parse(xmlElem.GetAttribute("tabindex"));
                    }

                    // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
                    string ddWidth = xmlElem.GetAttribute("width");
                    if (!LayUtil.IsNumeric(ddWidth))
                    {
                        ddWidth = LayUtil.DDDefWidth;
                    }

                    dd.Width = new Unit(ddWidth + "px");
                    // The drop-down's font is also written as CSS into the style block, in
                    // addition to the Font properties set below.
                    strStyle.Append(LayUtil.GetDropDownFontCss(dd, xmlElem.GetAttribute("font-family"), xmlElem.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                    dd.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    // Higher controls get a larger z-index, so an open list overlaps the controls
                    // below it. For example, top="150" gives 20000 - 150 = 19850, and a
                    // non-numeric top keeps 20000.
                    string strZIndex = "20000";
                    string strTop = xmlElem.GetAttribute("top");
                    int tmpInt = 0;
                    if (int.TryParse(strTop, out tmpInt))
                    {
                        strZIndex = (20000 - tmpInt).ToString();
                    }
                    dd.Style["Z-Index"] = strZIndex;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = xmlElem.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));

                    if (strDefVal != "")
                    {
                        dd.SelectedValue = strDefVal;
                    }

                    plc.Controls.Add(dd);

                    if (xmlElem.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    // An empty type skips the element entirely, and no control is added for it.
                    string strFieldType = DataDesignDA.GetFieldType("user", xmlElem.InnerText);
                    if (strFieldType == "")
                    {
                        continue;
                    }

                    // html editor

                    if (xmlElem.GetAttribute("htmleditor") == "true")
                    {
                        // The htmleditor flag is tested before the data type, so it wins even for
                        // DateTime fields. The editor is wrapped in a positioned div instead of
                        // being styled itself.
                        Telerik.Web.UI.RadEditor oEditor = LayUtil.CreateHTMLEditor(this.Page, xmlElem);
                        oEditor.Content = strDefVal;
                        System.Web.UI.HtmlControls.HtmlGenericControl ctrDiv;
                        ctrDiv = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                        ctrDiv.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                        ctrDiv.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                        ctrDiv.Style["Position"] = "absolute";
                        ctrDiv.Controls.Add(oEditor);
                        plc.Controls.Add(ctrDiv);

                        if (xmlElem.GetAttribute("tabindex") == "1")
                        {
                            oEditor.Focus();
                        }
                    }

                    // date

                    else if (strFieldType == "DateTime")
                    {
                        // A missing or non-numeric width falls back to LayUtil.DatePickerDefWidth.
                        string dpWidth = xmlElem.GetAttribute("width");
                        if (!LayUtil.IsNumeric(dpWidth))
                        {
                            dpWidth = LayUtil.DatePickerDefWidth;
                        }

                        Infragistics.Web.UI.EditorControls.WebDatePicker dp = new Infragistics.Web.UI.EditorControls.WebDatePicker();

                        dp.Width = new Unit(dpWidth + "px");
                        dp.ID = "datepicker" + xmlElem.Name;

                        // "g" is the current culture's general short date and short time pattern,
                        // used for both display and editing.
                        dp.DisplayModeFormat = "g";
                        dp.EditModeFormat = "g";

                        dp.Font.Name = xmlElem.GetAttribute("font-family");
                        dp.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                        dp.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));
                        dp.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                        dp.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                        dp.Style["Position"] = "absolute";
                        dp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.BottomRight;

                        // Since strDefVal is empty, the value comes from autopopulate="true",
                        // which uses the server's current time. Otherwise the picker is made
                        // nullable and left empty.
                        if (strDefVal != "")
                        {
                            DateTime dt = DateTime.Parse(strDefVal);
                            dp.Value = dt;
                        }
                        else
                        {
                            if (xmlElem.GetAttribute("autopopulate") == "true")
                            {
                                DateTime dt = System.DateTime.Now;
                                dp.Value = dt;
                            }
                            else
                            {
                                dp.Nullable = true;
                                dp.Value = null;
                            }
                        }

                        plc.Controls.Add(dp);

                        if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                        {
                            dp.TabIndex = short.Parse(xmlElem.GetAttribute("tabindex"));
                        }

                        if (xmlElem.GetAttribute("tabindex") == "1")
                        {
                            dp.Focus();
                        }
                    }

                    // all other data types - text box

                    else
                    {
                        System.Web.UI.WebControls.TextBox tb = new System.Web.UI.WebControls.TextBox();

                        tb.ID = "text" + xmlElem.Name;

                        if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = short.Parse(xmlElem.GetAttribute("tabindex"));
                        }

                        tb.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                        tb.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";
                        tb.Font.Name = xmlElem.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));

                        string tbWidth = xmlElem.GetAttribute("width");
                        if (!LayUtil.IsNumeric(tbWidth))
                        {
                            tbWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(tbWidth + "px");

                        // A numeric height is a row count. height="3" gives a multi-line box 3 *
                        // 16 = 48px tall; without it the box stays single-line.
                        string tbHeight = xmlElem.GetAttribute("height");
                        if (LayUtil.IsNumeric(tbHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit((int.Parse(tbHeight) * 16).ToString() + "px");
                        }

                        // Decimal fields show two places, so 12.5 becomes 12.50. Values that are
                        // not numeric are left as they are.
                        if (strFieldType == "Decimal")
                        {
                            if (LayUtil.IsNumeric(strDefVal))
                            {
                                strDefVal = String.Format("{0:F2}", decimal.Parse(strDefVal));
                            }
                        }

                        tb.Text = strDefVal;
                        plc.Controls.Add(tb);
                        if (xmlElem.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                    }
                }
            }

            // image

            else if (xmlElem.Name.Length >= 5 && xmlElem.Name.Substring(0, 5).ToLower() == "image")
            {
                System.Web.UI.HtmlControls.HtmlImage img = new System.Web.UI.HtmlControls.HtmlImage();
                // The inner text is the image source. Width and height are set only when numeric;
                // otherwise the image keeps its natural size.
                img.Src = xmlElem.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                img.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(xmlElem.GetAttribute("width")))
                {
                    img.Width = int.Parse(xmlElem.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(xmlElem.GetAttribute("height")))
                {
                    img.Height = int.Parse(xmlElem.GetAttribute("height"));
                }
                plc.Controls.Add(img);

                if (xmlElem.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }
            }

            // SubmitForm button

            else if (xmlElem.Name.Length >= 5 && xmlElem.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // hide="true" removes the button entirely, with no control and no handler.
                if (LayUtil.GetAttribute(xmlElem, "hide") == "true")
                {
                    continue;
                }

                string strForm = "";
                string strBrand = "";

                // form and brand come from the query values saved by SaveQueryStr. A missing value
                // becomes an empty string in the registration link.
                if (this.ViewState["form"] != null)
                {
                    strForm = this.ViewState["form"].ToString();
                }

                if (this.ViewState["brand"] != null)
                {
                    strBrand = this.ViewState["brand"].ToString();
                }

                // sys_button1 and sys_button2 both become image buttons wired to the same sign-in
                // handler. The handler is attached afresh on every request, which is why LoadCtrl
                // must also run on postbacks.
                if (xmlElem.Name == "sys_button1" || xmlElem.Name == "sys_button2")
                {
                    System.Web.UI.WebControls.ImageButton ib = new System.Web.UI.WebControls.ImageButton();
                    ib.ImageUrl = xmlElem.GetAttribute("image");
                    ib.Click += new ImageClickEventHandler(sys_button1_Click);
                    ib.ToolTip = LayUtil.RplTm(Application, xmlElem.GetAttribute("imagealt"));
                    ib.AlternateText = LayUtil.RplTm(Application, xmlElem.GetAttribute("imagealt"));
                    ib.Style["cursor"] = "hand";
                    ib.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                    ib.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                    ib.Style["Position"] = "absolute";
                    plc.Controls.Add(ib);

                    if (xmlElem.GetAttribute("tabindex") == "1")
                    {
                        ib.Focus();
                    }
                }
                else if (
                            Application["appallowenduserselfreg"] != null 
                            && 
                            Application["appallowenduserselfreg"].ToString() == "true"
                        )
                {
                    // Any other sys_b element becomes an image link to EUserInfo.aspx carrying
                    // form and brand. This happens only when appallowenduserselfreg is "true";
                    // otherwise nothing is rendered for it.
                    System.Web.UI.WebControls.HyperLink hl = new System.Web.UI.WebControls.HyperLink();
                    hl.NavigateUrl = "EUserInfo.aspx?form=" + strForm + "&brand=" + strBrand;
                    hl.ImageUrl = xmlElem.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, xmlElem.GetAttribute("imagealt"));
                    hl.ID = "hl" + xmlElem.Name;
                    hl.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                    hl.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                    hl.Style["Position"] = "absolute";
                    plc.Controls.Add(hl);

                    if (xmlElem.GetAttribute("tabindex") == "1")
                    {
                        hl.Focus();
                    }
                }
            }

            // display

            else
            {
                // These are the initial texts for the username and password boxes, read from
                // ViewState. A missing key leaves the text empty.
                string strUsernamePrompt = "";
                string strUserPwdPrompt = "";

                if (this.ViewState["userprompt"] != null)
                {
                    strUsernamePrompt = this.ViewState["userprompt"].ToString();
                }

                if (this.ViewState["pwdprompt"] != null)
                {
                    strUserPwdPrompt = this.ViewState["pwdprompt"].ToString();
                }

                // LoginUser system fields (e.g. sys_username, sys_userpwd)

                if (xmlElem.Name.Length >= 4 && xmlElem.Name.Substring(0, 4).ToLower() == "sys_")
                {
                    // The inner text, not the element name, picks the role. sys_userpwd is the
                    // password box, sys_username is the login box, and any other inner text gives
                    // a plain box prefilled with appenduserdefaultlogin. Elements whose names do
                    // not start with sys_ get no control.
                    if (xmlElem.InnerText == "sys_userpwd")
                    {
                        System.Web.UI.WebControls.TextBox tb = new System.Web.UI.WebControls.TextBox();
                        tb.TextMode = TextBoxMode.Password;
                        tb.ID = "text" + xmlElem.Name;
                        // The generated ID is kept in ViewState so that sys_button1_Click can find
                        // this box with FindControl after the postback.
                        this.ViewState["sys_userpwd"] = tb.ID;

                        if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = short.Parse(xmlElem.GetAttribute("tabindex"));
                        }

                        tb.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                        tb.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";
                        tb.Font.Name = xmlElem.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));


                        string tbWidth = xmlElem.GetAttribute("width");
                        if (!LayUtil.IsNumeric(tbWidth))
                        {
                            tbWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(tbWidth + "px");

                        string tbHeight = xmlElem.GetAttribute("height");
                        if (LayUtil.IsNumeric(tbHeight))
                        {
                            // A numeric height only sets the pixel height here (rows * 16, so 2
                            // gives 32px); the box stays in password mode.
                            tb.TextMode = TextBoxMode.Password;
                            tb.Height = new Unit((int.Parse(tbHeight) * 16).ToString() + "px");
                        }

                        tb.Text = strUserPwdPrompt;
                        plc.Controls.Add(tb);
                        if (xmlElem.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                    }
                    else if (xmlElem.InnerText == "sys_username")
                    {
                        System.Web.UI.WebControls.TextBox tb = new System.Web.UI.WebControls.TextBox();
                        tb.ID = "text" + xmlElem.Name;
                        // Recorded in the same way as the password box ID, and read back by the
                        // click handler.
                        this.ViewState["sys_username"] = tb.ID;

                        if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = short.Parse(xmlElem.GetAttribute("tabindex"));
                        }

                        tb.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                        tb.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";
                        tb.Font.Name = xmlElem.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));

                        string tbWidth = xmlElem.GetAttribute("width");
                        if (!LayUtil.IsNumeric(tbWidth))
                        {
                            tbWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(tbWidth + "px");

                        string tbHeight = xmlElem.GetAttribute("height");
                        if (LayUtil.IsNumeric(tbHeight))
                        {
                            // A numeric height turns the login box multi-line at 16px per row.
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit((int.Parse(tbHeight) * 16).ToString() + "px");
                        }

                        tb.Text = strUsernamePrompt;
                        plc.Controls.Add(tb);
                        if (xmlElem.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                    }
                    else
                    {
                        System.Web.UI.WebControls.TextBox tb = new System.Web.UI.WebControls.TextBox();
                        tb.ID = "text" + xmlElem.Name;

                        if (LayUtil.IsNumeric(xmlElem.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = short.Parse(xmlElem.GetAttribute("tabindex"));
                        }

                        tb.Style["Top"] = xmlElem.GetAttribute("top") + "px";
                        tb.Style["Left"] = xmlElem.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";
                        tb.Font.Name = xmlElem.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(xmlElem.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(xmlElem.GetAttribute("color"));

                        string tbWidth = xmlElem.GetAttribute("width");
                        if (!LayUtil.IsNumeric(tbWidth))
                        {
                            tbWidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(tbWidth + "px");

                        string tbHeight = xmlElem.GetAttribute("height");
                        if (LayUtil.IsNumeric(tbHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit((int.Parse(tbHeight) * 16).ToString() + "px");
                        }
                        // Prefilled only when the appenduserdefaultlogin application value exists.
                        if (Application["appenduserdefaultlogin"] != null)
                        {
                            tb.Text = Application["appenduserdefaultlogin"].ToString();
                        }
                        plc.Controls.Add(tb);
                        if (xmlElem.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                    }
                }
            }
        }

        // Closes the style block and replaces StyleArea's content with it, so each request writes
        // the drop-down rules afresh.
        strStyle.AppendLine("</style>");
        StyleArea.InnerHtml = strStyle.ToString();
    }

    /// <summary>
    /// Handles both sign-in buttons. It reads the typed name and password, optionally splits off an
    /// LDAP domain, loads the user row, and then checks the account is enabled and the password
    /// valid. On success it replaces the session user, sets the role and cookies, and redirects.
    /// Each failed check shows a message and returns, leaving the session unchanged.
    /// </summary>
    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
        string username = "";
        if (this.ViewState["sys_username"] != null)
        {
            username = this.ViewState["sys_username"].ToString();
        }

        string userpwd = "";
        if (this.ViewState["sys_userpwd"] != null)
        {
            userpwd = this.ViewState["sys_userpwd"].ToString();
        }

        // FindControl searches phCtrls by the stored IDs. If a box is not found, the result is
        // null and its value is treated as empty.
        System.Web.UI.WebControls.TextBox tbUsername = (System.Web.UI.WebControls.TextBox)phCtrls.FindControl(username);
        System.Web.UI.WebControls.TextBox tbPwd = (System.Web.UI.WebControls.TextBox)phCtrls.FindControl(userpwd);
        string strUserLogin = "";
        if (tbUsername != null)
        {
            strUserLogin = tbUsername.Text;
        }
        string strUserPwd = "";
        if (tbPwd != null)
        {
            strUserPwd = tbPwd.Text;
        }

        string strLoginAuth = SysDA.GetSettingValue("apploginauthentication", Application);
        string strLoginAuthDefDom = SysDA.GetSettingValue("apploginauthenticationdefdomain", Application);

        // LDAP applies to every login except admin, compared case-insensitively; admin always uses
        // the local password check.
        if (strLoginAuth == "ldap" && strUserLogin.ToLower() != "admin")
        {
            // Worked example: "CORP\jdoe" gives domain CORP and user jdoe, while "jdoe" keeps the
            // default domain. "a\b\c" splits into three parts and is rejected.
            string[] strTemptArr = (strUserLogin).Split('\\');

            if (strTemptArr.Length == 1)
            {
                // no domain specified, use default domain setting
            }
            else if (strTemptArr.Length == 2)
            {
                // domain is specified in the user name, ignore default domain setting
                strLoginAuthDefDom = strTemptArr[0];
                strUserLogin = strTemptArr[1];
            }
            else
            {
                ShowMsg("Login name is not in correct format.");
                return;
            }

            // With no domain in the name and no default domain configured, the attempt stops here.
            if (strLoginAuthDefDom == "")
            {
                ShowMsg("Please specify domain name in format of Domain\\Username.");
                return;
            }

            // A missing server path ends the attempt before any user lookup.
            string strADPath = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);
            if (strADPath == "")
            {
                ShowMsg("Authentication Server is not specified. Please check with System Administrator.");
                return;
            }
        }

        // The lookup uses the name with any domain part removed, so "CORP\jdoe" and "jdoe" find
        // the same row.
        DataSet ds = UserDA.GetUserInfo(strUserLogin);

        // An unknown user gets the same message as a wrong password, in the final else.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // valid user

            if (ds.Tables[0].Rows[0]["sys_disabled"].ToString() == "1")
            {
                // Checked before any password check, so a disabled account is refused even with
                // the right password.
                ShowMsg("Your account has been disabled.");
                return;
            }

            // check for ldap authentication

            if (strLoginAuth == "ldap" && strUserLogin.ToLower() != "admin")
            {
                string strADPath = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);

                // Authenticates against the configured server using the domain, the bare user name
                // and the typed password.
                LdapAuthentication adAuth = new LdapAuthentication(strADPath);

                if (adAuth.IsAuthenticated(strLoginAuthDefDom, strUserLogin, strUserPwd))
                {
                    // authenticated
                }
                else
                {
                    ShowMsg("Your username / password was not valid.");
                    return;
                }

            }
            else
            {
                // The local check is skipped only when both the stored sys_userpwd and the entered
                // password are empty; otherwise ChkUserPass decides.
                if ((ds.Tables[0].Rows[0]["sys_userpwd"].ToString() != "" || strUserPwd != "")
                    &&
                    !UserDA.ChkUserPass(strUserLogin, strUserPwd)
                )
                {
                    ShowMsg("Your username / password was not valid.");
                    return;
                }
            }

            // Any earlier user held in this session has its session record deleted before the new
            // user is stored.
            if (Session["User"] != null)
            {
                UserDA.DelUserSession(Session["User"].ToString());
            }

            // The session name is taken from the database row, not from the typed text.
            Session["User"] = ds.Tables[0].Rows[0]["sys_username"].ToString();
            Session["Role"] = ds.Tables[0].Rows[0]["sys_usergroup"].ToString();

            // Any group other than administrator is reduced to standard, so Role only ever holds
            // those two values.
            if (Session["Role"].ToString() != "administrator")
            {
                Session["Role"] = "standard";
            }

            // initialize user change log for admin
            Session["ChangeList"] = null;

            // The new session record is added only after every check has passed.
            UserDA.InsUserSession(Session["User"].ToString());

            string strForm = "";
            if (this.ViewState["form"] != null)
            {
                strForm = this.ViewState["form"].ToString();
            }

            string strBrand = "";
            if (this.ViewState["brand"] != null)
            {
                strBrand = this.ViewState["brand"].ToString();
            }

            // sys_updatesplash of "1" passes updatesplash=true to the next page; any other value
            // sends it empty.
            string strUpdSplash = "";
            if (ds.Tables[0].Rows[0]["sys_updatesplash"].ToString() == "1")
            {
                strUpdSplash = "true";
            }

            DateTime now = DateTime.Now;

            // Both cookies expire one year after this sign-in.
            HttpCookie userRole = new HttpCookie("role", "user");
            userRole.Expires = now.AddYears(1);
            Response.Cookies.Add(userRole);

            userRole = new HttpCookie("auto", "normal");
            userRole.Expires = now.AddYears(1);
            Response.Cookies.Add(userRole);

            // The redirect carries form, brand and the splash flag. Response.Redirect with one
            // argument also ends the current response.
            Response.Redirect("LoginUserTrans.aspx?form=" + strForm + "&brand=" + strBrand + "&updatesplash=" + strUpdSplash);
        }
        else
        {
            ShowMsg("Your username / password was not valid.");
            return;
        }
    }

    #region Dialog Msgs

    /// <summary>
    /// Puts the text in lbMsg and shows the dialog centred on the page; the caller returns straight
    /// afterwards.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    #endregion

    #endregion
}
