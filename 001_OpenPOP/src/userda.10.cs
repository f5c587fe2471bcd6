using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using Telerik.Web.UI;

public partial class UserDA
{
    /// <summary>
    /// This returns the user's quick-access entries in their saved order, joined to the menu
    /// library for text, URL, category, icon and key. An entry whose menu id is not in the library
    /// is left out.
    /// </summary>
    public static DataSet GetUserQA(String strUser)
    {
        SqlCommand objCommand = new SqlCommand();

        // The unqualified sys_username resolves to the userqamenu column.
        objCommand.CommandText = "SELECT qamenulib.sys_menu_text,qamenulib.sys_menu_url,qamenulib.sys_menu_category,qamenulib.sys_menu_icon,qamenulib.sys_menu_key,userqamenu.sys_menu_id,userqamenu.sys_menu_val,userqamenu.sys_menu_val2 FROM userqamenu,qamenulib WHERE qamenulib.sys_menu_id=userqamenu.sys_menu_id AND sys_username=@strUser ORDER BY userqamenu.sys_menu_order";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUser;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(objCommand);
    }

    public static DataSet GetQALib()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM qamenulib Order BY sys_menu_order");
    }

    /// <summary>
    /// This removes all of the user's quick-access entries. The method returns RunSqlCmd's success
    /// flag.
    /// </summary>
    public static Boolean ClearUserQA(String strUser)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "DELETE FROM userqamenu WHERE sys_username=@strUser";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUser;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(objCommand);
    }

    /// <summary>
    /// sys_menu_order takes the int given. The order in which GetUserQA lists entries depends on
    /// it.
    /// </summary>
    public static Boolean InsUserQA(String strUser, String strMenuId, String strVal, String strVal2, int strOrder)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "INSERT INTO userqamenu(sys_username, sys_menu_id, sys_menu_val,sys_menu_val2,sys_menu_order)  VALUES(@strUser, @strMenuId, @strVal,@strVal2, @strOrder)";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUser;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strMenuId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strMenuId;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strVal";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strVal;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strVal2";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strVal2;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strOrder";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strOrder;
        objCommand.Parameters.Add(objParam);
        
        return LayUtilDA.RunSqlCmd(objCommand);
    }

    public static DataSet GetUserADSel(String strId)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "SELECT * FROM directoryincl WHERE sys_ldapserver_id=@strId";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(objCommand);
    }

    public static Boolean InsUserADSel(String strId,String strNodeSel)
    {
        SqlCommand objCommand = new SqlCommand();

        // There is no column list, so the values must follow the table's column order: server id,
        // then node.
        objCommand.CommandText = "INSERT INTO directoryincl VALUES (@strId, @strNodeSel)";

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strNodeSel";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strNodeSel;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(objCommand);
    }

    /// <summary>
    /// This runs a DELETE through GetDSCMD and returns whatever DataSet that yields, not a success
    /// flag.
    /// </summary>
    public static DataSet DelUserADSel(String strId)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "DELETE FROM [directoryincl] WHERE sys_ldapserver_id=@strId";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(objCommand);
    }

    public static DataSet GetUserADMapping(String strId)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "SELECT * FROM [directorymapping] WHERE sys_ldap_id=@strId";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(objCommand);
    }

    /// <summary>
    /// The caller's SQL text runs exactly as given, with no parameters added.
    /// </summary>
    public static Boolean UpdUserInfo(String strSQL)
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = strSQL;
        objCommand.CommandType = CommandType.Text;
     
        return LayUtilDA.RunSqlCmd(objCommand);
    }

        /// <summary>
        /// The caller's SQL text runs exactly as given, with no parameters added.
        /// </summary>
        public static Boolean InsUserInfo(String strSQL)
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = strSQL;
        objCommand.CommandType = CommandType.Text;

        return LayUtilDA.RunSqlCmd(objCommand);
    }
    public static DataSet GetUserADMappingField(String strId,String strUserField)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "SELECT * FROM [directorymapping] WHERE sys_ldap_id=@strId AND sys_euser_attribute=@strUserField";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strUserField";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUserField;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(objCommand);
    }

    /// <summary>
    /// This is true only when at least one mapping row matches both the server id and the user
    /// field.
    /// </summary>
    public static Boolean CheckExistUserFldMapping(String strId, String strName)
    {
        DataSet ds = GetUserADMappingField(strId, strName);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }

        return false;
    }

    public static Boolean InsUserFldMapping(String strId, String strUserFld, String strADAttr)
    {
        SqlCommand objCommand = new SqlCommand();

        // There is no column list, so the values must follow the table's column order: directory
        // id, user field, directory attribute.
        objCommand.CommandText = "INSERT INTO directorymapping VALUES (@strId,@strUserFld, @strADAttr)";

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strUserFld";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUserFld;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strADAttr";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strADAttr;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCommand);
    }

    public static Boolean UpdUserFldMapping(String strId, String strOldUserFld, String strUserFld, String strADAttr)
    {
        SqlCommand objCommand = new SqlCommand();

        // The mapping is found by its old user field. This lets the user field itself be renamed
        // in the same statement.
        objCommand.CommandText = "Update directorymapping SET sys_euser_attribute=@strUserFld, sys_ad_attribute=@strADAttr WHERE sys_ldap_id=@strId AND sys_euser_attribute=@strOldUserFld";

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strOldUserFld";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strOldUserFld;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strUserFld";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUserFld;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strADAttr";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strADAttr;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCommand);
    }

    /// <summary>
    /// This returns a DataSet from GetDSCMD, not a success flag.
    /// </summary>
    public static DataSet DelUserADMappingField(String strId, String strUserField)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "DELETE FROM [directorymapping] WHERE sys_ldap_id=@strId AND sys_euser_attribute=@strUserField";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strUserField";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUserField;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(objCommand);
    }
    public static String GetAbsenceMaxId()
    {
        
        // MAX over an empty table gives DBNull, which becomes an empty string, not "0".
        DataTable MaxDS = LayUtilDA.GetDTSQL("SELECT MAX(sys_userunavail_id) FROM userunavail");
        if (MaxDS != null && MaxDS.Rows.Count > 0)
        {
            return MaxDS.Rows[0][0].ToString();
        }

        return "0";
    }

    public static void InsertAbsence(String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id)
    {
        // These overloads fill in the defaults: a null approver, and a status of 0, which is
        // stored as NULL.
        InsertAbsence(Subject,  Start,  End,  RecurrenceRule,  RecurrenceParentID,  RecurrenceState,  AbsentUser,  AbsenceReason,  AbsenceApprover,  AbsenceStatus,  sys_username,  sys_userunavailreason_id,  null, 0);
    }
    public static void InsertAbsence(String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id, String sys_approver)
    {
        InsertAbsence(Subject,  Start,  End,  RecurrenceRule,  RecurrenceParentID,  RecurrenceState,  AbsentUser,  AbsenceReason,  AbsenceApprover,  AbsenceStatus,  sys_username,  sys_userunavailreason_id, sys_approver, 0);
    }
    public static void InsertAbsence(String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id,  int sys_status_id)
    {
        InsertAbsence(Subject,  Start,  End,  RecurrenceRule,  RecurrenceParentID,  RecurrenceState,  AbsentUser,  AbsenceReason,  AbsenceApprover,  AbsenceStatus,  sys_username,  sys_userunavailreason_id, null, sys_status_id);
    }
    public static void InsertAbsence(String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id, String sys_approver, int sys_status_id)
    {
        // An absence with no owner is dropped silently. No row is written and nothing is synced or
        // mailed.
        if (sys_username == null) return;
        

        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "INSERT INTO [userunavail](sys_username, sys_userunavail_startdatetime, sys_userunavail_enddatetime,sys_userunavailreason_id,sys_userunavail_note, sys_status_id, sys_approver) VALUES(@sys_username, @Start, @End, @sys_userunavailreason_id, @Subject, @sys_status_id, @sys_approver)";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@sys_username";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = sys_username;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@Start";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = Start;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@End";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = End;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_userunavailreason_id";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = sys_userunavailreason_id;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_approver";
        objParam.Direction = ParameterDirection.Input;
        // An empty or null approver is stored as NULL. UpdateAbsence turns only null into NULL, so
        // an empty string is stored as is there.
        if (sys_approver == null || sys_approver == "")
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = sys_approver;

        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@Subject";
        objParam.Direction = ParameterDirection.Input;
        // A null note is stored as NULL. An empty note is stored as an empty string.
        if (Subject == null)
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = Subject;

        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_status_id";
        objParam.Direction = ParameterDirection.Input;
        // A status of 0 means none and is stored as NULL. Later code still passes "0" to
        // IsStatusApproved.
        if (sys_status_id == 0)
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = sys_status_id;

        objCommand.Parameters.Add(objParam);

        Boolean Res = LayUtilDA.RunSqlCmd(objCommand);
        if (!Res)
        {
            // If the row was not written, nothing is synced to the mail server and no email is
            // sent.
            return;
        }

        //Get AbsenceMaxId
        String strAbsenceMax = GetAbsenceMaxId();

        String strApprover = sys_approver;

        String strAbsenceUser = sys_username;
        String strAbsenceUserEmail = GetAbsenceUseremail(sys_username);
        DateTime strAbsenceStart = Start;
        DateTime strAbsenceEnd = End;
        String strAbsenceStatus = sys_status_id.ToString();

        //Read global settings for exchange URL/login/account/password

        System.Data.DataTable dt = AppDA.GetGlobalValue();
        Hashtable gValue = new Hashtable();
        // If a setting name appears more than once, the value from the last row wins.
        if (dt != null && dt.Rows.Count > 0)
        {
            foreach (DataRow rowItem in dt.Rows)
            {
                gValue[rowItem["sys_setting_name"].ToString()] = rowItem["sys_setting_value"].ToString();
            }
        }

        // This flag gates all follow-up work. When it is false, a new absence is neither put in a
        // calendar nor mailed to the approver. Convert.ToBoolean accepts only "true" or "false",
        // in any case.
        if (Convert.ToBoolean(gValue["appabsenceexchangeuseemail"].ToString()))
        {
            // An absence that is approved when created goes straight into the calendar. Any other
            // status takes the approver email branch.
            if ((IsStatusApproved(strAbsenceStatus)) == true)
            {
                //New Approved Status
                    String strErrDetail = "";
                    String strExchangeItemId = "";
                // An empty server URL turns calendar sync off. The absence stays in the database
                // only.
                if (gValue["appabsenceexchangeurl"].ToString() != "")
                {

                    // The appointment is booked for the user's email address, not the login name.
                    // The flag is always true here because of the outer check.
                    if (Convert.ToBoolean(gValue["appabsenceexchangeuseemail"]))
                    {
                        strAbsenceUser = strAbsenceUserEmail;
                    }
                    if (LayUtil.CreateExchangeAppointment(gValue["appabsenceexchangeurl"].ToString(), gValue["appabsenceexchangeversion"].ToString(), gValue["appabsenceexchangeuser"].ToString(), gValue["appabsenceexchangepass"].ToString(), strAbsenceUser, Subject, strAbsenceStart, strAbsenceEnd, out strExchangeItemId, out strErrDetail))
                    {
                        // The calendar item id is stored against the new row so that a later
                        // update or delete can find the appointment.
                        UpdateAbsenceItemId(strAbsenceMax, strExchangeItemId);
                        return;
                    }
                    else
                    {
                        // A failed calendar booking is only logged. The database row stays in
                        // place, with no item id.
                        LayUtil.LogInfo(LayUtil.LogType.Error, "In UserAbsence.aspx", "Details:" + strErrDetail, DateTime.Now);

                        return;
                    }

                }
            }
            else
            {
                //Not approved, send mail if flag is yes
                if (gValue["appemailapproveruserabsenceflag"].ToString() == "true" && strApprover != "")
                {
                    DataSet UserDS = GetUserInfo(strApprover);
                    DataSet PathDS = GetAppPath();

                    String strPath = "";
                    // When no app path row exists, {{serverpath}} is filled with an empty string.
                    if (PathDS != null && PathDS.Tables.Count > 0 && PathDS.Tables[0].Rows.Count > 0)
                    {
                        DataRow PathDR = PathDS.Tables[0].Rows[0];

                        strPath = PathDR["sys_admin_value"].ToString();
                    }

                    if (UserDS != null && UserDS.Tables.Count > 0 && UserDS.Tables[0].Rows.Count > 0)
                    {
                        DataRow UserDR = UserDS.Tables[0].Rows[0];

                        String username = UserDR["sys_email"].ToString();

                        // An approver without an email address gets no notification. This is not
                        // reported.
                        if (username != "")
                        {
                            Hashtable objCompose = new Hashtable();
                            objCompose["{{subject}}"] = Subject;
                            // "d" gives the short date pattern of the current culture, so the date
                            // format follows the server's culture settings.
                            objCompose["{{startdate}}"] = strAbsenceStart.ToString("d");
                            objCompose["{{starttime}}"] = strAbsenceStart.ToString("HH:mm");
                            objCompose["{{enddate}}"] = strAbsenceEnd.ToString("d");
                            objCompose["{{endtime}}"] = strAbsenceEnd.ToString("HH:mm");
                            objCompose["{{type}}"] = sys_userunavailreason_id;
                            // In this branch the login name is used, because the switch to email
                            // happens only in the approved branch.
                            objCompose["{{absenceuser}}"] = strAbsenceUser;
                            objCompose["{{approver}}"] = strApprover;
                            // This is the id read back after the insert. The email uses it to
                            // point at the new absence.
                            objCompose["{{id}}"] = strAbsenceMax;
                            objCompose["{{serverpath}}"] = strPath;

                            LayUtil.SendOutEmail(gValue, "userabsenceapprover", username, objCompose);
                        }//if(username!="")
                    }//if approver found
                }//if email notification flag is true
            }
        }
    }//end insert absence

    public static void DeleteAbsence(String ID)
    {

        //Prevent SQL injection
        int ID_Int = Int32.Parse(ID);


        // The row is read before it is deleted, because its owner and calendar item id are needed
        // afterwards and will be gone once the row is removed.
        System.Data.DataTable infotable = GetUserAbsenceById(ID_Int);
        if (infotable == null || infotable.Rows.Count  <= 0)
        {
            return; //no data found to delete
        }
        
        // The owner's login name is passed to the mail server as is, without the email lookup that
        // insert and update use.
        String strAbsenceUser = infotable.Rows[0]["sys_username"].ToString();

        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "DELETE FROM [userunavail] WHERE sys_userunavail_id=@ID";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@ID";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = ID;
        objCommand.Parameters.Add(objParam);

        Boolean Res = LayUtilDA.RunSqlCmd(objCommand);
        if (Res)
        {
            //To Exchange to delete
            DataRow infoRow = infotable.Rows[0];
            // The item id comes from the LEFT JOIN. It is empty when the absence was never booked
            // in a calendar, and then nothing on the mail server is touched.
            String objExchangeItemId = infoRow["ExchangeItemId"].ToString();

            if (objExchangeItemId == "")
            {
                return;
            }

            System.Data.DataTable dt = AppDA.GetGlobalValue();
            Hashtable gValue = new Hashtable();
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow rowItem in dt.Rows)
                {
                    gValue[rowItem["sys_setting_name"].ToString()] = rowItem["sys_setting_value"].ToString();
                }
            }

            String strErrMsg = "";

            // Unlike the other paths, the URL is not checked for being empty before this call.
            if (LayUtil.DeleteExchangeAppointment(gValue["appabsenceexchangeurl"].ToString(), gValue["appabsenceexchangeversion"].ToString(), gValue["appabsenceexchangeuser"].ToString(), gValue["appabsenceexchangepass"].ToString(), objExchangeItemId, out strErrMsg, strAbsenceUser))
            {
                DelAbsenceItemId(ID);
            }
            else
            {
                LayUtil.LogInfo(LayUtil.LogType.Error, "In UserAbsence.aspx", "Details:" + strErrMsg, DateTime.Now);
                // The item id link is removed even if the calendar delete failed, so the error log
                // holds the only trace of an appointment left behind.
                DelAbsenceItemId(ID);
            }
        }
    }//end DeleteAbsence

    /// <summary>
    /// These overloads fill in the same defaults as InsertAbsence: a null approver and a status of
    /// 0.
    /// </summary>
    public static void UpdateAbsence(String ID, String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id)
    {
        UpdateAbsence(ID, Subject, Start, End, RecurrenceRule, RecurrenceParentID, RecurrenceState, AbsentUser, AbsenceReason, AbsenceApprover, AbsenceStatus, sys_username, sys_userunavailreason_id, null, 0);
    }
    public static void UpdateAbsence(String ID, String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id, String sys_approver)
    { 
        UpdateAbsence(ID, Subject, Start, End, RecurrenceRule, RecurrenceParentID, RecurrenceState, AbsentUser, AbsenceReason, AbsenceApprover, AbsenceStatus, sys_username, sys_userunavailreason_id, sys_approver, 0);
    }
    public static void UpdateAbsence(String ID, String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id, int sys_status_id)
    {
        UpdateAbsence(ID, Subject, Start, End, RecurrenceRule, RecurrenceParentID, RecurrenceState, AbsentUser, AbsenceReason, AbsenceApprover, AbsenceStatus, sys_username, sys_userunavailreason_id, null, sys_status_id);
    }
    public static void UpdateAbsence(String ID, String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id, String sys_approver, int sys_status_id)
    {
        if (sys_username == null)
        {
            return;

        }
        
        // A non-numeric id throws a FormatException here, before any database work.
        int ID_int = Int32.Parse(ID);

        // The row is read before the update. It supplies the old status and the calendar item id,
        // which decide what sync is needed.
        System.Data.DataTable infotable = GetUserAbsenceById(ID_int);
        // The email is looked up before checking that the row exists. It is only used when the
        // email flag is true.
        String strAbsenceUserEmail = GetAbsenceUseremail(sys_username);

        // Updating an id that does not exist is a silent no-op. No insert happens.
        if (infotable == null || infotable.Rows.Count <= 0)
        {
            return; //no data found to update
        }

        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "UPDATE [userunavail] SET sys_username=@sys_username, sys_userunavail_startdatetime=@Start, sys_userunavail_enddatetime=@End,sys_userunavailreason_id=@sys_userunavailreason_id,sys_userunavail_note=@Subject,sys_approver=@sys_approver, sys_status_id=@sys_status_id WHERE sys_userunavail_id=@ID";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@ID";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = ID;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_username";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = sys_username;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@Start";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = Start;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@End";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = End;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_userunavailreason_id";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = sys_userunavailreason_id;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_approver";
        objParam.Direction = ParameterDirection.Input;
        // Unlike insert, an empty approver string is written as is, not as NULL.
        if (sys_approver == null)
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = sys_approver;

        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@Subject";
        objParam.Direction = ParameterDirection.Input;
        if (Subject == null)
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = Subject;

        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_status_id";
        objParam.Direction = ParameterDirection.Input;
        // A status of 0 clears the stored status. That counts as a move away from approved if the
        // old status was approved.
        if (sys_status_id == 0)
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = sys_status_id;

        objCommand.Parameters.Add(objParam);

        Boolean Res = LayUtilDA.RunSqlCmd(objCommand);
        if (!Res)
        {
            return;
        }

        // The old status comes from the row as read before the update. A NULL status reads as an
        // empty string.
        DataRow infoRow = infotable.Rows[0];
        //Get Current Record Profile
        String OldStatus = infoRow["sys_status_id"].ToString();
           
        //Case insert to Exchange/Delete from Exchange//update exchange
        String NewStatus = sys_status_id.ToString();
        DateTime UpdAbsenceStart = Start;
        DateTime UpdAbsenceEnd = End;

        System.Data.DataTable dt = AppDA.GetGlobalValue();
        Hashtable gValue = new Hashtable();
        if (dt != null && dt.Rows.Count > 0)
        {
            foreach (DataRow rowItem in dt.Rows)
            {
                gValue[rowItem["sys_setting_name"].ToString()] = rowItem["sys_setting_value"].ToString();
            }
        }

        // Calendar sync follows the approval change. Not approved to approved creates an
        // appointment. Approved to not approved deletes it. Approved to approved updates it. An
        // absence that was never approved and is still not approved is not touched on the mail
        // server.
        if (((IsStatusApproved(OldStatus))==false) && (IsStatusApproved(NewStatus)==true))
        {
            //Exchange Insert
            String strErrDetail = "";
            String strExchangeItemId = "";

            if (gValue["appabsenceexchangeurl"].ToString() != "")
            {

                // Here, unlike InsertAbsence, the email flag only picks the address. It does not
                // turn sync on or off.
                if (Convert.ToBoolean(gValue["appabsenceexchangeuseemail"]))
                {
                    sys_username = strAbsenceUserEmail;
                }
                if (LayUtil.CreateExchangeAppointment(gValue["appabsenceexchangeurl"].ToString(), gValue["appabsenceexchangeversion"].ToString(), gValue["appabsenceexchangeuser"].ToString(), gValue["appabsenceexchangepass"].ToString(), sys_username, Subject, UpdAbsenceStart, UpdAbsenceEnd, out strExchangeItemId, out strErrDetail))
                {
                    // This stores the new calendar item id against the existing absence id.
                    UpdateAbsenceItemId(ID, strExchangeItemId);
                }
                else
                {
                    // A failed booking leaves the absence approved in the database but with no
                    // item id. A later approved-to-approved update then passes an empty item id.
                    LayUtil.LogInfo(LayUtil.LogType.Error, "In UserAbsence.aspx", "Details:" + strErrDetail, DateTime.Now);
                }
            }
        }
        else if ((IsStatusApproved(OldStatus) == true) && (IsStatusApproved(NewStatus) == false))
        {
            //Exchange Delete
            String strErrDetail = "";
            if (gValue["appabsenceexchangeurl"].ToString() != "")
            {

                if (Convert.ToBoolean(gValue["appabsenceexchangeuseemail"]))
                {
                    sys_username = strAbsenceUserEmail;
                }
                if (!LayUtil.DeleteExchangeAppointment(gValue["appabsenceexchangeurl"].ToString(), gValue["appabsenceexchangeversion"].ToString(), gValue["appabsenceexchangeuser"].ToString(), gValue["appabsenceexchangepass"].ToString(), infoRow["ExchangeItemId"].ToString(), out strErrDetail, sys_username))
                {
                    LayUtil.LogInfo(LayUtil.LogType.Error, "In UserAbsence.aspx", "Details:" + strErrDetail, DateTime.Now);
                }
            }

            // The link is dropped whether or not the delete worked, and even when the URL is
            // empty.
            DelAbsenceItemId(ID);

        }
        else if ((IsStatusApproved(OldStatus) == true) && (IsStatusApproved(NewStatus) == true))
        {
            //Exchange Update
            String strErrDetail = "";
            // The address is switched before the URL check. This is harmless when sync is off,
            // because the call below is skipped.
            if (Convert.ToBoolean(gValue["appabsenceexchangeuseemail"]))
            {
                sys_username = strAbsenceUserEmail;
            }
            // The && stops the update call when the URL is empty, so nothing is logged then.
            if (gValue["appabsenceexchangeurl"].ToString() != "" && !LayUtil.UpdateExchangeAppointment(gValue["appabsenceexchangeurl"].ToString(), gValue["appabsenceexchangeversion"].ToString(), gValue["appabsenceexchangeuser"].ToString(), gValue["appabsenceexchangepass"].ToString(), sys_username, Subject, UpdAbsenceStart, UpdAbsenceEnd, infoRow["ExchangeItemId"].ToString(),out strErrDetail))
            {
                LayUtil.LogInfo(LayUtil.LogType.Error, "In UserAbsence.aspx", "Details:" + strErrDetail, DateTime.Now);
            }
            
        }
    }

    public static DataTable GetUserAbsenceById(int sys_userunavail_id)
    {
      SqlCommand objCommand = new SqlCommand();
            
      // The LEFT JOIN keeps absences that have no calendar link. Their ExchangeItemId column is
      // then DBNull, and ToString turns that into an empty string.
      objCommand.CommandText="SELECT * FROM userunavail LEFT JOIN userunavailexchangeitemid ON userunavailexchangeitemid.sys_userunavail_id=userunavail.sys_userunavail_id WHERE userunavail.sys_userunavail_id =@sys_userunavail_id ";
      objCommand.CommandType=CommandType.Text;
      
      objCommand.Parameters.AddWithValue("@sys_userunavail_id",sys_userunavail_id);
      
      return LayUtilDA.GetDTCMD(objCommand);
    }
}
