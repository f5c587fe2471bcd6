/*
 * Reads what the user entered on the request form, validates it, and picks a default analyst and
 * analyst group. GetUserInput and the GetUserInputText, GetUserInputDD and GetUserInputDate
 * helpers look up a field value in a fixed order. A business-rule value in htBRVal wins when bRule
 * is set. Next come hidden sys_*H text boxes for key fields, then controls in phCtrls whose IDs
 * are a prefix (text, dd, datepicker, html) plus the field's element name. CheckInput walks
 * xmlForm, calls GetUserInput for each element and stops at the first failing rule, reporting it
 * through ShowMsg. GetSuggestedUser reads and writes the same hidden assignment boxes, so those
 * boxes are shared state between these methods.
 */
using System;

using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;

using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;

using Telerik.Web.UI;

public partial class EReqInfo : System.Web.UI.Page
{
	/// <summary>
	/// Setting WindowState to Normal is what opens the message dialog. It is centered on each call
	/// and does not follow page scrolling.
	/// </summary>
	private void ShowMsg(string strMsg)
	{
		lbMsg.Text = strMsg;
		dialogMsg.WindowState = DialogWindowState.Normal;
		dialogMsg.MaintainLocationOnScroll = false;
		dialogMsg.InitialLocation = DialogWindowPosition.Centered;
	}
	
	/// <summary>
	/// Same as ShowMsg but for the separate request-message dialog, so each dialog keeps its own
	/// text.
	/// </summary>
	private void ShowRqMsg(string strRqMsg)
	{
		lblRqMsg.Text = strRqMsg;
		dialogRqMsg.WindowState = DialogWindowState.Normal;
		dialogRqMsg.MaintainLocationOnScroll = false;
		dialogRqMsg.InitialLocation = DialogWindowPosition.Centered;
	}
	
	/// <summary>
	/// Deletes the attachment whose id was stored in textIdH, for the request id kept in ViewState,
	/// then closes the dialog and reloads the attachment grid. End users are blocked only when
	/// appenduserattachdelete is exactly "false".
	/// </summary>
	protected void btnDel_Click(Object sender, System.Web.UI.ImageClickEventArgs e) 
	{
		if (Convert.ToString(Session["Role"]) == "enduser" && SysDA.GetSettingValue("appenduserattachdelete", Application) == "false")
			return;
		string strAttachId = textIdH.Text;
		
		RequestDA.DelReqFile(ViewState["sys_request_id"].ToString(), strAttachId);

		dialogMsg.WindowState = DialogWindowState.Hidden;
		
		UpdateAttachList();
	}
	
	/// <summary>
	/// Redirect ends the response, so nothing after it runs on this request.
	/// </summary>
	protected void btnOk_Click(Object sender, System.Web.UI.ImageClickEventArgs e) 
	{
		dialogMsg.WindowState = DialogWindowState.Hidden;
		Response.Redirect(GetListURL());
	}

	/// <summary>
	/// Returns a field's value as text. Key fields come from hidden boxes. Other fields look up
	/// their control suffix in htChildName and read the text box "text"+suffix, falling back to
	/// GetValue when that box is not on the page. A field missing from htChildName yields an empty
	/// string.
	/// </summary>
	private string GetUserInputText(string strField)
	{
		if (bRule)
		{
			if (htBRVal != null && htBRVal[strField] != null)
			{
				return htBRVal[strField].ToString();
			}
		}
		
		string strVal = "";
		Control ctrlMain = phCtrls;

		// These key fields are read from hidden text boxes rather than looked up among the
		// generated controls.
		if (strField == "sys_eusername")
		{
			return sys_eusernameH.Text;
		}
		else if (strField == "sys_siteid")
		{
			return sys_siteidH.Text;
		}
		else if (strField == "sys_solution_id")
		{
			return sys_solution_idH.Text;
		}
		else if (strField == "sys_requesttype_id")
		{
			return sys_requesttype_idH.Text;
		}
		else if (strField == "sys_assignedto")
		{
			return sys_assignedtoH.Text;
		}
		else if (strField == "sys_ownedby")
		{
			return sys_ownedbyH.Text;
		}
		else if (strField == "sys_assignedtoanalgroup")
		{
			return sys_assignedtoanalgroupH.Text;
		}
		else if (strField == "sys_requestparent_id")
		{
			return sys_requestparent_idH.Text;
		}
		else
		{
			if (htChildName[strField] != null)
			{
				// The cast assumes any control found under this ID is a TextBox; a control of
				// another type here would throw InvalidCastException.
				TextBox txtData = (TextBox)ctrlMain.FindControl("text" + htChildName[strField].ToString());
				if (txtData != null)
				{
					strVal = txtData.Text;
				}
				else
				{
					strVal = GetValue(strField);
				}
			}
			
			return strVal;
		}
	}

