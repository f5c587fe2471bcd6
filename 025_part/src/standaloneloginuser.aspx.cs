/*
 * Builds a stand-alone end-user login page from a stored XML layout and signs the user in with it.
 * Each request first copies the form, brand and pwdprompt query values into view state, works out
 * the client's time-zone shift, then rebuilds every control from the layout so that posted values
 * and the button's click event can reach them. The element IDs of the user-name and password boxes
 * are kept in view state, and the click handler looks the boxes up by those IDs. On success the
 * handler replaces the session, writes cookies and redirects. On failure it shows a message
 * dialog.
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
using System.Web.SessionState;
using System.Xml;
using System.Drawing;
using System.Text;
using Infragistics.Web.UI;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;
using System.Data.SqlClient;
using Telerik.Web.UI;
public partial class LoginUser : System.Web.UI.Page
{
    /// <summary>
    /// Background image and colour for the page, filled only on the first GET; the layout's own
    /// attribute wins over the application default.
    /// </summary>
    public string strBackImg = "";
    public string strBackColor = "";
    /// <summary>
    /// The parsed layout, reloaded by MyInit on every request; each child element of its root
    /// becomes one absolutely positioned control.
    /// </summary>
    public XmlDocument xmlForm;
    public string strNewPK = "";
    public string UserUrl = "";
    public Hashtable htCols = new Hashtable();
    public Hashtable htColSize = new Hashtable();

    private void Page_Init()
    {
        

    }
    /// <summary>
    /// SaveQueryStr must run before MyInit, because LoadCtrl reads form, brand and pwdprompt back
    /// out of view state while it builds the controls.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        SaveQueryStr();

        // Session["UtcTimeset"] ends up as a signed minute offset string, or "+0" when there is no
        // shift. If this setting is on and the hidden field is empty, the session value is left
        // null.
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")  //if use server's localtime
        {
            Session["cultureInfo"] = null;
            Session["UtcTimeset"] = null;

            if (!string.IsNullOrEmpty(HiddenFieldClientTime.Value))//if client's time value exist
            {

                DateTime serverDate = DateTime.Now;
                DateTime universalDate = DateTime.UtcNow;
                // Server offset from UTC, for example +8 hours on a server set to UTC+8.
                TimeSpan timespan = serverDate - universalDate;

                DateTime clientDate = DateTime.Now;
                // The hidden field holds a whole number of minutes; a value that is not an integer
                // makes Convert.ToInt32 throw.
                int clientTimezoneoffset = Convert.ToInt32(HiddenFieldClientTime.Value);
                TimeSpan ts2 = TimeSpan.FromMinutes(clientTimezoneoffset);

                // Worked example: a server offset of 480 minutes plus a field value of 300 minutes
                // is 780 minutes, negated to -13 hours. TimeSub then becomes -13*60 + 0 = -780 and
                // is stored as "-780".
                TimeSpan tsHDiff = -(timespan + ts2); ;
                // Only the Hours and Minutes parts are combined, so any whole-day part of the span
                // is dropped.
                int TimeSub = tsHDiff.Hours * 60 + tsHDiff.Minutes;

                string ss = TimeSub.ToString();

                // A zero shift is stored as "+0", the same text used when client local time
                // applies, so readers of the session value see one form for no shift.
                if (ss != "" && ss != "0")
                {

                    Session["UtcTimeset"] = ss;
                }
                else
                {

                    Session["UtcTimeset"] = "+0";
                }
            }
        }
        else  //use client's localtime
        {
            Session["UtcTimeset"] = "+0";
        }

        // Controls are rebuilt on postbacks too, not only on the first load; without that,
        // FindControl in the click handler would return null and the button's Click event would
        // never be raised.
        MyInit();
        if (!IsPostBack)
        {
            // Example: with backimg="" in the layout and an appbackimg setting of "bg.jpg", the
            // page uses "bg.jpg". A non-empty layout attribute always takes precedence.
            if (xmlForm.DocumentElement.GetAttribute("backimg").Length > 0)
            {
                strBackImg = xmlForm.DocumentElement.GetAttribute("backimg");
            }
            else if (Application["appbackimg"] != null && Application["appbackimg"].ToString().Length > 0)
            {
                strBackImg = Application["appbackimg"].ToString();
            }

            if (xmlForm.DocumentElement.GetAttribute("pagecolor").Length > 0)
            {
                strBackColor = xmlForm.DocumentElement.GetAttribute("pagecolor");
            }
            else if (Application["appbackcolor"] != null
                     && Application["appbackcolor"].ToString().Length > 0)
            {
                strBackColor = Application["appbackcolor"].ToString();
            }

            // The message dialog starts hidden on the first load; ShowMsg is the only place here
            // that makes it visible.
            dialogMsg.WindowState = DialogWindowState.Hidden;
        }

    }

    /// <summary>
    /// Stored in view state so that the values survive postbacks. The click handler later puts form
    /// and brand into the redirect URL.
    /// </summary>
    private void SaveQueryStr()
    {
        this.ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        this.ViewState["brand"] = LayUtil.GetQueryString(Request, "brand");
        this.ViewState["pwdprompt"] = LayUtil.GetQueryString(Request, "pwdprompt");
    }

    private void MyInit()
    {
        // Every request parses the same named layout; the rest of the page depends on xmlForm
        // being set before LoadCtrl runs.
        xmlForm = FormXMLUtil.LoadFormXML("standaloneloginuser");

        LoadCtrl();
        LayUtil.SetFont(dialogMsg, Application);
    }
    /// <summary>
    /// Chooses a control type from each element's name prefix, tested in the order label,
    /// readonlyfield, hyperlink, field, image, sys_b, then any other sys_ element. Every control
    /// takes its absolute top and left position, font and colour from the element's attributes.
    /// Drop-down font rules are collected into one style block.
    /// </summary>
    private void LoadCtrl()
    {
        PlaceHolder ph1 = phCtrls;
        // CSS for the drop-downs is built up across the loop and written once into StyleArea after
        // all elements are handled.
        StringBuilder strCSS = new StringBuilder("<style type=\"text/css\">");
        foreach (XmlElement xe in xmlForm.DocumentElement.ChildNodes)
        {
            string strdata = "";

            // Prefix tests are case-insensitive and check the length first, so that Substring
            // cannot throw on short names such as "img".
            if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5).ToLower() == "label")
            {
                Label ld = new Label();
                ld.Text = LayUtil.RplTm(Application, xe.InnerText);
                // IDs come from the element name, so the same ID is produced on every rebuild and
                // view state and posted data line up.
                ld.ID = "lb" + xe.Name;
                ld.Style["Top"] = xe.GetAttribute("top") + "px";
                ld.Style["Left"] = xe.GetAttribute("left") + "px";
                ld.Style["Position"] = "absolute";

                ld.Font.Name = xe.GetAttribute("font-family");
                ld.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                ld.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));

                if (xe.GetAttribute("font-bold") == "true")
                {
                    ld.Font.Bold = true;
                }

                ph1.Controls.Add(ld);

                // Only an element whose tabindex is exactly "1" asks for the initial focus.
                if (xe.GetAttribute("tabindex") == "1")
                {
                    ld.Focus();
                }

            }
            else if (xe.Name.Length >= 13 && xe.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                Label ld = new Label();
                ld.Text = LayUtil.RplTm(Application, strdata);
                ld.ID = "lb" + xe.Name;
                ld.Style["Top"] = xe.GetAttribute("top") + "px";
                ld.Style["Left"] = xe.GetAttribute("left") + "px";
                ld.Style["Position"] = "absolute";

                ld.Font.Name = xe.GetAttribute("font-family");
                ld.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                ld.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));

                ph1.Controls.Add(ld);

                if (xe.GetAttribute("tabindex") == "1")
                {
                    ld.Focus();
                }
            }
            else if (xe.Name.Length >= 9 && xe.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink hl = new HyperLink();
                hl.Target = xe.GetAttribute("target");
                hl.NavigateUrl = xe.GetAttribute("url");
                // With an image attribute the link shows only the image, with imagealt as its
                // tooltip; without one it shows styled inner text.
                if (xe.GetAttribute("image") != "")
                {
                    hl.ImageUrl = xe.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, xe.InnerText);
                    hl.Font.Name = xe.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                }
                hl.ID = "hl" + xe.Name;
                hl.Style["Top"] = xe.GetAttribute("top") + "px";
                hl.Style["Left"] = xe.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";


                ph1.Controls.Add(hl);

                if (xe.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
            }
            else if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5).ToLower() == "field")
            {
                // Names starting with "fieldc" become drop-downs; all other "field" names depend
                // on the user column type.
                if (xe.Name.Length >= 6 && xe.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + xe.Name;
                    if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                    }
                    // A width that is not numeric falls back to LayUtil.DDDefWidth.
                    string ddwidth = xe.GetAttribute("width");
                    if (!LayUtil.IsNumeric(ddwidth))
                    {
                        ddwidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(ddwidth + "px");

                    strCSS.Append(LayUtil.GetDropDownFontCss(dd,xe.GetAttribute("font-family")
                        , xe.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = xe.GetAttribute("top") + "px";
                    dd.Style["Left"] = xe.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    // Z-index is 20000 minus the top offset: top 150 gives 19850 and top 300 gives
                    // 19700. A drop-down higher on the page therefore opens above the ones below
                    // it. A top that does not parse keeps 20000.
                    string strZIndex = "20000";
                    string strTop = xe.GetAttribute("top");
                    int iTop = 0;
                    if (Int32.TryParse(strTop, out iTop))
                    {
                        strZIndex = (20000 - iTop).ToString();
                    }
                    dd.Style["Z-Index"] = strZIndex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    // Collapsed height is zero, and the open list is capped at
                    // LayUtil.DropDownMaxHeight.
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = xe.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    if (strdata != "")
                    {
                        dd.SelectedValue = strdata;
                    }

                    ph1.Controls.Add(dd);

                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {


                    // The inner text names a column of the "user" entity. An empty type creates no
                    // control at all for the element.
                    string strFT = DataDesignDA.GetFieldType("user", xe.InnerText);
                    if (strFT != "")
                    {
                        // An HTML editor is wrapped in a positioned div rather than positioned
                        // itself, and it takes precedence over the DateTime and text cases.
                        if (xe.GetAttribute("htmleditor") == "true")
                        {
                            RadEditor r = LayUtil.CreateHTMLEditor(this.Page, xe);
                            r.Content = strdata;

                            HtmlGenericControl layer = new HtmlGenericControl("div");
                            layer.Style["Top"] = xe.GetAttribute("top") + "px";
                            layer.Style["Left"] = xe.GetAttribute("left") + "px";
                            layer.Style["Position"] = "absolute";
                            layer.Controls.Add(r);
                            ph1.Controls.Add(layer);

                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                r.Focus();
                            }
                        }
                        else if (strFT == "DateTime")
                        {
                            string datewidth = xe.GetAttribute("width");
                            if (!LayUtil.IsNumeric(datewidth))
                            {
                                datewidth = LayUtil.DatePickerDefWidth;
                            }
                            WebDatePicker ddl = new WebDatePicker();
                            ddl.Width = new Unit(datewidth + "px");
                            ddl.ID = "datepicker" + xe.Name;
                            // Format "g" is the general short date plus short time pattern, used
                            // both for display and for editing.
                            ddl.DisplayModeFormat = "g";
                            ddl.EditModeFormat = "g";

                            ddl.Font.Name = xe.GetAttribute("font-family");
                            ddl.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                            ddl.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));

                            ddl.Style["Top"] = xe.GetAttribute("top") + "px";
                            ddl.Style["Left"] = xe.GetAttribute("left") + "px";
                            ddl.Style["Position"] = "absolute";
                            ddl.CalendarAnimation.SlideOpenDirection = SlideDirection.Down;

                            if (strdata != "")
                            {
                                DateTime d2 = DateTime.Parse(strdata);
                                ddl.Value = d2;
                            }
                            else
                            {
                                // With no value, autopopulate="true" puts in the current server
                                // time; otherwise the picker is made nullable and left empty.
                                string strAutoPopulate = xe.GetAttribute("autopopulate");
                                if (strAutoPopulate == "true")
                                {
                                    DateTime d2 = System.DateTime.Now;
                                    ddl.Value = d2;
                                }
                                else
                                {
                                    ddl.Nullable = true;
                                    ddl.Value = null;
                                }
                            }
                            ph1.Controls.Add(ddl);
                            // The tab index is set after the picker is added to the placeholder,
                            // unlike the other controls, which get it first.
                            if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                            {
                                ddl.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                            }

                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                ddl.Focus();
                            }
                        }
                        else
                        {
                            TextBox tb = new TextBox();
                            tb.ID = "text" + xe.Name;
                            if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                            {
                                tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                            }
                            tb.Style["Top"] = xe.GetAttribute("top") + "px";
                            tb.Style["Left"] = xe.GetAttribute("left") + "px";
                            tb.Style["Position"] = "absolute";


                            tb.Font.Name = xe.GetAttribute("font-family");
                            tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                            tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                            string textwidth = xe.GetAttribute("width");
                            if (!LayUtil.IsNumeric(textwidth))
                            {
                                textwidth = LayUtil.TextDefWidth;
                            }
                            tb.Width = new Unit(textwidth + "px");
                            // A numeric height is a count of lines at 16px each and switches the
                            // box to multi-line: height 3 gives 48px.
                            string textheight = xe.GetAttribute("height");
                            if (LayUtil.IsNumeric(textheight))
                            {
                                tb.TextMode = TextBoxMode.MultiLine;
                                tb.Height = new Unit((Int32.Parse(textheight) * 16).ToString() + "px");
                            }
                            // Decimal values are shown with two decimals, for example "3.14159"
                            // becomes "3.14".
                            if (strFT == "Decimal" && LayUtil.IsNumeric(strdata))
                            {
                                strdata = string.Format("{0:F2}", float.Parse(strdata));
                            }

                            {
                                tb.Text = strdata;
                            }

                            ph1.Controls.Add(tb);

                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                tb.Focus();
                            }
                        }
                    }
                }
            }
            else if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5).ToLower() == "image")
            {
                HtmlImage img1 = new HtmlImage();
                img1.Src = xe.InnerText;
                img1.Border = 0;
                // The style is forced so that the pointer does not turn into a hand over the
                // image.
                img1.Style["Cursor"] = "auto !important";//avoid the cursor to be pointed as hand when mouse is over the image
                img1.Style["Top"] = xe.GetAttribute("top") + "px";
                img1.Style["Left"] = xe.GetAttribute("left") + "px";
                img1.Style["Position"] = "absolute";
                // Width and height are applied only when numeric; otherwise the image keeps its
                // natural size.
                if (LayUtil.IsNumeric(xe.GetAttribute("width")))
                {
                    img1.Width = Int32.Parse(xe.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(xe.GetAttribute("height")))
                {
                    img1.Height = Int32.Parse(xe.GetAttribute("height"));
                }

                ph1.Controls.Add(img1);

                if (xe.GetAttribute("tabindex") == "1")
                {
                    img1.Focus();
                }
            }
            //left for standalone loginpage
            else if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5).ToLower() == "sys_b")
            {


                // Elements with hide="true" produce nothing. Form and brand are taken from view
                // state, which SaveQueryStr filled earlier in this request.
                if (LayUtil.GetAttribute(xe, "hide") != "true")
                {
                    string strForm = "";
                    string strBrand = "";
                    if (this.ViewState["form"] != null)
                        strForm = this.ViewState["form"].ToString();
                    if (this.ViewState["brand"] != null)
                        strBrand = this.ViewState["brand"].ToString();

                    // Both of these names become image buttons wired to the same login handler.
                    if (xe.Name == "sys_button1" || xe.Name == "sys_button2")
                    {


                        ImageButton imgsb1 = new ImageButton();
                        imgsb1.ImageUrl = xe.GetAttribute("image");
                        imgsb1.Click += new ImageClickEventHandler(sys_button1_Click);
                        imgsb1.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                        imgsb1.AlternateText = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                        // No ID is set on this button, so ASP.NET gives it an automatic one. That
                        // still matches across postbacks as long as the layout and its order stay
                        // the same.
                        imgsb1.Style["cursor"] = "hand";
                        imgsb1.Style["Top"] = xe.GetAttribute("top") + "px";
                        imgsb1.Style["Left"] = xe.GetAttribute("left") + "px";
                        imgsb1.Style["Position"] = "absolute";

                        ph1.Controls.Add(imgsb1);

                        if (xe.GetAttribute("tabindex") == "1")
                        {
                            imgsb1.Focus();
                        }



                    }
                    else if (Application["appallowenduserselfreg"] != null && Application["appallowenduserselfreg"].ToString() == "true")
                    {
                        HyperLink hlsb3 = new HyperLink();
                        // Carries form and brand along so that the registration page keeps the
                        // same layout and brand.
                        hlsb3.NavigateUrl = "EUserInfo.aspx?form=" + strForm + "&brand=" + strBrand;
                        hlsb3.ImageUrl = xe.GetAttribute("image");
                        hlsb3.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                        hlsb3.ID = "hl" + xe.Name;
                        hlsb3.Style["Top"] = xe.GetAttribute("top") + "px";
                        hlsb3.Style["Left"] = xe.GetAttribute("left") + "px";
                        hlsb3.Style["Position"] = "absolute";


                        ph1.Controls.Add(hlsb3);

                        if (xe.GetAttribute("tabindex") == "1")
                        {
                            hlsb3.Focus();
                        }
                    }
                }
            }
            //Login (standalone login)
            else 
            {
                string strUserName = "";
                string strUserPwd = "";

                if (this.ViewState["userprompt"] != null)
                    strUserName = this.ViewState["userprompt"].ToString();
                if (this.ViewState["pwdprompt"] != null)
                    strUserPwd = this.ViewState["pwdprompt"].ToString();

                // A "sys_" element that has not already matched the "sys_b" prefix reaches this
                // branch.
                if (xe.Name.Length >= 4 && xe.Name.Substring(0, 4).ToLower() == "sys_")
                {
                    // The password box is prefilled from the pwdprompt query value, through view
                    // state.
                    if (xe.InnerText == "sys_userpwd")
                    {
                        TextBox tb = new TextBox();
                        tb.TextMode = TextBoxMode.Password;
                        tb.ID = "text" + xe.Name;
                        // The control ID is saved so that sys_button1_Click can find the box after
                        // a postback. If several elements map to the password, the last one wins.
                        this.ViewState["sys_userpwd"] = tb.ID;
                        if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                        }
                        tb.Style["Top"] = xe.GetAttribute("top") + "px";
                        tb.Style["Left"] = xe.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";

                        tb.Font.Name = xe.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                        string textwidth = xe.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textwidth))
                        {
                            textwidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(textwidth + "px");
                        string textheight = xe.GetAttribute("height");
                        if (LayUtil.IsNumeric(textheight))
                        {
                            // Unlike the other text boxes, a numeric height here changes only the
                            // size and keeps password mode.
                            tb.TextMode = TextBoxMode.Password;
                            tb.Height = new Unit((Int32.Parse(textheight) * 16).ToString() + "px");
                        }

                        tb.Text = strUserPwd;

                        ph1.Controls.Add(tb);

                        if (xe.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                    }
                    else if (xe.InnerText == "sys_username")
                    {
                        TextBox tb = new TextBox();
                        tb.ID = "text" + xe.Name;
                        // Saved the same way as the password box ID, for lookup in the click
                        // handler.
                        this.ViewState["sys_username"] = tb.ID;
                        if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                        }
                        tb.Style["Top"] = xe.GetAttribute("top") + "px";
                        tb.Style["Left"] = xe.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";

                        tb.Font.Name = xe.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                        string textwidth = xe.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textwidth))
                        {
                            textwidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(textwidth + "px");
                        string textheight = xe.GetAttribute("height");
                        if (LayUtil.IsNumeric(textheight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit((Int32.Parse(textheight) * 16).ToString() + "px");
                        }
                        // Prefilled from view state "userprompt", or empty when that entry is not
                        // present.
                        tb.Text = strUserName;

                        ph1.Controls.Add(tb);

                        if (xe.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                    }
                    else
                    {
                        TextBox tb = new TextBox();

                        tb.ID = "text" + xe.Name;

                        if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(xe.GetAttribute("tabindex"));
                        }
                        tb.Style["Top"] = xe.GetAttribute("top") + "px";
                        tb.Style["Left"] = xe.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";
                        tb.Font.Name = xe.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(xe.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                        string textwidth = xe.GetAttribute("width");
                        if (!LayUtil.IsNumeric(textwidth))
                        {
                            textwidth = LayUtil.TextDefWidth;
                        }
                        tb.Width = new Unit(textwidth + "px");
                        string textheight = xe.GetAttribute("height");
                        if (LayUtil.IsNumeric(textheight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit((Int32.Parse(textheight) * 16).ToString() + "px");
                        }

                        if (Application["appenduserdefaultlogin"] != null)
                        {
                            tb.Text = Application["appenduserdefaultlogin"].ToString();
                        }

                        ph1.Controls.Add(tb);

                        if (xe.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                    }
                }
            }


        }
        // All drop-down CSS collected in the loop goes out as one style element.
        strCSS.AppendLine("</style>");
        StyleArea.InnerHtml = strCSS.ToString();
    }

    /// <summary>
    /// Signs the user in. It reads the typed name and password, checks them through LDAP or the
    /// local store, then replaces the session and redirects. Every failure shows a message in the
    /// dialog and stops without redirecting.
    /// </summary>
    protected void sys_button1_Click(Object sender, ImageClickEventArgs e)
    {
        string strUserNameTB = "";//username
        if (this.ViewState["sys_username"] != null)
            strUserNameTB = this.ViewState["sys_username"].ToString();

        string strUserPwdTB = "";//password
        if (this.ViewState["sys_userpwd"] != null)
            strUserPwdTB = this.ViewState["sys_userpwd"].ToString();

        // If no box was created for an ID, FindControl finds nothing and the value below stays
        // empty.
        TextBox tbUserName = (TextBox)phCtrls.FindControl(strUserNameTB);
        TextBox tbUserPwd = (TextBox)phCtrls.FindControl(strUserPwdTB);

        string strUserName = "";
        if (tbUserName != null)
            strUserName = tbUserName.Text;
        string strUserPwd = "";
        if (tbUserPwd != null)
            strUserPwd = tbUserPwd.Text;



        string strLoginType = SysDA.GetSettingValue("apploginauthentication", Application);
        string strDomain = SysDA.GetSettingValue("apploginauthenticationdefdomain", Application);
        // For LDAP, the name may be "Domain\User"; with no backslash the default domain setting is
        // used. The name "admin", in any case, is always checked against the local store instead.
        if (strLoginType == "ldap" && strUserName.ToLower() != "admin")
        {
            // Example: "CORP\jsmith" gives domain "CORP" and name "jsmith"; "a\b\c" has three
            // parts and is rejected.
            string[] strSplit = strUserName.Split('\\');
            if (strSplit.Length == 1)
            {
                //no domain specified
            }
            else if(strSplit.Length == 2)
            {
                strDomain = strSplit[0];
                strUserName = strSplit[1];
            }
            else
            {
                ShowMsg("Login name is not in correct format.");
                return;
            }

            // The check comes after the split, so an empty default domain is acceptable only when
            // the name supplies one.
            if (strDomain == "")
            {
                ShowMsg("Please specify domain name in format of Domain\\Username.");
                return;
            }

            // These checks run before any database lookup, so a bad format or a missing server
            // path never reaches the user table.
            string strLdapServerPath = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);
            if (strLdapServerPath == "")
            {
                ShowMsg("Authentication Server is not specified. Please check with System Administrator.");
                return;
            }
        }
        // The lookup uses the name with its domain part removed, so LDAP users must exist locally
        // under their bare name.
        DataSet dsUser = UserDA.GetUserInfo(strUserName);

        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
        {

            // A disabled account is refused before any password check is made.
            if (dsUser.Tables[0].Rows[0]["sys_disabled"].ToString() == "1")
            {
                ShowMsg("Your account has been disabled.");
                return;
            }

            if (strLoginType == "ldap" && strUserName.ToLower() != "admin")
            {
                string strLdapServerPath = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);
                LdapAuthentication adAuth = new LdapAuthentication(strLdapServerPath);
                if (!adAuth.IsAuthenticated(strDomain, strUserName, strUserPwd))
                {
                    ShowMsg("Your username / password was not valid.");
                    return;
                }
            }
            else if (dsUser.Tables[0].Rows[0]["sys_userpwd"].ToString() != "" || strUserPwd != "")
            {
                if (!UserDA.ChkUserPass(strUserName, strUserPwd))
                {
                    ShowMsg("Your username / password was not valid.");
                    return;
                }
            }

            
            //end the existing session data
            if (Session["User"] != null)
                UserDA.DelUserSession(Session["User"].ToString());

            // Session values come from the database row, not from what was typed, so the stored
            // spelling and case of the name are used.
            Session["User"] = dsUser.Tables[0].Rows[0]["sys_username"].ToString();
            Session["Role"] = dsUser.Tables[0].Rows[0]["sys_usergroup"].ToString();
            // Every group other than "administrator" is reduced to "standard".
            if (Session["Role"].ToString() != "administrator")
            {
                Session["Role"] = "standard";
            }
            Session["ChangeList"] = null;

            //add a new session
            UserDA.InsUserSession(Session["User"].ToString());

            string strForm = "";
            string strBrand = "";
            if (this.ViewState["form"] != null)
                strForm = this.ViewState["form"].ToString();
            if (this.ViewState["brand"] != null)
                strBrand = this.ViewState["brand"].ToString();

            // updatesplash is passed as "true" when the row's flag is "1", and as an empty value
            // otherwise.
            string strUpdateSplash = "";
            if (dsUser.Tables[0].Rows[0]["sys_updatesplash"].ToString() == "1")
            {
                strUpdateSplash = "true";
            }
            DateTime dtNow = DateTime.Now;
            // Both cookies last one year from now, on the server's clock.
            DateTime oneyearlater = dtNow.AddYears(1);
            HttpCookie objUser = new HttpCookie("role", "user");
            objUser.Expires = oneyearlater;
            Response.Cookies.Add(objUser);
            HttpCookie objAuto = new HttpCookie("auto", "normal");
            objAuto.Expires = oneyearlater;
            Response.Cookies.Add(objAuto);
            // Response.Redirect ends the response here, so nothing after it runs on success.
            Response.Redirect("LoginUserTrans.aspx?form=" + strForm + "&brand=" + strBrand + "&updatesplash=" + strUpdateSplash);

        }
        else
        {

            ShowMsg("Your username / password was not valid.");
            return;
        }

    }
    /// <summary>
    /// Shows the message in the dialog, centred, and keeps it from following the page when it
    /// scrolls.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
}
