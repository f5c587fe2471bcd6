/*
 * Collects what the user entered on a change form built from `xmlForm`, validates it, and writes
 * it to the `change` table as an INSERT or an UPDATE. Afterwards it records audit rows, sends
 * notification emails and copies mail attachments. Each child element of `xmlForm` names a
 * database column in its `InnerText`. Its element name, with a prefix such as "text", "dd",
 * "datepicker", "html" or "lb", gives the id of the control searched for under `phCtrls`.
 * `SaveChangeData` sets the order: `CheckBusinessRule`, `CheckInput`, `SaveData`, then
 * `ProcessUpdChange` when `HistFlag` is set. `ViewState["sys_change_id"]` and `strNewChangeId`
 * carry the record id between these steps. Business-rule values in `htBRVal` take precedence over
 * control values wherever `bRule` is set and `IgnoreBRVal` does not exclude the field.
 */
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Telerik.Web.UI;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;

public partial class ChangeInfo : System.Web.UI.Page
{
    /// <summary>
    /// Returns true only when the element has `fieldreadonly="true"` and one of its children, whose
    /// name starts with "readonlyuser" in any letter case, has a `user` attribute matching
    /// `Session["User"]` without regard to case. For example, a child named "ReadOnlyUser2" with
    /// `user="U1"` makes the field read-only for the session user "u1". When the attribute is
    /// absent or not "true", children are never examined.
    /// </summary>
    bool UserReadOnly(XmlElement node)
    {
        bool
            bReadOnly = false;

        if (node.GetAttribute("fieldreadonly") == "true")
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                // The length test comes first so that `Substring(0, 12)` is never called on a
                // shorter name, which would throw.
                if (child.Name.Length >= 12 && child.Name.Substring(0, 12).ToLower() == "readonlyuser")
                {
                    if (LayUtil.GetAttribute(child,
                            "user").ToLower() == Session["User"].ToString().ToLower())
                    {
                        bReadOnly = true;
                        break;
                    }
                }
            }
        }

        return bReadOnly;
    }

    /// <summary>
    /// Callers show a validation or failure message with this and then return false. The four other
    /// dialogs are hidden so that only the message window is open.
    /// </summary>
    void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
        dialogComComfirm.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogApplyApproval.WindowState = DialogWindowState.Hidden;
        dialogTaskTemplate.WindowState = DialogWindowState.Hidden;
    }
    /// <summary>
    /// Resolves a field's current value in a fixed order. First comes a business-rule value, which
    /// is used only when `bRule` is set, `htBRVal` has an entry, the field has a control node in
    /// `htCtrlNode`, and `IgnoreBRVal` does not reject it. Next come six lookup fields read from
    /// hidden companion controls. Last is the text box named "text" plus the field's `htChildName`
    /// entry. A field missing from `htChildName` yields "".
    /// </summary>
    string GetUserInputText(string strField)
    {
        if (bRule)
        {
            if (htBRVal != null && htBRVal[strField] != null)
            {
                // A rule value for a field with no control node is not returned; lookup falls
                // through to the controls below.
                if (htCtrlNode[strField] != null)
                {
                    if (!IgnoreBRVal((XmlElement)htCtrlNode[strField]))
                    {
                        return htBRVal[strField].ToString();
                    }
                }
            }
        }

        string s = "";
        System.Web.UI.Control ctlParent = phCtrls;
        // For these six fields the chosen value is held in a hidden control named after the field
        // plus "H", not in a visible text box.
        if (strField == "sys_assignedto")
        {
            return sys_assignedtoH.Text;
        }
        else if (strField == "sys_requestedby")
        {
            return sys_requestedbyH.Text;
        }
        else if (strField == "sys_change_requesttype")
        {
            return sys_change_requesttypeH.Text;
        }
        else if (strField == "sys_assignedtoanalgroup")
        {
            return sys_assignedtoanalgroupH.Text;
        }
        else if (strField == "sys_siteid")
        {
            return sys_siteidH.Text;
        }
        else if (strField == "sys_assignedtocabgroup")
        {
            return sys_assignedtocabgroupH.Text;
        }

        // `htChildName` maps a column name to the element name used in control ids. If it maps a
        // column to "field7", the text box searched for is "textfield7".
        if (htChildName[strField] != null)
        {
            TextBox tb = (TextBox)ctlParent.FindControl(
                "text" + htChildName[strField].ToString());
            if (tb != null)
            {
                s = tb.Text;
            }
            else
            {
                // With no text box on the page, the stored value from `GetValue` is returned. A
                // field that is not shown therefore keeps its existing value instead of reading as
                // empty.
                s = GetValue(strField);
            }
        }

        return s;
    }
    /// <summary>
    /// Same resolution order as `GetUserInputText`, but reads the drop-down "dd" plus the
    /// `htChildName` entry. A drop-down with nothing selected counts as absent and falls back to
    /// `GetValue`.
    /// </summary>
    string GetUserInputDD(string strField)
    {
        if (bRule)
        {
            if (htBRVal != null && htBRVal[strField] != null)
            {
                if (htCtrlNode[strField] != null)
                {
                    if (!IgnoreBRVal((XmlElement)htCtrlNode[strField]))
                    {
                        return htBRVal[strField].ToString();
                    }
                }
            }
        }

        string s = "";
        System.Web.UI.Control ctlParent = phCtrls;
        if (htChildName[strField] != null)
        {
            WebDropDown dd = (WebDropDown)ctlParent.FindControl(
                "dd" + htChildName[strField].ToString());
            if (dd != null && dd.SelectedItem != null)
            {
                s = dd.SelectedItem.Value;
            }
            else
            {
                s = GetValue(strField);
            }
        }

        return s;
    }
    /// <summary>
    /// Same resolution order, reading the date picker "datepicker" plus the `htChildName` entry. A
    /// picker with a date gives its `Value` converted to a string; an empty picker gives "".
    /// </summary>
    string GetUserInputDate(string strField)
    {
        if (bRule)
        {
            if (htBRVal != null && htBRVal[strField] != null)
            {
                if (htCtrlNode[strField] != null)
                {
                    if (!IgnoreBRVal((XmlElement)htCtrlNode[strField]))
                    {
                        return htBRVal[strField].ToString();
                    }
                }
            }
        }

        string s = "";
        System.Web.UI.Control ctlParent = phCtrls;
        if (htChildName[strField] != null)
        {
            WebDatePicker dp = (WebDatePicker)ctlParent.FindControl(
                "datepicker" + htChildName[strField].ToString());
            if (dp != null)
            {
                // An empty `Text` means no date was chosen. Returning `Text` yields "" instead of
                // a string built from the picker's `Value`.
                if (dp.Text != "")
                {
                    s = Convert.ToString(dp.Value);
                }
                else
                {
                    s = dp.Text;
                }
            }
            else
            {
                s = GetValue(strField);
            }
        }

        return s;
    }

    /// <summary>
    /// Reads one form element's value. `InnerText` is the column name and the element name selects
    /// the control. Business-rule values and the six hidden-control fields are checked first. A
    /// column without a type in `htCols` yields "". Otherwise the element name decides the control
    /// kind: "field…" custom fields or "sys_…" system fields. Whenever the expected control is not
    /// found, the result is "".
    /// </summary>
    string GetUserInput(XmlElement child)
    {
        string s = child.InnerText;

        if (bRule)
        {
            // Unlike the `GetUserInput*` variants, this checks `IgnoreBRVal` on the element itself
            // rather than on an `htCtrlNode` lookup.
            if (htBRVal != null && htBRVal[s] != null)
            {
                if (!IgnoreBRVal(child))
                {
                    return htBRVal[s].ToString();
                }
            }
        }

        if (s == "sys_assignedto")
        {
            return sys_assignedtoH.Text;
        }
        else if (s == "sys_requestedby")
        {
            return sys_requestedbyH.Text;
        }
        else if (s == "sys_assignedtoanalgroup")
        {
            return sys_assignedtoanalgroupH.Text;
        }
        else if (s == "sys_assignedtocabgroup")
        {
            return sys_assignedtocabgroupH.Text;
        }
        else if (s == "sys_change_requesttype")
        {
            return sys_change_requesttypeH.Text;
        }
        else if (s == "sys_siteid")
        {
            return sys_siteidH.Text;
        }

        // `htCols` maps column names to a type name; the code compares it with "Text", "DateTime",
        // "Integer" and "Decimal". Elements whose column has no type are treated as having no
        // input.
        if (htCols[child.InnerText] == null)
            return "";

        string strNewValue = "";

        System.Web.UI.Control ctlParent = phCtrls;

        // The prefix test ignores case. Names starting "fieldc" are drop-down custom fields, so
        // "fieldc3" reads "ddfieldc3". Other custom fields use an HTML editor when
        // `htmleditor="true"`, a date picker for a DateTime column, or otherwise a text box.
        if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
        {
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
            {
                WebDropDown dd = (WebDropDown)ctlParent.FindControl(
                    "dd" + child.Name);
                if (dd != null && dd.SelectedItem != null)
                {
                    strNewValue = dd.SelectedItem.Value;
                }
            }
            else
            {
                if (child.GetAttribute("htmleditor") == "true")
                {
                    RadEditor html = (RadEditor)ctlParent.FindControl(
                       "html" + child.Name);
                    if (html != null)
                    {
                        strNewValue = html.Content;
                    }
                }
                else
                {
                    if (htCols[child.InnerText].ToString() == "DateTime")
                    {
                        WebDatePicker dp = (WebDatePicker)ctlParent.FindControl(
                            "datepicker" + child.Name);
                        if (dp != null)
                        {
                            if (dp.Text != "")
                            {
                                strNewValue = Convert.ToString(dp.Value);
                            }
                            else
                            {
                                strNewValue = dp.Text;
                            }
                        }
                    }
                    else
                    {
                        TextBox tb = (TextBox)ctlParent.FindControl(
                            "text" + child.Name);
                        if (tb != null)
                        {
                            strNewValue = tb.Text;
                        }
                    }
                }
            }
        }
        else if (child.Name.Length >= 4 &&
            child.Name.Substring(0, 4).ToLower() == "sys_")
        {

            // These four long text columns may be placed on tabs. With `ontab="true"`, the control
            // is searched only inside the tab whose `ImageAltText` equals the element name. If
            // `bShowTab` is false, nothing is searched and the value stays "".
            if (child.InnerText == "sys_change_description" ||
                child.InnerText == "sys_change_impact" ||
                child.InnerText == "sys_change_implementation" ||
                child.InnerText == "sys_change_rollback")
            {
                if (child.GetAttribute("ontab") == "true")
                {
                    if (bShowTab == true)
                    {
                        WebTab tabMain = (WebTab)ctlParent.FindControl("tabMain");
                        if (tabMain != null)
                        {
                            foreach (ContentTabItem item in tabMain.Tabs)
                            {
                                // `ImageAltText` is the key that ties a tab to its element.
                                // Controls are looked up within that tab item rather than under
                                // `phCtrls`.
                                if (item.ImageAltText == child.Name)
                                {
                                    if (child.GetAttribute("htmleditor") == "true")
                                    {
                                        RadEditor html = (RadEditor)item.FindControl(
                                           "html" + child.Name);
                                        if (html != null)
                                        {
                                            strNewValue = html.Content;
                                        }
                                    }
                                    else
                                    {
                                        TextBox tb = (TextBox)item.FindControl(
                                           "text" + child.Name);
                                        if (tb != null)
                                        {
                                            strNewValue = tb.Text;
                                        }
                                    }
                                    // Stops after the first tab whose key matches, so at most one
                                    // tab is read.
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
                        RadEditor html = (RadEditor)ctlParent.FindControl(
                           "html" + child.Name);
                        if (html != null)
                        {
                            strNewValue = html.Content;
                        }
                    }
                    else
                    {
                        TextBox tb = (TextBox)ctlParent.FindControl(
                            "text" + child.Name);
                        if (tb != null)
                        {
                            strNewValue = tb.Text;
                        }
                    }
                }
            }
            else if (child.InnerText == "sys_approval_status")
            {
                WebDropDown dd = (WebDropDown)ctlParent.FindControl(
                    "dd" + child.Name);
                if (dd != null && dd.SelectedItem != null)
                {
                    strNewValue = dd.SelectedItem.Value;
                }
            }
            else if (child.InnerText == "sys_change_type" ||
                child.InnerText == "sys_impact" ||
                child.InnerText == "sys_urgency")
            {
                WebDropDown dd = (WebDropDown)ctlParent.FindControl(
                    "dd" + child.Name);
                if (dd != null && dd.SelectedItem != null)
                {
                    strNewValue = dd.SelectedItem.Value;
                }
            }
            else if (child.InnerText == "sys_changedate" ||
                    child.InnerText == "sys_startdate" ||
                    child.InnerText == "sys_finishdate" ||
                    child.InnerText == "sys_completedate")
            {
                WebDatePicker dp = (WebDatePicker)ctlParent.FindControl(
                    "datepicker" + child.Name);
                if (dp != null)
                {
                    // `UtcTimeset` from the session is a minute count that is subtracted to move
                    // the picked time to server time. With an offset of 60, a picked 10:00 is
                    // saved as 09:00.
                    int iOffSet = Convert.ToInt32(Session["UtcTimeset"]);
                    if (dp.Text != "")
                    {
                        strNewValue = Convert.ToString(dp.Value);
                    }
                    else
                    {
                        strNewValue = dp.Text;
                    }
                    // need to save in server time zone
                    if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                    {
                        if (strNewValue != "")
                        {
                            DateTime dtValue = Convert.ToDateTime(strNewValue);
                            dtValue = dtValue.AddMinutes(-iOffSet);
                            strNewValue = Convert.ToString(dtValue);
                        }
                    }

                    // For `sys_changedate`, the value is rebuilt from the picker's `Value` and
                    // shifted by the offset whether or not `applocaltime` is on. Because it starts
                    // again from `dp.Value`, the shift is applied once, not twice.
                    if (child.InnerText == "sys_changedate")
                    {
                        if (dp.Text != "")
                        {
                            DateTime dt = Convert.ToDateTime(dp.Value);
                            dt = dt.AddMinutes(-iOffSet);
                            strNewValue = Convert.ToString(dt);
                        }
                        else
                        {
                            strNewValue = dp.Text;
                        }
                    }
                }
            }
            else
            {
                // Any other `sys_` column is read from an HTML editor when flagged, or otherwise
                // from a text box.
                if (child.GetAttribute("htmleditor") == "true")
                {
                    RadEditor html = (RadEditor)ctlParent.FindControl(
                       "html" + child.Name);
                    if (html != null)
                    {
                        strNewValue = html.Content;
                    }
                }
                else
                {
                    TextBox tb = (TextBox)ctlParent.FindControl(
                        "text" + child.Name);
                    if (tb != null)
                    {
                        strNewValue = tb.Text;
                    }
                }
            }
        }

        return strNewValue;
    }

    /// <summary>
    /// Validates every element in order and stops at the first failure, showing its message and
    /// returning false. Only elements named with the case-sensitive prefix "sys_field" or "field"
    /// and having a type in `htCols` are checked. It returns true when all pass. It also stores the
    /// entered `sys_change_id` in `strNewPK` as a side effect.
    /// </summary>
    bool CheckInput()
    {
        int iValue;

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string strNewValue = GetUserInput(child);
            // Messages use the element's `caption` attribute, or the column name when the caption
            // is missing or empty.
            string strCaption = (!string.IsNullOrEmpty(child.GetAttribute("caption")) ? child.GetAttribute("caption") : child.InnerText);

            // This runs before the prefix filter, so the id element is captured even though it is
            // never validated.
            if (child.InnerText == "sys_change_id")
            {
                strNewPK = strNewValue;
            }

            if (
                (child.Name.Length < 9 || child.Name.Substring(0, 9) != "sys_field") &&
                (child.Name.Length < 5 || child.Name.Substring(0, 5) != "field")
               )
            {
                continue;
            }
            if (htCols[child.InnerText] == null)
                continue;

            string strDataType = htCols[child.InnerText].ToString();

            if (strDataType == "Integer")
            {
                // The time-spent column is an Integer column, but it holds a duration string
                // checked by `CheckDuration`. An empty value is accepted.
                if (child.InnerText == "sys_change_timespent")
                {
                    if (strNewValue != "" && !CheckDuration(strNewValue))
                    {
                        ShowMsg("You must enter a valid duration (format specified in settings) in the \"" +
                            strCaption + "\" field.");
                        return false;
                    }
                }
                else
                {
                    if (strNewValue != "" && child.InnerText != "sys_change_id")
                    {
                        // `IsNumeric` runs first, so text that is not a number gets the plain
                        // numeric message before the range check.
                        if (!LayUtil.IsNumeric(strNewValue))
                        {
                            ShowMsg("You must enter a numeric value in the \"" +
                                strCaption + "\" field.");
                            return false;
                        }
                        // Values that are not whole numbers in Int32 range fail TryParse and get
                        // the range message. The range limit is ±10,000,000 inclusive.
                        if (!Int32.TryParse(strNewValue, out iValue) || iValue > 10000000 || iValue < -10000000)
                        {
                            ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the \"" +
                                strCaption + "\" field.");
                            return false;
                        }

                    }
                }
            }
            else if (strDataType == "Decimal")
            {
                // Decimal columns only get the numeric test; no range or precision limit is
                // applied.
                if (strNewValue != "" && !LayUtil.IsNumeric(strNewValue))
                {
                    ShowMsg("You must enter a numeric value in the \"" +
                        strCaption + "\" field.");
                    return false;
                }
            }
            else if (strDataType == "DateTime")
            {
            }
            else if (strDataType == "Text")
            {
                // The column size comes from `htColSize`. A missing or non-numeric size skips the
                // length check. With a size of "50", a 51-character value is rejected.
                string size = "";
                if (htColSize[child.InnerText] != null)
                {
                    size = htColSize[child.InnerText].ToString();
                }
                if (LayUtil.IsNumeric(size))
                {
                    if (strNewValue.Length > Int32.Parse(size))
                    {
                        ShowMsg("You can only enter a maximum of " + size + " characters in the \"" +
                            strCaption + "\" field.");
                        return false;
                    }
                }
            }

            // `userreq="true"` marks a field that must not be empty.
            if (child.GetAttribute("userreq") == "true" && strNewValue == "")
            {
                ShowMsg("You must enter a value in the \"" +
                    strCaption + "\" field.");
                return false;
            }
            // The empty case has already returned above. The remaining effect is that the value
            // "<br>" is treated as empty, but only for `sys_change_description`.
            if (child.GetAttribute("userreq") == "true" && strNewValue == "" || child.GetAttribute("userreq") == "true" && strNewValue == "<br>" )
            {
                if (strNewValue == "<br>" && child.InnerText == "sys_change_description" || strNewValue == "" && child.InnerText == "sys_change_description")
                {
                    ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
                    return false;
                }
            }

        }

        return true;
    }

    /// <summary>
    /// Builds a parameterised INSERT for the `change` table. `sys_change_status` always comes
    /// first; its value is `Application["appdefaultstatuschg"]` written directly into the SQL text.
    /// Each qualifying element adds a column and either NULL or a parameter. Urgency and impact get
    /// setting defaults when the form has no such control, and `sys_chk_changedate` closes the
    /// column list.
    /// </summary>
    SqlCommand GetInsCmd()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;
        SqlParameter parameter;
        string strSql;
        bool bFirst = true;

        strSql = "INSERT INTO change(sys_change_status,";
        // Both the column list and the VALUES list already end with a comma after the status, so
        // the first form column follows without one, and `bFirst` adds commas only between later
        // columns.
        string strParam = " VALUES(" + Application["appdefaultstatuschg"].ToString() + ",";
        string strNewValue;

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // IT services and affected assets are not columns of this row; `SaveItService` and
            // `SaveAssets` store them after the save. The id is assigned by the database.
            if (child.InnerText == "sys_change_id" ||
                child.InnerText == "sys_itservice" ||
                child.InnerText == "sys_assetsaffected")
            {
                continue;
            }

            if (htCols[child.InnerText] == null)
                continue;

            strNewValue = GetUserInput(child);

            if (child.InnerText == "sys_change_timespent" && strNewValue != "")
            {
                // Time spent is converted with `RequestDA.Time2Mins` before storing. Empty values
                // are left empty so they become NULL below.
                strNewValue = RequestDA.Time2Mins(strNewValue);
            }

            // The case-sensitive "sys_field"/"field" prefix decides which elements become columns.
            // Other elements are read but not written.
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                {
                    strSql += ",";
                    strParam += ",";
                }

                bFirst = false;
                strSql += "[" + child.InnerText + "]";

                // An empty value becomes the literal NULL with no parameter. Parameters therefore
                // exist only for filled fields, which the `sys_chk_changedate` check at the end
                // relies on.
                if (strNewValue == "")
                {
                    strParam += "NULL";
                }
                else
                {
                    // The parameter is named after the element, not the column. Element
                    // "sys_field12" gives "@sys_field12", so element names must be unique within
                    // the form.
                    strParam += "@" + child.Name;

                    parameter = new SqlParameter();
                    parameter.ParameterName = "@" + child.Name;
                    parameter.Direction = ParameterDirection.Input;

                    // The four named dates and any DateTime column are parsed into a `DateTime`.
                    // `DateTime.Parse` throws on text it cannot read. `DateTime.MinValue` is
                    // stored as NULL. All other values pass through `LayUtil.RplTm` first.
                    if (child.InnerText == "sys_changedate" ||
                        child.InnerText == "sys_startdate" ||
                        child.InnerText == "sys_finishdate" ||
                        child.InnerText == "sys_completedate" ||
                        htCols[child.InnerText].ToString() == "DateTime")
                    {
                        DateTime dt = DateTime.Parse(strNewValue);
                        if (dt > DateTime.MinValue)
                        {
                            parameter.Value = dt;
                        }
                        else
                        {
                            parameter.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        parameter.Value = LayUtil.RplTm(Application,
                            strNewValue);
                    }
                    cmd.Parameters.Add(parameter);
                }
            }
        }

        // When `htCtrl` has no `sys_urgency` control, the `appdefaultimpactchg`-style default
        // setting `appdefaulturgencychg` is used. An empty setting stores NULL. Each clause starts
        // with its own comma.
        if (htCtrl["sys_urgency"] == null)
        {
            strNewValue = SysDA.GetSettingValue("appdefaulturgencychg", Application);
            strSql += ",[sys_urgency]";
            if (strNewValue == "")
            {
                strParam += ",NULL";
            }
            else
            {
                strParam += ",@sys_urgency";
                parameter = new SqlParameter();
                parameter.ParameterName = "@sys_urgency";
                parameter.Direction = ParameterDirection.Input;
                parameter.Value = strNewValue;
                cmd.Parameters.Add(parameter);
            }
        }

        // Same default handling for impact, using the `appdefaultimpactchg` setting.
        if (htCtrl["sys_impact"] == null)
        {
            strNewValue = SysDA.GetSettingValue("appdefaultimpactchg", Application);
            strSql += ",[sys_impact]";
            if (strNewValue == "")
            {
                strParam += ",NULL";
            }
            else
            {
                strParam += ",@sys_impact";
                parameter = new SqlParameter();
                parameter.ParameterName = "@sys_impact";
                parameter.Direction = ParameterDirection.Input;
                parameter.Value = strNewValue;
                cmd.Parameters.Add(parameter);
            }
        }

        // sys_chk_changedate is always the last column. It takes the change date's own parameter,
        // named after the element that the session's "dtchgDate" entry holds, or NULL when the
        // form has no change date.
        strSql += ",[sys_chk_changedate])" + strParam + "," + (cmd.Parameters.Contains("@" + Session["dtchgDate"]) ? "@" + Session["dtchgDate"] : "NULL") + ")";

        cmd.CommandText = strSql;

        return cmd;
    }
    /// <summary>
    /// Builds a parameterised UPDATE using the same element selection, NULL handling, date parsing
    /// and `RplTm` treatment as `GetInsCmd`. No status default or urgency/impact defaults are
    /// added. The row is chosen by `ViewState["sys_change_id"]`, so this is only for a record that
    /// already has an id.
    /// </summary>
    SqlCommand GetUpdCmd()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;
        SqlParameter parameter;
        string strSql;
        bool bFirst = true;

        strSql = "UPDATE [change] SET ";

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            if (child.InnerText == "sys_change_id" ||
                child.InnerText == "sys_itservice" ||
                child.InnerText == "sys_assetsaffected")
            {
                continue;
            }

            if (htCols[child.InnerText] == null)
                continue;

            string strNewValue = GetUserInput(child);

            if (child.InnerText == "sys_change_timespent" && strNewValue != "")
            {
                strNewValue = RequestDA.Time2Mins(strNewValue);
            }

            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                {
                    strSql += ",";
                }

                bFirst = false;

                if (strNewValue == "")
                {
                    strSql += "[" + child.InnerText + "]=NULL";
                }
                else
                {
                    strSql += "[" + child.InnerText + "]=@" + child.Name;

                    parameter = new SqlParameter();
                    parameter.ParameterName = "@" + child.Name;
                    parameter.Direction = ParameterDirection.Input;

                    if (child.InnerText == "sys_changedate" ||
                        child.InnerText == "sys_startdate" ||
                        child.InnerText == "sys_finishdate" ||
                        child.InnerText == "sys_completedate" ||
                        htCols[child.InnerText].ToString() == "DateTime")
                    {
                        DateTime dt = DateTime.Parse(strNewValue);
                        if (dt > DateTime.MinValue)
                        {
                            parameter.Value = dt;
                        }
                        else
                        {
                            parameter.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        parameter.Value = LayUtil.RplTm(Application,
                            strNewValue);
                    }
                    cmd.Parameters.Add(parameter);
                }
            }
        }

        // A status set by a business rule is written through its own parameter, with a leading
        // comma after the column list.
        if (htBRVal.Contains("sys_change_status"))
        {
            strSql += " ,sys_change_status = @sys_change_status_value";
            parameter = new SqlParameter();
            parameter.ParameterName = "@sys_change_status_value";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = htBRVal["sys_change_status"].ToString();
            cmd.Parameters.Add(parameter);
        }

        strSql += " WHERE [sys_change_id]=@sys_change_id";
        parameter = new SqlParameter();
        parameter.ParameterName = "@sys_change_id";
        parameter.Direction = ParameterDirection.Input;
        parameter.Value = ViewState["sys_change_id"].ToString();
        cmd.Parameters.Add(parameter);

        cmd.CommandText = strSql;

        return cmd;
    }

    // The id of the change this page has just inserted, as the insert itself returned it.
    string strNewChangeId = "";

    /// <summary>
    /// Inserts when `ViewState` holds no change id and updates otherwise. Before inserting, it
    /// scans the 50 newest changes. If any has a `sys_chk_changedate` whose string equals the
    /// current time's string, the insert is skipped: `bReturn` stays true and `HistFlag` is left as
    /// it was. Returns false on a failed command, and true otherwise.
    /// </summary>
    bool SaveData()
    {
        SqlCommand cmd;
        bool bReturn = true;

        string strChgID = "";
        if (ViewState["sys_change_id"] != null)
        {
            strChgID = ViewState["sys_change_id"].ToString();
        }

        if (strChgID == "")
        {
            string strSQL = "Select Top 50 * From [change] order by sys_change_id desc";
            DataSet ds = LayUtilDA.GetDSSQL(strSQL);

            bool bOK = true;

            if (ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    string strChkDate = row["sys_chk_changedate"].ToString();

                    // Both sides are strings in the current culture's date format, so a match
                    // needs identical text down to that format's precision.
                    if (strChkDate == Convert.ToString(DateTime.Now))
                    {
                        bOK = false;
                        break;
                    }
                }
            }

            if (bOK)
            {
                cmd = GetInsCmd();
                // The identity is read in the same batch so that `SCOPE_IDENTITY` returns this
                // insert's id. It comes back through a BigInt output parameter and is kept in
                // `strNewChangeId` for the later steps.
                cmd.CommandText += "; SET @sys_new_change_id = SCOPE_IDENTITY()";
                cmd.Parameters.Add("@sys_new_change_id", SqlDbType.BigInt).Direction = ParameterDirection.Output;
                bReturn = LayUtilDA.RunSqlCmd(cmd);
                strNewChangeId = Convert.ToString(cmd.Parameters["@sys_new_change_id"].Value);
                strChgID = strNewChangeId;
                HistFlag = true;
            }
        }
        else
        {
            cmd = GetUpdCmd();
            bReturn = LayUtilDA.RunSqlCmd(cmd);
            HistFlag = true;
        }

        // A failed save returns at once, so the IT services, assets and request/problem links
        // below are written only after a successful save; a save that inserted nothing writes none.
        if (!bReturn)
        {
            ShowMsg("Failed to Save data.");
            return false;
        }
        // Without `HistFlag`, services, assets and links are not written, yet the method still
        // reports success.
        if (!HistFlag)
            return true;

        // These run only after the main row exists, so a new change can use the id held in
        // `strNewChangeId`.
        SaveItService();
        SaveAssets();
        // For a change raised from a request or problem, the change's own ID is linked (for a new
        // change the one its insert returned). Removing any existing link before adding it keeps
        // the link from being doubled.
        if (LayUtil.IsNumeric(ViewState["newfromreq"].ToString()))
        {
            string sys_change_id = strChgID;
            string strRequestId = ViewState["newfromreq"].ToString();
            RequestDA.DeLinkReq2Change(strRequestId, sys_change_id);
            RequestDA.LinkReq2Change(strRequestId, sys_change_id);

            // The audit entry records the link text with the session user and the current time.
            RequestDA.InsReqAudit(
                sys_change_id,
                DateTime.Now,
                System.Convert.ToString(Session["User"]),
                "Link to RequestId: " + strRequestId, "", "", "");
        }
        else if (LayUtil.IsNumeric(ViewState["newfromproblem"].ToString()))
        {
            string sys_change_id = strChgID;
            string strProblemId = ViewState["newfromproblem"].ToString();
            ProblemDA.DeLinkProblem2Change(strProblemId, sys_change_id);
            ProblemDA.LinkProblem2Change(strProblemId, sys_change_id);

            ProblemDA.InsProblemAudit(
                sys_change_id,
                DateTime.Now,
                System.Convert.ToString(Session["User"]),
                "Link to ProblemId: " + strProblemId, "", "", "");
        }

        return bReturn;
    }

    /// <summary>
    /// On a new record the target is the ID SaveData's insert returned. On an existing one, the
    /// assets are cleared and then rewritten from the list box, so the list box contents replace
    /// the stored set.
    /// </summary>
    bool SaveAssets()
    {
        // With no asset control on the form, stored assets are left unchanged.
        if (htCtrl["sys_assetsaffected"] == null)
            return true;

        string strChangeID = ViewState["sys_change_id"].ToString();

        if (strChangeID == "")
        {
            strChangeID = strNewChangeId;
        }
        else
        {
            ChangeDA.ClearAssets(strChangeID);
        }

        RadListBox lb = (RadListBox)phCtrls.FindControl("lbsys_assetsaffected");
        if (lb != null)
        {
            for (int i = 0; i < lb.Items.Count; i++)
            {
                // Each list item's `Text` and `Value` are both stored for the asset.
                ChangeDA.InsAssets(strChangeID, lb.Items[i].Text,
                    lb.Items[i].Value);
            }
        }

        return true;
    }
    /// <summary>
    /// Same flow as `SaveAssets` for IT services: a form without the control leaves them unchanged.
    /// An existing change is cleared first and then refilled from the list box. Only each item's
    /// `Value` is stored.
    /// </summary>
    bool SaveItService()
    {
        if (htCtrl["sys_itservice"] == null)
            return true;

        // `ViewState["sys_change_id"]` must exist here, because `ToString` is called on it without
        // a null check.
        string strChangeID = ViewState["sys_change_id"].ToString();

        if (strChangeID == "")
        {
            strChangeID = strNewChangeId;
        }
        else
        {
            ChangeDA.ClearItServices(strChangeID);
        }

        RadListBox lb = (RadListBox)phCtrls.FindControl("lbsys_itservice");
        if (lb != null)
        {
            for (int i = 0; i < lb.Items.Count; i++)
            {
                ChangeDA.InsItServices(strChangeID, lb.Items[i].Value);
            }
        }

        return true;
    }

    /// <summary>
    /// Runs after a successful save. It writes an audit row per field, "Edited" for changed fields
    /// on an existing change or "Created" for filled fields on a new one. It then sends assignment,
    /// approval-status and CAB-group emails when their settings are "true", and moves attachments
    /// from a source mail. Returns false only when the attachment copy fails.
    /// </summary>
    bool ProcessUpdChange()
    {
        bool bNew = false;
        string sys_change_id = "";

        if (ViewState["sys_change_id"] != null)
        {
            sys_change_id = ViewState["sys_change_id"].ToString();
        }

        // A new change takes the ID SaveData's insert returned. That ID is stored in ViewState so
        // later postbacks update instead of inserting again.
        if (sys_change_id == "")
        {
            bNew = true;
            sys_change_id = strNewChangeId;
            ViewState["sys_change_id"] = sys_change_id;
        }

        // When this setting is "true", long text values are audited in full instead of being
        // replaced by a placeholder.
        string strFullAuditFlag = SysDA.GetSettingValue(
            "securityauditproblemdescfull", Application).ToLower();

        if (!bNew)
        {
            //update
            foreach (object node in xmlForm.DocumentElement.ChildNodes)
            {
                XmlElement child = (XmlElement)node;
                // The filter ignores case and accepts any "field" or "sys_" name, which is broader
                // than the case-sensitive filter in `CheckInput`.
                if ((child.Name.Length < 5 ||
                    child.Name.Substring(0, 5).ToLower() != "field") &&
                    (child.Name.Length < 4 ||
                    child.Name.Substring(0, 4).ToLower() != "sys_"))
                {
                    continue;
                }

                // The old value comes from `GetValue` and the new one from `GetUserInput`. They
                // are compared as strings, so any textual difference counts as a change.
                string strOldValue = GetValue(child.InnerText);
                string strNewValue = GetUserInput(child);

                if (strOldValue != strNewValue)
                {
                    if (htCols[child.InnerText] != null)
                    {
                        if (htCols[child.InnerText].ToString() == "Text")
                        {
                            // Text longer than the column size is audited as a placeholder unless
                            // full auditing is on. `htColSize` must have an entry for the column,
                            // or `int.Parse` fails.
                            if (strNewValue.Length >
                                int.Parse(htColSize[child.InnerText].ToString()) &&
                                strFullAuditFlag != "true")
                            {
                                strNewValue = "(Large Text Field Edit)";
                            }
                        }
                        else if (htCols[child.InnerText].ToString() == "DateTime")
                        {
                            // Two DateTime strings that parse to the same moment are not audited,
                            // even when their text differs, for example through formatting.
                            if (strOldValue != "" && strNewValue != "" &&
                                DateTime.Compare(DateTime.Parse(strOldValue),
                                DateTime.Parse(strNewValue)) == 0)
                            {
                                continue;
                            }
                        }
                    }
                    ChangeDA.InsChangeAudit(
                        sys_change_id,
                        DateTime.Now,
                        Session["User"].ToString(),
                        "'Edited'", child.InnerText, strOldValue, strNewValue);
                }
            }
        }
        else
        {
            //new
            foreach (object node in xmlForm.DocumentElement.ChildNodes)
            {
                XmlElement child = (XmlElement)node;
                if ((child.Name.Length < 5 ||
                    child.Name.Substring(0, 5).ToLower() != "field") &&
                    (child.Name.Length < 4 ||
                    child.Name.Substring(0, 4).ToLower() != "sys_"))
                {
                    continue;
                }

                // For a new change, the old value is recorded as "<NULL>". Empty fields are
                // skipped, and no date comparison is made.
                string strOldValue = "<NULL>";
                string strNewValue = GetUserInput(child);
                if (strNewValue == "")
                {
                    continue;
                }

                if (htCols[child.InnerText] != null)
                {
                    if (htCols[child.InnerText].ToString() == "Text")
                    {
                        if (strNewValue.Length >
                            int.Parse(htColSize[child.InnerText].ToString()) &&
                            strFullAuditFlag != "true")
                        {
                            strNewValue = "(Large Text Field Edit)";
                        }
                    }
                }

                ChangeDA.InsChangeAudit(
                    sys_change_id,
                    DateTime.Now,
                    Session["User"].ToString(),
                    "'Created'", child.InnerText, strOldValue, strNewValue);
            }
        }

        // On a new change the old values are forced to "", so any non-empty assignee or group
        // counts as a change and can trigger email.
        string strOldAssignedTo = GetValue("sys_assignedto");
        string strNewAssignedTo = GetUserInputText("sys_assignedto");
        string strOldAssignedToGroup = GetValue("sys_assignedtoanalgroup");
        string strNewAssignedToGroup = GetUserInputText("sys_assignedtoanalgroup");

        if (bNew)
        {
            strOldAssignedTo = "";
            strOldAssignedToGroup = "";
        }

        if (strOldAssignedTo != strNewAssignedTo ||
            strOldAssignedToGroup != strNewAssignedToGroup)
        {
            if (SysDA.GetSettingValue("appemailchangeassignuserflag", Application) == "true")
            {
                if (strOldAssignedTo != strNewAssignedTo)
                {
                    // Only the new individual assignee is mailed, and only when that user has a
                    // non-empty email address. The current session user is passed as the signature
                    // when the signature setting is "true".
                    DataSet dsUser = UserDA.GetUserInfo(strNewAssignedTo);
                    if (dsUser != null && dsUser.Tables.Count > 0 &&
                        dsUser.Tables[0].Rows.Count > 0)
                    {
                        string strEmail = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                        if (strEmail != "")
                        {
                            string sys_AppDocUrlFlagsignatureUserId = "";
                            if (SysDA.GetSettingValue("appemailchangeassignuserflagsignature", Application) == "true")
                            {
                                sys_AppDocUrlFlagsignatureUserId = Session["User"].ToString();
                            }

                            LayUtil.SendOutEmail(Application, "change_assign_user",
                                strEmail, strNewAssignedTo, "", "change", sys_change_id, "", ChangeDA.GetChgMailCmd(sys_change_id), sys_AppDocUrlFlagsignatureUserId
                                );
                        }
                    }
                }
            }
            if (SysDA.GetSettingValue("appemailchangeassignusergroupflag", Application) == "true")
            {
                if (strOldAssignedToGroup != strNewAssignedToGroup)
                {
                    string strEmail = "";
                    DataSet dsUser;

                    // With no individual assignee, each member returned for the new group is
                    // mailed. Otherwise `GetReqGrpEMail` is called with "" and whoever it returns
                    // is mailed.
                    if (SysDA.GetSettingValue("appemailchangeassignusergroupflag", Application) == "true" && strNewAssignedTo == "")
                    {
                        dsUser = RequestDA.GetReqGrpEMail(strNewAssignedToGroup);
                    }
                    else
                    {
                        dsUser = RequestDA.GetReqGrpEMail("");
                    }
                    
                    
                    if (dsUser != null && dsUser.Tables.Count > 0 &&
                        dsUser.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in dsUser.Tables[0].Rows)
                        {
                            strEmail = row["sys_email"].ToString();
                            if (strEmail != "")
                            {
                                LayUtil.SendOutEmail(Application, "change_assign_usergroup",
                                    strEmail, row["sys_username"].ToString(), "", "change", sys_change_id, "", ChangeDA.GetChgMailCmd(sys_change_id)
                                    );
                            }
                        }
                    }
                }
            }
        }

        if (SysDA.GetSettingValue("appemailchangeapprovalstatusflag", Application) == "true")
        {
            string strOld = GetValue("sys_approval_status");
            // The approval status is compared between the stored value and the drop-down. On a
            // change, the requester is mailed if they have an email address.
            string strNew = GetUserInputDD("sys_approval_status");

            if (strOld != strNew)
            {
                string strRequestedBy = GetUserInputText("sys_requestedby");

                if (strRequestedBy != "")
                {

                    DataSet dsUser = UserDA.GetUserInfo(strRequestedBy);
                    if (dsUser != null && dsUser.Tables.Count > 0 &&
                        dsUser.Tables[0].Rows.Count > 0)
                    {
                        string strEmail = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                        if (strEmail != "")
                        {
                            LayUtil.SendOutEmail(Application, "change_approvalstatus_requestedby",
                                strEmail, strRequestedBy, "", "change", sys_change_id, "", ChangeDA.GetChgMailCmd(sys_change_id)
                                );
                        }
                    }
                }
            }
        }

        if (SysDA.GetSettingValue("appemailchangeassigncabgroupflag", Application) == "true")
        {
            string strOld = GetValue("sys_assignedtocabgroup");
            string strNew = GetUserInputText("sys_assignedtocabgroup");

            if (strOld != strNew)
            {
                string strEmail = "";
                // Each member returned for the new CAB group who has an email address is mailed.
                DataSet dsUser = ChangeDA.GetCabGrpEmail(strNew);

                if (dsUser != null && dsUser.Tables.Count > 0 &&
                    dsUser.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dsUser.Tables[0].Rows)
                    {
                        strEmail = row["sys_email"].ToString();
                        if (strEmail != "")
                        {
                            LayUtil.SendOutEmail(Application, "change_assign_cabgroup",
                                strEmail, row["sys_username"].ToString(), "", "change", sys_change_id, "", ChangeDA.GetChgMailCmd(sys_change_id)
                                );
                        }
                    }
                }
            }
        }

        // A numeric mail id means the change came from a mail. Its attachments are copied, and the
        // mail is deleted only when the copy succeeds. On failure the change row and audit rows
        // are already saved, and false is returned.
        string strMailID = this.ViewState["sys_mail_id"].ToString();
        if (LayUtil.IsNumeric(strMailID))
        {
            if (ChangeDA.CopyAttachFrmMail(strMailID, sys_change_id))
            {
                MailDA.DelMailIn(strMailID);
            }
            else
            {
                ShowMsg("Failed to copy all attachements!");
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Top-level save. `CheckBusinessRule` runs before `CheckInput`, so every value read through
    /// `GetUserInput` reflects the business-rule state. Returns false when validation fails, when
    /// `SaveData` fails, or when `HistFlag` is not set after saving. Otherwise it returns the
    /// result of `ProcessUpdChange`.
    /// </summary>
    bool SaveChangeData()
    {
        CheckBusinessRule();

        if (!CheckInput())
            return false;

        if (SaveData())
        {
            // When the save succeeds but `HistFlag` is not set, for instance when the
            // duplicate-time guard skipped the insert, this method falls through and returns
            // false.
            if (HistFlag)
            {
               return ProcessUpdChange();
            }
        }

        return false;
    }
}
