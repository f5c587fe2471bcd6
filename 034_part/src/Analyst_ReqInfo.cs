/*
 * Reads the values a user has entered on a dynamically built request form and validates them
 * before they are used. The form layout is an XML document: each child element's tag name
 * identifies its control (found in the phCtrls placeholder by a prefix such as "text", "dd",
 * "datepicker" or "html" plus that name), and its inner text names the underlying field. Each
 * reader first checks the business-rule values in htBRVal, then hidden boxes for certain system
 * fields, and only then the live control. CheckInput walks every form element through GetUserInput
 * and stops at the first failed rule, showing its message through ShowMsg.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Data;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Telerik.Web.UI;

public partial class Analyst_ReqInfo : System.Web.UI.Page {
    
    /// <summary>
    /// Gets a value indicating whether the field is read-only for the current user
    /// </summary>
    private bool UserReadOnly(XmlElement node) {
        // The result stays false unless the element is flagged read-only and one of its
        // "readonlyuser…" children names the current session user.
        bool bReadOnly = false;
        // The attribute must be exactly "true"; any other value leaves the field editable for
        // everyone.
        if ((node.GetAttribute("fieldreadonly") == "true")) {
            XmlNodeList nodes = node.ChildNodes;
            foreach (XmlNode child in nodes) {
                // The length test comes first so that Substring never runs on names shorter than
                // 12 characters; the prefix match ignores case, so "ReadOnlyUser2" also counts.
                if (((child.Name.Length >= 12) 
                            && (child.Name.Substring(0, 12).ToLower() == "readonlyuser"))) {
                    // Both names are lower-cased, so "Admin" and "admin" count as the same user.
                    if ((LayUtil.GetAttribute(child, "user").ToLower() == Session["User"].ToString().ToLower())) {
						bReadOnly = true;
                        break;
                    }
                }
            }
        }
		return(bReadOnly);        
    }
    
    /// <summary>
    /// Show SysAdmin controled message diaglog
    /// </summary>
    /// <param name="strMsg">Message</param>
    private void ShowMsg(string strMsg) {
        lbMsg.Text = strMsg;
        // The message dialog opens centred and does not follow page scrolling.
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        this.dialogMsg.MaintainLocationOnScroll = false;
        this.dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
        // Every other dialog on the page is hidden so that the message is the only one showing.
        dialogTemplate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		dialogTaskTemplate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogEsc.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		dialogAttachInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		dialogComComfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		dialogPriorityChgExplanation.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		dialogEuserConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }
    
    /// <summary>
    /// Gets the value the user entered in control
    /// </summary>
    private string GetUserInputText(string strField) {
        string strVal = "";
        // A business-rule value overrides the control only when rules are active, the field has
        // both a rule value and a layout node, and that node does not ask for the rule value to be
        // ignored.
        if ((this.bRule && (htBRVal != null))) {
            if ((htBRVal[strField] != null)) {
                if (htCtrlNode[strField] != null) {
                    if (!this.IgnoreBRVal(((XmlElement)(htCtrlNode[strField])))) {
                        string strTmpVal = htBRVal[strField].ToString();
                        return (strTmpVal);
                    }
                }
            }
        }
        
        // Dynamic field controls are looked up inside this placeholder, not on the whole page.
        Control plc = phCtrls;
        // Check Is Request Type control exist ?
        if ((strField == "sys_siteid")) {
            return sys_siteidH.Text;
        }
        if ((strField == "sys_solution_id")) {
            return sys_solution_idH.Text;
        }
        if ((strField == "sys_requesttype_id")) {
            return sys_requesttype_idH.Text;
        }
        if ((strField == "sys_assignedto")) {
            return sys_assignedtoH.Text;
        }
        if ((strField == "sys_ownedby")) {
            return sys_ownedbyH.Text;
        }
        if ((strField == "sys_assignedtoanalgroup")) {
            return sys_assignedtoanalgroupH.Text;
        }
        if ((strField == "sys_requestparent_id")) {
            return sys_requestparent_idH.Text;
        }
        
        // A field with no entry in htChildName yields an empty string.
        if ((htChildName[strField] != null)) {
            TextBox t = ((TextBox)(plc.FindControl(("text" + htChildName[strField].ToString()))));
            if ((t != null)) {
                strVal = t.Text;
            }
            else {
                // With no text box for the field, the value comes from GetValue instead.
                strVal = GetValue(strField);
            }
        }
        return strVal;
    }
    
    /// <summary>
    /// Gets the ddl input.
    /// </summary>
    private string GetUserInputDD(string strField) {
        // If a business rule is applied and its set value is not ignored, then return rule action value
        if (this.bRule) {
            // On an existing request, with the priority control present and the priority-change
            // popup setting on, the rule value for priority is skipped so that the value in the
            // control is used.
            if (!(strField == "sys_requestpriority" && htCtrl["sys_requestpriority"] != null && this.ViewState["sys_request_id"].ToString() != "" && SysDA.GetSettingValue("apppopupwhenprioritychange", Application) == "true")) {
                if ((htBRVal != null)) {
                    if ((htBRVal[strField] != null)) {
                        if (htCtrlNode[strField] != null) {
                            if (!this.IgnoreBRVal(((XmlElement)(htCtrlNode[strField])))) {
                                return htBRVal[strField].ToString();
                            }
                        }
                    }
                }
            }
        }
        
        string strVal = "";
        Control plc = phCtrls;
        
        if ((htChildName[strField] != null)) {
            WebDropDown dd = ((WebDropDown)(plc.FindControl(("dd" + htChildName[strField].ToString()))));
            if ((dd != null)) {
                // A drop-down with nothing selected gives an empty string, not a null.
                if (dd.SelectedItem != null) {
                    strVal = dd.SelectedItem.Value;
                }
                else {
                    strVal = "";
                }
            }
            else {
                // If the drop-down is missing, GetValue supplies the value.
                strVal = GetValue(strField);
            }
        }
        
        return strVal;
    }
    
	private string GetUserInputDate(string strField) {
		// If a business rule is applied and its set value is not ignored, then return rule action value
		if (this.bRule) {
			if ((htBRVal != null)) {
				if ((htBRVal[strField] != null)) {
					if (htCtrlNode[strField] != null) {
						if (!this.IgnoreBRVal(((XmlElement)(htCtrlNode[strField])))) {
							return htBRVal[strField].ToString();
						}
					}
				}
			}
		}
		
		string strVal = "";
		Control plc = phCtrls;
		
		if ((htChildName[strField] != null)) {
            WebDatePicker wdp = ((WebDatePicker)(plc.FindControl(("datepicker" + htChildName[strField].ToString()))));
            if ((wdp != null)) {
                // A filled picker returns its Value converted to text; an empty one returns its
                // empty Text.
                if (wdp.Text != "") {
                    strVal = System.Convert.ToString(wdp.Value);
                }
                else {
                    strVal = wdp.Text;
                }
			}
			else {
				strVal = GetValue(strField);
			}
		}
		
		return strVal;
	}
    
    /// <summary>
    /// Get user input data for the specified form field
    /// </summary>
    /// <param name="child"> XML node </param>
    /// <returns>Returns UserInput Data in string datatype format</returns>
    private string GetUserInput(XmlElement child) {
        // The element's inner text is the field name; its tag name, used below, is the suffix of
        // the control's id.
        string strField = child.InnerText;
        
        // If a business rule is applied and its set value is not ignored, then return rule action value
        if (this.bRule) {
            // Business-rule values win here too, with the same priority-popup exception as in
            // GetUserInputDD.
            if (!(strField == "sys_requestpriority" && htCtrl["sys_requestpriority"] != null && this.ViewState["sys_request_id"].ToString() != "" && SysDA.GetSettingValue("apppopupwhenprioritychange", Application) == "true")) {
                if ((htBRVal != null)) {
                    if ((htBRVal[strField] != null)) {
                        if (!this.IgnoreBRVal(child)) {
                            return htBRVal[strField].ToString();
                        }
                    }
                }
            }
        }
        
        // Check Is Request Type control exist ?
        if ((strField == "sys_siteid")) {
            return sys_siteidH.Text;
        }
        if ((strField == "sys_solution_id")) {
            return sys_solution_idH.Text;
        }
        if ((strField == "sys_requesttype_id")) {
            return sys_requesttype_idH.Text;
        }
        if ((strField == "sys_assignedto")) {
            return sys_assignedtoH.Text;
        }
        if ((strField == "sys_ownedby")) {
            return sys_ownedbyH.Text;
        }
        if ((strField == "sys_assignedtoanalgroup")) {
            return sys_assignedtoanalgroupH.Text;
        }
        if ((strField == "sys_requestparent_id")) {
            // When the session's Spwan entry matches this check, the parent id comes from view
            // state instead of the hidden box.
            if (Session["Spwan"] == "SpwanReq") {
                return (this.ViewState["sys_requestparent_id"].ToString());
            }
            return sys_requestparent_idH.Text;
        }
        
        // A field that is not in htCols returns an empty string, so unknown fields count as blank.
        if (htCols[child.InnerText] == null)
            return "";
        
        string strVal = "";
        Control plc = phCtrls;

        // Tags that begin with neither "field" nor "sys_" fall through every branch and give an
        // empty string.
        if (((child.Name.Length >= 5) 
                    && (child.Name.Substring(0, 5).ToLower() == "field"))) {
            // "fieldc" tags are coded values held in a drop-down; the check ignores case.
            if (((child.Name.Length >= 6) 
                        && (child.Name.Substring(0, 6).ToLower() == "fieldc"))) {
                // Coded Value
                WebDropDown dd = ((WebDropDown)(plc.FindControl(("dd" + child.Name))));
                if (((dd != null) && (dd.SelectedItem != null))) {
                    strVal = dd.SelectedItem.Value;
                }
            }
            else {
                if (child.GetAttribute("htmleditor") == "true") {
                    // Html Editor
                    RadEditor t = ((RadEditor)(plc.FindControl(("html" + child.Name))));
                    if ((t != null)) {
                        strVal = t.Content;
                    }
                }
                else {
                    // Custom date columns are read from a date picker, and GetValue is used when
                    // the picker is missing.
                    if (htCols[child.InnerText].ToString() == "DateTime") {
                        // DateTime
                        WebDatePicker wdp = ((WebDatePicker)(plc.FindControl(("datepicker" + child.Name))));
                        if ((wdp != null)) {
                            if (wdp.Text != "") {
                                strVal = System.Convert.ToString(wdp.Value);
                            }
                            else {
                                strVal = wdp.Text;
                            }
                        }
                        else {
                            strVal = GetValue(strField);
                        }
                    }
                    else {
                        // Normal Text Box
                        TextBox t = ((TextBox)(plc.FindControl(("text" + child.Name))));
                        if ((t != null)) {
                            strVal = t.Text;
                        }
                    }
                }
            }
        }
        else {
            if (((child.Name.Length >= 4) 
                        && (child.Name.Substring(0, 4).ToLower() == "sys_"))) {
                // Problem and solution descriptions may be placed on a tab of tabMain instead of
                // directly in the placeholder.
                if (((child.InnerText == "sys_problemdesc") 
                            || (child.InnerText == "sys_solutiondesc"))) {
                    // When the tab strip is not shown, or no tab matches, the description comes
                    // back empty.
                    if (child.GetAttribute("ontab") == "true") {
                        if (bShowTab) {
                            Infragistics.Web.UI.LayoutControls.WebTab w = ((Infragistics.Web.UI.LayoutControls.WebTab)(plc.FindControl("tabMain")));
                            if ((w != null)) {
                                foreach (Infragistics.Web.UI.LayoutControls.ContentTabItem t in w.Tabs) {
                                    // The right tab is found by its ImageAltText, which holds the
                                    // element's tag name.
                                    if (t.ImageAltText == child.Name) {
                                        if (child.GetAttribute("htmleditor") == "true") {
                                            RadEditor r = ((RadEditor)(t.FindControl(("html" + child.Name))));
                                            if ((r != null)) {
                                                strVal = r.Content;
                                                break;
                                            }
                                        }
                                        else {
                                            TextBox r = ((TextBox)(t.FindControl(("text" + child.Name))));
                                            if ((r != null)) {
                                                strVal = r.Text;
                                                break;
                                            }
                                        }
                                        // The search stops at the first matching tab, even if that
                                        // tab has no matching control.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else {
                        if (child.GetAttribute("htmleditor") == "true") {
                            // Html Editor
                            RadEditor t = ((RadEditor)(plc.FindControl(("html" + child.Name))));
                            if ((t != null)) {
                                strVal = t.Content;
                            }
                        }
                        else {
                            TextBox t = ((TextBox)(plc.FindControl(("text" + child.Name))));
                            if ((t != null)) {
                                strVal = t.Text;
                            }
                        }
                    }
                }
                else {
                    if ((child.InnerText == "sys_requestpriority")) {
                        // Coded Value
                        WebDropDown dd = ((WebDropDown)(plc.FindControl(("dd" + child.Name))));
                        if (((dd != null) && (dd.SelectedItem != null))) {
                            strVal = dd.SelectedItem.Value;
							// The "(None)" choice in the priority list is stored as an empty
							// value.
							if (strVal == "(None)") {
								strVal = "";
							}
						}
					}
					else {
						if (((((child.InnerText == "sys_impact") 
									|| (child.InnerText == "sys_urgency")) 
									|| (child.InnerText == "sys_itservice")) 
									|| (child.InnerText == "sys_blocksurvey"))) {
							// Coded Value
                            WebDropDown dd = ((WebDropDown)(plc.FindControl(("dd" + child.Name))));
							if (((dd != null) && (dd.SelectedItem != null))) {
								strVal = dd.SelectedItem.Value;
							}
						}
						else {
							// System date fields go through a UTC offset held in minutes in the
							// session.
							if (((((((((((child.InnerText == "sys_requestdate") 
											|| (child.InnerText == "sys_requestclosedate")) 
											|| (child.InnerText == "sys_resolve")) 
											|| (child.InnerText == "sys_escalate1")) 
											|| (child.InnerText == "sys_escalate2")) 
											|| (child.InnerText == "sys_escalate3")) 
											|| (child.InnerText == "sys_responded")) 
											|| (child.InnerText == "sys_requestdatereopened")) 
											|| (child.InnerText == "sys_request_lastupdate")))) {
								// DateTime
                                WebDatePicker wdp = ((WebDatePicker)(plc.FindControl(("datepicker" + child.Name))));
								if ((wdp != null)) {
									string strTemp = "";
                                     strTemp = this.ViewState["sys_request_id"].ToString();
									// A missing UtcTimeset entry converts to 0, which leaves times
									// unchanged.
									int nUTC = System.Convert.ToInt32(Session["UtcTimeset"]);
									// An existing request, with a non-empty id in view state,
									// shifts the time only when the applocaltime setting is
									// "true".
									if (strTemp != "") {    
										if (wdp.Text != "") {
                                            strVal = System.Convert.ToString(wdp.Value);
										}
										else {
                                            strVal = wdp.Text;
										}
										if ((strVal != "") && (SysDA.GetSettingValue("applocaltime", Application) == "true")) {
											DateTime dtTemp = System.Convert.ToDateTime(strVal);
											// Subtracting the offset moves local time back to
											// stored time: with an offset of 120, 14:00 becomes
											// 12:00.
											dtTemp = dtTemp.AddMinutes((-nUTC));
											strVal = System.Convert.ToString(dtTemp);
										}
									}
									else {
                                        // A new request always has the offset removed from a
                                        // filled picker, whatever the applocaltime setting.
                                        if (wdp.Text != "") {
                                            DateTime dtTemp = System.Convert.ToDateTime(wdp.Value);
                                            dtTemp = dtTemp.AddMinutes((-nUTC));
                                            strVal = System.Convert.ToString(dtTemp);
                                        }
                                        else {
                                            strVal = wdp.Text;
                                        }
									}
								}
							}
							else {
								// Any other system field is read from an HTML editor or a plain
								// text box, depending on its htmleditor attribute.
								if (child.GetAttribute("htmleditor") == "true") {
									// Html Editor
                                    RadEditor t = ((RadEditor)(plc.FindControl(("html" + child.Name))));
									if ((t != null)) {
										strVal = t.Content;
									}
								}
								else {
									// Normal Text Box
                                    TextBox t = ((TextBox)(plc.FindControl(("text" + child.Name))));
									if ((t != null)) {
										strVal = t.Text;
									}
								}
							}
						}
					}
				}
			}
		}
		
		return strVal;
	}
    
    /// <summary>
    /// Check Data
    /// </summary>
    /// <returns>Returns true on every success</returns>
    private bool CheckInput() {
        // Counts the request-type controls already checked, so that each one is matched with its
        // level in strCtrlArray.
        int regCtrlCnt = 0;
        
        // Loop Control Nodes
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes) {
            // Get User Input
            string strVal = GetUserInput(child);
            
            // Get Column Screen Display Text
            string strCaption = ((!String.IsNullOrEmpty(child.GetAttribute("caption"))) ? child.GetAttribute("caption") : child.InnerText);
            
			// The value entered for the request id is saved in strNewPK.
			if ((child.InnerText == "sys_request_id")) {
				strNewPK = strVal;
			}
			if ((child.InnerText == "sys_eusername")) {
				// The end-user name is checked for every element whose field is sys_eusername,
				// whatever its tag.
				if ((((child.GetAttribute("userreq") == "true") 
					  && (strVal == "")))) {
					this.ShowMsg(("You must enter a value in the \"" 
										+ (strCaption + "\" field.")));
					return false;
				}
                // A non-empty end-user name must find at least one row in the end-user lookup, or
                // the check fails.
                if (strVal != "") {
                    DataSet ds = UserDA.GetEUserInfo(strVal);
                    if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) {
                        this.ShowMsg(("You must enter a valid value in \"" 
                            + ((string)(Application["appenduserterm"]) + ("\" field."))));
                        return false;    
                    }
                }
			}
            // Type and required checks apply only to tags that begin with "sys_field" or "field";
            // unlike GetUserInput, this test is case-sensitive.
            if (((child.Name.Length >= 9) 
                        && (child.Name.Substring(0, 9) == "sys_field"))
                        || ((child.Name.Length >= 5) 
                        && (child.Name.Substring(0, 5) == "field"))) {
                if ((htCols[child.InnerText] != null)) {
                    string strType = htCols[child.InnerText].ToString();
                    
                    // Integer Check
                    if ((strType == "Integer")) {
                        // Time spent is an integer column, but it is checked against the duration
                        // format instead of as a plain number.
                        if (child.InnerText == "sys_request_timespent") {
                            if ((strVal != "")) {
                                if ((!(this.CheckDuration(strVal)))) {
                                    this.ShowMsg(("You must enter a valid duration (format specified in settings) in the \"" 
                                                + (strCaption + "\" field.")));
                                    return false;
                                }
                            }
                        }
                        else {
                            // An empty value passes the type checks here; the required checks
                            // further down catch it.
                            if (((strVal != "") 
                                        && (child.InnerText != "sys_request_id"))) {
                                // Check Numeric Value
                                if ((!LayUtil.IsNumeric(strVal))) {
                                    this.ShowMsg(("You must enter a numeric value in the " 
                                                + (strCaption + " box.")));
                                    return false;
                                }
							
						
								// Check Large Numeric Value 
                                int nInput;
                                // A value can pass IsNumeric and still fail here, for example
                                // "12.5" or a number too large for an int, and it gets the same
                                // message.
                                if ((!int.TryParse(strVal, out nInput))) {
                                    this.ShowMsg(("You must enter a numeric value in the " 
                                                + (strCaption + " box.")));
                                    return false;
                                }
								// The bounds are inclusive, so 10000000 passes and 10000001 fails.
								if (nInput > 10000000 || nInput < -10000000) {
									this.ShowMsg(("You must enter a numeric value between -10,000,000 and 10,000,000 in the \"" 
													+ (strCaption + "\" field.")));
									return false;
								}
							}
						}
					}
					// Decimal Check
					else {
						if ((strType == "Decimal")) {
							if ((strVal != "")) {
								if ((!LayUtil.IsNumeric(strVal))) {
									this.ShowMsg(("You must enter a numeric value in the \"" 
												+ (strCaption + "\" field.")));
									return false;
								}
							}
						}
						else {
							// String
							if ((strType == "Text")) {
								// Input Checking
								string strColSize = "";
								// Without a known column size, strColSize stays empty, is not
								// numeric, and no length limit applies.
								if ((htColSize[child.InnerText] != null)) {
									strColSize = htColSize[child.InnerText].ToString();
								}															
								
								// With a column size of "50", a 51-character value fails.
								if ((LayUtil.IsNumeric(strColSize) && strVal.Length > int.Parse(strColSize))) {
									this.ShowMsg(("You can only enter a maximum of " + (strColSize + (" characters in the \"" + (strCaption + "\" field.")))));
									return false;
								}
							}
						}
					}
					
					// *** Input Checking for other controls ***
					// "Type Of Request"
					if ((child.InnerXml == "sys_requesttype_id")) {
						// With more than one request-type level, the value holds the selected
						// levels joined by "/", and each level is checked against the control list
						// in strCtrlArray.
						if ((this.nReqTypeCtrlCnt > 1)) {
							if ((this.strCtrlArray != null)) {
								// A leading slash is removed first, because it would otherwise
								// give an empty first entry after Split.
								if (this.strCtrlArray.StartsWith("/")) {
									this.strCtrlArray = this.strCtrlArray.Remove(0, 1);
								}
								
								string[] strCtrlArr = this.strCtrlArray.Split('/');
								int nLen = strCtrlArr.Length;
								string[] strValArr = new string[nLen];
								// An empty value still splits into one part, so nSelected is at
								// least 1.
								int nSelected = strVal.Split('/').Count();
								// Only levels past those selected are set to ""; for example, with
								// controls "a/b/c" and value "X/Y", only level 2 is "", and the
								// other entries stay null.
								for (int i = nSelected; i < nLen; i++) {
									strValArr[i] = "";
								}
								
								// Check if request type is required or is empty
								if ((((child.GetAttribute("userreq") == "true") 
											&& (child.Name == strCtrlArr[regCtrlCnt])) 
											&& (strValArr[regCtrlCnt] == ""))) {
                                    // The missing level is reported only when the chosen type has
                                    // child types, so a selection that ends at a leaf still
                                    // passes.
                                    DataSet ds = RequestDA.GetReqTypeByClassParent(this.strReqClass, strVal);
                                    if (ds != null && ds.Tables[0].Rows.Count > 0) {
										this.ShowMsg(("You must enter a value in the \"" 
															+ (strCaption + "\" field.")));
										return false;
									}
								}
								// The counter moves forward for every request-type element handled
								// in this branch, required or not.
								regCtrlCnt++;
							}  
						}
						else { 
							// Check if request type is required or is empty
							if (((child.GetAttribute("userreq") == "true") 
										&& (strVal == ""))) {
								this.ShowMsg(("You must enter a value in the \"" 
													+ (strCaption + "\" field.")));
								return false;
							}
						}
					}
					
					// "Require Field"
					if ((child.GetAttribute("userreq") == "true")) {
						// For a required problem description, "<br>" also counts as empty.
						if (((strVal == "<br>") 
									&& (child.InnerText == "sys_problemdesc"))
									|| ((strVal == "") 
									&& (child.InnerText == "sys_problemdesc"))) {
							this.ShowMsg(("You must enter a value in the \"" 
												+ (strCaption + "\" field.")));
							return false;
						}
					}
					// Any required field that is still empty fails here, including request-type
					// fields that passed the checks above.
					if (((child.GetAttribute("userreq") == "true") 
								&& (strVal == ""))) {
						this.ShowMsg(("You must enter a value in the \"" 
											+ (strCaption + "\" field.")));
						return false;
					}
                }
            }
        }
        // The result is true only when every form element has passed its checks.
        return true;
    }
}
