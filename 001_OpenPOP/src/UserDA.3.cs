using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;



public partial class UserDA
{
    /// <summary>
    /// Returns how many change rows are assigned to the analyst group. The count comes from the
    /// number of rows fetched by SELECT *, so every matching row is loaded into memory just to be
    /// counted. It returns 0 when there are no matches, and also when GetDSCMD returns null or an
    /// empty DataSet.
    /// </summary>
    public static int ChgCheckAnalGrpDependant(string strGrp)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT * FROM change WHERE sys_assignedtoanalgroup=@sys_analgroup";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_analgroup";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        // A null DataSet, a DataSet with no tables and a table with no rows all give 0. The count
        // of 0 is indistinguishable from a failed query.
        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }
        return 0;
    }
    /// <summary>
    /// Counts the whiteboard rows whose sys_analgroup equals strGrp. The null and empty results map
    /// to 0 in the same way as ChgCheckAnalGrpDependant.
    /// </summary>
    public static int Whiteboard(string strGrp)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT * FROM whiteboard WHERE sys_analgroup=@sys_analgroup";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_analgroup";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }
        return 0;
    }

    /// <summary>
    /// Counts change approval rows that name this board in sys_cab. Like the other dependency
    /// checks, a failed query also yields 0.
    /// </summary>
    public static int CheckCabGrpDependant(string strGrp)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT * FROM changeapproval WHERE sys_cab=@sys_cab";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_cab";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }
        return 0;
    }

    /// <summary>
    /// Deletes every status-deny row for the analyst group and passes back the result of RunSqlCmd.
    /// </summary>
    public static bool DeleteAnalGrpStatusDeny(string strGrp)
    {

        SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE [statusdeny] WHERE sys_analgroup=@strGrp";

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;

        thisCommand.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(thisCommand);
    }
    /// <summary>
    /// Removes the group's default-setting row from analdefsetting, keyed on sys_name, before
    /// removing the group itself from analgroup. The result of each RunSqlCmd call is discarded, so
    /// this method returns true whatever either delete does.
    /// </summary>
    public static bool DeleteAnalGrp(string strGrp) {

        SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE [analdefsetting] WHERE sys_name=@oldGrp";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@oldGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        LayUtilDA.RunSqlCmd(thisCommand);
        
        thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE [analgroup] WHERE sys_analgroup=@oldGrp";
        param = new SqlParameter();
        param.ParameterName = "@oldGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        LayUtilDA.RunSqlCmd(thisCommand);
        
        return true;
    }

     /// <summary>
     /// This does not delete whiteboard rows. It detaches them from the group by setting
     /// sys_analgroup to an empty string, so a later call to Whiteboard with the same group name
     /// counts 0.
     /// </summary>
     public static bool DeleteAnalwhite(string strGrp)
    {

        SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "Update [whiteboard] set sys_analgroup = '' WHERE sys_analgroup=@strGrp";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(thisCommand);
    }

    /// <summary>
    /// Deletes only the cab row itself. The board's dependants are removed separately by
    /// DeleteCabGrpDep.
    /// </summary>
    public static bool DeleteCabGrp(string strGrp)
    {

        SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE [cab] WHERE sys_cab=@strGrp";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(thisCommand);
    }

    /// <summary>
    /// Removes every row that refers to the analyst group in four tables: request templates,
    /// request type skills, user memberships and site links. The four deletes run as separate
    /// commands in this order, and none of their results is checked. The method always returns
    /// true, even if nothing matched or a delete failed.
    /// </summary>
    public static bool DeleteAnalGrpDep(string strGrp) {

        SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM requesttemplate WHERE sys_assignedtoanalgroup=@oldGrp";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@oldGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        LayUtilDA.RunSqlCmd(thisCommand);
        
        thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM requesttypeanalgroup WHERE sys_analgroup=@oldGrp";
        param = new SqlParameter();
        param.ParameterName = "@oldGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        LayUtilDA.RunSqlCmd(thisCommand);

        thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM useranalgroup WHERE sys_analgroup=@oldGrp";
        param = new SqlParameter();
        param.ParameterName = "@oldGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        LayUtilDA.RunSqlCmd(thisCommand);

        thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM analgroupsite WHERE sys_analgroup=@oldGrp";
        param = new SqlParameter();
        param.ParameterName = "@oldGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        LayUtilDA.RunSqlCmd(thisCommand);

        return true;
    }

    /// <summary>
    /// Renames a change approval board in usercab and changeapproval by rewriting sys_cab from
    /// strOldName to strGrp. The two updates run as separate commands and their results are
    /// ignored, so this always returns true. changeapprovaltemplate is not touched here, although
    /// DeleteCabGrpDep does clear it.
    /// </summary>
    public static bool UpdCabGrpDep(string strOldName, string strGrp)
    {

       // Both parameters are bound by name, so the order in which they are added does not have to
       // match their order in the SQL text.
       SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "UPDATE usercab SET sys_cab=@strGrp WHERE sys_cab=@strOldName";

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strOldName";
        param.Direction = ParameterDirection.Input;
        param.Value = strOldName;
        thisCommand.Parameters.Add(param);

        LayUtilDA.RunSqlCmd(thisCommand);

        thisCommand = new SqlCommand();
        thisCommand.CommandText = "UPDATE changeapproval SET sys_cab=@strGrp WHERE sys_cab=@strOldName";

        param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strOldName";
        param.Direction = ParameterDirection.Input;
        param.Value = strOldName;
        thisCommand.Parameters.Add(param);

        LayUtilDA.RunSqlCmd(thisCommand);

        return true;
    }

    /// <summary>
    /// Clears the board from user links, change approvals and approval templates, in that order,
    /// each as its own command. The results are discarded and the method always returns true.
    /// </summary>
    public static bool DeleteCabGrpDep(string strGrp)
    {

        SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM [usercab] WHERE sys_cab=@strGrp";

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);

        LayUtilDA.RunSqlCmd(thisCommand);

        thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM [changeapproval] WHERE sys_cab=@strGrp";

        param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);

        LayUtilDA.RunSqlCmd(thisCommand);
        
        thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM [changeapprovaltemplate] WHERE sys_cab=@strGrp";

        param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);

        LayUtilDA.RunSqlCmd(thisCommand);


        return true;
    }

    /// <summary>
    /// The INNER JOIN drops a group that has no requesttypeanalgroup rows, so a group without
    /// skills returns an empty table rather than one row with a null request type.
    /// </summary>
    public static DataSet GetAnalGrpSkills(string strGrp) {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT analgroup.sys_analgroup, requesttypeanalgroup.sys_requesttype_id FROM analgroup INNER JOIN requesttypeanalgroup ON analgroup.sys_analgroup=requesttypeanalgroup.sys_analgroup WHERE analgroup.sys_analgroup=@sys_analgroup";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_analgroup";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);
        
                
        return LayUtilDA.GetDSCMD(Commander);
    }

    public static DataSet GetAnalSkills(string strUser)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_username, sys_requesttype_id FROM userrequesttype WHERE sys_username=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);
        
                
        return LayUtilDA.GetDSCMD(Commander);
    }

    /// <summary>
    /// Removes all request type skills of the group. This is usually paired with AddGrpSkills to
    /// replace the whole set.
    /// </summary>
    public static bool ClearGrpSkills(string strGrp)
    {
        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "DELETE FROM requesttypeanalgroup WHERE sys_analgroup=@strGrp";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strGrp";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);
        
                
        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Empty strings are rejected before any SQL runs and give false. A null argument is not caught
    /// by this check.
    /// </summary>
    public static bool AddGrpSkills(string strType, string strGrp)
    {
        if (strGrp == "" || strType == "")
        {
            return false;
        }

        SqlCommand Commander = new SqlCommand();

        // The INSERT has no column list, so values bind to the table's columns by position:
        // request type first, then group. A change in the column order of requesttypeanalgroup
        // would silently swap them. Adding an existing pair again is not checked here.
        Commander.CommandText = "INSERT INTO [requesttypeanalgroup] VALUES(@strType, @strGrp)";
        Commander.CommandType = CommandType.Text;


        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strType";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strType;
        Commander.Parameters.Add(param1);
        
        param1 = new SqlParameter();
        param1.ParameterName = "@strGrp";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Removes all request type skills of the user.
    /// </summary>
    public static bool ClearUserSkills(string strUser)
    {
        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "DELETE FROM userrequesttype WHERE sys_username=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);
        
                
        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Empty strings give false without touching the database. A null argument is not caught.
    /// </summary>
    public static bool AddUserSkills(string strType, string strUser)
    {
        if (strUser == "" || strType == "")
        {
            return false;
        }

        SqlCommand Commander = new SqlCommand();

        // The INSERT has no column list, so the request type goes into the first column of
        // userrequesttype and the user name into the second, by position.
        Commander.CommandText = "INSERT INTO [userrequesttype] VALUES(@strType, @strUser)";
        Commander.CommandType = CommandType.Text;


        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strType";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strType;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);


        return LayUtilDA.RunSqlCmd(Commander);
    }

    public static DataSet GetGrpSites(string strGrp)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT * FROM analgroupsite WHERE sys_analgroup=@sys_analgroup";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_analgroup";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);
        
                
        return LayUtilDA.GetDSCMD(Commander);
    }

    /// <summary>
    /// This overload takes no filter and returns every analyst-site link for all users.
    /// </summary>
    public static DataSet GetUserSites() {

        return LayUtilDA.GetDSSQL("SELECT * FROM analsite");
    }

    /// <summary>
    /// Returns every user-to-group membership row, with no filter.
    /// </summary>
    public static DataSet GetUserGrps()
    {

        return LayUtilDA.GetDSSQL("SELECT * FROM UserAnalGroup");
    }

    /// <summary>
    /// Returns every user-to-board membership row, with no filter.
    /// </summary>
    public static DataSet GetUserCabGrps()
    {

        return LayUtilDA.GetDSSQL("SELECT * FROM usercab");
    }

    public static DataSet GetUserSites(string strUser) {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT * FROM analsite WHERE sys_username=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);
        
                
        return LayUtilDA.GetDSCMD(Commander);
    }
    
    public static DataSet GetUserReqClass(string strUser)
    {
        SqlCommand thisCommand = new SqlCommand();

        thisCommand.CommandText = "SELECT * FROM userrequestclass WHERE sys_username=@sys_username";

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_username";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        thisCommand.Parameters.Add(param1);

        return LayUtilDA.GetDSCMD(thisCommand);
    }
    
    /// <summary>
    /// Same join as GetUserReqClassInfo, but sorted by class description in ascending order for
    /// display.
    /// </summary>
    public static DataSet GetUserReqClassInfoOrderByDescription(string strUser)
    {
        SqlCommand thisCommand = new SqlCommand();

        // Only requestclass columns are returned. A userrequestclass row whose class id has no
        // match in requestclass is dropped by the INNER JOIN.
        thisCommand.CommandText = "SELECT requestclass.* FROM userrequestclass INNER JOIN requestclass ON userrequestclass.sys_requestclass_id = requestclass.sys_requestclass_id WHERE sys_username=@sys_username ORDER BY sys_requestclass_desc ASC";

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_username";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        thisCommand.Parameters.Add(param1);

        return LayUtilDA.GetDSCMD(thisCommand);
    }
    
    public static DataSet GetUserReqClassInfo(string strUser)
    {
        SqlCommand thisCommand = new SqlCommand();

        thisCommand.CommandText = "SELECT requestclass.* FROM userrequestclass INNER JOIN requestclass ON userrequestclass.sys_requestclass_id = requestclass.sys_requestclass_id WHERE sys_username=@sys_username";

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_username";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        thisCommand.Parameters.Add(param1);

        return LayUtilDA.GetDSCMD(thisCommand);
    }

    /// <summary>
    /// True when at least one userrequestclass row links the user to the class. A failed query or a
    /// null DataSet gives false, the same as having no access.
    /// </summary>
    public static bool UserAccessReqClass(string strUser, string strReqClass)
    {
        SqlCommand thisCommand = new SqlCommand();

        thisCommand.CommandText = "SELECT * FROM userrequestclass WHERE sys_username=@sys_username AND sys_requestclass_id=@sys_requestclass_id";

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_username";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        thisCommand.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strReqClass;
        thisCommand.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(thisCommand);
        
        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The end-user counterpart of GetUserReqClassInfo. It is keyed on sys_eusername in
    /// enduserrequestclass.
    /// </summary>
    public static DataSet GetEUserReqClassInfo(string strEUser)
    {
        SqlCommand thisCommand = new SqlCommand();

        thisCommand.CommandText = "SELECT requestclass.* FROM enduserrequestclass INNER JOIN requestclass ON enduserrequestclass.sys_requestclass_id = requestclass.sys_requestclass_id WHERE sys_eusername=@sys_eusername";

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_eusername";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strEUser;
        thisCommand.Parameters.Add(param1);

        return LayUtilDA.GetDSCMD(thisCommand);
    }

    public static DataSet GetEUserReqClassInfoOrderByDescription(string strEUser)
    {
        SqlCommand thisCommand = new SqlCommand();

        thisCommand.CommandText = "SELECT requestclass.* FROM enduserrequestclass INNER JOIN requestclass ON enduserrequestclass.sys_requestclass_id = requestclass.sys_requestclass_id WHERE sys_eusername=@sys_eusername ORDER BY sys_requestclass_desc ASC";

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_eusername";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strEUser;
        thisCommand.Parameters.Add(param1);

        return LayUtilDA.GetDSCMD(thisCommand);
    }
    

    /// <summary>
    /// Adds one priority-to-site availability row. Duplicate pairs are not checked here.
    /// </summary>
    public static Boolean AddSite2Priority(string strId, string strSiteId)
    {
        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "INSERT INTO priorityavail (sys_priority_id, sys_siteid) VALUES (@strId,@strSiteId)";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strId;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strSiteId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strSiteId;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Deletes only the single priority and site pair. If the pair does not exist, no rows are
    /// affected.
    /// </summary>
    public static Boolean RmvSiteFrmPriority(string strId, string strSiteId)
    {
        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "DELETE FROM priorityavail WHERE sys_priority_id=@strId AND sys_siteid=@strSiteId";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strId;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strSiteId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strSiteId;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Links one site to an analyst group. Whether a duplicate link is allowed depends on the
    /// table's constraints.
    /// </summary>
    public static Boolean AddSite2Grp(string strGrp, string strSiteId)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "INSERT INTO analgroupsite(sys_analgroup,sys_siteid) values(@strGrp,@strSiteId)";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strGrp";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strSiteId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strSiteId;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }
    public static Boolean RmvSiteFrmGrp(string strGrp, string strSiteId)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "DELETE FROM analgroupsite WHERE sys_analgroup=@strGrp AND sys_siteid=@strSiteId";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strGrp";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strSiteId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strSiteId;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Links one site to an analyst user in analsite.
    /// </summary>
    public static Boolean AddSite2User(string strUser, string strSiteId)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "INSERT INTO analsite(sys_username,sys_siteid) values(@strUser,@strSiteId)";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strSiteId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strSiteId;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }

    public static Boolean RmvSiteFrmUser(string strUser, string strSiteId)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "DELETE FROM analsite WHERE sys_username=@strUser AND sys_siteid=@strSiteId";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strSiteId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strSiteId;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Counts requests where the user is the assignee, the owner or the responder. A request
    /// matching in more than one role is still one row. Because of the INNER JOIN on status, a
    /// request whose status id has no status row is not counted.
    /// </summary>
    public static int GetDepReq(string strUser)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_request_id, sys_status FROM [request] inner join [status] on sys_requeststatus = sys_status_ID WHERE sys_assignedto=@strUser OR sys_ownedby=@strUser OR sys_respondedby=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }

        return 0;
    }

     /// <summary>
     /// Returns the same rows as GetDepReq, plus sys_status_ID, as a DataTable rather than a count.
     /// </summary>
     public static DataTable GetDepReq1(string strUser)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_request_id, sys_status, sys_status_ID FROM [request] inner join [status] on sys_requeststatus = sys_status_ID WHERE sys_assignedto=@strUser OR sys_ownedby=@strUser OR sys_respondedby=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        return LayUtilDA.GetDTCMD(Commander);
      
    }

    /// <summary>
    /// Counts the actions recorded under this user name. 0 also covers a failed query.
    /// </summary>
    public static int GetDepAct(string strUser) 
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_action_id FROM [action] WHERE sys_username=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }

        return 0;
    }

    /// <summary>
    /// Counts priorities that use the user as the auto-resolve assignee or as one of the three
    /// auto-escalation assignees. A priority matching several of these roles counts once.
    /// </summary>
    public static int GetDepPriority(string strUser)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_priority_id FROM [priority] WHERE sys_autoresolve_assignto=@strUser OR sys_autoesc1_assignto=@strUser OR sys_autoesc2_assignto=@strUser OR sys_autoesc3_assignto=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }

        return 0;
    }

    /// <summary>
    /// Counts the user's absence rows in userunavail. 0 means none, or a failed query.
    /// </summary>
    public static int GetAbsenceUser(string strUser)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_username FROM [userunavail] WHERE sys_username=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }

        return 0;
    }

    /// <summary>
    /// Returns the sys_email of the first matching user row, or an empty string when there is no
    /// match. A DBNull email also comes back as an empty string through ToString.
    /// </summary>
    public static string GetAbsenceUseremail(string strUser)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_email FROM [user] WHERE sys_username=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows[0]["sys_email"].ToString());
        }

        return "";
    }
  
    
}
