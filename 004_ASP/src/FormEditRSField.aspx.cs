/*
 * Admin page that edits one column definition of a result-set layout kept as XML. On first load,
 * InitCtrl copies the query-string values into hidden text boxes and chooses request mode or
 * normal mode from the resultset value. It then fills the field, display-table, link, font, size,
 * color, width and alignment controls from the matching child element under any root child whose
 * name starts with "result". Saving either updates that element or adds a new fieldN element, then
 * SaveXML stores the whole document for the session user and the page redirects to the result-set
 * designer. MyInit reloads the XML on every request, so edits persist only through SaveXML.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using Infragistics.WebUI.UltraWebNavigator;
using Infragistics.WebUI.WebDataInput;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.WebUI.UltraWebEditors;
using Infragistics.WebUI.Data;
using Infragistics.WebUI.Shared;
using System.Xml;

public partial class Admin_FormEditRSField : System.Web.UI.Page
{
	/// <summary>
	/// Reloaded by MyInit on every request; the save and delete handlers edit this document in
	/// memory and SaveXML persists it.
	/// </summary>
	public XmlDocument xmlForm;
	public DataSet ds;
	public Hashtable htROUser;
	/// <summary>
	/// True when the resultset value is "request", "defaultrequest" or "enduserrequest". It
	/// switches the page to display-table and link controls and decides whether displaytable and
	/// link attributes are written.
	/// </summary>
	public bool bRequest = true;
	protected void Page_Load(object sender, EventArgs e)
	{
		LayUtil.CheckLoginAdmin(Session, Response);

		// Runs on postbacks too, because the event handlers need xmlForm and nothing carries it
		// over from the previous request.
		MyInit();

		if (!this.IsPostBack)
		{
			InitCtrl();
		}
		else
		{
			// InitCtrl is skipped on postback, so bRequest has to be derived again here from the
			// hidden resultset box before any handler reads it.
			if (textRessetH.Text == "request" || textRessetH.Text == "defaultrequest" || textRessetH.Text == "enduserrequest" )
			{
				bRequest = true;
			}
			else
			{
				bRequest = false;
			}
		}
	}

	private void MyInit()
	{
		// Requires Session["User"] to be set, since ToString is called on it directly.
		xmlForm = FormXMLUtil.LoadXML(this.Request, Session["User"].ToString());
		LayUtil.SetFont(form1, this.Application);
	}

	private void InitCtrl()
	{
		dialogInfo.WindowState = DialogWindowState.Hidden;

		// The query values are kept in hidden text boxes so they survive postbacks; the handlers
		// and NavigateBack read these boxes, not the query string.
		textSrchFormH.Text = LayUtil.GetQueryString(Request, "searchform");
		textFormH.Text = LayUtil.GetQueryString(Request, "form");
		textReqClassH.Text = LayUtil.GetQueryString(Request, "reqclass");
		textEleH.Text = LayUtil.GetQueryString(Request, "element");
		textQukInfoH.Text = LayUtil.GetQueryString(Request, "quickinfo");

		textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
		textGlobalH.Text = LayUtil.GetQueryString(Request, "global");
		if (textRessetH.Text == "request" || textRessetH.Text == "defaultrequest" || textRessetH.Text == "enduserrequest")
		{
			bRequest = true;
		}
		else
		{
			bRequest = false;
		}
		
			// In request mode the master table is fixed as "request", which is the value SetLink
			// tests. The display table list gets a fixed set of tables, with "request" selected by
			// default.
			if (bRequest)
			{
				pnlDispLnk.Visible = true;
				pnlNormal.Visible = false;
				lbTableName.Text = "request";

				ddDispTableName.Items.Clear();
				DropDownItem ddItem = new DropDownItem("request", "request");
				ddDispTableName.Items.Add(ddItem);

				ddItem = new DropDownItem("analgroup", "analgroup");
				ddDispTableName.Items.Add(ddItem);

				ddItem = new DropDownItem("euser", "euser");
				ddDispTableName.Items.Add(ddItem);

				ddItem = new DropDownItem("priority", "priority");
				ddDispTableName.Items.Add(ddItem);

				ddItem = new DropDownItem("requestclass", "requestclass");
				ddDispTableName.Items.Add(ddItem);

				ddItem = new DropDownItem("requesttype", "requesttype");
				ddDispTableName.Items.Add(ddItem);

				ddItem = new DropDownItem("site", "site");
				ddDispTableName.Items.Add(ddItem);

				ddItem = new DropDownItem("solution", "solution");
				ddDispTableName.Items.Add(ddItem);

				ddItem = new DropDownItem("user", "user");
				ddDispTableName.Items.Add(ddItem);

				ddDispTableName.SelectedValue = "request";
			}
			else
			{
				pnlDispLnk.Visible = false;
				pnlNormal.Visible = true;
			}

		// Defaults for a new field. When an existing element is edited, each value is overwritten
		// by that element's attribute.
		string strFld = "Enter DB Field";
		string strHeading = "Enter Heading";
		string strFont = this.Application["appfont"].ToString();
		string strFontSize = this.Application["appdeffontpx"].ToString();
		string strColor = "#000000";
		string strWidth = "60";
		string strFontAlign = "center";
		string strHdrFontAlign = "center";
		if (bRequest)
		{
			if (textEleH.Text != "")
			{
				string strMasLnk = "";
				string strDispLnk = "";
				// Get Display Table Name
				foreach (XmlNode ndServ in xmlForm.DocumentElement.ChildNodes)
				{
					// Names are compared case-insensitively on their first six characters. If
					// several result sections hold an element with the same name, the last one
					// found sets the values.
					if (ndServ.Name.Substring(0, 6).ToLower() == "result")
					{
						foreach (XmlNode ndFrm in ndServ.ChildNodes)
						{
							if (ndFrm.Name == textEleH.Text)
							{
								strFld = ndFrm.InnerText;
								// The field list is still empty at this point, so SetDispTblFld
								// reapplies this value after it fills the list.
								ddDispFieldName.SelectedValue = ndFrm.InnerText;

								ddDispTableName.SelectedValue = LayUtil.GetAttribute(ndFrm, "displaytable");

								strMasLnk = LayUtil.GetAttribute(ndFrm, "mastertablelink");
								ddMasLinkField.SelectedValue = strMasLnk;

								strDispLnk = LayUtil.GetAttribute(ndFrm, "displaytablelink");
								ddDispLinkField.SelectedValue = strDispLnk;

								strHeading = LayUtil.GetAttribute(ndFrm, "heading");

								strFont = LayUtil.GetAttribute(ndFrm, "font-family");

								strFontSize = LayUtil.GetAttribute(ndFrm, "font-size");

								strColor = LayUtil.GetAttribute(ndFrm, "color");

								strWidth = LayUtil.GetAttribute(ndFrm, "width");

								strFontAlign = LayUtil.GetAttribute(ndFrm, "align");

								strHdrFontAlign = LayUtil.GetAttribute(ndFrm, "headingalign");
							}
						}
					}
				}

				// The stored field is re-selected once the chosen display table's columns are
				// loaded. SetLink then rebuilds both link lists with that table's fixed defaults,
				// so the stored link values are applied again afterwards.
				SetDispTblFld(ddDispFieldName.SelectedValue);
				SetLink();
				ddMasLinkField.SelectedValue = strMasLnk;
				ddDispLinkField.SelectedValue = strDispLnk;
			}
			else
			{
				// New field: the list is loaded with columns of the default "request" table, and
				// SetLink hides the link controls for that table.
				SetDispTblFld();
				SetLink();
			}
		}
		else
		{
			// Normal mode reads only the field text and the style attributes; it has no display
			// table or links.
			if (textEleH.Text != "")
			{
				foreach (XmlNode ndServ in xmlForm.DocumentElement.ChildNodes)
				{
					if (ndServ.Name.Substring(0, 6).ToLower() == "result")
					{
						foreach (XmlNode ndFrm in ndServ.ChildNodes)
						{
							if (ndFrm.Name == textEleH.Text)
							{
								strFld = ndFrm.InnerText;
								
								strHeading = LayUtil.GetAttribute(ndFrm, "heading");

								strFont = LayUtil.GetAttribute(ndFrm, "font-family");

								strFontSize = LayUtil.GetAttribute(ndFrm, "font-size");

								strColor = LayUtil.GetAttribute(ndFrm, "color");

								strWidth = LayUtil.GetAttribute(ndFrm, "width");

								strFontAlign = LayUtil.GetAttribute(ndFrm, "align");

								strHdrFontAlign = LayUtil.GetAttribute(ndFrm, "headingalign");
							}
						}
					}
				}
			}
		}
		
		{
			
		{
			// The root's table attribute names the table whose columns fill ddFieldName; when it
			// is empty, "user" is used.
			string strTbl = LayUtil.GetAttribute(xmlForm.DocumentElement, "table");
			if (strTbl == "")
			{
				strTbl = "user";
			}

			{
				if (!bRequest)
				{
					ddFieldName.Items.Clear();
					// While the list is filled, the first column becomes the selection. strFld
					// then replaces it, which is "Enter DB Field" for a new field.
					ddFieldName.SelectedValue = "";
					DataSet ds = DataDesignDA.GetTblCol(strTbl);
					foreach (DataRow drCol in ds.Tables[0].Rows)
					{
						DropDownItem ddItem = new DropDownItem(drCol["ColName"].ToString(), drCol["ColName"].ToString());
						ddFieldName.Items.Add(ddItem);
						if (ddFieldName.SelectedValue == "")
						{
							ddFieldName.SelectedValue = drCol["ColName"].ToString();
						}
					}
					ddFieldName.SelectedValue = strFld;
				}

				textHeading.Text = strHeading;

				ddFont.Items.Clear();
				DropDownItem ddItem2 = new DropDownItem("Verdana", "Verdana");
				ddFont.Items.Add(ddItem2);
				ddItem2 = new DropDownItem("Arial", "Arial");
				ddFont.Items.Add(ddItem2);
				ddItem2 = new DropDownItem("Sans-Serif", "Sans-Serif");
				ddFont.Items.Add(ddItem2);
				ddItem2 = new DropDownItem("Times New Roman", "Times New Roman");
				ddFont.Items.Add(ddItem2);

				ddFont.SelectedValue = strFont;
				{
					// Font sizes 8 through 20, thirteen entries.
					for (int i = 8; i < 21; i++)
					{
						ddItem2 = new DropDownItem(i.ToString(), i.ToString());
						ddFontSize.Items.Add(ddItem2);
					}

					ddFontSize.SelectedValue = strFontSize;

					// The color is used as both background and text color, so the box shows a
					// solid swatch; cpField gets the parsed color.
					textFieldColor.Style.Add("background-color", strColor);
					textFieldColor.Style.Add("color", strColor);

					textFieldColor.Text = strColor;
					cpField.SelectedColor = LayUtil.GetColorFrmStr(strColor);
					// A percentage width goes to textWidthP without its last character, so "60%"
					// becomes "60". Any other width, such as the default "60", goes to textWidth.
					if (LayUtil.IsPercentage(strWidth))
					{
						textWidthP.Text = strWidth.Substring(0, strWidth.Length - 1);
					}
					else
					{
						textWidth.Text = strWidth;
					}

					imgBack.PostBackUrl = "FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text;

					// Delete is offered only when an existing element is being edited.
					imgDel.Visible = false;
					if (textEleH.Text != "")
					{
						imgDel.Visible = true;
					}

					ddAlign.Items.Clear();
					ddItem2 = new DropDownItem("Center", "center");
					ddAlign.Items.Add(ddItem2);
					ddItem2 = new DropDownItem("Left", "left");
					ddAlign.Items.Add(ddItem2);
					ddItem2 = new DropDownItem("Right", "right");
					ddAlign.Items.Add(ddItem2);
					// A missing alignment falls back to center; the header alignment follows the
					// same rule.
					if (strFontAlign == "")
					{
						ddAlign.SelectedValue = "center";
					}
					else
					{
						ddAlign.SelectedValue = strFontAlign;
					}

					ddHeaderAlign.Items.Clear();
					ddItem2 = new DropDownItem("Center", "center");
					ddHeaderAlign.Items.Add(ddItem2);
					ddItem2 = new DropDownItem("Left", "left");
					ddHeaderAlign.Items.Add(ddItem2);
					ddItem2 = new DropDownItem("Right", "right");
					ddHeaderAlign.Items.Add(ddItem2);
					if (strHdrFontAlign == "")
					{
						ddHeaderAlign.SelectedValue = "center";
					}
					else
					{
						ddHeaderAlign.SelectedValue = strHdrFontAlign;
					}



					LayUtil.SetFont(form1, this.Application);
				}
			}
		}
		}
	}

	/// <summary>
	/// Changing the display table reloads its columns with the first one selected and resets the
	/// link lists to that table's defaults.
	/// </summary>
	protected void ddDispTableName_ValueChanged(object sender, DropDownValueChangedEventArgs e)
	{
		SetDispTblFld();
		SetLink();
	}

	/// <summary>
	/// Fills ddDispFieldName with the "ColName" values of the selected display table. Index 0 is
	/// set inside the loop, so the first column ends up selected; an empty table leaves no
	/// selection.
	/// </summary>
	private void SetDispTblFld()
	{
		DataSet ds = DataDesignDA.GetTblCol(ddDispTableName.SelectedValue);
		ddDispFieldName.Items.Clear();
		ddDispFieldName.SelectedValue = "";
		foreach (DataRow drCol in ds.Tables[0].Rows)
		{
			DropDownItem ddItem = new DropDownItem(drCol["ColName"].ToString(), drCol["ColName"].ToString());
			ddDispFieldName.Items.Add(ddItem);
			ddDispFieldName.SelectedItemIndex = 0;
		}
	}

	/// <summary>
	/// Same fill as the other overload, but it selects strSel, so a stored field survives the
	/// reload.
	/// </summary>
	private void SetDispTblFld(string strSel)
	{
		DataSet ds = DataDesignDA.GetTblCol(ddDispTableName.SelectedValue);
		ddDispFieldName.Items.Clear();
		foreach (DataRow drCol in ds.Tables[0].Rows)
		{
			DropDownItem ddItem = new DropDownItem(drCol["ColName"].ToString(), drCol["ColName"].ToString());
			ddDispFieldName.Items.Add(ddItem);
		}
		ddDispFieldName.SelectedValue = strSel;
	}

	/// <summary>
	/// Sets one fixed master/display join pair for each display table, and acts only when the
	/// master table is "request". For "request" itself there is no join, so the link controls are
	/// hidden. For "user" the master list offers three fields, defaulting to sys_ownedby, all
	/// joined on sys_username. Any other table leaves both lists empty but visible.
	/// </summary>
	private void SetLink()
	{
		lbMasTable.Visible = true;
		ddMasLinkField.Visible = true;
		lbDispTable.Visible = true;
		ddDispLinkField.Visible = true;

		ddMasLinkField.Items.Clear();
		ddDispLinkField.Items.Clear();

		if (lbTableName.Text == "request")
		{
			if (ddDispTableName.SelectedValue == "request")
			{
				lbMasTable.Visible = false;
				ddMasLinkField.Visible = false;
				lbDispTable.Visible = false;
				ddDispLinkField.Visible = false;
			}
			else if (ddDispTableName.SelectedValue == "analgroup")
			{
				string strMasLnkFld = "sys_assignedtoanalgroup";
				string strDispLnkFld = "sys_analgroup";
				DropDownItem ddItem = new DropDownItem(strMasLnkFld, strMasLnkFld);
				ddMasLinkField.Items.Add(ddItem);
				ddMasLinkField.SelectedValue = strMasLnkFld;

				ddItem = new DropDownItem(strDispLnkFld, strDispLnkFld);
				ddDispLinkField.Items.Add(ddItem);
				ddDispLinkField.SelectedValue = strDispLnkFld;
			}
			else if (ddDispTableName.SelectedValue == "euser")
			{
				string strMasLnkFld = "sys_eusername";
				string strDispLnkFld = "sys_eusername";
				DropDownItem ddItem = new DropDownItem(strMasLnkFld, strMasLnkFld);
				ddMasLinkField.Items.Add(ddItem);
				ddMasLinkField.SelectedValue = strMasLnkFld;

				ddItem = new DropDownItem(strDispLnkFld, strDispLnkFld);
				ddDispLinkField.Items.Add(ddItem);
				ddDispLinkField.SelectedValue = strDispLnkFld;
			}
			else if (ddDispTableName.SelectedValue == "priority")
			{
				string strMasLnkFld = "sys_requestpriority";
				string strDispLnkFld = "sys_priority_id";
				DropDownItem ddItem = new DropDownItem(strMasLnkFld, strMasLnkFld);
				ddMasLinkField.Items.Add(ddItem);
				ddMasLinkField.SelectedValue = strMasLnkFld;

				ddItem = new DropDownItem(strDispLnkFld, strDispLnkFld);
				ddDispLinkField.Items.Add(ddItem);
				ddDispLinkField.SelectedValue = strDispLnkFld;
			}
			else if (ddDispTableName.SelectedValue == "requestclass")
			{
				string strMasLnkFld = "sys_requestclass_id";
				string strDispLnkFld = "sys_requestclass_id";
				DropDownItem ddItem = new DropDownItem(strMasLnkFld, strMasLnkFld);
				ddMasLinkField.Items.Add(ddItem);
				ddMasLinkField.SelectedValue = strMasLnkFld;

				ddItem = new DropDownItem(strDispLnkFld, strDispLnkFld);
				ddDispLinkField.Items.Add(ddItem);
				ddDispLinkField.SelectedValue = strDispLnkFld;
			}
			else if (ddDispTableName.SelectedValue == "requesttype")
			{
				string strMasLnkFld = "sys_requesttype_id";
				string strDispLnkFld = "sys_requesttype_id";
				DropDownItem ddItem = new DropDownItem(strMasLnkFld, strMasLnkFld);
				ddMasLinkField.Items.Add(ddItem);
				ddMasLinkField.SelectedValue = strMasLnkFld;

				ddItem = new DropDownItem(strDispLnkFld, strDispLnkFld);
				ddDispLinkField.Items.Add(ddItem);
				ddDispLinkField.SelectedValue = strDispLnkFld;
			}
			else if (ddDispTableName.SelectedValue == "site")
			{
				string strMasLnkFld = "sys_siteid";
				string strDispLnkFld = "sys_siteid";
				DropDownItem ddItem = new DropDownItem(strMasLnkFld, strMasLnkFld);
				ddMasLinkField.Items.Add(ddItem);
				ddMasLinkField.SelectedValue = strMasLnkFld;

				ddItem = new DropDownItem(strDispLnkFld, strDispLnkFld);
				ddDispLinkField.Items.Add(ddItem);
				ddDispLinkField.SelectedValue = strDispLnkFld;
			}
			else if (ddDispTableName.SelectedValue == "solution")
			{
				string strMasLnkFld = "sys_solution_id";
				string strDispLnkFld = "sys_solution_id";
				DropDownItem ddItem = new DropDownItem(strMasLnkFld, strMasLnkFld);
				ddMasLinkField.Items.Add(ddItem);
				ddMasLinkField.SelectedValue = strMasLnkFld;

				ddItem = new DropDownItem(strDispLnkFld, strDispLnkFld);
				ddDispLinkField.Items.Add(ddItem);
				ddDispLinkField.SelectedValue = strDispLnkFld;
			}
			else if (ddDispTableName.SelectedValue == "user")
			{
				string strMasLnkFld = "sys_username";
				
				DropDownItem ddItem = new DropDownItem("sys_ownedby", "sys_ownedby");
				ddMasLinkField.Items.Add(ddItem);

				ddItem = new DropDownItem("sys_assignedto", "sys_assignedto");
				ddMasLinkField.Items.Add(ddItem);

				ddItem = new DropDownItem("sys_respondedby", "sys_respondedby");
				ddMasLinkField.Items.Add(ddItem);

				ddMasLinkField.SelectedValue = "sys_ownedby";

				ddItem = new DropDownItem(strMasLnkFld, strMasLnkFld);
				ddDispLinkField.Items.Add(ddItem);
				ddDispLinkField.SelectedValue = strMasLnkFld;
			}
		}
	}

	/// <summary>
	/// A non-empty element name means an existing field is edited; otherwise a new one is added.
	/// The redirect happens whatever SaveXML returns.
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

		SaveXML();

		NavigateBack();
	}

	/// <summary>
	/// The new name is one more than the highest numeric suffix among fieldN children of all result
	/// sections. For example, field1, field3 and fieldX give field4; names whose suffix is not
	/// numeric are ignored.
	/// </summary>
	private void AddField()
	{
		int iMaxField = 0;
		foreach (XmlNode ndServ in xmlForm.DocumentElement.ChildNodes)
		{
			if (ndServ.Name.Substring(0, 6).ToLower() == "result")
			{
				foreach (XmlElement ndFrm in ndServ.ChildNodes)
				{
					if (ndFrm.Name.Length >= 5 && ndFrm.Name.Substring(0, 5) == "field" && ndFrm.Name.Length >= 6 && LayUtil.IsNumeric(ndFrm.Name.Substring(5)))
					{
						int iField = int.Parse(ndFrm.Name.Substring(5));
						if (iField > iMaxField)
						{
							iMaxField = iField;
						}
					}
				}
			}
		}
		iMaxField = iMaxField + 1;

		// One element with the new name is created and inserted into each result section, not only
		// the first one.
		foreach (XmlElement ndServ in xmlForm.DocumentElement.ChildNodes)
		{
			if (ndServ.Name.Substring(0, 6).ToLower() == "result")
			{

				XmlElement ndFrm = xmlForm.CreateElement("field" + iMaxField.ToString());
				if (bRequest)
				{
					ndFrm.InnerText = ddDispFieldName.SelectedValue;
					// Any exception from these three attribute writes is swallowed, and the field
					// text and style attributes are still written.
					try
					{
						LayUtil.SetAttribute(ndFrm, "displaytable", ddDispTableName.SelectedValue);
						LayUtil.SetAttribute(ndFrm, "mastertablelink", ddMasLinkField.SelectedValue);
						LayUtil.SetAttribute(ndFrm, "displaytablelink", ddDispLinkField.SelectedValue);
					}
					catch
					{
					}
				}
				else
				{
					ndFrm.InnerText = ddFieldName.SelectedValue;
				}

				LayUtil.SetAttribute(ndFrm, "heading", textHeading.Text);
				LayUtil.SetAttribute(ndFrm, "font-family", ddFont.SelectedValue);
				LayUtil.SetAttribute(ndFrm, "font-size", ddFontSize.SelectedValue);
				LayUtil.SetAttribute(ndFrm, "color", textFieldColor.Text);

				// The percentage box wins when it holds a number and gets "%" appended, so "50" is
				// stored as "50%". Otherwise the pixel width box is stored as it is.
				if (LayUtil.IsNumeric(textWidthP.Text))
				{
					LayUtil.SetAttribute(ndFrm, "width", textWidthP.Text + "%");
				}
				else
				{
					LayUtil.SetAttribute(ndFrm, "width", textWidth.Text);
				}

				LayUtil.SetAttribute(ndFrm, "align", ddAlign.SelectedValue);

				LayUtil.SetAttribute(ndFrm, "headingalign", ddHeaderAlign.SelectedValue);


				// The new field goes before the first sys_button1 element so buttons stay at the
				// end; it is appended when there is none.
				XmlNodeList nlBtnY = ndServ.GetElementsByTagName("sys_button1");
				if (nlBtnY.Count > 0)
				{
					ndServ.InsertBefore(ndFrm, nlBtnY[0]);
				}
				else
				{
					ndServ.AppendChild(ndFrm);
				}
			}
		}
	}

	/// <summary>
	/// Writes the control values into every child whose name matches the element name, but only in
	/// the first result section.
	/// </summary>
	private void UpdateField()
	{
		if (textEleH.Text == "")
		{
			return;
		}

		foreach (XmlNode ndServ in xmlForm.DocumentElement.ChildNodes)
		{
			if (ndServ.Name.Substring(0, 6).ToLower() == "result")
			{
				foreach (XmlElement ndFrm in ndServ.ChildNodes)
				{
					if (ndFrm.Name == textEleH.Text)
					{
						if (bRequest)
						{
							ndFrm.InnerText = ddDispFieldName.SelectedValue;
							try
							{
								LayUtil.SetAttribute(ndFrm, "displaytable", ddDispTableName.SelectedValue);
								LayUtil.SetAttribute(ndFrm, "mastertablelink", ddMasLinkField.SelectedValue);
								LayUtil.SetAttribute(ndFrm, "displaytablelink", ddDispLinkField.SelectedValue);
							}
							catch 
							{
							}
						}
						else
						{
							ndFrm.InnerText = ddFieldName.SelectedValue;
						}

						LayUtil.SetAttribute(ndFrm, "heading", textHeading.Text);
						LayUtil.SetAttribute(ndFrm, "font-family", ddFont.SelectedValue);
						LayUtil.SetAttribute(ndFrm, "font-size", ddFontSize.SelectedValue);
						LayUtil.SetAttribute(ndFrm, "color", textFieldColor.Text);

						if (LayUtil.IsNumeric(textWidthP.Text))
						{
							LayUtil.SetAttribute(ndFrm, "width", textWidthP.Text + "%");
						}
						else
						{
							LayUtil.SetAttribute(ndFrm, "width", textWidth.Text);
						}

						LayUtil.SetAttribute(ndFrm, "align", ddAlign.SelectedValue);
						LayUtil.SetAttribute(ndFrm, "headingalign", ddHeaderAlign.SelectedValue);
					}
				}
				// Stops after the first result section, whether or not it held a match.
				break;
			}
		}
	}

	/// <summary>
	/// Stores the whole document's InnerXml under the resultset name and session user. With no
	/// resultset name, nothing is stored and true is returned.
	/// </summary>
	public bool SaveXML()
	{
		if (textRessetH.Text != "")
		{
			return FormDesignerDA.SaveUserRessetForm(textRessetH.Text, Session["User"].ToString(), xmlForm.InnerXml);
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Removes the first matching child in each result section and saves only when an element name
	/// was given. It always returns to the designer.
	/// </summary>
	protected void imgDel_Click(object sender, ImageClickEventArgs e)
	{
		if (textEleH.Text != "")
		{
			foreach (XmlNode ndServ in xmlForm.DocumentElement.ChildNodes)
			{
				if (ndServ.Name.Substring(0, 6).ToLower() == "result")
				{
					foreach (XmlNode ndFrm in ndServ.ChildNodes)
					{
						if (ndFrm.Name == textEleH.Text)
						{
							ndServ.RemoveChild(ndFrm);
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
		// Goes back to the result-set designer with the same global and resultset values that
		// imgBack uses.
		Response.Redirect("FormDesignerResultSet.aspx?global=" + textGlobalH.Text + "&resultset=" + textRessetH.Text);
	}
}
