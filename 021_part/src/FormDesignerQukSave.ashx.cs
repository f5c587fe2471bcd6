/*
 * Lets an administrator move from the quick form designer to the edit page for one element type.
 * After the admin login check, the page acts only when the query string has a non-empty
 * "toelementtype". RedirectEditPage then picks the target page by that type and redirects with the
 * incoming "quickinfo" and "toelement" values. Control always ends in Response.Redirect, so this
 * request renders no page of its own.
 */
using System;


using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;

public partial class Admin_FormDesignerQukSave : System.Web.UI.Page
{
    public XmlDocument xmlForm = new XmlDocument();

    protected void Page_Load(object sender, EventArgs e)
    {
        SolveDex.CheckLoginAdmin(Session, Response);

        if (SolveDex.GetQueryString(Request, "toelementtype").Length > 0)
        {
            RedirectEditPage();
        }
    }

    public void RedirectEditPage()
    {
        // Only toelementtype, quickinfo and toelement are used to build the URL. The other query
        // values are read but never passed on.
        string toelementtype = SolveDex.GetQueryString(Request, "toelementtype");
        string toform = SolveDex.GetQueryString(Request, "toform");
        string reqclass = SolveDex.GetQueryString(Request, "reqclass");
        string brand = SolveDex.GetQueryString(Request, "brand");
        string toelement = SolveDex.GetQueryString(Request, "toelement");
        string searchform = SolveDex.GetQueryString(Request, "searchform");
        string quickinfo = SolveDex.GetQueryString(Request, "quickinfo");
        // This default is used when the type matches no case below. For example, "textbox" with
        // quickinfo=5 and toelement=e1 goes to FormDesignerQuk.aspx?quickinfo=5&element=e1.
        string url = "FormDesignerQuk.aspx?quickinfo=" + quickinfo + "&element=" + toelement;

        // The match is exact and case-sensitive, so "Label" falls through to the default URL.
        switch (toelementtype)
        {
            case "displayfield":
                url = "FormEditDispField.aspx?quickinfo=" + quickinfo + "&element=" + toelement;
                break;
            case "label":
                url = "FormEditLabel.aspx?quickinfo=" + quickinfo + "&element=" + toelement;
                break;
            case "hyperlink":
                url = "FormEditHyperLink.aspx?quickinfo=" + quickinfo + "&element=" + toelement;
                break;
            case "image":
                url = "FormEditImage.aspx?quickinfo=" + quickinfo + "&element=" + toelement;
                break;
            case "page":
                url = "FormEditPage.aspx?quickinfo=" + quickinfo + "&element=" + toelement;
                break;
            case "sys_button":
                url = "FormEditBtn.aspx?quickinfo=" + quickinfo + "&element=" + toelement;
                break;
            case "preview":
                url = "FormEditPrv.aspx?quickinfo=" + quickinfo + "&element=" + toelement;
                break;
        }

        Response.Redirect(url);


    }

    

}
