/*
 * Edits one form element bound to a database column. The page loads the form's XML layout and
 * fills its controls from the element named by the "element" query value; when no element is
 * named, it instead offers the table's unbound columns. On save it writes the control values back
 * as attributes of a new or existing "field" element. Query values are copied into hidden text
 * boxes on the first request, and save, delete and navigation later read them from there. For the
 * two user request forms, a grid of users with checkboxes adds or removes "readonlyuser" children
 * of the element and saves the XML at once.
 */
using System;
using System.Web;
using System.Web.Security;

using System.Collections;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.WebUI.Shared;
using System.Data;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using System.Xml;
using Telerik.Web.UI;
using System.Drawing;

/// <summary>
/// Form element dialog for a user readonly field
/// </summary>
public partial class Admin_FormEditUsrField : System.Web.UI.Page
{
	/// <summary>
	/// The form layout, parsed again in MyInit on every request. Save, delete and the checkbox
	/// template all change this instance and then pass its InnerXml to SaveXML.
	/// </summary>
	public XmlDocument xmlForm;
	/// <summary>
	/// All users, bound to the grid. Filled only for the userrequest and userspawnedrequest forms
	/// in InitUserList.
	/// </summary>
	public DataSet ds;
    /// <summary>
    /// Maps a user name to "true" for each readonlyuser child of the edited element.
    /// CheckTemplate.IsEnable reads it to set each row's checkbox. It stays null when the form is
    /// not one of the two user request forms.
    /// </summary>
    public Hashtable htROUser;
    /// <summary>
    /// Table whose columns the element can bind to, taken from the root's "table" attribute, or
    /// "user" when that attribute is empty.
    /// </summary>
    public String strTable;

    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label Label1;
    protected Label lbFieldName;
    protected WebDropDown ddFieldName;
    protected Label Label2;
    protected TextBox textCaption;
    protected Label Label3;
    protected TextBox textLeft;
    protected Label Label14;
    protected Label Label4;
    protected TextBox textTop;
    protected Label Label15;
    protected Label Label5;
    protected WebDropDown ddFont;
    protected Label Label6;
    protected WebDropDown ddFontSize;
    protected Label Label7;
    protected TextBox textFieldColor;
    protected RadColorPicker cpField;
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
    protected WebDropDown ddRgnSrch;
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
    protected System.Web.UI.WebControls.ImageButton imgBack;
    protected System.Web.UI.WebControls.ImageButton imgDel;
    protected System.Web.UI.WebControls.ImageButton imgSave;
    protected WebDataGrid dgUserList;
    protected WebDialogWindow dialogSelUser;
    protected Label lbInfo;
    protected WebDialogWindow dialogInfo;
    /// <summary>
    /// textSrchFormH, textFormH, textReqClassH, textEleH, textQukInfoH and textRessetH keep the
    /// searchform, form, reqclass, element, quickinfo and resultset query values across postbacks.
    /// InitCtrl fills them only on the first request.
    /// </summary>
    protected TextBox textSrchFormH;
    protected TextBox textFormH;
    protected TextBox textReqClassH;
    protected TextBox textEleH;
    protected TextBox textFieldH;
    protected TextBox textQukInfoH;
    protected TextBox textRessetH;
    protected WebDialogWindow dialogHidden;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

