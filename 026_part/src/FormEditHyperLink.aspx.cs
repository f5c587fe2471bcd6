/*
 * Provides the editor for one hyperlink element in a form's XML layout, used to add a new link,
 * change an existing one or delete it. Page_Load checks for an admin login and reloads the form
 * XML on every request. Only on the first load does InitCtrl copy the query-string context into
 * the page's text boxes and fill the controls from the chosen element. On postback the Save and
 * Delete handlers read that context back from the text boxes, change xmlForm, and call SaveXML and
 * then NavigateBack. SaveXML and NavigateBack each pick their target from whichever context field
 * is set.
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

public partial class Admin_FormEditHyperLink : System.Web.UI.Page
{
    /// <summary>
    /// Loaded again in MyInit on every request, so each handler edits this request's copy, and
    /// nothing persists until SaveXML writes it out.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        // MyInit must run on postbacks as well, because the click handlers need xmlForm. InitCtrl
        // runs only on the first load, so the values the user posted are not overwritten by the
        // stored ones.
        MyInit();
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }
    private void MyInit()
    {
        LayUtil.SetFont(form1, Application);
        // Session["User"] must be set, or ToString throws before the XML is loaded.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
    }
    private void InitCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // The request context is copied into text boxes so that it comes back with each postback,
        // where the save and delete handlers read it.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");

        string strCaption = "HyperLink", strFont = Application["appfont"].ToString()
            , strFontSize = Application["appdeffontpx"].ToString(), strColor = "#000000";
        string strTarget="_blank", strURL = "http://", strImg = "", strImgTxt = "";
        string strLeft = "", strTop = "";
        // When an element name is given, the page is in edit mode and the stored values replace
        // the defaults. The loop has no break, so if several children share the name, the last one
        // supplies the values. If none match, the defaults stay.
        if (textEleH.Text != "")
        {
            foreach (XmlNode xn in xmlForm.DocumentElement.ChildNodes)
            {
                if (xn.Name == textEleH.Text)
                {
                    strCaption= xn.InnerText;
                    strFont = LayUtil.GetAttribute(xn, "font-family"); ;
                    strFontSize = LayUtil.GetAttribute(xn,"font-size");
                    strColor = LayUtil.GetAttribute(xn,"color");
                    strTarget = LayUtil.GetAttribute(xn,"target");
                    strURL = LayUtil.GetAttribute(xn,"url");
                    strImg = LayUtil.GetAttribute(xn,"image");
                    strImgTxt = LayUtil.GetAttribute(xn,"imagealt");
                    strLeft = LayUtil.GetAttribute(xn, "left");
                    strTop = LayUtil.GetAttribute(xn, "top");
                }
            }
        }

        textCaption.Text = strCaption;
        textLeft.Text = strLeft;
        textTop.Text = strTop;

        ddFont.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(ddItem);
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
        ddFont.Items.Add(ddItem);
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(ddItem);
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(ddItem);
        ddFont.SelectedValue = strFont;

        // Offers sizes 8 through 27, since the loop stops before 28.
        for (int i = 8; i < 28; i++)
        {
            ddItem = new Infragistics.Web.UI.ListControls.DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(ddItem);
        }
        ddFontSize.SelectedValue = strFontSize;

        ddHLTar.Items.Clear();
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("In New Window", "_blank");
        ddHLTar.Items.Add(ddItem);
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Replace", "_top");
        ddHLTar.Items.Add(ddItem);
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("In Frame", "");
        ddHLTar.Items.Add(ddItem);

        // An empty stored target matches the "In Frame" item, whose value is also empty, so index
        // 2 is selected directly. Any other target is selected by its value.
        if (strTarget == "") ddHLTar.SelectedItemIndex = 2;
        else ddHLTar.SelectedValue = strTarget;

        textURL.Text = strURL;

        // The box's background and text are both set to the colour, so it shows as a solid swatch.
        // Its Text holds the colour string that is saved.
        textFieldColor.Style.Add("background-color", strColor);
        textFieldColor.Style.Add("color", strColor);
        textFieldColor.Text = strColor;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(strColor);

        textHLImg.Text = strImg;
        textHLImgTxt.Text = strImgTxt;

        // Delete stays hidden for a new link and is shown further down only when an existing
        // element is being edited.
        imgDel.Visible = false;
        // A result set goes back to the result-set designer, as NavigateBack does.
        if (textRessetH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + LayUtil.GetQueryString(Request, "global") + "&resultset=" + textRessetH.Text;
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
        {
            imgDel.Visible = true;
        }
    }
    /// <summary>
    /// A set element name means update, otherwise add. The result of SaveXML is not checked before
    /// redirecting.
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

        SaveXML();
        NavigateBack();
    }
    /// <summary>
    /// New elements are named "hyperlink" plus one more than the highest numeric suffix already
    /// used. With hyperlink1 and hyperlink4 present, the new name is hyperlink5. With none present,
    /// it is hyperlink1.
    /// </summary>
    private void AddField()
    {
        int iEleRight = 0, iEle;
        foreach (XmlElement xn in xmlForm.DocumentElement.ChildNodes)
        {
            // A name must have at least one character after "hyperlink", and that suffix must be
            // numeric, so a bare "hyperlink" element is not counted.
            if (xn.Name.Length >= 9 && xn.Name.Substring(0, 9) == "hyperlink" && (xn.Name.Length >= 10 && LayUtil.IsNumeric(xn.Name.Substring(9))))
            {
                iEle = int.Parse(xn.Name.Substring(9));
                if (iEle > iEleRight) iEleRight = iEle;
            }
        }
        iEleRight++;

        XmlElement xEle = xmlForm.CreateElement("hyperlink" + iEleRight.ToString());
        xEle.InnerText = textCaption.Text;
        LayUtil.SetAttribute(xEle, "font-family", ddFont.SelectedValue);
        LayUtil.SetAttribute(xEle, "font-size", ddFontSize.SelectedValue);
        LayUtil.SetAttribute(xEle, "color", textFieldColor.Text);
        LayUtil.SetAttribute(xEle, "target", ddHLTar.SelectedValue);
        LayUtil.SetAttribute(xEle, "url", textURL.Text);
        LayUtil.SetAttribute(xEle, "image", textHLImg.Text);
        LayUtil.SetAttribute(xEle, "imagealt", textHLImgTxt.Text);

        // Non-numeric positions fall back to "1", both here and in UpdateField.
        if (LayUtil.IsNumeric(textLeft.Text)) LayUtil.SetAttribute(xEle, "left", textLeft.Text); else LayUtil.SetAttribute(xEle, "left", "1");
        if (LayUtil.IsNumeric(textTop.Text)) LayUtil.SetAttribute(xEle, "top", textTop.Text); else LayUtil.SetAttribute(xEle, "top", "1");

        // GetElementsByTagName searches descendants in document order, so the link goes just
        // before the first sys_button1 element found. If there is none, the link is appended as
        // the last child.
        XmlNodeList xllist = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
        if (xllist.Count > 0) xmlForm.DocumentElement.InsertBefore(xEle, xllist[0]);
        else xmlForm.DocumentElement.AppendChild(xEle);
    }
    /// <summary>
    /// Writes the same attributes as AddField, but only to the first child whose name matches,
    /// because of the break.
    /// </summary>
    private void UpdateField()
    {
        if (textEleH.Text == "") return;

        foreach (XmlElement xn in xmlForm.DocumentElement.ChildNodes)
        {
            if (xn.Name == textEleH.Text)
            {
                xn.InnerText = textCaption.Text;
                LayUtil.SetAttribute(xn, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(xn, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(xn, "color", textFieldColor.Text);
                LayUtil.SetAttribute(xn, "target", ddHLTar.SelectedValue);
                LayUtil.SetAttribute(xn, "url", textURL.Text);
                LayUtil.SetAttribute(xn, "image", textHLImg.Text);
                LayUtil.SetAttribute(xn, "imagealt", textHLImgTxt.Text);

                if (LayUtil.IsNumeric(textLeft.Text)) LayUtil.SetAttribute(xn, "left", textLeft.Text); else LayUtil.SetAttribute(xn, "left", "1");
                if (LayUtil.IsNumeric(textTop.Text)) LayUtil.SetAttribute(xn, "top", textTop.Text); else LayUtil.SetAttribute(xn, "top", "1");
                break;
            }
        }
    }
    /// <summary>
    /// The order of precedence is form, quick info, result set, then search form. For a plain form
    /// with no request class, a non-empty brand query value selects the banner store. A request
    /// class selects the class store. When no context is set, nothing is written and the method
    /// returns true.
    /// </summary>
    public bool SaveXML()
    {
        if (textFormH.Text != "")
        {
            if (textReqClassH.Text =="") {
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
    /// The break ends the enumeration right after RemoveChild, so the loop does not go on over the
    /// changed child list. The page navigates back even when no element was given.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode xn in xmlForm.DocumentElement.ChildNodes)
            {
                if (xn.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(xn);
                    break;
                }
            }

            SaveXML();
        }

        NavigateBack();
    }
    private void NavigateBack()
    {
        // The order here is form, search form, quick info, result set, which differs from the order
        // in SaveXML. When no context field is set, no redirect happens and the page simply renders
        // again.
        if (textFormH.Text != "")
        {
            // Response.Redirect(string) ends the response, so no later branch runs after a match.
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text + "&brand=" + textBrandH.Text);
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