	/// <summary>
	/// Same lookup order as GetUserInputText but reads the selected value of the drop-down
	/// "dd"+suffix; no hidden-box shortcuts apply here.
	/// </summary>
	private string GetUserInputDD(string strField)
	{
		if (bRule)
		{
			if (htBRVal != null && htBRVal[strField] != null)
			{
				return htBRVal[strField].ToString();
			}
		}

		string strVal = "";
		Control ctrlMain = phCtrls;
		
		if (htChildName[strField] != null)
		{
			WebDropDown ddData = (WebDropDown)ctrlMain.FindControl("dd" + htChildName[strField].ToString());
			
			if (ddData != null)
			{
				strVal = ddData.SelectedValue;
			}
			else
			{
				strVal = GetValue(strField);
			}
		}
		
		return strVal;
	}

	/// <summary>
	/// Returns the raw displayed Text of the "datepicker"+suffix control, not a converted value,
	/// and applies no UTC offset, unlike the system date branch of GetUserInput.
	/// </summary>
	private string GetUserInputDate(string strField)
	{
		if (bRule)
		{
			if (htBRVal != null && htBRVal[strField] != null)
			{
				return htBRVal[strField].ToString();
			}
		}

		string strVal = "";
		Control ctrlMain = phCtrls;
		
		if (htChildName[strField] != null)
		{
			WebDatePicker dpData = (WebDatePicker)ctrlMain.FindControl("datepicker" + htChildName[strField].ToString());
			
			if (dpData != null)
			{
				strVal = dpData.Text;
			}
			else
			{
				strVal = GetValue(strField);
			}
		}
		
		return strVal;
	}
	
