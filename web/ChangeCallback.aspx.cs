// The callbacks of a change (ChangeCallback.aspx), which the first commit lacks: the change pages send the
// analyst here (sys_change_id=, sys_username=) and the callback page returns here. The page lists the change's
// callbacks (or the analyst's), each linking to ChangeCallbackInfo.aspx, and links a new one.
using System;
using System.Data;

public partial class ChangeCallback : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        string strChange = LayUtil.GetQueryString(Request, "sys_change_id");
        string strUser = LayUtil.GetQueryString(Request, "sys_username");
        Session["CallbackBack"] = "ChangeCallback.aspx?" + Request.QueryString.ToString();

        DataSet ds = strChange != "" ? ChangeDA.GetChangeCallback(strChange) : RequestDA.GetUserCallback(strUser != "" ? strUser : Session["User"].ToString());
        int nCnt = RowList.Add(phList, "tblCallback", ds, new string[] { "ID", "Change ID", "Date", Application["appuserterm"] + "", "Note" }, "sys_callback_id",
            "ChangeCallbackInfo.aspx?sys_change_id=" + Server.UrlEncode(strChange) + "&sys_username=" + Server.UrlEncode(strUser) + "&sys_callback_id=",
            new string[] { "sys_change_id", "sys_callback_datetime", "sys_username", "sys_callback_note" }, null);
        lbCount.Text = nCnt + " callback(s)";
        hlNew.NavigateUrl = "ChangeCallbackInfo.aspx?sys_change_id=" + Server.UrlEncode(strChange) + "&sys_username=" + Server.UrlEncode(strUser);
        hlNew.Visible = strChange != "";
        LayUtil.SetFont(form1, Application);
    }
}
