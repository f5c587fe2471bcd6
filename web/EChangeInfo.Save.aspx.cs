/*
 * Collects what the user entered on the change form, validates it, and writes it to the change
 * table as an INSERT or UPDATE. After the write it records audit rows, sends assignment and
 * approval emails, and moves attachments from an incoming mail. The XML form definition in xmlForm
 * drives every pass: each child element's Name forms control IDs (behind prefixes such as text,
 * dd, datepicker or html), its InnerText names the column, and htCols and htColSize give that
 * column's type and size. SaveChangeData is the entry point and runs CheckBusinessRule,
 * CheckInput, SaveData and ProcessUpdChange in that order. An empty sys_change_id in ViewState
 * marks a new record; SaveData stores the identity its insert returns in strNewChangeId, and
 * SaveItService, SaveAssets and ProcessUpdChange then use it as the key.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Xml;
using Telerik.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;

public partial class EChangeInfo : System.Web.UI.Page
{    
    /// <summary>
    /// Treats every form node as editable: the node is not inspected and the result is always
    /// false.
    /// </summary>
    private bool UserReadOnly(XmlElement node)
    {
        return false;
    }
    /// <summary>
    /// Puts the text in lbMsg and opens dialogMsg in its normal, centred state so the message shows
    /// after the postback. The validation and save methods call it just before they return false.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
       lbMsg.Text=strMsg; 
       dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
       dialogMsg.MaintainLocationOnScroll = false;
       dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;			
    }
    /// <summary>
    /// Reads a field's current value as text when only its column name is known. A business-rule
    /// value comes first, then the six fields held in hidden ...H controls, then a TextBox whose ID
    /// is "text" plus the element name mapped in htChildName. If that TextBox is not on the page,
    /// the value from GetValue is returned. A column with no htChildName entry yields an empty
    /// string.
    /// </summary>
    private string GetUserInputText(string strField)
    {
        // The rule value is used only when the field also has a control node in htCtrlNode and
        // IgnoreBRVal does not exclude that node.
        if (bRule && htBRVal != null && htBRVal[strField] != null && htCtrlNode[strField] != null && !IgnoreBRVal((XmlElement)htCtrlNode[strField]))
        {
            return htBRVal[strField].ToString();
        }    
        string strRet = "";    
        // The generated controls live in the phCtrls placeholder, so each FindControl call below
        // searches inside it.
        Control frm = (Control)phCtrls;            
        if (strField == "sys_assignedto")
        {
          return sys_assignedtoH.Text;      
        }
        else if (strField== "sys_requestedby")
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
        
        // htChildName maps a column name to the element name used in control IDs; for example, a
        // column mapped to field3 is looked up as textfield3.
        if (htChildName[strField] != null)
        {                                
            TextBox txtT = (TextBox)frm.FindControl("text" + htChildName[strField].ToString());       
            if (txtT != null)
            {
                strRet = txtT.Text;
            }
            else
            {
                // Falling back to GetValue means a field not rendered on this form reports the
                // value GetValue gives rather than an empty string.
                strRet = GetValue(strField);
            }   
        }
        return strRet;
    }
    /// <summary>
    /// Uses the same precedence as GetUserInputText, but reads the selected Value of a WebDropDown
    /// whose ID is "dd" plus the mapped element name. A missing dropdown, or one with nothing
    /// selected, falls back to GetValue. ProcessUpdChange uses this for sys_approval_status.
    /// </summary>
    private string GetUserInputDD(string strField)
    {
        if (bRule && htBRVal != null && htBRVal[strField] != null && htCtrlNode[strField] != null && !IgnoreBRVal((XmlElement)htCtrlNode[strField]))
        {
            return htBRVal[strField].ToString();
        }
        string strRet = "";
        Control frm = (Control)phCtrls;       
        if (htChildName[strField] != null)
        {
            WebDropDown ddDD = (WebDropDown)frm.FindControl("dd" + htChildName[strField].ToString());       
            if (ddDD != null && ddDD.SelectedItem != null)
            {
                strRet = ddDD.SelectedItem.Value;
            }
            else
            {
                strRet = GetValue(strField);
            }   
        }
        
        return strRet;
    }
    /// <summary>
    /// Uses the same precedence again for a WebDatePicker whose ID is "datepicker" plus the mapped
    /// element name. Non-empty picker text is replaced by the picker's Value converted to a string,
    /// while empty text is returned as it is. A missing picker falls back to GetValue.
    /// </summary>
    private string GetUserInputDate(string strField)
    {
        if (bRule && htBRVal != null && htBRVal[strField] != null && htCtrlNode[strField] != null && !IgnoreBRVal((XmlElement)htCtrlNode[strField]))
        {
            return htBRVal[strField].ToString();
        }
        string strRet = "";
        Control frm = (Control)phCtrls;       
        if (htChildName[strField] != null)
        {
            WebDatePicker dtDate = (WebDatePicker)frm.FindControl("datepicker" + htChildName[strField].ToString());       
            if (dtDate != null)
            {
                if (dtDate.Text!="")
                {
                    strRet = Convert.ToString(dtDate.Value);
                }
                else
                {
                    strRet = dtDate.Text;
                }
            }
            else
            {
                strRet = GetValue(strField);
            }   
        }
        return strRet;
    }
    /// <summary>
    /// The main reader used by validation, SQL building and auditing. The checks run in this order:
    /// a business-rule value, the six hidden ...H controls, an empty string for columns absent from
    /// htCols, and finally a control chosen by element prefix and column type. Unlike the other
    /// readers it never falls back to GetValue, so a missing control yields an empty string.
    /// </summary>
    private string GetUserInput(XmlElement child)
    {
        string strField = child.InnerText;
        if (bRule && htBRVal != null && htBRVal[strField] != null && !IgnoreBRVal(child))
        {
            return htBRVal[strField].ToString();
        }
        if (strField == "sys_assignedto")
        {
            return sys_assignedtoH.Text;
        }
        else if (strField == "sys_requestedby")
        {
            return sys_requestedbyH.Text;   
        }
        else if (strField == "sys_assignedtoanalgroup")
        {
           return sys_assignedtoanalgroupH.Text;
        }        
        else if (strField == "sys_assignedtocabgroup")
        {
            return sys_assignedtocabgroupH.Text;
        }
        else if (strField == "sys_change_requesttype")
        {
            return sys_change_requesttypeH.Text;
        }
        else if (strField == "sys_siteid")
        {
            return sys_siteidH.Text;
        }

        // Returning here also guarantees that the htCols lookup in the DateTime test further down
        // is never null.
        if (htCols[child.InnerText]==null)
        {
            return "";
        }

        string strRet = "";
        Control frm = (Control)phCtrls;       

        // Element names starting with field (case-insensitive) are user-defined fields. They are
        // read from a dropdown for fieldc, from a RadEditor when htmleditor is "true", from a date
        // picker for DateTime columns, and from a TextBox otherwise.
        if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
        {            
            // This test runs before the htmleditor and type tests, so a fieldc element is always
            // read from a dropdown, even if its column is a DateTime.
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
            {
                WebDropDown ddDD = (WebDropDown)frm.FindControl("dd" + child.Name);       
                if (ddDD != null && ddDD.SelectedItem != null)
                {
                    strRet = ddDD.SelectedItem.Value;
                }
            }
            else if (child.GetAttribute("htmleditor") == "true")
            {                
                 RadEditor htmlBox = (RadEditor)frm.FindControl("html" + child.Name);       
                 if (htmlBox != null)
                 {
                    strRet = htmlBox.Content;
                 }
            }
            else if (htCols[child.InnerText].ToString() == "DateTime")
            {
                // Non-empty picker text is replaced by the picker's Value converted with
                // Convert.ToString; an empty picker returns its empty text.
                WebDatePicker dtDate = (WebDatePicker)frm.FindControl("datepicker" + child.Name);       
                if (dtDate != null)
                {
                    if (dtDate.Text!="")
                    {
                        strRet = Convert.ToString(dtDate.Value);
                    }
                    else
                    {
                        strRet = dtDate.Text;
                    }                    
                }
            }
            else
            {     
                TextBox txtT = (TextBox)frm.FindControl("text" + child.Name);       
                if (txtT != null)
                {
                    strRet = txtT.Text;    
                }
            }         
        }
        else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
        {            
            // These four long-text columns may be placed on a tab. With ontab "true", the control
            // is looked up inside the matching tab instead of the placeholder.
            if (child.InnerText == "sys_change_description" || child.InnerText == "sys_change_impact" || child.InnerText == "sys_change_implementation" || child.InnerText == "sys_change_rollback")
            {
                if (child.GetAttribute("ontab") == "true")
                {
                    // When bShowTab is false, a field marked ontab is not searched for at all and
                    // yields an empty string.
                    if (bShowTab)
                    {
                        WebTab tabT = (WebTab)frm.FindControl("tabMain");
                        if (tabT != null)
                        {
                            foreach (ContentTabItem tabItem in tabT.Tabs)
                            {
                                // A tab is matched when its ImageAltText holds the element name,
                                // and the loop stops at the first match.
                                if (tabItem.ImageAltText == child.Name)
                                {                                    
                                    if (child.GetAttribute("htmleditor") == "true")
                                    {                
                                        RadEditor htmlBox = (RadEditor)tabItem.FindControl("html" + child.Name);       
                                        if (htmlBox != null)
                                        {
                                            strRet = htmlBox.Content;
                                        }
                                    }
                                    else
                                    {
                                        TextBox txtT = (TextBox)tabItem.FindControl("text" + child.Name);       
                                        if (txtT != null)
                                        {
                                            strRet = txtT.Text;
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
                         RadEditor htmlBox = (RadEditor)frm.FindControl("html" + child.Name);       
                         if (htmlBox != null)
                         {
                            strRet = htmlBox.Content;
                         }
                    }
                    else
                    {
                        TextBox txtT = (TextBox)frm.FindControl("text" + child.Name);       
                        if (txtT != null)
                        {
                            strRet = txtT.Text;
                        }
                    }                                
                }                      
            }                                               
            else if (child.InnerText == "sys_approval_status")
            {   
                // The approval status is the selected dropdown Value; a missing dropdown or an
                // empty selection yields an empty string.
                WebDropDown ddDD = (WebDropDown)frm.FindControl("dd" + child.Name);       
                if (ddDD != null && ddDD.SelectedItem != null)
                {
                    strRet = ddDD.SelectedItem.Value;  
                }
            }
            else if (child.InnerText == "sys_change_type" || child.InnerText == "sys_impact"
                || child.InnerText == "sys_urgency")
            {   
                // These three columns are also read from a dropdown's selected Value, and give an
                // empty string when nothing is selected.
                WebDropDown ddDD = (WebDropDown)frm.FindControl("dd" + child.Name);       
                if (ddDD != null && ddDD.SelectedItem != null)
                {
                    strRet = ddDD.SelectedItem.Value;    
                }
            }        
            else if (child.InnerText == "sys_changedate" || child.InnerText == "sys_startdate"
                 || child.InnerText == "sys_finishdate" || child.InnerText == "sys_completedate")
            {
                WebDatePicker dtDate = (WebDatePicker)frm.FindControl("datepicker" + child.Name);       
                if (dtDate != null)
                {
                    // An empty id in ViewState marks a new record. Existing records, and dates other
                    // than sys_changedate on a new record, are converted to UTC only when the
                    // applocaltime setting is "true"; on a new record sys_changedate is always moved
                    // back by the session's UtcTimeset minutes. For example, 10:00 with an offset of 60 gives 09:00.
                    string strPrm="";
                    // The ViewState entry must exist here; it is empty for a new record, and a
                    // missing entry makes ToString throw.
                    strPrm=ViewState["sys_change_id"].ToString();
                    // Convert.ToInt32 turns a missing session value into 0, which leaves every
                    // time unshifted.
                    int UtcSetting=Convert.ToInt32(Session["UtcTimeset"]);  
                    if (strPrm!="" || child.InnerText!="sys_changedate")
                    {
                        if (dtDate.Text!="")
                        {
                            strRet = Convert.ToString(dtDate.Value);
                        }
                        else
                        {
                            strRet = dtDate.Text;
                        }
                        if (SysDA.GetSettingValue("applocaltime",Application)=="true"   && strRet!="")
                        {                            
                            // The shifted time is turned back into a string, so GetInsCmd and
                            // GetUpdCmd parse it again before binding.
                            DateTime time2=Convert.ToDateTime(strRet);
                            time2=time2.AddMinutes(-UtcSetting);
                            strRet=Convert.ToString(time2);
                        }
                    }
                    else if (child.InnerText=="sys_changedate")
                    {
                        if (dtDate.Text!="")
                        {
                            DateTime time2 = Convert.ToDateTime(dtDate.Value).AddMinutes(-UtcSetting);
                            strRet = Convert.ToString(time2);
                        }
                        else
                        {
                            strRet = dtDate.Text;
                        }                        
                    }
                }
            }
            else if (child.GetAttribute("htmleditor") == "true")
            {          
                RadEditor htmlBox = (RadEditor)frm.FindControl("html" + child.Name);       
                if (htmlBox != null)
                {
                    strRet = htmlBox.Content;
                }
            }
            else
            {                   
                // Every remaining sys_ column is read from a TextBox whose ID is "text" plus the
                // element name.
                TextBox txtT = (TextBox)frm.FindControl("text" + child.Name);       
                if (txtT != null)
                {
                    strRet = txtT.Text;
                }
            }
                       
        }
        // Elements whose names start with neither field nor sys_ fall through to here with an
        // empty string.
        return strRet;
    }
    
    /// <summary>
    /// Validates the form elements in document order and stops at the first failure, after showing
    /// its message through ShowMsg. Only elements named sys_field... or field... (case-sensitive
    /// here, unlike GetUserInput) whose column has an htCols type are checked. Other elements are
    /// still read, and the value of the sys_change_id element is copied into strNewPK.
    /// </summary>
    private bool CheckInput()
    {        
        string strTmp;
        string strCaption;
        string strType;
        string strSize;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            strTmp = GetUserInput(child);
            // The message names the caption attribute when it is present and non-empty, and
            // otherwise the column name.
            strCaption = !string.IsNullOrEmpty(child.GetAttribute("caption")) ? child.GetAttribute("caption") : child.InnerText;            
            if (child.InnerText == "sys_change_id")
            {
                strNewPK = strTmp;
            }
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field") )                                                  
            {
                if (htCols[child.InnerText] != null)
            {
                strType = htCols[child.InnerText].ToString();
                    // For Integer columns, sys_change_timespent must pass CheckDuration. Any other
                    // value must pass IsNumeric and parse as an Int32 within ±10,000,000. For
                    // example, 12000000 parses but fails the range, and any value int.TryParse
                    // rejects, even after passing IsNumeric, also gets the range message.
                    if (strType == "Integer")
                    {
                   if (child.InnerText == "sys_change_timespent")
                   {
                       if (strTmp != "" && !CheckDuration(strTmp))
                       {
                           ShowMsg("You must enter a valid duration (format specified in settings) in the \"" + strCaption + "\" field.");
                           return false;
                       }
                   }
                   else
                   {
                       // Empty values and the sys_change_id column skip the numeric checks.
                       if (strTmp != "" && child.InnerText != "sys_change_id")
                       {
                           if (!LayUtil.IsNumeric(strTmp))
                           {
                               ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                               return false;
                           }

                           int iValue;

                           if (!int.TryParse(strTmp, out iValue) || iValue > 10000000 || iValue < -10000000)
                           {
                               ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the \"" + strCaption + "\" field.");
                               return false;
                           }
                       }
                   }
                       
                    }
                    else if (strType == "Decimal")
                    {
                   // Decimal columns only need to pass IsNumeric; there is no range limit.
                   if (strTmp != "")
                   {
                       if (!LayUtil.IsNumeric(strTmp))
                       {                           
                           ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                           return false;
                       }
                   }                              
                    }
                    else if (strType == "DateTime")
                    {

                    }
                    else if (strType == "Text")
                    {                        
                       // Length is checked only when htColSize gives a numeric size. For example,
                       // with a size of 50, a 51-character entry is rejected.
                       strSize = "";
                   if (htColSize[child.InnerText] != null)
                   {
                       strSize = htColSize[child.InnerText].ToString();                               
                   }

                   if (LayUtil.IsNumeric(strSize))
                   {
                       if (strTmp.Length > int.Parse(strSize))
                       {
                           ShowMsg("You can only enter a maximum of " +
                                  strSize + " characters in the \"" + strCaption + "\" field.");
                           return false;
                       }
                   }                       
                    }
               // The required check runs after the type checks and applies to every type, but only
               // to elements that passed the field/sys_field and htCols filter above.
               if (child.GetAttribute("userreq") == "true")
               {
                   if (strTmp == "")
                   {
                       ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
                       return false;
                   }
               }
            }
        }                
        } 
        // Reached only when no element failed.
        return true;  
    }
    
    /// <summary>
    /// Builds a parameterised INSERT into the change table. sys_change_status always comes first,
    /// taken from the appdefaultstatuschg application value. Then each field/sys_field element with
    /// an htCols type adds its column, except sys_change_id, sys_itservice and sys_assetsaffected.
    /// The last two are saved separately by SaveItService and SaveAssets. An empty input becomes a
    /// literal NULL with no parameter.
    /// </summary>
    private SqlCommand GetInsCmd()
    {
        SqlCommand cm = new SqlCommand();
        cm.CommandText = "";
        cm.CommandType = CommandType.Text;
        SqlParameter param;
        string cmdText = "";
        // The fixed column and value lists already end in a comma, so the first form column
        // follows directly and only later ones get a separating comma. For example, element field2
        // for column colA with value x adds [colA] and @field2.
        bool bFirst = true;
        cmdText = "INSERT INTO change(sys_change_status,";
        string valText = " VALUES(@sys_change_status,";
        param = new SqlParameter();
        param.ParameterName = "@sys_change_status";
        param.Direction = ParameterDirection.Input;
        param.Value = Application["appdefaultstatuschg"].ToString();
        cm.Parameters.Add(param);
        string strTmp;  
        DateTime dt;        
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            if (child.InnerText != "sys_change_id" && child.InnerText!="sys_itservice" && child.InnerText!="sys_assetsaffected" && htCols[child.InnerText] != null)
            {
                strTmp = GetUserInput(child);
                // The duration that CheckInput accepted through CheckDuration is converted by
                // RequestDA.Time2Mins before it is bound.
                if (child.InnerText == "sys_change_timespent")
                {
                    if (strTmp != "")
                    {
                        strTmp = RequestDA.Time2Mins(strTmp);
                    }
                }
                // Only elements whose names start with sys_field or field become columns; all
                // others are skipped even though their input was read.
                if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field") )                                                  
                {            
                    if (!bFirst)
                    {
                        cmdText += ",";
                        valText += ",";
                    }
                    bFirst = false;
                    cmdText = cmdText + "[" + child.InnerText + "]";                                    
                    // An empty input is written as the NULL keyword, so no parameter is created
                    // for it.
                    if (strTmp == "")
                    {
                        valText += "NULL";                    
                    }
                    else
                    {                                         
                        valText = valText + "@" + child.Name;
                        param = new SqlParameter();
                        param.ParameterName = "@" + child.Name;
                        param.Direction = ParameterDirection.Input;
                        // Date values are parsed with DateTime.Parse in the current culture, and
                        // text that does not parse throws FormatException. A parsed
                        // DateTime.MinValue is bound as DBNull.
                        if (child.InnerText == "sys_changedate" || child.InnerText == "sys_startdate"
                             || child.InnerText == "sys_finishdate" || child.InnerText == "sys_completedate" || htCols[child.InnerText].ToString() == "DateTime")                    
                        {                            
                            dt = System.DateTime.Parse(strTmp);
                            if (dt > System.DateTime.MinValue)
                            {
                                param.Value = dt;    
                            }
                            else
                            {
                                param.Value = System.DBNull.Value;    
                            }                                                        
                        }
                        else
                        {
                            // All other values pass through LayUtil.RplTm with the application
                            // state before they are bound.
                            param.Value = LayUtil.RplTm(Application,strTmp);   
                        }                        
                        cm.Parameters.Add(param);                                                       
                    }                           
                }
            }
        }    
        // When the form has no sys_urgency control, the column is still written with the
        // appdefaulturgencychg setting, or NULL if that setting is empty. sys_impact below follows
        // the same rule with appdefaultimpactchg.
        if (htCtrl["sys_urgency"] == null)
        {
            string strDefaultVal = SysDA.GetSettingValue("appdefaulturgencychg", Application);
            cmdText += ",[sys_urgency]";
            if (strDefaultVal == "")
            {
                valText += ",NULL";
            }
            else
            {
                valText = valText + ",@sys_urgency";
                param = new SqlParameter();
                param.ParameterName = "@sys_urgency";
                param.Direction = ParameterDirection.Input;
                param.Value = strDefaultVal;
                cm.Parameters.Add(param);
            }
        }
        if (htCtrl["sys_impact"] == null)
        {
            string strDefaultVal = SysDA.GetSettingValue("appdefaultimpactchg", Application);
            cmdText += ",[sys_impact]";
            if (strDefaultVal == "")
            {
                valText += ",NULL";
            }
            else
            {
                valText = valText + ",@sys_impact";
                param = new SqlParameter();
                param.ParameterName = "@sys_impact";
                param.Direction = ParameterDirection.Input;
                param.Value = strDefaultVal;
                cm.Parameters.Add(param);
            }
        }
        // Both lists are closed here, giving INSERT INTO change(...) VALUES(...).
        cmdText = cmdText + ")" + valText + ")";
        cm.CommandText = cmdText;
        return cm;
    }
    
    private SqlCommand GetUpdCmd()
    {
        SqlCommand cm = new SqlCommand();
        cm.CommandText = "";
        cm.CommandType = CommandType.Text;
        SqlParameter param;
        string cmdText = "";
        bool bFirst = true;
        cmdText = "UPDATE [change] SET ";
        string strTmp; 
        DateTime dt;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            if (child.InnerText != "sys_change_id" && child.InnerText != "sys_itservice" && child.InnerText != "sys_assetsaffected" && htCols[child.InnerText] != null)
            {
                strTmp = GetUserInput(child);      
                if (child.InnerText == "sys_change_timespent")
                {
                    if (strTmp != "")
                    {
                        strTmp = RequestDA.Time2Mins(strTmp);
                    }
                }    
                if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field") )                                                  
                {            
                    // The first pair gets no leading comma, giving for example UPDATE [change] SET
                    // [colA]=@field2,[colB]=NULL WHERE ...
                    if (!bFirst)
                    {
                        cmdText += ",";
                    }
                    bFirst = false;
                    if (strTmp == "")
                    {
                        cmdText = cmdText + "[" + child.InnerText + "]" + "=NULL";                        
                    }
                    else
                    {
                        cmdText = cmdText + "[" + child.InnerText + "]" + "=" + "@" + child.Name;
                        param = new SqlParameter();
                        param.ParameterName = "@" + child.Name;
                        param.Direction = ParameterDirection.Input;
                        if (child.InnerText == "sys_changedate" || child.InnerText == "sys_startdate"
                             || child.InnerText == "sys_finishdate" || child.InnerText == "sys_completedate" || htCols[child.InnerText].ToString() == "DateTime")                    
                        {
                            dt = System.DateTime.Parse(strTmp);
                            if (dt > System.DateTime.MinValue)
                            {
                                param.Value = dt;
                            }
                            else
                            {
                                param.Value = System.DBNull.Value;
                            }                            
                        }
                        else
                        {
                            param.Value = LayUtil.RplTm(Application,strTmp);
                        }                        
                        cm.Parameters.Add(param);
                    }

                }                                
            }
        }		
        cmdText += " WHERE [sys_change_id]=@sys_change_id";
        param = new SqlParameter();
        param.ParameterName = "@sys_change_id";
        param.Direction = ParameterDirection.Input;
        // The key is bound as the string held in ViewState.
        param.Value = ViewState["sys_change_id"].ToString();
        cm.Parameters.Add(param);
        cm.CommandText = cmdText; 
        return cm;    
    }
	
    // The id of the change this page has just inserted, as the insert itself returned it.
    private string strNewChangeId = "";

    /// <summary>
    /// Chooses an INSERT when ViewState holds no sys_change_id (missing or empty) and an UPDATE
    /// otherwise, and runs it through LayUtilDA.RunSqlCmd. It then writes the service and asset
    /// lists and any source link. ViewState is not updated here, so for a new record later steps
    /// rely on strNewChangeId.
    /// </summary>
    private bool SaveData()
    {
        SqlCommand cm;
        string strPK="";
        if (ViewState["sys_change_id"] != null)
        {
            strPK = ViewState["sys_change_id"].ToString();
        }
        if (strPK == "")
        {
            cm = GetInsCmd();
            // SCOPE_IDENTITY is run in the same batch so it returns the identity created by this
            // insert, not one created in another scope such as a trigger. It is read back through
            // a BigInt output parameter.
            cm.CommandText += "; SET @sys_new_change_id = SCOPE_IDENTITY()";
            cm.Parameters.Add("@sys_new_change_id", SqlDbType.BigInt).Direction = ParameterDirection.Output;
        }
        else
        {
            cm = GetUpdCmd();
        }
        // A failed save shows a message and returns at once, so the service and asset lists and
        // the source links are written only after a successful save.
        bool ret = LayUtilDA.RunSqlCmd(cm);
        if (!ret)
        {
            ShowMsg("Failed to Save data.");
            return false;
        }
        if (strPK == "")
        {
            // The output parameter is read only after RunSqlCmd has reported success.
            strNewChangeId = Convert.ToString(cm.Parameters["@sys_new_change_id"].Value);
            strPK = strNewChangeId;
        }

        // Both list savers read ViewState, which is still empty for a new record, so they pick up
        // the strNewChangeId set just above.
        SaveItService();
        SaveAssets();

        // A change created from a request or problem is linked to it by its own id (for a new
        // change the one its insert returned), after any existing link between the two is removed
        // so the link is not duplicated. The request link takes priority over the problem link.
        if (LayUtil.IsNumeric(ViewState["newfromreq"].ToString()))
        {
            string strChg = strPK;
            string strReq = ViewState["newfromreq"].ToString();
            RequestDA.DeLinkReq2Change(strReq, strChg);
            RequestDA.LinkReq2Change(strReq, strChg);
        }
        else if (LayUtil.IsNumeric(ViewState["newfromproblem"].ToString()))
        {
            string strChg = strPK;
            string strPrm = ViewState["newfromproblem"].ToString();
            ProblemDA.DeLinkProblem2Change(strPrm, strChg);
            ProblemDA.LinkProblem2Change(strPrm, strChg);
        }
        // ret is always true at this point, because a failed save returned earlier.
        return ret;
    }
    
    /// <summary>
    /// Does nothing and reports success when the form has no sys_assetsaffected control. Each list
    /// item is stored with both its Text and its Value. If the list box is absent, an existing
    /// record is left with no asset rows after the clear.
    /// </summary>
    private bool SaveAssets()
    {
        if (htCtrl["sys_assetsaffected"] == null)
        {
           return true;
        }
        
        // For a new record the id is the one SaveData's insert returned; for an existing one its
        // asset rows are cleared first so the list box is written again in full.
        string strPK = ViewState["sys_change_id"].ToString();       
        if (strPK == "")
        {
           strPK = strNewChangeId;
        }
        else
        {
            ChangeDA.ClearAssets(strPK);
        }
        
        // The list box is found in the placeholder by the lb prefix plus the column name.
        RadListBox lb = (RadListBox)phCtrls.FindControl("lbsys_assetsaffected");
        if (lb != null)
        {
           for (int i=0;i<lb.Items.Count;i++)
           {
                ChangeDA.InsAssets(strPK,lb.Items[i].Text,lb.Items[i].Value);
           }
        }
        return true;
    }
    
    /// <summary>
    /// Follows the same pattern as SaveAssets for sys_itservice, but stores only each item's Value.
    /// It also reports success in every path.
    /// </summary>
    private bool SaveItService()
    {
        if (htCtrl["sys_itservice"] == null)
        {
           return true;
        }
        
        // As with assets, an existing record has its service rows cleared and rewritten from the
        // list box, while a new record uses the id SaveData's insert returned.
        string strPK = ViewState["sys_change_id"].ToString();       
        if (strPK == "")
        {
           strPK = strNewChangeId;
        }
        else
        {
            ChangeDA.ClearItServices(strPK);
        }
        
        RadListBox lb = (RadListBox)phCtrls.FindControl("lbsys_itservice");
        if (lb != null)
        {
           for (int i=0;i<lb.Items.Count;i++)
           {
                ChangeDA.InsItServices(strPK,lb.Items[i].Value);
           }
        }
        return true;
    }
    
    /// <summary>
    /// Runs after SaveData has written the record: it writes audit rows, sends notification emails
    /// and moves attachments from an incoming mail. Changes are found by comparing GetValue's
    /// result, taken as the original, with the current input. For a new record it first takes the
    /// id from strNewChangeId and stores it in ViewState. It returns false only when copying mail
    /// attachments fails.
    /// </summary>
    private bool ProcessUpdChange()
    {
        bool bNew = false;
        string strPK = "";
        if (ViewState["sys_change_id"] != null)
        {
            strPK = ViewState["sys_change_id"].ToString();
        }
        if (strPK == "")
        {
           bNew = true;
           // For a new record the id is the one SaveData's insert returned, and it is stored in
           // ViewState so later steps on this request treat the record as existing.
           strPK = strNewChangeId;
           ViewState["sys_change_id"] = strPK;
        }

        // When securityauditproblemdescfull is "true", long text is audited in full. Otherwise, a
        // Text value longer than its column size is audited as "(Large Text Field Edit)"; for
        // example, a 150-character entry in a size-100 column records that text.
        string page = SysDA.GetSettingValue("securityauditproblemdescfull", Application).ToLower();
        string strOrg;
        string strCur;

        // For an existing record, each field/sys_ element whose value differs from its original
        // gets an 'Edited' row, stamped with the server's current time and the session user.
        if (!bNew)  //Audit
        {
            foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
            {
                if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
                    || (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_"))
                {
                    strOrg = GetValue(child.InnerText);
                    strCur = GetUserInput(child);
                    if (strOrg != strCur)
                    {
                        if (htCols[child.InnerText] != null)
                        {
                            if (htCols[child.InnerText].ToString() == "Text")
                            {
                                if (strCur.Length > int.Parse(htColSize[child.InnerText].ToString()) && page != "true")
                                {
                                    strCur = "(Large Text Field Edit)";
                                }
                            }
                            else if (htCols[child.InnerText].ToString() == "DateTime")
                            {
                                // Date strings that differ only in format but parse to the same
                                // moment are skipped and not audited.
                                if (strOrg != "" && strCur != "")
                                {
                                    if (System.DateTime.Compare(System.DateTime.Parse(strOrg), System.DateTime.Parse(strCur)) == 0)
                                    {
                                        //no change
                                        continue;
                                    }
                                }
                            }
                        }

                        // The action is passed with its own single quotes, as 'Edited'.
                        ChangeDA.InsChangeAudit(strPK, System.DateTime.Now, Session["User"].ToString(), "'Edited'", child.InnerText, strOrg, strCur); 
                    }
                }
            }
        }
        else
        {
            // For a new record, every field/sys_ element with non-empty input gets a 'Created' row
            // with <NULL> as its original value; no date comparison is needed.
            foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
            {
                if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
                    || (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_"))
                {
                    strOrg = "<NULL>";
                    strCur = GetUserInput(child);
                    if (strCur != "")
                    {
                        if (htCols[child.InnerText] != null)
                        {
                            if (htCols[child.InnerText].ToString() == "Text")
                            {
                                if (strCur.Length > int.Parse(htColSize[child.InnerText].ToString()) && page != "true")
                                {
                                    strCur = "(Large Text Field Edit)";
                                }
                            }
                        }

                        ChangeDA.InsChangeAudit(strPK, System.DateTime.Now, Session["User"].ToString(), "'Created'", child.InnerText, strOrg, strCur);
                    }
                }
            }
        }      
   
   
        string strOrgEmail;
        string strCurEmail;
      
        string strOrgEmailGrp;
        string strCurEmailGrp;
      
        DataSet dsTmp;
        string strMailTmp;
      
        // Assignment changes are found by comparing the originals with the current hidden-control
        // values.
        strOrgEmail=GetValue("sys_assignedto");
        strCurEmail=GetUserInputText("sys_assignedto");
      
        strOrgEmailGrp = GetValue("sys_assignedtoanalgroup");
        strCurEmailGrp = GetUserInputText("sys_assignedtoanalgroup");
        
        // For a new record the originals are blanked, so any assignment counts as a change.
        if (bNew)
        {
            strOrgEmail = "";
            strOrgEmailGrp = "";
        }
        if ((strOrgEmail!=strCurEmail || strOrgEmailGrp!=strCurEmailGrp))
        {      
            // The user email is sent only when appemailchangeassignuserflag is "true" and the
            // assigned user changed. The address is the new assignee's sys_email, and the mail is
            // skipped when that is empty.
            if (SysDA.GetSettingValue("appemailchangeassignuserflag",Application)=="true" && strOrgEmail!=strCurEmail)
            {  
                dsTmp=UserDA.GetUserInfo(strCurEmail);
                if (dsTmp!=null && dsTmp.Tables.Count>0 && dsTmp.Tables[0].Rows.Count>0)
                {
                    strMailTmp=dsTmp.Tables[0].Rows[0]["sys_email"].ToString();
                    if (strMailTmp!="")
                    {   
                        string strAppEmailSignFlag="";
                        // The session user is passed as a signature only when the signature
                        // setting is "true"; otherwise an empty string is passed.
                        if (SysDA.GetSettingValue("appemailchangeassignuserflagsignature",Application)=="true")
                        {
                            strAppEmailSignFlag=Session["User"].ToString();
                        }    
                          
                        LayUtil.SendOutEmail(Application,"change_assign_user",strMailTmp,strCurEmail,"","change",strPK,"",ChangeDA.GetChgMailCmd(strPK),strAppEmailSignFlag);   
                    }
                }
            }
            if (SysDA.GetSettingValue("appemailchangeassignusergroupflag",Application)=="true" && strOrgEmailGrp!=strCurEmailGrp)
            {                 
              strMailTmp="";
              // When no user is assigned, the new group's addresses are fetched; when a user is
              // assigned, the lookup runs with an empty group. Every returned row with a non-empty
              // sys_email gets a change_assign_usergroup mail.
              if (SysDA.GetSettingValue("appemailchangeassignusergroupflag",Application)=="true"  && strCurEmail=="")
              {
                dsTmp = RequestDA.GetReqGrpEMail(strCurEmailGrp);                  
              }
              else
              {
                dsTmp = RequestDA.GetReqGrpEMail("");
              }
              if (dsTmp!=null && dsTmp.Tables.Count>0 &&  dsTmp.Tables[0].Rows.Count>0)
              { 
                    foreach (DataRow row in dsTmp.Tables[0].Rows)                             
                    {
                        strMailTmp=row["sys_email"].ToString();
                        if (strMailTmp!="")
                        {                                    
                            LayUtil.SendOutEmail(Application,"change_assign_usergroup",strMailTmp,row["sys_username"].ToString(),"","change",strPK,"",ChangeDA.GetChgMailCmd(strPK));
                        }
                    }
                }    
            }
        }           
        
        // When the approval-status setting is "true" and the status changed, the requester is
        // mailed at their sys_email, if the requester and that address are both non-empty.
        if (SysDA.GetSettingValue("appemailchangeapprovalstatusflag", Application) == "true")
        {
            strOrg = GetValue("sys_approval_status");
            strCur = GetUserInputDD("sys_approval_status");
            if (strOrg != strCur)
            {
                string reqby = GetUserInputText("sys_requestedby");
                if (reqby != "")
                {
                    DataSet ds = UserDA.GetUserInfo(reqby);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        string sEmail = ds.Tables[0].Rows[0]["sys_email"].ToString();
                        if (sEmail != "")
                        {
                            LayUtil.SendOutEmail(Application, "change_approvalstatus_requestedby", sEmail, reqby, "", "change", strPK, "", ChangeDA.GetChgMailCmd(strPK));
                        }
                    }
                }
            }
        }

        // When the CAB-group setting is "true" and the group changed, each row returned for the
        // new group with a non-empty sys_email is mailed.
        if (SysDA.GetSettingValue("appemailchangeassigncabgroupflag", Application) == "true")
        {
            strOrg = GetValue("sys_assignedtocabgroup");
            strCur = GetUserInputText("sys_assignedtocabgroup");
            if (strOrg != strCur)
            {
                
                DataSet ds = ChangeDA.GetCabGrpEmail(strCur);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        string sEmail = row["sys_email"].ToString();
                        if (sEmail != "")
                        {
                            LayUtil.SendOutEmail(Application, "change_assign_cabgroup", sEmail, row["sys_username"].ToString(), "", "change", strPK, "", ChangeDA.GetChgMailCmd(strPK));
                        }
                    }
                }                
            }
        }

        // A numeric sys_mail_id means the change came from an incoming mail. Its attachments are
        // copied to the change before the mail is deleted, so a failed copy keeps the mail and
        // returns false after the record is already saved.
        string strMailID = ViewState["sys_mail_id"].ToString();
        if (LayUtil.IsNumeric(strMailID))
        {
            if (!ChangeDA.CopyAttachFrmMail(strMailID, strPK))
            {
                ShowMsg("Failed to copy all attachements!");
                return false;
            }
            MailDA.DelMailIn(strMailID);
        }   
        return true;
    }
    
    /// <summary>
    /// The entry point for a save. CheckBusinessRule runs before CheckInput, and only valid input
    /// reaches SaveData. ProcessUpdChange runs only if SaveData succeeded, because &amp;&amp;
    /// short-circuits.
    /// </summary>
    private bool SaveChangeData()

    {
        CheckBusinessRule();
        
        if (!CheckInput())
        {                        
           return false;
        }        
             
        // A false from ProcessUpdChange comes after the record and its lists are already written,
        // and nothing here undoes them.
        if (SaveData() && ProcessUpdChange())
        {            
            return true;
        }

        return false;
    }
}
