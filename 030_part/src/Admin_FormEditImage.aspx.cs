/*
 * Edits or adds one image element in a form-layout XML document loaded for the signed-in user,
 * then saves the document back to the store it came from and returns to the matching designer
 * page. On first load InitCtrl copies the query-string keys into hidden text boxes, so later
 * postbacks still know which form, quick-info, result set or search form is being edited. It also
 * fills the editor from the element named by the element key. Every request reloads the XML in
 * MyInit, so the Save and Delete handlers act on a fresh copy. Save routes to UpdateField or
 * AddField, then calls SaveXML and NavigateBack in that order.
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
using Telerik.Web.UI;
using Infragistics.Web.UI.ListControls;

public class Admin_FormEditImage : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label Label2;
    protected TextBox textImgSrc;
    protected Label Label3;
    protected TextBox textLeft;
    protected Label Label13;
    protected Label Label4;
    protected TextBox textTop;
    protected Label Label9;
    protected Label Label5;
    protected TextBox textWidth;
    protected Label Label10;
    protected Label Label6;
    protected TextBox textHeight;
    protected Label Label11;
    protected Label Label1;
    protected RadioButton radioMTLayer;
    protected Label Label8;
    protected RadioButton radioBRFront;
    protected Label Label7;
    protected RadioButton radioSDBack;
    protected Label lbMSG;
    protected ImageButton imgBack;
    protected ImageButton imgDel;
    protected ImageButton imgSave;
    protected Label lbInfo;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    /// <summary>
    /// These hidden boxes hold the query-string keys captured on first load; later routing
    /// decisions (save target, back link, redirect) read them because InitCtrl does not run again
    /// on postback.
    /// </summary>
    protected TextBox textSrchFormH;
    protected TextBox textFormH;
    protected TextBox textReqClassH;
    protected TextBox textEleH;
    protected TextBox textFieldH;
    protected TextBox textQukInfoH;
    protected TextBox textRessetH;
    protected TextBox textBrandH;
    protected TextBox textGlobalH;
    protected TextBox textImgID;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected RadWindow ExplorerWindow;
    protected HtmlForm form1;

    #region Initialization
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // The admin login check runs before MyInit, so no form XML is loaded for a caller who
        // fails it.
        LayUtil.CheckLoginAdmin(Session, Response);

        // MyInit runs on every request, postbacks included, so xmlForm is set before any click
        // handler uses it; control values are only filled on the first request so posted-back
        // edits are not overwritten.
        MyInit();
        if (!IsPostBack)
        {
            InitCtrl();
        }

    }

    /// <summary>
    /// Layout document for the current request; the root's direct children are the form's elements,
    /// each identified by its tag name.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;//Field list DataSet
    public System.Collections.Hashtable htROUser;
    private void MyInit()
    {
        // Needs Session["User"] to be present, since ToString is called on it directly.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        LayUtil.SetFont(this.form1, this.Application);
    }

    private void InitCtrl()
    {
        #region Create Dialog Window
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");

        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");
        textGlobalH.Text = LayUtil.GetQueryString(Request, "global"); //for ResultSet
        string sImgSrc = "";
        string sLeft = "";
        string sTop = "";
        string sWidth = "";
        string sHeight = "";
        // With no element key the editor starts empty, which is the add-new-image case.
        if (textEleH.Text != "")
        {
            // Only the root's direct children are scanned and there is no break, so if several
            // share the name the last one supplies the values.
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == textEleH.Text)
                {
                    // The image path is the element's text; position and size are attributes on
                    // the element.
                    sImgSrc = node.InnerText;
                    sLeft = LayUtil.GetAttribute(node, "left");
                    sTop = LayUtil.GetAttribute(node, "top");
                    sWidth = LayUtil.GetAttribute(node, "width");
                    sHeight = LayUtil.GetAttribute(node, "height");
                }
            }
        }
        textImgSrc.Text = sImgSrc;
        textLeft.Text = sLeft;
        textTop.Text = sTop;
        textWidth.Text = sWidth;
        textHeight.Text = sHeight;
        // Delete is hidden by default and shown again below only when an existing element is being
        // edited, since a new image has nothing to remove.
        imgDel.Visible = false;

        DropDownItem ddi;
        // The back link uses the first non-empty key in the order result set, quick info, form,
        // search form; with none set, PostBackUrl is left as it was.
        if (textRessetH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text;
        }
        else if (textQukInfoH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerQuk.aspx?quickinfo=" + textQukInfoH.Text;
        }
        else if (textFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text + "&brand=" + textBrandH.Text;
        }
        else if (textSrchFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
        }
        if (textEleH.Text != "")
            imgDel.Visible = true;
        #endregion
    }
    #endregion

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // A non-empty element key means the image already exists and is changed; an empty key
        // means a new image is added.
        if (textEleH.Text != "")
            UpdateField();
        else
            AddField();

        SaveXML();
        NavigateBack();
    }

    /// <summary>
    /// Builds an image element from the editor values and inserts it into the root according to the
    /// layer radio buttons. With no element key it generates a new name; with a key (the re-add
    /// path from UpdateField) it reuses that name so the element keeps its identity.
    /// </summary>
    private void AddField()
    {
        XmlElement xmlEle;
        if (textEleH.Text == "")
        {
            int newElementNo = 0;
            foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
            {
                // Example: children image2, image7 and textbox give a highest number of 7, so the
                // new element is image8; a bare "image" is skipped by the length check, and with
                // no numbered images the result is image1.
                if (node.Name.Length >= 5 && node.Name.Substring(0, 5) == "image")//contain 5 chars "image"
                {
                    if (node.Name.Length >= 6 && LayUtil.IsNumeric(node.Name.Substring(5)))//contain more than 5 chars and it is an image name
                    {
                        int tmpNum = Int32.Parse(node.Name.Substring(5));
                        if (tmpNum > newElementNo) newElementNo = tmpNum;
                    }
                }
            }
            newElementNo += 1;
            xmlEle = xmlForm.CreateElement("image" + newElementNo.ToString());
        }//if the new field is not equal to "" then it is update
        else
        {
            xmlEle = xmlForm.CreateElement(textEleH.Text);
        }

        // An empty path falls back to x.gif, so the element text is never empty.
        if (textImgSrc.Text != "") xmlEle.InnerText = textImgSrc.Text; else xmlEle.InnerText = "x.gif";

        // Left and top default to 1 when not numeric, whereas width and height are stored as empty
        // strings, leaving the size unset.
        if (LayUtil.IsNumeric(textLeft.Text)) LayUtil.SetAttribute(xmlEle, "left", textLeft.Text); else LayUtil.SetAttribute(xmlEle, "left", "1");
        if (LayUtil.IsNumeric(textTop.Text)) LayUtil.SetAttribute(xmlEle, "top", textTop.Text); else LayUtil.SetAttribute(xmlEle, "top", "1");
        if (LayUtil.IsNumeric(textWidth.Text)) LayUtil.SetAttribute(xmlEle, "width", textWidth.Text); else LayUtil.SetAttribute(xmlEle, "width", "");
        if (LayUtil.IsNumeric(textHeight.Text)) LayUtil.SetAttribute(xmlEle, "height", textHeight.Text); else LayUtil.SetAttribute(xmlEle, "height", "");

        // The back layer puts the element first among the root's children, unless the first child
        // has empty content, in which case it is appended.
        if (radioSDBack.Checked)
        {
            //only add before fist element if there is images already there
            if (xmlForm.DocumentElement.FirstChild.InnerXml != "")
            {
                xmlForm.DocumentElement.InsertBefore(xmlEle, xmlForm.DocumentElement.FirstChild);
            }
            else //if no images exist the don't insert as first element only append to list
            {
                xmlForm.DocumentElement.AppendChild(xmlEle);
            }
        }
        else//front of button
        {
            // The front layer places the image just before the first sys_button1 element;
            // GetElementsByTagName searches all descendants, not only direct children, and with no
            // match the image is appended at the end.
            XmlNodeList nodeList = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
            if (nodeList.Count > 0)
                xmlForm.DocumentElement.InsertBefore(xmlEle, nodeList[0]);
            else
                xmlForm.DocumentElement.AppendChild(xmlEle);
        }
    }

    /// <summary>
    /// In the middle-layer case the element is edited in place and keeps its position. For front or
    /// back it is removed and rebuilt by AddField, which places it according to the chosen layer.
    /// Both loops act on the first name match only.
    /// </summary>
    private void UpdateField()
    {
        if (textEleH.Text == "") return;
        XmlElement xmlEle;

        if (radioMTLayer.Checked)
        {
            foreach (XmlElement nodeItem in xmlForm.DocumentElement.ChildNodes)//tags
            {
                xmlEle = nodeItem;
                if (xmlEle.Name == textEleH.Text)
                {
                    if (textImgSrc.Text != "") xmlEle.InnerText = textImgSrc.Text; else xmlEle.InnerText = "x.gif";

                    if (LayUtil.IsNumeric(textLeft.Text)) LayUtil.SetAttribute(xmlEle, "left", textLeft.Text); else LayUtil.SetAttribute(xmlEle, "left", "1");
                    if (LayUtil.IsNumeric(textTop.Text)) LayUtil.SetAttribute(xmlEle, "top", textTop.Text); else LayUtil.SetAttribute(xmlEle, "top", "1");
                    if (LayUtil.IsNumeric(textWidth.Text)) LayUtil.SetAttribute(xmlEle, "width", textWidth.Text); else LayUtil.SetAttribute(xmlEle, "width", "");
                    if (LayUtil.IsNumeric(textHeight.Text)) LayUtil.SetAttribute(xmlEle, "height", textHeight.Text); else LayUtil.SetAttribute(xmlEle, "height", "");

                    break;
                }
            }
        }//if layer changes then add back
        else
        {
            foreach (XmlElement nodeItem in xmlForm.DocumentElement.ChildNodes)
            {
                xmlEle = (XmlElement)nodeItem;
                if (xmlEle.Name == textEleH.Text)
                {
                    // The break that follows is needed because the child list has just changed, so
                    // continuing the foreach over it would not be reliable.
                    xmlForm.DocumentElement.RemoveChild(xmlEle);
                    AddField();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Picks the store from the first non-empty key in the order form, quick info, result set,
    /// search form, and passes the whole document text. A form with a request class is saved per
    /// class; without one, a brand value read from the query string selects the brand-specific
    /// save. The result set is saved per user. With no key set nothing is saved and true is
    /// returned.
    /// </summary>
    public bool SaveXML()
    {
        if (textFormH.Text != "")
        {
            if (textReqClassH.Text == "")
            {
                if (LayUtil.GetQueryString(Request, "brand").Length == 0)
                {
                    return FormDesignerBR.SaveFormXML(LayUtil.GetQueryString(Request, "form"), xmlForm.InnerXml);
                }
                else
                {
                    return FormDesignerBR.SaveBannerFormXML(LayUtil.GetQueryString(Request, "form"), LayUtil.GetQueryString(Request, "brand"), xmlForm.InnerXml);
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
    /// Removes the first direct child with the element key's name, saves, and returns; with no key
    /// it navigates back without saving.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(node);
                    break;
                }
            }
            SaveXML();
        }
        NavigateBack();
    }

    /// <summary>
    /// The redirect uses the order form, search form, quick info, result set; if none is set no
    /// redirect happens and the page simply renders again.
    /// </summary>
    private void NavigateBack()
    {
        if (textFormH.Text != "")
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text + "&brand=" + textBrandH.Text);
        else if (textSrchFormH.Text != "")
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);
        else if (textQukInfoH.Text != "")
            Response.Redirect("FormDesignerQuk.aspx?quickinfo=" + textQukInfoH.Text);
        else if (textRessetH.Text != "")
            Response.Redirect("FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text);
    }
}
