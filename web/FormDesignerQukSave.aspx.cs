/*
 * Admin-only page that sends the browser to an editor page chosen by the toelementtype query
 * value. It passes quickinfo and element through unchanged. Without toelementtype it only runs the
 * admin login check.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Xml;

public class Admin_FormDesignerQukSave : System.Web.UI.Page
{
	public XmlDocument xmlForm = new XmlDocument();

	protected void Page_Load(object sender, EventArgs e)
	{
		LayUtil.CheckLoginAdmin(Session, Response);

		// A redirect happens only when toelementtype is present and not empty.
		if (LayUtil.GetQueryString(Request, "toelementtype").Length > 0)
			RedirectEditPage();
	}

	public void RedirectEditPage()
	{
		string strElementType = LayUtil.GetQueryString(Request, "toelementtype");
		LayUtil.GetQueryString(Request, "toform");
		LayUtil.GetQueryString(Request, "reqclass");
		LayUtil.GetQueryString(Request, "brand");
		string strElement = LayUtil.GetQueryString(Request, "toelement");
		LayUtil.GetQueryString(Request, "searchform");
		string strQuickInfo = LayUtil.GetQueryString(Request, "quickinfo");

		// Types not listed below go to FormDesignerQuk.aspx with the same two parameters.
		string strUrl = "FormDesignerQuk.aspx?quickinfo=" + strQuickInfo + "&element=" + strElement;

		// Matching is case-sensitive. "label" goes to
		// FormEditLabel.aspx?quickinfo=...&element=..., while "Label" gets the default URL.
		switch (strElementType)
		{
			case "displayfield":
				strUrl = "FormEditDispField.aspx?quickinfo=" + strQuickInfo + "&element=" + strElement;
				break;
			case "label":
				strUrl = "FormEditLabel.aspx?quickinfo=" + strQuickInfo + "&element=" + strElement;
				break;
			case "hyperlink":
				strUrl = "FormEditHyperLink.aspx?quickinfo=" + strQuickInfo + "&element=" + strElement;
				break;
			case "image":
				strUrl = "FormEditImage.aspx?quickinfo=" + strQuickInfo + "&element=" + strElement;
				break;
			case "page":
				strUrl = "FormEditPage.aspx?quickinfo=" + strQuickInfo + "&element=" + strElement;
				break;
			case "sys_button":
				strUrl = "FormEditBtn.aspx?quickinfo=" + strQuickInfo + "&element=" + strElement;
				break;
			case "preview":
				strUrl = "FormEditPrv.aspx?quickinfo=" + strQuickInfo + "&element=" + strElement;
				break;
		}

		Response.Redirect(strUrl);
	}
}