	/// <summary>
	/// The element's InnerText is the database field name and its element Name is the control
	/// suffix. The Name prefix (field, fieldc, sys_) and the htmleditor and ontab attributes choose
	/// which control type is read. An element that matches no branch, or whose control is not
	/// found, returns an empty string.
	/// </summary>
	private string GetUserInput(XmlElement child)
	{
		string strField = child.InnerText;
		if (bRule)
		{
			if (htBRVal != null && htBRVal[strField] != null)
			{
				return htBRVal[strField].ToString();
			}
		}
		
		if (strField == "sys_eusername")
		{
			return sys_eusernameH.Text;
		}
		else if (strField == "sys_siteid")
		{
			return sys_siteidH.Text;
		}
		else if (strField == "sys_solution_id")
		{
			return sys_solution_idH.Text;
		}
		else if (strField == "sys_requesttype_id")
		{
			return sys_requesttype_idH.Text;
		}
		else if (strField == "sys_assignedto")
		{
			return sys_assignedtoH.Text;
		}
		else if (strField == "sys_ownedby")
		{
			return sys_ownedbyH.Text;
		}
		else if (strField == "sys_assignedtoanalgroup")
		{
			return sys_assignedtoanalgroupH.Text;
		}
		else if (strField == "sys_requestparent_id")
		{
			return sys_requestparent_idH.Text;
		}
		else
		{
			string strReturn = "";
			Control ctrlMain = phCtrls;

			// Names starting with "field", in any case, are custom fields. "fieldc" ones are
			// always drop-downs; the rest are an HTML editor, a date picker when the request
			// column type is DateTime, or a text box.
			if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
			{
				if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
				{
					WebDropDown ddData = (WebDropDown)ctrlMain.FindControl("dd" + child.Name);
					if (ddData != null)
					{
						strReturn = ddData.SelectedValue;
					}
				}
				else
				{
					if (child.GetAttribute("htmleditor") == "true")
					{
						RadEditor htmlData = (RadEditor)ctrlMain.FindControl("html" + child.Name);

						if (htmlData != null)
						{
							strReturn = htmlData.Content;
						}
					}
					else if (DataDesignDA.GetFieldType("request", child.InnerText) == "DateTime")
					{
						WebDatePicker dpDateData = (WebDatePicker)ctrlMain.FindControl("datepicker" + child.Name);
						if (dpDateData != null)
						{
							// An empty picker returns its empty Text; otherwise Value is converted
							// to a string. Custom date fields get no time-zone shift.
							if (dpDateData.Text != "")
							{
								strReturn = Convert.ToString(dpDateData.Value);
							}
							else
							{
								strReturn = dpDateData.Text;
							}
						}
					}
					else
					{
						TextBox txtData = (TextBox)ctrlMain.FindControl("text" + child.Name);
						if (txtData != null)
						{
							strReturn = txtData.Text;
						}
					}
				}
			}
			else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
			{
				// Description fields marked ontab live in a tab of the WebTab named tabMain. The
				// tab whose ImageAltText equals the element name holds the control, and the search
				// stops there. When bShowTab is false, an ontab field returns an empty string.
				if (child.InnerText == "sys_problemdesc" || child.InnerText == "sys_solutiondesc")
				{
					if (child.GetAttribute("ontab") == "true")
					{
						if (bShowTab == true)
						{
							WebTab tabMain = (WebTab)ctrlMain.FindControl("tabMain");

							if (tabMain != null)
							{
								foreach (ContentTabItem tabItem in tabMain.Tabs)
								{
									if (tabItem.ImageAltText == child.Name)
									{
										if (child.GetAttribute("htmleditor") == "true")
										{
											RadEditor htmlData = (RadEditor)tabItem.FindControl("html" + child.Name);

											if (htmlData != null)
											{
												strReturn = htmlData.Content;
											}
										}
										else
										{
											TextBox txtData = (TextBox)tabItem.FindControl("text" + child.Name);
											if (txtData != null)
											{
												strReturn = txtData.Text;
											}
										}

										break;
									}
								}
							}
						}
					}
					else
					{
						if (child.GetAttribute("htmleditor") == "true")
						{
							RadEditor htmlData = (RadEditor)ctrlMain.FindControl("html" + child.Name);

							if (htmlData != null)
							{
								strReturn = htmlData.Content;
							}
						}
						else
						{
							TextBox txtData = (TextBox)ctrlMain.FindControl("text" + child.Name);
							if (txtData != null)
							{
								strReturn = txtData.Text;
							}
						}
					}
				}
				else if (child.InnerText == "sys_requestpriority")
				{
					WebDropDown ddData = (WebDropDown)ctrlMain.FindControl("dd" + child.Name);
					if (ddData != null)
					{
						// A priority of "(None)" counts as no selection and comes back as an empty
						// string.
						if (ddData.SelectedItem != null)
						{
							strReturn = ddData.SelectedItem.Value;
							if (strReturn == "(None)")
							{
								strReturn = "";
							}
						}
					}
				}
				else if (child.InnerText == "sys_impact" || child.InnerText == "sys_urgency" 
				   || child.InnerText == "sys_itservice" || child.InnerText == "sys_blocksurvey")
				{
					WebDropDown ddData = (WebDropDown)ctrlMain.FindControl("dd" + child.Name);
					if (ddData != null)
					{
						if (ddData.SelectedItem != null)
						{
							strReturn = ddData.SelectedItem.Value;
						}
					}
				}
				else if (child.InnerText == "sys_requestdate" || child.InnerText == "sys_requestclosedate"
						|| child.InnerText == "sys_resolve" || child.InnerText == "sys_escalate1"
						|| child.InnerText == "sys_escalate2" || child.InnerText == "sys_escalate3"
						|| child.InnerText == "sys_responded" || child.InnerText == "sys_requestdatereopened"
						|| child.InnerText == "sys_request_lastupdate")
				{
					// System date fields are shifted back by Session["UtcTimeset"], used as
					// minutes. For an existing request (non-empty id) the shift happens only when
					// applocaltime is "true"; for a new request it always happens. Example: offset
					// 120 and a picked 10:00 gives 08:00.
					WebDatePicker dpData = (WebDatePicker)ctrlMain.FindControl("datepicker" + child.Name);
					if (dpData != null)
					{
						string strReqId = "";
						// ViewState must already hold sys_request_id; a missing entry would make
						// ToString throw.
						strReqId = ViewState["sys_request_id"].ToString();
						int nUTcTimeOffset = Convert.ToInt32(Session["UtcTimeset"]);
						if (strReqId != "")
						{
							if (dpData.Text != "")
							{
								strReturn = Convert.ToString(dpData.Value);
							}
							else
							{
								strReturn = dpData.Text;
							}

							if (strReturn != "" && SysDA.GetSettingValue("applocaltime", Application) == "true")
							{
								DateTime dtReal = Convert.ToDateTime(strReturn);
								dtReal = dtReal.AddMinutes(-nUTcTimeOffset);
								strReturn = Convert.ToString(dtReal);
							}
						}
						else
						{
						    if (dpData.Text != "")
						    {
						        DateTime dtReal = Convert.ToDateTime(dpData.Value).AddMinutes(-nUTcTimeOffset);
						        strReturn = Convert.ToString(dtReal);
						    }
						    else
						    {
						        strReturn = dpData.Text;
						    }
						}
					}
				}
				else
				{
					if (child.GetAttribute("htmleditor") == "true")
					{
						RadEditor htmlData = (RadEditor)ctrlMain.FindControl("html" + child.Name);

						if (htmlData != null)
						{
							strReturn = htmlData.Content;
						}
					}
					else
					{
						TextBox txtData = (TextBox)ctrlMain.FindControl("text" + child.Name);
						if (txtData != null)
						{
							strReturn = txtData.Text;
						}
					}
				}
			}
			
			return strReturn;
		}
	}
	
