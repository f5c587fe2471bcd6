/*
 * Edits one field element in a form-layout XML document: it loads the document on every request,
 * fills the controls from the element named by the "element" query value (or prepares a new one),
 * and on save writes the control values back as attributes before persisting and redirecting to
 * the designer. The query values are copied into hidden text boxes on the first request so that
 * later postbacks still know which form, element and store they belong to. For request forms a
 * grid of users, built with a checkbox template, adds or removes "readonlyuser" children under the
 * edited element and saves each change at once. MyInit must run before any other step on every
 * request, because xmlForm is rebuilt each time; InitUserList must fill htROUser before the grid
 * binds.
 */
using System;
using System.Data;
using System.Collections;
using System.Xml;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;

public class Admin_FormEditUsrField : System.Web.UI.Page, IRequiresSessionState
{
	/// <summary>
	/// Layout document reloaded by MyInit on every request; every edit, delete and save acts on
	/// this instance, and the nested CheckTemplate reaches it through its parent page.
	/// </summary>
	public XmlDocument xmlForm;
	/// <summary>
	/// All users from UserDA.GetUsers, bound to the user grid on request forms.
	/// </summary>
	public DataSet ds;
	/// <summary>
	/// Keys are the "user" attribute values of the edited element's "readonlyuser" children, each
	/// with the value "true"; rebuilt on every request and read by CheckTemplate.IsEnable.
	/// </summary>
	public Hashtable htROUser;	// readonlyuser-Editable htable
	/// <summary>
	/// Data table whose columns the form fields are bound to, taken from the root's "table"
	/// attribute.
	/// </summary>
	public string strTable;

