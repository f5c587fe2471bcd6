// The administrator's end-user list (UGEUser.aspx), which the first commit lacks: the company-structure menu,
// the end-user pages' way back and the end-user search (srch=true, its rows in Session["SrchEUser"]) open
// it; com= and dept= narrow it to a company and department (0: all). Each end user links to
// EUserInfoUser.aspx; links add one and search.
using System;
using System.Data;
using System.Data.SqlClient;

public partial class UGEUser : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        Session["EUserInfoBack"] = "UGEUser.aspx?" + Request.QueryString.ToString();
        DataSet ds;
        if (LayUtil.GetQueryString(Request, "srch") == "true" && Session["SrchEUser"] is DataSet)
            ds = (DataSet)Session["SrchEUser"];
        else
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;
            string strWhere = "1=1";
            foreach (string strKey in new string[] { "com", "dept" })
            {
                string strVal = LayUtil.GetQueryString(Request, strKey);
                if (strVal == "" || strVal == "0") continue;
                strWhere += " AND " + (strKey == "com" ? "sys_company_id" : "sys_eclient_id") + "=@" + strKey;
                cmd.Parameters.AddWithValue("@" + strKey, strVal);
            }
            cmd.CommandText = "SELECT * FROM euser WHERE " + strWhere + " ORDER BY sys_eusername";
            ds = LayUtilDA.GetDSCMD(cmd);
        }
        int nCnt = RowList.Add(phList, "tblEUser", ds, new string[] { "Login", "Forename", "Surname", "Email", Application["appsiteterm"] + "" }, "sys_eusername", "EUserInfoUser.aspx?sys_eusername=",
            new string[] { "sys_forename", "sys_surname", "sys_email", "sys_siteid" }, null);
        lbCount.Text = nCnt + " " + Application["appenduserterm"] + "(s)";
        LayUtil.SetFont(form1, Application);
    }
}
