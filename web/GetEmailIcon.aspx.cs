/*
 * Picks a mail icon for the signed-in user, with an image that shows how many incoming mail rows
 * that user can see, and redirects the browser to it. Page_Load lets only sessions with the
 * administrator or standard role through. GetEMailImg reads the user's site-access setting, builds
 * a query on the mailin table from it and turns the row count into an image path.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class GetEmailIcon : System.Web.UI.Page
{
    #region Handler of events
    /// <summary>
    /// page is loaded, the e-mail icon matching the number of incoming mails is returned.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Sessions with no user or role, or with another role, get the plain icon;
        // Response.Redirect ends the response by default, so SendFile is not reached.
        if (Session["User"] == null || Session["Role"] == null || (Session["Role"].ToString() != "administrator" && Session["Role"].ToString() != "standard"))
        {
            Response.Redirect("~/Application_Images/Email/email_icon_24spx.png");

        }
        SendFile();
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Send request image
    /// </summary>
    private void SendFile()
    {

        Response.Redirect(GetEMailImg());

    }
    private string GetEMailImg()
    {
        string strImg = "";
        string strSQL = "SELECT * FROM [mailin] WHERE ";

        SqlCommand dbcmd = new SqlCommand();
        dbcmd.CommandType = CommandType.Text;

        DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0)
        {
            Response.End();
            return "~/Application_Images/Email/email_icon_24spx.png"; 

        }
        DataRow dr = dsUser.Tables[0].Rows[0];

        // sys_emailaccesssite picks the filter: 0 returns the plain icon without querying, 1
        // counts mail with no site, 2 adds mail for sites linked to the user in analsite, and 3
        // counts only mail for those linked sites.
        string strSite = dr["sys_emailaccesssite"].ToString();

        if (strSite == "0")
        {
            return "~/Application_Images/Email/email_icon_24spx.png"; 
        }
        else if (strSite == "1")
        {
            strSQL += "sys_siteid is null or sys_siteid=''";
        }
        else if (strSite == "2")
        {
            strSQL += " sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) or sys_siteid is null or sys_siteid=''";
            // The user name goes in as a command parameter, not as part of the SQL text.
            SqlParameter firstParam = new SqlParameter();
            firstParam.ParameterName = "@strUser";
            firstParam.Direction = ParameterDirection.Input;
            firstParam.Value = Session["User"].ToString();
            dbcmd.Parameters.Add(firstParam);
        }
        else if (strSite == "3")
        {

            strSQL += " sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) ";
            SqlParameter firstParam = new SqlParameter();
            firstParam.ParameterName = "@strUser";
            firstParam.Direction = ParameterDirection.Input;
            firstParam.Value = Session["User"].ToString();
            dbcmd.Parameters.Add(firstParam);

        }



        dbcmd.CommandText = strSQL;
        DataSet ds = LayUtilDA.GetDSCMD(dbcmd);

        if (ds != null && ds.Tables.Count > 0)
        {
            // The row count maps to a numbered image: 0 gives the plain icon, 7 gives
            // Email_24Px_7.png, and any count above 50 gives Email_24Px_51.png.
            int iCount = ds.Tables[0].Rows.Count;

            strImg = "~/Application_Images/Email/email_icon_24spx.png";
            if (iCount == 0)
            {
                strImg = "~/Application_Images/Email/email_icon_24spx.png";
            }
            else if (iCount <= 50)
            {
                strImg = "~/Application_Images/Email/Email_24Px_" + (iCount).ToString() + ".png";
            }
            else
            {
                strImg = "~/Application_Images/Email/Email_24Px_51.png";
            }
            
        }
        return strImg;

    }

    #endregion
}
