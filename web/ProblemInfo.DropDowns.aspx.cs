/*
 * Fills and reads the drop-downs of the problem form, supplies the field values the form shows,
 * and builds the list of non-working and suspended periods used for duration figures. Request-type
 * drop-downs form a chain indexed by depth: each level's selection, joined with slashes, gives the
 * full request-type id kept in sys_requesttype_idH, and a change at one level clears and refills
 * the levels below it. GetValue is the single source of field values: stored row values for an
 * existing problem, else values from a source mail or request, else configured defaults. LoadSus
 * fills the listSus field, which GetValue reads for sys_problem_hdmins, so LoadSus must run first.
 * LoadSus also loads xmlHours, which the opening and closing hour lookups need.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.ListControls;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Xml;

using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;
using System.Linq;
using Telerik.Web.UI;

public partial class ProblemInfo : Page
{   
    // pop up a dialog to prompt the when the request will be expected to be resolved.
    private bool PromptPopup()
    {
        // Returns true only when the effective priority has sys_allowedit equal to "1"; in that
        // case it also fills the four date pickers and opens dialogEsc.
        bool boolRetVal = false;

        // The priority comes from one of three places: the user's priority choice when a priority
        // control exists on the form, otherwise the selected request type's priority, otherwise
        // the application default when no request type is chosen. If the request type has no row,
        // strPriorityId stays empty and no dialog is shown.
        string strPriorityId = "";
        if (htCtrl["sys_priority"] == null)
        {
            if (htCtrl["sys_requesttype_id"] == null || sys_requesttype_idH.Text == "")
            {
                strPriorityId = Application["appdefaultpriority"].ToString();
            }
            else
            {
                DataSet ds = LibReqTypeDA.GetReqTypeInfo(sys_requesttype_idH.Text);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    strPriorityId = ds.Tables[0].Rows[0]["sys_priority_id"].ToString();
                }
            }
        }
        else
        {
            strPriorityId = GetUserInputDD("sys_priority");
        }

        DataSet dsPriority = null;
        // An empty priority id skips the lookup, so boolRetVal stays false.
        if (strPriorityId != "")
        {
            dsPriority = LibPriorityDA.GetPriorityInfo(strPriorityId);
            if (dsPriority != null && dsPriority.Tables.Count > 0 && dsPriority.Tables[0].Rows.Count > 0)
            {
                DataRow dr = dsPriority.Tables[0].Rows[0];
                if (dr["sys_allowedit"].ToString() == "1")
                {
                    boolRetVal = true;
                }
            }
        }

        if (boolRetVal)
        {
            // Each picker takes the stored date when GetValue yields text and is cleared
            // otherwise; for a new problem GetValue reaches its default case and returns an empty
            // string for these fields, so all four start empty.
            string strExpire = GetValue("sys_resolve");
            if (strExpire != "")
            {
                dpExpire.Value = DateTime.Parse(strExpire);
            }
            else
            {
                dpExpire.Value = null;
            }

            string strEsc1 = GetValue("sys_escalate1");
            if (strEsc1 != "")
            {
                dpEsc1.Value = DateTime.Parse(strEsc1);
            }
            else
            {
                dpEsc1.Value = null;
            }

            string strEsc2 = GetValue("sys_escalate2");
            if (strEsc2 != "")
            {
                dpEsc2.Value = DateTime.Parse(strEsc2);
            }
            else
            {
                dpEsc2.Value = null;
            }

            string strEsc3 = GetValue("sys_escalate3");
            if (strEsc3 != "")
            {
                dpEsc3.Value = DateTime.Parse(strEsc3);
            }
            else
            {
                dpEsc3.Value = null;
            }

            // Setting the window state to Normal is what shows the dialog, and the caller gets
            // true so it can wait for the user's dates.
            dialogEsc.WindowState = DialogWindowState.Normal;
            return true;
        }

        return false;
    }
    
    // set values for DropDown
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        // Items are appended, not replaced, so the caller passes an empty drop-down; strList names
        // the sub-item list to read.
        DataSet ds = LibComboDA.GetSubItemList(strList);

        DropDownItem ddItem = new DropDownItem("", ""); // always add a blank item in case all real values are deactivated
        dd.Items.Add(ddItem);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Text and value are both the list item text, so the stored field value is the
                // label itself.
                ddItem = new DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString()); // set values for listitemvalue
                dd.Items.Add(ddItem);

                // set default value for new problem (sys_problem_id="")
                if (ViewState["sys_problem_id"].ToString() == "" && dr["isdefault"].ToString() != "")
                {
                    // Only new problems get a list default; any non-empty isdefault marks a row,
                    // and if several rows are marked the last one wins.
                    dd.SelectedValue = dr["listitem"].ToString();
                }
            }

            // For an existing problem the selection is reset to the blank item after the loop, so
            // no list default shows; ViewState["sys_problem_id"] must be set before this method
            // runs.
            if (ViewState["sys_problem_id"].ToString() != "")
            {
                dd.SelectedValue = "";
            }
        }
    }

    // get reqtype dropdown value at the specified depth
    private string GetReqTypeDD(int nDepth)
    {
        // Reads the control named ddsys_requesttype_id plus the depth from phCtrls; a missing
        // control or no selection yields an empty string, which GetParentReqType then joins as an
        // empty segment.
        string strRetVal = "";

        Control contForm = this.phCtrls;
        WebDropDown dd = (WebDropDown)contForm.FindControl("ddsys_requesttype_id" + nDepth.ToString());
        if (dd != null && dd.SelectedItem != null)
        {
            strRetVal = dd.SelectedItem.Value;            
        }
        else
        {
            strRetVal = "";
        }

        return strRetVal;
    }

    // get parent category from tree (category of requests displayed under)
    private string GetParentReqType(int nDepth)
    {
        // Joins the selections of levels 1 to nDepth-1 with slashes. At depth 3, with level 1 on
        // Hardware and level 2 on Printer, the result is Hardware/Printer; at depth 1 the loop
        // does not run and the result is empty, meaning the top level.
        string strChild = "";
        for (int i = 1; i < nDepth; i++)
        {
            if (i != 1) strChild += "/"; // always add front slash except for the first depth
            strChild += GetReqTypeDD(i); // add value at depth
        }
        return strChild;
    }

    // when a request type is selected, update related items like priority etc. 
    private void ReqTypeChgRelated(string strReqTypeId)
    {
        // strReqTypeId is the full slash-joined path; when no row matches, the form is left
        // unchanged.
        DataSet ds = RequestDA.GetReqTypeById(strReqTypeId);
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) return;

        DataRow dr = ds.Tables[0].Rows[0];

        Control contForm = this.phCtrls;

        string strPriId = dr["sys_priority_id"].ToString();
        // Only a non-empty request-type priority changes the priority drop-down; htChildName maps
        // the field name to a control suffix, and the control is found as "dd" plus that suffix.
        if (strPriId != "")
        {
            WebDropDown ddPri = (WebDropDown)contForm.FindControl("dd" + htChildName["sys_priority"]);
            if (ddPri != null)
            {
                ddPri.SelectedValue = strPriId;
            }
        }
    }//end of ReqTypeChgRelated


    // request type dropdown value changed
    protected void ReqTypeSel_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        // Handles a change at any level of the request-type chain: it clears deeper levels,
        // rebuilds the full path, stores it, applies the type's priority and fills the next level.
        Control contForm = this.phCtrls;
        WebDropDown ddReqType;
        WebDropDown ddSender = (WebDropDown)sender;
        // Each request-type drop-down carries its depth in the Index attribute; a non-numeric
        // value makes the handler do nothing.
        string strDepth = ddSender.Attributes["Index"].ToString();

        if (!LayUtil.IsNumeric(strDepth)) return;

        int nDepth = int.Parse(strDepth);

        int nDD;
        // Every level below the changed one is emptied first, so a deeper selection from the
        // previous path cannot stay visible under a new parent; nReqTypeCtrlCnt is the highest
        // depth on the form.
        for (nDD = nDepth + 1; nDD <= nReqTypeCtrlCnt; nDD++)
        {
            ddReqType = (WebDropDown)contForm.FindControl("ddsys_requesttype_id" + nDD.ToString());
            if (ddReqType != null)
            {
                ddReqType.Items.Clear();
                ddReqType.SelectedValue = "";
                ddReqType.CurrentValue = "";
            }
        }

        string strParentReqType = GetParentReqType(nDepth); // highest level has parent=""

        // e.NewValue.ToString() can contain the reqtype id before dropdown value changed to blank, there's no way to check selected index, so use resulting dropdown value to check.

        if (e.NewValue.ToString() != "")
        {
            // A blank new value leaves the path at the parent, so clearing level 2 under Hardware
            // stores Hardware. Otherwise the new value is appended, giving for example
            // Hardware/Printer.
            if (strParentReqType != "")
            {
                strParentReqType += "/";
            }
            strParentReqType += e.NewValue.ToString();
        }

        sys_requesttype_idH.Text = strParentReqType; // set the id against tree path of selected item            

        // Clearing the top level leaves an empty path; nothing more is looked up and the deeper
        // levels stay empty.
        if (strParentReqType == "") return; 

        // get the related infos (priority) based on the req

        ReqTypeChgRelated(strParentReqType);

        // now populate the next level item
        ddReqType = (WebDropDown)contForm.FindControl("ddsys_requesttype_id" + (nDepth + 1).ToString());

        if (ddReqType != null) // this control might not exist for all
        {
            ddReqType.Items.Clear();
            // Children are read by the full parent path, not by the short value shown in the
            // drop-down.
            DataSet ds = RequestDA.GetReqTypeByClassParent("", strParentReqType); 
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The leading blank item has empty text but the parent id as its value, and it
                    // is added only when children exist; with no children the next level stays
                    // empty.
                    DropDownItem ddItem = new DropDownItem("", ds.Tables[0].Rows[0]["sys_requesttypeparent_id"].ToString()); 
                    ddReqType.Items.Add(ddItem);
                }
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string strFullId = dr["sys_requesttype_id"].ToString();
                    string strParent = dr["sys_requesttypeparent_id"].ToString();
                    string strShortId = strFullId;
                    // remove parent from full id and just show suffix for the next level drop down
                    if (strParent != "")
                    {
                        // Full id Hardware/Printer with parent Hardware gives Substring(9), which
                        // is Printer. Text and value are both this suffix, which is why the full
                        // path is rebuilt from the selections of all levels.
                        strShortId = strFullId.Substring(strParent.Length + 1);
                    }
                    DropDownItem ddItem = new DropDownItem(strShortId, strShortId);
                    ddReqType.Items.Add(ddItem);
                }
            }
        }// need populate drop down list for lower level
    }//end of ReqTypeSel_ValueChanged
        
    /// <summary>
    /// Fills a request-type drop-down for the initial form. Depth 1 lists top-level types; deeper
    /// levels list the children of the path formed by the shallower levels, so calls must come in
    /// increasing depth order. strVal is the stored full path, and its segment for this depth is
    /// selected.
    /// </summary>
    private void SetDDReqType(WebDropDown dd, string strVal, int nDepth)
    {
        DataSet ds=null;
        if(nDepth==1)
        {
            ds = RequestDA.GetReqTypeByClassParent("",""); 
        }
        else
        {
            string strParChild=GetParentReqType(nDepth);
            // If the parent path is empty, ds stays null and the drop-down gets no items, though a
            // selection is still attempted below.
            if(strParChild!="")
            {
                ds = RequestDA.GetReqTypeByClassParent("",strParChild);
            }
        }

        if (ds != null && ds.Tables.Count > 0)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Unlike in the change handler, the blank item's value here is empty.
                DropDownItem ddItem = new DropDownItem("", "");
                dd.Items.Add(ddItem);
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strFullId = dr["sys_requesttype_id"].ToString();
                string strParent = dr["sys_requesttypeparent_id"].ToString();
                string strShortId = strFullId;
                // remove parent from full id and just show suffix for the next level drop down
                if (strParent != "")
                {
                    strShortId = strFullId.Substring(strParent.Length + 1);
                }

                DropDownItem ddItem = new DropDownItem(strShortId, strShortId);
                dd.Items.Add(ddItem);
            }
        }
        
        // The split path is cached in strReqTypeArray on first use, so later calls reuse the first
        // strVal rather than their own. For Hardware/Printer/Jam, depth 2 selects Printer; depth 4
        // selects nothing because the array has only three parts.
        if(strReqTypeArray==null)
        {
            strReqTypeArray=strVal.Split('/');
        }
        if (strReqTypeArray.Length > nDepth - 1)
        {
            dd.SelectedValue = strReqTypeArray[nDepth - 1];
        }        
    }

    // set values for DropDown
    private void SetDDPriority(WebDropDown dd, string strVal)
    {      
        // A sys_priorityaccesssite value of "0" for the current user lists every priority. Any
        // other value, including an empty one when no user row exists, lists only the priorities
        // for the user's sites, found through Session["User"].
        string strAccessSite = GetUserVal("sys_priorityaccesssite");
        DataSet ds;
        if (strAccessSite == "0")
        {
            ds = LibPriorityDA.GetPriorityInfo("");
        }
        else
        {
            ds = LibPriorityDA.GetUserSitePri(Session["User"].ToString());
        }

        // Priority items use the priority id as both text and value, while the leading (None) item
        // has an empty value.
        DropDownItem ddItem = new DropDownItem("(None)", ""); // always add a blank item in case all real values are deactivated
        dd.Items.Add(ddItem);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ddItem = new DropDownItem(dr["sys_priority_id"].ToString(), dr["sys_priority_id"].ToString());
                dd.Items.Add(ddItem);
            }            
        }
    }

    private void SetDDImpact(WebDropDown dd, string strVal)
    {
        DataSet ds = LibImpactDA.GetItemInfo("");

        DropDownItem ddItem = new DropDownItem("(None)", ""); // always add a blank item in case all real values are deactivated
        dd.Items.Add(ddItem);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Unlike priorities, impact items show the name column and store the id column, so
                // a stored id selects a named entry.
                ddItem = new DropDownItem(dr["sys_impact"].ToString(), dr["sys_impact_id"].ToString());
                dd.Items.Add(ddItem);
            }            
        }
    }

    private void SetDDUrgency(WebDropDown dd, string strVal)
    {
        DataSet ds = LibUrgencyDA.GetItemInfo("");

        DropDownItem ddItem = new DropDownItem("(None)", ""); // always add a blank item in case all real values are deactivated
        dd.Items.Add(ddItem);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Urgency follows the impact layout: name shown, id stored, behind a (None) item
                // with an empty value.
                ddItem = new DropDownItem(dr["sys_urgency"].ToString(), dr["sys_urgency_id"].ToString());
                dd.Items.Add(ddItem);
            }            
        }
    }

    private void SetDDITService(WebDropDown dd, string strVal)
    {
        DataSet ds = LibITServiceDA.GetItemInfo("");

        DropDownItem ddItem = new DropDownItem("(None)", ""); // always add a blank item in case all real values are deactivated
        dd.Items.Add(ddItem);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // IT services use the same name-shown, id-stored layout.
                ddItem = new DropDownItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
                dd.Items.Add(ddItem);
            }            
        }
    }

    public string GetUserVal(string strField)
    {
        // Reads a column of the first row of dsUser. A missing table, no rows or a missing column,
        // caught below, all give an empty string.
        if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0) return "";

        try
        {
            return dsUser.Tables[0].Rows[0][strField].ToString();
        }
        catch { return ""; }
    }

    private bool LoadMailVal() // the problem is converted from new mail, set values for controls from mail fields
    {
        // htMailVal is created before the id check, so even when no mail loads, GetValue sees a
        // non-null table and does not call this method again; it then finds no entries.
        htMailVal = new Hashtable();
        string strMailId = ViewState["sys_mail_id"].ToString();
        // A non-numeric mail id returns false with an empty table; a numeric id with no mail row
        // still returns true.
        if (!LayUtil.IsNumeric(strMailId)) return false;

        DataSet ds = MailDA.LoadMailInById(strMailId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];

            // The prefix is removed by LayUtil.RmvSubjectPrefix, then the subject is cut to its
            // first 255 characters. This shortened subject serves as both the summary and the
            // first request-type lookup key.
            string strMailSubject = LayUtil.RmvSubjectPrefix(dr["sys_mail_subject"].ToString());
            string strMailBody = dr["sys_mail_body"].ToString();

            htMailVal.Add("sys_mail_html", dr["sys_mail_html"].ToString());

            if(strMailSubject.Length>255)
            {
                strMailSubject=strMailSubject.Substring(0,255);
            }            
            htMailVal.Add("sys_problem_summary", strMailSubject);
            htMailVal.Add("sys_problem_description", strMailBody);

            string strSiteId = dr["sys_siteid"].ToString();
            htMailVal.Add("sys_siteid", strSiteId);

            string strMailDate=dr["sys_mail_date"].ToString();
            if(strMailDate!="")
            {
                // The mail's date becomes the problem date; a mail with no date uses the current
                // server time instead.
                htMailVal.Add("sys_problemdate", strMailDate);
            }
            else
            {
                htMailVal.Add("sys_problemdate", DateTime.Now.ToString());
            }
            
            string strReqTypeId = "";
            if (strMailSubject != "")
            {            
                // First the whole subject is tried as a request-type id.
                DataSet ds2 = LibReqTypeDA.GetReqTypeInfo(strMailSubject);
                if (ds2 != null && ds2.Tables.Count > 0 && ds2.Tables[0].Rows.Count > 0)
                {
                    strReqTypeId = ds2.Tables[0].Rows[0]["sys_requesttype_id"].ToString();
                }
            }

            // if no request based on subject, try keywords, first in subject, then in body
            if (strReqTypeId == "" && strMailSubject!="")
            {
                // When no type matched, each keyword is tested against the subject and then, only
                // if none matched there, against the body. The test is a case-sensitive substring
                // match, and the first matching row in table order wins.
                DataSet ds3 = LibEmailKeyWordsDA.GetItemInfo("");
                if (ds3 != null && ds3.Tables.Count > 0)
                {
                    foreach (DataRow dr2 in ds3.Tables[0].Rows)
                    {
                        if (strMailSubject.Contains(dr2["sys_keyword"].ToString()))
                        {
                            strReqTypeId = dr2["sys_requesttype_id"].ToString();
                            break;
                        }
                    }//key words in subject
                    if (strReqTypeId == "")
                    {
                        foreach (DataRow dr2 in ds3.Tables[0].Rows)
                        {
                            if (strMailBody.Contains(dr2["sys_keyword"].ToString()))
                            {
                                strReqTypeId = dr2["sys_requesttype_id"].ToString();
                                break;
                            }
                        }// key words in body
                    }//not matched key words in subject, try body
                }
            } // end of try to match request based on keywords

            // An empty string is stored when nothing matched, so GetValue returns empty for the
            // request type instead of reaching a default.
            htMailVal.Add("sys_requesttype_id", strReqTypeId);

            // get priority
            string strPriId = Application["appdefaultpriority"].ToString();
            // The application default priority stays unless the matched type defines a non-empty
            // priority of its own.
            if (strReqTypeId != "")
            {
                DataSet ds4 = LibReqTypeDA.GetReqTypeInfo(strReqTypeId);
                if (ds4 != null && ds4.Tables.Count > 0 && ds4.Tables[0].Rows.Count > 0 && ds4.Tables[0].Rows[0]["sys_priority_id"].ToString() != "")
                {
                    strPriId = ds4.Tables[0].Rows[0]["sys_priority_id"].ToString();
                }
            }
            htMailVal.Add("sys_priority", strPriId);

        }
        return true;
    } // end of LoadMailVal

    // load value from the request which is to be converted from
    private bool LoadReqVal()
    {
        // As in LoadMailVal, the table is created before the id check, so it is built at most once
        // per page instance. The request's columns are stored under the problem field names, e.g.
        // sys_problemsummary becomes sys_problem_summary.
        htReqVal = new Hashtable();
        string strReqId = ViewState["newfromreq"].ToString();
        if (!LayUtil.IsNumeric(strReqId)) return false;

        DataSet ds = RequestDA.GetReqFullInfoById(strReqId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];

            htReqVal["sys_requesttype_id"] = dr["sys_requesttype_id"].ToString();
            htReqVal["sys_problem_summary"] = dr["sys_problemsummary"].ToString();
            htReqVal["sys_problem_description"] = dr["sys_problemdesc"].ToString();
            
            htReqVal["sys_eusername"] = dr["sys_eusername"].ToString();            
        }
        return true;
    }
    
    /// <summary>
    /// Returns the display value for a field as a string. With no stored row in dsOldValue the
    /// problem is new, and values come from the source mail, then the source request, then
    /// configured defaults; otherwise the stored row is read, and some fields are computed or
    /// shifted.
    /// </summary>
    public string GetValue(string strField)
    {
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            string strRetVal = "";
            // ViewState must hold both sys_mail_id and newfromreq. The mail source is checked
            // first, so when both are set, request values are never used.
            if (ViewState["sys_mail_id"].ToString() != "") // new problem from mail
            {
                if (htMailVal == null)
                {
                    LoadMailVal();
                }
                // The description needs conversion when its control's format and the mail's format
                // differ; the control's XML node in htCtrlNode has htmleditor="true" for an HTML
                // editor.
                if (strField == "sys_problem_description" && htCtrlNode["sys_problem_description"] != null && htMailVal[strField] != null)
                {
                    XmlElement xmlNode = (XmlElement)htCtrlNode["sys_problem_description"];
                    if (xmlNode.GetAttribute("htmleditor") == "true" && htMailVal["sys_mail_html"].ToString() != "true")
                    {
                        // Plain-text mail into an HTML editor: the text is HTML-encoded and each
                        // line break becomes <br />. CRLF is replaced first, so it yields one
                        // break and not two.
                        return HttpUtility.HtmlEncode(htMailVal[strField].ToString()).Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
                    }
                    if (xmlNode.GetAttribute("htmleditor") != "true" && htMailVal["sys_mail_html"].ToString() == "true")
                    {
                        // HTML mail into a plain field: a temporary RadEditor holds the HTML, and
                        // its Text property gives the plain-text form.
                        RadEditor res = new RadEditor();
                        res.Content = htMailVal[strField].ToString();

                        return res.Text;
                    }
                }

                // A field with no entry in the mail table, or a table left empty, falls through to
                // the defaults below.
                if (htMailVal[strField] != null)
                {
                    return htMailVal[strField].ToString();
                }
            }
            else if (ViewState["newfromreq"].ToString() != "") // new problem from request
            {
                if (htReqVal == null)
                {
                    LoadReqVal();
                }
                if (htReqVal[strField] != null)
                {
                    return htReqVal[strField].ToString();
                }
            }

            // Defaults apply only when no source supplied the field; unknown fields give an empty
            // string.
            switch (strField)
            {
                case "sys_problem_id":
                    strRetVal = "(New Problem)";
                    break;

                case "sys_loggedby":
                    // The setting value true uses the current user. The value spec uses the
                    // configured user only when that name is non-empty and the user exists; any
                    // other value leaves the field empty. The assigned-to and end-user cases below
                    // follow the same pattern.
                    string strLogByVal = SysDA.GetSettingValue("appautopopulateloggedbyproblem", Application);
                    if (strLogByVal == "true")
                    {
                        strRetVal = Session["User"].ToString();
                    }
                    else if (strLogByVal == "spec"
                        && SysDA.GetSettingValue("appautopopulateloggedbyspecproblem", Application) != ""
                        && UserDA.CheckExistUser(SysDA.GetSettingValue("appautopopulateloggedbyspecproblem", Application)))
                    {
                        strRetVal = SysDA.GetSettingValue("appautopopulateloggedbyspecproblem", Application);
                    }
                    break;

                case "sys_assignedto":
                    string strAssToVal = SysDA.GetSettingValue("appautopopulateassignedtoproblem", Application);
                    if (strAssToVal == "true")
                    {
                        strRetVal = Session["User"].ToString();
                    }
                    else if (strAssToVal == "spec"
                        && SysDA.GetSettingValue("appautopopulateassignedtospecproblem", Application) != ""
                        && UserDA.CheckExistUser(SysDA.GetSettingValue("appautopopulateassignedtospecproblem", Application)))
                    {
                        strRetVal = SysDA.GetSettingValue("appautopopulateassignedtospecproblem", Application);
                    }
                    break;

                case "sys_eusername":
                    string strEUserToVal = SysDA.GetSettingValue("appautopopulateeusertoproblem", Application);
                    if (strEUserToVal == "true")
                    {
                        strRetVal = Session["User"].ToString();
                    }
                    else if (strEUserToVal == "spec"
                        && SysDA.GetSettingValue("appautopopulateeusertospecproblem", Application) != ""
                        && UserDA.CheckExistUser(SysDA.GetSettingValue("appautopopulateeusertospecproblem", Application)))
                    {
                        strRetVal = SysDA.GetSettingValue("appautopopulateeusertospecproblem", Application);
                    }
                    break;

                case "sys_assignedtoanalgroup":
                    // The analyst group reuses the assigned-to settings and returns the default
                    // group of the chosen user; in the spec case the configured user is not
                    // checked for existence.
                    string strAssToGrpVal = SysDA.GetSettingValue("appautopopulateassignedtoproblem", Application);
                    if (strAssToGrpVal == "true")
                    {
                        strRetVal = UserDA.GetUserDefGrp(Session["User"].ToString());
                    }
                    else if (strAssToGrpVal == "spec"
                        && SysDA.GetSettingValue("appautopopulateassignedtospecproblem", Application) != "")
                    {
                        strRetVal = UserDA.GetUserDefGrp(SysDA.GetSettingValue("appautopopulateassignedtospecproblem", Application));
                    }
                    break;

                case "sys_problemdate":
                    // New problems are dated with the current server time in the default string
                    // format.
                    strRetVal = DateTime.Now.ToString();
                    break;

                case "sys_priority":
                    strRetVal = SysDA.GetSettingValue("appdefaultpriorityproblem", Application);
                    break;

                case "sys_impact":
                    strRetVal = SysDA.GetSettingValue("appdefaultimpactproblem", Application);
                    break;

                case "sys_urgency":
                    strRetVal = SysDA.GetSettingValue("appdefaulturgencyproblem", Application);
                    break;

                case "sys_itservice":
                    strRetVal = SysDA.GetSettingValue("appdefaultitserviceproblem", Application);
                    break;


                default:
                    strRetVal = "";
                    break;
            }
            return strRetVal;
        }
        else
        {
            try
            {
                // The first row holds the existing problem; a missing column or a date that cannot
                // be parsed below is caught and gives an empty string.
                DataRow dr = dsOldValue.Tables[0].Rows[0];
                string varRetVal = dr[strField].ToString();

                if (strField == "sys_problem_hdmins")
                {
                    // When no minute count is stored, it is computed from the problem date to now,
                    // passing listSus, which LoadSus must have filled beforehand.
                    if (varRetVal == "")
                    {   
                        double minCount = RequestDA.GetReqDuration(dr["sys_problemdate"].ToString(),DateTime.Now, listSus);
                        varRetVal = minCount.ToString();
                    }           
                }
                else if (strField == "sys_problem_24mins")
                {
                    // Likewise, an empty 24-hour minute count is computed from the problem date to
                    // now, without the suspension list.
                    if (varRetVal == "")
                    {
                        varRetVal = RequestDA.GetReqDuration24Min(dr["sys_problemdate"].ToString(),DateTime.Now).ToString();
                    }
                }
                else if (strField == "sys_problem_timespent")
                {
                    // Time spent is stored in minutes and converted to the display form named by
                    // statsdurationdisplay, the same setting CheckDuration uses to validate input.
                    string strDurDisp = SysDA.GetSettingValue("statsdurationdisplay", Application);
                    varRetVal = RequestDA.Mins2Time(varRetVal, strDurDisp);
                }

                if (SysDA.GetSettingValue("applocaltime", Application) == "true") // local time stored in db, need to convert to GMT
                {
                    if (strField == "sys_problem_closedate" || strField == "sys_resolve" || strField == "sys_escalate1"
                        || strField == "sys_escalate2" || strField == "sys_escalate3" || strField == "sys_respond"
                        || strField == "sys_closedonschedule" || strField == "sys_problemdatereopened") // these fields are expected to be local time in db
                    {

                        DateTime dtField = Convert.ToDateTime(varRetVal); // it's expected local time, but treated as GMT time
                        // Session["UtcTimeset"] is a minute offset added to the date, so for -300
                        // a stored 14:00 shows as 09:00; an offset of +0 or a null one leaves the
                        // time as stored.
                        if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != (object)"" && Session["UtcTimeset"] != null)
                        {
                            dtField = dtField.AddMinutes(Convert.ToInt32(Session["UtcTimeset"])); // when user time pref is not GMT
                        }

                        // The string in Session["strculture"] is passed as the DateTime format
                        // argument.
                        varRetVal = dtField.ToString(Session["strculture"].ToString());
                    }
                }

                return varRetVal;
            }
            catch
            {
                return "";
            }
        }
    }//end of   GetValue

    /// <summary>
    /// Validates a duration typed by the user according to statsdurationdisplay. Decimal mode
    /// accepts an empty value or a number; any other mode requires hours ending in hr, one space,
    /// then minutes ending in m.
    /// </summary>
    private bool CheckDuration(string strVal) // check duration input format
    {
        bool boolRetVal = true;
        string strDurDisp = SysDA.GetSettingValue("statsdurationdisplay", Application);
        if (strDurDisp == "decimal")
        {
            if ((strVal != "") // empty allowed
                && (!LayUtil.IsNumeric(strVal)))
            {
                boolRetVal = false;
            }
        }
        else
        {
            if (strVal != "")
            {
                // Each pass of this loop repeats the same test on the whole string, so the result
                // equals that of one pass; any failure sets false, and nothing sets it back to
                // true.
                for (int i = 0; i < strVal.Length; i++)
                {
                    string[] strValArr = strVal.Split(' ');
                    // Examples: 2hr 30m passes; 2HR 30M passes because suffixes are compared after
                    // lowercasing; 2hr 75m fails because minutes must be below 60; 150 and 2hr30m
                    // fail because they do not split into exactly two parts.
                    if (strValArr.Length == 2)
                    {
                        string strFirst = strValArr.ElementAtOrDefault(0);
                        if (strFirst.ToLower().EndsWith("hr", StringComparison.Ordinal))
                        {
                            if (!LayUtil.IsNumeric(strFirst.Substring(0, strFirst.Length - 2)))
                            {
                                boolRetVal = false;
                            }
                        }
                        else
                        {
                            boolRetVal = false;
                        }

                        string strSecond = strValArr.ElementAtOrDefault(1);
                        if (strSecond.ToLower().EndsWith("m", StringComparison.Ordinal))
                        {
                            string strMins=strSecond.Substring(0, strSecond.Length - 1);
                            if (LayUtil.IsNumeric(strMins))
                            {
                                int nMins = int.Parse(strMins);
                                if (nMins >= 60)
                                {
                                    boolRetVal = false;
                                }
                            }
                            else
                            {
                                boolRetVal = false;
                            }
                        }
                        else
                        {
                            boolRetVal = false;
                        }
                    }
                    else
                    {
                        boolRetVal = false;
                    }
                }
            }
            else
            {
                // In hour-minute mode an empty value is rejected, unlike in decimal mode.
                boolRetVal = false;
            }
        }// Not decimal
        return boolRetVal;
    } // end of CheckDuration

    /// <summary>
    /// Maps Monday to 1 through Sunday to 7, the numbering used by the open1..open7 and
    /// close1..close7 elements of xmlHours.
    /// </summary>
    private string GetWeekDayNum(DateTime dt)
    {
        string strRetVal;
        switch(dt.DayOfWeek.ToString())
        {
            case "Monday": strRetVal="1"; break;
            case "Tuesday": strRetVal="2"; break;
            case "Wednesday": strRetVal="3"; break;
            case "Thursday": strRetVal="4"; break;
            case "Friday": strRetVal="5"; break;
            case "Saturday": strRetVal = "6"; break;
            case "Sunday": strRetVal="7"; break;
            default: strRetVal = "7"; break;
        }
        return strRetVal;
    }

    private void PrePareHrHash()
    {
        // Both tables are built together from xmlHours, which LoadSus sets, so the null check in
        // either lookup builds both. Each day's element text is stored as-is, e.g. open1 holds
        // Monday's opening time text.
        htOpenHr= new Hashtable();
        htCloseHr = new Hashtable();

        for(int i=1;i<8;i++)
        {
            string strOpenElm = "open" + i.ToString();
            string strCloseElm = "close" + i.ToString();
            htOpenHr.Add(strOpenElm, xmlHours.DocumentElement.GetElementsByTagName(strOpenElm).Item(0).InnerText);
            htCloseHr.Add(strCloseElm, xmlHours.DocumentElement.GetElementsByTagName(strCloseElm).Item(0).InnerText);
        }
    }

    private string GetOpenTime(DateTime dt)
    {
        if(htOpenHr==null)
        {
            PrePareHrHash();
        }
        // The first call builds the hour tables; a weekday with no stored entry gives an empty
        // string.
        string key = "open" + GetWeekDayNum(dt);
        if(htOpenHr[key]!=null)
        {
            return htOpenHr[key].ToString();
        }
        return "";
    }
    
    private string GetCloseTime(DateTime dt)
    {
        if (htCloseHr == null)
        {
            PrePareHrHash();
        }
        string key = "close" + GetWeekDayNum(dt);
        if (htCloseHr[key] != null)
        {
            return htCloseHr[key].ToString();
        }
        return "";
    }
 
    /// <summary>
    /// A day counts as working only when both its opening and closing texts are non-empty; if
    /// either is missing, the whole day is non-working.
    /// </summary>
    private bool IsWorking(DateTime dt)
    {
        string strOT=GetOpenTime(dt);
        string strCT = GetCloseTime(dt);
        if (strOT == "" || strCT == "") return false;
        else return true;

    }

    /// <summary>
    /// Builds listSus: the time outside working hours from strBegin to the end of the escalation
    /// window, plus recorded suspensions, then passes the list to MergeSusPrdList.
    /// </summary>
    private void LoadSus(string strReqId, string strProblemId, string strSiteId, string strBegin)
    {
        string strCompany = UserDA.GetComNameFrmSiteId(strSiteId);

        string strXml = "";

        // Working hours come from the site's XML when set, else the company's, else the global
        // hours.
        DataSet dsSite = UserDA.GetSitesById(strSiteId);
        if (dsSite != null && dsSite.Tables.Count > 0 && dsSite.Tables[0].Rows.Count > 0 && dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() != "")
        {
            strXml = dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
            
            xmlHours = new XmlDocument();
            xmlHours.LoadXml(strXml);
        }
        else
        {
            DataSet dsComp = UserDA.GetCompanyInfo(strCompany);
            if (dsComp != null && dsComp.Tables.Count > 0 && dsComp.Tables[0].Rows.Count > 0 && dsComp.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() != "")
            {
                strXml = dsComp.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
            
                xmlHours = new XmlDocument();
                xmlHours.LoadXml(strXml);
            }
            else
            {
                xmlHours = UserDA.LoadGlobalHoursXML();
            }
        }//end of get site workinghours_xml            

        listSus = new List<SusPeriod>();
        SusPeriod sp;
        DateTime dtBeg = DateTime.Parse(strBegin);        

        // The window ends at now plus the number of months in appescalationlimit.
        DateTime dtEnd = DateTime.Now.AddMonths(Int32.Parse(SysDA.GetSettingValue("appescalationlimit", Application)));

        // Same-day case: the window lies within one date, so its non-working parts are cut around
        // that day's opening and closing times.
        if (DateTime.Compare(dtBeg.Date, dtEnd.Date) == 0)
        {            
            if (!IsWorking(dtBeg))
            {
                sp = new SusPeriod(dtBeg, dtEnd);
                listSus.Add(sp);
            }
            else
            {
                string strOT = GetOpenTime(dtBeg);
                string strCT = GetCloseTime(dtBeg);

                // The stored time text is joined to the date's short string, so the hour XML must
                // hold times that DateTime.Parse accepts in the current culture.
                DateTime dtOpen = DateTime.Parse(dtBeg.ToShortDateString() + " " + strOT);
                DateTime dtClose = DateTime.Parse(dtBeg.ToShortDateString() + " " + strCT);

                // Trace with hours 09:00-17:00. Begin 07:00 and end 20:00 gives 07:00-09:00 and
                // 17:00-20:00; end 08:00 gives 07:00-08:00; end 12:00 gives 07:00-09:00 only.
                if (DateTime.Compare(dtBeg, dtOpen) < 0)
                {
                    if (DateTime.Compare(dtEnd, dtOpen) < 0)
                    {
                        sp = new SusPeriod(dtBeg, dtEnd);
                        listSus.Add(sp);
                    }
                    else if (DateTime.Compare(dtEnd, dtClose) > 0)
                    {
                        sp = new SusPeriod(dtBeg, dtOpen);
                        listSus.Add(sp);
                        sp = new SusPeriod(dtClose, dtEnd);
                        listSus.Add(sp);
                    }
                    else
                    {
                        sp = new SusPeriod(dtBeg, dtOpen);
                        listSus.Add(sp);
                    }

                }
                else if (DateTime.Compare(dtBeg, dtClose) < 0)
                {
                    // A begin inside working hours suspends only the time after closing, and
                    // nothing if the end comes before closing.
                    if (DateTime.Compare(dtEnd, dtClose) > 0)
                    {
                        sp = new SusPeriod(dtClose, dtEnd);
                        listSus.Add(sp);
                    }
                }
                else
                {
                    // A begin after closing suspends the rest of the window.
                    sp = new SusPeriod(dtBeg, dtEnd);
                    listSus.Add(sp);
                }

            }
        }
        else
        {
            // Multi-day case: diff counts calendar days between the two dates, and dtCur marks
            // where the current non-working stretch began.
            TimeSpan ts=dtEnd.Date.Subtract(dtBeg.Date);
            int diff=ts.Days;

            DateTime dtCur;            

            // On the first day, dtCur becomes the begin time when the day is non-working or
            // already closed, and the closing time when the begin falls before or during working
            // hours; a begin before opening also records begin to opening.
            if (!IsWorking(dtBeg))
            {
                dtCur = dtBeg;
            }
            else
            {
                string strOT = GetOpenTime(dtBeg);
                string strCT = GetCloseTime(dtBeg);

                DateTime dtOpen = DateTime.Parse(dtBeg.ToShortDateString() + " " + strOT);
                DateTime dtClose = DateTime.Parse(dtBeg.ToShortDateString() + " " + strCT);

                if (DateTime.Compare(dtBeg, dtOpen) < 0)
                {
                    sp = new SusPeriod(dtBeg, dtOpen);
                    listSus.Add(sp);
                    dtCur = dtClose;
                }
                else if (DateTime.Compare(dtBeg, dtClose) < 0)
                {
                    dtCur = dtClose;
                }
                else
                {
                    dtCur = dtBeg;
                }
            }
            
            // Covers the days strictly between the first and last dates. Each working day ends the
            // stretch at its opening time and starts a new one at its closing time, and
            // non-working days add nothing, so the stretch runs across them. With Monday-Friday
            // 09:00-17:00 and dtCur at Friday 17:00, Monday adds Friday 17:00 to Monday 09:00 and
            // moves dtCur to Monday 17:00.
            for (int i = 1; i < diff; i++)
            {
                DateTime dtTemp=dtBeg.AddDays(i);
                if (IsWorking(dtTemp))
                {
                    string strOT = GetOpenTime(dtTemp);
                    string strCT = GetCloseTime(dtTemp);

                    DateTime dtOpen = DateTime.Parse(dtTemp.ToShortDateString() + " " + strOT);
                    DateTime dtClose = DateTime.Parse(dtTemp.ToShortDateString() + " " + strCT);

                    sp = new SusPeriod(dtCur, dtOpen);
                    listSus.Add(sp);

                    dtCur = dtClose;
                }

            }

            // Last day: a non-working day or an end before opening extends the stretch to the end;
            // an end during working hours closes it at opening; an end after closing also adds
            // closing to end.
            if (!IsWorking(dtEnd))
            {
                sp = new SusPeriod(dtCur, dtEnd);
                listSus.Add(sp);
            }
            else
            {
                string strOT = GetOpenTime(dtEnd);
                string strCT = GetCloseTime(dtEnd);

                DateTime dtOpen = DateTime.Parse(dtEnd.ToShortDateString() + " " + strOT);
                DateTime dtClose = DateTime.Parse(dtEnd.ToShortDateString() + " " + strCT);

                if (DateTime.Compare(dtEnd, dtOpen) < 0)
                {
                    sp = new SusPeriod(dtCur, dtEnd);
                    listSus.Add(sp);
                }
                else if (DateTime.Compare(dtEnd, dtClose) < 0)
                {
                    sp = new SusPeriod(dtCur, dtOpen);
                    listSus.Add(sp);
                }
                else
                {
                    sp = new SusPeriod(dtCur, dtOpen);
                    listSus.Add(sp);
                    sp = new SusPeriod(dtClose, dtEnd);
                    listSus.Add(sp);
                }
            }             
        }// if not the same day

        // add recorded suspensions
        DataSet dsSus = null;
        // Recorded suspensions between begin and now are read for the request when strReqId is
        // non-empty, otherwise for the problem; with neither, none are added.
        if (strReqId != "")
        {
            dsSus = UserDA.GetSuspension(strReqId, strSiteId, strCompany, dtBeg, DateTime.Now);
        }
        else if (strProblemId != "")
        {
            dsSus = UserDA.GetProblemSuspension(strProblemId, strSiteId, strCompany, dtBeg, DateTime.Now);
        }

        if (dsSus != null && dsSus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsSus.Tables[0].Rows)
            {
                string strEnd = dr["sys_suspend_end"].ToString();
                if (strEnd == "")
                {
                    // A suspension without an end is treated as running until 1000 years after the
                    // window end, and is built with the extra true argument.
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), dtEnd.AddYears(1000), true); 
                }
                else
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), DateTime.Parse(dr["sys_suspend_end"].ToString()));
                
                listSus.Add(sp);
            }            
        }

        // Called once, after every generated and recorded period is in listSus; recorded periods
        // can overlap the gaps built from working hours.
        MergeSusPrdList();        

    }//end of LoadSus

    /// <summary>
    /// Finds the site of the request when strReqId is numeric, else of the problem when
    /// strProblemId is numeric, then builds listSus; with neither, the site id stays empty. An
    /// empty begin returns at once and leaves listSus as it was.
    /// </summary>
    private void LoadSus(string strReqId, string strProblemId, string strBegin)
    {
        if (strBegin == "")
            return;
        
        string strSiteId = "";

        if (LayUtil.IsNumeric(strReqId))
        {
            DataSet ds = RequestDA.GetReqFullInfoById(strReqId);
            strSiteId = LayUtil.GetValue(ds, "sys_siteid");
        }
        else if (LayUtil.IsNumeric(strProblemId))
        {
            DataSet ds = ProblemDA.GetProblemFullInfoById(strProblemId);
            strSiteId = LayUtil.GetValue(ds, "sys_siteid");
        }

        LoadSus(strReqId, strProblemId, strSiteId, strBegin);
        
    }
}//end of class
