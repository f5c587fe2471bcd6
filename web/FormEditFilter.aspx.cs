/*
 * Edits the position, width and font of one named child element in a form layout XML, then saves
 * the XML and returns to a designer page. Each request checks the admin login and reloads the XML
 * for the session user. On first load only, query string keys are copied into hidden text boxes
 * and the edit controls are filled from the matching element. Save writes the control values back
 * onto the element, persists the XML through one of four data-access calls and redirects. Delete
 * removes the element, saves and redirects; both choose their target by which hidden key is
 * non-empty.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Profile;
using Infragistics.WebUI.UltraWebChart;
using System.Xml;
using System.Collections;
using System.Data;

//need to add this for Session so it can be used for user session
public partial class FormEditFilter : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Reloaded on every request by MyInit, so UpdateField and delete always change a fresh copy
    /// just before it is saved.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    //for add information on user registration
    protected DefaultProfile Profile
    {
        get { return Context.Profile as DefaultProfile; }
    }

    //for application variable on session/permission
    protected ASP.global_asax ApplicationInstance
    {
        get { return this.Context.ApplicationInstance as ASP.global_asax; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before MyInit, which reads Session["User"] and calls ToString on it.
        LayUtil.CheckLoginAdmin(Session, Response);

        //Always do at post back and page load 
        MyInit();

        // The controls are filled only on first load, so on postback the user's edits and the
        // hidden key values come back from the posted form.
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void MyInit()
    {
        LayUtil.SetFont(form1, Application);
        this.xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
    }

    private void InitCtrl()
    {
        //simulate hidden control
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        
        // The save, delete and back handlers read these hidden boxes rather than Request.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        //cannot be null
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");

        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");

        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");
        textGlobalH.Text = LayUtil.GetQueryString(Request, "global");

        // These defaults stay in place when no element matches: the default dropdown width, the
        // application font and size "11", with empty left, top and height.
        string sLebel = "", sLeft = "", sTop = "", sWidth = LayUtil.DDDefWidth;
        string sHeight = "";
        string sFontFam = Application["appfont"].ToString();
        string sFontSize = "11";
        
        //Get label attribute
        if (textEleH.Text != "")
        {
            // The loop has no break, so if several children share the name, the last one's values
            // are the ones shown.
            foreach (XmlNode xn in this.xmlForm.DocumentElement.ChildNodes)
            {                
                if (xn.Name == textEleH.Text)
                {                 
                    sLebel = xn.InnerText;
                    sFontFam = LayUtil.GetAttribute(xn, "font-family");
                    sFontSize = LayUtil.GetAttribute(xn, "font-size");
                    sLeft = LayUtil.GetAttribute(xn, "left");
                    sTop = LayUtil.GetAttribute(xn, "top");
                    sWidth = LayUtil.GetAttribute(xn, "width");
                    sHeight = LayUtil.GetAttribute(xn, "height");                    
                }
            }
        }

        textLeft.Text = sLeft;
        textTop.Text = sTop;
        textWidth.Text = sWidth;

        ddFont.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem oListItem = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(oListItem);
        oListItem = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
        ddFont.Items.Add(oListItem);
        oListItem = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(oListItem);
        oListItem = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(oListItem);
        ddFont.SelectedValue = sFontFam;

        // Adds sizes 8 through 41; 42 is excluded by the strict bound.
        for (int i = 8; i < 42; i++)
        {
            oListItem = new Infragistics.Web.UI.ListControls.DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(oListItem);
        }
        ddFontSize.SelectedValue = sFontSize;


        //Not allow delete first field
        imgDel.Visible = false;

        // The back link checks resultset, then quickinfo, then form (which also passes brand),
        // then searchform. If all four are empty, PostBackUrl is left unset.
        if (textRessetH.Text != "")
            imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + textGlobalH.Text +
                                  "&resultset=" + textRessetH.Text;
        else
        if (textQukInfoH.Text != "")
            imgBack.PostBackUrl = "FormDesignerQuk.aspx?quickinfo=" + textQukInfoH.Text;
        else
        if (textFormH.Text != "")
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text +
                                  "&brand=" + textBrandH.Text;
            
        else
        if (textSrchFormH.Text != "")
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;

        // The element "filter1" can never be deleted; the delete button shows only for other
        // non-empty element names.
        if (textEleH.Text != "" && textEleH.Text != "filter1")
        {
            imgDel.Visible = true;
        }
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // UpdateField must run first so the edited attributes are in InnerXml when SaveXML reads
        // it. The page redirects only when the save returns true.
        UpdateField();
        //Pass QueryString when save succefull
        if (SaveXML())
            NavigateBack();
                
    }

    private void UpdateField()
    {
        // With no element name there is nothing to update, and the XML is saved unchanged.
        if (textEleH.Text == "") return;

        //find the node
        foreach (XmlElement xn in this.xmlForm.DocumentElement.ChildNodes)
        {
            // Every child with this name is updated, since the loop does not stop at the first
            // match.
            if (xn.Name == textEleH.Text)
            {
                // Non-numeric input is replaced, not rejected. For example, left "abc" is stored
                // as "1", and an empty width is stored as the default dropdown width.
                if (LayUtil.IsNumeric(textLeft.Text))
                    LayUtil.SetAttribute(xn, "left", textLeft.Text);
                else
                    LayUtil.SetAttribute(xn, "left", "1");
                                
                if (LayUtil.IsNumeric(textTop.Text))
                    LayUtil.SetAttribute(xn, "top", textTop.Text);
                else
                    LayUtil.SetAttribute(xn, "top", "1");


                if (LayUtil.IsNumeric(textWidth.Text))
                {
                    LayUtil.SetAttribute(xn, "width", textWidth.Text );
                }
                else
                {
                    LayUtil.SetAttribute(xn, "width", LayUtil.DDDefWidth);
                }

                // The font values are stored exactly as selected in the dropdowns, without checks.
                LayUtil.SetAttribute(xn, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(xn, "font-size", ddFontSize.SelectedValue);
            }
        }

    }

    public bool SaveXML()
    {
        // Checks form, then quickinfo, then resultset, then searchform. Only the resultset save is
        // keyed by the session user. If no key is set, nothing is written and true is returned.
        if (textFormH.Text != "")
        {
            //Create and SAVE the category XML
            return FormDesignerDA.SaveFormXML(textFormH.Text, textReqClassH.Text, this.xmlForm.InnerXml);
        }
        else if (textQukInfoH.Text != "")
        {
            //Create and SAVE the category XML
            return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, this.xmlForm.InnerXml);
        }
        else
        if (textRessetH.Text != "")
        {
            //Create and SAVE the category XML
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(),
                this.xmlForm.InnerXml);
        }
        else
        if (textSrchFormH.Text != "")
        {
            //Create and SAVE the category XML
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, this.xmlForm.InnerXml);
        }
        else
            return true;
    }


    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {        
        if (textEleH.Text != "")
        {
            foreach (XmlNode xn in this.xmlForm.DocumentElement.ChildNodes)
            {
                if (xn.Name == textEleH.Text)
                {
                    // The loop stops right after the removal, so only the first matching element
                    // is removed and the enumeration does not go on over the changed child list.
                    this.xmlForm.DocumentElement.RemoveChild(xn);
                    break;
                }
            }
            // The save result is ignored here, so the page navigates back even when the save
            // fails.
            SaveXML();
        }

        NavigateBack();
    }



    private void NavigateBack()
    {
        // Checks form, then searchform, then quickinfo, then resultset, and the form redirect
        // omits brand. If every key is empty, no redirect happens and the page simply renders
        // again.
        if (textFormH.Text != "")
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);
        else
        if (textSrchFormH.Text != "")
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);
        else
        if (textQukInfoH.Text != "")
            Response.Redirect("FormDesignerQuk.aspx?quickinfo=" + textQukInfoH.Text);
        else
        if (textRessetH.Text != "")
            Response.Redirect("FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text);
        

    }
}
