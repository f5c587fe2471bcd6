/*
 * Works out a suggested analyst and analyst group for a request type, and whether to pop up
 * solutions, on the first load of the page. The query values are copied into ViewState. The
 * request type's assign type can name a user directly, from the site, from the end user's record
 * or from the type itself. When none results, the `appautoassignrequest` setting picks a
 * load-balancing mode. Preference modes walk up the request type's parent chain before falling
 * back to plain load balancing. A suggested user, once found, also fixes the suggested group from
 * that user's default groups. The results are left in the three public fields.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Odbc;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebToolbar;
using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.WebSpellChecker;
using Infragistics.WebUI.WebDataInput;
using System.Data.SqlClient;
using System.Data.OleDb;

public partial class SelReqTypeEffect : System.Web.UI.Page
{
    /// <summary>
    /// Stays empty when no rule yields a user. Later steps test it against "" rather than null.
    /// </summary>
    public string strSuggestedUser = "";
    public string strSuggestedGrp = "";
    /// <summary>
    /// This becomes true only for a numeric `popupsolutions` query value greater than zero.
    /// </summary>
    public bool bPopSolution = false;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);

        // Suggestions are computed only on the first request. On postbacks the fields keep their
        // empty defaults and only ViewState carries the query values.
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void InitCtrl()
    {
        // Copying to ViewState lets the query values survive later postbacks. GetQueryString must
        // return non-null here, because each value is read back with ToString.
        ViewState["requesttype_id"] = LayUtil.GetQueryString(Request, "requesttype_id");
        ViewState["siteid"] = LayUtil.GetQueryString(Request, "siteid");
        ViewState["sys_eusername"] = LayUtil.GetQueryString(Request, "sys_eusername");
        ViewState["priority_id"] = LayUtil.GetQueryString(Request, "priority_id");
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        ViewState["popupsolutions"] = LayUtil.GetQueryString(Request, "popupsolutions");
        ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
        ViewState["forcenonext"] = LayUtil.GetQueryString(Request, "forcenonext");
        string sRequestType_ID = ViewState["requesttype_id"].ToString();
        string sSite_ID = ViewState["siteid"].ToString();
        string sUserName = ViewState["sys_eusername"].ToString();


        DataSet dsReqType = RequestDA.GetReqTypeById(sRequestType_ID);
        if (dsReqType != null && dsReqType.Tables.Count > 0 && dsReqType.Tables[0].Rows.Count > 0)
        {
            // Assign type 1 takes the site's user, 2 takes the user tied to the end user, and 3
            // takes the fixed `assignto` user of the type. Any other value leaves the choice to
            // auto-assignment.
            string sAssignType = dsReqType.Tables[0].Rows[0]["sys_requesttype_assigntype"].ToString();

            if (sAssignType == "1")
            {
                DataSet dsSite = UserDA.GetSitesById(sSite_ID);
                if (dsSite != null && dsSite.Tables.Count > 0 && dsSite.Tables[0].Rows.Count > 0)
                {
                    strSuggestedUser = dsSite.Tables[0].Rows[0]["sys_site_username"].ToString();
                }
            }
            else if (sAssignType == "2")
            {
                DataSet dsEUsr = UserDA.GetDeptByEUser(sUserName);
                if (dsEUsr != null && dsEUsr.Tables.Count > 0 && dsEUsr.Tables[0].Rows.Count > 0)
                {
                    strSuggestedUser = dsEUsr.Tables[0].Rows[0]["sys_eclient_username"].ToString();
                }
            }
            else if (sAssignType == "3")
            {
                strSuggestedUser = dsReqType.Tables[0].Rows[0]["sys_requesttype_assignto"].ToString();
            }
        }

        if (strSuggestedUser == "")
        {
            // Only this mode name is lowercased. The site and skills settings are compared against
            // exactly "true" and "false".
            string balanceType = SysDA.GetSettingValue("appautoassignrequest", Application).ToLower();
            string autoassigncontraintosite = SysDA.GetSettingValue("appautoassigncontraintosite", Application);

            // This maps each request type id to its parent id so the preference loops can climb
            // the hierarchy. Hashtable.Add throws on a repeated key, so the ids must be unique.
            Hashtable htRowtRoot = new Hashtable();
            DataSet dsReqTypeList = RequestDA.GetReqTypeList();
            if (dsReqTypeList != null && dsReqTypeList.Tables.Count > 0)
            {
                foreach (DataRow dr in dsReqTypeList.Tables[0].Rows)
                {
                        htRowtRoot.Add(dr["sys_requesttype_id"].ToString(),
                            dr["sys_requesttypeparent_id"].ToString());
                }
            }
            if (balanceType == "ap preference load balancing")
            {
                string sReqType = sRequestType_ID;
                // This tries the type itself and then each ancestor until a user is found. It
                // stops on an empty parent id or on a parent missing from the map. For example,
                // type 7 with parent 3, whose parent is "", queries 7 and then 3, then stops.
                while (sReqType != "" && strSuggestedUser == "")
                {
                    // The site-restricted lookup is used only when a site id was supplied and the
                    // setting is "true".
                    if (sSite_ID != "" && autoassigncontraintosite == "true")
                    {
                        strSuggestedUser = UserDA.GetReqTypeSuggestedUserSiteRes(sReqType, sSite_ID);
                    }
                    else
                    {
                        strSuggestedUser = UserDA.GetReqTypeSuggestedUser(sReqType);
                    }

                    if (strSuggestedUser != "")
                    {
                        break;
                    }


                    if (htRowtRoot[sReqType] != null)
                    {
                        sReqType = htRowtRoot[sReqType].ToString();
                    }
                    else
                    {
                        break;
                    }
                }

                // The fallback to plain load balancing applies only when the skills setting is
                // exactly "false". Any other value leaves no suggestion.
                if (strSuggestedUser == "" && SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
                {
                    if (sSite_ID != "" && autoassigncontraintosite == "true")
                    {
                        strSuggestedUser = UserDA.GetLoadSuggestedUserSiteRes(sSite_ID);
                    }
                    else
                    {
                        strSuggestedUser = UserDA.GetLoadSuggestedUser();
                    }
                }
            }
            else if (balanceType == "ap load balancing")
            {
                if (strSuggestedUser == "")
                {
                    if (sSite_ID != "" && autoassigncontraintosite == "true")
                    {
                        strSuggestedUser = UserDA.GetLoadSuggestedUserSiteRes(sSite_ID);
                    }
                    else
                    {
                        strSuggestedUser = UserDA.GetLoadSuggestedUser();
                    }
                }
            }
            // The mode values are distinct, so only one of the four branches runs even though this
            // is a separate `if`.
            if (balanceType == "ap preference load balancing group")
            {
                string sReqType = sRequestType_ID;
                // Same climb as the user loop, but it looks for a group.
                while (sReqType != "" && strSuggestedGrp == "")
                {
                    if (sSite_ID != "" && autoassigncontraintosite == "true")
                    {
                        strSuggestedGrp = UserDA.GetReqTypeSuggestedGrpSiteRes(sReqType, sSite_ID);
                    }
                    else
                    {
                        strSuggestedGrp = UserDA.GetReqTypeSuggestedGrp(sReqType);
                    }
                    if (strSuggestedGrp != "")
                    {
                        break;
                    }


                    if (htRowtRoot[sReqType] != null)
                    {
                        sReqType = htRowtRoot[sReqType].ToString();
                    }
                    else
                    {
                        break;
                    }
                }

                if (strSuggestedGrp == "" && SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
                {
                    if (sSite_ID != "" && autoassigncontraintosite == "true")
                    {
                        strSuggestedGrp = UserDA.GetLoadSuggestedGrpSiteRes(sSite_ID);
                    }
                    else
                    {
                        strSuggestedGrp = UserDA.GetLoadSuggestedGrp();
                    }
                }
            }
            // Group-only modes never set a user, so the block below does not replace their group.
            if (strSuggestedGrp == "" && balanceType == "ap load balancing group")
            {
                if (sSite_ID != "" && autoassigncontraintosite == "true")
                {
                    strSuggestedGrp = UserDA.GetLoadSuggestedGrpSiteRes(sSite_ID);
                }
                else
                {
                    strSuggestedGrp = UserDA.GetLoadSuggestedGrp();
                }
            }
        }

        // A found user decides the group from the first row of that user's default groups. With no
        // such row the group is cleared.
        if (strSuggestedUser != "")
        {
            DataSet dsGroups = UserDA.GetUserGrpsDef(strSuggestedUser);
            if (dsGroups != null && dsGroups.Tables.Count > 0 && dsGroups.Tables[0].Rows.Count > 0)
            {
                strSuggestedGrp = dsGroups.Tables[0].Rows[0]["sys_analgroup"].ToString();
            }
            else
            {
                strSuggestedGrp = "";
            }
        }
        // The IsNumeric check guards int.Parse. A value that passes IsNumeric but does not fit an
        // int would still make the parse throw.
        if (LayUtil.IsNumeric(ViewState["popupsolutions"].ToString()))
        {
            int popupsolutions = int.Parse(ViewState["popupsolutions"].ToString());
            if (popupsolutions > 0)
            {
                bPopSolution = true;
            }
        }
    }
    
}
