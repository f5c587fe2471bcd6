/*
 * Builds a banner page from an XML layout stored per brand, placing one absolutely positioned
 * control for each child element of the layout's root. Page_Init first copies the query string
 * into ViewState on the first request, then MyInit looks up the brand and loads the layout into
 * xmlForm. For a user in session, MyInit next has LoadWhiteBoard compose the scrolling whiteboard
 * text and the refresh interval, and LoadCtrl builds the controls. Page_Load then reads the
 * page-wide colours, background and ticker settings from the root's attributes, on the first
 * request only. RefreshPage runs on every request and adds a refresh meta tag built from
 * strAutoRefresh.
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
using System.Text;
using System.Web.Mail;
using System.Data.OleDb;

public partial class Banner : System.Web.UI.Page
{
    /// <summary>
    /// Background image: the root's "backimg" attribute, else the application value "appbackimg",
    /// else empty; set only on the first request.
    /// </summary>
    public string strBackImg = "";
    public string strBackColor = "";
    public string strNewPK = "";   
    public string UserUrl = "";
    /// <summary>
    /// Whiteboard text built by LoadWhiteBoard, with items joined by eight dots; it stays empty
    /// when no user is in session.
    /// </summary>
    public string strWB = "";
    /// <summary>
    /// Refresh interval for the meta tag, taken from application state for end users and from the
    /// user's row for staff; RefreshPage turns "0" into a very long delay.
    /// </summary>
    public string strAutoRefresh = "";
    /// <summary>
    /// Cleared by LoadWhiteBoard when both role and user are in session; it is not set to anything
    /// else here.
    /// </summary>
    public string strVersion = "";       //RSS    
    /// <summary>
    /// Ticker margin, delay and step keep these defaults unless the matching root attribute passes
    /// LayUtil.IsNumeric.
    /// </summary>
    public string strWBLeftMargin = "0"; //RSS
    public string strWBScrollDelay = "100"; //RSS
    public string strWBScrollStep = "2"; //RSS
    /// <summary>
    /// Both colours stay white unless the root gives a non-empty titlecolor or tickercolor, which
    /// are used as written.
    /// </summary>
    public string strTitleColor = "#FFFFFF"; //RSS
    public string strTickerColor = "#FFFFFF";    //RSS
    /// <summary>
    /// Rebuilt by MyInit on every request; Page_Load and LoadCtrl read its DocumentElement, so the
    /// loaded XML must have a root element.
    /// </summary>
    public XmlDocument xmlForm;
    public Hashtable htCols;
    public Hashtable htColSize;        

    /// <summary>
    /// Runs before Page_Load. The query string is copied into ViewState only on the first request,
    /// and MyInit reads ViewState["brand"] (or, on a postback, the query string). Controls
    /// built here are recreated on each postback, before view state is applied.
    /// </summary>
    private void Page_Init()
    {     
        if (!IsPostBack)
            SaveQueryStr();
            
        MyInit();
    }
      
    protected void Page_Load(object sender, EventArgs e)
    {        
        // Page-level settings are applied only on the first request.
        if (!IsPostBack) {

            // The layout's own value wins over the application-wide one: with backimg empty and
            // appbackimg "bg.gif", strBackImg becomes "bg.gif".
            if (xmlForm.DocumentElement.GetAttribute("backimg").Length > 0)
                strBackImg = xmlForm.DocumentElement.GetAttribute("backimg");
            else if (Application["appbackimg"] != null && Application["appbackimg"].ToString().Length > 0)
                strBackImg = Application["appbackimg"].ToString();

            if (xmlForm.DocumentElement.GetAttribute("pagecolor").Length > 0)
                strBackColor = xmlForm.DocumentElement.GetAttribute("pagecolor");
            else if (Application["appbackcolor"] != null && Application["appbackcolor"].ToString().Length > 0)
                strBackColor = Application["appbackcolor"].ToString();

            if (xmlForm.DocumentElement.GetAttribute("titlecolor").Length > 0) //RSS
                strTitleColor = xmlForm.DocumentElement.GetAttribute("titlecolor");            
            if (xmlForm.DocumentElement.GetAttribute("tickercolor").Length > 0) //RSS
                strTickerColor = xmlForm.DocumentElement.GetAttribute("tickercolor");                     
            // A numeric margin also widens the lbWBLeft label, for example "15" gives a width of
            // 15px.
            if (LayUtil.IsNumeric(xmlForm.DocumentElement.GetAttribute("wbleftmargin"))) { //RSS
                strWBLeftMargin = xmlForm.DocumentElement.GetAttribute("wbleftmargin");
                lbWBLeft.Width = new Unit(strWBLeftMargin + "px");
            }                        
            if (LayUtil.IsNumeric(xmlForm.DocumentElement.GetAttribute("wbscrolldelay"))) //RSS
                strWBScrollDelay = xmlForm.DocumentElement.GetAttribute("wbscrolldelay");             
            if (LayUtil.IsNumeric(xmlForm.DocumentElement.GetAttribute("wbscrollstep"))) //RSS
                strWBScrollStep = xmlForm.DocumentElement.GetAttribute("wbscrollstep");

            // The message dialog starts hidden; ShowMsg is what makes it visible.
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }
        
        // Runs on postbacks too, so the refresh meta tag is added every time the page is
        // processed.
        RefreshPage();
    }

    //Save Query String
    private void SaveQueryStr()
    {
        // "form" and "brand" are later used by LoadCtrl to build the self-registration link, and
        // "pwdprompt" fills the password box.
        ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        ViewState["brand"] = LayUtil.GetQueryString(Request, "brand");
        ViewState["login"] = LayUtil.GetQueryString(Request, "login");
        ViewState["pwdprompt"] = LayUtil.GetQueryString(Request, "pwdprompt");
    }
    
    //Init
    private void MyInit()
    {
        // ViewState["brand"] is set in SaveQueryStr on the first request. On a postback view state
        // is not yet restored here, so the query string is read directly.
        string strBrand = ViewState["brand"] != null ? ViewState["brand"].ToString() : Convert.ToString(LayUtil.GetQueryString(Request, "brand"));
        // With a brand that has rows, the brand-specific banner layout is loaded; otherwise the
        // default "banner" layout comes from the database.
        DataSet dsbrand = BrandDA.GetBrandInfo(strBrand);
        if (dsbrand == null && dsbrand.Tables.Count <= 0)
        {
            // Ends the response so that nothing else on the page runs.
            Response.End();
            return;
        }                        
        
        //FormDesigner, 1080112
        string strFormXML = "";
        if (dsbrand.Tables.Count > 0 && dsbrand.Tables[0].Rows.Count > 0)            
            strFormXML = FormDesignerBR.LoadBannerFormXML("banner", strBrand);            
        else
            strFormXML = FormDesignerDA.LoadFormXMLFromDB("banner");

        //Create xmlForm
        xmlForm = new XmlDocument();
        // An empty string leaves xmlForm with no root element.
        if (strFormXML != "")
            xmlForm.LoadXml(strFormXML);
            
        // The whiteboard is built only when a user is in session, so anonymous requests keep strWB
        // and strAutoRefresh empty.
        if (Session["User"] != null)
            LoadWhiteBoard();
            
        LoadCtrl();        
        LayUtil.SetFont(dialogMsg, Application);
    }

    //CTI
    private void LoadWhiteBoard()
    {
        // ds stays null for any role other than the three handled below, and then only the notices
        // further down can fill the text.
        DataSet ds = null;
        if (Session["Role"] != null && Session["User"] != null)
        {
            if (Session["Role"].ToString() == "enduser")
            {
                ds = BrandDA.GetEUserSiteWB(Session["User"].ToString());
                // End users see their site's whiteboards, and their refresh interval comes from
                // the application setting.
                strAutoRefresh = Application["appenduserautorefresh"].ToString();
            }
            else if (Session["Role"].ToString() == "administrator" || Session["Role"].ToString() == "standard")
            {
                // Defaults to "0" (all whiteboards) when the user row is missing; the row also
                // supplies the refresh interval.
                string strWBAccessSite = "0";
                DataSet dsuser = UserDA.GetUserInfo(Session["User"].ToString());
                if (dsuser != null && dsuser.Tables.Count > 0 && dsuser.Tables[0].Rows.Count > 0)
                {
                    strWBAccessSite = dsuser.Tables[0].Rows[0]["sys_whiteboardaccesssite"].ToString();
                    strAutoRefresh = dsuser.Tables[0].Rows[0]["sys_autorefresh"].ToString();
                }

                // Scope codes: 1 gives the user's sites, 2 the user's groups, 3 both, and any
                // other value gives all available whiteboards.
                if (strWBAccessSite == "1") //Selected Site
                    ds = BrandDA.GetUserSiteWB(Session["User"].ToString());
                else if (strWBAccessSite == "2") //Selected Group
                    ds = BrandDA.GetUserGroupWB(Session["User"].ToString());
                else if (strWBAccessSite == "3") //Selected Site & Group
                    ds = BrandDA.GetUserSiteGroupWB(Session["User"].ToString());
                else //Default = 0, All White Board
                    ds = BrandDA.GetAllAvailWB();
            }

            strVersion = "";
        }
            
        StringBuilder sb = new StringBuilder();
        // Only the first table is read, and each row adds its sys_whiteboardsubject.
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The separator goes between items, never before the first: subjects "A" and "B"
                // give "A........B".
                if (sb.Length > 0)
                    sb.Append("........");

                sb.Append(dr["sys_whiteboardsubject"].ToString());


            }
        }
        
        //Add 7-6-09, Activation Key
        if (Application["KeyValid"].ToString() != "true" && Session["Role"] != null && Session["Role"].ToString() != "enduser")
        {
            if (sb.Length > 0)
                sb.Append("........");

            // Chooses plural or singular wording: TrialLeft "5" gives "5 days", while "1", a
            // missing value or anything at most 1 gives "day"; a null TrialLeft skips int.Parse
            // because of the && short-circuit.
            if (Application["TrialLeft"] != null && int.Parse(Application["TrialLeft"].ToString()) > 1)
                sb.Append("This copy of Renralio ServiceDesk has not been activated. Only " + 
                    Application["TrialLeft"] + " days are left for trial. ");
            else
                sb.Append("This copy of Renralio ServiceDesk has not been activated. Only " + 
                    Application["TrialLeft"] + " day is left for trial. ");

            sb.Append("If you have purchased Renralio ServiceDesk, please go to Adminstration/System Settings/License Information ");
	        sb.Append("to enter your activation key."); 
        } //End Add 7-6-09, Activation Key
  
        // End users get a reminder only when appendusersurveysinwhiteboard is "true", and only if
        // they have incomplete surveys.
        if (Session["Role"] != null && Session["Role"].ToString() == "enduser" && Application["appendusersurveysinwhiteboard"].ToString() == "true")
        {
	        DataSet dssurvey = RequestDA.GetEUserSurvey(Session["User"].ToString());
	        if (dssurvey != null && dssurvey.Tables.Count > 0 && dssurvey.Tables[0].Rows.Count > 0)
	        {
                if (sb.Length > 0)
                    sb.Append("........");
                    
                // Counts rows in the first table: 3 rows with appsurveyterm "survey" give "You
                // have 3 incomplete surveys to complete.........".
                sb.Append("You have " + dssurvey.Tables[0].Rows.Count + " incomplete " + Application["appsurveyterm"] + "s to complete.........");
                        
	        }
        }
        strWB = sb.ToString();
    }

    //Load Ctrl
    private void LoadCtrl()
    {
        // Every generated control is added to the phCtrls placeholder.
        Control ctrlF = phCtrls;
        // Collects the font CSS for dropdowns; it is closed and written into StyleArea after the
        // loop.
        StringBuilder sbcss = new StringBuilder("<style type=\"text/css\">");
        
        // Each child is cast to XmlElement, so the root must contain only elements; a comment or
        // text node would fail the cast.
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // strdefval is never reassigned in this method, so every branch that uses it gets an
            // empty string.
            string strdefval = "";
                                    
            //Label
            if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lb = new Label();                
                lb.Text = LayUtil.RplTm(Application, node.InnerText);
                // Control IDs are a prefix plus the element name, so element names must be unique
                // in the layout for the IDs to be unique.
                lb.ID = "lb" + node.Name;
                // Positions are the raw top and left attributes with "px" appended, for example
                // top "40" gives "40px".
                lb.Style["Top"] = node.GetAttribute("top") + "px";
                lb.Style["Left"] = node.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = node.GetAttribute("font-family");
                lb.Font.Size = new System.Web.UI.WebControls.FontUnit(node.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                if (node.GetAttribute("font-bold") == "true")
                    lb.Font.Bold = true;
                ctrlF.Controls.Add(lb);
                // Focus goes to any element whose tabindex is exactly "1".
                if (node.GetAttribute("tabindex") == "1") lb.Focus();
            }
            //ReadOnly Field
            else if (node.Name.Length >= 13 && node.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                Label lb = new Label();                
                lb.Text = LayUtil.RplTm(Application, strdefval);
                lb.ID = "lb" + node.Name;
                lb.Style["Top"] = node.GetAttribute("top") + "px";
                lb.Style["Left"] = node.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = node.GetAttribute("font-family");
                lb.Font.Size = new System.Web.UI.WebControls.FontUnit(node.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                ctrlF.Controls.Add(lb);
                if (node.GetAttribute("tabindex") == "1") lb.Focus();
            }
            //Hyperlink
            else if (node.Name.Length >= 9 && node.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink hl = new HyperLink();
                hl.Target = node.GetAttribute("target");
                hl.NavigateUrl = node.GetAttribute("url");
                
                // A non-empty image attribute makes an image link with imagealt as its tooltip;
                // otherwise it is a text link styled by the font attributes.
                if (node.GetAttribute("image") != "")
                {
                    hl.ImageUrl = node.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, node.InnerText);
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new System.Web.UI.WebControls.FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                }
                
                hl.ID = "hl" + node.Name;
                hl.Style["Top"] = node.GetAttribute("top") + "px";
                hl.Style["Left"] = node.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";
                ctrlF.Controls.Add(hl);
                if (node.GetAttribute("tabindex") == "1") hl.Focus();
            }
            //Field
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field")
            {
                //Combo
                if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    dd.ID = "dd" + node.Name;
                    // The tab index is set only when the attribute is numeric.
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex"))) dd.TabIndex = short.Parse( node.GetAttribute("tabindex"));
                    
                    string strwidth = node.GetAttribute("width");
                    // A missing or non-numeric width falls back to LayUtil.DDDefWidth.
                    if (!LayUtil.IsNumeric(strwidth)) strwidth = LayUtil.DDDefWidth;                        
                    
                    dd.Width = new Unit(strwidth + "px");
                    
                    // The dropdown font is also sent as CSS from LayUtil.GetDropDownFontCss,
                    // gathered into sbcss.
                    sbcss.Append(LayUtil.GetDropDownFontCss( dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = node.GetAttribute("top") + "px";
                    dd.Style["Left"] = node.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    // The high z-index stacks the dropdown above absolutely positioned controls
                    // with lower values.
                    dd.Style["Z-Index"] = "20000";
                    dd.Font.Name = node.GetAttribute("font-family");
                    dd.Font.Size = new System.Web.UI.WebControls.FontUnit(node.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    
                    if (strdefval != "") dd.SelectedValue = strdefval;
                    ctrlF.Controls.Add(dd);
                    if (node.GetAttribute("tabindex") == "1") dd.Focus();
                }
                //Rad HTML Editor
                else if (node.GetAttribute("htmleditor") == "true")
                {
                    Telerik.Web.UI.RadEditor edt = LayUtil.CreateHTMLEditor(this.Page, node); 

                    edt.Content = strdefval;                        
                                            
                    HtmlGenericControl div = new HtmlGenericControl("div");
                    div.Style["Top"] = node.GetAttribute("top") + "px";
                    div.Style["Left"] = node.GetAttribute("left") + "px";
                    div.Style["Position"] = "absolute";
                    div.Controls.Add(edt);
                    ctrlF.Controls.Add(div);
                    if (node.GetAttribute("tabindex") == "1") edt.Focus();
                }
                //Text
                else
                {                
                    TextBox txt = new TextBox();
                    txt.ID = "text" + node.Name;
                    if (LayUtil.IsNumeric( node.GetAttribute("tabindex"))) txt.TabIndex = short.Parse( node.GetAttribute("tabindex"));
                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new System.Web.UI.WebControls.FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    
                    string strwidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strwidth))
                        strwidth = LayUtil.TextDefWidth;

                    txt.Width = new Unit(strwidth + "px");                    
                    string strheight = node.GetAttribute("height");    
                    // A numeric height switches to multi-line and counts rows at 16px each, for
                    // example "4" gives 64px.
                    if (LayUtil.IsNumeric(strheight))                    
                    {
                        txt.TextMode = TextBoxMode.MultiLine;                        
                        txt.Height = new Unit((( int.Parse( strheight))*16).ToString() + "px");
                    }

                    // A strdefval of "true" is not copied into the box.
                    if (strdefval != "true")
                        txt.Text = strdefval;
                                            
                    ctrlF.Controls.Add(txt);
                    if (node.GetAttribute("tabindex") == "1") txt.Focus();
                }
            }
            //Image
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "image")
            {
                HtmlImage img = new HtmlImage();
                // The image source is the element's inner text, and width and height are set only
                // when numeric.
                img.Src = node.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";        
                img.Style["Top"] = node.GetAttribute("top") + "px";
                img.Style["Left"] = node.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric( node.GetAttribute("width"))) img.Width = int.Parse( node.GetAttribute("width"));
                if (LayUtil.IsNumeric( node.GetAttribute("height"))) img.Height = int.Parse( node.GetAttribute("height"));
                ctrlF.Controls.Add(img);
                if (node.GetAttribute("tabindex") == "1") img.Focus();
            }

            //Buttons
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "sys_b")
            { 
                // A hide attribute of "true" suppresses the button entirely.
                if (LayUtil.GetAttribute(node, "hide") != "true")
                {
                    string strProc = "";
                    string strForm = ""; string strBrand = "";

                    if (ViewState["form"] != null)
                        strForm = ViewState["form"].ToString();
                    if (ViewState["brand"] != null)
                        strBrand = ViewState["brand"].ToString();

                    //Submit
                    if (node.Name == "sys_button1" || node.Name == "sys_button2")
	                {
		                ImageButton bt = new ImageButton();
                        bt.ImageUrl = node.GetAttribute("image");
                        bt.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                        bt.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                        bt.Style["cursor"] = "hand";
                        bt.Style["Top"] = node.GetAttribute("top") + "px";
                        bt.Style["Left"] = node.GetAttribute("left") + "px";
                        bt.Style["Position"] = "absolute";
		                ctrlF.Controls.Add(bt);
                        if (node.GetAttribute("tabindex") == "1") bt.Focus();
	                }
                    //Register
                    else if (Application["appallowenduserselfreg"] != null && Application["appallowenduserselfreg"].ToString() == "true")                    
	                {
		                HyperLink hl = new HyperLink();                        
                        // For example, form "f1" and brand "b2" give
                        // "EUserInfo.aspx?form=f1&brand=b2".
                        hl.NavigateUrl = "EUserInfo.aspx?form=" + strForm + "&brand=" + strBrand;
                        hl.ImageUrl = node.GetAttribute("image");
                        hl.ToolTip = LayUtil.RplTm( Application, node.GetAttribute("imagealt"));
                        hl.ID = "hl" + node.Name;
                        hl.Style["Top"] = node.GetAttribute("top") + "px";
                        hl.Style["Left"] = node.GetAttribute("left") + "px";
                        hl.Style["Position"] = "absolute";
                        ctrlF.Controls.Add(hl);
                        if (node.GetAttribute("tabindex") == "1") hl.Focus();
	                }
                }
            }

            else if (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_")
            {
                string strUserPrompt = "";
                string strPwdPrompt = "";

                // Prompts come from view state and are empty when absent.
                if (ViewState["userprompt"] != null)
                    strUserPrompt = ViewState["userprompt"].ToString();
                if (ViewState["pwdprompt"] != null)
                    strPwdPrompt = ViewState["pwdprompt"].ToString();

                //Password
                if (node.InnerText == "sys_userpwd")
                {
                    TextBox txt = new TextBox();
                    txt.TextMode = TextBoxMode.Password;
                    txt.ID = "text" + node.Name;
                    // The generated ID is kept in view state so the box can be found again by that
                    // ID.
                    ViewState["sys_userpwd"] = txt.ID; //search used

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex"))) txt.TabIndex = short.Parse( node.GetAttribute("tabindex"));
                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new System.Web.UI.WebControls.FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    string strwidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strwidth))
                        strwidth = LayUtil.TextDefWidth;

                    txt.Width = new Unit(strwidth + "px");                        

                    string strheight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strheight))
                    {
                        // A numeric height sets the box's height; it stays in Password mode.
                        txt.TextMode = TextBoxMode.Password;
                        txt.Height = new Unit(((int.Parse(strheight)) * 16).ToString() + "px");
                    }

                    // An ASP.NET TextBox in Password mode does not render its Text, so this prompt
                    // does not appear in the browser.
                    txt.Text = strPwdPrompt;
                    ctrlF.Controls.Add(txt);
                    if (node.GetAttribute("tabindex") == "1") txt.Focus();
                }
                //Username
                else if (node.InnerText == "sys_username")
                {
                    TextBox txt = new TextBox();
                    txt.ID = "text" + node.Name;
                    // The generated ID is kept in view state, as for the password box.
                    ViewState["sys_username"] = txt.ID;  //search used
                        
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex"))) txt.TabIndex = short.Parse( node.GetAttribute("tabindex"));
                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new System.Web.UI.WebControls.FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    string strwidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strwidth))
                        strwidth = LayUtil.TextDefWidth;

                    txt.Width = new Unit(strwidth + "px");                        

                    string strheight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strheight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(((int.Parse(strheight)) * 16).ToString() + "px");
                    }

                    // The username box is prefilled with the prompt from view state.
                    txt.Text = strUserPrompt;
                    ctrlF.Controls.Add(txt);
                    if (node.GetAttribute("tabindex") == "1") txt.Focus();
                }
                //Other normal HTML Tag
                else
                {
                    // Any other "sys_" element becomes a plain text box.
                    TextBox txt = new TextBox();
                    txt.ID = "text" + node.Name;
                                          
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex"))) txt.TabIndex = short.Parse( node.GetAttribute("tabindex"));
                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new System.Web.UI.WebControls.FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    string strwidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strwidth))
                        strwidth = LayUtil.TextDefWidth;

                    txt.Width = new Unit(strwidth + "px");                        

                    string strheight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strheight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(((int.Parse(strheight)) * 16).ToString() + "px");
                    }

                    // Prefilled with appenduserdefaultlogin whenever that application value
                    // exists.
                    if ( (Application["appenduserdefaultlogin"] != null))
                        txt.Text = Application["appenduserdefaultlogin"].ToString();

                    ctrlF.Controls.Add(txt);
                    if (node.GetAttribute("tabindex") == "1") txt.Focus();



                }
            }
        }
        
        //Add CSS
        sbcss.AppendLine("</style>");
        // With no dropdowns, StyleArea gets an empty style element.
        StyleArea.InnerHtml = sbcss.ToString();
    }
    
    /// <summary>
    /// Puts the message in lbMsg and shows the dialog centred, not following the page as it
    /// scrolls.
    /// </summary>
    private void ShowMsg(string strMsg)
    {        
        lbMsg.Text = strMsg;        
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;        
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    //xXx CReate the Refresh xXx
    public void RefreshPage()
    {
        // Page.Header must be non-null, which means the page needs a server-side head element.
        HtmlMeta meta = new HtmlMeta();       
        HtmlHead head = this.Page.Header;
        meta.HttpEquiv = "refresh";
        // Convert.ToInt32 throws unless a non-empty strAutoRefresh is an integer string; an empty
        // value skips the check.
        if (! string.IsNullOrEmpty(strAutoRefresh))
        {
            if (System.Convert.ToInt32(strAutoRefresh) == 0)//if value is 0, refresh after a very long delay
            {
                strAutoRefresh = "9999999999";
            }
        }

        // For example, "300" makes the browser reload after 300 seconds, "0" has become
        // "9999999999", and an empty value leaves the content empty.
        meta.Content = strAutoRefresh;
        head.Controls.Add(meta);
    }      
}
