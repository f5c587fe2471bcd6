/*
 * Lets an admin edit the caption, font, size, tab order and position of one element in a form
 * layout held as XML. On every request the layout is reloaded for the session user. On first load,
 * the element named in the query string is read into the controls, and the query values are kept
 * in hidden text boxes so they survive postbacks. Saving writes the control values back into the
 * matching XML element and stores the whole document through the store chosen by which hidden
 * value is set. On success it redirects to the designer page it came from.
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
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.WebDataInput;
using Infragistics.WebUI.WebDataInput.DataFilter;
using Infragistics.WebUI.UltraWebToolbar;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;

public partial class FormEditTab : System.Web.UI.Page
{
    /// <summary>
    /// Layout document rebuilt by MyInit on every request, so changes made by UpdateTree persist
    /// only if SaveXML stores them during the same postback.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        // MyInit runs before the postback check because xmlForm is not kept between requests and
        // imgSave_Click needs it loaded.
        MyInit();
        if (!IsPostBack)
        {
            // Controls are filled only on first load so that a postback keeps what the user typed.
            InitCtrl();
        }
    }
    void MyInit()
    {

        // Session["User"] is expected to be set here, since ToString on a missing entry would
        // throw.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());

        LayUtil.SetFont(form1, Application);
    }
    void InitCtrl()
    {
        // Query values go into hidden text boxes because postback handlers such as UpdateTree and
        // SaveXML read them from these boxes, not from the query string.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");

        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");


        string strCaption, strFont, strFontSize;
        string strHeight, strInd;
        string strLeft, strTop, strWidth;

        strCaption = "";
        // Defaults used when no element matches are the application font and size, with empty
        // caption, position and size.
        strFont = Application["appfont"].ToString();
        strFontSize = Application["appdeffontpx"].ToString();
        strHeight = "";
        strInd = "";
        strLeft = "";
        strTop = "";
        strWidth = "";
        if (textEleH.Text != "")
        {
            // Only direct children of the root are searched, and the loop does not stop at a
            // match, so if two children share the name the last one's attributes are shown.
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == textEleH.Text)
                {
                    strCaption = LayUtil.GetAttribute(node, "caption");
                    strFont = LayUtil.GetAttribute(node, "font-family");
                    strFontSize = LayUtil.GetAttribute(node, "font-size");
                    strHeight = LayUtil.GetAttribute(node, "height");
                    strWidth = LayUtil.GetAttribute(node, "width");
                    strInd = LayUtil.GetAttribute(node, "tabindex");
                    strLeft = LayUtil.GetAttribute(node, "left");
                    strTop = LayUtil.GetAttribute(node, "top");
                }
            }
        }

        textCaption.Text = strCaption;
        textLeft.Text = strLeft;
        textTop.Text = strTop;

        ddFont.Items.Clear();
        DropDownItem ddItem;
        ddItem = new DropDownItem("Verdana","Verdana");
        ddFont.Items.Add(ddItem);
        ddItem = new DropDownItem("Arial", "Arial");
        ddFont.Items.Add(ddItem);
        ddItem = new DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(ddItem);
        ddItem = new DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(ddItem);
        ddFont.SelectedValue = strFont;
        // Offers font sizes 8 through 20, since the loop stops before 21.
        for (int i = 8; i < 21; i++)
        {
            ddItem = new DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(ddItem);
        }
        ddFontSize.SelectedValue = strFontSize;
        textInd.Text = strInd;
        textHeight.Text = strHeight;
        textWidth.Text = strWidth;


        imgDel.Visible = false;

        // The back link targets the form designer when a form is given, otherwise the search-form
        // designer; with neither set, PostBackUrl keeps whatever the markup gave it.
        if (textFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text;
        }
        else if (textSrchFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
        }
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // The tree must be updated first because SaveXML serializes xmlForm as it stands, and the
        // redirect happens only when the save reports success.
        UpdateTree();
        if (SaveXML())
        {
            NavigateBack();
        }
    }
    void UpdateTree()
    {
        // The foreach casts every child of the root to XmlElement, so the root's children are
        // expected to be elements only; a comment node there would throw InvalidCastException.
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            if (node.Name == textEleH.Text)
            {
                LayUtil.SetAttribute(node, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(node, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(node, "caption", textCaption.Text);
                LayUtil.SetAttribute(node, "tabindex", textInd.Text);
                LayUtil.SetAttribute(node, "height", textHeight.Text);
                LayUtil.SetAttribute(node, "width", textWidth.Text);

                // Left and top fall back to "1" when LayUtil.IsNumeric rejects the text, so typing
                // "abc" into the left box stores left="1".
                if (LayUtil.IsNumeric(textLeft.Text))
                {
                    LayUtil.SetAttribute(node, "left", textLeft.Text);
                }
                else
                {
                    LayUtil.SetAttribute(node, "left", "1");
                }
                if (LayUtil.IsNumeric(textTop.Text))
                {
                    LayUtil.SetAttribute(node, "top", textTop.Text);
                }
                else
                {
                    LayUtil.SetAttribute(node, "top", "1");
                }
                // Unlike the loop in InitCtrl, only the first matching element is updated.
                break;
            }
        }
    }
    /// <summary>
    /// Picks one save target by priority: form, then quick-info, then result set, then search form,
    /// and the first non-empty hidden value wins. With none set, nothing is saved and true is
    /// returned, so imgSave_Click still calls NavigateBack.
    /// </summary>
    public bool SaveXML()
    {
        bool blnRes = true;
        if (textFormH.Text != "")
        {
            blnRes = FormDesignerDA.SaveFormXML(textFormH.Text, textReqClassH.Text, xmlForm.InnerXml);
        }
        else if (textQukInfoH.Text != "")
        {
            blnRes = FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml);
        }
        else if (textRessetH.Text != "")
        {
            // Result-set layouts are stored per user, keyed by the current session user.
            blnRes = FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }
        else if (textSrchFormH.Text != "")
        {
            blnRes = FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        return blnRes;
    }
    /// <summary>
    /// Follows the same choice as the back link in InitCtrl; when only a quick-info or result-set
    /// value is set, neither branch applies and the page stays where it is.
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
    }
}
