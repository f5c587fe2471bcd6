/*
 * Lets an administrator add, edit or delete one hyperlink element inside a form-layout XML
 * document and then store the document again. Page_Load checks the admin login and loads the XML
 * on every request, while InitCtrl fills the controls only on first display and copies the
 * query-string keys into hidden text boxes. Later postbacks read those boxes to tell which
 * designer and owner the XML belongs to. Saving either rewrites the element named by the "element"
 * key or adds a new hyperlinkN element, then SaveXML picks a store from the same keys and
 * NavigateBack redirects to the matching designer.
 */
using System;
using System.Data;
using System.Collections;
using System.Xml;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Web.UI;
using ActiveUp.Net.Mail;

public partial class Admin_FormEditHyperLink : System.Web.UI.Page
{
    /// <summary>
    /// Reassigned in every Page_Load through MyInit, so a change made in a click handler only lasts
    /// if SaveXML stores it before the request ends.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    /// <summary>
    /// MyInit runs on postbacks too because the save and delete handlers need xmlForm, but the
    /// controls are filled only on the first request so the values the user typed are not
    /// overwritten before the click handlers read them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session,Response);

        MyInit();
        
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }


    private void MyInit()
    {
        LayUtil.SetFont(this.form1, Application);

        // Session["User"] must be set here, or ToString throws a NullReferenceException.
        xmlForm = FormXMLUtil.LoadXML(Request,Session["User"].ToString());

    }

    private void InitCtrl()
    {

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // The click handlers read these hidden boxes rather than the query string for most keys,
        // so the context set on first display is what decides the save target and the return page.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");

        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");


        //init default value
        string sHLCaption = "HyperLink";
        // These defaults describe a brand new hyperlink; Application["appfont"] and
        // Application["appdeffontpx"] must be set or ToString throws.
        string sFontFamily = Application["appfont"].ToString();

        string sFontSize = Application["appdeffontpx"].ToString();
        string sColor = "#000000";
        string sTarget = "_blank";
        string sUrl = "http://";
        string sImage = "";
        string sImageAlt = "";
        string sLeft = "";
        string sTop = "";

        // With an element name, the defaults are replaced by that element's caption and
        // attributes; if no child has the name the defaults stay, and if several share it the last
        // one wins because the loop does not break.
        if(textEleH.Text != "")
        {
            foreach(XmlNode childNode in xmlForm.DocumentElement.ChildNodes)
            {
                if (childNode.Name == textEleH.Text)
                {
                    sHLCaption = childNode.InnerText;
                    sFontFamily = LayUtil.GetAttribute(childNode, "font-family");
                    sFontSize = LayUtil.GetAttribute(childNode, "font-size");
                    sColor = LayUtil.GetAttribute(childNode, "color");
                    sTarget = LayUtil.GetAttribute(childNode, "target");
                    sUrl = LayUtil.GetAttribute(childNode, "url");
                    sImage = LayUtil.GetAttribute(childNode, "image");
                    sImageAlt = LayUtil.GetAttribute(childNode, "imagealt");
                    sLeft = LayUtil.GetAttribute(childNode, "left");
                    sTop = LayUtil.GetAttribute(childNode, "top");
                }
            }
        }

        textCaption.Text = sHLCaption;
        textLeft.Text = sLeft;
        textTop.Text = sTop;

        
        
        ddFont.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem itmFont;

        itmFont = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(itmFont);
        itmFont = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
        ddFont.Items.Add(itmFont);
        itmFont = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(itmFont);
        itmFont = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(itmFont);

        // The stored font-family is only shown as selected when it matches one of the four values
        // added above.
        ddFont.SelectedValue = sFontFamily;

        // Adds sizes 8 through 27; the bound j < 28 leaves 28 out.
        for (int j = 8; j < 28; j++)
        {
            Infragistics.Web.UI.ListControls.DropDownItem iItem =
                new Infragistics.Web.UI.ListControls.DropDownItem(j.ToString(), j.ToString());
            ddFontSize.Items.Add(iItem);
        }

        ddFontSize.SelectedValue = sFontSize;


        ddHLTar.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem itmTrg;

        // "In Frame" carries an empty value, so it cannot be picked through SelectedValue; the
        // empty-target case below selects it by index 2 instead.
        itmTrg = new Infragistics.Web.UI.ListControls.DropDownItem("In New Window", "_blank");
        ddHLTar.Items.Add(itmTrg);
        itmTrg = new Infragistics.Web.UI.ListControls.DropDownItem("Replace", "_top");
        ddHLTar.Items.Add(itmTrg);
        itmTrg = new Infragistics.Web.UI.ListControls.DropDownItem("In Frame", "");
        ddHLTar.Items.Add(itmTrg);

        if (sTarget == "")
        {
            ddHLTar.SelectedItemIndex = 2;
        }
        else
        {
            ddHLTar.SelectedValue = sTarget;
        }

        textURL.Text = sUrl;

        //set color in textbox
        textFieldColor.Style.Add("background-color", sColor);
        textFieldColor.Style.Add("color", sColor);
        textFieldColor.Text = sColor;

        // The color picker starts on the same color, parsed from the string by
        // LayUtil.GetColorFrmStr.
        cpField.SelectedColor = LayUtil.GetColorFrmStr(sColor);

        textHLImg.Text = sImage;
        textHLImgTxt.Text = sImageAlt;

        // Delete is hidden for a new hyperlink and shown further down only when an existing
        // element is being edited.
        imgDel.Visible = false;
        // A result set goes back to the result-set designer.
        if (textRessetH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + LayUtil.GetQueryString(Request, "global") + "&resultset=" + textRessetH.Text;
        }
        else
        {
            // Without a result set the order is quick info, then form, then search form; with none
            // set PostBackUrl is left unchanged.
            if (textQukInfoH.Text != "")
            {
                imgBack.PostBackUrl = "FormDesignerQuk.aspx?quickinfo=" + textQukInfoH.Text;
            }
            else if (textFormH.Text != "")
            {
                imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text +
                    "&brand=" + textBrandH.Text;
            }
            else if (textSrchFormH.Text != "")
            {
                imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
            }
        }

        if (textEleH.Text != "")
        {
            imgDel.Visible = true;
        }
    }


    /// <summary>
    /// The element name decides between update and add; on a failed save an alert is registered and
    /// the method returns, so the user stays on this page instead of being redirected.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            UpdateField();
        }
        else
        {
            AddField();
        }

        if (!SaveXML())
        {
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }

        NavigateBack();

    }

    /// <summary>
    /// New names continue from the highest numeric suffix, not the count: children hyperlink1,
    /// hyperlink3 and hyperlinkX give a maximum of 3, so the new element is hyperlink4 and gaps are
    /// never reused.
    /// </summary>
    private void AddField()
    {
        int iFieldCnt = 0;

        foreach (XmlElement childNode in xmlForm.DocumentElement.ChildNodes)
        {
            // The length check comes first so Substring(0, 9) cannot throw on a shorter name such
            // as "label1".
            if (childNode.Name.Length >= 9 && childNode.Name.Substring(0, 9) == "hyperlink")
            {
                // The suffix must be non-empty and pass LayUtil.IsNumeric; a plain "hyperlink"
                // element does not count.
                if (childNode.Name.Length >= 10 && LayUtil.IsNumeric(childNode.Name.Substring(9)))
                {
                    int iNum = int.Parse(childNode.Name.Substring(9));
                    if (iNum > iFieldCnt)
                    {
                        iFieldCnt = iNum;
                    }
                }
            }
        }

        iFieldCnt++;

        XmlElement myNewElement = xmlForm.CreateElement("hyperlink" + iFieldCnt.ToString());
        myNewElement.InnerText = textCaption.Text;

        LayUtil.SetAttribute(myNewElement, "font-family", ddFont.SelectedValue);
        LayUtil.SetAttribute(myNewElement, "font-size", ddFontSize.SelectedValue);

        //text color
        LayUtil.SetAttribute(myNewElement, "color", textFieldColor.Text);

        //target frame or window
        LayUtil.SetAttribute(myNewElement, "target", ddHLTar.SelectedValue);

        //hyper link url
        LayUtil.SetAttribute(myNewElement, "url", textURL.Text);

        //image
        LayUtil.SetAttribute(myNewElement, "image", textHLImg.Text);
        //alt text
        LayUtil.SetAttribute(myNewElement, "imagealt", textHLImgTxt.Text);


        // A left or top value that is not numeric, including an empty box, is stored as "1".
        if (LayUtil.IsNumeric(textLeft.Text))
        {
            LayUtil.SetAttribute(myNewElement, "left", textLeft.Text);
        }
        else
        {
            LayUtil.SetAttribute(myNewElement, "left", "1");
        }


        if (LayUtil.IsNumeric(textTop.Text))
        {
            LayUtil.SetAttribute(myNewElement, "top", textTop.Text);
        }
        else
        {
            LayUtil.SetAttribute(myNewElement, "top", "1");
        }

        // GetElementsByTagName searches all descendants, so the new element goes before the first
        // sys_button1 found; with none it is appended as the last child.
        XmlNodeList xnList = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
        if (xnList.Count > 0)
        {
            xmlForm.DocumentElement.InsertBefore(myNewElement, xnList[0]);
        }
        else
        {
            xmlForm.DocumentElement.AppendChild(myNewElement);
        }

    }


    /// <summary>
    /// Only the first child with the element name is changed, because of the break at the end; left
    /// and top fall back to "1" in the same way as in AddField.
    /// </summary>
    private void UpdateField()
    {
        if (textEleH.Text == "")
        {
            return;
        }

        foreach (XmlElement childNode in xmlForm.DocumentElement.ChildNodes)
        {
            if (childNode.Name == textEleH.Text)
            {
                childNode.InnerText = textCaption.Text;

                LayUtil.SetAttribute(childNode, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(childNode, "font-size", ddFontSize.SelectedValue);

                //text color
                LayUtil.SetAttribute(childNode, "color", textFieldColor.Text);

                //target frame or window
                LayUtil.SetAttribute(childNode , "target" , ddHLTar.SelectedValue) ;

                //hyper link url
                LayUtil.SetAttribute(childNode, "url", textURL.Text);

                //image
                LayUtil.SetAttribute(childNode, "image", textHLImg.Text);
                //alt text
                LayUtil.SetAttribute(childNode, "imagealt", textHLImgTxt.Text);


                if (LayUtil.IsNumeric(textLeft.Text))
                {
                    LayUtil.SetAttribute(childNode, "left", textLeft.Text);
                }
                else
                {
                    LayUtil.SetAttribute(childNode, "left", "1");
                }


                if (LayUtil.IsNumeric(textTop.Text))
                {
                    LayUtil.SetAttribute(childNode, "top", textTop.Text);
                }
                else
                {
                    LayUtil.SetAttribute(childNode, "top", "1");
                }

                break;
            }
        }
    }


    /// <summary>
    /// The store is chosen by the first key set, in the order form, quick info, result set, search
    /// form. For a form, a request class selects the class store; otherwise a non-empty brand in
    /// the query string selects the banner store, else the plain form store. The result-set store
    /// is keyed by the current user as well. With no key set nothing is stored and true is
    /// returned, so the caller still navigates back.
    /// </summary>
    public bool SaveXML()
    {
        if (textFormH.Text != "")
        {
            if (textReqClassH.Text == "")
            {
                if (LayUtil.GetQueryString(Request, "brand").Length == 0)
                {
                    return FormDesignerBR.SaveFormXML(LayUtil.GetQueryString(Request, "form"),
                        xmlForm.InnerXml);
                }
                else
                {
                    return FormDesignerBR.SaveBannerFormXML(LayUtil.GetQueryString(Request, "form"),
                        LayUtil.GetQueryString(Request, "brand"), xmlForm.InnerXml);
                }
            }
            else
            {
                return FormDesignerBR.SaveClassFormXML(textFormH.Text, textReqClassH.Text,
                xmlForm.InnerXml);
            }
        }
        else if (textQukInfoH.Text != "")
        {
            return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text,
                xmlForm.InnerXml);
        }
        else if (textRessetH.Text != "")
        {
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text,
                Session["User"].ToString(), xmlForm.InnerXml);
        }
        else if (textSrchFormH.Text != "")
        {
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        else
        {
            return true;
        }


    }


    /// <summary>
    /// Removes the first child with the element name and saves the document; without an element
    /// name nothing changes and the user is only sent back.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode childNode in xmlForm.DocumentElement.ChildNodes)
            {
                if (childNode.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(childNode);
                    // Stops the loop right after removal, so the child list is not walked further
                    // after it has changed.
                    break;
                }
            }

            SaveXML();
        }

        NavigateBack();
    }


    /// <summary>
    /// Checks the search form before quick info, which is the opposite of the back button's order.
    /// A result set goes back to the result-set designer. With none of these set, no redirect
    /// happens and the page renders again.
    /// </summary>
    private void NavigateBack()
    {
        // The form branch passes reqclass and brand along so FormDesigner reopens the same class
        // or brand variant that was edited.
        if (textFormH.Text != "")
        {
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text +
                        "&reqclass=" + textReqClassH.Text + "&brand=" + textBrandH.Text);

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
            Response.Redirect("FormDesignerResultSet.aspx?global=" + LayUtil.GetQueryString(Request, "global") + "&resultset=" + textRessetH.Text);
        }

    }
}