	/// <summary>
	/// Checks every element of xmlForm in document order and returns false at the first problem,
	/// after showing its message. strNewPK is set from the sys_request_id element before any
	/// filtering. Only elements whose names start with "sys_field" or "field" (case-sensitive here)
	/// are checked further.
	/// </summary>
	private bool CheckInput()
	{
		int j = 0;
		
		foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
		{
		    string strVal = GetUserInput(child);
			string strFieldName = child.GetAttribute("caption");
			if (strFieldName == null || strFieldName == "")
			{
				strFieldName = child.InnerText;
			}

			if (child.InnerText == "sys_request_id")
			{
				strNewPK = strVal;
			}

			if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field")
				|| (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
			{
				// To check data contraints
				if (htCols[child.InnerText] != null)
				{
					string strColType = htCols[child.InnerText].ToString();
					if (strColType == "Integer")
					{
						// Time spent is an Integer column but is checked as duration text through
						// CheckDuration, so it skips the numeric range test.
						if (child.InnerText == "sys_request_timespent")
						{
							if (strVal != "" && !CheckDuration(strVal))
							{
								ShowMsg("You must enter a valid duration (format specified in settings) " +
											"in the \"" + strFieldName + "\" field.");
								return false;
							}
						}
						else
						{
							if (strVal != "" && child.InnerText != "sys_request_id")
							{
								if (LayUtil.IsNumeric(strVal) == false)
								{
									ShowMsg("You must enter a numeric value in the \"" + strFieldName + "\" field.");
									return false;
								}
								else
								{
									int intVal;
									// The value must parse as Int32 and lie within ±10,000,000.
									// For example, "12345678" passes IsNumeric but is rejected
									// here, and any value TryParse cannot read as an integer is
									// rejected too.
									if (!int.TryParse(strVal, out intVal) || intVal > 10000000 || intVal < -10000000)
									{
										ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000" +
												" in the \"" + strFieldName + "\" field.");
										return false;
									}
								}
							}
						}
					}
					else if (strColType == "Decimal")
					{
						if (strVal != "")
						{
							if (LayUtil.IsNumeric(strVal) == false)
							{
								ShowMsg("You must enter a numeric value in the \"" + strFieldName + "\" field.");
								return false;
							}
						}
					}
					else if (strColType == "Text")
					{
						string strColSize = "";
						if (htColSize[child.InnerText] != null)
						{
							strColSize = htColSize[child.InnerText].ToString();
						}
						// Length is enforced only when the size in htColSize is numeric. For
						// example, size 50 rejects a 51-character value, while a missing size
						// skips the check.
						if (LayUtil.IsNumeric(strColSize) == true)
						{
							if (strVal.Length > int.Parse(strColSize))
							{
								ShowMsg("You can only enter a maximum of " + strColSize + " characters in the \"" + strFieldName + "\" field.");
								return false;
							}
						}
					}
				}
				else
				{
					// Fields with no column type in htCols skip both the constraint checks and the
					// required check.
					continue;
				}
				// End check the data contraints
				
				// To check user-required
				if (child.GetAttribute("userreq") == "true")
				{
					if (strVal == "")
					{
						ShowMsg("You must enter a value in the \"" + strFieldName + "\" field.");
						return false;
					}
				}

				// When the form has more than one request-type control, strVal holds the chosen
				// types joined by '/'. strCtrlArray holds the control names joined by '/', and the
				// two are read position by position. The plain required check above has already
				// run on the whole strVal.
				if (child.InnerXml == "sys_requesttype_id")
				{
					if (nReqTypeCtrlCnt > 1)
					{
						// For multi request classes
						if (strCtrlArray != null)
						{
							// Without this, a leading '/' would give an empty first control name
							// and shift every index by one.
							if (strCtrlArray.StartsWith("/"))
							{
								strCtrlArray = strCtrlArray.Remove(0, 1);
							}
						
							string[] arrCtrl = strCtrlArray.Split('/');
							int nCtrlLen = arrCtrl.Length;
					 
							// Pads the chosen types to the number of controls, so a level left
							// unselected becomes "". Example: controls "a/b/c" and value "X/Y"
							// give X, Y and "".
							string[] arrRType = new string[nCtrlLen];
							int nTypeLen = strVal.Split('/').Count();
							string[] arrTypeTemp = strVal.Split('/');
							int i, k;
							for (i = 0; i < nTypeLen; i++)
							{
								arrRType[i] = arrTypeTemp[i];
							}
							for (k = nTypeLen; k < nCtrlLen; k++)
							{
								arrRType[k] = "";
							}

						// Chech the request type
							if (child.GetAttribute("userreq") == "true")
							{
								// A required level left empty is an error only when
								// GetReqTypeByClassParent returns child types for strReqClass and
								// the value, so an empty level with nothing under it passes.
								if (child.Name == arrCtrl[j])
								{
									if (arrRType[j] == "")
									{
										DataSet dsChildClass = RequestDA.GetReqTypeByClassParent(strReqClass, strVal);
										if (dsChildClass != null && dsChildClass.Tables[0].Rows.Count > 0)
										{
											ShowMsg("You must enter a value in the \"" + strFieldName + "\" field.");
											return false;
										}
									}
								}
							}

							// j advances once per request-type element, which keeps it aligned
							// with its position in arrCtrl across loop iterations.
							j++;
						}
					}
					else
					{
						// With a single request-type control, only the plain required check
						// applies.
						if (child.GetAttribute("userreq") == "true")
						{
							if (strVal == "")
							{
								ShowMsg("You must enter a value in the \"" + strFieldName + "\" field.");
								return false;
							}
						}
					}
				}
			}	
		}
		
		return true;
	}
	
