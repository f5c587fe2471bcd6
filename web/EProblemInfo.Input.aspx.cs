/*
 * Reads the values a user entered for a problem record from controls built from an XML form
 * layout, checks them, and builds a parameterized INSERT into the problem table. The GetUserInput
 * methods resolve one field each, in this order: a business-rule value from htBRVal when bRule is
 * set and IgnoreBRVal allows it, then one of the hidden "H" text boxes for certain sys_ fields,
 * then a control in phCtrls found by a prefix ("text", "dd", "datepicker", "html") plus the layout
 * element name. CheckInput walks the children of xmlForm, checks each value against the column
 * types in htCols and the sizes in htColSize, and stops at the first error, which it shows through
 * ShowMsg. GetInsCmd walks the same elements to build the column list and the value list side by
 * side. It then adds defaults for urgency, impact and priority, and deadline dates worked out from
 * the priority's hour settings. ViewState["sys_problem_id"], Session["UtcTimeset"] and the
 * Application settings are read throughout.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using Telerik.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.GridControls;

public partial class EProblemInfo : System.Web.UI.Page
{
  /// <summary>
  /// Returns true only when the node has fieldreadonly="true" and one of its children whose name
  /// starts with "readonlyuser" (in any case) has a user attribute equal to Session["User"],
  /// ignoring case. It assumes Session["User"] is set, because ToString is called on it.
  /// </summary>
  private bool UserReadOnly(XmlElement node)
  {
    bool bResult = false;
    
    // bResult starts false and is set true only when the current user is listed.
    if (node.GetAttribute("fieldreadonly") == "true")
    {
      
      foreach (XmlNode child in node.ChildNodes)
      {
        // The length test guards Substring(0, 12), which would throw for shorter child names.
        if (child.Name.Length >= 12 && (child.Name.Substring(0, 12).ToLower() == "readonlyuser"))
        {
          if ((LayUtil.GetAttribute(child, "user").ToLower() == Session["User"].ToString().ToLower()))
          {
            bResult = true;
            // The first matching user settles the result, so later entries are not examined.
            break;
          }
        }
      }
    }
    
    return bResult;
  }
  
  /// <summary>
  /// Puts the text in lbMsg and opens dialogMsg centred. CheckInput stops after its first call, so
  /// the user sees one message per check.
  /// </summary>
  private void ShowMsg(string strMsg)
  {
    lbMsg.Text = strMsg;

    dialogMsg.WindowState = DialogWindowState.Normal;
    dialogMsg.MaintainLocationOnScroll = false;
    dialogMsg.InitialLocation = DialogWindowPosition.Centered;
  }
  
  /// <summary>
  /// Resolves a text-type field by column name. A business-rule value comes first, then the hidden
  /// boxes for six sys_ fields, then the "text" control, then GetValue. A column missing from
  /// htChildName yields "".
  /// </summary>
  private string GetUserInputText(string strField)
  {
    // A rule value replaces the user's entry only when the field also has a layout node in
    // htCtrlNode and IgnoreBRVal does not exclude that node.
    if (bRule && htBRVal != null && htBRVal[strField] != null && htCtrlNode[strField] != null && !IgnoreBRVal((XmlElement)htCtrlNode[strField]))
    {
      return htBRVal[strField].ToString();
    }
    
    string strResult = "";
    
    //get control
    
    Control pHolder = phCtrls;

    // These fields are held in hidden text boxes whose IDs end in "H", not in controls under
    // phCtrls.
    if (strField == "sys_siteid")
    {
      return sys_siteidH.Text;
    }
    else if (strField == "sys_requesttype_id")
    {
      return sys_requesttype_idH.Text;
    }
    else if (strField == "sys_solution_id")
    {
      return sys_solution_idH.Text;
    }
    else if (strField == "sys_assignedto")
    {
      return sys_assignedtoH.Text;
    }
    else if (strField == "sys_loggedby")
    {
      return sys_loggedbyH.Text;
    }
    else if (strField == "sys_assignedtoanalgroup")
    {
      return sys_assignedtoanalgroupH.Text;
    }    
    
    // htChildName maps a column name to its layout element name, and "text" plus that name is the
    // control ID. For example, element fieldX is read from control "textfieldX".
    if (htChildName[strField] != null)
    {
      TextBox tbTemp = (TextBox)pHolder.FindControl("text" + htChildName[strField].ToString());
      if (tbTemp != null)
      {
        strResult = tbTemp.Text;
      }
      else
      {
        // When no text box with that ID exists, the value comes from GetValue(strField) instead.
        strResult = GetValue(strField);
      }
    }    
    
    return strResult;
  }      
  
  /// <summary>
  /// Resolves a drop-down field by column name, with the same rule-value precedence as
  /// GetUserInputText, and falls back to GetValue.
  /// </summary>
  private string GetUserInputDD(string strField)
  {
    if (bRule)
    {
      // The empty branch covers one case: an existing problem is being edited, the priority
      // control is on the form, and apppopupwhenprioritychange is "true". There the rule value is
      // skipped, so the drop-down selection is read instead.
      if (strField == "sys_priority" && htCtrl["sys_priority"] != null && ViewState["sys_problem_id"].ToString() != "" &&
        SysDA.GetSettingValue("apppopupwhenprioritychange", Application) == "true")
      {

      }
      else if (htBRVal != null && htBRVal[strField] != null && htCtrlNode[strField] != null && !IgnoreBRVal((XmlElement)htCtrlNode[strField]))
      {
        return htBRVal[strField].ToString();
      }
    }
    
    string strResult = "";
    //get control
    
    Control pHolder = phCtrls;

    if (htChildName[strField] != null)
    {
      Infragistics.Web.UI.ListControls.WebDropDown ddTemp = (Infragistics.Web.UI.ListControls.WebDropDown)pHolder.FindControl("dd" + htChildName[strField].ToString());
      // A drop-down with no selected item is treated like a missing control and falls back to
      // GetValue.
      if (ddTemp != null && ddTemp.SelectedItem != null)
      {
        strResult = ddTemp.SelectedItem.Value;
      }
      else
      {
        strResult = GetValue(strField);
      }
    }  
    
    return strResult;
  }
  
  /// <summary>
  /// Resolves a date field by column name through the "datepicker" control, with the same
  /// rule-value precedence and GetValue fallback.
  /// </summary>
  private string GetUserInputDate(string strField)
  {
    if (bRule && htBRVal != null && htBRVal[strField] != null && htCtrlNode[strField] != null && !IgnoreBRVal((XmlElement)htCtrlNode[strField]))
    {
      return htBRVal[strField].ToString();
    }
    
    string strResult = "";
    //get control
    
    Control pHolder = phCtrls;

    if (htChildName[strField] != null)
    {
      Infragistics.Web.UI.EditorControls.WebDatePicker dtTemp = (Infragistics.Web.UI.EditorControls.WebDatePicker)pHolder.FindControl("datepicker" + htChildName[strField].ToString());
      if (dtTemp != null)
      {
        // Text is tested first, so an empty picker yields "". Otherwise the picker's Value is
        // turned into a string with Convert.ToString.
        if (dtTemp.Text != "")
        {
          strResult = System.Convert.ToString(dtTemp.Value);
        }
        else
        {
          strResult = dtTemp.Text;
        }
      }
      else
      {
        strResult = GetValue(strField); 
      }
    }   
    
    return strResult;
  }
  
  /// <summary>
  /// Resolves the value for one layout element. Its InnerText is the column name, and its Name,
  /// with a prefix, is the control ID; the Name's prefix also picks the kind of control to read.
  /// </summary>
  private string GetUserInput(XmlElement child)
  {
    string strResult = child.InnerText;
    
    if (bRule)
    {
      // Same priority exception as in GetUserInputDD: while an existing problem is edited with the
      // change popup setting on, the drop-down is read, not the rule value.
      if (strResult == "sys_priority" && htCtrl["sys_priority"] != null && ViewState["sys_problem_id"].ToString() != "" &&
        SysDA.GetSettingValue("apppopupwhenprioritychange", Application) == "true")
      {

      }
      else if (htBRVal != null && htBRVal[strResult] != null && !IgnoreBRVal(child))
      {
        return htBRVal[strResult].ToString();
      }
    }
    
    // The hidden-box fields return before the htCols test, so they return a value even when their
    // column isn't in htCols.
    if (strResult == "sys_siteid")
    {
      return sys_siteidH.Text;
    }
    else if (strResult == "sys_solution_id")
    {
      return sys_solution_idH.Text;
    }
    else if (strResult == "sys_requesttype_id")
    {
      return sys_requesttype_idH.Text;
    }
    else if (strResult == "sys_assignedto")
    {
      return sys_assignedtoH.Text;
    }
    else if (strResult == "sys_loggedby")
    {
      return sys_loggedbyH.Text;
    }
    else if (strResult == "sys_assignedtoanalgroup")
    {
      return sys_assignedtoanalgroupH.Text;
    }    

    // Columns without a type entry in htCols yield "" without any control being looked up.
    if (htCols[child.InnerText] == null)
    {
      return "";
    }
    
    string strData = "";
    //get control
    
    Control pHolder = phCtrls;

    // The "fieldc" test has to come before the other "field" handling, because "fieldc" names also
    // start with "field". fieldc elements are drop-downs; other field elements are an HTML editor,
    // a date picker for DateTime columns, or a text box.
    if (child.Name.Length >= 5  && (child.Name.Substring(0, 5).ToLower() == "field"))
    {
      if (child.Name.Length >= 6 && (child.Name.Substring(0, 6).ToLower() == "fieldc"))
      {
        Infragistics.Web.UI.ListControls.WebDropDown ddTemp = (Infragistics.Web.UI.ListControls.WebDropDown)pHolder.FindControl("dd" + child.Name);
        if (ddTemp != null && ddTemp.SelectedItem != null)
        {
          strData = ddTemp.SelectedItem.Value;
        }
      }
      else 
      {
        if (child.GetAttribute("htmleditor") == "true")
        {
          RadEditor heTemp = (RadEditor)pHolder.FindControl("html" + child.Name);
          if (heTemp != null)
          {
            strData = heTemp.Content;
          }
        }
        else if (htCols[child.InnerText].ToString() == "DateTime")
        {
          Infragistics.Web.UI.EditorControls.WebDatePicker dtTemp = (Infragistics.Web.UI.EditorControls.WebDatePicker)pHolder.FindControl("datepicker" + child.Name);
          if (dtTemp != null)
          {
            if (dtTemp.Text != "")
            {
              strData = System.Convert.ToString(dtTemp.Value);
            }
            else
            {
              strData = dtTemp.Text;
            }
          }
        }
        else
        {
          TextBox tbData = (TextBox)pHolder.FindControl("text" + child.Name);
          if (tbData != null)
          {
            strData = tbData.Text;
          }
        }
      }
    }
    else if (child.Name.Length >= 4 && (child.Name.Substring(0, 4).ToLower() == "sys_"))
    {
      // Description, cause and solution may sit on a tab of tabMain. The tab is found by
      // ImageAltText equal to the element name, and the control is looked up inside that tab.
      if (child.InnerText == "sys_problem_description" || child.InnerText == "sys_problem_cause" ||
        child.InnerText == "sys_problem_solution")
      {
        if (child.GetAttribute("ontab") == "true")
        {
          // With bShowTab false, a field marked ontab is not read and yields "".
          if (bShowTab)
          {
            Infragistics.Web.UI.LayoutControls.WebTab tabTemp = (Infragistics.Web.UI.LayoutControls.WebTab)pHolder.FindControl("tabMain");
            if (tabTemp != null)
            {
              foreach (ContentTabItem cntTemp in tabTemp.Tabs)
              {
                if (cntTemp.ImageAltText == child.Name)
                {
                  if (child.GetAttribute("htmleditor") == "true")
                  {
                    RadEditor heTemp = (RadEditor)cntTemp.FindControl("html" + child.Name);
                    if (heTemp != null)
                    {
                      strData = heTemp.Content;
                    }  
                  }
                  else
                  { 
                    TextBox tbTemp = (TextBox)cntTemp.FindControl("text" + child.Name);
                    if (tbTemp != null)
                    {
                      strData = tbTemp.Text;
                    }  
                  }
                  
                  break;
                } 
              }
            }
          }
        }
        else if (child.GetAttribute("htmleditor") == "true")
        {
          RadEditor heTemp = (RadEditor)pHolder.FindControl("html" + child.Name);
          if (heTemp != null)
          {
            strData = heTemp.Content;
          }  
        }
        else
        { 
          TextBox tbTemp = (TextBox)pHolder.FindControl("text" + child.Name);
          if (tbTemp != null)
          {
            strData = tbTemp.Text;
          }           
        }
      }
      else if (child.InnerText == "sys_priority")
      {
        Infragistics.Web.UI.ListControls.WebDropDown ddTemp = (Infragistics.Web.UI.ListControls.WebDropDown)pHolder.FindControl("dd" + child.Name);
        if (ddTemp != null && ddTemp.SelectedItem != null)
        {
          strData = ddTemp.SelectedItem.Value;
          
          // The "(None)" item becomes "" so that GetInsCmd stores NULL for priority.
          if (strData == "(None)")
          {
            strData = "";
          }
        }      
      }
      else if (child.InnerText == "sys_impact" || child.InnerText == "sys_urgency")
      {
        Infragistics.Web.UI.ListControls.WebDropDown ddTemp = (Infragistics.Web.UI.ListControls.WebDropDown)pHolder.FindControl("dd" + child.Name);
        if (ddTemp != null && ddTemp.SelectedItem != null)
        {
          strData = ddTemp.SelectedItem.Value;
        }      
      }      
      else if (child.InnerText == "sys_problemdate" || child.InnerText == "sys_problem_closedate" ||
        strResult == "sys_resolve" || strResult == "sys_escalate1" || strResult == "sys_escalate2" ||
        strResult == "sys_escalate3" || strResult == "sys_respond" || strResult == "sys_closedonschedule" ||
        strResult == "sys_problemdatereopened")
      {
        Infragistics.Web.UI.EditorControls.WebDatePicker dtTemp = (Infragistics.Web.UI.EditorControls.WebDatePicker)pHolder.FindControl("datepicker" + child.Name);
        if (dtTemp != null)
        {
          string strProblemID = "";
          strProblemID = ViewState["sys_problem_id"].ToString();
          // UtcTimeset is an offset in minutes, and a missing session value converts to 0. For
          // example, an offset of 120 turns an entered 10:00 into 08:00.
          int intUTC = System.Convert.ToInt32(Session["UtcTimeset"]);
          
          // An empty problem id in ViewState means a new record is being inserted.
          if (strProblemID != "")
          {
            //for update
            
              if (dtTemp.Text != "")
              {
                strData = System.Convert.ToString(dtTemp.Value);
              }
              else
              {
                strData = dtTemp.Text;
              }         
              
              // An empty picker leaves strData as "", and it is then left unconverted.
              if (SysDA.GetSettingValue("applocaltime", Application) == "true" && strData != "")
              {
                DateTime dtDate = System.Convert.ToDateTime(strData);
                dtDate = dtDate.AddMinutes(-intUTC);

                strData = System.Convert.ToString(dtDate);
              }
          }
          else
          {            
            //for insert will always needs converted to UTC
            
            if (dtTemp.Text != "")
            {
              // The picker value is moved back by the offset before it is turned into a string,
              // e.g. 14:30 with offset 60 becomes 13:30.
              DateTime dtTime = System.Convert.ToDateTime(dtTemp.Value);
              DateTime dtTime1 = dtTime.AddMinutes(-intUTC);
              
              strData = System.Convert.ToString(dtTime1);
            }
            else
            {
              strData = dtTemp.Text;
            } 
              
              
          }         
        }
      }      
      else if (child.GetAttribute("htmleditor") == "true")
      {
          // Any other sys_ field is read from an HTML editor or a text box. Elements whose names
          // start with neither "field" nor "sys_" yield "".
          RadEditor heTemp = (RadEditor)pHolder.FindControl("html" + child.Name);
          
          if (heTemp != null)
          {
            strData = heTemp.Content;
          }    
      }
      else
      { 
        TextBox tbTemp = (TextBox)pHolder.FindControl("text" + child.Name);
        if (tbTemp != null)
        {
          strData = tbTemp.Text;
        }    
      }
    }    
    
    return strData;
  }
  
  /// <summary>
  /// Checks every layout element in document order. It returns false at the first failing field,
  /// after showing that field's message, and records the sys_problem_id value in strNewPK as a side
  /// effect.
  /// </summary>
  private bool CheckInput()
  {
    string strData;
    string strCaption;
    bool bResult = true;
    
    foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
    {
      strData = GetUserInput(child); 
      // The caption attribute names the field in messages; without one, the column name is used.
      strCaption = !string.IsNullOrEmpty(child.GetAttribute("caption")) ? child.GetAttribute("caption") : child.InnerText;
      
      if (child.InnerText == "sys_problem_id")
      {
        strNewPK = strData;
      }
      

      // && binds tighter than ||, so this reads as "starts with sys_field" or "starts with field",
      // both case-sensitive.
      if (child.Name.Length >= 9 && (child.Name.Substring(0, 9) == "sys_field") || child.Name.Length >= 5 && (child.Name.Substring(0, 5) == "field"))
      {
        if (htCols[child.InnerText] != null)
        {
          if ( htCols[child.InnerText].ToString() == "Integer")
          {
            if (child.InnerText == "sys_problem_timespent")
            {
              // Time spent must match the duration format that CheckDuration accepts. An empty
              // value passes here and is left to the required check.
              if (strData != "" && CheckDuration(strData) == false)
              {
                ShowMsg("You must enter a valid duration (format specified in settings) in the \"" + strCaption + "\" field.");
                
                bResult = false;
                break;
              }              
            }
            else
            {
              // The problem id is not checked as a number; empty values skip the numeric checks.
              if (strData != "" && child.InnerText != "sys_problem_id")
              {
                int nData;
                if (!LayUtil.IsNumeric(strData)) 
                {
                  ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                  
                  bResult = false;
                  break;
                }
                else if (!int.TryParse(strData, out nData) || nData > 10000000 || nData < -10000000)
                {
                  ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the \"" + strCaption + "\" field.");
                  
                  bResult = false;
                  break;
                }
              }
            }
          } 
          else if (htCols[child.InnerText].ToString() == "Decimal")
          {
            if (strData != "" && !LayUtil.IsNumeric(strData)) 
            {
              ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
              
              bResult = false;
              break;
            } 
          }             
          else if (htCols[child.InnerText].ToString() == "Text")
          {
            string strSize = "";
            // The length limit is applied only when htColSize holds a numeric size for the column.
            // For example, size 50 rejects a 51-character entry.
            if (htColSize[child.InnerText] != null)
            {
              strSize = htColSize[child.InnerText].ToString();
            }
            
            if (LayUtil.IsNumeric(strSize) && strData.Length > int.Parse(strSize))
            {
              ShowMsg("You can only enter a maximum of " + strSize + " characters in the \"" + strCaption + "\" field.");
              
              bResult = false;
              break;
            }            
          }
          
          
          //checks for empty values
          if (child.GetAttribute("userreq") == "true" && strData == "")
          {
            // The required check runs after the type checks, so a badly formed value is reported
            // before a missing one.
            ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
            
            bResult = false;
            break;
          }
        }
      }      
    } 
    
    return bResult;      
  } 
  
  /// <summary>
  /// Builds an INSERT whose column list and VALUES list grow in step. Every non-empty value gets a
  /// parameter named after its layout element, and empty values are written as literal NULL. Dates
  /// go through DateTime.Parse, which throws on text that isn't a date.
  /// </summary>
  private SqlCommand GetInsCmd()
  { 
    SqlCommand cmdReturn = new SqlCommand();
    cmdReturn.CommandText = "";
    cmdReturn.CommandType = CommandType.Text;   
    
    SqlParameter pmTemp; 
    string strSqlCmd;    
    bool bFirst = true;

    strSqlCmd = "INSERT INTO problem(sys_problem_status";
    
    string strSqlData = " VALUES(@sys_problem_status";

    pmTemp = new SqlParameter();
    pmTemp.ParameterName = "@sys_problem_status";
    pmTemp.Direction = ParameterDirection.Input;
    // sys_problem_status always opens both lists, using the default status from Application.
    pmTemp.Value = Application["appdefaultstatusproblem"].ToString();
    cmdReturn.Parameters.Add(pmTemp);


    foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
    {
      // These three columns are never written by this command.
      if (child.InnerText == "sys_problem_id" || child.InnerText == "sys_itservice" ||
        child.InnerText == "sys_assetsaffected" )
      {
        continue;
      }        

      if (htCols[child.InnerText] != null)
      {
        if (child.InnerText == "sys_requesttype_id")
        {
          // Only the first element for sys_requesttype_id is used; later ones are skipped so the
          // column can't be listed twice.
          if (bFirst)
          {
            bFirst = false;
          }
          else
          {
            continue;
          }
        }
        
        string strData = GetUserInput(child);  
        
        if (child.InnerText == "sys_problem_timespent" && strData != "")
        {
          // RequestDA.Time2Mins converts the entered duration to minutes before it is stored.
          strData = RequestDA.Time2Mins(strData);
        }          

        // GetUserInput has already run for every typed column, but only sys_field and field
        // elements add columns.
        if (child.Name.Length >= 9 && (child.Name.Substring(0, 9) == "sys_field") || child.Name.Length >= 5 && (child.Name.Substring(0, 5) == "field"))
        {
          strSqlCmd += ",[" + child.InnerText + "]";
          
          if (strData == "")
          {
            strSqlData += ",NULL";
          }
          else
          {
            // For example, element field2 for column X appends "[X]" to the columns and "@field2"
            // to the values.
            strSqlData += ",@" + child.Name;

            pmTemp = new SqlParameter();
            pmTemp.ParameterName = "@" + child.Name;
            pmTemp.Direction = ParameterDirection.Input;
            
            if (child.InnerText == "sys_problemdate" || child.InnerText == "sys_problem_closedate" ||
              htCols[child.InnerText].ToString() == "DateTime")
            {
              DateTime dtData = DateTime.Parse(strData);
              
              // A parsed value equal to DateTime.MinValue is stored as DBNull.
              if (dtData > DateTime.MinValue)
              {
                pmTemp.Value = dtData;
              }
              else
              {
                pmTemp.Value = DBNull.Value;
              }
            }
            else
            {
              // Non-date values go through LayUtil.RplTm before being bound.
              pmTemp.Value = LayUtil.RplTm(Application, strData);
            }
            
            cmdReturn.Parameters.Add(pmTemp);
          }
        }
      }
      
    }

    //get admin setting values
    if (htCtrl["sys_urgency"] == null)
    {
      // Without an urgency control on the form, the appdefaulturgencyproblem setting is used, and
      // an empty setting stores NULL.
      string strTemp = SysDA.GetSettingValue("appdefaulturgencyproblem", Application);
      strSqlCmd = strSqlCmd + ",[sys_urgency]";
      
      if (strTemp == "")
      {
        strSqlData += ",NULL";
      }
      else
      {
        strSqlData += ",@sys_urgency";
        pmTemp = new SqlParameter();
        pmTemp.ParameterName = "@sys_urgency";
        pmTemp.Direction = ParameterDirection.Input;
        pmTemp.Value = strTemp;
        cmdReturn.Parameters.Add(pmTemp);
      }
    }
    
    if (htCtrl["sys_impact"] == null)
    {
      // Impact follows the same rule, using appdefaultimpactproblem.
      string strTemp = SysDA.GetSettingValue("appdefaultimpactproblem", Application);
      strSqlCmd = strSqlCmd + ",[sys_impact]";
      
      if (strTemp == "")
      {
        strSqlData += ",NULL";
      }
      else
      {
        strSqlData += ",@sys_impact";
        pmTemp = new SqlParameter();
        pmTemp.ParameterName = "@sys_impact";
        pmTemp.Direction = ParameterDirection.Input;
        pmTemp.Value = strTemp;
        cmdReturn.Parameters.Add(pmTemp);
      }
    }     
    
    // strDefaultPriority both fills the sys_priority column when no priority control exists and
    // selects the priority row whose hours drive the deadlines.
    string strDefaultPriority = "";    
    
    if (htCtrl["sys_priority"] == null)
    {
      if (htCtrl["sys_requesttype_id"] == null || sys_requesttype_idH.Text == "")
      {
        // The application default applies when the form has no request type control or no request
        // type was chosen. Otherwise the request type's own sys_priority_id is used, if its row is
        // found.
        strDefaultPriority = Application["appdefaultpriority"].ToString();
      }
      else
      {
        DataSet dsReqType = LibReqTypeDA.GetReqTypeInfo(sys_requesttype_idH.Text);
        if (dsReqType != null && dsReqType.Tables.Count > 0 && dsReqType.Tables[0].Rows.Count > 0)
        {
          strDefaultPriority = dsReqType.Tables[0].Rows[0]["sys_priority_id"].ToString();
        }        
      }      
      
      if (strDefaultPriority != "")
      {
        strSqlCmd = strSqlCmd + ", [sys_priority]";
        strSqlData += ",@sys_priority";
        
        pmTemp = new SqlParameter();
        pmTemp.ParameterName = "@sys_priority";
        pmTemp.Direction = ParameterDirection.Input;
        pmTemp.Value = strDefaultPriority;
        cmdReturn.Parameters.Add(pmTemp);     
      }
    }    
    else
    {
      // With a priority control on the form, the selection is read only to look up deadlines here;
      // no sys_priority column is added in this step.
      strDefaultPriority = GetUserInputDD("sys_priority");
    }
    
    //Priority\Duration setting from priority setting
    
    
    bool bUseFixed = false;
    DataSet dsPriority = null;
    
    if (strDefaultPriority != "")
    {
      // If this priority's sys_allowedit is "1", bUseFixed skips the whole deadline calculation
      // below.
      dsPriority = LibPriorityDA.GetPriorityInfo(strDefaultPriority);
      if (dsPriority != null && dsPriority.Tables.Count > 0 && dsPriority.Tables[0].Rows.Count > 0)
      {
        DataRow dr = dsPriority.Tables[0].Rows[0]; 
        
        if (dr["sys_allowedit"].ToString() == "1")
        {
          bUseFixed = true;
        }        
      }
    }
    
    
    if (bUseFixed == false)
    {
      // Every hour value starts at 0, and a non-numeric entry keeps it at 0. A deadline column is
      // added only for a non-zero value.
      double dblResolveHours = 0;
      double dblEscLevel1Hours = 0;
      double dblEscLevel2Hours = 0;
      double dblEscLevel3Hours = 0;
      double dblResponseHours = 0;
      
      if (dsPriority != null && dsPriority.Tables.Count > 0 && dsPriority.Tables[0].Rows.Count > 0)
      {
        DataRow dr = dsPriority.Tables[0].Rows[0];         
        
        if (LayUtil.IsNumeric(dr["sys_resolvehours"].ToString()))
        {
          dblResolveHours = double.Parse(dr["sys_resolvehours"].ToString());
        }
        
        if (LayUtil.IsNumeric(dr["sys_escalate1hours"].ToString()))
        {
          dblEscLevel1Hours = double.Parse(dr["sys_escalate1hours"].ToString());
        }
        
        if (LayUtil.IsNumeric(dr["sys_escalate2hours"].ToString()))
        {
          dblEscLevel2Hours = double.Parse(dr["sys_escalate2hours"].ToString());
        }
        
        if (LayUtil.IsNumeric(dr["sys_escalate3hours"].ToString()))
        {
          dblEscLevel3Hours = double.Parse(dr["sys_escalate3hours"].ToString());
        }
        
        
        if (LayUtil.IsNumeric(dr["sys_respondhours"].ToString()))
        {
          dblResponseHours = double.Parse(dr["sys_respondhours"].ToString());
        }        
      }
      
      // The request date and site feed the deadline calculation.
      string strReqDate = GetUserInputDate("sys_problemdate");
      string strSite = GetUserInputText("sys_siteid");
      
      // The request date is shifted by the session's UtcTimeset minutes, so deadlines start from
      // the same base as the stored problem date. An empty strReqDate is left as it is.
      if (SysDA.GetSettingValue("applocaltime", Application) == "true" && strReqDate != "")
      {
        DateTime dtReqDate = System.Convert.ToDateTime(strReqDate);
        int intUTC = System.Convert.ToInt32(Session["UtcTimeset"]);
        dtReqDate = dtReqDate.AddMinutes(-intUTC);

        strReqDate = System.Convert.ToString(dtReqDate);
      }
      
      // Deadlines are added only if at least one hour value is non-zero and a request date was
      // entered.
      if (dblResolveHours != 0 || dblEscLevel1Hours != 0 || dblEscLevel2Hours != 0 || dblEscLevel3Hours != 0 || dblResponseHours != 0)
      {
        if (strReqDate != "")
        {
          string strStartDate = GetValue("sys_problemdate");
          DateTime dtTime = DateTime.Parse(strReqDate);
          DateTime dtStart = DateTime.Parse(strStartDate);
          
          // LoadSus fills listSus, which GetDurationTime takes together with the start date and
          // span.
          LoadSus("", "", strSite, strReqDate);

          if (dblResolveHours != 0)
          {
            // Hours become whole minutes with fractions dropped: 1.5 gives 90 minutes, and 0.01
            // gives 0.6, which truncates to 0.
            TimeSpan span = new TimeSpan(0, (int)(dblResolveHours * 60), 0); 
            string strResolveDate = RequestDA.GetDurationTime(strReqDate, span, listSus);
            
            // An empty result from GetDurationTime leaves the resolve column out of the insert.
            if (strResolveDate != "")
            {
              strSqlCmd = strSqlCmd + ", [sys_resolve]";
              strSqlData += ",@sys_resolve";
              
              pmTemp = new SqlParameter();
              pmTemp.ParameterName = "@sys_resolve";
              pmTemp.Direction = ParameterDirection.Input;
              pmTemp.Value = DateTime.Parse(strResolveDate);
              cmdReturn.Parameters.Add(pmTemp);             
            }
          }
          
          if (dblEscLevel1Hours != 0)
          {
            // Each escalation level repeats the resolve pattern with its own hours and column.
            TimeSpan span1 = new TimeSpan(0, (int)(dblEscLevel1Hours * 60), 0); 
            string strEscalate1Date = RequestDA.GetDurationTime(strReqDate, span1, listSus);

            if (strEscalate1Date != "")
            {
              strSqlCmd = strSqlCmd + ", [sys_escalate1]";
              strSqlData += ", @sys_escalate1";
              
              pmTemp = new SqlParameter();
              pmTemp.ParameterName = "@sys_escalate1";
              pmTemp.Direction = ParameterDirection.Input;
              pmTemp.Value = DateTime.Parse(strEscalate1Date);
              cmdReturn.Parameters.Add(pmTemp);             
            }         
          }
          
          if (dblEscLevel2Hours != 0)
          {   
            TimeSpan span1 = new TimeSpan(0, (int)(dblEscLevel2Hours * 60), 0); 
            string strEscalate2Date = RequestDA.GetDurationTime(strReqDate, span1, listSus);
           
            if (strEscalate2Date != "")
            {
              strSqlCmd = strSqlCmd + ", [sys_escalate2]";
              strSqlData += ", @sys_escalate2";
              
              pmTemp = new SqlParameter();
              pmTemp.ParameterName = "@sys_escalate2";
              pmTemp.Direction = ParameterDirection.Input;
              pmTemp.Value = DateTime.Parse(strEscalate2Date);
              cmdReturn.Parameters.Add(pmTemp);             
            }    
          }
          
          if (dblEscLevel3Hours != 0)
          {
            TimeSpan span1 = new TimeSpan(0, (int)(dblEscLevel3Hours * 60), 0); 
            string strEscalate3Date = RequestDA.GetDurationTime(strReqDate, span1, listSus);
            
            if (strEscalate3Date != "")
            {
              strSqlCmd = strSqlCmd + ", [sys_escalate3]";
              strSqlData += ", @sys_escalate3";
              
              pmTemp = new SqlParameter();
              pmTemp.ParameterName = "@sys_escalate3";
              pmTemp.Direction = ParameterDirection.Input;
              pmTemp.Value = DateTime.Parse(strEscalate3Date);
              cmdReturn.Parameters.Add(pmTemp);             
            } 
          }
          
          if (dblResponseHours != 0)
          {   
            TimeSpan span1 = new TimeSpan(0, (int)(dblResponseHours * 60), 0); 
            // The response deadline follows the same pattern, using sys_respondhours.
            string strRespondDate = RequestDA.GetDurationTime(strReqDate, span1, listSus);
            
            if (strRespondDate != "")
            {
              strSqlCmd = strSqlCmd + ", [sys_respond]";
              strSqlData += ", @sys_respond";
              
              pmTemp = new SqlParameter();
              pmTemp.ParameterName = "@sys_respond";
              pmTemp.Direction = ParameterDirection.Input;
              pmTemp.Value = DateTime.Parse(strRespondDate);
              cmdReturn.Parameters.Add(pmTemp);             
            }      
          }
        }       
      }
    }
    
    
    //make sure to update the cmd text because of the above "code on the fly"    
    strSqlCmd = strSqlCmd + ")" + strSqlData + ")";
    // Both lists are closed here, e.g. "INSERT INTO problem(sys_problem_status,[X])
    // VALUES(@sys_problem_status,@field2)". The command has no connection set here.
    cmdReturn.CommandText = strSqlCmd;
    
    return cmdReturn;  
  }  
}
