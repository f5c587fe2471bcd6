/*
 * Fills and manages the drop-down lists of a request form and loads an incoming mail's details
 * into defaults for a new request. Request types form a tree stored as slash-joined paths, for
 * example "Hardware/Printer". Each tree level has its own drop-down named "ddsys_requesttype_id"
 * plus the level number, inside the placeholder phCtrls. When a level changes,
 * ReqTypeSel_ValueChanged clears the deeper levels and rebuilds the path. ReqTypeChgRelated then
 * suggests an analyst and group, and the next level is filled with its children. The methods share
 * page fields such as strReqClass, nReqTypeCtrlCnt, htChildName, dsUser and htMailVal, plus the
 * ViewState keys "sys_request_id", "sys_mail_id" and "reqclass".
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using Infragistics.Web.UI.GridControls;
using System.DirectoryServices;
using System.Web.Mail;
using Infragistics.Web.UI.ListControls;

public partial class Analyst_ReqInfo : System.Web.UI.Page
{
    /// <summary>
    /// Fills a generic list drop-down from the named sub-item list. A blank item always comes
    /// first, so the control can show no choice.
    /// </summary>
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty, string ctrName)
    {
        DataSet dsItem = LibComboDA.GetSubItemList(strList);
        DropDownItem it = new DropDownItem("", "");
        dd.Items.Add(it);
        bool bProList = false;

        if ((dsItem != null) && (dsItem.Tables.Count > 0))
        {
            foreach (DataRow dr in dsItem.Tables[0].Rows)
            {
                bProList = true;
                it = new DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString());
                dd.Items.Add(it);
                // An empty "sys_request_id" means a new request. The row whose "isdefault" is
                // non-empty is preselected, and if several rows are marked, the last one wins.
                if ((ViewState["sys_request_id"].ToString() == "") && (dr["isdefault"].ToString() != ""))
                {
                    dd.SelectedValue = dr["listitem"].ToString();
                }
            }
            // For an existing request whose list returned no rows, the saved value is read from
            // the request's own column ctrName. It is added as an item so the stored value can
            // still be shown and selected.
            if ((ViewState["sys_request_id"].ToString() != "") && (!bProList))
            {
                DataSet dsReqInfo = RequestDA.GetReqById(ViewState["sys_request_id"].ToString());
                if ((dsReqInfo != null) && (dsReqInfo.Tables.Count > 0))
                {
                    foreach (DataRow dr in dsReqInfo.Tables[0].Rows)
                    {
                        it = new DropDownItem(dr[ctrName].ToString(), dr[ctrName].ToString());
                        dd.Items.Add(it);
                        dd.SelectedValue = dr[ctrName].ToString();
                    }
                }
                else
                {
                    dd.SelectedValue = strList;
                }
            }
        }
    }

    /// <summary>
    /// Returns the value selected in the request-type drop-down at depth nDepth. Returns "" when
    /// that drop-down is not in phCtrls or has no selection.
    /// </summary>
    private string GetReqTypeDD(int nDepth)
    {
        string strRet = "";
        Control ctrl = phCtrls;
        WebDropDown dd;
        dd = (WebDropDown)ctrl.FindControl("ddsys_requesttype_id" + nDepth.ToString());
        if (dd != null)
        {
            if (dd.SelectedItem != null)
            {
                strRet = dd.SelectedItem.Value;
            }
            else
            {
                strRet = "";
            }
        }
        return strRet;
    }
    /// <summary>
    /// Joins the selections of all levels above nDepth into a slash path. For example, nDepth 3
    /// with level 1 = "A" and level 2 = "B" gives "A/B", and nDepth 1 gives "". An unselected level
    /// adds an empty segment, as in "A//C".
    /// </summary>
    private string GetParentReqType(int nDepth)
    {
        string strParentType = "";

        for (int i = 1; i < nDepth; i++)
        {
            if (i != 1)
            {
                strParentType += "/";
            }
            strParentType += GetReqTypeDD(i);
        }
        return strParentType;
    }
    /// <summary>
    /// Suggests an assignee and group after the request type changes, and applies the type's
    /// default priority. strReqTypeId is the full slash path of the chosen type.
    /// </summary>
    private void ReqTypeChgRelated(string strReqTypeId)
    {
        Control ctrl = phCtrls;
        // Runs only for users whose role is not "enduser" and only when the "appautoassignrequest"
        // setting starts with "ap" in any letter case. The length check stops Substring from
        // throwing on shorter values.
        if ((Session["Role"].ToString() != "enduser") && (SysDA.GetSettingValue("appautoassignrequest", Application).Length >= 2) && (SysDA.GetSettingValue("appautoassignrequest", Application).Substring(0, 2).ToLower() == "ap"))
        {
            string strSite = "";
            string strClient = "";
            string strSiteId = sys_siteidH.Text;
            string strClientId = GetUserInputText("sys_eusername");
            if (strSiteId != "")
            {
                DataSet dsSite = UserDA.GetSitesById(strSiteId);
                if ((dsSite != null) && (dsSite.Tables.Count > 0) && (dsSite.Tables[0].Rows.Count > 0))
                {
                    strSite = dsSite.Tables[0].Rows[0]["sys_site_username"].ToString();
                }
            }
            if (strClientId != "")
            {
                DataSet dsClient = EUserDA.GetDeptByEUser(strClientId);
                if ((dsClient != null) && (dsClient.Tables.Count > 0) && (dsClient.Tables[0].Rows.Count > 0))
                {
                    strClient = dsClient.Tables[0].Rows[0]["sys_eclient_username"].ToString();
                }
            }
            string strAssignedTo = "";
            string strAssignGroup = "";
            string strAssignType = "";
            // The request type's assign type decides the first candidate: "1" takes the site's
            // user, "2" the end user's department user, and "3" the analyst stored on the type.
            // Any other value leaves the candidate empty.
            DataSet dsRT = RequestDA.GetReqTypeById(strReqTypeId);
            if ((dsRT != null) && (dsRT.Tables.Count > 0) && (dsRT.Tables[0].Rows.Count > 0))
            {
                DataRow dtRow = dsRT.Tables[0].Rows[0];
                strAssignType = dtRow["sys_requesttype_assigntype"].ToString();
                if (strAssignType == "1")
                {
                    strAssignedTo = strSite;    //// Assigned To Site
                }
                else if (strAssignType == "2")
                {
                    strAssignedTo = strClient;    //// Assigned To Client
                }
                else if (strAssignType == "3")
                {
                    strAssignedTo = dtRow["sys_requesttype_assignto"].ToString();    //// Assigned To Specific Analyst
                }

                // The type's default priority is written to the priority drop-down, whose child
                // name is looked up through htChildName.
                string strPriId = dtRow["sys_priority_id"].ToString();
                if (strPriId != "")
                {
                    WebDropDown dd = (WebDropDown)ctrl.FindControl("dd" + htChildName["sys_requestpriority"]);
                    if (dd != null)
                    {
                        dd.SelectedValue = strPriId;
                    }
                }
            }

            // The configured strategies run only when the assign type gave no analyst.
            if (strAssignedTo == "")
            {
                string strOption = SysDA.GetSettingValue("appautoassignrequest", Application).ToLower();
                string strAssConsite = SysDA.GetSettingValue("appautoassigncontraintosite", Application);
                // Maps each request type id to its parent id so a search can climb the tree.
                // Hashtable.Add throws if the list repeats an id.
                Hashtable hsReqType = new Hashtable();
                DataSet dsReqType = RequestDA.GetReqTypeList();
                if ((dsReqType != null) && (dsReqType.Tables.Count > 0))
                {
                    foreach (DataRow dr in dsReqType.Tables[0].Rows)
                    {
                        hsReqType.Add(dr["sys_requesttype_id"].ToString(), dr["sys_requesttypeparent_id"].ToString());
                    }
                }
                if (strOption == "ap preference load balancing")    //// Use Preference and load balancing
                {
                    string strReqTypeFind;
                    strReqTypeFind = strReqTypeId;
                    // Climbs from the chosen type toward the root until some level has a suggested
                    // analyst. With "A/B/C" and no match, it tries "A/B/C", then "A/B", then "A".
                    // Top-level types map to an empty parent, which ends the loop. If a type is
                    // missing from the map, the loop stops at the break below.
                    while ((strReqTypeFind != "") && (strAssignedTo == ""))     //// Get the available ana from its request type
                    {
                        if ((strSiteId != "") && (strAssConsite == "true"))
                        {
                            // When the site constraint is on and a site is known, the suggestion
                            // comes from analysts limited to that site.
                            strAssignedTo = UserDA.GetReqTypeSuggestedUserSiteRes(strReqTypeFind, strSiteId);
                        }
                        else
                        {
                            strAssignedTo = UserDA.GetReqTypeSuggestedUser(strReqTypeFind);
                        }
                        if ((strAssignedTo != "") || (hsReqType[strReqTypeFind] == null))
                        {
                            break;
                        }
                        else
                        {
                            strReqTypeFind = hsReqType[strReqTypeFind].ToString();
                        }
                    }
                }
                if (strAssignedTo == "")
                {
                    // Falls back to load-based choice when skills are not enforced or the plain
                    // load-balancing option is set.
                    if (SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false" || strOption == "ap load balancing")   //// Get the available ana from "Ready"
                    {
                        if ((strSiteId != "") && (strAssConsite == "true"))
                        {
                            strAssignedTo = UserDA.GetLoadSuggestedUserSiteRes(strSiteId);
                        }
                        else
                        {
                            strAssignedTo = UserDA.GetLoadSuggestedUser();
                        }
                    }
                }

                // The group search runs separately from the analyst search and climbs the tree the
                // same way. When an analyst was found, the group is later replaced by that
                // analyst's default group.
                if (strOption == "ap preference load balancing group")    //// Use Preference and load balancing to Group
                {
                    string strReqTypeFind;
                    strReqTypeFind = strReqTypeId;
                    while ((strReqTypeFind != "") && (strAssignGroup == ""))     //// Get the available ana group from its request type
                    {
                        if ((strSiteId != "") && (strAssConsite == "true"))
                        {
                            strAssignGroup = UserDA.GetReqTypeSuggestedGrpSiteRes(strReqTypeFind, strSiteId);
                        }
                        else
                        {
                            strAssignGroup = UserDA.GetReqTypeSuggestedGrp(strReqTypeFind);
                        }
                        if ((strAssignGroup != "") || (hsReqType[strReqTypeFind] == null))
                        {
                            break;
                        }
                        else
                        {
                            strReqTypeFind = hsReqType[strReqTypeFind].ToString();
                        }
                    }
                }
                if (strAssignGroup == "")
                {
                    if (SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false" || strOption == "ap load balancing group")   //// Get the available ana from "Ready"
                    {
                        if ((strSiteId != "") && (strAssConsite == "true"))
                        {
                            strAssignGroup = UserDA.GetLoadSuggestedGrpSiteRes(strSiteId);
                        }
                        else
                        {
                            strAssignGroup = UserDA.GetLoadSuggestedGrp();
                        }
                    }
                }
            }

            TextBox wt = (TextBox)ctrl.FindControl("text" + htChildName["sys_assignedto"]);
            TextBox wtGrp = (TextBox)ctrl.FindControl("text" + htChildName["sys_assignedtoanalgroup"]);

            // A found analyst takes priority: both the visible text box and the hidden field
            // receive the analyst and the analyst's default group. If the analyst has no group
            // rows, the group becomes "". When only a group was found, the analyst fields are left
            // unchanged.
            if (strAssignedTo != "")
            {
                DataSet dsUserGrp = UserDA.GetUserGrpsDef(strAssignedTo);
                if ((dsUserGrp != null) && (dsUserGrp.Tables.Count > 0) && (dsUserGrp.Tables[0].Rows.Count > 0))
                {
                    strAssignGroup = dsUserGrp.Tables[0].Rows[0]["sys_analgroup"].ToString();
                }
                else
                {
                    strAssignGroup = "";
                }
                if (wt != null)
                {
                    wt.Text = strAssignedTo;
                }
                sys_assignedtoH.Text = strAssignedTo;
                if (wtGrp != null)
                {
                    wtGrp.Text = strAssignGroup;
                }
                sys_assignedtoanalgroupH.Text = strAssignGroup;
            }
            else if (strAssignGroup != "")
            {
                if (wtGrp != null)
                {
                    wtGrp.Text = strAssignGroup;
                }
                sys_assignedtoanalgroupH.Text = strAssignGroup;
            }
        }
    }
    /// <summary>
    /// Restores a saved type path into the chain of level drop-downs. "A/B/C" fills level 1 with
    /// "A", level 2 with "A/B" and level 3 with "A/B/C".
    /// </summary>
    private void SetReqTypeValue(string strReqTypeApply)
    {
        Control ctrl = phCtrls;
        string strReqType = strReqTypeApply;
        WebDropDown dd;
        string[] arrParent = strReqType.Split('/');
        string strPar = arrParent[0];
        // Level 1 must be set first: SetDDReqType reads the selections of earlier levels through
        // GetParentReqType to find the children for later levels.
        dd = (WebDropDown)ctrl.FindControl("ddsys_requesttype_id1");
        if (dd != null)
        {
            SetDDReqType(dd, strPar, 1);
        }

        // strPar grows by one segment per level, and its last segment is the value selected at
        // that level.
        for (int i = 1; i < arrParent.Length; i++)
        {
            strPar = strPar + "/" + arrParent[i];
            dd = (WebDropDown)ctrl.FindControl("ddsys_requesttype_id" + (i + 1).ToString());
            if (dd != null)
            {
                SetDDReqType(dd, strPar, i + 1);
            }
        }
    }
    /// <summary>
    /// Handles a change in any request-type level: it rebuilds the path, updates the hidden path
    /// field and assignment, and reloads the next level.
    /// </summary>
    protected void ReqTypeSel_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        Control ctrl = phCtrls;
        WebDropDown dsender = (WebDropDown)sender;
        // Removes blank items after the first position. After each removal, i is reset to 0 so the
        // loop's increment restarts the scan at index 1 over the shifted list.
        for (int i = 1; i < dsender.Items.Count; i++)
        {
            if (dsender.Items[i].Text.ToString() == "")
            {
                dsender.Items.RemoveAt(i);
                i = 0;
            }
        }
        // The "Index" attribute holds the sender's depth. A non-numeric value stops handling
        // before anything is cleared.
        string strIdx = dsender.Attributes["Index"].ToString();
        if (!LayUtil.IsNumeric(strIdx))
        {
            return;
        }
        int nRow = int.Parse(strIdx);
        WebDropDown dd;

        // Every level below the sender is emptied, because its children depended on the old
        // selection.
        for (int nDepth = (nRow + 1); nDepth <= nReqTypeCtrlCnt; nDepth++)
        {
            dd = (WebDropDown)ctrl.FindControl("ddsys_requesttype_id" + nDepth.ToString());
            if (dd != null)
            {
                dd.Items.Clear();
                dd.SelectedValue = "";
                dd.CurrentValue = "";
            }
        }
        string strParent;
        // Builds the full path: the parents above the sender plus the sender's own value. For
        // example, parents "A" and selection "B" give "A/B". When the selection is empty, the path
        // stays at the parents only.
        strParent = GetParentReqType(nRow);
        if (dsender.SelectedValue != "")
        {
            if (strParent != "")
            {
                strParent += "/";
            }
            strParent += dsender.SelectedValue;
        }
        // The hidden field keeps the path even when it is empty; an empty path ends handling
        // before assignment and child loading.
        sys_requesttype_idH.Text = strParent;
        if (strParent == "")
        {
            return;
        }
        ReqTypeChgRelated(strParent);

        dd = (WebDropDown)ctrl.FindControl("ddsys_requesttype_id" + (nRow + 1).ToString());
        // Focuses the sender and stores the next level in ctrlFocus. If the sender's level is not
        // found, the call on null throws, and the empty catch skips the focus step.
        try
        {
            WebDropDown ddf = (WebDropDown)ctrl.FindControl("ddsys_requesttype_id" + nRow.ToString());
            ddf.Focus();
            ctrlFocus = dd;
        }
        catch
        {
        }
        if (dd != null)
        {
            dd.Items.Clear();
            // Children of the new path become the items of the next level.
            DataSet dsReq = RequestDA.GetReqTypeByClassParent(strReqClass, strParent);
            if ((dsReq != null) && (dsReq.Tables.Count > 0))
            {
                // The first row's "denycount" decides the blank first item. A row with "denycount"
                // other than "0" is skipped below.
                if ((dsReq.Tables[0].Rows.Count > 0) && (dsReq.Tables[0].Rows[0]["denycount"].ToString() == "0"))
                {
                    DropDownItem it = new DropDownItem("", "");
                    dd.Items.Add(it);
                }
                foreach (DataRow dr in dsReq.Tables[0].Rows)
                {
                    if (dr["denycount"].ToString() == "0")
                    {
                        string strId = dr["sys_requesttype_id"].ToString();
                        string strPare = dr["sys_requesttypeparent_id"].ToString();
                        string strDisp = strId;
                        if (strPare != "")
                        {
                            // A child's id is its full path, so the parent prefix and its slash
                            // are cut off for display. Id "Hardware/Printer" with parent
                            // "Hardware" shows as "Printer".
                            strDisp = strId.Substring(strPare.Length + 1);
                        }
                        DropDownItem it = new DropDownItem(strDisp, strDisp);
                        dd.Items.Add(it);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fills the drop-down at level nDepth with the allowed request types under its parent path,
    /// then selects that level's segment of strVal.
    /// </summary>
    private void SetDDReqType(WebDropDown dd, string strVal, int nDepth)
    {
        DataSet dsReq = null;
        // Level 1 lists top-level types, which are queried with an empty parent.
        if (nDepth == 1)
        {
            dsReq = RequestDA.GetReqTypeByClassParent(strReqClass, "");
        }
        else
        {
            // Deeper levels take the parent from the drop-downs above, not from strVal. If that
            // parent is empty, no query runs and the items are left as they were.
            string strParent = GetParentReqType(nDepth);
            if (strParent != "")
            {
                dsReq = RequestDA.GetReqTypeByClassParent(strReqClass, strParent);
            }
        }
        if ((dsReq != null) && (dsReq.Tables.Count > 0))
        {
            dd.Items.Clear();
            // One blank item is added, but only if at least one row is allowed ("denycount" "0").
            // The break stops a second blank item from being added.
            if (dsReq.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsReq.Tables[0].Rows)
                {
                    if (dr["denycount"].ToString() == "0")
                    {
                        DropDownItem it = new DropDownItem("", "");
                        dd.Items.Add(it);
                        break;
                    }
                }
            }
            foreach (DataRow dr in dsReq.Tables[0].Rows)
            {
                if (dr["denycount"].ToString() == "0")
                {
                    string strId = dr["sys_requesttype_id"].ToString();
                    string strPare = dr["sys_requesttypeparent_id"].ToString();
                    string strDisp = strId;
                    if (strPare != "")
                    {
                        strDisp = strId.Substring(strPare.Length + 1);
                    }
                    DropDownItem it = new DropDownItem(strDisp, strDisp);
                    dd.Items.Add(it);
                }
            }
        }
        // The path is split on every call, so each level reads the segments of its own strVal.
        strReqTypeArray = strVal.Split('/');

        // The selection is made only when strVal has a segment at this depth. With strVal "A/B" at
        // depth 2, it selects "B". With strVal "A" at depth 2, nothing is selected.
        if (strReqTypeArray.Length > (nDepth - 1))
        {
            dd.SelectedValue = strReqTypeArray[nDepth - 1];
        }
    }
    /// <summary>
    /// Fills the priority list. A "(None)" item with an empty value comes first, and an empty
    /// strVal selects it.
    /// </summary>
    private void SetDDPriority(WebDropDown dd, string strVal)
    {
        string strPriorityAccessRight = GetUserVal("sys_priorityaccesssite");

        dd.Items.Clear();
        DataSet dsItem;
        // A "sys_priorityaccesssite" value of "0" for the current user lists every priority. Any
        // other value, including "" when no user data is loaded, lists only the priorities of the
        // signed-in user's sites.
        if (strPriorityAccessRight == "0")
        {
            dsItem = LibPriorityDA.GetPriorityInfo("");
        }
        else
        {
            dsItem = LibPriorityDA.GetUserSitePri(Session["User"].ToString());
        }
        DropDownItem it = new DropDownItem("(None)", "");
        dd.Items.Add(it);
        if ((dsItem != null) && (dsItem.Tables.Count > 0))
        {
            foreach (DataRow dr in dsItem.Tables[0].Rows)
            {
                it = new DropDownItem(dr["sys_priority_id"].ToString(), dr["sys_priority_id"].ToString());
                dd.Items.Add(it);
            }
        }
        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }
    /// <summary>
    /// Fills the impact list. Each item shows the impact name and carries its id as the value, so
    /// strVal must be an id.
    /// </summary>
    private void SetDDImpact(WebDropDown dd, string strVal)
    {
        DataSet dsItem = LibImpactDA.GetItemInfo("");
        DropDownItem it = new DropDownItem("(None)", "");
        dd.Items.Add(it);
        if ((dsItem != null) && (dsItem.Tables.Count > 0))
        {
            foreach (DataRow dr in dsItem.Tables[0].Rows)
            {
                it = new DropDownItem(dr["sys_impact"].ToString(), dr["sys_impact_id"].ToString());
                dd.Items.Add(it);
            }
        }
        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }
    /// <summary>
    /// Fills the urgency list the same way: the name is the text and the id is the value, with
    /// "(None)" first.
    /// </summary>
    private void SetDDUrgency(WebDropDown dd, string strVal)
    {
        DataSet dsItem = LibUrgencyDA.GetItemInfo("");
        DropDownItem it = new DropDownItem("(None)", "");
        dd.Items.Add(it);
        if ((dsItem != null) && (dsItem.Tables.Count > 0))
        {
            foreach (DataRow dr in dsItem.Tables[0].Rows)
            {
                it = new DropDownItem(dr["sys_urgency"].ToString(), dr["sys_urgency_id"].ToString());
                dd.Items.Add(it);

            }
        }
        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }

    }
    /// <summary>
    /// Fills the IT service list: the service name is the text, the id is the value, and "(None)"
    /// with an empty value comes first.
    /// </summary>
    private void SetDDITService(WebDropDown dd, string strVal)
    {
        DataSet dsItem = LibITServiceDA.GetItemInfo("");
        DropDownItem it = new DropDownItem("(None)", "");
        dd.Items.Add(it);
        if ((dsItem != null) && (dsItem.Tables.Count > 0))
        {
            foreach (DataRow dr in dsItem.Tables[0].Rows)
            {
                it = new DropDownItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
                dd.Items.Add(it);

            }
        }
        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }

    /// <summary>
    /// Reads one field from the first row of dsUser. Returns "" when there is no table or row, or
    /// when the column is absent, because the indexer throws and the catch returns "".
    /// </summary>
    public string GetUserVal(string strField)
    {
        if ((dsUser == null) || (dsUser.Tables.Count <= 0) || (dsUser.Tables[0].Rows.Count <= 0))
        {
            return "";
        }
        try
        {
            return dsUser.Tables[0].Rows[0][strField].ToString();
        }
        catch
        {
            return "";
        }
    }
    /// <summary>
    /// Prefills a new request from the stored mail whose id is in ViewState "sys_mail_id". Each
    /// field is keyed by its request column name in htMailVal. The method returns false only when
    /// the id is not numeric. It still returns true when no mail row is found, and htMailVal then
    /// stays empty.
    /// </summary>
    private bool LoadMailVal()
    {
        // htMailVal is replaced on every call, so values from an earlier call never remain.
        htMailVal = new Hashtable();
        string strMailId = ViewState["sys_mail_id"].ToString();
        if (!LayUtil.IsNumeric(strMailId))
        {
            return false;
        }
        DataSet dsMailInfo = MailDA.LoadMailInById(strMailId);
        if ((dsMailInfo != null) && (dsMailInfo.Tables.Count > 0) && (dsMailInfo.Tables[0].Rows.Count > 0))
        {
            DataRow dr = dsMailInfo.Tables[0].Rows[0];
            // The subject loses its reply or forward prefix and surrounding spaces. It is then cut
            // to 255 characters before it becomes the summary and the search text.
            string vSubject = LayUtil.RmvSubjectPrefix(dr["sys_mail_subject"].ToString().Trim());
            string vBody = dr["sys_mail_body"].ToString();

            htMailVal.Add("sys_mail_html", dr["sys_mail_html"].ToString());

            if (vSubject.Length > 255)
            {
                vSubject = vSubject.Substring(0, 255);
            }
            string id_search = vSubject.ToLower();
            htMailVal.Add("sys_problemsummary", vSubject);
            htMailVal.Add("sys_problemdesc", vBody);
            string strSiteId = dr["sys_siteid"].ToString();
            string strClientId = "";

            // The sender's address identifies the end user. The user's site is used only when the
            // mail carries no site of its own.
            DataSet dsClient = UserDA.GetEUserInfoByEmail(dr["sys_mail_fromemail"].ToString());
            if ((dsClient != null) && (dsClient.Tables.Count > 0) && (dsClient.Tables[0].Rows.Count > 0))
            {
                strClientId = dsClient.Tables[0].Rows[0]["sys_eusername"].ToString();
                htMailVal.Add("sys_eusername", strClientId);
                if (strSiteId == "")
                {
                    strSiteId = dsClient.Tables[0].Rows[0]["sys_siteid"].ToString();
                }
            }
            htMailVal.Add("sys_siteid", strSiteId);
            // A missing mail date falls back to the server's current time as text.
            string strDate = dr["sys_mail_date"].ToString();
            if (strDate != "")
            {
                htMailVal.Add("sys_requestdate", strDate);
            }
            else
            {
                htMailVal.Add("sys_requestdate", DateTime.Now.ToString());
            }
            htMailVal.Add("sys_requestclass_id", ViewState["reqclass"].ToString());
            // With a known end user, the asset and location from that user's latest request are
            // proposed.
            if (strClientId != "")
            {
                DataSet dsAsset = AssetDA.GetEUserReqLastAssetDS(strClientId);
                if ((dsAsset != null) && (dsAsset.Tables.Count > 0) && (dsAsset.Tables[0].Rows.Count > 0))
                {
                    htMailVal.Add("sys_asset_id", dsAsset.Tables[0].Rows[0]["sys_asset_id"].ToString());
                    htMailVal.Add("sys_asset_location", dsAsset.Tables[0].Rows[0]["sys_asset_location"].ToString());
                }
            }
            // The request type is found in stages, and the first stage that succeeds wins. First
            // the whole subject is looked up as a type id.
            string strRType = "";
            if (vSubject != "")
            {
                DataSet dsRType = LibReqTypeDA.GetReqTypeInfo(vSubject);
                if ((dsRType != null) && (dsRType.Tables.Count > 0) && (dsRType.Tables[0].Rows.Count > 0))
                {
                    strRType = dsRType.Tables[0].Rows[0]["sys_requesttype_id"].ToString();
                }
            }
            // Next, each keyword is tried against the lower-cased subject, ignoring case; the
            // first row that matches wins. Only if no keyword matches the subject is the body
            // searched, and that match is case-sensitive.
            if (strRType == "" && vSubject != "")
            {
                DataSet dsKey = LibEmailKeyWordsDA.GetItemInfo("");
                if ((dsKey != null) && (dsKey.Tables.Count > 0))
                {
                    foreach (DataRow dr1 in dsKey.Tables[0].Rows)
                    {
                        if (id_search.Contains(dr1["sys_keyword"].ToString().ToLower()))
                        {
                            strRType = dr1["sys_requesttype_id"].ToString();
                            break;
                        }
                    }
                    if (strRType == "")
                    {
                        foreach (DataRow dr1 in dsKey.Tables[0].Rows)
                        {
                            if (vBody.Contains(dr1["sys_keyword"].ToString()))
                            {
                                strRType = dr1["sys_requesttype_id"].ToString();
                                break;
                            }
                        }
                    }
                }
            }
            htMailVal.Add("sys_requesttype_id", strRType);
            // The priority starts from the application default and is replaced by the type's own
            // priority when the type has one.
            string strPriId = Application["appdefaultpriority"].ToString();
            if (strRType != "")
            {
                DataSet dsRType = LibReqTypeDA.GetReqTypeInfo(strRType);
                if ((dsRType != null) && (dsRType.Tables.Count > 0) && (dsRType.Tables[0].Rows.Count > 0))
                {
                    if ((dsRType.Tables[0].Rows[0]["sys_priority_id"].ToString() != ""))
                    {
                        strPriId = dsRType.Tables[0].Rows[0]["sys_priority_id"].ToString();
                    }
                }
            }
            htMailVal.Add("sys_requestpriority", strPriId);

            // "true" assigns the mail to the signed-in user. "spec" assigns it to the configured
            // user, but only if that user exists; otherwise the assignment keys are not set. Any
            // other value runs the end-user auto-assign strategies below.
            string strAutoAssignOld = SysDA.GetSettingValue("appautopopulateassignedto", Application);
            if (strAutoAssignOld == "true")
            {
                string strAssignTo = Session["User"].ToString();
                string strAnalGroup = UserDA.GetUserDefGrp(strAssignTo);
                htMailVal["sys_assignedto"] = strAssignTo;
                htMailVal["sys_assignedtoanalgroup"] = strAnalGroup;
            }
            else if (strAutoAssignOld == "spec")
            {
                if ((SysDA.GetSettingValue("appautopopulateassignedtospec", Application) != "") && (UserDA.CheckExistUser(SysDA.GetSettingValue("appautopopulateassignedtospec", Application))))
                {
                    string strAssignTo = SysDA.GetSettingValue("appautopopulateassignedtospec", Application);
                    string strAnalGroup = UserDA.GetUserDefGrp(strAssignTo);
                    htMailVal["sys_assignedto"] = strAssignTo;
                    htMailVal["sys_assignedtoanalgroup"] = strAnalGroup;
                }
            }
            else
            {
                // These strategies mirror ReqTypeChgRelated, but read
                // "appautoassignenduserrequest" and its option names without the "ap" prefix. They
                // start from the type found in the mail.
                string strAssignedTo = "";
                string strAssignGroup = "";
                string strOption = SysDA.GetSettingValue("appautoassignenduserrequest", Application).ToLower();
                string strAssConsite = SysDA.GetSettingValue("appautoassigncontraintosite", Application);
                Hashtable hsReqType = new Hashtable();
                DataSet dsReqType = RequestDA.GetReqTypeList();
                if ((dsReqType != null) && (dsReqType.Tables.Count > 0))
                {
                    foreach (DataRow dr1 in dsReqType.Tables[0].Rows)
                    {
                        hsReqType.Add(dr1["sys_requesttype_id"].ToString(), dr1["sys_requesttypeparent_id"].ToString());
                    }
                }

                // Climbs from the mail's type toward the root until an analyst is suggested. The
                // load-based fallback is used only when skills are not enforced.
                if (strOption == "preference load balancing")    //// Use Preference and load balancing
                {
                    string strReqTypeFind;
                    strReqTypeFind = strRType;
                    while ((strReqTypeFind != "") && (strAssignedTo == ""))     //// Get the available ana from its request type
                    {
                        if ((strSiteId != "") && (strAssConsite == "true"))
                        {
                            strAssignedTo = UserDA.GetReqTypeSuggestedUserSiteRes(strReqTypeFind, strSiteId);
                        }
                        else
                        {
                            strAssignedTo = UserDA.GetReqTypeSuggestedUser(strReqTypeFind);
                        }
                        if ((strAssignedTo != "") || (hsReqType[strReqTypeFind] == null))
                        {
                            break;
                        }
                        else
                        {
                            strReqTypeFind = hsReqType[strReqTypeFind].ToString();
                        }
                    }
                    if (strAssignedTo == "")
                    {
                        if (SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")   //// Get the available ana from "Ready"
                        {
                            if ((strSiteId != "") && (strAssConsite == "true"))
                            {
                                strAssignedTo = UserDA.GetLoadSuggestedUserSiteRes(strSiteId);
                            }
                            else
                            {
                                strAssignedTo = UserDA.GetLoadSuggestedUser();
                            }
                        }
                    }
                }
                else if (strOption == "load balancing")   //// Get the available ana from "Ready"
                {
                    if ((strSiteId != "") && (strAssConsite == "true"))
                    {
                        strAssignedTo = UserDA.GetLoadSuggestedUserSiteRes(strSiteId);
                    }
                    else
                    {
                        strAssignedTo = UserDA.GetLoadSuggestedUser();
                    }
                }

                // The group is searched in its own pass. Unlike ReqTypeChgRelated, a found
                // analyst's default group does not replace it here.
                if (strOption == "preference load balancing group")    //// Use Preference and load balancing
                {
                    string strReqTypeFind;
                    strReqTypeFind = strRType;
                    while ((strReqTypeFind != "") && (strAssignGroup == ""))     //// Get the available ana group from its request type
                    {
                        if ((strSiteId != "") && (strAssConsite == "true"))
                        {
                            strAssignGroup = UserDA.GetReqTypeSuggestedGrpSiteRes(strReqTypeFind, strSiteId);
                        }
                        else
                        {
                            strAssignGroup = UserDA.GetReqTypeSuggestedGrp(strReqTypeFind);
                        }
                        if ((strAssignGroup != "") || (hsReqType[strReqTypeFind] == null))
                        {
                            break;
                        }
                        else
                        {
                            strReqTypeFind = hsReqType[strReqTypeFind].ToString();
                        }
                    }
                    if (strAssignGroup == "")
                    {
                        if (SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")   //// Get the available ana from "Ready"
                        {
                            strAssignGroup = UserDA.GetLoadSuggestedGrp();
                        }
                    }
                }
                else if (strOption == "load balancing group")   //// Get the available ana from "Ready"
                {
                    if ((strSiteId != "") && (strAssConsite == "true"))
                    {
                        strAssignGroup = UserDA.GetLoadSuggestedGrpSiteRes(strSiteId);
                    }
                    else
                    {
                        strAssignGroup = UserDA.GetLoadSuggestedGrp();
                    }
                }
                // Both keys are always written in this branch, as "" when nothing was found, so
                // readers of htMailVal can rely on them being present.
                htMailVal["sys_assignedto"] = strAssignedTo;
                htMailVal["sys_assignedtoanalgroup"] = strAssignGroup;
            }
        }
        return true;
    }
}
