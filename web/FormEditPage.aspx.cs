/*
 * Edits page-level settings stored as attributes on the root of a form's XML: page color, banner
 * ticker options or background image, and the inline-comments flag. Query-string parameters pick
 * which form is edited and are kept in hidden text boxes so they survive postbacks. The XML is
 * reloaded on every request before any handler runs. The save and delete buttons change that
 * in-memory document, write it back through the store routine matching the form kind, then
 * redirect to the designer page that opened this one.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;

public partial class Admin_FormEditPage : System.Web.UI.Page
{
    /// <summary>
    /// Form XML loaded by MyInit on every request. Both button handlers edit it and save it.
    /// </summary>
    public XmlDocument xmlForm = null;
    public DataSet ds = null;
    public Hashtable htROUser = null;

    #region Page event
    // Executes when the user loads the page.
    protected void Page_Load(object sender, EventArgs e)
    {
        // Admin-only page: the login check runs before anything reads the session or the request.
        LayUtil.CheckLoginAdmin(Session, Response);

        // Loads the XML on postbacks as well, because the click handlers need xmlForm and nothing
        // carries it between requests.
        MyInit();
        if (!IsPostBack)
        {
            //one time setup
            InitCtrl();
        }
    }
    #endregion Page events

    #region local function
    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());        
    }

    /// <summary>
    /// First-load setup. It copies the query string into hidden text boxes, fills the inputs from
    /// the XML attributes, shows only the controls that fit the form kind, and sets the back link.
    /// </summary>
    private void InitCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // Later requests read these text boxes instead of the query string, and SaveXML and
        // NavigateBack choose their targets from them.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");

        // The color is set as both background and text color, so the box shows as a swatch. It is
        // also given to the color picker.
        String color = LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor");
        textPageColor.Style.Add("background-color", color);
        textPageColor.Style.Add("color", color);
        textPageColor.Text = color;
        cpPage.SelectedColor = LayUtil.GetColorFrmStr(color);

        String backimg = LayUtil.GetAttribute(xmlForm.DocumentElement, "backimg");

        //banner ticker colors
        String titlecolor = LayUtil.GetAttribute(xmlForm.DocumentElement, "titlecolor");
        // Missing attributes get defaults. Only the ticker color and the two scroll values reach
        // the inputs, and only for banner forms.
        if (titlecolor == "") titlecolor = "#ffffff";

        String tickercolor = LayUtil.GetAttribute(xmlForm.DocumentElement, "tickercolor");
        if (tickercolor == "") tickercolor = "#ffffff";

        String wbleftmargin = LayUtil.GetAttribute(xmlForm.DocumentElement, "wbleftmargin");
        String wbscrolldelay = LayUtil.GetAttribute(xmlForm.DocumentElement, "wbscrolldelay");
        if (wbscrolldelay == "")
        {
            wbscrolldelay = "100";
        }
        String wbscrollstep = LayUtil.GetAttribute(xmlForm.DocumentElement, "wbscrollstep");
        if (wbscrollstep == "")
        {
            wbscrollstep = "2";
        }

        //for adm request
        String commentsinline = LayUtil.GetAttribute(xmlForm.DocumentElement, "commentsinline");
        // An absent commentsinline attribute is read as "false".
        if (commentsinline == "") commentsinline = "false";//for backward compatible


        //banner - set ticker
        lbColorTitle.Visible = false;
        // Every optional control is hidden first. The branches below then switch on only those the
        // current form kind uses.
        textTitleColor.Visible = false;
        cpTitle.Visible = false;

        lbColorTicker.Visible = false;
        textTickerColor.Visible = false;
        cpTicker.Visible = false;

        lbPBnd.Visible = false;
        textBkGnd.Visible = false;
        imgBkGnd.Visible = false;

        lbTab.Visible = false;
        chkTab.Visible = false;
        
        lbInLine.Visible = false;
        chkComm.Visible = false;

        // Banner forms ("banner", "adminbanner") show ticker color, margin and scroll settings.
        // Every other form shows the background-image field.
        if (textFormH.Text == "banner" || textFormH.Text == "adminbanner")
        {
            lbColorTitle.Visible = false;
            textTitleColor.Visible = false;
            cpTitle.Visible = false;

            lbColorTicker.Visible = true;
            textTickerColor.Visible = true;
            cpTicker.Visible = true;

            lbLeftMargin.Visible = true;
            tbLeftMargin.Visible = true;
            lbLeftMarginPx.Visible = true;
            lbScrollDelay.Visible = true;
            tbScrollDelay.Visible = true;
            lbScrollDelayMS.Visible = true;
            lbScrollStep.Visible = true;
            tbScrollStep.Visible = true;
            lbScrollStepPx.Visible = true;

            lbRefreshPrompt.Visible = true;

            textTickerColor.Style.Add("background-color", tickercolor);
            textTickerColor.Style.Add("color", tickercolor);
            textTickerColor.Text = tickercolor;
            cpTicker.SelectedColor = LayUtil.GetColorFrmStr(tickercolor);

            tbLeftMargin.Text = wbleftmargin;
            tbScrollDelay.Text = wbscrolldelay;
            tbScrollStep.Text = wbscrollstep;

        }
        else //set background image
        {
            lbPBnd.Visible = true;
            textBkGnd.Visible = true;
            imgBkGnd.Visible = true;
            textBkGnd.Text = backimg;
        }
        //adm. request
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest" 
            || textFormH.Text == "problem" || textFormH.Text == "change"
            || textFormH.Text == "solution" || textFormH.Text == "endusersolution")
        {
            // Inline comments can be set only on request, spawned-request, problem and change
            // forms. The end-user request and both solution forms are excluded even though they
            // pass the outer test.
            if (textFormH.Text != "enduserrequest" && textFormH.Text != "solution"
                && textFormH.Text != "endusersolution")
            {
                //not for end user
                lbInLine.Visible = true;
                chkComm.Visible = true;
                if (commentsinline == "true") chkComm.Checked = true;
                else chkComm.Checked = false;
            }
        }

        // Delete is offered only when an element name was passed in.
        imgDel.Visible = false;
        //navigate back url & del
        if (textRessetH.Text != "")
        {
            // Back link priority: result set, then quick info, then form, then search form.
            // NavigateBack checks these in a different order: form, search form, quick info,
            // result set.
            imgBack.PostBackUrl = "FormDesignerResultSet.aspx?resultset=" + textRessetH.Text;
        }
        else if (textQukInfoH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerQuk.aspx?quickinfo=" + textQukInfoH.Text;
        }
        else if (textFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text
                + "&reqclass=" + textReqClassH.Text
                + "&brand=" + textBrandH.Text;

        }
        else if (textSrchFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
        }

        if (textEleH.Text != "")
        {
            imgDel.Visible = true;
        }
        LayUtil.SetFont(form1, Application);
    }
    #endregion local function

    #region button event
    /// <summary>
    /// Writes the edited values onto the root element, using the same form-kind tests as InitCtrl,
    /// so a banner form never gets backimg and other forms never get ticker settings. On a failed
    /// save it shows an alert and stays on the page.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        LayUtil.SetAttribute(xmlForm.DocumentElement, "pagecolor", textPageColor.Text);
        if (textFormH.Text == "banner" || textFormH.Text == "adminbanner")
        {
            LayUtil.SetAttribute(xmlForm.DocumentElement, "tickercolor", textTickerColor.Text);
            LayUtil.SetAttribute(xmlForm.DocumentElement, "wbleftmargin", tbLeftMargin.Text);
            LayUtil.SetAttribute(xmlForm.DocumentElement, "wbscrolldelay", tbScrollDelay.Text);
            LayUtil.SetAttribute(xmlForm.DocumentElement, "wbscrollstep", tbScrollStep.Text);
        }
        else
        {
            LayUtil.SetAttribute(xmlForm.DocumentElement, "backimg", textBkGnd.Text);
        }
        //adm. request
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest"
            || textFormH.Text == "problem" || textFormH.Text == "change"
            || textFormH.Text == "solution" || textFormH.Text == "endusersolution")
        {
            if (textFormH.Text != "enduserrequest" && textFormH.Text != "solution"
                && textFormH.Text != "endusersolution")
            {
                //not for end user
                if (chkComm.Checked)
                {
                    LayUtil.SetAttribute(xmlForm.DocumentElement, "commentsinline", "true");
                }
                else LayUtil.SetAttribute(xmlForm.DocumentElement, "commentsinline", "false");
            }
        }

        //save to store
        if (!SaveXML())
        {
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }

        //navigate back
        NavigateBack();
    }

    /// <summary>
    /// Picks the store routine from whichever key was passed. A form name with a request class
    /// saves per class; otherwise a brand selects the banner save; otherwise the plain form save is
    /// used. Quick info, result set (saved per user) and search form come next. With no key at all
    /// it reports success without storing anything.
    /// </summary>
    public bool SaveXML()
    {
        //form type used for page setup,
        if (textFormH.Text != "")
        {
            if (textReqClassH.Text == "")
            {
                if (textBrandH.Text == "")
                {
                    return FormDesignerBR.SaveFormXML(textFormH.Text, xmlForm.InnerXml);
                }
                else
                {
                    return FormDesignerBR.SaveBannerFormXML(textFormH.Text, textBrandH.Text, xmlForm.InnerXml);
                }
            }
            else
            {
                return FormDesignerBR.SaveClassFormXML(textFormH.Text, textReqClassH.Text, xmlForm.InnerXml);
            }
        }
        else if (textQukInfoH.Text != "")
        {
            return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml);
        }
        else if (textRessetH.Text != "")
        {
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }
        else if (textSrchFormH.Text != "")
        {
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        else return true;
    }

    /// <summary>
    /// Removes the first root child whose name matches the element parameter, saves the document,
    /// and returns to the designer.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (System.Xml.XmlNode xNodeChild
                in xmlForm.DocumentElement.ChildNodes)
            {
                if (xNodeChild.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(xNodeChild);
                    // Stops at the first match, which also ends the enumeration of ChildNodes
                    // after that list has been changed.
                    break;
                }
            }
            //save to store
            SaveXML();

        }
        //navigate back
        NavigateBack();
    }

    /// <summary>
    /// Redirects to the designer that owns the form. If no key is set, it does not redirect.
    /// </summary>
    private void NavigateBack()
    {
        if (textFormH.Text != "")
        {
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text
                + "&brand=" + textBrandH.Text);
        }
        else if (textSrchFormH.Text != "")
        {
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);
        }
        else if (textQukInfoH.Text != "")
        {
            Response.Redirect("FormDesignerQuk.aspx?quickinfo=" + textQukInfoH.Text);
        }
        else if (textRessetH.Text != "")
        {
            Response.Redirect("FormDesignerResultSet.aspx?resultset=" + textRessetH.Text);
        }
    }
    #endregion button event

}
