/*
 * Populates and reads the drop-down controls of a problem form, supplies field values for new and
 * existing records, and builds the periods that duration counting skips. Request type is a chain
 * of cascading drop-downs named ddsys_requesttype_id1 to N inside phCtrls: each level lists the
 * children of the path formed by the levels above, joined with "/", and sys_requesttype_idH holds
 * the full chosen path. GetValue is the main value source. It reads dsOldValue for a saved record;
 * otherwise it reads a source mail (htMailVal, loaded lazily), a source request (htReqVal) or
 * application settings. LoadSus loads working hours into xmlHours, which GetOpenTime and
 * GetCloseTime read through htOpenHr and htCloseHr, and fills listSus, which GetValue passes to
 * the duration calculation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using RadEditor = Telerik.Web.UI.RadEditor;

public partial class EProblemInfo : Page
{
    /// <summary>
    /// Returns true and opens dialogEsc when the effective priority's library row has sys_allowedit
    /// equal to "1". If the form has no priority control, the priority comes from the chosen
    /// request type, or from the application default when there is no request type control or the
    /// path is empty. Otherwise the user's priority selection is used. Before the dialog opens, the
    /// four date pickers are loaded from the record's stored resolve and escalation values.
    /// </summary>
    private bool PromptPopup()
    {
        bool bRet = false;
        string strPriority = "";

        if (htCtrl["sys_priority"] == null)
        {
            if (htCtrl["sys_requesttype_id"] == null || sys_requesttype_idH.Text == "")
            {
                strPriority = Application["appdefaultpriority"].ToString();
            }
            else
            {
                DataSet dsReqType = LibReqTypeDA.GetReqTypeInfo(sys_requesttype_idH.Text);
                // If the request type has no library row, strPriority stays empty, so the lookup
                // below is skipped and no dialog opens.
                if (dsReqType != null && dsReqType.Tables.Count > 0 && dsReqType.Tables[0].Rows.Count > 0)
                    strPriority = dsReqType.Tables[0].Rows[0]["sys_priority_id"].ToString();
            }
        }
        else
        {
            strPriority = GetUserInputDD("sys_priority");
        }
        
        DataSet ds = null;
        if (strPriority != "")
        {
            ds = LibPriorityDA.GetPriorityInfo(strPriority);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                if (dr["sys_allowedit"].ToString() == "1")
                    bRet = true;
            }
        }
           
        if (bRet)
        {
            // An empty stored value sets the picker to null, so a date left over from an earlier
            // opening is not shown.
            string strResolve = GetValue("sys_resolve");
            if (strResolve != "")
                dpExpire.Value = DateTime.Parse(strResolve);
            else
                dpExpire.Value = null;

            string strEsc1 = GetValue("sys_escalate1");
            if (strEsc1 != "")
                dpEsc1.Value = DateTime.Parse(strEsc1);
            else
                dpEsc1.Value = null;

            string strEsc2 = GetValue("sys_escalate2");
            if (strEsc2 != "")
                dpEsc2.Value = DateTime.Parse(strEsc2);
            else
                dpEsc2.Value = null;
                    
            string strEsc3 = GetValue("sys_escalate3");
            if (strEsc3 != "")
                dpEsc3.Value = DateTime.Parse(strEsc3);
            else
                dpEsc3.Value = null;
            dialogEsc.WindowState = DialogWindowState.Normal;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Adds a blank item, then one item for each entry of the named sublist, using the entry text
    /// as both text and value. The ViewState key sys_problem_id must be present, because its
    /// ToString is called on each row. For a new problem, every row with a non-empty isdefault
    /// becomes the selection in turn, so the last such row wins. For a saved problem, the selected
    /// value is set to strList after the loop.
    /// </summary>
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet dsSub = LibComboDA.GetSubItemList(strList);
        dd.Items.Add(new DropDownItem("", ""));

        if (dsSub != null && dsSub.Tables.Count > 0)
        {
            foreach (DataRow dr in dsSub.Tables[0].Rows)
            {
                dd.Items.Add(new DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString()));
                if (ViewState["sys_problem_id"].ToString() == "")
                {
                    if (dr["isdefault"].ToString() != "")
                        dd.SelectedValue = dr["listitem"].ToString();
                }
            }

            if (ViewState["sys_problem_id"].ToString() != "")
                dd.SelectedValue = strList;
        }
    }
    /// <summary>
    /// Returns the selected value of the level nDepth drop-down, or "" when that control is absent
    /// or has no selection.
    /// </summary>
    private string GetReqTypeDD(int nDepth)
    {
        string strRet = "";
        Control ct = phCtrls;

        WebDropDown d = (WebDropDown)ct.FindControl("ddsys_requesttype_id" + nDepth.ToString());
        if (d != null && d.SelectedItem != null)
        {
            strRet = d.SelectedItem.Value;
        }
        else
        {
            strRet = "";
        }
        return strRet;
    }
    /// <summary>
    /// Joins the selections of levels 1 to nDepth-1 with "/". Example: nDepth 3 with level 1
    /// "Hardware" and level 2 "Printer" gives "Hardware/Printer"; nDepth 1 gives "". An empty level
    /// still adds its separator, so level 1 "" and level 2 "X" give "/X".
    /// </summary>
    private string GetParentReqType(int nDepth)
    {
        string strRet = "";
        for (int i = 1; i < nDepth; i++)
        {
            if (i != 1)
                strRet += "/";
            strRet += GetReqTypeDD(i);
        }
        return strRet;
    }
    /// <summary>
    /// Looks up the request type by its full path. When that type has a non-empty priority, the
    /// priority drop-down is set to it; the control id is "dd" plus the child name stored for
    /// sys_priority. Nothing changes when the type is unknown or the priority control is not on the
    /// page.
    /// </summary>
    private void ReqTypeChgRelated(string strReqTypeId)
    {
        DataSet ds = RequestDA.GetReqTypeById(strReqTypeId);

        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            return;

        DataRow dr = ds.Tables[0].Rows[0];
        Control ct = phCtrls;  

        string strPriorityVal = dr["sys_priority_id"].ToString();
        if (strPriorityVal != "")
        {
            WebDropDown d = (WebDropDown)ct.FindControl("dd" + htChildName["sys_priority"]);
            if (d != null)
                d.SelectedValue = strPriorityVal;
        }
    }
    /// <summary>
    /// Runs when a request type level changes. It clears every deeper level so that choices from
    /// the old branch do not stay. It then builds the new full path, stores it in the hidden box,
    /// applies the type's priority and fills the next level with the children of the new path.
    /// </summary>
    protected void ReqTypeSel_ValueChanged(Object sender, DropDownValueChangedEventArgs e)
    {
        Control ct = phCtrls;  
        WebDropDown d;

        WebDropDown wddCurrent = (WebDropDown)sender;               
        string strIndex = wddCurrent.Attributes["Index"].ToString();

        // The Index attribute holds the level number of the sender; a non-numeric value stops the
        // handler before anything is cleared.
        if (!LayUtil.IsNumeric(strIndex))
            return;

        int nCurrIndex = int.Parse(strIndex);    
        // nReqTypeCtrlCnt is the deepest level on the page; levels past the sender up to that
        // count are emptied.
        for (int i = nCurrIndex + 1; i <= nReqTypeCtrlCnt; i++)
        {
            d = (WebDropDown)ct.FindControl("ddsys_requesttype_id" + i.ToString());
            if(d != null)
            {
                d.Items.Clear();
                d.SelectedValue = "";
                d.CurrentValue = "";

            }
        }        

        // Example: level 2 changed to "Printer" while level 1 holds "Hardware" gives
        // "Hardware/Printer". A blank new value leaves just the path of the levels above.
        string strParentReqType = GetParentReqType(nCurrIndex);
        if (e.NewValue.ToString() != "")
        {
            if (strParentReqType != "")
                strParentReqType += "/";

            // The item value arrives URL-encoded, so it is decoded before it is added to the path.
            strParentReqType += HttpUtility.UrlDecode(e.NewValue.ToString());
        }
        
        sys_requesttype_idH.Text = strParentReqType;

        // Clearing level 1 leaves an empty path: the hidden box is cleared and the deeper levels
        // stay empty.
        if (strParentReqType == "")
            return;

        ReqTypeChgRelated(strParentReqType);

        d = (WebDropDown)ct.FindControl("ddsys_requesttype_id" + (nCurrIndex + 1).ToString());
        if(d != null)
        {
            d.Items.Clear();
            DataSet ds = RequestDA.GetReqTypeByClassParent("", strParentReqType);
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The leading blank item of the next level carries the parent path as its
                    // value instead of an empty string.
                    DropDownItem ddi = new DropDownItem("", ds.Tables[0].Rows[0]["sys_requesttypeparent_id"].ToString());
                    d.Items.Add(ddi);
                }
                    
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string strReqTypeId = dr["sys_requesttype_id"].ToString();
                    string strReqTypeParetId = dr["sys_requesttypeparent_id"].ToString();
                    string strReqType = strReqTypeId;   
                    
                    // Child ids hold the full path, so the parent prefix and its "/" are cut off
                    // to show only the last segment. Example: "Hardware/Printer" under parent
                    // "Hardware" becomes "Printer".
                    if (strReqTypeParetId != "")
                        strReqType = strReqTypeId.Substring(strReqTypeParetId.Length + 1);

                    DropDownItem ddi = new DropDownItem(strReqType, strReqType);
                    d.Items.Add(ddi);
                }
            }
        }
    }
    /// <summary>
    /// Fills the level nDepth drop-down when the form is first built. Level 1 lists top-level
    /// types; deeper levels list the children of the selections above, so levels must be set in
    /// ascending order. A deeper level gets no items when the path above is empty. strReqTypeArray
    /// is split from the first call's strVal and reused afterwards, and level n selects element
    /// n-1. Example: "Hardware/Printer/Toner" selects "Toner" at level 3 and nothing at level 4.
    /// </summary>
    private void SetDDReqType(WebDropDown dd, string strVal, int nDepth)
    {
        DataSet ds = null;
        if(nDepth == 1)
        {
            ds = RequestDA.GetReqTypeByClassParent("", "");                        
        }
        else
        {
            string strParentReqType = GetParentReqType(nDepth);
            if (strParentReqType != "")
            {
                ds = RequestDA.GetReqTypeByClassParent("", strParentReqType);
            }
        }

        if (ds != null && ds.Tables.Count > 0)
        {
            DropDownItem ddi;
            // The blank lead item is added only when there are child rows, so a level with no
            // children stays completely empty.
            if (ds.Tables[0].Rows.Count > 0)
            {
                ddi = new DropDownItem("", "");
                dd.Items.Add(ddi);                
            }
                
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strReqTypeId = dr["sys_requesttype_id"].ToString();
                string strReqTypeParetId = dr["sys_requesttypeparent_id"].ToString();
                string strReqType = strReqTypeId;   
                    
                if (strReqTypeParetId != "")
                    strReqType = strReqTypeId.Substring(strReqTypeParetId.Length + 1);

                ddi = new DropDownItem(strReqType, strReqType);
                dd.Items.Add(ddi);
            }
        }

        if (strReqTypeArray == null)
            strReqTypeArray = strVal.Split('/');

        if (strReqTypeArray.Length > nDepth - 1)        
            dd.SelectedValue = strReqTypeArray[nDepth - 1];        
    }
    /// <summary>
    /// Adds a "(None)" item with an empty value, then every priority id as both text and value.
    /// </summary>
    private void SetDDPriority(WebDropDown dd, string strVal)
    {
        DataSet ds = LibPriorityDA.GetPriorityInfo("");
        DropDownItem ddi = new DropDownItem("(None)", "");         
        dd.Items.Add(ddi);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ddi = new DropDownItem(dr["sys_priority_id"].ToString(), dr["sys_priority_id"].ToString());
                dd.Items.Add(ddi);              
            }
        }
    }
    /// <summary>
    /// Impact items show the impact name and carry its id as the value, after the "(None)" entry
    /// with an empty value.
    /// </summary>
    private void SetDDImpact(WebDropDown dd, string strVal)
    {
        DataSet ds = LibImpactDA.GetItemInfo("");
        DropDownItem ddi = new DropDownItem("(None)", "");         
        dd.Items.Add(ddi);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ddi = new DropDownItem(dr["sys_impact"].ToString(), dr["sys_impact_id"].ToString());
                dd.Items.Add(ddi);              
            }
        }
    }
    /// <summary>
    /// Urgency items show the urgency name and carry its id as the value, after the "(None)" entry
    /// with an empty value.
    /// </summary>
    private void SetDDUrgency(WebDropDown dd, string strVal)
    {
        DataSet ds = LibUrgencyDA.GetItemInfo("");
        DropDownItem ddi = new DropDownItem("(None)", "");         
        dd.Items.Add(ddi);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ddi = new DropDownItem(dr["sys_urgency"].ToString(), dr["sys_urgency_id"].ToString());
                dd.Items.Add(ddi);              
            }
        }
    }
    /// <summary>
    /// IT service items show the service name and carry its id as the value, after the "(None)"
    /// entry with an empty value.
    /// </summary>
    private void SetDDITService(WebDropDown dd, string strVal)
    {
        DataSet ds = LibITServiceDA.GetItemInfo("");
        DropDownItem ddi = new DropDownItem("(None)", "");         
        dd.Items.Add(ddi);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ddi = new DropDownItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
                dd.Items.Add(ddi);              
            }
        }
    }

    /// <summary>
    /// Reads a column from the first row of dsUser. It returns "" when there is no row or when
    /// indexing fails, for example for an unknown column name.
    /// </summary>
    public string GetUserVal(string strField)
    {
        if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0)
            return "";

        try {
            return dsUser.Tables[0].Rows[0][strField].ToString();
        } catch {
            return "";
        }
    }
    /// <summary>
    /// Rebuilds htMailVal from the source mail: summary, description, HTML flag, site, date,
    /// request type and priority. It returns false only when the mail id is not numeric. It returns
    /// true with an empty table when no mail row is found, so a caller cannot tell that case from a
    /// successful load.
    /// </summary>
    private bool LoadMailVal()
    {
        htMailVal = new Hashtable();
        string strMailId = ViewState["sys_mail_id"].ToString();

        if (!LayUtil.IsNumeric(strMailId))
            return false;

        DataSet ds = MailDA.LoadMailInById(strMailId); 

        if(ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];
            string strSubject = LayUtil.RmvSubjectPrefix(dr["sys_mail_subject"].ToString());
            string strBody = dr["sys_mail_body"].ToString();
            htMailVal.Add("sys_mail_html", dr["sys_mail_html"].ToString());

            // The summary is capped at 255 characters; a 300-character subject keeps its first
            // 255.
            if (strSubject.Length > 255)
                strSubject = strSubject.Substring(0, 255);

            htMailVal.Add("sys_problem_summary", strSubject);            
            htMailVal.Add("sys_problem_description", strBody);            
            
            string strSiteId = dr["sys_siteid"].ToString();            
            htMailVal.Add("sys_siteid", strSiteId);                       

            string strMailDate = dr["sys_mail_date"].ToString();

            if (strMailDate != "")
            {
                // The mail's own date is used as the problem date; when the mail has no date, the
                // current time is used.
                htMailVal.Add("sys_problemdate", strMailDate);
            }
            else
            {
                htMailVal.Add("sys_problemdate", System.DateTime.Now.ToString());
            }
                

            string strReqType = "";
            if (strSubject != "")
            {
                // First tries the cleaned subject as an exact request type id.
                DataSet dsReqType = LibReqTypeDA.GetReqTypeInfo(strSubject);
                if (dsReqType != null && dsReqType.Tables.Count > 0 && dsReqType.Tables[0].Rows.Count > 0)
                {                    
                    strReqType = dsReqType.Tables[0].Rows[0]["sys_requesttype_id"].ToString();                    
                }
            }

            // if subject is not in requesttype library, we try with emailkeywords library
            if (strReqType == "" && strSubject != "")
            {
                // If that fails, the first keyword row whose keyword occurs in the subject wins.
                // Only if no row matches the subject is the body searched, again in row order. A
                // row with an empty keyword matches any text, because Contains with an empty
                // string returns true.
                ds = LibEmailKeyWordsDA.GetItemInfo("");
                if (ds != null && ds.Tables.Count > 0)
                {
                    // first check whether subject contains the keyword.
                    foreach (DataRow dr1 in ds.Tables[0].Rows)
                    {
                        if (strSubject.Contains(dr1["sys_keyword"].ToString()))
                        {
                            strReqType = dr1["sys_requesttype_id"].ToString();
                            break;
                        }
                    }
                    if (strReqType == "")
                    {
                        foreach (DataRow dr2 in ds.Tables[0].Rows)
                        {
                            if (strBody.Contains(dr2["sys_keyword"].ToString()))
                            {
                                strReqType = dr2["sys_requesttype_id"].ToString();
                                break;
                            }
                        }
                    }
                }
            }

            htMailVal.Add("sys_requesttype_id", strReqType);

            // get default priority from requesttype library
            string strPriority = Application["appdefaultpriority"].ToString();
            // Priority starts at the application default and is replaced by the request type's
            // priority only when that priority is non-empty.
            if (strReqType != "")
            {
                DataSet dsReqType = LibReqTypeDA.GetReqTypeInfo(strReqType);
                if (dsReqType != null && dsReqType.Tables.Count > 0 && dsReqType.Tables[0].Rows.Count > 0 && dsReqType.Tables[0].Rows[0]["sys_priority_id"].ToString() != "")
                {
                    strPriority = dsReqType.Tables[0].Rows[0]["sys_priority_id"].ToString();
                }                
            }
            htMailVal.Add("sys_priority", strPriority);
        }                

        return true;
    }
    /// <summary>
    /// Copies request type, summary and description from the source request into htReqVal under the
    /// problem field names. It returns false only for a non-numeric id, and leaves the table empty
    /// when no row is found.
    /// </summary>
    private bool LoadReqVal()
    {
        htReqVal = new Hashtable();
        string strReqId = ViewState["newfromreq"].ToString();

        if (!LayUtil.IsNumeric(strReqId))
            return false;

        DataSet ds = RequestDA.GetReqFullInfoById(strReqId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];
            htReqVal["sys_requesttype_id"] = dr["sys_requesttype_id"].ToString();
            htReqVal["sys_problem_summary"] = dr["sys_problemsummary"].ToString();            
            htReqVal["sys_problem_description"] = dr["sys_problemdesc"].ToString();
        }

        return true;
    }
    
    /// <summary>
    /// Saved record (dsOldValue has a row): returns the stored column, with computed durations and
    /// local-time dates. New record: takes the value from the source mail if there is one, else
    /// from the source request, else from a per-field default. The mail id wins over newfromreq
    /// when both are set. The mail and request tables are loaded on first use and then reused.
    /// </summary>
    public string GetValue(string strField)
    {
        string strRet;
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            strRet = "";

            if (ViewState["sys_mail_id"].ToString() != "")
            {
                if(htMailVal == null)
                    LoadMailVal();

                // Converts the description to suit the target control. For plain mail into an HTML
                // editor, the text is HTML-encoded and line breaks become "<br />": "a<b\r\nc"
                // becomes "a&lt;b<br />c". "\r\n" is replaced first so one CRLF gives one break,
                // not two.
                if (strField == "sys_problem_description" && htCtrlNode["sys_problem_description"] != null && htMailVal[strField] != null)
                {
                    XmlElement xe = (XmlElement)htCtrlNode["sys_problem_description"];
                    if (xe.GetAttribute("htmleditor") == "true" && htMailVal["sys_mail_html"].ToString() != "true")
                        return HttpUtility.HtmlEncode(htMailVal[strField].ToString()).Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
                    else if (xe.GetAttribute("htmleditor") != "true" && htMailVal["sys_mail_html"].ToString() == "true")
                    {
                        // For HTML mail into a plain control, a RadEditor is given the HTML as
                        // Content, and its Text is returned as plain text.
                        RadEditor radEditor = new RadEditor();
                        radEditor.Content = htMailVal[strField].ToString();
                        return radEditor.Text;
                    }
                        
                }
                    

                // Fields not in the mail table fall through to the defaults below, so
                // sys_problem_id still gets "(New Problem)".
                if (htMailVal[strField] != null)
                    return htMailVal[strField].ToString();
            }
            else if (ViewState["newfromreq"].ToString() != "")
            {
                if (htReqVal == null)
                    LoadReqVal();

                if (htReqVal[strField] != null)
                    return htReqVal[strField].ToString();
            }
            
            switch (strField)
            {
                case "sys_problem_id":
                    strRet = "(New Problem)";
                    break;
                case "sys_loggedby":
                    // "true" uses the logged-in user. "spec" uses the configured user only if that
                    // setting is non-empty and the user exists. Any other setting gives "".
                    string strAutoPopulate = SysDA.GetSettingValue("appautopopulateloggedbyproblem", Application);
                    if (strAutoPopulate == "true")
                    {
                        strRet = Session["User"].ToString();
                    }
                    else if (strAutoPopulate == "spec" && SysDA.GetSettingValue("appautopopulateloggedbyspecproblem", Application) != "" && UserDA.CheckExistUser(SysDA.GetSettingValue("appautopopulateloggedbyspecproblem", Application)))
                    {
                        strRet = SysDA.GetSettingValue("appautopopulateloggedbyspecproblem", Application);
                    }
                    else
                    {
                        strRet = "";
                    }
                    break;
                case "sys_assignedto":
                    strAutoPopulate = SysDA.GetSettingValue("appautopopulateassignedtoproblem", Application);
                    if (strAutoPopulate == "true")
                    {
                        strRet = Session["User"].ToString();
                    }
                    else if (strAutoPopulate == "spec" && SysDA.GetSettingValue("appautopopulateassignedtospecproblem", Application) != "" && UserDA.CheckExistUser(SysDA.GetSettingValue("appautopopulateassignedtospecproblem", Application)))
                    {
                        strRet = SysDA.GetSettingValue("appautopopulateassignedtospecproblem", Application);
                    }
                    else
                    {
                        strRet = "";
                    }
                    break;
                case "sys_assignedtoanalgroup":
                    // Uses the same assigned-to setting, but returns the default group of the
                    // chosen user. In the "spec" case the user's existence is not checked here.
                    strAutoPopulate = SysDA.GetSettingValue("appautopopulateassignedtoproblem", Application);
                    if (strAutoPopulate == "true")
                    {
                        strRet = UserDA.GetUserDefGrp(Session["User"].ToString());
                    }
                    else if (strAutoPopulate == "spec" && SysDA.GetSettingValue("appautopopulateassignedtospecproblem", Application) != "")
                    {
                        strRet = UserDA.GetUserDefGrp(SysDA.GetSettingValue("appautopopulateassignedtospecproblem", Application));
                    }
                    else
                    {
                        strRet = "";
                    }                    
                    break;
                case "sys_problemdate":
                    strRet = System.DateTime.Now.ToString();
                    break;
                case "sys_priority":
                    strRet = SysDA.GetSettingValue("appdefaultpriorityproblem", Application);
                    break;
                case "sys_impact":
                    strRet = SysDA.GetSettingValue("appdefaultimpactproblem", Application);
                    break;
                case "sys_urgency":
                    strRet = SysDA.GetSettingValue("appdefaulturgencyproblem", Application);
                    break;
                case "sys_itservice":
                    strRet = SysDA.GetSettingValue("appdefaultitserviceproblem", Application);
                    break;
                default:
                    strRet = "";
                    break;
            }
                
            return strRet;
        }

        // Any exception while reading a saved value, such as an unknown column or an unparsable
        // date, yields "".
        try
        {
            DataRow dr = dsOldValue.Tables[0].Rows[0];            
            string strVal = dr[strField].ToString();

            if (strField == "sys_problem_hdmins")
            {
                if (strVal == "")
                {                    
                    // An empty handled-minutes value is computed live from the problem date to
                    // now, skipping the listSus periods. LoadSus must therefore run first for
                    // suspensions and off-hours to count.
                    double dbDura = RequestDA.GetReqDuration(dr["sys_problemdate"].ToString(), System.DateTime.Now, listSus);
                    strVal = dbDura.ToString();
                }
            }
            else if (strField == "sys_problem_24mins")
            {
                if (strVal == "")
                {
                    strVal = RequestDA.GetReqDuration24Min(dr["sys_problemdate"].ToString(), System.DateTime.Now).ToString();
                }
            }
            else if (strField == "sys_problem_timespent")
            {
                string strDisPlay = SysDA.GetSettingValue("statsdurationdisplay", Application);
                
                    // The stored minute count is turned into display text according to
                    // statsdurationdisplay.
                    strVal = RequestDA.Mins2Time(strVal, strDisPlay);
            }

            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
            {
                // With local time on, the listed date fields are shifted by Session UtcTimeset
                // minutes and formatted with the session culture. Example: stored 10:00 with "+60"
                // shows 11:00. An empty stored date makes Convert.ToDateTime throw, so the catch
                // returns "".
                if (strField == "sys_problemdate" || strField == "sys_problem_closedate" || strField == "sys_resolve" || strField == "sys_escalate1" || strField == "sys_escalate2" || strField == "sys_escalate3" || strField == "sys_respond" || strField == "sys_closedonschedule" || strField == "sys_problemdatereopened")
                {
                    DateTime dt = Convert.ToDateTime(strVal);

                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                        dt = dt.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));

                    strVal = dt.ToString(Session["strculture"].ToString());
                }
            }

            strRet = strVal;
        }
        catch
        {
            strRet = "";
        }
            

        return strRet;
    }
    /// <summary>
    /// Validates duration input for the configured display mode. In decimal mode, empty or numeric
    /// text passes. In the other mode, the text must be exactly "&lt;n&gt;hr &lt;m&gt;m" with
    /// minutes below 60, and empty text fails. "2hr 30m" passes, while "2hr 75m", "150m" and "2hr
    /// 30m" (two spaces, so three parts) fail. The suffixes are compared in lower case, so "2HR
    /// 30M" passes.
    /// </summary>
    private bool CheckDuration(string strVal)
    {
        bool bRet = true;
        string strDisplay = SysDA.GetSettingValue("statsdurationdisplay", Application);
        if (strDisplay == "decimal")
        {
            if (strVal != "" && !LayUtil.IsNumeric(strVal))
            {
                bRet = false;
            }
        }
        else
        {
            if (strVal != "")
            {
                for (int i = 0; i < strVal.Length; i++) 
                {
                    string[] MyArray = strVal.Split(' ');
                    if (MyArray.Length == 2)   
                    {
                        string strHr = MyArray.ElementAt(0);
                        if (strHr.ToLower().EndsWith("hr", StringComparison.Ordinal))
                        {
                            if (!LayUtil.IsNumeric(strHr.Substring(0, strHr.Length - 2)))
                            {
                                bRet = false;
                            }
                        }
                        else
                        {
                            bRet = false;
                        }

                        string strMin = MyArray.ElementAt(1);
                        if (strMin.ToLower().EndsWith("m", StringComparison.Ordinal))
                        {
                            string strMinVal = strMin.Substring(0, strMin.Length - 1);
                            if (LayUtil.IsNumeric(strMinVal))
                            {
                                int nMin = int.Parse(strMinVal);
                                if (nMin >= 60)
                                {
                                    bRet = false;
                                }
                            }
                            else
                            {
                                bRet = false;
                            }
                        }
                        else
                        {
                            bRet = false;
                        }
                    }
                    else
                    {
                        bRet = false;
                    }
                }
            }
            else
            {
                bRet = false;
            }
        }

        return bRet;          
    }
    /// <summary>
    /// Maps the day to "1" for Monday up to "7" for Sunday, matching the open1 to open7 and close1
    /// to close7 element names in the hours XML.
    /// </summary>
    private string GetWeekDayNum(DateTime dt)
    {
        string strRet;
        switch (dt.DayOfWeek.ToString())
        {
            case "Monday":
                strRet = "1";
                break;
            case "Tuesday":
                strRet = "2";
                break;
            case "Wednesday":
                strRet = "3";
                break;
            case "Thursday":
                strRet = "4";
                break;
            case "Friday":
                strRet = "5";
                break;
            case "Saturday":
                strRet = "6";
                break;
            case "Sunday":
                strRet = "7";
                break;
            default:
                strRet = "7";
                break;
        }
        return strRet;
    }
    /// <summary>
    /// Copies the text of the first open1 to open7 and close1 to close7 elements of xmlHours into
    /// two tables keyed by those names. xmlHours must already be loaded and hold all fourteen
    /// elements; a missing element makes Item(0) null and the InnerText read throws.
    /// </summary>
    private void PrePareHrHash()
    {
        htOpenHr = new Hashtable();
        htCloseHr = new Hashtable();
        for(int i=1; i<8; i++)
        {
            string strOpenName = "open" + i.ToString();
            string strCloseName = "close" + i.ToString();
            htOpenHr.Add(strOpenName, xmlHours.DocumentElement.GetElementsByTagName(strOpenName).Item(0).InnerText);
            htCloseHr.Add(strCloseName, xmlHours.DocumentElement.GetElementsByTagName(strCloseName).Item(0).InnerText);
        }
    }
    /// <summary>
    /// The tables are built on first use and then kept, so the hours come from whatever xmlHours
    /// held at that first call.
    /// </summary>
    private string GetOpenTime(DateTime dt)
    {
        if (htOpenHr == null)
        {
            PrePareHrHash();
        }


        string strWk = "open" + GetWeekDayNum(dt);

        if (htOpenHr[strWk] != null)
        {
            return htOpenHr[strWk].ToString();
        }

        return "";
    }
    private string GetCloseTime(DateTime dt)
    {
        if (htCloseHr == null)
        {
            PrePareHrHash();
        }

        string strWk = "close" + GetWeekDayNum(dt);

        if (htCloseHr[strWk] != null)
        {
            return htCloseHr[strWk].ToString();
        }

        return "";
    }
    /// <summary>
    /// A day counts as working when both its open and its close time are non-empty; the time of day
    /// is not considered here.
    /// </summary>
    private bool IsWorking(DateTime dt)
    {
        string strOpenT = GetOpenTime(dt);
        string strCloestT = GetCloseTime(dt);

        if (strOpenT == "" || strCloestT == "")
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Finds the site from the request when its id is numeric, otherwise from the problem, then
    /// builds the periods. An empty begin time returns at once and leaves listSus unchanged.
    /// </summary>
    private void LoadSus(string strReqId, string strProblemId, string strBegin)
    {
        if (strBegin == "")
            return;

        string strSiteId = "";
        if (LayUtil.IsNumeric(strReqId))
        {
            DataSet dsReq = RequestDA.GetReqFullInfoById(strReqId);
            strSiteId = LayUtil.GetValue(dsReq, "sys_siteid");
        }
        else if (LayUtil.IsNumeric(strProblemId))
        {
            DataSet dsProblem = ProblemDA.GetProblemFullInfoById(strProblemId);
            strSiteId = LayUtil.GetValue(dsProblem, "sys_siteid");
        }            

        LoadSus(strReqId, strProblemId, strSiteId, strBegin);
    }
    /// <summary>
    /// Loads working hours from the site, else from its company, else from the global hours. It
    /// then fills listSus with the periods the clock skips between begin and the window end:
    /// non-working stretches plus recorded suspensions. The list is merged at the end.
    /// </summary>
    private void LoadSus(string strReqId, string strProblemId, string strSiteId, string strBegin)
    {            
        string strCom = UserDA.GetComNameFrmSiteId(strSiteId);
        string strXml = "";
        
        DataSet dsSite = UserDA.GetSitesById(strSiteId);
        if (dsSite == null || dsSite.Tables.Count <= 0 || dsSite.Tables[0].Rows.Count <= 0 || dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
        {
            DataSet ds = UserDA.GetCompanyInfo(strCom);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0 || ds.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
            {
                xmlHours = UserDA.LoadGlobalHoursXML();
            }
            else
            {
                strXml = ds.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                xmlHours = new XmlDocument();
                xmlHours.LoadXml(strXml);
            }
        }
        else
        {
            strXml = dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
            xmlHours = new XmlDocument();
            xmlHours.LoadXml(strXml);
        }

        listSus = new List<SusPeriod>();
        SusPeriod sp;

        DateTime dtBegin = DateTime.Parse(strBegin);
        // The window ends appescalationlimit months after now; with a setting of 3, it ends three
        // months from the current time.
        DateTime dtEnd = DateTime.Now.AddMonths(Int32.Parse(SysDA.GetSettingValue("appescalationlimit", Application)));

       // Begin and end on the same date. Example with hours 09:00 to 17:00 and begin 07:00: end
       // 08:00 gives 07:00 to 08:00; end 18:00 gives 07:00 to 09:00 and 17:00 to 18:00; end 12:00
       // gives 07:00 to 09:00.
       if (DateTime.Compare(dtBegin.Date, dtEnd.Date) == 0)
       {
            if (!IsWorking(dtBegin))
            {
                sp = new SusPeriod(dtBegin, dtEnd);
                listSus.Add(sp);
            }
            else
            {
                string strOpenT = GetOpenTime(dtBegin);
                string strCloestT = GetCloseTime(dtBegin);

                DateTime dtOpenT = DateTime.Parse(dtBegin.ToShortDateString() + " " + strOpenT);
                DateTime dtCloseT = DateTime.Parse(dtBegin.ToShortDateString() + " " + strCloestT);

                if(DateTime.Compare(dtBegin, dtOpenT) < 0)
                {
                    if (DateTime.Compare(dtEnd, dtOpenT) < 0)
                    {
                        sp = new SusPeriod(dtBegin, dtEnd);
                        listSus.Add(sp);
                    }
                    else if (DateTime.Compare(dtEnd, dtCloseT) > 0)
                    {
                        sp = new SusPeriod(dtBegin, dtOpenT);
                        listSus.Add(sp);
                        sp = new SusPeriod(dtCloseT, dtEnd);
                        listSus.Add(sp);
                    }
                    else
                    {
                        sp = new SusPeriod(dtBegin, dtOpenT);
                        listSus.Add(sp);
                    }
                }
                else if (DateTime.Compare(dtBegin, dtCloseT) < 0)
                {
                    // Begin within opening hours: only the part after closing is skipped, and only
                    // if the window ends after closing.
                    if (DateTime.Compare(dtEnd, dtCloseT) > 0)
                    {
                        sp = new SusPeriod(dtCloseT, dtEnd);
                        listSus.Add(sp);
                    }
                }
                else
                {                    
                    sp = new SusPeriod(dtBegin, dtEnd);
                    listSus.Add(sp);
                }
            }
       }
       else
       {
            // Across several days, dtPrev marks the start of the current off-hours gap and carries
            // it over non-working days. The first day opens the gap at begin when that day is
            // non-working or begin is after closing; otherwise the gap opens at closing, and a
            // begin before opening first adds begin to opening.
            TimeSpan ts = dtEnd.Date.Subtract(dtBegin.Date);
            int nDiffDay = ts.Days;
            DateTime dtPrev;

            if (!IsWorking(dtBegin))
            {
                dtPrev = dtBegin;
            }
            else
            {
                string strOpenT = GetOpenTime(dtBegin);
                string strCloestT = GetCloseTime(dtBegin);

                DateTime dtOpenT = DateTime.Parse(dtBegin.ToShortDateString() + " " + strOpenT);
                DateTime dtCloseT = DateTime.Parse(dtBegin.ToShortDateString() + " " + strCloestT);

                if (DateTime.Compare(dtBegin, dtOpenT) < 0)
                {
                    sp = new SusPeriod(dtBegin, dtOpenT);
                    listSus.Add(sp);
                    dtPrev = dtCloseT;
                }
                else if (DateTime.Compare(dtBegin, dtCloseT) < 0)
                {
                    dtPrev = dtCloseT;
                }
                else
                {
                    dtPrev = dtBegin;
                }
            }
            
            // For each full day between the first and the last, a working day closes the gap at
            // its opening and starts a new one at its closing. Example: Friday close 17:00,
            // weekend off, Monday open 09:00 gives one period from Friday 17:00 to Monday 09:00.
            for (int i = 1; i < nDiffDay; i++)
            {
                DateTime dtCurr = dtBegin.AddDays(i);

                if (IsWorking(dtCurr))
                {
                    string strOpenT = GetOpenTime(dtCurr);
                    string strCloestT = GetCloseTime(dtCurr);

                    DateTime dtOpenT = DateTime.Parse(dtCurr.ToShortDateString() + " " + strOpenT);
                    DateTime dtCloseT = DateTime.Parse(dtCurr.ToShortDateString() + " " + strCloestT);

                    sp = new SusPeriod(dtPrev, dtOpenT);
                    listSus.Add(sp);

                    dtPrev = dtCloseT;
                }
            }

            // On the last day, the gap runs to the window end if that day is non-working or the
            // end is before opening. It runs to opening if the end is within hours. If the end is
            // after closing, it runs to opening and a second period covers closing to the end.
            if (!IsWorking(dtEnd))
            {
                sp = new SusPeriod(dtPrev, dtEnd);
                listSus.Add(sp);
            }
            else
            {
                string strOpenT = GetOpenTime(dtEnd);
                string strCloestT = GetCloseTime(dtEnd);

                DateTime dtOpenT = DateTime.Parse(dtEnd.ToShortDateString() + " " + strOpenT);
                DateTime dtCloseT = DateTime.Parse(dtEnd.ToShortDateString() + " " + strCloestT);

                if (DateTime.Compare(dtEnd, dtOpenT) < 0)
                {
                    sp = new SusPeriod(dtPrev, dtEnd);
                    listSus.Add(sp);
                }
                else if (DateTime.Compare(dtEnd, dtCloseT) < 0)
                {
                    sp = new SusPeriod(dtPrev, dtOpenT);
                    listSus.Add(sp);
                }
                else
                {
                    sp = new SusPeriod(dtPrev, dtOpenT);
                    listSus.Add(sp);
                    sp = new SusPeriod(dtCloseT, dtEnd);
                    listSus.Add(sp);
                }
            }
       }

       DataSet ds1 = null;

        // Recorded suspensions come from the request when its id is non-empty, otherwise from the
        // problem. They are fetched for begin up to now.
        if (strReqId != "")
        {
            ds1 = UserDA.GetSuspension(strReqId, strSiteId, strCom, dtBegin, System.DateTime.Now);
        }
        else if (strProblemId != "")
        {
            ds1 = UserDA.GetProblemSuspension(strProblemId, strSiteId, strCom, dtBegin, System.DateTime.Now);
        }

        if(ds1 != null && ds1.Tables.Count > 0)
        {
            foreach(DataRow dr in ds1.Tables[0].Rows)
            {
                string strEnd = dr["sys_suspend_end"].ToString();
                if (strEnd == "")
                {
                    // A suspension with no end is treated as running to 1000 years past the window
                    // end and is built with the third argument true.
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), dtEnd.AddYears(1000), true);
                }
                else
                {
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), DateTime.Parse(dr["sys_suspend_end"].ToString()));
                }
                listSus.Add(sp);
            }
        }      

       MergeSusPrdList();   
    }
    /// <summary>
    /// Two periods overlap unless one starts after the other ends. Touching ends count as overlap,
    /// so 09:00-10:00 and 10:00-11:00 return true.
    /// </summary>
    private bool SPOverlapped(SusPeriod spA, SusPeriod spB)
    {
        // Check for non-overlap  
        if (DateTime.Compare(spA.dtStart, spB.dtEnd) > 0 || DateTime.Compare(spA.dtEnd, spB.dtStart) < 0)  
        {  
         // No overlap  
          return false;  
        }
        return true;
    }
}
