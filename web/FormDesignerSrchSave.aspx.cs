/*
 * Admin form-designer page that checks the admin login on load and, when a target element type is
 * given, sends the browser to that element's edit page. Its other members work on the shared
 * xmlForm document in a fixed order: MyInit loads it from the request, PrepareXML writes toolbox
 * and element positions into it, and SaveXML stores its markup. PrepareXML and SaveXML read
 * xmlForm.DocumentElement and InnerXml, so MyInit has to run before either of them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_FormDesignerSrchSave : System.Web.UI.Page
{
    public System.Xml.XmlDocument xmlForm = new System.Xml.XmlDocument();
     
    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check comes before the redirect, so a non-admin request reaches no edit page.
        LayUtil.CheckLoginAdmin(Session, Response);

        if (LayUtil.GetQueryString(Request, "toelementtype").Length > 0)
        {
            RedirectEditPage();
        }
    }

    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadXML(Request); //load from request data
    }

    private bool SaveXML()
    {
        bool saveOK = true;
        // A request class takes precedence over a brand: if reqclass is non-empty, brand is
        // ignored, and only when both are empty is the plain form saved.
        if (LayUtil.GetQueryString(Request, "reqclass").Length == 0)
        {
            if (LayUtil.GetQueryString(Request, "brand").Length == 0)
                saveOK = FormDesignerBR.SaveFormXML(LayUtil.GetQueryString(Request, "form"), xmlForm.InnerXml);
            else
                saveOK = FormDesignerBR.SaveBannerFormXML(LayUtil.GetQueryString(Request, "form"), LayUtil.GetQueryString(Request, "brand"), xmlForm.InnerXml);
        }
        else
        {
            saveOK = FormDesignerBR.SaveClassFormXML(LayUtil.GetQueryString(Request, "form"), LayUtil.GetQueryString(Request, "reqclass"), xmlForm.InnerXml);
        }

        return saveOK;
    }

    /// <summary>
    /// Normalizes a position value. Empty or null gives "1", "120px" gives "120", and "-5" or "0"
    /// gives "1". A value that fails to parse, such as "abc", is returned unchanged.
    /// </summary>
    private string CheckPos(string strLoc)
    {
        if (strLoc == null || strLoc == String.Empty)
            return "1";

        // The last two characters are dropped whenever "px" appears in the value, in any letter
        // case.
        if (strLoc.ToLower().IndexOf("px") != -1)
            strLoc = strLoc.Substring(0, strLoc.Length - 2);

        try
        {
            int loc = Int32.Parse(strLoc);
            if (loc < 1)
                return "1";
        }
        catch
        {
        }

        return strLoc;
    }

    private bool PrepareXML()
    {
        // The value must have the form "top,left". Without a comma, IndexOf returns -1 and
        // Substring throws ArgumentOutOfRangeException.
        string strXY = LayUtil.GetQueryString(Request, "ele_toolbox");
        string topPos = strXY.Substring(0, strXY.IndexOf(","));
        string leftPos = strXY.Substring(strXY.IndexOf(",") + 1);
        topPos = CheckPos(topPos);
        leftPos = CheckPos(leftPos);
        // Toolbox positions go on the root element. Element positions go on each child, further
        // down.
        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxtop", topPos);
        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxleft", leftPos);

        System.Xml.XmlElement eleNode;

        // Each child's position comes from the query key "ele_" plus the child's name, so the
        // posted keys must match the element names.
        foreach (System.Xml.XmlNode node in xmlForm.DocumentElement.ChildNodes)
        {
            // Every child must be an element. A comment or text node here throws
            // InvalidCastException.
            eleNode = (System.Xml.XmlElement)node;

            strXY = LayUtil.GetQueryString(Request, "ele_" + node.Name);
            topPos = strXY.Substring(0, strXY.IndexOf(","));
            leftPos = strXY.Substring(strXY.IndexOf(",") + 1);
            topPos = CheckPos(topPos);
            leftPos = CheckPos(leftPos);
            eleNode.SetAttribute("top", topPos);
            eleNode.SetAttribute("left", leftPos);
        }

        return true;
    }

    public void RedirectEditPage()
    {
        string editformtype = LayUtil.GetQueryString(Request, "toelementtype");
        string toform = LayUtil.GetQueryString(Request, "toform");
        string reqclass = LayUtil.GetQueryString(Request, "reqclass");
        string brand = LayUtil.GetQueryString(Request, "brand");
        string element = LayUtil.GetQueryString(Request, "toelement");
        string searchform = LayUtil.GetQueryString(Request, "searchform");
        // This is the default target. Element types not matched below return to the designer with
        // the same form, reqclass and brand.
        string editpath = "FormDesigner.aspx?form=" + LayUtil.GetQueryString(Request, "form") + "&reqclass=" + LayUtil.GetQueryString(Request, "reqclass") + "&brand=" + LayUtil.GetQueryString(Request, "brand");

        switch (editformtype)
        {
            case "sys_button_inlinecomments":
                {
                    editpath = "editsysbuttoninlineDB.asp?searchform=" + searchform + "&element=" + element;
                    break;
                }
            case "sys_button":
                {

                    editpath = "FormEditBtn.aspx?searchform=" + searchform + "&element=" + element;
                    break;
                }
            case "label":
                {
                    editpath = "FormEditLabel.aspx?searchform=" + searchform + "&element=" + element;
                    break;
                }
            case "hyperlink":
                {
                    editpath = "FormEditHyperLink.aspx?searchform=" + searchform + "&element=" + element;
                    break;
                }
            // "sysfield" and "sys_field" both open FormEditSysField.aspx.
            case "sysfield":
                {
                    editpath = "FormEditSysField.aspx?searchform=" + searchform + "&element=" + element;
                    break;
                }
            case "field":
                {
                    editpath = "FormEditUsrField.aspx?searchform=" + searchform + "&element=" + element;
                    break;
                }
            case "readonlyfield":
                {
                    editpath = "FormEditROField.aspx?searchform=" + searchform + "&element=" + element;
                    break;
                }
            case "sys_field":
                {
                    editpath = "FormEditSysField.aspx?searchform=" + searchform + "&element=" + element;
                    break;
                }
            case "fieldcombo":
                {
                    editpath = "FormEditComboField.aspx?searchform=" + searchform + "&element=" + element;
                    break;
                }
            case "image":
                {
                    editpath = "FormEditImage.aspx?searchform=" + searchform + "&element=" + element;
                    break;
                }
            case "page":
                {
                    editpath = "FormEditPage.aspx?searchform=" + searchform + "&element=" + element;
                    break;
                }
            case "preview":
                {
                    editpath = "FormEditPrv.aspx?searchform=" + searchform + "&element=" + element;
                    break;
                }
            case "sysstat":
                {
                    editpath = "FormEditStat.aspx?searchform=" + searchform + "&element=" + element;
                    break;
                }

        }

        // Response.Redirect with a single argument ends the response, so nothing after this call
        // runs for the request.
        Response.Redirect(editpath);
    }
}
