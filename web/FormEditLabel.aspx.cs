/*
 * Code-behind for an admin page that adds, edits or deletes one label element in a form layout
 * held as XML. Each request checks admin login and reloads the XML; the first request then fills
 * the editor from the query string and from the chosen element. Hidden text boxes carry the
 * query-string keys across postbacks, so the save, delete and navigation handlers read those
 * boxes. Save either updates the named element or appends a new numbered one. It then writes the
 * whole XML back to the store selected by those keys and redirects to the matching designer page.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Principal;
using System.Xml;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;

public partial class Admin_FormEditLabel : System.Web.UI.Page
{
    /// <summary>
    /// Form layout XML, reloaded by MyInit on every request, postbacks included, so edits only last
    /// once SaveXML has stored them.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin login check runs before anything else touches the session or the XML.
        LayUtil.CheckLoginAdmin(Session, Response);

        this.MyInit();
        // Control values are set only on the first load, so on a postback the user's edits are not
        // overwritten with the stored values.
        if (!IsPostBack) this.InitCtrl();
    }

    private void MyInit()
    {
        LayUtil.SetFont(this.form1, this.Application);
        this.xmlForm = FormXMLUtil.LoadXML(this.Request,Session["User"].ToString());
    }

    private void InitCtrl()
    {
        this.dialogInfo.WindowState = DialogWindowState.Hidden;

        // These hidden boxes keep the query-string keys across postbacks; every later handler
        // reads them instead of the URL, except some branches of SaveXML.
        this.textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        this.textFormH.Text = LayUtil.GetQueryString(Request, "form");
        this.textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        this.textEleH.Text = LayUtil.GetQueryString(Request, "element");
        this.textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        this.textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        this.textBrandH.Text = LayUtil.GetQueryString(Request, "brand");
        this.textGlobalH.Text = LayUtil.GetQueryString(Request, "global");

        // Defaults for a new label; an empty left and top become "1" when saved.
        string caption="Label";
        string font = Application["appfont"].ToString();
        string fontsize = Application["appdeffontpx"].ToString();
        string color = "#000000";
        string left = "";
        string top="";
        string fontbold = "false";

        if (this.textEleH.Text != "")
        {
            // The match has no break, so if several children share the name, the values of the
            // last one are shown.
            foreach (XmlNode node in this.xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == this.textEleH.Text)
                {
                    caption = node.InnerText;
                    font = LayUtil.GetAttribute(node, "font-family");
                    fontsize = LayUtil.GetAttribute(node, "font-size");
                    color = LayUtil.GetAttribute(node, "color");
                    left = LayUtil.GetAttribute(node, "left");
                    top = LayUtil.GetAttribute(node, "top");
                    fontbold = LayUtil.GetAttribute(node, "font-bold");
                }
            }
        }

        textCaption.Text = caption;
        textLeft.Text = left;
        textTop.Text = top;
        ddFont.Items.Clear();
        DropDownItem ddItem = new DropDownItem("Verdana", "Verdana");
        this.ddFont.Items.Add(ddItem);
        ddItem = new DropDownItem("Arial", "Arial");
        this.ddFont.Items.Add(ddItem);
        ddItem = new DropDownItem("Sans-Serif", "Sans-Serif");
        this.ddFont.Items.Add(ddItem);
        ddItem = new DropDownItem("Times New Roman", "Times New Roman");
        this.ddFont.Items.Add(ddItem);
        // The stored font is selected by value, so it needs to equal one of the four entries added
        // above.
        this.ddFont.SelectedValue = font;

        // Font-size choices run from 8 to 41 inclusive; the stored size is selected by value from
        // this range.
        for (int i = 8; i < 42; i++)
        {
            ddItem = new DropDownItem(i.ToString(), i.ToString());
            this.ddFontSize.Items.Add(ddItem);
        }
        this.ddFontSize.SelectedValue = fontsize;

        // The color box gets the same foreground and background, so it shows as a solid swatch;
        // the picker is set from the same string.
        textFieldColor.Style.Add("background-color", color);
        textFieldColor.Style.Add("color", color);
        textFieldColor.Text = color;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(color);

        ddItem = new DropDownItem("True", "true");
        this.ddFontBold.Items.Add(ddItem);
        ddItem = new DropDownItem("False", "false");
        this.ddFontBold.Items.Add(ddItem);
        // A missing font-bold attribute is shown as not bold.
        if (fontbold == "")
        {
            ddFontBold.SelectedValue = "false";
        }
        else
        {
            ddFontBold.SelectedValue = fontbold;
        }

        this.imgDel.Visible = false;

        // The back button tests the keys in this order: result set, quick info, form, search form.
        // NavigateBack tests form and search form before quick info and result set.
        if (textRessetH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text;
        }
        else if (textQukInfoH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerQuk.aspx?quickinfo=" + textQukInfoH.Text;
        }
        else if (this.textFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text +
                "&brand=" + textBrandH.Text;
        }
        else if (this.textSrchFormH.Text != "")
        {
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
        }

        // Delete is offered only when an existing element was named.
        if (textEleH.Text != "")
        {
            imgDel.Visible = true;
        }
    }

    /// <summary>
    /// A named element means edit; no name means add a new label. Either way the change is made in
    /// memory before SaveXML writes it out.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        bool update = false;
        if (this.textEleH.Text != "")
        {
            update = true;
        }
        if (update)
        {
            this.UpdateField();
        }
        else
        {
            this.AddField();
        }

        // If the save reports failure, an alert is shown and the page stays put, so the user keeps
        // the entered values.
        if (!this.SaveXML())
        {
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }
        this.NavigateBack();
    }
    /// <summary>
    /// Adds a label named one above the highest numeric "labelN" suffix among the root's children.
    /// For example, with label1, label3 and labelA present, labelA is skipped, the maximum is 3 and
    /// the new element is label4. With no numbered labels it is label1.
    /// </summary>
    private void AddField()
    {
        int maxnum = 0;
        foreach (XmlElement node in this.xmlForm.DocumentElement.ChildNodes)
        {
            if (node.Name.Length >= 5 && node.Name.Substring(0, 5) == "label")
            {
                if (node.Name.Length >= 6 && LayUtil.IsNumeric(node.Name.Substring(5)))
                {
                    int num = Int32.Parse(node.Name.Substring(5));
                    if (num > maxnum) maxnum = num;
                }
            }
        }

        maxnum = maxnum + 1;

        XmlElement newNode = this.xmlForm.CreateElement("label" + maxnum.ToString());
        newNode.InnerText = this.textCaption.Text;
        LayUtil.SetAttribute(newNode, "font-family", this.ddFont.SelectedValue);
        LayUtil.SetAttribute(newNode, "font-size", this.ddFontSize.SelectedValue);
        LayUtil.SetAttribute(newNode, "color", this.textFieldColor.Text);
        LayUtil.SetAttribute(newNode, "font-bold", this.ddFontBold.SelectedValue);

        // Left and top are written only when numeric; otherwise each falls back to "1".
        if (LayUtil.IsNumeric(this.textLeft.Text)) LayUtil.SetAttribute(newNode, "left", this.textLeft.Text);
        else LayUtil.SetAttribute(newNode, "left", "1");
        if (LayUtil.IsNumeric(this.textTop.Text)) LayUtil.SetAttribute(newNode, "top", this.textTop.Text);
        else LayUtil.SetAttribute(newNode, "top", "1");

        this.xmlForm.DocumentElement.AppendChild(newNode);
    }

    /// <summary>
    /// Rewrites only the first child whose name equals the hidden element name; with no match,
    /// nothing changes.
    /// </summary>
    private void UpdateField()
    {
        if (this.textEleH.Text == "") return;

        foreach (XmlElement node in this.xmlForm.DocumentElement.ChildNodes)
        {
            if (node.Name == this.textEleH.Text)
            {
                node.InnerText = this.textCaption.Text;
                LayUtil.SetAttribute(node, "font-family", this.ddFont.SelectedValue);
                LayUtil.SetAttribute(node, "font-size", this.ddFontSize.SelectedValue);
                LayUtil.SetAttribute(node, "color", this.textFieldColor.Text);
                LayUtil.SetAttribute(node, "font-bold", this.ddFontBold.SelectedValue);

                if (LayUtil.IsNumeric(this.textLeft.Text)) LayUtil.SetAttribute(node, "left", this.textLeft.Text);
                else LayUtil.SetAttribute(node, "left", "1");
                if (LayUtil.IsNumeric(this.textTop.Text)) LayUtil.SetAttribute(node, "top", this.textTop.Text);
                else LayUtil.SetAttribute(node, "top", "1");
                break;
            }
        }
    }
    /// <summary>
    /// The store is chosen by the first non-empty key: form, then quick info, result set and search
    /// form. A form with a request class goes to the class store. Without one, the "brand" query
    /// value picks the banner or plain form store. If no key is set, nothing is written and true is
    /// returned.
    /// </summary>
    public bool SaveXML()
    {
        if (this.textFormH.Text != "")
        {
            if (this.textReqClassH.Text == "")
            {
                if (LayUtil.GetQueryString(Request, "brand").Length == 0)
                {
                    // In this branch the form name and brand come from the request query string,
                    // not from the hidden boxes.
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
        else if (this.textQukInfoH.Text != "")
        {
            return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml);
        }
        else if (this.textRessetH.Text != "")
        {
            // Result-set layouts are stored per user, keyed by the session user.
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }
        else if (this.textSrchFormH.Text != "")
        {
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        return true;
    }


    /// <summary>
    /// Removes the first child with the hidden element name, saves, then redirects; with no element
    /// name it only redirects.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (this.textEleH.Text != "")
        {
            foreach (XmlNode node in this.xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == this.textEleH.Text)
                {
                    // The break right after RemoveChild stops the loop from continuing over the
                    // collection it just changed.
                    this.xmlForm.DocumentElement.RemoveChild(node);
                    break;
                }
            }
            this.SaveXML();
        }
        this.NavigateBack();
    }

    /// <summary>
    /// Redirects using the first non-empty key in the order form, search form, quick info, result
    /// set. If none is set, no redirect happens and the page renders again.
    /// </summary>
    private void NavigateBack()
    {
        if (this.textFormH.Text != "")
        {
            Response.Redirect("FormDesigner.aspx?form=" + this.textFormH.Text + "&reqclass=" + textReqClassH.Text +
                "&brand=" + textBrandH.Text);
        }
        else if (this.textSrchFormH.Text != "")
        {
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + this.textSrchFormH.Text);
        }
        else if (this.textQukInfoH.Text != "")
        {
            Response.Redirect("FormDesignerQuk.aspx?quickinfo=" + this.textQukInfoH.Text);
        }
        else if (this.textRessetH.Text != "")
        {
            Response.Redirect("FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + this.textRessetH.Text);
        }

    }

}
