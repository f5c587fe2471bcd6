/*
 * Lets an admin edit one button element of a form layout kept as XML. The element named in the
 * query string is found among the root's children, and its caption, font, colour, position, images
 * and hide flag are shown in controls. On save, those controls are written back into the same
 * element and the whole document is stored again. Page_Load checks the admin login and reloads the
 * XML on every request, so the click handlers work on a document loaded in that request. The
 * hidden text boxes filled from the query string carry the form kind and element name across
 * postbacks, and they decide which store call and which return page are used.
 */
using System;
using System.Data;
using System.Xml;
using System.Collections;
using System.Web.UI;

public partial class Admin_FormEditBtn : System.Web.UI.Page
{
    /// <summary>
    /// Loaded again by MyInit on every request. All reads and edits in this page go through the
    /// direct children of its root, whose element names identify the buttons.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs before MyInit, which reads Session["User"] to load the XML.
        LayUtil.CheckLoginAdmin(Session, Response);
        // MyInit runs on postbacks too, so imgSave_Click and imgDel_Click edit and save a document
        // loaded in this same request.
        MyInit();
        if (!Page.IsPostBack)
        {
            // Controls are filled only on the first request, so values the user typed are still in
            // place when a click handler reads them on postback.
            InitCtrl();
        }
    }

    void MyInit()
    {
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        LayUtil.SetFont(form1, Application);
    }

    void InitCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        // Query string values are copied into hidden text boxes because later methods, including
        // the postback handlers, read these boxes instead of Request.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");

        // Defaults apply when no element name was given or no child matches it; font family and
        // size start from the application settings.
        string caption = "Button";
        string font = Application["appfont"].ToString();
        string fontSize = Application["appdeffontpx"].ToString();
        string clr = "#000000";
        string x = "";
        string y = "";
        string img = "";
        string itemImg = "";
        string unrdItemImg = "";
        string inactiveImg = "";
        string imgAlt = "";
        string hide="false";
        string ontab = "";

        lbOnTab.Visible = false;
        chkOnTab.Visible = false;

        if (textEleH.Text != "")
        {
            // The loop does not stop at a match, so if several children share the name, the last
            // one's values end up in the controls.
            foreach (XmlNode n in xmlForm.DocumentElement.ChildNodes)
            {
                if (n.Name == textEleH.Text)
                {
                    caption = n.InnerText;
                    font = LayUtil.GetAttribute(n, "font-family");
                    fontSize = LayUtil.GetAttribute(n, "font-size");
                    clr = LayUtil.GetAttribute(n, "color");
                    x = LayUtil.GetAttribute(n, "left");
                    y = LayUtil.GetAttribute(n, "top");
                    img = LayUtil.GetAttribute(n, "image");
                    itemImg = LayUtil.GetAttribute(n, "hasitemsimage");
                    unrdItemImg = LayUtil.GetAttribute(n, "buttonhasunreaditemsimg");
                    inactiveImg = LayUtil.GetAttribute(n, "inactiveimage");
                    imgAlt = LayUtil.GetAttribute(n, "imagealt");
                    hide = LayUtil.GetAttribute(n, "hide");
                    ontab = LayUtil.GetAttribute(n, "ontab");
                }
            }
        }
        textCaption.Text = caption;
        textLeft.Text = x;
        textTop.Text = y;
        
        ddFont.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem ddi;
        ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(ddi);
        ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
        ddFont.Items.Add(ddi);
        ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(ddi);
        ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(ddi);
        ddFont.SelectedValue = font;

        // Adds sizes 8 through 20, thirteen items, because the loop stops before 21.
        for (int i = 8; i < 21; i++)
        {
            ddi = new Infragistics.Web.UI.ListControls.DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(ddi);
        }

        ddFontSize.SelectedValue = fontSize;

        // Using the colour for both background and text makes the box show as a solid swatch,
        // while its Text keeps the colour string that UpdateField writes back as "color".
        textFieldColor.Style.Add("background-color", clr);
        textFieldColor.Style.Add("color", clr);
        textFieldColor.Text = clr;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(clr);

        textImg.Text = img;
        textItemImg.Text = itemImg;
        textUnRdItemImg.Text = unrdItemImg;
        textInactiveImg.Text = inactiveImg;
        textImgAlt.Text = imgAlt;
        // Only the exact lowercase string "true" checks the box; any other stored value, including
        // an empty one, leaves it unchecked.
        if(hide=="true")
            chkHide.Checked = true;
        else
            chkHide.Checked=false;

        imgDel.Visible = false;

        // Checks run in the order result set, quick info, form, search form, and the first
        // non-empty one picks the back button target; the first two branches set nothing.
        if (textRessetH.Text != "")
        {
        }
        else if (textQukInfoH.Text != "")
        {
        }
        else if (textFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text + "&brand=" + textBrandH.Text;
            // The on-tab checkbox is shown only for the listed buttons on request, problem and
            // change forms, and its state comes from the "ontab" attribute read above. UpdateField
            // repeats the same conditions, so "ontab" is written only where the checkbox was
            // shown.
            if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
            {
                if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5"
                    || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7"
                    || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13"
                    || textEleH.Text == "sys_button14" || textEleH.Text == "sys_button3")
                {
                    lbOnTab.Visible = true;
                    chkOnTab.Visible = true;
                    if (ontab == "true")
                    {
                        chkOnTab.Checked = true;
                    }
                    else
                    {
                        chkOnTab.Checked = false;
                    }
                }
            }
            else if (textFormH.Text == "problem")
            {
                if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5"
                    || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7"
                    || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13"
                    || textEleH.Text == "sys_button14" || textEleH.Text == "sys_button3")
                {
                    lbOnTab.Visible = true;
                    chkOnTab.Visible = true;
                    if (ontab == "true")
                    {
                        chkOnTab.Checked = true;
                    }
                    else
                    {
                        chkOnTab.Checked = false;
                    }
                }
            }
            else if (textFormH.Text == "change")
            {
                // The change form's list includes sys_button15, which the request and problem
                // lists do not.
                if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5"
                    || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7"
                    || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13"
                    || textEleH.Text == "sys_button14" || textEleH.Text == "sys_button15")
                {
                    lbOnTab.Visible = true;
                    chkOnTab.Visible = true;
                    if (ontab == "true")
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
        else if (textSrchFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
        }

        if (textEleH.Text != "") imgDel.Visible = false;
    }

    /// <summary>
    /// UpdateField must run first because SaveXML stores xmlForm.InnerXml, so the edits have to be
    /// in the in-memory document before it is serialised.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        UpdateField();
        // When SaveXML fails the page stays open instead of navigating back.
        if (!SaveXML()) return;

        NavigateBack();
    }

    /// <summary>
    /// Gathers every non-empty "ontaborder" value of the root's children as string keys. It then
    /// returns the smallest non-negative integer whose decimal text is not among them. Example:
    /// values "0", "1" and "3" give "2", and no values at all give "0". Keys are compared as text,
    /// so a stored "01" does not take slot 1.
    /// </summary>
    public string GetEmptyOnTabOrder()
    {
        Hashtable ht = new Hashtable();
        string s;
        foreach (XmlElement el in xmlForm.DocumentElement.ChildNodes)
        {
            s = LayUtil.GetAttribute(el, "ontaborder");
            if (s != "")
            {
                ht[s] = "true";
            }
        }
        for (int i = 0; i < int.MaxValue; i++)
        {
            if (ht[i.ToString()] == null)
            {
                return i.ToString();
            }
        }
        return "";
    }

    /// <summary>
    /// Writes the control values into the first child whose name matches the element name, then
    /// stops. Nothing happens if no element name was passed in.
    /// </summary>
    void UpdateField()
    {
        string tagName;
        if (textEleH.Text == "") return;

        foreach (XmlElement el in xmlForm.DocumentElement.ChildNodes)
        {
            if (el.Name == textEleH.Text)
            {
                el.InnerText = textCaption.Text;
                LayUtil.SetAttribute(el, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(el, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(el, "color", textFieldColor.Text);
                // A left or top that is not numeric is stored as "1". For example, "abc" becomes
                // "1", while "40" is kept as it is.
                if (LayUtil.IsNumeric(textLeft.Text))
                    LayUtil.SetAttribute(el, "left", textLeft.Text);
                else
                    LayUtil.SetAttribute(el, "left", "1");
                if (LayUtil.IsNumeric(textTop.Text))
                    LayUtil.SetAttribute(el, "top", textTop.Text);
                else
                    LayUtil.SetAttribute(el, "top", "1");

                LayUtil.SetAttribute(el, "image", textImg.Text);
                LayUtil.SetAttribute(el, "hasitemsimage", textItemImg.Text);
                LayUtil.SetAttribute(el, "inactiveimage", textInactiveImg.Text);
                LayUtil.SetAttribute(el, "imagealt", textImgAlt.Text);
                // The unread-items image attribute is written only for sys_button7.
                if (textEleH.Text == "sys_button7")
                {
                    LayUtil.SetAttribute(el, "buttonhasunreaditemsimg", textUnRdItemImg.Text);
                }
                if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
                {
                    if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5"
                        || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7"
                        || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13"
                        || textEleH.Text == "sys_button14" || textEleH.Text == "sys_button3")
                    {
                        // When checked, the button gets "ontab" true. It also gets the lowest free
                        // tab slot, but only if it has no "ontaborder" yet, so saving it again
                        // keeps its existing position.
                        if (chkOnTab.Checked)
                        {
                            LayUtil.SetAttribute(el, "ontab", "true");
                            tagName = LayUtil.GetAttribute(el, "ontaborder");
                            if (tagName == "")
                            {
                                LayUtil.SetAttribute(el, "ontaborder", GetEmptyOnTabOrder());
                            }
                        }
                        else
                        {
                            LayUtil.SetAttribute(el, "ontab", "false");
                        }
                    }
                }
                else if (textFormH.Text == "problem")
                {
                    if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5"
                        || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7"
                        || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13"
                        || textEleH.Text == "sys_button14" || textEleH.Text == "sys_button3")
                    {
                        if (chkOnTab.Checked)
                        {
                            LayUtil.SetAttribute(el, "ontab", "true");
                            tagName = LayUtil.GetAttribute(el, "ontaborder");
                            if (tagName == "")
                            {
                                LayUtil.SetAttribute(el, "ontaborder", GetEmptyOnTabOrder());
                            }
                        }
                        else
                        {
                            LayUtil.SetAttribute(el, "ontab", "false");
                        }
                    }
                }else if (textFormH.Text == "change")
                {
                    if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5"
                        || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7"
                        || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13"
                        || textEleH.Text == "sys_button14" || textEleH.Text == "sys_button15")
                    {
                        if (chkOnTab.Checked)
                        {
                            LayUtil.SetAttribute(el, "ontab", "true");
                            tagName = LayUtil.GetAttribute(el, "ontaborder");
                            if (tagName == "")
                            {
                                LayUtil.SetAttribute(el, "ontaborder", GetEmptyOnTabOrder());
                            }
                        }
                        else
                        {
                            LayUtil.SetAttribute(el, "ontab", "false");
                        }
                    }
                }
                if (chkHide.Checked)
                    LayUtil.SetAttribute(el, "hide", "true");
                else
                    LayUtil.SetAttribute(el, "hide", "false");
                // The break stops after the first match, so duplicate names beyond the first are
                // not changed.
                break;
            }
        }
    }

    /// <summary>
    /// Stores the whole document through the first non-empty target in the order form, quick info,
    /// result set, search form. If more than one is set, the form target wins. It returns the store
    /// call's result, or true with nothing stored when every target is empty.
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
            // Result-set layouts are stored per user, keyed by the logged-in user taken from the
            // session.
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }
        else if (textSrchFormH.Text != "")
        {
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        return true;
    }
    /// <summary>
    /// Removes the first child whose name matches the element name and stores the document, then
    /// returns to the designer whether or not the store call succeeded.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode n in xmlForm.DocumentElement.ChildNodes)
            {
                if (n.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(n);
                    // Leaving the loop right after RemoveChild avoids going on with the ChildNodes
                    // enumeration once the list it walks has changed.
                    break;
                }
            }
            SaveXML();
        }
        NavigateBack();
    }

    /// <summary>
    /// Redirects to the form designer with form and reqclass, or to the search-form designer.
    /// Response.Redirect ends the current response by default, so code after it in the handler does
    /// not run.
    /// </summary>
    void NavigateBack()
    {
        if (textFormH.Text != "")
        {
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);
        }
        else if (textSrchFormH.Text != "")
        {
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);
        }
        else if (textQukInfoH.Text != "")
        {
        }
    }
}