	protected System.Web.UI.ScriptManager ScriptManager1;
	protected Label lbTTL;
	protected Label Label1;
	protected Label lbFieldName;
	protected Infragistics.Web.UI.ListControls.WebDropDown ddFieldName;
	protected Label Label2;
	protected TextBox textCaption;
	protected Label Label3;
	protected TextBox textLeft;
	protected Label Label14;
	protected Label Label4;
	protected TextBox textTop;
	protected Label Label15;
	protected Label Label5;
	protected Infragistics.Web.UI.ListControls.WebDropDown ddFont;
	protected Label Label6;
	protected Infragistics.Web.UI.ListControls.WebDropDown ddFontSize;
	protected Label Label7;
	protected TextBox textFieldColor;
	protected Telerik.Web.UI.RadColorPicker cpField;
	protected RadioButton radioPlain;
	protected RadioButton radioHtml;
	protected Label Label9;
	protected TextBox textPlainWidth;
	protected Label Label16;
	protected Label Label8;
	protected TextBox textHTMLWidth;
	protected Label Label17;
	protected Label Label11;
	protected TextBox textPlainHeight;
	protected Label Label18;
	protected Label Label10;
	protected TextBox textHTMLHeight;
	protected Label Label19;
	protected Label Label12;
	protected TextBox textTabInd;
	protected Label lbAutoPopulate;
	protected CheckBox chkAutoPopulate;
	protected Label Label13;
	protected CheckBox chkRequired;
	protected Label lbRngSrch;
	protected Infragistics.Web.UI.ListControls.WebDropDown ddRgnSrch;
	protected Label lbReqClose;
	protected CheckBox chkReqClose;
	protected Label lbReadOnly;
	protected CheckBox chkReadOnly;
	protected LinkButton lbEditUser;
	protected Label lbUserMSG;
	protected Label lbIgnoreBRNew;
	protected CheckBox chkIgnoreBRNew;
	protected CheckBox chkIgnoreBRUpd;
	protected Label lbMSG;
	protected ImageButton imgBack;
	protected ImageButton imgDel;
	protected ImageButton imgSave;
	protected WebDataGrid dgUserList;
	protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSelUser;
	protected Label lbInfo;
	protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
	/// <summary>
	/// These hidden boxes hold the query values; InitCtrl sets them only on the first request, and
	/// the posted values carry them through later postbacks.
	/// </summary>
	protected TextBox textSrchFormH;
	protected TextBox textFormH;
	protected TextBox textReqClassH;
	protected TextBox textEleH;
	protected TextBox textFieldH;
	protected TextBox textQukInfoH;
	protected TextBox textRessetH;
	protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
	protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, System.EventArgs e)
    {
		// The login check comes before anything reads the session or the form XML.
		LayUtil.CheckLoginAdmin(Session, Response);
		// Runs on every request because xmlForm is not kept between requests.
		MyInit();
        if (!IsPostBack)
		{
			// Only on the first request, so values the user typed are not overwritten on postback.
			InitCtrl();
		}
		// Runs on postbacks too, so the dynamically created grid checkboxes exist again and their
		// CheckedChanged events can be raised.
		InitUserList();
	}

	void MyInit()
	{
		LayUtil.SetFont(form1, Application);	// set default font for application
		// The layout is loaded for the current session user; an empty "table" attribute falls back
		// to the "user" table.
		xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
		strTable = LayUtil.GetAttribute(xmlForm.DocumentElement, "table");
		if (strTable == "")
			strTable = "user";
	}
	/// <summary>
	/// Sets the controls for a first visit: starts from defaults, replaces them with the edited
	/// element's attributes when one is named, then shows or hides options by form type.
	/// </summary>
	void InitCtrl()
	{
		// default
		lbAutoPopulate.Visible = false;
		chkAutoPopulate.Visible = false;
		dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
		// set default user dialog box
		dialogSelUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
		// use term
		chkIgnoreBRNew.Text = "When Creating New " + Application["apprequestterm"].ToString();
		chkIgnoreBRUpd.Text = "When Updating Existing " + Application["apprequestterm"].ToString();

		// hidden value
		textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
		textFormH.Text = LayUtil.GetQueryString(Request, "form");
		textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
		textEleH.Text = LayUtil.GetQueryString(Request, "element");
		textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
		textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");

		// Defaults for a new field; for a new field the name is later replaced by the first
		// eligible column.
		string strFieldName = "Enter DB Field";
		string strFieldCaption = "";
		string strFont = Application["appfont"].ToString();
		string strFontSize = Application["appdeffontpx"].ToString();
		string strColor = "#000000";
		string width = LayUtil.TextDefWidth;
		string height = "";
		string tabindex = "";
		string strUserReq = "false";
		string strCloseReq = "false";
		string strRange = "";
		string strLeft = "";
		string strTop = "";
		string readonly_on = "false";
		string strHTMLEditor = "false";
		string strHTMLHeight = "";
		string strHTMLWidth = "";
		string strIgnoreBRNew = "false";
		string strIgnoreBRUpd = "false";

		// set variables if edit existing field
		if (textEleH.Text != "")
		{
			// Matching is by element name and the loop has no break, so if several children share
			// the name the last one's values are shown.
			foreach (XmlNode ele in xmlForm.DocumentElement.ChildNodes)
			{
				if (ele.Name == textEleH.Text)
				{
					strFieldName = ele.InnerText;
					strFieldCaption = LayUtil.GetAttribute(ele, "caption");
					strFont = LayUtil.GetAttribute(ele, "font-family");
					strFontSize = LayUtil.GetAttribute(ele, "font-size");
					strColor = LayUtil.GetAttribute(ele, "color");
					width = LayUtil.GetAttribute(ele, "width");
					height = LayUtil.GetAttribute(ele, "height");
					tabindex = LayUtil.GetAttribute(ele, "tabindex");
					// strUserReq used, because LayUtil.GetBAttr don't know if attribute exists or not
					strUserReq = LayUtil.GetAttribute(ele, "userreq");
					// strCloseReq used, because LayUtil.GetBAttr don't know if attribute exists or not
					strCloseReq = LayUtil.GetAttribute(ele, "closereq");
					strRange = LayUtil.GetAttribute(ele, "range");
					strLeft = LayUtil.GetAttribute(ele, "left");
					strTop = LayUtil.GetAttribute(ele, "top");
					readonly_on = LayUtil.GetAttribute(ele, "fieldreadonly");
					strHTMLEditor = LayUtil.GetAttribute(ele, "htmleditor");
					strHTMLHeight = LayUtil.GetAttribute(ele, "htmleditorheight");
					strHTMLWidth = LayUtil.GetAttribute(ele, "htmleditorwidth");

					string strType;
					// The column type decides whether the auto-populate option appears; only
					// "DateTime" shows it, with the stored "autopopulate" value.
					strType = DataDesignDA.GetFieldType(strTable, strFieldName);
					if (strType == "DateTime")
					{
						string strAutoPop = LayUtil.GetAttribute(ele, "autopopulate");
						if (strAutoPop == "true")
							chkAutoPopulate.Checked = true;
						else
							chkAutoPopulate.Checked = false;
						lbAutoPopulate.Visible = true;
						chkAutoPopulate.Visible = true;
					}


					strIgnoreBRNew = LayUtil.GetAttribute(ele, "IgnoreBRNew");
					strIgnoreBRUpd = LayUtil.GetAttribute(ele, "IgnoreBRUpd");
				}
			}
		}

		Infragistics.Web.UI.ListControls.DropDownItem ddItem;
		if (textEleH.Text == "")
		{	// new field
			lbFieldName.Visible = false;
			ddFieldName.Visible = true;

			// fill all field name not exist in table. htable used to check if used
			Hashtable ht = new Hashtable();
			foreach (XmlNode ele in xmlForm.DocumentElement.ChildNodes)
			{
				if (ht[ele.InnerText] == null)
					ht.Add(ele.InnerText, ele.InnerText);
			}
			ddFieldName.Items.Clear();
			DataSet dsTable = DataDesignDA.GetTblCol(strTable);
			foreach (DataRow myRow in dsTable.Tables[0].Rows)
			{
				// A column is offered only if it is unbound, has at least four characters and does
				// not start with "sys_"; e.g. "sys_id" and the three-letter "abc" are both left
				// out.
				if (ht[myRow["ColName"].ToString()] == null &&
						myRow["ColName"].ToString().Length >= 4 &&
						myRow["ColName"].ToString().Substring(0,4) != "sys_")
				{
					ddItem = new Infragistics.Web.UI.ListControls.DropDownItem(myRow["ColName"].ToString(), myRow["ColName"].ToString());
					ddFieldName.Items.Add(ddItem);
					// The first eligible column becomes the selection and its type sets the
					// auto-populate option; later items leave the selection alone because it is no
					// longer empty.
					if (ddFieldName.SelectedValue == "")
					{
						ddFieldName.SelectedValue = myRow["ColName"].ToString();
						strFieldName = ddFieldName.SelectedValue;
						string strType;
						strType = DataDesignDA.GetFieldType(strTable, strFieldName);
						if (strType == "DateTime")
						{
							chkAutoPopulate.Checked = false;
							lbAutoPopulate.Visible = true;
							chkAutoPopulate.Visible = true;
						}
					}
				}
			}
		}
		else
		{
			lbFieldName.Visible = true;
			ddFieldName.Visible = false;
			lbFieldName.Text = strFieldName;
		}

		textCaption.Text = strFieldCaption;
		textLeft.Text = strLeft;
		textTop.Text = strTop;

		// Fixed list of four fonts; the stored or default font is then selected.
		ddFont.Items.Clear();
		ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
		ddFont.Items.Add(ddItem);
		ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
		ddFont.Items.Add(ddItem);
		ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
		ddFont.Items.Add(ddItem);
		ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
		ddFont.Items.Add(ddItem);
		ddFont.SelectedValue = strFont;

		// set font size
		for (int i = 8; i < 21; i++)
		{
			ddItem = new Infragistics.Web.UI.ListControls.DropDownItem(i.ToString(), i.ToString());
			ddFontSize.Items.Add(ddItem); 
		}
		ddFontSize.SelectedValue = strFontSize;
		// The colour text is also used as the box's background and text colour, so the box shows a
		// swatch, and the picker is set from the same string.
		textFieldColor.Style.Add("background-color", strColor);
		textFieldColor.Style.Add("color", strColor);
		textFieldColor.Text = strColor;
		cpField.SelectedColor = LayUtil.GetColorFrmStr(strColor);

		textPlainWidth.Text = width;
		textPlainHeight.Text = height;
		// Only the exact value "true" selects the HTML editor; anything else, empty included,
		// selects the plain text box, and SetHtmlEnable makes the matching size boxes editable.
		if (strHTMLEditor == "true")
		{	// text editor
			radioHtml.Checked = true;
			SetHtmlEnable(true);
			radioPlain.Checked = false;
		}
		else
		{	// text box
			radioHtml.Checked = false;
			SetHtmlEnable(false);
			radioPlain.Checked = true;
		}

		textHTMLHeight.Text = strHTMLHeight;
		textHTMLWidth.Text = strHTMLWidth;

		// init tab index
		textTabInd.Text = tabindex;

		if (strUserReq == "true")
			chkRequired.Checked = true;
		else
			chkRequired.Checked = false;
		// region search closure
		lbRngSrch.Visible = false;
		ddRgnSrch.Visible = false;
		lbReqClose.Visible = false;
		chkReqClose.Visible = false;
		lbReadOnly.Visible = false;
		chkReadOnly.Visible = false;
		lbEditUser.Visible = false;
		imgDel.Visible = false;

		// Range search is offered only on search forms, stored as "0", "1" or "2".
		if (textSrchFormH.Text != "")
		{	// only available for search form
			lbRngSrch.Visible = true;
			ddRgnSrch.Visible = true;
			Infragistics.Web.UI.ListControls.DropDownItem item;
			item = new Infragistics.Web.UI.ListControls.DropDownItem("Do Not Allow", "0"); ddRgnSrch.Items.Add(item);
			item = new Infragistics.Web.UI.ListControls.DropDownItem("Horizontal", "1"); ddRgnSrch.Items.Add(item);
			item = new Infragistics.Web.UI.ListControls.DropDownItem("Vertical", "2"); ddRgnSrch.Items.Add(item);

			ddRgnSrch.SelectedValue = strRange;
		}

		// The three request forms get the close-required option and the two business-rule
		// checkboxes.
		if (textFormH.Text == "userrequest"
			|| textFormH.Text == "userspawnedrequest"
			|| textFormH.Text == "enduserrequest")
		{	// enable close required option
			lbReqClose.Visible = true;
			chkReqClose.Visible = true;
			if (strCloseReq == "true")
				chkReqClose.Checked = true;
			else
				chkReqClose.Checked = false;

			// ignore Business rules
			lbIgnoreBRNew.Visible = true;
			chkIgnoreBRNew.Visible = true;
			chkIgnoreBRUpd.Visible = true;
			if (strIgnoreBRNew == "true")
				chkIgnoreBRNew.Checked = true;
			else
				chkIgnoreBRNew.Checked = false;
			if (strIgnoreBRUpd == "true")
				chkIgnoreBRUpd.Checked = true;
			else
				chkIgnoreBRUpd.Checked = false;
		}

		// These forms get only the close-required option.
		if (textFormH.Text == "problem"
			|| textFormH.Text == "change"
			|| textFormH.Text == "action")
		{	// enable closure extend option
			lbReqClose.Visible = true;
			chkReqClose.Visible = true;
			if (strCloseReq == "true")
				chkReqClose.Checked = true;
			else
				chkReqClose.Checked = false;
		}

		// check if request form
		if (textFormH.Text == "userrequest"
			|| textFormH.Text == "userspawnedrequest")
		{
			// read only checkbox
			if (readonly_on == "true")
				chkReadOnly.Checked = true;
			else
				chkReadOnly.Checked = false;
			lbReadOnly.Visible = true;
			lbEditUser.Visible = true;
			lbEditUser.Text = "Edit " + Application["appuserterm"];

			chkReadOnly.Visible = true;

			// set user dialog
			dialogSelUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
			dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"];
		}
		// back page url
		if (textFormH.Text != "")
			imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text;
		else if (textSrchFormH.Text != "")
			imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;

		// display del button if form exist
		if (textEleH.Text != "")
			imgDel.Visible = true;
	}

	/// <summary>
	/// On the two request forms, rebuilds htROUser from the edited element's children whose names
	/// start with the 12 characters "readonlyuser", then binds all users to the grid; for a new
	/// field no element name matches, so the table stays empty.
	/// </summary>
	void InitUserList()
	{
		// init user list datagrid
		if (textFormH.Text == "userrequest"
			|| textFormH.Text == "userspawnedrequest")
		{
			// update htable
			htROUser = new Hashtable();
			foreach (XmlNode ele in xmlForm.DocumentElement.ChildNodes)
			{
				if (ele.Name == textEleH.Text)
				{
					foreach (XmlNode chldNode in ele.ChildNodes)
					{
						if (chldNode.Name.Length >= 12 &&
							chldNode.Name.Substring(0,12) == "readonlyuser")
						{
							htROUser.Add(LayUtil.GetAttribute(chldNode, "user"), "true");
						}
					}
				} 
			}// foreach

			// Columns must exist and carry the template before DataBind, so CreateColumns runs
			// first.
			ds = UserDA.GetUsers();

			CreateColumns();
			this.dgUserList.DataSource = ds;
			this.dgUserList.DataBind();
		}
	}// InitUserList()

	//---- save the current update, then create a new field
	protected void imgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
	{
		// field_found stays true while no conflicting binding has been seen; it turns false when
		// another field already uses the column.
		bool field_found;
		bool bUpdateExist = false;
		string strFieldName;

		field_found = true;
		if (textEleH.Text != "")
		{	// current field form
			bUpdateExist = true;
			strFieldName = lbFieldName.Text;
		}
		else
		{
			strFieldName = ddFieldName.SelectedValue;
		}

		// An empty name means the drop-down had no eligible column to offer.
		if (strFieldName == "")
		{
			lbMSG.Text = "Unable to save. Please add a user-defined field in Data Design section.";
			return;
		}

		// Any other "field…" element bound to the same column blocks the save; the element being
		// edited is skipped, so e.g. resaving field3 bound to "title" passes, while a field5 also
		// bound to "title" would block it.
		foreach (XmlNode ele in xmlForm.DocumentElement.ChildNodes)
		{
			if (ele.Name.Length >= 5 &&
					ele.Name.Substring(0,5) == "field" &&
					ele.Name != textEleH.Text &&
					ele.InnerText == strFieldName)
			{
				field_found = false;
				break;
			}
		}

		if (field_found == false)
		{
			lbInfo.Text = "You must specify a field, not already in use on this form, for the form field box to be bound to.";
			dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
			return;
		}

		// Caption is required; the message is shown and nothing is changed.
		if (String.IsNullOrEmpty(textCaption.Text))
		{
			lbMSG.Text = "You must provide value for Caption field";
			return;
		}

		if (bUpdateExist)
			UpdateField();
		else
			AddField();
		// The document is persisted only after the add or update, then NavigateBack redirects.
		SaveXML();
		NavigateBack();
	}
	// add new field
	void AddField()
	{
		int intMax = 0;
		// The new name is one above the highest numeric suffix among "field…" elements; with
		// field1, field4 and fieldx the result is field5, as fieldx has no numeric suffix and a
		// bare "field" is skipped by the length check.
		foreach (XmlElement ele in xmlForm.DocumentElement.ChildNodes)
		{
			if (ele.Name.Length >= 5 &&
					ele.Name.Substring(0,5) == "field" &&
					ele.Name.Length >= 6 &&
					LayUtil.IsNumeric(ele.Name.Substring(5)))
			{
				int ind = int.Parse(ele.Name.Substring(5));
				if (ind > intMax)
					intMax = ind;
			}
		}// foreach
		intMax += 1;
		string strEleName = "field" + intMax.ToString();
		string strCaption = textCaption.Text;

		XmlElement newEle = xmlForm.CreateElement(strEleName);
		// The element's inner text is the bound column name.
		newEle.InnerText = ddFieldName.SelectedValue;
		LayUtil.SetAttribute(newEle, "font-family", ddFont.SelectedValue);
		LayUtil.SetAttribute(newEle, "font-size", ddFontSize.SelectedValue);
		LayUtil.SetAttribute(newEle, "color", textFieldColor.Text);
		if (chkRequired.Checked == true)
			LayUtil.SetAttribute(newEle, "userreq", "true");
		else
			LayUtil.SetAttribute(newEle, "userreq", "false");
		if (chkReqClose.Checked == true)
			LayUtil.SetAttribute(newEle, "closereq", "true");
		else
			LayUtil.SetAttribute(newEle, "closereq", "false");
		// A width that is not numeric falls back to the default width; left and top fall back to
		// "1" below, while height and tab index are stored as typed.
		if (! LayUtil.IsNumeric(textPlainWidth.Text))
			LayUtil.SetAttribute(newEle, "width", LayUtil.TextDefWidth);
		else
			LayUtil.SetAttribute(newEle, "width", textPlainWidth.Text);
		LayUtil.SetAttribute(newEle, "caption", strCaption);
		LayUtil.SetAttribute(newEle, "tabindex", textTabInd.Text);
		LayUtil.SetAttribute(newEle, "height", textPlainHeight.Text);
		if (LayUtil.IsNumeric(textLeft.Text))
			LayUtil.SetAttribute(newEle, "left", textLeft.Text);
		else
			LayUtil.SetAttribute(newEle, "left", "1");
		if (LayUtil.IsNumeric(textTop.Text))
			LayUtil.SetAttribute(newEle, "top", textTop.Text);
		else
			LayUtil.SetAttribute(newEle, "top", "1");
		if (radioHtml.Checked)
			LayUtil.SetAttribute(newEle, "htmleditor", "true");
		else
			LayUtil.SetAttribute(newEle, "htmleditor", "false");
		LayUtil.SetAttribute(newEle, "htmleditorheight", textHTMLHeight.Text);
		LayUtil.SetAttribute(newEle, "htmleditorwidth", textHTMLWidth.Text);

		// The checkbox is visible only for a DateTime column, so other columns get no
		// "autopopulate" attribute.
		if (chkAutoPopulate.Visible)
		{	// enable autopopulate only for datetime field
			string strAutoPop;
			strAutoPop = "false";
			if (chkAutoPopulate.Checked)
				strAutoPop = "true";
			LayUtil.SetAttribute(newEle, "autopopulate", strAutoPop);
		}

		if (chkReadOnly.Checked)
			LayUtil.SetAttribute(newEle, "fieldreadonly", "true");
		else
			LayUtil.SetAttribute(newEle, "fieldreadonly", "false");

		if (textSrchFormH.Text != "")
		{	// search form
			LayUtil.SetAttribute(newEle, "range", ddRgnSrch.SelectedValue);
		}

		// The business-rule flags are written only for the three request forms; other forms get no
		// such attributes.
		if (textFormH.Text == "userrequest" ||
			textFormH.Text == "userspawnedrequest" ||
			textFormH.Text== "enduserrequest")
		{	// userrequest can set closeuser reqeust
			if (chkReqClose.Checked)
				LayUtil.SetAttribute(newEle, "closereq", "true");
			else
				LayUtil.SetAttribute(newEle, "closereq", "false");
			// IgnoreBRNew
			if (chkIgnoreBRNew.Checked)
				LayUtil.SetAttribute(newEle, "IgnoreBRNew", "true");
			else
				LayUtil.SetAttribute(newEle, "IgnoreBRNew", "false");
			if (chkIgnoreBRUpd.Checked)
				LayUtil.SetAttribute(newEle, "IgnoreBRUpd", "true");
			else
				LayUtil.SetAttribute(newEle, "IgnoreBRUpd", "false");
		}

		// insert new node before sys_button
		XmlNodeList nodeList = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
		if (nodeList.Count > 0)
			xmlForm.DocumentElement.InsertBefore(newEle, nodeList[0]);
		else
			xmlForm.DocumentElement.AppendChild(newEle);
	}	// AddField
	// update field
	void UpdateField()
	{
		if (textEleH.Text == "")
			return;

		foreach (XmlElement ele in xmlForm.DocumentElement.ChildNodes)
		{
			if (ele.Name == textEleH.Text)
			{	// found existing element
				LayUtil.SetAttribute(ele, "font-family", ddFont.SelectedValue);
				LayUtil.SetAttribute(ele, "font-size", ddFontSize.SelectedValue);
				LayUtil.SetAttribute(ele, "color", textFieldColor.Text);
				if (chkRequired.Checked == true)
					LayUtil.SetAttribute(ele, "userreq", "true");
				else
					LayUtil.SetAttribute(ele, "userreq", "false");
				if (chkReqClose.Checked == true)
					LayUtil.SetAttribute(ele, "closereq", "true");
				else
					LayUtil.SetAttribute(ele, "closereq", "false");
				if (! LayUtil.IsNumeric(textPlainWidth.Text))
					LayUtil.SetAttribute(ele, "width", LayUtil.TextDefWidth);
				else
					LayUtil.SetAttribute(ele, "width", textPlainWidth.Text);
				LayUtil.SetAttribute(ele, "caption", textCaption.Text);
				LayUtil.SetAttribute(ele, "tabindex", textTabInd.Text);
				LayUtil.SetAttribute(ele, "height", textPlainHeight.Text);
				if (LayUtil.IsNumeric(textLeft.Text))
					LayUtil.SetAttribute(ele, "left", textLeft.Text);
				else
					LayUtil.SetAttribute(ele, "left", "1");
				if (LayUtil.IsNumeric(textTop.Text))
					LayUtil.SetAttribute(ele, "top", textTop.Text);
				else
					LayUtil.SetAttribute(ele, "top", "1");
				if (radioHtml.Checked)
					LayUtil.SetAttribute(ele, "htmleditor", "true");
				else
					LayUtil.SetAttribute(ele, "htmleditor", "false");
				LayUtil.SetAttribute(ele, "htmleditorheight", textHTMLHeight.Text);
				LayUtil.SetAttribute(ele, "htmleditorwidth", textHTMLWidth.Text);

				// When the checkbox is hidden the existing "autopopulate" attribute is left as it
				// was.
				if (chkAutoPopulate.Visible)
				{	// enable autopopulate only for datetime field
					string strAutoPop;
					strAutoPop = "false";
					if (chkAutoPopulate.Checked)
						strAutoPop = "true";
					LayUtil.SetAttribute(ele, "autopopulate", strAutoPop);
				}

				if (chkReadOnly.Checked)
					LayUtil.SetAttribute(ele, "fieldreadonly", "true");
				else
					LayUtil.SetAttribute(ele, "fieldreadonly", "false");

				if (textSrchFormH.Text != "")
				{	// search form
					LayUtil.SetAttribute(ele, "range", ddRgnSrch.SelectedValue);
				}

				if (textFormH.Text == "userrequest" ||
					textFormH.Text == "userspawnedrequest" ||
					textFormH.Text == "enduserrequest")
				{	// userrequest can use closeuser field
					if (chkReqClose.Checked)
						LayUtil.SetAttribute(ele, "closereq", "true");
					else
						LayUtil.SetAttribute(ele, "closereq", "false");
					// IgnoreBRNew
					if (chkIgnoreBRNew.Checked)
						LayUtil.SetAttribute(ele, "IgnoreBRNew", "true");
					else
						LayUtil.SetAttribute(ele, "IgnoreBRNew", "false");
					if (chkIgnoreBRUpd.Checked)
						LayUtil.SetAttribute(ele, "IgnoreBRUpd", "true");
					else
						LayUtil.SetAttribute(ele, "IgnoreBRUpd", "false");
				}
				break;
			}// if
		}// foreach
	}// UpdateField

	/// <summary>
	/// Persists the whole document to the store picked by the first non-empty hidden value, in the
	/// order form (with or without request class), quick info, result set for the session user,
	/// search form; with none set nothing is saved and true is returned.
	/// </summary>
	public bool SaveXML()
	{	// save to database
		if (textFormH.Text != "")
		{
			if (textReqClassH.Text == "")
			{
				return FormDesignerBR.SaveFormXML(textFormH.Text, xmlForm.InnerXml);
			}
			else
			{
				return FormDesignerBR.SaveClassFormXML(textFormH.Text, textReqClassH.Text, xmlForm.InnerXml);
			}
		}
		else if (textQukInfoH.Text != "")
		{
			return FormDesignerDA.SaveQukInfoFormXML(textQukInfoH.Text, xmlForm.InnerXml);
		}
		else if (textRessetH.Text != "")
		{
			return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
		}
		else if (textSrchFormH.Text != "")
		{
			return FormDesignerDA.SaveSrchForm(textSrchFormH.Text, xmlForm.InnerXml);
		}
		return true;
	}// saveXML

	/// <summary>
	/// Removes the first child with the edited name, saves, then redirects; with no element named
	/// it only redirects.
	/// </summary>
	protected void imgDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
	{
		if (textEleH.Text != "")
		{
			foreach (XmlNode ele in xmlForm.DocumentElement.ChildNodes)
			{
				if (ele.Name == textEleH.Text)
				{
					xmlForm.DocumentElement.RemoveChild(ele);
					break;
				}// if
			}// foreach

			SaveXML();
		}
		NavigateBack();
	}// imgDel_Click

	/// <summary>
	/// Adds the user-name and checkbox columns only when the grid does not have them yet, but
	/// assigns the checkbox template on every call, including when the column already existed.
	/// </summary>
	void CreateColumns()
	{
		// create username field
		BoundDataField usrName = (BoundDataField) dgUserList.Columns["UserName"];
		if (usrName == null)
		{
			usrName = new BoundDataField();
			usrName.Key = "UserName";
			usrName.DataFieldName = "sys_username";
			usrName.Header.Text = Application["appuserterm"].ToString();
			dgUserList.Columns.Add(usrName);
		}

		// create checkbox field
		TemplateDataField editableBool = (TemplateDataField) dgUserList.Columns["Editable"];
		if (editableBool == null)
		{
			editableBool = new TemplateDataField();
			editableBool.Key = "Editable";
			editableBool.Header.Text = "Enable";
			dgUserList.Columns.Add(editableBool);
		}

		editableBool = (TemplateDataField) dgUserList.Columns["Editable"];
		editableBool.ItemTemplate = new CheckTemplate(this);
		editableBool.Width = new Unit("40%");
	}
	// NavigateBack
	void NavigateBack()
	{
		if (textFormH.Text != "")
			Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);
		else if (textSrchFormH.Text != "")
			Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);
	}// NavigateBack

	protected void radioPlain_CheckedChanged(object sender, System.EventArgs e)
	{
		SetHtmlEnable(false);
	}
	/// <summary>
	/// Exactly one pair of size boxes is editable at a time: the HTML editor's pair when enabled,
	/// otherwise the plain box's pair.
	/// </summary>
	private void SetHtmlEnable(bool bEnable)
	{
		if (bEnable)
		{
			textHTMLHeight.Enabled = true;
			textHTMLWidth.Enabled = true;
			textPlainHeight.Enabled = false;
			textPlainWidth.Enabled = false;
		}
		else
		{
			textHTMLHeight.Enabled = false;
			textHTMLWidth.Enabled = false;
			textPlainHeight.Enabled = true;
			textPlainWidth.Enabled = true;
		}
	}

	protected void radioHtml_CheckedChanged(object sender, System.EventArgs e)
	{
		SetHtmlEnable(true);
	}

	/// <summary>
	/// Rechecks the newly chosen column's type; a DateTime column shows the auto-populate option
	/// reset to unchecked, any other column or an empty selection hides it.
	/// </summary>
	protected void ddFieldName_SelectionChanged(object sender, Infragistics.Web.UI.ListControls.DropDownSelectionChangedEventArgs e)
	{
		string strField;
		strField = ddFieldName.SelectedValue;
		if (strField == "")
		{
			lbAutoPopulate.Visible = false;
			chkAutoPopulate.Visible = false;
			return;
		}

		string strType;
		strType = DataDesignDA.GetFieldType(strTable, strField);
		if (strType == "DateTime")
		{
			chkAutoPopulate.Checked = false;
			lbAutoPopulate.Visible = true;
			chkAutoPopulate.Visible = true;
		}
		else
		{
			lbAutoPopulate.Visible = false;
			chkAutoPopulate.Visible = false;
		}
	}
	
	/// <summary>
	/// Grid template that puts one checkbox per user row; it keeps the parent page to read htROUser
	/// and to edit and save xmlForm.
	/// </summary>
	private class CheckTemplate : ITemplate
	{
		Admin_FormEditUsrField ParentPage;

		public CheckTemplate(Admin_FormEditUsrField pPage)
		{
			ParentPage = pPage;
		}

		public void InstantiateIn(Control container)
		{
			// grab the value being databound
			string strValue = ((System.Data.DataRowView) ((Infragistics.Web.UI.TemplateContainer) container).DataItem)["sys_username"].ToString();

			// Rows with an empty user name get no checkbox.
			if (strValue != "")
			{
				CheckBox chkBtn = new CheckBox();
				chkBtn.Checked = IsEnable(strValue);
				// The user name serves as the control ID and is also stored in the "User"
				// attribute that the handler reads back.
				chkBtn.ID = strValue;
				// Each click posts back and is saved at once, independently of the Save button.
				chkBtn.AutoPostBack = true;
				chkBtn.Attributes.Add("User", strValue);
				chkBtn.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);

				container.Controls.Add(chkBtn);
			}
		}
		// check if edit state. get from hashtable
		private bool IsEnable(string strUser)
		{
			// Only a stored value of "true" counts as enabled.
			if (ParentPage.htROUser[strUser] != null
					&& ParentPage.htROUser[strUser].ToString() == "true")
			{
				return true;
			}
			return false;
		}
		// checkBtn changed
		protected void CheckBtn_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBox chkBtn = (CheckBox) sender;
			string strUser;
			strUser = chkBtn.Attributes["User"].ToString();

			// set xml
			if (chkBtn.Checked)
			{	// create a new node
				foreach (XmlNode ele in ParentPage.xmlForm.DocumentElement.ChildNodes)
				{
					if (ele.Name == ParentPage.textEleH.Text)
					{
						XmlElement newEle;
						newEle = ParentPage.xmlForm.CreateElement("readonlyuser");
						LayUtil.SetAttribute(newEle, "user", strUser);
						ele.AppendChild(newEle);
					}
				}
			}
			else
			{	// remove node
				foreach (XmlNode ele in ParentPage.xmlForm.DocumentElement.ChildNodes)
				{
					if (ele.Name == ParentPage.textEleH.Text)
					{
						foreach (XmlNode chldNode in ele.ChildNodes)
						{
							if (LayUtil.GetAttribute(chldNode, "user") == strUser)
								ele.RemoveChild(chldNode);
						}
					}
				}
			}
			ParentPage.SaveXML();
		}
	}// CheckTemplate
}
