/*
 * Sends the form designer to the editor page that matches the kind of element picked. The editor
 * page is chosen from the "toelementtype" query value. When that value is present, Page_Load hands
 * control to RedirectEditPage. RedirectEditPage builds one target URL from the form, request
 * class, brand and element values in the query string, then ends the request with a redirect. When
 * "toelementtype" is absent, no redirect happens and the page renders as normal.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.UltraWebChart;
using Telerik.Web.UI;
using Infragistics.WebUI.WebDataInput;

public partial class Admin_FormDesignerSave : System.Web.UI.Page 
{
    public XmlDocument xmlForm = new XmlDocument();

    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs before any query value is read, so a redirect can only follow it.
        LayUtil.CheckLoginAdmin(Session, Response);

        // An empty or missing "toelementtype" skips the redirect, and the page then renders its
        // own markup.
        if (LayUtil.GetQueryString(Request, "toelementtype").Length > 0)
        {
            RedirectEditPage();
        }
    }
    public void RedirectEditPage()
    {
        // The chosen editor pages get the "toform" value. The fallback URL uses "form" instead, so
        // each of the two values serves a different target.
        string tpTyp = LayUtil.GetQueryString(Request, "toelementtype");
        String formstr = LayUtil.GetQueryString(Request, "toform");
        String reqst = LayUtil.GetQueryString(Request, "reqclass");
        String brandst = LayUtil.GetQueryString(Request, "brand");
        String ele = LayUtil.GetQueryString(Request, "toelement");

        // This is the fallback target when the element type matches no case. For example,
        // "toelementtype=unknown" leads back to FormDesigner.aspx with the original form, request
        // class and brand.
        String url = "FormDesigner.aspx?form=" + LayUtil.GetQueryString(Request, "form")
                                 + "&reqclass=" + LayUtil.GetQueryString(Request, "reqclass")
                                 + "&brand=" + LayUtil.GetQueryString(Request, "brand");

        // Each case replaces the whole URL. Only some targets carry the brand: label, sys_button,
        // hyperlink, sysfield, image, page and preview. The others pass just form, request class
        // and element.
        switch (tpTyp)
        {
            case "sys_button_inlinecomments":
                {
                    url = "FormEditInline.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&element=" + ele;
                    break;
                }
            case "label":
                {
                    url = "FormEditLabel.aspx?form="
                            + formstr + "&reqclass=" + reqst
                            + "&brand=" + brandst
                            + "&element=" + ele;
                    break;
                }
            case "sys_button":
                {
                    url = "FormEditBtn.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&brand=" + brandst + "&element=" + ele;
                    break;
                }

            case "hyperlink":
                {
                    url = "FormEditHyperLink.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&brand=" + brandst + "&element=" + ele;
                    break;
                }
            case "sysfield":
                {
                    url = "FormEditSysField.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&brand=" + brandst + "&element=" + ele;
                    break;
                }
            case "field":
                {
                    url = "FormEditUsrField.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&element=" + ele;
                    break;
                }
            case "readonlyfield":
                {
                    url = "FormEditROField.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&element=" + ele;
                    break;
                }
            // "sys_field" and "sysfield" open the same editor page, but only "sysfield" forwards
            // the brand.
            case "sys_field":
                {
                    url = "FormEditSysField.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&element=" + ele;
                    break;
                }
            case "fieldcombo":
                {
                    url = "FormEditComboField.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&element=" + ele;
                    break;
                }
            case "image":
                {
                    url = "FormEditImage.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&element=" + ele+ "&brand=" + brandst;
                    break;
                }

            // The page editor works on the form as a whole, so no element value is passed.
            case "page":
                {
                    url = "FormEditPage.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&brand=" + brandst;
                    break;
                }

            case "preview":
                {
                    url = "FormEditPrv.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&element=" + ele + "&brand=" + brandst;
                    break;
                }
            case "sysstat":
                {
                    url = "FormEditStat.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&element=" + ele;
                    break;
                }
            case "tree":
                {
                    url = "FormEditTree.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&element=" + ele;
                    break;
                }
            case "tab":
                {
                    url = "FormEditTab.aspx?form="
                            + formstr + "&reqclass=" + reqst + "&element=" + ele;
                    break;
                }
        }

        // Response.Redirect ends the current response here, so nothing runs after this call.
        Response.Redirect(url);
    }
}
