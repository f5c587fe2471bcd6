/*
 * Admin page for editing the link-column attributes of one element inside the "result" sections of
 * a form XML document. Query string values are copied into hidden text boxes on the first request
 * so that they survive postbacks. The form XML is loaded again on every request, InitCtrl copies
 * the matching element's attributes into the edit boxes, and saving writes the box values back
 * onto that element. The result is then stored under the result set name before the page redirects
 * to the result set designer. Delete removes the element, saves and redirects the same way.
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

public partial class Admin_FormEditRSLink : System.Web.UI.Page
{
    public XmlDocument xmlForm;
    public DataSet ds;
    public Hashtable htROUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        MyInit();

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void MyInit()
    {
        LayUtil.SetFont(form1, Application);
        // Loaded on every request, postbacks included, so the click handlers always work on a
        // fresh copy rather than one kept between requests.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
    }

    private void InitCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
        textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
        textFormH.Text = LayUtil.GetQueryString(Request, "form");
        textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
        textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textGlobalH.Text = LayUtil.GetQueryString(Request, "global");

        string strHeading = "Enter Heading";
        string strImg = "";
        string strHasItemImg = "";
        string strHasUnRdItemImg = "";
        string strImgAlt = "";
        string strWidth = "60";
        string PageTable;

        // With no element name the boxes keep the defaults above.
        if (textEleH.Text != "")
        {
            foreach (XmlNode xnMy in xmlForm.DocumentElement.ChildNodes)
            {
                // Matches child names that start with "result" in any letter case, such as
                // "ResultSet1".
                if (xnMy.Name.Substring(0, 6).ToLower() == "result")
                {
                    foreach (XmlNode xTabRef in xnMy.ChildNodes)
                    {
                        // The loop does not stop at a match, so a later matching element
                        // overwrites values read from an earlier one.
                        if (xTabRef.Name == textEleH.Text)
                        {
                            strHeading = LayUtil.GetAttribute(xTabRef, "heading");
                            strImg = LayUtil.GetAttribute(xTabRef, "linkimg");
                            strHasItemImg = LayUtil.GetAttribute(xTabRef, "linkhasitemsimg");
                            strHasUnRdItemImg = LayUtil.GetAttribute(xTabRef, "linkhasunreaditemsimg");
                            strImgAlt = LayUtil.GetAttribute(xTabRef, "linkimgalt");
                            strWidth = LayUtil.GetAttribute(xTabRef, "width");
                        }
                    }
                }
            }
        }

        PageTable = LayUtil.GetAttribute(xmlForm.DocumentElement, "table");
        if (PageTable == "")
            PageTable = "user";

        textHeading.Text = strHeading;
        textImg.Text = strImg;
        textHasItemImg.Text = strHasItemImg;
        textHasUnRdItemImg.Text = strHasUnRdItemImg;
        textImgAlt.Text = strImgAlt;

        // A width of "50%" puts "50" in the percent box, while "120" goes unchanged into the plain
        // width box.
        if (LayUtil.IsPercentage(strWidth))
        {
            textWidthP.Text = strWidth.Substring(0, strWidth.Length - 1);
        }
        else
        {
            textWidth.Text = strWidth;
        }

        imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text;
        imgDel.Visible = false;
    }

    /// <summary>
    /// An existing element name means the element is edited in place.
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
        if (!SaveXML())
        {
            // On a failed save the page stays put and shows an alert instead of redirecting.
            ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
            return;
        }
        NavigateBack();
    }

    private void AddField()
    {
    }

    private void UpdateField()
    {
        if (textEleH.Text == "")
        {
            return;
        }
        if (textEleH.Text != "")
        {
            bool bFound = false;
            foreach (XmlElement xnMy in xmlForm.DocumentElement.ChildNodes)
            {
                if (xnMy.Name.Substring(0, 6).ToLower() == "result")
                {
                    foreach (XmlElement xTabRef in xnMy.ChildNodes)
                    {
                        if (xTabRef.Name == textEleH.Text)
                        {
                            LayUtil.SetAttribute(xTabRef, "heading", textHeading.Text);
                            LayUtil.SetAttribute(xTabRef, "linkimg", textImg.Text);
                            LayUtil.SetAttribute(xTabRef, "linkhasitemsimg", textHasItemImg.Text);
                            LayUtil.SetAttribute(xTabRef, "linkhasunreaditemsimg", textHasUnRdItemImg.Text);
                            LayUtil.SetAttribute(xTabRef, "linkimgalt", textImgAlt.Text);

                            // A numeric percent box takes precedence: "50" is stored as "50%".
                            // Otherwise the plain width box is stored as typed.
                            if (LayUtil.IsNumeric(textWidthP.Text))
                            {
                                LayUtil.SetAttribute(xTabRef, "width", textWidthP.Text + "%");
                            }
                            else
                            {
                                LayUtil.SetAttribute(xTabRef, "width", textWidth.Text);
                            }
                            // Result sections are searched in order until the element is found;
                            // the outer break then leaves after the first matching section.
                            bFound = true;
                            break;
                        }
                    }
                    if (bFound)
                        break;
                }
            }
        }
    }

    /// <summary>
    /// With no result set name nothing is written, yet true is returned, so the page still
    /// redirects.
    /// </summary>
    public bool SaveXML()
    {
        if (textRessetH.Text != "")
            return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
        else
            return true;
    }

    protected void imgDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textEleH.Text != "")
        {
            foreach (XmlNode xnMy in xmlForm.DocumentElement.ChildNodes)
            {
                // Every result section is searched, and each section can lose at most one element.
                if (xnMy.Name.Substring(0, 6).ToLower() == "result")
                {
                    foreach (XmlNode xTabRef in xnMy.ChildNodes)
                    {
                        if (xTabRef.Name == textEleH.Text)
                        {
                            // The break right after the removal keeps the loop from moving on over
                            // the changed child list.
                            xnMy.RemoveChild(xTabRef);
                            break;
                        }
                    }
                }
            }
            SaveXML();
        }

        NavigateBack();
    }

    private void NavigateBack()
    {
        // Passes global and resultset back so the designer reopens the same result set.
        Response.Redirect("FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text);
    }
}
