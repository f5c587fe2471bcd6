using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Collections;


public partial class UserDA
{
    public static Hashtable htStatus = null;
    public static string AbsenceFilter = "";

    public static DataSet GetAllAbsence()
    {
        if (AbsenceFilter == "")
            return LayUtilDA.GetDSSQL( @"SELECT sys_userunavail_id AS ID, isnull(sys_userunavail_note, sys_userunavailreason_id) AS [Subject], sys_userunavail_startdatetime AS [Start], sys_userunavail_enddatetime AS [End], 
                            sys_username AS AbsentUser, sys_userunavailreason_id AS AbsenceReason, sys_approver AS AbsenceApprover, sys_approver, sys_status_id AS AbsenceStatus,
                            sys_userunavail_note AS Description, sys_userunavailreason_id, sys_status_id, sys_username FROM userunavail" );

        return LayUtilDA.GetDSSQL( @"SELECT sys_userunavail_id AS ID, isnull(sys_userunavail_note, sys_userunavailreason_id) AS [Subject], sys_userunavail_startdatetime AS [Start], sys_userunavail_enddatetime AS [End], 
                            sys_username AS AbsentUser, sys_userunavailreason_id AS AbsenceReason, sys_approver AS AbsenceApprover, sys_approver, sys_status_id AS AbsenceStatus,
                            sys_userunavail_note AS Description, sys_userunavailreason_id, sys_status_id, sys_username FROM userunavail WHERE " + AbsenceFilter );
    }

    public static bool UpdEuserReqAccess( string strEUser, string strSiteAccess, string strDeptAccess, string strComAccess, string strAllAccess, string strRestrictAddChg )
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [euser] SET sys_requestsiteaccess=@strSiteAccess, sys_requesteclientaccess=@strDeptAccess, sys_requestcompanyaccess=@strComAccess, sys_requestallaccess=@strAllAccess, sys_restrictaddchange=@strRestrictAddChg WHERE sys_eusername=@strEUser";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strEUser";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strEUser;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strSiteAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strSiteAccess;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strDeptAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strDeptAccess;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strComAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strComAccess;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strAllAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strAllAccess;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strRestrictAddChg";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strRestrictAddChg;
        sqlCmd.Parameters.Add( sqlParam );

        return LayUtilDA.RunSqlCmd( sqlCmd );
    }

    public static bool UpdEuserReqAccessAll( string strSiteAccess, string strDeptAccess, string strComAccess, string strAllAccess )
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [euser] SET sys_requestsiteaccess=@strSiteAccess, sys_requesteclientaccess=@strDeptAccess, sys_requestcompanyaccess=@strComAccess, sys_requestallaccess=@strAllAccess";
        sqlCmd.CommandType = CommandType.Text;
        
        SqlParameter sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strSiteAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strSiteAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strDeptAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strDeptAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strComAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strComAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strAllAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strAllAccess;
        sqlCmd.Parameters.Add(sqlParam);

        return LayUtilDA.RunSqlCmd(sqlCmd);         
    }

    public static bool UpdEuserReqAccessDept( string strEUser, string strSiteAccess, string strDeptAccess, string strComAccess, string strAllAccess )
	{
		SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [euser] SET sys_requestsiteaccess=@strSiteAccess, sys_requesteclientaccess=@strDeptAccess, sys_requestcompanyaccess=@strComAccess, sys_requestallaccess=@strAllAccess WHERE sys_eclient_id=
                                (SELECT sys_eclient_id FROM [euser] WHERE sys_eusername=@strEUser)";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strEUser";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strEUser;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strSiteAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value =  strSiteAccess;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strDeptAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strDeptAccess;
		sqlCmd.Parameters.Add(sqlParam);

		sqlParam = new SqlParameter();
		sqlParam.ParameterName = "@strComAccess";
		sqlParam.Direction = ParameterDirection.Input;
		sqlParam.Value = strComAccess;
		sqlCmd.Parameters.Add(sqlParam);

		sqlParam = new SqlParameter();
		sqlParam.ParameterName = "@strAllAccess";
		sqlParam.Direction = ParameterDirection.Input;
		sqlParam.Value = strAllAccess;
		sqlCmd.Parameters.Add(sqlParam);

		return LayUtilDA.RunSqlCmd( sqlCmd );
	}

