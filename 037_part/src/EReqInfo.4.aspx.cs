/*
 * Builds the request form's computed state: auto-assigning an analyst and analyst group when the
 * request type changes, filling cascading request-type and priority dropdowns, reading field
 * values from the logged-in user, the end user or a stored request row, checking duration input,
 * and building the periods that working-time durations must skip. Request types are
 * slash-separated paths such as "HW/Printer", and the dropdowns show one path segment per depth.
 * strReqTypeArray is split once from the stored type value and shared by the dropdown builders.
 * LoadSus loads xmlHours, which the lazily built open and close tables read, and fills listSus,
 * which GetValue then uses for help-desk minutes, so LoadSus must run before that value is read.
 */
#region Using Directives

using System; 
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Xml;
using System.Xml.XPath;

using Infragistics.WebUI;
using Infragistics.WebUI.WebDataInput;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.WebUI.WebCombo;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebListbar;
using Infragistics.WebUI.UltraWebMaskEdit;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;

using System.Data.SqlClient;

using Telerik.Web.UI;

using AjaxControlToolkit;

#endregion

public partial class EReqInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Private Methods

    /// <summary>
    /// Runs only when the session role is not "enduser" and the appautoassignrequest setting starts
    /// with "ap" in any case. For example, "AP load balancing" passes and "none" does not. The
    /// length check keeps Substring from throwing on a setting shorter than two characters. The
    /// result is written to the visible assignee and analyst group text boxes and to their hidden
    /// copies.
    /// </summary>
    private void ReqTypeChgRelated(string strReqTypeId)
    {
        Control ctl = this.phCtrls;

        if (Session["Role"].ToString() != "enduser" && SysDA.GetSettingValue("appautoassignrequest", Application).Length >= 2 &&
            SysDA.GetSettingValue("appautoassignrequest", Application).Substring(0, 2).ToLower() == "ap")
        {
            // The site user and the department user are looked up first so that assign types 1 and
            // 2 can choose them. Each stays empty when its hidden ID is blank or no row comes
            // back.
            string strSiteUser = "";
            string strDeptUser = "";
            string strSiteId = sys_siteidH.Text;
            string strEUsername = sys_eusernameH.Text;

            DataSet dsSite;
            if (strSiteId != "")
            {
                dsSite = UserDA.GetSitesById(strSiteId);
                if (dsSite != null && dsSite.Tables.Count > 0 && dsSite.Tables[0].Rows.Count > 0)
                {
                    strSiteUser = dsSite.Tables[0].Rows[0]["sys_site_username"].ToString();
                }
            }

            DataSet dsDept;
            if (strEUsername != "")
            {
                dsDept = EUserDA.GetDeptByEUser(strEUsername);
                if (dsDept != null && dsDept.Tables.Count > 0 && dsDept.Tables[0].Rows.Count > 0)
                {
                    strDeptUser = dsDept.Tables[0].Rows[0]["sys_eclient_username"].ToString();
                }
            }

            string strAssignedTo = "";
            string strAssignedTo_aGrp = "";
            string strAutoAssignType = "";

            // The request type's assign type picks the user. "1" takes the site user, "2" the
            // department user, and "3" the fixed user stored on the type. Any other value leaves
            // strAssignedTo empty, so the fallback search below runs. The type's priority is
            // applied whether or not a user is found.
            DataSet dsReqType = RequestDA.GetReqTypeById(strReqTypeId);
            if (dsReqType != null && dsReqType.Tables.Count > 0 && dsReqType.Tables[0].Rows.Count > 0)
            {
                DataRow drReqType = dsReqType.Tables[0].Rows[0];
                strAutoAssignType = drReqType["sys_requesttype_assigntype"].ToString();
                if (strAutoAssignType == "1")
                {
                    strAssignedTo = strSiteUser;
                }
                else
                    if (strAutoAssignType == "2")
                    {
                        strAssignedTo = strDeptUser;
                    }
                    else
                        if (strAutoAssignType == "3")
                        {
                            strAssignedTo = drReqType["sys_requesttype_assignto"].ToString();
                        }

                string strPriorityId = drReqType["sys_priority_id"].ToString(); //request type priority
                if (strPriorityId != "")
                {
                    // The priority dropdown's ID comes from the htChildName mapping. If no such
                    // control is on the page, the priority stays as it was.
                    WebDropDown ddsys_priority_id = (WebDropDown)ctl.FindControl("dd" + htChildName["sys_requestpriority"]);
                    if (ddsys_priority_id != null)
                    {
                        ddsys_priority_id.SelectedValue = strPriorityId;
                    }
                }
            }

            // The fallback runs only when the request type gave no user. It first builds a
            // child-to-parent map of every request type so that the suggestion searches can climb
            // the type tree. Hashtable.Add throws if the list returns the same type ID twice.
            if (strAssignedTo == "")
            {
                string strAssignMethod = SysDA.GetSettingValue("appautoassignrequest", Application).ToLower();
                string strAssignSiteConstraint = SysDA.GetSettingValue("appautoassigncontraintosite", Application);

                Hashtable htReqTypeIdParent = new Hashtable();
                DataSet dsReqTypeList = RequestDA.GetReqTypeList();
                if (dsReqTypeList != null && dsReqTypeList.Tables.Count > 0)
                {
                    foreach (DataRow dr in dsReqTypeList.Tables[0].Rows)
                    {
                        htReqTypeIdParent.Add(dr["sys_requesttype_id"].ToString(), dr["sys_requesttypeparent_id"].ToString());
                    }
                }

                // The search asks for a suggested user for the current type, then for its parent,
                // and so on up the tree. It stops when a user is found, when the type has no entry
                // in the map, or when the parent is empty. For example, "HW/Printer/Jam" with no
                // suggestion tries "HW/Printer" and then "HW". The site-restricted query is used
                // only when a site is known and appautoassigncontraintosite is "true".
                if (strAssignMethod == "ap preference load balancing")
                {
                    string strCurentReqTypeId = strReqTypeId;

                    while (strCurentReqTypeId != "" && strAssignedTo == "")
                    {
                        if (strSiteId != "" && strAssignSiteConstraint == "true")
                        {
                            strAssignedTo = UserDA.GetReqTypeSuggestedUserSiteRes(strCurentReqTypeId, strSiteId);
                        }
                        else
                        {
                            strAssignedTo = UserDA.GetReqTypeSuggestedUser(strCurentReqTypeId);
                        }

                        if (strAssignedTo != "" || htReqTypeIdParent[strCurentReqTypeId] == null)
                        {
                            break;
                        }
                        strCurentReqTypeId = htReqTypeIdParent[strCurentReqTypeId].ToString();
                    }
                }

                // Plain load balancing runs when there is still no user and either the
                // skills-constraint setting is "false" or the method is "ap load balancing". A
                // preference method with the constraint off therefore falls through to load
                // balancing. Method names are compared in lower case because strAssignMethod was
                // lowercased.
                if (strAssignedTo == "" && (SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false" || strAssignMethod == "ap load balancing"))
                {
                    if (strSiteId != "" && strAssignSiteConstraint == "true")
                    {
                        strAssignedTo = UserDA.GetLoadSuggestedUserSiteRes(strSiteId);
                    }
                    else
                    {
                        strAssignedTo = UserDA.GetLoadSuggestedUser();
                    }
                }

                // The group methods follow the user logic step for step but fill
                // strAssignedTo_aGrp. They climb the same parent map and use the same site
                // restriction.
                if (strAssignMethod == "ap preference load balancing group")
                {
                    string strCurentReqTypeId = strReqTypeId;

                    while (strCurentReqTypeId != "" && strAssignedTo_aGrp == "")
                    {
                        if (strSiteId != "" && strAssignSiteConstraint == "true")
                        {
                            strAssignedTo_aGrp = UserDA.GetReqTypeSuggestedGrpSiteRes(strCurentReqTypeId, strSiteId);
                        }
                        else
                        {
                            strAssignedTo_aGrp = UserDA.GetReqTypeSuggestedGrp(strCurentReqTypeId);
                        }

                        if (strAssignedTo_aGrp != "" || htReqTypeIdParent[strCurentReqTypeId] == null)
                        {
                            break;
                        }
                        strCurentReqTypeId = htReqTypeIdParent[strCurentReqTypeId].ToString();
                    }
                }

                if (strAssignedTo_aGrp == "" && (SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false" || strAssignMethod == "ap load balancing group"))
                {
                    if (strSiteId != "" && strAssignSiteConstraint == "true")
                    {
                        strAssignedTo_aGrp = UserDA.GetLoadSuggestedGrpSiteRes(strSiteId);
                    }
                    else
                    {
                        strAssignedTo_aGrp = UserDA.GetLoadSuggestedGrp();
                    }
                }
            }

            // Both text boxes are cast directly from FindControl and are used only in the branches
            // below.
            TextBox txtsys_assignedto = (TextBox)ctl.FindControl("textsys_assignedto");
            TextBox txtsys_assignedtoanalgroup = (TextBox)ctl.FindControl("textsys_assignedtoanalgroup");

            // When a user was chosen, the group becomes that user's first default group, or empty
            // if the user has none. This replaces any group found by the group search above.
            if (strAssignedTo != "")
            {
                DataSet dsAGrps = UserDA.GetUserGrpsDef(strAssignedTo);
                if (dsAGrps != null && dsAGrps.Tables.Count > 0 && dsAGrps.Tables[0].Rows.Count > 0)
                {
                    strAssignedTo_aGrp = dsAGrps.Tables[0].Rows[0]["sys_analgroup"].ToString();
                }
                else
                {
                    strAssignedTo_aGrp = "";
                }
                txtsys_assignedto.Text = strAssignedTo;
                sys_assignedtoH.Text = strAssignedTo;
                txtsys_assignedtoanalgroup.Text = strAssignedTo_aGrp;
                sys_assignedtoanalgroupH.Text = strAssignedTo_aGrp;
            }
            else
            {
                // When only a group was found, the assignee boxes are left untouched and only the
                // group fields are set.
                if (strAssignedTo_aGrp != "")
                {
                    txtsys_assignedtoanalgroup.Text = strAssignedTo_aGrp;
                    sys_assignedtoanalgroupH.Text = strAssignedTo_aGrp;
                }
            }
        }
    }

    /// <summary>
    /// Handles a change in one level of the cascading request-type dropdowns. The level's depth
    /// comes from the dropdown's "Index" attribute, deeper levels are reset, and the next level is
    /// filled with the children of the chosen path.
    /// </summary>
    protected void ReqTypeSel_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        Control ctl = this.phCtrls;

        WebDropDown ddme = (WebDropDown)sender;

        // Removes every blank-text item after index 0 and restarts from index 1 after each
        // removal. Item 0 is kept because it is the blank placeholder added when the list is
        // built.
        for (int i = 1; i < ddme.Items.Count; )
        {
            if (ddme.Items[i].Text.ToString() == "")
            {
                ddme.Items.RemoveAt(i);
                i = 1;
            }
            else
            {
                i++;
            }
        }

        // A non-numeric Index stops the handler before any deeper level is cleared.
        string strDepth = ddme.Attributes["Index"].ToString();
        if (!LayUtil.IsNumeric(strDepth))
        {
            return;
        }

        int nDepth = int.Parse(strDepth);

        // Every deeper dropdown, up to nReqTypeCtrlCnt, is emptied so that choices under the old
        // parent do not survive.
        for (int i = nDepth + 1; i <= nReqTypeCtrlCnt; i++)
        {
            WebDropDown dd = (WebDropDown)ctl.FindControl("ddsys_requesttype_id" + i.ToString());
            if (dd != null)
            {
                dd.Items.Clear();
                dd.CurrentValue = "";
            }
        }

        // The full path is the parent path of the levels above plus this level's selection. For
        // example, parent "HW" with selection "Printer" gives "HW/Printer", which is stored in the
        // hidden field. An empty selection keeps just the parent path. If the whole path is empty,
        // no next level is filled.
        string strParent = this.GetParentReqType(nDepth);
        if (ddme.SelectedValue != "")
        {
            if (strParent != "")
            {
                strParent += "/";
            }
            strParent += ddme.SelectedValue;
        }

        sys_requesttype_idH.Text = strParent;

        if (strParent == "")
        {
            return;
        }

        // The next level lists the children of strParent in the current request class. The blank
        // first item is added only when the first row's denycount is "0", and every row whose
        // denycount is not "0" is skipped. Each item shows only its last path segment: ID
        // "HW/Printer" with parent "HW" yields "Printer".
        WebDropDown ddnxt = (WebDropDown)ctl.FindControl("ddsys_requesttype_id" + (nDepth + 1).ToString());
        if (ddnxt != null)
        {
            DropDownItem ddi = null;

            ddnxt.Items.Clear();
            DataSet ds = RequestDA.GetReqTypeByClassParent(this.strReqClass, strParent);
            string strReqTypeId;
            string strReqTypeParent;
            string strReqTypeChild;

            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0]["denycount"].ToString() == "0")
                {
                    ddi = new DropDownItem("", "");
                    ddnxt.Items.Add(ddi);
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr["denycount"].ToString() != "0")
                    {
                        continue;
                    }

                    strReqTypeId = dr["sys_requesttype_id"].ToString();
                    strReqTypeParent = dr["sys_requesttypeparent_id"].ToString();
                    strReqTypeChild = strReqTypeId;
                    if (strReqTypeParent != "")
                    {
                        strReqTypeChild = strReqTypeId.Substring(strReqTypeParent.Length + 1);
                    }

                    ddi = new DropDownItem(strReqTypeChild, strReqTypeChild);
                    ddnxt.Items.Add(ddi);
                }
            }
        }
    }

    /// <summary>
    /// Fills the dropdown for one depth when the form is built. Depth 1 lists the top-level types,
    /// and deeper levels list the children of the path chosen above. If that parent path is empty,
    /// ds stays null and no items are added, but a selection is still attempted.
    /// </summary>
    private void SetDDReqType(WebDropDown dd, string strVal, int nDepth)
    {
        DataSet ds = null;
        if (nDepth == 1)
        {
            ds = RequestDA.GetReqTypeByClassParent(this.strReqClass, "");
        }
        else
        {
            string strParent = this.GetParentReqType(nDepth);
            if (strParent != "")
            {
                ds = RequestDA.GetReqTypeByClassParent(this.strReqClass, strParent);
            }
        }

        if (ds != null && ds.Tables.Count > 0)
        {
            DropDownItem ddi;
            if (ds.Tables[0].Rows.Count > 0)
            {
                // One blank item is added if at least one row is allowed (denycount "0"), whatever
                // its position in the list.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr["denycount"].ToString() == "0")
                    {
                        ddi = new DropDownItem("", "");

                        dd.Items.Add(ddi);

                        break;
                    }
                }
            }

            string strReqTypeId;
            string strReqTypeParent;
            string strReqTypeChild;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (dr["denycount"].ToString() == "0")
                {
                    strReqTypeId = dr["sys_requesttype_id"].ToString();
                    strReqTypeParent = dr["sys_requesttypeparent_id"].ToString();
                    strReqTypeChild = strReqTypeId;
                    if (strReqTypeParent != "")
                    {
                        strReqTypeChild = strReqTypeId.Substring(strReqTypeParent.Length + 1);
                    }

                    ddi = new DropDownItem(strReqTypeChild, strReqTypeChild);
                    dd.Items.Add(ddi);
                }
            }
        }

        // The split is done only on the first call and then reused. This means the strVal of the
        // first call decides the selection at every depth. For example, "HW/Printer/Jam" selects
        // "Printer" at depth 2. A depth past the end of the array leaves the selection unset.
        if (strReqTypeArray == null)
        {
            strReqTypeArray = strVal.Split('/');
        }

        if (strReqTypeArray.Length > (nDepth - 1))
        {
            dd.SelectedValue = strReqTypeArray[nDepth - 1];
        }
    }

    /// <summary>
    /// Builds a single dropdown of top-level types with their full IDs and no blank item. It
    /// selects the first segment of the stored value, using the same shared strReqTypeArray.
    /// </summary>
    private void SetDDReqTypeParent(WebDropDown dd, string strVal)
    {
        DataSet ds = null;
        ds = RequestDA.GetReqTypeByClassParent(this.strReqClass, "");

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DropDownItem ddi;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (dr["denycount"].ToString() == "0")
                {
                    ddi = new DropDownItem(dr["sys_requesttype_id"].ToString(), dr["sys_requesttype_id"].ToString());
                    dd.Items.Add(ddi);
                }
            }
        }

        if (strReqTypeArray == null)
        {
            strReqTypeArray = strVal.Split('/');
        }

        if (strReqTypeArray.Length > 0)
        {
            dd.SelectedValue = strReqTypeArray[0];
        }
    }

    /// <summary>
    /// The list starts with a blank item, followed by the priority IDs that GetUserSitePriPridavo
    /// returns for the session user. That second query's result replaces the first one before any
    /// item is added.
    /// </summary>
    private void SetDDPriority(WebDropDown dd, string strVal)
    {
        string strSite = GetUserVal("sys_priorityaccesssite");
        DataSet ds = LibPriorityDA.GetPriorityInfo("");

        ds = LibPriorityDA.GetUserSitePriPridavo(Session["User"].ToString());

        DropDownItem ddi = new DropDownItem("", "");
        dd.Items.Add(ddi);

        if ((ds != null) && (ds.Tables.Count > 0))
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ddi = new DropDownItem(dr["sys_priority_id"].ToString(), dr["sys_priority_id"].ToString());
                dd.Items.Add(ddi);
            }
        }
    }

    /// <summary>
    /// Reads one field from the first row of dsUser. It returns "" when there is no data or when
    /// reading the field throws, for example on a column that does not exist.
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
    /// Same lookup as GetUserVal, but reads the first row of dsLogEUser.
    /// </summary>
    public string GetEUserVal(string strField)
    {
        if ((dsLogEUser == null) || (dsLogEUser.Tables.Count <= 0) || (dsLogEUser.Tables[0].Rows.Count <= 0))
        {
            return "";
        }

        try
        {
            return dsLogEUser.Tables[0].Rows[0][strField].ToString();
        }
        catch
        {
            return "";
        }
    }

    /// <summary>
    /// Works in two modes. With no stored row, the request is new and each field gets a default
    /// value. With a stored row, the saved value is returned, with a few fields computed or
    /// reformatted. In the stored-row mode any exception yields "".
    /// </summary>
    public string GetValue(string strField)
    {
        if ((dsOldValue == null) || (dsOldValue.Tables.Count <= 0) || (dsOldValue.Tables[0].Rows.Count <= 0))
        {
            switch (strField)
            {
                // A new request's ID shows "(New <term>)" using apprequestterm. The asset ID and
                // location come from the user's last request only when appawlastreqasset is
                // "true". The request date is the server's current time. The problem description
                // and request type come from ViewState only on a DynamicFrmGen form.
                case "sys_request_id":
                    return "(New " + Application["apprequestterm"] + ")";
                case "sys_eusername":
                    return Session["User"].ToString();
                case "sys_asset_id":
                    if (Application["appawlastreqasset"].ToString() != "true")
                    {
                        return "";
                    }
                    return AssetDA.GetEUserReqLastAssetID(Session["User"].ToString());
                case "sys_asset_location":
                    if (Application["appawlastreqasset"].ToString() != "true")
                    {
                        return "";
                    }
                    return AssetDA.GetEUserReqLastAssetLoc(Session["User"].ToString());
                case "sys_requestdate":
                    return DateTime.Now.ToString();
                case "sys_requestpriority":
                    return SysDA.GetSettingValue("appdefaultpriority", Application);
                case "sys_siteid":
                    return GetEUserVal("sys_siteid");
                case "sys_createdby":
                    return "{{enduser}}";
                case "sys_requestclass_id":
                    return this.strReqClass;
                case "sys_problemdesc":
                    if (this.ViewState["FrmGen"].ToString() == "DynamicFrmGen")
                    {
                        return this.ViewState["Notes"].ToString();
                    }
                    else
                    {
                        return "";
                    }
                case "sys_requesttype_id":
                    if (this.ViewState["FrmGen"].ToString() == "DynamicFrmGen")
                    {
                        return this.ViewState["RqType"].ToString();
                    }
                    else
                    {
                        return "";
                    }
                default:
                    return "";
            }
        }
        else
        {
            try
            {
                DataRow dr = dsOldValue.Tables[0].Rows[0];
                string strVal = "";
                // An existing request shows its stored value on both form types.
                if (this.ViewState["FrmGen"].ToString() == "DynamicFrmGen")
                {
                    strVal = dr[strField].ToString();
                }
                else
                {
                    strVal = dr[strField].ToString();
                }

                // An empty help-desk minutes value is computed from the request date to now,
                // skipping the periods in listSus. The 24-hour minutes value is computed from the
                // request date alone. Time spent is converted from minutes into the
                // statsdurationdisplay format.
                if (strField == "sys_request_hdmins")
                {
                    if (strVal == "")
                    {
                        double fHDMins = RequestDA.GetReqDuration(dr["sys_requestdate"].ToString(),
                            DateTime.Now, listSus);
                        strVal = fHDMins.ToString();
                    }
                }
                else
                    if (strField == "sys_request_24mins")
                    {
                        if (strVal == "")
                        {
                            strVal = RequestDA.GetReqDuration24Min(dr["sys_requestdate"].ToString(),
                                DateTime.Now).ToString();
                        }
                    }
                    else
                        if (strField == "sys_request_timespent")
                        {
                            string strDurDisplay = SysDA.GetSettingValue("statsdurationdisplay", Application);
                            strVal = RequestDA.Mins2Time(strVal, strDurDisplay);
                        }

                // When applocaltime is "true", the listed date fields are shifted by
                // Session["UtcTimeset"] minutes. For example, "120" turns 10:00 into 12:00, while
                // "+0" skips the shift. The result is formatted by DateTime.ToString with the
                // strculture session value as its format string. An empty stored date makes
                // Convert.ToDateTime throw, and the catch below then returns "".
                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    if (strField == "sys_requestclosedate" || strField == "sys_resolve" || strField == "sys_escalate1" || strField == "sys_escalate2" ||
                        strField == "sys_escalate3" || strField == "sys_responded" || strField == "sys_requestdatereopened" || strField == "sys_request_lastupdate")
                    {
                        DateTime dt = Convert.ToDateTime(strVal);
                        if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                        {
                            dt = dt.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                        }
                        strVal = dt.ToString(Session["strculture"].ToString());
                    }
                }

                return strVal;

            }
            catch
            {
                return "";
            }
        }
    }

    /// <summary>
    /// In "decimal" mode an empty or numeric value passes. Otherwise the value must be "&lt;n&gt;hr
    /// &lt;m&gt;m", split on a single space, with m below 60. For example, "2hr 30m" passes, "2hr
    /// 75m" fails and "150" fails. The suffixes match in any case, and an empty value fails in this
    /// mode.
    /// </summary>
    private bool CheckDuration(string strVal)
    {
        bool bRes = true;

        string strStatsDur = SysDA.GetSettingValue("statsdurationdisplay", Application);

        if (strStatsDur == "decimal")
        {
            if (strVal != "")
            {
                if (!LayUtil.IsNumeric(strVal))
                {
                    bRes = false;
                }
            }
        }
        else
        {
            if (strVal != "")
            {
                for (int i = 0; i < strVal.Length; i++)
                {
                    string[] strArry = strVal.Split(' ');

                    if (strArry.Length == 2)
                    {
                        string firstTime = strArry.ElementAt(0);
                        if (firstTime.ToLower().EndsWith("hr", StringComparison.Ordinal))
                        {
                            if (!LayUtil.IsNumeric(firstTime.Substring(0, firstTime.Length - 2)))
                            {
                                bRes = false;
                            }
                        }
                        else
                        {
                            bRes = false;
                        }

                        string secondTime = strArry.ElementAt(1);
                        if (secondTime.ToLower().EndsWith("m", StringComparison.Ordinal))
                        {
                            string minutes = secondTime.Substring(0, secondTime.Length - 1);
                            if (LayUtil.IsNumeric(minutes))
                            {
                                int nMinutes = int.Parse(minutes);
                                if (nMinutes >= 60)
                                {
                                    bRes = false;
                                }
                            }
                            else
                            {
                                bRes = false;
                            }
                        }
                        else
                        {
                            bRes = false;
                        }
                    }
                    else
                    {
                        bRes = false;
                    }
                }
            }
            else
            {
                bRes = false;
            }
        }

        return bRes;
    }

    /// <summary>
    /// Maps Monday through Sunday to "1" through "7", the suffixes of the open and close elements
    /// in the hours XML.
    /// </summary>
    private string GetWeekDayNum(DateTime dt)
    {
        string strDayNum = "";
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
    /// Reads open1..open7 and close1..close7 from xmlHours, so LoadSus must have loaded it first. A
    /// missing element makes Item(0) null and throws. The tables are built once and are not rebuilt
    /// when xmlHours is replaced later.
    /// </summary>
    private void PrePareHrHash()
    {
        htOpenHr = new Hashtable();
        htCloseHr = new Hashtable();

        for (int i = 1; i < 8; i++)
        {
            string strOpenKey = "open" + i.ToString();
            string strCloseKey = "close" + i.ToString();

            htOpenHr.Add(strOpenKey, xmlHours.DocumentElement.GetElementsByTagName(strOpenKey).Item(0).InnerText);
            htCloseHr.Add(strCloseKey, xmlHours.DocumentElement.GetElementsByTagName(strCloseKey).Item(0).InnerText);
        }
    }

    /// <summary>
    /// Returns the opening time text for the date's weekday, building the tables on first use. A
    /// missing key returns "".
    /// </summary>
    private string GetOpenTime(DateTime dt)
    {
        if (htOpenHr == null)
        {
            PrePareHrHash();
        }

        string strKey = "open" + this.GetWeekDayNum(dt);
        if (htOpenHr[strKey] != null)
        {
            return htOpenHr[strKey].ToString();
        }

        return "";
    }

    private string GetCloseTime(DateTime dt)
    {
        if (htCloseHr == null)
        {
            PrePareHrHash();
        }

        string strKey = "close" + this.GetWeekDayNum(dt);
        if (htCloseHr[strKey] != null)
        {
            return htCloseHr[strKey].ToString();
        }

        return "";
    }

    /// <summary>
    /// A day counts as working only when both its open and close texts are non-empty. An empty
    /// element marks the day as closed.
    /// </summary>
    private bool IsWorking(DateTime dt)
    {
        string strOpenTime = this.GetOpenTime(dt);
        string strCloseTime = this.GetCloseTime(dt);

        if (strOpenTime == "" || strCloseTime == "")
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds listSus, the periods that do not count toward working time, from strBegin up to a
    /// horizon in the future. These are the closed hours from the working-hours XML plus the
    /// suspension records. The hours XML is taken from the site, then the company, then the global
    /// default, whichever is found first. An empty strBegin returns at once and leaves listSus
    /// unchanged.
    /// </summary>
    private void LoadSus(string strReqId, string strSiteId, string strBegin)
    {
        // prepare holiday and suspension periods
        if (strBegin == "")
        {
            return;
        }

        string strCompId = UserDA.GetComNameFrmSiteId(strSiteId);
        string strXmlHours = "";
        DataSet dsSite = UserDA.GetSitesById(strSiteId);
        if (dsSite == null || dsSite.Tables.Count <= 0 || dsSite.Tables[0].Rows.Count <= 0 || dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
        {
            DataSet dsComp = UserDA.GetCompanyInfo(strCompId);
            if (dsComp == null || dsComp.Tables.Count <= 0 || dsComp.Tables[0].Rows.Count <= 0 || dsComp.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
            {
                xmlHours = UserDA.LoadGlobalHoursXML();
            }
            else
            {
                strXmlHours = dsComp.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                xmlHours = new XmlDocument();
                xmlHours.LoadXml(strXmlHours);
            }
        }
        else
        {
            strXmlHours = dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
            xmlHours = new XmlDocument();
            xmlHours.LoadXml(strXmlHours);
        }

        listSus = new List<SusPeriod>();

        SusPeriod sp;

        DateTime dtBegin = DateTime.Parse(strBegin);
        // The horizon is now plus appescalationlimit months. For example, "3" means three months
        // ahead. int.Parse throws on a non-numeric setting.
        DateTime dtEnd = DateTime.Now.AddMonths(int.Parse(SysDA.GetSettingValue("appescalationlimit", Application)));

        // When the span starts and ends on the same date, a closed day is suspended in full.
        // Otherwise only the time outside opening hours is suspended. For example, begin 07:00,
        // hours 09:00–17:00 and end 20:00 give 07:00–09:00 and 17:00–20:00.
        if (DateTime.Compare(dtBegin.Date, dtEnd.Date) == 0)
        {
            if (!this.IsWorking(dtBegin))
            {
                sp = new SusPeriod(dtBegin, dtEnd);
                listSus.Add(sp);
            }
            else
            {
                string strOpenTime = this.GetOpenTime(dtBegin);
                string strCloseTime = this.GetCloseTime(dtBegin);

                DateTime dtBeginWorkOpen = DateTime.Parse(dtBegin.ToShortDateString() + " " + strOpenTime);
                DateTime dtBeginWorkClose = DateTime.Parse(dtBegin.ToShortDateString() + " " + strCloseTime);
                if (DateTime.Compare(dtBegin, dtBeginWorkOpen) < 0)
                {
                    if (DateTime.Compare(dtEnd, dtBeginWorkOpen) < 0)
                    {
                        sp = new SusPeriod(dtBegin, dtEnd);
                        listSus.Add(sp);
                    }
                    else if (DateTime.Compare(dtEnd, dtBeginWorkClose) > 0)
                    {
                        sp = new SusPeriod(dtBegin, dtBeginWorkOpen);
                        listSus.Add(sp);
                        sp = new SusPeriod(dtBeginWorkClose, dtEnd);
                        listSus.Add(sp);
                    }
                    else
                    {
                        sp = new SusPeriod(dtBegin, dtBeginWorkOpen);
                        listSus.Add(sp);
                    }
                }
                else
                {
                    if (DateTime.Compare(dtBegin, dtBeginWorkClose) < 0)
                    {
                        if (DateTime.Compare(dtEnd, dtBeginWorkClose) > 0)
                        {
                            sp = new SusPeriod(dtBeginWorkClose, dtEnd);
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
        }
        else
        {
            // For a span over several days, dtStart marks where the current off-hours run began.
            // On the first day: before opening, begin-to-open is added and the run starts at
            // closing. During opening hours, the run starts at closing. After closing or on a
            // closed day, the run starts at begin.
            TimeSpan ts = dtEnd.Date - dtBegin.Date;
            int nDays = ts.Days;
            DateTime dtStart;

            if (!this.IsWorking(dtBegin))
            {
                dtStart = dtBegin;
            }
            else
            {
                string strOpenTime = this.GetOpenTime(dtBegin);
                string strCloseTime = this.GetCloseTime(dtBegin);

                DateTime dtBeginWorkOpen = DateTime.Parse(dtBegin.ToShortDateString() + " " + strOpenTime);
                DateTime dtBeginWorkClose = DateTime.Parse(dtBegin.ToShortDateString() + " " + strCloseTime);
                if (DateTime.Compare(dtBegin, dtBeginWorkOpen) < 0)
                {
                    sp = new SusPeriod(dtBegin, dtBeginWorkOpen);
                    listSus.Add(sp);
                    dtStart = dtBeginWorkClose;
                }
                else
                {
                    if (DateTime.Compare(dtBegin, dtBeginWorkClose) < 0)
                    {
                        dtStart = dtBeginWorkClose;
                    }
                    else
                    {
                        dtStart = dtBegin;
                    }
                }
            }

            // Each working day in between ends the current run at its opening time and starts a
            // new run at its closing time. A closed day extends the run. For example, Friday after
            // 18:00 with the weekend closed gives one period from Friday 18:00 to Monday's
            // opening.
            for (int i = 1; i < nDays; i++)
            {
                DateTime dtNewDay = dtBegin.AddDays(i);
                if (this.IsWorking(dtNewDay))
                {
                    string strOpenTime = this.GetOpenTime(dtNewDay);
                    string strCloseTime = this.GetCloseTime(dtNewDay);

                    DateTime dtWorkOpen = DateTime.Parse(dtNewDay.ToShortDateString() + " " + strOpenTime);
                    DateTime dtWorkClose = DateTime.Parse(dtNewDay.ToShortDateString() + " " + strCloseTime);
                    sp = new SusPeriod(dtStart, dtWorkOpen);
                    listSus.Add(sp);
                    dtStart = dtWorkClose;
                }
            }

            // On the last day, the run ends at dtEnd if dtEnd is before opening, or at opening if
            // dtEnd falls within the day's hours. If dtEnd is after closing, a further
            // close-to-end period is also added.
            if (!this.IsWorking(dtEnd))
            {
                sp = new SusPeriod(dtStart, dtEnd);
                listSus.Add(sp);
            }
            else
            {
                string strOpenTime = this.GetOpenTime(dtEnd);
                string strCloseTime = this.GetCloseTime(dtEnd);

                DateTime dtEndWorkOpen = DateTime.Parse(dtEnd.ToShortDateString() + " " + strOpenTime);
                DateTime dtEndWorkClose = DateTime.Parse(dtEnd.ToShortDateString() + " " + strCloseTime);

                if (DateTime.Compare(dtEnd, dtEndWorkOpen) < 0)
                {
                    sp = new SusPeriod(dtStart, dtEnd);
                    listSus.Add(sp);
                }
                else
                {
                    if (DateTime.Compare(dtEnd, dtEndWorkClose) < 0)
                    {
                        sp = new SusPeriod(dtStart, dtEndWorkOpen);
                        listSus.Add(sp);
                    }
                    else
                    {
                        sp = new SusPeriod(dtStart, dtEndWorkOpen);
                        listSus.Add(sp);
                        sp = new SusPeriod(dtEndWorkClose, dtEnd);
                        listSus.Add(sp);
                    }
                }
            }
        }

        // A numeric request ID fetches that request's suspensions plus site and company ones from
        // begin to now. Any other ID fetches the global suspensions. A record with an empty end
        // becomes open-ended: it is flagged bEndNull and ends 1000 years past dtEnd.
        DataSet ds = null;
        if (LayUtil.IsNumeric(strReqId))
        {
            ds = UserDA.GetSuspension(strReqId, strSiteId, strCompId, dtBegin, DateTime.Now);
        }
        else
        {
            ds = UserDA.GetGlobalSuspensionReq(dtBegin);
        }

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strEndVal = dr["sys_suspend_end"].ToString();
                if (strEndVal == "")
                {
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), dtEnd.AddYears(1000), true);
                }
                else
                {
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), DateTime.Parse(dr["sys_suspend_end"].ToString()));
                }

                listSus.Add(sp);
            }
        }

        // Overlapping periods from both sources are combined so that each stretch of time appears
        // only once.
        MergeSusPrdList();
    }

    /// <summary>
    /// The check includes the endpoints. A period that ends exactly when the other starts counts as
    /// overlapping, so adjacent periods merge.
    /// </summary>
    private bool SPOverlapped(SusPeriod spA, SusPeriod spB)
    {
        if (DateTime.Compare(spA.dtStart, spB.dtEnd) > 0 || DateTime.Compare(spA.dtEnd, spB.dtStart) < 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The merged period takes the earlier start and the later end. If either input is open-ended,
    /// the result is open-ended and takes that input's end, or spA's end when both are open-ended.
    /// </summary>
    private SusPeriod MergeSP(SusPeriod spA, SusPeriod spB)
    {
        SusPeriod sp = new SusPeriod();

        if (spA.bEndNull || spB.bEndNull)
        {
            sp.bEndNull = true;
            if (spA.bEndNull)
            {
                sp.dtEnd = spA.dtEnd;
            }
            else
            {
                sp.dtEnd = spB.dtEnd;
            }
        }
        else
        {
            if (DateTime.Compare(spA.dtEnd, spB.dtEnd) < 0)
            {
                sp.dtEnd = spB.dtEnd;
            }
            else
            {
                sp.dtEnd = spA.dtEnd;
            }

            sp.bEndNull = false;
        }

        if (DateTime.Compare(spA.dtStart, spB.dtStart) < 0)
        {
            sp.dtStart = spA.dtStart;
        }
        else
        {
            sp.dtStart = spB.dtStart;
        }

        return sp;
    }

    /// <summary>
    /// Orders periods by start time for List.Sort.
    /// </summary>
    private static int CompareSP(SusPeriod spA, SusPeriod spB)
    {
        return DateTime.Compare(spA.dtStart, spB.dtStart);
    }

    /// <summary>
    /// For each index i, the first later period that overlaps is found. Both are replaced by their
    /// merge, added at the end, and i is not advanced because a different period now sits at index
    /// i. Each merge removes one entry, so the loop ends. For example, [8–10, 9–12, 14–15] becomes
    /// [14–15, 8–12], which the sort turns into [8–12, 14–15].
    /// </summary>
    private void MergeSusPrdList()
    {
        int i = 0;
        while (i < listSus.Count)
        {
            SusPeriod spI = listSus.ElementAt(i);
            int j = i + 1;
            bool bOverlapped = false;

            for (; j < listSus.Count; j++)
            {
                SusPeriod spJ = listSus.ElementAt(j);
                if (SPOverlapped(spI, spJ))
                {
                    SusPeriod spM = MergeSP(spI, spJ);

                    listSus.Remove(spI);
                    listSus.Remove(spJ);

                    listSus.Add(spM);
                    bOverlapped = true;
                    break;
                }
            }

            if (!bOverlapped)
            {
                i++;
            }
        }

        listSus.Sort(CompareSP);
    }

    #endregion
}
