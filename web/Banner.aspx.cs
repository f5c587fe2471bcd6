/*
 * Builds a banner page whose controls, colours and scrolling ticker come from a form-layout XML
 * document chosen by brand. Page_Init stores the first request's query values in ViewState and
 * then calls MyInit on every request. MyInit picks the brand-specific or default banner XML,
 * builds the ticker text in LoadWhiteBoard when a user is in the session, and creates the
 * positioned controls in LoadCtrl. Page_Load then copies root-element attributes, or
 * application-level fallbacks, into the public string fields, but only on the first request. On
 * every request it also adds a refresh meta tag through RefreshPage. MyInit must finish before
 * Page_Load, because Page_Load reads xmlForm and strAutoRefresh and MyInit fills both.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Xml;
using System.Text;

using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.Shared;
using Telerik.Web.UI;
using Infragistics.Web.UI.ListControls;

public partial class Banner : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Background image URL: the root element's backimg attribute if it is non-empty, otherwise the
    /// application value appbackimg if that is non-empty, otherwise empty.
    /// </summary>
    public string strBackImg = "";
    /// <summary>
    /// Uses the same precedence as strBackImg, with the pagecolor attribute and the appbackcolor
    /// application value.
    /// </summary>
    public string strBackColor = "";
    public string strNewPK = "";
    public string UserUrl = "";
    /// <summary>
    /// Ticker text assembled by LoadWhiteBoard; it stays empty when no user is in the session.
    /// </summary>
    public string strWB = "";
    /// <summary>
    /// Refresh interval handed to RefreshPage and set per role by LoadWhiteBoard; it starts empty
    /// on each request because a new page instance is created per request.
    /// </summary>
    public string strAutoRefresh = "";
    public string strVersion = "";
    /// <summary>
    /// Ticker settings with defaults; Page_Load replaces each one only when the matching root
    /// attribute is numeric.
    /// </summary>
    public string strWBLeftMargin = "0";
    public string strWBScrollDelay = "100";
    public string strWBScrollStep = "2";
    /// <summary>
    /// White defaults, replaced by the titlecolor and tickercolor attributes when those are
    /// non-empty.
    /// </summary>
    public string strTitleColor = "#FFFFFF";
    public string strTickerColor = "#FFFFFF";


    /// <summary>
    /// Layout document built in MyInit; Page_Load and LoadCtrl read its DocumentElement, which
    /// exists only when MyInit loaded a non-empty XML string.
    /// </summary>
    public XmlDocument xmlForm;
    public Hashtable htCols;
    public Hashtable htColSize;

    #region Load
    /// <summary>
    /// Runs before Page_Load, so the query values are copied into ViewState here on the first
    /// request. On a postback ViewState is not yet restored here, so MyInit reads the brand from
    /// the query string instead.
    /// </summary>
    private void Page_Init()
    {
        if (!IsPostBack)
        {
            SaveQueryStr();
        }

        // MyInit runs on postbacks too, because the controls LoadCtrl creates are not kept between
        // requests. Recreating them during Init lets ASP.NET restore their view state and posted
        // values onto them.
        MyInit();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Each page setting prefers the layout attribute. For example, an empty backimg with
            // appbackimg set to a URL yields that URL, and when both are empty strBackImg stays
            // "".
            if (xmlForm.DocumentElement.GetAttribute("backimg").Length > 0)
                strBackImg = xmlForm.DocumentElement.GetAttribute("backimg");
            else
            {
                if (Application["appbackimg"] != null && Application["appbackimg"].ToString().Length > 0)
                    strBackImg = Application["appbackimg"].ToString();
            }
            if (xmlForm.DocumentElement.GetAttribute("pagecolor").Length > 0)
                strBackColor = xmlForm.DocumentElement.GetAttribute("pagecolor");
            else
            {
                if (Application["appbackcolor"] != null && Application["appbackcolor"].ToString().Length > 0)
                    strBackColor = Application["appbackcolor"].ToString();
            }
            if (xmlForm.DocumentElement.GetAttribute("titlecolor").Length > 0)
                strTitleColor = xmlForm.DocumentElement.GetAttribute("titlecolor");
            if (xmlForm.DocumentElement.GetAttribute("tickercolor").Length > 0)
                strTickerColor = xmlForm.DocumentElement.GetAttribute("tickercolor");
            // Only numeric values are taken, so a missing attribute keeps the default; the margin
            // also sizes lbWBLeft, so "40" gives a 40px width.
            if (LayUtil.IsNumeric(xmlForm.DocumentElement.GetAttribute("wbleftmargin")))
            {
                strWBLeftMargin = xmlForm.DocumentElement.GetAttribute("wbleftmargin");
                lbWBLeft.Width = new Unit(strWBLeftMargin + "px");
            }
            if (LayUtil.IsNumeric(xmlForm.DocumentElement.GetAttribute("wbscrolldelay")))
            {
                strWBScrollDelay = xmlForm.DocumentElement.GetAttribute("wbscrolldelay");
            }
            if (LayUtil.IsNumeric(xmlForm.DocumentElement.GetAttribute("wbscrollstep")))
            {
                strWBScrollStep = xmlForm.DocumentElement.GetAttribute("wbscrollstep");
            }

            // The message dialog starts hidden; ShowMsg is what makes it visible and centred.
            dialogMsg.WindowState = DialogWindowState.Hidden;

        }

        // Called on postbacks as well, because the meta tag is added to the header in code and is
        // not kept between requests.
        RefreshPage();
   }

    /// <summary>
    /// Runs on the first request only (see Page_Init); MyInit and LoadCtrl later read form, brand
    /// and pwdprompt back from ViewState.
    /// </summary>
    private void SaveQueryStr()
    {
        ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        ViewState["brand"] = LayUtil.GetQueryString(Request, "brand");
        ViewState["login"] = LayUtil.GetQueryString(Request, "login");
        ViewState["pwdprompt"] = LayUtil.GetQueryString(Request, "pwdprompt");
    }

    /// <summary>
    /// Loads the brand's data, chooses the banner XML, optionally builds the ticker and then
    /// creates the controls. The order matters: LoadCtrl walks xmlForm, and LoadWhiteBoard fills
    /// strAutoRefresh before Page_Load passes it to RefreshPage.
    /// </summary>
    private void MyInit()
    {
        // Uses "brand" stored by SaveQueryStr earlier in this request. When the key is absent,
        // as on a postback before ViewState is restored, the query string is read directly.
        string strBrand = ViewState["brand"] != null ? ViewState["brand"].ToString() : Convert.ToString(LayUtil.GetQueryString(Request, "brand"));

        DataSet ds = BrandDA.GetBrandInfo(strBrand);

        // A null DataSet ends the response here, so no XML, ticker or controls are built for that
        // request.
        if (ds == null)
        {
            Response.End();
            return;
        }

        string strXML = "";
        // A brand with at least one row gets its own banner layout through FormDesignerBR; an
        // unknown brand or an empty result falls back to the "banner" form stored in the database.
        if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            strXML = FormDesignerBR.LoadBannerFormXML("banner", strBrand);
        }
        else
        {
            strXML = FormDesignerDA.LoadFormXMLFromDB("banner");
        }

        xmlForm = new XmlDocument();

        // An empty string leaves xmlForm with no root element.
        if (strXML != "")
        {
            xmlForm.LoadXml(strXML);
        }

        // The ticker is built only for a signed-in session; otherwise strWB and strAutoRefresh
        // keep their empty defaults.
        if (Session["User"] != null)
        {
            LoadWhiteBoard();
        }

        LoadCtrl();

        LayUtil.SetFont(dialogMsg, Application);
    }
    #endregion

    /// <summary>
    /// Concatenates the whiteboard subjects for the user's role into strWB. It then appends an
    /// activation notice for roles other than enduser while the key is not valid, and an
    /// incomplete-survey count for end users. It also sets strAutoRefresh: from the application
    /// setting for end users, and from the user's own record for the administrator and standard
    /// roles. Any other role gets no whiteboard rows and no refresh value.
    /// </summary>
    private void LoadWhiteBoard()
    {
        DataSet dsWB = null;
        if (Session["Role"] != null && Session["User"] != null)
        {
            if (Session["Role"].ToString() == "enduser")
            {
                dsWB = BrandDA.GetEUserSiteWB(Session["User"].ToString());
                strAutoRefresh = Application["appenduserautorefresh"].ToString();
            }
            else if (Session["Role"].ToString() == "administrator" || Session["Role"].ToString() == "standard")
            {
                // Starts at "0", so a missing user record falls through to GetAllAvailWB;
                // strAutoRefresh then stays empty.
                string strWBAccess = "0";
                DataSet dsUS = UserDA.GetUserInfo(Session["User"].ToString());
                if (dsUS != null && dsUS.Tables.Count > 0 && dsUS.Tables[0].Rows.Count > 0)
                {
                    strWBAccess = dsUS.Tables[0].Rows[0]["sys_whiteboardaccesssite"].ToString();
                    strAutoRefresh = dsUS.Tables[0].Rows[0]["sys_autorefresh"].ToString();
                }

                // The access code picks the query: "1" uses GetUserSiteWB, "2" GetUserGroupWB, "3"
                // GetUserSiteGroupWB, and any other value GetAllAvailWB.
                if (strWBAccess == "1")
                {
                    dsWB = BrandDA.GetUserSiteWB(Session["User"].ToString());
                }
                else if (strWBAccess == "2")
                {
                    dsWB = BrandDA.GetUserGroupWB(Session["User"].ToString());
                }
                else if (strWBAccess == "3")
                {
                    dsWB = BrandDA.GetUserSiteGroupWB(Session["User"].ToString());
                }
                else
                {
                    dsWB = BrandDA.GetAllAvailWB();
                }
            }

            strVersion = "";
        }

        StringBuilder strb = new StringBuilder();
        // Only the first table is read. The separator goes between items and never before the
        // first, so subjects "A" and "B" give "A........B".
        if (dsWB != null && dsWB.Tables.Count > 0)
        {
            foreach (DataRow dr in dsWB.Tables[0].Rows)
            {
                if (strb.Length > 0)
                {
                    strb.Append("........");
                }
                strb.Append(dr["sys_whiteboardsubject"].ToString());
            }
        }

        // Shown while Application["KeyValid"] is not "true", and only when a role is set and it is
        // not enduser; a null Role fails the check, so no notice appears.
        if (Application["KeyValid"].ToString() != "true" && (Session["Role"] != null && Session["Role"].ToString() != "enduser"))
        {
            if (strb.Length > 0)
            {
                strb.Append("........");
            }

            // The count picks the wording. TrialLeft 5 gives "Only 5 days are left", while 1, 0 or
            // a negative value gives the singular "day is left". When TrialLeft is null, the &&
            // skips int.Parse and the singular sentence is written with no number.
            if (Application["TrialLeft"] != null && int.Parse(Application["TrialLeft"].ToString()) > 1)
            {
                strb.Append("This copy of Renralio ServiceDesk has not been activated. Only " + Application["TrialLeft"] + " days are left for trial. ");
            }
            else
            {
                strb.Append("This copy of Renralio ServiceDesk has not been activated. Only " + Application["TrialLeft"] + " day is left for trial. ");
            }
            strb.Append("If you have purchased Renralio ServiceDesk, please go to Adminstration/System Settings/License Information ");
            strb.Append("to enter your activation key.");
        }

        if (Session["Role"] != null && Session["Role"].ToString() == "enduser")
        {
            // Added only when the setting is "true" and at least one incomplete survey row exists.
            // With 3 rows the sentence reads "You have 3 incomplete ", then the appsurveyterm
            // value, then "s to complete", followed by the dots.
            if (Application["appendusersurveysinwhiteboard"].ToString() == "true")
            {
                DataSet dsSurvey = RequestDA.GetEUserSurvey(Session["User"].ToString());
                if (dsSurvey != null && dsSurvey.Tables.Count > 0 && dsSurvey.Tables[0].Rows.Count > 0)
                {
                    if (strb.Length > 0)
                    {
                        strb.Append("........");
                    }
                    strb.Append("You have " + dsSurvey.Tables[0].Rows.Count + " incomplete " + Application["appsurveyterm"] + "s to complete.........");
                }
            }
        }


        strWB = strb.ToString();

    }
    /// <summary>
    /// Turns each child element of the layout root into an absolutely positioned control in
    /// phCtrls, placed by its top and left attributes in pixels. The element name's prefix,
    /// compared case-insensitively, picks the control type. The branches are tested in order and
    /// the first match wins: "label", "readonlyfield", "hyperlink", "field" (with "fieldc" for
    /// dropdowns), "image", "sys_b", then everything else. CSS for dropdown fonts is collected in
    /// sbStyle and written to StyleArea once after the loop. Any element with tabindex "1" receives
    /// focus.
    /// </summary>
    private void LoadCtrl()
    {
        PlaceHolder pl = phCtrls;
        StringBuilder sbStyle = new StringBuilder("<style type=\"text/css\">");

        foreach (XmlElement xmlCtrl in xmlForm.DocumentElement)
        {
            // Starts empty for each element; the read-only, dropdown, editor and text-box branches
            // use it as their initial value.
            string strValue = "";
            // The length check comes first so that Substring never runs past the end of a short
            // name such as "lab".
            if (xmlCtrl.Name.Length >= 5 && xmlCtrl.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lb = new Label();
                lb.Text = LayUtil.RplTm(Application, xmlCtrl.InnerText);
                // Each ID joins a type prefix to the element name, so a control keeps the same ID
                // on every request as long as the layout is unchanged.
                lb.ID = "lb" + xmlCtrl.Name;

                lb.Style["Top"] = xmlCtrl.GetAttribute("top") + "px";
                lb.Style["Left"] = xmlCtrl.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = xmlCtrl.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(xmlCtrl.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(xmlCtrl.GetAttribute("color"));
                if (xmlCtrl.GetAttribute("font-bold") == "true")
                {
                    lb.Font.Bold = true;
                }
                pl.Controls.Add(lb);

                if (xmlCtrl.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
                continue;
            }
            else if (xmlCtrl.Name.Length >= 13 && xmlCtrl.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                Label lb = new Label();
                lb.Text = LayUtil.RplTm(Application, strValue);
                lb.ID = "lb" + xmlCtrl.Name;

                lb.Style["Top"] = xmlCtrl.GetAttribute("top") + "px";
                lb.Style["Left"] = xmlCtrl.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = xmlCtrl.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(xmlCtrl.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(xmlCtrl.GetAttribute("color"));
                pl.Controls.Add(lb);
                if (xmlCtrl.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
                continue;
            }
            else if (xmlCtrl.Name.Length >= 9 && xmlCtrl.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink hl = new HyperLink();

                hl.Target = xmlCtrl.GetAttribute("target");
                hl.NavigateUrl = xmlCtrl.GetAttribute("url");

                // A non-empty image attribute makes an image link whose tooltip comes from
                // imagealt; otherwise the link shows the element's text with its own font and
                // colour.
                if (xmlCtrl.GetAttribute("image") != "")
                {
                    hl.ImageUrl = xmlCtrl.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, xmlCtrl.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, xmlCtrl.InnerText);
                    hl.Font.Name = xmlCtrl.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(xmlCtrl.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(xmlCtrl.GetAttribute("color"));
                }

                hl.ID = "hl" + xmlCtrl.Name;

                hl.Style["Top"] = xmlCtrl.GetAttribute("top") + "px";
                hl.Style["Left"] = xmlCtrl.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";

                pl.Controls.Add(hl);

                if (xmlCtrl.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
                continue;
            }
            else if (xmlCtrl.Name.Length >= 5 && xmlCtrl.Name.Substring(0, 5).ToLower() == "field")
            {
                // Names starting with "fieldc" become dropdowns. Other "field" names become a rich
                // editor when htmleditor is "true", and a text box otherwise.
                if (xmlCtrl.Name.Length >= 6 && xmlCtrl.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + xmlCtrl.Name;

                    if (LayUtil.IsNumeric(xmlCtrl.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(xmlCtrl.GetAttribute("tabindex"));
                    }

                    string strWidth = xmlCtrl.GetAttribute("width");

                    // A non-numeric or missing width falls back to LayUtil.DDDefWidth.
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;

                    dd.Width = new Unit(strWidth + "px");

                    // The font is also emitted as CSS into sbStyle, which is written to StyleArea
                    // after the loop.
                    sbStyle.Append(LayUtil.GetDropDownFontCss(dd,
                        xmlCtrl.GetAttribute("font-family"), xmlCtrl.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = xmlCtrl.GetAttribute("top") + "px";
                    dd.Style["Left"] = xmlCtrl.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    // The high z-index stacks the dropdown above the other absolutely positioned
                    // controls.
                    dd.Style["Z-Index"] = "20000";
                    dd.Font.Name = xmlCtrl.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(xmlCtrl.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(xmlCtrl.GetAttribute("color"));

                    if (strValue != "")
                    {
                        dd.SelectedValue = strValue;
                    }

                    pl.Controls.Add(dd);

                    if (xmlCtrl.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                    continue;
                }
                else if (xmlCtrl.GetAttribute("htmleditor") == "true")
                {
                    // The editor's position is set on a wrapping div rather than on the editor
                    // itself.
                    RadEditor txt = LayUtil.CreateHTMLEditor(this.Page, xmlCtrl);
                    txt.Content = strValue;

                    HtmlGenericControl div = new HtmlGenericControl("div");

                    div.Style["Top"] = xmlCtrl.GetAttribute("top") + "px";
                    div.Style["Left"] = xmlCtrl.GetAttribute("left") + "px";
                    div.Style["Position"] = "absolute";
                    div.Controls.Add(txt);
                    pl.Controls.Add(div);

                    if (xmlCtrl.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }
                    continue;
                }
                else
                {
                    TextBox txt = new TextBox();
                    txt.ID = "text" + xmlCtrl.Name;

                    if (LayUtil.IsNumeric(xmlCtrl.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = short.Parse(xmlCtrl.GetAttribute("tabindex"));
                    }

                    txt.Style["Top"] = xmlCtrl.GetAttribute("top") + "px";
                    txt.Style["Left"] = xmlCtrl.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    txt.Font.Name = xmlCtrl.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(xmlCtrl.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(xmlCtrl.GetAttribute("color"));

                    string strWidth = xmlCtrl.GetAttribute("width");

                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;

                    txt.Width = new Unit(strWidth + "px");
                    string strHeight = xmlCtrl.GetAttribute("height");

                    // A numeric height counts lines of 16 pixels and switches the box to
                    // multi-line mode; height "3" gives 48px.
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit((int.Parse(strHeight) * 16).ToString() + "px");
                    }

                    txt.Text = strValue;
                    pl.Controls.Add(txt);

                    if (xmlCtrl.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }
                    continue;
                }
            }
            else if (xmlCtrl.Name.Length >= 5 && xmlCtrl.Name.Substring(0, 5).ToLower() == "image")
            {
                // The image source is the element's inner text; width and height are applied only
                // when numeric.
                HtmlImage img = new HtmlImage();
                img.Src = xmlCtrl.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = xmlCtrl.GetAttribute("top") + "px";
                img.Style["Left"] = xmlCtrl.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";

                if (LayUtil.IsNumeric(xmlCtrl.GetAttribute("width")))
                {
                    img.Width = int.Parse(xmlCtrl.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(xmlCtrl.GetAttribute("height")))
                {
                    img.Height = int.Parse(xmlCtrl.GetAttribute("height"));
                }

                pl.Controls.Add(img);

                if (xmlCtrl.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }
                continue;
            }
            else if (xmlCtrl.Name.Length >= 5 && xmlCtrl.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // Elements marked hide="true" produce no control.
                if (LayUtil.GetAttribute(xmlCtrl, "hide") == "true")
                    continue;

                string strForm = "";
                string strBrand = "";

                if (ViewState["form"] != null)
                {
                    strForm = ViewState["form"].ToString();
                }

                if (ViewState["brand"] != null)
                {
                    strBrand = ViewState["brand"].ToString();
                }

                // Only the exact names sys_button1 and sys_button2 become image buttons; this test
                // is case-sensitive, unlike the prefix test. Every other "sys_b" name becomes a
                // self-registration link, and only when appallowenduserselfreg is "true".
                if (xmlCtrl.Name == "sys_button1" || xmlCtrl.Name == "sys_button2")
                {
                    ImageButton ib = new ImageButton();
                    ib.ImageUrl = xmlCtrl.GetAttribute("image");
                    ib.ToolTip = LayUtil.RplTm(Application, xmlCtrl.GetAttribute("imagealt"));
                    ib.AlternateText = LayUtil.RplTm(Application, xmlCtrl.GetAttribute("imagealt"));

                    ib.Style["cursor"] = "hand";
                    ib.Style["Top"] = xmlCtrl.GetAttribute("top") + "px";
                    ib.Style["Left"] = xmlCtrl.GetAttribute("left") + "px";
                    ib.Style["Position"] = "absolute";

                    pl.Controls.Add(ib);
                    if (xmlCtrl.GetAttribute("tabindex") == "1")
                    {
                        ib.Focus();
                    }
                }
                else
                {
                    if (Application["appallowenduserselfreg"] != null
                        && Application["appallowenduserselfreg"].ToString() == "true")
                    {
                        HyperLink hl = new HyperLink();
                        // The link carries the stored form and brand; for example, form "f1" and
                        // brand "b2" give "EUserInfo.aspx?form=f1&brand=b2".
                        hl.NavigateUrl = "EUserInfo.aspx?form=" + strForm + "&brand=" + strBrand;
                        hl.ImageUrl = xmlCtrl.GetAttribute("image");
                        hl.ToolTip = LayUtil.RplTm(Application, xmlCtrl.GetAttribute("imagealt"));
                        hl.ID = "hl" + xmlCtrl.Name;

                        hl.Style["Top"] = xmlCtrl.GetAttribute("top") + "px";
                        hl.Style["Left"] = xmlCtrl.GetAttribute("left") + "px";
                        hl.Style["Position"] = "absolute";

                        pl.Controls.Add(hl);

                        if (xmlCtrl.GetAttribute("tabindex") == "1")
                        {
                            hl.Focus();
                        }
                    }
                }

                continue;
            }
            else
            {
                // The remaining elements create a control only when the name starts with "sys_".
                // The element's inner text, not its name, then picks a password box, a user-name
                // box or a plain text box.
                string strUser = "";
                string strPwd = "";
                if (ViewState["userprompt"] != null)
                {
                    strUser = ViewState["userprompt"].ToString();
                }
                if (ViewState["pwdprompt"] != null)
                {
                    strPwd = ViewState["pwdprompt"].ToString();
                }

                if (xmlCtrl.Name.Length >= 4 && xmlCtrl.Name.Substring(0, 4).ToLower() == "sys_")
                {
                    if (xmlCtrl.InnerText == "sys_userpwd")
                    {
                        TextBox txt = new TextBox();
                        txt.TextMode = TextBoxMode.Password;
                        txt.ID = "text" + xmlCtrl.Name;
                        // Records the generated ID in ViewState under the "sys_userpwd" key, so
                        // the box can be found by that key later.
                        ViewState["sys_userpwd"] = txt.ID;

                        if (LayUtil.IsNumeric(xmlCtrl.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = short.Parse(xmlCtrl.GetAttribute("tabindex"));
                        }

                        txt.Style["Top"] = xmlCtrl.GetAttribute("top") + "px";
                        txt.Style["Left"] = xmlCtrl.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";
                        txt.Font.Name = xmlCtrl.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(xmlCtrl.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(xmlCtrl.GetAttribute("color"));

                        string strWidth = xmlCtrl.GetAttribute("width");

                        if (!LayUtil.IsNumeric(strWidth))
                            strWidth = LayUtil.TextDefWidth;

                        txt.Width = new Unit(strWidth + "px");
                        string strHeight = xmlCtrl.GetAttribute("height");

                        // Unlike the other text boxes, a numeric height keeps password mode and
                        // only sets the height.
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            txt.TextMode = TextBoxMode.Password;
                            txt.Height = new Unit((int.Parse(strHeight) * 16).ToString() + "px");
                        }

                        txt.Text = strPwd;
                        pl.Controls.Add(txt);

                        if (xmlCtrl.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }
                    }
                    else if (xmlCtrl.InnerText == "sys_username")
                    {
                        TextBox txt = new TextBox();
                        txt.ID = "text" + xmlCtrl.Name;
                        // Keeps the same ID record as the password box, under "sys_username".
                        ViewState["sys_username"] = txt.ID;

                        if (LayUtil.IsNumeric(xmlCtrl.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = short.Parse(xmlCtrl.GetAttribute("tabindex"));
                        }

                        txt.Style["Top"] = xmlCtrl.GetAttribute("top") + "px";
                        txt.Style["Left"] = xmlCtrl.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";
                        txt.Font.Name = xmlCtrl.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(xmlCtrl.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(xmlCtrl.GetAttribute("color"));

                        string strWidth = xmlCtrl.GetAttribute("width");

                        if (!LayUtil.IsNumeric(strWidth))
                            strWidth = LayUtil.TextDefWidth;

                        txt.Width = new Unit(strWidth + "px");
                        string strHeight = xmlCtrl.GetAttribute("height");

                        if (LayUtil.IsNumeric(strHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit((int.Parse(strHeight) * 16).ToString() + "px");
                        }

                        txt.Text = strUser;
                        pl.Controls.Add(txt);

                        if (xmlCtrl.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }
                    }
                    else
                    {
                        TextBox txt = new TextBox();
                        txt.ID = "text" + xmlCtrl.Name;

                        if (LayUtil.IsNumeric(xmlCtrl.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = short.Parse(xmlCtrl.GetAttribute("tabindex"));
                        }

                        txt.Style["Top"] = xmlCtrl.GetAttribute("top") + "px";
                        txt.Style["Left"] = xmlCtrl.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";
                        txt.Font.Name = xmlCtrl.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(xmlCtrl.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(xmlCtrl.GetAttribute("color"));

                        string strWidth = xmlCtrl.GetAttribute("width");

                        if (!LayUtil.IsNumeric(strWidth))
                            strWidth = LayUtil.TextDefWidth;

                        txt.Width = new Unit(strWidth + "px");
                        string strHeight = xmlCtrl.GetAttribute("height");

                        if (LayUtil.IsNumeric(strHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit((int.Parse(strHeight) * 16).ToString() + "px");
                        }

                        // Any other sys_ element is prefilled with the application's
                        // appenduserdefaultlogin value when that value is set.
                        if (Application["appenduserdefaultlogin"] != null)
                        {
                            txt.Text = Application["appenduserdefaultlogin"].ToString();
                        }

                        pl.Controls.Add(txt);

                        if (xmlCtrl.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }
                    }
                }
            }
        }

        // Closes the style block opened before the loop; with no dropdowns, StyleArea receives an
        // empty style element.
        sbStyle.AppendLine("</style>");
        StyleArea.InnerHtml = sbStyle.ToString();
    }

    #region Messages
    /// <summary>
    /// Shows lbMsg's text in the dialog, centred, undoing the hidden state set on the first load.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }

    #endregion

    /// <summary>
    /// Adds a refresh meta tag whose content is strAutoRefresh, the number of seconds before the
    /// browser reloads the page.
    /// </summary>
    public void RefreshPage()
    {
        HtmlMeta meta = new HtmlMeta();
        HtmlHead head = this.Page.Header;
        meta.HttpEquiv = "refresh";

        if (!string.IsNullOrEmpty(strAutoRefresh))
        {
            // A value of 0 would reload at once, so it is replaced by "9999999999", a delay far
            // beyond any page visit. An empty value is written as it is, and a non-numeric value
            // makes Convert.ToInt32 throw.
            if (Convert.ToInt32(strAutoRefresh) == 0)
                strAutoRefresh = "9999999999";
        }

        meta.Content = strAutoRefresh;
        head.Controls.Add(meta);
    }
}
