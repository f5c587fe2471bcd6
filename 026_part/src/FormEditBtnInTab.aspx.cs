/*
 * Lets an admin edit one system button in a form's XML layout: its caption, tab image and image
 * title, and for some buttons whether it shows on a tab and how comments are edited. Page_Load
 * checks the admin login and reloads the form XML on every request, so each click handler edits a
 * fresh copy of the stored layout. InitCtrl runs only on first load and copies the query string
 * into text boxes, which carry these values across postbacks. On save, UpdateField writes the
 * control values into the matching element, SaveXML stores the whole document in the store chosen
 * by whichever key is set, and NavigateBack redirects to the designer.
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

public partial class FormEditBtnInTab : System.Web.UI.Page
{
    /// <summary>
    /// Form layout loaded in MyInit on every request; handlers change this instance in memory and
    /// SaveXML writes its InnerXml back.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        // MyInit runs on postbacks too, because the save and delete handlers need xmlForm; only
        // the control setup is limited to the first load.
        MyInit();
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void MyInit()
    {
        // Session["User"] must be set, since calling ToString on a missing entry throws before any
        // layout is loaded.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        LayUtil.SetFont(form1, Application);
    }

    private void InitCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        
        // The handlers read only these text boxes, never the query string, so the form and element
        // being edited are fixed by the first request.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");

        string strLbTTL = "";
        // Two buttons take their title from application settings and the others use fixed words;
        // any other element leaves the prefix empty, giving just " Properties". Only sys_button7
        // shows the HTML/plain choice.
        if (textEleH.Text == "sys_button3")
        {
            strLbTTL = Application["appactionterm"].ToString();
        }
        else if (textEleH.Text == "sys_button5")
        {
            strLbTTL = "History";
        }
        else if (textEleH.Text == "sys_button6")
        {
            strLbTTL = "Attachment";
        }
        else if (textEleH.Text == "sys_button7")
        {
            strLbTTL = Application["appcommentterm"].ToString();
            radioHtml.Visible = true;
            radioPlain.Visible = true;
        }
        else if (textEleH.Text == "sys_button12")
        {
            strLbTTL = "Callback";
        }
        else if (textEleH.Text == "sys_button13")
        {
            strLbTTL = "Cost";
        }
        else if (textEleH.Text == "sys_button14")
        {
            strLbTTL = "Link";
        }
        lbTTL.Text = strLbTTL+" Properties";
        
        string strCaption = "Button";
        string strImg = "";
        string strAlt = "";
        string strOnTab = "";
        // Defaults used when no element is named or no child matches; strHTMLEditor stays "true"
        // unless sys_button7 carries its own commenthtmleditor value.
        string strHTMLEditor = "true";
        if (textEleH.Text != "")
        {
            // The loop scans every top-level child without stopping, so if several share the
            // element name, the values of the last one win.
            foreach (XmlNode xnChild in xmlForm.DocumentElement.ChildNodes)
            {
                if (xnChild.Name == textEleH.Text)
                {
                    strCaption = xnChild.InnerText;
                    strImg = LayUtil.GetAttribute(xnChild, "tabimage");
                    strAlt = LayUtil.GetAttribute(xnChild, "tabimagetitle");
                    strOnTab = LayUtil.GetAttribute(xnChild, "ontab");
                    if (textEleH.Text == "sys_button7")
                    {
                        strHTMLEditor = LayUtil.GetAttribute(xnChild, "commenthtmleditor");
                    }
                }
            }
        }
        textCaption.Text = strCaption;
        textImg.Text = strImg;
        textImgAlt.Text = strAlt;
        // Only the exact text "false" selects plain text; any other value, including an empty one,
        // selects HTML.
        if (strHTMLEditor == "false")
        {
            this.radioPlain.Checked = true;
        }
        else
        {
            this.radioHtml.Checked = true;
        }
        imgDel.Visible=false;
        
        
        if (textRessetH.Text != "")
        {
        }
        else if (textQukInfoH.Text != "")
        {
        }
        else if (textFormH.Text != "")
        {
            // The back link carries form, reqclass and brand; NavigateBack, used after save or
            // delete, redirects with form and reqclass only.
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text + "&brand=" + textBrandH.Text;
            // The on-tab checkbox is shown only for these form types and the listed tab buttons;
            // elsewhere it stays as the markup sets it.
            if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest" || textFormH.Text == "solution" || textFormH.Text == "endusersolution")
            {
                if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5" || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7" || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13" || textEleH.Text == "sys_button14")
                {
                    lbOnTab.Visible = true;
                    chkOnTab.Visible = true;
                    // Only the exact text "true" ticks the box; a missing or empty attribute
                    // leaves it clear.
                    if (strOnTab == "true")
                        chkOnTab.Checked = true;
                    else
                        chkOnTab.Checked = false;
                }
            }
            else if (textFormH.Text == "problem")
            {
                if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5" || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7" || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13" || textEleH.Text == "sys_button14")
                {
                    lbOnTab.Visible = true;
                    chkOnTab.Visible = true;
                    if (strOnTab == "true")
                        chkOnTab.Checked = true;
                    else
                        chkOnTab.Checked = false;
                }
            }
            else if (textFormH.Text == "change")
            {
                // On the change form sys_button15 can also be shown on a tab. UpdateField's change
                // branch lists the same buttons, so the checkbox shown here is saved.
                if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5" || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7" || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13" || textEleH.Text == "sys_button14" || textEleH.Text == "sys_button15")
                {
                    lbOnTab.Visible = true;
                    chkOnTab.Visible = true;
                    if (strOnTab == "true")
                        chkOnTab.Checked = true;
                    else
                        chkOnTab.Checked = false;
                }
            }
        }
        else if (textSrchFormH.Text != "")
        {
            // Search forms return to the search designer and get no on-tab option.
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
        }

        if (textEleH.Text != "")
        {
            imgDel.Visible = false;
        }
    }

    /// <summary>
    /// Changes go into the in-memory XML first and are written only by SaveXML; on failure an alert
    /// is registered and the page is rendered again, so the user sees it instead of being
    /// redirected.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        UpdateField();
        if (!SaveXML())
        {
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }

        NavigateBack();
    }

    /// <summary>
    /// Returns, as text, the smallest non-negative integer not yet used as an ontaborder by any
    /// top-level element. Example: orders "0", "1" and "3" in use give "2"; with none in use the
    /// result is "0". Values are compared as strings, so "01" does not block 1.
    /// </summary>
    public string GetEmptyOnTabOrder() // ontaborder
    {
        Hashtable htOntaborder = new Hashtable();
        // Every top-level child must be an element, since each one is cast to XmlElement.
        foreach (XmlElement xnChild1 in xmlForm.DocumentElement.ChildNodes)
        {
            string strOntaborder = LayUtil.GetAttribute(xnChild1, "ontaborder");
            if (strOntaborder != "")
            {
                htOntaborder[strOntaborder] = "true";
            }
        }

        // The loop stops at the first gap, so it tries at most one more value than there are
        // distinct orders.
        for (int i = 0; i < Int32.MaxValue; i++)
        {
            if (htOntaborder[i.ToString()] == null)
            {
                return i.ToString();
            }
        }
        return "";
    }

    /// <summary>
    /// Copies the caption, tab image and image title into the first top-level element with the
    /// edited name, then sets ontab for the listed form types and buttons. Turning ontab on gives
    /// an element with no order the next free ontaborder; turning it off keeps the stored order, so
    /// ticking it again later reuses that order.
    /// </summary>
    private void UpdateField()
    {
        // With no element named nothing changes, and the save that follows writes the XML as
        // loaded.
        if (textEleH.Text == "")
            return;

        foreach (XmlElement xnField in xmlForm.DocumentElement.ChildNodes)
        {
            if (xnField.Name == textEleH.Text)
            {
                xnField.InnerText = textCaption.Text;
                LayUtil.SetAttribute(xnField, "tabimage", textImg.Text);
                LayUtil.SetAttribute(xnField, "tabimagetitle", textImgAlt.Text);

                // Only these form and button combinations get the ontab and editor settings; any
                // other combination keeps just the caption and image changes.
                if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
                {
                    if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5" || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7" || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13" || textEleH.Text == "sys_button14")
                    {
                        if (chkOnTab.Checked)
                        {
                            LayUtil.SetAttribute(xnField, "ontab", "true");
                            string strOntaborder = LayUtil.GetAttribute(xnField, "ontaborder");
                            if (strOntaborder == "")
                            {
                                // GetEmptyOnTabOrder reads the document in its current state; this
                                // element has no order yet, so it blocks no value.
                                LayUtil.SetAttribute(xnField, "ontaborder", GetEmptyOnTabOrder());
                            }
                        }
                        else
                            LayUtil.SetAttribute(xnField, "ontab", "false");
                        if (textEleH.Text == "sys_button7")
                        {
                            // Plain stores "false"; anything else, including neither radio being
                            // checked, stores "true", which matches how InitCtrl reads the value
                            // back.
                            if (this.radioPlain.Checked)
                            {
                                LayUtil.SetAttribute(xnField, "commenthtmleditor", "false");
                            }
                            else
                            {
                                LayUtil.SetAttribute(xnField, "commenthtmleditor", "true");
                            }
                        }
                    }
                }
                else if (textFormH.Text == "problem")
                {
                    if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5" || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7" || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13" || textEleH.Text == "sys_button14")
                    {
                        if (chkOnTab.Checked)
                        {
                            LayUtil.SetAttribute(xnField, "ontab", "true");
                            string strOntaborder = LayUtil.GetAttribute(xnField, "ontaborder");
                            if (strOntaborder == "")
                            {
                                LayUtil.SetAttribute(xnField, "ontaborder", GetEmptyOnTabOrder());
                            }
                        }
                        else
                            LayUtil.SetAttribute(xnField, "ontab", "false");
                        if (textEleH.Text == "sys_button7")
                        {
                            if (this.radioPlain.Checked)
                            {
                                LayUtil.SetAttribute(xnField, "commenthtmleditor", "false");
                            }
                            else
                            {
                                LayUtil.SetAttribute(xnField, "commenthtmleditor", "true");
                            }
                        }
                    }
                }
                else if (textFormH.Text == "change")
                {
                    if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5" || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7" || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13" || textEleH.Text == "sys_button14" || textEleH.Text == "sys_button15")
                    {
                        if (chkOnTab.Checked)
                        {
                            LayUtil.SetAttribute(xnField, "ontab", "true");
                            string strOntaborder = LayUtil.GetAttribute(xnField, "ontaborder");
                            if (strOntaborder == "")
                            {
                                LayUtil.SetAttribute(xnField, "ontaborder", GetEmptyOnTabOrder());
                            }
                        }
                        else
                            LayUtil.SetAttribute(xnField, "ontab", "false");
                        if (textEleH.Text == "sys_button7")
                        {
                            if (this.radioPlain.Checked)
                            {
                                LayUtil.SetAttribute(xnField, "commenthtmleditor", "false");
                            }
                            else
                            {
                                LayUtil.SetAttribute(xnField, "commenthtmleditor", "true");
                            }
                        }
                    }
                }
                else if (textFormH.Text == "solution" || textFormH.Text == "endusersolution")
                {
                    // On solution forms only sys_button6 takes the on-tab setting, and no editor
                    // choice is stored.
                    if (textEleH.Text == "sys_button6")
                    {
                        if (chkOnTab.Checked)
                        {
                            LayUtil.SetAttribute(xnField, "ontab", "true");
                            string strOntaborder = LayUtil.GetAttribute(xnField, "ontaborder");
                            if (strOntaborder == "")
                            {
                                LayUtil.SetAttribute(xnField, "ontaborder", GetEmptyOnTabOrder());
                            }
                        }
                        else
                            LayUtil.SetAttribute(xnField, "ontab", "false");
                    }
                }

                // Only the first element with this name is updated.
                break;
            }
        }
    }

    /// <summary>
    /// Saves to the first store whose key is set, checked in the order form, quick info, result
    /// set, search form; the result set is stored per user, keyed by Session["User"]. With no key
    /// set nothing is written and true is returned.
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
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }
        else if (textSrchFormH.Text != "")
        {
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        return true;
    }

    /// <summary>
    /// Removes the first top-level element with the edited name, saves the layout and returns to
    /// the designer.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode xnChild in xmlForm.DocumentElement.ChildNodes)
            {
                if (xnChild.Name == textEleH.Text)
                {
                    // The break right after RemoveChild stops the foreach from going on over the
                    // child list it just changed.
                    xmlForm.DocumentElement.RemoveChild(xnChild);
                    break;
                }
            }
            SaveXML();
        }
        NavigateBack();
    }

    /// <summary>
    /// Redirects to the form designer or the search designer; when neither key is set it does
    /// nothing, and the current page is rendered again.
    /// </summary>
    private void NavigateBack()
    {
        if (textFormH.Text != "")
        {
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);
        }
        else if (textSrchFormH.Text != "")
        {
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);
        }
    }
}
