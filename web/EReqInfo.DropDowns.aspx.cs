/*
 * Fills the request form's drop-downs and supplies field values, auto-assignment and suspension
 * periods for a request page. Request types form a "/"-separated path with one WebDropDown per
 * depth, named "ddsys_requesttype_id" plus the depth inside phCtrls. SetDDReqType and
 * ReqTypeSel_ValueChanged read the upper levels through GetParentReqType to load the children of
 * the current path, and the split of the stored path is cached in strReqTypeArray.
 * ReqTypeChgRelated uses the chosen type, the settings and the data-access layer to put a user and
 * analyst group into the assignment text boxes and their hidden copies. GetValue returns defaults
 * for a new request or formatted stored values from dsOldValue, and one of its durations relies on
 * listSus, which LoadSus must fill first. LoadSus loads xmlHours, turns non-working time into
 * suspension periods, adds stored suspensions and merges overlaps with MergeSusPrdList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Xml;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.GridControls;

public partial class EReqInfo : System.Web.UI.Page
{
    //Urgency - set drop down
    private void SetDDUrgency(WebDropDown dd, string strVal)
    {
        DataSet ds = LibUrgencyDA.GetItemInfo("");
        // A "(None)" entry with an empty value always goes in first, so index 0 means no urgency
        // and is what an empty strVal selects below.
        DropDownItem ddi = new DropDownItem("(None)", "");
        dd.Items.Add(ddi);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each row shows the urgency text and carries its id as the value, so a non-empty
                // strVal is matched against sys_urgency_id, not the text.
                ddi = new DropDownItem(dr["sys_urgency"].ToString(), dr["sys_urgency_id"].ToString());
                dd.Items.Add(ddi);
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

    //IT Service - set drop down
    private void SetDDITService(WebDropDown dd, string strVal)
    {
        DataSet ds = LibITServiceDA.GetItemInfo("");
        // Same pattern as the urgency list: a "(None)" entry with empty value at index 0, then one
        // item per row with the service name as text and sys_itservice_id as value; an empty
        // strVal selects index 0.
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
        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }

    //Get Reqtype from selected Drop Down for that depth
    private string GetReqTypeDD(int nDepth)
    {
        string strReqTypeId = "";
        Control ctrl;
        ctrl = phCtrls;
        // Level controls are found by name in phCtrls, one per depth; for example depth 2 looks up
        // "ddsys_requesttype_id2".
        WebDropDown dd = (WebDropDown)ctrl.FindControl("ddsys_requesttype_id" + nDepth.ToString());
        // A missing control or a level with nothing selected yields an empty string rather than an
        // error, which GetParentReqType then folds into the path.
        if (dd != null && dd.SelectedItem != null)
        {
            strReqTypeId = dd.SelectedItem.Value;
        }
        else
        {
            strReqTypeId = "";
        }
        return strReqTypeId;
    }

    //Get Parent ReqType
    private string GetParentReqType(int nDepth)
    {
        string strParent = "";
        // Joins the selections of levels 1 to nDepth-1 with "/", leaving out the level asked for:
        // for nDepth 3 with "A" and "B" selected the result is "A/B", and nDepth 1 gives "". An
        // unselected level still adds its separator, so "A" with nothing at level 2 and nDepth 3
        // gives "A/".
        for (int i = 1; i < nDepth; i++)
        {
            if (i != 1)
            {
                strParent = strParent + "/";
            }
            strParent = strParent + GetReqTypeDD(i);
        }
        return strParent;
    }

    /// <summary>
    /// Runs only for roles other than "enduser" and only when the appautoassignrequest setting
    /// starts with "ap" in any case; it then picks a user and/or analyst group for the selected
    /// request type and writes them to the assignment text boxes and hidden fields. Nothing on the
    /// form changes when no candidate is found.
    /// </summary>
    private void ReqTypeChgRelated(string strReqTypeId)
    {
        Control ctrl;
        ctrl = phCtrls;
        if (Session["Role"].ToString() != "enduser") 
        {
            //SLA auto assign
            if (SysDA.GetSettingValue("appautoassignrequest", Application).Length >= 2
            && SysDA.GetSettingValue("appautoassignrequest", Application).Substring(0, 2).ToLower() == "ap")
            {//SLA auto reassign
                // Site and department candidates are resolved up front from the hidden site id and
                // end-user name fields, because assign types 1 and 2 below only copy them; each
                // stays empty when its source field is empty or the lookup returns no row.
                string strAssignSite = "";
                string strAssginDept = "";
                string strCurSiteId = sys_siteidH.Text;
                string strCompId = sys_eusernameH.Text;
                if (strCurSiteId != "")
                {
                    DataSet dsSite = UserDA.GetSitesById(strCurSiteId);
                    if (dsSite != null && dsSite.Tables.Count > 0 && dsSite.Tables[0].Rows.Count > 0)
                    {
                        strAssignSite = dsSite.Tables[0].Rows[0]["sys_site_username"].ToString();
                    }
                }
                if (strCompId != "")
                {
                    DataSet dsUser = EUserDA.GetDeptByEUser(strCompId);
                    if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                    {
                        strAssginDept = dsUser.Tables[0].Rows[0]["sys_eclient_username"].ToString();
                    }
                }
                string strAssignTo = "";
                string strAssignToGroup = "";
                string strAssignType = "";
                DataSet ds = RequestDA.GetReqTypeById(strReqTypeId);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    // The codes 1, 2 and 3 are listed below; any other value leaves strAssignTo
                    // empty, as does an empty site or department name, and an empty strAssignTo
                    // sends control to the setting-driven fallback.
                    strAssignType = dr["sys_requesttype_assigntype"].ToString();
                    //1 = site
                    //2 = dept
                    //3 = user

                    if (strAssignType == "1")
                    {
                        strAssignTo = strAssignSite;
                    }
                    else if (strAssignType == "2")
                    {
                        strAssignTo = strAssginDept;
                    }
                    else if (strAssignType == "3")
                    {
                        strAssignTo = dr["sys_requesttype_assignto"].ToString();
                    }

                    //Set priority
                    string strReqTypePri = dr["sys_priority_id"].ToString();
                    // A priority stored on the request type overrides the priority drop-down,
                    // whose id is "dd" plus the name held in htChildName under
                    // sys_requestpriority; if that control isn't in phCtrls the priority is left
                    // alone.
                    if (strReqTypePri != "")
                    {
                        WebDropDown wddPriority = (WebDropDown)ctrl.FindControl("dd" + htChildName["sys_requestpriority"]);
                        if (wddPriority != null)
                        {
                            wddPriority.SelectedValue = strReqTypePri;
                        }
                    }
                }
                //if ReqType is not "assign to" user, user/analyst's group or site, try matching with AP/LB config
                if (strAssignTo == "")
                {
                    // The whole setting, lowercased, selects the mode; the blocks below compare it
                    // to exact phrases, so a value that only starts with "ap" passes the outer
                    // test and then depends on the skills setting alone to reach the load-based
                    // fallbacks.
                    string strFunc = SysDA.GetSettingValue("appautoassignrequest", Application).ToLower();

                    string strConstraintSite = SysDA.GetSettingValue("appautoassigncontraintosite", Application);
                    // Maps each request type id to its parent id so the preference loops can climb
                    // the type tree; Hashtable.Add throws if the same id appears twice in the
                    // list.
                    Hashtable htGroupPar = new Hashtable();
                    DataSet dsAllGroup = RequestDA.GetReqTypeList();
                    if (dsAllGroup != null && dsAllGroup.Tables.Count > 0)
                    {
                        foreach (DataRow dr in dsAllGroup.Tables[0].Rows)
                        {
                            htGroupPar.Add(dr["sys_requesttype_id"].ToString(), dr["sys_requesttypeparent_id"].ToString());
                        }
                    }

                    //Load AP for user known team
                    if (strFunc == "ap preference load balancing")
                    {//Only support user known team for Preference Load Balancing
                        // Climbs from the selected type towards the root until some type has a
                        // suggested user: for "A/B" with no suggestion the parent "A" is tried
                        // next. The loop stops on a match, on a type missing from htGroupPar, or
                        // when the parent id is empty at the top level.
                        string strTempReqType = strReqTypeId;
                        while (strTempReqType != "" && strAssignTo == "")
                        {
                            // Suggestions are limited to the request's site only when a site id is
                            // known and appautoassigncontraintosite is exactly "true"; the same
                            // condition applies to every lookup below.
                            if (strCurSiteId != "" && strConstraintSite == "true")
                            {
                                strAssignTo = UserDA.GetReqTypeSuggestedUserSiteRes(strTempReqType, strCurSiteId);
                            }
                            else
                            {
                                strAssignTo = UserDA.GetReqTypeSuggestedUser(strTempReqType);
                            }

                            if (strAssignTo != "")
                            {
                                break;
                            }
                            if (htGroupPar[strTempReqType] != null)
                            {
                                strTempReqType = htGroupPar[strTempReqType].ToString();
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    //Load AP for user unknown team
                    if (strAssignTo == ""
                    && (SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false" || strFunc == "ap load balancing"))
                    {
                        // Load-only user fallback, used when no user was found yet and either the
                        // skills constraint is "false" or the mode is plain "ap load balancing";
                        // it ignores the request type. It can also run in the group modes, which
                        // matters below because a found user overrides the group.
                        if (strCurSiteId != "" && strConstraintSite == "true")
                        {
                            strAssignTo = UserDA.GetLoadSuggestedUserSiteRes(strCurSiteId);
                        }
                        else
                        {
                            strAssignTo = UserDA.GetLoadSuggestedUser();
                        }
                    }

                    //Load AP for user known team analyst group
                    if (strFunc == "ap preference load balancing group")
                    {//Only support user known team for Preference Load Balancing
                        // Same parent-climbing walk as the user loop above, but for an analyst
                        // group, stopping on the first type with a suggested group.
                        string strTempReqType = strReqTypeId;
                        while (strTempReqType != "" && strAssignToGroup == "")
                        {
                            if (strCurSiteId != "" && strConstraintSite == "true")
                            {
                                strAssignToGroup = UserDA.GetReqTypeSuggestedGrpSiteRes(strTempReqType, strCurSiteId);
                            }
                            else
                            {
                                strAssignToGroup = UserDA.GetReqTypeSuggestedGrp(strTempReqType);
                            }


                            if (strAssignToGroup != "")
                            {
                                break;
                            }
                            if (htGroupPar[strTempReqType] != null)
                            {
                                strTempReqType = htGroupPar[strTempReqType].ToString();
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    //Load AP for user unknown team analyst
                    if (strAssignToGroup == ""
                    && (SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false" || strFunc == "ap load balancing group"))
                    {
                        // Load-only group fallback, taken when no group was found and either the
                        // skills constraint is "false" or the mode is "ap load balancing group".
                        if (strCurSiteId != "" && strConstraintSite == "true")
                        {
                            strAssignToGroup = UserDA.GetLoadSuggestedGrpSiteRes(strCurSiteId);
                        }
                        else
                        {
                            strAssignToGroup = UserDA.GetLoadSuggestedGrp();
                        }
                    }
                }

                // Both text boxes are looked up by fixed ids in phCtrls; the matching hidden
                // fields keep the same values, so each assignment is written to both.
                TextBox txtAssignTo = (TextBox)ctrl.FindControl("textsys_assignedto");
                TextBox txtAssignToAnalGroup = (TextBox)ctrl.FindControl("textsys_assignedtoanalgroup");
                // A chosen user wins: the group becomes the user's default analyst group from the
                // first row of GetUserGrpsDef, or empty if there is none, so a group suggested
                // above is discarded. Example: assign type 3 names user X, and X's first group row
                // G makes the group G.
                if (strAssignTo != "")
                {//user
                    DataSet dsGrpOfUser = UserDA.GetUserGrpsDef(strAssignTo);
                    if (dsGrpOfUser != null && dsGrpOfUser.Tables.Count > 0 && dsGrpOfUser.Tables[0].Rows.Count > 0)
                    {
                        strAssignToGroup = dsGrpOfUser.Tables[0].Rows[0]["sys_analgroup"].ToString();
                    }
                    else
                    {
                        strAssignToGroup = "";
                    }

                    txtAssignTo.Text = strAssignTo;
                    sys_assignedtoH.Text = strAssignTo;
                    txtAssignToAnalGroup.Text = strAssignToGroup;
                    sys_assignedtoanalgroupH.Text = strAssignToGroup;
                }
                else
                {//group
                    // With no user, only a found group is written; the user box keeps whatever it
                    // held, and when both are empty nothing on the form changes.
                    if (strAssignToGroup != "")
                    {
                        txtAssignToAnalGroup.Text = strAssignToGroup;
                        sys_assignedtoanalgroupH.Text = strAssignToGroup;
                    }
                }
            }//End of if (SysDA.GetSettingValue("appautoassignrequest", Application)=="ap")
        }
    }

    //Select Request Type - child
    protected void ReqTypeSel_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        //Remove empty space
        Control ctrl;
        ctrl = phCtrls;
        WebDropDown dd = (WebDropDown)sender;
        // Removes every item with empty text from index 1 onward, restarting the scan at 1 after
        // each removal; index 0 is never checked, so a blank first entry survives.
        int i = 1;
        while (i < dd.Items.Count)
        {
            if (dd.Items[i].Text.ToString() == "")
            {
                dd.Items.RemoveAt(i);
                i = 1;
            }
            else
            {
                i = i + 1;
            }
        }

        WebDropDown dd1;
        int nCurDepth;
        // Each level drop-down carries its depth in the "Index" attribute; a non-numeric value
        // stops the handler before anything is cleared.
        string strCurDepth = dd.Attributes["Index"].ToString();
        if (!LayUtil.IsNumeric(strCurDepth)) return;
        nCurDepth = int.Parse(strCurDepth);

        //clear the below all
        for (i = nCurDepth + 1; i <= nReqTypeCtrlCnt; i++)
        {
            // Every deeper level up to nReqTypeCtrlCnt is emptied so choices made under the old
            // parent can't remain; the recorded path below is rebuilt only from this level and
            // those above it.
            dd1 = (WebDropDown)ctrl.FindControl("ddsys_requesttype_id" + i.ToString());
            if (dd1 != null)
            {
                dd1.Items.Clear();
                dd1.CurrentValue = "";
            }
        }
        string strParent;
        // The new path is the upper levels plus this selection: level 1 "A" and "B" chosen at
        // depth 2 gives "A/B". A blank choice keeps only the upper path, e.g. "A", so the next
        // level is refilled with the children of "A".
        strParent = GetParentReqType(nCurDepth);
        if (dd.SelectedValue != "")
        {
            if (strParent != "")
            {
                strParent = strParent + "/";
            }
            strParent = strParent + dd.SelectedValue;
        }

        //record the selection
        this.sys_requesttype_idH.Text = strParent;

        // An empty path, as from a blank choice at depth 1, clears the hidden field and stops
        // here; no level is refilled.
        if (strParent == "")
        {
            return;
        }

        // Only the next level is reloaded, with the types of strReqClass whose parent is the new
        // path; levels further down stay empty until a choice is made at this new level.
        dd1 = (WebDropDown)ctrl.FindControl("ddsys_requesttype_id" + (nCurDepth + 1).ToString());
        if (dd1 != null)
        {
            dd1.Items.Clear();
            DataSet ds = RequestDA.GetReqTypeByClassParent(strReqClass, strParent);
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // A blank first item is added when the first returned row has denycount "0",
                    // letting the user leave the new level unchosen.
                    if (ds.Tables[0].Rows[0]["denycount"].ToString() == "0")
                    {
                        DropDownItem ddItem0 = new DropDownItem("", "");
                        dd1.Items.Add(ddItem0);
                    }
                }
                foreach (DataRow dr in ds.Tables[0].Rows)
                {//DenyCount is good for language sensitive
                    if (dr["denycount"].ToString() == "0")
                    {//select a node only when it doesn't have any child
                        // Ids hold the full path, so the display text and value are the part after
                        // the parent and its "/": full "A/B/C" with parent "A/B" gives "C". Rows
                        // with an empty parent keep the whole id.
                        string strFullDir = dr["sys_requesttype_id"].ToString();
                        string strParentDir = dr["sys_requesttypeparent_id"].ToString();
                        string strDes = strFullDir;
                        if (strParentDir != "")
                        {
                            strDes = strFullDir.Substring(strParentDir.Length + 1);
                        }
                        DropDownItem ddItem = new DropDownItem(strDes, strDes);
                        dd1.Items.Add(ddItem);
                    }
                }
            }
        }
    }

    //Request Type - set drop down
    private void SetDDReqType(WebDropDown dd, string strVal, int nDepth)
    {
        // Depth 1 loads the top-level types of strReqClass; a deeper level loads the children of
        // the path selected above it, and if that path is empty ds stays null, no items are added
        // and only the selection step below runs.
        DataSet ds = null;
        string strParent;
        if (nDepth == 1)
        {
            ds = RequestDA.GetReqTypeByClassParent(strReqClass, "");
        }
        else
        {
            strParent = GetParentReqType(nDepth);
            if (strParent != "")
            {
                ds = RequestDA.GetReqTypeByClassParent(strReqClass, strParent);
            }
        }
        if (ds != null && ds.Tables.Count > 0)
        {
            DropDownItem ddItem;
            if (ds.Tables[0].Rows.Count > 0)
            {
                // A single blank entry is added, ahead of the real items, if any row has denycount
                // "0".
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr["denycount"].ToString() == "0")
                    {
                        ddItem = new DropDownItem("", "");
                        dd.Items.Add(ddItem);
                        break;
                    }
                }
            }
            string strFullDir;
            string strParentDir;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (dr["denycount"].ToString() == "0")
                {
                    // Display text and value are the id minus its parent prefix and "/", the same
                    // trimming as in ReqTypeSel_ValueChanged.
                    strFullDir = dr["sys_requesttype_id"].ToString();
                    strParentDir = dr["sys_requesttypeparent_id"].ToString();
                    string strDes = strFullDir;
                    if (strParentDir != "")
                    {
                        strDes = strFullDir.Substring(strParentDir.Length + 1);
                    }
                    ddItem = new DropDownItem(strDes, strDes);
                    dd.Items.Add(ddItem);
                }
            }
        }
        // strVal is split once and kept in strReqTypeArray, so every later level reuses the first
        // path given, even if a call passes another strVal. For "A/B/C" depth 2 selects "B"; an
        // empty strVal splits to one empty element, so depth 1 selects the value "" and deeper
        // levels set no selection.
        if (strReqTypeArray == null)
        {
            strReqTypeArray = strVal.Split('/');
        }
        if (strReqTypeArray.Length > nDepth - 1)
        {
            dd.SelectedValue = strReqTypeArray[nDepth - 1];
        }
    }

    //Request Type - set drop down
    private void SetDDReqTypeParent(WebDropDown dd, string strVal)
    {
        DataSet ds = null;
        // Fills only the top level of strReqClass, using the full id as both text and value, with
        // no blank entry.
        ds = RequestDA.GetReqTypeByClassParent(strReqClass, "");

        if (ds != null && ds.Tables.Count > 0)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                DropDownItem ddItem;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr["denycount"].ToString() == "0")
                    {
                        ddItem = new DropDownItem(dr["sys_requesttype_id"].ToString(), dr["sys_requesttype_id"].ToString());
                        dd.Items.Add(ddItem);
                    }
                }
            }
        }
        // Shares the cached strReqTypeArray with SetDDReqType; Split always returns at least one
        // element, so the first path segment is always selected, the empty string when strVal is
        // empty.
        if (strReqTypeArray == null)
        {
            strReqTypeArray = strVal.Split('/');
        }
        if (strReqTypeArray.Length > 0)
        {
            dd.SelectedValue = strReqTypeArray[0];
        }
    }

    //Priority Level - set drop down
    private void SetDDPriority(WebDropDown dd, string strVal)
    {
        //Get user active sites
        string strActiveSite = GetUserVal("sys_priorityaccesssite");
        //Site from Priority Def
        DataSet ds = LibPriorityDA.GetPriorityInfo("");
        //Site from user def structure
        DataSet ds1 = LibPriorityDA.GetUserSitePriAslam(Session["User"].ToString());
        ds = ds1;

        // The list starts with a blank entry, then one item per row of the priorities returned by
        // GetUserSitePriAslam for the session user, each sys_priority_id used as both text and
        // value.
        DropDownItem ddi = new DropDownItem("", "");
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

    //Get value from user info
    public string GetUserVal(string strField)
    {
        // Reads one column from the first row of dsUser; no dataset, no table or no rows give "",
        // and any exception from the lookup, such as an unknown column name, is swallowed and also
        // gives "".
        if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0)
        {
            return "";
        }
        else
        {
            try
            {
                return dsUser.Tables[0].Rows[0][strField].ToString();
            }
            catch
            {
                return "";
            }
        }
    }

    //Get value from user info
    public string GetEUserVal(string strField)
    {
        // Same lookup as GetUserVal, but over the first row of dsLogEUser.
        if (dsLogEUser == null || dsLogEUser.Tables.Count <= 0 || dsLogEUser.Tables[0].Rows.Count <= 0)
        {
            return "";
        }
        else
        {
            try
            {
                return dsLogEUser.Tables[0].Rows[0][strField].ToString();
            }
            catch
            {
                return "";
            }
        }
    }

    //Handle default value and formating--Start
    public string GetValue(string strField)
    {
        // With no stored row in dsOldValue the request is new and each field gets a default below;
        // otherwise the stored value is returned, with durations and local times formatted. Fields
        // without a default, and any failure while reading a stored value, give "".
        string result = "";
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            //New - branch
            result = "";
            switch (strField)
            {
                case "sys_request_id":
                    result = "(New " + Application["apprequestterm"] + ")";
                    break;
                case "sys_eusername":
                    result = Session["User"].ToString();
                    break;
                case "sys_asset_id":
                    // The last asset of the session user is prefilled only when appawlastreqasset
                    // is exactly "true"; the same setting gates the asset location below.
                    if (Application["appawlastreqasset"].ToString() == "true")
                    {
                        result = AssetDA.GetEUserReqLastAssetID(Session["User"].ToString());
                    }
                    break;
                case "sys_asset_location":
                    if (Application["appawlastreqasset"].ToString() == "true")
                    {
                        result = AssetDA.GetEUserReqLastAssetLoc(Session["User"].ToString());
                    }
                    break;
                case "sys_requestdate":
                    // Uses the server clock and the current culture's default date-time format.
                    result = DateTime.Now.ToString();
                    break;
                case "sys_requestpriority":
                    result = SysDA.GetSettingValue("appdefaultpriority", Application);
                    break;
                case "sys_siteid":
                    result = GetEUserVal("sys_siteid");
                    break;
                case "sys_createdby":
                    result = "{{enduser}}";
                    break;
                case "sys_requestclass_id":
                    result = strReqClass;
                    break;
                case "sys_problemdesc":
                    // Only the dynamic form generator prefills notes and request type from
                    // ViewState ("Notes", "RqType"); any other form starts them empty.
                    // ViewState["FrmGen"] must be set, as ToString is called on it.
                    if (ViewState["FrmGen"].ToString() == "DynamicFrmGen")
                    {
                        result = ViewState["Notes"].ToString();
                    }
                    else
                    {
                        result = "";
                    }
                    break;
                case "sys_requesttype_id":
                    if (ViewState["FrmGen"].ToString() == "DynamicFrmGen")
                    {
                        result = ViewState["RqType"].ToString();
                    }
                    else
                    {
                        result = "";
                    }
                    break;
                default:
                    result = "";
                    break;
            }
        }
        else
        {
            //Old - branch
            try
            {
                // Only the first stored row is used; a strField that isn't a column throws and is
                // caught below, returning "".
                DataRow dr = dsOldValue.Tables[0].Rows[0];
                result = "";

                // An existing request shows its stored value on both form types.
                if (ViewState["FrmGen"].ToString() == "DynamicFrmGen")
                {
                    result = dr[strField].ToString();
                }
                else
                {
                    result = dr[strField].ToString();
                }
                // An empty stored sys_request_hdmins value is computed from the request date to
                // now with listSus, so LoadSus has to have built that list before this field is
                // read.
                if (strField == "sys_request_hdmins")
                {
                    if (result == "")
                    {
                        result = RequestDA.GetReqDuration(dr["sys_requestdate"].ToString(), DateTime.Now, listSus).ToString();
                    }
                }
                else if (strField == "sys_request_24mins")
                {
                    if (result == "")
                    {
                        // sys_request_24mins is filled the same way from the request date to now,
                        // but GetReqDuration24Min takes no suspension list.
                        result = RequestDA.GetReqDuration24Min(dr["sys_requestdate"].ToString(), DateTime.Now).ToString();
                    }
                }
                else if (strField == "sys_request_timespent")
                {
                    // Stored minutes are turned into display text by Mins2Time in the format named
                    // by statsdurationdisplay, the same setting CheckDuration validates against.
                    string strDurationType = SysDA.GetSettingValue("statsdurationdisplay", Application);
                    result = RequestDA.Mins2Time(result, strDurationType);
                }

                //If global setting use local time
                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    // These stored date fields are shifted by Session["UtcTimeset"] minutes and
                    // formatted with Session["strculture"] as the format string; for example "+60"
                    // adds one hour and "+0" leaves the time unchanged. An empty date makes
                    // Convert.ToDateTime throw, which the catch turns into "".
                    if (strField == "sys_requestclosedate"
                    || strField == "sys_resolve" || strField == "sys_escalate1" || strField == "sys_escalate2"
                    || strField == "sys_escalate3" || strField == "sys_responded"
                    || strField == "sys_requestdatereopened" || strField == "sys_request_lastupdate")
                    {
                        DateTime dt = Convert.ToDateTime(result);
                        if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                        {
                            dt = dt.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                        }
                        result = dt.ToString(Session["strculture"].ToString());
                    }
                }
            }
            catch
            {
                result = "";
            }
        }//End of If dsOldValue

        return result;
    }//End of public string GetValue(string strField)
    //Handle default value and formating--End

    private bool CheckDuration(string strVal)
    {
        // In "decimal" display mode an empty value passes and anything else must be numeric. In
        // the other modes the value must be "<hours>hr <minutes>m" with one space and minutes
        // below 60: "2hr 30m" passes, while "2hr 75m", "150" and an empty value fail.
        bool bRet = true;
        string strDurationType = SysDA.GetSettingValue("statsdurationdisplay", Application);
        if (strDurationType == "decimal")
        {
            if (strVal != "")
            {
                if (!LayUtil.IsNumeric(strVal))
                {
                    bRet = false;
                }
            }
        }
        else
        {
            if (strVal != "")
            {
                for (int i = 0; i < strVal.Length; i++)
                {
                    string[] split = strVal.Split(new Char[] { ' ' });
                    if (split.Length == 2)
                    {
                        string strFirst = split.ElementAt(0);
                        // The "hr" suffix is matched case-insensitively and the part before it
                        // must pass LayUtil.IsNumeric; a first part without the suffix fails
                        // outright.
                        if (strFirst.Length >= 2 && strFirst.Substring(strFirst.Length - 2).ToLower() == "hr")
                        {
                            if (!LayUtil.IsNumeric(strFirst.Substring(0, strFirst.Length - 2)))
                            {
                                bRet = false;
                            }
                        }
                        else
                        {
                            bRet = false;
                        }

                        string strSecond = split.ElementAt(1);
                        // The minutes part needs an "m" suffix in either case and a numeric value
                        // below 60, so "0m" to "59m" are accepted.
                        if (strSecond.Length >= 1 && strSecond.Substring(strSecond.Length - 1).ToLower() == "m")
                        {
                            string strTemp = strSecond.Substring(0, strSecond.Length - 1);
                            if (LayUtil.IsNumeric(strTemp))
                            {
                                int nMins = int.Parse(strTemp);
                                if (nMins >= 60)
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

    //Working hr calculation Start
    private string GetWeekDayNum(DateTime dt)
    {
        string strDayNum;
        // Maps DayOfWeek to the 1-7 numbering of the working-hours XML, Monday being 1 and Sunday
        // 7, so keys such as "open1" and "close7" can be built. DayOfWeek.ToString gives the enum
        // names, which don't vary with culture.
        switch (dt.DayOfWeek.ToString())
        {
            case "Monday":
                strDayNum = "1";
                break;
            case "Tuesday":
                strDayNum = "2";
                break;
            case "Wednesday":
                strDayNum = "3";
                break;
            case "Thursday":
                strDayNum = "4";
                break;
            case "Friday":
                strDayNum = "5";
                break;
            case "Saturday":
                strDayNum = "6";
                break;
            case "Sunday":
                strDayNum = "7";
                break;
            default:
                strDayNum = "7";
                break;
        }
        return strDayNum;
    }

    /// <summary>
    /// Reads open1..open7 and close1..close7 from the first matching elements of xmlHours into two
    /// tables keyed by those names; xmlHours must already be loaded, and a missing element makes
    /// Item(0) null and the read throw.
    /// </summary>
    private void PrePareHrHash()
    {
        htOpenHr = new Hashtable();
        htCloseHr = new Hashtable();
        for (int i = 1; i < 8; i++)
        {
            string strOpenTime = "open" + i.ToString();
            string strCloseTime = "close" + i.ToString();
            htOpenHr.Add(strOpenTime, xmlHours.DocumentElement.GetElementsByTagName(strOpenTime).Item(0).InnerText);
            htCloseHr.Add(strCloseTime, xmlHours.DocumentElement.GetElementsByTagName(strCloseTime).Item(0).InnerText);
        }
    }

    private string GetOpenTime(DateTime dt)
    {
        // The hour tables are built on first use and reused afterwards; an absent key gives "".
        if (htOpenHr == null)
        {
            PrePareHrHash();
        }

        string strKey = "open" + GetWeekDayNum(dt);
        if (htOpenHr[strKey] != null)
        {
            return htOpenHr[strKey].ToString();
        }
        else
        {
            return "";
        }
    }

    private string GetCloseTime(DateTime dt)
    {
        // Same lazy build as GetOpenTime, for closing times.
        if (htCloseHr == null)
        {
            PrePareHrHash();
        }

        string strKey = "close" + GetWeekDayNum(dt);
        if (htCloseHr[strKey] != null)
        {
            return htCloseHr[strKey].ToString();
        }
        else
        {
            return "";
        }
    }

    private bool IsWorking(DateTime dt)
    {
        // A day is working only when both its opening and closing texts are non-empty, so an empty
        // close7 makes every Sunday non-working.
        if (GetOpenTime(dt) == "" || GetCloseTime(dt) == "")
        {
            return false;
        }
        else
            return true;
    }

    /// <summary>
    /// Builds listSus, the periods excluded from working time between strBegin and now plus
    /// appescalationlimit months: non-working hours from the working-hours XML, then stored
    /// suspensions, merged and sorted by start. An empty strBegin returns without touching listSus.
    /// </summary>
    private void LoadSus(string strReqId, string strSiteId, string strBegin)
    {
        if (strBegin == "") return;

        string strCom = UserDA.GetComNameFrmSiteId(strSiteId);
        string strExec = "";

        DataSet dsSite = UserDA.GetSitesById(strSiteId);
        // Working hours come from the site if it has a non-empty sys_workinghours_xml, else from
        // the site's company, else from the global hours XML.
        if (dsSite == null || dsSite.Tables.Count <= 0 || dsSite.Tables[0].Rows.Count <= 0 ||
            dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
        {
            DataSet ds = UserDA.GetCompanyInfo(strCom);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0 ||
                ds.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
            {
                xmlHours = UserDA.LoadGlobalHoursXML();
            }
            else
            {
                strExec = ds.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                xmlHours = new XmlDocument();
                xmlHours.LoadXml(strExec);
            }
        }
        else
        {
            strExec = dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
            xmlHours = new XmlDocument();
            xmlHours.LoadXml(strExec);
        }

        listSus = new List<SusPeriod>();
        SusPeriod sp;
        DateTime ReqBegin = DateTime.Parse(strBegin);
        // The end of the window is now plus appescalationlimit months, so periods are projected
        // ahead of the current time; the setting must parse as an int.
        DateTime ReqEnd = DateTime.Now.AddMonths(int.Parse(SysDA.GetSettingValue("appescalationlimit", Application)));
        // Both ends fall on one calendar day only when that end lands on the start's date. A
        // non-working day is suspended whole; otherwise the parts of the window before opening and
        // after closing become periods. Example with 09:00-17:00: begin 08:00 and end 18:00 give
        // 08:00-09:00 and 17:00-18:00.
        if (System.DateTime.Compare(ReqBegin.Date, ReqEnd.Date) == 0)
        {// the same day
            if (!IsWorking(ReqBegin))
            {
                sp = new SusPeriod(ReqBegin, ReqEnd);
                listSus.Add(sp);
            }
            else
            {
                String strOpenTime = GetOpenTime(ReqBegin);
                String strCloseTime = GetCloseTime(ReqBegin);
                // Open and close times are joined to the date as text and parsed back, so they
                // must be times that DateTime.Parse accepts in the current culture; the same holds
                // for each later parse.
                DateTime dtOpen = DateTime.Parse(ReqBegin.ToShortDateString() + " " + strOpenTime);
                DateTime dtClose = DateTime.Parse(ReqBegin.ToShortDateString() + " " + strCloseTime);
                if (System.DateTime.Compare(ReqBegin, dtOpen) < 0)
                {// earlier than open
                    if (System.DateTime.Compare(ReqEnd, dtOpen) < 0)
                    {
                        sp = new SusPeriod(ReqBegin, ReqEnd);
                        listSus.Add(sp);
                    }
                    else if (System.DateTime.Compare(ReqEnd, dtClose) > 0)
                    {
                        sp = new SusPeriod(ReqBegin, dtOpen);
                        listSus.Add(sp);
                        sp = new SusPeriod(dtClose, ReqEnd);
                        listSus.Add(sp);
                    }
                    else
                    {
                        sp = new SusPeriod(ReqBegin, dtOpen);
                        listSus.Add(sp);
                    }
                }
                else if (System.DateTime.Compare(ReqBegin, dtClose) < 0)
                {// between open and close
                    if (System.DateTime.Compare(ReqEnd, dtClose) > 0)
                    {
                        sp = new SusPeriod(dtClose, ReqEnd);
                        listSus.Add(sp);
                    }
                }
                else
                {// later than close 
                    sp = new SusPeriod(ReqBegin, ReqEnd);
                    listSus.Add(sp);
                }
            }

        }
        else
        {
            // Over several days, dtSusBegin marks where the current off-hours stretch started: at
            // the first day's close, or at the start itself if it falls on a non-working day or
            // after close. A start before opening first adds the start-to-open stretch.
            TimeSpan ts = ReqEnd.Date - ReqBegin.Date;
            int days = ts.Days;

            DateTime dtSusBegin;
            if (!IsWorking(ReqBegin))
            {
                dtSusBegin = ReqBegin;
            }
            else
            {
                String strOpenTime = GetOpenTime(ReqBegin);
                String strCloseTime = GetCloseTime(ReqBegin);
                DateTime dtOpen = DateTime.Parse(ReqBegin.ToShortDateString() + " " + strOpenTime);
                DateTime dtClose = DateTime.Parse(ReqBegin.ToShortDateString() + " " + strCloseTime);
                if (System.DateTime.Compare(ReqBegin, dtOpen) < 0)
                {// earlier than open
                    sp = new SusPeriod(ReqBegin, dtOpen);
                    listSus.Add(sp);
                    dtSusBegin = dtClose;
                }
                else if (System.DateTime.Compare(ReqBegin, dtClose) < 0)
                {// earlier than close 
                    dtSusBegin = dtClose;
                }
                else
                {// later than close 
                    dtSusBegin = ReqBegin;
                }
            }

            // Each intermediate working day ends the running stretch at its opening and starts a
            // new one at its close; non-working days are skipped so the stretch spans them. With
            // Monday-Friday 09:00-17:00 and a start Friday 18:00, the stretch runs from Friday
            // 18:00 to Monday 09:00.
            for (int i = 1; i < days; i++)
            {
                DateTime dtT = ReqBegin.AddDays(i);
                if (!IsWorking(dtT))
                {
                    continue;
                }
                String strOpenTime = GetOpenTime(dtT);
                String strCloseTime = GetCloseTime(dtT);
                DateTime dtOpen = DateTime.Parse(dtT.ToShortDateString() + " " + strOpenTime);
                DateTime dtClose = DateTime.Parse(dtT.ToShortDateString() + " " + strCloseTime);
                sp = new SusPeriod(dtSusBegin, dtOpen);
                listSus.Add(sp);
                dtSusBegin = dtClose;
            }


            // The last day closes the running stretch at the window end if that day is non-working
            // or the end is before opening, at opening if the end is inside hours, and after
            // closing it also adds closing-to-end.
            if (!IsWorking(ReqEnd))
            {
                sp = new SusPeriod(dtSusBegin, ReqEnd);
                listSus.Add(sp);
            }
            else
            {
                String strOpenTime = GetOpenTime(ReqEnd);
                String strCloseTime = GetCloseTime(ReqEnd);
                DateTime dtOpen = DateTime.Parse(ReqEnd.ToShortDateString() + " " + strOpenTime);
                DateTime dtClose = DateTime.Parse(ReqEnd.ToShortDateString() + " " + strCloseTime);

                if (System.DateTime.Compare(ReqEnd, dtOpen) < 0)
                {// earlier than open
                    sp = new SusPeriod(dtSusBegin, ReqEnd);
                    listSus.Add(sp);
                }
                else if (System.DateTime.Compare(ReqEnd, dtClose) < 0)
                {// earlier than close 
                    sp = new SusPeriod(dtSusBegin, dtOpen);
                    listSus.Add(sp);
                }
                else
                {// later than close 
                    sp = new SusPeriod(dtSusBegin, dtOpen);
                    listSus.Add(sp);
                    sp = new SusPeriod(dtClose, ReqEnd);
                    listSus.Add(sp);
                }
            }
        }// end of else, merely there are several days

        //Add all the SusPeriod return from DB
        DataSet dsSus = null;
        // A numeric request id loads that request's suspensions for its site and company from the
        // start to now; any other id loads global suspensions from the start.
        if (LayUtil.IsNumeric(strReqId))
        {
            dsSus = UserDA.GetSuspension(strReqId, strSiteId, strCom, ReqBegin, DateTime.Now);
        }
        else
        {
            dsSus = UserDA.GetGlobalSuspensionReq(ReqBegin);
        }

        if (dsSus != null && dsSus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsSus.Tables[0].Rows)
            {
                String strDTEnd = dr["sys_suspend_end"].ToString();
                // A suspension with no end becomes open-ended: its end is set 1000 years past the
                // window end and bEndNull is true, which MergeSP carries into any merge.
                if (strDTEnd == "")
                {//permanent suspension
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), ReqEnd.AddYears(1000), true);
                }
                else
                {
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), DateTime.Parse(dr["sys_suspend_end"].ToString()));
                }
                listSus.Add(sp);
            }
        }

        //remove duplicated SusPeriod
        MergeSusPrdList();
    }//End of LoadSus

    /// <summary>
    /// Periods overlap unless one ends before the other starts; the bounds are inclusive, so
    /// 09:00-12:00 and 12:00-15:00 count as overlapping and get merged.
    /// </summary>
    private bool SPOverlapped(SusPeriod spA, SusPeriod spB)
    {
        if (DateTime.Compare(spA.dtStart, spB.dtEnd) > 0 || DateTime.Compare(spA.dtEnd, spB.dtStart) < 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Combines two overlapping periods into one from the earlier start to the later end, e.g.
    /// 08:00-10:00 and 09:00-11:00 give 08:00-11:00. If either is open-ended the result keeps that
    /// period's end and the open-ended flag, taking spA's end when both are.
    /// </summary>
    private SusPeriod MergeSP(SusPeriod spA, SusPeriod spB)
    {
        SusPeriod result = new SusPeriod();
        if (spA.bEndNull || spB.bEndNull)
        {
            result.bEndNull = true;
            if (spA.bEndNull)
            {
                result.dtEnd = spA.dtEnd;
            }
            else
            {
                result.dtEnd = spB.dtEnd;
            }
        }
        else
        {
            if (DateTime.Compare(spA.dtEnd, spB.dtEnd) < 0)
            {
                result.dtEnd = spB.dtEnd;
            }
            else
            {
                result.dtEnd = spA.dtEnd;
            }
            result.bEndNull = false;
        }

        if (DateTime.Compare(spA.dtStart, spB.dtStart) < 0)
        {
            result.dtStart = spA.dtStart;
        }
        else
        {
            result.dtStart = spB.dtStart;
        }

        return result;
    }

    /// <summary>
    /// Orders periods by start time only, for List.Sort.
    /// </summary>
    private static int CompareSP(SusPeriod spA, SusPeriod spB)
    {
        return DateTime.Compare(spA.dtStart, spB.dtStart);
    }

    /// <summary>
    /// Repeatedly replaces an overlapping pair with its merge: both are removed, the merged period
    /// is appended at the end, and the scan restarts at the same index, since another item now sits
    /// there. Index i advances only when the item there overlaps nothing after it. Each merge
    /// replaces two entries with one, so the loop ends; the final sort orders the remaining periods
    /// by start.
    /// </summary>
    private void MergeSusPrdList()
    {
        int i, j;
        for (i = 0; i < listSus.Count; )
        {
            SusPeriod sp1 = listSus.ElementAt(i);
            bool bMerged = false;
            for (j = i + 1; j < listSus.Count; j++)
            {
                SusPeriod sp2 = listSus.ElementAt(j);
                if (SPOverlapped(sp1, sp2))
                {//two are overlapping, merge & replace
                    SusPeriod spNew = MergeSP(sp1, sp2);
                    listSus.Remove(sp1);
                    listSus.Remove(sp2);
                    listSus.Add(spNew);
                    bMerged = true;
                    break;
                }
            }
            if (!bMerged)
            {//no more overlap for 'sp1'
                i++;
            }
        }
        //now sorting
        listSus.Sort(CompareSP);
    }
}
