/*
 * An admin page that edits one image element inside a form layout held as XML. Each request loads
 * the form XML for the session user. On the first request, the query-string context is copied into
 * hidden text boxes, and the editor fields are filled from the child element named by "element".
 * Saving does one of three things: it updates that element in place, moves it by removing and
 * re-adding it, or adds a new numbered image element. The XML is then written to a store chosen by
 * whichever hidden context box is filled, and the page redirects to the matching designer page.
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

/// <summary>
/// The hidden text boxes carry the query-string context across postbacks, because InitCtrl fills
/// them only on the first request while the click handlers read them later.
/// </summary>
public class Admin_FormEditImage : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label Label2;
    protected TextBox textImgSrc;
    protected Label Label3;
    protected TextBox textLeft;
    protected Label Label13;
    protected Label Label4;
    protected TextBox textTop;
    protected Label Label9;
    protected Label Label5;
    protected TextBox textWidth;
    protected Label Label10;
    protected Label Label6;
    protected TextBox textHeight;
    protected Label Label11;
    protected Label Label1;
    protected RadioButton radioMTLayer;
    protected Label Label8;
    protected RadioButton radioBRFront;
    protected Label Label7;
    protected RadioButton radioSDBack;
    protected Label lbMSG;
    protected ImageButton imgBack;
    protected ImageButton imgDel;
    protected ImageButton imgSave;
    protected Label lbInfo;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected TextBox textSrchFormH;
    protected TextBox textFormH;
    protected TextBox textReqClassH;
    protected TextBox textEleH;
    protected TextBox textFieldH;
    protected TextBox textQukInfoH;
    protected TextBox textRessetH;
    protected TextBox textBrandH;
    protected TextBox textGlobalH;
    protected TextBox textImgID;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected Telerik.Web.UI.RadWindow ExplorerWindow;
    protected HtmlForm form1;

    protected global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Reloaded by MyInit on every request, so a postback edits a fresh copy, and changes last only
    /// if SaveXML writes them out.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        // MyInit runs on postbacks too, which the save and delete handlers need because they work
        // on xmlForm.
        MyInit();
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void MyInit()
    {
        // Assumes the session holds a user, since ToString is called on Session["User"] directly.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());  //获取表格
        LayUtil.SetFont(form1, Application);
    }

    private void InitCtrl()
    {
        //不显示标题条
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        //assign hiden variable
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textBrandH.Text = LayUtil.GetQueryString(Request, "brand");
        textGlobalH.Text = LayUtil.GetQueryString(Request, "global");

        string imgSrc = "";
        string left = "";
        string top = "";
        string width = "";
        string height = "";
        // With no element name, all five fields stay empty and the page acts as an "add new image"
        // form.
        if (textEleH.Text != "")
        {
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                // The loop does not stop at a match, so if several children share the name the
                // last one supplies the values; with no match the fields stay empty.
                if (node.Name == textEleH.Text)
                {
                    imgSrc = node.InnerText;
                    left = LayUtil.GetAttribute(node, "left");
                    top = LayUtil.GetAttribute(node, "top");
                    width = LayUtil.GetAttribute(node, "width");
                    height = LayUtil.GetAttribute(node, "height");
                }
            }

        }

        textImgSrc.Text = imgSrc;
        textLeft.Text = left.ToString();
        textTop.Text = top.ToString();
        textWidth.Text = width.ToString();
        textHeight.Text = height.ToString();
       
        //Navigate
        imgDel.Visible = false;
        // The back button checks the context in this order: resultset, quickinfo, form,
        // searchform. The first non-empty one picks the target page.
        if (textRessetH.Text != "")
            imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text;
        else if (textQukInfoH.Text != "")
            imgBack.PostBackUrl = "FormDesignerQuk.aspx?quickinfo=" + textQukInfoH.Text;
        else if (textFormH.Text != "")
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text+"&brand="+textBrandH.Text;
        else if (textSrchFormH.Text != "")
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;

        // Delete is offered only when an existing element is being edited.
        if (textEleH.Text != "")
            imgDel.Visible = true;
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // A known element name means edit; an empty name means create.
        if (textEleH.Text != "")
            UpdateField();
        else
            AddField();
        
        // On a failed save the user stays on the page with an alert, and the redirect is skipped.
        if (!SaveXML())
        {
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }

        NavigateBack();
    }

    /// <summary>
    /// Builds a fresh element from the editor fields and places it among the root's children
    /// according to the layer radio buttons.
    /// </summary>
    private void AddField()
    {
        //get element
        XmlElement XE;
        // A new name takes the highest numeric suffix among children named image<n>, plus one. For
        // example, image1, image3 and imageX give curmax 3 and a new name of image4; with no such
        // children the result is image1.
        if (textEleH.Text == "")
        {
            int curmax=0;
            foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
            {
                if ((node.Name.Length >= 5) && (node.Name.Substring(0, 5) == "image"))
                {
                    if ((node.Name.Length >= 6) && (LayUtil.IsNumeric(node.Name.Substring(5))))
                    {
                        int tmpi = int.Parse(node.Name.Substring(5));
                        if (tmpi > curmax)
                            curmax = tmpi;
                    }
                }
            }
            curmax++;
            XE = xmlForm.CreateElement("image" + curmax.ToString());
        }
        else
        {
            // Reached when UpdateField moves an element to another layer. The old node is already
            // removed, so the same name is reused.
            XE = xmlForm.CreateElement(textEleH.Text);    
        }

        // An empty source falls back to "x.gif".
        if (textImgSrc.Text != "")
            XE.InnerText = textImgSrc.Text;
        else
            XE.InnerText = "x.gif";
        // A left or top that fails LayUtil.IsNumeric becomes "1", while a bad width or height is
        // stored as an empty string.
        if (LayUtil.IsNumeric(textLeft.Text))
            LayUtil.SetAttribute(XE,"left", textLeft.Text);
        else
            LayUtil.SetAttribute(XE, "left", "1");
        if (LayUtil.IsNumeric(textTop.Text))
            LayUtil.SetAttribute(XE, "top", textTop.Text);
        else
            LayUtil.SetAttribute(XE, "top", "1");
        if (LayUtil.IsNumeric(textWidth.Text))
            LayUtil.SetAttribute(XE, "width", textWidth.Text);
        else
            LayUtil.SetAttribute(XE, "width", "");
        if (LayUtil.IsNumeric(textHeight.Text))
            LayUtil.SetAttribute(XE, "height", textHeight.Text);
        else
            LayUtil.SetAttribute(XE, "height", "");

        //get layer
        if (radioSDBack.Checked)  //send to back
        {
            // Sending to back puts the element before the root's first child, unless that child is
            // missing or has empty inner XML, in which case it is appended.
            if (xmlForm.DocumentElement.FirstChild != null && xmlForm.DocumentElement.FirstChild.InnerXml != "")
                xmlForm.DocumentElement.InsertBefore(XE, xmlForm.DocumentElement.FirstChild);
            else //nothing in first layer, only insert to second.
                xmlForm.DocumentElement.AppendChild(XE);
        }
        else //middle layer
        {
            // Any choice other than radioSDBack, including radioBRFront, lands here. The element
            // goes just before the first sys_button1 element, or at the end if there is none.
            XmlNodeList nl;
            nl = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
            if (nl.Count > 0)
                xmlForm.DocumentElement.InsertBefore(XE, nl[0]);
            else
            {
                xmlForm.DocumentElement.AppendChild(XE);
            }
        }


    }
    private void UpdateField()//update the values
    {
        if (textEleH.Text == "")
            return;  //use add when element not exist

        // With radioMTLayer checked, the element keeps its position and only its text and four
        // attributes are rewritten, using the same defaults as AddField.
        if (radioMTLayer.Checked)
        {
            foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == textEleH.Text)
                {
                    if (textImgSrc.Text != "")
                        node.InnerText = textImgSrc.Text;
                    else
                        node.InnerText = "x.gif";
                    if (LayUtil.IsNumeric(textLeft.Text))
                        LayUtil.SetAttribute(node, "left", textLeft.Text);
                    else
                        LayUtil.SetAttribute(node, "left", "1");
                    if (LayUtil.IsNumeric(textTop.Text))
                        LayUtil.SetAttribute(node, "top", textTop.Text);
                    else
                        LayUtil.SetAttribute(node, "top", "1");
                    if (LayUtil.IsNumeric(textWidth.Text))
                        LayUtil.SetAttribute(node, "width", textWidth.Text);
                    else
                        LayUtil.SetAttribute(node, "width", "");
                    if (LayUtil.IsNumeric(textHeight.Text))
                        LayUtil.SetAttribute(node, "height", textHeight.Text);
                    else
                        LayUtil.SetAttribute(node, "height", "");
                    break;
                }
            }

        }
        else //change layer
        {
            // Changing layer removes the node and lets AddField re-create it at the new position.
            // Only the source and the four attributes carry over, so any other attributes of the
            // old node are dropped.
            foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(node);
                    AddField();
                    // The break ends the enumeration right after the collection has been changed
                    // by RemoveChild.
                    break;
                }

            }
        }

    }
   /// <summary>
   /// Returns the store's success flag. The target store is the first non-empty context among form,
   /// quickinfo, resultset and searchform.
   /// </summary>
   public bool SaveXML()
    {
        if (textFormH.Text != "")
        {
            // Inside the form branch, an empty reqclass saves either a plain form or a brand form,
            // depending on the "brand" query value. That query value and "form" are read from the
            // request rather than from the hidden boxes.
            if (textReqClassH.Text == "")
            {
                if (LayUtil.GetQueryString(Request, "brand").Length == 0)
                    return FormDesignerBR.SaveFormXML(LayUtil.GetQueryString(Request, "form"), xmlForm.InnerXml);
                else
                    return FormDesignerBR.SaveBannerFormXML(LayUtil.GetQueryString(Request, "form"), LayUtil.GetQueryString(Request, "brand"), xmlForm.InnerXml);
            }
            else
                return FormDesignerBR.SaveClassFormXML(textFormH.Text, textReqClassH.Text, xmlForm.InnerXml);
        }
        else if (textQukInfoH.Text != "")
            return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml);
        else if (textRessetH.Text != "")
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        else if (textSrchFormH.Text != "")
            return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);

        // With no context set, nothing is written and the call still reports success.
        return true;
    }

    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        //delete
        if (textEleH.Text != "")
        {
            // Only the first child with the matching name is removed.
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == textEleH.Text)
                {
                    xmlForm.DocumentElement.RemoveChild(node);
                    break;
                }

            }
            // The save result is ignored here, so the page navigates back even if writing failed.
            SaveXML();
        }
        NavigateBack();
    }
    /// <summary>
    /// Redirect targets are checked in the order form, searchform, quickinfo, resultset. If none is
    /// set, no redirect happens and the page renders again.
    /// </summary>
    private void NavigateBack()
    {
        if (textFormH.Text != "")
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text + "&brand=" + textBrandH.Text);
        else if (textSrchFormH.Text != "")
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);
        else if (textQukInfoH.Text != "")
            Response.Redirect("FormDesignerQuk.aspx?quickinfo=" + textQukInfoH.Text);
        else if (textRessetH.Text != "")
            Response.Redirect("FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text);

    }
}
