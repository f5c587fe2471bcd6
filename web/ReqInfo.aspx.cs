/*
 * The code reads what the user entered into a request form's dynamically built controls and checks
 * it before saving. GetUserInput and its Text, DD and Date variants can first return a value held
 * in htBRVal, when bRule is set and IgnoreBRVal allows it. Failing that, a fixed set of system
 * fields is read from the controls whose names end in H. Any other field is found in phCtrls by a
 * prefix ("text", "dd", "datepicker", "html") joined to the element name or its htChildName entry.
 * CheckInput walks each child of xmlForm's root element, reads its value through GetUserInput, and
 * stops at the first failed type, size or required rule, reporting it through ShowMsg. All of
 * these share htBRVal, htCtrlNode, htChildName, htCols, htColSize, ViewState and Session.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Telerik.Web.UI;


public partial class Analyst_ReqInfo : System.Web.UI.Page
{
        /// <summary>
        /// Returns true only when the element has fieldreadonly="true" and one of its children,
        /// whose name starts with "readonlyuser" in any case, has a user attribute equal to
        /// Session["User"] ignoring case; all other session users see the field as editable.
        /// </summary>
        private bool UserReadOnly(XmlElement node)
        {
            bool bFieldReadOnly = false;
            if (node.GetAttribute("fieldreadonly") == "true")
            {
                foreach (XmlNode xChild in node.ChildNodes)
                {
                    // The length test guards Substring(0, 12), which would throw on a shorter
                    // child name such as "field".
                    if (xChild.Name.Length >= 12 && xChild.Name.Substring(0, 12).ToLower() == "readonlyuser")
                    {
                        if (LayUtil.GetAttribute(xChild, "user").ToLower() == Session["User"].ToString().ToLower())
                        {
                            bFieldReadOnly = true;
                            // One matching child is enough, so the rest are not examined.
                            break;
                        }
                    }
                }
            }
            return bFieldReadOnly;
        }

	// Display an error message and popup a webdialog window
	private void ShowMsg(string strMsg)
	{
		// The message dialog opens centred while each of the other dialogs listed below is hidden,
		// so only the error message is shown after the postback.
		lbMsg.Text = strMsg;
		this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
		this.dialogMsg.MaintainLocationOnScroll = false; 
		this.dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;

		this.dialogTemplate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		this.dialogTaskTemplate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		this.dialogEsc.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		this.dialogAttachInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		this.dialogComComfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
                this.dialogPriorityChgExplanation.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
                this.dialogEuserConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
	}
	
	/// <summary>
	/// Looks a field up by column name rather than by XML element: a value in htBRVal wins only
	/// when bRule is on, the field has a node in htCtrlNode and IgnoreBRVal rejects that node's
	/// exclusion; otherwise the system-field controls, then a TextBox, then GetValue are tried.
	/// </summary>
	private string GetUserInputText(string strField)
	{
		if (bRule)
		{
			if (htBRVal != null && htBRVal[strField] != null)
			{
				if (htCtrlNode[strField] != null)
				{
					if (!IgnoreBRVal((XmlElement)(htCtrlNode[strField])))
					{
						return htBRVal[strField].ToString();
					}
				}
			}
		}

		// This stays the result when htChildName has no entry for the field.
		string sVal = "";

		Control phLocal = this.phCtrls;

		// These system fields come from the controls ending in H instead of phCtrls, so they are
		// returned even when no dynamic control exists for them.
		if (strField == "sys_siteid")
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

		// htChildName maps the column name to the element name used for the controls, so "text"
		// plus that name locates the TextBox in phCtrls.
		if (htChildName[strField] != null)
		{
			TextBox tb = (TextBox)phLocal.FindControl("text" + htChildName[strField].ToString());

			if (tb != null)
			{
				sVal = tb.Text;
			}
			else
			{
				// With no TextBox for the field, GetValue supplies the value instead.
				sVal = GetValue(strField);
			}
		}

		return sVal;
	}
	
	/// <summary>
	/// Same lookup order as GetUserInputText, but it reads the selected value of the WebDropDown
	/// named "dd" plus the htChildName entry.
	/// </summary>
	private string GetUserInputDD(string strField)
	{
		if (bRule)
		{
                    // When the priority field has a control, the request already has an id in
                    // ViewState and the apppopupwhenprioritychange setting is "true", the htBRVal
                    // value is skipped so the priority chosen in the dropdown is read.
                    if (strField == "sys_requestpriority" && htCtrl["sys_requestpriority"] != null && this.ViewState["sys_request_id"].ToString() != "" && SysDA.GetSettingValue("apppopupwhenprioritychange", Application) == "true") { }
                    else
                    {
                        if (htBRVal != null && htBRVal[strField] != null)
                        {
                            if (htCtrlNode[strField] != null)
                            {
                                if (!IgnoreBRVal((XmlElement)(htCtrlNode[strField])))
                                {
                                    return htBRVal[strField].ToString();
                                }
                            }
                        }
                    }
		}

		string sVal = "";

		Control phLocal = this.phCtrls;

		if (htChildName[strField] != null)
		{
			WebDropDown dd = (WebDropDown)phLocal.FindControl("dd" + htChildName[strField].ToString());

			if (dd != null)
			{
				// A dropdown with nothing selected yields "" rather than null.
				if (dd.SelectedItem != null)
					sVal = dd.SelectedItem.Value;
				else
					sVal = "";
			}
			else
			{
				sVal = GetValue(strField);
			}
		}

		return sVal;
	}
	
	/// <summary>
	/// Date variant of the same lookup, reading the WebDatePicker named "datepicker" plus the
	/// htChildName entry.
	/// </summary>
	private string GetUserInputDate(string strField)
	{
		if (bRule)
		{
			if (htBRVal != null && htBRVal[strField] != null)
			{
				if (htCtrlNode[strField] != null)
				{
					if (!IgnoreBRVal((XmlElement)(htCtrlNode[strField])))
					{
						return htBRVal[strField].ToString();
					}
				}
			}
		}

		string sVal = "";

		Control phLocal = this.phCtrls;

		if (htChildName[strField] != null)
		{
			WebDatePicker wd= (WebDatePicker) phLocal.FindControl("datepicker" + htChildName[strField].ToString());

			if (wd != null)
			{
				// Non-empty picker text returns the string form of the picker's Value; empty text
				// returns "".
				if(wd.Text != "")	
				{
					sVal = Convert.ToString(wd.Value);
				}
				else
				{
					sVal = wd.Text;
				}		
			}
			else
			{
				sVal = GetValue(strField);
			}
		}

		return sVal;
	}

	/// <summary>
	/// Main lookup used by CheckInput: the element's InnerText is the column name, and its Name
	/// both builds the control id and picks how the value is read.
	/// </summary>
	private string GetUserInput(XmlElement child)
	{
		string sField = child.InnerText;

		if (bRule)
		{
                    if (sField == "sys_requestpriority" && htCtrl["sys_requestpriority"] != null && this.ViewState["sys_request_id"].ToString() != "" && SysDA.GetSettingValue("apppopupwhenprioritychange", Application) == "true") { }
                    else
                    {
                        if (htBRVal != null && htBRVal[sField] != null)
                        {
                            // Unlike the name-based helpers, IgnoreBRVal is asked about this
                            // element directly, with no htCtrlNode lookup.
                            if (!IgnoreBRVal(child))
                            {
                                return htBRVal[sField].ToString();
                            }
                        }
                    }
		}

		if (sField == "sys_siteid")
		{
			return sys_siteidH.Text;
		}
		else if (sField == "sys_solution_id")
		{
			return sys_solution_idH.Text;
		}
		else if (sField == "sys_requesttype_id")
		{
			return sys_requesttype_idH.Text;
		}
		else if (sField == "sys_assignedto")
		{
			return sys_assignedtoH.Text;
		}
		else if (sField == "sys_ownedby")
		{
			return sys_ownedbyH.Text;
		}
		else if (sField == "sys_assignedtoanalgroup")
		{
			return sys_assignedtoanalgroupH.Text;
		}
		else if (sField == "sys_requestparent_id")
		{
			// When Session["Spwan"] matches "SpwanReq" the parent id comes from ViewState instead
			// of sys_requestparent_idH.
			if (Session["Spwan"] == "SpwanReq")
				{
				return this.ViewState["sys_requestparent_id"].ToString();
				}
			else
				{
				return sys_requestparent_idH.Text;
				}
		}
		else if (htCols[child.InnerText] == null )
			return "";
		// Columns with no htCols entry have already returned "", so the htCols lookups below are
		// never null.
		string sVal = "";

		Control phLocal = this.phCtrls;

		WebDropDown wdd;
		RadEditor editor;
		WebDatePicker wd;
		TextBox ctrl;

		// Names starting with "fieldc" in any case are dropdowns; other "field" names are read
		// from an HTML editor, a date picker for DateTime columns, or a TextBox.
		if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
		{
			if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
			{
				wdd = (WebDropDown)phLocal.FindControl("dd" + child.Name);
				if (wdd != null && wdd.SelectedItem != null)
				{
					sVal = wdd.SelectedItem.Value;
				}
			}
			else
			{
				// The htmleditor attribute is tested before the column type, so an HTML-edited
				// DateTime column is read from the editor's Content.
				if(child.GetAttribute("htmleditor") == "true")
				{
					editor = (RadEditor) phLocal.FindControl("html" + child.Name);
					if(editor != null)
					{
						sVal = editor.Content;				
					}		
				}
				else if (htCols[child.InnerText].ToString() == "DateTime")
				{				
					wd = (WebDatePicker)phLocal.FindControl("datepicker" + child.Name); 
					if(wd != null)	
					{
						if(wd.Text != "")	
						{
							sVal = Convert.ToString(wd.Value);
						}
						else
						{
							sVal = wd.Text;
						}		
					}
					else
					{
						sVal = GetValue(sField);
					}
				}		
				else
				{
					// A missing TextBox leaves "", whereas a missing date picker above falls back
					// to GetValue.
					ctrl = (TextBox)phLocal.FindControl("text" + child.Name);
				
					if (ctrl != null)
					{
						sVal = ctrl.Text;
					}
				}		
			}						
		}
		else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
		{
			// With ontab="true" the control is searched only inside the tabMain tab whose
			// ImageAltText equals the element name; if bShowTab is false or no tab matches, "" is
			// returned.
			if (child.InnerText == "sys_problemdesc" || child.InnerText == "sys_solutiondesc")
			{
				if (child.GetAttribute("ontab") == "true")
				{
					if (bShowTab)
					{
						WebTab tab = (WebTab)phLocal.FindControl("tabMain");
						if (tab != null)
						{
							foreach (ContentTabItem t in tab.Tabs)
							{
								if (t.ImageAltText == child.Name)
								{
									if(child.GetAttribute("htmleditor") == "true")
									{
										editor = (RadEditor) t.FindControl("html" + child.Name);
										if(editor != null)
										{
											sVal = editor.Content;				
										}
									}
									else
									{
										ctrl = (TextBox)t.FindControl("text" + child.Name);
										if (ctrl != null)
										{
											sVal = ctrl.Text;
										}
									}
									// The loop ends at the matching tab even when no control was
									// found in it.
									break;
								}
							}
						}
					}
				}
				else
				{
					if(child.GetAttribute("htmleditor") == "true")
					{
						editor = (RadEditor) phLocal.FindControl("html" + child.Name);
						if(editor != null)
						{
							sVal = editor.Content;				
						}
					}
					else
					{
						ctrl = (TextBox)phLocal.FindControl("text" + child.Name);
						if (ctrl != null)
						{
							sVal = ctrl.Text;
						}
					}
				}
			}
			else if (child.InnerText == "sys_requestpriority")
			{
				wdd = (WebDropDown)phLocal.FindControl("dd" + child.Name);
				if (wdd != null && wdd.SelectedItem != null)
				{
					sVal = wdd.SelectedItem.Value;
					// The "(None)" entry is turned into "" so no priority is returned as empty.
					if (sVal == "(None)")
					{
						sVal = "";
					}
				}
			}
			else if (child.InnerText == "sys_impact" || child.InnerText == "sys_urgency" || child.InnerText == "sys_itservice" || child.InnerText == "sys_blocksurvey")
			{
				wdd = (WebDropDown)phLocal.FindControl("dd" + child.Name);
				if (wdd != null && wdd.SelectedItem != null)
				{
					sVal = wdd.SelectedItem.Value;
				}
			}
			else if (child.InnerText == "sys_requestdate" || child.InnerText == "sys_requestclosedate" || child.InnerText == "sys_resolve" || child.InnerText == "sys_escalate1" || child.InnerText == "sys_escalate2" || child.InnerText == "sys_escalate3" || child.InnerText == "sys_responded" || child.InnerText == "sys_requestdatereopened" || child.InnerText == "sys_request_lastupdate")
			{
				// These date fields are shifted by Session["UtcTimeset"] minutes: for an existing
				// request (non-empty ViewState id) only when applocaltime is "true", for a new
				// request always.
				wd = (WebDatePicker)phLocal.FindControl("datepicker" + child.Name);
				if(wd != null)	
				{
					string srid = "";
					srid = this.ViewState["sys_request_id"].ToString();
					// Convert.ToInt32 turns a null session value into 0, which leaves the date
					// unchanged.
					int time_offset=Convert.ToInt32(Session["UtcTimeset"]);
					if(srid != "")						//check whether new or edit
					{
						if(wd.Text != "")	{sVal = Convert.ToString(wd.Value);}
						else				{sVal = wd.Text;}
						if(sVal != "" && SysDA.GetSettingValue("applocaltime", Application) == "true")	//only convert time if setting is local			
						{	
							DateTime cur_date;
							cur_date = Convert.ToDateTime(sVal);
							// The offset is subtracted: with an offset of -300, an entered 08:00
							// becomes 13:00, and with 60, 10:00 becomes 09:00.
							cur_date = cur_date.AddMinutes(-time_offset);			
							sVal = Convert.ToString(cur_date);
						}	
					}
					else
					{
						if(wd.Text != "")	
						{
							DateTime cur_date = Convert.ToDateTime(wd.Value).AddMinutes(-time_offset);
							sVal = Convert.ToString(cur_date);
						}
						else				{sVal = wd.Text;}
					}
				}
			}
			else
			{
				// Any other system field is read from its HTML editor or TextBox.
				if(child.GetAttribute("htmleditor") == "true")
				{
					editor = (RadEditor) phLocal.FindControl("html" + child.Name);
					if(editor != null)
					{
						sVal = editor.Content;				
					}		
				}
				else
				{
					ctrl = (TextBox)phLocal.FindControl("text" + child.Name);
					if (ctrl != null)
					{
						sVal = ctrl.Text;
					}
				}
			}
		}

		return sVal;
	}

	/// <summary>
	/// Checks elements in document order and returns false at the first failure after ShowMsg shows
	/// its message, so a later field's error only appears once earlier ones pass; true means each
	/// element passed. It also sets strNewPK from the sys_request_id element.
	/// </summary>
	private bool CheckInput()
	{
		int i = 0;
		string sVal;
		string sCap;

		foreach (XmlElement child in this.xmlForm.DocumentElement.ChildNodes)
		{
			sVal = GetUserInput(child);
			
			// Messages use the caption attribute when present, else the column name.
			sCap = !string.IsNullOrEmpty(child.GetAttribute("caption")) ? child.GetAttribute("caption") : child.InnerText;

			if (child.InnerText == "sys_request_id")
                    {
                        strNewPK = sVal;
                    }
			
		   
			// The end-user check runs before the custom-field filter, so it applies whatever the
			// element's name; a non-empty value must give at least one row from
			// UserDA.GetEUserInfo.
			if (child.InnerText == "sys_eusername")
             	       {
                    if (child.GetAttribute("userreq") == "true" && sVal == "")
                    {
                        ShowMsg("You must enter a value in the \"" + sCap + "\" field.");
                        return false;
                    }
                    if (sVal != "")
                    {
                        DataSet dsUser = UserDA.GetEUserInfo(sVal);
                        if (dsUser != null && dsUser.Tables.Count >0 && dsUser.Tables[0].Rows.Count >0)
                        {
                        }
                        else
                        {
                            ShowMsg("You must enter a valid value in \"" + Application["appenduserterm"] + "\" field.");
                            return false;
                        }

                    }

                }
					

                // Only check custom fields
                if ((child.Name.Length < 9 || child.Name.Substring(0, 9) != "sys_field") && (child.Name.Length < 5 || child.Name.Substring(0, 5) != "field"))
                {
                    // Elements whose names start with neither "sys_field" nor "field" skip every
                    // later check, including the required check at the end.
                    continue;
                }

                // With no column type known, nothing further is checked.
                if (htCols[child.InnerText] == null )
                {
				continue;
                }

                string sColType = htCols[child.InnerText].ToString();

                // Integer columns: sys_request_timespent must pass CheckDuration; other non-empty
                // values, except sys_request_id, must be numeric, parse as Int32 and stay in
                // range, so "20000000" parses but fails the bound.
                if (sColType == "Integer")
                {
                    if (child.InnerText == "sys_request_timespent" )
                    {
                        if (sVal != "" && !CheckDuration(sVal))
                        {
                            ShowMsg("You must enter a valid duration (format specified in settings) in the \"" + sCap + "\" field.");
                            return false;
                        }
                    }
                    else if (sVal != "" && child.InnerText != "sys_request_id")
                    {
                        if (!LayUtil.IsNumeric(sVal))
            			{
                            ShowMsg("You must enter a numeric value in the " + sCap + " box.");
                            return false;
            			}
                        else 
            			{    
                            // The value is checked as numeric before it is parsed. Text that
                            // passes IsNumeric but falls outside the Int32 range, or has a decimal
                            // part, shows the numeric message.
                            int iVal;
                            if (!int.TryParse(sVal, out iVal))
                            {
                                ShowMsg("You must enter a numeric value in the " + sCap + " box.");
                                return false;
                            }

                            // The bounds are inclusive: 10000000 passes and 10000001 fails.
                            if (iVal > 10000000 || iVal < -10000000)
                            {
                                ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the \"" + sCap + "\" field.");
                                return false;
                            }
                        }
                    }
                }
                else if (sColType == "Decimal")
                {
                    // Decimal columns only get the numeric test, with no range limit.
                    if (sVal != "" && !LayUtil.IsNumeric(sVal))
                    {
                        ShowMsg("You must enter a numeric value in the \"" + sCap + "\" field.");
                        return false;
                    }
                }
                else if (sColType == "DateTime")
                {
                }
                else if (sColType == "Text")
                {
                    // The length limit applies only when htColSize gives a string
                    // LayUtil.IsNumeric accepts; with a size of 50, a 51-character value fails.
                    string iSize = "";

                    if (htColSize[child.InnerText] != null)
                    {
                        iSize = htColSize[child.InnerText].ToString();
                    }


                    if (LayUtil.IsNumeric(iSize))
                    {
                        if (sVal.Length > int.Parse(iSize))
                        {
                            ShowMsg("You can only enter a maximum of " + iSize + " characters in the \"" + sCap + "\" field.");
                            return false;
                        }
                    }
                }

                // With more than one request type control, strCtrlArray holds their element names
                // separated by "/", and i counts the request type elements seen, so each element
                // is compared with the name at its own position.
                if (child.InnerXml == "sys_requesttype_id")
                {
                    if (nReqTypeCtrlCnt > 1)
                    {
                        if (this.strCtrlArray != null)
                        {
                            // Removing a leading slash keeps Split from giving an empty first
                            // name: "/a/b" becomes "a/b" and splits into "a" and "b".
                            if (this.strCtrlArray.StartsWith("/"))
                                this.strCtrlArray = this.strCtrlArray.Remove(0, 1);

                            string[] strArray = strCtrlArray.Split('/');
                            int count = strArray.Length;
                            string[] strArrayReal = new string[count];
						
                            // The number of "/"-separated parts in the entered value sets where
                            // the blanking loop starts.
                            int val = sVal.Split('/').Count();

                            for (int k = val; k < count; k++)
                                strArrayReal[k] = "";

                            if (child.GetAttribute("userreq") == "true")
                            {
                                if (child.Name == strArray[i])
                                {
                                    if (strArrayReal[i] == "")
                                    {
                                        // A required level is reported missing only when
                                        // RequestDA.GetReqTypeByClassParent returns rows for
                                        // strReqClass and the current value.
                                        DataSet ds = RequestDA.GetReqTypeByClassParent(strReqClass, sVal);
                                        if (ds != null && ds.Tables[0].Rows.Count > 0)
                                        {
                                            ShowMsg("You must enter a value in the \"" + sCap + "\" field.");
                                            return false;
                                        }
                                    }
                                }
                            }

                            i++;
                        }
                    }
                    else
                    {
                        // With a single request type control, the plain required test applies.
                        if (child.GetAttribute("userreq") == "true" && sVal == "")
                        {
                            ShowMsg("You must enter a value in the \"" + sCap + "\" field.");
                            return false;
                        }
                    }
                }		

                if (child.GetAttribute("userreq") == "true")
                {
                // For a required problem description, "<br>" counts the same as an empty value.
                if((sVal == "<br>" && child.InnerText == "sys_problemdesc" ) ||( sVal == "" && child.InnerText == "sys_problemdesc"))
			 {
                            ShowMsg("You must enter a value in the \"" + sCap + "\" field.");
                            return false;
				}
                }

                // Final required test for any element that reached this point.
                if (child.GetAttribute("userreq") == "true" && sVal == "")
                {
                    ShowMsg("You must enter a value in the \"" + sCap + "\" field.");
                    return false;
                }
		}
		
		// Reached only when no element failed a check.
		return true;	
	}
}
