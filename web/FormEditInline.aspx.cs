/*
 * Lets an administrator change the font, size, tab index and position of one element in a form's
 * XML layout. Every request reloads the XML into xmlForm, but only the first request copies the
 * query string into hidden text boxes and fills the editors from the chosen element. On save,
 * UpdateData writes the editor values onto that element in memory, then SaveXML persists the whole
 * document. If saving succeeds, NavigateBack redirects to the designer page; if it fails, an alert
 * is shown and the page stays.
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

public partial class FormEditInline : System.Web.UI.Page
{
    public XmlDocument xmlForm;
    public DataSet ds;
    public System.Collections.Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        MyInit();

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    /// <summary>
    /// Runs on every request, including postbacks, so xmlForm is always loaded before imgSave_Click
    /// calls UpdateData and SaveXML.
    /// </summary>
    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());

        lbTTL.Text = "Inline " + Application["appcommentterm"] + "s";

        //Page Font
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Copies the query values into the hidden text boxes so that postbacks can read them from the
    /// controls instead of the query string.
    /// </summary>
    private void InitCtrl()
    {
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");

        // Application defaults are used only when no element is named or no child matches it. A
        // matching element replaces all eight values with its own attributes.
        string Font = Application["appfont"].ToString();
        string FontSize = Application["appdeffontpx"].ToString();
        string Height = "";
        string Size = "";
        string TabInd = "";
        string Left = "";
        string Top = "";
        string Width = "";

        //load data
        if (textEleH.Text != "")//edit
        {
            // There is no break here, so if several children share the name, the last one supplies
            // the values.
            foreach (XmlNode childNode in xmlForm.DocumentElement.ChildNodes)
            {
                if (childNode.Name == textEleH.Text)
                {
                    //get font
                    Font = LayUtil.GetAttribute(childNode, "font-family");
                    FontSize = LayUtil.GetAttribute(childNode, "font-size");
                    Height = LayUtil.GetAttribute(childNode, "height");
                    Size = LayUtil.GetAttribute(childNode, "size");
                    Width = LayUtil.GetAttribute(childNode, "width");
                    TabInd = LayUtil.GetAttribute(childNode, "tabindex");
                    Left = LayUtil.GetAttribute(childNode, "left");
                    Top = LayUtil.GetAttribute(childNode, "top");
                }
            }
        }

        textLeft.Text = Left;
        textTop.Text = Top;

        ddFont.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem i;
        i = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(i);
        i = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
        ddFont.Items.Add(i);
        i = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(i);
        i = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(i);
        ddFont.SelectedValue = Font;

        // Adds sizes 8 through 20 (k stops before 21), which is 13 entries.
        for (int k = 8; k < 21; k++)
        {
            i = new Infragistics.Web.UI.ListControls.DropDownItem(k.ToString(), k.ToString());
            ddFontSize.Items.Add(i);
        }
        ddFontSize.SelectedValue = FontSize;

        textInd.Text = TabInd;
        textSize.Text = Size;
        textWidth.Text = Width;
        textHeight.Text = Height;

        imgDel.Visible = false;
        // A form value takes precedence over a search form for the back link. For quick-info or
        // result-set edits, the link is left unchanged.
        if (textFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text;
        }
        else if (textSrchFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
        }
    }

    /// <summary>
    /// The element is changed in memory first, then the whole document is saved. The redirect
    /// happens only after a successful save.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        UpdateData();
        if (!SaveXML())
        {
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }
        NavigateBack();
    }

    /// <summary>
    /// Only the first child whose name matches is updated, because of the break. The other
    /// attributes are written exactly as typed, even when blank.
    /// </summary>
    private void UpdateData()
    {
        foreach (XmlElement childNode in xmlForm.DocumentElement.ChildNodes)
        {
            if (childNode.Name == textEleH.Text)
            {
                LayUtil.SetAttribute(childNode, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(childNode, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(childNode, "tabindex", textInd.Text);
                LayUtil.SetAttribute(childNode, "height", textHeight.Text);
                LayUtil.SetAttribute(childNode, "size", textSize.Text);
                LayUtil.SetAttribute(childNode, "width", textWidth.Text);

                // A position that is not numeric falls back to "1". For example, a left value of
                // "abc" is stored as left="1".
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
    /// Checks the hidden keys in a fixed order: form, then quick info, then result set, then search
    /// form. Only the first key that is set is used. A result-set layout is saved under the current
    /// session user. If no key is set, nothing is saved and true is returned.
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
    /// Quick-info and result-set edits have no redirect, so after saving the page just renders
    /// again.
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