    public static bool UpdEuserReqAccessSite(string strEUser, string strSiteAccess, string strDeptAccess, string strComAccess, string strAllAccess)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [euser] SET sys_requestsiteaccess=@strSiteAccess, sys_requesteclientaccess=@strDeptAccess, sys_requestcompanyaccess=@strComAccess, sys_requestallaccess=@strAllAccess WHERE sys_siteid=
                                (SELECT sys_siteid FROM [euser] WHERE sys_eusername=@strEUser)";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strEUser";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strEUser;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strSiteAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strSiteAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strDeptAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strDeptAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strComAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strComAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strAllAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strAllAccess;
        sqlCmd.Parameters.Add(sqlParam);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool UpdEuserReqAccessCompany(string strEUser, string strSiteAccess, string strDeptAccess, string strComAccess, string strAllAccess)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [euser] SET sys_requestsiteaccess=@strSiteAccess, sys_requesteclientaccess=@strDeptAccess, 
                                sys_requestcompanyaccess=@strComAccess, sys_requestallaccess=@strAllAccess WHERE sys_company_id=
                                (SELECT sys_company_id FROM [euser] WHERE sys_eusername=@strEUser)";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strEUser";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strEUser;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strSiteAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strSiteAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strDeptAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strDeptAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strComAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strComAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strAllAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strAllAccess;
        sqlCmd.Parameters.Add(sqlParam);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }
    
    public static bool IfUserInGrp( string strUser, string strGrp )
	{
        SqlCommand sqlCmd = new SqlCommand(@" SELECT * FROM [useranalgroup] WHERE sys_username=@sys_username AND sys_analgroup=@sys_analgroup" );
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@sys_username";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strUser;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@sys_analgroup";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strGrp;
        sqlCmd.Parameters.Add( sqlParam );

		DataTable dt = LayUtilDA.GetDTCMD( sqlCmd );

		if( dt != null && dt.Rows.Count > 0 )
			return true;
		return false;
	}

    private static bool IsStatusApproved(string strStatusId)
    {
        if (htStatus == null)
        {
            htStatus = new Hashtable();
            DataSet ds = GetUserUnAvlStatus();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                foreach (DataRow dr in ds.Tables[0].Rows)
                    htStatus[dr["sys_status_id"].ToString()] = dr["sys_status_type"].ToString();
        }
        if (htStatus[strStatusId] != null && htStatus[strStatusId].ToString() == "1")
            return true;

        return false;
    }

    public static DataSet GetUserUnAvlApprover()
    {
        return LayUtilDA.GetDSSQL(@"SELECT sys_username AS sys_approver, sys_username, sys_forename, sys_surname FROM [user] WHERE sys_disabled=0 AND sys_isapprover=1");
    }

    public static DataSet GetUserUnAvlStatus()
    {
        return LayUtilDA.GetDSSQL(@"SELECT sys_status_id, sys_status_name,sys_status_type FROM [userunavailstatus]");
    }

    public static bool UpdUserAsApprover(string strUser, string strIsApprover)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [user] SET sys_isapprover=@sys_isapprover WHERE sys_username=@sys_username";

        sqlCmd.CommandType = CommandType.Text;

        //create data parameter
        sqlCmd.Parameters.AddWithValue("@sys_username", strUser);
        sqlCmd.Parameters.AddWithValue("@sys_isapprover", strIsApprover);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool DelAbsenceItemId( string sys_userunavail_id )
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"DELETE FROM [userunavailexchangeitemid] WHERE sys_userunavail_id=@sys_userunavail_id";
        sqlCmd.CommandType = CommandType.Text;

        sqlCmd.Parameters.AddWithValue("@sys_userunavail_id", sys_userunavail_id);
        
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool UpdateAbsenceItemId(string sys_userunavail_id, string strItemId)
    {
        if (ExistAbsenceIdItemId(sys_userunavail_id))
            return UpdAbsenceItemId(sys_userunavail_id, strItemId);
        else
            return InsAbsenceItemId(sys_userunavail_id, strItemId);
    }

    public static bool ExistAbsenceIdItemId(string sys_userunavail_id)
    {
        SqlCommand sqlCmd = new SqlCommand(@"SELECT sys_userunavail_id FROM [userunavailexchangeitemid] WHERE sys_userunavail_id=@sys_userunavail_id");
        sqlCmd.CommandType = CommandType.Text;

        sqlCmd.Parameters.AddWithValue("@sys_userunavail_id", sys_userunavail_id);
        DataTable dt = LayUtilDA.GetDTCMD(sqlCmd);

        if (dt != null && dt.Rows.Count > 0)
            return true;
        else
            return false;
    }

    public static bool InsAbsenceItemId(string sys_userunavail_id, string strItemId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"INSERT INTO [userunavailexchangeitemid] VALUES(@sys_userunavail_id, @ItemId)";
        sqlCmd.CommandType = CommandType.Text;

        sqlCmd.Parameters.AddWithValue("@sys_userunavail_id", sys_userunavail_id);
        sqlCmd.Parameters.AddWithValue("@ItemId", strItemId);
        
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool UpdAbsenceItemId(string sys_userunavail_id, string strItemId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [userunavailexchangeitemid] SET ExchangeItemId=@ItemId WHERE sys_userunavail_id=@sys_userunavail_id";
        sqlCmd.CommandType = CommandType.Text;

        sqlCmd.Parameters.AddWithValue("@sys_userunavail_id", sys_userunavail_id);
        sqlCmd.Parameters.AddWithValue("@ItemId", strItemId);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }
}