	/// <summary>
	/// Fills the hidden assigned analyst and analyst group, and their text boxes in phCtrls when
	/// present. Rules are tried in order: the "spec" setting, then the request type's initial
	/// assignment, then the auto-assign mode. A found analyst finally sets the group to that
	/// analyst's default group.
	/// </summary>
	private void GetSuggestedUser()
	{
		// sys_siteid, sys_eusername, sys_requesttype_id, sys_assignedto, sys_assignedtoanalgroup
		
		Control ctrlMain = phCtrls;

		// For default values
		string strSiteUser = "";
		string strDeptUser = "";
		string strSite = sys_siteidH.Text;
		string strEuser = sys_eusernameH.Text;
		
		DataSet dsSite;
		// Default candidates are the site's user and the end user's department user, used by
		// assignment types "1" and "2".
		if (strSite != "")
		{
			dsSite = UserDA.GetSitesById(strSite);
			if (dsSite != null && dsSite.Tables.Count > 0 && dsSite.Tables[0].Rows.Count > 0)
			{
				strSiteUser = dsSite.Tables[0].Rows[0]["sys_site_username"].ToString();
			}
		}
		
		if (strEuser != "")
		{
			DataSet dsDept = EUserDA.GetDeptByEUser(strEuser);
			
			if (dsDept != null && dsDept.Tables.Count > 0 && dsDept.Tables[0].Rows.Count > 0)
			{
				strDeptUser = dsDept.Tables[0].Rows[0]["sys_eclient_username"].ToString();
			}
		}

		// Get System Setting
		if (SysDA.GetSettingValue("appautopopulateassignedto", Application) == "spec")
		{
			// With "spec", the configured analyst overwrites whatever the hidden box held, so
			// every later rule is skipped because the analyst is no longer empty.
			sys_assignedtoH.Text = SysDA.GetSettingValue("appautopopulateassignedtospec", Application);
		}

		string strAssignedTo = sys_assignedtoH.Text;
		string stgAssignedToAnalGrp = sys_assignedtoanalgroupH.Text;
		// The request type is read through GetUserInputText, so a business-rule value overrides
		// the hidden box.
		string strReqType = GetUserInputText("sys_requesttype_id");

		DataSet dsReqType;
		
		// Suggested Analyst
		// for initial assigned to
		// Only when the assigned analyst is not specified
		if (strAssignedTo == "")
		{
			dsReqType = RequestDA.GetReqTypeById(strReqType);
			if (dsReqType != null && dsReqType.Tables.Count > 0 && dsReqType.Tables[0].Rows.Count > 0)
			{
				DataRow drReqType = dsReqType.Tables[0].Rows[0];
				string strInitReqAssignType = drReqType["sys_requesttype_assigntype"].ToString();
				// "1" takes the site user, "2" the department user and "3" the type's own
				// sys_requesttype_assignto. Any other value leaves the analyst empty for
				// auto-assign.
				if (strInitReqAssignType == "1")
				{
					strAssignedTo = strSiteUser;
				}
				else if (strInitReqAssignType == "2")
				{
					strAssignedTo = strDeptUser;
				}
				else if (strInitReqAssignType == "3")
				{
					strAssignedTo = drReqType["sys_requesttype_assignto"].ToString();
				}
			}
		}

		// for auto assign feature
		if (strAssignedTo == "")
		{
			// The mode is compared in lower case. When appautoassigncontraintosite is "true" and a
			// site is known, each lookup uses its site-restricted variant.
			string strAutoAssignEnduserRequest = SysDA.GetSettingValue("appautoassignenduserrequest", Application).ToLower();
			string strContraintToSite = SysDA.GetSettingValue("appautoassigncontraintosite", Application);

			// Maps each request type to its parent so lookups can climb the type tree;
			// Hashtable.Add throws if the list repeats a type id.
			Hashtable htReqTypeParent = new Hashtable();
			DataSet dsReqTypeList = RequestDA.GetReqTypeList();
			if (dsReqTypeList != null && dsReqTypeList.Tables.Count > 0)
			{
				foreach (DataRow drList in dsReqTypeList.Tables[0].Rows)
				{
					htReqTypeParent.Add(drList["sys_requesttype_id"].ToString(), drList["sys_requesttypeparent_id"].ToString());
				}
			}

			if (strAutoAssignEnduserRequest == "preference load balancing")
			{
				string strRType = strReqType;
				// Tries the type, then its ancestors, until an analyst is found. Example: for type
				// C with parent B and grandparent A, if C has no suggestion, B is tried, then A.
				// The walk ends when a type has no entry in the map or its parent id is empty.
				while (strRType != "" && strAssignedTo == "")
				{
					if (strSite != "" && strContraintToSite == "true")
					{
						strAssignedTo = UserDA.GetReqTypeSuggestedUserSiteRes(strRType, strSite);
					}
					else
					{
						strAssignedTo = UserDA.GetReqTypeSuggestedUser(strRType);
					}

					// If assign to retrieved, break
					if (strAssignedTo != "")
					{
						break;
					}
					
					if (htReqTypeParent[strRType] != null)
					{
						strRType = htReqTypeParent[strRType].ToString();
					}
					else
					{
						break;
					}
				}
				
				// When skill-based requires no contrainted skills, do load balancing if no preference is defined
				if (strAssignedTo == "" && SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
				{
					if (strSite != "" && strContraintToSite == "true")
					{
						strAssignedTo = UserDA.GetLoadSuggestedUserSiteRes(strSite);
					}
					else
					{
						strAssignedTo = UserDA.GetLoadSuggestedUser();
					}
				}
			}
			else if (strAutoAssignEnduserRequest == "load balancing")
			{
				if (strSite != "" && strContraintToSite == "true")
				{
					strAssignedTo = UserDA.GetLoadSuggestedUserSiteRes(strSite);
				}
				else
				{
					strAssignedTo = UserDA.GetLoadSuggestedUser();
				}
			}

			// The group modes fill only the group, never the analyst. The walk runs only while no
			// group is set, so a group already in the hidden box is kept.
			if (strAutoAssignEnduserRequest == "preference load balancing group")
			{
				string strRType = strReqType;
				while (strRType != "" && stgAssignedToAnalGrp == "")
				{
					if (strSite != "" && strContraintToSite == "true")
					{
						stgAssignedToAnalGrp = UserDA.GetReqTypeSuggestedGrpSiteRes(strRType, strSite);
					}
					else
					{
						stgAssignedToAnalGrp = UserDA.GetReqTypeSuggestedGrp(strRType);
					}

					// If group assign to retrieved, break
					if (stgAssignedToAnalGrp != "")
					{
						break;
					}
					
					if (htReqTypeParent[strRType] != null)
					{
						strRType = htReqTypeParent[strRType].ToString();
					}
					else
					{
						break;
					}
				}

				// When skill-based requires no contrainted skills, do load balancing if no preference is defined
				if (stgAssignedToAnalGrp == "" && SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
				{
					if (strSite != "" && strContraintToSite == "true")
					{
						stgAssignedToAnalGrp = UserDA.GetLoadSuggestedGrpSiteRes(strSite);
					}
					else
					{
						stgAssignedToAnalGrp = UserDA.GetLoadSuggestedGrp();
					}
				}
			}

			if (strAutoAssignEnduserRequest == "load balancing group")
			{
				if (strSite != "" && strContraintToSite == "true")
				{
					stgAssignedToAnalGrp = UserDA.GetLoadSuggestedGrpSiteRes(strSite);
				}
				else
				{
					stgAssignedToAnalGrp = UserDA.GetLoadSuggestedGrp();
				}
			}
		}

		// These visible boxes may be absent, so each is written only when found, while the hidden
		// boxes are always updated.
		TextBox tbInitAnalyst = (TextBox)ctrlMain.FindControl("textsys_assignedto");
		TextBox tbInitAnalGrp = (TextBox)ctrlMain.FindControl("textsys_assignedtoanalgroup");

		// Get am group of the selected assigned analyst
		if (strAssignedTo != "")
		{
			// A chosen analyst replaces any group with that analyst's default group, or clears it
			// when none is defined.
			DataSet dsAnalGrp = UserDA.GetUserGrpsDef(strAssignedTo);
			if (dsAnalGrp != null && dsAnalGrp.Tables.Count > 0 && dsAnalGrp.Tables[0].Rows.Count > 0)
			{
				stgAssignedToAnalGrp = dsAnalGrp.Tables[0].Rows[0]["sys_analgroup"].ToString();
			}
			else
			{
				stgAssignedToAnalGrp = "";
			}

			if (tbInitAnalyst != null)
			{
				tbInitAnalyst.Text = strAssignedTo;
			}
			sys_assignedtoH.Text = strAssignedTo;

			if (tbInitAnalGrp != null)
			{
				tbInitAnalGrp.Text = stgAssignedToAnalGrp;
			}
			sys_assignedtoanalgroupH.Text = stgAssignedToAnalGrp;
		}
		else
		{
			// Without an analyst, only a non-empty group is written back; otherwise both boxes are
			// left unchanged.
			if (stgAssignedToAnalGrp != "")
			{
				if (tbInitAnalGrp != null)
				{
					tbInitAnalGrp.Text = stgAssignedToAnalGrp;
				}
				sys_assignedtoanalgroupH.Text = stgAssignedToAnalGrp;
			}
		}
	}
}
