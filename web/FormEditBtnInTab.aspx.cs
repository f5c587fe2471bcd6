/*
 * Edits the caption, tab image, tab image title and on-tab settings of one named button element in
 * a form's layout XML. Page_Load loads the XML again on every request through MyInit. On the first
 * request only, InitCtrl copies the query values into hidden text boxes, so later postbacks read
 * those boxes instead of the query string. InitCtrl then fills the inputs from the matching XML
 * child. On save, UpdateField writes the inputs back into the freshly loaded XML. SaveXML then
 * stores it through the first non-empty target among form, quick info, result set and search form.
 * NavigateBack returns to the designer page. Delete removes the element, saves and navigates back
 * in the same way.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.UltraWebChart;
using Telerik.Web.UI;
using Infragistics.WebUI.WebDataInput;

public partial class FormEditBtnInTab : System.Web.UI.Page
{
    /// <summary>
    /// Reloaded by MyInit on every request, including postbacks. Edits made to it last only until
    /// SaveXML stores them.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        
        // MyInit must run before InitCtrl and the click handlers, because they all read xmlForm.
        // InitCtrl runs only on the first request, so values a user typed are not overwritten on
        // postback.
        MyInit();
        if (IsPostBack == false) { InitCtrl(); }
    }
    private void MyInit()
    {
        // Loads the form XML from the request and the current user's session name. If
        // Session["User"] is missing, ToString throws here before any control is filled.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());

        LayUtil.SetFont(form1, Application);
    }
    private void InitCtrl()
    {
        dialogInfo.WindowState = DialogWindowState.Hidden;

        // These hidden boxes keep the query values across postbacks. SaveXML, NavigateBack and
        // UpdateField all read them rather than the query string.
        this.textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        this.textFormH.Text = LayUtil.GetQueryString(Request, "form");
        this.textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        this.textEleH.Text = LayUtil.GetQueryString(Request, "element");
        this.textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        this.textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        this.textBrandH.Text = LayUtil.GetQueryString(Request, "brand");
        
        // The heading text depends on the element name. Names not listed here leave the title
        // empty, so the label reads just " Properties".
        String ttl = "";
        if (this.textEleH.Text == "sys_button3")
        {
            ttl = Application["appactionterm"].ToString();
        }
        else if (this.textEleH.Text == "sys_button5")
        {
            ttl = "History";
        }
        else if (this.textEleH.Text == "sys_button6")
        {
            ttl = "Attachment";
        }
        else if (this.textEleH.Text == "sys_button7")
        {
            ttl = Application["appcommentterm"].ToString();
            // The HTML or plain comment choice only applies to sys_button7, so only that element
            // makes the two radio buttons visible here.
            this.radioHtml.Visible = true;
            this.radioPlain.Visible = true;
        }
        else if (this.textEleH.Text == "sys_button12")
        {
            ttl = "Callback";
        }
        else if (this.textEleH.Text == "sys_button13")
        {
            ttl = "Cost";
        }
        else if (this.textEleH.Text == "sys_button14")
        {
            ttl = "Link";
        }

        this.lbTTL.Text = ttl + " Properties";

        // These defaults apply when no child element has the requested name. For example, a new or
        // unknown element shows the caption "Button" with empty image fields.
        String capTx = "Button";
        String img = "";
        String imgDesc = "";
        String onTab = "";
        String commentPlain = "true";

        if (textEleH.Text != "")
        {
            // The loop does not stop at the first match. If several children share the name, the
            // values of the last one remain.
            foreach (XmlNode xn in xmlForm.DocumentElement.ChildNodes)
            {
                if (xn.Name == textEleH.Text)
                {
                    capTx = xn.InnerText;
                    img = LayUtil.GetAttribute(xn, "tabimage");
                    imgDesc = LayUtil.GetAttribute(xn, "tabimagetitle");
                    onTab = LayUtil.GetAttribute(xn, "ontab");

                    if (textEleH.Text == "sys_button7")
                    {
                        // For elements other than sys_button7, commentPlain keeps its default
                        // "true".
                        commentPlain = LayUtil.GetAttribute(xn, "commenthtmleditor");

                    }

                }
            }
        }

        this.textCaption.Text = capTx;
        this.textImg.Text = img;
        this.textImgAlt.Text = imgDesc;

        // Only the exact value "false" selects plain text. Any other value, including a missing
        // attribute, selects the HTML option.
        if (commentPlain == "false")
        {
            radioPlain.Checked = true;
        }
        else
        {
            radioHtml.Checked = true;
        }


        this.imgDel.Visible = false;
        // The back link and the on-tab checkbox are set up only when the page edits a form or
        // search form. Quick info and result set edits skip this block.
        if ((this.textRessetH.Text == "") && (this.textQukInfoH.Text == ""))
        {
            if (this.textFormH.Text != "")
            {
                imgBack.PostBackUrl = "FormDesigner.aspx?form=" + this.textFormH.Text + "&reqclass=" + this.textReqClassH.Text + "&brand=" + this.textBrandH.Text;

                // The five request and solution forms offer the on-tab checkbox for the same seven
                // buttons. The problem and change branches below differ only in which buttons
                // qualify.
                if ((this.textFormH.Text == "userrequest") || (this.textFormH.Text == "userspawnedrequest") || (this.textFormH.Text == "enduserrequest") || (this.textFormH.Text == "solution") || (this.textFormH.Text == "endusersolution"))
                {
                    if ((this.textEleH.Text == "sys_button3") || (this.textEleH.Text == "sys_button5")
                        || (this.textEleH.Text == "sys_button6") || (this.textEleH.Text == "sys_button7")
                        || (this.textEleH.Text == "sys_button12") || (this.textEleH.Text == "sys_button13") || (this.textEleH.Text == "sys_button14"))
                    {
                        lbOnTab.Visible = true;
                        chkOnTab.Visible = true;
                        // Only the exact text "true" checks the box. Any other stored value leaves
                        // it unchecked.
                        if (onTab == "true")
                        {
                            chkOnTab.Checked = true;
                        }
                        else
                        {
                            chkOnTab.Checked = false;
                        }
                    }
                }
                else if (this.textFormH.Text == "problem")
                {
                    if ((this.textEleH.Text == "sys_button3") || (this.textEleH.Text == "sys_button5")
                        || (this.textEleH.Text == "sys_button6") || (this.textEleH.Text == "sys_button7")
                        || (this.textEleH.Text == "sys_button12") || (this.textEleH.Text == "sys_button13") || (this.textEleH.Text == "sys_button14"))
                    {
                        lbOnTab.Visible = true;
                        chkOnTab.Visible = true;
                        if (onTab == "true")
                        {
                            chkOnTab.Checked = true;
                        }
                        else
                        {
                            chkOnTab.Checked = false;
                        }
                    }
                }
                else if (this.textFormH.Text == "change")
                {
                    if ((this.textEleH.Text == "sys_button3") || (this.textEleH.Text == "sys_button5")
                        || (this.textEleH.Text == "sys_button6") || (this.textEleH.Text == "sys_button7")
                        || (this.textEleH.Text == "sys_button12") || (this.textEleH.Text == "sys_button13") || (this.textEleH.Text == "sys_button14") || (this.textEleH.Text == "sys_button15"))
                    {
                        lbOnTab.Visible = true;
                        chkOnTab.Visible = true;
                        if (onTab == "true")
                        {
                            chkOnTab.Checked = true;
                        }
                        else
                        {
                            chkOnTab.Checked = false;
                        }
                    }
                }

            }
            else if (this.textSrchFormH.Text != "")
            {
                // A search form gets its own designer page as the back target, with no request
                // class or brand.
                imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + this.textSrchFormH.Text;
            }
        }

        // imgDel is hidden at the start of InitCtrl, and this branch hides it again whenever an
        // element name is present.
        if (this.textEleH.Text != "")
        {
            this.imgDel.Visible = false;
        }
    }
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // UpdateField changes the XML that MyInit reloaded on this postback. Its edits are only
        // kept if SaveXML succeeds.
        UpdateField();
        if (!SaveXML())
        {
            // On failure the user stays on this page with an alert, and the inputs keep their
            // values for another try.
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }
        NavigateBack();
    }

    /// <summary>
    /// Returns the smallest non-negative whole number, as text, that no child element uses as its
    /// "ontaborder". For example, if the stored orders are "0", "1" and "3", the result is "2".
    /// Values are compared as exact strings, so "01" does not count as taken order 1.
    /// </summary>
    public String GetEmptyOnTabOrder()
    {
        String emPtOrd = "";

        Hashtable htOrdr = new Hashtable();
        foreach (XmlElement xe in xmlForm.DocumentElement.ChildNodes)
        {
            emPtOrd = LayUtil.GetAttribute(xe, "ontaborder");
            if (emPtOrd != "")
            {
                htOrdr[emPtOrd] = "true";
            }
        }
        // This loop ends at the first number not taken. The number of children limits how far it
        // counts, so the final empty return is reached only if every value up to int.MaxValue is
        // taken.
        for (int i = 0; i < int.MaxValue; i++)
        {
            if (htOrdr[i.ToString()] == null)
            {
                return i.ToString();
            }
        }
        return "";
    }

    private void UpdateField()
    {
        
        // With no element name there is nothing to update, and SaveXML then stores the XML
        // unchanged.
        if (textEleH.Text == "") { return; }

        String emPtOrd = "";

        foreach (XmlElement xe in xmlForm.DocumentElement.ChildNodes)
        {
            if (xe.Name == this.textEleH.Text)
            {
                // The button caption is kept as the element's inner text, which replaces any child
                // content the element had.
                xe.InnerText = this.textCaption.Text;

                LayUtil.SetAttribute(xe, "tabimage", this.textImg.Text);
                LayUtil.SetAttribute(xe, "tabimagetitle", this.textImgAlt.Text);

                // Each form group below uses the same rule. Checking the box sets "ontab" to
                // "true" and gives the element a free order only if it has none yet. Unchecking
                // sets "ontab" to "false" and leaves any existing order in place, so re-checking
                // later keeps the old position.
                if ((this.textFormH.Text == "userrequest") || (this.textFormH.Text == "userspawnedrequest")
                    || (this.textFormH.Text == "enduserrequest"))
                {
                    if ((this.textEleH.Text == "sys_button3") || (this.textEleH.Text == "sys_button5")
                        || (this.textEleH.Text == "sys_button6") || (this.textEleH.Text == "sys_button7")
                        || (this.textEleH.Text == "sys_button12") || (this.textEleH.Text == "sys_button13") || (this.textEleH.Text == "sys_button14"))
                    {
                        if (chkOnTab.Checked == true)
                        {
                            LayUtil.SetAttribute(xe, "ontab", "true");
                            emPtOrd = LayUtil.GetAttribute(xe, "ontaborder");
                            // The empty test makes sure an element that already has an order keeps
                            // it. GetEmptyOnTabOrder is only asked for a new number the first
                            // time.
                            if (emPtOrd == "")
                            {
                                LayUtil.SetAttribute(xe, "ontaborder", GetEmptyOnTabOrder());
                            }

                        }
                        else
                        {
                            LayUtil.SetAttribute(xe, "ontab", "false");
                        }

                        if (this.textEleH.Text == "sys_button7")
                        {
                            // A plain choice stores "false". Any other state, including neither
                            // radio being checked, stores "true", which InitCtrl then shows as the
                            // HTML option.
                            if (radioPlain.Checked == true)
                            {
                                LayUtil.SetAttribute(xe, "commenthtmleditor", "false");
                            }
                            else
                            {
                                LayUtil.SetAttribute(xe, "commenthtmleditor", "true");
                            }

                        }
                    }
                }
                
                else if (this.textFormH.Text == "problem")
                {
                    if ((this.textEleH.Text == "sys_button3") || (this.textEleH.Text == "sys_button5")
                        || (this.textEleH.Text == "sys_button6") || (this.textEleH.Text == "sys_button7")
                        || (this.textEleH.Text == "sys_button12") || (this.textEleH.Text == "sys_button13") || (this.textEleH.Text == "sys_button14"))
                    {
                        if (chkOnTab.Checked == true)
                        {
                            LayUtil.SetAttribute(xe, "ontab", "true");
                            String emPtOrdPr = LayUtil.GetAttribute(xe, "ontaborder");
                            if (emPtOrdPr == "")
                            {
                                LayUtil.SetAttribute(xe, "ontaborder", GetEmptyOnTabOrder());
                            }
                        }
                        else
                        {
                            LayUtil.SetAttribute(xe, "ontab", "false");
                        }

                        if (this.textEleH.Text == "sys_button7")
                        {
                            if (radioPlain.Checked == true)
                            {
                                LayUtil.SetAttribute(xe, "commenthtmleditor", "false");
                            }
                            else
                            {
                                LayUtil.SetAttribute(xe, "commenthtmleditor", "true");
                            }

                        }
                    }
                }
                else if (this.textFormH.Text == "change")
                {
                    // This list contains both 14 and 15, matching the buttons for which InitCtrl
                    // shows the checkbox on this form.
                    if ((this.textEleH.Text == "sys_button3") || (this.textEleH.Text == "sys_button5")
                        || (this.textEleH.Text == "sys_button6") || (this.textEleH.Text == "sys_button7")
                        || (this.textEleH.Text == "sys_button12") || (this.textEleH.Text == "sys_button13") || (this.textEleH.Text == "sys_button14") || (this.textEleH.Text == "sys_button15"))
                    {
                        if (chkOnTab.Checked == true)
                        {
                            LayUtil.SetAttribute(xe, "ontab", "true");
                            String emPtOrdCh = LayUtil.GetAttribute(xe, "ontaborder");
                            if (emPtOrdCh == "")
                            {
                                LayUtil.SetAttribute(xe, "ontaborder", GetEmptyOnTabOrder());
                            }
                        }
                        else
                        {
                            LayUtil.SetAttribute(xe, "ontab", "false");
                        }

                        if (this.textEleH.Text == "sys_button7")
                        {
                            if (radioPlain.Checked == true)
                            {
                                LayUtil.SetAttribute(xe, "commenthtmleditor", "false");
                            }
                            else
                            {
                                LayUtil.SetAttribute(xe, "commenthtmleditor", "true");
                            }

                        }
                    }
                }
                else if ((this.textFormH.Text == "solution") || (this.textFormH.Text == "endusersolution"))
                {
                    // For solution forms, only sys_button6 writes its on-tab setting back. Other
                    // buttons on these forms save just their caption and images.
                    if (this.textEleH.Text == "sys_button6")
                    {
                        if (chkOnTab.Checked == true)
                        {
                            LayUtil.SetAttribute(xe, "ontab", "true");
                            String emPtOrdSl = LayUtil.GetAttribute(xe, "ontaborder");
                            if (emPtOrdSl == "")
                            {
                                LayUtil.SetAttribute(xe, "ontaborder", GetEmptyOnTabOrder());
                            }
                        }
                        else
                        {
                            LayUtil.SetAttribute(xe, "ontab", "false");
                        }
                    }
                }

                // Only the first child with the matching name is updated.
                break;
            }
        }
    }
    /// <summary>
    /// Saves through the first non-empty target in this order: form, quick info, result set, search
    /// form. The result of the chosen save call is passed back. When none of the four is set,
    /// nothing is stored and the method still returns true.
    /// </summary>
    public bool SaveXML()
    {
        if (textFormH.Text != "") 
        { 
            return FormDesignerDA.SaveFormXML(textFormH.Text, textReqClassH.Text, xmlForm.InnerXml); 
        }
        else if (textQukInfoH.Text != "") 
        { 
            return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml); 
        }
        else if (textRessetH.Text != "") 
        { 
            // Result-set forms are stored per user, so the session user name is passed with the
            // XML.
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml); 
        }
        else if (textSrchFormH.Text != "")
        {
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        return true;
    }
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode xn in xmlForm.DocumentElement.ChildNodes)
            {
                if (xn.Name == textEleH.Text)
                {
                    // The break right after RemoveChild stops the loop before it goes on over the
                    // changed child list. Only the first matching element is removed.
                    xmlForm.DocumentElement.RemoveChild(xn);
                    break;
                }
            }

            // The delete handler does not check this save result, so it navigates back whether or
            // not the save worked.
            SaveXML();
        }
        NavigateBack();
    }
    /// <summary>
    /// Returns to the form designer or the search form designer. The form designer link carries
    /// only the form and request class. When the edit came from quick info or a result set, no
    /// redirect happens and this page renders again.
    /// </summary>
    private void NavigateBack()
    {
        if (textFormH.Text != "")
        {
            Response.Redirect("FormDesigner.aspx?form=" + this.textFormH.Text + "&reqclass=" + this.textReqClassH.Text);
        }
        else if (textSrchFormH.Text != "")
        {
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + this.textSrchFormH.Text);
        }
    }
}
