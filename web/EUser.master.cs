/*
 * Builds the end user's navigation menu on each load from application settings, after the end-user
 * login check. It first adds one "New" item per request class, then a fixed list of pages. Each
 * item goes through AddItem, which drops it unless its condition holds, so the call order is the
 * menu order. On treats a setting as enabled only when it equals "true".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using Infragistics.Web.UI.NavigationControls;

public partial class EUser : System.Web.UI.MasterPage
{
    public string gMySize = "11px";
    public string gMyFont = "";
    /// <summary>
    /// Replaces the 11px default on every load: appdeffontpx 12 gives "12px". A missing key throws
    /// here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        gMySize = Application["appdeffontpx"].ToString() + "px";
        gMyFont = Application["appfont"].ToString();

        // The end user's menu: each page the settings allow the end user, opened in the content frame.
        LayUtil.CheckLoginEUser(Session, Response);
        // With the restriction on, the classes come from the logged-in user's record in
        // Session["User"]; otherwise all classes are listed. Both are ordered by description.
        DataSet dsReqClass = On("enduserrestrictrequestclass") ? UserDA.GetEUserReqClassInfoOrderByDescription(Session["User"].ToString()) : LibReqClassBR.GetReqClassListOrderByDescription();
        // A class gets an item only when new logging is allowed and its sys_requesteuserclass is
        // "1". The class id is URL-encoded into the query.
        foreach (DataRow dr in dsReqClass.Tables[0].Rows)
            AddItem(On("appenduserallowlognew") && dr["sys_requesteuserclass"].ToString() == "1", "New " + Application["apprequestterm"] + " (" + dr["sys_requestclass_desc"] + ")", "EReqInfo.aspx?reqclass=" + HttpUtility.UrlEncode(dr["sys_requestclass_id"].ToString()));
        AddItem(On("appenduserallowmyopenreq"), "Open " + Application["apprequestterm"] + "s", "EUserRequest.aspx?status=open");
        AddItem(On("appenduserallowmyclosedreq"), "Closed " + Application["apprequestterm"] + "s", "EUserRequest.aspx?status=closed");
        AddItem(On("appenduserallowallmyreq"), "All " + Application["apprequestterm"] + "s", "EUserRequest.aspx?status=all");
        AddItem(On("appenduserallowsearchreq"), "Search " + Application["apprequestterm"] + "s", "EUserSrchReq.aspx");
        AddItem(On("apprpclevel") && On("appenduserallowviewchange"), "Changes", "EUserChange.aspx");
        AddItem(On("apprpclevel") && On("appenduserviewproblems"), "Problems", "EUserProblem.aspx");
        // This test is != "false", so a missing or other value still shows the item.
        AddItem(SysDA.GetSettingValue("appallowenduserselfservice", Application) != "false", Application["appsolutionterm"] + "s", "EUserSolu.aspx");
        AddItem(On("appenduserallowsurvey"), Application["appsurveyterm"] + "s", "EUserSurvey.aspx");
        AddItem(On("appallowenduserselfmaint"), "My Details", "EUserInfo.aspx");
        AddItem(On("appenduserallowmypwd"), "Change Password", "EUserPass.aspx");
        // This item shows only when the setting is exactly "false". The "_top" target replaces the
        // whole frameset.
        AddItem(SysDA.GetSettingValue("securityhidelogoff", Application) == "false", "Log Off", "login.aspx?form=enduser&brand=" + HttpUtility.UrlEncode(LayUtil.GetQueryString(Request, "brand")), "_top");
    }

    private bool On(string strSetting)
    {
        // The comparison is case-sensitive, so "True" counts as off.
        return SysDA.GetSettingValue(strSetting, Application) == "true";
    }

    private void AddItem(bool bShow, string strText, string strUrl, string strTarget = "mainFrm")
    {
        if (!bShow) return;
        // Items are appended, so menu order follows call order.
        DataMenuItem item = WebDataMenu1.Items.Add(strText);
        item.NavigateUrl = strUrl;
        item.Target = strTarget;
    }
}
