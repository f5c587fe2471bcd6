/*
 * Edits one button element of a form layout held as XML and writes the result back to storage.
 * Page_Load checks admin login and reloads the XML on every request. Only on the first request
 * does InitCtrl copy the query-string context into hidden text boxes and fill the editing controls
 * from the named element. On save, UpdateField writes the control values back into that element in
 * the in-memory document, SaveXML picks a store from whichever hidden context value is set, and
 * NavigateBack redirects to the designer page. Delete removes the element, saves and navigates
 * back the same way.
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
using Infragistics.Web.UI.ListControls;

public partial class Admin_FormEditBtn : System.Web.UI.Page {
    /// <summary>
    /// Form layout document; the children of its root are the form elements, which are matched by
    /// element name against textEleH.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e) {

        LayUtil.CheckLoginAdmin(Session, Response);

        // MyInit runs before the postback check so that on a save or delete postback xmlForm holds
        // freshly loaded XML for UpdateField or imgDel_Click to edit.
        MyInit();

        if (!IsPostBack) {
            InitCtrl();
        }

    }

    private void MyInit() {

        // The admin login check runs first, so Session["User"] is read here as the current user's
        // id; SaveXML reads it again when saving result-set forms.
        string userOid = Session["User"].ToString();

        xmlForm = FormXMLUtil.LoadXML(Request, userOid);

        LayUtil.SetFont(form1, Application);

    }

    private void InitCtrl() {

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // The query values go into hidden text boxes so they are still there on postbacks, where
        // InitCtrl does not run; every later method reads the context from these boxes.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");

        // These defaults are shown when the element query value is empty; otherwise the matching
        // element's attributes overwrite them.
        string caption = "Button";
        string font = Application["appfont"].ToString();
        string size = Application["appdeffontpx"].ToString();
        string color = "#000000";
        string left = "";
        string top = "";
        string image = "";
        string itemimage = "";
        string unreaditemsimage = "";
        string inactiveimage = "";
        string imgalt = "";
        string hideelement = "false";
        string ontab = "";

        lbOnTab.Visible = false;
        chkOnTab.Visible = false;

        if (textEleH.Text != "") {

            // The loop does not break, so if several children share the name, the controls show
            // the last one's values.
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes) {
                if (node.Name == textEleH.Text) {
                    caption = node.InnerText;
                    font = LayUtil.GetAttribute(node, "font-family");
                    size = LayUtil.GetAttribute(node, "font-size");
                    color = LayUtil.GetAttribute(node, "color");
                    left = LayUtil.GetAttribute(node, "left");
                    top = LayUtil.GetAttribute(node, "top");
                    image = LayUtil.GetAttribute(node, "image");
                    itemimage = LayUtil.GetAttribute(node, "hasitemsimage");
                    unreaditemsimage = LayUtil.GetAttribute(node, "buttonhasunreaditemsimg");
                    inactiveimage = LayUtil.GetAttribute(node, "inactiveimage");
                    imgalt = LayUtil.GetAttribute(node, "imagealt");
                    hideelement = LayUtil.GetAttribute(node, "hide");
                    ontab = LayUtil.GetAttribute(node, "ontab");
                }
            }

        } 

        textCaption.Text = caption;

        textLeft.Text = left;
        textTop.Text = top;

        ddFont.Items.Clear();

        DropDownItem item = new DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(item);

        item = new DropDownItem("Arial","Arial");
        ddFont.Items.Add(item);

        item = new DropDownItem("Sans-Serif","Sans-Serif");
        ddFont.Items.Add(item);

        item = new DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(item);

        // The element's stored font family is selected by value; the list offers only these four
        // names.
        ddFont.SelectedValue = font;
        
        // Offers sizes 8 through 20, thirteen entries; the stored size is then selected by its
        // string value, e.g. "12".
        for (int i = 8; i < 21; i++) {
            item = new DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(item);
        }
        ddFontSize.SelectedValue = size;

        // Setting background and text to the same color makes the box show as a swatch while it
        // still holds the color string.
        textFieldColor.Style.Add("background-color", color);
        textFieldColor.Style.Add("color", color);
        textFieldColor.Text = color;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(color);

        textImg.Text = image;
        textItemImg.Text = itemimage;
        textUnRdItemImg.Text = unreaditemsimage;
        textInactiveImg.Text = inactiveimage;
        textImgAlt.Text = imgalt;

        // Only the exact string "true" checks the box; any other value, including an empty one,
        // leaves it unchecked.
        if (hideelement == "true")
        {
            chkHide.Checked = true;
        }
        else
        {
            chkHide.Checked = false;
        }

        imgDel.Visible = false;

        // The back link is set only when editing a form or a search form, not a result set or
        // quick-info form.
        if (textRessetH.Text == "" && textQukInfoH.Text =="") {

            if (textFormH.Text != "") {

                // The back link carries form, request class and brand, while NavigateBack
                // redirects with form and request class only.
                imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text + "&brand=" + textBrandH.Text;

                // On the request and problem forms, only these seven system buttons may show as a
                // tab; the change form also allows sys_button15. The check here has to match the
                // one in UpdateField, or the box is
                // shown but ignored, or hidden but applied.
                if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest") {
                    if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5" || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7" || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13" || textEleH.Text == "sys_button14") {
                        lbOnTab.Visible = true;
                        chkOnTab.Visible = true;
                        if (ontab == "true") {
                            chkOnTab.Checked = true;
                        } else {
                            chkOnTab.Checked = false;
                        }
                    }
                } else if (textFormH.Text == "problem") {
                    if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5" || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7" || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13" || textEleH.Text == "sys_button14") {
                        lbOnTab.Visible = true;
                        chkOnTab.Visible = true;
                        if (ontab == "true") {
                            chkOnTab.Checked = true;
                        } else {
                            chkOnTab.Checked = false;
                        }
                    }
                } else if (textFormH.Text == "change") {
                    if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5" || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7" || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13" || textEleH.Text == "sys_button14" || textEleH.Text == "sys_button15") {
                        lbOnTab.Visible = true;
                        chkOnTab.Visible = true;
                        if (ontab == "true") {
                            chkOnTab.Checked = true;
                        } else {
                            chkOnTab.Checked = false;
                        }
                    }
                }

            } else if (textSrchFormH.Text != "") {
                imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
            } 

        }

        if (textEleH.Text != "") {
            imgDel.Visible = false;
        }

    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e) {

        UpdateField();
        if (!SaveXML()) {
            // On failure the page stays open with an alert, and the edited values stay in the
            // controls so the save can be tried again.
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }

        NavigateBack();
    }

    /// <summary>
    /// Returns the smallest non-negative integer, as a string, that no child of the root uses as
    /// its ontaborder. Example: stored values "0", "1" and "3" give "2"; with none stored it
    /// returns "0". Values are compared as strings, so a stored "01" does not take the slot of 1.
    /// </summary>
    public string GetEmptyOnTabOrder() {

        Hashtable ht = new Hashtable();

        string strOnTabOrder;

        foreach (XmlElement el in xmlForm.DocumentElement.ChildNodes) {

            strOnTabOrder = LayUtil.GetAttribute(el, "ontaborder");
            if (strOnTabOrder != "") {
                ht[strOnTabOrder] = "true";
            }
            
        }

        // Counts up from 0 and returns at the first number missing from the used set; with n
        // distinct values stored, a gap exists among 0..n, so it stops within n+1 steps.
        for (int i = 0; i < int.MaxValue; i++) {
            if (ht[i.ToString()] == null) {
                return i.ToString();
            }
        }

        return "";

    }

    /// <summary>
    /// Copies the editing controls into the element named by textEleH, in the in-memory document
    /// only; SaveXML must run afterwards to store it. It returns at once when no element is named.
    /// </summary>
    private void UpdateField() {

        if (textEleH.Text == "") {
            return;
        }

        string ontaborder, ontaborder2, ontaborder3;

        foreach (XmlElement el in xmlForm.DocumentElement.ChildNodes) {

            if (el.Name == textEleH.Text) {

                el.InnerText = textCaption.Text;    

                LayUtil.SetAttribute(el, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(el, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(el, "color", textFieldColor.Text);

                // Position values that are not numeric, including empty ones, are stored as "1";
                // e.g. a left of "abc" is saved as "1".
                if (LayUtil.IsNumeric(textLeft.Text)) {
                    LayUtil.SetAttribute(el, "left", textLeft.Text);
                } else {
                    LayUtil.SetAttribute(el, "left", "1");
                }

                if (LayUtil.IsNumeric(textTop.Text)) {
                    LayUtil.SetAttribute(el, "top", textTop.Text);
                } else {
                    LayUtil.SetAttribute(el, "top", "1");
                }

                LayUtil.SetAttribute(el, "image", textImg.Text);
                LayUtil.SetAttribute(el, "hasitemsimage", textItemImg.Text);
                LayUtil.SetAttribute(el, "inactiveimage", textInactiveImg.Text);
                LayUtil.SetAttribute(el, "imagealt", textImgAlt.Text);

                // The unread-items image is written only for sys_button7; for other buttons that
                // box's value is not stored.
                if (textEleH.Text == "sys_button7") {
                    LayUtil.SetAttribute(el, "buttonhasunreaditemsimg", textUnRdItemImg.Text);
                }

                if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest") {
                    if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5" || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7" || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13" || textEleH.Text == "sys_button14") {
                        // Checking the box keeps an existing ontaborder and assigns the first free
                        // one only when none is set. Unchecking sets ontab to false but leaves
                        // ontaborder on the element.
                        if (chkOnTab.Checked) {
                            LayUtil.SetAttribute(el, "ontab", "true");
                            ontaborder = LayUtil.GetAttribute(el, "ontaborder");
                            if (ontaborder == "") {
                                LayUtil.SetAttribute(el, "ontaborder", GetEmptyOnTabOrder());
                            }
                        } else {
                            LayUtil.SetAttribute(el, "ontab", "false");
                        }
                    }
                } else if (textFormH.Text == "problem") {
                    if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5" || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7" || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13" || textEleH.Text == "sys_button14") {
                        if (chkOnTab.Checked) {
                            LayUtil.SetAttribute(el, "ontab", "true");
                            ontaborder2 = LayUtil.GetAttribute(el, "ontaborder");
                            if (ontaborder2 == "") {
                                LayUtil.SetAttribute(el, "ontaborder", GetEmptyOnTabOrder());
                            }
                        } else {
                            LayUtil.SetAttribute(el, "ontab", "false");
                        }
                    }
                } else if (textFormH.Text == "change") {
                    // The change form also accepts sys_button15 here, and InitCtrl shows the box
                    // for it too.
                    if (textEleH.Text == "sys_button3" || textEleH.Text == "sys_button5" || textEleH.Text == "sys_button6" || textEleH.Text == "sys_button7" || textEleH.Text == "sys_button12" || textEleH.Text == "sys_button13" || textEleH.Text == "sys_button14" || textEleH.Text == "sys_button15") {
                        if (chkOnTab.Checked) {
                            LayUtil.SetAttribute(el, "ontab", "true");
                            ontaborder3 = LayUtil.GetAttribute(el, "ontaborder");
                            if (ontaborder3 == "") {
                                LayUtil.SetAttribute(el, "ontaborder", GetEmptyOnTabOrder());
                            }
                        } else {
                            LayUtil.SetAttribute(el, "ontab", "false");
                        }
                    }
                }
        
                if (chkHide.Checked)
                {
                    LayUtil.SetAttribute(el, "hide", "true");
                } else {
                    LayUtil.SetAttribute(el, "hide", "false");
                }

                // Stops after the first matching element, so only one element is changed even if
                // names repeat.
                break;

            }

        }

    }

    /// <summary>
    /// Chooses the store from the first non-empty context, in the order form, quick info, result
    /// set, search form, and passes the XML of the whole document. With no context set, nothing is
    /// saved and it returns true.
    /// </summary>
    public bool SaveXML() {
        
        if (textFormH.Text != "") {

            return FormDesignerDA.SaveFormXML(textFormH.Text, textReqClassH.Text, xmlForm.InnerXml);

        } else if (textQukInfoH.Text != "") {

            return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml);

        } else if (textRessetH.Text != "") {

            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);

        } else if (textSrchFormH.Text != "") {

            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);

        } 

        return true;

    }

    /// <summary>
    /// Removes the first child named by textEleH, saves and navigates back; the save result is not
    /// checked, so the page is left even if saving fails.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e) {

        if (textEleH.Text != "") {

            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes) {
                if (node.Name == textEleH.Text) {
                    // Breaking right after RemoveChild matters because the child list is being
                    // enumerated and changes once a node is removed.
                    xmlForm.DocumentElement.RemoveChild(node);
                    break;
                }
            }

            SaveXML();

        }

        NavigateBack();
    }

    /// <summary>
    /// Redirects to the form designer or the search form designer; when neither context is set, no
    /// redirect happens and the current response continues.
    /// </summary>
    private void NavigateBack() {

        if (textFormH.Text != "") {
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);
        } else if (textSrchFormH.Text != "") {
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);
        }

    }

}
