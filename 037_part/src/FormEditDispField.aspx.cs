/*
 * Lets an admin add, restyle or delete one database-column display field in a form layout stored
 * as XML. MyInit reloads that XML on every request, and InitCtrl fills the controls on the first
 * load only. The save and delete handlers then change the in-memory document, write it back
 * through whichever store the query string named, and redirect to the matching designer page. The
 * source parameters are copied into hidden text boxes on the first load, so later postbacks read
 * them from those boxes rather than from the query string.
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
using Infragistics.Web.UI.ListControls;

public partial class Admin_FormEditDispField : System.Web.UI.Page
{
    /// <summary>
    /// Layout document for the form being edited; reloaded from its store on every request, so each
    /// handler works on the saved state plus its own change.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds = new DataSet();
    public Hashtable htROUser = new Hashtable(); 

    /// <summary>
    /// The admin check runs before anything else, and the XML loads before any control or event
    /// handler uses it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        MyInit();
        // The controls are filled only on the first request; refilling them on postback would
        // overwrite the values the admin entered before Save.
        if (!IsPostBack)
        {
            InitCtrl();
            
        }
    }

    private void MyInit()
    {

        LayUtil.SetFont(form1, Application);
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString()); 
    }


    /// <summary>
    /// With no element parameter the page is in add mode; otherwise it edits the named element. The
    /// defaults below are kept only in add mode.
    /// </summary>
    private void InitCtrl()
    {
        ((Infragistics.Web.UI.LayoutControls.WebDialogWindow)dialogInfo).WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");

        String sFieldLabel = "Enter DB Field";
        String sFontFamily = Application["appfont"].ToString();
        String sFontSize = Application["appdeffontpx"].ToString();
        String sColor = "#000000";
        String sLeft = "";
        String sTop = "";
        String sWidth = LayUtil.TextDefWidth;
        String sHeight = "";

        if (textEleH.Text != "")
        {
            // Elements are matched by tag name, not by inner text; with no break, the last
            // matching child supplies the values.
            foreach (XmlNode xnChild in xmlForm.DocumentElement.ChildNodes)
            {
                if (xnChild.Name == textEleH.Text)
                {
                    sFieldLabel = xnChild.InnerText;
                    sFontFamily = LayUtil.GetAttribute(xnChild, "font-family");
                    sFontSize = LayUtil.GetAttribute(xnChild, "font-size");
                    sColor = LayUtil.GetAttribute(xnChild, "color");
                    sLeft = LayUtil.GetAttribute(xnChild, "left");
                    sTop = LayUtil.GetAttribute(xnChild, "top");
                    sWidth = LayUtil.GetAttribute(xnChild, "width");
                    sHeight = LayUtil.GetAttribute(xnChild, "height");
                }
            }
        }
        // Add mode offers a dropdown of columns from the form's table, or from "user" when the
        // root has no table attribute.
        if (textEleH.Text == "")
        {
            lbFieldName.Visible = false;
            ddFieldName.Visible = true;
            String sTableName = LayUtil.GetAttribute(xmlForm.DocumentElement, "table");

            if (sTableName == "")
            {
                sTableName = "user";
            }

            // Collects the inner text of every existing child so that columns already on the form
            // are left out of the dropdown.
            Hashtable htCol = new Hashtable();
            foreach (XmlNode xnChild in xmlForm.DocumentElement.ChildNodes)
            {
                if (htCol[xnChild.InnerText] == null)
                {
                    htCol.Add(xnChild.InnerText, xnChild.InnerText);
                }
            }
            ((Infragistics.Web.UI.Framework.ObjectCollection)(ddFieldName.Items)).Clear();

            System.Data.DataSet ds = DataDesignDA.GetTblCol(sTableName);

            // Example: table columns A, B and C with one field whose text is B gives a list of A
            // and C, and A is preselected because it is the first one added.
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                if (htCol[dr["ColName"].ToString()] == null)
                {
                    DropDownItem ddItem = new DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
                    ddFieldName.Items.Add(ddItem);

                    if (ddFieldName.SelectedValue == "")
                    {
                        ddFieldName.SelectedValue = dr["ColName"].ToString();
                    }
                }
            }
        }
        else
        {
            // In edit mode the column name is shown only as a label; UpdateField never changes the
            // element's text, so the column can't be swapped here.
            lbFieldName.Visible = true;
            ddFieldName.Visible = false;
            lbFieldName.Text = sFieldLabel;
        }

        textLeft.Text = sLeft;
        textTop.Text = sTop;

        ((Infragistics.Web.UI.Framework.ObjectCollection)(ddFont.Items)).Clear();

        DropDownItem ddFontFamily = new DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(ddFontFamily);

        ddFontFamily = new DropDownItem("Arial", "Arial");
        ddFont.Items.Add(ddFontFamily);

        ddFontFamily = new DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(ddFontFamily);

        ddFontFamily = new DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(ddFontFamily);

        ddFont.SelectedValue = sFontFamily;

        // Offers sizes 8 through 41 inclusive, 34 entries.
        for (int i = 8; i < 42; i++)
        {
            DropDownItem ddFontItem = new DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(ddFontItem);
        }
        ddFontSize.SelectedValue = sFontSize;

        // The colour box gets the same background and text colour, so it shows a swatch; the
        // picker starts at the colour parsed from the same string.
        textFieldColor.Style.Add("background-color", sColor);
        textFieldColor.Style.Add("color", sColor);
        textFieldColor.Text = sColor;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(sColor);

        textWidth.Text = sWidth;
        textHeight.Text = sHeight;

        imgDel.Visible = false;

        // The back link is chosen with result set first, then quick info, form and search form; a
        // result set leaves the URL unset. NavigateBack checks form, search form and quick info,
        // in that order.
        if (textRessetH.Text != "")
        {
            // Nothing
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
    /// A non-empty element name means edit mode. In both modes the whole document is saved and the
    /// browser is redirected.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        bool bChange = false;

        if (textEleH.Text != "")
        {
            bChange = true;
        }

        if (bChange)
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
    /// The new element is named "displayfield" plus one more than the largest numeric suffix
    /// already used. Example: displayfield1, displayfield3 and displayfieldX give displayfield4; a
    /// bare "displayfield" or a non-numeric suffix is ignored. The match is case-sensitive.
    /// </summary>
    private void AddField()
    {
        int iCnt = 0;
        foreach (XmlElement xmlE in xmlForm.DocumentElement.ChildNodes)
        {
            if (xmlE.Name.Length >= "displayfield".Length)
            {
                if (xmlE.Name.Substring(0, "displayfield".Length) == "displayfield")
                {
                    if (xmlE.Name.Length >= "displayfield".Length + 1)
                    {
                        if (LayUtil.IsNumeric(xmlE.Name.Substring("displayfield".Length)))
                        {
                            int iTmp = Int32.Parse(xmlE.Name.Substring("displayfield".Length));
                            if (iTmp > iCnt)
                            {
                                iCnt = iTmp;
                            }
                        }
                    }
                }
            }
        }
        iCnt = iCnt + 1;

        // The element's text is the chosen column name, which InitCtrl later reads back as the
        // field label.
        XmlElement newE = xmlForm.CreateElement("displayfield" + iCnt.ToString());
        newE.InnerText = ddFieldName.SelectedValue;
        LayUtil.SetAttribute(newE, "font-family", ddFont.SelectedValue);
        LayUtil.SetAttribute(newE, "font-size", ddFontSize.SelectedValue);
        LayUtil.SetAttribute(newE, "color", textFieldColor.Text);
        // Left and top fall back to "1" and width to LayUtil.DDDefWidth when not numeric; height
        // is stored as typed, even when empty.
        if (LayUtil.IsNumeric(textLeft.Text))
        {
            LayUtil.SetAttribute(newE, "left", textLeft.Text);
        }
        else
        {
            LayUtil.SetAttribute(newE, "left", "1");
        }
        if (LayUtil.IsNumeric(textTop.Text))
        {
            LayUtil.SetAttribute(newE, "top", textTop.Text);
        }
        else
        {
            LayUtil.SetAttribute(newE, "top", "1");
        }
        if (LayUtil.IsNumeric(textWidth.Text))
        {
            LayUtil.SetAttribute(newE, "width", textWidth.Text);
        }
        else
        {
            LayUtil.SetAttribute(newE, "width", LayUtil.DDDefWidth);
        }
        LayUtil.SetAttribute(newE, "height", textHeight.Text);

        // The new field goes before the first sys_button1 element, so it comes ahead of that
        // button in document order; with no such element it is appended at the end.
        XmlNodeList AddList = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
        if (AddList.Count > 0)
        {
            xmlForm.DocumentElement.InsertBefore(newE, AddList[0]);
        }
        else
        {
            xmlForm.DocumentElement.AppendChild(newE);
        }
    }

    private void UpdateField()
    {
        if (textEleH.Text == "")
        {
            return;
        }
        // Only the first child with the matching name is updated; the break stops at it.
        foreach (XmlElement xmlE in xmlForm.DocumentElement.ChildNodes)
        {
            if (xmlE.Name == textEleH.Text)
            {
                LayUtil.SetAttribute(xmlE, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(xmlE, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(xmlE, "color", textFieldColor.Text);
                if (LayUtil.IsNumeric(textLeft.Text))
                {
                    LayUtil.SetAttribute(xmlE, "left", textLeft.Text);
                }
                else
                {
                    LayUtil.SetAttribute(xmlE, "left", "1");
                }
                if (LayUtil.IsNumeric(textTop.Text))
                {
                    LayUtil.SetAttribute(xmlE, "top", textTop.Text);
                }
                else
                {
                    LayUtil.SetAttribute(xmlE, "top", "1");
                }
                if (LayUtil.IsNumeric(textWidth.Text))
                {
                    LayUtil.SetAttribute(xmlE, "width", textWidth.Text);
                }
                else
                {
                    LayUtil.SetAttribute(xmlE, "width", LayUtil.DDDefWidth);
                }
                LayUtil.SetAttribute(xmlE, "height", textHeight.Text);
                break;
            }
        }
    }

    /////////////////////////////////////////////////////
    // Save XML
    /////////////////////////////////////////////////////
    public bool SaveXML()
    {
        // The store is chosen in this order: form (with its request class), quick info, result set
        // (keyed by the session user too), then search form. The full document markup is written.
        // With no source set, nothing is written and the method returns true.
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
    /// Removes only the first child with the given name. Breaking right after the removal stops the
    /// loop from going on over the child list it just changed.
    /// </summary>
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode xmlE in xmlForm.DocumentElement.ChildNodes)
            {
                if (xmlE.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(xmlE);
                    break;
                }
            }
            SaveXML();
        }
        NavigateBack();
    }
    /// <summary>
    /// Response.Redirect ends the current response. When none of these parameters is set, no
    /// redirect happens and the page renders again.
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
            Response.Redirect("FormDesignerQuk.aspx?quickinfo=" + textQukInfoH.Text);
        }
    }
}
