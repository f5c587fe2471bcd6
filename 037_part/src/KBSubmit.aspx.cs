/*
 * Reads, checks and pre-fills values on a request submission page whose input controls are built
 * into the placeholder phCtrls from the XML form definition in xmlForm. Every value lookup follows
 * the same order: a business-rule override in htBRVal when bRule is set, then hidden text boxes
 * for system keys, then a control whose ID is a type prefix ("text", "dd", "datepicker" or "html")
 * joined to the field's element name. CheckInput walks the form's child elements, pulls each value
 * through GetUserInput and returns false at the first rule that fails, showing the reason in
 * dialogMsg. GetSuggestedUser fills the assigned user and group hidden fields from settings, the
 * request type and load-balancing lookups. Shared state such as htChildName, htCols, htColSize,
 * strCtrlArray and the hidden fields has to be filled before these methods run.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;

using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;

using Telerik.Web.UI;

using System.Web.SessionState;

public partial class EReqInfo : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Puts the text into lbMsg and opens dialogMsg centred on the page. It does not stop the
    /// caller, so each validation path returns right after calling it.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        // Setting WindowState to Normal is what makes the dialog appear. btnDel_Click and
        // btnOk_Click close it again by setting it to Hidden.
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Works like ShowMsg but uses the separate dialog dialogRqMsg and its own label, so the two
    /// messages can be shown apart from each other.
    /// </summary>
    private void ShowRqMsg(string strRqMsg)
    {
        lblRqMsg.Text = strRqMsg;
        dialogRqMsg.WindowState = DialogWindowState.Normal;
        dialogRqMsg.MaintainLocationOnScroll = false;
        dialogRqMsg.InitialLocation = DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Deletes the attachment whose ID sits in textIdH, scoped to the request ID held in ViewState.
    /// It then closes the message dialog and rebuilds the attachment list so the removed file
    /// disappears. ViewState["sys_request_id"] must be set, because ToString on a missing entry
    /// throws.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strFileId = textIdH.Text;
        RequestDA.DelReqFile(ViewState["sys_request_id"].ToString(), strFileId);
        dialogMsg.WindowState = DialogWindowState.Hidden;
        UpdateAttachList();
    }

    protected void btnOk_Click(object sender, ImageClickEventArgs e)
    {
        dialogMsg.WindowState = DialogWindowState.Hidden;
        // Response.Redirect ends the current response, so the dialog state set above only matters
        // if the redirect target reloads this page.
        Response.Redirect(GetListURL());
    }

    /// <summary>
    /// Returns the current value of a field named by its column ID. A business-rule value wins when
    /// bRule is set. Next, eight system keys come from hidden text boxes. Any other field is mapped
    /// to its element name through htChildName, and the "text" plus name TextBox is read. GetValue
    /// is the fallback when that box is absent. A field missing from htChildName yields "".
    /// </summary>
    private string GetUserInputText(string strField)
    {
        // check if there is a business rule effect on the value of this field
        if (bRule == true)
        {
            // The null check allows bRule to be true while no override table exists. Any non-null
            // entry overrides the page, even an entry whose value is an empty string.
            if (htBRVal != null && htBRVal[strField] != null)
            {
                return htBRVal[strField].ToString();
            }
        }

        string strValue = "";
        Control ctrlContainer = phCtrls;

        // System keys are read from hidden text boxes before any control lookup, so a visible
        // control for one of these fields is never consulted here.
        if (strField == "sys_eusername")
            return sys_eusernameH.Text;
        if (strField == "sys_siteid")
            return sys_siteidH.Text;
        if (strField == "sys_solution_id")
            return sys_solution_idH.Text;
        if (strField == "sys_requesttype_id")
            return sys_requesttype_idH.Text;
        if (strField == "sys_assignedto")
            return sys_assignedtoH.Text;
        if (strField == "sys_ownedby")
            return sys_ownedbyH.Text;
        if (strField == "sys_assignedtoanalgroup")
            return sys_assignedtoanalgroupH.Text;
        if (strField == "sys_requestparent_id")
            return sys_requestparent_idH.Text;

        // htChildName maps a column ID to an element name; a mapping to "field3", for example,
        // makes the control ID "textfield3".
        if (htChildName[strField] != null)
        {
            TextBox txtInput = (TextBox)ctrlContainer.FindControl("text" + htChildName[strField].ToString());
            if (txtInput != null)
            {
                strValue = txtInput.Text;
            }
            else
            {
                // When the page has no text box for the field, the value comes from GetValue
                // instead of user input.
                strValue = GetValue(strField);
            }
        }

        return strValue;
    }

    /// <summary>
    /// Same lookup order as GetUserInputText, but without the hidden system keys, and it reads
    /// SelectedValue from the "dd" plus name WebDropDown.
    /// </summary>
    private string GetUserInputDD(string strField)
    {
        // check if there is a business rule effect on the value of this field
        if (bRule == true)
        {
            if (htBRVal != null && htBRVal[strField] != null)
            {
                return htBRVal[strField].ToString();
            }
        }

        string strValue = "";
        Control ctrlContainer = phCtrls;

        if (htChildName[strField] != null)
        {
            // The direct cast throws if a control with this ID exists but is not a WebDropDown. A
            // missing control gives null and falls through to GetValue.
            WebDropDown ddInput = (WebDropDown)ctrlContainer.FindControl("dd" + htChildName[strField].ToString());
            if (ddInput != null)
            {
                strValue = ddInput.SelectedValue;
            }
            else
            {
                strValue = GetValue(strField);
            }
        }

        return strValue;
    }

    /// <summary>
    /// Date variant of the lookup. It returns the picker's displayed Text rather than its Value, so
    /// no UTC-offset adjustment is applied here, unlike the sys_ date columns in GetUserInput.
    /// </summary>
    private string GetUserInputDate(string strField)
    {
        // check if there is a business rule effect on the value of this field
        if (bRule == true)
        {
            if (htBRVal != null && htBRVal[strField] != null)
            {
                return htBRVal[strField].ToString();
            }
        }

        string strValue = "";
        Control ctrlContainer = phCtrls;

        if (htChildName[strField] != null)
        {
            WebDatePicker dateInput = (WebDatePicker)ctrlContainer.FindControl("datepicker" + htChildName[strField].ToString());
            if (dateInput != null)
            {
                strValue = dateInput.Text;
            }
            else
            {
                strValue = GetValue(strField);
            }
        }

        return strValue;
    }

    /// <summary>
    /// Reads the value for one form element. The element's InnerText is the column ID, and its
    /// element name both picks the control type and forms the control ID. After the override and
    /// hidden-key checks, names starting "field" are treated as custom fields and names starting
    /// "sys_" as system fields. Any other name returns "".
    /// </summary>
    private string GetUserInput(XmlElement child)
    {
        // check if there is a business rule effect on the value of this field
        string strFieldID = child.InnerText;

        if (bRule == true)
        {
            if (htBRVal != null && htBRVal[strFieldID] != null)
            {
                return htBRVal[strFieldID].ToString();
            }
        }

        if (strFieldID == "sys_eusername")
            return sys_eusernameH.Text;
        if (strFieldID == "sys_siteid")
            return sys_siteidH.Text;
        if (strFieldID == "sys_solution_id")
            return sys_solution_idH.Text;
        if (strFieldID == "sys_requesttype_id")
            return sys_requesttype_idH.Text;
        if (strFieldID == "sys_assignedto")
            return sys_assignedtoH.Text;
        if (strFieldID == "sys_ownedby")
            return sys_ownedbyH.Text;
        if (strFieldID == "sys_assignedtoanalgroup")
            return sys_assignedtoanalgroupH.Text;
        if (strFieldID == "sys_requestparent_id")
            return sys_requestparent_idH.Text;

        string strValue = "";
        Control ctrlContainer = phCtrls;

        // The prefix test ignores case, and the Length guard keeps Substring from throwing on
        // names shorter than five characters.
        if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
        {

            // Elements whose names start with "fieldc" in any case are drop-downs; "FieldC2", for
            // example, is read from control "ddFieldC2".
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
            {

                WebDropDown dropUser = (WebDropDown)ctrlContainer.FindControl("dd" + child.Name);
                if (dropUser != null)
                    strValue = dropUser.SelectedValue;
            }
            else if (child.GetAttribute("htmleditor") == "true")
            {
                RadEditor htmlUser = (RadEditor)ctrlContainer.FindControl("html" + child.Name);
                if (htmlUser != null)
                    strValue = htmlUser.Content;
            }

            else
            {
                // The column type comes from the data design of table "request". DateTime columns
                // are read from a date picker, and every other type is read from a text box.
                if (DataDesignDA.GetFieldType("request", child.InnerText) == "DateTime")
                {

                 
                    WebDatePicker txtDD = (WebDatePicker)ctrlContainer.FindControl("datepicker" + child.Name);
                    if (txtDD != null)
                    {
                        // An empty picker returns "" instead of converting its Value. A filled
                        // picker returns Value formatted by Convert.ToString with the current
                        // culture, which can differ from the displayed Text.
                        if (txtDD.Text != "")
                        {
                            strValue = Convert.ToString(txtDD.Value);
                        }
                        else
                            strValue = txtDD.Text;
                    }

                }
                else
                {
                    TextBox txtUser = (TextBox)ctrlContainer.FindControl("text" + child.Name);
                    if (txtUser != null)
                        strValue = txtUser.Text;
                }
                
        }

            
        }
        else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
        {
            // The switch is on the column ID (InnerText), while the element name is still used to
            // build the control ID.
            switch (child.InnerText)
            {

                case "sys_problemdesc":
                case "sys_solutiondesc":

                    {
                        // Description fields marked ontab sit inside tab items, which FindControl
                        // on the placeholder does not reach, so each tab is searched. If bShowTab
                        // is false the value stays "".
                        if (child.GetAttribute("ontab") == "true")
                        {

                            if (bShowTab == true)
                            {
                                // Value in tab
                                WebTab ctrlTab = (WebTab)ctrlContainer.FindControl("tabMain");
                                if (ctrlTab != null)
                                {
                                    foreach (ContentTabItem t in ctrlTab.Tabs)
                                    {
                                        // find the correct tab
                                        // image alt text holds the xml element name
                                        if (t.ImageAltText == child.Name)
                                        {
                                            if (child.GetAttribute("htmleditor") == "true")
                                            {
                                                RadEditor htmlUser = (RadEditor)t.FindControl("html" + child.Name);
                                                if (htmlUser != null)
                                                    strValue = htmlUser.Content;
                                            }
                                            else
                                            {
                                                TextBox txtUser = (TextBox)t.FindControl("text" + child.Name);
                                                if (txtUser != null)
                                                    strValue = txtUser.Text; ;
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
                                RadEditor htmlUser = (RadEditor)ctrlContainer.FindControl("html" + child.Name);
                                if (htmlUser != null)
                                    strValue = htmlUser.Content;
                            }
                            else
                            {
                                TextBox txtUser = (TextBox)ctrlContainer.FindControl("text" + child.Name);
                                if (txtUser != null)
                                    strValue = txtUser.Text;
                            }
                        }
                    }
                    
                    break;

                // A selected item valued "(None)" is turned into "", so the priority counts as
                // empty for the mandatory check in CheckInput.
                case "sys_requestpriority":
                    WebDropDown ddPriority = (WebDropDown)ctrlContainer.FindControl("dd" + child.Name);
                    if (ddPriority != null && ddPriority.SelectedItem != null)
                    {
                        strValue = ddPriority.SelectedItem.Value;
                        if (strValue == "(None)")
                            strValue = "";
                    }
                    break;

                case "sys_itservice":
                case "sys_blocksurvey":
                case "sys_impact":
                case "sys_urgency":
                    WebDropDown comboUser = (WebDropDown)ctrlContainer.FindControl("dd" + child.Name);
                    // SelectedItem is checked because a drop-down with nothing selected has no
                    // item to read. The value then stays "".
                    if (comboUser != null && comboUser.SelectedItem != null)
                        strValue = comboUser.SelectedItem.Value;
                    break;

                // These date columns are shifted by the session's UTC offset in minutes, so that
                // local time entered on the page becomes stored time.
                case "sys_requestdate":
                case "sys_requestclosedate":
                case "sys_resolve":
                case "sys_escalate1":
                case "sys_escalate2":
                case "sys_escalate3":
                case "sys_responded":
                case "sys_requestdatereopened":
                case "sys_request_lastupdate":
                    WebDatePicker pickerDate = (WebDatePicker)ctrlContainer.FindControl("datepicker" + child.Name);
                    if (pickerDate != null)
                    {
                        string strReqId = ViewState["sys_request_id"].ToString();
                        // Convert.ToInt32 of a missing session entry gives 0, so no shift happens
                        // when the offset is unset.
                        int nUtcOffset = Convert.ToInt32(Session["UtcTimeset"]);

                        // For an existing request the shift applies only when the applocaltime
                        // setting is "true". For a new request it always applies once a date is
                        // entered. Example: with an offset of 60, a picker showing 10:30 yields
                        // 09:30.
                        if (strReqId != "")
                        {
                            if (pickerDate.Text != "")
                                strValue = Convert.ToString(pickerDate.Value);
                            else
                                strValue = pickerDate.Text;

                            // convert local time back to stored time
                            if (strValue != "" && SysDA.GetSettingValue("applocaltime", Application) == "true")
                            {
                                // The string made from the picker's Value is parsed back with the
                                // same culture, shifted, and formatted again.
                                DateTime dtLocal = Convert.ToDateTime(strValue);
                                dtLocal = dtLocal.AddMinutes(-nUtcOffset);
                                strValue = Convert.ToString(dtLocal);
                            }
                        }
                        else if (pickerDate.Text != "")
                        {
                            // New-request path: the picker Value is shifted directly, without
                            // checking applocaltime.
                            DateTime dtNew = Convert.ToDateTime(pickerDate.Value).AddMinutes(-nUtcOffset);
                            strValue = Convert.ToString(dtNew);
                        }
                        else
                        {
                            strValue = pickerDate.Text;
                        }
                    }
                    break;

                default:
                    // Remaining sys_ fields read from an HTML editor when the element's htmleditor
                    // attribute is "true", and from a text box otherwise.
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor htmlUser = (RadEditor)ctrlContainer.FindControl("html" + child.Name);
                        if (htmlUser != null)
                            strValue = htmlUser.Content;
                    }
                    else
                    {
                        TextBox txtUser = (TextBox)ctrlContainer.FindControl("text" + child.Name);
                        if (txtUser != null)
                            strValue = txtUser.Text;
                    }
                    break;
            }
        }

        return strValue;

    }

    /// <summary>
    /// Checks every form element in document order and returns true only if none fails. It also
    /// sets strNewPK as a side effect. Type, length and mandatory checks apply only to elements
    /// named with the case-sensitive prefix "sys_field" or "field" whose column appears in htCols.
    /// Other elements are read but not checked.
    /// </summary>
    private bool CheckInput()
    {
        int nErrorCtrlCnt = 0;

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string userInput = GetUserInput(child);
    
            // The caption attribute names the field in messages; when it is absent or empty, the
            // column ID is shown instead.
            string strCaption = !string.IsNullOrEmpty(child.GetAttribute("caption")) ? child.GetAttribute("caption") : child.InnerText;

            // save pk
            if (child.InnerText == "sys_request_id")
            {
                // strNewPK is set before any check runs, so it is updated even when CheckInput
                // later returns false.
                strNewPK = userInput;
            }
          
            // Check integer and decimal types
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (htCols[child.InnerText] != null)
                {
                    // htCols maps column IDs to type names. Only "Integer", "Decimal" and "Text"
                    // get checks here; other types skip straight to the mandatory test.
                    string strType = htCols[child.InnerText].ToString();

                    // check numeric input types
                    if (strType == "Integer")
                    {
                        // Time spent is stored as an Integer but entered as a duration, so it goes
                        // through CheckDuration instead of the numeric checks. An empty value is
                        // allowed at this step.
                        if (child.InnerText == "sys_request_timespent")
                        {
                            if (userInput != "")
                            {
                                if (CheckDuration(userInput) == false)
                                {
                                    ShowMsg("You must enter a valid duration (format specified in settings) in the \"" + strCaption + "\" field.");
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            // The request ID column and empty input skip the numeric checks;
                            // emptiness is handled by the mandatory test below.
                            if (userInput != "" && child.InnerText != "sys_request_id")
                            {
                                if (!LayUtil.IsNumeric(userInput))
                                {
                                    ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                                    return false;
                                }


                                // A value int.TryParse cannot read, such as "1.5" or digits beyond
                                // the Int32 range, gets the range message. Both bounds are
                                // inclusive, so 10000000 and -10000000 pass while 10000001 is
                                // rejected.
                                int i;
                                if (!int.TryParse(userInput, out i) || i > 10000000 || i < -10000000)
                                {
                                    ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the \"" + strCaption + "\" field.");
                                    return false;
                                }
                            }
                        }
                    }
                    else if (strType == "Decimal")
                    {
                        if (userInput != "")
                        {
                            // Decimal values are only tested with IsNumeric; no range limit
                            // applies.
                            if (!LayUtil.IsNumeric(userInput))
                            {
                                ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                                return false;
                            }
                        }
                    }
                    else if (strType == "Text")
                    {
                        // Check text fields - check size
                        {
                            string txtSize = "";

                            // The size limit comes from htColSize. If the size is missing or not
                            // numeric, no length check happens. Example: with size "50", a
                            // 51-character value is rejected.
                            if (htColSize[child.InnerText] != null)
                            {
                                txtSize = htColSize[child.InnerText].ToString();
                            }

                            if(LayUtil.IsNumeric(txtSize))
                            {
                                if(userInput.Length > int.Parse(txtSize))
                                {
                                    ShowMsg("You can only enter a maximum of " + txtSize + " characters in the \"" + strCaption + "\" field.");
                                    return false;
                                }
                            }
                        }
                    }

                    // Mandatory fields
                    if (child.GetAttribute("userreq") == "true" && userInput == "")
                    {
                        // The mandatory test runs after the type checks, so a badly formed value
                        // reports its type error first.
                        ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
                        return false;

                    }
                    // Mandatory fields
                    else if (child.InnerXml == "sys_requesttype_id")
                    {
                        // The request type can be chosen through several cascading controls.
                        // strCtrlArray lists their element names separated by "/", and userInput
                        // holds the chosen IDs in the same form. nErrorCtrlCnt pairs the n-th
                        // request type element with the n-th name and value. Example:
                        // "/fieldA/fieldB" with input "12" gives names [fieldA, fieldB] and values
                        // ["12", ""].
                        if (nReqTypeCtrlCnt > 1)
                        {
                            // Ensure that 'must input' restrictions apply over multiple controls (if exist)
                            if (strCtrlArray != null)
                            {
                                // The leading "/" is removed so that Split does not produce an
                                // empty first name. The trimmed string is written back to the
                                // field, so later calls see it already trimmed.
                                if (strCtrlArray.StartsWith("/"))
                                    strCtrlArray = strCtrlArray.Remove(0, 1);
                                string[] strArrayCtrl = strCtrlArray.Split('/');
                                int nArrayCtrl = strArrayCtrl.Length;

                                string[] strArrayValues = new string[nArrayCtrl];

                                int nArrayValuesLength = userInput.Split('/').Count();
                                string[] strArrayValues2 = userInput.Split('/');

                                for (int nCopyArrayValCnt = 0; nCopyArrayValCnt < nArrayValuesLength; nCopyArrayValCnt++)
                                {
                                    strArrayValues[nCopyArrayValCnt] = strArrayValues2[nCopyArrayValCnt];
                                }

                                // Levels with no chosen value are padded with "" so that every
                                // control name has a matching value slot.
                                for (int x = nArrayValuesLength; x < nArrayCtrl; x++)
                                {
                                    strArrayValues[x] = "";
                                }

                                // A level fails only when it is required, it is the control this
                                // element stands for, and its value is empty.
                                if (child.GetAttribute("userreq") == "true" && child.Name == strArrayCtrl[nErrorCtrlCnt] && strArrayValues[nErrorCtrlCnt] == "")
                                {
                                    // Error for this middle level
                                    // check whether there are subcats below this category
                                    DataSet dsChildCat = RequestDA.GetReqTypeByClassParent(strReqClass, userInput);
                                    // An empty required level is reported only when the chosen
                                    // type has child types under strReqClass. If there is nothing
                                    // further to choose, the empty level is accepted.
                                    if (dsChildCat != null && dsChildCat.Tables[0].Rows.Count > 0)
                                    {
                                        ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
                                        return false;
                                    }
                                }

                                // Each request type element that passes through this branch moves
                                // the pairing on to the next control name.
                                nErrorCtrlCnt++;

                            }
                        }
                        else
                        {
                            if (child.GetAttribute("userreq") == "true" && userInput == "")
                            {
                                ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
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
    /// Picks the assigned user and group for the request. The order is: the fixed "spec" setting,
    /// any value already in the hidden field, the request type's assign type, and then the
    /// auto-assign mode in appautoassignenduserrequest. The result goes to the visible text boxes
    /// when they exist and to the hidden fields. A chosen user also replaces the group with that
    /// user's default group.
    /// </summary>
    private void GetSuggestedUser()
    {
        Control ctrlContainer = phCtrls;

        string strUser = "";
        string strGrp = "";

        string strSite = sys_siteidH.Text;
        string strEuser = sys_eusernameH.Text;

        // The site's user (sys_site_username) is the candidate used when the request type's assign
        // type is "1".
        if (strSite != "")
        {
            DataSet dsLoginSite = UserDA.GetSitesById(strSite);

            if (dsLoginSite != null && dsLoginSite.Tables.Count > 0 && dsLoginSite.Tables[0].Rows.Count > 0)
            {
                strUser = dsLoginSite.Tables[0].Rows[0]["sys_site_username"].ToString();
            }
        }

        // The end user's department account is the candidate used when the assign type is "2".
        if (strEuser != "")
        {
            DataSet dsLoginDept = EUserDA.GetDeptByEUser(strEuser);

            if (dsLoginDept != null && dsLoginDept.Tables.Count > 0 && dsLoginDept.Tables[0].Rows.Count > 0)
            {
                strGrp = dsLoginDept.Tables[0].Rows[0]["sys_eclient_username"].ToString();
            }
        }


        // In "spec" mode the configured user overwrites whatever the hidden field held before.
        if (SysDA.GetSettingValue("appautopopulateassignedto", Application) == "spec")
        {
            sys_assignedtoH.Text = SysDA.GetSettingValue("appautopopulateassignedtospec", Application);
        }

        string strAssignedTo = sys_assignedtoH.Text;

        string strAssignedToAnalGrp = sys_assignedtoanalgroupH.Text;
        // The request type is read through GetUserInputText, so a business-rule override also
        // steers assignment.
        string strReqType = GetUserInputText("sys_requesttype_id");


        if (strAssignedTo == "")
        {
            // Assigned to from the request type
            DataSet ds = RequestDA.GetReqTypeById(strReqType);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                DataRow drReqType = ds.Tables[0].Rows[0];
                string value = drReqType["sys_requesttype_assigntype"].ToString();
                // Assign type "1" takes the site user, "2" the department account and "3" the user
                // stored on the type. Any other value leaves the user empty, which triggers
                // auto-assignment below.
                if (value == "1")
                {
                    strAssignedTo = strUser;
                }
                else if (value == "2")
                {
                    strAssignedTo = strGrp;
                }
                else if (value == "3")
                {
                    strAssignedTo = drReqType["sys_requesttype_assignto"].ToString();
                }
            }
        }

        if (strAssignedTo == "")
        {

            // if assigned to is still not set, we need to autoassign
            string strAppAutoAssignEndUser = SysDA.GetSettingValue("appautoassignenduserrequest", Application).ToLower();
            string strAppConstrainToSite = SysDA.GetSettingValue("appautoassigncontraintosite", Application);

            // This map of request type to parent type lets the lookups climb the type hierarchy.
            // Duplicate type IDs in the list would make Add throw.
            Hashtable hashtReqParent = new Hashtable();
            DataSet dsReqType = RequestDA.GetReqTypeList();
            if (dsReqType != null && dsReqType.Tables.Count > 0)
            {
                foreach (DataRow drReqType in dsReqType.Tables[0].Rows)
                {
                    // Req Type Id in key and Parent Req Id in value
                    hashtReqParent.Add(drReqType["sys_requesttype_id"].ToString(), drReqType["sys_requesttypeparent_id"].ToString());
                }
            }


            if (strAppAutoAssignEndUser == "preference load balancing")
            {
                string strRequestType = strReqType;

                // Preference mode tries the type, then its parent, and so on until a user is
                // found. Example: type 7 with parent 3, whose parent is empty, tries 7 and then 3.
                // The empty parent then ends the loop at the while condition.
                while (strRequestType != "" && strAssignedTo == "")
                {
                    if (strSite != "" && strAppConstrainToSite == "true")
                    {
                        strAssignedTo = UserDA.GetReqTypeSuggestedUserSiteRes(strRequestType, strSite);
                    }
                    else
                    {
                        strAssignedTo = UserDA.GetReqTypeSuggestedUser(strRequestType);
                    }

                    if (strAssignedTo != "")
                    {
                        break;
                    }

                    // move up to the parent request type
                    if (hashtReqParent[strRequestType] == null)
                        break;

                    // A type missing from the map ends the walk before this line. A parent column
                    // with no value converts to "", which also stops the loop.
                    strRequestType = hashtReqParent[strRequestType].ToString();
                }

                // Check whether any skilled users to undertake this work - if not just assign to least loaded
                if (strAssignedTo == "" && SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
                {
                    // The least-loaded user is used only when the appautoassigncontrainskills
                    // setting is exactly "false"; otherwise the user stays empty.
                    if (strSite != "" && strAppConstrainToSite == "true")
                    {
                        strAssignedTo = UserDA.GetLoadSuggestedUserSiteRes(strSite);
                    }
                    else
                    {
                        strAssignedTo = UserDA.GetLoadSuggestedUser();
                    }
                }

            }
            else if (strAppAutoAssignEndUser == "load balancing")
            {
                if (strSite != "" && strAppConstrainToSite == "true")
                {
                    strAssignedTo = UserDA.GetLoadSuggestedUserSiteRes(strSite);
                }
                else
                {
                    strAssignedTo = UserDA.GetLoadSuggestedUser();
                }
            }

            // The group modes form a separate if chain, but the setting holds one value, so at
            // most one mode in either chain runs. Group modes fill only the group and leave the
            // user empty.
            if (strAppAutoAssignEndUser == "preference load balancing group")
            {
                string strRequestType = strReqType;

                // If the hidden group field was already filled, the loop does not run and no group
                // lookup happens.
                while (strRequestType != "" && strAssignedToAnalGrp == "")
                {
                    if (strSite != "" && strAppConstrainToSite == "true")
                    {
                        strAssignedToAnalGrp = UserDA.GetReqTypeSuggestedGrpSiteRes(strRequestType, strSite);
                    }
                    else
                    {
                        strAssignedToAnalGrp = UserDA.GetReqTypeSuggestedGrp(strRequestType);
                    }

                    if (strAssignedToAnalGrp != "")
                    {
                        break;
                    }

                    // move up to the parent request type
                    if (hashtReqParent[strRequestType] == null)
                        break;

                    strRequestType = hashtReqParent[strRequestType].ToString();
                }

                // Check whether any skilled groups to undertake this work - if not just assign to least loaded
                if (strAssignedToAnalGrp == "" && SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
                {
                    if (strSite != "" && strAppConstrainToSite == "true")
                    {
                        strAssignedToAnalGrp = UserDA.GetLoadSuggestedGrpSiteRes(strSite);
                    }
                    else
                    {
                        strAssignedToAnalGrp = UserDA.GetLoadSuggestedGrp();
                    }
                }

            }
            else if (strAppAutoAssignEndUser == "load balancing group")
            {
                if (strSite != "" && strAppConstrainToSite == "true")
                {
                    strAssignedToAnalGrp = UserDA.GetLoadSuggestedGrpSiteRes(strSite);
                }
                else
                {
                    strAssignedToAnalGrp = UserDA.GetLoadSuggestedGrp();
                }
            }
        }



        // These text boxes exist only when the form shows the assignment fields, so each write
        // below is guarded by a null check.
        TextBox txtAssignedTo = (TextBox)ctrlContainer.FindControl("textsys_assignedto");
        TextBox txtAssignedToAnalGrp = (TextBox)ctrlContainer.FindControl("textsys_assignedtoanalgroup");


        if (strAssignedTo != "")
        {
            // determine assigned to grp from selected user
            DataSet dsUserGrps = UserDA.GetUserGrpsDef(strAssignedTo);
            // The user's default group replaces any group found earlier. A user with no group row
            // clears the group.
            if (dsUserGrps != null && dsUserGrps.Tables.Count > 0 && dsUserGrps.Tables[0].Rows.Count > 0)
            {
                strAssignedToAnalGrp = dsUserGrps.Tables[0].Rows[0]["sys_analgroup"].ToString();
            }
            else
            {
                strAssignedToAnalGrp = "";
            }


            if (txtAssignedTo != null)
            {
                txtAssignedTo.Text = strAssignedTo;
            }
            sys_assignedtoH.Text = strAssignedTo;


            if (txtAssignedToAnalGrp != null)
            {
                txtAssignedToAnalGrp.Text = strAssignedToAnalGrp;
            }
            sys_assignedtoanalgroupH.Text = strAssignedToAnalGrp;
        }
        else if (strAssignedToAnalGrp != "")
        {
            // When only a group was found, the user fields keep their current values and only the
            // group is written.
            if (txtAssignedToAnalGrp != null)
            {
                txtAssignedToAnalGrp.Text = strAssignedToAnalGrp;
            }
            sys_assignedtoanalgroupH.Text = strAssignedToAnalGrp;
        }
    }
}
