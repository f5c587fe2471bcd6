/*
 * Serves an admin form-designer page that, when the query string names a target element type,
 * redirects to the editor page for that element; otherwise the load does nothing past the admin
 * login check. The helpers work on xmlForm. One loads the form XML from the request into it. One
 * writes the toolbox and control positions onto it from "top,left" query values. One saves it
 * through one of three FormDesignerBR calls, chosen by the reqclass and brand values. The XML must
 * be loaded before positions are written, since writing them walks xmlForm.DocumentElement.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;


using MimeTec.Projects.CEAI;

public partial class Admin_FormDesignerSrchSave : System.Web.UI.Page {
	public XmlDocument xmlForm = new XmlDocument();

	protected void Page_Load(object sender, EventArgs e) {
		LayUtil.CheckLoginAdmin(Session, Response);
		// Any non-empty toelementtype triggers a redirect; a type that matches no case still
		// redirects, to the designer page itself.
		if (LayUtil.GetQueryString(Request, "toelementtype").Length > 0) {
			RedirectEditPage();
		}
	}

	private void MyInit() {
		xmlForm = FormXMLUtil.LoadXML(Request);
	}

	private bool SaveXML() {
		bool bRes = true;
		// A reqclass value takes precedence: brand is only looked at when reqclass is empty, so a
		// request carrying both saves a class form.
		if (LayUtil.GetQueryString(Request, "reqclass").Length == 0) {
			if (LayUtil.GetQueryString(Request, "brand").Length == 0) {
				bRes = FormDesignerBR.SaveFormXML(LayUtil.GetQueryString(Request, "form"), xmlForm.InnerXml);
			} else {
				bRes = FormDesignerBR.SaveBannerFormXML(LayUtil.GetQueryString(Request, "form"),
					LayUtil.GetQueryString(Request, "brand"), xmlForm.InnerXml);
			}
		} else {
			bRes = FormDesignerBR.SaveClassFormXML(LayUtil.GetQueryString(Request, "form"),
				LayUtil.GetQueryString(Request, "reqclass"), xmlForm.InnerXml);
		}
		// Returns whatever the chosen save call reports; the initial true is always overwritten by
		// one of the three branches.
		return bRes;
	}
	/// <summary>
	/// Normalises one coordinate: null or empty gives "1"; if "px" appears in any case the last two
	/// characters are dropped; a whole number below 1 becomes "1". Traces: "25px" gives "25", "0px"
	/// gives "1", "-3" gives "1". A value that is not a whole number, such as "12.5", makes
	/// int.Parse throw, the exception is swallowed, and the value is returned unchanged.
	/// </summary>
	private string CheckPos(string strLoc) {
		if (strLoc == null || strLoc == string.Empty) return "1";
		if (strLoc.ToLower().IndexOf("px") != -1) {
			strLoc = strLoc.Substring(0, strLoc.Length - 2);
		}
		try {
			int aNum = int.Parse(strLoc);
			if (aNum < 1) return "1";
		} catch {
		}
		return strLoc;
	}

	private bool PrepareXML() {
		string strPos = LayUtil.GetQueryString(Request, "ele_toolbox");
		// The value must contain a comma, e.g. "120px,45" splits into "120px" and "45"; without
		// one IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
		string strTop = strPos.Substring(0, strPos.IndexOf(","));
		string strLft = strPos.Substring((strPos.IndexOf(",") + 1));

		strTop = CheckPos(strTop);
		strLft = CheckPos(strLft);

		LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxtop", strTop);
		LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxleft", strLft);

		// Each child of the root is cast to XmlElement, so all children must be elements, and each
		// needs an "ele_" + name query value in the same top,left form; a child named field1 reads
		// ele_field1.
		foreach (XmlNode eControl in xmlForm.DocumentElement.ChildNodes) {
			XmlElement eCtrl = (XmlElement)eControl;
			strPos = LayUtil.GetQueryString(Request, "ele_" + eControl.Name);
			strTop = strPos.Substring(0, strPos.IndexOf(","));
			strLft = strPos.Substring((strPos.IndexOf(",") + 1));

			strTop = CheckPos(strTop);
			strLft = CheckPos(strLft);

			eCtrl.SetAttribute("top", strTop);
			eCtrl.SetAttribute("left", strLft);
		}

		// Always reports true; bad input surfaces as exceptions instead.
		return true;
	}

	public void RedirectEditPage() {
		string url = "";
		string toType = LayUtil.GetQueryString(Request, "toelementtype");
		string toForm = LayUtil.GetQueryString(Request, "toform");
		string strReqClass = LayUtil.GetQueryString(Request, "reqclass");
		string strBrand = LayUtil.GetQueryString(Request, "brand");
		string strElement = LayUtil.GetQueryString(Request, "toelement");
		string strSearchForm = LayUtil.GetQueryString(Request, "searchform");

		// Default target when toelementtype matches none of the cases below: back to the designer
		// with the same form, reqclass and brand.
		url = "FormDesigner.aspx?form=" + LayUtil.GetQueryString(Request, "form")
			+ "&reqclass=" + LayUtil.GetQueryString(Request, "reqclass") + "&brand=" + LayUtil.GetQueryString(Request, "brand");

		// Each known type replaces the default with its editor page, passing searchform and the
		// toelement value as element; sysfield and sys_field both lead to the same page.
		switch (toType) {
			case "sys_button_inlinecomments":
				url = "editsysbuttoninlineDB.asp?searchform=" + strSearchForm + "&element=" + strElement;
				break;
			case "sys_button":
				url = "FormEditBtn.aspx?searchform=" + strSearchForm + "&element=" + strElement;
				break;
			case "label":
				url = "FormEditLabel.aspx?searchform=" + strSearchForm + "&element=" + strElement;
				break;
			case "hyperlink":
				url = "FormEditHyperLink.aspx?searchform=" + strSearchForm + "&element=" + strElement;
				break;
			case "sysfield":
				url = "FormEditSysField.aspx?searchform=" + strSearchForm + "&element=" + strElement;
				break;
			case "field":
				url = "FormEditUsrField.aspx?searchform=" + strSearchForm + "&element=" + strElement;
				break;
			case "readonlyfield":
				url = "FormEditROField.aspx?searchform=" + strSearchForm + "&element=" + strElement;
				break;
			case "sys_field":
				url = "FormEditSysField.aspx?searchform=" + strSearchForm + "&element=" + strElement;
				break;
			case "fieldcombo":
				url = "FormEditComboField.aspx?searchform=" + strSearchForm + "&element=" + strElement;
				break;
			case "image":
				url = "FormEditImage.aspx?searchform=" + strSearchForm + "&element=" + strElement;
				break;
			case "page":
				url = "FormEditPage.aspx?searchform=" + strSearchForm + "&element=" + strElement;
				break;
			case "preview":
				url = "FormEditPrv.aspx?searchform=" + strSearchForm + "&element=" + strElement;
				break;
			case "sysstat":
				url = "FormEditStat.aspx?searchform=" + strSearchForm + "&element=" + strElement;
				break;
		}
		// Response.Redirect with only a URL ends the response, so nothing after this runs for the
		// request.
		Response.Redirect(url);
	}
}
