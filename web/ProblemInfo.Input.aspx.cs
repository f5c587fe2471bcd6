/*
 * Reads the values a user entered on a problem form whose layout comes from the XML in xmlForm,
 * checks them against column types, and builds a parameterized INSERT for a new problem row. Each
 * layout element holds a column name as its inner text, and its element name is the suffix of the
 * control ID ("dd", "text", "datepicker" or "html" plus the name) under phCtrls. When bRule is
 * set, a value in htBRVal for the field wins over the control, unless IgnoreBRVal excludes it.
 * CheckInput and GetInsCmd both walk the layout elements through GetUserInput and look up column
 * types in htCols. GetInsCmd then adds default urgency, impact and priority, and deadline dates
 * worked out from the priority's hours.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.XPath;
using System.Resources;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using Telerik.Web.UI;


public partial class ProblemInfo : System.Web.UI.Page
{
    /// <summary>
    /// Returns true only when the element has fieldreadonly="true" and one of its child nodes,
    /// whose name starts with "readonlyuser" in any case, has a user attribute equal to
    /// Session["User"], ignoring case. Without the flag the children are never read.
    /// Session["User"] must hold a value whenever a matching child is reached, because ToString is
    /// called on it.
    /// </summary>
    private bool UserReadOnly(XmlElement node)
    {
        bool result = false;

        //Check for readonly
        if (node.GetAttribute("fieldreadonly") == "true")
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                // Names shorter than 12 characters are skipped, so Substring(0, 12) is never
                // called on them.
                if (child.Name.Length >= 12)
                {
                    if (child.Name.Substring(0, 12).ToLower() == "readonlyuser")
                    {
                        if (LayUtil.GetAttribute(child, "user").ToLower() == Session["User"].ToString().ToLower())
                        {
                            result = true;
                            // One matching user is enough, so the search stops at the first match.
                            break;
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Puts the text in lbMsg and shows the message dialog centred. The escalation, comment-confirm
    /// and delete-confirm dialogs are hidden at the same time, so the message dialog is the only
    /// one left open.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;

        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;

        dialogEsc.WindowState = DialogWindowState.Hidden;
        dialogComComfirm.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
    }

    /// <summary>
    /// Gets a text field's value from its column name rather than its element. The order is: the
    /// rule value; then six fields taken from hidden H text boxes; then the text box "text" plus
    /// the htChildName entry; then GetValue when that box is not found. A field that has no
    /// htChildName entry returns "".
    /// </summary>
    private string GetUserInputText(string strField)
    {
        if (bRule && htBRVal != null)
        {
            // The field must also be in htCtrlNode, because IgnoreBRVal needs its element. A rule
            // value for a field with no node is passed over here and the control is read instead.
            if (htBRVal[strField] != null && htCtrlNode[strField] != null && !IgnoreBRVal((XmlElement)htCtrlNode[strField]))
            {
                return htBRVal[strField].ToString();
            }
        }

        string strValue = "";
        Control myForm = phCtrls;

        // These six fields are read from the hidden H boxes whether or not htChildName maps them,
        // so they return a value even when no layout element matches.
        if (strField == "sys_siteid")
        {
            return sys_siteidH.Text;
        }
        if (strField == "sys_requesttype_id")
        {
            return sys_requesttype_idH.Text;
        }
        if (strField == "sys_solution_id")
        {
            return sys_solution_idH.Text;
        }
        if (strField == "sys_assignedto")
        {
            return sys_assignedtoH.Text;
        }
        if (strField == "sys_loggedby")
        {
            return sys_loggedbyH.Text;
        }
        if (strField == "sys_assignedtoanalgroup")
        {
            return sys_assignedtoanalgroupH.Text;
        }

        // htChildName maps a column to the element name used in control IDs. For example, a column
        // whose element is field3 is read from the control "textfield3".
        if (htChildName[strField] != null)
        {
            TextBox txtControl = (TextBox)myForm.FindControl("text" + htChildName[strField].ToString());
            if (txtControl != null)
            {
                strValue = txtControl.Text;
            }
            else
            {
                strValue = GetValue(strField);
            }
        }

        return strValue;
    }

    /// <summary>
    /// Same order as GetUserInputText, but it reads the selected item's Value from the WebDropDown
    /// "dd" plus the element name. It falls back to GetValue when the dropdown is missing or has
    /// nothing selected.
    /// </summary>
    private string GetUserInputDD(string strField)
    {
        if (bRule)
        {
            // ViewState["sys_problem_id"] must hold a value here, since ToString is called on it.
            // A non-empty id means the problem already exists. The empty branch only skips the
            // rule value, so the dropdown read below decides the priority.
            if (strField == "sys_priority" && htCtrl["sys_priority"] != null && this.ViewState["sys_problem_id"].ToString() != "" && SysDA.GetSettingValue("apppopupwhenprioritychange", Application) == "true")
            {
                //An existing problem keeps its priority when the priority change popup is enabled
            }
            else if (htBRVal != null)
            {
                if (htBRVal[strField] != null && htCtrlNode[strField] != null && !IgnoreBRVal((XmlElement)htCtrlNode[strField]))
                {
                    return htBRVal[strField].ToString();
                }
            }
        }

        string strValue = "";
        Control myForm = phCtrls;

        if (htChildName[strField] != null)
        {
            WebDropDown ddControl = (WebDropDown)myForm.FindControl("dd" + htChildName[strField].ToString());
            if (ddControl != null && ddControl.SelectedItem != null)
            {
                strValue = ddControl.SelectedItem.Value;
            }
            else
            {
                strValue = GetValue(strField);
            }
        }

        return strValue;
    }

    /// <summary>
    /// Same rule-value order as the other name-based readers, but for a WebDatePicker "datepicker"
    /// plus the element name. This reader applies no time-zone shift. GetInsCmd does that itself
    /// for the problem date.
    /// </summary>
    private string GetUserInputDate(string strField)
    {
        if (bRule)
        {
            if (htBRVal != null)
            {
                if (htBRVal[strField] != null && htCtrlNode[strField] != null && !IgnoreBRVal((XmlElement)htCtrlNode[strField]))
                {
                    return htBRVal[strField].ToString();
                }
            }
        }

        string strValue = "";
        Control myForm = phCtrls;

        if (htChildName[strField] != null)
        {
            WebDatePicker dpControl = (WebDatePicker)myForm.FindControl("datepicker" + htChildName[strField].ToString());
            if (dpControl != null)
            {
                // Checking Text first makes a cleared picker give "" rather than converting its
                // Value. A filled picker's Value is turned into a string with the current
                // culture's date format.
                if (dpControl.Text != "")
                {
                    strValue = Convert.ToString(dpControl.Value);
                }
                else
                {
                    strValue = dpControl.Text;
                }
            }
            else
            {
                strValue = GetValue(strField);
            }
        }

        return strValue;
    }

    /// <summary>
    /// The main per-element reader, used by both CheckInput and GetInsCmd. Unlike the name-based
    /// readers it takes the element itself, so IgnoreBRVal gets it directly without htCtrlNode.
    /// After the rule value and the hidden H boxes, it goes by the element name's prefix: "field"
    /// custom fields, "sys_" system fields, and "" for any other name.
    /// </summary>
    private string GetUserInput(XmlElement child)
    {
        string strField = child.InnerText;
        if (bRule)
        {
            if (strField == "sys_priority" && htCtrl["sys_priority"] != null && this.ViewState["sys_problem_id"].ToString() != "" && SysDA.GetSettingValue("apppopupwhenprioritychange", Application) == "true")
            {
                //An existing problem keeps its priority when the priority change popup is enabled
            }
            else if (htBRVal != null)
            {
                if (htBRVal[strField] != null && !IgnoreBRVal(child))
                {
                    return htBRVal[strField].ToString();
                }
            }
        }

        if (strField == "sys_siteid")
        {
            return sys_siteidH.Text;
        }
        if (strField == "sys_solution_id")
        {
            return sys_solution_idH.Text;
        }
        if (strField == "sys_requesttype_id")
        {
            return sys_requesttype_idH.Text;
        }
        if (strField == "sys_assignedto")
        {
            return sys_assignedtoH.Text;
        }
        if (strField == "sys_loggedby")
        {
            return sys_loggedbyH.Text;
        }
        if (strField == "sys_assignedtoanalgroup")
        {
            return sys_assignedtoanalgroupH.Text;
        }

        // A column that htCols does not know returns "". CheckInput and GetInsCmd also skip such
        // columns, so these elements are neither checked nor written.
        if (htCols[child.InnerText] == null)
        {
            return "";
        }

        string strValue = "";
        Control myForm = phCtrls;
        // Each Substring call here comes after a length check, so short element names cannot
        // throw.
        if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
        {
            if (child.Name.Length >= 6)
            {
                // A "fieldc" element is a combo. It gives the selected value, or "" when nothing
                // is selected, with no GetValue fallback, unlike GetUserInputDD.
                if (child.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    //Combo
                    WebDropDown ddControl = (WebDropDown)myForm.FindControl("dd" + child.Name);
                    if (ddControl != null && ddControl.SelectedItem != null)
                    {
                        strValue = ddControl.SelectedItem.Value;
                    }
                    return strValue;
                }
            }

            // For a custom field with an HTML editor, the value is the RadEditor's Content, that
            // is its markup, not plain text.
            if (child.GetAttribute("htmleditor") == "true")
            {
                //html editor
                RadEditor edControl = (RadEditor)myForm.FindControl("html" + child.Name);
                if (edControl != null)
                {
                    strValue = edControl.Content;
                }
                return strValue;
            }

            // A custom DateTime column is read like GetUserInputDate, with no time-zone shift,
            // unlike the system date fields further down.
            if (htCols[child.InnerText].ToString() == "DateTime")
            {
                WebDatePicker dpControl = (WebDatePicker)myForm.FindControl("datepicker" + child.Name);
                if (dpControl != null)
                {
                    if (dpControl.Text != "")
                    {
                        strValue = Convert.ToString(dpControl.Value);
                    }
                    else
                    {
                        strValue = dpControl.Text;
                    }
                }
                return strValue;
            }

            TextBox txtControl = (TextBox)myForm.FindControl("text" + child.Name);
            if (txtControl != null)
            {
                strValue = txtControl.Text;
            }
        }
        else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
        {
            // These three long text fields may be placed on tabs. When ontab="true", the control
            // is searched for only inside the tab item whose ImageAltText equals the element name.
            // If bShowTab is false, or no tab matches, "" is returned without looking in phCtrls.
            if (child.InnerText == "sys_problem_description" || child.InnerText == "sys_problem_cause" || child.InnerText == "sys_problem_solution")
            {
                if (child.GetAttribute("ontab") == "true")
                {
                    if (bShowTab)
                    {
                        WebTab tabControl = (WebTab)myForm.FindControl("tabMain");
                        if (tabControl != null)
                        {
                            foreach (ContentTabItem tabCtrl in tabControl.Tabs)
                            {
                                // The tab's ImageAltText is the key that links a tab to its layout
                                // element, so the two must match exactly, case included.
                                if (tabCtrl.ImageAltText == child.Name)
                                {
                                    if (child.GetAttribute("htmleditor") == "true")
                                    {
                                        RadEditor edControl = (RadEditor)tabCtrl.FindControl("html" + child.Name);
                                        if (edControl != null)
                                        {
                                            strValue = edControl.Content;
                                        }
                                        break;
                                    }

                                    TextBox txtValue = (TextBox)tabCtrl.FindControl("text" + child.Name);
                                    if (txtValue != null)
                                    {
                                        strValue = txtValue.Text;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    return strValue;
                }

                if (child.GetAttribute("htmleditor") == "true")
                {
                    RadEditor edControl = (RadEditor)myForm.FindControl("html" + child.Name);
                    if (edControl != null)
                    {
                        strValue = edControl.Content;
                    }
                    return strValue;
                }

                TextBox txtControl = (TextBox)myForm.FindControl("text" + child.Name);
                if (txtControl != null)
                {
                    strValue = txtControl.Text;
                }
                return strValue;
            }

            // Priority, impact and urgency come from dropdowns. Only priority maps the "(None)"
            // entry to "", so choosing it leaves the value empty and GetInsCmd then writes NULL
            // for that column.
            if (child.InnerText == "sys_priority")
            {
                WebDropDown ddControl = (WebDropDown)myForm.FindControl("dd" + child.Name);
                if (ddControl != null && ddControl.SelectedItem != null)
                {
                    strValue = ddControl.SelectedItem.Value;
                    if (strValue == "(None)")
                    {
                        strValue = "";
                    }
                }
                return strValue;
            }
            else if (child.InnerText == "sys_impact" || child.InnerText == "sys_urgency")
            {
                WebDropDown ddControl = (WebDropDown)myForm.FindControl("dd" + child.Name);
                if (ddControl != null && ddControl.SelectedItem != null)
                {
                    strValue = ddControl.SelectedItem.Value;
                }
                return strValue;
            }
            else if (child.InnerText == "sys_problemdate" || child.InnerText == "sys_problem_closedate" || strField == "sys_resolve" || strField == "sys_escalate1" || strField == "sys_escalate2" || strField == "sys_escalate3" || strField == "sys_respond" || strField == "sys_closedonschedule" || strField == "sys_problemdatereopened")
            {
                // Problem, close, deadline and reopened dates are shifted by Session["UtcTimeset"]
                // minutes. For an existing problem, the shift happens only when the applocaltime
                // setting is "true". For a new problem, it happens whenever the picker has text,
                // whatever the setting.
                WebDatePicker dpControl = (WebDatePicker)myForm.FindControl("datepicker" + child.Name);
                if (dpControl != null)
                {
                    string strMode;
                    strMode = "";
                    strMode = this.ViewState["sys_problem_id"].ToString();
                    int UtcTimeset;
                    // Convert.ToInt32 turns a missing session entry (null) into 0, so in that case
                    // no shift is applied.
                    UtcTimeset = Convert.ToInt32(Session["UtcTimeset"]);
                    if (strMode != "")
                    {
                        if (dpControl.Text != "")
                        {
                            strValue = Convert.ToString(dpControl.Value);
                        }
                        else
                        {
                            strValue = dpControl.Text;
                        }
                        if (strValue != "" && SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            DateTime dt = Convert.ToDateTime(strValue);
                            // The session offset is subtracted. For example, with an offset of 60
                            // and an input of 09:30, the value returned is 08:30 on the same day.
                            dt = dt.AddMinutes(-UtcTimeset);
                            strValue = Convert.ToString(dt);
                        }
                    }
                    else
                    {
                        if (dpControl.Text != "")
                        {
                            // The new-problem branch converts and shifts in one step. With an
                            // offset of -300, an input of 22:00 becomes 03:00 on the next day.
                            DateTime dt = Convert.ToDateTime(dpControl.Value).AddMinutes(-UtcTimeset);
                            strValue = Convert.ToString(dt);
                        }
                        else
                        {
                            strValue = dpControl.Text;
                        }
                    }

                }
                return strValue;
            }

            // Any other sys_ field is read from its HTML editor when htmleditor="true", and
            // otherwise from its text box. A control that is missing gives "".
            if (child.GetAttribute("htmleditor") == "true")
            {
                RadEditor edControl = (RadEditor)myForm.FindControl("html" + child.Name);
                if (edControl != null)
                {
                    strValue = edControl.Content;
                }
                return strValue;
            }

            TextBox txtSysControl = (TextBox)myForm.FindControl("text" + child.Name);
            if (txtSysControl != null)
            {
                strValue = txtSysControl.Text;
            }
        }

        return strValue;
    }

    /// <summary>
    /// Validates every layout element in order and stops at the first failure: it shows the message
    /// through ShowMsg and returns false. As a side effect, it sets strNewPK from the
    /// sys_problem_id element, but only if that element is reached before any failure.
    /// </summary>
    private bool CheckInput()
    {
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string strValue = GetUserInput(child);
            string strCaption;
            // When an element has no caption, its column name is shown in the message instead.
            if (string.IsNullOrEmpty(child.GetAttribute("caption")))
            {
                strCaption = child.InnerText;
            }
            else
            {
                strCaption = child.GetAttribute("caption");
            }

            if (child.InnerText == "sys_problem_id")
            {
                strNewPK = strValue;
            }

            // Because && binds tighter than ||, this reads as (sys_field prefix) or (field
            // prefix). Elements with other names, such as other sys_ system fields, are not
            // validated here.
            if (child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field" || child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field")
            {
                if (htCols[child.InnerText] != null)
                {
                    string strColType = htCols[child.InnerText].ToString();
                    if (strColType == "Integer")
                    {
                        // Time spent is an Integer column but is typed as duration text, so
                        // CheckDuration checks it here. GetInsCmd converts it to minutes later
                        // with RequestDA.Time2Mins.
                        if (child.InnerText == "sys_problem_timespent")
                        {
                            if (strValue != "" && !CheckDuration(strValue))
                            {
                                ShowMsg("You must enter a valid duration (format specified in settings) in the \"" + strCaption + "\" field.");
                                return false;
                            }
                        }
                        else if (strValue != "" && child.InnerText != "sys_problem_id")
                        {
                            // A value that is not numeric gets the general message. A numeric
                            // value then goes on to the range check below.
                            if (!LayUtil.IsNumeric(strValue))
                            {
                                ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                                return false;
                            }
                            else
                            {
                                int nValue;
                                // The allowed range is -10,000,000 to 10,000,000, both ends
                                // included; a value that is not a whole Int32 gets the same message.
                                if (!Int32.TryParse(strValue, out nValue) || nValue > 10000000 || nValue < -10000000)
                                {
                                    ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the \"" + strCaption + "\" field.");
                                    return false;
                                }
                            }
                        }
                    }
                    else if (strColType == "Decimal")
                    {
                        // Decimal columns are checked only for being numeric. No range or
                        // precision is enforced.
                        if (strValue != "" && !LayUtil.IsNumeric(strValue))
                        {
                            ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                            return false;
                        }
                    }
                    else if (strColType == "DateTime")
                    {
                        //none
                    }
                    else if (strColType == "Text")
                    {
                        // A Text column's limit comes from htColSize. When the size is missing or
                        // not numeric, there is no length limit. For example, with a size of 50, a
                        // value of 51 characters fails and the message names 50.
                        string strColSize = "";
                        if (htColSize[child.InnerText] != null)
                        {
                            strColSize = htColSize[child.InnerText].ToString();
                        }

                        if (LayUtil.IsNumeric(strColSize))
                        {
                            if (strValue.Length > Int32.Parse(strColSize))
                            {
                                ShowMsg("You can only enter a maximum of " + strColSize + " characters in the \"" + strCaption + "\" field.");
                                return false;
                            }
                        }
                    }

                    // The required check runs after the type checks, so a required field holding a
                    // badly typed value reports the type error first.
                    if (child.GetAttribute("userreq") == "true" && strValue == "")
                    {
                        ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
                        return false;
                    }
                    else if (child.GetAttribute("userreq") == "true" && strValue == "" || child.GetAttribute("userreq") == "true" && strValue == "<br>")
                    {
                        if (strValue == "<br>" && child.InnerText == "sys_problem_description" || strValue == "" && child.InnerText == "sys_problem_description")
                        {
                            ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Builds the INSERT into problem without running it. No connection is set, and the caller runs
    /// the returned command. sys_problem_status comes first, with
    /// Application["appdefaultstatusproblem"] put into the VALUES list as literal text. Next come
    /// the layout fields, then default urgency, impact and priority, then the deadline dates, and
    /// last sys_chk_problemdate. Field parameters are named "@" plus the element name.
    /// </summary>
    private SqlCommand GetInsCmd()
    {
        var cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;

        SqlParameter newparm;

        string strFields;
        bool bFirstReqType = true;

        //SQL Insert
        strFields = "INSERT INTO problem(sys_problem_status";
        string strValues;
        strValues = " VALUES(" + Application["appdefaultstatusproblem"].ToString();

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // sys_problem_id, sys_itservice and sys_assetsaffected are never written by this
            // insert, even when they are on the layout.
            if (child.InnerText != "sys_problem_id" && child.InnerText != "sys_itservice" && child.InnerText != "sys_assetsaffected")
            {
                if (htCols[child.InnerText] != null)
                {
                    // Only the first sys_requesttype_id element adds a column, so a layout that
                    // lists it twice still gives an INSERT with that column named once.
                    if (child.InnerText == "sys_requesttype_id")
                    {
                        if (!bFirstReqType)
                        {
                            continue;
                        }
                        else
                        {
                            bFirstReqType = false;
                        }
                    }
                    string strValue = GetUserInput(child);

                    if (child.InnerText == "sys_problem_timespent" && strValue != "")
                    {
                        // Duration text is turned into minutes before it is stored, so the column
                        // receives the output of RequestDA.Time2Mins rather than what was typed.
                        strValue = RequestDA.Time2Mins(strValue);
                    }

                    // This is the same name filter as in CheckInput, so only sys_field and field
                    // elements add columns here.
                    if (child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field" || child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field")
                    {
                        strFields = strFields + ",[" + child.InnerText + "]";
                        // An empty input becomes a literal NULL in the SQL, and no parameter is
                        // added for it.
                        if (strValue == "")
                        {
                            strValues = strValues + ",NULL";
                        }
                        else
                        {
                            strValues = strValues + ",@" + child.Name;
                            newparm = new SqlParameter();
                            newparm.ParameterName = "@" + child.Name;
                            newparm.Direction = ParameterDirection.Input;
                            // Date values go through DateTime.Parse using the current culture. A
                            // parsed DateTime.MinValue is stored as DBNull rather than as that
                            // date.
                            if (child.InnerText == "sys_problemdate" || child.InnerText == "sys_problem_closedate" || htCols[child.InnerText].ToString() == "DateTime")
                            {
                                DateTime dt = DateTime.Parse(strValue);
                                if (dt > DateTime.MinValue)
                                {
                                    newparm.Value = dt;
                                }
                                else
                                {
                                    newparm.Value = DBNull.Value;
                                }
                            }
                            else
                            {
                                newparm.Value = LayUtil.RplTm(Application, strValue);
                            }
                            cmd.Parameters.Add(newparm);
                        }
                    }
                }
            }
        }
        string strDefaultValue;
        // When the layout has no urgency control, the column is filled from
        // appdefaulturgencyproblem, or NULL when that setting is empty. Impact below follows the
        // same rule with appdefaultimpactproblem.
        if (htCtrl["sys_urgency"] == null)
        {
            strDefaultValue = SysDA.GetSettingValue("appdefaulturgencyproblem", Application);
            strFields = strFields + ",[sys_urgency]";
            if (strDefaultValue == "")
            {
                strValues = strValues + ",NULL";
            }
            else
            {
                strValues = strValues + ",@sys_urgency";
                newparm = new SqlParameter();
                newparm.ParameterName = "@sys_urgency";
                newparm.Direction = ParameterDirection.Input;
                newparm.Value = strDefaultValue;
                cmd.Parameters.Add(newparm);
            }
        }
        if (htCtrl["sys_impact"] == null)
        {
            strDefaultValue = SysDA.GetSettingValue("appdefaultimpactproblem", Application);
            strFields = strFields + ",[sys_impact]";
            if (strDefaultValue == "")
            {
                strValues = strValues + ",NULL";
            }
            else
            {
                strValues = strValues + ",@sys_impact";
                newparm = new SqlParameter();
                newparm.ParameterName = "@sys_impact";
                newparm.Direction = ParameterDirection.Input;
                newparm.Value = strDefaultValue;
                cmd.Parameters.Add(newparm);
            }
        }

        // strDefaultValue is reset so that afterwards it holds the priority id used for the
        // deadline lookup. Without a priority control, the id comes from the chosen request type's
        // sys_priority_id, or from appdefaultpriority when no type is chosen. With a control, the
        // id is only read, through GetUserInputDD, and no column is added here.
        strDefaultValue = "";
        if (htCtrl["sys_priority"] == null)
        {
            if (htCtrl["sys_requesttype_id"] == null || sys_requesttype_idH.Text == "")
            {
                strDefaultValue = Application["appdefaultpriority"].ToString();
            }
            else
            {
                DataSet dsReqType;
                dsReqType = LibReqTypeDA.GetReqTypeInfo(sys_requesttype_idH.Text);

                if (dsReqType != null && dsReqType.Tables.Count > 0 && dsReqType.Tables[0].Rows.Count > 0)
                {
                    strDefaultValue = dsReqType.Tables[0].Rows[0]["sys_priority_id"].ToString();
                }
            }
            // The priority column is added only when an id was found. A request type with an empty
            // priority leaves the column out of the INSERT.
            if (strDefaultValue != "")
            {
                strFields = strFields + ", [sys_priority]";
                strValues = strValues + ",@sys_priority";
                newparm = new SqlParameter();
                newparm.ParameterName = "@sys_priority";
                newparm.Direction = ParameterDirection.Input;
                newparm.Value = strDefaultValue;
                cmd.Parameters.Add(newparm);
            }
        }
        else
        {
            strDefaultValue = GetUserInputDD("sys_priority");
        }
        bool bAllowEdit = false;

        DataSet dsCr = null;
        if (strDefaultValue != "")
        {
            // The priority's row supplies both sys_allowedit and the hours columns. With no row,
            // or no priority at all, bAllowEdit stays false and every hours value stays 0.
            dsCr = LibPriorityDA.GetPriorityInfo(strDefaultValue);
            if (dsCr != null && dsCr.Tables.Count > 0 && dsCr.Tables[0].Rows.Count > 0)
            {
                DataRow dRow;
                dRow = dsCr.Tables[0].Rows[0];
                // When sys_allowedit is "1", no deadline dates are worked out here.
                if (dRow["sys_allowedit"].ToString() == "1")
                {
                    bAllowEdit = true;
                }
            }
        }
        if (!bAllowEdit)
        {
            // Each hours value that is not numeric, or has no row, stays 0, and its deadline
            // column is then left out.
            double dadminhours, dcustomerhours, ddependhours, dthirdpartyhours, dwaitingapprovalhours;
            dadminhours = 0;
            dcustomerhours = 0;
            ddependhours = 0;
            dthirdpartyhours = 0;
            dwaitingapprovalhours = 0;
            if (dsCr != null && dsCr.Tables.Count > 0 && dsCr.Tables[0].Rows.Count > 0)
            {
                DataRow dRow;
                dRow = dsCr.Tables[0].Rows[0];

                //admin on hold
                if (LayUtil.IsNumeric(dRow["sys_resolvehours"].ToString()))
                {
                    dadminhours = double.Parse(dRow["sys_resolvehours"].ToString());
                }

                //customer on hold
                if (LayUtil.IsNumeric(dRow["sys_escalate1hours"].ToString()))
                {
                    dcustomerhours = double.Parse(dRow["sys_escalate1hours"].ToString());
                }

                //external dependencies
                if (LayUtil.IsNumeric(dRow["sys_escalate2hours"].ToString()))
                {
                    ddependhours = double.Parse(dRow["sys_escalate2hours"].ToString());
                }

                //external third party
                if (LayUtil.IsNumeric(dRow["sys_escalate3hours"].ToString()))
                {
                    dthirdpartyhours = double.Parse(dRow["sys_escalate3hours"].ToString());
                }

                //waiting for user approval
                if (LayUtil.IsNumeric(dRow["sys_respondhours"].ToString()))
                {
                    dwaitingapprovalhours = double.Parse(dRow["sys_respondhours"].ToString());
                }
            }

            string strDate;
            // The problem date and site are read through the name-based readers, so the rule
            // values apply to them as well.
            strDate = GetUserInputDate("sys_problemdate");
            string strSiteID;
            strSiteID = GetUserInputText("sys_siteid");

            // GetUserInputDate does not shift times, so the problem date gets the session offset
            // here, but only when applocaltime is "true".
            if (strDate != "" && SysDA.GetSettingValue("applocaltime", Application) == "true")
            {
                DateTime dt = Convert.ToDateTime(strDate);
                int UtcTimeset;
                UtcTimeset = Convert.ToInt32(Session["UtcTimeset"]);
                dt = dt.AddMinutes(-UtcTimeset);
                strDate = Convert.ToString(dt);
            }

            // Deadlines are worked out only when at least one hours value is non-zero and a
            // problem date was entered.
            if (dadminhours != 0 || dcustomerhours != 0 || ddependhours != 0 || dthirdpartyhours != 0 || dwaitingapprovalhours != 0)
            {
                if (strDate != "")
                {
                    //--Generate sys_chk_probdate
                    string strOrigDate = GetValue("sys_problemdate");
                    DateTime.Parse(strDate);
                    DateTime.Parse(strOrigDate);

                    // LoadSus is called with the site and the problem date before the duration
                    // calls, each of which passes listSus to RequestDA.GetDurationTime.
                    LoadSus("", "", strSiteID, strDate);

                    if (dadminhours != 0)
                    {
                        // Hours become whole minutes, with the fraction cut off. For example, 2.25
                        // hours gives 135 minutes and 0.01 hours gives 0 minutes.
                        TimeSpan tsPeriod = new TimeSpan(0, (int)(dadminhours * 60), 0);
                        string strChkdate = RequestDA.GetDurationTime(strDate, tsPeriod, listSus);
                        // An empty result from GetDurationTime leaves this deadline column out of
                        // the INSERT.
                        if (strChkdate != "")
                        {
                            strFields = strFields + ", [sys_resolve]";
                            strValues = strValues + ",@sys_resolve";
                            newparm = new SqlParameter();
                            newparm.ParameterName = "@sys_resolve";
                            newparm.Direction = ParameterDirection.Input;
                            newparm.Value = DateTime.Parse(strChkdate);
                            cmd.Parameters.Add(newparm);
                        }
                    }

                    if (dcustomerhours != 0)
                    {
                        TimeSpan tsPeriod = new TimeSpan(0, (int)(dcustomerhours * 60), 0);
                        string strChkdate = RequestDA.GetDurationTime(strDate, tsPeriod, listSus);
                        if (strChkdate != "")
                        {
                            strFields = strFields + ", [sys_escalate1]";
                            strValues = strValues + ", @sys_escalate1";
                            newparm = new SqlParameter();
                            newparm.ParameterName = "@sys_escalate1";
                            newparm.Direction = ParameterDirection.Input;
                            newparm.Value = DateTime.Parse(strChkdate);
                            cmd.Parameters.Add(newparm);
                        }
                    }

                    if (ddependhours != 0)
                    {
                        TimeSpan tsPeriod = new TimeSpan(0, (int)(ddependhours * 60), 0);
                        string strChkdate = RequestDA.GetDurationTime(strDate, tsPeriod, listSus);
                        if (strChkdate != "")
                        {
                            strFields = strFields + ", [sys_escalate2]";
                            strValues = strValues + ", @sys_escalate2";
                            newparm = new SqlParameter();
                            newparm.ParameterName = "@sys_escalate2";
                            newparm.Direction = ParameterDirection.Input;
                            newparm.Value = DateTime.Parse(strChkdate);
                            cmd.Parameters.Add(newparm);
                        }
                    }

                    if (dthirdpartyhours != 0)
                    {
                        TimeSpan tsPeriod = new TimeSpan(0, (int)(dthirdpartyhours * 60), 0);
                        string strChkdate = RequestDA.GetDurationTime(strDate, tsPeriod, listSus);
                        if (strChkdate != "")
                        {
                            strFields = strFields + ", [sys_escalate3]";
                            strValues = strValues + ", @sys_escalate3";
                            newparm = new SqlParameter();
                            newparm.ParameterName = "@sys_escalate3";
                            newparm.Direction = ParameterDirection.Input;
                            newparm.Value = DateTime.Parse(strChkdate);
                            cmd.Parameters.Add(newparm);
                        }
                    }

                    if (dwaitingapprovalhours != 0)
                    {
                        TimeSpan tsPeriod = new TimeSpan(0, (int)(dwaitingapprovalhours * 60), 0);
                        string strChkdate = RequestDA.GetDurationTime(strDate, tsPeriod, listSus);
                        if (strChkdate != "")
                        {
                            strFields = strFields + ", [sys_respond]";
                            strValues = strValues + ", @sys_respond";
                            newparm = new SqlParameter();
                            newparm.ParameterName = "@sys_respond";
                            newparm.Direction = ParameterDirection.Input;
                            newparm.Value = DateTime.Parse(strChkdate);
                            cmd.Parameters.Add(newparm);
                        }
                    }
                }
            }
        }

        // The last value is the problem date's own parameter, named after the element that
        // Session["dtPrbDateID"] holds, or NULL when the form has no problem date.
        strFields = strFields + " ,[sys_chk_problemdate])" + strValues + " ," + (cmd.Parameters.Contains("@" + Session["dtPrbDateID"]) ? "@" + Session["dtPrbDateID"] : "NULL") + ")";

        // With one custom element field1 for column X and no problem date, the text reads INSERT
        // INTO problem(sys_problem_status,[X] ,[sys_chk_problemdate]) VALUES(<status>,@field1
        // ,NULL).
        cmd.CommandText = strFields;
        return cmd;
    }
}
