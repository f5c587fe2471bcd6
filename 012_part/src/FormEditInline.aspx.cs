/*
 * Lets an administrator edit the layout attributes of one element in a stored form XML and then
 * save it. The element name and the target store (form, quick info, result set or search form)
 * come from the query string. MyInit reloads the XML on every request, so each postback edits a
 * fresh copy. InitCtrl fills the editing controls from that element only on the first load. On
 * save, UpdateData writes the control values back into the XML, SaveXML stores it, and
 * NavigateBack returns to the matching designer page.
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
public partial class FormEditInline : System.Web.UI.Page
{
    /// <summary>
    /// Holds the form layout XML, rebuilt from storage by MyInit on every request. UpdateData and
    /// SaveXML therefore work on the copy loaded for the current postback.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs the administrator check before any XML is loaded or controls are touched.
        LayUtil.CheckLoginAdmin(Session, Response);

        // MyInit runs on postbacks too, because imgSave_Click needs xmlForm loaded before
        // UpdateData can change it.
        MyInit();
        if (IsPostBack == false)
        {
            // Controls are filled only on the first load, so on a postback they keep the user's
            // edits instead of being reset from the XML.
            InitCtrl();
        }
    }

    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        lbTTL.Text = "Inline " + Application["appcommentterm"] + "s";
        LayUtil.SetFont(form1, Application);
    }

    private void InitCtrl()
    {
        // Copies the query parameters into text boxes so they are still there on the save
        // postback, when the later methods read them instead of the query string.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");

        // Application-wide font and size are the defaults for a new element. If an element is
        // named and matches, its attributes replace these defaults.
        string strFont = Application["appfont"].ToString();
        string strSize = Application["appdeffontpx"].ToString();
        string strHeight = "";
        string strTextSize = "";
        string strWidth = "";
        string strInd = "";
        string strLeft = "", strTop = "";
        if (textEleH.Text != "")
        {
            // The loop does not stop at a match, so if several children share the name, the last
            // one supplies the values. UpdateData, by contrast, writes to the first match.
            foreach (XmlNode xn in xmlForm.DocumentElement.ChildNodes)
            {
                if (xn.Name == textEleH.Text)
                {
                    strFont = LayUtil.GetAttribute(xn, "font-family");
                    strSize = LayUtil.GetAttribute(xn, "font-size");
                    strHeight = LayUtil.GetAttribute(xn, "height");
                    strTextSize = LayUtil.GetAttribute(xn, "size");
                    strWidth = LayUtil.GetAttribute(xn, "width");
                    strInd = LayUtil.GetAttribute(xn, "tabindex");
                    strLeft = LayUtil.GetAttribute(xn, "left");
                    strTop = LayUtil.GetAttribute(xn, "top");
                }
            }
        }

        textLeft.Text = strLeft;
        textTop.Text = strTop;
        // The font list is cleared first. Both lists are filled only on the first load, so
        // postbacks add no duplicate items.
        ddFont.Items.Clear();

        DropDownItem ddItem = new DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(ddItem);

        ddItem = new DropDownItem("Arial", "Arial");
        ddFont.Items.Add(ddItem);

        ddItem = new DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(ddItem);

        ddItem = new DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(ddItem);

        ddFont.SelectedValue = strFont;

        // Adds font sizes 8 through 20; the bound i < 21 excludes 21.
        for (int i = 8; i < 21; i++)
        {
            ddItem = new DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(ddItem);
        }

        ddFontSize.SelectedValue = strSize;

        textInd.Text = strInd;
        textSize.Text = strTextSize;
        textWidth.Text = strWidth;
        textHeight.Text = strHeight;
        imgDel.Visible = false;
        // The back button follows the same precedence as NavigateBack: form first, then search
        // form. With neither set, the button keeps its markup default.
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
    /// Control values must be written into xmlForm before SaveXML serialises it. If saving fails,
    /// the page stays put and shows an alert, so the user's edits are not lost to a redirect.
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
    /// Writes the controls back into the first child element whose name equals the edited element.
    /// If no child matches, the XML is left unchanged, yet SaveXML still stores it.
    /// </summary>
    private void UpdateData()
    {
        foreach (XmlElement xe in xmlForm.DocumentElement.ChildNodes)
        {
            if (xe.Name == textEleH.Text)
            {
                LayUtil.SetAttribute(xe, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(xe, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(xe, "tabindex", textInd.Text);
                LayUtil.SetAttribute(xe, "height", textHeight.Text);
                LayUtil.SetAttribute(xe, "size", textSize.Text);
                LayUtil.SetAttribute(xe, "width", textWidth.Text);
                // A non-numeric position falls back to "1". For example, a left value of "abc" is
                // saved as left="1", while "40" is saved as is.
                if (LayUtil.IsNumeric(textLeft.Text))
                    LayUtil.SetAttribute(xe, "left", textLeft.Text);
                else
                    LayUtil.SetAttribute(xe, "left", "1");
                if (LayUtil.IsNumeric(textTop.Text))
                    LayUtil.SetAttribute(xe, "top", textTop.Text);
                else
                    LayUtil.SetAttribute(xe, "top", "1");
                // Stops after the first matching child, so at most one element is changed.
                break;
            }
        }
    }

    /// <summary>
    /// Picks one store in fixed priority: form, then quick info, then result set, then search form.
    /// The whole document is stored via InnerXml. With no target set, nothing is saved and true is
    /// returned, so the caller still navigates away.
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
            // Result-set forms are stored per user, keyed by the session user name.
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }
        else if (textSrchFormH.Text != "")
        {
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        return true;
    }

    /// <summary>
    /// Redirects only for the form and search form cases. For quick info or result set, no redirect
    /// happens and the page simply re-renders after saving.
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
        else if (textQukInfoH.Text != "")
        {
        }
    }
}
