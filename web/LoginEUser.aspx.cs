/*
 * Builds and runs an end-user login page whose layout is read from an XML form definition and
 * turned into absolutely positioned controls on every request. Page_Load first copies the form,
 * brand and pwdprompt query values into ViewState and derives the client's offset from server time
 * into Session, then MyInit loads the XML and LoadCtrl creates the labels, inputs, images and
 * buttons inside phCtrls. LoadCtrl records the IDs of the username and password boxes in
 * ViewState, and the two image-button click handlers use those IDs to read the typed credentials.
 * A handler checks the account, then authenticates against a directory server or the stored
 * password, fills Session and redirects; any failure goes through ShowMsg to a centered dialog.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Infragistics.WebUI.Shared;
using System.Text;

public partial class LoginEUser : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Form layout loaded by MyInit on every request; its document element's children drive
    /// LoadCtrl, and its root attributes supply the page background.
    /// </summary>
    public XmlDocument xmlForm;
    public Hashtable htCols;
    public Hashtable htColSize;
    /// <summary>
    /// Set only on the first, non-postback load: from the form's backimg attribute, otherwise from
    /// application-level appbackimg; it stays empty on postbacks or when neither supplies a value.
    /// </summary>
    public string strBackImg = "";
    /// <summary>
    /// Filled the same way as strBackImg, from the form's pagecolor attribute or else
    /// application-level appbackcolor, and only when the request is not a postback.
    /// </summary>
    public string strBackColor = "";
    public string strNewPK = "";
    public string UserUrl = "";

    protected void Page_Init()
    {
    }

    /// <summary>
    /// Runs on every request, postbacks included, so the dynamic controls exist again before the
    /// click handlers run; the background and dialog setup happen only on the first load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Must come before MyInit, because LoadCtrl reads form and brand from ViewState to build
        // the self-registration link.
        SaveQueryStr();
        // Both values are cleared on every load, so UtcTimeset stays null unless the hidden
        // client-time field has been posted with a value.
        Session["cultureInfo"] = null;
        Session["UtcTimeset"] = null;
        if (!String.IsNullOrEmpty(HiddenFieldClientTime.Value))
        {
            // Server-local and UTC readings are taken separately, so their difference may carry a
            // few milliseconds of drift; only whole hours and minutes are kept later, which drops
            // that drift.
            DateTime serverTime = System.DateTime.Now; //gets the server time...ex : 2009-11-22 3:15:44(24 hours format)  
            DateTime utcTime = System.DateTime.UtcNow; //gets the Exact UTC time if time zone is configured in server..ex : 2009-11-22 7:45:44(24 hours format)  
            // Server offset from UTC, e.g. 0:00 for a server on UTC or 2:00 for a server at UTC+2.
            TimeSpan systmDiff = serverTime - utcTime; //Returns time difference between UTC & server time  
            DateTime clientTimenow = System.DateTime.Now;//gets the System date time  

            // The hidden field must hold an integer minute count; a non-numeric value makes
            // Convert.ToInt32 throw.
            int clientoffset = Convert.ToInt32(HiddenFieldClientTime.Value);//Gtets the offset value...Ex : -330  
            TimeSpan offset = TimeSpan.FromMinutes(clientoffset);//Converts minutes to Hours & minutes as Ex : 5:30:0 for (-330)  
            // Result is client offset minus server offset. Example: server on UTC and field -330
            // gives -(0 + -5:30) = 5:30; server at UTC+2 with the same field gives -(2:00 - 5:30)
            // = 3:30.
            TimeSpan finaltimediff = -(systmDiff + offset);//Time Difference finally gives in Hours & minutes as Ex : 05:30:0 for client time eg : india - 5:30 Hours ahead of GMT  
            // Hours and Minutes have the same sign, so a negative span still adds up correctly:
            // field 300 on a UTC server gives -5:00, hence -300.
            int hrs = finaltimediff.Hours;
            int outp = (hrs * 60 + finaltimediff.Minutes);

            // Stored as a signed minute string such as "330" or "-300"; a zero difference is
            // stored as "+0" rather than "0".
            String outpTime = outp.ToString();
            if (outpTime!="" && outpTime!="0")
            {
                Session["UtcTimeset"] = outpTime;
            }
            else
			{
				Session["UtcTimeset"] = "+0";
			}
        }

        // Called before the IsPostBack check because xmlForm has to be loaded for the background
        // lookup below, and the controls have to be recreated on every request.
        MyInit();

        if (!IsPostBack)
        {
            // The form's own attribute takes precedence; the application-wide setting is only a
            // fallback when the attribute is missing or empty.
            if (xmlForm.DocumentElement.GetAttribute("backimg").Length > 0)
            {
                strBackImg = xmlForm.DocumentElement.GetAttribute("backimg");
            }
            else
            {
                if (Application["appbackimg"] != null && Application["appbackimg"].ToString().Length > 0)
                {
                    strBackImg = Application["appbackimg"].ToString();
                }
            }

            if (xmlForm.DocumentElement.GetAttribute("pagecolor").Length > 0)
            {
                strBackColor = xmlForm.DocumentElement.GetAttribute("pagecolor");
            }
            else
            {
                if (Application["appbackcolor"] != null && Application["appbackcolor"].ToString().Length > 0)
                    strBackColor = Application["appbackcolor"].ToString();
            }

            // The message dialog starts hidden on first load; ShowMsg makes it visible when a
            // handler reports a problem.
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }
    }

    /// <summary>
    /// Query values are copied into ViewState on every request, so later code reads form, brand and
    /// pwdprompt from one place; a missing parameter yields whatever LayUtil.GetQueryString returns
    /// for it.
    /// </summary>
    private void SaveQueryStr()
    {
        ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        ViewState["brand"] = LayUtil.GetQueryString(Request, "brand");
        ViewState["pwdprompt"] = LayUtil.GetQueryString(Request, "pwdprompt");
    }

    /// <summary>
    /// The order matters: the XML must be loaded before LoadCtrl walks it, and the dialog font is
    /// set after the controls are built.
    /// </summary>
    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadFormXML("standaloneloginenduser");
        LoadCtrl();
        LayUtil.SetFont(dialogMsg, Application);
    }

    /// <summary>
    /// Turns each child element of the form XML into a control, choosing the kind by a
    /// case-insensitive prefix of the element name. Positions come from the top and left attributes
    /// as pixel offsets, and a control whose tabindex is "1" gets the initial focus.
    /// </summary>
    private void LoadCtrl()
    {
        // Every generated control goes into this placeholder, which is also where the click
        // handlers search with FindControl.
        Control ctrl = this.phCtrls;
        // Collects CSS rules that only the dropdown branch adds; the block is closed and written
        // to StyleArea at the end of the method.
        StringBuilder strCss = new StringBuilder("<style type=\"text/css\">");

        // Controls are built only when the application setting is exactly "true"; any other value,
        // or no value, shows the disabled notice instead, so no login buttons exist.
        if (Application["appallowenduserlogin"] != null && Application["appallowenduserlogin"].ToString() == "true")
        {
            // Every child node is cast to XmlElement, so the form's document element is expected
            // to contain only elements.
            foreach (XmlElement xe in xmlForm.DocumentElement.ChildNodes)
            {
                // Starts empty and is not filled anywhere in this method, so the data-dependent
                // branches below always take their empty-value path.
                string strData = "";

                // Each prefix test first checks the name length so Substring cannot throw on a
                // shorter name.
                if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5).ToLower() == "label")
                {
                    Label lblT = new Label();
                    // Label text is the element's inner text after LayUtil.RplTm with the
                    // application state; fonts, color and position all come from attributes.
                    lblT.Text = LayUtil.RplTm(Application, xe.InnerText);
                    lblT.ID = "lb" + xe.Name;
                    lblT.Style["Top"] = xe.GetAttribute("top") + "px";
                    lblT.Style["Left"] = xe.GetAttribute("left") + "px";
                    lblT.Style["Position"] = "absolute";
                    lblT.Font.Name = xe.GetAttribute("font-family");
                    lblT.Font.Size = new System.Web.UI.WebControls.FontUnit((xe.GetAttribute("font-size") + "px"));
                    lblT.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    if (xe.GetAttribute("font-bold") == "true")
                    {
                        lblT.Font.Bold = true;
                    }
                    ctrl.Controls.Add(lblT);

                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        lblT.Focus();
                    }
                }
                else if (xe.Name.Length >= 13 && xe.Name.Substring(0, 13).ToLower() == "readonlyfield")
                {
                    // Same layout as a plain label, but its text comes from strData rather than
                    // from the element's inner text.
                    Label lblT = new Label();
                    lblT.Text = LayUtil.RplTm(Application, strData);
                    lblT.ID = "lb" + xe.Name;
                    lblT.Style["Top"] = xe.GetAttribute("top") + "px";
                    lblT.Style["Left"] = xe.GetAttribute("left") + "px";
                    lblT.Style["Position"] = "absolute";
                    lblT.Font.Name = xe.GetAttribute("font-family");
                    lblT.Font.Size = new System.Web.UI.WebControls.FontUnit((xe.GetAttribute("font-size") + "px"));
                    lblT.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    ctrl.Controls.Add(lblT);

                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        lblT.Focus();
                    }
                }
                else if (xe.Name.Length >= 9 && xe.Name.Substring(0, 9).ToLower() == "hyperlink")
                {
                    // An image attribute turns the link into an image link with imagealt as
                    // tooltip; without one, the inner text is used as the link text and styled
                    // with the font attributes.
                    HyperLink hlT = new HyperLink();

                    hlT.Target = xe.GetAttribute("target");
                    hlT.NavigateUrl = xe.GetAttribute("url");

                    if (xe.GetAttribute("image") != "")
                    {
                        hlT.ImageUrl = xe.GetAttribute("image");
                        hlT.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                    }
                    else
                    {
                        hlT.Text = LayUtil.RplTm(Application, xe.InnerText);
                        hlT.Font.Name = xe.GetAttribute("font-family");
                        hlT.Font.Size = new System.Web.UI.WebControls.FontUnit((xe.GetAttribute("font-size") + "px"));
                        hlT.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                    }

                    hlT.ID = "hl" + xe.Name;
                    hlT.Style["Top"] = xe.GetAttribute("top") + "px";
                    hlT.Style["Left"] = xe.GetAttribute("left") + "px";
                    hlT.Style["Position"] = "absolute";
                    ctrl.Controls.Add(hlT);

                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        hlT.Focus();
                    }
                }
                else if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5).ToLower() == "field")
                {
                    // Names starting with "fieldc" become dropdowns; any other "field" name is
                    // resolved as a column of the euser data via its inner text.
                    if (xe.Name.Length >= 6 && xe.Name.Substring(0, 6).ToLower() == "fieldc")
                    {
                        //combobox
                        Infragistics.Web.UI.ListControls.WebDropDown ddl = new Infragistics.Web.UI.ListControls.WebDropDown();
                        ddl.ID = "dd" + xe.Name;
                        if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                        {
                            // The tab index is applied only when tabindex is numeric; short.Parse
                            // would still throw for a numeric value outside the short range.
                            ddl.TabIndex = short.Parse(xe.GetAttribute("tabindex"));
                        }
                        string strWidth = xe.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            // A missing or non-numeric width falls back to the shared dropdown
                            // default width.
                            strWidth = LayUtil.DDDefWidth;
                        }
                        ddl.Width = new System.Web.UI.WebControls.Unit((strWidth + "px"));
                        // Dropdown fonts are applied through a CSS rule gathered into strCss
                        // instead of only through the control's Font properties.
                        strCss.Append(LayUtil.GetDropDownFontCss(ddl, xe.GetAttribute("font-family"), xe.GetAttribute("font-size") + "px"));
                        ddl.Style["Top"] = xe.GetAttribute("top") + "px";
                        ddl.Style["Left"] = xe.GetAttribute("left") + "px";
                        ddl.Style["Position"] = "absolute";
                        // Dropdowns higher on the page get a larger z-index so their open lists
                        // sit over dropdowns below them: top 100 gives 19900, top 300 gives 19700,
                        // and a non-integer top keeps 20000.
                        string strZIndex = "20000";
                        string strPos = xe.GetAttribute("top");
                        int intPos = 0;
                        if (int.TryParse(strPos, out intPos))
                        {
                            strZIndex = (20000 - intPos).ToString();
                        }
                        ddl.Style["Z-Index"] = strZIndex;
                        ddl.DropDownContainerMaxHeight = new System.Web.UI.WebControls.Unit(LayUtil.DropDownMaxHeight);
                        // The open list starts at zero height and may grow up to
                        // LayUtil.DropDownMaxHeight.
                        ddl.DropDownContainerHeight = new System.Web.UI.WebControls.Unit("0px");
                        ddl.Font.Name = xe.GetAttribute("font-family");
                        ddl.Font.Size = new System.Web.UI.WebControls.FontUnit((xe.GetAttribute("font-size") + "px"));
                        ddl.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                        if (strData != "")
                        {
                            ddl.SelectedValue = strData;
                        }
                        ctrl.Controls.Add(ddl);

                        if (xe.GetAttribute("tabindex") == "1")
                        {
                            ddl.Focus();
                        }
                    }
                    else
                    {
                        // The element's inner text names the euser column; an empty type string
                        // means no such column, and the element is then skipped without any
                        // control.
                        String strType = DataDesignDA.GetFieldType("euser", xe.InnerText);
                        if (strType != "")
                        {
                            // The htmleditor flag takes precedence over the column type, so a
                            // DateTime column marked this way gets an editor, not a date picker.
                            if (xe.GetAttribute("htmleditor") == "true")
                            {
                                Telerik.Web.UI.RadEditor rehE = LayUtil.CreateHTMLEditor(this.Page, xe);
                                rehE.Content = strData;
                                // The editor is wrapped in a positioned div, and the div rather
                                // than the editor carries the absolute placement.
                                HtmlGenericControl divT = new HtmlGenericControl("div");
                                divT.Style["Top"] = xe.GetAttribute("top") + "px";
                                divT.Style["Left"] = xe.GetAttribute("left") + "px";
                                divT.Style["Position"] = "absolute";
                                divT.Controls.Add(rehE);
                                ctrl.Controls.Add(divT);

                                if (xe.GetAttribute("tabindex") == "1")
                                {
                                    rehE.Focus();
                                }
                            }
                            else if (strType == "DateTime")
                            {
                                // A missing or non-numeric width falls back to
                                // LayUtil.DatePickerDefWidth.
                                string strWidth = xe.GetAttribute("width");
                                if (!LayUtil.IsNumeric(strWidth))
                                {
                                    strWidth = LayUtil.DatePickerDefWidth;
                                }

                                Infragistics.Web.UI.EditorControls.WebDatePicker dtp = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                                dtp.Width = new System.Web.UI.WebControls.Unit((strWidth + "px"));
                                dtp.ID = "datepicker" + xe.Name;
                                // The "g" format is the general short date and short time pattern
                                // of the current culture, used for both display and editing.
                                dtp.DisplayModeFormat = "g";
                                dtp.EditModeFormat = "g";
                                dtp.Font.Name = xe.GetAttribute("font-family");
                                dtp.Font.Size = new System.Web.UI.WebControls.FontUnit((xe.GetAttribute("font-size") + "px"));
                                dtp.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                                dtp.Style["Top"] = xe.GetAttribute("top") + "px";
                                dtp.Style["Left"] = xe.GetAttribute("left") + "px";
                                dtp.Style["Position"] = "absolute";
                                dtp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                                // Precedence: existing data, then the current server time when
                                // autopopulate is "true", otherwise an empty nullable picker.
                                if (strData != "")
                                {
                                    DateTime dtT = DateTime.Parse(strData);
                                    dtp.Value = dtT;
                                }
                                else if (xe.GetAttribute("autopopulate") == "true")
                                {
                                    DateTime dtT = System.DateTime.Now;
                                    dtp.Value = dtT;
                                }
                                else
                                {
                                    dtp.Nullable = true;
                                    dtp.Value = null;
                                }
                                ctrl.Controls.Add(dtp);

                                if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                                {
                                    dtp.TabIndex = short.Parse(xe.GetAttribute("tabindex"));
                                }

                                if (xe.GetAttribute("tabindex") == "1")
                                {
                                    dtp.Focus();
                                }
                            }
                            else
                            {
                                // Plain text box for every other column type, sized and placed
                                // from the element's attributes.
                                TextBox txtT = new TextBox();
                                txtT.ID = "text" + xe.Name;
                                if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                                {
                                    txtT.TabIndex = short.Parse(xe.GetAttribute("tabindex"));
                                }
                                txtT.Style["Top"] = xe.GetAttribute("top") + "px";
                                txtT.Style["Left"] = xe.GetAttribute("left") + "px";
                                txtT.Style["Position"] = "absolute";
                                txtT.Font.Name = xe.GetAttribute("font-family");
                                txtT.Font.Size = new System.Web.UI.WebControls.FontUnit((xe.GetAttribute("font-size") + "px"));
                                txtT.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                                string strWidth = xe.GetAttribute("width");
                                if (!LayUtil.IsNumeric(strWidth))
                                {
                                    strWidth = LayUtil.TextDefWidth;
                                }
                                txtT.Width = new System.Web.UI.WebControls.Unit((strWidth + "px"));
                                // A numeric height switches the box to multi-line and treats the
                                // value as rows of 16 px: height 3 becomes 48px.
                                string strHeight = xe.GetAttribute("height");
                                if (LayUtil.IsNumeric(strHeight))
                                {
                                    txtT.TextMode = TextBoxMode.MultiLine;
                                    txtT.Height = new System.Web.UI.WebControls.Unit(((int.Parse(strHeight)) * 16).ToString() + "px");
                                }
                                // Numeric decimal data is shown with two decimals: "12.5" becomes
                                // "12.50" and "7" becomes "7.00".
                                if (strType == "Decimal" && LayUtil.IsNumeric(strData)){
                                    strData = String.Format("{0:F2}", decimal.Parse(strData));
                                }
                                txtT.Text = strData;
                                ctrl.Controls.Add(txtT);

                                if (xe.GetAttribute("tabindex") == "1")
                                {
                                    txtT.Focus();
                                }
                            }
                        }
                    }
                }
                else if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5).ToLower() == "image")
                {
                    // The image source is the element's inner text; width and height are applied
                    // only when numeric, otherwise the browser's own size is used.
                    HtmlImage imgT = new HtmlImage();
                    imgT.Src = xe.InnerText;
                    imgT.Border = 0;
                    imgT.Style["Cursor"] = "auto !important";
                    imgT.Style["Top"] = xe.GetAttribute("top") + "px";
                    imgT.Style["Left"] = xe.GetAttribute("left") + "px";
                    imgT.Style["Position"] = "absolute";
                    if (LayUtil.IsNumeric(xe.GetAttribute("width")))
                    {
                        imgT.Width = int.Parse(xe.GetAttribute("width"));
                    }
                    if (LayUtil.IsNumeric(xe.GetAttribute("height")))
                    {
                        imgT.Height = int.Parse(xe.GetAttribute("height"));
                    }
                    ctrl.Controls.Add(imgT);

                    if (xe.GetAttribute("tabindex") == "1")
                    {
                        imgT.Focus();
                    }
                }
                else if (xe.Name.Length >= 5 && xe.Name.Substring(0, 5).ToLower() == "sys_b")
                {
                    // Names starting with "sys_b" are buttons; a hide attribute of "true"
                    // suppresses the button entirely.
                    if (LayUtil.GetAttribute(xe, "hide") != "true"){
                    String strFormPK = "";
                    String strBrand = "";
                    // Form and brand come from ViewState, which SaveQueryStr filled before
                    // LoadCtrl ran, and are passed on to the registration page.
                    if (ViewState["form"] != null)
                    {
                        strFormPK = ViewState["form"].ToString();
                    }
                    if (ViewState["brand"] != null)
                    {
                        strBrand = ViewState["brand"].ToString();
                    }


                        // Only the exact names sys_button1 and sys_button2 become image buttons
                        // with click handlers; any other sys_b name becomes the self-registration
                        // link.
                        if (xe.Name == "sys_button1")
                        {
                            System.Web.UI.WebControls.ImageButton imgBT = new System.Web.UI.WebControls.ImageButton();
                            imgBT.ImageUrl = xe.GetAttribute("image");
                            // The handler is attached again on each request, since the button is
                            // rebuilt on every load; without that the postback click would not be
                            // routed to sys_button1_Click.
                            imgBT.Click += new ImageClickEventHandler(sys_button1_Click);
                            imgBT.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                            imgBT.AlternateText = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                            imgBT.Style["cursor"] = "hand";
                            imgBT.Style["Top"] = xe.GetAttribute("top") + "px";
                            imgBT.Style["Left"] = xe.GetAttribute("left") + "px";
                            imgBT.Style["Position"] = "absolute";
                            ctrl.Controls.Add(imgBT);

                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                imgBT.Focus();
                            }
                        }
                        else if (xe.Name == "sys_button2")
                        {
                            System.Web.UI.WebControls.ImageButton imgBT = new System.Web.UI.WebControls.ImageButton();
                            imgBT.ImageUrl = xe.GetAttribute("image");
                            // Wired to sys_button2_Click, which unlike sys_button1 also forwards
                            // form and brand and sets cookies.
                            imgBT.Click += new ImageClickEventHandler(sys_button2_Click);
                            imgBT.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                            imgBT.AlternateText = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                            imgBT.Style["cursor"] = "hand";
                            imgBT.Style["Top"] = xe.GetAttribute("top") + "px";
                            imgBT.Style["Left"] = xe.GetAttribute("left") + "px";
                            imgBT.Style["Position"] = "absolute";
                            ctrl.Controls.Add(imgBT);

                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                imgBT.Focus();
                            }
                        }
                        else
                        {
                            // The registration link appears only when LicenseDA.AddNewEUser
                            // returns true and the application setting for self-registration is
                            // exactly "true".
                            if (LicenseDA.AddNewEUser(Application) && Application["appallowenduserselfreg"] != null && Application["appallowenduserselfreg"].ToString() == "true")
                            {
                                HyperLink lnkAdd = new HyperLink();
                                // Form and brand are appended as they stand, so a missing value
                                // produces an empty parameter such as "form=&brand=".
                                lnkAdd.NavigateUrl = "EUserInfo.aspx?form=" + strFormPK + "&brand=" + strBrand;
                                lnkAdd.ImageUrl = xe.GetAttribute("image");
                                lnkAdd.ToolTip = LayUtil.RplTm(Application, xe.GetAttribute("imagealt"));
                                lnkAdd.ID = "hl" + xe.Name;
                                lnkAdd.Style["Top"] = xe.GetAttribute("top") + "px";
                                lnkAdd.Style["Left"] = xe.GetAttribute("left") + "px";
                                lnkAdd.Style["Position"] = "absolute";
                                ctrl.Controls.Add(lnkAdd);

                                if (xe.GetAttribute("tabindex") == "1")
                                {
                                    lnkAdd.Focus();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Any other element falls through here; only names starting with "sys_" create
                    // a control, and all others are ignored.
                    String strUserPrompt = "";
                    String strUserPwd = "";
                    if (ViewState["userprompt"] != null)
                    {
                        strUserPrompt = ViewState["userprompt"].ToString();
                    }
                    if (ViewState["pwdprompt"] != null)
                    {
                        strUserPwd = ViewState["pwdprompt"].ToString();
                    }

                    // For sys_ elements the inner text, not the element name, decides whether the
                    // box is the password field, the username field or a generic field.
                    if (xe.Name.Length >= 4 && xe.Name.Substring(0, 4).ToLower() == "sys_")
                    {
                        // The password box gets the pwdprompt query value that SaveQueryStr stored
                        // in ViewState as its initial text.
                        if (xe.InnerText == "sys_userpwd")
                        {
                            TextBox txtT = new TextBox();
                            txtT.TextMode = TextBoxMode.Password;
                            txtT.ID = "text" + xe.Name;
                            // The generated ID is kept in ViewState so the click handlers can find
                            // this box with FindControl on the postback.
                            ViewState["sys_userpwd"] = txtT.ID;
                            if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                            {
                                txtT.TabIndex = short.Parse(xe.GetAttribute("tabindex"));
                            }
                            txtT.Style["Top"] = xe.GetAttribute("top") + "px";
                            txtT.Style["Left"] = xe.GetAttribute("left") + "px";
                            txtT.Style["Position"] = "absolute";
                            txtT.Font.Name = xe.GetAttribute("font-family");
                            txtT.Font.Size = new System.Web.UI.WebControls.FontUnit((xe.GetAttribute("font-size") + "px"));
                            txtT.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                            string strWidth = xe.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                            {
                                strWidth = LayUtil.TextDefWidth;
                            }
                            txtT.Width = new System.Web.UI.WebControls.Unit((strWidth + "px"));
                            string strHeight = xe.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHeight))
                            {
                                // Unlike the other text boxes, a numeric height keeps password
                                // mode; only the height becomes rows times 16 px.
                                txtT.TextMode = TextBoxMode.Password;
                                txtT.Height = new System.Web.UI.WebControls.Unit(((int.Parse(strHeight)) * 16).ToString() + "px");
                            }
                            txtT.Text = strUserPwd;
                            ctrl.Controls.Add(txtT);

                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                txtT.Focus();
                            }
                        }
                        else if (xe.InnerText == "sys_username")
                        {
                            TextBox txtT = new TextBox();
                            txtT.ID = "text" + xe.Name;
                            // Recorded in ViewState just like the password box ID; without it the
                            // handlers would read an empty username.
                            ViewState["sys_username"] = txtT.ID;
                            if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                            {
                                txtT.TabIndex = short.Parse(xe.GetAttribute("tabindex"));
                            }
                            txtT.Style["Top"] = xe.GetAttribute("top") + "px";
                            txtT.Style["Left"] = xe.GetAttribute("left") + "px";
                            txtT.Style["Position"] = "absolute";
                            txtT.Font.Name = xe.GetAttribute("font-family");
                            txtT.Font.Size = new System.Web.UI.WebControls.FontUnit((xe.GetAttribute("font-size") + "px"));
                            txtT.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                            string strWidth = xe.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                            {
                                strWidth = LayUtil.TextDefWidth;
                            }
                            txtT.Width = new System.Web.UI.WebControls.Unit((strWidth + "px"));
                            string strHeight = xe.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHeight))
                            {
                                txtT.TextMode = TextBoxMode.MultiLine;
                                txtT.Height = new System.Web.UI.WebControls.Unit(((int.Parse(strHeight)) * 16).ToString() + "px");
                            }
                            txtT.Text = strUserPrompt;
                            ctrl.Controls.Add(txtT);

                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                txtT.Focus();
                            }
                        }
                        else
                        {
                            // Other sys_ fields are plain text boxes prefilled from the
                            // application's appenduserdefaultlogin setting when that setting
                            // exists.
                            TextBox txtT = new TextBox();
                            txtT.ID = "text" + xe.Name;
                            if (LayUtil.IsNumeric(xe.GetAttribute("tabindex")))
                            {
                                txtT.TabIndex = short.Parse(xe.GetAttribute("tabindex"));
                            }
                            txtT.Style["Top"] = xe.GetAttribute("top") + "px";
                            txtT.Style["Left"] = xe.GetAttribute("left") + "px";
                            txtT.Style["Position"] = "absolute";
                            txtT.Font.Name = xe.GetAttribute("font-family");
                            txtT.Font.Size = new System.Web.UI.WebControls.FontUnit((xe.GetAttribute("font-size") + "px"));
                            txtT.ForeColor = LayUtil.GetColorFrmStr(xe.GetAttribute("color"));
                            string strWidth = xe.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                            {
                                strWidth = LayUtil.TextDefWidth;
                            }
                            txtT.Width = new System.Web.UI.WebControls.Unit((strWidth + "px"));
                            string strHeight = xe.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHeight))
                            {
                                txtT.TextMode = TextBoxMode.MultiLine;
                                txtT.Height = new System.Web.UI.WebControls.Unit(((int.Parse(strHeight)) * 16).ToString() + "px");
                            }
                            if (Application["appenduserdefaultlogin"] != null)
                            {
                                txtT.Text = Application["appenduserdefaultlogin"].ToString();
                            }
                            ctrl.Controls.Add(txtT);

                            if (xe.GetAttribute("tabindex") == "1")
                            {
                                txtT.Focus();
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // The disabled notice gets a fixed ID and the application's font settings, and no
            // other controls are added.
            Label lblT = new Label();
            lblT.Text = "Login is currently disabled";
            lblT.ID = "lbDisable";
            LayUtil.SetFont(lblT, Application);
            ctrl.Controls.Add(lblT);
        }

        // The style block is written in every case, so with no dropdowns StyleArea holds an empty
        // style element.
        strCss.AppendLine("</style>");
        StyleArea.InnerHtml = strCss.ToString();
    }

    /// <summary>
    /// Login path that keeps the typed name in Session and clears ChangeList. It depends on
    /// LoadCtrl having already rebuilt the controls during Page_Load of the same postback.
    /// </summary>
    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
        String strUserNameCtrlID = "";
        // A missing ViewState entry leaves an empty ID; then FindControl finds nothing and the
        // value falls back to an empty string.
        if (ViewState["sys_username"] != null)
        {
            strUserNameCtrlID = ViewState["sys_username"].ToString();
        }
        String strUserPwdCtrlID = "";
        if (ViewState["sys_userpwd"] != null)
        {
            strUserPwdCtrlID = ViewState["sys_userpwd"].ToString();
        }

        TextBox txtUserT = (TextBox)phCtrls.FindControl(strUserNameCtrlID);
        TextBox txtPwdT = (TextBox)phCtrls.FindControl(strUserPwdCtrlID);

        String strUser = "";
        if (txtUserT != null)
        {
            strUser = txtUserT.Text;
        }
        String strPwd = "";
        if (txtPwdT != null)
        {
            strPwd = txtPwdT.Text;
        }

        // Directory authentication applies only when the mode setting is "ldap"; any other value
        // uses the stored password check below.
        String strLoginAuthentication = SysDA.GetSettingValue("apploginauthentication", Application);
        String strDefDomain = SysDA.GetSettingValue("apploginauthenticationdefdomain", Application);

        // The name "admin" in any letter case always skips the directory path and is checked
        // against the stored password.
        if (strLoginAuthentication == "ldap" && strUser.ToLower() != "admin")
        {
            // "CORP\jdoe" splits into domain CORP and user jdoe; a name without a backslash keeps
            // the configured default domain; "a\b\c" has three parts and is rejected.
            String[] strSplit = strUser.Split('\\');
            if (strSplit.Length != 1)
            {
                if (strSplit.Length == 2)
                {
                    strDefDomain = strSplit[0];
                    strUser = strSplit[1];
                }
                else
                {
                    ShowMsg("Login name is not in correct format.");
                    return;
                }
            }
            // The server path is checked here so a missing setting is reported before any account
            // lookup.
            String strSvrPath = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);
            if (strSvrPath == "")
            {
                ShowMsg("Authentication Server is not specified. Please check with System Administrator.");
                return;
            }
        }

        // The lookup uses the name with any domain part stripped; a null result, no table or no
        // row is all reported as an invalid username or password.
        DataSet dsT = UserDA.GetEUserInfo(strUser);
        if (dsT != null && dsT.Tables.Count > 0 && dsT.Tables[0].Rows.Count > 0)
        {
            // A disabled account is refused before any password is checked, whichever
            // authentication mode is set.
            if (dsT.Tables[0].Rows[0]["sys_disabled"].ToString() == "1")
            {
                ShowMsg("Your account has been disabled.");
                return;
            }
            // The directory server checks the password against the domain taken from the name or
            // the default domain.
            if (strLoginAuthentication == "ldap" && strUser.ToLower() != "admin")
            {
                String strSvrPath = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);
                LdapAuthentication adAuth = new LdapAuthentication(strSvrPath);
                if (!adAuth.IsAuthenticated(strDefDomain, strUser, strPwd))
                {
                    ShowMsg("Your username / password was not valid.");
                    return;
                }
            }
            else if ((dsT.Tables[0].Rows[0]["sys_euserpwd"].ToString() != "") || (strPwd != ""))
            {
                // The stored-password check is skipped only when both the stored and the typed
                // password are empty, so such an account logs in with an empty password.
                if (!UserDA.ChkEUserPass(strUser, strPwd))
                {
                    ShowMsg("Your username / password was not valid.");
                    return;
                }
            }

            // Session gets the name as typed, minus any domain part.
            Session["User"] = strUser;
            Session["Role"] = "enduser";
            Session["ChangeList"] = null;

            // The form parameter is sent empty here, so form and brand from the query string are
            // not passed on.
            Response.Redirect("LoginEUserTrans.aspx?form=");
        }
        else
        {
            ShowMsg("Your username / password was not valid.");
        }
    }
    /// <summary>
    /// Same checks as sys_button1_Click, plus a required domain in directory mode; on success it
    /// takes the stored user name, sets role and auto cookies and forwards form and brand.
    /// </summary>
    protected void sys_button2_Click(object sender, ImageClickEventArgs e)
    {
        String strUserNameCtrlID = "";
        if (ViewState["sys_username"] != null)
        {
            strUserNameCtrlID = ViewState["sys_username"].ToString();
        }
        String strUserPwdCtrlID = "";
        if (ViewState["sys_userpwd"] != null)
        {
            strUserPwdCtrlID = ViewState["sys_userpwd"].ToString();
        }

        TextBox txtUserT = (TextBox)phCtrls.FindControl(strUserNameCtrlID);
        TextBox txtPwdT = (TextBox)phCtrls.FindControl(strUserPwdCtrlID);

        String strUser = "";
        if (txtUserT != null)
        {
            strUser = txtUserT.Text;
        }
        String strPwd = "";
        if (txtPwdT != null)
        {
            strPwd = txtPwdT.Text;
        }

        String strLoginAuthentication = SysDA.GetSettingValue("apploginauthentication", Application);
        String strDefDomain = SysDA.GetSettingValue("apploginauthenticationdefdomain", Application);

        if (strLoginAuthentication == "ldap" && strUser.ToLower() != "admin")
        {
            String[] strSplit = strUser.Split('\\');
            if (strSplit.Length != 1)
            {
                if (strSplit.Length == 2)
                {
                    strDefDomain = strSplit[0];
                    strUser = strSplit[1];
                }
                else
                {
                    ShowMsg("Login name is not in correct format.");
                    return;
                }
            }
            // In directory mode a domain is required: with no default domain configured the user
            // must type "Domain\Username".
            if (strDefDomain == "")
            {
                ShowMsg("Please specify domain name in format of Domain\\Username.");
                return;
            }
            String strSvrPath = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);
            if (strSvrPath == "")
            {
                ShowMsg("Authentication Server is not specified. Please check with System Administrator.");
                return;
            }
        }

        DataSet dsT = UserDA.GetEUserInfo(strUser);
        if (dsT != null && dsT.Tables.Count > 0 && dsT.Tables[0].Rows.Count > 0)
        {
            if (dsT.Tables[0].Rows[0]["sys_disabled"].ToString() == "1")
            {
                // Only the disabled-account message differs from sys_button1_Click.
                ShowMsg("Your login has been disabled. Please contact a ServiceDesk Administrator.");
                return;
            }

            if (strLoginAuthentication == "ldap" && strUser.ToLower() != "admin")
            {
                String strSvrPath = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);
                LdapAuthentication adAuth = new LdapAuthentication(strSvrPath);
                if (!adAuth.IsAuthenticated(strDefDomain, strUser, strPwd))
                {
                    ShowMsg("Your username / password was not valid.");
                    return;
                }
            }
            else if ((dsT.Tables[0].Rows[0]["sys_euserpwd"].ToString() != "") || (strPwd != ""))
            {
                if (!UserDA.ChkEUserPass(strUser, strPwd))
                {
                    ShowMsg("Your username / password was not valid.");
                    return;
                }
            }

            // Session gets the name from the sys_eusername column rather than the typed text, so
            // the stored spelling is used.
            Session["User"] = dsT.Tables[0].Rows[0]["sys_eusername"].ToString();
            Session["Role"] = "enduser";

            String strFormPK = "";
            String strBrand = "";
            if (ViewState["form"] != null)
            {
                strFormPK = ViewState["form"].ToString();
            }
            if (ViewState["brand"] != null)
            {
                strBrand = ViewState["brand"].ToString();
            }

            // Both cookies expire one year from the server's local time and are added before the
            // redirect so they go out with the redirect response.
            DateTime exptime = DateTime.Now.AddYears(1);
            HttpCookie r = new HttpCookie("role", "euser");
            r.Expires = exptime;
            Response.Cookies.Add(r);

            HttpCookie a = new HttpCookie("auto", "normal");
            a.Expires = exptime;
            Response.Cookies.Add(a);

            // Form and brand from the original query string travel on to the next page;
            // Response.Redirect ends processing of this request.
            Response.Redirect("LoginEUserTrans.aspx?form=" + strFormPK + "&brand=" + strBrand);
        }
        else
        {
            ShowMsg("Your username / password was not valid.");
        }
    }

    /// <summary>
    /// Reports a problem by putting the text in lbMsg and showing the dialog, which Page_Load hid
    /// on the first load; the dialog is centered and does not follow scrolling.
    /// </summary>
    private void ShowMsg(String strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
}