	/// <summary>
	/// MyInit must run before InitCtrl and InitUserList, because both read xmlForm and strTable.
	/// InitUserList also runs on postbacks, after the hidden boxes hold their posted values, so the
	/// grid's dynamic checkboxes are rebuilt and their CheckedChanged events can fire.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		LayUtil.CheckLoginAdmin(Session, Response);
		MyInit();
		if (!IsPostBack)
		{
			InitCtrl();
		}
        InitUserList();

	}

	private void MyInit()
	{
		LayUtil.SetFont(form1, Application);
		// Session["User"] must be set, since ToString on a null value throws. Because the XML is
		// reloaded on each request, a change made to it lives only until SaveXML stores it.
		xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
		strTable = LayUtil.GetAttribute(xmlForm.DocumentElement, "table");
		if (strTable == "") strTable = "user";
	}

	/// <summary>
	/// Runs only on the first request. It copies the query values into the hidden boxes, picks
	/// defaults, and overrides them from the existing element when one is named. It then shows or
	/// hides the controls that apply to the kind of form being designed.
	/// </summary>
	private void InitCtrl()
	{
        lbAutoPopulate.Visible = false;
        chkAutoPopulate.Visible = false;
		dialogInfo.WindowState = DialogWindowState.Hidden;
		dialogSelUser.WindowState = DialogWindowState.Hidden;

		// The two check box labels use the application's term for a request.
		chkIgnoreBRNew.Text = "When Creating New "+Application["apprequestterm"].ToString();
		chkIgnoreBRUpd.Text = "When Updating Existing "+Application["apprequestterm"].ToString();


		textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
		textFormH.Text = LayUtil.GetQueryString(Request, "form");
		textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
		textEleH.Text = LayUtil.GetQueryString(Request, "element");
        textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
		// Defaults for a new element. When editing, the loop below replaces every one of them with
		// the element's attribute value, even if that attribute is missing.
		String strName = "Enter DB Field";
		String strCaption = "";
		string strFontFamily = Application["appfont"].ToString();
		string strFontSize = Application["appdeffontpx"].ToString();
        string strColor = "#000000";
        String strWidth = LayUtil.TextDefWidth;
        string strHeight = "";
		String strTabIndex = "";
		string strRequired = "false";
        string strRequiredClose = "false";
        string strDefault = "";
        string strLeft = "";
        string strTop = "";
        string strReadOnly = "false";
        string strZZHTML = "false";
        string strZZHTMLHeight = "";
		string strZZHTMLWidth = "";
		string strIgnoreBRNew = "false";
        string strIgnoreBRUpd = "false";

		//if this is reload the values for this element
		if (textEleH.Text != "")
		{
			// Matches on element name, such as "field3"; the element's inner text is the bound
			// column name. The loop does not break, so if several children share the name, the
			// last one wins.
			foreach (XmlNode eNode in xmlForm.DocumentElement.ChildNodes)
			{
				if (eNode.Name == textEleH.Text)
				{
					strName = eNode.InnerText;
					strCaption = LayUtil.GetAttribute(eNode, "caption");
					strFontFamily = LayUtil.GetAttribute(eNode, "font-family");
					strFontSize = LayUtil.GetAttribute(eNode, "font-size");
                    strColor = LayUtil.GetAttribute(eNode, "color");
                    strWidth = LayUtil.GetAttribute(eNode, "width");
                    strHeight = LayUtil.GetAttribute(eNode, "height");
					strTabIndex = LayUtil.GetAttribute(eNode, "tabindex");
					strRequired = LayUtil.GetAttribute(eNode, "userreq");
					strRequiredClose = LayUtil.GetAttribute(eNode, "closereq");
					strDefault = LayUtil.GetAttribute(eNode, "range");
                    strLeft = LayUtil.GetAttribute(eNode, "left");
                    strTop = LayUtil.GetAttribute(eNode, "top");
					strReadOnly = LayUtil.GetAttribute(eNode, "fieldreadonly");
					strZZHTML = LayUtil.GetAttribute(eNode, "htmleditor");
					strZZHTMLHeight = LayUtil.GetAttribute(eNode, "htmleditorheight");
					strZZHTMLWidth = LayUtil.GetAttribute(eNode, "htmleditorwidth");
                    // Only DateTime columns offer the auto-populate option. For other types the
                    // check box stays hidden, as set at the top of this method.
                    String strType = DataDesignDA.GetFieldType(strTable, strName);
                    if (strType == "DateTime")
                    {
                        String strAutoPop = LayUtil.GetAttribute(eNode, "autopopulate");
                        if (strAutoPop == "true")
                        {
                            chkAutoPopulate.Checked = true;
                        }
                        else
                        {
                            chkAutoPopulate.Checked = false;
                        }
                        lbAutoPopulate.Visible = true;
                        chkAutoPopulate.Visible = true;
                    }
					strIgnoreBRNew = LayUtil.GetAttribute(eNode, "IgnoreBRNew");
			        strIgnoreBRUpd = LayUtil.GetAttribute(eNode, "IgnoreBRUpd");
				}
			}
		}

		//if its a new entry, display all the user defined fields
		if (textEleH.Text == "")
		{
			// A new element shows the drop-down of selectable columns instead of the fixed name
			// label.
			lbFieldName.Visible = false;
            ddFieldName.Visible = true;

			// Collects the inner text of every root child, not only "field" elements, so a column
			// already bound on the form is never offered again.
			Hashtable htPresent = new Hashtable();
			//create a hashtable of all the field elements that are present
			foreach (XmlNode eNode in xmlForm.DocumentElement.ChildNodes)
			{
				if (htPresent[eNode.InnerText] == null)
				{
					htPresent.Add(eNode.InnerText, eNode.InnerText);
				}
			}
			//if any field is not in our hastable of present fields then put it in the list to select
            ddFieldName.Items.Clear();
			DataSet dsTblDesign = DataDesignDA.GetTblCol(strTable);
			foreach (DataRow dr in dsTblDesign.Tables[0].Rows)
			{
				if (htPresent[dr["ColName"].ToString()] == null)
				{
					// Column names shorter than four characters, and names starting with "sys_",
					// are never offered. For example, "sys_id" and "abc" are skipped, while
					// "Notes" is listed.
					if (dr["ColName"].ToString().Length >= 4 && dr["ColName"].ToString().Substring(0, 4) != "sys_")
					{
						DropDownItem ddItem = new DropDownItem(dr["ColName"].ToString(), dr["ColName"].ToString());
						ddFieldName.Items.Add(ddItem);
						// The first listed column becomes the selection, and its type decides
						// whether the auto-populate box appears. If no column qualifies, the
						// selection stays empty, and imgSave_Click then asks for a user-defined
						// field to be added.
						if (ddFieldName.SelectedValue == "")
						{
							ddFieldName.SelectedValue = dr["ColName"].ToString();
							strName = ddFieldName.SelectedValue;
							String strType = DataDesignDA.GetFieldType(strTable, strName);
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
		}
		else
		{
			lbFieldName.Visible = true;
            ddFieldName.Visible = false;
            lbFieldName.Text = strName;
		}

		textCaption.Text = strCaption;
        textLeft.Text = strLeft;
        textTop.Text = strTop;

		//ddl Font
        ddFont.Items.Clear();
        DropDownItem ddFont1 = new DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(ddFont1);
        DropDownItem ddFont2 = new DropDownItem("Arial", "Arial");
        ddFont.Items.Add(ddFont2);
        DropDownItem ddFont3 = new DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(ddFont3);
        DropDownItem ddFont4 = new DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(ddFont4);
		// The four fonts are fixed. The element's font, or the application default, is selected by
		// value.
		ddFont.SelectedValue = strFontFamily;

		//ddlFontSize
		for (int i = 8; i < 21; i++)
		{
			DropDownItem ddFontSizeItem = new DropDownItem(i.ToString(), i.ToString());
			ddFontSize.Items.Add(ddFontSizeItem);
		}
		ddFontSize.SelectedValue = strFontSize;

		//get font color and display control
        textFieldColor.Style.Add("background-color", strColor);
        textFieldColor.Style.Add("color", strColor);
        textFieldColor.Text = strColor;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(strColor);

        textPlainWidth.Text = strWidth;
        textPlainHeight.Text = strHeight;

        // The radio pair chooses between a plain text box and an HTML editor. SetHtmlEnable then
        // enables only the size boxes that match the choice.
        if (strZZHTML == "true")
        {
            radioHtml.Checked = true;
            SetHtmlEnable(true);
            radioPlain.Checked = false;
        }
        else
        {
            radioHtml.Checked = false;
            SetHtmlEnable(false);
            radioPlain.Checked = true;
        }
		textHTMLHeight.Text = strZZHTMLHeight;
        textHTMLWidth.Text = strZZHTMLWidth;

		textTabInd.Text = strTabIndex;
        if (strRequired == "true") chkRequired.Checked = true;
		else chkRequired.Checked = false;

		//-----------------------frame properties-----------------------------------------
		//do not show any range for new
		lbRngSrch.Visible = false;
        ddRgnSrch.Visible = false;
		lbReqClose.Visible = false;
		chkReqClose.Visible = false;
		lbReadOnly.Visible = false;
		chkReadOnly.Visible = false;
		lbEditUser.Visible = false;
		imgDel.Visible = false;
		if (textSrchFormH.Text != "")
		{
			lbRngSrch.Visible = true;
            ddRgnSrch.Visible = true;
			// The range search choice is stored as "0", "1" or "2" in the element's "range"
			// attribute.
			DropDownItem ddSearchDoNot = new DropDownItem("Do Not Allow", "0");
			ddRgnSrch.Items.Add(ddSearchDoNot);
			DropDownItem ddSearchHorizontal = new DropDownItem("Horizontal", "1");
			ddRgnSrch.Items.Add(ddSearchHorizontal);
			DropDownItem ddSearchVertical = new DropDownItem("Vertical", "2");
			ddRgnSrch.Items.Add(ddSearchVertical);
			ddRgnSrch.SelectedValue = strDefault;
		}
        // The three request forms get the close-required flag plus the IgnoreBRNew and IgnoreBRUpd
        // flags, each restored from its stored "true" value.
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            lbReqClose.Visible = true;
            chkReqClose.Visible = true;
            if (strRequiredClose == "true") chkReqClose.Checked = true;
            else chkReqClose.Checked = false;
            lbIgnoreBRNew.Visible = true;
            chkIgnoreBRNew.Visible = true;
			chkIgnoreBRUpd.Visible = true;
			if (strIgnoreBRNew == "true")
			{
				chkIgnoreBRNew.Checked = true;
			}
			else
			{
				chkIgnoreBRNew.Checked = false;
			}
	
			if (strIgnoreBRUpd == "true")
			{
				chkIgnoreBRUpd.Checked = true;
			}
			else
			{
				chkIgnoreBRUpd.Checked = false;
			}


        }
        // Problem, change and action forms get only the close-required flag.
        if (textFormH.Text == "problem" || textFormH.Text == "change" || textFormH.Text == "action")
        {
            lbReqClose.Visible = true;
            chkReqClose.Visible = true;
            if (strRequiredClose == "true") chkReqClose.Checked = true;
            else chkReqClose.Checked = false;
        }
		// Only userrequest and userspawnedrequest show the read-only flag and the link that edits
		// the per-user list; enduserrequest does not.
		if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest")
		{
            if (strReadOnly == "true")
            {
                chkReadOnly.Checked = true;
            }
            else
            {
                chkReadOnly.Checked = false;
            }
            lbReadOnly.Visible = true;
            lbEditUser.Visible = true;
			lbEditUser.Text = "Edit " + Application["appuserterm"];
			chkReadOnly.Visible = true;
			dialogSelUser.WindowState = DialogWindowState.Hidden;
			dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"];
		}
		// The back target is the form designer when a form is given, otherwise the search form
		// designer. NavigateBack follows the same rule.
		if (textFormH.Text != "")
		{
			imgBack.PostBackUrl = "FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text;
		}
		else if (textSrchFormH.Text != "")
		{
			imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text;
		}
		if (textEleH.Text != "")
		{
			imgDel.Visible = true;
		}
		//-------------------------frame properties------------------------------------
	}

	/// <summary>
	/// Rebuilds htROUser from the edited element's readonlyuser children, then binds all users to
	/// the grid. The grid's template reads htROUser during DataBind, so the table must be filled
	/// first. For a new element no child name matches the empty element name, so the table stays
	/// empty.
	/// </summary>
	private void InitUserList()
	{
		if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest")
		{
			htROUser = new Hashtable();
			foreach (XmlNode eNode in xmlForm.DocumentElement.ChildNodes)
			{
				//go through each user element, and add them to the selection list
				//this prevents a user element wasnt added to the user table so it doesnt show up in the user list
				if (eNode.Name == textEleH.Text)
                {
					foreach (XmlNode uNode in eNode.ChildNodes)
					{
						// Matches any child whose name begins with "readonlyuser". If the same
						// user appears twice under the element, Hashtable.Add throws.
						if (uNode.Name.Length >= 12 && uNode.Name.Substring(0, 12) == "readonlyuser")
						{
							htROUser.Add(LayUtil.GetAttribute(uNode, "user"), "true");
                        }
                    }
                }
			}
			ds = UserDA.GetUsers();
			CreateColumns();
			dgUserList.DataSource = ds;
			dgUserList.DataBind();
		}
	}

	/// <summary>
	/// The bound column comes from the label when editing an existing element and from the
	/// drop-down for a new one. The save then checks, in order, for an empty column, a column
	/// already used on the form, and an empty caption.
	/// </summary>
	protected void imgSave_Click(object sender, ImageClickEventArgs e)
	{
		bool fFound = true;
		bool xFound = false;
        string strName;
        if (textEleH.Text != "")
        {
            xFound = true;
            strName = lbFieldName.Text;
        }
        else
        {
            strName = ddFieldName.SelectedValue;
        }

        if (strName == "")
        {
            lbMSG.Text = "Unable to save. Please add a user-defined field in Data Design section.";
        }
        else
        {
            foreach (XmlNode eNode in xmlForm.DocumentElement.ChildNodes)
            {
                // The element being edited is skipped by name, so it may keep its own column. For
                // example, editing "field2" bound to "Notes" while "field5" also holds "Notes"
                // stops the save and opens the info dialog.
                if (eNode.Name.Length >= 5 && eNode.Name.Substring(0, 5) == "field" &&
                   eNode.Name != textEleH.Text && eNode.InnerText == strName)
                {
                    fFound = false;
                    break;
                }
            }

            if (!fFound)
            {
                lbInfo.Text = "You must specify a field, not already in use on this form, for the form field box to be bound to.";
                dialogInfo.WindowState = DialogWindowState.Normal;
            }
            else if (String.IsNullOrEmpty(textCaption.Text))
            {
                lbMSG.Text = "You must provide value for Caption field";
            }
            else
            {

                // The XML is changed in memory first. If SaveXML fails, an alert is shown and the
                // page stays; the change is then lost, because xmlForm is reloaded on the next
                // request.
                if (xFound)
                {
                    UpdateField();
                }
                else
                {
                    AddField();
                }
                //save the form
                if (!SaveXML())
                {
                    ClientScript.RegisterStartupScript(GetType(), "SaveFailed", "alert('Unable to save changes.');", true);
                    return;
                }
                // Reached only after a successful save.
                NavigateBack();
            }
        }
    }

	/// <summary>
	/// Names the new element one above the highest numeric suffix among the "field" children. For
	/// example, field1, field4 and fieldX give field5, with fieldX ignored because its suffix is
	/// not numeric. Every control value is copied into attributes, and the element is inserted
	/// before the first sys_button1 element, or appended when there is none.
	/// </summary>
	private void AddField()
	{
		int nbrField = 0;
		foreach (XmlElement elt in xmlForm.DocumentElement.ChildNodes)
		{
			if (elt.Name.Length >= 5 && elt.Name.Substring(0, 5) == "field")
			{
				if (elt.Name.Length >= 6 && LayUtil.IsNumeric(elt.Name.Substring(5)))
				{
					int nbr = int.Parse(elt.Name.Substring(5));
					if (nbr > nbrField) nbrField = nbr;
				}
			}
		}
		nbrField++;
		XmlElement element = xmlForm.CreateElement("field" + nbrField.ToString());
        element.InnerText = ddFieldName.SelectedValue;
        LayUtil.SetAttribute(element, "font-family", ddFont.SelectedValue);
        LayUtil.SetAttribute(element, "font-size", ddFontSize.SelectedValue);
        LayUtil.SetAttribute(element, "color", textFieldColor.Text);
        if (chkRequired.Checked) LayUtil.SetAttribute(element, "userreq", "true");
        else LayUtil.SetAttribute(element, "userreq", "false");
        if (chkReqClose.Checked)
        {
            LayUtil.SetAttribute(element, "closereq", "true");
        }
        else
        {
            LayUtil.SetAttribute(element, "closereq", "false");
        }
        // A non-numeric width falls back to LayUtil.TextDefWidth, and non-numeric left and top
        // fall back to "1". Height and the HTML editor sizes are stored as typed, without a check.
        if (!LayUtil.IsNumeric(textPlainWidth.Text))
        {
            LayUtil.SetAttribute(element, "width", LayUtil.TextDefWidth);
        }
        else
        {
            LayUtil.SetAttribute(element, "width", textPlainWidth.Text);
        }

        LayUtil.SetAttribute(element, "caption", textCaption.Text);
        LayUtil.SetAttribute(element, "tabindex", textTabInd.Text);
        LayUtil.SetAttribute(element, "height", textPlainHeight.Text);

        if (LayUtil.IsNumeric(textLeft.Text))
            LayUtil.SetAttribute(element, "left", textLeft.Text);
        else LayUtil.SetAttribute(element, "left", "1");

        if (LayUtil.IsNumeric(textTop.Text))
            LayUtil.SetAttribute(element, "top", textTop.Text);
        else LayUtil.SetAttribute(element, "top", "1");

        if (radioHtml.Checked) LayUtil.SetAttribute(element, "htmleditor", "true");
        else LayUtil.SetAttribute(element, "htmleditor", "false");
        LayUtil.SetAttribute(element, "htmleditorheight", textHTMLHeight.Text);
        LayUtil.SetAttribute(element, "htmleditorwidth", textHTMLWidth.Text);

        // The autopopulate attribute is written only while its check box is shown, that is, for
        // DateTime columns.
        if (chkAutoPopulate.Visible)
        {
            String strAutoPop = "false";
            if (chkAutoPopulate.Checked)
            {
                strAutoPop = "true";
            }
            LayUtil.SetAttribute(element, "autopopulate", strAutoPop);
        }

        if (chkReadOnly.Checked) LayUtil.SetAttribute(element, "fieldreadonly", "true");
        else LayUtil.SetAttribute(element, "fieldreadonly", "false");
        // The "range" attribute is written only for search forms.
        if (textSrchFormH.Text != "") LayUtil.SetAttribute(element, "range", ddRgnSrch.SelectedValue);
        if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
        {
            if (chkReqClose.Checked) LayUtil.SetAttribute(element, "closereq", "true");
            else LayUtil.SetAttribute(element, "closereq", "false");
            if (chkIgnoreBRNew.Checked)
            {
                LayUtil.SetAttribute(element, "IgnoreBRNew", "true");
            }
            else
            {
                LayUtil.SetAttribute(element, "IgnoreBRNew", "false");
            }

            if (chkIgnoreBRUpd.Checked)
            {
                LayUtil.SetAttribute(element, "IgnoreBRUpd", "true");
            }
            else
            {
                LayUtil.SetAttribute(element, "IgnoreBRUpd", "false");
            }

        }

		XmlNodeList lsButtons = xmlForm.DocumentElement.GetElementsByTagName("sys_button1");
		if (lsButtons.Count > 0) xmlForm.DocumentElement.InsertBefore(element, lsButtons[0]);
		else xmlForm.DocumentElement.AppendChild(element);
	}

	/// <summary>
	/// Writes the same attributes as AddField onto the existing element named by textEleH, keeping
	/// its name and bound column, and stops at the first match. It does nothing when no element is
	/// named.
	/// </summary>
	private void UpdateField()
	{
		if (textEleH.Text == "") return;
		foreach (XmlElement elt in xmlForm.DocumentElement.ChildNodes)
		{
			if (elt.Name == textEleH.Text)
			{
                LayUtil.SetAttribute(elt, "font-family", ddFont.SelectedValue);
                LayUtil.SetAttribute(elt, "font-size", ddFontSize.SelectedValue);
                LayUtil.SetAttribute(elt, "color", textFieldColor.Text);
                if (chkRequired.Checked) LayUtil.SetAttribute(elt, "userreq", "true");
                else LayUtil.SetAttribute(elt, "userreq", "false");
                if (chkReqClose.Checked)
                {
                    LayUtil.SetAttribute(elt, "closereq", "true");
                }
                else
                {
                    LayUtil.SetAttribute(elt, "closereq", "false");
                }
                if (!LayUtil.IsNumeric(textPlainWidth.Text))
                {
                    LayUtil.SetAttribute(elt, "width", LayUtil.TextDefWidth);
                }
                else
                {
                    LayUtil.SetAttribute(elt, "width", textPlainWidth.Text);
                }

                LayUtil.SetAttribute(elt, "caption", textCaption.Text);
                LayUtil.SetAttribute(elt, "tabindex", textTabInd.Text);
                LayUtil.SetAttribute(elt, "height", textPlainHeight.Text);

                if (LayUtil.IsNumeric(textLeft.Text))
                    LayUtil.SetAttribute(elt, "left", textLeft.Text);
                else LayUtil.SetAttribute(elt, "left", "1");
                if (LayUtil.IsNumeric(textTop.Text))
                    LayUtil.SetAttribute(elt, "top", textTop.Text);
                else LayUtil.SetAttribute(elt, "top", "1");

                if (radioHtml.Checked) LayUtil.SetAttribute(elt, "htmleditor", "true");
                else LayUtil.SetAttribute(elt, "htmleditor", "false");
                LayUtil.SetAttribute(elt, "htmleditorheight", textHTMLHeight.Text);
                LayUtil.SetAttribute(elt, "htmleditorwidth", textHTMLWidth.Text);

                // While the box is hidden, any autopopulate attribute already on the element is
                // left as it was.
                if (chkAutoPopulate.Visible)
                {
                    String strAutoPop = "false";
                    if (chkAutoPopulate.Checked)
                    {
                        strAutoPop = "true";
                    }
                    LayUtil.SetAttribute(elt, "autopopulate", strAutoPop);
                }

                if (chkReadOnly.Checked) LayUtil.SetAttribute(elt, "fieldreadonly", "true");
                else LayUtil.SetAttribute(elt, "fieldreadonly", "false");
                if (textSrchFormH.Text != "") LayUtil.SetAttribute(elt, "range", ddRgnSrch.SelectedValue);
				if (textFormH.Text == "userrequest" || textFormH.Text == "userspawnedrequest" || textFormH.Text == "enduserrequest")
				{
				    if (chkReqClose.Checked) LayUtil.SetAttribute(elt, "closereq", "true");
				    else LayUtil.SetAttribute(elt, "closereq", "false");
				    if (chkIgnoreBRNew.Checked)
				    {
				        LayUtil.SetAttribute(elt, "IgnoreBRNew", "true");
				    }
				    else
				    {
				        LayUtil.SetAttribute(elt, "IgnoreBRNew", "false");
				    }

				    if (chkIgnoreBRUpd.Checked)
				    {
				        LayUtil.SetAttribute(elt, "IgnoreBRUpd", "true");
				    }
				    else
				    {
				        LayUtil.SetAttribute(elt, "IgnoreBRUpd", "false");
				    }
				}
				break;
			}
		}
	}

	/// <summary>
	/// Chooses one store by the first non-empty hidden value, in the order form, quick info, result
	/// set, search form. A form with a request class goes to the class-specific store, and result
	/// sets are stored per session user. With none of these set, nothing is stored and true is
	/// returned.
	/// </summary>
	public bool SaveXML()
	{
		//save the form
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
        else return true;
	}

	/// <summary>
	/// Removes the first root child named by textEleH, saves, and returns to the designer. With no
	/// element named, it only navigates back.
	/// </summary>
	protected void imgDel_Click(object sender, ImageClickEventArgs e)
	{
		if (textEleH.Text != "")
		{
			foreach (XmlNode field in xmlForm.DocumentElement.ChildNodes)
			{
				if (field.Name == textEleH.Text)
				{
					// Leaving the loop at once avoids continuing the enumeration after the child
					// list has changed.
					xmlForm.DocumentElement.RemoveChild(field);
					break;
				}
			}
            //save the form
            SaveXML();
		}
        NavigateBack();
    }

	/// <summary>
	/// The grid is rebuilt on every request and may already hold the columns, so the user-name and
	/// Editable columns are added only when absent. The Editable column always gets a fresh
	/// CheckTemplate tied to this page instance, so it reads this request's htROUser and xmlForm.
	/// </summary>
	private void CreateColumns()
	{
		//make sure the columns are in the columns collection of the webdatagrid
		BoundDataField col1 = (BoundDataField)dgUserList.Columns["UserName"];
		if (col1 == null)
		{
			col1 = new BoundDataField();
			col1.Key = "UserName";
			col1.DataFieldName = "sys_username";
			col1.Header.Text = Application["appuserterm"].ToString();
			dgUserList.Columns.Add(col1);
		}
		TemplateDataField col3 = (TemplateDataField)dgUserList.Columns["Editable"];
		if (col3 == null)
		{
			TemplateDataField col2 = new TemplateDataField();
			col2.Key = "Editable";
			col2.Header.Text = "Enable";
			dgUserList.Columns.Add(col2);
		}
		col3 = (TemplateDataField)dgUserList.Columns["Editable"];
		col3.ItemTemplate = new CheckTemplate(this);
		col3.Width = Unit.Percentage(40);
	}

    /// <summary>
    /// Uses the same target rule as the back button. When neither a form nor a search form is set,
    /// there is no redirect and the page renders again.
    /// </summary>
    private void NavigateBack()
    {
        if (textFormH.Text != "")
        {
            Response.Redirect("FormDesigner.aspx?form=" + textFormH.Text + "&reqclass=" + textReqClassH.Text);
        }
        else if (textSrchFormH.Text != "")
        {
            Response.Redirect("FormDesignerSrch.aspx?searchform=" + textSrchFormH.Text);
        }
    }

	//this class allow for a template within the webdatagrid
	private class CheckTemplate : ITemplate
	{
		/// <summary>
		/// The page whose htROUser, xmlForm and textEleH this template reads and changes.
		/// </summary>
		Admin_FormEditUsrField ParentPage;
		public CheckTemplate(Admin_FormEditUsrField pPage)
		{
			ParentPage = pPage;
		}
        /// <summary>
        /// Called once per grid row during DataBind, with a DataRowView of the user table as the
        /// data item. Rows with an empty sys_username get no check box. Each box uses the user name
        /// as its ID and in a "User" attribute, posts back on change, and starts checked when
        /// htROUser holds "true" for that user.
        /// </summary>
        public void InstantiateIn(Control container)
		{
            String strUser = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"].ToString();
			if (strUser != "")
			{
				CheckBox cb = new CheckBox();
				cb.Checked = IsEnable(strUser);
				cb.ID = strUser;
				cb.AutoPostBack = true;
				cb.Attributes.Add("User", strUser);
				cb.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
				container.Controls.Add(cb);
			}
		}

		/// <summary>
		/// A user missing from htROUser counts as not read-only.
		/// </summary>
		private bool IsEnable(string strUser)
		{
			if (ParentPage.htROUser[strUser] != null && ParentPage.htROUser[strUser].ToString() == "true") return true;
			else return false;
		}

        /// <summary>
        /// Checking adds a readonlyuser child with the user's name to the edited element;
        /// unchecking removes the first child whose user attribute matches. The XML is saved at
        /// once, not through the Save button, so these changes persist even if the dialog is left
        /// through Back.
        /// </summary>
        protected void CheckBtn_CheckedChanged(Object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            String strUser = cb.Attributes["User"].ToString();
            if (cb.Checked)
            {
                foreach (XmlNode eNode in ParentPage.xmlForm.DocumentElement.ChildNodes)
                {
                    if (eNode.Name == ParentPage.textEleH.Text)
                    {
                        XmlElement element = ParentPage.xmlForm.CreateElement("readonlyuser");
                        LayUtil.SetAttribute(element, "user", strUser);
                        eNode.AppendChild(element);
                    }
                }
            }
            else
            {
                foreach (XmlNode eNode in ParentPage.xmlForm.DocumentElement.ChildNodes)
                {
                    if (eNode.Name == ParentPage.textEleH.Text)
                    {
                        foreach (XmlNode uNode in eNode.ChildNodes)
                        {
                            if (LayUtil.GetAttribute(uNode, "user") == strUser)
                            {
                                eNode.RemoveChild(uNode);
                                break;
                            }
                        }
                    }
                }
            }
            //save the xml
            ParentPage.SaveXML();
        }
    }

    /// <summary>
    /// Each radio handler switches which pair of size boxes can be edited. InitCtrl makes the same
    /// call for the stored choice on first load.
    /// </summary>
    protected void radioPlain_CheckedChanged(object sender, EventArgs e)
    {
        SetHtmlEnable(false);
    }

    /// <summary>
    /// True enables the HTML editor size boxes and disables the plain ones, and false does the
    /// reverse, so only one pair is editable at a time.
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

    protected void radioHtml_CheckedChanged(object sender, EventArgs e)
    {
        SetHtmlEnable(true);
    }

    /// <summary>
    /// Re-evaluates the auto-populate option for the newly chosen column: shown and cleared for
    /// DateTime, hidden otherwise or when nothing is chosen. Because AddField writes autopopulate
    /// only while the box is visible, this decides whether the new element gets that attribute.
    /// </summary>
    protected void ddFieldName_SelectionChanged(object sender, DropDownSelectionChangedEventArgs e)
    {
        String strName = ddFieldName.SelectedValue;
        if (strName == "")
        {
            lbAutoPopulate.Visible = false;
            chkAutoPopulate.Visible = false;
        }
        else
        {
            String strType = DataDesignDA.GetFieldType(strTable, strName);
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
    }
}
