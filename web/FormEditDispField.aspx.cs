/*
 * Page for adding, editing or deleting one display-field element in a form layout stored as XML.
 * Page_Load checks the admin login and reloads the XML through FormXMLUtil on every request,
 * including postbacks. On first load, InitCtrl copies the query string into hidden text boxes and
 * fills the editors either from the named element or with defaults for a new field. Saving either
 * updates that element or appends a new numbered displayfield element, then persists the whole
 * document to whichever target the hidden boxes name, and redirects back. Every handler relies on
 * the hidden boxes that InitCtrl filled on the first request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;

using System.Xml; 
using System.Data;
using System.Collections;

using Infragistics.WebUI.UltraWebChart;
using Infragistics.WebUI.WebDataInput;
using Infragistics.WebUI.Shared;

public class Admin_FormEditDispField : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label Label2;
    protected Label lbFieldName;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddFieldName;
    protected Label Label3;
    protected TextBox textLeft;
    protected Label Label13;
    protected Label Label4;
    protected TextBox textTop;
    protected Label Label9;
    protected Label Label5;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddFont;
    protected Label Label6;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddFontSize;
    protected Label Label7;
    protected TextBox textFieldColor;
    protected Telerik.Web.UI.RadColorPicker cpField;
    protected Label Label1;
    protected TextBox textWidth;
    protected Label Label10;
    protected Label Label8;
    protected TextBox textHeight;
    protected Label Label11;
    protected Label lbMSG;
    protected ImageButton imgBack;
    protected ImageButton imgDel;
    protected ImageButton imgSave;
    protected Label lbInfo;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    /// <summary>
    /// These hidden boxes carry the query string values across postbacks, so the handlers read
    /// their context from here and not from Request.
    /// </summary>
    protected TextBox textSrchFormH;
    protected TextBox textFormH;
    protected TextBox textReqClassH;
    protected TextBox textEleH;
    protected TextBox textFieldH;
    protected TextBox textQukInfoH;
    protected TextBox textRessetH;
    protected TextBox textBrandH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected HtmlForm form1;

    /// <summary>
    /// Rebuilt from storage in MyInit on every request, so a change made in a handler lasts only if
    /// SaveXML persists it before the response ends.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before anything else so that no form XML is loaded or shown for a non-admin
        // session.
        LayUtil.CheckLoginAdmin(Session, Response); 

        // Runs on postbacks too, because the save and delete handlers edit xmlForm.
        MyInit();

        // Controls are filled only on first load, so a postback keeps the values the user typed.
        if(!IsPostBack)
        {
            InitCtrl();
        }
    }
    private void MyInit()
    {
        LayUtil.SetFont(form1, Application);

        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
    }
    private void InitCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");

        // These defaults apply when no element is named, meaning a new field is being added.
        string strField = "Enter DB Field";
        string strFont = Application["appfont"].ToString();
        string strFontSize = Application["appdeffontpx"].ToString();
        string strColor = "#000000";
        string strLeft = "";
        string strTop = "";
        string strWidth = LayUtil.TextDefWidth;
        string strHeight = "";

       // The loop does not break, so if several children share the element name, the last match
       // supplies the values.
       if(textEleH.Text != "")
        {
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == textEleH.Text)
                {
                    strField = node.InnerText;

                    strFont = LayUtil.GetAttribute(node, "font-family");
                    strFontSize = LayUtil.GetAttribute(node, "font-size");
                    strColor = LayUtil.GetAttribute(node, "color");
                    strLeft = LayUtil.GetAttribute(node, "left");
                    strTop = LayUtil.GetAttribute(node, "top");
                    strWidth = LayUtil.GetAttribute(node, "width");
                    strHeight = LayUtil.GetAttribute(node, "height");
                }
            }
        }

        // In add mode, the dropdown offers only columns of the form's table that are not already
        // bound to an element.
        if (textEleH.Text == "")
        {
            lbFieldName.Visible = false;
            ddFieldName.Visible = true;

            string strTable = LayUtil.GetAttribute(xmlForm.DocumentElement, "table");
            // A root without a table attribute falls back to the user table.
            if (strTable == "") strTable = "user";

            // This set holds the inner text of every child, not only displayfield ones, so a
            // column used by any element is excluded from the dropdown.
            Hashtable hTable = new Hashtable();
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (hTable[node.InnerText] == null)
                {
                    hTable.Add(node.InnerText, node.InnerText);
                }
            }

            ddFieldName.Items.Clear();
            DataSet ds = DataDesignDA.GetTblCol(strTable);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (hTable[dr["ColName"].ToString()] == null)
                {
                    Infragistics.Web.UI.ListControls.DropDownItem item1 = new Infragistics.Web.UI.ListControls.DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
                    ddFieldName.Items.Add(item1);

                    // The first column added becomes the initial selection, so Save has a value
                    // even if the user never touches the dropdown.
                    if (ddFieldName.SelectedValue == "")
                    {
                        ddFieldName.SelectedValue = dr["ColName"].ToString();
                    }
                }
            }
        }
        else
        {
            lbFieldName.Visible = true;
            ddFieldName.Visible = false;
            lbFieldName.Text = strField;
        }

        textLeft.Text = strLeft;
        textTop.Text = strTop;

        ddFont.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
        ddFont.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(item);
        ddFont.SelectedValue = strFont;

        // Offers sizes 8 through 41; 42 is excluded by the bound.
        for (int i = 8; i < 42; i++)
        {
            item = new Infragistics.Web.UI.ListControls.DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(item);
        }
        ddFontSize.SelectedValue = strFontSize;

        // The box shows the colour by painting both its background and its text in it, with the
        // hex string as its value.
        textFieldColor.Style.Add("background-color", strColor);
        textFieldColor.Style.Add("color", strColor);
        textFieldColor.Text = strColor;

        cpField.SelectedColor = LayUtil.GetColorFrmStr(strColor);

        textWidth.Text = strWidth;
        textHeight.Text = strHeight;

        // Delete is offered only in edit mode, when an element name was passed.
        imgDel.Visible = false;
        // The back button's target is chosen in this order: resultset, quickinfo, form, search
        // form. A resultset leaves PostBackUrl as it is.
        if(textRessetH.Text != "")
        {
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

        if(textEleH.Text != "")
        {
            imgDel.Visible = true;
        }
    }
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // A non-empty element name means edit mode; otherwise a new element is created.
        bool bUpdate = false;
        if (textEleH.Text != "")
        {
            bUpdate = true;
        }

        if (bUpdate)
        {
            UpdateField();
        }
        else
        {
            AddField();
        }

        // On failure the user gets an alert and stays on the page. Because xmlForm is reloaded on
        // the next request, the unsaved change is not kept.
        if (!SaveXML())
        {
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }
        NavigateBack();
    }
    private void AddField()
    {
        // Finds the highest existing numeric suffix: with displayfield2 and displayfield7 present,
        // j ends at 7 and the new element is displayfield8. A bare "displayfield" fails the
        // length-13 check and is ignored.
        int j = 0;
        foreach (XmlElement e3 in xmlForm.DocumentElement.ChildNodes)
        {
            if (e3.Name.Length >= 12 && e3.Name.Substring(0, 12) == "displayfield" && (e3.Name.Length >= 13 && LayUtil.IsNumeric(e3.Name.Substring(12))))
            {
                int k = Int32.Parse(e3.Name.Substring(12));
                if (k > j) j = k;
            }
        }
        j++;

        XmlElement e2 = xmlForm.CreateElement("displayfield" + j.ToString());
        // The element's text is the bound column name; the attributes below hold its layout.
        e2.InnerText = ddFieldName.SelectedValue;
        LayUtil.SetAttribute(e2, "font-family", ddFont.SelectedValue);
        LayUtil.SetAttribute(e2, "font-size", ddFontSize.SelectedValue);
        LayUtil.SetAttribute(e2, "color", textFieldColor.Text);
        // A non-numeric left or top falls back to 1.
        if (LayUtil.IsNumeric(textLeft.Text)) LayUtil.SetAttribute(e2, "left", textLeft.Text); else LayUtil.SetAttribute(e2, "left", "1");
        if (LayUtil.IsNumeric(textTop.Text)) LayUtil.SetAttribute(e2, "top", textTop.Text); else LayUtil.SetAttribute(e2, "top", "1");

        if (LayUtil.IsNumeric(textWidth.Text))
        {
            LayUtil.SetAttribute(e2, "width", textWidth.Text);
        }
        else
        {
            LayUtil.SetAttribute(e2, "width", LayUtil.DDDefWidth);
        }

        // Height is stored as typed, even when empty or non-numeric.
        LayUtil.SetAttribute(e2, "height", textHeight.Text);

        // Placing the new field before the first sys_button1 keeps it ahead of that button;
        // without one, it goes last.
        XmlNodeList l = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
        if(l.Count>0)
            xmlForm.DocumentElement.InsertBefore(e2, l[0]);
        else
            xmlForm.DocumentElement.AppendChild(e2);
    }
    private void UpdateField()
    {
        // Guards direct calls; imgSave_Click only calls this in edit mode.
        if (textEleH.Text == "") return;

        foreach (XmlElement e2 in xmlForm.DocumentElement.ChildNodes)
        {
            // Only the layout attributes change here; the element's bound column text is kept.
            if (e2.Name == textEleH.Text)
            {
                LayUtil.SetAttribute(e2, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(e2, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(e2, "color", textFieldColor.Text);
                if (LayUtil.IsNumeric(textLeft.Text)) LayUtil.SetAttribute(e2, "left", textLeft.Text); else LayUtil.SetAttribute(e2, "left", "1");
                if (LayUtil.IsNumeric(textTop.Text)) LayUtil.SetAttribute(e2, "top", textTop.Text); else LayUtil.SetAttribute(e2, "top", "1");

                if (LayUtil.IsNumeric(textWidth.Text))
                {
                    LayUtil.SetAttribute(e2, "width", textWidth.Text);
                }
                else
                {
                    LayUtil.SetAttribute(e2, "width", LayUtil.DDDefWidth);
                }

                LayUtil.SetAttribute(e2, "height", textHeight.Text);
                // Stops after the first matching element.
                break;
            }
        }
    }
    /// <summary>
    /// The target is chosen in this order: form, quickinfo, resultset, search form. With none set,
    /// nothing is written and true is returned.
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
            // Result-set layouts are saved per session user, so each user keeps their own copy.
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }
        else if (textSrchFormH.Text != "")
        {
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
        return true;
    }
    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(node);
                    // The break ends the enumeration right after removal, so the foreach does not
                    // continue over the ChildNodes list that was just modified.
                    break;
                }
            }
            // The save result is not checked here; the page redirects regardless.
            SaveXML();
        }

        NavigateBack();
    }
    /// <summary>
    /// Checks form, then search form, then quickinfo. If only a resultset was passed, no redirect
    /// happens and the page renders again.
    /// </summary>
    private void NavigateBack()
    {
        if (textFormH.Text != "")
        {
            // Response.Redirect with its default behaviour ends the request, so the branches after
            // the first match do not run.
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
