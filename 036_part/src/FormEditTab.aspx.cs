/*
 * Edits the display attributes of one named child element of a form's XML layout and saves the
 * whole document back. Page_Load checks the admin login and reloads the XML on every request. On
 * the first request only, InitCtrl copies the query-string keys into hidden text boxes and fills
 * the visible controls from the matching element. On save, UpdateTree writes the control values
 * into that element, SaveXML stores the document under whichever key is set, and NavigateBack
 * returns to the designer page for that key.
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

public partial class FormEditTab : System.Web.UI.Page
{
    /// <summary>
    /// MyInit reloads this document on every request, so a postback applies its edits to a fresh
    /// copy before saving.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        MyInit();
        // Controls are filled only on the first request; on postback they keep the user's edits,
        // which UpdateTree then reads.
        if(!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        LayUtil.SetFont(form1, Application);
    }

    private void InitCtrl()
    {
        // The hidden boxes carry the query keys across postbacks, because InitCtrl doesn't run
        // again to re-read them.
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form"); 
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass"); 
        textEleH.Text = LayUtil.GetQueryString(Request, "element"); 
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo"); 
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");

        string caption = "";
        // Application font defaults apply only when no element name is given; a matching element
        // replaces every value, including both font values.
        string sfont = Application["appfont"].ToString();
        string sfontsize = Application["appdeffontpx"].ToString();
        string sheight="";
        string stabidx="";
        string sleft="";
        string stop="";
        string swidth="";
        
        if(textEleH.Text!="")
        {
            // There is no break here, so if several children share the name, the last one supplies
            // the values.
            foreach(XmlNode n in xmlForm.DocumentElement.ChildNodes)
            {
                if(n.Name==textEleH.Text)
                {
                    caption = LayUtil.GetAttribute(n, "caption");
                    sfont = LayUtil.GetAttribute(n, "font-family");
                    sfontsize = LayUtil.GetAttribute(n, "font-size");
                    sheight =  LayUtil.GetAttribute(n, "height");
                    swidth = LayUtil.GetAttribute(n, "width");
                    stabidx = LayUtil.GetAttribute(n, "tabindex");
                    sleft = LayUtil.GetAttribute(n, "left");
                    stop = LayUtil.GetAttribute(n, "top");
                }
            }
        }
            
        textCaption.Text = caption;
        textLeft.Text = sleft;
        textTop.Text = stop;
        
        ddFont.Items.Clear();
        DropDownItem item = new DropDownItem("Verdana","Verdana");
        ddFont.Items.Add(item);
        item = new DropDownItem("Arial","Arial");
        ddFont.Items.Add(item);
        item = new DropDownItem("Sans-Serif","Sans-Serif");
        ddFont.Items.Add(item);
        item = new DropDownItem("Times New Roman","Times New Roman");
        ddFont.Items.Add(item);
        ddFont.SelectedValue = sfont;

        int i;
        // Adds sizes 8 through 20, which is thirteen entries; the selection then takes the
        // element's stored font-size.
        for(i=8;i<21;i++)
        {
            item = new DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(item);
        }
        ddFontSize.SelectedValue = sfontsize;
       
        textInd.Text = stabidx;
        textHeight.Text = sheight;
        textWidth.Text = swidth;

        imgDel.Visible = false;

        // A form key takes precedence over a search form key for the back button, in the same
        // order as NavigateBack.
        if(textFormH.Text!="")
        {
            imgBack.PostBackUrl = "FormDesigner.aspx?form="+textFormH.Text+"&reqclass="+textReqClassH.Text;
        }
        else if(textSrchFormH.Text!="")
        {
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform="+textSrchFormH.Text;
        }
    }

    
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // The tree is updated first, then saved, then the page redirects only if the save
        // succeeded; Response.Redirect ends the request, so nothing may follow it.
        UpdateTree(); 
        if (SaveXML())
            NavigateBack();
    }

    private void UpdateTree()
    {
        // Only the first child whose name equals the element key is changed, because the break
        // stops at that match.
        foreach (XmlElement e in xmlForm.DocumentElement.ChildNodes)
        {
            if (e.Name == textEleH.Text)
            {
                LayUtil.SetAttribute(e, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(e, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(e, "caption", textCaption.Text);

                LayUtil.SetAttribute(e, "tabindex", textInd.Text);
                LayUtil.SetAttribute(e, "height", textHeight.Text);
                LayUtil.SetAttribute(e, "width", textWidth.Text);
                
                // A left or top value that IsNumeric rejects, such as "abc", is stored as "1",
                // while "120" is stored unchanged.
                if(LayUtil.IsNumeric(textLeft.Text))
                    LayUtil.SetAttribute(e, "left", textLeft.Text);
                else
                    LayUtil.SetAttribute(e, "left", "1");

                if(LayUtil.IsNumeric(textTop.Text))
                    LayUtil.SetAttribute(e, "top", textTop.Text);
                else
                    LayUtil.SetAttribute(e, "top", "1");
                
                break;
            }
        }
    }

    public bool SaveXML()
    {
        // Keys are tried in the order form, quick info, result set, search form, and the first
        // non-empty one picks the store. The whole document is written, not just the element. With
        // no key set, nothing is saved and true is returned.
        if(textFormH.Text !="")
        {
            return FormDesignerDA.SaveFormXML(textFormH.Text, textReqClassH.Text, xmlForm.InnerXml);
        }
        else if(textQukInfoH.Text!="")
        {
            return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml);
        }
        else if(textRessetH.Text!="")
        {
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        }   
        else if(textSrchFormH.Text!="")
        {
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
        }
         else
            return true;
    }

    private void NavigateBack()
    {
        // Redirects only for a form or search form key; for other keys the page stays where it is
        // after saving.
        if(textFormH.Text !="")
            Response.Redirect("FormDesigner.aspx?form="+textFormH.Text+"&reqclass="+textReqClassH.Text);
        else if(textSrchFormH.Text !="")
            Response.Redirect("FormDesignerSrch.aspx?searchform="+textSrchFormH.Text);
        else if(textQukInfoH.Text!="")
        {
        }
    }
}
